/*
 * Pages the entries of a file-system query for a WPF view. ApplyFilter and ClearPages reset the
 * state, then a fetch routine pulls entries from one of two data sources, chosen by
 * FileSystemSyncView.IsInitialized, and cuts them into SortableItemSource pages held in
 * LoadedPages. Each page resumes after the last entry of the page before it. FetchPages builds a
 * page's items at once, while FetchPageEntries stores a deferred sequence that AddPage turns into
 * items later. ShiftWindow and ShiftWindowSynchronized slide the VisiblePages window forward or
 * back, and work that touches shared collections is marshalled to the Dispatcher thread. Pinned
 * entries keep one FileItem15 each through the static entryItems cache, and unpinned items saved
 * by ClearPages are merged into the first page or into ParentGroup.
 */
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileSystemQuery : DependencyObject, IPagedDocument
    {


        #region Инициализация
        /// <summary>
        /// Bindable query settings: SortOrder, Name and FilterText default to null, PageCount to 0
        /// and Ascending to true.
        /// </summary>
        public static readonly DependencyProperty SortOrderProperty = DependencyProperty.Register("SortOrder", typeof(string),
            typeof(FileSystemQuery), new UIPropertyMetadata(null));
        public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string),
            typeof(FileSystemQuery), new UIPropertyMetadata(null));
        public static readonly DependencyProperty FilterTextProperty = DependencyProperty.Register("FilterText", typeof(string),
            typeof(FileSystemQuery), new UIPropertyMetadata(null));
        /// <summary>
        /// The change callback writes each new value back to the instance's PageCount member, so a
        /// SetValue call such as the one in ApplyFilter also updates that member.
        /// </summary>
        public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int),
            typeof(FileSystemQuery), new UIPropertyMetadata(0, (DependencyObject o, DependencyPropertyChangedEventArgs e) =>
            {
                (o as FileSystemQuery).PageCount = (int)e.NewValue;
            }));
        public static readonly DependencyProperty AscendingProperty = DependencyProperty.Register("Ascending", typeof(bool),
            typeof(FileSystemQuery), new UIPropertyMetadata(true));


        #region Commands
        /// <summary>
        /// Routed paging and refresh commands, each registered with FileSystemQuery as its owner
        /// type.
        /// </summary>
        public static readonly RoutedCommand NextPageCommand = new RoutedCommand("NextPageCommand", typeof(FileSystemQuery));
        public static readonly RoutedCommand PreviousPageCommand = new RoutedCommand("PreviousPageCommand", typeof(FileSystemQuery));
        public static readonly RoutedCommand FirstPageCommand = new RoutedCommand("FirstPageCommand", typeof(FileSystemQuery));
        public static readonly RoutedCommand LastPageCommand = new RoutedCommand("LastPageCommand", typeof(FileSystemQuery));
        public static readonly RoutedCommand RefreshCommand = new RoutedCommand("RefreshCommand", typeof(FileSystemQuery));
        #endregion        
        #endregion
        #region DataAdapters Access Operations

        /// <summary>
        /// A QueryTemplate that can also look up one entry by name and label. BindEntry and
        /// FindItem reach both data sources through this type, so either source can be used in
        /// place of the other there.
        /// </summary>
        public abstract class EntryResolver
            : QueryTemplate
        {
            #region abstract            
            public override string Key
            {
                get
                {
                    return "__626048178";
                }
            }

            public override string Description
            {
                get
                {
                    return "__626048178";
                }
            }
            /// <summary>
            /// BindEntry and FindItem read a null result as no match and then leave the item's
            /// entity unchanged.
            /// </summary>
            public abstract AppEntry FindEntry(string name, string label);

            protected EntryResolver()
            {
            }
            #endregion
        }


        /// <summary>
        /// A QueryTemplate over a fixed FileNode array that builds no criteria. Its node-based
        /// Match overloads hand the work to the parent node's SortContext.
        /// </summary>
        public class ListBuilder
            : QueryTemplate
        {
            public override string Key
            {
                get
                {
                    return "__626048178";
                }
            }

            public override string Description
            {
                get
                {
                    return "__626048178";
                }
            }
            public override FilterExpression CreateCriteria()
            {
                return null;
            }

            /// <summary>
            /// Set only by the constructor. Clones receive the same array reference, not a copy.
            /// </summary>
            private FileNode[] filters = null;

            public ListBuilder(FileNode[] items)
            {
                filters = items;
            }            

            /// <summary>
            /// The clone shares the filters array and copies ParameterExpr, so it matches the same
            /// way as this instance.
            /// </summary>
            public override QueryTemplate Clone()
            {
                return new ListBuilder(filters) { ParameterExpr = ParameterExpr };
            }


            /// <summary>
            /// The name-based overload does no comparison. It always reports success and
            /// completion, advances index by one and returns an empty string.
            /// </summary>
            public override string Match(RecordBase item, string Name, ref int index,
                ref bool hasPrevious, out bool isComplete, out bool success)
            {
                success = true;
                isComplete = true;
                index = index + 1;
                return "";
            }

            /// <summary>
            /// Adds one to index and then defers to the parent's SortContext with the parent node.
            /// If that context is also a ListBuilder the climb repeats, so index grows by one for
            /// each level passed. node.Parent must be non-null.
            /// </summary>
            public override string Match(RecordBase item, FileNode node, ref int index,
                ref bool hasPrevious, out bool isComplete, out bool success)
            {
                index = index + 1;
                return node.Parent.SortContext.Match(item, node.Parent, ref index, ref hasPrevious, out isComplete, out success);
            }

            /// <summary>
            /// Same climb as the overload above, with Prefix passed up unchanged.
            /// </summary>
            public override string Match(RecordBase item, FileNode node, bool Prefix, ref int index,
                ref bool hasPrevious, out bool isComplete, out bool success)
            {
                index = index + 1;
                return node.Parent.SortContext.Match(item, node.Parent, Prefix, ref index,
                    ref hasPrevious, out isComplete, out success);
            }
        }
        public abstract partial class DataSourceBase<ItemType> : EntryResolver where ItemType : AppEntry
        {
            /// <summary>
            /// Static fields of a generic class exist once for each ItemType, so every data source
            /// of the same item type shares them.
            /// </summary>
            private static System.Func<ItemType, ItemType> compiledFilter = null;
            private static System.Func<ItemType, ItemType> compiledSelector = null;

            /// <summary>
            /// The fetch routines pass the last entry of the previous page, or null for the first
            /// page. They expect the entries that follow it, and a false success flag stops their
            /// loading loops.
            /// </summary>
            public abstract IEnumerable<ItemType> EnumerateEntries(AppEntry entry, out bool success);

            /// <summary>
            /// The sequence that IsQueryable inspects.
            /// </summary>
            public IEnumerable<ItemType> Source = null;
            protected System.Linq.Expressions.ParameterExpression parameterExpression = null;
            protected FilterExpression activeFilter = null;
            protected FilterExpression extraFilter = null;
            protected System.Linq.Expressions.Expression<System.Func<ItemType, bool>> PredicateExpression = null;
            protected System.Func<ItemType, bool> CompiledPredicate = null;
            public string FilterSql = "";

            #region abstract

            public DataSourceBase()
            {
            }

            /// <summary>
            /// True only for an IQueryable or a List. Any other enumerable, and null, gives false.
            /// </summary>
            public bool IsQueryable
            {
                get
                {
                    return Source is IQueryable<ItemType> || Source is List<ItemType>;
                }
            }

            /// <summary>
            /// Returns a fresh DefaultFilterKey on each call. BuildFilter depends on this when it
            /// compares the parsed result with the criteria by reference.
            /// </summary>
            public override FilterExpression CreateCriteria()
            {
                return new DefaultFilterKey();
            }

            /// <summary>
            /// Builds a predicate bound to one entry and caches it in NameCache. Each cache value
            /// is an ArrayList of [expression, compiled predicate, parameter]. A null entry gives
            /// success true with both outputs null.
            /// </summary>
            protected virtual void BuildFilter(AppEntry entry, string[] Keys, System.Linq.Expressions.ParameterExpression d,
                out System.Linq.Expressions.Expression<System.Func<ItemType, bool>> expression, out System.Func<ItemType, bool> predicate, out bool success)
            {
                success = true;
                expression = null;
                predicate = null;
                if (entry != null)
                {
                    // If GetKeyValues fails, the method returns with success false and both
                    // outputs null.
                    var keyValues = GetKeyValues(entry, Keys, out success);
                    if (!success)
                        return;
                    // The key joins name, label and key values. For example, Name2 "A", Label "B"
                    // and key values rendering as 1,2 give "A_B_(1,2)".
                    var cacheKey = entry.Name2 + "_" + entry.Label + "_(" + keyValues + ")";
                    System.Collections.ArrayList ar = null;
                    
                    // The lambda is built over the parameter d. A cached entry made with a
                    // different parameter object cannot be reused for d, so it is rebuilt and
                    // overwritten.
                    if (!NameCache.TryGetValue(cacheKey, out ar) || ar[2] as System.Linq.Expressions.ParameterExpression != d)
                    {
                        var criteria = CreateCriteria();
                        var parsed = ParseCriteria(criteria, keyValues);
                        
                        // A predicate is built only when ParseCriteria returns the very same
                        // criteria object. Otherwise success stays true, the outputs stay null and
                        // nothing is cached, so the next call tries again.
                        if (parsed != null && criteria == parsed)
                        {
                            // The entry is embedded as a constant, so the compiled predicate is
                            // tied to this entry. That is why its name and label form part of the
                            // cache key.
                            var constant = System.Linq.Expressions.Expression.Constant(entry);
                            string sql;
                            var body = parsed.ToExpression(d, constant, false, out sql);
                            expression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(body, d);
                            predicate = expression.Compile();
                            // On a cache miss a new three-slot list is added. When the parameter
                            // differed, the existing list is updated in place instead.
                            if (ar == null)
                            {
                                ar = new System.Collections.ArrayList();
                                ar.Add(expression);
                                ar.Add(predicate);
                                ar.Add(d);
                                NameCache.Add(cacheKey, ar);
                            }
                            else
                            {
                                ar[0] = expression;
                                ar[1] = predicate;
                                ar[2] = d;
                            }
                        }
                    }
                    else
                    {
                        // Cache hit with the same parameter: both outputs are read back from slots
                        // 0 and 1.
                        expression = ar[0] as System.Linq.Expressions.Expression<System.Func<ItemType, bool>>;
                        predicate = ar[1] as System.Func<ItemType, bool>;
                    }
                }
            }
            #endregion 
        }
        #endregion

        /// <summary>
        /// Resets all pages, applies the filter to the active source and recounts it. It then sets
        /// PageCount to the ceiling of the total divided by CurrentPageIndex, which serves as the
        /// page size and is also the Take limit in the fetchers. For example, 25 records with a
        /// size of 10 give 2 + 1 = 3 pages, and 20 records give 2. CurrentPageIndex must be
        /// positive.
        /// </summary>
        public void ApplyFilter(FilterExpression filter)
        {
            ClearPages();
            if (!FileSystemSyncView.IsInitialized)
            {
                CustomDataSource.ApplyFilter(filter);
                TotalRecords = CustomDataSource.CountEntities();
            }
            else
            {
                FileDataSource.ApplyFilter(filter);
                TotalRecords = FileDataSource.CountEntities();
            }
            var pageTotal = TotalRecords;
            // Only an empty result with no filter gets a placeholder page and counts as one page.
            // An empty filtered result leaves pageTotal at 0, so PageCount becomes 0.
            if (filter == null && TotalRecords == 0)
            {
                var emptyPage = new SortableItemSource { PageCount = 0 };
                LoadedPages.Add(emptyPage);
                emptyPage.Items = new System.Collections.ObjectModel.ObservableCollection<FileItem15>();
                emptyPage.PrimarySortedItems = new System.Collections.ObjectModel.ObservableCollection<FileItem15>();
                pageTotal = 1;
            }
            // CanPage is true when the page size is at least the page total.
            CanPage = CurrentPageIndex >= pageTotal;
            SetValue(PageCountProperty, pageTotal / CurrentPageIndex + (pageTotal % CurrentPageIndex > 0 ? 1 : 0));
        }

        /// <summary>
        /// Reapplies ActiveFilter to the active source only. Unlike ApplyFilter, it leaves the
        /// loaded pages, TotalRecords and PageCount as they are.
        /// </summary>
        public void Refresh()
        {
            if (!FileSystemSyncView.IsInitialized)
                CustomDataSource.ApplyFilter(ActiveFilter);
            else
                FileDataSource.ApplyFilter(ActiveFilter);
        }

        private static FilterExpression currentNode = null;
        
        /// <summary>
        /// Drops all loaded and visible pages so the next fetch restarts from the first entry. With
        /// the custom source it first saves the unpinned items of the loaded pages into
        /// PendingItems, to be merged into the next first page or into ParentGroup.
        /// </summary>
        public void ClearPages()
        {
            SortableItemSource.Reset();
            if (!FileSystemSyncView.IsInitialized)
            {
                if (PendingItems == null)
                    PendingItems = new ObservableCollection<FileItem15>();
                else
                    PendingItems.Clear();
                foreach (var loadedPage in LoadedPages)
                {
                    // Each page's items are copied to an array before the loop, and Contains keeps
                    // an item from being pending twice.
                    foreach (var unpinned in System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(loadedPage.Items, d => !d.IsPinned)))
                    {
                        var key = unpinned;
                        if (!PendingItems.Contains(key))
                            PendingItems.Add(key);
                    }
                    // Any item that did not become pending, which means the pinned ones, loses its
                    // Entity. The static entryItems cache can rebind that entity on a later fetch.
                    foreach (var item in loadedPage.Items)
                    {
                        var key = item;
                        if (!PendingItems.Contains(key))
                            key.Entity = null;
                    }
                }
            }
            
            // Runs in both modes. Clearing IsExhausted lets the fetch loops run again.
            LoadedPages.Clear();
            IsExhausted = false;
            if (VisiblePages != null) VisiblePages.Clear();
            currentPage = null;
        }

        public IPageSource GetPage(int index)
        {
            return Pages[index];
        }

        /// <summary>
        /// Setting a non-null group moves any pending items into it without duplicates, then nulls
        /// PendingItems so they are merged only once. It also sets the group's SortColumn to Depth.
        /// Setting null clears the current page and keeps the pending items.
        /// </summary>
        public SortableItemSource ParentGroup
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
                    if (PendingItems != null)
                    {
                        foreach (var pending in PendingItems)
                        {
                            if (!value.Items.Contains(pending))
                                value.Items.Add(pending);
                        }

                        PendingItems = null;
                    }
                    value.SortColumn = Depth;
                }
            }
        }
        /// <summary>
        /// Returns the same page as ParentGroup.
        /// </summary>
        public IPageSource LastPage
        {
            get
            {
                return currentPage;
            }
        }

        /// <summary>
        /// Always goes to CustomDataSource, whatever the mode. An entity that is not a FileRecord28
        /// is passed on as null by the as cast.
        /// </summary>
        public void AttachEntry(FileItem15 item)
        {
            CustomDataSource.AddToSet(item.Entity as FileRecord28);
        }

        public void DetachEntry(FileItem15 item)
        {
            CustomDataSource.RemoveFromSet(item.Entity as FileRecord28);
        }

        /// <summary>
        /// Loads every remaining page with FetchPages, so all items are built, and returns the
        /// items of all loaded pages in order. It returns an empty array when neither entry source
        /// is set and null if a fetch fails.
        /// </summary>
        public IDocumentEntity[] GetDocuments()
        {
            if (EntrySource == null && SecondaryEntrySource == null)
                return new IDocumentEntity[] { };
            var items = new List<FileItem15>();
            var success = true;
            while (!IsExhausted && success)
                IsExhausted = !FetchPages(out success);
            if (success)
            {
                foreach (var loadedPage in LoadedPages)
                    items.AddRange(loadedPage.Items);
                return items.ToArray<FileItem15>();
            }
            else
                return null;
        }
        
        /// <summary>
        /// Yields only pages already loaded and never triggers a fetch. The enumeration is lazy, so
        /// it reflects LoadedPages as it stands while being iterated.
        /// </summary>
        public IEnumerable<FileItem15> AllItems
        {
            get
            {
                foreach (var loadedPage in LoadedPages)
                    foreach (FileItem15 item in loadedPage.Items)
                        yield return item;
            }
        }
        
        /// <summary>
        /// Like GetDocuments, but pages come from FetchPageEntries, so their Items stay empty until
        /// AddPage fills them.
        /// </summary>
        public IPageSource[] GetAllPages()
        {
            if (EntrySource == null && SecondaryEntrySource == null)
                return new IPageSource[] { };
            var pages = new List<SortableItemSource>();
            var success = true;
            while (!IsExhausted && success)
                IsExhausted = !FetchPageEntries(out success);
            if (success)
            {
                foreach (var loadedPage in LoadedPages)
                    pages.Add(loadedPage);
                return pages.ToArray<IPageSource>();
            }
            else
                return null;
        }

        /// <summary>
        /// Moves the window forward by MinimumPages through the dispatcher-safe shift and returns
        /// PendingPages. It returns null if fetching failed.
        /// </summary>
        public IPageSource[] GetPendingPages()
        {
            if (EntrySource == null && SecondaryEntrySource == null)
                return new IPageSource[] { };
            bool success = false;
            ShiftWindowSynchronized(MinimumPages, out success);
            if (success)
            {
                var pages = new List<SortableItemSource>();
                foreach (var pendingPage in PendingPages)
                    pages.Add(pendingPage);
                return pages.ToArray<IPageSource>();
            }
            else
                return null;
        }

        /// <summary>
        /// Forward: fetches until the pages after the last visible one exist, clamps the offset,
        /// appends them and trims from the front until only the new pages remain. For example,
        /// visible [0,1,2] with offset 2 adds 3 and 4 and leaves [3,4]. A clamped offset of 0 adds
        /// and trims nothing. Backward: see below. The return value is the number of pages actually
        /// moved, negative for a backward move.
        /// </summary>
        public int ShiftWindow(int offset, out bool success)
        {
            success = true;
            if (offset == 0)
                return 0;
            if (offset > 0)
            {
                var nextIndex = GetNextIndex();
                while (nextIndex + offset > LoadedPages.Count && !IsExhausted && success)
                    IsExhausted = !FetchPages(out success);
                if (!success)
                    return 0;
                if (nextIndex + offset > LoadedPages.Count)
                    offset = LoadedPages.Count - nextIndex;
                for (int i = nextIndex; i < nextIndex + offset; i++)
                    VisiblePages.Add(LoadedPages[i]);
                while (offset > 0 && VisiblePages.Count > offset)
                    VisiblePages.RemoveAt(0);
                // With nothing loaded at all, a placeholder page is shown so the view has one
                // page.
                if (LoadedPages.Count == 0)
                {
                    var emptyPage = new SortableItemSource { PageCount = 0 };
                    LoadedPages.Add(emptyPage);
                    emptyPage.Items = new System.Collections.ObjectModel.ObservableCollection<FileItem15>();
                    emptyPage.PrimarySortedItems = new System.Collections.ObjectModel.ObservableCollection<FileItem15>();
                    VisiblePages.Add(emptyPage);
                }
                return offset;
            }
            else
            {
                // Backward: the move is limited to the index of the first visible page. Earlier
                // pages are inserted at the front from the nearest backwards, which keeps the
                // pages in order, and the tail is then cut to WindowSize. For example, visible
                // [3,4] with offset -2 inserts 2 and then 1, giving [1,2,3,4], and a WindowSize of
                // 3 leaves [1,2,3]. VisiblePages must not be empty.
                var backCount = -offset;
                var firstIndex = VisiblePages[0].PageCount;
                if (backCount > firstIndex)
                    backCount = firstIndex;
                for (int i = firstIndex - 1; i >= firstIndex - backCount; i--)
                    VisiblePages.Insert(0, LoadedPages[i]);
                while (VisiblePages.Count > WindowSize)
                    VisiblePages.RemoveAt(WindowSize);
                return -backCount;
            }
        }


        /// <summary>
        /// Same shift as ShiftWindow, but it loads deferred pages through FetchPageEntries and adds
        /// to VisiblePages through AppendPages.
        /// </summary>
        public int ShiftWindowSynchronized(int offset, out bool success)
        {
            success = true;
            if (offset == 0)
                return 0;
            // Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
            if (!Dispatcher.CheckAccess())
            {
                // An out parameter cannot be used inside a lambda, so the nested call writes to
                // this local and the result is copied to success afterwards.
                bool done = true;
                int moved = (int)Dispatcher.Invoke(new Func<int>(() => ShiftWindowSynchronized(offset, out done)));
                success = done;
                return moved;
            }
            // The lock serialises window shifts; the collection changes themselves go through
            // AppendPages.
            lock (this)
            {
                if (offset > 0)
                {
                    var nextIndex = GetNextIndex();
                    while (nextIndex + offset > LoadedPages.Count && !IsExhausted && success)
                        IsExhausted = !FetchPageEntries(out success);
                    if (!success)
                        return 0;
                    if (nextIndex + offset > LoadedPages.Count)
                        offset = LoadedPages.Count - nextIndex;
                    AppendPages(nextIndex, offset);

                    return offset;
                }
                else
                {
                    var backCount = -offset;
                    var firstIndex = VisiblePages[0].PageCount;
                    if (backCount > firstIndex)
                        backCount = firstIndex;
                    for (int i = firstIndex - 1; i >= firstIndex - backCount; i--)
                        VisiblePages.Insert(0, LoadedPages[i]);
                    while (VisiblePages.Count > WindowSize)
                        VisiblePages.RemoveAt(WindowSize);
                    return -backCount;
                }
            }
        }

        /// <summary>
        /// Returns the index of the page after the last visible one. It works because each page's
        /// PageCount holds its position in LoadedPages. An empty or new window gives 0, and
        /// VisiblePages is created here on first use.
        /// </summary>
        private int GetNextIndex()
        {
            if (!Dispatcher.CheckAccess())
            {
                return (int)Dispatcher.Invoke(new GetCountDelegate(GetNextIndex), null);
            }

            var nextIndex = 0;
            if (VisiblePages == null)
                VisiblePages = new ObservableCollection<SortableItemSource>();
            else if (VisiblePages.Count > 0)
                nextIndex = VisiblePages[VisiblePages.Count - 1].PageCount + 1;
            return nextIndex;
        }

        /// <summary>
        /// Runs on the Dispatcher thread and does the same append, trim and placeholder steps as
        /// the forward branch of ShiftWindow.
        /// </summary>
        private void AppendPages(int startIndex, int count)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new SetPositionDelegate(AppendPages), startIndex, count);
                return;
            }

            for (int i = startIndex; i < startIndex + count; i++)
                VisiblePages.Add(LoadedPages[i]);
            while (count > 0 && VisiblePages.Count > count)
                VisiblePages.RemoveAt(0);
            if (LoadedPages.Count == 0)
            {
                var emptyPage = new SortableItemSource { PageCount = 0 };
                LoadedPages.Add(emptyPage);
                emptyPage.Items = new System.Collections.ObjectModel.ObservableCollection<FileItem15>();
                emptyPage.PrimarySortedItems = new System.Collections.ObjectModel.ObservableCollection<FileItem15>();
                VisiblePages.Add(emptyPage);
            }
        }

        /// <summary>
        /// Static, so it is shared by every query instance. It maps "Name2:Label" to the single
        /// FileItem15 for a pinned entry, so later fetches and lookups reuse that item and only
        /// refresh its Entity. SetAutoSave clears it.
        /// </summary>
        private static Dictionary<string, FileItem15> entryItems = new Dictionary<string, FileItem15>();

        
        #region методы
        /// <summary>
        /// Builds up to BatchCount pages, each one resuming after the previous page's Context
        /// entry, and returns whether more pages may follow. If the source reports failure it
        /// returns true with success false, and the callers' loops stop on success.
        /// </summary>
        private bool FetchPages(out bool success)
        {
            success = true;
            if ((FileSystemSyncView.IsInitialized && FileDataSource == null) || (!FileSystemSyncView.IsInitialized && CustomDataSource == null))
                return false;
            if (LoadedPages.Count == PageCount)
                return false; //батч пуст и страниц больше нет
            AppEntry lastEntry = null;
            if (LoadedPages != null && LoadedPages.Count > 0)
                lastEntry = LoadedPages[LoadedPages.Count - 1].Context;
            int batchIndex = 0;
            while (batchIndex < BatchCount)
            {
                var entries = new List<AppEntry>();
                
                if (!FileSystemSyncView.IsInitialized)
                {
                    var src = CustomDataSource.EnumerateEntries(lastEntry, out success);
                    if (!success)
                        return true;
                    // Deleted entries are skipped before the page-size limit is applied, so a page
                    // holds up to CurrentPageIndex live entries.
                    src = System.Linq.Enumerable.Take(src.Where(d => !d.IsDeleted), CurrentPageIndex);
                    foreach (var d in src)
                        entries.Add(d);
                }
                else
                {
                    var src = FileDataSource.EnumerateEntries(lastEntry, out success);
                    if (!success)
                        return true;
                    src = System.Linq.Enumerable.Take(src.Where(d => !d.IsDeleted), CurrentPageIndex);
                    // An exception while reading shows a warning and keeps the entries read so
                    // far. If none were read, the empty check below ends the fetch.
                    try
                    {
                        foreach (var d in src)
                            entries.Add(d);
                    }
                    catch
                    {
                        System.Windows.MessageBox.Show(StringResources.ForeignObjNullWarning);
                    }
                }
                
                if (entries.Count == 0)
                    return false;
                var newPage = new SortableItemSource();
                newPage.IsLoaded = true;
                // The page's position in LoadedPages is stored before it is added, and
                // GetNextIndex and the backward shift rely on it.
                newPage.PageCount = LoadedPages.Count;
                lastEntry = entries[entries.Count - 1];
                newPage.SortColumn = Depth;
                newPage.PreviousSortDirections[Depth] = Ascending ? SortableItemSource.SortDirection.Ascending : SortableItemSource.SortDirection.Descending;
                newPage.ItemAdded = Schema;
                newPage.Owner = this;
                // The pivot and anchor wrap the last and first entries in new items, apart from
                // the ones placed in Items.
                newPage.PivotItem = new FileItem15(lastEntry);
                newPage.AnchorItem = new FileItem15(entries[0]);
                newPage.Items = new ObservableCollection<FileItem15>();
                
                foreach (var entry in entries)
                {
                    FileItem15 item;
                    // A pinned entry reuses its cached item and rebinds it to the fresh entity. An
                    // unpinned entry always gets a new item.
                    if (entry.IsPinned)
                    {
                        if (entryItems.TryGetValue(entry.Name2.ToString() + ":" + entry.Label.ToString(), out item))
                            item.Entity = entry;
                        else
                        {
                            item = new FileItem15(entry);
                            entryItems.Add(entry.Name2.ToString() + ":" + entry.Label.ToString(), item);
                        }
                    }
                    else
                        item = new FileItem15(entry);
                    item.Page = newPage;
                    if (!FileSystemSyncView.IsInitialized)
                        item.DataSource = CustomDataSource;
                    else
                        item.DataSource = FileDataSource;
                    if (!item.IsDeleted)
                        newPage.Items.Add(item);
                }
                // Only the first page takes in the items saved by ClearPages, skipping deleted
                // ones and duplicates. SecondarySortedItems refers to the same collection.
                if (newPage.PageCount == 0 && PendingItems != null)
                {
                    newPage.SecondarySortedItems = PendingItems;
                    foreach (var pending in PendingItems)
                    {
                        var key = pending;
                        if (!key.IsDeleted && !newPage.Items.Contains(key))
                            newPage.Items.Add(key);
                    }
                }
                LoadedPages.Add(newPage);

                // The next page, in this call or a later one, starts after this entry.
                newPage.Context = lastEntry;
                batchIndex++;
                // A page shorter than MinBatchSize means the source has run out, so the fetch
                // stops and reports that no more pages follow.
                if (entries.Count < MinBatchSize)
                    return false;
            }
            // True only when the whole batch was filled and the page limit has not been reached.
            return batchIndex == BatchCount && LoadedPages.Count < MaxPageLimit;
        }
        
        /// <summary>
        /// Same paging as FetchPages, but each page stores its deferred sequence, ExtraSource or
        /// FilterSource depending on the mode, instead of items. The sequence is enumerated here to
        /// test for emptiness, again to count it and find the last entry, and later by AddPage.
        /// </summary>
        private bool FetchPageEntries(out bool success)
        {
            success = true;
            if ((FileSystemSyncView.IsInitialized && FileDataSource == null) || (!FileSystemSyncView.IsInitialized && CustomDataSource == null))
                return false;
            if (LoadedPages.Count == PageCount)
                return false; //батч пуст и страниц больше нет

            AppEntry lastEntry = null;
            if (LoadedPages != null && LoadedPages.Count > 0)
                lastEntry = LoadedPages[LoadedPages.Count - 1].Context;
            int batchIndex = 0;
            while (batchIndex < BatchCount)
            {
                int entryCount = 0;
                var newPage = CreatePage();
                
                if (!FileSystemSyncView.IsInitialized)
                {
                    var src = CustomDataSource.EnumerateEntries(lastEntry, out success);
                    if (!success)
                        return true;
                    src = System.Linq.Enumerable.Take(src.Where(d => !d.IsDeleted), CurrentPageIndex);
                    if (src.FirstOrDefault() == null)
                        return false;
                    newPage.ExtraSource = src;
                    foreach (var d in src)
                    {
                        lastEntry = d;
                        entryCount++;
                    }
                }
                else
                {
                    var src = FileDataSource.EnumerateEntries(lastEntry, out success);
                    if (!success)
                        return true;
                    src = System.Linq.Enumerable.Take(src.Where(d => !d.IsDeleted), CurrentPageIndex);
                    if (src.FirstOrDefault() == null)
                        return false;
                    newPage.FilterSource = src;
                    foreach (var d in src)
                    {
                        lastEntry = d;
                        entryCount++;
                    }
                }
                
                // Numbers the page and adds it to LoadedPages on the Dispatcher thread. Context is
                // set afterwards so the next page resumes after the last counted entry.
                InitializePage(newPage);

                newPage.Context = lastEntry;
                batchIndex++;

                if (entryCount < MinBatchSize)
                    return false;
            }
            return batchIndex == BatchCount && LoadedPages.Count < MaxPageLimit;
        }
        #endregion
        

            #region Пересоздание объектов в потоке GUI

            /// <summary>
            /// When called off the Dispatcher thread it reinvokes itself there, so the page object
            /// is always created on that thread.
            /// </summary>
            private SortableItemSource CreatePage()
            {
                if (!Dispatcher.CheckAccess())
                {
                    return (SortableItemSource)Dispatcher.Invoke(new GetGroupDelegate(CreatePage), null);
                }

                return new SortableItemSource();
            }

            /// <summary>
            /// Gives the page its index, sort settings and owner and an empty Items collection,
            /// then appends it to LoadedPages on the Dispatcher thread.
            /// </summary>
            private void InitializePage(SortableItemSource page)
            {
                if (!Dispatcher.CheckAccess())
                {
                    Dispatcher.Invoke(new GroupActionDelegate(InitializePage), page);
                    return;
                }

                page.PageCount = LoadedPages.Count;
                page.SortColumn = Depth;
                page.PreviousSortDirections[Depth] = Ascending ? SortableItemSource.SortDirection.Ascending : SortableItemSource.SortDirection.Descending;
                page.ItemAdded = Schema;
                page.Owner = this;
                page.Items = new ObservableCollection<FileItem15>();
                LoadedPages.Add(page);
            }

            #endregion


        #region PageLoader

        /// <summary>
        /// Turns a page from FetchPageEntries into items and does nothing for a page already
        /// loaded. The page is marked loaded before its sequence is checked, so a page with no
        /// sequence also stays loaded and empty. Pinned records reuse cached items, and the first
        /// page takes in pending items as FetchPages does.
        /// </summary>
        public void AddPage(IPageSource page)
        {
            if (page.IsLoaded)
                return;
            // The cast requires the page to be a SortableItemSource.
            var source = (SortableItemSource)page;
            source.IsLoaded = true;
            var records = new System.Collections.Generic.List<FileRecord28>();
            var foreignRecords = new System.Collections.Generic.List<ForeignRecord>();
            if (!FileSystemSyncView.IsInitialized)
            {
                if (source.ExtraSource == null)
                    return;
                foreach (var record in source.ExtraSource)
                    records.Add(record);
            }
            else
            {
                if (source.FilterSource == null)
                    return;
                // A read failure shows a warning, and the page is built from the records read
                // before it.
                try
                {
                    foreach (var record in source.FilterSource)
                        foreignRecords.Add(record);
                }
                catch
                {
                    System.Windows.MessageBox.Show(StringResources.ForeignObjNullWarning);
                }
            }
            if (!FileSystemSyncView.IsInitialized)
            {
                foreach (var record in records)
                {
                    FileItem15 item;

                    if (record.IsPinned)
                    {
                        if (entryItems.TryGetValue(record.Name2.ToString() + ":" + record.Label.ToString(), out item))
                            item.Entity = record;
                        else
                        {
                            item = new FileItem15(record);
                            entryItems.Add(record.Name2.ToString() + ":" + record.Label.ToString(), item);
                        }
                    }
                    else
                    {
                        item = new FileItem15(record);
                    }

                    item.Page = source;
                    item.DataSource = CustomDataSource;
                    if (!item.IsDeleted)
                        source.Items.Add(item);
                }
            }
            else
            {
                FileItem15 item;
                foreach (var record in foreignRecords)
                {
                    if (record.IsPinned)
                    {
                        if (entryItems.TryGetValue(record.Name2.ToString() + ":" + record.Label.ToString(), out item))
                            item.Entity = record;
                        else
                        {
                            item = new FileItem15(record);
                            entryItems.Add(record.Name2.ToString() + ":" + record.Label.ToString(), item);
                        }
                    }
                    else
                        item = new FileItem15(record);
                    item.Page = source;
                    item.DataSource = FileDataSource;
                    if (!item.IsDeleted)
                        source.Items.Add(item);
                }
            }
            // Anchor and pivot are updated only when the page has items, otherwise they keep their
            // earlier values.
            if (source.Items.Count > 0)
            {
                source.AnchorItem = source.Items[0];
                source.PivotItem = source.Items[source.Items.Count - 1];
            }
            if (source.PageCount == 0 && PendingItems != null)
            {
                source.SecondarySortedItems = PendingItems;
                foreach (var pending in PendingItems)
                {
                    var key = pending;
                    if (!key.IsDeleted && !source.Items.Contains(key))
                        source.Items.Add(key);
                }
            }
        }


        #region Связывание внешних данных
        /// <summary>
        /// Связывание объекта из буфферной таблицы с объектом из внешней таблицы с целью обеспечения целостности данных
        /// </summary>
        /// <param name="item">Объект из буфферной таблицы</param>
        public void BindEntry(
            FileItem15 item, string name, string label)
        {
            // Looks up the entry in the active source and replaces the item's Entity only on a
            // match. DataSource is set whenever a source exists, and with no source the item is
            // left untouched.
            EntryResolver da = null;
            if (!FileSystemSyncView.IsInitialized)
                da = CustomDataSource;
            else
                da = FileDataSource;
            if (da != null)
            {
                var entry = da.FindEntry(name, label);
                if (entry != null)
                    item.Entity = entry;
                item.DataSource = da;
            }
        }
        #endregion


        /// <summary>
        /// Связывание объекта из буфферной таблицы с объектом из внешней таблицы с целью обеспечения целостности данных
        /// </summary>
        public FileItem15 FindItem(string name, string label)
        {
            // Unlike BindEntry, it returns the shared cached item for the found entry, creating
            // and caching one if needed, whether or not the entry is pinned. It returns null when
            // there is no source or no match.
            EntryResolver da = null;
            if (!FileSystemSyncView.IsInitialized)
                da = CustomDataSource;
            else
                da = FileDataSource;
            if (da == null)
                return null;
            var entry = da.FindEntry(name, label);
            if (entry != null)
            {
                FileItem15 item;
                if (entryItems.TryGetValue(entry.Name2.ToString() + ":" + entry.Label.ToString(), out item))
                    item.Entity = entry;
                else
                {
                    item = new FileItem15(entry);
                    entryItems.Add(entry.Name2.ToString() + ":" + entry.Label.ToString(), item);
                }
                item.DataSource = da;
                return item;
            }
            return null;
        }

        #endregion


        #region BatchFilter

        /// <summary>
        /// The flag is not read. The call only empties the pinned-item cache, so later fetches
        /// create fresh items.
        /// </summary>
        public void SetAutoSave(bool enabled)
        {
            entryItems.Clear();
        }

        #endregion


        /// <summary>
        /// These four predicates each keep a record that is not deleted, the same test the fetch
        /// lambdas apply.
        /// </summary>
        private static bool IsLiveEntry(FileRecord28 d)
        {
            return !d.IsDeleted; 
        }

        private static bool IsLiveSecondaryEntry(ForeignRecord d)
        {
            return !d.IsDeleted;
        }

        private static bool IsLiveEntryCopy(FileRecord28 d)
        {
            return !d.IsDeleted;
        }

        private static bool IsLiveSecondaryEntryCopy(ForeignRecord d)
        {
            return !d.IsDeleted; 
        }
    }
}
