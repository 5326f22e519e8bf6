/*
 * Event data carrying a point or cluster; only this assembly constructs it, and any handler may
 * set Control.
 */
using System;
using System.Device.Location;
using System.Windows;

namespace ClusteredMap
{
    public class PushpinRequestEventArgs : EventArgs
    {
        internal PushpinRequestEventArgs(IGeoLocatable locatable)
        {
            Locatable = locatable;
        }

        public IGeoLocatable Locatable { get; private set; }
        public FrameworkElement Control { get; set; }
    }
}
