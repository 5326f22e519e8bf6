// Stand-in for Microsoft.Phone.Info.DeviceStatus (Windows Phone): the memory of the machine the stand-in
// phone runs on.
using System;

namespace Microsoft.Phone.Info
{
    public static class DeviceStatus
    {
        public static long DeviceTotalMemory
        {
            get { return GC.GetGCMemoryInfo().TotalAvailableMemoryBytes; }
        }

        public static long ApplicationCurrentMemoryUsage
        {
            get { return Environment.WorkingSet; }
        }
    }
}
