// Stand-in for Caliburn.Micro 1.x (phone) StorageInstructionExtensions: where an instruction keeps its value.
namespace Caliburn.Micro
{
    public static class StorageInstructionExtensions
    {
        /// <summary>
        /// Keeps the value in the phone's state (PhoneApplicationService.State), which outlives a tombstone.
        /// The handler must already belong to a coordinator.
        /// </summary>
        public static StorageInstructionBuilder<T> InPhoneState<T>(this StorageInstructionBuilder<T> builder)
        {
            return builder.Configure(x => x.StorageMechanism = x.Owner.Coordinator.GetStorageMechanism<PhoneStateStorageMechanism>());
        }
    }
}
