/*
 * Code-behind for the about page: it binds a view model, fills the version span whenever the page
 * appears, and hands button clicks to shared helpers for upgrading, sending feedback email and
 * restoring purchases.
 */
using static BaseballStats.Maui.Models.Util;
using BaseballStats.Maui.Utilities;
using BaseballStats.Maui.ViewModels;

namespace BaseballStats.Maui.Views
{
    public partial class AboutPage : ContentPage
    {
        public AboutPage()
        {
		    InitializeComponent();

            BindingContext = new AboutViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Set on every appearance rather than in the constructor, so the span is filled again
            // each time the page is shown.
            this.ApplicationVersionSpan.Text = Callbacks.ApplicationVersion;
        }

        private void Upgrade_Clicked(object sender, EventArgs e)
        {
            MauiUtils.RequestUpgradeAsync(this);
        }

        private void SendEmail_Clicked(object sender, EventArgs e)
        {
            // The body holds the app version line, then the OS version line, each ending with the
            // platform newline.
            string email_body = "Baseball Stats version " + Callbacks.ApplicationVersionForEmail + System.Environment.NewLine;
            email_body += "OS version " + Callbacks.OSVersion + System.Environment.NewLine;

            MauiUtils.SendEmailAsync("Baseball Stats (Xamarin) feedback",
                                email_body,
                                this);
        }

        private void RestorePurchase_Clicked(object sender, EventArgs e)
        {
            // This page is passed as the page argument, with restorePurchases set and
            // alreadyConnected cleared.
            MauiUtils.UpdateInAppPurchasesAsync(restorePurchases: true,
                                            page: this,
                                            alreadyConnected: false);
        }
    }
}
