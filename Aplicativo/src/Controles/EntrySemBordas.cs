/*
 * Subclasses Entry without adding members; MascaraTelefone attaches only to this type.
 */
using Xamarin.Forms;

namespace Aplicativo.Controles
{
    public class EntrySemBordas : Entry
    {
        public EntrySemBordas()
        {
        }
    }
}
