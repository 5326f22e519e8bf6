/*
 * Formats amounts as whole numbers with grouped thousands. Non-null values are converted to Int32.
 * A FormatException returns the input unchanged. Null gives null.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Dorvira.App.Converters
{
	public class MoneyConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return GetMoneyString(value);
		}

		/// <summary>
		/// Uses the "N" format with zero decimals and a no-break space between groups, so 1234567
		/// becomes "1 234 567" and the number is never split across a line wrap.
		/// </summary>
		static readonly NumberFormatInfo numberFormatInfo = new NumberFormatInfo
			{
				NumberGroupSeparator = '\u00A0'.ToString(),
				NumberDecimalDigits = 0
			};

		public static object GetMoneyString(object value)
		{
			if (value == null) return null;

			try
			{
				var intVal = System.Convert.ToInt32(value);
				return GetMoneyString(intVal);
			}
			catch (FormatException)
			{
				return value;
			}
		}

		
		public static string GetMoneyString(int intVal)
		{
			return String.Format(numberFormatInfo, "{0:N}", intVal);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
