// Stand-in for the Xamarin.Essentials package (its device calls throw here): a location from the environment.
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// How exact a location fix is to be.
    /// </summary>
    public enum GeolocationAccuracy
    {
        Default
    }

    /// <summary>
    /// A request for the current location.
    /// </summary>
    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout)
        {
            DesiredAccuracy = accuracy;
            Timeout = timeout;
        }

        public GeolocationAccuracy DesiredAccuracy { get; set; }

        public TimeSpan Timeout { get; set; }
    }

    /// <summary>
    /// A position on the earth and when it was taken.
    /// </summary>
    public class Location
    {
        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public DateTimeOffset Timestamp { get; set; }
    }

    /// <summary>
    /// The device's position.
    /// </summary>
    public static class Geolocation
    {
        /// <summary>
        /// A fix taken now at BRIRALIO_LAT and BRIRALIO_LON (invariant numbers), else at 0, 0.
        /// </summary>
        public static Task<Location> GetLocationAsync(GeolocationRequest request)
        {
            return Task.FromResult(new Location
            {
                Latitude = FromEnvironment("BRIRALIO_LAT"),
                Longitude = FromEnvironment("BRIRALIO_LON"),
                Timestamp = DateTimeOffset.UtcNow
            });
        }

        private static double FromEnvironment(string name)
        {
            string text = Environment.GetEnvironmentVariable(name);
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double value) ? value : 0;
        }
    }

    /// <summary>
    /// The device cannot do this.
    /// </summary>
    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException()
        {
        }

        public FeatureNotSupportedException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// The feature is switched off on the device.
    /// </summary>
    public class FeatureNotEnabledException : InvalidOperationException
    {
        public FeatureNotEnabledException()
        {
        }

        public FeatureNotEnabledException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// A needed permission was not granted.
    /// </summary>
    public class PermissionException : UnauthorizedAccessException
    {
        public PermissionException(string message) : base(message)
        {
        }
    }
}
