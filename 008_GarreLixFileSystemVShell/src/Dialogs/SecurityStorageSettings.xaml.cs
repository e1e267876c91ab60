using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;

using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.VShell.Models;
using GarreLix.FileSystem.VShell.Controls;
using GarreLix.FileSystem.VShell.DataProviders;
using SecurityStoreRecord = GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityStorage;
// The shell's store model (the data layer has a record of the name too).
using BackupStore = GarreLix.FileSystem.VShell.Models.BackupStore;
using GarreLix.FileSystem.VShell.Models.Interfaces;
// The shell's node tags and set pages (Models), where the data layer has records of the names too.
using FileNode = GarreLix.FileSystem.VShell.Models.FileNode;
using FolderEntry = GarreLix.FileSystem.VShell.Models.FolderEntry;


namespace GarreLix.FileSystem.VShell.Dialogs
    {
    /// <summary>
    /// Interaction logic for SecurityStorageSettings.xaml
    /// </summary>
    public partial class SecurityStorageSettingsDialog : Window
        {
        #region Public Properties

        public StoreKinds.EntryKind EntryKind
            {
            get
                {
                return entryKind;
                }
            set
                {
                entryKind = value;
                }
            }

        public CategoryLabels InitialEntry
            {
            get
                {
                return itemViewModel;
                }
            set
                {
                itemViewModel = value;

                // Marks that the initial entry is still to be applied on the first kind selection.
                // Window_Loaded clears the flag.
                if(value != null) 
                    IsItemSelected = true;
                }
            }

        public bool IsDetailHidden
            {
            set
                {
                ContentPanel.Visibility = value ? Visibility.Collapsed : Visibility.Visible;
                }
            }

        public CategoryLabels CurrentEntry
            {
            get
                {
                return currentEntry;
                }
            set
                {
                currentEntry = value;
                }
            }

        #endregion


        private StoreKinds.EntryKind entryKind;

        private CategoryLabels itemViewModel = null;

        private CategoryLabels currentEntry = null;

        private bool IsItemSelected { get; set; } = false;

        /// <summary>
        /// Holds one view model per storage kind, created on first selection and reused afterwards,
        /// so switching kinds back and forth keeps each kind's state.
        /// </summary>
        private Dictionary<StoreKinds.EntryKind, CategoryLabels> VModels = new Dictionary<StoreKinds.EntryKind, CategoryLabels>();


        #region Runtime Properties

        private BackupStore namedFolder = null;

        private VShellNode CurrentNamedPath { get; set; } = null;

        #endregion




        private DataTemplate NamedTemplate = null;

        private DataTemplate SystemTemplate = null;

        private DataTemplate CustomTemplate = null;

        private DataTemplate PathTemplate = null;



        public SecurityStorageSettingsDialog()
            {
            InitializeComponent();


            AddHandler(EntryEventSource.EntryChangedEvent, new EntryChangedHandler(OnEntryChanged));
            AddHandler(FileSystemNodeTreeView.NodeSelectedEvent, new NodeSelectedHandler(OnNodeSelected));
            AddHandler(NodeChosenEventSource.NodeChosenEvent, new NodeChosenHandler(Controls_Path_Selected));
            AddHandler(NodeExpandEventSource.NodeExpandedEvent, new NodeNameHandler(OnNodeName));
            }

    private void Window_Loaded(object sender, RoutedEventArgs e)
            {
            // An initial entry preselects the combo item whose kind name matches. This raises
            // Storages_Selection_Changed while IsItemSelected is still true, so the initial values
            // are copied into the view model for that kind.
            if(itemViewModel != null)
                {
                for(int idx = 0; idx < SecurityStoreRecord.KindNames.Length; idx++)
                    if(itemViewModel.EntryKind.ToString() == SecurityStoreRecord.KindNames[idx])
                        {
                        CombobStorages.SelectedIndex = idx;
                        break;
                        }
                
                CurrentNamedPath = itemViewModel.SelectedNode;
                }

            // From here on, kind switches no longer copy InitialEntry, so returning to a kind
            // keeps whatever the user edited there.
            IsItemSelected = false;
            }

        private void Window_Closed(object sender, EventArgs e)
            {
            }

        private void ApplyButton_Click(object sender, RoutedEventArgs e)
            {
            // Apply passes on the current view model's own result, so Apply can still end as a
            // cancel. CurrentEntry is null when no kind was ever selected.
            DialogResult = CurrentEntry.dialogResults;

            Close();
            }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
            {
            DialogResult = false;

            Close();
            }

        /// <summary>
        /// Storage Type Selection
        /// </summary>
        private void Storages_Selection_Changed(object sender, SelectionChangedEventArgs e)
            {
            if(CombobStorages.SelectedIndex > -1)
                {
                CategoryLabel storage = CombobStorages.SelectedItem as CategoryLabel;

                StoreKinds.EntryKind uType;
                // The combo item's kind text must parse as an EntryKind name. An unknown text
                // leaves the current kind and view model untouched.
                if(Enum.TryParse<StoreKinds.EntryKind>(storage.EntryKind, out uType))
                    {
                    EntryKind = uType;

                    // Clears the old template and context before the new one is set, so the
                    // previous kind's template is never shown with the new view model.
                    DetailHost.ContentTemplate = null;
                    DetailHost.DataContext = null;
                    switch(uType)
                        {
                        case StoreKinds.EntryKind.Application_Named_Folders:
                            {
                            if(NamedTemplate == null)
                                NamedTemplate = FindResource("NamedEntryTempl") as DataTemplate;

                            
                            CategoryLabels vModel2;
                            if (!VModels.TryGetValue(uType, out vModel2))
                                {
                                vModel2 = new CategoryLabels(false);
                                vModel2.EntryKind = uType;
                                vModel2.Observers = new ObservableCollection<BackupStore>();

                                // The named-folders list is filled once, from the single category
                                // whose type name is "Application_Named_Folders". Later additions
                                // to that category are not picked up by the cached view model.
                                var nDict = VirtualShellManager.Categories.Where(d => (d.Source.NameObject as FolderTypeInfo).TypeName == "Application_Named_Folders").SingleOrDefault();
                                foreach(var path in nDict.Observers)
                                    vModel2.Observers.Add(path);

                                VModels.Add(uType, vModel2);

                                vModel2.SelectedNodes = new ObservableCollection<VShellNode>();
                                }

                            CurrentEntry = vModel2;

                            if(InitialEntry != null && IsItemSelected)
                                {
                                InitialEntry.CopyTo(CurrentEntry);

                                if(InitialEntry.FileSource != null)
                                    InitialEntry.FileSource.IsCurrent = true;
                                }

                            DetailHost.ContentTemplate = NamedTemplate;
                            DetailHost.Content = CurrentEntry;

                            DetailGrid.DataContext = CurrentEntry;
                            }
                            break;
                        case StoreKinds.EntryKind.Application_Systemic_Folders:
                            {
                            if(SystemTemplate == null)
                                SystemTemplate = FindResource("SysEntryTempl") as DataTemplate;

                            CategoryLabels vModel1;
                            if(!VModels.TryGetValue(uType, out vModel1))
                                {
                                vModel1 = new CategoryLabels(false);
                                vModel1.EntryKind = uType;
                                VModels.Add(uType, vModel1);

                                vModel1.SelectedNodes = new ObservableCollection<VShellNode>();
                                }

                            CurrentEntry = vModel1;

                            if(InitialEntry != null && IsItemSelected)
                                {
                                InitialEntry.CopyTo(CurrentEntry);

                                if(InitialEntry.FileSource != null)
                                    InitialEntry.FileSource.IsCurrent = true;
                                }

                            DetailHost.ContentTemplate = SystemTemplate;
                            DetailHost.Content = CurrentEntry;

                            DetailGrid.DataContext = CurrentEntry;
                            }
                            break;
                        case StoreKinds.EntryKind.Custom_Folder_Storage:
                            {
                            if (CustomTemplate == null)
                                CustomTemplate = FindResource("CustomEntryTempl") as DataTemplate;

                            CategoryLabels vModel4;
                            if (!VModels.TryGetValue(uType, out vModel4))
                                {
                                vModel4 = new CategoryLabels(false);
                                vModel4.EntryKind = uType;
                                VModels.Add(uType, vModel4);

                                vModel4.SelectedNodes = new ObservableCollection<VShellNode>();
                                }

                            CurrentEntry = vModel4;

                            if(InitialEntry != null && IsItemSelected)
                                {
                                InitialEntry.CopyTo(CurrentEntry);

                                if(InitialEntry.FileSource != null)
                                    InitialEntry.FileSource.IsCurrent = true;
                                }

                            DetailHost.ContentTemplate = CustomTemplate;
                            DetailHost.Content = CurrentEntry;

                            DetailGrid.DataContext = CurrentEntry;
                            }
                            break;
                        case StoreKinds.EntryKind.Full_Path_Folder_Storage:
                            {
                            if (PathTemplate == null)
                                PathTemplate = FindResource("FullPathTempl") as DataTemplate;

                            CategoryLabels vModel5;
                            if (!VModels.TryGetValue(uType, out vModel5))
                                {
                                vModel5 = new CategoryLabels(false);
                                vModel5.EntryKind = uType;
                                VModels.Add(uType, vModel5);

                                vModel5.SelectedNodes = new ObservableCollection<VShellNode>();
                                }
                                
                            CurrentEntry = vModel5;

                            if(InitialEntry != null && IsItemSelected)
                                {
                                InitialEntry.CopyTo(CurrentEntry);
                                }

                            DetailHost.ContentTemplate = PathTemplate;
                            DetailHost.Content = CurrentEntry;

                            DetailGrid.DataContext = CurrentEntry;
                            }
                            break;

                        // Protected storage sets EntryKind but shows no template and leaves
                        // CurrentEntry as the previous kind's view model.
                        case StoreKinds.EntryKind.Protected_Folder_Storage:
                            break;
                        }


                    }


                }
            }


        #region Support

        private BackupStore NamedFolder
            {
            get
                {
                return namedFolder;
                }
            set
                {
                namedFolder = value;
                }
            }

        private void OnEntryChanged(object sender, EntryChangedArgs e)
            {
            // Reacts only to a store other than the current one, so repeated events for the same
            // store do not overwrite edits.
            if(e.OriginNode != null && e.OriginNode != NamedFolder)
                {
                NamedFolder = e.OriginNode;

                switch(EntryKind)
                    {
                    case StoreKinds.EntryKind.Application_Named_Folders:
                    case StoreKinds.EntryKind.Application_Systemic_Folders:
                        CurrentEntry.Name = (e.OriginNode.Source.NameObject as NamedItemInfo).Name;
                        CurrentEntry.Path = (e.OriginNode.Source.NameObject as NamedItemInfo).DisplayName;
                        CurrentEntry.FileSource = e.OriginNode;
                        break;
                    case StoreKinds.EntryKind.Custom_Folder_Storage:
                        CurrentEntry.Name = (e.OriginNode.Source.NameObject as NamedItemInfo).LocalName;
                        CurrentEntry.Path = e.OriginNode.Source.FullName;
                        CurrentEntry.FileSource = e.OriginNode;
                        break;
                    }

                // Relative path is reset only when there is no initial entry, so an initial
                // entry's relative path survives a store change.
                if(InitialEntry == null)
                    CurrentEntry.RelativePath = "";
                }
            }

        private void TreeViewItem_Executed(object sender, ExecutedRoutedEventArgs e)
            {
            if(e.Parameter is BackupStore)
                {
                NamedFolder = e.Parameter as BackupStore;

                // Depth is written only on a change, which avoids redundant change notifications
                // for the same store. A store missing from Stores leaves Depth as it was.
                for(int idx = 0; idx < VirtualShellManager.Stores.Count; idx++)
                    if(VirtualShellManager.Stores[idx] == NamedFolder)
                        {
                        if(CurrentEntry.Depth != idx)
                            CurrentEntry.Depth = idx;
                        break;
                        }

                CurrentEntry.Name = NamedFolder.Name;
                CurrentEntry.Path = NamedFolder.DisplayName;
                // Picking a whole store resets the relative path, because the selection is now the
                // store root.
                CurrentEntry.RelativePath = "";

                // Refresh runs before the FilePath node is looked up, so the lookup sees current
                // Nodes.
                NamedFolder.Source.Refresh();

                // Each store is expected to have at most one FilePath node. SingleOrDefault throws
                // when there are several.
                DispatchedOperation operation = NamedFolder.Source.Nodes.Where(d => d.Kind == NodeKind.FilePath).SingleOrDefault() as DispatchedOperation;
                // When the FilePath node is not yet loaded, the first child is taken in the load
                // callback, after the children exist. Otherwise it is taken at once. Either way
                // CurrentNamedPath follows SelectedNode.
                if(!operation.IsLoaded)
                    operation.BeginLoad(Dispatcher, result =>
                        {
                        CurrentEntry.SelectedNode = operation.Children.FirstOrDefault() as VShellNode;
                        CurrentNamedPath = CurrentEntry.SelectedNode;
                        });
                else
                    {
                    CurrentEntry.SelectedNode = operation.Children.FirstOrDefault() as VShellNode;
                    CurrentNamedPath = CurrentEntry.SelectedNode;
                    }
                }
            }

        private void SyncStoreSelection()
            {
            switch(CurrentNamedPath.Kind)
                {
                case NodeKind.FilePath:
                    {
                    FilePathSource fileSource = (CurrentNamedPath.NameObject as FilePathTag).Entity as FilePathSource;
                    string path = FilePathProvider.Path(fileSource);
                    string separator = FilePathProvider.Separator(fileSource);

                    // Chooses the store whose name prefixes the path at a separator boundary,
                    // trying stores with longer display names first. The store is searched for
                    // with a separator appended to the path too, so a path that equals a store
                    // name still matches it. NamedFolder becomes null when no store matches.
                    NamedFolder = VirtualShellManager.Stores.OrderByDescending(d => d.DisplayName.Length)
                        .Where(d => (path + separator).StartsWith(d.Name.EndsWith(separator) ? d.Name : d.Name + separator)).FirstOrDefault();

                    // Depth records the store's index in VirtualShellManager.Stores. It is left
                    // unchanged when NamedFolder is null or not in the list.
                    for(int idx = 0; idx < VirtualShellManager.Stores.Count; idx++)
                        if(VirtualShellManager.Stores[idx] == NamedFolder)
                            {
                            CurrentEntry.Depth = idx;
                            break;
                            }
                    }
                    break;
                case NodeKind.FolderPath:
                case NodeKind.FolderFile:
                    {
                    FolderPathSource folderSource = (CurrentNamedPath.NameObject as FileNode).Entity as FolderPathSource;
                    string separator;
                    string path = FolderPathProvider.Path(folderSource, out separator);

                    // Same store lookup as for FilePath, but without appending a separator to the
                    // path. A folder path exactly equal to a store name therefore matches only if
                    // that name already ends with the separator.
                    NamedFolder = VirtualShellManager.Stores.OrderByDescending(d => d.DisplayName.Length)
                        .Where(d => path.StartsWith(d.Name.EndsWith(separator) ? d.Name : d.Name + separator)).FirstOrDefault();

                    for(int idx = 0; idx < VirtualShellManager.Stores.Count; idx++)
                        if(VirtualShellManager.Stores[idx] == NamedFolder)
                            {
                            CurrentEntry.Depth = idx;
                            break;
                            }
                    }
                    break;
                }
            }

        private void TreeViewItem_CanExecute(object sender, CanExecuteRoutedEventArgs e)
            {
            e.CanExecute = true;
            }


        private void OnNodeName(object sender, NodeNameArgs e)
            {
            if(e.OriginNode != null && e.OriginNode is VShellNode) CurrentEntry.NodeName = (e.OriginNode as VShellNode).Name;
            }

        private void OnNodeSelected(object sender, NodeMoveEventArgs e)
            {
            // The relative path is cleared before the null check, so a selection with no node
            // always blanks it.
            CurrentEntry.RelativePath = "";

            if(e.OriginNode == null) return;

            if(e.OriginNode is VShellNode)
                {
                CurrentNamedPath = e.OriginNode as VShellNode;

                RefreshControls();
                }
            }

        private void Operation_Executed(object sender, ExecutedRoutedEventArgs e)
            {
            DispatchedOperation operation = e.Parameter as DispatchedOperation;

            Cursor = Cursors.Wait;
            // The wait cursor is restored in the refresh callback. This assumes the callback runs
            // where the window's Cursor may be set.
            operation.BeginRefresh(new AsyncCallback(result =>
                {
                Cursor = Cursors.Arrow;
                }));
            }

        private void Operation_CanExecute(object sender, CanExecuteRoutedEventArgs e)
            {
            DispatchedOperation operation = e.Parameter as DispatchedOperation;

            e.CanExecute = operation != null && operation.CanRefresh;
            }

        private void CancelOperation_Executed(object sender, ExecutedRoutedEventArgs e)
            {
            DispatchedOperation operation = e.Parameter as DispatchedOperation;

            operation.Cancel();
            }

        private void CancelOperation_CanExecute(object sender, CanExecuteRoutedEventArgs e)
            {
            DispatchedOperation operation = e.Parameter as DispatchedOperation;

            e.CanExecute = operation != null && operation.CanCancel;
            }


        private void RefreshControls()
            {
            switch(CurrentNamedPath.Kind)
                {
                case NodeKind.FilePath:
                    {
                    FilePathSource fileSource = (CurrentNamedPath.NameObject as FilePathTag).Entity as FilePathSource;
                    string path = FilePathProvider.Path(fileSource);
                    string subPath = FilePathProvider.Separator(fileSource);

                    // Picks the longest child FullName that equals the path or prefixes it at a
                    // separator boundary. Appending the separator to both sides stops a child
                    // "C:\Data" from matching the path "C:\Database". A FilePath node must fall
                    // under some child of NamedFolder.
                    VShellNode oPath 
                        = NamedFolder.ChildNodes.OrderByDescending(d => d.FullName.Length)
                        .Where(d => path == d.FullName || (path + subPath).StartsWith(d.FullName.EndsWith(subPath) ? d.FullName : d.FullName + subPath))
                        .Take(1).SingleOrDefault();

                    // RelativePath is what follows the matched child and its separator. With child
                    // "C:\Data", separator "\" and node "C:\Data\Keys\A", the result is "Keys\A".
                    // It is empty when the path equals the child itself.
                    CurrentEntry.RelativePath = path == oPath.FullName ? "" : CurrentNamedPath.FullName.Substring(oPath.FullName.EndsWith(subPath) ? oPath.FullName.Length : oPath.FullName.Length + subPath.Length);
                    }
                    break;
                case NodeKind.FolderPath:
                case NodeKind.FolderFile:
                    {
                    FolderPathSource folderSource = (CurrentNamedPath.NameObject as FileNode).Entity as FolderPathSource;
                    string file;
                    string subPath = FolderPathProvider.Path(folderSource, out file);

                    // Unlike the FilePath case, this orders by ascending length, so the shortest
                    // matching child wins, not the longest. Here "file" holds the separator that
                    // FolderPathProvider.Path returns.
                    VShellNode oPath = NamedFolder.ChildNodes.OrderBy(d => d.FullName.Length)
                        .Where(d => subPath == d.FullName || subPath.StartsWith(d.FullName.EndsWith(file) ? d.FullName : d.FullName + file))
                        .Take(1).SingleOrDefault();


                    bool isEqual = subPath == oPath.FullName;

                    // The entry name is the text after the last separator in the node's FullName.
                    // For "C:\Data\Keys\Vault.xdb" it is "Vault.xdb". If no separator is found,
                    // LastIndexOf gives -1 and the name starts at index -1 plus the separator
                    // length.
                    string entName = CurrentNamedPath.FullName.Substring(CurrentNamedPath.FullName.LastIndexOf(file) + file.Length);

                    // The entry's parent path is everything before that last separator, so
                    // "C:\Data\Keys\Vault.xdb" gives "C:\Data\Keys". A missing separator gives -1
                    // here, and Substring then throws.
                    string entPath = CurrentNamedPath.FullName.Substring(0, CurrentNamedPath.FullName.LastIndexOf(file));

                    // RelativePath is empty when the folder itself is the matched child, or when
                    // the entry sits directly in it. Otherwise it is the parent path minus the
                    // child prefix: child "C:\Data" with parent "C:\Data\Keys\Sub" gives
                    // "Keys\Sub".
                    CurrentEntry.RelativePath = isEqual || entPath == oPath.FullName ? "" : entPath.Substring(oPath.FullName.EndsWith(file) ? oPath.FullName.Length : oPath.FullName.Length + file.Length);
                    // The ".xdb" extension is stripped only when it is at the very end, so
                    // "Vault.xdb" becomes "Vault" and "Vault.xdb.bak" is kept as it is.
                    if(entName.EndsWith(".xdb")) entName = entName.Substring(0, entName.Length - ".xdb".Length);
                    CurrentEntry.FileName = entName;
                    }
                    break;
                }

            }

        private void Controls_Path_Selected(object sender, NodeChosenArgs e)
            {
            CurrentNamedPath = e.OriginNode as VShellNode;

            SyncStoreSelection();

            // The store is synced before the selection list and the relative path are rebuilt,
            // because RefreshControls reads NamedFolder.
            CurrentEntry.SelectedNodes.Clear();
            CurrentEntry.SelectedNodes.Add(CurrentNamedPath);

            RefreshControls();

            CurrentEntry.SelectedNode = CurrentNamedPath;

            e.Handled = true;
            }

        private void Controls_Path_Executed(object sender, ExecutedRoutedEventArgs e)
            {
            if(e.OriginalSource is ListBoxItem)
                {
                if ((e.OriginalSource as ListBoxItem).DataContext is VShellNode)
                    {
                    CurrentNamedPath = (e.OriginalSource as ListBoxItem).DataContext as VShellNode;
                    }
                else if ((e.OriginalSource as ListBoxItem).DataContext is BackupStore)
                    {
                    BackupStore source = (e.OriginalSource as ListBoxItem).DataContext as BackupStore;

                    DispatchedOperation operation = source.Source.Nodes.Where(d => d.Kind == NodeKind.FilePath).SingleOrDefault() as DispatchedOperation;
                    if(!operation.IsLoaded)
                        operation.BeginLoad(Dispatcher, result =>
                            {
                            CurrentEntry.SelectedNode = operation.Children.FirstOrDefault() as VShellNode;
                            CurrentNamedPath = CurrentEntry.SelectedNode;
                            });
                    else
                        {
                        CurrentEntry.SelectedNode = operation.Children.FirstOrDefault() as VShellNode;
                        CurrentNamedPath = CurrentEntry.SelectedNode;
                        }
                    }
                else
                    return;


                // In the not-loaded BackupStore case, CurrentNamedPath is still the old node at
                // this point, because the load callback only updates it later.
                CurrentEntry.SelectedNodes.Clear();
                CurrentEntry.SelectedNodes.Add(CurrentNamedPath);


                RefreshControls();


                CurrentEntry.SelectedNode = CurrentNamedPath;
                }

            e.Handled = true;
            }

        private void Controls_Path_CanExecute(object sender, CanExecuteRoutedEventArgs e)
            {
            e.CanExecute = true;
            }

        private void ShowNode_Executed(object sender, ExecutedRoutedEventArgs e)
            {
            VShellNode node = e.Parameter as VShellNode;

            if(node != null)
                {
                CurrentEntry.SelectedNode = node;
                CurrentNamedPath = node;

                CurrentEntry.SelectedNodes.Clear();
                CurrentEntry.SelectedNodes.Add(CurrentNamedPath);

                // Walks up from the node and expands each level, together with its folder and load
                // operation, so the node becomes visible. The walk stops at the first ancestor
                // whose Container is not a FolderEntry.
                for(; node != null; node = node.Parent as VShellNode)
                    {
                    FolderEntry folder = node.Container as FolderEntry;
                    if(folder == null)
                        break;

                    DispatchedOperation operation = folder.Operation as DispatchedOperation;

                    if(!node.IsExpanded) node.IsExpanded = true;
                    if(!folder.IsExpanded) folder.IsExpanded = true;
                    if(!operation.IsExpanded) operation.IsExpanded = true;
                    }
                }

            e.Handled = true;
            }

        private void ShowNode_CanExecute(object sender, CanExecuteRoutedEventArgs e)
            {
            e.CanExecute = true;
            }

        #endregion
        }
    }
