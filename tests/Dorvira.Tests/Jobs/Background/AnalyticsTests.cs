using System;
using Dorvira.AppServices.ViewModels.Pages;
using Dorvira.Tests.DataProvider;
using Xunit;

namespace Dorvira.Tests.Jobs.Background
{
    public class AnalyticsTests : JobTestBase
    {
        public AnalyticsTests(DorviraApiFixture api) : base(api)
        {
        }

        [Fact]
        public void The_session_lasts_while_the_app_is_shown_and_the_pages_log_their_events()
        {
            var host = LaunchIn("50", "5001");
            host.WaitForPage<object>(vm => true);
            host.RootFrame.Navigate(new Uri("/Views/Pages/AdsListPage.xaml", UriKind.Relative));
            host.WaitForPage<AdsListPageViewModel>(vm => vm.IsActive).GoToFilter();

            // Only the newest entry is checked, so events logged during start-up don't matter.
            Assert.Equal("нажатие на кнопку \"Уточнить\"", FlurryWP7SDK.Api.Events[FlurryWP7SDK.Api.Events.Count - 1]);
            host.Service.Deactivate();
            Assert.False(FlurryWP7SDK.Api.IsSessionActive);
            host.Service.Activate(true);
            Assert.True(FlurryWP7SDK.Api.IsSessionActive);
        }
    }
}
