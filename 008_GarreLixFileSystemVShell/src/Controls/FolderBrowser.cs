using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.VShell.Models;

namespace GarreLix.FileSystem.VShell.Controls
{
    /// <summary>
    /// The selection strip's browser (FileSelectionStrip.Browser), written from the strip's calls: the shell's
    /// stores (VirtualShellManager.DisplayItems) above the node tree of the chosen store (activated, so that its
    /// roots are chosen, as path resolution activates a store) and the lists of the selected folder's items: each
    /// set it shows (VShellNode.VisibleNodes: its folders, which the strip opens from the list, and its files) in
    /// the shell's list control, FileSystemNodeListView, one above the other. SelectedFolder is the folder shown;
    /// NavigateTo resolves a text path through the shell (VirtualShellManager.ResolvePath) and shows the folder
    /// it ends on; NeedsRefresh asks for the folder to be reloaded the next time the browser is loaded, becomes
    /// visible again or shows a folder. The layout is our choice.
    /// </summary>
    public class FolderBrowser : UserControl
    {
        public static readonly DependencyProperty SelectedFolderProperty = DependencyProperty.Register("SelectedFolder", typeof(VShellNode), typeof(FolderBrowser),
            new UIPropertyMetadata(null, (d, e) => (d as FolderBrowser).ShowFolder(e.NewValue as VShellNode)));

        private readonly ComboBox storeList = new ComboBox();
        private readonly FileSystemNodeTreeView nodeTree = new FileSystemNodeTreeView();
        private readonly UniformGrid itemLists = new UniformGrid { Columns = 1 };
        private readonly DataTemplate setTemplate;

        public FolderBrowser()
        {
            storeList.ItemsSource = VirtualShellManager.DisplayItems;
            storeList.DisplayMemberPath = "DisplayName";
            storeList.SelectionChanged += OnStoreChosen;
            // The list control shows a set of a folder's kinds (Folder, File) through its ItemTemplate: here a list
            // of the set's nodes by name (our choice). Its own Open command does nothing, so a node is opened as
            // before, by the strip's OpenListItemCommand from the node's ListBoxItem.
            var list = new FrameworkElementFactory(typeof(ListBox));
            list.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("Items"));
            list.SetValue(ItemsControl.DisplayMemberPathProperty, "Name");
            list.AddHandler(Control.MouseDoubleClickEvent, new MouseButtonEventHandler(OnItemOpened));
            setTemplate = new DataTemplate { VisualTree = list };

            var panel = new DockPanel();
            DockPanel.SetDock(storeList, Dock.Top);
            DockPanel.SetDock(nodeTree, Dock.Left);
            panel.Children.Add(storeList);
            panel.Children.Add(nodeTree);
            panel.Children.Add(itemLists);
            Content = panel;

            Loaded += (sender, e) => { if (NeedsRefresh) ShowFolder(SelectedFolder); };
            // A hidden window shown again raises no Loaded: the flag is read when the browser is visible again too,
            // after the other handlers of that show (the host's, which sets it, may run before or after this one).
            IsVisibleChanged += (sender, e) => { if (IsVisible) Dispatcher.BeginInvoke(new Action(() => { if (NeedsRefresh) ShowFolder(SelectedFolder); })); };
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

        /// <summary>
        /// Lists the nodes of each set the folder shows (VisibleNodes, in set order: a folder's Folder set, then
        /// its File set, whose files the shell's file filter has passed), a list control each, which reads a set
        /// that has not been read.
        /// </summary>
        private void ShowFolder(VShellNode folder)
        {
            RefreshIfNeeded();
            itemLists.Children.Clear();
            if (folder == null)
                return;
            foreach (DispatchedOperation set in folder.VisibleNodes.OfType<DispatchedOperation>().ToArray())
                itemLists.Children.Add(new FileSystemNodeListView { ItemTemplate = setTemplate, Node = set });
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
            store.IsActivated = true;
            nodeTree.DataContext = store;
            nodeTree.SelectedNodes = store.SelectedNodes;
            var container = storeList.ItemContainerGenerator.ContainerFromItem(store) as ComboBoxItem;
            if (container != null && store.SelectedNodes != null && store.SelectedNodes.Count > 0)
                FileSelectionStrip.SelectBackupCommand.Execute(store, container);
        }

        private void OnItemOpened(object sender, MouseButtonEventArgs e)
        {
            var list = (ListBox)sender;
            // Only a folder is opened: a file has no sets, so shown as the folder it would blank the view.
            if (list.SelectedItem is TreeNodeBase node && node.Kind == NodeKind.File) return;
            var container = list.ItemContainerGenerator.ContainerFromItem(list.SelectedItem) as ListBoxItem;
            if (container != null)
                FileSelectionStrip.OpenListItemCommand.Execute(null, container);
        }
    }
}
