/*
 * Builds the dashboard panorama page. Three Can* flags report whether the favorite ads, stored
 * queries and own ads storages hold anything, and a tile list shows the user's own ads. Init, or
 * Update which forces useCache to false, re-raises those flags and then runs LoadDataAsync.
 * LoadDataAsync takes the first two stored own ads, fetches their current data from the data
 * provider and turns each into a tile through the ad controller. The Go* methods and CreateNewAd
 * only navigate to other pages.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Dorvira.AppServices.Controllers;
using Dorvira.AppServices.DataModels;
using Dorvira.AppServices.Exceptions;
using Dorvira.AppServices.Tombstoning.DTO;
using Dorvira.AppServices.ViewModels.Pages.AdDetails;
using Dorvira.DomainEntities;
using Dorvira.DomainLogic;
using Dorvira.Localization;
using Dorvira.PhoneServices;
using Caliburn.Micro;
using Ad = Dorvira.AppServices.Tombstoning.DTO.Ad;
using AdSearchFilter = Dorvira.AppServices.Tombstoning.DTO.AdSearchFilter;

namespace Dorvira.AppServices.ViewModels.Pages.MainPanorama
{
	public class DashboardViewModel : Screen, IMainPanoramaItem
	{
		private readonly IGenericStorage<Ad> _favoritesAdStorage;
		private readonly IGenericStorage<AdSearchFilter> _favoritesQueriesStorage;
		private readonly IGenericStorage<Ad> _myAdStorage;

		private readonly INavigationService _navigationService;
		private readonly IDorviraDataProvider _dataProvider;
		private readonly IGlobalBusyIndicatorManager _busyIndicator;
		private readonly AdController _adController;

		public DashboardViewModel(IGenericStorage<Ad> favoritesAdStorage, IGenericStorage<AdSearchFilter> favoritesQueriesStorage, IGenericStorage<Ad> myAdStorage,
			INavigationService navigationService, IDorviraDataProvider dataProvider, IGlobalBusyIndicatorManager busyIndicator, AdController adController)
		{
			_favoritesAdStorage = favoritesAdStorage;
			_favoritesQueriesStorage = favoritesQueriesStorage;
			_myAdStorage = myAdStorage;

			_navigationService = navigationService;
			_dataProvider = dataProvider;
			_busyIndicator = busyIndicator;
			_adController = adController;
		}

		public override string DisplayName
		{
			get
			{
				return UIStrings.Dashboard;
			}
		}

		/// <summary>
		/// LoadDataAsync replaces this collection as a whole rather than filling it item by item,
		/// so the view gets one change notification per load; the initial empty collection lets
		/// Clear run before any load has happened.
		/// </summary>
		public ObservableCollection<AdDetailTileDataModel> Ads
		{
			get
			{
				return _ads;
			}
			set
			{
				_ads = value;
				NotifyOfPropertyChange(() => Ads);
			}
		}

		/// <summary>
		/// The three Can* flags are computed on each read, so bound controls only pick up storage
		/// changes when Init raises their notifications.
		/// </summary>
		public bool CanGoToFavorites
		{
			get
			{
				return _favoritesAdStorage.Any();
			}
		}

		public bool CanGoToStoredQueries
		{
			get
			{
				return _favoritesQueriesStorage.Any();
			}
		}

		public bool CanGoToMyAds
		{
			get
			{
				return _myAdStorage.Any();
			}
		}

		private ObservableCollection<AdDetailTileDataModel> _ads = new ObservableCollection<AdDetailTileDataModel>();

		/// <summary>
		/// Passes false, which LoadDataAsync hands on to the data provider as its useCache
		/// argument.
		/// </summary>
		public async Task Update()
		{
			await Init(false);
		}

		public void GoToFavorites()
		{
			_navigationService.UriFor<FavoritesAdsPageViewModel>().Navigate();
		}

		public void GoToMyAds()
		{
			_navigationService.UriFor<MyAdsPageViewModel>().Navigate();
		}

		public void CreateNewAd()
		{
			_navigationService.UriFor<NewAdPageViewModel>().Navigate();
		}

		/// <summary>
		/// The flags are notified before the load is awaited, so the navigation buttons reflect the
		/// storages while tiles are still loading.
		/// </summary>
		public async Task Init(bool useCache = true)
		{
			NotifyOfPropertyChange(() => CanGoToFavorites);
			NotifyOfPropertyChange(() => CanGoToStoredQueries);
			NotifyOfPropertyChange(() => CanGoToMyAds);

			await LoadDataAsync(useCache);
		}

		/// <summary>
		/// The details pivot receives the tile's Id, image URI and status as navigation parameters.
		/// </summary>
		public void GoToDetails(AdDetailTileDataModel dataModel)
		{
			_navigationService.UriFor<AdDetailsPivotViewModel>().WithParam(vm => vm.Id, dataModel.Id)
				.WithParam(vm => vm.ImageUrl, dataModel.ImageUri)
				.WithParam(vm => vm.Status, dataModel.Status)
				.Navigate();
		}

		private async Task LoadDataAsync(bool useCache = true)
		{
			// With no own ads stored the tiles are cleared and the busy indicator is never
			// raised.
			if (!_myAdStorage.Any())
			{
				Ads.Clear();
				return;
			}

			_busyIndicator.IsBusy = true;

			try
			{
				// Only the first two own ads are shown: with five stored, just the first two Ids
				// in storage order are requested.
				var storedAds = _myAdStorage.Items.Take(2).ToList();
				var loadedAds = await _dataProvider.GetAds(storedAds.Select(ad => ad.Id), useCache);

				// Keyed by Id so each stored ad can be matched to its loaded counterpart;
				// ToDictionary throws if the provider returns the same Id twice.
				var ads = loadedAds.ToDictionary(ad => ad.Id, ad => ad);

				var dataModels = new ObservableCollection<AdDetailTileDataModel>();

				// Iterating storedAds rather than loadedAds keeps tiles in storage order, and
				// stored ads that the provider did not return are skipped.
				foreach (var ad in storedAds)
				{
					if (!ads.ContainsKey(ad.Id))
					{
						continue;
					}

					var domainAd = ads[ad.Id];
					// An ad with a status other than None becomes a tile as it is; an ad with
					// status None is first enriched by a details request.
					if (domainAd.Status != AdStatus.None)
					{
						dataModels.Add(_adController.CreateTileDataModel(domainAd));

						continue;
					}

					try
					{
						// If the details request throws NotFoundException, the tile falls back to
						// the summary ad that was already loaded.
						var adDetails = await _dataProvider.GetAdDetails(ad.Id, useCache);
						dataModels.Add(_adController.CreateTileDataModel(adDetails));
					}
					catch (NotFoundException)
					{
						dataModels.Add(_adController.CreateTileDataModel(domainAd));
					}
				}

				Ads = dataModels;
			}
			catch (NotFoundException) { }
			finally
			{
				// A NotFoundException from GetAds leaves the previous tiles untouched; either way
				// the busy indicator is lowered here, and other exceptions propagate after this
				// runs.
				_busyIndicator.IsBusy = false;
			}
		}
	}
}
