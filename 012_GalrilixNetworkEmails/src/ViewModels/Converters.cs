/*
 * One-way WPF value converters for display text: one formats a byte count with a unit, the other
 * wraps any value in parentheses. Both return null from ConvertBack.
 */
namespace Galrilix.Network.Emails.ViewModels
{
	using System;

	using System.Windows;
	using System.Windows.Threading;
	using System.Windows.Data;
	using System.Windows.Controls;

	public class ByteSizeConverter : IValueConverter
	{
		public const int BytesPerMegabyte = 1024 * 1024;
		public const int BytesPerKilobyte = 1024;

		public object Convert( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
		{
			// The value must be a boxed int; any other type makes the cast throw.
			int size = (int)value;

			// Integer division picks the largest unit that gives a whole count: 1536 gives
			// 1536/1024 = 1, so it shows "1.50 KB"; 500 shows "500 B". The text uses the thread's
			// current culture, not the culture argument.
			if( size / BytesPerMegabyte > 0 )
			{
				float mb = size / (float)( BytesPerMegabyte );
				return String.Format( "{0:f2} MB", mb );
			}
			else if( size / BytesPerKilobyte > 0 )
			{
				float kb = size / (float)( BytesPerKilobyte );
				return String.Format( "{0:f2} KB", kb );
			}
			else
			{
				return String.Format( "{0} B", size );
			}
		}

		public object ConvertBack( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
		{
			return null;
		}
	}

	public class ParenthesizeConverter : IValueConverter
	{
		public object Convert( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
		{
			// A null value gives "()".
			return "(" + value + ")";
		}

		public object ConvertBack( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
		{
			return null;
		}
	}
}
