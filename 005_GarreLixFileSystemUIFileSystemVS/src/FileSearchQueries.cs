/*
 * Presents a filtered, paged view over either foreign records or file records, choosing between
 * them with FileSystemSyncView.IsInitialized each time it touches data. BuildItemList creates a
 * fixed set of column and filter nodes. ForeignSource and RecordSource pick the selected node's
 * filtered source, or the highest-Sequence node's, and rebind it to the supplied or shared
 * collection. Edits collect in each group's SortedItemsAlt, a pending list and a staged list.
 * SubmitChanges pushes inserts and deletes to the active source, while RevertChanges drops the
 * unsubmitted ones. LoadRecords and NotifyItemsChanged carry incoming changes to page hosts held
 * by weak reference, and setting Mode reloads with a new filter.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Threading;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;

    public partial class FileSearchQueries : DependencyObject, IPagedDocument {

        /// <summary>
        /// The main page groups. SubmitChanges, RevertChanges, PurgeDeletedItems, HasPendingChanges
        /// and GetAllItems all walk this collection, and the constructor creates it empty.
        /// </summary>
        private ObservableCollection<SortableItemList7> groups;
        /// <summary>
        /// Read only by CanRedo and CanUndo here, and left null by the constructor, so both report
        /// false until it is assigned.
        /// </summary>
        private ObservableCollection<SortableItemList7> secondaryGroups;
        private Action changeCallback;
        /// <summary>
        /// Static, so every instance shares the text that RootTitle keeps appending to.
        /// </summary>
        private static string combinedTitle;

        /// <summary>
        /// These three properties store into differently named fields: CurrentPageIndex uses
        /// minPageItems (default 10), PageIndex uses maxWindowSize (default 3) and PageStep uses
        /// fetchPageLimit (default 3).
        /// </summary>
        public int CurrentPageIndex { get => minPageItems; set => minPageItems = value; }
        public int PageIndex { get => maxWindowSize; set => maxWindowSize = value; }
        public int PageStep { get => fetchPageLimit; set => fetchPageLimit = value; }
        public string KeyPrefix { get => (string)GetValue(KeyPrefixProperty); set => SetValue(KeyPrefixProperty, value); }
        public string Name { get => (string)GetValue(NameProperty); set => SetValue(NameProperty, value); }
        public string FilterText {
            get {
                // DependencyObject.GetValue must run on the object's dispatcher thread, so calls
                // from other threads are marshalled synchronously; the one-element array passes a
                // null argument, which the lambda ignores.
                DispatcherOperationCallback getter = new DispatcherOperationCallback(v => (string)GetValue(FilterTextProperty));
                if (!Dispatcher.CheckAccess())
                    return (string)Dispatcher.Invoke(getter, new object[1]);
                return (string)getter(null);
            }
            set => SetValue(FilterTextProperty, value);
        }
        /// <summary>
        /// Weak references let page hosts be collected without unregistering; NotifyItemsChanged
        /// skips dead entries.
        /// </summary>
        public List<WeakReference> Observers { get => observers; set { } }
        public int ItemCount { get => currentTotal; }
        public int PageCount {
            get {
                DispatcherOperationCallback getter = new DispatcherOperationCallback(v => (int)GetValue(PageCountProperty));
                if (!Dispatcher.CheckAccess())
                    return (int)Dispatcher.Invoke(getter, new object[1]);
                return (int)getter(null);
            }
            set {
                // The comparison goes through the getter, which may dispatch, so an unchanged
                // value raises no property change; maxPageTotal is updated either way.
                if (PageCount != value)
                    SetValue(PageCountProperty, value);
                maxPageTotal = value;
            }
        }
        public bool Ascending { get => (bool)GetValue(AscendingProperty); set { } }
        public ObservableCollection<SortableItemList7> Groups { get => groups; set => groups = value; }
        public ObservableCollection<SortableItemList7> SecondaryGroups { get => secondaryGroups; set => secondaryGroups = value; }
        public bool CanRedo {
            get {
                // False without both collections; false when the source is exhausted and fewer
                // groups are loaded than maxWindowSize (for example 2 groups against 3); otherwise
                // the first secondary group's PageCount decides.
                if (groups == null || groups.Count == 0 || secondaryGroups == null || secondaryGroups.Count == 0)
                    return false;
                if (sourceExhausted && groups.Count < maxWindowSize)
                    return false;
                return secondaryGroups[0].PageCount > 0;
            }
        }
        public bool CanUndo {
            get {
                // While the source is not exhausted any non-empty groups allow it; once exhausted,
                // the last secondary group's PageCount must differ from groups.Count - 1, so 4
                // groups with a last PageCount of 3 give false.
                return groups != null && groups.Count != 0 && secondaryGroups != null && (!sourceExhausted
                    || (secondaryGroups.Count != 0 && secondaryGroups[secondaryGroups.Count - 1].PageCount != groups.Count - 1));
            }
        }
        public IOrderedEnumerable<FileNode> SortedItems {
            get {
                // The node list is built lazily on first use without the optional language node,
                // and the result is re-sorted by Sequence, highest first, on every access.
                if (nodes == null)
                    BuildItemList(false);
                return nodes.OrderByDescending(d => d.Sequence);
            }
        }
        public FileNode CurrentItem { get => selectedNode; set => selectedNode = value; }
        /// <summary>
        /// Walks the selected node's children in order and turns them into one flat list of caption
        /// nodes, merging chains of data-item-only children into dotted names.
        /// </summary>
        public FileNode[] FlattenedNodes {
            get {
                if (selectedNode == null)
                    return new FileNode[0];
                List<FileNode> activeItemList = new List<FileNode>();
                List<FileNode> accumulatedItems = new List<FileNode>();
                FileNode activeItem = null;
                string pathPrefix = "";
                foreach (FileNode node in selectedNode.ChildNodes) {
                    // A group marker opens an empty caption, drops any unfinished captions
                    // collected since the last complete one, and resets the prefix.
                    if (node.DataObject is GroupMarker) {
                        activeItem = new FileNode();
                        activeItem.DisplayName = "";
                        foreach (FileNode accumulated in accumulatedItems)
                            activeItemList.Remove(accumulated);
                        accumulatedItems.Clear();
                        activeItemList.Add(activeItem);
                        pathPrefix = "";
                    } else if (!node.IsDataItemOnly && (node.Parent == null || !node.Parent.IsDataItemOnly)) {
                        // create a complete section
                        FileNode section = new FileNode();
                        // Without hasMore the caption is prefixed with the source path; with it,
                        // the dotted prefix collected from the preceding data-item-only nodes is
                        // used instead.
                        if (!hasMore) section.DisplayName = node.Source.Path + node.DisplayName;
                        else section.DisplayName = pathPrefix + node.DisplayName;
                        section.Ordinal = node.Ordinal;
                        activeItemList.Add(section);
                        activeItem = null;
                        accumulatedItems.Clear();
                    } else {
                        // add the current element to the current section element if existing or create a new section element
                        if (activeItem == null) {
                            // The first data-item-only child after a complete section starts a new
                            // caption and is tracked as unfinished, so a following group marker
                            // can remove it again.
                            activeItem = new FileNode();
                            activeItem.DisplayName = node.DisplayName;
                            activeItemList.Add(activeItem);
                            accumulatedItems.Add(activeItem);
                        } else if (node.DataObject.Parent is GroupMarker)
                            activeItem.DisplayName = node.DisplayName;
                        else
                            activeItem.DisplayName = activeItem.DisplayName + "." + node.DisplayName;
                        // Reaching a node that is not data-item-only completes the chain, so it is
                        // no longer removable; otherwise the name extends the prefix used by the
                        // next complete section.
                        activeItem.Ordinal = node.Ordinal;
                        if (!node.IsDataItemOnly)
                            accumulatedItems.Clear();
                        else
                            pathPrefix = pathPrefix + node.DisplayName + ".";
                    }
                }
                // Remove full path in column names except for the last sub element
                for (int i = 0; i < activeItemList.Count; i++) {
                    FileNode d = activeItemList[i];
                    var nameTokens = d.DisplayName.Split('.');
                    if (nameTokens.Length > 0) {
                        string captionResult = nameTokens[nameTokens.Length - 1];
                        // Tokens are wrapped around the last one from the inside out: for "a.b.c"
                        // the format first receives ("b", "c") and then ("a", that result). A name
                        // without dots stays unchanged because the inner loop runs zero times.
                        for (int j = 0; j < nameTokens.Length - 1; j++)
                            captionResult = string.Format(Resources.StringResources.MemberAccessFmt, nameTokens[nameTokens.Length - 2 - j], captionResult);
                        d.DisplayName = captionResult;
                    }
                    // Only the final caption in the list is flagged as ending with the data
                    // column.
                    if (i == activeItemList.Count - 1)
                        d.EndsWithDataColumn = true;
                }
                return activeItemList.ToArray();
            }
        }
        public int SelectedNodeLevel {
            get {
                if (selectedNode == null)
                    return 0;
                // Nothing selected counts as level 0.
                return selectedNode.PageCount;
            }
        }
        public FilteredSource<ForeignRecord> ForeignSource {
            get {
                // With no selection the first node from SortedItems, the one with the highest
                // Sequence, supplies the source. Each read also rebinds Source to FileEntryItems
                // when that is set, or to the shared ForeignRecords otherwise, so the getter has a
                // side effect.
                FilteredSource<ForeignRecord> dataSource = selectedNode != null
                    ? selectedNode.Source as FilteredSource<ForeignRecord> : SortedItems.First().Source as FilteredSource<ForeignRecord>;
                if (FileEntryItems != null)
                    dataSource.Source = FileEntryItems;
                else
                    dataSource.Source = FileSystemVShellDataContext.SettingContext.ForeignRecords;
                return dataSource;
            }
        }
        public FilteredSource<FileRecord28> RecordSource {
            get {
                // Same pattern as ForeignSource, rebinding to FileSystemItems or to the sync
                // view's FileRecords on every read.
                FilteredSource<FileRecord28> dataSource = selectedNode != null
                    ? selectedNode.Source as FilteredSource<FileRecord28> : SortedItems.First().Source as FilteredSource<FileRecord28>;
                if (FileSystemItems != null)
                    dataSource.Source = FileSystemItems;
                else
                    dataSource.Source = FileSystemSyncView.DataContext.FileRecords;
                return dataSource;
            }
        }
        private int minPageItems = 10;
        private int maxWindowSize = 3;
        private int fetchPageLimit = 3;
        private List<WeakReference> observers = new List<WeakReference>();
        private int currentTotal = 0;
        private int maxPageTotal = 0;
        /// <summary>
        /// Null until BuildItemList runs; SortedItems triggers the first build.
        /// </summary>
        private List<FileNode> nodes = null;
        private FileNode selectedNode = null;
        public VerifyHandler SelectionOwner = null;
        /// <summary>
        /// Created lazily as an empty array by Slots, so callers never receive null.
        /// </summary>
        private FilterCriterion[] slots = null;
        private IEnumerable<FileRecord28> primarySource = null;
        private IEnumerable<ForeignRecord> secondarySource = null;
        /// <summary>
        /// Holds items added while there is no current page. AddItems creates it on demand, and
        /// SubmitChanges discards it after queuing its inserts.
        /// </summary>
        private ObservableCollection<FileItem2> pendingItems = null;
        /// <summary>
        /// Holds items waiting for deletion. SubmitChanges deletes the submitted ones and
        /// RevertChanges unmarks them; both then drop the list.
        /// </summary>
        private ObservableCollection<FileItem2> stagedItems = null;
        public FilterExpression Filter = null;
        /// <summary>
        /// Selects between prefix naming and source-path naming in FlattenedNodes.
        /// </summary>
        private bool hasMore = false;
        private SortableItemList7 currentPage = null;
        /// <summary>
        /// Read by CanRedo and CanUndo to decide whether more groups can still come.
        /// </summary>
        private bool sourceExhausted = false;
        public FileSearchQueries() {
            KeyPrefix = "FileSys";
            Name = "FileCustomVideoHandler " + Resources.StringResources.Table;
            FilterText = "FileCustomVideoHandler";
            // The static Reset runs before the empty group collection is created, on every
            // construction.
            SortableItemList7.Reset();
            groups = new ObservableCollection<SortableItemList7>();
        }
        /// <summary>
        /// Replaces the node list on each call. For foreign records it adds five column nodes and
        /// two select nodes that each receive their own array copy of the FileID and ApplicationID
        /// nodes, plus an optional eighth node. For file records only the five column nodes are
        /// built, and includeLanguage has no effect.
        /// </summary>
        public void BuildItemList(bool includeLanguage = false) {
            nodes = new List<FileNode>();
            List<FileNode> cacheProviders = new List<FileNode>();
            FileNode node;
            if (FileSystemSyncView.IsInitialized) {
                node = new FileNode(new FileIdColumn<ForeignRecord>(new[] { "FileID" })
                    , new ApplicationFilter<ForeignRecord>(false, false, false), 0);
                nodes.Add(node);
                cacheProviders.Add(node);
                node = new FileNode(new ApplicationIdColumn<ForeignRecord>(new[] { "ApplicationID" })
                    , new ApplicationIdFilter<ForeignRecord>(false, false, false), 1);
                nodes.Add(node);
                cacheProviders.Add(node);
                node = new FileNode(new CompositeKeyColumn<ForeignRecord>(new[] { "ApplicationID", "FileID" })
                    , new AssocWeightSortRule<ForeignRecord>(true, true, false), 2);
                nodes.Add(node);
                node = new FileNode(new CompositeSortColumn<ForeignRecord>(new[] { "ApplicationID", "FileID" })
                    , new CmdLineParametersSortRule<ForeignRecord>(true, false, false), 3);
                nodes.Add(node);
                node = new FileNode(new CompositeGroupColumn<ForeignRecord>(new[] { "ApplicationID", "FileID" })
                    , new CompositeFilter<ForeignRecord>(true, true, false), 4, true);
                nodes.Add(node);
                nodes.Add(new FileNode(new NameFilteredSelect<ForeignRecord>(cacheProviders.ToArray())
                    , new ApplicationRefFilter<ForeignRecord>(false, false, false), 5));
                nodes.Add(new FileNode(new AltNameFilteredSelect<ForeignRecord>(cacheProviders.ToArray())
                    , new RowFilter<ForeignRecord>(false, false, false), 6));
                if (includeLanguage)
                    nodes.Add(new FileNode(new ArrayProvider(cacheProviders.ToArray()), new ActionFilter<ForeignRecord>(), 7));
            } else {
                node = new FileNode(new FileIdColumn<FileRecord28>(new[] { "FileID" })
                    , new ApplicationFilter<FileRecord28>(false, false, false), 0);
                nodes.Add(node);
                cacheProviders.Add(node);
                node = new FileNode(new ApplicationIdColumn<FileRecord28>(new[] { "ApplicationID" })
                    , new ApplicationIdFilter<FileRecord28>(false, false, false), 1);
                nodes.Add(node);
                cacheProviders.Add(node);
                node = new FileNode(new CompositeKeyColumn<FileRecord28>(new[] { "ApplicationID", "FileID" })
                    , new AssocWeightSortRule<FileRecord28>(true, true, false), 2);
                nodes.Add(node);
                node = new FileNode(new CompositeSortColumn<FileRecord28>(new[] { "ApplicationID", "FileID" })
                    , new CmdLineParametersSortRule<FileRecord28>(true, false, false), 3);
                nodes.Add(node);
                node = new FileNode(new CompositeGroupColumn<FileRecord28>(new[] { "ApplicationID", "FileID" })
                    , new CompositeFilter<FileRecord28>(true, true, false), 4, true);
                nodes.Add(node);
            }
        }
        public bool IsDirty { get { return false; } }
        public FilterCriterion[] Slots {
            get {
                if (slots == null)
                    slots = new FilterCriterion[0];
                return slots;
            }
        }
        public Action Changed { get => changeCallback; set => changeCallback = value; }
        /// <summary>
        /// Parses the search text into a filter expression and applies it
        /// </summary>
        private void ParseSearchText() {
            string lText = "";
            if (!string.IsNullOrWhiteSpace(lText)) {
                lText = lText.TrimEnd(" &".ToCharArray());
                DefaultFilterKey rootFilter = new DefaultFilterKey();
                FilterExpression currentFilter = rootFilter;
                List<QueryToken> tokenCollection = new List<QueryToken>();
                List<QueryToken> current = null;// current sequence
                QueryToken start = new RootToken();
                int index = 0;
                int offset = 0;
                QueryParser.SkipWhitespace(0, lText, null, true, ref offset);
                index += offset;
                QueryToken.Mode = QueryToken.ParseMode.Strict;
                int tokenEnd;
                bool failed = false;
                while (index < lText.Length && !failed && currentFilter != null) {
                    if (currentFilter.ParseToken(index, lText, start, out offset, out current, out tokenEnd)) {
                        tokenCollection.AddRange(current);
                        index = current[current.Count - 1].Offset + offset;
                        // set the next group
                        currentFilter = failed ? null : current[0].Successor;
                    } else {
                        failed = true;
                        rootFilter = null;
                    }
                }
                if (rootFilter != null && currentFilter == rootFilter && rootFilter.IsActive) {
                    if (Mode != null) {
                        if (!FileSystemSyncView.IsInitialized)
                            RecordSource.RemoveFilter(Mode);
                        else
                            ForeignSource.RemoveFilter(Mode);
                    }
                    Mode = rootFilter;
                }
            } else
                Mode = null;
            // The callback runs after the filter step whether or not Mode changed.
            if (Changed != null)
                Changed();
        }
        /// <summary>
        /// switches back to an empty filter
        /// </summary>
        public void Flush() {
            FilterCriterion.SuppressNotifications = true;
            FilterCriterion.SuppressNotifications = false;
            // Setting Mode to null reloads without a filter and clears Title through the Mode
            // setter, before Changed fires.
            Mode = null;
            if (Changed != null)
                Changed();
        }
        public void RefreshPending() {
        }
        public void FlushPending() {
        }
        public IEnumerable<FileRecord28> FileSystemItems { get => primarySource; set => primarySource = value; }
        public IEnumerable<ForeignRecord> FileEntryItems { get => secondarySource; set => secondarySource = value; }
        private void QueueInsert(FileItem2 item) {
            // Prepare runs on every call, but IsSubmitted guards the insert so an item reaches the
            // active source only once. Afterwards it switches to the compact mode.
            item.Prepare();
            if (!item.IsSubmitted) {
                if (!FileSystemSyncView.IsInitialized)
                    RecordSource.InsertOnSubmit(item.Record as FileRecord28);
                else
                    ForeignSource.InsertOnSubmit(item.Record as ForeignRecord);
                item.IsSubmitted = true;
                item.Mode = ContentMode.Compact;
            }
        }
        public void SubmitChanges(bool force) {
            // Nothing is written when the active source cannot write; the pending and staged lists
            // then stay untouched.
            if ((FileSystemSyncView.IsInitialized && !ForeignSource.CanWrite) || (!FileSystemSyncView.IsInitialized && !RecordSource.CanWrite))
                return;
            FileItem2 item;
            // Order matters: inserts from each group and then from the pending list go first, then
            // deletes for staged items. Staged items that were never submitted are simply dropped
            // with the list.
            foreach (SortableItemList7 group in groups) {
                if (group.SortedItemsAlt == null || group.SortedItemsAlt.Count == 0)
                    continue;
                foreach (FileItem2 entry in group.SortedItemsAlt) {
                    QueueInsert(entry);
                }
            }
            if (pendingItems != null) {
                foreach (FileItem2 entry in pendingItems) {
                    QueueInsert(entry);
                }
            }
            pendingItems = null;
            if (stagedItems != null) {
                foreach (FileItem2 staged in stagedItems) {
                    item = staged;
                    if (item.IsSubmitted) {
                        if (!FileSystemSyncView.IsInitialized)
                            RecordSource.DeleteItem(item.Record as FileRecord28);
                        else
                            ForeignSource.DeleteItem(item.Record as ForeignRecord);
                    }
                }
                stagedItems = null;
            }
            // Both flags are cleared only after all queuing is done, including when every list was
            // empty.
            FileSystemSyncView.ChangesSaved = true;
            FileItem2.PendingUpdate = false;
        }
        /// <summary>
        /// clears the item cache
        /// </summary>
        public void ClearRemoved() {
            // Empties the list but keeps the same collection instance.
            if (pendingItems != null)
                pendingItems.Clear();
        }
        /// <summary>
        /// clears the item cache and removes the submitted items from the groups
        /// </summary>
        public void PurgeDeletedItems() {
            if (pendingItems != null)
                pendingItems.Clear();
            FileItem2[] itemsToRemove;
            foreach (SortableItemList7 group in groups) {
                // The matches are copied with ToArray first because removing from a collection
                // while enumerating it throws. Only submitted, not yet removed items are taken out
                // of Items; SortedItemsAlt is left as it is.
                itemsToRemove = group.Items.Where(d => !d.IsRemoved && d.IsSubmitted).ToArray();
                foreach (FileItem2 item in itemsToRemove) {
                    item.IsRemoved = true;
                    group.Items.Remove(item);
                }
            }
        }
        public void RevertChanges(bool force) {
            if ((FileSystemSyncView.IsInitialized && !ForeignSource.CanWrite) || (!FileSystemSyncView.IsInitialized && !RecordSource.CanWrite))
                return;
            if (stagedItems != null) {
                // Staged items are unmarked and forgotten, so a later SubmitChanges deletes
                // nothing.
                foreach (FileItem2 item in stagedItems)
                    item.IsMarkedForDelete = false;
                stagedItems = null;
            }
            FileItem2[] itemsToRemove;
            if (pendingItems != null) {
                // Only unsubmitted items are discarded from the pending list and the group lists;
                // submitted ones stay. ToArray snapshots them so removal is safe during the loop.
                itemsToRemove = pendingItems.Where(d => !d.IsSubmitted).ToArray();
                foreach (FileItem2 item in itemsToRemove)
                    pendingItems.Remove(item);
            }
            foreach (SortableItemList7 group in groups) {
                if (group.SortedItemsAlt == null || group.SortedItemsAlt.Count == 0)
                    continue;
                itemsToRemove = group.SortedItemsAlt.Where(d => !d.IsSubmitted).ToArray();
                foreach (FileItem2 item in itemsToRemove)
                    group.SortedItemsAlt.Remove(item);
            }
            FileItem2.PendingUpdate = false;
        }
        public bool HasPendingChanges {
            get {
                // Counts pending items and any non-empty group list; staged deletions are not
                // considered.
                if (pendingItems != null && pendingItems.Count > 0)
                    return true;
                foreach (SortableItemList7 group in groups) {
                    if (group.SortedItemsAlt == null || group.SortedItemsAlt.Count == 0)
                        continue;
                    return true;
                }
                return false;
            }
        }
        public FileItem2[] GetAllItems() {
            List<FileItem2> aggr = new List<FileItem2>();
            FileItem2 row;
            foreach (SortableItemList7 group in groups) {
                if (group.SortedItemsAlt == null)
                    continue;
                foreach (FileItem2 e in group.SortedItemsAlt) {
                    row = e;
                    // Group items that also appear in the pending list are skipped here and added
                    // once in the second loop, so every item appears a single time.
                    if (pendingItems == null || !pendingItems.Contains(row))
                        aggr.Add(row);
                }
            }
            if (pendingItems != null) {
                foreach (FileItem2 f in pendingItems) {
                    row = f;
                    aggr.Add(row);
                }
            }
            return aggr.ToArray();
        }
        public void AddItems(FileItem2[] items) {
            FileItem2 existing;
            // New items go to the pending list when there is no current page, otherwise into
            // CurrentPage.Items, which is created if missing.
            if (CurrentPage == null) {
                Func<FileItem2, bool> matches = null;
                KeyMatchClosureA closure = new KeyMatchClosureA();
                foreach (FileItem2 entry in items) {
                    closure.Item = entry;
                    if (pendingItems == null)
                        pendingItems = new ObservableCollection<FileItem2>();
                    if (!closure.Item.IsRemoved) {
                        // One closure object is reused and its Item replaced on each iteration, so
                        // the delegate is bound once and always tests the current item.
                        if (matches == null)
                            matches = closure.Matches;
                        // An item is added only when no existing entry matches it, and it then
                        // gets the active source as owner.
                        if (pendingItems.Where(matches).Count() == 0) {
                            if (!FileSystemSyncView.IsInitialized)
                                closure.Item.Owner = RecordSource;
                            else
                                closure.Item.Owner = ForeignSource;
                            pendingItems.Add(closure.Item);
                        }
                    } else {
                        // Removed items are keyed as "ApplicationId:FileId", for example "7:42".
                        // The first one is stored in the lookup; a later one only copies its
                        // Entity into the stored item.
                        string key = closure.Item.ApplicationId.ToString() + ":" + closure.Item.FileId.ToString();
                        if (!itemLookup.TryGetValue(key, out existing))
                            itemLookup.Add(key, closure.Item);
                        else
                            existing.Entity = closure.Item.Entity;
                    }
                }
            } else {
                Func<FileItem2, bool> matches = null;
                KeyMatchClosureB closure = new KeyMatchClosureB();
                foreach (FileItem2 entry in items) {
                    closure.Item = entry;
                    if (CurrentPage.Items == null)
                        CurrentPage.Items = new ObservableCollection<FileItem2>();
                    if (!closure.Item.IsRemoved) {
                        if (matches == null)
                            matches = closure.Matches;
                        if (CurrentPage.Items.Where(matches).Count() == 0) {
                            if (!FileSystemSyncView.IsInitialized)
                                closure.Item.Owner = RecordSource;
                            else
                                closure.Item.Owner = ForeignSource;
                            CurrentPage.Items.Add(closure.Item);
                        }
                    } else {
                        string key = closure.Item.ApplicationId.ToString() + ":" + closure.Item.FileId.ToString();
                        if (!itemLookup.TryGetValue(key, out existing)) {
                            // In the page branch a removed item seen for the first time is also
                            // added to the page.
                            itemLookup.Add(key, closure.Item);
                            CurrentPage.Items.Add(closure.Item);
                        } else
                            existing.Entity = closure.Item.Entity;
                    }
                }
            }
        }
        /// <summary>
        /// Registers the changed items and informs the attached page hosts
        /// </summary>
        public void NotifyItemsChanged(FileItem2[] items) {
            AppEntry record;
            bool inserted, updated, deleted;
            PageHost host;
            foreach (FileItem2 item in items) {
                record = item.Entity;
                // The lookup is upserted by the entity's key, so the latest item for a key
                // replaces any earlier one.
                string key = record.ApplicationId.ToString() + ":" + record.FileId.ToString();
                if (itemLookup.ContainsKey(key))
                    itemLookup[key] = item;
                else
                    itemLookup.Add(key, item);
                if (!FileSystemSyncView.IsInitialized)
                    item.Owner = RecordSource;
                else
                    item.Owner = ForeignSource;
                RecordBase change = item.Record;
                inserted = change.ChangeType == ChangeKind.Inserted;
                updated = change.ChangeType == ChangeKind.Updated;
                deleted = change.ChangeType == ChangeKind.Deleted;
                // Only inserted, updated or deleted records reach the hosts, and dead or detached
                // hosts are skipped.
                if (inserted || updated || deleted) {
                    foreach (WeakReference wr in Observers) {
                        if (!wr.IsAlive || wr.Target == null)
                            continue;
                        host = wr.Target as PageHost;
                        if (host != null && host.IsAttached) {
                            // Inserts and updates go only to an attached current page, while
                            // deletes go straight to the host.
                            if (inserted || updated) {
                                if (host.CurrentPage != null && host.CurrentPage.IsAttached)
                                    host.CurrentPage.ApplyChange(item, inserted, updated);
                            } else
                                host.RemoveItem(item);
                        }
                    }
                }
            }
        }
        public bool HasStagedItems { get => stagedItems != null && stagedItems.Count > 0; }
        public void StageItem(FileItem2 Item) {
            // Only submitted items are marked for deletion. Unsubmitted ones are still staged, but
            // SubmitChanges skips them.
            if (Item.IsSubmitted)
                Item.IsMarkedForDelete = true;
            if (stagedItems == null)
                stagedItems = new ObservableCollection<FileItem2>();
            stagedItems.Add(Item);
        }
        /// <summary>
        /// Takes over the changed records on the dispatcher thread
        /// </summary>
        public void LoadRecords(RecordBase[] records) {
            if (!Dispatcher.CheckAccess()) {
                // Re-enters itself on the dispatcher synchronously and returns, so the body runs
                // once and only on the UI thread.
                Dispatcher.Invoke(new Action<RecordBase[]>(LoadRecords), new object[] { records });
                return;
            }
            List<FileItem2> rowCollection = new List<FileItem2>();
            ForeignRecord current;
            FileItem2 rowItem;
            foreach (RecordBase source in records) {
                // Every record is cast to ForeignRecord regardless of which source is active.
                current = (ForeignRecord)(object)source;
                // Inserted records get a new item. Other records must already be in the lookup;
                // one that is missing is skipped, and the other items are still notified.
                if (source.ChangeType == ChangeKind.Inserted)
                    rowItem = new FileItem2(current);
                else if (!itemLookup.TryGetValue(current.ApplicationId.ToString() + ":" + current.FileId.ToString(), out rowItem))
                    continue;
                // The static PendingUpdate flag stays set until SubmitChanges or RevertChanges
                // clears it.
                rowItem.IsUpdated = true;
                FileItem2.PendingUpdate = true;
                rowCollection.Add(rowItem);
            }
            NotifyItemsChanged(rowCollection.ToArray());
        }
        public string Title
        {
            // The title is stored as cacheKey on whichever source is active, and reading it
            // rebinds that source as a side effect.
            get => !FileSystemSyncView.IsInitialized ? RecordSource.cacheKey : ForeignSource.cacheKey;
            set
            {
                if (!FileSystemSyncView.IsInitialized)
                    RecordSource.cacheKey = value;
                else
                    ForeignSource.cacheKey = value;
            }
        }
        public FilterExpression Mode {
            get => Filter;
            // Assigning also sets the public Filter field and reloads at once; assigning null also
            // clears Title.
            set {
                Filter = value;
                if (value != null) {
                    Reload(Filter);
                } else {
                    Reload(null);
                    Title = "";
                }
            }
        }
        public static FilterExpression RootTitle {
            get => currentRoot;
            // Each assignment converts the expression to text for the active record type and
            // appends it. If CombinedTitle is empty the text is stored as is; otherwise, with "A"
            // stored and new text "B", the AndOperator format receives ("A", "B").
            set {
                currentRoot = value;
                string text = null;
                if (!FileSystemSyncView.IsInitialized)
                    text = FilteredSource<FileRecord28>.AppendFilter(value);
                else
                    text = FilteredSource<ForeignRecord>.AppendFilter(value);
                if (string.IsNullOrEmpty(CombinedTitle))
                    CombinedTitle = text;
                else {
                    AndOperator andOperator = new AndOperator();
                    CombinedTitle = string.Format(andOperator.Format, CombinedTitle, text);
                }
            }
        }
        public static string CombinedTitle { get => combinedTitle; set => combinedTitle = value; }
        /// <summary>
        /// The append happens through RootTitle, so calling this twice with the same expression
        /// includes its text twice in the returned string.
        /// </summary>
        public string GetKeyFor(FilterExpression expression) {
            RootTitle = expression;
            return CombinedTitle;
        }
        public FileNode FindItem(string key) {
            return null;
        }
        public void Reload() {
            // Reloads with the current filter, which may be null.
            Reload(Filter);
        }
    }
}
