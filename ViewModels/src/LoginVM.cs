/*
 * Holds login, password, document number and e-mail as unvalidated values.
 */
namespace ViewModels
{
    public class LoginVM
    {
        public string Login { get; set; }
        public string Senha { get; set; }
        public long Documento { get; set; }
        public string EMail { get; set; }
    }
}
