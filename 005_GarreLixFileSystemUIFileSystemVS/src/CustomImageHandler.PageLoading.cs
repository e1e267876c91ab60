/*
 * Pages the records of a file query into a sliding window of pages for the UI. SetQuery chooses
 * one of two query sources, the file-system one or the database one, depending on
 * FileSystemSyncView.IsInitialized, counts the matches and sets PageCount. The fetch methods then
 * read pages by keyset: each page keeps its last record in DataSource, and that record is the
 * cursor for the next read. The window (selectedGroups) moves forward or back over loadedPages.
 * Any method that touches the UI-bound collections from another thread first marshals itself onto
 * the dispatcher. Pinned records reuse cached item wrappers so the same item object survives
 * across reloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;

using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using FolderEntry = GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord2;
    public partial class CustomImageHandler : DependencyObject, IPagedDocument
    {
        /// <summary>
        /// Prefix, Name and Caption are plain string dependency properties with null defaults and
        /// no change callback.
        /// </summary>
        public static readonly DependencyProperty PrefixProperty = DependencyProperty.Register("Prefix", typeof(string), typeof(CustomImageHandler), new UIPropertyMetadata(null));
        public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(CustomImageHandler), new UIPropertyMetadata(null));
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(CustomImageHandler), new UIPropertyMetadata(null));
        /// <summary>
        /// The callback copies each new value into the PageCount property, so SetValue in SetQuery
        /// also moves the limit that the fetch methods compare with loadedPages.Count.
        /// </summary>
        public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(CustomImageHandler), new UIPropertyMetadata(0, (o, e) =>
        {
            (o as CustomImageHandler).PageCount = (int)e.NewValue;
        }));
        /// <summary>
        /// Defaults to true; here it only picks the sort direction given to new pages: Ascending
        /// when true, Descending when false.
        /// </summary>
        public static readonly DependencyProperty IsLoadingProperty = DependencyProperty.Register("IsLoading", typeof(bool), typeof(CustomImageHandler), new UIPropertyMetadata(true));

        /// <summary>
        /// Five routed commands registered with this type as owner; the code shown neither binds
        /// nor executes them.
        /// </summary>
        public static readonly RoutedCommand PagerCommand1 = new RoutedCommand("PagerCommand1", typeof(CustomImageHandler));
        public static readonly RoutedCommand PagerCommand2 = new RoutedCommand("PagerCommand2", typeof(CustomImageHandler));
        public static readonly RoutedCommand PagerCommand3 = new RoutedCommand("PagerCommand3", typeof(CustomImageHandler));
        public static readonly RoutedCommand PagerCommand4 = new RoutedCommand("PagerCommand4", typeof(CustomImageHandler));
        public static readonly RoutedCommand PagerCommand5 = new RoutedCommand("PagerCommand5", typeof(CustomImageHandler));

        private static FilterExpression currentFilter = null;
        /// <summary>
        /// Static, so all instances share it. It maps "Name2:Label" (for example "a:1") to one
        /// wrapper per record, and SetAutoSave clears it.
        /// </summary>
        private static Dictionary<string, FileItem6> itemCache = new Dictionary<string, FileItem6>();

        /// <summary>
        /// Clears all paging state before counting, so any page fetched earlier is dropped even if
        /// the same query is applied again.
        /// </summary>
        public void SetQuery(FilterExpression query)
        {
            ResetPages();
            if (!FileSystemSyncView.IsInitialized)
            {
                FileSystemQuery.ApplyQuery(query);
                loadedCount = FileSystemQuery.CountEntities();
            }
            else
            {
                DatabaseQuery.ApplyQuery(query);
                loadedCount = DatabaseQuery.CountEntities();
            }

            int total = loadedCount;
            // With no query and nothing found, one empty placeholder page is added and one page is
            // counted, so the UI shows an empty page instead of none.
            if (query == null && loadedCount == 0)
            {
                FileListModel3 page = new FileListModel3();
                page.PageCount = 0;
                loadedPages.Add(page);
                page.Items = new ObservableCollection<FileItem6>();
                page.FilteredItems = new ObservableCollection<FileItem6>();
                total = 1;
            }

            // CurrentPageIndex is used here as the number of records per page; isFull is set when
            // everything fits on one page.
            isFull = (CurrentPageIndex >= total);
            // PageCount is total divided by the page size, rounded up: 45 records at 20 per page
            // give 2 + 1 = 3 pages, and the placeholder case (total 1) gives 1.
            this.SetValue(PageCountProperty, total / CurrentPageIndex + (total % CurrentPageIndex > 0 ? 1 : 0));
        }

        /// <summary>
        /// Re-applies FilterRoot to the active source without clearing pages or recounting, so
        /// loadedPages and PageCount stay as they are.
        /// </summary>
        public void ReapplyQuery()
        {
            if (!FileSystemSyncView.IsInitialized) FileSystemQuery.ApplyQuery(FilterRoot);
            else DatabaseQuery.ApplyQuery(FilterRoot);
        }

        /// <summary>
        /// Resets the shared page state, then, in file-system mode, keeps the items that are not
        /// pinned so they can be merged back into the next first page or active page.
        /// </summary>
        public void ResetPages()
        {
            FileListModel3.Reset();
            if (!FileSystemSyncView.IsInitialized)
            {
                // pendingInserts is reused when it exists; ActiveGroup sets it to null after
                // merging it.
                if (pendingInserts == null) pendingInserts = new ObservableCollection<FileItem6>();
                else pendingInserts.Clear();
                foreach (FileListModel3 page in loadedPages)
                {
                    // The array snapshot is taken before the loop, so nothing is enumerated from
                    // Items while pendingInserts grows.
                    var documents = page.Items.Where(it => !it.IsPinned).ToArray();
                    foreach (FileItem6 document in documents)
                    {
                        var doc = document;
                        // Items are compared with Contains, so an item that appears on two pages
                        // is kept only once.
                        if (!pendingInserts.Contains(doc)) pendingInserts.Add(doc);
                    }
                    // Every item not kept, which means each pinned one, loses its Entity. The
                    // cached wrapper then gets a fresh Entity when its record is read again.
                    foreach (FileItem6 document in page.Items)
                    {
                        var doc = document;
                        if (!pendingInserts.Contains(doc)) doc.Entity = null;
                    }
                }
            }

            // After this, GetNextIndex returns 0 and the fetch methods start again from the first
            // record, because no page is left to give a cursor.
            loadedPages.Clear();
            isPaged = false;
            if (selectedGroups != null) selectedGroups.Clear();
            currentPage = null;
        }

        public IPageSource GetPage(int index)
        {
            // Indexes Groups directly, so an index outside its range throws there.
            return Groups[index];
        }

        /// <summary>
        /// Setting a non-null page merges pendingInserts into its Items exactly once, then drops
        /// the list so later sets do not add the items again.
        /// </summary>
        public FileListModel3 ActiveGroup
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
                    if (pendingInserts != null)
                    {
                        foreach (FileItem6 doc in pendingInserts)
                        {
                            if (!value.Items.Contains(doc)) value.Items.Add(doc);
                        }
                        pendingInserts = null;
                    }
                    // The page's sort column is taken from ColumnCount each time the page becomes
                    // active.
                    value.sortColumn = ColumnCount;
                }
            }
        }

        /// <summary>
        /// Returns the same page as ActiveGroup, not the last page in loadedPages.
        /// </summary>
        public IPageSource LastPage
        {
            get
            {
                return currentPage;
            }
        }

        public void AttachRecord(FileItem6 doc)
        {
            // Both AttachRecord and DetachRecord reach the database source only, whichever mode is
            // active. The record is cast with as, so a record of another type reaches the entity
            // set as null.
            DatabaseQuery.AddToEntitySet(doc.Record as FileEntry14);
        }

        /// <summary>
        /// Удаляет документ в текущей папке
        /// </summary>
        /// <param name="doc">Удаляемый документ</param>
        public void DetachRecord(FileItem6 doc)
        {
            DatabaseQuery.RemoveFromEntitySet(doc.Record as FileEntry14);
        }

        /// <summary>
        /// Returns an empty array when neither record set exists. Otherwise it loads every
        /// remaining page eagerly, then flattens all items. It returns null when a read reports the
        /// data unavailable.
        /// </summary>
        public IDocumentEntity[] GetDocuments()
        {
            if (fileRecords == null && fileEntries == null) return new IDocumentEntity[0];
            List<FileItem6> documents = new List<FileItem6>();
            bool available = true;
            // FetchFilePages returns true while more pages may follow, so isPaged becomes true
            // once it reports the end.
            while (!isPaged && available)
                isPaged = !FetchFilePages(out available);
            if (available)
            {
                foreach (FileListModel3 page in loadedPages)
                    documents.AddRange(page.Items);
                return documents.ToArray();
            }
            return null;
        }

        /// <summary>
        /// A positive count moves the window forward by that many pages, and a negative one moves
        /// it back. The result is the signed number of pages actually moved, and available is false
        /// when a read could not complete.
        /// </summary>
        public int LoadRange(int count, out bool available)
        {
            available = true;
            if (count == 0) return 0;
            // Off the dispatcher thread the whole call runs on it, so the lock is only taken there
            // and a caller holding it never waits on the dispatcher.
            if (!this.Dispatcher.CheckAccess())
            {
                bool done = true;
                int moved = (int)this.Dispatcher.Invoke(new Func<int>(() => LoadRange(count, out done)));
                available = done;
                return moved;
            }
            lock (this)
            {
                // Forward: index is the page after the current window. Pages are fetched lazily
                // with FetchDbPages until index + count pages exist or the data runs out.
                if (count > 0)
                {
                    int index = GetNextIndex();
                    while (index + count > loadedPages.Count && !isPaged && available)
                        isPaged = !FetchDbPages(out available);
                    if (!available) return 0;
                    // With 4 pages loaded, index 3 and count 2, the count is cut to 1, so only
                    // page 3 is appended.
                    if (index + count > loadedPages.Count) count = loadedPages.Count - index;
                    AppendToWindow(index, count);
                    return count;
                }
                else
                {
                    // Backward: puts up to -count earlier pages in front of the window's first
                    // page. The window must already hold at least one page.
                    int _count = -count;
                    int index = selectedGroups[0].PageCount;
                    // The move is limited by how many pages lie before the first one: from page 1,
                    // a request for -3 moves only one page.
                    if (_count > index) _count = index;
                    // Inserting at position 0 from the highest index down keeps the order
                    // ascending. From page 5 with -3, pages 4, 3 and 2 go in, giving 2, 3, 4, 5 at
                    // the front.
                    for (int i = index - 1; i >= index - _count; i--)
                        selectedGroups.Insert(0, loadedPages[i]);
                    // Pages at the end of the window are dropped until it holds at most
                    // maxWindowSize pages.
                    while (selectedGroups.Count > maxWindowSize)
                        selectedGroups.RemoveAt(maxWindowSize);
                    return -_count;
                }
            }
        }

        /// <summary>
        /// Gives the PageCount of the window's last page plus one, or 0 for an empty window. It
        /// creates the window collection on first use and runs on the dispatcher thread.
        /// </summary>
        private int GetNextIndex()
        {
            if (!this.Dispatcher.CheckAccess())
            {
                return (int)this.Dispatcher.Invoke(new CountProvider(GetNextIndex));
            }
            else
            {
                int result = 0;
                if (selectedGroups == null) selectedGroups = new ObservableCollection<FileListModel3>();
                else if (selectedGroups.Count > 0) result = selectedGroups[selectedGroups.Count - 1].PageCount + 1;
                return result;
            }
        }

        /// <summary>
        /// Replaces the shared FolderEntryWriter with a new handler. It then either discards
        /// pending records or commits every loaded item, and clears the item cache in both cases.
        /// </summary>
        public void SetAutoSave(bool commitChanges)
        {
            FileSystemSyncView.FolderEntryWriter = new CustomImageHandler();
            if (!commitChanges) FileSystemVShellDataContext.Instance.PendingRecords = null;
            else
            {
                // Only items on pages already loaded are committed. Items reachable only through a
                // lazily created page that was never filled are not visited.
                foreach (FileItem6 document in AllItems)
                {
                    document.Commit();
                    document.Filters = null;
                }
                FileSystemVShellDataContext.Instance.TrackChanges = false;
            }
            itemCache.Clear();
        }

        /// <summary>
        /// Items are yielded lazily, page by page, so the loaded pages must not change while the
        /// sequence is being enumerated.
        /// </summary>
        public IEnumerable<FileItem6> AllItems
        {
            get
            {
                foreach (FileListModel3 page in loadedPages)
                    foreach (FileItem6 item in page.Items)
                        yield return item;
            }
        }

        /// <summary>
        /// Like GetDocuments, but it loads the remaining pages lazily with FetchDbPages and returns
        /// the pages themselves. It returns null when the data is unavailable.
        /// </summary>
        public IPageSource[] GetAllPages()
        {
            if (fileRecords == null && fileEntries == null) return new IPageSource[0];
            List<FileListModel3> pages = new List<FileListModel3>();
            bool available = true;
            while (!isPaged && available)
                isPaged = !FetchDbPages(out available);
            if (available)
            {
                foreach (FileListModel3 page in loadedPages)
                    pages.Add(page);
                return pages.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Moves the window forward by PrefetchCount pages, then returns a snapshot array of the
        /// window. It returns null if the move found the data unavailable.
        /// </summary>
        public IPageSource[] GetSelectedPages()
        {
            if (fileRecords == null && fileEntries == null) return new IPageSource[0];
            bool available;
            LoadRange(PrefetchCount, out available);

            if (available)
            {
                List<FileListModel3> _PagedSource = new List<FileListModel3>();
                foreach (FileListModel3 page in SelectedGroups)
                    _PagedSource.Add(page);
                return _PagedSource.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Вернуть count элементов если count > 0 и -count элементов если count отрицательное
        /// </summary>
        public int LoadWindow(int count, out bool available)
        {
            available = true;
            if (count == 0) return 0;
            // As in LoadRange, the whole call runs on the dispatcher thread.
            if (!this.Dispatcher.CheckAccess())
            {
                bool done = true;
                int moved = (int)this.Dispatcher.Invoke(new Func<int>(() => LoadWindow(count, out done)));
                available = done;
                return moved;
            }
            lock (this)
            {
                if (count > 0)
                {
                    int index = GetNextIndex();
                    while (index + count > loadedPages.Count && !isPaged && available)
                        isPaged = !FetchFilePages(out available);
                    if (!available) return 0;
                    if (index + count > loadedPages.Count) count = loadedPages.Count - index;
                    for (int i = index; i < index + count; i++)
                        selectedGroups.Add(loadedPages[i]);
                    // After a forward move the window holds only the pages just added: from a
                    // window of 0 to 2, count 2 leaves pages 3 and 4. When the count is cut to 0,
                    // the window is left unchanged.
                    while (count > 0 && selectedGroups.Count > count)
                        selectedGroups.RemoveAt(0);
                    // When nothing at all could be loaded, an empty placeholder page is added to
                    // both the pages and the window.
                    if (loadedPages.Count == 0)
                    {
                        FileListModel3 page = new FileListModel3();
                        page.PageCount = 0;
                        loadedPages.Add(page);
                        page.Items = new ObservableCollection<FileItem6>();
                        page.FilteredItems = new ObservableCollection<FileItem6>();
                        selectedGroups.Add(page);
                    }
                    return count;
                }
                else
                {
                    int _count = -count;
                    int index = selectedGroups[0].PageCount;
                    if (_count > index) _count = index;
                    for (int i = index - 1; i >= index - _count; i--)
                        selectedGroups.Insert(0, loadedPages[i]);
                    while (selectedGroups.Count > maxWindowSize)
                        selectedGroups.RemoveAt(maxWindowSize);
                    return -_count;
                }
            }
        }

        /// <summary>
        /// Appends count loaded pages starting at index, then trims the window from the front to
        /// those pages. The placeholder logic is the same as in LoadWindow.
        /// </summary>
        private void AppendToWindow(int index, int count)
        {
            // The window is bound to the UI, so it is changed on the dispatcher thread.
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new AppendDispatchDelegate(AppendToWindow), index, count);
            }
            else
            {
                for (int i = index; i < index + count; i++)
                    selectedGroups.Add(loadedPages[i]);
                while (count > 0 && selectedGroups.Count > count)
                    selectedGroups.RemoveAt(0);
                if (loadedPages.Count == 0)
                {
                    FileListModel3 page = new FileListModel3();
                    page.PageCount = 0;
                    loadedPages.Add(page);
                    page.Items = new ObservableCollection<FileItem6>();
                    page.FilteredItems = new ObservableCollection<FileItem6>();
                    selectedGroups.Add(page);
                }
            }
        }

        /// <summary>
        /// Reads up to cacheSize pages and builds their items at once. It returns true only when a
        /// full batch was read and the maxPages limit was not reached, meaning more pages may
        /// follow.
        /// </summary>
        private bool FetchFilePages(out bool available)
        {
            available = true;
            // Returns false, which callers treat as the end, when the active mode has no query
            // source or when every counted page is already loaded.
            if (FileSystemSyncView.IsInitialized && DatabaseQuery == null ||
                !FileSystemSyncView.IsInitialized && FileSystemQuery == null) return false;
            if (loadedPages.Count == PageCount)
                return false;

            // The last record of the last loaded page is the cursor; null makes the read start
            // from the first record.
            FileRecord2 documentFolder = null;
            if (loadedPages != null && loadedPages.Count > 0)
                documentFolder = loadedPages[loadedPages.Count - 1].DataSource;

            int iteration = 0;
            while (iteration < cacheSize)
            {
                List<FileRecord2> documents = new List<FileRecord2>();
                if (!FileSystemSyncView.IsInitialized)
                {
                    IEnumerable<FolderEntry> DocumentFolders;
                    DocumentFolders = FileSystemQuery.ReadRecords(documentFolder, out available);
                    // An unavailable read returns true with available false. Callers check
                    // available first and stop, so isPaged is not set.
                    if (!available) return true;
                    // Deleted records are skipped before the page size is applied, so a page can
                    // still hold CurrentPageIndex live records.
                    DocumentFolders = DocumentFolders.Where(d => !((RecordBase)d).IsDeleted).Take(CurrentPageIndex);
                    foreach (var _Document in DocumentFolders)
                        documents.Add(_Document);
                }
                else
                {
                    IEnumerable<FileEntry14> FolderDocuments;
                    FolderDocuments = DatabaseQuery.ReadRecords(documentFolder, out available);
                    if (!available) return true;
                    FolderDocuments = FolderDocuments.Where(d => !((RecordBase)d).IsDeleted).Take(CurrentPageIndex);
                    // If enumerating database records throws, a warning is shown and the page
                    // keeps the records read up to that point.
                    try
                    {
                        foreach (var _Document in FolderDocuments)
                            documents.Add(_Document);
                    }
                    catch
                    {
                        MessageBox.Show(StringResources.ForeignObjNullWarning);
                    }
                }
                // An empty read means there are no more records.
                if (documents.Count == 0) return false;
                FileListModel3 _pg = new FileListModel3();
                _pg.IsLoaded = true;
                _pg.PageCount = loadedPages.Count;
                // This record becomes the next cursor and, after the page is added, its
                // DataSource.
                documentFolder = documents[documents.Count - 1];
                _pg.sortColumn = ColumnCount;
                // The previous sort direction is recorded for the current sort column, so the page
                // starts already sorted on it.
                _pg.PreviousSortDirections[ColumnCount] = IsLoading ? FileListModel3.SortDirection.Ascending : FileListModel3.SortDirection.Descending;
                _pg.ItemAdded = Context;
                _pg.ViewContext = this;
                // AnchorItem and FocusedItem are new wrappers, separate from the wrappers created
                // for Items below.
                _pg.AnchorItem = new FileItem6(documentFolder);
                _pg.FocusedItem = new FileItem6(documents[0]);
                _pg.Items = new ObservableCollection<FileItem6>();
                foreach (var _document in documents)
                {
                    FileItem6 document = null;
                    // Pinned records reuse the cached wrapper and refresh its Entity; unpinned
                    // records always get a new wrapper.
                    if (((RecordBase)_document).IsPinned)
                    {
                        if (itemCache.TryGetValue(_document.Name2.ToString() + ":" + _document.Label.ToString(), out document))
                            document.Entity = _document;
                        else
                        {
                            document = new FileItem6(_document);
                            itemCache.Add(_document.Name2.ToString() + ":" + _document.Label.ToString(), document);
                        }
                    }
                    else
                        document = new FileItem6(_document);
                    document.Page = _pg;
                    if (!FileSystemSyncView.IsInitialized) document.Parent = FileSystemQuery;
                    else document.Parent = DatabaseQuery;
                    // The wrapper's own IsDeleted is checked again, after the record-level filter
                    // above.
                    if (!document.IsDeleted)
                        _pg.Items.Add(document);
                }

                // Only the first page takes the items kept by ResetPages, and adds only those that
                // are not deleted and not already present.
                if (_pg.PageCount == 0 && pendingInserts != null)
                {
                    _pg.SortedItems = pendingInserts;
                    foreach (var document in pendingInserts)
                    {
                        if (!document.IsDeleted && !_pg.Items.Contains(document))
                            _pg.Items.Add(document);
                    }
                }
                loadedPages.Add(_pg);
                _pg.DataSource = documentFolder;
                iteration++;
                // A page shorter than minBatchSize is taken as the last one. It is still added
                // before the method returns false.
                if (documents.Count < minBatchSize)
                    return false;
            }
            return iteration == cacheSize && loadedPages.Count < maxPages;
        }

        /// <summary>
        /// The lazy counterpart of FetchFilePages: each page stores its filtered record sequence
        /// without wrapping it, and AddPage(IPageSource) fills Items later.
        /// </summary>
        private bool FetchDbPages(out bool available)
        {
            available = true;
            if (FileSystemSyncView.IsInitialized && DatabaseQuery == null ||
                !FileSystemSyncView.IsInitialized && FileSystemQuery == null) return false;
            if (loadedPages.Count == PageCount)
                return false;

            FileRecord2 document = null;
            if (loadedPages != null && loadedPages.Count > 0)
                document = loadedPages[loadedPages.Count - 1].DataSource;

            int iteration = 0;
            while (iteration < cacheSize)
            {
                int count = 0;
                // Pages are created and added through dispatcher-marshalled helpers, because this
                // method may run off the UI thread.
                FileListModel3 _pg = CreatePage();

                if (!FileSystemSyncView.IsInitialized)
                {
                    IEnumerable<FolderEntry> DocumentFolders = FileSystemQuery.ReadRecords(document, out available);
                    if (!available) return true;
                    DocumentFolders = DocumentFolders.Where(d => !((RecordBase)d).IsDeleted).Take(CurrentPageIndex);
                    // FirstOrDefault runs the filtered query once just to test for emptiness. The
                    // stored sequence is deferred, so the loop below and the later fill each
                    // evaluate it again.
                    if (DocumentFolders.FirstOrDefault() == null) return false;
                    _pg.FolderRecords = DocumentFolders;
                    // Enumeration here only counts the records and moves the cursor to the last
                    // one.
                    foreach (var _document in DocumentFolders)
                    {
                        document = _document;
                        count++;
                    }
                }
                else
                {
                    IEnumerable<FileEntry14> FolderDocuments = DatabaseQuery.ReadRecords(document, out available);
                    if (!available) return true;
                    FolderDocuments = FolderDocuments.Where(d => !((RecordBase)d).IsDeleted).Take(CurrentPageIndex);
                    if (FolderDocuments.FirstOrDefault() == null) return false;
                    _pg.Records = FolderDocuments;
                    foreach (var _document in FolderDocuments)
                    {
                        document = _document;
                        count++;
                    }
                }
                AddPage(_pg);
                _pg.DataSource = document;
                iteration++;
                // As in FetchFilePages, a short page ends the paging after it has been added.
                if (count < minBatchSize)
                {
                    return false;
                }
            }
            return iteration == cacheSize && loadedPages.Count < maxPages;
        }

        private FileListModel3 CreatePage()
        {
            if (!this.Dispatcher.CheckAccess())
            {
                return (FileListModel3)this.Dispatcher.Invoke(new CreatePageDispatchDelegate(CreatePage));
            }
            else
            {
                return new FileListModel3();
            }
        }

        /// <summary>
        /// Gives the page its index, the sort settings and an empty Items collection before
        /// appending it. The page stays unloaded until AddPage(IPageSource) fills it.
        /// </summary>
        private void AddPage(FileListModel3 page)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new AddPageDispatchDelegate(AddPage), page);
            }
            else
            {
                page.PageCount = loadedPages.Count;
                page.sortColumn = ColumnCount;
                page.PreviousSortDirections[ColumnCount] = IsLoading ? FileListModel3.SortDirection.Ascending : FileListModel3.SortDirection.Descending;
                page.ItemAdded = Context;
                page.ViewContext = this;
                page.Items = new ObservableCollection<FileItem6>();
                loadedPages.Add(page);
            }
        }

        /// <summary>
        /// Looks the record up in the active source and refreshes the item's Entity only when it is
        /// found. Parent is set either way.
        /// </summary>
        public void BindItem(FileItem6 item, string name, string label)
        {
            FilterBase idc = null;
            if (!FileSystemSyncView.IsInitialized) idc = FileSystemQuery;
            else idc = DatabaseQuery;
            if (idc != null)
            {
                FileRecord2 _document = idc.FindRecord(name, label);
                if (_document != null) item.Entity = _document;
                item.Parent = idc;
            }
        }

        /// <summary>
        /// Unlike the page builders, it caches a wrapper for any record it finds, pinned or not. It
        /// returns null when there is no source or no match.
        /// </summary>
        public FileItem6 FindItem(string name, string label)
        {
            FilterBase idc = null;
            if (!FileSystemSyncView.IsInitialized) idc = FileSystemQuery;
            else idc = DatabaseQuery;
            if (idc == null) return null;
            FileRecord2 _document = idc.FindRecord(name, label);
            if (_document != null)
            {
                FileItem6 doc;
                if (itemCache.TryGetValue(_document.Name2.ToString() + ":" + _document.Label.ToString(), out doc))
                    doc.Entity = _document;
                else
                {
                    doc = new FileItem6(_document);
                    itemCache.Add(_document.Name2.ToString() + ":" + _document.Label.ToString(), doc);
                }
                doc.Parent = idc;
                return doc;
            }
            else
                return null;
        }

        /// <summary>
        /// Fills a page made by FetchDbPages from its stored records. The method returns at once
        /// for pages already loaded, so each page is filled at most once.
        /// </summary>
        public void AddPage(IPageSource page)
        {
            if (page.IsLoaded) return;
            FileListModel3 _page = page as FileListModel3;
            // The page is marked loaded before reading, so a page whose record set is null, or
            // whose read fails, is not tried again.
            _page.IsLoaded = true;
            List<FileRecord2> documents = new List<FileRecord2>();
            if (!FileSystemSyncView.IsInitialized)
            {
                if (_page.FolderRecords == null) return;
                foreach (var _document in _page.FolderRecords)
                    documents.Add(_document);
            }
            else
            {
                if (_page.Records == null) return;
                try
                {
                    foreach (var _document in _page.Records)
                        documents.Add(_document);
                }
                catch
                {
                    MessageBox.Show(StringResources.ForeignObjNullWarning);
                }
            }
            // Wraps records with the same pinned-cache rules as FetchFilePages.
            foreach (var _document in documents)
            {
                FileItem6 document = null;
                if (((RecordBase)_document).IsPinned)
                {
                    if (itemCache.TryGetValue(_document.Name2.ToString() + ":" + _document.Label.ToString(), out document))
                        document.Entity = _document;
                    else
                    {
                        document = new FileItem6(_document);
                        itemCache.Add(_document.Name2.ToString() + ":" + _document.Label.ToString(), document);
                    }
                }
                else
                    document = new FileItem6(_document);
                document.Page = _page;
                if (!FileSystemSyncView.IsInitialized) document.Parent = FileSystemQuery;
                else document.Parent = DatabaseQuery;
                if (!document.IsDeleted)
                    _page.Items.Add(document);
            }
            // Here focus and anchor are the first and last live items themselves, not separate
            // wrappers.
            if (_page.Items.Count > 0)
            {
                _page.FocusedItem = _page.Items[0];
                _page.AnchorItem = _page.Items[_page.Items.Count - 1];
            }
            // As in FetchFilePages, only page 0 takes the items kept by ResetPages.
            if (_page.PageCount == 0 && pendingInserts != null)
            {
                _page.SortedItems = pendingInserts;
                foreach (var document in pendingInserts)
                {
                    if (!document.IsDeleted && !_page.Items.Contains(document))
                        _page.Items.Add(document);
                }
            }
        }

        /// <summary>
        /// Base for both query sources: FindRecord is the lookup BindItem and FindItem use, and
        /// DisplayName and Description return a fixed string.
        /// </summary>
        public abstract class FilterBase : IQueryCopy
        {
            public abstract FileRecord2 FindRecord(string name, string label);

            public override string DisplayName
            {
                get { return "__467003715"; }
            }
            public override string Description
            {
                get { return "__467003715"; }
            }
            protected FilterBase()
            {
            }
        }

        /// <summary>
        /// A query copy over a fixed FileNode array that yields no filter builder.
        /// </summary>
        public class ArrayProvider : IQueryCopy
        {
            public override string DisplayName
            {
                get { return "__467003715"; }
            }
            public override string Description
            {
                get { return "__467003715"; }
            }
            public override FilterExpression CreateBuilder()
            {
                return null;
            }
            private FileNode[] nodes = null;
            public ArrayProvider(FileNode[] nodes)
            {
                this.nodes = nodes;
            }
            /// <summary>
            /// The clone shares the same nodes array and copies ParameterExpr.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new CustomImageHandler.ArrayProvider(nodes) { ParameterExpr = this.ParameterExpr };
            }
            /// <summary>
            /// Evaluating by name always yields a constant empty string and adds one level of
            /// depth.
            /// </summary>
            public override string Evaluate(RecordBase item, string Name, ref int depth, ref bool hasTerm, out bool isConstant, out bool available)
            {
                available = true;
                isConstant = true;
                depth++;
                return "";
            }
            /// <summary>
            /// Adds one level of depth, then hands evaluation to the sort context of the node's
            /// target.
            /// </summary>
            public override string Evaluate(RecordBase item, FileNode node, ref int depth, ref bool hasTerm, out bool isConstant, out bool available)
            {
                depth++;
                return node.Target.SortContext.Evaluate(item, node.Target, ref depth, ref hasTerm, out isConstant, out available);
            }
            public override string Evaluate(RecordBase item, FileNode node, bool Prefix, ref int depth, ref bool hasTerm, out bool isConstant, out bool available)
            {
                depth++;
                return node.Target.SortContext.Evaluate(item, node.Target, Prefix, ref depth, ref hasTerm, out isConstant, out available);
            }
        }

        public abstract partial class QuerySource<ItemType> : FilterBase
            where ItemType : FileRecord2
        {
            /// <summary>
            /// Keyset read: gives the records that follow after, or starts from the beginning when
            /// after is null, and sets available to false when the read cannot be completed.
            /// </summary>
            public abstract IEnumerable<ItemType> ReadRecords(FileRecord2 after, out bool available);

            public IEnumerable<ItemType> Source = null;
            protected ParameterExpression parameter = null;
            protected FilterExpression CurrentKey = null;
            protected FilterExpression LastKey = null;
            protected Expression<Func<ItemType, bool>> FilterExpression = null;
            protected Func<ItemType, bool> CompiledFilter = null;
            public string FilterPath = "";

            public QuerySource()
            {
            }

            /// <summary>
            /// Writable only when Source is a queryable sequence or a List.
            /// </summary>
            public bool CanWrite
            {
                get { return Source is IQueryable<ItemType> || Source is List<ItemType>; }
            }
            public override FilterExpression CreateBuilder()
            {
                return new FilterParserState();
            }
            /// <summary>
            /// Builds a predicate for a record from its key text and caches it per record and key
            /// text. With a null record, both outputs are null and available stays true.
            /// </summary>
            protected virtual void BuildFilter(FileRecord2 record, string[] Keys, ParameterExpression X1, out Expression<Func<ItemType, bool>> filterExpression, out Func<ItemType, bool> predicate, out bool available)
            {
                available = true;
                filterExpression = null;
                predicate = null;

                if (record != null)
                {
                    string keyText = BuildKeyText(record, Keys, out available);
                    if (!available) return;
                    // For Name2 "x", Label "y" and key text "k", the key is "x_y_(k)".
                    string cacheKey = record.Name2 + "_" + record.Label + "_(" + keyText + ")";
                    ArrayList _script = null;
                    // A cache entry holds the expression, the compiled predicate and the parameter
                    // at indexes 0, 1 and 2. It is reused only when the stored parameter is the
                    // same object as X1, because a lambda built on another parameter object would
                    // not match the caller's expressions.
                    if (!StringExpressionCache.TryGetValue(cacheKey, out _script) || (_script[2] as ParameterExpression) != X1)
                    {
                        FilterExpression builder = CreateBuilder();
                        FilterExpression parsed = ParseFilter(builder, keyText);

                        // The parsed filter is used only when the parser returns the same builder
                        // it was given. Otherwise both outputs stay null and nothing is cached.
                        if (parsed != null && builder == parsed)
                        {
                            // The record goes into the expression as a constant, so each compiled
                            // predicate belongs to that one record.
                            ConstantExpression parametr = System.Linq.Expressions.Expression.Constant(record);
                            string errorMessage;
                            System.Linq.Expressions.Expression exp = parsed.ToExpression(X1, parametr, false, out errorMessage);
                            filterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(exp, X1);
                            predicate = filterExpression.Compile();
                            if (_script == null)
                            {
                                _script = new ArrayList();
                                _script.Add(filterExpression);
                                _script.Add(predicate);
                                _script.Add(X1);
                                StringExpressionCache.Add(cacheKey, _script);
                            }
                            else
                            {
                                _script[0] = filterExpression;
                                _script[1] = predicate;
                                _script[2] = X1;
                            }
                        }
                    }
                    else
                    {
                        filterExpression = _script[0] as Expression<Func<ItemType, bool>>;
                        predicate = _script[1] as Func<ItemType, bool>;
                    }
                }
            }
        }
    }
}
