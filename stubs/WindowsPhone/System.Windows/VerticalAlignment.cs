// Stand-in for Silverlight's System.Windows.VerticalAlignment (Windows Phone).
namespace System.Windows
{
    public enum VerticalAlignment
    {
        Top,
        Center,
        Bottom,
        Stretch
    }
}
