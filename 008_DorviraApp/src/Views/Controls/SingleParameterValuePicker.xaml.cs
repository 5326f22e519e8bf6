using System.Windows;
using System.Windows.Controls;
using Dorvira.AppServices.DataModels.Parameters;

namespace Dorvira.App.Views.Controls
{
    public partial class SingleParameterValuePicker : UserControl
    {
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
            DataContext = parameter;
            // Requires a non-null parameter; a null value throws here. The required-value template
            // is used only when the list is long enough to open as a popup instead of inline.
            if (parameter.IsRequired == true && parameter.Values.Count > Picker.InlineModeThreshold)
            {
                Picker.PopupItemTemplate = (DataTemplate)Resources["RequiredParameter"];
            }
        }
    }
}
