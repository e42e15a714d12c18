using System;
using Dominio.ObjetosValor;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace ViewModels
{
    /// <summary>
    /// Cash-entry form; the date defaults to now and the state to Ativo.
    /// </summary>
    public class MovimentoCaixaVM
    {
        public MovimentoCaixaVM()
        {
            this.DataMovimento = DateTime.Now;
            Situacao = Situacao.Ativo;
        }
        public virtual long ID { get; set; }
        public virtual DateTime DataMovimento { get; set; }

        [DisplayName("Data")]
        [Required(ErrorMessage = "Preenchimento obrigatório.")]
        public string DataViewModel
        {
            get
            {
                return this.DataMovimento.ToShortDateString();
            }
            set
            {
                try
                {
                    // Unparseable input keeps the previous date, the default of now on a new
                    // object, and is thrown on for the form to show as an error.
                    this.DataMovimento = DateTime.Parse(value);
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        public virtual DebitoCredito DebitoCredito { get; set; }
        public virtual string Historico { get; set; }
        public virtual string ComplementoHistorico { get; set; }
        public virtual decimal Valor { get; set; }

        [DisplayName("Valor")]
        [Required(ErrorMessage = "Preenchimento obrigatório.")]
        public string ValorViewModel
        {
            get
            {
                return string.Format("{0:N}", this.Valor);
            }
            set
            {
                try
                {
                    this.Valor = decimal.Parse(value);
                }
                catch (Exception)
                {
                    // Unparseable input keeps the previous value, like the date field, and is
                    // thrown on for the form to show as an error.
                    throw;
                }
            }
        }

        public virtual Situacao Situacao { get; set; }
    }
}
