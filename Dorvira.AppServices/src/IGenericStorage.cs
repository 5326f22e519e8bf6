/*
 * Declares a named store of items with ids: add, existence checks, removal by item or by id, and a
 * read-only item list.
 */
using Dorvira.Domain.DTO;

using System;

using System.Collections.ObjectModel;


namespace Dorvira.AppServices
{
    public interface IGenericStorage<T> where T:IIdentity
    {
        string Name { get; set; }

        void Add(T item);

        Boolean Exists(T item);

        Boolean Any();

        void Remove(T item);

        void RemoveById(string itemId);

        ReadOnlyCollection<T> Items { get; }
    }
}
