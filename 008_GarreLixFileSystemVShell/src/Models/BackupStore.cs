using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using GarreLix.FileSystem.UI.FileSystemVShellDB;

namespace GarreLix.FileSystem.VShell.Models
{
    /// <summary>
    /// A store the shell lists (VirtualShellManager.DisplayItems, a category's Observers): a disk, a
    /// network share, a virtual folder or a category item, over its folder node. It keeps the node it
    /// shows as its root (SelectedNodes[0], where path resolution starts) and the stores of its folder's
    /// category items (Children). The store registers itself with its folder, so that a reset of the
    /// folder resets it (VShellNode.Reset calls Reset(false) on the folder's Observers).
    /// </summary>
    public class BackupStore : INotifyPropertyChanged
    {
        private string name;
        private string displayName;
        private bool isEditable = true;
        private bool isLocal;
        private bool isVirtual;
        private bool isActivated;
        private bool isExpanded;
        private bool isCurrent;
        private ObservableCollection<VShellNode> selectedNodes;
        private readonly ObservableCollection<BackupStore> children = new ObservableCollection<BackupStore>();

        public event PropertyChangedEventHandler PropertyChanged;

        public BackupStore(VShellNode folder)
            : this(folder, false)
        {
        }

        /// <summary>
        /// A store over folder; isCategoryItem marks the store of a category's item (its display name is the
        /// item's title).
        /// </summary>
        public BackupStore(VShellNode folder, bool isCategoryItem)
        {
            Folder = folder;
            IsCategoryItem = isCategoryItem;
            // The store keeps its folder's settings: for a disk (a folder over its drive's root folder) the
            // drive's id and path separator ("\" when there is no drive or it gives none, as the providers' paths
            // read it: our choice).
            // IsListed stays false: nothing says which stores a view lists (our choice).
            if (folder.Settings == null)
            {
                var tag = folder.Item as FilePathTag;
                var root = tag == null ? null : tag.PathSource as GarreLix.FileSystem.Data.FileSystemVShellDB.Folder;
                var drive = root == null ? null : root.Drive;
                folder.Settings = new ShellSettings
                {
                    DriveId = drive == null ? null : drive.DriveId,
                    PathSeparator = drive == null || string.IsNullOrEmpty(drive.PathSeparator) ? "\\" : drive.PathSeparator
                };
            }
            name = folder.Name;
            displayName = isCategoryItem ? folder.Title : folder.Name;

            var observers = folder.Observers;
            observers.Add(this);
            folder.Observers = observers;
        }

        /// <summary>
        /// The store's folder node.
        /// </summary>
        public VShellNode Folder { get; private set; }

        /// <summary>
        /// The folder node under the name the settings dialog reads it by (one node with Folder).
        /// </summary>
        public VShellNode Source
        {
            get { return Folder; }
        }

        public bool IsCategoryItem { get; private set; }

        /// <summary>
        /// The category whose Observers hold this store (null for a disk or a virtual folder).
        /// </summary>
        public ShellCategory Category { get; set; }

        /// <summary>
        /// The folder's name ("C:\", "\\srv\share" for a disk): the key a path's root is matched by.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { if (name != value) { name = value; OnPropertyChanged("Name"); } }
        }

        public string DisplayName
        {
            get { return displayName; }
            set { if (displayName != value) { displayName = value; OnPropertyChanged("DisplayName"); } }
        }

        public bool IsEditable
        {
            get { return isEditable; }
            set { if (isEditable != value) { isEditable = value; OnPropertyChanged("IsEditable"); } }
        }

        /// <summary>
        /// A local disk (false for a network share or a virtual folder).
        /// </summary>
        public bool IsLocal
        {
            get { return isLocal; }
            set { if (isLocal != value) { isLocal = value; OnPropertyChanged("IsLocal"); } }
        }

        /// <summary>
        /// A store of a domain's virtual folder (RollbackDatabase removes these and keeps the disks).
        /// </summary>
        public bool IsVirtual
        {
            get { return isVirtual; }
            set { if (isVirtual != value) { isVirtual = value; OnPropertyChanged("IsVirtual"); } }
        }

        /// <summary>
        /// The nodes shown as the store's roots; the first is where a path in the store is resolved from.
        /// </summary>
        public ObservableCollection<VShellNode> SelectedNodes
        {
            get { return selectedNodes; }
            set { selectedNodes = value; OnPropertyChanged("SelectedNodes"); }
        }

        /// <summary>
        /// The store's roots under the name the backups control reads them by (one list with SelectedNodes).
        /// </summary>
        public ObservableCollection<VShellNode> RootNodes
        {
            get { return SelectedNodes; }
            set { SelectedNodes = value; }
        }

        /// <summary>
        /// The store's roots under the name the list view reads them by (one list with SelectedNodes).
        /// </summary>
        public ObservableCollection<VShellNode> Nodes
        {
            get { return SelectedNodes; }
        }

