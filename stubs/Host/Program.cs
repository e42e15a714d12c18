using System;

namespace Host
{
    /// <summary>
    /// Starts the real App and takes one command a line from standard input (see README).
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var tela = new Tela();
            Console.Write(tela.Mostrar());
            string linha;
            while ((linha = Console.ReadLine()) != null && linha.Trim() != "quit")
                Console.Write(tela.Executar(linha));
        }
    }
}
