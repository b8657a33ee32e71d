/*
 * Drives the Network Info page against this machine's network. It checks the values shown for
 * device, connection, provider, addresses and both locations; the GPS line when no fix is set;
 * that the page opens while one address lookup stalls; and that the Linux head starts under a host
 * name that does not resolve.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using FormsConsole;
using NetSpeed2.Services;
using NetSpeed2.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace NetSpeed2.Tests
{
    public class NetworkInfoTests
    {
        /// <summary>
        /// Sets GPS_LOCATION before the new install so the location lookup reads it; null clears
        /// it, so location counts as off.
        /// </summary>
        static async Task<ConsoleScreen> NetworkInfoPage(string gpsLocation)
        {
            Environment.SetEnvironmentVariable("GPS_LOCATION", gpsLocation);
            var screen = AppHost.NewInstall();
            await screen.Tap("Network Info");
            var info = (NetworkInfo)screen.Page.BindingContext;
            // Waits up to 30 seconds for both locations, so both must end up set even when
            // location is off, else the test times out.
            await AppHost.Until(() => info.ipLocation != null && info.gpsLocation != null);
            return screen;
        }

        /// <summary>
        /// A label and its value print as two lines: Box("Device", "host") is "Device", a newline,
        /// then "host".
        /// </summary>
        static string Box(string key, string value) => key + Environment.NewLine + value;

        [Fact]
        public async Task ShowsTheConnectionAsTheServersAnswerIt()
        {
            var screen = await NetworkInfoPage("48.137154,11.576124");
            // The public IPv6 address arrives on its own, after the page has opened.
            await AppHost.Until(() => ((NetworkInfo)screen.Page.BindingContext).IPv6 != null);
            var shown = screen.Draw();

            Assert.Contains(Box("Device", Dns.GetHostName()), shown);
            Assert.Contains(Box("Connection Type", "Ethernet"), shown);
            Assert.Contains(Box("Network", DependencyService.Get<IGetSSID>().GetSSID()), shown);
            Assert.Matches(Box("Local IPv4", @"\d+\.\d+\.\d+\.\d+"), shown);
            // Provider, organization and public addresses are expected as the lookup servers
            // answer them in the test environment, not as values the app computes.
            Assert.Contains(Box("Internet Provider", "Loopback"), shown);
            Assert.Contains(Box("Organization", "This machine"), shown);
            Assert.Contains(Box("Public IPv4", "127.0.0.1"), shown);
            Assert.Contains(Box("Public IPv6", "fd15:3e7d:52a1::1"), shown);
            // GPS is shown rounded to four decimals (48.137154 gives 48.1372, 11.576124 gives
            // 11.5761), while the IP location is shown as given.
            Assert.Contains(Box("GPS Location", "Latitude 48.1372\nLongitude 11.5761"), shown);
            Assert.Contains(Box("IP Location", "Latitude 52.52\nLongitude 13.405"), shown);

            Assert.Contains("Opening http://www.google.com/maps/?q=48.137154,11.576124", await AppHost.Printed(() => screen.Tap("Show location")));
            Assert.Contains("Opening http://www.google.com/maps/?q=52.52,13.405", await AppHost.Printed(() => screen.Tap("Show location", nth: 1)));
        }

        [Fact]
        public async Task GpsLocationIsNotEnabledWithoutAFix()
        {
            var screen = await NetworkInfoPage(null);

            Assert.Contains(Box("GPS Location", "Not enabled on device"), screen.Draw());
        }

        [Fact]
        public async Task OpensWhileApi64IpifyDoesNotAnswer()
        {
            // Takes the connection and never answers, as a stalled network does.
            var stalled = new TcpListener(IPAddress.IPv6Loopback, 443);
            // The listener accepts connections on port 443 of ::1 but never reads or answers, so
            // an HTTPS request to it hangs.
            stalled.Start();
            try
            {
                // Points the IPv6 lookup host at ::1, so its requests reach the stalled listener.
                await AppHost.WhileHostIs("api64.ipify.org", "::1", async () =>
                {
                    var opened = Task.Run(() => NetworkInfoPage(null));
                    // Task.Run lets the wait be bounded: if the 20-second delay finishes first,
                    // Assert.Same fails.
                    Assert.Same(opened, await Task.WhenAny(opened, Task.Delay(TimeSpan.FromSeconds(20))));
                    // The IPv4 address still shows, so that lookup does not wait on the stalled
                    // one.
                    Assert.Contains(Box("Public IPv4", "127.0.0.1"), (await opened).Draw());
                });
            }
            finally
            {
                stalled.Stop();
            }
        }

        [Fact]
        public void StartsWhereTheHostNameDoesNotResolve()
        {
            // The Linux head, new installed, on a host name that no hosts file or DNS knows.
            var start = new ProcessStartInfo("unshare")
            {
                ArgumentList = { "--uts", "sh", "-c", "hostname nowhere.invalid && exec ./NetSpeed2.Linux" },
                WorkingDirectory = AppContext.BaseDirectory,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                Environment = { ["XDG_DATA_HOME"] = Directory.CreateTempSubdirectory("netspeed2-tests-").FullName },
            };
            // unshare --uts gives the child its own host name, so only it is renamed to a reserved
            // .invalid name that never resolves; exec makes the head's exit code the process's;
            // the fresh XDG_DATA_HOME makes it a new install.
            using var head = Process.Start(start);
            // "quit" ends Run after the first draw, so ReadToEnd gets the first screen and returns
            // once the head exits.
            head.StandardInput.WriteLine("quit");
            var shown = head.StandardOutput.ReadToEnd();
            head.WaitForExit();

            // Exit code 0 shows the head started and quit without throwing although its own host
            // name cannot be resolved.
            Assert.Equal(0, head.ExitCode);
            Assert.Contains(Box("Local IPv4", "No network adapters with an IPv4 address in the system!"), shown);
        }
    }
}
