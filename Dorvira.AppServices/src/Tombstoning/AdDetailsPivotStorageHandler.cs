/*
 * Saves the ad detail page's Id and selected pivot index in phone state, so they can be restored
 * after tombstoning.
 */
using Dorvira.AppServices.ViewModels.Pages.AdDetails;
using Caliburn.Micro;

namespace Dorvira.AppServices.Tombstoning
{
    public class AdDetailsPivotStorageHandler : StorageHandler<AdDetailsPivotViewModel>
    {
        public override void Configure()
        {
            Property(vm => vm.Id).InPhoneState();
            Property(vm => vm.SelectedPivotIndex).InPhoneState();
        }
    }
}
