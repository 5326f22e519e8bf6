// Stand-in for Caliburn.Micro 1.x (phone) FrameAdapter: INavigationService over the phone's frame, and the
// part of the phone that loads a page. The stand-in frame loads no pages, so on each navigation this adapter
// puts a page into the frame (CreatePage), makes the page's view model through IoC (found by
// ViewModelLocator), sets the view model's properties named in the query string, activates it with the
// navigation arguments, raises the page's Loaded (the page's own handlers run before the view model's
// OnViewLoaded, as on the phone) and attaches the page as its view. The page left behind is deactivated, and closed
// when left by Back or dropped from the back stack. A page returned to by Back is the same page with the same
// view model, activated again. Views count as loaded at once (nothing is drawn).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;

namespace Caliburn.Micro
{
    public class FrameAdapter : INavigationService
    {
        private readonly Frame _frame;
        /// <summary>
        /// The pages of the back stack, oldest first, then the current page.
        /// </summary>
        private readonly List<KeyValuePair<Uri, FrameworkElement>> _pages = new List<KeyValuePair<Uri, FrameworkElement>>();

        public FrameAdapter(Frame frame, bool treatViewAsLoaded = false)
        {
            _frame = frame;
            // A page's markup holds its LayoutRoot panel as the content.
            CreatePage = uri => new PhoneApplicationPage { Content = new Grid() };
            _frame.Navigating += OnNavigating;
            _frame.Navigated += OnNavigated;
        }

        /// <summary>
        /// Stand-in hook: makes the page shown for a URI (the phone would load its markup). A page that comes
        /// with a DataContext keeps it; otherwise its view model is made through IoC.
        /// </summary>
        public Func<Uri, FrameworkElement> CreatePage { get; set; }

        public Uri CurrentSource
        {
            get { return _frame.CurrentSource; }
        }

        public bool CanGoBack
        {
            get { return _frame.CanGoBack; }
        }

        public bool Navigate(Uri source)
        {
            return _frame.Navigate(source);
        }

        public void GoBack()
        {
            _frame.GoBack();
        }

        private void OnNavigating(object sender, NavigatingCancelEventArgs e)
        {
            // Entries taken off the back stack are always its newest ones, right below the current page.
            var phoneFrame = _frame as PhoneApplicationFrame;
            if (phoneFrame == null)
                return;
            var backStackCount = phoneFrame.BackStack.Count();
            while (_pages.Count > backStackCount + 1)
            {
                var dropped = _pages[_pages.Count - 2];
                _pages.RemoveAt(_pages.Count - 2);
                Deactivate(dropped.Value, true);
            }
        }

        private void OnNavigated(object sender, NavigationEventArgs e)
        {
            FrameworkElement page = null;
            if (e.NavigationMode == NavigationMode.Back && _pages.Count > 0)
            {
                Deactivate(_pages[_pages.Count - 1].Value, true);
                _pages.RemoveAt(_pages.Count - 1);
                if (_pages.Count > 0 && _pages[_pages.Count - 1].Key.OriginalString == e.Uri.OriginalString)
                    page = _pages[_pages.Count - 1].Value;
                else
                    _pages.Clear();
            }
            else if (_pages.Count > 0)
            {
                Deactivate(_pages[_pages.Count - 1].Value, false);
            }

            var isNewPage = page == null;
            if (isNewPage)
            {
                page = CreatePage(e.Uri);
                _pages.Add(new KeyValuePair<Uri, FrameworkElement>(e.Uri, page));
            }
            page.Parent = _frame;
            _frame.Content = page;

            if (isNewPage && page.DataContext == null)
            {
                var viewModelType = ViewModelLocator.LocateTypeForUri(e.Uri);
                if (viewModelType != null)
                {
                    var viewModel = IoC.GetInstance(viewModelType, null);
                    InjectQueryString(viewModel, e.Uri);
                    page.DataContext = viewModel;
                }
            }

            var activate = page.DataContext as IActivate;
            if (activate != null)
                activate.Activate(e);
            page.RaiseLoaded();
            var viewAware = page.DataContext as IViewAware;
            if (isNewPage && viewAware != null)
                viewAware.AttachView(page);
        }

        private static void Deactivate(FrameworkElement page, bool close)
        {
            var deactivate = page.DataContext as IDeactivate;
            if (deactivate != null)
                deactivate.Deactivate(close);
        }

        /// <summary>
        /// Sets each writable property named in the query string (any case) to its value, turned into the
        /// property's type (string, number, bool, enum by name, or their nullable forms).
        /// </summary>
        private static void InjectQueryString(object viewModel, Uri uri)
        {
            if (viewModel == null)
                return;
            var parts = uri.OriginalString.Split(new[] {'?'}, 2);
            if (parts.Length < 2)
                return;
            foreach (var pair in parts[1].Split(new[] {'&'}, StringSplitOptions.RemoveEmptyEntries))
            {
                var keyValue = pair.Split(new[] {'='}, 2);
                var property = viewModel.GetType().GetProperty(Uri.UnescapeDataString(keyValue[0]),
                                                               BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (property == null || property.GetSetMethod() == null)
                    continue;
                var text = keyValue.Length > 1 ? Uri.UnescapeDataString(keyValue[1]) : "";
                var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                var value = type == typeof(string)
                                ? text
                                : type.IsEnum ? Enum.Parse(type, text, true) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
                property.SetValue(viewModel, value);
            }
        }
    }
}
