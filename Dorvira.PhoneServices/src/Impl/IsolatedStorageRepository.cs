/*
 * Saves one object of type T as XML in isolated storage with DataContractSerializer. The file name
 * comes only from FileNamePrefix and T, so two repositories with the same prefix and type share
 * one file. Store overwrites the file, Retrieve reads it back, and Clean deletes it. Each call
 * builds a new serializer from the KnownTypes as they stand at that moment.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;

namespace Dorvira.PhoneServices.Impl
{
    /// <summary>
    /// Keeps the object with DataContractSerializer in "prefix_Type.xml" (generic arguments
    /// joined by '-').
    /// </summary>
    public class IsolatedStorageRepository<T> : IIsolatedStorageRepository<T>
    {
        private readonly List<Type> _knownTypes = new List<Type>();

        public string FileNamePrefix { get; set; }

        public IList<Type> KnownTypes
        {
            get { return _knownTypes; }
        }

        private string FileName
        {
            // For example, with prefix "cache" and T = List<string>, the name becomes
            // "cache_List-String.xml"; a null prefix gives "_List-String.xml".
            get { return FileNamePrefix + "_" + GetTypeName(typeof(T)) + ".xml"; }
        }

        public void Store(T value)
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            using (var stream = store.OpenFile(FileName, FileMode.Create))
            {
                // FileMode.Create truncates the old file, so a shorter object leaves no stale XML
                // behind.
                CreateSerializer().WriteObject(stream, value);
            }
        }

        public T Retrieve()
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // A missing file is reported as default(T) without opening anything.
                if (!store.FileExists(FileName))
                    return default(T);

                try
                {
                    using (var stream = store.OpenFile(FileName, FileMode.Open))
                    {
                        return (T) CreateSerializer().ReadObject(stream);
                    }
                }
                catch (Exception e) when (e is SerializationException || e is XmlException || e is IOException)
                {
                    // A broken file reads as nothing stored.
                    return default(T);
                }
            }
        }

        public void Clean()
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (store.FileExists(FileName))
                    store.DeleteFile(FileName);
            }
        }

        private DataContractSerializer CreateSerializer()
        {
            // Types added to KnownTypes after this call do not affect the serializer that was
            // already built.
            return new DataContractSerializer(typeof(T), _knownTypes);
        }

        private static string GetTypeName(Type type)
        {
            if (!type.IsGenericType)
                return type.Name;

            // Strips the arity suffix and recurses into the type arguments; for example,
            // Dictionary`2 of string and List<int> becomes "Dictionary-String-List-Int32".
            return type.Name.Split('`')[0] + "-" + string.Join("-", type.GetGenericArguments().Select(GetTypeName));
        }
    }
}
