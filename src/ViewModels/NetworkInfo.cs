/*
 * Gathers facts about the device's network, both for display and for the saved test record. The
 * constructor starts three lookups that finish later. The public-IP lookup fills HostInfo and then
 * the IP-based coordinates, the GPS lookup fills the GPS coordinates and text, and the IPv6 lookup
 * fills IPv6. Each setter raises a change notification only when the value really changes. Host
 * name, connection profiles, access state, local IPv4 addresses and network name are not stored
 * but recomputed on every read, and most failures are reported to crash tracking instead of being
 * thrown.
 */
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using NetSpeed2.Models;
using NetSpeed2.Services;
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Essentials;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows.Input;
using System.Net.Http;
using System.Globalization;


namespace NetSpeed2.ViewModels
{

    public class NetworkInfo : CommonBase
    {
        private double _IpLongitude;
        private double _IpLatitude;
        private double _GpsLongitude;
        private double _GpsLatitude;
        private string _gpsLocation;
        private string _ipLocation;
        private string _IPv6;
        /// <summary>
        /// Created anew by each getGpsLocation call and handed to the location request.
        /// </summary>
        private CancellationTokenSource cts;
        public IpInfoModel HostInfo { get; set; }



        /// <summary>
        /// The two async void loaders return at their first await and getIpv6 runs on the thread
        /// pool, so their values arrive later through property change notifications.
        /// </summary>
        public NetworkInfo()
        {
            HostInfo = new IpInfoModel();
            loadIpInfo();
            getGpsLocation();
            getIpv6();
        }


        /// <summary>
        /// Builds a maps query from the current GPS coordinates; until the lookup succeeds, both
        /// are 0.
        /// </summary>
        public ICommand ShowGPSLocationCommand => new Command(async (parameter) =>
        {
            await Browser.OpenAsync($"http://www.google.com/maps/?q={GpsLatitude},{GpsLongitude}", BrowserLaunchMode.SystemPreferred);
        });

        public ICommand ShowIPLocationCommand => new Command(async (parameter) =>
        {
            await Browser.OpenAsync($"http://www.google.com/maps/?q={IpLatitude},{IpLongitude}", BrowserLaunchMode.SystemPreferred);
        });

        public double IpLongitude
        {
            get => _IpLongitude;

            set
            {
                if (_IpLongitude == value)
                    return;
                _IpLongitude = value;
                OnPropertyChanged();
            }
        }
        public double IpLatitude
        {
            get => _IpLatitude;

            set
            {
                if (_IpLatitude == value)
                    return;
                _IpLatitude = value;
                OnPropertyChanged();
            }
        }
        public double GpsLongitude
        {
            get => _GpsLongitude;

            set
            {
                if (_GpsLongitude == value)
                    return;
                _GpsLongitude = value;
                OnPropertyChanged();
            }
        }
        public double GpsLatitude
        {
            get => _GpsLatitude;

            set
            {
                if (_GpsLatitude == value)
                    return;
                _GpsLatitude = value;
                OnPropertyChanged();
            }
        }
        public string gpsLocation
        {
            get => _gpsLocation;

            set
            {
                if (_gpsLocation == value)
                    return;
                _gpsLocation = value;
                OnPropertyChanged();
            }
        }
        public string ipLocation
        {
            get => _ipLocation;

            set
            {
                if (_ipLocation == value)
                    return;
                _ipLocation = value;
                OnPropertyChanged();
            }
        }
        public string HostName
        {
            get
            {
                string hostName = string.Empty;
                try
                {
                    // If the lookup throws, the error is reported and the getter returns an empty
                    // string.
                    hostName = Dns.GetHostName();
                }
                catch (Exception ex)
                {

                    Crashes.TrackError(ex);
                }
                return hostName;
            }
        }


        public string IPv6
        {
            get => _IPv6;

            set
            {
                if (_IPv6 == value)
                    return;
                _IPv6 = value;
                OnPropertyChanged();
            }
        }
        private async void getGpsLocation()
        {
            try
            {
                // Medium accuracy with a 10-second timeout bounds how long the lookup may wait.
                var request = new GeolocationRequest(GeolocationAccuracy.Medium, TimeSpan.FromSeconds(10));
                cts = new CancellationTokenSource();
                var location = await Geolocation.GetLocationAsync(request, cts.Token);
                // A null location would throw here and land in the last catch, which shows "Unable
                // to get location".
                GpsLatitude = location.Latitude;
                GpsLongitude = location.Longitude;
                // The display text rounds to four decimals, e.g. 12.345678 becomes 12.3457, while
                // the properties keep full precision for the maps link.
                gpsLocation = $"Latitude {Math.Round(GpsLatitude, 4)}\nLongitude {Math.Round(GpsLongitude, 4)}";
            }
            catch (FeatureNotSupportedException fnsEx)
            {
                gpsLocation = "Not supported on device";
                 Crashes.TrackError(fnsEx);
            }
            catch (FeatureNotEnabledException fneEx)
            {
                gpsLocation = "Not enabled on device";
                 Crashes.TrackError(fneEx);
            }
            catch (PermissionException pEx)
            {
                gpsLocation = "Permission exception";
                 Crashes.TrackError(pEx);
            }
            catch (Exception ex)
            {
                gpsLocation = "Unable to get location";
                 Crashes.TrackError(ex);
            }
        }

