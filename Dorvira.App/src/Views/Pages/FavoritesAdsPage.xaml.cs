/*
 * Favourites page where a context menu on a list item removes that item's data through the view
 * model. The menu records which item it opened on, and the tap handler reads that item.
 */
using System.Windows;
using System.Windows.Controls;
using Dorvira.AppServices.ViewModels.Pages;
using Caliburn.Micro;
using Microsoft.Phone.Controls;
using Telerik.Windows;
using Telerik.Windows.Controls;

namespace Dorvira.App.Views.Pages
{
    public partial class FavoritesAdsPage : PhoneApplicationPage
    {
        private FavoritesAdsPageViewModel ViewModel { get { return (FavoritesAdsPageViewModel)DataContext; } }
        private RadDataBoundListBoxItem _focusedItem;

        public FavoritesAdsPage()
        {
            InitializeComponent();

            RadContextMenu.SetFocusedElementType(List, typeof(RadDataBoundListBoxItem));
        }

        private void RadContextMenu_OnOpening(object sender, ContextMenuOpeningEventArgs e)
        {
            // Opening anywhere but on an item is cancelled, so _focusedItem is set whenever the
            // remove tap can run.
            _focusedItem = e.FocusedElement as RadDataBoundListBoxItem;
            if (_focusedItem == null)
            {
                e.Cancel = true;
            }
        }

        private void UIElement_OnTap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            ViewModel.Remove(_focusedItem.DataContext);
        }
    }
}
