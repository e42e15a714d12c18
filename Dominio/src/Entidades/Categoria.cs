/*
 * Holds a category's short and detailed descriptions and its status. Validar hands the category to
 * Validacao<Categoria>.
 */
using Dominio.ObjetosValor;
using Dominio.Servicos;
using System;

namespace Dominio.Entidades
{
    public class Categoria : IEntidade
    {
        public virtual String Descricao { get; set; }

        public virtual String DescricaoDetalhada { get; set; }

        public virtual Int64 ID { get; set; }

        public virtual Situacao Situacao { get; set; }

        public virtual string Validar()
        {
            return Validacao<Categoria>.Validar(this);
        }
    }
}
