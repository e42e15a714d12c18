/*
 * Lets the user create or edit a competitor and save it through the web API. The three
 * constructors pick the mode: a new competitor, the competitor inside a registration
 * (inscricaoVM), or a standalone competitor. Each mode sets the novoCadastro, competidor and
 * inscricaoVM fields, which only btnAvancar reads. On the button, btnAvancar runs VerificarCampos,
 * copies the date and picker values in with PreencherDados, then posts the view model as JSON
 * through InserirCompetidor or AlterarCompetidor. After a successful save it navigates according
 * to whether a registration is in progress.
 */
using System;
using System.Text;
using Aplicativo.ConfiguracaoAPI;
using Dominio.ObjetosValor;
using Aplicativo.Controles;
using ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace Aplicativo.Inscricao
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DadosCompetidor : ContentPage
    {
        /// <summary>
        /// Stays null when the page is built from an InscricaoVM; the edit path in btnAvancar only
        /// falls back to it when inscricaoVM is null.
        /// </summary>
        CompetidorVM competidor;
        InscricaoVM inscricaoVM;
        /// <summary>
        /// True only for the parameterless constructor; it decides between the insert and alter
        /// endpoints.
        /// </summary>
        bool novoCadastro;
        public DadosCompetidor()
        {
            InitializeComponent();
            Title = "COMPETIDOR";
            competidor = new CompetidorVM();
            novoCadastro = true;
            // PreencherDados later casts SelectedIndex straight back to these enums, so each
            // enum's values must run 0, 1, 2… in the order Enum.GetValues lists them.
            pckSexo.ItemsSource = Enum.GetValues(typeof(Sexo));
            pckProfissional.ItemsSource = Enum.GetValues(typeof(SimNao));
            pckPrincipiante.ItemsSource = Enum.GetValues(typeof(SimNao));
            // No date is assigned to txtDataNascimento here, so a new record starts with whatever
            // date the picker itself defaults to.
            BindingContext = competidor;
        }

        public DadosCompetidor(InscricaoVM _inscricaovm)
        {
            InitializeComponent();
            Title = "COMPETIDOR";
            inscricaoVM = _inscricaovm;
            novoCadastro = false;
            pckSexo.ItemsSource = Enum.GetValues(typeof(Sexo));
            pckProfissional.ItemsSource = Enum.GetValues(typeof(SimNao));
            pckPrincipiante.ItemsSource = Enum.GetValues(typeof(SimNao));
            // Binding to the registration's own competitor means edits made through bound fields
            // change the InscricaoVM object directly, even before saving.
            BindingContext = inscricaoVM.Competidor;

            // A missing birth date shows today, and PreencherDados will then save today's date
            // unless the user changes it.
            if (inscricaoVM.Competidor.DataNascimento.HasValue)
            {
                txtDataNascimento.Date = inscricaoVM.Competidor.DataNascimento.Value;
            }
            else
            {
                txtDataNascimento.Date = DateTime.Now;
            }

            // Only this registration path locks sex, professional, beginner and city; name, CPF
            // and birth date stay editable.
            BloquearCampos();
        }

        /// <summary>
        /// The standalone edit path keeps every field editable.
        /// </summary>
        public DadosCompetidor(CompetidorVM _competidor)
        {
            InitializeComponent();
            Title = "COMPETIDOR";
            competidor = _competidor;
            novoCadastro = false;
            pckSexo.ItemsSource = Enum.GetValues(typeof(Sexo));
            pckProfissional.ItemsSource = Enum.GetValues(typeof(SimNao));
            pckPrincipiante.ItemsSource = Enum.GetValues(typeof(SimNao));
            BindingContext = competidor;
            if (competidor.DataNascimento.HasValue)
            {
                txtDataNascimento.Date = competidor.DataNascimento.Value;
            }
            else
            {
                txtDataNascimento.Date = DateTime.Now;
            }
        }

        public async void btnAvancar(object sender, EventArgs e)
        {
            // VerificarCampos already shows its own alert on failure, so nothing more is needed on
            // the false branch.
            if(await VerificarCampos() == true)
            {
                // The new-record path uses competidor; the other path uses inscricaoVM's competitor
                // in the registration flow, or else the competidor this page was opened with.
                if (novoCadastro)
                {
                    // PreencherDados returns false only if copying a value throws.
                    if (PreencherDados(competidor))
                    {
                        if (await InserirCompetidor(competidor))
                        {
                            // The page closes only after a successful insert; on failure
                            // InserirCompetidor has already alerted and the page stays open.
                            await Navigation.PopAsync();
                        }
                    }
                    else
                    {
                        await DisplayAlert("Aviso", "Erro ao cadastrar competidor", "OK");
                    }
                }
                else
                {
                    if (PreencherDados(inscricaoVM?.Competidor ?? competidor))
                    {
                        if (await AlterarCompetidor(inscricaoVM?.Competidor ?? competidor))
                        {
                            // Outside a registration the page goes back to the list. Otherwise, if
                            // the horse's name, city or registration number is empty, the horse
                            // step comes next. Only when all three are filled does the flow go
                            // straight to categories.
                            if (inscricaoVM == null)
                                await Navigation.PopAsync();
                            else if(string.IsNullOrEmpty(inscricaoVM.Cavalo.Nome) || string.IsNullOrEmpty(inscricaoVM.Cavalo.NomeCidade) || string.IsNullOrEmpty(inscricaoVM.Cavalo.NumeroRegistro))
                                await Navigation.PushAsync(new DadosCavalo(inscricaoVM));
                            else
                                await Navigation.PushAsync(new DadosCategorias(inscricaoVM));
                        }
                    }
                    else
                    {
                        await DisplayAlert("Aviso", "Erro ao alterar competidor", "OK");
                    }
                }
            }
        }

        /// <summary>
        /// Sets the birth date, the three picker choices and Situacao.Ativo, so every save marks
        /// the competitor active. Text fields are not copied here. Casting an int to an enum never
        /// throws, so an unselected picker (SelectedIndex -1) stores the value -1 instead of making
        /// this return false.
        /// </summary>
        public bool PreencherDados(CompetidorVM _competidor)
        {
            try
            {
                _competidor.DataNascimento = txtDataNascimento.Date;
                _competidor.Situacao = Situacao.Ativo;
                _competidor.Sexo = (Sexo)pckSexo.SelectedIndex;
                _competidor.Profissional = (SimNao)pckProfissional.SelectedIndex;
                _competidor.Principiante = (SimNao)pckPrincipiante.SelectedIndex;
                return true;
            }
            catch
            {
                return false;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// Shows the activity indicator, serializes the view model with Newtonsoft.Json and POSTs
        /// it. The result is true only for a 2xx status, and the finally block hides the indicator
        /// on every path.
        /// </summary>
        public async Task<Boolean> InserirCompetidor(CompetidorVM competidorVM)
        {
            acIndicador.IsVisible = true;
            acIndicador.IsRunning = true;
            Boolean result = false;
            try
            {
                HttpClient httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                
                var content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(competidorVM), Encoding.UTF8, "application/json");
                try
                {
                    // BaseURL is used as a format string, so the route is substituted into its
                    // placeholder.
                    string URL = string.Format(ConexaoAPI.BaseURL, "Competidor/Incluir");
                    HttpResponseMessage response = await httpClient.PostAsync(URL, content);
                    if (response.IsSuccessStatusCode)
                    {
                        await DisplayAlert("Aviso", "Competidor incluido com sucesso!", "OK");
                        result = true;
                    }
                    // A 400 gets its own message. Other non-success codes such as 500 show no
                    // alert and leave the result false.
                    if (response.StatusCode == HttpStatusCode.BadRequest)
                    {
                        await DisplayAlert("Aviso", "Não foi possível cadastrar o competidor!", "OK");
                    }
                }
                catch (Exception erro)
                {
                    // Network or request exceptions end here with a generic alert and a false
                    // result.
                    await DisplayAlert("Aviso", "Erro ao cadastrar o competidor!", "OK");
                }
            }
            finally { acIndicador.IsRunning = false; acIndicador.IsVisible = false; }
            // Task.FromResult only wraps the already computed value.
            return await Task.FromResult(result);
        }

        /// <summary>
        /// Works like InserirCompetidor, but posts to the "Competidor/Alterar" route and shows the
        /// alter messages.
        /// </summary>
        public async Task<Boolean> AlterarCompetidor(CompetidorVM competidorVM)
        {
            acIndicador.IsVisible = true;
            acIndicador.IsRunning = true;
            Boolean result = false;
            try
            {
                HttpClient httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                var content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(competidorVM), Encoding.UTF8, "application/json");
                try
                {
                    string URL = string.Format(ConexaoAPI.BaseURL, "Competidor/Alterar");
                    HttpResponseMessage response = await httpClient.PostAsync(URL, content);
                    if (response.IsSuccessStatusCode)
                    {
                        await DisplayAlert("Aviso", "Competidor alterado com sucesso!", "OK");
                        result = true;
                    }
                    if (response.StatusCode == HttpStatusCode.BadRequest)
                    {
                        await DisplayAlert("Aviso", "Não foi possível alterar o competidor!", "OK");
                    }
                }
                catch (Exception erro)
                {
                    await DisplayAlert("Aviso", "Erro ao alterar o competidor!", "OK");
                }
            }
            finally { acIndicador.IsRunning = false; acIndicador.IsVisible = false; }
            return await Task.FromResult(result);
        }

        /// <summary>
        /// Checks name, city and CPF in that order and stops at the first gap with a single alert.
        /// For example, with the name filled and the city empty, it shows "Preencha a cidade!" and
        /// returns false without checking the CPF. A CPF of exactly "0" counts as empty.
        /// </summary>
        public async Task<bool> VerificarCampos()
        {
            if (String.IsNullOrEmpty(txtNome.Text))
            {
                await DisplayAlert("Aviso", "Preencha o nome!", "OK");
                return false;
            }
            if (String.IsNullOrEmpty(txtCidade.Text))
            {
                await DisplayAlert("Aviso", "Preencha a cidade!", "OK");
                return false;
            }
            if (String.IsNullOrEmpty(txtCPF.Text) || txtCPF.Text == "0")
            {
                await DisplayAlert("Aviso", "Preencha o CPF!", "OK");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Disables the fields and greys them out. The city stays required by VerificarCampos while
        /// disabled, so a registration competitor with no city cannot get past validation on this
        /// page.
        /// </summary>
        public void BloquearCampos()
        {
            pckSexo.IsEnabled = false; pckSexo.BackgroundColor = Color.FromHex("#cacaca");
            pckProfissional.IsEnabled = false; pckProfissional.BackgroundColor = Color.FromHex("#cacaca");
            pckPrincipiante.IsEnabled = false; pckPrincipiante.BackgroundColor = Color.FromHex("#cacaca");
            txtCidade.IsEnabled = false; txtCidade.BackgroundColor = Color.FromHex("#cacaca");
        }
    }
}
