/*
 * Builds the Android view behind an ad control: the handler maps IAdControl to a Google Mobile Ads
 * AdView, creates it as a standard banner with wrap-content sizing, and starts loading an ad as
 * soon as the view is created.
 */
using BaseballStats.Maui.Controls;

#pragma warning disable CA1416 // "Validate platform compatibility" analyzer

namespace BaseballStats.Maui.Platforms.Android.Controls;

public class AdViewHandler : Microsoft.Maui.Handlers.ViewHandler<IAdControl, global::Android.Gms.Ads.AdView>
{
    public AdViewHandler() : base(AdViewMapper)
    {
    }

    protected override global::Android.Gms.Ads.AdView CreatePlatformView()
    {
		var adUnitId = "YOUR_AD_UNIT_ID";

		var adView = new global::Android.Gms.Ads.AdView(this.Context);
        adView.AdSize = global::Android.Gms.Ads.AdSize.Banner;
        adView.AdUnitId = adUnitId;
        global::Android.Widget.LinearLayout.LayoutParams layoutParams = new global::Android.Widget.LinearLayout.LayoutParams(global::Android.Widget.LinearLayout.LayoutParams.WrapContent, global::Android.Widget.LinearLayout.LayoutParams.WrapContent);
        adView.LayoutParameters = layoutParams;
        adView.LoadAd(new global::Android.Gms.Ads.AdRequest.Builder().Build());
		return adView;
    }

    /// <summary>
    /// Starts from the base ViewMapper so the standard view properties still map, and no
    /// ad-specific properties are added to it.
    /// </summary>
    public static Microsoft.Maui.PropertyMapper<IAdControl, AdViewHandler> AdViewMapper = new(Microsoft.Maui.Handlers.ViewHandler.ViewMapper);
}
#pragma warning restore CA1416 // "Validate platform compatibility" analyzer
