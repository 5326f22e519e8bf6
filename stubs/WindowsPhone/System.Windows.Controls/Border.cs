// Stand-in for Silverlight's System.Windows.Controls.Border (Windows Phone); nothing is drawn.
namespace System.Windows.Controls
{
    public sealed class Border : FrameworkElement
    {
        public UIElement Child { get; set; }
    }
}
