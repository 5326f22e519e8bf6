using System.Threading.Tasks;
using Dorvira.AppServices.Exceptions;
using Dorvira.DomainEntities;
using Dorvira.DomainLogic;
using Dorvira.PhoneServices;
using GeoPoint = Dorvira.PhoneServices.GeoPoint;

namespace Dorvira.AppServices.Controllers
{
    /// <summary>
    /// Turns a callback-based GPS fix into a task that resolves to the nearest city, or to null
    /// when no location or city is available; any other failure of the request faults the task.
    /// </summary>
    public class CityDetectionController
    {
        private readonly IDorviraDataProvider _dataProvider;
        private readonly IGpsNavigator _gpsNavigator;

        public CityDetectionController(IDorviraDataProvider dataProvider, IGpsNavigator gpsNavigator)
        {
            _dataProvider = dataProvider;
            _gpsNavigator = gpsNavigator;
        }

        public Task<CityRegionPair> Detect()
        {
            var task = new TaskCompletionSource<CityRegionPair>();

            _gpsNavigator.GetLocation(point => LocationDetected(point, task));

            return task.Task;
        }

        private async void LocationDetected(GeoPoint geoPoint, TaskCompletionSource<CityRegionPair> task)
        {
            // A NaN latitude marks a failed fix, so the task completes with null instead of
            // querying the provider.
            if (double.IsNaN(geoPoint.Lat))
            {
                task.SetResult(null);
                return;
            }

            try
            {
                var city = await _dataProvider.GetNearestCity(geoPoint.Lat, geoPoint.Long);

                task.SetResult(city);
            }
            catch (NotFoundException)
            {
                task.SetResult(null);
            }
            catch (System.Exception e)
            {
                task.SetException(e);
            }
        }
    }
}
