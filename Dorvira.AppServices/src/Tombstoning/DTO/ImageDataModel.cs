/*
 * Data-contract DTO for an image: its Id, its Path and the DateTime it was uploaded. All three
 * members are serialized.
 */
using System;
using System.Runtime.Serialization;

namespace Dorvira.AppServices.Tombstoning.DTO
{
    [DataContract]
    public class ImageDataModel
    {
        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public string Path { get; set; }
        [DataMember]
        public DateTime UploadDate { get; set; }
    }
}
