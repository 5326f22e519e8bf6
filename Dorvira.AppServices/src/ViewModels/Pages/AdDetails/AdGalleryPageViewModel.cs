/*
 * Shows a list of photos as large images, one at a time, with an "n / total" caption for the
 * current one. Both inputs arrive as keys: on view load the photo list is read by PhotosKey and
 * each photo is turned into a big-image URI by the image controller. The chosen photo is then read
 * by SelectedPhotoKey and its position picks the starting URI. PhotosKey and SelectedPhotoKey must
 * be set before the view loads; AdPhotosViewModel.SelectPhoto sets them as navigation parameters.
 */
using System.Collections.Generic;
using System.Linq;
using Dorvira.AppServices.Controllers;
using Dorvira.DomainEntities;
using Caliburn.Micro;

namespace Dorvira.AppServices.ViewModels.Pages.AdDetails
{
    public class AdGalleryPageViewModel : Screen
    {
        private readonly IImageController _imageController;
        private string[] _photos;
        private string _selectedPhotoUri;

        public AdGalleryPageViewModel(IImageController imageController)
        {
            _imageController = imageController;
        }

        public string PhotosKey { get; set; }

        public string SelectedPhotoKey { get; set; }

        public ImagePack SelectedPhoto { get; set; }

        public string SelectedPhotoUri
        {
            get
            {
                return _selectedPhotoUri;
            }
            set
            {
                _selectedPhotoUri = value;
                NotifyOfPropertyChange(() => SelectedPhotoUri);
                NotifyOfPropertyChange(() => OverlayText);
            }
        }

        public string OverlayText
        {
            get
            {
            // With no list or no current photo, the caption is empty rather than a bogus position.
            if (Photos == null || string.IsNullOrEmpty(SelectedPhotoUri))
            {
                return string.Empty;
            }

                // For 5 URIs with the third selected, the index is 2 and the caption is "3 / 5". A
                // URI not in the array gives -1 and "0 / 5". With duplicate URIs, the first match
                // counts.
                var index = System.Array.IndexOf(Photos, SelectedPhotoUri);
                return string.Format("{0} / {1}", index + 1, Photos.Length);
            }
        }

        public string[] Photos
        {
            get
            {
                return _photos;
            }
            set
            {
                _photos = value;
                NotifyOfPropertyChange(() => Photos);
                NotifyOfPropertyChange(() => OverlayText);
            }
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            // Starts as an empty list so that the IndexOf below returns -1 when no photo list was
            // stored.
            var photos = new List<ImagePack>();
            if (TransientStorage.Contains(PhotosKey))
            {
                photos = TransientStorage.Get<List<ImagePack>>(PhotosKey);
                Photos = photos.Select(p => _imageController.GetBigImageUri(p)).ToArray();
            }

            if (TransientStorage.Contains(SelectedPhotoKey))
            {
                SelectedPhoto = TransientStorage.Get<ImagePack>(SelectedPhotoKey);
                // A selected photo not found in the list falls back to the first photo.
                var index = photos.IndexOf(SelectedPhoto);
                index = index == -1 ? 0 : index;
                // Photos stays null when no list was stored, and indexing into an empty array
                // would throw.
                if (Photos != null && Photos.Length > 0)
                {
                    SelectedPhotoUri = Photos[index];
                }
            }
        }
    }
}
