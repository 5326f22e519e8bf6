/*
 * List box that creates plain RadDataBoundListBoxItem containers. Its SelectItem override does
 * nothing, so no selected state is applied to the items.
 */
using Telerik.Windows.Controls;

namespace Lanvoto.App.UserControls
{
	public class FastRadDataBoundListBox : RadDataBoundListBox
	{
		protected override RadVirtualizingDataControlItem GetContainerForItemOverride()
		{
			return new RadDataBoundListBoxItem();
		}

		protected override void SelectItem(RadDataBoundListBoxItem visualItem, bool select)
		{
		}
	}
}
