/*
 * A string value plus an optional tooltip string, both held as dependency properties so WPF can
 * bind or style them, with ToString exposing the value as display text.
 */
using System.Windows;


namespace GarreLix.UIControls.Containers
{
    public class ListItem : DependencyObject
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(string), typeof(ListItem), new UIPropertyMetadata(null));
        public string Value
        {
            get { return (string)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public static readonly DependencyProperty ToolTipProperty = DependencyProperty.Register("ToolTip", typeof(string), typeof(ListItem), new UIPropertyMetadata(null));
        public string ToolTip
        {
            get { return (string)GetValue(ToolTipProperty); }
            set { SetValue(ToolTipProperty, value); }
        }

        /// <summary>
        /// Returns Value unchanged, so an item whose Value was never set yields null.
        /// </summary>
        public override string ToString()
        {
            return this.Value;
        }

    }
}
