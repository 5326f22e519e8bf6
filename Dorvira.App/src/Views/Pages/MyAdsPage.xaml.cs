/*
 * Lists the user's own ads with a context menu whose item removes an ad. The menu opens only over
 * a list item whose ad is not active. The item it opens on is kept in _focusedItem, and the menu
 * tap passes that item's data to the view model's Remove.
 */
using System.Windows;
using System.Windows.Input;
using Dorvira.AppServices.DataModels;
using Dorvira.AppServices.ViewModels.Pages;
using Dorvira.DomainEntities;
using Dorvira.DomainLogic;
using Microsoft.Phone.Controls;
using Telerik.Windows;
using Telerik.Windows.Controls;
using GestureEventArgs = System.Windows.Input.GestureEventArgs;

namespace Dorvira.App.Views.Pages
{
    public partial class MyAdsPage : PhoneApplicationPage
    {
        private MyAdsPageViewModel ViewModel
        {
            get { return (MyAdsPageViewModel)DataContext; }
        }

        public MyAdsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set only when the context menu opens; it is null when the menu was cancelled.
        /// </summary>
        RadDataBoundListBoxItem _focusedItem;
        private void RadContextMenu_OnOpening(object sender, ContextMenuOpeningEventArgs e)
        {
            _focusedItem = e.FocusedElement as RadDataBoundListBoxItem;
            if (_focusedItem == null)
            {
                // A press outside a list item opens no menu.
                e.Cancel = true;
                return;
            }
            var data = (AdDataModel)_focusedItem.DataContext;
            // Active ads get no menu; the field is cleared so that no stale item is kept.
            if (data.Status == AdStatus.Active)
            {
                _focusedItem = null;
                e.Cancel = true;
            }
        }

        private void UIElement_OnTap(object sender, GestureEventArgs e)
        {
            // Removes the item whose context menu was opened, taken from the field set in
            // RadContextMenu_OnOpening.
            ViewModel.Remove(_focusedItem.DataContext);
        }
    }
}
