/*
 * Shows the ten most recent ads on a panorama item and lets the user open one ad or the full list.
 * LoadDataAsync fetches the ads through the data provider and maps each one to a data model with
 * AdController. It replaces the bound Ads collection only when the new sequence differs under
 * AdDataModelComparer. A city change empties the list and triggers a reload that passes false for
 * useCache. The busy indicator is raised for the length of each load.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Dorvira.AppServices.Controllers;
using Dorvira.AppServices.DataModels;
using Dorvira.AppServices.Events;
using Dorvira.AppServices.Exceptions;
using Dorvira.AppServices.ViewModels.Pages.AdDetails;
using Dorvira.DomainLogic;
using Dorvira.DomainEntities;
using Dorvira.Localization;
using Dorvira.PhoneServices;
using Caliburn.Micro;

namespace Dorvira.AppServices.ViewModels.Pages.MainPanorama
{
    public class AdsViewModel : Screen, IMainPanoramaItem, IHandle<CityChangedEvent>
    {
        private readonly IDorviraDataProvider _dataProvider;
        private readonly AdController _adController;
        private readonly INavigationService _navigationService;
        private readonly IGlobalBusyIndicatorManager _busyIndicatorManager;
        private readonly IAnalytics _analytics;

        /// <summary>
        /// Null until the first load finishes; the view binds to it through Ads.
        /// </summary>
        private ObservableCollection<AdDataModel> _ads;

        public AdsViewModel(IDorviraDataProvider dataProvider, AdController adController, INavigationService navigationService,
            IGlobalBusyIndicatorManager busyIndicatorManager, IAnalytics analytics)
        {
            _dataProvider = dataProvider;
            _navigationService = navigationService;
            _adController = adController;
            _busyIndicatorManager = busyIndicatorManager;
            _analytics = analytics;
        }

        public ObservableCollection<AdDataModel> Ads
        {
            get { return _ads; }
            set
            {
                _ads = value;
                NotifyOfPropertyChange(() => Ads);
            }
        }



        public override string DisplayName
        {
            get { return UIStrings.Ads; }
        }

        public async Task Update()
        {
            await LoadDataAsync(false);
        }
        

        /// <summary>
        /// A NotFoundException from the provider becomes an empty list, and any other exception
        /// propagates. The busy flag is cleared in finally either way.
        /// </summary>
        public async Task LoadDataAsync(bool useCache = true)
        {
            try
            {
                _busyIndicatorManager.IsBusy = true;
                List<Ad> ads = await _dataProvider.GetLastAds(10, useCache);
                
                // The null argument is the second parameter of CreateDataModel, passed the same
                // for every ad.
                List<AdDataModel> dataModels = ads.Select(model => _adController.CreateDataModel(model, null)).ToList();
                // On the first load Ads is null, so AreEqual returns false and the collection is
                // always assigned. When the data is unchanged, the existing collection is kept and
                // the view is not rebound.
                if (!AreEqual(dataModels, Ads, new AdDataModelComparer()))
                {
                    Ads = new ObservableCollection<AdDataModel>(dataModels);
                }

            }
            catch (NotFoundException)
            {
                Ads = new ObservableCollection<AdDataModel>();
            }
            finally
            {
                _busyIndicatorManager.IsBusy = false;
            }
        }

        public void GoToAllAds()
        {
            _navigationService.UriFor<AdsListPageViewModel>().Navigate();
            _analytics.NavigateToAdsList();
        }

        /// <summary>
        /// Passes the ad's Id and its small image URI as navigation parameters so the details page
        /// can be addressed by them.
        /// </summary>
        public void GoToDetails(AdDataModel dataModel)
        {
            _navigationService.UriFor<AdDetailsPivotViewModel>()
                .WithParam(vm => vm.Id, dataModel.Id)
                .WithParam(vm => vm.ImageUrl, dataModel.SmallImageUri)
                .Navigate();
        }

        public async void Handle(CityChangedEvent message)
        {
            // Clearing first matters for the comparison in LoadDataAsync. If the new city returns
            // three ads, they differ from the now-empty list and are assigned. If it returns none,
            // the empty result equals the cleared list and that list stays in place.
            if (Ads != null)
                Ads.Clear();
            await Update();
        }
        
        /// <summary>
        /// Two null sequences count as equal and one null against a non-null counts as different.
        /// Otherwise the sequences are compared item by item, in order, with the comparer.
        /// </summary>
        private bool AreEqual<T>(IEnumerable<T> first, IEnumerable<T> second, IEqualityComparer<T> comparer)
        {
            if (first == null || second == null)
                return first == null && second == null;

            return first.SequenceEqual(second, comparer);
        }
    }
}
