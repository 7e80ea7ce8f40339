/*
 * Shared page helpers for theme colors, the era picker, in-app upgrades, feedback email and ad
 * visibility. The upgrade flow is the core. The era picker handler asks for an upgrade when ads
 * are on and a later era is chosen. RequestUpgradeAsync then buys through the in-app billing
 * plugin, simulates a purchase, or does nothing, depending on BSSettings.InAppPurchaseMode.
 * UpdateInAppPurchasesAsync recomputes Util.ShowAds from that mode, the saved HaveUpgraded flag
 * and the store's purchase list. Util.ShowAds is the state all of these read, and several paths
 * follow a change to it with BaseballViewModel.Instance.NotifyAdChanged.
 */
using BaseballStats.Maui.Models;
using static BaseballStats.Maui.Models.Util;
using BaseballStats.Maui.ViewModels;
using Plugin.InAppBilling;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Graphics;
using System.Net.NetworkInformation;


namespace BaseballStats.Maui.Utilities;

public static class MauiUtils
{
    /// <summary>
    /// Reads the resource named by name plus "Dark" or "Light" for the current requested theme, so
    /// "Accent" in dark mode reads "AccentDark".
    /// </summary>
    public static Color GetThemeColor(string name)
    {
        var darkMode = Microsoft.Maui.Controls.Application.Current.RequestedTheme == AppTheme.Dark;
        return (Color)Microsoft.Maui.Controls.Application.Current.Resources[name + (darkMode ? "Dark" : "Light")];
    }

    public static async Task HandleEraPicker_SelectedIndexChanged(Microsoft.Maui.Controls.Picker picker,
        Microsoft.Maui.Controls.Page page, Action<int> setEraIndex, Action reevaluateAfterUpgrade)
    {
        // ShowingUpgrade blocks re-entry while an upgrade prompt is in progress, for example when
        // this event fires again during the awaits below; both normal exits clear it.
        if (BaseballViewModel.Instance.ShowingUpgrade)
        {
            return;
        }
        BaseballViewModel.Instance.ShowingUpgrade = true;
        // A negative index means nothing is selected, so the guard is released before returning.
        if (picker.SelectedIndex < 0)
        {
            BaseballViewModel.Instance.ShowingUpgrade = false;
            return;
        }
        // The chosen era is applied first, so a user without ads, or one picking era 0, keeps it
        // with no prompt.
        setEraIndex(picker.SelectedIndex);
        if (Util.ShowAds && picker.SelectedIndex > 0)
        {
            // Keeps the requested index across the alert and purchase awaits.
            var attemptSelectedIndex = picker.SelectedIndex;
            if (await page.DisplayAlert("Upgrade required", "This will allow changing eras and remove ads. Please show your support for Baseball Odds!", "Upgrade", "Cancel"))
            {
                await RequestUpgradeAsync(page);
            }
            // ShowAds settles the outcome: if ads are still on, the era reverts to 0; if they are
            // off, the attempted era is restored, so index 3 stays 3 after a purchase.
            setEraIndex(Util.ShowAds ? 0 : attemptSelectedIndex);
            if (!Util.ShowAds)
            {
                // If the ad was removed, we're no longer constrained to the first era,
                // so re-evaluate the eras we can show
                reevaluateAfterUpgrade();
            }
        }
        BaseballViewModel.Instance.ShowingUpgrade = false;
    }


    public static void PageWithEraPicker_Appearing(Microsoft.Maui.Controls.Picker eraPicker)
    {
        // The <Page.Resources> binding in .xaml raises binding errors with no way to disable them, so
        // do the initialization here
        if (eraPicker.Items == null || eraPicker.Items.Count == 0)
        {
            // Binds ItemsSource to EraChoices only while the picker is still empty, so repeated
            // Appearing events don't rebind it.
            eraPicker.SetBinding(Microsoft.Maui.Controls.Picker.ItemsSourceProperty, "EraChoices");
        }
        if (eraPicker.SelectedIndex < 0)
        {
            // Restores the saved era only when nothing is selected, keeping any selection already
            // made.
            eraPicker.SelectedIndex = BaseballViewModel.Instance.EraIndex;
        }
    }
    /// <summary>
    /// Set only by a simulated purchase and never reset here, so once one is done in SimulatedByApp
    /// mode, later updates keep ShowAds off.
    /// </summary>
    private static bool DidSimulatedPurchase { get; set; }

