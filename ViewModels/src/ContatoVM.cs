/*
 * Contact-form data in which all four fields are required. The e-mail must also fit the shared
 * e-mail pattern and stay within 50 characters.
 */
using System.ComponentModel.DataAnnotations;

namespace ViewModels
{
    public class ContatoVM
    {
        [Required(ErrorMessage = "Preenchimento obrigatório.")]
        public string Nome { get; set; }

        [Required(ErrorMessage = "Preenchimento obrigatório.")]
        [RegularExpression(@"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*", ErrorMessage = "E-mail inválido.")]
        [StringLength(50, ErrorMessage = "Este campo deve possuir no máximo 50 caracteres.")]
        public string EMail { get; set; }

        [Required(ErrorMessage = "Preenchimento obrigatório.")]
        public string Telefone { get; set; }

        [Required(ErrorMessage = "Preenchimento obrigatório.")]
        public string Mensagem { get; set; }
    }
}
