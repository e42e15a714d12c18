/*
 * Turns an Image into a tappable button. The constructor adds a tap recognizer whose command
 * shrinks and restores the image, then runs the bindable Command with CommandParameter and raises
 * ItemTapped. Both Command and CommandParameter are bindable properties, so a page can bind them
 * from XAML.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;

namespace Aplicativo.Controles
{
    public class ImageButton : Image
    {
        public ImageButton()
        {
            Initialize();
        }

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(
              propertyName: "Command",
              returnType: typeof(System.Windows.Input.ICommand),
              declaringType: typeof(ImageButton),
              defaultValue: default(System.Windows.Input.ICommand));

        public System.Windows.Input.ICommand Command
        {
            get { return (System.Windows.Input.ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(
              propertyName: "CommandParameter",
              returnType: typeof(object),
              declaringType: typeof(ImageButton),
              defaultValue: default(object));

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        /// <summary>
        /// Starts with an empty delegate, so raising the event with no subscribers does not throw.
        /// </summary>
        public event EventHandler ItemTapped = delegate { };

        /// <summary>
        /// Each read builds a new Command; Initialize reads it once per recognizer.
        /// </summary>
        private System.Windows.Input.ICommand TransitionCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // Sets the scale origin just off centre (0.5 would be exact centre).
                    AnchorX = 0.48;
                    AnchorY = 0.48;

                    // Shrinks to 80% over 50 ms, pauses 100 ms, then grows back over 50 ms, so the
                    // action starts about 200 ms after the tap.
                    await this.ScaleTo(0.8, 50, Easing.Linear);
                    await Task.Delay(100);
                    await this.ScaleTo(1, 50, Easing.Linear);

                    // A null Command is skipped, but ItemTapped still fires.
                    Command?.Execute(CommandParameter);
                    ItemTapped(this, EventArgs.Empty);
                });
            }
        }

        /// <summary>
        /// Each call adds another recognizer, so calling it again would run the animation and
        /// command twice per tap.
        /// </summary>
        public void Initialize()
        {
            GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = TransitionCommand
            });
        }
    }
}
