/*
 * Visual for an ad live tile that shows text and an optional image. With an image, the control
 * raises ImageLoaded once the bitmap opens or fails. On failure it first collapses the image and
 * its overlay so the tile renders as text only. With no image, ImageLoaded is never raised.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Dorvira.AppServices.Tiles
{
    public partial class AdTile : UserControl
    {
        public AdTile(string text, Uri image)
        {
            InitializeComponent();
            ContentBlock.Text = text;
            
            if (image != null)
            {
                var bitmap = new BitmapImage(image);
                bitmap.ImageOpened+=BitmapOnImageOpened;
                bitmap.ImageFailed+=ImageOnImageFailed;
                // Bypasses the image cache, so the picture is fetched from its URI.
                bitmap.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
                Image.Source = bitmap;
            }
            else
            {
                Image.Visibility = Visibility.Collapsed;
                Overlay.Visibility = Visibility.Collapsed;
            }
            UpdateLayout();
            
        }

        private void ImageOnImageFailed(object sender, ExceptionRoutedEventArgs exceptionRoutedEventArgs)
        {
            Image.Visibility = Visibility.Collapsed;
            Overlay.Visibility = Visibility.Collapsed;
            UpdateLayout();
            ImageLoaded(this);
        }

        private void BitmapOnImageOpened(object sender, RoutedEventArgs routedEventArgs)
        {
            UpdateLayout();
            ImageLoaded(this);
        }

        /// <summary>
        /// Starts with an empty handler, so raising it with no subscribers does not throw.
        /// </summary>
        public event Action<AdTile> ImageLoaded = (AdTile tile) => {};
    }
}
