/*
 * Page code-behind that wires the first app bar button to CreateAd, guarded by CanCreateAd, once
 * the page has loaded. On rotation it moves Title to the top of LayoutRoot in portrait and to the
 * top of Panel in landscape.
 */
using System.Windows;
using System.Windows.Controls;
using Dorvira.App.Controls.AppBarBind;
using Dorvira.App.Views.Controls;
using Dorvira.AppServices.ViewModels.Pages;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace Dorvira.App.Views.Pages
{
	public partial class AdPasswordPage : SipReadyPage
	{
		private readonly Thickness _portraitTitleMargin;

		public AdPasswordPage()
		{
			InitializeComponent();
			Loaded += PageLoaded;
			OrientationChanged += OnOrientationChanged;
			// Kept so the XAML margin can be put back when the page returns to portrait.
			_portraitTitleMargin = Title.Margin;
		}

		public override ScrollViewer GetScrollViewer()
		{
			return Scroll;
		}

		private void PageLoaded(object sender, RoutedEventArgs e)
		{
			AppBar
				.Setup<AdPasswordPageViewModel>(this)
				.First((btn, vm) => vm.CreateAd(), vm => vm.CanCreateAd);
		}

		private void OnOrientationChanged(object sender, OrientationChangedEventArgs e)
		{
			if (e.Orientation == PageOrientation.PortraitUp)
			{
				// Detaching from both parents first keeps the insert from failing when Title is
				// still attached elsewhere.
				Panel.Children.Remove(Title);
				LayoutRoot.Children.Remove(Title);
				LayoutRoot.Children.Insert(0, Title);
				Title.Margin = _portraitTitleMargin;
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
