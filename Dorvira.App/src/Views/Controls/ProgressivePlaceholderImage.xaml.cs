/*
 * Forwards two dependency properties to an inner placeholder image named Images: PreloadedImage
 * becomes its placeholder source and Image becomes its main source. A separate Placeholder element
 * is collapsed as soon as either the placeholder or the main image opens, so it shows only until
 * the first picture is ready. Nothing makes it visible again when the sources change later.
 */
namespace Dorvira.App.Views.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    public partial class ProgressivePlaceholderImage
    {
        public static readonly DependencyProperty PreloadedImageProperty =
            DependencyProperty.Register("PreloadedImage", typeof(ImageSource), typeof(ProgressivePlaceholderImage), new PropertyMetadata(default(ImageSource), PreloadedPropertyChangedCallback));

        public static readonly DependencyProperty ImageProperty =
            DependencyProperty.Register("Image", typeof(ImageSource), typeof(ProgressivePlaceholderImage), new PropertyMetadata(default(ImageSource), ImagePropertyChangedCallback));

        public ImageSource Image
        {
            get { return (ImageSource)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }

        public ImageSource PreloadedImage
        {
            get { return (ImageSource)GetValue(PreloadedImageProperty); }
            set { SetValue(PreloadedImageProperty, value); }
        }

        public ProgressivePlaceholderImage()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The main image opening is enough to hide the Placeholder, even if the preloaded image
        /// never loads.
        /// </summary>
        private void PlaceholderImage_OnImageOpened(object sender, RoutedEventArgs e)
        {
            this.Placeholder.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// The preloaded image opening also hides the Placeholder, since it is already a picture
        /// worth showing.
        /// </summary>
        private void PlaceholderImage_OnPlaceholderOpened(object sender, RoutedEventArgs e)
        {
            this.Placeholder.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Every new value, null included, is pushed straight into the inner control; the callback
        /// does not fire when the same value is set again.
        /// </summary>
        private static void ImagePropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var control = (ProgressivePlaceholderImage)dependencyObject;
            control.Images.ImageSource = (ImageSource) dependencyPropertyChangedEventArgs.NewValue;
        }

        private static void PreloadedPropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var control = (ProgressivePlaceholderImage)dependencyObject;
            control.Images.PlaceholderSource = (ImageSource) dependencyPropertyChangedEventArgs.NewValue;
        }
    }
}
