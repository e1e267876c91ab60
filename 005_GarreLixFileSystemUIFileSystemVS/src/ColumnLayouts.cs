/*
 * Splits the records of a query into fixed-size pages, keeps a sliding window of those pages for
 * display, and holds nested query helpers that turn filters into LINQ predicates and expression
 * text. Reload clears all pages, applies the criteria and computes the page count. Pages are then
 * loaded either eagerly by LoadNextPages, which builds items at once, or lazily by
 * LoadNextPageBatch, which stores pending records that AddPage(IPageSource) turns into items
 * later. The fetch methods move the window forward or backward over the loaded pages. Collections
 * the UI sees are changed on the dispatcher thread, so worker threads marshal through
 * Dispatcher.Invoke and serialise on a lock. Pinned items are reused through a static key cache
 * shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Data.Linq;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Collections.ObjectModel;
using System.ComponentModel;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Reflection;
using System.Windows.Automation.Peers;
using System.Windows.Threading;


namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class ColumnLayouts : DependencyObject, IPagedDocument
    {
        #region dependency properties
        public static readonly DependencyProperty FieldNameProperty = DependencyProperty.Register("FieldName", typeof(string), typeof(ColumnLayouts),
            new UIPropertyMetadata(null));

        public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(ColumnLayouts),
            new UIPropertyMetadata(null));

        public static readonly DependencyProperty KeyNameProperty = DependencyProperty.Register("KeyName", typeof(string), typeof(ColumnLayouts), new UIPropertyMetadata(null));

        /// <summary>
        /// The change callback copies the new value into the CLR PageCount property, so setting the
        /// dependency property in Reload also updates the value that LoadNextPages compares
        /// against.
        /// </summary>
        public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(ColumnLayouts), new UIPropertyMetadata(0, (o, e) =>
        {
            (o as ColumnLayouts).PageCount = (int)e.NewValue;
        }));
        /// <summary>
        /// Defaults to ascending; each newly built page records this direction in its SortFlags
        /// slot for the current node level.
        /// </summary>
        public static readonly DependencyProperty IsAscendingProperty = DependencyProperty.Register("IsAscending", typeof(bool), typeof(ColumnLayouts), new UIPropertyMetadata(true));

        /// <summary>
        /// Paging commands owned by this type; their handlers are registered elsewhere.
        /// </summary>
        public static readonly RoutedCommand FirstPageCommand = new RoutedCommand("FirstPageCommand", typeof(ColumnLayouts));
        public static readonly RoutedCommand PreviousPageCommand = new RoutedCommand("PreviousPageCommand", typeof(ColumnLayouts));
        public static readonly RoutedCommand NextPageCommand = new RoutedCommand("NextPageCommand", typeof(ColumnLayouts));
        public static readonly RoutedCommand LastPageCommand = new RoutedCommand("LastPageCommand", typeof(ColumnLayouts));
        public static readonly RoutedCommand RefreshPageCommand = new RoutedCommand("RefreshPageCommand", typeof(ColumnLayouts));
        #endregion

        /// <summary>
        /// Reloads with the current Filter, so the same criteria are applied again after the cached
        /// pages are dropped.
        /// </summary>
        public void Reload() { Reload(Filter); }
        /// <summary>
        /// Resets paging state, applies the criteria to the query and derives PageCount from the
        /// item count and the page size held in CurrentPageIndex.
        /// </summary>
        public void Reload(FilterExpression criteria)
        {
            ClearPages();
            Query.ApplyCriteria(criteria);
            changeCount = Query.CountItems();
            int total = changeCount;
            // With no criteria and no items, a single empty placeholder page is added so the
            // document still has one page to show, and the total is counted as one item.
            if (criteria == null && changeCount == 0)
            {
                DataPage page = new DataPage();
                page.PageCount = 0;
                groups.Add(page);
                page.Items = new ObservableCollection<PageItem>();
                page.VisibleItems = new ObservableCollection<PageItem>();
                total = 1;
            }
            // True when one page can hold every item; for example a page size of 10 and a total of
            // 7 gives true.
            hasMorePages = CurrentPageIndex >= total;
            // Ceiling division of the total by the page size: a total of 25 with a page size of 10
            // gives 2 plus 1 for the remainder, so 3 pages.
            SetValue(ColumnLayouts.PageCountProperty, total / CurrentPageIndex + (total % CurrentPageIndex > 0 ? 1 : 0));
        }
        public void ApplyFilter() { Query.ApplyCriteria(Filter); }
        /// <summary>
        /// Drops every loaded page and the window, but first keeps the unpinned items so they can
        /// be put back into the next current page or the first loaded page.
        /// </summary>
        public void ClearPages()
        {
            // Calls the static DataPage.Reset before the page list is cleared.
            DataPage.Reset();
            // Only when the sync view has not been initialised are the existing items carried
            // over; otherwise they are simply dropped with their pages.
            if (!FileSystemSyncView.IsInitialized)
            {
                if (addedItems == null) addedItems = new ObservableCollection<PageItem>();
                else addedItems.Clear();
                foreach (var page in groups)
                {
                    // Unpinned items are gathered without duplicates across all pages, so an item
                    // shown on two pages is kept once.
                    var unpinned = page.Items.Where(x => !x.IsPinned).ToArray();
                    foreach (var item in unpinned)
                    {
                        if (!addedItems.Contains(item))
                            addedItems.Add(item);
                    }
                    // Every item not kept here is a pinned one; its Entry is cleared because the
                    // pinned item itself survives in the static key cache and gets a fresh entry
                    // when its record is loaded again.
                    foreach (var item in page.Items)
                    {
                        if (!addedItems.Contains(item))
                            item.Entry = null;
                    }
                }
            }
            // Clearing exhausted lets the loaders start again from the first record.
            groups.Clear();
            exhausted = false;
            if (pageGroups != null) pageGroups.Clear();
            currentPage = null;
        }
        public IPageSource GetPage(int index) { return Groups[index]; }
        /// <summary>
        /// Setting a page merges any carried-over items into it once, then clears the carry-over
        /// list so a later assignment does not add them again.
        /// </summary>
        public DataPage CurrentPage
        {
            get { return currentPage; }
            set
            {
                currentPage = value;
                if (value != null)
                {
                    if (addedItems != null)
                    {
                        foreach (var item in addedItems)
                        {
                            if (!value.Items.Contains(item))
                                value.Items.Add(item);
                        }
                        addedItems = null;
                    }
                    // The page takes the current node level, matching the level stamped on pages
                    // when they are built.
                    value.NodeLevel = CurrentNodeCount;
                }
            }
        }
        /// <summary>
        /// Returns the same page as CurrentPage, not the last page in the loaded list.
        /// </summary>
        public IPageSource LastPage { get { return currentPage; } }
        /// <summary>
        /// Passes the item's entry to the query only as a DataRecord5; any other entry type is
        /// passed as null.
        /// </summary>
        public void LinkEntry(PageItem item)
        {
            Query.AddToEntitySet(item.Entry as DataRecord5);
        }
        public void UnlinkEntry(PageItem item)
        {
            Query.RemoveFromEntitySet(item.Entry as DataRecord5);
        }
        /// <summary>
        /// Loads every remaining page eagerly and returns all of their items; null means a load
        /// failed, an empty array means there is no record source at all.
        /// </summary>
        public IDocumentEntity[] GetDocuments()
        {
            if (primaryRecords == null && secondaryRecords == null) return new IDocumentEntity[] { };
            var result = new List<PageItem>();
            bool success = true;
            // LoadNextPages returns false once no more pages can come; on a failed load it returns
            // true with success false, so this loop ends without marking the pages exhausted.
            while (!exhausted && success)
                exhausted = !LoadNextPages(out success);
            if (success)
            {
                foreach (var page in groups)
                    result.AddRange(page.Items);
                return result.ToArray();
            }
            else return null;
        }
        public IEnumerable<PageItem> Items
        {
            get { foreach (var page in groups) foreach (var item in page.Items) yield return item; }
        }

        /// <summary>
        /// Like GetDocuments but through the lazy loader, so the returned pages may still hold
        /// pending records that AddPage(IPageSource) has not yet turned into items.
        /// </summary>
        public IPageSource[] GetAllPages()
        {
            if (primaryRecords == null && secondaryRecords == null) return new IPageSource[] { };
            var result = new List<DataPage>();
            bool success = true;
            while (!exhausted && success)
                exhausted = !LoadNextPageBatch(out success);
            if (success)
            {
                foreach (var page in groups)
                    result.Add(page);
                return result.ToArray();
            }
            else return null;
        }
        /// <summary>
        /// Moves the window by Offset pages through the synchronised fetch and then returns the
        /// FilteredPages collection; null means the fetch failed.
        /// </summary>
        public IPageSource[] GetFilteredPages()
        {
            if (primaryRecords == null && secondaryRecords == null) return new IPageSource[] { };
            bool success;
            FetchPagesSynchronized(Offset, out success);
            if (success)
            {
                var result = new List<DataPage>();
                foreach (var page in FilteredPages)
                    result.Add(page);
                return result.ToArray();
            }
            else return null;
        }
        /// <summary>
        /// Moves the window by count pages on the calling thread: a positive count loads and shows
        /// the next pages, a negative count brings back earlier ones, and the return value is the
        /// signed number of pages moved.
        /// </summary>
        public int FetchPages(int count, out bool success)
        {
            success = true;
            if (count == 0) return 0;
            else if (count > 0)
            {
                // The window starts just after its last page, so forward fetching always continues
                // from where the window ends.
                int start = GetWindowStart();
                while (start + count > groups.Count && !exhausted && success)
                    exhausted = !LoadNextPages(out success);
                if (!success)
                    return 0;
                // Near the end of the data the count shrinks to what exists; when nothing is left
                // it becomes 0 and nothing is appended.
                if (start + count > groups.Count) count = groups.Count - start;
                for (int i = start; i < start + count; i++)
                    pageGroups.Add(groups[i]);
                // Keeps only the pages just appended. For example a window of pages 0 to 2
                // fetching 2 appends pages 3 and 4, then drops 0 to 2, leaving pages 3 and 4; the
                // count test leaves the window as it was when nothing was appended.
                while (count > 0 && pageGroups.Count > count)
                    pageGroups.RemoveAt(0);
                // With no pages at all, an empty placeholder page is created and shown so the
                // window is never empty.
                if (groups.Count == 0)
                {
                    DataPage page = new DataPage();
                    page.PageCount = 0;
                    groups.Add(page);
                    page.Items = new ObservableCollection<PageItem>();
                    page.VisibleItems = new ObservableCollection<PageItem>();
                    pageGroups.Add(page);
                }
                return count;
            }
            else
            {
                // Going back is limited by the index of the first shown page, because no page lies
                // before index 0.
                var shift = -count;
                var first = pageGroups[0].PageCount;
                if (shift > first) shift = first;
                // Each earlier page is inserted at the front, starting with the nearest, so the
                // window stays in ascending order; a window starting at page 5 moving back 3
                // inserts 4, 3 and 2 to begin with page 2.
                for (int i = first - 1; i >= first - shift; i--)
                    pageGroups.Insert(0, groups[i]);
                // After growing at the front the window is cut from the end down to maxWindowSize
                // pages.
                while (pageGroups.Count > maxWindowSize)
                    pageGroups.RemoveAt(maxWindowSize);
                return -shift;
            }
        }
        /// <summary>
        /// Thread-aware form of FetchPages: forward moves load with the lazy loader and append
        /// through the dispatcher, and backward moves always run on the UI thread.
        /// </summary>
        public int FetchPagesSynchronized(int count, out bool success)
        {
            success = true;
            if (count == 0) return 0;
            else
            {
                // This lock on this serialises concurrent fetches that call loading from worker
                // threads. The window itself is changed on the UI thread through AppendPages.
                // On the UI thread the wait keeps dispatcher work running, so a worker holding the
                // lock can complete its Invoke calls.
                bool pumped = false;
                // A plain lock on the UI thread could wait forever on a worker that is itself
                // waiting in Dispatcher.Invoke, so the lock is polled every 10 ms and queued
                // dispatcher work runs between attempts.
                if (Dispatcher.CheckAccess())
                {
                    while (!System.Threading.Monitor.TryEnter(this, 10))
                        Dispatcher.Invoke(DispatcherPriority.Background, new Action(() => { }));
                    pumped = true;
                }
                lock (this)
                {
                    // After a successful TryEnter the lock statement enters a second time, since
                    // monitors are reentrant; one exit here leaves it held once, to be released
                    // when the lock block ends.
                    if (pumped) System.Threading.Monitor.Exit(this);
                    if (count > 0)
                    {
                        int start = GetWindowStart();
                        while (start + count > groups.Count && !exhausted && success)
                            exhausted = !LoadNextPageBatch(out success);
                        if (!success)
                            return 0;
                        if (start + count > groups.Count) count = groups.Count - start;
                        AppendPages(start, count);
                        return count;
                    }
                    else
                    {
                        // Off the UI thread the backward move is run as FetchPages on the
                        // dispatcher, which takes no lock, and its result is returned directly.
                        if (!Dispatcher.CheckAccess())
                            return (int)Dispatcher.Invoke(DispatcherPriority.Normal, new Func<int>(() => { bool moved; return FetchPages(count, out moved); }));
                        var shift = -count;
                        var first = pageGroups[0].PageCount;
                        if (shift > first) shift = first;
                        for (int i = first - 1; i >= first - shift; i--)
                            pageGroups.Insert(0, groups[i]);
                        while (pageGroups.Count > maxWindowSize)
                            pageGroups.RemoveAt(maxWindowSize);
                        return -shift;
                    }
                }
            }
        }
        /// <summary>
        /// Gives the index where the next forward fetch starts, evaluated on the UI thread and
        /// creating the window collection on first use.
        /// </summary>
        int GetWindowStart()
        {
            if (!Dispatcher.CheckAccess()) // 如果不属于创建此控件的UI线程，  
            {
                var start = (int)Dispatcher.Invoke(new CountCallback(GetWindowStart), null);
                return start;
            }
            else
            {
                // Pages carry their position in the loaded list as PageCount, so the start is the
                // last shown page's position plus one, or 0 for an empty window.
                int i = 0;
                if (pageGroups == null) pageGroups = new ObservableCollection<DataPage>();
                else if (pageGroups.Count > 0) i = pageGroups[pageGroups.Count - 1].PageCount + 1;
                return i;
            }
        }
        /// <summary>
        /// The same append, trim and placeholder steps as the forward part of FetchPages, always
        /// run on the UI thread because the window is changed here.
        /// </summary>
        void AppendPages(int start, int count)
        {
            if (!Dispatcher.CheckAccess()) // 如果不属于创建此控件的UI线程，  
            {
                Dispatcher.Invoke(new LoadPagesCallback(AppendPages), start, count);
                return;
            }
            for (int i = start; i < start + count; i++)
                pageGroups.Add(groups[i]);
            while (count > 0 && pageGroups.Count > count)
                pageGroups.RemoveAt(0);
            if (groups.Count == 0)
            {
                DataPage page = new DataPage();
                page.PageCount = 0;
                groups.Add(page);
                page.Items = new ObservableCollection<PageItem>();
                page.VisibleItems = new ObservableCollection<PageItem>();
                pageGroups.Add(page);
            }
        }

        /// <summary>
        /// Eagerly loads up to pageGap pages after the last loaded entry and builds their items at
        /// once; returns true when more pages may still be loaded and false when the data or the
        /// page limit is reached.
        /// </summary>
        private bool LoadNextPages(out bool success)
        {
            success = true;
            // Loading goes on only when a query exists.
            if (Query == null) return false;
            // All pages counted by Reload are already loaded, so nothing is left to fetch.
            if (groups.Count == PageCount) return false;
            DataEntry last = null;
            // Loading resumes after the last entry of the last page; with no pages the query
            // starts from the beginning with a null entry.
            if (groups != null && groups.Count > 0)
                last = groups[groups.Count - 1].LastEntry;
            for (int i = 0; i < pageGap; i++)
            {
                var entries = new List<DataEntry>();
                // On a failed query the method returns true, so callers stop because of success
                // and not because the pages look exhausted.
                var records = Query.EnumerateRecords(last, out success);
                if (!success)
                    return true;
                // CurrentPageIndex is the page size here: at most that many records become one
                // page.
                records = records.Take(CurrentPageIndex);
                foreach (var record in records)
                    entries.Add(record);
                // An empty result means the previous page ended the data, so loading is over.
                if (entries.Count == 0) return false;
                DataPage page = new DataPage() { IsLoaded = true };
                page.PageCount = groups.Count;
                last = entries[entries.Count - 1];
                page.NodeLevel = CurrentNodeCount;
                // The sort slot for the current node level records the direction the page was
                // loaded in.
                page.SortFlags[CurrentNodeCount] = IsAscending ? DataPage.PageFlag.Ascending : DataPage.PageFlag.Descending;
                page.Context = Context;
                page.Document = this;
                page.LastItem = new PageItem(last);
                page.FirstItem = new PageItem(entries[0]);
                page.Items = new ObservableCollection<PageItem>();
                foreach (var entry in entries)
                {
                    PageItem item;
                    // Pinned entries are matched by the text of their Label to one shared item, so
                    // the same item object is reused across reloads and only its Entry is
                    // refreshed.
                    if (entry.IsPinned)
                    {
                        if (itemsByKey.TryGetValue(entry.Label.ToString(), out item))
                        {
                            item.Entry = entry;
                        }
                        else
                        {
                            item = new PageItem(entry);
                            itemsByKey.Add(entry.Label.ToString(), item);
                        }
                    }
                    else item = new PageItem(entry);
                    item.page = page;
                    item.Finder = Query;
                    if (!item.IsHidden) page.Items.Add(item);
                }
                // The first page also takes the items kept by ClearPages, as ExtraItems and as
                // visible items unless they are hidden or already present.
                if (page.PageCount == 0 && addedItems != null)
                {
                    page.ExtraItems = addedItems;
                    foreach (PageItem added in addedItems)
                    {
                        if (!added.IsHidden && !page.Items.Contains(added))
                            page.Items.Add(added);
                    }
                }
                groups.Add(page);
                page.LastEntry = last;
                // A page shorter than loadBatchSize means the query ran out of records.
                if (entries.Count < loadBatchSize)
                    return false;
            }
            // After a full round the result depends on pageCountLimit: reaching it returns false,
            // which callers treat as exhausted even if more records exist.
            if (groups.Count < pageCountLimit)
                return true;
            else return false;
        }
        /// <summary>
        /// Lazy form of LoadNextPages: each page stores its record sequence as pending records and
        /// gets no items until AddPage(IPageSource) runs, while page creation and registration
        /// happen on the UI thread.
        /// </summary>
        private bool LoadNextPageBatch(out bool success)
        {
            success = true;
            if (Query == null) return false;
            if (groups.Count == PageCount) return false;
            DataEntry last = null;
            if (groups != null && groups.Count > 0)
                last = groups[groups.Count - 1].LastEntry;
            for (int i = 0; i < pageGap; i++)
            {
                int loaded = 0;
                // The page object is created through the dispatcher so that it belongs to the UI
                // thread.
                var page = CreatePage();
                var records = Query.EnumerateRecords(last, out success);
                if (!success)
                    return true;

                records = records.Take(CurrentPageIndex);
                // An empty result ends loading before an empty page is added.
                if (records.FirstOrDefault() == null)
                    return false;
                // The sequence itself is stored, not a copy; it is enumerated here to find the
                // last entry and the count, and again when the page is later filled.
                page.PendingRecords = records;
                foreach (var record in records)
                {
                    last = record;
                    loaded = loaded + 1;
                }
                AddPage(page);
                page.LastEntry = last;
                if (loaded < loadBatchSize) // 证明到头了
                    return false;
            }
            // Same limit rule as LoadNextPages: at pageCountLimit loaded pages, callers stop
            // fetching.
            if (groups.Count < pageCountLimit)
                return true;
            else return false;
        }
        /// <summary>
        /// Creates a DataPage on the UI thread, marshalling the call when it comes from another
        /// thread.
        /// </summary>
        DataPage CreatePage()
        {
            if (!Dispatcher.CheckAccess()) // 如果不属于创建此控件的UI线程，  
            {
                var page = (DataPage)Dispatcher.Invoke(new CreatePageCallback(CreatePage), null);
                return page;
            }
            else
            {
                return new DataPage();
            }
        }
        /// <summary>
        /// Stamps a lazy page with its position, node level, sort direction, context and owner, and
        /// adds it to the loaded list on the UI thread; its items are filled later.
        /// </summary>
        void AddPage(DataPage page)
        {
            if (!Dispatcher.CheckAccess()) // 如果不属于创建此控件的UI线程，  
            {
                Dispatcher.Invoke(new AddPageCallback(AddPage), page);
                return;
            }
            page.PageCount = groups.Count;
            page.NodeLevel = CurrentNodeCount;
            page.SortFlags[CurrentNodeCount] = IsAscending ? DataPage.PageFlag.Ascending : DataPage.PageFlag.Descending;
            page.Context = Context;
            page.Document = this;
            page.Items = new ObservableCollection<PageItem>();
            groups.Add(page);
        }
        /// <summary>
        /// Shared by every instance and every query: keys are Label texts, so the same key always
        /// maps to the same item object until the cache is cleared.
        /// </summary>
        static Dictionary<string, PageItem> itemsByKey = new Dictionary<string, PageItem>();
        private static FilterExpression currentFilter = null;
        /// <summary>
        /// Turns a lazy page's pending records into items, using the same pinned-item reuse,
        /// hidden-item skip and first-page extras as LoadNextPages.
        /// </summary>
        public void AddPage(IPageSource page)
        {
            // Already loaded pages are skipped, so calling this again on the same page adds no
            // duplicate items.
            if (page.IsLoaded) return;
            var group = page as DataPage;
            // The page is marked loaded before pending records are checked, so a page without them
            // is never visited again.
            group.IsLoaded = true;
            var entries = new List<DataEntry>();
            if (group.PendingRecords == null) return;
            foreach (var record in group.PendingRecords) entries.Add(record);
            foreach (var entry in entries)
            {
                PageItem item;
                if (entry.IsPinned)
                {
                    if (itemsByKey.TryGetValue(entry.Label.ToString(), out item))
                    {
                        item.Entry = entry;
                    }
                    else
                    {
                        item = new PageItem(entry);
                        itemsByKey.Add(entry.Label.ToString(), item);
                    }
                }
                else item = new PageItem(entry);
                item.page = group;
                item.Finder = Query;
                if (!item.IsHidden) group.Items.Add(item);
            }
            // First and last items come from the visible items, so hidden records do not count; an
            // empty page keeps its previous values.
            if (group.Items.Count > 0)
            {
                group.FirstItem = group.Items[0];
                group.LastItem = group.Items[group.Items.Count - 1];
            }
            if (group.PageCount == 0 && addedItems != null)
            {
                group.ExtraItems = addedItems;
                foreach (PageItem added in addedItems)
                {
                    if (!added.IsHidden && !group.Items.Contains(added))
                        group.Items.Add(added);
                }
            }
        }
        /// <summary>
        /// Attaches the entry with this label to the item when the query finds one; the item gets
        /// the query as its finder even when no entry is found.
        /// </summary>
        public void LinkItemByKey(PageItem item, string Label)
        {
            var finder = Query;
            if (finder != null)
            {
                var entry = finder.FindEntry(Label);
                if (entry != null) item.Entry = entry;
                item.Finder = finder;
            }
        }
        /// <summary>
        /// Returns the cached item for the entry found under this label, creating and caching it
        /// when absent; null when there is no query or no match.
        /// </summary>
        public PageItem FindItemByKey(string Label)
        {
            var finder = Query;
            if (finder == null) return null;
            var entry = finder.FindEntry(Label);
            if (entry != null)
            {
                PageItem found;
                // The cache key is taken from the found entry's Label, not from the label passed
                // in.
                if (itemsByKey.TryGetValue(entry.Label.ToString(), out found))
                {
                    found.Entry = entry;
                }
                else
                {
                    found = new PageItem(entry);
                    itemsByKey.Add(entry.Label.ToString(), found);
                }
                found.Finder = finder;
                return found;
            }
            else return null;
        }
        /// <summary>
        /// Clears the item cache shared by all instances, so pinned items are created anew on the
        /// next load.
        /// </summary>
        public void SetAutoSave(bool enabled)
        {
            itemsByKey.Clear();
        }

        /// <summary>
        /// Base for queries that can find an entry by its label, as used by LinkItemByKey and
        /// FindItemByKey.
        /// </summary>
        public abstract class EntryFinder : IQueryCopy
        {
            public abstract DataEntry FindEntry(string Label);
            public override string DisplayName { get { return "__1810981817"; } }
            public override string TypeName { get { return "__1810981817"; } }
        }

        /// <summary>
        /// Query copy that produces no filter; it only counts steps and hands node expressions to
        /// the builder of the node's target.
        /// </summary>
        public class NoOpQueryBuilder : IQueryCopy
        {
            public override string DisplayName { get { return "__1810981817"; } }
            public override string TypeName { get { return "__1810981817"; } }
            public override FilterExpression CreateFilter() { return null; }
            FileNode[] expressionNodes = null;
            public NoOpQueryBuilder(FileNode[] nodes)
            {
                expressionNodes = nodes;
            }
            /// <summary>
            /// The copy shares the same node array and keeps the parameter expression.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new NoOpQueryBuilder(expressionNodes) { ParameterExpr = ParameterExpr };
            }
            /// <summary>
            /// A plain name yields an empty expression that still counts as present and successful,
            /// and it advances the index by one.
            /// </summary>
            public override string BuildExpression(RecordBase item, string Name, ref int index, ref bool resolved, out bool hasValue, out bool success)
            {
                success = true;
                hasValue = true;
                index++;
                return "";
            }
            /// <summary>
            /// Advances the index for this node, then lets the target's own builder produce the
            /// text, which may advance it further.
            /// </summary>
            public override string BuildExpression(RecordBase item, FileNode node, ref int index, ref bool resolved, out bool hasValue, out bool success)
            {
                index++;
                return node.Target.Builder.BuildExpression(item, node.Target, ref index, ref resolved, out hasValue, out success);
            }
            public override string BuildExpression(RecordBase item, FileNode node, bool Prefix, ref int index, ref bool resolved, out bool hasValue, out bool success)
            {
                index++;
                return node.Target.Builder.BuildExpression(item, node.Target, Prefix, ref index, ref resolved, out hasValue, out success);
            }
        }

        public abstract partial class FilteredQuery<ItemType> : EntryFinder where ItemType : DataEntry
        {
            /// <summary>
            /// Record sequence the query reads; IsQueryable checks its runtime type.
            /// </summary>
            public System.Collections.Generic.IEnumerable<ItemType> Source = null;
            protected System.Linq.Expressions.ParameterExpression Parameter = null;
            protected FilterExpression PrimaryFilter = null;
            protected FilterExpression LastCriteria = null;
            protected System.Linq.Expressions.Expression<Func<ItemType, bool>> FilterExpression = null;
            protected Func<ItemType, bool> CompiledFilter = null;
            public override FilterExpression CreateFilter() { return new FileInfoPlainFilter(); }
            public string FilterText = "";
            public FilteredQuery()
            {
            }
            /// <summary>
            /// True only for an IQueryable source or a List of the item type; other sequences
            /// report false.
            /// </summary>
            public bool IsQueryable { get { return Source is System.Linq.IQueryable<ItemType> || Source is System.Collections.Generic.List<ItemType>; } }
            public abstract IEnumerable<ItemType> EnumerateRecords(DataEntry entry, out bool success);
            /// <summary>
            /// Builds, or takes from CompiledCache, the filter predicate for records relative to
            /// the given entry; with a null entry both outputs stay null and success stays true.
            /// </summary>
            protected virtual void BuildPredicate(DataEntry entry, string[] Keys, System.Linq.Expressions.ParameterExpression d,
                out System.Linq.Expressions.Expression<Func<ItemType, bool>> predicate,
                out Func<ItemType, bool> compiled, out bool success)
            {
                success = true;
                predicate = null;
                compiled = null;
                if (entry != null)
                {
                    var keyText = GetKeyText(entry, Keys, out success);
                    if (!success)
                        return;
                    // The cache key joins the entry label and its key text, so a label A with key
                    // text x gives A_(x).
                    var cacheKey = entry.Label + "_(" + keyText + ")";
                    System.Collections.ArrayList cached = null;
                    // A cached predicate is reused only when it was built with this same parameter
                    // object, compared by reference; otherwise it is built again.
                    if (!CompiledCache.TryGetValue(cacheKey, out cached) || cached[2] as System.Linq.Expressions.ParameterExpression != d)
                    {
                        var filter = CreateFilter();
                        var parsed = ParseFilter(filter, keyText);
                        // The predicate is built only when parsing returns the very filter object
                        // just created; otherwise both outputs stay null.
                        if (parsed != null && filter == parsed)
                        {
                            var constant = System.Linq.Expressions.Expression.Constant(entry);
                            string text;
                            System.Linq.Expressions.Expression body =
                                parsed.ToExpression(d, constant, false, out text);
                            predicate = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(body, d);
                            compiled = predicate.Compile();
                            // A new key gets a three-slot list holding the expression, the
                            // compiled delegate and the parameter; an existing key has its slots
                            // replaced in place.
                            if (cached == null)
                            {
                                cached = new System.Collections.ArrayList();
                                cached.Add(predicate);
                                cached.Add(compiled);
                                cached.Add(d);
                                CompiledCache.Add(cacheKey, cached);
                            }
                            else
                            {
                                cached[0] = predicate;
                                cached[1] = compiled;
                                cached[2] = d;
                            }
                        }

                    }
                    else
                    {
                        predicate = cached[0] as System.Linq.Expressions.Expression<Func<ItemType, bool>>;
                        compiled = cached[1] as System.Func<ItemType, bool>;
                    }
                }

            }
            /// <summary>
            /// Maps the two known field names to fixed expression text under Path; any other name
            /// fails with an empty string.
            /// </summary>
            public override string BuildExpression(RecordBase item, string Name, ref int index, ref bool resolved, out bool hasValue, out bool success)
            {
                hasValue = true;
                success = true;
                var nav = ResolveTarget(item, false);
                switch (Name)
                {
                    case "FileID":
                        resolved = true;
                        return "_2049591891." + Path + "__390303800";
                    case "InfoPlaceHolder":
                        resolved = true;
                        // When the target's member is null the field is reported as having no
                        // value and the literal null is returned instead of a member path.
                        if (nav.__1673830117 == null)
                        {
                            hasValue = false;
                            return "null";
                        }
                        else return "_2049591891." + Path + "__1673830117";
                    default:
                        success = false;
                        return "";
                }
            }
            public override string BuildExpression(RecordBase item, FileNode node, ref int index, ref bool resolved, out bool hasValue, out bool success)
            {
                return BuildExpression(item, node, true, ref index, ref resolved, out hasValue, out success);
            }
            /// <summary>
            /// Same mapping as the name-based overload, but Prefix chooses whether the text begins
            /// with the fixed prefix, and a node whose link is the last one resolves only the final
            /// Path segment.
            /// </summary>
            public override string BuildExpression(RecordBase item, FileNode node, bool Prefix, ref int index, ref bool resolved, out bool hasValue, out bool success)
            {
                hasValue = true;
                success = true;
                var nav = ResolveTarget(item, node.Link != null ? node.Link.IsLast : false);
                switch (node.Name)
                {
                    case "FileID":
                        resolved = true;
                        return Prefix ? "_2049591891." + Path + "__390303800" : Path + "__390303800";
                    case "InfoPlaceHolder":
                        resolved = true;
                        if (nav.__1673830117 == null)
                        {
                            hasValue = false;
                            return "null";
                        }
                        else return Prefix ? "_2049591891." + Path + "__1673830117" : Path + "__1673830117";
                    default:
                        success = false;
                        return "";
                }
            }
            /// <summary>
            /// Walks Path by reflection from the record to the target object and returns it as the
            /// item type, or null when it is not of that type.
            /// </summary>
            protected ItemType ResolveTarget(RecordBase item, bool last)
            {
                // An empty or blank Path means the record itself is the target.
                if (this.Path.Trim() == "") return item as ItemType;
                string[] names;
                char[] spliter = new char[1];
                spliter[0] = '.';
                // Trailing dots are removed before splitting, so a Path of A.B. yields the names A
                // and B.
                names = this.Path.TrimEnd(spliter).Split(spliter);
                object current = item;
                // With last set only the final name is read, directly on the record: for A.B that
                // reads item.B, while otherwise the walk reads item.A and then its B.
                if (last)
                {
                    var pi = current.GetType().GetProperty(names[names.Length - 1]);
                    current = pi.GetValue(current, null);
                }
                else
                    for (var i = 0; i < names.Length; i++)
                    {
                        var pi = current.GetType().GetProperty(names[i]);
                        current = pi.GetValue(current, null);
                    }
                return current as ItemType;
            }
        }
    }
}
