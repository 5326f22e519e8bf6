// Stand-in for Microsoft.Phone.Shell.LaunchingEventArgs (Windows Phone).
using System;

namespace Microsoft.Phone.Shell
{
    public class LaunchingEventArgs : EventArgs
    {
    }
}
