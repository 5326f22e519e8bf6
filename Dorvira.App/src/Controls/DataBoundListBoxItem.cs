/*
 * Exposes the protected visual-state update of the Telerik list item publicly.
 */
using Telerik.Windows.Controls;

namespace Dorvira.App.Controls
{
	internal class DataBoundListBoxItem : RadDataBoundListBoxItem
	{
		public void ChangeVisualState(bool animate)
		{
			base.UpdateVisualState(animate);
		}
	}
}
