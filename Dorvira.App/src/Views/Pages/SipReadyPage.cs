/*
 * Base page that keeps SIP compensation on the scroll viewer a subclass returns from
 * GetScrollViewer. Compensation is first enabled on Loaded, disposed whenever the page is left,
 * and re-created on each return.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Dorvira.App.Interaction;
using Microsoft.Phone.Controls;

namespace Dorvira.App.Views.Pages
{
    public abstract class SipReadyPage : PhoneApplicationPage
    {
        private IDisposable _sipCompensation;

        public abstract ScrollViewer GetScrollViewer();

        protected SipReadyPage()
        {
            Loaded += PageLoaded;
        }

        private void PageLoaded(object sender, RoutedEventArgs e)
        {
            // Only the first load creates it; later loads keep the existing object.
            if (_sipCompensation == null)
                _sipCompensation = SipHelper.EnableCompensationFor(GetScrollViewer());
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            if (_sipCompensation != null)
            {
                _sipCompensation.Dispose();
                // On a first visit the field is still null, so PageLoaded creates it instead. On a
                // return, the old object is disposed and a new one is created through the
                // dispatcher.
                Dispatcher.BeginInvoke(() => _sipCompensation = SipHelper.EnableCompensationFor(GetScrollViewer()));
            }
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);

            // The disposed object stays in the field, and that non-null value is what tells
            // OnNavigatedTo this is a return visit.
            if (_sipCompensation != null)
                _sipCompensation.Dispose();
        }
    }
}
