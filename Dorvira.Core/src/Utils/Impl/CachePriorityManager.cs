using System;
using System.Collections.Generic;
using System.Linq;
using Dorvira.Core.CacheData;

namespace Dorvira.Core.Utils.Impl
{
    /// <summary>
    /// Picks the cache entries to evict: every expired one, then the least used (the oldest first
    /// among equals) until the data left fits in MaxDataLength.
    /// </summary>
    public class CachePriorityManager
    {
        public const int MaxDataLength = 1024 * 1024;

        public IList<CacheEntityBase> SelectForRemoval(IEnumerable<CacheEntityBase> entries)
        {
            var now = DateTime.UtcNow;
            var all = entries.ToList();
            var victims = all.Where(e => e.ExpirationDate <= now).ToList();
            var kept = all.Except(victims)
                .OrderByDescending(e => e.AccessCount)
                .ThenByDescending(e => e.CreateDate);

            var length = 0;
            foreach (var entry in kept)
            {
                if (length + entry.DataLength > MaxDataLength)
                    victims.Add(entry);
                else
                    length += entry.DataLength;
            }

            return victims;
        }
    }
}
