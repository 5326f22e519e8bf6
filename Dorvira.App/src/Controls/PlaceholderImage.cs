/*
 * Stacks two images in one grid cell, a placeholder with the real image above it. The placeholder
 * is collapsed when the real image opens and shown again whenever a new image source is set. Each
 * inner image's ImageOpened is raised again as an event of this control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Dorvira.App.Controls
{
    /// <summary>
    /// Shows PlaceholderSource until ImageSource has opened, then the image itself.
    /// </summary>
    public class PlaceholderImage : Grid
    {
        private readonly Image _placeholder = new Image();
        private readonly Image _image = new Image();

        /// <summary>
        /// The empty default handlers let these events be raised without a null check.
        /// </summary>
        public event RoutedEventHandler ImageOpened = delegate { };
        public event RoutedEventHandler PlaceholderOpened = delegate { };

        public PlaceholderImage()
        {
            Children.Add(_placeholder);
            // Added after the placeholder, so the real image is drawn on top of it.
            Children.Add(_image);
            _placeholder.ImageOpened += (s, e) => PlaceholderOpened(this, e);
            _image.ImageOpened += (s, e) =>
            {
                _placeholder.Visibility = Visibility.Collapsed;
                ImageOpened(this, e);
            };
        }

        public ImageSource ImageSource
        {
            get { return _image.Source; }
            set
            {
                // Showing the placeholder again covers the wait while the new source loads.
                _placeholder.Visibility = Visibility.Visible;
                _image.Source = value;
            }
        }

        public ImageSource PlaceholderSource
        {
            get { return _placeholder.Source; }
            set { _placeholder.Source = value; }
        }
    }
}
