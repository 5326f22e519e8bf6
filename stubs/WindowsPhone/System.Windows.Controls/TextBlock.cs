// Stand-in for Silverlight's System.Windows.Controls.TextBlock (Windows Phone); nothing is drawn.
namespace System.Windows.Controls
{
    public sealed class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }
}
