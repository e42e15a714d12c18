// Stand-in for the app's REST API (the maker's can't be had here): only the routes the app calls,
// state kept in memory and seeded from dados.json, with the project's own Dominio rules doing the
// work. http://localhost:5000 unless --urls says otherwise.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Dominio.Entidades;
using Dominio.Entidades.GerenciamentoProva;
using Dominio.ObjetosValor;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using ViewModels;

namespace Api
{
    public class Dados
    {
        public List<Raca> Racas { get; set; }
        public List<Competidor> Competidores { get; set; }
        public List<Cavalo> Cavalos { get; set; }
        public List<Evento> Eventos { get; set; }
        public List<Ranking> Rankings { get; set; }
        public List<Cliente> Clientes { get; set; } = new List<Cliente>();
        public List<Contato> Contatos { get; set; } = new List<Contato>();

        /// <summary>
        /// Reads the seed and joins each reference to the stored instance with its ID, so that the
        /// reference checks of ValidaConjunto hold.
        /// </summary>
        public static Dados Carregar(string arquivo)
        {
            var dados = JsonConvert.DeserializeObject<Dados>(File.ReadAllText(arquivo));
            foreach (var cavalo in dados.Cavalos)
                cavalo.Raca = dados.Raca(cavalo.Raca);
            foreach (var evento in dados.Eventos)
                foreach (var categoria in evento.Categorias)
                {
                    categoria.Evento = evento;
                    foreach (var inscricao in categoria.Inscricoes)
                    {
                        inscricao.Categoria = categoria;
                        inscricao.Competidor = dados.Competidores.First(c => c.ID == inscricao.Competidor.ID);
                        inscricao.Cavalo = dados.Cavalos.First(c => c.ID == inscricao.Cavalo.ID);
                    }
                }
            return dados;
        }

        public IEnumerable<Inscricao> Inscricoes => Eventos.SelectMany(e => e.Categorias).SelectMany(c => c.Inscricoes);

        public Evento Evento(EventoVM evento) => Eventos.FirstOrDefault(e => e.ID == evento.ID);

        /// <summary>
        /// The event's categories by day and order; null for an unknown event.
        /// </summary>
        public IEnumerable<CategoriaProva> Categorias(EventoVM evento) => Evento(evento)?.Categorias.OrderBy(c => c.DataHora).ThenBy(c => c.Ordem);

        public Raca Raca(Raca raca) => Racas.FirstOrDefault(r => r.ID == raca?.ID);

        public Competidor Competidor(CompetidorVM competidor) => Competidores.FirstOrDefault(c => c.ID == competidor.ID);

        public Cavalo Cavalo(CavaloVM cavalo) => Cavalos.FirstOrDefault(c => c.ID == cavalo.ID);

        public static long Proximo<T>(IEnumerable<T> lista, Func<T, long> id) => lista.Select(id).DefaultIfEmpty().Max() + 1;
    }

