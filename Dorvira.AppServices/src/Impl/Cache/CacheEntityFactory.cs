/*
 * Builds file-backed cache entries and refreshes existing ones with new content, tag and an expiry
 * computed from the supplied lifetime.
 */
using System;
using System.IO;
using Dorvira.Core.CacheData;
using Dorvira.Core.Utils;

namespace Dorvira.AppServices.Impl.Cache
{
    public class CacheEntityFactory : ICacheEntityFactory
    {
        #region Implementation of ICacheEntityFactory

        /// <summary>
        /// Each new entry gets a fresh GUID file key under the HttpCache folder, so entries get
        /// distinct storage files; a 10-minute lifetime created at 12:00 UTC expires at 12:10 UTC.
        /// </summary>
        public CacheEntityBase GetEntity(Uri uri, TimeSpan cacheLifetime, string data, string etag)
        {
            return new FileCacheEntity
                   {
                       Uri = uri,
                       AccessCount = 1,
                       Data = data,
                       CreateDate = DateTime.Now,
                       DataEtag = etag,
                       ExpirationDate = DateTime.UtcNow + cacheLifetime,
                       FileKey = Path.Combine("HttpCache", Guid.NewGuid().ToString())
                   };
        }

        /// <summary>
        /// Leaves FileKey and AccessCount unchanged, so a later Save overwrites the same file.
        /// </summary>
        public void Update(
            CacheEntityBase entity, Uri uri, TimeSpan cacheLifetime, string value, string etag)
        {
            entity.Uri = uri;
            entity.DataEtag = etag;
            entity.Data = value;
            entity.ExpirationDate = DateTime.UtcNow + cacheLifetime;
        }

        #endregion
    }
}
