// Stand-in for Telerik's phone RadWindow (a popup window); nothing is drawn, its settings are kept.
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadWindow : ContentControl
    {
        public bool IsOpen { get; set; }

        public bool IsFullScreen { get; set; }

        public bool IsAnimationEnabled { get; set; }
    }
}
