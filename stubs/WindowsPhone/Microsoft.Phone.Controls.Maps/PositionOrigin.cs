// Stand-in for Microsoft.Phone.Controls.Maps.PositionOrigin (Bing Maps for Windows Phone): which point of an
// element sits on its location.
namespace Microsoft.Phone.Controls.Maps
{
    public enum PositionOrigin
    {
        TopLeft,
        TopCenter,
        TopRight,
        CenterLeft,
        Center,
        CenterRight,
        BottomLeft,
        BottomCenter,
        BottomRight
    }
}
