/*
 * Walks through each app job the way a user would, by sending text commands to an Ambiente and
 * checking the screen text it returns. Executar runs one or more commands in order (menu, tap,
 * type, pick, toggle, tab, date, action, back) on whatever page is current. Its output holds the
 * page text, with lines starting "! Aviso:" for the alerts raised on the way. Setting
 * ConexaoAPI.BaseURL to SemApi makes later API calls fail, and setting it back to app.Endereco
 * restores them. Tests also change app.Dados directly, either to seed data or to check what a page
 * saved.
 */
using System.Linq;
using Aplicativo;
using Aplicativo.ConfiguracaoAPI;
using Dominio.Entidades.GerenciamentoProva;
using Dominio.ObjetosValor;
using Plugin.SecureStorage;
using Xamarin.Forms;
using Xunit;

namespace Testes.Aplicativo
{
    /// <summary>
    /// Each of the app's jobs, as a person does it, through the real pages on the host stand-in.
    /// </summary>
    public class TarefasTestes
    {
        /// <summary>
        /// A port where nothing listens: the API is out of reach.
        /// </summary>
        const string SemApi = "http://127.0.0.1:1/api/{0}";

        [Fact]
        public void InicioAbreOMenuEAPaginaDeCadaItem()
        {
            using var app = new Ambiente();
            // The app starts on MainPageDetail inside a MainPage whose Detail is a NavigationPage.
            // Menu 6 makes FaleConosco the current page of that navigation, and menu 0 brings the
            // start page back.
            Assert.Contains("=== INÍCIO (MainPageDetail) ===", app.Tela.Mostrar());
            var principal = Assert.IsType<MainPage>(Application.Current.MainPage);

            Assert.Contains("=== FALE CONOSCO (FaleConosco) ===", app.Executar("menu 6"));
            Assert.IsType<FaleConosco>(((NavigationPage)principal.Detail).CurrentPage);
            Assert.Contains("=== INÍCIO (MainPageDetail) ===", app.Executar("menu 0"));
        }

        [Fact]
        public void EventoAoVivoAbreAPaginaAoVivo()
        {
            using var app = new Ambiente();
            // Rows are shown with a bracketed label such as [1.1], and tap takes that label to
            // pick the row.
            Assert.Contains("[1.1] Copa Ao Vivo de Tambores | Avaré/SP", app.Executar("menu 1"));
            // Tapping the live event opens a web view whose address ends in the event name with
            // dashes, then an underscore and the event ID.
            Assert.Contains("web: http://eventos.example/app/Evento/AoVivo/copa-ao-vivo-de-tambores_1", app.Executar("tap 1.1"));
        }

        [Fact]
        public void ProximosEventosFiltramEMostramAsCategorias()
        {
            using var app = new Ambiente();
            var lista = app.Executar("menu 2");
            Assert.Contains("[1.1] Copa Ao Vivo de Tambores", lista);
            Assert.Contains("[1.3] Copa Primavera 2027 | Barretos/SP", lista);

            // The search text goes into control 2. "PRIMA" matches regardless of case, and the
            // matching event moves up to row 1.1 while the others disappear.
            var filtrada = app.Executar("type 2 PRIMA");
            Assert.Contains("[1.1] Copa Primavera 2027", filtrada);
            Assert.DoesNotContain("Copa Verão", filtrada);

            var detalhe = app.Executar("tap 1.1");
            Assert.Contains("tabs: 0 CATEGORIAS* | 1 INFORMAÇÕES GERAIS | 2 DADOS GTA", detalhe);
            // The detail page groups categories under date headers and prices each number of runs.
            // Stripping "\r" lets the expected text use "\n" whatever line endings the screen text
            // has.
            Assert.Contains("-- 20/03/2027\n  [2.1] Aberta | R$ 100,00 (1 Passada) | R$ 180,00 (2 Passadas) | R$ 240,00 (3 Passadas)\n  [2.2] Profissional | R$ 150,00 (1 Passada)\n  -- 21/03/2027\n  [2.3] Jovem", detalhe.Replace("\r", ""));
            // Tab 2 is the GTA tab; it shows the event's GTA notes as a label.
            Assert.Contains("label: GTA e exame de anemia obrigatórios.", app.Executar("tab 2"));
        }

