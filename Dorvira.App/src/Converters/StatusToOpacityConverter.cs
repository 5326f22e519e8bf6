/*
 * Maps an AdStatus to an opacity. The four statuses grouped together get 0.3, while Active and
 * every other status get full opacity of 1. The static overload lets code use the same mapping
 * without a binding. The converter is one-way, and ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dorvira.DomainEntities;

namespace Dorvira.App.Converters
{
	public class StatusToOpacityConverter : IValueConverter
	{
		public static double Convert(AdStatus adStatus)
		{
			const double fullOpacity = 1;
			const double lowOpacity = 0.3;

			switch (adStatus)
			{
				case AdStatus.Active:
					return fullOpacity;
				case AdStatus.MasttroyHighPriority:
				case AdStatus.MasttroyLowPriority:
				case AdStatus.MasttroyCleared:
				case AdStatus.MasttroyRejected:
					return lowOpacity;
				default:
					return fullOpacity;
			}
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var adStatus = (AdStatus)value;
			return Convert(adStatus);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
