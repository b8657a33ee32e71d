/*
 * Holds the figures and context of one test run. DownloadSpeed, UploadSpeed, LanName and TestTime
 * raise PropertyChanged when set to a different value, so bound views update live; the remaining
 * auto-properties raise nothing, so a view bound to them only shows the value present when the
 * binding was applied.
 */
using System;

namespace NetSpeed2.Models
{
    public class TestModel : CommonBase
    {
        private double _DownloadSpeed;

        public double DownloadSpeed
        {
            get { return _DownloadSpeed; }
            set {
                // Plain == on double: NaN never equals itself, so assigning NaN again still raises
                // the event.
                if (_DownloadSpeed == value)
                    return;
                _DownloadSpeed = value;
                OnPropertyChanged(nameof(DownloadSpeed));
            }
        }

        private double _UploadSpeed;

        public double UploadSpeed
        {
            get { return _UploadSpeed; }
            set 
            {
                if (_UploadSpeed == value)
                    return;
                _UploadSpeed = value;
                OnPropertyChanged(nameof(UploadSpeed));
            }
        }


        private string _LanName;

        public string LanName
        {
            get { return _LanName; }
            set 
            {
                if (_LanName == value)
                    return;
                _LanName = value;
                OnPropertyChanged(nameof(LanName));
            }
        }

        
        private DateTime _TestTime;

        public DateTime TestTime
        {
            get { return _TestTime; }
            set {
                // DateTime equality compares ticks and ignores Kind, so equal ticks with a
                // different Kind count as unchanged.
                if (_TestTime == value)
                    return;
                _TestTime = value;
                OnPropertyChanged(nameof(TestTime));
            }
        }

        public string Hostname { get; set; }
        public string LocalIPv4Adress { get; set; }
        public string NetworkName { get; set; }
        public string ConnectionProfiles { get; set; }
        public int TestTimeSpan { get; set; }
        public double DownloadloadTestData { get; set; }
        public double UploadTestData { get; set; }
        public string PublicIPv4Adress { get; set; }
        public string PublicIPv6Adress { get; set; }
        public string ISP { get; set; }
        public string Organization { get; set; }
        /// <summary>
        /// IP-based and GPS coordinates are kept apart, each as double, while IpInfoModel holds lat
        /// and lon as strings.
        /// </summary>
        public double IpLongitude { get; set; }
        public double IpLatitude { get; set; }
        public double GpsLongitude { get; set; }
        public double GpsLatitude { get; set; }
        public string gpsLocation { get; set; }
        public string ipLocation { get; set; }

    }
}
