/*
 * Registers how the filter page's view model survives tombstoning. Selections, flags and filter
 * data are written to phone state, and several pass through converters so only a storable form is
 * kept and later reapplied to the live objects.
 */
using System.Linq;
using Caliburn.Micro;
using Dorvira.AppServices.DataModels.Parameters;
using Dorvira.AppServices.Tombstoning.DTO;
using Dorvira.AppServices.ViewModels.Pages;
using Dorvira.DomainEntities;

namespace Dorvira.AppServices.Tombstoning
{
  public class FilterPageViewModelStorageHandler : StorageHandler<FilterPageViewModel>
  {
    public override void Configure()
    {
      // Sort order and ownership are saved as their index in the available list, so restore picks
      // the matching item from the list the view model already holds.
      StorageInstructionExtensions.InPhoneState(AsIndexInList(vm => vm.SelectedSortOrder, vm => vm.AvailableSortOrders));
      StorageInstructionExtensions.InPhoneState(AsIndexInList(vm => vm.SelectedAdOwnership, vm => vm.AdOwnerships));
      StorageInstructionExtensions.InPhoneState(Property(vm => vm.OnlyWithPhoto));
      StorageInstructionExtensions.InPhoneState(Property(vm => vm.OnlyInTitles));
      StorageInstructionExtensions.InPhoneState(PropertyCustom(vm => vm.PriceParameter,
        x => x.GetValueInfos().ToList(),
        (values, param) => { foreach (var value in values) param.ApplyValueInfo(value); }));
      StorageInstructionExtensions.InPhoneState(PropertyCustom(vm => vm.Filter,
        x => x.ToStored(),
        x => x.ToEntity()));

      // Parameter values are reapplied only once the view model reports it is initialized and
      // loaded; see RestoreAfterInitialized.
      StorageInstructionExtensions.InPhoneState(PropertyCustom(vm => vm.Parameters,
        parameters => parameters.GetValueInfos(),
        (dict, parameters) => parameters.ApplyValueInfos(dict.Values))).RestoreAfterInitialized();
        
      StorageInstructionExtensions.InPhoneState(Child(vm => vm.CategoryInfo));
      StorageInstructionExtensions.InPhoneState(Child(vm => vm.CityInfo));
      StorageInstructionExtensions.InPhoneState(Property(vm => vm.GeoBounds));
    }
  }
}