        /// <summary>
        /// An activated store holds its root in SelectedNodes[0]: a store whose root no load has chosen yet
        /// (a disk's first folder is chosen when the disk loads) takes its folder node as its root (our
        /// choice).
        /// </summary>
        public bool IsActivated
        {
            get { return isActivated; }
            set
            {
                if (value && (selectedNodes == null || selectedNodes.Count == 0))
                    SelectedNodes = new ObservableCollection<VShellNode>(new VShellNode[] { Folder });
                if (isActivated != value)
                {
                    isActivated = value;
                    OnPropertyChanged("IsActivated");
                }
            }
        }

        /// <summary>
        /// The tree view that shows the store now (set by the view when the store becomes its DataContext).
        /// </summary>
        public Controls.FileSystemNodeTreeView ActiveTreeView { get; set; }

        /// <summary>
        /// The stores of the folder's category items, filled by LoadChildren.
        /// </summary>
        public ObservableCollection<BackupStore> Children
        {
            get { return children; }
        }

        /// <summary>
        /// The folder nodes of Children.
        /// </summary>
        public ObservableCollection<VShellNode> ChildNodes
        {
            get { return new ObservableCollection<VShellNode>(children.Select(d => d.Folder)); }
        }

        /// <summary>
        /// Fills Children with a store for each item of the folder's CategoryItems set (loading the set
        /// first when it is not loaded), then calls callback. reload drops the stores already made; without
        /// it a store filled before is not filled again.
        /// </summary>
        public void LoadChildren(AsyncCallback callback, bool reload)
        {
            if (reload)
                children.Clear();

            // The folder's child sets are made first (a category item's folder has not been loaded before).
            Folder.EnsureLoaded();
            var items = Folder.AllNodes.Where(d => d.Kind == NodeKind.CategoryItems).SingleOrDefault() as DispatchedOperation;
            if (items == null)
            {
                if (callback != null) callback(null);
                return;
            }

            AsyncCallback fill = result =>
            {
                if (children.Count == 0)
                {
                    foreach (VShellNode child in items.Items)
                    {
                        var store = new BackupStore(child, true);
                        store.Category = Category;
                        children.Add(store);
                    }
                }
                if (callback != null) callback(result);
            };

            if (items.ChildrenLoaded == false)
                items.LoadChildrenAsync(FileSystemContextBase.UIDispatcher, fill);
            else fill(null);
        }

        /// <summary>
        /// The store's item is expanded in the views that list it.
        /// </summary>
        public bool IsExpanded
        {
            get { return isExpanded; }
            set { if (isExpanded != value) { isExpanded = value; OnPropertyChanged("IsExpanded"); } }
        }

        /// <summary>
        /// The store is the one an editor works on now (the settings dialog marks its entry's store so).
        /// </summary>
        public bool IsCurrent
        {
            get { return isCurrent; }
            set { if (isCurrent != value) { isCurrent = value; OnPropertyChanged("IsCurrent"); } }
        }

        /// <summary>
        /// The selection takes secondary in primary's place (or adds it, when primary is not selected).
        /// </summary>
        public void ChangeSelection(VShellNode primary, VShellNode secondary)
        {
            if (SelectedNodes == null)
                SelectedNodes = new ObservableCollection<VShellNode>();
            int index = primary == null ? -1 : SelectedNodes.IndexOf(primary);
            if (index >= 0)
                SelectedNodes[index] = secondary;
            else if (secondary != null && !SelectedNodes.Contains(secondary))
                SelectedNodes.Add(secondary);
        }

        /// <summary>
        /// A node is taken into the selection, or leaves it when it is selected already.
        /// </summary>
        public void Toggle(VShellNode node)
        {
            if (node == null) return;
            if (SelectedNodes == null)
                SelectedNodes = new ObservableCollection<VShellNode>();
            if (SelectedNodes.Contains(node))
                SelectedNodes.Remove(node);
            else SelectedNodes.Add(node);
        }

        /// <summary>
        /// Makes the store ready to take source (a node copied into it): source joins the selection when it is
        /// not in it.
        /// </summary>
        public void Prepare(VShellNode source)
        {
            if (source == null) return;
            if (SelectedNodes == null)
                SelectedNodes = new ObservableCollection<VShellNode>();
            if (!SelectedNodes.Contains(source))
                SelectedNodes.Add(source);
        }

        /// <summary>
        /// Rebuilds the store's child stores (after a Reset) and calls callback when they are made: LoadChildren,
        /// reloading when reload is set.
        /// </summary>
        public void BeginUpdate(AsyncCallback callback, bool reload)
        {
            LoadChildren(callback, reload);
        }

        /// <summary>
        /// Called when the folder is reset: its child stores are stale and are made again by the next
        /// LoadChildren; all also drops the store's roots, so that the next activation chooses them anew
        /// (our choice).
        /// </summary>
        public void Reset(bool all)
        {
            children.Clear();
            if (all)
            {
                SelectedNodes = null;
                isActivated = false;
                OnPropertyChanged("IsActivated");
            }
        }

        /// <summary>
        /// The folder's change handler: the store shows the folder's current title (its item's title).
        /// </summary>
        public void OnItemChanged(object sender, EventArgs e)
        {
            DisplayName = Folder.Title;
        }

        protected void OnPropertyChanged(string property)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(property));
        }
    }
}
