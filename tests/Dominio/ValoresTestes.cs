/*
 * Unit tests for the money figures that categories, entries, events, client statements and cash
 * movements derive. The price of N runs is the sum of the first N run prices. Category totals are
 * built from their entries, and event totals from their categories. Each test sets up in-memory
 * objects and compares the derived values with hand-computed numbers.
 */
using System.Collections.Generic;
using System.Linq;
using Dominio.Entidades.GerenciamentoProva;
using Dominio.ObjetosValor;
using ViewModels;
using Xunit;

namespace Testes.Dominio
{
    public class ValoresTestes : EmPortugues
    {
        /// <summary>
        /// Each option adds up the run prices: 50 alone, then 50+30=80 for two runs. In the second
        /// case Passada2 is 0, so only the 1-run option (100) and the 3-run option (100+60=160) are
        /// shown. All zeros give an empty string.
        /// </summary>
        [Theory]
        [InlineData(50, 30, 0, "R$ 50,00 (1 Passada) | R$ 80,00 (2 Passadas)")]
        [InlineData(100, 0, 60, "R$ 100,00 (1 Passada) | R$ 160,00 (3 Passadas)")]
        [InlineData(0, 0, 0, "")]
        public void ValorDaCategoriaSomaAsPassadas(decimal passada1, decimal passada2, decimal passada3, string texto)
        {
            Assert.Equal(texto, new CategoriaProva { Passada1 = passada1, Passada2 = passada2, Passada3 = passada3 }.ValorCategoria);
            Assert.Equal(texto, new CategoriaVM { Passada1 = passada1, Passada2 = passada2, Passada3 = passada3 }.ValorCategoria);
        }

        /// <summary>
        /// With prices 100, 80 and 60, one run costs 100, two cost 100+80=180 and three cost
        /// 180+60=240. Counts of 0 and 4, outside 1 to 3, fall back to the single-run price of 100.
        /// </summary>
        [Theory]
        [InlineData(1, 100)]
        [InlineData(2, 180)]
        [InlineData(3, 240)]
        [InlineData(0, 100)]
        [InlineData(4, 100)]
        public void ValorPeloNumeroDePassadas(short passadas, decimal valor)
        {
            var inscricao = new Inscricao { Categoria = new CategoriaProva { Passada1 = 100, Passada2 = 80, Passada3 = 60 }, NumeroPassadas = passadas };
            // Inscricao.Valor is only set once CalculaValor is called, while
            // InscricaoVM.ValorTotal is computed when read.
            inscricao.CalculaValor();
            Assert.Equal(valor, inscricao.Valor);

            var vm = new InscricaoVM { Categoria = new CategoriaVM { Passada1 = 100, Passada2 = 80, Passada3 = 60 }, NumeroPassadas = passadas };
            Assert.Equal(valor, vm.ValorTotal);
        }

        [Fact]
        public void InscricaoSemCategoriaNaoTemValor()
        {
            // A view model with no Categoria yields 0 instead of failing.
            Assert.Equal(0, new InscricaoVM { NumeroPassadas = 2 }.ValorTotal);
        }

        [Fact]
        public void ListaDePassadasSoComPrecos()
        {
            // Passada2 is left at 0, so only runs 1 and 3 are listed. Run 3 costs the sum
            // 100+0+60=160, and each item carries the category ID.
            var lista = new CategoriaVM { ID = 7, Passada1 = 100, Passada3 = 60 }.ListaPassadas;

            Assert.Equal(new[] { "Passada1", "Passada3" }, lista.Select(p => p.DescricaoPassada));
            Assert.Equal(new short[] { 1, 3 }, lista.Select(p => p.NumeroPassadas));
            Assert.Equal(new[] { 100m, 160m }, lista.Select(p => p.ValorPassada));
            Assert.All(lista, p => Assert.Equal(7, p.CategoriaID));
        }

        [Fact]
        public void TotaisDaCategoriaEDoEvento()
        {
            var ana = new Competidor();
            var bruno = new Competidor();
            var estrela = new Cavalo();
            var trovao = new Cavalo();
            var tresPassadas = new CategoriaProva { Passada1 = 100, Passada3 = 60 };
            tresPassadas.Inscricoes.Add(new Inscricao { Competidor = ana, Cavalo = estrela, NumeroPassadas = 3, Valor = 160, Premio = 1000 });
            tresPassadas.Inscricoes.Add(new Inscricao { Competidor = bruno, Cavalo = estrela, NumeroPassadas = 1, Valor = 100, Premio = 300 });
            var umaPassada = new CategoriaProva { Passada1 = 80 };
            umaPassada.Inscricoes.Add(new Inscricao { Competidor = ana, Cavalo = trovao, NumeroPassadas = 2, Valor = 80, Premio = 0 });

            // The expected values are sums and distinct counts. Run counts 3+1 give 4 entries.
            // Fees 160+100=260, prizes 1000+300=1300, and the balance is 260−1300=−1040. Both
            // entries use one horse but two competitors. The second category prices only one run,
            // and its 2-run entry counts as 1.
            Assert.Equal(4, tresPassadas.TotalInscricoes);
            Assert.Equal(1, umaPassada.TotalInscricoes);
            Assert.Equal(260, tresPassadas.TotalArrecadacao);
            Assert.Equal(1300, tresPassadas.TotalPremiacao);
            Assert.Equal(-1040, tresPassadas.Saldo);
            Assert.Equal(1, tresPassadas.TotalCavalos);
            Assert.Equal(2, tresPassadas.TotalCompetidores);

            var evento = new Evento { Categorias = new List<CategoriaProva> { tresPassadas, umaPassada } };
            // The event adds up its categories. Entries 4+1=5, fees 260+80=340, and the balance is
            // 340−1300=−960. Horses and competitors are counted once across the event, so the
            // competitor who appears in both categories adds 1.
            Assert.Equal(5, evento.TotalInscricoes);
            Assert.Equal(340, evento.TotalArrecadacao);
            Assert.Equal(1300, evento.TotalPremiacao);
            Assert.Equal(-960, evento.Saldo);
            Assert.Equal(2, evento.TotalCavalos);
            Assert.Equal(2, evento.TotalCompetidores);
            // An Evento built without categories reports 0 rather than throwing.
            Assert.Equal(0, new Evento().TotalInscricoes);
        }

        [Fact]
        public void SaldoDoClienteDescontaPremiosEPagamentos()
        {
            var fechamento = new FechamentoClienteVM
            {
                Inscricoes = new List<Inscricao> { new Inscricao { Valor = 300, Premio = 200 }, new Inscricao { Valor = 200 } },
                Pagamentos = new List<FichaCliente> { new FichaCliente { Valor = 100 } }
            };
            // The balance is the fees 300+200=500, minus the prize of 200, minus the payment of
            // 100, which gives 200.
            Assert.Equal(200, fechamento.Saldo);
        }

        [Fact]
        public void ValorFinanceiroTemSinalDoMovimento()
        {
            // With the default DebitoCredito the amount becomes negative, and only Crédito keeps
            // it positive.
            Assert.Equal(-100, new MovimentoCaixa { Valor = 100 }.ValorFinanceiro);
            Assert.Equal(100, new MovimentoCaixa { Valor = 100, DebitoCredito = DebitoCredito.Crédito }.ValorFinanceiro);
        }
    }
}
