using System.Windows.Input;

namespace GarreLix.FileSystem.VShell.Controls
{
    /// <summary>
    /// The commands of the node list view (FileSysNodeListView.xaml binds each to its handlers):
    /// toggle the detail layout, choose a backup store, move to the parent, choose an item, copy to
    /// the backup, open, mark an item and toggle an item.
    /// </summary>
    public static class NodeListCommands
    {
        public static readonly RoutedUICommand ToggleDetails = new RoutedUICommand("ToggleDetails", "ToggleDetails", typeof(NodeListCommands));
        public static readonly RoutedUICommand SelectStore = new RoutedUICommand("SelectStore", "SelectStore", typeof(NodeListCommands));
        public static readonly RoutedUICommand MoveToParent = new RoutedUICommand("MoveToParent", "MoveToParent", typeof(NodeListCommands));
        public static readonly RoutedUICommand SelectItem = new RoutedUICommand("SelectItem", "SelectItem", typeof(NodeListCommands));
        public static readonly RoutedUICommand CopyToBackup = new RoutedUICommand("CopyToBackup", "CopyToBackup", typeof(NodeListCommands));
        public static readonly RoutedUICommand Open = new RoutedUICommand("Open", "Open", typeof(NodeListCommands));
        public static readonly RoutedUICommand MarkItem = new RoutedUICommand("MarkItem", "MarkItem", typeof(NodeListCommands));
        public static readonly RoutedUICommand ToggleItem = new RoutedUICommand("ToggleItem", "ToggleItem", typeof(NodeListCommands));
    }
}
