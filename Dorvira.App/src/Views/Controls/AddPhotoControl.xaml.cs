/*
 * Shows a collection of photo items as fixed-size tiles placed after an add-photo button, and lets
 * the user delete a tile by holding it. Tiles follow ItemsSource through its collection-change
 * notifications, and each tile is built from ItemDataTemplate. A hold takes a snapshot of the host
 * page into a RadWindow popup and shrinks it. It then moves a shaking copy of the held tile, with
 * a delete button, over the snapshot and hides the real tile. Tapping the popup, pressing Back or
 * deleting reverses this, and deleting then shrinks the real tile away and raises DeletePhoto.
 * Photos come from the platform photo chooser opened by SelectPhoto, and reach listeners through
 * PhotoSelected only while a DataContext is set.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Dorvira.Core;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;
using Telerik.Windows.Controls;
using GestureEventArgs = System.Windows.Input.GestureEventArgs;

namespace Dorvira.App.Views.Controls
{
    public partial class AddPhotoControl : UserControl
    {
        /// <summary>
        /// Each event starts with an empty handler, so raising it needs no null check and works
        /// with no subscribers. AddPhoto only reports a tap on the add button; opening the chooser
        /// is left to SelectPhoto.
        /// </summary>
        public event EventHandler AddPhoto = delegate { };
        public event EventHandler<EventArgs<object>> DeletePhoto = delegate { };
        /// <summary>
        /// Carries the chooser's stream; the control drops its own reference right after raising
        /// it.
        /// </summary>
        public event Action<EventArgs<Stream>> PhotoSelected = delegate { };

        /// <summary>
        /// Setting ItemsSource rebuilds every photo tile through
        /// ItemsSourcePropertyChangedCallback.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            "ItemsSource", typeof(IEnumerable), typeof(AddPhotoControl),
            new PropertyMetadata(null, ItemsSourcePropertyChangedCallback));

        /// <summary>
        /// Has no change callback: the template is read only when a tile is created, so existing
        /// tiles keep the template they were built with.
        /// </summary>
        public static readonly DependencyProperty ItemDataTemplateProperty = DependencyProperty.Register(
           "ItemDataTemplate", typeof(DataTemplate), typeof(AddPhotoControl), new PropertyMetadata(null));

        /// <summary>
        /// Defaults to true, which matches the enabled look CreateAddButton gives the add button;
        /// later changes toggle that button through PropertyChangedCallback.
        /// </summary>
        public static readonly DependencyProperty CanUploadMoreProperty = DependencyProperty.Register(
           "CanUploadMore", typeof(bool), typeof(AddPhotoControl), new PropertyMetadata(true, PropertyChangedCallback));

        public IEnumerable ItemsSource
        {
            get
            {
                return (IEnumerable)GetValue(ItemsSourceProperty);
            }
            set
            {
                SetValue(ItemsSourceProperty, value);
            }
        }

        public DataTemplate ItemDataTemplate
        {
            get
            {
                return (DataTemplate)GetValue(ItemDataTemplateProperty);
            }
            set
            {
                SetValue(ItemDataTemplateProperty, value);
            }
        }

        public bool CanUploadMore
        {
            get
            {
                return (bool)GetValue(CanUploadMoreProperty);
            }
            set
            {
                SetValue(CanUploadMoreProperty, value);
            }
        }

        /// <summary>
        /// Canvas size in portrait; FrameOnOrientationChanged swaps the two values for landscape.
        /// </summary>
        private const double PAGE_WIDTH = 480;
        private const double PAGE_HEIGHT = 800;
        /// <summary>
        /// Scale applied to the page snapshot while the popup is open, also used by
        /// CalculateOffsetPoint to place the tile copy relative to the shrunken snapshot.
        /// </summary>
        private const double PAGE_SCALE = 0.85;
        /// <summary>
        /// Width and height of every photo tile built by CreateItemControl.
        /// </summary>
        private const double TILE_SIZE = 133;
        private const double HALF_DELETE_BUTTON_SIZE = 22;

        private readonly Duration _animationDuration;
        private readonly ImageSource _addPhotoImage;
        private readonly ImageSource _deleteTileImage;
        private readonly Thickness _tileMargin;

        private PhoneApplicationFrame _frame;
        private readonly RadWindow _popup;
        private Canvas _canvas;
        private PhoneApplicationPage _page;
        /// <summary>
        /// App bar visibility saved by HideAppBar and put back by RestoreAppBar.
        /// </summary>
        private bool _appBarState;
        /// <summary>
        /// The real tile being held; it stays hidden at zero opacity while its copy is shown in the
        /// popup.
        /// </summary>
        private ContentControl _selectedItem;
        private FrameworkElement _deleteButton;
        /// <summary>
        /// How far the tile copy travels from the held tile's spot, set by CalculateOffsetPoint and
        /// travelled in reverse by MoveTileBack.
        /// </summary>
        private Point _offset;
        private readonly Point _zeroPoint;
        /// <summary>
        /// True while the return move runs, so a second ClosePopup does not start another move.
        /// </summary>
        private bool _inMoveAnimation;
        private Storyboard _shakeAnimation;
        /// <summary>
        /// Holds the copy of the held tile at index 0 with the delete button above it; its
        /// PlaneProjection is what the shake animation rotates.
        /// </summary>
        private Grid _tileGrid;

        /// <summary>
        /// Item of the held tile, reported by DeletePhoto after the tile is removed.
        /// </summary>
        private object _selectedContent;
        private object _systemTrayVisibility;
        private Image _pageImage;
        private readonly Thickness _deleteButtonMargin;
        private object _systemTrayBackgroundColor;
        private Image _addPhotoButton;

        /// <summary>
        /// Builds the shared images, animation and popup once. The add button is created after
        /// InitializeComponent because it goes into TilesPanel; parts that need the root frame and
        /// page wait for OnLoaded.
        /// </summary>
        public AddPhotoControl()
        {
            _animationDuration = new Duration(TimeSpan.FromMilliseconds(300));

            _addPhotoImage = new BitmapImage(new Uri("/Resources/Images/AddPhoto.jpg", UriKind.Relative));

            _deleteTileImage = new BitmapImage(new Uri("/Resources/Images/DeleteTileButton.png", UriKind.Relative))
            { CreateOptions = BitmapCreateOptions.None };

            _tileMargin = new Thickness(9, 8, 8, 9);

            _popup = new RadWindow
            {
                IsFullScreen = false,
                IsAnimationEnabled = false
            };

            _zeroPoint = new Point(0, 0);

            // Rotates between +5 and -5 around Z over 1.2 seconds per cycle, repeating 10000
            // times; it has no target until ShowTile sets one, and ClosePopup stops it.
            _shakeAnimation = new Storyboard
            {
                Children = 
                { 
                    new DoubleAnimationUsingKeyFrames
                    {
                        KeyFrames =
                        {
                            new LinearDoubleKeyFrame { KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0)), Value = 0 },
                            new LinearDoubleKeyFrame { KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.3)), Value = 5 },
                            new LinearDoubleKeyFrame { KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.9)), Value = -5 },
                            new LinearDoubleKeyFrame { KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(1.2)), Value = 0 }
                        }
                    }
                },
                RepeatBehavior = new RepeatBehavior(10000),
            };

            // Negative top and right margins push the delete button 26 units past the tile's
            // top-right corner.
            _deleteButtonMargin = new Thickness(0, -26, -26, 0);

            InitializeComponent();

            Loaded += OnLoaded;
            Unloaded += OnUnloaded;

            InitPhotoChooser();
            CreateAddButton();
        }

        /// <summary>
        /// Looks up the frame and current page on each load and builds the popup contents: the
        /// snapshot image beneath the canvas, with the tile grid on the canvas. A hold uses these
        /// fields, so it can only work after the first load.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            _frame = (PhoneApplicationFrame)Application.Current.RootVisual;
            _page = (PhoneApplicationPage)_frame.Content;

            // Handlers attached here are removed in OnUnloaded, keeping the pair balanced per
            // load.
            _page.BackKeyPress += PageOnBackKeyPress;

            _systemTrayVisibility = _page.GetValue(SystemTray.IsVisibleProperty);

            _frame.OrientationChanged += FrameOnOrientationChanged;

            _deleteButton = CreateCloseButton();

            _canvas = new Canvas
            {
                Background = Background,
                Width = PAGE_WIDTH,
                Height = PAGE_HEIGHT,
                VerticalAlignment = VerticalAlignment.Stretch,
                HorizontalAlignment = HorizontalAlignment.Stretch
            };

            _pageImage = new Image
            {
                Stretch = Stretch.None,
                VerticalAlignment = VerticalAlignment.Top,
                HorizontalAlignment = HorizontalAlignment.Left
            };

            var popupContentGrid = new Grid { Background = new SolidColorBrush(Color.FromArgb(255, 231, 233, 236)) };
            popupContentGrid.Children.Add(_pageImage);
            popupContentGrid.Children.Add(_canvas);

            _tileGrid = new Grid { Projection = new PlaneProjection() };
            _tileGrid.Children.Add(_deleteButton);

            _popup.Content = popupContentGrid;

            _canvas.Children.Add(_tileGrid);

            // Delivers a photo held back because DataContext was null when the chooser completed.
            OnPhotoChose();
        }

        private void OnUnloaded(object sender, RoutedEventArgs routedEventArgs)
        {
            _page.BackKeyPress -= PageOnBackKeyPress;
            _frame.OrientationChanged -= FrameOnOrientationChanged;
        }

        /// <summary>
        /// Creates the chooser only once and subscribes to Completed at creation, so each result
        /// goes to PhotoChooserTaskOnCompleted; the camera is offered alongside the library.
        /// </summary>
        private void InitPhotoChooser()
        {
            if (_photoChooser == null)
            {
                _photoChooser = new PhotoChooserTask();
                _photoChooser.ShowCamera = true;
                _photoChooser.Completed += PhotoChooserTaskOnCompleted;
            }
        }

        /// <summary>
        /// A stream is passed on only when a DataContext is set; otherwise it stays in
        /// _selectedPhotoStream until a later call, such as the one in OnLoaded. Clearing it after
        /// raising means each stream is reported once.
        /// </summary>
        private void OnPhotoChose()
        {
            if (_selectedPhotoStream != null && DataContext != null)
            {
                PhotoSelected(new EventArgs<Stream>(_selectedPhotoStream));
                _selectedPhotoStream = null;
            }
        }

        private void PhotoChooserTaskOnCompleted(object sender, PhotoResult e)
        {
            // A cancelled or failed choice leaves any earlier held stream untouched.
            if (e.TaskResult != TaskResult.OK)
                return;

            _selectedPhotoStream = e.ChosenPhoto;
            OnPhotoChose();
        }

        /// <summary>
        /// Any exception from Show is swallowed, so a failed launch simply shows nothing.
        /// </summary>
        public void SelectPhoto()
        {
            try { _photoChooser.Show(); }
            catch { }
        }

        /// <summary>
        /// Keeps the canvas covering the screen: 480 by 800 in portrait, 800 by 480 in landscape.
        /// </summary>
        private void FrameOnOrientationChanged(object sender, OrientationChangedEventArgs orientationChangedEventArgs)
        {
            if (orientationChangedEventArgs.Orientation.IsPortrait())
            {
                _canvas.Width = PAGE_WIDTH;
                _canvas.Height = PAGE_HEIGHT;
            }
            else
            {
                _canvas.Height = PAGE_WIDTH;
                _canvas.Width = PAGE_HEIGHT;
            }
        }

        /// <summary>
        /// Unsubscribing before subscribing stops a collection that is set twice from being handled
        /// twice. The previous collection is unsubscribed and its tiles removed, as on a Reset,
        /// before the new items are added as tiles; a null source leaves no photo tiles.
        /// </summary>
        private static void ItemsSourcePropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var addPhotoControl = (AddPhotoControl)dependencyObject;

            var oldCollection = dependencyPropertyChangedEventArgs.OldValue as INotifyCollectionChanged;
            if (oldCollection != null)
                oldCollection.CollectionChanged -= addPhotoControl.ItemsSourceOnCollectionChanged;
            addPhotoControl.ItemsSourceOnCollectionChanged(addPhotoControl, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));

            // Only a source that raises change notifications is tracked; a plain IEnumerable gets
            // its tiles once and later changes to it are not seen.
            if (addPhotoControl.ItemsSource is INotifyCollectionChanged)
            {
                var observableCollection = (INotifyCollectionChanged)addPhotoControl.ItemsSource;
                observableCollection.CollectionChanged -= addPhotoControl.ItemsSourceOnCollectionChanged;
                observableCollection.CollectionChanged += addPhotoControl.ItemsSourceOnCollectionChanged;
            }

            if (addPhotoControl.ItemsSource == null)
                return;

            foreach (object item in addPhotoControl.ItemsSource)
            {
                addPhotoControl.AddPhotoTile(item);
            }
        }

        /// <summary>
        /// Handles CanUploadMore changes. Disabling dims the add button to 30% opacity and removes
        /// its tap effect and its Tap handler; enabling restores all three, with -= before += so
        /// the handler is attached at most once. Changes arriving before the button exists are
        /// ignored.
        /// </summary>
        private static void PropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var addPhotoControl = (AddPhotoControl)dependencyObject;
            var isEnabled = (bool)dependencyPropertyChangedEventArgs.NewValue;

            if (addPhotoControl._addPhotoButton == null)
                return;

            if (isEnabled)
            {
                addPhotoControl._addPhotoButton.Opacity = 1;
                InteractionEffectManager.SetApplyInteractionExplicitly(addPhotoControl._addPhotoButton, true);
                addPhotoControl._addPhotoButton.Tap -= addPhotoControl.AddPhotoButtonOnClick;
                addPhotoControl._addPhotoButton.Tap += addPhotoControl.AddPhotoButtonOnClick;
            }
            else
            {
                addPhotoControl._addPhotoButton.Opacity = 0.3;
                InteractionEffectManager.SetApplyInteractionExplicitly(addPhotoControl._addPhotoButton, false);
                addPhotoControl._addPhotoButton.Tap -= addPhotoControl.AddPhotoButtonOnClick;
            }
        }

        /// <summary>
        /// The add button is the first item in TilesPanel, so photo tiles added later always follow
        /// it.
        /// </summary>
        private void CreateAddButton()
        {
            _addPhotoButton = new Image();
            _addPhotoButton.Source = _addPhotoImage;
            _addPhotoButton.Tap += AddPhotoButtonOnClick;
            _addPhotoButton.Margin = _tileMargin;
            _addPhotoButton.Stretch = Stretch.None;
            InteractionEffectManager.SetApplyInteractionExplicitly(_addPhotoButton, true);
            TilesPanel.Items.Add(_addPhotoButton);
        }

        private ContentControl CreateItemControl(object content)
        {
            return new ContentControl
            {
                ContentTemplate = ItemDataTemplate,
                Content = content,
                Width = TILE_SIZE,
                Height = TILE_SIZE,
                Margin = _tileMargin
            };
        }

        /// <summary>
        /// The transparent background and 12-unit padding make the whole border, not just the
        /// image, respond to taps.
        /// </summary>
        private FrameworkElement CreateCloseButton()
        {
            var deleteImage = new Image { Source = _deleteTileImage, Stretch = Stretch.None };

            var deleteButton = new Border
            {
                VerticalAlignment = VerticalAlignment.Top,
                HorizontalAlignment = HorizontalAlignment.Right,
                Child = deleteImage,
                Margin = _deleteButtonMargin,
                Padding = new Thickness(12),
                Background = new SolidColorBrush(Colors.Transparent)
            };
            deleteButton.Tap += OnDeleteButtonClick;

            return deleteButton;
        }

        private void AddPhotoButtonOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            if (AddPhoto != null)
            {
                AddPhoto(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Only Add, Remove and Reset change the tiles; Replace and Move notifications leave them
        /// as they are.
        /// </summary>
        private void ItemsSourceOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            if (notifyCollectionChangedEventArgs.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (object item in notifyCollectionChangedEventArgs.NewItems)
                {
                    AddPhotoTile(item);
                }
            }

            if (notifyCollectionChangedEventArgs.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (object item in notifyCollectionChangedEventArgs.OldItems)
                {
                    RemovePhotoTile(item);
                }
            }

            if (notifyCollectionChangedEventArgs.Action == NotifyCollectionChangedAction.Reset)
            {
                // Only ContentControl items are photo tiles, so the add button, an Image, survives
                // a Reset. They are copied to a list first because the loop removes from the
                // collection it would otherwise be enumerating.
                var controls = TilesPanel.Items.OfType<ContentControl>().ToList();

                foreach (var control in controls)
                {
                    control.Hold -= ImageOnHold;
                    TilesPanel.Items.Remove(control);
                }
            }
        }

        /// <summary>
        /// Each tile listens for Hold, which opens the delete popup; the handler is detached when
        /// the tile leaves through a collection change.
        /// </summary>
        private void AddPhotoTile(object content)
        {
            var itemControl = CreateItemControl(content);
            itemControl.Hold += ImageOnHold;
            TilesPanel.Items.Add(itemControl);
        }

        /// <summary>
        /// Matches Content by reference and removes only the first match; if no tile holds the
        /// item, for example after OnDeleteButtonClick already removed it, nothing happens.
        /// </summary>
        private void RemovePhotoTile(object oldItem)
        {
            var item = TilesPanel.Items.OfType<ContentControl>().FirstOrDefault(control => control.Content == oldItem);

            if (item == null)
                return;

            item.Hold -= ImageOnHold;
            TilesPanel.Items.Remove(item);
        }

        private void ImageOnHold(object sender, GestureEventArgs gestureEventArgs)
        {
            _selectedItem = (ContentControl)sender;
            // App bar is hidden and orientation locked before the snapshot and popup, and
            // RestorePageState in ClosePopup undoes both.
            ChangePageState();

            _selectedContent = _selectedItem.Content;

            // The projection is cleared before the bounds are measured, so they are taken without
            // any projection on the tile.
            _selectedItem.Projection = null;
            Rect focusedElementBounds = ElementTreeHelper.SafeTransformBounds(_selectedItem, _frame, new Rect(new Point(), _selectedItem.RenderSize));

            _offset = CalculateOffsetPoint(focusedElementBounds);

            var tileClone = CreateItemControl(_selectedContent);

            // Inserting at index 0 draws the copy below the delete button; ClosePopup removes it
            // from the same index.
            _tileGrid.Children.Insert(0, tileClone);

            // The copy carries the same margin as the tile, so subtracting it puts the copy's
            // content exactly over the original.
            Canvas.SetLeft(_tileGrid, focusedElementBounds.X - _selectedItem.Margin.Left);
            Canvas.SetTop(_tileGrid, focusedElementBounds.Y - _selectedItem.Margin.Top);

            ShowTile();

            // Tapping anywhere on the canvas closes the popup; the handler removes itself on the
            // first tap.
            _canvas.Tap += CanvasOnTap;

            OpenPopup();
        }

        private void CanvasOnTap(object sender, GestureEventArgs gestureEventArgs)
        {
            _canvas.Tap -= CanvasOnTap;
            ClosePopup();
        }

        private void OnDeleteButtonClick(object sender, GestureEventArgs routedEventArgs)
        {
            // Marking the tap handled stops it bubbling to the canvas, where CanvasOnTap would
            // start a second close.
            routedEventArgs.Handled = true;

            ClosePopup(() =>
            {
                var scaleAnimation = new RadScaleAnimation
                {
                    StartScaleX = 1,
                    StartScaleY = 1,
                    EndScaleX = 0,
                    EndScaleY = 0,
                    Easing = new CubicEase(),
                };

                // The real tile, made visible again by ClosePopup's callback, shrinks to zero
                // before it is removed and DeletePhoto reports its content; removing that item
                // from ItemsSource afterwards finds no tile.
                RadAnimationManager.Play(_selectedItem, scaleAnimation, 
                    () =>
                    {
                        _tileGrid.Visibility = Visibility.Collapsed;
                        TilesPanel.Items.Remove(_selectedItem);
                        DeletePhoto(this, new EventArgs<object>(_selectedContent));
                    });
            });
        }

        private void PageOnBackKeyPress(object sender, CancelEventArgs cancelEventArgs)
        {
            // Back only closes the popup while it is open; otherwise navigation goes ahead.
            if (_popup.IsOpen)
            {
                cancelEventArgs.Cancel = true;
                ClosePopup();
            }
        }

        private void ShowTile()
        {
            _tileGrid.Visibility = Visibility.Visible;
            _deleteButton.Visibility = Visibility.Visible;

            // The real tile turns transparent so only the copy is seen moving; the shake starts
            // once the move ends and rotates the grid's PlaneProjection around Z.
            _selectedItem.Opacity = 0;

            var moveAnimation = new RadMoveAnimation
            {
                StartPoint = _zeroPoint,
                EndPoint = _offset,
                Duration = _animationDuration
            };

            RadAnimationManager.Play(_tileGrid, moveAnimation, 
                () =>
                {
                    Storyboard.SetTarget(_shakeAnimation, _tileGrid);
                    Storyboard.SetTargetProperty(_shakeAnimation, new PropertyPath("(UIElement.Projection).(PlaneProjection.RotationZ)"));
                    _shakeAnimation.Begin();
                });
        }

        /// <summary>
        /// Returns how far to move the copy so its centre lands where the tile's centre would be if
        /// the page were scaled by PAGE_SCALE about the page centre, truncated to whole units.
        /// Example on a 480 by 800 page: a 133-unit tile at (18, 100) has centre (84.5, 166.5);
        /// offsets are 155.5 * 0.85 = 132.175 and 233.5 * 0.85 = 198.475; the destination corner is
        /// (41.325, 135.025); the result is (23, 35).
        /// </summary>
        private Point CalculateOffsetPoint(Rect focusedElementBounds)
        {
            var pageWidth = _page.ActualWidth;
            var pageHeight = _page.ActualHeight;

            var halfHeight = focusedElementBounds.Height / 2;
            var halfWidth = focusedElementBounds.Width / 2;
            var imageLeft = focusedElementBounds.X + halfWidth;
            var imageTop = focusedElementBounds.Y + halfHeight;

            var offsetLeft = (pageWidth / 2 - imageLeft) * PAGE_SCALE;
            var offsetTop = (pageHeight / 2 - imageTop) * PAGE_SCALE;

            var destinationLeft = pageWidth / 2 - offsetLeft - halfWidth;
            var destinationTop = pageHeight / 2 - offsetTop - halfHeight;

            return new Point((int)(destinationLeft - focusedElementBounds.X), (int)(destinationTop - focusedElementBounds.Y));
        }

        private ImageSource CreatePageScreenshot()
        {
            // Renders the page at its current actual size; Invalidate makes the rendered pixels
            // appear in the bitmap.
            var bitmap = new WriteableBitmap((int)_page.ActualWidth, (int)_page.ActualHeight);
            bitmap.Render(_page, null);
            bitmap.Invalidate();
            return bitmap;
        }

        private void OpenPopup()
        {
            // The snapshot stands in for the live page inside the popup and shrinks to PAGE_SCALE
            // over 300 ms as it opens.
            _pageImage.Source = CreatePageScreenshot();

            var scaleAnimation = new RadScaleAnimation
            {
                StartScaleX = 1,
                StartScaleY = 1,
                EndScaleX = PAGE_SCALE,
                EndScaleY = PAGE_SCALE,
                Duration = _animationDuration
            };

            RadAnimationManager.Play(_pageImage, scaleAnimation);

            _popup.IsOpen = true;
        }

        /// <summary>
        /// Runs three steps side by side: the snapshot grows back and then stops the shake, the
        /// delete button hides at once, and the copy moves back. Only when the move ends does the
        /// popup close, the real tile reappear, the copy leave the grid and callback run; page
        /// state is restored straight away.
        /// </summary>
        private void ClosePopup(Action callback = null)
        {
            var scaleAnimation = new RadScaleAnimation
            {
                StartScaleX = PAGE_SCALE,
                StartScaleY = PAGE_SCALE,
                EndScaleX = 1,
                EndScaleY = 1,
                Duration = _animationDuration
            };

            RadAnimationManager.Play(_pageImage, scaleAnimation, () => _shakeAnimation.Stop());

            _deleteButton.Visibility = Visibility.Collapsed;

            MoveTileBack(() =>
                             {
                                 _popup.IsOpen = false;
                                 _selectedItem.Opacity = 1;
                                 _tileGrid.Children.RemoveAt(0);
                                 _inMoveAnimation = false;
                                 if (callback != null)
                                     callback();
                             });

            RestorePageState();
        }

        private void MoveTileBack(Action callback)
        {
            // A second close during the move starts no new move, and the callback it passes is not
            // run.
            if(_inMoveAnimation)
                return;

            _inMoveAnimation = true;

            var moveAnimation = new RadMoveAnimation
            {
                EndPoint = _zeroPoint,
                StartPoint = _offset,
                Duration = _animationDuration
            };

            RadAnimationManager.Play(_tileGrid, moveAnimation, callback);
        }

        /// <summary>
        /// Hides the app bar and fixes the page to its current orientation family while the popup
        /// is shown.
        /// </summary>
        private void ChangePageState()
        {
            HideAppBar();
            LockOrientaion();
        }

        private void RestorePageState()
        {
            RestoreAppBar();
            RestoreOrientation();
            // The page margin is set to zero on every restore.
            _page.Margin = new Thickness(0, 0, 0, 0);
        }

        /// <summary>
        /// Saves visibility before hiding so RestoreAppBar brings back the page's earlier state;
        /// pages without an app bar are skipped.
        /// </summary>
        private void HideAppBar()
        {
            if (_page.ApplicationBar != null)
            {
                _appBarState = _page.ApplicationBar.IsVisible;
                _page.ApplicationBar.IsVisible = false;
            }
        }

        private void RestoreAppBar()
        {
            if (_page.ApplicationBar != null)
            {
                _page.ApplicationBar.IsVisible = _appBarState;
            }
        }

        private void LockOrientaion()
        {
            if (_page.Orientation.IsPortrait())
            {
                _page.SupportedOrientations = SupportedPageOrientation.Portrait;
            }
            else
            {
                _page.SupportedOrientations = SupportedPageOrientation.Landscape;
            }
        }

        private void RestoreOrientation()
        {
            // Allows both orientations afterwards, whatever the page supported before.
            _page.SupportedOrientations = SupportedPageOrientation.PortraitOrLandscape;
        }

        /// <summary>
        /// Created once by InitPhotoChooser; _selectedPhotoStream below holds a chosen photo until
        /// OnPhotoChose can pass it on.
        /// </summary>
        private PhotoChooserTask _photoChooser;
        private Stream _selectedPhotoStream;
    }
}
