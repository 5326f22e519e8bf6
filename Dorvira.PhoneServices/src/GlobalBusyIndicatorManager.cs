using System.Runtime.CompilerServices;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace Dorvira.PhoneServices
{
    /// <summary>
    /// Shows the system tray progress indicator of a page while its busy counter is above zero.
    /// </summary>
    public class GlobalBusyIndicatorManager : IGlobalBusyIndicatorManager
    {
        private static readonly ConditionalWeakTable<PhoneApplicationPage, GlobalBusyIndicatorManager> Managers =
            new ConditionalWeakTable<PhoneApplicationPage, GlobalBusyIndicatorManager>();

        private readonly object _sync = new object();
        private readonly PhoneApplicationPage _page;
        private readonly ProgressIndicator _indicator;
        private int _busyCount;

        private GlobalBusyIndicatorManager(PhoneApplicationPage page)
        {
            _page = page;
            if (_page != null)
            {
                _indicator = new ProgressIndicator {IsIndeterminate = true};
                SystemTray.SetProgressIndicator(_page, _indicator);
            }
        }

        /// <summary>
        /// The indicator of the page: every call for the same page shares one counter.
        /// </summary>
        public static IGlobalBusyIndicatorManager Create(PhoneApplicationPage page)
        {
            if (page == null)
                return new GlobalBusyIndicatorManager(null);

            return Managers.GetValue(page, p => new GlobalBusyIndicatorManager(p));
        }

        /// <summary>
        /// Setting true counts one more open job, false closes one; a false with no open job is
        /// ignored, so the counter never goes below zero.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                lock (_sync)
                {
                    return _busyCount > 0;
                }
            }
            set
            {
                lock (_sync)
                {
                    if (value)
                        _busyCount++;
                    else if (_busyCount > 0)
                        _busyCount--;
                }

                if (_page != null)
                    _page.Dispatcher.BeginInvoke(() => _indicator.IsVisible = IsBusy);
            }
        }
    }
}
