// Stand-in for the WPF Toolkit's WatermarkTextBox (assembly WPFToolkit.Extended; no registry serves it): a TextBox
// that shows its Watermark text greyed while it is empty and unfocused. The code names the toolkit's namespace
// Microsoft.Windows.Controls, its XAML the later Xceed.Wpf.Toolkit; the second derives from the first.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Microsoft.Windows.Controls {
	public class WatermarkTextBox : TextBox {
		public static readonly DependencyProperty WatermarkProperty =
			DependencyProperty.Register("Watermark", typeof(object), typeof(WatermarkTextBox), new PropertyMetadata(null, (d, e) => ((WatermarkTextBox)d).Refresh()));

		public object Watermark {
			get { return GetValue(WatermarkProperty); }
			set { SetValue(WatermarkProperty, value); }
		}

		protected override void OnTextChanged(TextChangedEventArgs e) { base.OnTextChanged(e); Refresh(); }
		protected override void OnGotKeyboardFocus(System.Windows.Input.KeyboardFocusChangedEventArgs e) { base.OnGotKeyboardFocus(e); Refresh(); }
		protected override void OnLostKeyboardFocus(System.Windows.Input.KeyboardFocusChangedEventArgs e) { base.OnLostKeyboardFocus(e); Refresh(); }

		void Refresh() {
			if (string.IsNullOrEmpty(Text) && !IsKeyboardFocused && Watermark != null)
				Background = new VisualBrush(new TextBlock { Text = Watermark.ToString(), Foreground = Brushes.Gray, Margin = new Thickness(2, 0, 0, 0) }) {
					Stretch = Stretch.None, AlignmentX = AlignmentX.Left
				};
			else
				ClearValue(BackgroundProperty);
		}
	}
}

namespace Xceed.Wpf.Toolkit {
	public class WatermarkTextBox : Microsoft.Windows.Controls.WatermarkTextBox {
	}
}
