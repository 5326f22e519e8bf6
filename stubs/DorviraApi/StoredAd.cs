// Stand-in of the classifieds server: one ad as the server keeps it.
using System;
using System.Collections.Generic;

namespace DorviraApi
{
    public class StoredAd
    {
        public string Id { get; set; }
        public string CategoryId { get; set; }
        public string Title { get; set; }
        public bool IsTitleGenerated { get; set; }
        public string Description { get; set; }
        public long? Price { get; set; }
        public int LocationId { get; set; }
        public int? MetroId { get; set; }
        public string Address { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public SeedSeller Seller { get; set; }
        public bool PhoneOnly { get; set; }

        /// <summary>
        /// AdStatus name: Active ads are searched, the others are found by id only.
        /// </summary>
        public string Status { get; set; }

        public bool Highlighted { get; set; }

        /// <summary>
        /// Image ids; the URLs are made from the server's address per reply.
        /// </summary>
        public List<string> Images { get; set; }

        public Dictionary<string, string> Params { get; set; }

        public bool NoSummary { get; set; }

        public DateTime CreateDate { get; set; }

        public int Views { get; set; }

        public int ViewsToday { get; set; }
    }
}
