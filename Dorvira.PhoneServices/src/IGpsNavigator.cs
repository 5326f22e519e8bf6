using System;

namespace Dorvira.PhoneServices
{
    public interface IGpsNavigator
    {
        /// <summary>
        /// Raised for each new position between Start and Stop.
        /// </summary>
        event EventHandler<LocationChangedEventAgrs> LocationChanged;

        void Start();

        void Stop();

        /// <summary>
        /// Calls back once with the current position, whether or not Start was called; a failed
        /// fix gives NaN coordinates.
        /// </summary>
        void GetLocation(Action<GeoPoint> callback);
    }
}
