/*
 * Turns a saved ad search filter into an entry with a title, a comma-separated description and a
 * human-readable age. The title is the free-text query when present, otherwise the subcategory or
 * category, otherwise the location name. Location and category go into the description when they
 * are not the title. Metro, plain parameters, ranged parameter pairs and the price range are then
 * appended in that order. CreateSummary joins title and description into one line.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Dorvira.AppServices.DataModels;
using System;
using Dorvira.DomainEntities;
using Dorvira.DomainEntities.Parameters;
using Dorvira.DomainLogic.Converters;

namespace Dorvira.AppServices.Controllers
{
    public class StoredQueryController
    {
        private readonly ParameterController _parameterController;
        private readonly ILocationController _locationController;

        public StoredQueryController(ParameterController parameterController, ILocationController locationController)
        {
            _parameterController = parameterController;
            _locationController = locationController;
        }

        public StoredQueryDataModel CreateDataModel(AdSearchFilter adSearchFilter, DateTime createDate, string id = null)
        {
            var dataModel = new StoredQueryDataModel();

            var descriptionFragments = new List<string>();

            // Always computed, and falls back to AllRussia's name when the filter holds no region
            // or city.
            var location = _locationController.GetMostDetailedName(adSearchFilter.Region, adSearchFilter.Location);

            if (string.IsNullOrEmpty(adSearchFilter.Query))
            {
                if (adSearchFilter.Category != null || adSearchFilter.Subcategory != null)
                {
                    // если указан только категория - отображать категорию и регион
                    dataModel.Title = (adSearchFilter.Subcategory ?? adSearchFilter.Category).Title;
                    descriptionFragments.Add(location);
                }
                else
                {
                    // иначе регион
                    dataModel.Title = location;
                }
            }
            else
            {
                // иначе запрос
                dataModel.Title = adSearchFilter.Query;
                    
                if (adSearchFilter.Category != null || adSearchFilter.Subcategory != null)
                {
                    // если есть категория - отображать категории
                    descriptionFragments.Add((adSearchFilter.Subcategory ?? adSearchFilter.Category).Title);
                }

                // и регион
                descriptionFragments.Add(location);
            }

            // далее забиваем метро, параметры и прайс фрагемнтами
            if (adSearchFilter.Metro != null)
            {
                descriptionFragments.Add(adSearchFilter.Metro.Name);
            }

            if (adSearchFilter.Parameters != null)
            {
                // Range ends are skipped here and handled below, so each plain parameter adds its
                // own description.
                var parameterValues = adSearchFilter.Parameters
                    .Where(p => !_parameterController.IsRangeId(p.Key))
                    .Select(p => p.Value);

                foreach (var parameterValue in parameterValues)
                {
                    descriptionFragments.Add(parameterValue.Description);
                }

                // Both ends of a range map to one unified id. Distinct keeps a range with both
                // ends from producing two fragments.
                var rangedParameterIds = adSearchFilter.Parameters.Keys
                    .Where(parameterId => _parameterController.IsRangeId(parameterId))
                    .Select(parameterId => _parameterController.GetUnifiedId(parameterId));

                foreach (var parameterId in rangedParameterIds.Distinct())
                {
                    // The unified id is re-suffixed to find each end. With "p-from" = 10 and
                    // "p-to" = 20 the fragment is "10 - 20"; with only "p-from" it is "от 10".
                    // When neither key exists, nothing is added.
                    var idFrom = parameterId + "-from";
                    var idTo = parameterId + "-to";
                    ParameterValueInfo fromParameter;
                    ParameterValueInfo toParameter;

                    adSearchFilter.Parameters.TryGetValue(idFrom, out fromParameter);
                    adSearchFilter.Parameters.TryGetValue(idTo, out toParameter);

                    if (fromParameter != null && toParameter != null)
                    {
                        descriptionFragments.Add(string.Format("{0} - {1}", 
                            fromParameter.Description, toParameter.Description));
                    }
                    else if (fromParameter != null)
                    {
                        descriptionFragments.Add(string.Format("от {0}", fromParameter.Description));
                    }
                    else if (toParameter != null)
                    {
                        descriptionFragments.Add(string.Format("до {0}", toParameter.Description));
                    }
                }
            }

            // PriceFrom "1000" and PriceTo "5000" give "от 1000 до 5000 руб.". Only PriceTo "5000"
            // gives "до 5000 руб.", since each part brings its own trailing space.
            if (!string.IsNullOrEmpty(adSearchFilter.PriceFrom) || !string.IsNullOrEmpty(adSearchFilter.PriceTo))
            {
                var str = new StringBuilder();

                if (!string.IsNullOrEmpty(adSearchFilter.PriceFrom))
                {
                    str.AppendFormat("от {0} ", adSearchFilter.PriceFrom);
                }

                if (!string.IsNullOrEmpty(adSearchFilter.PriceTo))
                {
                    str.AppendFormat("до {0} ", adSearchFilter.PriceTo);
                }

                str.Append("руб.");

                descriptionFragments.Add(str.ToString());
            }

            dataModel.Id = id;
            dataModel.Value = adSearchFilter;
            // Fragments are joined in the order added. A query with a category in a city yields
            // "<category>, <city>" under the query as title.
            dataModel.Description = string.Join(", ", descriptionFragments);
            dataModel.CreateDate = AdAgeConverter.ToHumanAgeString(createDate);

            return dataModel;
        }

        public string CreateSummary(StoredQueryDataModel searchFilter)
        {
            // Falls back to whichever part is non-blank, and returns the description as is when
            // both are blank. Title "Bike" and description "Moscow" give "Bike, Moscow".
            if (string.IsNullOrWhiteSpace(searchFilter.Title))
            {
                return searchFilter.Description;
            }
            else if (string.IsNullOrWhiteSpace(searchFilter.Description))
            {
                return searchFilter.Title;
            }
            return string.Join(", ", searchFilter.Title, searchFilter.Description);
        }
    }
}
