/*
 * A city or region. Equality and hash use Id only. ToString gives "Name [Id]", for example
 * "Springfield [12]". The static Equal also accepts nulls.
 */
using System;

namespace Dorvira.DomainEntities
{
   public class CityOrRegion : IEquatable<CityOrRegion>
   {
      #region IEquatable<CityOrRegion> Members

      public bool Equals(CityOrRegion y)
      {
         return string.Equals(Id, y.Id);
      }

      #endregion

      public string Id { get; set; }
      public string Name { get; set; }
      public bool HasChildren { get; set; }
      public bool? HasMetro { get; set; }
      public GeoPoint Coordinates { get; set; }

      public override string ToString()
      {
         return string.Format("{0} [{1}]", Name, Id);
      }

      public override int GetHashCode()
      {
         return Id.GetHashCode();
      }

      public static bool Equal(CityOrRegion first, CityOrRegion second)
      {
         if (first != null && second != null)
         {
            return string.Equals(first.Id, second.Id);
         }

         // Both null counts as equal; exactly one null does not.
         return first == null && second == null;
      }
   }
}
