/*
 * Maps a bound value to an object by comparing value.ToString() with each GenericCase's Case,
 * using invariant culture and ignoring case. The first match wins, so among duplicate cases only
 * the earliest counts. When nothing matches, Other is returned. ContentProperty lets the cases be
 * written directly as child elements in XAML.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Dorvira.App.Converters
{
	[ContentProperty("Cases")]
	public class GenericSwitchConverter : DependencyObject, IValueConverter
	{
		public GenericSwitchConverter()
		{
			Cases = new List<GenericCase>();
		}

		public object Other { get; set; }
		public List<GenericCase> Cases { get; set; }

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var condition = value.ToString();
			foreach (var c in Cases)
			{
				if (c.Case.Equals(condition, StringComparison.InvariantCultureIgnoreCase))
				{
					return c.Value;
				}
			}
			return Other;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
