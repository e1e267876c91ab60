/*
 * Pages the results of a filtered query for a WPF view, working against one of two sources chosen
 * by FileSystemSyncView.IsInitialized: PrimaryStore, which yields DirectoryRecord items, when it
 * is false, and PrimaryDataSource, which yields ApplicationRecord2 items, when it is true.
 * ApplyQuery clears all pages, hands the filter to that source, counts rows and sets PageCount.
 * Pages are then fetched in batches into rootItems, either with their entries built at once
 * (LoadPrimaryPages) or with only the record sequence stored and entries built later by
 * AddPage(IPageSource) (LoadSecondaryPages). secondaryItems is a sliding window over rootItems
 * that ScrollPages and ScrollPagesSynchronized move forward or back, and each page's PageCount is
 * its index in rootItems, which the scroll code depends on. Pinned records share one ListEntry2
 * per "Name2:Label" key through a static dictionary, and list edits made off the UI thread are
 * marshalled to the Dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Linq.Expressions;
using System.Collections;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListQueryHost : DependencyObject, IPagedDocument
    {
        #region depdency members
        public static readonly DependencyProperty FilterProperty =
            DependencyProperty.Register("Filter", typeof(string), typeof(FileListQueryHost), new UIPropertyMetadata(null));
        public static readonly DependencyProperty NameProperty =
            DependencyProperty.Register("Name", typeof(string), typeof(FileListQueryHost), new UIPropertyMetadata(null));
        public static readonly DependencyProperty GroupKeyProperty =
            DependencyProperty.Register("GroupKey", typeof(string), typeof(FileListQueryHost), new UIPropertyMetadata(null));
        /// <summary>
        /// Defaults to 0; the change callback copies each new value into the owner's PageCount CLR
        /// property, which LoadPrimaryPages and LoadSecondaryPages compare with rootItems.Count to
        /// stop loading.
        /// </summary>
        public static readonly DependencyProperty PageCountProperty =
            DependencyProperty.Register("PageCount", typeof(int), typeof(FileListQueryHost), new UIPropertyMetadata(0,
                (owner, args) => (owner as FileListQueryHost).PageCount = (int)args.NewValue));
        /// <summary>
        /// Defaults to true; the page loaders read it to choose the first sort direction of a new
        /// page: DefaultAscending when true, Descending when false.
        /// </summary>
        public static readonly DependencyProperty IsLoadingProperty =
            DependencyProperty.Register("IsLoading", typeof(bool), typeof(FileListQueryHost), new UIPropertyMetadata(true));
        #endregion

        #region commands
        /// <summary>
        /// These routed commands carry only a name and this owner type; no handlers are attached to
        /// them here.
        /// </summary>
        public static readonly RoutedCommand NextPageCommand = new RoutedCommand("NextPageCommand", typeof(FileListQueryHost));
        public static readonly RoutedCommand PreviousPageCommand = new RoutedCommand("PreviousPageCommand", typeof(FileListQueryHost));
        public static readonly RoutedCommand GoToPageCommand = new RoutedCommand("GoToPageCommand", typeof(FileListQueryHost));
        public static readonly RoutedCommand RefreshCommand = new RoutedCommand("RefreshCommand", typeof(FileListQueryHost));
        public static readonly RoutedCommand ClearCommand = new RoutedCommand("ClearCommand", typeof(FileListQueryHost));
        #endregion

        /*******************************************************************************************/
        public abstract class PageSourceBase : IQueryCopy
        {
            /// <summary>
            /// LinkItem and FindItem look records up through this by name and label; a null result
            /// means no match, and both callers handle it.
            /// </summary>
            public abstract FileRecord10 FindSourceItem(string name, string label);
            /// <summary>
            /// SourceKind and SourceTag both return the same fixed string.
            /// </summary>
            public override string SourceKind { get { return "__717780871"; } }

            public override string SourceTag
            {
                get { return "__717780871"; }
            }
        }
        /*******************************************************************************************/
        public class RemainingKeysColumn : IQueryCopy
        {
            #region implement interface
            /// <summary>
            /// Returns the same fixed string as SourceTag.
            /// </summary>
            public override string SourceKind
            {
                get { return "__717780871"; }
            }

            public override string SourceTag
            {
                get { return "__717780871"; }
            }
            #endregion
            /// <summary>
            /// Supplies no filter for this column.
            /// </summary>
            public override FilterExpression CreateQuery()
            {
                return null;
            }

            /// <summary>
            /// Kept only so Clone can hand the same node array to the copy.
            /// </summary>
            FileNode[] sources = null;
            public RemainingKeysColumn(FileNode[] nodes)
            {
                sources = nodes;
            }

            #region implementation
            /// <summary>
            /// The copy shares the node array rather than duplicating it, and carries over
            /// ParameterExpr.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new RemainingKeysColumn(sources)
                {
                    ParameterExpr = ParameterExpr
                };
            }
            /// <summary>
            /// Counts this column once and reports it complete and successful while adding no text.
            /// </summary>
            public override string Describe(RecordBase item, string Name, ref int count,
                ref bool isFirst, out bool isComplete, out bool succeeded)
            {
                succeeded = true;
                isComplete = true;
                count++;
                return "";
            }
            /// <summary>
            /// Counts this node, then lets the parent's SortContext describe the item for the
            /// parent node, so node.Parent must be set.
            /// </summary>
            public override string Describe(RecordBase item, FileNode node, ref int count, ref bool isFirst, out bool isComplete, out bool succeeded)
            {
                count++;
                return node.Parent.SortContext.Describe(item, node.Parent, ref count, ref isFirst, out isComplete, out succeeded);
            }
            /// <summary>
            /// Same delegation as the overload above, passing Prefix on to the parent's
            /// SortContext.
            /// </summary>
            public override string Describe(RecordBase item, FileNode node, bool Prefix, ref int count, ref bool isFirst, out bool isComplete, out bool succeeded)
            {
                count++;
                return node.Parent.SortContext.Describe(item, node.Parent, Prefix, ref count, ref isFirst, out isComplete, out succeeded);
            }
            #endregion
        }
        public abstract partial class DataSourceHolder<ItemType> : PageSourceBase
            where ItemType : FileRecord10
        {
            /// <summary>
            /// Static members of a generic class exist once per closed ItemType, so these are
            /// shared by every holder of the same item type.
            /// </summary>
            private static Func<ItemType, ItemType> sharedFilter;
            private static Func<ItemType, ItemType> sharedFilterAlt;

            #region overrides.
            /// <summary>
            /// lastRecord is the continuation point: the loaders pass null for the first page and
            /// afterwards the last record of the previous page. On failure succeeded is false, and
            /// the loaders then stop at once and return true.
            /// </summary>
            public abstract IEnumerable<ItemType> ExecuteQuery(FileRecord10 lastRecord, out bool succeeded);
            #endregion

            public IEnumerable<ItemType> Source = null;
            protected ParameterExpression parameterExpression = null;
            protected FilterExpression Criteria = null;
            protected FilterExpression LastCriteria = null;

            /// <summary>
            /// Holds a predicate in two forms, the expression tree and its compiled delegate;
            /// BuildPredicate produces the same pair.
            /// </summary>
            protected Expression<Func<ItemType, bool>> FilterExpression = null;
            protected Func<ItemType, bool> FilterDelegate = null;

            public string FilterText = "";
            public DataSourceHolder()
            {
            }
            /// <summary>
            /// True only when Source is an IQueryable or a List of ItemType; a null Source or any
            /// other enumerable, such as an array, gives false.
            /// </summary>
            public bool CanModify
            {
                get
                {
                    return Source is IQueryable<ItemType> || Source is List<ItemType>;
                }
            }
            /// <summary>
            /// Each call returns a new instance, and BuildPredicate checks that the parse result is
            /// this very object.
            /// </summary>
            public override FilterExpression CreateQuery()
            {
                return new ProcessExpression();
            }
            /// <summary>
            /// Turns a record's key text into a predicate over ItemType and caches the expression
            /// and compiled delegate in SqlCache. With a null record it leaves both outputs null
            /// and reports success.
            /// </summary>
            protected virtual void BuildPredicate(FileRecord10 record, string[] Keys, ParameterExpression parameter,
                out Expression<Func<ItemType, bool>> predicateExpression, out Func<ItemType, bool> predicate, out bool succeeded)
            {
                succeeded = true;
                predicateExpression = null;
                predicate = null;
                if (record != null)
                {
                    // When no key text can be built, it returns with null outputs and succeeded
                    // false.
                    string keyText = GetKeyText(record, Keys, out succeeded);
                    if (!succeeded) return;
                    // The key joins name, label and key text, e.g. Name2 "a", Label "b" and key
                    // text "x=1" give "a_b_(x=1)".
                    string cacheKey = record.Name2 + "_" + record.Label + "_(" + keyText + ")";

                    // Cache entries hold three items: [0] the expression, [1] the compiled
                    // delegate, [2] the parameter they were built with.
                    System.Collections.ArrayList cached = null;
                    // Rebuilds on a miss or when the cached entry was built for a different
                    // ParameterExpression object, compared by reference, because a lambda body
                    // bound to one parameter can't be reused with another.
                    if (!SqlCache.TryGetValue(cacheKey, out cached) || (cached[2] as ParameterExpression) != parameter)
                    {
                        FilterExpression query = CreateQuery();

                        FilterExpression parsed = ParseCriteria(query, keyText);
                        // The result is used only when ParseCriteria returns the same instance it
                        // was given; a null or different result leaves both outputs null,
                        // succeeded true and nothing cached.
                        if (parsed != null && query == parsed)
                        {
                            // The record is embedded as a constant, so the built predicate is
                            // fixed to this record's values.
                            ConstantExpression constant =
                        System.Linq.Expressions.Expression.Constant(record);
                            string text;
                            System.Linq.Expressions.Expression body = parsed.ToExpression(parameter, constant, false, out text);
                            predicateExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(
                                body, parameter);
                            // Compiling an expression tree is costly, which is why the delegate is
                            // cached next to its expression.
                            predicate = predicateExpression.Compile();
                            // A new entry is added on a miss; an entry built for another parameter
                            // is overwritten in place, so one key holds only the latest pair.
                            if (cached == null)
                            {
                                cached = new System.Collections.ArrayList();
                                cached.Add(predicateExpression);
                                cached.Add(predicate);
                                cached.Add(parameter);
                                SqlCache.Add(cacheKey, cached);
                            }
                            else
                            {
                                cached[0] = predicateExpression;
                                cached[1] = predicate;
                                cached[2] = parameter;
                            }
                        }
                    }
                    else
                    {
                        // On a hit the stored objects are cast back; the "as" casts yield null if
                        // they are not of this ItemType's delegate types.
                        predicateExpression = cached[0] as Expression<Func<ItemType, bool>>;
                        predicate = cached[1] as Func<ItemType, bool>;
                    }
                }
            }
        }
        /// <summary>
        /// Pages are cleared first so pages fetched under the old filter never mix with the new
        /// one; the row count of the active source is then kept in changeCount.
        /// </summary>
        public void ApplyQuery(FilterExpression query)
        {
            ResetPages();
            if (!FileSystemSyncView.IsInitialized)
            {
                PrimaryStore.ApplyCriteria(query);
                changeCount = PrimaryStore.CountRows();
            }
            else
            {
                PrimaryDataSource.ApplyCriteria(query);
                changeCount = PrimaryDataSource.CountRows();
            }

            int total = changeCount;

            // With no filter and no rows, one empty page with empty collections is added and total
            // becomes 1, so the page count below comes out as 1, not 0.
            if (query == null && changeCount == 0)
            {
                SortableItemList14 page = new SortableItemList14();
                page.PageCount = 0;
                rootItems.Add(page);

                page.Items = new ObservableCollection<ListEntry2>();
                page.UncheckedItems = new ObservableCollection<ListEntry2>();


                total = 1;
            }

            hasMorePages = (CurrentPageIndex >= total);
            // Ceiling division with CurrentPageIndex as the page size, the same number the loaders
            // pass to Take: total 45 and page size 20 give 2 + 1 = 3 pages, and total 1 gives 0 +
            // 1 = 1.
            SetValue(PageCountProperty, total / CurrentPageIndex + (total % CurrentPageIndex > 0 ? 1 : 0));
        }
        /// <summary>
        /// Sets the stored Query on the active source again, without clearing pages or recounting
        /// rows.
        /// </summary>
        public void ReapplyQuery()
        {
            if (!FileSystemSyncView.IsInitialized)
                PrimaryStore.ApplyCriteria(Query);
            else
                PrimaryDataSource.ApplyCriteria(Query);
        }

        /// <summary>
        /// Drops all loaded pages and the visible window. When FileSystemSyncView.IsInitialized is
        /// false, it first keeps entries not read from their entity in StagedItems so they survive
        /// the reset.
        /// </summary>
        public void ResetPages()
        {
            SortableItemList14.Reset();
            if (!FileSystemSyncView.IsInitialized)
            {
                // StagedItems is created or emptied only in this mode; in the other mode it keeps
                // whatever it held.
                if (StagedItems == null)
                    StagedItems = new ObservableCollection<ListEntry2>();
                else
                    StagedItems.Clear();

                foreach (SortableItemList14 page in rootItems)
                {
                    // Entries whose ReadFromEntity is false are collected, without duplicates,
                    // into StagedItems; the loaders and the ActivePage setter merge them back into
                    // the first page later.
                    var items = page.Items.Where(item => !item.ReadFromEntity).ToArray();
                    foreach (var item in items)
                    {
                        var entry = item as ListEntry2;
                        if (!StagedItems.Contains(entry))
                            StagedItems.Add(entry);
                    }

                    // Every entry on the page that was not staged has its Entity set to null,
                    // detaching it from its record.
                    foreach (var item in page.Items)
                    {
                        var entry = item;
                        if (!StagedItems.Contains(entry))
                            entry.Entity = null;
                    }
                }
            }
            // IsPaged false makes GetDocuments, GetAllPages and the scroll methods load from the
            // start again, and activePage is cleared so a stale page isn't left active.
            rootItems.Clear();
            IsPaged = false;

            if (secondaryItems != null)
                secondaryItems.Clear();

            activePage = null;
        }
        /// <summary>
        /// index must lie within Pages.
        /// </summary>
        public IPageSource GetPage(int index)
        {
            return Pages[index];
        }

        /// <summary>
        /// Setting a page merges StagedItems into its Items without duplicates, then sets
        /// StagedItems to null so the merge happens once; a null value only clears the active page.
        /// </summary>
        public SortableItemList14 ActivePage
        {
            get
            {
                return activePage;
            }
            set
            {
                activePage = value;
                if (value != null)
                {
                    if (StagedItems != null)
                    {
                        foreach (ListEntry2 item in StagedItems)
                        {
                            if (!value.Items.Contains(item))
                                value.Items.Add(item);
                        }
                        StagedItems = null;
                    }
                    // The page's sort column follows the host's CurrentIndex.
                    value.SortColumn = CurrentIndex;
                }
            }
        }

        /// <summary>
        /// Returns the same field as ActivePage.
        /// </summary>
        public IPageSource LastPage
        {
            get
            {
                return activePage;
            }
        }

        /// <summary>
        /// Always goes to PrimaryStore, whatever FileSystemSyncView.IsInitialized says; the record
        /// is cast to DirectoryRecord, so any other record type reaches the store as null.
        /// </summary>
        public void AddToSource(ListEntry2 entry)
        {
            PrimaryStore.AttachToSet(entry.Record as DirectoryRecord);
        }

        public void RemoveFromSource(ListEntry2 entry)
        {
            PrimaryStore.RemoveFromSet(entry.Record as DirectoryRecord);
        }

        /// <summary>
        /// Loads every remaining page with LoadPrimaryPages and returns the entries of all pages in
        /// order. Returns an empty array when neither primaryItems nor primaryRecords is set, and
        /// null when a fetch fails.
        /// </summary>
        public IDocumentEntity[] GetDocuments()
        {
            if (primaryItems == null && primaryRecords == null)
                return new IDocumentEntity[0];

            List<ListEntry2> result = new List<ListEntry2>();

            bool succeeded = true;
            // The loader returns true while more pages may remain, so its negation becomes IsPaged
            // and the loop ends when the source is exhausted or a fetch fails.
            while (!IsPaged && succeeded)
                IsPaged = !LoadPrimaryPages(out succeeded);

            if (succeeded)
            {
                foreach (SortableItemList14 page in rootItems)
                    result.AddRange(page.Items);

                return result.ToArray();
            }
            return null;
        }
        /// <summary>
        /// Like GetDocuments, but loads through LoadSecondaryPages and returns the page objects,
        /// whose entries may not yet be built until AddPage(IPageSource) runs for them.
        /// </summary>
        public IPageSource[] GetAllPages()
        {
            if (primaryItems == null && primaryRecords == null)
                return new IPageSource[0];

            List<SortableItemList14> result = new List<SortableItemList14>();

            bool succeeded = true;
            while (!IsPaged && succeeded)
                IsPaged = !LoadSecondaryPages(out succeeded);

            if (succeeded)
            {
                foreach (SortableItemList14 page in rootItems)
                {
                    result.Add(page);
                }

                return result.ToArray();
            }
            return null;
        }
        /// <summary>
        /// Moves the visible window forward by CurrentPage pages, then returns a snapshot of it, or
        /// null when that move fails.
        /// </summary>
        public IPageSource[] GetVisiblePages()
        {
            if (primaryItems == null && primaryRecords == null)
                return new IPageSource[0];
            bool succeeded;
            ScrollPagesSynchronized(CurrentPage, out succeeded);

            if (succeeded)
            {
                List<SortableItemList14> result = new List<SortableItemList14>();
                foreach (SortableItemList14 page in SecondaryItems)
                {
                    result.Add(page);
                }

                return result.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Moves the visible window: a positive count appends the next pages and keeps only the
        /// newest count of them; a negative count prepends earlier pages. Returns the number of
        /// pages actually moved, negative when moving back.
        /// </summary>
        public int ScrollPages(int count, out bool succeeded)
        {
            succeeded = true;

            if (count == 0)
                return 0;
            int start, index, remaining;
            if (count > 0)
            {
                // The index after the last visible page, or 0 when the window is empty.
                start = GetNextIndex();

                // Loads more pages only while the window would reach past the loaded pages and the
                // source isn't exhausted.
                while ((start + count > rootItems.Count && !IsPaged) && succeeded)
                    IsPaged = !LoadPrimaryPages(out succeeded);

                if (!succeeded)
                    return 0;

                // Clamps to what is loaded, e.g. start 3, count 4 and 5 loaded pages give count 2.
                if (start + count > rootItems.Count)
                    count = rootItems.Count - start;

                index = start;
                for (; index < start + count; index++)
                    secondaryItems.Add(rootItems[index]);

                // Trims the front so only the pages just added remain, e.g. a window of pages 0 to
                // 2 plus appended pages 3 and 4 is cut down to 3 and 4.
                while (count > 0 && secondaryItems.Count > count)
                    secondaryItems.RemoveAt(0);

                // With nothing loaded at all, one empty page is added to both lists so the view
                // still has a page to show.
                if (rootItems.Count == 0)
                {
                    SortableItemList14 emptyPage = new SortableItemList14();
                    emptyPage.PageCount = 0;
                    rootItems.Add(emptyPage);

                    emptyPage.Items = new ObservableCollection<ListEntry2>();
                    emptyPage.UncheckedItems = new ObservableCollection<ListEntry2>();

                    secondaryItems.Add(emptyPage);
                }
                return count;
            }
            else
            {
                // Steps back at most as far as the first visible page's index allows, e.g. first
                // visible page 5 and count -3 insert pages 4, 3, 2 at the front and return -3,
                // while first visible page 1 inserts only page 0 and returns -1.
                remaining = -count;
                start = (secondaryItems[0]).PageCount;
                if (remaining > start) remaining = start;
                index = start - 1;
                for (; !(index < start - remaining); index--)
                    secondaryItems.Insert(0, (rootItems[index]));
                // After prepending, pages beyond cacheSize are removed from the end of the window.
                while (secondaryItems.Count > cacheSize)
                    secondaryItems.RemoveAt(cacheSize);
                return -remaining;
            }
        }
        /// <summary>
        /// Same window movement as ScrollPages, but forward moves load through LoadSecondaryPages
        /// and the whole call runs on the dispatcher thread.
        /// </summary>
        public int ScrollPagesSynchronized(int count, out bool succeeded)
        {
            succeeded = true;
            // Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
            if (!Dispatcher.CheckAccess())
            {
                bool done = true;
                // Invoke blocks until the dispatcher has run the call, so done already holds its
                // result when it is copied into succeeded.
                int moved = (int)Dispatcher.Invoke(new Func<int>(() => ScrollPagesSynchronized(count, out done)));
                succeeded = done;
                return moved;
            }

            // Serializes callers that lock this same instance while the pages and the window are
            // changed.
            lock (this)
            {

                if (count == 0)
                    return 0;

                if (count > 0)
                {
                    int start = GetNextIndex();

                    while ((start + count > rootItems.Count && !IsPaged) && succeeded)
                        IsPaged = !LoadSecondaryPages(out succeeded);

                    if (!succeeded)
                        return 0;

                    if (start + count > rootItems.Count)
                        count = rootItems.Count - start;

                    // Appending and trimming happen in AppendVisiblePages, which runs on the
                    // dispatcher thread.
                    AppendVisiblePages(start, count);
                    return count;
                }
                else
                {
                    int remaining = -count;
                    int start = (secondaryItems[0]).PageCount;
                    if (remaining > start) remaining = start;
                    int index = start - 1;
                    for (; !(index < start - remaining); index--)
                        secondaryItems.Insert(0, (rootItems[index]));
                    while (secondaryItems.Count > cacheSize)
                        secondaryItems.RemoveAt(cacheSize);
                    return -remaining;
                }
            }
        }

        /// <summary>
        /// Runs on the dispatcher thread, creating the window on first use; if the last visible
        /// page has PageCount 4, the next index is 5.
        /// </summary>
        int GetNextIndex()
        {
            if (!Dispatcher.CheckAccess())
            {
                return (int)Dispatcher.Invoke(new CountProvider(GetNextIndex), null);
            }
            else
            {
                int next = 0;

                if (secondaryItems == null)
                    secondaryItems = new ObservableCollection<SortableItemList14>();
                else
                    if (secondaryItems.Count > 0)
                        next = secondaryItems[secondaryItems.Count - 1].PageCount + 1;
                return next;
            }
        }
        /// <summary>
        /// Appends rootItems[start] through rootItems[start + count - 1] to the window, trims its
        /// front to the last count pages and, when nothing is loaded at all, adds one empty page,
        /// all on the dispatcher thread.
        /// </summary>
        void AppendVisiblePages(int start, int count)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new AppendPagesHandler(AppendVisiblePages), new Object[] { start, count });
            }
            else
            {
                for (int index = start; index < start + count; index++)
                    secondaryItems.Add(rootItems[index]);

                while (count > 0 && secondaryItems.Count > count)
                    secondaryItems.RemoveAt(0);

                    if (rootItems.Count == 0)
                    {
                        SortableItemList14 emptyPage = new SortableItemList14();
                        emptyPage.PageCount = 0;
                        rootItems.Add(emptyPage);

                        emptyPage.Items = new ObservableCollection<ListEntry2>();
                        emptyPage.UncheckedItems = new ObservableCollection<ListEntry2>();

                        secondaryItems.Add(emptyPage);
                    }
            }
        }

        /// <summary>
        /// Fetches up to fetchPages pages after the last loaded one and builds their entries at
        /// once. Returns true when more pages may remain; false when there is no source, PageCount
        /// is reached or the source ran out. On a failed query it returns true with succeeded
        /// false, so callers stop on succeeded.
        /// </summary>
        bool LoadPrimaryPages(out bool succeeded)
        {
            succeeded = true;
            // && binds tighter than ||, so this returns false when the source for the current mode
            // is null.
            if (FileSystemSyncView.IsInitialized && PrimaryDataSource == null || !FileSystemSyncView.IsInitialized && PrimaryStore == null)
                return false;

            if (rootItems.Count == PageCount)
                return false;

            FileRecord10 lastRecord = null;
            // The continuation point is the record behind the last page's EndItem.
            if (rootItems != null && rootItems.Count > 0)
                lastRecord = rootItems[rootItems.Count - 1].EndItem.Entity;

            int loaded = 0;
            while (loaded < fetchPages)
            {

                List<FileRecord10> records = new List<FileRecord10>();
                if (!FileSystemSyncView.IsInitialized)
                {
                    IEnumerable<DirectoryRecord> directories = PrimaryStore.ExecuteQuery(lastRecord, out succeeded);

                    if (!succeeded)
                        return true;

                    // Hidden records are skipped, and at most CurrentPageIndex visible ones go on
                    // a page.
                    foreach (DirectoryRecord directory in directories.Where(item => !((RecordBase)item).IsHidden).Take(CurrentPageIndex))
                        records.Add(directory);
                }
                else
                {
                    IEnumerable<ApplicationRecord2> applications = PrimaryDataSource.ExecuteQuery(lastRecord, out succeeded);

                    if (!succeeded)
                        return true;

                    // An error while enumerating shows a warning; records gathered before it still
                    // go on the page.
                    try
                    {
                        foreach (ApplicationRecord2 application in applications.Where(item => !((RecordBase)item).IsHidden).Take(CurrentPageIndex))
                            records.Add(application);
                    }
                    catch
                    {
                        System.Windows.MessageBox.Show(FileSystemVShellDB.Resources.StringResources.ForeignObjNullWarning);
                    }
                }

                // An empty batch means the source has no more records.
                if (records.Count == 0)
                    return false;
                
                SortableItemList14 page = new SortableItemList14();
                page.IsLoaded = true;
                // PageCount stores the page's index in rootItems: 0 for the first page, 1 for the
                // next; the scroll code relies on this.
                page.PageCount = rootItems.Count;
                
                lastRecord = records[records.Count - 1];
                    
                page.SortColumn = CurrentIndex;
                page.LastDirections[CurrentIndex] = IsLoading ? SortableItemList14.SortDirection.DefaultAscending : SortableItemList14.SortDirection.Descending;

                page.ItemAdded = DisplayOptions;
                page.QueryHost = this;
                // StartItem and EndItem are new wrappers, separate from the entries put in Items
                // below.
                page.EndItem = new ListEntry2(lastRecord);
                page.StartItem = new ListEntry2(records[0]);

                page.Items = new ObservableCollection<ListEntry2>();
                foreach (FileRecord10 record in records)
                {
                    ListEntry2 entry = null;

                    // Pinned records reuse one shared entry per "Name2:Label" key across pages and
                    // hosts and only rebind its Entity, e.g. Name2 "a" and Label "b" give key
                    // "a:b"; unpinned records always get a new entry.
                    if (record.IsPinned)
                    {
                        if (entriesByKey.TryGetValue(
                            record.Name2.ToString() + ":" +
                            record.Label.ToString(), out entry))
                            entry.Entity = record;
                        else
                        {
                            entry = new ListEntry2(record);
                            entriesByKey.Add(record.Name2.ToString() + ":" +
                                record.Label.ToString(), entry);
                        }
                    }
                    else
                        entry = new ListEntry2(record);

                    entry.Page = page;

                    if (!FileSystemSyncView.IsInitialized)
                        entry.ParentContext = PrimaryStore;
                    else
                        entry.ParentContext = PrimaryDataSource;

                    // Hidden entries are wrapped but not shown on the page.
                    if (!entry.IsHidden)
                        page.Items.Add(entry);
                }

                // Only the first page takes StagedItems as its UncheckedItems and also shows the
                // staged entries that are visible and not already listed.
                if (page.PageCount == 0 && StagedItems != null)
                {
                    page.UncheckedItems = StagedItems;
                    foreach (ListEntry2 staged in StagedItems)
                    {
                        ListEntry2 entry = staged;
                        if (!entry.IsHidden && !page.Items.Contains(entry))
                            page.Items.Add(entry);
                    }
                }

                rootItems.Add(page);

                // LoadSecondaryPages reads CurrentFile as its continuation point.
                page.CurrentFile = lastRecord;

                loaded++;
                // A batch shorter than batchSize means the source ran out, so no more pages are
                // reported.
                if (records.Count < batchSize)
                    return false;
            }
            // True only when every one of the fetchPages pages was filled and fewer than maxPages
            // are loaded.
            return loaded == fetchPages && rootItems.Count < maxPages;
        }
        /// <summary>
        /// Fetches up to fetchPages pages like LoadPrimaryPages, but stores each page's filtered
        /// sequence instead of entries; AddPage(IPageSource) builds the entries later. Return
        /// values and failure handling match LoadPrimaryPages.
        /// </summary>
        bool LoadSecondaryPages(out bool succeeded)
        {
            succeeded = true;
            if (FileSystemSyncView.IsInitialized && PrimaryDataSource == null || !FileSystemSyncView.IsInitialized && PrimaryStore == null)
                return false;

            if (rootItems.Count == PageCount)
                return false;

            FileRecord10 lastRecord = null;
            if (rootItems != null && rootItems.Count > 0)
                lastRecord = rootItems[rootItems.Count - 1].CurrentFile;

            int loaded = 0;
            while (loaded < fetchPages)
            {

                int count = 0;

                // Made through CreatePage so the page is constructed on the dispatcher thread.
                SortableItemList14 page = CreatePage();


                if (!FileSystemSyncView.IsInitialized)
                {

                    IEnumerable<DirectoryRecord> directories = PrimaryStore.ExecuteQuery(lastRecord, out succeeded);

                    if (!succeeded) return true;

                    // Where and Take are lazy, so FirstOrDefault, the count loop below and a later
                    // AddPage(IPageSource) each enumerate the sequence ExecuteQuery returned
                    // again.
                    directories = directories.Where(item => !((RecordBase)item).IsHidden).Take(CurrentPageIndex);

                    // FirstOrDefault gives null for an empty sequence, which ends loading.
                    if (directories.FirstOrDefault() == null)
                        return false;

                    page.Directories = directories;

                    // The loop only counts the records and finds the last one, for the
                    // continuation point and the short-batch check.
                    foreach (DirectoryRecord directory in directories)
                    {
                        lastRecord = directory;
                        count++;
                    }

                }
                else
                {
                    IEnumerable<ApplicationRecord2> applications = PrimaryDataSource.ExecuteQuery(lastRecord, out succeeded);

                    if (!succeeded) return true;

                    applications = applications.Where(item => !((RecordBase)item).IsHidden).Take(CurrentPageIndex);

                    if (applications.FirstOrDefault() == null)
                        return false;

                    page.Applications = applications;

                    foreach (ApplicationRecord2 application in applications)
                    {
                        lastRecord = application;
                        count++;
                    }

                }

                // Sets up and adds the page on the dispatcher thread.
                AddPage(page);

                // Set only after the page is added, so the next call continues after this page's
                // last record.
                page.CurrentFile = lastRecord;

                loaded++;
                if (count < batchSize)
                    return false;
            }
            return loaded == fetchPages && rootItems.Count < maxPages;
        }
        /// <summary>
        /// Builds a new page on the dispatcher thread, marshalling there when called from another
        /// thread.
        /// </summary>
        SortableItemList14 CreatePage()
        {
            if (!Dispatcher.CheckAccess())
            {
                return (SortableItemList14)Dispatcher.Invoke(new CreatePageHandler(CreatePage), null);
            }
            else
            {
                return new SortableItemList14();
            }
        }
        /// <summary>
        /// Gives a deferred page its index, sort state, host links and an empty Items collection,
        /// then adds it to rootItems, all on the dispatcher thread.
        /// </summary>
        void AddPage(SortableItemList14 page)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new AddPageHandler(AddPage), new Object[] { page });
            }
            else
            {
                page.PageCount = rootItems.Count;

                page.SortColumn = CurrentIndex;
                page.LastDirections[CurrentIndex] =
                    IsLoading ? SortableItemList14.SortDirection.DefaultAscending : SortableItemList14.SortDirection.Descending;

                page.ItemAdded = DisplayOptions;
                page.QueryHost = this;

                page.Items = new ObservableCollection<ListEntry2>();

                rootItems.Add(page);
            }
        }
        /// <summary>
        /// Builds the entries of a page that LoadSecondaryPages left deferred, once per page.
        /// IsLoaded is set before the stored sequence is checked, so a page without one is also
        /// marked loaded and a later call returns early.
        /// </summary>
        public void AddPage(IPageSource page)
        {
            if (page.IsLoaded)
                return;
            SortableItemList14 list = page as SortableItemList14;
            list.IsLoaded = true;
            List<FileRecord10> records = new List<FileRecord10>();
            if (!FileSystemSyncView.IsInitialized)
            {
                if (list.Directories == null)
                    return;
                // Enumerating the stored sequence runs its Where and Take again over the source.
                foreach (DirectoryRecord directory in list.Directories)
                    records.Add(directory);
            }
            else
            {
                if (list.Applications == null)
                    return;
                try
                {
                    foreach (ApplicationRecord2 application in list.Applications)
                        records.Add(application);
                }
                catch
                {
                    System.Windows.MessageBox.Show(FileSystemVShellDB.Resources.StringResources.ForeignObjNullWarning);
                }
            }
            // Entries are made as in LoadPrimaryPages: pinned records share entries by
            // "Name2:Label", and hidden ones are not added.
            foreach (FileRecord10 record in records)
            {
                ListEntry2 entry = null;
                if (record.IsPinned)
                {
                    if (entriesByKey.TryGetValue(
                        record.Name2.ToString() + ":" +
                        record.Label.ToString(), out entry))
                        entry.Entity = record;
                    else
                    {
                        entry = new ListEntry2(record);
                        entriesByKey.Add(record.Name2.ToString() + ":" +
                            record.Label.ToString(), entry);
                    }
                }
                else
                    entry = new ListEntry2(record);

                entry.Page = list;

                if (!FileSystemSyncView.IsInitialized)
                    entry.ParentContext = PrimaryStore;
                else
                    entry.ParentContext = PrimaryDataSource;

                if (!entry.IsHidden)
                    list.Items.Add(entry);
            }

            // Unlike LoadPrimaryPages, StartItem and EndItem here are the first and last shown
            // entries themselves; a page with no shown entries keeps its old values.
            if (list.Items.Count > 0)
            {
                list.StartItem = list.Items[0];
                list.EndItem = list.Items[list.Items.Count - 1];
            }

            // Only the first page merges the staged entries, as in LoadPrimaryPages.
            if (list.PageCount == 0 && StagedItems != null)
            {
                list.UncheckedItems = StagedItems;
                foreach (ListEntry2 staged in StagedItems)
                {
                    ListEntry2 entry = staged;
                    if (!entry.IsHidden && !list.Items.Contains(entry))
                        list.Items.Add(entry);
                }
            }
        }
        /// <summary>
        /// Static, so every host shares it; keys are "Name2:Label" and only SetAutoSave clears it.
        /// </summary>
        static Dictionary<string, ListEntry2> entriesByKey = new Dictionary<string, ListEntry2>();

        /// <summary>
        /// Binds item to the record found in the current source, when there is one, and always sets
        /// its ParentContext to that source when a source exists.
        /// </summary>
        public void LinkItem(ListEntry2 item, string name, string label)
        {
            PageSourceBase source = null;
            if (!FileSystemSyncView.IsInitialized)
                source = PrimaryStore;
            else
                source = PrimaryDataSource;

            if (source != null)
            {
                FileRecord10 record = source.FindSourceItem(name, label);
                if (record != null)
                    item.Entity = record;
                item.ParentContext = source;
            }
        }

        /// <summary>
        /// Returns the shared entry for the record found in the current source, creating and
        /// registering it when none exists, pinned or not; returns null when there is no source or
        /// no match.
        /// </summary>
        public ListEntry2 FindItem(string name, string label)
        {
            PageSourceBase source = null;
            if (!FileSystemSyncView.IsInitialized)
                source = PrimaryStore;
            else
                source = PrimaryDataSource;

            if (source == null)
                return null;

            FileRecord10 record = source.FindSourceItem(name, label);

            if (record != null)
            {
                ListEntry2 entry;
                if (entriesByKey.TryGetValue(
                    record.Name2.ToString() + ":" +
                    record.Label.ToString(), out entry))
                    entry.Entity = record;
                else
                {
                    entry = new ListEntry2(record);
                    entriesByKey.Add(record.Name2.ToString() + ":" +
                        record.Label.ToString(), entry);
                }
                entry.ParentContext = source;
                return entry;
            }
            return null;
        }
        /// <summary>
        /// Ignores its argument and clears the shared entry map, so later loads create fresh
        /// entries even for pinned records.
        /// </summary>
        public void SetAutoSave(bool autoSave)
        {
            entriesByKey.Clear();
        }
        private static FilterExpression activeSelection = null;
        /*******************************************************************************************/
        private static bool IsPrimaryItemVisible(DirectoryRecord record)
        {
            return !record.IsHidden; 
        }

        private static bool IsSecondaryItemVisible(ApplicationRecord2 record)
        {
            return !record.IsHidden; 
        }

        private static bool IsPrimaryItemShown(DirectoryRecord record)
        {
            return !record.IsHidden; 
        }

        private static bool IsSecondaryItemShown(ApplicationRecord2 record)
        {
            return !record.IsHidden; 
        }


    }
}
