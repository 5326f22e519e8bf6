/*
 * Keeps the user's chosen city and region in settings and resolves them into one location for the
 * rest of the app. Values are converted between stored and entity form on each read and write, so
 * the properties follow current settings. SetLocation writes both values, then announces the
 * selection through the event aggregator. The GetMostDetailed methods rank a region/city pair by
 * how specific it is.
 */
using Dorvira.AppServices.Events;
using Dorvira.AppServices.Tombstoning.DTO;
using Dorvira.DomainEntities;
using CityOrRegion = Dorvira.DomainEntities.CityOrRegion;
using GeoPoint = Dorvira.DomainEntities.GeoPoint;
using Caliburn.Micro;

namespace Dorvira.AppServices.Controllers
{
    public class LocationController : ILocationController
    {
        private readonly ISettings _settings;
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// Whole-country entry with a null id. HasChildren is true, so list views treat it like a
        /// region.
        /// </summary>
        public static readonly CityOrRegion AllRussia = new CityOrRegion
                                                            {
                                                                Id = null, 
                                                                Name = "Вся Россия",
                                                                HasChildren = true,
                                                                HasMetro = false
                                                            };

        public static readonly CityOrRegion RussiaCenter = new CityOrRegion()
                                                               {
                                                                   Id = null,
                                                                   Name = "Вся Россия",
                                                                   Coordinates = new GeoPoint(58, 49)
                                                               };

        public LocationController(ISettings settings,
            IEventAggregator eventAggregator)
        {
            _settings = settings;
            _eventAggregator = eventAggregator;
        }

        public CityOrRegion City
        {
            get { return _settings.City.ToEntity(); }
        }

        public CityOrRegion Region
        {
            get { return _settings.Region.ToEntity(); }
        }

        public bool IsRegionAsCity
        {
            // A region without children is a single settlement, so it stands in for a city when no
            // city is stored.
            get { return Region != null && City == null && !Region.HasChildren; }
        }

        public bool IsCityKnown
        {
            get { return City != null || IsRegionAsCity; }
        }

        public void SetLocation(CityOrRegion city, CityOrRegion region)
        {
            _settings.City = city.ToStored();
            _settings.Region = region.ToStored();

            // Published after both settings are written, so the event carries the id of the new
            // selection. That id is null when the selection resolves to AllRussia.
            _eventAggregator.Publish(new CityChangedEvent(GetUserSelectedCity().Id));
        }

        public CityOrRegion GetUserSelectedCity()
        {
            // City wins over region. When the conversion yields null, AllRussia is returned, so
            // callers never get null.
            return (_settings.City ?? _settings.Region).ToEntity() ?? AllRussia;
        }

        public bool GetMostDetailedId(CityOrRegion region, CityOrRegion city, out string id)
        {
            id = null;
            var location = GetMostDetailedLocation(region, city);
            if (location != null)
            {
                id = location.Id;
            }
            
            // True only for a non-empty id, so a location with a null or empty id counts as none.
            return !string.IsNullOrEmpty(id);
        }

        public string GetMostDetailedName(CityOrRegion region, CityOrRegion city)
        {
            var location = GetMostDetailedLocation(region, city);
            if (location != null)
            {
                return location.Name;
            }

            return AllRussia.Name;
        }

        public CityOrRegion GetMostDetailedLocation(CityOrRegion region, CityOrRegion city)
        {
            // Preference order is a childless region, then the city, then any region. A region
            // with children plus a city gives the city. A childless region plus a city gives the
            // region, since it is itself a settlement.
            if (region != null && !region.HasChildren)
            {
                return region;
            }

            if (city != null)
            {
                return city;
            }

            if (region != null)
            {
                return region;
            }

            return null;
        }
    }
}
