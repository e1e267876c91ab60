/*
 * A data-binding converter between a fraction and a percent. Convert multiplies by 100 and
 * ConvertBack divides by 100, so 0.25 becomes 25 and back. Both directions unbox the value as a
 * double.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace Galrilix.Network.Emails
{
    public class FractionToPercentConverter : System.Windows.Data.IValueConverter
    {
        #region IValueConverter Members
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double percent = (double)value;
            return 100 * percent;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double percent = (double)value;
            return percent / 100.0;
        }
        #endregion
    }
}
