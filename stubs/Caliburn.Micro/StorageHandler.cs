// Stand-in for Caliburn.Micro 1.x (phone, this app's fork) StorageHandler<T>: Configure lists what of a T is
// kept (Property, Child, and the fork's PropertyCustom and AsIndexInList); Save and Restore carry it out
// through each instruction's storage mechanism, for the modes the mechanism supports. A value is kept under
// "{T's full name}_{property name}"; restoring it deletes it from the store.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Caliburn.Micro
{
    public abstract class StorageHandler<T> : IStorageHandler
    {
        private readonly List<StorageInstruction<T>> _instructions = new List<StorageInstruction<T>>();

        public StorageCoordinator Coordinator { get; set; }

        public abstract void Configure();

        public virtual bool Handles(object instance)
        {
            return instance is T;
        }

        public virtual void Save(T instance, StorageMode mode)
        {
            foreach (var instruction in Applying(mode))
                instruction.Save(instance, () => instruction.Key, mode);
        }

        public virtual void Restore(T instance, StorageMode mode)
        {
            foreach (var instruction in Applying(mode))
                instruction.Restore(instance, () => instruction.Key, mode);
        }

        void IStorageHandler.Save(object instance, StorageMode mode)
        {
            Save((T) instance, mode);
        }

        void IStorageHandler.Restore(object instance, StorageMode mode)
        {
            Restore((T) instance, mode);
        }

        public StorageInstructionBuilder<T> AddInstruction()
        {
            var instruction = new StorageInstruction<T> {Owner = this};
            _instructions.Add(instruction);
            return new StorageInstructionBuilder<T>(instruction);
        }

        /// <summary>
        /// Saves the property's value as it is and sets it back on restore.
        /// </summary>
        public StorageInstructionBuilder<T> Property(Expression<Func<T, object>> property)
        {
            var info = MemberNames.PropertyOf(property);
            return Keyed(info.Name, (instance, key, mechanism) => mechanism.Store(key, info.GetValue(instance)),
                         (instance, value) => info.SetValue(instance, value));
        }

        /// <summary>
        /// Saves the property through toStored and sets it back to fromStored(saved value) on restore.
        /// </summary>
        public StorageInstructionBuilder<T> PropertyCustom<TProperty, TStored>(Expression<Func<T, TProperty>> property,
                                                                             Func<TProperty, TStored> toStored,
                                                                             Func<TStored, TProperty> fromStored)
        {
            var info = MemberNames.PropertyOf(property);
            return Keyed(info.Name, (instance, key, mechanism) => mechanism.Store(key, toStored((TProperty) info.GetValue(instance))),
                         (instance, value) => info.SetValue(instance, fromStored((TStored) value)));
        }

        /// <summary>
        /// Saves the property through toStored; on restore calls applyStored(saved value, current property
        /// value), which changes the current object in place; the property is not set.
        /// </summary>
        public StorageInstructionBuilder<T> PropertyCustom<TProperty, TStored>(Expression<Func<T, TProperty>> property,
                                                                             Func<TProperty, TStored> toStored,
                                                                             Action<TStored, TProperty> applyStored)
        {
            var info = MemberNames.PropertyOf(property);
            return Keyed(info.Name, (instance, key, mechanism) => mechanism.Store(key, toStored((TProperty) info.GetValue(instance))),
                         (instance, value) => applyStored((TStored) value, (TProperty) info.GetValue(instance)));
        }

        /// <summary>
        /// Saves the position of the property's value in list(instance) (-1 when absent) and on restore sets
        /// the property to the item at that position in the list as it is then (default when out of range).
        /// A value that was absent (a "not set" item kept outside the list, say) leaves the property as it is.
        /// </summary>
        public StorageInstructionBuilder<T> AsIndexInList<TItem>(Expression<Func<T, TItem>> property, Func<T, IEnumerable<TItem>> list)
        {
            var info = MemberNames.PropertyOf(property);
            return Keyed(info.Name,
                         (instance, key, mechanism) =>
                         {
                             var items = list(instance);
                             var index = items == null ? -1 : items.ToList().IndexOf((TItem) info.GetValue(instance));
                             mechanism.Store(key, index);
                         },
                         (instance, value) =>
                         {
                             var items = list(instance);
                             if ((int) value != -1)
                                 info.SetValue(instance, items == null ? default(TItem) : items.ElementAtOrDefault((int) value));
                         });
        }

        /// <summary>
        /// Hands the object in the property to its own storage handler, if it has one.
        /// </summary>
        public StorageInstructionBuilder<T> Child(Expression<Func<T, object>> property)
        {
            var info = MemberNames.PropertyOf(property);
            return AddInstruction().Configure(x =>
            {
                x.Key = typeof(T).FullName + "_" + info.Name;
                x.Save = (instance, getKey, mode) => ForChild(info.GetValue(instance), (handler, child) => handler.Save(child, mode));
                x.Restore = (instance, getKey, mode) => ForChild(info.GetValue(instance), (handler, child) => handler.Restore(child, mode));
            });
        }

        private StorageInstructionBuilder<T> Keyed(string propertyName, Action<T, string, IStorageMechanism> save, Action<T, object> apply)
        {
            return AddInstruction().Configure(x =>
            {
                x.Key = typeof(T).FullName + "_" + propertyName;
                x.Save = (instance, getKey, mode) => save(instance, getKey(), x.StorageMechanism);
                x.Restore = (instance, getKey, mode) =>
                {
                    var key = getKey();
                    object value;
                    if (!x.StorageMechanism.TryGet(key, out value))
                        return;
                    x.StorageMechanism.Delete(key);
                    apply(instance, value);
                };
            });
        }

        private void ForChild(object child, Action<IStorageHandler, object> action)
        {
            if (child == null)
                return;
            var handler = Coordinator.GetStorageHandlerFor(child);
            if (handler != null)
                action(handler, child);
        }

        private IEnumerable<StorageInstruction<T>> Applying(StorageMode mode)
        {
            return _instructions.Where(i => i.StorageMechanism != null && i.StorageMechanism.Supports(mode)).ToList();
        }
    }
}
