/*
 * Maps a bool to Visible for true and Collapsed for false, and maps Visible back to true and any
 * other Visibility to false, for WPF bindings.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;

namespace Pop3Downloader
{
    public class BoolToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                return (bool)value ? Visibility.Visible : Visibility.Collapsed;
            }
            catch
            {
                // A null or non-bool value fails the cast and falls back to showing the element.
                return Visibility.Visible;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                return ((Visibility)value) == Visibility.Visible ? true : false;
            }
            catch
            {
                // A null or non-Visibility value converts back as true.
                return true;
            }
        }
    }
}