    /// <summary>
    /// Runs one purchase attempt according to InAppPurchaseMode. Only the store path calls
    /// UpdateInAppPurchasesAsync, which recomputes ShowAds; the AlwaysOn and SimulatedByApp paths
    /// leave ShowAds untouched.
    /// </summary>
    public static async Task RequestUpgradeAsync(Microsoft.Maui.Controls.Page page)
    {
        Logger.Log($"top of RequestUpgrade, mode is {BSSettings.InAppPurchaseMode}");
        InAppBillingPurchase? result = null;
        if (BSSettings.InAppPurchaseMode == InAppPurchaseMode.AlwaysOn)
        {
            Logger.Log("RU: mode is AlwaysOn, nothing to do here");
        }
        else if (BSSettings.InAppPurchaseMode == InAppPurchaseMode.SimulatedByApp)
        {
            Logger.Log($"RU: SimulatedByApp, so \"buying\"");
            // Waits briefly, then records the simulated purchase, which UpdateInAppPurchasesAsync
            // reads later.
            await Task.Delay(300);
            DidSimulatedPurchase = true;
        }
        else
        {
            try
            {
                Logger.Log("RU: connecting to CIAB");
                var connected = await CrossInAppBilling.Current.ConnectAsync(reconnectIfPreviouslyConnected: true);
                Logger.Log($"RU: CIAB returned {connected}");
                if (!connected)
                {
                    var unableToConnectText = "Couldn't connect to In-app billing, try again later.";
                    Callbacks.ShowToast(unableToConnectText, page);
                }
                else
                {
                    //check purchases
                    result = await CrossInAppBilling.Current.PurchaseAsync(Callbacks.InAppProductId, ItemType.InAppPurchase);
                    Logger.Log($"RU: purchased, result is non-null? {result != null}");

                    //possibility that a null came through.
                    await UpdateInAppPurchasesAsync(restorePurchases: true, page, alreadyConnected: true);
                    // The store's purchase list decides, not the PurchaseAsync result. The update
                    // runs on this open connection (alreadyConnected is true, so it doesn't
                    // disconnect) and sets ShowAds. If ShowAds is still true, nothing was bought.
                    // Finalizing happens only when ads are off and the result reports Purchased.
                    if (Util.ShowAds)
                    {
                        var notPurchasedText = "Not purchased";
                        Callbacks.ShowToast(notPurchasedText, page);
                    } else if (result is not null && result.State == PurchaseState.Purchased)
                    {
                        //purchase or subscription exist
                        await CrossInAppBilling.Current.FinalizePurchaseAsync(result.TransactionIdentifier);
                    }
                }
            }
            catch (Exception ex)
            {
                //Something has gone wrong. Fess up.
                var purchaseFailText = "Purchase failed: caught exception " + ex.Message;

                // Any exception from connecting, purchasing or updating becomes a toast, and the
                // finally block still runs.
                Callbacks.ShowToast(purchaseFailText, page);
            }
            finally
            {
                Logger.Log("RU: bottom, disconnecting");
                // Disconnects on every store path, whether it succeeds, fails or throws, because
                // this method opened the connection.
                await CrossInAppBilling.Current.DisconnectAsync();
                Logger.Log("RU: bottom, disconnected");
            }
        }
    }

