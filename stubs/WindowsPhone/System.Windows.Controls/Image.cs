// Stand-in for Silverlight's System.Windows.Controls.Image (Windows Phone); nothing is drawn.
using System.Windows.Media;

namespace System.Windows.Controls
{
    public sealed class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
    }
}