        [Fact]
        public void PesquisaDeEventosSemListaOuSemNome()
        {
            using var app = new Ambiente();
            ConexaoAPI.BaseURL = SemApi;
            // With no API the list cannot load and an error alert shows. Typing a search into the
            // empty list afterwards must not put "!!" on the screen.
            Assert.Contains("! Aviso: Erro ao obter os eventos!", app.Executar("menu 2"));
            Assert.DoesNotContain("!!", app.Executar("type 2 copa"));

            ConexaoAPI.BaseURL = app.Endereco;
            // An event with a null name is seeded. Going to menu 0 and back to menu 2 reloads the
            // list, and the case-insensitive search must pass over the null name and still find
            // the match.
            app.Dados.Eventos[2].NomeEvento = null;
            var filtrada = app.Executar("menu 0", "menu 2", "type 2 prima");
            Assert.DoesNotContain("!!", filtrada);
            Assert.Contains("[1.1] Copa Primavera 2027", filtrada);
        }

        [Fact]
        public void ResultadosDeUmAno()
        {
            using var app = new Ambiente();
            // Results are listed by year. Tapping a year shows only that year's events, and
            // tapping an event opens its web page. Going back twice and choosing row 1.3 reaches a
            // year with no results, where the empty-list label is shown.
            Assert.Contains("[1.1] 2018", app.Executar("menu 3"));
            var ano = app.Executar("tap 1.1");
            Assert.Contains("=== RESULTADOS 2018 (DetalheResultado) ===", ano);
            Assert.Contains("[1.1] Final Nacional 2018 | Barretos/SP", ano);
            Assert.DoesNotContain("Copa Outono", ano);
            Assert.Contains("web: http://eventos.example/app/Evento/Index/final-nacional-2018_4", app.Executar("tap 1.1"));
            Assert.Contains("lblListaVazia] label: Não há resultados disponíveis!", app.Executar("back", "back", "tap 1.3"));
        }

        [Fact]
        public void RankingsAbremOLinkDoRanking()
        {
            using var app = new Ambiente();
            var lista = app.Executar("menu 4");
            Assert.Contains("[1.1] Ranking Nacional 2018", lista);
            Assert.Contains("[1.2] Ranking Estadual 2017", lista);
            // Tapping a ranking opens a PaginaWeb titled with the ranking name, whose address ends
            // in the name with dashes and the ranking's ID.
            var pagina = app.Executar("tap 1.2");
            Assert.Contains("=== Ranking Estadual 2017 (PaginaWeb) ===", pagina);
            Assert.Contains("/app/Rankings/Exibir/ranking-estadual-2017_2", pagina);
        }

        [Fact]
        public void TabelaDoRankingDeCavalos()
        {
            using var app = new Ambiente();
            // The horse ranking is a table: header labels, then one row per horse with position,
            // name, owner and total. Totals use pt-BR grouping and decimals, and the position
            // column shows 0 on every row.
            var tabela = app.Executar("menu 7").Replace("\r", "");
            Assert.Contains("label: POS\n  [3] label: CAVALO\n  [4] label: PROPRIETÁRIO\n  [5] label: TOTAL R$", tabela);
            Assert.Contains("[1.1] 0 | Trovão Negro | Fazenda Boa Vista | 2.800,00\n  [1.2] 0 | Estrela Dourada | Haras Sol | 2.500,00", tabela);
        }

        [Fact]
        public void EntrarComUsuarioESenha()
        {
            using var app = new Ambiente();
            // The client is seeded straight into Dados with ID 7. On the login page (menu 5)
            // control 8 is the enter button.
            app.Dados.Clientes.Add(new Cliente { ID = 7, Nome = "Ana", Documento = 11122233344, Senha = "segredo", Email = "ana@exemplo.example" });

            Assert.Contains("! Aviso: Preencha o usuário e senha", app.Executar("menu 5", "tap 8"));
            Assert.Contains("! Aviso: Usuário e/ou senha incorretos!", app.Executar("type txtLogin 11122233344", "type txtSenha errada", "tap 8"));
            // A failed login must leave no ID in secure storage.
            Assert.False(CrossSecureStorage.Current.HasKey("ID"));

            // A right password stores the client ID as text under the key "ID" and returns to the
            // start page. From then on menu 5 opens the client's events instead of the login page.
            Assert.Contains("=== INÍCIO (MainPageDetail) ===", app.Executar("type txtSenha segredo", "tap 8"));
            Assert.Equal("7", CrossSecureStorage.Current.GetValue("ID"));
            Assert.Contains("=== MEUS EVENTOS (EventosCadastrados) ===", app.Executar("menu 5"));
        }

