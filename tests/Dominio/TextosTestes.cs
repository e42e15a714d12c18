/*
 * Unit tests for the text the domain and view models produce: URL slugs and digit-only strings,
 * page links built from a name and an ID, date ranges written out in Portuguese, formatted CPF and
 * CNPJ numbers, news summaries and a photo gallery's cover picture. Each case builds entities or
 * view models in memory with object initialisers and reads one property or method. Several cases
 * check an entity and its view model side by side, so the two must keep producing the same text.
 * Every class derives from EmPortugues.
 */
using System;
using System.Collections.Generic;
using Doctus.Utils.Text;
using Dominio.Entidades;
using Dominio.Entidades.GerenciamentoProva;
using Dominio.ObjetosValor;
using ViewModels;
using Xunit;

namespace Testes.Dominio
{
    public class TextosTestes : EmPortugues
    {
        /// <summary>
        /// The third case shows the slug rules: "  Três Tambores -- 2ª Etapa! " loses its accents,
        /// the ª and the "!", its runs of spaces and dashes collapse to one dash, and the ends are
        /// trimmed, giving "tres-tambores-2-etapa". A null text yields an empty string, not an
        /// exception.
        /// </summary>
        [Theory]
        [InlineData("Copa X", "copa-x")]
        [InlineData("Ranking 2", "ranking-2")]
        [InlineData("  Três Tambores -- 2ª Etapa! ", "tres-tambores-2-etapa")]
        [InlineData(null, "")]
        public void UrlAmigavelDoTexto(string texto, string url)
        {
            Assert.Equal(url, Normalizadores.GerarUrlAmigavel(texto));
        }

        [Fact]
        public void SomenteNumerosDoTexto()
        {
            // The dots and the dash of a masked CPF are dropped, leaving the 11 digits, and null
            // gives "" here as well.
            Assert.Equal("12345678901", Normalizadores.SomenteNumeros("123.456.789-01"));
            Assert.Equal("", Normalizadores.SomenteNumeros(null));
        }

        [Fact]
        public void LinksDoEventoUsamLinkAmigavelOuNomeEID()
        {
            // With no LinkAmigavel set, the link is the slug of the name, then "_", then the ID:
            // "Copa X" with ID 42 gives "copa-x_42".
            var evento = new Evento { ID = 42, NomeEvento = "Copa X" };
            var vm = new EventoVM { ID = 42, NomeEvento = "Copa X" };
            Assert.Equal("/Evento/Index/copa-x_42", evento.UrlAmigavel);
            Assert.Equal("/Evento/Index/copa-x_42", vm.UrlAmigavel);
            Assert.Equal("/Evento/AoVivo/copa-x_42", evento.UrlAmigavelAoVivo);
            Assert.Equal("/Evento/AoVivo/copa-x_42", vm.UrlAmigavelAoVivo);
            // CriaUrl takes the controller first and the action second, and uses the same slug and
            // ID ending as UrlAmigavel.
            Assert.Equal("/Resultado/Ver/copa-x_42", evento.CriaUrl("Resultado", "Ver"));
            Assert.Equal("/Resultado/Ver/copa-x_42", vm.CriaUrl("Resultado", "Ver"));

            // Once LinkAmigavel is set, it replaces the whole ending as it stands, with no "_42"
            // added, on the entity and the view model alike.
            evento.LinkAmigavel = vm.LinkAmigavel = "minha-copa";
            Assert.Equal("/Evento/Index/minha-copa", evento.UrlAmigavel);
            Assert.Equal("/Evento/AoVivo/minha-copa", vm.UrlAmigavelAoVivo);
            Assert.Equal("/Resultado/Ver/minha-copa", evento.CriaUrl("Resultado", "Ver"));
        }

        [Fact]
        public void LinksDeCategoriaAnimalCompetidorERanking()
        {
            var categoria = new CategoriaProva { ID = 7, Nome = "Aberta Juvenil", Evento = new Evento { NomeEvento = "Copa X" } };
            // A category's slug joins its event's name and its own name ("copa-x-aberta-juvenil"),
            // so the category needs its Evento set to build this link.
            Assert.Equal("/Evento/Categoria/copa-x-aberta-juvenil_7", categoria.CriaUrl("Evento", "Categoria"));
            Assert.Equal("/Cavalo/Index/trovao-negro_3", new Cavalo { ID = 3, Nome = "Trovão Negro" }.UrlAmigavel);
            Assert.Equal("/Cavalo/Index/trovao-negro_3", new CavaloVM { ID = 3, Nome = "Trovão Negro" }.UrlAmigavel);
            // A horse with LinkAmigavel and no Nome still gets a link, because the custom link
            // wins over the name.
            Assert.Equal("/Cavalo/Index/trovao", new Cavalo { ID = 3, LinkAmigavel = "trovao" }.UrlAmigavel);
            Assert.Equal("/Competidor/Index/ana-souza_5", new Competidor { ID = 5, Nome = "Ana Souza" }.UrlAmigavel);
            // A ranking builds its slug from Descricao and exposes it through Link, not
            // UrlAmigavel.
            Assert.Equal("/Rankings/Exibir/ranking-2_7", new Ranking { ID = 7, Descricao = "Ranking 2" }.Link);
        }

