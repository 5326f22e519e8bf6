/*
 * Bindable image entry. ImageSource and IsBusy raise a change notification on every set, even when
 * the value is the same, while Id, Path, UploadDate and Data are plain properties that raise none.
 */
using System;
using System.Windows.Media;
using Caliburn.Micro;

namespace Dorvira.AppServices.DataModels
{
    public class ImageDataModel : PropertyChangedBase
    {
        private ImageSource _imageSource;

        public ImageSource ImageSource
        {
            get { return _imageSource; }
            set
            {
                _imageSource = value;
                NotifyOfPropertyChange(() => ImageSource);
            }
        }

        private bool _isBusy;

        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set {

                _isBusy = value;
                NotifyOfPropertyChange(() => IsBusy);
            }
        }

        public string Id { get; set; }
        public string Path { get; set; }
        public DateTime UploadDate { get; set; }
        public byte[] Data { get; set; }
    }
}
