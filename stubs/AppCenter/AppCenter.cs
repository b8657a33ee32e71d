// Stand-in for Microsoft.AppCenter.Analytics and Microsoft.AppCenter.Crashes: an analytics
// service is not rebuilt, so each event or error is written as one line to standard error.
using System;

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name) => Console.Error.WriteLine($"[analytics] {name}");
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception) =>
            Console.Error.WriteLine($"[error] {exception.GetType().Name}: {exception.Message}");
    }
}
