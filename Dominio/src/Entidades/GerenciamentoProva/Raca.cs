using Dominio.ObjetosValor;

namespace Dominio.Entidades.GerenciamentoProva
{
    /// <summary>
    /// Entidade  que representa a raça para o cavalo
    /// </summary>
    public class Raca : Dominio.Entidades.IEntidade
    {
        /// <summary>
        /// Chave primaria.
        /// </summary>
        public virtual long ID { get; set; }

        /// <summary>
        /// Name of the breed.
        /// </summary>
        public virtual string Descricao { get; set; }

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
