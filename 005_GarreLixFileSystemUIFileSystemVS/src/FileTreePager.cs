/*
 * Pages change records of two row types from a data source into lists of view-model items for a
 * WPF view, and tracks rows the user added or marked for deletion until they are queued on the
 * source. FileSystemSyncView.IsInitialized picks the row type everywhere: FileChange rows through
 * FileRowSource when set, FileItemChange rows through ReferenceRowSource otherwise. Reload applies
 * a filter and computes PageCount; the shift methods then load pages in batches, each page
 * continuing after the last row of the one before, and slide a window of visible pages over them.
 * Nested QuerySource classes turn filters and sort keys into LINQ queries, as expression trees for
 * IQueryable sources or compiled delegates for in-memory ones, and the sort-key classes chain
 * orderings, optionally through link properties. View models are shared through a static cache
 * keyed by label and reference id, and filter expressions through static caches per row type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Linq;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Expression = System.Linq.Expressions.Expression;

using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    /// <summary>
    /// Loads file change records page by page and keeps track of added and deleted items.
    /// </summary>
    public class FileTreePager : DependencyObject, IPagedDocument
    {
        private ObservableCollection<VShellFileList> pages;
        private ObservableCollection<VShellFileList> visiblePages;

        /// <summary>
        /// Reads and writes pageSize, not a page index: Reload divides the row count by it and both
        /// page loaders pass it to Take, so it is the number of rows per page (10 by default).
        /// </summary>
        public int CurrentPageIndex
        {
            get { return pageSize; }
            set { pageSize = value; }
        }

        /// <summary>
        /// Number of pages kept in the visible window; AllItems and GetVisiblePages shift by this
        /// many, and ShiftBack trims the window back to it.
        /// </summary>
        public int CacheWindowSize
        {
            get { return cacheWindowSize; }
            set { cacheWindowSize = value; }
        }

        /// <summary>
        /// Most pages that one call to LoadMorePages or LoadMorePagesDeferred fetches before it
        /// returns to its caller.
        /// </summary>
        public int LoadBatchCount
        {
            get { return loadBatchCount; }
            set { loadBatchCount = value; }
        }

        public string StorageName
        {
            get { return (string)GetValue(StorageNameProperty); }
            set { SetValue(StorageNameProperty, value); }
        }

        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        public string GraphTitle
        {
            get
            {
                // Reading a dependency property is only allowed on the owning thread, so off that
                // thread the read goes through Dispatcher.Invoke, which blocks until the value
                // comes back.
                DispatcherOperationCallback getter = new DispatcherOperationCallback(v => GetValue(GraphTitleProperty));
                if (!Dispatcher.CheckAccess())
                    return (string)Dispatcher.Invoke(getter, new object[] { null });
                else
                    return (string)getter(null);
            }
            set { SetValue(GraphTitleProperty, value); }
        }

        /// <summary>
        /// The setter ignores its value, so the list instance is fixed for the pager's lifetime.
        /// </summary>
        public List<WeakReference> Observers
        {
            get { return observers; }
            set { }
        }

        /// <summary>
        /// Row count from the last Reload after filtering; AddItems and deletions do not change it.
        /// </summary>
        public int ItemCount
        {
            get { return itemCount; }
        }

        public int PageCount
        {
            get
            {
                DispatcherOperationCallback getter = new DispatcherOperationCallback(v => GetValue(PageCountProperty));
                if (!Dispatcher.CheckAccess())
                    return (int)Dispatcher.Invoke(getter, new object[] { null });
                else
                    return (int)getter(null);
            }
            set
            {
                // The PageCountProperty change callback calls this setter again with the same
                // value; this comparison stops that second call from setting the property again,
                // so it only copies the value into pageCount. Reload sets the property directly
                // and relies on this to keep the field in step.
                if (PageCount != value)
                    SetValue(PageCountProperty, value);
                pageCount = value;
            }
        }

        /// <summary>
        /// The setter discards its value; the direction only changes through SetValue on
        /// SortAscendingProperty. LoadMorePages and RegisterPage copy it into each new page.
        /// </summary>
        public bool SortAscending
        {
            get { return (bool)GetValue(SortAscendingProperty); }
            set { }
        }

        public ObservableCollection<VShellFileList> Pages
        {
            get { return pages; }
            set { pages = value; }
        }

        public ObservableCollection<VShellFileList> VisiblePages
        {
            get { return visiblePages; }
            set { visiblePages = value; }
        }

        public bool CanRedo
        {
            get
            {
                // Once loading has finished and fewer pages exist than the window holds, false is
                // returned without looking at the window.
                if (pages == null || pages.Count == 0 || allLoaded && pages.Count < cacheWindowSize)
                    return false;
                if (visiblePages == null || visiblePages.Count == 0)
                    return false;
                // A page's PageCount holds its index in pages, set when the page is created, so
                // this is true when earlier pages exist in front of the window.
                return visiblePages[0].PageCount > 0;
            }
        }

        public bool CanUndo
        {
            get
            {
                // True while pages lie beyond the window: either more may still be loaded, or the
                // window's last page is not the final loaded one. Example: five pages all loaded
                // and window [3,4] gives 4 == 5 - 1, so false. AllItems loops on it to walk
                // forward window by window.
                return pages != null && pages.Count != 0 && visiblePages != null &&
                       (!allLoaded || visiblePages.Count != 0 && visiblePages[visiblePages.Count - 1].PageCount != pages.Count - 1);
            }
        }

        public IOrderedEnumerable<FileNode> SortedItems
        {
            get
            {
                // Built lazily without the current-table node; the descending Rank order is redone
                // on every read, so the first element is the highest-ranked node, which
                // FileRowSource and ReferenceRowSource fall back on.
                if (sortedItems == null)
                    BuildPathSegments(false);
                return sortedItems.OrderByDescending(d => d.Rank);
            }
        }

        public FileNode CurrentItem
        {
            get { return currentItem; }
            set { currentItem = value; }
        }

        public FileNode[] SegmentPaths
        {
            get
            {
                // Builds display segments for the current item's path, with new FileNode objects
                // on every read: each plain node becomes one segment, runs of group-only nodes
                // fold into one group segment, and a GroupMarker drops pending group segments and
                // opens an empty one.
                if (currentItem == null)
                    return new FileNode[0];
                List<FileNode> segments = new List<FileNode>();
                List<FileNode> groupSegments = new List<FileNode>();
                FileNode group = null;
                // Collects the names of group-only nodes since the last GroupMarker, each followed
                // by a dot; it is only used when everything fits on one page.
                string prefix = "";
                foreach (FileNode node in currentItem.PathNodes)
                {
                    // Group segments that no plain node completed are removed, then a fresh
                    // unnamed group is opened that later group-only nodes rename or extend.
                    if (node.Sorter is GroupMarker)
                    {
                        group = new FileNode();
                        group.DisplayName = "";
                        foreach (FileNode segment in groupSegments)
                            segments.Remove(segment);
                        groupSegments.Clear();
                        segments.Add(group);
                        prefix = "";
                    }
                    else if (!node.IsGroupOnly && (node.Parent == null || !node.Parent.IsGroupOnly))
                    {
                        FileNode segment = new FileNode();
                        if (!singlePage)
                            segment.DisplayName = node.Source.Path + node.DisplayName;
                        else
                            segment.DisplayName = prefix + node.DisplayName;
                        segment.Order = node.Order;
                        segments.Add(segment);
                        group = null;
                        groupSegments.Clear();
                    }
                    else
                    {
                        // The first node of a group run opens a segment named after it and kept in
                        // groupSegments, so a following GroupMarker can remove it. Later nodes
                        // directly under a GroupMarker replace the group's name, deeper ones are
                        // appended, so "A" then "B" yield "A.B".
                        if (group == null)
                        {
                            group = new FileNode();
                            group.DisplayName = node.DisplayName;
                            segments.Add(group);
                            groupSegments.Add(group);
                        }
                        else if (node.Sorter.Parent is GroupMarker)
                            group.DisplayName = node.DisplayName;
                        else
                            group.DisplayName = group.DisplayName + "." + node.DisplayName;
                        group.Order = node.Order;
                        // A node that is not itself group-only sits under a group-only parent and
                        // completes the group, so it can no longer be removed; a group-only node
                        // instead extends the single-page prefix.
                        if (!node.IsGroupOnly)
                            groupSegments.Clear();
                        else
                            prefix = prefix + node.DisplayName + ".";
                    }
                }
                // Second pass rewrites each dotted name with StringResources.MemberAccessFmt,
                // innermost pair first: "a.b.c" becomes Format(fmt, "a", Format(fmt, "b", "c")).
                // Only the last segment gets IsLast.
                for (int i = 0; i < segments.Count; i++)
                {
                    FileNode segment = segments[i];
                    string[] parts = segment.DisplayName.Split('.');
                    if (parts.Length > 0)
                    {
                        string text = parts[parts.Length - 1];
                        for (int j = 0; j < parts.Length - 1; j++)
                            text = string.Format(StringResources.MemberAccessFmt, parts[parts.Length - 2 - j], text);
                        segment.DisplayName = text;
                    }
                    if (i == segments.Count - 1)
                        segment.IsLast = true;
                }
                return segments.ToArray();
            }
        }

        /// <summary>
        /// Level of the current item, or 0 without one; CurrentPage and every new page use it as
        /// sortColumn.
        /// </summary>
        public int RootLevel
        {
            get
            {
                if (currentItem == null)
                    return 0;
                return currentItem.Level;
            }
        }

        public QuerySource<FileChange> FileRowSource
        {
            get
            {
                // Uses the current item's source, or the highest-ranked sorted node's when none is
                // selected, which may build the nodes on first use. Each read reassigns the
                // source's Source: items set through ReferenceRowSourceItems win over the data
                // context's FileChanges table.
                QuerySource<FileChange> source = currentItem != null
                    ? currentItem.Source as QuerySource<FileChange>
                    : SortedItems.First().Source as QuerySource<FileChange>;
                if (ReferenceRowSourceItems != null)
                    source.Source = ReferenceRowSourceItems;
                else
                    source.Source = FileSystemVShellDataContext.Current.FileChanges;
                return source;
            }
        }

        public QuerySource<FileItemChange> ReferenceRowSource
        {
            get
            {
                // Same selection for FileItemChange rows; FileRowSourceItems, if set, replaces the
                // view's FileItemChanges. Because both getters run on every use, assigning either
                // items property takes effect at the next access.
                QuerySource<FileItemChange> source = currentItem != null
                    ? currentItem.Source as QuerySource<FileItemChange>
                    : SortedItems.First().Source as QuerySource<FileItemChange>;
                if (FileRowSourceItems != null)
                    source.Source = FileRowSourceItems;
                else
                    source.Source = FileSystemSyncView.DataContext.FileItemChanges;
                return source;
            }
        }

        /// <summary>
        /// Rows per page, read and written through CurrentPageIndex.
        /// </summary>
        private int pageSize = 10;
        private int cacheWindowSize = 3;
        private int loadBatchCount = 3;
        private List<WeakReference> observers = new List<WeakReference>();
        private int itemCount = 0;
        private int pageCount = 0;
        /// <summary>
        /// Key nodes from BuildPathSegments; null until the first build.
        /// </summary>
        private List<FileNode> sortedItems = null;
        private FileNode currentItem = null;
        /// <summary>
        /// Handler handed to every page the loaders create.
        /// </summary>
        public MarkupParsedHandler ItemAdded = null;
        private FilterCriterion[] slots = null;
        private IEnumerable<FileItemChange> fileRowSourceItems = null;
        private IEnumerable<FileChange> referenceRowSourceItems = null;
        /// <summary>
        /// Rows added while no page is current. MergeAddedItems shares this very collection as page
        /// 0's AlternateFilteredItems, and the CurrentPage setter moves its items onto the page and
        /// drops it.
        /// </summary>
        private ObservableCollection<FileEntryViewModel2> addedItems = null;
        /// <summary>
        /// Items passed to MarkForDeletion, kept until SubmitChanges or DiscardChanges.
        /// </summary>
        private ObservableCollection<FileEntryViewModel2> deletedItems = null;
        public FilterExpression CurrentFilter = null;
        /// <summary>
        /// Set by Reload when all rows fit on one page; SegmentPaths then uses prefixes instead of
        /// source paths.
        /// </summary>
        private bool singlePage = false;
        private VShellFileList currentPage = null;
        /// <summary>
        /// Set once a loader reports no further pages; ResetPages clears it.
        /// </summary>
        private bool allLoaded = false;

        public FileTreePager()
        {
            StorageName = "FileSys";
            Name = "WebUrlGraph " + StringResources.Table;
            GraphTitle = "WebUrlGraph";
            // VShellFileList.Reset runs here and again in ResetPages; visiblePages stays null
            // until GetNextPageIndex creates it.
            VShellFileList.Reset();
            pages = new ObservableCollection<VShellFileList>();
        }

        public void BuildPathSegments(bool includeCurrentTable = false)
        {
            // Replaces sortedItems with fresh nodes. With FileSystemSyncView initialized, the
            // three FileChange key nodes are followed by two nodes built over the first two of
            // them, plus a current-table node when includeCurrentTable is true; otherwise only the
            // three FileItemChange key nodes exist.
            sortedItems = new List<FileNode>();
            List<FileNode> keyNodes = new List<FileNode>();
            if (FileSystemSyncView.IsInitialized)
            {
                AddKeyNodes<FileChange>(keyNodes);
                sortedItems.Add(new FileNode(new ExpandedNodeSource<FileChange>(keyNodes.ToArray()), new FileWebUrlFileIdKey<FileChange>(false, false, false), 3));
                sortedItems.Add(new FileNode(new FlatNodeSource<FileChange>(keyNodes.ToArray()), new FileWebUrlReferenceIdKey<FileChange>(false, false, false), 4));
                if (includeCurrentTable)
                    sortedItems.Add(new FileNode(new ItemListSource(keyNodes.ToArray()), new CurrentTableKey<FileChange>(), 5));
            }
            else
                AddKeyNodes<FileItemChange>(keyNodes);
        }

        /// <summary>
        /// Adds three nodes for the given row type, filtering on ReferenceID, on FileID and on
        /// both, each with its own sort key. Only the first two go into keyNodes, so nodes built
        /// over keyNodes see just those two.
        /// </summary>
        private void AddKeyNodes<ItemType>(List<FileNode> keyNodes) where ItemType : FileChangeSource
        {
            FileNode node = new FileNode(new ReferenceIdFilterSource<ItemType>(new string[] { "ReferenceID" }), new FileIdSortKey<ItemType>(false, false, false), 0);
            sortedItems.Add(node);
            keyNodes.Add(node);
            node = new FileNode(new FileIdFilterSource<ItemType>(new string[] { "FileID" }), new ReferenceIdSortKey<ItemType>(false, false, false), 1);
            sortedItems.Add(node);
            keyNodes.Add(node);
            node = new FileNode(new FileIdReferenceIdFilterSource<ItemType>(new string[] { "FileID", "ReferenceID" }), new DummySortKey<ItemType>(true, false, false), 2);
            sortedItems.Add(node);
        }

        /// <summary>
        /// Always false; pending work is reported through HasPendingChanges and HasPendingDeletes.
        /// </summary>
        public bool IsDirty
        {
            get { return false; }
        }

        public FilterCriterion[] Slots
        {
            get
            {
                // Created empty on first read; nothing in this class fills it, so callers get an
                // empty array.
                if (slots == null)
                    slots = new FilterCriterion[0];
                return slots;
            }
        }

        public Action Changed { get; set; }

        public void Flush()
        {
            // Setting SuppressNotifications and clearing it straight away leaves the flag false.
            // Setting Mode to null then reloads without a filter and clears Title, after which
            // Changed, if set, is raised.
            FilterCriterion.SuppressNotifications = true;
            FilterCriterion.SuppressNotifications = false;
            Mode = null;
            if (Changed != null)
                Changed();
        }

        public void Refresh()
        {
        }

        public void Reload4()
        {
        }

        public IEnumerable<FileItemChange> FileRowSourceItems
        {
            get { return fileRowSourceItems; }
            set { fileRowSourceItems = value; }
        }

        public IEnumerable<FileChange> ReferenceRowSourceItems
        {
            get { return referenceRowSourceItems; }
            set { referenceRowSourceItems = value; }
        }

        /// <summary>
        /// Copies edited values into the entity and queues its insert on the active source.
        /// IsHidden is set afterwards and marks the item as queued: SubmitChanges can meet one item
        /// both in page 0's AlternateFilteredItems and in addedItems, which MergeAddedItems makes
        /// the same collection, and this check keeps it from being queued twice.
        /// </summary>
        private void QueueInsert(FileEntryViewModel2 item)
        {
            item.CopyValuesToEntity();
            if (!item.IsHidden)
            {
                // The entity is cast to the active source's row type before queuing.
                if (!FileSystemSyncView.IsInitialized)
                    ReferenceRowSource.InsertOnSubmit(item.Entity as FileItemChange);
                else
                    FileRowSource.InsertOnSubmit(item.Entity as FileChange);
                item.IsHidden = true;
                item.Mode = ContentMode.Compact;
            }
        }

        public void SubmitChanges(bool notify)
        {
            // Nothing is queued when the active source's Source is neither an IQueryable nor a
            // List, the two kinds IsWritable accepts.
            if (FileSystemSyncView.IsInitialized && !FileRowSource.IsWritable || !FileSystemSyncView.IsInitialized && !ReferenceRowSource.IsWritable)
                return;
            // Rows are only handed to the source here; this method does not submit any data
            // context itself.
            foreach (VShellFileList page in pages)
            {
                if (page.AlternateFilteredItems == null || page.AlternateFilteredItems.Count == 0)
                    continue;
                foreach (FileEntryViewModel2 item in page.AlternateFilteredItems)
                {
                    QueueInsert(item);
                }
            }
            // Added rows that no page holds yet are inserted the same way.
            if (addedItems != null)
            {
                foreach (FileEntryViewModel2 item in addedItems)
                {
                    QueueInsert(item);
                }
            }
            // Added rows are forgotten once queued, while page collections still hold their items.
            addedItems = null;
            // Only deleted items with IsHidden set, which QueueInsert sets after queuing, are
            // queued for deletion; the others leave the list without touching the source.
            if (deletedItems != null)
            {
                foreach (FileEntryViewModel2 item in deletedItems)
                {
                    if (item.IsHidden)
                    {
                        if (!FileSystemSyncView.IsInitialized)
                            ReferenceRowSource.DeleteOnSubmit(item.Entity as FileItemChange);
                        else
                            FileRowSource.DeleteOnSubmit(item.Entity as FileChange);
                    }
                }
                deletedItems = null;
            }
            // Both flags are set even when nothing was queued.
            FileSystemSyncView.ChangesSaved = true;
            FileEntryViewModel2.AnyChanged = false;
        }

        public void ClearAddedItems()
        {
            if (addedItems != null)
                addedItems.Clear();
        }

        public void RemoveDeletedItems()
        {
            if (addedItems != null)
                addedItems.Clear();
            foreach (VShellFileList page in pages)
            {
                // Hidden items that are not entity-backed are removed from every page. The matches
                // are copied with ToArray first because removing from an ObservableCollection
                // while enumerating it throws; IsEntityBacked is set before each removal.
                FileEntryViewModel2[] removed = page.Items.Where(d => !d.IsEntityBacked && d.IsHidden).ToArray();
                foreach (FileEntryViewModel2 item in removed)
                {
                    item.IsEntityBacked = true;
                    page.Items.Remove(item);
                }
            }
        }

        public void DiscardChanges(bool notify)
        {
            // Returns without change when the active source is not writable, as SubmitChanges
            // does.
            if (FileSystemSyncView.IsInitialized && !FileRowSource.IsWritable || !FileSystemSyncView.IsInitialized && !ReferenceRowSource.IsWritable)
                return;
            if (deletedItems != null)
            {
                // Restores IsDeleted on every item marked for deletion, whether or not it was
                // flagged.
                foreach (FileEntryViewModel2 item in deletedItems)
                    item.IsDeleted = false;
                deletedItems = null;
            }
            if (addedItems != null)
            {
                // Added rows never queued (IsHidden false) are removed, queued ones stay. ToArray
                // copies let the loops change the collections they filter. Because page 0's
                // AlternateFilteredItems may be the addedItems collection itself, the page loop
                // can find nothing left to remove.
                foreach (FileEntryViewModel2 item in addedItems.Where(d => !d.IsHidden).ToArray())
                    addedItems.Remove(item);
            }
            foreach (VShellFileList page in pages)
            {
                if (page.AlternateFilteredItems == null || page.AlternateFilteredItems.Count == 0)
                    continue;
                foreach (FileEntryViewModel2 item in page.AlternateFilteredItems.Where(d => !d.IsHidden).ToArray())
                    page.AlternateFilteredItems.Remove(item);
            }
            FileEntryViewModel2.AnyChanged = false;
        }

        public bool HasPendingChanges
        {
            get
            {
                // Counts added rows and page alternate items only; pending deletions are reported
                // by HasPendingDeletes.
                if (addedItems != null && addedItems.Count > 0)
                    return true;
                foreach (VShellFileList page in pages)
                {
                    if (page.AlternateFilteredItems != null && page.AlternateFilteredItems.Count != 0)
                        return true;
                }
                return false;
            }
        }

        public FileEntryViewModel2[] GetAllItems()
        {
            // Gathers every page's alternate items, then the added rows. Page items already in
            // addedItems are skipped, so an item reached both ways (page 0 shares addedItems)
            // appears once.
            List<FileEntryViewModel2> items = new List<FileEntryViewModel2>();
            foreach (VShellFileList page in pages)
            {
                if (page.AlternateFilteredItems == null)
                    continue;
                foreach (FileEntryViewModel2 item in page.AlternateFilteredItems)
                {
                    if (addedItems == null || !addedItems.Contains(item))
                        items.Add(item);
                }
            }
            if (addedItems != null)
            {
                foreach (FileEntryViewModel2 item in addedItems)
                    items.Add(item);
            }
            return items.ToArray();
        }

        public void AddItems(FileEntryViewModel2[] items)
        {
            FileEntryViewModel2 cached;
            // Unsaved items (not entity-backed) are added once per Label and ReferenceId pair, to
            // addedItems when no page is current and to the current page otherwise. Entity-backed
            // items go into the static cache under CacheKey; when the key is already cached only
            // the cached item's Entity is refreshed and the passed item is not used. Example: two
            // unsaved items labelled "x" with reference "1" keep only the first.
            if (CurrentPage == null)
            {
                foreach (FileEntryViewModel2 item in items)
                {
                    // Created inside the loop, so an empty array leaves addedItems null.
                    if (addedItems == null)
                        addedItems = new ObservableCollection<FileEntryViewModel2>();
                    if (!item.IsEntityBacked)
                    {
                        if (addedItems.Count(d => d.Label == item.Label && d.ReferenceId == item.ReferenceId) == 0)
                        {
                            // The cast to PageSourceBase gives the conditional one common type for
                            // its two generic sources.
                            item.DataSource = FileSystemSyncView.IsInitialized ? (PageSourceBase)FileRowSource : ReferenceRowSource;
                            addedItems.Add(item);
                        }
                    }
                    else if (!itemCache.TryGetValue(CacheKey(item.Label, item.ReferenceId), out cached))
                        itemCache.Add(CacheKey(item.Label, item.ReferenceId), item);
                    else
                        cached.Entity = item.Entity;
                }
            }
            else
            {
                // With a current page, newly cached entity-backed items also join that page;
                // already cached ones only have their entity replaced.
                foreach (FileEntryViewModel2 item in items)
                {
                    if (CurrentPage.Items == null)
                        CurrentPage.Items = new ObservableCollection<FileEntryViewModel2>();
                    if (!item.IsEntityBacked)
                    {
                        if (CurrentPage.Items.Count(d => d.Label == item.Label && d.ReferenceId == item.ReferenceId) == 0)
                        {
                            item.DataSource = FileSystemSyncView.IsInitialized ? (PageSourceBase)FileRowSource : ReferenceRowSource;
                            CurrentPage.Items.Add(item);
                        }
                    }
                    else if (!itemCache.TryGetValue(CacheKey(item.Label, item.ReferenceId), out cached))
                    {
                        itemCache.Add(CacheKey(item.Label, item.ReferenceId), item);
                        CurrentPage.Items.Add(item);
                    }
                    else
                        cached.Entity = item.Entity;
                }
            }
        }

        public void NotifyRecordChanges(FileEntryViewModel2[] items)
        {
            // Stores each item in the static cache under its entity's Label and _926144126,
            // replacing any earlier entry, and points it at the active source. Items whose entity
            // is Added, Modified or Deleted are then pushed to every live, active PageHost among
            // Observers.
            foreach (FileEntryViewModel2 item in items)
            {
                FileChangeSource entity = item.Entity;
                itemCache[CacheKey(entity.Label, entity._926144126)] = item;
                if (!FileSystemSyncView.IsInitialized)
                    item.DataSource = ReferenceRowSource;
                else
                    item.DataSource = FileRowSource;
                bool added = item.Entity.Kind == ChangeKind.Added;
                bool modified = item.Entity.Kind == ChangeKind.Modified;
                bool deleted = item.Entity.Kind == ChangeKind.Deleted;
                if (added || modified || deleted)
                {
                    foreach (WeakReference reference in Observers)
                    {
                        // Entries whose targets were collected are skipped but left in the list.
                        if (!reference.IsAlive || reference.Target == null)
                            continue;
                        // Targets that are not PageHost instances are ignored.
                        PageHost host = reference.Target as PageHost;
                        if (host != null && host.IsActive)
                        {
                            // Added or modified rows update the host's current page only if it is
                            // active; deleted rows are removed from the host.
                            if (added || modified)
                            {
                                if (host.CurrentPage != null && host.CurrentPage.IsActive)
                                    host.CurrentPage.UpdateItem(item, added, modified);
                            }
                            else
                                host.RemoveItem(item);
                        }
                    }
                }
            }
        }

        public bool HasPendingDeletes
        {
            get { return deletedItems != null && deletedItems.Count > 0; }
        }

        public void MarkForDeletion(FileEntryViewModel2 Item)
        {
            // Every item is listed, but only items with IsHidden set, already queued by
            // QueueInsert, get IsDeleted, and only those are queued for deletion by SubmitChanges.
            // The same item can be listed more than once.
            if (Item.IsHidden)
                Item.IsDeleted = true;
            if (deletedItems == null)
                deletedItems = new ObservableCollection<FileEntryViewModel2>();
            deletedItems.Add(Item);
        }

        public void LoadRecords(RecordBase[] records)
        {
            // From another thread the whole call is repeated on the dispatcher thread through
            // Dispatcher.Invoke, which waits for it to finish.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new Action<RecordBase[]>(LoadRecords), new object[] { records });
                return;
            }
            List<FileEntryViewModel2> items = new List<FileEntryViewModel2>();
            foreach (RecordBase record in records)
            {
                // Every record must be a FileItemChange; any other type makes this cast throw.
                FileItemChange change = (FileItemChange)record;
                FileEntryViewModel2 item;
                // Added records get a new item. Other records must already be cached; one that
                // is not cached is skipped, and the rest of the batch is still notified.
                if (change.Kind == ChangeKind.Added)
                    item = new FileEntryViewModel2(change);
                else if (!itemCache.TryGetValue(CacheKey(change.Label, change._926144126), out item))
                    continue;
                // The item and the global AnyChanged flag are marked before observers are
                // notified.
                item.IsChanged = true;
                FileEntryViewModel2.AnyChanged = true;
                items.Add(item);
            }
            NotifyRecordChanges(items.ToArray());
        }

        public string Title
        {
            // Forwards to the active source's Title field; reading it can build the key nodes,
            // since the source getters may fall back on SortedItems.
            get { return FileSystemSyncView.IsInitialized ? FileRowSource.Title : ReferenceRowSource.Title; }
            set
            {
                if (FileSystemSyncView.IsInitialized)
                    FileRowSource.Title = value;
                else
                    ReferenceRowSource.Title = value;
            }
        }

        public FilterExpression Mode
        {
            get { return CurrentFilter; }
            // Stores the filter and reloads. With a null filter Title is cleared after the reload,
            // because ApplySource may restore a title cached under the default filter key.
            set
            {
                CurrentFilter = value;
                if (value != null)
                {
                    Reload(CurrentFilter);
                }
                else
                {
                    Reload(null);
                    Title = "";
                }
            }
        }

        public static FilterExpression ActiveFilter
        {
            get { return activeFilter; }
            set
            {
                // Static: feeds the filter into the global filter of the active row type's
                // QuerySource, which ANDs it with earlier ones (null resets that filter), and
                // appends its text to ActiveFilterText. Example: text "A" followed by a filter
                // with text "B" gives the AndOperator's Format applied to "A" and "B".
                activeFilter = value;
                string text = null;
                if (!FileSystemSyncView.IsInitialized)
                    text = QuerySource<FileItemChange>.CombineFilter(value);
                else
                    text = QuerySource<FileChange>.CombineFilter(value);
                if (string.IsNullOrEmpty(ActiveFilterText))
                    ActiveFilterText = text;
                else
                {
                    AndOperator and = new AndOperator();
                    ActiveFilterText = string.Format(and.Format, ActiveFilterText, text);
                }
            }
        }

        /// <summary>
        /// Accumulated text of the filters given to ActiveFilter; starts null.
        /// </summary>
        public static string ActiveFilterText { get; set; }

        public string GetKeyFor(FilterExpression filter)
        {
            // Not a pure lookup: setting ActiveFilter adds the filter to the global filter and its
            // text to ActiveFilterText, and the accumulated text is returned.
            ActiveFilter = filter;
            return ActiveFilterText;
        }

        public FileNode FindItem(string name)
        {
            return null;
        }

        public void Reload()
        {
            // Reloads with the filter set through Mode or CurrentFilter.
            Reload(CurrentFilter);
        }

        public void Reload(FilterExpression filter)
        {
            // Discards pages and window first, then applies the filter to the active source and
            // counts its rows into itemCount.
            ResetPages();
            if (!FileSystemSyncView.IsInitialized)
            {
                ReferenceRowSource.ApplySource(filter);
                itemCount = ReferenceRowSource.Count();
            }
            else
            {
                FileRowSource.ApplySource(filter);
                itemCount = FileRowSource.Count();
            }
            int count = itemCount;
            // An unfiltered, empty source still gets one empty page, so count 1 yields PageCount
            // 1; a filtered empty result gives PageCount 0 and no page.
            if (filter == null && itemCount == 0)
            {
                AddEmptyPage();
                count = 1;
            }
            // Page size at least the row count means everything fits on one page.
            singlePage = CurrentPageIndex >= count;
            // Ceiling division: 25 rows at 10 per page give 25 / 10 = 2, plus 1 for the remainder
            // 5, so 3 pages. Setting the property runs its change callback, which updates
            // pageCount as well.
            SetValue(PageCountProperty, count / CurrentPageIndex + (count % CurrentPageIndex > 0 ? 1 : 0));
        }

        public void ApplySource()
        {
            // Reapplies CurrentFilter to the active source without dropping pages or recounting
            // rows.
            if (!FileSystemSyncView.IsInitialized)
                ReferenceRowSource.ApplySource(CurrentFilter);
            else
                FileRowSource.ApplySource(CurrentFilter);
        }

        public void ResetPages()
        {
            // Clears pages, window and current page and resets allLoaded, so the next shift starts
            // again from the first page.
            VShellFileList.Reset();
            // For FileItemChange rows, unsaved items on the old pages (not entity-backed) are
            // collected into addedItems so they survive the reset, and every other item has its
            // Entity cleared. With FileSystemSyncView initialized, addedItems is left as it is.
            if (!FileSystemSyncView.IsInitialized)
            {
                if (addedItems == null)
                    addedItems = new ObservableCollection<FileEntryViewModel2>();
                else
                    addedItems.Clear();
                foreach (VShellFileList page in pages)
                {
                    foreach (FileEntryViewModel2 item in page.Items.Where(d => !d.IsEntityBacked).ToArray())
                    {
                        if (!addedItems.Contains(item))
                            addedItems.Add(item);
                    }
                    foreach (FileEntryViewModel2 item in page.Items)
                    {
                        if (!addedItems.Contains(item))
                            item.Entity = null;
                    }
                }
            }
            pages.Clear();
            allLoaded = false;
            if (visiblePages != null)
                visiblePages.Clear();
            currentPage = null;
        }

        public IPageSource GetPage(int index)
        {
            // Indexes the loaded pages, not the window; an index outside pages throws.
            return Pages[index];
        }

        public VShellFileList CurrentPage
        {
            get { return currentPage; }
            set
            {
                // Moves pending added rows onto the newly current page, skipping ones it already
                // holds, and sets addedItems to null so AddItems afterwards adds straight to the
                // page. The page must have an Items collection.
                currentPage = value;
                if (value != null)
                {
                    if (addedItems != null)
                    {
                        foreach (FileEntryViewModel2 item in addedItems)
                        {
                            if (!value.Items.Contains(item))
                                value.Items.Add(item);
                        }
                        addedItems = null;
                    }
                    value.sortColumn = RootLevel;
                }
            }
        }

        public IPageSource LastPage
        {
            // Returns the current page, not the last loaded one.
            get { return currentPage; }
        }

        public void AddToEntitySet(FileEntryViewModel2 item)
        {
            // Goes through ReferenceRowSource only, so the entity must be a FileItemChange; the
            // source changes nothing unless its Source is a loaded EntitySet.
            ReferenceRowSource.AddToEntitySet(item.Entity as FileItemChange);
        }

        public void RemoveFromEntitySet(FileEntryViewModel2 item)
        {
            ReferenceRowSource.RemoveFromEntitySet(item.Entity as FileItemChange);
        }

        public IDocumentEntity[] GetDocuments()
        {
            // Returns an empty array when neither items override is set, and null when a page
            // query reports failure; otherwise every remaining page is loaded with materialised
            // items and all their items returned.
            if (fileRowSourceItems == null && referenceRowSourceItems == null)
                return new IDocumentEntity[0];
            List<FileEntryViewModel2> items = new List<FileEntryViewModel2>();
            bool ok = true;
            while (!allLoaded && ok)
                allLoaded = !LoadMorePages(out ok);
            if (!ok)
                return null;
            foreach (VShellFileList page in pages)
                items.AddRange(page.Items);
            return items.ToArray();
        }

        public IEnumerable<FileEntryViewModel2> AllItems
        {
            get
            {
                // Lazily walks every page: clearing VisiblePages makes GetNextPageIndex start
                // again at page 0 with a new collection, then each pass shifts the window forward
                // by CacheWindowSize and yields its items. It stops when CanUndo reports nothing
                // beyond the window or loading fails. Enumerating it replaces the visible window.
                VisiblePages = null;
                do
                {
                    bool ok = true;
                    ShiftWindow(CacheWindowSize, out ok);
                    if (!ok)
                        yield break;
                    foreach (VShellFileList page in VisiblePages)
                    {
                        foreach (FileEntryViewModel2 item in page.Items)
                            yield return item;
                    }
                }
                while (CanUndo);
            }
        }

        public IPageSource[] GetAllPages()
        {
            // Like GetDocuments, but pages come from LoadMorePagesDeferred, so they carry their
            // queries and stay empty until AddPage fills them.
            if (fileRowSourceItems == null && referenceRowSourceItems == null)
                return new IPageSource[0];
            List<VShellFileList> list = new List<VShellFileList>();
            bool ok = true;
            while (!allLoaded && ok)
                allLoaded = !LoadMorePagesDeferred(out ok);
            if (!ok)
                return null;
            foreach (VShellFileList page in pages)
                list.Add(page);
            return list.ToArray();
        }

        public IPageSource[] GetVisiblePages()
        {
            if (fileRowSourceItems == null && referenceRowSourceItems == null)
                return new IPageSource[0];
            bool ok;
            // Moves the window forward by CacheWindowSize and returns a copy, so later shifts do
            // not change the returned array. Null signals a failed page query.
            ShiftWindowSynchronized(CacheWindowSize, out ok);
            if (!ok)
                return null;
            return new List<VShellFileList>(VisiblePages).ToArray();
        }

        public int ShiftWindow(int count, out bool ok)
        {
            // A positive count moves the window forward: batches are loaded until the pages after
            // the window exist or none remain, up to count pages are appended, and the oldest are
            // dropped so the window holds count pages. Example: window [0,1,2], count 3, six
            // pages: start 3, add 3,4,5, drop 0,1,2. With five pages count is cut to 2 and the
            // window becomes [3,4]. Negative counts go to ShiftBack.
            ok = true;
            if (count == 0)
                return 0;
            if (count > 0)
            {
                // GetNextPageIndex must run before the window is touched, since it creates
                // visiblePages when null.
                int start = GetNextPageIndex();
                while (start + count > pages.Count && !allLoaded && ok)
                    allLoaded = !LoadMorePages(out ok);
                if (!ok)
                    return 0;
                // When start already equals pages.Count, count becomes 0: nothing is added or
                // trimmed and 0 is returned.
                if (start + count > pages.Count)
                    count = pages.Count - start;
                for (int i = start; i < start + count; i++)
                    visiblePages.Add(pages[i]);
                while (count > 0 && visiblePages.Count > count)
                    visiblePages.RemoveAt(0);
                // With no page at all an empty page is created so the window shows one page.
                if (pages.Count == 0)
                    visiblePages.Add(AddEmptyPage());
                return count;
            }
            return ShiftBack(count);
        }

        public int ShiftWindowSynchronized(int count, out bool ok)
        {
            // Same steps as ShiftWindow, except pages come from LoadMorePagesDeferred and are
            // appended through AppendVisiblePages.
            ok = true;
            if (count == 0)
                return 0;
            // Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
            if (!Dispatcher.CheckAccess())
            {
                bool done = true;
                // An out parameter cannot be used inside a lambda, so the flag goes through the
                // local done and is copied into ok after Invoke returns.
                int moved = (int)Dispatcher.Invoke(new Func<int>(() => ShiftWindowSynchronized(count, out done)));
                ok = done;
                return moved;
            }
            lock (this)
            {
                if (count > 0)
                {
                    int start = GetNextPageIndex();
                    while (start + count > pages.Count && !allLoaded && ok)
                        allLoaded = !LoadMorePagesDeferred(out ok);
                    if (!ok)
                        return 0;
                    if (start + count > pages.Count)
                        count = pages.Count - start;
                    AppendVisiblePages(start, count);
                    return count;
                }
                return ShiftBack(count);
            }
        }

        private int ShiftBack(int count)
        {
            // Moves the window back by -count pages, limited by the index of its first page,
            // inserting earlier pages at the front and then trimming from the end to
            // cacheWindowSize. Example: window [3,4,5], count -3 inserts 2, 1, 0 one by one at the
            // front, giving [0..5], trimmed to [0,1,2]; -3 is returned. With first index 1 only
            // page 0 is inserted. The window must not be empty.
            int back = -count;
            int first = visiblePages[0].PageCount;
            if (back > first)
                back = first;
            for (int i = first - 1; i >= first - back; i--)
                visiblePages.Insert(0, pages[i]);
            while (visiblePages.Count > cacheWindowSize)
                visiblePages.RemoveAt(cacheWindowSize);
            return -back;
        }

        private VShellFileList AddEmptyPage()
        {
            // Appends a page with index 0 and empty item lists; it is only called when pages is
            // empty, so the index matches its position.
            VShellFileList page = new VShellFileList();
            page.PageCount = 0;
            pages.Add(page);
            page.Items = new ObservableCollection<FileEntryViewModel2>();
            page.FilteredItems = new ObservableCollection<FileEntryViewModel2>();
            return page;
        }

        private int GetNextPageIndex()
        {
            // Index just after the window's last page, or 0 when the window is empty or not yet
            // created, in which case it is created here. Off the dispatcher thread the method
            // calls itself there.
            if (!Dispatcher.CheckAccess())
                return (int)Dispatcher.Invoke(new PageIndexGetter(GetNextPageIndex), null);
            int next = 0;
            if (visiblePages == null)
                visiblePages = new ObservableCollection<VShellFileList>();
            else if (visiblePages.Count > 0)
                next = visiblePages[visiblePages.Count - 1].PageCount + 1;
            return next;
        }

        private void AppendVisiblePages(int start, int count)
        {
            // Does ShiftWindow's append-and-trim on the dispatcher thread, marshalling itself
            // through Invoke when called elsewhere.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new PageRangeHandler(AppendVisiblePages), new object[] { start, count });
                return;
            }
            for (int i = start; i < start + count; i++)
                visiblePages.Add(pages[i]);
            while (count > 0 && visiblePages.Count > count)
                visiblePages.RemoveAt(0);
            if (pages.Count == 0)
                visiblePages.Add(AddEmptyPage());
        }

        private bool LoadMorePages(out bool ok)
        {
            // Loads up to LoadBatchCount pages with their items built. It returns true while more
            // pages may follow and false when no source exists, when PageCount pages are loaded,
            // when a query returns no rows, or when a page comes back short; callers set allLoaded
            // to its negation. A failed query sets ok to false yet returns true, so callers must
            // check ok.
            ok = true;
            if (FileSystemSyncView.IsInitialized && FileRowSource == null || !FileSystemSyncView.IsInitialized && ReferenceRowSource == null)
                return false;
            if (pages.Count == PageCount)
                return false;
            FileChangeSource last = null;
            // The continuation point is the last row of the last loaded page, taken from its
            // Options.
            if (pages != null && pages.Count > 0)
                last = pages[pages.Count - 1].Options;
            int loaded = 0;
            while (loaded < loadBatchCount)
            {
                List<FileChangeSource> records = new List<FileChangeSource>();
                if (!FileSystemSyncView.IsInitialized)
                {
                    IEnumerable<FileItemChange> query = ReferenceRowSource.GetPageQuery(last, out ok);
                    if (!ok)
                        return true;
                    // Deleted rows are skipped and at most CurrentPageIndex rows, the page size,
                    // are taken.
                    foreach (FileItemChange change in query.Where(d => !d.IsDeleted).Take(CurrentPageIndex))
                        records.Add(change);
                }
                else
                {
                    IEnumerable<FileChange> query = FileRowSource.GetPageQuery(last, out ok);
                    if (!ok)
                        return true;
                    // If enumerating the FileChange query throws, a warning is shown and the page
                    // keeps the rows read so far; with none, loading stops.
                    try
                    {
                        foreach (FileChange change in query.Where(d => !d.IsDeleted).Take(CurrentPageIndex))
                            records.Add(change);
                    }
                    catch
                    {
                        MessageBox.Show(StringResources.ForeignObjNullWarning);
                    }
                }
                if (records.Count == 0)
                    return false;
                VShellFileList page = new VShellFileList();
                page.IsLoaded = true;
                // The page's index is taken before it is added to pages.
                page.PageCount = pages.Count;
                last = records[records.Count - 1];
                page.sortColumn = RootLevel;
                page.PreviousSortDirections[RootLevel] = SortAscending ? VShellFileList.SortDirection.Ascending : VShellFileList.SortDirection.Descending;
                page.ItemAdded = ItemAdded;
                page.ViewState = this;
                // Focus and anchor get new view models for the last and first rows, separate from
                // those AddRecordsToPage puts in Items.
                page.FocusedItem = new FileEntryViewModel2(last);
                page.AnchorItem = new FileEntryViewModel2(records[0]);
                page.Items = new ObservableCollection<FileEntryViewModel2>();
                AddRecordsToPage(page, records);
                // Page 0 also receives the pending added rows.
                MergeAddedItems(page);
                pages.Add(page);
                // The last row is stored as the continuation point the next call reads.
                page.Options = last;
                loaded++;
                // A page shorter than pageSize means the source is exhausted.
                if (records.Count < pageSize)
                    return false;
            }
            // Example: 10 rows per page, batch 3, PageCount 5. The first call loads pages 0 to 2
            // and returns true because 3 < 5; the second stops after page 4, either because it is
            // short or because the next query is empty, and returns false.
            return loaded == loadBatchCount && pages.Count < pageCount;
        }

        private bool LoadMorePagesDeferred(out bool ok)
        {
            // Same paging as LoadMorePages, but each page stores its filtered, size-limited query
            // instead of items, and AddPage builds the items later. Such deferred LINQ queries run
            // again on every enumeration: here once for the emptiness check, once to count rows
            // and find the last one, and again when AddPage reads them.
            ok = true;
            if (FileSystemSyncView.IsInitialized && FileRowSource == null || !FileSystemSyncView.IsInitialized && ReferenceRowSource == null)
                return false;
            if (pages.Count == PageCount)
                return false;
            FileChangeSource last = null;
            if (pages != null && pages.Count > 0)
                last = pages[pages.Count - 1].Options;
            int loaded = 0;
            while (loaded < loadBatchCount)
            {
                int count = 0;
                VShellFileList page = CreatePage();
                if (!FileSystemSyncView.IsInitialized)
                {
                    IEnumerable<FileItemChange> query = ReferenceRowSource.GetPageQuery(last, out ok);
                    if (!ok)
                        return true;
                    query = query.Where(d => !d.IsDeleted).Take(CurrentPageIndex);
                    // FirstOrDefault runs the query only to see whether any row is left.
                    if (query.FirstOrDefault() == null)
                        return false;
                    page.ItemSummaries = query;
                    foreach (FileItemChange change in query)
                    {
                        last = change;
                        count++;
                    }
                }
                else
                {
                    IEnumerable<FileChange> query = FileRowSource.GetPageQuery(last, out ok);
                    if (!ok)
                        return true;
                    query = query.Where(d => !d.IsDeleted).Take(CurrentPageIndex);
                    if (query.FirstOrDefault() == null)
                        return false;
                    page.ItemRecords = query;
                    foreach (FileChange change in query)
                    {
                        last = change;
                        count++;
                    }
                }
                // Registration happens on the dispatcher thread and also assigns the page index
                // and empty Items.
                RegisterPage(page);
                page.Options = last;
                loaded++;
                if (count < pageSize)
                    return false;
            }
            return loaded == loadBatchCount && pages.Count < pageCount;
        }

        private VShellFileList CreatePage()
        {
            // Called from another thread, construction is marshalled to the dispatcher thread.
            if (!Dispatcher.CheckAccess())
                return (VShellFileList)Dispatcher.Invoke(new PageFactory(CreatePage), null);
            return new VShellFileList();
        }

        private void RegisterPage(VShellFileList page)
        {
            // Sets the page's index, sort column and direction, handler and owner and appends it
            // to pages, all on the dispatcher thread.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new PageHandler(RegisterPage), new object[] { page });
                return;
            }
            page.PageCount = pages.Count;
            page.sortColumn = RootLevel;
            page.PreviousSortDirections[RootLevel] = SortAscending ? VShellFileList.SortDirection.Ascending : VShellFileList.SortDirection.Descending;
            page.ItemAdded = ItemAdded;
            page.ViewState = this;
            page.Items = new ObservableCollection<FileEntryViewModel2>();
            pages.Add(page);
        }

        public void AddPage(IPageSource page)
        {
            // Materialises a page from LoadMorePagesDeferred by running its stored query. IsLoaded
            // is set before the query is read, so a page without a query is marked loaded and
            // stays empty, and a second call returns at once.
            if (page.IsLoaded)
                return;
            VShellFileList list = page as VShellFileList;
            list.IsLoaded = true;
            List<FileChangeSource> records = new List<FileChangeSource>();
            if (!FileSystemSyncView.IsInitialized)
            {
                if (list.ItemSummaries == null)
                    return;
                foreach (FileItemChange change in list.ItemSummaries)
                    records.Add(change);
            }
            else
            {
                if (list.ItemRecords == null)
                    return;
                // A failure while reading FileChange rows shows a warning; rows read before it are
                // still added.
                try
                {
                    foreach (FileChange change in list.ItemRecords)
                        records.Add(change);
                }
                catch
                {
                    MessageBox.Show(StringResources.ForeignObjNullWarning);
                }
            }
            AddRecordsToPage(list, records);
            // Anchor and focus become the first and last kept items; without items they keep their
            // earlier values.
            if (list.Items.Count > 0)
            {
                list.AnchorItem = list.Items[0];
                list.FocusedItem = list.Items[list.Items.Count - 1];
            }
            MergeAddedItems(list);
        }

        private void AddRecordsToPage(VShellFileList page, List<FileChangeSource> records)
        {
            // Pinned records share a view model through the static cache keyed by CacheKey(Label,
            // _926144126), refreshed with the newest record; unpinned records always get a new
            // one. Deleted items stay off the page, though a pinned one is still cached.
            foreach (FileChangeSource record in records)
            {
                FileEntryViewModel2 item;
                if (record.IsPinned)
                {
                    string key = CacheKey(record.Label, record._926144126);
                    if (itemCache.TryGetValue(key, out item))
                        item.Entity = record;
                    else
                    {
                        item = new FileEntryViewModel2(record);
                        itemCache.Add(key, item);
                    }
                }
                else
                    item = new FileEntryViewModel2(record);
                item.page = page;
                if (!FileSystemSyncView.IsInitialized)
                    item.DataSource = ReferenceRowSource;
                else
                    item.DataSource = FileRowSource;
                if (!item.IsDeleted)
                    page.Items.Add(item);
            }
        }

        private void MergeAddedItems(VShellFileList page)
        {
            // Only page index 0 is merged: its AlternateFilteredItems becomes the addedItems
            // collection itself, not a copy, and non-deleted added rows join its Items once each.
            if (page.PageCount == 0 && addedItems != null)
            {
                page.AlternateFilteredItems = addedItems;
                foreach (FileEntryViewModel2 item in addedItems)
                {
                    if (!item.IsDeleted && !page.Items.Contains(item))
                        page.Items.Add(item);
                }
            }
        }

        public void BindItemKey(FileEntryViewModel2 item, string label, string referenceId)
        {
            // Looks the row up by label and reference id in the active source; the entity is only
            // replaced when a row is found, while DataSource is set whenever a source exists.
            PageSourceBase source = null;
            if (!FileSystemSyncView.IsInitialized)
                source = ReferenceRowSource;
            else
                source = FileRowSource;
            if (source != null)
            {
                FileChangeSource record = source.FindRecord(label, referenceId);
                if (record != null)
                    item.Entity = record;
                item.DataSource = source;
            }
        }

        public FileEntryViewModel2 FindOrAddItem(string label, string referenceId)
        {
            // Returns null without a source or a matching row; otherwise the cached view model for
            // the row, refreshed with it, or a new one that is then cached. The cache key comes
            // from the found record, not from the arguments.
            PageSourceBase source = null;
            if (!FileSystemSyncView.IsInitialized)
                source = ReferenceRowSource;
            else
                source = FileRowSource;
            if (source == null)
                return null;
            FileChangeSource record = source.FindRecord(label, referenceId);
            if (record == null)
                return null;
            FileEntryViewModel2 item;
            string key = CacheKey(record.Label, record._926144126);
            if (itemCache.TryGetValue(key, out item))
                item.Entity = record;
            else
            {
                item = new FileEntryViewModel2(record);
                itemCache.Add(key, item);
            }
            item.DataSource = source;
            return item;
        }

        public void SetAutoSave(bool autoSave)
        {
            // Clears the static item cache whatever autoSave is; every pager shares that cache.
            itemCache.Clear();
        }

        private static string CacheKey(object label, object referenceId)
        {
            // Joins both values' text with a colon, e.g. ("x", "1") gives "x:1"; both values must
            // be non-null because ToString is called on them.
            return label.ToString() + ":" + referenceId.ToString();
        }

        private static Expression<Func<TItem, string>> BuildSortKey<TEntity, TItem>(SortContext context, string member)
        {
            // Builds d => source.member, reusing the context's parameter and member chain when a
            // link key set them, so one parameter serves the whole expression. Without a chain the
            // member is read off the parameter, e.g. d.Label; with the chain d.WebUrlFileIdPath it
            // becomes d.WebUrlFileIdPath.Label.
            ParameterExpression parameter = context.CachedParameter == null ? Expression.Parameter(typeof(TEntity), "d") : context.CachedParameter;
            Expression source = context.CachedMemberSource == null ? parameter : context.CachedMemberSource;
            return Expression.Lambda(Expression.PropertyOrField(source, member), parameter) as Expression<Func<TItem, string>>;
        }

        private static void ApplyOrdering<TItem>(ref IEnumerable<TItem> items, Expression<Func<TItem, string>> key, bool ascending)
        {
            // Compiled up front for the in-memory branches below.
            Func<TItem, string> compiled = key.Compile();
            // LINQ to SQL tables and other queries implement IOrderedQueryable without being
            // sorted, so the expression's static type tells a sorted query, which gets ThenBy,
            // from an unsorted one, which gets OrderBy. Queries receive the expression tree so the
            // provider can translate it; in-memory sequences get the compiled delegate, with
            // ThenBy after an earlier OrderBy.
            if (items is IOrderedQueryable<TItem> && (items as IQueryable<TItem>).Expression.Type == typeof(IOrderedQueryable<TItem>))
            {
                IOrderedQueryable<TItem> ordered = (IOrderedQueryable<TItem>)items;
                items = ascending ? ordered.ThenBy(key) : ordered.ThenByDescending(key);
            }
            else if (items is IQueryable<TItem>)
            {
                IQueryable<TItem> query = (IQueryable<TItem>)items;
                items = ascending ? query.OrderBy(key) : query.OrderByDescending(key);
            }
            else if (items is IOrderedEnumerable<TItem>)
            {
                IOrderedEnumerable<TItem> ordered = (IOrderedEnumerable<TItem>)items;
                items = ascending ? ordered.ThenBy(compiled) : ordered.ThenByDescending(compiled);
            }
            else
                items = ascending ? items.OrderBy(compiled) : items.OrderByDescending(compiled);
        }

        public static readonly DependencyProperty StorageNameProperty = DependencyProperty.Register("StorageName", typeof(string), typeof(FileTreePager), new UIPropertyMetadata(null));
        public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(FileTreePager), new UIPropertyMetadata(null));
        public static readonly DependencyProperty GraphTitleProperty = DependencyProperty.Register("GraphTitle", typeof(string), typeof(FileTreePager), new UIPropertyMetadata(null));
        /// <summary>
        /// The change callback writes PageCount back, which copies the new value into the pageCount
        /// field.
        /// </summary>
        public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(FileTreePager), new UIPropertyMetadata(0, (o, e) =>
        {
            (o as FileTreePager).PageCount = (int)e.NewValue;
        }));
        /// <summary>
        /// Defaults to true, so new pages sort ascending unless the property is set.
        /// </summary>
        public static readonly DependencyProperty SortAscendingProperty = DependencyProperty.Register("SortAscending", typeof(bool), typeof(FileTreePager), new UIPropertyMetadata(true));
        /// <summary>
        /// Routed commands declared for the view; this class binds no handlers for them.
        /// </summary>
        public static readonly RoutedCommand FirstPageCommand = new RoutedCommand("FirstPageCommand", typeof(FileTreePager));
        public static readonly RoutedCommand LastPageCommand = new RoutedCommand("LastPageCommand", typeof(FileTreePager));
        public static readonly RoutedCommand RefreshCommand = new RoutedCommand("RefreshCommand", typeof(FileTreePager));
        public static readonly RoutedCommand ClearFilterCommand = new RoutedCommand("ClearFilterCommand", typeof(FileTreePager));
        public static readonly RoutedCommand ApplyFilterCommand = new RoutedCommand("ApplyFilterCommand", typeof(FileTreePager));
        /// <summary>
        /// Static, shared by every pager and set through ActiveFilter.
        /// </summary>
        private static FilterExpression activeFilter = null;
        /// <summary>
        /// Static view-model cache keyed by CacheKey(label, reference id), shared by all pagers,
        /// including those built inside link keys; SetAutoSave clears it.
        /// </summary>
        private static Dictionary<string, FileEntryViewModel2> itemCache = new Dictionary<string, FileEntryViewModel2>();

        public abstract class PageSourceBase : IQueryCopy
        {
            /// <summary>
            /// Lets BindItemKey and FindOrAddItem look a row up by label and reference id without
            /// knowing the row type.
            /// </summary>
            public abstract FileChangeSource FindRecord(string label, string referenceId);

            public override string ProviderName
            {
                get { return "__37885193"; }
            }

            public override string ConsumerName
            {
                get { return "__37885193"; }
            }

            protected PageSourceBase()
            {
            }
        }

        /// <summary>
        /// Source of the current-table node: it has no filter of its own and answers member-path
        /// requests for a node by asking the node's child source, one level deeper.
        /// </summary>
        public class ItemListSource : IQueryCopy
        {
            public override string ProviderName
            {
                get { return "__37885193"; }
            }

            public override string ConsumerName
            {
                get { return "__37885193"; }
            }

            public override FilterExpression CreateFilter()
            {
                return null;
            }

            private FileNode[] selectedNames = null;

            public ItemListSource(FileNode[] names)
            {
                selectedNames = names;
            }

            public override IQueryCopy Clone()
            {
                return new ItemListSource(selectedNames) { ParameterExpr = ParameterExpr };
            }

            public override string GetMemberPath(RecordBase item, string Name, ref int depth, ref bool isKey, out bool hasValue, out bool ok)
            {
                // A bare name has no member here, so an empty path is returned with hasValue true
                // and one level of depth counted.
                ok = true;
                hasValue = true;
                depth = depth + 1;
                return "";
            }

            public override string GetMemberPath(RecordBase item, FileNode node, ref int depth, ref bool isKey, out bool hasValue, out bool ok)
            {
                depth = depth + 1;
                return node.Child.Source.GetMemberPath(item, node.Child, ref depth, ref isKey, out hasValue, out ok);
            }

            public override string GetMemberPath(RecordBase item, FileNode node, bool Prefix, ref int depth, ref bool isKey, out bool hasValue, out bool ok)
            {
                depth = depth + 1;
                return node.Child.Source.GetMemberPath(item, node.Child, Prefix, ref depth, ref isKey, out hasValue, out ok);
            }
        }

        /// <summary>
        /// Builds page queries for one row type over Source. Filters are kept both as an
        /// expression, used on IQueryable sources, and as a compiled delegate for in-memory ones.
        /// Subclasses supply the primary ordering in GetPageQuery and ApplyContinuation limits rows
        /// to those after the previous page and passing the filter. Static fields are per closed
        /// generic type, so FileChange and FileItemChange sources keep separate caches and global
        /// filters.
        /// </summary>
        public abstract class QuerySource<ItemType> : PageSourceBase where ItemType : FileChangeSource
        {
            public abstract IEnumerable<ItemType> GetPageQuery(FileChangeSource last, out bool ok);

            /// <summary>
            /// Assigned by the pager's FileRowSource and ReferenceRowSource getters on every
            /// access.
            /// </summary>
            public IEnumerable<ItemType> Source = null;
            /// <summary>
            /// Parameter created on demand when no filter lambda supplies one.
            /// </summary>
            protected ParameterExpression parameter = null;
            protected FilterExpression lastFilter = null;
            protected FilterExpression appliedFilter = null;
            /// <summary>
            /// Filter from ApplySource, combined with the global filter when one exists; null means
            /// no filter.
            /// </summary>
            protected Expression<Func<ItemType, bool>> filterExpression = null;
            protected Func<ItemType, bool> filterPredicate = null;
            /// <summary>
            /// Filter title set by ApplySource, read and written through the pager's Title.
            /// </summary>
            public string Title = "";

            public QuerySource()
            {
            }

            public bool IsWritable
            {
                // Tables and lists can take inserts and deletes; any other Source makes
                // SubmitChanges and DiscardChanges return early.
                get { return Source is IQueryable<ItemType> || Source is List<ItemType>; }
            }

            public override FilterExpression CreateFilter()
            {
                // Filter into which BuildContinuation parses the key text of the previous page's
                // last row.
                return new FileWebUrlSecondaryFilter();
            }

            protected virtual void BuildContinuation(FileChangeSource last, string[] Keys, ParameterExpression param, out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool ok)
            {
                // Builds the predicate for rows after last; for the first page (last null) both
                // outputs stay null and ok stays true.
                ok = true;
                expression = null;
                predicate = null;
                if (last == null)
                    return;
                string keyText = GetKeyText(last, Keys, out ok);
                if (!ok)
                    return;
                // Cache key from label, _926144126 and key text; e.g. label "x" and value "1" give
                // a key beginning "x_1_(".
                string cacheKey = last.Label + "_" + last._926144126 + "_(" + keyText + ")";
                ArrayList cached = null;
                // Cached results are reused only when built with the same parameter object, since
                // a lambda bound to another parameter could not be joined with the current filter;
                // otherwise the entry is rebuilt and overwritten in place.
                if (!continuationCache.TryGetValue(cacheKey, out cached) || cached[2] as ParameterExpression != param)
                {
                    FilterExpression filter = CreateFilter();
                    FilterExpression parsed = ParseFilter(filter, keyText);
                    // Only when parsing returns that same filter is a lambda built, with last as a
                    // constant, and compiled; otherwise expression and predicate stay null and no
                    // continuation is applied.
                    if (parsed != null && ReferenceEquals(filter, parsed))
                    {
                        ConstantExpression constant = Expression.Constant(last);
                        string text;
                        Expression body = parsed.ToExpression(param, constant, false, out text);
                        expression = Expression.Lambda<Func<ItemType, bool>>(body, param);
                        predicate = expression.Compile();
                        if (cached == null)
                        {
                            cached = new ArrayList();
                            cached.Add(expression);
                            cached.Add(predicate);
                            cached.Add(param);
                            continuationCache.Add(cacheKey, cached);
                        }
                        else
                        {
                            cached[0] = expression;
                            cached[1] = predicate;
                            cached[2] = param;
                        }
                    }
                }
                else
                {
                    expression = cached[0] as Expression<Func<ItemType, bool>>;
                    predicate = cached[1] as Func<ItemType, bool>;
                }
            }

            protected IEnumerable<ItemType> OrderSource(Expression<Func<ItemType, string>> key)
            {
                // Starts the query with its primary ordering, ascending or descending per
                // QueryContext.Ascending; a queryable source gets the expression, an in-memory one
                // the compiled key.
                if (Source is IQueryable<ItemType>)
                {
                    IQueryable<ItemType> query = Source.AsQueryable();
                    return QueryContext.Ascending ? query.OrderBy(key) : query.OrderByDescending(key);
                }
                Func<ItemType, string> compiled = key.Compile();
                return QueryContext.Ascending ? Source.OrderBy(compiled) : Source.OrderByDescending(compiled);
            }

            protected void AppendSelectedCriteria(ref IEnumerable<ItemType> query, string[] names, out bool ok)
            {
                ok = true;
                // Adds the orderings of the context's criteria named in names, skipping group-only
                // criteria, those under a group-only parent and those already on the path by name.
                // The first failing append stops the loop with ok false.
                if (names == null || names.Length == 0)
                    return;
                IEnumerable<FileNode> criteria = QueryContext.Criteria.Where(d => names.Contains(d.Name));
                FileNode[] pathNodes = QueryContext.PathNodes;
                foreach (FileNode node in criteria)
                {
                    if (node.IsGroupOnly || node.Parent != null && node.Parent.IsGroupOnly)
                        continue;
                    bool onPath = false;
                    foreach (FileNode pathNode in pathNodes)
                    {
                        if (pathNode.Name == node.Name)
                        {
                            onPath = true;
                            break;
                        }
                    }
                    if (!onPath)
                    {
                        AppendResult result;
                        node.Append<ItemType>(ref query, QueryContext.Ascending, out result, out ok);
                        if (!ok)
                            return;
                    }
                }
            }

            protected IEnumerable<ItemType> ApplyContinuation(IEnumerable<ItemType> query, FileChangeSource last, string[] keys, out bool ok)
            {
                ParameterExpression param;
                // The filter lambda's parameter is reused so continuation and filter bodies can be
                // joined with AndAlso into one lambda; bodies bound to different parameters would
                // leave one of them unbound.
                if (filterExpression != null)
                    param = filterExpression.Parameters[0];
                else
                {
                    if (parameter == null)
                        parameter = Expression.Parameter(typeof(ItemType), "d");
                    param = parameter;
                }
                Expression<Func<ItemType, bool>> expression;
                Func<ItemType, bool> predicate;
                Func<ItemType, bool> combined = null;
                BuildContinuation(last, keys, param, out expression, out predicate, out ok);
                if (!ok)
                    return null;
                // Both present: one AndAlso expression for queryable sources and a delegate
                // calling both predicates for in-memory ones. Filter only: the filter stands
                // alone. Continuation only: its own expression and predicate are used.
                if (filterExpression != null)
                {
                    if (expression != null)
                    {
                        expression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(expression.Body, filterExpression.Body), param);
                        Func<ItemType, bool> keyPredicate = predicate;
                        combined = d => keyPredicate(d) && filterPredicate(d);
                    }
                    else
                    {
                        expression = filterExpression;
                        predicate = filterPredicate;
                    }
                }
                // With neither, the query is returned unchanged.
                if (expression != null)
                {
                    if (query is IQueryable<ItemType>)
                        query = query.AsQueryable().Where(expression);
                    else
                        query = query.Where(combined != null ? combined : predicate);
                }
                return query;
            }

            public override string GetMemberPath(RecordBase item, string Name, ref int depth, ref bool isKey, out bool hasValue, out bool ok)
            {
                // Maps a key name to a dotted member path text: a fixed leading member, this
                // source's Path, then the row property, with isKey set. For "Dumy" a null
                // _2047283598 on the resolved entity gives "null" with hasValue false. Unknown
                // names give ok false and an empty path.
                hasValue = true;
                ok = true;
                ItemType entity = ResolveEntity(item, false);
                switch (Name)
                {
                    case "FileID":
                        isKey = true;
                        return "_2049591891." + Path + "Label";
                    case "ReferenceID":
                        isKey = true;
                        return "_2049591891." + Path + "_926144126";
                    case "Dumy":
                        isKey = true;
                        if (entity._2047283598 == null)
                        {
                            hasValue = false;
                            return "null";
                        }
                        return "_2049591891." + Path + "_2047283598";
                    default:
                        ok = false;
                        return "";
                }
            }

            public override string GetMemberPath(RecordBase item, FileNode node, ref int depth, ref bool isKey, out bool hasValue, out bool ok)
            {
                // Delegates with Prefix true.
                return GetMemberPath(item, node, true, ref depth, ref isKey, out hasValue, out ok);
            }

            public override string GetMemberPath(RecordBase item, FileNode node, bool Prefix, ref int depth, ref bool isKey, out bool hasValue, out bool ok)
            {
                // Like the name-only overload, but Prefix false leaves out the leading member, and
                // the two link names recurse into the node's child. When the node's parent is
                // group-only, ResolveEntity reads only the last member of Path.
                hasValue = true;
                ok = true;
                bool last = node.Parent != null ? node.Parent.IsGroupOnly : false;
                ItemType entity = ResolveEntity(item, last);
                switch (node.Name)
                {
                    case "FileID":
                        isKey = true;
                        return Prefix ? "_2049591891." + Path + "Label" : Path + "Label";
                    case "ReferenceID":
                        isKey = true;
                        return Prefix ? "_2049591891." + Path + "_926144126" : Path + "_926144126";
                    case "Dumy":
                        isKey = true;
                        if (entity._2047283598 == null)
                        {
                            hasValue = false;
                            return "null";
                        }
                        return Prefix ? "_2049591891." + Path + "_2047283598" : Path + "_2047283598";
                    case "FileWebUrl_FileID":
                        return GetLinkedPath(entity, node, "WebUrlFileIdPath.", Prefix, ref depth, ref isKey, out hasValue, out ok);
                    case "FileWebUrl_ReferenceID":
                        return GetLinkedPath(entity, node, "WebUrlReferenceIdPath.", Prefix, ref depth, ref isKey, out hasValue, out ok);
                    default:
                        ok = false;
                        return "";
                }
            }

            private string GetLinkedPath(ItemType entity, FileNode node, string member, bool prefix, ref int depth, ref bool isKey, out bool hasValue, out bool ok)
            {
                // Sets the child's source Path to this Path plus the link member, e.g. "" plus
                // "WebUrlFileIdPath.", asks the child for its path without prefix and counts one
                // depth level. The leading member is added only when requested and the child
                // reported a value. A node without a child gives ok false and null; the child's
                // Path stays changed afterwards.
                hasValue = true;
                if (node.Child == null)
                {
                    ok = false;
                    return null;
                }
                depth = depth + 1;
                node.Child.Source.Path = Path + member;
                string path = node.Child.Source.GetMemberPath(entity, node.Child, false, ref depth, ref isKey, out hasValue, out ok);
                if (prefix && hasValue)
                    path = "_2049591891." + path;
                if (!ok)
                    return null;
                return path;
            }

            protected ItemType ResolveEntity(RecordBase item, bool last)
            {
                // Empty Path gives the item itself; otherwise each dotted member of Path, trailing
                // dot removed, is read as a public property in turn, e.g. Path "WebUrlFileIdPath."
                // reads item.WebUrlFileIdPath. With last set only the final member is read,
                // straight from item. Each member must exist and each value along the way be
                // non-null.
                if (Path.Trim() == "")
                    return item as ItemType;
                string[] members = Path.TrimEnd('.').Split('.');
                object value = item;
                if (last)
                    value = value.GetType().GetProperty(members[members.Length - 1]).GetValue(value, null);
                else
                {
                    foreach (string member in members)
                        value = value.GetType().GetProperty(member).GetValue(value, null);
                }
                return value as ItemType;
            }

            public void ApplySource(FilterExpression filter)
            {
                ApplySource(filter, false);
            }

            public void ApplySource(FilterExpression filter, bool force)
            {
                // Sets filterExpression, filterPredicate and Title for filter, reusing the static
                // cache entry of expression, title and predicate unless force is set. A null
                // filter is cached under the shared defaultFilter object.
                lastFilter = filter;
                ArrayList cached;
                FilterExpression key = filter != null ? filter : defaultFilter;
                if (force || !filterCache.TryGetValue(key, out cached))
                {
                    cached = new ArrayList();
                    Expression<Func<ItemType, bool>> lambda;
                    if (filter != null)
                    {
                        // The global filter's parameter is reused so both bodies can share one
                        // lambda.
                        ParameterExpression param = globalFilterExpression == null ? Expression.Parameter(typeof(ItemType), "d") : globalFilterExpression.Parameters[0];
                        // Title comes out of ToExpression; with a null filter it keeps its earlier
                        // value, which is then cached.
                        Expression body = filter.ToExpression(param, out Title);
                        lambda = Expression.Lambda<Func<ItemType, bool>>(body, param);
                    }
                    else
                        lambda = null;
                    // With a global filter the condition becomes (!d.IsHidden || global) &&
                    // filter: rows with IsHidden set must also pass the global filter, the others
                    // only the filter.
                    if (globalFilterExpression == null)
                    {
                        filterExpression = lambda;
                        filterPredicate = filterExpression == null ? null : filterExpression.Compile();
                    }
                    else
                    {
                        ParameterExpression param = globalFilterExpression.Parameters[0];
                        UnaryExpression notHidden = Expression.Not(Expression.PropertyOrField(param, "IsHidden"));
                        BinaryExpression global = Expression.OrElse(notHidden, globalFilterExpression.Body);
                        if (lambda != null)
                            filterExpression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(global, lambda.Body), param);
                        else
                            filterExpression = Expression.Lambda<Func<ItemType, bool>>(global, param);
                        filterPredicate = filterExpression.Compile();
                    }
                    cached.Add(filterExpression);
                    cached.Add(Title);
                    cached.Add(filterPredicate);
                    // Without force the key was not found above, so Add meets no duplicate; with
                    // force an existing entry is replaced.
                    if (!force || !filterCache.ContainsKey(key))
                        filterCache.Add(key, cached);
                    else
                        filterCache[key] = cached;
                }
                else
                {
                    filterExpression = cached[0] as Expression<Func<ItemType, bool>>;
                    Title = cached[1] as string;
                    filterPredicate = cached[2] as Func<ItemType, bool>;
                }
                appliedFilter = filter;
            }

            public static string CombineFilter(FilterExpression filter)
            {
                // ANDs filter into this row type's global filter, reusing its parameter,
                // recompiles the predicate and returns the filter's text. The filter cache is
                // cleared in both branches because cached expressions embed the previous global
                // filter. A null filter removes the global filter and returns an empty string.
                if (filter == null)
                {
                    if (filterCache != null)
                        filterCache.Clear();
                    globalFilterExpression = null;
                    globalFilterPredicate = null;
                    return "";
                }
                if (filterCache != null)
                    filterCache.Clear();
                string text;
                ParameterExpression param;
                if (globalFilterExpression == null)
                {
                    param = Expression.Parameter(typeof(ItemType), "d");
                    Expression body = filter.ToExpression(param, true, out text);
                    globalFilterExpression = Expression.Lambda<Func<ItemType, bool>>(body, param);
                }
                else
                {
                    param = globalFilterExpression.Parameters[0];
                    Expression body = filter.ToExpression(param, true, out text);
                    globalFilterExpression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(globalFilterExpression.Body, body), param);
                }
                globalFilterPredicate = globalFilterExpression.Compile();
                return text;
            }

            public void RemoveCached(FilterExpression key)
            {
                filterCache.Remove(key);
            }

            public int Count()
            {
                // Counts rows passing the current filter, letting the provider count on queryable
                // sources and using the delegate otherwise. On any exception the message is shown
                // and 0 returned, which Reload treats as an empty result.
                try
                {
                    if (filterExpression == null)
                    {
                        if (Source is IQueryable<ItemType>)
                            return Source.AsQueryable().Select(d => d).Count();
                        return Source.Select(d => d).Count();
                    }
                    if (Source is IQueryable<ItemType>)
                        return Source.AsQueryable().Select(d => d).Where(filterExpression).Count();
                    return Source.Select(d => d).Where(filterPredicate).Count();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return 0;
                }
            }

            public void InsertOnSubmit(ItemType item)
            {
                // A Table only queues the row until its data context submits; a List changes at
                // once.
                if (IsWritable)
                {
                    if (Source is Table<ItemType>)
                        (Source as Table<ItemType>).InsertOnSubmit(item);
                    else if (Source is List<ItemType>)
                        (Source as List<ItemType>).Add(item);
                }
            }

            public void DeleteOnSubmit(ItemType item)
            {
                if (IsWritable)
                {
                    if (Source is Table<ItemType>)
                        (Source as Table<ItemType>).DeleteOnSubmit(item);
                    else if (Source is List<ItemType>)
                        (Source as List<ItemType>).Remove(item);
                }
            }

            public void AddToEntitySet(ItemType item)
            {
                // Only an EntitySet that has loaded or been assigned values is changed, so this
                // call does not load an unloaded set.
                if (Source is EntitySet<ItemType>)
                {
                    EntitySet<ItemType> set = Source as EntitySet<ItemType>;
                    if (set.HasLoadedOrAssignedValues)
                        set.Add(item);
                }
            }

            public void RemoveFromEntitySet(ItemType item)
            {
                if (Source is EntitySet<ItemType>)
                {
                    EntitySet<ItemType> set = Source as EntitySet<ItemType>;
                    if (set.HasLoadedOrAssignedValues)
                        set.Remove(item);
                }
            }

            public override FileChangeSource FindRecord(string label, string referenceId)
            {
                // Finds the one non-deleted row with this label and _926144126, also subject to
                // the global filter when one exists; more than one match makes SingleOrDefault
                // throw.
                ItemType record;
                if (globalFilterExpression == null)
                    record = Source.Where(d => d.Label == label && d._926144126 == referenceId && !d.IsDeleted).SingleOrDefault();
                else if (Source is IQueryable<ItemType>)
                    record = Source.AsQueryable().Where(d => d.Label == label && d._926144126 == referenceId && !d.IsDeleted).Where(globalFilterExpression).SingleOrDefault();
                else
                    record = Source.Where(d => d.Label == label && d._926144126 == referenceId && !d.IsDeleted).Where(globalFilterPredicate).SingleOrDefault();
                return record;
            }

            /// <summary>
            /// Key under which ApplySource caches the null filter.
            /// </summary>
            private static FilterExpression defaultFilter = new FileWebUrlFilter();
            /// <summary>
            /// Filter key to expression, title and predicate, per row type; cleared by
            /// CombineFilter.
            /// </summary>
            protected static Dictionary<FilterExpression, ArrayList> filterCache = new Dictionary<FilterExpression, ArrayList>();
            /// <summary>
            /// Continuation key to expression, predicate and parameter, per row type; nothing in
            /// this class clears it.
            /// </summary>
            protected static Dictionary<string, ArrayList> continuationCache = new Dictionary<string, ArrayList>();
            /// <summary>
            /// AND of every filter passed to CombineFilter since the last reset with null.
            /// </summary>
            protected static Expression<Func<ItemType, bool>> globalFilterExpression = null;
            protected static Func<ItemType, bool> globalFilterPredicate = null;
        }

        public class ReferenceIdFilterSource<ItemType> : QuerySource<ItemType> where ItemType : FileChangeSource
        {
            protected string[] selectedNames = null;

            public ReferenceIdFilterSource(string[] names)
            {
                selectedNames = names;
            }

            public override IQueryCopy Clone()
            {
                return new ReferenceIdFilterSource<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
            }

            public override IEnumerable<ItemType> GetPageQuery(FileChangeSource last, out bool ok)
            {
                // Orders rows by Label, then by the child's sort chain, then by the selected
                // criteria, and pages after the last row using those names as continuation keys.
                ok = true;
                IEnumerable<ItemType> query = OrderSource(d => d.Label);
                if (QueryContext.Child != null)
                {
                    QueryContext.Child.Sorter.AppendChain<ItemType>(ref query, out ok);
                    if (!ok)
                        return null;
                }
                AppendSelectedCriteria(ref query, selectedNames, out ok);
                if (!ok)
                    return null;
                return ApplyContinuation(query, last, selectedNames, out ok);
            }
        }

        public class FileIdFilterSource<ItemType> : QuerySource<ItemType> where ItemType : FileChangeSource
        {
            protected string[] selectedNames = null;

            public FileIdFilterSource(string[] names)
            {
                selectedNames = names;
            }

            public override IQueryCopy Clone()
            {
                return new FileIdFilterSource<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
            }

            public override IEnumerable<ItemType> GetPageQuery(FileChangeSource last, out bool ok)
            {
                // Same steps as ReferenceIdFilterSource, with _926144126 as the primary ordering.
                ok = true;
                IEnumerable<ItemType> query = OrderSource(d => d._926144126);
                if (QueryContext.Child != null)
                {
                    QueryContext.Child.Sorter.AppendChain<ItemType>(ref query, out ok);
                    if (!ok)
                        return null;
                }
                AppendSelectedCriteria(ref query, selectedNames, out ok);
                if (!ok)
                    return null;
                return ApplyContinuation(query, last, selectedNames, out ok);
            }
        }

        public class FileIdReferenceIdFilterSource<ItemType> : QuerySource<ItemType> where ItemType : FileChangeSource
        {
            protected string[] selectedNames = null;

            public FileIdReferenceIdFilterSource(string[] names)
            {
                selectedNames = names;
            }

            public override IQueryCopy Clone()
            {
                return new FileIdReferenceIdFilterSource<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
            }

            public override IEnumerable<ItemType> GetPageQuery(FileChangeSource last, out bool ok)
            {
                // Same steps again, with _2047283598 as the primary ordering.
                ok = true;
                IEnumerable<ItemType> query = OrderSource(d => d._2047283598);
                if (QueryContext.Child != null)
                {
                    QueryContext.Child.Sorter.AppendChain<ItemType>(ref query, out ok);
                    if (!ok)
                        return null;
                }
                AppendSelectedCriteria(ref query, selectedNames, out ok);
                if (!ok)
                    return null;
                return ApplyContinuation(query, last, selectedNames, out ok);
            }
        }

        public class ExpandedNodeSource<ItemType> : QuerySource<ItemType> where ItemType : FileChangeSource
        {
            public override string ProviderName
            {
                get { return "__686863125"; }
            }

            public override string ConsumerName
            {
                get { return "__37885193"; }
            }

            protected FileNode[] selectedNames = null;

            public ExpandedNodeSource(FileNode[] names)
            {
                selectedNames = names;
            }

            public override IQueryCopy Clone()
            {
                return new ExpandedNodeSource<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
            }

            public override IEnumerable<ItemType> GetPageQuery(FileChangeSource last, out bool ok)
            {
                // Appends the context's sort key, then the chain of the result's child when there
                // is one, then each selected node's ordering; node names become the continuation
                // keys.
                ok = true;
                IEnumerable<ItemType> query;
                // Select(d => d) gives a fresh query whose type is not IOrderedQueryable, so
                // ApplyOrdering starts it with OrderBy rather than ThenBy.
                if (Source is IQueryable<ItemType>)
                    query = Source.AsQueryable().Select(d => d);
                else
                    query = Source.Select(d => d);
                AppendResult result;
                QueryContext.SortKey.Append<ItemType>(ref query, QueryContext.Ascending, out result, out ok);
                if (!ok)
                    return null;
                if (result != null && result.Child != null)
                {
                    result.Child.AppendChain<ItemType>(ref query, out ok);
                    if (!ok)
                        return null;
                }
                if (selectedNames != null && selectedNames.Length > 0)
                {
                    foreach (FileNode node in selectedNames)
                    {
                        node.Append<ItemType>(ref query, QueryContext.Ascending, out result, out ok);
                        if (!ok)
                            return null;
                    }
                }
                List<string> keys = new List<string>();
                if (selectedNames != null)
                    foreach (FileNode node in selectedNames)
                        keys.Add(node.Name);
                return ApplyContinuation(query, last, keys.ToArray(), out ok);
            }
        }

        public class FlatNodeSource<ItemType> : QuerySource<ItemType> where ItemType : FileChangeSource
        {
            public override string ProviderName
            {
                get { return "__686863125"; }
            }

            public override string ConsumerName
            {
                get { return "__37885193"; }
            }

            protected FileNode[] selectedNames = null;

            public FlatNodeSource(FileNode[] names)
            {
                selectedNames = names;
            }

            public override IQueryCopy Clone()
            {
                return new FlatNodeSource<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
            }

            public override IEnumerable<ItemType> GetPageQuery(FileChangeSource last, out bool ok)
            {
                // Builds the same query as ExpandedNodeSource; the two classes differ only in
                // type.
                ok = true;
                IEnumerable<ItemType> query;
                if (Source is IQueryable<ItemType>)
                    query = Source.AsQueryable().Select(d => d);
                else
                    query = Source.Select(d => d);
                AppendResult result;
                QueryContext.SortKey.Append<ItemType>(ref query, QueryContext.Ascending, out result, out ok);
                if (!ok)
                    return null;
                if (result != null && result.Child != null)
                {
                    result.Child.AppendChain<ItemType>(ref query, out ok);
                    if (!ok)
                        return null;
                }
                if (selectedNames != null && selectedNames.Length > 0)
                {
                    foreach (FileNode node in selectedNames)
                    {
                        node.Append<ItemType>(ref query, QueryContext.Ascending, out result, out ok);
                        if (!ok)
                            return null;
                    }
                }
                List<string> keys = new List<string>();
                if (selectedNames != null)
                    foreach (FileNode node in selectedNames)
                        keys.Add(node.Name);
                return ApplyContinuation(query, last, keys.ToArray(), out ok);
            }
        }

        /// <summary>
        /// Orders by Label. Next always returns null and ignores assignment, so this key ends any
        /// link chain it sits in.
        /// </summary>
        public class FileIdSortKey<ItemType> : AppendResult
        {
            public FileIdSortKey()
            {
            }

            public FileIdSortKey(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }

            public FileIdSortKey(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            public override AppendResult CreateNew()
            {
                return new FileIdSortKey<ItemType>();
            }

            public override string Name
            {
                get { return "FileID"; }
            }

            public override string Property
            {
                get { return "Label"; }
            }

            public override AppendResult Next
            {
                get { return null; }
                set { }
            }

            /// <summary>
            /// Applies this key, then the chain hanging off its Child, if any.
            /// </summary>
            public override void AppendChain<TItem>(ref IEnumerable<TItem> Enum, out bool ok)
            {
                AppendResult result;
                Append(ref Enum, out result, out ok);
                if (result.Child != null && ok)
                    result.Child.AppendChain(ref Enum, out ok);
            }

            public override void Append<TItem>(ref IEnumerable<TItem> Enum, out AppendResult result, out bool ok)
            {
                Append(ref Enum, default(bool?), out result, out ok);
            }

            public override void Append<TItem>(ref IEnumerable<TItem> Enum, bool? ascending, out AppendResult result, out bool ok)
            {
                ok = true;
                result = this;
                // A null ascending falls back to DefaultAscending.
                bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                // ApplyOrdering turns this into ThenBy when the query is already ordered.
                FileTreePager.ApplyOrdering(ref Enum, BuildSortKey<ItemType, TItem>(Context, "Label"), isAscending);
            }

            /// <summary>
            /// Used when a link key hands in its parameter and member chain: orders by
            /// source.Label, e.g. d.WebUrlFileIdPath.Label, and remembers the parameter in the
            /// context.
            /// </summary>
            public override void Append<TItem>(ParameterExpression parameter, Expression source, ref IEnumerable<TItem> Enum, bool? ascending, out AppendResult result, out bool ok)
            {
                ok = true;
                result = this;
                bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                Context.CachedParameter = parameter;
                Expression<Func<TItem, string>> key = Expression.Lambda(Expression.PropertyOrField(source, "Label"), parameter) as Expression<Func<TItem, string>>;
                FileTreePager.ApplyOrdering(ref Enum, key, isAscending);
            }

            protected override void BuildAlternatives()
            {
                // Alternatives are the other two plain keys, the two link keys when
                // FileSystemSyncView is initialized and, unless default sort is disabled, the
                // first GroupMarker among the parent's criteria; default sort is then enabled on
                // each new key.
                List<AppendResult> keys = new List<AppendResult>(new AppendResult[]
                {
                    new ReferenceIdSortKey<ItemType>(false, false, false, false),
                    new DummySortKey<ItemType>(true, false, false, false)
                });
                if (FileSystemSyncView.IsInitialized)
                {
                    keys.AddRange(new AppendResult[]
                    {
                        new FileWebUrlFileIdKey<ItemType>(false, false, false),
                        new FileWebUrlReferenceIdKey<ItemType>(false, false, false)
                    });
                }
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult key in keys)
                        key.DisableDefaultSort = false;
                    if (Parent != null)
                    {
                        foreach (AppendResult key in Parent.Criteria)
                        {
                            if (key is GroupMarker)
                            {
                                keys.Add(key);
                                break;
                            }
                        }
                    }
                }
                Items = keys.ToArray();
            }
        }

        /// <summary>
        /// Same pattern as FileIdSortKey, ordering by _926144126; its alternatives swap in the
        /// FileID key.
        /// </summary>
        public class ReferenceIdSortKey<ItemType> : AppendResult
        {
            public ReferenceIdSortKey()
            {
            }

            public ReferenceIdSortKey(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }

            public ReferenceIdSortKey(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            public override AppendResult CreateNew()
            {
                return new ReferenceIdSortKey<ItemType>();
            }

            public override string Name
            {
                get { return "ReferenceID"; }
            }

            public override string Property
            {
                get { return "_926144126"; }
            }

            public override AppendResult Next
            {
                get { return null; }
                set { }
            }

            public override void AppendChain<TItem>(ref IEnumerable<TItem> Enum, out bool ok)
            {
                AppendResult result;
                Append(ref Enum, out result, out ok);
                if (result.Child != null && ok)
                    result.Child.AppendChain(ref Enum, out ok);
            }

            public override void Append<TItem>(ref IEnumerable<TItem> Enum, out AppendResult result, out bool ok)
            {
                Append(ref Enum, default(bool?), out result, out ok);
            }

            public override void Append<TItem>(ref IEnumerable<TItem> Enum, bool? ascending, out AppendResult result, out bool ok)
            {
                ok = true;
                result = this;
                bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                FileTreePager.ApplyOrdering(ref Enum, BuildSortKey<ItemType, TItem>(Context, "_926144126"), isAscending);
            }

            public override void Append<TItem>(ParameterExpression parameter, Expression source, ref IEnumerable<TItem> Enum, bool? ascending, out AppendResult result, out bool ok)
            {
                ok = true;
                result = this;
                bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                Context.CachedParameter = parameter;
                Expression<Func<TItem, string>> key = Expression.Lambda(Expression.PropertyOrField(source, "_926144126"), parameter) as Expression<Func<TItem, string>>;
                FileTreePager.ApplyOrdering(ref Enum, key, isAscending);
            }

            protected override void BuildAlternatives()
            {
                List<AppendResult> keys = new List<AppendResult>(new AppendResult[]
                {
                    new FileIdSortKey<ItemType>(false, false, false, false),
                    new DummySortKey<ItemType>(true, false, false, false)
                });
                if (FileSystemSyncView.IsInitialized)
                {
                    keys.AddRange(new AppendResult[]
                    {
                        new FileWebUrlFileIdKey<ItemType>(false, false, false),
                        new FileWebUrlReferenceIdKey<ItemType>(false, false, false)
                    });
                }
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult key in keys)
                        key.DisableDefaultSort = false;
                    if (Parent != null)
                    {
                        foreach (AppendResult key in Parent.Criteria)
                        {
                            if (key is GroupMarker)
                            {
                                keys.Add(key);
                                break;
                            }
                        }
                    }
                }
                Items = keys.ToArray();
            }
        }

        /// <summary>
        /// Same pattern ordering by _2047283598; its alternatives are the FileID and ReferenceID
        /// keys.
        /// </summary>
        public class DummySortKey<ItemType> : AppendResult
        {
            public DummySortKey()
            {
            }

            public DummySortKey(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }

            public DummySortKey(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            public override AppendResult CreateNew()
            {
                return new DummySortKey<ItemType>();
            }

            public override string Name
            {
                get { return "Dumy"; }
            }

            public override string Property
            {
                get { return "_2047283598"; }
            }

            public override AppendResult Next
            {
                get { return null; }
                set { }
            }

            public override void AppendChain<TItem>(ref IEnumerable<TItem> Enum, out bool ok)
            {
                AppendResult result;
                Append(ref Enum, out result, out ok);
                if (result.Child != null && ok)
                    result.Child.AppendChain(ref Enum, out ok);
            }

            public override void Append<TItem>(ref IEnumerable<TItem> Enum, out AppendResult result, out bool ok)
            {
                Append(ref Enum, default(bool?), out result, out ok);
            }

            public override void Append<TItem>(ref IEnumerable<TItem> Enum, bool? ascending, out AppendResult result, out bool ok)
            {
                ok = true;
                result = this;
                bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                FileTreePager.ApplyOrdering(ref Enum, BuildSortKey<ItemType, TItem>(Context, "_2047283598"), isAscending);
            }

            public override void Append<TItem>(ParameterExpression parameter, Expression source, ref IEnumerable<TItem> Enum, bool? ascending, out AppendResult result, out bool ok)
            {
                ok = true;
                result = this;
                bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                Context.CachedParameter = parameter;
                Expression<Func<TItem, string>> key = Expression.Lambda(Expression.PropertyOrField(source, "_2047283598"), parameter) as Expression<Func<TItem, string>>;
                FileTreePager.ApplyOrdering(ref Enum, key, isAscending);
            }

            protected override void BuildAlternatives()
            {
                List<AppendResult> keys = new List<AppendResult>(new AppendResult[]
                {
                    new FileIdSortKey<ItemType>(false, false, false, false),
                    new ReferenceIdSortKey<ItemType>(false, false, false, false)
                });
                if (FileSystemSyncView.IsInitialized)
                {
                    keys.AddRange(new AppendResult[]
                    {
                        new FileWebUrlFileIdKey<ItemType>(false, false, false),
                        new FileWebUrlReferenceIdKey<ItemType>(false, false, false)
                    });
                }
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult key in keys)
                        key.DisableDefaultSort = false;
                    if (Parent != null)
                    {
                        foreach (AppendResult key in Parent.Criteria)
                        {
                            if (key is GroupMarker)
                            {
                                keys.Add(key);
                                break;
                            }
                        }
                    }
                }
                Items = keys.ToArray();
            }
        }

        /// <summary>
        /// Link key that orders by another key's property reached through WebUrlFileIdPath. It is
        /// group-only and sorts nothing itself: without Next it leaves the query alone and reports
        /// a null result.
        /// </summary>
        public class FileWebUrlFileIdKey<ItemType> : AppendResult
        {
            private AppendResult next = null;
            protected FileTreePager fileList = null;

            public FileWebUrlFileIdKey()
            {
                IsGroupOnly = true;
                DisableDefaultSort = false;
            }

            public FileWebUrlFileIdKey(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsGroupOnly = true;
                IsNegated = isNegated;
                DisableDefaultSort = false;
            }

            public override AppendResult CreateNew()
            {
                return new FileWebUrlFileIdKey<ItemType>();
            }

            public override AppendResult Clone()
            {
                AppendResult copy = base.Clone();
                (copy as FileWebUrlFileIdKey<ItemType>).fileList = fileList;
                return copy;
            }

            public override string Name
            {
                get { return "FileWebUrl_FileID"; }
            }

            public override string Property
            {
                get { return "WebUrlFileIdPath"; }
            }

            public override AppendResult Next
            {
                get { return next; }
                set { next = value; }
            }

            public override void AppendChain<TItem>(ref IEnumerable<TItem> Enum, out bool ok)
            {
                AppendResult result;
                Append(ref Enum, out result, out ok);
                // Append can return a null result, so it is checked before its Child.
                if (result != null && result.Child != null && ok)
                    result.Child.AppendChain(ref Enum, out ok);
            }

            public override void Append<TItem>(ref IEnumerable<TItem> Enum, out AppendResult result, out bool ok)
            {
                Append(ref Enum, default(bool?), out result, out ok);
            }

            public override void Append<TItem>(ref IEnumerable<TItem> Enum, bool? ascending, out AppendResult result, out bool ok)
            {
                ok = true;
                result = null;
                if (Next != null)
                {
                    // Under another link the member comes from the cached member source, giving a
                    // longer chain such as d.WebUrlReferenceIdPath.WebUrlFileIdPath; Next receives
                    // parameter and chain through its context and orders by its own property on
                    // them.
                    ParameterExpression parameter = Context.CachedParameter == null ? Expression.Parameter(typeof(ItemType), "d") : Context.CachedParameter;
                    Expression member;
                    if (Context.CachedMemberSource == null)
                        member = Expression.PropertyOrField(parameter, "WebUrlFileIdPath");
                    else
                        member = Expression.PropertyOrField(Context.CachedMemberSource, "WebUrlFileIdPath");
                    Next.Context.CachedParameter = parameter;
                    Next.Context.CachedMemberSource = member;
                    Next.Append(parameter, member, ref Enum, ascending, out result, out ok);
                }
            }

            /// <summary>
            /// Nested form: keeps the incoming chain in its own context, extends it by
            /// WebUrlFileIdPath and passes it on to Next.
            /// </summary>
            public override void Append<TItem>(ParameterExpression parameter, Expression source, ref IEnumerable<TItem> Enum, bool? ascending, out AppendResult result, out bool ok)
            {
                ok = true;
                result = null;
                if (Next != null)
                {
                    Context.CachedParameter = parameter;
                    Context.CachedMemberSource = source;
                    source = Expression.PropertyOrField(source, "WebUrlFileIdPath");
                    Next.Context.CachedParameter = parameter;
                    Next.Context.CachedMemberSource = source;
                    Next.Append(parameter, source, ref Enum, ascending, out result, out ok);
                }
            }

            /// <summary>
            /// Alternatives come from a fresh tree pager's sorted key nodes, including the
            /// current-table key.
            /// </summary>
            protected override void BuildAlternatives()
            {
                // Each call builds a new pager, whose constructor runs VShellFileList.Reset; the
                // sorters are taken in SortedItems order, highest Rank first.
                fileList = new FileTreePager();
                fileList.BuildPathSegments(true);
                List<AppendResult> keys = new List<AppendResult>();
                foreach (FileNode node in fileList.SortedItems)
                {
                    keys.Add(node.Sorter);
                    node.Sorter.DisableDefaultSort = false;
                }
                Items = keys.ToArray();
            }
        }

        /// <summary>
        /// Mirror of FileWebUrlFileIdKey that reaches the other key's property through
        /// WebUrlReferenceIdPath.
        /// </summary>
        public class FileWebUrlReferenceIdKey<ItemType> : AppendResult
        {
            private AppendResult next = null;
            protected FileTreePager fileList = null;

            public FileWebUrlReferenceIdKey()
            {
                IsGroupOnly = true;
                DisableDefaultSort = false;
            }

            public FileWebUrlReferenceIdKey(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsGroupOnly = true;
                IsNegated = isNegated;
                DisableDefaultSort = false;
            }

            public override AppendResult CreateNew()
            {
                return new FileWebUrlReferenceIdKey<ItemType>();
            }

            public override AppendResult Clone()
            {
                AppendResult copy = base.Clone();
                (copy as FileWebUrlReferenceIdKey<ItemType>).fileList = fileList;
                return copy;
            }

            public override string Name
            {
                get { return "FileWebUrl_ReferenceID"; }
            }

            public override string Property
            {
                get { return "WebUrlReferenceIdPath"; }
            }

            public override AppendResult Next
            {
                get { return next; }
                set { next = value; }
            }

            public override void AppendChain<TItem>(ref IEnumerable<TItem> Enum, out bool ok)
            {
                AppendResult result;
                Append(ref Enum, out result, out ok);
                if (result != null && result.Child != null && ok)
                    result.Child.AppendChain(ref Enum, out ok);
            }

            public override void Append<TItem>(ref IEnumerable<TItem> Enum, out AppendResult result, out bool ok)
            {
                Append(ref Enum, default(bool?), out result, out ok);
            }

            public override void Append<TItem>(ref IEnumerable<TItem> Enum, bool? ascending, out AppendResult result, out bool ok)
            {
                ok = true;
                result = null;
                if (Next != null)
                {
                    ParameterExpression parameter = Context.CachedParameter == null ? Expression.Parameter(typeof(ItemType), "d") : Context.CachedParameter;
                    Expression member;
                    if (Context.CachedMemberSource == null)
                        member = Expression.PropertyOrField(parameter, "WebUrlReferenceIdPath");
                    else
                        member = Expression.PropertyOrField(Context.CachedMemberSource, "WebUrlReferenceIdPath");
                    Next.Context.CachedParameter = parameter;
                    Next.Context.CachedMemberSource = member;
                    Next.Append(parameter, member, ref Enum, ascending, out result, out ok);
                }
            }

            public override void Append<TItem>(ParameterExpression parameter, Expression source, ref IEnumerable<TItem> Enum, bool? ascending, out AppendResult result, out bool ok)
            {
                ok = true;
                result = null;
                if (Next != null)
                {
                    Context.CachedParameter = parameter;
                    Context.CachedMemberSource = source;
                    source = Expression.PropertyOrField(source, "WebUrlReferenceIdPath");
                    Next.Context.CachedParameter = parameter;
                    Next.Context.CachedMemberSource = source;
                    Next.Append(parameter, source, ref Enum, ascending, out result, out ok);
                }
            }

            protected override void BuildAlternatives()
            {
                // Builds a new FileTreePager on each call, as FileWebUrlFileIdKey does.
                fileList = new FileTreePager();
                fileList.BuildPathSegments(true);
                List<AppendResult> keys = new List<AppendResult>();
                foreach (FileNode node in fileList.SortedItems)
                {
                    keys.Add(node.Sorter);
                    node.Sorter.DisableDefaultSort = false;
                }
                Items = keys.ToArray();
            }
        }

        /// <summary>
        /// Group marker that steers Next back to the row itself: Next gets the parameter but no
        /// member chain, so it orders by its property on the row, not through a link. It offers no
        /// alternatives.
        /// </summary>
        public class CurrentTableKey<ItemType> : GroupMarker
        {
            public override string ProviderName
            {
                get { return "__37885193"; }
            }

            private AppendResult next = null;

            public CurrentTableKey()
            {
                IsGroupOnly = true;
            }

            public override string Name
            {
                get { return "CurrentTable"; }
            }

            public override string Property
            {
                get { return "__1879299157"; }
            }

            public override AppendResult Next
            {
                get { return next; }
                set { next = value; }
            }

            public override AppendResult CreateNew()
            {
                return new CurrentTableKey<ItemType>();
            }

            public override void AppendChain<TItem>(ref IEnumerable<TItem> Enum, out bool ok)
            {
                AppendResult result;
                Append(ref Enum, out result, out ok);
                if (result != null && result.Child != null && ok)
                    result.Child.AppendChain(ref Enum, out ok);
            }

            public override void Append<TItem>(ref IEnumerable<TItem> Enum, out AppendResult result, out bool ok)
            {
                Append(ref Enum, default(bool?), out result, out ok);
            }

            public override void Append<TItem>(ref IEnumerable<TItem> Enum, bool? ascending, out AppendResult result, out bool ok)
            {
                ok = true;
                result = null;
                if (Next != null)
                {
                    Next.Context.CachedParameter = Context.CachedParameter;
                    // Clearing the member source makes BuildSortKey read straight off the
                    // parameter.
                    Next.Context.CachedMemberSource = null;
                    Next.Append(ref Enum, ascending, out result, out ok);
                }
            }

            public override void Append<TItem>(ParameterExpression parameter, Expression source, ref IEnumerable<TItem> Enum, bool? ascending, out AppendResult result, out bool ok)
            {
                ok = true;
                result = null;
                if (Next != null)
                {
                    Next.Context.CachedParameter = parameter;
                    Next.Context.CachedMemberSource = null;
                    Next.Append(ref Enum, ascending, out result, out ok);
                }
            }

            protected override void BuildAlternatives()
            {
            }
        }

        /// <summary>
        /// Typed delegates for Dispatcher.Invoke, which takes a Delegate and needs a concrete type
        /// to call these methods through.
        /// </summary>
        private delegate VShellFileList PageFactory();

        private delegate int PageIndexGetter();

        private delegate void PageRangeHandler(int start, int count);

        private delegate void PageHandler(VShellFileList page);
    }
}
