/*
 * Value converters for WPF bindings that halve, quarter or negate a double; HalfOffsetConverter
 * halves as well. Each ConvertBack throws NotSupportedException, so these converters only work in
 * one-way bindings.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;


namespace WpfPageTransitions {
    public class HalfConverter : IValueConverter 
    {

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) 
        {
            // The unboxing cast needs the bound value to be a boxed double; a boxed int or a null
            // value throws here instead of converting.
            double inValue = (double)value;

            // For example, 300 yields 150.
            return inValue / 2;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotSupportedException();
        }

        #endregion
    }

    public class QuarterConverter : IValueConverter 
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) 
        {
            double inValue = (double)value;

            // For example, 300 yields 75.
            return inValue / 4;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotSupportedException();
        }

        #endregion
    }

    /// <summary>
    /// Declared without public, unlike the other three, so it is visible only inside its own
    /// assembly.
    /// </summary>
    class NegateConverter : IValueConverter 
    {

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            double inValue = (double)value;

            // For example, 120 yields -120.
            return -inValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotSupportedException();
        }

        #endregion
    }

    public class HalfOffsetConverter : IValueConverter 
    {

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) 
        {
            double inValue = (double)value;

            // Same arithmetic as HalfConverter: 300 yields 150.
            return inValue / 2;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotSupportedException();
        }

        #endregion
    }
}
