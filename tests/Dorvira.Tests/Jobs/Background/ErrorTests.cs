using System;
using System.IO.IsolatedStorage;
using System.Windows;
using Dorvira.AppServices.Exceptions;
using Dorvira.Core.Exceptions;
using Dorvira.Core.Utils;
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

        [Theory]
        [InlineData(0)]
        [InlineData(403)]
        [InlineData(500)]
        public void A_lost_connection_or_a_refused_request_is_told_to_the_user(int status)
        {
            var host = LaunchIn("50", "5001");
            var error = status == 0 ? new NoInternetException("no network", null)
                        : status == 403 ? (Exception) new ForbidenException(null) : new InternalServerException(null);

            host.OnUnhandledException(error);

            var expected = status == 0 ? MessageStrings.Generic_BadServerResponseBody
                           : status == 403 ? MessageStrings.Generic_ForbidenErrorBody : MessageStrings.Generic_InternalServerErrorBody;
            Assert.Equal(expected, MessageBox.Shown[MessageBox.Shown.Count - 1]);
        }

        [Fact]
        public void A_failed_exchange_clears_the_caches_and_shows_nothing()
        {
            var host = LaunchIn("50", "5001");
            host.WaitForPage<object>(vm => true);
            CachingTests.OpenAd(host, "");
            host.Service.Deactivate();
            var cache = host.Container.Resolve<ICacheProvider>();
            var shown = MessageBox.Shown.Count;

            host.OnUnhandledException(new ServerCommunicationException("bad reply", null));

            Assert.Empty(cache.Cache);
            Assert.Equal(shown, MessageBox.Shown.Count);
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
                Assert.Empty(store.GetFileNames("Cache*"));
        }
    }
}
