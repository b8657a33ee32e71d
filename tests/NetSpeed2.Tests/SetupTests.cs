/*
 * Checks that setup choices apply at once and survive a restart: the theme is switched to Light
 * and the test time to 5 seconds, then both are seen in the stored properties and shown again
 * after a restart.
 */
using System.Threading.Tasks;
using NetSpeed2.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace NetSpeed2.Tests
{
    public class SetupTests
    {
        [Fact]
        public async Task ChoicesApplyAtOnceAndAreKeptForTheNextStart()
        {
            var screen = AppHost.NewInstall();
            await screen.Tap("Setup");
            // A new install starts with Dark and 10 seconds selected; each picker prints its
            // selection, then its options in brackets.
            Assert.Contains("[1] Dark (System | Light | Dark)", screen.Draw());
            Assert.Contains("[2] 10 seconds (", screen.Draw());

            await screen.Tap("Dark", "Light");
            Assert.Equal(OSAppTheme.Light, Application.Current.UserAppTheme);
            await screen.Tap("10 seconds", "5 seconds");
            Assert.Equal(5, SetupViewModel.Setup.TestTimeSpan);

            await screen.Tap("Speed Test");
            // The theme is stored by its enum number: OSAppTheme.Light is 1.
            Assert.Equal("{\"ColorMode\":1,\"TestTimeSpan\":5}", Application.Current.Properties["setup"]);
            // Sleep saves Properties to the file that Restart reads back.
            await Application.Current.SendSleepAsync();

            screen = AppHost.Restart();
            Assert.Equal(OSAppTheme.Light, Application.Current.UserAppTheme);
            Assert.Equal(5, SetupViewModel.Setup.TestTimeSpan);
            await screen.Tap("Setup");
            Assert.Contains("[1] Light (", screen.Draw());
            Assert.Contains("[2] 5 seconds (", screen.Draw());
        }
    }
}
