/*
 * Edits one horse in a Xamarin.Forms page and saves it through a web API. Each of the three
 * constructors picks the bound object: a fresh CavaloVM for a new horse, the horse of an
 * InscricaoVM with owner, breed and sex locked, or a CavaloVM passed in. The novoCadastro flag
 * picks the save path: btnAvancar validates with VerificarCampos, copies date, sex and status in
 * PreencherDados, then posts to Cavalo/Incluir or Cavalo/Alterar. Two tap gestures on images open
 * ListaRacas to search a breed or clear the breed, and ControleCamposRaca switches which of the
 * two is shown.
 */
using Aplicativo.ConfiguracaoAPI;
using Dominio.ObjetosValor;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ViewModels;
using Dominio.Entidades.GerenciamentoProva;

namespace Aplicativo.Inscricao
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DadosCavalo : ContentPage
    {
        /// <summary>
        /// Set by the parameterless constructor and by the CavaloVM constructor; stays null when
        /// the page opens from a registration.
        /// </summary>
        private CavaloVM cavalo;
        /// <summary>
        /// Set only by the registration constructor; btnAvancar treats null as a horse opened on
        /// its own.
        /// </summary>
        private InscricaoVM inscricaoVM;
        /// <summary>
        /// True only after the parameterless constructor; the other two leave it false, so saving
        /// goes through AlterarCavalo.
        /// </summary>
        private bool novoCadastro;

        public DadosCavalo()
        {
            InitializeComponent();
            this.Title = "CAVALO";

            this.cavalo = new CavaloVM();
            this.novoCadastro = true;

            // The picker lists the enum values in Enum.GetValues order, and PreencherDados casts
            // SelectedIndex straight back to SexoAnimal.
            pckSexo.ItemsSource = Enum.GetValues(typeof(SexoAnimal));
            // The two-way bindings in the XAML write name, registration, owner and city into this
            // object.
            this.BindingContext = this.cavalo;

            var gesturePesquisarRaca = new TapGestureRecognizer();
            gesturePesquisarRaca.Tapped += async (s, e) =>
            {                
                // Passes the same CavaloVM that is the binding context, so the list page works on
                // this page's object.
                await Navigation.PushAsync(new ListaRacas(cavalo));
            };
            imgPesquisarRaca.GestureRecognizers.Add(gesturePesquisarRaca);

            var gestureExcluirRaca = new TapGestureRecognizer();
            gestureExcluirRaca.Tapped += (s_, e_) =>
            {
                // Clears only the breed of the horse shown here; the other fields keep their data.
                ((CavaloVM)this.BindingContext).Raca = new Raca();
                this.txtRaca.Text = "";
                // After the clear, the breed controls are reset from the bound horse's ID.
                this.ControleCamposRaca();
            };                                      
            imgExcluirRaca.GestureRecognizers.Add(gestureExcluirRaca);
        }
        public DadosCavalo(InscricaoVM _inscricaovm)
        {
            InitializeComponent();
            this.Title = "CAVALO";

            this.inscricaoVM = _inscricaovm;
            this.novoCadastro = false;

            pckSexo.ItemsSource = Enum.GetValues(typeof(SexoAnimal));

            // Binding the registration's own horse means every edit also changes the InscricaoVM
            // later passed to DadosCategorias.
            this.BindingContext = this.inscricaoVM.Cavalo;

            // A null birth date shows today; PreencherDados then saves today's date unless the
            // user changes it.
            if (inscricaoVM.Cavalo.DataNascimento.HasValue)
            {
                this.txtDataNascimento.Date = inscricaoVM.Cavalo.DataNascimento.Value;
            }
            else
            {
                this.txtDataNascimento.Date = DateTime.Now;
            }

            var gesturePesquisarRaca = new TapGestureRecognizer();
            gesturePesquisarRaca.Tapped += async (s, e) =>
            {                
                // The registration's horse, which is the one bound here.
                await Navigation.PushAsync(new ListaRacas(inscricaoVM.Cavalo));
            };
            imgPesquisarRaca.GestureRecognizers.Add(gesturePesquisarRaca);

            var gestureExcluirRaca = new TapGestureRecognizer();
            gestureExcluirRaca.Tapped += (s_, e_) =>
            {
                ((CavaloVM)this.BindingContext).Raca = new Raca();
                this.txtRaca.Text = "";
                this.ControleCamposRaca();
            };
            imgExcluirRaca.GestureRecognizers.Add(gestureExcluirRaca);

            // Runs after binding so the locked fields still show the registration's values.
            this.BloquearCampos();
        }

        public DadosCavalo(CavaloVM _cavalo)
        {
            InitializeComponent();
            this.Title = "CAVALO";

            // novoCadastro is not assigned here and keeps its default false, so btnAvancar updates
            // this horse and then pops back, since inscricaoVM is null.
            cavalo = _cavalo;

            pckSexo.ItemsSource = Enum.GetValues(typeof(SexoAnimal));

            this.BindingContext = cavalo;

            if (cavalo.DataNascimento.HasValue)
            {
                this.txtDataNascimento.Date = cavalo.DataNascimento.Value;
            }
            else
            {
                this.txtDataNascimento.Date = DateTime.Now;
            }

            var gesturePesquisarRaca = new TapGestureRecognizer();
            gesturePesquisarRaca.Tapped += async (s, e) =>
            {
                await Navigation.PushAsync(new ListaRacas(_cavalo));
            };
            imgPesquisarRaca.GestureRecognizers.Add(gesturePesquisarRaca);

            var gestureExcluirRaca = new TapGestureRecognizer();
            gestureExcluirRaca.Tapped += (s_, e_) =>
            {
                ((CavaloVM)this.BindingContext).Raca = new Raca();
                this.txtRaca.Text = "";
                this.ControleCamposRaca();
            };
            imgExcluirRaca.GestureRecognizers.Add(gestureExcluirRaca);

        }

        /// <summary>
        /// Decides on the bound horse's ID, not the breed's: ID 0 gives a white, editable breed
        /// entry with the search icon; any other ID greys it out and shows only the clear icon.
        /// </summary>
        protected void ControleCamposRaca()
        {
            if (((CavaloVM)this.BindingContext).ID == 0)
            {
                this.frmRaca.BackgroundColor        =   Color.White;
                this.txtRaca.IsEnabled              =   true;
                this.imgExcluirRaca.IsVisible       =   false;
                this.imgPesquisarRaca.IsVisible     =   true;
            }
            else
            {
                this.frmRaca.BackgroundColor        =   Color.FromHex("#cacaca");
                this.txtRaca.IsEnabled              =   false;
                this.imgExcluirRaca.IsVisible       =   true;
                this.imgPesquisarRaca.IsVisible     =   false;
            }
        }
        


        /// <summary>
        /// Runs VerificarCampos, then PreencherDados, then the API call, and navigates only when
        /// all three succeed; each failing step shows its own alert.
        /// </summary>
        public async void btnAvancar(object sender, EventArgs e)
        {
            if (await VerificarCampos())
            {
                if (novoCadastro)
                {
                    // Only reached from the parameterless constructor, so this.cavalo is set.
                    if (PreencherDados(this.cavalo))
                    {
                        if (await InserirCavalo(this.cavalo))
                        {
                            // After an insert the page pops back instead of moving on.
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
                    // With no registration the horse from the CavaloVM constructor is used.
                    if (PreencherDados(this.inscricaoVM?.Cavalo ?? this.cavalo))
                    {
                        if (await AlterarCavalo(this.inscricaoVM?.Cavalo ?? this.cavalo))
                        {
                            // Existing registration: continues to category choice with the same
                            // InscricaoVM after a successful update. A horse opened from the list
                            // goes back to it.
                            if (this.inscricaoVM == null)
                                await Navigation.PopAsync();
                            else
                                await Navigation.PushAsync(new DadosCategorias(this.inscricaoVM));
                        }
                    }
                    else
                    {
                        await DisplayAlert("Aviso", "Erro ao alterar cavalo", "OK");
                    }
                }

            }
        }


        /// <summary>
        /// Copies only the fields with no two-way text binding (date, sex) onto the view model and
        /// marks it active. Name, registration, owner and city already arrive through bindings.
        /// </summary>
        public bool PreencherDados(CavaloVM _cavalovm)
        {
            // Any exception from the assignments becomes false, which btnAvancar shows as an error
            // alert.
            try
            {
                _cavalovm.DataNascimento    = this.txtDataNascimento.Date;
                _cavalovm.Situacao          = Situacao.Ativo;
                // No selection gives index -1, which the cast turns into an undefined SexoAnimal
                // value without throwing.
                _cavalovm.SexoAnimal        = (SexoAnimal) this.pckSexo.SelectedIndex;
            }
            catch
            {
                return false;
            }

            return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        public async Task<bool> InserirCavalo(CavaloVM cavaloVM)
        {
            // The busy indicator runs while the request and its alert are awaited; the finally
            // block hides it on every path.
            acIndicador.IsVisible = true;
            acIndicador.IsRunning = true;

            bool resultado = false;

            try
            {
                // A new HttpClient is made on each call; the Accept header asks for JSON.
                var httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                // Newtonsoft serializes the whole view model, nested Raca included, as the request
                // body.
                var content = new StringContent(JsonConvert.SerializeObject(cavaloVM), Encoding.UTF8, "application/json");

                try
                {
                    // BaseURL is a format string, and the route fills its first placeholder.
                    var uri = string.Format(ConexaoAPI.BaseURL, "Cavalo/Incluir");

                    var response = await httpClient.PostAsync(uri, content);

                    if (response.IsSuccessStatusCode)
                    {
                        await DisplayAlert("Aviso", "Cavalo incluido com sucesso!", "OK");
                        resultado = true;
                    }

                    // Only 400 Bad Request gets its own alert. Other non-success codes return false
                    // with no alert.
                    if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
                    {
                        await DisplayAlert("Aviso", "Não foi possível cadastrar o competidor!", "OK");
                    }

                }
                catch (Exception)
                {
                    // Network failures and other exceptions from PostAsync end here with an alert,
                    // and the method returns false.
                    await DisplayAlert("Aviso", "Erro ao cadastrar o competidor!", "OK");
                }

            }
            finally
            {
                acIndicador.IsRunning = false;
                acIndicador.IsVisible = false;
            }

            // Returns the flag, true only when the status code was a success.
            return await Task.FromResult(resultado);
        }

        /// <summary>
        /// Follows the same steps as InserirCavalo with the Cavalo/Alterar route and its own
        /// messages; only 400 gets a separate alert.
        /// </summary>
        public async Task<bool> AlterarCavalo(CavaloVM cavaloVM)
        {
            acIndicador.IsVisible = true;
            acIndicador.IsRunning = true;

            bool resultado = false;

            try
            {
                var httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                var content = new StringContent(JsonConvert.SerializeObject(cavaloVM), Encoding.UTF8, "application/json");

                try
                {
                    var uri = string.Format(ConexaoAPI.BaseURL, "Cavalo/Alterar");

                    var response = await httpClient.PostAsync(uri, content);

                    if (response.IsSuccessStatusCode)
                    {
                        await DisplayAlert("Aviso", "Cavalo alterado com sucesso!", "OK");
                        resultado = true;
                    }

                    if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
                    {
                        await DisplayAlert("Aviso", "Não foi possível alterar o cavalo!", "OK");
                    }

                }
                catch (Exception)
                {
                    await DisplayAlert("Aviso", "Erro ao alterar o cavalo!", "OK");
                }

            }
            finally
            {
                acIndicador.IsRunning = false;
                acIndicador.IsVisible = false;
            }

            // False unless the update answered with a success status.
            return await Task.FromResult(resultado);
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, so the user sees one alert at a time;
        /// IsNullOrEmpty lets whitespace-only text pass.
        /// </summary>
        public async Task<bool> VerificarCampos()
        {
            if (String.IsNullOrEmpty(txtNome.Text))
            {                
                await DisplayAlert("Aviso", "Preencha o nome!", "OK");
                return false;
            }
            if (String.IsNullOrEmpty(txtNomeCidade.Text))
            {                
                await DisplayAlert("Aviso", "Preencha a cidade!", "OK");
                return false;
            }
            if (String.IsNullOrEmpty(txtNumeroRegistro.Text))
            {                
                await DisplayAlert("Aviso", "Preencha o numero de registro!", "OK");
                return false;
            }
            // The breed is required only for a new horse and is read from this.cavalo, which only
            // the new-horse path sets.
            if (this.novoCadastro)
            {
                if (cavalo.Raca.ID == 0)
                {
                    await DisplayAlert("Aviso", "Informe a Raca!", "OK");
                    return false;
                }
            }


            return true;
        }

        /// <summary>
        /// Called only by the registration constructor: owner, breed frame and sex picker are
        /// greyed and disabled, while name, city, registration and date stay editable.
        /// </summary>
        public void BloquearCampos()
        {
            txtProprietario.IsEnabled = false;
            txtProprietario.BackgroundColor = Color.FromHex("#cacaca");
            frmRaca.IsEnabled = false;
            frmRaca.BackgroundColor = Color.FromHex("#cacaca");
            pckSexo.IsEnabled = false;
            pckSexo.BackgroundColor = Color.FromHex("#cacaca");
        }
      
    }
}
