using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace GarreLix.FileSystem.VShell.Dialogs
{
    /// <summary>
    /// The shell's filter window, in its plainest form (a window built in code): one for the whole
    /// shell (PluginPaths.ActiveFilterDialog), shown without waiting, its search text set from the
    /// chosen disk item's type name. The node set view shows it again after it was hidden, so a close
    /// by the user only hides it (our choice: a closed window can't be shown again); ClosedCallback
    /// runs then, and the view marks it as not shown.
    /// </summary>
    public class FilterDialog : Window
    {
        private readonly TextBox searchBox = new TextBox { MinWidth = 240 };

        public FilterDialog()
        {
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var body = new StackPanel { Margin = new Thickness(8) };
            body.Children.Add(searchBox);
            Content = body;
        }

        public Action ClosedCallback { get; set; }

        public string SearchText
        {
            get { return searchBox.Text; }
            set { searchBox.Text = value; }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (e.Cancel)
                return;
            e.Cancel = true;
            Hide();
            if (ClosedCallback != null)
                ClosedCallback();
        }
    }
}
