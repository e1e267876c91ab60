/*
 * Pages a store of items for a WPF view, reading ItemTag rows when
 * FileSystemSyncView.IsInitialized is true and ItemDetail rows otherwise. Reload resets the pages,
 * refreshes the active TableSource with a filter and sets PageCount. LoadNextPages or
 * FetchNextPages then add pages keyset-style, each query starting after the previous page's
 * Summary, and ShiftPages slides a loadedPages window over them. TableSource subclasses build
 * ordered, filtered queries, and the ordering classes append OrderBy or ThenBy steps, with
 * reference orderings handing a nested member to the next step. Pages must hold a collection
 * before any reload, and itemCache and the filter caches are static, so they are shared across
 * instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Media;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Collections;
using System.Collections.ObjectModel;
using System.Data.Linq;
using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileBackupStoreView : DependencyObject, IPagedDocument
    {
        #region Public Fields
        /// <summary>
        /// Registered with a null default and no change callback, so FileSystemPrefix and Name are
        /// plain wrappers over the property store. As with any DependencyObject access, GetValue
        /// and SetValue here must run on the thread that owns Dispatcher.
        /// </summary>
        public static readonly DependencyProperty FileSystemPrefixProperty =
              DependencyProperty.Register("FileSystemPrefix", typeof(string), typeof(FileBackupStoreView),
               new UIPropertyMetadata(null));
        public string FileSystemPrefix
        {
            get { return (string)GetValue(FileSystemPrefixProperty); }
            set { SetValue(FileSystemPrefixProperty, value); }
        }
        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }
        public static readonly DependencyProperty NameProperty =
              DependencyProperty.Register("Name", typeof(string), typeof(FileBackupStoreView),
               new UIPropertyMetadata(null));
        public string BackupStoreTitle
        {
            get
            {
                // The read is wrapped in a callback so that, off the owning thread, it can run
                // through Dispatcher.Invoke. The one-element argument array just passes a null,
                // which the callback ignores. The setter is not marshalled, so it must be called
                // on the dispatcher thread.
                System.Windows.Threading.DispatcherOperationCallback read = new System.Windows.Threading.DispatcherOperationCallback(v => (string)GetValue(BackupStoreTitleProperty));
                if (!Dispatcher.CheckAccess())
                    return (string)Dispatcher.Invoke(read, new object[1]);
                else return (string)read(null);
            }
            set { SetValue(BackupStoreTitleProperty, value); }
        }
        public static readonly DependencyProperty BackupStoreTitleProperty =
              DependencyProperty.Register("BackupStoreTitle", typeof(string), typeof(FileBackupStoreView),
               new UIPropertyMetadata(null));
        public int CurrentPageIndex { get { return pageSize; } set { pageSize = value; } }
        /// <summary>
        /// Number of pages the loadedPages window holds. AllItems and GetVisiblePages shift forward
        /// by this many, and a backward shift trims the window back to it.
        /// </summary>
        public int PageWindowSize { get { return pageWindowSize; } set { pageWindowSize = value; } }
        /// <summary>
        /// Upper bound on how many pages a single LoadNextPages or FetchNextPages call appends
        /// before it returns.
        /// </summary>
        public int PagesPerFetch { get { return pagesPerFetch; } set { pagesPerFetch = value; } }
        public List<WeakReference> Observers { get { return observers; } set { } }
        /// <summary>
        /// Holds the last result of CountItems taken by Reload. It is zero until the first reload,
        /// and RefreshSource does not update it.
        /// </summary>
        public int ItemCount { get { return itemCount; } }

        public int PageCount
        {
            get
            {
                // Read through the dispatcher in the same way as BackupStoreTitle, so it can be
                // read from any thread.
                System.Windows.Threading.DispatcherOperationCallback read = new System.Windows.Threading.DispatcherOperationCallback(dummy => GetValue(PageCountProperty));
                if (!this.Dispatcher.CheckAccess())
                    return (int)this.Dispatcher.Invoke(read, new object[1]);
                else return (int)read(null);
            }
            set
            {
                // Comparing first keeps the change callback from looping. SetValue fires the
                // callback, which assigns PageCount again, finds the value already equal and only
                // copies it into pageCountValue.
                if (PageCount != value)
                    SetValue(PageCountProperty, value);
                pageCountValue = value;
            }
        }
        /// <summary>
        /// Every change of the dependency property, including Reload's direct SetValue, comes back
        /// through the setter. That keeps pageCountValue equal to the registered value without a
        /// dispatcher round trip.
        /// </summary>
        public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(FileBackupStoreView), new UIPropertyMetadata(0, (o, e) => { (o as FileBackupStoreView).PageCount = (int)e.NewValue; }));

        /// <summary>
        /// Read from the dependency property, which defaults to true. LoadNextPages and AppendPage
        /// copy it into each new page's sort state for the root column.
        /// </summary>
        public bool IsAscending
        {
            get { return (bool)GetValue(IsAscendingProperty); }
            set { }
        }
        public static readonly DependencyProperty IsAscendingProperty = DependencyProperty.Register("IsAscending", typeof(bool), typeof(FileBackupStoreView), new UIPropertyMetadata(true));
        /// <summary>
        /// pages holds every page fetched since the last reset, in fetch order, and each page's
        /// PageCount equals its index in pages. loadedPages is the window of consecutive pages
        /// currently shown.
        /// </summary>
        public ObservableCollection<SortableItemList> Pages { get { return pages; } set { pages = value; } }
        public ObservableCollection<SortableItemList> LoadedPages { get { return loadedPages; } set { loadedPages = value; } }
        ObservableCollection<SortableItemList> pages = null;
        ObservableCollection<SortableItemList> loadedPages = null;
        /// <summary>
        /// True when the window does not start at page zero, so a backward shift has somewhere to
        /// go. For example, a window over pages 3 to 5 has loadedPages[0].PageCount equal to 3 and
        /// gives true. When every page is loaded and there are fewer pages than the window size,
        /// all of them already fit and it gives false.
        /// </summary>
        public bool CanRedo { get { if (pages == null || pages.Count == 0 || loadedPages == null || loadedPages.Count == 0 || (allPagesLoaded && pages.Count < pageWindowSize)) return false; else return loadedPages[0].PageCount > 0; } }
        /// <summary>
        /// True while a forward shift can still show something new: either more pages may still be
        /// fetched, or the last loaded page is not the last page in pages. With ten pages all
        /// loaded and the window ending at page 9, it gives false, which ends the AllItems loop.
        /// </summary>
        public bool CanUndo { get { return pages != null && pages.Count != 0 && loadedPages != null && (!allPagesLoaded || (loadedPages.Count != 0 && !(loadedPages[loadedPages.Count - 1].PageCount == pages.Count - 1))); } }
        public IOrderedEnumerable<FileNode> SortedItems
        {
            get
            {
                // Calls LoadEntries(false) first when nodes is null. OrderByDescending is
                // deferred, so the ordering runs each time the result is enumerated and sees nodes
                // as it is then.
                if (nodes == null) LoadEntries(false);
                return nodes.OrderByDescending(d => d.Order);
            }
        }
        public FileNode CurrentItem
        {
            // rootNode also decides which SortContext the two source properties return, the column
            // index RootPageIndex reports, and the node list ItemPaths walks.
            get { return rootNode; }
            set { rootNode = value; }
        }
        public FileNode[] ItemPaths
        {
            // Turns rootNode.SortNodes into a flat list of display entries. Ordinary columns
            // become one entry each, runs of group-only nodes fold into a single entry whose name
            // joins the node names with dots, and a GroupMarker starts a new unnamed entry. The
            // dotted names are then rewritten with StringResources.MemberAccessFmt, and the final
            // entry is flagged IsLast.
            get
            {
                if (rootNode == null)
                    return new FileNode[0];
                List<FileNode> paths = new List<FileNode>();
                List<FileNode> groupNodes = new List<FileNode>();
                FileNode group = null;
                string prefix = "";
                FileNode path;
                foreach (FileNode node in rootNode.SortNodes)
                {
                    // A GroupMarker discards the group entries still waiting for a column, so a
                    // chain of group-only nodes with no column after it leaves no entry. It then
                    // opens a fresh unnamed group and clears the prefix.
                    if (node.ItemAppender is GroupMarker)
                    {
                        group = new FileNode();
                        group.DisplayName = "";
                        foreach (FileNode groupNode in groupNodes)
                            paths.Remove(groupNode);
                        groupNodes.Clear();
                        // The unnamed group entry is kept in paths, unlike group-only entries,
                        // which wait in groupNodes until a column or node confirms them.
                        paths.Add(group);
                        prefix = "";
                    }
                    else if (!node.IsGroupOnly && (node.ColumnSource == null || !node.ColumnSource.IsGroupOnly))
                    {
                        path = new FileNode();
                        // When everything fits on one page, the accumulated prefix of group-only
                        // names is used; otherwise the node's SortContext.Path supplies the member
                        // path.
                        if (!fitsOnePage)
                            path.DisplayName = node.SortContext.Path + node.DisplayName;
                        else
                            path.DisplayName = prefix + node.DisplayName;
                        path.Metadata = node.Metadata;
                        paths.Add(path);
                        // A real column closes any open group, so the next group-only node starts
                        // a new entry.
                        group = null;
                        groupNodes.Clear();
                    }
                    else
                    {
                        // The first group-only node of a run creates the entry and records it in
                        // groupNodes as still waiting. Later nodes either rename it, when their
                        // appender's ColumnSource is a GroupMarker, or append a dot and their
                        // name. For nodes A then B, where B's ColumnSource is not a GroupMarker,
                        // the entry reads A.B.
                        if (group == null)
                        {
                            group = new FileNode();
                            group.DisplayName = node.DisplayName;
                            paths.Add(group);
                            groupNodes.Add(group);
                        }
                        else if (node.ItemAppender.ColumnSource is GroupMarker)
                            group.DisplayName = node.DisplayName;
                        else
                            group.DisplayName = group.DisplayName + "." + node.DisplayName;
                        group.Metadata = node.Metadata;
                        // A node that is not group-only itself, but whose ColumnSource is,
                        // completes the group, so the entry is kept. Otherwise the node's name is
                        // added to the prefix that later columns use.
                        if (!node.IsGroupOnly)
                            groupNodes.Clear();
                        else
                            prefix = prefix + node.DisplayName + ".";
                    }
                }
                for (int index = 0; index < paths.Count; index++)
                {
                    path = paths[index];
                    // Each dotted name is rebuilt from its last part outward. For A.B.C the text
                    // starts as C, becomes MemberAccessFmt applied to B and C, and then
                    // MemberAccessFmt applied to A and that result.
                    string[] parts = path.DisplayName.Split('.');
                    if (parts.Length > 0)
                    {
                        string text = parts[parts.Length - 1];
                        for (int part = 0; part < parts.Length - 1; part++)
                            text = string.Format(StringResources.MemberAccessFmt, parts[parts.Length - 2 - part], text);
                        path.DisplayName = text;
                    }
                    // Only the final entry of the rebuilt list gets IsLast.
                    if (index == paths.Count - 1)
                        path.IsLast = true;
                }
                return paths.ToArray();
            }
        }
        public int RootPageIndex
        {
            // Zero without a rootNode; otherwise rootNode.PageCount, which pages use as their
            // SortColumn and as the key into PreviousSortStates.
            get { if (rootNode == null) return 0; else return rootNode.PageCount; }
        }
        public FileBackupStoreView.TableSource<ItemTag> DbStoreSource
        {
            get
            {
                // Without a rootNode, the first SortedItems entry supplies the SortContext, so
                // SortedItems must then be non-empty, since First throws on an empty sequence.
                // Each read re-points Source at ItemSourceNodes, or at the data context's TagBag
                // when that is null, so the source queries whatever collection is current at the
                // time.
                FileBackupStoreView.TableSource<ItemTag> source = rootNode != null ? rootNode.SortContext as FileBackupStoreView.TableSource<ItemTag> : SortedItems.First().SortContext as FileBackupStoreView.TableSource<ItemTag>;
                if (ItemSourceNodes != null)
                    source.Source = ItemSourceNodes;
                else
                    source.Source = FileSystemVShellDataContext.Current.TagBag;
                return source;
            }
        }
        public FileBackupStoreView.TableSource<ItemDetail> FileStoreSource
        {
            get
            {
                // Same as DbStoreSource for ItemDetail rows, falling back to
                // FileSystemSyncView.DataContext.ItemDetails when FileItemSource is null.
                FileBackupStoreView.TableSource<ItemDetail> source = rootNode != null ? rootNode.SortContext as FileBackupStoreView.TableSource<ItemDetail> : SortedItems.First().SortContext as FileBackupStoreView.TableSource<ItemDetail>;
                if (FileItemSource != null)
                    source.Source = FileItemSource;
                else
                    source.Source = FileSystemSyncView.DataContext.ItemDetails;
                return source;
            }
        }
        #endregion
        #region Query
        #region RoutedCommands
        /// <summary>
        /// Static commands shared by all instances, each identified by its name and by this class
        /// as owner type.
        /// </summary>
        public static readonly RoutedCommand RefreshCommand = new RoutedCommand("RefreshCommand", typeof(FileBackupStoreView));
        public static readonly RoutedCommand NextPageCommand = new RoutedCommand("NextPageCommand", typeof(FileBackupStoreView));
        public static readonly RoutedCommand PreviousPageCommand = new RoutedCommand("PreviousPageCommand", typeof(FileBackupStoreView));
        public static readonly RoutedCommand ClearFilterCommand = new RoutedCommand("ClearFilterCommand", typeof(FileBackupStoreView));
        public static readonly RoutedCommand ApplyFilterCommand = new RoutedCommand("ApplyFilterCommand", typeof(FileBackupStoreView));
        #endregion
        #region Fields
        /// <summary>
        /// Items per page. It is the Take limit in LoadNextPages and FetchNextPages, the divisor
        /// for PageCount in Reload, and the threshold below which a fetched page counts as the last
        /// one.
        /// </summary>
        int pageSize = 10;
        int pageWindowSize = 3;
        int pagesPerFetch = 3;
        /// <summary>
        /// Exposed through Observers as weak references, so listing an observer here does not keep
        /// it alive.
        /// </summary>
        List<WeakReference> observers = new List<WeakReference>();
        int itemCount = 0;
        /// <summary>
        /// Plain copy of PageCount, kept in step by the property's change callback. The load
        /// methods compare pages.Count against it to decide whether more pages may follow.
        /// </summary>
        int pageCountValue = 0;
        List<FileNode> nodes = null;
        FileNode rootNode = null;
        /// <summary>
        /// Items carried over from the previous pages by ResetPages in ItemDetail mode. They are
        /// merged into page zero when it loads, and into the page assigned to CurrentPage, which
        /// then drops the collection.
        /// </summary>
        ObservableCollection<FileItem8> addedItems = null;
        ObservableCollection<FileItem8> deletedItems = null;
        /// <summary>
        /// Filter that Reload() and Mode reapply. Reload(filter) uses its argument without changing
        /// this field.
        /// </summary>
        public FilterExpression currentFilter = null;
        /// <summary>
        /// Set by Reload when the item total fits in one page. ItemPaths uses it to choose between
        /// the group prefix and the SortContext path.
        /// </summary>
        private bool fitsOnePage = false;
        SortableItemList currentPage = null;
        /// <summary>
        /// Set once a load call reports that no further page can be fetched, so later shifts stop
        /// fetching. ResetPages clears it.
        /// </summary>
        bool allPagesLoaded = false;
        #endregion
        #endregion
        public string Title
        {
            // Reads and writes the Title of the active source. RefreshSource fills that Title from
            // the filter text, so it changes whenever a filter is applied.
            get { if (FileSystemSyncView.IsInitialized) return DbStoreSource.Title; else return FileStoreSource.Title; }
            set { if (FileSystemSyncView.IsInitialized) DbStoreSource.Title = value; else FileStoreSource.Title = value; }
        }
        public FilterExpression Mode
        {
            get
            {
                return currentFilter;
            }
            // The filter is stored so that later calls to Reload() reapply it. For null, Title is
            // cleared after the reload, so whatever title the refresh left on the source is
            // replaced by an empty one.
            set
            {
                currentFilter = value;
                if (value != null)
                {
                    this.Reload(currentFilter);
                }
                else
                {
                    Reload(null);
                    this.Title = "";
                }
            }
        }
        static FilterExpression sharedFilter = null;
        public static FilterExpression SharedFilter
        {
            get { return sharedFilter; }
            // Builds the shared filter for the active item type only, then joins the returned text
            // onto SharedFilterText with AndOperator's format. SetSharedFilter ANDs each new
            // filter onto the existing shared expression, so successive assignments narrow the
            // filter. Starting from empty text, A then B gives the expression A AND B and the text
            // formed from A's text and B's text. Assigning null clears the shared expression and
            // the filter cache.
            set
            {
                sharedFilter = value;
                string filterText = null;
                if (!FileSystemSyncView.IsInitialized)
                    filterText = FileBackupStoreView.TableSource<ItemDetail>.SetSharedFilter(value);
                else
                    filterText = FileBackupStoreView.TableSource<ItemTag>.SetSharedFilter(value);
                if (String.IsNullOrEmpty(SharedFilterText))
                    SharedFilterText = filterText;
                else
                {
                    AndOperator andOperator = new AndOperator();
                    SharedFilterText = string.Format(andOperator.Format, SharedFilterText, filterText);
                }
            }
        }
        public static string SharedFilterText { get; set; }
        /// <summary>
        /// Not a pure lookup. It assigns the static SharedFilter, which changes the shared filter
        /// and clears the filter cache for every view of that item type, and then returns the
        /// accumulated text.
        /// </summary>
        public string GetKeyFor(FilterExpression filter)
        {
            SharedFilter = filter;
            return SharedFilterText;
        }
        public FileNode FindItem(string name)
        {
            return null;
        }
        public void Reload()
        { Reload(currentFilter); }
        /// <summary>
        /// Reset, refresh, count, then size. Pages are cleared before the source is refreshed, and
        /// the count taken under the new filter sets PageCount by ceiling division. For 23 items
        /// and a page size of 10, that is 23 / 10 = 2, plus 1 for the remainder of 3, giving 3
        /// pages.
        /// </summary>
        public void Reload(FilterExpression filter)
        {
            ResetPages();
            if (!FileSystemSyncView.IsInitialized)
            {
                FileStoreSource.RefreshSource(filter);
                // itemCount is the filtered count, since RefreshSource has just installed the new
                // filter on this source.
                itemCount = FileStoreSource.CountItems();
            }
            else
            {
                DbStoreSource.RefreshSource(filter);
                itemCount = DbStoreSource.CountItems();
            }
            int total = itemCount;
            // An unfiltered, empty store still gets one empty page at index 0 and a total of 1, so
            // PageCount is 1 and the view has a page to show. An empty result under a filter
            // leaves no page and a PageCount of 0.
            if (filter == null && itemCount == 0)
            {
                SortableItemList page = new SortableItemList() { PageCount = 0 };
                pages.Add(page);
                page.Items = new ObservableCollection<FileItem8>();
                page.PrimarySortedItems = new ObservableCollection<FileItem8>();
                total = 1;
            }
            // With 10 items and a page size of 10 this is true; with 11 it is false.
            fitsOnePage = pageSize >= total;
            SetValue(PageCountProperty, total / this.pageSize + (total % pageSize > 0 ? 1 : 0));
        }
        /// <summary>
        /// Rebuilds the filter on the active source from currentFilter without resetting pages or
        /// recounting, so PageCount and the loaded pages stay as they were.
        /// </summary>
        public void RefreshSource()
        {
            if (!FileSystemSyncView.IsInitialized)
                FileStoreSource.RefreshSource(currentFilter);
            else
                DbStoreSource.RefreshSource(currentFilter);
        }
        /// <summary>
        /// In ItemDetail mode, the unpinned items of the old pages are gathered into addedItems
        /// without duplicates, and every other item has its Entity set to null. Tag mode skips this
        /// and only clears the paging state.
        /// </summary>
        public void ResetPages()
        {
            SortableItemList.Reset();
            if (!FileSystemSyncView.IsInitialized)
            {
                // On the first reset addedItems is created. Later resets empty it only when some
                // old page still holds items, so carried-over items survive a reset of empty
                // pages.
                if (addedItems == null) addedItems = new ObservableCollection<FileItem8>();
                else if (pages.Any(p => p.Items.Count > 0)) addedItems.Clear();
                FileItem8[] newItems;
                FileItem8 item;
                foreach (SortableItemList page in pages)
                {
                    // Unpinned items are the ones carried over into the next set of pages.
                    newItems = page.Items.Where(d => !d.IsPinned).ToArray();
                    foreach (FileItem8 newItem in newItems)
                    {
                        item = newItem;
                        if (!addedItems.Contains(item))
                            addedItems.Add(item);
                    }
                    // Items left out of addedItems, which are the pinned ones, lose their Entity.
                    // Pinned items get a fresh Entity through itemCache when pages load again.
                    foreach (FileItem8 pageItem in page.Items)
                    {
                        item = pageItem;
                        if (!addedItems.Contains(item))
                            item.Entity = null;
                    }
                }
            }
            // Clearing pages, the window, the flag and currentPage puts paging back at the start.
            // The next GetNextPageIndex returns 0, and the next load begins with no lastItem.
            pages.Clear();
            allPagesLoaded = false;
            if (loadedPages != null) loadedPages.Clear();
            currentPage = null;
        }
        /// <summary>
        /// pageIndex must be below pages.Count; pages not yet fetched are not loaded on demand
        /// here.
        /// </summary>
        public IPageSource GetPage(int pageIndex)
        {
            return pages[pageIndex];
        }
        public SortableItemList CurrentPage
        {
            get { return currentPage; }
            set
            {
                // Assigning a page merges every carried-over item it lacks into its Items, then
                // sets addedItems to null so the merge happens once. The page's SortColumn is set
                // to RootPageIndex. Assigning null only clears the field.
                currentPage = value;
                if (value != null)
                {
                    if (addedItems != null)
                    {
                        foreach (FileItem8 added in addedItems)
                            if (!value.Items.Contains(added))
                                value.Items.Add(added);
                        addedItems = null;
                    }
                    value.SortColumn = RootPageIndex;
                }
            }
        }
        /// <summary>
        /// Returns the same page as CurrentPage.
        /// </summary>
        public IPageSource LastPage
        {
            get { return currentPage; }
        }
        /// <summary>
        /// Removes the entity from the active source only when that source is an EntitySet with
        /// loaded or assigned values; other sources are left as they are. item.Entity is cast with
        /// as, so an entity of the other row type arrives as null.
        /// </summary>
        public void DeleteItem(FileItem8 item)
        {
            if (!FileSystemSyncView.IsInitialized)
                FileStoreSource.RemoveFromEntitySet(item.Entity as ItemDetail);
            else
                DbStoreSource.RemoveFromEntitySet(item.Entity as ItemTag);
        }
        /// <summary>
        /// Counterpart of DeleteItem: adds the entity back under the same EntitySet condition.
        /// </summary>
        public void RestoreItem(FileItem8 item)
        {
            if (!FileSystemSyncView.IsInitialized)
                FileStoreSource.AddToEntitySet(item.Entity as ItemDetail);
            else
                DbStoreSource.AddToEntitySet(item.Entity as ItemTag);
        }
        /// <summary>
        /// Loads every remaining page with LoadNextPages and returns all their items, or an empty
        /// array when neither item source is set. hasMore carries the success flag of the source
        /// query, not whether pages remain. A failed query leaves it false, and the method returns
        /// null instead of a partial list.
        /// </summary>
        public IDocumentEntity[] GetDocuments()
        {
            if (fileItemSource == null && itemSourceNodes == null)
                return new IDocumentEntity[0];
            System.Collections.Generic.List<FileItem8> everyItem = new System.Collections.Generic.List<FileItem8>();
            bool hasMore = true;
            // LoadNextPages returns true while more may follow, so its negation marks
            // allPagesLoaded. A failed query returns true and clears hasMore, which ends the loop
            // without setting the flag.
            while (!allPagesLoaded && hasMore)
                allPagesLoaded = !LoadNextPages(out hasMore);
            if (hasMore)
            {
                foreach (SortableItemList page in pages)
                    everyItem.AddRange(page.Items);
                return everyItem.ToArray();
            }
            else return null;
        }
        /// <summary>
        /// Iterator: nothing runs until it is enumerated. Setting LoadedPages to null makes
        /// GetNextPageIndex create a new window starting at page 0. Each pass shifts forward by
        /// PageWindowSize, yields the items of the pages now in the window, and repeats while
        /// CanUndo. With a window of 3 and eight pages, the passes show pages 0 to 2, 3 to 5, and 6
        /// to 7. Enumerating replaces this instance's loadedPages window.
        /// </summary>
        public IEnumerable<FileItem8> AllItems
        {
            get
            {
                LoadedPages = null;
                do
                {
                    bool hasMore = true;
                    ShiftPages(PageWindowSize, out hasMore);
                    if (!hasMore)
                        yield break;
                    foreach (SortableItemList page in LoadedPages)
                        foreach (FileItem8 item in page.Items)
                            yield return item;
                }
                while (CanUndo);
            }
        }
        /// <summary>
        /// Like GetDocuments, but through FetchNextPages, so the pages come back holding their
        /// unread Details or Tags queries; AddPage turns a page into items. Returns null when a
        /// source query fails.
        /// </summary>
        public IPageSource[] GetAllPages()
        {
            if (fileItemSource == null && itemSourceNodes == null)
                return new IPageSource[0];
            System.Collections.Generic.List<SortableItemList> everyPage = new System.Collections.Generic.List<SortableItemList>();
            bool hasMore = true;
            // Same loop as GetDocuments, with FetchNextPages doing the fetching.
            while (!allPagesLoaded && hasMore)
                allPagesLoaded = !FetchNextPages(out hasMore);
            if (hasMore)
            {
                foreach (SortableItemList page in pages)
                    everyPage.Add(page);
                return everyPage.ToArray();
            }
            else return null;
        }
        /// <summary>
        /// Each call advances the window. ShiftPagesLocked starts after the last loaded page, so a
        /// second call returns the next PageWindowSize pages rather than the same ones. The array
        /// is a copy of LoadedPages taken after the shift, and null means a source query failed.
        /// </summary>
        public IPageSource[] GetVisiblePages()
        {
            if (fileItemSource == null && itemSourceNodes == null)
                return new IPageSource[0];
            else
            {
                bool hasMore;
                // Goes through the locked, dispatcher-bound variant of the shift.
                ShiftPagesLocked(this.PageWindowSize, out hasMore);
                if (hasMore)
                {
                    System.Collections.Generic.List<SortableItemList> everyPage = new System.Collections.Generic.List<SortableItemList>();
                    foreach (SortableItemList page in LoadedPages)
                        everyPage.Add(page);
                    return everyPage.ToArray();
                }
                else return null;
            }
        }
        /// <summary>
        /// Moves the loadedPages window by count pages and returns how far it moved. Forward, it
        /// fetches with LoadNextPages until the pages after the window are available, then appends
        /// them and drops pages from the front. Backward, it inserts earlier pages at the front and
        /// trims the back to the window size. A count of zero does nothing.
        /// </summary>
        public int ShiftPages(int count, out bool hasMore)
        {
            // hasMore stays true unless a source query fails; a failed query makes the forward
            // path return 0 and leave the window unchanged.
            hasMore = true;
            if (count == 0)
                return 0;
            else if (count > 0)
            {
                int start = GetNextPageIndex();
                // Keeps fetching until pages reaches start + count, every page is loaded, or a
                // query fails.
                while (start + count > pages.Count && !allPagesLoaded && hasMore)
                    allPagesLoaded = !LoadNextPages(out hasMore);
                if (!hasMore)
                    return 0;
                // Near the end fewer pages remain. With start 6, count 3 and 8 pages, count
                // becomes 2. With start equal to pages.Count it becomes 0, and nothing is
                // appended.
                if (start + count > pages.Count)
                    count = pages.Count - start;
                for (int index = start; index < start + count; index++)
                    loadedPages.Add(pages[index]);
                // Leaves only the newly appended pages. A window over pages 0 to 2 shifted by 3
                // first grows to cover pages 0 to 5, then loses pages 0 to 2.
                while (count > 0 && loadedPages.Count > count)
                    loadedPages.RemoveAt(0);
                // When nothing at all could be fetched, an empty placeholder page at index 0 is
                // added to both collections so the view still has a page.
                if (pages.Count == 0)
                {
                    SortableItemList page = new SortableItemList()
                    {
                        PageCount = 0
                    };
                    pages.Add(page);
                    page.Items = new ObservableCollection<FileItem8>();
                    page.PrimarySortedItems = new ObservableCollection<FileItem8>();
                    loadedPages.Add(page);
                }
                return count;
            }
            else
            {
                // loadedPages must not be empty here, since its first page gives the starting
                // index, and the shift is capped at that index. With a window over pages 3 to 5
                // and a count of -2, pages 2 and then 1 are inserted and the window covers pages 1
                // to 5. Trimming to three then leaves pages 1 to 3, and -2 is returned. From page
                // 1, a count of -3 moves only 1.
                int shift = -count;
                int first = loadedPages[0].PageCount;
                if (shift > first)
                    shift = first;
                for (int index = first - 1; index >= first - shift; index--)
                    loadedPages.Insert(0, pages[index]);
                // Trimming from the back keeps the newly inserted earlier pages.
                while (loadedPages.Count > this.pageWindowSize)
                    loadedPages.RemoveAt(this.pageWindowSize);
                return -shift;
            }
        }
        /// <summary>
        /// Same window logic as ShiftPages, but it fetches with FetchNextPages and updates the
        /// window through AppendLoadedPages, with the body run under lock(this).
        /// </summary>
        public int ShiftPagesLocked(int count, out bool hasMore)
        {
            hasMore = true;
            // Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
            if (!Dispatcher.CheckAccess())
            {
                bool done = true;
                // The lambda cannot assign the out parameter directly, so the inner call writes a
                // local that is copied to hasMore once Invoke returns.
                int moved = (int)Dispatcher.Invoke(new Func<int>(() => ShiftPagesLocked(count, out done)));
                hasMore = done;
                return moved;
            }
            // Reached only on the dispatcher thread, either directly or through the Invoke above.
            if (count == 0)
                return 0;
            else
                lock (this)
                {
                    if (count > 0)
                    {
                        int start = GetNextPageIndex();
                        // FetchNextPages appends through the dispatcher, which is this thread, so
                        // the pages are in place when the loop checks pages.Count again.
                        while (start + count > pages.Count && !allPagesLoaded && hasMore)
                            allPagesLoaded = !FetchNextPages(out hasMore);
                        if (!hasMore)
                            return 0;
                        if (start + count > pages.Count)
                            count = pages.Count - start;
                        AppendLoadedPages(start, count);
                        return count;
                    }
                    else
                    {
                        int shift = -count;
                        int first = loadedPages[0].PageCount;
                        if (shift > first)
                            shift = first;
                        for (int index = first - 1; index >= first - shift; index--)
                            loadedPages.Insert(0, pages[index]);
                        while (loadedPages.Count > this.pageWindowSize)
                            loadedPages.RemoveAt(this.pageWindowSize);
                        return -shift;
                    }
                }
        }
        private delegate SortableItemList CreatePageDelegate();
        /// <summary>
        /// Constructs the page on the dispatcher thread, marshalling through Invoke when called
        /// from another thread, so a page is created on the UI thread even when FetchNextPages runs
        /// elsewhere.
        /// </summary>
        private SortableItemList CreatePage()
        {
            if (!Dispatcher.CheckAccess())
            {
                return (SortableItemList)Dispatcher.Invoke(new CreatePageDelegate(CreatePage));
            }
            else
            {
                SortableItemList page = new SortableItemList();
                return page;
            }
        }
        private delegate int GetPageCountDelegate();
        /// <summary>
        /// Index of the first page after the window: the last loaded page's PageCount plus one, or
        /// 0 for an empty window. A window ending at page 4 gives 5. It also creates loadedPages
        /// when that is null, which is how AllItems restarts from page 0.
        /// </summary>
        private int GetNextPageIndex()
        {
            if (!Dispatcher.CheckAccess())
            {
                return (int)Dispatcher.Invoke(new GetPageCountDelegate(GetNextPageIndex));
            }
            else
            {
                int start = 0;
                if (loadedPages == null) loadedPages = new ObservableCollection<SortableItemList>();
                else if (loadedPages.Count > 0)
                    start = loadedPages[loadedPages.Count - 1].PageCount + 1;
                return start;
            }
        }
        private delegate void InsertPageDelegate(int start, int count);
        /// <summary>
        /// Dispatcher-thread half of the forward shift in ShiftPagesLocked. It appends pages start
        /// to start + count - 1, keeps only those, and adds the empty placeholder page when pages
        /// is still empty.
        /// </summary>
        private void AppendLoadedPages(int start, int count)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new InsertPageDelegate(AppendLoadedPages), start, count);
            }
            else
            {
                for (int index = start; index < start + count; index++)
                    loadedPages.Add(pages[index]);
                while (count > 0 && loadedPages.Count > count)
                    loadedPages.RemoveAt(0);
                if (pages.Count == 0)
                {
                    SortableItemList page = new SortableItemList()
                    {
                        PageCount = 0
                    };
                    pages.Add(page);
                    page.Items = new ObservableCollection<FileItem8>();
                    page.PrimarySortedItems = new ObservableCollection<FileItem8>();
                    loadedPages.Add(page);
                }
            }
        }
        /// <summary>
        /// Appends up to pagesPerFetch fully built pages and returns true when more may follow. It
        /// returns false when no source is set, when pages already matches PageCount, when a query
        /// yields nothing, or when a page comes back short. A failed query sets hasMore to false
        /// and returns true, so callers must check hasMore before trusting the result.
        /// </summary>
        private bool LoadNextPages(out bool hasMore)
        {
            hasMore = true;
            // Reading DbStoreSource or FileStoreSource also re-points its Source, so this check
            // refreshes the source as a side effect.
            if ((FileSystemSyncView.IsInitialized && DbStoreSource == null) || (!FileSystemSyncView.IsInitialized && FileStoreSource == null))
                return false;
            else if (pages.Count == PageCount) return false;
            else
            {
                // Keyset paging: the next query starts after the Summary of the last page already
                // held, or from the beginning when there is none.
                ItemSummary lastItem = null;
                if (pages != null && pages.Count > 0)
                    lastItem = pages[pages.Count - 1].Summary;
                int fetched;
                // Each pass runs a new query that starts after lastItem and builds one page from
                // it.
                for (fetched = 0; fetched < pagesPerFetch; fetched++)
                {
                    List<ItemSummary> items = new List<ItemSummary>();
                    if (!FileSystemSyncView.IsInitialized)
                    {
                        // GetItems returns the ordered items after lastItem, and its success flag
                        // comes back in hasMore.
                        IEnumerable<ItemDetail> details = FileStoreSource.GetItems(lastItem, out hasMore);
                        if (!hasMore)
                            return true;
                        // Items with _52993035 set are dropped before Take, so a page holds up to
                        // pageSize items that pass that check.
                        details = Enumerable.Take<ItemDetail>(details.Where(d => !((RecordBase)d)._52993035), pageSize);
                        foreach (ItemDetail s in details)
                            items.Add((ItemSummary)s);
                    }
                    else
                    {
                        IEnumerable<ItemTag> tags = DbStoreSource.GetItems(lastItem, out hasMore);
                        if (!hasMore)
                            return true;
                        // Tag rows are filtered and limited the same way.
                        tags = Enumerable.Take<ItemTag>(tags.Where(d => !((RecordBase)d)._52993035), pageSize);
                        try
                        {
                            foreach (ItemTag var in tags)
                                items.Add((ItemSummary)var);
                        }
                        catch { MessageBox.Show(StringResources.ForeignObjNullWarning); }
                    }
                    // An empty batch means the previous page was the last one, so no page is
                    // added.
                    if (items.Count == 0) return false;
                    else
                    {
                        SortableItemList page = new SortableItemList()
                        {
                            IsLoaded = true,
                            PageCount = pages.Count
                        };
                        // Advancing lastItem inside the loop makes the next iteration's query
                        // start after this batch. The same item is stored as the page's Summary,
                        // so a later call resumes from here.
                        lastItem = items[items.Count - 1];
                        page.SortColumn = RootPageIndex;
                        // The sort state for the root column index follows IsAscending.
                        page.PreviousSortStates[RootPageIndex] = IsAscending ? SortableItemList.SortDirection.Ascending : SortableItemList.SortDirection.Descending;
                        page.ItemAdded = this.ItemAdded;
                        page.Options = this;
                        // PendingItem and CurrentItem wrap the last and first summaries in new
                        // FileItem8 objects, separate from the wrappers placed in Items.
                        page.PendingItem = new FileItem8(lastItem);
                        page.CurrentItem = new FileItem8(items[0]);
                        page.Items = new ObservableCollection<FileItem8>();
                        FileItem8 result;
                        foreach (ItemSummary item in items)
                        {
                            // Pinned items reuse a cached wrapper keyed by the text of
                            // _1422317499, with its Entity refreshed, so the same FileItem8 object
                            // survives reloads. Unpinned items get a new wrapper every time.
                            if (item.IsPinned)
                            {
                                if (itemCache.TryGetValue(item._1422317499.ToString(), out result))
                                    result.Entity = item;
                                else
                                {
                                    result = new FileItem8(item);
                                    itemCache.Add(item._1422317499.ToString(), result);
                                }
                            }
                            else result = new FileItem8(item);
                            // Each wrapper is linked to its page and to the source it came from.
                            result.Page = page;
                            if (!FileSystemSyncView.IsInitialized)
                                result.ParentContextValue = FileStoreSource;
                            else
                                result.ParentContextValue = DbStoreSource;
                            // Wrappers with _52993035 set are still cached but are not placed in
                            // the page.
                            if (!result._52993035)
                                page.Items.Add(result);
                        }
                        // Only page zero takes the carried-over items. It keeps addedItems as
                        // SecondarySortedItems and merges in those not already present and without
                        // _52993035 set.
                        if (page.PageCount == 0 && addedItems != null)
                        {
                            page.SecondarySortedItems = addedItems;
                            foreach (FileItem8 added in addedItems)
                            {
                                result = added;
                                if (!result._52993035 && !page.Items.Contains(result))
                                    page.Items.Add(result);
                            }
                        }
                        // The page is added to pages before its Summary is set, and Summary
                        // records the last item fetched for it.
                        pages.Add(page);
                        page.Summary = lastItem;
                        // A short page is the last one, so fetching stops and reports no more.
                        if (items.Count < pageSize)
                            return false;
                    }
                }
                // True only when every requested page was full and fewer pages are held than
                // PageCount. With PageCount 6 and three pages per fetch, the first call holds 3
                // pages and returns true; the second reaches 6 and returns false.
                return fetched == pagesPerFetch && pages.Count < pageCountValue;
            }
        }
        /// <summary>
        /// Same paging as LoadNextPages, but each page keeps the unread Details or Tags query
        /// instead of wrappers, and pages are created and appended on the dispatcher thread. The
        /// stored query is deferred, so it runs again each time it is read: here for the emptiness
        /// check, again for the count, and later in AddPage.
        /// </summary>
        private bool FetchNextPages(out bool hasMore)
        {
            hasMore = true;
            if ((FileSystemSyncView.IsInitialized && DbStoreSource == null) || (!FileSystemSyncView.IsInitialized && FileStoreSource == null))
                return false;
            else if (pages.Count == PageCount) return false;
            else
            {
                ItemSummary lastItem = null;
                if (pages != null && pages.Count > 0)
                    lastItem = pages[pages.Count - 1].Summary;
                int fetched;
                for (fetched = 0; fetched < pagesPerFetch; fetched++)
                {
                    int count = 0;
                    // Created through the dispatcher before the query runs; it is dropped unused
                    // if the query turns out to be empty.
                    SortableItemList page = CreatePage();
                    if (!FileSystemSyncView.IsInitialized)
                    {
                        IEnumerable<ItemDetail> details = FileStoreSource.GetItems(lastItem, out hasMore);
                        if (!hasMore)
                            return true;
                        details = Enumerable.Take<ItemDetail>(details.Where(d => !((RecordBase)d)._52993035), pageSize);
                        // FirstOrDefault runs the query once to see whether anything is left. If
                        // nothing is, the page just created is discarded and fetching stops.
                        if (details.FirstOrDefault() == null) return false;
                        page.Details = details;
                        // Walking the items finds the last one, which becomes the next query's
                        // starting point, and counts them to detect a short final page.
                        foreach (ItemDetail detail in details)
                        {
                            lastItem = detail;
                            count++;
                        }
                    }
                    else
                    {
                        IEnumerable<ItemTag> tags = DbStoreSource.GetItems(lastItem, out hasMore);
                        if (!hasMore)
                            return true;
                        tags = Enumerable.Take<ItemTag>(tags.Where(d => !((RecordBase)d)._52993035), pageSize);
                        if (tags.FirstOrDefault() == null) return false;
                        page.Tags = tags;
                        foreach (ItemTag tag in tags)
                        {
                            lastItem = tag;
                            count++;
                        }
                    }
                    // AppendPage assigns the page's index and adds it to pages before the Summary
                    // is recorded.
                    AppendPage(page);
                    page.Summary = lastItem;
                    // A short page ends fetching, as in LoadNextPages.
                    if (count < pageSize)
                        return false;
                }
                // Same return rule as LoadNextPages.
                return fetched == pagesPerFetch && pages.Count < pageCountValue;
            }
        }
        private delegate void AddPageDelegate(SortableItemList page);
        /// <summary>
        /// On the dispatcher thread, sets the page's index to pages.Count, its sort column and sort
        /// state, the ItemAdded callback, Options, and an empty Items collection, then appends it.
        /// </summary>
        private void AppendPage(SortableItemList page)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new AddPageDelegate(AppendPage), page);
            }
            else
            {
                page.PageCount = pages.Count;
                page.SortColumn = RootPageIndex;
                page.PreviousSortStates[RootPageIndex] = IsAscending ? SortableItemList.SortDirection.Ascending : SortableItemList.SortDirection.Descending;
                page.ItemAdded = this.ItemAdded;
                page.Options = this;
                page.Items = new ObservableCollection<FileItem8>();
                pages.Add(page);
            }
        }
        /// <summary>
        /// Builds the items of a page produced by FetchNextPages, once. The page is marked loaded
        /// before anything is read, so a page whose query is null stays loaded with no items. The
        /// page must be a SortableItemList. Wrapping follows LoadNextPages, with pinned items taken
        /// from itemCache.
        /// </summary>
        public void AddPage(IPageSource page)
        {
            // A page already loaded, including any page built by LoadNextPages, is left alone.
            if (page.IsLoaded)
                return;
            SortableItemList list = page as SortableItemList;
            list.IsLoaded = true;
            System.Collections.Generic.List<ItemSummary> items = new System.Collections.Generic.List<ItemSummary>();
            if (!FileSystemSyncView.IsInitialized)
            {
                if (list.Details == null) return;
                foreach (ItemDetail var in list.Details)
                    items.Add(var);
            }
            else
            {
                if (list.Tags == null) return;
                // As in LoadNextPages, an exception while reading tags shows a warning and keeps
                // the items read before it.
                try
                {
                    foreach (ItemTag var in list.Tags)
                        items.Add(var);
                }
                catch { MessageBox.Show(StringResources.ForeignObjNullWarning); }
            }
            FileItem8 result;
            foreach (ItemSummary item in items)
            {
                if (item.IsPinned)
                {
                    if (itemCache.TryGetValue(item._1422317499.ToString(), out result))
                        result.Entity = item;
                    else
                    {
                        result = new FileItem8(item);
                        itemCache.Add(item._1422317499.ToString(), result);
                    }
                }
                else result = new FileItem8(item);
                result.Page = list;
                if (!FileSystemSyncView.IsInitialized)
                    result.ParentContextValue = FileStoreSource;
                else
                    result.ParentContextValue = DbStoreSource;
                if (!result._52993035)
                    list.Items.Add(result);
            }
            // Unlike LoadNextPages, CurrentItem and PendingItem here point at the first and last
            // wrappers actually placed in Items.
            if (list.Items.Count > 0)
            {
                list.CurrentItem = list.Items[0];
                list.PendingItem = list.Items[list.Items.Count - 1];
            }
            // Page zero merges the carried-over items exactly as in LoadNextPages.
            if (list.PageCount == 0 && addedItems != null)
            {
                list.SecondarySortedItems = addedItems;
                foreach (FileItem8 item1 in addedItems)
                {
                    result = item1;
                    if (!result._52993035 && !list.Items.Contains(result))
                        list.Items.Add(result);
                }
            }
        }
        /// <summary>
        /// Points an existing wrapper at the row with this id in the active store, without touching
        /// itemCache. Entity is replaced only when a row is found, but ParentContextValue is set
        /// whenever a store exists.
        /// </summary>
        public void AttachItem(FileItem8 item, string id)
        {
            StoreQueryBase store = null;
            if (!FileSystemSyncView.IsInitialized)
                store = FileStoreSource;
            else store = DbStoreSource;
            if (store != null)
            {
                ItemSummary found = store.FindById(id);
                if (found != null)
                    item.Entity = found;
                item.ParentContextValue = store;
            }
        }
        /// <summary>
        /// Finds the row by id and returns its cached wrapper, refreshed with the found entity, or
        /// a new wrapper that is added to itemCache. Unlike page loading, this caches the wrapper
        /// whether or not the item is pinned. Returns null when there is no store or no matching
        /// row.
        /// </summary>
        public FileItem8 FindStoreItem(string id)
        {
            StoreQueryBase store = null;
            if (!FileSystemSyncView.IsInitialized)
                store = FileStoreSource;
            else store = DbStoreSource;
            if (store == null) return null;
            ItemSummary found = store.FindById(id);
            if (found != null)
            {
                FileItem8 result;
                if (itemCache.TryGetValue(found._1422317499.ToString(), out result))
                    result.Entity = found;
                else
                {
                    result = new FileItem8(found);
                    itemCache.Add(found._1422317499.ToString(), result);
                }
                // ParentContextValue is reset to the active store on every successful lookup.
                result.ParentContextValue = store;
                return result;
            }
            else return null;
        }
        /// <summary>
        /// Replaces FileSystemSyncView.ShareChanges with a new view. It then either sets the data
        /// context's TagBag to null, or enumerates AllItems, committing each item and clearing its
        /// Filters before turning tracking off; that enumeration loads every page and moves this
        /// view's window. itemCache is static, so clearing it affects every view.
        /// </summary>
        public void SetAutoSave(bool keepChanges)
        {
            FileSystemSyncView.ShareChanges = new FileBackupStoreView();
            if (!keepChanges)
                FileSystemVShellDataContext.Current.TagBag = null;
            else
            {
                foreach (FileItem8 item in this.AllItems)
                {
                    item.Commit();
                    item.Filters = null;
                }
                FileSystemVShellDataContext.Current.IsTracking = false;
            }
            itemCache.Clear();
        }
        /// <summary>
        /// Reacts only to the source key compared here and runs its body on the dispatcher thread.
        /// Each entry becomes a NodeUpdate marked as updated, the static NodeUpdate.IsModified is
        /// raised, and FolderChanges is notified once with all of them. An empty list notifies
        /// nothing and leaves IsModified alone.
        /// </summary>
        private void OnEntriesLoaded(RecordBase sender, System.Collections.Generic.List<Data.FileSystemVShellDB.ItemEntry> entries, string source)
        {
            if (source != "_1543464279") return;
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new ListLoadedHandler<Data.FileSystemVShellDB.ItemEntry>(OnEntriesLoaded), sender, entries, source);
                return;
            }
            System.Collections.Generic.List<NodeUpdate> updates = new System.Collections.Generic.List<NodeUpdate>();
            NodeUpdate updatedItem;
            foreach (Data.FileSystemVShellDB.ItemEntry entry in entries)
            {
                updatedItem = new NodeUpdate(entry);
                updatedItem.IsUpdated = true;
                NodeUpdate.IsModified = true;
                updates.Add(updatedItem);
            }
            if (updates.Count > 0)
                FileSystemSyncView.FolderChanges.NotifyItemsUpdated(updates.ToArray());
        }
        private void OnEntriesLoading(RecordBase sender, ref System.Collections.Generic.List<Data.FileSystemVShellDB.ItemEntry> entries, string source)
        {
            if (source != "_1543464279") return;
        }
        /// <summary>
        /// Splits the changes by IsPinned. Unpinned ones become new records passed to
        /// FolderChanges.AddItems, pinned ones become update notifications, and the additions are
        /// sent before the updates. The list is reused after Clear, so the second call sees only
        /// the updates.
        /// </summary>
        private void OnEntriesChanged(RecordBase sender, System.Collections.Generic.List<EntryChangeArgs> changes, string source)
        {
            if (source != "_1543464279") return;
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new ListLoadedHandler<EntryChangeArgs>(OnEntriesChanged), sender, changes, source);
                return;
            }
            System.Collections.Generic.List<NodeUpdate> updates = new System.Collections.Generic.List<NodeUpdate>();
            foreach (EntryChangeArgs change in changes.Where(d => !((RecordBase)d).IsPinned))
            {
                var addedChange = change;
                var editedItem = NodeUpdate.Create(true);
                editedItem.Record = addedChange;
                updates.Add(editedItem);
            }
            if (updates.Count > 0)
            {
                FileSystemSyncView.FolderChanges.AddItems(updates.ToArray());
                updates.Clear();
            }
            foreach (EntryChangeArgs change in changes.Where(d => ((RecordBase)d).IsPinned))
            {
                var updatedChange = change;
                var updatedItem = new NodeUpdate((ItemInfo)updatedChange);
                updatedItem.IsUpdated = true;
                NodeUpdate.IsModified = true;
                updates.Add(updatedItem);
            }
            if (updates.Count > 0)
                FileSystemSyncView.FolderChanges.NotifyItemsUpdated(updates.ToArray());
        }
        #region Sources

        /// <summary>
        /// Common base for the query sources: each source supplies FindById, and GetByPrimaryKey
        /// forwards to it.
        /// </summary>
        public abstract class StoreQueryBase : IQueryCopy
        {
            public abstract ItemSummary FindById(string id);
            /// <summary>
            /// The row with this StoreID, under the name the store's items reload their row by.
            /// </summary>
            public ItemSummary GetByPrimaryKey(string id) { return FindById(id); }
            /// <summary>
            /// TypeKey and ItemTypeKey return the same fixed key here. ProjectedSource and
            /// SelectedSource override TypeKey with their own keys but keep this ItemTypeKey.
            /// </summary>
            public override string TypeKey
            {
                get { return "__249887607"; }
            }
            public override string ItemTypeKey
            {
                get { return "__249887607"; }
            }
        }
        /// <summary>
        /// Query copy for a fixed set of column nodes. It produces no filter, and Clone shares the
        /// same node array and CachedParameter.
        /// </summary>
        public class ColumnItemsSource : IQueryCopy
        {
            private FileNode[] selectedNames = null;
            public ColumnItemsSource(FileNode[] names)
            {
                selectedNames = names;
            }
            public override FilterExpression CreateFilter()
            {
                return null;
            }

            public override IQueryCopy Clone()
            {
                return new ColumnItemsSource(selectedNames) { CachedParameter = this.CachedParameter };
            }

            public override string TypeKey
            {
                get { return "__249887607"; }
            }
            public override string ItemTypeKey
            {
                get { return "__249887607"; }
            }
            /// <summary>
            /// By name, it resolves to an empty path and only counts one level of depth.
            /// </summary>
            public override string BuildMemberPath(RecordBase item, string Name, ref int depth, ref bool isMember, out bool isValid, out bool success)
            {
                success = true;
                isValid = true;
                depth = depth + 1;
                return "";
            }
            /// <summary>
            /// The node overloads count one level and hand the rest to the child's SortContext, so
            /// node.Child must be set.
            /// </summary>
            public override string BuildMemberPath(RecordBase item, FileNode node, ref int depth, ref bool isMember, out bool isValid, out bool success)
            {
                depth = depth + 1;
                return node.Child.SortContext.BuildMemberPath(item, node.Child, ref depth, ref isMember, out isValid, out success);
            }
            public override string BuildMemberPath(RecordBase item, FileNode node, bool Prefix, ref int depth, ref bool isMember, out bool isValid, out bool success)
            {
                depth = depth + 1;
                return node.Child.SortContext.BuildMemberPath(item, node.Child, Prefix, ref depth, ref isMember, out isValid, out success);
            }
        }

        /// <summary>
        /// Base of the sources that read ItemType rows from Source. Static fields in a generic
        /// class exist once per constructed type, so TableSource&lt;ItemTag&gt; and
        /// TableSource&lt;ItemDetail&gt; each have their own shared filter and caches. The instance
        /// fields hold the filter applied to this particular source.
        /// </summary>
        public abstract class TableSource<ItemType> : StoreQueryBase where ItemType : ItemSummary
        {
            #region Query
            #region Fields
            /// <summary>
            /// Reassigned by the DbStoreSource and FileStoreSource getters on each read.
            /// </summary>
            public IEnumerable<ItemType> Source = null;
            /// <summary>
            /// Reused as the lambda parameter when no filter is set. Paging filters built for this
            /// source then keep the same parameter object and pass the parameter check in
            /// BuildPagingFilter's cache.
            /// </summary>
            protected ParameterExpression defaultParameter = null;
            protected FilterExpression lastFilter = null;
            protected FilterExpression appliedFilter = null;
            /// <summary>
            /// The expression form is used for IQueryable sources so the provider can translate it;
            /// filterPredicate is its compiled form for in-memory sources.
            /// </summary>
            protected Expression<Func<ItemType, bool>> filterExpression = null;
            protected Func<ItemType, bool> filterPredicate = null;
            #endregion
            #endregion
            #region Dynamic Static Part
            #region Fields
            /// <summary>
            /// Filter shared by every instance of this constructed type and joined into each filter
            /// that RefreshSource builds.
            /// </summary>
            protected static Expression<Func<ItemType, bool>> sharedFilterExpression = null;
            protected static Func<ItemType, bool> sharedFilterPredicate = null;
            #endregion
            #endregion
            #region Common
            /// <summary>
            /// Filled from the filter's text by RefreshSource and kept alongside the filter in the
            /// cache.
            /// </summary>
            public string Title = "";
            #endregion
            /// <summary>
            /// Returns the ordered items that follow lastItem, or all of them when lastItem is
            /// null. When the query cannot be built, implementations return null with success set
            /// to false.
            /// </summary>
            public abstract IEnumerable<ItemType> GetItems(ItemSummary lastItem, out bool success);
            /// <summary>
            /// Only IQueryable and List sources accept inserts and deletes through InsertOnSubmit
            /// and DeleteOnSubmit.
            /// </summary>
            public bool IsEditable { get { return Source is IQueryable<ItemType> || Source is List<ItemType>; } }
            public override FilterExpression CreateFilter()
            {
                return new StoreQueryNode();
            }
            /// <summary>
            /// Builds the predicate that selects the items after lastItem. The key text from
            /// GetKeyText is parsed into a fresh filter and turned into an expression against
            /// lastItem. A cached entry is reused only when it was built with the same parameter d,
            /// because its body only combines with expressions over that parameter. With no
            /// lastItem, both outputs stay null and success stays true, so the first page has no
            /// key condition.
            /// </summary>
            protected virtual void BuildPagingFilter(ItemSummary lastItem, string[] Keys, ParameterExpression d, out Expression<Func<ItemType, bool>> keyFilter, out Func<ItemType, bool> keyPredicate, out bool success)
            {
                success = true;
                keyFilter = null;
                keyPredicate = null;
                if (lastItem != null)
                {
                    // A failed key text ends here, with success false and no filter.
                    string keyText = GetKeyText(lastItem, Keys, out success);
                    if (!success)
                        return;
                    // For an id of x and key text k, the cache key is x_(k).
                    string cacheKey = lastItem._1422317499 + "_(" + keyText + ")";
                    System.Collections.ArrayList fromCache = null;
                    // Each cache entry holds the expression, the compiled predicate and the
                    // parameter, in that order.
                    if (!keyFilterCache.TryGetValue(cacheKey, out fromCache) || (fromCache[2] as ParameterExpression) != d)
                    {
                        FilterExpression filter = CreateFilter();
                        FilterExpression parsed = ParseFilterText(filter, keyText);
                        // The key filter is built only when parsing returns the same filter object
                        // that was passed in. Any other result leaves both outputs null, so no key
                        // condition is applied.
                        if (parsed != null && filter == parsed)
                        {
                            // lastItem is embedded as a constant, so the expression compares each
                            // row with that one item.
                            ConstantExpression c = Expression.Constant(lastItem);
                            string text;
                            Expression p = parsed.ToExpression(d, c, false, out text);
                            // The lambda uses the caller's parameter d, so its body can later be
                            // ANDed with the source filter's body.
                            keyFilter = Expression.Lambda<Func<ItemType, bool>>(p, new ParameterExpression[] { d });
                            keyPredicate = keyFilter.Compile();
                            if (fromCache == null)
                            {
                                fromCache = new System.Collections.ArrayList();
                                fromCache.Add(keyFilter);
                                fromCache.Add(keyPredicate);
                                fromCache.Add(d);
                                keyFilterCache.Add(cacheKey, fromCache);
                            }
                            else
                            {
                                fromCache[0] = keyFilter;
                                fromCache[1] = keyPredicate;
                                fromCache[2] = d;
                            }
                        }
                    }
                    else
                    {
                        // A cache hit built with the same parameter is reused as is.
                        keyFilter = fromCache[0] as Expression<Func<ItemType, bool>>;
                        keyPredicate = fromCache[1] as Func<ItemType, bool>;
                    }
                }
            }
            /// <summary>
            /// Maps a column name to its member path: a fixed prefix, the source's Path, then the
            /// column's member. RootName on an item whose __1554702445 is null yields the text null
            /// with isValid set to false.
            /// </summary>
            public override string BuildMemberPath(RecordBase item, string Name, ref int depth, ref bool isMember, out bool isValid, out bool success)
            {
                isValid = true;
                success = true;
                // The item is resolved along Path before the switch, but only the RootName case
                // reads from it.
                var resolved = ResolveItem(item, false);
                switch (Name)
                {
                    case "StoreID":
                        isMember = true;
                        // With Path P., StoreID gives _2049591891.P._1422317499.
                        return "_2049591891." + Path + "_1422317499";
                    case "DomainID":
                        isMember = true;
                        return "_2049591891." + Path + "__1649851302";
                    case "FolderID":
                        isMember = true;
                        return "_2049591891." + Path + "_935924381";
                    case "IsStoreActive":
                        isMember = true;
                        return "_2049591891." + Path + "_975546977";
                    case "RootName":
                        isMember = true;
                        if (resolved.__1554702445 == null)
                        {
                            isValid = false;
                            return "null";
                        }
                        return "_2049591891." + Path + "__1554702445";
                }
                success = false;
                return "";
            }
            public override string BuildMemberPath(RecordBase item, FileNode descriptor, ref int depth, ref bool isMember, out bool isValid, out bool success)
            {
                return BuildMemberPath(item, descriptor, true, ref depth, ref isMember, out isValid, out success);
            }
            /// <summary>
            /// With Prefix false the leading segment is left off; reference columns use this to get
            /// a child path that they prefix themselves.
            /// </summary>
            public override string BuildMemberPath(RecordBase item, FileNode descriptor, bool Prefix, ref int depth, ref bool isMember, out bool isValid, out bool success)
            {
                isValid = true;
                success = true;
                // Group-only columns resolve only the last member of Path.
                var resolved = ResolveItem(item, descriptor.ColumnSource != null ? descriptor.ColumnSource.IsGroupOnly : false);
                switch (descriptor.Name)
                {
                    case "StoreID":
                        isMember = true;
                        return (Prefix ? "_2049591891." : "") + Path + "_1422317499";
                    case "DomainID":
                        isMember = true;
                        return (Prefix ? "_2049591891." : "") + Path + "__1649851302";
                    case "FolderID":
                        isMember = true;
                        return (Prefix ? "_2049591891." : "") + Path + "_935924381";
                    case "IsStoreActive":
                        isMember = true;
                        return (Prefix ? "_2049591891." : "") + Path + "_975546977";
                    case "RootName":
                        isMember = true;
                        if (resolved.__1554702445 == null)
                        {
                            isValid = false;
                            return "null";
                        }
                        return (Prefix ? "_2049591891." : "") + Path + "__1554702445";
                    // A reference column needs a child node. It extends the child's Path with its
                    // own member and a dot, asks the child for a path without prefix, and adds the
                    // prefix only when the child reports a valid path. With Path P. and a StoreID
                    // child whose context is a TableSource, the child path is
                    // P._944622277._1422317499, returned as _2049591891.P._944622277._1422317499.
                    // Both IsInitialized branches behave the same.
                    case "FileBackupDomainRef":
                        if (descriptor.Child == null)
                        {
                            success = false;
                            return null;
                        }
                        depth = depth + 1;
                        descriptor.Child.SortContext.Path = Path + "_944622277.";
                        string memberPath;
                        if (!FileSystemSyncView.IsInitialized)
                        {
                            if (Prefix)
                            {
                                string childPath = descriptor.Child.SortContext.BuildMemberPath(resolved, descriptor.Child, false, ref depth, ref isMember, out isValid, out success);
                                if (isValid)
                                    memberPath = "_2049591891." + childPath;
                                else memberPath = childPath;
                            }
                            else
                                memberPath = descriptor.Child.SortContext.BuildMemberPath(resolved, descriptor.Child, false, ref depth, ref isMember, out isValid, out success);
                        }
                        else
                        {
                            if (Prefix)
                            {
                                string childPath = descriptor.Child.SortContext.BuildMemberPath(resolved, descriptor.Child, false, ref depth, ref isMember, out isValid, out success);
                                if (isValid)
                                    memberPath = "_2049591891." + childPath;
                                else memberPath = childPath;
                            }
                            else
                                memberPath = descriptor.Child.SortContext.BuildMemberPath(resolved, descriptor.Child, false, ref depth, ref isMember, out isValid, out success);
                        }
                        // A failed child returns null, not an empty string.
                        if (!success)
                        {
                            return null;
                        }
                        return memberPath;
                    // FolderRef follows the same steps, with _232470418 as its member.
                    case "FolderRef":
                        if (descriptor.Child == null)
                        {
                            success = false;
                            return null;
                        }
                        depth = depth + 1;
                        descriptor.Child.SortContext.Path = Path + "_232470418.";
                        if (!FileSystemSyncView.IsInitialized)
                        {
                            if (Prefix)
                            {
                                string childPath = descriptor.Child.SortContext.BuildMemberPath(resolved, descriptor.Child, false, ref depth, ref isMember, out isValid, out success);
                                if (isValid)
                                    memberPath = "_2049591891." + childPath;
                                else memberPath = childPath;
                            }
                            else
                                memberPath = descriptor.Child.SortContext.BuildMemberPath(resolved, descriptor.Child, false, ref depth, ref isMember, out isValid, out success);
                        }
                        else
                        {
                            if (Prefix)
                            {
                                string childPath = descriptor.Child.SortContext.BuildMemberPath(resolved, descriptor.Child, false, ref depth, ref isMember, out isValid, out success);
                                if (isValid)
                                    memberPath = "_2049591891." + childPath;
                                else memberPath = childPath;
                            }
                            else
                                memberPath = descriptor.Child.SortContext.BuildMemberPath(resolved, descriptor.Child, false, ref depth, ref isMember, out isValid, out success);
                        }
                        if (!success)
                        {
                            return null;
                        }
                        return memberPath;
                }
                // Unknown names fail with an empty string.
                success = false;
                return "";
            }
            /// <summary>
            /// Follows Path from item by reflection, one property per dot-separated member, and
            /// returns the end object as ItemType, or null when it is not one. With last set, only
            /// the final member is read, directly from item. A blank Path returns item itself.
            /// </summary>
            protected ItemType ResolveItem(RecordBase item, bool last)
            {
                if (Path.Trim() == "") return item as ItemType;
                string[] members = Path.TrimEnd('.').Split('.');
                object resolved = item;
                if (last)
                {
                    System.Reflection.PropertyInfo property = resolved.GetType().GetProperty(members[members.Length - 1]);
                    resolved = property.GetValue(resolved, null);
                }
                else
                    for (int index = 0; index < members.Length; index++)
                    {
                        System.Reflection.PropertyInfo property = resolved.GetType().GetProperty(members[index]);
                        resolved = property.GetValue(resolved, null);
                    }
                return resolved as ItemType;
            }
            public void RefreshSource(FilterExpression filter)
            {
                RefreshSource(filter, false);
            }
            /// <summary>
            /// Used as the cache key for a null filter, since a Dictionary key cannot be null.
            /// </summary>
            private static FilterExpression emptyFilter = new StoreQueryNode();
            /// <summary>
            /// Maps a filter object to its expression, title and compiled predicate, in that order.
            /// SetSharedFilter clears it because the cached expressions include the shared filter.
            /// </summary>
            protected static Dictionary<FilterExpression, System.Collections.ArrayList> filterCache = new Dictionary<FilterExpression, System.Collections.ArrayList>();
            protected static Dictionary<string, System.Collections.ArrayList> keyFilterCache = new Dictionary<string, System.Collections.ArrayList>();
            /// <summary>
            /// Selects the filter this source applies, taking it from the cache unless force is set
            /// or the filter has no entry. Without a shared filter, the expression is the filter
            /// alone. With one, an item passes the shared part when its IsHidden is false or it
            /// matches the shared filter, and that part is ANDed with the filter when there is one.
            /// </summary>
            public void RefreshSource(FilterExpression filter, bool force)
            {
                // lastFilter records the request even when it is served from the cache.
                lastFilter = filter;
                System.Collections.ArrayList cached;
                FilterExpression cacheKey = filter != null ? filter : emptyFilter;
                if (force || !filterCache.TryGetValue(cacheKey, out cached))
                {
                    cached = new System.Collections.ArrayList();
                    Expression<Func<ItemType, bool>> filterLambda;
                    if (filter != null)
                    {
                        // Using the shared filter's parameter lets the two bodies be combined into
                        // one lambda.
                        ParameterExpression parameter = sharedFilterExpression == null ? Expression.Parameter(typeof(ItemType), "d") : sharedFilterExpression.Parameters[0];
                        Expression body = filter.ToExpression(parameter, out Title);
                        filterLambda = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                    }
                    else
                        filterLambda = null;
                    if (sharedFilterExpression == null)
                    {
                        filterExpression = filterLambda;
                        filterPredicate = filterExpression != null ? filterExpression.Compile() : null;
                    }
                    else if (filterLambda != null)
                    {
                        ParameterExpression sharedParameter = sharedFilterExpression.Parameters[0];
                        // IsHidden is looked up by name when the expression is built, so ItemType
                        // must have a property or field with that name.
                        UnaryExpression notHidden = Expression.Not(Expression.PropertyOrField(sharedParameter, "IsHidden"));
                        BinaryExpression sharedCondition = Expression.OrElse(notHidden, sharedFilterExpression.Body);
                        filterExpression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(sharedCondition, filterLambda.Body), sharedParameter);
                        filterPredicate = filterExpression.Compile();
                    }
                    else
                    {
                        ParameterExpression sharedParameter = sharedFilterExpression.Parameters[0];
                        UnaryExpression notHidden = Expression.Not(Expression.PropertyOrField(sharedParameter, "IsHidden"));
                        BinaryExpression sharedCondition = Expression.OrElse(notHidden, sharedFilterExpression.Body);
                        filterExpression = Expression.Lambda<Func<ItemType, bool>>(sharedCondition, sharedParameter);
                        filterPredicate = filterExpression.Compile();
                    }
                    cached.Add(filterExpression);
                    cached.Add(Title);
                    cached.Add(filterPredicate);
                    // A forced rebuild replaces an existing entry; otherwise the filter had no
                    // entry and is added.
                    if (!force || !filterCache.ContainsKey(cacheKey))
                        filterCache.Add(cacheKey, cached);
                    else
                        filterCache[cacheKey] = cached;
                }
                else
                {
                    // On a cache hit, this source takes the stored expression, title and
                    // predicate, replacing its current Title.
                    filterExpression = cached[0] as Expression<Func<ItemType, bool>>;
                    Title = cached[1] as string;
                    filterPredicate = cached[2] as Func<ItemType, bool>;
                }
                appliedFilter = filter;
            }
            /// <summary>
            /// Null clears the filter cache and the shared filter and returns an empty text.
            /// Otherwise the cache is cleared, since every cached expression embeds the old shared
            /// filter. The new filter then becomes the first shared expression or is ANDed onto the
            /// existing one over the same parameter. The returned text is the new filter's text
            /// alone.
            /// </summary>
            public static string SetSharedFilter(FilterExpression filter)
            {
                if (filter == null)
                {
                    if (filterCache != null)
                        filterCache.Clear();
                    sharedFilterExpression = null;
                    sharedFilterPredicate = null;
                    return "";
                }
                if (filterCache != null)
                    filterCache.Clear();
                string filterText;
                if (sharedFilterExpression == null)
                {
                    ParameterExpression parameter = Expression.Parameter(typeof(ItemType), "d");
                    Expression body = filter.ToExpression(parameter, true, out filterText);
                    sharedFilterExpression = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                    sharedFilterPredicate = sharedFilterExpression.Compile();
                }
                else
                {
                    ParameterExpression parameter = sharedFilterExpression.Parameters[0];
                    Expression body = filter.ToExpression(parameter, true, out filterText);
                    BinaryExpression combined = Expression.AndAlso(sharedFilterExpression.Body, body);
                    sharedFilterExpression = Expression.Lambda<Func<ItemType, bool>>(combined, parameter);
                    sharedFilterPredicate = sharedFilterExpression.Compile();
                }
                return filterText;
            }
            public void RemoveCachedFilter(FilterExpression key)
            {
                // Drops one filter's entry, so the next RefreshSource with that filter rebuilds
                // it; the cache is shared by all sources of this item type.
                filterCache.Remove(key);
            }
            /// <summary>
            /// Counts the items that pass filterExpression: as a provider-side Count for IQueryable
            /// sources, and with the compiled predicate otherwise. Any exception is shown in a
            /// message box and counted as 0, which Reload then treats as an empty store.
            /// </summary>
            public int CountItems()
            {
                try
                {
                    if (filterExpression == null)
                    {
                        if (Source is IQueryable<ItemType>)
                        {
                            IQueryable<ItemType> t = (Source as IQueryable<ItemType>).AsQueryable();
                            ParameterExpression parameter = Expression.Parameter(typeof(ItemType), "d");
                            // The identity Select keeps the count on the provider side.
                            return t.Select(Expression.Lambda<Func<ItemType, ItemType>>(parameter, parameter)).Count();
                        }

                        else return Source.Select(d => d).Count();
                    }
                    else
                    {
                        if (Source is IQueryable<ItemType>)
                        {
                            IQueryable<ItemType> t = (Source as IQueryable<ItemType>).AsQueryable();
                            ParameterExpression parameter = Expression.Parameter(typeof(ItemType), "d");
                            return t.Select(Expression.Lambda<Func<ItemType, ItemType>>(parameter, parameter)).Where(filterExpression).Count();
                        }

                        else return Source.Select(d => d).Where(filterPredicate).Count();
                    }
                }
                catch (Exception error)
                {
                    MessageBox.Show(error.Message);
                }
                return 0;
            }
            /// <summary>
            /// For a LINQ to SQL Table the insert waits for SubmitChanges, while a List changes at
            /// once; other editable sources are ignored.
            /// </summary>
            public void InsertOnSubmit(ItemType item)
            {
                if (!IsEditable) return;
                if (Source is Table<ItemType>)
                    (Source as Table<ItemType>).InsertOnSubmit(item);
                else if (Source is List<ItemType>)
                    (Source as List<ItemType>).Add(item);
            }
            /// <summary>
            /// Same split as InsertOnSubmit: a pending delete on a Table, an immediate removal from
            /// a List.
            /// </summary>
            public void DeleteOnSubmit(ItemType item)
            {
                if (!IsEditable) return;
                if (Source is Table<ItemType>)
                    (Source as Table<ItemType>).DeleteOnSubmit(item);
                else if (Source is List<ItemType>)
                    (Source as List<ItemType>).Remove(item);
            }
            /// <summary>
            /// Only an EntitySet that already has loaded or assigned values is changed; unloaded
            /// sets and other sources are left untouched.
            /// </summary>
            public void AddToEntitySet(ItemType item)
            {
                if (Source is EntitySet<ItemType>)
                {
                    EntitySet<ItemType> ent = Source as EntitySet<ItemType>;
                    if (ent.HasLoadedOrAssignedValues)
                        ent.Add(item);
                }
            }
            public void RemoveFromEntitySet(ItemType item)
            {
                if (Source is EntitySet<ItemType>)
                {
                    EntitySet<ItemType> ent = Source as EntitySet<ItemType>;
                    if (ent.HasLoadedOrAssignedValues)
                        ent.Remove(item);
                }
            }
            /// <summary>
            /// Without a shared filter, tag mode looks the id up in TagIndex and ignores Source,
            /// while detail mode queries Source. With a shared filter, IQueryable sources run one
            /// query with the id condition and the shared filter, tag mode checks the TagIndex hit
            /// against the shared predicate, and other sources query without it. Rows with
            /// _52993035 set are never returned, and the Source queries use SingleOrDefault, which
            /// throws when two matching rows share the id.
            /// </summary>
            public override ItemSummary FindById(string id)
            {
                ItemType result = default(ItemType);
                ItemTag tag;
                if (sharedFilterExpression == null)
                {
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (FileSystemVShellDataContext.Current.TagIndex.TryGetValue(id, out tag) && !tag._52993035)
                            return tag;
                    }
                    else
                        result = Source.Where(d => d._1422317499 == id && !d._52993035).SingleOrDefault();
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> t = (Source as IQueryable<ItemType>).AsQueryable();
                        ParameterExpression parameter = Expression.Parameter(typeof(ItemType), "d");
                        // The condition is built from the getter MethodInfos so it stays an
                        // expression a provider can translate; sharedFilterExpression is then
                        // applied as a second Where.
                        result = t.Where(Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(Expression.Equal(Expression.Property(parameter, typeof(ItemSummary).GetMethod("get__1422317499", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public, null, new Type[] { }, null)), Expression.Constant(id, typeof(string))), Expression.Not(Expression.Property(parameter, typeof(RecordBase).GetMethod("get__52993035", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public, null, new Type[] { }, null)))), parameter)).Where(sharedFilterExpression).SingleOrDefault();
                    }
                    else
                    {
                        if (FileSystemSyncView.IsInitialized)
                        {
                            if (FileSystemVShellDataContext.Current.TagIndex.TryGetValue(id, out tag) && !tag._52993035 && sharedFilterPredicate((object)tag as ItemType))
                                return tag;
                        }
                        else result = Source.Where(d => d._1422317499 == id && !d._52993035).SingleOrDefault();
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Orders by _1422317499 in the direction QueryContext.Ascending gives, then adds the
        /// QueryContext.Child chain and the selected columns. Finally it restricts the result to
        /// items after lastItem, combined with the source filter.
        /// </summary>
        public class KeyFilterSource<ItemType> : TableSource<ItemType> where ItemType : ItemSummary
        {
            protected string[] selectedNames = null;
            public KeyFilterSource(string[] names)
            {
                selectedNames = names;
            }
            /// <summary>
            /// Clones share the names array and CachedParameter.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new KeyFilterSource<ItemType>(selectedNames) { CachedParameter = this.CachedParameter };
            }
            public override IEnumerable<ItemType> GetItems(ItemSummary lastItem, out bool success)
            {
                success = true;
                IEnumerable<ItemType> Enum;
                if (QueryContext.Ascending)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> t = (Source as IQueryable<ItemType>).AsQueryable();
                        ParameterExpression d = Expression.Parameter(typeof(ItemType), "d");
                        // Built from the getter MethodInfo, so an IQueryable source keeps a
                        // translatable expression; in-memory sources order with a delegate
                        // instead.
                        Enum = t.OrderBy(Expression.Lambda<Func<ItemType, string>>(Expression.Property(d, typeof(ItemSummary).GetMethod("get__1422317499", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public, null, new Type[] { }, null)), d));
                    }
                    else Enum = Source.OrderBy(d => d._1422317499);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> t = (Source as IQueryable<ItemType>).AsQueryable();
                        ParameterExpression d = Expression.Parameter(typeof(ItemType), "d");
                        Enum = t.OrderByDescending(Expression.Lambda<Func<ItemType, string>>(Expression.Property(d, typeof(ItemSummary).GetMethod("get__1422317499", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public, null, new Type[] { }, null)), d));
                    }
                    else Enum = Source.OrderByDescending(d => d._1422317499);
                }
                if (QueryContext.Child != null)
                {
                    // The child chain adds further orderings; a failure returns null with success
                    // false.
                    QueryContext.Child.ItemAppender.ApplyChain<ItemType>(ref Enum, out success);
                    if (!success) return null;
                }
                if (selectedNames != null && selectedNames.Length > 0)
                {
                    // Selected columns already present in SortNodes, and group-only ones, are
                    // skipped, so no column is ordered twice.
                    FileNode[] columns = QueryContext.Columns.Where(d => selectedNames.Contains(d.Name)).ToArray();
                    FileNode[] sortNodes = QueryContext.SortNodes;
                    foreach (FileNode appender in columns)
                    {
                        if (appender.IsGroupOnly || (appender.ColumnSource != null && appender.ColumnSource.IsGroupOnly)) continue;
                        bool exist = false;
                        foreach (FileNode orderer in sortNodes)
                        {
                            if (orderer.Name == appender.Name)
                            {
                                exist = true;
                                break;
                            }
                        }
                        if (!exist)
                        {
                            // Each remaining selected column adds an ordering step in the same
                            // direction.
                            appender.ItemAppender.Append<ItemType>(ref Enum, QueryContext.Ascending, out AppendResult appended, out success);
                            if (!success) return null;
                        }
                    }
                }
                Expression<Func<ItemType, bool>> keyFilter = null;
                Func<ItemType, bool> keyPredicate = null;
                Func<ItemType, bool> combined = null;
                ParameterExpression parameter;
                // The paging filter must use the filter's own parameter so the two bodies can be
                // joined. Without a filter, the reusable defaultParameter keeps cached key filters
                // valid.
                if (filterExpression != null) parameter = filterExpression.Parameters[0];
                else
                {
                    if (defaultParameter == null)
                        defaultParameter = Expression.Parameter(typeof(ItemType), "d");
                    parameter = defaultParameter;
                }
                // Paging keys are the selected names; a failure returns null.
                BuildPagingFilter(lastItem, selectedNames, parameter, out keyFilter, out keyPredicate, out success);
                if (!success) return null;
                if (filterExpression != null)
                {
                    if (keyFilter != null)
                    {
                        // Two forms of the same condition: one lambda over the shared parameter
                        // for IQueryable sequences, and a delegate calling both compiled
                        // predicates for in-memory ones. With key k and filter f, both mean k(d)
                        // && f(d).
                        BinaryExpression body = Expression.AndAlso(keyFilter.Body, filterExpression.Body);
                        keyFilter = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                        combined = d => keyPredicate(d) && filterPredicate(d);
                    }
                    else 
                    {
                        // On the first page there is no key condition, so the source filter alone
                        // is applied.
                        keyFilter = filterExpression; 
                        keyPredicate = filterPredicate; 
                    }
                }
                // With neither a key condition nor a filter, the ordered sequence is returned
                // unfiltered.
                if (keyFilter != null)
                {
                    // The ordered sequence stays IQueryable when the source was, so the condition
                    // goes to the provider as an expression.
                    if (Enum is IQueryable<ItemType>)
                        Enum = (Enum as IQueryable<ItemType>).AsQueryable().Where(keyFilter);
                    else Enum = Enum.Where(combined != null ? combined : keyPredicate);
                }
                return Enum;
            }
        }
        /// <summary>
        /// Same pipeline as KeyFilterSource, but the first ordering is by the bool _975546977, so
        /// items that share that value are put in order by the later orderings.
        /// </summary>
        public class ActiveFilterSource<ItemType> : TableSource<ItemType>
            where ItemType : ItemSummary
        {
            protected string[] selectedNames = null;
            public ActiveFilterSource(string[] names)
            {
                selectedNames = names;
            }
            public override IQueryCopy Clone()
            {
                return new ActiveFilterSource<ItemType>(selectedNames) { CachedParameter = this.CachedParameter };
            }
            public override IEnumerable<ItemType> GetItems(ItemSummary lastItem, out bool success)
            {
                success = true;
                IEnumerable<ItemType> Enum;
                if (QueryContext.Ascending)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> t = (Source as IQueryable<ItemType>).AsQueryable();
                        ParameterExpression d = Expression.Parameter(typeof(ItemType), "d");
                        // The key is the bool _975546977, so the lambda returns bool.
                        Enum = t.OrderBy(Expression.Lambda<Func<ItemType, bool>>(Expression.Property(d, typeof(ItemSummary).GetMethod("get__975546977", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public, null, new Type[] { }, null)), d));
                    }
                    else Enum = Source.OrderBy(d => d._975546977);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> t = (Source as IQueryable<ItemType>).AsQueryable();
                        ParameterExpression d = Expression.Parameter(typeof(ItemType), "d");
                        Enum = t.OrderByDescending(Expression.Lambda<Func<ItemType, bool>>(Expression.Property(d, typeof(ItemSummary).GetMethod("get__975546977", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public, null, new Type[] { }, null)), d));
                    }
                    else Enum = Source.OrderByDescending(d => d._975546977);
                }
                if (QueryContext.Child != null)
                {
                    QueryContext.Child.ItemAppender.ApplyChain<ItemType>(ref Enum, out success);
                    if (!success) return null;
                }
                if (selectedNames != null && selectedNames.Length > 0)
                {
                    FileNode[] columns = QueryContext.Columns.Where(d => selectedNames.Contains(d.Name)).ToArray();
                    FileNode[] sortNodes = QueryContext.SortNodes;
                    foreach (FileNode appender in columns)
                    {
                        if (appender.IsGroupOnly || (appender.ColumnSource != null && appender.ColumnSource.IsGroupOnly)) continue;
                        bool exist = false;
                        foreach (FileNode orderer in sortNodes)
                        {
                            if (orderer.Name == appender.Name)
                            {
                                exist = true;
                                break;
                            }
                        }
                        if (!exist)
                        {
                            appender.ItemAppender.Append<ItemType>(ref Enum, QueryContext.Ascending, out AppendResult appended, out success);
                            if (!success) return null;
                        }
                    }
                }
                Expression<Func<ItemType, bool>> keyFilter = null;
                Func<ItemType, bool> keyPredicate = null;
                Func<ItemType, bool> combined = null;
                ParameterExpression parameter;
                if (filterExpression != null) parameter = filterExpression.Parameters[0];
                else
                {
                    if (defaultParameter == null)
                        defaultParameter = Expression.Parameter(typeof(ItemType), "d");
                    parameter = defaultParameter;
                }
                BuildPagingFilter(lastItem, selectedNames, parameter, out keyFilter, out keyPredicate, out success);
                if (!success) return null;
                if (filterExpression != null)
                {
                    if (keyFilter != null)
                    {
                        BinaryExpression body = Expression.AndAlso(keyFilter.Body, filterExpression.Body);
                        keyFilter = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                        combined = d => keyPredicate(d) && filterPredicate(d);
                    }
                    else 
                    {
                        keyFilter = filterExpression;
                        keyPredicate = filterPredicate;
                    }
                }
                if (keyFilter != null)
                {
                    if (Enum is IQueryable<ItemType>)
                        Enum = (Enum as IQueryable<ItemType>).AsQueryable().Where(keyFilter);
                    else Enum = Enum.Where(combined != null ? combined : keyPredicate);
                }
                return Enum;
            }
        }
        /// <summary>
        /// Same pipeline again, with the first ordering by the string __1554702445.
        /// </summary>
        public class RootNameSource<ItemType> : TableSource<ItemType>
            where ItemType : ItemSummary
        {
            protected string[] selectedNames = null;
            public RootNameSource(string[] names)
            {
                selectedNames = names;
            }
            public override IQueryCopy Clone()
            {
                return new RootNameSource<ItemType>(selectedNames) { CachedParameter = this.CachedParameter };
            }
            public override IEnumerable<ItemType> GetItems(ItemSummary lastItem, out bool success)
            {
                success = true;
                IEnumerable<ItemType> Enum;
                if (QueryContext.Ascending)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> t = (Source as IQueryable<ItemType>).AsQueryable();
                        ParameterExpression d = Expression.Parameter(typeof(ItemType), "d");
                        // As in the other sources, the getter MethodInfo keeps the IQueryable form
                        // translatable.
                        Enum = t.OrderBy(Expression.Lambda<Func<ItemType, string>>(Expression.Property(d, typeof(ItemSummary).GetMethod("get___1554702445", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public, null, new Type[] { }, null)), d));
                    }
                    else Enum = Source.OrderBy(d => d.__1554702445);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> t = (Source as IQueryable<ItemType>).AsQueryable();
                        ParameterExpression d = Expression.Parameter(typeof(ItemType), "d");
                        Enum = t.OrderByDescending(Expression.Lambda<Func<ItemType, string>>(Expression.Property(d, typeof(ItemSummary).GetMethod("get___1554702445", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public, null, new Type[] { }, null)), d));
                    }
                    else Enum = Source.OrderByDescending(d => d.__1554702445);
                }
                if (QueryContext.Child != null)
                {
                    QueryContext.Child.ItemAppender.ApplyChain<ItemType>(ref Enum, out success);
                    if (!success) return null;
                }
                if (selectedNames != null && selectedNames.Length > 0)
                {
                    FileNode[] columns = QueryContext.Columns.Where(d => selectedNames.Contains(d.Name)).ToArray();
                    FileNode[] sortNodes = QueryContext.SortNodes;
                    foreach (FileNode appender in columns)
                    {
                        if (appender.IsGroupOnly || (appender.ColumnSource != null && appender.ColumnSource.IsGroupOnly)) continue;
                        bool exist = false;
                        foreach (FileNode orderer in sortNodes)
                        {
                            if (orderer.Name == appender.Name)
                            {
                                exist = true;
                                break;
                            }
                        }
                        if (!exist)
                        {
                            appender.ItemAppender.Append<ItemType>(ref Enum, QueryContext.Ascending, out AppendResult appended, out success);
                            if (!success) return null;
                        }
                    }
                }
                Expression<Func<ItemType, bool>> keyFilter = null;
                Func<ItemType, bool> keyPredicate = null;
                Func<ItemType, bool> combined = null;
                ParameterExpression parameter;
                if (filterExpression != null) parameter = filterExpression.Parameters[0];
                else
                {
                    if (defaultParameter == null)
                        defaultParameter = Expression.Parameter(typeof(ItemType), "d");
                    parameter = defaultParameter;
                }
                BuildPagingFilter(lastItem, selectedNames, parameter, out keyFilter, out keyPredicate, out success);
                if (!success) return null;
                if (filterExpression != null)
                {
                    if (keyFilter != null)
                    {
                        BinaryExpression body = Expression.AndAlso(keyFilter.Body, filterExpression.Body);
                        keyFilter = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                        combined = d => keyPredicate(d) && filterPredicate(d);
                    }
                    else
                    {
                        keyFilter = filterExpression;
                        keyPredicate = filterPredicate;
                    }
                }
                if (keyFilter != null)
                {
                    if (Enum is IQueryable<ItemType>)
                        Enum = (Enum as IQueryable<ItemType>).AsQueryable().Where(keyFilter);
                    else Enum = Enum.Where(combined != null ? combined : keyPredicate);
                }
                return Enum;
            }
        }
        /// <summary>
        /// Applies no ordering of its own; the identity Select yields the same query in both
        /// directions. All ordering comes from QueryContext.ItemAppender, then the chain below what
        /// it appended, then every selected node, and the selected node names also form the paging
        /// keys.
        /// </summary>
        public class ProjectedSource<ItemType> : TableSource<ItemType> where ItemType : ItemSummary
        {
            /// <summary>
            /// Overrides TypeKey with its own key while keeping the shared ItemTypeKey.
            /// </summary>
            public override string TypeKey
            {
                get
                {
                    return "_828500235";
                }
            }
            public override string ItemTypeKey
            {
                get
                {
                    return "__249887607";
                }
            }
            protected FileNode[] selectedNames = null;
            public ProjectedSource(FileNode[] names)
            {
                selectedNames = names;
            }
            public override IQueryCopy Clone()
            {
                return new ProjectedSource<ItemType>(selectedNames) { CachedParameter = this.CachedParameter };
            }

            public override IEnumerable<ItemType> GetItems(ItemSummary lastItem, out bool success)
            {
                success = true;
                IEnumerable<ItemType> Enum;
                if (QueryContext.Ascending)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> t = (Source as IQueryable<ItemType>).AsQueryable();
                        ParameterExpression d = Expression.Parameter(typeof(ItemType), "d");
                        // The identity Select keeps an IQueryable source queryable but gives a
                        // sequence with no ordering yet, so the first appended step starts with
                        // OrderBy.
                        Enum = t.Select(Expression.Lambda<Func<ItemType, ItemType>>(d, d));
                    }
                    else Enum = Source.Select(d => d);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> t = (Source as IQueryable<ItemType>).AsQueryable();
                        ParameterExpression d = Expression.Parameter(typeof(ItemType), "d");
                        Enum = t.Select(Expression.Lambda<Func<ItemType, ItemType>>(d, d));
                    }
                    else Enum = Source.Select(d => d);
                }
                // The top appender starts the ordering, and its result's Child chain then adds
                // ThenBy steps.
                QueryContext.ItemAppender.Append<ItemType>(ref Enum, QueryContext.Ascending, out AppendResult appended, out success);
                if (!success) return null;
                if (appended != null && appended.Child != null)
                {
                    appended.Child.ApplyChain<ItemType>(ref Enum, out success);
                    if (!success) return null;
                }
                if (selectedNames != null && selectedNames.Length > 0)
                {
                    // Unlike the key sources, every selected node is appended, without checking
                    // SortNodes or group-only flags.
                    foreach (FileNode orderer in selectedNames)
                    {
                        orderer.ItemAppender.Append<ItemType>(ref Enum, QueryContext.Ascending, out appended, out success);
                        if (!success) return null;
                    }
                }
                Expression<Func<ItemType, bool>> keyFilter = null;
                Func<ItemType, bool> keyPredicate = null;
                Func<ItemType, bool> combined = null;
                ParameterExpression parameter;
                if (filterExpression != null) parameter = filterExpression.Parameters[0];
                else
                {
                    if (defaultParameter == null)
                        defaultParameter = Expression.Parameter(typeof(ItemType), "d");
                    parameter = defaultParameter;
                }
                // Paging keys are the selected node names, or none when selectedNames is null.
                List<string> keys = new List<string>();
                if (selectedNames != null)
                foreach (FileNode node in selectedNames)
                    keys.Add(node.Name);
                BuildPagingFilter(lastItem, keys.ToArray(), parameter, out keyFilter, out keyPredicate, out success);
                if (!success) return null;
                if (filterExpression != null)
                {
                    if (keyFilter != null)
                    {
                        BinaryExpression body = Expression.AndAlso(keyFilter.Body, filterExpression.Body);
                        keyFilter = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                        combined = d => keyPredicate(d) && filterPredicate(d);
                    }
                    else
                    {
                        keyFilter = filterExpression;
                        keyPredicate = filterPredicate;
                    }
                }
                if (keyFilter != null)
                {
                    if (Enum is IQueryable<ItemType>)
                        Enum = (Enum as IQueryable<ItemType>).AsQueryable().Where(keyFilter);
                    else Enum = Enum.Where(combined != null ? combined : keyPredicate);
                }
                return Enum;
            }

        }
        /// <summary>
        /// Same behaviour as ProjectedSource; only TypeKey differs.
        /// </summary>
        public class SelectedSource<ItemType> : TableSource<ItemType> where ItemType : ItemSummary
        {
            public override string TypeKey
            {
                get
                {
                    return "_2012052030";
                }
            }
            public override string ItemTypeKey
            {
                get
                {
                    return "__249887607";
                }
            }
            protected FileNode[] selectedNames = null;
            public SelectedSource(FileNode[] names)
            {
                selectedNames = names;
            }
            public override IQueryCopy Clone()
            {
                return new SelectedSource<ItemType>(selectedNames) { CachedParameter = this.CachedParameter };
            }
            public override IEnumerable<ItemType> GetItems(ItemSummary lastItem, out bool success)
            {
                success = true;
                IEnumerable<ItemType> Enum;
                if (QueryContext.Ascending)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> t = (Source as IQueryable<ItemType>).AsQueryable();
                        ParameterExpression d = Expression.Parameter(typeof(ItemType), "d");
                        Enum = t.Select(Expression.Lambda<Func<ItemType, ItemType>>(d, d));
                    }
                    else Enum = Source.Select(d => d);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> t = (Source as IQueryable<ItemType>).AsQueryable();
                        ParameterExpression d = Expression.Parameter(typeof(ItemType), "d");
                        Enum = t.Select(Expression.Lambda<Func<ItemType, ItemType>>(d, d));
                    }
                    else Enum = Source.Select(d => d);
                }
                QueryContext.ItemAppender.Append<ItemType>(ref Enum, QueryContext.Ascending, out AppendResult appended, out success);
                if (!success) return null;
                if (appended != null && appended.Child != null)
                {
                    appended.Child.ApplyChain<ItemType>(ref Enum, out success);
                    if (!success) return null;
                }
                if (selectedNames != null && selectedNames.Length > 0)
                {
                    foreach (FileNode orderer in selectedNames)
                    {
                        orderer.ItemAppender.Append<ItemType>(ref Enum, QueryContext.Ascending, out appended, out success);
                        if (!success) return null;
                    }
                }
                Expression<Func<ItemType, bool>> keyFilter = null;
                Func<ItemType, bool> keyPredicate = null;
                Func<ItemType, bool> combined = null;
                ParameterExpression parameter;
                if (filterExpression != null) parameter = filterExpression.Parameters[0];
                else
                {
                    if (defaultParameter == null)
                        defaultParameter = Expression.Parameter(typeof(ItemType), "d");
                    parameter = defaultParameter;
                }
                List<string> keys = new List<string>();
                if (selectedNames != null)
                foreach (FileNode node in selectedNames)
                    keys.Add(node.Name);
                BuildPagingFilter(lastItem, keys.ToArray(), parameter, out keyFilter, out keyPredicate, out success);
                if (!success) return null;
                if (filterExpression != null)
                {
                    if (keyFilter != null)
                    {
                        BinaryExpression body = Expression.AndAlso(keyFilter.Body, filterExpression.Body);
                        keyFilter = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                        combined = d => keyPredicate(d) && filterPredicate(d);
                    }
                    else
                    {
                        keyFilter = filterExpression;
                        keyPredicate = filterPredicate;
                    }
                }
                if (keyFilter != null)
                {
                    if (Enum is IQueryable<ItemType>)
                        Enum = (Enum as IQueryable<ItemType>).AsQueryable().Where(keyFilter);
                    else Enum = Enum.Where(combined != null ? combined : keyPredicate);
                }
                return Enum;
            }

        }
        /// <summary>
        /// Ordering step on the string _1422317499. Next is always null and ignores assignment, so
        /// this step ends a reference chain, and ApplyChain follows only the Child of the result
        /// that Append returns.
        /// </summary>
        public class StoreIdOrdering<ItemType> : AppendResult
        {
            public StoreIdOrdering()
            {
            }
            public StoreIdOrdering(bool isFileAttribute, bool isSet, bool isNegated)
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsNegated = isNegated;
            }

            public StoreIdOrdering(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsRequired = isRequired;
                this.IsNegated = isNegated;
            }
            /// <summary>
            /// Returns a fresh, unconfigured step of the same kind.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new StoreIdOrdering<ItemType>();
            }
            public override string Name
            {
                get { return "StoreID"; }
            }

            public override string Property
            {
                get { return "_1422317499"; }
            }

            public override AppendResult Next
            {
                get
                {
                    return null;
                }
                set
                {
                }
            }

            public override void ApplyChain<TElement>(ref IEnumerable<TElement> Enum, out bool success)
            {
                AppendResult result;
                Append<TElement>(ref Enum, out result, out success);
                // Append always returns this step as result, so result is not null here; its Child
                // continues the chain only while appending succeeded.
                if (result.Child != null && success)
                    result.Child.ApplyChain<TElement>(ref Enum, out success);
            }

            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool success)
            {
                Append<TElement>(ref Enum, null, out result, out success);
            }
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? sortAscending, out AppendResult result, out bool success)
            {
                success = true;
                result = this;
                // A null direction falls back to DefaultAscending.
                bool ascending = sortAscending != null ? (bool)sortAscending : DefaultAscending;
                Expression<Func<TElement, string>> Exp;
                // The key is read from the nested member source a reference ordering left in
                // SortContext when there is one, otherwise from the parameter itself. TElement
                // must match the parameter's type, which is ItemType when none is cached, since
                // the as-cast gives null otherwise.
                ParameterExpression parameter = SortContext.CachedParameter == null ? Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
                Func<TElement, string> Exp1;
                if (SortContext.CachedMemberSource == null)
                {
                    Exp = Expression.Lambda(Expression.PropertyOrField(parameter, "_1422317499"), new ParameterExpression[] { parameter }) as Expression<Func<TElement, string>>;
                }
                else
                {
                    Exp = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "_1422317499"), new ParameterExpression[] { parameter }) as Expression<Func<TElement, string>>;
                }
                // The compiled form serves in-memory sequences; the expression serves IQueryable
                // ones.
                Exp1 = Exp.Compile();
                // Queryable providers may return objects that already implement IOrderedQueryable
                // before any ordering, so the expression's static type decides between ThenBy and
                // OrderBy. An IOrderedEnumerable gets ThenBy, and anything else starts a fresh
                // OrderBy.
                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    if (ascending)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(Exp);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(Exp);
                }
                else if (Enum is IQueryable<TElement>)
                {
                    if (ascending)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(Exp);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(Exp);
                }
                else if (Enum is IOrderedEnumerable<TElement>)
                {
                    if (ascending)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(Exp1);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(Exp1);
                }
                else
                {
                    if (ascending)
                        Enum = Enum.OrderBy(Exp1);
                    else
                        Enum = Enum.OrderByDescending(Exp1);
                }
            }
            /// <summary>
            /// Entry point used by reference orderings. The key is read from memberSource, and the
            /// parameter is recorded in SortContext.CachedParameter for later calls.
            /// </summary>
            public override void Append<TElement>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<TElement> Enum, bool? sortAscending, out AppendResult result, out bool success)
            {
                success = true;
                result = this;
                bool ascending = sortAscending != null ? (bool)sortAscending : DefaultAscending;
                SortContext.CachedParameter = parameter;
                Expression<Func<TElement, string>> Exp = Expression.Lambda(Expression.PropertyOrField(memberSource, "_1422317499"), new ParameterExpression[] { parameter }) as Expression<Func<TElement, string>>;
                Func<TElement, string> Exp1 = Exp.Compile();
                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    if (ascending)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(Exp);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(Exp);
                }
                else if (Enum is IQueryable<TElement>)
                {
                    if (ascending)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(Exp);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(Exp);
                }
                else if (Enum is IOrderedEnumerable<TElement>)
                {
                    if (ascending)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(Exp1);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(Exp1);
                }
                else
                {
                    if (ascending)
                        Enum = Enum.OrderBy(Exp1);
                    else
                        Enum = Enum.OrderByDescending(Exp1);
                }
            }
            /// <summary>
            /// Lists the orderings offered after this one: IsStoreActive and RootName. Unless
            /// default sorting is disabled, each of them is re-enabled and the first GroupMarker
            /// column of ColumnSource is added.
            /// </summary>
            protected override void InitializeItems()
            {
                List<AppendResult> items;
                AppendResult item;
                items = new List<AppendResult>(new AppendResult[] {
                            new IsActiveOrdering<ItemType>(false, false, true, false),
                            new RootNameOrdering<ItemType>(true, false, false, false)
                        });
                // The reference orderings are offered only when FileSystemSyncView.IsInitialized
                // is true.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(new AppendResult[]{
                    new DomainRefOrdering<ItemType>(false, false, false),
                            new FolderRefOrdering<ItemType>(false, false, false)
                    });
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult defaultItem in items)
                    {
                        item = defaultItem;
                        item.DisableDefaultSort = false;
                    }
                    // Only the first GroupMarker column is added; the loop stops there.
                    if (ColumnSource != null)
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            item = column;
                            if (item is GroupMarker)
                            {
                                items.Add(item);
                                break;
                            }
                        }
                }
                // Items ends up with the two plain orderings, the two reference orderings when
                // initialized, and at most one group marker.
                Items = items.ToArray();
            }
        }
        /// <summary>
        /// Same step shape as StoreIdOrdering, on the bool _975546977.
        /// </summary>
        public class IsActiveOrdering<ItemType> : AppendResult
        {
            public IsActiveOrdering()
            {
            }
            public IsActiveOrdering(bool isFileAttribute, bool isSet, bool isNegated)
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsNegated = isNegated;
            }

            public IsActiveOrdering(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsRequired = isRequired;
                this.IsNegated = isNegated;
            }
            public override AppendResult CreateInstance()
            {
                return new IsActiveOrdering<ItemType>();
            }
            public override string Name
            {
                get { return "IsStoreActive"; }
            }

            public override string Property
            {
                get { return "_975546977"; }
            }

            public override AppendResult Next
            {
                get
                {
                    return null;
                }
                set
                {
                }
            }

            public override void ApplyChain<TElement>(ref IEnumerable<TElement> Enum, out bool success)
            {
                AppendResult result;
                Append<TElement>(ref Enum, out result, out success);
                if (result.Child != null && success)
                    result.Child.ApplyChain<TElement>(ref Enum, out success);
            }

            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool success)
            {
                Append<TElement>(ref Enum, null, out result, out success);
            }
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? sortAscending, out AppendResult result, out bool success)
            {
                success = true;
                result = this;
                bool ascending = sortAscending != null ? (bool)sortAscending : DefaultAscending;
                Expression<Func<TElement, bool>> Exp;
                ParameterExpression parameter = SortContext.CachedParameter == null ? Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
                Func<TElement, bool> Exp1;
                if (SortContext.CachedMemberSource == null)
                {
                    Exp = Expression.Lambda(Expression.PropertyOrField(parameter, "_975546977"), new ParameterExpression[] { parameter }) as Expression<Func<TElement, bool>>;
                }
                else
                {
                    Exp = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "_975546977"), new ParameterExpression[] { parameter }) as Expression<Func<TElement, bool>>;
                }
                Exp1 = Exp.Compile();
                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    if (ascending)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(Exp);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(Exp);
                }
                else if (Enum is IQueryable<TElement>)
                {
                    if (ascending)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(Exp);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(Exp);
                }
                else if (Enum is IOrderedEnumerable<TElement>)
                {
                    if (ascending)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(Exp1);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(Exp1);
                }
                else
                {
                    if (ascending)
                        Enum = Enum.OrderBy(Exp1);
                    else
                        Enum = Enum.OrderByDescending(Exp1);
                }
            }
            public override void Append<TElement>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<TElement> Enum, bool? sortAscending, out AppendResult result, out bool success)
            {
                success = true;
                result = this;
                bool ascending = sortAscending != null ? (bool)sortAscending : DefaultAscending;
                SortContext.CachedParameter = parameter;
                Expression<Func<TElement, bool>> Exp = Expression.Lambda(Expression.PropertyOrField(memberSource, "_975546977"), new ParameterExpression[] { parameter }) as Expression<Func<TElement, bool>>;
                Func<TElement, bool> Exp1 = Exp.Compile();
                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    if (ascending)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(Exp);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(Exp);
                }
                else if (Enum is IQueryable<TElement>)
                {
                    if (ascending)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(Exp);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(Exp);
                }
                else if (Enum is IOrderedEnumerable<TElement>)
                {
                    if (ascending)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(Exp1);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(Exp1);
                }
                else
                {
                    if (ascending)
                        Enum = Enum.OrderBy(Exp1);
                    else
                        Enum = Enum.OrderByDescending(Exp1);
                }
            }
            /// <summary>
            /// Offers StoreID and RootName, plus the reference orderings when initialized.
            /// </summary>
            protected override void InitializeItems()
            {
                List<AppendResult> items;
                AppendResult item;
                items = new List<AppendResult>(new AppendResult[] {
                            new StoreIdOrdering<ItemType>(false, false, false, false),
                            new RootNameOrdering<ItemType>(true, false, false, false)
                        });
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(new AppendResult[]{
                    new DomainRefOrdering<ItemType>(false, false, false),
                            new FolderRefOrdering<ItemType>(false, false, false)
                    });
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult defaultItem in items)
                    {
                        item = defaultItem;
                        item.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            item = column;
                            if (item is GroupMarker)
                            {
                                items.Add(item);
                                break;
                            }
                        }
                }
                Items = items.ToArray();
            }
        }
        /// <summary>
        /// Same step shape, on the string __1554702445.
        /// </summary>
        public class RootNameOrdering<ItemType> : AppendResult
        {
            public RootNameOrdering()
            {
            }
            public RootNameOrdering(bool isFileAttribute, bool isSet, bool isNegated)
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsNegated = isNegated;
            }

            public RootNameOrdering(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsRequired = isRequired;
                this.IsNegated = isNegated;
            }
            public override AppendResult CreateInstance()
            {
                return new RootNameOrdering<ItemType>();
            }
            public override string Name
            {
                get { return "RootName"; }
            }

            public override string Property
            {
                get { return "__1554702445"; }
            }

            public override AppendResult Next
            {
                get
                {
                    return null;
                }
                set
                {
                }
            }

            public override void ApplyChain<TElement>(ref IEnumerable<TElement> Enum, out bool success)
            {
                AppendResult result;
                Append<TElement>(ref Enum, out result, out success);
                if (result.Child != null && success)
                    result.Child.ApplyChain<TElement>(ref Enum, out success);
            }

            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool success)
            {
                Append<TElement>(ref Enum, null, out result, out success);
            }
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? sortAscending, out AppendResult result, out bool success)
            {
                success = true;
                result = this;
                bool ascending = sortAscending != null ? (bool)sortAscending : DefaultAscending;
                Expression<Func<TElement, string>> Exp;
                ParameterExpression parameter = SortContext.CachedParameter == null ? Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
                Func<TElement, string> Exp1;
                if (SortContext.CachedMemberSource == null)
                {
                    Exp = Expression.Lambda(Expression.PropertyOrField(parameter, "__1554702445"), new ParameterExpression[] { parameter }) as Expression<Func<TElement, string>>;
                }
                else
                {
                    Exp = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "__1554702445"), new ParameterExpression[] { parameter }) as Expression<Func<TElement, string>>;
                }
                Exp1 = Exp.Compile();
                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    if (ascending)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(Exp);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(Exp);
                }
                else if (Enum is IQueryable<TElement>)
                {
                    if (ascending)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(Exp);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(Exp);
                }
                else if (Enum is IOrderedEnumerable<TElement>)
                {
                    if (ascending)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(Exp1);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(Exp1);
                }
                else
                {
                    if (ascending)
                        Enum = Enum.OrderBy(Exp1);
                    else
                        Enum = Enum.OrderByDescending(Exp1);
                }
            }
            public override void Append<TElement>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<TElement> Enum, bool? sortAscending, out AppendResult result, out bool success)
            {
                success = true;
                result = this;
                bool ascending = sortAscending != null ? (bool)sortAscending : DefaultAscending;
                SortContext.CachedParameter = parameter;
                Expression<Func<TElement, string>> Exp = Expression.Lambda(Expression.PropertyOrField(memberSource, "__1554702445"), new ParameterExpression[] { parameter }) as Expression<Func<TElement, string>>;
                Func<TElement, string> Exp1 = Exp.Compile();
                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    if (ascending)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(Exp);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(Exp);
                }
                else if (Enum is IQueryable<TElement>)
                {
                    if (ascending)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(Exp);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(Exp);
                }
                else if (Enum is IOrderedEnumerable<TElement>)
                {
                    if (ascending)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(Exp1);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(Exp1);
                }
                else
                {
                    if (ascending)
                        Enum = Enum.OrderBy(Exp1);
                    else
                        Enum = Enum.OrderByDescending(Exp1);
                }
            }
            /// <summary>
            /// Offers StoreID and IsStoreActive, plus the reference orderings when initialized.
            /// </summary>
            protected override void InitializeItems()
            {
                List<AppendResult> items;
                AppendResult item;
                items = new List<AppendResult>(new AppendResult[] {
                            new StoreIdOrdering<ItemType>(false, false, false, false),
                            new IsActiveOrdering<ItemType>(false, false, true, false)
                        });
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(new AppendResult[]{
                    new DomainRefOrdering<ItemType>(false, false, false),
                            new FolderRefOrdering<ItemType>(false, false, false)
                    });
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult defaultItem in items)
                    {
                        item = defaultItem;
                        item.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            item = column;
                            if (item is GroupMarker)
                            {
                                items.Add(item);
                                break;
                            }
                        }
                }
                Items = items.ToArray();
            }
        }
        /// <summary>
        /// Group-only reference step. It sorts nothing itself, but extends the member path by
        /// _944622277 and hands it to Next, which does the ordering; with no Next it returns a null
        /// result. A chain of DomainRef, FolderRef and StoreID orders by
        /// d._944622277._232470418._1422317499.
        /// </summary>
        public class DomainRefOrdering<ItemType> : AppendResult
        {
            #region Fields
            AppendResult next = null;
            protected ColumnSort @set = null;
            #endregion
            public DomainRefOrdering()
            {
                this.IsGroupOnly = true;
                this.DisableDefaultSort = false;
            }

            public DomainRefOrdering(bool isFileAttribute, bool isSet, bool isNegated)
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsGroupOnly = true;
                this.IsNegated = isNegated;
                this.DisableDefaultSort = false;
            }
            public override AppendResult CreateInstance()
            {
                return new DomainRefOrdering<ItemType>();
            }
            public override AppendResult Clone()
            {
                // The copy shares the loaded set rather than loading another.
                AppendResult copy = base.Clone();
                (copy as DomainRefOrdering<ItemType>).@set = @set;
                return copy;
            }
            public override string Name
            {
                get { return "FileBackupDomainRef"; }
            }

            public override string Property
            {
                get { return "_944622277"; }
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

            public override void ApplyChain<TElement>(ref IEnumerable<TElement> Enum, out bool success)
            {
                AppendResult result;
                Append<TElement>(ref Enum, out result, out success);
                // result is null when Next is unset, so it is checked before following Child.
                if (result != null && result.Child != null && success)
                    result.Child.ApplyChain<TElement>(ref Enum, out success);
            }

            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool success)
            {
                Append<TElement>(ref Enum, null, out result, out success);
            }

            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? sortAscending, out AppendResult result, out bool success)
            {
                success = true;
                result = null;
                if (Next != null)
                {
                    Expression memberSource;
                    ParameterExpression parameter;
                    // At the top of a chain, the path starts from the parameter, or from a member
                    // source left by an earlier step.
                    parameter = SortContext.CachedParameter == null ? Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
                    if (SortContext.CachedMemberSource == null)
                        memberSource = Expression.PropertyOrField(parameter, "_944622277");
                    else
                        memberSource = Expression.PropertyOrField(SortContext.CachedMemberSource, "_944622277");
                    // Next receives the parameter and the extended path before appending, so it
                    // can reuse them in later calls.
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = memberSource;
                    Next.Append<TElement>(parameter, memberSource, ref Enum, sortAscending, out result, out success);
                }
            }
            public override void Append<TElement>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<TElement> Enum, bool? sortAscending, out AppendResult result, out bool success)
            {
                success = true;
                result = null;
                if (Next != null)
                {
                    // Inside a chain, the incoming parameter and source are recorded on this step
                    // before the source is extended and passed on.
                    SortContext.CachedParameter = parameter;
                    SortContext.CachedMemberSource = memberSource;
                    memberSource = Expression.PropertyOrField(memberSource, "_944622277");
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = memberSource;
                    Next.Append<TElement>(parameter, memberSource, ref Enum, sortAscending, out result, out success);
                }
            }
            /// <summary>
            /// Loads a ColumnSort and offers the appenders of its sorted entries, each with default
            /// sorting enabled.
            /// </summary>
            protected override void InitializeItems()
            {
                @set = new ColumnSort();
                @set.LoadEntries(true);
                System.Collections.Generic.List<AppendResult> items = new System.Collections.Generic.List<AppendResult>();
                foreach (FileNode node in @set.SortedItems)
                {
                    items.Add(node.ItemAppender);
                    node.ItemAppender.DisableDefaultSort = false;
                }
                Items = items.ToArray();
            }
        }
        /// <summary>
        /// Same as DomainRefOrdering, with _232470418 as the member and a FileFilterCatalog
        /// supplying its offered orderings.
        /// </summary>
        public class FolderRefOrdering<ItemType> : AppendResult
        {
            #region Fields
            AppendResult next = null;
            protected FileFilterCatalog @set = null;
            #endregion
            public FolderRefOrdering()
            {
                this.IsGroupOnly = true;
                this.DisableDefaultSort = false;
            }

            public FolderRefOrdering(bool isFileAttribute, bool isSet, bool isNegated)
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsGroupOnly = true;
                this.IsNegated = isNegated;
                this.DisableDefaultSort = false;
            }
            public override AppendResult CreateInstance()
            {
                return new FolderRefOrdering<ItemType>();
            }
            public override AppendResult Clone()
            {
                AppendResult copy = base.Clone();
                (copy as FolderRefOrdering<ItemType>).@set = @set;
                return copy;
            }
            public override string Name
            {
                get { return "FolderRef"; }
            }

            public override string Property
            {
                get { return "_232470418"; }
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

            public override void ApplyChain<TElement>(ref IEnumerable<TElement> Enum, out bool success)
            {
                AppendResult result;
                Append<TElement>(ref Enum, out result, out success);
                if (result != null && result.Child != null && success)
                    result.Child.ApplyChain<TElement>(ref Enum, out success);
            }

            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool success)
            {
                Append<TElement>(ref Enum, null, out result, out success);
            }

            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? sortAscending, out AppendResult result, out bool success)
            {
                success = true;
                result = null;
                if (Next != null)
                {
                    Expression memberSource;
                    ParameterExpression parameter;
                    parameter = SortContext.CachedParameter == null ? Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
                    if (SortContext.CachedMemberSource == null)
                        memberSource = Expression.PropertyOrField(parameter, "_232470418");
                    else
                        memberSource = Expression.PropertyOrField(SortContext.CachedMemberSource, "_232470418");
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = memberSource;
                    Next.Append<TElement>(parameter, memberSource, ref Enum, sortAscending, out result, out success);
                }
            }
            public override void Append<TElement>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<TElement> Enum, bool? sortAscending, out AppendResult result, out bool success)
            {
                success = true;
                result = null;
                if (Next != null)
                {
                    SortContext.CachedParameter = parameter;
                    SortContext.CachedMemberSource = memberSource;
                    memberSource = Expression.PropertyOrField(memberSource, "_232470418");
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = memberSource;
                    Next.Append<TElement>(parameter, memberSource, ref Enum, sortAscending, out result, out success);
                }
            }
            protected override void InitializeItems()
            {
                @set = new FileFilterCatalog();
                @set.LoadEntries(true);
                System.Collections.Generic.List<AppendResult> items = new System.Collections.Generic.List<AppendResult>();
                foreach (FileNode node in @set.SortedItems)
                {
                    items.Add(node.ItemAppender);
                    node.ItemAppender.DisableDefaultSort = false;
                }
                Items = items.ToArray();
            }
        }
        /// <summary>
        /// Group marker step that returns the chain to the top-level item: Next orders with its
        /// member source cleared. It offers no orderings of its own.
        /// </summary>
        public class CurrentTableOrdering<ItemType> : GroupMarker
        {
            public override string TypeKey
            {
                get
                {
                    return "__249887607";
                }
            }
            #region Fields
            AppendResult next = null;
            #endregion
            public CurrentTableOrdering()
            {
                this.IsGroupOnly = true;
            }
            public override string Name
            {
                get { return "CurrentTable"; }
            }

            public override string Property
            {
                get { return "__1879299157"; }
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
                return new CurrentTableOrdering<ItemType>();
            }
            public override void ApplyChain<TElement>(ref IEnumerable<TElement> Enum, out bool success)
            {
                AppendResult result;
                Append<TElement>(ref Enum, out result, out success);
                if (result != null && result.Child != null && success)
                    result.Child.ApplyChain<TElement>(ref Enum, out success);
            }

            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool success)
            {
                Append<TElement>(ref Enum, null, out result, out success);
            }

            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? sortAscending, out AppendResult result, out bool success)
            {
                success = true;
                result = null;
                if (Next != null)
                {
                    Next.SortContext.CachedParameter = SortContext.CachedParameter;
                    // Clearing the member source makes Next read its key from the parameter
                    // itself.
                    Next.SortContext.CachedMemberSource = null;
                    Next.Append<TElement>(ref Enum, sortAscending, out result, out success);
                }
            }
            public override void Append<TElement>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<TElement> Enum, bool? sortAscending, out AppendResult result, out bool success)
            {
                success = true;
                result = null;
                if (Next != null)
                {
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = null;
                    // The parameter passed in is kept, but the member path it came with is
                    // dropped.
                    Next.Append<TElement>(ref Enum, sortAscending, out result, out success);
                }
            }
            protected override void InitializeItems()
            {
            }
        }

        #endregion
        #region UI

        /// <summary>
        /// Shared by all views and keyed by the text of _1422317499. Page loading stores pinned
        /// wrappers here and FindStoreItem stores every wrapper it returns, so the same FileItem8
        /// is reused across reloads. SetAutoSave clears it.
        /// </summary>
        static System.Collections.Generic.Dictionary<string, FileItem8> itemCache = new System.Collections.Generic.Dictionary<string, FileItem8>();
        #endregion
    }
}
