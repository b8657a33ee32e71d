/*
 * Builds the application: loads the saved version state and setup, applies the chosen color theme,
 * then shows the shell.
 */
using NetSpeed2.Helper;
using NetSpeed2.ViewModels;
using Xamarin.Forms;

namespace NetSpeed2
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            // AppShell reads VersionHelper.TestPeriodExpired, so loading comes first.
            VersionHelper.Load();
            SetupViewModel.Load();
            UserAppTheme = SetupViewModel.Setup.ColorMode;

            MainPage = new AppShell();
        }
    }
}
