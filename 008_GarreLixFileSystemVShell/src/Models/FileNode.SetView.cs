using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.VShell.DataProviders;

namespace GarreLix.FileSystem.VShell.Models
{
    /// <summary>
    /// The members the node set view and the plug-ins control read of a set (the PluginPaths
    /// generation of the shell's node model): its key, root, members and toolbar items, its state in
    /// the view, its saved filters and feed, its folders and its plug-in entries.
    /// </summary>
    public partial class FileNode : FilterContainer
    {
        private readonly ObservableCollection<FileNode> members = new ObservableCollection<FileNode>();
        private readonly ObservableCollection<PluginEntry> plugins = new ObservableCollection<PluginEntry>();

        /// <summary>
        /// The set's key (the view states are stored under it): its folder's path and its kind (our
        /// choice of form).
        /// </summary>
        public string Id
        {
            get { return FullName + "|" + Kind; }
        }

        /// <summary>
        /// The entity kind of the set's members, the kind its filters are written for (API.EditFilter):
        /// folders (46, "folder") for a set of folders, file nodes (38, "filenode") for any other set.
        /// </summary>
        public __259562463 MemberKind
        {
            get { return Kind == ElementKind.FolderSet ? (__259562463)46 : (__259562463)38; }
        }

        /// <summary>The top folder of the tree the set belongs to.</summary>
        public TreeItem Root
        {
            get
            {
                TreeItem item = this;
                while (item.Parent != null)
                    item = item.Parent;
                return item;
            }
        }

        /// <summary>The members of a group of hosts (_hosts), each a set of its own; empty for a disk's set.</summary>
        public ObservableCollection<FileNode> Members
        {
            get { return members; }
        }

        /// <summary>
        /// The items of the view's toolbar for this set: the sets of its folder (its files and its
        /// folders), so that the view can switch between them (our choice).
        /// </summary>
        public ObservableCollection<TreeItem> HostItems
        {
            get { return Parent != null ? Parent.Containers : new ObservableCollection<TreeItem>(); }
        }

        /// <summary>Whether the set is the one its view shows.</summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// The view that shows the set. Kept as an object, so that FileNode names no
        /// PresentationFramework type in its fields and loads where WPF does not (the path parser's
        /// tests under Mono).
        /// </summary>
        public FrameworkElement HostView
        {
            get { return hostView as FrameworkElement; }
            set { hostView = value; }
        }

        private object hostView = null;

        /// <summary>Run after the set's entries were read again (BeginLoad, BeginRefresh).</summary>
        public Action ItemsChanged { get; set; }

        /// <summary>Whether the view follows changes of the set on its own (NodeDataProvider.SetFeedSubscription).</summary>
        public bool IsFeedEnabled { get; set; }

        /// <summary>
        /// Expanding a set that is not loaded reads it (the node set view collapses and expands a set
        /// with IsLoaded cleared to read it again).
        /// </summary>
        public new bool IsExpanded
        {
            get { return base.IsExpanded; }
            set
            {
                base.IsExpanded = value;
                if (value && !IsLoaded)
                    BeginLoad(null);
            }
        }

        /// <summary>Reads the set's entries (see BeginLoad(Dispatcher, AsyncCallback, object)).</summary>
        public IAsyncResult BeginLoad(AsyncCallback callback)
        {
            IAsyncResult result = BeginLoad(null, callback, null);
            if (ItemsChanged != null)
                ItemsChanged();
            return result;
        }

        /// <summary>Reads the set's entries again.</summary>
        public IAsyncResult BeginRefresh(AsyncCallback callback)
        {
            IsLoaded = false;
            return BeginLoad(callback);
        }

        /// <summary>A set of a folder that exists can be read again.</summary>
        public bool CanRefresh
        {
            get { return !string.IsNullOrEmpty(FullName) && System.IO.Directory.Exists(FullName); }
        }

        /// <summary>
        /// A set is read on the calling thread, so no read is ever pending when the view asks: there
        /// is nothing to cancel.
        /// </summary>
        public bool CanCancel
        {
            get { return false; }
        }

        public void Cancel()
        {
        }

        /// <summary>The saved filters of the set, most used first (NodeDataProvider).</summary>
        public IList<SavedFilter> SavedFilters
        {
            get { return NodeDataProvider.GetConnectionPropertyBagHistory(this); }
        }

        /// <summary>
        /// The folders whose items the set's selection commands walk: for a set of folders, the file
        /// set of each of its folders (each folder's own, Containers[0]); for a set of files, the set
        /// itself (our choice).
        /// </summary>
        public IEnumerable<FolderNode2> Folders
        {
            get
            {
                if (Kind == ElementKind.FolderSet)
                {
                    if (!IsLoaded)
                        BeginLoad(null);
                    return Entries.Select(d => new FolderNode2(d.Containers[0] as FileNode)).ToList();
                }
                return new FolderNode2[] { new FolderNode2(this) };
            }
        }

        /// <summary>The plug-in entries set up for the set, in their order (the plug-ins control edits them).</summary>
        public ObservableCollection<PluginEntry> Plugins
        {
            get { return plugins; }
        }

        /// <summary>The plug-in entry chosen in the plug-ins control; null when none.</summary>
        public PluginEntry __1722687573 { get; set; }

        /// <summary>The folder the set belongs to (the plug-ins control's base for its entries).</summary>
        public TreeItem _269185406
        {
            get { return Parent; }
        }

        /// <summary>The kind of store the set lies in (the plug-ins control picks its store type by it).</summary>
        public ElementKind _342056737 { get; set; }
    }

    /// <summary>
    /// The files of one folder, as the node set view's selection commands walk them: its file set,
    /// whose entries are its Items, loaded when expanded.
    /// </summary>
    public class FolderNode2
    {
        private readonly FileNode files;

        public FolderNode2(FileNode files)
        {
            this.files = files;
        }

        public bool IsLoaded
        {
            get { return files.IsLoaded; }
        }

        public bool IsExpanded
        {
            get { return files.IsExpanded; }
            set { files.IsExpanded = value; }
        }

        public ObservableCollection<TreeItem> Items
        {
            get { return files.Entries; }
        }
    }
}
