// Stand-in for Microsoft.Phone.Controls.OrientationChangedEventArgs (Windows Phone).
using System;

namespace Microsoft.Phone.Controls
{
    public class OrientationChangedEventArgs : EventArgs
    {
        public OrientationChangedEventArgs(PageOrientation orientation)
        {
            Orientation = orientation;
        }

        public PageOrientation Orientation { get; private set; }
    }
}
