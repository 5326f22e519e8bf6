/*
 * Holds an ad's photos for a thumbnail list and opens the gallery on the one picked. LoadData
 * copies the ad's images into Photos. SelectPhoto stores the whole list and the chosen image in
 * TransientStorage and passes the returned keys to AdGalleryPageViewModel, which reads them back
 * on load, and then records the gallery navigation.
 */
using System.Collections.Generic;
using System.Linq;
using Dorvira.DomainEntities;
using Dorvira.Localization;
using Caliburn.Micro;

namespace Dorvira.AppServices.ViewModels.Pages.AdDetails
{
    public class AdPhotosViewModel : Screen
    {
        private readonly INavigationService _navigationService;
        private readonly IAnalytics _analytics;
        private List<ImagePack> _photos;

        public AdPhotosViewModel(INavigationService navigationService, IAnalytics analytics)
        {
            _navigationService = navigationService;
            _analytics = analytics;
            DisplayName = UIStrings.AdPhotos_Title;
        }

        public List<ImagePack> Photos
        {
            get
            {
                return _photos;
            }
            set
            {
                _photos = value;
                NotifyOfPropertyChange(() => Photos);
            }
        }

        public void LoadData(Dorvira.DomainEntities.AdDetails details)
        {
            if (details.Images != null)
            {
                // An ad with no images leaves Photos as it was.
                Photos = details.Images.ToList();
			}
		}

        public void SelectPhoto(ImagePack selectedImage)
        {
            // The gallery receives keys rather than the objects themselves and finds the selected
            // image's position within this same list.
            _navigationService
                .UriFor<AdGalleryPageViewModel>()
                .WithParam(vm => vm.PhotosKey, TransientStorage.Put(Photos))
                .WithParam(vm => vm.SelectedPhotoKey, TransientStorage.Put(selectedImage))
                .Navigate();
            _analytics.NavigateToGallery(false);
        }
    }
}
