/*
 * Covers a page with a dimmed popup that holds a spinning busy indicator. While it is shown, the
 * application bar is hidden, the page is locked to its current orientation and the back key is
 * cancelled. StartWork and StopWork change a counter on the calling thread and queue the show or
 * hide step on the UI dispatcher. HideProgress restores the values that ShowProgress saved.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Dorvira.PhoneServices;
using Microsoft.Phone.Controls;
using Telerik.Windows.Controls;

namespace Dorvira.AppServices
{
    public class OverlayBusyIndicator
    {
        private PhoneApplicationPage _page;
        /// <summary>
        /// Moves only between 0 and 1: StartWork returns early while busy, so calls do not nest.
        /// StartWork, StartWork, StopWork hides the overlay after the single StopWork.
        /// </summary>
        private volatile int _counter;
        private Panel _panel;
        private RadWindow _popup;
        private bool _appBarVisibility;
        private PhoneApplicationFrame _frame;
        private SupportedPageOrientation _supportedOrientation;

        public OverlayBusyIndicator(PhoneApplicationPage page)
        {
            _page = page;
            // The page must already have a frame as its parent when this is constructed.
            _frame = (PhoneApplicationFrame)page.Parent;
        }

        public bool IsBusy
        {
            get { return _counter != 0; }
        }

        private Brush BackgroundBrush
        {
            get
            {
                // A light theme gets 70% white and a dark theme gets 70% black.
                if (!DeviceTheme.IsDarkTheme)
                {
                    return new SolidColorBrush(Colors.White){Opacity = 0.7};
                }
                return new SolidColorBrush(Colors.Black) { Opacity = 0.7 };
            }
        }

        public void StartWork()
        {
            if (IsBusy)
                return;
            // The show is queued on the dispatcher, so the counter turns nonzero before the popup
            // actually appears.
            Deployment.Current.Dispatcher.BeginInvoke(ShowProgress);
            _counter++;
        }

        public void StopWork()
        {
            if (!IsBusy)
                return;
            Deployment.Current.Dispatcher.BeginInvoke(HideProgress);
            if (_counter > 0)
                _counter--;
        }

        private void ShowProgress()
        {
            // The page content must be a Panel, since the popup is added to its children.
            _panel = (Panel)_page.Content;

            // The orientation is saved and then locked, so the fixed canvas size stays valid until
            // HideProgress restores it.
            _supportedOrientation = _page.SupportedOrientations;

            double width;
            double height;

            if (_frame.Orientation.IsPortrait())
            {
                width = _frame.ActualWidth;
                height = _frame.ActualHeight;
                _page.SupportedOrientations = SupportedPageOrientation.Portrait;
            }
            else
            {
                // In landscape the frame's ActualHeight and ActualWidth are swapped to size the
                // canvas.
                width = _frame.ActualHeight;
                height = _frame.ActualWidth;
                _page.SupportedOrientations = SupportedPageOrientation.Landscape;
            }


            _popup = new RadWindow {IsFullScreen = false, IsAnimationEnabled = false};

            var canvas = new Canvas
                             {
                                 Background = BackgroundBrush,
                                 Height = height,
                                 Width = width
                             };

            // The application bar's visibility is remembered only when the page has a bar, and
            // HideProgress restores it under the same check.
            if (_page.ApplicationBar != null)
            {
                _appBarVisibility = _page.ApplicationBar.IsVisible;
                _page.ApplicationBar.IsVisible = false;
            }

            RadBusyIndicator busyIndicator = new RadBusyIndicator
                                                 {
                                                     AnimationStyle =
                                                         AnimationStyle.AnimationStyle9,
                                                     Foreground =
                                                         new SolidColorBrush(
                                                         Color.FromArgb(255, 0,
                                                                        191,
                                                                        255)),
                                                     Content = null,
                                                     Width = width,
                                                     IsRunning = true
                                                 };

            // Places the indicator's top edge at the vertical middle of the canvas.
            Canvas.SetTop(busyIndicator, height / 2);
            canvas.Children.Add(busyIndicator);
            _panel.Children.Add(_popup);
            _popup.Content = canvas;
            _popup.IsOpen = true;
            // Subscribed on each show and removed in HideProgress, which keeps exactly one handler
            // while the overlay is up.
            _frame.BackKeyPress += FrameOnBackKeyPress;
        }

        private void FrameOnBackKeyPress(object sender, CancelEventArgs cancelEventArgs)
        {
            // Cancels back navigation while the overlay is up.
            cancelEventArgs.Cancel = true;
        }

        private void HideProgress()
        {
            if (_page.ApplicationBar != null)
            {
                _page.ApplicationBar.IsVisible = _appBarVisibility;
            }
            _popup.IsOpen = false;
            _panel.Children.Remove(_popup);
            _frame.BackKeyPress -= FrameOnBackKeyPress;
            _page.SupportedOrientations = _supportedOrientation;
        }
    }
}
