/*
 * Wraps the colour from InningSelectedToColorConverter.DoConvert in a SolidColorBrush, so
 * properties that need a brush follow the same rules: a bool selection flag plus an optional
 * parameter whose first letter picks the team. One-way only.
 */
using BaseballStats.Maui.Utilities;

using Microsoft.Maui.Graphics;

using System;
using System.Globalization;
using Microsoft.Maui.Controls;
namespace BaseballStats.Maui.ValueConverters
{
    public class InningSelectedToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return new SolidColorBrush(InningSelectedToColorConverter.DoConvert((bool)value, (string)parameter));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
