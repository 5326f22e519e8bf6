/*
 * Backs the saved searches page: it lists stored search filters from the favourites storage,
 * deletes them, pins and unpins start tiles, and opens a result list. A click stores the filter
 * and its category in TransientStorage and passes only the returned keys to AdsListPageViewModel
 * as navigation parameters, then logs an analytics event.
 */
using System.Collections.Generic;
using System.Linq;

using Dorvira.AppServices.DataModels;
using Dorvira.AppServices.Tombstoning.DTO;
using Dorvira.AppServices.Controllers;

using Caliburn.Micro;
using Dorvira.PhoneServices;

namespace Dorvira.AppServices.ViewModels.Pages
{
    using Domain = Dorvira.DomainEntities;
    public class StoredQueriesPageViewModel : Screen
    {
        private readonly IGenericStorage<AdSearchFilter> _favoritesStorage;
        private readonly StoredQueryController _queryController;
        private readonly INavigationService _navigationService;
        private readonly TileManager _tileManager;
        private readonly IAnalytics _analytics;
        private readonly NavigationFixService _navigationFixService;

        public StoredQueriesPageViewModel(IGenericStorage<AdSearchFilter> favoritesStorage, StoredQueryController queryController, INavigationService navigationService, TileManager tileManager, IAnalytics analytics, NavigationFixService navigationFixService)
        {
            _favoritesStorage = favoritesStorage;
            _queryController = queryController;
            _navigationService = navigationService;
            _tileManager = tileManager;
            _analytics = analytics;
            _navigationFixService = navigationFixService;
        }

        /// <summary>
        /// Builds a fresh list on every call, mapping each stored filter to a data model with its
        /// creation date and id; empty storage gives an empty list.
        /// </summary>
        public List<StoredQueryDataModel> GetStoredQueries()
        {
            if (_favoritesStorage.Any())
            {
                var queries = from x in _favoritesStorage.Items select _queryController.CreateDataModel(x.ToEntity(), x.CreateDate, x.Id);
                return queries.ToList();
            }
            else
                return new List<StoredQueryDataModel>();
        }

        public void Delete(StoredQueryDataModel dataModel)
        {
            _favoritesStorage.RemoveById(dataModel.Id);

            // Once the last query is removed, the page goes back instead of staying empty.
            if(!_favoritesStorage.Any())
            {
                _navigationFixService.SafeGoBack();
            }
        }

        public void PinToStart(StoredQueryDataModel dataModel)
        {
            _tileManager.CreateSearchQueryTile(dataModel);
        }

        public bool CanCreateTile(StoredQueryDataModel dataModel)
        {
            // True only when no tile exists yet for this query.
            return !_tileManager.IsTileExist(dataModel);
        }

        public void DeleteTile(StoredQueryDataModel dataModel)
        {
            _tileManager.RemoveSearchQueryTile(dataModel);
        }
        
        public void OnItemClick(StoredQueryDataModel dataContext)
        {
            Domain.AdSearchFilter filter = dataContext.Value;
            string filterKey = TransientStorage.Put(filter);
            // The subcategory is preferred; the category is stored only when the subcategory is
            // null.
            string categoryKey = TransientStorage.Put(filter.Subcategory ?? filter.Category);

            _navigationService
                .UriFor<AdsListPageViewModel>()
                .WithParam(vm => vm.FilterTransientStorageKey, filterKey)
                .WithParam(vm => vm.CategoryTransientStorageKey, categoryKey)
                .Navigate();

            // Logged after navigation has been requested.
            _analytics.NavigateFromStoredQueriesToAds();
        }
    }
}