    public static class Programa
    {
        /// <summary>
        /// Copies the plain values of an entity onto a view model, or back; references to events,
        /// categories and lists are left out.
        /// </summary>
        class SoValores : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var propriedade = base.CreateProperty(member, memberSerialization);
                var tipo = propriedade.PropertyType;
                propriedade.ShouldSerialize = _ => !(tipo == typeof(Evento) || tipo == typeof(CategoriaProva) || tipo != typeof(string) && typeof(IEnumerable).IsAssignableFrom(tipo));
                return propriedade;
            }
        }

        static readonly JsonSerializerSettings soValores = new JsonSerializerSettings { ContractResolver = new SoValores() };

        public static T Para<T>(object origem) => JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(origem, soValores));

        static InscricaoVM ParaVM(Inscricao i) => new InscricaoVM
        {
            ID = i.ID,
            Evento = Para<EventoVM>(i.Categoria.Evento),
            Categoria = Para<CategoriaVM>(i.Categoria),
            Competidor = Para<CompetidorVM>(i.Competidor),
            Cavalo = Para<CavaloVM>(i.Cavalo),
            NumeroPassadas = i.NumeroPassadas,
            Valor = i.Valor
        };

        static bool Identifica(Cliente cliente, string login) => !string.IsNullOrEmpty(login) && (cliente.Login == login || cliente.Documento.ToString() == login.TrimStart('0'));

        public static void Main(string[] args) => Criar(args).Run();

        public static WebApplication Criar(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            var dados = Dados.Carregar(Path.Combine(AppContext.BaseDirectory, "dados.json"));
            builder.Services.AddSingleton(dados);
            var app = builder.Build();

            // A null answer is a 400; anything else goes back as JSON.
            IResult Responder(Func<object> acao)
            {
                lock (dados)
                {
                    var resposta = acao();
                    return resposta == null ? Results.BadRequest() : Results.Content(JsonConvert.SerializeObject(resposta), "application/json");
                }
            }
            void Get(string rota, Func<object> acao) => app.MapGet("/api/" + rota, () => Responder(acao));
            void Post<T>(string rota, Func<T, object> acao) => app.MapPost("/api/" + rota, async (HttpRequest pedido) =>
            {
                var corpo = JsonConvert.DeserializeObject<T>(await new StreamReader(pedido.Body).ReadToEndAsync());
                return Responder(() => acao(corpo));
            });

            Post<LoginVM>("Login/Entrar", l => dados.Clientes.FirstOrDefault(c => Identifica(c, l.Login) && c.Senha == l.Senha));
            Post<Cliente>("Login/Cadastrar", c =>
            {
                if (dados.Clientes.Any(x => x.Documento == c.Documento))
                    return null;
                c.ID = Dados.Proximo(dados.Clientes, x => x.ID);
                dados.Clientes.Add(c);
                return c;
            });
            Post<LoginVM>("Login/RecuperarSenha", l => dados.Clientes.FirstOrDefault(c =>
                (Identifica(c, l.Login) || c.Documento == l.Documento) && string.Equals(c.Email, l.EMail, StringComparison.OrdinalIgnoreCase)));

            Post<Contato>("Contato/Novocontato", c =>
            {
                c.ID = Dados.Proximo(dados.Contatos, x => x.ID);
                dados.Contatos.Add(c);
                return c;
            });

            Get("Evento/EventosAoVivo", () => dados.Eventos.Where(e => e.AoVivo == SimNao.Sim).Select(Para<EventoVM>).ToList());
            Get("Evento/ProximosEventos", () => dados.Eventos.Where(e => e.Finalizado == SimNao.Não).OrderBy(e => e.DataInicio).Select(Para<EventoVM>).ToList());
            Get("Evento/Resultados", () => dados.Eventos.Where(e => e.Finalizado == SimNao.Sim).OrderByDescending(e => e.DataInicio).Select(e =>
            {
                var evento = Para<EventoVM>(e);
                evento.Ano = e.DataInicio.Year;
                return evento;
            }).ToList());
            Post<EventoVM>("Evento/Obtercategorias", e => dados.Categorias(e)?.Select(Para<CategoriaVM>).ToList());
            Post<InscricaoVM>("Evento/ProximosEventosInscricaoOnline", i => dados.Eventos.Where(e => e.Finalizado == SimNao.Não && e.InscricaoOnline == SimNao.Sim
                && e.Categorias.Any(c => c.Inscricoes.Any(x => x.Cliente?.ID == i.Cliente.ID))).OrderBy(e => e.DataInicio).Select(Para<EventoVM>).ToList());

            Get("Competidor/ObterTodos", () => dados.Competidores.Select(Para<CompetidorVM>).ToList());
            Post<CompetidorVM>("Competidor/Pesquisar", c => dados.Competidores.Where(x => x.Nome.IndexOf(c.Nome ?? "", StringComparison.OrdinalIgnoreCase) >= 0).Select(Para<CompetidorVM>).ToList());
            Post<CompetidorVM>("Competidor/Incluir", c =>
            {
                if (dados.Competidores.Any(x => x.CPF == c.CPF))
                    return null;
                var competidor = Para<Competidor>(c);
                competidor.ID = Dados.Proximo(dados.Competidores, x => x.ID);
                dados.Competidores.Add(competidor);
                return Para<CompetidorVM>(competidor);
            });
            Post<CompetidorVM>("Competidor/Alterar", c =>
            {
                var competidor = dados.Competidor(c);
                if (competidor == null)
                    return null;
                JsonConvert.PopulateObject(JsonConvert.SerializeObject(c), competidor);
                return Para<CompetidorVM>(competidor);
            });

            Get("Cavalo/ObterTodos", () => dados.Cavalos.Select(Para<CavaloVM>).ToList());
            Post<CavaloVM>("Cavalo/Pesquisar", c => dados.Cavalos.Where(x => x.Nome.IndexOf(c.Nome ?? "", StringComparison.OrdinalIgnoreCase) >= 0).Select(Para<CavaloVM>).ToList());
            Post<CavaloVM>("Cavalo/Incluir", c =>
            {
                if (dados.Cavalos.Any(x => x.NumeroRegistro == c.NumeroRegistro))
                    return null;
                var cavalo = Para<Cavalo>(c);
                cavalo.ID = Dados.Proximo(dados.Cavalos, x => x.ID);
                cavalo.Raca = dados.Raca(c.Raca);
                dados.Cavalos.Add(cavalo);
                return Para<CavaloVM>(cavalo);
            });
            Post<CavaloVM>("Cavalo/Alterar", c =>
            {
                var cavalo = dados.Cavalo(c);
                if (cavalo == null)
                    return null;
                JsonConvert.PopulateObject(JsonConvert.SerializeObject(c), cavalo);
                cavalo.Raca = dados.Raca(c.Raca);
                return Para<CavaloVM>(cavalo);
            });
            Get("Raca/Obtertodos", () => dados.Racas);

            Get("Ranking/ObterTodos", () => dados.Rankings);
            Get("Ranking/ObterRanking", () => dados.Inscricoes.GroupBy(i => i.Cavalo).Select(g =>
            {
                var linha = Para<RankingVM>(g.Key);
                linha.ValorTotal = g.Sum(i => i.Premio);
                return linha;
            }).OrderByDescending(r => r.ValorTotal).ToList());

            Post<InscricaoVM>("Inscricao/ExibirCategorias", i =>
            {
                var competidor = dados.Competidor(i.Competidor);
                var cavalo = dados.Cavalo(i.Cavalo);
                return dados.Categorias(i.Evento)?.Select(c =>
                {
                    var categoria = Para<CategoriaVM>(c);
                    categoria.ValidaConjunto = c.ValidaConjunto(competidor, cavalo);
                    return categoria;
                }).ToList();
            });
            Post<InscricaoVM>("Inscricao/RegistrarInscricao", i =>
            {
                var evento = dados.Evento(i.Evento);
                var competidor = dados.Competidor(i.Competidor);
                var cavalo = dados.Cavalo(i.Cavalo);
                var escolhidas = i.Categorias.Select(v => (vm: v, categoria: evento?.Categorias.FirstOrDefault(c => c.ID == v.ID))).ToList();
                if (escolhidas.Any(e => e.categoria == null || e.categoria.ValidaConjunto(competidor, cavalo) != ""))
                    return null;
                var cliente = dados.Clientes.FirstOrDefault(c => c.ID == i.Cliente.ID);
                return escolhidas.Select(e =>
                {
                    var inscricao = new Inscricao
                    {
                        ID = Dados.Proximo(dados.Inscricoes, x => x.ID),
                        Categoria = e.categoria,
                        Cliente = cliente,
                        Competidor = competidor,
                        Cavalo = cavalo,
                        NumeroPassadas = e.vm.NumeroPassadas
                    };
                    inscricao.CalculaValor();
                    e.categoria.Inscricoes.Add(inscricao);
                    return ParaVM(inscricao);
                }).ToList();
            });
            Post<InscricaoVM>("Inscricao/ObterInscricoes", i => dados.Evento(i.Evento)?.Categorias.SelectMany(c => c.Inscricoes)
                .Where(x => x.Cliente?.ID == i.Cliente.ID).Select(ParaVM).ToList());
            Post<InscricaoVM>("Inscricao/ExcluirInscricao", i =>
            {
                var inscricao = dados.Inscricoes.FirstOrDefault(x => x.ID == i.ID);
                if (inscricao == null)
                    return null;
                inscricao.Categoria.Inscricoes.Remove(inscricao);
                return ParaVM(inscricao);
            });

            return app;
        }
    }
}
