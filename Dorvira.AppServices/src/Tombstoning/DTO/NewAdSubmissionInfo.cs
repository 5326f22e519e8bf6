/*
 * Carries the fields of an ad being submitted (text, price, contact details, location, metro,
 * subcategory, photo ids and parameter values) as a data contract. Only the properties marked
 * DataMember are written and read back by a DataContract serializer.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dorvira.AppServices.Tombstoning.DTO
{
    [DataContract]
    public class NewAdSubmissionInfo
    {
        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public bool HideEmail { get; set; }

        [DataMember]
        public CityOrRegion Location { get; set; }

        [DataMember]
        public Metro Metro { get; set; }

        [DataMember]
        public Dictionary<string, ParameterValueInfo> Parameters { get; set; }

        [DataMember]
        public AdPersonalInformation PersonalInformation { get; set; }

        [DataMember]
        public string PhoneNumber { get; set; }

        [DataMember]
        public List<string> PhotoIds { get; set; }

        [DataMember]
        public string Price { get; set; }

        [DataMember]
        public Category Subcategory { get; set; }

        [DataMember]
        public string Title { get; set; }
    }
}
