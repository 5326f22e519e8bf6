/*
 * Keeps a map layer of pushpins in step with a clustered view of ItemsSource. Setting ItemsSource
 * builds the layer and the debounce timer once, then rebuilds the clusterizer from the items and
 * redraws. Each redraw asks the clusterizer for the layer that matches the map's zoom, keeps the
 * points near the visible area, and diffs them against the pins already shown, so only the changed
 * pins are removed or created. New pins come from PushpinRequested subscribers, which must supply
 * a control.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Threading;
using Microsoft.Phone.Controls.Maps;
using Microsoft.Phone.Controls.Maps.Core;

namespace ClusteredMap
{
    public class ClusterizeBehavior : Behavior<MapCore>
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof (IList), typeof (ClusterizeBehavior),
                new PropertyMetadata(default(IList), PropertyChangedCallback));

        /// <summary>
        /// Runs on every ItemsSource change. Initialize returns early after its first call, so
        /// later changes only rebuild items and pins, and AssociatedObject must already be set.
        /// </summary>
        private static void PropertyChangedCallback(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var behavior = (ClusterizeBehavior) dependencyObject;
            behavior.Initialize();
            behavior.InitializeItems();
        }

        private void InitializeItems()
        {
            // Clearing the layer and the shown list together keeps them in step, so the next diff
            // treats every point as new.
            _pointsLayer.Children.Clear();
            _pointsThatAreShown = new List<IGeoLocatable>();
            CreateClusterizer();
            UpdateUIControls();
        }


        private void Initialize()
        {
            if (_isInitialized)
            {
                return;
            }
            _pointsLayer = new MapLayer();
            _previousZoomLevel = 0;
            _timer = new DispatcherTimer {Interval = TimeSpan.FromMilliseconds(150)};
            _timer.Tick += (sender, e) => UpdateUIControls();
            AssociatedObject.Children.Add(_pointsLayer);
            _isInitialized = true;
        }

        /// <summary>
        /// Restarting the timer debounces view changes, so the redraw runs once the view has been
        /// still for 150 ms.
        /// </summary>
        private void MapViewChanged(object sender, MapEventArgs e)
        {
            _timer.Stop();
            _timer.Start();
        }

        private void UpdateUIControls()
        {
            _timer.Stop();
            double zoomLevel;

            // The clusterizer reports, through zoomLevel, the zoom level of the layer it returned,
            // and that value is stored below.
            var pointsToShow = _clusterizer.GetLayer(AssociatedObject.ZoomLevel, out zoomLevel)
                .Where(p => AssociatedObject.BoundingRectangle.ContainsApprox(p.Location, 25))
                .ToList();

            // When no point is in view, the pins already shown are left in place rather than
            // cleared.
            if (pointsToShow.Any())
            {
                UpdateShownPoints(pointsToShow);
            }
            _previousZoomLevel = zoomLevel;
        }
        
        public void UpdateShownPoints(List<IGeoLocatable> pointsToShow)
        {
            // Both differences are materialized with ToList before RemovePoints changes
            // _pointsThatAreShown, because a lazy Except would read the list while it changes.
            var pointsToAdd = pointsToShow.Except(_pointsThatAreShown, new IGeoLocatableComparer()).ToList();
            var pointsToRemove = _pointsThatAreShown.Except(pointsToShow, new IGeoLocatableComparer()).ToList();

            RemovePoints(pointsToRemove);
            AddPoints(pointsToAdd);
        }

        private void AddPoints(IList<IGeoLocatable> pointsToAdd)
        {
            foreach (var point in pointsToAdd)
            {
                var control = RequestPushpin(point);
                // BottomLeft anchors the bottom-left corner of each control at its point.
                _pointsLayer.AddChild(control, point.Location, PositionOrigin.BottomLeft);
            }

            _pointsThatAreShown.AddRange(pointsToAdd);
        }

        private UIElement RequestPushpin(IGeoLocatable point)
        {
            var args = new PushpinRequestEventArgs(point);
            var handler = PushpinRequested;
            if (handler != null)
            {
                handler(this, args);
            }

            if (args.Control == null)
            {
                // No subscriber set args.Control, so a missing handler fails loudly instead of
                // adding an empty pin.
                throw new InvalidOperationException(
                    "Please subscribe PushpinRequested event and provide UI control");
            }

            return args.Control;
        }

        public event EventHandler<PushpinRequestEventArgs> PushpinRequested;

        private void RemovePoints(IList<IGeoLocatable> pointsToRemove)
        {
            // ToArray copies the children, so removing from the layer does not disturb the loop.
            // Each child must be a FrameworkElement whose Tag holds its point, or the casts throw.
            foreach (var child in _pointsLayer.Children.ToArray())
            {
                var element = (FrameworkElement) child;
                var locatable = (IGeoLocatable) element.Tag;
                if (pointsToRemove.Contains(locatable))
                {
                    _pointsLayer.Children.Remove(element);
                    _pointsThatAreShown.Remove(locatable);
                }
            }
        }

        private void CreateClusterizer()
        {
            _clusterizer = new Clusterizer<IGeoLocatable>();

            // Every ItemsSource entry must implement IGeoLocatable, or the Cast throws. A null
            // ItemsSource leaves the map without pins.
            _clusterizer.Initialize(
                (ItemsSource ?? new List<IGeoLocatable>()).Cast<IGeoLocatable>().ToList(),
                AssociatedObject.ZoomLevel);
        }

        public IList ItemsSource
        {
            get { return (IList) GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        private Clusterizer<IGeoLocatable> _clusterizer;
        private List<IGeoLocatable> _pointsThatAreShown;
        private double _previousZoomLevel;
        private MapLayer _pointsLayer;
        private DispatcherTimer _timer;
        private bool _isInitialized;
    }
}
