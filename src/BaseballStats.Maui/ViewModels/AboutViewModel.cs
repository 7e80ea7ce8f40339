/*
 * Backs the about page. Its commands open external web pages through Launcher, ask Util.Callbacks
 * to rate the app or show another app in the store, and list other apps filtered to those that
 * have a store id for the running platform. It also listens to the shared BaseballViewModel so the
 * remove-ads panel refreshes when ad status changes.
 */
using BaseballStats.Maui.Models;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;

namespace BaseballStats.Maui.ViewModels
{
    public class AboutViewModel : BaseViewModel
    {
        public AboutViewModel()
        {
            Title = "About";
            // Subscribing to the singleton is how this page hears the ad-changed event raised by
            // BaseballViewModel.NotifyAdChanged.
            BaseballViewModel.Instance.PropertyChanged += BaseballViewModel_PropertyChanged;
            GoToHomepageCommand = new Command(() => Launcher.OpenAsync(new Uri("https://talrevel.com/~talrevel/baseball/stats.html")));
            ReviewCommand = new Command(() => Util.Callbacks.RateAppAsync());
            GoToRetrosheetCommand = new Command(() => Launcher.OpenAsync(new Uri("http://retrosheet.org")));
            GoToDicePersonCommand = new Command(() => Launcher.OpenAsync(new Uri("https://thenounproject.com/iconartist")));
            GoToDiceSiteCommand = new Command(() => Launcher.OpenAsync(new Uri("https://thenounproject.com/")));
            // The tapped item arrives as the command parameter and is cast to OtherApp, so the
            // binding must pass the app object itself.
            OtherAppTappedCommand = new Command((otherApp) => OpenOtherAppInStore((OtherApp)otherApp));

            var allApps = new[]
            {
                new OtherApp("Airport Guides", "Get terminal maps and information for over 90 airports around the world!", "airportguides.png", "com.example.AirportGuides", "airport-guides/id0000000000"),
            };

            // Only Android and iOS keep any apps, and only apps with a non-empty id for that
            // store; every other platform gets an empty list, so nothing is offered.
            switch (DeviceInfo.Platform.ToString())
            {
                case "Android":
                    OtherApps = allApps.Where(app => !String.IsNullOrEmpty(app.AndroidAppId)).ToList();
                    break;
                case "iOS":
                    OtherApps = allApps.Where(app => !String.IsNullOrEmpty(app.IosAppId)).ToList();
                    break;
                default:
                    OtherApps = new List<OtherApp>();
                    break;
            }
        }
        public List<OtherApp> OtherApps
        {
            get;
        }

        /// <summary>
        /// A null or empty property name means all properties changed, so the panel is refreshed in
        /// that case as well.
        /// </summary>
        private void BaseballViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // If ad status changes, forward it
            if (String.IsNullOrEmpty(e.PropertyName) ||
                e.PropertyName == BaseballViewModel.AdChangedPropertyName)
            {
                OnPropertyChanged(nameof(RemoveAdsPanelVisibility));
            }
        }
        public bool RemoveAdsPanelVisibility => Models.Util.ShowAds;

        public void OpenOtherAppInStore(OtherApp otherApp)
        {
            // On platforms other than Android and iOS the id stays empty, so the store callback is
            // skipped instead of being called without an id.
            var appId = string.Empty;
            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                appId = otherApp.AndroidAppId;
            }
            else if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                appId = otherApp.IosAppId;
            }
            if (!String.IsNullOrEmpty(appId))
            {
                Util.Callbacks.ShowAppInStoreAsync(appId);
            }
        }
        public ICommand GoToHomepageCommand { get; }
        public ICommand ReviewCommand { get; }
        public ICommand GoToRetrosheetCommand { get; }
        public ICommand GoToDicePersonCommand { get; }
        public ICommand GoToDiceSiteCommand { get; }
        public ICommand OtherAppTappedCommand { get; }
    }
}
