/*
 * Validation tests for the form view models. They run the data-annotation attributes through
 * Validator, call the Validar methods of the competitor and horse forms, and check how text typed
 * into the cash-movement form becomes a date and an amount. The Erros helper turns validation
 * results into sorted "Member: message" strings, so the expected arrays can be written in
 * alphabetical order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Dominio.ObjetosValor;
using Testes.Dominio;
using ViewModels;
using Xunit;

namespace Testes.ViewModels
{
    public class FormulariosTestes : EmPortugues
    {
        static string[] Erros(object modelo)
        {
            var erros = new List<ValidationResult>();
            // Passing true checks every attribute, not only Required. First() expects each result
            // to name a member.
            Validator.TryValidateObject(modelo, new ValidationContext(modelo), erros, true);
            return erros.Select(e => e.MemberNames.First() + ": " + e.ErrorMessage).OrderBy(e => e).ToArray();
        }

        /// <summary>
        /// A valid client that each test copies and then breaks field by field.
        /// </summary>
        static ClienteVM Cliente() => new ClienteVM { Nome = "Ana", Email = "ana@exemplo.example", Senha = "x", ConfirmacaoSenha = "x", CPFFormatado = "123.456.789-01" };

        [Fact]
        public void CadastroDoCliente()
        {
            Assert.Empty(Erros(Cliente()));

            var cliente = Cliente();
            // Four fields are broken at once, and the sorted array expects one message for each.
            // Without its mask the CPF is rejected, even though the digits match the valid masked
            // form.
            cliente.CPFFormatado = "12345678901";
            cliente.ConfirmacaoSenha = "y";
            cliente.Email = null;
            cliente.Login = "sem arroba";
            Assert.Equal(new[] { "ConfirmacaoSenha: As senhas não conferem.", "CPFFormatado: CPF inválido.", "Email: Preenchimento obrigatório.", "Login: E-mail inválido." }, Erros(cliente));
        }

        [Fact]
        public void FormularioDeContato()
        {
            Assert.Equal(new[] { "EMail: Preenchimento obrigatório.", "Mensagem: Preenchimento obrigatório.", "Nome: Preenchimento obrigatório.", "Telefone: Preenchimento obrigatório." }, Erros(new ContatoVM()));

            // The e-mail address is 40 + 16 = 56 characters long, which passes every rule except
            // the 50-character limit.
            var contato = new ContatoVM { Nome = "Ana", Telefone = "1", Mensagem = "Olá", EMail = new string('a', 40) + "@exemplo.example" };
            Assert.Equal(new[] { "EMail: Este campo deve possuir no máximo 50 caracteres." }, Erros(contato));
        }

        static CompetidorVM Competidor() => new CompetidorVM { Nome = "Ana", Cidade = "Avaré/SP", EMail = "ana@exemplo.example", DataNascimento = new DateTime(1990, 4, 10), CPF = 11122233344 };

        [Fact]
        public void CompetidorCompleto()
        {
            // Validar returns a bool instead of a list of errors. A new CompetidorVM starts out
            // Ativo.
            Assert.True(Competidor().Validar());
            Assert.Equal(Situacao.Ativo, new CompetidorVM().Situacao);

            var semCpf = Competidor();
            semCpf.CPF = 0;
            var emailInvalido = Competidor();
            emailInvalido.EMail = "ana";
            var semNascimento = Competidor();
            semNascimento.DataNascimento = null;
            // A zero CPF, an e-mail with no "@" part, or a missing birth date each make the form
            // invalid on their own.
            Assert.All(new[] { semCpf, emailInvalido, semNascimento }, c => Assert.False(c.Validar()));
        }

        [Fact]
        public void CavaloCompleto()
        {
            var cavalo = new CavaloVM { Nome = "Estrela", NomeCidade = "Avaré/SP", NumeroRegistro = "QM-1", DataNascimento = new DateTime(2018, 2, 10) };
            Assert.True(cavalo.Validar());
            // Sexo is the single letter derived from SexoAnimal: "M" by default and "F" for Fêmea.
            Assert.Equal("M", cavalo.Sexo);
            cavalo.SexoAnimal = SexoAnimal.Fêmea;
            Assert.Equal("F", cavalo.Sexo);
            cavalo.NumeroRegistro = "";
            Assert.False(cavalo.Validar());
        }

        [Fact]
        public void MovimentoDeCaixaLeDataEValor()
        {
            // The date is read day first, so "03/05/2018" is 3 May. The amount uses "." for
            // thousands and "," for decimals, so "1.234,50" becomes 1234.5.
            var movimento = new MovimentoCaixaVM { DataViewModel = "03/05/2018", ValorViewModel = "1.234,50" };
            Assert.Equal(new DateTime(2018, 5, 3), movimento.DataMovimento);
            Assert.Equal(1234.5m, movimento.Valor);
            Assert.Equal(Situacao.Ativo, movimento.Situacao);

            // Unreadable input is refused, for the form to show, and the previous values stay.
            Assert.Throws<FormatException>(() => movimento.DataViewModel = "ontem");
            Assert.Throws<FormatException>(() => movimento.ValorViewModel = "muito");
            // The text that was read back is the one that was last accepted.
            Assert.Equal("03/05/2018", movimento.DataViewModel);
            Assert.Equal(1234.5m, movimento.Valor);
        }
    }
}
