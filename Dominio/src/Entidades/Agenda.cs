/*
 * Describes an event entry with optional start and end dates, contact and sponsor details, and an
 * optional source event. It builds a view link and a period label in Portuguese from these values.
 * Validar hands the entity to Validacao<Agenda>.
 */
using Dominio.ObjetosValor;
using Dominio.Servicos;
using System;

namespace Dominio.Entidades
{
    public class Agenda : IEntidade
    {
        public virtual Int64 ID { get; set; }

        public virtual TipoEvento TipoEvento { get; set; }

        public virtual DateTime? DataInicio { get; set; }

        public virtual DateTime? DataFinal { get; set; }

        public virtual string Nome { get; set; }

        public virtual string Descricao { get; set; }

        public virtual string LocalEvento { get; set; }

        public virtual string NomeContato { get; set; }

        public virtual string TelefoneContato { get; set; }

        public virtual string Realizador { get; set; }

        public virtual string Patrocinador { get; set; }

        public virtual string Apoiador { get; set; }

        public virtual string Site { get; set; }

        public virtual Situacao Situacao { get; set; }

        public virtual string Email { get; set; }

        public virtual string Imagem { get; set; }

        /// <summary>
        /// When set, this event's ID replaces the entry's own ID in Link.
        /// </summary>
        public virtual GerenciamentoProva.Evento EventoOrigem { get; set; }
        
        public virtual string Validar()
        {
            return Validacao<Agenda>.Validar(this);
        }

        public virtual string Link
        {
            get
            {
                // If EventoOrigem is null, the entry's own ID is used, so ID 7 gives
                // "/VisualizaEvento.Aspx?id=7".
                return string.Format("/VisualizaEvento.Aspx?id={0}", this.EventoOrigem != null ? this.EventoOrigem.ID : this.ID);
            }
        }

        public virtual string Periodo
        {
            get
            {
                // Both DataInicio and DataFinal must have values, because .Value throws
                // InvalidOperationException on a null. The first branch compares full dates, year
                // included.
                if (this.DataInicio.Value.Date.Equals(this.DataFinal.Value.Date))
                {
                    return String.Format("{0:dd} de {0:MMMM}", this.DataInicio.Value.Date);
                }
                else if (this.DataInicio.Value.Date.Month.Equals(this.DataFinal.Value.Date.Month) && this.DataInicio.Value.Year.Equals(this.DataFinal.Value.Year))
                {
                    // For example, 5 to 7 March of one year gives "05 a 07 de março".
                    return String.Format("{0:dd} a {1:dd} de {0:MMMM}", this.DataInicio.Value.Date, this.DataFinal.Value.Date);
                }
                else
                {
                    // For example, 30 March to 2 April gives "30 de março a 02 de abril".
                    return String.Format("{0:dd} de {0:MMMM} a {1:dd} de {1:MMMM}", this.DataInicio.Value.Date, this.DataFinal.Value.Date);
                }
            }
        }


    }
}
