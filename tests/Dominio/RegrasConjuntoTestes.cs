/*
 * Checks the rules CategoriaProva applies to a competitor and horse pair, and the ages it derives
 * from the event date. ValidaConjunto returns an empty text when the pair is accepted; otherwise
 * it returns the refusal messages joined by " / ". Every test builds fresh objects through the
 * three factory methods, so no state is shared between tests. EmPortugues is a base class that
 * sets the pt-BR culture on the running thread; TemposTestes derives from it.
 */
using System;
using System.Globalization;
using Dominio.Entidades.GerenciamentoProva;
using Dominio.ObjetosValor;
using Xunit;

namespace Testes.Dominio
{
    /// <summary>
    /// Sets the phone's locale on the test's thread, for the formatted numbers and month names.
    /// </summary>
    public abstract class EmPortugues
    {
        /// <summary>
        /// xUnit makes a new class instance for each test. This constructor therefore runs before
        /// every test of a derived class, and it changes CurrentCulture only for the thread running
        /// that test.
        /// </summary>
        protected EmPortugues()
        {
            CultureInfo.CurrentCulture = new CultureInfo("pt-BR");
        }
    }

    public class RegrasConjuntoTestes
    {
        /// <summary>
        /// The event starts in August. AnoHipico switches the age counting used by IdadeCavalo and
        /// IdadeCompetidor.
        /// </summary>
        static CategoriaProva Categoria(bool anoHipico = false) => new CategoriaProva
        {
            Evento = new Evento { DataInicio = new DateTime(2020, 8, 1), AnoHipico = anoHipico }
        };

        /// <summary>
        /// A female, professional competitor who is 30 at the event date.
        /// </summary>
        static Competidor Ana() => new Competidor { Sexo = Sexo.Feminino, DataNascimento = new DateTime(1990, 4, 10), Profissional = SimNao.Sim };

        /// <summary>
        /// A female horse with a registration number, born in March five years before the event.
        /// </summary>
        static Cavalo Estrela() => new Cavalo { SexoAnimal = SexoAnimal.Fêmea, DataNascimento = new DateTime(2015, 3, 1), NumeroRegistro = "QM-1" };

        [Fact]
        public void ConjuntoSemRestricaoPassaENuloPedeSelecao()
        {
            // A missing competitor or horse is answered with "Selecionar Conjunto".
            Assert.Equal("", Categoria().ValidaConjunto(Ana(), Estrela()));
            Assert.Equal("Selecionar Conjunto", Categoria().ValidaConjunto(null, Estrela()));
            Assert.Equal("Selecionar Conjunto", Categoria().ValidaConjunto(Ana(), null));
        }

        [Fact]
        public void IdadeDoCavaloContaAnoHipicoDesdeJulho()
        {
            // For a horse born in March with the event in August five years later, plain counting
            // gives 5. With AnoHipico the same horse counts 6, and a null birth date gives 0.
            Assert.Equal(5, Categoria().IdadeCavalo(new DateTime(2015, 3, 1)));
            Assert.Equal(6, Categoria(true).IdadeCavalo(new DateTime(2015, 3, 1)));
            Assert.Equal(0, Categoria(true).IdadeCavalo(null));

            var categoria = Categoria(true);
            categoria.IdadeMinimaAnimal = 1;
            categoria.IdadeMaximaAnimal = 5;
            // With AnoHipico the horse's 6 falls outside the bounds 1 to 5. With AnoHipico off it
            // counts 5 and is accepted.
            Assert.Equal("Idade do cavalo fora idade permitida na categoria", categoria.ValidaConjunto(Ana(), Estrela()));
            categoria.Evento.AnoHipico = false;
            Assert.Equal("", categoria.ValidaConjunto(Ana(), Estrela()));
        }

        [Fact]
        public void IdadeDoCompetidorNaDataDoEvento()
        {
            var categoria = Categoria();
            categoria.Evento.DataInicio = new DateTime(2020, 6, 25);
            // A competitor born twenty years and five days before the event counts 20. With
            // AnoHipico the same competitor counts 19.
            Assert.Equal(20, categoria.IdadeCompetidor(new DateTime(2000, 6, 20)));
            categoria.Evento.AnoHipico = true;
            Assert.Equal(19, categoria.IdadeCompetidor(new DateTime(2000, 6, 20)));

            // A bound left at 0 is not checked.
            categoria.IdadeMinimaCompetidor = 18;
            Assert.Equal("", categoria.ValidaConjunto(Ana(), Estrela()));
            categoria.IdadeMaximaCompetidor = 25;
            // Once the maximum of 25 is set, the competitor, who is 30, is refused.
            Assert.Equal("Idade do competidor fora idade permitida na categoria", categoria.ValidaConjunto(Ana(), Estrela()));
        }

