/*
 * Seeds the host's MyAds storage with three ids before the panorama loads, then opens My ads from
 * the dashboard. The page must show only the two ads the server knows, with their statuses, and
 * the unknown id must be dropped from storage too. Removing the closed ad must then remove it from
 * both the page and storage.
 */
using System.Linq;
using Dorvira.AppServices;
using Dorvira.AppServices.ViewModels.Pages;
using Dorvira.AppServices.ViewModels.Pages.MainPanorama;
using Dorvira.DomainEntities;
using Dorvira.Tests.DataProvider;
using Xunit;
using Ad = Dorvira.AppServices.Tombstoning.DTO.Ad;

namespace Dorvira.Tests.Jobs.MyAds
{
    public class MyAdsTests : JobTestBase
    {
        public MyAdsTests(DorviraApiFixture api) : base(api)
        {
        }

        [Fact]
        public void My_ads_come_from_the_server_with_their_statuses_and_an_inactive_one_is_removed()
        {
            var host = LaunchIn("50", "5001");
            // As posting keeps them: seed ad 1000 is active, 1009 closed; the server knows no ad 1.
            var myAds = host.Container.ResolveNamed<IGenericStorage<Ad>>("MyAds");
            foreach (var id in new[] { "1000", "1009", "1" })
                myAds.Add(new Ad { Id = id });
            host.WaitForPage<MainPanoramaViewModel>(vm => vm.IsLoaded).DashboardViewModel.GoToMyAds();

            var page = host.WaitForPage<MyAdsPageViewModel>(vm => vm.Items != null);

            // Pairs are sorted before the comparison, so the order the server returns doesn't
            // matter.
            Assert.Equal(new[] { "1000:Active", "1009:Closed" }, page.Items.Select(a => a.Id + ":" + a.Status).OrderBy(s => s));
            Assert.Equal(new[] { "1000", "1009" }, myAds.Items.Select(a => a.Id).OrderBy(id => id));
            page.Remove(page.Items.Single(a => a.Status == AdStatus.Closed));
            Assert.Equal("1000", Assert.Single(page.Items).Id);
            Assert.Equal("1000", Assert.Single(myAds.Items).Id);
        }
    }
}
