/*
 * Records navigation to this settings page with App Center analytics, maps picker selections onto
 * the shared SetupViewModel.Setup object, and persists them through SetupViewModel.Save when the
 * page disappears. Color-mode choices also change the running app's theme immediately, while test
 * duration only updates the stored setting.
 */
using NetSpeed2.ViewModels;
using System;
using Microsoft.AppCenter.Analytics;
using NetSpeed2.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NetSpeed2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetupPage : ContentPage
    {
        public SetupPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            this.Title = "Setup";
            Analytics.TrackEvent("Navigated to SetupPage");
        }

        protected override void OnDisappearing()
        {
            // Changes are not saved per selection; they are persisted together here as the user
            // leaves the page.
            SetupViewModel.Save();
        }

        private void ColorModePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (sender is Picker picker)
            {
                switch (picker.SelectedItem as string)
                {
                    case "Light":
                        // The chained assignment stores the theme and applies the same value to
                        // the app, so the look changes before saving.
                        Application.Current.UserAppTheme = SetupViewModel.Setup.ColorMode = OSAppTheme.Light;
                        break;
                    case "Dark":
                        Application.Current.UserAppTheme = SetupViewModel.Setup.ColorMode = OSAppTheme.Dark;
                        break;
                    default:
                        // Any other text, including a null selection, falls back to Unspecified,
                        // leaving the theme to the platform.
                        Application.Current.UserAppTheme = SetupViewModel.Setup.ColorMode = OSAppTheme.Unspecified;
                        break;
                }
            }
        }

        private void TestTimeSpanPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (sender is Picker picker)
            {
                switch (picker.SelectedItem as string)
                {
                    // Matching is on the exact item text, so "15 seconds" stores 15; unmatched or
                    // null selections store 10.
                    case "5 seconds":
                        SetupViewModel.Setup.TestTimeSpan = 5;
                        break;
                    case "10 seconds":
                        SetupViewModel.Setup.TestTimeSpan = 10;
                        break;
                    case "15 seconds":
                        SetupViewModel.Setup.TestTimeSpan = 15;
                        break;
                    case "20 seconds":
                        SetupViewModel.Setup.TestTimeSpan = 20;
                        break;
                    default:
                        SetupViewModel.Setup.TestTimeSpan = 10;
                        break;
                }
            }
        }
    }
}
