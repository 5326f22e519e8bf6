/*
 * Everything gathered for posting a new ad. Price is a string, photos are listed by id, and
 * parameter values are keyed by string in the Parameters dictionary.
 */
using System.Collections.Generic;
using Dorvira.DomainEntities.Parameters;

namespace Dorvira.DomainEntities
{
   /// <summary>
   /// Unlike AdSearchFilter, no constructor fills Parameters or PhotoIds, so both stay null until
   /// assigned.
   /// </summary>
   public class NewAdSubmissionInfo
   {
      public string Description { get; set; }
      public bool HideEmail { get; set; }
      public CityOrRegion Location { get; set; }
      public Metro Metro { get; set; }
      public Dictionary<string, ParameterValueInfo> Parameters { get; set; }
      public AdPersonalInformation PersonalInformation { get; set; }
      public string PhoneNumber { get; set; }
      public List<string> PhotoIds { get; set; }
      public string Price { get; set; }
      public Category Subcategory { get; set; }
      public string Title { get; set; }
   }
}
