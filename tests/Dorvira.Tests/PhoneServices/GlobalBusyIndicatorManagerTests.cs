/*
 * Checks that busy managers created for the same page share one counter behind the page's progress
 * indicator. The counter is clamped at zero, while a manager for another page starts idle.
 */
using Dorvira.PhoneServices;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Xunit;

namespace Dorvira.Tests.PhoneServices
{
    public class GlobalBusyIndicatorManagerTests
    {
        [Fact]
        public void PageSharesOneCounterThatNeverGoesBelowZero()
        {
            var page = new PhoneApplicationPage();
            var viewModel = GlobalBusyIndicatorManager.Create(page);
            var loader = GlobalBusyIndicatorManager.Create(page);
            var indicator = SystemTray.GetProgressIndicator(page);

            viewModel.IsBusy = true;
            loader.IsBusy = true;
            loader.IsBusy = false;
            // Two trues and one false leave the count at one, so both managers still read busy.
            Assert.True(viewModel.IsBusy);
            Assert.True(indicator.IsVisible);

            // A cancelled load clears twice: the extra false must not eat the next true.
            viewModel.IsBusy = false;
            viewModel.IsBusy = false;
            Assert.False(indicator.IsVisible);
            // After the clamp at zero, one true makes both managers busy again.
            loader.IsBusy = true;
            Assert.True(viewModel.IsBusy);
            Assert.False(GlobalBusyIndicatorManager.Create(new PhoneApplicationPage()).IsBusy);
        }
    }
}
