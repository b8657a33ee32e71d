/*
 * Runs the speed test from its page and checks the order of reported statuses, the measured speeds
 * and what reaches history. A shared helper starts a new install, sets the test length to 5 and
 * records each TestStatus change. Each test taps Start and polls until a condition holds before
 * asserting, covering a full run, a cancel during download and an unreachable upload server.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FormsConsole;
using NetSpeed2.Models;
using NetSpeed2.ViewModels;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xunit;

namespace NetSpeed2.Tests
{
    public class SpeedTests
    {
        static (ConsoleScreen, NetworkLoadTest, List<string>) SpeedPage()
        {
            var screen = AppHost.NewInstall();
            // Set before any tap so the run picks it up; the saved entry's TestTimeSpan is later
            // expected to equal 5.
            SetupViewModel.Setup.TestTimeSpan = 5;
            var test = (NetworkLoadTest)screen.Page.BindingContext;
            var statuses = new List<string>();
            // Statuses are collected as they change rather than read at the end, so the order of
            // every transition can be asserted. The lock serialises additions in case changes
            // arrive on different threads.
            test.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(test.TestStatus))
                    lock (statuses) statuses.Add(test.TestStatus);
            };
            return (screen, test, statuses);
        }

        [Fact]
        public async Task StartDownloadsUploadsAndSavesTheResult()
        {
            var (screen, test, statuses) = SpeedPage();
            await screen.Tap("Start");
            // The entry is saved after the status is set, and the Cancel button hidden last.
            await AppHost.Until(() => test.TestStatus == "Test completed" && !test.CancelVisible);

            Assert.Equal(new[] { "Download test", "Upload test", "Test completed" }, statuses);
            Assert.True(test.DownloadSpeed > 0);
            Assert.True(test.UploadSpeed > 0);
            var entry = Assert.Single(HistoryViewModel.HistoryCollection);
            Assert.Equal((test.DownloadSpeed, test.UploadSpeed, 5), (entry.DownloadSpeed, entry.UploadSpeed, entry.TestTimeSpan));
            Assert.True(entry.DownloadloadTestData > 0);
            Assert.True(entry.UploadTestData > 0);
            // History is persisted as a JSON string under the "history" property, so it is read
            // back and its first item compared with the in-memory entry.
            var stored = JsonConvert.DeserializeObject<List<TestModel>>((string)Application.Current.Properties["history"]);
            Assert.Equal((entry.TestTime, entry.DownloadSpeed, entry.UploadSpeed), (stored[0].TestTime, stored[0].DownloadSpeed, stored[0].UploadSpeed));
        }

        [Fact]
        public async Task CancelDuringTheDownloadStopsTheTest()
        {
            var (screen, test, statuses) = SpeedPage();
            await screen.Tap("Start");
            // Waiting for a nonzero download speed makes the Cancel tap land while the download is
            // under way.
            await AppHost.Until(() => test.DownloadSpeed > 0);
            await screen.Tap("Cancel");
            await AppHost.Until(() => test.TestStatus == "Test cancelled");

            Assert.Equal(new[] { "Download test", "Test cancelled" }, statuses);
            Assert.Empty(HistoryViewModel.HistoryCollection);
            // A cancelled run adds nothing to history and never creates the stored property.
            Assert.False(Application.Current.Properties.ContainsKey("history"));
        }

        [Fact]
        public async Task AnUnreachableUploadServerEndsTheTest()
        {
            var (screen, test, statuses) = SpeedPage();
            await screen.Tap("Start");
            await AppHost.Until(() => test.DownloadSpeed > 0);
            // No FTP server listens on 127.0.0.2 when the upload connects.
            await AppHost.WhileHostIs("speedtest.example", "127.0.0.2",
                () => AppHost.Until(() => statuses.Contains("Upload test") && !test.CancelVisible));

            // Only the first two statuses are fixed; whatever follows the failed upload is not
            // asserted.
            Assert.Equal(new[] { "Download test", "Upload test" }, statuses.Take(2));
        }
    }
}
