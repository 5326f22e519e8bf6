// Stand-in for Microsoft.Phone.Net.NetworkInformation.NetworkInterfaceType (Windows Phone).
namespace Microsoft.Phone.Net.NetworkInformation
{
    /// <summary>
    /// Numbered 0 to 4 here, while the phone's enum has more members with other numbers.
    /// </summary>
    public enum NetworkInterfaceType
    {
        None,
        Ethernet,
        Wireless80211,
        MobileBroadbandGsm,
        MobileBroadbandCdma
    }
}
