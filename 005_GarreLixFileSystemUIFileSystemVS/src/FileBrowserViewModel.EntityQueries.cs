/*
 * Pages records from a query source into TreeNode pages and keeps a sliding window of those pages
 * for display, as one part of FileBrowserViewModel. ApplyFilter clears the loaded pages, refreshes
 * DataTable with the filter and sets PageCount from the item count. The loaders then fetch
 * CurrentPageIndex records at a time, each query starting from the Store record of the last page,
 * and append pages to groupItems whose PageCount equals their index there. TryLoadNextPage builds
 * full pages on the calling thread, while TryLoadNextPageSync creates empty pages through the
 * Dispatcher and leaves their items to AddPage. ShiftWindow and ShiftWindowSynced move
 * sortedGroups forward or back over groupItems, loading pages as needed. Pinned records share
 * wrappers through the static itemCache, and the nested query classes turn filter nodes into
 * member paths and compiled predicates.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Linq;
	using System.Linq.Expressions;
	using System.Windows;
	using System.Windows.Input;
	using System.Collections.ObjectModel;
	using System.Threading;
    using GarreLix.FileSystem.UI.FileSystemVShellDB;

    using FS = GarreLix.FileSystem.Data.FileSystemVShellDB;

    using System.Windows.Threading;
    using System.Runtime.CompilerServices;
    using System.Collections;
    using System.Diagnostics.CodeAnalysis;

    public partial class FileBrowserViewModel : DependencyObject, IPagedDocument
	{
        public static readonly DependencyProperty TitleProperty =
                                                                         DependencyProperty.Register("Title6", typeof(string), typeof(FileBrowserViewModel), new UIPropertyMetadata(null));

        public static readonly DependencyProperty NameProperty =
                                                                         DependencyProperty.Register("Name", typeof(string), typeof(FileBrowserViewModel), new UIPropertyMetadata(null));

        public static readonly DependencyProperty LabelProperty =
                                                                         DependencyProperty.Register("Label", typeof(string), typeof(FileBrowserViewModel), new UIPropertyMetadata(null));

        /// <summary>
        /// The change callback copies every new value into the instance's PageCount member, so the
        /// SetValue call in ApplyFilter also sets the PageCount that TryLoadNextPage compares with
        /// groupItems.Count.
        /// </summary>
        public static readonly DependencyProperty PageCountProperty =
                                                                         DependencyProperty.Register("PageCount", typeof(int), typeof(FileBrowserViewModel), new UIPropertyMetadata(0,
                                                                                                           delegate(DependencyObject o, DependencyPropertyChangedEventArgs e)
                                                                                                           {
                                                                                                               (o as FileBrowserViewModel).PageCount = (int)e.NewValue;
                                                                                                           }));

        /// <summary>
        /// Defaults to true; the page loaders record the opposite ExpandState in each page, so true
        /// stores Descending and false stores Ascending.
        /// </summary>
        public static readonly DependencyProperty IsAscendingProperty =
                                                                         DependencyProperty.Register("IsAscending", typeof(bool), typeof(FileBrowserViewModel), new UIPropertyMetadata(true));

        /// <summary>
        /// These routed commands carry only a name and this owner type; whatever runs when they
        /// fire comes from the command bindings that handle them.
        /// </summary>
        public static readonly RoutedCommand FirstPageCommand = new RoutedCommand("FirstPageCommand", typeof(FileBrowserViewModel));

        public static readonly RoutedCommand PreviousPageCommand = new RoutedCommand("PreviousPageCommand", typeof(FileBrowserViewModel));

        public static readonly RoutedCommand NextPageCommand = new RoutedCommand("NextPageCommand", typeof(FileBrowserViewModel));

        public static readonly RoutedCommand LastPageCommand = new RoutedCommand("LastPageCommand", typeof(FileBrowserViewModel));

        public static readonly RoutedCommand RefreshCommand = new RoutedCommand("RefreshCommand", typeof(FileBrowserViewModel));

        /// <summary>
        /// Rebuilds paging from scratch: every loaded page and the window are dropped first, so the
        /// next load starts again from page 0 with a null starting record. CurrentPageIndex serves
        /// as the number of records per page here and must be nonzero, because it is the divisor
        /// below.
        /// </summary>
        public void ApplyFilter(FilterExpression filter)
        {
            ResetPages();
            DataTable.Refresh(filter);

            totalCount = DataTable.CountItems();

            int count = totalCount;

            // With no filter and no items, a single empty page is added so views still have page 0
            // to show, and the count is treated as one item to give one page.
            if (filter == null && totalCount == 0)
            {
                var page = new TreeNode();
                page.PageCount = 0;

                groupItems.Add(page);

                page.Items = new ObservableCollection<ShareEntryChangeRecord>();

                page.CurrentView = new ObservableCollection<ShareEntryChangeRecord>();

                count = 1;
            }

            hasMorePages = (CurrentPageIndex >= count);
            // Ceiling division of the item count by the page size: 25 items with CurrentPageIndex
            // 10 give 25 / 10 = 2 plus 1 for the remainder 5, so 3 pages; 20 items give exactly 2.
            // The placeholder case gives 1 / 10 = 0 plus 1, so 1 page.
            SetValue(PageCountProperty, count / CurrentPageIndex + (count % CurrentPageIndex > 0 ? 1 : 0));
        }

        /// <summary>
        /// Unlike ApplyFilter, this re-runs the query with Filter2 but leaves the loaded pages, the
        /// window, totalCount and PageCount as they are.
        /// </summary>
        public void Refresh()
        {
            DataTable.Refresh(Filter2);
        }


        /// <summary>
        /// Clears all paging state so loading restarts at page 0. Before the sync view is
        /// initialized, items that aren't entity backed are carried over in cachedItems, which
        /// later loads merge into page 0 and which setting ActiveGroup merges into that page.
        /// </summary>
        public void ResetPages()
        {
            TreeNode.Reset();

            if (FileSystemSyncView.IsInitialized == false)
            {
                // An existing collection is cleared rather than replaced, so any page whose
                // AlternateView still points at it sees the new contents.
                if (cachedItems == null) cachedItems = new ObservableCollection<ShareEntryChangeRecord>();
                else cachedItems.Clear();

                ShareEntryChangeRecord[] lEntities;

                foreach (var page in groupItems)
                {
                    // The filter is copied into an array first, so the loop below doesn't
                    // enumerate a query over page.Items while cachedItems changes.
                    lEntities = page.Items.Where(x => x.IsEntityBacked == false).ToArray();

                    foreach (var e in lEntities)
                    {
                        var entity = e;
                        if (cachedItems.Contains(entity) == false) cachedItems.Add(entity);
                    }

                    // Items carried over in cachedItems keep their Record; every other item on the
                    // page has its Record set to null before the page is discarded.
                    foreach (var e in page.Items)
                    {
                        var entity = e;
                        if (cachedItems.Contains(entity) == false) entity.Record = null;
                    }
                }
            }

            groupItems.Clear();

            // With isPaged false, the load loops in GetDocuments, Rows, GetAllPages and the window
            // shifts run again.
            isPaged = false;
            if (sortedGroups != null) sortedGroups.Clear();

            currentPage = null;
        }

        public IPageSource GetPage(int i)
        {
            return Groups[i];
        }


        /// <summary>
        /// Reading gives the same page as LastPage. Setting a non-null page merges any carried-over
        /// cachedItems into it, skipping items already present, and selects PageNumber on it;
        /// setting null only clears the current page.
        /// </summary>
        public TreeNode ActiveGroup
        {
            get { return currentPage; }
            set
            {
                currentPage = value;
                if (value != null)
                {
                    if (cachedItems != null)
                    {
                        foreach (var entity in cachedItems)
                        {
                            if (value.Items.Contains(entity) == false) value.Items.Add(entity);
                        }

                        // Nulling the collection makes the merge happen once, and it also stops
                        // TryLoadNextPage and AddPage from merging these items into page 0 later.
                        cachedItems = null;
                    }

                    value.SelectedIndex = PageNumber;
                }
            }
        }

        public IPageSource LastPage
        {
            get { return currentPage; }
        }


        public void DetachItem(ShareEntryChangeRecord item)
        {
            // DetachItem takes the record out of the table's set, and AttachItem puts it in; the
            // two calls are the mirror of each other.
            DataTable.RemoveFromSet(item.Record as FS.FileEntry18);
        }

        public void AttachItem(ShareEntryChangeRecord item)
        {
            DataTable.AddToSet(item.Record as FS.FileEntry18);
        }

        /// <summary>
        /// Returns an empty array when neither source is set and null when a page query fails.
        /// Otherwise it first loads every remaining page, because TryLoadNextPage returns true
        /// while more pages may follow, and then flattens the items of all pages in page order.
        /// </summary>
        public IDocumentEntity[] GetDocuments()
        {
            if (dataSource == null && metaSource == null) return new IDocumentEntity[0];

            Boolean ok = true;

            List<ShareEntryChangeRecord> list = new List<ShareEntryChangeRecord>();

            while (isPaged == false && ok) isPaged = !TryLoadNextPage(out ok);

            if (ok)
            {
                foreach (var page in groupItems) list.AddRange(page.Items);

                return list.ToArray();
            }
            else return null;
        }

        /// <summary>
        /// As an iterator, this loads nothing until enumeration starts. It yields nothing when
        /// DataTable is null or a page query fails, where GetDocuments would return null. Otherwise
        /// it loads every remaining page first and then yields each page's items in order.
        /// </summary>
        public IEnumerable<ShareEntryChangeRecord> Rows
        {
            get
            {

                var lq = DataTable;

                if (lq == null) yield break;

                Boolean ok = true;

                while (isPaged == false && ok) isPaged = !TryLoadNextPage(out ok);
                if (ok)
                {
                    for (int i = 0; i < groupItems.Count; i++)
                    {
                        foreach (var entity in groupItems[i].Items) yield return entity;
                    }
                }
            }
        }

        /// <summary>
        /// Loads through TryLoadNextPageSync, so it can run off the dispatcher thread. Pages loaded
        /// by this call hold only SourceRecords and stay empty until AddPage fills them.
        /// </summary>
        public IPageSource[] GetAllPages()
        {
            if (dataSource == null && metaSource == null) return new IPageSource[0];

            Boolean ok = true;

            List<TreeNode> list = new List<TreeNode>();

            while (isPaged == false && ok) isPaged = !TryLoadNextPageSync(out ok);

            if (ok)
            {
                foreach (var page in groupItems) list.Add(page);

                return list.ToArray();
            }
            else return null;
        }

        /// <summary>
        /// Each call moves the window forward by BlockSize pages, loading pages if needed, and then
        /// copies SelectedPages. The number of pages moved is discarded; null means a page query
        /// failed.
        /// </summary>
        public IPageSource[] GetSelectedPages()
        {
            if (dataSource == null && metaSource == null) return new IPageSource[0];

            bool ok;
            ShiftWindowSynced(BlockSize, out ok);

            if (ok == true)
            {
                var list = new List<TreeNode>();

                foreach (var page in SelectedPages) list.Add(page);

                return list.ToArray();
            }
            else return null;
        }

        /// <summary>
        /// Moves the window of sortedGroups over groupItems and returns the signed number of pages
        /// moved. Forward, with the window on pages 0 to 4 and delta 5, it loads up to page 9,
        /// appends pages 5 to 9 and trims from the front down to 5 pages, giving pages 5 to 9. With
        /// only 7 pages, delta is clamped to 2 and the window becomes pages 5 and 6.
        /// </summary>
        public int ShiftWindow(int delta, out bool ok)
        {
            ok = true;

            if (delta == 0) return 0;
            else if (delta > 0)
            {
                // GetWindowStart also creates sortedGroups on first use, which the Add calls below
                // rely on.
                var start = GetWindowStart();

                while (start + delta > groupItems.Count && isPaged == false && ok) isPaged = !TryLoadNextPage(out ok);

                // A failed query reports 0 pages moved and leaves the window as it was.
                if (!ok) return 0;

                if (start + delta > groupItems.Count) delta = groupItems.Count - start;

                for (int i = start; i < start + delta; i++) sortedGroups.Add(groupItems[i]);

                while (delta > 0 && sortedGroups.Count > delta) sortedGroups.RemoveAt(0);

                // With nothing loaded at all, an empty page 0 is placed in both lists so the
                // window never ends up empty.
                if (groupItems.Count == 0)
                {
                    var page = new TreeNode();

                    page.PageCount = 0;

                    groupItems.Add(page);

                    page.Items = new ObservableCollection<ShareEntryChangeRecord>();

                    page.CurrentView = new ObservableCollection<ShareEntryChangeRecord>();

                    sortedGroups.Add(page);
                }

                return delta;
            }
            else
            {
                // Backward moves go at most to page 0. Each page's PageCount is its index in
                // groupItems, so the first window page's number tells how many pages lie before
                // it.
                if (sortedGroups == null || sortedGroups.Count == 0) return 0;

                int back = -delta;

                int first = sortedGroups[0].PageCount;

                if (back > first) back = first;

                // Inserting at index 0 from the nearest page downward leaves the window in
                // ascending order. For example, with the window starting at page 3 and delta -5,
                // back is clamped to 3, pages 2, 1 and 0 are inserted, and the result is -3.
                for (int i = first - 1; i >= first - back; i--) sortedGroups.Insert(0, groupItems[i]);

                while (sortedGroups.Count > blockSize) sortedGroups.RemoveAt(blockSize);

                return -back;
            }
        }

        /// <summary>
        /// Does the same job as ShiftWindow, but loads through TryLoadNextPageSync and performs
        /// every change to sortedGroups on the dispatcher thread.
        /// </summary>
        public int ShiftWindowSynced(int delta, out bool ok)
        {
            ok = true;

            if (delta == 0) return 0;
            // Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
            if (!Dispatcher.CheckAccess())
            {
                bool done = true;
                // Dispatcher.Invoke blocks until the nested call finishes and returns its result
                // boxed as an object; the lambda captures done, so the nested call's ok is copied
                // out afterwards.
                int moved = (int)Dispatcher.Invoke(new Func<int>(() => ShiftWindowSynced(delta, out done)));
                ok = done;
                return moved;
            }
            else
            {
                // Passing lockTaken by ref lets the finally block release the monitor only if
                // Enter actually acquired it. The monitor is re-entrant, so the nested calls below
                // can take it again on the same thread.
                bool lockTaken = false;

                try
                {
                    Monitor.Enter(this, ref lockTaken);

                    if (delta > 0)
                    {
                        var start = GetWindowStart();

                        while (start + delta > groupItems.Count && isPaged == false && ok) isPaged = !TryLoadNextPageSync(out ok);

                        if (!ok) return 0;

                        if (start + delta > groupItems.Count) delta = groupItems.Count - start;

                        AppendWindow(start, delta);

                        return delta;
                    }
                    else
                    {
                        return PrependWindow(delta);
                    }
                }
                finally
                {
                    if (lockTaken == true) Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Returns the groupItems index just after the last page in the window: if the window ends
        /// on page 4, the result is 5. An empty or missing window starts at 0. It runs on the
        /// dispatcher thread, because it may create sortedGroups.
        /// </summary>
        private int GetWindowStart()
        {
            if (this.Dispatcher.CheckAccess() == false)
            {
                return (int)this.Dispatcher.Invoke((CountProvider)GetWindowStart);
            }
            else
            {
                int start = 0;

                if (sortedGroups == null) sortedGroups = new ObservableCollection<TreeNode>();
                else if (sortedGroups.Count > 0) start = sortedGroups[sortedGroups.Count - 1].PageCount + 1;

                return start;
            }
        }

        /// <summary>
        /// The same backward move as in ShiftWindow, marshalled onto the dispatcher thread; it
        /// returns minus the number of pages inserted, or 0 when there is no window.
        /// </summary>
        private int PrependWindow(int delta)
        {
            if (this.Dispatcher.CheckAccess() == false)
            {
                return (int)this.Dispatcher.Invoke(PrependWindow, delta);
            }
            else
            {
                if (sortedGroups == null || sortedGroups.Count == 0) return 0;

                int back = -delta;

                int i = sortedGroups[0].PageCount;

                if (back > i) back = i;

                for (int x = i - 1; x >= i - back; x--) sortedGroups.Insert(0, groupItems[x]);

                while (sortedGroups.Count > blockSize) sortedGroups.RemoveAt(blockSize);

                return -back;
            }
        }

        /// <summary>
        /// Appends count pages from start and trims the front so that only the new pages remain,
        /// adding an empty page 0 when nothing is loaded. It runs on the dispatcher thread, so the
        /// bound observable collection changes there.
        /// </summary>
        private void AppendWindow(int start, int count)
        {
            if (this.Dispatcher.CheckAccess() == false)
            {
                this.Dispatcher.Invoke((RangeCallback)AppendWindow, start, count);
            }
            else
            {
                for (int i = start; i < start + count; i++) sortedGroups.Add(groupItems[i]);

                while (count > 0 && sortedGroups.Count > count) sortedGroups.RemoveAt(0);

                if (groupItems.Count == 0)
                {
                    var page = new TreeNode();

                    page.PageCount = 0;

                    groupItems.Add(page);

                    page.Items = new ObservableCollection<ShareEntryChangeRecord>();

                    page.CurrentView = new ObservableCollection<ShareEntryChangeRecord>();

                    sortedGroups.Add(page);
                }
            }
        }

        /// <summary>
        /// Loads up to pagesToLoad pages on the calling thread. It returns false when paging is
        /// finished (no source, PageCount reached, an empty query, or a page shorter than
        /// minRecordsPerPage) and true when more pages may follow. A failed query returns true with
        /// ok false, so callers stop their loops without setting isPaged, and a later call tries
        /// again.
        /// </summary>
        private bool TryLoadNextPage(out bool ok)
        {
            ok = true;

            // An initialized view with no DataTable counts as fully paged rather than as a
            // failure.
            if (FileSystemSyncView.IsInitialized == true && DataTable == null) return false;

            if (groupItems.Count == PageCount) return false;

            FS.ShareInfoB lFrom = null;

            // Paging is keyset based: the next query continues after the last loaded page's Store
            // record, which a page still waiting for its items in AddPage holds too.
            if (groupItems != null && groupItems.Count > 0) lFrom = groupItems[groupItems.Count - 1].Store;

            int pnum = 0;

            for (; pnum < pagesToLoad; pnum++)
            {
                var src = new List<FS.ShareInfoB>();

                var select = DataTable.QueryRecords(lFrom, out ok);

                if (!ok) return true;

                // At most CurrentPageIndex records make one page; the query itself starts at
                // lFrom.
                select = select.Take(CurrentPageIndex);

                foreach (var item in select) src.Add(item);

                if (src.Count == 0) return false;

                var page = new TreeNode();

                page.IsLoaded = true;

                // A page's PageCount is its index in groupItems, assigned before the Add below;
                // the window code indexes groupItems with it.
                page.PageCount = groupItems.Count;

                // The last record of this page becomes the starting point for the next page in
                // this loop and, through Store, for the next call.
                lFrom = src[src.Count - 1];

                page.SelectedIndex = PageNumber;
                page.PreviousStates[PageNumber] = (IsAscending == true ? TreeNode.ExpandState.Descending : TreeNode.ExpandState.Ascending);

                page.ItemAdded = CurrentQuery;

                page.Owner = this;

                // CreateItem always builds a new wrapper, so Focused and Anchor are separate
                // objects from the entries placed in page.Items, even for pinned records.
                page.Focused = CreateItem(lFrom);
                page.Anchor = CreateItem(src[0]);

                page.Items = new ObservableCollection<ShareEntryChangeRecord>();

                foreach (var item in src)
                {
                    ShareEntryChangeRecord entity;

                    // Pinned records reuse the wrapper stored in the static itemCache under their
                    // __390303800 value, with that wrapper's Record updated to the fresh record.
                    // Unpinned records always get a new wrapper.
                    if (((FS.RecordBase)item).IsPinned == true)
                    {
                        if (itemCache.TryGetValue(item.__390303800.ToString(), out entity)) entity.Record = item;
                        else
                        {
                            entity = CreateItem(item);
                            itemCache.Add(item.__390303800.ToString(), entity);
                        }
                    }
                    else entity = CreateItem(item);

                    entity.Page = page;

                    entity.Repository = DataTable;

                    // Hidden items are still wrapped and cached but aren't shown on the page.
                    if (entity.IsHidden == false) page.Items.Add(entity);
                }

                // Items carried over by ResetPages are merged only into page 0, which also keeps
                // the carried-over collection as its AlternateView.
                if (page.PageCount == 0 && cachedItems != null)
                {
                    page.AlternateView = cachedItems;

                    foreach (var e in cachedItems)
                    {
                        var entity = e;
                        if (entity.IsHidden == false && page.Items.Contains(entity) == false) page.Items.Add(entity);
                    }
                }


                groupItems.Add(page);

                page.Store = lFrom;

                // A page with fewer than minRecordsPerPage records is taken to be the last one, so
                // loading stops there.
                if (src.Count < minRecordsPerPage) return false;
            }

            // True only when all pagesToLoad pages were filled and fewer than pageCount pages
            // exist: with pagesToLoad 3 and pageCount 10, three full pages bringing the total to 6
            // return true.
            return (pnum == pagesToLoad && groupItems.Count < pageCount);
        }

        /// <summary>
        /// Works like TryLoadNextPage but can run on any thread: the queries run on the caller's
        /// thread, while page objects are created and added to groupItems through the Dispatcher.
        /// The pages are left without items; AddPage fills them later from SourceRecords.
        /// </summary>
        private bool TryLoadNextPageSync(out bool ok)
        {
            ok = true;

            if (FileSystemSyncView.IsInitialized == true && DataTable == null) return false;

            if (groupItems.Count == PageCount) return false;

            FS.ShareInfoB lFrom = null;

            if (groupItems != null && groupItems.Count > 0) lFrom = groupItems[groupItems.Count - 1].Store;

            int pnum = 0;

            for (; pnum < pagesToLoad; pnum++)
            {
                int src = 0;

                var page = CreatePage();

                var select = DataTable.QueryRecords(lFrom, out ok);

                if (!ok) return true;

                select = select.Take(CurrentPageIndex);


                // When the query yields no records, the page made by CreatePage is discarded
                // without being added, and paging ends.
                if (select.FirstOrDefault() == null) return false;

                // SourceRecords keeps the deferred Take sequence rather than a copy, so AddPage
                // enumerates it again when it fills the page.
                page.SourceRecords = select;

                foreach (var item in select)
                {
                    lFrom = item;
                    src++;
                }

                // Numbering and adding the page happens on the dispatcher thread, so groupItems
                // only changes there on this path.
                InitializePage(page);

                // Store is set after the page is in groupItems; the next call starts its query
                // from it.
                page.Store = lFrom;

                if (src < minRecordsPerPage)
                    return false;
            }

            return (pnum == pagesToLoad && groupItems.Count < pageCount);
        }

        private TreeNode CreatePage()
        {
            if (this.Dispatcher.CheckAccess() == false)
            {
                return (TreeNode)this.Dispatcher.Invoke((ItemProvider)CreatePage);
            }
            else
            {
                return new TreeNode();
            }
        }

        /// <summary>
        /// Gives the page its number and query settings and adds it to groupItems with an empty
        /// Items collection; Anchor and Focused stay unset until AddPage runs.
        /// </summary>
        private void InitializePage(TreeNode page)
        {
            if (this.Dispatcher.CheckAccess() == false)
            {
                this.Dispatcher.Invoke((ItemCallback)InitializePage, page);
            }
            else
            {
                page.PageCount = groupItems.Count;

                page.SelectedIndex = PageNumber;
                page.PreviousStates[PageNumber] = (IsAscending == true ? TreeNode.ExpandState.Descending : TreeNode.ExpandState.Ascending);

                page.ItemAdded = CurrentQuery;

                page.Owner = this;

                page.Items = new ObservableCollection<ShareEntryChangeRecord>();

                groupItems.Add(page);
            }
        }

        /// <summary>
        /// Fills a page created by TryLoadNextPageSync from its SourceRecords, using the same
        /// pinned-record caching and hidden-item rule as TryLoadNextPage. The page must be a
        /// TreeNode, and each source record must be an FS.FileEntry18, because the loop casts every
        /// one explicitly.
        /// </summary>
        public void AddPage(IPageSource page)
        {
            if (page.IsLoaded == true) return;

            var lPage = page as TreeNode;

            // The page is marked loaded before the SourceRecords check, so a page without source
            // records stays empty, and later calls return at once.
            lPage.IsLoaded = true;

            var lst = new List<FS.ShareInfoB>();

            if (lPage.SourceRecords == null) return;

            foreach (FS.FileEntry18 s in lPage.SourceRecords) lst.Add(s);

            foreach (var item in lst)
            {
                ShareEntryChangeRecord entity;

                if (((FS.RecordBase)item).IsPinned == true)
                {
                    if (itemCache.TryGetValue(item.__390303800.ToString(), out entity)) entity.Record = item;
                    else
                    {
                        entity = CreateItem(item);
                        itemCache.Add(item.__390303800.ToString(), entity);
                    }
                }
                else entity = CreateItem(item);

                entity.Page = lPage;

                entity.Repository = DataTable;

                if (entity.IsHidden == false) lPage.Items.Add(entity);
            }

            // Here Anchor and Focused are the first and last visible entries of Items itself,
            // unlike TryLoadNextPage, which sets them to separate wrappers built from the first
            // and last records.
            if (lPage.Items.Count > 0)
            {
                lPage.Anchor = lPage.Items[0];
                lPage.Focused = lPage.Items[lPage.Items.Count - 1];
            }

            if (lPage.PageCount == 0 && cachedItems != null)
            {
                lPage.AlternateView = cachedItems;

                foreach (var s in cachedItems)
                {
                    var entity = s;
                    if (entity.IsHidden == false && lPage.Items.Contains(entity) == false) lPage.Items.Add(entity);
                }
            }
        }

        static FilterExpression currentFilter = null;

        /// <summary>
        /// A static field, so every FileBrowserViewModel shares one cache of wrappers, keyed by the
        /// ToString of a record's __390303800 member.
        /// </summary>
        static Dictionary<string, ShareEntryChangeRecord> itemCache = new Dictionary<string, ShareEntryChangeRecord>();


        public static ShareEntryChangeRecord CreateItem(FS.ShareInfoB record)
        {
            return new ShareEntryChangeRecord(record);
        }


        /// <summary>
        /// Does nothing when DataTable is null. Otherwise the item takes the record found for key,
        /// keeps its current Record when none is found, and gets DataTable as its Repository in
        /// either case.
        /// </summary>
        public void AttachRecordByKey(ShareEntryChangeRecord item, string key)
        {
            var lq = DataTable;

            if (lq != null)
            {
                var update = lq.FindRecord(key);

                if (update != null) item.Record = update;

                item.Repository = lq;
            }
        }

        /// <summary>
        /// Returns null when there is no DataTable or no record for key. A found record goes
        /// through itemCache whether or not it is pinned, so repeated calls return the same wrapper
        /// with its Record refreshed.
        /// </summary>
        public ShareEntryChangeRecord FindItem5(string key)
        {
            var lq = DataTable;

            if (lq == null) return null;

            var record = lq.FindRecord(key);

            if (record != null)
            {
                ShareEntryChangeRecord entity;
                if (itemCache.TryGetValue(record.__390303800.ToString(), out entity)) entity.Record = record;
                else
                {
                    entity = CreateItem(record);
                    itemCache.Add(record.__390303800.ToString(), entity);
                }

                entity.Repository = lq;

                return entity;
            }
            else return null;
        }

        /// <summary>
        /// Whatever enabled is, the call clears the shared itemCache, so later loads and FindItem5
        /// build new wrappers instead of reusing existing ones.
        /// </summary>
        public void SetAutoSave(bool enabled)
        {
            itemCache.Clear();
        }

        /// <summary>
        /// A filter level that adds no member path of its own: the node overloads add one to depth
        /// and hand the request to the parent node's provider, so depth counts the levels passed
        /// through. Nodes handled here must therefore have a Parent.
        /// </summary>
        public class PassThroughFilter : IQueryCopy
        {
            public override string TypeKey
            {
                get { return "__191103386"; }
            }

            public override string Kind
            {
                get { return "__191103386"; }
            }

            public override FilterExpression CreateBuilder()
            {
                return null;
            }
            FileNode[] clauses = null;

            public PassThroughFilter(FileNode[] nodes)
            {
                clauses = nodes;
            }

            /// <summary>
            /// The copy shares the same clauses array and ParameterExpr as the original.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new FileBrowserViewModel.PassThroughFilter(clauses)
                {
                    ParameterExpr = ParameterExpr
                };
            }

            public override string GetPropertyPath(FS.RecordBase item, string Name, ref int depth, ref bool found, out bool isMember, out bool ok)
            {
                ok = true;
                isMember = true;

                depth += 1;

                return "";
            }

            public override string GetPropertyPath(FS.RecordBase item, FileNode node, ref int depth, ref bool found, out bool isMember, out bool ok)
            {
                depth += 1;

                return node.Parent.Provider.GetPropertyPath(item, node.Parent, ref depth, ref found, out isMember, out ok);
            }

            public override string GetPropertyPath(FS.RecordBase item, FileNode node, bool Prefix, ref int depth, ref bool found, out bool isMember, out bool ok)
            {
                depth += 1;

                return node.Parent.Provider.GetPropertyPath(item, node.Parent, Prefix, ref depth, ref found, out isMember, out ok);
            }
        }

        public abstract partial class EntityQuery<ItemType> : QueryBase where ItemType : class, FS.ShareInfoB
        {
            /// <summary>
            /// The type parameter ItemType fixes which record type the predicates and QueryRecords
            /// results use; each closed EntityQuery type has its own copy of these static fields.
            /// </summary>
            private static Func<ItemType, ItemType> selectorCacheA;

            private static Func<ItemType, ItemType> selectorCacheB;

            public abstract IEnumerable<ItemType> QueryRecords(FS.ShareInfoB from, out bool ok);

            public IEnumerable<ItemType> Source = null;

            protected ParameterExpression parameter = null;

            protected FilterExpression Criteria = null;

            protected FilterExpression LastCriteria = null;

            protected Expression<Func<ItemType, bool>> FilterExpression = null;

            protected Func<ItemType, bool> FilterPredicate = null;

            public string CriteriaKey = "";

            public EntityQuery()
            {
            }

            public bool IsQueryable
            {
                // True for sources that are an IQueryable or a List; any other enumerable gives
                // false.
                get { return Source is System.Linq.IQueryable<ItemType> || Source is List<ItemType>; }
            }

            public override FilterExpression CreateBuilder()
            {
                return new FileContentQueryNode();
            }

            /// <summary>
            /// Builds a predicate bound to the record from, using the key family read from Keys.
            /// When from is null both outputs stay null with ok true. Results are cached in
            /// NameCache under the record's __390303800 value followed by "_(" + family + ")", as
            /// an ArrayList of expression, compiled predicate and parameter.
            /// </summary>
            protected virtual void BuildPredicate(FS.ShareInfoB from, string[] Keys, ParameterExpression d, out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool ok)
            {
                ok = true;

                expression = null;
                predicate = null;

                if (from != null)
                {
                    string fam = GetKeyFamily(from, Keys, out ok);
                    if (!ok) return;

                    string key = from.__390303800 + "_(" + fam + ")";
                    ArrayList array = null;

                    // A cached entry is reused only when it was built with this same
                    // ParameterExpression instance. Otherwise the expression is rebuilt and the
                    // entry is overwritten in place, which avoids calling Compile again for a
                    // parameter already seen.
                    if (NameCache.TryGetValue(key, out array) == false || (array[2] as ParameterExpression) != d)
                    {
                        var builder = CreateBuilder();

                        var filter = ParseFilter(builder, fam);

                        // Only a parse that returns the builder itself produces a predicate; any
                        // other result leaves both outputs null and caches nothing.
                        if (filter != null && builder == filter)
                        {
                            // The record is embedded as a constant, so the compiled predicate
                            // belongs to that record, which is why its __390303800 value is part
                            // of the cache key.
                            ConstantExpression ce = System.Linq.Expressions.Expression.Constant(from);

                            string lcc;
                            var exb = filter.ToExpression(d, ce, false, out lcc);

                            expression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(exb, d);
                            predicate = expression.Compile();

                            if (array == null)
                            {
                                array = new ArrayList();
                                array.Add(expression);
                                array.Add(predicate);
                                array.Add(d);

                                NameCache.Add(key, array);
                            }
                            else
                            {
                                array[0] = expression;
                                array[1] = predicate;
                                array[2] = d;
                            }
                        }
                    }
                    else
                    {
                        expression = array[0] as Expression<Func<ItemType, bool>>;
                        predicate = array[1] as Func<ItemType, bool>;
                    }
                }
            }

            /// <summary>
            /// Maps the names FileID and ContentUri to member paths under the "_2049591891." prefix
            /// followed by Path. Any other name sets ok false and returns an empty string.
            /// </summary>
            public override string GetPropertyPath(FS.RecordBase item, string Name, ref int depth, ref bool found, out bool isMember, out bool ok)
            {
                isMember = true;
                ok = true;

                var resolved = ResolveItem(item, false);

                switch (Name)
                {
                    case "FileID":

                        found = true;
                        return "_2049591891." + Path + "__390303800";

                    case "ContentUri":

                        found = true;
                        return "_2049591891." + Path + "__411199474";
                }

                ok = false;
                return "";
            }

            public override string GetPropertyPath(FS.RecordBase item, FileNode node, ref int depth, ref bool found, out bool isMember, out bool ok)
            {
                return GetPropertyPath(item, node, true, ref depth, ref found, out isMember, out ok);
            }

            /// <summary>
            /// Prefix false leaves out the "_2049591891." segment. With Path "Owner." and node
            /// FileID, true gives "_2049591891.Owner.__390303800" and false gives
            /// "Owner.__390303800".
            /// </summary>
            public override string GetPropertyPath(FS.RecordBase item, FileNode node, bool Prefix, ref int depth, ref bool found, out bool isMember, out bool ok)
            {
                isMember = true;
                ok = true;

                var resolved = ResolveItem(item, node.Link != null && node.Link.IsLast == true);

                switch (node.Name)
                {
                    case "FileID":

                        found = true;

                        if (Prefix == true)
                            return "_2049591891." + Path + "__390303800";

                        return Path + "__390303800";

                    case "ContentUri":

                        found = true;

                        if (Prefix == true)
                            return "_2049591891." + Path + "__411199474";

                        return Path + "__411199474";
                }

                ok = false;
                return "";
            }

            /// <summary>
            /// Walks Path by reflection from item, one property per dot-separated segment, after
            /// trimming trailing dots. With Path "A.B.", last false reads item.A and then its B,
            /// while last true reads only B straight from item. A blank Path returns item itself; a
            /// final value that isn't an ItemType comes back null.
            /// </summary>
            protected ItemType ResolveItem(FS.RecordBase item, bool last)
            {
                if (Path.Trim() == "") return item as ItemType;

                var parts = Path.TrimEnd('.').Split('.');

                object current = item;

                if (last)
                {
                    var pi = current.GetType().GetProperty(parts[parts.Length - 1]);

                    current = pi.GetValue(current, null);
                }
                else
                {
                    for (int i = 0; i < parts.Length; i++)
                    {
                        var pi = current.GetType().GetProperty(parts[i]);

                        current = pi.GetValue(current, null);
                    }
                }
                return current as ItemType;
            }

            public void Refresh(FilterExpression filter)
            {
                ApplyCriteria(filter, false);
            }
        }

        /// <summary>
        /// Query types declare FindRecord, which AttachRecordByKey and FindItem5 call through
        /// DataTable. TypeKey and Kind return the same string here as in PassThroughFilter.
        /// </summary>
        public abstract class QueryBase : IQueryCopy
        {
            public abstract FS.ShareInfoB FindRecord(string key);

            public override string TypeKey
            {
                get
                {
                    return "__191103386";
                }
            }

            public override string Kind
            {
                get
                {
                    return "__191103386";
                }
            }
        }
    }
}
