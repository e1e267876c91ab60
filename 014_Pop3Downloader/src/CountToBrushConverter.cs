/*
 * Turns an int count into a brush for bindings: blue when the count is above zero, black for zero
 * or below.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Media;

namespace Pop3Downloader
{
    public class CountToBrushConverter : IValueConverter
    {
        /// <summary>
        /// Both brushes are static, created on the first Convert call and then shared by every
        /// instance of the converter.
        /// </summary>
        private static SolidColorBrush defaultBrush = null;
        private static SolidColorBrush highlightBrush = null;
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int li = (int)value;

            if (defaultBrush == null)
                defaultBrush = new SolidColorBrush(Colors.Black);
            if (highlightBrush == null)
                highlightBrush = new SolidColorBrush(Colors.Blue);
            return li > 0?highlightBrush:defaultBrush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting back ignores the brush and always yields 0.
            return 0;
        }
    }
}
