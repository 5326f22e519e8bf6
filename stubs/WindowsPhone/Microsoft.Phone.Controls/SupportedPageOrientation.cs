// Stand-in for Microsoft.Phone.Controls.SupportedPageOrientation (Windows Phone).
using System;

namespace Microsoft.Phone.Controls
{
    public enum SupportedPageOrientation
    {
        Portrait = 1,
        Landscape = 2,
        PortraitOrLandscape = 3
    }
}
