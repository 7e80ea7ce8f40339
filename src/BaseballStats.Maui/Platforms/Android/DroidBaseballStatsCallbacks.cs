/*
 * Android version of the app's platform callbacks. It reads embedded resources, shows toasts,
 * opens the Play Store listing, and reports version text that it reads from MainActivity's static
 * properties.
 */
using Android.Util;
using Android.Widget;

using BaseballStats.Maui.Models;
using BaseballStats.Maui.Utilities;

namespace BaseballStats.Maui;

public class DroidBaseballStatsCallbacks : IBaseballStatsCallbacks
{
    public Task<Stream?> OpenReadStreamFromInstalledLocation(string path)
    {
        string assemblyName = typeof(App).Assembly.GetName().Name;
        // Turns a backslash path into a manifest resource name, so "Data\x.csv" becomes
        // "<assembly>.Data.x.csv". If no resource matches, the completed task holds a null stream.
        return Task.FromResult(typeof(App).Assembly.GetManifestResourceStream($"{assemblyName}." + path.Replace('\\', '.')));
    }

    public void ShowToast(string message, Page page)
    {
        // The page argument is not used. The toast uses the current activity's application
        // context, so CurrentMainActivity must already be set.
        Toast.MakeText(MainActivity.CurrentMainActivity.ApplicationContext, message, ToastLength.Long).Show();
    }

    public Task RateAppAsync()
    {
        return ShowAppInStoreAsync(AppInfo.Current.PackageName);
    }

    public Task ShowAppInStoreAsync(string appId)
    {
        return Microsoft.Maui.ApplicationModel.Launcher.OpenAsync(new Uri($"https://play.google.com/store/apps/details?id={appId}"));
    }

    public string ApplicationVersion => MainActivity.ApplicationVersion;

    public string ApplicationVersionForEmail => MainActivity.ApplicationVersionWithInfo;

    public string OSVersion => "Android " + DeviceInfo.VersionString;

    public string InAppProductId => "removeads";
}
