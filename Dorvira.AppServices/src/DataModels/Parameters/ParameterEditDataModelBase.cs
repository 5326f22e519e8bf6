/*
 * Abstract base for one editable parameter, single or range. It fixes id, type, required flag and
 * title at construction and leaves emptiness checks and value transfer to subclasses.
 */
using System.Collections.Generic;
using Dorvira.DomainEntities.Parameters;
using Caliburn.Micro;

namespace Dorvira.AppServices.DataModels.Parameters
{
    public abstract class ParameterEditDataModelBase : PropertyChangedBase
    {
        protected ParameterEditDataModelBase(string id, CategoryParameterType type, bool? isRequired, string title)
        {
            Id = id;
            Type = type;
            IsRequired = isRequired;
            Title = title;
        }
    
        public string Id { get; set; }
        
        public CategoryParameterType Type { get; set; }

        public bool? IsRequired { get; set; }
        
        public string Title { get; set; }

        /// <summary>
        /// Raised with the changed single parameter and its old and new values; ParameterCollection
        /// uses it to swap dependent parameters.
        /// </summary>
        public abstract event System.Action<ParameterEditDataModel, CategoryParameterValue, CategoryParameterValue> ValueSelected;
        
        public abstract bool IsEmpty();
        public abstract IEnumerable<ParameterValueInfo> GetValueInfos();
        /// <summary>
        /// ParameterCollection calls this once per info matched by unified id, so a range model can
        /// receive one call per bound.
        /// </summary>
        public abstract void ApplyValueInfo(ParameterValueInfo values);
    }
}
