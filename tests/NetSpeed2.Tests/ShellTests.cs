using System;
using System.Threading.Tasks;
using NetSpeed2.Views;
using Xamarin.Forms;
using Xunit;

namespace NetSpeed2.Tests
{
    public class ShellTests
    {
        [Fact]
        public async Task TrialCheckShowsSpeedTestUntilTheTrialIsOver()
        {
            var screen = AppHost.NewInstall();
            Assert.IsType<SpeedPage>(screen.Page);
            Assert.True(screen.Shell.Items[0].IsVisible);
            Assert.False(screen.Shell.Items[1].IsVisible);
            Assert.Contains("== Network Test ==", screen.Draw());

            Application.Current.Properties["InstallDate"] = DateTime.Now.AddDays(-32).ToString();
            await Application.Current.SavePropertiesAsync();

            screen = AppHost.Restart();
            Assert.IsType<TrailPage>(screen.Page);
            Assert.False(screen.Shell.Items[0].IsVisible);
            Assert.True(screen.Shell.Items[1].IsVisible);
        }
    }
}
