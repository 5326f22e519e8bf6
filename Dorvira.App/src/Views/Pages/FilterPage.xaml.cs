/*
 * Code-behind for the filter page. Once the page has loaded, it builds the application bar: the
 * first button calls the view model's Ready, paired with a condition that reads IsLoaded, and the
 * second button calls Reset. On orientation changes it moves the title between the root grid and
 * the panel and adjusts the title margin and system tray opacity.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Dorvira.App.Controls;
using Dorvira.App.Controls.AppBarBind;
using Dorvira.App.Converters;
using Dorvira.AppServices.ViewModels.Pages;
using Dorvira.DomainLogic;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace Dorvira.App.Views.Pages
{
	[ExcludeFromCodeCoverage]
	public partial class FilterPage
	{
        private readonly Thickness _portraitTitleMargin;

		public FilterPage()
		{
			InitializeComponent();
            
			OrientationChanged += PageOrientationChanged;
			Loaded += OnLoaded;
            
		    // Saves the margin set in XAML so portrait mode can restore it after landscape has
		    // replaced it with fixed values.
		    _portraitTitleMargin = Title.Margin;
		}

		void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
		{
			AppBar.Setup<FilterPageViewModel>(this).First((btn, vm) => vm.Ready(), vm => vm.IsLoaded)
			      			.Second((btn, vm) => vm.Reset());
		}

        void PageOrientationChanged(object sender, OrientationChangedEventArgs e)
        {
            if (e.Orientation == PageOrientation.PortraitUp)
            {
                // The title may sit in either container, so it is removed from both, because an
                // element cannot be inserted while it still has a parent.
                Panel.Children.Remove(Title);
                LayoutRoot.Children.Remove(Title);

                // Index 0 places the title ahead of the other children.
                LayoutRoot.Children.Insert(0, Title);
                Title.Margin = _portraitTitleMargin;
                SystemTray.Opacity = 0;
            }
            else
            {
                LayoutRoot.Children.Remove(Title);
                Panel.Children.Remove(Title);

                Panel.Children.Insert(0, Title);
                SystemTray.Opacity = 1;
                // Landscape uses a fixed margin because the title now sits inside the panel.
                Title.Margin = new Thickness(12, 24, 0, 12);
            }
        }

        public override ScrollViewer GetScrollViewer()
        {
            return Scroll;
        }

	}
}
