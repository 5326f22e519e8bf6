using System;

namespace Dorvira.PhoneServices
{
    public static class DeviceInfoManager
    {
        private const long LowMemory = 256L * 1024 * 1024;

        /// <summary>
        /// Low with less than 256 MB of memory, High with more than one processor, else Normal.
        /// </summary>
        public static DeviceSpeed DeviceSpeed
        {
            get
            {
                if (GC.GetGCMemoryInfo().TotalAvailableMemoryBytes < LowMemory)
                    return DeviceSpeed.Low;

                return Environment.ProcessorCount > 1 ? DeviceSpeed.High : DeviceSpeed.Normal;
            }
        }
    }
}
