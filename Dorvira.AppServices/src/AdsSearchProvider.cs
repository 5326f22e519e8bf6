/*
 * Debounces autocomplete input for a Telerik web-service provider. Each input change stops a 750
 * ms timer and restarts it only when the text has at least two characters, so a lookup fires only
 * after typing pauses. Shorter text clears the suggestions instead. The tick stops the timer and
 * asks the data provider for suggestions in the optional category, loading at most five. Typing
 * "ab" then "abc" within 750 ms yields one request, for "abc".
 */
using System;
using System.Linq;
using System.Windows.Threading;
using Dorvira.DomainLogic;
using Telerik.Windows.Controls;

namespace Dorvira.AppServices
{
    public class AdsSearchProvider
    {
        private readonly IDorviraDataProvider _dataService;
        private readonly WebServiceAutoCompleteProvider _provider;
        private DispatcherTimer _timer = new DispatcherTimer();
        private readonly string _categoryId;

        public AdsSearchProvider(IDorviraDataProvider dataService, string categoryId = null)
        {
            _dataService = dataService;
            _categoryId = categoryId;
            _timer.Interval = TimeSpan.FromMilliseconds(750);
            _timer.Tick += TimerTick;
            _provider = new WebServiceAutoCompleteProvider();
            _provider.InputChanged += InputChanged;
        }

        public WebServiceAutoCompleteProvider TelerikInstance
        {
            get { return _provider; }
        }

        private void TimerTick(object sender, EventArgs e)
        {
            _timer.Stop();
            DoSearch();
        }

        private void InputChanged(object sender, EventArgs e)
        {
            _timer.Stop();
            if (_provider.InputString.Length < 2)
            {
                _provider.LoadSuggestions(null);
            }
            else
            {
                _timer.Start();
            }
        }

        private async void DoSearch()
        {
            try
            {
                // Uses the text as it stands when the timer fires. Any failure is swallowed and
                // LoadSuggestions is not called, so the previous suggestions stay.
                var response = await _dataService.GetSuggest(_provider.InputString, _categoryId);
                _provider.LoadSuggestions(response.Result.Take(5));
            }
            catch(Exception)
            {
            }
        }
    }
}
