/*
 * Checks how Inscricao derives its time from its runs and bonus time, how times and placings are
 * formatted, and how CategoriaProva ranks entries. This covers plain placings, placings in time
 * bands marked D, the ordered Classificacao list and the ToJson text. Deriving from EmPortugues
 * gives pt-BR formatting, which is why expected texts use comma decimals. Each entry is created
 * through Inscrever, which links it to its category and adds it to that category's list; time
 * differences and rankings are read from that list.
 */
using System.Linq;
using Dominio.Entidades.GerenciamentoProva;
using Dominio.ObjetosValor;
using Xunit;

namespace Testes.Dominio
{
    public class TemposTestes : EmPortugues
    {
        /// <summary>
        /// Sets Categoria and also adds the entry to categoria.Inscricoes, so the category sees the
        /// entry and the entry sees the category. By default there is one run and the second run is
        /// 0.
        /// </summary>
        static Inscricao Inscrever(CategoriaProva categoria, long id, decimal passada1, decimal passada2 = 0, short passadas = 1)
        {
            var inscricao = new Inscricao { ID = id, Categoria = categoria, Passada1 = passada1, Passada2 = passada2, NumeroPassadas = passadas };
            categoria.Inscricoes.Add(inscricao);
            return inscricao;
        }

        [Fact]
        public void TempoEMelhorPassadaMaisBonificacao()
        {
            var categoria = new CategoriaProva { SituacaoProva = SituacaoProva.Iniciada };
            var inscricao = new Inscricao { Categoria = categoria, NumeroPassadas = 3, Passada1 = 15.5m, Passada2 = 0, Passada3 = 14.9m, TempoClassificatoria = 1 };

            // While running, a run still at 0 is skipped.
            Assert.Equal(15.9m, inscricao.Tempo);

            // Afterwards a 0 run counts as the best time.
            categoria.SituacaoProva = SituacaoProva.Finalizada;
            // Once finished, the 0 is the best run: 0 + 1 = 1.
            Assert.Equal(1m, inscricao.Tempo);

            // Runs past NumeroPassadas are not read.
            inscricao.NumeroPassadas = 1;
            // With NumeroPassadas at 1 only the first run is read: 15.5 + 1 = 16.5.
            Assert.Equal(16.5m, inscricao.Tempo);
        }

        [Theory]
        [InlineData(0, "NC")]
        [InlineData(120, "SAT")]
        [InlineData(15.2, "15,200")]
        public void TempoFormatado(decimal tempo, string texto)
        {
            var inscricao = new Inscricao { Categoria = new CategoriaProva(), NumeroPassadas = 1, Passada1 = tempo };
            // A time of 0 shows NC and 120 shows SAT. Any other time shows three decimals with a
            // comma.
            Assert.Equal(texto, inscricao.TempoFormatado);
        }

        [Fact]
        public void ClassificacaoDoTempoMostraDiferencaOuAcumulado()
        {
            var categoria = new CategoriaProva();
            var primeiro = Inscrever(categoria, 1, 15.2m);
            var segundo = Inscrever(categoria, 2, 15.5m);
            primeiro.Classificacao = 1;
            segundo.Classificacao = 2;

            // The leader shows only its place. Any other entry shows its place and a negative
            // difference to the leader in brackets.
            Assert.Equal("1", primeiro.ClassificacaoTempo(1));
            Assert.Equal("2 (-0,301)", segundo.ClassificacaoTempo(1));

            // An entry with no time yet is not the leader.
            Inscrever(categoria, 3, 0).Classificacao = 9999;
            Assert.Equal("2 (-0,301)", segundo.ClassificacaoTempo(1));

            segundo.TempoClassificatoria = 1;
            // A bonus time adds "C:" with that bonus and, in brackets, the total 15.5 + 1 = 16.5.
            // At placing 9999 the place number is dropped.
            Assert.Equal("2  C:1,000 (16,500)", segundo.ClassificacaoTempo(1));
            segundo.Classificacao = 9999;
            Assert.Equal("  C:1,000 (16,500)", segundo.ClassificacaoTempo(1));
        }

