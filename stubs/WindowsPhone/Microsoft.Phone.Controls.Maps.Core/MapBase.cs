// Stand-in for Microsoft.Phone.Controls.Maps.Core.MapBase (Bing Maps for Windows Phone): the view the host
// sets (zoom level, visible box); nothing is drawn.
using System.Windows.Controls;

namespace Microsoft.Phone.Controls.Maps.Core
{
    public abstract class MapBase : Control
    {
        protected MapBase()
        {
            BoundingRectangle = new LocationRect();
        }

        public double ZoomLevel { get; set; }

        public LocationRect BoundingRectangle { get; set; }
    }
}
