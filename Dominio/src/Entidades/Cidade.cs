using Dominio.ObjetosValor;
using System;

namespace Dominio.Entidades
{
    /// <summary>
    /// Holds a city name and its federation unit. Its Validar always returns an empty string, so
    /// nothing on a Cidade is checked.
    /// </summary>
    public class Cidade : IEntidade
    {
        public virtual Int64 ID { get; set; }

        public virtual String Nome { get; set; }

        public virtual UnidadeFederacao UnidadeGederacao { get; set; }

        public virtual Situacao Situacao { get; set; }

        public virtual string Validar()
        {
            return String.Empty;
        }
    }
}
