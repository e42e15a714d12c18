using System;

namespace Dominio.Entidades.GerenciamentoProva
{
    /// <summary>
    /// Entidade que representa a ficha do cliente para movimentações financeiras
    /// </summary>
    public class FichaCliente : IEntidade
    {
        /// <summary>
        /// A new ledger entry starts active.
        /// </summary>
        public FichaCliente()
        {
            Situacao = ObjetosValor.Situacao.Ativo;
        }

        /// <summary>
        /// Chave primaria.
        /// </summary>
        public virtual long ID { get; set; }

        public virtual Cliente Cliente { get; set; }

        public virtual Evento Evento { get; set; }

        public virtual DateTime Data { get; set; }

        /// <summary>
        /// Tells whether Valor is a debit or a credit; Valor itself carries no sign.
        /// </summary>
        public virtual ObjetosValor.DebitoCredito Tipo { get; set; }

        public virtual decimal Valor { get; set; }

        public virtual string Historico { get; set; }

        /// <summary>
        /// Indica se o registro está ativo.
        /// </summary>
        public virtual ObjetosValor.Situacao Situacao { get; set; }

        /// <summary>
        /// No rules are checked; an empty string means valid.
        /// </summary>
        public virtual string Validar()
        {
            return string.Empty;
        }
    }

}
