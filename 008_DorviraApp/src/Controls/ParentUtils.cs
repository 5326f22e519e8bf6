using System.Linq;
using System.Windows;
using Dorvira.App.Interaction;
using Telerik.Windows.Controls;

namespace Dorvira.App.Controls
{
	public class ParentUtils
	{
		/// <summary>
		/// Attached property that pushes its value onto the nearest enclosing
		/// RadDataBoundListBoxItem, so a template can hide its whole row.
		/// </summary>
		public static readonly DependencyProperty VisibilityProperty = DependencyProperty.RegisterAttached("Visibility", typeof(Visibility),
			typeof(ParentUtils), new PropertyMetadata(default(Visibility), PropertyChangedCallback));

		private static void PropertyChangedCallback(DependencyObject dependencyObject,
			DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
		{
			// Throws when the element has no RadDataBoundListBoxItem ancestor, including when it
			// is not yet in the visual tree.
			var radDataBoundListBoxItem = dependencyObject.Ancestors<RadDataBoundListBoxItem>().First();
			radDataBoundListBoxItem.Visibility = (Visibility)dependencyPropertyChangedEventArgs.NewValue;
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
