/*
 * A XAML-compiled page that builds its layout from markup and logs an App Center event whenever it
 * appears.
 */
using Microsoft.AppCenter.Analytics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NetSpeed2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrailPage : ContentPage
    {
        public TrailPage()
        {
            this.InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // OnAppearing runs on every appearance, not just the first, so each return to this
            // page logs the event again.
            Analytics.TrackEvent("Navigated to TrailPage");
        }
    }
}
