/*
 * Shows a rankings page that refreshes from the API each time it appears. OnAppearing calls
 * ObterRanking only when the device is online, and otherwise shows an alert. ObterRanking shows
 * the activity indicator, GETs the Ranking/ObterRanking route as JSON and binds the resulting list
 * to lstRankings. The indicator is hidden again whatever the outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

using Newtonsoft.Json;
using Plugin.Connectivity;

using ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using Aplicativo.ConfiguracaoAPI;

namespace Aplicativo.AreaRanking
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Rankings : ContentPage
	{
        /// <summary>
        /// Replaced only on a successful response, so a failed or offline refresh leaves the
        /// earlier list on screen.
        /// </summary>
        private List<RankingVM> listaRankings;

        public Rankings ()
		{
			InitializeComponent ();

            this.Title = "RANKINGS";

        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            if (CrossConnectivity.Current.IsConnected)
            {
                await ObterRanking();
            }
            else
            {
                await DisplayAlert("Aviso", "Dispositivo sem conexão!", "OK");

                return;
            }
        }

        public async Task<bool> ObterRanking()
        {
            var resultado = false;

            acIndicador.IsVisible = true;
            acIndicador.IsRunning = true;

            try
            {
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));

                string url = string.Format(ConexaoAPI.BaseURL, "Ranking/ObterRanking");

                var response = await client.GetAsync(url);

                if (response.IsSuccessStatusCode)
                {
                    // If the body deserializes to null, ToList throws, and the catch turns that
                    // into the error alert and a false result.
                    listaRankings = JsonConvert.DeserializeObject<RankingVM[]>(response.Content.ReadAsStringAsync().Result).ToList<RankingVM>();

                    lstRankings.ItemsSource = listaRankings;

                    resultado = true;
                }
                else
                {
                    // Other non-success statuses give no alert and just return false.
                    if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
                    {
                        await DisplayAlert("Aviso", "Não foi possivel obter os rankings!", "OK");
                    }

                    resultado = false;
                }
            }
            catch (Exception)
            {
                // Any exception from the request or from parsing ends here, and the finally block
                // still hides the indicator.
                await DisplayAlert("Aviso", "Erro ao obter os rankings!", "OK");

                return false;
            }
            finally
            {
                acIndicador.IsVisible = false;
                acIndicador.IsRunning = false;
            }

            // True only after the list was bound to lstRankings.
            return await Task.FromResult(resultado);
        }
	}
}
