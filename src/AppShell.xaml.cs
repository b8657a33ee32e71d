/*
 * Sets up the app's Shell by registering the Syncfusion license and page routes, then shows one of
 * its first two top-level items depending on whether the test period has expired.
 */
using System;
using NetSpeed2.Views;
using System.Windows.Input;
using Xamarin.Forms;
using NetSpeed2.Helper;
using Syncfusion.Licensing;

namespace NetSpeed2
{
    public partial class AppShell : Shell
    {
        public AppShell()
        {
            // The license is registered before InitializeComponent builds the XAML's controls.
            SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");

            InitializeComponent();
            // Binding to itself lets the XAML bind to CommandSetupPage and InfoCommand.
            BindingContext = this;
            // Each page is registered under its type name, so GoToAsync(nameof(...)) can resolve
            // it.
            Routing.RegisterRoute(nameof(HistoryPage),typeof(HistoryPage));
            Routing.RegisterRoute(nameof(HistoryDetailPage), typeof(HistoryDetailPage));
            Routing.RegisterRoute(nameof(SetupPage), typeof(SetupPage));
            Routing.RegisterRoute(nameof(SpeedPage), typeof(SpeedPage));
            Routing.RegisterRoute(nameof(InfoPage), typeof(InfoPage));
            Routing.RegisterRoute(nameof(ConnectionInfoPage), typeof(ConnectionInfoPage));
            Routing.RegisterRoute(nameof(TrailPage), typeof(TrailPage));

            // Only one of the first two items stays visible, so Items must hold at least two
            // entries.
            if (VersionHelper.TestPeriodExpired)
            {
                Items[0].IsVisible = false;
            }
            else
            {
                Items[1].IsVisible = false;
            }
        }


        /// <summary>
        /// Each read builds a new Command, and the flyout closes only after navigation finishes.
        /// </summary>
        public ICommand CommandSetupPage => new Command(async () =>
        {
            await Shell.Current.GoToAsync(nameof(SetupPage));
            FlyoutIsPresented = false;
        });


        public ICommand InfoCommand => new Command(async () =>
        {
            await Shell.Current.GoToAsync(nameof(InfoPage));
            FlyoutIsPresented = false;
        });
    }
}
