/*
 * Saves the selected category and subcategory as their positions in AllCategories and
 * SubCategories. They are restored only after the view model has been initialized, so the lists
 * can be filled before the positions are looked up.
 */
using Dorvira.AppServices.DataModels;
using Caliburn.Micro;

namespace Dorvira.AppServices.Tombstoning
{
    public class CategoryInfoDataModelStorageHandler : StorageHandler<CategoryInfoDataModel>
    {
        public override void Configure()
        {
            base.AsIndexInList(vm => vm.Category, x => x.AllCategories)
                .InPhoneState()
                .RestoreAfterInitialized(); 

            
            // The stored value is an index and not the item, so it only gives back the same
            // subcategory if SubCategories has the same order after restore.
            base.AsIndexInList(vm => vm.SubCategory, x => x.SubCategories)
                .InPhoneState()
                .RestoreAfterInitialized();
        }
    }

}
