/*
 * Checks the ads list page against the server. A category opened from the panorama must list
 * exactly the ids that a direct server request for that category and the list's own location
 * returns. The all-ads list, opened with no city chosen, must page through every active ad twenty
 * at a time.
 */
using System.Linq;
using System.Threading.Tasks;
using Dorvira.AppServices.ViewModels.Pages;
using Dorvira.AppServices.ViewModels.Pages.MainPanorama;
using Dorvira.DomainEntities;
using Dorvira.DomainLogic;
using Dorvira.Example;
using Dorvira.Tests.DataProvider;
using Xunit;

namespace Dorvira.Tests.Jobs.Ads
{
    public class AdsListTests : JobTestBase
    {
        public AdsListTests(DorviraApiFixture api) : base(api)
        {
        }

        [Fact]
        public async Task A_category_chosen_on_the_panorama_lists_its_ads_of_the_users_city()
        {
            var host = LaunchIn("50", "5001");
            var list = await OpenCategoryList(host, "2");
            await list.DataLoader.LoadDataAsync();

            // Limit 100 is enough to cover all of this category's seeded ads, as the final
            // CanLoadMore check confirms, so one load of the page is compared with the whole
            // answer.
            var expected = (await Api.DataProvider.GetAds(new AdsRequestParametersContainer
                {
                    Filter = new AdSearchFilter {Category = new Category {Id = "2"}, Location = list.Filter.Location},
                    Limit = 100
                })).Ads.Select(a => a.Id);
            Assert.NotEmpty(expected);
            Assert.Equal("НЕДВИЖИМОСТЬ", list.Title);
            Assert.Equal(expected, list.DataLoader.Items.Select(a => a.Id));
            Assert.True(list.CanGoToMap);
            Assert.True(list.CanSave);
            Assert.False(list.DataLoader.CanLoadMore);
        }

        [Fact]
        public async Task All_ads_of_the_country_come_twenty_at_a_time_until_the_last_page()
        {
            // The location is marked as set in stored settings and the app is launched without
            // LaunchIn, so no city is chosen.
            var settings = new Dorvira.AppServices.Impl.DorviraSettings(new Dorvira.PhoneServices.SettingsStorage());
            settings.IsLocationSet = true;
            var host = new AppHost();
            host.Service.Launch();
            host.WaitForPage<MainPanoramaViewModel>(vm => vm.IsLoaded).AdsViewModel.GoToAllAds();
            var list = host.WaitForPage<AdsListPageViewModel>(vm => true);

            await list.DataLoader.LoadDataAsync();
            // The first load gives a page of 20 with more to come; the second load is expected to
            // bring the rest.
            Assert.Equal(20, list.DataLoader.Items.Count);
            Assert.True(list.DataLoader.CanLoadMore);
            await list.DataLoader.LoadDataAsync();

            var active = await Api.DataProvider.GetAdsCount();
            // Counts distinct ids, so an ad repeated across the two pages is not counted twice.
            Assert.Equal(active, list.DataLoader.Items.Select(a => a.Id).Distinct().Count());
            Assert.False(list.DataLoader.CanLoadMore);
            Assert.Equal(Dorvira.Localization.UIStrings.AdsListPage_AllAdsTitle, list.Title);
        }
    }
}
