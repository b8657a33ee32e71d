/*
 * Derives the trial state from an install date kept in Application.Current.Properties and
 * publishes it through static properties. Load needs Application.Current in place and should run
 * after any change to licenceType; it records the first-run time as the install date, then sets
 * TestPeriodExpired, SoftwareLicenseType, SoftwareVersionTrail and DaysLeft.
 */
using Microsoft.AppCenter.Analytics;
using System;
using Xamarin.Forms;

namespace NetSpeed2.Helper
{
    public static class VersionHelper
    {
        public static LicenseType licenceType = LicenseType.trail;
        static TimeSpan TrailTime = TimeSpan.FromDays(31);
        public static string ReleaseDate = "28092021";
        static string installDateFile { get; set; }
        public static string DaysLeft { get; set; }
        public static bool TestPeriodExpired { get; set; }
        static DateTime InstallDate { get; set; }
        public static string SoftwareLicenseType { get; set; }
        public static bool SoftwareVersionTrail { get; set; }

        public static void Load()
        {
            if (Application.Current.Properties.ContainsKey("InstallDate"))
                InstallDate = Convert.ToDateTime(Application.Current.Properties["InstallDate"]);
            else
            {
                Application.Current.Properties["InstallDate"] = DateTime.Now.ToString();
                InstallDate = DateTime.Now;
            }

            if (licenceType == (LicenseType.trail))
            {
                // Expired once the current time passes the install date plus 31 days.
                TestPeriodExpired = (InstallDate + TrailTime < DateTime.Now);
                SoftwareLicenseType = "License type: Trail Version";
                SoftwareVersionTrail = true;
            } 
            else
            {
                // Non-trial licenses never expire; any type other than full reads as Private.
                TestPeriodExpired = false;
                SoftwareLicenseType = (licenceType == (LicenseType.full)) 
                                    ? "License type: Pro Version" 
                                    : "License type: Private Version" ;
                SoftwareVersionTrail = false;
            }

            // TimeSpan.Days truncates: an install 10 days and 1 hour ago leaves 20 days 23 hours,
            // shown as 20 days left.
            int days = (InstallDate + TrailTime - DateTime.Now).Days;
            if (TestPeriodExpired)
            {
                DaysLeft = ("Test time is over");
                Analytics.TrackEvent("Test time is over");
            }else
                DaysLeft = (days).ToString() + " days left";

        }

   }


}
