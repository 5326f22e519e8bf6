/*
 * Picker for a from and to range. A button shows the pair's text from TextExtractor; tapping it
 * opens a popup whose DataContext is the picker itself, so bindings in the popup resolve against
 * these properties. Before opening, and again on OK, the two values are swapped when both are
 * IComparable and out of order. OK copies the selector's values back, redraws the label and closes
 * the popup; Cancel only closes it. The label is first drawn on Loaded, so TextExtractor must be
 * set by then.
 */
namespace Dorvira.App.Views.Controls
{
    using System;
    using System.Collections;
    using Dorvira.App.Controls;
    using Telerik.Windows.Controls;
    using System.Windows;

    public partial class RangePicker
    {
        public static readonly DependencyProperty FromItemsSourceProperty =
            DependencyProperty.Register("FromItemsSource", typeof(IList), typeof(RangePicker), new PropertyMetadata(default(IList)));

        public static readonly DependencyProperty ToItemsSourceProperty = 
            DependencyProperty.Register("ToItemsSource", typeof(IList), typeof(RangePicker), new PropertyMetadata(default(IList)));

        /// <summary>
        /// None of these properties has a change callback, so setting FromValue or ToValue from
        /// outside does not redraw the label; only Loaded and OK do.
        /// </summary>
        public static readonly DependencyProperty FromValueProperty =
            DependencyProperty.Register("FromValue", typeof(object), typeof(RangePicker), new PropertyMetadata(default(object)));

        public static readonly DependencyProperty ToValueProperty =
            DependencyProperty.Register("ToValue", typeof (object), typeof (RangePicker), new PropertyMetadata(default(object)));

        public static readonly DependencyProperty TextExtractorProperty =
            DependencyProperty.Register("TextExtractor", typeof (RangeLoopSelectorView.ITextExtractor), typeof (RangePicker), new PropertyMetadata(default(RangeLoopSelectorView.ITextExtractor)));

        public RangeLoopSelectorView.ITextExtractor TextExtractor
        {
            get { return (RangeLoopSelectorView.ITextExtractor) GetValue(TextExtractorProperty); }
            set
            {
                SetValue(TextExtractorProperty, value);
            }
        }

        public object ToValue
        {
            get { return GetValue(ToValueProperty); }
            set
            {
                SetValue(ToValueProperty, value);
            }
        }

        public object FromValue
        {
            get { return GetValue(FromValueProperty); }
            set
            {
                SetValue(FromValueProperty, value);
            }
        }

        public IList FromItemsSource
        {
            get { return (IList)GetValue(FromItemsSourceProperty); }
            set
            {
                SetValue(FromItemsSourceProperty, value);
            }
        }

        public IList ToItemsSource
        {
            get { return (IList)GetValue(ToItemsSourceProperty); }
            set 
            {
                SetValue(ToItemsSourceProperty, value);
            }
        }

        public RangePicker()
        {
            this.InitializeComponent();
            Popup.DataContext = this;
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            RefreshLabel();
        }


        private void UIElement_OnTap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // Example: From 5 and To 3 compare greater than zero, so they are swapped to 3 and 5
            // before the popup shows them.
            var comparableFrom = this.FromValue as IComparable;
            var comparableTo = this.ToValue as IComparable;
            if (comparableFrom != null && comparableTo != null && comparableFrom.CompareTo(comparableTo) > 0)
            {
                
                var tmp = FromValue;
                FromValue = ToValue; 
                ToValue = tmp; 
   
            }
            
            // Opened only after the swap, so the popup starts with ordered values.
            Popup.IsOpen = true;
        }

        /// <summary>
        /// Closing leaves FromValue, ToValue and the label unchanged; whatever the user picked in
        /// the selector is dropped.
        /// </summary>
        private void CancelClick(object sender, EventArgs e)
        {
            Popup.IsOpen = false;
        }

        private void OkClick(object sender, EventArgs e)
        {
            var comparableFrom = this.SelectorView.FromValue as IComparable;
            var comparableTo = this.SelectorView.ToValue as IComparable;
            // As in the tap handler, values that are not IComparable, or are null, are kept in the
            // order given.
            if (comparableFrom != null && comparableTo != null && comparableFrom.CompareTo(comparableTo) > 0)
            {
                var tmp = this.SelectorView.ToValue;
                this.SelectorView.ToValue = this.SelectorView.FromValue;
                this.SelectorView.FromValue = tmp;
            }

            // Values are copied from the selector only after its own pair has been put in order,
            // so this control never receives a reversed range through OK.
            this.ToValue = this.SelectorView.ToValue;
            this.FromValue = this.SelectorView.FromValue;

            this.RefreshLabel();

            Popup.IsOpen = false;
        }

        /// <summary>
        /// Needs a non-null TextExtractor and a binding on Style; without either, this method
        /// throws.
        /// </summary>
        private void RefreshLabel()
        {
            this.btn.Content = this.TextExtractor.GetPairDisplayText(this.FromValue, this.ToValue);
            // Setting the Style binding again from its own ParentBinding makes it read its source
            // once more, so the bound style is re-evaluated after the values change.
            var bindingExpression = GetBindingExpression(StyleProperty);
            SetBinding(StyleProperty, bindingExpression.ParentBinding);
        }
    }
}
