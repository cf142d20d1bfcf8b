// Stand-in for .NET MAUI Essentials: Microsoft.Maui.Devices.Sensors.Geolocation, GeolocationRequest, Location.
// The GPS reports env CALLETIA_LOCATION ("lat,lon"); unset means location services are off, and
// GetLocationAsync throws FeatureNotEnabledException as Essentials does (the app then asks to turn location on).
using System.Globalization;
using Microsoft.Maui.ApplicationModel;

namespace Microsoft.Maui.Devices.Sensors
{
    public enum GeolocationAccuracy { Medium = 3, High = 4 }

    /// <summary>The accuracy and timeout asked for (the stand-in's GPS answers at once, whatever they are).</summary>
    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout) { }
    }

    public class Location
    {
        public Location(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public interface IGeolocation
    {
        Task<Location> GetLocationAsync(GeolocationRequest request, CancellationToken cancelToken);
    }

    public static class Geolocation
    {
        sealed class Impl : IGeolocation
        {
            static Location Read()
            {
                var text = Environment.GetEnvironmentVariable("CALLETIA_LOCATION");
                if (string.IsNullOrWhiteSpace(text)) return null;
                var parts = text.Split(',');
                if (parts.Length == 2
                    && double.TryParse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var lat)
                    && double.TryParse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var lon))
                    return new Location(lat, lon);
                return null;
            }

            public Task<Location> GetLocationAsync(GeolocationRequest request, CancellationToken cancelToken)
            {
                cancelToken.ThrowIfCancellationRequested();
                var location = Read();
                if (location == null)
                    return Task.FromException<Location>(new FeatureNotEnabledException("Location services are not enabled on device."));
                return Task.FromResult(location);
            }
        }

        public static IGeolocation Default { get; } = new Impl();
    }
}
