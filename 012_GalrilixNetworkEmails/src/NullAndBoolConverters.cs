/*
 * WPF value converters for bindings: one inverts a boolean in both directions, the other reports
 * whether the bound value is null and gives null when converting back.
 */
using System;
using System.Windows.Data;

namespace Galrilix.Network.Emails {
    public class NegateBoolConverter : System.Windows.Data.IValueConverter {

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // A value that is not a bool makes the cast throw InvalidCastException, and null
            // throws NullReferenceException.
            return !(bool)value;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // Negation is its own inverse, so the same expression serves both directions.
            return !(bool)value;
        }
    }
    public class IsNullConverter : System.Windows.Data.IValueConverter {

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            return value == null ? true : false;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // Whether a value was null cannot be turned back into that value.
            return null;
        }
    }
}
