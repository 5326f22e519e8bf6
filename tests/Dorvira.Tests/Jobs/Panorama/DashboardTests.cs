/*
 * Tests the dashboard panel of the main panorama against ad lists written to local storage before
 * launch. Store fills a named storage with ad IDs. Open launches the app, selects panorama index 2
 * and waits for a reload. The assertions then read tiles and shortcut flags from
 * DashboardViewModel.
 */
using System.Linq;
using Dorvira.AppServices.Impl;
using Dorvira.AppServices.Tombstoning.DTO;
using Dorvira.AppServices.ViewModels.Pages.MainPanorama;
using Dorvira.DomainEntities;
using Dorvira.Tests.DataProvider;
using Xunit;
using Ad = Dorvira.AppServices.Tombstoning.DTO.Ad;

namespace Dorvira.Tests.Jobs.Panorama
{
    public class DashboardTests : JobTestBase
    {
        public DashboardTests(DorviraApiFixture api) : base(api)
        {
        }

        [Fact]
        public void The_dashboard_shows_tiles_of_the_users_first_two_ads_and_the_shortcuts_to_what_is_stored()
        {
            Store("Favorites", "1003");
            Store("My", "1009", "1000", "1001");

            var dashboard = Open().DashboardViewModel;

            // Of 1009, 1000 and 1001 stored in that order, the tiles are 1001 then 1000: the last
            // two added, newest first.
            Assert.Equal(new[] { "1001", "1000" }, dashboard.Ads.Select(t => t.Id));
            Assert.Equal(AdStatus.Active, dashboard.Ads.First().Status);
            Assert.True(dashboard.CanGoToFavorites);
            Assert.True(dashboard.CanGoToMyAds);
            // Nothing was stored under a query list, so that shortcut stays off.
            Assert.False(dashboard.CanGoToStoredQueries);
        }

        /// <summary>
        /// Own ads the server no longer has give no tile; none of them found, no tiles at all.
        /// </summary>
        [Theory]
        [InlineData(new[] { "1009", "404404" }, new[] { "1009" })]
        [InlineData(new[] { "404404" }, new string[0])]
        public void Ads_the_server_does_not_have_give_no_tiles(string[] stored, string[] tiles)
        {
            // With 1009 and 404404 stored, 404404 is unknown to the server, so only 1009 gets a
            // tile.
            Store("My", stored);

            var dashboard = Open().DashboardViewModel;

            Assert.Equal(tiles, dashboard.Ads.Select(t => t.Id));
        }

        private MainPanoramaViewModel Open()
        {
            var panorama = LaunchIn("50", "5001").WaitForPage<MainPanoramaViewModel>(vm => vm.IsLoaded);
            panorama.SelectedPanoramaIndex = 2;
            panorama.ReloadData().Wait();
            return panorama;
        }

        /// <summary>
        /// The storage object is dropped after the loop, so the assertions depend on what Add saved
        /// under the name.
        /// </summary>
        private static void Store(string name, params string[] ids)
        {
            var storage = new GenericStorage<Ad> { Name = name };
            foreach (var id in ids)
                storage.Add(new Ad { Id = id });
        }
    }
}
