// Stand-in for Microsoft.Phone.Controls.Maps.MapEventArgs (Bing Maps for Windows Phone).
using System;

namespace Microsoft.Phone.Controls.Maps
{
    public class MapEventArgs : EventArgs
    {
    }
}
