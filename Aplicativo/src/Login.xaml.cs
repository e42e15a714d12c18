/*
 * Implements the login screen: a tap on the forgot-password label opens the password recovery
 * page, and the register button opens the sign-up page. OnAcessar checks connectivity and that
 * both fields are filled, then calls FazerLogin. FazerLogin posts the credentials as JSON to the
 * API and, on success, saves the returned client's data in secure storage. When it returns true,
 * the app's main page is replaced.
 */
using Aplicativo.ConfiguracaoAPI;
using Aplicativo.Controles;
using Dominio.Entidades.GerenciamentoProva;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Plugin.SecureStorage;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Aplicativo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Login : ContentPage
    {
        public Login()
        {
            InitializeComponent();
            Title = "Login";

            var tapGestureRecognizer = new TapGestureRecognizer();
            // Pushing keeps this page on the navigation stack, so going back returns to the login.
            tapGestureRecognizer.Tapped += async (s, e) => await Navigation.PushAsync(new TelasLogin.RecuperarSenha());
            lblEsqueciSenha.GestureRecognizers.Add(tapGestureRecognizer);
        }
        public async void btnCadastrar(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Cadastrar());
        }
        private async void OnAcessar(object sender, EventArgs e)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                if (!string.IsNullOrEmpty(txtLogin.Text) && !string.IsNullOrEmpty(txtSenha.Text))
                {
                    // On failure FazerLogin has already shown any alert, so nothing more is shown
                    // here.
                    if (await FazerLogin(txtLogin.Text, txtSenha.Text))
                    {
                        // Replacing MainPage instead of pushing removes the login page from
                        // navigation entirely.
                        App.Current.MainPage = new MainPage();
                    }
                    return;
                }
                else
                {
                    await DisplayAlert("Aviso", "Preencha o usuário e senha", "OK");
                }
            }
            else
            {
                await DisplayAlert("Aviso", "Sem conexão!", "OK");
            }
        }

        public async Task<bool> FazerLogin(string usuario, string senha)
        {
            // The indicator is shown before the request, and the finally block hides it whether
            // the call succeeds, fails or throws.
            acIndicador.IsVisible = true;
            acIndicador.IsRunning = true;
            bool resultado = false;
            try
            {
                #region API - LOGIN
                var client = new HttpClient();
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                var objLogin = new LoginVM { Login = usuario, Senha = senha };

                var content = new StringContent(JsonConvert.SerializeObject(objLogin), System.Text.Encoding.UTF8, "application/json");
                try
                {
                    // BaseURL is a format string whose placeholder receives the route, forming the
                    // login endpoint.
                    string link = string.Format(ConexaoAPI.BaseURL, "Login/Entrar");
                    var result = await client.PostAsync(link, content);

                    if (result.IsSuccessStatusCode)
                    {
                        var usuariologado = JsonConvert.DeserializeObject<Cliente>(result.Content.ReadAsStringAsync().Result);
                        CrossSecureStorage.Current.SetValue("ID", usuariologado.ID.ToString());
                        CrossSecureStorage.Current.SetValue("Nome", usuariologado.Nome);
                        CrossSecureStorage.Current.SetValue("Documento", usuariologado.Documento.ToString());
                        CrossSecureStorage.Current.SetValue("Email", usuariologado.Email);
                        // EventoID is reset to "0" on every successful login, alongside the stored
                        // user fields.
                        CrossSecureStorage.Current.SetValue("EventoID", "0");
                        resultado = true;
                    }
                    // Only a 400 response gets the wrong-credentials alert; other failure statuses
                    // return false silently.
                    if (result.StatusCode == System.Net.HttpStatusCode.BadRequest)
                    {
                        await DisplayAlert("Aviso", "Usuário e/ou senha incorretos!", "OK");
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from the request, deserialization or storage leaves resultado
                    // false.
                    await DisplayAlert("Aviso", "Erro ao fazer login!", "OK");
                }
                #endregion
            }
            finally
            {
                acIndicador.IsRunning = false;
                acIndicador.IsVisible = false;
            }
            // True only when the status was successful and every value was stored.
            return await Task.FromResult(resultado);
        }

    }
}
