/*
 * Declares the location contract: the current city and region with two flags, a setter that takes
 * both together, and three lookups that each take a region and a city.
 */
using Dorvira.DomainEntities;

using Dorvira.Core;


namespace Dorvira.AppServices.Controllers
{
    public interface ILocationController
    {
        CityOrRegion City { get; }

        CityOrRegion Region { get; }

        bool IsRegionAsCity { get; }

        bool IsCityKnown { get; }

        void SetLocation(CityOrRegion city, CityOrRegion region);

        CityOrRegion GetUserSelectedCity();

        /// <summary>
        /// Returns a bool and hands the id back through the out parameter.
        /// </summary>
        bool GetMostDetailedId(CityOrRegion region, CityOrRegion city, out string id);

        string GetMostDetailedName(CityOrRegion region, CityOrRegion city);

        CityOrRegion GetMostDetailedLocation(CityOrRegion region, CityOrRegion city);
    }
}
