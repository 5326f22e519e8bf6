/*
 * Holds display values for one ad tile: id, title, price text with its metric and a HasPrice flag,
 * view count as text, image URI and status.
 */
using Dorvira.DomainEntities;

namespace Dorvira.AppServices.DataModels
{
    public class AdDetailTileDataModel
    {
        public string Id { get; set; }

        public string Title { get; set; }

        public bool HasPrice { get; set; }

        public string Price { get; set; }

        public string ViewsCount { get; set; }

        public string ImageUri { get; set; }

        public string PriceMetric { get; set; }

        public AdStatus Status { get; set; }
    }
}
