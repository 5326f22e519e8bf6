/*
 * Tests map clustering: Clusterizer builds a layer per zoom level from points, ClusterizeBehavior
 * keeps a map's pin layer in step with its ItemsSource, and LocationRect.ContainsApprox tests a
 * point against a box with a margin. Point is the minimal IGeoLocatable fed to them.
 */
using System.Collections.Generic;
using System.Device.Location;
using System.Windows.Controls;
using ClusteredMap;
using Microsoft.Phone.Controls.Maps;
using Microsoft.Phone.Controls.Maps.Core;
using Xunit;

namespace Dorvira.Tests.ClusteredMap
{
    public class ClusterizerTests
    {
        private class Point : IGeoLocatable
        {
            public Point(double latitude, double longitude)
            {
                Location = new GeoCoordinate(latitude, longitude);
            }

            public GeoCoordinate Location { get; private set; }
        }

        [Fact]
        public void NearPointsJoinWhenZoomedOutAndPartWhenZoomedIn()
        {
            var a = new Point(55.750, 37.610);
            var b = new Point(55.751, 37.611);
            var far = new Point(59.93, 30.31);
            var clusterizer = new Clusterizer<Point>();
            clusterizer.Initialize(new List<Point> { a, b, far }, 10);

            double zoom;
            // 10.4 comes back as the layer of level 10; there a and b, a thousandth of a degree
            // apart, form one PointCluster at their mean latitude, (55.750 + 55.751) / 2 =
            // 55.7505, listed before far.
            var zoomedOut = clusterizer.GetLayer(10.4, out zoom);
            Assert.Equal(10, zoom);
            var cluster = Assert.IsType<PointCluster>(zoomedOut[0]);
            Assert.Equal(2, cluster.PointsCount);
            Assert.Equal(55.7505, cluster.Location.Latitude, 6);
            Assert.Equal(new IGeoLocatable[] { cluster, far }, zoomedOut);

            // At level 20 nothing merges, and the layer holds the original objects in input order.
            Assert.Equal(new IGeoLocatable[] { a, b, far }, clusterizer.GetLayer(20, out zoom));

            var empty = new Clusterizer<Point>();
            empty.Initialize(new List<Point>(), 5);
            Assert.Empty(empty.GetLayer(5, out zoom));
        }

        [Fact]
        public void ClearingTheItemsSourceRemovesThePins()
        {
            var map = new MapCore { ZoomLevel = 10, BoundingRectangle = new LocationRect { North = 56, West = 37, South = 55, East = 38 } };
            var behavior = new ClusterizeBehavior();
            behavior.Attach(map);
            // The handler is attached before ItemsSource is set, because the pin already exists
            // right after that assignment; the point lies inside the map's 55–56 by 37–38 box.
            behavior.PushpinRequested += (s, e) => e.Control = new Grid { Tag = e.Locatable };
            behavior.ItemsSource = new List<Point> { new Point(55.75, 37.61) };
            var layer = (MapLayer) map.Children[0];
            Assert.Single(layer.Children);

            behavior.ItemsSource = null;

            Assert.Empty(layer.Children);
        }

        /// <summary>
        /// A 25% overhang takes in latitude 11, one degree above the 10-degree box, but not 13; the
        /// 20-degree box is not widened, though a quarter of its height would reach 16; the last
        /// box runs from 170 east across 180 to 170 west, so 175 is inside and 0 is not.
        /// </summary>
        [Theory]
        [InlineData(10, 0, 0, 10, 11, 5, 25, true)]
        [InlineData(10, 0, 0, 10, 11, 5, 0, false)]
        [InlineData(10, 0, 0, 10, 13, 5, 25, false)]
        [InlineData(15, -5, -5, 15, 16, 5, 25, false)]
        [InlineData(10, 170, 0, -170, 5, 175, 0, true)]
        [InlineData(10, 170, 0, -170, 5, 0, 0, false)]
        public void ContainsApproxWidensOnlySmallBoxes(double north, double west, double south, double east,
            double latitude, double longitude, int overhangPercent, bool expected)
        {
            var rect = new LocationRect { North = north, West = west, South = south, East = east };

            Assert.Equal(expected, rect.ContainsApprox(new GeoCoordinate(latitude, longitude), overhangPercent));
        }
    }
}
