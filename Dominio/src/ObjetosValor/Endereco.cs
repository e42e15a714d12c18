/*
 * Holds an address. DataAnnotations length limits and display names are set on some fields.
 */
using Dominio.Entidades;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Dominio.ObjetosValor
{
    public class Endereco
    {
        /// <summary>
        /// These attributes only take effect where a DataAnnotations validator or binder reads
        /// them. Validacao&lt;T&gt; as shown does not read them.
        /// </summary>
        [StringLength(100, ErrorMessage = "Este campo deve possuir no máximo 100 caracteres.")]
        [DisplayName("Endereço")]
        public virtual string Logradouro { get; set; }

        public virtual string Numero { get; set; }

        public virtual string Bairro { get; set; }

        public virtual Cidade Cidade { get; set; }

        [StringLength(50, ErrorMessage = "Este campo deve possuir no máximo 50 caracteres.")]
        [DisplayName("Cidade/UF")]
        public virtual string NomeCidade { get; set; }

        public virtual int Cep { get; set; }

        [StringLength(20, ErrorMessage = "Este campo deve possuir no máximo 20 caracteres.")]
        public virtual string Telefone { get; set; }
    }
}
