/*
 * Cache entry held in memory for the cache tests; one instance also serves as the CacheProvider's
 * factory, and GetEntity fills each new entry through Update.
 */
using System;
using Dorvira.Core.CacheData;
using Dorvira.Core.Utils;

namespace Dorvira.Tests.Core
{
    /// <summary>
    /// Cache entry kept in memory, recording Clear; Save fails when FailSave is set.
    /// </summary>
    public class MemoryCacheEntity : CacheEntityBase, ICacheEntityFactory
    {
        public override string Data { get; set; }
        /// <summary>
        /// Length follows Data and any value set is ignored, so size checks always see the real
        /// text length.
        /// </summary>
        public override int DataLength { get { return Data == null ? 0 : Data.Length; } set { } }
        public bool FailSave { get; set; }
        public bool Cleared { get; private set; }

        public override bool Save()
        {
            return !FailSave;
        }

        public override void Clear()
        {
            Cleared = true;
        }

        public CacheEntityBase GetEntity(Uri uri, TimeSpan cacheLifetime, string data, string etag)
        {
            // A new entry starts with AccessCount 1, the count the cache tests build on;
            // ExpirationDate is set in UTC by Update.
            var entity = new MemoryCacheEntity {AccessCount = 1, CreateDate = DateTime.Now};
            Update(entity, uri, cacheLifetime, data, etag);
            return entity;
        }

        public void Update(CacheEntityBase entity, Uri uri, TimeSpan cacheLifetime, string value, string etag)
        {
            entity.Uri = uri;
            entity.Data = value;
            entity.DataEtag = etag;
            entity.ExpirationDate = DateTime.UtcNow + cacheLifetime;
        }
    }
}
