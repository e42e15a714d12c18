/*
 * Subclasses Editor without adding any members, so it behaves exactly like the base editor.
 */
using Xamarin.Forms;

namespace Aplicativo.Controles
{
    public class EditorSemBordas : Editor
    {
        public EditorSemBordas()
        {
        }
    }
}
