// Stand-in for Silverlight's System.Windows.Controls.Grid (Windows Phone); children are kept, not laid out.
namespace System.Windows.Controls
{
    public class Grid : Panel
    {
    }
}
