/*
 * Collects the criteria of an ad search.
 */
using System;
using System.Collections.Generic;
using Dorvira.DomainEntities.Parameters;

namespace Dorvira.DomainEntities
{
   public class AdSearchFilter
   {
      public AdSearchFilter()
      {
         // Starts with an empty dictionary, so Parameters.Count works without a null check.
         Parameters = new Dictionary<string, ParameterValueInfo>();
      }

      public Category Subcategory { get; set; }
      public Category Category { get; set; }
      public CityOrRegion Location { get; set; }
      public Metro Metro { get; set; }
      public AdOwnership? AdOwnership { get; set; }
      public bool? OnlyWithPhoto { get; set; }
      public SortOrder? SortOrder { get; set; }
      public Dictionary<string, ParameterValueInfo> Parameters { get; set; }
      public bool? SearchInTitleOnly { get; set; }
      public string Query { get; set; }
      public CityOrRegion Region { get; set; }
      public string PriceFrom { get; set; }
      public string PriceTo { get; set; }

      public string GetFinalCategoryId()
      {
         // Subcategory wins when both are set; null when neither is.
         var category = Subcategory ?? Category;
         if (category != null)
            return category.Id;
         else
            return null;
      }

      /// <summary>
      /// True when any listed criterion differs from its default. A null or Any ownership, a null
      /// or ByDate sort and empty price bounds count as unset. Category, Subcategory, Location,
      /// Region and Query are not checked.
      /// </summary>
      public bool IsFilterSet()
      {
         return !(
            Metro == null && 
            (AdOwnership == null || AdOwnership == Dorvira.DomainEntities.AdOwnership.Any) && 
            OnlyWithPhoto != true && 
            SortOrder != Dorvira.DomainEntities.SortOrder.ByPrice && 
            (Parameters == null || Parameters.Count <= 0) && 
            SearchInTitleOnly != true && 
            string.IsNullOrEmpty(PriceFrom) && 
            string.IsNullOrEmpty(PriceTo));
      }

      public AdSearchFilter MakeShallowCopy()
      {
         // MemberwiseClone shares the Parameters dictionary and the Category, Metro and location
         // objects, so changing the copy's dictionary also changes the original's.
         return (AdSearchFilter)MemberwiseClone();
      }
   }
}
