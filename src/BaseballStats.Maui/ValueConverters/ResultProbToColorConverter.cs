/*
 * Colours a ResultProb by the favoured team; a home probability of exactly 0.5 counts as home, so
 * ties show the home colour and only values below 0.5 show the visitor colour. One-way only.
 */
using BaseballStats.Maui.Models;
using BaseballStats.Maui.Utilities;

using System;
using System.Globalization;

using Microsoft.Maui.Controls;
namespace BaseballStats.Maui.ValueConverters
{
    public class ResultProbToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var resultProb = (ResultProb)value;
            return resultProb.ProbForHome >= 0.5 ? MauiUtils.GetThemeColor("HomeWordColor") : MauiUtils.GetThemeColor("VisitorWordColor");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
