// Stand-in for Silverlight's System.Windows.Controls.Control (Windows Phone).
using System.Windows.Media;

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
        public Brush Foreground { get; set; }
    }
}
