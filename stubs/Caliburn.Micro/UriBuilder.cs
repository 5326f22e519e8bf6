// Stand-in for Caliburn.Micro 1.x (phone) UriBuilder<TViewModel>: the page URI of a view model with its
// parameters as the query string, and navigation to it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;

namespace Caliburn.Micro
{
    public class UriBuilder<TViewModel>
    {
        private readonly INavigationService _navigationService;
        private readonly List<KeyValuePair<string, string>> _queryString = new List<KeyValuePair<string, string>>();

        public UriBuilder(INavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        /// <summary>
        /// Adds "Property=value" to the query string (value in invariant culture, escaped). A value equal to
        /// default(TValue) (null, false, 0) is left out.
        /// </summary>
        public UriBuilder<TViewModel> WithParam<TValue>(Expression<Func<TViewModel, TValue>> property, TValue value)
        {
            if (EqualityComparer<TValue>.Default.Equals(value, default(TValue)))
                return this;
            var name = MemberNames.Of(property);
            _queryString.RemoveAll(p => p.Key == name);
            _queryString.Add(new KeyValuePair<string, string>(name, Convert.ToString(value, CultureInfo.InvariantCulture)));
            return this;
        }

        /// <summary>
        /// A relative URI, e.g. "/Views/Pages/AdsListPage.xaml?Id=5&amp;SearchOnly=True": the page from
        /// ViewLocator.DeterminePackUri, then the parameters in the order they were added. The same view model
        /// and parameters always give the same URI.
        /// </summary>
        public Uri BuildUri()
        {
            var uri = ViewLocator.DeterminePackUri(typeof(TViewModel));
            if (_queryString.Count > 0)
                uri += "?" + string.Join("&", _queryString.Select(p => p.Key + "=" + Uri.EscapeDataString(p.Value)));
            return new Uri(uri, UriKind.Relative);
        }

        public void Navigate()
        {
            _navigationService.Navigate(BuildUri());
        }
    }
}
