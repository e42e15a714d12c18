/*
 * Subclasses Label without adding any members, so it behaves exactly like the base label.
 */
using Xamarin.Forms;

namespace Aplicativo.Controles
{
    public class HtmlLabel : Label
    {
        public HtmlLabel()
        {
            
        }
    }
}
