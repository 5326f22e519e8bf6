/*
 * Talks to the ad server over HTTP for categories, locations, metro stations, ads, messages, new
 * ads, image uploads and account checks. Each public method builds a relative path and a string
 * dictionary, then calls Get or Post. MakeUri drops null query values and Post drops null form
 * fields, so an optional input is expressed by leaving it null. Get passes the rest client a cache
 * lifetime: one day for reference data, five minutes for ads, zero for live lookups. Read maps
 * each reply or throws, and ad pages and details get ApplyRefs before they are returned.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Dorvira.AppServices.Controllers;
using Dorvira.AppServices.Exceptions;
using Dorvira.Core.Utils;
using Dorvira.DomainEntities;
using Dorvira.DomainEntities.Parameters;
using Dorvira.DomainLogic;

namespace Dorvira.AppServices.Impl
{
    /// <summary>
    /// The server's HTTP API: one request per method to the base URL (the DORVIRA_URL setting,
    /// else Globals.DORVIRA_URL), each reply mapped by JsonMapper. An error reply throws the
    /// DorviraRequestException for its status (404 is NotFoundException, which callers read as an
    /// empty result); the rest client throws NoInternetException when there is no connection.
    /// </summary>
    public class DorviraWebServiceDataProvider : IDorviraDataProvider
    {
        private static readonly TimeSpan DictionaryLifetime = TimeSpan.FromDays(1);
        private static readonly TimeSpan AdsLifetime = TimeSpan.FromMinutes(5);

        private readonly ILogger _logger;
        private readonly IAsyncRestClient _restClient;
        private readonly ILocationController _locationController;
        private readonly Uri _baseUri;

        public DorviraWebServiceDataProvider(ILoggerFactory loggerFactory, IAsyncRestClient restClient, ILocationController locationController)
        {
            _logger = loggerFactory.GetLogger(typeof(DorviraWebServiceDataProvider));
            _restClient = restClient;
            _locationController = locationController;
            // An unset environment variable gives null, so the ?? falls back to the built-in
            // default.
            var baseUrl = Environment.GetEnvironmentVariable("DORVIRA_URL") ?? Globals.DORVIRA_URL;
            // A trailing slash is needed because relative resolution replaces the last path
            // segment. A base ending in /api combined with "ads" would give /ads, while /api/
            // gives /api/ads.
            _baseUri = new Uri(baseUrl.EndsWith("/") ? baseUrl : baseUrl + "/");
        }

        public Task<List<Category>> GetCategories(bool useCache = true)
        {
            return Get<List<Category>>(MakeUri("categories"), DictionaryLifetime, useCache);
        }

        /// <summary>
        /// The newest ads in the user's city (the whole country when none is chosen).
        /// </summary>
        public async Task<List<Ad>> GetLastAds(int limit = 20, bool useCache = true)
        {
            // A null city Id leaves "location" out of the URI, because MakeUri skips null values.
            var query = new Dictionary<string, string>
                            {
                                { "limit", limit.ToString(CultureInfo.InvariantCulture) },
                                { "location", _locationController.GetUserSelectedCity().Id }
                            };
            var page = await GetPage(query, useCache);
            return page.Ads;
        }

        public Task<AdsPage> GetAds(AdsRequestParametersContainer filter, bool useCache = true)
        {
            // A null offset, limit or timestamp formats to null and is dropped from the query.
            var query = new Dictionary<string, string>
                            {
                                { "offset", Format(filter.Offset) },
                                { "limit", Format(filter.Limit) },
                                { "timestamp", Format(filter.Timestamp) }
                            };
            if (filter.GeoBounds != null)
            {
                // The corners use round-trip invariant formatting, so coordinates always carry a
                // dot as the decimal separator whatever the phone's culture.
                query["nwLat"] = Format(filter.GeoBounds.NortWest.Lat);
                query["nwLong"] = Format(filter.GeoBounds.NortWest.Long);
                query["seLat"] = Format(filter.GeoBounds.SouthEast.Lat);
                query["seLong"] = Format(filter.GeoBounds.SouthEast.Long);
            }

            var adFilter = filter.Filter;
            if (adFilter != null)
            {
                string locationId;
                // A location is sent only when the controller yields an id from the region and
                // location. Otherwise the key is absent.
                if (_locationController.GetMostDetailedId(adFilter.Region, adFilter.Location, out locationId))
                {
                    query["location"] = locationId;
                }

                query["category"] = adFilter.GetFinalCategoryId();
                // Unused options are set to null, which MakeUri omits. Any ownership other than
                // Private or Company sends no owner, and photo and titleOnly are sent only when
                // true, not when false or null.
                query["metro"] = adFilter.Metro != null ? adFilter.Metro.Id : null;
                query["owner"] = adFilter.AdOwnership == AdOwnership.Private ? "private" : adFilter.AdOwnership == AdOwnership.Company ? "company" : null;
                query["photo"] = adFilter.OnlyWithPhoto == true ? "1" : null;
                query["sort"] = adFilter.SortOrder == SortOrder.ByPrice ? "price" : null;
                query["titleOnly"] = adFilter.SearchInTitleOnly == true ? "1" : null;
                query["q"] = adFilter.Query;
                query["priceFrom"] = adFilter.PriceFrom;
                query["priceTo"] = adFilter.PriceTo;
                if (adFilter.Parameters != null)
                {
                    foreach (var parameter in adFilter.Parameters)
                    {
                        // Each parameter becomes its own "params[key]" field, holding either a
                        // value id or free text.
                        query["params[" + parameter.Key + "]"] = parameter.Value.ParameterValueIdOrText;
                    }
                }
            }

            // Unlike GetLastAds and the id-based GetAds, this returns the whole page rather than
            // only its Ads.
            return GetPage(query, useCache);
        }

        public async Task<int> GetAdsCount()
        {
            // A zero cache lifetime, like the other live lookups.
            var count = await Get<AdsCount>(MakeUri("ads/count"), TimeSpan.Zero);
            return count.Count;
        }

        public async Task<AdDetails> GetAdDetails(string id, bool useCache = true)
        {
            // The id is escaped so that characters such as / or ? stay inside one path segment.
            var details = await Get<AdDetails>(MakeUri("ads/" + Uri.EscapeDataString(id)), AdsLifetime, useCache);
            // ApplyRefs runs only on a non-null result.
            if (details != null)
            {
                details.ApplyRefs();
            }

            return details;
        }

        public Task<List<CategoryParameter>> GetSearchParameters(string categoryId)
        {
            return Get<List<CategoryParameter>>(MakeUri("categories/" + Uri.EscapeDataString(categoryId) + "/search-parameters"), DictionaryLifetime);
        }

        public Task<List<CityOrRegion>> GetRegions()
        {
            return Get<List<CityOrRegion>>(MakeUri("locations"), DictionaryLifetime);
        }

        public Task<List<CityOrRegion>> GetCities(string id)
        {
            return Get<List<CityOrRegion>>(MakeUri("locations/" + Uri.EscapeDataString(id) + "/cities"), DictionaryLifetime);
        }

        public Task<Suggest> GetSuggest(string query, string categoryId = null)
        {
            // A null categoryId is left out of the query.
            var parameters = new Dictionary<string, string> { { "q", query }, { "category", categoryId } };
            return Get<Suggest>(MakeUri("suggest", parameters), TimeSpan.Zero);
        }

        public async Task<bool> SendMessage(string adId, string name, string from, string message, bool sendMeCopy)
        {
            // Post drops a null name, from or message before sending. copy is always sent, as "1"
            // or "0".
            var form = new Dictionary<string, string>
                           {
                               { "name", name },
                               { "from", from },
                               { "message", message },
                               { "copy", sendMeCopy ? "1" : "0" }
                           };
            var response = await Post<SendMessageResponse>(MakeUri("ads/" + Uri.EscapeDataString(adId) + "/messages"), form);
            return response.Success;
        }

        /// <summary>
        /// The ads of any status, in one page as long as the list of ids.
        /// </summary>
        public async Task<List<Ad>> GetAds(IEnumerable<string> adIds, bool useCache = true)
        {
            // The sequence is materialised once, so the join and the count come from the same
            // list. Ids a, b and c give ids "a,b,c" and limit 3; no ids give an empty ids value
            // and limit 1.
            var ids = adIds.ToList();
            var query = new Dictionary<string, string>
                            {
                                { "ids", string.Join(",", ids) },
                                { "limit", Math.Max(ids.Count, 1).ToString(CultureInfo.InvariantCulture) }
                            };
            var page = await GetPage(query, useCache);
            return page.Ads;
        }

        public Task<List<Metro>> GetMetros(string locationId)
        {
            return Get<List<Metro>>(MakeUri("locations/" + Uri.EscapeDataString(locationId) + "/metro"), DictionaryLifetime);
        }

        public Task<List<CategoryParameter>> GetAddParameters(string categoryId)
        {
            return Get<List<CategoryParameter>>(MakeUri("categories/" + Uri.EscapeDataString(categoryId) + "/add-parameters"), DictionaryLifetime);
        }

        public Task<CityRegionPair> GetNearestCity(double latitude, double longitude)
        {
            // For example, 55.75 and 37.62 are sent as "55.75" and "37.62" in any culture.
            var query = new Dictionary<string, string> { { "lat", Format(latitude) }, { "long", Format(longitude) } };
            return Get<CityRegionPair>(MakeUri("locations/nearest", query), TimeSpan.Zero);
        }

        public Task<CityOrRegion> GetLocationInfo(string locationId)
        {
            return Get<CityOrRegion>(MakeUri("locations/" + Uri.EscapeDataString(locationId)), DictionaryLifetime);
        }

        /// <summary>
        /// Sent as a form; the parameters as "params[id]" fields, the uploaded photos as one
        /// comma-separated "photos" field.
        /// </summary>
        public Task<AdId> CreateNewAd(NewAdSubmissionInfo submissionData)
        {
            var personal = submissionData.PersonalInformation;
            // A missing PersonalInformation, subcategory, location, metro or photo list leaves
            // those fields null, and Post drops them.
            var form = new Dictionary<string, string>
                           {
                               { "title", submissionData.Title },
                               { "description", submissionData.Description },
                               { "category", submissionData.Subcategory != null ? submissionData.Subcategory.Id : null },
                               { "location", submissionData.Location != null ? submissionData.Location.Id : null },
                               { "metro", submissionData.Metro != null ? submissionData.Metro.Id : null },
                               { "price", submissionData.Price },
                               { "phone", submissionData.PhoneNumber },
                               { "hideEmail", submissionData.HideEmail ? "1" : "0" },
                               { "email", personal != null ? personal.Email : null },
                               { "name", personal != null ? personal.Name : null },
                               { "password", personal != null ? personal.Password : null },
                               { "photos", submissionData.PhotoIds != null ? string.Join(",", submissionData.PhotoIds) : null }
                           };
            if (submissionData.Parameters != null)
            {
                foreach (var parameter in submissionData.Parameters)
                {
                    form["params[" + parameter.Key + "]"] = parameter.Value.ParameterValueIdOrText;
                }
            }

            return Post<AdId>(MakeUri("ads"), form);
        }

        public Task<MetroInfo> GetMetroInfo(string locationId, string metroId)
        {
            return Get<MetroInfo>(MakeUri("locations/" + Uri.EscapeDataString(locationId) + "/metro/" + Uri.EscapeDataString(metroId)), DictionaryLifetime);
        }

        /// <summary>
        /// Returns the id of the uploaded image; a reply without one throws
        /// InvalidOperationException.
        /// </summary>
        public async Task<string> UploadImage(byte[] image)
        {
            // The same URI is used for the upload and for error logging in Read.
            var uri = MakeUri("images");
            var images = Read<IDictionary<string, ImagePack>>(uri, await _restClient.UploadImage(uri, image));
            // The reply maps to a dictionary keyed by image id, and the first key is returned.
            return images.Keys.First();
        }

        public async Task<bool> CheckEmailAvailability(string email)
        {
            var query = new Dictionary<string, string> { { "email", email } };
            var availability = await Get<EmailAvailability>(MakeUri("users/email-availability", query), TimeSpan.Zero);
            return availability.IsAvailable;
        }

        public Task RecoverPassword(string email)
        {
            // The mapped reply is discarded. Only an error reply, which Read turns into an
            // exception, reaches the caller.
            return Post<RecoverPasswordResponse>(MakeUri("users/password-recovery"), new Dictionary<string, string> { { "email", email } });
        }

        /// <summary>
        /// Shared by every ad-list call: all of them query "ads" with AdsLifetime and fix the
        /// page's references before returning it.
        /// </summary>
        private async Task<AdsPage> GetPage(IDictionary<string, string> query, bool useCache)
        {
            var page = await Get<AdsPage>(MakeUri("ads", query), AdsLifetime, useCache);
            if (page != null)
            {
                page.ApplyRefs();
            }

            return page;
        }

        private async Task<T> Get<T>(Uri uri, TimeSpan cacheLifetime, bool useCache = true) where T : class
        {
            return Read<T>(uri, await _restClient.Get(uri, cacheLifetime, useCache));
        }

        private async Task<T> Post<T>(Uri uri, IDictionary<string, string> form) where T : class
        {
            // Null values are removed here, so callers can put optional fields into the form
            // unconditionally.
            var fields = form.Where(f => f.Value != null).ToDictionary(f => f.Key, f => f.Value);
            return Read<T>(uri, await _restClient.Post(uri, fields));
        }

        /// <summary>
        /// Maps a successful reply; an error reply throws the exception for its status, carrying
        /// the error body.
        /// </summary>
        private T Read<T>(Uri uri, RestResult result) where T : class
        {
            if (result.IsSuccessful)
            {
                return JsonMapper.Map<T>(result.Content);
            }

            // The error body is mapped before the status is checked, so every thrown exception
            // carries it.
            var error = JsonMapper.Map<Error>(result.Content);
            DorviraRequestException exception;
            // Four statuses get their own subclasses. Any other status, for example 409, gives the
            // base DorviraRequestException holding that status code.
            switch (result.StatusCode)
            {
                case HttpStatusCode.BadRequest:
                    exception = new BadRequestException(error);
                    break;
                case HttpStatusCode.Forbidden:
                    exception = new ForbidenException(error);
                    break;
                case HttpStatusCode.NotFound:
                    exception = new NotFoundException(error);
                    break;
                case HttpStatusCode.InternalServerError:
                    exception = new InternalServerException(error);
                    break;
                default:
                    exception = new DorviraRequestException(result.StatusCode, error);
                    break;
            }

            // Logged with the numeric status followed by the request URI, then thrown.
            _logger.Error((int)result.StatusCode + " " + uri, exception);
            throw exception;
        }

        /// <summary>
        /// Null query values are left out; the rest are percent-encoded.
        /// </summary>
        private Uri MakeUri(string path, IEnumerable<KeyValuePair<string, string>> query = null)
        {
            // The path has no leading slash, so it resolves under _baseUri's path rather than at
            // the host root.
            var builder = new StringBuilder(path);
            var separator = '?';
            // The first kept pair gets ? and the rest get &. A query whose values are all null
            // gives the bare path. For "suggest" with q "a b" and no category, only q is written,
            // escaped as "a%20b" before ToUpperUrlEncodedChars.
            foreach (var pair in (query ?? new Dictionary<string, string>()).Where(p => p.Value != null))
            {
                builder.Append(separator).Append(Uri.EscapeDataString(pair.Key)).Append('=').Append(Uri.EscapeDataString(pair.Value).ToUpperUrlEncodedChars());
                separator = '&';
            }

            return new Uri(_baseUri, builder.ToString());
        }

        private static string Format(double value)
        {
            // The "R" format produces a round-trip string, so parsing it gives back the exact
            // double.
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        private static string Format(int? value)
        {
            // A null value returns null, and that key is then omitted from the query.
            return value.HasValue ? value.Value.ToString(CultureInfo.InvariantCulture) : null;
        }
    }
}
