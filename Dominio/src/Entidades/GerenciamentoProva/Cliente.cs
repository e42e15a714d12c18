/*
 * Client account whose Documento is kept as a number and formatted according to TipoPessoa. New
 * clients start active, as Física, with an empty Endereco. CPFFormatado reads and writes Documento
 * through a CPF mask, whatever TipoPessoa is.
 */
using System;
using Doctus.Utils.Text;
using Dominio.ObjetosValor;

namespace Dominio.Entidades.GerenciamentoProva
{
    public class Cliente : IEntidade
    {
        public Cliente()
        {
            Situacao = Dominio.ObjetosValor.Situacao.Ativo;
            TipoPessoa = Dominio.ObjetosValor.TipoPessoa.Física;
            Endereco = new Dominio.ObjetosValor.Endereco();
        }

        public virtual long ID { get; set; }
        public virtual string Nome { get; set; }
        public virtual TipoPessoa TipoPessoa { get; set; }
        public virtual Int64 Documento { get; set; }
        public virtual Dominio.ObjetosValor.Endereco Endereco { get; set; }
        public virtual string Email { get; set; }
        public virtual string Celular { get; set; }
        public virtual string Login { get; set; }
        public virtual string Senha { get; set; }
        public virtual string Role { get; set; }
        public virtual Situacao Situacao { get; set; }

        public virtual string Validar()
        {
            return string.Empty;
        }

        /// <summary>
        /// Física uses the 11-digit mask, so 12345678901 gives 123.456.789-01; every other type
        /// uses the 14-digit mask. Zero still prints a mask full of zeros.
        /// </summary>
        public virtual string FormataDocumento()
        {
            switch (TipoPessoa)
            {
                case ObjetosValor.TipoPessoa.Física:
                    return Documento.ToString(@"000\.000\.000\-00");

                default:
                    return Documento.ToString(@"00\.000\.000\/0000\-00");
            }
        }

        /// <summary>
        /// Unlike FormataDocumento, zero gives an empty string; other values are zero-padded to 11
        /// or 14 digits.
        /// </summary>
        public virtual string FormataDocumentoNumero()
        {
            if (Documento == 0)
                return string.Empty;

            switch (TipoPessoa)
            {
                case ObjetosValor.TipoPessoa.Física:
                    return Documento.ToString("00000000000");

                default:
                    return Documento.ToString("00000000000000");
            }
        }

        public virtual string CPFFormatado
        {
            get
            {
                if (Documento <= 0)
                    return string.Empty;

                return Documento.ToString(@"000\.000\.000\-00");
            }
            // Keeps only the digits of the text and parses them. If parsing fails, as for empty
            // text or more digits than a long holds, TryParse leaves 0 and Documento is cleared.
            set
            {
                long valor = 0;
                Int64.TryParse(Doctus.Utils.Text.Normalizadores.SomenteNumeros(value), out valor);

                this.Documento = valor;
            }
        }
    }
}
