using System.ComponentModel;
using Microsoft.Phone.Controls;

namespace Dorvira.App.Controls.AppBarBind
{
    /// <summary>
    /// Starts the fluent binding of a page's application bar, declared in its XAML, to the page's
    /// view model (its DataContext).
    /// </summary>
    public static class AppBar
    {
        public static IFluentAppBar<T> Setup<T>(PhoneApplicationPage page) where T : INotifyPropertyChanged
        {
            return new FluentAppBar<T>(page.ApplicationBar, (T) page.DataContext);
        }
    }
}
