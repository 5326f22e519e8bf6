// Stand-in for Silverlight's System.Windows.Media.ImageSource (Windows Phone).
namespace System.Windows.Media
{
    public class ImageSource : DependencyObject
    {
    }
}
