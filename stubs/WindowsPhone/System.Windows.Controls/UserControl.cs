// Stand-in for Silverlight's System.Windows.Controls.UserControl (Windows Phone).
namespace System.Windows.Controls
{
    public class UserControl : Control
    {
        public UIElement Content { get; set; }
    }
}
