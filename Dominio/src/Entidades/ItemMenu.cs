/*
 * Describes one menu entry. It can be nested through ItemPai and SubMenu. Ordem, Roles and
 * AbrirNovaPagina are plain data with no logic here. Validar hands the item to
 * Validacao<ItemMenu>.
 */
using Dominio.ObjetosValor;
using Dominio.Servicos;
using System;
using System.Collections.Generic;

namespace Dominio.Entidades
{
    public class ItemMenu : IEntidade
    {
        public virtual Menu Menu { get; set; }

        public virtual TipoItemMenu Tipo { get; set; }

        public virtual String Descricao { get; set; }

        public virtual String Url { get; set; }

        /// <summary>
        /// Nothing here keeps ItemPai and the parent's SubMenu in step.
        /// </summary>
        public virtual ItemMenu ItemPai { get; set; }

        public virtual IList<ItemMenu> SubMenu { get; set; }

        public virtual Boolean AbrirNovaPagina { get; set; }

        public virtual Int16 Ordem { get; set; }

        public virtual String Roles { get; set; }

        public virtual Int64 ID { get; set; }

        public virtual Situacao Situacao { get; set; }

        public virtual string Validar()
        {
            return Validacao<ItemMenu>.Validar(this);
        }
    }
}
