/*
 * Converts data between the domain and application types and their stored counterparts in this
 * namespace, in both directions. Each ToStored/ToEntity pair copies fields one by one. Nested
 * objects such as categories, locations, metro, parameters and property containers are passed to
 * the matching overload for their type, so a whole object graph is rebuilt from its top-level
 * converter. The only shared state is the call chain itself. The public converters are the entry
 * points, and the private overloads handle the nested pieces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvira.AppServices.DataModels;
using Dorvira.Domain.DTO.DorviraProperties;
using Dorvira.DomainEntities;
using Dorvira.DomainEntities.Parameters;

namespace Dorvira.AppServices.Tombstoning.DTO
{
    /// <summary>
    /// Converters between tombstoning DTOs and domain entities; every converter except
    /// AdSearchFilter.ToEntity maps null input to null.
    /// </summary>
    public static class StoredDataExtension
    {

        #region to stored

        /// <summary>
        /// Copies the three contact fields into the stored form unchanged, Password included; the
        /// ToEntity overload below copies the same three fields back.
        /// </summary>
        public static AdPersonalInformation ToStored(this DomainEntities.AdPersonalInformation value)
        {
            if (value == null)
                return null;

            return new AdPersonalInformation
            {
                Email = value.Email,
                Name = value.Name,
                Password = value.Password
            };
        }

        public static DomainEntities.AdPersonalInformation ToEntity(this AdPersonalInformation value)
        {
            if (value == null)
                return null;

            return new DomainEntities.AdPersonalInformation
            {
                Email = value.Email,
                Name = value.Name,
                Password = value.Password
            };
        }

        /// <summary>
        /// Rebuilds a domain ad submission. Location, Metro, PersonalInformation, Subcategory and
        /// each parameter value are passed to their own ToEntity overloads, so any of them may be
        /// null. Scalar fields and PhotoIds are assigned as they are.
        /// </summary>
        public static DomainEntities.NewAdSubmissionInfo ToEntity(this NewAdSubmissionInfo value)
        {
            if (value == null)
                return null;

            // Parameters is not null-checked here, so a stored ad with null Parameters throws
            // ArgumentNullException.
            return new DomainEntities.NewAdSubmissionInfo
            {
                Description = value.Description,
                HideEmail = value.HideEmail,
                Location = ToEntity(value.Location),
                Metro = ToEntity(value.Metro),
                PersonalInformation = ToEntity(value.PersonalInformation),
                Parameters = value.Parameters.ToDictionary(x => x.Key, x => ToEntity(x.Value)),
                PhoneNumber = value.PhoneNumber,
                PhotoIds = value.PhotoIds,
                Price = value.Price,
                Subcategory = ToEntity(value.Subcategory),
                Title = value.Title
            };
        }

        /// <summary>
        /// Mirrors the ToEntity above field for field; Parameters is not null-guarded here either,
        /// so a null dictionary makes ToDictionary throw ArgumentNullException.
        /// </summary>
        public static NewAdSubmissionInfo ToStored(this DomainEntities.NewAdSubmissionInfo value)
        {
            if (value == null)
                return null;

            return new NewAdSubmissionInfo
            {
                Description = value.Description,
                HideEmail = value.HideEmail,
                Location = ToStored(value.Location),
                Metro = ToStored(value.Metro),
                PersonalInformation = ToStored(value.PersonalInformation),
                Parameters = value.Parameters.ToDictionary(x => x.Key, x => ToStored(x.Value)),
                PhoneNumber = value.PhoneNumber,
                PhotoIds = value.PhotoIds,
                Price = value.Price,
                Subcategory = ToStored(value.Subcategory),
                Title = value.Title
            };
        }

        /// <summary>
        /// The domain Region is stored under RegionLocation, and ToEntity reads it back from that
        /// name. Parameters are grouped by key, and Single requires exactly one value per key: a
        /// key that appears twice throws InvalidOperationException. For example, entries with keys
        /// 5 and 7 give a two-entry dictionary of stored ParameterValueInfo. Nullable enums are
        /// written through ToString only when HasValue is true, so a missing value stays null.
        /// </summary>
        public static AdSearchFilter ToStored(this DomainEntities.AdSearchFilter value)
        {
            if (value == null)
                return null;

            // Enums are stored as their names so the JSON stays readable; ToEntity parses them
            // back case-insensitively.
            return new AdSearchFilter
            {
                PriceFrom = value.PriceFrom,
                PriceTo = value.PriceTo,
                Category = ToStored(value.Category),
                AdOwnership = value.AdOwnership.HasValue ? value.AdOwnership.Value.ToString() : null,
                Location = ToStored(value.Location),
                RegionLocation = ToStored(value.Region),
                Metro = ToStored(value.Metro),
                OnlyWithPhoto = value.OnlyWithPhoto,
                Parameters =
                    value.Parameters.GroupBy(k => k.Key).ToDictionary(k => k.Key, v => ToStored(v.Select(p => p.Value).Single())),
                Query = value.Query,
                SearchInTitleOnly = value.SearchInTitleOnly,
                SortOrder = value.SortOrder.HasValue ? value.SortOrder.ToString() : null,
                Subcategory = ToStored(value.Subcategory)
            };
        }

        /// <summary>
        /// The recursion stops only when a ParentCategory is null, so a category three levels deep
        /// is stored with two nested parent copies, and each copy carries its own converted
        /// Properties.
        /// </summary>
        public static Category ToStored(this DomainEntities.Category value)
        {
            if (value == null)
                return null;

            // ParentCategory is converted recursively, so the whole parent chain is stored with
            // each category.
            return new Category
            {
                Id = value.Id,
                ParentCategory = ToStored(value.ParentCategory),
                ParentId = value.ParentId,
                Title = value.Title,
                Properties = ToStored(value.Properties)
            };
        }

        /// <summary>
        /// AllowSearchByPrice is a plain copy. The metro and geo containers use the generic
        /// collection overload with T fixed to bool; the explicit type argument picks it over the
        /// single-container overload.
        /// </summary>
        private static SearchProperties ToStored(this DomainEntities.AdProperties.SearchProperties value)
        {
            if (value == null)
                return null;

            return new SearchProperties
            {
                AllowSearchByPrice = value.AllowSearchByPrice,
                AllowSearchByMetro = ToStored<bool>(value.AllowSearchByMetro),
                AllowSearchByGeo = ToStored<bool>(value.AllowSearchByGeo)
            };
        }

        /// <summary>
        /// Returns a plain List, which ToEntity&lt;T&gt; wraps back into a
        /// PropertyCaseContainerCollection; an empty collection gives an empty list, not null.
        /// </summary>
        private static List<PropertyCaseContainer<T>> ToStored<T>(this DomainEntities.AdProperties.PropertyCaseContainerCollection<Domain.DTO.DorviraProperties.PropertyCaseContainer<T>> value)
        {
            if (value == null)
                return null;

            // Each element goes through the per-container overload, which keeps null elements as
            // null.
            return value.Select(x => ToStored<T>(x)).ToList();
        }

        /// <summary>
        /// Unlike the generic overload, the element's Value is converted through the PriceOptions
        /// overload instead of being copied, and an empty collection still gives an empty list.
        /// </summary>
        private static List<PropertyCaseContainer<PriceOptions>> ToStored(this DomainEntities.AdProperties.PropertyCaseContainerCollection<Domain.DTO.DorviraProperties.PropertyCaseContainer<Domain.DTO.DorviraProperties.PriceOptions>> value)
        {
            if (value == null)
                return null;

            // A separate overload because PriceOptions must itself be converted; a null element
            // here throws on x.ParameterId.
            return value.Select(x => new PropertyCaseContainer<PriceOptions>
            {
                ParameterId = x.ParameterId,
                Value = x.Value.ToStored(),
                ValueId = x.ValueId,
            }).ToList();
        }

        /// <summary>
        /// Copies only Postfix and Title; the domain PriceOptions is the type carried inside the
        /// price containers above.
        /// </summary>
        private static PriceOptions ToStored(this Domain.DTO.DorviraProperties.PriceOptions value)
        {
            if (value == null)
                return null;

            return new PriceOptions { Postfix = value.Postfix, Title = value.Title };
        }

        /// <summary>
        /// Value of type T is assigned directly, so for the bool search flags the stored container
        /// holds the same true or false plus both ids.
        /// </summary>
        private static PropertyCaseContainer<T> ToStored<T>(this Domain.DTO.DorviraProperties.PropertyCaseContainer<T> value)
        {
            if (value == null)
                return null;

            return new PropertyCaseContainer<T>
            {
                ParameterId = value.ParameterId,
                Value = value.Value,
                ValueId = value.ValueId,
            };
        }

        /// <summary>
        /// Price is converted through an extension call, so a null Price reaches the collection
        /// overload's null guard and is stored as null instead of throwing.
        /// </summary>
        private static NewAdProperties ToStored(this DomainEntities.AdProperties.NewAdProperties value)
        {
            if (value == null)
                return null;

            return new NewAdProperties
            {
                IsTitleEditable = value.IsTitleEditable,
                MaxNumberOfPhotos = value.MaxNumberOfPhotos,
                Price = value.Price.ToStored()
            };
        }

        /// <summary>
        /// The domain NewAdProperties is stored under the name AddProperties; ToEntity for
        /// CategoryProperties maps it back from that same property.
        /// </summary>
        private static CategoryProperties ToStored(this DomainEntities.AdProperties.CategoryProperties value)
        {
            if (value == null)
                return null;

            return new CategoryProperties
            {
                AddProperties = ToStored(value.NewAdProperties),
                SearchProperties = ToStored(value.SearchProperties)
            };
        }

        /// <summary>
        /// Coordinates go through the private GeoPoint overload, so a city or region without
        /// coordinates is stored with null Coordinates.
        /// </summary>
        public static CityOrRegion ToStored(this DomainEntities.CityOrRegion value)
        {
            if (value == null)
                return null;

            return new CityOrRegion
            {
                Id = value.Id,
                Name = value.Name,
                HasChildren = value.HasChildren,
                HasMetro = value.HasMetro,
                Coordinates = ToStored(value.Coordinates)
            };
        }

        private static Metro ToStored(this DomainEntities.Metro value)
        {
            if (value == null)
                return null;

            return new Metro { Id = value.Id, Name = value.Name };
        }

        /// <summary>
        /// Renames fields on the way out: ParameterValueIdOrText becomes Value and ParameterId
        /// becomes Id, so a parameter 12 with text "abc" is stored as Id 12, Value "abc".
        /// </summary>
        private static ParameterValueInfo ToStored(this DomainEntities.Parameters.ParameterValueInfo value)
        {
            if (value == null)
                return null;

            return new ParameterValueInfo
            {
                Value = value.ParameterValueIdOrText,
                Id = value.ParameterId,
                Description = value.Description
            };
        }

        #endregion to stored

        #region to entity

        /// <summary>
        /// Enum names are parsed with ignoreCase true, so any casing of a member name round-trips.
        /// A null string yields a null enum, and a name that is not a member makes Enum.Parse throw
        /// ArgumentException. Region is read from RegionLocation, matching ToStored.
        /// </summary>
        public static DomainEntities.AdSearchFilter ToEntity(this AdSearchFilter value)
        {
            // No null guard: a null stored filter throws NullReferenceException, and a null
            // Parameters makes ToDictionary throw.
            return new DomainEntities.AdSearchFilter
            {
                PriceFrom = value.PriceFrom,
                PriceTo = value.PriceTo,
                Category = ToEntity(value.Category),
                AdOwnership = value.AdOwnership != null ? (DomainEntities.AdOwnership?)Enum.Parse(typeof(DomainEntities.AdOwnership), value.AdOwnership, true) : null,
                Location = ToEntity(value.Location),
                Region = ToEntity(value.RegionLocation),
                Metro = ToEntity(value.Metro),
                OnlyWithPhoto = value.OnlyWithPhoto,
                Parameters = value.Parameters.ToDictionary(k => k.Key, v => ToEntity(v.Value)),
                Query = value.Query,
                SearchInTitleOnly = value.SearchInTitleOnly,
                SortOrder = value.SortOrder != null ? (DomainEntities.SortOrder?)Enum.Parse(typeof(DomainEntities.SortOrder), value.SortOrder, true) : null,
                Subcategory = ToEntity(value.Subcategory)
            };
        }

        /// <summary>
        /// Walks the stored parent chain recursively, building a new domain Category at each level,
        /// so the result has the same depth as the stored chain.
        /// </summary>
        public static DomainEntities.Category ToEntity(this Category value)
        {
            if (value == null)
                return null;

            return new DomainEntities.Category
                   {
                       Id = value.Id,
                       ParentCategory = ToEntity(value.ParentCategory),
                       ParentId = value.ParentId,
                       Title = value.Title,
                       Properties = ToEntity(value.Properties)
                   };
        }

        /// <summary>
        /// The stored AddProperties becomes the domain NewAdProperties, the reverse of the renaming
        /// in ToStored.
        /// </summary>
        private static DomainEntities.AdProperties.CategoryProperties ToEntity(this CategoryProperties value)
        {
            if (value == null)
                return null;

            return new DomainEntities.AdProperties.CategoryProperties
            {
                NewAdProperties = ToEntity(value.AddProperties),
                SearchProperties = ToEntity(value.SearchProperties)
            };
        }

        /// <summary>
        /// Reverses the stored SearchProperties; the two bool container lists go through the
        /// generic list overload with T fixed to bool.
        /// </summary>
        private static DomainEntities.AdProperties.SearchProperties ToEntity(this SearchProperties value)
        {
            if (value == null)
                return null;

            return new DomainEntities.AdProperties.SearchProperties
            {
                AllowSearchByPrice = value.AllowSearchByPrice,
                AllowSearchByMetro = ToEntity<bool>(value.AllowSearchByMetro),
                AllowSearchByGeo = ToEntity<bool>(value.AllowSearchByGeo)
            };
        }

        /// <summary>
        /// Each element goes through the single-container overload, which keeps null elements as
        /// null. The resulting list is passed to the collection's constructor, so an empty stored
        /// list gives an empty collection.
        /// </summary>
        private static DomainEntities.AdProperties.PropertyCaseContainerCollection<Domain.DTO.DorviraProperties.PropertyCaseContainer<T>> ToEntity<T>(this List<PropertyCaseContainer<T>> value)
        {
            if (value == null)
                return null;

            return new DomainEntities.AdProperties.PropertyCaseContainerCollection<Domain.DTO.DorviraProperties.PropertyCaseContainer<T>>(value.Select(x => ToEntity<T>(x)).ToList());
        }

        /// <summary>
        /// A null element in the stored list throws NullReferenceException on x.ParameterId,
        /// because this overload builds containers inline instead of calling the null-guarded
        /// generic one.
        /// </summary>
        private static DomainEntities.AdProperties.PropertyCaseContainerCollection<Domain.DTO.DorviraProperties.PropertyCaseContainer<Domain.DTO.DorviraProperties.PriceOptions>> ToEntity(this List<PropertyCaseContainer<PriceOptions>> value)
        {
            if (value == null)
                return null;

            return new DomainEntities.AdProperties.PropertyCaseContainerCollection<Domain.DTO.DorviraProperties.PropertyCaseContainer<Domain.DTO.DorviraProperties.PriceOptions>>(value.Select(x => new Domain.DTO.DorviraProperties.PropertyCaseContainer<Domain.DTO.DorviraProperties.PriceOptions>
            {
                ParameterId = x.ParameterId,
                Value = x.Value.ToEntity(),
                ValueId = x.ValueId,
            }).ToList());
        }

        /// <summary>
        /// Copies only Postfix and Title back into the domain PriceOptions.
        /// </summary>
        private static Domain.DTO.DorviraProperties.PriceOptions ToEntity(this PriceOptions value)
        {
            if (value == null)
                return null;

            return new Domain.DTO.DorviraProperties.PriceOptions { Postfix = value.Postfix, Title = value.Title };
        }

        /// <summary>
        /// Copies ParameterId, ValueId and the T value into a new domain container.
        /// </summary>
        private static Domain.DTO.DorviraProperties.PropertyCaseContainer<T> ToEntity<T>(this PropertyCaseContainer<T> value)
        {
            if (value == null)
                return null;

            return new Domain.DTO.DorviraProperties.PropertyCaseContainer<T>
            {
                ParameterId = value.ParameterId,
                Value = value.Value,
                ValueId = value.ValueId,
            };
        }

        /// <summary>
        /// Price is converted back through an extension call, so a null stored Price gives a null
        /// domain Price.
        /// </summary>
        private static DomainEntities.AdProperties.NewAdProperties ToEntity(this NewAdProperties value)
        {
            if (value == null)
                return null;

            return new DomainEntities.AdProperties.NewAdProperties
            {
                IsTitleEditable = value.IsTitleEditable,
                MaxNumberOfPhotos = value.MaxNumberOfPhotos,
                Price = value.Price.ToEntity()
            };
        }

        /// <summary>
        /// Coordinates go through the private GeoPoint overload, so missing coordinates come back
        /// as null.
        /// </summary>
        public static DomainEntities.CityOrRegion ToEntity(this CityOrRegion value)
        {
            if (value == null)
                return null;

            return new DomainEntities.CityOrRegion
            {
                Id = value.Id,
                Name = value.Name,
                HasChildren = value.HasChildren,
                HasMetro = value.HasMetro,
                Coordinates = ToEntity(value.Coordinates)
            };
        }

        private static DomainEntities.GeoPoint ToEntity(this GeoPoint value)
        {
            if (value == null)
                return null;

            // Uses the constructor with Lat then Long; ToStored reads the same two fields, so the
            // order must match.
            return new DomainEntities.GeoPoint(value.Lat, value.Long);
        }

        /// <summary>
        /// Copies Lat and Long into the stored point, which ToEntity passes back to the constructor
        /// in that order.
        /// </summary>
        private static GeoPoint ToStored(this DomainEntities.GeoPoint value)
        {
            if (value == null)
                return null;

            return new GeoPoint { Lat = value.Lat, Long = value.Long };
        }

        /// <summary>
        /// Copies only Id and Name; no other metro data is kept in the stored form.
        /// </summary>
        private static DomainEntities.Metro ToEntity(this Metro value)
        {
            if (value == null)
                return null;

            return new DomainEntities.Metro { Id = value.Id, Name = value.Name };
        }

        private static DomainEntities.Parameters.ParameterValueInfo ToEntity(this ParameterValueInfo value)
        {
            if (value == null)
                return null;

            // Argument order is parameter id, value id or text, description, the reverse of how
            // ToStored reads them.
            return new DomainEntities.Parameters.ParameterValueInfo(
                value.Id,
                value.Value,
                value.Description);
        }

        #endregion to entity

        #region image data model

        /// <summary>
        /// Copies Id, Path and UploadDate from the DataModels image model into the stored one.
        /// </summary>
        public static ImageDataModel ToStored(this DataModels.ImageDataModel value)
        {
            if (value == null)
                return null;

            return new ImageDataModel
            {
                Id = value.Id,
                Path = value.Path,
                UploadDate = value.UploadDate
            };
        }

        /// <summary>
        /// Copies the same three fields back into a new DataModels.ImageDataModel; the order of
        /// assignment has no effect.
        /// </summary>
        public static DataModels.ImageDataModel ToEntity(this ImageDataModel value)
        {
            if (value == null)
                return null;

            return new DataModels.ImageDataModel
            {
                Id = value.Id,
                UploadDate = value.UploadDate,
                Path = value.Path
            };
        }

        #endregion image data model
    }
}
