/*
 * Collects login, email and CPF, checks connectivity and that the fields are filled, then posts
 * them as JSON to the Login/RecuperarSenha endpoint and shows the returned password in an alert.
 * OnConfirmar does the guarding and calls Recuperar, popping the page only when Recuperar reports
 * success. Recuperar shows the activity indicator around the request and turns each outcome into
 * an alert.
 */
using Aplicativo.ConfiguracaoAPI;
using Dominio.Entidades;
using Dominio.Entidades.GerenciamentoProva;
using Doctus.Utils.Text;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Aplicativo.TelasLogin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecuperarSenha : ContentPage
    {
        public RecuperarSenha()
        {
            InitializeComponent();
            Title = "RECUPERAR SENHA";
        }

        /// <summary>
        /// Connectivity is checked first, so an offline device never reaches the field check or the
        /// request; all three fields must be non-empty before Recuperar runs.
        /// </summary>
        private async void OnConfirmar(object sender, EventArgs e)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                if (!string.IsNullOrEmpty(txtLogin.Text) && !string.IsNullOrEmpty(txtEmail.Text) && !string.IsNullOrEmpty(txtCPF.Text))
                {
                    if (await Recuperar())
                    {
                        // The page is popped only when Recuperar returns true; any other outcome
                        // leaves the page open for another attempt.
                        await Navigation.PopAsync();
                    }
                }
                else
                {
                    await DisplayAlert("Aviso", "Preencha os campos!", "OK");
                    return;
                }
            }
            else
            {
                await DisplayAlert("Aviso", "Sem conexão!", "OK");
            }
        }

        public async Task<bool> Recuperar()
        {
            // The indicator is shown before the request and hidden in the finally block, so it is
            // cleared on every path out of the try.
            acIndicador.IsVisible = true;
            acIndicador.IsRunning = true;
            var resultado = false;

            try
            {
                var client = new System.Net.Http.HttpClient();
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                try
                {
                    // Documento is the CPF text passed through Normalizadores.SomenteNumeros and
                    // parsed as a long; if that parse throws, the catch below shows the error
                    // alert.
                    var content = new StringContent(JsonConvert.SerializeObject(new LoginVM
                    {
                        Login = txtLogin.Text,
                        EMail= txtEmail.Text,
                        Documento = Convert.ToInt64(Normalizadores.SomenteNumeros(txtCPF.Text))
                    }), Encoding.UTF8, "application/json");

                    // BaseURL is used as a format string whose placeholder receives the endpoint
                    // path.
                    var url = string.Format(ConexaoAPI.BaseURL, "Login/RecuperarSenha");

                    var response = await client.PostAsync(url, content);

                    if (response.IsSuccessStatusCode)
                    {
                        Cliente usuario = JsonConvert.DeserializeObject<Cliente>(response.Content.ReadAsStringAsync().Result);
                        await DisplayAlert("Aviso", "Sua senha é: " + usuario.Senha, "OK");
                        resultado = true;
                    }

                    // A 400 response gets its own alert; any other non-success status shows
                    // nothing and leaves resultado false.
                    if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
                    {
                        await DisplayAlert("Aviso", "Usuário e/ou senha incorretos!", "OK");
                    }
                }
                catch (Exception e)
                {
                    await DisplayAlert("Aviso", "Erro ao fazer login!", "OK");
                }
            }
            finally
            {
                acIndicador.IsRunning = false;
                acIndicador.IsVisible = false;
            }


            return await Task.FromResult(resultado);
        }
    }
}
