/*
 * Loads rankings as JSON from the API into a list view and opens a tapped ranking's link in a web
 * page titled with its description. Each time the page appears it checks connectivity and then
 * calls ObterRankings. That method shows the activity indicator, requests all rankings, binds the
 * parsed list and hides the indicator in a finally block. Alerts report a missing connection, a
 * 400 response or any exception.
 */
using Aplicativo.ConfiguracaoAPI;
using Dominio.Entidades.GerenciamentoProva;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Aplicativo.AreaRanking
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListaRanking : ContentPage
    {
        /// <summary>
        /// Holds the last successfully loaded rankings and is replaced only on a successful fetch.
        /// </summary>
        List<Ranking> listaRankings;
        public ListaRanking()
        {
            InitializeComponent();

            Title = "RANKINGS";

            lstRankings.ItemTapped += async (sender, e) =>
            {
                var ranking = (Ranking)e.Item;

                // This null check runs after the cast. The cast lets a null item through, but
                // ranking.Link below would then throw.
                if (e.Item == null)
                    return;

                // Rankings with a null or empty Link are ignored, so tapping them does nothing.
                if(!string.IsNullOrEmpty(ranking.Link))
                    await Navigation.PushAsync(new PaginaWeb(ranking.Descricao, "http://ralriren.com.br/app" + ranking.Link));


            };

    
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();


            // Runs on every appearance, so coming back from the web page reloads the list.
            if (CrossConnectivity.Current.IsConnected)
                await ObterRankings();
            else
                await DisplayAlert("Aviso", "Dispositivo sem conexão!", "OK");
           
        }

        public async Task<bool> ObterRankings()
        {

            acIndicador.IsVisible = true;
            acIndicador.IsRunning = true;

            var resultado = false;

            try
            {

                var httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                try
                {

                    var URI = string.Format(ConexaoAPI.BaseURL, "Ranking/ObterTodos");

                    var response = await httpClient.GetAsync(URI);

                    if (response.IsSuccessStatusCode)
                    {


                        listaRankings =  JsonConvert.DeserializeObject<Ranking[]>(response.Content.ReadAsStringAsync().Result).ToList();
                        lstRankings.ItemsSource = listaRankings;

                        resultado = true;

                    }

                    // Non-success statuses other than 400 show no alert and leave the result
                    // false.
                    if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
                        await DisplayAlert("Aviso", "Não foi possivel obter os rankings!", "OK");

                }
                catch (Exception)
                {
                    await DisplayAlert("Aviso", "Erro ao obter os rankings!", "OK");
                }

            }
            finally
            {
                // Runs even after a caught exception, so the indicator never stays spinning.
                acIndicador.IsVisible = false;
                acIndicador.IsRunning = false;
            }


            // True only when a success response was parsed and bound to the list.
            return await Task.FromResult(resultado);
        }

    }
}
