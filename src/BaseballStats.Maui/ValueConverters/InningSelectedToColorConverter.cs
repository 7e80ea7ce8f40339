/*
 * Picks an inning cell's colour from its selected flag and the binding parameter; Convert and the
 * brush converter both go through the static DoConvert, so the rules live in one place.
 */
using BaseballStats.Maui.Utilities;

using Microsoft.Maui.Graphics;

using System;
using System.Globalization;

using Microsoft.Maui.Controls;

namespace BaseballStats.Maui.ValueConverters
{
    public class InningSelectedToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DoConvert((bool)value, (string)parameter);
        }
        public static Color DoConvert(bool value, string parameter)
        {
            if (String.IsNullOrEmpty(parameter))
            {
                return value ? Colors.Red : Colors.White;
            }
            else
            {
                // A parameter starting with "V", such as "V3", gives the visitor theme colour when
                // selected and any other non-empty parameter the home colour; an unselected cell
                // is transparent.
                var forVisitor = parameter.StartsWith("V");
                return value ? MauiUtils.GetThemeColor(forVisitor ? "VisitorWordColor" : "HomeWordColor") : Colors.Transparent;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
