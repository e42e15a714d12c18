using System;
using System.Linq;

namespace Dominio.Entidades.GerenciamentoProva
{
    /// <summary>
    /// Entidade que representa a ficha de inscrição da prova
    /// </summary>
    public class Inscricao : IEntidade
    {
        /// <summary>
        /// A new entry is active and gets order 999, which puts it after entries that already have
        /// an order.
        /// </summary>
        public Inscricao() {
            Situacao = ObjetosValor.Situacao.Ativo;
            Ordem = 999;
        }

        /// <summary>
        /// Chave primaria.
        /// </summary>
        public virtual long ID { get; set; }

        /// <summary>
        /// Categoria que o competidor está se inscrevendo
        /// </summary>
        public virtual CategoriaProva Categoria { get; set; }

        /// <summary>
        /// Empresa na qual o evento pertence.
        /// </summary>
        public virtual Cliente Cliente { get; set; }

        /// <summary>
        /// Competidor dono da ficha de inscrição
        /// </summary>
        public virtual Competidor Competidor { get; set; }

        /// <summary>
        /// Cavalo inscrito na prova
        /// </summary>
        public virtual Cavalo Cavalo { get; set; }

        /// <summary>
        /// Situacao Financeira da inscrição
        /// </summary>
        public virtual ObjetosValor.SituacaoFinanceira SituacaoFinanceira { get; set; }

        /// <summary>
        /// Numero de ordem para as inscrições
        /// </summary>
        public virtual short Ordem { get; set; }

        /// <summary>
        /// Classificação apos as disputas
        /// </summary>
        public virtual Int16 Classificacao { get; set; }

        /// <summary>
        /// Classificação Desqualificado ou Desistência
        /// </summary>
        public virtual string ClassificacaoD { get; set; }

        /// <summary>
        /// Indica se o cavalo pontua para a associação brasileira de quarto de milha(ABQM)
        /// </summary>
        public virtual ObjetosValor.SimNao PontuarABQM { get; set; }


        /// <summary>
        /// Retorna a classificação das passadas
        /// </summary>
        /// <param name="passada"></param>
        /// <returns></returns>
        public virtual string ClassificacaoTempo(int passada)
        {

            // Best time in the category, among entries that have one; 0 when none has a time yet.
            decimal tempoPrimeiroColocado = Categoria.Inscricoes.Where(x => x.Tempo > 0).Select(x => x.Tempo).DefaultIfEmpty().Min(); 
            
            // With no bonus time the difference to the leader is shown; with a bonus the
            // accumulated time is shown as "C:".
            if (TempoClassificatoria == 0)
            {
                // The leader shows only its place; the others get a negative gap, e.g. leader
                // 15.200 and this 15.500 show "(-0.301)", the extra 0.001 included.
                if (Tempo <= tempoPrimeiroColocado)
                    return string.Format("{0}", Classificacao);
                else
                    return string.Format("{0} ({1:f3})", Classificacao, (tempoPrimeiroColocado - Tempo - 0.001m));
            }
            else
            {
                // A placing of 9999 is shown blank.
                return string.Format("{0}  C:{1:f3} ({2:f3})", Classificacao != 9999 ? Classificacao.ToString() : "", TempoClassificatoria, Tempo );
            }
            
        }

        /// <summary>
        /// Número de Passadas que serão realizadas
        /// </summary>
        public virtual Int16 NumeroPassadas { get; set; }

        /// <summary>
        /// Valor da inscrição
        /// </summary>
        public virtual decimal Valor { get; set; }

        /// <summary>
        /// Tempo da 1ª Passada
        /// </summary>
        public virtual decimal Passada1 { get; set; }

        /// <summary>
        /// Tempo da 2ª Passada E Final
        /// </summary>
        public virtual decimal Passada2 { get; set; }

        /// <summary>
        /// Tempo da 3ª Passada
        /// </summary>
        public virtual decimal Passada3 { get; set; }

        /// <summary>
        /// Valor do premio
        /// </summary>
        public virtual decimal Premio { get; set; }
                
