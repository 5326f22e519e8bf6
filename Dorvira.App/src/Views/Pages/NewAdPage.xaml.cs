/*
 * Code-behind for a page that moves its title between the root layout and the inner panel as the
 * orientation changes, and returns Scroll from the GetScrollViewer override. On Loaded it sets up
 * the first application bar button and links photo events between the view model and the photo
 * control. The view model is read from DataContext on each access, so DataContext must be a
 * NewAdPageViewModel by the time the page loads.
 */
using System.Windows;
using System.Windows.Controls;
using Dorvira.App.Controls;
using Dorvira.App.Controls.AppBarBind;
using Dorvira.App.Views.Controls;
using Dorvira.AppServices.ViewModels.Pages;
using Dorvira.Core;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace Dorvira.App.Views.Pages
{
    public partial class NewAdPage : SipReadyPage
    {

        private readonly Thickness _portraitTitleMargin;

        private IFluentAppBar<NewAdPageViewModel> _fluentAppBar;

        public NewAdPage()
        {
            InitializeComponent();
            Loaded += PageLoaded;
            OrientationChanged += OnOrientationChanged;
            // Saves the margin set in XAML so that returning to portrait can restore it, because
            // landscape overwrites Title.Margin with a fixed value.
            _portraitTitleMargin = Title.Margin;
        }

        private void OnOrientationChanged(object sender, OrientationChangedEventArgs e)
        {
            if (e.Orientation == PageOrientation.PortraitUp)
            {
                // Removes Title from both possible parents before inserting it, since an element
                // can have only one parent. Removing from a collection that lacks it has no
                // effect, so this works whatever the previous orientation was.
                Panel.Children.Remove(Title);
                LayoutRoot.Children.Remove(Title);
                LayoutRoot.Children.Insert(0, Title);

                Title.Margin = _portraitTitleMargin;
                SystemTray.IsVisible = true;

                Scroll.Margin = new Thickness(12, 0, 12, 0);
                // Portrait keeps 72 below the panel, and landscape sets this to zero.
                Panel.Margin = new Thickness(0, 0, 0, 72);
            }
            else
            {
                LayoutRoot.Children.Remove(Title);
                Panel.Children.Remove(Title);
                Panel.Children.Insert(0, Title);
                
                SystemTray.IsVisible = false;
                Title.Margin = new Thickness(12, 24, 0, 12);
                
                // Any orientation other than PortraitUp ends up here. LandscapeLeft gets
                // (12,0,84,0), and every other orientation gets the wider margin on the left,
                // (84,0,12,0).
                Scroll.Margin = e.Orientation == PageOrientation.LandscapeLeft ? new Thickness(12, 0, 84, 0) : new Thickness(84, 0, 12, 0) ;
                Panel.Margin = new Thickness(0, 0, 0, 0);
                
            }
            
        }

        public override ScrollViewer GetScrollViewer()
        {
            return Scroll;
        }

        private NewAdPageViewModel ViewModel
        {
            // The cast runs on every read, so a DataContext of another type throws
            // InvalidCastException.
            get { return (NewAdPageViewModel)DataContext; }
        }

        private void PageLoaded(object sender, RoutedEventArgs e)
        {
            // The first button submits the ad and is enabled only while CanProceedWithAdSubmission
            // is true. Loaded fires again when the page comes back, as from the photo chooser, so
            // the bar is set up once and the handlers below are removed before they are added.
            if (_fluentAppBar == null)
                _fluentAppBar = AppBar
                    .Setup<NewAdPageViewModel>(this)
                    .First((btn, vm) => vm.ProceedWithAdSubmission(), vm => vm.CanProceedWithAdSubmission);

            // photo
            ViewModel.PhotoDataModel.SelectPhoto -= PhotoControl.SelectPhoto;
            ViewModel.PhotoDataModel.SelectPhoto += PhotoControl.SelectPhoto;
            PhotoControl.PhotoSelected -= ViewModel.PhotoDataModel.PhotoSelected;
            // The two subscriptions run in opposite directions: the data model's SelectPhoto calls
            // into the control, and the control's PhotoSelected calls back into the data model.
            PhotoControl.PhotoSelected += ViewModel.PhotoDataModel.PhotoSelected;
        }

    }

}
