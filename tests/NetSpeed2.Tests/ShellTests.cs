/*
 * Drives the app through a console screen to check the trial gate, the About page and the
 * trial-over page. Each test starts from a new install, may back-date the stored install date and
 * restart, then taps labelled controls and checks the page type, which shell item is visible, the
 * drawn text and the URLs printed when links are tapped.
 */
using System;
using System.Threading.Tasks;
using FormsConsole;
using NetSpeed2.Views;
using Xamarin.Forms;
using Xunit;

namespace NetSpeed2.Tests
{
    public class ShellTests
    {
        /// <summary>
        /// Back-dates the install so the trial check sees an older app. The date is written as text
        /// into the Application properties and saved before the restart, so start-up reads the
        /// saved value.
        /// </summary>
        static async Task<ConsoleScreen> InstalledDaysAgo(int days)
        {
            AppHost.NewInstall();
            Application.Current.Properties["InstallDate"] = DateTime.Now.AddDays(-days).ToString();
            await Application.Current.SavePropertiesAsync();
            return AppHost.Restart();
        }

        [Fact]
        public async Task TrialCheckShowsSpeedTestUntilTheTrialIsOver()
        {
            var screen = AppHost.NewInstall();
            Assert.IsType<SpeedPage>(screen.Page);
            // A fresh install shows the first shell item and hides the second; once the trial is
            // over the two swap.
            Assert.True(screen.Shell.Items[0].IsVisible);
            Assert.False(screen.Shell.Items[1].IsVisible);
            Assert.Contains("== Network Test ==", screen.Draw());

            // A fresh install reports 30 days left, so an install date 32 days back falls past the
            // trial.
            screen = await InstalledDaysAgo(32);
            Assert.IsType<TrailPage>(screen.Page);
            Assert.False(screen.Shell.Items[0].IsVisible);
            Assert.True(screen.Shell.Items[1].IsVisible);
        }

        [Fact]
        public async Task AboutShowsTheTrialAndOpensItsLinks()
        {
            var screen = AppHost.NewInstall();
            await screen.Tap("Info");
            var shown = screen.Draw();

            Assert.Contains("== About ==", shown);
            Assert.Contains("Release: 28092021", shown);
            Assert.Contains("License type: Trail Version 30 days left", shown);
            Assert.Contains("Opening https://homepage.example/#NetSpeedPro", await AppHost.Printed(() => screen.Tap("Download")));
            // The trailing newline makes this match only the bare homepage line, not the longer
            // links that begin with the same text.
            Assert.Contains("Opening https://homepage.example/\n", await AppHost.Printed(() => screen.Tap("Homepage")));
            Assert.Contains("Opening https://homepage.example/software/privacy-policy/", await AppHost.Printed(() => screen.Tap("Privacy-Policy")));
        }

        [Fact]
        public async Task TrialOverPageLinksToTheProVersion()
        {
            var screen = await InstalledDaysAgo(40);

            Assert.Contains("Sorry your trail period is over", screen.Draw());
            Assert.Contains("Opening https://app-vendor.example/#NetSpeedPro", await AppHost.Printed(() => screen.Tap("Download link")));
            await screen.Tap("Info");
            Assert.Contains("License type: Trail Version Test time is over", screen.Draw());
        }
    }
}
