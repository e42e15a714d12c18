/*
 * Competitor record whose birth date, sex and Profissional and Principiante flags are what
 * CategoriaProva.ValidaConjunto checks. Idade and IdadeHipica measure age up to today. UrlAmigavel
 * prefers a stored slug over one built from the name and ID.
 */
using System;
using Doctus.Utils.Text;
using Dominio.ObjetosValor;

namespace Dominio.Entidades.GerenciamentoProva
{
    public class Competidor : IEntidade
    {
        public Competidor()
        {
            Situacao = Dominio.ObjetosValor.Situacao.Ativo;
        }

        public virtual long ID { get; set; }
        public virtual string Nome { get; set; }
        public virtual Int64 CPF { get; set; }
        public virtual DateTime? DataNascimento { get; set; }
        public virtual Sexo Sexo { get; set; }
        public virtual SimNao Profissional { get; set; }
        public virtual SimNao Principiante { get; set; }
        public virtual string Cidade { get; set; }
        public virtual string EMail { get; set; }
        public virtual Int16 Idade
        {
            get
            {
                var idade = (short)0;
                if (DataNascimento.HasValue)
                {
                    // Elapsed days divided by 365, truncated; a null birth date gives 0.
                    idade = (Int16)(DateTime.Now.Date.Subtract(DataNascimento.Value).Days / 365);
                }

                return idade;
            }
        }
        /// <summary>
        /// Same rule as the hippic branch of CategoriaProva.IdadeCompetidor, measured to today. The
        /// birth date is moved one year ahead and counting starts at 1 July of that year. One is
        /// added when the moved date is before 1 July and already past.
        /// </summary>
        public virtual Int16 IdadeHipica
        {
            get
            {
                var idade = (short)0;
                if (DataNascimento.HasValue)
                {
                    var idadeMais1 = (short)0;

                    var dataHipicaCompetidor = DataNascimento.Value.Date.AddYears(1);
                    if (dataHipicaCompetidor < new DateTime(dataHipicaCompetidor.Year, 7, 1))
                    {
                        if (dataHipicaCompetidor < DateTime.Now)
                            idadeMais1++;
                    }

                    dataHipicaCompetidor = new DateTime(dataHipicaCompetidor.Year, 7, 1);
                    idade = (Int16)(DateTime.Now.Date.Subtract(dataHipicaCompetidor).Days / 365);
                    idade += idadeMais1;
                }

                return idade;
            }
        }

        public virtual Situacao Situacao { get; set; }
        public virtual string LinkAmigavel { get; set; }

        /// <summary>
        /// A non-empty LinkAmigavel wins; otherwise the path ends with the name slug, an underscore
        /// and the ID.
        /// </summary>
        public virtual string UrlAmigavel
        {
            get
            {
                if (!string.IsNullOrEmpty(LinkAmigavel))
                    return string.Format("/Competidor/Index/{0}", LinkAmigavel);
                else
                    return string.Format("/Competidor/Index/{0}_{1}", Doctus.Utils.Text.Normalizadores.GerarUrlAmigavel(Nome), ID);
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
