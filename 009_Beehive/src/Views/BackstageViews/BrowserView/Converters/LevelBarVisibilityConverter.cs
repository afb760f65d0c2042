/*
 * Decides whether one of three bars is visible from a level string, with the converter parameter
 * giving the bar number 1, 2 or 3. ConvertBack is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Beehive.Views.BackstageViews.BrowserView.Converters
{
    class LevelBarVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var strLevelFrom = value as string;
            if (strLevelFrom == null)
                return Visibility.Collapsed;

            // The parameter must be an integer string, or int.Parse throws. Example: for the value
            // "Level 2", bars 1 and 2 are visible and bar 3 is collapsed. Bar 1 only needs the
            // text to contain "Level".
            var barLevel = int.Parse(parameter as string);
            switch (barLevel)
            {
                case 1:
                    return strLevelFrom.Contains("Level") ? Visibility.Visible : Visibility.Collapsed;
                case 2:
                    return strLevelFrom.Equals("Level 2") || strLevelFrom.Equals("Level 3")
                               ? Visibility.Visible
                               : Visibility.Collapsed;
                case 3:
                    return strLevelFrom.Equals("Level 3") ? Visibility.Visible : Visibility.Collapsed;
                default:
                    return Visibility.Collapsed;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

    }
}
