/*
 * Provides an attached Visibility property. When it is set on an element inside a Telerik
 * data-bound list, the value is copied onto the nearest enclosing RadDataBoundListBoxItem, showing
 * or hiding the whole row. If that ancestor cannot be found when the value changes, the copy is
 * deferred once to the element's Loaded event.
 */
using System.Linq;
using System.Windows;
using Dorvira.App.Interaction;
using Telerik.Windows.Controls;

namespace Dorvira.App.Controls
{
	public class ParentUtils
	{
		/// <summary>
		/// The default is Visible. The callback runs only on a change, so setting Visible on a
		/// fresh element copies nothing.
		/// </summary>
		public static readonly DependencyProperty VisibilityProperty = DependencyProperty.RegisterAttached("Visibility", typeof(Visibility),
			typeof(ParentUtils), new PropertyMetadata(default(Visibility), PropertyChangedCallback));

		private static void PropertyChangedCallback(DependencyObject dependencyObject,
			DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
		{
			// An element not yet in its row, as while a template loads, passes the value on once it
			// is loaded.
			var radDataBoundListBoxItem = dependencyObject.Ancestors<RadDataBoundListBoxItem>().FirstOrDefault();
			if (radDataBoundListBoxItem != null)
				radDataBoundListBoxItem.Visibility = (Visibility)dependencyPropertyChangedEventArgs.NewValue;
			else if (dependencyObject is FrameworkElement)
				((FrameworkElement)dependencyObject).Loaded += ElementOnLoaded;
		}

		private static void ElementOnLoaded(object sender, RoutedEventArgs routedEventArgs)
		{
			var element = (FrameworkElement)sender;
			// Unhooks first, so each deferred subscription runs only once.
			element.Loaded -= ElementOnLoaded;
			var radDataBoundListBoxItem = element.Ancestors<RadDataBoundListBoxItem>().FirstOrDefault();
			if (radDataBoundListBoxItem != null)
				radDataBoundListBoxItem.Visibility = GetVisibility(element);
		}

		public static void SetVisibility(UIElement element, Visibility value)
		{
			element.SetValue(VisibilityProperty, value);
		}

		public static Visibility GetVisibility(UIElement element)
		{
			return (Visibility)element.GetValue(VisibilityProperty);
		}
	}
}
