// Stand-in for Aviad.WPF.Controls.AutoCompleteTextBox (no registry serves the library): a TextBox that offers the
// items of ItemsSource whose text starts with what is typed, raises AutoCompleted when one is picked, and
// InputTerminated when the input ends (Enter, or the box loses the keyboard focus). Only the members the project calls.
using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Aviad.WPF.Controls.Events;

namespace Aviad.WPF.Controls {
	public class AutoCompleteTextBox : TextBox {
		readonly Popup popup = new Popup { StaysOpen = false };
		readonly ListBox list = new ListBox();
		bool setting;

		public AutoCompleteTextBox() {
			popup.Child = list;
			popup.PlacementTarget = this;
			list.MouseUp += (s, e) => Complete();
		}

		/// <summary>The objects offered; each is matched through its ToString().</summary>
		public IEnumerable ItemsSource { get; set; }

		public event EventHandler<AutoCompletedEventArgs> AutoCompleted;
		public event EventHandler<InputTerminatedEventArgs> InputTerminated;

		/// <summary>Sets the text without offering completions.</summary>
		public void SetTextValue(string text) {
			setting = true;
			Text = text;
			setting = false;
			popup.IsOpen = false;
		}

		protected override void OnTextChanged(TextChangedEventArgs e) {
			base.OnTextChanged(e);
			if (setting || ItemsSource == null || string.IsNullOrEmpty(Text)) { popup.IsOpen = false; return; }
			var hits = ItemsSource.Cast<object>().Where(o => o != null && o.ToString().StartsWith(Text, StringComparison.CurrentCultureIgnoreCase)).ToList();
			list.ItemsSource = hits;
			popup.IsOpen = hits.Count > 0;
		}

		protected override void OnPreviewKeyDown(KeyEventArgs e) {
			if (popup.IsOpen && e.Key == Key.Down) { list.SelectedIndex = Math.Min(list.SelectedIndex + 1, list.Items.Count - 1); e.Handled = true; }
			else if (popup.IsOpen && e.Key == Key.Up) { list.SelectedIndex = Math.Max(list.SelectedIndex - 1, 0); e.Handled = true; }
			else if (popup.IsOpen && e.Key == Key.Escape) { popup.IsOpen = false; e.Handled = true; }
			else if (e.Key == Key.Enter) {
				if (popup.IsOpen && list.SelectedItem != null) Complete();
				else Terminate();
				e.Handled = true;
			}
			base.OnPreviewKeyDown(e);
		}

		protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e) {
			base.OnLostKeyboardFocus(e);
			if (!popup.IsKeyboardFocusWithin) Terminate();
		}

		void Complete() {
			var item = list.SelectedItem;
			popup.IsOpen = false;
			if (item == null) return;
			SetTextValue(item.ToString());
			AutoCompleted?.Invoke(this, new AutoCompletedEventArgs(item));
		}

		void Terminate() {
			popup.IsOpen = false;
			InputTerminated?.Invoke(this, new InputTerminatedEventArgs(Text));
		}
	}
}

namespace Aviad.WPF.Controls.Events {
	/// <summary>An offered item was picked.</summary>
	public class AutoCompletedEventArgs : EventArgs {
		public AutoCompletedEventArgs(object completed) { CompletedObject = completed; }
		public object CompletedObject { get; private set; }
	}

	/// <summary>The input ended with the text typed.</summary>
	public class InputTerminatedEventArgs : EventArgs {
		public InputTerminatedEventArgs(string text) { Text = text; }
		public string Text { get; private set; }
	}
}
