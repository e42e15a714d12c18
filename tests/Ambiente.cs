using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using Api;
using Aplicativo.ConfiguracaoAPI;
using Dominio.Entidades.GerenciamentoProva;
using Host;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Plugin.SecureStorage;

namespace Testes
{
    /// <summary>
    /// The API stand-in on a free loopback port, with fresh seed data.
    /// </summary>
    public class Servidor : IDisposable
    {
        readonly WebApplication app;

        public Dados Dados { get; }

        public string Endereco { get; }

        public Servidor()
        {
            app = Programa.Criar(new[] { "--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default=Warning" });
            app.StartAsync().GetAwaiter().GetResult();
            Endereco = app.Urls.First() + "/api/{0}";
            Dados = app.Services.GetRequiredService<Dados>();
        }

        public HttpResponseMessage Post(string rota, object corpo) => new HttpClient().PostAsync(string.Format(Endereco, rota),
            new StringContent(JsonConvert.SerializeObject(corpo), Encoding.UTF8, "application/json")).GetAwaiter().GetResult();

        public T Ler<T>(HttpResponseMessage resposta) => JsonConvert.DeserializeObject<T>(resposta.Content.ReadAsStringAsync().GetAwaiter().GetResult());

        public virtual void Dispose() => app.StopAsync().GetAwaiter().GetResult();
    }

    /// <summary>
    /// The real App on the host stand-in, against its own API stand-in and a fresh secure storage.
    /// </summary>
    public class Ambiente : Servidor
    {
        readonly string pasta = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public Tela Tela { get; }

        public Ambiente()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", pasta);
            ConexaoAPI.BaseURL = Endereco;
            Tela = new Tela();
        }

        /// <summary>
        /// Runs the commands in turn and gives the screen after the last one.
        /// </summary>
        public string Executar(params string[] comandos) => comandos.Select(Tela.Executar).ToList().Last();

        /// <summary>
        /// A client who signed in before: stored by the API and kept in the phone's storage.
        /// </summary>
        public Cliente Entrar()
        {
            var cliente = new Cliente { ID = 1, Nome = "Ana", Documento = 11122233344, Senha = "segredo", Email = "ana@exemplo.example" };
            Dados.Clientes.Add(cliente);
            CrossSecureStorage.Current.SetValue("ID", "1");
            return cliente;
        }

        public override void Dispose()
        {
            base.Dispose();
            if (Directory.Exists(pasta))
                Directory.Delete(pasta, true);
        }
    }
}
