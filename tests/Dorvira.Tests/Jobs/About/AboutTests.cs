/*
 * Opens the about page from the main panorama and checks that it shows the server's ad count and a
 * four-part dotted version. It also checks that its two commands launch an email compose task to
 * the feedback address and one marketplace review task, both recorded in LaunchedTasks.
 */
using System.Linq;
using Dorvira.AppServices.ViewModels.Pages;
using Dorvira.AppServices.ViewModels.Pages.MainPanorama;
using Dorvira.Tests.DataProvider;
using Microsoft.Phone.Tasks;
using Xunit;

namespace Dorvira.Tests.Jobs.About
{
    public class AboutTests : JobTestBase
    {
        public AboutTests(DorviraApiFixture api) : base(api)
        {
        }

        [Fact]
        public void About_shows_the_count_of_ads_and_the_version_and_opens_feedback_and_rating()
        {
            var host = LaunchIn("78", "7801");
            host.WaitForPage<MainPanoramaViewModel>(vm => vm.IsLoaded).GoToAbout();

            // The wait on IsCounterVisible lets the count load before AdsCount is compared with
            // the server's figure.
            var about = host.WaitForPage<AboutPageViewModel>(vm => vm.IsCounterVisible);
            about.SendEmail();
            about.RateApp();

            Assert.Equal(Api.DataProvider.GetAdsCount().Result, about.AdsCount);
            Assert.Matches(@"^\d+\.\d+\.\d+\.\d+$", about.Version);
            // Single fails unless SendEmail showed exactly one compose task.
            Assert.Contains("feedback@mail.example", LaunchedTasks.Shown.OfType<EmailComposeTask>().Single().To);
            Assert.Single(LaunchedTasks.Shown.OfType<MarketplaceReviewTask>());
        }
    }
}
