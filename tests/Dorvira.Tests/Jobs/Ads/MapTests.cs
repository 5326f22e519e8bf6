/*
 * Checks the ads map page. One test opens a category's map from its list, gives the map a visible
 * area and checks that only ads inside it are shown and counted. It then goes to the list and
 * back, and checks that the same view model picks up a new GPS position. The other test navigates
 * to the map with a filter passed through TransientStorage. It checks the centre: the metro
 * station when there is one, else the GPS position when allowed, else the country's default point.
 */
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using Dorvira.AppServices;
using Dorvira.AppServices.Controllers;
using Dorvira.AppServices.ViewModels.Pages;
using Dorvira.AppServices.ViewModels.Pages.MainPanorama;
using Dorvira.AppServices.ViewModels.Pages.Map;
using Dorvira.DomainEntities;
using Dorvira.Example;
using Dorvira.Tests.DataProvider;
using Xunit;

namespace Dorvira.Tests.Jobs.Ads
{
    public class MapTests : JobTestBase
    {
        public MapTests(DorviraApiFixture api) : base(api)
        {
        }

        [Fact]
        public async Task The_map_of_a_category_shows_the_ads_in_view_around_the_city_and_goes_to_the_list_and_back()
        {
            System.Environment.SetEnvironmentVariable("DORVIRA_GPS", "55.70,37.50");
            // Location permission is written to stored settings before launch.
            new Dorvira.AppServices.Impl.DorviraSettings(new Dorvira.PhoneServices.SettingsStorage()).CanUseLocation = true;
            var host = LaunchIn("50", "5001");
            MapTestPage.Use(host);
            await OpenCategoryList(host, "2");
            host.WaitForPage<AdsListPageViewModel>(vm => vm.CanGoToMap).GoToMap();

            var page = MapTestPage.WaitForView(host);
            var map = (AdsMapPageViewModel) page.DataContext;
            // The category map opens centred near the launched city at zoom 11; latitude is
            // compared to three decimal places.
            Assert.Equal(55.7558, page.Mode.Center.Latitude, 3);
            Assert.Equal(11, page.Mode.ZoomLevel);
            // Gives the view model the page's target rectangle as its visible area, after which
            // ads for that area are expected.
            map.GeoBounds = page.TargetRectangle;
            host.WaitForPage<AdsMapPageViewModel>(vm => vm.Ads != null && vm.IsUserLocationAvailable);

            var bounds = page.TargetRectangle;
            Assert.NotEmpty(map.Ads);
            // Each ad lies inside the rectangle in both latitude and longitude.
            Assert.All(map.Ads, ad => Assert.InRange(ad.Coordinates.Lat, bounds.South, bounds.North));
            Assert.All(map.Ads, ad => Assert.InRange(ad.Coordinates.Long, bounds.West, bounds.East));
            // With every ad in view, the count on the map, the loaded ads and the total count are
            // all equal.
            Assert.Equal(map.Ads.Count, map.AdsOnMapCount);
            Assert.Equal(map.Ads.Count, map.AdsCount);

            map.GoToList();
            var list = host.WaitForPage<AdsListPageViewModel>(vm => vm != null);
            Assert.Equal("НЕДВИЖИМОСТЬ", list.Title);
            // The user moves meanwhile, and the map shows where to once it is back.
            System.Environment.SetEnvironmentVariable("DORVIRA_GPS", "55.80,37.60");
            host.RootFrame.GoBack();
            // Going back returns the same view model, which shows the new latitude, 55.80, once it
            // is active again.
            Assert.Same(map, host.WaitForPage<AdsMapPageViewModel>(vm => vm.IsActive && vm.UserLocation.Latitude == 55.80));
        }

        [Theory]
        [InlineData("1", false, 55.7577, 37.616)]
        [InlineData(null, true, 56.3, 44.0)]
        [InlineData(null, false, 58.0, 49.0)]
        public void The_map_centres_on_the_metro_else_on_the_gps_position_else_on_the_country(string metroId, bool gps, double latitude, double longitude)
        {
            // A null value clears the variable, so no position is reported.
            System.Environment.SetEnvironmentVariable("DORVIRA_GPS", gps ? "56.3,44.0" : null);
            var settings = new Dorvira.AppServices.Impl.DorviraSettings(new Dorvira.PhoneServices.SettingsStorage());
            settings.IsLocationSet = true;
            settings.CanUseLocation = gps;
            // With a metro id the app is launched in a city; without one it is launched with the
            // location marked as set and no city chosen.
            var host = metroId != null ? LaunchIn("50", "5001") : new AppHost();
            if (metroId == null)
                host.Service.Launch();
            MapTestPage.Use(host);

            // As the list's GoToMap hands its filter on.
            var filter = new AdSearchFilter
                {
                    Location = host.Container.Resolve<ILocationController>().GetUserSelectedCity(),
                    Metro = metroId == null ? null : new Metro {Id = metroId}
                };
            // The filter is put in TransientStorage and only its key goes in the page address.
            host.Container.Resolve<INavigationService>().UriFor<AdsMapPageViewModel>()
                .WithParam(vm => vm.FilterTransientStorageKey, TransientStorage.Put(filter))
                .Navigate();

            var page = MapTestPage.WaitForView(host);
            // Both coordinates are compared to three decimal places.
            Assert.Equal(latitude, page.Mode.Center.Latitude, 3);
            Assert.Equal(longitude, page.Mode.Center.Longitude, 3);
        }
    }
}
