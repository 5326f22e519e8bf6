/*
 * Keeps a most-recently-added-first list of identity items, persisted through an isolated-storage
 * repository whose file name prefix follows Name. The list is loaded once on first use and cached,
 * and every change rewrites the whole list. Setting Name after the first access does not reload
 * the cached list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Dorvira.Domain.DTO;
using Dorvira.PhoneServices;
using Dorvira.PhoneServices.Impl;

namespace Dorvira.AppServices.Impl
{
    public class GenericStorage<T> : IGenericStorage<T> where T : IIdentity
    {
        #region Storage logic

        private readonly IIsolatedStorageRepository<List<T>> _isolatedStorageRepository;
        private List<T> _favorites;
        private string _name;

        public GenericStorage()
        {
            _isolatedStorageRepository = new IsolatedStorageRepository<List<T>>();
        }
        
        private List<T> FavoritesList
        {
            get
            {
                // A missing stored list becomes an empty one.
                return _favorites ?? (_favorites = _isolatedStorageRepository.Retrieve() ?? new List<T>());
            }
        }

        #endregion

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                _isolatedStorageRepository.FileNamePrefix = _name;
            }
        }

        public void Add(T item)
        {
            // Matching uses T's own Equals; a duplicate keeps the stored instance and moves it to
            // the front, e.g. adding B to [A, B, C] gives [B, A, C].
            var indexOf = FavoritesList.IndexOf(item);
            
            if (indexOf >= 0)
            {
                item = FavoritesList[indexOf];
                FavoritesList.RemoveAt(indexOf);
            }

            FavoritesList.Insert(0, item);
            _isolatedStorageRepository.Store(FavoritesList);
        }

        public void Remove(T item)
        {
            FavoritesList.Remove(item);
            _isolatedStorageRepository.Store(FavoritesList);
        }

        public void RemoveById(string itemId)
        {
            var favorite = FavoritesList.FirstOrDefault(x => x.Id == itemId);
            // With no matching Id, default(T) is passed on and the list is still stored again.
            Remove(favorite);
        }

        public bool Exists(T item)
        {
            return FavoritesList.Contains(item);
        }

        public bool Any()
        {
            return FavoritesList.Any();
        }

        public ReadOnlyCollection<T> Items
        {
            // Returns a copy, so later changes do not alter a snapshot already handed out.
            get { return FavoritesList.ToList().AsReadOnly(); }
        }
    }
}
