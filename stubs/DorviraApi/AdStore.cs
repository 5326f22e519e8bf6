// Stand-in of the classifieds server: the data it serves (from seed.json), the ads it keeps
// (seeded and new), and the searches over them. Requests are served one at a time, so no locks.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Dorvira.Domain.DTO;
using Dorvira.Domain.DTO.DorviraProperties;
using Dorvira.Domain.DTO.Parameters;
using Microsoft.AspNetCore.Http;

namespace DorviraApi
{
    public class AdStore
    {
        private static readonly DateTime SeedDate = new DateTime(2024, 5, 1, 12, 0, 0, DateTimeKind.Utc);
        private static readonly string[] OtherStatuses = { "Closed", "Blocked", "Rejected", "Removed" };

        private readonly Seed _seed;
        private readonly List<StoredAd> _ads = new List<StoredAd>();
        private readonly Dictionary<string, SeedUser> _users;
        private readonly Dictionary<string, byte[]> _images = new Dictionary<string, byte[]>();
        private int _nextId = 2000;

        public AdStore(Seed seed)
        {
            _seed = seed;
            _users = seed.Users.ToDictionary(u => u.Email.ToLowerInvariant());
            var places = seed.Locations.Where(l => !HasChildren(l.Id)).ToList();
            for (int i = 0; i < seed.AdCount; i++)
            {
                var template = seed.AdTemplates[i % seed.AdTemplates.Count];
                var place = places[i % places.Count];
                List<MetroInfo> stations;
                seed.Metro.TryGetValue(place.Id.ToString(), out stations);
                var station = stations != null ? stations[i % stations.Count] : null;
                _ads.Add(new StoredAd
                    {
                        Id = (1000 + i).ToString(),
                        CategoryId = template.CategoryId,
                        Title = template.Title,
                        Description = template.Description,
                        Price = template.Price * (100 + i * 7 % 30) / 100,
                        LocationId = place.Id,
                        MetroId = station != null ? int.Parse(station.Id) : (int?)null,
                        Address = string.Format("{0}, {1}", seed.Streets[i % seed.Streets.Count], i + 1),
                        Latitude = (station != null ? station.Coordinates : place.Coordinates).Latitude + (i % 5 - 2) * 0.004,
                        Longitude = (station != null ? station.Coordinates : place.Coordinates).Longitude + (i % 3 - 1) * 0.006,
                        Seller = seed.Sellers[i % seed.Sellers.Count],
                        PhoneOnly = i % 8 == 5,
                        Status = i % 10 == 9 ? OtherStatuses[i / 10 % OtherStatuses.Length] : "Active",
                        Highlighted = i % 6 == 0,
                        Images = Enumerable.Range(1, i % 4).Select(k => string.Format("seed-{0}-{1}", i, k)).ToList(),
                        Params = template.Params ?? new Dictionary<string, string>(),
                        NoSummary = template.NoSummary,
                        CreateDate = SeedDate.AddHours(-3 * i),
                        Views = i * 37 % 500
                    });
            }
        }

        public static int Now()
        {
            return ToUnix(DateTime.UtcNow);
        }

        public Seed Seed
        {
            get { return _seed; }
        }

        public List<Category> Categories
        {
            get { return _seed.Categories; }
        }

        /// <summary>
        /// Messages sent to sellers and password recoveries asked for, kept in memory.
        /// </summary>
        public List<string[]> Messages { get; } = new List<string[]>();

        public Category FindCategory(string id)
        {
            var category = _seed.Categories.FirstOrDefault(c => c.Id == id);
            if (category == null)
            {
                throw ApiError.NotFound();
            }

            return category;
        }

        /// <summary>
        /// The category's own parameters, else those of its nearest parent that has some.
        /// </summary>
        public List<CategoryParameter> GetParameters(Dictionary<string, List<CategoryParameter>> source, string categoryId)
        {
            for (var category = FindCategory(categoryId); category != null; category = _seed.Categories.FirstOrDefault(c => c.Id == category.ParentId))
            {
                List<CategoryParameter> parameters;
                if (source.TryGetValue(category.Id, out parameters))
                {
                    return parameters;
                }
            }

            return new List<CategoryParameter>();
        }

        #region Locations

        public SeedLocation FindLocation(string id)
        {
            var location = _seed.Locations.FirstOrDefault(l => l.Id.ToString() == id);
            if (location == null)
            {
                throw ApiError.NotFound();
            }

            return location;
        }