        public void getIpv6()
        {
            // The request runs on the thread pool, so getIpv6 returns at once and IPv6 is set
            // later from a background thread; without internet access nothing is requested and
            // IPv6 stays null.
            var client = new HttpClient();
             Task.Run(async () =>
            {
                try
                {
                    if (Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet)
                    {
                        var result = await client.GetStringAsync("https://api64.ipify.org");
                        IPv6 = result;
                        // A dotted IPv4 reply is at most 15 characters, so any reply shorter than
                        // 16 is treated as having no IPv6 address and is blanked; because the raw
                        // reply is assigned first, listeners are notified of it before the check.
                        IPv6 = IPv6.Length < 16 ? string.Empty : IPv6;
                    }
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }
                // Reached after both success and a caught error, because the catch swallows the
                // exception.
                client.Dispose();
            });
        }

        private void getIpLocation()
        {
            // Parsing with the en-US culture makes the decimal point work on devices whose culture
            // uses a comma; a missing or malformed value throws, and loadIpInfo's catch reports
            // it, leaving the IP coordinates as they were.
            IpLatitude = Double.Parse(HostInfo.lat, NumberStyles.Number, CultureInfo.CreateSpecificCulture("en-US"));
            IpLongitude = Double.Parse(HostInfo.lon, NumberStyles.Number, CultureInfo.CreateSpecificCulture("en-US"));
            ipLocation = $"Latitude {Math.Round(IpLatitude, 4)}\nLongitude {Math.Round(IpLongitude, 4)}";
        }


        public string ConnectionProfiles
        {
            get
            {
                string result = string.Empty;
                foreach (var item in Connectivity.ConnectionProfiles)
                {
                    // Joins the profiles with newlines and no leading separator, e.g. two profiles
                    // give "first\nsecond"; with no profiles the result is empty.
                    result += result == string.Empty ? item.ToString() : "\n" + item.ToString();
                }
                return result;
            }
        }
        public string NetworkAccess
        {
            get
            {
                return Connectivity.NetworkAccess.ToString();
            }
        }

        public string LocalIPv4Adress
        {
            get
            {
                string result = string.Empty;

                // Both None and Unknown count as no access; any other level, even local-only
                // access, goes on to list addresses.
                if (Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.None && Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Unknown)
                {
                    try
                    {
                        var host = Dns.GetHostEntry(Dns.GetHostName());
                        foreach (var ip in host.AddressList)
                        {
                            // Only IPv4 addresses are kept; if none remain the result is an empty
                            // string, and the message below appears only when the lookup throws.
                            if (ip.AddressFamily == AddressFamily.InterNetwork)
                            {
                                result += result == string.Empty ? ip.ToString() : "\n" + ip.ToString();
                            }
                        }
                    }
                    catch (Exception)
                    {
                        result = "No network adapters with an IPv4 address in the system!";
                    }
                }
                else
                {
                    result = "No Network Access";
                }
                return result;
            }
        }
        public string NetworkName
        {
            get
            {
                // Delegated to the platform's registered IGetSSID implementation and queried
                // afresh on each read.
                return DependencyService.Get<IGetSSID>().GetSSID();
            }
        }






        public async void loadIpInfo()
        {
            // Without full internet access the method does nothing and HostInfo stays the blank
            // IpInfoModel made in the constructor.
            if (Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet)
            {
                try
                {
                    string filter = "isp,org,as,asname,lat,lon,query";
                    var httpWebResponseIpInfo = await WebRequest.Create("http://ip-api.com/json/?fields=" + filter).GetResponseAsync();

                    StreamReader streamReader = new StreamReader(httpWebResponseIpInfo.GetResponseStream());
                    var response = await streamReader.ReadToEndAsync();
                    streamReader.Close();
                    httpWebResponseIpInfo.Close();

                    var result = JsonConvert.DeserializeObject<IpInfoModel>(response);

                    #region Reflection Method 
                    // Copies each property of the parsed reply onto the property with the same
                    // name on the existing HostInfo, so that object instance is kept and only its
                    // values change; properties with no match are ignored.
                    var resultProperties = result.GetType().GetProperties();
                    foreach (var item in resultProperties)
                    {
                        var wert = item.GetValue(result, null);
                        string name = item.Name;


                        if (HostInfo == null)
                        {
                            HostInfo = new IpInfoModel();
                        }

                        foreach (var host in HostInfo.GetType().GetProperties())
                        {
                            if (name == host.Name)
                            {
                                host.SetValue(HostInfo, wert);
                            }
                        }
                    }
                    // Called only after HostInfo holds the new lat and lon, since it parses them.
                    getIpLocation();
                    #endregion
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }
            }
        }




    }
}
