/*
 * Pages through link records for a WPF view, using one of two record types chosen by
 * FileSystemSyncView.IsEnabled: FileFilterOption records through FolderSource when it is true,
 * FileSortOption records through EntrySource when it is false. Reload applies a filter, counts the
 * matching records and sets PageCount. LoadNextPages or PrefetchNextPages then read pageSize
 * records at a time, each batch starting after the last record of the previous page, and
 * ShiftPages moves a window of visiblePageCount pages across the loaded pages. Added and deleted
 * items wait in pendingItems, page AlternateItems and deletedItems until SaveChanges queues them
 * on the source or DiscardChanges drops them. The nested QuerySource and term classes build LINQ
 * orderings and the filter for records after the previous page, and keep filters and the scope in
 * static caches, one set per record type. Members that touch dependency properties or page
 * collections first move the call onto the Dispatcher thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    /// <summary>
    /// <para>______FolderLink______</para>
    /// <para>LinkURI = [FolderLinkDomain]://[FolderLink_ID]___</para>
    /// </summary>
    public partial class FolderLinkView : DependencyObject, IPagedDocument
    {
        /// <summary>
        /// Each dependency property here backs a CLR property of the same name below, with a null
        /// default for the string ones.
        /// </summary>
        public static readonly DependencyProperty ViewKeyProperty = DependencyProperty.Register("ViewKey",
                typeof(string), typeof(FolderLinkView), new UIPropertyMetadata(null));

        public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name",
                typeof(string), typeof(FolderLinkView), new UIPropertyMetadata(null));

        public static readonly DependencyProperty Title20Property = DependencyProperty.Register("Title20",
                typeof(string), typeof(FolderLinkView), new UIPropertyMetadata(null));

        /// <summary>
        /// The change callback writes the new value back through the PageCount setter. Reload's
        /// direct SetValue therefore also refreshes pageCountCache, which LoadNextPages and
        /// PrefetchNextPages compare against to decide whether more pages remain.
        /// </summary>
        public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount",
                typeof(int), typeof(FolderLinkView), new UIPropertyMetadata(0,
                    new PropertyChangedCallback((o, e) => (o as FolderLinkView).PageCount = (int)e.NewValue)));

        /// <summary>
        /// The default is true, and the setter of CanLoadMore ignores its value. Page builders read
        /// this flag to store Ascending rather than Descending as the page's previous sort
        /// direction.
        /// </summary>
        public static readonly DependencyProperty CanLoadMoreProperty = DependencyProperty.Register("CanLoadMore",
                typeof(bool), typeof(FolderLinkView), new UIPropertyMetadata(true));

        /// <summary>
        /// Static routed commands owned by this type, one for each of next page, previous page,
        /// save, discard and delete.
        /// </summary>
        public static readonly RoutedCommand NextPageCommand = new RoutedCommand("NextPageCommand", typeof(FolderLinkView));

        public static readonly RoutedCommand PreviousPageCommand = new RoutedCommand("PreviousPageCommand", typeof(FolderLinkView));

        public static readonly RoutedCommand SaveCommand = new RoutedCommand("SaveCommand", typeof(FolderLinkView));

        public static readonly RoutedCommand DiscardCommand = new RoutedCommand("DiscardCommand", typeof(FolderLinkView));

        public static readonly RoutedCommand DeleteCommand = new RoutedCommand("DeleteCommand", typeof(FolderLinkView));

        /// <summary>
        /// Shared by every instance. Only the ActiveFilterScope setter writes it, and that setter
        /// also extends the scope held in the QuerySource caches.
        /// </summary>
        private static FilterExpression activeFilterScope = null;
        /// <summary>
        /// Static map from a record id string to its BindingArgs wrapper, so a pinned record reuses
        /// one wrapper across pages, views and reloads. SetAutoSave clears it for every instance.
        /// </summary>
        private static Dictionary<string, BindingArgs> itemCache = new Dictionary<string, BindingArgs>();

        /// <summary>
        /// Every page loaded so far, in load order. Each page's PageCount holds its own index in
        /// this list, because the builders assign pages.Count just before adding the page.
        /// </summary>
        private ObservableCollection<FileListModel2> pages;
        /// <summary>
        /// Consecutive pages currently in the window. NextVisibleIndex creates it on first use, and
        /// ResetState empties it.
        /// </summary>
        private ObservableCollection<FileListModel2> visiblePages;
        private RecordsChangedEventHandler recordsChangedHandler;
        private RecordsChangingEventHandler recordsChangingHandler;
        private ForeignRecordsChangedEventHandler foreignRecordsChangedHandler;

        /// <summary>
        /// Records per page, read and written through CurrentPageIndex. Reload divides by it, so it
        /// must not be zero.
        /// </summary>
        private int pageSize = 10;
        /// <summary>
        /// Window size that backward shifts trim to and that GetVisiblePages and AllItems step by.
        /// </summary>
        private int visiblePageCount = 3;
        /// <summary>
        /// Number of pages a single LoadNextPages or PrefetchNextPages call tries to add.
        /// </summary>
        private int prefetchPages = 3;
        /// <summary>
        /// Weak references to hosts, so a registered PageHost can still be collected. ApplyItems
        /// skips dead entries but never removes them.
        /// </summary>
        private List<WeakReference> observers = new List<WeakReference>();
        /// <summary>
        /// Number of records matching the filter, as counted by the last Reload.
        /// </summary>
        private int recordCount = 0;
        /// <summary>
        /// Mirror of PageCount, kept by the PageCount setter, so the loading loops can read it
        /// without a dispatcher call.
        /// </summary>
        private int pageCountCache = 0;
        /// <summary>
        /// Built lazily by BuildLinkTree when SortedItems is first read.
        /// </summary>
        private List<FileNode> nodes = null;
        private FileNode currentItem = null;
        public ItemSelectedHandler ViewContext = null;
        /// <summary>
        /// Created as an empty array the first time Slots is read.
        /// </summary>
        private FilterCriterion[] slots = null;
        private IEnumerable<FileSortOption> entrySource = null;
        private IEnumerable<FileFilterOption> linkSource = null;
        /// <summary>
        /// Added items that are not yet on a page. The CurrentPage setter moves them onto the page
        /// and sets this to null; ResetState refills it from unpinned page items.
        /// </summary>
        private ObservableCollection<BindingArgs> pendingItems = null;
        /// <summary>
        /// Items passed to MarkDeleted. SaveChanges and DiscardChanges consume it and reset it to
        /// null.
        /// </summary>
        private ObservableCollection<BindingArgs> deletedItems = null;
        public FilterExpression currentFilter = null;
        /// <summary>
        /// True when pageSize is at least the record count, so every record fits on one page.
        /// LinkPaths uses it to choose how it prefixes display names.
        /// </summary>
        private bool singlePage = false;
        private FileListModel2 currentPage = null;
        /// <summary>
        /// Set once a loading call reports that no more pages follow; ResetState sets it back to
        /// false.
        /// </summary>
        private bool loadComplete = false;

        /// <summary>
        /// The handler delegates are created once here, so SubscribeDataEvents and
        /// UnsubscribeDataEvents add and remove the same instances.
        /// </summary>
        public FolderLinkView()
        {
            ViewKey = "FileSys";
            Name = "FolderLink " + StringResources.Table;
            Title20 = "FolderLink";
            recordsChangedHandler = new RecordsChangedEventHandler(OnRecordsChanged);
            recordsChangingHandler = new RecordsChangingEventHandler(OnRecordsChanging);
            foreignRecordsChangedHandler = new ForeignRecordsChangedEventHandler(OnForeignRecordsChanged);
            FileListModel2.Reset();
            pages = new ObservableCollection<FileListModel2>();
        }

        /// <summary>
        /// Despite its name, this property reads and writes pageSize, the records-per-page divisor
        /// that Reload uses.
        /// </summary>
        public int CurrentPageIndex { get { return pageSize; } set { pageSize = value; } }
        public int VisiblePageCount { get { return visiblePageCount; } set { visiblePageCount = value; } }
        public int PrefetchPages { get { return prefetchPages; } set { prefetchPages = value; } }

        public string ViewKey { get { return (string)GetValue(ViewKeyProperty); } set { SetValue(ViewKeyProperty, value); } }
        public string Name { get { return (string)GetValue(NameProperty); } set { SetValue(NameProperty, value); } }

        /// <summary>
        /// The getter runs GetValue on the dispatcher thread when it is called from another thread,
        /// because a DependencyObject allows access only from the thread that owns it.
        /// </summary>
        public string Title20
        {
            get
            {
                var read = new DispatcherOperationCallback(v => (string)GetValue(Title20Property));
                if (!Dispatcher.CheckAccess()) return (string)Dispatcher.Invoke(read, new object[1]);
                return (string)read(null);
            }
            set { SetValue(Title20Property, value); }
        }

        /// <summary>
        /// The setter ignores its value, so the list created with the object is the one that hosts
        /// register in.
        /// </summary>
        public List<WeakReference> Observers { get { return observers; } set { } }
        public int ItemCount { get { return recordCount; } }

        /// <summary>
        /// Same thread marshaling as Title20 for reads. The setter skips SetValue when the value is
        /// unchanged but always refreshes pageCountCache.
        /// </summary>
        public int PageCount
        {
            get
            {
                var read = new DispatcherOperationCallback(v => (int)GetValue(PageCountProperty));
                if (!Dispatcher.CheckAccess()) return (int)Dispatcher.Invoke(read, new object[1]);
                return (int)read(null);
            }
            set
            {
                if (PageCount != value) SetValue(PageCountProperty, value);
                pageCountCache = value;
            }
        }

        public bool CanLoadMore
        {
            get { return (bool)GetValue(CanLoadMoreProperty); }
            set { }
        }

        public ObservableCollection<FileListModel2> Pages { get { return pages; } set { pages = value; } }
        public ObservableCollection<FileListModel2> VisiblePages { get { return visiblePages; } set { visiblePages = value; } }

        public bool CanRedo
        {
            get
            {
                // Going back is allowed only when a first visible page exists and is not page 0.
                // Once loading is complete, fewer pages than the window size also rules it out.
                if (pages == null || pages.Count == 0 || visiblePages == null || visiblePages.Count == 0 || (loadComplete && pages.Count < visiblePageCount)) return false;
                // The first visible page's PageCount is its index in pages, so any index above 0
                // means an earlier page exists. For example, a window starting at page 2 gives
                // true.
                return visiblePages[0].PageCount > 0;
            }
        }

        /// <summary>
        /// Reports whether the window can move forward. This is true while loading is incomplete,
        /// or when the last visible page is not the last loaded page: with 5 pages loaded and
        /// complete, a window ending at index 3 gives true and one ending at index 4 gives false.
        /// AllItems loops on this.
        /// </summary>
        public bool CanUndo
        {
            get
            {
                return pages != null && pages.Count != 0 && visiblePages != null &&
                    (!loadComplete || (visiblePages.Count != 0 && visiblePages[visiblePages.Count - 1].PageCount != pages.Count - 1));
            }
        }

        /// <summary>
        /// Builds the tree without the current-table node when none exists yet. Orders by
        /// descending Order, so in enabled mode the order-5 folder-entry node comes first;
        /// otherwise it is the order-3 label node. FolderSource and EntrySource fall back to that
        /// first node's SortContext.
        /// </summary>
        public IOrderedEnumerable<FileNode> SortedItems
        {
            get
            {
                if (nodes == null) BuildLinkTree(false);
                return nodes.OrderByDescending(d => d.Order);
            }
        }

        public FileNode CurrentItem { get { return currentItem; } set { currentItem = value; } }

        /// <summary>
        /// Turns currentItem.PathNodes into display entries. Each plain column gets its own entry.
        /// A run of group-only nodes is joined with dots into one pending entry. A GroupMarker
        /// removes the group entries gathered since the last plain column and starts a blank
        /// pending entry.
        /// </summary>
        public FileNode[] LinkPaths
        {
            get
            {
                // With no current item the path is empty, rather than null.
                if (currentItem == null) return new FileNode[0];

                var result = new List<FileNode>();
                var group = new List<FileNode>();
                FileNode pending = null;
                string prefix = "";
                foreach (FileNode node in currentItem.PathNodes)
                {
                    if (node.Term is GroupMarker)
                    {
                        pending = new FileNode();
                        pending.DisplayName = "";
                        // Entries collected for the current group are removed from the result when
                        // a marker arrives, so only the marker's blank entry stands for that
                        // group.
                        foreach (FileNode member in group) result.Remove(member);
                        group.Clear();
                        result.Add(pending);
                        prefix = "";
                    }
                    else if (!node.IsGroupOnly && (node.ColumnSource == null || !node.ColumnSource.IsGroupOnly))
                    {
                        var entry = new FileNode();
                        // When records span several pages, the name carries the node's
                        // SortContext.Path. On a single page it carries the dot-joined names of
                        // the group-only nodes seen since the last marker.
                        if (!singlePage) entry.DisplayName = node.SortContext.Path + node.DisplayName;
                        else entry.DisplayName = prefix + node.DisplayName;
                        entry.Tag = node.Tag;
                        result.Add(entry);
                        pending = null;
                        group.Clear();
                    }
                    else
                    {
                        // The first group-only node opens an entry. Later ones either replace its
                        // name, when their term's column source is a GroupMarker, or append
                        // ".name" to it.
                        if (pending == null)
                        {
                            pending = new FileNode();
                            pending.DisplayName = node.DisplayName;
                            result.Add(pending);
                            group.Add(pending);
                        }
                        else if (node.Term.ColumnSource is GroupMarker) pending.DisplayName = node.DisplayName;
                        else pending.DisplayName = pending.DisplayName + "." + node.DisplayName;
                        pending.Tag = node.Tag;
                        // A node that is not itself group-only, reached only because its column
                        // source is, closes the group; a group-only node extends the prefix
                        // instead.
                        if (!node.IsGroupOnly) group.Clear();
                        else prefix = prefix + node.DisplayName + ".";
                    }
                }

                // Converts each dotted name into nested MemberAccessFmt calls, inner part last.
                // For example, "a.b.c" becomes Format(Fmt, "a", Format(Fmt, "b", "c")). Only the
                // final entry gets IsLast.
                for (int i = 0; i < result.Count; i++)
                {
                    FileNode node = result[i];
                    string[] parts = node.DisplayName.Split('.');
                    if (parts.Length > 0)
                    {
                        string text = parts[parts.Length - 1];
                        for (int j = 0; j < parts.Length - 1; j++)
                            text = string.Format(StringResources.MemberAccessFmt, parts[parts.Length - 2 - j], text);
                        node.DisplayName = text;
                    }
                    if (i == result.Count - 1) node.IsLast = true;
                }
                return result.ToArray();
            }
        }

        /// <summary>
        /// Used as each page's SortColumn and as the key into PreviousSortDirections; it is 0 when
        /// no item is selected.
        /// </summary>
        public int RootLinkCount { get { return currentItem == null ? 0 : currentItem.Index; } }

        public QuerySource<FileFilterOption> FolderSource
        {
            get
            {
                // Takes the current item's query context, or the first sorted node's, and
                // reassigns its Source on every read. Callers use this property only when
                // IsEnabled is true, which matches the FileFilterOption nodes BuildLinkTree makes
                // in that mode.
                QuerySource<FileFilterOption> source = (currentItem != null ? currentItem.SortContext : SortedItems.First().SortContext) as QuerySource<FileFilterOption>;
                // An explicit FolderLinks collection overrides the data context's Links table.
                if (FolderLinks != null) source.Source = FolderLinks;
                else source.Source = FileSystemVShellDataContext.Current.Links;
                return source;
            }
        }

        public QuerySource<FileSortOption> EntrySource
        {
            get
            {
                QuerySource<FileSortOption> source = (currentItem != null ? currentItem.SortContext : SortedItems.First().SortContext) as QuerySource<FileSortOption>;
                if (FolderEntries != null) source.Source = FolderEntries;
                else source.Source = FileSystemSyncView.DataContext.Entries;
                return source;
            }
        }

        /// <summary>
        /// Rebuilds nodes from scratch. The LinkID node at Order 0 goes only into keyNodes and
        /// never into nodes; it is handed to the selection sources as their key column. The
        /// "LinkID" name given to the sorted sources makes CompleteSortedQuery add LinkID as a
        /// tiebreak ordering and as a key for the filter on records after the previous page.
        /// </summary>
        public void BuildLinkTree(bool includeCurrentTable = false)
        {
            nodes = new List<FileNode>();
            var keyNodes = new List<FileNode>();
            FileNode node;

            if (FileSystemSyncView.IsEnabled)
            {
                // Enabled mode builds four nodes over FileFilterOption, or five when
                // includeCurrentTable is set, with Orders 2 to 6.
                node = new FileNode(new SortedByLinkIdSource<FileFilterOption>(new string[0]), new LinkIdTerm<FileFilterOption>(false, false, false), 0);
                keyNodes.Add(node);
                node = new FileNode(new SortedByDomainPathSource<FileFilterOption>(new string[] { "LinkID" }), new DomainPathTerm<FileFilterOption>(true, false, false), 2);
                nodes.Add(node);
                node = new FileNode(new SortedByLinkLabelSource<FileFilterOption>(new string[] { "LinkID" }), new LinkLabelTerm<FileFilterOption>(true, false, false), 3);
                nodes.Add(node);
                nodes.Add(new FileNode(new SelectedItemsSource<FileFilterOption>(keyNodes.ToArray()), new FolderRefTerm<FileFilterOption>(true, false, false), 4));
                nodes.Add(new FileNode(new SelectedFoldersSource<FileFilterOption>(keyNodes.ToArray()), new FolderEntryRefTerm<FileFilterOption>(false, false, false), 5));
                if (includeCurrentTable) nodes.Add(new FileNode(new EmptyQuery(keyNodes.ToArray()), new CurrentTableTerm<FileFilterOption>(), 6));
            }
            else
            {
                // Disabled mode builds only the domain-path and label nodes over FileSortOption,
                // so SortedItems yields two nodes.
                node = new FileNode(new SortedByLinkIdSource<FileSortOption>(new string[0]), new LinkIdTerm<FileSortOption>(false, false, false), 0);
                keyNodes.Add(node);
                node = new FileNode(new SortedByDomainPathSource<FileSortOption>(new string[] { "LinkID" }), new DomainPathTerm<FileSortOption>(true, false, false), 2);
                nodes.Add(node);
                node = new FileNode(new SortedByLinkLabelSource<FileSortOption>(new string[] { "LinkID" }), new LinkLabelTerm<FileSortOption>(true, false, false), 3);
                nodes.Add(node);
            }
        }

        /// <summary>
        /// Always false here; pending work is reported by HasPendingChanges and HasDeletedItems
        /// instead.
        /// </summary>
        public bool IsDirty { get { return false; } }

        public FilterCriterion[] Slots
        {
            get
            {
                if (slots == null) slots = new FilterCriterion[0];
                return slots;
            }
        }

        public Action Changed { get; set; }

        /// <summary>
        /// Setting Mode to null reloads without a filter and clears Title, then the Changed
        /// callback, if any, is invoked.
        /// </summary>
        public void Flush()
        {
            FilterCriterion.SuppressNotifications = true;
            FilterCriterion.SuppressNotifications = false;
            Mode = null;
            if (Changed != null) Changed();
        }

        /// <summary>
        /// These are static events on the data context, so they keep this object reachable until
        /// UnsubscribeDataEvents removes the same handlers.
        /// </summary>
        public void SubscribeDataEvents()
        {
            FileSystemVShellDataContext.RecordsChanged += recordsChangedHandler;
            FileSystemVShellDataContext.RecordsChanging += recordsChangingHandler;
            FileSystemVShellDataContext.ForeignRecordsChanged += foreignRecordsChangedHandler;
        }

        public void UnsubscribeDataEvents()
        {
            FileSystemVShellDataContext.RecordsChanged -= recordsChangedHandler;
            FileSystemVShellDataContext.RecordsChanging -= recordsChangingHandler;
            FileSystemVShellDataContext.ForeignRecordsChanged -= foreignRecordsChangedHandler;
        }

        public IEnumerable<FileSortOption> FolderEntries { get { return entrySource; } set { entrySource = value; } }
        public IEnumerable<FileFilterOption> FolderLinks { get { return linkSource; } set { linkSource = value; } }

        /// <summary>
        /// Prepare runs on every item, but only items not yet hidden are queued. The item is then
        /// marked hidden and Inserted, so a later SaveChanges does not queue it again, and
        /// MarkDeleted and SaveChanges treat hidden items as already submitted.
        /// </summary>
        private void QueueInsert(BindingArgs item)
        {
            item.Prepare();
            if (!item.IsHidden)
            {
                if (!FileSystemSyncView.IsEnabled) EntrySource.InsertOnSubmit(item.Record as FileSortOption);
                else FolderSource.InsertOnSubmit(item.Record as FileFilterOption);
                item.IsHidden = true;
                item.State = ContentMode.Inserted;
            }
        }

        public void SaveChanges(bool force)
        {
            // && binds tighter than ||, so the method returns early only when the source for the
            // current mode is neither an IQueryable nor a List.
            if (FileSystemSyncView.IsEnabled && !FolderSource.IsWritable || !FileSystemSyncView.IsEnabled && !EntrySource.IsWritable) return;

            // Page AlternateItems are queued first, then pendingItems. A page 0 whose
            // AlternateItems is the pendingItems collection is skipped the second time, because
            // QueueInsert ignores items that are already hidden.
            foreach (FileListModel2 page in pages)
            {
                if (page.AlternateItems == null || page.AlternateItems.Count == 0) continue;
                foreach (BindingArgs item in page.AlternateItems)
                {
                    QueueInsert(item);
                }
            }
            if (pendingItems != null)
            {
                foreach (BindingArgs item in pendingItems)
                {
                    QueueInsert(item);
                }
            }
            // Cleared so that the next AddItems call starts a fresh collection.
            pendingItems = null;

            if (deletedItems != null)
            {
                foreach (BindingArgs item in deletedItems)
                {
                    // Only items that were submitted earlier, which QueueInsert marks hidden, need
                    // DeleteOnSubmit; the others are dropped with the list.
                    if (item.IsHidden)
                    {
                        if (!FileSystemSyncView.IsEnabled) EntrySource.DeleteOnSubmit(item.Record as FileSortOption);
                        else FolderSource.DeleteOnSubmit(item.Record as FileFilterOption);
                    }
                }
                deletedItems = null;
            }
            // Both flags are static, so saving through any instance resets them for every
            // instance.
            FileSystemSyncView.ChangesSaved = true;
            BindingArgs.HasChanges = false;
        }

        public void ClearAdds()
        {
            if (pendingItems != null) pendingItems.Clear();
        }

        /// <summary>
        /// Removes each unpinned, hidden item from its page and pins it. The ToArray snapshot is
        /// needed because removing from an ObservableCollection while enumerating it throws.
        /// </summary>
        public void RemoveDeleted()
        {
            if (pendingItems != null) pendingItems.Clear();
            foreach (FileListModel2 page in pages)
            {
                BindingArgs[] removed = page.Items.Where(d => !d.IsPinned && d.IsHidden).ToArray();
                foreach (BindingArgs item in removed)
                {
                    item.IsPinned = true;
                    page.Items.Remove(item);
                }
            }
        }

        /// <summary>
        /// Does nothing when the current source cannot be written, matching SaveChanges. Items
        /// already submitted, which are hidden, stay in pendingItems and AlternateItems; only
        /// unsubmitted ones are removed.
        /// </summary>
        public void DiscardChanges(bool force)
        {
            if (FileSystemSyncView.IsEnabled && !FolderSource.IsWritable || !FileSystemSyncView.IsEnabled && !EntrySource.IsWritable) return;

            if (deletedItems != null)
            {
                // Only the IsDeleted flag is restored; items that were never hidden had it left
                // false by MarkDeleted.
                foreach (BindingArgs item in deletedItems) item.IsDeleted = false;
                deletedItems = null;
            }
            if (pendingItems != null)
            {
                foreach (BindingArgs item in pendingItems.Where(d => !d.IsHidden).ToArray()) pendingItems.Remove(item);
            }
            foreach (FileListModel2 page in pages)
            {
                if (page.AlternateItems == null || page.AlternateItems.Count == 0) continue;
                foreach (BindingArgs item in page.AlternateItems.Where(d => !d.IsHidden).ToArray()) page.AlternateItems.Remove(item);
            }
            BindingArgs.HasChanges = false;
        }

        /// <summary>
        /// Because LoadNextPages makes page 0's AlternateItems the pendingItems collection itself,
        /// any pending item keeps this true even after pendingItems is set to null.
        /// </summary>
        public bool HasPendingChanges
        {
            get
            {
                if (pendingItems != null && pendingItems.Count > 0) return true;
                foreach (FileListModel2 page in pages)
                    if (page.AlternateItems != null && page.AlternateItems.Count != 0) return true;
                return false;
            }
        }

        /// <summary>
        /// Collects page AlternateItems, then pendingItems, skipping page items that are also
        /// pending so none is listed twice. When page 0 shares the pendingItems collection, all of
        /// its items come from the second loop.
        /// </summary>
        public BindingArgs[] GetAllItems()
        {
            var result = new List<BindingArgs>();
            foreach (FileListModel2 page in pages)
            {
                if (page.AlternateItems == null) continue;
                foreach (BindingArgs item in page.AlternateItems)
                    if (pendingItems == null || !pendingItems.Contains(item)) result.Add(item);
            }
            if (pendingItems != null)
                foreach (BindingArgs item in pendingItems) result.Add(item);
            return result.ToArray();
        }

        /// <summary>
        /// With no current page, unpinned items go into pendingItems once per Id. A pinned item
        /// only refreshes or seeds itemCache and is not listed.
        /// </summary>
        public void AddItems(BindingArgs[] items)
        {
            BindingArgs cached;
            if (CurrentPage == null)
            {
                foreach (BindingArgs item in items)
                {
                    if (pendingItems == null) pendingItems = new ObservableCollection<BindingArgs>();
                    if (!item.IsPinned)
                    {
                        if (!pendingItems.Any(d => d.Id == item.Id))
                        {
                            if (!FileSystemSyncView.IsEnabled) item.Source = EntrySource;
                            else item.Source = FolderSource;
                            pendingItems.Add(item);
                        }
                    }
                    else
                    {
                        // A cached wrapper keeps its identity and only takes the new record.
                        if (!itemCache.TryGetValue(item.Id.ToString(), out cached)) itemCache.Add(item.Id.ToString(), item);
                        else cached.Record = item.Record;
                    }
                }
            }
            else
            {
                // With a current page, unpinned items go straight into its Items, deduplicated by
                // Id. Pinned items are added only the first time they are cached; later they only
                // refresh the cached record.
                foreach (BindingArgs item in items)
                {
                    if (CurrentPage.Items == null) CurrentPage.Items = new ObservableCollection<BindingArgs>();
                    if (!item.IsPinned)
                    {
                        if (!CurrentPage.Items.Any(d => d.Id == item.Id))
                        {
                            if (!FileSystemSyncView.IsEnabled) item.Source = EntrySource;
                            else item.Source = FolderSource;
                            CurrentPage.Items.Add(item);
                        }
                    }
                    else
                    {
                        if (!itemCache.TryGetValue(item.Id.ToString(), out cached))
                        {
                            itemCache.Add(item.Id.ToString(), item);
                            CurrentPage.Items.Add(item);
                        }
                        else cached.Record = item.Record;
                    }
                }
            }
        }

        /// <summary>
        /// Registers every item in itemCache, replacing any wrapper under the same id, and binds it
        /// to the active source. Only insert, update and delete changes are then pushed to live,
        /// active PageHost observers.
        /// </summary>
        public void ApplyItems(BindingArgs[] items)
        {
            foreach (BindingArgs item in items)
            {
                FileSelection record = item.Record;
                itemCache[record._1154551507.ToString()] = item;

                if (!FileSystemSyncView.IsEnabled) item.Source = EntrySource;
                else item.Source = FolderSource;

                ChangeKind change = ((RecordBase)item.Record).Change;
                bool inserted = change == ChangeKind.Insert;
                bool updated = change == ChangeKind.Update;
                bool deleted = change == ChangeKind.Delete;
                // Items with any other change kind stay cached but are not sent to observers.
                if (!inserted && !updated && !deleted) continue;

                foreach (WeakReference reference in Observers)
                {
                    if (!reference.IsAlive || reference.Target == null) continue;
                    PageHost host = reference.Target as PageHost;
                    if (host == null || !host.IsActive) continue;

                    // Inserts and updates reach a host only through its active current page;
                    // deletes go to the host itself.
                    if (inserted || updated)
                    {
                        if (host.CurrentPage != null && host.CurrentPage.IsActive) host.CurrentPage.UpdateItem(item, inserted, updated);
                    }
                    else host.RemoveItem(item);
                }
            }
        }

        public bool HasDeletedItems { get { return deletedItems != null && deletedItems.Count > 0; } }

        /// <summary>
        /// Only submitted, hidden items get IsDeleted, but every item is listed, so SaveChanges can
        /// tell which ones need DeleteOnSubmit.
        /// </summary>
        public void MarkDeleted(BindingArgs Item)
        {
            if (Item.IsHidden) Item.IsDeleted = true;
            if (deletedItems == null) deletedItems = new ObservableCollection<BindingArgs>();
            deletedItems.Add(Item);
        }

        /// <summary>
        /// Re-invokes itself synchronously on the dispatcher thread and returns. The foreach casts
        /// each record to FileFilterOption, so it expects records of that type.
        /// </summary>
        public void LoadRecords(RecordBase[] records)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new Action<RecordBase[]>(LoadRecords), new object[] { records });
                return;
            }

            var changed = new List<BindingArgs>();
            foreach (FileFilterOption record in records)
            {
                BindingArgs item;
                // An insert gets a new wrapper; any other change needs a cached wrapper, and
                // records without one are skipped.
                if (record.Change == ChangeKind.Insert) item = new BindingArgs(record);
                else if (!itemCache.TryGetValue(record._1154551507.ToString(), out item)) continue;

                item.IsModified = true;
                BindingArgs.HasChanges = true;
                changed.Add(item);
            }
            // Every wrapper collected is flagged modified and the static HasChanges is set before
            // they are handed to ApplyItems.
            ApplyItems(changed.ToArray());
        }

        /// <summary>
        /// Reads and writes the Title of the active source, which ApplyFilter fills from the
        /// filter's text.
        /// </summary>
        public string Title
        {
            get
            {
                if (FileSystemSyncView.IsEnabled) return FolderSource.Title;
                return EntrySource.Title;
            }
            set
            {
                if (FileSystemSyncView.IsEnabled) FolderSource.Title = value;
                else EntrySource.Title = value;
            }
        }

        public FilterExpression Mode
        {
            get { return currentFilter; }
            set
            {
                currentFilter = value;
                if (value != null)
                {
                    // Reload resets the state first.
                    Reload(currentFilter);
                }
                else
                {
                    // Title is cleared afterwards because applying a null filter does not assign
                    // Title when the cache has no entry for it.
                    Reload(null);
                    Title = "";
                }
            }
        }

        /// <summary>
        /// The scope is pushed into QuerySource for the current mode's record type, where it is
        /// ANDed onto any earlier scope. Its text is then appended to FilterText using the
        /// AndOperator format, or becomes FilterText when that is empty. A null scope returns empty
        /// text, which is still combined with a non-empty FilterText.
        /// </summary>
        public static FilterExpression ActiveFilterScope
        {
            get { return activeFilterScope; }
            set
            {
                activeFilterScope = value;

                string text = null;
                if (!FileSystemSyncView.IsEnabled) text = QuerySource<FileSortOption>.ApplyScope(value);
                else text = QuerySource<FileFilterOption>.ApplyScope(value);

                if (string.IsNullOrEmpty(FilterText)) FilterText = text;
                else
                {
                    var combine = new AndOperator();
                    FilterText = string.Format(combine.Format, FilterText, text);
                }
            }
        }

        public static string FilterText { get; set; }

        /// <summary>
        /// Has a side effect: the filter is applied as a new scope before FilterText is returned.
        /// </summary>
        public string GetKeyFor(FilterExpression filter) { ActiveFilterScope = filter; return FilterText; }
        /// <summary>
        /// Always returns null.
        /// </summary>
        public FileNode FindItem(string key) { return null; }

        public void Reload()
        {
            Reload(currentFilter);
        }

        /// <summary>
        /// Resets paging, applies the filter to the active source and counts matching records.
        /// PageCount is the count divided by pageSize, rounded up: 25 records with pageSize 10 give
        /// 3 pages, and 20 give 2.
        /// </summary>
        public void Reload(FilterExpression filter)
        {
            ResetState();

            if (!FileSystemSyncView.IsEnabled)
            {
                EntrySource.ApplyFilter(filter);
                recordCount = EntrySource.Count();
            }
            else
            {
                FolderSource.ApplyFilter(filter);
                recordCount = FolderSource.Count();
            }
            int count = recordCount;

            // An unfiltered empty source still gets one empty page and a count of 1, so PageCount
            // is 1. A filter that matches nothing leaves PageCount at 0 with no page.
            if (filter == null && recordCount == 0)
            {
                CreateEmptyPage();
                count = 1;
            }

            singlePage = CurrentPageIndex >= count;

            // Setting through SetValue runs the property callback, which also updates
            // pageCountCache for the loading loops.
            SetValue(PageCountProperty, count / CurrentPageIndex + (count % CurrentPageIndex > 0 ? 1 : 0));
        }

        public void ApplyFilter()
        {
            if (!FileSystemSyncView.IsEnabled) EntrySource.ApplyFilter(currentFilter);
            else FolderSource.ApplyFilter(currentFilter);
        }

        /// <summary>
        /// In disabled mode, unpinned page items are carried into pendingItems so they survive the
        /// reload, and other page items lose their records. Enabled mode leaves pendingItems alone.
        /// </summary>
        public void ResetState()
        {
            FileListModel2.Reset();

            if (!FileSystemSyncView.IsEnabled)
            {
                // pendingItems is cleared only when some page still holds items, since those items
                // are about to be copied back in.
                if (pendingItems == null) pendingItems = new ObservableCollection<BindingArgs>(); else if (pages.Any(p => p.Items.Count > 0)) pendingItems.Clear();

                foreach (FileListModel2 page in pages)
                {
                    foreach (BindingArgs item in page.Items.Where(d => !d.IsPinned).ToArray())
                        if (!pendingItems.Contains(item)) pendingItems.Add(item);

                    foreach (BindingArgs item in page.Items)
                        if (!pendingItems.Contains(item)) item.Record = null;
                }
            }
            // Paging restarts: pages are dropped, loadComplete is reset and the window is emptied.
            pages.Clear();
            loadComplete = false;

            if (visiblePages != null) visiblePages.Clear();
            currentPage = null;
        }

        /// <summary>
        /// Indexes the loaded pages only and loads nothing, so an index at or beyond Pages.Count
        /// throws.
        /// </summary>
        public IPageSource GetPage(int index)
        {
            return Pages[index];
        }

        /// <summary>
        /// Setting a page moves every pending item onto it, except items it already holds, and then
        /// nulls pendingItems. Later AddItems calls therefore go to the page directly.
        /// </summary>
        public FileListModel2 CurrentPage
        {
            get { return currentPage; }
            set
            {
                currentPage = value;
                if (value != null)
                {
                    if (pendingItems != null)
                    {
                        foreach (BindingArgs item in pendingItems) if (!value.Items.Contains(item)) value.Items.Add(item);
                        pendingItems = null;
                    }
                    value.SortColumn = RootLinkCount;
                }
            }
        }

        /// <summary>
        /// Returns the same page as CurrentPage.
        /// </summary>
        public IPageSource LastPage { get { return currentPage; } }

        /// <summary>
        /// Has an effect only when Source is an EntitySet that has loaded or assigned values; for
        /// tables and lists nothing happens.
        /// </summary>
        public void InsertItem(BindingArgs item)
        {
            if (!FileSystemSyncView.IsEnabled) EntrySource.AttachEntity(item.Record as FileSortOption);
            else FolderSource.AttachEntity(item.Record as FileFilterOption);
        }

        public void DeleteItem(BindingArgs item)
        {
            if (!FileSystemSyncView.IsEnabled) EntrySource.DetachEntity(item.Record as FileSortOption);
            else FolderSource.DetachEntity(item.Record as FileFilterOption);
        }

        /// <summary>
        /// Returns an empty array when neither FolderEntries nor FolderLinks has been assigned,
        /// even though the sources would fall back to the data context. Otherwise it loads every
        /// page first.
        /// </summary>
        public IDocumentEntity[] GetDocuments()
        {
            if (entrySource == null && linkSource == null) return new IDocumentEntity[0];

            var items = new List<BindingArgs>();
            // LoadNextPages returns true with ok false when a query fails, so the loop stops and
            // null is returned.
            bool ok = true;
            while (!loadComplete && ok) loadComplete = !LoadNextPages(out ok);
            if (!ok) return null;

            foreach (FileListModel2 page in pages) items.AddRange(page.Items);
            return items.ToArray();
        }

        /// <summary>
        /// A lazy iterator: each step moves the window forward by VisiblePageCount pages and yields
        /// their items, loading pages as needed. Setting VisiblePages to null makes the first step
        /// start from page 0.
        /// </summary>
        public IEnumerable<BindingArgs> AllItems
        {
            get
            {
                VisiblePages = null;
                do
                {
                    bool ok = true;
                    ShiftPages(VisiblePageCount, out ok);
                    if (!ok) yield break;
                    foreach (FileListModel2 page in VisiblePages)
                        foreach (BindingArgs item in page.Items) yield return item;
                }
                while (CanUndo);
            }
        }

        /// <summary>
        /// Uses PrefetchNextPages, so the returned pages carry their queries but no items until
        /// AddPage fills them.
        /// </summary>
        public IPageSource[] GetAllPages()
        {
            if (entrySource == null && linkSource == null) return new IPageSource[0];

            var result = new List<FileListModel2>();
            bool ok = true;
            while (!loadComplete && ok) loadComplete = !PrefetchNextPages(out ok);
            if (!ok) return null;

            foreach (FileListModel2 page in pages) result.Add(page);
            return result.ToArray();
        }

        /// <summary>
        /// Each call moves the window forward by VisiblePageCount and returns a copy of it. It
        /// returns null when a query fails.
        /// </summary>
        public IPageSource[] GetVisiblePages()
        {
            if (entrySource == null && linkSource == null) return new IPageSource[0];

            bool ok;
            ShiftPagesLocked(VisiblePageCount, out ok);
            if (!ok) return null;

            return new List<FileListModel2>(VisiblePages).ToArray();
        }

        /// <summary>
        /// A positive count starts right after the last visible page, loads until enough pages
        /// exist or no more remain, and makes the window exactly the new pages. For example, with
        /// window [3,4,5], count 3 and 8 pages, it becomes [6,7] and returns 2. A negative count
        /// needs a non-empty window.
        /// </summary>
        public int ShiftPages(int count, out bool ok)
        {
            ok = true;
            if (count == 0) return 0;

            if (count > 0)
            {
                int first = NextVisibleIndex();

                // Each LoadNextPages call adds up to prefetchPages pages; a false result means no
                // more pages remain.
                while (first + count > pages.Count && !loadComplete && ok)
                    loadComplete = !LoadNextPages(out ok);
                if (!ok) return 0;

                // Clamps to the pages available. When first equals pages.Count the count becomes
                // 0, nothing is added and the trim below is skipped.
                if (first + count > pages.Count) count = pages.Count - first;

                for (int i = first; i < first + count; i++) visiblePages.Add(pages[i]);
                while (count > 0 && visiblePages.Count > count) visiblePages.RemoveAt(0);

                // A source with no pages at all still shows one empty page, which CreateEmptyPage
                // also adds to pages.
                if (pages.Count == 0) visiblePages.Add(CreateEmptyPage());

                return count;
            }
            else
            {
                // Moving back is limited to the number of pages before the window. For example,
                // window [6,7] with count -3 inserts 5, 4 and 3, trims to visiblePageCount 3
                // giving [3,4,5], and returns -3.
                int back = -count;
                int first = visiblePages[0].PageCount;
                if (back > first) back = first;

                for (int i = first - 1; i >= first - back; i--) visiblePages.Insert(0, pages[i]);
                while (visiblePages.Count > visiblePageCount) visiblePages.RemoveAt(visiblePageCount);

                return -back;
            }
        }

        /// <summary>
        /// Same window arithmetic as ShiftPages, but it loads through PrefetchNextPages and fills
        /// the window through FillVisiblePages.
        /// </summary>
        public int ShiftPagesLocked(int count, out bool ok)
        {
            ok = true;
            if (count == 0) return 0;
            // Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
            if (!Dispatcher.CheckAccess())
            {
                bool done = true;
                int moved = (int)Dispatcher.Invoke(new Func<int>(() => ShiftPagesLocked(count, out done)));
                ok = done;
                return moved;
            }

            // The body runs under a lock on this object, so other code that locks the same
            // instance waits while the window changes.
            lock (this)
            {
                if (count > 0)
                {
                    int first = NextVisibleIndex();

                    // Pages added here hold only their queries, so items appear only after AddPage
                    // fills each page.
                    while (first + count > pages.Count && !loadComplete && ok)
                        loadComplete = !PrefetchNextPages(out ok);
                    if (!ok) return 0;

                    if (first + count > pages.Count) count = pages.Count - first;

                    FillVisiblePages(first, count);

                    return count;
                }
                else
                {
                    int back = -count;
                    int first = visiblePages[0].PageCount;
                    if (back > first) back = first;

                    for (int i = first - 1; i >= first - back; i--) visiblePages.Insert(0, pages[i]);
                    while (visiblePages.Count > visiblePageCount) visiblePages.RemoveAt(visiblePageCount);

                    return -back;
                }
            }
        }

        /// <summary>
        /// Called right after ResetState or on an empty list, so index 0 matches the page's place
        /// in pages. Both item lists are empty but not null, so code that counts or enumerates them
        /// works.
        /// </summary>
        private FileListModel2 CreateEmptyPage()
        {
            var page = new FileListModel2();
            page.PageCount = 0;
            pages.Add(page);
            page.Items = new ObservableCollection<BindingArgs>();
            page.PrimaryItems = new ObservableCollection<BindingArgs>();
            return page;
        }

        /// <summary>
        /// Returns the index after the last visible page, or 0 for a new or empty window. It
        /// creates the window collection on first use.
        /// </summary>
        private int NextVisibleIndex()
        {
            if (!Dispatcher.CheckAccess())
                return (int)Dispatcher.Invoke(new CountDelegate(NextVisibleIndex));

            int first = 0;
            if (visiblePages == null) visiblePages = new ObservableCollection<FileListModel2>();
            else if (visiblePages.Count > 0) first = visiblePages[visiblePages.Count - 1].PageCount + 1;
            return first;
        }

        /// <summary>
        /// Runs on the dispatcher thread; the window logic matches the forward branch of
        /// ShiftPages.
        /// </summary>
        private void FillVisiblePages(int first, int count)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new InsertPagesDelegate(FillVisiblePages), new object[] { first, count });
                return;
            }

            for (int i = first; i < first + count; i++) visiblePages.Add(pages[i]);
            while (count > 0 && visiblePages.Count > count) visiblePages.RemoveAt(0);

            if (pages.Count == 0) visiblePages.Add(CreateEmptyPage());
        }

        /// <summary>
        /// Pinned records share one cached wrapper that takes the newest record. Unpinned records
        /// always get a fresh wrapper that is never cached.
        /// </summary>
        private BindingArgs WrapRecord(FileSelection record)
        {
            BindingArgs item;
            if (((RecordBase)record).IsPinned)
            {
                if (itemCache.TryGetValue(record._1154551507.ToString(), out item)) item.Record = record;
                else
                {
                    item = new BindingArgs(record);
                    itemCache.Add(record._1154551507.ToString(), item);
                }
            }
            else item = new BindingArgs(record);
            return item;
        }

        /// <summary>
        /// Adds up to prefetchPages pages, each starting after the previous page's last record. It
        /// returns true only when every requested page was full and pageCountCache is not yet
        /// reached. It also returns true, with ok false, on a query failure.
        /// </summary>
        private bool LoadNextPages(out bool ok)
        {
            ok = true;

            if (FileSystemSyncView.IsEnabled && FolderSource == null || !FileSystemSyncView.IsEnabled && EntrySource == null) return false;
            // Stops when the number of loaded pages already equals PageCount.
            if (pages.Count == PageCount) return false;

            FileSelection last = null;
            // The previous page's last record is the anchor: the key filter built from it makes
            // Query return only records after it.
            if (pages != null && pages.Count > 0) last = pages[pages.Count - 1].Selection;

            int loaded = 0;
            while (loaded < prefetchPages)
            {
                var records = new List<FileSelection>();
                if (!FileSystemSyncView.IsEnabled)
                {
                    IEnumerable<FileSortOption> query = EntrySource.Query(last, out ok);
                    if (!ok) return true;
                    // Records whose _52993035 flag is set are skipped before the page size is
                    // taken.
                    query = query.Where(d => !((RecordBase)d)._52993035).Take(pageSize);
                    foreach (FileSortOption record in query) records.Add(record);
                }
                else
                {
                    IEnumerable<FileFilterOption> query = FolderSource.Query(last, out ok);
                    if (!ok) return true;
                    query = query.Where(d => !((RecordBase)d)._52993035).Take(pageSize);
                    // If enumerating FileFilterOption records throws, a warning is shown and the
                    // records read so far still form the page.
                    try
                    {
                        foreach (FileFilterOption record in query) records.Add(record);
                    }
                    catch
                    {
                        MessageBox.Show(StringResources.ForeignObjNullWarning);
                    }
                }
                // An empty batch ends loading without adding a page.
                if (records.Count == 0) return false;

                var page = new FileListModel2();
                page.IsLoaded = true;
                // The page's PageCount is its index, set before the page is added.
                page.PageCount = pages.Count;
                last = records[records.Count - 1];
                page.SortColumn = RootLinkCount;
                // CanLoadMore is true unless its default was changed, which gives Ascending here.
                page.PreviousSortDirections[RootLinkCount] = CanLoadMore ? FileListModel2.SortDirection.Ascending : FileListModel2.SortDirection.Descending;
                page.ItemAdded = ViewContext;
                page.Settings = this;
                // The anchor and focus get fresh wrappers of the last and first records, not the
                // cached wrappers.
                page.AnchorItem = new BindingArgs(last);
                page.FocusedItem = new BindingArgs(records[0]);
                page.Items = new ObservableCollection<BindingArgs>();

                foreach (FileSelection record in records)
                {
                    BindingArgs item = WrapRecord(record);
                    item.page = page;
                    if (!FileSystemSyncView.IsEnabled) item.Source = EntrySource;
                    else item.Source = FolderSource;
                    // Wrappers already marked deleted are kept off the page.
                    if (!item.IsDeleted) page.Items.Add(item);
                }

                // Page 0 also shows pending items, and keeps the pendingItems collection itself as
                // AlternateItems so SaveChanges submits them from the page.
                if (page.PageCount == 0 && pendingItems != null)
                {
                    page.AlternateItems = pendingItems;
                    foreach (BindingArgs item in pendingItems)
                        if (!item.IsDeleted && !page.Items.Contains(item)) page.Items.Add(item);
                }

                pages.Add(page);
                page.Selection = last;
                loaded++;

                // A short page is the last one.
                if (records.Count < pageSize) return false;
            }
            // For example, with prefetchPages 3 and pageCountCache 5, the first call loads 3 full
            // pages and returns true. The next loads 2 more and returns false when the following
            // batch is empty or short.
            return loaded == prefetchPages && pages.Count < pageCountCache;
        }

        /// <summary>
        /// Same paging rules as LoadNextPages, but each page stores its deferred query instead of
        /// wrapped items. The query is enumerated here to find the last record and the count, and
        /// AddPage runs it again later against the data as it is then.
        /// </summary>
        private bool PrefetchNextPages(out bool ok)
        {
            ok = true;

            if (FileSystemSyncView.IsEnabled && FolderSource == null || !FileSystemSyncView.IsEnabled && EntrySource == null) return false;
            if (pages.Count == PageCount) return false;

            FileSelection last = null;
            // This uses Selection as the anchor, as LoadNextPages does.
            // Prefetched pages keep AnchorItem unset until AddPage fills them.
            if (pages != null && pages.Count > 0) last = pages[pages.Count - 1].Selection;

            int loaded = 0;
            while (loaded < prefetchPages)
            {
                int count = 0;
                // The page is created and appended on the dispatcher thread, while querying may
                // run on the calling thread.
                FileListModel2 page = CreatePage();

                if (!FileSystemSyncView.IsEnabled)
                {
                    IEnumerable<FileSortOption> query = EntrySource.Query(last, out ok);
                    if (!ok) return true;
                    query = query.Where(d => !((RecordBase)d)._52993035).Take(pageSize);
                    // A query with no first record ends loading without creating an entry in
                    // pages.
                    if (query.FirstOrDefault() == null) return false;

                    page.SortOptions = query;
                    foreach (FileSortOption record in query)
                    {
                        last = record; count++;
                    }
                }
                else
                {
                    IEnumerable<FileFilterOption> query = FolderSource.Query(last, out ok);
                    if (!ok) return true;
                    query = query.Where(d => !((RecordBase)d)._52993035).Take(pageSize);
                    if (query.FirstOrDefault() == null) return false;

                    page.FilterOptions = query;
                    foreach (FileFilterOption record in query)
                    {
                        last = record; count++;
                    }
                }

                // AppendPage assigns the index, sort settings and an empty Items list before the
                // page joins pages.
                AppendPage(page);
                page.Selection = last;
                loaded++;

                // Fewer than pageSize records means this was the last page.
                if (count < pageSize) return false;
            }
            return loaded == prefetchPages && pages.Count < pageCountCache;
        }

        /// <summary>
        /// Re-invokes itself through the Dispatcher when called from another thread, so every page
        /// is created on the dispatcher thread.
        /// </summary>
        private FileListModel2 CreatePage()
        {
            if (!Dispatcher.CheckAccess())
                return (FileListModel2)Dispatcher.Invoke(new CreatePageDelegate(CreatePage));
            return new FileListModel2();
        }

        /// <summary>
        /// Re-invokes itself on the dispatcher thread, then sets up the page as LoadNextPages does,
        /// without items, anchor or focus.
        /// </summary>
        private void AppendPage(FileListModel2 page)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new AddPageDelegate(AppendPage), new object[] { page });
                return;
            }

            page.PageCount = pages.Count;
            page.SortColumn = RootLinkCount;
            page.PreviousSortDirections[RootLinkCount] = CanLoadMore ? FileListModel2.SortDirection.Ascending : FileListModel2.SortDirection.Descending;
            page.ItemAdded = ViewContext;
            page.Settings = this;
            page.Items = new ObservableCollection<BindingArgs>();
            pages.Add(page);
        }

        /// <summary>
        /// Fills a prefetched page once. IsLoaded is set before the null checks, so a page without
        /// a stored query stays loaded and empty. The first and last items become FocusedItem and
        /// AnchorItem.
        /// </summary>
        public void AddPage(IPageSource page)
        {
            if (page.IsLoaded) return;
            var model = page as FileListModel2;
            model.IsLoaded = true;

            var records = new List<FileSelection>();
            if (!FileSystemSyncView.IsEnabled)
            {
                // A missing query for the current mode leaves the page empty.
                if (model.SortOptions == null) return;
                foreach (FileSortOption record in model.SortOptions) records.Add(record);
            }
            else
            {
                if (model.FilterOptions == null) return;
                try
                {
                    foreach (FileFilterOption record in model.FilterOptions) records.Add(record);
                }
                catch
                {
                    MessageBox.Show(StringResources.ForeignObjNullWarning);
                }
            }

            foreach (FileSelection record in records)
            {
                BindingArgs item = WrapRecord(record);
                item.page = model;
                if (!FileSystemSyncView.IsEnabled) item.Source = EntrySource;
                else item.Source = FolderSource;
                if (!item.IsDeleted) model.Items.Add(item);
            }

            if (model.Items.Count > 0)
            {
                model.FocusedItem = model.Items[0];
                model.AnchorItem = model.Items[model.Items.Count - 1];
            }

            // As in LoadNextPages, page 0 shares the pendingItems collection as AlternateItems and
            // shows the pending items.
            if (model.PageCount == 0 && pendingItems != null)
            {
                model.AlternateItems = pendingItems;
                foreach (BindingArgs item in pendingItems)
                    if (!item.IsDeleted && !model.Items.Contains(item)) model.Items.Add(item);
            }
        }

        /// <summary>
        /// Looks the id up in the active source. The item's record is replaced only when one is
        /// found, but its Source is set whenever a source exists.
        /// </summary>
        public void AttachItem(BindingArgs item, string id)
        {
            SourceBase source = null;
            if (!FileSystemSyncView.IsEnabled) source = EntrySource;
            else source = FolderSource;

            if (source != null)
            {
                FileSelection record = source.FindById(id);
                if (record != null) item.Record = record;
                item.Source = source;
            }
        }

        /// <summary>
        /// Returns null when there is no source or no matching record. The cache key is the found
        /// record's _1154551507, which matches the id whenever FindById matched on that member.
        /// </summary>
        public BindingArgs FindItem13(string id)
        {
            SourceBase source = null;
            if (!FileSystemSyncView.IsEnabled) source = EntrySource;
            else source = FolderSource;

            if (source == null) return null;

            FileSelection record = source.FindById(id);
            if (record == null) return null;

            BindingArgs item;
            if (itemCache.TryGetValue(record._1154551507.ToString(), out item)) item.Record = record;
            else
            {
                item = new BindingArgs(record);
                itemCache.Add(record._1154551507.ToString(), item);
            }
            item.Source = source;
            return item;
        }

        /// <summary>
        /// Replaces the global FileSystemSyncView.LinkView with a fresh instance. Then either drops
        /// the data context's Links, or commits every item through AllItems, which moves this
        /// instance's window through all pages and loads them, and marks the links not loaded.
        /// </summary>
        public void SetAutoSave(bool keepLoaded)
        {
            FileSystemSyncView.LinkView = new FolderLinkView();
            if (!keepLoaded) FileSystemVShellDataContext.Current.Links = null;
            else
            {
                foreach (BindingArgs item in AllItems)
                {
                    item.Commit();
                    item.Filters = null;
                }
                FileSystemVShellDataContext.Current.LinksLoaded = false;
            }
            // itemCache is static, so this clears the wrappers of every instance.
            itemCache.Clear();
        }

        /// <summary>
        /// Reacts only to its own key, re-invokes itself on the dispatcher thread, and applies the
        /// changes to the global LinkView rather than necessarily to this instance.
        /// </summary>
        private void OnRecordsChanged(RecordBase sender, List<FileEntry11> records, string key)
        {
            if (key != "_812978475") return;
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new ListLoadedHandler<FileEntry11>(OnRecordsChanged), new object[] { sender, records, key });
                return;
            }

            var items = new List<FileItem14>();
            foreach (FileEntry11 record in records)
            {
                var item = new FileItem14(record);
                item.IsModified = true;
                FileItem14.HasChanges = true;
                items.Add(item);
            }
            // An empty list sends nothing.
            if (items.Count > 0) FileSystemSyncView.LinkView.ApplyItems(items.ToArray());
        }

        /// <summary>
        /// Left empty, so the incoming list is never modified.
        /// </summary>
        private void OnRecordsChanging(RecordBase sender, ref List<FileEntry11> records, string key)
        {
        }

        /// <summary>
        /// Unpinned records become new child items added to the global LinkView. Pinned records are
        /// wrapped as modified and applied to FileSystemSyncView.ActiveView.
        /// </summary>
        private void OnForeignRecordsChanged(RecordBase sender, List<LegacyFolderRecord> records, string key)
        {
            if (key != "_812978475") return;
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new ListLoadedHandler<LegacyFolderRecord>(OnForeignRecordsChanged), new object[] { sender, records, key });
                return;
            }

            var items = new List<FileItem14>();
            // Items are collected first so a single AddItems call receives them; the list is then
            // cleared and reused for pinned records.
            foreach (LegacyFolderRecord record in records.Where(d => !((RecordBase)d).IsPinned))
            {
                FileItem14 item = FileItem14.CreateChild(true);
                item.Record = record;
                items.Add(item);
            }
            if (items.Count > 0)
            {
                FileSystemSyncView.LinkView.AddItems(items.ToArray());
                items.Clear();
            }

            foreach (LegacyFolderRecord record in records.Where(d => ((RecordBase)d).IsPinned))
            {
                var item = new FileItem14((FileRecord17)record);
                item.IsModified = true;
                FileItem14.HasChanges = true;
                items.Add(item);
            }
            if (items.Count > 0) FileSystemSyncView.ActiveView.ApplyItems(items.ToArray());
        }

        /// <summary>
        /// Adds one ordering level: ThenBy when items are already ordered, otherwise OrderBy.
        /// Queryables get the expression tree so a provider can translate it; in-memory sequences
        /// get the compiled delegate.
        /// </summary>
        private static void OrderItems<TItem>(ref IEnumerable<TItem> items, Expression<Func<TItem, string>> key, bool ascending)
        {
            Func<TItem, string> selector = key.Compile();
            // A queryable can implement IOrderedQueryable without having been sorted, so its
            // expression type must also be IOrderedQueryable before ThenBy is used.
            if (items is IOrderedQueryable<TItem> && (items as IQueryable<TItem>).Expression.Type == typeof(IOrderedQueryable<TItem>))
            {
                var ordered = items as IOrderedQueryable<TItem>;
                items = ascending ? ordered.ThenBy(key) : ordered.ThenByDescending(key);
            }
            else if (items is IQueryable<TItem>)
            {
                var query = items as IQueryable<TItem>;
                items = ascending ? query.OrderBy(key) : query.OrderByDescending(key);
            }
            else if (items is IOrderedEnumerable<TItem>)
            {
                // Covers in-memory sequences that OrderByKey has already sorted.
                var ordered = items as IOrderedEnumerable<TItem>;
                items = ascending ? ordered.ThenBy(selector) : ordered.ThenByDescending(selector);
            }
            else
            {
                items = ascending ? items.OrderBy(selector) : items.OrderByDescending(selector);
            }
        }

        /// <summary>
        /// Builds the key lambda from the term's cached parameter and member source. When a
        /// reference term sits in front, the key becomes a member of the referenced record, such as
        /// d._232470418._762236904.
        /// </summary>
        private static void OrderByMember<ItemType, TItem>(AppendResult term, string member, ref IEnumerable<TItem> items, bool ascending)
        {
            ParameterExpression parameter = term.SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
            Expression source = term.SortContext.CachedMemberSource ?? parameter;
            // The key is typed Func<TItem, string>, so the member must be a string property or
            // field.
            var key = Expression.Lambda(Expression.PropertyOrField(source, member), parameter) as Expression<Func<TItem, string>>;
            OrderItems(ref items, key, ascending);
        }

        public abstract partial class SourceBase : IQueryCopy
        {
            /// <summary>
            /// The base of every query source; it must look up a single record by its id string.
            /// </summary>
            public abstract FileSelection FindById(string id);
            public override string Kind { get { return "_730416038"; } }
            public override string Category { get { return "_730416038"; } }
            protected SourceBase() { }
        }

        /// <summary>
        /// Query context for the optional current-table node. It builds no filter, and its path
        /// builders move one level deeper and hand off to the node's child context.
        /// </summary>
        public class EmptyQuery : IQueryCopy
        {
            public override string Kind { get { return "_730416038"; } }
            public override string Category { get { return "_730416038"; } }

            public override FilterExpression CreateFilter() { return null; }

            private FileNode[] selectedNames = null;

            public EmptyQuery(FileNode[] nodes)
            {
                selectedNames = nodes;
            }

            public override IQueryCopy Clone()
            {
                return new EmptyQuery(selectedNames) { ParameterExpr = ParameterExpr };
            }

            /// <summary>
            /// Returns an empty path that counts as having a value, and moves depth one level
            /// deeper.
            /// </summary>
            public override string BuildPath(RecordBase item, string name, ref int depth, ref bool isMember, out bool hasValue, out bool ok)
            {
                ok = true;
                hasValue = true;
                depth = depth + 1;
                return "";
            }

            public override string BuildPath(RecordBase item, FileNode node, ref int depth, ref bool isMember, out bool hasValue, out bool ok)
            {
                depth = depth + 1;
                return node.Child.SortContext.BuildPath(item, node.Child, ref depth, ref isMember, out hasValue, out ok);
            }

            public override string BuildPath(RecordBase item, FileNode node, bool Prefix, ref int depth, ref bool isMember, out bool hasValue, out bool ok)
            {
                depth = depth + 1;
                return node.Child.SortContext.BuildPath(item, node.Child, Prefix, ref depth, ref isMember, out hasValue, out ok);
            }
        }

        /// <summary>
        /// Static fields here exist once per closed type, so QuerySource&lt;FileSortOption&gt; and
        /// QuerySource&lt;FileFilterOption&gt; keep separate filter caches and scopes.
        /// </summary>
        public abstract class QuerySource<ItemType> : SourceBase where ItemType : RecordBase, FileSelection
        {
            /// <summary>
            /// Dictionary keys cannot be null, so this shared LinkFilter instance is the cache key
            /// used when ApplyFilter receives a null filter.
            /// </summary>
            private static FilterExpression defaultFilterKey = new LinkFilter();
            /// <summary>
            /// Each entry is an ArrayList of expression, Title and compiled predicate, in that
            /// order.
            /// </summary>
            protected static Dictionary<FilterExpression, ArrayList> filterCache = new Dictionary<FilterExpression, ArrayList>();
            /// <summary>
            /// Each entry is an ArrayList of expression, compiled predicate and the parameter the
            /// expression was built with.
            /// </summary>
            protected static Dictionary<string, ArrayList> keyFilterCache = new Dictionary<string, ArrayList>();
            /// <summary>
            /// Combined scope set by ApplyScope. When present, ApplyFilter lets through records
            /// that are not hidden or that match the scope.
            /// </summary>
            protected static Expression<Func<ItemType, bool>> scopeExpression = null;
            protected static Func<ItemType, bool> scopePredicate = null;

            public abstract IEnumerable<ItemType> Query(FileSelection anchor, out bool ok);

            /// <summary>
            /// Set by the FolderSource and EntrySource getters; its runtime type decides IsWritable
            /// and whether queries use expressions or delegates.
            /// </summary>
            public IEnumerable<ItemType> Source = null;
            protected ParameterExpression cachedParameter = null;
            /// <summary>
            /// requestedFilter and appliedFilter both record the filter passed to ApplyFilter.
            /// </summary>
            protected FilterExpression requestedFilter = null;
            protected FilterExpression appliedFilter = null;
            /// <summary>
            /// Current filter as an expression, with its compiled predicate below; both are null
            /// when no filter and no scope apply.
            /// </summary>
            protected Expression<Func<ItemType, bool>> filterExpression = null;
            protected Func<ItemType, bool> filterPredicate = null;
            public string Title = "";

            public QuerySource() { }

            /// <summary>
            /// Only queryables and lists count as writable, and only Table and List sources are
            /// actually changed by InsertOnSubmit and DeleteOnSubmit.
            /// </summary>
            public bool IsWritable
            {
                get { return Source is IQueryable<ItemType> || Source is List<ItemType>; }
            }

            public override FilterExpression CreateFilter()
            {
                return new LinkFilter();
            }

            /// <summary>
            /// Builds the filter that passes only records after the anchor. A null anchor, as on
            /// the first page, gives no filter and ok stays true.
            /// </summary>
            protected virtual void BuildKeyFilter(FileSelection anchor, string[] Keys, ParameterExpression parameter,
                out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool ok)
            {
                ok = true;
                expression = null;
                predicate = null;
                if (anchor == null) return;

                // When key text cannot be built, ok is false and no filter is returned.
                string keyText = BuildKeyText(anchor, Keys, out ok);
                if (!ok) return;

                // For example, an anchor whose _1154551507 is "42" with key text "K" gives the key
                // "42_(K)".
                string cacheKey = anchor._1154551507 + "_(" + keyText + ")";
                ArrayList cached = null;
                // A cached entry is rebuilt when its parameter differs from the current one,
                // because ApplyKeyFilter joins this body with filterExpression's body under a
                // single parameter.
                if (!keyFilterCache.TryGetValue(cacheKey, out cached) || cached[2] as ParameterExpression != parameter)
                {
                    FilterExpression filter = CreateFilter();
                    FilterExpression parsed = ParseInto(filter, keyText);
                    // The filter is built and cached only when parsing returns the same filter
                    // object; otherwise expression and predicate stay null and no key filter
                    // applies.
                    if (parsed != null && parsed == filter)
                    {
                        // The anchor is embedded as a constant in the expression, so each anchor
                        // needs its own cache entry.
                        ConstantExpression constant = Expression.Constant(anchor);
                        string text;
                        Expression body = parsed.ToExpression(parameter, constant, false, out text);
                        expression = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                        predicate = expression.Compile();
                        if (cached == null)
                        {
                            cached = new ArrayList();
                            cached.Add(expression);
                            cached.Add(predicate);
                            cached.Add(parameter);
                            keyFilterCache.Add(cacheKey, cached);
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
                    expression = cached[0] as Expression<Func<ItemType, bool>>;
                    predicate = cached[1] as Func<ItemType, bool>;
                }
            }

            /// <summary>
            /// Primary ordering for the sorted sources, with direction taken from
            /// QueryContext.Ascending. Queryables keep the expression tree; other sources use the
            /// compiled selector.
            /// </summary>
            protected IEnumerable<ItemType> OrderByKey(Expression<Func<ItemType, string>> key)
            {
                bool ascending = QueryContext.Ascending;
                if (Source is IQueryable<ItemType>)
                {
                    IQueryable<ItemType> query = Source.AsQueryable();
                    return ascending ? query.OrderBy(key) : query.OrderByDescending(key);
                }
                Func<ItemType, string> selector = key.Compile();
                return ascending ? Source.OrderBy(selector) : Source.OrderByDescending(selector);
            }

            /// <summary>
            /// After the primary order, applies the child term's sort, then adds each named column
            /// as a further ordering, then the key filter. For example, the domain-path source with
            /// names {"LinkID"} sorts by __1306930412, then _1154551507, and keeps records after
            /// the anchor.
            /// </summary>
            protected IEnumerable<ItemType> CompleteSortedQuery(IEnumerable<ItemType> items, FileSelection anchor, string[] names, out bool ok)
            {
                ok = true;
                if (QueryContext.Child != null)
                {
                    QueryContext.Child.Term.ApplySort(ref items, out ok);
                    if (!ok) return null;
                }

                if (names != null && names.Length > 0)
                {
                    FileNode[] path = QueryContext.PathNodes;
                    foreach (FileNode column in QueryContext.Columns.Where(c => names.Contains(c.Name)))
                    {
                        // Group-only columns and columns already on the query path are not added
                        // again.
                        if (column.IsGroupOnly || column.ColumnSource != null && column.ColumnSource.IsGroupOnly) continue;
                        if (path.Any(p => p.Name == column.Name)) continue;

                        AppendResult appended;
                        column.Term.Append<ItemType>(ref items, new bool?(QueryContext.Ascending), out appended, out ok);
                        if (!ok) return null;
                    }
                }
                // The same names serve as the keys for the filter on records after the anchor.
                return ApplyKeyFilter(items, anchor, names, out ok);
            }

            /// <summary>
            /// Ordering and key filter for the selection sources: QueryContext's term first, then
            /// its child's sort, then each node's term, with the node names as filter keys.
            /// </summary>
            protected IEnumerable<ItemType> CompleteSelectionQuery(FileNode[] nodes, FileSelection anchor, out bool ok)
            {
                ok = true;
                IEnumerable<ItemType> items;
                // The identity Select makes the expression type a plain IQueryable, so OrderItems
                // starts with OrderBy instead of ThenBy.
                if (Source is IQueryable<ItemType>) items = Source.AsQueryable().Select(d => d);
                else items = Source.Select(d => d);

                AppendResult appended;
                // A failing step returns null with ok false, so callers stop.
                QueryContext.Term.Append<ItemType>(ref items, new bool?(QueryContext.Ascending), out appended, out ok);
                if (!ok) return null;

                if (appended != null && appended.Child != null)
                {
                    appended.Child.ApplySort(ref items, out ok);
                    if (!ok) return null;
                }

                if (nodes != null && nodes.Length > 0)
                {
                    foreach (FileNode node in nodes)
                    {
                        node.Term.Append<ItemType>(ref items, new bool?(QueryContext.Ascending), out appended, out ok);
                        if (!ok) return null;
                    }
                }

                // A null nodes array gives no keys, so the key filter has nothing to match on.
                var keys = new List<string>();
                if (nodes != null) foreach (FileNode node in nodes) keys.Add(node.Name);

                return ApplyKeyFilter(items, anchor, keys.ToArray(), out ok);
            }

            /// <summary>
            /// ANDs the key filter with the current filter. With neither, items come back
            /// unchanged; with only one, that one is used.
            /// </summary>
            protected IEnumerable<ItemType> ApplyKeyFilter(IEnumerable<ItemType> items, FileSelection anchor, string[] keys, out bool ok)
            {
                ParameterExpression parameter;
                // Reusing the filter's own parameter lets the two bodies combine into one lambda;
                // otherwise a per-instance parameter is created once and reused, which keeps
                // key-filter cache entries valid.
                if (filterExpression != null) parameter = filterExpression.Parameters[0];
                else
                {
                    if (cachedParameter == null) cachedParameter = Expression.Parameter(typeof(ItemType), "d");
                    parameter = cachedParameter;
                }

                Expression<Func<ItemType, bool>> expression;
                Func<ItemType, bool> keyPredicate;
                BuildKeyFilter(anchor, keys, parameter, out expression, out keyPredicate, out ok);
                if (!ok) return null;

                Func<ItemType, bool> predicate = keyPredicate;
                if (filterExpression != null)
                {
                    if (expression != null)
                    {
                        expression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(expression.Body, filterExpression.Body), parameter);
                        // The delegate calls the two compiled predicates instead of compiling the
                        // combined expression.
                        predicate = d => keyPredicate(d) && filterPredicate(d);
                    }
                    else
                    {
                        expression = filterExpression;
                        predicate = filterPredicate;
                    }
                }

                if (expression != null)
                {
                    // Queryables are filtered with the expression so a provider can translate it;
                    // other sequences use the predicate.
                    if (items is IQueryable<ItemType>) items = items.AsQueryable().Where(expression);
                    else items = items.Where(predicate);
                }
                return items;
            }

            /// <summary>
            /// Returns member path text for a column name: the prefix "_2049591891.", then Path,
            /// then the column's member. For example, with Path "_232470418." and name "LinkID" it
            /// returns "_2049591891._232470418._1154551507". Unknown names set ok false and return
            /// "".
            /// </summary>
            public override string BuildPath(RecordBase item, string name, ref int depth, ref bool isMember, out bool hasValue, out bool ok)
            {
                hasValue = true;
                ok = true;
                ItemType target = ResolveTarget(item, false);

                switch (name)
                {
                    case "LinkID":
                        isMember = true;
                        return "_2049591891." + Path + "_1154551507";
                    case "EntryID":
                        isMember = true;
                        return "_2049591891." + Path + "_1416302395";
                    case "FolderID":
                        isMember = true;
                        // A null value on the resolved record gives the text "null" and hasValue
                        // false.
                        if ((object)target._935924381 == null) { hasValue = false; return "null"; }
                        return "_2049591891." + Path + "_935924381";
                    case "DomainPath":
                        isMember = true;
                        if ((object)target.__1306930412 == null) { hasValue = false; return "null"; }
                        return "_2049591891." + Path + "__1306930412";
                    case "LinkLabel":
                        isMember = true;
                        if ((object)target._762236904 == null) { hasValue = false; return "null"; }
                        return "_2049591891." + Path + "_762236904";
                }
                ok = false;
                return "";
            }

            public override string BuildPath(RecordBase item, FileNode node, ref int depth, ref bool isMember, out bool hasValue, out bool ok)
            {
                return BuildPath(item, node, true, ref depth, ref isMember, out hasValue, out ok);
            }

            /// <summary>
            /// Same mapping as the name overload, with the prefix only when Prefix is set.
            /// Reference columns point the child context's Path at the referenced member and
            /// recurse without the prefix, adding it once at the outer level.
            /// </summary>
            public override string BuildPath(RecordBase item, FileNode node, bool Prefix, ref int depth, ref bool isMember, out bool hasValue, out bool ok)
            {
                hasValue = true;
                ok = true;
                // A group-only column source makes ResolveTarget read only the last segment of
                // Path.
                bool last = node.ColumnSource != null ? node.ColumnSource.IsGroupOnly : false;
                ItemType target = ResolveTarget(item, last);
                string result;

                switch (node.Name)
                {
                    case "LinkID":
                        isMember = true;
                        return Prefix ? "_2049591891." + Path + "_1154551507" : Path + "_1154551507";
                    case "EntryID":
                        isMember = true;
                        return Prefix ? "_2049591891." + Path + "_1416302395" : Path + "_1416302395";
                    case "FolderID":
                        isMember = true;
                        if ((object)target._935924381 == null) { hasValue = false; return "null"; }
                        return Prefix ? "_2049591891." + Path + "_935924381" : Path + "_935924381";
                    case "DomainPath":
                        isMember = true;
                        if ((object)target.__1306930412 == null) { hasValue = false; return "null"; }
                        return Prefix ? "_2049591891." + Path + "__1306930412" : Path + "__1306930412";
                    case "LinkLabel":
                        isMember = true;
                        if ((object)target._762236904 == null) { hasValue = false; return "null"; }
                        return Prefix ? "_2049591891." + Path + "_762236904" : Path + "_762236904";
                    // Needs a child node; without one ok is false and the result is null.
                    case "FolderRef":
                        if (node.Child == null) { ok = false; return null; }
                        depth = depth + 1;
                        // The child resolves its members through the reference, for example
                        // "_232470418._762236904" when Path is empty.
                        node.Child.SortContext.Path = Path + "_232470418.";

                        bool hasReference;
                        if (FileSystemSyncView.IsEnabled) hasReference = ((object)target as FileFilterOption)._232470418 != null;
                        else hasReference = ((object)target as FileSortOption)._232470418 != null;

                        // A null reference yields "null" and clears isMember, without asking the
                        // child.
                        if (!hasReference)
                        {
                            isMember = false;
                            result = "null";
                        }
                        else
                        {
                            string inner = node.Child.SortContext.BuildPath(target, node.Child, false, ref depth, ref isMember, out hasValue, out ok);
                            // The prefix is added only when the child found a value, so "null"
                            // stays bare.
                            result = Prefix && hasValue ? "_2049591891." + inner : inner;
                        }
                        return ok ? result : null;
                    // Unlike FolderRef, this does not test the reference for null before asking
                    // the child.
                    case "FolderEntryRef":
                        if (node.Child == null) { ok = false; return null; }
                        depth = depth + 1;
                        node.Child.SortContext.Path = Path + "_1300151266.";

                        string entry = node.Child.SortContext.BuildPath(target, node.Child, false, ref depth, ref isMember, out hasValue, out ok);
                        result = Prefix && hasValue ? "_2049591891." + entry : entry;
                        return ok ? result : null;
                }
                ok = false;
                return "";
            }

            /// <summary>
            /// Walks Path by reflection from the record. An empty or blank Path returns the record
            /// itself, and a result that is not ItemType becomes null through the as cast.
            /// </summary>
            protected ItemType ResolveTarget(RecordBase item, bool last)
            {
                if (Path.Trim() == "") return (object)item as ItemType;

                // "_232470418." splits into one segment, read as a property of the record.
                string[] parts = Path.TrimEnd('.').Split('.');
                object current = item;
                // With last set, only the final segment is read, and it is read directly from the
                // record.
                if (last)
                {
                    current = current.GetType().GetProperty(parts[parts.Length - 1]).GetValue(current, null);
                }
                else
                {
                    foreach (string part in parts)
                        current = current.GetType().GetProperty(part).GetValue(current, null);
                }
                return current as ItemType;
            }

            public void ApplyFilter(FilterExpression filter)
            {
                ApplyFilter(filter, false);
            }

            /// <summary>
            /// Looks up the filter's cached expression, Title and predicate, rebuilding them when
            /// absent or when force is set. Results are shared by all sources of the same record
            /// type.
            /// </summary>
            public void ApplyFilter(FilterExpression filter, bool force)
            {
                requestedFilter = filter;
                ArrayList cached;
                // A null filter uses the shared default key, so "no filter" also has one cache
                // entry.
                FilterExpression key = filter != null ? filter : defaultFilterKey;

                if (force || !filterCache.TryGetValue(key, out cached))
                {
                    cached = new ArrayList();
                    Expression<Func<ItemType, bool>> lambda = null;
                    if (filter != null)
                    {
                        // The scope's own parameter is reused so the filter body and the scope
                        // body can be joined.
                        ParameterExpression parameter = scopeExpression == null ? Expression.Parameter(typeof(ItemType), "d") : scopeExpression.Parameters[0];
                        lambda = Expression.Lambda<Func<ItemType, bool>>(filter.ToExpression(parameter, out Title), parameter);
                    }

                    // Without a scope, the filter alone applies, and a null filter leaves both
                    // expression and predicate null.
                    if (scopeExpression == null)
                    {
                        filterExpression = lambda;
                        filterPredicate = filterExpression == null ? null : filterExpression.Compile();
                    }
                    else
                    {
                        ParameterExpression parameter = scopeExpression.Parameters[0];
                        // With a scope, a record passes when it is not hidden or matches the
                        // scope, and also matches the filter if one is given. So even a null
                        // filter yields a non-null expression.
                        Expression visible = Expression.OrElse(Expression.Not(Expression.PropertyOrField(parameter, "IsHidden")), scopeExpression.Body);
                        Expression body = lambda != null ? Expression.AndAlso(visible, lambda.Body) : visible;
                        filterExpression = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                        filterPredicate = filterExpression.Compile();
                    }

                    // Entries are stored in the fixed order expression, Title, predicate, which
                    // the cached branch reads back.
                    cached.Add(filterExpression);
                    cached.Add(Title);
                    cached.Add(filterPredicate);
                    filterCache[key] = cached;
                }
                else
                {
                    // A cache hit also replaces Title with the one stored for that filter.
                    filterExpression = cached[0] as Expression<Func<ItemType, bool>>;
                    Title = cached[1] as string;
                    filterPredicate = cached[2] as Func<ItemType, bool>;
                }
                appliedFilter = filter;
            }

            /// <summary>
            /// Adds a scope to the record type's shared scope and returns that scope's text. A null
            /// filter clears the scope and the cache and returns "".
            /// </summary>
            public static string ApplyScope(FilterExpression filter)
            {
                if (filter == null)
                {
                    if (filterCache != null) filterCache.Clear();
                    scopeExpression = null;
                    scopePredicate = null;
                    return "";
                }

                // A new scope changes every filtered expression, so all cached filters are
                // dropped. A null scope clears the scope and the cache.
                if (filterCache != null) filterCache.Clear();

                string text;
                // The first scope gets a new parameter; later ones are ANDed onto the existing
                // body with the same parameter. ApplyScope(A) then ApplyScope(B) gives d => A(d)
                // && B(d).
                if (scopeExpression == null)
                {
                    ParameterExpression parameter = Expression.Parameter(typeof(ItemType), "d");
                    Expression body = filter.ToExpression(parameter, true, out text);
                    scopeExpression = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                }
                else
                {
                    ParameterExpression parameter = scopeExpression.Parameters[0];
                    Expression body = filter.ToExpression(parameter, true, out text);
                    scopeExpression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(scopeExpression.Body, body), parameter);
                }
                // The compiled predicate serves FindById for sources that are not queryable.
                scopePredicate = scopeExpression.Compile();
                return text;
            }

            /// <summary>
            /// Drops one cached filter, so the next ApplyFilter with that key rebuilds it.
            /// </summary>
            public void ForgetFilter(FilterExpression key)
            {
                filterCache.Remove(key);
            }

            /// <summary>
            /// Counts the records that pass the current filter, using the expression on queryables
            /// and the predicate otherwise.
            /// </summary>
            public int Count()
            {
                try
                {
                    if (filterExpression == null)
                    {
                        if (Source is IQueryable<ItemType>) return Source.AsQueryable().Select(d => d).Count();
                        return Source.Select(d => d).Count();
                    }
                    if (Source is IQueryable<ItemType>) return Source.AsQueryable().Select(d => d).Where(filterExpression).Count();
                    return Source.Select(d => d).Where(filterPredicate).Count();
                }
                catch (Exception ex)
                {
                    // Any failure shows its message and counts as 0. Reload with no filter then
                    // creates an empty page.
                    MessageBox.Show(ex.Message);
                    return 0;
                }
            }

            /// <summary>
            /// A Table queues the insert until the DataContext submits changes; a List is changed
            /// immediately.
            /// </summary>
            public void InsertOnSubmit(ItemType item)
            {
                if (!IsWritable) return;
                if (Source is System.Data.Linq.Table<ItemType>) (Source as System.Data.Linq.Table<ItemType>).InsertOnSubmit(item);
                else if (Source is List<ItemType>) (Source as List<ItemType>).Add(item);
            }

            public void DeleteOnSubmit(ItemType item)
            {
                if (!IsWritable) return;
                if (Source is System.Data.Linq.Table<ItemType>) (Source as System.Data.Linq.Table<ItemType>).DeleteOnSubmit(item);
                else if (Source is List<ItemType>) (Source as List<ItemType>).Remove(item);
            }

            /// <summary>
            /// Only an EntitySet that has loaded or assigned values is changed; any other source is
            /// left alone.
            /// </summary>
            public void AttachEntity(ItemType item)
            {
                var set = Source as System.Data.Linq.EntitySet<ItemType>;
                if (set != null && set.HasLoadedOrAssignedValues) set.Add(item);
            }

            public void DetachEntity(ItemType item)
            {
                var set = Source as System.Data.Linq.EntitySet<ItemType>;
                if (set != null && set.HasLoadedOrAssignedValues) set.Remove(item);
            }

            /// <summary>
            /// Finds one record by _1154551507, skipping records with _52993035 set.
            /// SingleOrDefault throws when two matching records share the id.
            /// </summary>
            public override FileSelection FindById(string id)
            {
                ItemType found = default(ItemType);
                FileFilterOption link;

                // Without a scope, enabled mode reads the data context's LinkIndex and ignores
                // Source; disabled mode scans Source.
                if (scopeExpression == null)
                {
                    if (FileSystemSyncView.IsEnabled)
                    {
                        if (FileSystemVShellDataContext.Current.LinkIndex.TryGetValue(id, out link) && !link._52993035) return link;
                    }
                    else found = Source.Where(d => d._1154551507 == id && !d._52993035).SingleOrDefault();
                }
                else if (Source is IQueryable<ItemType>)
                {
                    // With a scope on a queryable source, the scope expression is added to the
                    // query.
                    found = Source.AsQueryable().Where(d => d._1154551507 == id && !d._52993035).Where(scopeExpression).SingleOrDefault();
                }
                else
                {
                    if (FileSystemSyncView.IsEnabled)
                    {
                        // For a source that is not queryable in enabled mode, the indexed link
                        // must also pass the compiled scope predicate. The disabled branch below
                        // does not apply the scope.
                        if (FileSystemVShellDataContext.Current.LinkIndex.TryGetValue(id, out link) && !link._52993035 &&
                            scopePredicate((object)link as ItemType)) return link;
                    }
                    else found = Source.Where(d => d._1154551507 == id && !d._52993035).SingleOrDefault();
                }
                return found;
            }
        }

        /// <summary>
        /// Orders by _1154551507 first. BuildLinkTree gives it no names, so no further orderings
        /// are added.
        /// </summary>
        public class SortedByLinkIdSource<ItemType> : QuerySource<ItemType> where ItemType : RecordBase, FileSelection
        {
            protected string[] selectedNames = null;

            public SortedByLinkIdSource(string[] names)
            {
                selectedNames = names;
            }

            public override IQueryCopy Clone()
            {
                return new SortedByLinkIdSource<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
            }

            public override IEnumerable<ItemType> Query(FileSelection anchor, out bool ok)
            {
                ok = true;
                IEnumerable<ItemType> items = OrderByKey(d => d._1154551507);
                return CompleteSortedQuery(items, anchor, selectedNames, out ok);
            }
        }

        /// <summary>
        /// Orders by __1306930412 first, then by the columns named at construction.
        /// </summary>
        public class SortedByDomainPathSource<ItemType> : QuerySource<ItemType> where ItemType : RecordBase, FileSelection
        {
            protected string[] selectedNames = null;

            public SortedByDomainPathSource(string[] names)
            {
                selectedNames = names;
            }

            public override IQueryCopy Clone()
            {
                return new SortedByDomainPathSource<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
            }

            public override IEnumerable<ItemType> Query(FileSelection anchor, out bool ok)
            {
                ok = true;
                IEnumerable<ItemType> items = OrderByKey(d => d.__1306930412);
                return CompleteSortedQuery(items, anchor, selectedNames, out ok);
            }
        }

        /// <summary>
        /// Orders by _762236904 first, then by the columns named at construction.
        /// </summary>
        public class SortedByLinkLabelSource<ItemType> : QuerySource<ItemType> where ItemType : RecordBase, FileSelection
        {
            protected string[] selectedNames = null;

            public SortedByLinkLabelSource(string[] names)
            {
                selectedNames = names;
            }

            public override IQueryCopy Clone()
            {
                return new SortedByLinkLabelSource<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
            }

            public override IEnumerable<ItemType> Query(FileSelection anchor, out bool ok)
            {
                ok = true;
                IEnumerable<ItemType> items = OrderByKey(d => d._762236904);
                return CompleteSortedQuery(items, anchor, selectedNames, out ok);
            }
        }

        /// <summary>
        /// Selection source whose ordering comes from its QueryContext's term. The nodes given
        /// here, the LinkID key node in BuildLinkTree, add orderings and key the filter on records
        /// after the previous page.
        /// </summary>
        public class SelectedItemsSource<ItemType> : QuerySource<ItemType> where ItemType : RecordBase, FileSelection
        {
            public override string Kind { get { return "_2012052030"; } }
            public override string Category { get { return "_730416038"; } }

            protected FileNode[] selectedNames = null;

            public SelectedItemsSource(FileNode[] nodes)
            {
                selectedNames = nodes;
            }

            public override IQueryCopy Clone()
            {
                return new SelectedItemsSource<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
            }

            public override IEnumerable<ItemType> Query(FileSelection anchor, out bool ok)
            {
                return CompleteSelectionQuery(selectedNames, anchor, out ok);
            }
        }

        /// <summary>
        /// Same query as SelectedItemsSource, with a different Kind.
        /// </summary>
        public class SelectedFoldersSource<ItemType> : QuerySource<ItemType> where ItemType : RecordBase, FileSelection
        {
            public override string Kind { get { return "_1508652526"; } }
            public override string Category { get { return "_730416038"; } }

            protected FileNode[] selectedNames = null;

            public SelectedFoldersSource(FileNode[] nodes)
            {
                selectedNames = nodes;
            }

            public override IQueryCopy Clone()
            {
                return new SelectedFoldersSource<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
            }

            public override IEnumerable<ItemType> Query(FileSelection anchor, out bool ok)
            {
                return CompleteSelectionQuery(selectedNames, anchor, out ok);
            }
        }

        /// <summary>
        /// Ordering term for _1154551507. Next always reads null and ignores assignments, so a
        /// chain of terms ends here.
        /// </summary>
        public class LinkIdTerm<ItemType> : AppendResult
        {
            public LinkIdTerm() { }

            public LinkIdTerm(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }

            public LinkIdTerm(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            public override AppendResult CreateNew() { return new LinkIdTerm<ItemType>(); }
            public override string Name { get { return "LinkID"; } }
            public override string Property { get { return "_1154551507"; } }
            public override AppendResult Next { get { return null; } set { } }

            /// <summary>
            /// Appends its own ordering, then lets the returned term's child add its sort when one
            /// exists.
            /// </summary>
            public override void ApplySort<TItem>(ref IEnumerable<TItem> items, out bool ok)
            {
                AppendResult result;
                Append(ref items, out result, out ok);
                if (result.Child != null && ok) result.Child.ApplySort(ref items, out ok);
            }

            public override void Append<TItem>(ref IEnumerable<TItem> items, out AppendResult result, out bool ok)
            {
                Append(ref items, default(bool?), out result, out ok);
            }

            /// <summary>
            /// Without an explicit order the term's DefaultAscending decides the direction.
            /// </summary>
            public override void Append<TItem>(ref IEnumerable<TItem> items, bool? order, out AppendResult result, out bool ok)
            {
                ok = true;
                result = this;
                bool ascending = order.HasValue ? order.Value : DefaultAscending;
                OrderByMember<ItemType, TItem>(this, "_1154551507", ref items, ascending);
            }

            /// <summary>
            /// Used when a reference term comes first: the key is read from memberSource, and the
            /// parameter is stored in SortContext for later terms.
            /// </summary>
            public override void Append<TItem>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<TItem> items, bool? order, out AppendResult result, out bool ok)
            {
                ok = true;
                result = this;
                bool ascending = order.HasValue ? order.Value : DefaultAscending;
                SortContext.CachedParameter = parameter;
                var key = Expression.Lambda(Expression.PropertyOrField(memberSource, "_1154551507"), parameter) as Expression<Func<TItem, string>>;
                OrderItems(ref items, key, ascending);
            }

            /// <summary>
            /// Terms offered after this one: the other two scalar terms, the two reference terms in
            /// enabled mode and, unless default sorting is disabled, the first GroupMarker among
            /// the column source's columns.
            /// </summary>
            protected override void BuildItems()
            {
                var items = new List<AppendResult>(new AppendResult[]
                {
                    new DomainPathTerm<ItemType>(true, false, false, false),
                    new LinkLabelTerm<ItemType>(true, false, false, false)
                });
                if (FileSystemSyncView.IsEnabled)
                    items.AddRange(new AppendResult[] { new FolderRefTerm<ItemType>(true, false, false), new FolderEntryRefTerm<ItemType>(false, false, false) });

                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in items) item.DisableDefaultSort = false;
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                            if (column is GroupMarker) { items.Add(column); break; }
                    }
                }
                Items = items.ToArray();
            }
        }

        /// <summary>
        /// Ordering term for __1306930412, built like LinkIdTerm.
        /// </summary>
        public class DomainPathTerm<ItemType> : AppendResult
        {
            public DomainPathTerm() { }

            public DomainPathTerm(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }

            public DomainPathTerm(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            public override AppendResult CreateNew() { return new DomainPathTerm<ItemType>(); }
            public override string Name { get { return "DomainPath"; } }
            public override string Property { get { return "__1306930412"; } }
            public override AppendResult Next { get { return null; } set { } }

            public override void ApplySort<TItem>(ref IEnumerable<TItem> items, out bool ok)
            {
                AppendResult result;
                Append(ref items, out result, out ok);
                if (result.Child != null && ok) result.Child.ApplySort(ref items, out ok);
            }

            public override void Append<TItem>(ref IEnumerable<TItem> items, out AppendResult result, out bool ok)
            {
                Append(ref items, default(bool?), out result, out ok);
            }

            public override void Append<TItem>(ref IEnumerable<TItem> items, bool? order, out AppendResult result, out bool ok)
            {
                ok = true;
                result = this;
                bool ascending = order.HasValue ? order.Value : DefaultAscending;
                OrderByMember<ItemType, TItem>(this, "__1306930412", ref items, ascending);
            }

            public override void Append<TItem>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<TItem> items, bool? order, out AppendResult result, out bool ok)
            {
                ok = true;
                result = this;
                bool ascending = order.HasValue ? order.Value : DefaultAscending;
                SortContext.CachedParameter = parameter;
                var key = Expression.Lambda(Expression.PropertyOrField(memberSource, "__1306930412"), parameter) as Expression<Func<TItem, string>>;
                OrderItems(ref items, key, ascending);
            }

            /// <summary>
            /// Offers the LinkID and label terms, plus the reference terms in enabled mode.
            /// </summary>
            protected override void BuildItems()
            {
                var items = new List<AppendResult>(new AppendResult[]
                {
                    new LinkIdTerm<ItemType>(false, false, false, false),
                    new LinkLabelTerm<ItemType>(true, false, false, false)
                });
                if (FileSystemSyncView.IsEnabled)
                    items.AddRange(new AppendResult[] { new FolderRefTerm<ItemType>(true, false, false), new FolderEntryRefTerm<ItemType>(false, false, false) });

                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in items) item.DisableDefaultSort = false;
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                            if (column is GroupMarker) { items.Add(column); break; }
                    }
                }
                Items = items.ToArray();
            }
        }

        /// <summary>
        /// Ordering term for _762236904, built like LinkIdTerm.
        /// </summary>
        public class LinkLabelTerm<ItemType> : AppendResult
        {
            public LinkLabelTerm() { }

            public LinkLabelTerm(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }

            public LinkLabelTerm(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            public override AppendResult CreateNew() { return new LinkLabelTerm<ItemType>(); }
            public override string Name { get { return "LinkLabel"; } }
            public override string Property { get { return "_762236904"; } }
            public override AppendResult Next { get { return null; } set { } }

            public override void ApplySort<TItem>(ref IEnumerable<TItem> items, out bool ok)
            {
                AppendResult result;
                Append(ref items, out result, out ok);
                if (result.Child != null && ok) result.Child.ApplySort(ref items, out ok);
            }

            public override void Append<TItem>(ref IEnumerable<TItem> items, out AppendResult result, out bool ok)
            {
                Append(ref items, default(bool?), out result, out ok);
            }

            public override void Append<TItem>(ref IEnumerable<TItem> items, bool? order, out AppendResult result, out bool ok)
            {
                ok = true;
                result = this;
                bool ascending = order.HasValue ? order.Value : DefaultAscending;
                OrderByMember<ItemType, TItem>(this, "_762236904", ref items, ascending);
            }

            public override void Append<TItem>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<TItem> items, bool? order, out AppendResult result, out bool ok)
            {
                ok = true;
                result = this;
                bool ascending = order.HasValue ? order.Value : DefaultAscending;
                SortContext.CachedParameter = parameter;
                var key = Expression.Lambda(Expression.PropertyOrField(memberSource, "_762236904"), parameter) as Expression<Func<TItem, string>>;
                OrderItems(ref items, key, ascending);
            }

            protected override void BuildItems()
            {
                var items = new List<AppendResult>(new AppendResult[]
                {
                    new LinkIdTerm<ItemType>(false, false, false, false),
                    new DomainPathTerm<ItemType>(true, false, false, false)
                });
                if (FileSystemSyncView.IsEnabled)
                    items.AddRange(new AppendResult[] { new FolderRefTerm<ItemType>(true, false, false), new FolderEntryRefTerm<ItemType>(false, false, false) });

                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in items) item.DisableDefaultSort = false;
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                            if (column is GroupMarker) { items.Add(column); break; }
                    }
                }
                Items = items.ToArray();
            }
        }

        /// <summary>
        /// Group-only term that does not sort by itself. It hands the sort to Next through the
        /// _232470418 member, so Next orders by a member of the referenced record. Without Next,
        /// items stay unchanged and the result is null.
        /// </summary>
        public class FolderRefTerm<ItemType> : AppendResult
        {
            private AppendResult next = null;
            protected FileFilterCatalog catalog = null;

            public FolderRefTerm()
            {
                IsGroupOnly = true;
                DisableDefaultSort = false;
            }

            public FolderRefTerm(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsGroupOnly = true;
                IsNegated = isNegated;
                DisableDefaultSort = false;
            }

            public override AppendResult CreateNew() { return new FolderRefTerm<ItemType>(); }

            /// <summary>
            /// The copy shares the loaded catalog instead of loading it again.
            /// </summary>
            public override AppendResult Clone()
            {
                AppendResult copy = base.Clone();
                (copy as FolderRefTerm<ItemType>).catalog = catalog;
                return copy;
            }

            public override string Name { get { return "FolderRef"; } }
            public override string Property { get { return "_232470418"; } }
            public override AppendResult Next { get { return next; } set { next = value; } }

            /// <summary>
            /// Unlike the scalar terms, this checks for a null result, since Append returns null
            /// when Next is missing.
            /// </summary>
            public override void ApplySort<TItem>(ref IEnumerable<TItem> items, out bool ok)
            {
                AppendResult result;
                Append(ref items, out result, out ok);
                if (result != null && result.Child != null && ok) result.Child.ApplySort(ref items, out ok);
            }

            public override void Append<TItem>(ref IEnumerable<TItem> items, out AppendResult result, out bool ok)
            {
                Append(ref items, default(bool?), out result, out ok);
            }

            public override void Append<TItem>(ref IEnumerable<TItem> items, bool? order, out AppendResult result, out bool ok)
            {
                ok = true;
                result = null;
                if (Next == null) return;

                // Starts a member chain from the cached parameter and member source, or from a new
                // parameter when none is cached.
                ParameterExpression parameter = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
                Expression member = Expression.PropertyOrField(SortContext.CachedMemberSource ?? parameter, "_232470418");
                Next.SortContext.CachedParameter = parameter;
                Next.SortContext.CachedMemberSource = member;
                Next.Append(parameter, member, ref items, order, out result, out ok);
            }

            /// <summary>
            /// Called when another reference term comes first, so the chain grows one member per
            /// level, for example d._232470418._232470418.
            /// </summary>
            public override void Append<TItem>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<TItem> items, bool? order, out AppendResult result, out bool ok)
            {
                ok = true;
                result = null;
                if (Next == null) return;

                SortContext.CachedParameter = parameter;
                SortContext.CachedMemberSource = memberSource;
                memberSource = Expression.PropertyOrField(memberSource, "_232470418");
                Next.SortContext.CachedParameter = parameter;
                Next.SortContext.CachedMemberSource = memberSource;
                Next.Append(parameter, memberSource, ref items, order, out result, out ok);
            }

            /// <summary>
            /// Loads a FileFilterCatalog and offers each of its sorted nodes' terms, with default
            /// sorting enabled on each.
            /// </summary>
            protected override void BuildItems()
            {
                catalog = new FileFilterCatalog();
                catalog.LoadEntries(true);
                var items = new List<AppendResult>();
                foreach (FileNode node in catalog.SortedItems)
                {
                    items.Add(node.Term);
                    node.Term.DisableDefaultSort = false;
                }
                Items = items.ToArray();
            }
        }

        /// <summary>
        /// Same forwarding as FolderRefTerm, through the _1300151266 member, with its terms taken
        /// from an EntryQueryView.
        /// </summary>
        public class FolderEntryRefTerm<ItemType> : AppendResult
        {
            private AppendResult next = null;
            protected EntryQueryView catalog = null;

            public FolderEntryRefTerm()
            {
                IsGroupOnly = true;
                DisableDefaultSort = false;
            }

            public FolderEntryRefTerm(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsGroupOnly = true;
                IsNegated = isNegated;
                DisableDefaultSort = false;
            }

            public override AppendResult CreateNew() { return new FolderEntryRefTerm<ItemType>(); }

            public override AppendResult Clone()
            {
                AppendResult copy = base.Clone();
                (copy as FolderEntryRefTerm<ItemType>).catalog = catalog;
                return copy;
            }

            public override string Name { get { return "FolderEntryRef"; } }
            public override string Property { get { return "_1300151266"; } }
            public override AppendResult Next { get { return next; } set { next = value; } }

            public override void ApplySort<TItem>(ref IEnumerable<TItem> items, out bool ok)
            {
                AppendResult result;
                Append(ref items, out result, out ok);
                if (result != null && result.Child != null && ok) result.Child.ApplySort(ref items, out ok);
            }

            public override void Append<TItem>(ref IEnumerable<TItem> items, out AppendResult result, out bool ok)
            {
                Append(ref items, default(bool?), out result, out ok);
            }

            /// <summary>
            /// Without Next the items are left as they are and the result is null.
            /// </summary>
            public override void Append<TItem>(ref IEnumerable<TItem> items, bool? order, out AppendResult result, out bool ok)
            {
                ok = true;
                result = null;
                if (Next == null) return;

                ParameterExpression parameter = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
                Expression member = Expression.PropertyOrField(SortContext.CachedMemberSource ?? parameter, "_1300151266");
                Next.SortContext.CachedParameter = parameter;
                Next.SortContext.CachedMemberSource = member;
                Next.Append(parameter, member, ref items, order, out result, out ok);
            }

            public override void Append<TItem>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<TItem> items, bool? order, out AppendResult result, out bool ok)
            {
                ok = true;
                result = null;
                if (Next == null) return;

                SortContext.CachedParameter = parameter;
                SortContext.CachedMemberSource = memberSource;
                memberSource = Expression.PropertyOrField(memberSource, "_1300151266");
                Next.SortContext.CachedParameter = parameter;
                Next.SortContext.CachedMemberSource = memberSource;
                Next.Append(parameter, memberSource, ref items, order, out result, out ok);
            }

            protected override void BuildItems()
            {
                catalog = new EntryQueryView();
                catalog.LoadEntries(true);
                var items = new List<AppendResult>();
                foreach (FileNode node in catalog.SortedItems)
                {
                    items.Add(node.Term);
                    node.Term.DisableDefaultSort = false;
                }
                Items = items.ToArray();
            }
        }

        /// <summary>
        /// Group marker for the current-table node. It forwards the sort to Next with the member
        /// source cleared, so Next orders the records themselves.
        /// </summary>
        public class CurrentTableTerm<ItemType> : GroupMarker
        {
            public override string Kind { get { return "_730416038"; } }

            private AppendResult next = null;

            public CurrentTableTerm()
            {
                IsGroupOnly = true;
            }

            public override string Name { get { return "CurrentTable"; } }
            public override string Property { get { return "__1879299157"; } }
            public override AppendResult Next { get { return next; } set { next = value; } }

            public override AppendResult CreateNew() { return new CurrentTableTerm<ItemType>(); }

            public override void ApplySort<TItem>(ref IEnumerable<TItem> items, out bool ok)
            {
                AppendResult result;
                Append(ref items, out result, out ok);
                if (result != null && result.Child != null && ok) result.Child.ApplySort(ref items, out ok);
            }

            public override void Append<TItem>(ref IEnumerable<TItem> items, out AppendResult result, out bool ok)
            {
                Append(ref items, default(bool?), out result, out ok);
            }

            /// <summary>
            /// The existing cached parameter is passed on, and the parameterless Append on Next
            /// rebuilds its key from it.
            /// </summary>
            public override void Append<TItem>(ref IEnumerable<TItem> items, bool? order, out AppendResult result, out bool ok)
            {
                ok = true;
                result = null;
                if (Next == null) return;

                Next.SortContext.CachedParameter = SortContext.CachedParameter;
                Next.SortContext.CachedMemberSource = null;
                Next.Append(ref items, order, out result, out ok);
            }

            /// <summary>
            /// The given parameter replaces Next's cached one, and the member path is dropped.
            /// </summary>
            public override void Append<TItem>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<TItem> items, bool? order, out AppendResult result, out bool ok)
            {
                ok = true;
                result = null;
                if (Next == null) return;

                Next.SortContext.CachedParameter = parameter;
                Next.SortContext.CachedMemberSource = null;
                Next.Append(ref items, order, out result, out ok);
            }

            /// <summary>
            /// Offers no columns.
            /// </summary>
            protected override void BuildItems()
            {
            }
        }

        /// <summary>
        /// Delegate types that Dispatcher.Invoke needs for re-invoking the page helpers on the
        /// dispatcher thread.
        /// </summary>
        private delegate FileListModel2 CreatePageDelegate();
        private delegate int CountDelegate();
        private delegate void InsertPagesDelegate(int first, int count);
        private delegate void AddPageDelegate(FileListModel2 page);
    }
}
