/*
 * Builds cache entries: CacheProvider.Put calls GetEntity for an uncached URI and Update for a
 * cached one.
 */
using System;
using Dorvira.Core.CacheData;

namespace Dorvira.Core.Utils
{
    public interface ICacheEntityFactory
    {
        CacheEntityBase GetEntity(Uri uri, TimeSpan cacheLifetime, string data, string etag);

        void Update(CacheEntityBase entity, Uri uri, TimeSpan cacheLifetime, string value, string etag);
    }
}
