// Stand-in for Caliburn.Micro 1.x (phone) StorageInstruction<T>: how one value of a T is saved and restored,
// and where (StorageMechanism). Save and Restore get the instance, the key and the mode.
using System;

namespace Caliburn.Micro
{
    public class StorageInstruction<T>
    {
        public IStorageHandler Owner { get; set; }

        public string Key { get; set; }

        public IStorageMechanism StorageMechanism { get; set; }

        public Action<T, Func<string>, StorageMode> Save { get; set; }

        public Action<T, Func<string>, StorageMode> Restore { get; set; }
    }
}
