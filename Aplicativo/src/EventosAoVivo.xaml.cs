/*
 * Fetches a list of live events from a web API, shows it in a list, and opens a web page for a
 * tapped event. Each time the page appears, it checks connectivity and, if connected, calls
 * ObterEventosAoVivo. That method binds the list to lstEventos and shows lblListaVazia when the
 * list is empty. listaEventos holds the list from the last successful request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ViewModels;

namespace Aplicativo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventosAoVivo : ContentPage
    {
        List<EventoVM> listaEventos;
        public EventosAoVivo()
        {
            InitializeComponent();
            Title = "EVENTOS";

            // Taps on events with no live URL do nothing; otherwise the event's path is appended
            // to the base address to build the page URL.
            lstEventos.ItemTapped += async (object sender, ItemTappedEventArgs e) =>
            {
                var selecionado = (EventoVM)e.Item;
                if (e.Item == null)
                    return;

                if (!string.IsNullOrEmpty(selecionado.UrlAmigavelAoVivo))
                {
                    await Navigation.PushAsync(new PaginaWeb(selecionado.NomeEvento, $"http://eventos.example/app{selecionado.UrlAmigavelAoVivo}"));
                }
            };
        }

        #region Methods
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // This runs on every appearance, so returning from PaginaWeb fetches the list again.
            if (CrossConnectivity.Current.IsConnected)
            {
                await ObterEventosAoVivo();
            }
            else
            {
                await DisplayAlert("Aviso", "Dispositivo sem conexão!", "OK");
            }
        }
        public async Task<bool> ObterEventosAoVivo()
        {
            acIndicador.IsVisible = true;
            acIndicador.IsRunning = true;

            bool resultado = false;
            try
            {
                var client = new HttpClient();
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                try
                {
                    // BaseURL is a format string whose placeholder receives the endpoint path.
                    var url = string.Format(ConfiguracaoAPI.ConexaoAPI.BaseURL, "Evento/EventosAoVivo");
                    var response = await client.GetAsync(url);
                    // Statuses other than success and BadRequest show no alert and return false.
                    if (response.IsSuccessStatusCode)
                    {
                        listaEventos = JsonConvert.DeserializeObject<EventoVM[]>(response.Content.ReadAsStringAsync().Result).ToList();

                        lstEventos.ItemsSource = listaEventos;

                        lblListaVazia.IsVisible = listaEventos.Count == 0;

                        resultado = true;
                    }
                    else if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
                        await DisplayAlert("Aviso", "Não foi possivel obter os eventos!", "OK");
                }
                catch (Exception)
                {
                    // Request and JSON parsing errors end up here and leave resultado false.
                    await DisplayAlert("Aviso", "Erro ao obter os eventos!", "OK");
                }
            }
            finally
            {
                // The finally block hides the activity indicator whether the request succeeds,
                // fails or throws.
                acIndicador.IsVisible = false;
                acIndicador.IsRunning = false;
            }

            return await Task.FromResult(resultado);
        }
        #endregion
    }
}
