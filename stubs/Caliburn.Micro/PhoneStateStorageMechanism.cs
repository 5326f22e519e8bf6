// Stand-in for Caliburn.Micro 1.x (phone) PhoneStateStorageMechanism: keeps values in the phone's state
// (PhoneApplicationService.State through IPhoneService), which lasts over a deactivation or a tombstone.
using System;

namespace Caliburn.Micro
{
    public class PhoneStateStorageMechanism : IStorageMechanism
    {
        private readonly IPhoneService _phoneService;
        private bool _storing;

        public PhoneStateStorageMechanism(IPhoneContainer container, IPhoneService phoneService)
        {
            _phoneService = phoneService;
        }

        /// <summary>
        /// Takes part in every save or restore that includes Temporary.
        /// </summary>
        public bool Supports(StorageMode mode)
        {
            return (mode & StorageMode.Temporary) == StorageMode.Temporary;
        }

        public void BeginStoring()
        {
            _storing = true;
        }

        /// <summary>
        /// Throws InvalidOperationException outside BeginStoring/EndStoring.
        /// </summary>
        public void Store(string key, object data)
        {
            if (!_storing)
                throw new InvalidOperationException("BeginStoring must be called before Store.");
            _phoneService.State[key] = data;
        }

        public void EndStoring()
        {
            _storing = false;
        }

        public bool TryGet(string key, out object data)
        {
            return _phoneService.State.TryGetValue(key, out data);
        }

        public void Delete(string key)
        {
            _phoneService.State.Remove(key);
        }
    }
}
