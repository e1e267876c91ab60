/*
 * Does the reverse of BoolToVisibilityConverter: true hides the element as Collapsed and false
 * shows it, and converting back maps Visible to false.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;

namespace Pop3Downloader
{
    public class InverseBoolToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                return (bool)value ? Visibility.Collapsed : Visibility.Visible;
            }
            catch
            {
                // A null or non-bool value falls back to hiding the element.
                return Visibility.Collapsed;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                return ((Visibility)value) == Visibility.Visible ? false : true;
            }
            catch
            {
                // A null or non-Visibility value converts back as false.
                return false;
            }
        }
    }
}
