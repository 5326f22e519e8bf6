using System;
using System.Runtime.Serialization;

namespace Dorvira.Core.CacheData
{
    /// <summary>
    /// One cached server reply. The metadata is serialized with the cache dictionary; the data
    /// itself is kept by the subclass (Save writes it, Clear deletes it).
    /// </summary>
    [DataContract]
    public abstract class CacheEntityBase
    {
        [DataMember]
        public Uri Uri { get; set; }

        [DataMember]
        public int AccessCount { get; set; }

        [DataMember]
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// UTC time after which the data must be checked with the server again.
        /// </summary>
        [DataMember]
        public DateTime ExpirationDate { get; set; }

        [DataMember]
        public string DataEtag { get; set; }

        public abstract string Data { get; set; }

        /// <summary>
        /// Serialized here: the DataMember of an override is not seen by the serializer.
        /// </summary>
        [DataMember]
        public abstract int DataLength { get; set; }

        public abstract bool Save();

        public abstract void Clear();
    }
}
