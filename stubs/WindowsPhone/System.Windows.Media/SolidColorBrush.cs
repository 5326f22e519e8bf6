// Stand-in for Silverlight's System.Windows.Media.SolidColorBrush (Windows Phone).
namespace System.Windows.Media
{
    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }
}
