/*
 * Draws a map marker for a cluster of points. The marker is a blue box showing the point count,
 * with a triangular tail underneath. The base constructor builds it by calling
 * CreateInnerControls.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using ClusteredMap;

namespace Dorvira.App.Controls
{
	public class ClusterPushpin : PushpinBase
	{
		/// <summary>
		/// Static, so one brush is shared by every cluster marker.
		/// </summary>
		private static readonly Brush _backgroundBrush = new SolidColorBrush(Color.FromArgb(255, 50, 120, 176));
		private static readonly Thickness _textBlockMargin = new Thickness(6, 4, 6, 4);

		public ClusterPushpin(IGeoLocatable model) : base(model)
		{
		}

		protected override void CreateInnerControls()
		{
			// PushpinBase stores the model in Tag before it calls this, so Tag is already set
			// here. The cast throws if the model is not a PointCluster.
			var markerModel = (PointCluster) Tag;
			var stackPanel = new StackPanel();
			// The minimum size keeps the box at 29 by 31 even for a one-digit count.
			var cluster = new Grid
			              	{
			              		MinWidth = 29,
			              		MinHeight = 31,
			              		Background = _backgroundBrush,
			              		Children =
			              			{
			              				new TextBlock
			              					{
			              						Margin = _textBlockMargin,
			              						Text = markerModel.PointsCount.ToString(),
			              						Foreground = ForegroundBrush,
			              						VerticalAlignment = VerticalAlignment.Center,
			              						HorizontalAlignment = HorizontalAlignment.Center
			              					}
			              			}
			              	};

			stackPanel.Children.Add(cluster);
			// The points (0,0), (0,29) and (29,0) make a right triangle with a 29-wide top edge
			// along the box's left side, forming a tail that points down from the box's left
			// corner.
			stackPanel.Children.Add(new Polygon
			                        	{
			                        		Points = new PointCollection
			                        			{
			                        				new Point(0, 0),
			                        				new Point(0, 29),
			                        				new Point(29, 0),
			                        			},
			                        		Fill = _backgroundBrush
			                        	});
			Content = stackPanel;
		}
	}
}