        public List<CityOrRegion> GetChildren(int? parentId)
        {
            return _seed.Locations.Where(l => l.ParentId == parentId).Select(ToCityOrRegion).ToList();
        }

        public CityOrRegion ToCityOrRegion(SeedLocation location)
        {
            return new CityOrRegion
                {
                    Id = location.Id.ToString(),
                    Names = new Dictionary<string, string> { { "1", location.Name } },
                    HasChildren = HasChildren(location.Id),
                    HasMetro = _seed.Metro.ContainsKey(location.Id.ToString()),
                    Coordinates = location.Coordinates
                };
        }

        public List<MetroInfo> GetStations(string locationId)
        {
            List<MetroInfo> stations;
            return _seed.Metro.TryGetValue(FindLocation(locationId).Id.ToString(), out stations) ? stations : new List<MetroInfo>();
        }

        /// <summary>
        /// The city (or region without cities) closest to the point, with its region in the refs;
        /// nothing within 300 km gives 404.
        /// </summary>
        public NearestLocation GetNearest(double latitude, double longitude)
        {
            var nearest = _seed.Locations.Where(l => !HasChildren(l.Id))
                .OrderBy(l => Distance(latitude, longitude, l.Coordinates.Latitude, l.Coordinates.Longitude))
                .First();
            if (Distance(latitude, longitude, nearest.Coordinates.Latitude, nearest.Coordinates.Longitude) > 300)
            {
                throw ApiError.NotFound();
            }

            var refs = NewRefs();
            AddLocationRef(refs, nearest.Id);
            return new NearestLocation { Location = ToCityOrRegion(nearest), Refs = refs };
        }

        private bool HasChildren(int id)
        {
            return _seed.Locations.Any(l => l.ParentId == id);
        }

        private static double Distance(double lat1, double lon1, double lat2, double lon2)
        {
            double dLat = (lat2 - lat1) * Math.PI / 180, dLon = (lon2 - lon1) * Math.PI / 180;
            double a = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(lat1 * Math.PI / 180) * Math.Cos(lat2 * Math.PI / 180) * Math.Pow(Math.Sin(dLon / 2), 2);
            return 6371 * 2 * Math.Asin(Math.Sqrt(a));
        }

        #endregion

        #region Ads

        public int ActiveCount
        {
            get { return _ads.Count(a => a.Status == "Active"); }
        }

        /// <summary>
        /// An active ad by id; a closed, blocked, rejected or removed one is not found (404).
        /// </summary>
        public StoredAd FindAd(string id)
        {
            var ad = _ads.FirstOrDefault(a => a.Id == id);
            if (ad == null || ad.Status != "Active")
            {
                throw ApiError.NotFound();
            }

            return ad;
        }

        /// <summary>
        /// Ads of any status, in the order asked; unknown ids are skipped.
        /// </summary>
        public List<StoredAd> GetByIds(IEnumerable<string> ids)
        {
            return ids.Select(id => _ads.FirstOrDefault(a => a.Id == id)).Where(a => a != null).ToList();
        }

