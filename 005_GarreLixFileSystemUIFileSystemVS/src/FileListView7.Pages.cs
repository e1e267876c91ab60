/*
 * Keeps a paged list of ColumnEntry items over the records that Binding returns for the current
 * filter. Pages (SortableList) are filled on demand into pageList, each one resuming after the
 * record saved in the previous page's DataSource, and groupList holds the window of pages
 * currently in view. Pending edits sit in addedItems, removedItems and each page's
 * SecondarySortedItems until SubmitChanges queues them on Binding or RevertChanges drops the
 * unsaved ones. filterRegistry maps caption text to one ColumnEntry, so pinned records keep the
 * same item across reloads. Several methods marshal to the Dispatcher thread before they touch
 * these collections.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Runtime.Versioning;
    using System.Threading;
    using System.Windows;
    using System.Windows.Threading;

    public partial class FileListView7 : DependencyObject, IPagedDocument
    {
        /// <summary>
        /// Commit runs on every call, but the insert is queued only while IsSaved is false, and
        /// IsSaved is then set. A second call for the same item therefore never queues a second
        /// insert.
        /// </summary>
        private void QueueInsert(ColumnEntry item)
        {
            item.Commit();
            if (!item.IsSaved)
            {
                this.Binding.InsertOnSubmit(item.DataContext as Data.FileSystemVShellDB.FileEntry3);
                item.IsSaved = true;
                item.ViewMode = ContentMode.Compact;
            }
        }

        /// <summary>
        /// Returns without doing anything only when FileSystemSyncView is not initialized and
        /// Binding is not editable. Otherwise it queues inserts first, from page
        /// SecondarySortedItems and then from addedItems, and queues deletes after that.
        /// </summary>
        public void SubmitChanges(bool notify)
        {
            if (!FileSystemSyncView.IsInitialized && !Binding.IsEditable)
            {
                return;
            }
            // Page 0's SecondarySortedItems can be the same collection as addedItems, because
            // TryFillPage and AddPage assign it. An item can then reach QueueInsert twice, and the
            // IsSaved check keeps it from being queued twice.
            foreach (SortableList page in this.pageList)
            {
                if ((page.SecondarySortedItems != null) && (page.SecondarySortedItems.Count != 0))
                {
                    foreach (ColumnEntry item in page.SecondarySortedItems)
                    {
                        this.QueueInsert(item);
                    }
                }
            }
            if (this.addedItems != null)
            {
                foreach (ColumnEntry item in this.addedItems)
                {
                    this.QueueInsert(item);
                }
            }
            // Dropping addedItems here makes the next AddItems or ResetPages create a fresh
            // collection.
            this.addedItems = null;
            if (this.removedItems != null)
            {
                foreach (ColumnEntry removed in this.removedItems)
                {
                    // Unsaved removed items were never inserted, so they are only forgotten when
                    // removedItems is cleared.
                    if (removed.IsSaved)
                    {
                        this.Binding.DeleteOnSubmit3(removed.DataContext as Data.FileSystemVShellDB.FileEntry3);
                    }
                }
                this.removedItems = null;
            }
            // These are shared static flags. SubmitChanges clears the suppressNotifications flag
            // that LoadRecords sets.
            FileSystemSyncView.ChangesSaved = true;
            FileItemView.suppressNotifications = false;
        }

        /// <summary>
        /// Clear empties the collection without replacing it, so a page that holds this same
        /// instance as SecondarySortedItems also sees it empty.
        /// </summary>
        public void ClearAdded()
        {
            if (this.addedItems != null)
            {
                this.addedItems.Clear();
            }
        }

        /// <summary>
        /// Empties addedItems, then removes every saved, unpinned item from the pages, marking each
        /// one pinned as it goes.
        /// </summary>
        public void RemoveDeletedItems()
        {
            if (this.addedItems != null)
            {
                this.addedItems.Clear();
            }
            foreach (SortableList page in this.pageList)
            {
                // ToArray takes a snapshot, because removing from page.Items while enumerating it
                // directly would throw InvalidOperationException.
                foreach (ColumnEntry item in page.Items.Where<ColumnEntry>(d => !d.IsPinned && d.IsSaved).ToArray<ColumnEntry>())
                {
                    item.IsPinned = true;
                    page.Items.Remove(item);
                }
            }
        }

        /// <summary>
        /// Uses the same guard as SubmitChanges. Saved items in addedItems and SecondarySortedItems
        /// are kept, and only unsaved ones are dropped.
        /// </summary>
        public void RevertChanges(bool notify)
        {
            if (!FileSystemSyncView.IsInitialized && !Binding.IsEditable)
            {
                return;
            }
            if (this.removedItems != null)
            {
                foreach (ColumnEntry removed in this.removedItems)
                {
                    // Clearing IsDirty lets TryFillPage and AddPage show these items again, since
                    // both skip dirty items when they fill a page.
                    removed.IsDirty = false;
                }
                this.removedItems = null;
            }
            if (this.addedItems != null)
            {
                // The snapshot is needed because items are removed from addedItems inside the
                // loop.
                foreach (ColumnEntry added in (from d in this.addedItems
                    where !d.IsSaved
                    select d).ToArray<ColumnEntry>())
                {
                    this.addedItems.Remove(added);
                }
            }
            foreach (SortableList page in this.pageList)
            {
                if ((page.SecondarySortedItems != null) && (page.SecondarySortedItems.Count != 0))
                {
                    // The same snapshot pattern applies here. If this collection is addedItems,
                    // its unsaved items were already removed above.
                    foreach (ColumnEntry item in (from d in page.SecondarySortedItems
                        where !d.IsSaved
                        select d).ToArray<ColumnEntry>())
                    {
                        page.SecondarySortedItems.Remove(item);
                    }
                }
            }
            FileItemView.suppressNotifications = false;
        }

        /// <summary>
        /// Counts only pending additions: addedItems or any non-empty SecondarySortedItems.
        /// Removals are reported by HasRemovedItems instead.
        /// </summary>
        public bool HasPendingChanges
        {
            get
            {
                if ((this.addedItems != null) && (this.addedItems.Count > 0))
                {
                    return true;
                }
                foreach (SortableList page in this.pageList)
                {
                    if ((page.SecondarySortedItems == null) || (page.SecondarySortedItems.Count == 0))
                    {
                        continue;
                    }
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Items that are already in addedItems are skipped in the page loop and added once at the
        /// end. For example, if page 0 shares addedItems {A, B}, the result is [A, B] rather than
        /// [A, B, A, B].
        /// </summary>
        public ColumnEntry[] GetChangedItems()
        {
            List<ColumnEntry> list = new List<ColumnEntry>();
            foreach (SortableList page in this.pageList)
            {
                if (page.SecondarySortedItems == null)
                {
                    continue;
                }
                foreach (ColumnEntry item in page.SecondarySortedItems)
                {
                    if ((this.addedItems == null) || !this.addedItems.Contains(item))
                    {
                        list.Add(item);
                    }
                }
            }
            if (this.addedItems != null)
            {
                foreach (ColumnEntry added in this.addedItems)
                {
                    list.Add(added);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// The branch depends on ParentPage. With no current page, unpinned items wait in
        /// addedItems until a page takes them. With a current page, they go straight into its
        /// Items. Pinned items are keyed by caption text in filterRegistry either way.
        /// </summary>
        public void AddItems(ColumnEntry[] items)
        {
            ColumnEntry existing;
            if (ParentPage == null)
            {
                foreach (ColumnEntry item in items)
                {
                    if (this.addedItems == null)
                    {
                        this.addedItems = new ObservableCollection<ColumnEntry>();
                    }
                    if (!item.IsPinned)
                    {
                        // The duplicate check compares by reference, so an equal but distinct
                        // ColumnEntry is still added.
                        if (addedItems.Where<ColumnEntry>(d => d == item).Count<ColumnEntry>() == 0)
                        {
                            item.Source = Binding;
                            this.addedItems.Add(item);
                        }
                    }
                    else if (!filterRegistry.TryGetValue(item.Caption.ToString(), out existing))
                    {
                        filterRegistry.Add(item.Caption.ToString(), item);
                    }
                    else
                    {
                        // An item is already registered under this caption, so that registered
                        // item is kept and only receives the new record. The incoming item itself
                        // is discarded.
                        existing.DataContext = item.DataContext;
                    }
                }
            }
            else
            {
                foreach (ColumnEntry entry in items)
                {
                    if (ParentPage.Items == null)
                    {
                        ParentPage.Items = new ObservableCollection<ColumnEntry>();
                    }
                    if (!entry.IsPinned)
                    {
                        if (ParentPage.Items.Where<ColumnEntry>(d => d == entry).Count<ColumnEntry>() == 0)
                        {
                            entry.Source = Binding;
                            ParentPage.Items.Add(entry);
                        }
                    }
                    else if (!filterRegistry.TryGetValue(entry.Caption.ToString(), out existing))
                    {
                        // Only in this branch does a newly registered pinned item also enter the
                        // page's Items. Without a page it is only registered.
                        filterRegistry.Add(entry.Caption.ToString(), entry);
                        ParentPage.Items.Add(entry);
                    }
                    else
                    {
                        existing.DataContext = entry.DataContext;
                    }
                }
            }
        }

        /// <summary>
        /// Registers each item by its record's caption, replacing any earlier one, and binds it to
        /// Binding. It then tells live, visible PageHost observers about Added, Modified or Deleted
        /// records.
        /// </summary>
        public void UpdateItems(ColumnEntry[] items)
        {
            foreach (ColumnEntry item in items)
            {
                GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry = item.DataContext;
                if (filterRegistry.ContainsKey(entry.Caption.ToString()))
                {
                    filterRegistry[entry.Caption.ToString()] = item;
                }
                else
                {
                    filterRegistry.Add(entry.Caption.ToString(), item);
                }
                item.Source = this.Binding;
                // DataContext must be a RecordBase, or this cast throws InvalidCastException.
                // ChangeType decides which notification, if any, is sent.
                bool added = ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase) item.DataContext).ChangeType == GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeKind.Added;
                bool modified = ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase) item.DataContext).ChangeType == GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeKind.Modified;
                bool deleted = ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase) item.DataContext).ChangeType == GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeKind.Deleted;
                // Unchanged records stay registered but produce no notification.
                if (!added && !modified && !deleted)
                {
                    continue;
                }
                // Observers holds weak references, so hosts that were collected are skipped here
                // rather than removed from the list.
                using (List<WeakReference>.Enumerator enumerator2 = this.Observers.GetEnumerator())
                {
                    while (enumerator2.MoveNext())
                    {
                        PageHost host;
                        WeakReference current = enumerator2.Current;
                        if (current.IsAlive && current.Target != null)
                        {
                            host = current.Target as PageHost;
                            if ((host != null) && host.IsVisible)
                            {
                                // Added and modified items go to the host's ParentPage only while
                                // that page is visible. Deleted items go to host.RemoveItem.
                                if (added || modified)
                                {
                                    if ((host.ParentPage != null) && host.ParentPage.IsVisible)
                                    {
                                        host.ParentPage.UpdateItem(item, added, modified);
                                    }
                                }
                                else
                                {
                                    host.RemoveItem(item);
                                }
                            }
                        }
                    }
                }
            }
        }

        public bool HasRemovedItems
        {
            get
            {
                return ((this.removedItems != null) && (this.removedItems.Count > 0));
            }
        }

        /// <summary>
        /// Only saved items are marked dirty, which keeps them out of later page fills. Every item
        /// is appended to removedItems without a duplicate check, and SubmitChanges deletes only
        /// the saved ones.
        /// </summary>
        public void MarkRemoved(ColumnEntry Item)
        {
            if (Item.IsSaved)
            {
                Item.IsDirty = true;
            }
            if (this.removedItems == null)
            {
                this.removedItems = new ObservableCollection<ColumnEntry>();
            }
            this.removedItems.Add(Item);
        }

        /// <summary>
        /// Runs synchronously on the Dispatcher thread through Invoke. Added records get new
        /// ColumnEntry items. Any other record must already be registered by caption, or it is
        /// skipped.
        /// </summary>
        public void LoadRecords(RecordBase[] records)
        {
            if (!base.Dispatcher.CheckAccess())
            {
                base.Dispatcher.Invoke(new Action<RecordBase[]>(this.LoadRecords), new object[] {records});
            }
            else
            {
                List<ColumnEntry> list = new List<ColumnEntry>();
                // foreach casts each RecordBase to FileEntry3, so any element of another type
                // throws InvalidCastException.
                foreach (Data.FileSystemVShellDB.FileEntry3 entry in records)
                {
                    ColumnEntry item = null;
                    if (entry.ChangeType == GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeKind.Added)
                    {
                        item = new ColumnEntry(entry);
                    }
                    else if (!filterRegistry.TryGetValue(((IFileEntry) entry).Caption.ToString(), out item))
                    {
                        continue;
                    }
                    item.IsChanged = true;
                    // Set as soon as one record is accepted. Only SubmitChanges or RevertChanges
                    // clears it again.
                    FileItemView.suppressNotifications = true;
                    list.Add(item);
                }
                this.UpdateItems(list.ToArray());
            }
        }

        /// <summary>
        /// Reads and writes pass straight through to Binding.FilterPath.
        /// </summary>
        public string Title
        {
            get
            {
                return this.Binding.FilterPath;
            }
            set
            {
                this.Binding.FilterPath = value;
            }
        }

        /// <summary>
        /// Setting the filter clears every page and reloads the count. Clearing it with null also
        /// resets Title to an empty string.
        /// </summary>
        public FilterExpression Mode
        {
            get
            {
                return this.root;
            }
            set
            {
                // root is stored before Refresh runs, so later calls to Reload and LoadRoot reuse
                // this filter.
                this.root = value;
                if (value != null)
                {
                    this.Refresh(this.root);
                }
                else
                {
                    this.Refresh(null);
                    this.Title = "";
                }
            }
        }

        /// <summary>
        /// The setter stores the rule in the shared static field and appends its combined filter
        /// text to the static Title10. It never replaces Title10 once Title10 holds text.
        /// </summary>
        public static FilterExpression CurrentRoot
        {
            get
            {
                return FileListView7.cachedRule;
            }
            set
            {
                FileListView7.cachedRule = value;
                string filterText = null;
                filterText = FileListView10.FileQueryBase<Data.FileSystemVShellDB.FileEntry3>.BuildCombinedFilter(value);
                // First use: Title10 becomes the filter text. Later uses call string.Format with
                // AndOperator's Format string, passing the existing Title10 as argument 0 and the
                // new text as argument 1.
                if (string.IsNullOrEmpty(FileListView7.Title10))
                {
                    FileListView7.Title10 = filterText;
                }
                else
                {
                    string str2 = new AndOperator().Format;
                    FileListView7.Title10 = string.Format(str2, FileListView7.Title10, filterText);
                }
            }
        }

        public static string Title10
        {
            get => pageTitle;
            set => pageTitle = value;
        }

        /// <summary>
        /// Goes through the static CurrentRoot setter, so each call extends the shared Title10
        /// before returning it. Two calls with the same filter return different strings.
        /// </summary>
        public string GetKeyFor(FilterExpression filter)
        {
            FileListView7.CurrentRoot = filter;
            return FileListView7.Title10;
        }

        public FileNode FindItem(string path)
        {
            return null;
        }

        /// <summary>
        /// Rebuilds pages from the stored root, which Mode sets.
        /// </summary>
        public void Reload()
        {
            this.Refresh(this.root);
        }

        /// <summary>
        /// Clears all pages and applies the filter. It then sets PageCountProperty to the row count
        /// divided by CurrentPageIndex, rounded up. For example, 25 rows with CurrentPageIndex 10
        /// give 2 plus 1, which is 3.
        /// </summary>
        public void Refresh(FilterExpression filter)
        {
            this.ResetPages();
            this.Binding.ApplyFilter(filter);
            this.rowCount = this.Binding.CountItems();
            int count = this.rowCount;
            // With no filter and no rows, an empty page 0 is created and the count is treated as
            // 1, so PageCountProperty becomes 1 rather than 0.
            if ((filter == null) && (this.rowCount == 0))
            {
                SortableList page = new SortableList {
                    PageCount = 0
                };
                this.pageList.Add(page);
                page.Items = new ObservableCollection<ColumnEntry>();
                page.PrimarySortedItems = new ObservableCollection<ColumnEntry>();
                count = 1;
            }
            // fitsOnOnePage is true when the count is at most CurrentPageIndex. The division below
            // requires CurrentPageIndex to be nonzero, or it throws DivideByZeroException.
            this.fitsOnOnePage = this.CurrentPageIndex >= count;
            base.SetValue(PageCountProperty, (count / this.CurrentPageIndex) + ((count % this.CurrentPageIndex) > 0 ? 1 : 0));
        }

        /// <summary>
        /// Applies root to Binding only. It neither clears pages nor recounts rows, unlike Refresh.
        /// </summary>
        public void LoadRoot()
        {
            this.Binding.ApplyFilter(this.root);
        }

        /// <summary>
        /// Resets SortableList's static state and empties pageList and groupList, clearing
        /// currentPage and allPagesLoaded. When FileSystemSyncView is not initialized, it first
        /// carries every unpinned item over into addedItems.
        /// </summary>
        public void ResetPages()
        {
            SortableList.Reset();
            if (!FileSystemSyncView.IsInitialized)
            {
                if (this.addedItems == null)
                {
                    this.addedItems = new ObservableCollection<ColumnEntry>();
                }
                else
                {
                    this.addedItems.Clear();
                }
                foreach (SortableList page in this.pageList)
                {
                    // The carried-over items return on the next fill, because page 0 adds
                    // addedItems to its Items in TryFillPage and in AddPage.
                    foreach (ColumnEntry item in page.Items.Where<ColumnEntry>(d => !d.IsPinned).ToArray<ColumnEntry>())
                    {
                        if (!this.addedItems.Contains(item))
                        {
                            this.addedItems.Add(item);
                        }
                    }
                    // Items that are not carried over lose their record here. Pinned ones get a
                    // record again when a fill finds them in filterRegistry.
                    foreach (ColumnEntry other in page.Items)
                    {
                        if (!this.addedItems.Contains(other))
                        {
                            other.DataContext = null;
                        }
                    }
                }
            }
            this.pageList.Clear();
            this.allPagesLoaded = false;
            if (this.groupList != null)
            {
                this.groupList.Clear();
            }
            this.currentPage = null;
        }

        public IPageSource GetPage(int index)
        {
            return this.PageList[index];
        }

        /// <summary>
        /// Setting a page moves the pending addedItems into its Items, skipping any already there,
        /// and then nulls addedItems so that AddItems writes to the page directly. Setting null
        /// only clears currentPage.
        /// </summary>
        public SortableList ParentPage
        {
            get
            {
                return this.currentPage;
            }
            set
            {
                this.currentPage = value;
                if (value != null)
                {
                    if (this.addedItems != null)
                    {
                        foreach (ColumnEntry item in this.addedItems)
                        {
                            if (!value.Items.Contains(item))
                            {
                                value.Items.Add(item);
                            }
                        }
                        this.addedItems = null;
                    }
                    value.SortIndex = this.RootCount;
                }
            }
        }

        /// <summary>
        /// Returns the same page as ParentPage.
        /// </summary>
        public IPageSource LastPage
        {
            get
            {
                return this.currentPage;
            }
        }

        /// <summary>
        /// DeleteItem calls RemoveIfLoaded and InsertItem calls AddIfLoaded.
        /// </summary>
        public void DeleteItem(ColumnEntry item)
        {
            this.Binding.RemoveIfLoaded(item.DataContext as Data.FileSystemVShellDB.FileEntry3);
        }

        public void InsertItem(ColumnEntry item)
        {
            this.Binding.AddIfLoaded(item.DataContext as Data.FileSystemVShellDB.FileEntry3);
        }

        /// <summary>
        /// Returns an empty array when neither source is set. It loads every remaining page through
        /// TryFillPage and returns all their items, or null if loading failed.
        /// </summary>
        public IDocumentEntity[] GetDocuments()
        {
            if ((this.rowSource == null) && (this.entitySource == null))
            {
                return new IDocumentEntity[0];
            }
            List<ColumnEntry> list = new List<ColumnEntry>();
            bool flag = true;
            while (!this.allPagesLoaded && flag)
            {
                // TryFillPage returns true while more pages may remain, so its negation records
                // that all pages are loaded. The loop also stops when succeeded turns false.
                this.allPagesLoaded = !this.TryFillPage(out flag);
            }
            if (flag)
            {
                foreach (SortableList page in this.pageList)
                {
                    list.AddRange(page.Items);
                }
                return list.ToArray();
            }
            return null;
        }

        /// <summary>
        /// The iterator is lazy, so it reads pageList when enumerated. Changing pageList or a
        /// page's Items during enumeration throws.
        /// </summary>
        public IEnumerable<ColumnEntry> AllItems
        {
            get
            {
                foreach (SortableList page in this.pageList)
                    foreach (ColumnEntry item in page.Items)
                        yield return item;
            }
        }

        /// <summary>
        /// Works like GetDocuments but fills through TryFillPageFromRows, whose pages hold only a
        /// query until AddPage(IPageSource) builds their items. Returns null on failure.
        /// </summary>
        public IPageSource[] GetAllPages()
        {
            if ((this.entitySource == null) && (this.rowSource == null))
            {
                return new IPageSource[0];
            }
            List<SortableList> list = new List<SortableList>();
            bool flag = true;
            while (!this.allPagesLoaded && flag)
            {
                this.allPagesLoaded = !this.TryFillPageFromRows(out flag);
            }
            if (flag)
            {
                // ToList copies pageList, so the returned array does not change when later fills
                // add pages.
                using (List<SortableList>.Enumerator enumerator = this.pageList.ToList<SortableList>().GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        SortableList page = enumerator.Current;
                        list.Add(page);
                    }
                    return list.ToArray();
                }
            }
            return null;
        }

        /// <summary>
        /// Moves the visible window by Offset through MovePagesLocked, then returns what Groups
        /// enumerates, or null if the move failed.
        /// </summary>
        public IPageSource[] GetVisiblePages()
        {
            bool flag;
            if ((this.rowSource == null) && (this.entitySource == null))
            {
                return new IPageSource[0];
            }
            this.MovePagesLocked(this.Offset, out flag);
            if (flag)
            {
                List<SortableList> list = new List<SortableList>();
                using (IEnumerator<SortableList> enumerator = this.Groups.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        SortableList page = enumerator.Current;
                        list.Add(page);
                    }
                    return list.ToArray();
                }
            }
            return null;
        }

        /// <summary>
        /// Shifts the groupList window by count pages, forward or back, and returns the signed
        /// number of pages actually moved. Forward moves load more pages with TryFillPage as
        /// needed.
        /// </summary>
        public int MovePages(int count, out bool succeeded)
        {
            succeeded = true;
            if (count == 0)
            {
                return 0;
            }
            if (count > 0)
            {
                // NextPageIndex also creates groupList when it is null, so the Add calls below
                // depend on this call coming first.
                int start = this.NextPageIndex();
                while (((((start + count) > this.pageList.Count) && !this.allPagesLoaded) && succeeded))
                {
                    this.allPagesLoaded = !this.TryFillPage(out succeeded);
                }
                if (!succeeded)
                {
                    return 0;
                }
                if ((start + count) > this.pageList.Count)
                {
                    // Clamps the move to the pages that exist. For example, if groupList holds
                    // pages 0 to 2, count is 2 and only 4 pages are loaded, then start is 3 and
                    // count becomes 1.
                    count = this.pageList.Count - start;
                }
                for (int i = start; i < (start + count); i++)
                {
                    this.groupList.Add(this.pageList[i]);
                }
                // Trims from the front until groupList holds count pages. Continuing the example,
                // [0, 1, 2, 3] becomes [3]. When count is clamped to 0, nothing is trimmed.
                while (count > 0 && this.groupList.Count > count)
                {
                    this.groupList.RemoveAt(0);
                }
                // With no pages at all, a placeholder page 0 with empty collections is added to
                // both lists, so callers always get at least one page.
                if (this.pageList.Count == 0)
                {
                    SortableList item = new SortableList {
                        PageCount = 0
                    };
                    this.pageList.Add(item);
                    item.Items = new ObservableCollection<ColumnEntry>();
                    item.PrimarySortedItems = new ObservableCollection<ColumnEntry>();
                    this.groupList.Add(item);
                }
                return count;
            }
            int back = -count;
            // The backward path reads groupList[0], so groupList must already hold a page. The
            // move is clamped to the first page's index. For example, if the window starts at page
            // 5 and count is -3, pages 4, 3 and 2 are inserted in front and the method returns -3.
            int first = this.groupList[0].PageCount;
            if (back > first)
            {
                back = first;
            }
            for (int j = first - 1; j >= (first - back); j--)
            {
                this.groupList.Insert(0, this.pageList[j]);
            }
            // Backward moves trim from the end to keep at most cacheSize pages.
            while (this.groupList.Count > this.cacheSize)
            {
                this.groupList.RemoveAt(this.cacheSize);
            }
            return -back;
        }

        /// <summary>
        /// Same window logic as MovePages, but it fills with TryFillPageFromRows, adds pages
        /// through AddPagesToCache, and holds a Monitor lock on this instance while doing so.
        /// </summary>
        public int MovePagesLocked(int count, out bool succeeded)
        {
            // Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
            if (!this.Dispatcher.CheckAccess())
            {
                bool done = true;
                // An out parameter cannot be captured by a lambda, so the result goes through the
                // local done and is copied back afterwards.
                int moved = (int)this.Dispatcher.Invoke(new Func<int>(() => MovePagesLocked(count, out done)));
                succeeded = done;
                return moved;
            }
            FileListView7 lockTarget = null;
            bool lockTaken = false;
            try
            {
                // The ref lockTaken overload records whether the lock was really acquired, so the
                // finally block releases it only in that case.
                System.Threading.Monitor.Enter((lockTarget = this), ref lockTaken);
                succeeded = true;
                if (count == 0)
                {
                    return 0;
                }
                if (count > 0)
                {
                    int start = this.NextPageIndex();
                    while (((((start + count) > this.pageList.Count) && !this.allPagesLoaded) && succeeded))
                    {
                        this.allPagesLoaded = !this.TryFillPageFromRows(out succeeded);
                    }
                    if (!succeeded)
                    {
                        return 0;
                    }
                    if ((start + count) > this.pageList.Count)
                    {
                        count = this.pageList.Count - start;
                    }
                    this.AddPagesToCache(start, count);
                    return count;
                }
                int back = -count;
                int first = this.groupList[0].PageCount;
                if (back > first)
                {
                    back = first;
                }
                for (int i = first - 1; i >= (first - back); i--)
                {
                    this.groupList.Insert(0, this.pageList[i]);
                }
                while (this.groupList.Count > this.cacheSize)
                {
                    this.groupList.RemoveAt(this.cacheSize);
                }
                return -back;
            }
            finally
            {
                if (lockTaken) System.Threading.Monitor.Exit(lockTarget);
            }
        }

        /// <summary>
        /// Returns the index after the last cached page's PageCount, or 0 when groupList is null or
        /// empty. For example, a last cached PageCount of 4 gives 5. It also creates groupList when
        /// it is null.
        /// </summary>
        private int NextPageIndex()
        {
            if (!base.Dispatcher.CheckAccess())
            {
                return (int) base.Dispatcher.Invoke(new CountGetter(this.NextPageIndex), null);
            }
            int index = 0;
            if (this.groupList == null)
            {
                this.groupList = new ObservableCollection<SortableList>();
            }
            else if (this.groupList.Count > 0)
            {
                index = this.groupList[this.groupList.Count - 1].PageCount + 1;
            }
            return index;
        }

        /// <summary>
        /// Runs on the Dispatcher thread. It appends pages start through start+count-1, then trims
        /// the front so groupList holds count pages, and adds a placeholder page 0 when pageList is
        /// empty.
        /// </summary>
        private void AddPagesToCache(int startIndex, int count)
        {
            if (!base.Dispatcher.CheckAccess())
            {
                base.Dispatcher.Invoke(new IndexAction(this.AddPagesToCache), new object[] {startIndex, count});
            }
            else
            {
                for (int i = startIndex; i < (startIndex + count); i++)
                {
                    this.groupList.Add(this.pageList[i]);
                }
                while (count > 0 && this.groupList.Count > count)
                {
                    this.groupList.RemoveAt(0);
                }
                if (this.pageList.Count == 0)
                {
                    SortableList item = new SortableList {
                        PageCount = 0
                    };
                    this.pageList.Add(item);
                    item.Items = new ObservableCollection<ColumnEntry>();
                    item.PrimarySortedItems = new ObservableCollection<ColumnEntry>();
                    this.groupList.Add(item);
                }
            }
        }

        /// <summary>
        /// Loads up to maxPages pages of items into pageList and returns whether more pages may
        /// remain. When Enumerate fails, succeeded becomes false and the method returns true, which
        /// callers treat as a failure.
        /// </summary>
        private bool TryFillPage(out bool succeeded)
        {
            succeeded = true;
            bool canLoad;
            if (!FileSystemSyncView.IsInitialized)
            {
                canLoad = this.Binding != null;
            }
            else
            {
                canLoad = true;
            }
            if (!canLoad)
            {
                return false;
            }
            // Loading stops once pageList.Count equals PageCount.
            if (this.pageList.Count == this.PageCount)
            {
                return false;
            }
            IFileEntry last = null;
            if ((this.pageList != null) && (this.pageList.Count > 0))
            {
                // Paging continues after the last record of the last loaded page, kept in its
                // DataSource, which pages filled from rows without items carry too.
                last = this.pageList[this.pageList.Count - 1].DataSource;
            }
            int loaded = 0;
            while (loaded < this.maxPages)
            {
                List<IFileEntry> entries = new List<IFileEntry>();
                // Enumerate resumes after last, and Take limits each page to CurrentPageIndex
                // records.
                IEnumerable<Data.FileSystemVShellDB.FileEntry3> query = this.Binding.Enumerate(last, out succeeded);
                if (!succeeded)
                {
                    return true;
                }
                query = query.Take<Data.FileSystemVShellDB.FileEntry3>(this.CurrentPageIndex);
                foreach (Data.FileSystemVShellDB.FileEntry3 entry in query)
                {
                    entries.Add(entry);
                }
                if (entries.Count == 0)
                {
                    return false;
                }
                SortableList page = new SortableList();
                page.IsLoaded = true;
                page.PageCount = this.pageList.Count;
                last = entries[entries.Count - 1];
                page.SortIndex = this.RootCount;
                // The sort state for RootCount is Ascending when IsActive is true and Descending
                // otherwise.
                page.SortStates[this.RootCount] = this.IsActive ? SortableList.SortDirection.Ascending : SortableList.SortDirection.Descending;
                page.ItemAdded = this.Options;
                page.Parent = this;
                // NextItem wraps the page's last record and PreviousItem its first, as new items
                // separate from those in Items.
                page.NextItem = new ColumnEntry(last);
                page.PreviousItem = new ColumnEntry(entries[0]);
                page.Items = new ObservableCollection<ColumnEntry>();
                foreach (IFileEntry entry in entries)
                {
                    ColumnEntry item;
                    // Pinned records reuse the item registered under their caption and only swap
                    // its record. Unpinned records get a new item on every load.
                    if (((RecordBase) entry).IsPinned)
                    {
                        if (filterRegistry.TryGetValue(entry.Caption.ToString(), out item))
                        {
                            item.DataContext = entry;
                        }
                        else
                        {
                            item = new ColumnEntry(entry);
                            filterRegistry.Add(entry.Caption.ToString(), item);
                        }
                    }
                    else
                    {
                        item = new ColumnEntry(entry);
                    }
                    item.page = page;
                    item.Source = this.Binding;
                    // Dirty items, which MarkRemoved sets for saved items, are kept off the page.
                    if (!item.IsDirty)
                    {
                        page.Items.Add(item);
                    }
                }
                // Page 0 takes addedItems itself as SecondarySortedItems, so SubmitChanges,
                // RevertChanges and GetChangedItems reach pending additions through both
                // references.
                if ((page.PageCount == 0) && (this.addedItems != null))
                {
                    page.SecondarySortedItems = this.addedItems;
                    foreach (ColumnEntry added in this.addedItems)
                    {
                        if (!added.IsDirty && !page.Items.Contains(added))
                        {
                            page.Items.Add(added);
                        }
                    }
                }
                this.pageList.Add(page);
                // The last record is kept in DataSource so the next call can resume after it.
                page.DataSource = last;
                loaded++;
                // A page with fewer records than pageFillThreshold ends loading. For example, with
                // a threshold of 50 a page of 30 records returns false, and callers then mark all
                // pages loaded.
                if (entries.Count < this.pageFillThreshold)
                {
                    return false;
                }
            }
            // After a full batch of maxPages pages, more may remain only while pageList is below
            // maxTotalPages.
            if (loaded == this.maxPages)
            {
                return this.pageList.Count < this.maxTotalPages;
            }
            return false;
        }

        /// <summary>
        /// Same paging as TryFillPage, but each page stores its query in FilterSource instead of
        /// building items. AddPage(IPageSource) builds the items later, when the page is needed.
        /// </summary>
        private bool TryFillPageFromRows(out bool succeeded)
        {
            succeeded = true;
            bool canLoad;
            if (!FileSystemSyncView.IsInitialized)
            {
                canLoad = this.Binding != null;
            }
            else
            {
                canLoad = true;
            }
            if (!canLoad)
            {
                return false;
            }
            if (this.pageList.Count == this.PageCount)
            {
                return false;
            }
            IFileEntry last = null;
            if ((this.pageList != null) && (this.pageList.Count > 0))
            {
                last = this.pageList[this.pageList.Count - 1].DataSource;
            }
            int loaded = 0;
            while (loaded < this.maxPages)
            {
                int count = 0;
                // The page is created on the Dispatcher thread before the query runs.
                SortableList page = this.CreatePage();
                IEnumerable<Data.FileSystemVShellDB.FileEntry3> query = this.Binding.Enumerate(last, out succeeded);
                if (!succeeded)
                {
                    return true;
                }
                query = query.Take<Data.FileSystemVShellDB.FileEntry3>(this.CurrentPageIndex);
                // Take is deferred, so FirstOrDefault, the counting loop below and a later
                // AddPage(IPageSource) each enumerate the query again.
                if (query.FirstOrDefault<Data.FileSystemVShellDB.FileEntry3>() == null)
                {
                    return false;
                }
                page.FilterSource = query;
                foreach (Data.FileSystemVShellDB.FileEntry3 entry in query)
                {
                    last = entry;
                    count++;
                }
                // The page gets its PageCount and is added on the Dispatcher thread. DataSource is
                // set afterwards for the next continuation.
                this.AddPage(page);
                page.DataSource = last;
                loaded++;
                if (count < this.pageFillThreshold)
                {
                    return false;
                }
            }
            if (loaded == this.maxPages)
            {
                return this.pageList.Count < this.maxTotalPages;
            }
            return false;
        }

        /// <summary>
        /// Builds the page on the Dispatcher thread, even when filling runs on another thread.
        /// </summary>
        private SortableList CreatePage()
        {
            if (!base.Dispatcher.CheckAccess())
            {
                return (SortableList) base.Dispatcher.Invoke(new ItemProvider(this.CreatePage), null);
            }
            return new SortableList();
        }

        /// <summary>
        /// PageCount is read before the Add, so it equals the page's position in pageList.
        /// </summary>
        private void AddPage(SortableList page)
        {
            if (!base.Dispatcher.CheckAccess())
            {
                base.Dispatcher.Invoke(new ItemAction(this.AddPage), new object[] {page});
            }
            else
            {
                page.PageCount = this.pageList.Count;
                page.SortIndex = this.RootCount;
                page.SortStates[this.RootCount] = this.IsActive ? SortableList.SortDirection.Ascending : SortableList.SortDirection.Descending;
                page.ItemAdded = this.Options;
                page.Parent = this;
                page.Items = new ObservableCollection<ColumnEntry>();
                this.pageList.Add(page);
            }
        }

        /// <summary>
        /// Builds the items of a page that TryFillPageFromRows created, once only, because IsLoaded
        /// is set on first use. The page must be a SortableList, or the null from the cast throws.
        /// </summary>
        public void AddPage(IPageSource page)
        {
            if (page.IsLoaded)
            {
                return;
            }
            SortableList list = page as SortableList;
            list.IsLoaded = true;
            List<IFileEntry> entries = new List<IFileEntry>();
            if (list.FilterSource != null)
            {
                foreach (Data.FileSystemVShellDB.FileEntry3 source in list.FilterSource)
                {
                    entries.Add(source);
                }
                foreach (IFileEntry entry in entries)
                {
                    ColumnEntry item;
                    // Item handling matches TryFillPage: pinned records reuse their registered
                    // item, and dirty items are skipped.
                    if (((RecordBase) entry).IsPinned)
                    {
                        if (filterRegistry.TryGetValue(entry.Caption.ToString(), out item))
                        {
                            item.DataContext = entry;
                        }
                        else
                        {
                            item = new ColumnEntry(entry);
                            filterRegistry.Add(entry.Caption.ToString(), item);
                        }
                    }
                    else
                    {
                        item = new ColumnEntry(entry);
                    }
                    item.page = list;
                    item.Source = this.Binding;
                    if (!item.IsDirty)
                    {
                        list.Items.Add(item);
                    }
                }
                // Unlike TryFillPage, PreviousItem and NextItem here are the first and last items
                // actually shown, and they are set only when at least one item was kept.
                if (list.Items.Count > 0)
                {
                    list.PreviousItem = list.Items[0];
                    list.NextItem = list.Items[list.Items.Count - 1];
                }
                // Page 0 takes addedItems as its SecondarySortedItems here too, and pending items
                // that are not dirty are shown on it.
                if ((list.PageCount == 0) && (this.addedItems != null))
                {
                    list.SecondarySortedItems = this.addedItems;
                    foreach (ColumnEntry added in this.addedItems)
                    {
                        if (!added.IsDirty && !list.Items.Contains(added))
                        {
                            list.Items.Add(added);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks up a record by caption and attaches it when it is found. Source is set whenever
        /// Binding exists, even when no record matches, and the item is not registered in
        /// filterRegistry.
        /// </summary>
        public void AttachItem(ColumnEntry item, string caption)
        {
            FileListView10.ColumnFilter filter = this.Binding;
            if (filter != null)
            {
                IFileEntry entry = filter.FindRecord(caption);
                if (entry != null)
                {
                    item.DataContext = entry;
                }
                item.Source = filter;
            }
        }

        /// <summary>
        /// Returns the registered item for the found record's caption, creating and registering one
        /// if none exists, with the record attached. Returns null when Binding is null or no record
        /// matches.
        /// </summary>
        public ColumnEntry GetItemByKey(string caption)
        {
            FileListView10.ColumnFilter filter = this.Binding;
            if (filter == null)
            {
                return null;
            }
            IFileEntry entry = filter.FindRecord(caption);
            if (entry != null)
            {
                ColumnEntry item;
                if (filterRegistry.TryGetValue(entry.Caption.ToString(), out item))
                {
                    item.DataContext = entry;
                }
                else
                {
                    item = new ColumnEntry(entry);
                    filterRegistry.Add(entry.Caption.ToString(), item);
                }
                item.Source = filter;
                return item;
            }
            return null;
        }

        /// <summary>
        /// Only clears filterRegistry, so later fills create new items for pinned records instead
        /// of reusing earlier ones.
        /// </summary>
        public void SetAutoSave(bool enabled)
        {
            filterRegistry.Clear();
        }
    }
}
