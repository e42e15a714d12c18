/*
 * The shell page swaps its detail area for a new NavigationPage matching the menu entry picked in
 * the master list. It then closes the menu and clears the selection.
 */
using Aplicativo.AreaRanking;
using Aplicativo.Inscricao;
using Plugin.SecureStorage;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Aplicativo
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MainPage : MasterDetailPage
	{
		public MainPage()
		{
			InitializeComponent();
			MasterPage.ListView.ItemSelected += ListView_ItemSelected;
		}

		void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			var item = e.SelectedItem as MainPageMenuItem;

			// Clearing SelectedItem at the end of this handler raises the event again with a null
			// item, which this check ignores.
			if (item == null)
				return;

			switch (item.Id)
			{
				case 0:
					Detail = new NavigationPage(new MainPageDetail());
					break;
				case 1:
					Detail = new NavigationPage(new EventosAoVivo());
					break;
				case 2:
					Detail = new NavigationPage(new ProximoEvento.ListaProximoEventos());
					break;
				case 3:
					Detail = new NavigationPage(new Resultados());
					break;
				case 4:
					Detail = new NavigationPage(new ListaRanking());
					break;
				case 5:
					// A stored "ID" key decides whether the registered-events list or the login
					// page opens.
					if (CrossSecureStorage.Current.HasKey("ID"))
						Detail = new NavigationPage(new EventosCadastrados());
					else
						Detail = new NavigationPage(new Login());
					break;
				case 6:
					Detail = new NavigationPage(new Aplicativo.FaleConosco());
					break;
				case 7:
					Detail = new NavigationPage(new Rankings());
					break;
			}

			// Ids without a case still close the menu.
			IsPresented = false;
			// Clearing the selection lets the same entry be tapped again.
			MasterPage.ListView.SelectedItem = null;
		}
	}
}
