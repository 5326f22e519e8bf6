/*
 * Domain types for classified ads, their lookup tables and enums. Listing entries (Ad) and full
 * ads (AdDetails) hold integer LocationId and MetroId keys. Once a LookupRefs is assigned to Refs,
 * ApplyRefs turns those keys into Location and Metro objects, so Refs must be set before ApplyRefs
 * runs. Category and Metro compare by their string Id, and ImagePack by its big image URI.
 * ImagePack builds resized image URIs by swapping the size segment in the path.
 */
using System;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;

namespace Dorvira.DomainEntities
{
	/// <summary>
	/// Listing entry; Location and Metro stay null until AdsPage.ApplyRefs resolves LocationId and
	/// MetroId.
	/// </summary>
	public class Ad
	{
		public string Id { get; set; }

		public DateTime CreateDate { get; set; }

		public string Title { get; set; }

		public Price Price { get; set; }

		/// <summary>
		/// Key into LookupRefs.Locations; internal, so only code in this assembly can set it.
		/// </summary>
		internal int LocationId { get; set; }

		/// <summary>
		/// When null, AdsPage.ApplyRefs does not touch Metro.
		/// </summary>
		internal int? MetroId {get;set;}

		public AdImageCollection Images { get; set; }

		public AdStatus Status { get; set; }

		public Metro Metro { get; set; }

		public LocationRef Location { get; set; }

		public string Address { get; set; }

		public System.Collections.Generic.List<int> Services { get; set; }

	   public GeoPoint Coordinates { get; set; }
	}

   /// <summary>
   /// Base for entities whose integer keys are resolved against a shared LookupRefs; subclasses
   /// read Refs inside ApplyRefs, so Refs must be assigned first.
   /// </summary>
   public abstract class EntityWithRefs
   {
	   public abstract void ApplyRefs();
	   
		public LookupRefs Refs { get; set; }
   }

	public class AdDetails:EntityWithRefs
	{
		public string CategoryId { get; set; }

		public string Id { get; set; }

		public DateTime CreateDate { get; set; }

		public bool IsTitleGenerated { get; set; }

		public string Title { get; set; }

		public string Phone { get; set; }

		public bool PhoneOnly { get; set; }

	   public int LocationId { get; set; }
	   public string Address { get; set; }
	   public LocationRef Location { get; set; }
	   public GeoPoint Coordinates { get; set; }

		public Seller Seller { get; set; }

		public string Description { get; set; }

		public AdViewsInfo Stats { get; set; }

		public System.Collections.Generic.List<ImagePack> Images { get; set; }

		public Price Price { get; set; }

		public int? MetroId { get; set; }

		public Metro Metro { get; set; }

		public Parameters.ParametersInfo Params { get; set; }

	    /// <summary>
	    /// Location uses the Dictionary indexer, so a null Refs or a LocationId missing from
	    /// Refs.Locations throws; Metro is looked up only when MetroId has a value and otherwise
	    /// keeps its current value.
	    /// </summary>
	    public override void ApplyRefs()
	    {
            Location = Refs.Locations[LocationId];
            if (MetroId.HasValue)
            {
                Metro = Refs.Metro[MetroId.Value];
            }
	    }
	}

	public class AdImageCollection
	{
		public int Count { get; set; }

		public ImagePack MainPack { get; set; }
	}

	public class AdsCount
	{
		public int Count { get; set; }
	}

	/// <summary>
	/// Enumerating a page walks Ads directly, so Ads must be non-null both for enumeration and for
	/// ApplyRefs.
	/// </summary>
	public class AdsPage : EntityWithRefs, IVirtualPage<Ad>
	{
		public System.Collections.Generic.List<Ad> Ads { get; set; }

		public int? TotalCount { get; set; }

		public int TimeStamp { get; set; }

	   public override void ApplyRefs()
	   {
	      // Every ad is resolved against the same Refs; a missing key throws KeyNotFoundException
	      // and stops the loop, so the ads after it stay unresolved.
	      foreach (var ad in Ads)
	      {
              if(ad.MetroId.HasValue)
                ad.Metro = Refs.Metro[ad.MetroId.Value];

	         ad.Location = Refs.Locations[ad.LocationId];
	      }
	   }

      #region Implementation of IEnumerable

      public System.Collections.Generic.IEnumerator<Ad> GetEnumerator()
      {
         return Ads.GetEnumerator();
      }

      System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
      {
         return GetEnumerator();
      }

      #endregion
	}

	/// <summary>
	/// Equality and hash use Id only; Title, ParentId, Properties and ParentCategory play no part.
	/// </summary>
	public class Category:IEquatable<Category>
	{
		public string Id { get; set; }

		public string Title
		{
			get;
			set;
		}
		
		public string ParentId
		{
			get;
			set;
		}

	   public AdProperties.CategoryProperties Properties { get; set; }

       public Category ParentCategory { get; set; }

       /// <summary>
       /// A null or empty ParentId both count as root.
       /// </summary>
       public bool IsRoot()
       {
           return String.IsNullOrEmpty(ParentId);
       }

       /// <summary>
       /// Uses string.Equals, so two categories whose Id is null compare equal.
       /// </summary>
       public bool Equals(Category y)
       {
           return string.Equals(Id, y.Id);
     }

       public override int GetHashCode()
       {
           return Id.GetHashCode();
       }
     }

	/// <summary>
	/// MakeImageUri maps each member to the matching "WxH" path segment, for example
	/// Width240Height180 to "240x180".
	/// </summary>
	public enum DorviraImageSize
	{
		Width640Height480,
		Width432Height324,
		Width240Height180,
		Width140Height105,
		Width100Height75
	}

