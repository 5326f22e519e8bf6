/*
 * Builds the text shown for category parameter values on the range wheels. An item with no Data
 * shows a fixed placeholder. A pair becomes a "from" text, a "to" text, a single value or an "a -
 * b" range.
 */
using System;
using Dorvira.AppServices.DataModels;
using Dorvira.AppServices.ViewModels;
using Dorvira.DomainEntities.Parameters;
using Dorvira.App.Views.Controls;
using System.Text.RegularExpressions;

namespace Dorvira.App.Converters
{
	public class CategoryValueTextExtractor : RangeLoopSelectorView.ITextExtractor
	{
		private const string UndefinedText = "Не важно";

		private string GetRangeParameterLabel(ListItemDataModel<CategoryParameterValue> o1, ListItemDataModel<CategoryParameterValue> o2)
		{
			// Removes a trailing comma plus "от" or "до" from o1's LabelOnPicker, ignoring case,
			// so "Price, от" becomes "Price". o2 is not read.
			var re = new Regex(@",\s*(от|до)$", RegexOptions.IgnoreCase);
			return re.Replace(o1.LabelOnPicker, String.Empty);
		}

		public string GetDisplayText(object o)
		{
			var item = (ListItemDataModel<CategoryParameterValue>)o;
			if (item.Data != null)
			{
				return item.Data.Title;
			}

			return UndefinedText;
		}

		public string GetPairDisplayText(object o1, object o2)
		{
			if (o1 == null && o2 == null)
			{
				return UndefinedText;
			}

			var from = ((ListItemDataModel<CategoryParameterValue>)o1).Data;
			var to = ((ListItemDataModel<CategoryParameterValue>)o2).Data;
			// When both Data are null, the parameter's own label is shown. When one side is null,
			// only the other side's bound is shown. For example, from Title "2000" and to null
			// gives "от 2000".
			if (ReferenceEquals(from, null) && ReferenceEquals(to, null))
			{
				return GetRangeParameterLabel((ListItemDataModel<CategoryParameterValue>)o1, (ListItemDataModel<CategoryParameterValue>)o2);
			}
			if (ReferenceEquals(from, null))
			{
				return String.Format("до {0}", GetDisplayText(o2));
			}
			if (ReferenceEquals(to, null))
			{
				return String.Format("от {0}", GetDisplayText(o1));
			}
			// Equal titles collapse to one value, so 5 to 5 shows "5" rather than "5 - 5".
			if (to.Title == from.Title)
			{
				return GetDisplayText(o1);
			}
			return String.Format("{0} - {1}", GetDisplayText(o1), GetDisplayText(o2));
		}
	}
}
