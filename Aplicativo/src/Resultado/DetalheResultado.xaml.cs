/*
 * Shows the finished events of one year, downloaded from the API each time the page appears.
 * OnAppearing checks connectivity and then calls ObterResultados, which fetches all results and
 * keeps those whose Ano matches the year given to the constructor. It binds that list to
 * lstEventos and shows lblListaVazia when nothing matches. Tapping a row pushes a PaginaWeb for
 * that event. A failed request ends in an alert and leaves the previous list on screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Aplicativo.ConfiguracaoAPI;
using Newtonsoft.Json;
using Plugin.Connectivity;
using ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Aplicativo.Resultado
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalheResultado : ContentPage
    {
        List<EventoVM> listaEventos;
        int ano;

        /// <summary>
        /// Results of the events of one year; tapping one opens its page on the site.
        /// </summary>
        public DetalheResultado(int _ano)
        {
            InitializeComponent();
            Title = string.Format("RESULTADOS {0}", _ano);
            ano = _ano;

            lstEventos.ItemTapped += async (object sender, ItemTappedEventArgs e) =>
            {
                if (e.Item == null)
                    return;

                var selecionado = (EventoVM)e.Item;
                // No separator is added between the fixed prefix and UrlAmigavel.
                await Navigation.PushAsync(new PaginaWeb(selecionado.NomeEvento, "http://eventos.example/app" + selecionado.UrlAmigavel));
            };
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // This runs on every appearance, including the return from PaginaWeb, so the list is
            // downloaded again each time.
            if (CrossConnectivity.Current.IsConnected)
            {
                await ObterResultados();
            }
            else
            {
                await DisplayAlert("Aviso", "Dispositivo sem conexão!", "OK");
            }
        }

        public async Task<bool> ObterResultados()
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
                    // BaseURL is used as a format string, with the route filling its {0}.
                    var url = string.Format(ConexaoAPI.BaseURL, "Evento/Resultados");
                    var response = await client.GetAsync(url);
                    // Statuses other than success and 400 raise no alert; the method just returns
                    // false.
                    if (response.IsSuccessStatusCode)
                    {
                        // The server sends every year's results and the year is filtered here:
                        // with ano 2019, only events whose Ano is 2019 stay.
                        listaEventos = JsonConvert.DeserializeObject<EventoVM[]>(await response.Content.ReadAsStringAsync()).Where(x => x.Ano == ano).ToList();

                        lstEventos.ItemsSource = listaEventos;
                        lblListaVazia.IsVisible = listaEventos.Count == 0;

                        resultado = true;
                    }
                    else if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
                        await DisplayAlert("Aviso", "Não foi possivel obter os resultados!", "OK");
                }
                catch (Exception)
                {
                    await DisplayAlert("Aviso", "Erro ao obter os resultados!", "OK");
                }
            }
            finally
            {
                // Hides the spinner whether the request succeeded, failed or threw.
                acIndicador.IsVisible = false;
                acIndicador.IsRunning = false;
            }

            return resultado;
        }
    }
}
