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
                    // Unparseable input is ignored and the previous date is kept, which is the
                    // default of now on a new object.
                    this.DataMovimento = DateTime.Parse(value);
                }
                catch (Exception)
                {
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
                    // Unparseable input becomes zero, unlike the date field, which keeps its old
                    // value.
                    this.Valor = 0;
                }
            }
        }

        public virtual Situacao Situacao { get; set; }
    }
}
