/*
 * A selectable parameter value. Equality and hash use Id, while ordering uses the number embedded
 * in Title.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Dorvira.DomainEntities.Parameters
{
   public class CategoryParameterValue:IEquatable<CategoryParameterValue>, IComparable
   {
      public string Id { get; set; }
      public string Title { get; set; }
      public List<CategoryParameter> Parameters { get; set; }

      #region IEquatable<CategoryParameterValue> Members

      public bool Equals(CategoryParameterValue y)
      {
         return string.Equals(Id, y.Id);
      }

      #endregion

      public override int GetHashCode()
      {
         return Id.GetHashCode();
      }

      #region IComparable Members

      /// <summary>
      /// A missing or non-CategoryParameterValue argument compares as 0.
      /// </summary>
      public int CompareTo(object obj)
      {
         CategoryParameterValue other = obj as CategoryParameterValue;
         if (other == null)
         {
            return 0;
         }
         //сравниваем строки и выдергиваем числа
         string title1 = Regex.Replace(Regex.Replace(Title, @"[^\+\>\d]", string.Empty), @"[>+]", "9");
         string title2 = Regex.Replace(Regex.Replace(other.Title, @"[^\+\>\d]", string.Empty), @"[>+]", "9");
         //сравниваем числа
         long i1, i2;
         // If either title has no digits or overflows a long, the pair compares as 0.
         if (long.TryParse(title1, out i1) && long.TryParse(title2, out i2))
         {
            return i1.CompareTo(i2);
         }
         return 0;
      }

      #endregion
   }
}
