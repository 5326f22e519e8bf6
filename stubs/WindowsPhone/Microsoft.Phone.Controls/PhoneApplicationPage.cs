// Stand-in for Microsoft.Phone.Controls.PhoneApplicationPage (Windows Phone); nothing is drawn.
using System;
using System.Windows.Controls;
using Microsoft.Phone.Shell;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : Page
    {
        public SupportedPageOrientation SupportedOrientations { get; set; } = SupportedPageOrientation.Portrait;

        /// <summary>
        /// A plain value here that turning the frame leaves as it is; on the phone it follows the
        /// device's orientation.
        /// </summary>
        public PageOrientation Orientation { get; set; } = PageOrientation.PortraitUp;

        public IApplicationBar ApplicationBar { get; set; }
    }
}
