using System;
using System.Collections.Generic;
using Dorvira.Core.CacheData;

namespace Dorvira.Core.Utils
{
    /// <summary>
    /// Server replies kept by request URI, with their lifetime and ETag.
    /// </summary>
    public interface ICacheProvider
    {
        /// <summary>
        /// All entries. Read on first use through LoadCache; empty when it gives nothing.
        /// </summary>
        Dictionary<Uri, CacheEntityBase> Cache { get; }

        /// <summary>
        /// Loader of the stored entries, called once, on the first use of the cache.
        /// </summary>
        Func<Dictionary<Uri, CacheEntityBase>> LoadCache { get; set; }

        /// <summary>
        /// The entry for the URI, expired or not, or null. Counts the access.
        /// </summary>
        CacheEntityBase Get(Uri uri);

        /// <summary>
        /// Adds the entry for the URI, or refreshes the one already there.
        /// </summary>
        void Put(Uri uri, TimeSpan cacheLifetime, string data, string etag);

        /// <summary>
        /// Evicts the entries CachePriorityManager picks (all expired ones among them) and
        /// deletes their data.
        /// </summary>
        void Clear();

        /// <summary>
        /// Writes the data of every entry; an entry whose data can't be written is dropped.
        /// </summary>
        void Save();

        /// <summary>
        /// Drops every entry and deletes its data.
        /// </summary>
        void EmergencyClear();
    }
}
