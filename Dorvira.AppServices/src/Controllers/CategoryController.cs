/*
 * Builds category view models and decides whether a category supports map search. The plain
 * builder always sets SupportMap to false, while the list builder derives it from the category's
 * geo-search properties. The string overload loads the categories from the data provider, picks
 * the one with the given id and applies the same test. Every failure in that overload becomes
 * false.
 */
using System.Linq;
using Dorvira.AppServices.DataModels;
using Dorvira.DomainEntities;
using Dorvira.DomainLogic;
using System.Threading.Tasks;

namespace Dorvira.AppServices.Controllers
{
    public class CategoryController
    {
        private readonly IDorviraDataProvider _dataProvider;

        public CategoryController(IDorviraDataProvider dataProvider)
        {
            _dataProvider = dataProvider;
        }

        public CategoryDataModel CreateDataModel(Category category)
        {
            return new CategoryDataModel
            {
                Id = category.Id,
                Title = category.Title,
                Category = category,
                SupportMap = false
            };
        }

        public CategoryDataModel CreateListDataModel(Category category)
        {
            return new CategoryDataModel
                       {
                           Id = category.Id,
                           Title = category.Title,
                           Category = category,
                           SupportMap = IsMapSupported(category)
                       };
        }

        public bool IsMapSupported(Category category)
        {
            if (category.Properties == null)
                return false;

            return category.Properties.SearchProperties.AllowSearchByGeo.HasAny(x => x.Value);
        }

        public async Task<bool> IsMapSupported(string categoryId)
        {
            try
            {
                var categories = await _dataProvider.GetCategories(true);
                // Single throws when no category, or more than one, has this id. The catch below
                // turns that, like any provider error, into false.
                var category = categories.Single(x => x.Id == categoryId);
                
                return IsMapSupported(category);
            }
            catch
            {
                return false;
            }
        }
    }
}
