/*
 * Declares user settings: location permission, the last entered email, name and phone, an email
 * opt-out flag, and the chosen city and region with a flag for whether a location was set.
 */
using Dorvira.AppServices.DataModels;
using Dorvira.AppServices.Tombstoning.DTO;

using CityOrRegion = Dorvira.AppServices.Tombstoning.DTO.CityOrRegion;

namespace Dorvira.AppServices
{
    public interface ISettings
    {
        bool CanUseLocation { get; set; }
        string LastEnteredEmail { get; set; }
        string LastEnteredName { get; set; }
        string LastEnteredPhone { get; set; }

        bool LastDontAcceptEmail { get; set; }

        CityOrRegion City { get; set; }

        CityOrRegion Region { get; set; }

        bool IsLocationSet { get; set; }
    }
}
