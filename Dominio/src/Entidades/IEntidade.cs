using System;

namespace Dominio.Entidades
{
    /// <summary>
    /// Contract shared by persisted entities: a numeric key, an active state and a validation hook
    /// whose empty return means valid.
    /// </summary>
    public interface IEntidade
    {
        /// <summary>
        /// Chave primaria.
        /// </summary>
        Int64 ID { get; set; }

        /// <summary>
        /// Active or inactive state, used in place of deletion.
        /// </summary>
        Dominio.ObjetosValor.Situacao Situacao { get; set; }

        /// <summary>
        /// Método para setar no modelo da classe as respectivas classes de validação.
        /// </summary>
        String Validar();
    }
}
