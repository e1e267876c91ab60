/*
 * Splits a filtered query result into pages of items (FileGroup2) and keeps a sliding window of
 * selected pages, selectedGroups, for display. SetFilter resets the pages, applies the filter to
 * QuerySource and sets the page count. The window-moving methods then read further pages from
 * QuerySource.ReadRecords, each read keyed on the last entity of the page before it, and append or
 * prepend pages to the window. LoadNextPages fills each page's items at once, while
 * LoadNextPageBatch creates empty pages on the dispatcher thread that AddPage later fills from
 * PendingEntities. Pinned entities are wrapped once per label in a static cache shared by every
 * instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows.Threading;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class DocumentPager : DependencyObject, IPagedDocument
    {

        static FilterExpression currentFilter = null;
        /// <summary>
        /// Shared by every DocumentPager and keyed by the entity Label text. Loaders add only
        /// pinned entities, but FindItemByKey adds any record it finds. When a key is already
        /// present, the cached wrapper is reused and only its Entity is replaced. In this code only
        /// SetAutoSave clears it.
        /// </summary>
        static Dictionary<string, FileItem2> itemCache = new Dictionary<string, FileItem2>();
        #region ItemSource for Files
        /// <summary>
        /// Uses CurrentPageIndex as the page size, matching the Take(CurrentPageIndex) calls in the
        /// loaders. No page is loaded here; loading waits for the first window move or full read.
        /// </summary>
        public void SetFilter(FilterExpression filter)
        {
            // Pages are reset before the new filter is applied, so the items added to the old
            // pages are gathered into addedItems before the query changes.
            ResetPages();
            QuerySource.ApplyFilter(filter);
            totalItemCount = QuerySource.CountMatches();
            int count = totalItemCount;
            // With no filter and no matches, one empty page with PageCount 0 is created and count
            // becomes 1, so the page count works out to 1 instead of 0.
            if (filter == null && totalItemCount == 0)
            {
                FileGroup2 p = new FileGroup2();
                p.PageCount = 0;
                fileGroups.Add(p);
                p.Items = new ObservableCollection<FileItem2>();
                p.SelectedItems = new ObservableCollection<FileItem2>();
                count = 1;
            }
            hasMorePages = CurrentPageIndex >= count;
            // This is ceiling division, so CurrentPageIndex must be non-zero. With 25 items and a
            // page size of 10, 25 / 10 = 2 plus 1 for the remainder of 5 gives 3 pages. With 20
            // items the remainder is 0, which gives 2.
            SetValue(PageCountProperty, count / CurrentPageIndex + (count % CurrentPageIndex > 0 ? 1 : 0));
        }

        /// <summary>
        /// Re-applies ActiveFilter to the query without resetting pages or recounting, so loaded
        /// pages and PageCount stay as they are.
        /// </summary>
        public void Refresh()
        {
            QuerySource.ApplyFilter(ActiveFilter);
        }

        /// <summary>
        /// After this runs, fileGroups is empty and endOfSource is false, so the next load reads
        /// from the start of the source with no last entity.
        /// </summary>
        public void ResetPages()
        {
            FileGroup2.Reset();
            if (!FileSystemSyncView.IsInitialized)
            {
                // The existing collection is reused when present, so a page that already holds it
                // as AddedItems sees it cleared.
                if (addedItems == null)
                    addedItems = new ObservableCollection<FileItem2>();
                else
                    addedItems.Clear();

                foreach (FileGroup2 group in fileGroups)
                {
                    // Unpinned items that no page load brought in (added ones, which the reload
                    // does not read again) are kept in addedItems so they survive the reload and are
                    // merged back into the first page. Any item not kept has its Entity detached.
                    FileItem2[] unpinned = group.Items.Where(i => !i.IsPinned && i.page == null).ToArray();
                    foreach (var i in unpinned)
                    {
                        if (!addedItems.Contains(i))
                            addedItems.Add(i);
                    }
                    // This detaches every item not kept, pinned ones included. A pinned item kept
                    // in itemCache gets a new Entity when its record is loaded again.
                    foreach (var i in group.Items)
                    {
                        if (!addedItems.Contains(i))
                            i.Entity = null;
                    }
                }
            }
            fileGroups.Clear();
            endOfSource = false;
            if (selectedGroups != null)
                selectedGroups.Clear();
            // Clearing currentGroup means ActivePage and LastPage return null until a page is
            // assigned again.
            currentGroup = null;
        }

        public IPageSource GetPage(int index)
        {
            return Groups[index];
        }

        /// <summary>
        /// The setter merges addedItems into the new page only once, then sets the field to null so
        /// later pages do not receive them. It then stamps the page with the current PageSlot.
        /// </summary>
        public FileGroup2 ActivePage {
            get { return currentGroup; }
            set {
                currentGroup = value;

                if (value != null) {
                    if (addedItems != null) {
                        foreach (var i in addedItems) {
                            if (!value.Items.Contains(i))
                                value.Items.Add(i);
                        }
                        addedItems = null;
                    }

                    value.SlotIndex = PageSlot;
                }
            }
        }

        /// <summary>
        /// Returns the same group as ActivePage, not the most recently loaded page in fileGroups.
        /// </summary>
        public IPageSource LastPage {
            get { return currentGroup; }
        }

        /// <summary>
        /// Forwards the entity to the query source only; no loaded page or window changes here.
        /// </summary>
        public void AddItemToSource(FileItem2 item) {
            QuerySource.AddToEntitySet(item.Entity);
        }

        public void RemoveItemFromSource(FileItem2 item) {
            QuerySource.RemoveFromEntitySet(item.Entity);
        }

        /// <summary>
        /// Reads every remaining page with LoadNextPages, then flattens the items of all pages in
        /// page order. Returns an empty array when neither dataRows nor relations is set, and null
        /// when a read fails.
        /// </summary>
        public IDocumentEntity[] GetDocuments() {
            if (dataRows == null && relations == null) return new IDocumentEntity[0];

            List<FileItem2> list = new List<FileItem2>();
            bool loaded = true;
            // LoadNextPages returns true while more pages may remain, so endOfSource becomes true
            // once it reports the end. The loop also stops once loaded turns false.
            while (!endOfSource && loaded)
                endOfSource = !LoadNextPages(out loaded);

            if (loaded)
            {
                foreach (var p in fileGroups)
                    list.AddRange(p.Items);
                return list.ToArray();
            }
            return null;

        }
        /// <summary>
        /// This is an iterator, so nothing runs until it is enumerated. The full batch load happens
        /// only when relations is set. Only the items of the selected window pages are then
        /// yielded. Pages added by the batch loader have no items until AddPage fills them.
        /// </summary>
        public System.Collections.Generic.IEnumerable<FileItem2> ItemSequence {
            get {
                if (relations != null)
                {
                    bool loaded = true;
                    while (!endOfSource && loaded)
                        endOfSource = !LoadNextPageBatch(out loaded);

                    // On a failed read the sequence ends empty instead of yielding a partial
                    // window.
                    if (!loaded) yield break;
                }

                foreach (var p in SelectedGroups) {
                    foreach (var p2 in p.Items) {
                        yield return p2;
                    }
                }
            }
        }
        /// <summary>
        /// Loads everything with the batch loader and returns all pages, not just the window. An
        /// empty array means no source is set; null means a read failed.
        /// </summary>
        public IPageSource[] GetAllPages() {
            if (dataRows == null && relations == null) return new IPageSource[0];

            List<FileGroup2> list = new List<FileGroup2>();
            bool loaded = true;
            while (!endOfSource && loaded)
                endOfSource = !LoadNextPageBatch(out loaded);

            if (loaded)
            {
                foreach (var p in fileGroups)
                    list.Add(p);
                return list.ToArray();
            }
            return null;
        }
        /// <summary>
        /// Moves the window forward by PrefetchCount under the instance lock, then returns a
        /// snapshot of the selected pages, or null if loading failed.
        /// </summary>
        public IPageSource[] GetSelectedPages() {
            if (dataRows == null && relations == null) return new IPageSource[0];

            bool loaded = true;
            MovePageWindowLocked(PrefetchCount, out loaded);

            if (loaded)
            {
                var list = new List<FileGroup2>();
                foreach (var p in SelectedGroups)
                    list.Add(p);
                return list.ToArray();
            }
            return null;
        }
        /// <summary>
        /// A positive count replaces the window with the next count pages, loading more as needed,
        /// and returns how many were added. A negative count prepends earlier pages and returns
        /// minus the number prepended. Zero does nothing and returns 0.
        /// </summary>
        public int MovePageWindow(int count, out bool succeeded)
        {
            succeeded = true;
            if (count == 0) return 0;
            if (count > 0)
            {
                // The start is the page right after the last selected one. If pages 0 to 2 are
                // selected, the start is 3.
                int start = GetWindowStart();
                while (start + count > fileGroups.Count && !endOfSource && succeeded)
                    endOfSource = !LoadNextPages(out succeeded);

                if (!succeeded) return 0;

                // The count is clamped to what exists. Start 3, count 2 and only 4 pages at end of
                // source gives count 1.
                if (start + count > fileGroups.Count)
                    count = fileGroups.Count - start;

                for (int i = start; i < start + count; i++)
                    selectedGroups.Add(fileGroups[i]);

                // Earlier pages are removed from the front until only the count new pages remain.
                // When count is 0, nothing is trimmed and the window keeps what it had.
                while (count > 0 && selectedGroups.Count > count)
                    selectedGroups.RemoveAt(0);

                // An empty source still gets one empty page with PageCount 0, so the window is
                // never left empty.
                if (fileGroups.Count == 0)
                {
                    FileGroup2 p = new FileGroup2();
                    p.PageCount = 0;
                    fileGroups.Add(p);
                    p.Items = new ObservableCollection<FileItem2>();
                    p.SelectedItems = new ObservableCollection<FileItem2>();
                    selectedGroups.Add(p);
                }

                return count;
            }

            // Requires at least one selected page, since it reads selectedGroups[0]. If the first
            // selected page is 3 and count is -5, back is clamped to 3, so at most the pages
            // before it are added.
            int back = -count;
            int first = selectedGroups[0].PageCount;
            if (back > first)
                back = first;

            // Counting i down while inserting each page at index 0 leaves the prepended pages in
            // ascending order. For first 3 the window becomes 0, 1, 2, then the old pages.
            for (int i = first - 1; i >= first - back; i--)
                selectedGroups.Insert(0, fileGroups[i]);

            // Pages past maxWindowSize are dropped from the end of the window, not the front.
            while (selectedGroups.Count > maxWindowSize)
                selectedGroups.RemoveAt(maxWindowSize);

            return -back;
        }
        /// <summary>
        /// Has the same return values as MovePageWindow. LoadNextPageBatch is used here, so new
        /// pages arrive with PendingEntities that AddPage must still turn into items.
        /// </summary>
        public int MovePageWindowLocked(int count, out bool succeeded)
        {
            succeeded = true;
            if (count == 0) return 0;

            // Same as MovePageWindow, but it is serialized on this instance and uses the batch
            // loader. Collection changes are marshalled to the UI thread through FillWindow and
            // PrependWindow.
            bool taken = false;
            try
            {
                // On the UI thread, pending dispatcher work is processed while waiting, so a
                // background loader holding the lock can complete its dispatcher calls.
                if (Dispatcher.CheckAccess())
                {
                    // The empty Invoke at Background priority makes the dispatcher run queued work
                    // of higher priority before the lock is tried again, every 10 ms.
                    while (!Monitor.TryEnter(this, 10))
                        Dispatcher.Invoke(DispatcherPriority.Background, new Action(() => { }));
                    taken = true;
                }
                else
                    Monitor.Enter(this, ref taken);

                if (count > 0)
                {
                    int start = GetWindowStart();
                    while (start + count > fileGroups.Count && !endOfSource && succeeded)
                        endOfSource = !LoadNextPageBatch(out succeeded);

                    // This early return still passes through the finally block, which releases the
                    // lock.
                    if (!succeeded) return 0;

                    if (start + count > fileGroups.Count)
                        count = fileGroups.Count - start;

                    FillWindow(start, count);

                    return count;
                }

                int back = -count;
                int first = selectedGroups[0].PageCount;
                if (back > first)
                    back = first;

                PrependWindow(first, back);

                return -back;
            }
            finally
            {
                if (taken) Monitor.Exit(this);
            }
        }

        /// <summary>
        /// When called off the dispatcher thread, it re-invokes itself synchronously through
        /// Dispatcher.Invoke. The window is therefore changed only on that thread, and the caller
        /// continues after the change is done.
        /// </summary>
        private void PrependWindow(int first, int back)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new WindowRangeInvoke(PrependWindow), new object[] { first, back });
                return;
            }
            for (int i = first - 1; i >= first - back; i--)
                selectedGroups.Insert(0, fileGroups[i]);

            while (selectedGroups.Count > maxWindowSize)
                selectedGroups.RemoveAt(maxWindowSize);
        }

        /// <summary>
        /// PageCount of each page holds its position in fileGroups, set by the loaders, so the last
        /// selected PageCount plus 1 indexes the next page. If the last selected PageCount is 4,
        /// the start is 5. When the window is empty the start is 0, and the window is created if it
        /// is missing.
        /// </summary>
        private int GetWindowStart()
        {
            if (!Dispatcher.CheckAccess())
            {
                // The call blocks on the dispatcher thread and unboxes the int it returns.
                return (int)Dispatcher.Invoke((WindowStartInvoke)GetWindowStart);
            }

            int start = 0;
            if (selectedGroups == null)
                selectedGroups = new ObservableCollection<FileGroup2>();
            else if (selectedGroups.Count > 0)
                start = selectedGroups[selectedGroups.Count - 1].PageCount + 1;

            return start;
        }
        /// <summary>
        /// Runs the forward-window steps of MovePageWindow on the dispatcher thread, re-invoking
        /// itself there when needed.
        /// </summary>
        private void FillWindow(int start, int count)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new WindowRangeInvoke(FillWindow), new object[] { start, count });
                return;
            }
            for (int i = start; i < start + count; i++)
                selectedGroups.Add(fileGroups[i]);

            while (count > 0 && selectedGroups.Count > count)
                selectedGroups.RemoveAt(0);

            if (fileGroups.Count == 0)
            {
                FileGroup2 p = new FileGroup2();
                p.PageCount = 0;
                fileGroups.Add(p);
                p.Items = new ObservableCollection<FileItem2>();
                p.SelectedItems = new ObservableCollection<FileItem2>();
                selectedGroups.Add(p);
            }
        }
        /// <summary>
        /// Returns true when a later call may find more pages and false when the end is reached. A
        /// failed read returns true with succeeded false, and callers stop on succeeded. Each call
        /// reads up to maxConcurrentLoads pages in a row, and each read continues after the last
        /// entity of the page before it.
        /// </summary>
        private bool LoadNextPages(out bool succeeded)
        {
            succeeded = true;
            // Once FileSystemSyncView is initialized, loading needs a QuerySource. Before that it
            // is always attempted.
            bool canLoad = FileSystemSyncView.IsInitialized == true ? QuerySource != null : true;
            // When the number of loaded pages equals PageCount, nothing is read and false is
            // returned.
            if (canLoad && fileGroups.Count != PageCount)
            {
                GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry5 last = null;
                if (fileGroups != null && fileGroups.Count > 0)
                    last = fileGroups[fileGroups.Count - 1].LastEntity;
                int batch;
                for (batch = 0; batch < maxConcurrentLoads; batch++)
                {
                    var list = new System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry5>();
                    var q = QuerySource.ReadRecords(last, out succeeded);
                    if (!succeeded) return true;
                    q = q.Take(CurrentPageIndex);
                    foreach (GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry5 entity in q)
                        list.Add(entity);

                    // An empty read marks the end of the source.
                    if (list.Count == 0) return false;

                    FileGroup2 page = new FileGroup2();
                    page.IsLoaded = true;
                    // The page's position is set before it is added. It is 0-based and is what
                    // GetWindowStart and the backward move use as an index.
                    page.PageCount = fileGroups.Count;
                    last = list[list.Count - 1];

                    page.SlotIndex = PageSlot;
                    page.SlotStates[PageSlot] = IsLoading == true ? FileGroup2.PageSlotState.Loading : FileGroup2.PageSlotState.Idle;

                    page.Context = Context;
                    page.Document = this;
                    // FirstItem and LastItem are new wrappers, separate from the objects placed in
                    // Items.
                    page.LastItem = new FileItem2(last);
                    page.FirstItem = new FileItem2(list[0]);
                    page.Items = new ObservableCollection<FileItem2>();
                    
                    foreach (var p in list)
                    {
                        FileItem2 p2 = null;
                        // A pinned record reuses the cached wrapper for its label, so the same
                        // FileItem2 object survives resets and reloads.
                        if (p.IsPinned)
                        {
                            if (itemCache.TryGetValue(p.Label.ToString(), out p2))
                            {
                                p2.Entity = p;
                            }
                            else
                            {
                                p2 = new FileItem2(p);
                                itemCache.Add(p.Label.ToString(), p2);
                            }
                        }
                        else p2 = new FileItem2(p);
                        p2.page = page;
                        p2.Source = QuerySource;
                        // Deleted items are left off the page, but last still came from the full
                        // list, so the next read resumes after them.
                        if (!p2.IsDeleted)
                            page.Items.Add(p2);
                    }

                    // Only the first page merges the added items saved by ResetPages, skipping
                    // deleted ones and duplicates.
                    if (page.PageCount == 0 && addedItems != null)
                    {
                        page.AddedItems = addedItems;
                        foreach (var p in addedItems)
                        {
                            if (!p.IsDeleted && !page.Items.Contains(p))
                                page.Items.Add(p);
                        }
                    }
                    fileGroups.Add(page);
                    // Keeps the page's last entity, which is the key the next call continues from.
                    page.LastEntity = last;

                    // A page shorter than minItemsPerPage is taken as the last one.
                    if (list.Count < minItemsPerPage)
                        return false;
                }
                // A full run of maxConcurrentLoads pages reports more only while fewer than
                // itemLimit pages exist. Otherwise it falls through to false.
                if (batch == maxConcurrentLoads && fileGroups.Count < itemLimit)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// This follows LoadNextPages, but pages are created and added on the dispatcher thread and
        /// their Items stay empty. The entities are kept in PendingEntities for AddPage. The result
        /// means the same as in LoadNextPages.
        /// </summary>
        private bool LoadNextPageBatch(out bool succeeded)
        {
            succeeded = true;
            bool canLoad = FileSystemSyncView.IsInitialized == true? QuerySource != null:true; 
            if (canLoad && fileGroups.Count != PageCount)
            {
                GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry5 last = null;
                if (fileGroups != null && fileGroups.Count > 0)
                    last = fileGroups[fileGroups.Count - 1].LastEntity;
                int batch;
                for (batch = 0; batch < maxConcurrentLoads; batch++)
                {
                    int loaded = 0;

                    var p = CreatePageOnUiThread();
                    var q = QuerySource.ReadRecords(last, out succeeded);

                    if (!succeeded) return true;

                    q = q.Take(CurrentPageIndex);
                    // A read with no first element marks the end of the source.
                    if (q.FirstOrDefault() == null) return false;

                    p.PendingEntities = q;

                    // The query is enumerated here to find the last entity and the count. AddPage
                    // enumerates it again later through PendingEntities.
                    foreach (var p2 in q)
                    {
                        last = p2;
                        loaded++;
                    }

                    AddPageOnUiThread(p);
                    // LastEntity is set after the page is added, and the next read in the loop
                    // continues from it.
                    p.LastEntity = last;

                    if (loaded < minItemsPerPage)
                        return false;
                }
                if (batch == maxConcurrentLoads && fileGroups.Count < itemLimit)
                    return true;
            }
            return false;
        }
        private FileGroup2 CreatePageOnUiThread()
        {
            if (!Dispatcher.CheckAccess())
            {
                return (FileGroup2)Dispatcher.Invoke(new CreatePageInvoke(CreatePageOnUiThread));
            }

            return new FileGroup2();
        }
        private void AddPageOnUiThread(FileGroup2 page)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new AddPageInvoke(AddPageOnUiThread), new object[] { page });
                return;
            }

            // The page's position is set on the dispatcher thread to the list length before
            // adding, which gives a 0-based index.
            page.PageCount = fileGroups.Count;
            page.SlotIndex = PageSlot;
            page.SlotStates[PageSlot] = IsLoading == true ? FileGroup2.PageSlotState.Loading : FileGroup2.PageSlotState.Idle;
            page.Context = Context;
            page.Document = this;
            page.Items = new ObservableCollection<FileItem2>();
            fileGroups.Add(page);
        }

        /// <summary>
        /// Fills a page made by LoadNextPageBatch from its PendingEntities, using the same
        /// pinned-item caching and deleted-item rules as LoadNextPages. IsLoaded is set before the
        /// null check, so a page with no pending entities stays marked loaded with no items.
        /// </summary>
        public void AddPage(IPageSource page)
        {
            if (page.IsLoaded) return;
            FileGroup2 page2 = page as FileGroup2;

            page2.IsLoaded = true;

            System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry5> list = new System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry5>();
            if (page2.PendingEntities == null) return;
            foreach (var p in page2.PendingEntities)
                list.Add(p);

            foreach (var p in list)
            {
                FileItem2 p2 = null;
                if (p.IsPinned)
                {
                    if (itemCache.TryGetValue(p.Label.ToString(), out p2))
                    {
                        p2.Entity = p;
                    }
                    else
                    {
                        p2 = new FileItem2(p);
                        itemCache.Add(p.Label.ToString(), p2);
                    }
                }
                else p2 = new FileItem2(p);


                p2.page = page2;
                p2.Source = QuerySource;

                if (!p2.IsDeleted)
                    page2.Items.Add(p2);
            }

            // Unlike LoadNextPages, FirstItem and LastItem here are the actual first and last
            // objects in Items, and they are only set when the page is not empty.
            if (page2.Items.Count > 0)
            {
                page2.FirstItem = page2.Items[0];
                page2.LastItem = page2.Items[page2.Items.Count - 1];
            }

            // As in LoadNextPages, only the first page takes the saved added items.
            if (page2.PageCount == 0 && addedItems != null)
            {
                page2.AddedItems = addedItems;
                foreach(var p2 in addedItems)
                {
                    FileItem2 p = p2;
                    if (!p.IsDeleted && !page2.Items.Contains(p))
                        page2.Items.Add(p);
                }
            }
        }

        /// <summary>
        /// The item keeps its old Entity when no record matches the key, but its Source is still
        /// set whenever a query source exists.
        /// </summary>
        public void BindItemByKey(FileItem2 item, string key)
        {
            QueryBase source = QuerySource;
            if (source != null)
            {
                GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry5 tmp = source.FindRecord(key);

                if (tmp != null)
                    item.Entity = tmp;
                item.Source = source;
            }
        }

        /// <summary>
        /// Returns null when there is no source or no record with the key. A found record is cached
        /// whether or not it is pinned, so later pinned loads of the same label reuse this wrapper.
        /// </summary>
        public FileItem2 FindItemByKey(string key)
        {
            QueryBase source = QuerySource;

            if (source == null) return null;
            GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry5 tmp = source.FindRecord(key);

            if (tmp != null)
            {
                FileItem2 p2 = null;
                if (itemCache.TryGetValue(tmp.Label.ToString(), out p2))
                {
                    p2.Entity = tmp;
                }
                else
                {
                    p2 = new FileItem2(tmp);
                    itemCache.Add(tmp.Label.ToString(), p2);
                }

                p2.Source = source;


                return p2;
            }
            return null;
        }

        /// <summary>
        /// Empties the static cache for every instance, so later loads build new wrappers for
        /// pinned entities.
        /// </summary>
        public void SetAutoSave(bool autoSave)
        {
            itemCache.Clear();
        }
        #endregion

        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register(nameof(Caption), typeof(string),
                typeof(DocumentPager), new UIPropertyMetadata(null));

        public static readonly DependencyProperty NameProperty =
            DependencyProperty.Register(nameof(Name), typeof(string),
                typeof(DocumentPager), new UIPropertyMetadata(null));

        public static readonly DependencyProperty DisplayNameProperty =
            DependencyProperty.Register(nameof(DisplayName), typeof(string),
                typeof(DocumentPager), new UIPropertyMetadata(null));

        /// <summary>
        /// The change callback copies each new value into the instance's PageCount member, which
        /// the loaders compare with the number of loaded pages.
        /// </summary>
        public static readonly DependencyProperty PageCountProperty =
            DependencyProperty.Register(nameof(PageCount), typeof(int),
                typeof(DocumentPager), new UIPropertyMetadata(0,
                (DependencyObject o, DependencyPropertyChangedEventArgs e) =>
                {
                    (o as DocumentPager).PageCount = (int)e.NewValue;
                }));

        /// <summary>
        /// Defaults to true. The loaders read it to mark each new page's slot as Loading or Idle.
        /// </summary>
        public static readonly DependencyProperty IsLoadingProperty =
            DependencyProperty.Register(nameof(IsLoading), typeof(bool),
                typeof(DocumentPager), new UIPropertyMetadata(true));
        /// <summary>
        /// Paging commands, registered with DocumentPager as their owner type.
        /// </summary>
        public static readonly RoutedCommand NextPageCommand = new RoutedCommand(nameof(NextPageCommand), typeof(DocumentPager));
        public static readonly RoutedCommand PreviousPageCommand = new RoutedCommand(nameof(PreviousPageCommand), typeof(DocumentPager));
        public static readonly RoutedCommand FirstPageCommand = new RoutedCommand(nameof(FirstPageCommand), typeof(DocumentPager));
        public static readonly RoutedCommand LastPageCommand = new RoutedCommand(nameof(LastPageCommand), typeof(DocumentPager));
        public static readonly RoutedCommand RefreshCommand = new RoutedCommand(nameof(RefreshCommand), typeof(DocumentPager));

        /// <summary>
        /// Adds key lookup through FindRecord, which BindItemByKey and FindItemByKey use to bind
        /// single items outside of paging.
        /// </summary>
        public abstract class QueryBase : IQueryCopy
        {
            public abstract GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry5 FindRecord(string key);

            public override string ProviderName
            {
                get { return "_233642321"; }
            }

            public override string DisplayName
            {
                get { return "_233642321"; }
            }

            protected QueryBase()
            {
            }
        }

        /// <summary>
        /// Translates a field through a chain of column nodes. Each node-based overload adds one to
        /// depth and hands off to the child node's translator, so the chain's end produces the
        /// result.
        /// </summary>
        public class QueryTranslator : IQueryCopy
        {
            public override string ProviderName
            {
                get { return "_233642321"; }
            }

            public override string DisplayName
            {
                get { return "_233642321"; }
            }

            public override FilterExpression CreateFilterBuilder()
            {
                return null;
            }

            private FileNode[] columnNodes = null;

            public QueryTranslator(FileNode[] nodes)
            {
                columnNodes = nodes;
            }

            /// <summary>
            /// The clone shares the same node array and copies ParameterExpr.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new QueryTranslator(columnNodes) { ParameterExpr = ParameterExpr };
            }

            /// <summary>
            /// Counts one level and yields an empty string that is still marked as a successful
            /// value.
            /// </summary>
            public override string Translate(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, string Name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded)
            {
                succeeded = true;
                hasValue = true;
                depth = depth + 1;
                return "";
            }

            public override string Translate(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, FileNode node, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded)
            {
                depth = depth + 1;
                return node.ChildNode.Translator.Translate(item, node.ChildNode, ref depth, ref isProperty, out hasValue, out succeeded);
            }

            public override string Translate(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, FileNode node, bool Prefix, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded)
            {
                depth = depth + 1;
                return node.ChildNode.Translator.Translate(item, node.ChildNode, Prefix, ref depth, ref isProperty, out hasValue, out succeeded);
            }
        }

        public abstract partial class DataSource<ItemType> : QueryBase where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry5
        {
            /// <summary>
            /// The shared state that the record-reading and filter-building members of this class
            /// work on.
            /// </summary>
            public IEnumerable<ItemType> Source = null;
            protected System.Linq.Expressions.ParameterExpression rootParameter = null;
            protected FilterExpression CurrentCriteria = null;
            protected FilterExpression LastCriteria = null;
            protected System.Linq.Expressions.Expression<Func<ItemType, bool>> FilterExpression = null;

            protected Func<ItemType, bool> FilterPredicate = null;
            public string FilterText = "";
            public abstract System.Collections.Generic.IEnumerable<ItemType> ReadRecords(GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry5 lastEntity, out bool succeeded);

            public DataSource()
                : base()
            {
            }

            /// <summary>
            /// True only for an IQueryable or a List of ItemType. Any other sequence gives false.
            /// </summary>
            public bool IsQueryableSource
            {
                get
                {
                    return ((Source is System.Linq.IQueryable<ItemType>) || (Source is System.Collections.Generic.List<ItemType>));
                }
            }


            static System.Func<ItemType, ItemType> FirstHandler = null;
            static System.Func<ItemType, ItemType> SecondHandler = null;
            public override FilterExpression CreateFilterBuilder()
            {
                return new XmlFileCriteria();
            }

            /// <summary>
            /// Builds the predicate that selects records after lastEntity, the page boundary. With
            /// no last entity, the first page, it leaves both outputs null. Results are cached in
            /// TextCache under the label plus the key text, as a list of expression, compiled
            /// predicate and parameter. They are rebuilt when missing or built for a different
            /// parameter object.
            /// </summary>
            protected virtual void BuildFilter(GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry5 lastEntity, string[] Keys, System.Linq.Expressions.ParameterExpression parameter, out System.Linq.Expressions.Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool succeeded)
            {
                succeeded = true;
                expression = null;
                predicate = null;

                if (lastEntity != null)
                {
                    string keyText = BuildKeyText(lastEntity, Keys, out succeeded);
                    // If the key text could not be built, it returns with null outputs and
                    // succeeded false.
                    if (!succeeded) return;

                    string s = lastEntity.Label + "_(" + keyText + ")";
                    System.Collections.ArrayList data1 = null;
                    if (!TextCache.TryGetValue(s, out data1) || (data1[2] as System.Linq.Expressions.ParameterExpression) != parameter)
                    {
                        FilterExpression group = CreateFilterBuilder();
                        FilterExpression criteria = ParseCriteria(group, keyText);
                        // The criteria are compiled and cached only when parsing returns the
                        // builder itself. Otherwise both outputs stay null and nothing is cached.
                        if (criteria != null && group == criteria)
                        {
                            var ric = System.Linq.Expressions.Expression.Constant(lastEntity);
                            string text = "";
                            var exp = criteria.ToExpression(parameter, ric, false, out text);
                            expression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(exp, parameter);
                            // Compiling once per cache entry avoids recompiling the same boundary
                            // predicate on later reads.
                            predicate = expression.Compile();

                            if (data1 == null)
                            {
                                data1 = new System.Collections.ArrayList();
                                data1.Add(expression); data1.Add(predicate); data1.Add(parameter);
                                TextCache.Add(s, data1);
                            }
                            else
                            {
                                data1[0] = expression;
                                data1[1] = predicate;
                                data1[2] = parameter;
                            }
                        }
                    }
                    else
                    {
                        expression = data1[0] as System.Linq.Expressions.Expression<Func<ItemType, bool>>;
                        predicate = data1[1] as Func<ItemType, bool>;
                    }
                }
            }

            /// <summary>
            /// Maps a field name to a member path string under Path and sets isProperty. When the
            /// optional member is null, it returns the text null with hasValue false. Unknown names
            /// give an empty string with succeeded false.
            /// </summary>
            public override string Translate(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, string Name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded)
            {
                hasValue = true;
                succeeded = true;

                ItemType target = ResolveItem(item, false);

                switch (Name)
                {
                    case "FileID":
                        isProperty = true; return "_2049591891." + Path + "Label";
                    case "IsXmlBased":
                        isProperty = true;
                        if (target.__528715903 == null)
                        {
                            hasValue = false;
                            return "null";
                        }
                        return "_2049591891." + Path + "__528715903";
                    default: succeeded = false; return "";
                }
            }

            /// <summary>
            /// Same as the prefixed overload with Prefix set to true.
            /// </summary>
            public override string Translate(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, FileNode node, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded)
            {
                return Translate(item, node, true, ref depth, ref isProperty, out hasValue, out succeeded);
            }

            public override string Translate(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, FileNode node, bool Prefix, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded)
            {
                hasValue = true;
                succeeded = true;

                var tmp = ResolveItem(item, node.Relation != null? node.Relation.IsLast:false);

                switch (node.Name)
                {
                    case "FileID":
                        // When Prefix is false, the leading qualifier is left off and only Path
                        // plus the member is returned.
                        isProperty = true; return Prefix == true? "_2049591891." + Path + "Label" : Path + "Label";
                    case "IsXmlBased":
                        isProperty = true;
                        if (tmp.__528715903 == null)
                        {
                            hasValue = false;
                            return "null";
                        }
                        return Prefix == true ? "_2049591891." + Path + "__528715903" : Path + "__528715903";
                    default: succeeded = false; return "";
                }
            }

            /// <summary>
            /// Walks the dot-separated Path by reflection and returns the value as ItemType, or
            /// null if it is not one. An empty Path returns the item itself. For Path "A.B.", the
            /// walk reads item.A.B. With last set, it reads only the final segment, item.B, from
            /// the item directly.
            /// </summary>
            protected ItemType ResolveItem(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, bool last)
            {
                if (Path.Trim() == "") return item as ItemType;
                var p = Path.TrimEnd(new char[] { '.' }).Split(new char[] { '.' });

                var x = item as object;

                if (last) {
                    var prop = x.GetType().GetProperty(p[p.Length - 1]);
                    x = prop.GetValue(x, null);
                } else {
                    for (int i = 0; i < p.Length; i++) {
                        var prop = x.GetType().GetProperty(p[i]);
                        x = prop.GetValue(x, null);
                    }
                }

                return x as ItemType;
            }

            /// <summary>
            /// Passes false as ApplyCriteria's second argument.
            /// </summary>
            public void ApplyFilter(FilterExpression filter) {
                ApplyCriteria(filter, false);
            }
        }
    }
}
