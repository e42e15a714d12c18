using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Aplicativo.Controles
{
    /// <summary>
    /// Image of the app's resources by file name: Android finds it without the extension, the
    /// other platforms by its .png file.
    /// </summary>
    public class PlatformImageExtension : IMarkupExtension<ImageSource>
    {
        public string SourceImage { get; set; }

        public ImageSource ProvideValue(IServiceProvider serviceProvider)
        {
            return ImageSource.FromFile(Device.RuntimePlatform == Device.Android ? SourceImage : SourceImage + ".png");
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }
}
