// Stand-in for Telerik's phone WebServiceAutoCompleteProvider: the text typed into an autocomplete box and the
// suggestions loaded for it. The host types by setting InputString; the last suggestions loaded are kept.
using System;
using System.Collections;
using System.Linq;

namespace Telerik.Windows.Controls
{
    public class WebServiceAutoCompleteProvider
    {
        private string _inputString = string.Empty;

        public event EventHandler InputChanged;

        /// <summary>
        /// Setting it raises InputChanged, as typing does.
        /// </summary>
        public string InputString
        {
            get { return _inputString; }
            set
            {
                _inputString = value ?? string.Empty;
                var handler = InputChanged;
                if (handler != null)
                    handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The suggestions last loaded, as a list taken when loaded (null clears them).
        /// </summary>
        public IEnumerable Suggestions { get; private set; }

        public void LoadSuggestions(IEnumerable suggestions)
        {
            Suggestions = suggestions == null ? null : suggestions.Cast<object>().ToList();
        }
    }
}
