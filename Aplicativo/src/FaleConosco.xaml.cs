/*
 * A contact form page that checks for a network connection, validates the name, email and message
 * fields into a Contato, and then posts it as JSON to the API. The page is popped only when the
 * post succeeds. CarregarCampos must run before NovoContato, because it fills the shared contato
 * field that NovoContato serializes.
 */
using Aplicativo.ConfiguracaoAPI;
using Dominio.Entidades;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Aplicativo
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FaleConosco : ContentPage
	{
		/// <summary>
		/// Filled by CarregarCampos and serialized by NovoContato; it stays null until a validation
		/// pass succeeds.
		/// </summary>
		Contato contato;

		public FaleConosco()
		{
			InitializeComponent();

			Title = "FALE CONOSCO";
		}

		/// <summary>
		/// Any failure leaves the user on the form with an alert, so they can edit and retry.
		/// </summary>
		async void OnEnviar(object sender, EventArgs e)
		{
			if (CrossConnectivity.Current.IsConnected)
			{
				var Preenchido = await CarregarCampos();

				if (Preenchido)
				{
					if (await NovoContato())
						await Navigation.PopAsync();
				}
			}
			else
			{
				await DisplayAlert("Aviso", "Sem conexão!", "OK");
			}
		}

		/// <summary>
		/// Stops at the first empty field, so the user sees only one alert per attempt.
		/// Whitespace-only text counts as filled.
		/// </summary>
		public async Task<bool> CarregarCampos()
		{
			if (string.IsNullOrEmpty(txtNome.Text))
			{
				await DisplayAlert("Aviso", "Informe seu nome!", "OK");
				return false;
			}

			if (string.IsNullOrEmpty(txtEmail.Text))
			{
				await DisplayAlert("Aviso", "Informe seu email!", "OK");
				return false;
			}

			if (string.IsNullOrEmpty(txtMensagem.Text))
			{
				await DisplayAlert("Aviso", "Informe a mensagem!", "OK");
				return false;
			}

			try
			{
				contato = new Contato();
				contato.Nome = txtNome.Text;
				contato.EMail = txtEmail.Text;
				contato.Mensagem = txtMensagem.Text;

				return true;
			}
			catch
			{
				await DisplayAlert("Aviso", "Não foi possivel enviar o email!", "OK");

				return false;
			}
		}

		/// <summary>
		/// Returns true only for a success status. The finally block hides the busy indicator even
		/// if an exception escapes.
		/// </summary>
		public async Task<bool> NovoContato()
		{
			acIndicador.IsVisible = true;
			acIndicador.IsRunning = true;

			bool resultado = false;

			try
			{
                // BaseURL is a format string whose {0} placeholder receives the endpoint path.
                string url = string.Format(ConexaoAPI.BaseURL, "Contato/Novocontato");
                var client = new HttpClient();
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                StringContent content = new StringContent(JsonConvert.SerializeObject(contato), Encoding.UTF8, "application/json");

				try
				{
					var response = await client.PostAsync(url, content);

					if (response.IsSuccessStatusCode)
					{
						await DisplayAlert("Aviso", "Mensagem enviada com sucesso!", "OK");

						txtNome.Text = "";
						txtEmail.Text = "";
						txtMensagem.Text = "";

						resultado = true;
					}

					// Failure statuses other than 400 show no alert and return false.
					if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
					{
						await DisplayAlert("Aviso", "Não foi possivel enviar a mensagem!", "OK");
					}
				}
				catch (Exception)
				{
					await DisplayAlert("Aviso", "Erro ao enviar a mensagem!", "OK");
				}

			}
			finally
			{
				acIndicador.IsRunning = false;
				acIndicador.IsVisible = false;
			}

			return resultado;
		}
	}
}
