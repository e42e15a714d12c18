/*
 * Represents a horse for screens. Data annotations mark required fields for form validation, while
 * Validar gives a separate yes/no check in code. Computed members derive a sex letter, an age in
 * years, an age counted from 1 July and a URL path from the stored fields. Only the Raca setter
 * raises PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Dominio;
using Dominio.Entidades;
using Dominio.Entidades.GerenciamentoProva;
using Dominio.ObjetosValor;
using Doctus.Utils.Text;

namespace ViewModels
{
    public class CavaloVM : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts with a new Raca and Situacao.Ativo, so Raca is not null unless a caller later
        /// assigns null.
        /// </summary>
        public CavaloVM()
        {
            Raca = new Raca();
            Situacao = Situacao.Ativo;
        }

        #region Propriedades
        public virtual long ID { get; set; }

        [DisplayName("Nome")]
        [Required(ErrorMessage="Campo obrigatório")]
        public virtual string Nome { get; set; }

        [Required(ErrorMessage="Campo obrigatório")]
        [DisplayName("Proprietário")]
        public virtual string Proprietario { get; set; }

        [Required(ErrorMessage="Campo obrigatório")]
        [DisplayName("Cidade/UF")]
        public virtual string NomeCidade { get; set; }

        [Required(ErrorMessage="Campo obrigatório")]
        [DisplayName("Nasc.")]
        public virtual DateTime? DataNascimento { get; set; }

        public string DataNascimentoFormatada
        {
            get
            {
                if (!DataNascimento.HasValue)
                    return string.Empty;

                return DataNascimento.Value.ToShortDateString();
            }
        }

        [Required(ErrorMessage = "Campo obrigatório")]
        [DisplayName("Registro")]
        public virtual string NumeroRegistro { get; set; }

        [DisplayName("Sexo")]
        public virtual SexoAnimal SexoAnimal { get; set; }

        private Raca raca;
        public Raca Raca 
        {
            get { return raca; }
            set { raca = value; OnPropertyChanged("Raca"); }
        }

        public Situacao Situacao { get; set; }
        
        #endregion

        #region Campos Calculados
        
        /// <summary>
        /// Checks only Nome, NomeCidade, NumeroRegistro and DataNascimento. Proprietario is not
        /// part of this check despite its Required attribute, and whitespace-only strings pass.
        /// </summary>
        public bool Validar()
        {
            return !string.IsNullOrEmpty(this.Nome) 
                && !string.IsNullOrEmpty(this.NomeCidade) 
                && !string.IsNullOrEmpty(this.NumeroRegistro) 
                && this.DataNascimento.HasValue;
        }

        /// <summary>
        /// Only Fêmea maps to "F"; every other value, including the enum default, gives "M".
        /// </summary>
        public virtual string Sexo
        {
            get
            {
                var sexo = this.SexoAnimal;

                if (sexo == SexoAnimal.Fêmea)
                {
                    return "F";
                }

                return "M";
            }
        }

        /// <summary>
        /// Counts whole years as elapsed days divided by 365 with integer truncation, so 800 days
        /// gives 2. Returns zero when DataNascimento is empty.
        /// </summary>
        public virtual Int16 Idade
        {
            get
            {
                Int16 idade = 0;

                if (this.DataNascimento.HasValue)
                {
                    idade = (Int16)(DateTime.Now.Date.Subtract(this.DataNascimento.Value).Days / 365);
                }

                return idade;
            }
        }

        /// <summary>
        /// Counts from 1 July of the birth year instead of from the birthday, and adds one year
        /// when the birth falls before 1 July. For example, a horse born in March with 400 days
        /// elapsed since that 1 July gets 1 + 1 = 2. A horse born in September is counted from the
        /// earlier 1 July of its birth year, with no extra year.
        /// </summary>
        public virtual Int16 IdadeHipica
        {
            get
            {
                Int16 idadeHipica = 0;

                if (this.DataNascimento.HasValue)
                {
                    Int16 idadeMais1 = 0;
                    // Rebuilds the date from year, month and day, so any time of day in
                    // DataNascimento is dropped before the comparison.
                    DateTime dataHipicaAnimal = new DateTime(DataNascimento.Value.Year, DataNascimento.Value.Month, DataNascimento.Value.Day);

                    if (dataHipicaAnimal < new DateTime(dataHipicaAnimal.Year, 7, 1))
                        idadeMais1 += 1;

                    dataHipicaAnimal = new DateTime(dataHipicaAnimal.Year, 7, 1);
                        
                    idadeHipica = (Int16)(DateTime.Now.Date.Subtract(dataHipicaAnimal).Days / 365);

                    idadeHipica += idadeMais1;
                }

                return idadeHipica;
            }
        }

        public virtual string LinkAmigavel { get; set; }

        /// <summary>
        /// Uses the stored LinkAmigavel when it is set. Otherwise it builds the path from the name
        /// passed through Normalizadores.GerarUrlAmigavel and the ID, joined by "_", so ID 42 ends
        /// the path with "_42".
        /// </summary>
        public virtual string UrlAmigavel
        {
            get
            {
                if (!string.IsNullOrEmpty(this.LinkAmigavel))
                {
                    return string.Format("/Cavalo/Index/{0}", this.LinkAmigavel);
                }

                return string.Format("/Cavalo/Index/{0}_{1}", Normalizadores.GerarUrlAmigavel(this.Nome), this.ID);
            }
        }
        #endregion

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
