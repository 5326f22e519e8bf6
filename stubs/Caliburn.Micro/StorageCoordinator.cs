// Stand-in for Caliburn.Micro 1.x (phone) StorageCoordinator: knows the storage mechanisms and handlers,
// remembers (weakly) each object handed to Restore, and saves them all when the app is deactivated (every
// mode) or closed (Permanent).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Caliburn.Micro
{
    public class StorageCoordinator
    {
        private readonly IPhoneService _phoneService;
        private readonly List<IStorageMechanism> _mechanisms;
        private readonly List<IStorageHandler> _handlers;
        private readonly List<WeakReference> _instances = new List<WeakReference>();
        private bool _started;

        public StorageCoordinator(IPhoneContainer container, IPhoneService phoneService,
                                  IEnumerable<IStorageMechanism> storageMechanisms, IEnumerable<IStorageHandler> handlers)
        {
            _phoneService = phoneService;
            _mechanisms = storageMechanisms.ToList();
            _handlers = handlers.ToList();
        }

        /// <summary>
        /// Ties each handler to this coordinator and configures it, then saves on Deactivated and Closing.
        /// Runs once.
        /// </summary>
        public void Start()
        {
            if (_started)
                return;
            _started = true;
            foreach (var handler in _handlers)
            {
                handler.Coordinator = this;
                handler.Configure();
            }
            _phoneService.Deactivated += (s, e) => Save(StorageMode.Any);
            _phoneService.Closing += (s, e) => Save(StorageMode.Permanent);
        }

        public T GetStorageMechanism<T>() where T : IStorageMechanism
        {
            return _mechanisms.OfType<T>().FirstOrDefault();
        }

        public IStorageHandler GetStorageHandlerFor(object instance)
        {
            return _handlers.FirstOrDefault(h => h.Handles(instance));
        }

        /// <summary>
        /// Saves every remembered object that is still alive; active screens last, so the page on show wins
        /// a key it shares with a page of the same kind.
        /// </summary>
        public void Save(StorageMode mode)
        {
            List<object> instances;
            lock (_instances)
            {
                _instances.RemoveAll(r => !r.IsAlive);
                instances = _instances.Select(r => r.Target).Where(t => t != null).ToList();
            }
            foreach (var mechanism in _mechanisms)
                mechanism.BeginStoring();
            try
            {
                foreach (var instance in instances.OrderBy(i => i is IActivate && ((IActivate) i).IsActive))
                    GetStorageHandlerFor(instance).Save(instance, mode);
            }
            finally
            {
                foreach (var mechanism in _mechanisms)
                    mechanism.EndStoring();
            }
        }

        /// <summary>
        /// Restores the object's saved state and remembers it for later saves; does nothing when no handler
        /// handles it. Automatic means Permanent, or Any (phone state too) while the app resurrects from a
        /// tombstone.
        /// </summary>
        public void Restore(object instance, StorageMode restoreMode = StorageMode.Automatic)
        {
            var handler = GetStorageHandlerFor(instance);
            if (handler == null)
                return;
            lock (_instances)
            {
                if (!_instances.Any(r => ReferenceEquals(r.Target, instance)))
                    _instances.Add(new WeakReference(instance));
            }
            if (restoreMode == StorageMode.Automatic)
                restoreMode = _phoneService.IsResurrecting ? StorageMode.Any : StorageMode.Permanent;
            handler.Restore(instance, restoreMode);
        }
    }
}
