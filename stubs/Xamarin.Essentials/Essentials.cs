// Stand-in for Xamarin.Essentials (a device): only what the app calls, answered from this machine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum NetworkAccess { Unknown, None, Local, Internet }

    public enum ConnectionProfile { Unknown, Cellular, Ethernet, WiFi }

    public static class Connectivity
    {
        static IEnumerable<NetworkInterface> Up => NetworkInterface.GetAllNetworkInterfaces()
            .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);

        public static NetworkAccess NetworkAccess =>
            Up.Any(n => n.GetIPProperties().GatewayAddresses.Count > 0) ? NetworkAccess.Internet
            : Up.Any() ? NetworkAccess.Local : NetworkAccess.None;

        public static IEnumerable<ConnectionProfile> ConnectionProfiles => Up.Select(n =>
            n.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 ? ConnectionProfile.WiFi
            : n.NetworkInterfaceType == NetworkInterfaceType.Wwanpp || n.NetworkInterfaceType == NetworkInterfaceType.Wwanpp2 ? ConnectionProfile.Cellular
            : n.NetworkInterfaceType.ToString().Contains("Ethernet") ? ConnectionProfile.Ethernet
            : ConnectionProfile.Unknown).Distinct().ToList();
    }

    public enum GeolocationAccuracy { Medium }

    /// <summary>The fix below is at once, so accuracy and time-out change nothing.</summary>
    public class GeolocationRequest
    {
        /// <summary>
        /// Both arguments are ignored in this stub; real Essentials uses them for the location
        /// request.
        /// </summary>
        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout) { }
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public static class Geolocation
    {
        /// <summary>The fix is GPS_LOCATION as "latitude,longitude"; unset means location is off.</summary>
        public static Task<Location> GetLocationAsync(GeolocationRequest request, CancellationToken cancelToken)
        {
            var fix = Environment.GetEnvironmentVariable("GPS_LOCATION");
            if (string.IsNullOrEmpty(fix))
                throw new FeatureNotEnabledException("Location services are not enabled on device.");
            var parts = fix.Split(',');
            return Task.FromResult(new Location(double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture)));
        }
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException(string message) : base(message) { }
    }

    public class FeatureNotEnabledException : InvalidOperationException
    {
        public FeatureNotEnabledException(string message) : base(message) { }
    }

    public class PermissionException : UnauthorizedAccessException
    {
        public PermissionException(string message) : base(message) { }
    }

    public enum BrowserLaunchMode { SystemPreferred }

    public static class Browser
    {
        public static Task OpenAsync(string uri) => Launcher.OpenAsync(uri);

        /// <summary>
        /// The launch mode is ignored here.
        /// </summary>
        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode) => Launcher.OpenAsync(uri);
    }

    public static class Launcher
    {
        /// <summary>
        /// Only prints the URI, unlike Essentials, which hands it to the system to open.
        /// </summary>
        public static Task OpenAsync(string uri)
        {
            Console.WriteLine($"Opening {uri}");
            return Task.CompletedTask;
        }
    }

    public static class FileSystem
    {
        public static string AppDataDirectory =>
            Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "NetSpeed2")).FullName;
    }
}
