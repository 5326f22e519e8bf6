/*
 * A one-way converter that picks a brush for a city or region list item. It returns
 * NotSelectedBrush when the item has no Data and SelectedBrush otherwise. The value must be a
 * ListItemDataModel of CityOrRegion, and ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using Dorvira.AppServices.DataModels;
using Dorvira.DomainEntities;

namespace Dorvira.App.Converters
{
	public class CityForegroundSelector : IValueConverter
	{
		public Brush SelectedBrush { get; set; }

		public Brush NotSelectedBrush { get; set; }

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var item = (ListItemDataModel<CityOrRegion>) value;
			if (item.Data == null)
				return NotSelectedBrush;
			return SelectedBrush;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
