/*
 * Keeps the edit models for a category's parameters in display order and reports each insert and
 * remove through CollectionChanged with its index. Parameters that share a unified id are merged
 * into one range model. When a single parameter's value changes, the dependents of the old value
 * are removed recursively and those of the new value are inserted right after it, then
 * ParameterValueChanged fires. ApplyValueInfos pushes stored values into the models, and
 * GetValueInfos reads them back keyed by parameter id.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using System.Collections.Specialized;
using Dorvira.AppServices.Controllers;
using Dorvira.DomainEntities.Parameters;

namespace Dorvira.AppServices.DataModels.Parameters
{
    public class ParameterCollection : INotifyCollectionChanged, IEnumerable<ParameterEditDataModelBase>
    {
        private readonly List<ParameterEditDataModelBase> _list = new List<ParameterEditDataModelBase>();
        private readonly ParameterController _parameterController;

        /// <summary>
        /// The empty default delegates let both events be raised with no subscribers.
        /// </summary>
        public event Action ParameterValueChanged = () => { };

        private NotifyCollectionChangedEventHandler _collectionChangedHandler = (s, e) => { };
        public event NotifyCollectionChangedEventHandler CollectionChanged
        {
            add { _collectionChangedHandler += value; }
            remove { _collectionChangedHandler -= value; }
        }

        public ParameterCollection(ParameterController parameterController)
        {
            _parameterController = parameterController;
        }

        public ParameterCollection(ParameterController parameterController, IEnumerable<CategoryParameter> parameters) : this(parameterController)
        {
            AddParametersRange(parameters);
        }

        public bool HasParameters { get; private set; }

        public void AddParametersRange(IEnumerable<CategoryParameter> parameters, int position = -1)
        {
            // Groups keep their first-seen order. For example, "price-from", "price-to" and
            // "color" give a range model "price" and a single model "color". A group of three or
            // more uses only its first and last members.
            var groupped = parameters.GroupBy(p => _parameterController.GetUnifiedId(p.Id)).ToArray();
            foreach (var pGroup in groupped)
            {
                ParameterEditDataModelBase data;
                if (pGroup.Count() > 1)
                {
                    data = new RangeParameterEditDataModel(_parameterController.GetUnifiedId(pGroup.Key), pGroup.First(), pGroup.Last());
                }
                else
                {
                    data = new ParameterEditDataModel(pGroup.Single());
                }

                data.ValueSelected += ParameterValueSelected;

                // A position of -1 appends. Any other value is the anchor's index, and the
                // pre-increment puts the first group at anchor+1, the next at anchor+2, and so on.
                if (position == -1)
                {
                    _list.Add(data);
                    _collectionChangedHandler(this,
                                              new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add,
                                                                                   data, _list.Count - 1));
                }
                else
                {
                    // Each group goes after the one before it, so the groups keep their order.
                    _list.Insert(++position, data);
                    _collectionChangedHandler(this,
                                              new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add,
                                                                                   data, position));
                }
            }
            // This is set even when the input was empty.
            HasParameters = true;
        }

        private void RemoveParameter(string paramId)
        {
            // Single throws unless exactly one entry has this id.
            var parameter = _list.Select((v, i) => new { Value = v, Index = i }).Single(p => p.Value.Id == paramId);
            _list.RemoveAt(parameter.Index);
            _collectionChangedHandler(this,
                new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, parameter.Value, parameter.Index));
            // The dependents of the removed parameter's own value go with it.
            var edit = parameter.Value as ParameterEditDataModel;
            // Range models are not ParameterEditDataModel, so removing one takes nothing else with
            // it.
            CategoryParameterValue value = edit == null ? null : edit.SelectedValue;
            if (value != null && value.Parameters != null)
            {
                foreach (var id in value.Parameters.Select(p => _parameterController.GetUnifiedId(p.Id)).Distinct())
                {
                    RemoveParameter(id);
                }
            }
        }

        /// <summary>
        /// Old dependents are removed before the parameter's index is looked up, so the new ones
        /// land directly after it in the shortened list.
        /// </summary>
        private void ParameterValueSelected(ParameterEditDataModel parameter, CategoryParameterValue oldValue, CategoryParameterValue newValue)
        {
            if (oldValue != null && oldValue.Parameters != null)
            {
                var ids = oldValue.Parameters.Select(p => _parameterController.GetUnifiedId(p.Id)).Distinct();
                foreach (var id in ids)
                {
                    RemoveParameter(id);
                }
            }
            if (newValue != null && newValue.Parameters != null)
            {
                // If the parameter is no longer in the list, IndexOf gives -1 and the new
                // dependents are appended.
                var pos = _list.IndexOf(parameter);
                AddParametersRange(newValue.Parameters, pos);
            }

            // This fires even when neither value has dependents.
            ParameterValueChanged();
        }

        #region Implementation of IEnumerable

        public IEnumerator<ParameterEditDataModelBase> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        public void ApplyValueInfos(IEnumerable<ParameterValueInfo> values)
        {
            foreach (var filterParam in values)
            {
                // Matching on the unified id lets "x-from" and "x-to" infos reach the range model
                // "x"; an info with no match throws.
                var info = _list.Single(p => p.Id == _parameterController.GetUnifiedId(filterParam.ParameterId));
                info.ApplyValueInfo(filterParam);
            }
        }

        public Dictionary<string, ParameterValueInfo> GetValueInfos()
        {
            // Flattens every model's infos into one map; two infos with the same ParameterId make
            // ToDictionary throw.
            return _list.SelectMany(parameter => parameter.GetValueInfos(), (parameter, parameterInfo) => new { Id = parameterInfo.ParameterId, Info = parameterInfo }).ToDictionary(x => x.Id, x => x.Info);
        }
    }
}