        [Fact]
        public void CadastrarSe()
        {
            using var app = new Ambiente();
            // Menu 5 opens Login, and its control 1 opens the sign-up form, whose control 25
            // submits. After a successful sign-up the alert shows and the Login page is current
            // again.
            var formulario = app.Executar("menu 5", "tap 1");
            Assert.Contains("=== CADASTRE-SE (Cadastrar) ===", formulario);

            var login = app.Executar("type txtNome Bia Costa", "type txtDocumento 55566677788", "type txtSenha abc", "type txtSenhaConfirmacao abc",
                "type txtCidade Avaré/SP", "type txtEmail bia@exemplo.example", "tap 25");
            Assert.Contains("! Aviso: Cadastro realizado com sucesso!", login);
            Assert.Contains("=== Login (Login) ===", login);
            var cliente = app.Dados.Clientes.Single();
            Assert.Equal(55566677788, cliente.Documento);
            Assert.Equal("Avaré/SP", cliente.Endereco.NomeCidade);

            // A document typed with dots and a dash is stored as its digits read as a number, so
            // the leading zero is lost: 1234567890. The CEP typed with a dash is stored as its
            // digits too. Logging in with the full eleven-digit text still finds this client.
            Assert.Contains("! Aviso: Cadastro realizado com sucesso!", app.Executar("tap 1", "type txtNome Caio Lima", "type txtDocumento 012.345.678-90",
                "type txtSenha abc", "type txtSenhaConfirmacao abc", "type txtCep 18700-000", "type txtEmail caio@exemplo.example", "tap 25"));
            var caio = app.Dados.Clientes.Last();
            Assert.Equal(1234567890, caio.Documento);
            Assert.Equal(18700000, caio.Endereco.Cep);
            Assert.Contains("=== INÍCIO (MainPageDetail) ===", app.Executar("type txtLogin 01234567890", "type txtSenha abc", "tap 8"));
        }

        [Fact]
        public void RecuperarSenha()
        {
            using var app = new Ambiente();
            // The client is seeded with its Login equal to the zero-padded document text.
            app.Dados.Clientes.Add(new Cliente { ID = 1, Documento = 1234567890, Login = "01234567890", Senha = "segredo", Email = "usuario@exemplo.example" });

            // Submitting the recovery form (control 7) as it opens already shows this client's
            // password, and the page returns to Login.
            var tela = app.Executar("menu 5", "tap lblEsqueciSenha", "tap 7");
            Assert.Contains("! Aviso: Sua senha é: segredo", tela);
            Assert.Contains("=== Login (Login) ===", tela);
            // A different e-mail is refused with the wrong-credentials alert.
            Assert.Contains("! Aviso: Usuário e/ou senha incorretos!", app.Executar("tap lblEsqueciSenha", "type txtEmail outro@exemplo.example", "tap 7"));

            // A CPF typed with punctuation finds the client even though the login typed does not
            // match. A CPF that is not a number gives the generic login error instead.
            Assert.Contains("! Aviso: Sua senha é: segredo", app.Executar("back", "tap lblEsqueciSenha", "type txtLogin outro", "type txtCPF 012.345.678-90", "tap 7"));
            Assert.Contains("! Aviso: Erro ao fazer login!", app.Executar("tap lblEsqueciSenha", "type txtCPF cpf", "tap 7"));
        }

        [Fact]
        public void FaleConosco()
        {
            using var app = new Ambiente();
            // The send button is control 6. The name is checked first, then the message. A
            // complete form stores one Contato holding the name and message typed.
            Assert.Contains("! Aviso: Informe seu nome!", app.Executar("menu 6", "tap 6"));
            Assert.Contains("! Aviso: Informe a mensagem!", app.Executar("type txtNome Ana", "type txtEmail ana@exemplo.example", "tap 6"));
            Assert.Contains("! Aviso: Mensagem enviada com sucesso!", app.Executar("type txtMensagem Quando abrem as inscrições?", "tap 6"));
            var contato = app.Dados.Contatos.Single();
            Assert.Equal("Ana", contato.Nome);
            Assert.Equal("Quando abrem as inscrições?", contato.Mensagem);

            // With the API out of reach, sending shows an error alert and no "!!".
            ConexaoAPI.BaseURL = SemApi;
            var semApi = app.Executar("menu 6", "type txtNome Ana", "type txtEmail ana@exemplo.example", "type txtMensagem Olá", "tap 6");
            Assert.Contains("! Aviso: Erro ao enviar a mensagem!", semApi);
            Assert.DoesNotContain("!!", semApi);
        }

