using Xamarin.Forms;

namespace Aplicativo
{
    /// <summary>
    /// Shows a page of the site inside the app.
    /// </summary>
    public class PaginaWeb : ContentPage
    {
        public PaginaWeb(string titulo, string url)
        {
            Title = titulo;
            Content = new WebView { Source = url };
        }
    }
}
