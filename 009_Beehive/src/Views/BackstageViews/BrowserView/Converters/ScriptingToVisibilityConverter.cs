/*
 * A binding converter that shows an element only when the bound value is exactly the string "Yes",
 * compared case-sensitively. It collapses the element for any other string, for non-strings and
 * for null, and converting back throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Beehive.Views.BackstageViews.BrowserView.Converters
{
    public class ScriptingToVisibilityConverter :IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var strLevelFrom = value as string;
            if (strLevelFrom == null)
                return Visibility.Collapsed;

            return strLevelFrom.Equals("Yes") ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
