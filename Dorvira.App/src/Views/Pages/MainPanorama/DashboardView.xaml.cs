/*
 * Code-behind for the dashboard panorama view. Its button click navigates the application's root
 * frame to the stored queries page.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Dorvira.AppServices.ViewModels.Pages;

namespace Dorvira.App.Views.Pages.MainPanorama
{
	[ExcludeFromCodeCoverage]
	public partial class DashboardView : UserControl
	{
		public DashboardView()
		{
			InitializeComponent();
		}

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            // Navigation goes through the application's root frame, because a user control has no
            // navigation service of its own.
            var root = Application.Current.RootVisual as PhoneApplicationFrame;
            root.Navigate(new Uri("/Views/Pages/StoredQueriesPage.xaml", UriKind.Relative));
        }
	}
}
