/*
 * Base for map markers. It stores the model in Tag, has the subclass build the content, and fades
 * the marker from transparent to opaque over one second on each Loaded event. Mouse down and up
 * events are marked handled, so they stop at the marker.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using ClusteredMap;

namespace Dorvira.App.Controls
{
	[ContentProperty("Content")]
	public abstract class PushpinBase : ContentControl
	{
		protected static readonly Brush ForegroundBrush = new SolidColorBrush(Colors.White);
		private static readonly PropertyPath _opacityPath = new PropertyPath("Opacity");
		private static readonly EasingFunctionBase _easing = new QuadraticEase();
		private Storyboard _animation;

		protected abstract void CreateInnerControls();

		protected PushpinBase(IGeoLocatable model)
		{
			// Caches the marker's rendering as a bitmap.
			CacheMode = new BitmapCache();
			// Must be set before CreateInnerControls, because subclasses read the model from Tag
			// there.
			Tag = model;
			CreateInnerControls();
			CreateFadeInAnimation();
			// Loaded can fire again after a marker is re-added, and each time it replays the
			// fade-in.
			Loaded += OnLoaded;
		}

		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			e.Handled = true;
		}

		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			e.Handled = true;
		}

		private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
		{
			PlayAnimation();
		}

		private void CreateFadeInAnimation()
		{
			var animation = new DoubleAnimation();
			animation.From = 0;
			animation.Duration = new Duration(TimeSpan.FromSeconds(1));
			animation.To = 1;
			animation.EasingFunction = _easing;
			Storyboard.SetTarget(animation, this);
			Storyboard.SetTargetProperty(animation, _opacityPath);
			_animation = new Storyboard();
			_animation.Children.Add(animation);
		}

		private void PlayAnimation()
		{
			_animation.Begin();
		}
	}
}
