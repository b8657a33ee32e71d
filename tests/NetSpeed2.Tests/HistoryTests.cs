/*
 * Checks the history flow end to end: a saved test survives a restart, is listed on the desktop
 * start page, opens from the phone flyout with its details and both map links, and can be deleted,
 * which empties the stored list.
 */
using System;
using System.Threading.Tasks;
using NetSpeed2.Models;
using NetSpeed2.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace NetSpeed2.Tests
{
    public class HistoryTests
    {
        [Fact]
        public async Task SavedTestsAreListedShownAndDeleted()
        {
            var entry = new TestModel
            {
                TestTime = new DateTime(2026, 12, 1, 9, 30, 0),
                DownloadSpeed = 80.5,
                UploadSpeed = 16.25,
                TestTimeSpan = 10,
                ISP = "Loopback",
                GpsLatitude = 48.137154,
                GpsLongitude = 11.576124,
                IpLatitude = 52.52,
                IpLongitude = 13.405,
            };
            AppHost.NewInstall();
            HistoryViewModel.Add(entry);
            // Sleep makes Application save its properties, so the restart below reads the entry
            // back from the file.
            await Application.Current.SendSleepAsync();
            // The list row is the time's default string, then both speeds with two decimals: 80.5
            // becomes 80.50.
            var listed = $"{entry.TestTime} 80.50 Mbit/s 16.25 Mbit/s";

            Assert.Contains(listed, AppHost.Restart().Draw());

            var screen = AppHost.Restart(phone: true);
            // On the phone idiom this row is not on the first page, so the history is reached
            // through its flyout item.
            Assert.DoesNotContain(listed, screen.Draw());
            await screen.Tap("Test History");
            await screen.Tap(listed);
            var shown = screen.Draw();
            Assert.Contains($"== Speed Test {entry.TestTime.ToShortDateString()} {entry.TestTime.ToShortTimeString()} ==", shown);
            Assert.Contains("Download Speed\n80.5 Mbit/s", shown);
            Assert.Contains("Internet Provider\nLoopback", shown);
            // The first "Show location" control opens the GPS coordinates; nth 1 picks the second,
            // which opens the IP coordinates.
            Assert.Contains("Opening http://www.google.com/maps/?q=48.137154,11.576124", await AppHost.Printed(() => screen.Tap("Show location")));
            Assert.Contains("Opening http://www.google.com/maps/?q=52.52,13.405", await AppHost.Printed(() => screen.Tap("Show location", nth: 1)));

            await screen.Input("back");
            Assert.Contains("== Test History ==", screen.Draw());
            // Tapping the control labelled with this glyph must empty the history and store it as
            // an empty JSON array.
            await screen.Tap("\uE74D");
            Assert.Empty(HistoryViewModel.HistoryCollection);
            Assert.Equal("[]", Application.Current.Properties["history"]);
        }
    }
}
