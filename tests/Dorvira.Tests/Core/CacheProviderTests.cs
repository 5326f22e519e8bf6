/*
 * Tests CacheProvider with MemoryCacheEntity as its entry factory: lazy loading through LoadCache,
 * hit counting, eviction in Clear, and the dropping of entries in Save and EmergencyClear. Each
 * test builds its own provider, so no test sees another's entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvira.Core.CacheData;
using Dorvira.Core.Utils.Impl;
using Xunit;

namespace Dorvira.Tests.Core
{
    public class CacheProviderTests
    {
        private static readonly TimeSpan Hour = TimeSpan.FromHours(1);

        private static Uri U(int i)
        {
            return new Uri("http://host/" + i);
        }

        private static CacheProvider Create()
        {
            return new CacheProvider(new MemoryCacheEntity(), new CachePriorityManager());
        }

        [Fact]
        public void LoadsLazilyOnceAndCountsHits()
        {
            var stored = new MemoryCacheEntity {Uri = U(1), Data = "a", AccessCount = 1};
            var loads = 0;
            var cache = Create();
            // LoadCache runs on first use of the cache, not when it is assigned, and only once
            // across Get, Get and Put.
            cache.LoadCache = () =>
            {
                loads++;
                return new Dictionary<Uri, CacheEntityBase> {{U(1), stored}};
            };
            Assert.Equal(0, loads);

            Assert.Same(stored, cache.Get(U(1)));
            Assert.Null(cache.Get(U(2)));
            cache.Put(U(1), Hour, "b", "e1");
            Assert.Equal(1, loads);
            Assert.Equal(new[] {"b"}, cache.Cache.Values.Select(e => e.Data));
            // The hit on U(1) raises the loaded entry's AccessCount from 1 to 2, and the miss on
            // U(2) adds no entry, as the single value "b" shows.
            Assert.Equal(2, stored.AccessCount);
        }

        [Fact]
        public void ClearEvictsExpiredThenLeastUsedBeyondLimit()
        {
            var cache = Create();
            // Two such strings always exceed MaxDataLength together: 2 × (M/2 + 1) > M, even with
            // integer division.
            var big = new string('x', CachePriorityManager.MaxDataLength / 2 + 1);
            cache.Put(U(1), Hour, "fresh", null);
            cache.Put(U(2), Hour, "old", null);
            cache.Cache[U(2)].ExpirationDate = DateTime.UtcNow.AddSeconds(-1);
            cache.Put(U(3), Hour, big, null);
            cache.Put(U(4), Hour, big, null);
            // The extra hit gives U(4) more uses than U(3), so Clear is expected to drop the
            // expired U(2), then U(3) to get under the limit, calling Clear on both.
            cache.Get(U(4));
            var evicted = new[] {cache.Cache[U(2)], cache.Cache[U(3)]};

            cache.Clear();

            Assert.Equal(new[] {U(1), U(4)}, cache.Cache.Keys.OrderBy(u => u.ToString()));
            Assert.All(evicted, e => Assert.True(((MemoryCacheEntity) e).Cleared));
            Assert.False(((MemoryCacheEntity) cache.Cache[U(4)]).Cleared);
        }

        [Fact]
        public void SaveDropsUnsavedAndEmergencyClearWipesAll()
        {
            var cache = Create();
            cache.Put(U(1), Hour, "a", null);
            cache.Put(U(2), Hour, "b", null);
            ((MemoryCacheEntity) cache.Cache[U(2)]).FailSave = true;
            // An entry whose Save returns false is taken out of the cache.
            cache.Save();
            Assert.Equal(new[] {U(1)}, cache.Cache.Keys);

            var left = (MemoryCacheEntity) cache.Cache[U(1)];
            cache.EmergencyClear();
            Assert.Empty(cache.Cache);
            Assert.True(left.Cleared);
        }
    }
}