    /// <summary>
    /// Recomputes Util.ShowAds. AlwaysOn forces ads off, and SimulatedByApp uses
    /// DidSimulatedPurchase. Otherwise the saved HaveUpgraded flag gives a first answer, and with
    /// restorePurchases the store's list can then change the flag and ShowAds. alreadyConnected
    /// means the caller owns the billing connection, so this method neither opens nor closes it.
    /// </summary>
    public static async Task UpdateInAppPurchasesAsync(bool restorePurchases, Microsoft.Maui.Controls.Page page,
        bool alreadyConnected)
    {
        Logger.Log($"top of UpdateIAP, mode is {BSSettings.InAppPurchaseMode}, restorePurchases is {restorePurchases}");
        if (BSSettings.InAppPurchaseMode == InAppPurchaseMode.AlwaysOn)
        {
            Logger.Log("UpdateIAP: faking IAP");
            Util.ShowAds = false;
            BaseballViewModel.Instance.NotifyAdChanged();
        }
        else
        {
            // Ads default to on until one of the modes below shows an upgrade.
            Util.ShowAds = true;
            if (BSSettings.InAppPurchaseMode == InAppPurchaseMode.SimulatedByApp)
            {
                Logger.Log($"UpdateIAP: SimulatedByApp, setting ShowAds to {!DidSimulatedPurchase}");
                Util.ShowAds = !DidSimulatedPurchase;  // Bit of a hack but it works here
                BaseballViewModel.Instance.NotifyAdChanged();
                return;
            }
            else
            {
                // Without restorePurchases this cached value is the final answer, and no
                // NotifyAdChanged is raised for it.
                Util.ShowAds = !UserSettings.HaveUpgraded;
            }
            if (!restorePurchases)
            {
                return;
            }
            try
            {
                if (alreadyConnected)
                {
                    Logger.Log("RU: already connected to CIAB");
                }
                else
                {
                    Logger.Log("RU: connecting to CIAB");
                    var connected = await CrossInAppBilling.Current.ConnectAsync(reconnectIfPreviouslyConnected: true);
                    Logger.Log($"RU: CIAB returned {connected}");
                    if (!connected)
                    {
                        var unableToConnectText = "Couldn't connect to In-app billing, try again later.";
                        Callbacks.ShowToast(unableToConnectText, page);
                        // Returning here still runs the finally block, which disconnects because
                        // alreadyConnected is false.
                        return;
                    }
                }
                //check purchases

                var purchases = await CrossInAppBilling.Current.GetPurchasesAsync(Plugin.InAppBilling.ItemType.InAppPurchase);
                // A null list counts as no purchase; any item whose ProductId matches the app's
                // product counts, whatever its state.
                bool hasUpgraded = purchases?.Any(purchase => purchase.ProductId == Callbacks.InAppProductId) ?? false;

                //possibility that a null came through.
                if (hasUpgraded)
                {
                    //purchase or subscription exist
                    UserSettings.HaveUpgraded = true;
                    // Both the saved flag and the live ShowAds value are updated, so the next call
                    // without restorePurchases also hides ads.
                    Util.ShowAds = false;
                    BaseballViewModel.Instance.NotifyAdChanged();
                }
                else
                {
                    UserSettings.HaveUpgraded = false;
                }

            }
            catch (Exception ex)
            {
                //Something has gone wrong. Fess up.
                var caughtExceptionText = "Caught exception: " + ex.Message;
                // Failures while connecting or querying are shown as a toast, and ShowAds keeps
                // the value derived from the saved flag.
                Callbacks.ShowToast(caughtExceptionText, page);
            }
            finally
            {
                // Only a connection this call opened is closed; with alreadyConnected, the
                // caller's own finally block closes it.
                if (!alreadyConnected)
                {
                    Logger.Log("RU: bottom, disconnecting");
                    await CrossInAppBilling.Current.DisconnectAsync();
                    Logger.Log("RU: bottom, disconnected");
                }
                else
                {
                    Logger.Log("RU: bottom, already connected so doing nothing");
                }
            }
        }
    }

    /// <summary>
    /// Opens the platform mail composer addressed to a fixed feedback address. Exceptions thrown
    /// synchronously by ComposeAsync become toasts and a completed task; a failure that surfaces
    /// later in the returned task reaches the caller's await instead.
    /// </summary>
    public static Task SendEmailAsync(string subject, string text, Microsoft.Maui.Controls.Page page)
    {
        try
        {
            return Email.ComposeAsync(new EmailMessage
            {
                To = new List<String> { "feedback@mail.example" },
                Subject = subject,
                Body = text
            });
        }
        catch (FeatureNotSupportedException notSupportedEx)
        {
            // Email is not supported on this device
            Callbacks.ShowToast("Unable to send email on this device: " + notSupportedEx.Message, page);
        }
        catch (Exception ex)
        {
            Callbacks.ShowToast("Failed sending email: " + ex.Message, page);
        }
        return Task.CompletedTask;
    }

    /// <summary>
    /// Ads show only when Util.ShowAds is on and a network connection is available. If the network
    /// check throws, the ad is shown anyway.
    /// </summary>
    public static bool AdShouldBeVisible()
    {
        if (!Util.ShowAds)
        {
            return false;
        }
        try
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }
        catch (Exception)
        {
            // Errs toward showing the ad when availability can't be determined.
            return true;
        }
    }
}