        /// <summary>
        /// Active ads created up to the timestamp that match the query's filters, sorted by date
        /// (newest first) or by price; bad numbers fail with 400.
        /// </summary>
        public List<StoredAd> Search(IQueryCollection query, int timestamp)
        {
            var errors = new Dictionary<string, ErrorMessageCollection>();
            IEnumerable<StoredAd> ads = _ads.Where(a => a.Status == "Active" && ToUnix(a.CreateDate) <= timestamp);
            if (!string.IsNullOrEmpty(query["category"]))
            {
                var categories = Subtree(FindCategory(query["category"]).Id);
                ads = ads.Where(a => categories.Contains(a.CategoryId));
            }

            if (!string.IsNullOrEmpty(query["location"]))
            {
                var location = FindLocation(query["location"]);
                ads = ads.Where(a => a.LocationId == location.Id || FindLocation(a.LocationId.ToString()).ParentId == location.Id);
            }

            var metro = ReadNumber(query, "metro", errors);
            if (metro != null)
            {
                ads = ads.Where(a => a.MetroId == metro);
            }

            string owner = query["owner"];
            if (owner == "private" || owner == "company")
            {
                ads = ads.Where(a => a.Seller.Company == (owner == "company"));
            }

            if (query["photo"] == "1")
            {
                ads = ads.Where(a => a.Images.Count > 0);
            }

            string text = query["q"];
            if (!string.IsNullOrWhiteSpace(text))
            {
                bool titleOnly = query["titleOnly"] == "1";
                ads = ads.Where(a => Contains(a.Title, text) || !titleOnly && Contains(a.Description, text));
            }

            var priceFrom = ReadNumber(query, "priceFrom", errors);
            var priceTo = ReadNumber(query, "priceTo", errors);
            if (priceFrom != null || priceTo != null)
            {
                ads = ads.Where(a => a.Price != null && a.Price >= (priceFrom ?? 0) && a.Price <= (priceTo ?? double.MaxValue));
            }

            var north = ReadNumber(query, "nwLat", errors);
            var west = ReadNumber(query, "nwLong", errors);
            var south = ReadNumber(query, "seLat", errors);
            var east = ReadNumber(query, "seLong", errors);
            if (north != null && west != null && south != null && east != null)
            {
                ads = ads.Where(a => a.Latitude <= north && a.Latitude >= south && a.Longitude >= west && a.Longitude <= east);
            }

            foreach (var key in query.Keys.Where(k => k.StartsWith("params[") && k.EndsWith("]")))
            {
                string id = key.Substring(7, key.Length - 8), value = query[key];
                if (id.EndsWith("-from") || id.EndsWith("-to"))
                {
                    var bound = ReadNumber(query, key, errors);
                    string name = id.Substring(0, id.LastIndexOf('-'));
                    bool from = id.EndsWith("-from");
                    ads = ads.Where(a => a.Params.ContainsKey(name) && bound != null
                                         && (from ? ParseNumber(a.Params[name]) >= bound : ParseNumber(a.Params[name]) <= bound));
                }
                else
                {
                    ads = ads.Where(a => a.Params.ContainsKey(id) && (a.Params[id] == value || Contains(a.Params[id], value)));
                }
            }

            ApiError.ThrowIfAny(errors);
            return (query["sort"] == "price" ? ads.OrderBy(a => a.Price ?? long.MaxValue) : ads.OrderByDescending(a => a.CreateDate))
                .ThenBy(a => a.Id).ToList();
        }

        /// <summary>
        /// Distinct titles of active ads (in the category and its children) that hold the text,
        /// those starting with it first.
        /// </summary>
        public Suggest GetSuggest(string text, string categoryId)
        {
            var categories = string.IsNullOrEmpty(categoryId) ? null : Subtree(FindCategory(categoryId).Id);
            var titles = _ads.Where(a => a.Status == "Active" && (categories == null || categories.Contains(a.CategoryId)) && Contains(a.Title, text))
                .Select(a => a.Title).Distinct()
                .OrderBy(t => t.StartsWith(text, StringComparison.OrdinalIgnoreCase) ? 0 : 1).ThenBy(t => t)
                .Take(10).ToList();
            return new Suggest { Query = text, Result = titles };
        }

        public AdsPage ToPage(List<StoredAd> ads, int count, int timestamp, string baseUrl)
        {
            var refs = NewRefs();
            foreach (var ad in ads)
            {
                AddAdRefs(refs, ad);
            }

            return new AdsPage
                {
                    Count = count,
                    TimeStamp = timestamp,
                    Refs = refs,
                    Ads = ads.Select(a => new Ad
                        {
                            Id = a.Id,
                            CreateDate = a.CreateDate,
                            Title = a.Title,
                            Price = ToPrice(a),
                            LocationId = a.LocationId,
                            MetroId = a.MetroId,
                            Address = a.Address,
                            // An ad without photos comes without "images", as the client expects.
                            Images = a.Images.Count == 0 ? null : new AdImageCollection
                                {
                                    Count = a.Images.Count,
                                    MainPack = ToImagePack(a.Images[0], baseUrl)
                                },
                            Status = a.Status,
                            Services = a.Highlighted ? new List<int> { 2 } : new List<int>(),
                            Coordinates = new GeoPoint { Latitude = a.Latitude, Longitude = a.Longitude }
                        }).ToList()
                };
        }

