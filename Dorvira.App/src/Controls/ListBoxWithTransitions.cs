/*
 * A Telerik data-bound list box that turns its items in and out of view. Each new container gets
 * an opening storyboard that swings it from -90 to 0 degrees once it loads, delayed according to
 * how many containers came before it. A tap on a real item disables input, raises
 * `ItemPreselected`, tints the item and folds away every visible item. Only when the last fold has
 * finished does it run the base tap handling and turn input back on.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;

namespace Dorvira.App.Controls
{
	public class ListBoxWithTransitions : RadDataBoundListBox
	{
		public event Action ItemPreselected = () => { };

		/// <summary>
		/// Counts every container ever created and is never reset; it drives the stagger of the
		/// opening animations.
		/// </summary>
		private int _idx;

		public void PlayCloseAnimation(Action callback)
		{
			// Can't play transform animation on loaded items
			// http://www.telerik.com/forums/projectionclientsize-in-complex-templates

			Storyboard lastSb = null;
			for (var i = 0; i < ViewportItems.Length; i++)
			{
				var item = ViewportItems[i];
				// A fresh projection clears any rotation left by the opening animation; because
				// one is now present, `CreateCloseStoryboard` keeps it as it is.
				item.Projection = new PlaneProjection();
				var storyBoard = CreateCloseStoryboard(item, i);
				storyBoard.Begin();
				// Delays grow with the index and stop growing at 1/3 s, so the storyboard for the
				// highest index never finishes before the others.
				lastSb = storyBoard;
			}
			if (lastSb == null)
			{
				// If no items are visible, there is nothing to wait for, and the callback is only
				// queued.
				if (callback != null)
					Dispatcher.BeginInvoke(callback);
				return;
			}
			lastSb.Completed += (sender, e) =>
			{
				if (callback != null)
					Dispatcher.BeginInvoke(callback);
			};
		}

		protected override RadVirtualizingDataControlItem GetContainerForItemOverride()
		{
			var item = base.GetContainerForItemOverride();
			var storyBoard = CreateOpenStoryboard(item, _idx++);
			// The storyboard is built now but started on `Loaded`, so the rotation runs once the
			// container is part of the visual tree.
			item.Loaded += (sender, e) => storyBoard.Begin();
			return item;
		}

		protected override void OnItemTap(RadDataBoundListBoxItem item, UIElement container, UIElement originalSource, Point hitPoint)
		{
			// Data items whose runtime type is exactly `object` ignore taps.
			if (item.AssociatedDataItem.Value.GetType() == typeof(object))
				return;
			// Further taps are blocked until the close animation completes and the base handler
			// has run.
			IsHitTestVisible = false;
			ItemPreselected();
			item.Foreground = (Brush)Application.Current.Resources["PhoneAccentBrush"];
			PlayCloseAnimation(() =>
			{
				base.OnItemTap(item, container, originalSource, hitPoint);
				IsHitTestVisible = true;
			});
		}

		private static Storyboard CreateCloseStoryboard(UIElement container, int index)
		{
			if (container.Projection == null)
				container.Projection = new PlaneProjection() { CenterOfRotationX = 0.3 };

			var sb = new Storyboard();
			// Gives a stagger of index/30 s, capped at 1/3 s from index 10 onward; index 3 waits
			// 0.1 s.
			var delay = index < 10 ? TimeSpan.FromSeconds((float)index / 30) : TimeSpan.FromSeconds(1f / 3);

			sb.Children.Add(new DoubleAnimation
			{
				From = 0,
				To = 90,
				Duration = new Duration(TimeSpan.FromSeconds(0.2)),
				BeginTime = delay
			});

			Storyboard.SetTarget(sb, container);
			Storyboard.SetTargetProperty(sb, new PropertyPath("(FrameworkElement.Projection).(PlaneProjection.RotationX)"));

			return sb;
		}


		private static Storyboard CreateOpenStoryboard(UIElement container, int index)
		{
			if (container.Projection == null)
				container.Projection = new PlaneProjection() { CenterOfRotationX = 0.3, RotationX = -90 };

			var sb = new Storyboard();
			// Adds 0.1 s to the close stagger: index 0 starts at 0.1 s, index 3 at 0.2 s, and
			// index 10 or above at about 0.433 s.
			var delay = TimeSpan.FromSeconds(1f / 10) + (index < 10 ? TimeSpan.FromSeconds((float)index / 30) : TimeSpan.FromSeconds(1f / 3));

			sb.Children.Add(new DoubleAnimation
			{
				From = -90,
				To = 0,
				Duration = new Duration(TimeSpan.FromSeconds(0.3)),
				BeginTime = delay
			});

			Storyboard.SetTarget(sb, container);
			Storyboard.SetTargetProperty(sb, new PropertyPath("(FrameworkElement.Projection).(PlaneProjection.RotationX)"));

			return sb;
		}
	}
}
