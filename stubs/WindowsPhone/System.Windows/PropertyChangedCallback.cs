// Stand-in for Silverlight's System.Windows.PropertyChangedCallback (Windows Phone).
namespace System.Windows
{
    public delegate void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e);
}
