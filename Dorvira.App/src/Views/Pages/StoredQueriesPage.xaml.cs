/*
 * Shows the view model's stored queries as item controls, each with a staggered flip-in animation
 * and a shared context menu offering pin and delete. The list is rebuilt from scratch on every
 * Loaded event. The menu's Opening handler records the item under the menu in _underMenuControl,
 * and both Tap handlers act on that item, so they depend on Opening having run first. Selecting an
 * item passes its data model to the view model.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Dorvira.App.Views.Controls;
using Dorvira.AppServices.ViewModels.Pages;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Microsoft.Phone.Controls;

namespace Dorvira.App.Views.Pages
{

    public partial class StoredQueriesPage : PhoneApplicationPage
    {

        private readonly RadContextMenu _contextMenu;
        private StoredQueryItemControl _underMenuControl;

        static StoredQueriesPage()
        {
            // Runs once, before the first page instance, so the item type is added to AllowedTypes
            // only once however many pages are created.
            InteractionEffectManager.AllowedTypes.Add(typeof(StoredQueryItemControl));
        }

        public StoredQueriesPage()
        {
            InitializeComponent();
            Loaded += OnLoaded;
            List.SelectionChanged += ListOnSelectionChanged;
            _contextMenu = CreateContextMenu();
            // Sets which element type under the touch counts as focused; menu_Opening casts
            // e.FocusedElement to this type.
            RadContextMenu.SetFocusedElementType(List, typeof (StoredQueryItemControl));
        }

        private void ListOnSelectionChanged(object sender, SelectionChangedEventArgs selectionChangedEventArgs)
        {
            // Changes with no added item, such as removals, are ignored.
            if (selectionChangedEventArgs.AddedItems.Count < 1)
                return;
            // The list holds the item controls themselves, so the data model comes from each
            // control's DataContext.
            var item = ((FrameworkElement)selectionChangedEventArgs.AddedItems[0]).DataContext;
            ViewModel.OnItemClick((Dorvira.AppServices.DataModels.StoredQueryDataModel)item);
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            AddItems();
        }

        private void AddItems()
        {
            var items = ViewModel.GetStoredQueries().Select(i => new StoredQueryItemControl(i) {DataContext = i});
            // Clearing first means each Loaded call rebuilds the list instead of appending
            // duplicates.
            List.Items.Clear();
            // Starting at -1 and incrementing first gives the first item index 0. For example, the
            // fourth item gets index 3 and starts 0.3 s late.
            var idx = -1;
            foreach (var item in items)
            {
                idx++;
                item.SetAnimation(CreateAnimation(idx));
                item.Width = List.Width;
                List.Items.Add(item);
                RadContextMenu.SetContextMenu(item, _contextMenu);
            }
        }

        private Storyboard CreateAnimation(int idx)
        {
            var storyboard = new Storyboard();

            // Animates RotationX to 0 over 0.225 s. BeginTime of idx × 0.1 s staggers the items,
            // so idx 2 starts at 0.2 s.
            var anim = new DoubleAnimation
            {
                To = 0d,
                Duration = new Duration(TimeSpan.FromSeconds(0.225)),
                BeginTime = TimeSpan.FromSeconds(idx * 0.1)
            };

            storyboard.Children.Add(anim);
            Storyboard.SetTargetProperty(anim, new PropertyPath("(UIElement.Projection).(PlaneProjection.RotationX)"));

            return storyboard;
        }

        private AppServices.ViewModels.Pages.StoredQueriesPageViewModel ViewModel
        {
            get { return (Dorvira.AppServices.ViewModels.Pages.StoredQueriesPageViewModel)DataContext; }
        }

        private RadContextMenu CreateContextMenu()
        {
            var menu = new RadContextMenu();

            menu.Opening += menu_Opening;

            var pinItem = new RadContextMenuItem { Content = "на рабочий стол" };
            pinItem.Tap += PinOnTap;
            // Starts disabled; menu_Opening enables it when CanCreateTile allows it for the item
            // under the menu.
            pinItem.IsEnabled = false;

            var deleteItem = new RadContextMenuItem { Content = "удалить" };
            deleteItem.Tap += DeleteOnTap;

            menu.Items.Add(pinItem);
            menu.Items.Add(deleteItem);

            return menu;
        }

        private void menu_Opening(object sender, ContextMenuOpeningEventArgs e)
        {
            _underMenuControl = (StoredQueryItemControl) e.FocusedElement;
            var menu = (RadContextMenu) sender;
            // Relies on the pin item being the first item added in CreateContextMenu.
            var pinMenuItem = (RadContextMenuItem) menu.Items[0];

            pinMenuItem.IsEnabled = ViewModel.CanCreateTile(_underMenuControl.Data);
        }

        private void DeleteOnTap(object sender, GestureEventArgs gestureEventArgs)
        {
            // _underMenuControl still refers to the removed control, so the calls below can still
            // read its Data.
            List.Items.Remove(_underMenuControl);
            ViewModel.Delete(_underMenuControl.Data);
            ViewModel.DeleteTile(_underMenuControl.Data);
        }

        private void PinOnTap(object sender, GestureEventArgs gestureEventArgs)
        {
            ViewModel.PinToStart(_underMenuControl.Data);
        }

    }

}
