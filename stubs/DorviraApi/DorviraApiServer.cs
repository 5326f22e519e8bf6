// Stand-in of the classifieds server: its routes, one per data provider method, answering with
// the Dorvira.Domain.DTO wire types serialized by Newtonsoft, errors as the ErrorBase body with 400/403/404/500.
// It listens on 127.0.0.1 only.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dorvira.Domain.DTO;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace DorviraApi
{
    public static class DorviraApiServer
    {
        /// <summary>
        /// Builds the app over seed.json; without --urls it listens on http://127.0.0.1:5080.
        /// </summary>
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            if (builder.Configuration["urls"] == null)
            {
                builder.WebHost.UseUrls("http://127.0.0.1:5080");
            }

            var app = builder.Build();
            var seed = JsonConvert.DeserializeObject<Seed>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")));
            Map(app, new AdStore(seed));
            return app;
        }

        /// <summary>
        /// Starts a fresh server (fresh data) on 127.0.0.1:port, 0 for a free port; the returned
        /// app's Urls hold the address it listens on, disposing it stops it.
        /// </summary>
        public static WebApplication Start(int port)
        {
            var app = Build(new[] { "--urls", "http://127.0.0.1:" + port, "--Logging:LogLevel:Default=Warning" });
            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }

        private static void Map(WebApplication app, AdStore store)
        {
            var oneAtATime = new SemaphoreSlim(1);
            app.Use(async (context, next) =>
                {
                    await oneAtATime.WaitAsync();
                    try
                    {
                        await next(context);
                    }
                    catch (ApiError error)
                    {
                        await WriteError(context, error.Status, error.Message, error.Messages);
                    }
                    catch (Exception error)
                    {
                        await WriteError(context, 500, error.Message, null);
                    }
                    finally
                    {
                        oneAtATime.Release();
                    }
                });

            app.MapGet("categories", () => Json(store.Categories));
            app.MapGet("categories/{id}/search-parameters", (string id) => Json(store.GetParameters(store.Seed.SearchParameters, id)));
            app.MapGet("categories/{id}/add-parameters", (string id) => Json(store.GetParameters(store.Seed.AddParameters, id)));

            app.MapGet("ads", (HttpRequest request) =>
                {
                    var query = request.Query;
                    List<StoredAd> ads;
                    int timestamp = ReadInt(query, "timestamp") ?? AdStore.Now(), offset = ReadInt(query, "offset") ?? 0, limit = ReadInt(query, "limit") ?? 20;
                    if (query.ContainsKey("ids"))
                    {
                        ads = store.GetByIds(query["ids"].ToString().Split(','));
                    }
                    else
                    {
                        ads = store.Search(query, timestamp);
                    }

                    // An empty result is a 404, which the app reads as "nothing found".
                    if (ads.Count == 0)
                    {
                        throw ApiError.NotFound();
                    }

                    return Json(store.ToPage(ads.Skip(offset).Take(limit).ToList(), ads.Count, timestamp, BaseUrl(request)));
                });
            app.MapGet("ads/count", () => Json(new AdsCount { Count = store.ActiveCount }));
            app.MapGet("ads/{id}", (string id, HttpRequest request) => Json(store.ToDetails(store.FindAd(id), BaseUrl(request))));
            app.MapPost("ads", async (HttpRequest request) => Json(new AdId { Id = store.CreateAd(await ReadForm(request)) }));
            app.MapPost("ads/{id}/messages", async (string id, HttpRequest request) =>
                {
                    var ad = store.FindAd(id);
                    var form = await ReadForm(request);
                    var errors = new Dictionary<string, ErrorMessageCollection>();
                    if (string.IsNullOrWhiteSpace(form["name"]))
                    {
                        ApiError.Add(errors, "name", "required", "Введите имя");
                    }

                    if (!form["from"].ToString().Contains("@"))
                    {
                        ApiError.Add(errors, "from", "format", "Неверный e-mail");
                    }

                    if (string.IsNullOrWhiteSpace(form["message"]) || form["message"].ToString().Length > 1000)
                    {
                        ApiError.Add(errors, "message", "length", "Сообщение от 1 до 1000 знаков");
                    }

                    ApiError.ThrowIfAny(errors);
                    store.Messages.Add(new string[] { ad.Id, form["name"], form["from"], form["message"], form["copy"] });
                    return Json(new SendMessageResponse { Success = true });
                });
            app.MapGet("suggest", (string q, string category) => Json(store.GetSuggest(q ?? string.Empty, category)));

            app.MapGet("locations", () => Json(store.GetChildren(null)));
            app.MapGet("locations/nearest", (HttpRequest request) =>
                {
                    var lat = ReadDouble(request.Query, "lat");
                    var lon = ReadDouble(request.Query, "long");
                    return Json(store.GetNearest(lat, lon));
                });
            app.MapGet("locations/{id}", (string id) => Json(store.ToCityOrRegion(store.FindLocation(id))));
            app.MapGet("locations/{id}/cities", (string id) => Json(store.GetChildren(store.FindLocation(id).Id)));
            app.MapGet("locations/{id}/metro", (string id) => Json(store.GetStations(id).Select(s => new Metro { Id = s.Id, Name = s.Name }).ToList()));
            app.MapGet("locations/{id}/metro/{metroId}", (string id, string metroId) =>
                {
                    var station = store.GetStations(id).FirstOrDefault(s => s.Id == metroId);
                    if (station == null)
                    {
                        throw ApiError.NotFound();
                    }

                    return Json(station);
                });

            app.MapPost("images", async (HttpRequest request) =>
                {
                    var file = (await ReadForm(request)).Files["image"];
                    var body = new MemoryStream();
                    if (file != null)
                    {
                        await file.CopyToAsync(body);
                    }

                    var data = body.ToArray();
                    if (data.Length < 3 || data[0] != 0xFF || data[1] != 0xD8 || data[2] != 0xFF)
                    {
                        var errors = new Dictionary<string, ErrorMessageCollection>();
                        ApiError.Add(errors, "image", "format", "Нужен файл JPEG");
                        ApiError.ThrowIfAny(errors);
                    }

                    string id = store.AddImage(data);
                    return Json(new Dictionary<string, ImagePack> { { id, store.ToImagePack(id, BaseUrl(request)) } });
                });
            app.MapGet("images/{size}/{file}", (string size, string file) =>
                {
                    var data = store.GetImage(Path.GetFileNameWithoutExtension(file));
                    if (data == null)
                    {
                        throw ApiError.NotFound();
                    }

                    return Results.Bytes(data, "image/jpeg");
                });

            app.MapGet("users/email-availability", (string email) =>
                {
                    if (email == null || !email.Contains("@"))
                    {
                        var errors = new Dictionary<string, ErrorMessageCollection>();
                        ApiError.Add(errors, "email", "format", "Неверный e-mail");
                        ApiError.ThrowIfAny(errors);
                    }

                    return Json(new EmailAvailability { IsAvailable = !store.IsRegistered(email) });
                });
            app.MapPost("users/password-recovery", async (HttpRequest request) =>
                {
                    string email = (await ReadForm(request))["email"];
                    if (string.IsNullOrEmpty(email) || !store.IsRegistered(email))
                    {
                        throw ApiError.NotFound();
                    }

                    store.Messages.Add(new string[] { null, "password-recovery", email });
                    return Json(new RecoverPasswordResponse { Success = true });
                });

            app.MapFallback(() => Task.FromException<IResult>(ApiError.NotFound()));
        }

        private static IResult Json(object value)
        {
            return Results.Content(JsonConvert.SerializeObject(value), "application/json; charset=utf-8");
        }

        private static Task WriteError(HttpContext context, int status, string message, Dictionary<string, ErrorMessageCollection> messages)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            var body = new ErrorBase { Error = new Error { Code = status.ToString(), Message = message, Messages = messages } };
            return context.Response.WriteAsync(JsonConvert.SerializeObject(body));
        }

        private static string BaseUrl(HttpRequest request)
        {
            return string.Format("{0}://{1}/", request.Scheme, request.Host);
        }

        private static async Task<IFormCollection> ReadForm(HttpRequest request)
        {
            return request.HasFormContentType ? await request.ReadFormAsync() : FormCollection.Empty;
        }

        private static int? ReadInt(IQueryCollection query, string key)
        {
            int value;
            if (string.IsNullOrEmpty(query[key]))
            {
                return null;
            }

            if (!int.TryParse(query[key], out value) || value < 0)
            {
                var errors = new Dictionary<string, ErrorMessageCollection>();
                ApiError.Add(errors, key, "format", "Должно быть целым неотрицательным числом");
                ApiError.ThrowIfAny(errors);
            }

            return value;
        }

        private static double ReadDouble(IQueryCollection query, string key)
        {
            double value;
            if (!double.TryParse(query[key], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                var errors = new Dictionary<string, ErrorMessageCollection>();
                ApiError.Add(errors, key, "format", "Должно быть числом");
                ApiError.ThrowIfAny(errors);
            }

            return value;
        }
    }
}
