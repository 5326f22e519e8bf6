using Dorvira.App.Views.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.LoopingList;

namespace Dorvira.App.Controls
{
	/// <summary>
	/// Swaps the visual items of the looping list for DorviraLoopingListItem.
	/// </summary>
	public class DorviraLoopingList : RadLoopingList
	{
		protected override LoopingListItem CreateVisualItemInstance()
		{
			return new DorviraLoopingListItem();
		}
	}
}
