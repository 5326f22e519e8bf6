// Stand-in for Silverlight's System.Windows.UIElement (Windows Phone); nothing is drawn.
namespace System.Windows
{
    public class UIElement : DependencyObject
    {
        public Visibility Visibility { get; set; }

        public double Opacity { get; set; } = 1;

        public void UpdateLayout()
        {
        }
    }
}
