using System;

namespace Dominio.Entidades.GerenciamentoProva
{
    /// <summary>
    /// Entidade que representa um movimento de caixa. Saídas e entradas de dinheiro para o evento.
    /// </summary>
    public class MovimentoCaixa : IEntidade
    {
        /// <summary>
        /// The movement is dated at creation time in local time and starts active.
        /// </summary>
        public MovimentoCaixa() {
            DataMovimento = DateTime.Now;
            Situacao = ObjetosValor.Situacao.Ativo;
        }

        /// <summary>
        /// Chave primaria.
        /// </summary>
        public virtual long ID { get; set; }

        /// <summary>
        /// Data do movimento do movimento do caixa
        /// </summary>
        public virtual DateTime DataMovimento { get; set; }

        /// <summary>
        /// Evento do qual pertence o movimento de caixa
        /// </summary>
        public virtual Evento Evento { get; set; }

        /// <summary>
        /// Débito a crédito. ex.: Inscrição competidor(saída = débito)
        /// </summary>
        public virtual ObjetosValor.DebitoCredito DebitoCredito { get; set; }

        /// <summary>
        /// Hístorico do movimento de caixa
        /// </summary>
        public virtual string Historico { get; set; }

        /// <summary>
        /// Número documento, nome competidor, etc..
        /// </summary>
        public virtual string ComplementoHistorico { get; set; }

        /// <summary>
        /// Valor do movimento. Débito ou Crédito!
        /// </summary>
        public virtual decimal Valor { get; set; }

        /// <summary>
        /// Valor somente de DEBITO ou CREDITO/financeiro na conta..
        /// </summary>
        public virtual decimal ValorFinanceiro {
            // Signed amount: credits are positive and debits negative, e.g. a 100 debit gives
            // -100.
            get
            {
                return DebitoCredito == ObjetosValor.DebitoCredito.Crédito ? Valor : 0 - Valor;
            }
        }

        /// <summary>
        /// Client ledger entry tied to this movement, if any.
        /// </summary>
        public virtual FichaCliente FichaCliente { get; set; }

        /// <summary>
        /// Entry that produced this movement, if any.
        /// </summary>
        public virtual Inscricao Inscricao { get; set; }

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
