/*
 * Detects the user's city from the device position. Detect starts a GPS request and returns a task
 * that the position callback completes later. The callback treats a NaN latitude as an unknown
 * position. Otherwise it asks the data provider for the nearest city and region.
 */
using System;
using Dorvira.AppServices.Exceptions;
using Dorvira.DomainEntities;
using Dorvira.DomainLogic;
using Dorvira.PhoneServices;
using System.Threading.Tasks;

namespace Dorvira.AppServices.DataModels
{
    public class CityDetectionDataModel
    {
        private readonly IDorviraDataProvider _dataProvider;
        private readonly IGpsNavigator _gpsNavigator;

        public CityDetectionDataModel(IDorviraDataProvider dataProvider, IGpsNavigator gpsNavigator)
        {
            _dataProvider = dataProvider;
            _gpsNavigator = gpsNavigator;
        }

        /// <summary>
        /// Turns the callback-based GPS lookup into a task; the result is null when the position or
        /// city is unknown, and any other failure of the request faults the task.
        /// </summary>
        public Task<CityRegionPair> Detect()
        {
            var task = new TaskCompletionSource<CityRegionPair>();
            _gpsNavigator.GetLocation(point => LocationDetected(point, task));
            return task.Task;
        }

        /// <summary>
        /// Runs as async void because it serves as the GPS callback. Every path ends in exactly one
        /// SetResult or SetException, so errors reach the awaiting caller only through the task.
        /// </summary>
        private async void LocationDetected(Dorvira.PhoneServices.GeoPoint geoPoint, TaskCompletionSource<CityRegionPair> task)
        {
            if (double.IsNaN(geoPoint.Lat))
            {
                task.SetResult(null);
                return;
            }

            try
            {
                var cityRegionPair = await _dataProvider.GetNearestCity(geoPoint.Lat, geoPoint.Long);
                task.SetResult(cityRegionPair);
            }
            catch (NotFoundException)
            {
                task.SetResult(null);
            }
            catch (Exception e)
            {
                task.SetException(e);
            }
        }
    }
}
