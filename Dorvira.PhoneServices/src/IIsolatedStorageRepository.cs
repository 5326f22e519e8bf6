using System;
using System.Collections.Generic;

namespace Dorvira.PhoneServices
{
    /// <summary>
    /// One object of type T kept in a file of isolated storage, named by FileNamePrefix and T.
    /// </summary>
    public interface IIsolatedStorageRepository<T>
    {
        string FileNamePrefix { get; set; }

        /// <summary>
        /// Types that may appear in place of the declared ones; add them before Store and Retrieve.
        /// </summary>
        IList<Type> KnownTypes { get; }

        void Store(T value);

        /// <summary>
        /// The stored object, or default(T) when there is no file or it can't be read.
        /// </summary>
        T Retrieve();

        void Clean();
    }
}
