/*
 * Records a contact message with name, e-mail, phone and text. Each new instance is stamped with
 * the local time and the origin "Site". Validar always returns an empty string.
 */
using Dominio.ObjetosValor;
using System;

namespace Dominio.Entidades
{
    public class Contato : IEntidade
    {
        public Contato()
        {
            // DateTime.Now is local time. Both defaults are plain assignments that later setters
            // can overwrite.
            this.DataHora = DateTime.Now;
            this.Origem = "Site";
        }

        public virtual Int64 ID { get; set; }

        public virtual DateTime DataHora { get; set; }

        public virtual String Origem { get; set; }

        public virtual String Nome { get; set; }

        public virtual String EMail { get; set; }

        public virtual String Telefone { get; set; }

        public virtual String Mensagem { get; set; }

        public virtual Situacao Situacao { get; set; }

        public virtual string Validar()
        {
            return String.Empty;
        }

    }
}
