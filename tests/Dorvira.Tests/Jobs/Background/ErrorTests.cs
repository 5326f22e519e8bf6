/*
 * Checks how the running app reports failures. A launch with an unreachable server and a GPS fix
 * must end on the location page, no longer busy, with the no-connection message shown. A 403 or
 * 500 exception thrown on the UI dispatcher must show its own message. A server-communication
 * exception must empty the cache in memory and its files in the isolated store without showing any
 * new message.
 */
using System;
using System.IO.IsolatedStorage;
using System.Windows;
using Dorvira.AppServices.Exceptions;
using Dorvira.AppServices.ViewModels.Pages;
using Dorvira.Core.Exceptions;
using Dorvira.Core.Utils;
using Dorvira.Example;
using Dorvira.Localization;
using Dorvira.Tests.DataProvider;
using Xunit;

namespace Dorvira.Tests.Jobs.Background
{
    public class ErrorTests : JobTestBase
    {
        public ErrorTests(DorviraApiFixture api) : base(api)
        {
        }

        [Fact]
        public void A_job_started_with_the_server_unreachable_tells_of_no_connection_and_the_app_goes_on()
        {
            // Replaces the URL the base constructor set with a local address, so this host's
            // requests fail to connect.
            Environment.SetEnvironmentVariable("DORVIRA_URL", "http://127.0.0.1:9/");
            Environment.SetEnvironmentVariable("DORVIRA_GPS", "55.75,37.62");
            // Built directly rather than through LaunchIn, so no location is stored and the start
            // goes through location detection.
            var host = new AppHost();
            host.Service.Launch();

            host.WaitForPage<LocationDetectionPageViewModel>(vm => !vm.IsBusy && MessageBox.Shown.Contains(MessageStrings.Generic_BadServerResponseBody));
        }

        [Theory]
        [InlineData(403)]
        [InlineData(500)]
        public void A_refused_request_is_told_to_the_user(int status)
        {
            LaunchIn("50", "5001");
            var error = status == 403 ? (Exception) new ForbidenException(null) : new InternalServerException(null);

            // Thrown inside a dispatcher callback, the exception goes through the app's own error
            // handling, the way a failure on the UI thread would.
            Deployment.Current.Dispatcher.BeginInvoke(() => { throw error; });

            var expected = status == 403 ? MessageStrings.Generic_ForbidenErrorBody : MessageStrings.Generic_InternalServerErrorBody;
            // The newest message is compared, so messages shown earlier don't count.
            Assert.Equal(expected, MessageBox.Shown[MessageBox.Shown.Count - 1]);
        }

        [Fact]
        public void A_failed_exchange_clears_the_caches_and_shows_nothing()
        {
            var host = LaunchIn("50", "5001");
            host.WaitForPage<object>(vm => true);
            // Opening an ad fills the cache first, so the emptiness asserted below is caused by
            // the failure.
            CachingTests.OpenAd(host, "");
            // Deactivation comes first; it writes the cache to the isolated store, so the file
            // check below also covers what was saved.
            host.Service.Deactivate();
            var cache = host.Container.Resolve<ICacheProvider>();
            // The count before the failure; an equal count afterwards means nothing was shown.
            var shown = MessageBox.Shown.Count;

            Deployment.Current.Dispatcher.BeginInvoke(() => { throw new ServerCommunicationException("bad reply", null); });

            Assert.Empty(cache.Cache);
            Assert.Equal(shown, MessageBox.Shown.Count);
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
                Assert.Empty(store.GetFileNames("Cache*"));
        }
    }
}