        /// <summary>
        /// Each reading counts as a view.
        /// </summary>
        public AdDetails ToDetails(StoredAd ad, string baseUrl)
        {
            ad.Views++;
            ad.ViewsToday++;
            var refs = NewRefs();
            AddAdRefs(refs, ad);
            for (var category = FindCategory(ad.CategoryId); category != null; category = _seed.Categories.FirstOrDefault(c => c.Id == category.ParentId))
            {
                refs.Categories[int.Parse(category.Id)] = category;
            }

            var summary = new StringBuilder();
            foreach (var pair in Describe(ad.CategoryId, ad.Params))
            {
                summary.AppendFormat("<p><b>{0}:</b> {1}</p>", pair.Key, pair.Value);
            }

            return new AdDetails
                {
                    Id = ad.Id,
                    CategoryId = ad.CategoryId,
                    Title = ad.Title,
                    IsTitleGenerated = ad.IsTitleGenerated,
                    Phone = ad.Seller.Phone,
                    PhoneOnly = ad.PhoneOnly,
                    CreateDate = ad.CreateDate,
                    Description = ad.Description,
                    Images = ad.Images.Select(i => ToImagePack(i, baseUrl)).ToList(),
                    Price = ToPrice(ad),
                    LocationId = ad.LocationId,
                    Address = ad.Address,
                    MetroId = ad.MetroId,
                    Coordinates = new GeoPoint { Latitude = ad.Latitude, Longitude = ad.Longitude },
                    Seller = new Seller { Id = ad.Seller.Id, Name = ad.Seller.Name, Title = ad.Seller.Title, Postfix = ad.Seller.Postfix },
                    Stats = new AdStats { Views = new AdViewsInfo { Today = ad.ViewsToday, Total = ad.Views } },
                    Params = new ParametersInfo
                        {
                            Summary = ad.NoSummary ? null : summary.ToString(),
                            Map = ad.Params.Select(p => new ParameterValueInfo { Id = p.Key, Value = p.Value }).ToList()
                        },
                    Refs = refs
                };
        }

        #endregion

        #region New ads, images, users

        public bool IsRegistered(string email)
        {
            return _users.ContainsKey(email.ToLowerInvariant());
        }

        public string AddImage(byte[] data)
        {
            string id = "u" + (_images.Count + 1);
            _images[id] = data;
            return id;
        }

        /// <summary>
        /// An uploaded image, or a photo of a seed ad (the seed holds no files: its photo is a JPEG marker
        /// and the photo's id); null for any other id.
        /// </summary>
        public byte[] GetImage(string id)
        {
            byte[] data;
            if (_images.TryGetValue(id, out data))
            {
                return data;
            }

            return _ads.Any(a => a.Images.Contains(id)) ? new byte[] { 0xFF, 0xD8 }.Concat(Encoding.UTF8.GetBytes(id)).ToArray() : null;
        }

        public ImagePack ToImagePack(string imageId, string baseUrl)
        {
            return new ImagePack { BigImageUri = string.Format("{0}images/640x480/{1}.jpg", baseUrl, imageId) };
        }

