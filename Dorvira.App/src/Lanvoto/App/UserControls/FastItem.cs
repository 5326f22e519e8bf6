/*
 * List item container whose default style is keyed to its own type.
 */
using Telerik.Windows.Controls;

namespace Lanvoto.App.UserControls
{
	public class FastItem : RadVirtualizingDataControlItem
	{
		public FastItem()
		{
			DefaultStyleKey = typeof (FastItem);
		}
	}
}
