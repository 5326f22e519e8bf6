// Stand-in for Silverlight's System.Windows.Visibility (Windows Phone).
namespace System.Windows
{
    public enum Visibility
    {
        Visible,
        Collapsed
    }
}
