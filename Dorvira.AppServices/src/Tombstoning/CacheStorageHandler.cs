/*
 * Saves the cache provider's Cache dictionary to an isolated-storage file and sets up a lazy
 * reload of it. No properties are registered; the work is done in the Save and Restore overrides.
 * Save lets the provider clear and save itself before its Cache is written. Restore only hands the
 * provider a delegate that reads the file. Clean deletes what the repository stored.
 */
using System.Collections.Generic;
using System;
using Dorvira.AppServices.Impl.Cache;
using Dorvira.Core.CacheData;
using Dorvira.Core.Utils;
using Dorvira.PhoneServices;
using Dorvira.PhoneServices.Impl;
using Caliburn.Micro;

namespace Dorvira.AppServices.Tombstoning
{
    public class CacheStorageHandler : StorageHandler<ICacheProvider>
    {
        private readonly IIsolatedStorageRepository<Dictionary<Uri, CacheEntityBase>> _isolatedStorageRepository =
            new IsolatedStorageRepository<Dictionary<Uri, CacheEntityBase>>();

        public CacheStorageHandler()
        {
            // Sets the prefix for the repository's file names, so this cache has its own file.
            _isolatedStorageRepository.FileNamePrefix = "Cache";
            // Dictionary values are declared as CacheEntityBase, so both that type and
            // FileCacheEntity are registered as known types for the stored dictionary.
            _isolatedStorageRepository.KnownTypes.Add(typeof(CacheEntityBase));
            _isolatedStorageRepository.KnownTypes.Add(typeof(FileCacheEntity));
        }

        public override void Configure()
        {
        }

        public override void Save(ICacheProvider instance, StorageMode mode)
        {
            base.Save(instance,mode);

            // Clear and Save run on the provider before its Cache is written, so the file holds
            // the dictionary as it is after both calls.
            instance.Clear();

            instance.Save();

            _isolatedStorageRepository.Store(instance.Cache);
        }

        public override void Restore(ICacheProvider instance, StorageMode mode)
        {
            base.Restore(instance, mode);
          
            // Nothing is read here. The file is read only when the provider calls LoadCache.
            instance.LoadCache = () => _isolatedStorageRepository.Retrieve();
        }

        public void Clean()
        {
            _isolatedStorageRepository.Clean();
        }

    }
}
