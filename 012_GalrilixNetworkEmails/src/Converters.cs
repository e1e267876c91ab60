/*
 * WPF binding converters that turn view-model values into brushes, booleans and Visibility values
 * for the views. Each maps one value on its own; the only shared state is the pair of brushes
 * cached in static fields by the unread-count converter. Four of the seven catch a failed cast and
 * return a fixed Visibility or bool instead of throwing into the binding. Most ConvertBack methods
 * return null or a constant rather than a reverse mapping.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows;
using System.Windows.Media;

namespace Galrilix.Network.Emails
{
	// foreground color depending on the count of unread emails
	public class UnreadCountToBrushConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Unboxing cast, so value must be a boxed int; a null or another type throws here, and
			// nothing in this method catches it.
			int unreademails = (int)value;

			// Each brush is created on the first call and then reused.
			if (_notreadbrush == null) _notreadbrush = new SolidColorBrush(Colors.Black);
			if (_isreadbrush == null) _isreadbrush = new SolidColorBrush(Colors.Blue);

			// Any positive count, e.g. 3, gives the blue brush; zero or a negative count gives
			// black.
			return unreademails > 0 ? _isreadbrush : _notreadbrush;
		}
		/// <summary>
		/// Static, so every instance and every binding using this converter shares the same two
		/// brushes.
		/// </summary>
		static SolidColorBrush _notreadbrush = null;
		static SolidColorBrush _isreadbrush = null;

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Always returns 0, whatever the input, so a two-way binding would write zero back to
			// the source.
			return 0;
		}
	}

	// makes sure object not null
	public class NotNullToBoolConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Only null maps to false; any other value, including false or an empty string, maps
			// to true.
			return value != null;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
	}

	// converts view layout into Visibility indicator
	public class ListViewModeToVisibilityConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				Visibility vis;
				// The unboxing cast throws for null or a value of another type, which lands in the
				// catch.
				switch ((ViewModels.ViewLayout)value)
				{
					// FlatListView and CombinedView show the element; every other layout collapses
					// it.
					case ViewModels.ViewLayout.FlatListView:
					case ViewModels.ViewLayout.CombinedView:
						vis = Visibility.Visible;
						break;
					default:
						vis = Visibility.Collapsed;
						break;
				}
				return vis;
			}
			catch
			{
				return Visibility.Visible;
			}
		}
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
	}
	public class CategorizedViewToVisibilityConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				Visibility vis;
				switch ((ViewModels.ViewLayout)value)
				{
					// CombinedView is visible here and in the converter above, so both bound parts
					// show at once in that layout.
					case ViewModels.ViewLayout.CategorizedView:
					case ViewModels.ViewLayout.CombinedView:
						vis = Visibility.Visible;
						break;
					default:
						vis = Visibility.Collapsed;
						break;
				}
				return vis;
			}
			catch
			{
				return Visibility.Visible;
			}
		}
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
	}

	// true is shown, false is collapsed
	public class BoolToVisibilityConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				// A null or non-bool value fails the cast and falls back to Visible.
				return (bool)value ? Visibility.Visible : Visibility.Collapsed;
			}
			catch
			{
				return Visibility.Visible;
			}
		}
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				// Only Visible maps back to true; Hidden and Collapsed both give false.
				return (Visibility)value == Visibility.Visible;
			}
			catch
			{
				return true;
			}
		}
	}

	// false is shown, true is collapsed
	public class InverseBoolToVisibilityConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				return !(bool)value ? Visibility.Visible : Visibility.Collapsed;
			}
			catch
			{
				// The fallback is Collapsed, the opposite of BoolToVisibilityConverter, so an
				// unreadable value hides the element.
				return Visibility.Collapsed;
			}
		}
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				// Hidden and Collapsed map back to true; Visible maps back to false.
				return (Visibility)value != Visibility.Visible;
			}
			catch
			{
				return false;
			}
		}
	}

	// shows only objects that are not null
	public class NullToVisibilityConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value != null ? Visibility.Visible : Visibility.Collapsed;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
	}
}
