// Stand-in for Microsoft.Phone.Controls.Maps.MapLayer (Bing Maps for Windows Phone): children placed at map
// locations; nothing is drawn.
using System.Device.Location;
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Phone.Controls.Maps
{
    public class MapLayer : Panel
    {
        public static readonly DependencyProperty PositionProperty =
            DependencyProperty.RegisterAttached("Position", typeof(GeoCoordinate), typeof(MapLayer), new PropertyMetadata(null));

        public static readonly DependencyProperty PositionOriginProperty =
            DependencyProperty.RegisterAttached("PositionOrigin", typeof(PositionOrigin), typeof(MapLayer), new PropertyMetadata(PositionOrigin.TopLeft));

        public void AddChild(UIElement element, GeoCoordinate location, PositionOrigin origin)
        {
            element.SetValue(PositionProperty, location);
            element.SetValue(PositionOriginProperty, origin);
            Children.Add(element);
        }

        public static GeoCoordinate GetPosition(DependencyObject element)
        {
            return (GeoCoordinate)element.GetValue(PositionProperty);
        }
    }
}
