// Stand-in for Microsoft.Phone.Controls.Maps.Core.MapCore (Bing Maps for Windows Phone): holds its layers.
using System.Windows.Controls;

namespace Microsoft.Phone.Controls.Maps.Core
{
    public class MapCore : MapBase
    {
        public MapCore()
        {
            Children = new UIElementCollection();
        }

        public UIElementCollection Children { get; private set; }
    }
}
