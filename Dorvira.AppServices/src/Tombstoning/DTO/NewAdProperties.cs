/*
 * Data-contract DTO with an ad category's options for new ads: whether the title can be edited,
 * the price choices, and the photo limit.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dorvira.AppServices.Tombstoning.DTO
{
    [DataContract]
    public class NewAdProperties
    {
        [DataMember]
        public bool IsTitleEditable { get; set; }

        [DataMember]
        public List<PropertyCaseContainer<PriceOptions>>  Price { get; set; }

        /// <summary>
        /// Nullable, so when no limit is set the value stays null and not zero.
        /// </summary>
        [DataMember]
        public int? MaxNumberOfPhotos { get; set; }
    }

    
}
