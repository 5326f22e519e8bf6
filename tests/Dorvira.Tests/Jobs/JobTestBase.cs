using System;
using System.IO.IsolatedStorage;
using System.Linq;
using Dorvira.AppServices.Controllers;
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
    /// first button), against the server stand-in of the DorviraApi collection, in the app composed as
    /// AppBootstrapper composes it (Dorvira.Example.AppHost).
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
