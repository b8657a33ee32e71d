/*
 * Backs an info page that logs an analytics event whenever it appears and exposes a command that
 * opens an upgrade web page in the browser.
 */
using System;
using System.Windows.Input;
using Microsoft.AppCenter.Analytics;
using NetSpeed2.Helper;
using NetSpeed2.ViewModels;
using Syncfusion.SfGauge.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NetSpeed2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InfoPage : ContentPage
    {
        public InfoPage()
        {
            InitializeComponent();
            // Binding to the page itself lets its XAML reach UpgradeCommand.
            BindingContext = this;
        }

        protected override void OnAppearing()
        {
            Analytics.TrackEvent("Navigated to InfoPage");
        }

        /// <summary>
        /// Each read of this property builds a new Command.
        /// </summary>
        public ICommand UpgradeCommand => new Command(async () =>
        {
            await Browser.OpenAsync("https://homepage.example/#NetSpeedPro");
        });
    }
}
