/*
 * Keeps the selected region, city and metro in phone state across tombstoning. On save, only the
 * Data of each list item is stored, and a missing item stores null. On restore, each value is
 * wrapped in a new ListItemDataModel labelled with the entity's Name. A stored null is rebuilt as
 * a placeholder item with null Data and a fixed label. After restore, none of the three selections
 * is null.
 */
using Dorvira.AppServices.DataModels;
using Dorvira.DomainEntities;
using Caliburn.Micro;

namespace Dorvira.AppServices.Tombstoning
{
    public class CityInfoDataModelStorageHandler : StorageHandler<CityInfoDataModel>
    {
        public override void Configure()
        {
            // For example, if no region was chosen, null is stored, and restore gives an item with
            // null Data and the placeholder label. Region and city use the same placeholder label.
            base.PropertyCustom(vm => vm.SelectedRegion, x => x == null ? null : x.Data, c => c == null
                                                                                                  ? new ListItemDataModel<CityOrRegion>(null, "Город")
                                                                                                  : new ListItemDataModel<CityOrRegion>(c,
                                                                                                                                        c.Name)).InPhoneState();

            // Only Data goes into phone state. The item's label is not stored and is rebuilt from
            // c.Name, so a changed Name shows its new value after restore.
            base.PropertyCustom(vm => vm.SelectedCity, x => x == null ? null : x.Data, c => c == null
                                                                                                 ? new ListItemDataModel<CityOrRegion>(null, "Город")
                                                                                                 : new ListItemDataModel<CityOrRegion>(c, c.Name)).InPhoneState();

            // Metro gets its own placeholder label. Its stored value is the Metro entity itself,
            // so that type must be storable in phone state.
            base.PropertyCustom(vm => vm.SelectedMetro, x => x == null ? null : x.Data, m => m == null
                                                                                                 ? new ListItemDataModel<Metro>(null, "Метро")
                                                                                                 : new ListItemDataModel<Metro>(m, m.Name)).InPhoneState();
        }
    }
}
