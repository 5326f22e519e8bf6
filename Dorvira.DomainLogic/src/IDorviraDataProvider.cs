/*
 * Declares an asynchronous contract for fetching categories, ads, locations, metro stations and
 * search parameters, and for submitting messages, new ads, images and account requests.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dorvira.DomainEntities;
using Dorvira.DomainEntities.Parameters;

namespace Dorvira.DomainLogic
{
    public interface IDorviraDataProvider
    {
        /// <summary>
        /// Defaults such as useCache true and a limit of 20 come from this interface when a call
        /// goes through it, whatever defaults an implementing class declares.
        /// </summary>
        Task<List<Category>> GetCategories(bool useCache = true);
        Task<List<Ad>> GetLastAds(int limit = 20, bool useCache = true);
        Task<AdsPage> GetAds(AdsRequestParametersContainer filter, bool useCache = true);
        Task<int> GetAdsCount();
        Task<AdDetails> GetAdDetails(string id, bool useCache = true);
        Task<List<CategoryParameter>> GetSearchParameters(string categoryId);
        Task<List<CityOrRegion>> GetRegions();
        Task<List<CityOrRegion>> GetCities(string id);
        Task<Suggest> GetSuggest(string query, string categoryId = null);
        Task<bool> SendMessage(string adId, string name, string from, string message, bool sendMeCopy);
        /// <summary>
        /// This GetAds overload takes ad ids and returns a plain list rather than an AdsPage.
        /// </summary>
        Task<List<Ad>> GetAds(IEnumerable<string> adIds, bool useCache = true);
        Task<List<Metro>> GetMetros(string locationId);
        Task<List<CategoryParameter>> GetAddParameters(string categoryId);
        Task<CityRegionPair> GetNearestCity(double latitude, double longitude);
        Task<CityOrRegion> GetLocationInfo(string locationId);
        Task<AdId> CreateNewAd(NewAdSubmissionInfo submissionData);
        Task<MetroInfo> GetMetroInfo(string locationId, string metroId);
        Task<string> UploadImage(byte[] image);
        Task<bool> CheckEmailAvailability(string email);
        /// <summary>
        /// Returns a bare Task, so callers can await completion but get no result value.
        /// </summary>
        Task RecoverPassword(string email);
    }
}