        [Fact]
        public void SexoDoCompetidorEDoAnimal()
        {
            var categoria = Categoria();
            categoria.Sexo = Sexo.Masculino;
            categoria.SexoAnimal = SexoAnimal.MachoInteiro;
            // When both sexes are refused, the competitor's message comes first, then the
            // animal's. NãoDefinido on the category means no restriction.
            Assert.Equal("Sexo do competidor não permitido na categoria / Sexo do animal não permitido na categoria", categoria.ValidaConjunto(Ana(), Estrela()));

            categoria.Sexo = Sexo.NãoDefinido;
            categoria.SexoAnimal = SexoAnimal.NãoDefinido;
            Assert.Equal("", categoria.ValidaConjunto(Ana(), Estrela()));
        }

        [Theory]
        [InlineData(TipoCompetidor.Profissional, SimNao.Não, SimNao.Não, "Categoria apenas para competidores profissionais")]
        [InlineData(TipoCompetidor.Profissional, SimNao.Sim, SimNao.Não, "")]
        [InlineData(TipoCompetidor.Amador, SimNao.Sim, SimNao.Não, "Categoria não disponível para competidores profissionais")]
        [InlineData(TipoCompetidor.Amador, SimNao.Não, SimNao.Não, "")]
        [InlineData(TipoCompetidor.Principiante, SimNao.Não, SimNao.Não, "Categoria apenas para competidores principiantes")]
        [InlineData(TipoCompetidor.Principiante, SimNao.Não, SimNao.Sim, "")]
        public void TipoDeCompetidor(TipoCompetidor tipo, SimNao profissional, SimNao principiante, string erro)
        {
            var categoria = Categoria();
            categoria.TipoCompetidor = tipo;
            var competidor = Ana();
            competidor.Profissional = profissional;
            competidor.Principiante = principiante;
            Assert.Equal(erro, categoria.ValidaConjunto(competidor, Estrela()));
        }

        [Fact]
        public void ConjuntoOuAnimalJaInscritoPelaMesmaInstancia()
        {
            var categoria = Categoria();
            var ana = Ana();
            var estrela = Estrela();
            // An inscription is seeded holding the same competitor and horse objects that are
            // checked below.
            categoria.Inscricoes.Add(new Inscricao { Competidor = ana, Cavalo = estrela });

            // Entries are matched by object instance, not by content. The same pair raises both
            // messages. An equal but new competitor with the same horse raises only the animal
            // message. The same competitor with a new horse is accepted.
            Assert.Equal("Conjunto já inscrito nesta categoria / Animal já inscrito nesta categoria", categoria.ValidaConjunto(ana, estrela));
            Assert.Equal("Animal já inscrito nesta categoria", categoria.ValidaConjunto(Ana(), estrela));
            Assert.Equal("", categoria.ValidaConjunto(ana, Estrela()));
        }

        /// <summary>
        /// The registration is refused when it is null, " SR " with spaces, or "sr" in lower case,
        /// so spacing and case do not get past the check.
        /// </summary>
        [Theory]
        [InlineData(null, false)]
        [InlineData(" SR ", false)]
        [InlineData("sr", false)]
        [InlineData("QM-1", true)]
        public void RegistroDoAnimalExigido(string registro, bool passa)
        {
            var categoria = Categoria();
            categoria.ExigeRegistroAnimal = SimNao.Sim;
            var cavalo = Estrela();
            cavalo.NumeroRegistro = registro;
            Assert.Equal(passa ? "" : "Categoria apenas para animais com registro", categoria.ValidaConjunto(Ana(), cavalo));
        }

        [Fact]
        public void ProvaFinalizadaRecusa()
        {
            var categoria = Categoria();
            categoria.SituacaoProva = SituacaoProva.Finalizada;
            // A finished category refuses any pair with its own message.
            Assert.Equal("Prova já finalizada", categoria.ValidaConjunto(Ana(), Estrela()));
        }
    }
}
