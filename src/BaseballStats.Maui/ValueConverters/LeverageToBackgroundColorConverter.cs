/*
 * Maps a float leverage index to a theme colour: Util sorts the index into a LeverageCategory, and
 * each category looks up its own resource key. The value must be a boxed float, and ConvertBack
 * always throws.
 */
using BaseballStats.Maui.Models;

using Microsoft.Maui.Controls;

using System;
using System.Globalization;

namespace BaseballStats.Maui.ValueConverters
{
    public class LeverageToBackgroundColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (Util.LeverageCategoryFromLeverageIndex((float)value))
            {
                case LeverageCategory.VeryHigh:
                    return Utilities.MauiUtils.GetThemeColor("LeverageVeryHighColor");
                case LeverageCategory.High:
                    return Utilities.MauiUtils.GetThemeColor("LeverageHighColor");
                case LeverageCategory.Medium:
                    return Utilities.MauiUtils.GetThemeColor("LeverageMediumColor");
                // Low shares its branch with default, so any category not listed above also gets
                // the low colour.
                case LeverageCategory.Low:
                default:
                    return Utilities.MauiUtils.GetThemeColor("LeverageLowColor");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
