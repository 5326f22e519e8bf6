/*
 * Keeps the gallery page's photo list and selected photo URI in phone state, so a tombstoned
 * gallery reopens on the same photo.
 */
using Caliburn.Micro;
using Dorvira.AppServices.ViewModels.Pages.AdDetails;

namespace Dorvira.AppServices.Tombstoning
{
  public class GalleryPageViewModelStorageHandler : StorageHandler<AdGalleryPageViewModel>
  {
    public override void Configure()
    {
      StorageInstructionExtensions.InPhoneState(Property(vm => vm.Photos));
      StorageInstructionExtensions.InPhoneState(Property(vm => vm.SelectedPhotoUri));
    }
  }
}