        [Fact]
        public void InscricaoCompletaDoConjunto()
        {
            using var app = new Ambiente();
            // Entrar logs a client in and returns it, so the inscription can be checked against
            // that object. The flow picks the event at row 1.3 and opens the inscription with
            // control 1. The competitor search needs at least 3 characters before it runs.
            var cliente = app.Entrar();

            Assert.Contains("! Aviso: Insira ao menos 3 caracteres para pesquisar!", app.Executar("menu 2", "tap 1.3", "tap 1", "type txtCompetidor ca", "tap imgPesquisarCompetidor"));
            Assert.Contains("[1.1] Carla Mendes | Jaguariúna/SP", app.Executar("type txtCompetidor car", "tap imgPesquisarCompetidor"));
            Assert.Contains("[1.2] Relâmpago | Sítio Alegre", app.Executar("tap 1.1", "type txtCavalo rel", "tap imgPesquisarCavalo"));

            // The chosen competitor has no CPF, so the competitor form (control 7) shows 0. Saving
            // with control 17 writes the typed CPF onto the stored competitor and moves on to the
            // horse form.
            var competidor = app.Executar("tap 1.2", "tap 7");
            Assert.Contains("=== COMPETIDOR (DadosCompetidor) ===", competidor);
            Assert.Contains("[4 txtCPF] EntrySemBordas: \"0\"", competidor);

            var cavalo = app.Executar("type txtCPF 33344455566", "type txtEmail carla@exemplo.example", "tap 17");
            Assert.Contains("! Aviso: Competidor alterado com sucesso!", cavalo);
            Assert.Contains("=== CAVALO (DadosCavalo) ===", cavalo);
            Assert.Equal(33344455566, app.Dados.Competidores[2].CPF);

            // Saving the horse with control 16 stores its registration number and opens the
            // categories. The Profissional category is not among those offered to this pair.
            var categorias = app.Executar("type txtNumeroRegistro PH-3003", "tap 16");
            Assert.Contains("=== CATEGORIAS (DadosCategorias) ===", categorias);
            Assert.Contains("[1.1] Aberta | R$ 0,00", categorias);
            Assert.DoesNotContain("Profissional", categorias);
            Assert.Equal("PH-3003", app.Dados.Cavalos[2].NumeroRegistro);

            // Tab 1 lists the refused categories, each with its ValidaConjunto reason.
            var naoLiberadas = app.Executar("tab 1");
            Assert.Contains("[1.1] Profissional | Categoria apenas para competidores profissionais", naoLiberadas);
            Assert.Contains("[1.2] Jovem | Idade do competidor fora idade permitida na categoria", naoLiberadas);

            // Choosing the runs with pick 3 1 and ticking the category with toggle 2 brings the
            // total to R$ 180,00, the two-run price of Aberta.
            Assert.Contains("[5 txtValorTotal] label: R$ 180,00", app.Executar("tab 0", "pick 3 1", "toggle 2"));
            Assert.Contains("! Aviso: Registrado!", app.Executar("tap 6"));
            // Control 6 registers the inscription. It is stored with 2 runs and value 180, and
            // refers to the same client and horse objects held in the app's data.
            var inscricao = app.Dados.Eventos[1].Categorias[0].Inscricoes.Single();
            Assert.Equal(2, inscricao.NumeroPassadas);
            Assert.Equal(180, inscricao.Valor);
            Assert.Same(cliente, inscricao.Cliente);
            Assert.Same(app.Dados.Cavalos[2], inscricao.Cavalo);
        }

        [Fact]
        public void RegistrarSemCategoriasCarregadas()
        {
            using var app = new Ambiente();
            app.Entrar();
            // Opening the categories (control 7) while the API is out of reach fails to load them.
            app.Executar("menu 2", "tap 1.3", "tap 1", "type txtCompetidor ana", "tap imgPesquisarCompetidor", "tap 1.1", "type txtCavalo est", "tap imgPesquisarCavalo", "tap 1.1");

            ConexaoAPI.BaseURL = SemApi;
            Assert.Contains("! Aviso: Erro ao obter as categorias!", app.Executar("tap 7"));
            ConexaoAPI.BaseURL = app.Endereco;
            // Even with the API back, registering with control 4 while no categories are loaded
            // reports the same error, and no "!!".
            var registrar = app.Executar("tap 4");
            Assert.Contains("! Aviso: Erro ao obter as categorias!", registrar);
            Assert.DoesNotContain("!!", registrar);
        }

