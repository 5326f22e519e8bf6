/*
 * A single-list popup picker. Content shows one ItemSelector over Items with nothing preselected.
 * Picking an item stores it and closes the popup. TryGoBack always returns false.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dorvira.App.Controls.Selectors
{
	public class OnePagePopupSelector<T> : PopupSelector<T>
	{
		private void OnItemSelected(object sender, ItemSelector.ItemSelectedEventArgs e)
		{
			_selectedItem = (T)e.Item;
			ApplyState(SelectorState.ClosedAlready);
		}

		protected override void OnContentState()
		{
			_popup.Content = new ItemSelector(Items, Title, OnItemSelected, null, ItemTemplate);
		}

		protected override bool TryGoBack()
		{
			return false;
		}
	}
}
