using System;

namespace Dominio.Servicos
{
    /// <summary>
    /// Removes markup from text by deleting each span from a "&lt;" to the next "&gt;".
    /// </summary>
    public class Conteudo
    {
        public static string RemoveFormatacao(string texto)
        {
            // For example, "a<b>c</b>" becomes "ac". An unclosed "<" ends the loop and the rest of
            // the text is kept.
            while (texto.IndexOf("<") != -1)
            {
                int fim = texto.IndexOf(">", texto.IndexOf("<"));
                if (fim == -1)
                    break;
                string textoe = texto.Substring(0, texto.IndexOf("<"));
                string textod = texto.Substring(fim + 1, texto.Length - fim - 1);
                texto = String.Format("{0}{1}", textoe, textod);
            }
            return texto;
        }
    }
}
