using System;
using System.Collections.Generic;
using System.Linq;
using Doctus.Utils.Text;

namespace Dominio.Entidades.GerenciamentoProva
{
    /// <summary>
    /// Entidade que representa um evento.
    /// Um evento pode ser a realização de uma ou mais provas.
    /// </summary>
    public class Evento : IEntidade
    {
        /// <summary>
        /// A new event starts active, with no categories, and not yet finished.
        /// </summary>
        public Evento()
        {
            Situacao = Dominio.ObjetosValor.Situacao.Ativo;
            Categorias = new List<CategoriaProva>();
            Finalizado = Dominio.ObjetosValor.SimNao.Não;
        }

        /// <summary>
        /// Chave primaria.
        /// </summary>
        public virtual long ID { get; set; }

        /// <summary>
        /// Cliente ao qual o evento pertence.
        /// </summary>
        public virtual Cliente Cliente { get; set; }

        /// <summary>
        /// Nome do Evento
        /// </summary>
        public virtual string NomeEvento { get; set; }

        /// <summary>
        /// Endereço do local do evento
        /// </summary>
        public virtual string Local { get; set; }

        /// <summary>
        /// Cidade do evento
        /// </summary>
        public virtual string CidadeEvento { get; set; }

        /// <summary>
        /// Data de inicio do evento.
        /// </summary>
        public virtual DateTime DataInicio { get; set; }

        /// <summary>
        /// Data do fim do evento.
        /// </summary>
        public virtual DateTime DataFim { get; set; }

        /// <summary>
        /// Data de Inicio das Incricoes
        /// </summary>
        public virtual DateTime DataInicioInscricao { get; set; }

        /// <summary>
        /// Data de Fim das inscrições
        /// </summary>
        public virtual DateTime DataFimInscricao { get; set; }

        /// <summary>
        /// Indica se o evento é valido para ano hipico
        /// </summary>
        public virtual Boolean AnoHipico { get; set; }

        /// <summary>
        /// Se o evento terá incricao online ou não.
        /// </summary>
        public virtual Dominio.ObjetosValor.SimNao InscricaoOnline { get; set; }

        /// <summary>
        /// Se o evento irá mostrar a mensagem de incrição online ou placar ao vivo.
        /// </summary>
        public virtual Dominio.ObjetosValor.SimNao AoVivo { get; set; }

        /// <summary>
        /// Imagem de capa do evento
        /// </summary>
        public virtual string Imagem { get; set; }

        /// <summary>
        /// Logotipo do Evento
        /// </summary>
        public virtual string Logo { get; set; }

        /// <summary>
        /// Juiz da prova
        /// </summary>
        public virtual string JuizProva { get; set; }

        /// <summary>
        /// Informações Gerais sobre a prova
        /// </summary>
        public virtual string InformacoesGerais { get; set; }

        /// <summary>
        /// Informaçãoes sobre o Guia de Transito Animal
        /// </summary>
        public virtual string DadosGTA { get; set; }

        /// <summary>
        /// Informações sobre o pagamento da prova
        /// </summary>
        public virtual string InformacoesPagamento { get; set; }

        /// <summary>
        /// Informações sobre a premiação
        /// </summary>
        public virtual string InformacoesPremiacao { get; set; }

        /// <summary>
        /// Regulamento
        /// </summary>
        public virtual string Regulamento { get; set; }

        /// <summary>
        /// Informacões Adcionais
        /// </summary>
        public virtual string InformacoesAdicionais { get; set; }

        /// <summary>
        /// Categorias de Provas
        /// </summary>
        public virtual IList<GerenciamentoProva.CategoriaProva> Categorias { get; set; }

        /// <summary>
        /// Active or inactive state of the record, required by IEntidade.
        /// </summary>
        public virtual  Dominio.ObjetosValor.Situacao Situacao { get; set; }

        /// <summary>
        /// Link Amigavel preenchido pelo cliente
        /// </summary>
        public virtual string LinkAmigavel { get; set; }

        /// <summary>
        /// Reparo na pista entre disputas
        /// </summary>
        public virtual Boolean ReparoPista { get; set; }

