/*
 * Pages through the ads for a category, a free-text search or a saved favorite query, 20 ads per
 * page, using a ListDataLoader. Each page request goes to GetDataFromService, which copies the
 * current search text into Filter, asks the data provider for the range, and keeps the returned
 * timestamp so that later pages come from the same result snapshot. InitializeDataLoader clears
 * that timestamp before restarting the loader, so a new search starts fresh. OnInitialize can
 * restore Filter and Category from a stored favorite by id before the base initialization runs. It
 * then starts loading unless the page is in search-only mode with no query, and enables the map
 * when the category supports it.
 */
using System;
using System.Threading.Tasks;
using Dorvira.AppServices.DataModels;
using Dorvira.AppServices.ViewModels.Pages.Map;
using Dorvira.DomainEntities;
using Dorvira.DomainLogic;
using Dorvira.Localization;
using Dorvira.AppServices.Controllers;
using Dorvira.PhoneServices;
using Caliburn.Micro;
using Dorvira.AppServices.Exceptions;
using Dorvira.AppServices.Tombstoning.DTO;
using System.Linq;
using Ad = Dorvira.DomainEntities.Ad;

namespace Dorvira.AppServices.ViewModels.Pages
{
    public class AdsListPageViewModel : AdsPageViewModelBase
    {
        private readonly IGenericStorage<Dorvira.AppServices.Tombstoning.DTO.AdSearchFilter> _favoritesStorage;
        private readonly IAnalytics _analytics;
        private readonly CategoryController _categoryController;
        private bool _canGoToMap;

        public AdsListPageViewModel(
            ListDataLoaderFactory listDataLoaderFactory,
            IDorviraDataProvider dorviraDataProvider,
            AdController adController,
            INavigationService navigationService,
            IGenericStorage<Dorvira.AppServices.Tombstoning.DTO.AdSearchFilter> favoritesStorage,
            IGlobalBusyIndicatorManager busyIndicator,
            IAnalytics analytics,
            StoredQueryController queryController,
            ILocationController locationController,
            CategoryController categoryController)
            : base(listDataLoaderFactory, dorviraDataProvider, adController, navigationService, favoritesStorage, busyIndicator, analytics, locationController, queryController)
        {
            _favoritesStorage = favoritesStorage;
            _analytics = analytics;
            _categoryController = categoryController;
            // An existing loader is kept. Otherwise one is created with a page size of 20. The
            // conversion lambda reads Filter each time it runs, so every ad is given the most
            // detailed location of the filter that is current at that point.
            DataLoader = DataLoader ?? _listDataLoaderFactory.Create(20, GetDataFromService, ad => AdController.CreateDataModel(ad, locationController.GetMostDetailedLocation(Filter.Region, Filter.Location)));
        }

        public override string Title
        {
            get
            {
                if (SearchOnly)
                {
                    return UIStrings.AdsListPage_AdsSearchTitle;
                }

                return base.Title;
            }
        }

        public bool SearchOnly { get; set; }

        public string FavoriteStoredQueryId { get; set; }

        public bool CanGoToMap
        {
            get
            {
                return _canGoToMap;
            }
            set
            {
                _canGoToMap = value;
                NotifyOfPropertyChange("CanGoToMap");
            }
        }

        public ListDataLoader<Ad, AdDataModel> DataLoader
        {
            get
            {
               return _dataLoader;
            }
            set
            {
               _dataLoader = value;
               NotifyOfPropertyChange(() => DataLoader);
            }
        }

        protected override void OnInitialize()
        {
            if (FavoriteStoredQueryId != null)
            {
                // SingleOrDefault returns null when no favorite has this id, which leaves both
                // Filter and Category null. It throws if two favorites share the id.
                var item = _favoritesStorage.Items.SingleOrDefault(f => f.Id == FavoriteStoredQueryId);
                Filter = item == null ? null : item.ToEntity();
                // The subcategory is preferred when set, so the map check and title use the
                // narrowest category.
                Category = Filter == null ? null : (Filter.Subcategory ?? Filter.Category);
            }

            base.OnInitialize();

            // A search-only page with an empty query waits for Search before loading anything.
            if (!SearchOnly || !String.IsNullOrEmpty(SearchQuery))
            {
                InitializeDataLoader();
            }

            // Without a category, CanGoToMap stays false.
            if (Category != null)
            {
                CanGoToMap = _categoryController.IsMapSupported(Category);
            }
        }

        public void OnClose()
        {
            // Reports how many pages were loaded before the page closed.
            _analytics.AdsPagesLoaded(DataLoader.CurrentPage);
        }

        public void GoToMap()
        {
            _analytics.NavigatedToMap();
            // The map page receives the current filter and category through storage keys.
            NavigationService
                .UriFor<AdsMapPageViewModel>()
                .WithParam(vm => vm.FilterTransientStorageKey, TransientStorage.Put(Filter))
                .WithParam(vm => vm.CategoryTransientStorageKey, TransientStorage.Put(Category))
                .Navigate();
        }

        public void GoToFilter()
        {
            // The filter page gets the filter by key, along with ContinuationPage.List to mark
            // which page it continues to.
            var filterKey = TransientStorage.Put(Filter);
            NavigationService
                .UriFor<FilterPageViewModel>()
                .WithParam(vm => vm.FilterTransientStorageKey, filterKey)
                .WithParam(vm => vm.ContinuationPage, ContinuationPage.List)
                .Navigate();

            Analytics.FilterButtonPressed();
        }

        public void Search()
        {
            // A search with no category leaves search-only mode, so Title switches from the search
            // title to the base title and must be re-notified.
            if (_category == null)
            {
                SearchOnly = false;
                NotifyOfPropertyChange(() => Title);
            }

            InitializeDataLoader();
            CanSave = true;
            Analytics.SearchButtonPressed();
        }

        protected void InitializeDataLoader()
        {
            // A new search pages from a new snapshot, not from the previous search's timestamp.
            _pagingTimestamp = null;
            DataLoader.Init();
        }

        private async Task<IVirtualPage<Ad>> GetDataFromService(int offset, int limit)
        {
            // The query is written into Filter on every request, so each page uses the current
            // search text.
            Filter.Query = SearchQuery;
            
            var parameters = new AdsRequestParametersContainer
            {
                Filter = Filter,
                Limit = limit,
                Offset = offset,
                Timestamp = _pagingTimestamp
            };

            AdsPage page;
            // A NotFoundException is treated as an empty result: the query is logged and an empty
            // page is returned, with the paging timestamp left unchanged.
            try
            {
                // The finally block clears the busy indicator whether the request succeeds, finds
                // nothing or throws.
                BusyIndicator.IsBusy = true;
                page = await DorviraDataProvider.GetAds(parameters, true);
            }
            catch (NotFoundException)
            {
                Analytics.SearchEmptyResult(FilterQuery(Filter));
                return new AdsPage() { Ads = new System.Collections.Generic.List<Ad>() };
            }
            finally
            {
                BusyIndicator.IsBusy = false;
            }

            // The first request has offset 0 and a null timestamp and gets back timestamp T. The
            // next request, at offset 20, sends T.
            _pagingTimestamp = page.TimeStamp;
            return page;
        }
    }
}
