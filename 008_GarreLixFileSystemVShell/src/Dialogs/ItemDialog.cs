using System;
using System.Windows;
using System.Windows.Controls;
using GarreLix.FileSystem.VShell.Models;

namespace GarreLix.FileSystem.VShell.Dialogs
{
    /// <summary>
    /// The node set view's item window, in its plainest form (a window built in code): it shows the
    /// item it is pointed at (name, full name and set) and follows the view's current item (Item).
    /// The view opens one at a time, without waiting, and closes it when it is hidden; ClosedCallback
    /// runs once the window has closed.
    /// </summary>
    public class ItemDialog : Window
    {
        private readonly TextBlock nameText = new TextBlock { FontWeight = FontWeights.Bold };
        private readonly TextBlock pathText = new TextBlock { TextWrapping = TextWrapping.Wrap };
        private readonly TextBlock kindText = new TextBlock();
        private TreeItem item;

        public ItemDialog()
        {
            Width = 360;
            SizeToContent = SizeToContent.Height;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var body = new StackPanel { Margin = new Thickness(8) };
            body.Children.Add(nameText);
            body.Children.Add(pathText);
            body.Children.Add(kindText);
            Content = body;
        }

        public Action ClosedCallback { get; set; }

        public TreeItem Item
        {
            get { return item; }
            set
            {
                item = value;
                Title = value != null ? value.Name : "";
                nameText.Text = value != null ? value.Name : "";
                pathText.Text = value != null ? value.FullName : "";
                kindText.Text = value != null ? value.Kind.ToString() : "";
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            if (ClosedCallback != null)
                ClosedCallback();
        }
    }
}
