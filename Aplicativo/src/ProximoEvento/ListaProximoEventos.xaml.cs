/*
 * Loads upcoming events from the web API into a list view, filters them locally as the search text
 * changes, and opens a detail page for a tapped event. Each time the page appears it checks
 * connectivity and reloads, replacing listaEventos, the cached list that both the list view and
 * the search handler read. Searching never calls the API.
 */
using Aplicativo.ConfiguracaoAPI;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using ViewModels;
using Xamarin.Forms;

namespace Aplicativo.ProximoEvento
{
    public partial class ListaProximoEventos : ContentPage
    {
        /// <summary>
        /// Starts empty, so a search before the first successful load shows no events.
        /// </summary>
        private List<EventoVM> listaEventos = new List<EventoVM>();
        public ListaProximoEventos()
        {
            InitializeComponent();

            this.Title = "EVENTOS";

            lstEventos.ItemTapped += async (object sender, ItemTappedEventArgs e) =>
            {
                var eventoSelecionado = e.Item as EventoVM;
                // Taps with no item are ignored; otherwise the tapped event goes to the detail
                // page.
                if (e.Item == null)
                    return;

                await Navigation.PushAsync(new DetalheProximoEventos(eventoSelecionado));
            };

        }

        /// <summary>
        /// Runs on every appearance, including when coming back from the detail page, so the list
        /// is fetched again each time.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (CrossConnectivity.Current.IsConnected)
            {
                await ProximosEventos();
            }
            else
            {
                await DisplayAlert("Aviso", "Dispositivo sem conexão!", "OK");
            }
        }

        private void PesquisaSearchBar(object sender, TextChangedEventArgs e)
        {
            lstEventos.BeginRefresh();
            if (string.IsNullOrWhiteSpace(e.NewTextValue))
            {
                lstEventos.ItemsSource = listaEventos;
            }
            else
            {
                // Matching ignores case and finds the typed text anywhere in the name; an event
                // with no name never matches, and before the first load succeeds the list is empty.
                lstEventos.ItemsSource = listaEventos.Where(i => i.NomeEvento != null && i.NomeEvento.ToLower().Contains(e.NewTextValue.ToLower()));
            }
            lstEventos.EndRefresh();
        }

        public async Task<bool> ProximosEventos()
        {
            acIndicador.IsVisible = true;
            acIndicador.IsRunning = true;

            bool resultado = false;
            try
            {
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                try
                {
                    // BaseURL is a format string whose placeholder receives this route.
                    string url = string.Format(ConexaoAPI.BaseURL, "Evento/ProximosEventos");
                    HttpResponseMessage response = await client.GetAsync(url);
                    if (response.IsSuccessStatusCode)
                    {
                        // The body is read as a JSON array and replaces the cached list, so later
                        // searches filter the new data.
                        listaEventos = JsonConvert.DeserializeObject<EventoVM[]>(response.Content.ReadAsStringAsync().Result).ToList();

                        lstEventos.ItemsSource = listaEventos;

                        // Hidden again on each load, and shown only when this load is empty.
                        lblListaVazia.IsVisible = false;
                        if (listaEventos.Count == 0)
                        {
                            lblListaVazia.IsVisible = true;
                        }

                        resultado = true;

                    }
                    else if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
                    {
                        await DisplayAlert("Aviso", "Não foi possivel obter os eventos!", "OK");
                    }
                }
                catch (Exception)
                {
                    await DisplayAlert("Aviso", "Erro ao obter os eventos!", "OK");
                }
            }
            finally
            {
                // Runs in every case, so the indicator never stays visible after a failure.
                acIndicador.IsVisible = false;
                acIndicador.IsRunning = false;
            }
            // True only when the list was loaded; OnAppearing ignores the value.
            return await Task.FromResult(resultado);
        }
    }
}
