// Stand-in for Google Mobile Ads on Android (Android.Gms.Ads): shows no ad, prints what the app asks for.
using Android.Content;

namespace Android.Gms.Ads
{
    public static class MobileAds
    {
        public static void Initialize(Context context) => Console.WriteLine("ads: initialized");
    }

    public sealed class AdSize
    {
        readonly string _name;

        AdSize(string name) => _name = name;

        public static AdSize Banner { get; } = new("banner");

        public override string ToString() => _name;
    }

    public sealed class AdRequest
    {
        public sealed class Builder
        {
            public AdRequest Build() => new();
        }
    }

    public class AdView
    {
        public AdView(Context context)
        {
        }

        /// <summary>
        /// Plain settable properties here; the Android SDK lets an AdView's ad size and ad unit id
        /// each be set only once.
        /// </summary>
        public AdSize? AdSize { get; set; }
        public string? AdUnitId { get; set; }
        public Views.ViewGroup.LayoutParams? LayoutParameters { get; set; }

        public void LoadAd(AdRequest request) => Console.WriteLine($"ads: {AdSize} ad requested for unit {AdUnitId}");
    }
}
