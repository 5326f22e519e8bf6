using System;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Threading.Tasks;
using Dorvira.AppServices.Controllers;
using Dorvira.AppServices.ViewModels.Pages;
using Dorvira.AppServices.ViewModels.Pages.MainPanorama;
using Dorvira.Example;
using Dorvira.Tests.DataProvider;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;
using Telerik.Windows.Controls;
using Xunit;

namespace Dorvira.Tests.Jobs
{
    /// <summary>
    /// A job runs on a fresh phone (no settings, an empty isolated store, every dialog answered with its
    /// first button), against the server stand-in of the DorviraApi collection, in the app started through Dorvira.App's
    /// AppBootstrapper (Dorvira.Example.AppHost).
    /// </summary>
    [Collection("DorviraApi")]
    public abstract class JobTestBase
    {
        protected JobTestBase(DorviraApiFixture api)
        {
            Api = api;
            Environment.SetEnvironmentVariable("DORVIRA_URL", api.Url);
            Environment.SetEnvironmentVariable("DORVIRA_GPS", null);
            IsolatedStorageSettings.ApplicationSettings.Clear();
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
                store.Remove();
            RadMessageBox.Responder = null;
            LaunchedTasks.Shown.Clear();
            System.Windows.MessageBox.Shown.Clear();
            foreach (var tile in ShellTile.ActiveTiles)
                tile.Delete();
        }

        protected DorviraApiFixture Api { get; private set; }

        /// <summary>
        /// Opens the list of a root category's ads as the panorama does: its selector, "all subcategories".
        /// </summary>
        protected static async Task<AdsListPageViewModel> OpenCategoryList(AppHost host, string categoryId)
        {
            var categories = host.WaitForPage<MainPanoramaViewModel>(vm => vm.IsLoaded).CategoriesViewModel;
            await categories.LoadDataAsync();
            categories.OpenCategorySelector(categories.Categories.Single(c => c.Id == categoryId));
            categories.SelectedSubcategory = categories.Subcategories.First();
            return host.WaitForPage<AdsListPageViewModel>(vm => true);
        }

        /// <summary>
        /// Launches the app with the user's location set to the city (and its region) of the seed data, or
        /// to the whole country when cityId is null.
        /// </summary>
        protected AppHost LaunchIn(string regionId, string cityId)
        {
            var regions = Api.DataProvider.GetRegions().Result;
            var region = regions.Single(r => r.Id == regionId);
            var city = cityId == null ? null : Api.DataProvider.GetCities(regionId).Result.Single(c => c.Id == cityId);
            var settings = new Dorvira.AppServices.Impl.DorviraSettings(new Dorvira.PhoneServices.SettingsStorage());
            new LocationController(settings, new Caliburn.Micro.EventAggregator()).SetLocation(city, region);
            settings.IsLocationSet = true;
            var host = new AppHost();
            host.Service.Launch();
            return host;
        }
    }
}
