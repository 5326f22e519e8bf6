using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dorvira.Core.Utils
{
    /// <summary>
    /// HTTP exchange with the server. Every reply that arrives, whatever its status, is returned
    /// as a RestResult; NoInternetException is thrown when the server can't be reached, and
    /// HttpsRequestFailedException when it doesn't answer in time.
    /// </summary>
    public interface IAsyncRestClient
    {
        /// <summary>
        /// A zero cacheLifetime bypasses the cache. Otherwise a fresh cached reply is returned
        /// without a request when useCache is true, an expired one is checked with its ETag, and
        /// every successful reply is stored for cacheLifetime.
        /// </summary>
        Task<RestResult> Get(Uri uri, TimeSpan cacheLifetime, bool useCache = true);

        /// <summary>
        /// Posts the fields as an HTML form.
        /// </summary>
        Task<RestResult> Post(Uri uri, IDictionary<string, string> form);

        Task<RestResult> PostJson(Uri uri, string json);

        /// <summary>
        /// Sends the JPEG image as the multipart file field "image".
        /// </summary>
        Task<RestResult> UploadImage(Uri uri, byte[] image);
    }
}
