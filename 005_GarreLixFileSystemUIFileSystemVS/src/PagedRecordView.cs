/*
 * Presents access-role records as a paged, filterable document. It reads AccessRoleRecord rows
 * when FileSystemSyncView.IsInitialized is true and LegacyAccessRoleRecord rows otherwise, and
 * every mode-dependent member branches on that flag. Reload applies the current filter to the
 * active TableSource, counts the matches and sets PageCount. LoadNextPages and PrefetchNextPages
 * then fetch pages of CurrentPageIndex records, each query starting after the last record of the
 * previous page, and MovePages or MovePagesLocked slide loadedPages as a window over the fetched
 * pages. The nested TableSource types build the LINQ queries from per-record-type static caches
 * and a shared base filter, and the order clauses chain OrderBy and ThenBy calls. Edits wait in
 * pendingItems, removedItems and page ArchivedItems until SubmitChanges hands them to the source,
 * and several members re-invoke themselves through the Dispatcher when called from another thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Linq;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;
using Expression = System.Linq.Expressions.Expression;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class PagedRecordView : DependencyObject, IPagedDocument
    {
        #region DependencyProperty
        /// <summary>
        /// Display metadata; the constructor fills Category, Name and Title13 with fixed text.
        /// </summary>
        public static readonly DependencyProperty CategoryProperty = DependencyProperty.Register("Category", typeof(string), typeof(PagedRecordView), new UIPropertyMetadata(null));
        public string Category
        {
            get { return (string)GetValue(CategoryProperty); }
            set { SetValue(CategoryProperty, value); }
        }

        public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(PagedRecordView), new UIPropertyMetadata(null));
        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        public static readonly DependencyProperty Title13Property = DependencyProperty.Register("Title13", typeof(string), typeof(PagedRecordView), new UIPropertyMetadata(null));
        public string Title13
        {
            get
            {
                // Reading a dependency property requires the owning thread, so from any other
                // thread the read runs through Dispatcher.Invoke; the callback ignores the single
                // null argument it is given.
                var callback = new DispatcherOperationCallback(v => GetValue(Title13Property));
                if (!Dispatcher.CheckAccess())
                    return (string)Dispatcher.Invoke(callback, new object[1]);
                return (string)callback(null);
            }
            set { SetValue(Title13Property, value); }
        }

        /// <summary>
        /// Records per page, read and written through CurrentPageIndex. Reload divides the item
        /// count by it, and both page loaders take this many records per page and treat a shorter
        /// page as the last one.
        /// </summary>
        private int pageSize = 10;
        public int CurrentPageIndex
        {
            get
            {
                return pageSize;
            }
            set
            {
                pageSize = value;
            }
        }
        /// <summary>
        /// Number of pages kept in loadedPages after a backward move, and the step used by
        /// PageItems and GetLoadedPages when moving forward.
        /// </summary>
        private int windowSize = 3;
        public int WindowSize
        {
            get
            {
                return windowSize;
            }
            set
            {
                windowSize = value;
            }
        }
        /// <summary>
        /// Most pages that one call of LoadNextPages or PrefetchNextPages fetches before returning
        /// to its caller's loop.
        /// </summary>
        private int prefetchCount = 3;
        public int PrefetchCount
        {
            get
            {
                return prefetchCount;
            }
            set
            {
                prefetchCount = value;
            }
        }
        /// <summary>
        /// Weak references to hosts that NotifyItemsChanged tells about record changes, skipping
        /// collected targets. The setter ignores its value, so callers add to this list instead of
        /// replacing it.
        /// </summary>
        private List<WeakReference> observers = new List<WeakReference>();
        public List<WeakReference> Observers
        {
            get
            {
                return observers;
            }
            set { }
        }
        /// <summary>
        /// Number of records matching the current filter, set only by Reload from the source's
        /// CountItems.
        /// </summary>
        private int itemCount = 0;
        public int ItemCount
        {
            get
            {
                return itemCount;
            }
        }
        /// <summary>
        /// Copy of PageCount kept in a plain field, so the loaders can compare against it without a
        /// trip through the Dispatcher.
        /// </summary>
        private int pageCountCache = 0;
        /// <summary>
        /// The change callback writes the new value back through the PageCount setter. There the
        /// getter already returns the new value, so SetValue is skipped and only pageCountCache is
        /// updated; this keeps the cache in step even when Reload calls SetValue directly.
        /// </summary>
        public static readonly DependencyProperty PageCountProperty =
            DependencyProperty.Register("PageCount", typeof(int), typeof(PagedRecordView),
                new UIPropertyMetadata(0, (o, e) => { (o as PagedRecordView).PageCount = (int)e.NewValue; }));
        public int PageCount
        {
            get
            {
                // Read through the Dispatcher from other threads, in the same way as Title13.
                var callback = new DispatcherOperationCallback(v => (int)GetValue(PageCountProperty));
                if (!Dispatcher.CheckAccess())
                    return (int)Dispatcher.Invoke(callback, new object[1]);
                return (int)callback(null);
            }
            set
            {
                // Skipping SetValue for an unchanged value avoids a needless change notification;
                // the cache is written either way.
                if (PageCount != value)
                    SetValue(PageCountProperty, value);
                pageCountCache = value;
            }
        }

        /// <summary>
        /// Defaults to true. The setter discards its value, so the direction changes only through
        /// SetValue on IsAscendingProperty. Both loaders store it as each page's sort direction for
        /// RootDepth.
        /// </summary>
        public static readonly DependencyProperty IsAscendingProperty = DependencyProperty.Register("IsAscending", typeof(bool), typeof(PagedRecordView), new UIPropertyMetadata(true));
        public bool IsAscending
        {
            get { return (bool)GetValue(IsAscendingProperty); }
            set { }
        }
        #endregion

        #region RoutedCommand
        public static readonly RoutedCommand NextPageCommand = new RoutedCommand("NextPageCommand", typeof(PagedRecordView));
        public static readonly RoutedCommand PreviousPageCommand = new RoutedCommand("PreviousPageCommand", typeof(PagedRecordView));
        public static readonly RoutedCommand FirstPageCommand = new RoutedCommand("FirstPageCommand", typeof(PagedRecordView));
        public static readonly RoutedCommand LastPageCommand = new RoutedCommand("LastPageCommand", typeof(PagedRecordView));
        public static readonly RoutedCommand RefreshCommand = new RoutedCommand("RefreshCommand", typeof(PagedRecordView));
        #endregion

        public enum AccessMode
        {
            Unknown,
            Read,
            Write,
            All,
        }

        /// <summary>
        /// Every page fetched since the last ResetPages, in fetch order. Each page's PageCount is
        /// set from pages.Count just before the page is added, so it equals the page's index here,
        /// and MovePages relies on that to index back into this list.
        /// </summary>
        private ObservableCollection<FilterableItemList> pages = null;
        public ObservableCollection<FilterableItemList> Pages
        {
            get
            {
                return pages;
            }
            set
            {
                pages = value;
            }
        }
        /// <summary>
        /// The current window, a contiguous run of pages taken from pages in ascending index order.
        /// It stays null until GetNextPageStart first creates it, and ResetPages empties it.
        /// </summary>
        private ObservableCollection<FilterableItemList> loadedPages = null;
        public ObservableCollection<FilterableItemList> LoadedPages
        {
            get
            {
                return loadedPages;
            }
            set
            {
                loadedPages = value;
            }
        }

        /// <summary>
        /// True when the window can move back, which means its first page has an index above zero.
        /// Example: a window holding pages 2 to 4 gives true, and one starting at page 0 gives
        /// false. It is also false with no pages, with no window, or once every page is loaded and
        /// there are fewer pages than windowSize.
        /// </summary>
        public bool CanRedo
        {
            get
            {
                if (pages == null || pages.Count == 0 || (allPagesLoaded && pages.Count < windowSize))
                    return false;
                if (loadedPages == null || loadedPages.Count == 0)
                    return false;
                return loadedPages[0].PageCount > 0;
            }
        }

        /// <summary>
        /// True when the window can move forward: either more pages may still be fetched, or the
        /// window's last page is not the last fetched page. Example: with all five pages loaded, a
        /// window ending at index 4 gives false and one ending at index 3 gives true. PageItems
        /// keeps stepping while this holds.
        /// </summary>
        public bool CanUndo
        {
            get
            {
                return pages != null && pages.Count != 0 && loadedPages != null && (!allPagesLoaded || (loadedPages.Count != 0 && loadedPages[loadedPages.Count - 1].PageCount != pages.Count - 1));
            }
        }
        /// <summary>
        /// Column nodes built by BuildElements on first use of SortedItems. RoleSource and
        /// AccountSource take their query source from the first sorted node when no CurrentItem is
        /// set.
        /// </summary>
        private List<FileNode> elements = null;
        public IOrderedEnumerable<FileNode> SortedItems
        {
            get
            {
                if (elements == null)
                    BuildElements(false);
                // Sorted by Order from high to low, so the node with the largest Order comes
                // first.
                return elements.OrderByDescending(d => d.Order);
            }
        }
        private FileNode currentItem = null;
        public FileNode CurrentItem
        {
            get
            {
                return currentItem;
            }
            set
            {
                currentItem = value;
            }
        }
        /// <summary>
        /// Handed to each new page as its ItemAdded callback.
        /// </summary>
        public ItemRejectedHandler SearchContext = null;
        private FilterCriterion[] slots = null;
        /// <summary>
        /// Turns CurrentItem's Chain into display nodes. Each plain column becomes one node named
        /// with its path, runs of group-only entries merge into one parent node whose name joins
        /// theirs with dots, and a GroupMarker entry starts a new unnamed node. The dotted names
        /// are then rebuilt with StringResources.MemberAccessFmt and the final node is flagged
        /// IsLast. Without a CurrentItem the result is an empty array.
        /// </summary>
        public FileNode[] FlattenedElements
        {
            get
            {
                if (currentItem == null)
                    return new FileNode[0];
                var list = new List<FileNode>();
                var templist = new List<FileNode>();
                FileNode parent = null;
                var currentPath = "";
                foreach (var ds in currentItem.Chain)
                {
                    var v = ds;
                    // A GroupMarker appender closes the current group. Parents still held in
                    // templist were not followed by a plain column, so they are dropped from the
                    // result before the new empty node is added, and the path is reset.
                    if (v.ItemAppender is GroupMarker)
                    {
                        parent = new FileNode();
                        parent.DisplayName = "";
                        foreach (var t in templist)
                            list.Remove(t);
                        templist.Clear();
                        list.Add(parent);
                        currentPath = "";
                        continue;
                    }
                    // A column counts as plain when neither it nor its ColumnSource is group-only.
                    // It becomes its own node and ends any parent that was being built.
                    if (!v.IsGroupOnly && (v.ColumnSource == null || !v.ColumnSource.IsGroupOnly))
                    {
                        var d = new FileNode();
                        // With more than one page, the column's name is prefixed by its source's
                        // Path. With a single page, the prefix is the path collected from the
                        // group-only entries seen since the last GroupMarker.
                        if (!singlePage)
                            d.DisplayName = v.SortContext.Path + v.DisplayName;
                        else
                            d.DisplayName = currentPath + v.DisplayName;
                        d.Direction = v.Direction;
                        list.Add(d);
                        parent = null;
                        templist.Clear();
                    }
                    else
                    {
                        // The first group-only entry after a plain column creates a parent node
                        // and records it in templist, so it can be removed again if a GroupMarker
                        // follows before any plain column. Later entries replace the parent's name
                        // when their appender's ColumnSource is a GroupMarker, and otherwise
                        // append to it after a dot.
                        if (parent == null)
                        {
                            parent = new FileNode();
                            parent.DisplayName = v.DisplayName;
                            list.Add(parent);
                            templist.Add(parent);
                        }
                        else if (v.ItemAppender.ColumnSource is GroupMarker)
                            parent.DisplayName = v.DisplayName;
                        else
                            parent.DisplayName = parent.DisplayName + "." + v.DisplayName;
                        parent.Direction = v.Direction;
                        // An entry that is not itself group-only (only its ColumnSource is) makes
                        // the parent permanent by clearing templist. A group-only entry instead
                        // extends currentPath; for example, names A then B give the path "A.B.".
                        if (!v.IsGroupOnly)
                            templist.Clear();
                        else
                            currentPath += v.DisplayName + ".";
                    }
                }
                for (var i = 0; i < list.Count; i++)
                {
                    var d = list[i];
                    // Rebuilds a dotted name from right to left. For "A.B.C" the text starts as C,
                    // becomes MemberAccessFmt applied to (B, C), and then MemberAccessFmt applied
                    // to (A, that result). A name without dots stays unchanged because the inner
                    // loop runs zero times.
                    var tarr = d.DisplayName.Split('.');
                    if (tarr.Length > 0)
                    {
                        var tstr = tarr[tarr.Length - 1];
                        for (var j = 0; j < tarr.Length - 1; j++)
                            tstr = String.Format(StringResources.MemberAccessFmt, tarr[tarr.Length - 2 - j], tstr);
                        d.DisplayName = tstr;
                    }
                    // Only the final node is marked as the last one.
                    if (i == list.Count - 1)
                        d.IsLast = true;
                }
                return list.ToArray();
            }
        }
        /// <summary>
        /// Level of CurrentItem, or 0 without one. It is used as each page's SortColumn and as the
        /// key for the page's stored sort direction.
        /// </summary>
        public int RootDepth
        {
            get
            {
                if (currentItem == null)
                    return 0;
                return currentItem.Level;
            }
        }
        public TableSource<AccessRoleRecord> RoleSource
        {
            get
            {
                // Uses the SortContext of CurrentItem, or of the first SortedItems node when none
                // is set, cast to the AccessRoleRecord source. Each read assigns Source again,
                // preferring RoleEntities and otherwise the data context's RoleBuffer, so a change
                // to RoleEntities takes effect on the next access.
                var source = null != currentItem ? currentItem.SortContext as TableSource<AccessRoleRecord> : SortedItems.First().SortContext as TableSource<AccessRoleRecord>;
                if (RoleEntities != null)
                    source.Source = RoleEntities;
                else
                    source.Source = FileSystemVShellDataContext.Current.RoleBuffer;
                return source;
            }
        }
        public TableSource<LegacyAccessRoleRecord> AccountSource
        {
            get
            {
                // Same as RoleSource for legacy records: Source becomes AccountItems when set, and
                // otherwise the LegacyAccessRoles of FileSystemSyncView.DataContext.
                var source = null != currentItem ? currentItem.SortContext as TableSource<LegacyAccessRoleRecord> : SortedItems.First().SortContext as TableSource<LegacyAccessRoleRecord>;
                if (AccountItems != null)
                    source.Source = AccountItems;
                else
                    source.Source = FileSystemSyncView.DataContext.LegacyAccessRoles;
                return source;
            }
        }
        /// <summary>
        /// Legacy records to page over. GetDocuments, GetAllPages and GetLoadedPages return empty
        /// arrays while this and roleEntities are both null.
        /// </summary>
        private IEnumerable<LegacyAccessRoleRecord> accountItems = null;
        public IEnumerable<LegacyAccessRoleRecord> AccountItems {
            get
            {
                return accountItems;
            }
            set
            {
                accountItems = value;
            }
        }
        /// <summary>
        /// Records to page over in initialized mode; RoleSource uses them in place of the data
        /// context's buffer when set.
        /// </summary>
        private IEnumerable<AccessRoleRecord> roleEntities = null;
        public IEnumerable<AccessRoleRecord> RoleEntities {
            get
            {
                return roleEntities;
            }
            set
            {
                roleEntities = value;
            }
        }

        /// <summary>
        /// Sets the display properties and creates the change handlers once, keeping them in fields
        /// so SubscribeDataChanges and UnsubscribeDataChanges add and remove the same delegate
        /// instances. It starts with an empty page list while the window stays null.
        /// </summary>
        public PagedRecordView()
        {
            Category = "Access";
            Name = "AccessRole " + StringResources.Table;
            Title13 = "AccessRole";
            assocChangeHandler = new AssocChangeHandler(OnAssocChanged);
            assocUpdateHandler = new AssocUpdateHandler(OnAssocUpdated);
            fileChangeHandler = new FileChangeHandler(OnFilesChanged);
            // Resets the static FilterableItemList state; ResetPages does the same before every
            // reload.
            FilterableItemList.Reset();
            pages = new ObservableCollection<FilterableItemList>();
        }

        /// <summary>
        /// Replaces elements with a fresh set of column nodes. The RoleId node goes only into keys,
        /// which are passed to the select-all and current-table sources as their key columns. In
        /// initialized mode elements receives the RoleName node, the select-all node with its
        /// AccountSystemRef clause and, when includeCurrentTable is true, a current-table node.
        /// </summary>
        public void BuildElements(bool includeCurrentTable = false)
        {
            elements = new List<FileNode>();
            var keys = new List<FileNode>();
            FileNode node;
            if (FileSystemSyncView.IsInitialized)
            {
                node = new FileNode(new AscendingKeySource<AccessRoleRecord>(new string[0]), new RoleIdOrderClause<AccessRoleRecord>(false, false, false), 0);
                keys.Add(node);
                node = new FileNode(new RoleNameSource<AccessRoleRecord>(new string[] { "RoleID" }), new RoleNameOrderClause<AccessRoleRecord>(false, false, false), 1);
                elements.Add(node);
                elements.Add(new FileNode(new SelectAllSource<AccessRoleRecord>(keys.ToArray()), new AccountSystemRefClause<AccessRoleRecord>(false, false, false), 2));
                if (includeCurrentTable)
                    elements.Add(new FileNode(new NullQuerySource(keys.ToArray()), new CurrentTableClause<AccessRoleRecord>(), 3));
            }
            else
            {
                // Legacy records get only the RoleName column in elements; the RoleId node built
                // here is not added to elements.
                node = new FileNode(new AscendingKeySource<LegacyAccessRoleRecord>(new string[0]), new RoleIdOrderClause<LegacyAccessRoleRecord>(false, false, false), 0);
                keys.Add(node);
                node = new FileNode(new RoleNameSource<LegacyAccessRoleRecord>(new string[] { "RoleID" }), new RoleNameOrderClause<LegacyAccessRoleRecord>(false, false, false), 1);
                elements.Add(node);
            }
        }

        /// <summary>
        /// Always false; HasPendingChanges and HasRemovedItems report the held edits.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return false;
            }
        }

        public FilterCriterion[] Slots
        {
            get
            {
                // Created empty on first read and assigned nowhere else, so every read returns an
                // empty array.
                if (slots == null)
                    slots = new FilterCriterion[0];
                return slots;
            }
        }

        public Action Changed { get; set; }

        /// <summary>
        /// Turns notification suppression on and straight off again. It then clears the filter
        /// through Mode, which reloads unfiltered pages and empties Title, and finally raises
        /// Changed when a handler is set.
        /// </summary>
        public void Flush()
        {
            FilterCriterion.SuppressNotifications = true;
            FilterCriterion.SuppressNotifications = false;
            Mode = null;
            if (Changed != null) Changed();
        }
        /// <summary>
        /// Filter applied by Reload() without arguments and by ApplyFilter; Mode reads and writes
        /// it.
        /// </summary>
        public FilterExpression CurrentFilter = null;
        public FilterExpression Mode
        {
            get
            {
                return CurrentFilter;
            }
            // Both branches reload, which resets the pages first and keeps the page list it builds.
            set
            {
                CurrentFilter = value;
                if (value != null)
                {
                    Reload(CurrentFilter);
                }
                else
                {
                    Reload(null);
                    Title = "";
                }
            }
        }
        /// <summary>
        /// Shared by all views; the ActiveFilter setter folds each value into the static base
        /// filter of the active TableSource type.
        /// </summary>
        private static FilterExpression activeFilter = null;
        public static FilterExpression ActiveFilter
        {
            get
            {
                return activeFilter;
            }
            set
            {
                // Each assignment narrows the base filter further, because SetBaseFilter ANDs the
                // new filter onto the previous one and clears the compiled-filter cache; null
                // instead drops the base filter. The returned description is joined to
                // FilterDescription with the AndOperator format, or becomes FilterDescription when
                // that is empty.
                activeFilter = value;
                string description = null;
                if (!FileSystemSyncView.IsInitialized)
                    description = TableSource<LegacyAccessRoleRecord>.SetBaseFilter(value);
                else
                    description = TableSource<AccessRoleRecord>.SetBaseFilter(value);
                if (String.IsNullOrEmpty(FilterDescription))
                    FilterDescription = description;
                else
                {
                    AndOperator andOperator = new AndOperator();
                    FilterDescription = String.Format(andOperator.Format, FilterDescription, description);
                }
            }
        }
        /// <summary>
        /// Accumulated text of all base filters set through ActiveFilter, shared by every view.
        /// </summary>
        public static string FilterDescription { get; set; }
        /// <summary>
        /// Adds filter to the shared base filter and returns the whole accumulated description, so
        /// two calls with A and then B return the joined description of both.
        /// </summary>
        public string GetKeyFor(FilterExpression filter)
        {
            ActiveFilter = filter;
            return FilterDescription;
        }
        /// <summary>
        /// Entries for pinned records, keyed by RoleId text and shared by all views. A pinned
        /// record therefore maps to one FileEntry9 whose Entity is refreshed on each load;
        /// SetAutoSave clears this cache.
        /// </summary>
        private static Dictionary<string, FileEntry9> itemCache = new Dictionary<string, FileEntry9>();
        public FileNode FindItem(string name)
        {
            // Always returns null.
            return null;
        }

        public void Reload()
        {
            // Rebuilds pages using the filter currently held in CurrentFilter.
            Reload(CurrentFilter);
        }
        /// <summary>
        /// Starts paging over: pages and window are reset, the filter is applied to the active
        /// source, and the matches are counted. Example with pageSize 10: 25 matches give 25 / 10 =
        /// 2 plus 1 for the remainder of 5, so PageCount is 3, while 20 matches give exactly 2.
        /// CurrentPageIndex must not be zero, or the division throws.
        /// </summary>
        public void Reload(FilterExpression filter)
        {
            ResetPages();
            if (!FileSystemSyncView.IsInitialized)
            {
                AccountSource.ApplyFilter(filter);
                itemCount = AccountSource.CountItems();
            }
            else
            {
                RoleSource.ApplyFilter(filter);
                itemCount = RoleSource.CountItems();
            }
            int count = itemCount;
            // Unfiltered and empty: one empty page with index 0 is added and counted, so PageCount
            // is 1 and LoadNextPages stops at once because pages.Count already equals PageCount. A
            // filter that matches nothing instead leaves no pages and PageCount 0.
            if (filter == null && itemCount == 0)
            {
                var emptyPage = new FilterableItemList();
                emptyPage.PageCount = 0;
                pages.Add(emptyPage);
                emptyPage.Items = new ObservableCollection<FileEntry9>();
                emptyPage.VisibleItems = new ObservableCollection<FileEntry9>();
                count = 1;
            }
            // True when every match fits on one page; FlattenedElements uses it to choose how
            // display paths are built.
            singlePage = CurrentPageIndex >= count;
            // Set directly on the property; its change callback keeps pageCountCache in step.
            SetValue(PageCountProperty, count / CurrentPageIndex + (count % CurrentPageIndex > 0 ? 1 : 0));
        }

        /// <summary>
        /// Reapplies CurrentFilter to the active source without resetting pages or recounting, so
        /// PageCount reflects the previous count until the next Reload.
        /// </summary>
        public void ApplyFilter()
        {
            if (!FileSystemSyncView.IsInitialized)
                AccountSource.ApplyFilter(CurrentFilter);
            else
                RoleSource.ApplyFilter(CurrentFilter);
        }

        /// <summary>
        /// Empties pages and the window and clears allPagesLoaded, so the loaders start again from
        /// the first record. In legacy mode it first keeps the unpinned entries of the old pages in
        /// pendingItems; the next first page or CurrentPage takes them back in.
        /// </summary>
        public void ResetPages()
        {
            FilterableItemList.Reset();
            if (!FileSystemSyncView.IsInitialized)
            {
                // pendingItems is emptied only when the old pages hold entries, since those
                // entries are collected again below. When all pages were empty, the pending
                // entries survive untouched.
                if (pendingItems == null)
                    pendingItems = new ObservableCollection<FileEntry9>();
                else if (pages.Any(p => p.Items.Count > 0))
                    pendingItems.Clear();
                foreach (var page in pages)
                {
                    // ToArray takes a snapshot of the unpinned entries before they are added to
                    // pendingItems.
                    var items = page.Items.Where(d => !d.IsPinned).ToArray();
                    foreach (var item in items)
                    {
                        if (!pendingItems.Contains(item))
                            pendingItems.Add(item);
                    }
                    // Entries not carried over, which after the loop above are the pinned ones,
                    // lose their Entity so they no longer hold the old record.
                    foreach (var item in page.Items)
                    {
                        if (!pendingItems.Contains(item))
                            item.Entity = null;
                    }
                }
            }
            pages.Clear();
            allPagesLoaded = false;
            if (loadedPages != null)
                loadedPages.Clear();
            currentPage = null;
        }
        /// <summary>
        /// Returns the fetched page at that index; an index outside pages throws
        /// ArgumentOutOfRangeException from the collection indexer.
        /// </summary>
        public IPageSource GetPage(int page)
        {
            return Pages[page];
        }

        /// <summary>
        /// Set by Reload when all matches fit on one page.
        /// </summary>
        private bool singlePage = false;
        private FilterableItemList currentPage = null;

        public FilterableItemList CurrentPage
        {
            get
            {
                return currentPage;
            }
            // Assigning a page hands it every pending entry not already in its Items and then sets
            // pendingItems to null, so those entries move into exactly one page. It also aligns
            // the page's SortColumn with RootDepth. Assigning null only clears the field.
            set
            {
                currentPage = value;
                if (value != null)
                {
                    if (pendingItems != null)
                    {
                        foreach (var item in pendingItems)
                            if (!value.Items.Contains(item))
                                value.Items.Add(item);
                        pendingItems = null;
                    }
                    value.SortColumn = RootDepth;
                }
            }
        }

        /// <summary>
        /// Returns the same page as CurrentPage.
        /// </summary>
        public IPageSource LastPage
        {
            get
            {
                return currentPage;
            }
        }

        /// <summary>
        /// Hands the entry's record to the active source's AddToSet, which acts only when that
        /// source is an EntitySet with loaded or assigned values.
        /// </summary>
        public void DeleteItem(FileEntry9 entry)
        {
            if (!FileSystemSyncView.IsInitialized)
                AccountSource.AddToSet(entry.Entity as LegacyAccessRoleRecord);
            else
                RoleSource.AddToSet(entry.Entity as AccessRoleRecord);
        }

        /// <summary>
        /// Removes the record through RemoveFromSet under the same EntitySet condition as
        /// DeleteItem.
        /// </summary>
        public void RemoveItemFromSet(FileEntry9 entry)
        {
            if (!FileSystemSyncView.IsInitialized)
                AccountSource.RemoveFromSet(entry.Entity as LegacyAccessRoleRecord);
            else
                RoleSource.RemoveFromSet(entry.Entity as AccessRoleRecord);
        }
        /// <summary>
        /// Set once a loader reports that no further pages exist; ResetPages clears it.
        /// </summary>
        private bool allPagesLoaded = false;
        /// <summary>
        /// Returns every entry of every page, first fetching the remaining pages with
        /// LoadNextPages. The result is empty when no record collection is set and null when a
        /// fetch fails.
        /// </summary>
        public IDocumentEntity[] GetDocuments()
        {
            if (this.accountItems == null && this.roleEntities == null)
                return new IDocumentEntity[0];
            var items = new List<FileEntry9>();
            var succeeded = true;
            while (!allPagesLoaded && succeeded)
                allPagesLoaded = !LoadNextPages(out succeeded);
            if (succeeded)
            {
                foreach (FilterableItemList page in pages)
                    items.AddRange(page.Items);
                return items.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Yields the entries of all pages, window by window. The body runs on first enumeration:
        /// it drops the window so GetNextPageStart begins at page 0, then moves forward by
        /// WindowSize and yields each window's items until CanUndo is false. Example with seven
        /// pages and WindowSize 3: windows 0 to 2, 3 to 5 and 6 are yielded in turn. A failed fetch
        /// ends the sequence early.
        /// </summary>
        public IEnumerable<FileEntry9> PageItems
        {
            get
            {
                LoadedPages = null;
                do
                {
                    bool succeeded;
                    MovePages(WindowSize, out succeeded);
                    if (!succeeded)
                        yield break;
                    foreach (var page in LoadedPages)
                    {
                        foreach (var item in page.Items)
                            yield return item;
                    }
                }
                while (CanUndo);
            }
        }

        /// <summary>
        /// Works like GetDocuments but fetches with PrefetchNextPages, so the remaining pages are
        /// registered with their queries stored and their Items left empty until AddPage fills
        /// them. It returns the page objects, or null on a failed fetch.
        /// </summary>
        public IPageSource[] GetAllPages()
        {
            if (this.accountItems == null && this.roleEntities == null)
                return new IPageSource[0];
            var result = new List<FilterableItemList>();
            var succeeded = true;
            while (!allPagesLoaded && succeeded)
                allPagesLoaded = !PrefetchNextPages(out succeeded);
            if (succeeded)
            {
                foreach (var page in pages)
                    result.Add(page);
                return result.ToArray();
            }
            return null;
        }
        /// <summary>
        /// Advances the window by WindowSize through MovePagesLocked and returns a snapshot of it,
        /// so each call returns the next group of pages. The result is null on a failed fetch and
        /// empty when no record collection is set.
        /// </summary>
        public IPageSource[] GetLoadedPages()
        {
            if (this.accountItems == null && this.roleEntities == null)
                return new IPageSource[0];
            bool succeeded;
            MovePagesLocked(WindowSize, out succeeded);
            if (succeeded)
            {
                var result = new List<FilterableItemList>();
                foreach (var page in LoadedPages)
                    result.Add(page);
                return result.ToArray();
            }
            return null;
        }
        /// <summary>
        /// Slides the window and returns how many pages it moved: positive forward, negative back.
        /// Forward, it fetches until pages covers the requested range or nothing remains, clamps
        /// count to the pages available, and replaces the window with the new range. Backward, it
        /// prepends earlier pages and trims the window to windowSize from the end. A count of zero
        /// does nothing.
        /// </summary>
        public int MovePages(int count, out bool succeeded)
        {
            succeeded = true;
            if (count == 0)
                return 0;
            if (count > 0)
            {
                var s = GetNextPageStart();
                // Fetches until index s + count - 1 exists. Example: the window ends at page 4, so
                // s is 5; count 3 needs pages 5 to 7, so loading continues while pages.Count is
                // below 8.
                while (s + count > pages.Count && !allPagesLoaded && succeeded)
                    allPagesLoaded = !LoadNextPages(out succeeded);
                if (!succeeded)
                    return 0;
                // Clamps to the pages that exist: with 6 pages and s at 5, count becomes 1. If s
                // already equals pages.Count, count becomes 0, nothing is added and the old window
                // is kept.
                if (s + count > pages.Count)
                    count = pages.Count - s;
                for (var i = s; i < s + count; i++)
                    loadedPages.Add(pages[i]);
                // The new pages were appended at the end, so removing from the front leaves
                // exactly count new pages; with a count of 0 the loop does not run.
                while (count > 0 && loadedPages.Count > count)
                    loadedPages.RemoveAt(0);
                // When nothing at all was fetched, one empty page with index 0 is created and put
                // into the window; the returned count stays 0.
                if (pages.Count == 0)
                {
                    var page = new FilterableItemList();
                    page.PageCount = 0;
                    pages.Add(page);
                    page.Items = new ObservableCollection<FileEntry9>();
                    page.VisibleItems = new ObservableCollection<FileEntry9>();
                    loadedPages.Add(page);
                }
                return count;
            }
            else
            {
                // Backward move: p is the number of earlier pages to add, capped at the index of
                // the window's first page. Example: window 5 to 7, count -3, windowSize 3: pages
                // 4, 3 and 2 are inserted at the front to give 2 to 7, the tail is trimmed to 2 to
                // 4, and -3 is returned. From a window starting at page 1, only page 0 is added
                // and -1 is returned. The window must not be empty here.
                var p = -count;
                var s = loadedPages[0].PageCount;
                if (p > s)
                    p = s;
                // !(i < s - p) means i >= s - p; inserting each page at index 0 while counting
                // down keeps the window in ascending order.
                for (var i = s - 1; !(i < s - p); i--)
                    loadedPages.Insert(0, pages[i]);
                while (loadedPages.Count > windowSize)
                    loadedPages.RemoveAt(windowSize);
                return -p;
            }
        }

        /// <summary>
        /// Moves the window like MovePages, but fetches through PrefetchNextPages, which registers
        /// pages without building their entries, and changes loadedPages only on the Dispatcher
        /// thread.
        /// </summary>
        public int MovePagesLocked(int count, out bool succeeded)
        {
            succeeded = true;
            if (count == 0)
                return 0;
            // Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
            if (!Dispatcher.CheckAccess())
            {
                // done is captured by the lambda so that the dispatched call's success flag can be
                // copied into succeeded.
                bool done = true;
                int moved = (int)Dispatcher.Invoke(new Func<int>(() => MovePagesLocked(count, out done)));
                succeeded = done;
                return moved;
            }
            lock (this)
            {
                if (count > 0)
                {
                    var s = GetNextPageStart();
                    while (s + count > pages.Count && !allPagesLoaded && succeeded)
                        allPagesLoaded = !PrefetchNextPages(out succeeded);
                    if (!succeeded)
                        return 0;
                    if (s + count > pages.Count)
                        count = pages.Count - s;
                    AppendLoadedPages(s, count);
                    return count;
                }
                else
                {
                    var p = -count;
                    var s = loadedPages[0].PageCount;
                    if (p > s)
                        p = s;
                    for (var i = s - 1; !(i < s - p); i--)
                        loadedPages.Insert(0, pages[i]);
                    while (loadedPages.Count > windowSize)
                        loadedPages.RemoveAt(windowSize);
                    return -p;
                }
            }
        }

        /// <summary>
        /// Index of the first page after the window, or 0 when the window is empty; it also creates
        /// loadedPages on first use. Example: a window whose last page has index 4 gives 5. It is
        /// always evaluated on the Dispatcher thread.
        /// </summary>
        private int GetNextPageStart()
        {
            if (!Dispatcher.CheckAccess())
            {
                return (int)Dispatcher.Invoke(new CountPagesDelegate(GetNextPageStart));
            }
            var s = 0;
            if (loadedPages == null)
                loadedPages = new ObservableCollection<FilterableItemList>();
            else if (loadedPages.Count > 0)
                s = loadedPages[loadedPages.Count - 1].PageCount + 1;
            return s;
        }

        /// <summary>
        /// Dispatcher-side half of the forward move in MovePagesLocked. It appends pages start to
        /// start + count - 1, trims the window to those pages, and adds an empty first page when
        /// nothing was fetched.
        /// </summary>
        private void AppendLoadedPages(int start, int count)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new InsertPagesDelegate(AppendLoadedPages), start, count);
                return;
            }
            for (var i = start; i < start + count; i++)
                loadedPages.Add(pages[i]);
            while (count > 0 && loadedPages.Count > count)
                loadedPages.RemoveAt(0);
            if (pages.Count == 0)
            {
                var page = new FilterableItemList();
                page.PageCount = 0;
                pages.Add(page);
                page.Items = new ObservableCollection<FileEntry9>();
                page.VisibleItems = new ObservableCollection<FileEntry9>();
                loadedPages.Add(page);
            }
        }

        /// <summary>
        /// Fetches up to prefetchCount pages after the last fetched one and builds their entries
        /// right away. It returns true when more pages may follow and false at the end. When a
        /// query fails, it sets succeeded to false and returns true, so callers that store the
        /// negation in allPagesLoaded keep that flag false and stop on succeeded.
        /// </summary>
        private bool LoadNextPages(out bool succeeded)
        {
            succeeded = true;
            if (FileSystemSyncView.IsInitialized && RoleSource == null || !FileSystemSyncView.IsInitialized && AccountSource == null)
                return false;
            // Stops when as many pages exist as PageCount; reading PageCount may go through the
            // Dispatcher.
            if (pages.Count == PageCount)
                return false;
            // The last page's StorageContext is its last record. Passing that record to GetItems
            // makes the source's key filter start after it, while null means start from the first
            // record.
            StorageContext last = null;
            if (pages != null && pages.Count > 0)
                last = pages[pages.Count - 1].StorageContext;
            IEnumerable<AccessRoleRecord> roles = null;
            IEnumerable<LegacyAccessRoleRecord> legacyRoles = null;
            int i;
            for (i = 0; i < prefetchCount; i++)
            {
                var records = new List<StorageContext>();
                if (!FileSystemSyncView.IsInitialized)
                {
                    legacyRoles = AccountSource.GetItems(last, out succeeded);
                    if (!succeeded)
                        return true;
                    // Deleted records are skipped, and at most CurrentPageIndex records are taken
                    // for this page.
                    legacyRoles = legacyRoles.Where(d => !((RecordBase)d).IsDeleted).Take(CurrentPageIndex);
                    foreach (LegacyAccessRoleRecord record in legacyRoles)
                        records.Add(record);
                }
                else
                {
                    roles = RoleSource.GetItems(last, out succeeded);
                    if (!succeeded)
                        return true;
                    roles = roles.Where(d => !((RecordBase)d).IsDeleted).Take(CurrentPageIndex);
                    // An exception while enumerating shows a warning and keeps the records read so
                    // far as a partial page.
                    try
                    {
                        foreach (AccessRoleRecord record in roles)
                            records.Add(record);
                    }
                    catch
                    {
                        MessageBox.Show(StringResources.ForeignObjNullWarning);
                    }
                }
                // No records left, so the end is reported.
                if (records.Count == 0)
                    return false;
                var page = new FilterableItemList();
                page.IsLoaded = true;
                // Index of the page in pages, since the page is appended below.
                page.PageCount = pages.Count;
                // This record becomes the key that the next page's query starts after.
                last = records[records.Count - 1];
                page.SortColumn = RootDepth;
                page.PreviousSortDirections[RootDepth] = IsAscending ? FilterableItemList.SortDirection.Ascending : FilterableItemList.SortDirection.Descending;
                page.ItemAdded = SearchContext;
                page.ViewState = this;
                // Anchor and focus are new entries wrapping the first and last record, separate
                // from the entries put into Items.
                page.FocusedItem = new FileEntry9(last);
                page.AnchorItem = new FileEntry9(records[0]);
                page.Items = new ObservableCollection<FileEntry9>();
                FileEntry9 entry = null;
                foreach (var t in records)
                {
                    var d = t;
                    // Pinned records reuse one cached entry per RoleId and only refresh its
                    // Entity; unpinned records get a fresh entry on every load.
                    if (((RecordBase)d).IsPinned)
                    {
                        if (itemCache.TryGetValue(d.RoleId.ToString(), out entry))
                            entry.Entity = d;
                        else
                        {
                            entry = new FileEntry9(d);
                            itemCache.Add(d.RoleId.ToString(), entry);
                        }
                    }
                    else
                        entry = new FileEntry9(d);
                    entry.Page = page;
                    if (!FileSystemSyncView.IsInitialized)
                        entry.QuerySource = AccountSource;
                    else
                        entry.QuerySource = RoleSource;
                    if (!entry.IsDeleted)
                        page.Items.Add(entry);
                }
                // The first page (index 0) takes the pendingItems collection as its ArchivedItems
                // and lists those of its entries that are not deleted or already present;
                // pendingItems itself stays set.
                if (page.PageCount == 0 && pendingItems != null)
                {
                    page.ArchivedItems = pendingItems;
                    foreach (var item in pendingItems)
                        if (!item.IsDeleted && !page.Items.Contains(item))
                            page.Items.Add(item);
                }
                pages.Add(page);
                page.StorageContext = last;
                // A short page is the last one. Example with pageSize 10: a page of 7 records ends
                // loading.
                if (records.Count < pageSize)
                    return false;
            }
            // After a full run, more pages may remain only while fewer pages exist than the cached
            // PageCount. Example: PageCount 3, prefetchCount 3 and three full pages: 3 < 3 is
            // false, so loading is complete.
            return i == prefetchCount && pages.Count < pageCountCache;
        }

        /// <summary>
        /// Pages like LoadNextPages, but each page keeps its filtered query in StoredFolders or
        /// StoredFiles instead of building entries, and AddPage materializes it later. The query is
        /// enumerated here to find its last record and its size, and again when AddPage runs. Pages
        /// are created and registered on the Dispatcher thread.
        /// </summary>
        private bool PrefetchNextPages(out bool succeeded)
        {
            succeeded = true;
            if (FileSystemSyncView.IsInitialized && RoleSource == null || !FileSystemSyncView.IsInitialized && AccountSource == null)
                return false;
            if (pages.Count == PageCount)
                return false;
            StorageContext last = null;
            if (pages != null && pages.Count > 0)
                last = pages[pages.Count - 1].StorageContext;
            IEnumerable<AccessRoleRecord> roles = null;
            IEnumerable<LegacyAccessRoleRecord> legacyRoles = null;
            int i;
            for (i = 0; i < prefetchCount; i++)
            {
                var s = 0;
                var page = CreatePage();
                if (!FileSystemSyncView.IsInitialized)
                {
                    legacyRoles = AccountSource.GetItems(last, out succeeded);
                    if (!succeeded)
                        return true;
                    legacyRoles = legacyRoles.Where(d => !((RecordBase)d).IsDeleted).Take(CurrentPageIndex);
                    // An empty query marks the end; FirstOrDefault runs the query once just to
                    // test this.
                    if (legacyRoles.FirstOrDefault() == null)
                        return false;
                    page.StoredFolders = legacyRoles;
                    // Enumerates the page to find its last record, which is the key for the next
                    // page, and to count the records in s.
                    foreach (LegacyAccessRoleRecord record in legacyRoles)
                    {
                        last = record;
                        s++;
                    }
                }
                else
                {
                    roles = RoleSource.GetItems(last, out succeeded);
                    if (!succeeded)
                        return true;
                    roles = roles.Where(d => !((RecordBase)d).IsDeleted).Take(CurrentPageIndex);
                    if (roles.FirstOrDefault() == null)
                        return false;
                    page.StoredFiles = roles;
                    foreach (AccessRoleRecord record in roles)
                    {
                        last = record;
                        s++;
                    }
                }
                // Registering gives the page its index and empty Items before it joins pages; its
                // StorageContext is set afterwards.
                RegisterPage(page);
                page.StorageContext = last;
                // As in LoadNextPages, fewer than pageSize records marks the last page.
                if (s < pageSize)
                    return false;
            }
            return i == prefetchCount && pages.Count < pageCountCache;
        }

        /// <summary>
        /// Creates the page on the Dispatcher thread, the same thread as this view.
        /// </summary>
        private FilterableItemList CreatePage()
        {
            if (!Dispatcher.CheckAccess())
            {
                return (FilterableItemList)Dispatcher.Invoke(new CreatePageDelegate(CreatePage));
            }
            return new FilterableItemList();
        }

        /// <summary>
        /// Gives a prefetched page its index, sort settings, callbacks and an empty Items
        /// collection, then appends it to pages, always on the Dispatcher thread.
        /// </summary>
        private void RegisterPage(FilterableItemList page)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new AddPageDelegate(RegisterPage), page);
                return;
            }
            page.PageCount = pages.Count;
            page.SortColumn = RootDepth;
            page.PreviousSortDirections[RootDepth] = IsAscending ? FilterableItemList.SortDirection.Ascending : FilterableItemList.SortDirection.Descending;
            page.ItemAdded = SearchContext;
            page.ViewState = this;
            page.Items = new ObservableCollection<FileEntry9>();
            pages.Add(page);
        }

        /// <summary>
        /// Builds the entries of a page registered by PrefetchNextPages. A page already marked
        /// loaded is left alone, and a page is marked loaded before its stored query is read, so a
        /// page without a stored query is not tried again. Entries are made as in LoadNextPages,
        /// anchor and focus point at the page's actual first and last entries, and page 0 also
        /// takes in pendingItems.
        /// </summary>
        public void AddPage(IPageSource page)
        {
            if (page.IsLoaded)
                return;
            var list = page as FilterableItemList;
            list.IsLoaded = true;
            var records = new List<StorageContext>();
            if (!FileSystemSyncView.IsInitialized)
            {
                if (list.StoredFolders == null)
                    return;
                foreach (LegacyAccessRoleRecord record in list.StoredFolders)
                    records.Add(record);
            }
            else
            {
                if (list.StoredFiles == null)
                    return;
                // A failure while enumerating shows the warning and keeps the records already
                // read.
                try
                {
                    foreach (AccessRoleRecord record in list.StoredFiles)
                        records.Add(record);
                }
                catch
                {
                    MessageBox.Show(StringResources.ForeignObjNullWarning);
                }
            }
            FileEntry9 temp = null;
            foreach (var item in records)
            {
                if (((RecordBase)item).IsPinned)
                {
                    if (itemCache.TryGetValue(item.RoleId.ToString(), out temp))
                        temp.Entity = item;
                    else
                    {
                        temp = new FileEntry9(item);
                        itemCache.Add(item.RoleId.ToString(), temp);
                    }
                }
                else
                    temp = new FileEntry9(item);
                temp.Page = list;
                if (!FileSystemSyncView.IsInitialized)
                    temp.QuerySource = AccountSource;
                else
                    temp.QuerySource = RoleSource;
                if (!temp.IsDeleted)
                    list.Items.Add(temp);
            }
            // Anchor and focus here are the page's own first and last entries, so an empty page
            // leaves them unchanged.
            if (list.Items.Count > 0)
            {
                list.AnchorItem = list.Items[0];
                list.FocusedItem = list.Items[list.Items.Count - 1];
            }
            if (list.PageCount == 0 && pendingItems != null)
            {
                list.ArchivedItems = pendingItems;
                foreach (var item in pendingItems)
                    if (!item.IsDeleted && !list.Items.Contains(item))
                        list.Items.Add(item);
            }
        }

        /// <summary>
        /// Looks the record up by RoleId text in the active source and attaches it to the given
        /// entry when found. The entry gets the source as its QuerySource either way, unless no
        /// source is available.
        /// </summary>
        public void AttachByName(FileEntry9 item, string roleId)
        {
            QuerySourceBase query = null;
            if (!FileSystemSyncView.IsInitialized)
                query = AccountSource;
            else
                query = RoleSource;
            if (query != null)
            {
                var found = query.FindByKey(roleId);
                if (found != null)
                    item.Entity = found;
                item.QuerySource = query;
            }
        }

        /// <summary>
        /// Finds a record by RoleId text and returns its shared entry. An existing cached entry
        /// gets the record as its new Entity; otherwise a new entry is created and cached. The
        /// result is null when the record is not found.
        /// </summary>
        public FileEntry9 FindItemByName(string roleId)
        {
            QuerySourceBase query = null;
            if (!FileSystemSyncView.IsInitialized)
                query = AccountSource;
            else
                query = RoleSource;
            if (query == null)
                return null;
            var found = query.FindByKey(roleId);
            if (found != null)
            {
                FileEntry9 item;
                if (itemCache.TryGetValue(found.RoleId.ToString(), out item))
                    item.Entity = found;
                else
                {
                    item = new FileEntry9(found);
                    itemCache.Add(found.RoleId.ToString(), item);
                }
                item.QuerySource = query;
                return item;
            }
            return null;
        }

        /// <summary>
        /// Installs a fresh view as FileSystemSyncView.PendingView, then either drops the role
        /// buffer or commits every entry. Saving enumerates PageItems, which fetches and walks all
        /// pages window by window, and commits each entry and clears its Filters before buffering
        /// is switched off. The shared item cache is cleared in both cases.
        /// </summary>
        public void SetAutoSave(bool save)
        {
            FileSystemSyncView.PendingView = new PagedRecordView();
            if (!save)
                FileSystemVShellDataContext.Current.RoleBuffer = null;
            else
            {
                foreach (var d in PageItems)
                {
                    d.Commit();
                    d.Filters = null;
                }
                FileSystemVShellDataContext.Current.IsBuffering = false;
            }
            itemCache.Clear();
        }

        /// <summary>
        /// Base for the record sources. It adds lookup of a record by its RoleId text and fixes the
        /// entity set and type names to one constant.
        /// </summary>
        public abstract class QuerySourceBase : IQueryCopy
        {
            public abstract StorageContext FindByKey(string roleId);
            public override string EntitySetName {
                get {
                    return "_1032952347";
                }
            }
            public override string TypeName {
                get {
                    return "_1032952347";
                }
            }
        }

        /// <summary>
        /// Source for the current-table column. It has no filter and no records of its own, and it
        /// resolves member paths by handing them to the child node's source.
        /// </summary>
        public class NullQuerySource : IQueryCopy
        {
            public override string EntitySetName {
                get {
                    return "_1032952347";
                }
            }
            public override string TypeName {
                get {
                    return "_1032952347";
                }
            }
            public override FilterExpression CreateFilter()
            {
                return null;
            }

            private FileNode[] selectedNames = null;
            public NullQuerySource(FileNode[] nodes)
            {
                selectedNames = nodes;
            }
            /// <summary>
            /// A copy keeps the same nodes and ParameterExpr.
            /// </summary>
            public override IQueryCopy Copy()
            {
                return new NullQuerySource(selectedNames)
                {
                    ParameterExpr = ParameterExpr,
                };
            }
            /// <summary>
            /// A bare name resolves to an empty path that needs the prefix; depth still counts this
            /// level.
            /// </summary>
            public override string GetMemberPath(RecordBase item, string Name, ref int depth, ref bool isMember, out bool needsPrefix, out bool succeeded)
            {
                succeeded = true;
                needsPrefix = true;
                depth++;
                return "";
            }
            /// <summary>
            /// Counts this level and asks node.Child's source for the path, so node.Child must be
            /// set.
            /// </summary>
            public override string GetMemberPath(RecordBase item, FileNode node, ref int depth, ref bool isMember, out bool needsPrefix, out bool succeeded)
            {
                depth++;
                return node.Child.SortContext.GetMemberPath(item, node.Child, ref depth, ref isMember, out needsPrefix, out succeeded);
            }
            public override string GetMemberPath(RecordBase item, FileNode node, bool Prefix, ref int depth, ref bool isMember, out bool needsPrefix, out bool succeeded)
            {
                depth++;
                return node.Child.SortContext.GetMemberPath(item, node.Child, Prefix, ref depth, ref isMember, out needsPrefix, out succeeded);
            }
        }

        /// <summary>
        /// Generic record source that builds sorted, filtered and keyset-paged queries over Source.
        /// Its static fields exist once per ItemType, so AccessRoleRecord and
        /// LegacyAccessRoleRecord sources keep separate base filters and caches, while all sources
        /// of the same record type share them.
        /// </summary>
        public abstract class TableSource<ItemType> : QuerySourceBase where ItemType : TableRecord, StorageContext
        {
            /// <summary>
            /// Stands in for a null filter as the filterCache key, because a Dictionary key cannot
            /// be null.
            /// </summary>
            private static FilterExpression defaultFilter = new RoleExpression();
            /// <summary>
            /// Maps a filter to a list holding, in that order, its combined expression, its title
            /// and its compiled function. The entries already include the base filter, which is why
            /// SetBaseFilter clears the cache.
            /// </summary>
            protected static Dictionary<FilterExpression, ArrayList> filterCache = new Dictionary<FilterExpression, ArrayList>();
            /// <summary>
            /// Maps the text "RoleId_(key values)" of a page's last record to a list holding the
            /// key filter expression, its compiled function and the parameter it was built with.
            /// </summary>
            protected static Dictionary<string, ArrayList> keyFilterCache = new Dictionary<string, ArrayList>();
            /// <summary>
            /// AND of every filter passed to SetBaseFilter since it was last cleared;
            /// baseFilterFunc is its compiled form.
            /// </summary>
            protected static Expression<Func<ItemType, bool>> baseFilter = null;
            protected static Func<ItemType, bool> baseFilterFunc = null;
            public abstract IEnumerable<ItemType> GetItems(StorageContext lastItem, out bool succeeded);
            /// <summary>
            /// Records to query; RoleSource and AccountSource assign it on every read.
            /// </summary>
            public IEnumerable<ItemType> Source = null;
            /// <summary>
            /// Lambda parameter that GetItems reuses when no filterExpression supplies one; it is
            /// created on first need.
            /// </summary>
            protected ParameterExpression parameter = null;
            protected FilterExpression pendingFilter = null;
            protected FilterExpression appliedFilter = null;
            protected Expression<Func<ItemType, bool>> filterExpression = null;
            protected Func<ItemType, bool> filterFunc = null;
            /// <summary>
            /// Only List sources and queryable sources, such as LINQ to SQL tables, accept inserts
            /// and deletes; the view's submit and discard methods return early otherwise.
            /// </summary>
            public bool IsEditable
            {
                get
                {
                    return Source is IQueryable<ItemType> || Source is List<ItemType>;
                }
            }
            /// <summary>
            /// Description text produced while building the current filter and cached with it in
            /// filterCache.
            /// </summary>
            public string Title = "";
            public override FilterExpression CreateFilter()
            {
                return new RoleExpression();
            }

            /// <summary>
            /// Builds the predicate that keeps only records after lastItem, which lets each page
            /// start after the previous one. With no lastItem, as for the first page, both outputs
            /// stay null. A cached result is reused only when it was built with the same parameter
            /// d, because its body is later combined with other expressions over that parameter;
            /// otherwise it is rebuilt and the cache entry replaced.
            /// </summary>
            protected virtual void BuildKeyFilter(StorageContext lastItem, string[] Keys, ParameterExpression d, out Expression<Func<ItemType, bool>> keyFilter, out Func<ItemType, bool> keyFilterFunc, out bool succeeded)
            {
                succeeded = true;
                keyFilter = null;
                keyFilterFunc = null;
                if (lastItem != null)
                {
                    var keyValues = GetKeyValues(lastItem, Keys, out succeeded);
                    if (!succeeded)
                        return;
                    // Example: a last record with RoleId 7 and key values text K gives the cache
                    // key "7_(K)".
                    var cacheKey = lastItem.RoleId + "_(" + keyValues + ")";
                    ArrayList list = null;
                    if (!keyFilterCache.TryGetValue(cacheKey, out list) || list[2] as ParameterExpression != d)
                    {
                        var root = CreateFilter();
                        var parsed = ParseKeyFilter(root, keyValues);
                        // The parsed key filter is used only when ParseKeyFilter hands back the
                        // same root object; otherwise there is no key filter and nothing is
                        // cached.
                        if (parsed != null && root == parsed)
                        {
                            // lastItem is embedded as a constant, so the compiled predicate
                            // compares each record with that fixed record.
                            var constant = Expression.Constant(lastItem);
                            string text;
                            var body = parsed.ToExpression(d, constant, false, out text);
                            keyFilter = Expression.Lambda<Func<ItemType, bool>>(body, d);
                            keyFilterFunc = keyFilter.Compile();
                            if (list == null)
                            {
                                list = new ArrayList();
                                list.Add(keyFilter);
                                list.Add(keyFilterFunc);
                                list.Add(d);
                                keyFilterCache.Add(cacheKey, list);
                            }
                            else
                            {
                                list[0] = keyFilter;
                                list[1] = keyFilterFunc;
                                list[2] = d;
                            }
                        }
                    }
                    else
                    {
                        keyFilter = list[0] as Expression<Func<ItemType, bool>>;
                        keyFilterFunc = list[1] as Func<ItemType, bool>;
                    }
                }
            }

            /// <summary>
            /// Maps a column name to its member path: this source's Path plus the property name,
            /// behind a fixed prefix. Example: with Path "AccountSystemRef.", RoleName yields the
            /// prefix followed by "AccountSystemRef.RoleName". An unknown name sets succeeded to
            /// false and returns an empty string.
            /// </summary>
            public override string GetMemberPath(RecordBase item, string Name, ref int depth, ref bool isMember, out bool needsPrefix, out bool succeeded)
            {
                needsPrefix = true;
                succeeded = true;
                var resolved = ResolveItem(item, false);
                switch (Name)
                {
                    case "RoleID":
                        {
                            isMember = true;
                            return "_2049591891." + Path + "RoleId";
                        }
                    case "AccountSysID":
                        {
                            isMember = true;
                            return "_2049591891." + Path + "AccountSysId";
                        }
                    case "RoleName":
                        {
                            isMember = true;
                            return "_2049591891." + Path + "RoleName";
                        }
                }
                succeeded = false;
                return "";
            }
            /// <summary>
            /// Delegates to the node overload with the prefix included.
            /// </summary>
            public override string GetMemberPath(RecordBase item, FileNode node, ref int depth, ref bool isMember, out bool needsPrefix, out bool succeeded)
            {
                return GetMemberPath(item, node, true, ref depth, ref isMember, out needsPrefix, out succeeded);
            }

            /// <summary>
            /// Does the same mapping for a node, where Prefix false leaves out the fixed prefix. An
            /// AccountSystemRef node descends into its child: the child source's Path becomes this
            /// Path plus "AccountSystemRef.", depth grows by one, and the child is asked without
            /// the prefix. The prefix is added here only if the child reports that it is needed,
            /// and a reference node without a child fails.
            /// </summary>
            public override string GetMemberPath(RecordBase item, FileNode node, bool Prefix, ref int depth, ref bool isMember, out bool needsPrefix, out bool succeeded)
            {
                needsPrefix = true;
                succeeded = true;
                var resolved = ResolveItem(item, node.ColumnSource != null && node.ColumnSource.IsGroupOnly);
                switch (node.Name)
                {
                    case "RoleID":
                        {
                            isMember = true;
                            if (Prefix)
                                return "_2049591891." + Path + "RoleId";
                            return Path + "RoleId";
                        }
                    case "AccountSysID":
                        {
                            isMember = true;
                            if (Prefix)
                                return "_2049591891." + Path + "AccountSysId";
                            return Path + "AccountSysId";
                        }
                    case "RoleName":
                        {
                            isMember = true;
                            if (Prefix)
                                return "_2049591891." + Path + "RoleName";
                            return Path + "RoleName";
                        }
                    case "AccountSystemRef":
                        {
                            if (node.Child == null)
                            {
                                succeeded = false;
                                return null;
                            }
                            depth++;
                            var previousPath = node.Child.SortContext.Path;
                            node.Child.SortContext.Path = Path + "AccountSystemRef.";
                            string result = "";
                            if (!FileSystemSyncView.IsInitialized)
                            {
                                if (Prefix)
                                {
                                    var path = node.Child.SortContext.GetMemberPath(resolved, node.Child, false, ref depth, ref isMember, out needsPrefix, out succeeded);
                                    if (needsPrefix)
                                        result = "_2049591891." + path;
                                    else
                                        result = path;
                                }
                                else
                                    result = node.Child.SortContext.GetMemberPath(resolved, node.Child, false, ref depth, ref isMember, out needsPrefix, out succeeded);
                            }
                            else
                            {
                                if (Prefix)
                                {
                                    var path = node.Child.SortContext.GetMemberPath(resolved, node.Child, false, ref depth, ref isMember, out needsPrefix, out succeeded);
                                    if (needsPrefix)
                                        result = "_2049591891." + path;
                                    else
                                        result = path;
                                }
                                else
                                    result = node.Child.SortContext.GetMemberPath(resolved, node.Child, false, ref depth, ref isMember, out needsPrefix, out succeeded);
                            }
                            if (!succeeded)
                                return null;
                            return result;
                        }
                }
                succeeded = false;
                return "";
            }
            /// <summary>
            /// Follows Path from item by reflection to the record this source describes. An empty
            /// Path returns item itself. Otherwise all dotted members are read in turn, or, with
            /// last set, only the final member is read from item. Example: Path "AccountSystemRef."
            /// reads item.AccountSystemRef.
            /// </summary>
            protected ItemType ResolveItem(RecordBase item, bool last)
            {
                if (Path.Trim() == "")
                    return item as ItemType;
                var members = Path.TrimEnd('.').Split('.');
                object o = item;
                if (last)
                {
                    var p = o.GetType().GetProperty(members[members.Length - 1]);
                    o = p.GetValue(o, null);
                }
                else
                {
                    for (var i = 0; i < members.Length; i++)
                    {
                        var p = o.GetType().GetProperty(members[i]);
                        o = p.GetValue(o, null);
                    }
                }
                return o as ItemType;
            }

            public void ApplyFilter(FilterExpression filter)
            {
                ApplyFilter(filter, false);
            }

            /// <summary>
            /// Builds and caches the predicate for filter combined with the base filter. With a
            /// base filter, a record passes when it is not hidden or satisfies the base filter, and
            /// it must also satisfy filter when one is given. Without a base filter, filter alone
            /// applies, and a null filter leaves filterExpression null so queries are unfiltered.
            /// refresh forces a rebuild that replaces the cached entry.
            /// </summary>
            public void ApplyFilter(FilterExpression filter, bool refresh)
            {
                pendingFilter = filter;
                ArrayList list = null;
                var key = filter != null ? filter : defaultFilter;
                if (refresh || !filterCache.TryGetValue(key, out list))
                {
                    list = new ArrayList();
                    ParameterExpression p = null;
                    Expression s = null;
                    Expression<Func<ItemType, bool>> lambda = null;
                    if (filter != null)
                    {
                        // Reusing the base filter's parameter lets the bodies of both lambdas be
                        // joined into one expression.
                        p = baseFilter == null ? Expression.Parameter(typeof(ItemType), "d") : baseFilter.Parameters[0];
                        s = filter.ToExpression(p, out Title);
                        lambda = Expression.Lambda<Func<ItemType, bool>>(s, p);
                    }
                    else
                        lambda = null;
                    if (baseFilter == null)
                    {
                        filterExpression = lambda;
                        filterFunc = filterExpression == null ? null : filterExpression.Compile();
                    }
                    else if (lambda != null)
                    {
                        p = baseFilter.Parameters[0];
                        // Example: a hidden record must meet the base filter, while a record that
                        // is not hidden passes this part whatever the base filter says.
                        var not = Expression.Not(Expression.PropertyOrField(p, "IsHidden"));
                        var orelse = Expression.OrElse(not, baseFilter.Body);
                        filterExpression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(orelse, lambda.Body), p);
                        filterFunc = filterExpression.Compile();
                    }
                    else
                    {
                        p = baseFilter.Parameters[0];
                        var not = Expression.Not(Expression.PropertyOrField(p, "IsHidden"));
                        var orelse = Expression.OrElse(not, baseFilter.Body);
                        filterExpression = Expression.Lambda<Func<ItemType, bool>>(orelse, p);
                        filterFunc = filterExpression.Compile();
                    }
                    list.Add(filterExpression);
                    list.Add(Title);
                    list.Add(filterFunc);
                    // After a failed lookup the key is absent, so Add is used; with refresh, an
                    // existing entry is overwritten instead.
                    if (!refresh || !filterCache.ContainsKey(key))
                        filterCache.Add(key, list);
                    else
                        filterCache[key] = list;
                }
                else
                {
                    // On a cache hit, the expression, title and compiled function stored for this
                    // filter are restored.
                    filterExpression = list[0] as Expression<Func<ItemType, bool>>;
                    Title = list[1] as string;
                    filterFunc = list[2] as Func<ItemType, bool>;
                }
                appliedFilter = filter;
            }
            /// <summary>
            /// Adds filter to the shared base filter of this record type and returns its
            /// description; null removes the base filter and returns an empty string. Each call
            /// clears filterCache, because the cached predicates contain the old base filter.
            /// Example: calls with A and then B leave the base filter as A AND B, built over one
            /// shared parameter.
            /// </summary>
            public static string SetBaseFilter(FilterExpression filter)
            {
                if (filter == null)
                {
                    if (filterCache != null)
                        filterCache.Clear();
                    baseFilter = null;
                    baseFilterFunc = null;
                    return "";
                }
                if (filterCache != null)
                    filterCache.Clear();
                string description = null;
                ParameterExpression p = null;
                Expression body = null;
                if (baseFilter == null)
                {
                    p = Expression.Parameter(typeof(ItemType), "d");
                    body = filter.ToExpression(p, true, out description);
                    baseFilter = Expression.Lambda<Func<ItemType, bool>>(body, p);
                    baseFilterFunc = baseFilter.Compile();
                }
                else
                {
                    p = baseFilter.Parameters[0];
                    body = filter.ToExpression(p, true, out description);
                    var combined = Expression.AndAlso(baseFilter.Body, body);
                    baseFilter = Expression.Lambda<Func<ItemType, bool>>(combined, p);
                    baseFilterFunc = baseFilter.Compile();
                }
                return description;
            }
            public void RemoveCachedFilter(FilterExpression key)
            {
                filterCache.Remove(key);
            }

            /// <summary>
            /// Counts matching records. Queryable sources get the filter expression so the provider
            /// can translate it, and other sources use the compiled function. Any exception is
            /// shown in a message box and 0 is returned.
            /// </summary>
            public int CountItems()
            {
                try
                {
                    if (filterExpression == null)
                    {
                        if (Source is IQueryable<ItemType>)
                            return (Source as IQueryable<ItemType>).AsQueryable().Select(d => d).Count();
                        return Source.Select(d => d).Count();
                    }
                    else
                    {
                        if (Source is IQueryable<ItemType>)
                            return (Source as IQueryable<ItemType>).AsQueryable().Select(d => d).Where(filterExpression).Count();
                        return Source.Select(d => d).Where(filterFunc).Count();
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message);
                }
                return 0;
            }

            /// <summary>
            /// Queues the entity for insertion on a LINQ to SQL Table, which writes it on the next
            /// SubmitChanges of its DataContext, or adds it directly to a List source; other
            /// sources are left unchanged.
            /// </summary>
            public void InsertOnSubmit(ItemType entity)
            {
                if (IsEditable)
                {
                    if (Source is Table<ItemType>)
                        (Source as Table<ItemType>).InsertOnSubmit(entity);
                    else if (Source is List<ItemType>)
                        (Source as List<ItemType>).Add(entity);
                }
            }
            /// <summary>
            /// Counterpart of InsertOnSubmit for deletion: Table sources queue the delete, and List
            /// sources remove the entity at once.
            /// </summary>
            public void DeleteOnSubmit(ItemType entity)
            {
                if (IsEditable)
                {
                    if (Source is Table<ItemType>)
                        (Source as Table<ItemType>).DeleteOnSubmit(entity);
                    else if (Source is List<ItemType>)
                        (Source as List<ItemType>).Remove(entity);
                }
            }
            /// <summary>
            /// Changes only an EntitySet source whose values are loaded or assigned; for any other
            /// source, this method and RemoveFromSet do nothing.
            /// </summary>
            public void AddToSet(ItemType entity)
            {
                if (Source is EntitySet<ItemType>)
                {
                    var entitySet = Source as EntitySet<ItemType>;
                    if (entitySet.HasLoadedOrAssignedValues)
                        entitySet.Add(entity);
                }
            }
            public void RemoveFromSet(ItemType entity)
            {
                if (Source is EntitySet<ItemType>)
                {
                    var entitySet = Source as EntitySet<ItemType>;
                    if (entitySet.HasLoadedOrAssignedValues)
                        entitySet.Remove(entity);
                }
            }

            /// <summary>
            /// Looks up a non-deleted record by RoleId text, honouring the base filter when one is
            /// set. In initialized mode, non-queryable lookups use the data context's RoleIndex
            /// instead of Source. Other lookups use SingleOrDefault, which throws when more than
            /// one record matches; no match returns null.
            /// </summary>
            public override StorageContext FindByKey(string roleId)
            {
                ItemType item = default(ItemType);
                AccessRoleRecord cached;
                if (baseFilter == null)
                {
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (FileSystemVShellDataContext.Current.RoleIndex.TryGetValue(roleId, out cached) && !cached.IsDeleted)
                            return cached;
                    }
                    else
                        item = Source.Where(d => d.RoleId == roleId && !d.IsDeleted).SingleOrDefault();
                }
                else
                {
                    // Queryable sources get the base filter as an expression so that it can be
                    // translated together with the query.
                    if (Source is IQueryable<ItemType>)
                        item = (Source as IQueryable<ItemType>).AsQueryable().Where(d => d.RoleId == roleId && !d.IsDeleted).Where(baseFilter).SingleOrDefault();
                    else
                    {
                        if (FileSystemSyncView.IsInitialized)
                        {
                            if (FileSystemVShellDataContext.Current.RoleIndex.TryGetValue(roleId, out cached) && !cached.IsDeleted && baseFilterFunc((object)cached as ItemType))
                                return cached;
                        }
                        else
                            item = Source.Where(d => d.RoleId == roleId && !d.IsDeleted).Where(baseFilterFunc).SingleOrDefault();
                    }
                }
                return item;
            }
        }
        private delegate FilterableItemList CreatePageDelegate();
        private delegate int CountPagesDelegate();
        private delegate void InsertPagesDelegate(int start, int count);
        private delegate void AddPageDelegate(FilterableItemList page);

        /// <summary>
        /// Source ordered by RoleId. GetItems sorts Source by RoleId in QueryContext's direction
        /// and lets QueryContext.Child add its ordering. It then appends an ordering for each
        /// selected column not already in the chain, and finally restricts the result to records
        /// after lastItem that match the filter.
        /// </summary>
        public class AscendingKeySource<ItemType> : TableSource<ItemType> where ItemType : TableRecord, StorageContext
        {
            protected string[] selectedNames = null;
            public AscendingKeySource(string[] names)
            {
                selectedNames = names;
            }
            /// <summary>
            /// A copy shares the selected names and ParameterExpr; its filter fields and Source
            /// start unset.
            /// </summary>
            public override IQueryCopy Copy()
            {
                return new AscendingKeySource<ItemType>(selectedNames)
                {
                    ParameterExpr = ParameterExpr,
                };
            }
            public override IEnumerable<ItemType> GetItems(StorageContext lastItem, out bool succeeded)
            {
                succeeded = true;
                IEnumerable<ItemType> list = null;
                if (QueryContext.IsAscending)
                {
                    // Queryable sources stay queryable, so later orderings and filters are
                    // translated by the provider.
                    if (Source is IQueryable<ItemType>)
                    {
                        var queryable = (Source as IQueryable<ItemType>).AsQueryable();
                        list = queryable.OrderBy(d => d.RoleId);
                    }
                    else
                    {
                        list = Source.OrderBy(d => d.RoleId);
                    }
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        var queryable = (Source as IQueryable<ItemType>).AsQueryable();
                        list = queryable.OrderByDescending(d => d.RoleId);
                    }
                    else
                    {
                        list = Source.OrderByDescending(d => d.RoleId);
                    }
                }
                if (QueryContext.Child != null)
                {
                    QueryContext.Child.ItemAppender.ApplySort(ref list, out succeeded);
                    if (!succeeded)
                        return null;
                }
                if (selectedNames != null && selectedNames.Length > 0)
                {
                    // Only selected columns that are not group-only and not already in
                    // QueryContext.Chain add an ordering, so no column is sorted twice.
                    var en = from d in QueryContext.Columns where selectedNames.Contains(d.Name) select d;
                    var arr = QueryContext.Chain;
                    foreach (var item in en)
                    {
                        if (item.IsGroupOnly || (item.ColumnSource != null && item.ColumnSource.IsGroupOnly))
                            continue;
                        bool has = false;
                        foreach (var o in arr)
                        {
                            if (o.Name == item.Name)
                            {
                                has = true;
                                break;
                            }
                        }
                        if (!has)
                        {
                            AppendResult appended;
                            item.ItemAppender.Append<ItemType>(ref list, QueryContext.IsAscending, out appended, out succeeded);
                            if (!succeeded)
                                return null;
                        }
                    }
                }
                Expression<Func<ItemType, bool>> keyFilter = null;
                Func<ItemType, bool> combined = null;
                Func<ItemType, bool> keyFilterFunc = null;
                // Uses the filter's parameter when there is one, so that the key filter body and
                // the filter body refer to the same parameter and can be joined; otherwise it uses
                // a parameter cached on this source.
                var param = filterExpression != null ? filterExpression.Parameters[0] : (parameter = parameter == null ? Expression.Parameter(typeof(ItemType), "d") : parameter);
                BuildKeyFilter(lastItem, selectedNames, param, out keyFilter, out keyFilterFunc, out succeeded);
                if (!succeeded)
                    return null;
                // Key filter and filter are combined with AND. With no key filter, the filter
                // alone is used, and with neither, no Where is added.
                if (filterExpression != null)
                {
                    if (keyFilter != null)
                    {
                        keyFilter = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(keyFilter.Body, filterExpression.Body), param);
                        combined = d => keyFilterFunc(d) && filterFunc(d);
                    }
                    else
                    {
                        keyFilter = filterExpression;
                        keyFilterFunc = filterFunc;
                    }
                }
                if (keyFilter != null)
                {
                    // Queryable lists get the expression; enumerable lists get the compiled
                    // functions, combined when both apply.
                    if (list is IQueryable<ItemType>)
                        list = (list as IQueryable<ItemType>).Where(keyFilter);
                    else
                        list = list.Where(combined != null ? combined : keyFilterFunc);
                }
                return list;
            }
        }
        /// <summary>
        /// Builds queries the same way as AscendingKeySource but orders by RoleName first.
        /// BuildElements passes {"RoleID"} as the selected names, so when QueryContext.Columns has
        /// that column outside the chain, RoleId is added as a later ordering and breaks ties
        /// between equal names.
        /// </summary>
        public class RoleNameSource<ItemType> : TableSource<ItemType> where ItemType : TableRecord, StorageContext
        {
            protected string[] selectedNames = null;
            public RoleNameSource(string[] names)
            {
                selectedNames = names;
            }
            public override IQueryCopy Copy()
            {
                return new RoleNameSource<ItemType>(selectedNames)
                {
                    ParameterExpr = ParameterExpr,
                };
            }
            /// <summary>
            /// Follows the same steps as AscendingKeySource.GetItems, with RoleName as the first
            /// key.
            /// </summary>
            public override IEnumerable<ItemType> GetItems(StorageContext lastItem, out bool succeeded)
            {
                succeeded = true;
                IEnumerable<ItemType> list = null;
                if (QueryContext.IsAscending)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        var queryable = (Source as IQueryable<ItemType>).AsQueryable();
                        list = queryable.OrderBy(d => d.RoleName);
                    }
                    else
                    {
                        list = Source.OrderBy(d => d.RoleName);
                    }
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        var queryable = (Source as IQueryable<ItemType>).AsQueryable();
                        list = queryable.OrderByDescending(d => d.RoleName);
                    }
                    else
                    {
                        list = Source.OrderByDescending(d => d.RoleName);
                    }
                }
                if (QueryContext.Child != null)
                {
                    QueryContext.Child.ItemAppender.ApplySort(ref list, out succeeded);
                    if (!succeeded)
                        return null;
                }
                if (selectedNames != null && selectedNames.Length > 0)
                {
                    var en = from d in QueryContext.Columns where selectedNames.Contains(d.Name) select d;
                    var arr = QueryContext.Chain;
                    foreach (var item in en)
                    {
                        if (item.IsGroupOnly || (item.ColumnSource != null && item.ColumnSource.IsGroupOnly))
                            continue;
                        bool has = false;
                        foreach (var o in arr)
                        {
                            if (o.Name == item.Name)
                            {
                                has = true;
                                break;
                            }
                        }
                        if (!has)
                        {
                            AppendResult appended;
                            item.ItemAppender.Append<ItemType>(ref list, QueryContext.IsAscending, out appended, out succeeded);
                            if (!succeeded)
                                return null;
                        }
                    }
                }
                Expression<Func<ItemType, bool>> keyFilter = null;
                Func<ItemType, bool> combined = null;
                Func<ItemType, bool> keyFilterFunc = null;
                var param = filterExpression != null ? filterExpression.Parameters[0] : (parameter = parameter == null ? Expression.Parameter(typeof(ItemType), "d") : parameter);
                BuildKeyFilter(lastItem, selectedNames, param, out keyFilter, out keyFilterFunc, out succeeded);
                if (!succeeded)
                    return null;
                if (filterExpression != null)
                {
                    if (keyFilter != null)
                    {
                        keyFilter = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(keyFilter.Body, filterExpression.Body), param);
                        combined = d => keyFilterFunc(d) && filterFunc(d);
                    }
                    else
                    {
                        keyFilter = filterExpression;
                        keyFilterFunc = filterFunc;
                    }
                }
                if (keyFilter != null)
                {
                    if (list is IQueryable<ItemType>)
                        list = (list as IQueryable<ItemType>).Where(keyFilter);
                    else
                        list = list.Where(combined != null ? combined : keyFilterFunc);
                }
                return list;
            }
        }
        /// <summary>
        /// Source with no ordering of its own. The records are taken as they are, and
        /// QueryContext.ItemAppender supplies the first ordering; then the appended clause's Child
        /// and each key node's appender add theirs. The key node names also form the key columns
        /// for the page key filter.
        /// </summary>
        public class SelectAllSource<ItemType> : TableSource<ItemType> where ItemType : TableRecord, StorageContext
        {
            public override string EntitySetName {
                get {
                    return "_335992329";
                }
            }
            public override string TypeName {
                get {
                    return "_1032952347";
                }
            }
            protected FileNode[] selectedNames = null;
            public SelectAllSource(FileNode[] nodes)
            {
                selectedNames = nodes;
            }
            public override IQueryCopy Copy()
            {
                return new SelectAllSource<ItemType>(selectedNames)
                {
                    ParameterExpr = ParameterExpr,
                };
            }
            public override IEnumerable<ItemType> GetItems(StorageContext lastItem, out bool succeeded)
            {
                succeeded = true;
                IEnumerable<ItemType> list = null;
                if (QueryContext.IsAscending)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        var queryable = (Source as IQueryable<ItemType>).AsQueryable();
                        // Both directions take the records unchanged; the direction is passed on
                        // to the appenders instead.
                        list = queryable.Select(d => d);
                    }
                    else
                        list = Source.Select(d => d);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        var queryable = (Source as IQueryable<ItemType>).AsQueryable();
                        list = queryable.Select(d => d);
                    }
                    else
                        list = Source.Select(d => d);
                }
                AppendResult appended;
                QueryContext.ItemAppender.Append<ItemType>(ref list, QueryContext.IsAscending, out appended, out succeeded);
                if (!succeeded)
                    return null;
                // A clause that returned a result with a Child continues the sort through it.
                if (appended != null && appended.Child != null)
                {
                    appended.Child.ApplySort(ref list, out succeeded);
                    if (!succeeded)
                        return null;
                }
                if (selectedNames != null && selectedNames.Length > 0)
                {
                    foreach (var item in selectedNames)
                    {
                        item.ItemAppender.Append<ItemType>(ref list, QueryContext.IsAscending, out appended, out succeeded);
                        if (!succeeded)
                            return null;
                    }
                }
                Expression<Func<ItemType, bool>> keyFilter = null;
                Func<ItemType, bool> combined = null;
                Func<ItemType, bool> keyFilterFunc = null;
                var param = filterExpression != null ? filterExpression.Parameters[0] : (parameter = parameter == null ? Expression.Parameter(typeof(ItemType), "d") : parameter);
                // Collects the key node names for BuildKeyFilter.
                var t = new List<string>();
                if (selectedNames != null)
                foreach (var item in selectedNames)
                    t.Add(item.Name);
                BuildKeyFilter(lastItem, t.ToArray(), param, out keyFilter, out keyFilterFunc, out succeeded);
                if (!succeeded)
                    return null;
                if (filterExpression != null)
                {
                    if (keyFilter != null)
                    {
                        keyFilter = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(keyFilter.Body, filterExpression.Body), param);
                        combined = d => keyFilterFunc(d) && filterFunc(d);
                    }
                    else
                    {
                        keyFilter = filterExpression;
                        keyFilterFunc = filterFunc;
                    }
                }
                if (keyFilter != null)
                {
                    if (list is IQueryable<ItemType>)
                        list = (list as IQueryable<ItemType>).Where(keyFilter);
                    else
                        list = list.Where(combined != null ? combined : keyFilterFunc);
                }
                return list;
            }
        }
        /// <summary>
        /// Order clause for RoleId. Its Append methods add RoleId as the next sort key, read either
        /// from the record itself or through a member source such as a reference, and
        /// InitializeItems lists the clauses that can follow it.
        /// </summary>
        public class RoleIdOrderClause<ItemType> : AppendResult
        {
            public RoleIdOrderClause() { }
            public RoleIdOrderClause(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }
            public RoleIdOrderClause(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }
            public override AppendResult CreateInstance()
            {
                return new RoleIdOrderClause<ItemType>();
            }
            public override string Name
            {
                get
                {
                    return "RoleID";
                }
            }
            public override string Property
            {
                get
                {
                    return "RoleId";
                }
            }
            public override AppendResult Next
            {
                get
                {
                    return null;
                }
                set { }
            }
            /// <summary>
            /// Applies this clause and then any Child of the result.
            /// </summary>
            public override void ApplySort<TElement>(ref IEnumerable<TElement> Enum, out bool succeeded)
            {
                AppendResult v;
                this.Append(ref Enum, out v, out succeeded);
                if (v.Child != null && succeeded)
                    v.Child.ApplySort(ref Enum, out succeeded);
            }
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool succeeded)
            {
                this.Append(ref Enum, null, out result, out succeeded);
            }
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                succeeded = true;
                result = this;
                // A null ascending falls back to DefaultAscending.
                var asc = ascending.HasValue ? ascending.Value : DefaultAscending;
                Expression<Func<TElement, string>> expr = null;
                // The lambda parameter is the one cached on the SortContext by an earlier clause,
                // or else a new one of ItemType.
                var temp = SortContext.CachedParameter == null ? Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
                Func<TElement, string> d = null;
                // With a cached member source, the key is read through it, for example
                // d.AccountSystemRef.RoleId; otherwise it is read from the parameter itself.
                if (SortContext.CachedMemberSource == null)
                    expr = Expression.Lambda(Expression.PropertyOrField(temp, "RoleId"), temp) as Expression<Func<TElement, string>>;
                else
                    expr = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "RoleId"), temp) as Expression<Func<TElement, string>>;
                d = expr.Compile();
                // Chooses between adding a secondary key and starting a new ordering. Some query
                // types, such as the one AsQueryable returns for in-memory data, implement
                // IOrderedQueryable even when unsorted, so only a query whose expression type is
                // IOrderedQueryable gets ThenBy, and other queryables get OrderBy. In-memory
                // sequences use ThenBy when already an IOrderedEnumerable and OrderBy otherwise.
                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    if (asc)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(expr);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(expr);
                }
                else if (Enum is IQueryable<TElement>)
                {
                    if (asc)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(expr);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(expr);
                }
                else if (Enum is IOrderedEnumerable<TElement>)
                {
                    if (asc)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(d);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(d);
                }
                else
                {
                    if (asc)
                        Enum = Enum.OrderBy(d);
                    else
                        Enum = Enum.OrderByDescending(d);
                }
            }
            /// <summary>
            /// Variant used through a reference clause: the key is memberSource.RoleId, and the
            /// parameter is cached on the SortContext so later clauses build their lambdas over the
            /// same parameter.
            /// </summary>
            public override void Append<TElement>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                succeeded = true;
                result = this;
                var asc = ascending.HasValue ? ascending.Value : DefaultAscending;
                SortContext.CachedParameter = parameter;
                var temp = SortContext.CachedParameter;
                var expr = Expression.Lambda(Expression.PropertyOrField(memberSource, "RoleId"), temp) as Expression<Func<TElement, string>>;
                var d = expr.Compile();
                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    if (asc)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(expr);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(expr);
                }
                else if (Enum is IQueryable<TElement>)
                {
                    if (asc)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(expr);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(expr);
                }
                else if (Enum is IOrderedEnumerable<TElement>)
                {
                    if (asc)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(d);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(d);
                }
                else
                {
                    if (asc)
                        Enum = Enum.OrderBy(d);
                    else
                        Enum = Enum.OrderByDescending(d);
                }
            }

            /// <summary>
            /// Lists the clauses that may follow: RoleName, plus AccountSystemRef in initialized
            /// mode. Unless default sorting is disabled on this clause, the default sort is enabled
            /// on them and the first GroupMarker column of ColumnSource is added.
            /// </summary>
            protected override void InitializeItems()
            {
                var list = new List<AppendResult> {
                    new RoleNameOrderClause<ItemType>(false, false, false, false)
                };
                if (FileSystemSyncView.IsInitialized)
                    list.AddRange(new AppendResult[] { new AccountSystemRefClause<ItemType>(false, false, false) });
                if (!DisableDefaultSort)
                {
                    foreach (var clause in list)
                        clause.DisableDefaultSort = false;
                    if (ColumnSource != null)
                    {
                        foreach (var column in ColumnSource.Columns)
                        {
                            if (column is GroupMarker)
                            {
                                list.Add(column);
                                break;
                            }
                        }
                    }
                }
                Items = list.ToArray();
            }
        }
        /// <summary>
        /// Order clause for RoleName, built like RoleIdOrderClause. Its follow-up clauses are
        /// RoleId and, in initialized mode, AccountSystemRef.
        /// </summary>
        public class RoleNameOrderClause<ItemType> : AppendResult
        {
            public RoleNameOrderClause() { }
            public RoleNameOrderClause(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }
            public RoleNameOrderClause(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }
            public override AppendResult CreateInstance()
            {
                return new RoleNameOrderClause<ItemType>();
            }
            public override string Name
            {
                get
                {
                    return "RoleName";
                }
            }
            public override string Property
            {
                get
                {
                    return "RoleName";
                }
            }
            public override AppendResult Next
            {
                get
                {
                    return null;
                }
                set { }
            }
            public override void ApplySort<TElement>(ref IEnumerable<TElement> Enum, out bool succeeded)
            {
                AppendResult v;
                this.Append(ref Enum, out v, out succeeded);
                if (v.Child != null && succeeded)
                    v.Child.ApplySort(ref Enum, out succeeded);
            }
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool succeeded)
            {
                this.Append(ref Enum, null, out result, out succeeded);
            }
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                succeeded = true;
                result = this;
                // A null ascending falls back to DefaultAscending, and the same IOrderedQueryable
                // expression-type test as in RoleIdOrderClause decides between ThenBy and OrderBy.
                var asc = ascending.HasValue ? ascending.Value : DefaultAscending;
                Expression<Func<TElement, string>> keySelector = null;
                var temp = SortContext.CachedParameter == null ? Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
                Func<TElement, string> d = null;
                if (SortContext.CachedMemberSource == null)
                    keySelector = Expression.Lambda(Expression.PropertyOrField(temp, "RoleName"), temp) as Expression<Func<TElement, string>>;
                else
                    keySelector = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "RoleName"), temp) as Expression<Func<TElement, string>>;
                d = keySelector.Compile();
                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    if (asc)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
                }
                else if (Enum is IQueryable<TElement>)
                {
                    if (asc)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
                }
                else if (Enum is IOrderedEnumerable<TElement>)
                {
                    if (asc)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(d);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(d);
                }
                else
                {
                    if (asc)
                        Enum = Enum.OrderBy(d);
                    else
                        Enum = Enum.OrderByDescending(d);
                }
            }
            public override void Append<TElement>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                succeeded = true;
                result = this;
                var asc = ascending.HasValue ? ascending.Value : DefaultAscending;
                SortContext.CachedParameter = parameter;
                var temp = SortContext.CachedParameter;
                // Orders by memberSource.RoleName over the parameter cached just above, so keys
                // are read through the reference.
                var keySelector = Expression.Lambda(Expression.PropertyOrField(memberSource, "RoleName"), temp) as Expression<Func<TElement, string>>;
                var d = keySelector.Compile();
                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    if (asc)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
                }
                else if (Enum is IQueryable<TElement>)
                {
                    if (asc)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
                }
                else if (Enum is IOrderedEnumerable<TElement>)
                {
                    if (asc)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(d);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(d);
                }
                else
                {
                    if (asc)
                        Enum = Enum.OrderBy(d);
                    else
                        Enum = Enum.OrderByDescending(d);
                }
            }
            protected override void InitializeItems()
            {
                var list = new List<AppendResult> {
                    new RoleIdOrderClause<ItemType>(false, false, false, false)
                };
                if (FileSystemSyncView.IsInitialized)
                    list.AddRange(new AppendResult[] { new AccountSystemRefClause<ItemType>(false, false, false) });
                if (!DisableDefaultSort)
                {
                    foreach (var clause in list)
                        clause.DisableDefaultSort = false;
                    if (ColumnSource != null)
                    {
                        foreach (var column in ColumnSource.Columns)
                        {
                            if (column is GroupMarker)
                            {
                                list.Add(column);
                                break;
                            }
                        }
                    }
                }
                Items = list.ToArray();
            }
        }
        /// <summary>
        /// Group-only clause for the AccountSystemRef reference. It sorts nothing itself: Append
        /// passes a member source for the reference to Next, so Next orders by a member of the
        /// referenced record. Example: with Next sorting RoleName, the key becomes
        /// d.AccountSystemRef.RoleName. Without Next, the result is null and the sequence is
        /// unchanged.
        /// </summary>
        public class AccountSystemRefClause<ItemType> : AppendResult
        {
            public AccountSystemRefClause()
            {
                IsGroupOnly = true;
                DisableDefaultSort = false;
            }
            public AccountSystemRefClause(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsGroupOnly = true;
                IsNegated = isNegated;
                DisableDefaultSort = false;
            }
            public override AppendResult CreateInstance()
            {
                return new AccountSystemRefClause<ItemType>();
            }

            /// <summary>
            /// Copies share the same accountSet collection.
            /// </summary>
            public override AppendResult Copy()
            {
                var temp = base.Copy();
                (temp as AccountSystemRefClause<ItemType>).accountSet = accountSet;
                return temp;
            }
            private AppendResult next = null;
            public override string Name
            {
                get
                {
                    return "AccountSystemRef";
                }
            }
            public override string Property
            {
                get
                {
                    return "AccountSystemRef";
                }
            }
            public override AppendResult Next
            {
                get
                {
                    return next;
                }
                set
                {
                    next = value;
                }
            }
            protected AccountSystemRefCollection accountSet = null;
            public override void ApplySort<TElement>(ref IEnumerable<TElement> Enum, out bool succeeded)
            {
                AppendResult v;
                this.Append(ref Enum, out v, out succeeded);
                // result is null when there is no Next, so it is checked before its Child is used.
                if (v != null && v.Child != null && succeeded)
                    v.Child.ApplySort(ref Enum, out succeeded);
            }
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool succeeded)
            {
                this.Append(ref Enum, null, out result, out succeeded);
            }
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                succeeded = true;
                result = null;
                if (Next != null)
                {
                    var parameter = SortContext.CachedParameter == null ? Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
                    Expression memberSource;
                    if (SortContext.CachedMemberSource == null)
                        memberSource = Expression.PropertyOrField(parameter, "AccountSystemRef");
                    else
                        memberSource = Expression.PropertyOrField(SortContext.CachedMemberSource, "AccountSystemRef");
                    // Next receives the same parameter and the reference as its member source, so
                    // its lambda reads through the reference.
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = memberSource;
                    Next.Append(parameter, memberSource, ref Enum, ascending, out result, out succeeded);
                }
            }
            /// <summary>
            /// Nested use: caches the incoming parameter and member source on this clause, extends
            /// the member source by AccountSystemRef, and hands both to Next. For example, a member
            /// source of d.AccountSystemRef becomes d.AccountSystemRef.AccountSystemRef before Next
            /// adds its property.
            /// </summary>
            public override void Append<TElement>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                succeeded = true;
                result = null;
                if (Next != null)
                {
                    SortContext.CachedParameter = parameter;
                    SortContext.CachedMemberSource = memberSource;
                    memberSource = Expression.PropertyOrField(memberSource, "AccountSystemRef");
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = memberSource;
                    Next.Append(parameter, memberSource, ref Enum, ascending, out result, out succeeded);
                }
            }
            /// <summary>
            /// Offers the columns of an AccountSystemRefCollection, built with its current-table
            /// entry, as the clauses that can follow, in SortedItems order and with the default
            /// sort enabled.
            /// </summary>
            protected override void InitializeItems()
            {
                accountSet = new AccountSystemRefCollection();
                accountSet.BuildElements(true);
                var list = new List<AppendResult>();
                foreach (var node in accountSet.SortedItems)
                {
                    list.Add(node.ItemAppender);
                    node.ItemAppender.DisableDefaultSort = false;
                }
                Items = list.ToArray();
            }
        }
        /// <summary>
        /// Group marker for the current table. It passes sorting on to Next with no member source,
        /// so Next sorts on the record itself rather than through a reference, and it has no
        /// follow-up clauses.
        /// </summary>
        public class CurrentTableClause<ItemType> : GroupMarker
        {
            public override string EntitySetName {
                get {
                    return "_1032952347";
                }
            }
            private AppendResult next = null;
            public CurrentTableClause()
            {
                IsGroupOnly = true;
            }
            public override string Name
            {
                get
                {
                    return "CurrentTable";
                }
            }
            public override string Property
            {
                get
                {
                    return "CurrentTable";
                }
            }
            public override AppendResult Next
            {
                get
                {
                    return next;
                }
                set
                {
                    next = value;
                }
            }
            public override AppendResult CreateInstance()
            {
                return new CurrentTableClause<ItemType>();
            }
            public override void ApplySort<TElement>(ref IEnumerable<TElement> Enum, out bool succeeded)
            {
                AppendResult v;
                this.Append(ref Enum, out v, out succeeded);
                if (v != null && v.Child != null && succeeded)
                    v.Child.ApplySort(ref Enum, out succeeded);
            }
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool succeeded)
            {
                this.Append(ref Enum, null, out result, out succeeded);
            }
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                succeeded = true;
                result = null;
                if (Next != null)
                {
                    Next.SortContext.CachedParameter = SortContext.CachedParameter;
                    // Clearing the member source makes Next read the key directly from the
                    // parameter.
                    Next.SortContext.CachedMemberSource = null;
                    Next.Append(ref Enum, ascending, out result, out succeeded);
                }
            }
            public override void Append<TElement>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                succeeded = true;
                result = null;
                if (Next != null)
                {
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = null;
                    Next.Append(ref Enum, ascending, out result, out succeeded);
                }
            }
            protected override void InitializeItems()
            {
            }
        }

        /// <summary>
        /// Reacts to association changes for one fixed set name, on the Dispatcher thread. Each
        /// record becomes a dirty PageChange, the global dirty flag is raised, and the batch is
        /// passed to FileSystemSyncView.Current.UpdateItems when it is not empty.
        /// </summary>
        private void OnAssocChanged(RecordBase sender, List<AssocRecord> records, string setName)
        {
            var changeSetName = "_1661460496";
            if (setName != changeSetName)
                return;
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new ListLoadedHandler<AssocRecord>(OnAssocChanged), sender, records, setName);
                return;
            }
            var list = new List<PageChange>();
            foreach (var d in records)
            {
                var item = new PageChange(d);
                item.IsDirty = true;
                PageChange.IsGlobalDirty = true;
                list.Add(item);
            }
            if (list.Count > 0)
                FileSystemSyncView.Current.UpdateItems(list.ToArray());
        }
        /// <summary>
        /// Does nothing.
        /// </summary>
        private void OnAssocUpdated(RecordBase sender, ref List<AssocRecord> records, string setName)
        {
        }

        /// <summary>
        /// Reacts to file record changes for the same fixed set name, on the Dispatcher thread.
        /// Unpinned records are sent as new changes to AddItems, and pinned records as dirty
        /// updates to UpdateItems; each batch is sent only when it is not empty.
        /// </summary>
        private void OnFilesChanged(RecordBase sender, List<FileRecord4> records, string setName)
        {
            var changeSetName = "_1661460496";
            if (setName != changeSetName)
                return;
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new ListLoadedHandler<FileRecord4>(OnFilesChanged), sender, records, setName);
                return;
            }
            var list = new List<PageChange>();
            var added = records.Where(d => !((RecordBase)d).IsPinned);
            foreach (var d in added)
            {
                var item = PageChange.Create(true);
                item.Entity = d;
                list.Add(item);
            }
            if (list.Count > 0)
            {
                FileSystemSyncView.Current.AddItems(list.ToArray());
                // Cleared so that the same list can collect the update batch.
                list.Clear();
            }
            added = records.Where(d => ((RecordBase)d).IsPinned);
            foreach (var d in added)
            {
                var item = new PageChange(d);
                item.IsDirty = true;
                PageChange.IsGlobalDirty = true;
                list.Add(item);
            }
            if (list.Count > 0)
                FileSystemSyncView.Current.UpdateItems(list.ToArray());
        }
        /// <summary>
        /// Removes this view's handlers from the static data-context events; until this runs, those
        /// events hold delegates that keep the view reachable.
        /// </summary>
        public void UnsubscribeDataChanges()
        {
            FileSystemVShellDataContext.AssocChanged -= assocChangeHandler;
            FileSystemVShellDataContext.AssocUpdated -= assocUpdateHandler;
            FileSystemVShellDataContext.FilesChanged -= fileChangeHandler;
        }
        private AssocChangeHandler assocChangeHandler;
        private AssocUpdateHandler assocUpdateHandler;
        private FileChangeHandler fileChangeHandler;
        /// <summary>
        /// Adds the handlers; calling it twice without UnsubscribeDataChanges adds them twice, so
        /// each change is handled twice.
        /// </summary>
        public void SubscribeDataChanges()
        {
            FileSystemVShellDataContext.AssocChanged += assocChangeHandler;
            FileSystemVShellDataContext.AssocUpdated += assocUpdateHandler;
            FileSystemVShellDataContext.FilesChanged += fileChangeHandler;
        }

        /// <summary>
        /// Copies the entry's values into its record and queues the record for insertion once.
        /// Setting IsHidden afterwards marks the entry as queued, so a second call for the same
        /// entry does nothing.
        /// </summary>
        private void QueueInsert(FileEntry9 v)
        {
            v.CopyValuesToEntity();
            if (!v.IsHidden)
            {
                if (!FileSystemSyncView.IsInitialized)
                    AccountSource.InsertOnSubmit(v.Entity as LegacyAccessRoleRecord);
                else
                    RoleSource.InsertOnSubmit(v.Entity as AccessRoleRecord);
                v.IsHidden = true;
                v.CurrentAccessMode = ContentMode.Inserted;
            }
        }

        /// <summary>
        /// Queues archived and pending entries for insertion and hidden removed entries for
        /// deletion, then clears the pending and removed entries and sets the saved flags. Nothing
        /// happens when the active source is not editable. Page 0's ArchivedItems can be the
        /// pendingItems collection itself, so an entry may reach QueueInsert twice, and the
        /// IsHidden check there inserts it only once.
        /// </summary>
        public void SubmitChanges(bool silent)
        {
            if (FileSystemSyncView.IsInitialized && !RoleSource.IsEditable || !FileSystemSyncView.IsInitialized && !AccountSource.IsEditable)
                return;
            foreach (var page in Pages)
            {
                if (page.ArchivedItems == null || page.ArchivedItems.Count == 0)
                    continue;
                foreach (var item in page.ArchivedItems)
                {
                    QueueInsert(item);
                }
            }
            if (pendingItems != null)
            {
                foreach (var item in pendingItems)
                {
                    QueueInsert(item);
                }
            }
            pendingItems = null;
            if (removedItems != null)
            {
                foreach (var item in removedItems)
                {
                    var v = item;
                    // Only entries marked IsHidden are deleted through the source; the others are
                    // just dropped along with removedItems.
                    if (v.IsHidden)
                    {
                        if (!FileSystemSyncView.IsInitialized)
                            AccountSource.DeleteOnSubmit(v.Entity as LegacyAccessRoleRecord);
                        else
                            RoleSource.DeleteOnSubmit(v.Entity as AccessRoleRecord);
                    }
                }
                removedItems = null;
            }
            FileSystemSyncView.ChangesSaved = true;
            FileEntry9.HasChanges = false;
        }
        /// <summary>
        /// Empties pendingItems but keeps the collection, whereas SubmitChanges sets it to null.
        /// </summary>
        public void ClearPendingItems()
        {
            if (pendingItems != null)
                pendingItems.Clear();
        }

        /// <summary>
        /// Drops pending entries, then takes every unpinned hidden entry out of its page and marks
        /// it pinned. ToArray takes a snapshot of the matches so the page can be changed while
        /// looping.
        /// </summary>
        public void RemoveDeletedItems()
        {
            if (pendingItems != null)
                pendingItems.Clear();
            foreach (var page in pages)
            {
                var deleted = page.Items.Where(d => !d.IsPinned && d.IsHidden).ToArray();
                foreach (var item in deleted)
                {
                    item.IsPinned = true;
                    page.Items.Remove(item);
                }
            }
        }
        /// <summary>
        /// Undoes held edits when the source is editable. Removed entries are undeleted and
        /// forgotten, and entries in pendingItems or any page's ArchivedItems that were never
        /// queued (IsHidden false) are dropped. Snapshots taken with ToArray allow removal while
        /// looping.
        /// </summary>
        public void DiscardChanges(bool silent)
        {
            if (FileSystemSyncView.IsInitialized && !RoleSource.IsEditable || !FileSystemSyncView.IsInitialized && !AccountSource.IsEditable)
                return;
            if (removedItems != null)
            {
                foreach (var item in removedItems)
                    item.IsDeleted = false;
                removedItems = null;
            }
            if (pendingItems != null)
            {
                var unsaved = pendingItems.Where(d => !d.IsHidden).ToArray();
                foreach (var item in unsaved)
                    pendingItems.Remove(item);
            }
            foreach (var page in pages)
            {
                if (page.ArchivedItems == null || page.ArchivedItems.Count == 0)
                    continue;
                var unsaved = page.ArchivedItems.Where(d => !d.IsHidden).ToArray();
                foreach (var item in unsaved)
                    page.ArchivedItems.Remove(item);
            }
            FileEntry9.HasChanges = false;
        }
        /// <summary>
        /// True when pendingItems or any page's ArchivedItems is not empty.
        /// </summary>
        public bool HasPendingChanges
        {
            get
            {
                if (pendingItems != null && pendingItems.Count > 0)
                    return true;
                foreach (var page in pages)
                {
                    if (page.ArchivedItems == null || page.ArchivedItems.Count == 0)
                        continue;
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Returns the archived entries of every page, followed by all pending entries, skipping
        /// archived entries that are also pending so none appears twice. Example: when page 0's
        /// ArchivedItems is the pendingItems collection, its entries are all skipped in the first
        /// loop and listed once from pendingItems.
        /// </summary>
        public FileEntry9[] GetAllItems()
        {
            var src = new List<FileEntry9>();
            foreach (var page in pages)
            {
                if (page.ArchivedItems == null)
                    continue;
                foreach (var s in page.ArchivedItems)
                {
                    var v = s;
                    if (pendingItems == null || !pendingItems.Contains(v))
                        src.Add(v);
                }
            }
            if (pendingItems != null)
            {
                foreach (var s in pendingItems)
                {
                    var v = s;
                    src.Add(v);
                }
            }
            return src.ToArray();
        }
        /// <summary>
        /// Adds entries to the view. Without a current page, unpinned entries go to pendingItems
        /// unless one with the same RoleId is already there, and pinned entries only go into the
        /// shared cache or refresh the Entity of the cached entry. With a current page, unpinned
        /// entries go into its Items under the same RoleId check, and pinned entries not yet cached
        /// are cached and added to the page.
        /// </summary>
        public void AddItems(FileEntry9[] entries)
        {
            FileEntry9 item = null;
            if (CurrentPage == null)
            {
                foreach (var entry in entries)
                {
                    if (pendingItems == null)
                        pendingItems = new ObservableCollection<FileEntry9>();
                    if (!entry.IsPinned)
                    {
                        if (pendingItems.Where(d => d.RoleId == entry.RoleId).Count() == 0)
                        {
                            if (!FileSystemSyncView.IsInitialized)
                                entry.QuerySource = AccountSource;
                            else
                                entry.QuerySource = RoleSource;
                            pendingItems.Add(entry);
                        }
                    }
                    else
                    {
                        if (!itemCache.TryGetValue(entry.RoleId.ToString(), out item))
                            itemCache.Add(entry.RoleId.ToString(), entry);
                        else
                            item.Entity = entry.Entity;
                    }
                }
            }
            else
            {
                foreach (var entry in entries)
                {
                    if (CurrentPage.Items == null)
                        CurrentPage.Items = new ObservableCollection<FileEntry9>();
                    if (!entry.IsPinned)
                    {
                        if (CurrentPage.Items.Where(d => d.RoleId == entry.RoleId).Count() == 0)
                        {
                            if (!FileSystemSyncView.IsInitialized)
                                entry.QuerySource = AccountSource;
                            else
                                entry.QuerySource = RoleSource;
                            CurrentPage.Items.Add(entry);
                        }
                    }
                    else
                    {
                        if (!itemCache.TryGetValue(entry.RoleId.ToString(), out item))
                        {
                            itemCache.Add(entry.RoleId.ToString(), entry);
                            CurrentPage.Items.Add(entry);
                        }
                        else
                            item.Entity = entry.Entity;
                    }
                }
            }
        }
        /// <summary>
        /// Stores each entry in the shared cache, replacing any entry for the same RoleId, and
        /// gives it the active source. Visible observer hosts are told about records marked Added,
        /// Modified or Deleted: added or modified records update the host's visible current page,
        /// and deleted ones are removed from the host. Each entry must have an Entity.
        /// </summary>
        public void NotifyItemsChanged(FileEntry9[] entries)
        {
            StorageContext record;
            bool added = false, modified = false, deleted = false;
            foreach (var entry in entries)
            {
                record = entry.Entity;
                if (itemCache.ContainsKey(record.RoleId.ToString()))
                    itemCache[record.RoleId.ToString()] = entry;
                else
                    itemCache.Add(record.RoleId.ToString(), entry);
                if (!FileSystemSyncView.IsInitialized)
                    entry.QuerySource = AccountSource;
                else
                    entry.QuerySource = RoleSource;
                added = ((RecordBase)entry.Entity).ChangeKind == ChangeKind.Added;
                modified = ((RecordBase)entry.Entity).ChangeKind == ChangeKind.Modified;
                deleted = ((RecordBase)entry.Entity).ChangeKind == ChangeKind.Deleted;
                if (added || modified || deleted)
                {
                    foreach (var reference in Observers)
                    {
                        // Dead weak references are skipped, not removed.
                        if (!reference.IsAlive || reference.Target == null)
                            continue;
                        var host = reference.Target as PageHost;
                        if (host != null && host.IsVisible)
                        {
                            if (added || modified)
                            {
                                if (host.CurrentPage != null && host.CurrentPage.IsVisible)
                                    host.CurrentPage.UpdateItem(entry, added, modified);
                            }
                            else
                                host.RemoveItem(entry);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True when MarkForRemoval has collected entries since the last submit or discard.
        /// </summary>
        public bool HasRemovedItems
        {
            get
            {
                return removedItems != null && removedItems.Count > 0;
            }
        }

        /// <summary>
        /// Records an entry for removal; only entries already marked IsHidden are flagged as
        /// deleted at once. The same entry passed twice appears twice in removedItems.
        /// </summary>
        public void MarkForRemoval(FileEntry9 Item)
        {
            if (Item.IsHidden)
                Item.IsDeleted = true;
            if (removedItems == null)
                removedItems = new ObservableCollection<FileEntry9>();
            removedItems.Add(Item);
        }
        /// <summary>
        /// Entries waiting for a page or an insert. The first page takes them as ArchivedItems,
        /// CurrentPage moves them into its Items, and SubmitChanges queues and clears them.
        /// </summary>
        private ObservableCollection<FileEntry9> pendingItems = null;
        /// <summary>
        /// Entries passed to MarkForRemoval; SubmitChanges deletes them through the source, or
        /// DiscardChanges restores them.
        /// </summary>
        private ObservableCollection<FileEntry9> removedItems = null;
        /// <summary>
        /// Runs on the dispatcher thread. A record not marked Added must already be in itemCache;
        /// one that is missing is skipped, and the other changes of the call are still reported.
        /// </summary>
        public void LoadRecords(RecordBase[] records)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new Action<RecordBase[]>(LoadRecords), new object[] { records });
                return;
            }
            var list = new List<FileEntry9>();
            // foreach casts each element to AccessRoleRecord, so any other record type throws
            // InvalidCastException.
            foreach (AccessRoleRecord record in records)
            {
                FileEntry9 item;
                if (record.ChangeKind == ChangeKind.Added)
                    item = new FileEntry9(record);
                else
                {
                    if (!itemCache.TryGetValue(record.RoleId.ToString(), out item))
                        continue;
                }
                // Every reported entry is flagged as modified and the shared change flag is raised
                // before the batch goes to NotifyItemsChanged.
                item.IsModified = true;
                FileEntry9.HasChanges = true;
                list.Add(item);
            }
            NotifyItemsChanged(list.ToArray());
        }
        /// <summary>
        /// Reads and writes the Title of the active source, which ApplyFilter fills from the filter
        /// description and Mode clears when the filter is removed.
        /// </summary>
        public string Title
        {
            get
            {
                if (FileSystemSyncView.IsInitialized)
                    return RoleSource.Title;
                return AccountSource.Title;
            }
            set
            {
                if (FileSystemSyncView.IsInitialized)
                    RoleSource.Title = value;
                else
                    AccountSource.Title = value;
            }
        }
    }
}
