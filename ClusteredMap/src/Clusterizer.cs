/*
 * Precomputes clustered point layers for a map and returns the one nearest a requested zoom.
 * Initialize clusters the points at each whole zoom from 1 to 20, adds a zoom 21 layer holding
 * every raw point, then NormalizeLayers makes adjacent layers share equal objects and unwraps
 * one-point clusters. GetLayer must follow Initialize and returns the stored list itself.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace ClusteredMap
{
    public class Clusterizer<TPoint> where TPoint : IGeoLocatable
    {
        /// <summary>
        /// A point joins a cluster only when its centre is under this many pixels away.
        /// </summary>
        const double PIXEL_DISTANCE = 10;
        private List<ZoomAlignedLayer> _layers = new List<ZoomAlignedLayer>();
        private IList<TPoint> _allPoints;
        public void Initialize(IList<TPoint> points, double defaultZoom)
        {
            _allPoints = points;
            for (var zoomInd = 1; zoomInd <= 20; zoomInd++)
            {
                var zoomLevel = (double)zoomInd;
                // Empty input skips clustering, because CalculateGetLayerInternal reads the first
                // point.
                var layerPoints = _allPoints.Count == 0 ? new List<IGeoLocatable>() : CalculateGetLayerInternal(zoomLevel, _allPoints);
                var layer = new ZoomAlignedLayer(zoomLevel, layerPoints);
                _layers.Add(layer);
            }
            var lastLayer = new ZoomAlignedLayer(21, _allPoints.Cast<IGeoLocatable>().ToList());
            _layers.Add(lastLayer);
            NormalizeLayers();
        }

        public List<IGeoLocatable> GetLayer(double zoom, out double roundedZoom)
        {
            // OrderBy is stable, so a tie such as zoom 4.5 picks the lower layer 4; with no
            // layers, First throws.
            var desiredLayer = _layers.OrderBy(l => Math.Abs(l.ZoomLevel - zoom)).First();
            roundedZoom = desiredLayer.ZoomLevel;
            return desiredLayer.Points;
            
        }
        void NormalizeLayers()
        {
            var sw = Stopwatch.StartNew();
            for (var i = 0; i < _layers.Count - 1; i++ )
            {
                var layer = _layers[i].Points;
                var upperLayer = _layers[i+1].Points;
                // Upper-layer items equal by type and location to a lower-layer item are replaced
                // by the lower instance, so an unchanged cluster is one object at both zooms.
                var toSwap = upperLayer.Join(layer, s => s, f => f, (s, f) => new { FromSecond = s, FromFirst = f },
                                             new IGeoLocatableComparer()).ToArray();
                foreach (var elements in toSwap)
                {
                    upperLayer.Remove(elements.FromSecond);
                    upperLayer.Add(elements.FromFirst);
                }
                // Runs after the swap, so swapped-in objects are still clusters here; each
                // one-point cluster is replaced by its item.
                for (var j = 0; j < layer.Count; j++)
                {
                    var t = ((PointCluster)layer[j]);
                    if ( t.PointsCount == 1)
                    {
                        layer[j] = t.Item;
                    }
                }
            }
        }
        public List<IGeoLocatable> CalculateGetLayerInternal(double desiredZoomLevel, IList<TPoint> points)
        {
            var sw = Stopwatch.StartNew();
            var zoomIntegerPart = (int)desiredZoomLevel;
            // 2 << (z-1) equals 2^z, halving metres per pixel each zoom: zoom 1 gives 78271.52,
            // zoom 10 about 152.87.
            var pixelLength = 156543.04 / (2 << (zoomIntegerPart - 1));
            // The first point's latitude sets the longitude scale for all points; at 60 degrees
            // the factor is 0.5.
            var lngToLatKoeff = Math.Cos(points.First().Location.Latitude * Math.PI / 180);
            var filteredPoints = new List<IGeoLocatable>();
            foreach (var point in points)
            {
                PointCluster nearestCluster = null;
                var nearestdistance = Double.MaxValue;
                // Each point joins the nearest cluster within the limit or starts one; centres
                // move as points join, so input order changes results.
                foreach (PointCluster pointCluster in filteredPoints)
                {
                    var dist = point.Location.GetDistanceToFast(pointCluster.Location, lngToLatKoeff);
                    var distInPixels = dist/pixelLength;
                    if (distInPixels < PIXEL_DISTANCE)
                    {
                        if (nearestCluster == null || distInPixels < nearestdistance)
                        {
                            nearestCluster = pointCluster;
                            nearestdistance = distInPixels;
                        }
                    }
                }
                if (nearestCluster != null)
                {
                    nearestCluster.AddPoint(point);
                }
                else
                {
                    filteredPoints.Add(new PointCluster(point));
                }
            }
            sw.Stop();
            return filteredPoints;
        }
    }
}
