/*
 * Rates the network by polling each interface that is up and not loopback, then rating the highest
 * reported speed. Only CheckConnection updates ConnectionSpeed, so the value stays as it is until
 * the next call.
 */
using System.Linq;
using System.Net.NetworkInformation;

namespace Dorvira.PhoneServices
{
    /// <summary>
    /// Rates the fastest working network connection; Unknown until CheckConnection runs or when
    /// there is none.
    /// </summary>
    public class ConnectionSpeedManager
    {
        /// <summary>
        /// NetworkInterface.Speed is in bits per second, so High starts at 10 Mbit/s and Normal at
        /// 1 Mbit/s; for example, a 5 Mbit/s interface rates Normal.
        /// </summary>
        private const long HighSpeed = 10000000;
        private const long NormalSpeed = 1000000;

        public ConnectionSpeed ConnectionSpeed { get; private set; }

        public void CheckConnection()
        {
            var speeds = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up
                            && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(n => n.Speed)
                .ToList();

            // The empty case must be tested first, because Max throws on an empty sequence.
            if (!speeds.Any())
                ConnectionSpeed = ConnectionSpeed.Unknown;
            else if (speeds.Max() >= HighSpeed)
                ConnectionSpeed = ConnectionSpeed.High;
            else if (speeds.Max() >= NormalSpeed)
                ConnectionSpeed = ConnectionSpeed.Normal;
            else
                ConnectionSpeed = ConnectionSpeed.Low;
        }
    }
}
