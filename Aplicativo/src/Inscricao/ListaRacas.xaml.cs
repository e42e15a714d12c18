/*
 * Lets the user pick a breed for a horse view model. Each time the page appears it checks
 * connectivity, fetches all breeds as JSON from the API and binds them to the list view. Tapping a
 * breed stores it in the CavaloVM passed in and pops the page, so the calling page sees the choice
 * when it returns.
 */
using Dominio.Entidades.GerenciamentoProva;
using Plugin.Connectivity;
using System;
using System.Linq;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Aplicativo.Inscricao {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListaRacas : ContentPage {
        System.Collections.Generic.List<Raca> listaRacas;
        /// <summary>
        /// Shared with the calling page. The tapped breed is written into it before the pop.
        /// </summary>
        ViewModels.CavaloVM cavalo;

        public ListaRacas() {
            InitializeComponent();
        }

        public ListaRacas(ViewModels.CavaloVM _cavalo) {
            InitializeComponent();
            Title = "RAÇAS";
            cavalo = _cavalo;
            lstRaca.ItemTapped += async (sender, e) => {
                var item = (Raca)e.Item;
                // Casting a null item yields null without throwing, so a null tap is simply
                // ignored here.
                if (e.Item == null)
                    return;
                cavalo.Raca = item;
                await Navigation.PopAsync(true);
            };
        }

        /// <summary>
        /// Runs on every appearance, so the list is fetched again each time. Offline, only an alert
        /// is shown and the current list stays.
        /// </summary>
        protected override async void OnAppearing() {
            base.OnAppearing();
            if (CrossConnectivity.Current.IsConnected) {
                await ObterRacas();
            } else {
                await DisplayAlert("Aviso", "Dispositivo sem conexão!", "OK");
            }
        }

        public async Task<bool> ObterRacas() {
            acIndicador.IsVisible = true;
            acIndicador.IsRunning = true;
            var resultado = false;
            try {
                var cliente = new System.Net.Http.HttpClient();
                cliente.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                try {
                    // The endpoint path is inserted into BaseURL as its first format argument.
                    var url = string.Format(ConfiguracaoAPI.ConexaoAPI.BaseURL, "Raca/Obtertodos");
                    var resposta = await cliente.GetAsync(url);
                    if (resposta.IsSuccessStatusCode) {
                        listaRacas = Newtonsoft.Json.JsonConvert.DeserializeObject<Raca[]>(resposta.Content.ReadAsStringAsync().Result).ToList();
                        lstRaca.ItemsSource = listaRacas;
                        resultado = true;
                    }
                    // Only 400 gets its own alert. Other failing statuses leave the list unchanged
                    // and return false.
                    if (resposta.StatusCode == System.Net.HttpStatusCode.BadRequest)
                        await DisplayAlert("Aviso", "Não foi possivel obter a lista de raças!", "OK");
                } catch (System.Exception) {
                    await DisplayAlert("Aviso", "Erro ao obter a lista de raças!", "OK");
                }
            } finally {
                // Runs in the finally, so the indicator is hidden on success, failure or
                // exception.
                acIndicador.IsVisible = false;
                acIndicador.IsRunning = false;
            }
            // True only when a success response was deserialized and bound.
            return await Task.FromResult(resultado);
        }
    }
}
