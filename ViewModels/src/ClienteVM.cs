/*
 * Holds customer sign-up form data whose attributes a DataAnnotations validator checks. Name,
 * e-mail and password are required, and e-mail, phone and login have length limits. E-mail and CPF
 * must fit their patterns, and the confirmation must equal the password.
 */
using Dominio.ObjetosValor;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace ViewModels
{
    public class ClienteVM
    {
        public ClienteVM()
        {
            // Endereco starts as an empty instance, so a new object never has a null address.
            Endereco = new Dominio.ObjetosValor.Endereco();
        }
        public long ID { get; set; }

        [DisplayName("Nome")]
        [Required(ErrorMessage = "Preenchimento obrigatório.")]
        public string Nome { get; set; }

        public TipoPessoa TipoPessoa { get; set; }
        public long Documento { get; set; }

        /// <summary>
        /// Accepts only the dotted form, such as 123.456.789-09. Documento is a separate numeric
        /// field, and nothing here keeps the two in step.
        /// </summary>
        [RegularExpression("(^\\d{3}\\.\\d{3}\\.\\d{3}\\-\\d{2}$)", ErrorMessage = "CPF inválido.")]
        [DisplayName("CPF")]
        public string CPFFormatado { get; set; }

        public Endereco Endereco { get; set; }

        [RegularExpression(@"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*", ErrorMessage = "E-mail inválido.")]
        [Required(ErrorMessage = "Preenchimento obrigatório.")]
        [StringLength(100, ErrorMessage = "Este campo deve possuir no máximo 100 caracteres.")]
        public string Email { get; set; }

        [StringLength(20, ErrorMessage = "Este campo deve possuir no máximo 20 caracteres.")]
        public string Celular { get; set; }

        /// <summary>
        /// Optional: an empty value passes, but a filled one must fit the e-mail pattern and 50
        /// characters.
        /// </summary>
        [DisplayName("Login (opcional)")]
        [RegularExpression(@"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*", ErrorMessage = "E-mail inválido.")]
        [StringLength(50, ErrorMessage = "Este campo deve possuir no máximo 50 caracteres.")]
        public string Login { get; set; }

        [DisplayName("Senha")]
        [Required(ErrorMessage = "Preenchimento obrigatório.")]
        public string Senha { get; set; }

        public string Role { get; set; }

        public Situacao Situacao { get; set; }

        [DisplayName("Confimação da senha")]
        [Required(ErrorMessage = "Preenchimento obrigatório.")]
        [Compare("Senha", ErrorMessage = "As senhas não conferem.")]
        public string ConfirmacaoSenha { get; set; }
    }
}
