/*
 * Android launcher activity. It starts the ads SDK, then after base creation installs the Android
 * callbacks and stores its version strings and itself in statics, refreshing them on each resume.
 * It also starts an in-app purchase update without awaiting it. A user setting makes the first
 * argument true only on the first launch.
 */
using Android.App;
using Android.Content.PM;
using Android.Gms.Ads;
using Android.OS;

using BaseballStats.Maui.Models;
using BaseballStats.Maui.Utilities;

namespace BaseballStats.Maui;

[Activity(Theme = "@style/Maui.SplashTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density)]
public class MainActivity : MauiAppCompatActivity
{
    protected override void OnCreate(Bundle? bundle)
    {
        MobileAds.Initialize(this);

        base.OnCreate(bundle);
        // This runs after base.OnCreate and before the purchase update, so Util.Callbacks and the
        // version statics are ready when that update starts.
        UpdateStatics();

        if (!UserSettings.HaveUpdatedInAppPurchase)
        {
            // The task is discarded, so startup does not wait on the purchase update and its
            // exceptions are not observed here.
            _ = MauiUtils.UpdateInAppPurchasesAsync(true, null, false);
            UserSettings.HaveUpdatedInAppPurchase = true;
        }
        else
            _ = MauiUtils.UpdateInAppPurchasesAsync(false, null, false);
    }

    protected override void OnResume()
    {
        // This refreshes before base.OnResume so the statics point at the activity being resumed.
        UpdateStatics();
        base.OnResume();
    }

    public static string ApplicationVersion { get; set; }
    public static string ApplicationVersionWithInfo { get; set; }
    public static MainActivity CurrentMainActivity { get; private set; }

    public void UpdateStatics()
    {
        Util.Callbacks = new DroidBaseballStatsCallbacks();
        ApplicationVersion = AppInfo.VersionString;
        ApplicationVersionWithInfo = $"{ApplicationVersion} ({AppInfo.BuildString})";
        CurrentMainActivity = this;
    }
}
