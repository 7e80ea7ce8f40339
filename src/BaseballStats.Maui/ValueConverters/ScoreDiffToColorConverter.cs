/*
 * Colours a signed score difference: positive values take the home theme colour, negative values
 * the visitor colour, and zero falls back to the application's LightTextColor resource.
 */
using BaseballStats.Maui.Models;
using BaseballStats.Maui.Utilities;

using System;
using System.Globalization;

using Microsoft.Maui.Controls;
namespace BaseballStats.Maui.ValueConverters
{
    public class ScoreDiffToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The bound value must be a boxed sbyte; a boxed int or other numeric type fails this
            // unboxing cast even when its value would fit.
            var scoreDiff = (sbyte)value;
            if (scoreDiff > 0)
            {
                return MauiUtils.GetThemeColor("HomeWordColor");
            }
            else if (scoreDiff < 0)
            {
                return MauiUtils.GetThemeColor("VisitorWordColor");
            }
            else
            {
                return Application.Current.Resources["LightTextColor"];
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