        /// <summary>
        /// The three cases cover one day, two days in the same month and two days in different
        /// months. Note that "De" is capitalised only in the same-month form. Agenda.Periodo gives
        /// the same wording without the year.
        /// </summary>
        [Theory]
        [InlineData("2018-05-03", "2018-05-03", "03 de maio de 2018", "03 de maio")]
        [InlineData("2018-05-03", "2018-05-05", "De 03 a 05 de maio de 2018", "03 a 05 de maio")]
        [InlineData("2018-05-30", "2018-06-02", "de 30 de maio a 02 de junho de 2018", "30 de maio a 02 de junho")]
        public void PeriodoEmPortugues(string inicio, string fim, string periodoEvento, string periodoAgenda)
        {
            // The dates are written as yyyy-MM-dd so that DateTime.Parse reads them the same way
            // under any culture.
            DateTime de = DateTime.Parse(inicio), ate = DateTime.Parse(fim);
            Assert.Equal(periodoEvento, new Evento { DataInicio = de, DataFim = ate }.Periodo);
            Assert.Equal(periodoEvento, new EventoVM { DataInicio = de, DataFim = ate }.Periodo);
            Assert.Equal(periodoAgenda, new Agenda { DataInicio = de, DataFinal = ate }.Periodo);
        }

        [Fact]
        public void DocumentoDoClienteFormatado()
        {
            // Without a TipoPessoa, the client is formatted as a CPF. The 10-digit 1234567890 is
            // left-padded with a zero to 11 digits, giving 01234567890, and then masked as
            // 000.000.000-00.
            var fisica = new Cliente { Documento = 1234567890 };
            Assert.Equal("012.345.678-90", fisica.FormataDocumento());
            Assert.Equal("01234567890", fisica.FormataDocumentoNumero());
            Assert.Equal("012.345.678-90", fisica.CPFFormatado);

            // A Jurídica client's 14-digit number uses the CNPJ mask 00.000.000/0000-00.
            var juridica = new Cliente { TipoPessoa = TipoPessoa.Jurídica, Documento = 12345678000195 };
            Assert.Equal("12.345.678/0001-95", juridica.FormataDocumento());
            Assert.Equal("12345678000195", juridica.FormataDocumentoNumero());

            // A client with no Documento yields an empty string in both forms, not a run of zeros.
            var semDocumento = new Cliente();
            Assert.Equal("", semDocumento.FormataDocumentoNumero());
            Assert.Equal("", semDocumento.CPFFormatado);

            // Setting CPFFormatado parses its digits back into Documento, and text with no digits
            // stores 0.
            semDocumento.CPFFormatado = "123.456.789-01";
            Assert.Equal(12345678901, semDocumento.Documento);
            semDocumento.CPFFormatado = "sem número";
            Assert.Equal(0, semDocumento.Documento);
        }

        [Fact]
        public void ResumoDaNoticia()
        {
            // An explicit Resumo wins over the text. Otherwise the summary is the text with its
            // HTML tags removed.
            Assert.Equal("Resumo", new Conteudo { Resumo = "Resumo", Texto = "<p>Texto</p>" }.ResumoNoticia);
            Assert.Equal("Texto em negrito", new Conteudo { Texto = "<p>Texto em <b>negrito</b></p>" }.ResumoNoticia);
            // A lone "<" that opens no tag is kept, so the stripping only removes complete tags.
            Assert.Equal("a < b", new Conteudo { Texto = "a < b" }.ResumoNoticia);
            // 300 characters of plain text inside tags are cut to a summary of exactly 250
            // characters.
            Assert.Equal(250, new Conteudo { Texto = "<i>" + new string('x', 300) + "</i>" }.ResumoNoticia.Length);
        }

        [Fact]
        public void CapaDaGaleria()
        {
            // Local helper that builds a photo with a file, a status and an optional cover flag.
            Foto Foto(string arquivo, Situacao situacao, bool capa = false) => new Foto { ArquivoFisico = arquivo, Situacao = situacao, CapaGaleria = capa };

            // A cover photo that is Inativo is ignored, and a gallery with no usable photo gives
            // "", not null.
            Assert.Equal("", new GaleriaFotos { Fotos = new[] { Foto("a.jpg", Situacao.Inativo, true) } }.FotoCapa);
            // When no photo is marked as cover, the first active photo is used.
            Assert.Equal("b.jpg", new GaleriaFotos { Fotos = new[] { Foto("b.jpg", Situacao.Ativo), Foto("c.jpg", Situacao.Ativo) } }.FotoCapa);
            // Both c.jpg and d.jpg are active covers and d.jpg wins, so the last active cover
            // counts. The inactive e.jpg after it is skipped.
            Assert.Equal("d.jpg", new GaleriaFotos { Fotos = new[] { Foto("b.jpg", Situacao.Ativo), Foto("c.jpg", Situacao.Ativo, true), Foto("d.jpg", Situacao.Ativo, true), Foto("e.jpg", Situacao.Inativo, true) } }.FotoCapa);
            // Assert.Throws matches the exact type, so an active photo with a null file must raise
            // System.Exception itself, not a subclass.
            Assert.Throws<Exception>(() => new GaleriaFotos { Fotos = new[] { Foto(null, Situacao.Ativo) } }.FotoCapa);
        }
    }
}
