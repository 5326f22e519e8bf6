/*
 * Wraps a storage instruction's restore step so it runs at once when the view model is initialized
 * and loaded, and otherwise waits for its Initialized event.
 */
using System;
using Caliburn.Micro;
using Dorvira.AppServices.DataModels;

namespace Dorvira.AppServices.Tombstoning
{
  public static class StorageInstructionExtensionsEx
  {
    public static StorageInstructionBuilder<T> RestoreAfterInitialized<T>(this StorageInstructionBuilder<T> builder) where T : IInitRequired
    {
      return builder.Configure(x =>
        {
          var original = x.Restore;
          x.Restore = (instance, getKey, mode) =>
            {
              if (instance.IsInitializedAndLoaded)
              {
                original(instance, getKey, mode);
              }
              else
              {
                // Declared before assignment so the handler can refer to itself when
                // unsubscribing.
                Action onActivate = null;
                onActivate = () =>
                  {
                    // Unsubscribing first makes the deferred restore run once, on the first
                    // Initialized event only.
                    instance.Initialized -= onActivate;
                    original(instance, getKey, mode);
                  };
                instance.Initialized += onActivate;
              }
            };
        });
    }
  }
}
