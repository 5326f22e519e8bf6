/*
 * Keeps the map page's view state in phone state across tombstoning: the loaded and
 * location-changed flags, the map bounds, and the search query. Category and Filter are turned
 * into stored DTOs on save and back into entities on restore. The other properties are kept as
 * plain values.
 */
using System.Linq.Expressions;
using Dorvira.AppServices.Tombstoning.DTO;
using Dorvira.AppServices.ViewModels.Pages.Map;
using Dorvira.DomainEntities;
using Caliburn.Micro;

namespace Dorvira.AppServices.Tombstoning
{
    public class AdsMapPageViewModelStorageHandler : StorageHandler<AdsMapPageViewModel>
    {
        public override void Configure()
        {
            base.Property(vm => vm.IsViewLoaded)
                .InPhoneState();

            // GeoBounds is stored without conversion, so its type must be storable in phone state
            // as it is.
            base.Property(vm => vm.GeoBounds)
                .InPhoneState();

            base.PropertyCustom(vm => vm.Category, x=>x.ToStored(),x=>x.ToEntity())
                .InPhoneState();

            base.PropertyCustom(vm => vm.Filter, x => x.ToStored(), x => x.ToEntity()).InPhoneState();

            base.Property(vm => vm.SearchQuery)
                .InPhoneState();

            base.Property(vm => vm.IsLocationChanged)
                .InPhoneState();
        }
    }
}
