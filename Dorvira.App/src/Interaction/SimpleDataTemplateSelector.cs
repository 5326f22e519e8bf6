/*
 * Shows content through a template picked by the content itself: whenever Content changes, the
 * base control calls a virtual SelectTemplate and puts the result in ContentTemplate. The base
 * version returns null. One subclass picks among five editor templates by the kind of parameter
 * data model and its Type. The other picks a cluster or single-pin template for map items by how
 * many points a cluster holds. Items that neither subclass recognises raise NotSupportedException
 * rather than getting an empty template.
 */
using System.Windows;
using System.Windows.Controls;
using Dorvira.AppServices.DataModels.Parameters;
using Dorvira.DomainEntities.Parameters;
using ClusteredMap;

namespace Dorvira.App.Interaction
{
    public class SimpleDataTemplateSelector : ContentControl
    {
        public SimpleDataTemplateSelector()
        {
            // Both the content and the control stretch horizontally, so a chosen template fills
            // the available width.
            HorizontalContentAlignment = HorizontalAlignment.Stretch;
            HorizontalAlignment = HorizontalAlignment.Stretch;
        }

        public virtual DataTemplate SelectTemplate(object item, DependencyObject container)
            => null;

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);

            // This runs after the base handler, so the template always follows the new content. A
            // null Content reaches SelectTemplate too, and both subclasses here throw
            // NotSupportedException for it.
            ContentTemplate = this.SelectTemplate(newContent, this);
        }
    }

    /// <summary>
    /// Параметры могут быть типа ListPicker, диапазона и другие,
    /// этот TemplateSelector выбирает соответствующий тип ListPicker или диапазона.
    /// </summary>
    public class ParameterTemplateSelector : SimpleDataTemplateSelector
    {
        public DataTemplate NumericFieldTemplate { get; set; }
        public DataTemplate CharFieldTemplate { get; set; }
        public DataTemplate ListPickerFieldTemplate { get; set; }
        public DataTemplate RangeListPickerFieldTemplate { get; set; }
        public DataTemplate RangeNumericFieldTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Range models are tested before plain parameter models. A range of any type other
            // than Numeric or List throws at once and does not fall through to the plain checks
            // below.
            if (item is RangeParameterEditDataModel)
            {
                var rangeParamVM = (RangeParameterEditDataModel) item;
                switch (rangeParamVM.Type)
                {
                    case CategoryParameterType.Numeric:
                        return RangeNumericFieldTemplate;
                    case CategoryParameterType.List:
                        return RangeListPickerFieldTemplate;
                    default:
                        throw new System.NotSupportedException();
                }
            }

            // A plain model whose Type is not Char, Numeric or List leaves this switch without
            // returning and reaches the throw below.
            if (item is ParameterEditDataModel)
            {
                var paramVM = (ParameterEditDataModel) item;
                switch (paramVM.Type)
                {
                    case CategoryParameterType.Char:
                        return CharFieldTemplate;
                    case CategoryParameterType.Numeric:
                        return NumericFieldTemplate;
                    case CategoryParameterType.List:
                        return ListPickerFieldTemplate;
                }
            }

            // Reached by every other item, including null.
            throw new System.NotSupportedException();
        }
    }

    public class PushPinTemplateSelector : SimpleDataTemplateSelector
    {
        public DataTemplate PointClusterPushpinDataTemplate { get; set; }

        public DataTemplate PushpinDataTemplate { get; set; }
        
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Anything without a geo location, null included, is rejected.
            if (!(item is IGeoLocatable))
            {
                throw new System.NotSupportedException();
            }

            else if (item is PointCluster)
            {
                var pc = (PointCluster)item;

                // For example, a cluster of 3 points gets the cluster template, while a cluster of
                // 1 point is drawn like an ordinary pin.
                if (pc.PointsCount > 1)
                {
                    return PointClusterPushpinDataTemplate;
                }
                else
                {
                    return PushpinDataTemplate;
                }
            }

            // Located items other than clusters always get the single pushpin template.
            return PushpinDataTemplate;
        }
    }
}
