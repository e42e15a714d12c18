/*
 * Lists result years on a page and opens a detail page for the tapped year. The list is filled
 * with a fixed set of years each time the page appears. ObterResultados sends a JSON GET request
 * to the API's results endpoint, showing the activity indicator during the call and an alert if
 * the request returns 400 or throws.
 */
using Aplicativo.ConfiguracaoAPI;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Aplicativo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Resultados : ContentPage
    {
        int[] anos;

        public Resultados()
        {
            InitializeComponent();
            this.Title = "Resultados";
            
            // Registered once in the constructor, so returning to the page does not add a second
            // tap handler.
            lstResultados.ItemTapped += async (sender, e) =>
            {
                var ano = (int) e.Item;
                if (e.Item == null) return;
                await Navigation.PushAsync(new Resultado.DetalheResultado(ano));
            };
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Rebuilt on every appearance, so the list always shows these six years, newest first.
            anos = new int[] { 2018, 2017, 2016, 2015, 2014, 2013 };
            this.lstResultados.ItemsSource = anos;
        }

        /// <summary>
        /// Busca os resultados
        /// </summary>
        public async Task<bool> ObterResultados()
        {
            this.acIndicador.IsVisible = true;
            this.acIndicador.IsRunning = true;

            var resultado = false;
            try
            {
                var client = new HttpClient();
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                try
                {
                    // BaseURL is used as a format string, with this path filling its placeholder.
                    var uri = string.Format(ConexaoAPI.BaseURL, "Evento/Resultados");

                    var resultados = await client.GetAsync(uri);

                    // Only a 400 status shows an alert, and the response body is not read.
                    if (resultados.StatusCode == System.Net.HttpStatusCode.BadRequest)
                        await DisplayAlert("Aviso", "Não foi possivel obter os resultados!", "OK");
                }
                catch (Exception e)
                {
                    await DisplayAlert("Aviso", "Erro ao obter os resultados!", "OK");
                }
            }
            finally
            {
                // Runs after success, an alert or an exception, so the indicator is always hidden
                // again.
                this.acIndicador.IsVisible = false;
                this.acIndicador.IsRunning = false;
            }

            return await Task.FromResult(resultado);
        }
    }
}
