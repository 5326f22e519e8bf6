/*
 * Tests the extension methods that turn Dorvira.Domain.DTO objects, read from JSON, into domain
 * entities: ads pages with refs, ad status names, cities, categories with their properties,
 * category parameters and errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvira.DomainEntities;
using Dorvira.DomainEntities.Parameters;
using Dorvira.DomainLogic;
using Newtonsoft.Json;
using Xunit;
using Dto = Dorvira.Domain.DTO;

namespace Dorvira.Tests.DomainLogic
{
    public class DataExtensionsTests
    {
        /// <summary>
        /// Json.NET's JsonConvert reads the single-quoted JSON used in these tests.
        /// </summary>
        private static T Read<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        [Fact]
        public void AdsPage_ResolvesLocationAndMetroFromRefs()
        {
            var page = Read<Dto.AdsPage>(@"{'count':2,'timeStamp':7,'ads':[
                {'id':'a1','locationId':10,'metroId':3,'images':{'count':1,'mainPack':{'bigImageUri':'https://i/640x480/1.jpg'}}},
                {'id':'a2','locationId':11}],
                'refs':{'locations':{'10':{'name':'Казань'},'11':{'name':'Уфа','parentId':2}},'metro':{'3':{'name':'Кремлёвская'}}}}").ToAdsPage();
            // ApplyRefs fills each ad's Location and Metro from the page's refs by the ad's
            // locationId and metroId.
            page.ApplyRefs();

            Assert.Equal(2, page.TotalCount);
            Assert.Equal(new[] { "a1", "a2" }, page.Select(a => a.Id));
            Assert.Equal("10", page.Ads[0].Location.Id);
            Assert.Equal("Кремлёвская", page.Ads[0].Metro.Name);
            // The 240x180 URI is derived from bigImageUri, with 240x180 in place of 640x480 and
            // http in place of https.
            Assert.Equal("http://i/240x180/1.jpg", page.Ads[0].Images.MainPack.W240H180Image);
            Assert.Equal(2, page.Ads[1].Location.ParentId);
            // a2 has no metroId, so Metro stays null, while its location takes ParentId 2 from
            // refs.
            Assert.Null(page.Ads[1].Metro);
        }

        /// <summary>
        /// Null gives None and an empty string Unknown; names match regardless of case, and blocked
        /// maps to Removing.
        /// </summary>
        [Theory]
        [InlineData(null, AdStatus.None)]
        [InlineData("", AdStatus.Unknown)]
        [InlineData("ACTIVE", AdStatus.Active)]
        [InlineData("blocked", AdStatus.Removing)]
        [InlineData("masttroyRejected", AdStatus.MasttroyRejected)]
        public void Ad_StatusIsParsedByName(string status, AdStatus expected)
        {
            Assert.Equal(expected, new Dto.Ad { Status = status }.ToAd().Status);
        }

        [Fact]
        public void Ad_UnknownStatusName_Throws()
        {
            // A name that matches no status throws rather than giving Unknown.
            Assert.Throws<ArgumentException>(() => new Dto.Ad { Status = "sold" }.ToAd());
        }

        [Fact]
        public void City_TakesNameFromKeyOneAndLatitudeFirst()
        {
            // The name is the one under key 1, not the first listed; a reply without key 1 throws
            // KeyNotFoundException.
            var city = Read<Dto.CityOrRegion>(@"{'id':'5','names':{'2':'Moscow','1':'Москва'},'hasMetro':true,
                'coordinates':{'latitude':55.7,'longitude':37.6}}").ToCity();

            Assert.Equal("Москва", city.Name);
            Assert.Equal(55.7, city.Coordinates.Lat);
            Assert.Equal(37.6, city.Coordinates.Long);
            Assert.Throws<KeyNotFoundException>(() => Read<Dto.CityOrRegion>("{'names':{'2':'Moscow'}}").ToCity());
        }

        [Fact]
        public void Category_MapsTreeAndPropertyCases()
        {
            // Of the two allowSearchByGeo entries, the one without parameterId and valueId is the
            // default and the other applies only to parameter p with value v; allowSearchByMetro
            // is absent, so it has no entry with a true value.
            var cats = Read<List<Dto.Category>>(@"[{'id':'1','title':'Транспорт'},
                {'id':'9','parentId':'1','title':'Авто','properties':{
                    'searchProperties':{'allowSearchByGeo':[{'value':true},{'parameterId':'p','valueId':'v','value':false}]},
                    'addProperties':{'maxNumberOfPhotos':5,'price':[{'value':{'title':'Цена','postfix':'руб.'}}]}}}]")
                .Select(c => c.ToCategory()).ToList();
            var properties = cats[1].Properties;

            Assert.True(cats[0].IsRoot());
            Assert.False(cats[1].IsRoot());
            Assert.True(properties.SearchProperties.AllowSearchByGeo.GetDefault().Value);
            Assert.False(properties.SearchProperties.AllowSearchByGeo.GetForParameterAndValue("p", "v").Value);
            Assert.False(properties.SearchProperties.AllowSearchByMetro.HasAny(x => x.Value));
            // addProperties maps to NewAdProperties, and the default price entry carries its
            // postfix.
            Assert.Equal("руб.", properties.NewAdProperties.Price.GetDefault().Value.Postfix);
            Assert.Equal(5, properties.NewAdProperties.MaxNumberOfPhotos);
        }

        /// <summary>
        /// Both select and List give Select, inputText gives Char and integer Numeric; the
        /// parameter nested under the value is mapped as well, as char.
        /// </summary>
        [Theory]
        [InlineData("select", CategoryParameterType.Select)]
        [InlineData("List", CategoryParameterType.Select)]
        [InlineData("inputText", CategoryParameterType.Char)]
        [InlineData("integer", CategoryParameterType.Numeric)]
        public void CategoryParameter_TypeAndNestedValues(string type, CategoryParameterType expected)
        {
            var parameter = Read<Dto.Parameters.CategoryParameter>(@"{'id':'1','type':'" + type + @"',
                'values':[{'id':'2','parameters':[{'id':'3','type':'char'}]}]}").ToCategoryParameter();

            Assert.Equal(expected, parameter.Type);
            Assert.Equal(CategoryParameterType.Char, parameter.Values.Single().Parameters.Single().Type);
        }

        [Fact]
        public void Error_KeepsPerParameterMessages()
        {
            var error = Read<Dto.ErrorBase>(@"{'error':{'code':'400','message':'Ошибка',
                'messages':{'params':[{'key':'12','message':'Обязательное поле'}]}}}").ToError();
            var empty = Read<Dto.ErrorBase>("{'error':{'code':'500'}}").ToError();

            Assert.Equal("400", error.Code);
            Assert.Equal("12", error.Messages["params"].Single().Key);
            Assert.Equal("Обязательное поле", error.Messages["params"].Single().Message);
            // An error without messages maps to an empty collection, not null.
            Assert.Empty(empty.Messages);
        }
    }
}
