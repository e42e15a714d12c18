/*
 * Shows the signed-in client's registrations for one event and lets the user delete one. The page
 * keeps the event passed to its constructor. Each time the page appears and the device is online,
 * ObterInscricoes posts the client ID from secure storage, together with that event, to the API
 * and binds the returned array to the list. A context-menu action hands the row's record to
 * ExcluirInscricao, which posts it to the delete endpoint and leaves the page on success. Both
 * requests show the activity indicator while they run and report failures through alerts.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.SecureStorage;
using ViewModels;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System.Threading.Tasks;
using System.Linq;

namespace Aplicativo.Inscricao
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MinhasInscricoes : ContentPage
    {
        /// <summary>
        /// Rows from the most recent load, replaced on each load and used directly as the list's
        /// ItemsSource.
        /// </summary>
        List<InscricaoVM> inscricoes;
        InscricaoVM inscricaoVM;
        EventoVM eventoVM;

        public MinhasInscricoes(EventoVM _eventoVM)
        {
            InitializeComponent();
            Title = "MINHAS INSCRIÇÕES";
            // The event decides which registrations are requested, because it is sent inside the
            // request body of every load.
            eventoVM = _eventoVM;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // OnAppearing runs again whenever the user returns to this page, so the list reloads
            // each time and not only on first display.
            if (CrossConnectivity.Current.IsConnected)
                await ObterInscricoes();
            else
                await DisplayAlert("Aviso", "Dispositivo sem conexão!", "OK");
        }

        public async Task<bool> ObterInscricoes()
        {
            acIndicador.IsVisible = true;
            acIndicador.IsRunning = true;
            bool resultado = false;
            try
            {
                var httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                try
                {
                    // BaseURL is a format string, and the endpoint path is put into its
                    // placeholder.
                    var urlExecute = string.Format(ConfiguracaoAPI.ConexaoAPI.BaseURL, "Inscricao/ObterInscricoes");

                    inscricaoVM = new InscricaoVM();
                    inscricaoVM.Cliente = new ClienteVM();
                    // If no ID is stored, long.Parse throws before any request is sent, and the
                    // inner catch turns that into the error alert.
                    inscricaoVM.Cliente.ID = long.Parse(CrossSecureStorage.Current.GetValue("ID", null));
                    inscricaoVM.Evento = eventoVM;
                    var httpContent = new StringContent(JsonConvert.SerializeObject(inscricaoVM), Encoding.UTF8, "application/json");
                    var response = await httpClient.PostAsync(urlExecute, httpContent);
                    if (response.IsSuccessStatusCode)
                    {
                        inscricoes = JsonConvert.DeserializeObject<InscricaoVM[]>(response.Content.ReadAsStringAsync().Result).ToList();
                        lstInscricoes.ItemsSource = inscricoes;
                        // lblListaVazia is hidden again on each load, and shown only when this
                        // load returns no rows.
                        lblListaVazia.IsVisible = false;
                        if (inscricoes.Count == 0)
                            lblListaVazia.IsVisible = true;
                        resultado = true;
                    }
                    // Other non-success statuses, such as server errors, pass through with no
                    // alert and leave the result false.
                    if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
                    {
                        await DisplayAlert("Aviso", "Não foi possivel obter as inscrições!", "OK");
                    }
                }
                catch (Exception)
                {
                    await DisplayAlert("Aviso", "Erro ao obter as inscrições!", "OK");
                }
            }
            finally
            {
                // This runs after success, alerts or exceptions alike, so the indicator never
                // stays visible and spinning.
                acIndicador.IsVisible = false;
                acIndicador.IsRunning = false;
            }

            return await Task.FromResult(resultado);
        }

        public async void OnExcluirInscricao(object sender, EventArgs e)
        {
            // The menu item's CommandParameter carries the tapped row's record, which is cast here
            // to InscricaoVM.
            var inscricao = (InscricaoVM)((MenuItem)sender).CommandParameter;
            if (CrossConnectivity.Current.IsConnected)
            {
                if (await ExcluirInscricao(inscricao))
                    await Navigation.PopAsync();
            }
            else
                await DisplayAlert("Aviso", "Dispositivo sem conexão!", "OK");
        }

        public async Task<bool> ExcluirInscricao(InscricaoVM inscricao)
        {
            acIndicador.IsVisible = true;
            acIndicador.IsRunning = true;
            bool resultado = false;
            try
            {
                var httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                try
                {
                    var urlExecute = string.Format(ConfiguracaoAPI.ConexaoAPI.BaseURL, "Inscricao/ExcluirInscricao");
                    // The whole record, as it came back from the list load, is sent back as the
                    // request body.
                    var httpContent = new StringContent(JsonConvert.SerializeObject(inscricao), Encoding.UTF8, "application/json");
                    var response = await httpClient.PostAsync(urlExecute, httpContent);
                    if (response.IsSuccessStatusCode)
                    {
                        await DisplayAlert("Aviso", "Inscricao Excluida!", "OK");
                        // A successful delete leaves this page, so the list that still shows the
                        // removed row is not displayed again.
                        await Navigation.PopAsync();
                    }
                    if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
                    {
                        await DisplayAlert("Aviso", "Não foi possivel excluir a inscrição!", "OK");
                    }
                }
                catch (Exception)
                {
                    await DisplayAlert("Aviso", "Erro ao excluir a inscrição!", "OK");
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
