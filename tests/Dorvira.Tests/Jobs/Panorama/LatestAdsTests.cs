/*
 * Tests the latest-ads panel of the main panorama against the test API. One test checks which
 * city's ads appear at launch. The other posts an ad through the API's data provider after loading
 * and checks that a reload shows it.
 */
using System.Linq;
using Dorvira.AppServices.ViewModels.Pages.MainPanorama;
using Dorvira.DomainEntities;
using Dorvira.Tests.DataProvider;
using Xunit;

namespace Dorvira.Tests.Jobs.Panorama
{
    public class LatestAdsTests : JobTestBase
    {
        public LatestAdsTests(DorviraApiFixture api) : base(api)
        {
        }

        [Fact]
        public void The_panorama_shows_the_newest_ads_of_the_users_city()
        {
            var host = LaunchIn("78", "7801");

            var panorama = host.WaitForPage<MainPanoramaViewModel>(vm => vm.IsLoaded);

            Assert.Equal("САНКТ-ПЕТЕРБУРГ", panorama.City);
            Assert.NotEmpty(panorama.AdsViewModel.Ads);
            // Latitudes from 59.0 to 60.5 bound the Saint Petersburg area, so an ad from another
            // city fails here.
            Assert.All(panorama.AdsViewModel.Ads, ad => Assert.InRange(ad.Coordinates.Lat, 59.0, 60.5));
        }

        [Fact]
        public void Reload_brings_an_ad_posted_since()
        {
            var host = LaunchIn("66", "6601");
            var panorama = host.WaitForPage<MainPanoramaViewModel>(vm => vm.IsLoaded);
            // Result blocks until the API has stored the ad, so it exists before the reload below.
            var id = Api.DataProvider.CreateNewAd(new NewAdSubmissionInfo
                {
                    Title = "Мотоцикл Днепр",
                    Description = "С коляской",
                    Subcategory = new Category { Id = "12" },
                    Location = new CityOrRegion { Id = "6601" },
                    PersonalInformation = new AdPersonalInformation { Email = "ivan@example.org", Name = "Иван", Password = "secret" }
                }).Result.Id;

            // Index 1 is selected before ReloadData. The new ad must come first, because the list
            // is expected newest first.
            panorama.SelectedPanoramaIndex = 1;
            panorama.ReloadData().Wait();

            Assert.Equal(id, panorama.AdsViewModel.Ads.First().Id);
        }
    }
}
