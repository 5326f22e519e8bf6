/*
 * A hub tile that shows `Content` through `ContentTemplate` inside a clipped canvas. If the
 * rendered content fits, the tile shrinks to match its height. If it is taller than the tile, the
 * content scrolls slowly upward and back. A single storyboard, created in the constructor, is
 * retargeted to each new content control, and its scroll animation is added on the first overflow
 * only. `Stop` halts the scrolling and clears the storyboard's target property.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Dorvira.App.Controls
{
	public class PictureRotatorHubTile : Control
	{
		public static readonly DependencyProperty ContentTemplateProperty =
			DependencyProperty.Register("ContentTemplate", typeof(DataTemplate), typeof(PictureRotatorHubTile), new PropertyMetadata(null));

		public static readonly DependencyProperty ContentProperty =
			DependencyProperty.Register("Content", typeof(object), typeof(PictureRotatorHubTile), new PropertyMetadata(null));

		private Canvas _canvas;
		private Border _clipBorder;
		private ContentControl _control;
		private readonly Storyboard _sb;
		/// <summary>
		/// Stays null until content first overflows; once set, later size changes build no new
		/// animation.
		/// </summary>
		private Timeline _animation;

		public object Content
		{
			get { return GetValue(ContentProperty); }
			set { SetValue(ContentProperty, value); }
		}

		public DataTemplate ContentTemplate
		{
			get { return (DataTemplate)GetValue(ContentTemplateProperty); }
			set { SetValue(ContentTemplateProperty, value); }
		}

		public PictureRotatorHubTile()
		{
			// Repeats the scroll up to 10000 times, and `AutoReverse` plays every pass back down
			// again.
			_sb = new Storyboard {RepeatBehavior = new RepeatBehavior(10000), AutoReverse = true};
			DefaultStyleKey = typeof(PictureRotatorHubTile);
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			_canvas = this.GetTemplateChild("PART_Canvas") as Canvas;
			_clipBorder = this.GetTemplateChild("PART_Border") as Border;
			// The template must supply a Border named `PART_Border`; otherwise this line throws.
			// The clip uses the tile's `Width` and `Height` as they are at this moment.
			_clipBorder.Clip = new RectangleGeometry { Rect = new Rect(0, 0, Width, Height) };

			ShowContent();
		}

		private void ShowContent()
		{
			if (ContentTemplate == null)
				return;
			_control = new ContentControl { ContentTemplate = ContentTemplate, Content = Content };
			// Clearing the canvas leaves only the newest content control in it when the template
			// is applied again.
			_canvas.Children.Clear();
			_canvas.Children.Add(_control);

			Storyboard.SetTarget(_sb, _control);
			var tr = new TranslateTransform { X = 1, Y = 1 };
			_control.RenderTransformOrigin = new Point(0, 0);
			// The storyboard path goes through `RenderTransform`, so this `TranslateTransform`
			// must be in place before the storyboard begins.
			_control.RenderTransform = tr;
			Storyboard.SetTargetProperty(_sb,
				new PropertyPath("(UIElement.RenderTransform).(TranslateTransform.Y)"));
			_control.SizeChanged += ControlOnSizeChanged;
		}

		private void ControlOnSizeChanged(object sender, SizeChangedEventArgs sizeChangedEventArgs)
		{
			//http://stackoverflow.com/questions/278234/can-you-determine-the-rendered-width-and-height-of-text-and-set-a-textbox-to-a-c
			if (sizeChangedEventArgs.NewSize.Height <= Height)
			{
				// Content that fits sets the tile height to match it, but never below `MinHeight`.
				Height = Math.Max(MinHeight, sizeChangedEventArgs.NewSize.Height);
				return;
			}
			if (_animation != null)
				return;
			var h = sizeChangedEventArgs.NewSize.Height - Height;
			// Scroll time grows with the square root of the overflow: an excess of 400 gives
			// sqrt(4)*8 = 16 s.
			var t = Math.Pow(h / 100, 0.5) * 8;

			// Holds at 0 for 2 s, eases up by the overflow until t+2 s, then holds there until t+4
			// s; with an overflow of 400, that is 2 s, 18 s and 20 s.
			_animation = new DoubleAnimationUsingKeyFrames
			{
				KeyFrames =
				{
					new LinearDoubleKeyFrame {KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0)), Value = 0},
					new LinearDoubleKeyFrame {KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(2)), Value = 0},
					new EasingDoubleKeyFrame
					{
						KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(t + 2)),
						Value = -h,
						EasingFunction = new PowerEase { Power = 0.8, EasingMode = EasingMode.EaseInOut }
					},
					new LinearDoubleKeyFrame
					{
						KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(t + 4)),
						Value = -h
					}
				}
			};

			_sb.Children.Add(_animation);
			_sb.Begin();
		}
 
		public void Stop()
		{
			_sb.Stop();
			_sb.ClearValue(Storyboard.TargetPropertyProperty);
		}
	}
}
