/*
 * Keeps server replies in a dictionary keyed by request URI, which is filled through LoadCache the
 * first time Cache is read. Every member works under one lock, and the Cache getter takes that
 * same lock again, which C# locks allow. Put leaves making and refreshing entries to the
 * ICacheEntityFactory, and Clear asks CachePriorityManager which entries to evict.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvira.Core.CacheData;

namespace Dorvira.Core.Utils.Impl
{
    public class CacheProvider : ICacheProvider
    {
        private readonly ICacheEntityFactory _entityFactory;
        private readonly CachePriorityManager _priorityManager;
        private readonly object _sync = new object();
        /// <summary>
        /// Null until the Cache getter first runs; Put may swap it for a larger copy.
        /// </summary>
        private Dictionary<Uri, CacheEntityBase> _cache;

        public CacheProvider(ICacheEntityFactory entityFactory, CachePriorityManager priorityManager)
        {
            _entityFactory = entityFactory;
            _priorityManager = priorityManager;
        }

        public Dictionary<Uri, CacheEntityBase> Cache
        {
            get
            {
                lock (_sync)
                {
                    if (_cache == null)
                    {
                        // A missing loader, or one that returns null, gives an empty dictionary;
                        // once _cache is set, the loader is not called again.
                        _cache = (LoadCache == null ? null : LoadCache()) ?? new Dictionary<Uri, CacheEntityBase>();
                    }
                    return _cache;
                }
            }
        }

        public Func<Dictionary<Uri, CacheEntityBase>> LoadCache { get; set; }

        public CacheEntityBase Get(Uri uri)
        {
            lock (_sync)
            {
                CacheEntityBase entity;
                if (!Cache.TryGetValue(uri, out entity))
                    return null;

                // The access is counted even for an expired entry, and CachePriorityManager keeps
                // the most accessed entries longest.
                entity.AccessCount++;
                return entity;
            }
        }

        public void Put(Uri uri, TimeSpan cacheLifetime, string data, string etag)
        {
            lock (_sync)
            {
                CacheEntityBase entity;
                if (Cache.TryGetValue(uri, out entity))
                    _entityFactory.Update(entity, uri, cacheLifetime, data, etag);
                else
                    // A new entry goes into a copy, so a Cache being written to storage meanwhile is not changed under it.
                    _cache = new Dictionary<Uri, CacheEntityBase>(Cache) {{uri, _entityFactory.GetEntity(uri, cacheLifetime, data, etag)}};
            }
        }

        public void Clear()
        {
            lock (_sync)
            {
                // SelectForRemoval returns its own list, so removing from Cache inside this loop
                // is allowed.
                foreach (var entity in _priorityManager.SelectForRemoval(Cache.Values))
                {
                    entity.Clear();
                    Cache.Remove(entity.Uri);
                }
            }
        }

        public void Save()
        {
            lock (_sync)
            {
                // ToList runs every Save before the first Remove, because removing while Values is
                // being enumerated would throw.
                foreach (var entity in Cache.Values.Where(e => !e.Save()).ToList())
                {
                    Cache.Remove(entity.Uri);
                }
            }
        }

        public void EmergencyClear()
        {
            lock (_sync)
            {
                foreach (var entity in Cache.Values)
                {
                    entity.Clear();
                }
                // Emptied only after the loop, since clearing during the enumeration would throw.
                Cache.Clear();
            }
        }
    }
}
