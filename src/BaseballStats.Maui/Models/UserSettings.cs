/*
 * Two on/off flags stored in Preferences under their property names, each false until first set.
 */
namespace BaseballStats.Maui.Models;

// Kept across starts through Preferences.
public static class UserSettings
{
    public static bool HaveUpdatedInAppPurchase
    {
        get => Preferences.Get(nameof(HaveUpdatedInAppPurchase), false);
        set => Preferences.Set(nameof(HaveUpdatedInAppPurchase), value);
    }

    public static bool HaveUpgraded
    {
        get => Preferences.Get(nameof(HaveUpgraded), false);
        set => Preferences.Set(nameof(HaveUpgraded), value);
    }
}
