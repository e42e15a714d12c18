/*
 * Picker with an extra bindable string Image property, which defaults to an empty string. The
 * picker itself never reads this property.
 */
using Xamarin.Forms;

namespace Aplicativo.Controles
{
    public class PickerArrow : Picker
    {

        /// <summary>
        /// Registered through nameof, so the property name matches its CLR wrapper.
        /// </summary>
        public static readonly BindableProperty ImageProperty = BindableProperty.Create(nameof(Image), typeof(string), typeof(PickerArrow), string.Empty);

        public string Image
        {
            get
            {
                return (string)GetValue(PickerArrow.ImageProperty);
            }
            set
            {
                SetValue(PickerArrow.ImageProperty, value);
            }
        }
    }
}
