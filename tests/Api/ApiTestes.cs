/*
 * Drives the HTTP API end to end through one Servidor per test. Each test posts view models to
 * controller routes, reads the reply body with Ler, and checks the status code or the in-memory
 * records under api.Dados. Every Servidor is opened in a using block, so data one test changes is
 * disposed with it and never reaches another test. Conjunto builds the competitor and horse pair
 * that the inscription routes expect.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Dominio.Entidades.GerenciamentoProva;
using ViewModels;
using Xunit;

namespace Testes.Api
{
    public class ApiTestes
    {
        /// <summary>
        /// Only IDs are filled in. The client ID is fixed at 1, so every inscription posted here
        /// belongs to that client.
        /// </summary>
        static InscricaoVM Conjunto(long evento, long competidor, long cavalo) => new InscricaoVM
        {
            Evento = new EventoVM { ID = evento },
            Competidor = new CompetidorVM { ID = competidor },
            Cavalo = new CavaloVM { ID = cavalo },
            Cliente = new ClienteVM { ID = 1 }
        };

        [Fact]
        public void EntrarCadastrarERecuperarSenha()
        {
            using var api = new Servidor();
            var ana = new Cliente { Nome = "Ana", Documento = 11122233344, Login = "ana", Senha = "segredo", Email = "ana@exemplo.example" };
            // The first registration gets ID 1. A second client with the same Documento and
            // nothing else filled in is refused, and the client list keeps a single entry.
            Assert.Equal(1, api.Ler<Cliente>(api.Post("Login/Cadastrar", ana)).ID);
            Assert.Equal(HttpStatusCode.BadRequest, api.Post("Login/Cadastrar", new Cliente { Nome = "Outra", Documento = 11122233344 }).StatusCode);
            Assert.Single(api.Dados.Clientes);

            // Login accepts either the document number written as text or the login name. A wrong
            // password with a valid login gives BadRequest.
            Assert.Equal("Ana", api.Ler<Cliente>(api.Post("Login/Entrar", new LoginVM { Login = "11122233344", Senha = "segredo" })).Nome);
            Assert.Equal("Ana", api.Ler<Cliente>(api.Post("Login/Entrar", new LoginVM { Login = "ana", Senha = "segredo" })).Nome);
            Assert.Equal(HttpStatusCode.BadRequest, api.Post("Login/Entrar", new LoginVM { Login = "ana", Senha = "errada" }).StatusCode);

            // Recovery finds the client by Documento even though the login sent does not match and
            // the e-mail is in upper case, and the reply carries the stored password. With no
            // document and another e-mail it fails.
            Assert.Equal("segredo", api.Ler<Cliente>(api.Post("Login/RecuperarSenha", new LoginVM { Login = "x", Documento = 11122233344, EMail = "ANA@EXEMPLO.EXAMPLE" })).Senha);
            Assert.Equal(HttpStatusCode.BadRequest, api.Post("Login/RecuperarSenha", new LoginVM { Login = "ana", EMail = "outro@exemplo.example" }).StatusCode);
        }

        [Fact]
        public void CategoriasLiberadasDependemDoConjunto()
        {
            using var api = new Servidor();
            // The same event is asked for with two pairs: competitor 1 with horse 1, then
            // competitor 3 with horse 3. Each reply lists every category, with Liberado marking
            // the ones the pair may enter.
            var profissional = api.Ler<List<CategoriaVM>>(api.Post("Inscricao/ExibirCategorias", Conjunto(2, 1, 1)));
            var amadora = api.Ler<List<CategoriaVM>>(api.Post("Inscricao/ExibirCategorias", Conjunto(2, 3, 3)));

            Assert.Equal(new[] { "Aberta", "Profissional" }, profissional.Where(c => c.Liberado).Select(c => c.Nome));
            Assert.Equal(new[] { "Aberta" }, amadora.Where(c => c.Liberado).Select(c => c.Nome));
            // For a refused category, ValidaConjunto holds the refusal text, and the reply keeps
            // the categories' order.
            Assert.Equal(new[] { "Categoria apenas para competidores profissionais", "Idade do competidor fora idade permitida na categoria" },
                amadora.Where(c => !c.Liberado).Select(c => c.ValidaConjunto));
        }

        [Fact]
        public void RegistroGuardaSoConjuntoLiberado()
        {
            using var api = new Servidor();
            var recusada = Conjunto(2, 3, 3);
            // Category 11 refuses this pair. The whole request is then rejected, and no category
            // of the event at index 1 stores even the accepted category 10.
            recusada.Categorias = new List<CategoriaVM> { new CategoriaVM { ID = 10, NumeroPassadas = 2 }, new CategoriaVM { ID = 11 } };
            Assert.Equal(HttpStatusCode.BadRequest, api.Post("Inscricao/RegistrarInscricao", recusada).StatusCode);
            Assert.Empty(api.Dados.Eventos[1].Categorias.SelectMany(c => c.Inscricoes));

            // With only category 10 left the post succeeds. Two runs there cost 180, and the
            // stored inscription refers to the very competitor object held at index 2, not to a
            // copy.
            recusada.Categorias.RemoveAt(1);
            Assert.Equal(HttpStatusCode.OK, api.Post("Inscricao/RegistrarInscricao", recusada).StatusCode);
            var inscricao = api.Dados.Eventos[1].Categorias[0].Inscricoes.Single();
            Assert.Equal(180, inscricao.Valor);
            Assert.Same(api.Dados.Competidores[2], inscricao.Competidor);

            // The same pair again is refused by the category's own rule.
            Assert.Equal(HttpStatusCode.BadRequest, api.Post("Inscricao/RegistrarInscricao", recusada).StatusCode);
            // Deleting an inscription ID that does not exist gives BadRequest.
            Assert.Equal(HttpStatusCode.BadRequest, api.Post("Inscricao/ExcluirInscricao", new InscricaoVM { ID = 99 }).StatusCode);
        }

        [Fact]
        public void CompetidorECavaloRepetidosSaoRecusados()
        {
            using var api = new Servidor();
            // A competitor whose CPF, or a horse whose registration number, is already on file is
            // refused. Altering ID 99, which no record has, is refused as well. The counts staying
            // at 3 show that none of the four posts added a record.
            Assert.Equal(HttpStatusCode.BadRequest, api.Post("Competidor/Incluir", new CompetidorVM { Nome = "Outra Ana", CPF = 11122233344 }).StatusCode);
            Assert.Equal(HttpStatusCode.BadRequest, api.Post("Cavalo/Incluir", new CavaloVM { Nome = "Outra Estrela", NumeroRegistro = "QM-1001" }).StatusCode);
            Assert.Equal(HttpStatusCode.BadRequest, api.Post("Competidor/Alterar", new CompetidorVM { ID = 99 }).StatusCode);
            Assert.Equal(HttpStatusCode.BadRequest, api.Post("Cavalo/Alterar", new CavaloVM { ID = 99 }).StatusCode);
            Assert.Equal(3, api.Dados.Competidores.Count);
            Assert.Equal(3, api.Dados.Cavalos.Count);
        }

        [Fact]
        public void RankingSomaOsPremiosDeCadaCavalo()
        {
            using var api = new Servidor();
            // The prize is set directly on the stored inscription before the request, so the
            // ranking must be computed from current data. The route is read with a plain GET on
            // the Endereco format string.
            api.Dados.Eventos[3].Categorias[0].Inscricoes[0].Premio = 3000;
            var ranking = api.Ler<List<RankingVM>>(new System.Net.Http.HttpClient().GetAsync(string.Format(api.Endereco, "Ranking/ObterRanking")).Result);

            // Horses come back ordered by their summed prizes, highest first, with 3500 ahead of
            // 2800.
            Assert.Equal(new[] { "Estrela Dourada", "Trovão Negro" }, ranking.Select(r => r.Nome));
            Assert.Equal(new[] { 3500m, 2800m }, ranking.Select(r => r.ValorTotal));
        }
    }
}
