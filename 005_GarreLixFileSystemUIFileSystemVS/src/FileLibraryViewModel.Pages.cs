/*
 * Pages file records for a view model and moves a visible window over those pages.
 * FileSystemSyncView.IsInitialized picks the data source: FileSource (ColumnDescriptor rows) when
 * it is set, ApplicationSource (AuditRecord rows) when it is not. Each page holds up to
 * CurrentPageIndex records. Each page is fetched by passing the previous page's last record, kept
 * in viewState, back to Query, and all loaded pages sit in groups. Scroll and ScrollSynchronized
 * copy a range of groups into pathGroups. Reset keeps items in addQueue, and the first page they
 * reach takes them back. Pinned records share one wrapper each through the static itemIndex. Steps
 * that must touch UI-owned collections are sent to the Dispatcher thread.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Controls;
using System.Windows.Documents;

using System.Windows;
using System.Windows.Input;

using System.Data.Linq;
using System.Runtime.CompilerServices;

using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;

using GarreLix.FileSystem.Data.FileSystemVShellDB;

using Expression = System.Linq.Expressions.Expression;


namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using AuditRecord = GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11;
    #region collections

    public partial class FileLibraryViewModel : DependencyObject, IPagedDocument
    {
        /// <summary>
        /// Base for the two record sources. Bind, find and load code reach a record through
        /// FindEntry by name and label.
        /// </summary>
        public abstract class EntryProviderBase :
            IQueryCopy
        {
            public abstract GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11 FindEntry(string name, string label);

            public override string Kind
            {
                get { return "_105382452"; }
            }

            public override string Label
            {
                get { return "_105382452"; }
            }
        }

        /// <summary>
        /// Source that adds no filter of its own: CreateFilter returns null, and rendering a node
        /// is handed on to the node's own source.
        /// </summary>
        public class FolderFieldSource:
            IQueryCopy
        {
            public override string Kind
            {
                get { return "_105382452"; }
            }

            public override string Label
            {
                get { return "_105382452"; }
            }

            public override FilterExpression CreateFilter()
            {
                return null;
            }

            /// <summary>
            /// Holds the node array passed in. Clone shares this same array reference and does not
            /// copy it.
            /// </summary>
            private FileNode[] terms = null;
            public FolderFieldSource(FileNode[] nodes) { terms = nodes; }

            public override IQueryCopy Clone()
            {
                return new FolderFieldSource(terms) { ParameterExpr = ParameterExpr };
            }


            /// <summary>
            /// A bare name renders to an empty term, and the term counts as complete and
            /// successful. termIndex still advances, so later terms are numbered as if this one
            /// took a slot.
            /// </summary>
            public override string RenderTerm(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, string Name, ref int termIndex, ref bool isFirst, out bool isComplete, out bool success)
            {
                success = true;

                isComplete = true;

                ++termIndex;
                return "";
            }

            /// <summary>
            /// termIndex is raised here once and then again by whatever the delegate does. Both the
            /// text and the isComplete/success results come from node._909329986.__1131323166,
            /// called with node._909329986 as its node.
            /// </summary>
            public override string RenderTerm(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, FileNode node, ref int termIndex, ref bool isFirst, out bool isComplete, out bool success)
            {

                ++termIndex;

                return node._909329986.__1131323166.RenderTerm(item, node._909329986, ref termIndex, ref isFirst, out isComplete, out success);
            }

            /// <summary>
            /// Same hand-off as the overload above, with the Prefix flag passed through unchanged.
            /// </summary>
            public override string RenderTerm(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, FileNode node, bool Prefix, ref int termIndex, ref bool isFirst, out bool isComplete, out bool success)
            {
                ++termIndex;

                return node._909329986.__1131323166.RenderTerm(item, node._909329986, Prefix, ref termIndex, ref isFirst, out isComplete, out success);
            }
        }

        public abstract partial class CachedQuery<ItemType> :
            EntryProviderBase
            where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11
        {
            /// <summary>
            /// Rows the query draws from. CanModify is true only while this is an
            /// IQueryable&lt;ItemType&gt; or a List&lt;ItemType&gt;. A plain enumerable, or null,
            /// reads as not modifiable.
            /// </summary>
            public IEnumerable<ItemType> Source = null;
            public abstract IEnumerable<ItemType> Query(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11 key, out bool success);

            protected ParameterExpression parameter = null;

            protected FilterExpression ActiveKey = null;

            protected FilterExpression LastKey = null;

            /// <summary>
            /// The last lambda built, kept with its compiled form FilterDelegate.
            /// </summary>
            protected Expression<System.Func<ItemType, bool>> FilterExpression = null;
            protected System.Func<ItemType, bool> FilterDelegate = null;

            public string FilterPath = "";

            public CachedQuery() { }

            public bool CanModify
            {
                get { return (Source is IQueryable<ItemType>) || (Source is List<ItemType>); }
            }

            public override FilterExpression CreateFilter()
            {
                return new ApplicationCriteria();
            }

            /// <summary>
            /// Builds the filter for one key, or reuses a cached one. A null key leaves both
            /// outputs null with success true, which means no filtering. NameCache entries are
            /// three-slot lists: [0] the lambda, [1] its compiled delegate, [2] the
            /// ParameterExpression it was built over. A cached entry is reused only when its
            /// parameter is the same instance as d, because the compiled lambda is bound to that
            /// parameter. Otherwise the entry is rebuilt and overwritten in place.
            /// </summary>
            protected virtual void BuildPredicate(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11 key, string[] Keys, ParameterExpression d, out Expression<System.Func<ItemType, bool>> expression, out System.Func<ItemType, bool> predicate, out bool success)
            {
                success = true;
                expression = null; predicate = null;

                if (key != null)
                {
                    // A failed path lookup returns at once with success false and no expression.
                    string path = __1691419486(key, Keys, out success);

                    if (!success) return;

                    // Example: Name2 "A", Label "B" and path "x.y" give the key "A_B_(x.y)", so
                    // each key/path pair caches separately.
                    string cacheKey = key.Name2
                        + "_" + key.Label
                        + "_(" + path + ")";

                    ArrayList entry = null;

                    if (!NameCache.TryGetValue(cacheKey, out entry)
                        || (entry[2] as ParameterExpression) != d)
                    {
                        FilterExpression filter = CreateFilter();
                        FilterExpression lambdaExpression = __1214604026(filter, path);

                        // The expression is built only when __1214604026 hands back the very
                        // filter instance it was given. Any other result leaves expression and
                        // predicate null while success stays true.
                        if (lambdaExpression != null && filter == lambdaExpression)
                        {
                            // The key record goes into the expression tree as a constant, so the
                            // compiled predicate compares rows against this exact record.
                            ConstantExpression constant = Expression.Constant(key);

                            string text; Expression body = lambdaExpression.ToExpression(d,
                                constant, false, out text);

                            expression = Expression.Lambda<System.Func<ItemType, bool>>(body, new ParameterExpression[] { d });

                            // Compiled once and stored, so later calls with the same key, path and
                            // parameter skip compilation.
                            predicate = expression.Compile();

                            if (entry == null)
                            {
                                entry = new ArrayList(); entry.Add(expression); entry.Add(predicate); entry.Add(d);
                                NameCache.Add(cacheKey, entry);
                            }
                            else
                            {
                                entry[0] = expression; entry[1] = predicate; entry[2] = d;
                            }
                        }
                    }
                    else
                    {
                        expression = entry[0] as Expression<System.Func<ItemType, bool>>; predicate = entry[1] as System.Func<ItemType, bool>;
                    }
                }
            }
        }

        public static readonly DependencyProperty SourceNameProperty = DependencyProperty.Register("SourceName", typeof(string), typeof(FileLibraryViewModel), new UIPropertyMetadata(null));

        public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(FileLibraryViewModel), new UIPropertyMetadata(null));

        public static readonly DependencyProperty Title8Property = DependencyProperty.Register("Title8", typeof(string), typeof(FileLibraryViewModel), new UIPropertyMetadata(null));

        /// <summary>
        /// The change callback writes the new value into the instance's PageCount. LoadPages and
        /// PrefetchPages compare groups.Count against it to tell when every page is loaded.
        /// </summary>
        public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(FileLibraryViewModel),
            new UIPropertyMetadata(0, (o, e) => { (o as FileLibraryViewModel).PageCount = (int)e.NewValue; }));

        /// <summary>
        /// Defaults to true. Each new page reads it to pick ascending (true) or descending (false)
        /// as the default direction for its ItemCount2 sort column.
        /// </summary>
        public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register("IsBusy", typeof(bool), typeof(FileLibraryViewModel), new UIPropertyMetadata(true));

        static FilterExpression defaultFilter = null;

        public static readonly RoutedCommand Command1 = new RoutedCommand("Command1", typeof(FileLibraryViewModel));

        public static readonly RoutedCommand Command2 = new RoutedCommand("Command2", typeof(FileLibraryViewModel));

        public static readonly RoutedCommand Command3 = new RoutedCommand("Command3", typeof(FileLibraryViewModel));

        public static readonly RoutedCommand Command4 = new System.Windows.Input.RoutedCommand("Command4", typeof(FileLibraryViewModel));

        public static readonly RoutedCommand Command5 = new RoutedCommand("Command5", typeof(FileLibraryViewModel));

        /// <summary>
        /// Static, so every view model shares it. It maps "Name2:Label" to one wrapper per record,
        /// so a reload reuses the wrapper and only swaps its record. SetAutoSave empties it.
        /// </summary>
        static Dictionary<string, EntryWrapper> itemIndex = new Dictionary<string, EntryWrapper>();

        /// <summary>
        /// Rebuilds the page count for a new filter. It resets all pages, applies the filter to the
        /// active source and counts matching items. The currentPage field briefly holds that item
        /// count. With CurrentPageIndex as the page size, 25 items at size 10 give 25/10 = 2 pages
        /// plus 1 for the remainder, so 3.
        /// </summary>
        public void Refresh(FilterExpression filter)
        {
            Reset();

            if (!FileSystemSyncView.IsInitialized)
            {
                ApplicationSource.ApplyKey(filter);
                currentPage = ApplicationSource.CountItems();
            }
            else
            {
                FileSource.ApplyKey(filter);
                currentPage = FileSource.CountItems();
            }

            int itemCount = currentPage;

            // With no filter and no items, a single empty placeholder page is added and the count
            // is treated as 1, so the view still shows one page.
            if (filter == null && currentPage == 0)
            {
                SortableItemCollection emptyPage = new SortableItemCollection();

                emptyPage.PageCount = 0; groups.Add(emptyPage);

                emptyPage.Items = new ObservableCollection<EntryWrapper>();
                emptyPage.PrimaryResults = new ObservableCollection<EntryWrapper>();
                itemCount = 1;
            }

            fitsOnePage = CurrentPageIndex >= itemCount;
            SetValue(PageCountProperty, (itemCount / CurrentPageIndex) + (itemCount % CurrentPageIndex > 0 ? 1 : 0));
        }

        /// <summary>
        /// Pushes the current Filter to the active source without clearing pages or recounting.
        /// </summary>
        public void ApplyFilter()
        {
            if (!FileSystemSyncView.IsInitialized)
                ApplicationSource.ApplyKey(Filter);
            else
                FileSource.ApplyKey(Filter);
        }

        /// <summary>
        /// Drops all loaded pages and the visible window so loading starts again from the first
        /// page.
        /// </summary>
        public void Reset()
        {
            SortableItemCollection.Reset();

            // For the application source, every item that is not lazy-load is gathered into
            // addQueue, with no duplicates, so it survives the reset. Items not gathered lose
            // their record reference.
            if (!FileSystemSyncView.IsInitialized)
            {
                if (addQueue == null) addQueue = new ObservableCollection<EntryWrapper>();
                else addQueue.Clear();

                foreach (SortableItemCollection itemGroup in groups)
                {
                    EntryWrapper[] unpinned = itemGroup.Items.Where(d => !d.IsLazyLoad).ToArray();
                    foreach (EntryWrapper item in unpinned)
                    {
                        if (!addQueue.Contains(item)) addQueue.Add(item);
                    }

                    foreach (EntryWrapper item in itemGroup.Items)
                    {
                        if (!addQueue.Contains(item)) item._960416491 = null;
                    }

                }
            }

            groups.Clear();

            hasPageLimit = false;
            if (pathGroups != null) pathGroups.Clear();

            // The setter does nothing more for null, so addQueue is kept for the next page that is
            // set or loaded as page 0.
            CurrentPage = null;
        }

        public IPageSource GetPage(int index)
        {
            return Groups[index];
        }

        /// <summary>
        /// Setting a non-null page merges every queued item into it once and then drops the queue,
        /// so the items go to only one page. The page's sort column is set to ItemCount2.
        /// </summary>
        public SortableItemCollection CurrentPage
        {
            get
            {
                return currentPage2;
            }
            set
            {
                currentPage2 = value;

                if (value != null)
                {
                    if (addQueue != null)
                    {
                        foreach (EntryWrapper item in addQueue)
                        {
                            if (!value.Items.Contains(item)) value.Items.Add(item);
                        }

                        addQueue = null;
                    }

                    value.SortColumn = ItemCount2;
                }
            }
        }

        /// <summary>
        /// Same page object as CurrentPage.
        /// </summary>
        public IPageSource LastPage
        {
            get
            {
                return currentPage2;
            }
        }

        /// <summary>
        /// Passes the item's record to FileSource whichever mode is active. The cast gives null
        /// when the record is not a ColumnDescriptor.
        /// </summary>
        public void AddForeignItem(EntryWrapper item)
        {
            FileSource.AddToEntitySet(item._960416491 as GarreLix.FileSystem.Data.FileSystemVShellDB.ColumnDescriptor);
        }

        public void RemoveForeignItem(EntryWrapper item)
        {
            FileSource.RemoveFromEntitySet(item._960416491 as GarreLix.FileSystem.Data.FileSystemVShellDB.ColumnDescriptor);
        }

        /// <summary>
        /// Loads pages until LoadPages reports no more or a query fails, then flattens every page's
        /// items in page order. Returns an empty array when neither source field is set, and null
        /// when a query fails.
        /// </summary>
        public IDocumentEntity[] GetDocuments()
        {
            if (this.fileSource == null
                && this.appSourceRows == null)
                return new IDocumentEntity[0];

            List<EntryWrapper> documents = new List<EntryWrapper>();

            bool success = true;

            // LoadPages returns true while more pages may follow, so its negation becomes the stop
            // flag hasPageLimit.
            while (!hasPageLimit && success)
                hasPageLimit = !LoadPages(out success);

            if (success)
            {
                foreach (SortableItemCollection cpPage in groups)
                    documents.AddRange(
                        cpPage.Items
                               );

                return documents.ToArray();
            }
            else
                return null;
        }

        /// <summary>
        /// Yields lazily over the live groups, so pages added during enumeration can change what it
        /// yields.
        /// </summary>
        public IEnumerable<EntryWrapper> AllItems
        {
            get
            {
                foreach (SortableItemCollection itemGroup in groups)
                    foreach (EntryWrapper item in itemGroup.Items)
                        yield return item;
            }
        }

        /// <summary>
        /// Like GetDocuments, but it uses PrefetchPages and returns the page objects. Those pages
        /// may still have no items until AddPage(IPageSource) fills them.
        /// </summary>
        public IPageSource[] GetAllPages()
        {
            if (this.fileSource == null
                && this.appSourceRows == null)
                return new IPageSource[0];

            List<SortableItemCollection> pages = new List<SortableItemCollection>();

            bool success = true;

            while (!hasPageLimit && success)
                hasPageLimit = !PrefetchPages(out success);

            if (success)
            {
                foreach (SortableItemCollection cpPage in groups)
                    pages.Add(
                        cpPage);

                return pages.ToArray();
            }
            else
                return null;
        }

        /// <summary>
        /// Moves the window forward by MinPageItems through the thread-safe scroll, then returns
        /// AllPages. Returns null if that scroll failed.
        /// </summary>
        public IPageSource[] GetSelectedPages()
        {
            if (this.fileSource == null
                && this.appSourceRows == null)
                return new IPageSource[0];

            bool success;

            ScrollSynchronized(MinPageItems, out success);

            if (success)
            {
                List<SortableItemCollection> pages = new List<SortableItemCollection>();

                foreach (SortableItemCollection cpPage in AllPages)
                    pages.Add(
                        cpPage);

                return pages.ToArray();
            }
            else
                return null;
        }

        /// <summary>
        /// Moves the visible window pathGroups by count pages and returns how many pages it
        /// actually moved, positive or negative. Zero does nothing.
        /// </summary>
        public int Scroll(int count, out bool success)
        {
            success = true;

            if (count == 0) return 0;

            else if (count > 0)
            {
                // start is the page after the last visible one, or 0 when nothing is visible yet.
                int start = GetNextIndex();

                // Example: pages 0 to 2 visible and count 3 give start 3, so pages load until
                // groups holds at least 6 or the source runs out.
                while (
                    start + (count) > groups.Count
                    && !hasPageLimit
                    && success
                    )
                    hasPageLimit = !LoadPages(out success);

                if (!success) return 0;

                // Near the end the move is cut short. With 5 pages and start 3, count becomes 2.
                if (start + (count) > groups.Count) count = groups.Count - start;

                // New pages are appended, then the oldest are dropped from the front until count
                // remain. The count > 0 guard stops a move cut to zero from emptying the window.
                for (int i = start; i < start + (count); i++)
                    pathGroups.Add(groups[i]);

                while (count > 0 && pathGroups.Count > count)
                    pathGroups.RemoveAt(0);

                // With no pages at all, an empty placeholder page 0 is added and shown, so the
                // window is never left empty.
                if (groups.Count == 0)
                {
                    SortableItemCollection emptyPage = new SortableItemCollection();
                    emptyPage.PageCount = 0; groups.Add(emptyPage);

                    emptyPage.Items = new ObservableCollection<EntryWrapper>();
                    emptyPage.PrimaryResults = new ObservableCollection<EntryWrapper>();

                    pathGroups.Add(emptyPage);
                }

                return count;
            }
            else
            {
                // Moving back reads the first visible page's PageCount, which is its index in
                // groups, so the window must hold a page. The move cannot pass page 0.
                int back = -count;

                int first = pathGroups[0].PageCount;

                if (back > first) back = first;

                // Each earlier page is inserted at the front, going downward, so the result stays
                // in ascending order. With first visible page 5 and count -2, groups[4] then
                // groups[3] go in, giving 3, 4, 5 and the rest.
                for (int i = first - 1; i >= first - back; i--)
                    pathGroups.Insert(0, groups[i]);

                // Pages past minPageItems are trimmed from the end, so moving back never grows the
                // window beyond that size.
                while (pathGroups.Count > minPageItems)
                    pathGroups.RemoveAt(minPageItems);

                return -back;
            }
        }

        /// <summary>
        /// Same movement as Scroll, but it loads with PrefetchPages and runs under a lock on this
        /// instance, so concurrent scrolls cannot change groups and pathGroups at the same time.
        /// </summary>
        public int ScrollSynchronized(int count, out bool success)
        {
            success = true;

            if (count == 0) return 0;
            // Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
            if (!this.Dispatcher.CheckAccess())
            {
                bool done = true;
                // Invoke blocks until the dispatcher runs the nested call. The lambda fills the
                // captured done, which is then copied to success.
                int moved = (int)this.Dispatcher.Invoke(new System.Func<int>(() => ScrollSynchronized(count, out done)));
                success = done;
                return moved;
            }

            lock (this)
            {
                if (count > 0)
                {
                    int start = GetNextIndex();

                    while (
                        start + (count) > groups.Count
                        && !hasPageLimit
                        && success
                        )
                        hasPageLimit = !PrefetchPages(out success);

                    if (!success) return 0;

                    if (start + (count) > groups.Count) count = groups.Count - start;

                    // Adds and trims the window in the same way as Scroll.
                    AppendWindow(start, count);

                    return count;
                }
                else
                {
                    int back = -count;

                    int first = pathGroups[0].PageCount;

                    if (back > first) back = first;

                    for (int i = first - 1; i >= first - back; i--)
                        pathGroups.Insert(0, groups[i]);

                    while (pathGroups.Count > minPageItems)
                        pathGroups.RemoveAt(minPageItems);

                    return -back;
                }
            }
        }

        /// <summary>
        /// Returns the index after the last visible page, or 0 when the window is empty. Creates
        /// pathGroups on first use. Calls from other threads are run on the dispatcher and their
        /// result is returned.
        /// </summary>
        private int GetNextIndex()
        {
            if (!this.Dispatcher.CheckAccess())
            {
                object returnObject = this.Dispatcher.Invoke(new CountProvider(GetNextIndex));
                return (int)returnObject;
            }
            else
            {
                int nextIndex = 0;

                if (pathGroups == null) pathGroups = new ObservableCollection<SortableItemCollection>();
                else if (pathGroups.Count > 0) nextIndex = pathGroups[pathGroups.Count - 1].PageCount + 1;

                return nextIndex;
            }
        }

        /// <summary>
        /// Called off the dispatcher, it runs itself there with the same arguments and waits.
        /// </summary>
        private void AppendWindow(int start, int count)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new IndexAction(AppendWindow), new object[] { start, count });
            }
            else
            {
                for (int i = start; i < start + (count); i++)
                    pathGroups.Add(groups[i]);

                while (count > 0 && pathGroups.Count > count)
                    pathGroups.RemoveAt(0);

                if (groups.Count == 0)
                {
                    SortableItemCollection emptyPage = new SortableItemCollection();
                    emptyPage.PageCount = 0; groups.Add(emptyPage);

                    emptyPage.Items = new ObservableCollection<EntryWrapper>();
                    emptyPage.PrimaryResults = new ObservableCollection<EntryWrapper>();

                    pathGroups.Add(emptyPage);
                }
            }
        }

        /// <summary>
        /// Loads up to maxPageItems further pages, each filled with wrapped items. Returns true
        /// only when it built all of them and groups is still below maxPages, which means more may
        /// follow. A failed query returns true with success false, so callers stop on success
        /// rather than on the result.
        /// </summary>
        private bool LoadPages(out bool success)
        {
            success = true;

            GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11 lastKey = null;

            if ((FileSystemSyncView.IsInitialized && FileSource == null)
                || (!FileSystemSyncView.IsInitialized && ApplicationSource == null))
                return false;

            // Every page counted by PageCount is already loaded.
            if (groups.Count == PageCount) return false;

            // Paging resumes after the last record of the last loaded page, stored in its
            // viewState.
            if (groups != null && groups.Count > 0)
                lastKey = groups[groups.Count - 1].viewState;

            int p;
            for (p = 0; p < maxPageItems; p++)
            {
                List<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11> records = new List<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11>();

                if (!FileSystemSyncView.IsInitialized)
                {
                    IEnumerable<AuditRecord> rows = ApplicationSource.Query(

                             lastKey, out success

                             );

                    if (!success)
                    {
                        return true;
                    }

                    // Rows flagged _52993035 are skipped before the page-size cap, so hidden rows
                    // do not use up a page's slots.
                    rows = rows.Where(d => !d._52993035)
                                             .Take(CurrentPageIndex);


                    foreach (AuditRecord t in rows)
                        records.Add(t);
                }
                else
                {
                    IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.ColumnDescriptor> rows = FileSource.Query(

                             lastKey, out success

                             );

                    if (!success)
                    {
                        return true;
                    }

                    rows = rows.Where(d => !d._52993035)
                                             .Take(CurrentPageIndex);

                    // If reading ColumnDescriptor rows throws, a warning is shown and the rows
                    // read so far still make a page.
                    try
                    {
                        foreach (GarreLix.FileSystem.Data.FileSystemVShellDB.ColumnDescriptor t in rows)
                            records.Add(t);
                    }
                    catch
                    {
                        MessageBox.Show(StringResources.ForeignObjNullWarning);
                    }
                }

                // An empty query result ends loading and marks the end of the data.
                if (records.Count == 0) return false;

                SortableItemCollection page = new SortableItemCollection();
                page.IsLoaded = true;

                // A page's PageCount is its index in groups. Scroll relies on this to map visible
                // pages back to their positions.
                page.PageCount = groups.Count;

                lastKey = records[records.Count - 1];

                page.SortColumn = ItemCount2;
                page.defaultDirections[ItemCount2] = (IsBusy ? SortableItemCollection.SortDirection.Ascending : SortableItemCollection.SortDirection.Descending);
                page.ItemAdded = Sort;
                page.Filter = this;

                // FocusedItem and HoveredItem wrap the last and first records read, including any
                // that are then left off the page.
                page.FocusedItem = new EntryWrapper(lastKey);
                page.HoveredItem = new EntryWrapper(records[0]);

                page.Items = new ObservableCollection<EntryWrapper>();


                foreach (GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11 cb in records)
                {
                    EntryWrapper entry;

                    // A pinned record reuses its shared wrapper from itemIndex when one exists and
                    // updates its record. Other records always get a new wrapper.
                    if (cb.IsPinned)
                    {
                        if (itemIndex.TryGetValue(
                            cb.Name2.ToString() + ":" + cb.Label.ToString(), out entry
                            )) entry._960416491 = cb;
                        else
                        {
                            entry = new EntryWrapper(cb);

                            itemIndex.Add(cb.Name2.ToString() + ":" + cb.Label.ToString(), entry);
                        }
                    }
                    else entry = new EntryWrapper(cb);

                    entry.page = page;
                    if (!FileSystemSyncView.IsInitialized) entry.__175856770 = ApplicationSource; else entry.__175856770 = FileSource;

                    if (!entry._52993035)
                        page.Items.Add(entry);
                }

                // Only page 0 takes addQueue: it becomes the page's secondary results, and each
                // queued item that is not hidden and not yet present is appended.
                if (page.PageCount == 0 && addQueue != null)
                {
                    page.SecondaryResults = addQueue;

                    foreach (EntryWrapper c3 in addQueue)
                        if (!c3._52993035 && !page.Items.Contains(c3)) page.Items.Add(c3);
                }

                groups.Add(page);

                // Saved so the next call continues after this page's last record.
                page.viewState = lastKey;

                // A page shorter than minPageItems2 is taken as the last one.
                if (records.Count < minPageItems2)
                    return false;
            }

            return p == maxPageItems
                && groups.Count < maxPages;
        }

        /// <summary>
        /// Fills a page that PrefetchPages registered empty by reading the query it stored.
        /// IsLoaded is set before anything else, so later calls return at once even when no stored
        /// query was found. Records are wrapped as in LoadPages, and the first and last kept items
        /// become the hovered and focused items.
        /// </summary>
        public void AddPage(IPageSource page)
        {
            if (page.IsLoaded) return;

            SortableItemCollection collection = page as SortableItemCollection;

            collection.IsLoaded = true;

            List<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11> records = new List<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11>();

            if (!FileSystemSyncView.IsInitialized)
            {
                if (collection.filterDescriptors == null) return;

                foreach (AuditRecord row in collection.filterDescriptors)
                    records.Add(row);
            }
            else
            {
                if (collection.columnDescriptors == null) return;

                try
                {
                    foreach (GarreLix.FileSystem.Data.FileSystemVShellDB.ColumnDescriptor row in collection.columnDescriptors)
                        records.Add(row);
                }
                catch
                {
                    MessageBox.Show(StringResources.ForeignObjNullWarning);
                }
            }

            EntryWrapper c3;

            foreach (GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11 cb in records)
            {
                if (cb.IsPinned)
                {
                    if (itemIndex.TryGetValue(
                        cb.Name2.ToString() + ":" + cb.Label.ToString(), out c3
                        )) c3._960416491 = cb;
                    else
                    {
                        c3 = new EntryWrapper(cb);

                        itemIndex.Add(cb.Name2.ToString() + ":" + cb.Label.ToString(), c3);
                    }
                }
                else c3 = new EntryWrapper(cb);

                c3.page = collection;
                if (!FileSystemSyncView.IsInitialized) c3.__175856770 = ApplicationSource; else c3.__175856770 = FileSource;

                if (!c3._52993035)
                    collection.Items.Add(c3);
            }

            if (collection.Items.Count > 0)
            {
                collection.HoveredItem = collection.Items[0];
                collection.FocusedItem = collection.Items[collection.Items.Count - 1];
            }

            if (collection.PageCount == 0 && addQueue != null)
            {
                collection.SecondaryResults = addQueue;

                foreach (EntryWrapper queued in addQueue)
                    if (!queued._52993035 && !collection.Items.Contains(queued)) collection.Items.Add(queued);
            }
        }

        /// <summary>
        /// Like LoadPages, but each page gets only its deferred query and a count, and its items
        /// are left for AddPage(IPageSource). The stored sequence is enumerated here to find the
        /// count and lastKey, and enumerated again when the page is filled.
        /// </summary>
        private bool PrefetchPages(out bool success)
        {
            success = true;

            GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11 lastKey = null;

            if ((FileSystemSyncView.IsInitialized && FileSource == null)
                || (!FileSystemSyncView.IsInitialized && ApplicationSource == null))
                return false;

            if (groups.Count == PageCount) return false;

            if (groups != null && groups.Count > 0)
                lastKey = groups[groups.Count - 1].viewState;

            int p;
            for (p = 0; p < maxPageItems; p++)
            {
                int itemCount = 0;
                SortableItemCollection page = CreatePage();

                if (!FileSystemSyncView.IsInitialized)
                {
                    IEnumerable<AuditRecord> c3 = ApplicationSource.Query(
                                           lastKey, out success
                                           );

                    if (!success)
                        return true;

                    c3 = c3.Where(d => !d._52993035)
                           .Take(CurrentPageIndex);

                    // FirstOrDefault runs the query once to check whether any row remains. With
                    // none left, loading ends.
                    if (c3.FirstOrDefault() == null) return false;

                    page.filterDescriptors = c3;

                    foreach (AuditRecord cb in c3)
                    {
                        lastKey = cb;

                        ++itemCount;
                    }
                }
                else
                {
                    IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.ColumnDescriptor> c3 = FileSource.Query(
                                             lastKey, out success
                                             );

                    if (!success)
                        return true;

                    c3 = c3.Where(d => !d._52993035)
                           .Take(CurrentPageIndex);

                    if (c3.FirstOrDefault() == null) return false;

                    page.columnDescriptors = c3;

                    foreach (GarreLix.FileSystem.Data.FileSystemVShellDB.ColumnDescriptor cb in c3)
                    {
                        lastKey = cb;

                        ++itemCount;
                    }
                }

                // page is typed SortableItemCollection, so this binds to the private overload.
                // That overload only registers the empty page and does not load its items.
                AddPage(page);

                page.viewState = lastKey;

                // A page shorter than minPageItems2 ends loading, as in LoadPages.
                if (itemCount < minPageItems2) return false;
            }

            return p == maxPageItems
                && groups.Count < maxPages;
        }

        /// <summary>
        /// Always creates the page on the dispatcher thread, even when PrefetchPages runs on a
        /// worker.
        /// </summary>
        private SortableItemCollection CreatePage()
        {
            if (!this.Dispatcher.CheckAccess())
            {
                object returnObject = this.Dispatcher.Invoke(new ItemGroupsProvider(CreatePage));
                return (SortableItemCollection)returnObject;
            }
            else
            {
                return new SortableItemCollection();
            }
        }

        /// <summary>
        /// Runs on the dispatcher. It gives the page its index, the ItemCount2 sort settings, the
        /// Sort callback and an empty item list, then appends it to groups.
        /// </summary>
        private void AddPage(SortableItemCollection page)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new NodeAction(AddPage), new object[] { page });
            }
            else
            {
                page.PageCount = groups.Count;

                page.SortColumn = ItemCount2;
                page.defaultDirections[ItemCount2] = (IsBusy ? SortableItemCollection.SortDirection.Ascending : SortableItemCollection.SortDirection.Descending);
                page.ItemAdded = Sort;
                page.Filter = this;

                page.Items = new ObservableCollection<EntryWrapper>();

                groups.Add(page);
            }
        }

        /// <summary>
        /// Links the item to the active source. The record is replaced only when FindEntry finds
        /// one, but the source link is set either way.
        /// </summary>
        public void BindItem(EntryWrapper item, string name, string label)
        {
            EntryProviderBase provider = null;

            if (!FileSystemSyncView.IsInitialized) provider = ApplicationSource; else provider = FileSource;

            if (provider != null)
            {
                GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11 record = provider.FindEntry(name, label);

                if (record != null) item._960416491 = record;

                item.__175856770 = provider;
            }
        }

        /// <summary>
        /// Returns the shared wrapper for a record from the active source, registering it in
        /// itemIndex whether or not it is pinned. Returns null when there is no source or no
        /// matching record.
        /// </summary>
        public EntryWrapper FindItem(string name, string label)
        {
            EntryProviderBase provider = null;

            if (!FileSystemSyncView.IsInitialized) provider = ApplicationSource; else provider = FileSource;

            if (provider == null) return null;

            GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11 record = provider.FindEntry(name, label);

            if (record != null)
            {
                EntryWrapper entry;

                if (itemIndex.TryGetValue(record.Name2.ToString() + ":" + record.Label.ToString(), out entry)) entry._960416491 = record;
                else
                {
                    entry = new EntryWrapper(record);

                    itemIndex.Add(record.Name2.ToString() + ":" + record.Label.ToString(), entry);
                }

                entry.__175856770 = provider;

                return entry;
            }
            else
                return null;
        }

        /// <summary>
        /// Installs a new view model as the task sink. Without commitChanges it clears _1661449052.
        /// With commitChanges it commits each loaded item, clears its Filters and sets _1826042461
        /// to false.
        /// </summary>
        public void SetAutoSave(bool commitChanges)
        {
            FileSystemSyncView.TaskSink = new FileLibraryViewModel();

            if (!commitChanges)
                FileSystemVShellDataContext.__399426139._1661449052 = null;
            else
            {
                foreach (EntryWrapper item in AllItems)
                {
                    item.Commit();

                    item.Filters = null;
                }

                FileSystemVShellDataContext.__399426139._1826042461 = false;
            }

            // Clearing the shared index in both cases makes later loads create new wrappers
            // instead of reusing committed ones.
            itemIndex.Clear();
        }
    }

    #endregion
}
