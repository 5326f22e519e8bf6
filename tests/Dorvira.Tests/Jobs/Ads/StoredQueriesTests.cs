/*
 * Follows a saved search from saving to deletion. A category search is saved, then listed on the
 * stored queries page with its title and summary. It is pinned to start and opened both from the
 * page and from its tile, and each time it must list the same ads as the original search. Finally
 * the query and its tile are deleted and the app returns to the panorama.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Dorvira.AppServices.ViewModels.Pages;
using Dorvira.AppServices.ViewModels.Pages.MainPanorama;
using Dorvira.Tests.DataProvider;
using Microsoft.Phone.Shell;
using Xunit;

namespace Dorvira.Tests.Jobs.Ads
{
    public class StoredQueriesTests : JobTestBase
    {
        public StoredQueriesTests(DorviraApiFixture api) : base(api)
        {
        }

        [Fact]
        public async Task A_saved_search_is_listed_with_its_summary_opened_pinned_opened_from_its_tile_and_deleted()
        {
            // A null second id launches without a city, so the query's description names the whole
            // region.
            var host = LaunchIn("50", null);
            var list = await OpenCategoryList(host, "2");
            list.SearchQuery = "квартира";
            list.Search();
            await list.DataLoader.LoadDataAsync();
            var found = list.DataLoader.Items.Select(a => a.Id).ToList();
            list.Save();
            // Once saved, the same search can't be saved again.
            Assert.False(list.CanSave);

            // Back on the panorama, the dashboard opens the page by its address.
            host.RootFrame.GoBack();
            host.RootFrame.Navigate(new Uri("/Views/Pages/StoredQueriesPage.xaml", UriKind.Relative));
            var page = host.WaitForPage<StoredQueriesPageViewModel>(vm => true);
            var query = page.GetStoredQueries().Single();
            Assert.Equal("квартира", query.Title);
            // The title is the search text, and the description joins the category and region
            // names with a comma.
            Assert.Equal("Недвижимость, Московская область", query.Description);

            page.PinToStart(query);
            // An already pinned query can't get a second tile.
            Assert.False(page.CanCreateTile(query));
            // The tile is found by the query id in its navigation address.
            var tile = ShellTile.ActiveTiles.Single(t => t.NavigationUri.OriginalString.Contains(query.Id));

            page.OnItemClick(query);
            // Waits for a list instance other than the one saved from, so this is a new page built
            // from the stored query.
            var opened = host.WaitForPage<AdsListPageViewModel>(vm => vm != list);
            await opened.DataLoader.LoadDataAsync();
            Assert.Equal(found, opened.DataLoader.Items.Select(a => a.Id));

            // Navigating by the tile's address, as a start tile would, rebuilds the same search.
            host.RootFrame.Navigate(tile.NavigationUri);
            var fromTile = host.WaitForPage<AdsListPageViewModel>(vm => vm != opened);
            await fromTile.DataLoader.LoadDataAsync();
            Assert.Equal("НЕДВИЖИМОСТЬ", fromTile.Title);
            Assert.Equal(found, fromTile.DataLoader.Items.Select(a => a.Id));

            // Two steps back leave the tile's list and the opened list and return to the stored
            // queries page.
            host.RootFrame.GoBack();
            host.RootFrame.GoBack();
            page.Delete(query);
            // The query and its tile are removed by separate calls.
            page.DeleteTile(query);
            Assert.Empty(page.GetStoredQueries());
            Assert.DoesNotContain(ShellTile.ActiveTiles, t => t.NavigationUri.OriginalString.Contains(query.Id));
            // With no stored query left, the app is expected to return to the panorama.
            host.WaitForPage<MainPanoramaViewModel>(vm => true);
        }
    }
}
