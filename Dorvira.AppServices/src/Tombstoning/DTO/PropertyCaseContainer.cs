/*
 * Pairs a parameter id and value id with a typed Value: the abstract base holds the ids, and the
 * generic subclass adds the value, as SearchProperties does with bool.
 */
using System.Runtime.Serialization;

namespace Dorvira.AppServices.Tombstoning.DTO
{
    [DataContract]
    public abstract class PropertyCaseContainerBase
    {
        [DataMember]
        public string ParameterId { get; set; }

        [DataMember]
        public string ValueId { get; set; }
    }

    [DataContract]
    public class PropertyCaseContainer<T> : PropertyCaseContainerBase
    {
        [DataMember]
        public T Value { get; set; }
    }
}
