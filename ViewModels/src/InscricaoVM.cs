/*
 * Represents a registration that links an event, a horse, a competitor, a client and a chosen
 * category, and prices it from that category and the number of runs. The constructor fills every
 * nested model except Categoria. Only the Cavalo and Competidor setters raise PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Dominio.ObjetosValor;
using Dominio.Entidades.GerenciamentoProva;

namespace ViewModels
{
    public class InscricaoVM : INotifyPropertyChanged
    {
        /// <summary>
        /// Categoria stays null here, which keeps ValorTotal at zero until a category is assigned;
        /// NumeroPassadas starts at one run.
        /// </summary>
        public InscricaoVM()
        {
            this.Evento = new EventoVM();
            this.Cavalo = new CavaloVM();
            this.Competidor = new CompetidorVM();
            this.Cliente = new ClienteVM();
            this.Categorias = new List<CategoriaVM>();
            this.NumeroPassadas = 1;
        }

        #region Propriedades
        public long ID { get; set; }

        public EventoVM Evento { get; set; }

        private CavaloVM cavalo;
        public CavaloVM Cavalo 
        {
            get { return cavalo; }
            set { cavalo = value; OnPropertyChanged("Cavalo"); }
        }

        private CompetidorVM competidor;
        public CompetidorVM Competidor
        {
            get { return competidor; }
            set { competidor = value; OnPropertyChanged("Competidor"); }
        }
        
        public ClienteVM Cliente { get; set; }

        public CategoriaVM Categoria { get; set; }

        public IList<CategoriaVM> Categorias { get; set; }

        public virtual Int16 NumeroPassadas { get; set; }

        public virtual SimNao PontuarABQM { get; set; }

        public virtual decimal Valor { get; set; }

        public virtual decimal Passada1 { get; set; }

        public virtual decimal Passada2 { get; set; }

        public virtual decimal Passada3 { get; set; }

        /// <summary>
        /// Reads prices from Categoria, not from this object's Passada fields or Valor.
        /// NumeroPassadas of 2 or 3 picks the cumulative total for that count, and any other value,
        /// including 0 or 4, falls back to the one-run price. For example, Passada1 = 50, Passada2
        /// = 30 and NumeroPassadas = 2 give 80.
        /// </summary>
        public virtual decimal ValorTotal
        {
            get
            {
                decimal valor = default(decimal);

                if (Categoria != null)
                {
                    valor = Categoria.Valor1Passada;

                    if (NumeroPassadas == 2)
                    {
                        valor = Categoria.Valor2Passadas;
                    }

                    if (NumeroPassadas == 3)
                    {
                        valor = Categoria.Valor3Passadas;
                    }
                }

                return valor;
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
