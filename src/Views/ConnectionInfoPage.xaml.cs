using Microsoft.AppCenter.Analytics;
using NetSpeed2.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NetSpeed2.Views
{
    // Learn more about making custom code visible in the Xamarin.Forms previewer
    // by visiting https://aka.ms/xamarinforms-previewer
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConnectionInfoPage : ContentPage
    {
        public ConnectionInfoPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A new NetworkInfo is made on every appearance, so returning to the page refreshes all
        /// bound values; the XAML bindings resolve only against it.
        /// </summary>
        protected override void OnAppearing()
        {
            //Binding class to viewmodel
            BindingContext = new NetworkInfo();

            // Event name is the analytics key; renaming it splits usage statistics.
            Analytics.TrackEvent("Navigated to NetwerkInfoPage");
        }
    }
}
