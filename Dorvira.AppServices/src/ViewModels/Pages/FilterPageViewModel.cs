/*
 * Backs a search-filter page that edits an ad search's category and subcategory, city, region and
 * metro, ownership, sort order, photo and title-only flags, a price range and per-subcategory
 * search parameters. OnInitialize fetches the incoming filter from TransientStorage, then an
 * un-awaited load fetches categories and copies that filter into the editors. Picking a
 * subcategory cancels any parameter load still pending and starts a new one; filter parameter
 * values that arrive before a collection is loaded wait in ShouldApplyFilterParameters until the
 * next successful load. Ready packs the edited values into a new filter, stores it in
 * TransientStorage and navigates to the list or map page with the storage keys.
 */
namespace Dorvira.AppServices.ViewModels.Pages
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using Dorvira.AppServices.Controllers;
    using Dorvira.AppServices.DataModels;
    using Dorvira.AppServices.DataModels.Parameters;
    using Dorvira.AppServices.Exceptions;
    using Dorvira.AppServices.ViewModels.Pages.Map;
    using Dorvira.DomainEntities;
    using Dorvira.DomainEntities.Parameters;
    using Dorvira.DomainLogic;
    using Dorvira.PhoneServices;
    using Caliburn.Micro;

    using Microsoft.Phone.Controls.Maps;

    using Dorvira.Domain.DTO.DorviraProperties;

    public class FilterPageViewModel : Screen, IInitRequired
    {
        #region Constants and Fields
        private readonly IDorviraDataProvider _dataProvider;

        private readonly IGlobalBusyIndicatorManager _busyIndicator;

        private readonly INavigationService _navigationService;

        private readonly ParameterCollectionFactory _parameterCollectionFactory;

        private readonly CategoryController _categoryController;

        private readonly ParameterController _parameterController;

        private readonly ILocationController _locationController;

        /// <summary>
        /// Dynamic search parameters of the current subcategory; each load assigns a new collection
        /// rather than changing the old one.
        /// </summary>
        private ParameterCollection _parameters;

        /// <summary>
        /// Price range editor built in the constructor from two local integer parameters, not
        /// loaded from the data provider.
        /// </summary>
        private RangeParameterEditDataModel _priceParameter;

        private List<LocalizedValueDataModel<SortOrder>> _availableSortOrder;

        private List<LocalizedValueDataModel<AdOwnership>> _adOwnerships;

        private LocalizedValueDataModel<AdOwnership> _selectedAdOwnership;

        private LocalizedValueDataModel<SortOrder> _selectedSortOrder;

        private bool _onlyWithPhoto;

        private bool _onlyInTitles;

        private bool _isLoaded;

        private CategoryInfoDataModel _categoryInfo;

        private CityInfoDataModel _cityInfo;

        /// <summary>
        /// Written only through ChangeSupportingMap: true when the page continues to the map but
        /// the subcategory does not allow geo search.
        /// </summary>
        private bool _supportingMapWarningMessage;

        /// <summary>
        /// Set once a parameter load finishes, including the empty case; ApplyFilter uses it to
        /// choose between applying parameter values at once and deferring them.
        /// </summary>
        private bool _areParamsLoaded;

        /// <summary>
        /// Set when no stored filter is found under FilterTransientStorageKey; LoadDataAsync then
        /// skips ApplyFilter.
        /// </summary>
        private bool _isFromTombstone;

        /// <summary>
        /// Gates ShowMapWarning so the warning stays hidden until a parameter load has completed.
        /// </summary>
        private bool _isInitializedAndLoaded;
        #endregion

        /// <summary>
        /// Incoming filter; Ready takes its Query, Location, Region and Metro to carry the query
        /// over and to detect a location change.
        /// </summary>
        public AdSearchFilter Filter { get; set; }

        /// <summary>
        /// TransientStorage key of the incoming filter, read in OnInitialize.
        /// </summary>
        public string FilterTransientStorageKey { get; set; }

        /// <summary>
        /// Picks the destination page in Ready and decides whether the map warning can apply.
        /// </summary>
        public ContinuationPage ContinuationPage { get; set; }

        /// <summary>
        /// TransientStorage key of map bounds; Ready reloads GeoBounds from it when present and
        /// stores them again under a new key for the map page.
        /// </summary>
        public string GeoBoundsKey { get; set; }

        public LocationRect GeoBounds { get; set; } 

        /// <summary>
        /// Starts true so the price editor shows before any subcategory is chosen.
        /// </summary>
        private bool _hasPrice = true;

        #region Properties
        public CategoryInfoDataModel CategoryInfo
        {
            get
            {
                return this._categoryInfo;
            }

            set
            {
                this._categoryInfo = value;
                this.NotifyOfPropertyChange(() => this.CategoryInfo);
            }
        }

        public CityInfoDataModel CityInfo
        {
            get
            {
                return this._cityInfo;
            }

            set
            {
                this._cityInfo = value;
                this.NotifyOfPropertyChange(() => this.CityInfo);
            }
        }

        public bool IsLoaded
        {
            get
            {
                return this._isLoaded;
            }

            set
            {
                this._isLoaded = value;
                this.NotifyOfPropertyChange(() => this.IsLoaded);
            }
        }

        private bool _isMetroAllowed = true;

        public bool IsMetroAllowed
        {
            get
            {
                return this._isMetroAllowed;
            }

            set
            {
                _isMetroAllowed = value;
                this.NotifyOfPropertyChange(() => this.IsMetroAllowed);
            }
        }

        public ParameterCollection Parameters
        {
            get
            {
                return this._parameters;
            }

            set
            {
                this._parameters = value;
                this.NotifyOfPropertyChange(() => this.Parameters);
            }
        }

        public RangeParameterEditDataModel PriceParameter
        {
            get
            {
                return this._priceParameter;
            }

            set
            {
                this._priceParameter = value;
                this.NotifyOfPropertyChange(() => this.PriceParameter);
            }
        }

        public List<LocalizedValueDataModel<AdOwnership>> AdOwnerships
        {
            get
            {
                return this._adOwnerships;
            }

            set
            {
                this._adOwnerships = value;
                this.NotifyOfPropertyChange(() => this.AdOwnerships);
            }
        }

        public LocalizedValueDataModel<AdOwnership> SelectedAdOwnership
        {
            get
            {
                return this._selectedAdOwnership;
            }

            set
            {
                this._selectedAdOwnership = value;
                this.NotifyOfPropertyChange(() => this.SelectedAdOwnership);
            }
        }

        public List<LocalizedValueDataModel<SortOrder>> AvailableSortOrders
        {
            get
            {
                return this._availableSortOrder;
            }

            set
            {
                this._availableSortOrder = value;
                this.NotifyOfPropertyChange(() => this.AvailableSortOrders);
            }
        }

        public LocalizedValueDataModel<SortOrder> SelectedSortOrder
        {
            get
            {
                return this._selectedSortOrder;
            }

            set
            {
                this._selectedSortOrder = value;
                this.NotifyOfPropertyChange(() => this.SelectedSortOrder);
            }
        }

        public bool OnlyWithPhoto
        {
            get
            {
                return this._onlyWithPhoto;
            }

            set
            {
                this._onlyWithPhoto = value;
                this.NotifyOfPropertyChange(() => this.OnlyWithPhoto);
            }
        }

        public bool OnlyInTitles
        {
            get
            {
                return this._onlyInTitles;
            }

            set
            {
                this._onlyInTitles = value;
                this.NotifyOfPropertyChange(() => this.OnlyInTitles);
            }
        }

        /// <summary>
        /// Derived value; the setters of SupportingMapWarningMessage and IsInitializedAndLoaded
        /// both raise its change notification so the view re-reads it.
        /// </summary>
        public bool ShowMapWarning
        {
            get { return SupportingMapWarningMessage && IsInitializedAndLoaded; }
        }

        public bool SupportingMapWarningMessage
        {
            get
            {
                return this._supportingMapWarningMessage;
            }

            set
            {
                this._supportingMapWarningMessage = value;
                this.NotifyOfPropertyChange(() => this.SupportingMapWarningMessage);
                this.NotifyOfPropertyChange(() => this.ShowMapWarning);
            }
        }

        public bool HasPrice
        {
            get
            {
                return _hasPrice;
            }

            set
            {
                this._hasPrice = value;
                this.NotifyOfPropertyChange(() => HasPrice);
            }
        }

        /// <summary>
        /// Set by ApplyFilter when parameter values cannot be applied yet; LoadParametersAsync
        /// clears it after applying them once to a freshly loaded collection.
        /// </summary>
        public bool ShouldApplyFilterParameters { get; set; }
        #endregion

        /// <summary>
        /// Replaced on every subcategory selection; cancelling the previous source marks its
        /// pending load as stale.
        /// </summary>
        private CancellationTokenSource _paramLoadingOperationCancelToken = new CancellationTokenSource();

        public FilterPageViewModel(
            IDorviraDataProvider dataProvider,
            IGlobalBusyIndicatorManager busyIndicator,
            INavigationService navigationService,
            ParameterCollectionFactory parameterCollectionFactory,
            ParameterController parameterController,
            CityInfoDataModelFactory cityInfoDataModelFactory,
            ILocationController locationController,
            CategoryController categoryController)
        {
            this._dataProvider = dataProvider;
            this._busyIndicator = busyIndicator;
            this._navigationService = navigationService;
            this._parameterCollectionFactory = parameterCollectionFactory;
            this._parameterController = parameterController;
            this._locationController = locationController;
            this._categoryController = categoryController;

            // The first entry is the default sort order here and in Reset.
            this.AvailableSortOrders = new List<LocalizedValueDataModel<SortOrder>>
                                           {
                                               new LocalizedValueDataModel<SortOrder>(SortOrder.Date, "По дате"),
                                               new LocalizedValueDataModel<SortOrder>(SortOrder.Price, "По цене")
                                           };

            // The first entry, all owners, is the default here and in Reset.
            this.AdOwnerships = new List<LocalizedValueDataModel<AdOwnership>>
                                    {
                                        new LocalizedValueDataModel
                                        <AdOwnership>(AdOwnership.All, "Все"),
                                        new LocalizedValueDataModel<AdOwnership>(AdOwnership.Private, "Частные"),
                                        new LocalizedValueDataModel<AdOwnership>(AdOwnership.Company, "Компании")
                                    };

            this.SelectedAdOwnership = this.AdOwnerships.First();
            this.SelectedSortOrder = this.AvailableSortOrders.First();

            this.CityInfo = cityInfoDataModelFactory.Create(true, true, true, null);
            // Prefills the location from the location controller only when the city is known;
            // region and city are checked for null separately.
            if (_locationController.IsCityKnown)
            {
                if (_locationController.Region != null)
                {
                    CityInfo.SelectedRegion = new ListItemDataModel<CityOrRegion>(locationController.Region, locationController.Region.Name);
                }

                if (_locationController.City != null)
                {
                    CityInfo.SelectedCity = new ListItemDataModel<CityOrRegion>(locationController.City, locationController.City.Name);
                }
            }
            

            // Starts empty so Parameters is never null before a subcategory is chosen.
            this.Parameters = _parameterCollectionFactory.CreateEmpty();

            this.CategoryInfo = new CategoryInfoDataModel();
            // This subscription is what starts parameter loading whenever a subcategory is picked.
            this.CategoryInfo.SubcategorySelected += this.SubcategorySelected;

            // Fixed ids and integer type; Ready reads only their TextValue into PriceFrom and
            // PriceTo.
            var from = new CategoryParameter
                {
                    Title = "Цена, от",
                    Type = CategoryParameterType.Integer,
                    Id = "price-from"
                };
            var to = new CategoryParameter
                {
                    Title = "Цена, до",
                    Type = CategoryParameterType.Integer,
                    Id = "price-to"
                };
            this.PriceParameter = new RangeParameterEditDataModel(null, from, to);
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // A missing key, or a key whose entry is gone from TransientStorage, leaves Filter
            // unset and marks the page as restored from tombstone.
            if (this.FilterTransientStorageKey != null && TransientStorage.Contains(this.FilterTransientStorageKey))
            {
                this.Filter = TransientStorage.Get<AdSearchFilter>(this.FilterTransientStorageKey);
            }
            else
            {
                this._isFromTombstone = true;
            }
            // Not awaited, because LoadDataAsync is async void; OnInitialize returns before
            // categories arrive, and IsLoaded turns true when they have.
            LoadDataAsync();   
        }

        private async void LoadDataAsync()
        {
            // The finally block clears the indicator even when fetching categories throws.
            _busyIndicator.IsBusy = true;

            try
            {
                var cats = await _dataProvider.GetCategories(true);
                var allCategories = cats.ToList();
                // Each category is wrapped as a list item whose data comes from the category
                // controller and whose text is the category title.
                CategoryInfo.AllCategories =
                    allCategories.Select(c => new ListItemDataModel<CategoryDataModel>(_categoryController.CreateListDataModel(c), c.Title)).ToList();

                // ApplyFilter runs only after AllCategories is assigned, so the category ids in
                // the filter are selected against the fetched list.
                if (Filter != null && !_isFromTombstone)
                {
                    ApplyFilter();
                }

                IsLoaded = true;

            }
            finally
            {
                _busyIndicator.IsBusy = false;
            }
        }

        private void ApplyFilter()
        {
            if (Filter.Category != null)
            {
                CategoryInfo.SelectCategory(Filter.Category.Id);
            }

            if (Filter.Subcategory != null)
            {
                CategoryInfo.SelectSubCategory(Filter.Subcategory.Id);
            }

            // Called even when both Location and Region are null.
            CityInfo.SelectCity(Filter.Location, Filter.Region);

            if (Filter.Metro != null)
            {
                CityInfo.SelectMetro(Filter.Metro);
            }

            if (Filter.AdOwnership != null)
            {
                // Single throws when no entry, or more than one, matches, so the ownership must be
                // one of the three values in AdOwnerships.
                this.SelectedAdOwnership = AdOwnerships.Single(ao => ao.Value == Filter.AdOwnership);
            }

            if (Filter.SortOrder != null)
            {
                this.SelectedSortOrder = AvailableSortOrders.Single(so => so.Value == Filter.SortOrder);
            }

            if (Filter.OnlyWithPhoto != null)
            {
                this.OnlyWithPhoto = Filter.OnlyWithPhoto.Value;
            }

            if (Filter.SearchInTitleOnly != null)
            {
                this.OnlyInTitles = Filter.SearchInTitleOnly.Value;
            }

            // Empty or null prices leave the editors as they are instead of clearing them.
            if(!string.IsNullOrEmpty(Filter.PriceFrom))
            {
                this.PriceParameter.From.TextValue = Filter.PriceFrom;
            }

            if(!string.IsNullOrEmpty(Filter.PriceTo))
            {
                this.PriceParameter.To.TextValue = Filter.PriceTo;
            }

            // If a non-empty collection is already loaded, values are applied at once; otherwise
            // they are deferred. For example, while the subcategory's parameters are still
            // loading, _areParamsLoaded is false, so the flag is set and LoadParametersAsync
            // applies the values after building the collection.
            if (_areParamsLoaded && Parameters.HasParameters)
            {
                Parameters.ApplyValueInfos(Filter.Parameters.Values);
            }
            else
            {
                ShouldApplyFilterParameters = true;
            }
        }

        private async Task LoadParametersAsync(CancellationToken cancellationToken)
        {
            // With no subcategory there is nothing to fetch: an empty collection is set, the map
            // warning is cleared through ChangeSupportingMap(false), and the load counts as done
            // without raising Initialized.
            if (!CategoryInfo.IsSubcategorySet())
            {
                Parameters = _parameterCollectionFactory.CreateEmpty();
                ChangeSupportingMap(false);
                _areParamsLoaded = true;
                return;
            }

            // A cancelled load clears the indicator as soon as it is cancelled. In
            // SubcategorySelected, Cancel runs this callback first and the new load then sets the
            // indicator again.
            cancellationToken.Register(() => _busyIndicator.IsBusy = false);
            _busyIndicator.IsBusy = true;

            try
            {
                var subcategoryId = CategoryInfo.SubCategory.Data.Id;
                var parameters = await this._dataProvider.GetSearchParameters(subcategoryId);
                // Drops the result of a superseded load so a slow older response cannot overwrite
                // the parameters of a newer subcategory.
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }
                
                Parameters = _parameterCollectionFactory.CreateForParameters(parameters);
                // Geo and metro availability can depend on parameter values, so they are
                // recomputed on every value change.
                Parameters.ParameterValueChanged += ApplyDynamicProperties;
                // Evaluates once for the initial values, before any change event fires.
                ApplyDynamicProperties();

                // Consumes the deferred values from ApplyFilter exactly once.
                if (ShouldApplyFilterParameters)
                {
                    ShouldApplyFilterParameters = false;
                    Parameters.ApplyValueInfos(Filter.Parameters.Values);
                }
                _areParamsLoaded = true;
                IsInitializedAndLoaded = true;
                // Raises the IInitRequired event after each parameter load that is not superseded.
                Initialized();
            }
            catch (NotFoundException)
            {
                // A subcategory without search parameters loads as an empty set, unless a newer
                // selection has superseded this load.
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                Parameters = _parameterCollectionFactory.CreateEmpty();
                ApplyDynamicProperties();
                _areParamsLoaded = true;
                IsInitializedAndLoaded = true;
                Initialized();
            }
            finally
            {
                // A superseded load was cleared by the registration above, and the newer load now
                // owns the indicator.
                if (!cancellationToken.IsCancellationRequested)
                {
                    _busyIndicator.IsBusy = false;
                }
            }
        }

        /// <summary>
        /// Defaults are map search off and metro search on. The parameter controller is asked for
        /// each search property given the current Parameters, and a null result keeps the default.
        /// For example, a null geo result and a metro result of false give IsMetroAllowed false and
        /// ChangeSupportingMap(false).
        /// </summary>
        private void ApplyDynamicProperties()
        {
          	bool supportingMapSearch = false;
            bool supportingMetroSearch = true;
            
            var geoPropertyContainer = _parameterController.GetPropertyValueForCurrentParameters<PropertyCaseContainer<bool>>(Parameters, CategoryInfo.SubCategory.Data.Category.Properties.SearchProperties.AllowSearchByGeo);
            var metroPropertyContainer = _parameterController.GetPropertyValueForCurrentParameters<PropertyCaseContainer<bool>>(Parameters, CategoryInfo.SubCategory.Data.Category.Properties.SearchProperties.AllowSearchByMetro);

            if (geoPropertyContainer != null)
            {
                supportingMapSearch = geoPropertyContainer.Value;
            }

            if (metroPropertyContainer != null)
            {
                supportingMetroSearch = metroPropertyContainer.Value;
            }

            IsMetroAllowed = supportingMetroSearch;

            ChangeSupportingMap(supportingMapSearch);
        }

        /// <summary>
        /// The setter raises a change only for ShowMapWarning, the bound value that depends on this
        /// flag.
        /// </summary>
        public bool IsInitializedAndLoaded
        {
            get { return _isInitializedAndLoaded; }
            private set { _isInitializedAndLoaded = value; NotifyOfPropertyChange(() => ShowMapWarning); }
        }

        #region PropertyChanges
        /// <summary>
        /// Async void event handler. ApplyProperties runs after the await returns, including for a
        /// superseded load, and reads whatever subcategory is current at that moment.
        /// </summary>
        private async void SubcategorySelected()
        {
            _paramLoadingOperationCancelToken.Cancel();
            _paramLoadingOperationCancelToken = new CancellationTokenSource();
            await LoadParametersAsync(_paramLoadingOperationCancelToken.Token);

            ApplyProperties();
        }

        private void ApplyProperties()
        {
            if (CategoryInfo.IsSubcategorySet())
            {
                var subCategory = CategoryInfo.SubCategory;

                // When the subcategory disallows price search, the price text is cleared so Ready
                // does not send hidden prices.
                HasPrice = subCategory.Data.Category.Properties.SearchProperties.AllowSearchByPrice;
                if (!HasPrice)
                {
                    PriceParameter.From.TextValue = string.Empty;
                    PriceParameter.To.TextValue = string.Empty;
                }
            }
            else
            {
                HasPrice = true;
            }
        }       

        public void Ready()
        {
            // Subcategory and Category fall back to null when their Data is null; the query is
            // carried over from the incoming filter unchanged.
            var filter = new AdSearchFilter
            {
                Subcategory =
                    CategoryInfo.SubCategory.Data != null ? CategoryInfo.SubCategory.Data.Category : null,
                Category =
                    CategoryInfo.Category.Data != null ? CategoryInfo.Category.Data.Category : null,
                Query = Filter.Query,
                Location = (CityOrRegion)CityInfo.SelectedCity,
                Region = (CityOrRegion)CityInfo.SelectedRegion,
            };
            // Metro goes into the new filter only when the current parameters allow metro search.
            if (IsMetroAllowed && CityInfo.SelectedMetro != null)
            {
                filter.Metro = CityInfo.SelectedMetro.Data;
            }

            // Compares the city, or the region when there is no city. For example, an old filter
            // with only region R and a new one with city C counts as changed; a metro change also
            // counts.
            CityOrRegion oldLocation = Filter.Location ?? Filter.Region;
            CityOrRegion newLocation = filter.Location ?? filter.Region;
            bool locationChanged = !CityOrRegion.Equal(oldLocation, newLocation);
            locationChanged = locationChanged || !Metro.Equals(Filter.Metro, filter.Metro);

            filter.AdOwnership = SelectedAdOwnership.Value;
            filter.OnlyWithPhoto = OnlyWithPhoto;
            filter.SortOrder = SelectedSortOrder.Value;
            filter.Parameters = Parameters.GetValueInfos();
            filter.SearchInTitleOnly = OnlyInTitles;
            filter.PriceFrom = PriceParameter.From.TextValue;
            filter.PriceTo = PriceParameter.To.TextValue;
            // Each Put returns a new key that is passed to the next page instead of the objects
            // themselves.
            var filterKey = TransientStorage.Put(filter);

            // Stores the subcategory when one is set, otherwise the category.
            var categoryKey = TransientStorage.Put(filter.Subcategory ?? filter.Category);

            if (TransientStorage.Contains(GeoBoundsKey))
            {
                GeoBounds = TransientStorage.Get<LocationRect>(GeoBoundsKey);
            }

            // Goes to the list both when the list was requested and when the map was requested but
            // the map warning is on. With any other ContinuationPage value no navigation happens.
            if (ContinuationPage == ContinuationPage.List || SupportingMapWarningMessage)
            {
                _navigationService.UriFor<AdsListPageViewModel>()
                                  .WithParam(vm => vm.FilterTransientStorageKey, filterKey)
                                  .WithParam(vm => vm.CategoryTransientStorageKey, categoryKey)
                                  .Navigate();
            }
            else if (ContinuationPage == ContinuationPage.Map)
            {
                // Passes an empty string when there are no bounds to store.
                string geoBoundsKey = GeoBounds == null ? string.Empty : TransientStorage.Put(GeoBounds);

                _navigationService.UriFor<AdsMapPageViewModel>()
                                  .WithParam(vm => vm.FilterTransientStorageKey, filterKey)
                                  .WithParam(vm => vm.CategoryTransientStorageKey, categoryKey)
                                  .WithParam(vm => vm.GeoBoundsKey, geoBoundsKey)
                                  .WithParam(vm => vm.IsViewLoaded, true)
                                  .WithParam(vm => vm.IsLocationChanged, locationChanged)
                                  .Navigate();
            }
        }

        public void Reset()
        {
            // Notifications are off during the bulk reset; the change with an empty property name
            // then tells bindings that every property changed.
            IsNotifying = false;

            if (this.CategoryInfo != null)
            {
                this.CategoryInfo.Reset();
            }

            if (this.CityInfo != null)
            {
                this.CityInfo.Reset();
            }

            // Assigns a fresh empty collection; the previous collection is no longer referenced by
            // this view model.
            this.Parameters = _parameterCollectionFactory.CreateEmpty();
            this.PriceParameter.From.TextValue = null;
            this.PriceParameter.To.TextValue = null;
            this.OnlyWithPhoto = false;
            this.OnlyInTitles = false;
            this.SelectedAdOwnership = this.AdOwnerships.First();
            this.SelectedSortOrder = this.AvailableSortOrders.First();

            IsNotifying = true;
            NotifyOfPropertyChange(string.Empty);
        }

        private void ChangeSupportingMap(bool supported)
        {
            // The warning only matters when the page continues to the map, so any other
            // continuation clears it. For example, Map with supported false sets the warning, and
            // Ready then goes to the list page.
            if (ContinuationPage != ContinuationPage.Map)
            {
                SupportingMapWarningMessage = false;
                return;
            }
                        
            SupportingMapWarningMessage = !supported;
        }
        #endregion

        #region Implementation of IInitRequired

        /// <summary>
        /// The empty delegate lets the event be raised when it has no subscribers without a null
        /// check.
        /// </summary>
        public event Action Initialized = delegate { };
        #endregion
    }
}
