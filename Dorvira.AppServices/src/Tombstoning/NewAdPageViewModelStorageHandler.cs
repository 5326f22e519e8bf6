/*
 * Persists the new-ad form across tombstoning. Plain fields go straight to phone state, photos are
 * written to image storage with only their stored descriptors kept, category and city use their
 * own handlers, and parameters wait until the view model has initialized. On restore, photos are
 * loaded back from image storage, placed ahead of any images already present, and uploading is
 * restarted.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Caliburn.Micro;
using Dorvira.AppServices.DataModels;
using Dorvira.AppServices.DataModels.Parameters;
using Dorvira.AppServices.Tombstoning.DTO;
using Dorvira.AppServices.ViewModels.Pages;
using ImageDataModel = Dorvira.AppServices.Tombstoning.DTO.ImageDataModel;

namespace Dorvira.AppServices.Tombstoning
{
  public class NewAdPageViewModelStorageHandler : StorageHandler<NewAdPageViewModel>
  {
    /// <summary>
    /// Shared by save and restore, so image data written by the extractor can be loaded back by the
    /// reverse extractor.
    /// </summary>
    private readonly ImageStorage _imageStorage = new ImageStorage();
    public override void Configure()
    {
      StorageInstructionExtensions.InPhoneState(Property(vm => vm.AdTitle));
      StorageInstructionExtensions.InPhoneState(Property(vm => vm.Description));
      StorageInstructionExtensions.InPhoneState(Property(vm => vm.DontShowEmail));
      StorageInstructionExtensions.InPhoneState(Property(vm => vm.Email));
      StorageInstructionExtensions.InPhoneState(Property(vm => vm.Name));
      StorageInstructionExtensions.InPhoneState(Property(vm => vm.Phone));
      StorageInstructionExtensions.InPhoneState(Property(vm => vm.Price));

      StorageInstructionExtensions.InPhoneState(PropertyCustom(vm => vm.PhotoDataModel,
        PhotoDataModelExtractor, 
        PhotoDataModelReverseExtractor));

      StorageInstructionExtensions.InPhoneState(Child(vm => vm.CategoryInfo));
      StorageInstructionExtensions.InPhoneState(Child(vm => vm.CityInfo));
      StorageInstructionExtensions.InPhoneState(PropertyCustom(vm => vm.Parameters,
        parameters => parameters.GetValueInfos(),
        (dict, parameters) => parameters.ApplyValueInfos(dict.Values))).RestoreAfterInitialized();
    }

    /// <summary>
    /// Saves each image's data to image storage and keeps its stored descriptor; an image whose
    /// save throws IOException is dropped, so three images with one failing yield two descriptors.
    /// </summary>
    private List<ImageDataModel> PhotoDataModelExtractor(PhotoDataModel model)
    {
      return model.Images.Select(img =>
      {
        try
        {
          _imageStorage.Save(img);
        }
        catch (IOException)
        {
          return null;
        }
        return img.ToStored();
      }).Where(dm => dm != null).ToList();
    }
    private void PhotoDataModelReverseExtractor(List<ImageDataModel> images, PhotoDataModel model)
    {
      var converter = new System.Func<ImageDataModel, Dorvira.AppServices.DataModels.ImageDataModel>(img =>
        {
          var res = img.ToEntity();
          try
          {
            _imageStorage.Load(res);
          }
          catch (IOException)
          {
            return null;
          }
          return res;
        });

      // Images whose load throws IOException are skipped in both branches.
      if (model.Images == null)
        model.Images = new ObservableCollection<Dorvira.AppServices.DataModels.ImageDataModel>(
          images.Select(converter).Where(dm => dm != null));
      else
      {
        // Restored images go before any images the model already holds, then the collection is
        // replaced as a whole.
        var list = images.Select(converter).Where(dm => dm != null).ToList();
        list.AddRange(model.Images);
        model.Images = new ObservableCollection<Dorvira.AppServices.DataModels.ImageDataModel>(list);
      }
      // Restarts uploading for the rebuilt image collection.
      model.UploadPhotosAsync();
    }
  }
}
