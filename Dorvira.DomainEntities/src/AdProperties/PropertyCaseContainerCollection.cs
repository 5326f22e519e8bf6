/*
 * Read-only lookup over containers, each tagged with a ParameterId and a ValueId, used to choose
 * settings for a given parameter value. Lookups filter the wrapped list by these two keys. An
 * entry whose ParameterId is null acts as the default.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dorvira.Domain.DTO.DorviraProperties;

namespace Dorvira.DomainEntities.AdProperties
{
   public class PropertyCaseContainerCollection<T> : IEnumerable<T> where T : PropertyCaseContainerBase
   {
      private readonly List<T> _data;

      public PropertyCaseContainerCollection() { }
      /// <summary>
      /// Keeps the given list itself, not a copy, so later changes to that list show through.
      /// </summary>
      public PropertyCaseContainerCollection(List<T> data)
      {
         _data = data;
      }

      public T GetForParameterAndValue(string paramId, string valueId)
      {
         // Returns null when nothing matches, and throws InvalidOperationException when two
         // entries share the same parameter and value.
         return _data.Where(x => x.ParameterId == paramId).SingleOrDefault(x => x.ValueId == valueId);
      }

      public IEnumerable<T> GetForParameter(string paramId)
      {
         return _data.Where(x => x.ParameterId == paramId);
      }

      public T GetDefault()
      {
         // The first entry with a null ParameterId, or null if there is none.
         return _data.FirstOrDefault(x => x.ParameterId == null);
      }

      public bool HasAny(Func<T, bool> func)
      {
       return _data.Any(func);
      }

      public IEnumerator<T> GetEnumerator()
      {
         return _data.GetEnumerator();
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
         return GetEnumerator();
      }
   }
}
