/*
 * Holds a two-level category choice: a list of all categories wrapped as list items, a selected
 * root category and a selected subcategory. Both selections start at placeholder items whose Data
 * is null. The root and subcategory lists are rebuilt on each read, and each list starts with its
 * placeholder. Setting Category resets the subcategory, raises change notifications and then the
 * CategorySelected event. Supplying the category list, through the constructor or the
 * AllCategories setter, marks the model loaded and raises Initialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvira.DomainEntities;
using Dorvira.Localization;
using Caliburn.Micro;

namespace Dorvira.AppServices.DataModels
{
    public class CategoryInfoDataModel: PropertyChangedBase, IInitRequired
    {
        private ListItemDataModel<CategoryDataModel> _category;
        private ListItemDataModel<CategoryDataModel> _subCategory;
        private List<ListItemDataModel<CategoryDataModel>> _allCategories;
        /// <summary>
        /// The placeholders have null Data and are compared by reference in ShowSubcategoriesPicker
        /// and IsSubcategorySet, so one instance of each is kept per model.
        /// </summary>
        private readonly ListItemDataModel<CategoryDataModel> _notSelectedCategory = new ListItemDataModel<CategoryDataModel>(null, UIStrings.Filter_ResultNotSet, "Категория");
        private readonly ListItemDataModel<CategoryDataModel> _notSelectedSubcategory = new ListItemDataModel<CategoryDataModel>(null, UIStrings.Filter_ResultNotSet, "Подкатегория");

        public CategoryInfoDataModel()
        {
            _category = _notSelectedCategory;
            _subCategory = _notSelectedSubcategory;
        }

        public CategoryInfoDataModel(IEnumerable<CategoryDataModel> allCategories) : this()
        {
            // Each category is wrapped with its Title as the display text and null as the third
            // argument.
            _allCategories =
                allCategories.Select(c => new ListItemDataModel<CategoryDataModel>(c, c.Title, null)).ToList();
            this.IsInitializedAndLoaded = true;
            Initialized();
        }

        public IEnumerable<ListItemDataModel<CategoryDataModel>> RootCategories
        {
            get
            {
                // The placeholder comes first, then only the items whose category reports
                // IsRoot(); ToArray makes a new snapshot on each read.
                return
                    Enumerable.Repeat(_notSelectedCategory, 1)
                        .Concat(AllCategories.Where(c => c.Data.Category.IsRoot())).ToArray();
            }
        }

        public List<ListItemDataModel<CategoryDataModel>> SubCategories
        {
            get
            {
                // Only the placeholder is returned when nothing is selected or the placeholder
                // itself is selected, because its Data is null.
                if (Category == null || Category.Data == null)
                    return Enumerable.Repeat(_notSelectedSubcategory, 1).ToList();

                return
                    Enumerable.Repeat(_notSelectedSubcategory, 1).Concat(AllCategories.Where(c => c.Data.Category.ParentId == Category.Data.Id)).ToList();
            }
        }

        public ListItemDataModel<CategoryDataModel> Category
        {
            get { return _category; }
            set
            {
                _category = value;
                // This runs before Category's own notifications, so SubCategory's notification and
                // SubcategorySelected fire before CategorySelected.
                SubCategory = _notSelectedSubcategory;
                NotifyOfPropertyChange(() => Category);
                NotifyOfPropertyChange(() => SubCategories);
                NotifyOfPropertyChange(() => ShowSubcategoriesPicker);
                CategorySelected();
            }
        }

        public ListItemDataModel<CategoryDataModel> SubCategory
        {
            get { return _subCategory; }
            set
            {
                _subCategory = value;
                NotifyOfPropertyChange(() => SubCategory);
                SubcategorySelected();
            }
        }

        public bool ShowSubcategoriesPicker
        {
            // This is a reference comparison with the placeholder instance, not a comparison by
            // Data.
            get { return Category != null && Category != _notSelectedCategory; }
        }

        public void SelectCategory(string id)
        {
            // Single throws unless exactly one item has this id; the search covers all categories,
            // not only roots.
            Category = AllCategories.Single(cat => cat.Data.Id == id);
        }

        public void SelectSubCategory(string id)
        {
            // The lookup is not limited to children of the current Category, and it does not go
            // through the Category setter, so the category stays as it is.
            SubCategory = AllCategories.Single(cat => cat.Data.Id == id);
        }

        public bool IsSubcategorySet()
        {
            return Category != null && Category != _notSelectedCategory &&
                   SubCategory != null && SubCategory != _notSelectedSubcategory;
        }

        /// <summary>
        /// Only the list-taking constructor and the AllCategories setter set this to true; nothing
        /// sets it back to false.
        /// </summary>
        public bool IsInitializedAndLoaded { get; private set; }

        public List<ListItemDataModel<CategoryDataModel>> AllCategories
        {
            get { return _allCategories; }
            set
            {
                _allCategories = value;
                NotifyOfPropertyChange(() => AllCategories);
                NotifyOfPropertyChange(() => RootCategories);
                NotifyOfPropertyChange(() => SubCategories);
                IsInitializedAndLoaded = true;
                Initialized();
            }
        }

        /// <summary>
        /// Each event starts with an empty handler, so it can be raised with no subscribers without
        /// a null check.
        /// </summary>
        public event Action SubcategorySelected = () => { };

        public event Action CategorySelected = () => { };
        public event Action Initialized = () => { };

        internal void Reset()
        {
            // This goes through the Category setter, so the subcategory is also reset and all
            // notifications and events fire.
            this.Category = _notSelectedCategory;
        }
    }
}