        /// <summary>
        /// Tempo acumulado ou pontos acrescentados a título de bonificação.
        /// </summary>
        public virtual Decimal TempoClassificatoria { get; set; }

        /// <summary>
        /// Tempo final do competidor
        /// </summary>
        public virtual decimal Tempo {
            // Best run up to NumeroPassadas, plus TempoClassificatoria.
            get {
                decimal tempo = Passada1;
                // Once the contest is no longer running, a 0 run counts as the best time; while it
                // is running, runs still at 0 are skipped so they do not replace a real time.
                if (this.Categoria.SituacaoProva != Dominio.ObjetosValor.SituacaoProva.Iniciada)
                {
                    if (NumeroPassadas >= 2 && Passada2 < tempo)
                        tempo = Passada2;
                    if (NumeroPassadas >= 3 && Passada3 < tempo)
                        tempo = Passada3;
                }
                else
                {
                    if (NumeroPassadas >= 2 && (Passada2 < tempo) && (Passada2 > 0))
                        tempo = Passada2;
                    if (NumeroPassadas >= 3 && Passada3 < tempo && Passada3 > 0)
                        tempo = Passada3;
                }
                return tempo + TempoClassificatoria;
            }
        }

        /// <summary>
        /// Tempo formatado maior que 2 min sai SAT
        /// </summary>
        public virtual string TempoFormatado {
            // 0 means no time recorded ("NC"); 120 s or more is shown as "SAT"; anything else has
            // three decimals.
            get {
                if (Tempo == 0)
                    return "NC";
                else if (Tempo >= 120)
                    return "SAT";
                else
                    return Tempo.ToString("n3");
            }
        }


        /// <summary>
        /// Empty when not placed. Otherwise a numeric place, or the free text of ClassificacaoD
        /// when the category uses that style.
        /// </summary>
        public virtual string ClassificacaoFormatada {
            get {
                if (this.Categoria.ClassificacaoTipoD == ObjetosValor.SimNao.Não)
                    return Classificado ? string.Format("{0}º Lugar", Classificacao) : "";
                else
                    return Classificado ? ClassificacaoD : "";
            }
        }

        /// <summary>
        /// The fee comes from the category by run count; any count other than 2 or 3, including 0,
        /// charges the single-run price.
        /// </summary>
        public virtual void CalculaValor()
        {
            switch (NumeroPassadas)
            {
                case 2:
                    Valor = Categoria.Valor2Passadas;
                    break;
                case 3:
                    Valor = Categoria.Valor3Passadas;
                    break;
                default:
                    Valor = Categoria.Valor1Passada;
                    break;
            }
        }

        /// <summary>
        /// Indica em qual passada em que o competidor está
        /// </summary>
        public virtual string PassadaAtual {
            get {
                // All zero, or only run 1 recorded, means the 1st run; run 3 recorded means the
                // 3rd.
                if ((this.Passada1 == 0 && this.Passada2 == 0 && this.Passada3 == 0) ||
                    (Passada1 > 0 && this.Passada2 == 0 && this.Passada3 == 0))
                    return "1ª";
                else if (this.Passada2 >= 0 && this.Passada3 == 0)
                    return "2ª";
                else
                    return "3ª";
            }
        }

        /// <summary>
        /// Placed when the placing is within the category's prize count; a placing of 0 also counts
        /// as placed.
        /// </summary>
        public virtual bool Classificado
        {
            get {
                return Classificacao <= this.Categoria.QuantidadePremiados;
            }
        }

        /// <summary>
        /// Data alteração na ficha
        /// </summary>
        public virtual DateTime? DataAlteracao { get; set; }

        /// <summary>
        /// Indica se o registro está ativo.
        /// </summary>
        public virtual ObjetosValor.Situacao Situacao { get; set; }

        /// <summary>
        /// No rules are checked; an empty string means valid.
        /// </summary>
        public virtual string Validar()
        {
            return string.Empty;
        }
    }
}
