/*
 * Converts the service DTOs in Dorvira.Domain.DTO into matching domain entities, one extension
 * method per type. Every To converter returns null for a null input, and since extension methods
 * run on a null receiver, calls like value.Location.ToLocation() pass a missing child through as
 * null instead of throwing. Larger converters build their result by calling smaller ones, so a
 * page of ads fans out into ads, images, prices, locations and lookup refs. Converting lookup refs
 * also writes each dictionary key into its DTO value's Id before conversion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvira.DomainEntities;
using Dorvira.DomainEntities.Parameters;
using Dorvira.DomainEntities.AdProperties;

namespace Dorvira.DomainLogic
{
    public static class DataExtensions
    {
        #region Parameters

        /// <summary>
        /// Type is parsed into CategoryParameterType ignoring case, so any casing of a member name
        /// matches; Enum.Parse throws if the text names no member or is null. A null Values becomes
        /// an empty list. Each value goes through ToCategoryParameterValue, which calls back here
        /// for nested parameters, so the whole parameter tree is rebuilt recursively.
        /// </summary>
        public static CategoryParameter ToCategoryParameter(this Dorvira.Domain.DTO.Parameters.CategoryParameter value)
        {
            if (value == null) return null;

            return new CategoryParameter
            {
                Id = value.Id,
                IsRequired = value.IsRequired,
                Title = value.Title,
                Type = (CategoryParameterType)Enum.Parse(typeof(CategoryParameterType), value.Type, ignoreCase: true),
                Values = value.Values != null ? value.Values.Select(v => v.ToCategoryParameterValue()).ToList() : new List<CategoryParameterValue>()
            };
        }

        #endregion

        #region MyDorvira

        /// <summary>
        /// Only the availability flag is carried over.
        /// </summary>
        public static EmailAvailability ToEmailAvailability(this Dorvira.Domain.DTO.EmailAvailability value)
        {
            if (value == null) return null;

            return new EmailAvailability
            {
                IsAvailable = value.IsAvailable
            };
        }

        public static RecoverPasswordResponse ToRecoverPasswordResponse(this Dorvira.Domain.DTO.RecoverPasswordResponse value)
        {
            if (value == null) return null;

            return new RecoverPasswordResponse()
            {
                Success = value.Success
            };
        }

        #endregion

        #region Categories

        /// <summary>
        /// With nested Parameters, each one goes through ToCategoryParameter, continuing the
        /// recursion. Without them, only Id and Title are set and Parameters is left unassigned.
        /// ToCategoryParameter handles a missing Values differently, substituting an empty list.
        /// </summary>
        public static CategoryParameterValue ToCategoryParameterValue(this Dorvira.Domain.DTO.Parameters.CategoryParameterValue value)
        {
            if (value == null) return null;

            if (value.Parameters == null)
            {
                return new CategoryParameterValue { Title = value.Title, Id = value.Id };
            }
            else
            {
                return new CategoryParameterValue
                {
                    Id = value.Id,
                    Title = value.Title,
                    Parameters = value.Parameters.Select(v => v.ToCategoryParameter()).ToList()

                };
            }
        }

        #endregion

        #region Stats

        public static AdViewsInfo ToAdViewsInfo(this Dorvira.Domain.DTO.AdViewsInfo value)
        {
            if (value == null) return null;

            return new AdViewsInfo
            {
                Today = value.Today,
                Total = value.Total
            };
        }

        /// <summary>
        /// Only the view counts are carried over. A null Views becomes null through ToAdViewsInfo.
        /// </summary>
        public static AdStats ToAdStats(this Dorvira.Domain.DTO.AdStats value)
        {
            if (value == null) return null;

            return new AdStats
            {
                Views = value.Views.ToAdViewsInfo()
            };
        }

        #endregion

        #region Common

        public static Seller ToSeller(this Dorvira.Domain.DTO.Seller value)
        {
            if (value == null) return null;

            return new Seller
            {
                Name = value.Name,
                Postfix = value.Postfix,
                Title = value.Title,
                Id = value.Id
            };
        }

        /// <summary>
        /// Arguments go to the GeoPoint constructor in latitude, longitude order.
        /// </summary>
        public static GeoPoint ToGeoPoint(this Dorvira.Domain.DTO.GeoPoint value)
        {
            if (value == null)
                return null;

            return new GeoPoint(value.Latitude, value.Longitude);
        }

        #endregion

        #region Ads

        /// <summary>
        /// Builds the full ad card from child converters that each return null for a missing part.
        /// Images is the exception: it becomes an empty list when absent, so it can be enumerated
        /// directly. Stats is flattened, and the result holds only the converted Stats.Views.
        /// </summary>
        public static AdDetails ToAdDetails(this Dorvira.Domain.DTO.AdDetails value)
        {
            if (value == null) return null;

            return new AdDetails
            {
                Id = value.Id,
                CategoryId = value.CategoryId,
                Phone = value.Phone,
                PhoneOnly = value.PhoneOnly,
                Coordinates = value.Coordinates.ToGeoPoint(),
                CreateDate = value.CreateDate,
                Description = value.Description,
                Images = value.Images != null ? value.Images.Select(i => i.ToImagePack()).ToList() : new List<ImagePack>(),
                Location = value.Location.ToLocation(),
                LocationId = value.LocationId,
                Address = value.Address,
                Metro = value.Metro.ToMetro(),
                MetroId = value.MetroId,
                Params = value.Params.ToParametersInfo(),
                Price = value.Price.ToPrice(),
                Title = value.Title,
                IsTitleGenerated = value.IsTitleGenerated,
                Refs = value.Refs.ToLookupRefs(),
                Seller = value.Seller.ToSeller(),
                Stats = value.Stats.Views.ToAdViewsInfo()
            };
        }

        /// <summary>
        /// Keeps only the big image URI.
        /// </summary>
        public static ImagePack ToImagePack(this Dorvira.Domain.DTO.ImagePack value)
        {
            if (value == null) return null;
            return new ImagePack(value.BigImageUri);
        }

        /// <summary>
        /// Only the image count and the main pack are carried over.
        /// </summary>
        public static AdImageCollection ToAdImageCollection(this Dorvira.Domain.DTO.AdImageCollection value)
        {
            if (value == null) return null;

            return new AdImageCollection
            {
                Count = value.Count,
                MainPack = value.MainPack.ToImagePack(),
            };
        }


        public static Price ToPrice(this Dorvira.Domain.DTO.Price value)
        {
            if (value == null) return null;

            return new Price()
            {
                Metric = value.Metric,
                Title = value.Title,
                Value = value.Value
            };
        }

        #endregion

        #region AdProperties

        /// <summary>
        /// Copies only the title and postfix of the price options.
        /// </summary>
        public static PriceOverride ToPriceOverride(this Dorvira.Domain.DTO.DorviraProperties.PriceOptions value)
        {
            if (value == null) return null;

            return new PriceOverride()
            {
                Title = value.Title,
                Postfix = value.Postfix,
            };
        }

        /// <summary>
        /// IsTitleEditable and MaxNumberOfPhotos are copied. Price becomes a
        /// PropertyCaseContainerCollection built from the DTO's Price cases. It is typed by the DTO
        /// container of PriceOptions, not by the domain PriceOverride.
        /// </summary>
        public static NewAdProperties ToOverride(this Dorvira.Domain.DTO.DorviraProperties.NewAdProperties value)
        {
            if (value == null) return null;

            return new NewAdProperties
            {
                IsTitleEditable = value.IsTitleEditable,
                MaxNumberOfPhotos = value.MaxNumberOfPhotos,
                Price = new PropertyCaseContainerCollection<Dorvira.Domain.DTO.DorviraProperties.PropertyCaseContainer<Dorvira.Domain.DTO.DorviraProperties.PriceOptions>>(value.Price)
            };
        }

        #endregion

        #region Parameters

        /// <summary>
        /// Summary is copied as is, and each Map entry goes through ToParameterValueInfo.
        /// </summary>
        public static ParametersInfo ToParametersInfo(this Dorvira.Domain.DTO.ParametersInfo value)
        {
            if (value == null) return null;

            return new ParametersInfo
            {
                Summary = value.Summary,
                Map = value.Map.Select(m => m.ToParameterValueInfo()).ToList()
            };
        }

        /// <summary>
        /// The single DTO Value fills both ParameterValueIdOrText and Description. For example, a
        /// Value of "15" leaves both fields reading "15".
        /// </summary>
        public static ParameterValueInfo ToParameterValueInfo(this Dorvira.Domain.DTO.ParameterValueInfo value)
        {
            if (value == null) return null;

            return new ParameterValueInfo
            {
                ParameterId = value.Id,
                ParameterValueIdOrText = value.Value,
                Description = value.Value
            };
        }



        #endregion

        #region Refs

        public static LocationRef ToLocation(this Dorvira.Domain.DTO.LocationRef value)
        {
            if (value == null) return null;

            return new LocationRef
            {
                Id = value.Id,
                Name = value.Name,
                ParentId = value.ParentId
            };
        }

        public static Metro ToMetro(this Dorvira.Domain.DTO.Metro value)
        {
            if (value == null) return null;

            return new Metro
            {
                Id = value.Id,
                Name = value.Name
            };
        }

        /// <summary>
        /// Each of the three id-keyed dictionaries first passes through CopyIdsToValue, which
        /// writes the key into the DTO's Id. An entry keyed 42 therefore yields a converted item
        /// whose Id is "42". ToDictionary keeps the original keys and throws ArgumentException if a
        /// key appears twice.
        /// </summary>
        public static LookupRefs ToLookupRefs(this Dorvira.Domain.DTO.LookupRefs value)
        {
            if (value == null) return null;

            return new LookupRefs
            {
                Categories = value.Categories.CopyIdsToValue().ToDictionary(k => k.Key, v => v.Value.ToCategory()),
                Locations = value.Locations.CopyIdsToValue().ToDictionary(k => k.Key, v => v.Value.ToLocation()),
                Metro = value.Metro.CopyIdsToValue().ToDictionary(k => k.Key, v => v.Value.ToMetro())
            };
        }

        /// <summary>
        /// Properties go through ToCategoryProperties, which in turn reaches ToSearchProperties and
        /// ToOverride.
        /// </summary>
        public static Category ToCategory(this Dorvira.Domain.DTO.Category value)
        {
            if (value == null) return null;

            return new Category
            {
                Id = value.Id,
                ParentId = value.ParentId,
                Title = value.Title,
                Properties = value.Properties.ToCategoryProperties()
            };
        }

        /// <summary>
        /// The DTO's AddProperties maps to the entity's NewAdProperties.
        /// </summary>
        public static CategoryProperties ToCategoryProperties(this Dorvira.Domain.DTO.CategoryProperties value)
        {
            if (value == null) return null;

            return new CategoryProperties()
            {
                SearchProperties = value.SearchProperties.ToSearchProperties(),
                NewAdProperties = value.AddProperties.ToOverride()
            };
        }

        /// <summary>
        /// AllowSearchByPrice is copied directly. The geo and metro flags become per-case
        /// collections built from the DTO's PropertyCaseContainer&lt;bool&gt; cases.
        /// </summary>
        public static SearchProperties ToSearchProperties(this Dorvira.Domain.DTO.DorviraProperties.SearchProperties value)
        {
            if (value == null) return null;

            return new SearchProperties()
            {
                AllowSearchByPrice = value.AllowSearchByPrice,
                AllowSearchByGeo = new PropertyCaseContainerCollection<Dorvira.Domain.DTO.DorviraProperties.PropertyCaseContainer<bool>>(value.AllowSearchByGeo),
                AllowSearchByMetro = new PropertyCaseContainerCollection<Dorvira.Domain.DTO.DorviraProperties.PropertyCaseContainer<bool>>(value.AllowSearchByMetro)
            };
        }

        #endregion

        #region AdsPage

        /// <summary>
        /// Builds one entry of an ads page field by field. Unlike ToAdDetails, it keeps an image
        /// summary and Services, and it has no seller, parameters or refs.
        /// </summary>
        public static Ad ToAd(this Dorvira.Domain.DTO.Ad value)
        {
            if (value == null) return null;

            Ad result = new Ad();
            result.CreateDate = value.CreateDate;
            result.Id = value.Id;
            result.Images = value.Images.ToAdImageCollection();
            result.Location = value.Location.ToLocation();
            result.Address = value.Address;
            result.LocationId = value.LocationId;
            result.Metro = value.Metro.ToMetro();
            result.MetroId = value.MetroId;
            result.Price = value.Price.ToPrice();
            result.Services = value.Services;
            result.Title = value.Title;
            result.Coordinates = value.Coordinates.ToGeoPoint();

            // A null or empty Status maps to AdStatus.Unknown. Otherwise the text is parsed
            // ignoring case, so "UNKNOWN" also gives Unknown. Enum.Parse accepts numeric text as
            // the underlying value and throws on text that names no member.
            if (!string.IsNullOrEmpty(value.Status))
            {
                result.Status = (AdStatus)Enum.Parse(typeof(AdStatus), value.Status, ignoreCase: true);
            }
            else
            {
                result.Status = AdStatus.Unknown;
            }

            return result;
        }

        /// <summary>
        /// The DTO's Count becomes TotalCount, each ad goes through ToAd, and the shared refs go
        /// through ToLookupRefs.
        /// </summary>
        public static AdsPage ToAdsPage(this Dorvira.Domain.DTO.AdsPage value)
        {
            if (value == null) return null;

            AdsPage result = new AdsPage();

            result.TotalCount = value.Count;
            result.Refs = value.Refs.ToLookupRefs();
            result.TimeStamp = value.TimeStamp;
            result.Ads = value.Ads.Select(v => v.ToAd()).ToList();

            return result;
        }

        #endregion

        #region AdsCount

        public static AdsCount ToAdsCount(this Dorvira.Domain.DTO.AdsCount value)
        {
            if (value == null) return null;

            return new AdsCount
            {
                Count = value.Count
            };
        }

        #endregion

        #region AdId

        public static AdId ToAdId(this Dorvira.Domain.DTO.AdId value)
        {
            if (value == null) return null;

            return new AdId
            {
                Id = value.Id
            };
        }

        #endregion

        #region CityOrRegion

        /// <summary>
        /// Name comes only from the Names entry under key "1", and every other entry is dropped.
        /// </summary>
        public static CityOrRegion ToCity(this Dorvira.Domain.DTO.CityOrRegion value)
        {
            if (value == null) return null;

            return new CityOrRegion()
            {
                Id = value.Id,
                Name = value.Names["1"],
                HasChildren = value.HasChildren,
                HasMetro = value.HasMetro,
                Coordinates = value.Coordinates.ToGeoPoint()
            };
        }

        #endregion

        #region SendMessage

        public static SendMessageResponse ToSendMessageResponce(this Dorvira.Domain.DTO.SendMessageResponse value)
        {
            if (value == null) return null;

            return new SendMessageResponse()
            {
                Success = value.Success
            };
        }

        #endregion

        #region ErrorBase

        /// <summary>
        /// The nested Error object of the DTO is unwrapped into a flat Error. A null Messages map
        /// becomes an empty dictionary; otherwise each keyed collection goes through
        /// ToErrorMessageCollection.
        /// </summary>
        public static Error ToError(this Dorvira.Domain.DTO.ErrorBase value)
        {
            if (value == null) return null;


            return new Error
            {
                Code = value.Error.Code,
                Message = value.Error.Message,
                Messages = value.Error.Messages != null ? value.Error.Messages.ToDictionary(k => k.Key, v => v.Value.ToErrorMessageCollection()) : new Dictionary<string, ErrorMessageCollection>()
            };
        }

        /// <summary>
        /// The DTO collection is itself enumerable. Each message goes through ToErrorMessage, and
        /// the lazy Select sequence is handed to the collection constructor.
        /// </summary>
        public static ErrorMessageCollection ToErrorMessageCollection(this Dorvira.Domain.DTO.ErrorMessageCollection value)
        {
            if (value == null) return null;

            return new ErrorMessageCollection(value.Select(x => x.ToErrorMessage()));
        }

        public static ErrorMessage ToErrorMessage(this Dorvira.Domain.DTO.ErrorMessage value)
        {
            if (value == null) return null;

            return new ErrorMessage
            {
                Key = value.Key,
                Message = value.Message,
            };
        }

        #endregion

        #region Suggests

        public static Suggest ToSuggest(this Dorvira.Domain.DTO.Suggest value)
        {
            if (value == null) return null;

            return new Suggest()
            {
                Query = value.Query,
                Result = value.Result
            };
        }

        #endregion

        #region Metro

        /// <summary>
        /// A missing Coordinates stays null through ToGeoPoint.
        /// </summary>
        public static MetroInfo ToMetroInfo(this Dorvira.Domain.DTO.MetroInfo value)
        {
            if (value == null) return null;

            return new MetroInfo
            {
                Id = value.Id,
                Name = value.Name,
                Coordinates = value.Coordinates.ToGeoPoint()
            };
        }

        #endregion

        #region Helper

        /// <summary>
        /// Before yielding each pair unchanged, this sets the value's Id to Convert.ToString of the
        /// key, so key 7 gives Id "7". For class values the source object itself keeps the new Id,
        /// and the yielded pair sees it too. As an iterator it does nothing until enumerated; in
        /// ToLookupRefs, ToDictionary drives it.
        /// </summary>
        public static IEnumerable<KeyValuePair<TKey, TValue>> CopyIdsToValue<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> src)
            where TValue : Dorvira.Domain.DTO.IIdentity
        {
            foreach (var kvp in src)
            {
                var item = kvp.Value;
                item.Id = Convert.ToString(kvp.Key);
                yield return kvp;
            }
        }

        #endregion
    }
}
