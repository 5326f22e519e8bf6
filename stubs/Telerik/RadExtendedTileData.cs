// Stand-in for Telerik's phone RadExtendedTileData: a start screen tile drawn from an element (not rendered here).
using System.Windows;
using Microsoft.Phone.Shell;

namespace Telerik.Windows.Controls
{
    public class RadExtendedTileData : ShellTileData
    {
        public UIElement VisualElement { get; set; }
    }
}
