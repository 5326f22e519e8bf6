/*
 * Lists which AdPasswordPageViewModel properties survive tombstoning in phone state. The two
 * password strings are kept as they are. SubmissionData is turned into a stored DTO on save and
 * back into an entity on restore.
 */
using Dorvira.AppServices.Tombstoning.DTO;
using Dorvira.AppServices.ViewModels.Pages;
using Dorvira.DomainEntities;
using Caliburn.Micro;

namespace Dorvira.AppServices.Tombstoning
{
    public class AdPasswordPageViewModelStorageHandler : StorageHandler<AdPasswordPageViewModel>
    {
        public override void Configure()
        {
            base.Property(vm => vm.Password)
                .InPhoneState();

            base.Property(vm => vm.PasswordAgain)
                .InPhoneState();

            base.PropertyCustom(vm => vm.SubmissionData, x => x.ToStored(), x => x.ToEntity())
                .InPhoneState();
        }
    }

}
