// Stand-in for Silverlight's System.Windows.Media.Brush (Windows Phone); nothing is painted.
namespace System.Windows.Media
{
    public class Brush : DependencyObject
    {
        public double Opacity { get; set; } = 1;
    }
}
