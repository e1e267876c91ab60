using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GarreLix.FileSystem.VShell.Models;

namespace GarreLix.FileSystem.VShell.Controls
{
    /// <summary>
    /// The selection strip's browser (FileSelectionStrip.Browser), written from the strip's calls: the shell's
    /// stores (VirtualShellManager.DisplayItems) above the node tree of the chosen store and the list of the
    /// selected folder's items. SelectedFolder is the folder shown; NavigateTo resolves a text path through the
    /// shell (VirtualShellManager.ResolvePath) and shows the folder it ends on; NeedsRefresh asks for the folder
    /// to be reloaded the next time the browser is loaded or shows a folder. The layout is our choice.
    /// </summary>
    public class FolderBrowser : UserControl
    {
        public static readonly DependencyProperty SelectedFolderProperty = DependencyProperty.Register("SelectedFolder", typeof(VShellNode), typeof(FolderBrowser),
            new UIPropertyMetadata(null, (d, e) => (d as FolderBrowser).ShowFolder(e.NewValue as VShellNode)));

        private readonly ComboBox storeList = new ComboBox();
        private readonly FileSystemNodeTreeView nodeTree = new FileSystemNodeTreeView();
        private readonly ListBox itemList = new ListBox();

        public FolderBrowser()
        {
            storeList.ItemsSource = VirtualShellManager.DisplayItems;
            storeList.DisplayMemberPath = "DisplayName";
            storeList.SelectionChanged += OnStoreChosen;
            itemList.DisplayMemberPath = "Name";
            itemList.MouseDoubleClick += OnItemOpened;

            var panel = new DockPanel();
            DockPanel.SetDock(storeList, Dock.Top);
            DockPanel.SetDock(nodeTree, Dock.Left);
            panel.Children.Add(storeList);
            panel.Children.Add(nodeTree);
            panel.Children.Add(itemList);
            Content = panel;

            Loaded += (sender, e) => RefreshIfNeeded();
        }

        public VShellNode SelectedFolder
        {
            get { return (VShellNode)GetValue(SelectedFolderProperty); }
            set { SetValue(SelectedFolderProperty, value); }
        }

        public bool NeedsRefresh { get; set; }

        /// <summary>
        /// Shows the folder a text path resolves to (absolute, through the store that owns its root); a path
        /// that resolves to nothing leaves the folder shown as it is.
        /// </summary>
        public void NavigateTo(string path)
        {
            VirtualShellManager.ResolvePath(path, state =>
            {
                if (state.Succeeded)
                    SelectedFolder = state.last;
            });
        }

        private void ShowFolder(VShellNode folder)
        {
            RefreshIfNeeded();
            itemList.ItemsSource = folder == null ? null : folder.ChildItems;
        }

        private void RefreshIfNeeded()
        {
            if (!NeedsRefresh || SelectedFolder == null) return;
            NeedsRefresh = false;
            SelectedFolder.Reset(false, null, false, null, false);
        }

        private void OnStoreChosen(object sender, SelectionChangedEventArgs e)
        {
            var store = storeList.SelectedItem as BackupStore;
            if (store == null) return;
            nodeTree.DataContext = store;
            nodeTree.SelectedNodes = store.SelectedNodes;
            var container = storeList.ItemContainerGenerator.ContainerFromItem(store) as ComboBoxItem;
            if (container != null && store.SelectedNodes != null && store.SelectedNodes.Count > 0)
                FileSelectionStrip.SelectBackupCommand.Execute(store, container);
        }

        private void OnItemOpened(object sender, MouseButtonEventArgs e)
        {
            var container = itemList.ItemContainerGenerator.ContainerFromItem(itemList.SelectedItem) as ListBoxItem;
            if (container != null)
                FileSelectionStrip.OpenListItemCommand.Execute(null, container);
        }
    }
}
