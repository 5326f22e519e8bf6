// Stand-in for Silverlight's System.Windows.HorizontalAlignment (Windows Phone).
namespace System.Windows
{
    public enum HorizontalAlignment
    {
        Left,
        Center,
        Right,
        Stretch
    }
}
