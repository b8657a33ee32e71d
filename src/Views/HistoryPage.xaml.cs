/*
 * Shows the saved test history; each time the page appears it reloads the history list and records
 * a navigation event for analytics.
 */
using NetSpeed2.ViewModels;
using Microsoft.AppCenter.Analytics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NetSpeed2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistoryPage : ContentPage
    {
        public HistoryPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            HistoryViewModel.Load();
            Analytics.TrackEvent("Navigated to HistoryPage");
        }
    }
}
