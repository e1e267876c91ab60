/*
 * Converts between a fraction and a percent for binding, for example 0.25 and 25.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace Pop3Downloader
{
    /* Convert doubles for slider */
    public class PercentConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed double; other types throw on the cast.
            return 100 * (double)value;
        }
        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            return (double)value / 100;
        }
    }
    
}