        [Fact]
        public void NovoCompetidor()
        {
            using var app = new Ambiente();
            app.Entrar();
            var formulario = app.Executar("menu 2", "tap 1.3", "tap 1", "type txtCompetidor ana", "tap imgPesquisarCompetidor", "tap imgAdicionarCompetidor");
            // The sex picker lists the Sexo names, starting with NãoDefinido at 0.
            Assert.Contains("[8 pckSexo] picker: 0 NãoDefinido | 1 Masculino | 2 Feminino", formulario);

            // The CPF is required.
            Assert.Contains("! Aviso: Preencha o CPF!", app.Executar("type txtNome Diana Prado", "type txtCidade Avaré/SP", "tap 17"));
            // The date is typed day first. On the pickers, pckSexo 2 gives Sexo.Feminino and
            // pckProfissional 1 gives SimNao.Sim, as the asserts below confirm.
            var lista = app.Executar("type txtCPF 44455566677", "type txtEmail diana@exemplo.example", "date txtDataNascimento 02/01/2001",
                "pick pckSexo 2", "pick pckProfissional 1", "pick pckPrincipiante 0", "tap 17");
            Assert.Contains("! Aviso: Competidor incluido com sucesso!", lista);
            Assert.Contains("Diana Prado | Avaré/SP", lista);

            var diana = app.Dados.Competidores.Last();
            Assert.Equal(44455566677, diana.CPF);
            Assert.Equal(new System.DateTime(2001, 1, 2), diana.DataNascimento);
            Assert.Equal(Sexo.Feminino, diana.Sexo);
            Assert.Equal(SimNao.Sim, diana.Profissional);
        }

        [Fact]
        public void NovoCavaloComRaca()
        {
            using var app = new Ambiente();
            app.Entrar();
            // From the new-horse form the breed search lists breeds. Tapping row 1.2 fills txtRaca
            // with that breed's name.
            var racas = app.Executar("menu 2", "tap 1.3", "tap 1", "type txtCavalo tro", "tap imgPesquisarCavalo", "tap imgAdicionarCavalo", "tap imgPesquisarRaca");
            Assert.Contains("[1.2] Paint Horse", racas);

            Assert.Contains("[14 txtRaca] EntrySemBordas: \"Paint Horse\"", app.Executar("tap 1.2"));
            // The registration number is required.
            Assert.Contains("! Aviso: Preencha o numero de registro!", app.Executar("type txtNome Faísca", "type txtNomeCidade Avaré/SP", "tap 16"));
            // On the horse form pckSexo 1 gives SexoAnimal.Fêmea. After saving, the app returns to
            // the horse list, titled with the search text in upper case.
            var lista = app.Executar("type txtNumeroRegistro PH-4004", "type txtProprietario Haras Sol", "pick pckSexo 1", "date txtDataNascimento 10/10/2020", "tap 16");
            Assert.Contains("! Aviso: Cavalo incluido com sucesso!", lista);
            Assert.Contains("=== TRO ... (ListaCavalos) ===", lista);

            var faisca = app.Dados.Cavalos.Last();
            Assert.Equal("Faísca", faisca.Nome);
            Assert.Equal("PH-4004", faisca.NumeroRegistro);
            Assert.Equal(SexoAnimal.Fêmea, faisca.SexoAnimal);
            // The stored horse refers to the very breed object from Dados.Racas, not a copy.
            Assert.Same(app.Dados.Racas[1], faisca.Raca);
        }

        [Fact]
        public void MinhasInscricoesExcluirUma()
        {
            using var app = new Ambiente();
            var cliente = app.Entrar();
            var categoria = app.Dados.Eventos[1].Categorias[0];
            // An inscription for the logged-in client is seeded straight into the category, so the
            // client's events list (menu 5) has an entry.
            categoria.Inscricoes.Add(new Inscricao { ID = 50, Categoria = categoria, Cliente = cliente, Competidor = app.Dados.Competidores[0], Cavalo = app.Dados.Cavalos[0], NumeroPassadas = 3, Valor = 240 });

            Assert.Contains("[1.1] Copa Primavera 2027", app.Executar("menu 5"));
            // Each inscription row offers a context action, shown as "{0 Excluir}".
            Assert.Contains("[1.1] Aberta | Ana Souza | Estrela Dourada | R$ 240,00  {0 Excluir}", app.Executar("tap 1.1"));

            // Running action 0 on the row deletes the inscription. The event then has none left
            // for this client, so the list shows its empty label and the category's list is empty.
            var depois = app.Executar("action 1.1 0");
            Assert.Contains("! Aviso: Inscricao Excluida!", depois);
            Assert.Contains("label: Não há eventos disponíveis!", depois);
            Assert.Empty(categoria.Inscricoes);
        }
    }
}
