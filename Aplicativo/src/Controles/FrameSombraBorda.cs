/*
 * Subclasses Frame without adding any members, so it behaves exactly like the base frame.
 */
using Xamarin.Forms;

namespace Aplicativo.Controles
{
    public class FrameSombraBorda: Frame
    {
        public FrameSombraBorda()
        {
        }
    }
}
