/*
 * Holds a paged, grouped list of file entries as a WPF dependency object and stages inserts and
 * removals against one of two table sources. FileSystemSyncView.IsInitialized picks the mode:
 * FileLoader, a TableSource<ApplicationRecord2>, when it is true, and ApplicationTable, a
 * TableSource<DirectoryRecord>, when it is false. AddEntries and MarkForRemoval fill pendingAdds,
 * the active group and pendingRemovals; CommitInserts pushes them to the source, and
 * RollbackChanges discards what was never committed. ApplyStatuses moves onto the dispatcher
 * thread, matches records to entries through entriesByKey and hands them to NotifyChanged, which
 * updates weakly referenced PageHost observers. BuildNodes, SortedNodes and DisplayNodes turn
 * FileNode trees into sort contexts and flattened display names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Linq;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListVShellView : global::System.Windows.DependencyObject, IPagedDocument
    {
        public int PageSize
        {
            get
            {
                return pageSize;
            }

            set
            {
                pageSize = value;
            }
        }

        /// <summary>
        /// Backs cacheLimit. With paging on, CanGoToPreviousPage compares it with the number of
        /// loaded groups.
        /// </summary>
        public int LeadingPages
        {
            get
            {
                return cacheLimit;
            }

            set
            {
                cacheLimit = value;
            }
        }

        public int TrailingPages
        {
            get
            {
                return fetchPageCount;
            }

            set
            {
                fetchPageCount = value;
            }
        }

        /// <summary>
        /// Stored as a dependency property, so reads and writes go through GetValue and SetValue on
        /// the dispatcher thread that created the object.
        /// </summary>
        public string Prefix
        {
            get
            {
                return (string)this.GetValue(global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListVShellView.PrefixProperty);
            }

            set
            {
                this.SetValue(global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListVShellView.PrefixProperty, value);
            }
        }

        public string Name
        {
            get
            {
                return (string)this.GetValue(global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListVShellView.NameProperty);
            }

            set
            {
                this.SetValue(global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListVShellView.NameProperty, value);
            }
        }

        public string HandlerName
        {
            get
            {
                // When called from another thread, Dispatcher.Invoke runs this callback
                // synchronously on the owning thread and returns its value; on the owning thread
                // the callback runs inline. The one-element object array passes the callback a
                // single null argument.
                var callback = new global::System.Windows.Threading.DispatcherOperationCallback((v) => { return (string)this.GetValue(global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListVShellView.__1601966735Property); });
                if (!this.Dispatcher.CheckAccess())
                {
                    return (string)this.Dispatcher.Invoke((global::System.Delegate)callback, new object[1]);
                }

                return (string)callback(null);
            }

            // Not marshalled like the getter, so writes must come from the dispatcher thread,
            // because DependencyObject.SetValue checks thread access.
            set
            {
                this.SetValue(global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListVShellView.__1601966735Property, value);
            }
        }

        /// <summary>
        /// NotifyChanged walks this list, skips references whose target is gone or is not a
        /// PageHost, and leaves dead references in place.
        /// </summary>
        public global::System.Collections.Generic.List<global::System.WeakReference> Observers
        {
            get
            {
                return observers;
            }

            set
            {
            }
        }

        public int LoadedPageCount
        {
            get
            {
                return loadedPageCount;
            }
        }

        public int PageCount
        {
            get
            {
                // The dependency property holds a boxed int. It is unboxed here and boxed again as
                // the callback result, so Invoke can return it as object.
                var callback = new global::System.Windows.Threading.DispatcherOperationCallback((v) => { return (object)(int)this.GetValue(global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListVShellView.PageCountProperty); });
                if (!this.Dispatcher.CheckAccess())
                {
                    return (int)this.Dispatcher.Invoke((global::System.Delegate)callback, new object[1]);
                }

                return (int)callback(null);
            }

            set
            {
                // The comparison reads PageCount through the marshalled getter. SetValue runs only
                // on a real change, but lastPageIndex is written every time: setting 5 when the
                // value is already 5 skips SetValue and still sets lastPageIndex to 5.
                if (PageCount != value)
                {
                    this.SetValue(global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListVShellView.PageCountProperty, value);
                }

                lastPageIndex = value;
            }
        }

        public bool IsBusy
        {
            get
            {
                return (bool)this.GetValue(global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListVShellView.__711777139Property);
            }

            set
            {
            }
        }

        private ObservableCollection<SortableItemList20> groups;

        private ObservableCollection<SortableItemList20> selectedGroups;

        public ObservableCollection<SortableItemList20> Groups
        {
            get
            {
                return groups;
            }

            set
            {
                groups = value;
            }
        }

        public ObservableCollection<SortableItemList20> SelectedGroups
        {
            get
            {
                return selectedGroups;
            }

            set
            {
                selectedGroups = value;
            }
        }

        public bool CanGoToPreviousPage
        {
            get
            {
                // With paging on, fewer groups than cacheLimit means not enough pages are loaded
                // to step back. The checks run before selectedGroups[0] is indexed, so an empty
                // group list or window returns false first.
                if (groups == null || groups.Count == 0 || selectedGroups == null || selectedGroups.Count == 0 || hasPaging && groups.Count < cacheLimit)
                {
                    return false;
                }

                // Decided by the first group in the selected window. A first group with PageCount
                // 0 gives false, and any higher value gives true.
                return selectedGroups[0].PageCount > 0;
            }
        }

        public bool CanGoToNextPage
        {
            get
            {
                // Without paging, any non-empty groups list and a non-null selection give true,
                // even if the selection is empty. With paging, the last selected group's PageCount
                // must differ from the last group index. With 4 groups, a last PageCount of 3
                // gives false and 2 gives true. Short-circuiting keeps an empty selection from
                // being indexed.
                return groups != null && groups.Count != 0 && selectedGroups != null &&
                    (!hasPaging || (selectedGroups.Count != 0 &&
                        selectedGroups[selectedGroups.Count - 1].PageCount != groups.Count - 1));
            }
        }

        public IOrderedEnumerable<FileNode> SortedNodes
        {
            get
            {
                // Builds the node list on first use with includeFolders left false. A later
                // BuildNodes call replaces the list.
                if (allNodes == null)
                {
                    BuildNodes();
                }

                // OrderByDescending is deferred and stable, so each enumeration re-sorts the
                // current allNodes, and nodes with equal Priority keep the order in which
                // BuildNodes added them.
                return allNodes.OrderByDescending(d => d.Priority);
            }
        }

        public FileNode RootNode
        {
            get
            {
                return rootNode;
            }

            set
            {
                rootNode = value;

            }
        }

        /// <summary>
        /// Flattens rootNode.PathNodes into new FileNode copies, so the source tree is left
        /// unchanged. A first pass merges composite items and their children into dot-joined names.
        /// A second pass rewrites every dotted name through StringResources.MemberAccessFmt and
        /// flags the last node.
        /// </summary>
        public FileNode[] DisplayNodes
        {
            get
            {
                if (rootNode == null)
                {
                    return new FileNode[0];
                }

                var items = new List<FileNode>();
                var opened_properties = new List<FileNode>();
                FileNode opened_property = null;
                string has_member = "";

                foreach (var _item in rootNode.PathNodes)
                {
                    var item = _item;

                    // A group marker starts a new nameless placeholder. Nodes still in
                    // opened_properties are composites that never reached a leaf, so they are
                    // removed. The member prefix is also reset.
                    if (item.Owner is GroupMarker)
                    {
                        // The placeholder becomes the open node, so the next composite item whose
                        // owner's parent is a GroupMarker renames it instead of appending to it.
                        opened_property = new FileNode
                        {
                            DisplayName = "",
                        };

                        foreach (var p in opened_properties)
                        {
                            items.Remove(p);
                        }

                        opened_properties.Clear();
                        items.Add(opened_property);
                        has_member = "";
                        continue;
                    }

                    // A plain leaf that has no composite parent gets its own node. In multi-page
                    // mode its name is prefixed with the sort context's path; in single-page mode
                    // it is prefixed with the composite names gathered since the last group
                    // marker.
                    if (!item.IsComposite && (item.Parent == null || !item.Parent.IsComposite))
                    {
                        var _item_host = new FileNode();

                        if (!isSinglePage)
                        {
                            _item_host.DisplayName = item.SortContext.Path + item.DisplayName;
                        }
                        else
                        {
                            _item_host.DisplayName = has_member + item.DisplayName;
                        }

                        _item_host.Tag = item.Tag;
                        items.Add(_item_host);
                        // Resetting the open node makes the next composite item start a new node
                        // instead of extending this one.
                        opened_property = null;
                        opened_properties.Clear();
                        continue;
                    }

                    // Composite items, and items under a composite, are merged into one open node.
                    // The first one creates and tracks the node; later ones append with a dot, so
                    // "Address" followed by "City" gives "Address.City".
                    if (opened_property == null)
                    {
                        opened_property = new FileNode { DisplayName = item.DisplayName, };
                        items.Add(opened_property);
                        opened_properties.Add(opened_property);
                    }
                    else if (item.Owner.Parent is GroupMarker)
                    {
                        opened_property.DisplayName = item.DisplayName;
                    }
                    else
                    {
                        opened_property.DisplayName = opened_property.DisplayName + "." + item.DisplayName;
                    }

                    // The merged node keeps the Tag of the last item folded into it.
                    opened_property.Tag = item.Tag;

                    // Reaching a leaf completes the chain. Clearing the tracking list keeps this
                    // node from being removed at the next group marker, while opened_property
                    // stays set so later children still append to it.
                    if (!item.IsComposite)
                    {
                        opened_properties.Clear();
                    }
                    else
                    {
                        // Composite names build up as "A.B." and are used as the prefix for
                        // single-page leaves until the next group marker.
                        has_member = has_member + item.DisplayName + ".";
                    }
                }

                for (int _00 = 0; _00 < items.Count; _00++)
                {
                    var item = items[_00];

                    // Names are nested from the right. For "a.b.c" the parts are a, b and c; the
                    // name starts as "c", then becomes MemberAccessFmt applied to "b" and "c",
                    // then MemberAccessFmt applied to "a" and that result. A name without dots
                    // passes through unchanged.
                    var _full_names = item.DisplayName.Split('.');
                    if (_full_names.Length > 0)
                    {
                        var _full_name = _full_names[_full_names.Length - 1];
                        for (int _0 = 0; _0 < _full_names.Length - 1; _0++)
                        {
                            _full_name = string.Format(StringResources.MemberAccessFmt, _full_names[_full_names.Length - 2 - _0], _full_name);
                        }

                        item.DisplayName = _full_name;
                    }

                    // Only the final node in the output is flagged IsLast.
                    if (_00 == items.Count - 1)
                    {
                        item.IsLast = true;
                    }
                }

                return items.ToArray();
            }
        }

        public int Depth
        {
            get
            {
                if (rootNode == null)
                {
                    return 0;
                }

                return rootNode.Level;
            }
        }

        public TableSource<ApplicationRecord2> FileLoader
        {
            get
            {
                // Uses the root node's sort context or, with no root, the first node of
                // SortedNodes, building the nodes if needed. The sort context must be a
                // TableSource<ApplicationRecord2>. Callers in this class choose FileLoader only
                // when FileSystemSyncView.IsInitialized is true, which matches the record type
                // BuildNodes uses in that mode.
                var src = rootNode != null ? rootNode.SortContext as TableSource<ApplicationRecord2>
                    : SortedNodes.First().SortContext as TableSource<ApplicationRecord2>;
                // Source is reassigned on every access: to FileSource when one has been set,
                // otherwise to the application records of the current FileSystemVShellDataContext.
                if (FileSource != null)
                {
                    src.Source = FileSource;
                }
                else
                {
                    src.Source = FileSystemVShellDataContext.Current.ApplicationRecords;
                }

                return src;
            }
        }

        public TableSource<DirectoryRecord> ApplicationTable
        {
            get
            {
                // Follows the same rules as FileLoader with DirectoryRecord. Callers in this class
                // use it when FileSystemSyncView.IsInitialized is false, and a set
                // ApplicationSource takes priority over the sync view's DirectoryRecords.
                var src = rootNode != null ? rootNode.SortContext as TableSource<DirectoryRecord>
                    : SortedNodes.First().SortContext as TableSource<DirectoryRecord>;
                if (ApplicationSource != null)
                {
                    src.Source = ApplicationSource;
                }
                else
                {
                    src.Source = FileSystemSyncView.DataContext.DirectoryRecords;
                }

                return src;
            }
        }

        int pageSize = 10;

        int cacheLimit = 3;

        int fetchPageCount = 3;

        List<global::System.WeakReference> observers = new List<global::System.WeakReference>();

        int loadedPageCount = 0;

        int lastPageIndex = 0;

        public ItemStoppedHandler Context = null;

        List<FileNode> allNodes = null;

        FileNode rootNode = null;

        FilterCriterion[] fileActions = null;

        IEnumerable<DirectoryRecord> applicationSource = null;

        IEnumerable<ApplicationRecord2> fileSource = null;

        /// <summary>
        /// Created on first use by AddEntries. CommitInserts sets it back to null, while
        /// ClearPendingAdds and RemoveDeleted only empty it.
        /// </summary>
        ObservableCollection<FileEntry6> pendingAdds = null;

        /// <summary>
        /// Created on first use by MarkForRemoval. CommitInserts and RollbackChanges set it back to
        /// null.
        /// </summary>
        ObservableCollection<FileEntry6> pendingRemovals = null;

        public FilterExpression currentQuery = null;

        /// <summary>
        /// Chooses how DisplayNodes prefixes plain leaves: with the accumulated member names when
        /// true, and with the sort context's path when false.
        /// </summary>
        bool isSinglePage = false;

        SortableItemList20 currentPage = null;

        /// <summary>
        /// When false, the navigation checks ignore cacheLimit and the last group's PageCount.
        /// </summary>
        private bool hasPaging = false;

        public FileListVShellView()
        {
            // Setting these dependency properties here ties the object to the constructing
            // thread's dispatcher, which the marshalled getters later rely on.
            this.Prefix = "FileSys";
            this.Name = "FileCustomWebUrlHandler " + StringResources.Table;
            this.HandlerName = "FileCustomWebUrlHandler";

            SortableItemList20.Reset();

            // Starting with an empty collection lets CommitInserts, RollbackChanges and the other
            // group loops iterate without a null check. selectedGroups stays null until it is
            // assigned, and the navigation checks allow for that.
            groups = new ObservableCollection<SortableItemList20>();
        }

        public void BuildNodes(bool includeFolders = false)
        {
            // Replaces any earlier list. The mode decides whether nodes are typed for
            // ApplicationRecord2 or DirectoryRecord. Only the FileID and ApplicationID column
            // nodes go into keyNodes, and the row selections are built from those.
            allNodes = new List<FileNode>();
            var keyNodes = new List<FileNode>();
            FileNode node;

            if (FileSystemSyncView.IsInitialized)
            {
                // Nodes are numbered 0 to 7 in the order they are added. Node 4 is the only one
                // that passes an extra true argument.
                node = new FileNode(new FileIdKeyColumn<ApplicationRecord2>(new string[] { "FileID" }), new FileIdSortOptions<ApplicationRecord2>(false, false, false), 0);
                allNodes.Add(node);
                keyNodes.Add(node);

                node = new FileNode(new ApplicationIdKeyColumn<ApplicationRecord2>(new string[] { "ApplicationID" }), new ApplicationIdSortOptions<ApplicationRecord2>(false, false, false), 1);
                allNodes.Add(node);
                keyNodes.Add(node);

                node = new FileNode(new CompositeKeyColumn<ApplicationRecord2>(new string[] { "ApplicationID", "FileID" }), new CompositeSortOptions<ApplicationRecord2>(true, true, false), 2);
                allNodes.Add(node);

                node = new FileNode(new CompositeKeyAscendingColumn<ApplicationRecord2>(new string[] { "ApplicationID", "FileID" }), new CompositeAscendingSortOptions<ApplicationRecord2>(true, false, false), 3);
                allNodes.Add(node);

                node = new FileNode(new CompositeKeyDescendingColumn<ApplicationRecord2>(new string[] { "ApplicationID", "FileID" }), new CompositeDescendingSortOptions<ApplicationRecord2>(true, true, false), 4, true);
                allNodes.Add(node);

                // Each selection gets its own array copy of the key nodes. Only the
                // ApplicationRecord2 mode adds these nodes, so that mode yields 7 nodes, or 8 with
                // includeFolders, against 5 in the DirectoryRecord mode.
                allNodes.Add(new FileNode(new FileRowSelection<ApplicationRecord2>(keyNodes.ToArray()), new FileRowSortOptions<ApplicationRecord2>(false, false, false), 5));
                allNodes.Add(new FileNode(new ApplicationRowSelection<ApplicationRecord2>(keyNodes.ToArray()), new ApplicationRowSortOptions<ApplicationRecord2>(false, false, false), 6));

                if (includeFolders)
                {
                    allNodes.Add(new FileNode(new FolderRowSelection(keyNodes.ToArray()), new FolderRowSortOptions<ApplicationRecord2>(), 7));
                }
            }
            else
            {
                node = new FileNode(new FileIdKeyColumn<DirectoryRecord>(new string[] { "FileID" }), new FileIdSortOptions<DirectoryRecord>(false, false, false), 0);
                allNodes.Add(node);
                keyNodes.Add(node);

                node = new FileNode(new ApplicationIdKeyColumn<DirectoryRecord>(new string[] { "ApplicationID" }), new ApplicationIdSortOptions<DirectoryRecord>(false, false, false), 1);
                allNodes.Add(node);
                keyNodes.Add(node);

                node = new FileNode(new CompositeKeyColumn<DirectoryRecord>(new string[] { "ApplicationID", "FileID" }), new CompositeSortOptions<DirectoryRecord>(true, true, false), 2);
                allNodes.Add(node);

                node = new FileNode(new CompositeKeyAscendingColumn<DirectoryRecord>(new string[] { "ApplicationID", "FileID" }), new CompositeAscendingSortOptions<DirectoryRecord>(true, false, false), 3);
                allNodes.Add(node);

                node = new FileNode(new CompositeKeyDescendingColumn<DirectoryRecord>(new string[] { "ApplicationID", "FileID" }), new CompositeDescendingSortOptions<DirectoryRecord>(true, true, false), 4, true);
                allNodes.Add(node);
            }
        }

        public bool SupportsEditing
        {
            get
            {
                return false;
            }
        }

        public FilterCriterion[] FileActions
        {
            get
            {
                // Created on first use as an empty array, so callers never receive null.
                if (fileActions == null)
                {
                    fileActions = new FilterCriterion[0];
                }

                return fileActions;
            }
        }

        Action refreshHandler;
        /// <summary>
        /// Run after ParseQuery and ResetQuery finish, and skipped when nothing is assigned.
        /// </summary>
        public Action RefreshCallback
        {
            get => refreshHandler;
            set => refreshHandler = value;
        }

        void ParseQuery()
        {
            var _item_text = "";

            if (!string.IsNullOrWhiteSpace(_item_text))
            {
                _item_text = _item_text.TrimEnd(" &".ToCharArray());
                var _last_group = new ApplicationExpression();

                FilterExpression _group = _last_group;

                var fields = new List<QueryToken>();
                List<QueryToken> _new_fields = null;

                QueryToken _create_field = new RootToken();
                int _index = 0;
                int _pos = 0;
                QueryParser.SkipWhitespace(0, _item_text, null, true, ref _pos);
                _index += _pos;
                QueryToken.Mode = QueryToken.ParseMode.Strict;

                int _field_index;
                bool _breaked = false;

                while (_index < _item_text.Length && !_breaked && _group != null)
                {
                    if (_group.ParseToken(_index, _item_text, _create_field, out _pos, out _new_fields, out _field_index))
                    {
                        fields.AddRange(_new_fields);
                        _index = _new_fields[_new_fields.Count - 1].Offset + _pos;
                        _group = _breaked ? null : _new_fields[0].Successor;
                    }
                    else
                    {
                        _breaked = true;
                        _last_group = null;
                    }
                }

                if (_last_group != null && _group == _last_group && _last_group.IsActive)
                {
                    if (CurrentQuery != null)
                    {
                        if (!FileSystemSyncView.IsInitialized)
                        {
                            ApplicationTable.RemoveKey(CurrentQuery);
                        }
                        else
                        {
                            FileLoader.RemoveKey(CurrentQuery);
                        }
                    }

                    CurrentQuery = _last_group;
                }
            }
            else
            {
                // Assigning null runs the CurrentQuery setter, so the query is reapplied as null
                // and the search text is emptied before the refresh callback fires.
                CurrentQuery = null;
            }

            if (RefreshCallback != null)
            {
                RefreshCallback();
            }
        }

        public void ResetQuery()
        {
            FilterCriterion.SuppressNotifications = true;
            FilterCriterion.SuppressNotifications = false;
            // Going through the property setter applies a null query and empties the search text
            // of the current mode's source.
            CurrentQuery = null;

            if (RefreshCallback != null)
            {
                RefreshCallback();
            }
        }

        public void OnAttached()
        {

        }

        public void OnDetached()
        {

        }

        public System.Collections.Generic.IEnumerable<DirectoryRecord> ApplicationSource
        {
            get
            {
                return applicationSource;
            }

            set
            {
                applicationSource = value;
            }
        }

        public System.Collections.Generic.IEnumerable<ApplicationRecord2> FileSource
        {
            get
            {
                return fileSource;
            }

            set
            {
                fileSource = value;
            }
        }

        private void QueueInsert(FileEntry6 _item)
        {
            // Entity keys are updated on every call. The IsCommitted check then makes the insert
            // happen once, so an entry found both in a group and in pendingAdds is queued only
            // once.
            _item.UpdateEntityKeys();

            if (!_item.IsCommitted)
            {
                if (!FileSystemSyncView.IsInitialized)
                {
                    // The record is cast to the current mode's record type before it is queued on
                    // that table source.
                    ApplicationTable.InsertOnSubmit(_item.Record as DirectoryRecord);
                }
                else
                {
                    FileLoader.InsertOnSubmit(_item.Record as ApplicationRecord2);
                }

                _item.IsCommitted = true;
                _item.ViewTypeCurrent = ContentMode.Compact;
            }
        }

        public void CommitInserts(bool submit)
        {
            // Returns without touching anything, including the change flags, when the current
            // mode's source refuses modification.
            if ((FileSystemSyncView.IsInitialized && !FileLoader.CanModify) ||
                (!FileSystemSyncView.IsInitialized && !ApplicationTable.CanModify))
            {
                return;
            }

            // Queues group items first, then pendingAdds, then removals. Because inserts mark
            // entries committed, an entry added and then marked for removal before this call is
            // inserted and removed in the same pass.
            foreach (var section in groups)
            {
                if (section.SecondarySortedItems == null || section.SecondarySortedItems.Count == 0)
                {
                    continue;
                }

                foreach (var item in section.SecondarySortedItems)
                {
                    QueueInsert(item);
                }
            }
            if (pendingAdds != null)
            {
                foreach (var item in pendingAdds)
                {
                    QueueInsert(item);
                }
            }

            // pendingAdds, queued the same way above, is dropped here.
            pendingAdds = null;

            if (pendingRemovals != null)
            {
                foreach (var _item in pendingRemovals)
                {
                    var _item_ = _item;
                    // Only committed entries reach RemoveOnSubmit, since uncommitted ones were
                    // never given to the source.
                    if (_item_.IsCommitted)
                    {
                        if (!FileSystemSyncView.IsInitialized)
                        {
                            ApplicationTable.RemoveOnSubmit(_item_.Record as DirectoryRecord);
                        }
                        else
                        {
                            FileLoader.RemoveOnSubmit(_item_.Record as ApplicationRecord2);
                        }
                    }
                }

                pendingRemovals = null;
            }

            // Marks the sync view saved and clears the global change flag after everything has
            // been queued.
            FileSystemSyncView.ChangesSaved = true;
            FileEntry6.HasAnyEntityDataChanged = false;
        }

        public void ClearPendingAdds()
        {
            if (pendingAdds != null)
            {
                // Empties the collection but keeps it, unlike CommitInserts, which drops it.
                pendingAdds.Clear();
            }
        }

        public void RemoveDeleted()
        {
            if (pendingAdds != null)
            {
                pendingAdds.Clear();
            }

            foreach (var section in groups)
            {
                // The filter is copied with ToArray first, because removing from the
                // ObservableCollection while enumerating the Where query would throw. Each
                // attached, committed item is flagged detached and then taken out of its group.
                var del_items = section.Items.Where(d => !d.IsDetached && d.IsCommitted).ToArray();
                foreach (var del_item in del_items)
                {
                    del_item.IsDetached = true;
                    section.Items.Remove(del_item);
                }
            }
        }

        public void RollbackChanges(bool submit)
        {
            // Uses the same guard as CommitInserts: when the current source cannot be modified,
            // nothing is rolled back.
            if ((FileSystemSyncView.IsInitialized && !FileLoader.CanModify) ||
                (!FileSystemSyncView.IsInitialized && !ApplicationTable.CanModify))
            {
                return;
            }

            if (pendingRemovals != null)
            {
                foreach (var _item in pendingRemovals)
                {
                    // Undoes MarkForRemoval by clearing IsDeleted, then forgets the whole removal
                    // list.
                    _item.IsDeleted = false;
                }

                pendingRemovals = null;
            }

            if (pendingAdds != null)
            {
                // Only uncommitted additions are dropped; committed ones stay in pendingAdds. The
                // ToArray snapshot allows removal from the collection being filtered.
                var _items = pendingAdds.Where(d => !d.IsCommitted).ToArray();

                foreach (var item in _items)
                {
                    var _item = item;
                    pendingAdds.Remove(_item);
                }
            }

            foreach (var section in groups)
            {
                if (section.SecondarySortedItems == null || section.SecondarySortedItems.Count == 0)
                {
                    continue;
                }

                // Uncommitted entries are taken out of each group's secondary list. Committed ones
                // stay, and so does the ChangesSaved flag.
                var _items = section.SecondarySortedItems.Where(d => !d.IsCommitted).ToArray();

                foreach (var item in _items)
                {
                    var _item = item;
                    section.SecondarySortedItems.Remove(_item);
                }
            }

            FileEntry6.HasAnyEntityDataChanged = false;
        }

        public bool HasPendingChanges
        {
            get
            {
                // IsCommitted is not checked, so committed entries left in a group's secondary
                // list still count. Pending removals are reported separately by
                // HasPendingRemovals.
                if (pendingAdds != null && pendingAdds.Count > 0)
                {
                    return true;
                }

                foreach (var section in groups)
                {
                    if (section.SecondarySortedItems == null || section.SecondarySortedItems.Count == 0)
                    {
                        continue;
                    }

                    return true;
                }

                return false;
            }
        }

        public FileEntry6[] GetAllEntries()
        {
            var _output = new List<FileEntry6>();

            foreach (var section in groups)
            {
                if (section.SecondarySortedItems == null)
                {
                    continue;
                }

                // Group entries come first, skipping any that Contains finds in pendingAdds.
                // pendingAdds is then appended, so an entry held in both appears once, in the
                // pendingAdds position. Entries shared between groups are not merged.
                foreach (var item in section.SecondarySortedItems)
                {
                    var _item = item;
                    if (pendingAdds == null ||
                        !pendingAdds.Contains(_item))
                    {
                        _output.Add(_item);
                    }
                }
            }

            if (pendingAdds != null)
            {
                foreach (var item in pendingAdds)
                {
                    var _item = item;
                    _output.Add(_item);
                }
            }

            return _output.ToArray();
        }

        public void AddEntries(FileEntry6[] entries)
        {
            FileEntry6 existing;

            // With no active group, entries go to pendingAdds; otherwise they go to the active
            // group's items, which are created on first use.
            if (ActiveGroup == null)
            {
                foreach (var item in entries)
                {
                    if (pendingAdds == null)
                    {
                        pendingAdds = new ObservableCollection<FileEntry6>();
                    }

                    if (!item.IsDetached)
                    {
                        // An attached entry is added only if no entry with the same Name2 and
                        // Label is already there. The scan is linear, so each entry costs one pass
                        // over the target collection.
                        if (pendingAdds.Where(d => d.Name2 == item.Name2 &&
                            d.Label == item.Label).Count() == 0)
                        {
                            // The cast gives both branches of the conditional the common type
                            // PageProvider, so either source can be assigned.
                            item.EntityRepository = FileSystemSyncView.IsInitialized ? (PageProvider)FileLoader : ApplicationTable;
                            pendingAdds.Add(item);
                        }
                    }
                    else
                    {
                        // Detached entries are registered under "Name2:Label". For two detached
                        // entries with Name2 "x" and Label "y", the first is stored under "x:y"
                        // and the second only copies its Entity onto the first. In this branch
                        // detached entries never enter pendingAdds.
                        if (!entriesByKey.TryGetValue(item.Name2 + ":" + item.Label, out existing))
                        {
                            entriesByKey.Add(item.Name2 + ":" + item.Label, item);
                        }
                        else
                        {
                            existing.Entity = item.Entity;
                        }
                    }
                }
            }
            else
            {
                foreach (var item in entries)
                {
                    if (ActiveGroup.Items == null)
                    {
                        ActiveGroup.Items = new ObservableCollection<FileEntry6>();
                    }

                    if (!item.IsDetached)
                    {
                        if (ActiveGroup.Items.Where(d => d.Name2 == item.Name2 &&
                            d.Label == item.Label).Count() == 0)
                        {
                            item.EntityRepository = FileSystemSyncView.IsInitialized ? (PageProvider)FileLoader : ApplicationTable;
                            ActiveGroup.Items.Add(item);
                        }
                    }
                    else
                    {
                        // The same key rule applies, but here the first detached entry with a key
                        // is also added to the active group's items.
                        if (!entriesByKey.TryGetValue(item.Name2 + ":" + item.Label, out existing))
                        {
                            entriesByKey.Add(item.Name2 + ":" + item.Label, item);
                            ActiveGroup.Items.Add(item);
                        }
                        else
                        {
                            existing.Entity = item.Entity;
                        }
                    }
                }
            }
        }

        public void NotifyChanged(FileEntry6[] entries)
        {
            FileRecord10 record;

            foreach (var _item in entries)
            {
                record = _item.Entity;

                // Entries are keyed here by the entity's "ApplicationID:FileID", not by the
                // "Name2:Label" key AddEntries uses. A later entry with the same key replaces the
                // earlier one.
                if (entriesByKey.ContainsKey(record.ApplicationID + ":" + record.FileID))
                {
                    entriesByKey[record.ApplicationID + ":" + record.FileID] = _item;
                }
                else
                {
                    entriesByKey.Add(record.ApplicationID + ":" + record.FileID, _item);
                }

                if (!FileSystemSyncView.IsInitialized)
                {
                    _item.EntityRepository = ApplicationTable;
                }
                else
                {
                    _item.EntityRepository = FileLoader;
                }

                // Other change states only refresh the key map and repository; only Added,
                // Modified and Removed entries are sent to observers.
                var added = _item.Record.ChangeState == ChangeKind.Added;
                var modified = _item.Record.ChangeState == ChangeKind.Modified;
                var removed = _item.Record.ChangeState == ChangeKind.Removed;

                if (added || modified || removed)
                {
                    foreach (var ___ref in Observers)
                    {
                        if (!___ref.IsAlive || ___ref.Target == null)
                        {
                            continue;
                        }

                        var _data_view_host = ___ref.Target as PageHost;
                        if (_data_view_host != null && _data_view_host.IsAttached)
                        {
                            // Added and modified entries go to the host's current page, and only
                            // when that page is attached. Removed entries go straight to the host.
                            if (added || modified)
                            {
                                if (_data_view_host.CurrentPage != null && _data_view_host.CurrentPage.IsAttached)
                                {
                                    _data_view_host.CurrentPage.UpdateItem(_item, added, modified);
                                }
                            }
                            else
                            {
                                _data_view_host.RemoveItem(_item);
                            }
                        }
                    }
                }
            }
        }

        public bool HasPendingRemovals
        {
            get
            {
                return pendingRemovals != null && pendingRemovals.Count > 0;
            }
        }

        public void MarkForRemoval(FileEntry6 Item)
        {
            // Only committed entries are flagged IsDeleted, but every entry is listed;
            // CommitInserts checks IsCommitted again when it sends removals. Entries are appended
            // without a duplicate check.
            if (Item.IsCommitted)
            {
                Item.IsDeleted = true;
            }

            if (pendingRemovals == null)
            {
                pendingRemovals = new ObservableCollection<FileEntry6>();
            }

            pendingRemovals.Add(Item);
        }

        public void ApplyStatuses(global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase[] records)
        {
            // When called from another thread, the method calls itself synchronously on the
            // dispatcher and returns, so the rest of the body always runs on the owning thread.
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new global::System.Action<global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase[]>(ApplyStatuses), new object[] { records });
                return;
            }

            var entries = new List<FileEntry6>();

            foreach (var _item in records)
            {
                // Every record must really be an ApplicationRecord2. The cast goes through object,
                // and any other record type throws InvalidCastException.
                ApplicationRecord2 _super = (ApplicationRecord2)(object)_item;

                FileEntry6 _item_host;
                // Added records get a new entry. Others must already be in the key map; a record
                // with a missing key is skipped, and the other entries are still notified.
                if (_super.ChangeState == ChangeKind.Added)
                {
                    _item_host = new FileEntry6(_super);
                }
                else
                {
                    if (!entriesByKey.TryGetValue(_super.ApplicationID + ":" +
                        _super.FileID, out _item_host))
                    {
                        continue;
                    }
                }

                // Both the entry and the global flag are marked changed. All matched entries then
                // go to NotifyChanged in one batch, which also registers entries for Added records
                // so later updates to them find their key.
                _item_host.IsEntityChanged = true;
                FileEntry6.HasAnyEntityDataChanged = true;
                entries.Add(_item_host);
            }

            NotifyChanged(entries.ToArray());
        }

        public string SearchText
        {
            get
            {
                // Reads and writes the cache key of the current mode's source. Each access also
                // reassigns that source's Source through the FileLoader or ApplicationTable
                // getter.
                return FileSystemSyncView.IsInitialized ? FileLoader.CacheKey : ApplicationTable.CacheKey;
            }

            set
            {
                if (FileSystemSyncView.IsInitialized) FileLoader.CacheKey = value;
                else ApplicationTable.CacheKey = value;
            }
        }

        public FilterExpression CurrentQuery
        {
            get
            {
                return currentQuery;
            }

            set
            {
                // Setting a query applies it and resets paging. Clearing it also empties the
                // search text, which writes through to the cache key of the current mode's source.
                currentQuery = value;

                if (value != null)
                {
                    ApplyQuery(currentQuery);
                }
                else
                {
                    ApplyQuery(null);
                    SearchText = "";
                }
            }
        }

        public static FilterExpression LastQuery
        {
            get
            {
                return defaultQuery;
            }

            set
            {
                // Static, so it is shared by every instance. The query resets the cache of the
                // TableSource type for the current mode, and the returned text is added to
                // StatusText.
                defaultQuery = value;

                string _item = null;

                if (!FileSystemSyncView.IsInitialized)
                {
                    _item = TableSource<DirectoryRecord>.ResetCache(value);
                }
                else
                {
                    _item = TableSource<ApplicationRecord2>.ResetCache(value);
                }

                if (string.IsNullOrEmpty(StatusText))
                {
                    StatusText = _item;
                }
                else
                {
                    // The AndOperator's Format is used as a two-placeholder format string. With
                    // StatusText "A" and new text "B", the result is that format applied to "A"
                    // and "B". Each assignment appends to the text until StatusText is reset
                    // through its setter.
                    var _next_path_01 = new AndOperator();
                    StatusText = string.Format(_next_path_01.Format, StatusText, _item);
                }
            }
        }

        /// <summary>
        /// Static, so the accumulated text is shared across all instances.
        /// </summary>
        static string statusText;
        public static string StatusText
        {
            get => statusText;
            set => statusText = value;
        }

        public string FormatStatus(FilterExpression query)
        {
            // Assigning LastQuery appends to StatusText, so calling this twice with the same query
            // appends its text twice.
            LastQuery = query;
            return StatusText;
        }

        public FileNode FindNode(string path)
        {
            return null;
        }

        public void ShowQuery()
        {
            // Applies the current query again without the search-text reset that the CurrentQuery
            // setter performs when the query is cleared.
            ApplyQuery(currentQuery);
        }
    }
}
