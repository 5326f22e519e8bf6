/*
 * Tests the settings page's city selection, both by manual choice of region and city and by GPS
 * detection. Each test launches in region 78, city 7801, and opens settings from the panorama
 * through OpenSettings. It reads the outcome from the resolved ISettings or from the panorama
 * after returning to it.
 */
using System;
using System.Linq;
using Dorvira.AppServices;
using Dorvira.AppServices.ViewModels.Pages;
using Dorvira.AppServices.ViewModels.Pages.MainPanorama;
using Dorvira.Example;
using Dorvira.Tests.DataProvider;
using Xunit;

namespace Dorvira.Tests.Jobs.Settings
{
    public class SettingsTests : JobTestBase
    {
        public SettingsTests(DorviraApiFixture api) : base(api)
        {
        }

        [Fact]
        public void A_region_and_city_picked_in_settings_become_the_users_and_the_latest_ads_follow()
        {
            var host = LaunchIn("78", "7801");
            var panorama = host.WaitForPage<MainPanoramaViewModel>(vm => vm.IsLoaded);
            var cityInfo = OpenSettings(host, panorama).CityInfo;

            cityInfo.SelectedRegion = cityInfo.Regions.Single(r => r.Data != null && r.Data.Id == "50");
            // Cities are loaded for region 50 and awaited before choosing, so the Single below
            // searches that region's list. Entries without Data are skipped in both lists.
            cityInfo.LoadCitiesAsync("50").Wait();
            cityInfo.SelectedCity = cityInfo.Cities.Single(c => c.Data != null && c.Data.Id == "5001");
            host.RootFrame.GoBack();

            // Waiting only for the city name could pass before the ads refresh. A latitude under
            // 56.5 excludes every Saint Petersburg ad, so this waits for the Moscow list.
            panorama = host.WaitForPage<MainPanoramaViewModel>(vm => vm.AdsViewModel.Ads.Count > 0
                && vm.AdsViewModel.Ads.All(ad => ad.Coordinates.Lat < 56.5));
            Assert.Equal("МОСКВА", panorama.City);
        }

        /// <summary>
        /// With the GPS switch on, "detect" sets the nearest city once confirmed; with no fix the city stays
        /// and the user is told.
        /// </summary>
        [Theory]
        [InlineData("55.75,37.62", "5001", 0)]
        [InlineData(null, "7801", 1)]
        public void Detecting_the_city_by_GPS(string gps, string cityId, int messages)
        {
            // The test feeds the GPS position through this variable, and null clears it for the
            // no-fix case.
            Environment.SetEnvironmentVariable("DORVIRA_GPS", gps);
            var host = LaunchIn("78", "7801");
            var settingsPage = OpenSettings(host, host.WaitForPage<MainPanoramaViewModel>(vm => vm.IsLoaded));
            // Messages shown before this point are counted out, so only those caused by detection
            // are compared.
            var shown = System.Windows.MessageBox.Shown.Count;

            settingsPage.CanUseGps = true;
            Assert.True(settingsPage.CityInfo.CanUseLocation);
            settingsPage.CityInfo.DetectCity();

            // Waiting stops when a message appears or the city leaves 7801. The point 55.75,37.62
            // lies in Moscow and gives 5001.
            host.WaitForPage<SettingsPageViewModel>(vm => System.Windows.MessageBox.Shown.Count > shown
                || host.Container.Resolve<ISettings>().City.Id != "7801");
            Assert.Equal(cityId, host.Container.Resolve<ISettings>().City.Id);
            Assert.Equal(messages, System.Windows.MessageBox.Shown.Count - shown);
        }

        private static SettingsPageViewModel OpenSettings(AppHost host, MainPanoramaViewModel panorama)
        {
            panorama.GoToSettings();
            // Waits until the regions list exists, since the tests pick from it right away.
            return host.WaitForPage<SettingsPageViewModel>(vm => vm.CityInfo != null && vm.CityInfo.Regions != null);
        }
    }
}
