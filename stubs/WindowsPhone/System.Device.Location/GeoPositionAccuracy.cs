// Stand-in for System.Device.Location.GeoPositionAccuracy (Windows Phone).
namespace System.Device.Location
{
    public enum GeoPositionAccuracy
    {
        Default,
        High
    }
}
