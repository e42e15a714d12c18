/*
 * Runs the registration page: one InscricaoVM holds the event passed in, is bound to the page, and
 * is handed by reference to every page pushed from here, so choices made there show up when this
 * page returns. Tap handlers on the search images push a list page once at least three characters
 * are typed. Tap handlers on the remove images clear a selection. An ID of 0 counts as no
 * selection: the field stays editable and shows search. Any other ID locks the field and shows
 * remove. The advance button checks both selections, then opens the first page whose data is still
 * incomplete.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using System.Net.Http;


using ViewModels;
using Dominio;

namespace Aplicativo.Inscricao
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Cadastro : ContentPage
    {
        /// <summary>
        /// This is the only view model instance the page uses. Every pushed page receives this same
        /// object, and the field states are always read back from it.
        /// </summary>
        InscricaoVM inscricaoVM = new InscricaoVM();

        
        public Cadastro(EventoVM _evento)
        {
            InitializeComponent();

            this.Title = "INSCRIÇÃO";

            // The event is stored before the binding context is set, so the bindings see it from
            // their first evaluation.
            inscricaoVM.Evento = _evento;
            

            this.BindingContext = inscricaoVM;

            var tapCompetidor = new TapGestureRecognizer();
            tapCompetidor.Tapped += async (s, e) =>
            {
                // A null entry text is replaced with an empty string so its length can be read.
                if (string.IsNullOrEmpty(txtCompetidor.Text))
                {
                    txtCompetidor.Text = "";
                }

                // "ab" is rejected, while "abc" opens the search.
                if (txtCompetidor.Text.Length < 3)
                {
                    await DisplayAlert("Aviso", "Insira ao menos 3 caracteres para pesquisar!", "OK");
                    return;
                }
                // The list page gets the shared view model; any change it makes to Competidor is
                // picked up by OnAppearing when this page shows again.
                await Navigation.PushAsync(new ListaCompetidores(txtCompetidor.Text, inscricaoVM));
            };

            imgPesquisarCompetidor.GestureRecognizers.Add(tapCompetidor);

            var tapCavalo = new TapGestureRecognizer();
            tapCavalo.Tapped += async (s, e) =>
            {
                // The horse search applies the same null-to-empty step and three-character minimum
                // as the competitor search.
                if (string.IsNullOrEmpty(txtCavalo.Text))
                {
                    txtCavalo.Text = "";
                }

                if (txtCavalo.Text.Length < 3)
                {
                    await DisplayAlert("Aviso", "Insira ao menos 3 caracteres para pesquisar!", "OK");
                    return;
                }
                await Navigation.PushAsync(new ListaCavalos(txtCavalo.Text, inscricaoVM));
            };

            imgPesquisarCavalo.GestureRecognizers.Add(tapCavalo);

            var tapExcluirCompetidor = new TapGestureRecognizer();
            tapExcluirCompetidor.Tapped += (s, e) =>
            {
                // A new CompetidorVM replaces the selection. A tap does not trigger OnAppearing,
                // so the field toggle is run directly here.
                inscricaoVM.Competidor = new CompetidorVM();
                txtCompetidor.Text = "";
                ControleCamposCompetidor();
            };
            imgExcluirCompetidor.GestureRecognizers.Add(tapExcluirCompetidor);

            var tapExcluirCavalo = new TapGestureRecognizer();
            tapExcluirCavalo.Tapped += (s, e) =>
            {
                // This mirrors the competitor removal: the selection is replaced, the text is
                // emptied, and the toggle is rerun at once.
                inscricaoVM.Cavalo = new CavaloVM();
                txtCavalo.Text = "";
                ControleCamposCavalo();
            };
            imgExcluirCavalo.GestureRecognizers.Add(tapExcluirCavalo);


        }

        /// <summary>
        /// This runs on first display and after each return from a pushed page, so the lock state
        /// follows any selection made elsewhere.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();

            ControleCamposCompetidor();
            ControleCamposCavalo();
        }

        protected void ControleCamposCompetidor()
        {
            // A zero ID means nothing is selected, so the field is editable and only the search
            // image is shown.
            if(inscricaoVM.Competidor.ID == 0)
            {
                frmCompetidor.BackgroundColor = Color.White;
                txtCompetidor.IsEnabled = true;
                imgExcluirCompetidor.IsVisible = false;
                imgPesquisarCompetidor.IsVisible = true;
            }
            else
            {
                // The grey background, disabled entry and remove image mark the competitor as
                // chosen.
                frmCompetidor.BackgroundColor = Color.FromHex("#cacaca");
                txtCompetidor.IsEnabled = false;
                imgExcluirCompetidor.IsVisible = true;
                imgPesquisarCompetidor.IsVisible = false;
            }
        }

        protected void ControleCamposCavalo()
        {
            if (inscricaoVM.Cavalo.ID == 0)
            {
                frmCavalo.BackgroundColor = Color.White;
                txtCavalo.IsEnabled = true;
                imgExcluirCavalo.IsVisible = false;
                imgPesquisarCavalo.IsVisible = true;
            }
            else
            {
                frmCavalo.BackgroundColor = Color.FromHex("#cacaca");
                txtCavalo.IsEnabled = false;
                imgExcluirCavalo.IsVisible = true;
                imgPesquisarCavalo.IsVisible = false;
            }
        }

        /// <summary>
        /// The checks run in order, and the first failure stops the handler. A competitor must be
        /// selected before a horse is even checked.
        /// </summary>
        public async void btnAvancar(object sender, EventArgs e)
        {
            if(inscricaoVM.Competidor.ID == 0)
            {
                await DisplayAlert("Aviso", "Selecione o Competidor!", "OK");
                return;
            }
            else if(inscricaoVM.Cavalo.ID == 0)
            {
                await DisplayAlert("Aviso", "Selecione o Cavalo!", "OK");
                return;
            }

            // Competitor completeness is checked before the horse. For example, a competitor with
            // CPF 0 leads to DadosCompetidor even if the horse's registration number is also
            // empty.
            if (string.IsNullOrEmpty(inscricaoVM.Competidor.Nome) || string.IsNullOrEmpty(inscricaoVM.Competidor.Cidade) ||
                string.IsNullOrEmpty(inscricaoVM.Competidor.EMail) || inscricaoVM.Competidor.CPF == 0)
            {
                await Navigation.PushAsync(new DadosCompetidor(inscricaoVM));
            }
            else if(string.IsNullOrEmpty(inscricaoVM.Cavalo.Nome) || string.IsNullOrEmpty(inscricaoVM.Cavalo.NomeCidade) ||
                string.IsNullOrEmpty(inscricaoVM.Cavalo.NumeroRegistro))
            {
                await Navigation.PushAsync(new DadosCavalo(inscricaoVM));
            }
            else
            {
                // This is reached only when both records have every field listed in the checks
                // above.
                await Navigation.PushAsync(new DadosCategorias(inscricaoVM));    
            }
            
        }

    }
}
