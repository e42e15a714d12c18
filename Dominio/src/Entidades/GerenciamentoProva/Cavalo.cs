/*
 * Horse record with display helpers: Sexo reduces SexoAnimal to a single letter, and Idade and
 * IdadeHipica measure age up to today rather than to an event date. UrlAmigavel prefers a stored
 * slug and otherwise builds one from the name and ID.
 */
using System;
using Doctus.Utils.Text;
using Dominio.ObjetosValor;

namespace Dominio.Entidades.GerenciamentoProva
{
    public class Cavalo : IEntidade
    {
        public Cavalo()
        {
            Situacao = Dominio.ObjetosValor.Situacao.Ativo;
        }

        public  virtual long ID { get; set; }
        public virtual string Nome { get; set; }
        public virtual string Proprietario { get; set; }
        public virtual string NomeCidade { get; set; }
        public virtual Cidade Cidade { get; set; }
        public virtual DateTime? DataNascimento { get; set; }
        public virtual string NumeroRegistro { get; set; }
        public virtual SexoAnimal SexoAnimal { get; set; }
        /// <summary>
        /// Fêmea gives F; every other value, including an undefined one, gives M.
        /// </summary>
        public virtual string Sexo { get
        {
            switch (SexoAnimal)
            {
                case SexoAnimal.Fêmea:
                    return "F";
                default:
                    return "M";
            }
        } }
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
        /// Follows the hippic rule of CategoriaProva.IdadeCavalo, measured to today: it counts from
        /// 1 July of the birth year and adds one for births before July.
        /// </summary>
        public virtual Int16 IdadeHipica
        {
            get
            {
                var idade = (short)0;
                if (DataNascimento.HasValue)
                {
                    var idadeMais1 = (short)0;

                    var dataHipicaAnimal = new DateTime(DataNascimento.Value.Year, DataNascimento.Value.Month, DataNascimento.Value.Day);
                    if (dataHipicaAnimal < new DateTime(dataHipicaAnimal.Year, 7, 1))
                    {
                        idadeMais1++;
                    }

                    dataHipicaAnimal = new DateTime(dataHipicaAnimal.Year, 7, 1);
                    idade = (Int16)(DateTime.Now.Date.Subtract(dataHipicaAnimal).Days / 365);
                    idade += idadeMais1;
                }

                return idade;
            }
        }
        public virtual Raca Raca { get; set; }
        public virtual Situacao Situacao { get; set; }
        public virtual string LinkAmigavel { get; set; }

        /// <summary>
        /// A non-empty LinkAmigavel is used as it is; otherwise the path ends with the name slug,
        /// an underscore and the ID.
        /// </summary>
        public virtual string UrlAmigavel
        {
            get
            {
                if (!string.IsNullOrEmpty(LinkAmigavel))
                    return string.Format("/Cavalo/Index/{0}", LinkAmigavel);
                else
                    return string.Format("/Cavalo/Index/{0}_{1}", Doctus.Utils.Text.Normalizadores.GerarUrlAmigavel(Nome), ID);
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
