/*
 * Lays out ImagePack thumbnails in three columns, dealing the items round-robin, and raises
 * OnItemClick with the ImagePack behind a tapped thumbnail. Setting ItemsSource appends that
 * sequence's items; items already shown are not removed, and later changes inside the collection
 * are not observed. Each thumbnail shows a placeholder while it loads the small image URI from the
 * IImageController resolved through IoC. Once the image arrives, its height is set from the
 * bitmap's aspect ratio at a fixed width of 132.
 */
namespace Dorvira.App.Views.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using Dorvira.App.Controls;
    using Dorvira.AppServices.Controllers;
    using Dorvira.DomainEntities;
    using Caliburn.Micro;
    using Telerik.Windows.Controls;

    public partial class PhotosControl
    {
        /// <summary>
        /// Starts with an empty handler, so ItemOnTap can raise the event without a null check.
        /// </summary>
        public event Action<ImagePack> OnItemClick = item => { };

        /// <summary>
        /// Column order is fixed in the constructor; AddItems cycles through the columns by index.
        /// </summary>
        private readonly ItemsControl[] _columns;

        private IImageController _imageController;

        public IEnumerable<ImagePack> ItemsSource
        {
            get { return (IEnumerable<ImagePack>)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(
                "ItemsSource",
                typeof(IEnumerable<ImagePack>),
                typeof(PhotosControl),
                new PropertyMetadata(default(IEnumerable<ImagePack>), ItemsSourcePropertyChangedCallback));

        public PhotosControl()
        {
            InitializeComponent();
            this._columns = new[] { FirstColumn, SecondColumn, ThirdColumn };
            this._imageController = IoC.Get<IImageController>();
        }

        private void AddItems(IEnumerable<ImagePack> items)
        {
            if (items == null)
            {
                return;
            }

            // The counter restarts on each call. Five items go to columns 0, 1, 2, 0, 1, and a
            // later ItemsSource again begins at the first column.
            int columnIndex = 0;
            foreach (var item in items)
            {
                var placeholder = this.CreateItem(item);
                var content = new ContentControl() {Content = placeholder};
                InteractionEffectManager.SetApplyInteractionExplicitly(content, true);
                this._columns[columnIndex].Items.Add(content);
                columnIndex++;
                if (columnIndex >= this._columns.Length)
                {
                    columnIndex = 0;
                }
            }
        }

        private PlaceholderImage CreateItem(ImagePack image)
        {
            var item = new PlaceholderImage
                           {
                               VerticalAlignment = VerticalAlignment.Top,
                               Margin = new Thickness(0, 12, 0, 0),
                               Width = 132,
                               PlaceholderSource = new BitmapImage(new Uri("/Resources/Placeholders/normal.jpg", UriKind.Relative)),
                               ImageSource = new BitmapImage(new Uri(this._imageController.GetSmallImageUri(image))),
                               RenderTransform = new TranslateTransform()
                           };
            // Height is set only after the real image opens; until then the item has no explicit
            // height.
            item.ImageOpened += (sender, args) => { item.Height = GetNewHeight(item); };
            
            // The ImagePack is kept as DataContext so that ItemOnTap can hand it to OnItemClick.
            item.DataContext = image;
            item.Tap += ItemOnTap;

            return item;
        }

        private void ItemOnTap(object sender, GestureEventArgs gestureEventArgs)
        {
            var placeholder = (PlaceholderImage)sender;
            this.OnItemClick((ImagePack)placeholder.DataContext);
        }

        /// <summary>
        /// Scales the bitmap's pixel height to the fixed 132 width. For example, 264 by 396 pixels
        /// gives a ratio of 2 and a height of 198.
        /// </summary>
        private static double GetNewHeight(PlaceholderImage placeholder)
        {

            var bitmap = (BitmapImage)placeholder.ImageSource;
            double ration = bitmap.PixelWidth / 132d;
            
            return bitmap.PixelHeight / ration;
        }

        /// <summary>
        /// Fires for each new ItemsSource value; a null value reaches AddItems and adds nothing.
        /// </summary>
        private static void ItemsSourcePropertyChangedCallback(
            DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var control = (PhotosControl)dependencyObject;
            control.AddItems((IEnumerable<ImagePack>) dependencyPropertyChangedEventArgs.NewValue);
        }
    }
}
