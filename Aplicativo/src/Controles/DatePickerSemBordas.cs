/*
 * Subclasses DatePicker without adding any members, so it behaves exactly like the base picker.
 */
using Xamarin.Forms;

namespace Aplicativo.Controles
{
    public class DatePickerSemBordas : DatePicker
    {
        public DatePickerSemBordas()
        {
        }
    }
}
