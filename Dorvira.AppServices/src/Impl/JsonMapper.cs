/*
 * Turns a JSON string into a domain entity in two steps: Newtonsoft.Json first deserializes the
 * text into a DTO type, then a conversion function turns that DTO into the requested entity. A
 * static dictionary, built on first use and keyed by the entity type the caller asks for, stores
 * for each supported target the DTO type to deserialize into and the conversion to run. Map<T>
 * looks up typeof(T), deserializes into the stored DTO type and gets the converted result through
 * the non-generic DtoMappingInfo base, which lets entries with different generic arguments share
 * one dictionary. An unsupported target type throws, while any failure during deserialization or
 * conversion yields null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvira.Domain.DTO;
using Dorvira.DomainEntities.AdProperties;
using Dorvira.DomainEntities.Parameters;
using Dorvira.DomainLogic;
using AdsPage = Dorvira.DomainEntities.AdsPage;
using CityOrRegion = Dorvira.DomainEntities.CityOrRegion;
using Error = Dorvira.DomainEntities.Error;
using RecoverPasswordResponse = Dorvira.DomainEntities.RecoverPasswordResponse;

namespace Dorvira.AppServices.Impl
{
    using Newtonsoft.Json;

    /// <summary>
    /// Static-only mapper whose single public entry point is Map&lt;T&gt;; all mapping rules live
    /// in the dictionary returned by CreateMapDictionary.
    /// </summary>
    internal class JsonMapper
    {
        /// <summary>
        /// Backing field for MappingDictionary; it stays null until the first read and then holds
        /// the dictionary built by CreateMapDictionary.
        /// </summary>
        private static Dictionary<Type, DtoMappingInfo> _mappingDictionary;

        /// <summary>
        /// Builds the dictionary on its first read and returns the stored instance on every later
        /// read, so the table is created only once.
        /// </summary>
        private static Dictionary<Type, DtoMappingInfo> MappingDictionary
        {
            get { return _mappingDictionary ?? (_mappingDictionary = CreateMapDictionary()); }
        }

        /// <summary>
        /// Each key is the exact type a caller passes as T to Map, and each value pairs the DTO
        /// type to deserialize (TIn) with a conversion producing TOut. TOut must match the key,
        /// because Map casts the converted object to T. For example, a caller asking for
        /// IDictionary&lt;string, ImagePack&gt; gets a match, but asking for Dictionary&lt;string,
        /// ImagePack&gt; does not and throws NotSupportedException. Error is the one key whose DTO
        /// type, ErrorBase, does not share its name.
        /// </summary>
        private static Dictionary<Type, DtoMappingInfo> CreateMapDictionary()
        {
            // The collection initializer calls Add for each entry, so a repeated key would throw
            // ArgumentException the first time the dictionary is built.
            return new Dictionary<Type, DtoMappingInfo>
                       {
                           {
                               typeof(List<DomainEntities.Category>), new DtoMappingInfo<List
                                                                                           <Domain.DTO.Category>, 
                                                                                           List
                                                                                           <DomainEntities.Category>>
                                                                          {
                                                                              MappingFunc =
                                                                                  obj =>
                                                                                  {
                                                                                      // All DTOs are converted before any parent linking,
                                                                                      // so the parent lookup below searches the converted
                                                                                      // entities in this same list.
                                                                                      var cats = obj.Select(c => c.ToCategory()).ToList();
                                                                                      // Links each category to its parent object, so
                                                                                      // callers can walk up the tree without another
                                                                                      // lookup.
                                                                                      foreach (DomainEntities.Category cat in cats)
                                                                                      {
                                                                                          // A null ParentId marks a top-level category, which
                                                                                          // keeps a null ParentCategory.
                                                                                          if (cat.ParentId != null)
                                                                                          {
                                                                                              // First throws InvalidOperationException when the
                                                                                              // parent id is not in the same list; Map catches
                                                                                              // that and returns null for the whole list. Example:
                                                                                              // categories 1 (no parent) and 5 (ParentId 1) leave
                                                                                              // category 5 pointing at the converted category 1
                                                                                              // object.
                                                                                              cat.ParentCategory = cats.First(c => c.Id == cat.ParentId);
                                                                                          }
                                                                                      }

                                                                                      // Returns the same list whose entries now reference
                                                                                      // one another through ParentCategory.
                                                                                      return cats;
                                                                                  }, 
                                                                          }
                               }, 
                           {
                               typeof(DomainEntities.AdsPage), new DtoMappingInfo<Domain.DTO.AdsPage, 
                                                                  AdsPage>
                                                                   {
                                                                       MappingFunc = obj => obj.ToAdsPage(), 
                                                                   }
                               }, 
                           {
                               typeof(DomainEntities.AdDetails), new DtoMappingInfo<Domain.DTO.AdDetails, 
                                                                     DomainEntities.AdDetails>
                                                                     {
                                                                         MappingFunc = obj => obj.ToAdDetails(), 
                                                                     }
                               }, 
                           {
                               typeof(List<DomainEntities.Metro>), new DtoMappingInfo<List<Domain.DTO.Metro>, 
                                                                       List<DomainEntities.Metro>>
                                                                       {
                                                                           MappingFunc =
                                                                               obj => obj.Select(v => v.ToMetro()).ToList(), 
                                                                       }
                               }, 
                           {
                               typeof(DomainEntities.EmailAvailability), 
                               new DtoMappingInfo<Domain.DTO.EmailAvailability, DomainEntities.EmailAvailability> { MappingFunc = obj => obj.ToEmailAvailability(), }
                               }, 
                           {
                               typeof(NewAdProperties), 
                               new DtoMappingInfo<Domain.DTO.DorviraProperties.NewAdProperties, 
                                    NewAdProperties> { MappingFunc = obj => obj.ToOverride(), }
                               }, 
                           {
                               typeof(List<DomainEntities.CityOrRegion>), new DtoMappingInfo
                                                                              <List<Domain.DTO.CityOrRegion>, 
                                                                              List<DomainEntities.CityOrRegion>>
                                                                              {
                                                                                  MappingFunc =
                                                                                      obj =>
                                                                                      obj.Select(v => v.ToCity()).ToList(), 
                                                                              }
                               }, 
                           {
                               typeof(DomainEntities.Suggest), new DtoMappingInfo<Domain.DTO.Suggest, DomainEntities.Suggest>
                                                                   {
                                                                       MappingFunc = obj => obj.ToSuggest(), 
                                                                   }
                               }, 
                           {
                               typeof(List<DomainEntities.Parameters.CategoryParameter>), new DtoMappingInfo<List<Domain
                                                                                                                    .DTO
                                                                                                                    .Parameters
                                                                                                                    .
                                                                                                                    CategoryParameter>, 
                                                                                              List
                                                                                              <DomainEntities.Parameters
                                                                                                  .CategoryParameter>>
                                                                                              {
                                                                                                  MappingFunc =
                                                                                                      obj =>
                                                                                                      obj.Select(
                                                                                                          v =>
                                                                                                          v.ToCategoryParameter())
                                                                                                         .ToList(), 
                                                                                              }
                               }, 
                           {
                               typeof(DomainEntities.SendMessageResponse), new DtoMappingInfo<Domain.DTO.SendMessageResponse, 
                                                                               DomainEntities.SendMessageResponse>
                                                                               {
                                                                                   MappingFunc =
                                                                                       obj => obj.ToSendMessageResponce(), 
                                                                               }
                               }, 
                           {
                               typeof(DomainEntities.AdsCount), new DtoMappingInfo<Domain.DTO.AdsCount, 
                                                                   DomainEntities.AdsCount>
                                                                   {
                                                                       MappingFunc = obj => obj.ToAdsCount(), 
                                                                   }
                               }, 
                           {
                               typeof(DomainEntities.AdId), new DtoMappingInfo<Domain.DTO.AdId, DomainEntities.AdId>
                                                                {
                                                                    MappingFunc = obj => obj.ToAdId(), 
                                                                }
                               }, 
                           {
                               typeof(Error), new DtoMappingInfo<ErrorBase, Error>
                                                  {
                                                      MappingFunc = obj => obj.ToError(), 
                                                  }
                               }, 
                           {
                               typeof(IDictionary<string, DomainEntities.ImagePack>), new DtoMappingInfo
                                                                                          <IDictionary
                                                                                          <string, 
                                                                                          Domain.DTO.ImagePack>, 
                                                                                          IDictionary
                                                                                          <string, 
                                                                                          DomainEntities.ImagePack>>
                                                                                          {
                                                                                              MappingFunc =
                                                                                                  obj =>
                                                                                                  obj.ToDictionary(
                                                                                                      k => k.Key, 
                                                                                                      v =>
                                                                                                      v.Value.ToImagePack())
                                                                                          }
                               }, 
                           {
                               typeof(DomainEntities.CityRegionPair), new DtoMappingInfo
                                                                          <Domain.DTO.NearestLocation, 
                                                                          DomainEntities.CityRegionPair>
                                                                          {
                                                                              MappingFunc =
                                                                                  dto =>
                                                                                  {
                                                                                      // Starts with an empty pair; which of City and
                                                                                      // Region get filled depends on how many locations
                                                                                      // the DTO refers to.
                                                                                      var pair =
                                                                                          new DomainEntities.
                                                                                              CityRegionPair();

                                                                                      // Exactly two referenced locations are read as a
                                                                                      // city plus the region that contains it. Any other
                                                                                      // count, such as 1 or 3, takes the else branch,
                                                                                      // where the location becomes the region and City
                                                                                      // stays unset.
                                                                                      if (dto.Refs.Locations.Count == 2)
                                                                                      {
                                                                                          // The DTO's main location becomes the city.
                                                                                          pair.City =
                                                                                              dto.Location.ToCity();

                                                                                          // The region is the one reference whose integer key,
                                                                                          // turned into a string, differs from the city's Id.
                                                                                          // Example: keys 12 and 340 with City.Id "340" select
                                                                                          // key 12. If both keys or neither differ, Single
                                                                                          // throws and Map returns null.
                                                                                          KeyValuePair
                                                                                              <int, 
                                                                                              Dorvira.Domain.DTO.LocationRef
                                                                                              > region =
                                                                                                  dto.Refs.Locations.
                                                                                                      Single(
                                                                                                          l =>
                                                                                                          l.Key.
                                                                                                              ToString() !=
                                                                                                          pair.City.Id);
                                                                                          // The region is built from the reference alone: its
                                                                                          // Id is the key as a string, its Name is taken from
                                                                                          // the reference, and HasChildren is fixed to true
                                                                                          // because it contains the city just mapped.
                                                                                          pair.Region =
                                                                                              new DomainEntities.
                                                                                                  CityOrRegion
                                                                                                  {
                                                                                                      Id = region.Key.ToString(), 
                                                                                                      Name = region.Value.Name, HasChildren = true
                                                                                                  };
                                                                                      }
                                                                                      else
                                                                                      {
                                                                                          // With no city/region pair to split, the location is
                                                                                          // stored as the region.
                                                                                          pair.Region =
                                                                                              dto.Location.ToCity();
                                                                                      }

                                                                                      // Returns the pair; in the else case only Region is
                                                                                      // set.
                                                                                      return pair;
                                                                                  }, 
                                                                          }
                               }, 
                           {
                               typeof(DomainEntities.CityOrRegion), new DtoMappingInfo
                                                                        <Domain.DTO.CityOrRegion, 
                                                                        DomainEntities.CityOrRegion>
                                                                        {
                                                                            MappingFunc = obj => obj.ToCity(), 
                                                                        }
                               }, 
                           {
                               typeof(RecoverPasswordResponse), new DtoMappingInfo<Domain.DTO.RecoverPasswordResponse, 
                                                                    RecoverPasswordResponse>
                                                                    {
                                                                        MappingFunc =
                                                                            obj => obj.ToRecoverPasswordResponse(), 
                                                                    }
                               }, 
                           {
                               typeof(DomainEntities.MetroInfo), new DtoMappingInfo<Domain.DTO.MetroInfo, 
                                                                     DomainEntities.MetroInfo>
                                                                     {
                                                                         MappingFunc =
                                                                             obj => obj.ToMetroInfo(), 
                                                                     }
                               }
                       };
        }

        /// <summary>
        /// The class constraint lets failures return null. Flow: check support, look up the entry,
        /// deserialize into its DTO type, then convert and cast to T.
        /// </summary>
        public static T Map<T>(string input) where T: class
         {
            // The support check runs outside the try block, so an unsupported T reaches the caller
            // as NotSupportedException carrying the type name instead of being turned into null.
            if (!MappingDictionary.ContainsKey(typeof(T)))
            {
                throw new NotSupportedException(typeof(T).ToString());
            }

            // Every exception below, whether from malformed JSON, a failing conversion or a cast
            // mismatch, is swallowed and becomes null, so callers cannot tell these causes apart.
            // A JSON literal null deserializes to null and is passed on to the conversion; for the
            // list entries, Select then throws and the result is null.
            try
            {
                // Indexing is safe to repeat here because the ContainsKey check above already ran
                // on the same dictionary.
                var mappingInfo = MappingDictionary[typeof(T)];

                // The non-generic overload takes the DTO type at run time and returns it as
                // object; the generic overload cannot be used because the DTO type is only known
                // from the entry.
                var pre = JsonConvert.DeserializeObject(input, mappingInfo.DtoType);

                // Runs the entry's conversion and casts the result to T; the key-to-TOut match in
                // the table is what keeps this cast from failing.
                return mappingInfo.Cast<T>(pre);
            }
            catch (Exception)
            {
                // Null here means the JSON could not be turned into a T; unsupported types never
                // reach this point.
                return null;
            }
        }

        /// <summary>
        /// Non-generic base that lets one dictionary hold entries with different TIn and TOut. It
        /// exposes only what Map needs: the DTO type to deserialize into and an object-to-object
        /// conversion.
        /// </summary>
        private abstract class DtoMappingInfo
        {
            /// <summary>
            /// Runtime type handed to JsonConvert.DeserializeObject; the subclass returns
            /// typeof(TIn).
            /// </summary>
            public abstract Type DtoType { get; }

            /// <summary>
            /// Type-erased form of the typed conversion, which lets Cast invoke it without knowing
            /// TIn.
            /// </summary>
            protected abstract Func<object, object> CastFunction { get; }

            /// <summary>
            /// Invokes the erased conversion and unboxes or casts its result to TOut; a mismatched
            /// TOut throws InvalidCastException, which Map turns into null.
            /// </summary>
            public TOut Cast<TOut>(object value) 
            {
                return (TOut)CastFunction.Invoke(value);
            }
        }

        /// <summary>
        /// Typed entry used in the table: TIn is the DTO type produced by deserialization and TOut
        /// is the entity returned to Map's caller.
        /// </summary>
        private class DtoMappingInfo<TIn, TOut> : DtoMappingInfo
        {
            /// <summary>
            /// Reports TIn so Map deserializes the JSON straight into the DTO this entry's
            /// conversion expects.
            /// </summary>
            public override Type DtoType
            {
                get { return typeof(TIn); }
            }

            /// <summary>
            /// Adapts MappingFunc to the object-based signature the base class needs.
            /// </summary>
            protected override Func<object, object> CastFunction
            {
                get
                {
                    // Each read builds a new delegate that reads MappingFunc when invoked. The
                    // (TIn) cast throws InvalidCastException if the deserialized object is not a
                    // TIn, while a null argument passes through to MappingFunc unchanged.
                    return arg => MappingFunc((TIn)arg);
                }
            }
 
            /// <summary>
            /// Set in each entry's object initializer inside CreateMapDictionary; the private
            /// getter means only CastFunction reads it.
            /// </summary>
            public Func<TIn, TOut> MappingFunc { private get; set; }
        }
    }
}
