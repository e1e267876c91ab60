/*
 * Loads records page by page into SortableListModel pages and keeps a sliding window of those
 * pages for display. Each call picks its source by FileSystemSyncView.IsInitialized:
 * RecordProvider when it is false, ArchiveProvider when it is true. Reload and ClearPages reset
 * the shared state (loadedPages, windowPages, isEndReached, orphanItems), and Reload then
 * recomputes the page count. The fetch and probe methods then append pages forward, each
 * continuing after the last record of the previous page. Pages built by ProbePages hold only a
 * deferred query until AddPage(IPageSource) turns its rows into items. Pinned items are shared
 * through the static itemsByKey map, so the same instance survives reloads.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;

using GarreLix.FileSystem.Data.FileSystemVShellDB;


namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileSystemShellView : DependencyObject, IPagedDocument
    {
        #region Dependency Properties

        public static readonly DependencyProperty SourceCodeProperty =
            DependencyProperty.Register("SourceCode", typeof(string), typeof(FileSystemShellView),
            new UIPropertyMetadata(null));
        public static readonly DependencyProperty NameProperty =
            DependencyProperty.Register("Name", typeof(string), typeof(FileSystemShellView),
            new UIPropertyMetadata(null));
        public static readonly DependencyProperty DescriptionProperty =
            DependencyProperty.Register("Description", typeof(string), typeof(FileSystemShellView),
            new UIPropertyMetadata(null));
        /// <summary>
        /// The change callback copies each new value into the PageCount member, so code that reads
        /// PageCount sees the value Reload writes through SetValue.
        /// </summary>
        public static readonly DependencyProperty PageCountProperty =
            DependencyProperty.Register("PageCount", typeof(int), typeof(FileSystemShellView),
            new UIPropertyMetadata(0, (o, e) =>
            {
                (o as FileSystemShellView).PageCount = (int)e.NewValue;
            }
            ));
        public static readonly DependencyProperty IsAscendingProperty =
             DependencyProperty.Register("IsAscending", typeof(bool), typeof(FileSystemShellView),
            new UIPropertyMetadata(true));

        #endregion

        #region Commands

        public static readonly RoutedCommand NextPageCommand = new RoutedCommand("NextPageCommand", typeof(FileSystemShellView));
        public static readonly RoutedCommand PreviousPageCommand = new RoutedCommand("PreviousPageCommand", typeof(FileSystemShellView));
        public static readonly RoutedCommand FirstPageCommand = new RoutedCommand("FirstPageCommand", typeof(FileSystemShellView));
        public static readonly RoutedCommand LastPageCommand = new RoutedCommand("LastPageCommand", typeof(FileSystemShellView));
        public static readonly RoutedCommand RefreshCommand = new RoutedCommand("RefreshCommand", typeof(FileSystemShellView));

        #endregion

        #region Private Fields

        /// <summary>
        /// Both fields are static, so every FileSystemShellView instance shares them. SetAutoSave
        /// is the one place in this class that clears itemsByKey.
        /// </summary>
        private static FilterExpression sharedFilter = null;
        /// <summary>
        /// Maps "Name2:Label" to the single ChangeItem2 for that record. For example, Name2 "A" and
        /// Label "B" give the key "A:B". Each key is checked with TryGetValue before Add, so Add
        /// never sees a duplicate key.
        /// </summary>
        private static Dictionary<string, ChangeItem2> itemsByKey
            = new Dictionary<string, ChangeItem2>();

        #endregion

        #region Methods

        /// <summary>
        /// Drops all pages, applies the criteria to the active provider and stores its item count
        /// in itemTotal. It then sets the page count from that total, with CurrentPageIndex acting
        /// as the number of items per page.
        /// </summary>
        public void Reload(FilterExpression criteria)
        {
            // Pages are cleared first, so any orphaned items are collected before the provider's
            // criteria change.
            ClearPages();
            if (!FileSystemSyncView.IsInitialized)
            {
                RecordProvider.ApplyCriteria(criteria);
                itemTotal = RecordProvider.CountItems();
            }
            else
            {
                ArchiveProvider.ApplyCriteria(criteria);
                itemTotal = ArchiveProvider.CountItems();
            }
            var total = itemTotal;

            // With no criteria and no items, a single empty placeholder page at position 0 is
            // added. Its total is forced to 1, so the page count becomes 1 and not 0.
            if (criteria == null && itemTotal == 0)
            {
                SortableListModel page = new SortableListModel();
                page.PageCount = 0;
                loadedPages.Add(page);
                page.Items = new ObservableCollection<ChangeItem2>();
                page.AscendingItems = new ObservableCollection<ChangeItem2>();
                total = 1;
            }

            // hasFullPage is true when everything fits on one page, for example 15 items with 20
            // per page.
            hasFullPage = CurrentPageIndex >= total;
            // Ceiling division. With 45 items and 20 per page this is 45/20 = 2 plus 1 for the
            // remainder 5, giving 3 pages. With 40 items it gives exactly 2.
            SetValue(
                PageCountProperty,
            total / CurrentPageIndex + (total % CurrentPageIndex > 0 ? 1 : 0));
        }

        /// <summary>
        /// Only reapplies the current Filter to the active provider. Pages, counts and the window
        /// are left as they are, so Reload is the call that rebuilds them.
        /// </summary>
        public void Refresh()
        {
            if (!FileSystemSyncView.IsInitialized)
                RecordProvider.ApplyCriteria(Filter);
            else
                ArchiveProvider.ApplyCriteria(Filter);
        }

        /// <summary>
        /// Resets paging so the next fetch starts again from the first record. In record mode it
        /// keeps unpinned items aside in orphanItems, and the first page loaded later merges them
        /// back in.
        /// </summary>
        public void ClearPages()
        {
            SortableListModel.Reset();

            if (!FileSystemSyncView.IsInitialized)
            {
                // orphanItems is reused and emptied, not replaced, when it already exists. It is
                // left alone in archive mode.
                if (orphanItems == null)
                    orphanItems = new ObservableCollection<ChangeItem2>();
                else
                    orphanItems.Clear();

                foreach (var page in loadedPages)
                {
                    // ToArray snapshots the unpinned rows of each page before they are added to
                    // orphanItems. The Contains check keeps a row that appears on two pages from
                    // being added twice.
                    foreach (var row in page.Items.Where(d => !d.IsPinned).ToArray())
                    {
                        if (!orphanItems.Contains(row))
                            orphanItems.Add(row);
                    }

                    // Rows that were not orphaned (the pinned ones) lose their Record here. When
                    // their key shows up again during a fetch, the itemsByKey lookup assigns them
                    // a fresh record.
                    foreach (var row in page.Items)
                    {
                        if (!orphanItems.Contains(row))
                            row.Record = null;
                    }
                }
            }

            loadedPages.Clear();
            // Clearing isEndReached lets the fetch loops read from the start again.
            isEndReached = false;
            if (windowPages != null)
                windowPages.Clear();
            currentPage = null;
        }

        /// <summary>
        /// Reads from Groups, not from loadedPages, so the index follows whatever Groups holds.
        /// </summary>
        public IPageSource GetPage(int index)
        {
            return Groups[index];
        }

        #endregion

        #region Public Properties (Item Sources)

        /// <summary>
        /// Setting a non-null page moves any orphaned items into its Items, skipping ones already
        /// there. It then drops orphanItems so the merge happens only once, and gives the page the
        /// current sort column.
        /// </summary>
        public SortableListModel CurrentPage
        {
            get
            {
                return currentPage;
            }
            set
            {
                currentPage = value;
                if (value != null)
                {
                    if (orphanItems != null)
                    {
                        foreach (var row in orphanItems)
                        {
                            if (!value.Items.Contains(row))
                                value.Items.Add(row);
                        }
                        orphanItems = null;
                    }

                    value.SortColumn = CurrentIndex;
                }
            }
        }

        /// <summary>
        /// Returns the same page as CurrentPage, not the last entry of loadedPages.
        /// </summary>
        public IPageSource LastPage
        {
            get
            {
                return currentPage;
            }
        }

        #endregion

        #region Methods - Differ to business logic

        /// <summary>
        /// The record is cast with "as", so a record that is not an ArchiveRecord reaches
        /// AddToEntitySet as null. The same applies to RemoveFromEntitySet below.
        /// </summary>
        public void AttachRecord(ChangeItem2 item)
        {
            ArchiveProvider.AddToEntitySet(
                (item.Record as ArchiveRecord));
        }

        public void DetachRecord(ChangeItem2 item)
        {
            ArchiveProvider.RemoveFromEntitySet(
                (item.Record as ArchiveRecord));
        }

        /// <summary>
        /// Loads every remaining page and returns all items in page order. It returns an empty
        /// array when neither source is set, and null when a provider read fails, so callers can
        /// tell "nothing" from "failed".
        /// </summary>
        public IDocumentEntity[] GetDocuments()
        {
            if (recordSource == null && archiveSource == null)
                return new IDocumentEntity[0];

            var collAllRows = new List<ChangeItem2>();

            bool success = true;
            // FetchPagesFromRecords returns true while more data may follow. On a failed read it
            // returns true with success false, so the loop stops on success rather than on
            // isEndReached.
            while (!isEndReached && success)
                isEndReached = !FetchPagesFromRecords(out success);

            if (success)
            {
                foreach (var page in loadedPages)
                    collAllRows.AddRange(page.Items);

                return collAllRows.ToArray();
            }
            else
                return null;
        }

        /// <summary>
        /// An iterator, so the loading loop runs on the first MoveNext and not when the property is
        /// read. A failed read yields no items instead of null.
        /// </summary>
        public IEnumerable<ChangeItem2> AllItems
        {
            get
            {
                if (recordSource == null && archiveSource == null)
                    yield break;

                bool success = true;
                while (!isEndReached && success)
                    isEndReached = !FetchPagesFromRecords(out success);

                if (success)
                {
                    foreach (var page in loadedPages)
                        foreach (var row in page.Items)
                            yield return row;
                }
                else
                    yield break;
            }
        }

        /// <summary>
        /// Like GetDocuments, but uses ProbePages. The returned pages may still have empty Items
        /// until AddPage(IPageSource) is called for each one.
        /// </summary>
        public IPageSource[] GetAllPages()
        {
            if (recordSource == null && archiveSource == null)
                return new IPageSource[0];

            var collAllRows = new List<SortableListModel>();

            bool success = true;
            while (!isEndReached && success)
                isEndReached = !ProbePages(out success);

            if (success)
            {
                foreach (var page in loadedPages)
                    collAllRows.Add(page);

                return collAllRows.ToArray();
            }
            else
                return null;
        }

        /// <summary>
        /// Moves the window forward by PageWindowSize through the synchronized path, then returns
        /// every page in AllPages. It returns null when a provider read fails.
        /// </summary>
        public IPageSource[] GetAllPages2()
        {
            if (recordSource == null && archiveSource == null)
                return new IPageSource[0];

            bool success = true;
            ShiftPagesSynchronized(PageWindowSize, out success);

            if (success)
            {
                var collAllRows = new List<SortableListModel>();

                foreach (var page in AllPages)
                    collAllRows.Add(page);

                return collAllRows.ToArray();
            }
            else
                return null;
        }

        /// <summary>
        /// Moves the page window by count pages and returns how far it actually moved. A positive
        /// count loads pages as needed and moves forward; a negative count moves back. Moving back
        /// requires windowPages to hold at least one page.
        /// </summary>
        public int ShiftPages(int count, out bool success)
        {
            success = true;

            if (count == 0)
                return 0;

            int start, index;

            if (count > 0)
            {
                // Forward moves start at the page just after the window's last page, or at page 0
                // when the window is empty.
                start = GetWindowStart();
                // Fetches pages until the target range is loaded or the data ends. For example,
                // with pages 0–2 shown and count 3, start is 3, so loading continues until
                // loadedPages holds 6 pages.
                while (start + count > loadedPages.Count && !isEndReached && success)
                    isEndReached = !FetchPagesFromRecords(out success);

                if (!success)
                    return 0;
                else
                {
                    // At the end of the data the move is cut short. If only 4 pages exist in that
                    // example, count becomes 1.
                    if (start + count > loadedPages.Count)
                        count = loadedPages.Count - start;

                    for (index = start; index < start + count; index++)
                        windowPages.Add(loadedPages[index]);
                    // Trims from the front so the window keeps exactly count pages. Continuing the
                    // first example, window 0–2 plus 3–5 becomes 3–5. When count is 0 the window
                    // is left unchanged.
                    while (count > 0 && windowPages.Count > count)
                        windowPages.RemoveAt(0);

                    // When there is no data at all, an empty placeholder page at position 0 is
                    // added and shown, so the window is never left empty.
                    if (loadedPages.Count == 0)
                    {
                        SortableListModel page = new SortableListModel();
                        page.PageCount = 0;
                        loadedPages.Add(page);
                        page.Items = new ObservableCollection<ChangeItem2>();
                        page.AscendingItems = new ObservableCollection<ChangeItem2>();
                        windowPages.Add(page);
                    }

                    return count;
                }
            }
            else
            {
                // Moving back is limited by the first shown page's position. With pages 3–5 shown
                // and count -5, back becomes 3 and pages 2, 1 and 0 are inserted at the front.
                var back = -count;

                start = windowPages[0].PageCount;
                if (back > start)
                    back = start;

                for (index = start - 1; index >= start - back; index--)
                    windowPages.Insert(0, loadedPages[index]);
                // Cuts pages off the end until the window holds windowSize pages. With windowSize
                // 3, window 1,2,3,4,5 becomes 1,2,3.
                while (windowPages.Count > windowSize)
                    windowPages.RemoveAt(windowSize);

                return -back;
            }
        }

        /// <summary>
        /// Does the same as ShiftPages, but loads pages with ProbePages and runs under a lock on
        /// this instance. After marshalling it always runs on the dispatcher thread, so the
        /// helpers' own dispatcher checks pass straight through.
        /// </summary>
        public int ShiftPagesSynchronized(int count, out bool success)
        {
            success = true;

            if (count == 0)
                return 0;
            // Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
            if (!Dispatcher.CheckAccess())
            {
                bool done = true;
                // The out value cannot cross the delegate, so it is captured in a local and copied
                // back after Invoke returns.
                int moved = (int)Dispatcher.Invoke(new Func<int>(() => ShiftPagesSynchronized(count, out done)));
                success = done;
                return moved;
            }

            int start, index;

            lock (this)
            {
                if (count > 0)
                {
                    start = GetWindowStart();
                    while (start + count > loadedPages.Count && !isEndReached && success)
                        isEndReached = !ProbePages(out success);

                    if (!success)
                        return 0;

                    if (start + count > loadedPages.Count)
                        count = loadedPages.Count - start;

                    // The window is updated through AppendWindowPages, which adds pages, trims the
                    // front and adds the placeholder page the same way ShiftPages does.
                    AppendWindowPages(start, count);

                    return count;
                }
                else
                {
                    var back = -count;

                    start = windowPages[0].PageCount;
                    if (back > start)
                        back = start;

                    for (index = start - 1; index >= start - back; index--)
                        windowPages.Insert(0, loadedPages[index]);
                    while (windowPages.Count > windowSize)
                        windowPages.RemoveAt(windowSize);

                    return -back;
                }
            }
        }

        /// <summary>
        /// Returns the position in loadedPages just after the last page in the window, or 0 when
        /// the window is empty. A SortableListModel's PageCount holds its own position in
        /// loadedPages, not a count. It runs on the dispatcher thread and creates windowPages on
        /// first use.
        /// </summary>
        private int GetWindowStart()
        {
            if (!Dispatcher.CheckAccess())
            {
                return (int)Dispatcher.Invoke((ComputeIndexDelegate)GetWindowStart, null);
            }

            int windowStart = 0;
            if (windowPages == null)
                windowPages = new ObservableCollection<SortableListModel>();
            else if (windowPages.Count > 0)
                windowStart = windowPages[windowPages.Count - 1].PageCount + 1;
            return windowStart;
        }

        /// <summary>
        /// Runs on the dispatcher thread, so the window collection is only changed on that thread.
        /// </summary>
        private void AppendWindowPages(int start, int count)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke((AppendPagesDelegate)AppendWindowPages, start, count);
                return;
            }

            for (int index = start; index < start + count; index++)
                windowPages.Add(loadedPages[index]);
            while (count > 0 && windowPages.Count > count)
                windowPages.RemoveAt(0);

            if (loadedPages.Count == 0)
            {
                SortableListModel page = new SortableListModel();
                page.PageCount = 0;
                loadedPages.Add(page);
                page.Items = new ObservableCollection<ChangeItem2>();
                page.AscendingItems = new ObservableCollection<ChangeItem2>();
                windowPages.Add(page);
            }
        }

        /// <summary>
        /// Reads up to prefetchPasses full pages after the last loaded record and appends them to
        /// loadedPages. It returns true only when every pass filled a page and maxPageLimit has not
        /// been reached. It returns false when there is no provider, when all PageCount pages are
        /// already loaded, or when the data runs out.
        /// </summary>
        private bool FetchPagesFromRecords(out bool success)
        {
            success = true;

            if (FileSystemSyncView.IsInitialized && ArchiveProvider == null ||
                !FileSystemSyncView.IsInitialized && RecordProvider == null ||
                loadedPages.Count == PageCount)
                return false;

            // The Settings of the last loaded page holds that page's last record, which GetRecords
            // uses as the point to continue after. It is null for the first page.
            var row = default(DataRecord);
            if (loadedPages != null
                && loadedPages.Count > 0)
                row = loadedPages[loadedPages.Count - 1].Settings;

            var pagesRead = 0;

            for (int iPageNum = 0; iPageNum < prefetchPasses; iPageNum++)
            {
                var data = new List<DataRecord>();
                if (!FileSystemSyncView.IsInitialized)
                {
                    IEnumerable<DataRecord3> result = RecordProvider.GetRecords(row, out success);
                    if (!success)
                        return true;

                    // Deleted records are dropped before the Take, so a page holds up to
                    // CurrentPageIndex records that are not deleted.
                    result = result.Where(d => !(d as RecordBase).IsDeleted).Take(CurrentPageIndex);

                    foreach (var iRow in result)
                        data.Add(iRow as DataRecord);
                }
                else
                {
                    IEnumerable<ArchiveRecord> result = ArchiveProvider.GetRecords(row, out success);
                    if (!success)
                        return true;

                    result = result.Where(d => !(d as RecordBase).IsDeleted).Take(CurrentPageIndex);

                    // An exception while reading the archive records shows a warning and keeps the
                    // rows read before it. success stays true, so those rows still form a page.
                    try
                    {
                        foreach (var iRow in result)
                            data.Add(iRow);
                    }
                    catch
                    {
                        MessageBox.Show(Resources.StringResources.ForeignObjNullWarning);
                    }
                }

                // No rows means no further page exists, so the caller treats the data as ended.
                if (data.Count == 0)
                    return false;

                var page = new SortableListModel();
                page.IsLoaded = true;

                page.PageCount = loadedPages.Count;
                // row advances to the last record of this page, so the next pass continues after
                // it.
                row = data[data.Count - 1];
                page.SortColumn = CurrentIndex;
                page.defaultDirections[CurrentIndex] = IsAscending
                    ? SortableListModel.SortDirection.Ascending
                    : SortableListModel.SortDirection.Descending;
                page.ItemAdded = ItemSource;
                page.SelectionState = this;
                page.ActiveItem = new ChangeItem2(row);
                page.AnchorItem = new ChangeItem2(data[0]);
                page.Items = new ObservableCollection<ChangeItem2>();
                foreach (var rowData in data)
                {
                    ChangeItem2 i;
                    // Pinned rows reuse the shared ChangeItem2 stored under "Name2:Label" and only
                    // swap in the new record. Other rows always get a fresh item.
                    if (rowData.IsPinned)
                        if (itemsByKey.TryGetValue(
                            rowData.Name2.ToString() + ":" + rowData.Label.ToString(), out i))
                            i.Record = rowData;
                        else
                        {
                            i = new ChangeItem2(rowData);
                            itemsByKey.Add(
                                rowData.Name2.ToString() + ":" + rowData.Label.ToString(), i);
                        }
                    else
                        i = new ChangeItem2(rowData);

                    i.page = page;
                    if (!FileSystemSyncView.IsInitialized)
                        i.Provider = RecordProvider;
                    else
                        i.Provider = ArchiveProvider;
                    if (!i.IsDeleted)
                        page.Items.Add(i);
                }

                // Only the first page, at position 0, receives the items ClearPages set aside.
                // They are added unless they are deleted or already present.
                if (page.PageCount == 0 && orphanItems != null)
                {
                    page.DescendingItems = orphanItems;
                    foreach (ChangeItem2 itm in orphanItems)
                    {
                        if (!itm.IsDeleted)
                            if (!page.Items.Contains(itm))
                                page.Items.Add(itm);
                    }
                }
                loadedPages.Add(page);
                page.Settings = row;

                pagesRead++;
                // The short-batch check compares the number of rows read with batchSize, not with
                // CurrentPageIndex.
                if (data.Count < batchSize) // a short batch means there is no more data
                    return false;
            }

            return pagesRead == prefetchPasses && loadedPages.Count < maxPageLimit;
        }

        /// <summary>
        /// Pages forward like FetchPagesFromRecords but builds no items. Each page keeps the
        /// deferred filtered query in EntrySource or RecordSource, and AddPage(IPageSource) turns
        /// it into items later.
        /// </summary>
        private bool ProbePages(out bool success)
        {
            success = true;

            if (FileSystemSyncView.IsInitialized && ArchiveProvider == null ||
                !FileSystemSyncView.IsInitialized && RecordProvider == null ||
                loadedPages.Count == PageCount)
                return false;

            var row = default(DataRecord);
            if (loadedPages != null
                && loadedPages.Count > 0)
                row = loadedPages[loadedPages.Count - 1].Settings;

            var pagesRead = 0;

            for (int iPageNum = 0; iPageNum < prefetchPasses; iPageNum++)
            {
                int rowsRead = 0;

                SortableListModel page = CreateEmptyPage();

                if (!FileSystemSyncView.IsInitialized)
                {
                    IEnumerable<DataRecord3> result = RecordProvider.GetRecords(row, out success);
                    if (!success)
                        return true;

                    result = result.Where(d => !(d as RecordBase).IsDeleted).Take(CurrentPageIndex);
                    // The filtered sequence is deferred, so it is enumerated here, again by the
                    // counting loop, and once more when AddPage(IPageSource) loads the page.
                    if (result.FirstOrDefault() == null)
                        return false;
                    page.EntrySource = result;

                    // This pass only counts the rows and remembers the last one as the
                    // continuation key for the next page.
                    foreach (var iRow in result)
                    {
                        row = iRow;
                        rowsRead++;
                    }
                }
                else
                {
                    IEnumerable<ArchiveRecord> result = ArchiveProvider.GetRecords(row, out success);
                    if (!success)
                        return true;
                    result = result.Where(d => !(d as RecordBase).IsDeleted).Take(CurrentPageIndex);
                    if (result.FirstOrDefault() == null)
                        return false;
                    page.RecordSource = result;

                    foreach (var iRow in result)
                    {
                        row = iRow;
                        rowsRead++;
                    }
                }

                // The page gets its position, sort settings and empty Items on the dispatcher
                // thread before Settings records its last row.
                AddPage(page);
                page.Settings = row;

                pagesRead++;

                if (rowsRead < batchSize) // a short batch means there is no more data
                    return false;
            }

            return pagesRead == prefetchPasses && loadedPages.Count < maxPageLimit;
        }

        /// <summary>
        /// Builds the page on the dispatcher thread, marshalling the call when it comes from
        /// another thread.
        /// </summary>
        private SortableListModel CreateEmptyPage()
        {
            if (!Dispatcher.CheckAccess())
            {
                return (SortableListModel)Dispatcher.Invoke((CreatePageDelegate)CreateEmptyPage, null);
            }
            else
            {
                return new SortableListModel();
            }
        }

        /// <summary>
        /// Sets the page's position to the current count before appending, so it matches its index
        /// in loadedPages. The append always happens on the dispatcher thread.
        /// </summary>
        private void AddPage(SortableListModel page)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke((AddPageDelegate)AddPage, page);
                return;
            }

            page.PageCount = loadedPages.Count;
            page.SortColumn = CurrentIndex;
            page.defaultDirections[CurrentIndex] = IsAscending
                ? SortableListModel.SortDirection.Ascending
                : SortableListModel.SortDirection.Descending;
            page.ItemAdded = ItemSource;
            page.SelectionState = this;

            page.Items = new ObservableCollection<ChangeItem2>();
            loadedPages.Add(page);
        }

        /// <summary>
        /// Turns a probed page's stored query into ChangeItem2 items. It does nothing when the page
        /// is already loaded. IsLoaded is set before the source check, so a page with no source
        /// stays empty and later calls skip it.
        /// </summary>
        public void AddPage(IPageSource page)
        {
            if (page.IsLoaded)
                return;
            else
            {
                var p = page as SortableListModel;
                p.IsLoaded = true;

                var data = new List<DataRecord>();
                if (!FileSystemSyncView.IsInitialized)
                {
                    if (p.EntrySource == null)
                        return;
                    foreach (var row in p.EntrySource)
                        data.Add(row);
                }
                else
                {
                    if (p.RecordSource == null)
                        return;
                    try
                    {
                        foreach (var row in p.RecordSource)
                            data.Add(row);
                    }
                    catch
                    {
                        MessageBox.Show(Resources.StringResources.ForeignObjNullWarning);
                    }
                }

                ChangeItem2 i;

                // Items are matched and shared through itemsByKey in the same way as in
                // FetchPagesFromRecords.
                foreach (var rowData in data)
                {
                    if (rowData.IsPinned)
                    {
                        if (itemsByKey.TryGetValue(
                            rowData.Name2.ToString() + ":" + rowData.Label.ToString(), out i))
                            i.Record = rowData;
                        else
                        {
                            i = new ChangeItem2(rowData);
                            itemsByKey.Add(
                                rowData.Name2.ToString() + ":" + rowData.Label.ToString(), i);
                        }
                    }
                    else
                        i = new ChangeItem2(rowData);

                    i.page = p;
                    if (!FileSystemSyncView.IsInitialized)
                        i.Provider = RecordProvider;
                    else
                        i.Provider = ArchiveProvider;
                    if (!i.IsDeleted)
                        p.Items.Add(i);
                }

                // The anchor and active items are taken from the items actually added, so they are
                // left unset when every row was deleted or none were read.
                if (p.Items.Count > 0)
                {
                    p.AnchorItem = p.Items[0];
                    p.ActiveItem = p.Items[p.Items.Count - 1];
                }

                // As in FetchPagesFromRecords, only page 0 takes in the orphaned items.
                if (p.PageCount == 0 && orphanItems != null)
                {
                    p.DescendingItems = orphanItems;
                    foreach (ChangeItem2 itm in orphanItems)
                    {
                        if (!itm.IsDeleted)
                            if (!p.Items.Contains(itm))
                                p.Items.Add(itm);
                    }
                }
            }
        }

        /// <summary>
        /// Looks the record up through the active provider. It replaces the item's Record only when
        /// a match is found, but sets the provider whenever one exists. Without a provider the item
        /// is left unchanged.
        /// </summary>
        public void BindItem(ChangeItem2 item, string applicationId, string fileId)
        {
            DataProvider provider = null;
            if (!FileSystemSyncView.IsInitialized)
                provider = RecordProvider;
            else
                provider = ArchiveProvider;

            if (provider != null)
            {
                var result = provider.FindRecord(applicationId, fileId);
                if (result != null)
                    item.Record = result;
                item.Provider = provider;
            }
        }

        /// <summary>
        /// Returns the shared item for the found record from itemsByKey, or creates and registers
        /// one. Repeated calls for the same "Name2:Label" therefore return the same instance,
        /// whether or not the record is pinned. It returns null when there is no provider or no
        /// match.
        /// </summary>
        public ChangeItem2 FindItem(string applicationId, string fileId)
        {
            DataProvider provider = null;
            if (!FileSystemSyncView.IsInitialized)
                provider = RecordProvider;
            else
                provider = ArchiveProvider;

            if (provider == null)
                return null;
            else
            {
                var result = provider.FindRecord(applicationId, fileId);
                if (result != null)
                {
                    ChangeItem2 itm;
                    if (itemsByKey.TryGetValue(
                        result.Name2.ToString() + ":" + result.Label.ToString(), out itm))
                        itm.Record = result;
                    else
                    {
                        itm = new ChangeItem2(result);
                        itemsByKey.Add(
                            result.Name2.ToString() + ":" + result.Label.ToString(), itm);
                    }
                    itm.Provider = provider;
                    return itm;
                }
                else
                    return null;
            }
        }

        #endregion Methods - Differ to business logic

        /// <summary>
        /// Installs a new FileSystemShellView as FileEntryChanges. Disabling clears
        /// ChangedArchives; enabling loads every item of this instance through AllItems, commits
        /// each one, drops its filters and marks the data context clean. Both paths end by emptying
        /// the shared itemsByKey.
        /// </summary>
        public void SetAutoSave(bool enable)
        {
            FileSystemSyncView.FileEntryChanges = new FileSystemShellView();

            if (!enable)
                FileSystemVShellDataContext.Instance.ChangedArchives = null;
            else
            {
                foreach (var itm in AllItems)
                {
                    itm.Commit();
                    itm.Filters = null;
                }

                FileSystemVShellDataContext.Instance.IsDirty = false;
            }

            itemsByKey.Clear();
        }

        #region Subclasses

        /// <summary>
        /// Adds record lookup by application and file id on top of IQueryCopy. Its key and name
        /// return the same fixed string.
        /// </summary>
        public abstract class DataProvider : IQueryCopy
        {
            public abstract DataRecord FindRecord(string applicationId, string fileId);
            public override string ProviderKey
            {
                get
                {
                    return "__576167907";
                }
            }
            public override string ProviderName
            {
                get
                {
                    return "__576167907";
                }
            }
        }

        /// <summary>
        /// A query copy over a FileNode array that builds no filter. Its node translations step one
        /// level up the tree and hand off to the parent node's SortContext.
        /// </summary>
        public class ArrayProvider : IQueryCopy
        {
            public override string ProviderKey
            {
                get
                {
                    return "__576167907";
                }
            }
            public override string ProviderName
            {
                get
                {
                    return "__576167907";
                }
            }
            public override FilterExpression CreateFilter()
            {
                return null;
            }

            private FileNode[] criteria = null;
            public ArrayProvider(FileNode[] nodes)
            {
                criteria = nodes;
            }
            /// <summary>
            /// The copy shares the same FileNode array and carries over ParameterExpr.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new ArrayProvider(criteria)
                {
                    ParameterExpr = ParameterExpr
                };
            }
            /// <summary>
            /// Adds no text, reports the name as handled and successful, and advances position by
            /// one.
            /// </summary>
            public override string Translate(RecordBase item, string Name, ref int position, ref bool isFirst, out bool handled, out bool success)
            {
                success = true;
                handled = true;
                position += 1;
                return "";
            }
            /// <summary>
            /// Each hop to the parent advances position by one before the parent's SortContext
            /// translates, so a chain of n ArrayProvider levels adds n. ParentNode must be
            /// non-null.
            /// </summary>
            public override string Translate(RecordBase item, FileNode node, ref int position, ref bool isFirst, out bool handled, out bool success)
            {
                position += 1;
                return node.ParentNode.SortContext.Translate(item, node.ParentNode, ref position, ref isFirst, out handled, out success);
            }
            public override string Translate(RecordBase item, FileNode node, bool Prefix, ref int position, ref bool isFirst, out bool handled, out bool success)
            {
                position += 1;
                return node.ParentNode.SortContext.Translate(item, node.ParentNode, Prefix, ref position, ref isFirst, out handled, out success);
            }
        }

        public abstract partial class FileQueryBase<ItemType> : DataProvider
            where ItemType : DataRecord
        {
            /// <summary>
            /// lastRecord is the last record of the previous page, or null for the first page, and
            /// the sequence continues after it.
            /// </summary>
            public abstract IEnumerable<ItemType> GetRecords(DataRecord lastRecord, out bool success);

            public IEnumerable<ItemType> Source = null;

            protected System.Linq.Expressions.ParameterExpression parameterExpression = null;
            protected FilterExpression CurrentCriteria = null;
            protected FilterExpression PreviousCriteria = null;

            protected System.Linq.Expressions.Expression<Func<ItemType, bool>> FilterExpression = null;
            protected Func<ItemType, bool> FilterPredicate = null;

            public string FilterText = "";

            public FileQueryBase()
            {
            }

            /// <summary>
            /// True only when Source is an IQueryable or a List of the item type.
            /// </summary>
            public bool CanModify
            {
                get
                {
                    return Source is IQueryable<ItemType> || Source is List<ItemType>;
                }
            }

            public override FilterExpression CreateFilter()
            {
                return new VShellDbRootFilter();
            }

            /// <summary>
            /// Builds the filter that selects records after lastRecord, caching its expression tree
            /// and compiled predicate. A null lastRecord gives null outputs and success true, so
            /// the first page is unfiltered.
            /// </summary>
            protected virtual void BuildFilter(DataRecord lastRecord, string[] Keys, System.Linq.Expressions.ParameterExpression parameter,
                out System.Linq.Expressions.Expression<Func<ItemType, bool>> expression,
                out Func<ItemType, bool> predicate,
                out bool success)
            {
                success = true;

                expression = null;
                predicate = null;

                if (lastRecord != null)
                {
                    string keyString = BuildKeyString(lastRecord, Keys, out success);
                    if (!success)
                        return;
                    // For example, Name2 "A", Label "B" and key string "k" give the cache key
                    // "A_B_(k)".
                    string cacheKey = lastRecord.Name2 + "_" + lastRecord.Label + "_(" + keyString + ")";

                    System.Collections.ArrayList cached = null;
                    // The entry is rebuilt when it is missing or was stored for a different
                    // ParameterExpression object. The comparison is by reference, so an
                    // equal-looking parameter still forces a rebuild.
                    if (!NamedCriteriaCache.TryGetValue(cacheKey, out cached) ||
                        (cached[2] as System.Linq.Expressions.ParameterExpression) != parameter)
                    {
                        FilterExpression filter = CreateFilter();
                        FilterExpression parsed = ParseCriteria(filter, keyString);

                        // Building happens only when ParseCriteria hands back the same filter it
                        // was given. Otherwise the outputs stay null and nothing is cached.
                        if (parsed != null && filter == parsed)
                        {
                            // lastRecord is embedded as a constant, so a cached expression keeps
                            // the record instance it was built with, even when reused for a later
                            // record with the same key.
                            System.Linq.Expressions.ConstantExpression constant =
                                System.Linq.Expressions.Expression.Constant(lastRecord);

                            string text;
                            var body = parsed.ToExpression(
                                parameter, constant, false, out text);
                            expression = System.Linq.Expressions.Expression.Lambda
                                <Func<ItemType, bool>>(body, new System.Linq.Expressions.ParameterExpression[] { parameter });
                            predicate = expression.Compile();

                            // Cache entries are positional: 0 holds the expression, 1 the compiled
                            // predicate and 2 the parameter used for the reuse check.
                            if (cached == null)
                            {
                                cached = new System.Collections.ArrayList();
                                cached.Add(expression);
                                cached.Add(predicate);
                                cached.Add(parameter);
                                NamedCriteriaCache.Add(cacheKey, cached);
                            }
                            else
                            {
                                cached[0] = expression;
                                cached[1] = predicate;
                                cached[2] = parameter;
                            }
                        }
                    }
                    else
                    {
                        expression = cached[0] as System.Linq.Expressions.Expression<Func<ItemType, bool>>;
                        predicate = cached[1] as Func<ItemType, bool>;
                    }
                }
            }
        }

        #endregion
    }
}
