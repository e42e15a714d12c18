/*
 * Shows the stored client's list of events. Each time the page appears while the device is online,
 * it posts the client ID from secure storage to the events endpoint and binds the returned events
 * to the list, showing an empty-list label when none come back. Tapping an event opens a
 * MinhasInscricoes page for it. A busy indicator runs during the request and is hidden in a
 * finally block whether the call succeeds or fails.
 */
using Aplicativo.ConfiguracaoAPI;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ViewModels;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.SecureStorage;

namespace Aplicativo.Inscricao
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventosCadastrados : ContentPage
    {
        /// <summary>
        /// Replaced on each successful load and used as the list's ItemsSource.
        /// </summary>
        private List<EventoVM> eventos;
        private InscricaoVM inscricaoVM;
        public EventosCadastrados()
        {
            InitializeComponent();
            Title = "MEUS EVENTOS";
            lstEventosCadastrados.ItemTapped += async (sender, e) =>
             {
                 var evento = (EventoVM)e.Item;

                 // Casting a null item yields null without throwing, so this check after the cast
                 // still works.
                 if (e.Item == null)//onitemselected dispara até mesmo quando clica em area vaiza, verificar se nao é nulo
                 {
                     return;
                 }
                 await Navigation.PushAsync(new MinhasInscricoes(evento));
             };
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (CrossConnectivity.Current.IsConnected)
            {
                // The returned flag is ignored. When offline, the previously loaded list stays as
                // it is.
                await ObterEventos();
            }
            else
            {
                await DisplayAlert("Aviso", "Dispositivo sem conexão!", "OK");
            }
        }
        public async Task<bool> ObterEventos()
        {

            acIndicador.IsVisible = true;
            acIndicador.IsRunning = true;
            var resultado = false;
            try
            {
                var client = new HttpClient();
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                try
                {
                    // BaseURL is a format string, and the route is substituted into its
                    // placeholder.
                    var uri = string.Format(ConexaoAPI.BaseURL, "Evento/ProximosEventosInscricaoOnline");

                    inscricaoVM = new InscricaoVM { Cliente = new ClienteVM() };
                    // If the stored value is not a number, long.Parse throws and the catch below
                    // shows the error alert.
                    inscricaoVM.Cliente.ID = long.Parse(CrossSecureStorage.Current.GetValue("ID"));

                    var content = new StringContent(JsonConvert.SerializeObject(inscricaoVM), Encoding.UTF8, "application/json");
                    var response = await client.PostAsync(uri, content);

                    if (response.IsSuccessStatusCode)
                    {
                        eventos = JsonConvert.DeserializeObject<EventoVM[]>(response.Content.ReadAsStringAsync().Result).ToList();
                        lstEventosCadastrados.ItemsSource = eventos;
                        // For example, an empty array shows the label and leaves the list with no
                        // items.
                        lblListaVazia.IsVisible = eventos.Count == 0;

                        resultado = true;
                    }
                    // Statuses other than success and 400 show no alert and leave the result
                    // false.
                    if (response.StatusCode == HttpStatusCode.BadRequest)
                    {
                        await DisplayAlert("Aviso", "Não foi possivel obter os eventos!", "OK");
                    }
                }
                catch (Exception ex)
                {
                    await DisplayAlert("Aviso", "Erro ao obter os eventos!", "OK");
                }
            }
            finally
            {
                acIndicador.IsVisible = false;
                acIndicador.IsRunning = false;
            }
            // True only when a success response was parsed and bound.
            return await Task.FromResult(resultado);
        }
    }

}
