using System;
using System.Linq;
using Dorvira.AppServices.ViewModels.Pages.AdDetails;
using Dorvira.Example;
using Dorvira.Tests.DataProvider;
using Xunit;

namespace Dorvira.Tests.Jobs.Background
{
    public class CachingTests : JobTestBase
    {
        public CachingTests(DorviraApiFixture api) : base(api)
        {
        }

        /// <summary>
        /// Opens the ad's details and returns its view count as the page shows it; the server counts a view
        /// on each request it serves.
        /// </summary>
        internal static string OpenAd(AppHost host, string query)
        {
            host.RootFrame.Navigate(new Uri("/Views/Pages/AdDetails/AdDetailsPivot.xaml?Id=1005" + query, UriKind.Relative));
            return host.WaitForPage<AdDetailsPivotViewModel>(vm => vm.IsLoaded).Items.OfType<AdInfoViewModel>().Single().ViewsCount;
        }

        [Theory]
        [InlineData("", true)]
        [InlineData("&Status=Closed", false)]
        public void An_active_ad_opened_again_comes_from_the_cache_any_other_from_the_server(string status, bool fromCache)
        {
            var host = LaunchIn("50", "5001");
            host.WaitForPage<object>(vm => true);
            var first = OpenAd(host, status);
            host.RootFrame.GoBack();

            Assert.Equal(fromCache, first == OpenAd(host, status));
        }
    }
}
