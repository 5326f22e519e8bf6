/*
 * Hosts the main panorama, which holds child view models for categories, ads and the dashboard,
 * plus the user's selected city. When the view loads, categories and then ads load in sequence
 * before IsLoaded is set. Each activation refreshes the city name and reinitializes the dashboard
 * with caching allowed. ReloadData refreshes only the child that matches the selected panorama
 * index. The remaining methods open the about, settings and search pages.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Navigation;
using Dorvira.AppServices.Controllers;
using Caliburn.Micro;

namespace Dorvira.AppServices.ViewModels.Pages.MainPanorama
{
	public class MainPanoramaViewModel : Screen
	{
		private readonly INavigationService _navigationService;
		private readonly ILocationController _locationController;

		private bool _isLoaded;
		private string _city;
		private int _selectedPanoramaIndex;
		private bool _canReload;

		public MainPanoramaViewModel(INavigationService navigationService,
		                             CategoriesViewModel categoriesViewModel,
		                             AdsViewModel adsViewModel,
		                             DashboardViewModel dashboardViewModel, ILocationController locationController)
		{
			_navigationService = navigationService;
			_locationController = locationController;

			CategoriesViewModel = categoriesViewModel;
			AdsViewModel = adsViewModel;
			DashboardViewModel = dashboardViewModel;
		}

		public bool IsLoaded
		{
			get { return _isLoaded; }
			set
			{
				_isLoaded = value;
				NotifyOfPropertyChange("IsLoaded");
			}
		}

		public CategoriesViewModel CategoriesViewModel { get; set; }
		public AdsViewModel AdsViewModel { get; set; }
		public DashboardViewModel DashboardViewModel { get; set; }

		public string City
		{
			get { return _city; }
			set
			{
				_city = value;
				NotifyOfPropertyChange(() => City);
			}
		}

		/// <summary>
		/// Also raises CanReload's change notification so bound controls re-query it when the page
		/// changes, though the stored value is not altered here.
		/// </summary>
		public int SelectedPanoramaIndex
		{
			get { return _selectedPanoramaIndex; }
			set
			{
				_selectedPanoramaIndex = value;
				NotifyOfPropertyChange(() => SelectedPanoramaIndex);
				NotifyOfPropertyChange(() => CanReload);
			}
		}

		public bool CanReload
		{
			get { return _canReload; }
			set
			{
				_canReload = value;
				NotifyOfPropertyChange(() => CanReload);
			}
		}

		/// <summary>
		/// Maps the panorama position to its child: 0 is categories, 1 is ads and 2 is the
		/// dashboard; any other index yields null.
		/// </summary>
		private IMainPanoramaItem SelectedPanoramaItem
		{
			get
			{
				IMainPanoramaItem item = null;

				switch (SelectedPanoramaIndex)
				{
					case 0:
						item = CategoriesViewModel;
						break;
					case 1:
						item = AdsViewModel;
						break;
					case 2:
						item = DashboardViewModel;
						break;
				}


				return item;
			}
		}

		public void GoToAbout()
		{
			_navigationService.UriFor<AboutPageViewModel>().Navigate();
		}

		public void GoToSettings()
		{
			_navigationService.UriFor<SettingsPageViewModel>().Navigate();
		}

		public void GoToSearch()
		{
			_navigationService.UriFor<AdsListPageViewModel>().WithParam(vm => vm.SearchOnly, true).Navigate();
		}

		protected override void OnInitialize()
		{
			base.OnInitialize();
		}

		protected override void OnViewLoaded(object view)
		{
			base.OnViewLoaded(view);

			// LoadDataAsync is async void, so this call is not awaited and OnViewLoaded returns
			// before the loads finish.
			LoadDataAsync();
		}

		protected override void OnViewReady(object view)
		{
			base.OnViewReady(view);
		}

		/// <summary>
		/// Runs on every activation, so the city and the dashboard's flags and tiles are refreshed
		/// after returning from other pages.
		/// </summary>
		protected override async void OnActivate(NavigationEventArgs navMode = null)
		{
			base.OnActivate(navMode);

			// The city name is shown upper-cased; a city named Paris appears as PARIS.
			City = _locationController.GetUserSelectedCity().Name.ToUpper();

			await DashboardViewModel.Init();
		}

		private async void LoadDataAsync()
		{
			// Categories finish loading before ads start, and IsLoaded becomes true only after
			// both complete; an exception in either leaves IsLoaded unchanged.
			await CategoriesViewModel.LoadDataAsync();
			await AdsViewModel.LoadDataAsync();

			IsLoaded = true;

		}

		/// <summary>
		/// CanReload is false while the selected item updates and is set back to true in the
		/// finally block even when Update throws, so a reload cannot be started twice at once.
		/// </summary>
		public async Task ReloadData()
		{
			try
			{
				CanReload = false;
				await SelectedPanoramaItem.Update();
			}
			finally
			{
				CanReload = true;
			}
		}

		public void GoCitySelector()
		{
			_navigationService.UriFor<SettingsPageViewModel>().WithParam(vm => vm.OpenCitySlector, true).Navigate();
		}
	}
}
