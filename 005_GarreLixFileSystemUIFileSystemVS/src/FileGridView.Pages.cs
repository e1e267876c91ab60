/*
 * Pages a filtered record set into page objects kept in groups, and keeps a sliding window of
 * consecutive pages in secondaryGroups. Load resets all page state, applies the filter to
 * DataTable, counts the records and sets PageCount. ShiftWindow and ShiftWindowLocked then move
 * the window and pull more pages on demand. FetchPageBatch builds each page's items at once, while
 * FetchPageBatchDeferred stores only the record sequence, which AddPage turns into items later.
 * Each page keeps its last record in Options so the next batch resumes after it, and pinned items
 * are reused across loads through a static cache keyed by record label. Nested query providers
 * turn column names into member paths and build and cache compiled filter predicates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileGridView : System.Windows.DependencyObject, IPagedDocument
    {
        /// <summary>
        /// Static, so every FileGridView shares it. Each assignment stores the filter, takes the
        /// text returned by ResetCache and folds it into LastFormattedValue. For example, setting
        /// filter A and then filter B leaves op.Format filled with A's text and B's text.
        /// </summary>
        public static FilterExpression CurrentQuery
        {
            get
            {
                return currentQueryValue;
            }
            set
            {
                currentQueryValue = value;
                string text = ExpressionQueryProvider<DataRecord4>.ResetCache(value);
                if (string.IsNullOrEmpty(LastFormattedValue))
                    LastFormattedValue = text;
                else
                {
                    // A fresh AndOperator is used only for its Format string, which joins the
                    // accumulated text with the new text.
                    AndOperator op = new AndOperator();
                    LastFormattedValue = string.Format(op.Format, LastFormattedValue, text);
                }
            }
        }

        /// <summary>
        /// Static backing field for LastFormattedValue, shared by all instances. It stays null
        /// until the first CurrentQuery assignment.
        /// </summary>
        private static string defaultName = null;

        public static string LastFormattedValue
        {
            get { return defaultName; }
            set { defaultName = value; }
        }

        /// <summary>
        /// Goes through the static setter, so the returned key also carries every filter assigned
        /// earlier unless LastFormattedValue was cleared in between.
        /// </summary>
        public string GetKeyFor(FilterExpression filter)
        {
            CurrentQuery = filter;
            return LastFormattedValue;
        }

        public FileNode FindItem(string key)
        {
            return null;
        }

        public void Reload()
        {
            // Rebuilds everything from scratch with the currently selected filter.
            Load(SelectedFilter);
        }

        public void Load(FilterExpression filter)
        {
            // Pages, the window and the current page must be dropped before the new filter is
            // applied; otherwise pages from the old result set would stay in groups.
            ClearPages();
            DataTable.SetKey(filter);
            recordCount = DataTable.CountRecords();
            int count = recordCount;
            // With no filter and no records, an empty placeholder page is added and count is
            // forced to 1, so the view still shows one page.
            if (filter == null && recordCount == 0)
            {
                SortableItemViewModel page = new SortableItemViewModel();
                page.PageCount = 0;
                groups.Add(page);
                page.Items = new ObservableCollection<DeclinedItemArgs>();
                page.FilteredItems = new ObservableCollection<DeclinedItemArgs>();
                count = 1;
            }
            // CurrentPageIndex serves here as the number of records per page.
            hasMorePages2 = CurrentPageIndex >= count;
            // This is ceiling division and requires a positive CurrentPageIndex. For example, 45
            // records at 20 per page gives 45/20 = 2, plus 1 for the remainder of 5, so 3 pages.
            // Setting the property also updates PageCount through the property's change callback.
            SetValue(PageCountProperty, count / CurrentPageIndex + (count % CurrentPageIndex > 0 ? 1 : 0));
        }

        public void Refresh()
        {
            DataTable.SetKey(SelectedFilter);
        }

        public void ClearPages()
        {
            // When the sync view is not initialized, unpinned items survive the reset in
            // pendingItems. They are later merged into page 0 or into the next ActivePage.
            SortableItemViewModel.Reset();
            if (!FileSystemSyncView.IsInitialized)
            {
                if (pendingItems == null)
                    pendingItems = new ObservableCollection<DeclinedItemArgs>();
                else
                    pendingItems.Clear();

                foreach (SortableItemViewModel page in groups)
                {
                    // The list is copied with ToArray before it is walked, and items already
                    // collected from earlier pages are not added twice.
                    DeclinedItemArgs[] unpinned = page.Items.Where(item => !item.IsPinned).ToArray();
                    foreach (DeclinedItemArgs item in unpinned)
                    {
                        if (!pendingItems.Contains(item))
                            pendingItems.Add(item);
                    }
                    // Every item not carried over loses its record, pinned items included. Pinned
                    // items get their record back from itemCache when the same label is fetched
                    // again.
                    foreach (DeclinedItemArgs item in page.Items)
                    {
                        if (!pendingItems.Contains(item))
                            item.DataObject = null;
                    }
                }
            }
            groups.Clear();
            // Clearing hasMorePages lets the fetch loops in GetDocuments, GetAllPages and the
            // window shifts start loading again.
            hasMorePages = false;
            if (secondaryGroups != null)
                secondaryGroups.Clear();
            currentGroup = null;
        }

        public IPageSource GetPage(int index)
        {
            return Groups[index];
        }

        /// <summary>
        /// Assigning a page also hands it the pending items.
        /// </summary>
        public SortableItemViewModel ActivePage
        {
            get
            {
                return currentGroup;
            }
            set
            {
                currentGroup = value;
                if (value != null)
                {
                    // Pending items are merged only once: pendingItems is set to null afterwards,
                    // so later assignments add nothing.
                    if (pendingItems != null)
                    {
                        foreach (DeclinedItemArgs item in pendingItems)
                        {
                            if (!value.Items.Contains(item))
                                value.Items.Add(item);
                        }
                        pendingItems = null;
                    }
                    // Keeps the sort column consistent with the column given to newly fetched
                    // pages.
                    value.sortColumn = RootCount;
                }
            }
        }

        /// <summary>
        /// Returns the same page as ActivePage, not the last element of groups.
        /// </summary>
        public IPageSource LastPage
        {
            get
            {
                return currentGroup;
            }
        }

        public void IncludeItem(DeclinedItemArgs item)
        {
            // DataObject is cast with as, so a record that is not a DataRecord4 is passed on as
            // null.
            DataTable.AddToEntitySet(item.DataObject as DataRecord4);
        }

        public void ExcludeItem(DeclinedItemArgs item)
        {
            DataTable.RemoveFromEntitySet(item.DataObject as DataRecord4);
        }

        public IDocumentEntity[] GetDocuments()
        {
            // With neither data source set, an empty array is returned instead of null.
            if (dataSource == null && extraSource == null)
                return new IDocumentEntity[0];

            List<DeclinedItemArgs> items = new List<DeclinedItemArgs>();
            // more starts true so the loop runs at least once. hasMorePages becomes true once a
            // fetch reports that nothing further can be loaded, which ends the loop.
            bool more = true;
            while (!hasMorePages && more)
                hasMorePages = !FetchPageBatch(out more);
            // more is false only when DataTable.Execute reported failure. Then the caller gets
            // null rather than a partial list.
            if (more)
            {
                foreach (SortableItemViewModel page in groups)
                    items.AddRange(page.Items);
                return items.ToArray();
            }
            else
                return null;
        }

        /// <summary>
        /// Works like GetDocuments but fetches deferred pages. Pages returned here may still have
        /// empty Items until AddPage fills them.
        /// </summary>
        public IPageSource[] GetAllPages()
        {
            if (dataSource == null && extraSource == null)
                return new IPageSource[0];

            List<SortableItemViewModel> pages = new List<SortableItemViewModel>();
            bool more = true;
            while (!hasMorePages && more)
                hasMorePages = !FetchPageBatchDeferred(out more);
            if (more)
            {
                foreach (SortableItemViewModel page in groups)
                    pages.Add(page);
                return pages.ToArray();
            }
            else
                return null;
        }

        public IPageSource[] GetSelectedPages()
        {
            if (dataSource == null && extraSource == null)
                return new IPageSource[0];

            // Moves the window forward by a full PageWindow and returns its contents. The result
            // is null when a fetch failed.
            bool more;
            ShiftWindowLocked(PageWindow, out more);
            if (more)
            {
                List<SortableItemViewModel> pages = new List<SortableItemViewModel>();
                foreach (SortableItemViewModel page in SecondaryGroups)
                    pages.Add(page);
                return pages.ToArray();
            }
            else
                return null;
        }

        /// <summary>
        /// A positive count moves the window forward and replaces it with up to count following
        /// pages. A negative count prepends earlier pages and trims the tail to pageWindow. The
        /// return value is the number of pages moved, signed like count, and 0 after a failed
        /// fetch.
        /// </summary>
        public int ShiftWindow(int count, out bool more)
        {
            more = true;
            if (count == 0)
                return 0;
            if (count > 0)
            {
                // The window continues at the page after its last one. Each page's PageCount
                // equals its index in groups.
                int start = GetNextPageIndex();
                // Batches are fetched until enough pages exist, loading has finished, or Execute
                // fails.
                while (start + count > groups.Count && !hasMorePages && more)
                    hasMorePages = !FetchPageBatch(out more);
                if (!more)
                    return 0;
                // Near the end the step is shortened. For example, with the window on pages 5–9,
                // count 5 and only 12 pages, count becomes 2 and the window becomes pages 10 and
                // 11.
                if (start + count > groups.Count)
                    count = groups.Count - start;
                for (int i = start; i < start + count; i++)
                    secondaryGroups.Add(groups[i]);
                // Trimming from the front leaves only the newly added pages in the window.
                while (count > 0 && secondaryGroups.Count > count)
                    secondaryGroups.RemoveAt(0);
                // With no data at all, a placeholder page is added to both lists so the window is
                // never empty.
                if (groups.Count == 0)
                {
                    SortableItemViewModel page = new SortableItemViewModel();
                    page.PageCount = 0;
                    groups.Add(page);
                    page.Items = new ObservableCollection<DeclinedItemArgs>();
                    page.FilteredItems = new ObservableCollection<DeclinedItemArgs>();
                    secondaryGroups.Add(page);
                }
                return count;
            }
            else
            {
                int back = -count;
                // This branch needs a window with at least one page, since it reads the first
                // page's index.
                int first = secondaryGroups[0].PageCount;
                // The step back is clamped so it cannot go before page 0.
                if (back > first)
                    back = first;
                // Inserting each page at position 0 while counting down keeps the window in
                // ascending order. For example, window 5–9 with count -3 inserts 4, 3 and 2,
                // giving pages 2–9.
                for (int i = first - 1; i >= first - back; i--)
                    secondaryGroups.Insert(0, groups[i]);
                // Then the window is cut back from the end to pageWindow pages; with pageWindow 5
                // that leaves pages 2–6.
                while (secondaryGroups.Count > pageWindow)
                    secondaryGroups.RemoveAt(pageWindow);
                return -back;
            }
        }

        public int ShiftWindowLocked(int count, out bool more)
        {
            more = true;
            if (count == 0)
                return 0;
            // Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
            if (!Dispatcher.CheckAccess())
            {
                bool done = true;
                // The recursive call runs entirely on the dispatcher thread. Its out value comes
                // back through the captured local done.
                int moved = (int)Dispatcher.Invoke(new Func<int>(() => ShiftWindowLocked(count, out done)));
                more = done;
                return moved;
            }
            lock (this)
            {
                if (count > 0)
                {
                    int start = GetNextPageIndex();
                    while (start + count > groups.Count && !hasMorePages && more)
                        hasMorePages = !FetchPageBatchDeferred(out more);
                    if (!more)
                        return 0;
                    if (start + count > groups.Count)
                        count = groups.Count - start;
                    // Appending and trimming happen on the dispatcher thread inside
                    // AppendWindowRange.
                    AppendWindowRange(start, count);
                    return count;
                }
                int back = -count;
                int first = secondaryGroups[0].PageCount;
                if (back > first)
                    back = first;
                for (int i = first - 1; i >= first - back; i--)
                    secondaryGroups.Insert(0, groups[i]);
                while (secondaryGroups.Count > pageWindow)
                    secondaryGroups.RemoveAt(pageWindow);
                return -back;
            }
        }

        /// <summary>
        /// Returns the index after the last page in the window, or 0 for an empty window, creating
        /// the window collection on first use. It runs on the dispatcher thread, marshalling itself
        /// there when needed.
        /// </summary>
        private int GetNextPageIndex()
        {
            if (!Dispatcher.CheckAccess())
            {
                return (int)Dispatcher.Invoke(new CountProvider(GetNextPageIndex));
            }
            int index = 0;
            if (secondaryGroups == null)
                secondaryGroups = new ObservableCollection<SortableItemViewModel>();
            else if (secondaryGroups.Count > 0)
                index = secondaryGroups[secondaryGroups.Count - 1].PageCount + 1;
            return index;
        }

        private void AppendWindowRange(int start, int count)
        {
            // Same append, trim and placeholder steps as ShiftWindow's forward branch, executed on
            // the dispatcher thread.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new CopyPagesInvoker(AppendWindowRange), start, count);
                return;
            }
            for (int i = start; i < start + count; i++)
                secondaryGroups.Add(groups[i]);
            while (count > 0 && secondaryGroups.Count > count)
                secondaryGroups.RemoveAt(0);
            if (groups.Count == 0)
            {
                SortableItemViewModel page = new SortableItemViewModel();
                page.PageCount = 0;
                groups.Add(page);
                page.Items = new ObservableCollection<DeclinedItemArgs>();
                page.FilteredItems = new ObservableCollection<DeclinedItemArgs>();
                secondaryGroups.Add(page);
            }
        }

        /// <summary>
        /// Loads up to maxPageLoads pages with full items. It returns true when callers should keep
        /// fetching: either Execute reported failure with more false, or every page came back full
        /// while fewer than maxPages pages exist. It returns false when loading is finished.
        /// </summary>
        private bool FetchPageBatch(out bool more)
        {
            more = true;
            // When the sync view is initialized a DataTable is required; otherwise fetching goes
            // ahead.
            bool canFetch = FileSystemSyncView.IsInitialized ? DataTable != null : true;
            if (!canFetch)
                return false;
            // Once as many pages are loaded as PageCount announces, loading is finished.
            if (groups.Count == PageCount)
                return false;

            FileRecord last = null;
            // Paging resumes after the last record of the previous page, taken from its anchor
            // item, or from Options when the page has no anchor item yet.
            if (groups != null && groups.Count > 0)
            {
                if (groups[groups.Count - 1].AnchorItem != null)
                    last = groups[groups.Count - 1].AnchorItem.DataObject;
                else
                    last = groups[groups.Count - 1].Options;
            }

            int loads = 0;
            while (loads < maxPageLoads)
            {
                List<FileRecord> records = new List<FileRecord>();
                IEnumerable<DataRecord4> result = DataTable.Execute(last, out more);
                if (!more)
                    return true;
                // Each page holds at most CurrentPageIndex records.
                result = result.Take(CurrentPageIndex);
                foreach (DataRecord4 record in result)
                    records.Add(record);
                // An empty result ends loading without adding a page.
                if (records.Count == 0)
                    return false;

                SortableItemViewModel page = new SortableItemViewModel();
                page.IsLoaded = true;
                // The page's index in groups, which the window code relies on.
                page.PageCount = groups.Count;
                last = records[records.Count - 1];
                page.sortColumn = RootCount;
                // New pages sort ascending while IsLoaded is true, which is its registered
                // default, and descending otherwise.
                page.sortDirections[RootCount] = IsLoaded ? SortableItemViewModel.SortDirection.Ascending : SortableItemViewModel.SortDirection.Descending;
                page.ItemAdded = Query;
                page.Document = this;
                // Anchor and hovered items are new items built for the last and first record. They
                // are separate from the objects placed in Items.
                page.AnchorItem = CreatePageItem(last);
                page.HoveredItem = CreatePageItem(records[0]);
                page.Items = new ObservableCollection<DeclinedItemArgs>();

                DeclinedItemArgs item;
                foreach (FileRecord record in records)
                {
                    // Pinned records reuse the cached item for their label, which is rebound to
                    // the new record. Their identity therefore survives ClearPages and reloads.
                    if (((RecordBase)record).IsPinned)
                    {
                        if (itemCache.TryGetValue(record.Label.ToString(), out item))
                            item.DataObject = record;
                        else
                        {
                            item = CreatePageItem(record);
                            itemCache.Add(record.Label.ToString(), item);
                        }
                    }
                    else
                        item = CreatePageItem(record);
                    item.page = page;
                    item.Provider = DataTable;
                    // Deleted items are left off the page, but a pinned one stays in itemCache.
                    if (!item.IsDeleted)
                        page.Items.Add(item);
                }

                // Only page 0 absorbs pending items, which are also exposed as its SortedItems.
                // pendingItems itself is kept.
                if (page.PageCount == 0 && pendingItems != null)
                {
                    page.SortedItems = pendingItems;
                    foreach (DeclinedItemArgs pending in pendingItems)
                    {
                        if (!pending.IsDeleted && !page.Items.Contains(pending))
                            page.Items.Add(pending);
                    }
                }
                groups.Add(page);
                // Options holds the page's last record; the next call resumes after it.
                page.Options = last;
                loads++;
                // A batch smaller than batchSize marks the end of data. For example, with
                // batchSize 50 a page of 30 returns false, and the caller sets hasMorePages.
                if (records.Count < batchSize)
                    return false;
            }
            return loads == maxPageLoads && groups.Count < maxPages;
        }

        /// <summary>
        /// Deferred variant of FetchPageBatch: each page keeps only its record sequence and gets an
        /// empty Items collection. Paging resumes from the last page's Options alone.
        /// </summary>
        private bool FetchPageBatchDeferred(out bool more)
        {
            more = true;
            bool canFetch = FileSystemSyncView.IsInitialized ? DataTable != null : true;
            if (!canFetch)
                return false;
            if (groups.Count == PageCount)
                return false;

            FileRecord last = null;
            if (groups != null && groups.Count > 0)
                last = groups[groups.Count - 1].Options;

            int loads = 0;
            while (loads < maxPageLoads)
            {
                int count = 0;
                // Pages are created and registered through the dispatcher because groups and the
                // page objects are bound to the UI thread, while this method may run on another
                // thread.
                SortableItemViewModel page = CreatePage();
                IEnumerable<DataRecord4> result = DataTable.Execute(last, out more);
                if (!more)
                    return true;
                result = result.Take(CurrentPageIndex);
                // The sequence is enumerated here, again in the loop below, and later by AddPage,
                // so Execute must return a sequence that yields the same records each time.
                if (result.FirstOrDefault() == null)
                    return false;
                page.Records = result;
                foreach (DataRecord4 record in result)
                {
                    // The loop only finds the last record and counts the page's records; no items
                    // are built here.
                    last = record;
                    count++;
                }
                // Registering on the dispatcher thread sets PageCount to the page's index in
                // groups.
                RegisterPage(page);
                page.Options = last;
                loads++;
                if (count < batchSize)
                    return false;
            }
            return loads == maxPageLoads && groups.Count < maxPages;
        }

        /// <summary>
        /// Constructs the page on the dispatcher thread, marshalling the call there when needed.
        /// </summary>
        private SortableItemViewModel CreatePage()
        {
            if (!Dispatcher.CheckAccess())
            {
                return (SortableItemViewModel)Dispatcher.Invoke(new CreatePageInvoker(CreatePage));
            }
            return new SortableItemViewModel();
        }

        private void RegisterPage(SortableItemViewModel page)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new NodeAction(RegisterPage), page);
                return;
            }
            // Read before the Add, so PageCount equals the page's index in groups.
            page.PageCount = groups.Count;
            page.sortColumn = RootCount;
            page.sortDirections[RootCount] = IsLoaded ? SortableItemViewModel.SortDirection.Ascending : SortableItemViewModel.SortDirection.Descending;
            page.ItemAdded = Query;
            page.Document = this;
            page.Items = new ObservableCollection<DeclinedItemArgs>();
            groups.Add(page);
        }

        /// <summary>
        /// Builds the items of a page created by FetchPageBatchDeferred. The IsLoaded flag makes a
        /// second call return at once.
        /// </summary>
        public void AddPage(IPageSource page)
        {
            if (page.IsLoaded)
                return;
            SortableItemViewModel target = page as SortableItemViewModel;
            // The page is marked loaded before Records is checked, so a page without records is
            // never retried.
            target.IsLoaded = true;
            List<FileRecord> records = new List<FileRecord>();
            if (target.Records == null)
                return;
            foreach (DataRecord4 record in target.Records)
                records.Add(record);

            DeclinedItemArgs item;
            foreach (FileRecord record in records)
            {
                // Same pinned-item reuse through itemCache as in FetchPageBatch.
                if (((RecordBase)record).IsPinned)
                {
                    if (itemCache.TryGetValue(record.Label.ToString(), out item))
                        item.DataObject = record;
                    else
                    {
                        item = CreatePageItem(record);
                        itemCache.Add(record.Label.ToString(), item);
                    }
                }
                else
                    item = CreatePageItem(record);
                item.page = target;
                item.Provider = DataTable;
                if (!item.IsDeleted)
                    target.Items.Add(item);
            }
            // Unlike FetchPageBatch, hovered and anchor items are the actual first and last items
            // on the page, and they are only set when the page has any.
            if (target.Items.Count > 0)
            {
                target.HoveredItem = target.Items[0];
                target.AnchorItem = target.Items[target.Items.Count - 1];
            }
            // Page 0 takes the pending items, as in FetchPageBatch.
            if (target.PageCount == 0 && pendingItems != null)
            {
                target.SortedItems = pendingItems;
                foreach (DeclinedItemArgs pending in pendingItems)
                {
                    if (!pending.IsDeleted && !target.Items.Contains(pending))
                        target.Items.Add(pending);
                }
            }
        }

        public static DeclinedItemArgs CreatePageItem(FileRecord record)
        {
            return new DeclinedItemArgs(record);
        }

        /// <summary>
        /// Rebinds an item to the record for fileId. When no record is found, the item keeps its
        /// old record but still takes the provider; without a DataTable nothing changes.
        /// </summary>
        public void BindItemByKey(DeclinedItemArgs item, string fileId)
        {
            QueryProvider provider = DataTable;
            if (provider != null)
            {
                FileRecord record = provider.FindDataEntry(fileId);
                if (record != null)
                    item.DataObject = record;
                item.Provider = provider;
            }
        }

        /// <summary>
        /// Returns the cached item for the record's label, rebound to the current record, or caches
        /// a new one. Unlike paging, this caches unpinned records too. Returns null when there is
        /// no DataTable or no record matches fileId.
        /// </summary>
        public DeclinedItemArgs GetItemByKey(string fileId)
        {
            QueryProvider provider = DataTable;
            if (provider == null)
                return null;

            FileRecord record = provider.FindDataEntry(fileId);
            if (record != null)
            {
                DeclinedItemArgs item;
                if (itemCache.TryGetValue(record.Label.ToString(), out item))
                    item.DataObject = record;
                else
                {
                    item = CreatePageItem(record);
                    itemCache.Add(record.Label.ToString(), item);
                }
                item.Provider = provider;
                return item;
            }
            else
                return null;
        }

        public void SetAutoSave(bool enabled)
        {
            // Whatever the argument, the shared item cache is emptied, so later fetches build new
            // items for pinned records.
            itemCache.Clear();
        }

        public static readonly System.Windows.DependencyProperty TitleProperty = System.Windows.DependencyProperty.Register("Title9", typeof(string), typeof(FileGridView),
            new System.Windows.UIPropertyMetadata(null));

        public static readonly System.Windows.DependencyProperty NameProperty = System.Windows.DependencyProperty.Register("Name", typeof(string), typeof(FileGridView),
            new System.Windows.UIPropertyMetadata(null));

        public static readonly System.Windows.DependencyProperty CaptionProperty = System.Windows.DependencyProperty.Register("Caption", typeof(string), typeof(FileGridView),
            new System.Windows.UIPropertyMetadata(null));

        /// <summary>
        /// The change callback copies each new value into PageCount, which FetchPageBatch compares
        /// with the number of loaded pages.
        /// </summary>
        public static readonly System.Windows.DependencyProperty PageCountProperty = System.Windows.DependencyProperty.Register("PageCount", typeof(int), typeof(FileGridView),
            new System.Windows.UIPropertyMetadata(0, (o, e) => { (o as FileGridView).PageCount = (int)e.NewValue; }));

        public static readonly System.Windows.DependencyProperty IsLoadedProperty = System.Windows.DependencyProperty.Register("IsLoaded", typeof(bool), typeof(FileGridView),
            new System.Windows.UIPropertyMetadata(true));

        public static readonly System.Windows.Input.RoutedCommand PageCommand1 = new System.Windows.Input.RoutedCommand("PageCommand1", typeof(FileGridView));
        public static readonly System.Windows.Input.RoutedCommand PageCommand2 = new System.Windows.Input.RoutedCommand("PageCommand2", typeof(FileGridView));
        public static readonly System.Windows.Input.RoutedCommand PageCommand3 = new System.Windows.Input.RoutedCommand("PageCommand3", typeof(FileGridView));
        public static readonly System.Windows.Input.RoutedCommand PageCommand4 = new System.Windows.Input.RoutedCommand("PageCommand4", typeof(FileGridView));
        public static readonly System.Windows.Input.RoutedCommand PageCommand5 = new System.Windows.Input.RoutedCommand("PageCommand5", typeof(FileGridView));

        private static FilterExpression currentQueryValue = null;

        /// <summary>
        /// Static and shared by every grid. Keys are record labels as strings, and entries stay
        /// until SetAutoSave clears them.
        /// </summary>
        private static Dictionary<string, DeclinedItemArgs> itemCache = new Dictionary<string, DeclinedItemArgs>();

        /// <summary>
        /// Base provider that adds lookup of a single record by file id. Both identifier properties
        /// return the same constant.
        /// </summary>
        public abstract class QueryProvider : IQueryCopy
        {
            public abstract FileRecord FindDataEntry(string fileId);

            public override string ProviderKey
            {
                get
                {
                    return "_420694574";
                }
            }

            public override string ProviderId
            {
                get
                {
                    return "_420694574";
                }
            }

            protected QueryProvider()
            {
            }
        }

        /// <summary>
        /// Provider for child nodes: it holds no data of its own and hands column formatting on to
        /// the provider of each node's target.
        /// </summary>
        public class ChildQueryProvider : IQueryCopy
        {
            public override string ProviderKey
            {
                get
                {
                    return "_420694574";
                }
            }

            public override string ProviderId
            {
                get
                {
                    return "_420694574";
                }
            }

            public override FilterExpression CreateQuery()
            {
                return null;
            }

            private FileNode[] children = null;

            public ChildQueryProvider(FileNode[] nodes)
            {
                children = nodes;
            }

            public override IQueryCopy Clone()
            {
                // The clone holds the same children array and copies ParameterExpr.
                return new ChildQueryProvider(children) { ParameterExpr = ParameterExpr };
            }

            public override string FormatColumn(RecordBase item, string Name, ref int depth, ref bool isMember, out bool hasValue, out bool success)
            {
                // Column lookup by name always succeeds with an empty string and still counts one
                // level of depth.
                success = true;
                hasValue = true;
                depth = depth + 1;
                return "";
            }

            public override string FormatColumn(RecordBase item, FileNode node, ref int depth, ref bool isMember, out bool hasValue, out bool success)
            {
                // Each hop through a child provider adds 1 to depth before delegating. For
                // example, two nested child providers raise depth by 2 before the target provider
                // formats the column.
                depth = depth + 1;
                return node.Target.Provider.FormatColumn(item, node.Target, ref depth, ref isMember, out hasValue, out success);
            }

            public override string FormatColumn(RecordBase item, FileNode node, bool Prefix, ref int depth, ref bool isMember, out bool hasValue, out bool success)
            {
                depth = depth + 1;
                return node.Target.Provider.FormatColumn(item, node.Target, Prefix, ref depth, ref isMember, out hasValue, out success);
            }
        }

        public abstract partial class ExpressionQueryProvider<ItemType> : QueryProvider where ItemType : FileRecord
        {
            /// <summary>
            /// Returns records following anchor, or from the start when anchor is null, and reports
            /// in success whether the query ran.
            /// </summary>
            public abstract IEnumerable<ItemType> Execute(FileRecord anchor, out bool success);

            public IEnumerable<ItemType> Source = null;
            protected ParameterExpression parameterExpr = null;
            protected FilterExpression CacheKey = null;
            protected FilterExpression LastKey = null;
            protected Expression<Func<ItemType, bool>> FilterExpression = null;
            /// <summary>
            /// Compiled form of FilterExpression.
            /// </summary>
            protected Func<ItemType, bool> CompiledFilter = null;
            public string FilterText = "";

            public ExpressionQueryProvider()
            {
            }

            public bool CanWrite
            {
                get
                {
                    // True when Source is an IQueryable or a List of the item type.
                    return Source is IQueryable<ItemType> || Source is List<ItemType>;
                }
            }

            public override FilterExpression CreateQuery()
            {
                // A new instance on every call. BuildFilter relies on this to test whether
                // ParseFilter returned the very query it was given.
                return new MediaCriteria();
            }

            /// <summary>
            /// Without an anchor, success is true and both outputs stay null. Otherwise the filter
            /// text is built for the anchor, and a compiled predicate is cached under the anchor
            /// label plus that text. For example, label "7" with text "x" gives key "7_(x)".
            /// </summary>
            protected virtual void BuildFilter(FileRecord anchor, string[] Keys, ParameterExpression parameter, out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool success)
            {
                success = true;
                expression = null;
                predicate = null;
                if (anchor != null)
                {
                    string text = ComposeFilterText(anchor, Keys, out success);
                    if (!success)
                        return;
                    string key = anchor.Label + "_(" + text + ")";
                    ArrayList entry = null;
                    // A cache hit also needs the stored parameter to be the same
                    // ParameterExpression object; otherwise the entry is rebuilt and overwritten.
                    if (!StringQueryCache.TryGetValue(key, out entry) || entry[2] as ParameterExpression != parameter)
                    {
                        FilterExpression query = CreateQuery();
                        FilterExpression parsed = ParseFilter(query, text);
                        // Only when parsing returns the query object itself is an expression
                        // built. In every other case the outputs stay null while success stays
                        // true.
                        if (parsed != null && ReferenceEquals(query, parsed))
                        {
                            // The anchor is embedded as a constant, so each compiled predicate
                            // belongs to one anchor record; this is why the key starts with its
                            // label.
                            ConstantExpression constant = Expression.Constant(anchor);
                            string message;
                            Expression body = parsed.ToExpression(parameter, constant, false, out message);
                            expression = Expression.Lambda<Func<ItemType, bool>>(body, new ParameterExpression[] { parameter });
                            predicate = expression.Compile();
                            if (entry == null)
                            {
                                // Slot layout of each cache entry: 0 the expression, 1 the
                                // compiled predicate, 2 the parameter it was built with.
                                entry = new ArrayList();
                                entry.Add(expression);
                                entry.Add(predicate);
                                entry.Add(parameter);
                                StringQueryCache.Add(key, entry);
                            }
                            else
                            {
                                entry[0] = expression;
                                entry[1] = predicate;
                                entry[2] = parameter;
                            }
                        }
                    }
                    else
                    {
                        expression = entry[0] as Expression<Func<ItemType, bool>>;
                        predicate = entry[1] as Func<ItemType, bool>;
                    }
                }
            }

            /// <summary>
            /// Maps a supported column name to a member path made of a fixed prefix, Path and the
            /// member name, and sets isMember. Optional columns whose value on the resolved record
            /// is null yield "null" with hasValue false. Unknown names give an empty string with
            /// success false, and depth is left unchanged.
            /// </summary>
            public override string FormatColumn(RecordBase item, string Name, ref int depth, ref bool isMember, out bool hasValue, out bool success)
            {
                hasValue = true;
                success = true;
                // The resolved record is only read for the null checks of the three optional
                // columns.
                ItemType record = ResolvePath(item, false);
                string result;
                switch (Name)
                {
                    case "FileID":
                        isMember = true;
                        result = "_2049591891." + Path + "Label";
                        break;
                    case "MediaUri":
                        isMember = true;
                        result = "_2049591891." + Path + "__1393520307";
                        break;
                    case "MediaCopyright":
                        isMember = true;
                        if (record.__147452562 == null)
                        {
                            hasValue = false;
                            result = "null";
                        }
                        else
                            result = "_2049591891." + Path + "__147452562";
                        break;
                    case "MediaDescription":
                        isMember = true;
                        if (record._1679200658 == null)
                        {
                            hasValue = false;
                            result = "null";
                        }
                        else
                            result = "_2049591891." + Path + "_1679200658";
                        break;
                    case "MediaRating":
                        isMember = true;
                        if (!record.__592675569.HasValue)
                        {
                            hasValue = false;
                            result = "null";
                        }
                        else
                            result = "_2049591891." + Path + "__592675569";
                        break;
                    default:
                        success = false;
                        result = "";
                        break;
                }
                return result;
            }

            public override string FormatColumn(RecordBase item, FileNode node, ref int depth, ref bool isMember, out bool hasValue, out bool success)
            {
                // Forwards to the overload that takes a prefix flag, passing true.
                return FormatColumn(item, node, true, ref depth, ref isMember, out hasValue, out success);
            }
        }
    }
}
