// Stand-in for Caliburn.Micro 1.x (phone) IStorageHandler: saves and restores the state of one kind of object.
namespace Caliburn.Micro
{
    public interface IStorageHandler
    {
        StorageCoordinator Coordinator { get; set; }

        void Configure();

        bool Handles(object instance);

        void Save(object instance, StorageMode mode);

        void Restore(object instance, StorageMode mode);
    }
}
