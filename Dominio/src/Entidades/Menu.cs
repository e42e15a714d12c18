using Dominio.ObjetosValor;
using Dominio.Servicos;
using System;
using System.Collections.Generic;

namespace Dominio.Entidades
{
    /// <summary>
    /// Names a menu by description and identifier and holds its list of items. Validar hands the
    /// menu to Validacao&lt;Menu&gt;.
    /// </summary>
    public class Menu : IEntidade
    {
        public virtual Int64 ID { get; set; }

        public virtual String Descricao { get; set; }

        public virtual String Identificacao { get; set; }

        public virtual Situacao Situacao { get; set; }

        public virtual IList<ItemMenu> Itens { get; set; }

        public virtual string Validar()
        {
            return Validacao<Menu>.Validar(this);
        }
    }
}
