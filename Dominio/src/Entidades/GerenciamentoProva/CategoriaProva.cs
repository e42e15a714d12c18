/*
 * Models one competition category of an Evento: entry prices per run, eligibility limits and its
 * list of Inscricao. ValidaConjunto checks a competitor and a horse against those limits and
 * against existing entries, using IdadeCompetidor and IdadeCavalo, which measure age at
 * Evento.DataInicio. Totals and the price text are recomputed from Inscricoes and the Passada
 * fields on every read. Reading Classificacao first runs GerarClassificacao, which writes rankings
 * into each Inscricao, unless the category is finalized. Evento must be set before the age methods
 * or CriaUrl are called, since they read it without a null check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Doctus.Utils.Text;
using Dominio.ObjetosValor;

namespace Dominio.Entidades.GerenciamentoProva
{
    public class CategoriaProva : IEntidade
    {
        /// <summary>
        /// Starts every category as active with an empty entry list, so the Count and Sum calls
        /// below work before any entry is added.
        /// </summary>
        public CategoriaProva()
        {
            Situacao = Dominio.ObjetosValor.Situacao.Ativo;
            Inscricoes = new List<Inscricao>();
        }

        public virtual long ID { get; set; }
        public virtual Evento Evento { get; set; }
        public virtual DateTime? DataHora { get; set; }
        public virtual string Nome { get; set; }
        public virtual decimal Passada1 { get; set; }
        public virtual decimal Passada2 { get; set; }
        public virtual decimal Passada3 { get; set; }
        /// <summary>
        /// The run values are cumulative: Passada1 50, Passada2 30 and Passada3 20 price one, two
        /// and three runs at 50, 80 and 100.
        /// </summary>
        public virtual decimal Valor1Passada { get { return Passada1; } }
        public virtual decimal Valor2Passadas { get { return Passada1 + Passada2; } }
        public virtual decimal Valor3Passadas { get { return Passada1 + Passada2 + Passada3; } }
        /// <summary>
        /// Lists a price tier only when that tier's own Passada is above zero, with a bar between
        /// tiers. With Passada1 50, Passada2 0 and Passada3 20 it shows the one-run price 50 and
        /// the three-run price 70 and skips two runs. With all three at zero it is empty.
        /// </summary>
        public virtual string ValorCategoria
        {
            get
            {
                var retorno = new StringBuilder();

                if (Passada1 > 0)
                    retorno.AppendFormat("R$ {0:n2} (1 Passada)", Valor1Passada);

                if (Passada2 > 0)
                    retorno.AppendFormat("{0}R$ {1:n2} (2 Passadas)", retorno.Length > 0 ? " | " : "", Valor2Passadas);

                if (Passada3 > 0)
                    retorno.AppendFormat("{0}R$ {1:n2} (3 Passadas)", retorno.Length > 0 ? " | " : "", Valor3Passadas);

                return retorno.ToString();
            }
        }
        public virtual SimNao InscricaoOnline { get; set; }
        public virtual SimNao ProvaABQM { get; set; }
        public virtual Int16 QuantidadePremiados { get; set; }
        public virtual SimNao ClassificacaoTipoD { get; set; }
        public virtual Int16 QuantidadeD { get; set; }
        /// <summary>
        /// Band width for GerarClassificacao in thousandths of a second; 500 makes each band half a
        /// second wide.
        /// </summary>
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
        public virtual SimNao Ordenado { get; set; }
        public virtual DateTime? DataAlteracao { get; set; }

        public virtual Boolean ReparoPista { get; set; }
        public virtual CategoriaProva CategoriaClassificatoria { get; set; }
        public virtual Situacao Situacao { get; set; }
        public virtual IList<Inscricao> Inscricoes { get; set; }

        /// <summary>
        /// Returns an empty string when the pair may enter this category; otherwise it returns the
        /// message of every failed rule, joined by a slash. A missing competitor or horse returns
        /// one message at once, without running the other checks.
        /// </summary>
        public virtual string ValidaConjunto(Competidor competidor, Cavalo cavalo)
        {
            var Erros = new StringBuilder();

            if (competidor == null || cavalo == null)
                return "Selecionar Conjunto";

            // Checks go on after a failure so all problems are reported together; the ternary adds
            // the separator only once the builder holds text.
            if (SituacaoProva == Dominio.ObjetosValor.SituacaoProva.Finalizada)
                Erros.AppendFormat("{0}Prova já finalizada", Erros.Length == 0 ? "" : " / ");

            // Age limits apply only when at least one bound is set; a bound left at 0 is not
            // checked, so a minimum alone has no upper limit.
            if (IdadeMinimaAnimal > 0 || IdadeMaximaAnimal > 0)
                if (IdadeCavalo(cavalo.DataNascimento) < IdadeMinimaAnimal || (IdadeMaximaAnimal > 0 && IdadeCavalo(cavalo.DataNascimento) > IdadeMaximaAnimal))
                    Erros.AppendFormat("{0}Idade do cavalo fora idade permitida na categoria", Erros.Length == 0 ? "" : " / ");

            if (IdadeMinimaCompetidor > 0 || IdadeMaximaCompetidor > 0)
                if (IdadeCompetidor(competidor.DataNascimento) < IdadeMinimaCompetidor || (IdadeMaximaCompetidor > 0 && IdadeCompetidor(competidor.DataNascimento) > IdadeMaximaCompetidor))
                    Erros.AppendFormat("{0}Idade do competidor fora idade permitida na categoria", Erros.Length == 0 ? "" : " / ");

            // A null or NãoDefinido sex means the category accepts either sex; the same holds for
            // SexoAnimal below.
            if (Sexo.HasValue && Sexo.Value != Dominio.ObjetosValor.Sexo.NãoDefinido)
                if (competidor.Sexo != Sexo.Value)
                    Erros.AppendFormat("{0}Sexo do competidor não permitido na categoria", Erros.Length == 0 ? "" : " / ");

            if (SexoAnimal.HasValue && SexoAnimal.Value != Dominio.ObjetosValor.SexoAnimal.NãoDefinido)
                if (cavalo.SexoAnimal != SexoAnimal.Value)
                    Erros.AppendFormat("{0}Sexo do animal não permitido na categoria", Erros.Length == 0 ? "" : " / ");

            // Any other TipoCompetidor value adds no competitor-type restriction.
            switch (TipoCompetidor)
            {
                case TipoCompetidor.Profissional:
                    if (competidor.Profissional != SimNao.Sim)
                        Erros.AppendFormat("{0}Categoria apenas para competidores profissionais", Erros.Length == 0 ? "" : " / ");
                    break;

                case TipoCompetidor.Amador:
                    if (competidor.Profissional == SimNao.Sim)
                        Erros.AppendFormat("{0}Categoria não disponível para competidores profissionais", Erros.Length == 0 ? "" : " / ");
                    break;

                case TipoCompetidor.Principiante:
                    if (competidor.Principiante != SimNao.Sim)
                        Erros.AppendFormat("{0}Categoria apenas para competidores principiantes", Erros.Length == 0 ? "" : " / ");
                    break;

            }

            // Both entry checks use ==, which for the classes shown compares references. A pair
            // that is already entered also matches the horse-only check below, so it yields both
            // messages.
            if (Inscricoes.Count(x => x.Competidor == competidor && x.Cavalo == cavalo) > 0)
                Erros.AppendFormat("{0}Conjunto já inscrito nesta categoria", Erros.Length == 0 ? "" : " / ");

            if (Inscricoes.Count(x => x.Cavalo == cavalo) > 0)
                Erros.AppendFormat("{0}Animal já inscrito nesta categoria", Erros.Length == 0 ? "" : " / ");

            if (ExigeRegistroAnimal == SimNao.Sim)
            {
                // A null or empty registration, or one that reads sr after trimming and
                // lowercasing, counts as unregistered.
                if (string.IsNullOrEmpty(cavalo.NumeroRegistro) || cavalo.NumeroRegistro.ToLower().Trim() == "sr")
                    Erros.AppendFormat("{0}Categoria apenas para animais com registro", Erros.Length == 0 ? "" : " / ");
            }

            return Erros.ToString().Trim();
        }

        /// <summary>
        /// Age in whole years at the event's start: elapsed days are divided by 365 and truncated,
        /// and a null birth date gives 0. In the plain branch 7,299 days gives 19 and 7,300 gives
        /// 20.
        /// </summary>
        public virtual Int16 IdadeCompetidor(DateTime? DataNascimento)
        {
            var idade = (short)0;
            if (DataNascimento.HasValue)
            {
                // Hippic mode moves the birth date one year ahead and counts from 1 July of that
                // shifted year. One is added when the shifted date falls before 1 July and is
                // already past at the moment of the call, so this part depends on the current
                // clock, not on the event date.
                if (Evento.AnoHipico)
                {
                    var idadeMais1 = (short)0;

                    var dataHipicaCompetidor = DataNascimento.Value.Date.AddYears(1);
                    if (dataHipicaCompetidor < new DateTime(dataHipicaCompetidor.Year, 7, 1))
                    {
                        if (dataHipicaCompetidor < DateTime.Now)
                            idadeMais1++;
                    }

                    dataHipicaCompetidor = new DateTime(dataHipicaCompetidor.Year, 7, 1);
                    idade = (Int16)(Evento.DataInicio.Date.Subtract(dataHipicaCompetidor).Days / 365);
                    idade += idadeMais1;
                }
                else
                {
                    idade = (Int16)(Evento.DataInicio.Date.Subtract(DataNascimento.Value).Days / 365);
                }

            }
            return idade;
        }

        /// <summary>
        /// Same day-count rule as IdadeCompetidor, but hippic mode counts from 1 July of the birth
        /// year itself, without the one-year shift. It adds one for any birth before 1 July,
        /// whatever the clock says. A horse born before July with 800 days from that 1 July to the
        /// event start gets 800/365 = 2, plus 1, so 3.
        /// </summary>
        public virtual Int16 IdadeCavalo(DateTime? DataNascimento)
        {
            var idade = (short)0;
            if (DataNascimento.HasValue)
            {
                if (Evento.AnoHipico)
                {
                    var idadeMais1 = (short)0;

                    // Rebuilding the date from year, month and day drops any time of day.
                    var dataHipicaAnimal = new DateTime(DataNascimento.Value.Year, DataNascimento.Value.Month, DataNascimento.Value.Day);
                    if (dataHipicaAnimal < new DateTime(dataHipicaAnimal.Year, 7, 1))
                    {
                        idadeMais1++;
                    }
                    dataHipicaAnimal = new DateTime(dataHipicaAnimal.Year, 7, 1);
                    idade = (Int16)(Evento.DataInicio.Date.Subtract(dataHipicaAnimal).Days / 365);
                    idade += idadeMais1;
                }
                else
                {
                    idade = (Int16)(Evento.DataInicio.Date.Subtract(DataNascimento.Value).Days / 365);
                }

            }
            return idade;
        }

        /// <summary>
        /// Builds /controller/metodo/ followed by the event name slug, a hyphen, the category name
        /// slug, an underscore and the ID.
        /// </summary>
        public virtual string CriaUrl(string controller, string metodo)
        {
            return string.Format("/{0}/{1}/{2}-{3}_{4}", controller, metodo,
                                                       Doctus.Utils.Text.Normalizadores.GerarUrlAmigavel(Evento.NomeEvento),
                                                       Doctus.Utils.Text.Normalizadores.GerarUrlAmigavel(Nome), ID);
        }

        /// <summary>
        /// Since &amp;&amp; binds tighter than ||, runs are summed whenever Passada1 is set
        /// together with Passada2 or Passada3. Entries with 1, 2 and 3 runs then count 6 instead of
        /// 3.
        /// </summary>
        public virtual int TotalInscricoes
        {
            get
            {
                // Caso 3 passada ou 2 passadas, o total de inscrições deve ser o número de passadas
                if (Passada3 > 0 && Passada1 > 0 || Passada2 > 0 && Passada1 > 0)
                    return Inscricoes.Sum(x => x.NumeroPassadas);

                return Inscricoes.Count();
            }
        }

        public virtual decimal TotalPremiacao
        {
            get
            {
                return Inscricoes.Sum(x => x.Premio);
            }
        }

        public virtual decimal TotalArrecadacao
        {
            get
            {
                return Inscricoes.Sum(x => x.Valor);
            }
        }

        /// <summary>
        /// Revenue minus prizes over all entries; it is negative when prizes exceed entry fees.
        /// </summary>
        public virtual decimal Saldo { get { return TotalArrecadacao - TotalPremiacao; } }

        /// <summary>
        /// The Cavalo class shown defines no equality override, so Distinct counts distinct object
        /// references.
        /// </summary>
        public virtual int TotalCavalos
        {
            get
            {
                return Inscricoes.Select(x => x.Cavalo).Distinct().Count();
            }
        }

        public virtual int TotalCompetidores
        {
            get
            {
                return Inscricoes.Select(x => x.Competidor).Distinct().Count();
            }
        }

        /// <summary>
        /// Builds a JSON object that maps a label id for each entry and run to that run's
        /// ClassificacaoTempo text. The id is a fixed prefix, the run number and the entry ID
        /// padded to six digits, so ID 42 run 2 ends in lblP2000042. Any exception thrown while
        /// building returns an empty string.
        /// </summary>
        public virtual string ToJson()
        {
            try
            {
                var ret = new StringBuilder();
                ret.Append("{");
                foreach (var i in Inscricoes)
                {
                    // A colon appears once the first pair is written, so this adds a comma only
                    // before the second and later entries.
                    if (ret.ToString().IndexOf(":") != -1)
                        ret.Append(",");

                    ret.AppendFormat(@"""ctl00_ContentPlaceHolder1_lblP1{0:000000}"":""{1}""", i.ID, i.ClassificacaoTempo(1));

                    // Runs two and three get keys only when the entry records that many runs.
                    if (i.NumeroPassadas >= 2)
                    {
                        ret.Append(",");
                        ret.AppendFormat(@"""ctl00_ContentPlaceHolder1_lblP2{0:000000}"":""{1}""", i.ID, i.ClassificacaoTempo(2));
                    }

                    if (i.NumeroPassadas >= 3)
                    {
                        ret.Append(",");
                        ret.AppendFormat(@"""ctl00_ContentPlaceHolder1_lblP3{0:000000}"":""{1}""", i.ID, i.ClassificacaoTempo(3));
                    }
                }

                ret.Append("}");

                return ret.ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Writes Classificacao into every entry. In the normal mode entries are walked by
        /// ascending Tempo. Those with a positive time and at least one nonzero run value get 1, 2,
        /// 3 and so on; all others get 9999 without taking a number.
        /// </summary>
        public virtual void GerarClassificacao()
        {
            if (ClassificacaoTipoD == SimNao.Não)
            {
                var classificacao = (Int16)0;

                foreach (var i in Inscricoes.OrderBy(x => x.Tempo))
                {
                    if (i.Tempo > 0 && (i.Passada1 > 0 || i.Passada2 > 0 || i.Passada3 > 0))
                    {
                        classificacao++;
                        i.Classificacao = classificacao;
                    }
                    else
                    {
                        i.Classificacao = 9999;
                    }
                }
            }
            else
            {
                // Banded mode does nothing when no inscription has a time with a run recorded,
                // leaving previous rankings in place.
                if (Inscricoes.Count(x => x.Tempo > 0 && (x.Passada1 > 0 || x.Passada2 > 0 || x.Passada3 > 0)) > 0)
                {
                    // melhorTempo is the ceiling of the current band: the best valid time plus one
                    // interval. With a best time of 15.2 and MilesimosIntervaloD 500, times up to
                    // 15.7 fall in band 1.
                    var melhorTempo = Inscricoes.Where(x => x.Tempo > 0 && (x.Passada1 > 0 || x.Passada2 > 0 || x.Passada3 > 0)).OrderBy(x => x.Tempo).First().Tempo + ((decimal)MilesimosIntervaloD / 1000);
                    var classificacao = (Int16)1;
                    var classificacao3D = (Int16)0;
                    foreach (var i in Inscricoes.OrderBy(x => x.Tempo))
                    {
                        // Here only Tempo is checked, so a positive time with no run values is
                        // still banded, unlike in the filter above.
                        if (i.Tempo > 0)
                        {
                            // Crossing the ceiling moves to the next band, restarts the in-band
                            // position and raises the ceiling by one interval only, so a time far
                            // beyond it still advances a single band. In the example, 16.0 starts
                            // band 2 with a ceiling of 16.2.
                            if (i.Tempo > melhorTempo)
                            {
                                classificacao++;
                                classificacao3D = 0;
                                melhorTempo += ((decimal)MilesimosIntervaloD / 1000);
                            }

                            classificacao3D++;

                            // Within the first QuantidadeD bands the rank is the position inside
                            // the band, with a label such as 2º 1D. Later bands rank after
                            // QuantidadePremiados, so with 3 premiados the first entry of each
                            // later band gets 4.
                            if (classificacao <= QuantidadeD)
                            {
                                i.Classificacao = classificacao3D;
                                i.ClassificacaoD = string.Format("{0}º {1}D", classificacao3D, classificacao);
                            }
                            else
                            {
                                i.Classificacao = (Int16)(QuantidadePremiados + classificacao3D);
                                i.ClassificacaoD = string.Empty;
                            }
                        }
                        else
                        {
                            i.Classificacao = 9999;
                            i.ClassificacaoD = string.Empty;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reading this property regenerates rankings unless the category is Finalizada, so it
        /// changes each entry's Classificacao as a side effect. The list holds times above 0 and
        /// under 120 in ascending order, then zero times, then times of 120 or more. Entries with a
        /// negative time are left out.
        /// </summary>
        public virtual IList<Inscricao> Classificacao
        {
            get
            {
                if (SituacaoProva != SituacaoProva.Finalizada)
                    GerarClassificacao();

                IList<Inscricao> Lista = Inscricoes.Where(x => x.Tempo > 0 && x.Tempo < 120).OrderBy(x => x.Tempo).ToList();

                foreach (var i in Inscricoes.Where(x => x.Tempo == 0).OrderBy(x => x.Tempo).ToList())
                {
                    Lista.Add(i);
                }

                foreach (var i in Inscricoes.Where(x => x.Tempo >= 120).OrderBy(x => x.Tempo).ToList())
                {
                    Lista.Add(i);
                }

                return Lista;
            }
        }

        /// <summary>
        /// Always reports no errors.
        /// </summary>
        public virtual string Validar()
        {
            var erros = string.Empty;

            return erros;
        }
    }
}
