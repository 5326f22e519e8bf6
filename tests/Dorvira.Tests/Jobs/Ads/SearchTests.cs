/*
 * Checks search from the panorama. Suggestions are fetched only for two or more characters, after
 * a pause, and show the server's first five. A search by a suggestion lists only ads with that
 * title under the all-ads title, and a search with no matches empties the list.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Dorvira.AppServices;
using Dorvira.AppServices.ViewModels.Pages;
using Dorvira.AppServices.ViewModels.Pages.MainPanorama;
using Dorvira.DomainLogic;
using Dorvira.Localization;
using Dorvira.Tests.DataProvider;
using Xunit;

namespace Dorvira.Tests.Jobs.Ads
{
    public class SearchTests : JobTestBase
    {
        public SearchTests(DorviraApiFixture api) : base(api)
        {
        }

        [Fact]
        public async Task Suggestions_come_after_the_pause_and_a_search_narrows_the_list_or_empties_it()
        {
            // A null second id launches without a city, and the search list has no items until a
            // query is run.
            var host = LaunchIn("78", null);
            host.WaitForPage<MainPanoramaViewModel>(vm => vm.IsLoaded).GoToSearch();
            var list = host.WaitForPage<AdsListPageViewModel>(vm => true);
            Assert.Equal(UIStrings.AdsListPage_AdsSearchTitle, list.Title);
            Assert.Null(list.DataLoader.Items);

            // The page's search bar, as AdsListPage.OnNavigatedTo builds it.
            var suggestions = new AdsSearchProvider(IoC.Get<IDorviraDataProvider>(), null).TelerikInstance;
            suggestions.InputString = "К";
            // A single character brings no suggestions even after 800 ms.
            Thread.Sleep(800);
            Assert.Null(suggestions.Suggestions);
            suggestions.InputString = "кв";
            // Right after the second character there are still none, since they come after a
            // pause.
            Assert.Null(suggestions.Suggestions);
            // Polls for up to 60 × 50 ms, that is three seconds, for the suggestions to appear.
            for (var i = 0; i < 60 && suggestions.Suggestions == null; i++)
                Thread.Sleep(50);
            // The shown suggestions are the server's first five for the same input, in the same
            // order.
            var expected = (await Api.DataProvider.GetSuggest("кв")).Result.Take(5);
            Assert.Equal(expected, suggestions.Suggestions.Cast<string>());

            list.SearchQuery = expected.First();
            list.Search();
            await list.DataLoader.LoadDataAsync();

            Assert.Equal(UIStrings.AdsListPage_AllAdsTitle, list.Title);
            Assert.NotEmpty(list.DataLoader.Items);
            // Each listed ad's title equals the chosen suggestion in capitals.
            Assert.All(list.DataLoader.Items, ad => Assert.Equal(expected.First().ToUpper(), ad.Title));
            Assert.True(list.CanSave);

            list.SearchQuery = "вертолёт";
            list.Search();
            await list.DataLoader.LoadDataAsync();
            // A query with no matches leaves an empty list with nothing more to load.
            Assert.Empty(list.DataLoader.Items);
            Assert.False(list.DataLoader.CanLoadMore);
        }
    }
}
