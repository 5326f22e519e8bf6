/*
 * Code-behind for a password page whose only app bar button calls the view model's CreateAd,
 * enabled while CanCreateAd holds. It also moves the title between two containers on rotation. The
 * title's portrait margin is saved first so it can be restored.
 */
using Dorvira.App.Controls.AppBarBind;
using Dorvira.App.Views.Controls;
using Caliburn.Micro;
using System.Windows;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Dorvira.AppServices.ViewModels.Pages;

namespace Dorvira.App.Views.Pages
{
	public partial class AdPasswordLoginPage : SipReadyPage
	{
		private readonly Thickness _portraitTitleMargin;

		public AdPasswordLoginPage()
		{
			InitializeComponent();
			Loaded += PageLoaded;
			OrientationChanged += OnOrientationChanged;
			// Read after InitializeComponent, so this is the margin set in XAML.
			_portraitTitleMargin = Title.Margin;
		}

		public override System.Windows.Controls.ScrollViewer GetScrollViewer()
		{
			return Scroll;
		}


		private void PageLoaded(object sender, RoutedEventArgs e)
		{
			AppBar
				.Setup<AdPasswordLoginPageViewModel>(this)
				.First((btn, vm) => vm.CreateAd(), vm => vm.CanCreateAd);
		}

		private void OnOrientationChanged(object sender, OrientationChangedEventArgs e)
		{
			if (e.Orientation == PageOrientation.PortraitUp)
			{
				// The title is removed from both containers before the insert because an element
				// can have only one parent.
				Panel.Children.Remove(Title);
				LayoutRoot.Children.Remove(Title);
				LayoutRoot.Children.Insert(0, Title);
				Title.Margin = _portraitTitleMargin;
				// Portrait hides the system tray; landscape shows it and uses a fixed title
				// margin.
				SystemTray.Opacity = 0d;
			}
			else
			{
				LayoutRoot.Children.Remove(Title);
				Panel.Children.Remove(Title);
				Panel.Children.Insert(0, Title);
				SystemTray.Opacity = 1d;
				Title.Margin = new Thickness(12, 24, 0, 0);
			}
		}
	}
}
