/*
 * Pairs a zoom level with its items; Clusterizer edits the Points list in place while normalizing.
 */
using System.Collections.Generic;

namespace ClusteredMap
{
    class ZoomAlignedLayer
    {
        public double ZoomLevel { get; set; }
        public List<IGeoLocatable> Points { get; set; }

        public ZoomAlignedLayer(double zoomLevel, List<IGeoLocatable> points)
        {
            ZoomLevel = zoomLevel;
            Points = points;
        }
    }
}
