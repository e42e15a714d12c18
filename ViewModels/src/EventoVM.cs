/*
 * Event display model: mostly settable fields, plus derived text for the month, the date range and
 * site paths. Paths use LinkAmigavel when it is set, and otherwise a slug of NomeEvento joined to
 * ID, so an event without a custom link still gets a distinct path.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Dominio.ObjetosValor;
using Dominio.Entidades.GerenciamentoProva;
using Doctus.Utils.Text;
using System;

namespace ViewModels
{
    public class EventoVM
    {
        public long ID { get; set; }
        public Cliente Cliente { get; set; }

        [DisplayName("Nome Evento")]
        [Required(ErrorMessage = "Campo obrigatório")]
        [StringLength(70, ErrorMessage = "Este campo deve possuir no máximo 70 caracteres.")]
        public string NomeEvento { get; set; }
        public string Local { get; set; }
        public string CidadeEvento { get; set; }
        public int Ano { get; set; }
        /// <summary>
        /// Month name and year of DataInicio, written in the current culture's language.
        /// </summary>
        public string Mes { get { return String.Format("{0:MMMM}/{0:yyyy}", DataInicio); } }
        public DateTime DataInicio { get; set; }
        public DateTime DataFim { get; set; }
        public DateTime DataInicioInscricao { get; set; }
        public DateTime DataFimInscricao { get; set; }
        public bool AnoHipico { get; set; }
        public SimNao InscricaoOnline { get; set; }
        public SimNao AoVivo { get; set; }
        public string Imagem { get; set; }
        public string Logo { get; set; }
        public string JuizProva { get; set; }
        public string InformacoesGerais { get; set; }
        public string DadosGTA { get; set; }
        public string InformacoesPagamento { get; set; }
        public string InformacoesPremiacao { get; set; }
        public string Regulamento { get; set; }
        public string InformacoesAdicionais { get; set; }
        public Situacao Situacao { get; set; }
        public virtual SimNao Finalizado { get; set; }
        public virtual DateTime DataLimiteAlteracao { get; set; }
        public virtual short HoraInicio { get; set; }
        public virtual string FormatacaoTitulo { get; set; }
        public virtual string NomeResponsavel { get; set; }
        public virtual string EmailResponsavel { get; set; }
        public virtual string TelefoneResponsavel { get; set; }
        public virtual string NomeOrganizador { get; set; }
        public virtual long CNPJ { get; set; }
        public virtual string SegundoJuizProva { get; set; }

        public virtual string LinkAmigavel { get; set; }

        /// <summary>
        /// With LinkAmigavel empty and ID 42, this gives /Evento/Index/ followed by the slug of
        /// NomeEvento and _42. The ID suffix is what keeps events with the same name apart.
        /// </summary>
        public virtual string UrlAmigavel
        {
            get
            {
                if (!string.IsNullOrEmpty(LinkAmigavel))
                {
                    return string.Format("/Evento/Index/{0}", LinkAmigavel);
                }
                else
                {
                    return string.Format("/Evento/Index/{0}_{1}", Normalizadores.GerarUrlAmigavel(NomeEvento), ID);
                }
            }
        }

        /// <summary>
        /// Same rule as UrlAmigavel, under /Evento/AoVivo.
        /// </summary>
        public virtual string UrlAmigavelAoVivo
        {
            get
            {
                if (!string.IsNullOrEmpty(LinkAmigavel))
                {
                    return string.Format("/Evento/AoVivo/{0}", LinkAmigavel);
                }
                else
                {
                    return string.Format("/Evento/AoVivo/{0}_{1}", Normalizadores.GerarUrlAmigavel(NomeEvento), ID);
                }
            }
        }

        /// <summary>
        /// General form of the two paths above: CriaUrl("Evento", "Index") returns the same text as
        /// UrlAmigavel. The segments are inserted as given, so a null controller yields an empty
        /// segment.
        /// </summary>
        public virtual string CriaUrl(string controller, string metodo)
        {
            if (!string.IsNullOrEmpty(LinkAmigavel))
            {
                return string.Format("/{0}/{1}/{2}", controller, metodo, LinkAmigavel);
            }
            else
            {
                return string.Format("/{0}/{1}/{2}_{3}", controller, metodo, Normalizadores.GerarUrlAmigavel(NomeEvento), ID);
            }
        }

        /// <summary>
        /// The totals are plain values set by whoever fills the model; nothing here computes them.
        /// </summary>
        public virtual int TotalInscricoes { get; set; }
        public virtual decimal TotalPremiacao { get; set; }
        public virtual int TotalCavalos { get; set; }
        public virtual int TotalCompetidores { get; set; }

        /// <summary>
        /// Picks one of three wordings. Only the date parts decide a single day, so different start
        /// and end times on the same day still print one date. Starting on the 5th and ending on
        /// the 7th of one month gives "De 05 a 07" followed by that month and year.
        /// </summary>
        public virtual string Periodo
        {
            get            
            {
                string periodo = string.Empty;
                if (DataInicio.Date.Equals(DataFim.Date))
                {
                    periodo = String.Format("{0:dd} de {0:MMMM} de {0:yyyy}", DataInicio);
                }
                else                
                {
                    // The short form needs the same month in the same year.
                    if (DataInicio.Month == DataFim.Month && DataInicio.Year == DataFim.Year)
                    {
                        periodo = String.Format("De {0:dd} a {1:dd} de {0:MMMM} de {0:yyyy}", DataInicio, DataFim);
                    }
                    else
                    {
                        // Across months the start year is not printed, so a range crossing into a
                        // new year shows only the end year.
                        periodo = String.Format("de {0:dd} de {0:MMMM} a {1:dd} de {1:MMMM} de {1:yyyy}", DataInicio, DataFim);
                    }
                }
                return periodo;
            }
        }
    }
}
