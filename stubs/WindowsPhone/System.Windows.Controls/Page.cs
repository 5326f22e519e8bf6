// Stand-in for Silverlight's System.Windows.Controls.Page (Windows Phone).
namespace System.Windows.Controls
{
    public class Page : UserControl
    {
    }
}
