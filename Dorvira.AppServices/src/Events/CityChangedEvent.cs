/*
 * Message object carrying the id of the newly chosen city, set at construction.
 */
namespace Dorvira.AppServices.Events
{
    public class CityChangedEvent
    {
        public CityChangedEvent(string newCityId)
        {
            NewCityId = newCityId;
        }

        public string NewCityId { get; set; }
    }
}
