/*
 * Runs a first launch with no stored location and checks where it ends up: at a GPS-found city, at
 * a city picked from the lists, or at the whole country. Start resolves the host's settings and
 * subscribes the test class to the host's event aggregator before launching. Handle therefore
 * records each announced city id in order. Answer queues the button index for each dialog the app
 * shows. The base constructor clears the GPS variable, the settings and the store, so each run
 * starts as a first run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using Dorvira.AppServices;
using Dorvira.AppServices.Events;
using Dorvira.AppServices.ViewModels.Pages;
using Dorvira.AppServices.ViewModels.Pages.MainPanorama;
using Dorvira.Example;
using Dorvira.Tests.DataProvider;
using Telerik.Windows.Controls;
using Xunit;

namespace Dorvira.Tests.Jobs.FirstRun
{
    public class FirstRunTests : JobTestBase, IHandle<CityChangedEvent>
    {
        /// <summary>
        /// Appended to by Handle on each CityChangedEvent, in order, so a test can assert exactly
        /// which cities were announced.
        /// </summary>
        private readonly List<string> _cityChanges = new List<string>();

        public FirstRunTests(DorviraApiFixture api) : base(api)
        {
        }

        public void Handle(CityChangedEvent message)
        {
            _cityChanges.Add(message.NewCityId);
        }

        [Fact]
        public void The_nearest_city_by_GPS_confirmed_is_stored_and_the_panorama_shows_it()
        {
            Environment.SetEnvironmentVariable("DORVIRA_GPS", "59.93,30.32");

            var panorama = FirstRun();

            Assert.Equal("САНКТ-ПЕТЕРБУРГ", panorama.City);
            // Exactly one change, to the city found from the fix.
            Assert.Equal(new[] { "7801" }, _cityChanges);
            Assert.True(Settings.CanUseLocation);
            Assert.Equal("78", Settings.Region.Id);
        }

        /// <summary>
        /// GPS declined, or no fix and "yes" to picking by hand: the region and the city come from the lists.
        /// </summary>
        [Theory]
        [InlineData(new[] { 1 })]
        [InlineData(new[] { 0, 0 })]
        public void The_user_picks_region_and_city_from_the_lists(int[] answers)
        {
            // Each number is the button the next dialog returns: { 1 } declines GPS; { 0, 0 }
            // accepts GPS and then, with no fix, accepts picking by hand.
            Answer(answers);
            var host = Start();
            var page = host.WaitForPage<LocationDetectionPageViewModel>(vm => vm.CitySelectorIsOpen && vm.CityInfoDataModel.Regions != null);
            var cityInfo = page.CityInfoDataModel;

            cityInfo.SelectedRegion = cityInfo.Regions.Single(r => r.Data.Id == "50");
            // The cities are loaded and waited on, so region 50's list is there before one is
            // picked.
            cityInfo.LoadCitiesAsync("50").Wait();
            // Entries with no Data are skipped; the match is on Data.Id.
            cityInfo.SelectedCity = cityInfo.Cities.Single(c => c.Data != null && c.Data.Id == "5002");

            var panorama = host.WaitForPage<MainPanoramaViewModel>(vm => vm.IsLoaded);
            Assert.Equal("ПОДОЛЬСК", panorama.City);
            Assert.Equal(new[] { "5002" }, _cityChanges);
        }

        /// <summary>
        /// The GPS question dismissed; the city found dismissed; no fix and "no" to picking by hand.
        /// </summary>
        [Theory]
        [InlineData("59.93,30.32", new[] { -1 })]
        [InlineData("59.93,30.32", new[] { 0, -1 })]
        [InlineData(null, new[] { 0, 1 })]
        public void Otherwise_the_whole_country_is_the_location(string gps, int[] answers)
        {
            // null removes the fix for the last case.
            Environment.SetEnvironmentVariable("DORVIRA_GPS", gps);
            // The answers line up with the cases above in order; -1 is the dismissed dialog.
            Answer(answers);

            var panorama = FirstRun();

            Assert.Equal("ВСЯ РОССИЯ", panorama.City);
            Assert.True(Settings.IsLocationSet);
            Assert.Null(Settings.Region);
        }

        /// <summary>
        /// Set by Start from the host's container; read after the run to check what was stored.
        /// </summary>
        private ISettings Settings { get; set; }

        private AppHost Start()
        {
            var host = new AppHost();
            Settings = host.Container.Resolve<ISettings>();
            // Subscribed before Launch, so no CityChangedEvent from the first run is missed.
            host.Container.Resolve<IEventAggregator>().Subscribe(this);
            host.Service.Launch();
            return host;
        }

        private MainPanoramaViewModel FirstRun()
        {
            return Start().WaitForPage<MainPanoramaViewModel>(vm => vm.IsLoaded);
        }

        private static void Answer(int[] answers)
        {
            var queue = new Queue<int>(answers);
            // Each dialog takes the next queued answer; a dialog beyond the queued answers makes
            // Dequeue throw.
            RadMessageBox.Responder = (buttons, title, message) => queue.Dequeue();
        }
    }
}
