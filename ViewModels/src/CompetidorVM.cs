/*
 * Models a rider's registration form. Attributes drive form validation, and Validar repeats the
 * required checks in code. Read-only properties derive a display date, a plain age and a season
 * age, all from DataNascimento measured against the local clock.
 */
using System;
using System.Text.RegularExpressions;
using System.ComponentModel.DataAnnotations;
using Dominio.ObjetosValor;
using System.ComponentModel;

namespace ViewModels
{
    /// <summary>
    /// Rider form model with age rules; new riders start in the Ativo state.
    /// </summary>
    public class CompetidorVM
    {
        public CompetidorVM()
        {
            Situacao = Situacao.Ativo;
        }

        /// <summary>
        /// Returns true only when name, city and e-mail are filled, a birth date is set, CPF is
        /// positive and the e-mail fits the anchored pattern. Sex and the yes/no fields are not
        /// checked.
        /// </summary>
        public bool Validar()
        {
            var validado = !string.IsNullOrEmpty(Nome)
                           && !string.IsNullOrEmpty(Cidade)
                           && !string.IsNullOrEmpty(EMail)
                           && !string.IsNullOrEmpty(Cidade)
                           && DataNascimento.HasValue
                           && CPF > 0;
            // The EMail attribute's pattern, anchored as the attribute matches the whole value, so
            // both checks agree.
            Regex email = new Regex(@"^\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$");

            // The && short-circuits, so IsMatch never receives a null EMail, for which it would
            // throw.
            return validado && email.IsMatch(EMail);
        }

        public virtual long ID { get; set; }

        [DisplayName("Nome")]
        [Required(ErrorMessage = "Campo obrigatório")]
        public virtual string Nome { get; set; }

        [DisplayName("CPF")]
        [Required(ErrorMessage = "Campo obrigatório")]
        public virtual long CPF { get; set; }

        [DisplayName("Nasc.")]
        [Required(ErrorMessage = "Campo obrigatório")]
        [DisplayFormat(DataFormatString = "{0:dd/MM/yyyy}", ApplyFormatInEditMode = true, ConvertEmptyStringToNull = true)]
        public virtual DateTime? DataNascimento { get; set; }

        public string DataNascimentoFormatada
        {
            get
            {
                if (DataNascimento == null)
                    return string.Empty;
                return DataNascimento.Value.ToShortDateString();
            }
        }

        [DisplayName("Sexo")]
        public virtual Sexo Sexo { get; set; }

        [DisplayName("Profissional?")]
        public virtual SimNao Profissional { get; set; }

        [DisplayName("Princiciante?")]
        public virtual SimNao Principiante { get; set; }

        [DisplayName("Cidade/UF")]
        [Required(ErrorMessage = "Campo obrigatório")]
        public virtual string Cidade { get; set; }

        [DisplayName("E-Mail")]
        [RegularExpression(@"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*", ErrorMessage = "E-mail inválido.")]
        [Required(ErrorMessage = "Campo obrigatório")]
        public virtual string EMail { get; set; }        

        public Situacao Situacao { get; set; }

        public virtual short Idade
        {
            get
            {
                short idade = 0;
                if (DataNascimento.HasValue)
                {                    
                    DateTime agora = DateTime.Now;
                    // Whole days are divided by 365 and truncated, so leap days push the result up
                    // early: someone 3650 days old gets 10 even a couple of days before the tenth
                    // birthday.
                    idade = (short)(agora.Date.Subtract(DataNascimento.Value).Days / 365);
                }
                return idade;
            }
        }

        /// <summary>
        /// Season age is counted in whole 365-day blocks from July 1 of the year after birth. One
        /// year is added for a birth before July 1 once the first birthday has passed. Traced in an
        /// August ten years after that base: a March birth gives 10 + 1 = 11, and a September birth
        /// gives 10.
        /// </summary>
        public virtual short IdadeHipica
        {
            get
            {
                short retorno = 0;
                if (DataNascimento.HasValue)
                {
                    short ano = 0;
                    DateTime dataNascimentoHipica;
                    dataNascimentoHipica = DataNascimento.Value.Date.AddYears(1);
                    
                    // Without the comparison with now, a baby born before July 1 would get the
                    // extra year before turning one.
                    if (dataNascimentoHipica < new DateTime(dataNascimentoHipica.Year, 7, 1) && dataNascimentoHipica < DateTime.Now)
                    {
                        ano++;
                    }
                    dataNascimentoHipica = new DateTime(dataNascimentoHipica.Year, 7, 1);
                    DateTime agora = DateTime.Now;                    
                    retorno = (short)(agora.Date.Subtract(dataNascimentoHipica).Days / 365);

                    retorno += ano;
                }
                return retorno;
            }
        }
    }
}
