// Stand-in for Microsoft.Phone.Net.NetworkInformation.NetworkInterface (Windows Phone): the connection of
// the machine the stand-in phone runs on; a phone on a cable reports Ethernet.
using System.Linq;
using Net = global::System.Net.NetworkInformation;

namespace Microsoft.Phone.Net.NetworkInformation
{
    public static class NetworkInterface
    {
        public static NetworkInterfaceType NetworkInterfaceType
        {
            get
            {
                var up = Net::NetworkInterface.GetAllNetworkInterfaces()
                    .Where(n => n.OperationalStatus == Net::OperationalStatus.Up && n.NetworkInterfaceType != Net::NetworkInterfaceType.Loopback)
                    .ToList();
                if (up.Count == 0)
                {
                    return NetworkInterfaceType.None;
                }
                return up.Any(n => n.NetworkInterfaceType == Net::NetworkInterfaceType.Wireless80211)
                    ? NetworkInterfaceType.Wireless80211
                    : NetworkInterfaceType.Ethernet;
            }
        }

        public static bool GetIsNetworkAvailable()
        {
            return Net::NetworkInterface.GetIsNetworkAvailable();
        }
    }
}
