/*
 * Inverts a bound boolean for one-way bindings; the value must be a boxed bool because the cast
 * fails on null or any other type, and ConvertBack always throws.
 */
using System;
using System.Globalization;

using Microsoft.Maui.Controls;

namespace BaseballStats.Maui.ValueConverters
{
    public class BoolToNotBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