        /// <summary>
        /// Tipo Evento se é prova de três tambores ou Rodeio
        /// </summary>
        public virtual Dominio.ObjetosValor.TipoEvento TipoEvento { get; set; }

        /// <summary>
        /// Indica se o evento foi finalizado
        /// </summary>
        public virtual Dominio.ObjetosValor.SimNao Finalizado { get; set; }

        /// <summary>
        /// Limite para alteração dos dados do evento
        /// </summary>
        public virtual DateTime DataLimiteAlteracao { get; set; }

        /// <summary>
        /// Hora de inicio do evento
        /// </summary>
        public virtual short HoraInicio { get; set; }

        /// <summary>
        /// Formatação do Título
        /// </summary>
        public virtual String FormatacaoTitulo { get; set; }

        /// <summary>
        /// Nome do Responsável
        /// </summary>
        public virtual string NomeResponsavel { get; set; }

        /// <summary>
        /// E-mail do Responsável
        /// </summary>
        public virtual string EmailResponsavel { get; set; }

        /// <summary>
        /// Telefone do Responsável
        /// </summary>
        public virtual string TelefoneResponsavel { get; set; }

        /// <summary>
        /// Nome do Organizador
        /// </summary>
        public virtual string NomeOrganizador { get; set; }

        /// <summary>
        /// CNPJ do Organizador
        /// </summary>
        public virtual long CNPJ { get; set; }

        /// <summary>
        /// Segundo Juiz da Prova
        /// </summary>
        public virtual string SegundoJuizProva { get; set; }

        /// <summary>
        /// Endereço Foto do mapa
        /// </summary>
        public virtual string Mapa { get; set; }

        /// <summary>
        /// True only while online registration is on and the current local time falls inside the
        /// registration window, both ends inclusive.
        /// </summary>
        public virtual Boolean InscricoesAbertas
        {
            get
            {
                // DateTime.Now is read twice, so a call right at a boundary compares the two ends
                // against slightly different instants.
                return InscricaoOnline == Dominio.ObjetosValor.SimNao.Sim && DateTime.Now >= DataInicioInscricao && DateTime.Now <= DataFimInscricao;
            }
        }

        /// <summary>
        /// Public event page path. A filled LinkAmigavel wins; otherwise the slug of NomeEvento
        /// plus "_" and the ID keeps the path unique, e.g. "/Evento/Index/copa-x_42".
        /// </summary>
        public virtual string UrlAmigavel
        {
            get
            {
                if (!string.IsNullOrEmpty(LinkAmigavel))
                    return string.Format("/Evento/Index/{0}", LinkAmigavel);
                else
                    return string.Format("/Evento/Index/{0}_{1}", Normalizadores.GerarUrlAmigavel(NomeEvento), ID);
            }
        }

        /// <summary>
        /// Same rule as UrlAmigavel, but it points at the live scoreboard action.
        /// </summary>
        public virtual string UrlAmigavelAoVivo
        {
            get
            {
                if (!string.IsNullOrEmpty(LinkAmigavel))
                    return string.Format("/Evento/AoVivo/{0}", LinkAmigavel);
                else
                    return string.Format("/Evento/AoVivo/{0}_{1}", Normalizadores.GerarUrlAmigavel(NomeEvento), ID);
            }
        }

        /// <summary>
        /// General form of the friendly path for any controller and action, with the same
        /// LinkAmigavel-or-slug_ID rule.
        /// </summary>
        public virtual string CriaUrl(string controller, string metodo)
        {
            if (!string.IsNullOrEmpty(LinkAmigavel))
                return string.Format("/{0}/{1}/{2}", controller, metodo, LinkAmigavel);
            else
                return string.Format("/{0}/{1}/{2}_{3}", controller, metodo, Normalizadores.GerarUrlAmigavel(NomeEvento), ID);
        }

        /// <summary>
        /// Sum of the entry counts reported by each category; an event without categories gives 0.
        /// </summary>
        public virtual Int32 TotalInscricoes
        {
            get
            {
                Int32 total = 0;
                (from d in Categorias
                    select d).ToList().ForEach((d) =>
                    {
                        total += d.TotalInscricoes;
                    });
                return total;
            }
        }

