/*
 * Turns parameter ids into a unified id by cutting at the first hyphen, so ids like "price-from"
 * and "price-to" share the key "price". It also builds display rows from stored value infos and
 * picks the property container that matches the values currently selected.
 * CreateDataModelsForValues and GetPropertyValueForCurrentParameters both work through a
 * ParameterCollection, which groups parameters by the unified id.
 */
using System.Collections.Generic;
using System.Linq;
using Dorvira.AppServices.DataModels.Parameters;
using Dorvira.Domain.DTO.DorviraProperties;
using Dorvira.DomainEntities.AdProperties;
using Dorvira.DomainEntities.Parameters;
using Caliburn.Micro;

namespace Dorvira.AppServices.Controllers
{
    public class ParameterController
    {
        /// <summary>
        /// Ids with a hyphen keep only the part before the first one, so "price-from" gives
        /// "price"; any other id is returned unchanged.
        /// </summary>
        public string GetUnifiedId(string parameterId)
        {
            if (IsRangeId(parameterId))
                return parameterId.Substring(0, parameterId.IndexOf("-"));
            return parameterId;
        }

        /// <summary>
        /// Any hyphen anywhere in the id marks it as a range bound.
        /// </summary>
        public bool IsRangeId(string parameterId)
        {
            return parameterId.Contains("-");
        }

        public List<ParameterDataModel> CreateDataModelsForValues(IEnumerable<ParameterValueInfo> valueInfos, IEnumerable<CategoryParameter> parameters)
        {
            // The collection gets its controller from IoC, not this instance. ApplyValueInfos
            // throws unless every info's unified id matches exactly one entry.
            var parameterCollection = new ParameterCollection(IoC.Get<ParameterController>(), parameters);
            parameterCollection.ApplyValueInfos(valueInfos);


            // Each info whose ParameterId equals an entry's Id exactly yields one row, carrying
            // the raw value id or text.
            var pair = from p in parameterCollection
                       join parameterValueInfo in valueInfos on p.Id equals parameterValueInfo.ParameterId
                       select new ParameterDataModel
                       {
                           Id = p.Id,
                           Title = p.Title,
                           Value = parameterValueInfo.ParameterValueIdOrText
                       };
            return pair.ToList();
        }

        public T GetPropertyValueForCurrentParameters<T>(ParameterCollection parameterCollection, PropertyCaseContainerCollection<T> propertiesCollection)
            where T : PropertyCaseContainerBase
        {
            var priceUrls = from parameterValueInfo in parameterCollection.GetValueInfos().Values
                            select
                                new
                                {
                                    parameterValueInfo,
                                    price = propertiesCollection.GetForParameter(parameterValueInfo.ParameterId)
                                } into a
                            select new { ParameterValueInfo = a.parameterValueInfo, Value = a.price };
            foreach (var pair in priceUrls)
            {
                // Infos are tried in dictionary order, and the first container whose ValueId
                // equals the selected value id or text wins.
                var priceUrl = pair.Value.FirstOrDefault(x => x.ValueId == pair.ParameterValueInfo.ParameterValueIdOrText);
                if (priceUrl != null)
                {
                    return priceUrl;
                }
            }
            // If no selected value matches any container, the collection's default is used.
            return propertiesCollection.GetDefault();
        }
    }
}
