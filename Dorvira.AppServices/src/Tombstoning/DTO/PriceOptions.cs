/*
 * Holds a price title and postfix pair as a serializable data contract.
 */
using System.Runtime.Serialization;

namespace Dorvira.AppServices.Tombstoning.DTO
{
    [DataContract]
    public class PriceOptions
    {
        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string Postfix { get; set; }
    }
}
