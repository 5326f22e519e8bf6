// Stand-in for Caliburn.Micro 1.x (phone) NavigationExtensions: starts a page URI for a view model.
namespace Caliburn.Micro
{
    public static class NavigationExtensions
    {
        public static UriBuilder<TViewModel> UriFor<TViewModel>(this INavigationService navigationService)
        {
            return new UriBuilder<TViewModel>(navigationService);
        }
    }
}
