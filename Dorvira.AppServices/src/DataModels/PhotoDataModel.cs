/*
 * Keeps the photos a user has picked and uploads each one through the data provider. AddPhoto only
 * raises SelectPhoto; the picked stream comes back through PhotoSelected, which builds an
 * ImageDataModel (re-encoding large pictures at up to 640 px), adds it to Images and starts its
 * upload. CanUploadMore and Message are recomputed from Images.Count and MaxPhotos whenever the
 * collection changes or MaxPhotos is set. Every upload raises BusyChanged when it starts and ends,
 * and a failed upload shows an error box and drops the photo from the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using Dorvira.Core;
using Dorvira.DomainEntities;
using Dorvira.DomainLogic;

using Caliburn.Micro;

namespace Dorvira.AppServices.DataModels
{
    public class PhotoDataModel : PropertyChangedBase
    {
        /// <summary>
        /// The change handler is attached here in the constructor and moved over in the Images
        /// setter, so CanUploadMore and Message track whichever collection is current.
        /// </summary>
        private ObservableCollection<ImageDataModel> _images = new ObservableCollection<ImageDataModel>();
        private readonly IDorviraDataProvider _dataProvider;
        private int? _maxPhotos;
        /// <summary>
        /// Both events start with an empty delegate, so they can be raised without a null check.
        /// </summary>
        public event Action BusyChanged = () => { }; 
        public event Action SelectPhoto = () => { };

        public PhotoDataModel(IDorviraDataProvider dataProvider)
        {
            _dataProvider = dataProvider;
            _images.CollectionChanged += ImagesOnCollectionChanged;
        }

        public ObservableCollection<ImageDataModel> Images
        {
            get { return _images; }
            set
            {
                // Detach from the old collection first, so it no longer raises notifications on
                // this model after being replaced.
                _images.CollectionChanged -= ImagesOnCollectionChanged;
                _images = value;
                _images.CollectionChanged += ImagesOnCollectionChanged;
                NotifyOfPropertyChange(() => Images);
            }
        }

        public bool CanUploadMore
        {
            get
            {
                // A null MaxPhotos means no limit is known yet, so nothing may be added; with
                // MaxPhotos 3, two images give true and three give false.
                return MaxPhotos != null && Images.Count < MaxPhotos;
            }            
        }

        public int? MaxPhotos
        {
            get { return _maxPhotos; }
            set
            {
                _maxPhotos = value;
                NotifyOfPropertyChange("CanUploadMore");
                NotifyOfPropertyChange("Message");
            }
        }

        public string Message
        {
            get { return CreateMessage(); }
        }

        /// <summary>
        /// Calls UploadPhotoAsync for every image without awaiting; images uploaded less than 55
        /// minutes ago are skipped inside it.
        /// </summary>
        public void UploadPhotosAsync()
        {
            foreach (ImageDataModel imageDataModel in Images)
            {
                UploadPhotoAsync(imageDataModel);
            }
        }

        public void AddPhoto()
        {
            SelectPhoto();
        }

        public void DeletePhoto(EventArgs<object> e)
        {
            // e.Data must be an ImageDataModel or the cast throws; BusyChanged is raised so
            // listeners recheck busy state after the removal.
            Images.Remove((ImageDataModel) e.Data);
            BusyChanged();
        }

        public void PhotoSelected(EventArgs<Stream> e)
        {
            ImageDataModel model;

            // Streams under 150 KB (153,600 bytes) are kept byte for byte; larger ones are decoded
            // to fit 640 x 640 and re-encoded as JPEG.
            if (e.Data.Length < 150 * 1024)
            {
                model = CreateImageDataModel(e.Data);
            }
            else
            {
                try
                {
                    model = CreateResizedImageDataModel(e.Data);
                }
                catch (Exception)
                {
                    // Decoding may have moved the stream, so it is rewound before falling back to
                    // the original bytes.
                    e.Data.Position = 0;
                    model = CreateImageDataModel(e.Data);
                }
            }
            
            // The model is added before its upload starts, so it shows in the list while marked
            // busy.
            Images.Add(model);
            UploadPhotoAsync(model);
        }

        private ImageDataModel CreateImageDataModel(Stream stream)
        {
            var model = new ImageDataModel();

            var image = new BitmapImage();
            // в начале надо скопировать весь поток, потому что SetSource его закрывает
            // и Image становится недоступным
            var bytesCount = (int) stream.Length;
            var buffer = new byte[bytesCount];

            // Reads the whole stream into the buffer; the int cast caps the length at int.MaxValue
            // bytes.
            stream.Read(buffer, 0, bytesCount);

            // Read left the position at the end, so rewind before SetSource decodes it.
            stream.Position = 0;
            image.SetSource(stream);

            model.Data = buffer;
            model.ImageSource = image;
            // MinValue makes the 55-minute check in UploadPhotoAsync pass on the first upload.
            model.UploadDate = DateTime.MinValue;

            return model;
        }

        private ImageDataModel CreateResizedImageDataModel(Stream stream)
        {
            var model = new ImageDataModel();

            // Decodes the JPEG scaled to fit within 640 x 640; the bitmap becomes the preview and
            // its re-encoding at quality 100 becomes the uploaded bytes.
            var image = Microsoft.Phone.PictureDecoder.DecodeJpeg(stream, 640, 640);

            byte[] data;
            using (var ms = new MemoryStream())
            {
                image.SaveJpeg(ms, image.PixelWidth, image.PixelHeight, 0, 100);
                ms.Position = 0;
                data = ms.ToArray();
            }

            model.Data = data;
            model.ImageSource = image;
            model.UploadDate = DateTime.MinValue;

            return model;
        }

        /// <summary>
        /// async void, so callers cannot await it; every exception is handled inside and busy state
        /// is reset in finally.
        /// </summary>
        public async void UploadPhotoAsync(ImageDataModel dataModel)
        {
            try
            {
                // Uploads only if the last upload is at least 55 minutes old: uploaded at 10:00
                // UTC, a call at 10:30 does nothing, a call at 10:55 uploads again.
                if (dataModel.UploadDate + TimeSpan.FromMinutes(55) <= DateTime.UtcNow)
                {
                    dataModel.IsBusy = true;
                    BusyChanged();

                    string id = null;
                    bool tryUpload = false;

                    // An InvalidOperationException on the first attempt triggers exactly one
                    // retry; any other exception, or a failure on the retry, goes to the outer
                    // catch.
                    try
                    {
                        id = await _dataProvider.UploadImage(dataModel.Data);
                    }
                    catch (InvalidOperationException)
                    {
                        tryUpload = true;
                    }

                    if (tryUpload)
                    {
                        id = await _dataProvider.UploadImage(dataModel.Data);
                    }

                    // Id and UploadDate change only after a successful upload.
                    dataModel.Id = id;
                    dataModel.UploadDate = DateTime.UtcNow;
                }
            }
            catch (Exception)
            {
                UploadImageError(dataModel);
            }
            finally
            {
                // Runs even when the upload was skipped, so each call raises BusyChanged at least
                // once.
                dataModel.IsBusy = false;
                BusyChanged();
            }
        }

        public void Clear()
        {
            // Clearing fires the collection handler, which refreshes CanUploadMore and Message.
            Images.Clear();
            BusyChanged();
        }

        private void UploadImageError(ImageDataModel dataModel)
        {
            MessageBox.Show("Во время загрузки изображения произошла ошибка. Повторите попытку позже", "Ошибка", MessageBoxButton.OK);
            // Shows a Russian error dialog, then removes the failed photo from the list.
            Images.Remove(dataModel);
        }

        /// <summary>
        /// Returns null while more photos fit; with MaxPhotos null it asks for a category and
        /// subcategory; with MaxPhotos 2 and 3 images it asks to delete some, naming the limit 2;
        /// MaxPhotos 0, or a count equal to the limit, gives null.
        /// </summary>
        private string CreateMessage()
        {
            if (CanUploadMore)
                return null;

            if (MaxPhotos == null)
                return "Пожалуйста, выберите категорию и подкатегорию для добавления фотографий";

            if(MaxPhotos != 0 && MaxPhotos != Images.Count)
                return "Пожалуйста, удалите некоторые фотографии. Максимальное количество фотографий для этой категории: " + MaxPhotos.Value;

            return null;
        }

        private void ImagesOnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            // Both properties depend on Images.Count, so both are refreshed on any change.
            NotifyOfPropertyChange("CanUploadMore");
            NotifyOfPropertyChange("Message");            
        }
    }
}
