/*
 * A Xamarin.Forms sign-up page collects a customer's name, document, password, e-mail and address
 * and posts them as JSON to the API. On tap, OnCadastrar checks connectivity, then CarregarCampos
 * validates the entries and builds the shared cliente field. Only if that succeeds does
 * CadastrarUsuario serialize that same field and post it. CarregarCampos must therefore run first,
 * and the page is popped only when both steps return true.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;
using Dominio.Entidades.GerenciamentoProva;
using Aplicativo.ConfiguracaoAPI;
using Newtonsoft.Json;
using System.Text;
using Dominio.ObjetosValor;
using Doctus.Utils.Text;

namespace Aplicativo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Cadastrar : ContentPage
    {
        /// <summary>
        /// Null until CarregarCampos reaches its try block; each later attempt replaces it with a
        /// new object.
        /// </summary>
        Cliente cliente;

        public Cadastrar()
        {
            InitializeComponent();
            Title = "CADASTRE-SE";
        }

        /// <summary>
        /// With no connection neither step runs, and only the alert is shown.
        /// </summary>
        private async void OnCadastrar(object sender, EventArgs e)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                if (await CarregarCampos() == true)
                {
                    if (await CadastrarUsuario() == true)
                    {
                        await Navigation.PopAsync();
                    }
                }
            }
            else
            {
                await DisplayAlert("Aviso", "Sem conexão!", "OK");
            }
        }

        /// <summary>
        /// Checks run in order (name, CPF, password, e-mail, then password match), and each shows
        /// one alert and returns false on the first failure. IsNullOrEmpty lets whitespace-only
        /// input through.
        /// </summary>
        public async Task<bool> CarregarCampos()
        {
            if (string.IsNullOrEmpty(txtNome.Text))
            {
                await DisplayAlert("Aviso", "Informe o nome!", "OK");
                return false;
            }

            if (string.IsNullOrEmpty(txtDocumento.Text))
            {
                await DisplayAlert("Aviso", "Informe o CPF!", "OK");
                return false;
            }

            if (string.IsNullOrEmpty(txtSenha.Text))
            {
                await DisplayAlert("Aviso", "Informe sua senha!", "OK");
                return false;
            }

            if (string.IsNullOrEmpty(txtEmail.Text))
            {
                await DisplayAlert("Aviso", "Informe seu E-mail!", "OK");
                return false;
            }

            // A null confirmation differs from any non-empty password, so leaving the confirmation
            // field untouched fails here.
            if (txtSenha.Text != txtSenhaConfirmacao.Text)
            {
                await DisplayAlert("Aviso", "Senhas não coincidem!", "OK");
                return false;
            }

            try
            {
                // If a later conversion throws, this partly filled object stays in the field, but
                // false is returned, so OnCadastrar never posts it.
                cliente = new Cliente();
                cliente.Endereco = new Endereco();
                cliente.Nome = txtNome.Text;
                // The dots, dash or slash of a typed CPF or CNPJ are dropped. Convert.ToInt64 throws
                // when no digit is left or on values beyond long's range. The catch below turns
                // that into the generic alert, not a field-specific one.
                cliente.Documento = Convert.ToInt64(Normalizadores.SomenteNumeros(txtDocumento.Text));
                cliente.Senha = txtSenha.Text;
                cliente.Endereco.Logradouro = txtLogradouro.Text;
                cliente.Endereco.Numero = txtNumero.Text;
                cliente.Endereco.Bairro = txtBairro.Text;
                cliente.Endereco.NomeCidade = txtCidade.Text;
                // CEP is not a required field, but Convert.ToInt32 returns 0 for a null string. So
                // an untouched field is sent as 0, and the hyphen of "12345-678" is dropped.
                cliente.Endereco.Cep = Convert.ToInt32(txtCep.Text?.Replace("-", ""));
                cliente.Endereco.Telefone = txtTelefone.Text;
                cliente.Celular = txtCelular.Text;
                cliente.Email = txtEmail.Text;
                // Every registration from this page is set as active and as a natural person,
                // whatever was typed.
                cliente.Situacao = Situacao.Ativo;
                cliente.TipoPessoa = TipoPessoa.Física;

                return true;
            }
            catch
            {
                await DisplayAlert("Aviso", "Não foi possivel completar o cadastro!", "OK");
                return false;
            }
        }

        /// <summary>
        /// Returns true only for a success status code. A 400 gets its own alert, while other
        /// failing codes return false with no alert. Errors thrown by the request itself are caught
        /// by the inner catch.
        /// </summary>
        public async Task<bool> CadastrarUsuario()
        {
            acIndicador.IsVisible = true;
            acIndicador.IsRunning = true;
            Boolean resultado = false;
            try
            {
                HttpClient httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                StringContent dados = new StringContent(JsonConvert.SerializeObject(cliente), Encoding.UTF8, "application/json");

                try
                {
                    // BaseURL is used as a format string, and its placeholder receives the route
                    // "Login/Cadastrar".
                    string url = string.Format(ConexaoAPI.BaseURL, "Login/Cadastrar");
                    HttpResponseMessage response = await httpClient.PostAsync(url, dados);
                    if (response.IsSuccessStatusCode)
                    {
                        await DisplayAlert("Aviso", "Cadastro realizado com sucesso!", "OK");
                        resultado = true;
                    }
                    if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
                    {
                        await DisplayAlert("Aviso", "Não foi possivel cadastrar!", "OK");
                    }
                }
                catch (Exception)
                {
                    await DisplayAlert("Aviso", "Erro ao cadastrar!", "OK");
                }

            }
            finally
            {
                // Runs even when serialization throws before the request. Such an exception is not
                // caught here and passes on to OnCadastrar after the indicator is hidden.
                acIndicador.IsRunning = false;
                acIndicador.IsVisible = false;
            }
            // Task.FromResult wraps an already known value, so this simply yields resultado.
            return await Task.FromResult(resultado);
        }
    }
}
