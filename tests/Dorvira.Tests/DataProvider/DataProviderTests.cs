/*
 * Integration tests of IDorviraDataProvider against the DorviraApi server that the shared fixture
 * starts, so every expected value here is that server's data. All tests share one provider, one
 * server and one LocationController, and the collection keeps them from running at the same time.
 * They cover paged search, ads by ID, categories and their parameters, locations and metro,
 * suggestions, posting an ad, and how error replies and a missing server become exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dorvira.AppServices.Exceptions;
using Dorvira.Core.Exceptions;
using Dorvira.DomainEntities;
using Dorvira.DomainEntities.Parameters;
using Dorvira.DomainLogic;
using Xunit;

namespace Dorvira.Tests.DataProvider
{
    /// <summary>
    /// Joining the collection hands the constructor the single DorviraApiFixture, not a new server
    /// per test.
    /// </summary>
    [Collection("DorviraApi")]
    public class DataProviderTests
    {
        private readonly DorviraApiFixture _api;

        public DataProviderTests(DorviraApiFixture api)
        {
            _api = api;
        }

        private IDorviraDataProvider Provider
        {
            get { return _api.DataProvider; }
        }

        [Fact]
        public async Task FilteredPageThenNextPage()
        {
            var region = (await Provider.GetRegions()).Single(r => r.Id == "50");
            var filter = new AdSearchFilter { Region = region, Query = "квартира", SortOrder = SortOrder.ByPrice };
            var first = await Provider.GetAds(new AdsRequestParametersContainer { Filter = filter, Offset = 0, Limit = 3 });
            // The second page passes back the first page's TimeStamp; with TotalCount 5 and Limit
            // 3 it holds the last 2 ads, and 5 distinct IDs show that the pages do not overlap.
            var next = await Provider.GetAds(new AdsRequestParametersContainer { Filter = filter, Offset = 3, Limit = 3, Timestamp = first.TimeStamp });

            var ads = first.Ads.Concat(next.Ads).ToList();
            Assert.Equal(5, first.TotalCount);
            Assert.Equal(5, ads.Select(a => a.Id).Distinct().Count());
            Assert.All(ads, a => Assert.Contains("квартира", a.Title));
            // Each ad's location has the chosen region 50 as its parent.
            Assert.All(ads, a => Assert.Equal(50, a.Location.ParentId));
            // Prices are parsed to numbers, so the ByPrice order is checked numerically and
            // ascending, not as text.
            var prices = ads.Select(a => long.Parse(a.Price.Value)).ToList();
            Assert.Equal(prices.OrderBy(p => p), prices);
        }

        [Fact]
        public async Task AdsByIdsAndLastAdsOfTheUsersCity()
        {
            var ads = await Provider.GetAds(new[] { "1009", "1000" });
            // Ads come back in the order of the requested IDs, not sorted by ID.
            Assert.Equal(new[] { "1009", "1000" }, ads.Select(a => a.Id));
            Assert.Equal(new[] { AdStatus.Closed, AdStatus.Active }, ads.Select(a => a.Status));

            var region = (await Provider.GetRegions()).Single(r => r.Id == "50");
            // This changes the fixture's shared LocationController, which the provider reads for
            // GetLastAds, and the location stays set for tests that run afterwards.
            _api.LocationController.SetLocation((await Provider.GetCities("50")).Single(c => c.Name == "Химки"), region);
            var last = await Provider.GetLastAds(3, false);
            Assert.Equal(3, last.Count);
            Assert.All(last, a => Assert.Equal("Химки", a.Location.Name));
        }

        [Fact]
        public async Task DetailsComeWithRefsApplied()
        {
            var details = await Provider.GetAdDetails("1000");

            Assert.Equal("Toyota Corolla, 2008", details.Title);
            Assert.Equal("Москва", details.Location.Name);
            Assert.Equal("Охотный ряд", details.Metro.Name);
            Assert.Contains("Toyota", details.Params.Summary);
        }

        [Fact]
        public async Task CategoryTreeAndItsParameters()
        {
            // GetCategories(false) also yields subcategories, each with ParentCategory linked to
            // its parent.
            var flats = (await Provider.GetCategories(false)).Single(c => c.Id == "21");
            Assert.Equal("Недвижимость", flats.ParentCategory.Title);
            Assert.True(flats.Properties.SearchProperties.AllowSearchByMetro.GetDefault().Value);

            var deal = (await Provider.GetAddParameters("21")).First();
            Assert.Equal(CategoryParameterType.Select, deal.Type);
            // The rent value of the first add parameter carries its own nested parameter, term;
            // for category 11 the search parameters after the first are the year range.
            Assert.Equal("term", deal.Values.Single(v => v.Id == "rent").Parameters.Single().Id);
            Assert.Equal(new[] { "year-from", "year-to" }, (await Provider.GetSearchParameters("11")).Skip(1).Select(p => p.Id));
        }

        [Fact]
        public async Task RegionsCitiesAndMetro()
        {
            Assert.Contains(await Provider.GetRegions(), r => r.Name == "Калининградская область" && !r.HasChildren);
            var moscow = (await Provider.GetCities("50")).Single(c => c.Name == "Москва");
            Assert.True(moscow.HasMetro);

            var stations = await Provider.GetMetros(moscow.Id);
            Assert.Equal(4, stations.Count);
            // stations[1] is the second station; its latitude is compared to 3 decimals.
            var station = await Provider.GetMetroInfo(moscow.Id, stations[1].Id);
            Assert.Equal("Арбатская", station.Name);
            Assert.Equal(55.752, station.Coordinates.Lat, 3);
            // 5001 is Moscow's location ID, the same one that Submission posts ads to.
            Assert.Equal("Москва", (await Provider.GetLocationInfo("5001")).Name);
        }

        [Theory]
        [InlineData(55.88, 37.44, "Химки", "Московская область")]
        [InlineData(54.70, 20.50, null, "Калининградская область")]
        public async Task NearestCityWithItsRegion(double latitude, double longitude, string city, string region)
        {
            var pair = await Provider.GetNearestCity(latitude, longitude);

            // The second point lies in Калининградская область, a region with no child locations,
            // so City is null and only the region comes back.
            Assert.Equal(city, pair.City != null ? pair.City.Name : null);
            Assert.Equal(region, pair.Region.Name);
        }

        [Fact]
        public async Task SuggestsTitlesOfTheCategory()
        {
            // A category ID narrows the suggestions: lumia matches in category 3 but not in
            // category 1.
            Assert.Equal(new[] { "1-комнатная квартира", "2-комнатная квартира у метро" }, (await Provider.GetSuggest("кв")).Result);
            Assert.Equal(new[] { "Nokia Lumia 920" }, (await Provider.GetSuggest("lumia", "3")).Result);
            Assert.Empty((await Provider.GetSuggest("lumia", "1")).Result);
        }

        [Fact]
        public async Task NewAdWithAnUploadedImage()
        {
            var imageId = await Provider.UploadImage(new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3 });
            var submission = Submission("secret", "rent", "long", "1");
            submission.PhotoIds = new List<string> { imageId };

            // The new ad is read back by its returned ID, and the uploaded image's ID must appear
            // as the file name in its big image URI.
            var details = await Provider.GetAdDetails((await Provider.CreateNewAd(submission)).Id, false);

            Assert.Equal("Студия у парка", details.Title);
            Assert.Equal("Парк культуры", details.Metro.Name);
            Assert.Equal("руб. в месяц", details.Price.Metric);
            Assert.EndsWith("/" + imageId + ".jpg", details.Images.Single().BigImageUri);
        }

        [Fact]
        public async Task MessageEmailAndCount()
        {
            Assert.True(await Provider.SendMessage("1000", "Олег", "oleg@example.org", "Ещё продаётся?", false));
            Assert.False(await Provider.CheckEmailAvailability("ivan@example.org"));
            Assert.True(await Provider.CheckEmailAvailability("nobody@example.org"));
            await Provider.RecoverPassword("ivan@example.org");
            // Only a lower bound is checked; the server is shared with NewAdWithAnUploadedImage,
            // which creates an ad.
            Assert.True(await Provider.GetAdsCount() >= 36);
        }

        [Fact]
        public async Task ErrorRepliesBecomeTheirExceptions()
        {
            await Assert.ThrowsAsync<NotFoundException>(() => Provider.GetAdDetails("404404"));
            await Assert.ThrowsAsync<NotFoundException>(() => Provider.GetNearestCity(0, 0));
            // With only deal set, the server rejects the ad and names both missing parameters,
            // term then rooms, under the params key.
            var badRequest = await Assert.ThrowsAsync<BadRequestException>(() => Provider.CreateNewAd(Submission("secret", "rent", null, null)));
            Assert.Equal(new[] { "term", "rooms" }, badRequest.Error.Messages["params"].Select(m => m.Key));
            await Assert.ThrowsAsync<ForbidenException>(() => Provider.CreateNewAd(Submission("wrong", "sale", null, "2")));

            IDorviraDataProvider offline;
            // The provider takes its base URL from DORVIRA_URL when it is built, so the
            // process-wide variable is changed only around CreateDataProvider and restored in
            // finally, and providers built later point at the fixture's server again.
            Environment.SetEnvironmentVariable("DORVIRA_URL", "http://127.0.0.1:1/");
            try
            {
                offline = _api.CreateDataProvider();
            }
            finally
            {
                Environment.SetEnvironmentVariable("DORVIRA_URL", _api.Url);
            }

            // Port 1 on loopback is expected to have no server, so the call fails with
            // NoInternetException.
            await Assert.ThrowsAsync<NoInternetException>(() => offline.GetRegions());
        }

        private static NewAdSubmissionInfo Submission(string password, string deal, string term, string rooms)
        {
            var parameters = new Dictionary<string, ParameterValueInfo>();
            // Only non-null values become parameters, so passing null for term or rooms leaves
            // that parameter out of the submission.
            foreach (var pair in new[] { new[] { "deal", deal }, new[] { "term", term }, new[] { "rooms", rooms } }.Where(p => p[1] != null))
            {
                parameters[pair[0]] = new ParameterValueInfo(pair[0], pair[1], pair[1]);
            }

            return new NewAdSubmissionInfo
                {
                    Title = "Студия у парка",
                    Description = "Светлая, с мебелью",
                    Subcategory = new Category { Id = "21" },
                    Location = new CityOrRegion { Id = "5001" },
                    Metro = new Metro { Id = "4" },
                    Price = "30000",
                    Parameters = parameters,
                    PersonalInformation = new AdPersonalInformation { Email = "ivan@example.org", Name = "Иван", Password = password }
                };
        }
    }
}
