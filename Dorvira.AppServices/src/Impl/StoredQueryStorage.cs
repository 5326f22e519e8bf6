/*
 * Search-filter storage that stamps each inserted filter with the current local time as its
 * creation date before the base insert.
 */
using System;
using Dorvira.AppServices.Tombstoning.DTO;

namespace Dorvira.AppServices.Impl
{
    public class StoredQueryStorage : GenericStorage<AdSearchFilter>
    {
        public StoredQueryStorage(string name) : base(name)
        {
        }

        protected override void Insert(AdSearchFilter item)
        {
            item.CreateDate = DateTime.Now;
            base.Insert(item);
        }
    }
}
