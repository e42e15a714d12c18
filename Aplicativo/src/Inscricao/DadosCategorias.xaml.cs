/*
 * Lets the user pick categories for a registration and submit it to the API. On first appearance,
 * ExibirCategorias posts the registration data and splits the returned categories into released
 * and unreleased lists. The pass picker and the switches update the `categorias` list in place and
 * recompute the displayed total. The register button then posts the selected categories with the
 * client ID and, on success, replaces the app's main page.
 */
using Aplicativo.ConfiguracaoAPI;
using Dominio.ObjetosValor;
using Newtonsoft.Json;
using Plugin.SecureStorage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Aplicativo.Inscricao
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class DadosCategorias : TabbedPage
    {
        /// <summary>
        /// Filled only by a successful ExibirCategorias call; until then it stays null, and
        /// registering shows the error alert.
        /// </summary>
        List<CategoriaVM> categorias = null;
        /// <summary>
        /// The registration being built; it is sent as the request body when loading categories and
        /// completed with client and categories when registering.
        /// </summary>
        InscricaoVM inscricaoVM = null;
        bool iniciada = false;

        public DadosCategorias(InscricaoVM _inscricaoVM)
        {
            InitializeComponent();

            Title = "CATEGORIAS";
            inscricaoVM = _inscricaoVM;
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // Loads once per page instance. The flag is set after the await even when loading
            // fails, so a later appearance does not retry.
            if (!iniciada)
                await ExibirCategorias();
            iniciada = true;
        }

        public async void btnRegistrar(Object sender, EventArgs e)
        {
            if (await RegistrarInscricao())
            {
                await DisplayAlert("Aviso", "Registrado!", "OK");
                // Swapping MainPage discards this page and its navigation stack rather than
                // popping back.
                Application.Current.MainPage = new MainPage();
            }
        }

        public void pckPassadaOnSelectedIndexChanged(object sender, EventArgs e)
        {

            Picker pckPassada = (Picker)sender;
            var passadaSelecionada = (PassadasApp)pckPassada.SelectedItem;

            // Only categories whose ID matches the pass's CategoriaID take the pass's count and
            // price. The total is then summed over every selected category, so a category that is
            // not selected keeps its new price but adds nothing.
            var Categorias = categorias.Where(x => x.ID == passadaSelecionada.CategoriaID);
            foreach (var categoria in Categorias)
            {
                categoria.NumeroPassadas = passadaSelecionada.NumeroPassadas;
                categoria.ValorCategoriaApp = passadaSelecionada.ValorPassada;
            }

            decimal valorTotal = categorias.Where(x => x.Selecionado).Sum(x => x.ValorCategoriaApp);
            // The n2 format uses the current culture, so 1234.5 shows as "R$ 1,234.50" under en-US
            // and "R$ 1.234,50" under pt-BR.
            txtValorTotal.Text = String.Format("R$ {0:n2}", valorTotal);

        }

        public async Task<bool> ExibirCategorias()
        {
            acIndicadorCategoriasLiberadas.IsVisible = true;
            acIndicadorCategoriasLiberadas.IsRunning = true;

            bool resultado = false;

            try
            {
                HttpClient cliente = new HttpClient();
                cliente.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                
                var content = new StringContent(JsonConvert.SerializeObject(inscricaoVM), Encoding.UTF8, "application/json");

                try
                {
                    // BaseURL is used as a format string, with the route filling its {0}
                    // placeholder.
                    var url = String.Format(ConexaoAPI.BaseURL, "Inscricao/ExibirCategorias");

                    var response = await cliente.PostAsync(url, content);

                    if (response.IsSuccessStatusCode)
                    {
                        // The whole list is kept in `categorias`, so the picker, switch and
                        // register handlers can read and change the same CategoriaVM objects both
                        // lists show.
                        categorias = JsonConvert.DeserializeObject<CategoriaVM[]>(response.Content.ReadAsStringAsync().Result).ToList();

                        var ListaLiberada = categorias.Where(x => x.Liberado);
                        lstCategoriasLiberadas.ItemsSource = ListaLiberada;

                        // Both sources are lazy Where queries over `categorias`, evaluated when
                        // the lists enumerate them.
                        lstCategoriasNaoLiberadas.ItemsSource = categorias.Where(x => !x.Liberado);
                        
                        resultado = true;
                    }

                    // Only 400 gets a specific alert; any other failing status returns false with
                    // no message.
                    if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
                    {
                        await DisplayAlert("Aviso", "Não foi possivel as categorias!", "OK");
                    }

                }
                catch (Exception ex)
                {
                    await DisplayAlert("Aviso", "Erro ao obter as categorias!", "OK");
                }


            }
            finally
            {
                // Runs on every path, including exceptions, so the indicator never stays spinning.
                acIndicadorCategoriasLiberadas.IsVisible = false;
                acIndicadorCategoriasLiberadas.IsRunning = false;
            }

            return await Task.FromResult(resultado);
        }

        public async Task<bool> RegistrarInscricao()
        {
            acIndicadorCategoriasLiberadas.IsVisible = true;
            acIndicadorCategoriasLiberadas.IsRunning = true;

            bool resultado = false;

            try
            {
                HttpClient cliente = new HttpClient();
                cliente.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                try
                {
                    // A fresh ClienteVM replaces any existing Cliente, so only the ID is sent for
                    // the client.
                    inscricaoVM.Cliente = new ClienteVM();
                    // The client ID comes from secure storage; Int64.Parse throws if the value is
                    // missing or not a number, and the catch below shows the error alert.
                    inscricaoVM.Cliente.ID = Int64.Parse(CrossSecureStorage.Current.GetValue("ID"));

                    // ToList takes a snapshot of the currently selected categories for the request
                    // body.
                    inscricaoVM.Categorias = categorias.Where(x => x.Selecionado).ToList();

                    var content = new StringContent(JsonConvert.SerializeObject(inscricaoVM), Encoding.UTF8, "application/json");

                    var url = String.Format(ConexaoAPI.BaseURL, "Inscricao/RegistrarInscricao");

                    var response = await cliente.PostAsync(url, content);

                    if (response.IsSuccessStatusCode)
                    {
                        resultado = true;
                    }

                    if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
                    {
                        await DisplayAlert("Aviso", "Não foi possivel as categorias!", "OK");
                    }

                }
                catch (Exception ex)
                {
                    await DisplayAlert("Aviso", "Erro ao obter as categorias!", "OK");
                }


            }
            finally
            {
                acIndicadorCategoriasLiberadas.IsVisible = false;
                acIndicadorCategoriasLiberadas.IsRunning = false;
            }

            return await Task.FromResult(resultado);
        }

        void Switch_Toggled(object sender, ToggledEventArgs e)
        {
            // Same total as in the pass picker handler, recomputed over the categories currently
            // marked Selecionado.
            Decimal valorTotal = categorias.Where(x => x.Selecionado).Sum(x => x.ValorCategoriaApp);
            txtValorTotal.Text = String.Format("R$ {0:n2}", valorTotal);
        }
    }
}
