namespace BaseballStats.Maui.Models;

// What the platform does for the shared code; DroidBaseballStatsCallbacks on Android.
public interface IBaseballStatsCallbacks
{
    Task<Stream?> OpenReadStreamFromInstalledLocation(string path);
    void ShowToast(string message, Page page);
    Task RateAppAsync();
    Task ShowAppInStoreAsync(string appId);
    string ApplicationVersion { get; }
    string ApplicationVersionForEmail { get; }
    string OSVersion { get; }
    string InAppProductId { get; }
}
