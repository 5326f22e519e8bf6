// Stand-in for Silverlight's System.Windows.Controls.ContentControl (Windows Phone).
namespace System.Windows.Controls
{
    public class ContentControl : Control
    {
        public object Content { get; set; }
    }
}
