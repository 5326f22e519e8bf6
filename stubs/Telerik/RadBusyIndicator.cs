// Stand-in for Telerik's phone RadBusyIndicator; nothing is drawn, its settings are kept.
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadBusyIndicator : ContentControl
    {
        public AnimationStyle AnimationStyle { get; set; }

        public bool IsRunning { get; set; }
    }
}
