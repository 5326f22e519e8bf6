/*
 * Tombstoning setup for the ad password login page: the password goes into phone state as it is,
 * and the submission data goes through a DTO.
 */
using Dorvira.AppServices.Tombstoning.DTO;
using Dorvira.AppServices.ViewModels.Pages;
using Dorvira.DomainEntities;
using Caliburn.Micro;

namespace Dorvira.AppServices.Tombstoning
{
    public class AdPasswordLoginPageViewModelStorageHandler : StorageHandler<AdPasswordLoginPageViewModel>
    {
        public override void Configure()
        {
            Property(vm => vm.Password).InPhoneState();
            // On save, ToStored turns the domain NewAdSubmissionInfo into its DTO form; on
            // restore, ToEntity turns it back.
            PropertyCustom<Dorvira.DomainEntities.NewAdSubmissionInfo, DTO.NewAdSubmissionInfo>(vm => vm.SubmissionData, 
                                                                         x=>x.ToStored(),
                                                                         x=>x.ToEntity())
                                                                         .InPhoneState();
        }
    }
}