	public class ImagePack : IEquatable<ImagePack>
	{
		/// <summary>
		/// Every "https" substring becomes "http" first, and the two small URIs are derived once
		/// here from that rewritten value.
		/// </summary>
		public ImagePack(string bigImageUri)
		{
			BigImageUri = bigImageUri.Replace("https","http");
			W240H180Image = MakeImageUri(BigImageUri, DorviraImageSize.Width240Height180);
			W140H105Image = MakeImageUri(BigImageUri, DorviraImageSize.Width140Height105);
		}

	    public string BigImageUri
	    {
	        get;
	        private set;
	    }

	    public string W240H180Image
	    {
	        get;
	        private set;
	    }

	    public string W140H105Image
	    {
	        get;
	        private set;
	    }

	   /// <summary>
	   /// Derives any size on demand from BigImageUri; for example ".../640x480/a.jpg" with
	   /// Width100Height75 gives ".../100x75/a.jpg".
	   /// </summary>
	   public string MakeImageUri(DorviraImageSize desiredImageSize)
	   {
	      return MakeImageUri(BigImageUri, desiredImageSize);
	   }

	    /// <summary>
	    /// Matches a segment such as "/640x480/"; Replace swaps every match, and a URI with no such
	    /// segment comes back unchanged.
	    /// </summary>
	    private readonly static Regex _regex = new Regex(@"/\d+x\d+/", RegexOptions.Compiled);
		
		private static string MakeImageUri(string imageUri, DorviraImageSize desiredImageSize)
		{
			string resolutionString = null;
			switch (desiredImageSize)
			{
				case DorviraImageSize.Width100Height75:
					resolutionString = "100x75";
					break;
				case DorviraImageSize.Width140Height105:
					resolutionString = "140x105";
					break;
				case DorviraImageSize.Width240Height180:
					resolutionString = "240x180";
					break;
				case DorviraImageSize.Width432Height324:
					resolutionString = "432x324";
					break;
				case DorviraImageSize.Width640Height480:
					resolutionString = "640x480";
					break;
				// Reached only by an integer cast to DorviraImageSize that names none of its five
				// members.
				default:
					throw new NotSupportedException();
			}
			string resolution = @"/" + resolutionString + "/";
			return _regex.Replace(imageUri, resolution);
		}

	   /// <summary>
	   /// Ordinal comparison of BigImageUri; since both small URIs are derived from it, equal packs
	   /// also have equal derived URIs.
	   /// </summary>
	   public bool Equals(ImagePack other)
	   {
	      return BigImageUri.Equals(other.BigImageUri);
	   }

	   public override int GetHashCode()
	   {
	      return BigImageUri.GetHashCode();
	   }
	}

	/// <summary>
	/// Enumerable page that also exposes a nullable, settable TotalCount.
	/// </summary>
	public interface IVirtualPage<T>:System.Collections.Generic.IEnumerable<T>
	{
		int? TotalCount { get; set; }
	}

	public class LocationRef
	{
		public string Id { get; set; }

		public string Name { get; set; }

		public int? ParentId { get; set; }

		public LocationRef ParentLocation { get; set; }
	}

   /// <summary>
   /// Shared lookup tables keyed by integer id; ApplyRefs indexes Locations and Metro directly.
   /// </summary>
   public class LookupRefs
   {
      public System.Collections.Generic.Dictionary<int, Category> Categories { get; set; }
      public System.Collections.Generic.Dictionary<int, Metro> Metro { get; set; }
      public System.Collections.Generic.Dictionary<int, LocationRef> Locations { get; set; }
   }

	public class Metro:IEquatable<Metro>
	{
		public string Id
		{
			get;
			set;
		}
		
		public string Name
		{
			get;
			set;
		}

		#region IEquatable<Metro> Members

		public bool Equals(Metro y)
		{
			return string.Equals(Id, y.Id);
		}

		#endregion

		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}

	   /// <summary>
	   /// Two nulls are equal, one null against a non-null is not, and otherwise the Ids are
	   /// compared.
	   /// </summary>
	   public static bool Equals(Metro first, Metro second)
	   {
	      if (first != null && second != null)
	      {
	         return string.Equals(first.Id, second.Id);
	      }

	      return first == null && second == null;
	   }
   }

   public class Price
	{
		public string Title { get; set; }
      public string Metric { get; set; }
      public string Value { get; set; }
   }

	/// <summary>
	/// Any is 3, the bitwise OR of Private (1) and Company (2); All is an alias with the same value
	/// but no EnumMember attribute.
	/// </summary>
	[DataContract]
	[Flags]
	public enum AdOwnership
	{
      [EnumMember]
		Private = 1,
      [EnumMember]
		Company = 2,
      [EnumMember]
		Any = 3,

      /// <summary>
      /// Same value as Any.
      /// </summary>
      All = Any
	} 
   
    /// <summary>
    /// Implicit values go on from the member before them: Unknown and None are 5, Removing is 2, so
    /// MasttroyHighPriority is 3 (same as Rejected), MasttroyLowPriority 4 (Removed),
    /// MasttroyCleared 5 (Unknown) and MasttroyRejected 6.
    /// </summary>
    public enum AdStatus
    {
		Active,
       Closed,
       Blocked,
       Rejected,
       Removed,

       /// <summary>
       /// The service sent no status.
       /// </summary>
       Unknown,
       None = Unknown,
       Removing = Blocked,
       MasttroyHighPriority,
       MasttroyLowPriority,
       MasttroyCleared,
       MasttroyRejected
    }

   /// <summary>
   /// Date and Price are aliases with the values 0 and 1; only ByDate and ByPrice carry EnumMember.
   /// </summary>
   [DataContract]
	public enum SortOrder
	{
      [EnumMember]
		ByDate,

		[EnumMember]
		ByPrice,

      Date = ByDate,
      Price = ByPrice
    }
}
