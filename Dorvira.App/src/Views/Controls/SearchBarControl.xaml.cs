/*
 * A search box that slides open and closed, binds its text box two-way to the Text property, and
 * raises Search when the user presses Enter or picks a suggestion. ToggleSearchBar flips
 * _isSearchOpen and plays the built-in appear or disappear storyboard from Resources, along with
 * any Open or Close storyboard the host supplies. OnBackKeyPress lets a host page close the bar
 * instead of navigating back. The text is cleared only after the disappear animation completes.
 * When the control loads with text already present, the bar is reopened without taking focus.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;

namespace Dorvira.App.Views.Controls
{
    public partial class SearchBarControl : UserControl
    {
        /// <summary>
        /// Bound to SearchTextBox in the constructor, so a value set from outside fills the box and
        /// typing updates this property.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text",
            typeof(string),
            typeof(SearchBarControl),
            new PropertyMetadata(null));

        /// <summary>
        /// Optional storyboard played together with the built-in disappear animation; a null value
        /// plays nothing extra.
        /// </summary>
        public static readonly DependencyProperty CloseStoryboardProperty = DependencyProperty.Register(
            "CloseStoryboard",
            typeof(Storyboard),
            typeof(SearchBarControl),
            new PropertyMetadata(null));

        /// <summary>
        /// Optional storyboard played together with the built-in appear animation; a null value
        /// plays nothing extra.
        /// </summary>
        public static readonly DependencyProperty OpenStoryboardProperty = DependencyProperty.Register(
            "OpenStoryboard",
            typeof(Storyboard),
            typeof(SearchBarControl),
            new PropertyMetadata(null));

        private IAutoCompleteProvider _autocompleteProvider;
        /// <summary>
        /// Changes as soon as a toggle starts, not when its animation finishes.
        /// </summary>
        private bool _isSearchOpen;

        public SearchBarControl()
        {
            InitializeComponent();

            Loaded += OnLoaded;
            // The binding's source is the control itself rather than its DataContext, so Text
            // passes straight through to the text box.
            SearchTextBox.SetBinding(TextBox.TextProperty, new Binding("Text") { Source = this, Mode = BindingMode.TwoWay });
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Text can already be set by a binding before Loaded fires; the bar is then opened
            // with isRestoring true, so the text box is not focused.
            if (!string.IsNullOrEmpty(SearchTextBox.Text))
            {
                if (!_isSearchOpen)
                    ToggleSearchBar(true, true);
            }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public Storyboard CloseStoryboard
        {
            get { return (Storyboard)GetValue(CloseStoryboardProperty); }
            set { SetValue(CloseStoryboardProperty, value); }
        }

        public Storyboard OpenStoryboard
        {
            get { return (Storyboard)GetValue(OpenStoryboardProperty); }
            set { SetValue(OpenStoryboardProperty, value); }
        }

        public IAutoCompleteProvider AutocompleteProvider
        {
            get { return _autocompleteProvider; }
            set
            {
                _autocompleteProvider = value;
                // Each assignment hands the new provider to the text box as well as storing it.
                SearchTextBox.InitSuggestionsProvider(value);
            }
        }

        public bool IsSearchOpen
        {
            get { return _isSearchOpen; }
        }

        /// <summary>
        /// The empty delegate lets Search be raised without a null check when nobody has
        /// subscribed.
        /// </summary>
        public event EventHandler Search = delegate { };

        private void SearchTextBox_OnSuggestionSelected(object sender, SuggestionSelectedEventArgs e)
        {
            FireSearchEvent();
        }

        private void SearchTextBox_OnKeyUp(object sender, KeyEventArgs e)
        {
            // Either the Key value or a raw platform key code of 10 counts as Enter.
            var isEnter = e.Key == Key.Enter || e.PlatformKeyCode == 10;
            if (isEnter)
                FireSearchEvent();
        }

        private void FireSearchEvent()
        {
            // Moves focus off the text box before handlers of Search run.
            FakeControl.Focus();
            Search(this, EventArgs.Empty);
        }

        /// <summary>
        /// Returns true only when the state actually changes. For example, calling
        /// ToggleSearchBar(true) while the bar is already open just refocuses the text box and
        /// returns false.
        /// </summary>
        public bool ToggleSearchBar(bool isOpen, bool isRestoring = false)
        {
            if (isOpen == _isSearchOpen)
            {
                SearchTextBox.Focus();
                return false;
            }

            if (_isSearchOpen)
            {
                var storyboard = (Storyboard)Resources["SearchDisappearAnimation"];
                // The Completed handler is removed before it is added, so the storyboard shared by
                // every close holds one; clearing waits for the animation so the text stays visible
                // while it fades.
                storyboard.Completed -= OnDisappearAnimationCompleted;
                storyboard.Completed += OnDisappearAnimationCompleted;
                storyboard.Begin();

                if (CloseStoryboard != null) CloseStoryboard.Begin();

                // The flag is cleared at once, while the animation is still running and the text
                // is still present.
                _isSearchOpen = false;
            }
            else
            {
                _isSearchOpen = true;
                var storyboard = (Storyboard)Resources["SearchAppearAnimation"];
                storyboard.Begin();

                if (OpenStoryboard != null) OpenStoryboard.Begin();

                // Focus is deferred through the dispatcher so it runs after the current work. A
                // restore skips it.
                if (!isRestoring)
                    Dispatcher.BeginInvoke(() => SearchTextBox.Focus());
            }

            return true;
        }

        public void OnBackKeyPress(CancelEventArgs e)
        {
            // The bar is open here, so ToggleSearchBar(false) returns true and cancels the
            // navigation; Back then closes the bar instead of leaving the page.
            if (_isSearchOpen)
                e.Cancel = ToggleSearchBar(false);
        }

        private void OnDisappearAnimationCompleted(object sender, EventArgs e)
        {
            // Through the two-way binding, this also resets the Text property.
            SearchTextBox.Text = string.Empty;
        }
    }
}
