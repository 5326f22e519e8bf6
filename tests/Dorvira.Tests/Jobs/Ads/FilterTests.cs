/*
 * Drives the filter page and checks how its result reaches the page that opened it. One test
 * narrows the all-ads list by category, deal parameter, metro, price, sort order and ownership. It
 * then reopens the filter to see every choice restored, and checks what Reset clears. The other
 * test opens the filter from the map and checks that Ready returns to the map at its earlier
 * bounds, or goes to the list when the chosen subcategory has no map.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using Dorvira.AppServices.DataModels.Parameters;
using Dorvira.AppServices.ViewModels.Pages;
using Dorvira.AppServices.ViewModels.Pages.MainPanorama;
using Dorvira.AppServices.ViewModels.Pages.Map;
using Dorvira.DomainEntities;
using Dorvira.Example;
using Dorvira.Tests.DataProvider;
using Xunit;

namespace Dorvira.Tests.Jobs.Ads
{
    public class FilterTests : JobTestBase
    {
        public FilterTests(DorviraApiFixture api) : base(api)
        {
        }

        [Fact]
        public async Task The_filter_narrows_the_list_by_category_parameters_metro_price_and_keeps_its_choices()
        {
            var host = LaunchIn("50", "5001");
            host.WaitForPage<MainPanoramaViewModel>(vm => vm.IsLoaded).AdsViewModel.GoToAllAds();
            host.WaitForPage<AdsListPageViewModel>(vm => true).GoToFilter();
            // Metro stations for the city arrive after the page loads, so the test waits for them
            // before picking one.
            var filter = host.WaitForPage<FilterPageViewModel>(vm => vm.IsLoaded && vm.CityInfo.MetroStations != null);

            filter.CategoryInfo.SelectCategory("2");
            filter.CategoryInfo.SelectSubCategory("21");
            // The subcategory's parameters arrive after it is chosen, so the deal parameter is
            // waited for rather than read at once.
            var deal = WaitForParameter(host, "deal");
            // Some entries carry no Data, so they are skipped before matching by id; the same
            // holds for the metro list below.
            deal.SelectedValue = deal.Values.Single(v => v.Data != null && v.Data.Id == "rent");
            filter.CityInfo.SelectedMetro = filter.CityInfo.MetroStations.Single(m => m.Data != null && m.Data.Id == "1");
            filter.PriceParameter.From.TextValue = "30000";
            filter.PriceParameter.To.TextValue = "50000";
            filter.SelectedSortOrder = filter.AvailableSortOrders.Single(s => s.Value == SortOrder.Price);
            filter.SelectedAdOwnership = filter.AdOwnerships.Single(o => o.Value == AdOwnership.Private);
            filter.OnlyInTitles = true;
            // Ready hands the filter to the list page, which then has a subcategory in its filter.
            filter.Ready();

            var list = host.WaitForPage<AdsListPageViewModel>(vm => vm.Filter.Subcategory != null);
            await list.DataLoader.LoadDataAsync();
            // Of the seeded ads, only 1028 meets all the chosen conditions together.
            Assert.Equal(new[] {"1028"}, list.DataLoader.Items.Select(a => a.Id));
            Assert.Equal("КВАРТИРЫ", list.Title);

            list.GoToFilter();
            // Reopening the filter from the list restores the choices, and the parameters again
            // arrive late, so they are waited for.
            var again = WaitForParameter(host, "deal");
            Assert.Equal("rent", again.SelectedValue.Data.Id);
            var restored = host.WaitForPage<FilterPageViewModel>(vm => true);
            Assert.Equal("1", restored.CityInfo.SelectedMetro.Data.Id);
            Assert.Equal("30000", restored.PriceParameter.From.TextValue);
            Assert.Equal(SortOrder.Price, restored.SelectedSortOrder.Value);
            Assert.Equal(AdOwnership.Private, restored.SelectedAdOwnership.Value);

            restored.Reset();
            Assert.False(restored.CategoryInfo.IsSubcategorySet());
            Assert.False(restored.Parameters.HasParameters);
            Assert.Null(restored.PriceParameter.From.TextValue);
            // After Reset the sort order is Date again.
            Assert.Equal(SortOrder.Date, restored.SelectedSortOrder.Value);
        }

        [Theory]
        [InlineData("21", typeof(AdsMapPageViewModel))]
        [InlineData("31", typeof(AdsListPageViewModel))]
        public void Ready_from_the_map_returns_to_the_map_at_its_bounds_unless_the_subcategory_has_no_map(string subcategoryId, Type continuation)
        {
            var host = LaunchIn("50", "5001");
            MapTestPage.Use(host);
            host.Container.Resolve<INavigationService>().UriFor<AdsMapPageViewModel>().Navigate();
            // The map view model is taken from the test page's DataContext.
            var map = (AdsMapPageViewModel) MapTestPage.WaitForView(host).DataContext;
            // The bounds are kept before leaving for the filter so the return can be compared with
            // them.
            var bounds = map.TargetGeoBounds;
            map.GoToFilter();
            var filter = host.WaitForPage<FilterPageViewModel>(vm => vm.IsLoaded);

            // The category id is the first character of the subcategory id, so 21 gives 2 and 31
            // gives 3.
            filter.CategoryInfo.SelectCategory(subcategoryId.Substring(0, 1));
            filter.CategoryInfo.SelectSubCategory(subcategoryId);
            // Ready is called only once the page reports IsInitializedAndLoaded after the
            // subcategory choice.
            host.WaitForPage<FilterPageViewModel>(vm => vm.IsInitializedAndLoaded).Ready();

            // Screen is the common base, so the wait matches whichever page Ready opens: the map
            // for 21, the list for 31.
            var next = host.WaitForPage<Screen>(vm => vm.GetType() == continuation);
            Assert.Equal(subcategoryId, ((AdsPageViewModelBase) next).Filter.Subcategory.Id);
            if (next is AdsMapPageViewModel)
            {
                // Back on the map, the target rectangle keeps its earlier northern edge.
                Assert.Equal(bounds.North, ((MapTestPage) host.RootFrame.Content).Mode.TargetBoundingRectangle.North);
                host.WaitForPage<AdsMapPageViewModel>(vm => vm.Ads != null);
            }
        }

        /// <summary>
        /// Waits until the filter page has a parameter with this id, then returns it as an editable
        /// parameter; Single throws if none or several match.
        /// </summary>
        private static ParameterEditDataModel WaitForParameter(AppHost host, string id)
        {
            return host.WaitForPage<FilterPageViewModel>(vm => vm.Parameters.Any(p => p.Id == id))
                .Parameters.OfType<ParameterEditDataModel>().Single(p => p.Id == id);
        }
    }
}
