/*
 * Shows competitors loaded from an HTTP API. The one-argument constructor opens DadosCompetidor
 * for the tapped competitor. The two-argument constructor instead stores the tapped competitor on
 * the given InscricaoVM and returns to the previous page. Both constructors make the add image
 * open an empty DadosCompetidor. Each time the page appears, OnAppearing checks connectivity and
 * then either fetches every competitor or searches by name, so the list reloads after coming back
 * from a pushed page.
 */
using Aplicativo.ConfiguracaoAPI;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ViewModels;

namespace Aplicativo.Inscricao
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListaCompetidores : ContentPage
    {
        /// <summary>
        /// Holds the last successfully deserialized result, which is also the list's ItemsSource.
        /// </summary>
        List<CompetidorVM> listaCompetidores;
        /// <summary>
        /// An empty value loads everyone; a non-empty value makes OnAppearing search and retitle
        /// the page.
        /// </summary>
        string nomeCompetidorPesquisa = "";

        /// <summary>
        /// Set only by the two-argument constructor; it stays null with the other constructor.
        /// </summary>
        InscricaoVM inscricaoVM;

        public ListaCompetidores(string _nomeCompetidorPesquisa)
        {
            InitializeComponent();
            this.Title = "COMPETIDORES";
            nomeCompetidorPesquisa = _nomeCompetidorPesquisa;

            lstCompetidores.ItemTapped += async (sender, e) =>
            {
                // Casting null to a class type does not throw, so the null check below still
                // catches a null item.
                CompetidorVM item = (CompetidorVM)e.Item;

                if (e.Item == null) return;

                await Navigation.PushAsync(new DadosCompetidor(item));
            };

            var tapGestureCompetidor = new TapGestureRecognizer();

            tapGestureCompetidor.Tapped += async (s, e) => {
                await Navigation.PushAsync(new DadosCompetidor());
            };

            imgAdicionarCompetidor.GestureRecognizers.Add(tapGestureCompetidor);
        }

        public ListaCompetidores(string _nomeCompetidorPesquisa, InscricaoVM _inscricao)
        {
            InitializeComponent();
            this.Title = "COMPETIDORES";
            nomeCompetidorPesquisa = _nomeCompetidorPesquisa;
            inscricaoVM = _inscricao;

            lstCompetidores.ItemTapped += async (sender, e) =>
            {
                CompetidorVM item = (CompetidorVM)e.Item;

                if (e.Item == null) return;

                // Stores the selection on the InscricaoVM passed in, then goes back to the page
                // that opened this one.
                inscricaoVM.Competidor = item;

                await Navigation.PopAsync(true);
            };

            var tapGestureCompetidor = new TapGestureRecognizer();

            tapGestureCompetidor.Tapped += async (s, e) => {
                await Navigation.PushAsync(new DadosCompetidor());
            };

            imgAdicionarCompetidor.GestureRecognizers.Add(tapGestureCompetidor);
        }

        /// <summary>
        /// Runs on every appearance, not only the first.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (CrossConnectivity.Current.IsConnected)
            {
                if (string.IsNullOrEmpty(nomeCompetidorPesquisa))
                {
                    await ObterCompetidores();
                }
                else
                {
                    // For example, a search for "ana" gives the title "ANA ...".
                    this.Title = (nomeCompetidorPesquisa + " ...").ToUpper();
                    await ObterCompetidoresPesquisa();
                }
            }
            else
            {
                await DisplayAlert("Aviso", "Dispositivo sem conexão!", "OK");
            }
        }

        /// <summary>
        /// Returns true only when the response is 2xx and its body parses; any other outcome leaves
        /// the current list untouched.
        /// </summary>
        public async Task<bool> ObterCompetidoresPesquisa()
        {
            acIndicador.IsVisible = true;
            acIndicador.IsRunning = true;

            bool resultado = false;

            try
            {
                HttpClient httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                CompetidorVM objCompetidorVM = new CompetidorVM();
                objCompetidorVM.Nome = nomeCompetidorPesquisa;

                // Only Nome is set, so the other CompetidorVM properties are sent with their
                // default values.
                var content = new StringContent(JsonConvert.SerializeObject(objCompetidorVM), Encoding.UTF8, "application/json");

                try
                {

                    // ConexaoAPI.BaseURL is used as a format string, and the route fills its
                    // placeholder.
                    string endPoint = string.Format(ConexaoAPI.BaseURL, "Competidor/Pesquisar");

                    HttpResponseMessage response = await httpClient.PostAsync(endPoint, content);

                    if (response.IsSuccessStatusCode)
                    {
                        // A malformed body or a JSON null throws here and lands in the catch
                        // below, with resultado still false.
                        listaCompetidores = JsonConvert.DeserializeObject<CompetidorVM[]>(response.Content.ReadAsStringAsync().Result).ToList();

                        lstCompetidores.ItemsSource = listaCompetidores;

                        resultado = true;
                    }

                    // Only 400 shows this alert; other non-success codes fail silently.
                    if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
                    {
                        await DisplayAlert("Aviso", "Não foi possivel obter os competidores!", "OK");
                    }
                }
                catch (Exception ex)
                {
                    await DisplayAlert("Aviso", "Erro ao obter os competidores!", "OK");
                }
            }
            finally
            {
                // Runs on every path, so the indicator is hidden even after an exception.
                acIndicador.IsVisible = false;
                acIndicador.IsRunning = false;
            }

            // Task.FromResult only wraps the already-known value, so this simply returns
            // resultado.
            return await Task.FromResult(resultado);
        }

        /// <summary>
        /// Follows the same flow as the search, but sends a GET with no body to the route that
        /// lists every competitor.
        /// </summary>
        public async Task<bool> ObterCompetidores()
        {
            acIndicador.IsVisible = true;
            acIndicador.IsRunning = true;

            bool resultado = false;

            try
            {
                HttpClient httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                try
                {

                    string endPoint = string.Format(ConexaoAPI.BaseURL, "Competidor/ObterTodos");

                    HttpResponseMessage response = await httpClient.GetAsync(endPoint);

                    if (response.IsSuccessStatusCode)
                    {
                        listaCompetidores = JsonConvert.DeserializeObject<CompetidorVM[]>(response.Content.ReadAsStringAsync().Result).ToList();

                        lstCompetidores.ItemsSource = listaCompetidores;

                        resultado = true;
                    }

                    if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
                    {
                        await DisplayAlert("Aviso", "Não foi possivel obter os competidores!", "OK");
                    }
                }
                catch (Exception ex)
                {
                    await DisplayAlert("Aviso", "Erro ao obter os competidores!", "OK");
                }
            }
            finally
            {
                acIndicador.IsVisible = false;
                acIndicador.IsRunning = false;
            }

            return await Task.FromResult(resultado);
        }
    }
}
