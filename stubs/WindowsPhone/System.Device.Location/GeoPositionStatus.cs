// Stand-in for System.Device.Location.GeoPositionStatus (Windows Phone).
namespace System.Device.Location
{
    public enum GeoPositionStatus
    {
        Ready,
        Initializing,
        NoData,
        Disabled
    }
}
