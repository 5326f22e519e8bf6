// Stand-in for Microsoft.Phone.Shell.IApplicationBar (Windows Phone).
using System;

namespace Microsoft.Phone.Shell
{
    public interface IApplicationBar
    {
        bool IsVisible { get; set; }
    }
}
