/*
 * Holds the platform callbacks and ad flag shared across the app, and sorts a leverage index into
 * four display categories.
 */
namespace BaseballStats.Maui.Models;

public enum LeverageCategory
{
    Low,
    Medium,
    High,
    VeryHigh
}

public static class Util
{
    /// <summary>
    /// Starts null, so it must be assigned before anything is called through it.
    /// </summary>
    public static IBaseballStatsCallbacks Callbacks { get; set; } = null!;

    // Ads show, and the era stays the first one, until the upgrade is found to be purchased.
    public static bool ShowAds { get; set; } = true;

    /// <summary>
    /// Below 0.85 gives Low, below 2.0 gives Medium, below 3.0 gives High, and anything else gives
    /// VeryHigh. So 2.0 is High, and NaN, which fails every comparison, is VeryHigh.
    /// </summary>
    public static LeverageCategory LeverageCategoryFromLeverageIndex(float leverageIndex)
    {
        if (leverageIndex < 0.85f)
        {
            return LeverageCategory.Low;
        }
        if (leverageIndex < 2.0f)
        {
            return LeverageCategory.Medium;
        }
        return leverageIndex < 3.0f ? LeverageCategory.High : LeverageCategory.VeryHigh;
    }

    public static string ToDisplayString(LeverageCategory category)
    {
        return category switch
        {
            LeverageCategory.VeryHigh => "Very high leverage",
            LeverageCategory.High => "High leverage",
            LeverageCategory.Medium => "Medium leverage",
            _ => "Low leverage",
        };
    }
}
