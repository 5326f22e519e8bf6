/*
 * Shows one parameter's values in a list picker: setting Parameter makes that parameter the
 * DataContext and chooses the picker's popup item template from whether it is required and how
 * many values it has.
 */
using System.Windows;
using System.Windows.Controls;
using Dorvira.AppServices.DataModels.Parameters;
using Telerik.Windows.Controls;

namespace Dorvira.App.Views.Controls
{
    public partial class SingleParameterValuePicker : UserControl
    {
        /// <summary>
        /// The default is null and the callback runs only when the value changes, so nothing is
        /// applied until a parameter is first set.
        /// </summary>
        public static readonly DependencyProperty ParameterProperty = DependencyProperty.Register(
           "Parameter",
           typeof(ParameterEditDataModel),
           typeof(SingleParameterValuePicker),
           new PropertyMetadata(null, PropertyChangedCallback));

        public SingleParameterValuePicker()
        {
            InitializeComponent();
        }

        public ParameterEditDataModel Parameter
        {
            get { return (ParameterEditDataModel)GetValue(ParameterProperty); }
            set { SetValue(ParameterProperty, value); }
        }

        private static void PropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var control = (SingleParameterValuePicker)dependencyObject;
            control.ApplyParameter((ParameterEditDataModel)dependencyPropertyChangedEventArgs.NewValue);
        }

        private void ApplyParameter(ParameterEditDataModel parameter)
        {
            // Set before the template choice, so the XAML bindings follow the new parameter even
            // when the popup template stays unchanged.
            DataContext = parameter;
            // The required-value template is used only when the list is long enough to open as a
            // popup instead of inline; a null or other parameter gets the picker's own template back.
            if (parameter != null && parameter.IsRequired == true && parameter.Values.Count > Picker.InlineModeThreshold)
            {
                Picker.PopupItemTemplate = (DataTemplate)Resources["RequiredParameter"];
            }
            else
            {
                // Clearing the local value drops a RequiredParameter template left by an earlier
                // parameter.
                Picker.ClearValue(RadListPicker.PopupItemTemplateProperty);
            }
        }
    }
}
