/*
 * Data-contract DTO that holds an ad's email, name and password. All three are data members, so
 * all three are serialized.
 */
using System.Runtime.Serialization;

namespace Dorvira.AppServices.Tombstoning.DTO
{
    [DataContract]
    public class AdPersonalInformation
    {
        [DataMember]
        public string Email { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Password { get; set; }
    }
}
