// Stand-in for Microsoft.Phone.Shell.ActivatedEventArgs (Windows Phone).
using System;

namespace Microsoft.Phone.Shell
{
    public class ActivatedEventArgs : EventArgs
    {
        public ActivatedEventArgs(bool isApplicationInstancePreserved)
        {
            IsApplicationInstancePreserved = isApplicationInstancePreserved;
        }

        public bool IsApplicationInstancePreserved { get; private set; }
    }
}