        [Fact]
        public void GerarClassificacaoSimplesPorTempo()
        {
            var categoria = new CategoriaProva { QuantidadePremiados = 2 };
            var lento = Inscrever(categoria, 1, 16m);
            var semTempo = Inscrever(categoria, 2, 0);
            var rapido = Inscrever(categoria, 3, 14.9m);
            var medio = Inscrever(categoria, 4, 15.5m);
            var soBonus = Inscrever(categoria, 5, 0);
            soBonus.TempoClassificatoria = 2;

            // Entries with a run time are ranked fastest first: 14.9 is 1, 15.5 is 2, 16 is 3.
            // Entries with no run time get 9999, even when they only have a bonus.
            categoria.GerarClassificacao();

            Assert.Equal(new short[] { 3, 9999, 1, 2, 9999 }, categoria.Inscricoes.Select(i => i.Classificacao));
            // Only the first QuantidadePremiados (2) placings get an "º Lugar" text; 3 and 9999
            // show nothing.
            Assert.Equal("1º Lugar", rapido.ClassificacaoFormatada);
            Assert.Equal("2º Lugar", medio.ClassificacaoFormatada);
            Assert.Equal("", lento.ClassificacaoFormatada);
            Assert.Equal("", semTempo.ClassificacaoFormatada);
        }

        [Fact]
        public void GerarClassificacaoEmFaixasD()
        {
            var categoria = new CategoriaProva { ClassificacaoTipoD = SimNao.Sim, MilesimosIntervaloD = 500, QuantidadeD = 2, QuantidadePremiados = 10 };
            foreach (var tempo in new[] { 15.2m, 15.6m, 15.8m, 16.5m, 0 })
                Inscrever(categoria, categoria.Inscricoes.Count + 1, tempo);

            categoria.GerarClassificacao();

            // Bands are 500 thousandths wide, counted from the leader's 15.2. 15.2 and 15.6 fall
            // in band 1D, 15.8 starts band 2D, and places restart at 1 in each band. 16.5 would
            // fall beyond the two bands QuantidadeD allows, so it gets no band text and placing
            // 11. The 0 time gets 9999.
            Assert.Equal(new[] { "1º 1D", "2º 1D", "1º 2D", "", "" }, categoria.Inscricoes.Select(i => i.ClassificacaoD));
            Assert.Equal(new short[] { 1, 2, 1, 11, 9999 }, categoria.Inscricoes.Select(i => i.Classificacao));
            // In D mode ClassificacaoFormatada shows the band text instead of a place.
            Assert.Equal("2º 1D", categoria.Inscricoes[1].ClassificacaoFormatada);

            // Only bonus times and no run yet: nothing to band.
            var semPassadas = new CategoriaProva { ClassificacaoTipoD = SimNao.Sim, MilesimosIntervaloD = 500 };
            Inscrever(semPassadas, 1, 0).TempoClassificatoria = 2;
            Assert.Single(semPassadas.Classificacao);
        }

        [Fact]
        public void ClassificacaoOrdenaTemposZerosESatelites()
        {
            var categoria = new CategoriaProva();
            Inscrever(categoria, 1, 130m);
            Inscrever(categoria, 2, 0);
            Inscrever(categoria, 3, 16m);
            Inscrever(categoria, 4, 15m);

            // Reading Classificacao ranks the entries: 15 first, then 16, then the 0 time, and the
            // 130 time last. The placings come out as 1, 2, 9999 and 3.
            var lista = categoria.Classificacao;

            Assert.Equal(new long[] { 4, 3, 2, 1 }, lista.Select(i => i.ID));
            Assert.Equal(new short[] { 1, 2, 9999, 3 }, lista.Select(i => i.Classificacao));

            // A finished category keeps its placings.
            categoria.SituacaoProva = SituacaoProva.Finalizada;
            categoria.Inscricoes[0].Classificacao = 7;
            // Once the category is finished, Classificacao keeps the placing already stored
            // instead of recomputing it.
            Assert.Equal(7, categoria.Classificacao.Last().Classificacao);
        }

        [Fact]
        public void ToJsonMapeiaCadaPassada()
        {
            var categoria = new CategoriaProva();
            Inscrever(categoria, 1, 15.2m).Classificacao = 1;
            Inscrever(categoria, 2, 15.5m, 16m, 2).Classificacao = 2;

            // There is one key per run the entry actually uses, built from the run number and the
            // entry ID. The value is the ClassificacaoTempo text for that run, so the entry with
            // two runs has two keys.
            Assert.Equal(@"{""ctl00_ContentPlaceHolder1_lblP1000001"":""1"",""ctl00_ContentPlaceHolder1_lblP1000002"":""2 (-0,301)"",""ctl00_ContentPlaceHolder1_lblP2000002"":""2 (-0,301)""}", categoria.ToJson());

            // A category with no entries cannot rank its first one: the failure gives an empty text.
            var vazia = new CategoriaProva();
            vazia.Inscricoes.Add(new Inscricao { ID = 1, NumeroPassadas = 1 });
            Assert.Equal("", vazia.ToJson());
        }
    }
}
