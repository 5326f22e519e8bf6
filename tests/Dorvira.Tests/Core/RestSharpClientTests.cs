/*
 * Tests RestSharpClient against a local HttpListener, with a CacheProvider over MemoryCacheEntity
 * so the tests can read and age cached entries. Each test gets its own listener on a free port,
 * started in the constructor and closed in Dispose; Serve answers in the background and logs each
 * request's path and If-None-Match value, so tests can count round trips.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Dorvira.Core.Exceptions;
using Dorvira.Core.Utils.Impl;
using Xunit;

namespace Dorvira.Tests.Core
{
    public class RestSharpClientTests : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly List<string> _requests = new List<string>();
        private readonly CacheProvider _cache = new CacheProvider(new MemoryCacheEntity(), new CachePriorityManager());
        private readonly RestSharpClient _client;
        /// <summary>
        /// Field initializers run before the constructor body, so the URL and its port are ready
        /// for Prefixes.Add.
        /// </summary>
        private readonly string _url = "http://127.0.0.1:" + FreePort() + "/";

        public RestSharpClientTests()
        {
            _client = new RestSharpClient(_cache, new DefaultLoggerFactory());
            _listener.Prefixes.Add(_url);
            _listener.Start();
            Task.Run(Serve);
        }

        private static int FreePort()
        {
            // Port 0 lets the system pick a free port, read from the bound endpoint before the
            // socket is released.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var port = ((IPEndPoint) socket.LocalEndpoint).Port;
            socket.Stop();
            return port;
        }

        /// <summary>
        /// /ok/* answers "v" + request count with ETag "e1", or 304 to If-None-Match "e1";
        /// /status/N answers N with an error body.
        /// </summary>
        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                var context = await _listener.GetContextAsync();
                var path = context.Request.Url.AbsolutePath;
                var etag = context.Request.Headers["If-None-Match"];
                string body;
                lock (_requests)
                {
                    // A missing header concatenates as an empty string, giving "/ok/a "; the body
                    // number is the count of all requests so far.
                    _requests.Add(path + " " + etag);
                    body = "v" + _requests.Count;
                }
                if (path.StartsWith("/status/"))
                {
                    // Substring(8) skips "/status/", so "/status/404" answers 404.
                    context.Response.StatusCode = int.Parse(path.Substring(8));
                    body = "{\"message\":\"bad\"}";
                }
                else if (etag == "e1")
                {
                    context.Response.StatusCode = 304;
                    body = "";
                }
                context.Response.AddHeader("ETag", "e1");
                // No byte order mark, so Content equals the plain body; disposing the writer
                // closes the output stream and ends the response.
                using (var writer = new StreamWriter(context.Response.OutputStream, new UTF8Encoding(false)))
                {
                    writer.Write(body);
                }
            }
        }

        [Fact]
        public async Task CachedGetIsServedFromCacheThenRefreshedByETag()
        {
            var uri = new Uri(_url + "ok/a");
            Assert.Equal("v1", (await _client.Get(uri, TimeSpan.FromHours(1))).Content);
            // The second call makes no request, since the log holds three in all; the uncached
            // third call gets v2, which also replaces the cached content.
            Assert.Equal("v1", (await _client.Get(uri, TimeSpan.FromHours(1))).Content);
            Assert.Equal("v2", (await _client.Get(uri, TimeSpan.FromHours(1), useCache: false)).Content);

            _cache.Cache[uri].ExpirationDate = DateTime.UtcNow.AddSeconds(-1);
            // After the entry is aged, the client sends If-None-Match e1, gets 304, and returns
            // the cached v2 as 200 OK with a renewed ExpirationDate.
            var refreshed = await _client.Get(uri, TimeSpan.FromHours(1));

            Assert.Equal(HttpStatusCode.OK, refreshed.StatusCode);
            Assert.Equal("v2", refreshed.Content);
            Assert.True(_cache.Cache[uri].ExpirationDate > DateTime.UtcNow);
            Assert.Equal(new[] {"/ok/a ", "/ok/a ", "/ok/a e1"}, _requests);
        }

        [Fact]
        public async Task ErrorStatusComesBackWithBodyAndIsNotCached()
        {
            var result = await _client.Get(new Uri(_url + "status/404"), TimeSpan.FromHours(1));

            Assert.Equal(HttpStatusCode.NotFound, result.StatusCode);
            Assert.False(result.IsSuccessful);
            // An error body comes back as Content rather than as an exception, and nothing is
            // cached.
            Assert.Equal("{\"message\":\"bad\"}", result.Content);
            Assert.Empty(_cache.Cache);
        }

        [Fact]
        public async Task NoServerThrowsNoInternet()
        {
            // A port just found free has no listener, so the connection fails.
            var uri = new Uri("http://127.0.0.1:" + FreePort() + "/");
            await Assert.ThrowsAsync<NoInternetException>(
                () => _client.Post(uri, new Dictionary<string, string> {{"a", "b"}}));
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
