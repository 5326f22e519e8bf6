// Stand-in for Microsoft.Phone.Shell.ClosingEventArgs (Windows Phone).
using System;

namespace Microsoft.Phone.Shell
{
    public class ClosingEventArgs : EventArgs
    {
    }
}
