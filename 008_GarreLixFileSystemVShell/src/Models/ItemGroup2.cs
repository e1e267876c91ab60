using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace GarreLix.FileSystem.VShell.Models
{
    /// <summary>
    /// One group of a folder's backup link (BackupFolderLink.Groups), as BackupStoresControl shows it: the
    /// store node it lists (SelectedStore) and its items, one per node of that store. An item maps a store
    /// node to the node it now stands for; moving a node onto an item (Transfer) points the item at it.
    /// </summary>
    public class ItemGroup2
    {
        private WeakReference link;

        public ItemGroup2()
        {
            Items = new ObservableCollection<BackupItem>();
        }

        public ItemGroup2(BackupFolderLink link, VShellNode store)
            : this()
        {
            Link = link;
            SelectedStore = store;
        }

        /// <summary>The link the group belongs to (held weakly, as the shell's models hold their owners).</summary>
        public BackupFolderLink Link
        {
            get { return link == null ? null : link.Target as BackupFolderLink; }
            set { link = new WeakReference(value); }
        }

        /// <summary>The store node whose nodes the group lists.</summary>
        public VShellNode SelectedStore { get; set; }

        public ObservableCollection<BackupItem> Items { get; private set; }

        /// <summary>
        /// Lists the store's nodes again (expanding the store first so its nodes are there); items added
        /// since (IsNew) that the store does not list yet are kept. Calls back when done.
        /// </summary>
        public void LoadItems(AsyncCallback callback)
        {
            var added = Items.Where(d => d.IsNew && (SelectedStore == null || !SelectedStore.ChildNodes.Contains(d.Node))).ToList();
            Items.Clear();
            if (SelectedStore != null)
            {
                if (!SelectedStore.IsExpanded)
                    SelectedStore.IsExpanded = true;
                foreach (VShellNode node in SelectedStore.ChildNodes)
                {
                    BackupItem item = new BackupItem();
                    item.Node = node;
                    item.SourceName = node.Name;
                    item.Domain = this;
                    Items.Add(item);
                }
            }
            foreach (BackupItem item in added)
                Items.Add(item);
            if (callback != null)
                callback(null);
        }

        public void AddItem(BackupItem item)
        {
            item.Domain = this;
            Items.Add(item);
        }

        public void RemoveItem(BackupItem item)
        {
            Items.Remove(item);
        }

        /// <summary>Points the item that stands for target at source (marked dirty until refreshed).</summary>
        public void Transfer(VShellNode source, VShellNode target)
        {
            BackupItem item = Items.Where(d => object.ReferenceEquals(d.Node, target)).FirstOrDefault();
            if (item == null)
                return;
            item.Node = source;
            item.IsDirty = true;
        }
    }

    /// <summary>
    /// One item of an ItemGroup2: the node it stands for, the name of its source, and its state: IsDirty
    /// null until read from the node (Refresh), true while chosen or changed.
    /// </summary>
    public class BackupItem : System.ComponentModel.INotifyPropertyChanged
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string property)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(property));
        }

        public VShellNode Node { get; set; }

        public string SourceName { get; set; }

        /// <summary>True for an item added in the control that its store does not list yet.</summary>
        public bool IsNew { get; set; }

        public ItemGroup2 Domain { get; set; }

        public bool? IsDirty
        {
            get { return isDirty; }
            set { if (isDirty != value) { isDirty = value; OnPropertyChanged("IsDirty"); } }
        }
        private bool? isDirty;

        /// <summary>Reads the item's state from its node.</summary>
        public void Refresh()
        {
            IsDirty = Node == null ? (bool?)null : Node.IsDirty;
        }
    }
}
