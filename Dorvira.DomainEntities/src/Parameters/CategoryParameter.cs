/*
 * Describes one category parameter, its input kind and its allowed values. A value can hold nested
 * parameters, so parameters form a tree.
 */
using System.Collections.Generic;

namespace Dorvira.DomainEntities.Parameters
{
   /// <summary>
   /// Three underlying values: List is Select (0), InputText is Char (1), and InputNumber and
   /// Integer are both Numeric (2).
   /// </summary>
   public enum CategoryParameterType
   {
      Select,
      Char,
      Numeric,
      List = Select,
      InputText = Char,
      InputNumber = Numeric,
      Integer = Numeric
   }

   public class CategoryParameter
   {
      public string Id { get; set; }
      public string Title { get; set; }
      public CategoryParameterType Type { get; set; }
      public bool? IsRequired { get; set; }
      public List<CategoryParameterValue> Values { get; set; }
   }
}
