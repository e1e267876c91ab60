/*
 * Pages through file records from one of two providers: ActiveProvider when
 * FileSystemSyncView.IsInitialized is false, ArchivedProvider when it is true. RefreshSelection
 * resets state, applies criteria, counts matches and sets PageCount. Pages are then appended to
 * loadedPages in batches, each continuing after the previous page's last record (kept in
 * Selection). LoadForward builds item wrappers at once, while ProbeForward stores a deferred query
 * that LoadItems turns into wrappers later. windowPages is a sliding subset of loadedPages, and
 * pinned records reuse one wrapper through itemLookup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using GarreLix.FileSystem.Data;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;
using Expression = System.Linq.Expressions.Expression;


namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileSystemDataView : DependencyObject, IPagedDocument
    {
        #region Core properties

        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(FileSystemDataView), new UIPropertyMetadata(null));

        public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(FileSystemDataView), new UIPropertyMetadata(null));

        public static readonly DependencyProperty HandlerNameProperty = DependencyProperty.Register("HandlerName", typeof(string), typeof(FileSystemDataView), new UIPropertyMetadata(null));

        /// <summary>
        /// The change callback copies each new value into the instance's PageCount member, so the
        /// stop test in LoadForward and ProbeForward sees the count RefreshSelection writes through
        /// SetValue.
        /// </summary>
        public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(FileSystemDataView), new UIPropertyMetadata(0, (o, e) => { (o as FileSystemDataView).PageCount = (int)e.NewValue; }));

        /// <summary>
        /// Defaults to true; LoadForward and AddPage map true to sort direction value 0 and false
        /// to value 1.
        /// </summary>
        public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register("IsBusy", typeof(bool), typeof(FileSystemDataView), new UIPropertyMetadata(true));
        #endregion

        #region Pagination Properties

        /// <summary>
        /// Routed commands owned by this type, identified by these names.
        /// </summary>
        public static readonly RoutedCommand FirstPageCommand = new RoutedCommand("FirstPageCommand", typeof(FileSystemDataView));
        public static readonly RoutedCommand PreviousPageCommand = new RoutedCommand("PreviousPageCommand", typeof(FileSystemDataView));
        public static readonly RoutedCommand NextPageCommand = new RoutedCommand("NextPageCommand", typeof(FileSystemDataView));
        public static readonly RoutedCommand LastPageCommand = new RoutedCommand("LastPageCommand", typeof(FileSystemDataView));
        public static readonly RoutedCommand GotoPageCommand = new RoutedCommand("GotoPageCommand", typeof(FileSystemDataView));
        #endregion Pagination Properties

        #region Members
        private static FilterExpression activeSelection = null;
        #endregion

        #region Methods

        #region Pagination Methods

        /// <summary>
        /// Resets first so no page from the old criteria survives, then counts the matches. With no
        /// criteria and no matches, a single empty page is added so PageCount comes out as 1 rather
        /// than 0.
        /// </summary>
        public void RefreshSelection(FilterExpression criteria)
        {
            ResetPages();
            if (!FileSystemSyncView.IsInitialized)
            {
                ActiveProvider.SetCriteria(criteria);
                // currentPage holds the item count here, not a page index.
                currentPage = ActiveProvider.CountItems();
            }
            else
            {
                ArchivedProvider.SetCriteria(criteria);
                currentPage = ArchivedProvider.CountItems();
            }
            int total = currentPage;
            // Placeholder page numbered 0 with empty Items and FilteredItems, so the view always
            // has one page to show.
            if (criteria == null && currentPage == 0)
            {
                FileListViewModel2 page = new FileListViewModel2();
                page.PageCount = 0;
                loadedPages.Add(page);
                page.Items = new ObservableCollection<FileItem17>();
                page.FilteredItems = new ObservableCollection<FileItem17>();
                total = 1;
            }
            // isFull is true when every match fits on one page.
            isFull = (PageSize >= total);
            // Ceiling division. With 45 items and PageSize 20 this gives 2 + 1 = 3 pages; with 40
            // items it gives exactly 2.
            SetValue(PageCountProperty, (total / PageSize) + (total % PageSize > 0 ? 1 : 0));
        }

        /// <summary>
        /// Reapplies CurrentQuery to the provider for the current mode without clearing pages or
        /// recounting, unlike RefreshSelection.
        /// </summary>
        public void Refresh()
        {
            if (!FileSystemSyncView.IsInitialized)
                ActiveProvider.SetCriteria(CurrentQuery);
            else
                ArchivedProvider.SetCriteria(CurrentQuery);
        }

        /// <summary>
        /// Clears every loaded and windowed page and the exhausted flag so loading restarts from
        /// the first record. In active mode, unpinned items are kept in pendingRemovals so the next
        /// first page or ActivePage can take them back.
        /// </summary>
        public void ResetPages()
        {
            FileListViewModel2.Reset();
            if (!FileSystemSyncView.IsInitialized)
            {
                // The collection is reused when present, so only items gathered in this reset are
                // carried over.
                if (pendingRemovals == null)
                    pendingRemovals = new ObservableCollection<FileItem17>();
                else
                    pendingRemovals.Clear();
                foreach (var pgCustomer in loadedPages)
                {
                    // ToArray takes a snapshot, so the query is not re-run while pendingRemovals
                    // changes.
                    FileItem17[] unpinned = pgCustomer.Items.Where(d => !d.IsPinned).ToArray();
                    foreach (var v in unpinned)
                    {
                        if (!pendingRemovals.Contains(v)) pendingRemovals.Add(v);
                    }
                    foreach (var v in pgCustomer.Items)
                    {
                        // Items not carried over, which are the pinned ones, lose their Record.
                        // Loading or FindItem later puts a record back through the shared
                        // itemLookup wrapper.
                        if (!pendingRemovals.Contains(v)) v.Record = null;
                    }
                }
            }
            loadedPages.Clear();
            exhausted = false;
            // windowPages may still be null if no window move has run yet.
            if (windowPages != null) windowPages.Clear();
            currentPage2 = null;
        }

        /// <summary>
        /// Looks the page up by position in Nodes, not in loadedPages.
        /// </summary>
        public IPageSource GetPage(int PageIndex)
        {
            return Nodes[PageIndex];
        }

        public FileListViewModel2 ActivePage
        {
            get
            {
                return currentPage2;
            }
            // Setting a non-null page merges the carried-over items into it once. pendingRemovals
            // is then dropped, so a later page does not receive them again. Setting null only
            // clears the current page.
            set
            {
                currentPage2 = value;
                if (value != null)
                {
                    if (pendingRemovals != null)
                    {
                        foreach (FileItem17 item in pendingRemovals)
                        {
                            if(!value.Items.Contains(item))
                                value.Items.Add(item);
                        }
                        pendingRemovals = null;
                    }
                    // Applies the view's selected column to the page.
                    value.SortColumn = SelectedIndex;
                }
            }
        }

        /// <summary>
        /// Read-only view of the same field that ActivePage sets.
        /// </summary>
        public IPageSource CurrentPage
        {
            get
            {
                return currentPage2;
            }
        }

        /// <summary>
        /// Always goes to ArchivedProvider, whatever the mode. The as cast passes null when Record
        /// is not a FileRecord16.
        /// </summary>
        public void InsertItem(FileItem17 item)
        {
            ArchivedProvider.AddToEntitySet(item.Record as FileRecord16);
        }

        /// <summary>
        /// Same as InsertItem: always ArchivedProvider, and null when Record is not a FileRecord16.
        /// </summary>
        public void RemoveItem(FileItem17 item)
        {
            ArchivedProvider.RemoveFromEntitySet(item.Record as FileRecord16);
        }

        /// <summary>
        /// Maps Name2 + ":" + Label to one wrapper, so a pinned record seen on several loads, or
        /// found by FindItem, keeps the same FileItem17. For example, Name2 "a" and Label "b" give
        /// the key "a:b".
        /// </summary>
        private Dictionary<string, FileItem17> itemLookup = new Dictionary<string, FileItem17>();
        #endregion

        #region Fill values

        /// <summary>
        /// Loads every remaining page with LoadForward, then flattens their Items in page order. It
        /// returns an empty array when there is no source, and null when a provider call fails.
        /// </summary>
        public IDocumentEntity[] GetItems()
        {
            if (activeSource == null && archivedSource == null)
                return new IDocumentEntity[0];
            List<FileItem17> items = new List<FileItem17>();
            bool success = true;
            // LoadForward returns true while more data may remain, so its negation marks the end.
            // On failure it returns true with success false, which leaves exhausted false but
            // still ends the loop.
            while (!exhausted && success)
                exhausted = !LoadForward(out success);
            if (success)
            {
                foreach(FileListViewModel2 page in loadedPages)
                    items.AddRange(page.Items);
                return items.ToArray();
            }
            else
                return null;
        }

        /// <summary>
        /// Pages come from GetPages, which probes and does not fill Items, so only pages already
        /// filled by LoadItems, LoadForward or ActivePage yield items. The page list and each Items
        /// collection are copied first, so changes to them during the loop do not disturb it.
        /// </summary>
        public IEnumerable<FileItem17> AllItems
        {
            get
            {
                using (IEnumerator<FileListViewModel2> ta = GetPages().Cast<FileListViewModel2>().ToList().GetEnumerator())
                {
                    while (ta.MoveNext())
                        foreach (FileItem17 item in ta.Current.Items.ToArray())
                            yield return item;
                }
            }
        }

        /// <summary>
        /// Like GetItems, but uses ProbeForward and returns the page objects, whose items stay
        /// deferred until LoadItems runs.
        /// </summary>
        public IPageSource[] GetPages()
        {
            if (activeSource == null && archivedSource == null)
                return new IPageSource[0];
            else
            {
                List<FileListViewModel2> pages = new List<FileListViewModel2>();
                bool success = true;
                while (!exhausted && success)
                    exhausted = !ProbeForward(out success);
                if (success)
                {
                    foreach (FileListViewModel2 page in loadedPages)
                        pages.Add(page);
                    return pages.ToArray();
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// Passes PageIndex as the offset of a synchronised window move, then returns what
        /// VisibleNodes holds. An offset of 0 returns at once with success true.
        /// </summary>
        public IPageSource[] GetCurrentPages()
        {
            if (activeSource == null && archivedSource == null)
                return new IPageSource[0];
            else
            {
                bool success;
                MoveWindowSynchronized(PageIndex, out success);
                if (success)
                {
                    List<FileListViewModel2> pages = new List<FileListViewModel2>();
                    foreach (FileListViewModel2 page in VisibleNodes)
                        pages.Add(page);
                    return pages.ToArray();
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// Moves the window forward or back by offset pages on the calling thread and returns the
        /// number of pages actually moved. A forward move loads batches with LoadForward as needed;
        /// a backward move needs at least one page already in the window.
        /// </summary>
        public int MoveWindow(int offset, out bool success)
        {
            success = true;
            if (offset == 0)
                return 0;
            if (offset > 0)
            {
                // Index after the window's last page, or 0 for an empty window. GetNextIndex also
                // creates windowPages if needed.
                int start = this.GetNextIndex();
                while (start + offset > loadedPages.Count && !exhausted && success)
                    exhausted = !LoadForward(out success);
                if (!success)
                    return 0;
                // Clamps to the pages available. Example: the window holds pages 0–1 and offset is
                // 3, so start is 2; if loading ends with only 4 pages, offset becomes 2.
                if (start + offset > loadedPages.Count)
                    offset = loadedPages.Count - start;
                for (int i = start; i < start + offset; i++)
                    windowPages.Add(loadedPages[i]);
                // Trims from the front so the window keeps the last offset pages. In the example,
                // [0,1,2,3] becomes [2,3].
                while (offset > 0 && windowPages.Count > offset)
                    windowPages.RemoveAt(0);
                // With nothing loaded at all, a placeholder page 0 goes into both lists, so the
                // window is never empty.
                if (loadedPages.Count == 0)
                {
                    FileListViewModel2 page = new FileListViewModel2();
                    page.PageCount = 0;
                    loadedPages.Add(page);
                    page.Items = new ObservableCollection<FileItem17>();
                    page.FilteredItems = new ObservableCollection<FileItem17>();
                    windowPages.Add(page);
                }
                return offset;
            }
            else
            {
                int steps = -offset;
                // Uses the first window page's number as its index in loadedPages. This relies on
                // each page's PageCount being set to its position when it is appended.
                int start = windowPages[0].PageCount;
                // Limits the move so no index below 0 is read.
                if (steps > start)
                    steps = start;
                // Inserts in descending order at the front so the result stays ascending. Example:
                // first page 5 and offset −2 inserts 4, then 3, giving [3,4,5,…] and returning −2.
                for (int i = start - 1; i >= start - steps; i--)
                    windowPages.Insert(0, loadedPages[i]);
                // Cuts from the end so the window holds at most pageWindow pages.
                while (windowPages.Count > pageWindow)
                    windowPages.RemoveAt(pageWindow);
                return -steps;
            }
        }
        /// <summary>
        /// Same contract as MoveWindow, but forward loading uses ProbeForward, the window is filled
        /// through FillWindow, and the whole call runs on the dispatcher thread.
        /// </summary>
        public int MoveWindowSynchronized(int offset, out bool success)
        {
            success = true;
            if (offset == 0)
                return 0;
            // Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
            if (!this.Dispatcher.CheckAccess())
            {
                bool done = true;
                // Invoke is synchronous, so done already holds the inner call's result when it is
                // copied into success.
                int moved = (int)this.Dispatcher.Invoke(new Func<int>(() => MoveWindowSynchronized(offset, out done)));
                success = done;
                return moved;
            }
            // The lock serialises window moves on this instance.
            lock (this)
            {
                if (offset > 0)
                {
                    int start = GetNextIndex();
                    while (start + offset > loadedPages.Count && !exhausted && success)
                        exhausted = !ProbeForward(out success);
                    if (!success)
                        return 0;
                    if (start + offset > loadedPages.Count)
                        offset = loadedPages.Count - start;
                    FillWindow(start, offset);
                    return offset;
                }
                else
                {
                    int steps = -offset;
                    int start = windowPages[0].PageCount;
                    if (steps > start)
                        steps = start;
                    for (int i = start - 1; i >= start - steps; i--)
                        windowPages.Insert(0, loadedPages[i]);
                    while (windowPages.Count > pageWindow)
                        windowPages.RemoveAt(pageWindow);
                    return -steps;
                }
            }
        }
        /// <summary>
        /// Returns the page number after the window's last page, or 0 when the window is new or
        /// empty, running on the dispatcher thread. Example: if the last window page is 3, the
        /// result is 4.
        /// </summary>
        private int GetNextIndex()
        {
            if (!this.Dispatcher.CheckAccess())
            {
                return (int)this.Dispatcher.Invoke(new NextIndexHandler(GetNextIndex), null);
            }
            else
            {
                int next = 0;
                if (windowPages == null)
                    windowPages = new ObservableCollection<FileListViewModel2>();
                else if (windowPages.Count > 0)
                    next = windowPages[windowPages.Count - 1].PageCount + 1;
                return next;
            }
        }
        /// <summary>
        /// Dispatcher-thread version of MoveWindow's forward tail. It appends count pages from
        /// start, trims the front to count, and adds the placeholder page when nothing is loaded.
        /// </summary>
        private void FillWindow(int start, int count)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new AddPagesHandler(FillWindow), start, count);
            }
            else
            {
                for (int i = start; i < start + count; i++)
                    windowPages.Add(loadedPages[i]);
                while (count > 0 && windowPages.Count > count)
                    windowPages.RemoveAt(0);
                if (loadedPages.Count == 0)
                {
                    FileListViewModel2 page = new FileListViewModel2();
                    page.PageCount = 0;
                    loadedPages.Add(page);
                    page.Items = new ObservableCollection<FileItem17>();
                    page.FilteredItems = new ObservableCollection<FileItem17>();
                    windowPages.Add(page);
                }
            }
        }
        /// <summary>
        /// Appends up to pageStep fully built pages, each starting after the previous page's last
        /// record. It returns false when no provider is set, PageCount pages are loaded, a batch is
        /// empty or a batch is short. It returns true only after a full run of pageStep pages that
        /// stays below maxPages. Example: with pageStep 2, maxPages 10 and 4 pages loaded, two full
        /// batches give 6 &lt; 10, so the result is true.
        /// </summary>
        private bool LoadForward(out bool success)
        {
            success = true;
            if ((FileSystemSyncView.IsInitialized && ArchivedProvider == null) || (!FileSystemSyncView.IsInitialized && ActiveProvider == null))
                return false;
            if (loadedPages.Count == PageCount)
                return false;
            // A null cursor makes the provider start from its first record.
            DataRecord2 lastRecord = null;
            if (loadedPages != null && loadedPages.Count > 0)
                lastRecord = loadedPages[loadedPages.Count - 1].Selection;
            List<DataRecord2> records;
            FileItem17 entry;
            int realPageCount;
            for (realPageCount = 0; realPageCount < pageStep; realPageCount++)
            {
                records = new List<DataRecord2>();
                if (!FileSystemSyncView.IsInitialized)
                {
                    IEnumerable<ApplicationEntry> applications = ActiveProvider.EnumerateFrom(lastRecord, out success);
                    // A provider failure returns true with success false. Callers test success
                    // before exhausted, so the failure is not taken as end of data.
                    if (!success)
                        return true;
                    foreach (ApplicationEntry item in applications.Where(d => !d.IsDeleted).Take(PageSize))
                        records.Add(item);
                }
                else
                {
                    IEnumerable<FileRecord16> archived = ArchivedProvider.EnumerateFrom(lastRecord, out success);
                    if (!success)
                        return true;
                    // If enumeration throws, a warning is shown and the records gathered so far
                    // still form the page.
                    try
                    {
                        foreach (FileRecord16 item in archived.Where(d => !d.IsDeleted).Take(PageSize))
                            records.Add(item);
                    }
                    catch
                    {
                        MessageBox.Show(StringResources.ForeignObjNullWarning);
                    }
                }
                if (records.Count == 0)
                    return false;
                FileListViewModel2 page = new FileListViewModel2();
                page.IsLoaded = true;
                // Numbering the page by its position keeps page number equal to loadedPages index,
                // which the backward window moves rely on.
                page.PageCount = loadedPages.Count;
                // The batch's last record becomes the cursor for the next iteration and is later
                // stored in Selection.
                lastRecord = records[records.Count - 1];
                page.SortColumn = SelectedIndex;
                page.DefaultSortDirections[SelectedIndex] = (FileListViewModel2.SortDirection)((IsBusy) ? 0 : 1);
                page.ItemAdded = Sorting;
                page.Settings = this;
                // RootItem and ParentItem are new wrappers for the last and first records,
                // separate from the wrappers added to Items.
                page.RootItem = new FileItem17(lastRecord);
                page.ParentItem = new FileItem17(records[0]);
                page.Items = new ObservableCollection<FileItem17>();
                foreach (DataRecord2 listItem in records)
                {
                    // Pinned records reuse or register their itemLookup wrapper and refresh its
                    // Record. Unpinned records always get a new wrapper.
                    if (listItem.IsPinned)
                    {
                        itemLookup.TryGetValue(listItem.Name2 + ":" + listItem.Label, out entry);
                        if (entry != null)
                            entry.Record = listItem;
                        else
                        {
                            entry = new FileItem17(listItem);
                            itemLookup.Add(listItem.Name2 + ":" + listItem.Label, entry);
                        }
                    }
                    else
                        entry = new FileItem17(listItem);
                    entry.page = page;
                    if (!FileSystemSyncView.IsInitialized)
                        entry.Provider = ActiveProvider;
                    else
                        entry.Provider = ArchivedProvider;
                    // The deleted flag is checked again on the wrapper, after the query already
                    // filtered deleted records.
                    if (!entry.IsDeleted)
                        page.Items.Add(entry);
                }
                // Only page 0 takes the items carried over by ResetPages. SecondaryItems refers to
                // the same collection, and items already present or deleted are skipped.
                if (page.PageCount == 0 && pendingRemovals != null)
                {
                    page.SecondaryItems = pendingRemovals;
                    foreach (FileItem17 pending in pendingRemovals)
                    {
                        entry = pending;
                        if ((!entry.IsDeleted) && (!page.Items.Contains(entry)))
                            page.Items.Add(entry);
                    }
                }
                loadedPages.Add(page);
                // Stored so the next LoadForward or ProbeForward call continues after this record.
                page.Selection = lastRecord;
                // A batch smaller than batchSize means the source has run out.
                if (records.Count < batchSize)
                    return false;
            }
            return (realPageCount == pageStep && loadedPages.Count < maxPages);
        }
        /// <summary>
        /// Same cursor walk and return rules as LoadForward, but it only records each page's
        /// deferred query and its last record. Items stays empty until LoadItems runs.
        /// </summary>
        private bool ProbeForward(out bool success)
        {
            success = true;
            if ((FileSystemSyncView.IsInitialized && ArchivedProvider == null) || (!FileSystemSyncView.IsInitialized && ActiveProvider == null))
                return false;
            if (loadedPages.Count == PageCount)
                return false;
            DataRecord2 lastRecord = null;
            if (loadedPages != null && loadedPages.Count > 0)
                lastRecord = loadedPages[loadedPages.Count - 1].Selection;
            int realPageCount;
            for (realPageCount = 0; realPageCount < pageStep; realPageCount++)
            {
                int count = 0;
                FileListViewModel2 page = CreatePage();
                if (!FileSystemSyncView.IsInitialized)
                {
                    IEnumerable<ApplicationEntry> applications = ActiveProvider.EnumerateFrom(lastRecord, out success);
                    if (!success)
                        return true;
                    // Where and Take are deferred, so FirstOrDefault, the count loop and a later
                    // LoadItems each enumerate the provider sequence again.
                    applications = applications.Where(d => !d.IsDeleted).Take(PageSize);
                    // An empty batch ends probing without adding a page.
                    if (applications.FirstOrDefault() == null)
                        return false;
                    // The deferred query stored for LoadItems.
                    page.ItemGroups = applications;
                    foreach (ApplicationEntry item in applications)
                    {
                        lastRecord = item;
                        count++;
                    }
                }
                else
                {
                    IEnumerable<FileRecord16> archived = ArchivedProvider.EnumerateFrom(lastRecord, out success);
                    if (!success)
                        return true;
                    archived = archived.Where(d => !d.IsDeleted).Take(PageSize);
                    if (archived.FirstOrDefault() == null)
                        return false;
                    page.ItemTags = archived;
                    foreach (FileRecord16 item in archived)
                    {
                        lastRecord = item;
                        count++;
                    }
                }
                AddPage(page);
                page.Selection = lastRecord;
                // A short batch means end of data, as in LoadForward.
                if (count < batchSize)
                    return false;
            }
            return (realPageCount == pageStep && loadedPages.Count < maxPages);
        }

        /// <summary>
        /// Builds the page on the dispatcher thread, marshalling the call when needed.
        /// </summary>
        private FileListViewModel2 CreatePage()
        {
            if (!this.Dispatcher.CheckAccess())
            {
                return (FileListViewModel2)this.Dispatcher.Invoke(new CreatePageHandler(CreatePage), null);
            }
            else
            {
                FileListViewModel2 page = new FileListViewModel2();
                return page;
            }
        }
        /// <summary>
        /// Numbers, configures and appends the page on the dispatcher thread, so numbering and
        /// appending happen together with the other loadedPages changes made there.
        /// </summary>
        private void AddPage(FileListViewModel2 page)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new AddPageHandler(AddPage), page);
            }
            else
            {
                page.PageCount = loadedPages.Count;
                page.SortColumn = SelectedIndex;
                page.DefaultSortDirections[SelectedIndex] = (FileListViewModel2.SortDirection)((IsBusy) ? 0 : 1);
                page.ItemAdded = Sorting;
                page.Settings = this;
                page.Items = new ObservableCollection<FileItem17>();
                loadedPages.Add(page);
            }
        }
        /// <summary>
        /// Fills a probed page from its stored query. Wrappers are built as in LoadForward, and
        /// page 0 also takes the carried-over items. Repeat calls do nothing.
        /// </summary>
        public void LoadItems(IPageSource page)
        {
            if (page.IsLoaded)
                return;
            FileListViewModel2 p = page as FileListViewModel2;
                // Marked loaded before filling, so a page without a stored query stays loaded and
                // empty, and is not retried.
                p.IsLoaded = true;
                List<DataRecord2> records = new List<DataRecord2>();
            if (!FileSystemSyncView.IsInitialized)
            {
                if (p.ItemGroups == null)
                    return;
                foreach (ApplicationEntry item in p.ItemGroups)
                    records.Add(item);
            }
            else
            {
                if (p.ItemTags == null)
                    return;
                // If enumeration throws, a warning is shown and the records read so far are kept.
                try
                {
                    foreach (FileRecord16 item in p.ItemTags)
                        records.Add(item);
                }
                catch
                {
                    MessageBox.Show(StringResources.ForeignObjNullWarning);
                }
            }
            FileItem17 entry;
            foreach (DataRecord2 listItem in records)
            {
                if (listItem.IsPinned)
                {
                    itemLookup.TryGetValue(listItem.Name2 + ":" + listItem.Label, out entry);
                    if (entry != null)
                        entry.Record = listItem;
                    else
                    {
                        entry = new FileItem17(listItem);
                        itemLookup.Add(listItem.Name2 + ":" + listItem.Label, entry);
                    }
                }
                else
                    entry = new FileItem17(listItem);
                entry.page = p;
                if (!FileSystemSyncView.IsInitialized)
                    entry.Provider = ActiveProvider;
                else
                    entry.Provider = ArchivedProvider;
                if (!entry.IsDeleted)
                {
                    p.Items.Add(entry);
                }
            }
            if (p.Items.Count > 0)
            {
                // Unlike LoadForward, ParentItem and RootItem here are the first and last wrappers
                // actually in Items. They are set before the carried-over items are merged.
                p.ParentItem = p.Items[0];
                p.RootItem = p.Items[p.Items.Count - 1];
            }
            if (p.PageCount == 0 && pendingRemovals != null)
            {
                p.SecondaryItems = pendingRemovals;
                foreach (FileItem17 pending in pendingRemovals)
                {
                    entry = pending;
                    if ((!entry.IsDeleted) && (!p.Items.Contains(entry)))
                        p.Items.Add(entry);
                }
            }
        }
        /// <summary>
        /// Points the item at the current mode's provider and, when the provider finds a record for
        /// the two ids, at that record. If no record is found, Record is left unchanged; if there
        /// is no provider, nothing changes.
        /// </summary>
        public void LinkRecord(FileItem17 item, string appId, string fileId)
        {
            RecordFinder c = null;
            if (!FileSystemSyncView.IsInitialized)
                c = ActiveProvider;
            else
                c = ArchivedProvider;
            if (c != null)
            {
                DataRecord2 record = c.FindRecord(appId, fileId);
                if (record != null)
                    item.Record = record;
                item.Provider = c;
            }
        }
        /// <summary>
        /// Finds a record by the two ids and returns its shared itemLookup wrapper, registering one
        /// if needed, whether or not the record is pinned. It returns null when there is no
        /// provider or no match.
        /// </summary>
        public FileItem17 FindItem(string appId, string fileId)
        {
            RecordFinder c = null;
            if (!FileSystemSyncView.IsInitialized)
                c = ActiveProvider;
            else
                c = ArchivedProvider;
            if (c == null)
                return null;
            DataRecord2 record = c.FindRecord(appId, fileId);
            if (record != null)
            {
                FileItem17 entry;
                itemLookup.TryGetValue(record.Name2 + ":" + record.Label, out entry);
                if (entry != null)
                    entry.Record = record;
                else
                {
                    entry = new FileItem17(record);
                    itemLookup.Add(record.Name2 + ":" + record.Label, entry);
                }
                entry.Provider = c;
                return entry;
            }
            else
                return null;
        }

        /// <summary>
        /// Installs a new, empty view as ArchiveTree. Without keepChanges it clears ArchivedRecords
        /// on the data context. With keepChanges it commits each item reachable through this view's
        /// AllItems, clears its Filters, and marks the context as having no pending changes.
        /// </summary>
        public void ReloadSource(bool keepChanges)
        {
            FileSystemSyncView.ArchiveTree = new FileSystemDataView();
            if (!keepChanges)
                FileSystemVShellDataContext.Current.ArchivedRecords = null;
            else
            {
                // Enumerating AllItems probes the remaining pages first, but only items already
                // loaded into pages are committed.
                foreach (FileItem17 item in AllItems)
                {
                    item.Commit();
                    item.Filters = null;
                }
                FileSystemVShellDataContext.Current.HasPendingChanges = false;
            }
            // Runs last, so the commits above still see the shared wrappers.
            itemLookup.Clear();
        }
        #endregion

        #region Query methods

        /// <summary>
        /// Adds id-based lookup to the query base. Both name properties return the same fixed
        /// string.
        /// </summary>
        public abstract class RecordFinder : IQueryCopy
        {
            public abstract DataRecord2 FindRecord(string appId, string fileId);

            public override string TypeName
            {
                get { return "__421573046"; }
            }

            public override string SourceName
            {
                get { return "__421573046"; }
            }
            protected RecordFinder()
            {}
        }
        /// <summary>
        /// Query provider that holds a FileNode array and builds no criteria of its own.
        /// </summary>
        public class ArrayProvider : IQueryCopy
        {
            public override string TypeName
            {
                get { return "__421573046"; }
            }

            public override string SourceName
            {
                get { return "__421573046"; }
            }
            
            public override FilterExpression CreateCriteria()
            {
                return null;
            }
            private FileNode[] nodes = null;
            public ArrayProvider(FileNode[] nodeList)
            {
                nodes = nodeList;
            }
            /// <summary>
            /// The copy shares the same array reference and keeps ParameterExpr.
            /// </summary>
            public override IQueryCopy Copy()
            {
                return new ArrayProvider(nodes) { ParameterExpr = ParameterExpr };
            }
            /// <summary>
            /// Handles name conditions by emitting nothing, marking them handled and successful,
            /// and going one level deeper.
            /// </summary>
            public override string BuildCondition(RecordBase item, string Name, ref int level, ref bool first, out bool handled, out bool success)
            {
                success = true;
                handled = true;
                level += 1;
                return "";
            }
            /// <summary>
            /// Goes one level deeper, then hands the node's inner part to that part's own
            /// SortContext with the increased level.
            /// </summary>
            public override string BuildCondition(RecordBase item, FileNode node, ref int level, ref bool first, out bool handled, out bool success)
            {
                level += 1;
                return node.Inner.SortContext.BuildCondition(item, node.Inner, ref level, ref first, out handled, out success);
            }
            public override string BuildCondition(RecordBase item, FileNode node, bool Prefix, ref int level, ref bool first, out bool handled, out bool success)
            {
                level += 1;
                return node.Inner.SortContext.BuildCondition(item, node.Inner, Prefix, ref level, ref first, out handled, out success);
            }
        }
        public abstract partial class DataSourceBinding<ItemType> : RecordFinder where ItemType : Data.FileSystemVShellDB.RecordBase, DataRecord2
        {
            /// <summary>
            /// The underlying items; CanModify depends on its runtime type.
            /// </summary>
            public IEnumerable<ItemType> Source = null;
            protected ParameterExpression parameter = null;

            /// <summary>
            /// Called by LoadForward and ProbeForward with the previous page's last record, or null
            /// for the first page, and must report failure through success.
            /// </summary>
            public abstract IEnumerable<ItemType> EnumerateFrom(DataRecord2 lastItem, out bool success);
            protected FilterExpression activeCriteria = null;
            protected FilterExpression lastCriteria = null;

            /// <summary>
            /// The expression tree and its compiled delegate, kept as a pair.
            /// </summary>
            protected Expression<Func<ItemType, bool>> filterExpression = null;
            protected Func<ItemType, bool> compiledFilter = null;
            public string OrderKey = "";

            public DataSourceBinding()
            {
            }

            /// <summary>
            /// True only when Source is an IQueryable or a List of the item type.
            /// </summary>
            public bool CanModify { get { return (Source is IQueryable<ItemType> || Source is List<ItemType>); } }

            /// <summary>
            /// Returns a new criteria object on each call. BuildPredicate relies on this to detect
            /// whether parsing returned that same instance.
            /// </summary>
            public override FilterExpression CreateCriteria()
            {
                return new ApplicationCriteria3();
            }

            /// <summary>
            /// Builds the filter for records after lastItem, caching it by record identity and key
            /// values. A null lastItem leaves both outputs null with success true, meaning no
            /// filter. A key-string failure returns with success false.
            /// </summary>
            protected virtual void BuildPredicate(DataRecord2 lastItem, string[] Keys, ParameterExpression d, out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool success)
            {
                success = true;
                expression = null;
                predicate = null;
                if (lastItem != null)
                {
                    string keyString = GetKeyString(lastItem, Keys, out success);
                    if (!success)
                        return;
                    // Example: Name2 "x", Label "y" and key string "k" give the cache key
                    // "x_y_(k)".
                    string cacheKey = lastItem.Name2 + "_" + lastItem.Label + "_(" + keyString + ")";
                    ArrayList cached = null;
                    // A cached entry is used only if it was built with the same
                    // ParameterExpression object; a different parameter forces a rebuild.
                    if (!PathCache.TryGetValue(cacheKey, out cached) || (cached[2] as ParameterExpression) != d)
                    {
                        FilterExpression criteria = CreateCriteria();
                        FilterExpression parsed = ParseCriteria(criteria, keyString);
                        // Builds only when parsing returns the same fresh criteria object.
                        // Otherwise both outputs stay null and success stays true.
                        if (parsed != null && criteria == parsed)
                        {
                            // lastItem is embedded as a constant, so the compiled filter is tied
                            // to this record.
                            ConstantExpression constant = Expression.Constant(lastItem);
                            string error;
                            Expression body = parsed.ToExpression(d, constant, false, out error);
                            expression = Expression.Lambda<Func<ItemType, bool>>(body, d);
                            predicate = expression.Compile();
                            // Slot layout is 0 expression, 1 compiled delegate, 2 parameter. An
                            // existing entry is overwritten in place when its parameter differed.
                            if (cached == null)
                            {
                                cached = new ArrayList();
                                cached.Add(expression);
                                cached.Add(predicate);
                                cached.Add(d);
                                PathCache.Add(cacheKey, cached);
                            }
                            else
                            {
                                cached[0] = expression;
                                cached[1] = predicate;
                                cached[2] = d;
                            }
                        }
                    }
                    else
                    {
                        expression = cached[0] as Expression<Func<ItemType, bool>>;
                        predicate = cached[1] as Func<ItemType, bool>;
                    }
                }
            }
        }
        #endregion

        #endregion Methods
    }
}
