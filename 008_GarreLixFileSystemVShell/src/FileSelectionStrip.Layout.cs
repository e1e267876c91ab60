using System.Windows;
using System.Windows.Input;
using GarreLix.FileSystem.VShell.Controls;

namespace GarreLix.FileSystem.VShell
{
    /// <summary>
    /// The strip's designer half, written in code (the first commit has no FileSelectionStrip.xaml): the strip
    /// holds its folder browser, starts the shell on its first Loaded, follows the node tree's selection
    /// (NodeSelectedEvent) and binds its three commands to its handlers. The browser raises the commands: a
    /// store chosen in its store list (SelectBackupCommand, the store as parameter, from the store's
    /// ComboBoxItem), an item of its list opened (OpenListItemCommand, from the ListBoxItem) and a node to go
    /// to (NavigateToNodeCommand, the node as parameter). The commands and the layout are our choice.
    /// </summary>
    public partial class FileSelectionStrip
    {
        public static readonly RoutedCommand SelectBackupCommand = new RoutedCommand("SelectBackup", typeof(FileSelectionStrip));
        public static readonly RoutedCommand OpenListItemCommand = new RoutedCommand("OpenListItem", typeof(FileSelectionStrip));
        public static readonly RoutedCommand NavigateToNodeCommand = new RoutedCommand("NavigateToNode", typeof(FileSelectionStrip));

        internal FolderBrowser Browser;

        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;
            _contentLoaded = true;

            Browser = new FolderBrowser();
            Browser.Loaded += OnContentLoaded;
            Content = Browser;

            Loaded += OnLoaded;
            AddHandler(FileSystemNodeTreeView.NodeSelectedEvent, new RoutedEventHandler((sender, e) => OnNodeChosen(sender, (NodeMoveEventArgs)e)));
            CommandBindings.Add(new CommandBinding(SelectBackupCommand, OnBackupSelected, CanSelectBackup));
            CommandBindings.Add(new CommandBinding(OpenListItemCommand, OnOpenListItem, CanOpenListItem));
            CommandBindings.Add(new CommandBinding(NavigateToNodeCommand, OnNavigateToNode, CanNavigateToNode));
        }
    }
}
