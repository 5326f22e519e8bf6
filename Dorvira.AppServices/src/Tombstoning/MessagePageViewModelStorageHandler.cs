/*
 * Saves each field of the message page's form in phone state, so a half-written message and the ad
 * it refers to come back after tombstoning.
 */
using Caliburn.Micro;
using Dorvira.AppServices.ViewModels.Pages;

namespace Dorvira.AppServices.Tombstoning
{
  public class MessagePageViewModelStorageHandler : StorageHandler<MessagePageViewModel>
  {
    public override void Configure()
    {
      StorageInstructionExtensions.InPhoneState(Property(vm => vm.AdId));
      StorageInstructionExtensions.InPhoneState(Property(vm => vm.Copy));
      StorageInstructionExtensions.InPhoneState(Property(vm => vm.Mail));
      StorageInstructionExtensions.InPhoneState(Property(vm => vm.Message));
      StorageInstructionExtensions.InPhoneState(Property(vm => vm.Name));
    }
  }
}
