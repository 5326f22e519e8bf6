/*
 * Passes objects around by GUID key: Put stores a value under a fresh key, and Get returns it once
 * and removes it, so a second Get of that key throws.
 */
using System;
using System.Collections.Generic;

namespace Dorvira.AppServices
{
  public static class TransientStorage 
  {
    static readonly IDictionary<string, object> _storage = new Dictionary<string, object>();

    public static string Put<T>(T value)
    {
      var id = Guid.NewGuid().ToString();
      _storage[id] = value;
      return id;
    }

    public static T Get<T>(string key)
    {
      if (!_storage.ContainsKey(key))
        throw new ArgumentException(string.Format("Unabel to find object by key {0} in transient storage", key));

      var res = _storage[key];
      _storage.Remove(key);
      return (T) res;
    }

    public static bool Contains(string key)
    {
      // A null key counts as absent rather than throwing.
      if (key == null)
        return false;
      return _storage.ContainsKey(key);
    }
  }
}
