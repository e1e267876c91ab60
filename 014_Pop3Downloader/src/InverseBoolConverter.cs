/*
 * Negates a boolean in both directions of a WPF binding, so a control can bind to the opposite of
 * a bool property.
 */
#pragma warning disable 1591

namespace Pop3Downloader {
    using System;
    using Pop3Downloader.ViewModels;
    using System.Windows;
    using System.Windows.Controls;
    using System.Linq.Expressions;
    using System.Windows.Controls.Primitives;
    using System.Xml.Serialization;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Ink;


    public class InverseBoolConverter : System.Windows.Data.IValueConverter {
        
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // The cast throws if value is null or not a boxed bool; targetType, parameter and
            // culture are ignored.
            return !((bool)(value));
        }
        
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // Negation undoes itself, so converting back uses the same step as Convert.
            return !((bool)(value));
        }
    }
}
