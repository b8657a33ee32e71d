/*
 * Page that binds to a new NetworkLoadTest, then on each appearance calls HistoryViewModel.Load
 * and logs an App Center event.
 */
using NetSpeed2.ViewModels;
using Microsoft.AppCenter.Analytics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NetSpeed2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SpeedPage : ContentPage
    {

        public SpeedPage()
        {
            InitializeComponent();
            BindingContext = new NetworkLoadTest();

        }

        protected override void OnAppearing()
        {
            // OnAppearing runs every time the page is shown, not just the first time, so Load is
            // repeated on each return.
            HistoryViewModel.Load();
            Analytics.TrackEvent("Navigated to StartPage");
        }
    }


}
