/*
 * Turns a float leverage index into display text by sorting it with the same Util category mapping
 * the background converter uses, then asking Util for that category's string. One-way only.
 */
using BaseballStats.Maui.Models;

using System;
using System.Globalization;

using Microsoft.Maui.Controls;

namespace BaseballStats.Maui.ValueConverters
{
    public class LeverageToDescriptionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Util.ToDisplayString(Util.LeverageCategoryFromLeverageIndex((float)value));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
