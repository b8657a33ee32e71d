/*
 * Holds seven string fields with change notification; each setter compares the new value with its
 * backing field and raises PropertyChanged only when they differ, so repeated assignments don't
 * refresh bindings.
 */
namespace NetSpeed2.Models
{
    public class IpInfoModel : CommonBase
    {
        private string _isp;

        public string isp
        {
            get => _isp;
            set
            {
                // String equality is by value, and null replacing null counts as unchanged.
                if (_isp != value)
                {
                    _isp = value;
                    // The name is a literal here, so renaming the property means editing this
                    // string too.
                    OnPropertyChanged("isp");
                }
            }
        }

        private string _org;

        public string org
        {
            get => _org;
            set
            {
                if (_org != value)
                {
                    _org = value;
                    OnPropertyChanged("org");
                }
            }
        }

        private string _as;

        /// <summary>
        /// The @ lets the keyword as serve as the property name; bindings and the notification
        /// below see it as plain as.
        /// </summary>
        public string @as
        {
            get => _as;
            set
            {
                if (_as != value)
                {
                    _as = value;
                    OnPropertyChanged("as");
                }
            }
        }

        private string _asname;

        public string asname
        {
            get => _asname;
            set
            {
                if (_asname != value)
                {
                    _asname = value;
                    OnPropertyChanged("asname");
                }
            }
        }

        private string _lat;

        /// <summary>
        /// Latitude and longitude stay text here, whereas TestModel keeps IpLatitude and
        /// IpLongitude as double, so moving values between them needs parsing.
        /// </summary>
        public string lat
        {
            get => _lat;
            set
            {
                if (_lat != value)
                {
                    _lat = value;
                    OnPropertyChanged("lat");
                }
            }
        }

        private string _lon;

        public string lon
        {
            get => _lon;
            set
            {
                if (_lon != value)
                {
                    _lon = value;
                    OnPropertyChanged("lon");
                }
            }
        }

        private string _query;

        public string query
        {
            get => _query;
            set
            {
                if (_query != value)
                {
                    _query = value;
                    OnPropertyChanged("query");
                }

            }
        }
    }
}
