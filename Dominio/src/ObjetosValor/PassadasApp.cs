using System;

namespace Dominio.ObjetosValor
{
    /// <summary>
    /// Carries a description, a count, a decimal value and a category ID, with no behaviour.
    /// </summary>
    public class PassadasApp
    {
        public virtual String DescricaoPassada { get; set; }

        public virtual Int16 NumeroPassadas { get; set; }

        public virtual Decimal ValorPassada { get; set; }

        public virtual Int64 CategoriaID { get; set; }
    }
}
