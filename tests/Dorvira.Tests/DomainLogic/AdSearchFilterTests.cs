/*
 * Tests which settings make AdSearchFilter.IsFilterSet true on a filter that already has a
 * category and a location.
 */
using Dorvira.DomainEntities;
using Dorvira.DomainEntities.Parameters;
using Xunit;

namespace Dorvira.Tests.DomainLogic
{
    public class AdSearchFilterTests
    {
        [Theory]
        [InlineData("", false)]
        [InlineData("all", false)]
        [InlineData("date", false)]
        [InlineData("query", false)]
        [InlineData("photoOff", false)]
        [InlineData("private", true)]
        [InlineData("price", true)]
        [InlineData("priceTo", true)]
        [InlineData("photo", true)]
        [InlineData("title", true)]
        [InlineData("metro", true)]
        [InlineData("param", true)]
        public void IsFilterSet(string option, bool expected)
        {
            // Category and location alone do not count, nor do all ownership, date order, a text
            // query or photos off; private ads, price order, a price bound, photos only,
            // title-only search, a metro or any parameter do.
            var filter = new AdSearchFilter { Category = new Category { Id = "1" }, Location = new CityOrRegion { Id = "2" } };
            // An empty option matches no case and tests the base filter.
            switch (option)
            {
                case "all": filter.AdOwnership = AdOwnership.All; break;
                case "date": filter.SortOrder = SortOrder.Date; break;
                case "query": filter.Query = "диван"; break;
                case "photoOff": filter.OnlyWithPhoto = false; break;
                case "private": filter.AdOwnership = AdOwnership.Private; break;
                case "price": filter.SortOrder = SortOrder.Price; break;
                case "priceTo": filter.PriceTo = "1000"; break;
                case "photo": filter.OnlyWithPhoto = true; break;
                case "title": filter.SearchInTitleOnly = true; break;
                case "metro": filter.Metro = new Metro { Id = "3" }; break;
                case "param": filter.Parameters["p"] = new ParameterValueInfo("p", "v", "v"); break;
            }

            Assert.Equal(expected, filter.IsFilterSet());
        }
    }
}
