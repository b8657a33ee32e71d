/*
 * Shows the history entry held in the static HistoryViewModel.ModelItem. The title is set from its
 * test time, and two commands open a map in the system browser at its GPS or IP coordinates.
 * ModelItem must be set before the page appears.
 */
using System;
using System.Windows.Input;
using Microsoft.AppCenter.Analytics;
using NetSpeed2.Models;
using NetSpeed2.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NetSpeed2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistoryDetailPage : ContentPage
    {
        public HistoryDetailPage()
        {
            InitializeComponent();
            // Binds the XAML to the page itself so that it can reach the command properties.
            BindingContext = this;
        }

        protected override void OnAppearing()
        {
            Analytics.TrackEvent("Navigated to HistoryDetailPage");
            Title = $"Speed Test {HistoryViewModel.ModelItem.TestTime.ToShortDateString()} {HistoryViewModel.ModelItem.TestTime.ToShortTimeString()}";
        }

        /// <summary>
        /// Each read builds a new Command, and the coordinates are read only when the command runs.
        /// </summary>
        public ICommand ShowGPSLocationCommand =>
            new Command(async (object parameter) 
                => await Browser.OpenAsync($"http://www.google.com/maps/?q={HistoryViewModel.ModelItem.GpsLatitude},{HistoryViewModel.ModelItem.GpsLongitude}", BrowserLaunchMode.SystemPreferred));

        public ICommand ShowIPLocationCommand =>
            new Command(async (object parameter) => 
                await Browser.OpenAsync($"http://www.google.com/maps/?q={HistoryViewModel.ModelItem.IpLatitude},{HistoryViewModel.ModelItem.IpLongitude}", BrowserLaunchMode.SystemPreferred));
    }
}
