using System.Windows;
using System.Windows.Controls;

namespace GarreLix.FileSystem.VShell.Dialogs
{
    /// <summary>
    /// Picks a folder path for the filter editor (the node set view's PickPath): a path field with a
    /// browse button (the system's folder browser) above OK and Cancel; SelectedPath is the path
    /// given.
    /// </summary>
    public class PathPicker : ChoiceWindow
    {
        private readonly TextBox pathBox = new TextBox { MinWidth = 300 };

        public PathPicker()
        {
            Title = "Path";
            var browse = new Button { Content = "...", Width = 24, Margin = new Thickness(4, 0, 0, 0) };
            browse.Click += (s, e) =>
            {
                using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
                {
                    dialog.SelectedPath = pathBox.Text;
                    if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        pathBox.Text = dialog.SelectedPath;
                }
            };
            var row = new DockPanel();
            DockPanel.SetDock(browse, Dock.Right);
            row.Children.Add(browse);
            row.Children.Add(pathBox);
            Body.Children.Add(row);
        }

        public string SelectedPath
        {
            get { return pathBox.Text; }
            set { pathBox.Text = value; }
        }
    }
}
