/*
 * Keeps image bytes in isolated storage under an ImageCache folder and rebuilds bitmaps from them.
 * Save gives a model a storage path, and Load needs that path to fill Data and ImageSource. Clear
 * empties the folder in the background.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using Dorvira.AppServices.DataModels;
using Dorvira.PhoneServices.Impl;

namespace Dorvira.AppServices
{
    public class ImageStorage
    {
        private IsolatedStorageFileIO _storage;
        
        private IsolatedStorageFileIO Storage
        {
            // Created on first use and reused afterwards.
            get { return _storage ?? (_storage = new IsolatedStorageFileIO()); }
        }

        public void Load( ImageDataModel dataModel )
        {
            var data = Storage.ReadByte( dataModel.Path );

            var source = new BitmapImage();
            using (var stream = new MemoryStream(data))
            {
                source.SetSource(stream);
            }

            dataModel.Data = data;
            dataModel.ImageSource = source;
        }

        public void Save( ImageDataModel dataModel )
        {
            var root = "ImageCache";
            // Each call uses a fresh GUID file name, so saves never overwrite one another.
            var path = Path.Combine(root, Guid.NewGuid().ToString());

            Storage.Write(path, dataModel.Data);

            dataModel.Path = path;
        }

        public void Clear()
        {
            // Runs on a task and returns at once, so the folder may still hold files when Clear
            // returns.
            Task.Factory.StartNew(() =>
            {
                Storage.Clear("ImageCache");
            });
        }
    }
}
