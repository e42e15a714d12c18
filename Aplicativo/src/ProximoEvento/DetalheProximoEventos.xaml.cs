/*
 * Shows one event's details in tabs and loads that event's categories from the web API. The
 * constructor that takes an event binds the page to it and fills the two text fields. Each time
 * the page appears, the event is posted as JSON and the returned categories are listed, grouped by
 * date. The register button opens registration when a stored "ID" key exists, and login otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Aplicativo.Controles;
using Aplicativo.ConfiguracaoAPI;
using ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.SecureStorage;
using Newtonsoft.Json;

namespace Aplicativo.ProximoEvento
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalheProximoEventos : TabbedPage
    {
        /// <summary>
        /// Holds the categories from the last successful response and stays null until one arrives.
        /// </summary>
        List<CategoriaVM> listaCategorias;
        EventoVM evento;

        /// <summary>
        /// Leaves evento unset, so no text fields are filled and the category request posts a null
        /// body.
        /// </summary>
        public DetalheProximoEventos ()
		{
			InitializeComponent();
            this.Title = "EVENTO";
        }
        
        public DetalheProximoEventos(EventoVM _evento)
        {
            InitializeComponent();
            this.Title = "EVENTO";
            evento = _evento;
            this.BindingContext = evento;

            // Only non-empty values replace what the XAML already shows.
            if (!String.IsNullOrEmpty(evento.InformacoesGerais))
            {
                txtInformacoesGerais.Text = evento.InformacoesGerais;
            }
            
            if (!String.IsNullOrEmpty(evento.DadosGTA))
            {
                txtDadosGTA.Text = evento.DadosGTA;
            }
        }

        public async void btnCadastrar(object sender, EventArgs e)
        {
            // Only whether the "ID" key exists decides the target page; its value is never read.
            if (CrossSecureStorage.Current.HasKey("ID"))
            {
                await Navigation.PushAsync(new Inscricao.Cadastro(evento));
            }
            else
            {
                await Navigation.PushAsync(new Login());
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so coming back from registration or login reloads the
            // list.
            await ObterCategorias();
        }
        
        public async Task<bool> ObterCategorias()
        {
            acIndicadorCategorias.IsVisible = true;
            acIndicadorCategorias.IsRunning = true;
            bool resultado = false;

            var cliente = new HttpClient();
            cliente.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));

            try
            {
                var url = String.Format(ConexaoAPI.BaseURL, "Evento/Obtercategorias");

                var content = new StringContent(JsonConvert.SerializeObject(evento), Encoding.UTF8, "application/json");
                var response = await cliente.PostAsync(url, content);
                
                if (response.IsSuccessStatusCode)
                {
                    listaCategorias = JsonConvert.DeserializeObject<CategoriaVM[]>(response.Content.ReadAsStringAsync().Result).ToList();
                    // LINQ GroupBy keeps first-appearance order, so categories dated A, B, A
                    // become two groups: A with two items, then B with one.
                    var categorias = listaCategorias.GroupBy(x => x.Data);

                    lstCategorias.ItemsSource = categorias;

                    // The list's own background and no message, unless this result is empty.
                    lstCategorias.BackgroundColor = Color.FromHex("#6BBD50");
                    lblListaVazia.IsVisible = false;
                    if (listaCategorias.Count == 0)
                    {
                        lstCategorias.BackgroundColor = Color.White;
                        lblListaVazia.IsVisible = true;
                    }

                    resultado = true;
                }
                else if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
                {
                    await DisplayAlert("Aviso", "Não foi possivel obter as categorias!", "OK");
                }
            }
            catch (Exception)
            {
                await DisplayAlert("Aviso", "Erro ao obter as categorias!", "OK");
            }
            finally
            {
                // Runs after success, failure or an exception, so the indicator never stays
                // spinning.
                acIndicadorCategorias.IsVisible = false;
                acIndicadorCategorias.IsRunning = false;
            }

            return await Task.FromResult(resultado);
        }
    }
}
