/*
 * Shows horses fetched from the web API in a list and, depending on the constructor used, either
 * opens a tapped horse's details or assigns it to a registration and goes back. Each time the page
 * appears, it checks connectivity and then loads either every horse or only those matching the
 * search name given at construction. Both loaders show the activity indicator, call the API, bind
 * the deserialized array to the list and report failures through alerts. In both modes, tapping
 * the add image opens an empty horse form.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ViewModels;

namespace Aplicativo.Inscricao
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListaCavalos : ContentPage
    {
        /// <summary>
        /// Holds the last list loaded from the API and is also the list view's item source. Each
        /// successful load replaces it.
        /// </summary>
        List<ViewModels.CavaloVM> listaCavalos;
        /// <summary>
        /// Only the selection constructor sets this. Its tap handler writes the chosen horse here,
        /// so the caller that holds the same object sees the choice.
        /// </summary>
        InscricaoVM inscricaoVM;        
        /// <summary>
        /// An empty value makes OnAppearing load all horses. Any other text switches it to the
        /// search request.
        /// </summary>
        string nomeCavaloPesquisa = "";

        #region"Métodos"
        public ListaCavalos(string _nomeCavaloPesquisa)
        {
            InitializeComponent();

            Title = "CAVALOS";
            nomeCavaloPesquisa = _nomeCavaloPesquisa;

            //Adiciona o evento da lista para abrir os detalhes do cavalo.
            lstCavalos.ItemTapped += async (sender, e) =>
            {
                CavaloVM cavalo = (CavaloVM)e.Item;

                if (e.Item == null)
                    return;

                // In browsing mode, the tapped horse is passed so the details page opens with its
                // data.
                await Navigation.PushAsync(new DadosCavalo(cavalo));
            };            

            //Adiciona o evento para abrir tela de cadastro de novo cavalo.           
            TapGestureRecognizer tapGestureCavalo = new TapGestureRecognizer();
            tapGestureCavalo.Tapped += async (s, e) => {
                await Navigation.PushAsync(new DadosCavalo());
            };

            imgAdicionarCavalo.GestureRecognizers.Add(tapGestureCavalo);
        }

        public ListaCavalos(string _nomeCavaloPesquisa, InscricaoVM _inscricao)
        {
            InitializeComponent();

            Title = "CAVALOS";
            nomeCavaloPesquisa = _nomeCavaloPesquisa;
            inscricaoVM = _inscricao;

            //Adiciona o evento da lista para selecionar o cavalo da inscrição.
            lstCavalos.ItemTapped += async (sender, e) =>
            {
                CavaloVM cavalo = (CavaloVM)e.Item;

                if (e.Item == null)
                    return;

                // In selection mode, the horse is stored on the shared registration, then the page
                // pops back to whoever opened this list.
                inscricaoVM.Cavalo = cavalo;
                await Navigation.PopAsync(true);
            };

            //Adiciona o evento para abrir tela de cadastro de novo cavalo.           
            TapGestureRecognizer tapGestureCavalo = new TapGestureRecognizer();
            tapGestureCavalo.Tapped += async (s, e) => {
                await Navigation.PushAsync(new DadosCavalo());
            };

            imgAdicionarCavalo.GestureRecognizers.Add(tapGestureCavalo);
        }
        #endregion

        #region"Eventos"
        /// <summary>
        /// This also runs when returning from a pushed page, so horses added or edited in
        /// DadosCavalo appear without a manual refresh.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();

            //Verifica conexão.
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                if (string.IsNullOrEmpty(nomeCavaloPesquisa))
                    await ObterCavalos();
                else
                {
                    // Puts the search term in the title; for example, "estrela" becomes "ESTRELA
                    // ...".
                    Title = $"{nomeCavaloPesquisa} ...".ToUpper();
                    await ObterCavalosPesquisa();
                }
            }
            else
            {
                await DisplayAlert("Aviso", "Dispositivo sem conexão!", "OK");
            }
        }        
        #endregion

        public async System.Threading.Tasks.Task<bool> ObterCavalosPesquisa()
        {
            acIndicador.IsVisible = true;
            acIndicador.IsRunning = true;
            bool resultado = false;

            try
            {
                var client = new HttpClient();
                client.DefaultRequestHeaders.Accept.Add(
                    new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));

                // Only Nome is filled, and this object becomes the JSON body of the search POST.
                var itemObjeto = new CavaloVM { Nome = nomeCavaloPesquisa };
                HttpContent content = new StringContent(JsonConvert.SerializeObject(itemObjeto), System.Text.Encoding.UTF8, "application/json");

                try
                {
                    //Faz requisição.
                    string url = string.Format(ConfiguracaoAPI.ConexaoAPI.BaseURL, "Cavalo/Pesquisar");
                    // The route is placed into BaseURL's format placeholder. An ill-formed result
                    // throws here and ends in the error alert below.
                    var uri = new Uri(url);
                    HttpResponseMessage response = await client.PostAsync(uri, content);

                    if (response.IsSuccessStatusCode)
                    {
                        // The body must be a JSON array of horses. A malformed body throws,
                        // reaches the catch and leaves the previously bound list on screen.
                        listaCavalos = JsonConvert.DeserializeObject<CavaloVM[]>(response.Content.ReadAsStringAsync().Result).ToList();
                        lstCavalos.ItemsSource = listaCavalos;
                        resultado = true;
                    }

                    // Only a 400 status gets its own alert. Other failing statuses leave the list
                    // unchanged and return false with no message.
                    if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
                        await DisplayAlert("Aviso", "Não foi possivel obter os cavalos!", "OK");
                }
                catch (Exception ex)
                {
                    await DisplayAlert("Aviso", "Erro ao obter os cavalos!", "OK");
                }
            }
            finally
            {
                // Runs after success, failure and exceptions alike, so the indicator is hidden
                // whatever the outcome.
                acIndicador.IsVisible = false;
                acIndicador.IsRunning = false;
            }

            // True only when a success status arrived and the body was parsed. OnAppearing does
            // not use this value.
            return await System.Threading.Tasks.Task.FromResult(resultado);
        }

        /// <summary>
        /// Consulta a API para obter os cavalos cadastrados
        /// </summary>
        public async System.Threading.Tasks.Task<bool> ObterCavalos()
        {
            // Same flow as the search, but it sends a GET to Cavalo/ObterTodos with no request
            // body.
            acIndicador.IsVisible = true;
            acIndicador.IsRunning = true;
            bool resultado = false;

            try
            {
                var client = new HttpClient();
                client.DefaultRequestHeaders.Accept.Add(
                    new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));

                try
                {
                    //Faz requisição.
                    string url = string.Format(ConfiguracaoAPI.ConexaoAPI.BaseURL, "Cavalo/ObterTodos");
                    var uri = new Uri(url);
                    HttpResponseMessage response = await client.GetAsync(uri);

                    if (response.IsSuccessStatusCode)
                    {
                        listaCavalos = JsonConvert.DeserializeObject<CavaloVM[]>(response.Content.ReadAsStringAsync().Result).ToList();
                        lstCavalos.ItemsSource = listaCavalos;
                        resultado = true;
                    }

                    if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
                        await DisplayAlert("Aviso", "Não foi possivel obter os cavalos!", "OK");
                }
                catch (Exception ex)
                {
                    await DisplayAlert("Aviso", "Erro ao obter os cavalos!", "OK");
                }
            }
            finally
            {
                acIndicador.IsVisible = false;
                acIndicador.IsRunning = false;
            }

            return await System.Threading.Tasks.Task.FromResult(resultado);
        }
    }
}
