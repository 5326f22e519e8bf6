/*
 * A base screen for ad search pages that prepares the search filter and can save it to favorites.
 * OnInitialize restores Category and Filter from transient storage under keys set beforehand. If
 * no Filter was restored, it creates one located at the user's selected city. It then maps
 * Category into the filter's category and subcategory pair. Save stores a snapshot of Filter and
 * turns saving off. FilterQuery turns a filter into summary text through the stored query
 * controller. The data loader and paging fields are held here for subclasses.
 */
using Caliburn.Micro;
using System.Linq;
using Dorvira.AppServices.ViewModels.Pages.AdDetails;
using Dorvira.DomainEntities;
using Dorvira.DomainLogic;
using System;
using Dorvira.Localization;
using Dorvira.PhoneServices;
using Dorvira.AppServices.Tombstoning.DTO;
using Dorvira.AppServices.DataModels;
using Dorvira.AppServices.Controllers;
using Ad = Dorvira.DomainEntities.Ad;
using Category = Dorvira.DomainEntities.Category;

namespace Dorvira.AppServices.ViewModels.Pages
{
    public abstract class AdsPageViewModelBase : Screen
    {
        protected readonly INavigationService NavigationService;
        protected readonly IDorviraDataProvider DorviraDataProvider;
        protected readonly IGlobalBusyIndicatorManager BusyIndicator;
        private readonly ILocationController _locationController;
        protected readonly ListDataLoaderFactory _listDataLoaderFactory;
        protected readonly AdController AdController;
        protected readonly IAnalytics Analytics;
        private readonly IGenericStorage<Tombstoning.DTO.AdSearchFilter> _favoritesStorage;
        private readonly StoredQueryController _queryController;

        protected ListDataLoader<Ad, AdDataModel> _dataLoader;
        protected int? _pagingTimestamp;
        private string _searchQuery;
        protected Category _category;
        private bool _canSave;

        public DomainEntities.AdSearchFilter Filter { get; set; }

        /// <summary>
        /// The setter also raises Title, because Title is computed from Category.
        /// </summary>
        public Category Category
        {
            get { return _category; }
            set
            {
                _category = value;
                NotifyOfPropertyChange("Category");
                NotifyOfPropertyChange("Title");
            }
        }

        protected AdsPageViewModelBase(
            ListDataLoaderFactory listDataLoaderFactory,
            IDorviraDataProvider dorviraDataProvider,
            AdController adController, 
            INavigationService navigationService,
            IGenericStorage<Tombstoning.DTO.AdSearchFilter> favoritesStorage,
            IGlobalBusyIndicatorManager busyIndicator,
            IAnalytics analytics,
            ILocationController locationController,
            StoredQueryController queryController)
        {
            _listDataLoaderFactory = listDataLoaderFactory;
            DorviraDataProvider = dorviraDataProvider;
            AdController = adController;
            NavigationService = navigationService;
            _favoritesStorage = favoritesStorage;
            BusyIndicator = busyIndicator;
            Analytics = analytics;
            _locationController = locationController;
            _queryController = queryController;
            // Saving is allowed from construction until Save is called once.
            CanSave = true;
        }

        /// <summary>
        /// Both keys are read only in OnInitialize. A null key, or a key that is not in storage,
        /// leaves the matching property untouched.
        /// </summary>
        public string CategoryTransientStorageKey { get; set; }
        public string FilterTransientStorageKey { get; set; }

        #region [ ViewModel props ]
        
        public virtual string Title
        {
            // The title is the category title in upper case, or the localized all-ads string when
            // no category is set.
            get { return Category != null ? Category.Title.ToUpper() : UIStrings.AdsListPage_AllAdsTitle; }
        }

        public string SearchQuery
        {
            get { return _searchQuery; }
            set
            {
                _searchQuery = value;
                NotifyOfPropertyChange(() => SearchQuery);
            }
        }

        public bool CanSave
        {
            get { return _canSave; }
            set
            {
                _canSave = value;
                NotifyOfPropertyChange(() => CanSave);
            }
        }

        #endregion

        public void GoToDetails(AdDataModel dataModel)
        {
            NavigationService.
                UriFor<AdDetailsPivotViewModel>().
                WithParam(vm => vm.Id, dataModel.Id).
                WithParam(vm => vm.ImageUrl, dataModel.SmallImageUri).
                Navigate();
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            if (CategoryTransientStorageKey != null && TransientStorage.Contains(CategoryTransientStorageKey))
            {
                Category = TransientStorage.Get<Category>(CategoryTransientStorageKey);
            }

            if (FilterTransientStorageKey != null && TransientStorage.Contains(FilterTransientStorageKey))
            {
                Filter = TransientStorage.Get<DomainEntities.AdSearchFilter>(FilterTransientStorageKey);
            }

            // A missing filter gets a fresh one with only the user-selected city set. For a
            // restored filter, its Query fills SearchQuery only when SearchQuery is still null, so
            // a value set earlier wins.
            if (Filter == null)
            {
                Filter = new DomainEntities.AdSearchFilter
                             {
                                 Location = _locationController.GetUserSelectedCity()
                             };
            }
            else if (SearchQuery == null)
                SearchQuery = Filter.Query;

            // A root category becomes Filter.Category and clears Subcategory. A child category
            // fills Subcategory, and its parent fills Category. For example, a root X gives (X,
            // null), and a child Y of X gives (X, Y).
            if (Category != null)
            {
                if (Category.IsRoot())
                {
                    Filter.Category = Category;
                    Filter.Subcategory = null;
                }
                else
                {
                    Filter.Category = Category.ParentCategory;
                    Filter.Subcategory = Category;
                }
            }
        }

        /// <summary>
        /// Filter must be non-null here, which OnInitialize ensures. Each call stores a new entry
        /// with the current local time and a fresh GUID string id, so saving the same filter twice
        /// gives two entries. Analytics records whether filter criteria are set and whether the
        /// search text is non-blank.
        /// </summary>
        public void Save()
        {
            var query = Filter.ToStored();
            query.CreateDate = DateTime.Now;
            query.Id = Guid.NewGuid().ToString();
            _favoritesStorage.Add(query);
            // Setting CanSave to false lets Caliburn disable the Save action after one successful
            // save.
            CanSave = false;
            Analytics.SaveSearchQuery(Filter.IsFilterSet(), !String.IsNullOrWhiteSpace(SearchQuery));
        }

        protected String FilterQuery(DomainEntities.AdSearchFilter filter)
        {
            // The filter is wrapped in a stored query model stamped with the current time, because
            // CreateSummary works on that model rather than on the domain filter.
            var storedFilter = _queryController.CreateDataModel(filter, DateTime.Now, null);

            return _queryController.CreateSummary(storedFilter);
        }
    }
}
