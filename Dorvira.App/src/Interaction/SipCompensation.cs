/*
 * Keeps a focused text box inside a scroll viewer visible by scrolling to it whenever focus lands
 * on one. The constructor attaches the GotFocus handler, and Dispose detaches it.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Dorvira.App.Interaction
{
    internal class SipCompensation : IDisposable
    {
        private readonly ScrollViewer _scrollViewer;

        public SipCompensation(ScrollViewer scrollViewer)
        {
            _scrollViewer = scrollViewer;
            _scrollViewer.GotFocus += OnGotFocus;
        }

        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
            // GotFocus bubbles up from any descendant. OriginalSource is the element that took
            // focus, and any element other than a TextBox is ignored.
            var input = e.OriginalSource as TextBox;
            if (input == null)
                return;
            // top is the box's distance below the top of the visible area. Adding it to the
            // current offset brings the box to the top edge: an offset of 200 with the box 150
            // below the top scrolls to 350.
            var top = input.TransformToVisual(_scrollViewer).Transform(new Point(0, 0)).Y;
            _scrollViewer.ScrollToVerticalOffset(_scrollViewer.VerticalOffset + top);
        }

        public void Dispose()
        {
            _scrollViewer.GotFocus -= OnGotFocus;
        }
    }
}
