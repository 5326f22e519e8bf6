/*
 * Pairs a category's search properties with its new-ad properties. The second member is serialized
 * under the name AddProperties.
 */
using System.Runtime.Serialization;

namespace Dorvira.AppServices.Tombstoning.DTO
{
    [DataContract]
    public class CategoryProperties
    {
        [DataMember]
        public SearchProperties SearchProperties { get; set; }

        [DataMember]
        public NewAdProperties AddProperties { get; set; }
    }
}
