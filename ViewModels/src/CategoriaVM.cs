/*
 * Holds an event category for display. Its three per-run prices, Passada1 to Passada3, are stored
 * as increments, and read-only properties add them up into cumulative totals for one, two or three
 * runs. ValorCategoria turns those totals into a price label, and ListaPassadas turns them into
 * PassadasApp entries. Both are computed fresh on each read and skip any run whose own increment
 * is not positive. The other members are plain settable values, and Liberado is derived from
 * ValidaConjunto.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Text;
using Dominio.ObjetosValor;

namespace ViewModels
{
    /// <summary>
    /// Screen model of an event category. Only ValorCategoriaApp raises PropertyChanged; other
    /// setters do not notify the screen.
    /// </summary>
    public class CategoriaVM : INotifyPropertyChanged
    {
        #region Propriedades
        public virtual long ID { get; set; }

        public virtual DateTime? DataHora { get; set; }

        /// <summary>
        /// Uses the date part only, formatted with the current culture's short date pattern, and
        /// returns an empty string when DataHora has no value.
        /// </summary>
        public virtual string Data
        {
            get
            {
                return this.DataHora.HasValue ? this.DataHora.Value.Date.ToShortDateString() : "";
            }
        }

        public virtual string Nome { get; set; }

        public virtual decimal Passada1 { get; set; }

        public virtual decimal Passada2 { get; set; }

        public virtual decimal Passada3 { get; set; }

        public virtual decimal Valor1Passada
        {
            get
            {
                return this.Passada1;
            }
        }

        /// <summary>
        /// This is a cumulative price: the first increment plus the second, so Passada1 = 50 and
        /// Passada2 = 30 give 80.
        /// </summary>
        public virtual decimal Valor2Passadas
        {
            get
            {
                return this.Passada1 + this.Passada2;
            }
        }

        public virtual decimal Valor3Passadas
        {
            get
            {
                return this.Passada1 + this.Passada2 + this.Passada3;
            }
        }

        /// <summary>
        /// Joins one segment per positive increment with " | ", showing the cumulative totals. For
        /// example, 50, 30 and 0 give "R$ 50.00 (1 Passada) | R$ 80.00 (2 Passadas)" in the current
        /// culture's number format. When all three increments are zero, the result is an empty
        /// string.
        /// </summary>
        public virtual string ValorCategoria
        {
            get
            {
                StringBuilder valor = new StringBuilder();

                if (this.Passada1 > 0)
                {
                    valor.AppendFormat("R$ {0:n2} (1 Passada)", this.Valor1Passada);
                }

                if (this.Passada2 > 0)
                {
                    // The separator depends on whether anything has been appended yet, so when
                    // Passada1 is zero the label starts directly with the two-run segment and has
                    // no leading " | ".
                    valor.AppendFormat("{0}R$ {1:n2} (2 Passadas)", valor.Length > 0 ? " | " : "", this.Valor2Passadas);
                }

                if (this.Passada3 > 0)
                {
                    valor.AppendFormat("{0}R$ {1:n2} (3 Passadas)", valor.Length > 0 ? " | " : "", this.Valor3Passadas);
                }

                return valor.ToString();
            }
        }
        
        private decimal valorCategoriaApp;
        public decimal ValorCategoriaApp
        {
            get { return valorCategoriaApp; }
            set { this.valorCategoriaApp = value; OnPropertyChanged("ValorCategoriaApp"); }
        }

        public virtual SimNao InscricaoOnline { get; set; }

        public virtual SimNao ProvaABQM { get; set; }

        public virtual Int16 QuantidadePremiados { get; set; }
        
        public virtual SimNao ClassificacaoTipoD { get; set; }

        public virtual Int16 QuantidadeD { get; set; }

        public virtual Int16 MilesimosIntervaloD { get; set; }

        public virtual SimNao ClassificacaoRodeio { get; set; }

        public virtual string InformacoesAdicionais { get; set; }

        public virtual Int16 Ordem { get; set; }

        public virtual Int16 IdadeMinimaCompetidor { get; set; }

        public virtual Int16 IdadeMaximaCompetidor { get; set; }

        public virtual Int16 IdadeMinimaAnimal { get; set; }

        public virtual Int16 IdadeMaximaAnimal { get; set; }

        public virtual Sexo? Sexo { get; set; }

        public virtual TipoCompetidor TipoCompetidor { get; set; }

        public virtual SimNao ExigeRegistroAnimal { get; set; }

        public virtual SexoAnimal? SexoAnimal { get; set; }

        public virtual SituacaoProva SituacaoProva { get; set; }

        public virtual DateTime? DataAlteracao { get; set; }

        public virtual Situacao Situacao { get; set; }

        public virtual int TotalInscricoes { get; set; }

        public virtual decimal TotalPremiacao { get; set; }

        public virtual int TotalCavalos { get; set; }

        public virtual int TotalCompetidores { get; set; }

        public string ValidaConjunto { get; set; }

        /// <summary>
        /// True when ValidaConjunto is null or empty; any non-empty text in ValidaConjunto makes
        /// this false.
        /// </summary>
        public bool Liberado
        {
            get
            {
                return string.IsNullOrEmpty(ValidaConjunto);
            }
        }

        public bool Selecionado { get; set; }

        public virtual Int16 NumeroPassadas { get; set; }

        /// <summary>
        /// Builds a new list on every read, so adding to or editing the returned list does not
        /// change this category. Each entry carries this category's ID and the cumulative price for
        /// its run count.
        /// </summary>
        public IList<PassadasApp> ListaPassadas
        {
            get
            {
                IList<PassadasApp> ListaPassadas = new List<PassadasApp>();

                // A run count is listed only when its own increment is positive. With Passada2 = 0
                // and Passada3 > 0, the list holds entries 1 and 3, and entry 3's total still adds
                // Passada2 as zero.
                if (this.Passada1 > 0)
                    ListaPassadas.Add(new PassadasApp() { 
                         DescricaoPassada = "Passada1"
                        , NumeroPassadas = 1
                        , ValorPassada = this.Valor1Passada
                        , CategoriaID = this.ID
                    });

                if (this.Passada2 > 0)
                    ListaPassadas.Add(new PassadasApp() { 
                         DescricaoPassada = "Passada2"
                        , NumeroPassadas = 2
                        , ValorPassada = this.Valor2Passadas
                        , CategoriaID = this.ID 
                    });

                if (this.Passada3 > 0)
                    ListaPassadas.Add(new PassadasApp() { 
                         DescricaoPassada = "Passada3"
                        , NumeroPassadas = 3
                        , ValorPassada = this.Valor3Passadas
                        , CategoriaID = this.ID 
                    });

                return ListaPassadas;

            }
        }
        #endregion

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given name only when at least one handler is subscribed.
        /// </summary>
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
