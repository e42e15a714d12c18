using Doctus.Utils.Text;
using Dominio.ObjetosValor;
using System;

namespace Dominio.Entidades.GerenciamentoProva
{
    /// <summary>
    /// Entidade que representa um ranking de cavalos com vários eventos somados
    /// </summary>
    public class Ranking
    {
        /// <summary>
        /// Rankings start in the short form, without the category.
        /// </summary>
        public Ranking()
        {
            Completo = false;
        }

        /// <summary>
        /// Chave primaria
        /// </summary>
        public Int64 ID { get; set; }

        /// <summary>
        /// Descrição do Ranking
        /// </summary>
        public String Descricao { get; set; }

        /// <summary>
        /// Indica se irá apresentar os dados completos no ranking.
        /// completo => Exibe também a categoria
        /// </summary>
        public Boolean Completo { get; set; }

        /// <summary>
        /// Link para o ranking.
        /// </summary>
        public String Link { 
            // Same as the event URLs: a slug of Descricao plus "_" and the ID, e.g.
            // "/Rankings/Exibir/ranking-2_7".
            get{
                return String.Format("/Rankings/Exibir/{0}_{1}", Normalizadores.GerarUrlAmigavel(this.Descricao), this.ID);
            }
        }
        

    }
}
