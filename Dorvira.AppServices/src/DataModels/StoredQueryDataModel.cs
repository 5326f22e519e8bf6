/*
 * Plain holder pairing an AdSearchFilter with its id, title, description and a creation date kept
 * as text.
 */
using Dorvira.DomainEntities;

namespace Dorvira.AppServices.DataModels
{
    public class StoredQueryDataModel
    {
        public AdSearchFilter Value { get; set; }

        public string Id { get; set; }

        public string Title { get; set; }

        public string CreateDate { get; set; }

        public string Description { get; set; }
    }
}
