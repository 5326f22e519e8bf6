/*
 * Checks that picking a subcategory under a root category opens the ads list for the chosen
 * category. The app is launched with region and city IDs, and the panorama's categories panel
 * supplies both the root list and the selector. Setting SelectedSubcategory leads to the list
 * page, which the test waits for.
 */
using System.Linq;
using Dorvira.AppServices.ViewModels.Pages;
using Dorvira.AppServices.ViewModels.Pages.MainPanorama;
using Dorvira.Localization;
using Dorvira.Tests.DataProvider;
using Xunit;

namespace Dorvira.Tests.Jobs.Panorama
{
    public class CategoriesTests : JobTestBase
    {
        public CategoriesTests(DorviraApiFixture api) : base(api)
        {
        }

        /// <summary>
        /// "All subcategories" (first) opens the root's ads, a subcategory its own.
        /// </summary>
        [Theory]
        [InlineData(0, "1", "ТРАНСПОРТ")]
        [InlineData(2, "12", "МОТОЦИКЛЫ")]
        public void A_subcategory_picked_under_a_root_category_opens_its_ads(int picked, string categoryId, string title)
        {
            var host = LaunchIn("50", "5001");
            var categories = host.WaitForPage<MainPanoramaViewModel>(vm => vm.IsLoaded).CategoriesViewModel;
            Assert.Equal(new[] { "1", "2", "3" }, categories.Categories.Select(c => c.Id));

            // This opens the selector for root 1. Its list begins with the localized catch-all
            // entry, so index 0 maps to the root itself (ID 1) and index 2 maps to Мотоциклы (ID
            // 12).
            categories.OpenCategorySelector(categories.Categories.First());
            Assert.True(categories.SelectorIsOpen);
            Assert.Equal(new[] { UIStrings.CategoriesPage_AllSubcategories, "Автомобили", "Мотоциклы" }, categories.Subcategories.Select(c => c.Title));
            categories.SelectedSubcategory = categories.Subcategories.ElementAt(picked);

            var list = host.WaitForPage<AdsListPageViewModel>(vm => vm.Category != null);
            Assert.Equal(categoryId, list.Category.Id);
            Assert.Equal(title, list.Title);
        }
    }
}
