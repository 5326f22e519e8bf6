/*
 * Data-contract transfer types for ads, search filters, categories, locations, metro stations and
 * parameter values, each with equality keyed on Id, except ParameterValueInfo, which is keyed on
 * Value. AdSearchFilter.Equals builds on these: it checks each reference-typed criterion through
 * SafeEqual, which defers to that type's own Equals. It compares the Parameters dictionaries as
 * sets of values through ParameterValueInfoComparer, which relies on ParameterValueInfo.Equals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Dorvira.Domain.DTO;

namespace Dorvira.AppServices.Tombstoning.DTO
{
    [DataContract]
    public class Ad : IEquatable<Ad>, IIdentity
    {
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Two ads are equal when their Id strings match ordinally; no other member takes part.
        /// </summary>
        public bool Equals(Ad other)
        {
            return string.Equals(Id, other.Id);
        }

        /// <summary>
        /// Hashes the same Id that Equals compares, so equal ads get equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }

    [DataContract]
    public class AdSearchFilter : IEquatable<AdSearchFilter>, IIdentity
    {
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Подкатегория объявления
        /// </summary>
        [DataMember]
        public Category Subcategory { get; set; }

        /// <summary>
        /// Основная категория объявления
        /// </summary>
        [DataMember]
        public Category Category { get; set; }

        /// <summary>
        /// Местоположение (город) объявления
        /// </summary>
        [DataMember]
        public CityOrRegion Location { get; set; }

        /// <summary>
        /// Регион
        /// </summary>
        [DataMember]
        public CityOrRegion RegionLocation { get; set; }

        /// <summary>
        /// Метро объявления
        /// </summary>
        [DataMember]
        public Metro Metro { get; set; }

        /// <summary>
        /// Владелец объявления (частное/агентство)
        /// </summary>
        [DataMember]
        public string AdOwnership { get; set; }

        /// <summary>
        /// Отображать объявления только с фотографиями
        /// </summary>
        [DataMember]
        public bool? OnlyWithPhoto { get; set; }

        /// <summary>
        /// Порядок сортировки
        /// </summary>
        [DataMember]
        public string SortOrder { get; set; }

        /// <summary>
        /// Параметры объявления
        /// </summary>
        [DataMember]
        public Dictionary<string, ParameterValueInfo> Parameters { get; set; }

        /// <summary>
        /// Флаг, позволяющий осуществить поиск только по заголовкам объявлений
        /// </summary>
        [DataMember]
        public bool? SearchInTitleOnly { get; set; }

        /// <summary>
        /// Поисковый запрос
        /// </summary>
        [DataMember]
        public string Query { get; set; }

        /// <summary>
        /// Минимально возможная цена
        /// </summary>
        [DataMember]
        public string PriceFrom { get; set; }

        /// <summary>
        /// Максимально возможная цена
        /// </summary>
        [DataMember]
        public string PriceTo { get; set; }

        [DataMember]
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// Compares search criteria only: Id, CreateDate, PriceFrom and PriceTo take no part, so
        /// two filters that differ only in those are equal.
        /// </summary>
        public bool Equals(AdSearchFilter other)
        {
            var sub = SafeEqual(Subcategory, other.Subcategory);
            var cat = SafeEqual(Category, other.Category);
            var loc = SafeEqual(Location, other.Location);
            var reg = SafeEqual(RegionLocation, other.RegionLocation);
            var metro = SafeEqual(Metro, other.Metro);
            var own = AdOwnership == other.AdOwnership;
            // Nullable flags use lifted equality: null matches only null, so an unset
            // OnlyWithPhoto differs from false.
            var photo = OnlyWithPhoto == other.OnlyWithPhoto;
            var sort = SortOrder == other.SortOrder;
            // Starts true only when both dictionaries are null; if just one is null it stays
            // false, because the block below runs only when both are present.
            var parameters = Parameters == null && other.Parameters == null;
            if (Parameters != null && other.Parameters != null)
            {
                var comparer = new ParameterValueInfoComparer();
                // Requires the same count and an empty symmetric difference of values under the
                // comparer, which matches on Value alone and ignores keys and Id. Except works as
                // a set operation, so duplicates collapse: values x, x, y against x, y, y give
                // counts 3 and 3 and no difference, so they compare equal.
                parameters = Parameters.Count == other.Parameters.Count &&
                             !(Parameters.Values.Except(other.Parameters.Values, comparer)
                                       .Union(other.Parameters.Values.Except(Parameters.Values, comparer),
                                              comparer).Any());
            }
            var title = SearchInTitleOnly == other.SearchInTitleOnly;
            // A missing query and an empty one count as the same query.
            var query = (Query ?? string.Empty) == (other.Query ?? string.Empty);

            if (sub && cat && loc && reg && metro && own && photo && sort && parameters && title && query)
                return true;

            return false;
        }

        /// <summary>
        /// Null-aware equality: two nulls are equal, one null is not, otherwise the type's own
        /// Equals decides.
        /// </summary>
        private static bool SafeEqual<T>(T obj1, T obj2)
            where T : class, IEquatable<T>
        {
            if (obj1 != null && obj2 != null)
                return obj1.Equals(obj2);
            if (obj1 == null) return obj2 == null;
            return false;
        }
    }

    [DataContract]
    public class Category : IEquatable<Category>
    {
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Имя категории
        /// </summary>
        [DataMember]
        public string Title { get; set; }

        /// <summary>
        /// Id родительской категории
        /// </summary>
        [DataMember]
        public string ParentId { get; set; }

        [DataMember]
        public Category ParentCategory { get; set; }

        [DataMember]
        public CategoryProperties Properties { get; set; }

        /// <summary>
        /// Categories match by Id alone, ignoring Title, parent and Properties, so AdSearchFilter
        /// treats same-Id categories as the same.
        /// </summary>
        public bool Equals(Category other)
        {
            return string.Equals(Id, other.Id);
        }
    }

    [DataContract]
    public class CityOrRegion : IEquatable<CityOrRegion>
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool HasChildren { get; set; }

        [DataMember]
        public bool? HasMetro { get; set; }

        [DataMember]
        public GeoPoint Coordinates { get; set; }

        /// <summary>
        /// Matching uses Id only; Name, flags and Coordinates are ignored.
        /// </summary>
        public bool Equals(CityOrRegion other)
        {
            return string.Equals(Id, other.Id);
        }
    }

    [DataContract]
    public class Metro : IEquatable<Metro>
    {
        /// <summary>
        /// Идентификатор станции метро
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Имя станции метро
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Stations match by Id; Name is ignored.
        /// </summary>
        public bool Equals(Metro other)
        {
            return string.Equals(Id, other.Id);
        }
    }

    [DataContract]
    public class ParameterValueInfo : IEquatable<ParameterValueInfo>
    {
        /// <summary>
        /// Идентификатор параметра
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Идентификатор или текст значения параметра
        /// </summary>
        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Equality rests on Value alone, so two parameters with different Id but the same Value
        /// are equal; the Parameters check in AdSearchFilter depends on this.
        /// </summary>
        public bool Equals(ParameterValueInfo other)
        {
            return string.Equals(Value, other.Value);
        }
    }

    public class ParameterValueInfoComparer : IEqualityComparer<ParameterValueInfo>
    {
        public bool Equals(ParameterValueInfo x, ParameterValueInfo y)
        {
            return x.Equals(y);
        }

        public int GetHashCode(ParameterValueInfo obj)
        {
            // Hashing by Value agrees with Equals, so equal items share a hash, as Except and
            // Union require.
            return obj.Value.GetHashCode();
        }
    }
}
