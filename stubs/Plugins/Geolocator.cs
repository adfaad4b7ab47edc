// Stand-in for Plugin.Geolocator: the current position is the one the phone was given (`gps LAT LON`).
using System;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public Position(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public interface IGeolocator
    {
        double DesiredAccuracy { get; set; }
        bool IsGeolocationAvailable { get; }
        bool IsGeolocationEnabled { get; }
        Task<Position> GetPositionAsync(TimeSpan? timeout = null);
    }
}

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        static Position position;

        public static IGeolocator Current { get; } = new GeolocatorImplementation();

        // Called by the phone: the device's fix from now on.
        public static void SetPosition(double latitude, double longitude)
        {
            position = new Position(latitude, longitude);
        }

        class GeolocatorImplementation : IGeolocator
        {
            public double DesiredAccuracy { get; set; } = 100;
            public bool IsGeolocationAvailable => true;
            public bool IsGeolocationEnabled => true;

            // null while the phone has no fix.
            public Task<Position> GetPositionAsync(TimeSpan? timeout = null)
            {
                var p = position;
                return Task.FromResult(p == null ? null : new Position(p.Latitude, p.Longitude));
            }
        }
    }
}