        /// <summary>
        /// Checks the submission field by field (400 with every message), then the password of a
        /// registered e-mail (403); a new e-mail is registered with the given password.
        /// </summary>
        public string CreateAd(IFormCollection form)
        {
            var errors = new Dictionary<string, ErrorMessageCollection>();
            string email = form["email"], password = form["password"], title = form["title"];
            var category = _seed.Categories.FirstOrDefault(c => c.Id == form["category"]);
            if (category == null || _seed.Categories.Any(c => c.ParentId == category.Id))
            {
                ApiError.Add(errors, "category", "invalid", "Выберите подкатегорию");
            }

            var location = _seed.Locations.FirstOrDefault(l => l.Id.ToString() == form["location"]);
            if (location == null || HasChildren(location.Id))
            {
                ApiError.Add(errors, "location", "invalid", "Выберите город");
            }

            int metro = 0;
            if (!string.IsNullOrEmpty(form["metro"]) && (location == null || !int.TryParse(form["metro"], out metro)
                                                         || !GetStations(location.Id.ToString()).Any(s => s.Id == metro.ToString())))
            {
                ApiError.Add(errors, "metro", "invalid", "Станция не найдена");
            }

            bool titleEditable = category == null || category.Properties == null || category.Properties.AddProperties == null
                                 || category.Properties.AddProperties.IsTitleEditable;
            if (titleEditable && string.IsNullOrWhiteSpace(title))
            {
                ApiError.Add(errors, "title", "required", "Введите заголовок");
            }

            if (string.IsNullOrWhiteSpace(form["description"]))
            {
                ApiError.Add(errors, "description", "required", "Введите описание");
            }

            if (!string.IsNullOrEmpty(form["price"]) && ParseNumber(form["price"]) == null)
            {
                ApiError.Add(errors, "price", "format", "Цена должна быть числом");
            }

            if (string.IsNullOrEmpty(email) || !email.Contains("@"))
            {
                ApiError.Add(errors, "email", "format", "Неверный e-mail");
            }

            if (string.IsNullOrEmpty(password))
            {
                ApiError.Add(errors, "password", "required", "Введите пароль");
            }

            var photos = form["photos"].ToString().Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();
            int? maxPhotos = category != null && category.Properties != null && category.Properties.AddProperties != null
                                 ? category.Properties.AddProperties.MaxNumberOfPhotos : null;
            if (photos.Any(p => !_images.ContainsKey(p)) || photos.Count > (maxPhotos ?? int.MaxValue))
            {
                ApiError.Add(errors, "photos", "invalid", "Фотографии не загружены или их слишком много");
            }

            var values = form.Keys.Where(k => k.StartsWith("params[") && k.EndsWith("]"))
                .ToDictionary(k => k.Substring(7, k.Length - 8), k => form[k].ToString());
            if (category != null)
            {
                CheckParameters(GetParameters(_seed.AddParameters, category.Id), values, errors);
            }

            ApiError.ThrowIfAny(errors);
            SeedUser user;
            if (_users.TryGetValue(email.ToLowerInvariant(), out user) && user.Password != password)
            {
                throw new ApiError(403, "Wrong password");
            }

            if (user == null)
            {
                user = new SeedUser { Email = email, Password = password, Name = form["name"] };
                _users[email.ToLowerInvariant()] = user;
            }

            var ad = new StoredAd
                {
                    Id = (_nextId++).ToString(),
                    CategoryId = category.Id,
                    Title = titleEditable ? title : string.Join(", ", Describe(category.Id, values).Select(p => p.Value)),
                    IsTitleGenerated = !titleEditable,
                    Description = form["description"],
                    Price = (long?)ParseNumber(form["price"]),
                    LocationId = location.Id,
                    MetroId = metro != 0 ? metro : (int?)null,
                    Latitude = location.Coordinates.Latitude,
                    Longitude = location.Coordinates.Longitude,
                    Seller = new SeedSeller { Id = "u-" + user.Email, Name = user.Name, Title = "Частное лицо", Phone = form["phone"], Email = user.Email },
                    PhoneOnly = form["hideEmail"] == "1",
                    Status = "Active",
                    Images = photos,
                    Params = values,
                    CreateDate = DateTime.UtcNow.AddTicks(-(DateTime.UtcNow.Ticks % TimeSpan.TicksPerSecond))
                };
            _ads.Add(ad);
            return ad.Id;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Required parameters must be given, select values must be among the choices (their
        /// nested parameters are checked too), numbers must be numbers; messages go to "params"
        /// keyed by parameter id.
        /// </summary>
        private static void CheckParameters(IEnumerable<CategoryParameter> parameters, Dictionary<string, string> values, Dictionary<string, ErrorMessageCollection> errors)
        {
            foreach (var parameter in parameters)
            {
                string value;
                if (!values.TryGetValue(parameter.Id, out value) || string.IsNullOrEmpty(value))
                {
                    if (parameter.IsRequired == true)
                    {
                        ApiError.Add(errors, "params", parameter.Id, "Обязательное поле");
                    }

                    continue;
                }

                if (string.Equals(parameter.Type, "select", StringComparison.OrdinalIgnoreCase))
                {
                    var choice = parameter.Values.FirstOrDefault(v => v.Id == value);
                    if (choice == null)
                    {
                        ApiError.Add(errors, "params", parameter.Id, "Недопустимое значение");
                    }
                    else if (choice.Parameters != null)
                    {
                        CheckParameters(choice.Parameters, values, errors);
                    }
                }
                else if (string.Equals(parameter.Type, "numeric", StringComparison.OrdinalIgnoreCase) && ParseNumber(value) == null)
                {
                    ApiError.Add(errors, "params", parameter.Id, "Должно быть числом");
                }
            }
        }

        /// <summary>
        /// Parameter titles with the titles of the chosen values (or the text given).
        /// </summary>
        private List<KeyValuePair<string, string>> Describe(string categoryId, Dictionary<string, string> values)
        {
            var definitions = Flatten(GetParameters(_seed.AddParameters, categoryId)).ToList();
            return values.Select(pair =>
                {
                    var definition = definitions.FirstOrDefault(d => d.Id == pair.Key);
                    var value = definition != null && definition.Values != null ? definition.Values.FirstOrDefault(v => v.Id == pair.Value) : null;
                    return new KeyValuePair<string, string>(definition != null ? definition.Title : pair.Key, value != null ? value.Title : pair.Value);
                }).ToList();
        }

        private static IEnumerable<CategoryParameter> Flatten(IEnumerable<CategoryParameter> parameters)
        {
            return parameters.SelectMany(p => new[] { p }.Concat(Flatten(p.Values != null ? p.Values.Where(v => v.Parameters != null).SelectMany(v => v.Parameters) : new CategoryParameter[0])));
        }

        private HashSet<string> Subtree(string categoryId)
        {
            var ids = new HashSet<string> { categoryId };
            foreach (var child in _seed.Categories.Where(c => c.ParentId == categoryId))
            {
                ids.UnionWith(Subtree(child.Id));
            }

            return ids;
        }

        /// <summary>
        /// The price is titled by the category's price case for the ad's parameters, else its
        /// default case.
        /// </summary>
        private Price ToPrice(StoredAd ad)
        {
            if (ad.Price == null)
            {
                return null;
            }

            var category = FindCategory(ad.CategoryId);
            var cases = category.Properties != null && category.Properties.AddProperties != null && category.Properties.AddProperties.Price != null
                            ? category.Properties.AddProperties.Price : new List<PropertyCaseContainer<PriceOptions>>();
            var options = cases.FirstOrDefault(c => c.ParameterId != null && ad.Params.ContainsKey(c.ParameterId) && ad.Params[c.ParameterId] == c.ValueId)
                          ?? cases.FirstOrDefault(c => c.ParameterId == null);
            return new Price
                {
                    Title = options != null ? options.Value.Title : "Цена",
                    Metric = options != null ? options.Value.Postfix : "руб.",
                    Value = ad.Price.Value.ToString(CultureInfo.InvariantCulture)
                };
        }

        private static LookupRefs NewRefs()
        {
            return new LookupRefs
                {
                    Categories = new Dictionary<int, Category>(),
                    Locations = new Dictionary<int, LocationRef>(),
                    Metro = new Dictionary<int, Metro>()
                };
        }

        private void AddAdRefs(LookupRefs refs, StoredAd ad)
        {
            AddLocationRef(refs, ad.LocationId);
            if (ad.MetroId != null)
            {
                var station = GetStations(ad.LocationId.ToString()).First(s => s.Id == ad.MetroId.ToString());
                refs.Metro[ad.MetroId.Value] = new Metro { Id = station.Id, Name = station.Name };
            }
        }

        /// <summary>
        /// The location and its region.
        /// </summary>
        private void AddLocationRef(LookupRefs refs, int locationId)
        {
            for (var location = FindLocation(locationId.ToString()); location != null; location = _seed.Locations.FirstOrDefault(l => l.Id == location.ParentId))
            {
                refs.Locations[location.Id] = new LocationRef { Id = location.Id.ToString(), Name = location.Name, ParentId = location.ParentId };
            }
        }

        private static double? ReadNumber(IQueryCollection query, string key, Dictionary<string, ErrorMessageCollection> errors)
        {
            if (string.IsNullOrEmpty(query[key]))
            {
                return null;
            }

            var number = ParseNumber(query[key]);
            if (number == null)
            {
                ApiError.Add(errors, key, "format", "Должно быть числом");
            }

            return number;
        }

        private static double? ParseNumber(string text)
        {
            double number;
            return text != null && double.TryParse(text.Replace(" ", string.Empty).Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out number)
                       ? number : (double?)null;
        }

        private static bool Contains(string text, string part)
        {
            return text != null && text.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private static int ToUnix(DateTime date)
        {
            return (int)(date - DateTime.UnixEpoch).TotalSeconds;
        }

        #endregion
    }
}
