/*
 * Sends GET, form, JSON and multipart image requests through one RestSharp client and turns each
 * reply into a RestResult. Every request goes through Execute, which throws on a timeout or on a
 * reply with no HTTP status and otherwise returns the response, error statuses included. Only Get
 * uses the ICacheProvider: it returns a fresh cached body without a request, revalidates an
 * expired one with If-None-Match, and stores each successful reply for the given lifetime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Dorvira.Core.CacheData;
using Dorvira.Core.Exceptions;
using RestSharp;

namespace Dorvira.Core.Utils.Impl
{
    /// <summary>
    /// IAsyncRestClient over RestSharp, with GET replies kept in the ICacheProvider.
    /// </summary>
    public class RestSharpClient : IAsyncRestClient
    {
        private readonly ICacheProvider _cacheProvider;
        private readonly ILogger _logger;
        private readonly RestClient _client = new RestClient();

        public RestSharpClient(ICacheProvider cacheProvider, ILoggerFactory loggerFactory)
        {
            _cacheProvider = cacheProvider;
            _logger = loggerFactory.GetLogger(typeof(RestSharpClient));
        }

        public async Task<RestResult> Get(Uri uri, TimeSpan cacheLifetime, bool useCache = true)
        {
            // A zero or negative lifetime means no cache read and no store.
            var cacheable = cacheLifetime > TimeSpan.Zero;
            // When useCache is false the cache is not read, but a successful reply is still
            // stored.
            CacheEntityBase cached = cacheable && useCache ? _cacheProvider.Get(uri) : null;
            // The data of an entry may be lost with its file; such an entry counts as a miss.
            var cachedData = cached == null ? null : cached.Data;

            // A fresh hit, such as an entry that expires in five minutes, returns as 200 and sends
            // no request at all.
            if (cachedData != null && cached.ExpirationDate > DateTime.UtcNow)
            {
                _logger.Debug("GET " + uri + " from cache");
                return new RestResult(HttpStatusCode.OK, cachedData);
            }

            var request = new RestRequest(uri);
            // An expired entry with an ETag lets the server answer 304 when nothing has changed.
            if (cachedData != null && cached.DataEtag != null)
                request.AddHeader("If-None-Match", cached.DataEtag);

            var response = await Execute(request);
            // A 304 with no cached data falls through and is returned with its own status, which
            // is not a success and is not stored.
            if (response.StatusCode == HttpStatusCode.NotModified && cachedData != null)
            {
                // The server confirms the stored data: it is kept for another lifetime.
                _cacheProvider.Put(uri, cacheLifetime, cachedData, cached.DataEtag);
                // It is reported as 200, so callers see the cached body as a normal success.
                return new RestResult(HttpStatusCode.OK, cachedData);
            }

            var result = new RestResult(response.StatusCode, response.Content);
            if (cacheable && result.IsSuccessful)
            {
                // The header name is matched ignoring case and the first ETag is taken; with none,
                // the next expiry does a full refetch.
                var etag = response.Headers == null
                               ? null
                               : response.Headers.Where(h => string.Equals(h.Name, "ETag", StringComparison.OrdinalIgnoreCase))
                                     .Select(h => h.Value).FirstOrDefault();
                _cacheProvider.Put(uri, cacheLifetime, response.Content, etag);
            }
            return result;
        }

        public async Task<RestResult> Post(Uri uri, IDictionary<string, string> form)
        {
            var request = new RestRequest(uri, Method.Post);
            foreach (var field in form)
            {
                request.AddParameter(field.Key, field.Value);
            }
            return ToResult(await Execute(request));
        }

        public async Task<RestResult> PostJson(Uri uri, string json)
        {
            var request = new RestRequest(uri, Method.Post);
            request.AddStringBody(json, ContentType.Json);
            return ToResult(await Execute(request));
        }

        public async Task<RestResult> UploadImage(Uri uri, byte[] image)
        {
            // Forces multipart encoding even though the request has only the one file field.
            var request = new RestRequest(uri, Method.Post) {AlwaysMultipartFormData = true};
            request.AddFile("image", image, "image.jpg", "image/jpeg");
            return ToResult(await Execute(request));
        }

        private static RestResult ToResult(RestResponse response)
        {
            return new RestResult(response.StatusCode, response.Content);
        }

        /// <summary>
        /// Returns any reply that has an HTTP status; a request that got none throws.
        /// </summary>
        private async Task<RestResponse> Execute(RestRequest request)
        {
            _logger.Debug(request.Method + " " + request.Resource);
            var response = await _client.ExecuteAsync(request);
            // Tested before the zero status, so a timeout is reported as a busy server and not as
            // a lost connection.
            if (response.ResponseStatus == ResponseStatus.TimedOut)
            {
                _logger.Error("Timed out: " + request.Resource, response.ErrorException);
                throw new HttpsRequestFailedException(response.ErrorMessage, response.ErrorException);
            }
            // A status of 0 means no HTTP reply arrived at all.
            if (response.StatusCode == 0)
            {
                _logger.Error("No connection: " + request.Resource, response.ErrorException);
                throw new NoInternetException(response.ErrorMessage, response.ErrorException);
            }
            // Any real status, 4xx and 5xx included, is returned for the caller to inspect.
            return response;
        }
    }
}
