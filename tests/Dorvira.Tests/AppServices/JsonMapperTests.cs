/*
 * Checks JsonMapper.Map on server replies: a flat category list whose parentId fields become
 * object links, a nearest-location reply split into city and region, and replies that come back as
 * null instead of throwing.
 */
using System.Collections.Generic;
using Dorvira.AppServices.Impl;
using Dorvira.DomainEntities;
using Xunit;

namespace Dorvira.Tests.AppServices
{
    public class JsonMapperTests
    {
        [Fact]
        public void Categories_LinkEachChildToItsParent()
        {
            // Children point at the very Category objects of the same list, so Assert.Same passes;
            // the first item has no parentId and keeps a null parent.
            var cats = JsonMapper.Map<List<Category>>(@"[{'id':'1','title':'Транспорт'},
                {'id':'11','parentId':'1','title':'Автомобили'},{'id':'111','parentId':'11','title':'Седаны'}]");

            Assert.Null(cats[0].ParentCategory);
            Assert.Same(cats[0], cats[1].ParentCategory);
            Assert.Same(cats[1], cats[2].ParentCategory);
        }

        [Fact]
        public void NearestLocation_TwoRefsAreCityAndRegion_OneIsRegionOnly()
        {
            // Location 101 has parentId 1 in refs, so it becomes the city and refs entry 1 its
            // region; in the second reply the location is itself the region, so City stays null.
            var pair = JsonMapper.Map<CityRegionPair>(@"{'location':{'id':'101','names':{'1':'Москва'}},
                'refs':{'locations':{'101':{'name':'Москва','parentId':1},'1':{'name':'Московская обл.'}}}}");
            var region = JsonMapper.Map<CityRegionPair>(@"{'location':{'id':'1','names':{'1':'Московская обл.'},'hasChildren':true},
                'refs':{'locations':{'1':{'name':'Московская обл.'}}}}");

            Assert.Equal("Москва", pair.City.Name);
            Assert.Equal("1", pair.Region.Id);
            Assert.Equal("Московская обл.", pair.Region.Name);
            // Expected true even though refs entry 1 carries no hasChildren field.
            Assert.True(pair.Region.HasChildren);
            Assert.Null(region.City);
            Assert.Equal("1", region.Region.Id);
        }

        /// <summary>
        /// Both replies map to null: the first is not JSON, and the second holds a child whose
        /// parentId 1 names no category in the list.
        /// </summary>
        [Theory]
        [InlineData("<html>502 Bad Gateway</html>")]
        [InlineData("[{'id':'11','parentId':'1','title':'Автомобили'}]")]
        public void UnreadableReply_IsNull(string reply)
        {
            Assert.Null(JsonMapper.Map<List<Category>>(reply));
        }
    }
}
