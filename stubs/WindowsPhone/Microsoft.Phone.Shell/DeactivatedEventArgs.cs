// Stand-in for Microsoft.Phone.Shell.DeactivatedEventArgs (Windows Phone).
using System;

namespace Microsoft.Phone.Shell
{
    public class DeactivatedEventArgs : EventArgs
    {
    }
}
