/*
 * Backs the editor for one category parameter. Depending on Type, it holds either a chosen list
 * value (Select) or typed text (InputText, InputNumber). The constructor turns the parameter's
 * values into a list headed by a "not set" entry whose Data is null, and preselects that entry.
 * IsEmpty, GetValueInfos and ApplyValueInfo all branch on Type: they read or write SelectedValue
 * for lists and TextValue otherwise, so GetValueInfos output can be fed back through
 * ApplyValueInfo. Setting SelectedValue raises ValueSelected before the property-change
 * notification.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvira.DomainEntities.Parameters;
using Dorvira.Localization;

namespace Dorvira.AppServices.DataModels.Parameters
{
    public class ParameterEditDataModel : ParameterEditDataModelBase
    {

        private ListItemDataModel<CategoryParameterValue> _selectedValue;
        private string _textValue;

        #region Удобные свойства

        /// <summary>
        /// Null when the parameter has no values; otherwise item 0 is the "not set" entry and the
        /// parameter's values follow in their own order.
        /// </summary>
        public List<ListItemDataModel<CategoryParameterValue>> Values { get; set; }

        public string TextValue
        {
            get { return _textValue; }
            set
            {
                _textValue = value;
                NotifyOfPropertyChange(() => TextValue);
            }
        }

        public ListItemDataModel<CategoryParameterValue> SelectedValue
        {
            get { return _selectedValue; }
            set
            {
                // The previous selection is kept so ValueSelected handlers receive both the old
                // and the new item.
                var prev = _selectedValue;
                _selectedValue = value;

                ValueSelected(this, prev, value);

                NotifyOfPropertyChange(() => SelectedValue);
            }
        }

        /// <summary>
        /// The empty default handler keeps the event non-null, so the SelectedValue setter can
        /// raise it without a null check.
        /// </summary>
        public override event Action<ParameterEditDataModel, CategoryParameterValue, CategoryParameterValue> ValueSelected =
            (a, b, c) => { };

        #endregion

        public ParameterEditDataModel(CategoryParameter parameter) : base(parameter.Id, parameter.Type, parameter.IsRequired, parameter.Title)
        {
            // Заполнение модели даннами
            Id = parameter.Id;
            Type = parameter.Type;
            IsRequired = parameter.IsRequired;

            if (parameter.Values != null && parameter.Values.Any())
            {
                Values = new List<ListItemDataModel<CategoryParameterValue>>();
                // Entry with null Data; IsEmpty and GetValueInfos treat selecting it as having no
                // value.
                Values.Add(new ListItemDataModel<CategoryParameterValue>(null, UIStrings.Filter_ResultNotSet, parameter.Title));
                Values.AddRange(parameter.Values.Select(v => new ListItemDataModel<CategoryParameterValue>(v, v.Title, null)));

                // Selecting the "not set" entry here already raises ValueSelected, with a null
                // previous item.
                if (SelectedValue == null)
                    SelectedValue = Values.First(); // На случай если это Select, чтобы выбор не был пустым;
            }
        }

        public override bool IsEmpty()
        {
            switch (Type)
            {
                case CategoryParameterType.Select:
                    return SelectedValue.Data == null;
                case CategoryParameterType.InputText:
                case CategoryParameterType.InputNumber:
                    return String.IsNullOrWhiteSpace(TextValue);
                default:
                    throw new NotSupportedException();
            }
        }


        public override IEnumerable<ParameterValueInfo> GetValueInfos()
        {
            if (Type == CategoryParameterType.Select && SelectedValue.Data != null)
            {
                // For a selected value with Id "7" and Title "Red", this yields one info carrying
                // the parameter Id, "7" and "Red".
                return Enumerable.Repeat(new ParameterValueInfo(Id, SelectedValue.Data.Id, SelectedValue.Data.Title), 1);
            }
            // Text values are sent as is; whitespace-only text is empty, as IsEmpty reports it.
            if (Type != CategoryParameterType.Select && !String.IsNullOrWhiteSpace(TextValue))
            {
                return Enumerable.Repeat(new ParameterValueInfo(Id, TextValue, TextValue), 1);
            }
            return Enumerable.Empty<ParameterValueInfo>();
        }

        public override void ApplyValueInfo(ParameterValueInfo singleInfo)
        {
            switch (Type)
            {
                case CategoryParameterType.Select:
                    // Skip(1) leaves out the "not set" entry, whose null Data would fail the
                    // lookup. The incoming text may match either a value's Id or its Title, and
                    // Single throws unless exactly one value matches.
                    SelectedValue = Values.Skip(1).Single(v => v.Data.Id == singleInfo.ParameterValueIdOrText || v.Data.Title == singleInfo.ParameterValueIdOrText);
                    break;
                case CategoryParameterType.InputText:
                case CategoryParameterType.InputNumber:
                    TextValue = singleInfo.ParameterValueIdOrText;
                    break;
                default:
                    throw new NotSupportedException();
            }
        } 
    }
}
