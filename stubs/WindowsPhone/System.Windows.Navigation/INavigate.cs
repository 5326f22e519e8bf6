// Stand-in for Silverlight's System.Windows.Navigation.INavigate (Windows Phone).
namespace System.Windows.Navigation
{
    public interface INavigate
    {
        bool Navigate(Uri source);
    }
}
