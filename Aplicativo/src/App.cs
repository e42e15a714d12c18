/*
 * Starts the app with MainPage as its root page.
 */
using Xamarin.Forms;

namespace Aplicativo
{
    public class App : Application
    {
        public App()
        {
            MainPage = new MainPage();
        }
    }
}
