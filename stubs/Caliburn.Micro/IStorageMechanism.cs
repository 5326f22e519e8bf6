// Stand-in for Caliburn.Micro 1.x (phone) IStorageMechanism: a place saved values are kept under keys.
namespace Caliburn.Micro
{
    public interface IStorageMechanism
    {
        bool Supports(StorageMode mode);

        void BeginStoring();

        void Store(string key, object data);

        void EndStoring();

        bool TryGet(string key, out object data);

        void Delete(string key);
    }
}
