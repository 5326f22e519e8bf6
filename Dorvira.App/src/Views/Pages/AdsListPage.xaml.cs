/*
 * Ads list page that builds its app bar from the view model once loaded. The map button is dropped
 * when no map is available. On a new navigation it sets up search autocomplete for the current
 * category. It can open in a search-only mode that hides the app bar until a search is run, and it
 * closes the view model when the user leaves.
 */
using System;
using System.Windows.Navigation;
using Dorvira.App.Controls.AppBarBind;
using Dorvira.App.Views.Controls;
using Dorvira.AppServices;
using Dorvira.AppServices.ViewModels.Pages;
using Caliburn.Micro;
using Microsoft.Phone.Shell;
using Telerik.Windows.Controls;
using Dorvira.DomainEntities;
using System.Windows;

namespace Dorvira.App.Views.Pages
{
	public partial class AdsListPage : ApplicationPageBase
	{
		public AdsListPageViewModel ViewModel { get { return (AdsListPageViewModel)DataContext; } }

		public AdsListPage()
		{
			InitializeComponent();
			Loaded += OnLoaded;
			SearchBar.Search += (sender, args) => Search();
		}

		protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
		{
			SearchBar.OnBackKeyPress(e);

			// With an empty list, back is allowed even if the search bar cancelled it.
			if (List.ItemCount == 0)
			{
				e.Cancel = false;
			}

			base.OnBackKeyPress(e);
		}

		protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
		{
			base.OnNavigatedTo(e);

			// The provider is built only on a new navigation, so returning to the page keeps the
			// existing one. A null category gives an unscoped search.
			if (e.NavigationMode == NavigationMode.New)
			{
				var categoryId = ViewModel.Category == null ? null : ViewModel.Category.Id;
				SearchBar.AutocompleteProvider = new AdsSearchProvider(IoC.Get<Dorvira.DomainLogic.IDorviraDataProvider>(), categoryId).TelerikInstance;
			}
		}

		private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
		{

			if (ViewModel.CanGoToMap)
			{
				AppBar
					.Setup<AdsListPageViewModel>(this)
					.First((btn, vm) => vm.GoToMap())
					.Second((btn, vm) => vm.GoToFilter(), null, null, SetApplicationBarFilterButtonImage)
					.Third((btn, vm) => SearchBar.ToggleSearchBar(true))
					.Fourth((btn, vm) => vm.Save(), vm => vm.CanSave);
			}
			else
			{
				// Without a map the map button, first in the XAML, is dropped so the rest move up.
				ApplicationBar.Buttons.RemoveAt(0);
				AppBar
					.Setup<AdsListPageViewModel>(this)
					.First((btn, vm) => vm.GoToFilter(), null, null, SetApplicationBarFilterButtonImage)
					.Second((btn, vm) => SearchBar.ToggleSearchBar(true))
					.Third((btn, vm) => vm.Save(), vm => vm.CanSave);
			}
			ShowSearchStuff();
		}


		/// <summary>
		/// Used as the filter button's image selector: the inverted icon marks an active filter.
		/// </summary>
		Uri SetApplicationBarFilterButtonImage(IApplicationBarIconButton button, AdsListPageViewModel vm) 
		{
			var filterSet = vm.Filter.IsFilterSet();

			if (!filterSet)
			{
				return new Uri("/Resources/Icons/Filter.png", UriKind.Relative);
			}

			return new Uri("/Resources/Icons/FilterInverted.png", UriKind.Relative);

		}


		private async void RadDataBoundListBox_OnDataRequested(object sender, EventArgs e)
		{
			await ViewModel.DataLoader.LoadDataAsync();
		}

		void Search()
		{
			// Brings back the app bar that search-only mode hid.
			ApplicationBar.IsVisible = true;
			ViewModel.Search();
		}

		private void ShowSearchStuff()
		{
			var isTextEmpty = String.IsNullOrEmpty(SearchBar.Text);
			var isFilterEmpty = !ViewModel.Filter.IsFilterSet();

			// Typed text or an active filter means results already exist, so search-only mode is
			// turned off.
			if (!isTextEmpty || !isFilterEmpty)
			{
				ViewModel.SearchOnly = false;
			}

			if (ViewModel.SearchOnly == true)
			{
				// Search-only mode opens with only the search bar showing; Search brings the app
				// bar back.
				ApplicationBar.IsVisible = false;
				SearchBar.ToggleSearchBar(true);
			}
		}


		protected override void OnNavigatingFrom(NavigatingCancelEventArgs e)
		{
			base.OnNavigatingFrom(e);
			ViewModel.OnClose();
		}
	}
}
