/*
 * Pins an ad's details and a saved search to Start and follows each tile's NavigationUri back into
 * the app. The ad's tile must open a new details page for the same id, whose pin command is then
 * off. The search's tile must open the list with its query. Deleting the saved query and then its
 * tile must leave no tiles. The base constructor deletes every tile before each test, so Single
 * and Empty see only the tiles made here.
 */
using System;
using System.Linq;
using Dorvira.AppServices.ViewModels.Pages;
using Dorvira.AppServices.ViewModels.Pages.AdDetails;
using Dorvira.Tests.DataProvider;
using Microsoft.Phone.Shell;
using Xunit;

namespace Dorvira.Tests.Jobs.Background
{
    public class LiveTileTests : JobTestBase
    {
        public LiveTileTests(DorviraApiFixture api) : base(api)
        {
        }

        [Fact]
        public void A_pinned_ad_is_found_by_its_uri_and_opens_its_details()
        {
            var host = LaunchIn("50", "5001");
            host.WaitForPage<object>(vm => true);
            host.RootFrame.Navigate(new Uri("/Views/Pages/AdDetails/AdDetailsPivot.xaml?Id=1005", UriKind.Relative));
            var details = host.WaitForPage<AdDetailsPivotViewModel>(vm => vm.IsLoaded);
            details.PinToStart();
            // The predicate ignores the view model; it only keeps waiting until the tile list is
            // non-empty.
            host.WaitForPage<AdDetailsPivotViewModel>(vm => ShellTile.ActiveTiles.Any());

            host.RootFrame.Navigate(ShellTile.ActiveTiles.Single().NavigationUri);

            // Excluding the page pinned from makes the wait end only on the page the tile opened.
            var opened = host.WaitForPage<AdDetailsPivotViewModel>(vm => vm != details && vm.IsLoaded);
            Assert.Equal("1005", opened.Id);
            // A tile for this ad exists now, so it can't be pinned twice.
            Assert.False(opened.CanPinToStart);
        }

        [Fact]
        public void A_pinned_search_opens_its_ads_and_goes_with_its_saved_search()
        {
            var host = LaunchIn("50", "5001");
            host.WaitForPage<object>(vm => true);
            host.RootFrame.Navigate(new Uri("/Views/Pages/AdsListPage.xaml?SearchQuery=Toyota", UriKind.Relative));
            var list = host.WaitForPage<AdsListPageViewModel>(vm => vm.IsActive);
            list.DataLoader.LoadDataAsync().Wait();
            list.Save();
            host.RootFrame.Navigate(new Uri("/Views/Pages/StoredQueriesPage.xaml", UriKind.Relative));
            var queries = host.WaitForPage<StoredQueriesPageViewModel>(vm => vm.IsActive);
            var query = queries.GetStoredQueries().Single();
            queries.PinToStart(query);
            // The query has a tile now, so creating another is off.
            Assert.False(queries.CanCreateTile(query));

            host.RootFrame.Navigate(ShellTile.ActiveTiles.Single().NavigationUri);
            Assert.Equal("Toyota", host.WaitForPage<AdsListPageViewModel>(vm => vm.IsActive).SearchQuery);

            // Goes back to the queries page first; deleting the query and then its tile removes
            // the only tile.
            host.RootFrame.GoBack();
            queries.Delete(query);
            queries.DeleteTile(query);
            Assert.Empty(ShellTile.ActiveTiles);
        }
    }
}
