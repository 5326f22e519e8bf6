// Stand-in for Silverlight's System.Windows.Controls.Canvas (Windows Phone).
namespace System.Windows.Controls
{
    public class Canvas : Panel
    {
        public static readonly DependencyProperty TopProperty =
            DependencyProperty.RegisterAttached("Top", typeof(double), typeof(Canvas), new PropertyMetadata(0d));

        public static void SetTop(UIElement element, double length)
        {
            element.SetValue(TopProperty, length);
        }

        public static double GetTop(UIElement element)
        {
            return (double)element.GetValue(TopProperty);
        }
    }
}
