/*
 * Lists root categories and opens a selector of subcategories for the one the user picks. Choosing
 * an entry navigates to the ads list. LoadDataAsync keeps every category in _allCategories and
 * exposes only the roots through Categories. OpenCategorySelector reads _allCategories, so it
 * depends on a completed load. It builds the selector's items with a synthetic "all subcategories"
 * entry first. Setting SelectedSubcategory starts the navigation. The chosen category travels to
 * the list page as a TransientStorage key rather than as the object itself.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dorvira.AppServices.Controllers;
using Dorvira.AppServices.DataModels;
using Dorvira.AppServices.Exceptions;
using Dorvira.DomainLogic;
using Dorvira.DomainEntities;
using Dorvira.Localization;
using Dorvira.PhoneServices;
using Caliburn.Micro;

namespace Dorvira.AppServices.ViewModels.Pages.MainPanorama
{
    public class CategoriesViewModel : Screen, IMainPanoramaItem
    {
        private readonly IDorviraDataProvider _dorviraDataProvider;
        private readonly IGlobalBusyIndicatorManager _globalBusyIndicatorManager;
        private readonly INavigationService _navigationService;
        private readonly IAnalytics _analytics;
        private readonly CategoryController _categoryController;

        private bool _selectorIsOpen;
        private IEnumerable<Category> _categories;
        /// <summary>
        /// Holds roots and children together; it is filled only by a successful load and is not
        /// reset when the provider throws NotFoundException.
        /// </summary>
        private IEnumerable<Category> _allCategories;
        private IEnumerable<CategoryDataModel> _subcategories;
        private string _categoryName;
        private CategoryDataModel _selectedSubcategory;

        public CategoriesViewModel(IDorviraDataProvider dorviraDataProvider,
            IGlobalBusyIndicatorManager globalBusyIndicatorManager, INavigationService navigationService, IAnalytics analytics, CategoryController categoryController)
        {
            _dorviraDataProvider = dorviraDataProvider;
            _globalBusyIndicatorManager = globalBusyIndicatorManager;
            _navigationService = navigationService;
            _analytics = analytics;
            _categoryController = categoryController;
        }

        public override string DisplayName
        {
            get { return UIStrings.Categories; }
        }

        public IEnumerable<Category> Categories
        {
            get
            {
                return _categories;
            }
            private set
            {
                _categories = value;
                NotifyOfPropertyChange(() => Categories);
            }
        }

        public IEnumerable<CategoryDataModel> Subcategories
        {
            get { return _subcategories; }
            set
            {
                _subcategories = value;
                NotifyOfPropertyChange(() => Subcategories);
            }
        }

        public bool SelectorIsOpen
        {
            get
            {
                return _selectorIsOpen;
            }
            set
            {
                _selectorIsOpen = value;
                NotifyOfPropertyChange(() => SelectorIsOpen);
            }
        }

        /// <summary>
        /// The setter does not raise a property change. Assigning a value navigates straight away,
        /// so it must be non-null.
        /// </summary>
        public CategoryDataModel SelectedSubcategory
        {
            get { return _selectedSubcategory; }
            set
            {
                _selectedSubcategory = value;
                NavigateToCategoryAds(_selectedSubcategory);
            }
        }

        public string CategoryName
        {
            get { return _categoryName; }
            // The value must not be null because it is upper-cased before storing.
            set
            {
                _categoryName = value.ToUpper();
                NotifyOfPropertyChange(() => CategoryName);
            }
        }

        public async Task Update()
        {
            await LoadDataAsync(false);
        }

        public void OpenCategorySelector(Category category)
        {
            // This entry has no Id, only a ParentId and a reference to the parent.
            // NavigateToCategoryAds relies on the null Id to treat it as "all of the parent".
            Category allSubcategories = new Category()
            {
                ParentId = category.Id,
                ParentCategory = category,
                Title = UIStrings.CategoriesPage_AllSubcategories
            };
            // For example, a root with Id 5 and children 12 and 13 gives the list [all, 12, 13]
            // after the insert at index 0.
            var subcategories = _allCategories.Where(c => c.ParentId == category.Id).ToList();
            subcategories.Insert(0, allSubcategories);
            Subcategories = subcategories.Select(sc => _categoryController.CreateListDataModel(sc)).ToList();
            CategoryName = category.Title;
            SelectorIsOpen = true;
        }

        public async Task LoadDataAsync(bool useCache = true)
        {
            _globalBusyIndicatorManager.IsBusy = true;
            try
            {
                List<Category> categories = await _dorviraDataProvider.GetCategories(useCache);
                
                _allCategories = categories.ToList();
                // Categories holds a deferred query over the list just copied into _allCategories,
                // so it filters for IsRoot each time it is enumerated.
                Categories = _allCategories.Where(c => c.IsRoot());
                
            }
            catch (NotFoundException)
            {
                Categories = new Category[0];
            }
            finally
            {
                _globalBusyIndicatorManager.IsBusy = false;
            }
        }

        private void NavigateToCategoryAds(CategoryDataModel categoryDataModel)
        {
            Category category = categoryDataModel.Category;
            // A null Id marks the synthetic "all subcategories" entry, so the parent category is
            // stored in its place. A real subcategory is stored as itself.
            bool isRootParent = category.Id == null;

            string transientKey = TransientStorage.Put(isRootParent ? category.ParentCategory : category);
            _navigationService.UriFor<AdsListPageViewModel>()
                .WithParam(vm => vm.CategoryTransientStorageKey, transientKey)
                .Navigate();
            // The title logged is always that of the chosen entry, even when the parent was what
            // was stored.
            _analytics.NavigateToAdsList(category.Title);
        }
    }
}
