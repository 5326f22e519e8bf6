/*
 * A Caliburn.Micro screen that loads a list of ads once, on first initialization, and shows them
 * as bindable data models. Subclasses supply the ads through GetAds and can inspect the raw list
 * in OnAdsLoaded before it is wrapped. The global busy indicator is on for the whole load.
 * Removing entries can navigate back once the list becomes empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dorvira.AppServices.Controllers;
using Dorvira.AppServices.DataModels;
using Dorvira.AppServices.Exceptions;
using Dorvira.AppServices.ViewModels.Pages.AdDetails;
using Dorvira.DomainEntities;
using Dorvira.DomainLogic;
using Dorvira.PhoneServices;
using Caliburn.Micro;

namespace Dorvira.AppServices.ViewModels.Pages
{
    public abstract class AdsListViewModelBase : Screen
    {
        protected readonly INavigationService NavigationService;
        protected readonly IGlobalBusyIndicatorManager BusyIndicator;
        private readonly AdController _adController;
        private readonly NavigationFixService _navigationFixService;
        protected readonly IDorviraDataProvider DataProvider;
        private IObservableCollection<AdDataModel> _items;

        protected AdsListViewModelBase(
            IDorviraDataProvider dataProvider,
            IGlobalBusyIndicatorManager busyIndicator,
            INavigationService navigationService, 
            AdController adController, 
            NavigationFixService navigationFixService)
        {
            DataProvider = dataProvider;
            BusyIndicator = busyIndicator;
            NavigationService = navigationService;
            _adController = adController;
            _navigationFixService = navigationFixService;
        }


        public virtual IObservableCollection<AdDataModel> Items
        {
            get { return _items; }
            set
            {
                _items = value; 
                NotifyOfPropertyChange(() => Items);
            }
        }

        /// <summary>
        /// The details page gets the ad's status as well as its id and small image URI.
        /// </summary>
        public virtual void GoToDetails(AdDataModel dataModel)
        {
            NavigationService.
                UriFor<AdDetailsPivotViewModel>().
                WithParam(vm => vm.Id, dataModel.Id).
                WithParam(vm => vm.ImageUrl, dataModel.SmallImageUri).
                WithParam(vm => vm.Status, dataModel.Status).
                Navigate();
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            LoadDataAsync();
        }

        /// <summary>
        /// This is async void and is started from OnInitialize without being awaited, so
        /// initialization finishes before any items exist.
        /// </summary>
        private async void LoadDataAsync()
        {
            BusyIndicator.IsBusy = true;
            try
            {
                try
                {
                    // If GetAds throws NotFoundException, the catch below swallows it and Items
                    // keeps its previous value, which is null on the first load.
                    var ads = await GetAds();
                    // OnAdsLoaded runs before Items is replaced, so the subclass sees the domain
                    // list before the view gets the new collection.
                    OnAdsLoaded(ads);
                    Items = new BindableCollection<AdDataModel>(ads.Select(ad => _adController.CreateDataModel(ad, null)));
                }
                catch (NotFoundException)
                {
                }
            }
            finally
            {
                // The finally block clears the busy flag on success, on NotFoundException and on
                // any other exception.
                BusyIndicator.IsBusy = false;
            }
        }

        protected abstract Task<List<Ad>> GetAds();
        protected abstract void OnAdsLoaded(List<DomainEntities.Ad> ads);

        public void RemoveItem(AdDataModel dataModel)
        {
            Items.Remove(dataModel);
            GoBackIfItemsIsEmpty();
        }

        protected void GoBackIfItemsIsEmpty()
        {
            // The null check means a list that never loaded causes no navigation. Only a loaded
            // list that has been emptied sends the user back.
            if (Items != null && !Items.Any())
            {
                _navigationFixService.SafeGoBack();
            }
        }
    }
}
