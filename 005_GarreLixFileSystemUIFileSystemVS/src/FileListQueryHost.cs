/*
 * Keeps the state behind a paged file list: a collection of pages, a lazily built set of column
 * nodes, the current filter expression, and lists of staged and pending-removal rows that are
 * handed to a data source holder on commit. Nearly every data access picks application records or
 * directory records from FileSystemSyncView.IsInitialized, so that flag has to stay the same
 * between staging rows and committing or discarding them. Rows come in through AddItems or
 * LoadRecords and are indexed in entriesByKey under an "applicationId:fileId" key.
 * NotifyItemsChanged passes inserts, updates and deletes on to weakly held PageHost observers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListQueryHost : System.Windows.DependencyObject, IPagedDocument
    {
        /// <summary>
        /// Backing collection for Pages, created empty by the constructor; the commit, discard,
        /// change-tracking and listing methods below all walk it page by page.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<SortableItemList14> rootItems;

        /// <summary>
        /// Backing collection for SecondaryItems; it starts null, and CanRedo and CanUndo treat
        /// null as having no secondary items.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<SortableItemList14> secondaryItems;

        public FileListQueryHost()
        {
            Filter = "FileSys";
            // Name is the fixed prefix, a space, then the Table resource string.
            Name = "FileCustomWebUrlHandler " + GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.Table;
            GroupKey = "FileCustomWebUrlHandler";
            // Reset is called on the type, not on an instance, so creating any host resets state
            // that SortableItemList14 shares across all instances.
            SortableItemList14.Reset();
            rootItems = new System.Collections.ObjectModel.ObservableCollection<SortableItemList14>();
        }

        private int batchSize = 10;
        /// <summary>
        /// Reads and writes batchSize (default 10) with no range check, so zero or negative values
        /// are stored as given.
        /// </summary>
        public int CurrentPageIndex
        {
            get { return batchSize; }
            set
            {
                batchSize = value;
            }
        }

        private int cacheSize = 3;
        /// <summary>
        /// Reads and writes cacheSize (default 3); when IsPaged is set, CanRedo stays false until
        /// at least this many pages are loaded.
        /// </summary>
        public int CurrentPage
        {
            get { return cacheSize; }
            set
            {
                cacheSize = value;
            }
        }

        private int fetchPages = 3;
        public int PageJumpSize
        {
            get { return fetchPages; }
            set
            {
                fetchPages = value;
            }
        }

        public string Filter
        {
            // Unlike GroupKey and PageCount, this read is not marshaled, so it must run on the
            // owning thread or DependencyObject.GetValue throws InvalidOperationException.
            get { return (string)GetValue(FilterProperty); }
            set { SetValue(FilterProperty, value); }
        }

        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        public string GroupKey
        {
            get
            {
                // CheckAccess is false on any thread but the owning one; the read then runs
                // synchronously through Dispatcher.Invoke, because GetValue would throw there.
                if (!this.Dispatcher.CheckAccess())
                {
                    // The one-element array only fills the DispatcherOperationCallback argument;
                    // the anonymous delegate ignores it and returns the property value, which
                    // Invoke hands back as object.
                    return (string)this.Dispatcher.Invoke(new System.Windows.Threading.DispatcherOperationCallback(delegate { return (string)GetValue(GroupKeyProperty); }), new Object[1]);
                }

                return (string)GetValue(GroupKeyProperty);
            }
            set
            {
                SetValue(GroupKeyProperty, value);
            }
        }

        /// <summary>
        /// Observers are held by WeakReference so a registered page host can still be garbage
        /// collected; NotifyItemsChanged skips references whose target is gone.
        /// </summary>
        private System.Collections.Generic.List<System.WeakReference> listeners = new System.Collections.Generic.List<System.WeakReference>();
        public System.Collections.Generic.List<System.WeakReference> Observers
        {
            get { return listeners; }
            set
            {
                // dont set this
            }
        }

        public int ItemCount
        {
            get { return changeCount; }
        }

        private int changeCount = 0;
        public int PageCount
        {
            get
            {
                int o = 0;
                // This reads as (!CheckAccess()) == true, meaning the caller is off the owning
                // thread, and the read is then marshaled like GroupKey's.
                if (!this.Dispatcher.CheckAccess() == true)
                {
                    o = (int)this.Dispatcher.Invoke(new System.Windows.Threading.DispatcherOperationCallback(delegate { return (int)GetValue(PageCountProperty); }), new Object[1]);
                }
                else
                {
                    o = (int)GetValue(PageCountProperty);
                }

                return o;
            }
            set
            {
                // SetValue runs only when the value differs, so assigning the same count raises no
                // property change, while maxPages is overwritten either way.
                int current = PageCount;
                if (current != value)
                    SetValue(PageCountProperty, value);

                maxPages = value;
            }
        }

        private int maxPages = 0;

        public bool IsLoading
        {
            get
            {
                return (bool)GetValue(IsLoadingProperty);
            }
            set { }
        }

        public System.Collections.ObjectModel.ObservableCollection<SortableItemList14> Pages
        {
            get
            {
                return rootItems;
            }
            set
            {
                // Assigning swaps the collection itself, so every method that walks pages works on
                // the last assigned collection from then on.
                rootItems = value;
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<SortableItemList14> SecondaryItems
        {
            get
            {
                return secondaryItems;
            }
            set
            {
                secondaryItems = value;
            }
        }

        public bool CanRedo
        {
            get
            {
                // Redo is off when there are no pages or no secondary items, or when paging is on
                // and fewer pages are loaded than cacheSize. Otherwise it reads the first
                // secondary item.
                if (rootItems == null || rootItems.Count == 0 || secondaryItems == null || secondaryItems.Count == 0 || (IsPaged && rootItems.Count < cacheSize))
                    return false;

                // Example: with IsPaged set, cacheSize 3 and two pages loaded, the guard above
                // returns false; with three pages the answer is whether the first secondary item
                // has a PageCount above zero.
                return secondaryItems[0].PageCount > 0;
            }
        }

        public bool CanUndo
        {
            get
            {
                // && binds tighter than ||, so when not paged the check needs only non-empty pages
                // and a non-null secondary list, even an empty one; when paged it also needs
                // secondary items whose last PageCount is not the last page index. Example: with
                // four pages, a last PageCount of 3 gives false and 2 gives true.
                return
                    (rootItems != null && rootItems.Count != 0 && secondaryItems != null &&
                        (!IsPaged || secondaryItems.Count != 0
                            && secondaryItems[secondaryItems.Count - 1].PageCount !=
                            rootItems.Count - 1));
            }
        }

        /// <summary>
        /// Null until SortedItems is first read or BuildColumns is called; each BuildColumns call
        /// replaces the whole list.
        /// </summary>
        private System.Collections.Generic.List<FileNode> columnList = null;

        public System.Linq.IOrderedEnumerable<FileNode> SortedItems
        {
            get
            {
                // The columns are built when first accessed
                if (columnList == null)
                    BuildColumns();
                // OrderByDescending is deferred: the sort runs when the result is enumerated, over
                // the list that was current when this property was read. PrimaryDataSource and
                // PrimaryStore take its first element, the node with the highest Order.
                return columnList.OrderByDescending(d => d.Order);
            }
        }

        /// <summary>
        /// Rebuilds columnList from scratch for the record type chosen by
        /// FileSystemSyncView.IsInitialized; the FileID and ApplicationID nodes are also collected
        /// in keyColumns so the key-set columns can be built from them. The application branch adds
        /// seven nodes, eight with includeRemaining; the directory branch adds five and ignores
        /// includeRemaining.
        /// </summary>
        public void BuildColumns(bool includeRemaining = false)
        {
            columnList = new List<FileNode>();
            List<FileNode> keyColumns = new List<FileNode>();
            FileNode column;
            if (FileSystemSyncView.IsInitialized)
            {
                column = new FileNode(new ColumnQuerySource<ApplicationRecord2>(new string[] { "FileID" }), new FileIdSortSpec<ApplicationRecord2>(false, false, false), 0);
                columnList.Add(column);
                keyColumns.Add(column);

                column = new FileNode(new ApplicationIdKeyColumn<ApplicationRecord2>(new string[] { "ApplicationID" }), new ApplicationIdSortSpec<ApplicationRecord2>(false, false, false), 1);
                columnList.Add(column);
                keyColumns.Add(column);

                columnList.Add(new FileNode(new ApplicationAndFileKeyColumn<ApplicationRecord2>(new string[] { "ApplicationID", "FileID" }), new AssocWeightSortCriterion<ApplicationRecord2>(true, true, false), 2));
                columnList.Add(new FileNode(new CompositeKeyColumn<ApplicationRecord2>(new string[] { "ApplicationID", "FileID" }), new CmdLineSortCriterion<ApplicationRecord2>(true, false, false), 3));
                columnList.Add(new FileNode(new CompositeKeySpec<ApplicationRecord2>(new string[] { "ApplicationID", "FileID" }), new CompositeKeyOrder<ApplicationRecord2>(true, true, false), 4, true));
                // ToArray snapshots keyColumns here, giving each key-set column its own array
                // holding the FileID and ApplicationID nodes in that order.
                columnList.Add(new FileNode(new FileKeysColumn<ApplicationRecord2>(keyColumns.ToArray()), new DataProcApplicationRefNode<ApplicationRecord2>(false, false, false), 5));
                columnList.Add(new FileNode(new KeysColumn<ApplicationRecord2>(keyColumns.ToArray()), new FileWebUrlRefNode<ApplicationRecord2>(false, false, false), 6));
                if (includeRemaining)
                    columnList.Add(new FileNode(new RemainingKeysColumn(keyColumns.ToArray()), new CurrentTableNode<ApplicationRecord2>(), 7));
            }
            else
            {
                column = new FileNode(new ColumnQuerySource<DirectoryRecord>(new string[] { "FileID" }), new FileIdSortSpec<DirectoryRecord>(false, false, false), 0);
                columnList.Add(column);
                keyColumns.Add(column);

                column = new FileNode(new ApplicationIdKeyColumn<DirectoryRecord>(new string[] { "ApplicationID" }), new ApplicationIdSortSpec<DirectoryRecord>(false, false, false), 1);
                columnList.Add(column);
                keyColumns.Add(column);

                columnList.Add(new FileNode(new ApplicationAndFileKeyColumn<DirectoryRecord>(new string[] { "ApplicationID", "FileID" }), new AssocWeightSortCriterion<DirectoryRecord>(true, true, false), 2));
                columnList.Add(new FileNode(new CompositeKeyColumn<DirectoryRecord>(new string[] { "ApplicationID", "FileID" }), new CmdLineSortCriterion<DirectoryRecord>(true, false, false), 3));
                columnList.Add(new FileNode(new CompositeKeySpec<DirectoryRecord>(new string[] { "ApplicationID", "FileID" }), new CompositeKeyOrder<DirectoryRecord>(true, true, false), 4, true));
            }
        }

        private FileNode currentNode = null;
        /// <summary>
        /// DisplayNodes uses this to choose between the accumulated container prefix and the data
        /// source path when naming leaf rows.
        /// </summary>
        private bool hasMorePages = false;
        private SortableItemList14 activePage = null;
        /// <summary>
        /// Read by CanRedo and CanUndo to decide whether page counts take part in their checks.
        /// </summary>
        private bool IsPaged = false;

        /// <summary>
        /// Sets the node that DisplayNodes flattens and CurrentIndex reads; while it is set,
        /// PrimaryDataSource and PrimaryStore take its holder instead of the first sorted column.
        /// </summary>
        public FileNode CurrentItem
        {
            get
            {
                return currentNode;
            }
            set
            {
                currentNode = value;
            }
        }

        /// <summary>
        /// Flattens the current node's children into new FileNode rows for display and returns an
        /// empty array when there is no current node; the children themselves are left unchanged. A
        /// GroupMarker child starts a blank group row, a leaf whose parent is not a container
        /// becomes a row of its own, and containers or children of containers are merged into one
        /// dotted group name. A second pass rewrites each dotted name through the MemberAccessFmt
        /// resource and marks the last row.
        /// </summary>
        public FileNode[] DisplayNodes
        {
            get
            {
                if (currentNode == null) return new FileNode[] { };

                List<FileNode> nodes = new List<FileNode>();
                List<FileNode> groupNodes = new List<FileNode>();
                FileNode group = null;
                string prefix = "";
                foreach (FileNode o in currentNode.Children)
                {
                    FileNode child = o;

                    // A GroupMarker starts a new blank group row. Any row still listed in
                    // groupNodes was opened by a container run that no later leaf closed, and it
                    // is taken out of the output first; prefix starts over.
                    if (child.QuerySource is GroupMarker)
                    {
                        group = new FileNode();
                        group.DisplayName = "";

                        // remove the children from the previous row
                        foreach (FileNode d in groupNodes) nodes.Remove(d);
                        groupNodes.Clear();

                        nodes.Add(group);
                        prefix = "";
                    }
                    else if (child.IsContainer == false && (child.Parent == null || child.Parent.IsContainer == false))
                    {
                        FileNode node = new FileNode();
                        // With hasMorePages the row name is prefix plus the child name, for
                        // example "Folder." plus "File" gives "Folder.File"; otherwise the child's
                        // data source path is used as the prefix.
                        if (hasMorePages) node.DisplayName = prefix + child.DisplayName;
                        else node.DisplayName = child.DataSource.Path + child.DisplayName;
                        node.Description = child.Description;
                        nodes.Add(node);
                        group = null;
                        groupNodes.Clear();
                    }
                    else
                    {
                        // Containers and children of containers share one group row: the first one
                        // opens it with its own name and records it in groupNodes.
                        if (group == null)
                        {
                            group = new FileNode();
                            group.DisplayName = child.DisplayName;
                            nodes.Add(group);
                            groupNodes.Add(group);
                        }
                        else
                        {
                            // When the owner's parent is a GroupMarker the name replaces the
                            // group's; otherwise it is appended after a dot, so "Folder" followed
                            // by "Sub" becomes "Folder.Sub".
                            if (child.Owner.Parent is GroupMarker)
                                group.DisplayName = child.DisplayName;
                            else
                                group.DisplayName = group.DisplayName + "." + child.DisplayName;
                        }
                        group.Description = child.Description;

                        // A non-container child closes the run, so its row survives the next
                        // GroupMarker; a container child adds its name and a dot to prefix for
                        // later leaf rows.
                        if (!child.IsContainer)
                            groupNodes.Clear();
                        else
                            prefix += child.DisplayName + ".";
                    }
                }

                // Example for "a.b.c": text starts as "c", then becomes Format(fmt, "b", "c"),
                // then Format(fmt, "a", that result), so the first segment sits in the outermost
                // call. A name without dots keeps its text.
                for (int h = 0; h < nodes.Count; h++)
                {
                    FileNode d = nodes[h];
                    string[] parts = d.DisplayName.Split(new char[] { '.' });
                    if (parts.Length > 0)
                    {
                        string text = parts[parts.Length - 1];
                        for (int f = 0; f < parts.Length - 1; f++)
                            text = string.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt, parts[parts.Length - 2 - f], text);
                        d.DisplayName = text;
                    }
                    // Only the final row gets IsLast; earlier rows keep whatever value they
                    // already had.
                    if (h == nodes.Count - 1) d.IsLast = true;
                }

                return nodes.ToArray();
            }
        }

        public int CurrentIndex
        {
            get
            {
                // With no current node the index is 0; otherwise it is that node's PageCount.
                if (currentNode == null)
                    return 0;

                return currentNode.PageCount;
            }
        }

        public DataSourceHolder<ApplicationRecord2> PrimaryDataSource
        {
            get
            {
                // Uses the current node's holder, or else that of the first column in SortedItems.
                // Source is reassigned on every read: PrimaryRecords when set, otherwise the data
                // context's ApplicationRecords, so clearing PrimaryRecords makes the next read
                // fall back to the data context.
                var o = currentNode != null ? currentNode.DataSource
                    as DataSourceHolder<ApplicationRecord2>
                    : SortedItems.First().DataSource
                    as DataSourceHolder<ApplicationRecord2>;
                if (PrimaryRecords != null)
                    o.Source = PrimaryRecords;
                else
                    o.Source = FileSystemVShellDataContext.Current.ApplicationRecords;
                return o;
            }
        }

        public DataSourceHolder<DirectoryRecord> PrimaryStore
        {
            get
            {
                // Same pattern for directory records: SecondaryRecords when set, otherwise
                // FileSystemSyncView.DataContext.DirectoryRecords, reassigned on each read.
                var o = currentNode != null ? currentNode.DataSource
                    as DataSourceHolder<DirectoryRecord>
                    : SortedItems.First().DataSource
                    as DataSourceHolder<DirectoryRecord>;
                if (SecondaryRecords != null)
                    o.Source = SecondaryRecords;
                else
                    o.Source = FileSystemSyncView.DataContext.DirectoryRecords;
                return o;
            }
        }

        public bool IsDirty
        {
            get { return false; }
        }

        public FilterCriterion[] Slots
        {
            get
            {
                // Created once as an empty array, so callers get an empty array rather than null
                // when no criteria exist.
                if (filterItems == null) filterItems = new FilterCriterion[] { };
                return filterItems;
            }
        }

        private FilterCriterion[] filterItems = null;

        #region Filtering
        public ItemHiddenHandler DisplayOptions = null;
        /// <summary>
        /// Raised, when set, at the end of ParseFilter and Flush, after Mode has been updated.
        /// </summary>
        public System.Action Changed
        {
            get;
            set;
        }

        /// <summary>
        /// Turns filter text into a FilterExpression stored in Mode, then raises Changed. With
        /// blank text Mode is set to null, which through the Mode setter applies an empty query and
        /// clears Title.
        /// </summary>
        private void ParseFilter()
        {
            string filterText = "";

            if (!string.IsNullOrWhiteSpace(filterText))
            {
                filterText = filterText.TrimEnd(" &".ToCharArray());
                ApplicationExpression expression = new ApplicationExpression();
                FilterExpression current =
                   expression;
                var allTokens = new List<QueryToken>();
                List<QueryToken> tokens = null;
                QueryToken root =
                    new RootToken();
                int position = 0;
                int consumed = 0;
                QueryParser.
                SkipWhitespace(0,
                    filterText,
                    null,
                    true,
                    ref consumed);
                position += consumed;
                QueryToken.
                Mode =
                     QueryToken.
                    ParseMode.
                    Strict;
                int error;
                bool failed =
                    false;
                while (position
                    < filterText.Length &&
                    !failed &&
                    current != null)
                {
                    if (current.
                        ParseToken(position,
                        filterText,
                        root,
                        out consumed,
                        out tokens,
                        out error))
                    {
                        allTokens.AddRange(tokens);
                        position =
                            tokens[tokens.Count - 1].
                            Offset +
                            consumed;
                        current =
                            failed ?
                            null : tokens[0].
                            Successor;
                    }
                    else
                    {
                        failed = true;
                        expression = null;
                    }
                }
                if (expression
                    != null &&
                    current ==
                    expression &&
                    expression.
                    IsActive)
                {
                    if (Mode != null)
                    {
                        if (FileSystemSyncView.
                            IsInitialized == false)
                            PrimaryStore.RemoveCached(Mode);
                        else
                            PrimaryDataSource.RemoveCached(Mode);
                    }

                    Mode =
                        expression;
                }
            }
            else
                Mode = null;

            if (Changed != null) Changed();
        }

        public void Flush()
        {
            FilterCriterion.SuppressNotifications = true;
            FilterCriterion.SuppressNotifications = false;
            // Assigning null through Mode runs ApplyQuery(null) and empties Title before Changed
            // is raised.
            Mode = null;
            if (Changed != null) Changed();
        }

        public void RefreshLayout()
        { }
        #endregion

        public void ClearLayout()
        { }

        private System.Collections.Generic.IEnumerable<DirectoryRecord> primaryItems = null;
        /// <summary>
        /// Feeds PrimaryStore; while it is null, PrimaryStore falls back to
        /// FileSystemSyncView.DataContext.DirectoryRecords.
        /// </summary>
        public System.Collections.Generic.IEnumerable<DirectoryRecord> SecondaryRecords
        {
            get { return primaryItems; }
            set { primaryItems = value; }
        }

        private System.Collections.Generic.IEnumerable<ApplicationRecord2> primaryRecords = null;
        /// <summary>
        /// Feeds PrimaryDataSource; while it is null, PrimaryDataSource falls back to the data
        /// context's ApplicationRecords.
        /// </summary>
        public System.Collections.Generic.IEnumerable<ApplicationRecord2> PrimaryRecords
        {
            get { return primaryRecords; }
            set { primaryRecords = value; }
        }

        /// <summary>
        /// Holds rows added while there is no ActivePage. AddItems creates it lazily, CommitChanges
        /// sets it back to null, ClearStaged and RemoveRemovedItems empty it, and DiscardChanges
        /// takes out only its unsubmitted rows.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<ListEntry2> StagedItems = null;

        /// <summary>
        /// Queues one entry for insert on the holder that matches FileSystemSyncView.IsInitialized.
        /// SyncIdentifiers runs on every call; the IsSubmitted flag then keeps an entry from being
        /// queued again when CommitChanges runs a second time, and a queued entry switches to
        /// compact display.
        /// </summary>
        private void QueueInsert(ListEntry2 d)
        {
            d.SyncIdentifiers();

            if (!d.IsSubmitted)
            {
                if (FileSystemSyncView.IsInitialized == false) PrimaryStore.InsertOnSubmit((object)d.Record as DirectoryRecord);
                else PrimaryDataSource.InsertOnSubmit((object)d.Record as ApplicationRecord2);
                d.IsSubmitted = true;
                d.DisplayModeValue = ContentMode.Compact;
            }
        }

        /// <summary>
        /// Insert New Rows 
        /// </summary>
        public void CommitChanges(bool force)
        {
            // Returns without doing anything when the holder picked by
            // FileSystemSyncView.IsInitialized cannot be modified. Otherwise it queues inserts for
            // page rows, then for staged rows, then deletes for pending removals, and last sets
            // the saved and modified flags.
            if ((FileSystemSyncView.IsInitialized && !PrimaryDataSource.CanModify) ||
                (FileSystemSyncView.IsInitialized == false && !PrimaryStore.CanModify)) return;

            foreach (SortableItemList14 page in rootItems)
            {
                if (page.UncheckedItems == null || page.UncheckedItems.Count == 0) continue;
                foreach (ListEntry2 i in page.UncheckedItems)
                {
                    QueueInsert(i);
                }
            }
            // Staged rows that were not added to a page are queued for insert the same way before
            // the list is dropped.
            if (StagedItems != null)
            {
                foreach (ListEntry2 d in StagedItems)
                {
                    QueueInsert(d);
                }
            }
            // With the list gone, the next AddItems call without an active page starts a fresh
            // collection.
            StagedItems = null;

            // Delete the manually removed rows
            if (pendingRemovals != null)
            {
                foreach (ListEntry2 i in pendingRemovals)
                {
                    var d = i;
                    // A removed row that was never submitted was never inserted, so it is only
                    // dropped along with the list.
                    if (d.IsSubmitted)
                    {
                        if (FileSystemSyncView.IsInitialized == false) PrimaryStore.DeleteOnSubmit22((object)d.Record as DirectoryRecord);
                        else PrimaryDataSource.DeleteOnSubmit22((object)d.Record as ApplicationRecord2);
                    }
                }
                pendingRemovals = null;
            }

            FileSystemSyncView.ChangesSaved = true;
            ListEntry2.AnyModified = false;
        }

        /// <summary>
        /// Empties the staged rows but keeps the collection, whereas CommitChanges sets it to null.
        /// </summary>
        public void ClearStaged()
        {
            if (StagedItems != null)
                StagedItems.Clear();
        }

        /// <summary>
        /// Empties the staged rows, then on each page takes every submitted row not yet flagged
        /// removed, flags it and takes it off the page.
        /// </summary>
        public void RemoveRemovedItems()
        {
            if (StagedItems != null)
                StagedItems.Clear();
            foreach (SortableItemList14 d in rootItems)
            {
                // ToArray snapshots the matches first, because removing from d.Items while the
                // query still enumerates it would throw InvalidOperationException.
                var o = (from p in d.Items
                         where !p.IsRemoved && p.IsSubmitted
                         select p).ToArray();
                foreach (ListEntry2 p in o)
                {
                    p.IsRemoved = true;
                    d.Items.Remove(p); // remove from the visible page
                }
            }
        }

        /// <summary>
        /// Same guard as CommitChanges. Undoes work not yet committed: pending removals are
        /// unflagged and forgotten, and unsubmitted rows are taken out of the staged list and of
        /// each page's unchecked rows, while submitted rows stay.
        /// </summary>
        public void DiscardChanges(bool force)
        {
            if ((FileSystemSyncView.IsInitialized && !PrimaryDataSource.CanModify) ||
                (FileSystemSyncView.IsInitialized == false && !PrimaryStore.CanModify))
                return;

            if (pendingRemovals != null)
            {
                foreach (ListEntry2 k in pendingRemovals)
                {
                    k.IsMarkedForDeletion = false;
                }
                pendingRemovals = null;
            }

            if (StagedItems != null)
            {
                var n = (from p in StagedItems
                         where !p.IsSubmitted
                         select p).ToArray();
                foreach (ListEntry2 p in n)
                {
                    StagedItems.Remove(p);
                }
            }

            foreach (SortableItemList14 page in rootItems)
            {
                if (page.UncheckedItems == null || page.UncheckedItems.Count == 0) continue;

                // The ToArray snapshot lets the loop below remove from the same collection it was
                // queried from.
                var m = (from p in page.UncheckedItems
                         where !p.IsSubmitted
                         select p).ToArray();
                foreach (ListEntry2 p in m)
                {
                    page.UncheckedItems.Remove(p);
                }
            }

            ListEntry2.AnyModified = false;
        }

        public bool HasChanges
        {
            get
            {
                // True when any row is staged or any page holds unchecked rows; pending removals
                // are not counted here, HasPendingRemovals reports those.
                if (StagedItems != null && StagedItems.Count > 0)
                    return true;

                foreach (SortableItemList14 page in rootItems)
                {
                    if (page.UncheckedItems == null || page.UncheckedItems.Count == 0) continue;
                    return true;
                }
                return false;
            }
        }

        public ListEntry2[] GetAllItems()
        {
            // Collects unchecked rows from every page, then all staged rows, so a row that is both
            // on a page and staged appears once.
            List<ListEntry2> i = new List<ListEntry2>();
            foreach (SortableItemList14 page in rootItems)
            {
                if (page.UncheckedItems == null) continue;
                foreach (ListEntry2 o in page.UncheckedItems)
                {
                    var p = o;
                    if (StagedItems == null || !StagedItems.Contains(p))
                        // Staged items are added below, else they would appear twice
                        i.Add(p);
                }
            }
            if (StagedItems != null)
                foreach(ListEntry2 p in StagedItems) i.Add(p);

            return i.ToArray();
        }

        public void AddItems(ListEntry2[] items)
        {
            // Adds rows to ActivePage.Items, or to StagedItems when there is no active page. A row
            // not flagged removed is added only when no row there has the same ApplicationId and
            // FileId, and it gets the holder for the current record type as ParentContext. A row
            // flagged removed is stored in entriesByKey under "applicationId:fileId", for example
            // "12:7"; if that key exists, only the stored row's Entity is replaced.
            ListEntry2 existing = null;
            if (ActivePage == null)
            {
                foreach (var entry in items)
                {
                    // Created inside the loop, so any non-empty call creates it, even when every
                    // row in it is flagged removed.
                    if (StagedItems == null) StagedItems = new System.Collections.ObjectModel.ObservableCollection<ListEntry2>();
                    if (!entry.IsRemoved)
                    {
                        // Duplicates within one call are caught too: once the first row with a
                        // given pair is added, later ones find it here and are skipped.
                        if (StagedItems.Where(z => z.ApplicationId == entry.ApplicationId && z.FileId == entry.FileId).Count() == 0)
                        {
                            if (FileSystemSyncView.IsInitialized == false) entry.ParentContext = PrimaryStore;
                            else entry.ParentContext = PrimaryDataSource;
                            StagedItems.Add(entry);
                        }
                    }
                    else
                    {
                        if (!entriesByKey.TryGetValue(entry.ApplicationId.ToString() + ":" + entry.FileId.ToString(), out existing))
                        {
                            entriesByKey.Add(entry.ApplicationId.ToString() + ":" + entry.FileId.ToString(), entry);
                        }
                        else
                        {
                            existing.Entity = entry.Entity;
                        }
                    }
                }
            }
            else
            {
                foreach (var entry in items)
                {
                    if (ActivePage.Items == null) ActivePage.Items = new System.Collections.ObjectModel.ObservableCollection<ListEntry2>();
                    if (!entry.IsRemoved)
                    {
                        if (ActivePage.Items.Where(z => z.ApplicationId == entry.ApplicationId && z.FileId == entry.FileId).Count() == 0)
                        {
                            if (FileSystemSyncView.IsInitialized == false) entry.ParentContext = PrimaryStore;
                            else entry.ParentContext = PrimaryDataSource;
                            ActivePage.Items.Add(entry);
                        }
                    }
                    else
                    {
                        if (!entriesByKey.TryGetValue(entry.ApplicationId.ToString() + ":" + entry.FileId.ToString(), out existing))
                        {
                            entriesByKey.Add(entry.ApplicationId.ToString() + ":" + entry.FileId.ToString(), entry);
                            // On this path a removed row with a new key is also shown on the
                            // active page; the staged path above only records it in the
                            // dictionary.
                            ActivePage.Items.Add(entry);
                        }
                        else
                        {
                            existing.Entity = entry.Entity;
                        }
                    }
                }
            }
        }

        public void NotifyItemsChanged(ListEntry2[] items)
        {
            // For each row, points entriesByKey at it under the ids of its Entity, sets its
            // ParentContext to the holder for the current record type, and passes its record's
            // change to every live, attached PageHost observer. Inserts and updates go to the
            // observer's active page when that page is attached; deletes go to RemoveEntry. Rows
            // with any other change kind only update the dictionary and context.
            FileRecord10 record;
            bool inserted, update_created, delete;

            foreach (ListEntry2 entry in items)
            {
                // Ensure Dictionary references are updated
                record = entry.Entity;
                // Upsert: an existing key is overwritten with this row, a new key is added.
                if (entriesByKey.ContainsKey(record.ApplicationId.ToString() + ":" + record.FileId.ToString()))
                    entriesByKey[record.ApplicationId.ToString() + ":" + record.FileId.ToString()] = entry;
                else
                    entriesByKey.Add(record.ApplicationId.ToString() + ":" + record.FileId.ToString(), entry);

                // Update the data source
                if (FileSystemSyncView.IsInitialized == false) entry.ParentContext = PrimaryStore;
                else entry.ParentContext = PrimaryDataSource;

                // Pass inserts, updates and deletes to the pages
                inserted = entry.Record.
                    ChangeType == ChangeKind.
                    Insert;
                update_created = entry.Record.
                    ChangeType == ChangeKind.
                    Update;
                delete = entry.Record.
                    ChangeType == ChangeKind.Delete;

                if (inserted || update_created || delete)
                {
                    foreach (System.WeakReference l in Observers)
                    {
                        if (!l.IsAlive || l.Target == null) continue;
                        // The as cast leaves observers that are not PageHost instances out.
                        var j = l.Target as PageHost;
                        if (j != null && j.IsAttached)
                        {
                            if (inserted || update_created)
                            {
                                if (j.ActivePage != null && j.ActivePage.IsAttached)
                                    j.ActivePage.ApplyChange(entry, inserted, update_created);
                            }
                            else
                            {
                                // Delete
                                j.RemoveEntry(entry);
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

        private System.Collections.ObjectModel.ObservableCollection<ListEntry2> pendingRemovals = null;
        public void MarkForRemoval(ListEntry2 Item)
        {
            // Every item is queued, but only a submitted one is flagged for deletion; there is no
            // duplicate check, so adding the same item twice lists it twice.
            if (Item.IsSubmitted)
                Item.IsMarkedForDeletion = true;
            if (pendingRemovals == null)
                pendingRemovals = new System.Collections.ObjectModel.ObservableCollection<ListEntry2>();
            pendingRemovals.Add(Item);
        }

        public void LoadRecords(RecordBase[] records)
        {
            // From any thread but the owning one it re-invokes itself synchronously through the
            // dispatcher and returns. Each element has to be a DirectoryRecord, because the
            // foreach cast throws InvalidCastException otherwise.
            if (!this.Dispatcher.CheckAccess() == true)
            {
                this.Dispatcher.Invoke(new Action<RecordBase[]>(LoadRecords), new Object[] { records });
                return;
            }

            var i = new List<ListEntry2>();
            foreach (DirectoryRecord p in records)
            {
                ListEntry2 entry;
                // An insert gets a new entry; any other change applies only to a row already in
                // entriesByKey under "applicationId:fileId", and unknown rows are skipped.
                if (p.ChangeType ==
                    ChangeKind.Insert) entry = new ListEntry2(p);
                else if (!entriesByKey.TryGetValue(p.ApplicationId.ToString() + ":" + p.FileId.ToString(), out entry)) continue;
                entry.IsModified =
                    true; // there is a pending change, and the datacontext hasn't caught it as yet
                ListEntry2.AnyModified = true;

                i.Add(entry);
            }
            // The gathered rows then take the same path as external notifications, which also
            // refreshes entriesByKey.
            NotifyItemsChanged(i.ToArray());
        }

        public string Title
        {
            get
            {
                // Routes to the holder picked by FileSystemSyncView.IsInitialized; going through
                // PrimaryStore or PrimaryDataSource also reassigns that holder's Source.
                return FileSystemSyncView.IsInitialized == false ? PrimaryStore.FilterText : PrimaryDataSource.FilterText;
            }
            set
            {
                if (FileSystemSyncView.IsInitialized == false) PrimaryStore.FilterText = value;
                else PrimaryDataSource.FilterText = value;
            }
        }

        /// <summary>
        /// Public backing field for Mode; writing it directly stores the expression without calling
        /// ApplyQuery.
        /// </summary>
        public FilterExpression Query = null;
        public FilterExpression Mode
        {
            get
            {
                return Query;
            }
            set
            {
                // The field is stored before ApplyQuery runs. A null value applies no query and
                // also empties Title on the active holder.
                Query = value;

                if (value != null)
                {
                    ApplyQuery(Query);
                }
                else
                {
                    ApplyQuery(null);
                    Title =
                        "";
                }
            }
        }

        /// <summary>
        /// Static, so every host shares it. Each assignment resets the holder cache for the current
        /// record type with the new expression and folds the returned text into TitleText: the
        /// first text becomes TitleText, later ones are joined through AndOperator's format.
        /// </summary>
        public static FilterExpression ActiveSelection
        {
            get { return activeSelection; }
            set
            {
                activeSelection = value;
                var text = FileSystemSyncView.IsInitialized == false ?
                    DataSourceHolder<DirectoryRecord>.
                    ResetCache(value) :
                    DataSourceHolder<ApplicationRecord2>.ResetCache(value);
                if (string.IsNullOrEmpty(TitleText))
                    TitleText = text;
                else
                {
                    // Example: with TitleText "A" and new text "B", TitleText becomes
                    // string.Format(m.Format, "A", "B"), so texts keep piling up until TitleText
                    // is emptied.
                    AndOperator m = new AndOperator();
                    TitleText = 
                        string.Format(m.Format, TitleText, text);
                }
            }
        }

        public string GetKeyFor(FilterExpression expression)
        {
            // Returns the accumulated static TitleText after setting the selection, so the result
            // also depends on earlier calls from any host.
            ActiveSelection = expression;
            return TitleText;
        }

        public static string TitleText { get; set; }

        public FileNode FindItem(string name)
        {
            FileNode node = null;
            return node;
        }

        /// <summary>
        /// Reapplies the current query
        /// </summary>
        public void Reload()
        {
            // Passes the Query field straight to ApplyQuery: unlike the Mode setter, a null query
            // leaves Title unchanged, and Changed is not raised.
            ApplyQuery(Query);
        }
    }
}