        /// <summary>
        /// Sum of every entry fee across all categories, whatever the entry's financial state or
        /// Situacao.
        /// </summary>
        public virtual Decimal TotalArrecadacao
        {
            get
            {
                decimal total = 0;
                (from d in Categorias
                    select d).ToList().ForEach((d) =>
                    {
                        total += d.Inscricoes.Sum((x) => x.Valor);
                    });
                return total;
            }
        }

        /// <summary>
        /// Sum of the prize amounts of every entry across all categories.
        /// </summary>
        public virtual Decimal TotalPremiacao
        {
            get
            {
                decimal total = 0;
                (from d in Categorias
                    select d).ToList().ForEach((d) =>
                    {
                        total += d.Inscricoes.Sum((x) => x.Premio);
                    });
                return total;
            }
        }

        /// <summary>
        /// Fees collected minus prizes paid; it can be negative, e.g. 1500 in fees and 2000 in
        /// prizes gives -500.
        /// </summary>
        public virtual Decimal Saldo
        {
            get
            {
                return TotalArrecadacao - TotalPremiacao;
            }
        }

        /// <summary>
        /// Counts distinct horses across all categories, so a horse entered in three categories
        /// counts once. Distinct uses Cavalo's own equality, and a null horse counts as one value.
        /// </summary>
        public virtual Int32 TotalCavalos
        {
            get
            {
                List<Cavalo> lista = new List<Cavalo>();
                // Every horse is gathered first so that Distinct sees all categories together.
                Categorias.ToList().ForEach((d) =>
                {
                    lista.AddRange(d.Inscricoes.Select((x) => x.Cavalo));
                });
                return lista.Distinct().Count();
            }
        }

        /// <summary>
        /// Counts distinct competitors across all categories, with the same equality rule as
        /// TotalCavalos.
        /// </summary>
        public virtual Int32 TotalCompetidores
        {
            get
            {
                List<Competidor> lista = new List<Competidor>();
                // Every competitor is gathered first so that repeats across categories are removed
                // together.
                Categorias.ToList().ForEach((d) =>
                {
                    lista.AddRange(d.Inscricoes.Select((x) => x.Competidor));
                });
                return lista.Distinct().Count();
            }
        }

        /// <summary>
        /// Date range written in Portuguese; month names follow the current culture.
        /// </summary>
        public virtual string Periodo
        {
            get
            {
                string periodo = string.Empty;
                // Only the date parts are compared, so start and end times on the same day give a
                // single date.
                if (DataInicio.Date.Equals(DataFim.Date))
                {
                    periodo = string.Format("{0:dd} de {0:MMMM} de {0:yyyy}", DataInicio);
                }
                else
                {
                    // The short "De 10 a 12 de janeiro de 2020" form needs the same month and year.
                    if (DataInicio.Month == DataFim.Month && DataInicio.Year == DataFim.Year)
                        periodo = string.Format("De {0:dd} a {1:dd} de {0:MMMM} de {0:yyyy}", DataInicio, DataFim);
                    else
                        periodo = string.Format("de {0:dd} de {0:MMMM} a {1:dd} de {1:MMMM} de {1:yyyy}", DataInicio, DataFim);
                }
                return periodo;
            }
        }

        /// <summary>
        /// No rules are checked; an empty string means valid.
        /// </summary>
        public virtual string Validar()
        {
            return string.Empty;

        }
        /// <summary>
        /// File extensions accepted for event uploads.
        /// </summary>
        public virtual string[] ExtensoesPermitidas { get { return new string[] { ".jpg", ".png", ".pdf" }; } }

        /// <summary>
        /// Folder relative to the site root; it ends in a slash so a file name can be appended
        /// directly.
        /// </summary>
        public virtual string PastaServidor { get { return "Imagens/Evento/"; } }

        /// <summary>
        /// Root-relative path of any file in the event folder, e.g. "/Imagens/Evento/capa.jpg".
        /// </summary>
        public virtual string EnderecoImagem(string nomeImagem)
        {
            return string.Format("/{0}{1}", PastaServidor,nomeImagem);
        }

        /// <summary>
        /// Path of the cover image; with no Imagem it gives the bare folder path.
        /// </summary>
        public virtual string Endereco { get { return string.Format("/{0}{1}", PastaServidor, Imagem); } }



    }
}
