/*
 * Pages file-system records from one of two LINQ sources: DocumentItem rows when
 * FileSystemSyncView.IsInitialized is false, EntryRecord rows when it is true. It keeps the
 * pending, removed and loaded entries in step with those sources. Reload counts the rows that
 * match the current filter. Pages of CurrentPageIndex records are then built either eagerly by
 * LoadNextPages or as deferred queries that AddPage fills later, and ShiftWindow slides a window
 * of PageWindow pages over them, with each page's last record serving as the offset for the next
 * query. The nested QuerySource classes turn conditions and offsets into cached LINQ filters, and
 * the nested sort classes add OrderBy or ThenBy clauses by member name, following reference
 * members through a chain of Next sorts. Entry lookups share the static itemIndex, and compiled
 * filters live in static dictionaries per record type, so that state outlives any single instance.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data.Linq;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;
    using Expression = System.Linq.Expressions.Expression;

    public partial class PagedDataSource2 : DependencyObject, IPagedDocument {
        /// <summary>
        /// Every page loaded so far, in load order. Each page's PageCount equals its position in
        /// this list, which ShiftWindow, GetNextWindowOffset and GetPage rely on to turn a page
        /// back into an index.
        /// </summary>
        private ObservableCollection<SortableItemList16> pageList;
        /// <summary>
        /// The pages currently shown: a contiguous run of pageList in ascending order. It stays
        /// null until GetNextWindowOffset first creates it, and AllItems sets it back to null to
        /// restart from page 0.
        /// </summary>
        private ObservableCollection<SortableItemList16> windowPages;
        /// <summary>
        /// Callback that Flush raises after the condition has been cleared and the pages reloaded.
        /// </summary>
        private Action changed;
        /// <summary>
        /// Backing store for ScopeName. It is static, so the accumulated scope text is shared by
        /// every instance.
        /// </summary>
        private static string scopeName;

        /// <summary>
        /// Reads and writes pageSize, the number of records per page. Reload divides the row count
        /// by it and both loaders pass it to Take, so it must stay above zero.
        /// </summary>
        public int CurrentPageIndex {
            get {
                return pageSize;
            }
            set {
                pageSize = value;
            }
        }
        /// <summary>
        /// Number of pages the window holds. Forward shifts ask for this many new pages, and
        /// backward shifts trim the window back to this size.
        /// </summary>
        public int PageWindow {
            get {
                return pageWindow;
            }
            set {
                pageWindow = value;
            }
        }
        /// <summary>
        /// Upper bound on the pages that one LoadNextPages or LoadNextPagesLazy call builds before
        /// it returns.
        /// </summary>
        public int PrefetchDistance {
            get {
                return prefetchDistance;
            }
            set {
                prefetchDistance = value;
            }
        }
        public string Caption {
            get {
                return ((string)(this.GetValue(CaptionProperty)));
            }
            set {
                this.SetValue(CaptionProperty, value);
            }
        }
        public string Name {
            get {
                return ((string)(this.GetValue(NameProperty)));
            }
            set {
                this.SetValue(NameProperty, value);
            }
        }
        public string Key {
            get {
                DispatcherOperationCallback callback = new DispatcherOperationCallback((v) => {
                    return (string)this.GetValue(KeyProperty);
                });
                // A dependency property may only be read on the thread that owns the object. Off
                // that thread, the read is marshalled through Dispatcher.Invoke, and the
                // one-element array only supplies the callback's single unused argument.
                if (!Dispatcher.CheckAccess()) {
                    return (string)Dispatcher.Invoke(callback, new object[1]);
                }
                return (string)callback(null);
            }
            set {
                this.SetValue(KeyProperty, value);
            }
        }
        /// <summary>
        /// Weak references to observers; RegisterItems notifies the live PageHost targets among
        /// them. The setter discards its value, so the list can only be changed through the
        /// instance the getter returns.
        /// </summary>
        public List<WeakReference> Observers {
            get {
                return observers;
            }
            set {
            }
        }
        /// <summary>
        /// Number of rows that matched the condition at the last Reload. It is taken before the
        /// placeholder page is counted.
        /// </summary>
        public int ItemCount {
            get {
                return itemCount;
            }
        }
        public int PageCount {
            get {
                DispatcherOperationCallback callback = new DispatcherOperationCallback((v) => {
                    return (int)this.GetValue(PageCountProperty);
                });
                // Marshalled to the dispatcher thread in the same way as Key.
                if (!Dispatcher.CheckAccess()) {
                    return (int)Dispatcher.Invoke(callback, new object[1]);
                }
                return (int)callback(null);
            }
            set {
                // Writing the dependency property fires PageCountProperty's callback, which calls
                // this setter again. The second call sees equal values, so it only refreshes
                // pageCount and the recursion stops. pageCount is the copy the loaders compare
                // against without a dispatcher hop.
                if ((this.PageCount != value)) {
                    this.SetValue(PageCountProperty, value);
                }
                pageCount = value;
            }
        }
        public bool IsAscending {
            get {
                // Initial sort direction stamped on each new page. The dependency property
                // defaults to true.
                return ((bool)(this.GetValue(IsAscendingProperty)));
            }
            set {
            }
        }
        public ObservableCollection<SortableItemList16> PageList {
            get {
                return this.pageList;
            }
            set {
                this.pageList = value;
            }
        }
        public ObservableCollection<SortableItemList16> WindowPages {
            get {
                return this.windowPages;
            }
            set {
                this.windowPages = value;
            }
        }
        public bool CanRedo {
            get {
                // True when the window can move back toward page 0. It needs loaded pages and a
                // non-empty window whose first page has an index above 0. It is also false when
                // every page is loaded and there are fewer pages than the window holds. Example: a
                // window holding pages 3 to 5 gives true, and a window starting at page 0 gives
                // false.
                if (pageList == null || pageList.Count == 0
                    || (allLoaded && pageList.Count < pageWindow)
                    || windowPages == null || windowPages.Count == 0) {
                    return false;
                }
                return windowPages[0].PageCount > 0;
            }
        }
        public bool CanUndo {
            get {
                // True when the window can move forward: either more pages may still be loaded, or
                // the last window page is not the last page in pageList. AllItems loops on this
                // value. Example: with 7 pages all loaded and the window ending at page 6, 6
                // equals 7 − 1, so the result is false.
                return pageList != null && pageList.Count != 0 && windowPages != null
                    && (!allLoaded || (windowPages.Count != 0 && windowPages[windowPages.Count - 1].PageCount != pageList.Count - 1));
            }
        }
        public IOrderedEnumerable<FileNode> SortedItems {
            get {
                // Builds the node list on first use, without the current-table node. The nodes are
                // then ordered by Order, highest first, and PrimarySource and SecondarySource take
                // the first of them when no CurrentItem is set.
                if (nodes == null) {
                    BuildNodes(false);
                }
                return nodes.OrderByDescending(d => d.Order);
            }
        }
        /// <summary>
        /// Node whose query and children drive ColumnPaths, RootDepth and both source properties. A
        /// null value makes the sources fall back to the highest-Order node.
        /// </summary>
        public FileNode CurrentItem {
            get {
                return currentItem;
            }
            set {
                currentItem = value;
            }
        }
        public FileNode[] ColumnPaths {
            get {
                // Turns the current item's children into display nodes: one for each plain column
                // and one for each run of grouping children, with dotted names rewritten through
                // StringResources.MemberAccessFmt. With no current item the result is an empty
                // array.
                if (currentItem == null) {
                    return new FileNode[0];
                }
                List<FileNode> paths = new List<FileNode>();
                List<FileNode> group = new List<FileNode>();
                FileNode current = null;
                string prefix = "";
                foreach (FileNode child in currentItem.Children) {
                    // A group marker starts a fresh entry with an empty name. Entries collected
                    // for the open group that no plain column has closed are taken back out of the
                    // result, and the dotted prefix restarts.
                    if (child.ItemAppender is GroupMarker) {
                        current = new FileNode();
                        current.DisplayName = "";
                        foreach (FileNode member in group) {
                            paths.Remove(member);
                        }
                        group.Clear();
                        paths.Add(current);
                        prefix = "";
                    } else if (!child.IsGroupOnly && (child.ColumnSource == null || !child.ColumnSource.IsGroupOnly)) {
                        FileNode path = new FileNode();
                        if (!fitsOnePage) {
                            path.DisplayName = child.Query.Path + child.DisplayName;
                        } else {
                            path.DisplayName = prefix + child.DisplayName;
                        }
                        path.Style = child.Style;
                        paths.Add(path);
                        current = null;
                        group.Clear();
                    } else {
                        // Group-only children, and children whose column source is group-only,
                        // fold into one shared entry. The first such child creates the entry with
                        // its own name. A child whose appender's column source is a group marker
                        // replaces the name, and any other child extends it with a dot.
                        if (current == null) {
                            current = new FileNode();
                            current.DisplayName = child.DisplayName;
                            paths.Add(current);
                            group.Add(current);
                        } else if (child.ItemAppender.ColumnSource is GroupMarker) {
                            current.DisplayName = child.DisplayName;
                        } else {
                            current.DisplayName = current.DisplayName + "." + child.DisplayName;
                        }
                        current.Style = child.Style;
                        // A child that is not itself group-only ends the group, so its entry stays
                        // in the result. A group-only child keeps the group open and adds its name
                        // plus a dot to the prefix used by later plain columns.
                        if (!child.IsGroupOnly) {
                            group.Clear();
                        } else {
                            prefix = prefix + child.DisplayName + ".";
                        }
                    }
                }
                // Rewrites each dotted name from the right. For parts a.b.c the name starts as c,
                // becomes Format(MemberAccessFmt, b, c), and then Format(MemberAccessFmt, a, that
                // result). A name without a dot is left as it is, because the inner loop runs zero
                // times.
                for (int index = 0; index < paths.Count; index++) {
                    FileNode path = paths[index];
                    string[] parts = path.DisplayName.Split(new char[] { '.' });
                    if (parts.Length > 0) {
                        string name = parts[parts.Length - 1];
                        for (int i = 0; i < parts.Length - 1; i++) {
                            name = string.Format(StringResources.MemberAccessFmt, parts[parts.Length - 2 - i], name);
                        }
                        path.DisplayName = name;
                    }
                    // Only the final entry is flagged IsLast.
                    if (index == paths.Count - 1) {
                        path.IsLast = true;
                    }
                }
                return paths.ToArray();
            }
        }
        public int RootDepth {
            get {
                // Depth of the current item, or 0 without one. Pages use it as their SortColumn
                // and as the key of their default sort order.
                if (currentItem == null) {
                    return 0;
                }
                return currentItem.Depth;
            }
        }
        public QuerySource<EntryRecord> SecondarySource {
            get {
                // Uses the current item's query, or the highest-Order node's query when there is
                // no current item. Every read rewrites Source on that shared query object:
                // EntryRecordSource when it is set, otherwise the data context's EntryRecords. The
                // most recently assigned override therefore wins.
                QuerySource<EntryRecord> source = currentItem != null ? currentItem.Query as QuerySource<EntryRecord> : SortedItems.First().Query as QuerySource<EntryRecord>;
                if (EntryRecordSource != null) {
                    source.Source = EntryRecordSource;
                } else {
                    source.Source = FileSystemVShellDataContext.Current.EntryRecords;
                }
                return source;
            }
        }
        public QuerySource<DocumentItem> PrimarySource {
            get {
                // Same selection as SecondarySource for DocumentItem rows. Source becomes
                // DocumentItemSource when it is set, otherwise the sync view's DocumentItems.
                QuerySource<DocumentItem> source = currentItem != null ? currentItem.Query as QuerySource<DocumentItem> : SortedItems.First().Query as QuerySource<DocumentItem>;
                if (DocumentItemSource != null) {
                    source.Source = DocumentItemSource;
                } else {
                    source.Source = FileSystemSyncView.DataContext.DocumentItems;
                }
                return source;
            }
        }

        /// <summary>
        /// Records per page, exposed as CurrentPageIndex. The loaders also treat a page with fewer
        /// records than this as the last page.
        /// </summary>
        private int pageSize = 10;

        private int pageWindow = 3;

        private int prefetchDistance = 3;

        private List<WeakReference> observers = new List<WeakReference>();

        private int itemCount = 0;

        /// <summary>
        /// Copy of the PageCount dependency property, kept up to date by its setter. The loaders
        /// compare pageList.Count with it to report whether more pages remain.
        /// </summary>
        private int pageCount = 0;

        /// <summary>
        /// Column nodes built by BuildNodes; null until SortedItems first needs them.
        /// </summary>
        private List<FileNode> nodes = null;

        private FileNode currentItem = null;

        /// <summary>
        /// Handler passed to every new page as its ItemAdded.
        /// </summary>
        public LoadFailedHandler SourceContext = null;

        private FilterCriterion[] slots = null;

        private IEnumerable<DocumentItem> documentItemSource = null;

        private IEnumerable<EntryRecord> entryRecordSource = null;

        /// <summary>
        /// Holds entries added while no page is focused. In DocumentItem mode it also receives the
        /// unpinned entries carried over from the old pages on a reload. Page 0 shares this same
        /// collection as its SecondaryItems.
        /// </summary>
        private ObservableCollection<FileEntry8> pendingItems = null;

        /// <summary>
        /// Entries queued for deletion by MarkRemoved. CommitPending deletes the ones already
        /// handed to the source, and DiscardPending resets their IsDeleted flag.
        /// </summary>
        private ObservableCollection<FileEntry8> removedItems = null;

        /// <summary>
        /// Condition that Reload() reapplies; Mode reads and writes it.
        /// </summary>
        public FilterExpression CurrentCondition = null;

        /// <summary>
        /// Set by Reload when every row fits on one page. ColumnPaths then leaves the query path
        /// out of plain column names.
        /// </summary>
        private bool fitsOnePage = false;

        /// <summary>
        /// Page that AddItems writes into. While it is null, added entries go to pendingItems
        /// instead.
        /// </summary>
        private SortableItemList16 focusedPage = null;

        /// <summary>
        /// Set once a loader reports that no further pages exist; ResetPages clears it.
        /// </summary>
        private bool allLoaded = false;

        public PagedDataSource2() {
            Caption = "Access";
            Name = "AccessSecurityDomain " + StringResources.Table;
            Key = "AccessSecurityDomain";
            // SortableItemList16.Reset is static, so it runs both here and in every ResetPages.
            // windowPages stays null until the first forward shift.
            SortableItemList16.Reset();
            pageList = new ObservableCollection<SortableItemList16>();
        }

        /// <summary>
        /// Rebuilds the column nodes for whichever record type is active. In EntryRecord mode the
        /// AssocID key node is kept only in keyNodes, so it never appears in nodes; it is handed to
        /// the two projections and to the optional current-table node. In DocumentItem mode only
        /// the Available and EncodingType nodes are added.
        /// </summary>
        public void BuildNodes(bool includeCurrentTable = false) {
            nodes = new List<FileNode>();
            List<FileNode> keyNodes = new List<FileNode>();
            FileNode node;
            string[] keys;
            if (FileSystemSyncView.IsInitialized) {
                node = new FileNode(new PlainKeySource<EntryRecord>(new string[0]), new AssocIdSort<EntryRecord>(false, false, false), 0);
                keyNodes.Add(node);
                // The Available and EncodingType sources get AssocID as their key name list.
                // GetItems passes that list to BuildKeyFilter and uses it to choose the extra sort
                // columns.
                keys = new string[] { "AssocID" };
                node = new FileNode(new AvailableSource<EntryRecord>(keys), new AvailableSort<EntryRecord>(false, false, false), 2, true);
                nodes.Add(node);
                keys = new string[] { "AssocID" };
                node = new FileNode(new EncodingSource<EntryRecord>(keys), new EncodingTypeSort<EntryRecord>(true, false, false), 4);
                nodes.Add(node);
                // Both projections, and the current-table node below, receive the key node array
                // rather than key names.
                nodes.Add(new FileNode(new ColumnProjection<EntryRecord>(keyNodes.ToArray()), new AccessSecurityRefSort<EntryRecord>(false, false, false), 5));
                nodes.Add(new FileNode(new KeyProjection<EntryRecord>(keyNodes.ToArray()), new SecurityDomainRefSort<EntryRecord>(false, false, false), 6));
                if (includeCurrentTable) {
                    nodes.Add(new FileNode(new EmptySource(keyNodes.ToArray()), new CurrentTableSort<EntryRecord>(), 7));
                }
            } else {
                node = new FileNode(new PlainKeySource<DocumentItem>(new string[0]), new AssocIdSort<DocumentItem>(false, false, false), 0);
                keyNodes.Add(node);
                keys = new string[] { "AssocID" };
                node = new FileNode(new AvailableSource<DocumentItem>(keys), new AvailableSort<DocumentItem>(false, false, false), 2, true);
                nodes.Add(node);
                keys = new string[] { "AssocID" };
                node = new FileNode(new EncodingSource<DocumentItem>(keys), new EncodingTypeSort<DocumentItem>(true, false, false), 4);
                nodes.Add(node);
            }
        }

        public bool IsDirty {
            get {
                return false;
            }
        }

        /// <summary>
        /// Created as an empty array on first read and then kept.
        /// </summary>
        public FilterCriterion[] Slots {
            get {
                if (slots == null) {
                    slots = new FilterCriterion[0];
                }
                return slots;
            }
        }

        public Action Changed {
            get {
                return changed;
            }
            set {
                changed = value;
            }
        }

        public void Flush() {
            FilterCriterion.SuppressNotifications = true;
            FilterCriterion.SuppressNotifications = false;
            // Setting Mode to null reloads every row with no condition and clears Title. Changed
            // is raised only after that, so a listener sees the reset pages.
            Mode = null;
            if (Changed != null) {
                Changed();
            }
        }

        public void OnDetached() {
        }

        public void OnAttached() {
        }

        public IEnumerable<DocumentItem> DocumentItemSource {
            get {
                return documentItemSource;
            }
            set {
                documentItemSource = value;
            }
        }

        public IEnumerable<EntryRecord> EntryRecordSource {
            get {
                return entryRecordSource;
            }
            set {
                entryRecordSource = value;
            }
        }

        private void QueueInsert(FileEntry8 item) {
            // Hands an entry's record to the active source at most once. IsHidden marks entries
            // already handed over, so an entry that is reached twice is inserted only the first
            // time. This happens when page 0's SecondaryItems is the same collection as
            // pendingItems. Prepare runs on every call, before the check.
            item.Prepare();
            if (!item.IsHidden) {
                if (!FileSystemSyncView.IsInitialized) {
                    PrimarySource.InsertOnSubmit(item.Record as DocumentItem);
                } else {
                    SecondarySource.InsertOnSubmit(item.Record as EntryRecord);
                }
                item.IsHidden = true;
                item.State = ContentMode.Compact;
            }
        }

        public void CommitPending(bool force) {
            // Nothing is written unless the active source is a query or a List, the only kinds
            // IsWritable accepts.
            if ((FileSystemSyncView.IsInitialized && !SecondarySource.IsWritable)
                || (!FileSystemSyncView.IsInitialized && !PrimarySource.IsWritable)) {
                return;
            }
            // Inserts come first, from page SecondaryItems and then from pendingItems. Deletes
            // follow. Removed entries that were never handed to the source are dropped together
            // with the list, without touching the source.
            foreach (SortableItemList16 page in pageList) {
                if (page.SecondaryItems == null || page.SecondaryItems.Count == 0) {
                    continue;
                }
                foreach (FileEntry8 item in page.SecondaryItems) {
                    QueueInsert(item);
                }
            }
            if (pendingItems != null) {
                foreach (FileEntry8 item in pendingItems) {
                    QueueInsert(item);
                }
            }
            // pendingItems is dropped after the inserts, so the next AddItems or ResetPages
            // creates a new collection. A page that still holds the old one as SecondaryItems
            // keeps it.
            pendingItems = null;
            if (removedItems != null) {
                foreach (FileEntry8 item in removedItems) {
                    if (item.IsHidden) {
                        if (!FileSystemSyncView.IsInitialized) {
                            PrimarySource.DeleteOnSubmit12(item.Record as DocumentItem);
                        } else {
                            SecondarySource.DeleteOnSubmit12(item.Record as EntryRecord);
                        }
                    }
                }
                removedItems = null;
            }
            // The view is flagged as saved and the global FileEntry8.HasChanges flag is cleared,
            // even when nothing was queued.
            FileSystemSyncView.ChangesSaved = true;
            FileEntry8.HasChanges = false;
        }

        public void ClearPending() {
            // Empties pendingItems in place. Page 0 may share it as SecondaryItems and loses those
            // entries there too; its Items are left as they are.
            if (pendingItems != null) {
                pendingItems.Clear();
            }
        }

        public void PurgeRemoved() {
            // Clears the pending entries, then removes from every page the unpinned entries
            // already handed to the source, marking each one pinned as it goes.
            if (pendingItems != null) {
                pendingItems.Clear();
            }
            FileEntry8[] removed;
            foreach (SortableItemList16 page in pageList) {
                // The matches are copied with ToArray first, because removing from an
                // ObservableCollection while enumerating it would throw.
                removed = page.Items.Where(d => !d.IsPinned && d.IsHidden).ToArray();
                foreach (FileEntry8 item in removed) {
                    item.IsPinned = true;
                    page.Items.Remove(item);
                }
            }
        }

        public void DiscardPending(bool force) {
            // Undoes changes that are not yet committed, and does nothing when the active source
            // is not writable. Removed entries get IsDeleted reset. Entries never handed to the
            // source are taken out of pendingItems and out of each page's SecondaryItems, while
            // entries already handed over stay.
            if ((FileSystemSyncView.IsInitialized && !SecondarySource.IsWritable)
                || (!FileSystemSyncView.IsInitialized && !PrimarySource.IsWritable)) {
                return;
            }
            if (removedItems != null) {
                foreach (FileEntry8 item in removedItems) {
                    item.IsDeleted = false;
                }
                removedItems = null;
            }
            FileEntry8[] items;
            if (pendingItems != null) {
                // Same snapshot-before-remove pattern as PurgeRemoved.
                items = pendingItems.Where(d => !d.IsHidden).ToArray();
                foreach (FileEntry8 item in items) {
                    pendingItems.Remove(item);
                }
            }
            foreach (SortableItemList16 page in pageList) {
                if (page.SecondaryItems == null || page.SecondaryItems.Count == 0) {
                    continue;
                }
                items = page.SecondaryItems.Where(d => !d.IsHidden).ToArray();
                foreach (FileEntry8 item in items) {
                    page.SecondaryItems.Remove(item);
                }
            }
            FileEntry8.HasChanges = false;
        }

        public bool HasPendingChanges {
            get {
                // True when pendingItems has entries or when any page has a non-empty
                // SecondaryItems. An empty or null SecondaryItems does not count.
                if (pendingItems != null && pendingItems.Count > 0) {
                    return true;
                }
                foreach (SortableItemList16 page in pageList) {
                    if (page.SecondaryItems == null || page.SecondaryItems.Count == 0) {
                        continue;
                    }
                    return true;
                }
                return false;
            }
        }

        public FileEntry8[] GetAllItems() {
            // Collects page SecondaryItems first, skipping entries that are also in pendingItems,
            // and then appends pendingItems. An entry reachable both ways, as with page 0 sharing
            // pendingItems, therefore appears once. Page Items are not included.
            List<FileEntry8> items = new List<FileEntry8>();
            foreach (SortableItemList16 page in pageList) {
                if (page.SecondaryItems == null) {
                    continue;
                }
                foreach (FileEntry8 item in page.SecondaryItems) {
                    if (pendingItems == null || !pendingItems.Contains(item)) {
                        items.Add(item);
                    }
                }
            }
            if (pendingItems != null) {
                foreach (FileEntry8 item in pendingItems) {
                    items.Add(item);
                }
            }
            return items.ToArray();
        }

        /// <summary>
        /// Adds entries either to pendingItems, when no page is focused, or to the focused page's
        /// Items. Unpinned entries are added only when no entry with an equal Key is already there,
        /// and they get the active source as Provider. Pinned entries go through the static
        /// itemIndex: a new key is indexed, and a known key only has the indexed entry's Record
        /// replaced.
        /// </summary>
        public void AddItems(FileEntry8[] items) {
            FileEntry8 existing;
            if (FocusedPage == null) {
                foreach (FileEntry8 item in items) {
                    if (pendingItems == null) {
                        pendingItems = new ObservableCollection<FileEntry8>();
                    }
                    if (!item.IsPinned) {
                        // A later entry with an equal Key is ignored rather than replacing the
                        // earlier one.
                        if (pendingItems.Where(d => d.Key == item.Key).Count() == 0) {
                            if (!FileSystemSyncView.IsInitialized) {
                                item.Provider = PrimarySource;
                            } else {
                                item.Provider = SecondarySource;
                            }
                            pendingItems.Add(item);
                        }
                    } else {
                        // Without a focused page, a pinned entry is only indexed; it is not
                        // queued.
                        if (!itemIndex.TryGetValue(item.Key.ToString(), out existing)) {
                            itemIndex.Add(item.Key.ToString(), item);
                        } else {
                            existing.Record = item.Record;
                        }
                    }
                }
            } else {
                foreach (FileEntry8 item in items) {
                    if (FocusedPage.Items == null) {
                        FocusedPage.Items = new ObservableCollection<FileEntry8>();
                    }
                    if (!item.IsPinned) {
                        if (FocusedPage.Items.Where(d => d.Key == item.Key).Count() == 0) {
                            if (!FileSystemSyncView.IsInitialized) {
                                item.Provider = PrimarySource;
                            } else {
                                item.Provider = SecondarySource;
                            }
                            FocusedPage.Items.Add(item);
                        }
                    } else {
                        // Unlike the unfocused branch, a newly indexed pinned entry is also added
                        // to the focused page.
                        if (!itemIndex.TryGetValue(item.Key.ToString(), out existing)) {
                            itemIndex.Add(item.Key.ToString(), item);
                            FocusedPage.Items.Add(item);
                        } else {
                            existing.Record = item.Record;
                        }
                    }
                }
            }
        }

        public void RegisterItems(FileEntry8[] items) {
            // Indexes each entry under its record's __661386167 value, replacing any earlier entry
            // for that key, and sets its Provider. For records whose Change is Added, Modified or
            // Deleted, it then notifies every live PageHost observer whose IsActive is true.
            // Records with any other Change value are indexed but trigger no notification.
            FileRecord9 record;
            bool added, modified, deleted;
            PageHost host;
            foreach (FileEntry8 item in items) {
                record = item.Record as FileRecord9;
                if (itemIndex.ContainsKey(record.__661386167.ToString())) {
                    itemIndex[record.__661386167.ToString()] = item;
                } else {
                    itemIndex.Add(record.__661386167.ToString(), item);
                }
                if (!FileSystemSyncView.IsInitialized) {
                    item.Provider = PrimarySource;
                } else {
                    item.Provider = SecondarySource;
                }
                added = item.Record.Change == ChangeKind.Added;
                modified = item.Record.Change == ChangeKind.Modified;
                deleted = item.Record.Change == ChangeKind.Deleted;
                if (added || modified || deleted) {
                    foreach (WeakReference reference in Observers) {
                        // Observers whose target has been collected are skipped, but they stay in
                        // the list.
                        if (!reference.IsAlive || reference.Target == null) {
                            continue;
                        }
                        host = reference.Target as PageHost;
                        if (host != null && host.IsActive) {
                            // Added or modified entries go to the host's current page through
                            // UpdateItem, and only while that page is active. Deleted entries go
                            // to RefreshItem on the host itself.
                            if (added || modified) {
                                if (host.CurrentPage != null && host.CurrentPage.IsActive) {
                                    host.CurrentPage.UpdateItem(item, added, modified);
                                }
                            } else {
                                host.RefreshItem(item);
                            }
                        }
                    }
                }
            }
        }

        public bool HasRemovedItems {
            get {
                return removedItems != null && removedItems.Count > 0;
            }
        }

        public void MarkRemoved(FileEntry8 Item) {
            // Only entries already handed to the source get IsDeleted, which the loaders and
            // AddPage read to keep them off new pages. Every call appends to removedItems without
            // a duplicate check.
            if (Item.IsHidden) {
                Item.IsDeleted = true;
            }
            if (removedItems == null) {
                removedItems = new ObservableCollection<FileEntry8>();
            }
            removedItems.Add(Item);
        }

        public void LoadRecords(RecordBase[] records) {
            // Change notifications are applied on the dispatcher thread. Called from another
            // thread, the method re-invokes itself there and returns.
            if (!Dispatcher.CheckAccess()) {
                Dispatcher.Invoke(new Action<RecordBase[]>(LoadRecords), new object[] { records });
                return;
            }
            List<FileEntry8> entries = new List<FileEntry8>();
            EntryRecord record;
            FileEntry8 entry;
            foreach (RecordBase item in records) {
                // Every record is cast to EntryRecord, so the array must hold only EntryRecord
                // instances.
                record = (EntryRecord)item;
                // Added records get a new entry. Other records are matched through itemIndex and
                // skipped when they are not indexed.
                if (record.Change == ChangeKind.Added) {
                    entry = new FileEntry8(record);
                } else if (!itemIndex.TryGetValue(record.__661386167.ToString(), out entry)) {
                    continue;
                }
                // Each matched entry is flagged as modified and the global change flag is set. The
                // batch then goes to RegisterItems for indexing and observer notification.
                entry.IsModified = true;
                FileEntry8.HasChanges = true;
                entries.Add(entry);
            }
            RegisterItems(entries.ToArray());
        }

        public string Title {
            get {
                // Reads or writes ParameterName on the active source. This is the text
                // ApplyCondition receives from the condition's ToExpression.
                if (FileSystemSyncView.IsInitialized) {
                    return SecondarySource.ParameterName;
                }
                return PrimarySource.ParameterName;
            }
            set {
                if (FileSystemSyncView.IsInitialized) {
                    SecondarySource.ParameterName = value;
                } else {
                    PrimarySource.ParameterName = value;
                }
            }
        }

        /// <summary>
        /// Reload clears the pages and keeps the pages it creates for the new count. Further
        /// pages are then loaded on demand.
        /// </summary>
        public FilterExpression Mode {
            get {
                return CurrentCondition;
            }
            set {
                // Both branches reload. A null condition additionally resets Title to an empty
                // string.
                CurrentCondition = value;
                if (value != null) {
                    Reload(CurrentCondition);
                } else {
                    Reload(null);
                    Title = "";
                }
            }
        }

        public static FilterExpression ActiveCondition {
            get {
                return activeCondition;
            }
            // Setting this narrows the static scope filter of the active record type through
            // BuildScopeKey and grows ScopeName. The first scope text becomes ScopeName. Later
            // texts are joined to it with the AndOperator's Format, the existing name as the first
            // argument and the new text as the second. Example: scopes s1 and then s2 give s1,
            // then Format(op.Format, s1, s2).
            set {
                activeCondition = value;
                string scope = null;
                if (!FileSystemSyncView.IsInitialized) {
                    scope = QuerySource<DocumentItem>.BuildScopeKey(value);
                } else {
                    scope = QuerySource<EntryRecord>.BuildScopeKey(value);
                }
                if (string.IsNullOrEmpty(ScopeName)) {
                    ScopeName = scope;
                } else {
                    AndOperator op = new AndOperator();
                    ScopeName = string.Format(op.Format, ScopeName, scope);
                }
            }
        }

        public static string ScopeName {
            get {
                return scopeName;
            }
            set {
                scopeName = value;
            }
        }

        public string GetKeyFor(FilterExpression condition) {
            // Assigning ActiveCondition narrows the shared scope filter and clears the condition
            // cache as a side effect. The value returned is the accumulated ScopeName, not a key
            // for this condition alone.
            ActiveCondition = condition;
            return ScopeName;
        }

        public FileNode FindItem(string name) {
            return null;
        }

        public void Reload() {
            // Reapplies the stored condition, recounts the rows and clears every page.
            Reload(CurrentCondition);
        }

        /// <summary>
        /// Clears the pages, applies the condition to the active source, counts the matching rows
        /// and sets PageCount by ceiling division. Example: 25 rows at 10 per page give 25 / 10 + 1
        /// = 3 pages, while 30 rows give exactly 3. No page is loaded here; the window shifts and
        /// the Get methods load pages on demand.
        /// </summary>
        public void Reload(FilterExpression condition) {
            ResetPages();
            if (!FileSystemSyncView.IsInitialized) {
                PrimarySource.ApplyCondition(condition);
                itemCount = PrimarySource.CountRows();
            } else {
                SecondarySource.ApplyCondition(condition);
                itemCount = SecondarySource.CountRows();
            }
            int count = itemCount;
            // With no condition and no rows, one empty placeholder page at index 0 is created and
            // counted as one row, so PageCount becomes 1. A condition that matches nothing leaves
            // 0 pages.
            if (condition == null && itemCount == 0) {
                SortableItemList16 page = new SortableItemList16();
                page.PageCount = 0;
                pageList.Add(page);
                page.Items = new ObservableCollection<FileEntry8>();
                page.PrimaryItems = new ObservableCollection<FileEntry8>();
                count = 1;
            }
            // fitsOnePage uses the adjusted count, so the placeholder case counts as fitting.
            fitsOnePage = CurrentPageIndex >= count;
            // Written straight to the dependency property. Its change callback updates pageCount,
            // which the loaders compare with pageList.Count.
            SetValue(PageCountProperty, count / CurrentPageIndex + (count % CurrentPageIndex > 0 ? 1 : 0));
        }

        public void ApplyCondition() {
            // Reapplies CurrentCondition to the active source without resetting the pages or
            // recounting the rows.
            if (!FileSystemSyncView.IsInitialized) {
                PrimarySource.ApplyCondition(CurrentCondition);
            } else {
                SecondarySource.ApplyCondition(CurrentCondition);
            }
        }

        public void ResetPages() {
            // Drops all pages and the window, and clears allLoaded and the focused page. In
            // DocumentItem mode it first carries over the old pages' entries: unpinned entries
            // move into pendingItems, and entries not carried over lose their Record.
            SortableItemList16.Reset();
            if (!FileSystemSyncView.IsInitialized) {
                if (pendingItems == null) {
                    pendingItems = new ObservableCollection<FileEntry8>();
                } else if (pageList.Any(p => p.Items.Count > 0)) {
                    pendingItems.Clear();
                }
                FileEntry8[] kept;
                foreach (SortableItemList16 page in pageList) {
                    // Unpinned entries survive the reload as pending entries. The loaders and
                    // FocusedPage later merge them into page 0 or into the focused page.
                    kept = page.Items.Where(d => !d.IsPinned).ToArray();
                    foreach (FileEntry8 item in kept) {
                        if (!pendingItems.Contains(item)) {
                            pendingItems.Add(item);
                        }
                    }
                    // Pinned entries remain in itemIndex, where the next load reattaches a fresh
                    // record to the same entry object.
                    foreach (FileEntry8 item in page.Items) {
                        if (!pendingItems.Contains(item)) {
                            item.Record = null;
                        }
                    }
                }
            }
            // windowPages is cleared in place rather than replaced, so code holding the collection
            // sees it empty.
            pageList.Clear();
            allLoaded = false;
            if (windowPages != null) {
                windowPages.Clear();
            }
            focusedPage = null;
        }

        public IPageSource GetPage(int index) {
            // The index is the page's position in PageList, which matches its PageCount.
            return PageList[index];
        }

        public SortableItemList16 FocusedPage {
            get {
                return focusedPage;
            }
            set {
                // Focusing a page moves every pending entry into its Items, skipping those already
                // there, and drops pendingItems, so later AddItems calls write to the page. The
                // page's sort column is set to RootDepth. Setting null only clears the focus.
                focusedPage = value;
                if (value != null) {
                    if (pendingItems != null) {
                        foreach (FileEntry8 item in pendingItems) {
                            if (!value.Items.Contains(item)) {
                                value.Items.Add(item);
                            }
                        }
                        pendingItems = null;
                    }
                    value.SortColumn = RootDepth;
                }
            }
        }

        public IPageSource LastPage {
            get {
                return focusedPage;
            }
        }

        public void AddToCollection(FileEntry8 item) {
            // Adds the record only when the active source is a LINQ to SQL EntitySet that has
            // already loaded or been assigned values; for any other source nothing happens.
            if (!FileSystemSyncView.IsInitialized) {
                PrimarySource.AddToEntitySet(item.Record as DocumentItem);
            } else {
                SecondarySource.AddToEntitySet(item.Record as EntryRecord);
            }
        }

        public void RemoveFromCollection(FileEntry8 item) {
            // Removes under the same EntitySet condition as AddToCollection.
            if (!FileSystemSyncView.IsInitialized) {
                PrimarySource.RemoveFromEntitySet(item.Record as DocumentItem);
            } else {
                SecondarySource.RemoveFromEntitySet(item.Record as EntryRecord);
            }
        }

        public IDocumentEntity[] GetDocuments() {
            // Returns an empty array when neither override source is set. Otherwise every
            // remaining page is loaded eagerly and the entries on all pages are returned in page
            // order.
            if (documentItemSource == null && entryRecordSource == null) {
                return new IDocumentEntity[0];
            }
            List<FileEntry8> items = new List<FileEntry8>();
            bool loaded = true;
            // Each LoadNextPages call returns whether more pages may follow, and its negation
            // becomes allLoaded. A failed query sets loaded to false, which also ends the loop.
            while (!allLoaded && loaded) {
                allLoaded = !LoadNextPages(out loaded);
            }
            // A failed query gives null. Pages loaded before the failure stay in pageList.
            if (!loaded) {
                return null;
            }
            foreach (SortableItemList16 page in pageList) {
                items.AddRange(page.Items);
            }
            return items.ToArray();
        }

        public IEnumerable<FileEntry8> AllItems {
            get {
                // Walks every page from the start by shifting the window forward by PageWindow
                // pages, yields each window's entries, and stops when CanUndo reports no further
                // page or a load fails. Setting the window to null makes GetNextWindowOffset
                // restart at page 0. Example with a window of 3 and 7 pages: windows 0–2, 3–5 and
                // then 6 are yielded.
                WindowPages = null;
                bool loaded;
                do {
                    ShiftWindow(PageWindow, out loaded);
                    if (!loaded) {
                        yield break;
                    }
                    // Because the body is an iterator, pages load only as the caller enumerates.
                    // Each pass moves WindowPages, which other readers of the window will notice.
                    foreach (SortableItemList16 page in WindowPages) {
                        foreach (FileEntry8 item in page.Items) {
                            yield return item;
                        }
                    }
                } while (CanUndo);
            }
        }

        public IPageSource[] GetAllPages() {
            // Works like GetDocuments but uses the lazy loader. The returned page objects hold
            // deferred queries, and their items are filled only when AddPage is called for each
            // one.
            if (documentItemSource == null && entryRecordSource == null) {
                return new IPageSource[0];
            }
            List<SortableItemList16> pages = new List<SortableItemList16>();
            bool loaded = true;
            while (!allLoaded && loaded) {
                allLoaded = !LoadNextPagesLazy(out loaded);
            }
            if (!loaded) {
                return null;
            }
            foreach (SortableItemList16 page in pageList) {
                pages.Add(page);
            }
            return pages.ToArray();
        }

        public IPageSource[] FetchWindowPages() {
            // Moves the window forward by PageWindow pages through the locked shift and returns a
            // snapshot array of the window. It returns null when a query failed and an empty array
            // when neither override source is set.
            if (documentItemSource == null && entryRecordSource == null) {
                return new IPageSource[0];
            }
            bool loaded;
            ShiftWindowLocked(PageWindow, out loaded);
            if (!loaded) {
                return null;
            }
            List<SortableItemList16> pages = new List<SortableItemList16>();
            foreach (SortableItemList16 page in WindowPages) {
                pages.Add(page);
            }
            return pages.ToArray();
        }

        /// <summary>
        /// Moves the window by count pages, forward when positive and back when negative, and
        /// returns the signed number of pages actually moved. loaded is false only when a forward
        /// load failed. Forward shifts load pages eagerly through LoadNextPages until enough exist
        /// or none remain.
        /// </summary>
        public int ShiftWindow(int count, out bool loaded) {
            loaded = true;
            if (count == 0) {
                return 0;
            }
            int offset, index;
            if (count > 0) {
                offset = GetNextWindowOffset();
                // Example: the window ends at page 2, so offset is 3. With PageWindow 3, pages 3
                // to 5 are needed, so loading repeats while pageList.Count is below 6 and more
                // pages may remain.
                while (offset + count > pageList.Count && !allLoaded && loaded) {
                    allLoaded = !LoadNextPages(out loaded);
                }
                if (!loaded) {
                    return 0;
                }
                // At the end of the data the shift is clipped. With 7 pages, offset 6 and count 3,
                // count becomes 1. When the window already reaches the last page, count becomes 0
                // and nothing moves.
                if (offset + count > pageList.Count) {
                    count = pageList.Count - offset;
                }
                for (index = offset; index < offset + count; index++) {
                    windowPages.Add(pageList[index]);
                }
                // When new pages were appended, older pages are dropped from the front, so the
                // window ends up holding exactly the new range.
                while (count > 0 && windowPages.Count > count) {
                    windowPages.RemoveAt(0);
                }
                // When nothing was loaded at all, one empty page is created and shown so the
                // window is never empty. The return value still counts 0.
                if (pageList.Count == 0) {
                    SortableItemList16 page = new SortableItemList16();
                    page.PageCount = 0;
                    pageList.Add(page);
                    page.Items = new ObservableCollection<FileEntry8>();
                    page.PrimaryItems = new ObservableCollection<FileEntry8>();
                    windowPages.Add(page);
                }
                return count;
            }
            // Backward shift: the distance is clipped to the first window page's index, and this
            // branch needs a non-empty window. Example: from window 3–5, a count of −3 inserts
            // pages 2, 1 and 0, giving 0–5, trims the tail to 0–2 and returns −3. From a window
            // starting at page 1, only page 0 is inserted and −1 is returned.
            int back = -count;
            offset = windowPages[0].PageCount;
            if (back > offset) {
                back = offset;
            }
            // Inserting at the front in descending index order keeps the window ascending.
            for (index = offset - 1; index >= offset - back; index--) {
                windowPages.Insert(0, pageList[index]);
            }
            // Trimming from the end keeps the newly inserted earlier pages.
            while (windowPages.Count > pageWindow) {
                windowPages.RemoveAt(pageWindow);
            }
            return -back;
        }

        /// <summary>
        /// Same contract as ShiftWindow, except that forward shifts use the lazy loader and the
        /// window changes run under a lock on this instance.
        /// </summary>
        public int ShiftWindowLocked(int count, out bool loaded) {
            loaded = true;
            if (count == 0) {
                return 0;
            }
            // Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
            if (!Dispatcher.CheckAccess()) {
                bool done = true;
                // An out parameter cannot cross Dispatcher.Invoke directly. The nested call writes
                // it into a captured local, which is copied to loaded afterwards.
                int moved = (int)Dispatcher.Invoke(new Func<int>(() => ShiftWindowLocked(count, out done)));
                loaded = done;
                return moved;
            }
            lock (this) {
                int offset, back, index;
                if (count > 0) {
                    // The lazy loader keeps this step cheap: pages are appended with their
                    // queries, not their entries.
                    offset = GetNextWindowOffset();
                    while (offset + count > pageList.Count && !allLoaded && loaded) {
                        allLoaded = !LoadNextPagesLazy(out loaded);
                    }
                    if (!loaded) {
                        return 0;
                    }
                    if (offset + count > pageList.Count) {
                        count = pageList.Count - offset;
                    }
                    FillWindow(offset, count);
                    return count;
                }
                back = -count;
                // Identical to the backward branch of ShiftWindow.
                offset = windowPages[0].PageCount;
                if (back > offset) {
                    back = offset;
                }
                for (index = offset - 1; index >= offset - back; index--) {
                    windowPages.Insert(0, pageList[index]);
                }
                while (windowPages.Count > pageWindow) {
                    windowPages.RemoveAt(pageWindow);
                }
                return -back;
            }
        }

        /// <summary>
        /// Index of the first page after the window: 0 for a new or empty window, otherwise the
        /// last window page's PageCount plus 1. Example: a window whose last page has PageCount 5
        /// gives 6. It runs on the dispatcher thread and creates the window on first use.
        /// </summary>
        private int GetNextWindowOffset() {
            if (!Dispatcher.CheckAccess()) {
                return (int)Dispatcher.Invoke(new CountDelegate(GetNextWindowOffset));
            }
            int offset = 0;
            if (windowPages == null) {
                windowPages = new ObservableCollection<SortableItemList16>();
            } else if (windowPages.Count > 0) {
                offset = windowPages[windowPages.Count - 1].PageCount + 1;
            }
            return offset;
        }

        /// <summary>
        /// On the dispatcher thread, appends pages offset to offset + count − 1 to the window, then
        /// drops pages from the front until only those count pages remain.
        /// </summary>
        private void FillWindow(int offset, int count) {
            if (!Dispatcher.CheckAccess()) {
                Dispatcher.Invoke(new InsertPagesDelegate(FillWindow), offset, count);
                return;
            }
            for (int index = offset; index < offset + count; index++) {
                windowPages.Add(pageList[index]);
            }
            while (count > 0 && windowPages.Count > count) {
                windowPages.RemoveAt(0);
            }
            // As in ShiftWindow, a window over no pages at all gets one empty page.
            if (pageList.Count == 0) {
                SortableItemList16 page = new SortableItemList16();
                page.PageCount = 0;
                pageList.Add(page);
                page.Items = new ObservableCollection<FileEntry8>();
                page.PrimaryItems = new ObservableCollection<FileEntry8>();
                windowPages.Add(page);
            }
        }

        /// <summary>
        /// Eagerly loads up to prefetchDistance pages after the last loaded one and builds their
        /// entries. It returns true when more pages may follow, and false when the rows or the
        /// counted pages run out. loaded is false only when GetItems fails; the method then returns
        /// true and keeps the pages built so far.
        /// </summary>
        private bool LoadNextPages(out bool loaded) {
            loaded = true;
            if ((FileSystemSyncView.IsInitialized && SecondarySource == null)
                || (!FileSystemSyncView.IsInitialized && PrimarySource == null)) {
                return false;
            }
            // Every counted page is already present.
            if (pageList.Count == PageCount) {
                return false;
            }
            // Starts after the last loaded page. With no pages, last stays null, so GetItems
            // builds no offset filter and reads from the first row.
            FileRecord9 last = null;
            if (pageList != null && pageList.Count > 0) {
                last = pageList[pageList.Count - 1].Source;
            }
            int loadedPages = 0;
            while (loadedPages < prefetchDistance) {
                List<FileRecord9> records = new List<FileRecord9>();
                if (!FileSystemSyncView.IsInitialized) {
                    IEnumerable<DocumentItem> documents = PrimarySource.GetItems(last, out loaded);
                    // A failed query returns true, so the callers' loops stop on loaded rather
                    // than on allLoaded.
                    if (!loaded) {
                        return true;
                    }
                    // Records whose _52993035 member is set are skipped, and at most one page of
                    // CurrentPageIndex records is taken.
                    documents = documents.Where(d => !((RecordBase)d)._52993035).Take(CurrentPageIndex);
                    foreach (DocumentItem item in documents) {
                        records.Add(item);
                    }
                } else {
                    IEnumerable<EntryRecord> entries = SecondarySource.GetItems(last, out loaded);
                    if (!loaded) {
                        return true;
                    }
                    entries = entries.Where(d => !((RecordBase)d)._52993035).Take(CurrentPageIndex);
                    // If enumerating the EntryRecord query throws, a warning box is shown and the
                    // page is built from the records read before the exception.
                    try {
                        foreach (EntryRecord item in entries) {
                            records.Add(item);
                        }
                    } catch {
                        MessageBox.Show(StringResources.ForeignObjNullWarning);
                    }
                }
                // An empty result means there are no further rows.
                if (records.Count == 0) {
                    return false;
                }
                SortableItemList16 page = new SortableItemList16();
                page.IsLoaded = true;
                // PageCount holds the page's index in pageList and is assigned before the page is
                // added.
                page.PageCount = pageList.Count;
                last = records[records.Count - 1];
                page.SortColumn = RootDepth;
                // The default sort order is stored under RootDepth, the same value that was just
                // used as SortColumn.
                page.DefaultSortOrders[RootDepth] = IsAscending ? SortableItemList16.SortOrder.Ascending : SortableItemList16.SortOrder.Descending;
                page.ItemAdded = SourceContext;
                page.Context = this;
                // PendingEntry wraps the page's last record. Source, set below, keeps that record,
                // and the next call uses it as the offset.
                page.PendingEntry = new FileEntry8(last);
                // HeadEntry and PendingEntry are new wrappers around the first and last records,
                // separate from the entries placed in Items below.
                page.HeadEntry = new FileEntry8(records[0]);
                page.Items = new ObservableCollection<FileEntry8>();
                FileEntry8 entry;
                // Pinned records reuse their entry from the static itemIndex and refresh its
                // Record, so the same entry object survives reloads. Every other record gets a new
                // entry.
                foreach (FileRecord9 record in records) {
                    if (record.IsPinned) {
                        if (itemIndex.TryGetValue(record.__661386167.ToString(), out entry)) {
                            entry.Record = record;
                        } else {
                            entry = new FileEntry8(record);
                            itemIndex.Add(record.__661386167.ToString(), entry);
                        }
                    } else {
                        entry = new FileEntry8(record);
                    }
                    entry.page = page;
                    if (!FileSystemSyncView.IsInitialized) {
                        entry.Provider = PrimarySource;
                    } else {
                        entry.Provider = SecondarySource;
                    }
                    // Entries flagged as deleted are linked to the page but not shown.
                    if (!entry.IsDeleted) {
                        page.Items.Add(entry);
                    }
                }
                // Page 0 takes pendingItems as its SecondaryItems and also shows every non-deleted
                // pending entry that is not already on it.
                if (page.PageCount == 0 && pendingItems != null) {
                    page.SecondaryItems = pendingItems;
                    foreach (FileEntry8 item in pendingItems) {
                        if (!item.IsDeleted && !page.Items.Contains(item)) {
                            page.Items.Add(item);
                        }
                    }
                }
                pageList.Add(page);
                // Source is set once the page has joined pageList, and the next call reads it from
                // the last page.
                page.Source = last;
                loadedPages++;
                // A short page is the last one. Example: at 10 per page, a page of 7 records
                // returns false immediately.
                if (records.Count < pageSize) {
                    return false;
                }
            }
            // Example: 45 rows at 10 per page give 5 counted pages. With prefetchDistance 3, the
            // first call builds pages 0–2 and returns true because 3 is below 5. The second builds
            // page 3 and the 5-record page 4, and that short page makes it return false. With
            // exactly 30 rows, the first call builds 3 full pages and returns false, because 3 is
            // not below 3.
            return loadedPages == prefetchDistance && pageList.Count < pageCount;
        }

        /// <summary>
        /// Follows the same page boundaries and return contract as LoadNextPages, but each page
        /// only stores its filtered query in Groups or Records and remembers its last record.
        /// AddPage builds the entries later. Pages are created and appended on the dispatcher
        /// thread.
        /// </summary>
        private bool LoadNextPagesLazy(out bool loaded) {
            loaded = true;
            if ((FileSystemSyncView.IsInitialized && SecondarySource == null)
                || (!FileSystemSyncView.IsInitialized && PrimarySource == null)) {
                return false;
            }
            if (pageList.Count == PageCount) {
                return false;
            }
            FileRecord9 last = null;
            if (pageList != null && pageList.Count > 0) {
                last = pageList[pageList.Count - 1].Source;
            }
            int loadedPages = 0;
            while (loadedPages < prefetchDistance) {
                int count = 0;
                SortableItemList16 page = CreatePage();
                if (!FileSystemSyncView.IsInitialized) {
                    IEnumerable<DocumentItem> documents = PrimarySource.GetItems(last, out loaded);
                    if (!loaded) {
                        return true;
                    }
                    documents = documents.Where(d => !((RecordBase)d)._52993035).Take(CurrentPageIndex);
                    // FirstOrDefault runs the query once to detect the end. The loop below runs it
                    // again to count the records and find the last one, and AddPage runs it a
                    // further time.
                    if (documents.FirstOrDefault() == null) {
                        return false;
                    }
                    page.Groups = documents;
                    foreach (DocumentItem item in documents) {
                        last = item;
                        count++;
                    }
                } else {
                    IEnumerable<EntryRecord> entries = SecondarySource.GetItems(last, out loaded);
                    if (!loaded) {
                        return true;
                    }
                    entries = entries.Where(d => !((RecordBase)d)._52993035).Take(CurrentPageIndex);
                    if (entries.FirstOrDefault() == null) {
                        return false;
                    }
                    page.Records = entries;
                    foreach (EntryRecord item in entries) {
                        last = item;
                        count++;
                    }
                }
                AppendPage(page);
                page.Source = last;
                loadedPages++;
                // The count gathered above decides whether this was the short, final page.
                if (count < pageSize) {
                    return false;
                }
            }
            return loadedPages == prefetchDistance && pageList.Count < pageCount;
        }

        private SortableItemList16 CreatePage() {
            // Builds the page on the dispatcher thread, marshalling the call when needed.
            if (!Dispatcher.CheckAccess()) {
                return (SortableItemList16)Dispatcher.Invoke(new CreatePageDelegate(CreatePage));
            }
            return new SortableItemList16();
        }

        private void AppendPage(SortableItemList16 page) {
            // Runs on the dispatcher thread, so pageList only changes there. The page gets its
            // index, sort settings, handler, context and an empty Items collection before it is
            // added.
            if (!Dispatcher.CheckAccess()) {
                Dispatcher.Invoke(new AddPageDelegate(AppendPage), page);
                return;
            }
            page.PageCount = pageList.Count;
            page.SortColumn = RootDepth;
            page.DefaultSortOrders[RootDepth] = IsAscending ? SortableItemList16.SortOrder.Ascending : SortableItemList16.SortOrder.Descending;
            page.ItemAdded = SourceContext;
            page.Context = this;
            page.Items = new ObservableCollection<FileEntry8>();
            pageList.Add(page);
        }

        /// <summary>
        /// Fills a lazily created page from its stored query. Entries are built as in
        /// LoadNextPages, HeadEntry and PendingEntry are set from the shown entries, and page 0
        /// shares and merges pendingItems. A page already loaded is left untouched.
        /// </summary>
        public void AddPage(IPageSource page) {
            if (page.IsLoaded) {
                return;
            }
            SortableItemList16 result = page as SortableItemList16;
            // IsLoaded is set before the query is read. A page whose query is null or throws
            // therefore still counts as loaded on later calls.
            result.IsLoaded = true;
            List<FileRecord9> records = new List<FileRecord9>();
            if (!FileSystemSyncView.IsInitialized) {
                if (result.Groups == null) {
                    return;
                }
                foreach (DocumentItem item in result.Groups) {
                    records.Add(item);
                }
            } else {
                if (result.Records == null) {
                    return;
                }
                try {
                    foreach (EntryRecord item in result.Records) {
                        records.Add(item);
                    }
                } catch {
                    MessageBox.Show(StringResources.ForeignObjNullWarning);
                }
            }
            FileEntry8 entry;
            foreach (FileRecord9 record in records) {
                if (record.IsPinned) {
                    if (itemIndex.TryGetValue(record.__661386167.ToString(), out entry)) {
                        entry.Record = record;
                    } else {
                        entry = new FileEntry8(record);
                        itemIndex.Add(record.__661386167.ToString(), entry);
                    }
                } else {
                    entry = new FileEntry8(record);
                }
                entry.page = result;
                if (!FileSystemSyncView.IsInitialized) {
                    entry.Provider = PrimarySource;
                } else {
                    entry.Provider = SecondarySource;
                }
                if (!entry.IsDeleted) {
                    result.Items.Add(entry);
                }
            }
            // Unlike LoadNextPages, the head and tail are the page's own entries, taken before
            // pending entries are merged in. They stay unchanged for an empty page.
            if (result.Items.Count > 0) {
                result.HeadEntry = result.Items[0];
                result.PendingEntry = result.Items[result.Items.Count - 1];
            }
            if (result.PageCount == 0 && pendingItems != null) {
                result.SecondaryItems = pendingItems;
                foreach (FileEntry8 item in pendingItems) {
                    if (!item.IsDeleted && !result.Items.Contains(item)) {
                        result.Items.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Looks the key up in the active source and, when it is found, gives the entry that
        /// record. The entry gets the source as Provider even when no record matches.
        /// </summary>
        public void AttachKey(FileEntry8 item, string key) {
            DataSourceBase source = null;
            if (!FileSystemSyncView.IsInitialized) {
                source = PrimarySource;
            } else {
                source = SecondarySource;
            }
            if (source != null) {
                FileRecord9 record = source.FindEntity(key);
                if (record != null) {
                    item.Record = record;
                }
                item.Provider = source;
            }
        }

        /// <summary>
        /// Returns null when the active source or the record is not found. Otherwise it returns the
        /// indexed entry with its Record refreshed, or a new entry that is added to itemIndex.
        /// </summary>
        public FileEntry8 FindItemByKey(string key) {
            DataSourceBase source = null;
            if (!FileSystemSyncView.IsInitialized) {
                source = PrimarySource;
            } else {
                source = SecondarySource;
            }
            if (source == null) {
                return null;
            }
            FileRecord9 record = source.FindEntity(key);
            if (record == null) {
                return null;
            }
            FileEntry8 entry;
            if (itemIndex.TryGetValue(record.__661386167.ToString(), out entry)) {
                entry.Record = record;
            } else {
                entry = new FileEntry8(record);
                itemIndex.Add(record.__661386167.ToString(), entry);
            }
            entry.Provider = source;
            return entry;
        }

        public void SetAutoSave(bool keepChanges) {
            // Replaces the view's FileTree with a fresh instance. Without keepChanges the data
            // context's EntryRecords is set to null. With keepChanges every entry is reached
            // through AllItems, which loads all remaining pages of this instance, then committed
            // and stripped of its Filters, and the context's change flag is cleared.
            FileSystemSyncView.FileTree = new PagedDataSource2();
            if (!keepChanges) {
                FileSystemVShellDataContext.Current.EntryRecords = null;
            } else {
                foreach (FileEntry8 item in AllItems) {
                    item.Commit();
                    item.Filters = null;
                }
                FileSystemVShellDataContext.Current.HasChanges = false;
            }
            // itemIndex is static, so clearing it here also empties the lookups of the fresh
            // instance just assigned.
            itemIndex.Clear();
        }

        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(PagedDataSource2), new UIPropertyMetadata(null));
        public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(PagedDataSource2), new UIPropertyMetadata(null));
        public static readonly DependencyProperty KeyProperty = DependencyProperty.Register("Key", typeof(string), typeof(PagedDataSource2), new UIPropertyMetadata(null));
        /// <summary>
        /// The change callback writes the new value back through the PageCount setter. This keeps
        /// pageCount in step when the property is set directly, as Reload does.
        /// </summary>
        public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(PagedDataSource2), new UIPropertyMetadata(0, delegate(DependencyObject o, DependencyPropertyChangedEventArgs e) {
                    (o as PagedDataSource2).PageCount = (int)e.NewValue;
                }));
        /// <summary>
        /// Defaults to ascending.
        /// </summary>
        public static readonly DependencyProperty IsAscendingProperty = DependencyProperty.Register("IsAscending", typeof(bool), typeof(PagedDataSource2), new UIPropertyMetadata(true));
        public static readonly RoutedCommand PagingCommand1 = new RoutedCommand("PagingCommand1", typeof(PagedDataSource2));
        public static readonly RoutedCommand PagingCommand2 = new RoutedCommand("PagingCommand2", typeof(PagedDataSource2));
        public static readonly RoutedCommand PagingCommand3 = new RoutedCommand("PagingCommand3", typeof(PagedDataSource2));
        public static readonly RoutedCommand PagingCommand4 = new RoutedCommand("PagingCommand4", typeof(PagedDataSource2));
        public static readonly RoutedCommand PagingCommand5 = new RoutedCommand("PagingCommand5", typeof(PagedDataSource2));

        /// <summary>
        /// Backing store for ActiveCondition, shared by every instance.
        /// </summary>
        private static FilterExpression activeCondition = null;

        /// <summary>
        /// Entries keyed by their record's __661386167 value as a string, shared by every instance.
        /// Pinned and registered entries live here, so a reload hands back the same entry object.
        /// SetAutoSave clears it.
        /// </summary>
        private static Dictionary<string, FileEntry8> itemIndex = new Dictionary<string, FileEntry8>();

        /// <summary>
        /// Common base of the query sources. It lets paging code look entities up by key string
        /// without knowing the record type.
        /// </summary>
        public abstract class DataSourceBase : IQueryCopy {
            public abstract FileRecord9 FindEntity(string key);
            public override string KindName {
                get {
                    return "_1278687533";
                }
            }
            public override string SourceKindName {
                get {
                    return "_1278687533";
                }
            }
            protected DataSourceBase() {
            }
        }

        /// <summary>
        /// Query used by the current-table node. It has no root condition and contributes no path
        /// of its own, only an extra depth level.
        /// </summary>
        public class EmptySource : IQueryCopy {
            public override string KindName {
                get {
                    return "_1278687533";
                }
            }
            public override string SourceKindName {
                get {
                    return "_1278687533";
                }
            }
            public override FilterExpression CreateRootCondition() {
                return null;
            }
            private FileNode[] selectedNames = null;
            public EmptySource(FileNode[] names) {
                selectedNames = names;
            }
            public override IQueryCopy Clone() {
                return new EmptySource(selectedNames) { ParameterExpr = ParameterExpr };
            }
            /// <summary>
            /// Any name resolves to an empty path, and one level of depth is counted.
            /// </summary>
            public override string GetMemberPath(RecordBase item, string Name, ref int depth, ref bool isMember, out bool hasValue, out bool succeeded) {
                succeeded = true;
                hasValue = true;
                depth = depth + 1;
                return "";
            }
            /// <summary>
            /// Adds one depth level and lets the linked node's query build the path.
            /// </summary>
            public override string GetMemberPath(RecordBase item, FileNode node, ref int depth, ref bool isMember, out bool hasValue, out bool succeeded) {
                depth = depth + 1;
                return node.LinkedNode.Query.GetMemberPath(item, node.LinkedNode, ref depth, ref isMember, out hasValue, out succeeded);
            }
            public override string GetMemberPath(RecordBase item, FileNode node, bool Prefix, ref int depth, ref bool isMember, out bool hasValue, out bool succeeded) {
                depth = depth + 1;
                return node.LinkedNode.Query.GetMemberPath(item, node.LinkedNode, Prefix, ref depth, ref isMember, out hasValue, out succeeded);
            }
        }

        /// <summary>
        /// Base for sources that read ItemType records from Source and page through them. It caches
        /// compiled filters per condition and per offset record, and builds the member paths used
        /// in condition text. Its caches and scope filter are static members of a generic class, so
        /// each record type has its own set, shared by all sources of that type.
        /// </summary>
        public abstract class QuerySource<ItemType> : DataSourceBase where ItemType : FileRecord9 {
            public abstract IEnumerable<ItemType> GetItems(FileRecord9 offsetItem, out bool succeeded);
            /// <summary>
            /// Rows the queries read. PrimarySource and SecondarySource reassign it on every
            /// access.
            /// </summary>
            public IEnumerable<ItemType> Source = null;
            /// <summary>
            /// Parameter used for key filters when there is no condition filter. Keeping the same
            /// instance lets cached key filters match it.
            /// </summary>
            protected ParameterExpression parameterExpr = null;
            protected FilterExpression appliedCondition = null;
            protected FilterExpression lastCondition = null;
            /// <summary>
            /// Filter built by ApplyCondition, including the scope part. GetItems and CountRows use
            /// the expression form for IQueryable sources and the compiled delegate otherwise.
            /// </summary>
            protected Expression<Func<ItemType, bool>> compiledFilterExpr = null;
            protected Func<ItemType, bool> compiledFilter = null;
            /// <summary>
            /// Text the condition produced in ToExpression; Title exposes it.
            /// </summary>
            public string ParameterName = "";

            public QuerySource() {
            }

            public bool IsWritable {
                get {
                    // Only query and List sources count as writable; an EntitySet or any other
                    // sequence does not.
                    return Source is IQueryable<ItemType> || Source is List<ItemType>;
                }
            }

            public override FilterExpression CreateRootCondition() {
                return new SecurityAssocFilter();
            }

            /// <summary>
            /// Builds the filter that selects rows relative to the offset record, from
            /// ParseCondition applied to the text GetKeyValues returns for that record and key
            /// names. With no offset it reports success and no filter, so the first page is not
            /// narrowed by key.
            /// </summary>
            protected virtual void BuildKeyFilter(FileRecord9 offsetItem, string[] Keys, ParameterExpression parameter, out Expression<Func<ItemType, bool>> filterExpr, out Func<ItemType, bool> filter, out bool succeeded) {
                succeeded = true;
                filterExpr = null;
                filter = null;
                if (offsetItem == null) {
                    return;
                }
                string keyValues = GetKeyValues(offsetItem, Keys, out succeeded);
                if (!succeeded) {
                    return;
                }
                // Cache key example: an offset whose __661386167 is 42, with key values k, gives
                // 42_(k). Each entry holds the expression, the compiled delegate and the
                // parameter, at positions 0, 1 and 2.
                string cacheKey = offsetItem.__661386167 + "_(" + keyValues + ")";
                ArrayList cached = null;
                // A cached filter is reused only when it was built for the same
                // ParameterExpression instance, because callers join its body with other bodies on
                // that parameter. Otherwise it is rebuilt and the entry overwritten.
                if (!keyCache.TryGetValue(cacheKey, out cached) || (cached[2] as ParameterExpression) != parameter) {
                    FilterExpression root = CreateRootCondition();
                    FilterExpression condition = ParseCondition(root, keyValues);
                    // A filter is built only when ParseCondition hands back the root condition
                    // itself. Any other result leaves both outputs null and caches nothing.
                    if (condition != null && ReferenceEquals(root, condition)) {
                        // The offset record is embedded as a constant, so each cached filter
                        // belongs to that one record.
                        ConstantExpression constant = Expression.Constant(offsetItem);
                        string text;
                        Expression body = condition.ToExpression(parameter, constant, false, out text);
                        filterExpr = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                        filter = filterExpr.Compile();
                        if (cached == null) {
                            cached = new ArrayList();
                            cached.Add(filterExpr);
                            cached.Add(filter);
                            cached.Add(parameter);
                            keyCache.Add(cacheKey, cached);
                        } else {
                            cached[0] = filterExpr;
                            cached[1] = filter;
                            cached[2] = parameter;
                        }
                    }
                } else {
                    filterExpr = cached[0] as Expression<Func<ItemType, bool>>;
                    filter = cached[1] as Func<ItemType, bool>;
                }
            }

            /// <summary>
            /// Maps a column name to a member path on the row, prefixed by _2049591891. and this
            /// source's Path. Example: with an empty Path, AssocID gives _2049591891.__661386167.
            /// An unknown name fails with an empty string.
            /// </summary>
            public override string GetMemberPath(RecordBase item, string Name, ref int depth, ref bool isMember, out bool hasValue, out bool succeeded) {
                hasValue = true;
                succeeded = true;
                // The record is resolved along Path before the switch, even for names that do not
                // need it.
                ItemType resolved = ResolveItem(item, false);
                switch (Name) {
                    case "AssocID":
                        isMember = true;
                        return "_2049591891." + Path + "__661386167";
                    case "AccessID":
                        isMember = true;
                        return "_2049591891." + Path + "_1903819935";
                    case "GroupID":
                        isMember = true;
                        return "_2049591891." + Path + "_865653210";
                    case "Available":
                        isMember = true;
                        return "_2049591891." + Path + "__1970626025";
                    case "AccessData":
                        isMember = true;
                        // A null value yields the literal text null with hasValue false, instead
                        // of a member path.
                        if (resolved._644122018 == null) {
                            hasValue = false;
                            return "null";
                        }
                        return "_2049591891." + Path + "_644122018";
                    case "EncodingType":
                        isMember = true;
                        if (resolved._1499394777 == null) {
                            hasValue = false;
                            return "null";
                        }
                        return "_2049591891." + Path + "_1499394777";
                }
                succeeded = false;
                return "";
            }

            public override string GetMemberPath(RecordBase item, FileNode descriptor, ref int depth, ref bool isMember, out bool hasValue, out bool succeeded) {
                // Same mapping, always with the prefix.
                return GetMemberPath(item, descriptor, true, ref depth, ref isMember, out hasValue, out succeeded);
            }

            /// <summary>
            /// Prefix decides whether the _2049591891. head is added. Example: from an empty Path,
            /// AssocID gives _2049591891.__661386167 with Prefix, and __661386167 without it.
            /// </summary>
            public override string GetMemberPath(RecordBase item, FileNode descriptor, bool Prefix, ref int depth, ref bool isMember, out bool hasValue, out bool succeeded) {
                hasValue = true;
                succeeded = true;
                bool last;
                // When the column's source is group-only, the record is resolved only through the
                // last Path segment.
                if (descriptor.ColumnSource != null) {
                    last = descriptor.ColumnSource.IsGroupOnly;
                } else {
                    last = false;
                }
                ItemType resolved = ResolveItem(item, last);
                string path;
                string result;
                switch (descriptor.Name) {
                    case "AssocID":
                        isMember = true;
                        if (Prefix) {
                            return string.Concat("_2049591891.", Path, "__661386167");
                        }
                        return string.Concat(Path, "__661386167");
                    case "AccessID":
                        isMember = true;
                        if (Prefix) {
                            return string.Concat("_2049591891.", Path, "_1903819935");
                        }
                        return string.Concat(Path, "_1903819935");
                    case "GroupID":
                        isMember = true;
                        if (Prefix) {
                            return string.Concat("_2049591891.", Path, "_865653210");
                        }
                        return string.Concat(Path, "_865653210");
                    case "Available":
                        isMember = true;
                        if (Prefix) {
                            return string.Concat("_2049591891.", Path, "__1970626025");
                        }
                        return string.Concat(Path, "__1970626025");
                    case "AccessData":
                        isMember = true;
                        if (resolved._644122018 == null) {
                            hasValue = false;
                            return "null";
                        }
                        if (Prefix) {
                            return string.Concat("_2049591891.", Path, "_644122018");
                        }
                        return string.Concat(Path, "_644122018");
                    case "EncodingType":
                        isMember = true;
                        if (resolved._1499394777 == null) {
                            hasValue = false;
                            return "null";
                        }
                        if (Prefix) {
                            return string.Concat("_2049591891.", Path, "_1499394777");
                        }
                        return string.Concat(Path, "_1499394777");
                    case "AccessSecurityRef":
                        // Reference columns recurse: the linked query's Path is extended by the
                        // reference member and a dot, and it is asked for its path without the
                        // prefix. The head is added here only when a value exists. Example: from
                        // an empty Path, AccessSecurityRef to AssocID gives
                        // _2049591891.__491320665.__661386167.
                        if (descriptor.LinkedNode == null) {
                            succeeded = false;
                            return null;
                        }
                        depth = depth + 1;
                        // The linked query's Path is overwritten on each call, so it always
                        // reflects the latest caller.
                        descriptor.LinkedNode.Query.Path = string.Concat(Path, "__491320665.");
                        if (FileSystemSyncView.IsInitialized) {
                            if (Prefix) {
                                path = descriptor.LinkedNode.Query.GetMemberPath(resolved, descriptor.LinkedNode, false, ref depth, ref isMember, out hasValue, out succeeded);
                                if (hasValue) {
                                    result = string.Concat("_2049591891.", path);
                                } else {
                                    result = path;
                                }
                            } else {
                                result = descriptor.LinkedNode.Query.GetMemberPath(resolved, descriptor.LinkedNode, false, ref depth, ref isMember, out hasValue, out succeeded);
                            }
                        } else {
                            if (Prefix) {
                                path = descriptor.LinkedNode.Query.GetMemberPath(resolved, descriptor.LinkedNode, false, ref depth, ref isMember, out hasValue, out succeeded);
                                if (hasValue) {
                                    result = string.Concat("_2049591891.", path);
                                } else {
                                    result = path;
                                }
                            } else {
                                result = descriptor.LinkedNode.Query.GetMemberPath(resolved, descriptor.LinkedNode, false, ref depth, ref isMember, out hasValue, out succeeded);
                            }
                        }
                        // A failed inner lookup gives null, not the empty string used for unknown
                        // names.
                        if (!succeeded) {
                            return null;
                        }
                        return result;
                    case "SecurityDomainRef":
                        if (descriptor.LinkedNode == null) {
                            succeeded = false;
                            return null;
                        }
                        depth = depth + 1;
                        descriptor.LinkedNode.Query.Path = string.Concat(Path, "_508104391.");
                        if (FileSystemSyncView.IsInitialized) {
                            if (Prefix) {
                                path = descriptor.LinkedNode.Query.GetMemberPath(resolved, descriptor.LinkedNode, false, ref depth, ref isMember, out hasValue, out succeeded);
                                if (hasValue) {
                                    result = string.Concat("_2049591891.", path);
                                } else {
                                    result = path;
                                }
                            } else {
                                result = descriptor.LinkedNode.Query.GetMemberPath(resolved, descriptor.LinkedNode, false, ref depth, ref isMember, out hasValue, out succeeded);
                            }
                        } else {
                            if (Prefix) {
                                path = descriptor.LinkedNode.Query.GetMemberPath(resolved, descriptor.LinkedNode, false, ref depth, ref isMember, out hasValue, out succeeded);
                                if (hasValue) {
                                    result = string.Concat("_2049591891.", path);
                                } else {
                                    result = path;
                                }
                            } else {
                                result = descriptor.LinkedNode.Query.GetMemberPath(resolved, descriptor.LinkedNode, false, ref depth, ref isMember, out hasValue, out succeeded);
                            }
                        }
                        if (!succeeded) {
                            return null;
                        }
                        return result;
                }
                succeeded = false;
                return "";
            }

            protected ItemType ResolveItem(RecordBase item, bool last) {
                // Follows the dotted Path by reflection from the given record. A blank Path
                // returns the item unchanged, and a final value of another type becomes null.
                if (Path.Trim() == "") {
                    return item as ItemType;
                }
                // Example: Path a.b. is trimmed to a.b. With last false the result is item.a.b;
                // with last true it is item.b, read from the item itself.
                string[] parts = Path.TrimEnd(new char[] { '.' }).Split(new char[] { '.' });
                object current = item;
                PropertyInfo property;
                if (last) {
                    property = current.GetType().GetProperty(parts[parts.Length - 1]);
                    current = property.GetValue(current, null);
                } else {
                    for (int index = 0; index < parts.Length; index++) {
                        property = current.GetType().GetProperty(parts[index]);
                        current = property.GetValue(current, null);
                    }
                }
                return current as ItemType;
            }

            public void ApplyCondition(FilterExpression condition) {
                ApplyCondition(condition, false);
            }

            /// <summary>
            /// Builds and caches the combined filter for a condition. A cache hit restores the
            /// expression, ParameterName and delegate, and force rebuilds the entry and replaces
            /// it.
            /// </summary>
            public void ApplyCondition(FilterExpression condition, bool force) {
                appliedCondition = condition;
                ArrayList cached;
                // A null condition is cached under the shared emptyCondition key, because
                // Dictionary keys cannot be null.
                FilterExpression key = condition != null ? condition : emptyCondition;
                if (force || !conditionCache.TryGetValue(key, out cached)) {
                    cached = new ArrayList();
                    Expression<Func<ItemType, bool>> filterExpr;
                    ParameterExpression parameter;
                    UnaryExpression notHidden;
                    BinaryExpression scope;
                    if (condition != null) {
                        // The condition is built on the scope filter's parameter when one exists,
                        // so both bodies can be joined in one lambda.
                        parameter = scopeFilterExpr == null ? Expression.Parameter(typeof(ItemType), "d") : scopeFilterExpr.Parameters[0];
                        Expression body = condition.ToExpression(parameter, out ParameterName);
                        filterExpr = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                    } else {
                        filterExpr = null;
                    }
                    if (scopeFilterExpr == null) {
                        compiledFilterExpr = filterExpr;
                        compiledFilter = compiledFilterExpr == null ? null : compiledFilterExpr.Compile();
                    } else if (filterExpr != null) {
                        parameter = scopeFilterExpr.Parameters[0];
                        notHidden = Expression.Not(Expression.PropertyOrField(parameter, "__1267499714"));
                        scope = Expression.OrElse(notHidden, scopeFilterExpr.Body);
                        compiledFilterExpr = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(scope, filterExpr.Body), parameter);
                        compiledFilter = compiledFilterExpr.Compile();
                    } else {
                        // No condition: only the scope part is applied.
                        parameter = scopeFilterExpr.Parameters[0];
                        notHidden = Expression.Not(Expression.PropertyOrField(parameter, "__1267499714"));
                        scope = Expression.OrElse(notHidden, scopeFilterExpr.Body);
                        compiledFilterExpr = Expression.Lambda<Func<ItemType, bool>>(scope, parameter);
                        compiledFilter = compiledFilterExpr.Compile();
                    }
                    cached.Add(compiledFilterExpr);
                    cached.Add(ParameterName);
                    cached.Add(compiledFilter);
                    // Without force the key is known to be absent here, so Add succeeds. With
                    // force, an existing entry is replaced.
                    if (!force || !conditionCache.ContainsKey(key)) {
                        conditionCache.Add(key, cached);
                    } else {
                        conditionCache[key] = cached;
                    }
                } else {
                    compiledFilterExpr = cached[0] as Expression<Func<ItemType, bool>>;
                    ParameterName = cached[1] as string;
                    compiledFilter = cached[2] as Func<ItemType, bool>;
                }
                // Records the condition most recently applied.
                lastCondition = condition;
            }

            /// <summary>
            /// Narrows the static scope filter for ItemType and returns the condition's text. A
            /// null condition removes the scope filter and returns an empty string.
            /// </summary>
            public static string BuildScopeKey(FilterExpression condition) {
                if (condition == null) {
                    if (conditionCache != null) {
                        conditionCache.Clear();
                    }
                    scopeFilterExpr = null;
                    scopeFilter = null;
                    return "";
                }
                // Every call clears the condition cache, because cached filters embed the previous
                // scope.
                if (conditionCache != null) {
                    conditionCache.Clear();
                }
                string text;
                ParameterExpression parameter;
                Expression body;
                if (scopeFilterExpr == null) {
                    parameter = Expression.Parameter(typeof(ItemType), "d");
                    body = condition.ToExpression(parameter, true, out text);
                    scopeFilterExpr = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                    scopeFilter = scopeFilterExpr.Compile();
                } else {
                    parameter = scopeFilterExpr.Parameters[0];
                    body = condition.ToExpression(parameter, true, out text);
                    // The new body is joined to the existing one with AndAlso on the same
                    // parameter, so successive calls only narrow the scope.
                    scopeFilterExpr = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(scopeFilterExpr.Body, body), parameter);
                    scopeFilter = scopeFilterExpr.Compile();
                }
                return text;
            }

            public void RemoveCachedCondition(FilterExpression key) {
                conditionCache.Remove(key);
            }

            /// <summary>
            /// Counts rows under compiledFilterExpr. IQueryable sources use the expression so the
            /// query provider can evaluate it, and other sources use the compiled delegate. Any
            /// exception is shown in a message box and counted as 0 rows.
            /// </summary>
            public int CountRows() {
                int count;
                try {
                    if (compiledFilterExpr == null) {
                        if (Source is IQueryable<ItemType>) {
                            count = Source.AsQueryable().Select(d => d).Count();
                        } else {
                            count = Source.Select(d => d).Count();
                        }
                    } else {
                        if (Source is IQueryable<ItemType>) {
                            count = Source.AsQueryable().Select(d => d).Where(compiledFilterExpr).Count();
                        } else {
                            count = Source.Select(d => d).Where(compiledFilter).Count();
                        }
                    }
                } catch (Exception ex) {
                    MessageBox.Show(ex.Message);
                    count = 0;
                }
                return count;
            }

            public void InsertOnSubmit(ItemType item) {
                // A LINQ to SQL Table queues the insert until its context submits, while a List
                // changes at once. Any other writable query is left as it is.
                if (IsWritable) {
                    if (Source is Table<ItemType>) {
                        (Source as Table<ItemType>).InsertOnSubmit(item);
                    } else if (Source is List<ItemType>) {
                        (Source as List<ItemType>).Add(item);
                    }
                }
            }

            public void DeleteOnSubmit12(ItemType item) {
                // Same dispatch as InsertOnSubmit, using DeleteOnSubmit for tables and Remove for
                // lists.
                if (IsWritable) {
                    if (Source is Table<ItemType>) {
                        (Source as Table<ItemType>).DeleteOnSubmit(item);
                    } else if (Source is List<ItemType>) {
                        (Source as List<ItemType>).Remove(item);
                    }
                }
            }

            public void AddToEntitySet(ItemType item) {
                if (Source is EntitySet<ItemType>) {
                    EntitySet<ItemType> set = Source as EntitySet<ItemType>;
                    // Only an EntitySet that has already loaded or been assigned values is
                    // changed.
                    if (set.HasLoadedOrAssignedValues) {
                        set.Add(item);
                    }
                }
            }

            public void RemoveFromEntitySet(ItemType item) {
                if (Source is EntitySet<ItemType>) {
                    EntitySet<ItemType> set = Source as EntitySet<ItemType>;
                    if (set.HasLoadedOrAssignedValues) {
                        set.Remove(item);
                    }
                }
            }

            /// <summary>
            /// Finds the row whose __661386167 equals key, ignoring rows with _52993035 set. In
            /// EntryRecord mode the data context's EntryIndex dictionary answers directly.
            /// Otherwise Source is searched with SingleOrDefault, which throws when more than one
            /// row matches.
            /// </summary>
            public override FileRecord9 FindEntity(string key) {
                ItemType found = default(ItemType);
                EntryRecord record;
                if (scopeFilterExpr == null) {
                    if (FileSystemSyncView.IsInitialized) {
                        if (FileSystemVShellDataContext.Current.EntryIndex.TryGetValue(key, out record) && !record._52993035) {
                            return record;
                        }
                    } else {
                        found = Source.Where(d => d.__661386167 == key && !d._52993035).SingleOrDefault();
                    }
                } else {
                    // With a scope filter, query sources add the scope expression to the search,
                    // and an EntryRecord found through the index must also pass scopeFilter.
                    if (Source is IQueryable<ItemType>) {
                        found = Source.AsQueryable().Where(d => d.__661386167 == key && !d._52993035).Where(scopeFilterExpr).SingleOrDefault();
                    } else {
                        if (FileSystemSyncView.IsInitialized) {
                            if (FileSystemVShellDataContext.Current.EntryIndex.TryGetValue(key, out record) && !((RecordBase)record)._52993035 && scopeFilter((object)record as ItemType)) {
                                return record;
                            }
                        } else {
                            found = Source.Where(d => d.__661386167 == key && !d._52993035).SingleOrDefault();
                        }
                    }
                }
                return found;
            }

            /// <summary>
            /// Non-null key under which the null condition is cached.
            /// </summary>
            private static FilterExpression emptyCondition = new SecurityAssocFilter();

            /// <summary>
            /// Filters per condition for ItemType; BuildScopeKey empties it.
            /// </summary>
            protected static Dictionary<FilterExpression, ArrayList> conditionCache = new Dictionary<FilterExpression, ArrayList>();

            /// <summary>
            /// Offset filters keyed by record and key values.
            /// </summary>
            protected static Dictionary<string, ArrayList> keyCache = new Dictionary<string, ArrayList>();

            /// <summary>
            /// Scope filter accumulated by BuildScopeKey. ApplyCondition folds it into every
            /// condition filter, and FindEntity applies it.
            /// </summary>
            protected static Expression<Func<ItemType, bool>> scopeFilterExpr = null;

            protected static Func<ItemType, bool> scopeFilter = null;
        }

        /// <summary>
        /// Pages rows ordered by __661386167. GetItems orders in QueryContext's direction, applies
        /// the linked node's sort chain, adds sort clauses for the selected columns, and then adds
        /// the offset filter and the condition filter. Any failing step returns null with succeeded
        /// false. BuildNodes gives this source an empty name list, so the column step is skipped.
        /// </summary>
        public class PlainKeySource<ItemType> : QuerySource<ItemType> where ItemType : FileRecord9 {
            protected string[] selectedNames = null;
            public PlainKeySource(string[] names) {
                selectedNames = names;
            }
            public override IQueryCopy Clone() {
                return new PlainKeySource<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
            }
            public override IEnumerable<ItemType> GetItems(FileRecord9 offsetItem, out bool succeeded) {
                IEnumerable<ItemType> items;
                succeeded = true;
                if (QueryContext.IsAscending) {
                    // IQueryable sources keep the ordering as an expression the provider can
                    // translate; other sources sort in memory.
                    if (Source is IQueryable<ItemType>) {
                        items = Source.AsQueryable().OrderBy(d => d.__661386167);
                    } else {
                        items = Source.OrderBy(d => d.__661386167);
                    }
                } else {
                    if (Source is IQueryable<ItemType>) {
                        items = Source.AsQueryable().OrderByDescending(d => d.__661386167);
                    } else {
                        items = Source.OrderByDescending(d => d.__661386167);
                    }
                }
                // The context's linked node adds its chain of further orderings through ApplyNext.
                if (QueryContext.LinkedNode != null) {
                    QueryContext.LinkedNode.ItemAppender.ApplyNext<ItemType>(ref items, out succeeded);
                    if (!succeeded) {
                        return null;
                    }
                }
                if (selectedNames != null && selectedNames.Length > 0) {
                    IEnumerable<FileNode> columns = QueryContext.Columns.Where(d => selectedNames.Contains(d.Name));
                    FileNode[] children = QueryContext.Children;
                    AppendResult result;
                    foreach (FileNode column in columns) {
                        // Group-only columns, and columns whose name matches one of the context's
                        // children, get no extra ordering here.
                        if (column.IsGroupOnly || (column.ColumnSource != null && column.ColumnSource.IsGroupOnly)) {
                            continue;
                        }
                        bool found = false;
                        foreach (FileNode child in children) {
                            if (child.Name == column.Name) {
                                found = true;
                                break;
                            }
                        }
                        if (!found) {
                            column.ItemAppender.Append<ItemType>(ref items, QueryContext.IsAscending, out result, out succeeded);
                            if (!succeeded) {
                                return null;
                            }
                        }
                    }
                }
                Expression<Func<ItemType, bool>> filterExpr = null;
                Func<ItemType, bool> keyFilter = null;
                Func<ItemType, bool> filter = null;
                ParameterExpression parameter;
                // The key filter is built on the condition filter's parameter when one exists, so
                // the two bodies can be joined with AndAlso into one lambda.
                if (compiledFilterExpr != null) {
                    parameter = compiledFilterExpr.Parameters[0];
                } else {
                    if (parameterExpr == null) {
                        parameterExpr = Expression.Parameter(typeof(ItemType), "d");
                    }
                    parameter = parameterExpr;
                }
                BuildKeyFilter(offsetItem, selectedNames, parameter, out filterExpr, out keyFilter, out succeeded);
                if (!succeeded) {
                    return null;
                }
                // With both filters, the expression joins the two bodies and the delegate calls
                // both. With only the condition filter, it is used as it is. With only the key
                // filter, that filter passes through unchanged.
                if (compiledFilterExpr != null) {
                    if (filterExpr != null) {
                        filterExpr = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filterExpr.Body, compiledFilterExpr.Body), parameter);
                        filter = d => keyFilter(d) && compiledFilter(d);
                    } else {
                        filterExpr = compiledFilterExpr;
                        keyFilter = compiledFilter;
                    }
                }
                // IQueryable results get the expression and others the delegate. filter is set
                // only when both filters exist; otherwise keyFilter holds whichever one exists.
                if (filterExpr != null) {
                    if (items is IQueryable<ItemType>) {
                        items = items.AsQueryable().Where(filterExpr);
                    } else {
                        items = items.Where(filter != null ? filter : keyFilter);
                    }
                }
                return items;
            }
        }

        /// <summary>
        /// Same pipeline as PlainKeySource, ordered by __1970626025 instead.
        /// </summary>
        public class AvailableSource<ItemType> : QuerySource<ItemType> where ItemType : FileRecord9 {
            protected string[] selectedNames = null;
            public AvailableSource(string[] names) {
                selectedNames = names;
            }
            public override IQueryCopy Clone() {
                return new AvailableSource<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
            }
            public override IEnumerable<ItemType> GetItems(FileRecord9 offsetItem, out bool succeeded) {
                IEnumerable<ItemType> items;
                succeeded = true;
                if (QueryContext.IsAscending) {
                    if (Source is IQueryable<ItemType>) {
                        items = Source.AsQueryable().OrderBy(d => d.__1970626025);
                    } else {
                        items = Source.OrderBy(d => d.__1970626025);
                    }
                } else {
                    if (Source is IQueryable<ItemType>) {
                        items = Source.AsQueryable().OrderByDescending(d => d.__1970626025);
                    } else {
                        items = Source.OrderByDescending(d => d.__1970626025);
                    }
                }
                if (QueryContext.LinkedNode != null) {
                    QueryContext.LinkedNode.ItemAppender.ApplyNext<ItemType>(ref items, out succeeded);
                    if (!succeeded) {
                        return null;
                    }
                }
                if (selectedNames != null && selectedNames.Length > 0) {
                    IEnumerable<FileNode> columns = QueryContext.Columns.Where(d => selectedNames.Contains(d.Name));
                    FileNode[] children = QueryContext.Children;
                    AppendResult result;
                    foreach (FileNode column in columns) {
                        if (column.IsGroupOnly || (column.ColumnSource != null && column.ColumnSource.IsGroupOnly)) {
                            continue;
                        }
                        bool found = false;
                        foreach (FileNode child in children) {
                            if (child.Name == column.Name) {
                                found = true;
                                break;
                            }
                        }
                        if (!found) {
                            column.ItemAppender.Append<ItemType>(ref items, QueryContext.IsAscending, out result, out succeeded);
                            if (!succeeded) {
                                return null;
                            }
                        }
                    }
                }
                Expression<Func<ItemType, bool>> filterExpr = null;
                Func<ItemType, bool> keyFilter = null;
                Func<ItemType, bool> filter = null;
                ParameterExpression parameter;
                if (compiledFilterExpr != null) {
                    parameter = compiledFilterExpr.Parameters[0];
                } else {
                    if (parameterExpr == null) {
                        parameterExpr = Expression.Parameter(typeof(ItemType), "d");
                    }
                    parameter = parameterExpr;
                }
                BuildKeyFilter(offsetItem, selectedNames, parameter, out filterExpr, out keyFilter, out succeeded);
                if (!succeeded) {
                    return null;
                }
                if (compiledFilterExpr != null) {
                    if (filterExpr != null) {
                        filterExpr = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filterExpr.Body, compiledFilterExpr.Body), parameter);
                        filter = d => keyFilter(d) && compiledFilter(d);
                    } else {
                        filterExpr = compiledFilterExpr;
                        keyFilter = compiledFilter;
                    }
                }
                if (filterExpr != null) {
                    if (items is IQueryable<ItemType>) {
                        items = items.AsQueryable().Where(filterExpr);
                    } else {
                        items = items.Where(filter != null ? filter : keyFilter);
                    }
                }
                return items;
            }
        }

        /// <summary>
        /// Same pipeline as PlainKeySource, ordered by _1499394777 instead.
        /// </summary>
        public class EncodingSource<ItemType> : QuerySource<ItemType> where ItemType : FileRecord9 {
            protected string[] selectedNames = null;
            public EncodingSource(string[] names) {
                selectedNames = names;
            }
            public override IQueryCopy Clone() {
                return new EncodingSource<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
            }
            public override IEnumerable<ItemType> GetItems(FileRecord9 offsetItem, out bool succeeded) {
                IEnumerable<ItemType> items;
                succeeded = true;
                if (QueryContext.IsAscending) {
                    if (Source is IQueryable<ItemType>) {
                        items = Source.AsQueryable().OrderBy(d => d._1499394777);
                    } else {
                        items = Source.OrderBy(d => d._1499394777);
                    }
                } else {
                    if (Source is IQueryable<ItemType>) {
                        items = Source.AsQueryable().OrderByDescending(d => d._1499394777);
                    } else {
                        items = Source.OrderByDescending(d => d._1499394777);
                    }
                }
                if (QueryContext.LinkedNode != null) {
                    QueryContext.LinkedNode.ItemAppender.ApplyNext<ItemType>(ref items, out succeeded);
                    if (!succeeded) {
                        return null;
                    }
                }
                if (selectedNames != null && selectedNames.Length > 0) {
                    IEnumerable<FileNode> columns = QueryContext.Columns.Where(d => selectedNames.Contains(d.Name));
                    FileNode[] children = QueryContext.Children;
                    AppendResult result;
                    foreach (FileNode column in columns) {
                        if (column.IsGroupOnly || (column.ColumnSource != null && column.ColumnSource.IsGroupOnly)) {
                            continue;
                        }
                        bool found = false;
                        foreach (FileNode child in children) {
                            if (child.Name == column.Name) {
                                found = true;
                                break;
                            }
                        }
                        if (!found) {
                            column.ItemAppender.Append<ItemType>(ref items, QueryContext.IsAscending, out result, out succeeded);
                            if (!succeeded) {
                                return null;
                            }
                        }
                    }
                }
                Expression<Func<ItemType, bool>> filterExpr = null;
                Func<ItemType, bool> keyFilter = null;
                Func<ItemType, bool> filter = null;
                ParameterExpression parameter;
                if (compiledFilterExpr != null) {
                    parameter = compiledFilterExpr.Parameters[0];
                } else {
                    if (parameterExpr == null) {
                        parameterExpr = Expression.Parameter(typeof(ItemType), "d");
                    }
                    parameter = parameterExpr;
                }
                BuildKeyFilter(offsetItem, selectedNames, parameter, out filterExpr, out keyFilter, out succeeded);
                if (!succeeded) {
                    return null;
                }
                if (compiledFilterExpr != null) {
                    if (filterExpr != null) {
                        filterExpr = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filterExpr.Body, compiledFilterExpr.Body), parameter);
                        filter = d => keyFilter(d) && compiledFilter(d);
                    } else {
                        filterExpr = compiledFilterExpr;
                        keyFilter = compiledFilter;
                    }
                }
                if (filterExpr != null) {
                    if (items is IQueryable<ItemType>) {
                        items = items.AsQueryable().Where(filterExpr);
                    } else {
                        items = items.Where(filter != null ? filter : keyFilter);
                    }
                }
                return items;
            }
        }

        /// <summary>
        /// Pages rows through the context's own sort column rather than a fixed ordering. Both
        /// direction branches start from an identity Select. The ordering comes from
        /// QueryContext.ItemAppender, then from the linked chain that appender reports, then from
        /// each node in selectedNames. The offset filter uses those nodes' names as its key names,
        /// and the condition filter is joined as in PlainKeySource.
        /// </summary>
        public class ColumnProjection<ItemType> : QuerySource<ItemType> where ItemType : FileRecord9 {
            public override string KindName {
                get {
                    return "__1004685357";
                }
            }
            public override string SourceKindName {
                get {
                    return "_1278687533";
                }
            }
            protected FileNode[] selectedNames = null;
            public ColumnProjection(FileNode[] names) {
                selectedNames = names;
            }
            public override IQueryCopy Clone() {
                return new ColumnProjection<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
            }
            public override IEnumerable<ItemType> GetItems(FileRecord9 offsetItem, out bool succeeded) {
                IEnumerable<ItemType> items;
                AppendResult result;
                Expression<Func<ItemType, bool>> filterExpr;
                Func<ItemType, bool> keyFilter;
                Func<ItemType, bool> filter;
                ParameterExpression parameter;
                List<string> names;
                succeeded = true;
                if (QueryContext.IsAscending) {
                    if (Source is IQueryable<ItemType>) {
                        items = Source.AsQueryable().Select(d => d);
                    } else {
                        items = Source.Select(d => d);
                    }
                } else {
                    if (Source is IQueryable<ItemType>) {
                        items = Source.AsQueryable().Select(d => d);
                    } else {
                        items = Source.Select(d => d);
                    }
                }
                // The context's appender supplies the first ordering and reports through result
                // where any linked chain continues.
                QueryContext.ItemAppender.Append<ItemType>(ref items, QueryContext.IsAscending, out result, out succeeded);
                if (!succeeded) {
                    return null;
                }
                if (result != null && result.LinkedNode != null) {
                    result.LinkedNode.ApplyNext<ItemType>(ref items, out succeeded);
                    if (!succeeded) {
                        return null;
                    }
                }
                if (selectedNames != null && selectedNames.Length > 0) {
                    foreach (FileNode node in selectedNames) {
                        node.ItemAppender.Append<ItemType>(ref items, QueryContext.IsAscending, out result, out succeeded);
                        if (!succeeded) {
                            return null;
                        }
                    }
                }
                filterExpr = null;
                keyFilter = null;
                filter = null;
                if (compiledFilterExpr != null) {
                    parameter = compiledFilterExpr.Parameters[0];
                } else {
                    if (parameterExpr == null) {
                        parameterExpr = Expression.Parameter(typeof(ItemType), "d");
                    }
                    parameter = parameterExpr;
                }
                // Key names for the offset filter are taken from the key nodes; a null array gives
                // an empty list.
                names = new List<string>();
                if (selectedNames != null)
                foreach (FileNode node in selectedNames) {
                    names.Add(node.Name);
                }
                BuildKeyFilter(offsetItem, names.ToArray(), parameter, out filterExpr, out keyFilter, out succeeded);
                if (!succeeded) {
                    return null;
                }
                if (compiledFilterExpr != null) {
                    if (filterExpr != null) {
                        filterExpr = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filterExpr.Body, compiledFilterExpr.Body), parameter);
                        filter = d => keyFilter(d) && compiledFilter(d);
                    } else {
                        filterExpr = compiledFilterExpr;
                        keyFilter = compiledFilter;
                    }
                }
                if (filterExpr != null) {
                    if (items is IQueryable<ItemType>) {
                        items = items.AsQueryable().Where(filterExpr);
                    } else {
                        items = items.Where(filter != null ? filter : keyFilter);
                    }
                }
                return items;
            }
        }

        /// <summary>
        /// Same pipeline as ColumnProjection; only KindName differs.
        /// </summary>
        public class KeyProjection<ItemType> : QuerySource<ItemType> where ItemType : FileRecord9 {
            public override string KindName {
                get {
                    return "_644174304";
                }
            }
            public override string SourceKindName {
                get {
                    return "_1278687533";
                }
            }
            protected FileNode[] selectedNames = null;
            public KeyProjection(FileNode[] names) {
                selectedNames = names;
            }
            public override IQueryCopy Clone() {
                return new KeyProjection<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
            }
            public override IEnumerable<ItemType> GetItems(FileRecord9 offsetItem, out bool succeeded) {
                IEnumerable<ItemType> items;
                AppendResult result;
                Expression<Func<ItemType, bool>> filterExpr;
                Func<ItemType, bool> keyFilter;
                Func<ItemType, bool> filter;
                ParameterExpression parameter;
                List<string> names;
                succeeded = true;
                if (QueryContext.IsAscending) {
                    if (Source is IQueryable<ItemType>) {
                        items = Source.AsQueryable().Select(d => d);
                    } else {
                        items = Source.Select(d => d);
                    }
                } else {
                    if (Source is IQueryable<ItemType>) {
                        items = Source.AsQueryable().Select(d => d);
                    } else {
                        items = Source.Select(d => d);
                    }
                }
                QueryContext.ItemAppender.Append<ItemType>(ref items, QueryContext.IsAscending, out result, out succeeded);
                if (!succeeded) {
                    return null;
                }
                if (result != null && result.LinkedNode != null) {
                    result.LinkedNode.ApplyNext<ItemType>(ref items, out succeeded);
                    if (!succeeded) {
                        return null;
                    }
                }
                if (selectedNames != null && selectedNames.Length > 0) {
                    foreach (FileNode node in selectedNames) {
                        node.ItemAppender.Append<ItemType>(ref items, QueryContext.IsAscending, out result, out succeeded);
                        if (!succeeded) {
                            return null;
                        }
                    }
                }
                filterExpr = null;
                keyFilter = null;
                filter = null;
                if (compiledFilterExpr != null) {
                    parameter = compiledFilterExpr.Parameters[0];
                } else {
                    if (parameterExpr == null) {
                        parameterExpr = Expression.Parameter(typeof(ItemType), "d");
                    }
                    parameter = parameterExpr;
                }
                names = new List<string>();
                if (selectedNames != null)
                foreach (FileNode node in selectedNames) {
                    names.Add(node.Name);
                }
                BuildKeyFilter(offsetItem, names.ToArray(), parameter, out filterExpr, out keyFilter, out succeeded);
                if (!succeeded) {
                    return null;
                }
                if (compiledFilterExpr != null) {
                    if (filterExpr != null) {
                        filterExpr = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filterExpr.Body, compiledFilterExpr.Body), parameter);
                        filter = d => keyFilter(d) && compiledFilter(d);
                    } else {
                        filterExpr = compiledFilterExpr;
                        keyFilter = compiledFilter;
                    }
                }
                if (filterExpr != null) {
                    if (items is IQueryable<ItemType>) {
                        items = items.AsQueryable().Where(filterExpr);
                    } else {
                        items = items.Where(filter != null ? filter : keyFilter);
                    }
                }
                return items;
            }
        }

        /// <summary>
        /// Adds an ordering by the string member __661386167. The key selector is built on the
        /// parameter held in SortContext, and reads through CachedMemberSource when a reference
        /// sort has set one.
        /// </summary>
        public class AssocIdSort<ItemType> : AppendResult {
            public AssocIdSort() {
            }
            public AssocIdSort(bool isFileAttribute, bool isSet, bool isNegated) {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }
            public AssocIdSort(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }
            public override AppendResult CreateNew() {
                return new AssocIdSort<ItemType>();
            }
            public override string Name {
                get {
                    return "AssocID";
                }
            }
            public override string Property {
                get {
                    return "__661386167";
                }
            }
            /// <summary>
            /// Always null, and assignments are ignored, so this sort ends any chain.
            /// </summary>
            public override AppendResult Next {
                get {
                    return null;
                }
                set {
                }
            }
            /// <summary>
            /// Applies this ordering in the default direction, then the chain hanging off
            /// result.LinkedNode. Here result is always this instance.
            /// </summary>
            public override void ApplyNext<TElement>(ref IEnumerable<TElement> Enum, out bool succeeded) {
                AppendResult result;
                this.Append<TElement>(ref Enum, out result, out succeeded);
                if (result.LinkedNode != null && succeeded) {
                    result.LinkedNode.ApplyNext<TElement>(ref Enum, out succeeded);
                }
            }
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool succeeded) {
                this.Append<TElement>(ref Enum, default(bool?), out result, out succeeded);
            }
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded) {
                succeeded = true;
                result = this;
                // A null ascending falls back to DefaultAscending.
                bool ascend = ascending.HasValue ? ascending.Value : DefaultAscending;
                Expression<Func<TElement, string>> keySelector;
                ParameterExpression parameter;
                if (SortContext.CachedParameter == null) {
                    parameter = Expression.Parameter(typeof(ItemType), "d");
                } else {
                    parameter = SortContext.CachedParameter;
                }
                Func<TElement, string> selector;
                if (SortContext.CachedMemberSource == null) {
                    // The lambda's parameter has type ItemType, so the cast yields a selector only
                    // when TElement is ItemType and the member is a string.
                    keySelector = Expression.Lambda(Expression.PropertyOrField(parameter, "__661386167"), parameter) as Expression<Func<TElement, string>>;
                } else {
                    keySelector = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "__661386167"), parameter) as Expression<Func<TElement, string>>;
                }
                // The compiled delegate is used only by the in-memory branches.
                selector = keySelector.Compile();
                // A query can implement IOrderedQueryable without being sorted. ThenBy is used
                // only when the expression's type shows an ordering call on top; otherwise OrderBy
                // starts a fresh sort. Example: after AvailableSource's OrderBy, this adds ThenBy
                // on __661386167.
                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)) {
                    if (ascend) {
                        Enum = Queryable.ThenBy(Enum as IOrderedQueryable<TElement>, keySelector);
                    } else {
                        Enum = Queryable.ThenByDescending(Enum as IOrderedQueryable<TElement>, keySelector);
                    }
                } else if (Enum is IQueryable<TElement>) {
                    if (ascend) {
                        Enum = Queryable.OrderBy(Enum as IQueryable<TElement>, keySelector);
                    } else {
                        Enum = Queryable.OrderByDescending(Enum as IQueryable<TElement>, keySelector);
                    }
                } else if (Enum is IOrderedEnumerable<TElement>) {
                    if (ascend) {
                        Enum = Enumerable.ThenBy(Enum as IOrderedEnumerable<TElement>, selector);
                    } else {
                        Enum = Enumerable.ThenByDescending(Enum as IOrderedEnumerable<TElement>, selector);
                    }
                } else {
                    if (ascend) {
                        Enum = Enumerable.OrderBy(Enum, selector);
                    } else {
                        Enum = Enumerable.OrderByDescending(Enum, selector);
                    }
                }
            }
            /// <summary>
            /// Entry point used by reference sorts. The key is read from memberSource, which
            /// already steps through the reference, and the parameter is remembered in SortContext.
            /// </summary>
            public override void Append<TElement>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded) {
                succeeded = true;
                result = this;
                bool ascend = ascending.HasValue ? ascending.Value : DefaultAscending;
                SortContext.CachedParameter = parameter;
                Expression<Func<TElement, string>> keySelector = Expression.Lambda(Expression.PropertyOrField(memberSource, "__661386167"), parameter) as Expression<Func<TElement, string>>;
                Func<TElement, string> selector = keySelector.Compile();
                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)) {
                    if (ascend) {
                        Enum = Queryable.ThenBy(Enum as IOrderedQueryable<TElement>, keySelector);
                    } else {
                        Enum = Queryable.ThenByDescending(Enum as IOrderedQueryable<TElement>, keySelector);
                    }
                } else if (Enum is IQueryable<TElement>) {
                    if (ascend) {
                        Enum = Queryable.OrderBy(Enum as IQueryable<TElement>, keySelector);
                    } else {
                        Enum = Queryable.OrderByDescending(Enum as IQueryable<TElement>, keySelector);
                    }
                } else if (Enum is IOrderedEnumerable<TElement>) {
                    if (ascend) {
                        Enum = Enumerable.ThenBy(Enum as IOrderedEnumerable<TElement>, selector);
                    } else {
                        Enum = Enumerable.ThenByDescending(Enum as IOrderedEnumerable<TElement>, selector);
                    }
                } else {
                    if (ascend) {
                        Enum = Enumerable.OrderBy(Enum, selector);
                    } else {
                        Enum = Enumerable.OrderByDescending(Enum, selector);
                    }
                }
            }
            /// <summary>
            /// Lists the other sorts this column can be combined with: Available and EncodingType,
            /// plus the two reference sorts in EntryRecord mode.
            /// </summary>
            protected override void InitializeItems() {
                List<AppendResult> items = new List<AppendResult>(new AppendResult[] {
                    new AvailableSort<ItemType>(false, false, true, false),
                    new EncodingTypeSort<ItemType>(true, false, false, false)
                });
                if (FileSystemSyncView.IsInitialized) {
                    items.AddRange(new AppendResult[] {
                        new AccessSecurityRefSort<ItemType>(false, false, false),
                        new SecurityDomainRefSort<ItemType>(false, false, false)
                    });
                }
                // Unless default sorting is disabled on this sort, each listed sort gets it
                // enabled, and the first group marker among ColumnSource's columns is appended.
                if (!DisableDefaultSort) {
                    foreach (AppendResult item in items) {
                        item.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null) {
                        foreach (AppendResult column in ColumnSource.Columns) {
                            if (column is GroupMarker) {
                                items.Add(column);
                                break;
                            }
                        }
                    }
                }
                Items = items.ToArray();
            }
        }

        /// <summary>
        /// Same as AssocIdSort, ordering by the bool member __1970626025.
        /// </summary>
        public class AvailableSort<ItemType> : AppendResult {
            public AvailableSort() {
            }
            public AvailableSort(bool isFileAttribute, bool isSet, bool isNegated) {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }
            public AvailableSort(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }
            public override AppendResult CreateNew() {
                return new AvailableSort<ItemType>();
            }
            public override string Name {
                get {
                    return "Available";
                }
            }
            public override string Property {
                get {
                    return "__1970626025";
                }
            }
            public override AppendResult Next {
                get {
                    return null;
                }
                set {
                }
            }
            public override void ApplyNext<TElement>(ref IEnumerable<TElement> Enum, out bool succeeded) {
                AppendResult result;
                this.Append<TElement>(ref Enum, out result, out succeeded);
                if (result.LinkedNode != null && succeeded) {
                    result.LinkedNode.ApplyNext<TElement>(ref Enum, out succeeded);
                }
            }
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool succeeded) {
                this.Append<TElement>(ref Enum, default(bool?), out result, out succeeded);
            }
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded) {
                succeeded = true;
                result = this;
                bool ascend = ascending.HasValue ? ascending.Value : DefaultAscending;
                Expression<Func<TElement, bool>> keySelector;
                ParameterExpression parameter;
                if (SortContext.CachedParameter == null) {
                    parameter = Expression.Parameter(typeof(ItemType), "d");
                } else {
                    parameter = SortContext.CachedParameter;
                }
                Func<TElement, bool> selector;
                if (SortContext.CachedMemberSource == null) {
                    keySelector = Expression.Lambda(Expression.PropertyOrField(parameter, "__1970626025"), parameter) as Expression<Func<TElement, bool>>;
                } else {
                    keySelector = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "__1970626025"), parameter) as Expression<Func<TElement, bool>>;
                }
                selector = keySelector.Compile();
                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)) {
                    if (ascend) {
                        Enum = Queryable.ThenBy(Enum as IOrderedQueryable<TElement>, keySelector);
                    } else {
                        Enum = Queryable.ThenByDescending(Enum as IOrderedQueryable<TElement>, keySelector);
                    }
                } else if (Enum is IQueryable<TElement>) {
                    if (ascend) {
                        Enum = Queryable.OrderBy(Enum as IQueryable<TElement>, keySelector);
                    } else {
                        Enum = Queryable.OrderByDescending(Enum as IQueryable<TElement>, keySelector);
                    }
                } else if (Enum is IOrderedEnumerable<TElement>) {
                    if (ascend) {
                        Enum = Enumerable.ThenBy(Enum as IOrderedEnumerable<TElement>, selector);
                    } else {
                        Enum = Enumerable.ThenByDescending(Enum as IOrderedEnumerable<TElement>, selector);
                    }
                } else {
                    if (ascend) {
                        Enum = Enumerable.OrderBy(Enum, selector);
                    } else {
                        Enum = Enumerable.OrderByDescending(Enum, selector);
                    }
                }
            }
            public override void Append<TElement>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded) {
                succeeded = true;
                result = this;
                bool ascend = ascending.HasValue ? ascending.Value : DefaultAscending;
                SortContext.CachedParameter = parameter;
                Expression<Func<TElement, bool>> keySelector = Expression.Lambda(Expression.PropertyOrField(memberSource, "__1970626025"), parameter) as Expression<Func<TElement, bool>>;
                Func<TElement, bool> selector = keySelector.Compile();
                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)) {
                    if (ascend) {
                        Enum = Queryable.ThenBy(Enum as IOrderedQueryable<TElement>, keySelector);
                    } else {
                        Enum = Queryable.ThenByDescending(Enum as IOrderedQueryable<TElement>, keySelector);
                    }
                } else if (Enum is IQueryable<TElement>) {
                    if (ascend) {
                        Enum = Queryable.OrderBy(Enum as IQueryable<TElement>, keySelector);
                    } else {
                        Enum = Queryable.OrderByDescending(Enum as IQueryable<TElement>, keySelector);
                    }
                } else if (Enum is IOrderedEnumerable<TElement>) {
                    if (ascend) {
                        Enum = Enumerable.ThenBy(Enum as IOrderedEnumerable<TElement>, selector);
                    } else {
                        Enum = Enumerable.ThenByDescending(Enum as IOrderedEnumerable<TElement>, selector);
                    }
                } else {
                    if (ascend) {
                        Enum = Enumerable.OrderBy(Enum, selector);
                    } else {
                        Enum = Enumerable.OrderByDescending(Enum, selector);
                    }
                }
            }
            protected override void InitializeItems() {
                List<AppendResult> items = new List<AppendResult>(new AppendResult[] {
                    new AssocIdSort<ItemType>(false, false, false, false),
                    new EncodingTypeSort<ItemType>(true, false, false, false)
                });
                if (FileSystemSyncView.IsInitialized) {
                    items.AddRange(new AppendResult[] {
                        new AccessSecurityRefSort<ItemType>(false, false, false),
                        new SecurityDomainRefSort<ItemType>(false, false, false)
                    });
                }
                if (!DisableDefaultSort) {
                    foreach (AppendResult item in items) {
                        item.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null) {
                        foreach (AppendResult column in ColumnSource.Columns) {
                            if (column is GroupMarker) {
                                items.Add(column);
                                break;
                            }
                        }
                    }
                }
                Items = items.ToArray();
            }
        }

        /// <summary>
        /// Same as AssocIdSort, ordering by the string member _1499394777.
        /// </summary>
        public class EncodingTypeSort<ItemType> : AppendResult {
            public EncodingTypeSort() {
            }
            public EncodingTypeSort(bool isFileAttribute, bool isSet, bool isNegated) {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }
            public EncodingTypeSort(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }
            public override AppendResult CreateNew() {
                return new EncodingTypeSort<ItemType>();
            }
            public override string Name {
                get {
                    return "EncodingType";
                }
            }
            public override string Property {
                get {
                    return "_1499394777";
                }
            }
            public override AppendResult Next {
                get {
                    return null;
                }
                set {
                }
            }
            public override void ApplyNext<TElement>(ref IEnumerable<TElement> Enum, out bool succeeded) {
                AppendResult result;
                this.Append<TElement>(ref Enum, out result, out succeeded);
                if (result.LinkedNode != null && succeeded) {
                    result.LinkedNode.ApplyNext<TElement>(ref Enum, out succeeded);
                }
            }
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool succeeded) {
                this.Append<TElement>(ref Enum, default(bool?), out result, out succeeded);
            }
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded) {
                succeeded = true;
                result = this;
                bool ascend = ascending.HasValue ? ascending.Value : DefaultAscending;
                Expression<Func<TElement, string>> keySelector;
                ParameterExpression parameter;
                if (SortContext.CachedParameter == null) {
                    parameter = Expression.Parameter(typeof(ItemType), "d");
                } else {
                    parameter = SortContext.CachedParameter;
                }
                Func<TElement, string> selector;
                if (SortContext.CachedMemberSource == null) {
                    keySelector = Expression.Lambda(Expression.PropertyOrField(parameter, "_1499394777"), parameter) as Expression<Func<TElement, string>>;
                } else {
                    keySelector = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "_1499394777"), parameter) as Expression<Func<TElement, string>>;
                }
                selector = keySelector.Compile();
                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)) {
                    if (ascend) {
                        Enum = Queryable.ThenBy(Enum as IOrderedQueryable<TElement>, keySelector);
                    } else {
                        Enum = Queryable.ThenByDescending(Enum as IOrderedQueryable<TElement>, keySelector);
                    }
                } else if (Enum is IQueryable<TElement>) {
                    if (ascend) {
                        Enum = Queryable.OrderBy(Enum as IQueryable<TElement>, keySelector);
                    } else {
                        Enum = Queryable.OrderByDescending(Enum as IQueryable<TElement>, keySelector);
                    }
                } else if (Enum is IOrderedEnumerable<TElement>) {
                    if (ascend) {
                        Enum = Enumerable.ThenBy(Enum as IOrderedEnumerable<TElement>, selector);
                    } else {
                        Enum = Enumerable.ThenByDescending(Enum as IOrderedEnumerable<TElement>, selector);
                    }
                } else {
                    if (ascend) {
                        Enum = Enumerable.OrderBy(Enum, selector);
                    } else {
                        Enum = Enumerable.OrderByDescending(Enum, selector);
                    }
                }
            }
            public override void Append<TElement>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded) {
                succeeded = true;
                result = this;
                bool ascend = ascending.HasValue ? ascending.Value : DefaultAscending;
                SortContext.CachedParameter = parameter;
                Expression<Func<TElement, string>> keySelector = Expression.Lambda(Expression.PropertyOrField(memberSource, "_1499394777"), parameter) as Expression<Func<TElement, string>>;
                Func<TElement, string> selector = keySelector.Compile();
                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)) {
                    if (ascend) {
                        Enum = Queryable.ThenBy(Enum as IOrderedQueryable<TElement>, keySelector);
                    } else {
                        Enum = Queryable.ThenByDescending(Enum as IOrderedQueryable<TElement>, keySelector);
                    }
                } else if (Enum is IQueryable<TElement>) {
                    if (ascend) {
                        Enum = Queryable.OrderBy(Enum as IQueryable<TElement>, keySelector);
                    } else {
                        Enum = Queryable.OrderByDescending(Enum as IQueryable<TElement>, keySelector);
                    }
                } else if (Enum is IOrderedEnumerable<TElement>) {
                    if (ascend) {
                        Enum = Enumerable.ThenBy(Enum as IOrderedEnumerable<TElement>, selector);
                    } else {
                        Enum = Enumerable.ThenByDescending(Enum as IOrderedEnumerable<TElement>, selector);
                    }
                } else {
                    if (ascend) {
                        Enum = Enumerable.OrderBy(Enum, selector);
                    } else {
                        Enum = Enumerable.OrderByDescending(Enum, selector);
                    }
                }
            }
            protected override void InitializeItems() {
                List<AppendResult> items = new List<AppendResult>(new AppendResult[] {
                    new AssocIdSort<ItemType>(false, false, false, false),
                    new AvailableSort<ItemType>(false, false, true, false)
                });
                if (FileSystemSyncView.IsInitialized) {
                    items.AddRange(new AppendResult[] {
                        new AccessSecurityRefSort<ItemType>(false, false, false),
                        new SecurityDomainRefSort<ItemType>(false, false, false)
                    });
                }
                if (!DisableDefaultSort) {
                    foreach (AppendResult item in items) {
                        item.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null) {
                        foreach (AppendResult column in ColumnSource.Columns) {
                            if (column is GroupMarker) {
                                items.Add(column);
                                break;
                            }
                        }
                    }
                }
                Items = items.ToArray();
            }
        }

        /// <summary>
        /// Sorts by a column of the record referenced through __491320665. It adds no ordering
        /// itself; it hands Next a member expression that steps through the reference, so Next
        /// reads its key from the referenced record. Without Next the sequence is left unchanged
        /// and the result is null. Example: with Next set to AssocIdSort, the key becomes
        /// d.__491320665.__661386167.
        /// </summary>
        public class AccessSecurityRefSort<ItemType> : AppendResult {
            private AppendResult next = null;
            protected AccessSecurityViewModel viewModel = null;
            public AccessSecurityRefSort() {
                IsGroupOnly = true;
                DisableDefaultSort = false;
            }
            public AccessSecurityRefSort(bool isFileAttribute, bool isSet, bool isNegated) {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsGroupOnly = true;
                IsNegated = isNegated;
                DisableDefaultSort = false;
            }
            public override AppendResult CreateNew() {
                return new AccessSecurityRefSort<ItemType>();
            }
            /// <summary>
            /// The copy shares this view model instance rather than building its own.
            /// </summary>
            public override AppendResult Clone() {
                AppendResult copy = base.Clone();
                (copy as AccessSecurityRefSort<ItemType>).viewModel = viewModel;
                return copy;
            }
            public override string Name {
                get {
                    return "AccessSecurityRef";
                }
            }
            public override string Property {
                get {
                    return "__491320665";
                }
            }
            public override AppendResult Next {
                get {
                    return next;
                }
                set {
                    next = value;
                }
            }
            public override void ApplyNext<TElement>(ref IEnumerable<TElement> Enum, out bool succeeded) {
                AppendResult result;
                this.Append<TElement>(ref Enum, out result, out succeeded);
                // result is null when no Next is set, hence the extra check.
                if (result != null && result.LinkedNode != null && succeeded) {
                    result.LinkedNode.ApplyNext<TElement>(ref Enum, out succeeded);
                }
            }
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool succeeded) {
                this.Append<TElement>(ref Enum, default(bool?), out result, out succeeded);
            }
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded) {
                succeeded = true;
                result = null;
                if (Next != null) {
                    Expression member;
                    ParameterExpression parameter;
                    if (SortContext.CachedParameter == null) {
                        parameter = Expression.Parameter(typeof(ItemType), "d");
                    } else {
                        parameter = SortContext.CachedParameter;
                    }
                    // When reached from an outer reference sort, CachedMemberSource already points
                    // into that reference, so this step is added on top of it and the paths nest.
                    if (SortContext.CachedMemberSource == null) {
                        member = Expression.PropertyOrField(parameter, "__491320665");
                    } else {
                        member = Expression.PropertyOrField(SortContext.CachedMemberSource, "__491320665");
                    }
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = member;
                    Next.Append<TElement>(parameter, member, ref Enum, ascending, out result, out succeeded);
                }
            }
            /// <summary>
            /// Variant called by an outer reference sort. The given member source is extended by
            /// __491320665 and passed on together with the parameter.
            /// </summary>
            public override void Append<TElement>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded) {
                succeeded = true;
                result = null;
                if (Next != null) {
                    SortContext.CachedParameter = parameter;
                    SortContext.CachedMemberSource = memberSource;
                    memberSource = Expression.PropertyOrField(memberSource, "__491320665");
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = memberSource;
                    Next.Append<TElement>(parameter, memberSource, ref Enum, ascending, out result, out succeeded);
                }
            }
            /// <summary>
            /// The combinable sorts are the appenders of the columns an AccessSecurityViewModel
            /// builds, each with default sorting enabled.
            /// </summary>
            protected override void InitializeItems() {
                viewModel = new AccessSecurityViewModel();
                viewModel.BuildColumns(true);
                List<AppendResult> items = new List<AppendResult>();
                foreach (FileNode node in viewModel.OrderedNodes) {
                    items.Add(node.ItemAppender);
                    node.ItemAppender.DisableDefaultSort = false;
                }
                Items = items.ToArray();
            }
        }

        /// <summary>
        /// Same as AccessSecurityRefSort, but it steps through _508104391 and takes its combinable
        /// sorts from a ColumnCatalog.
        /// </summary>
        public class SecurityDomainRefSort<ItemType> : AppendResult {
            private AppendResult next = null;
            protected ColumnCatalog catalog = null;
            public SecurityDomainRefSort() {
                IsGroupOnly = true;
                DisableDefaultSort = false;
            }
            public SecurityDomainRefSort(bool isFileAttribute, bool isSet, bool isNegated) {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsGroupOnly = true;
                IsNegated = isNegated;
                DisableDefaultSort = false;
            }
            public override AppendResult CreateNew() {
                return new SecurityDomainRefSort<ItemType>();
            }
            public override AppendResult Clone() {
                AppendResult copy = base.Clone();
                (copy as SecurityDomainRefSort<ItemType>).catalog = catalog;
                return copy;
            }
            public override string Name {
                get {
                    return "SecurityDomainRef";
                }
            }
            public override string Property {
                get {
                    return "_508104391";
                }
            }
            public override AppendResult Next {
                get {
                    return next;
                }
                set {
                    next = value;
                }
            }
            public override void ApplyNext<TElement>(ref IEnumerable<TElement> Enum, out bool succeeded) {
                AppendResult result;
                this.Append<TElement>(ref Enum, out result, out succeeded);
                if (result != null && result.LinkedNode != null && succeeded) {
                    result.LinkedNode.ApplyNext<TElement>(ref Enum, out succeeded);
                }
            }
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool succeeded) {
                this.Append<TElement>(ref Enum, default(bool?), out result, out succeeded);
            }
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded) {
                succeeded = true;
                result = null;
                if (Next != null) {
                    Expression member;
                    ParameterExpression parameter;
                    if (SortContext.CachedParameter == null) {
                        parameter = Expression.Parameter(typeof(ItemType), "d");
                    } else {
                        parameter = SortContext.CachedParameter;
                    }
                    if (SortContext.CachedMemberSource == null) {
                        member = Expression.PropertyOrField(parameter, "_508104391");
                    } else {
                        member = Expression.PropertyOrField(SortContext.CachedMemberSource, "_508104391");
                    }
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = member;
                    Next.Append<TElement>(parameter, member, ref Enum, ascending, out result, out succeeded);
                }
            }
            public override void Append<TElement>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded) {
                succeeded = true;
                result = null;
                if (Next != null) {
                    SortContext.CachedParameter = parameter;
                    SortContext.CachedMemberSource = memberSource;
                    memberSource = Expression.PropertyOrField(memberSource, "_508104391");
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = memberSource;
                    Next.Append<TElement>(parameter, memberSource, ref Enum, ascending, out result, out succeeded);
                }
            }
            protected override void InitializeItems() {
                catalog = new ColumnCatalog();
                catalog.BuildColumns(true);
                List<AppendResult> items = new List<AppendResult>();
                foreach (FileNode node in catalog.OrderedNodes) {
                    items.Add(node.ItemAppender);
                    node.ItemAppender.DisableDefaultSort = false;
                }
                Items = items.ToArray();
            }
        }

        /// <summary>
        /// Group marker that passes the ordering on to Next while resetting CachedMemberSource to
        /// null, so Next reads its key from the row itself rather than from a referenced record.
        /// Without Next the sequence is left unchanged.
        /// </summary>
        public class CurrentTableSort<ItemType> : GroupMarker {
            public override string KindName {
                get {
                    return "_1278687533";
                }
            }
            private AppendResult next = null;
            public CurrentTableSort() {
                IsGroupOnly = true;
            }
            public override string Name {
                get {
                    return "CurrentTable";
                }
            }
            public override string Property {
                get {
                    return "__1879299157";
                }
            }
            public override AppendResult Next {
                get {
                    return next;
                }
                set {
                    next = value;
                }
            }
            public override AppendResult CreateNew() {
                return new CurrentTableSort<ItemType>();
            }
            public override void ApplyNext<TElement>(ref IEnumerable<TElement> Enum, out bool succeeded) {
                AppendResult result;
                this.Append<TElement>(ref Enum, out result, out succeeded);
                if (result != null && result.LinkedNode != null && succeeded) {
                    result.LinkedNode.ApplyNext<TElement>(ref Enum, out succeeded);
                }
            }
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool succeeded) {
                this.Append<TElement>(ref Enum, default(bool?), out result, out succeeded);
            }
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded) {
                succeeded = true;
                result = null;
                if (Next != null) {
                    Next.SortContext.CachedParameter = SortContext.CachedParameter;
                    Next.SortContext.CachedMemberSource = null;
                    Next.Append<TElement>(ref Enum, ascending, out result, out succeeded);
                }
            }
            public override void Append<TElement>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded) {
                succeeded = true;
                result = null;
                if (Next != null) {
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = null;
                    // Even when called with a member source, the plain Append overload is used, so
                    // any reference path built so far is dropped.
                    Next.Append<TElement>(ref Enum, ascending, out result, out succeeded);
                }
            }
            protected override void InitializeItems() {
            }
        }

        /// <summary>
        /// Delegate types used with Dispatcher.Invoke when the matching methods are called off the
        /// dispatcher thread.
        /// </summary>
        private delegate SortableItemList16 CreatePageDelegate();

        private delegate int CountDelegate();

        public enum EncodingMode {
            Unknown = 0,
            None = 1,
            Compressed = 2,
            Encrypted = 3,
        }

        private delegate void InsertPagesDelegate(int offset, int count);

        private delegate void AddPageDelegate(SortableItemList16 page);
    }
}
