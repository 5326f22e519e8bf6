/*
 * Holds optional offset, limit and timestamp values plus geographic bounds and a search filter for
 * one ads query.
 */
using Dorvira.DomainEntities;

namespace Dorvira.DomainLogic
{
    public class AdsRequestParametersContainer
    {
        public int? Offset { get; set; }
        public int? Limit { get; set; }
        public int? Timestamp { get; set; }
        public GeoRect GeoBounds { get; set; }
        public AdSearchFilter Filter { get; set; }
    }
}
