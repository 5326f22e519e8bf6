/*
 * A cache entry whose content lives in an isolated-storage file named by FileKey, with FileKey and
 * DataLength as its serialized members. Data is read from the file on first access and then held
 * in memory. Save writes the current content to that file and Clear deletes it; IO failures become
 * a false result or are ignored.
 */
using System.IO;
using System.Runtime.Serialization;
using Dorvira.Core.CacheData;
using Dorvira.PhoneServices.Impl;

namespace Dorvira.AppServices.Impl.Cache
{
    
    [KnownType(typeof (FileCacheEntity))]
    public class FileCacheEntity : CacheEntityBase
    {
        private IsolatedStorageFileIO _storage;
        private string _data;

        [DataMember]
        public string FileKey { get; set; }

        [DataMember]
        public override int DataLength { get; set; }

        public override string Data
        {
            get
            {
                // A null field means not yet loaded, so a missing file or failed read is retried
                // on every access.
                return _data ?? (_data = LoadData());
            }
            set
            {
                // DataLength counts characters without touching the file, e.g. "abc" gives 3 and
                // null gives 0.
                DataLength = value == null ? 0 : value.Length;
                _data = value;
            }
        }

        private IsolatedStorageFileIO Storage
        {
            get { return _storage ?? (_storage = new IsolatedStorageFileIO()); }
        }

        public override bool Save()
        {
            try
            {
                // Reading Data here may itself load from the file before writing.
                Storage.Write(FileKey, Data);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }

        public override void Clear()
        {
            try
            {
                Storage.Delete(FileKey);
            }
            catch (IOException)
            {
            }
        }

        protected string LoadData()
        {
            try
            {
                return Storage.Read(FileKey);
            }
            catch(IOException)
            {
                return null;
            }
        }
    }
}
