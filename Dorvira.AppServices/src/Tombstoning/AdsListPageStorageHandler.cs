/*
 * Keeps the ads-list page's category, filter and search settings in phone state across
 * tombstoning. Category and Filter go through ToStored on save and ToEntity on restore. SearchOnly
 * and SearchQuery are kept as plain values.
 */
using Dorvira.AppServices.Tombstoning.DTO;
using Dorvira.AppServices.ViewModels.Pages;
using Caliburn.Micro;

namespace Dorvira.AppServices.Tombstoning
{
    public class AdsListPageStorageHandler : StorageHandler<AdsListPageViewModel>
    {
        public override void Configure()
        {
            // The ToStored and ToEntity pair must round-trip, or the restored category will differ
            // from the one that was saved.
            base.PropertyCustom(vm => vm.Category, x => x.ToStored(), x => x.ToEntity())
                .InPhoneState();

            base.PropertyCustom(vm => vm.Filter, x => x.ToStored(), x => x.ToEntity())
                .InPhoneState();

            base.Property(vm => vm.SearchOnly)
                .InPhoneState();

            base.Property(vm => vm.SearchQuery)
                .InPhoneState();
        }
    }
}
