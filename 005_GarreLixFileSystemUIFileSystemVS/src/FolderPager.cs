/*
 * Pages the records of one of two sources into FileListView5 pages and keeps a sliding window of
 * visible pages over them; FileSystemSyncView.IsInitialized selects FileEntry11 records through
 * FolderSource, otherwise LegacyFolderRecord records through EntrySource. Reload applies a filter,
 * counts the matches and sets PageCount. The shift methods then load pages on demand, and each
 * fetch starts after the record stored in the previous page's Options. New and deleted items wait
 * in addedItems, deletedItems and page 0's SecondarySortedItems until SaveChanges queues them on
 * the source or DiscardChanges drops them. The nested providers and sort nodes build ordered,
 * filtered LINQ queries that can follow reference members into linked records, and a static cache
 * keyed by each record's __661386167 text lets pinned records share one FileItem14.
 */
#pragma warning disable 1591
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections;
	using System.Collections.Generic;
	using System.Reflection;
	using System.Linq;
	using System.Linq.Expressions;
	using Expression = System.Linq.Expressions.Expression;
	using System.ComponentModel;
	using System;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Threading;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;

    /// <summary>
    /// Deriving from DependencyObject provides the bindable ViewKey, Name, Title20, PageCount and
    /// SortAscending properties. It also provides the Dispatcher that the paging helpers use to
    /// move collection changes onto the thread that owns this object.
    /// </summary>
    public class FolderPager : DependencyObject, IPagedDocument
    {
        /// <summary>
        /// Pages loaded since the last ResetState, in load order. Each page added by this class
        /// gets its position in this list as its PageCount, and the window code relies on that to
        /// turn a visible page back into an index here.
        /// </summary>
        private ObservableCollection<FileListView5> pages;

        /// <summary>
        /// Pages currently shown, in ascending index order. It stays null until GetNextPageIndex
        /// creates it on the first forward shift. Forward shifts trim it from the front down to the
        /// shift size; backward shifts trim it from the back down to visiblePageCount.
        /// </summary>
        private ObservableCollection<FileListView5> visiblePages;

        /// <summary>
        /// Records per page, exposed as CurrentPageIndex. With the default of 10, Reload turns 23
        /// matching items into a PageCount of 3, and the pages then hold 10, 10 and 3 records.
        /// </summary>
        private int pageSize = 10;
        /// <summary>
        /// Number of pages that AllItems and GetVisiblePages request in one forward shift, and the
        /// largest window a backward shift leaves.
        /// </summary>
        private int visiblePageCount = 3;
        /// <summary>
        /// Most pages that one LoadNextPages or PrefetchNextPages call builds before it returns.
        /// With 3 and full pages, reaching index 7 from an empty list takes three calls: 0 to 2, 3
        /// to 5, then 6 to 8.
        /// </summary>
        private int prefetchPages = 3;

        /// <summary>
        /// Held as weak references, so registering a host here does not keep it alive; ApplyItems
        /// skips collected targets and any target that is not a visible PageHost.
        /// </summary>
        private List<WeakReference> observers = new List<WeakReference>();

        /// <summary>
        /// Number of items that match the filter, set by Reload from the active source's
        /// CountItems.
        /// </summary>
        private int itemCount = 0;
        /// <summary>
        /// Field copy of PageCount. After a full batch, LoadNextPages and PrefetchNextPages compare
        /// pages.Count with it to report whether more pages remain.
        /// </summary>
        private int pageCount = 0;

        /// <summary>
        /// Filled by BuildLinkTree, which SortedItems calls on its first read while this is null.
        /// </summary>
        private List<FileNode> sortedNodes = null;
        /// <summary>
        /// Node set through CurrentItem. While it is null, FolderSource and EntrySource fall back
        /// to the first SortedItems node, LinkPaths returns an empty array and RootLinkCount is 0.
        /// </summary>
        private FileNode rootNode = null;
        /// <summary>
        /// Handler copied onto each page that LoadNextPages or AppendPage builds.
        /// </summary>
        public ItemSharedHandler ItemAdded = null;

        private FilterCriterion[] slots = null;

        /// <summary>
        /// In-memory records for legacy mode. When set, they replace the sync view's FolderSets as
        /// EntrySource.Source; while this and folderLinks are both null, GetDocuments, GetAllPages
        /// and GetVisiblePages return empty arrays.
        /// </summary>
        private IEnumerable<LegacyFolderRecord> folderEntries = null;
        /// <summary>
        /// In-memory records for initialized mode. When set, they replace the data context's
        /// Entries as FolderSource.Source.
        /// </summary>
        private IEnumerable<FileEntry11> folderLinks = null;

        /// <summary>
        /// New items that no page owns yet. The page built at index 0 adopts this same collection
        /// as its SecondarySortedItems, and setting CurrentPage copies the items into that page and
        /// sets this field to null.
        /// </summary>
        private ObservableCollection<FileItem14> addedItems = null;
        /// <summary>
        /// Items passed to MarkDeleted. SaveChanges deletes the hidden ones from the source and
        /// DiscardChanges clears their IsDeleted flag; both then drop the list.
        /// </summary>
        private ObservableCollection<FileItem14> deletedItems = null;

        /// <summary>
        /// Filter behind Mode. Reload() reapplies it to a fresh page set, and ApplyFilter() only
        /// pushes it to the active source.
        /// </summary>
        public FilterExpression currentFilter = null;
        /// <summary>
        /// Set by Reload when every item fits on one page. LinkPaths then builds path names from
        /// the accumulated group prefix instead of the node's SortContext.Path.
        /// </summary>
        private bool singlePage = false;
        private FileListView5 currentPage = null;

        /// <summary>
        /// Set once a load call reports that no further pages exist, and cleared by ResetState.
        /// While it is false, CanUndo reports that more pages may follow.
        /// </summary>
        private bool allLoaded = false;

        /// <summary>
        /// Callback run after Flush reloads, so the owner can refresh what it shows.
        /// </summary>
        private Action changed;

        /// <summary>
        /// Static, so every pager shares it. ActiveFilterScope appends the text of each new scope
        /// to it, joined with the AndOperator format.
        /// </summary>
        private static string filterText;

        /// <summary>
        /// Last scope filter set through ActiveFilterScope, shared by every pager.
        /// </summary>
        private static FilterExpression activeFilterScope = null;

        /// <summary>
        /// Static and shared by every pager, keyed by the record's __661386167 value as text. A
        /// pinned record loaded on several pages therefore maps to one FileItem14, whose Record is
        /// refreshed on each load. SetAutoSave clears it.
        /// </summary>
        private static Dictionary<string, FileItem14> itemCache = new Dictionary<string, FileItem14>();

        /// <summary>
        /// Registered with this type as owner and a null default; the CLR wrappers below read and
        /// write the value through GetValue and SetValue.
        /// </summary>
        public static readonly DependencyProperty ViewKeyProperty =
            DependencyProperty.Register("ViewKey", typeof(string), typeof(FolderPager), new UIPropertyMetadata(null));

        public static readonly DependencyProperty NameProperty =
            DependencyProperty.Register("Name", typeof(string), typeof(FolderPager), new UIPropertyMetadata(null));

        public static readonly DependencyProperty Title20Property =
            DependencyProperty.Register("Title20", typeof(string), typeof(FolderPager), new UIPropertyMetadata(null));

        /// <summary>
        /// The change callback writes the new value back through the PageCount setter. Because the
        /// property already holds that value, the setter skips SetValue and only copies it into
        /// pageCount, which keeps the field in step when Reload calls SetValue directly.
        /// </summary>
        public static readonly DependencyProperty PageCountProperty =
            DependencyProperty.Register("PageCount", typeof(int), typeof(FolderPager),
                new UIPropertyMetadata(0, (o, e) => { (o as FolderPager).PageCount = (int)e.NewValue; }));

        /// <summary>
        /// Defaults to true. The load methods read it to record each new page's saved sort
        /// direction for the RootLinkCount column.
        /// </summary>
        public static readonly DependencyProperty SortAscendingProperty =
            DependencyProperty.Register("SortAscending", typeof(bool), typeof(FolderPager), new UIPropertyMetadata(true));

        /// <summary>
        /// Routed commands registered with this type as owner, so UI elements can refer to them by
        /// name.
        /// </summary>
        public static readonly RoutedCommand NextPageCommand = new RoutedCommand("NextPageCommand", typeof(FolderPager));
        public static readonly RoutedCommand PreviousPageCommand = new RoutedCommand("PreviousPageCommand", typeof(FolderPager));
        public static readonly RoutedCommand SaveCommand = new RoutedCommand("SaveCommand", typeof(FolderPager));
        public static readonly RoutedCommand DiscardCommand = new RoutedCommand("DiscardCommand", typeof(FolderPager));
        public static readonly RoutedCommand DeleteCommand = new RoutedCommand("DeleteCommand", typeof(FolderPager));

        /// <summary>
        /// Sets the display defaults, calls FileListView5.Reset as ResetState also does, and starts
        /// with an empty pages list; visiblePages stays null until the first forward shift.
        /// </summary>
        public FolderPager()
        {
            ViewKey = "FileSys";
            Name = "FolderEntryAccount " + StringResources.Table;
            Title20 = "FolderEntryAccount";

            FileListView5.Reset();
            pages = new ObservableCollection<FileListView5>();
        }

        /// <summary>
        /// Reads and writes pageSize. Reload divides the item count by it to get PageCount, and
        /// both load methods take this many records for each page.
        /// </summary>
        public int CurrentPageIndex
        {
            get { return pageSize; }
            set { pageSize = value; }
        }

        public int VisiblePageCount
        {
            get { return visiblePageCount; }
            set { visiblePageCount = value; }
        }

        public int PrefetchPages
        {
            get { return prefetchPages; }
            set { prefetchPages = value; }
        }

        public string ViewKey
        {
            get { return (string)GetValue(ViewKeyProperty); }
            set { SetValue(ViewKeyProperty, value); }
        }

        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        public string Title20
        {
            get
            {
                // A DependencyObject can only be read on the thread that owns it. The read is
                // therefore wrapped in a delegate that runs directly on that thread, or through
                // Dispatcher.Invoke when called from any other thread.
                DispatcherOperationCallback read = new DispatcherOperationCallback(v => GetValue(Title20Property));
                if (!Dispatcher.CheckAccess()) // CheckAccess returns true if you're on the dispatcher thread
                    return (string)Dispatcher.Invoke(read, new object[1]);
                return (string)read(null);
            }
            set { SetValue(Title20Property, value); }
        }

        public List<WeakReference> Observers
        {
            get { return observers; }
            set { }
        }

        public int ItemCount
        {
            get { return itemCount; }
        }

        public int PageCount
        {
            get
            {
                // Same thread rule as Title20: off the dispatcher thread the read is sent there
                // and the boxed int comes back through Invoke.
                DispatcherOperationCallback read = new DispatcherOperationCallback(v => GetValue(PageCountProperty));
                if (!Dispatcher.CheckAccess()) // CheckAccess returns true if you're on the dispatcher thread
                    return (int)Dispatcher.Invoke(read, new object[1]);
                return (int)read(null);
            }
            set
            {
                // SetValue runs only when the count differs, so an equal value raises no property
                // change, but pageCount is copied every time.
                if (PageCount != value) SetValue(PageCountProperty, value);
                pageCount = value;
            }
        }

        public bool SortAscending
        {
            get { return (bool)GetValue(SortAscendingProperty); }
            set { }
        }

        public ObservableCollection<FileListView5> Pages
        {
            get { return pages; }
            set { pages = value; }
        }

        public ObservableCollection<FileListView5> VisiblePages
        {
            get { return visiblePages; }
            set { visiblePages = value; }
        }

        public bool CanRedo
        {
            get
            {
                // CanRedo is false when there are no pages, when everything is loaded and fits
                // inside one window, or when no page is visible. Otherwise it is true whenever the
                // window does not start at page 0.
                if (pages == null || pages.Count == 0 || allLoaded && pages.Count < visiblePageCount
                    || visiblePages == null || visiblePages.Count == 0)
                    return false;
                return visiblePages[0].PageCount > 0;
            }
        }

        public bool CanUndo
        {
            get
            {
                // True while more pages may follow: either loading has not finished, or the last
                // visible page is not the last loaded one. AllItems keeps shifting while this
                // holds. For example, with allLoaded set, 5 pages and a window ending at page 4,
                // the test 4 != 4 fails and this is false.
                return pages != null && pages.Count != 0 && visiblePages != null
                       && (!allLoaded || visiblePages.Count != 0 && visiblePages[visiblePages.Count - 1].PageCount != pages.Count - 1);
            }
        }

        public IOrderedEnumerable<FileNode> SortedItems
        {
            get
            {
                // Built without the current-table node on first read. The list is re-sorted by
                // Priority, highest first, on every read, and FolderSource and EntrySource take
                // its first node when no CurrentItem is set.
                if (sortedNodes == null) BuildLinkTree(false);
                return sortedNodes.OrderByDescending(d => d.Priority);
            }
        }

        public FileNode CurrentItem
        {
            get { return rootNode; }
            set { rootNode = value; }
        }

        public FileNode[] LinkPaths
        {
            get
            {
                // Builds display entries for the path to CurrentItem. Each plain column along
                // rootNode.PathNodes becomes one entry, runs of group-only nodes merge into one
                // dotted entry, and a GroupMarker opens a fresh entry. The dotted names are then
                // rewritten through MemberAccessFmt, and the last entry is flagged IsLast.
                if (rootNode == null) return new FileNode[0];

                List<FileNode> paths = new List<FileNode>();
                List<FileNode> pending = new List<FileNode>();
                FileNode group = null;
                string prefix = "";

                // pending holds group entries opened by group-only nodes that no completing node
                // has finished yet. prefix collects the group-only names seen since the last
                // GroupMarker, joined with dots, for single-page naming.
                foreach (FileNode node in rootNode.PathNodes)
                {
                    if (node.ItemAppender is GroupMarker)
                    {
                        // A GroupMarker removes unfinished group entries from paths, so a group
                        // with nothing completing it leaves no entry. It then starts a new group
                        // entry with an empty name.
                        group = new FileNode();
                        group.DisplayName = "";
                        foreach (FileNode item in pending) paths.Remove(item);
                        pending.Clear();
                        paths.Add(group);
                        prefix = "";
                    }
                    else if (!node.IsGroupOnly && (node.ColumnSource == null || !node.ColumnSource.IsGroupOnly))
                    {
                        // A plain column, one that is neither group-only nor under a group-only
                        // column, gets its own entry and closes the current group.
                        FileNode path = new FileNode();
                        // With several pages the name carries the node's SortContext.Path; on a
                        // single page it carries the accumulated group prefix instead.
                        if (!singlePage) path.DisplayName = node.SortContext.Path + node.DisplayName;
                        else path.DisplayName = prefix + node.DisplayName;
                        path.Tag = node.Tag;
                        paths.Add(path);
                        group = null;
                        pending.Clear();
                    }
                    else
                    {
                        // The first group-only node opens a group entry named after it. Later
                        // nodes either rename that entry, when their appender sits under a
                        // GroupMarker, or extend it with a dot, so A followed by B gives "A.B".
                        // Each one also moves its Tag onto the entry.
                        if (group == null)
                        {
                            group = new FileNode();
                            group.DisplayName = node.DisplayName;
                            paths.Add(group);
                            pending.Add(group);
                        }
                        else if (node.ItemAppender.ColumnSource is GroupMarker)
                            group.DisplayName = node.DisplayName;
                        else
                            group.DisplayName = group.DisplayName + "." + node.DisplayName;

                        group.Tag = node.Tag;

                        // A node that is not itself group-only completes the group, so it is no
                        // longer pending; a group-only node adds its name to the prefix.
                        if (!node.IsGroupOnly) pending.Clear();
                        else prefix = prefix + node.DisplayName + ".";
                    }
                }

                for (int i = 0; i < paths.Count; i++)
                {
                    FileNode path = paths[i];
                    string[] parts = path.DisplayName.Split('.');
                    if (parts.Length > 0)
                    {
                        string text = parts[parts.Length - 1];
                        // Each dotted name is folded from the right through MemberAccessFmt:
                        // "A.B.C" becomes Format(fmt, "A", Format(fmt, "B", "C")), and a name with
                        // no dot stays as it is.
                        for (int j = 0; j < parts.Length - 1; j++)
                            text = string.Format(StringResources.MemberAccessFmt, parts[parts.Length - 2 - j], text);
                        path.DisplayName = text;
                    }

                    if (i == paths.Count - 1) path.IsLast = true;
                }

                return paths.ToArray();
            }
        }

        public int RootLinkCount
        {
            get
            {
                // Used as the sort column index of pages: each built page gets it as SortIndex and
                // as the key of its saved sort direction, and setting CurrentPage applies it
                // again.
                if (rootNode == null) return 0;
                return rootNode.PageCount;
            }
        }

        public QueryBase<FileEntry11> FolderSource
        {
            get
            {
                // Takes the SortContext of CurrentItem, or of the first SortedItems node, as a
                // QueryBase<FileEntry11>. On every read it points that provider's Source at
                // folderLinks when set, else at the data context's Entries. Every caller here
                // reads it only while FileSystemSyncView.IsInitialized is true.
                QueryBase<FileEntry11> source = (rootNode != null ? rootNode.SortContext : SortedItems.First().SortContext) as QueryBase<FileEntry11>;
                if (folderLinks != null) source.Source = folderLinks;
                else source.Source = FileSystemVShellDataContext.Instance.Entries;
                return source;
            }
        }

        public QueryBase<LegacyFolderRecord> EntrySource
        {
            get
            {
                // Legacy counterpart of FolderSource for LegacyFolderRecord records, with
                // folderEntries or the sync view's FolderSets as Source. Every caller here reads
                // it only while FileSystemSyncView.IsInitialized is false.
                QueryBase<LegacyFolderRecord> source = (rootNode != null ? rootNode.SortContext : SortedItems.First().SortContext) as QueryBase<LegacyFolderRecord>;
                if (folderEntries != null) source.Source = folderEntries;
                else source.Source = FileSystemSyncView.DataContext.FolderSets;
                return source;
            }
        }

        public void BuildLinkTree(bool withCurrentTable = false)
        {
            // Each call replaces sortedNodes with a new list. pathNodes collects the nodes that
            // the select providers receive through ToArray at construction, so each provider keeps
            // its own snapshot.
            sortedNodes = new List<FileNode>();
            var pathNodes = new List<FileNode>();
            FileNode node;

            if (FileSystemSyncView.IsInitialized)
            {
                // In initialized mode the AssocID node goes only into pathNodes, which the
                // AccessAccountRef and FolderLinkRef select providers receive as extra sort
                // columns. sortedNodes gets BasePath, AccessAccountRef, FolderLinkRef and, when
                // asked for, CurrentTable, created with 2, 3, 4 and 5 as their last argument.
                node = new FileNode((IQueryCopy)new AssocSortedProvider<FileEntry11>(new string[0]),
                                    (AppendResult)new AssocIdSortNode<FileEntry11>(false, false, false), 0);
                pathNodes.Add(node);

                node = new FileNode(new BasePathSortedProvider<FileEntry11>(new string[1] { "AssocID" }),
                                    new BasePathSortNode<FileEntry11>(true, false, false), 2);
                sortedNodes.Add(node);

                sortedNodes.Add(new FileNode(new AssocSelectProvider<FileEntry11>(pathNodes.ToArray()),
                                    new AccessAccountRefSortNode<FileEntry11>(false, false, false), 3));

                sortedNodes.Add(new FileNode(new BasePathSelectProvider<FileEntry11>(pathNodes.ToArray()),
                                    new FolderLinkRefSortNode<FileEntry11>(false, false, false), 4));

                if (withCurrentTable)
                    sortedNodes.Add(new FileNode(new ArrayProvider(pathNodes.ToArray()),
                                        new CurrentTableSortNode<FileEntry11>(), 5));
            }
            else
            {
                node = new FileNode(new AssocSortedProvider<LegacyFolderRecord>(new string[0]),
                                    new AssocIdSortNode<LegacyFolderRecord>(false, false, false), 0);
                pathNodes.Add(node);

                // Legacy mode has no reference columns, so BasePath is the only sorted node and
                // therefore the one that SortedItems yields first.
                node = new FileNode(new BasePathSortedProvider<LegacyFolderRecord>(new string[1] { "AssocID" }),
                                    new BasePathSortNode<LegacyFolderRecord>(true, false, false), 2);
                sortedNodes.Add(node);
            }
        }

        public bool IsDirty => false;

        public FilterCriterion[] Slots
        {
            get
            {
                if (slots == null) slots = new FilterCriterion[0];
                return slots;
            }
        }

        public Action Changed
        {
            get => changed;
            set => changed = value;
        }

        private void ParseSearchFilter()
        {
            string text = "";
            if (!string.IsNullOrWhiteSpace(text))
            {
                text = text.TrimEnd(" &".ToCharArray());
                var filter = new FolderFilter();
                FilterExpression current = filter;

                var tokens = new List<QueryToken>();
                List<QueryToken> parsed = null;
                QueryToken root = new RootToken();
                int i = 0;
                int len = 0;
                QueryParser.SkipWhitespace(0, text, null, true, ref len);
                i += len;
                QueryToken.Mode = QueryToken.ParseMode.Strict;
                int priority;
                bool fail = false;
                while (i < text.Length && !fail && current != null)
                {
                    if (current.ParseToken(i, text, root, out len, out parsed, out priority))
                    {
                        tokens.AddRange(parsed);
                        i = parsed[parsed.Count - 1].Offset + len;
                        current = fail ? null : parsed[0].Successor;
                    }
                    else
                    {
                        fail = true;
                        filter = null;
                    }
                }

                if (filter != null && ReferenceEquals(current, filter) && filter.IsActive)
                {
                    if (Mode != null)
                    {
                        if (!FileSystemSyncView.IsInitialized)
                            EntrySource.RemoveCached(Mode);
                        else
                            FolderSource.RemoveCached(Mode);
                    }
                    Mode = filter;
                }
            }
            else
            {
                Mode = null;
            }

            if (Changed != null) Changed.Invoke();
        }

        public void Flush()
        {
            FilterCriterion.SuppressNotifications = true;
            FilterCriterion.SuppressNotifications = false;
            // Setting Mode to null reloads the pages without a filter and clears the source title;
            // Changed then runs so the owner can refresh.
            Mode = null;

            if (Changed != null) Changed.Invoke();
        }

        public void SubscribeDataEvents()
        {
        }

        public void UnsubscribeDataEvents()
        {
        }

        public IEnumerable<LegacyFolderRecord> FolderEntries
        {
            get { return folderEntries; }
            set { folderEntries = value; }
        }
        public IEnumerable<FileEntry11> FolderLinks
        {
            get { return folderLinks; }
            set { folderLinks = value; }
        }

        private void QueueInsert(FileItem14 item)
        {
            // Calls PrepareSave, then queues the record on the active source only while the item
            // is not hidden. Marking the item hidden afterwards makes a second call for the same
            // item queue nothing, and SaveChanges and DiscardChanges both read IsHidden as the
            // queued flag.
            item.PrepareSave();
            if (!item.IsHidden)
            {
                if (!FileSystemSyncView.IsInitialized)
                    EntrySource.InsertOnSubmit(item.Record as LegacyFolderRecord);
                else
                    FolderSource.InsertOnSubmit(item.Record as FileEntry11);
                item.IsHidden = true;
                item.DisplayMode = ContentMode.Compact;
            }
        }

        public void SaveChanges(bool confirm)
        {
            // Returns without doing anything unless the active source is an IQueryable or a List,
            // the same test that InsertOnSubmit and DeleteOnSubmit apply.
            if (FileSystemSyncView.IsInitialized && !FolderSource.IsWritable
                || !FileSystemSyncView.IsInitialized && !EntrySource.IsWritable)
            {
                return;
            }

            // Page items are queued first and addedItems after them. Because page 0 may hold the
            // same collection, an item can be visited twice, and the IsHidden test in QueueInsert
            // queues it only once.
            foreach (FileListView5 page in pages)
            {
                if (page.SecondarySortedItems == null || page.SecondarySortedItems.Count == 0)
                {
                    continue;
                }

                foreach (FileItem14 item in page.SecondarySortedItems)
                {
                    QueueInsert(item);
                }
            }

            // Items still only in addedItems (no page 0 took them yet) are queued the same way.
            // addedItems is dropped, but page 0 still holds the same collection as
            // SecondarySortedItems. Those items stay there, marked hidden.
            if (addedItems != null)
            {
                foreach (FileItem14 item in addedItems)
                {
                    QueueInsert(item);
                }
            }
            addedItems = null;
            if (deletedItems != null)
            {
                foreach (FileItem14 item in deletedItems)
                {
                    // Only items whose IsHidden flag is set reach DeleteOnSubmit; the rest are
                    // dropped together with the list.
                    if (item.IsHidden)
                    {
                        if (!FileSystemSyncView.IsInitialized)
                            EntrySource.DeleteOnSubmit(item.Record as LegacyFolderRecord);
                        else
                            FolderSource.DeleteOnSubmit(item.Record as FileEntry11);
                    }
                }

                deletedItems = null;
            }

            FileSystemSyncView.ChangesSaved = true;
            FileItem14.HasUnsavedChanges = false;
        }

        public void ClearAdds()
        {
            if (addedItems != null) addedItems.Clear();
        }

        public void RemoveDeleted()
        {
            // Drops pending adds, then removes from every page the hidden items that are not
            // pinned, pinning each one first.
            if (addedItems != null)
                addedItems.Clear();

            foreach (FileListView5 page in pages)
            {
                // ToArray takes a snapshot, because removing from page.Items while the Where is
                // still enumerating it would throw.
                var items = page.Items.Where(d => !d.IsPinned && d.IsHidden).ToArray();
                foreach (var item in items)
                {
                    item.IsPinned = true;
                    page.Items.Remove(item);
                }
            }
        }

        public void DiscardChanges(bool confirm)
        {
            // Same writability guard as SaveChanges, so nothing is undone on a source that is
            // neither an IQueryable nor a List.
            if (FileSystemSyncView.IsInitialized && !FolderSource.IsWritable
                || !FileSystemSyncView.IsInitialized && !EntrySource.IsWritable)
            {
                return;
            }

            if (deletedItems != null)
            {
                // Items marked for deletion get IsDeleted cleared and the list is dropped, which
                // restores them without touching the source.
                foreach (FileItem14 item in deletedItems)
                {
                    item.IsDeleted = false;
                }

                deletedItems = null;
            }

            FileItem14[] items;
            if (addedItems != null)
            {
                // Only items not yet queued (IsHidden false) are removed; queued ones stay. The
                // snapshot is taken for the same reason as in RemoveDeleted. When page 0 shares
                // this collection, the page loop below finds nothing left to remove there.
                items = addedItems.Where(d => !d.IsHidden).ToArray();
                foreach (var item in items)
                {
                    addedItems.Remove(item);
                }
            }

            foreach (FileListView5 page in pages)
            {
                if (page.SecondarySortedItems == null || page.SecondarySortedItems.Count == 0)
                {
                    continue;
                }

                items = page.SecondarySortedItems.Where(d => !d.IsHidden).ToArray();
                foreach (var item in items)
                {
                    page.SecondarySortedItems.Remove(item);
                }
            }

            FileItem14.HasUnsavedChanges = false;
        }

        public bool HasPendingChanges
        {
            get
            {
                // True when addedItems holds anything or when any page has a non-empty
                // SecondarySortedItems; the loop returns at the first such page.
                if (addedItems != null && addedItems.Count > 0)
                    return true;

                foreach (FileListView5 page in pages)
                {
                    if (page.SecondarySortedItems == null || page.SecondarySortedItems.Count == 0)
                    {
                        continue;
                    }

                    return true;
                }

                return false;
            }
        }

        public FileItem14[] GetAllItems()
        {
            // Collects each page's SecondarySortedItems, skipping entries that also sit in
            // addedItems, and then appends addedItems. An item held in both appears once, in
            // addedItems order; for example, page 0 sharing {a, b} contributes nothing in the
            // first loop and a, b in the second.
            List<FileItem14> result = new List<FileItem14>();

            FileItem14 item;
            foreach (FileListView5 page in pages)
            {
                if (page.SecondarySortedItems == null)
                    continue;

                foreach (var added in page.SecondarySortedItems)
                {
                    item = added;

                    if (addedItems == null || !addedItems.Contains(item))
                        result.Add(item);
                }
            }

            if (addedItems != null)
            {
                foreach (var added in addedItems)
                {
                    item = added;
                    result.Add(item);
                }
            }

            return result.ToArray();
        }

        public void AddItems(FileItem14[] newItems)
        {
            FileItem14 item;
            // With no current page, unpinned new items collect in addedItems with Provider set to
            // the active source. With a current page, they go straight into CurrentPage.Items,
            // which is created if it is null.
            if (CurrentPage == null)
                foreach (var newItem in newItems)
                {
                    item = newItem;
                    if (addedItems == null)
                        addedItems = new ObservableCollection<FileItem14>();

                    if (!item.IsPinned)
                    {
                        // Duplicates are judged by comparing Id with ==, so a second object with
                        // an Id already present is dropped.
                        if (addedItems.Where(d => d.Id == item.Id).Count() == 0)
                        {
                            if (!FileSystemSyncView.IsInitialized) item.Provider = EntrySource;
                            else item.Provider = FolderSource;

                            addedItems.Add(item);
                        }
                    }
                    else
                    {
                        FileItem14 cached;
                        // Pinned items go to the static cache instead of addedItems. When that Id
                        // text is already cached, only the cached item's Record is refreshed and
                        // the new object is discarded.
                        if (!itemCache.TryGetValue(item.Id.ToString(), out cached))
                            itemCache.Add(item.Id.ToString(), item);
                        else
                            cached.Record = item.Record;
                    }
                }
            else
                foreach (var newItem in newItems)
                {
                    item = newItem;
                    if (CurrentPage.Items == null)
                        CurrentPage.Items = new ObservableCollection<FileItem14>();

                    if (!item.IsPinned)
                    {
                        if (CurrentPage.Items.Where(d => d.Id == item.Id).Count() == 0)
                        {
                            if (!FileSystemSyncView.IsInitialized) item.Provider = EntrySource;
                            else item.Provider = FolderSource;

                            CurrentPage.Items.Add(item);
                        }
                    }
                    else
                    {
                        FileItem14 cached;
                        // Same cache rule as above, except that a pinned item new to the cache is
                        // also shown on the current page.
                        if (!itemCache.TryGetValue(item.Id.ToString(), out cached))
                        {
                            itemCache.Add(item.Id.ToString(), item);
                            CurrentPage.Items.Add(item);
                        }
                        else cached.Record = item.Record;
                    }
                }
        }

        public void ApplyItems(FileItem14[] changedItems)
        {
            // Each item replaces any cached item under its record's __661386167 text, so later
            // lookups and loads use this instance, and it is pointed at the active source.
            foreach (FileItem14 item in changedItems)
            {
                FileRecord17 record = item.Record;

                if (itemCache.ContainsKey(record.__661386167.ToString()))
                    itemCache[record.__661386167.ToString()] = item;
                else
                    itemCache.Add(record.__661386167.ToString(), item);

                if (!FileSystemSyncView.IsInitialized) item.Provider = EntrySource;
                else item.Provider = FolderSource;

                bool added = item.Record.Change == ChangeKind.Added;
                bool modified = item.Record.Change == ChangeKind.Modified;
                bool deleted = item.Record.Change == ChangeKind.Deleted;

                // Only Added, Modified and Deleted records are broadcast; items with any other
                // Change kind are cached and nothing more.
                if (added || modified || deleted)
                {
                    // Additions and edits reach a live, visible PageHost only through its current
                    // page, and only if that page is visible too. Deletions go to the host itself.
                    foreach (var reference in Observers)
                    {
                        if (!reference.IsAlive || reference.Target == null)
                            continue;

                        var host = reference.Target as PageHost;

                        if (host != null && host.IsVisible)
                        {
                            if (added || modified)
                            {
                                if (host.CurrentPage != null && host.CurrentPage.IsVisible)
                                    host.CurrentPage.UpdateItem(item, added, modified);
                            }
                            else
                                host.RemoveItem(item);
                        }
                    }
                }
            }
        }

        public bool HasDeletedItems
        {
            get
            {
                return (deletedItems != null && deletedItems.Count > 0);
            }
        }

        public void MarkDeleted(FileItem14 Item)
        {
            // Only hidden items get IsDeleted here, but every item is listed for SaveChanges.
            // Marking the same item twice lists it twice.
            if (Item.IsHidden) Item.IsDeleted = true;
            if (deletedItems == null)
                deletedItems = new ObservableCollection<FileItem14>();
            deletedItems.Add(Item);
        }

        public void LoadRecords(RecordBase[] records)
        {
            if (!Dispatcher.CheckAccess()) // CheckAccess returns true if you're on the dispatcher thread
            {
                // Invoke is synchronous, so returning right after it makes the body run once, on
                // the dispatcher thread.
                Dispatcher.Invoke(new Action<RecordBase[]>(LoadRecords), new object[] { records });
                return;
            }

            List<FileItem14> loaded = new List<FileItem14>();

            FileItem14 item;
            foreach (var record in records)
            {
                // Every record is cast to FileEntry11, so a record of another type throws
                // InvalidCastException.
                var entry = (FileEntry11)record;

                // Records marked Added become new items. Any other record must already be cached.
                // One that is not cached is skipped; the other records are still applied.
                if (entry.Change == ChangeKind.Added)
                    item = new FileItem14(entry);
                else if (!itemCache.TryGetValue(entry.__661386167.ToString(), out item))
                    continue;

                // Each kept item is flagged remote and the shared unsaved-changes flag is raised
                // before ApplyItems caches the items and notifies observers.
                item.IsRemote = true;
                FileItem14.HasUnsavedChanges = true;
                loaded.Add(item);
            }

            ApplyItems(loaded.ToArray());
        }

        public string Title
        {
            get
            {
                // Delegates to the active provider's Title field, which ApplyFilter fills with the
                // text produced from the filter.
                if (FileSystemSyncView.IsInitialized) return FolderSource.Title;
                else return EntrySource.Title;
            }
            set
            {
                if (FileSystemSyncView.IsInitialized) FolderSource.Title = value;
                else EntrySource.Title = value;
            }
        }

        public FilterExpression Mode
        {
            get
            {
                return currentFilter;
            }
            set
            {
                // Setting Mode reloads the data, which calls ResetState first. A null value also
                // clears the source title.
                currentFilter = value;
                if (value != null)
                {
                    Reload(currentFilter);
                }
                else
                {
                    Reload(null);
                    Title = "";
                }
            }
        }

        public static FilterExpression ActiveFilterScope
        {
            get { return activeFilterScope; }
            set
            {
                // Narrows the shared scope of the active record type through CombineScope, or
                // clears it on null, and appends the returned text to FilterText. With null,
                // CombineScope returns an empty string, which is still joined on when FilterText
                // already has text.
                activeFilterScope = value;
                string text;
                if (!FileSystemSyncView.IsInitialized)
                    text = QueryBase<LegacyFolderRecord>.CombineScope(value);
                else
                    text = QueryBase<FileEntry11>.CombineScope(value);

                if (string.IsNullOrEmpty(FilterText))
                    FilterText = text;
                else
                    FilterText = string.Format(new AndOperator().Format, FilterText, text);
            }
        }

        public static string FilterText { get => filterText; set => filterText = value; }

        public string GetKeyFor(FilterExpression filter)
        {
            // The filter becomes the active scope before the accumulated FilterText is returned.
            // Because CombineScope ANDs onto the existing scope, each call narrows that scope
            // further.
            ActiveFilterScope = filter;

            return FilterText;
        }

        public FileNode FindItem(string name)
        {
            return null;
        }

        public void Reload()
        {
            // Rebuilds the pages with the current Mode filter.
            Reload(currentFilter);
        }

        public void Reload(FilterExpression filter)
        {
            // ResetState runs first, so the pages and the window start empty. The active source
            // then applies the filter and counts the matching items.
            ResetState();

            if (!FileSystemSyncView.IsInitialized)
            {
                EntrySource.ApplyFilter(filter);
                itemCount = EntrySource.CountItems();
            }
            else
            {
                FolderSource.ApplyFilter(filter);
                itemCount = FolderSource.CountItems();
            }

            int count = itemCount;

            // An unfiltered, empty source still gets an empty page 0 and a count of 1, so
            // PageCount becomes 1 and the view has a page to show. That page also makes
            // pages.Count equal PageCount, so the load methods fetch nothing.
            if (filter == null && itemCount == 0)
            {
                var page = new FileListView5();
                page.PageCount = 0;
                pages.Add(page);
                page.Items = new ObservableCollection<FileItem14>();
                page.SortedItems = new ObservableCollection<FileItem14>();
                count = 1;
            }

            // singlePage holds when the count does not exceed the page size, which includes the
            // count of 1 from the empty page above and 0 for a filtered empty result.
            singlePage = CurrentPageIndex >= count;
            // Ceiling division: 23 items with a page size of 10 give 2 + 1 = 3 pages, 20 give 2,
            // and 0 give 0.
            SetValue(PageCountProperty, count / CurrentPageIndex + (count % CurrentPageIndex > 0 ? 1 : 0));
        }

        public void ApplyFilter()
        {
            // Pushes currentFilter to the active source without recounting or touching the loaded
            // pages.
            if (!FileSystemSyncView.IsInitialized)
                EntrySource.ApplyFilter(currentFilter);
            else
                FolderSource.ApplyFilter(currentFilter);
        }

        public void ResetState()
        {
            // Resets FileListView5 state, and in legacy mode rescues pending items before the
            // pages are dropped.
            FileListView5.Reset();

            if (!FileSystemSyncView.IsInitialized)
            {
                if (addedItems == null) addedItems = new ObservableCollection<FileItem14>();
                else if (pages.Any(p => p.Items.Count > 0)) addedItems.Clear();
                FileItem14 item;
                foreach (FileListView5 page in pages)
                {
                    // Unpinned page items move into addedItems, so they come back on page 0 or the
                    // current page after the reload. ToArray takes a snapshot before the second
                    // pass.
                    var items = page.Items.Where(d => !d.IsPinned).ToArray();
                    foreach (var pageItem in items)
                    {
                        item = pageItem;
                        if (!addedItems.Contains(item)) addedItems.Add(item);
                    }

                    foreach (var pageItem in page.Items)
                    {
                        item = pageItem;
                        // Items not rescued, which are the pinned ones, lose their Record. The
                        // load methods give a cached item a fresh Record when its record is
                        // fetched again.
                        if (!addedItems.Contains(item)) item.Record = null;
                    }
                }
            }

            // With pages and the window cleared and allLoaded reset, the next forward shift loads
            // from page 0 again.
            pages.Clear();
            allLoaded = false;
            if (visiblePages != null)
                visiblePages.Clear();
            currentPage = null;
        }

        public IPageSource GetPage(int index)
        {
            // Indexes the loaded pages directly; an index at or beyond Pages.Count throws
            // ArgumentOutOfRangeException.
            return Pages[index];
        }

        public FileListView5 CurrentPage
        {
            get
            {
                return currentPage;
            }
            set
            {
                // Pending adds move into the new page's Items, skipping any already there, and
                // addedItems is dropped, so later AddItems calls go to the page. Setting null only
                // clears the field.
                currentPage = value;

                if (value != null)
                {
                    if (addedItems != null)
                    {
                        foreach (FileItem14 item in addedItems)
                        {
                            if (!value.Items.Contains(item)) value.Items.Add(item);
                        }
                        addedItems = null;
                    }

                    value.SortIndex = RootLinkCount;
                }
            }
        }

        public IPageSource LastPage
        {
            get
            {
                // Returns the same page as CurrentPage.
                return currentPage;
            }
        }
        public void InsertItem(FileItem14 item)
        {
            // Attaches the record only when Source is a LINQ to SQL EntitySet that has loaded or
            // assigned values; for any other source nothing happens.
            if (!FileSystemSyncView.IsInitialized)
                EntrySource.AttachToSet(item.Record as LegacyFolderRecord);
            else
                FolderSource.AttachToSet(item.Record as FileEntry11);
        }

        public void DeleteItem(FileItem14 item)
        {
            // Mirror of InsertItem: the record leaves the set only when Source is an EntitySet
            // with loaded or assigned values.
            if (!FileSystemSyncView.IsInitialized)
                EntrySource.DetachFromSet(item.Record as LegacyFolderRecord);
            else
                FolderSource.DetachFromSet(item.Record as FileEntry11);
        }

        public IDocumentEntity[] GetDocuments()
        {
            // Loads all remaining pages through LoadNextPages, which builds items at once, and
            // returns the items of every page. With no in-memory source it returns an empty array
            // without loading anything.
            if (folderEntries == null && folderLinks == null) return new IDocumentEntity[0];

            List<FileItem14> result = new List<FileItem14>();

            bool hasMore = true;
            // LoadNextPages returns true while more pages may follow, so allLoaded becomes its
            // negation. A failed fetch sets hasMore to false and stops the loop with allLoaded
            // still false.
            while (!allLoaded && hasMore)
                allLoaded = !LoadNextPages(out hasMore);

            // After a failed fetch the result is null rather than the pages loaded so far.
            if (hasMore)
            {
                foreach (FileListView5 page in pages)
                    result.AddRange(page.Items);
                return result.ToArray();
            }

            return null;
        }

        public IEnumerable<FileItem14> AllItems
        {
            get
            {
                // Runs only when enumeration starts. It drops the window so GetNextPageIndex
                // recreates it at page 0, then shifts forward by VisiblePageCount pages at a time
                // and yields the items of each window.
                VisiblePages = null;

                bool hasMore;
                do
                {
                    // Because ShiftPages trims the window to the shift size, each round yields the
                    // next block of pages. A failed fetch ends the sequence, and the loop stops
                    // once CanUndo reports no further pages.
                    ShiftPages(VisiblePageCount, out hasMore);
                    if (!hasMore)
                        yield break;

                    foreach (FileListView5 page in VisiblePages)
                    {
                        foreach (FileItem14 item in page.Items)
                            yield return item;
                    }
                } while (CanUndo);
            }
        }

        public IPageSource[] GetAllPages()
        {
            // Like GetDocuments, but it loads through PrefetchNextPages. The returned pages hold
            // their records only as a query with empty Items until AddPage is called on each one.
            if (folderEntries == null && folderLinks == null) return new IPageSource[0];

            List<FileListView5> result = new List<FileListView5>();

            bool hasMore = true;
            while (!allLoaded && hasMore)
                allLoaded = !PrefetchNextPages(out hasMore);

            if (hasMore)
            {
                foreach (FileListView5 page in pages) result.Add(page);

                return result.ToArray();
            }

            return null;
        }

        public IPageSource[] GetVisiblePages()
        {
            // Shifts the window forward by a full VisiblePageCount through the dispatcher-aware
            // path and returns the new window. The result is null when a fetch failed and an empty
            // array when there is no in-memory source.
            if (folderEntries == null && folderLinks == null) return new IPageSource[0];

            bool hasMore;
            ShiftPagesLocked(VisiblePageCount, out hasMore);

            if (hasMore)
            {
                List<FileListView5> result = new List<FileListView5>();
                foreach (FileListView5 page in VisiblePages) result.Add(page);

                return result.ToArray();
            }

            return null;
        }

        public int ShiftPages(int offset, out bool success)
        {
            // Moves the window by offset pages, forward when positive and backward when negative,
            // and returns how far it moved. Zero changes nothing.
            success = true;

            if (offset == 0) return 0;

            int start;

            if (offset > 0)
            {
                // Forward shifts start after the last visible page, or at page 0 for an empty
                // window.
                start = GetNextPageIndex();

                // Pages are loaded until the window's new end exists or the source runs out; a
                // failed fetch returns 0 with success false.
                while (start + offset > pages.Count && !allLoaded && success)
                    allLoaded = !LoadNextPages(out success);

                if (!success) return 0;

                // Offset is clipped to the pages that exist. For example, with pages 0 to 2
                // visible, offset 3 and only 5 pages in total, start is 3, offset becomes 2, pages
                // 3 and 4 are appended, the front trim leaves [3, 4], and 2 is returned.
                if (start + offset > pages.Count) offset = pages.Count - start;
                for (int i = start; i < start + offset; i++)
                    visiblePages.Add(pages[i]);

                // When new pages were appended, older ones are dropped from the front, so the
                // window holds exactly offset pages.
                while (offset > 0 && visiblePages.Count > offset)
                    visiblePages.RemoveAt(0);

                // With no page at all, an empty page 0 is created and shown so the window is not
                // empty.
                if (pages.Count == 0)
                {
                    var page = new FileListView5();
                    page.PageCount = 0;
                    pages.Add(page);
                    page.Items = new ObservableCollection<FileItem14>();
                    page.SortedItems = new ObservableCollection<FileItem14>();
                    visiblePages.Add(page);
                }
            }
            else
            {
                // Requires a non-empty window, because the first visible page's index is read. The
                // move is clipped so it cannot go below page 0.
                int back = -offset;
                start = visiblePages[0].PageCount;
                if (back > start) back = start;
                // Earlier pages are inserted at the front one at a time, nearest first, which
                // keeps the window in ascending order. For example, window [3, 4] with offset -3
                // gives [0, 1, 2, 3, 4], and the trim below leaves [0, 1, 2] when visiblePageCount
                // is 3.
                for (int i = start - 1; i >= start - back; i--)
                    visiblePages.Insert(0, pages[i]);

                while (visiblePages.Count > visiblePageCount)
                    visiblePages.RemoveAt(visiblePageCount);

                // The return value is the clipped move, -3 in the example above.
                offset = -back;
            }

            return offset;
        }

        public int ShiftPagesLocked(int offset, out bool success)
        {
            // Same window movement as ShiftPages, but forward loads go through PrefetchNextPages
            // and the collection changes run on the dispatcher thread.
            success = true;

            if (offset == 0) return 0;

            // Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
            if (!Dispatcher.CheckAccess())
            {
                bool done = true;
                // Invoke runs the whole call synchronously on the dispatcher thread, and the out
                // value comes back through the captured local done.
                int moved = (int)Dispatcher.Invoke(new Func<int>(() => ShiftPagesLocked(offset, out done)));
                success = done;
                return moved;
            }
            lock (this)
            {
                int start;

                if (offset > 0)
                {
                    start = GetNextPageIndex();

                    // Prefetched pages carry their records only as a query; AddPage turns them
                    // into items later.
                    while (start + offset > pages.Count && !allLoaded && success)
                        allLoaded = !PrefetchNextPages(out success);

                    if (!success) return 0;

                    if (start + offset > pages.Count)
                        offset = pages.Count - start;

                    // FillVisiblePages appends the pages, trims the window to offset pages, and
                    // adds an empty page 0 when nothing is loaded.
                    FillVisiblePages(start, offset);
                }
                else
                {
                    int back = -offset;
                    start = visiblePages[0].PageCount;
                    if (back > start) back = start;

                    // Backward moves follow ShiftPages: insert earlier pages at the front nearest
                    // first, then trim the back to visiblePageCount, with the changes sent through
                    // the dispatcher.
                    Dispatcher.Invoke(new Action(() =>
                    {
                        for (int i = start - 1; i >= start - back; i--)
                            visiblePages.Insert(0, pages[i]);

                        while (visiblePages.Count > visiblePageCount)
                            visiblePages.RemoveAt(visiblePageCount);
                    }));

                    return -back;
                }

                return offset;
            }
        }

        private delegate FileListView5 PageFactory();

        private int GetNextPageIndex()
        {
            // Returns the index after the last visible page, creating the window collection when
            // it is null.
            if (!Dispatcher.CheckAccess()) // CheckAccess returns true if you're on the dispatcher thread
            {
                // Each step that changes the UI collections is sent to the dispatcher thread like
                // this one. That is what lets the paging run from a worker thread.
                return (int)Dispatcher.Invoke(new PageIndexGetter(GetNextPageIndex));
            }

            // For example, a window holding pages 3 and 4 gives 5, and an empty or new window
            // gives 0.
            int start = 0;

            if (visiblePages == null)
                visiblePages = new ObservableCollection<FileListView5>();
            else if (visiblePages.Count > 0)
                start = visiblePages[visiblePages.Count - 1].PageCount + 1;
            return start;
        }

        private delegate int PageIndexGetter();

        private void FillVisiblePages(int start, int count)
        {
            // Forward half of ShiftPagesLocked, run on the dispatcher thread: it appends the pages
            // from start to start + count - 1 and then trims the front so the window holds count
            // pages.
            if (!Dispatcher.CheckAccess()) // CheckAccess returns true if you're on the dispatcher thread
            {
                Dispatcher.Invoke(new PageRangeFiller(FillVisiblePages), start, count);
                return;
            }

            for (int i = start; i < start + count; i++)
                visiblePages.Add(pages[i]);

            while (count > 0 && visiblePages.Count > count)
                visiblePages.RemoveAt(0);

            // Same empty-source case as ShiftPages: an empty page 0 is created and shown.
            if (pages.Count == 0)
            {
                var page = new FileListView5();
                page.PageCount = 0;
                pages.Add(page);
                page.Items = new ObservableCollection<FileItem14>();
                page.SortedItems = new ObservableCollection<FileItem14>();
                visiblePages.Add(page);
            }
        }

        private delegate void PageRangeFiller(int start, int count);

        private bool LoadNextPages(out bool success)
        {
            // Builds up to prefetchPages complete pages, each holding at most pageSize records
            // fetched after the last record of the previous page. It returns true while more pages
            // may follow; a failed fetch sets success to false and returns true, so callers stop
            // on success instead of marking everything loaded.
            success = true;

            // Without a provider for the active mode there is nothing to fetch, which reports the
            // end of the pages.
            if (FileSystemSyncView.IsInitialized && FolderSource == null
                || !FileSystemSyncView.IsInitialized && EntrySource == null)
                return false;

            // Once pages.Count reaches the PageCount that Reload set, nothing more is fetched.
            if (pages.Count == PageCount)
                return false;

            FileRecord17 last = null;

            // The previous page's Options holds the last record it fetched, which is the anchor
            // the next fetch continues from; null starts at the beginning.
            if (pages != null && pages.Count > 0)
                last = pages[pages.Count - 1].Options;

            for (int i = 0; i < prefetchPages; i++)
            {
                List<FileRecord17> records = new List<FileRecord17>();

                if (!FileSystemSyncView.IsInitialized)
                {
                    IEnumerable<LegacyFolderRecord> fetched = EntrySource.Fetch(last, out success);
                    if (!success) return true;

                    // Records whose _52993035 is set are skipped, and at most one page's worth is
                    // taken.
                    fetched = fetched.Where(d => !d._52993035).Take(CurrentPageIndex);
                    foreach (LegacyFolderRecord record in fetched)
                        records.Add(record);
                }
                else
                {
                    IEnumerable<FileEntry11> fetched = FolderSource.Fetch(last, out success);
                    if (!success) return true;

                    fetched = fetched.Where(d => !d._52993035).Take(CurrentPageIndex);

                    // An exception while enumerating shows a warning and keeps the records read
                    // before it, so the page can come back short and end the batch.
                    try
                    {
                        foreach (FileEntry11 record in fetched)
                            records.Add(record);
                    }
                    catch
                    {
                        MessageBox.Show(StringResources.ForeignObjNullWarning);
                    }
                }

                // An empty fetch means the source is exhausted, and false tells the caller that
                // everything is loaded.
                if (records.Count == 0) return false;

                FileListView5 page = new FileListView5();
                page.IsLoaded = true;

                // The page's PageCount is its index in pages, assigned before the Add below. For
                // example, with pageSize 10, prefetchPages 3 and 23 records, this call builds
                // pages 0, 1 and 2 with 10, 10 and 3 items and returns false at the short page.
                page.PageCount = pages.Count;
                last = records[records.Count - 1];
                page.SortIndex = RootLinkCount;
                // Records the current sort direction for the root link column, keyed by
                // RootLinkCount.
                page.SavedSortStates[RootLinkCount] =
                    SortAscending ? FileListView5.SortDirection.Ascending : FileListView5.SortDirection.Descending;
                page.ItemAdded = ItemAdded;
                page.Host = this;
                // The last and first records are wrapped in fresh FileItem14 objects, separate
                // from the items placed on the page.
                page.AnchorItem = new FileItem14(last);
                page.PreviousItem = new FileItem14(records[0]);
                page.Items = new ObservableCollection<FileItem14>();
                FileItem14 item;
                foreach (FileRecord17 record in records)
                {
                    // Pinned records reuse the cached item and refresh its Record; unpinned
                    // records always get a new item.
                    if (record.IsPinned)
                    {
                        if (itemCache.TryGetValue(record.__661386167.ToString(), out item))
                            item.Record = record;
                        else
                        {
                            item = new FileItem14(record);
                            itemCache.Add(record.__661386167.ToString(), item);
                        }
                    }
                    else
                        item = new FileItem14(record);

                    item.page = page;

                    if (!FileSystemSyncView.IsInitialized) item.Provider = EntrySource;
                    else item.Provider = FolderSource;

                    // Items flagged IsDeleted are built but not shown.
                    if (!item.IsDeleted)
                        page.Items.Add(item);
                }

                // Page 0 adopts addedItems as its SecondarySortedItems and also shows those items,
                // unless they are deleted or already present.
                if (page.PageCount == 0 && addedItems != null)
                {
                    page.SecondarySortedItems = addedItems;
                    foreach (FileItem14 added in addedItems)
                    {
                        item = added;
                        if (!item.IsDeleted
                            && !page.Items.Contains(item))
                            page.Items.Add(item);
                    }
                }

                pages.Add(page);

                // Stored as the anchor for the next call, after the page is added.
                page.Options = last;

                // A page shorter than pageSize marks the end of the source.
                if (records.Count < pageSize)
                    return false;
            }

            // After a full batch, more pages remain while pages.Count is below pageCount.
            return pages.Count < pageCount;
        }

        private bool PrefetchNextPages(out bool success)
        {
            // Same batching, anchors and return values as LoadNextPages, but each page only
            // receives its record query and an empty Items list; AddPage builds the items later.
            success = true;

            if (FileSystemSyncView.IsInitialized && FolderSource == null
                || !FileSystemSyncView.IsInitialized && EntrySource == null)
                return false;

            if (pages.Count == PageCount)
                return false;

            FileRecord17 last = null;

            if (pages != null && pages.Count > 0)
                last = pages[pages.Count - 1].Options;

            for (int i = 0; i < prefetchPages; i++)
            {
                int count = 0;

                // Pages are created and appended on the dispatcher thread, while the fetches
                // themselves may run on the calling thread.
                FileListView5 page = CreatePage();

                if (!FileSystemSyncView.IsInitialized)
                {
                    IEnumerable<LegacyFolderRecord> fetched = EntrySource.Fetch(last, out success);
                    if (!success) return true;

                    fetched = fetched.Where(d => !d._52993035).Take(CurrentPageIndex);

                    // fetched is a deferred query, so FirstOrDefault, the counting loop below and
                    // AddPage each enumerate it again.
                    if (fetched.FirstOrDefault() == null) return false;

                    // Legacy pages keep the query in Columns and initialized pages keep it in
                    // Filters, which is where AddPage reads it back.
                    page.Columns = fetched;
                    foreach (LegacyFolderRecord record in fetched)
                    {
                        last = record;
                        count++;
                    }
                }
                else
                {
                    IEnumerable<FileEntry11> fetched = FolderSource.Fetch(last, out success);
                    if (!success) return true;

                    fetched = fetched.Where(d => !d._52993035).Take(CurrentPageIndex);
                    if (fetched.FirstOrDefault() == null) return false;

                    page.Filters = fetched;
                    foreach (FileEntry11 record in fetched)
                    {
                        last = record;
                        count++;
                    }
                }

                // AppendPage has to run on the dispatcher thread because it changes the observable
                // pages collection. This method itself may run on a worker thread.
                AppendPage(page);

                // Stored as the anchor for the next call, as in LoadNextPages.
                page.Options = last;

                if (count < pageSize)
                    return false;
            }

            return pages.Count < pageCount;
        }

        private delegate void PageAppender(FileListView5 page);

        private FileListView5 CreatePage()
        {
            // Builds the page on the dispatcher thread, returning it through the synchronous
            // Invoke when called from another thread.
            if (!Dispatcher.CheckAccess()) // CheckAccess returns true if you're on the dispatcher thread
            {
                return (FileListView5)Dispatcher.Invoke(new PageFactory(CreatePage));
            }

            return new FileListView5();
        }

        private void AppendPage(FileListView5 page)
        {
            if (!Dispatcher.CheckAccess()) // CheckAccess returns true if you're on the dispatcher thread
            {
                Dispatcher.Invoke(new PageAppender(AppendPage), page);
                return;
            }

            // The page's PageCount is set to its index before it is added, and it gets the same
            // sort, handler and host settings as a page built by LoadNextPages.
            page.PageCount = pages.Count;
            page.SortIndex = RootLinkCount;
            page.SavedSortStates[RootLinkCount] =
                SortAscending ? FileListView5.SortDirection.Ascending : FileListView5.SortDirection.Descending;
            page.ItemAdded = ItemAdded;
            page.Host = this;

            page.Items = new ObservableCollection<FileItem14>();
            pages.Add(page);
        }

        public void AddPage(IPageSource page)
        {
            // Each page is filled at most once: IsLoaded is set before the records are read, so a
            // repeat call returns at once, even when the record query was missing.
            if (page.IsLoaded)
                return;

            var view = page as FileListView5;

            view.IsLoaded = true;

            List<FileRecord17> records = new List<FileRecord17>();

            if (!FileSystemSyncView.IsInitialized)
            {
                if (view.Columns == null) return;

                // Reads back the query that PrefetchNextPages stored; it runs again here.
                foreach (LegacyFolderRecord record in view.Columns)
                    records.Add(record);
            }
            else
            {
                if (view.Filters == null) return;
                try
                {
                    foreach (FileEntry11 record in view.Filters)
                        records.Add(record);
                }
                catch
                {
                    MessageBox.Show(StringResources.ForeignObjNullWarning);
                }
            }

            FileItem14 e;
            // Same pinned-cache, provider and deleted-item rules as LoadNextPages.
            foreach (FileRecord17 record in records)
            {
                if (record.IsPinned)
                {
                    if (itemCache.TryGetValue(record.__661386167.ToString(), out e))
                        e.Record = record;
                    else
                    {
                        e = new FileItem14(record);
                        itemCache.Add(record.__661386167.ToString(), e);
                    }
                }
                else
                    e = new FileItem14(record);

                e.page = view;

                if (!FileSystemSyncView.IsInitialized) e.Provider = EntrySource;
                else e.Provider = FolderSource;

                if (!e.IsDeleted)
                    view.Items.Add(e);
            }

            // Unlike LoadNextPages, the first and last shown items themselves become PreviousItem
            // and AnchorItem, and an empty page keeps whatever it had.
            if (view.Items.Count > 0)
            {
                view.PreviousItem = view.Items[0];
                view.AnchorItem = view.Items[view.Items.Count - 1];
            }

            // Page 0 adopts addedItems exactly as in LoadNextPages.
            if (view.PageCount == 0 && addedItems != null)
            {
                view.SecondarySortedItems = addedItems;
                foreach (FileItem14 added in addedItems)
                {
                    e = added;
                    if (!e.IsDeleted
                        && !view.Items.Contains(e))
                        view.Items.Add(e);
                }
            }
        }

        public void AttachItem(FileItem14 item, string id)
        {
            // Sets the item's Record when the active source finds the id. Provider is assigned
            // whenever the source exists, whether or not the record was found.
            EntryProvider provider = null;
            if (!FileSystemSyncView.IsInitialized) provider = EntrySource;
            else provider = FolderSource;

            if (provider != null)
            {
                FileRecord17 record = provider.FindRecord(id);

                if (record != null)
                    item.Record = record;

                item.Provider = provider;
            }
        }

        public FileItem14 FindItem13(string id)
        {
            // Returns the cached item for a found record, with its Record refreshed, or creates
            // and caches a new one. The result is null when the source is missing or the id is not
            // found.
            EntryProvider provider = null;
            if (!FileSystemSyncView.IsInitialized) provider = EntrySource;
            else provider = FolderSource;

            if (provider == null) return null;

            FileRecord17 record = provider.FindRecord(id);

            if (record != null)
            {
                FileItem14 item;
                if (itemCache.TryGetValue(record.__661386167.ToString(), out item))
                    item.Record = record;
                else
                {
                    item = new FileItem14(record);
                    itemCache.Add(record.__661386167.ToString(), item);
                }

                item.Provider = provider;

                return item;
            }

            return null;
        }

        public void SetAutoSave(bool save)
        {
            // A fresh pager replaces CurrentPager first, while this pager goes on to work on its
            // own pages.
            FileSystemSyncView.CurrentPager = new FolderPager();

            // With save false, the data context's Entries is set to null. With save true, AllItems
            // pages through the whole source, each item is committed and its Filters dropped, and
            // the context's change flag is cleared.
            if (!save)
                FileSystemVShellDataContext.Instance.Entries = null;
            else
            {
                foreach (var item in AllItems)
                {
                    item.Commit();
                    item.Filters = null;
                }

                FileSystemVShellDataContext.Instance.HasChanges = false;
            }

            // In both cases the shared item cache is emptied.
            itemCache.Clear();
        }

        /// <summary>
        /// Base of the record providers: it adds FindRecord and gives both table names the same
        /// value.
        /// </summary>
        public abstract class EntryProvider : IQueryCopy
        {
            public abstract FileRecord17 FindRecord(string id);

            public override string TableName
            {
                get { return "_350630483"; }
            }

            public override string BaseTableName
            {
                get { return "_350630483"; }
            }

            protected EntryProvider()
            {
            }
        }

        /// <summary>
        /// Provider for the current-table node. It creates no filter, and for member paths it adds
        /// one level of depth and defers to the child node's SortContext.
        /// </summary>
        public class ArrayProvider : IQueryCopy
        {
            private FileNode[] selectedNames = null;

            public ArrayProvider(FileNode[] nodes)
            {
                selectedNames = nodes;
            }

            public override string TableName
            {
                get { return "_350630483"; }
            }

            public override string BaseTableName
            {
                get { return "_350630483"; }
            }

            public override FilterExpression CreateFilter()
            {
                return null;
            }

            public override IQueryCopy Clone()
            {
                return new ArrayProvider(selectedNames) { ParameterExpr = ParameterExpr };
            }

            public override string GetMemberPath(RecordBase item, string Name, ref int depth, ref bool usesKey, out bool hasValue, out bool success)
            {
                // The name-based overload resolves nothing: it reports a value and success with an
                // empty path.
                success = true;
                hasValue = true;
                depth = depth + 1;
                return "";
            }

            public override string GetMemberPath(RecordBase item, FileNode node, ref int depth, ref bool usesKey, out bool hasValue, out bool success)
            {
                depth = depth + 1;
                return node.Child.SortContext.GetMemberPath(item, node.Child, ref depth, ref usesKey, out hasValue, out success);
            }

            public override string GetMemberPath(RecordBase item, FileNode node, bool Prefix, ref int depth, ref bool usesKey, out bool hasValue, out bool success)
            {
                depth = depth + 1;
                return node.Child.SortContext.GetMemberPath(item, node.Child, Prefix, ref depth, ref usesKey, out hasValue, out success);
            }
        }

        /// <summary>
        /// Holds the source sequence and filter state for one record type. Static fields belong to
        /// the closed generic type, so every provider of the same ItemType, such as each
        /// QueryBase&lt;FileEntry11&gt; subclass instance, shares one filter cache, key cache and
        /// scope.
        /// </summary>
        public abstract class QueryBase<ItemType> : EntryProvider where ItemType : FileRecord17
        {
            /// <summary>
            /// Serves as the filterCache key for a null filter, because a Dictionary key cannot be
            /// null.
            /// </summary>
            private static FilterExpression emptyFilter = new FolderFilter();
            /// <summary>
            /// Keyed by filter object; each value list holds the expression, the title text and the
            /// compiled predicate, in that order.
            /// </summary>
            protected static Dictionary<FilterExpression, ArrayList> filterCache = new Dictionary<FilterExpression, ArrayList>();
            /// <summary>
            /// Keyed by anchor id plus key text; each value list holds the expression, the
            /// predicate and the parameter the expression was built on.
            /// </summary>
            protected static Dictionary<string, ArrayList> keyCache = new Dictionary<string, ArrayList>();
            /// <summary>
            /// AND of every scope set through CombineScope since the last reset with null, plus its
            /// compiled form below.
            /// </summary>
            protected static Expression<Func<ItemType, bool>> scopeExpression = null;
            protected static Func<ItemType, bool> scopePredicate = null;

            public abstract IEnumerable<ItemType> Fetch(FileRecord17 anchor, out bool success);

            public IEnumerable<ItemType> Source = null;
            protected ParameterExpression defaultParameter = null;
            protected FilterExpression requestedFilter = null;
            protected FilterExpression appliedFilter = null;
            /// <summary>
            /// Current filter: the expression is used on IQueryable sequences so the query provider
            /// can translate it, and the compiled predicate on in-memory ones.
            /// </summary>
            protected Expression<Func<ItemType, bool>> filterExpression = null;
            protected Func<ItemType, bool> filterPredicate = null;
            public string Title = "";

            public QueryBase()
            {
            }

            public bool IsWritable
            {
                // Only IQueryable and List sources count as writable; SaveChanges and
                // DiscardChanges return early for anything else.
                get { return Source is IQueryable<ItemType> || Source is List<ItemType>; }
            }

            public override FilterExpression CreateFilter()
            {
                return new FolderFilter();
            }

            protected virtual void BuildKeyFilter(FileRecord17 anchor, string[] Keys, ParameterExpression parameter,
                out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool success)
            {
                // Builds the predicate tied to the anchor record, which is the previous page's
                // last record. A null anchor, as on the first page, leaves both outputs null, so
                // no key filter applies.
                success = true;
                expression = null;
                predicate = null;

                if (anchor == null) return;

                string keyText = GetKeyExpression(anchor, Keys, out success);
                if (!success) return;

                // For example, anchor id "x7" with key text K gives the cache key "x7_(K)".
                string cacheKey = anchor.__661386167 + "_(" + keyText + ")";
                ArrayList cached = null;
                // A cached entry is rebuilt when its parameter object differs from the one passed
                // in. A body built on another parameter could not be joined with this provider's
                // filter body in one lambda.
                if (!keyCache.TryGetValue(cacheKey, out cached) || !ReferenceEquals(cached[2] as ParameterExpression, parameter))
                {
                    FilterExpression filter = CreateFilter();
                    FilterExpression parsed = ParseFilterText(filter, keyText);
                    // The expression is built only when ParseFilterText returns the same filter
                    // object it was given. Otherwise both outputs stay null with success still
                    // true, so the fetch runs without a key filter.
                    if (parsed != null && ReferenceEquals(parsed, filter))
                    {
                        ConstantExpression constant = Expression.Constant(anchor);
                        string text;
                        Expression body = parsed.ToExpression(parameter, constant, false, out text);
                        expression = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                        predicate = expression.Compile();
                        // A mismatched entry is updated in place, so the key keeps one entry.
                        if (cached == null)
                        {
                            cached = new ArrayList();
                            cached.Add(expression);
                            cached.Add(predicate);
                            cached.Add(parameter);
                            keyCache.Add(cacheKey, cached);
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

            public override string GetMemberPath(RecordBase item, string Name, ref int depth, ref bool usesKey, out bool hasValue, out bool success)
            {
                // Maps a column name to a member path string made of the "_2049591891." head, the
                // provider's Path and the member name. Unknown names set success to false.
                hasValue = true;
                success = true;
                ItemType record = ResolveItem(item, false);

                switch (Name)
                {
                    case "AssocID":
                        usesKey = true;
                        return "_2049591891." + Path + "__661386167";
                    case "AccountID":
                        usesKey = true;
                        return "_2049591891." + Path + "__167441585";
                    case "EntryID":
                        usesKey = true;
                        return "_2049591891." + Path + "_1416302395";
                    case "BasePath":
                        usesKey = true;
                        // A record with no _462153490 value reports hasValue false and the literal
                        // "null", so callers compare against null instead of a member.
                        if (record._462153490 == null)
                        {
                            hasValue = false;
                            return "null";
                        }
                        return "_2049591891." + Path + "_462153490";
                    default:
                        success = false;
                        return "";
                }
            }

            public override string GetMemberPath(RecordBase item, FileNode descriptor, ref int depth, ref bool usesKey, out bool hasValue, out bool success)
            {
                // The node-based overload without a flag adds the head, like the name-based one.
                return GetMemberPath(item, descriptor, true, ref depth, ref usesKey, out hasValue, out success);
            }

            public override string GetMemberPath(RecordBase item, FileNode descriptor, bool Prefix, ref int depth, ref bool usesKey, out bool hasValue, out bool success)
            {
                // Prefix adds the "_2049591891." head only at the outermost call. Reference
                // columns recurse into their child with Prefix false and add the head once on
                // return when the child has a value; depth counts these hops.
                hasValue = true;
                success = true;
                // Under a group-only column, ResolveItem reads only the last segment of Path.
                bool last = descriptor.ColumnSource != null && descriptor.ColumnSource.IsGroupOnly;
                ItemType record = ResolveItem(item, last);

                switch (descriptor.Name)
                {
                    case "AssocID":
                        usesKey = true;
                        return Prefix ? "_2049591891." + Path + "__661386167" : Path + "__661386167";
                    case "AccountID":
                        usesKey = true;
                        return Prefix ? "_2049591891." + Path + "__167441585" : Path + "__167441585";
                    case "EntryID":
                        usesKey = true;
                        return Prefix ? "_2049591891." + Path + "_1416302395" : Path + "_1416302395";
                    case "BasePath":
                        usesKey = true;
                        if (record._462153490 == null)
                        {
                            hasValue = false;
                            return "null";
                        }
                        return Prefix ? "_2049591891." + Path + "_462153490" : Path + "_462153490";
                    case "AccessAccountRef":
                    case "FolderLinkRef":
                        {
                            // A reference column with no child has nothing to resolve, so it fails
                            // with a null path.
                            if (descriptor.Child == null)
                            {
                                success = false;
                                return null;
                            }

                            depth = depth + 1;
                            string member = descriptor.Name == "AccessAccountRef" ? "_586863989." : "__925321253.";
                            // The child's Path is extended by the reference member before the
                            // recursion. For example, Path "" and child AssocID give
                            // "_586863989.__661386167", and the outer call returns
                            // "_2049591891._586863989.__661386167".
                            descriptor.Child.SortContext.Path = Path + member;

                            string path = descriptor.Child.SortContext.GetMemberPath(record, descriptor.Child, false,
                                ref depth, ref usesKey, out hasValue, out success);
                            if (Prefix && hasValue)
                                path = "_2049591891." + path;

                            if (!success) return null;
                            return path;
                        }
                    default:
                        success = false;
                        return "";
                }
            }

            protected ItemType ResolveItem(RecordBase item, bool last)
            {
                // An empty or blank Path returns the item itself, cast with as, so an item of
                // another type gives null.
                if (Path.Trim() == "") return item as ItemType;

                // Walks Path's dot-separated property names by reflection. With last true, only
                // the final name is read, directly from item. A name that is not a property of the
                // current object makes GetProperty return null, and GetValue then throws
                // NullReferenceException.
                string[] parts = Path.TrimEnd('.').Split('.');
                object value = item;
                PropertyInfo property;

                if (last)
                {
                    property = value.GetType().GetProperty(parts[parts.Length - 1]);
                    value = property.GetValue(value, null);
                }
                else
                {
                    for (int i = 0; i < parts.Length; i++)
                    {
                        property = value.GetType().GetProperty(parts[i]);
                        value = property.GetValue(value, null);
                    }
                }

                return value as ItemType;
            }

            public void ApplyFilter(FilterExpression filter)
            {
                ApplyFilter(filter, false);
            }

            public void ApplyFilter(FilterExpression filter, bool refresh)
            {
                // On a cache miss, or when refresh is set, the filter is rebuilt; otherwise the
                // cached expression, title and predicate are reused.
                requestedFilter = filter;
                ArrayList cached;
                // A null filter uses the shared emptyFilter as its key, so an unfiltered state is
                // cached too.
                FilterExpression key = filter != null ? filter : emptyFilter;

                if (refresh || !filterCache.TryGetValue(key, out cached))
                {
                    cached = new ArrayList();
                    Expression<Func<ItemType, bool>> lambda;

                    if (filter != null)
                    {
                        // With a scope active, the filter is built on the scope's own parameter so
                        // both bodies can share one lambda.
                        ParameterExpression parameter = scopeExpression == null
                            ? Expression.Parameter(typeof(ItemType), "d")
                            : scopeExpression.Parameters[0];
                        Expression body = filter.ToExpression(parameter, out Title);
                        lambda = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                    }
                    else lambda = null;

                    // Without a scope, the filter stands alone, and a null filter leaves both the
                    // expression and the predicate null.
                    if (scopeExpression == null)
                    {
                        filterExpression = lambda;
                        filterPredicate = filterExpression == null ? null : filterExpression.Compile();
                    }
                    else
                    {
                        // With a scope, the result is (!d.__1267499714 || scope) && filter.
                        // Records whose __1267499714 is false pass the scope part regardless, and
                        // with no filter only the scope part remains.
                        ParameterExpression scopeParameter = scopeExpression.Parameters[0];
                        Expression scope = Expression.OrElse(
                            Expression.Not(Expression.PropertyOrField(scopeParameter, "__1267499714")),
                            scopeExpression.Body);
                        if (lambda != null)
                            scope = Expression.AndAlso(scope, lambda.Body);

                        filterExpression = Expression.Lambda<Func<ItemType, bool>>(scope, scopeParameter);
                        filterPredicate = filterExpression.Compile();
                    }

                    cached.Add(filterExpression);
                    cached.Add(Title);
                    cached.Add(filterPredicate);

                    // With refresh and an existing key, the entry is replaced, because Add would
                    // throw on the duplicate key.
                    if (!refresh || !filterCache.ContainsKey(key)) filterCache.Add(key, cached);
                    else filterCache[key] = cached;
                }
                else
                {
                    filterExpression = cached[0] as Expression<Func<ItemType, bool>>;
                    Title = cached[1] as string;
                    filterPredicate = cached[2] as Func<ItemType, bool>;
                }

                appliedFilter = filter;
            }

            public static string CombineScope(FilterExpression filter)
            {
                // Null clears the scope and the filter cache and returns empty text; this is the
                // only way the scope shrinks.
                if (filter == null)
                {
                    if (filterCache != null) filterCache.Clear();
                    scopeExpression = null;
                    scopePredicate = null;
                    return "";
                }

                // Cached filters embed the old scope, so the cache is cleared before the scope
                // changes.
                if (filterCache != null) filterCache.Clear();

                string text;
                ParameterExpression parameter;
                Expression body;

                if (scopeExpression == null)
                {
                    parameter = Expression.Parameter(typeof(ItemType), "d");
                    body = filter.ToExpression(parameter, true, out text);
                    scopeExpression = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                }
                else
                {
                    // A later scope is ANDed onto the existing one using the existing parameter,
                    // so scopes accumulate.
                    parameter = scopeExpression.Parameters[0];
                    body = filter.ToExpression(parameter, true, out text);
                    scopeExpression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(scopeExpression.Body, body), parameter);
                }

                scopePredicate = scopeExpression.Compile();
                return text;
            }

            public void RemoveCached(FilterExpression key)
            {
                filterCache.Remove(key);
            }

            public int CountItems()
            {
                try
                {
                    // IQueryable sources are counted through their query provider with the
                    // expression, and other sources in memory with the compiled predicate.
                    if (Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> query = Source.AsQueryable().Select(d => d);
                        if (filterExpression == null) return query.Count();
                        return query.Where(filterExpression).Count();
                    }

                    IEnumerable<ItemType> items = Source.Select(d => d);
                    if (filterExpression == null) return items.Count();
                    return items.Where(filterPredicate).Count();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return 0;
                }
            }

            public void InsertOnSubmit(ItemType item)
            {
                // Table sources queue the insert for the next SubmitChanges, while List sources
                // add the item at once; a writable source of another kind is left unchanged.
                if (IsWritable)
                {
                    if (Source is Table<ItemType>) (Source as Table<ItemType>).InsertOnSubmit(item);
                    else if (Source is List<ItemType>) (Source as List<ItemType>).Add(item);
                }
            }

            public void DeleteOnSubmit(ItemType item)
            {
                // Mirror of InsertOnSubmit: Table sources queue the delete, List sources remove
                // the item at once.
                if (IsWritable)
                {
                    if (Source is Table<ItemType>) (Source as Table<ItemType>).DeleteOnSubmit(item);
                    else if (Source is List<ItemType>) (Source as List<ItemType>).Remove(item);
                }
            }

            public void AttachToSet(ItemType item)
            {
                if (Source is EntitySet<ItemType>)
                {
                    EntitySet<ItemType> set = Source as EntitySet<ItemType>;
                    if (set.HasLoadedOrAssignedValues) set.Add(item);
                }
            }

            public void DetachFromSet(ItemType item)
            {
                if (Source is EntitySet<ItemType>)
                {
                    EntitySet<ItemType> set = Source as EntitySet<ItemType>;
                    if (set.HasLoadedOrAssignedValues) set.Remove(item);
                }
            }

            public override FileRecord17 FindRecord(string id)
            {
                // Finds the record with the given __661386167 whose _52993035 is not set, or
                // returns null.
                ItemType record = default(ItemType);
                FileEntry11 entry;

                // Without a scope, initialized mode looks the id up in the data context's
                // EntryIndex, and legacy mode scans Source with SingleOrDefault, which throws when
                // two records match.
                if (scopeExpression == null)
                {
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (FileSystemVShellDataContext.Instance.EntryIndex.TryGetValue(id, out entry) && !entry._52993035)
                            return entry;
                    }
                    else
                        record = Source.Where(d => d.__661386167 == id && !d._52993035).SingleOrDefault();
                }
                else if (Source is IQueryable<ItemType>)
                {
                    // With a scope and an IQueryable source, the scope expression is added to the
                    // query.
                    record = Source.AsQueryable()
                        .Where(d => d.__661386167 == id && !d._52993035)
                        .Where(scopeExpression)
                        .SingleOrDefault();
                }
                else if (FileSystemSyncView.IsInitialized)
                {
                    // With a scope in initialized mode, the indexed entry must also satisfy the
                    // compiled scope.
                    if (FileSystemVShellDataContext.Instance.EntryIndex.TryGetValue(id, out entry) && !entry._52993035
                        && scopePredicate((object)entry as ItemType))
                        return entry;
                }
                else
                    record = Source.Where(d => d.__661386167 == id && !d._52993035).SingleOrDefault();

                return record;
            }
        }

        /// <summary>
        /// Sorted provider keyed on __661386167. Fetch orders by that key, adds the child node's
        /// sort and any selected columns not already on the path, then applies the anchor key
        /// filter together with the current filter.
        /// </summary>
        public class AssocSortedProvider<ItemType> : QueryBase<ItemType> where ItemType : FileRecord17
        {
            protected string[] selectedNames = null;

            /// <summary>
            /// names lists the column names used both as extra sort keys and as the key names for
            /// the anchor filter.
            /// </summary>
            public AssocSortedProvider(string[] names)
            {
                selectedNames = names;
            }

            public override IQueryCopy Clone()
            {
                return new AssocSortedProvider<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
            }

            public override IEnumerable<ItemType> Fetch(FileRecord17 anchor, out bool success)
            {
                success = true;
                IEnumerable<ItemType> items;

                // QueryContext.Ascending sets the primary direction; IQueryable sources keep a
                // query so later keys and filters are translated by the provider.
                if (QueryContext.Ascending)
                {
                    if (Source is IQueryable<ItemType>) items = Source.AsQueryable().OrderBy(d => d.__661386167);
                    else items = Source.OrderBy(d => d.__661386167);
                }
                else
                {
                    if (Source is IQueryable<ItemType>) items = Source.AsQueryable().OrderByDescending(d => d.__661386167);
                    else items = Source.OrderByDescending(d => d.__661386167);
                }

                // The child node's sort adds further keys after the primary one.
                if (QueryContext.Child != null)
                {
                    QueryContext.Child.ItemAppender.ApplySort(ref items, out success);
                    if (!success) return null;
                }

                if (selectedNames != null && selectedNames.Length > 0)
                {
                    FileNode[] pathNodes = QueryContext.PathNodes;
                    foreach (FileNode column in QueryContext.Columns.Where(d => selectedNames.Contains(d.Name)))
                    {
                        // Group-only columns, and columns under one, add no key of their own.
                        if (column.IsGroupOnly || column.ColumnSource != null && column.ColumnSource.IsGroupOnly)
                            continue;

                        bool found = false;
                        foreach (FileNode node in pathNodes)
                        {
                            if (node.Name == column.Name)
                            {
                                found = true;
                                break;
                            }
                        }

                        // A selected column already on the path is skipped, so it does not become
                        // a second key.
                        if (!found)
                        {
                            AppendResult next;
                            column.ItemAppender.Append(ref items, QueryContext.Ascending, out next, out success);
                            if (!success) return null;
                        }
                    }
                }

                // The key filter must use the current filter's own parameter so both bodies can be
                // joined in one lambda. Without a filter, one parameter is created per provider
                // and reused, which also keeps keyCache entries from being rebuilt.
                ParameterExpression parameter;
                if (filterExpression != null) parameter = filterExpression.Parameters[0];
                else
                {
                    if (defaultParameter == null) defaultParameter = Expression.Parameter(typeof(ItemType), "d");
                    parameter = defaultParameter;
                }

                Expression<Func<ItemType, bool>> expression;
                Func<ItemType, bool> predicate;
                Func<ItemType, bool> combined = null;
                BuildKeyFilter(anchor, selectedNames, parameter, out expression, out predicate, out success);
                if (!success) return null;

                if (filterExpression != null)
                {
                    if (expression != null)
                    {
                        // With both a key filter and a current filter, the tree form ANDs the
                        // bodies, and the in-memory form calls both predicates.
                        expression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(expression.Body, filterExpression.Body), parameter);
                        combined = d => predicate(d) && filterPredicate(d);
                    }
                    else
                    {
                        expression = filterExpression;
                        predicate = filterPredicate;
                    }
                }

                // Without an anchor or a filter, the ordered sequence is returned unfiltered.
                if (expression != null)
                {
                    // IQueryable sequences take the expression so the query provider translates
                    // it; in-memory sequences take the compiled delegates.
                    if (items is IQueryable<ItemType>) items = items.AsQueryable().Where(expression);
                    else items = items.Where(combined != null ? combined : predicate);
                }

                return items;
            }
        }

        /// <summary>
        /// Same fetch steps as AssocSortedProvider, with _462153490 as the primary key.
        /// BuildLinkTree passes "AssocID" as its selected name, which adds __661386167 as a further
        /// key unless it is already on the path.
        /// </summary>
        public class BasePathSortedProvider<ItemType> : QueryBase<ItemType> where ItemType : FileRecord17
        {
            protected string[] selectedNames = null;

            public BasePathSortedProvider(string[] names)
            {
                selectedNames = names;
            }

            public override IQueryCopy Clone()
            {
                return new BasePathSortedProvider<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
            }

            public override IEnumerable<ItemType> Fetch(FileRecord17 anchor, out bool success)
            {
                success = true;
                IEnumerable<ItemType> items;

                // Records with equal _462153490 values are ordered by the child sort and the
                // selected columns that follow.
                if (QueryContext.Ascending)
                {
                    if (Source is IQueryable<ItemType>) items = Source.AsQueryable().OrderBy(d => d._462153490);
                    else items = Source.OrderBy(d => d._462153490);
                }
                else
                {
                    if (Source is IQueryable<ItemType>) items = Source.AsQueryable().OrderByDescending(d => d._462153490);
                    else items = Source.OrderByDescending(d => d._462153490);
                }

                if (QueryContext.Child != null)
                {
                    QueryContext.Child.ItemAppender.ApplySort(ref items, out success);
                    if (!success) return null;
                }

                if (selectedNames != null && selectedNames.Length > 0)
                {
                    FileNode[] pathNodes = QueryContext.PathNodes;
                    foreach (FileNode column in QueryContext.Columns.Where(d => selectedNames.Contains(d.Name)))
                    {
                        if (column.IsGroupOnly || column.ColumnSource != null && column.ColumnSource.IsGroupOnly)
                            continue;

                        bool found = false;
                        foreach (FileNode node in pathNodes)
                        {
                            if (node.Name == column.Name)
                            {
                                found = true;
                                break;
                            }
                        }

                        if (!found)
                        {
                            AppendResult next;
                            column.ItemAppender.Append(ref items, QueryContext.Ascending, out next, out success);
                            if (!success) return null;
                        }
                    }
                }

                ParameterExpression parameter;
                if (filterExpression != null) parameter = filterExpression.Parameters[0];
                else
                {
                    if (defaultParameter == null) defaultParameter = Expression.Parameter(typeof(ItemType), "d");
                    parameter = defaultParameter;
                }

                Expression<Func<ItemType, bool>> expression;
                Func<ItemType, bool> predicate;
                Func<ItemType, bool> combined = null;
                BuildKeyFilter(anchor, selectedNames, parameter, out expression, out predicate, out success);
                if (!success) return null;

                if (filterExpression != null)
                {
                    if (expression != null)
                    {
                        expression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(expression.Body, filterExpression.Body), parameter);
                        combined = d => predicate(d) && filterPredicate(d);
                    }
                    else
                    {
                        expression = filterExpression;
                        predicate = filterPredicate;
                    }
                }

                if (expression != null)
                {
                    if (items is IQueryable<ItemType>) items = items.AsQueryable().Where(expression);
                    else items = items.Where(combined != null ? combined : predicate);
                }

                return items;
            }
        }

        /// <summary>
        /// Select provider for a reference column. Fetch starts unordered, lets this provider's own
        /// node add its keys, then the returned node's child sort, then each node passed in as a
        /// further key.
        /// </summary>
        public class AssocSelectProvider<ItemType> : QueryBase<ItemType> where ItemType : FileRecord17
        {
            /// <summary>
            /// Gives a table name of its own while sharing the base table name with the other
            /// providers.
            /// </summary>
            public override string TableName
            {
                get { return "_1115065"; }
            }

            public override string BaseTableName
            {
                get { return "_350630483"; }
            }

            protected FileNode[] selectedNames = null;

            public AssocSelectProvider(FileNode[] nodes)
            {
                selectedNames = nodes;
            }

            public override IQueryCopy Clone()
            {
                return new AssocSelectProvider<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
            }

            public override IEnumerable<ItemType> Fetch(FileRecord17 anchor, out bool success)
            {
                success = true;
                IEnumerable<ItemType> items;

                // Select(d => d) keeps an IQueryable source as a query, so the appended keys
                // become part of it.
                if (Source is IQueryable<ItemType>) items = Source.AsQueryable().Select(d => d);
                else items = Source.Select(d => d);

                AppendResult next;
                // For a reference node this follows the member into the linked record and sorts by
                // the next node's key there.
                QueryContext.ItemAppender.Append(ref items, QueryContext.Ascending, out next, out success);
                if (!success) return null;

                // A node returned with a child of its own adds that child's sort next.
                if (next != null && next.Child != null)
                {
                    next.Child.ApplySort(ref items, out success);
                    if (!success) return null;
                }

                // The nodes passed in, the AssocID path node from BuildLinkTree, add their keys
                // after the reference keys, and their names serve as key names for the anchor
                // filter.
                if (selectedNames != null && selectedNames.Length > 0)
                {
                    foreach (FileNode node in selectedNames)
                    {
                        node.ItemAppender.Append(ref items, QueryContext.Ascending, out next, out success);
                        if (!success) return null;
                    }
                }

                ParameterExpression parameter;
                if (filterExpression != null) parameter = filterExpression.Parameters[0];
                else
                {
                    if (defaultParameter == null) defaultParameter = Expression.Parameter(typeof(ItemType), "d");
                    parameter = defaultParameter;
                }

                List<string> names = new List<string>();
                if (selectedNames != null) foreach (FileNode node in selectedNames) names.Add(node.Name);

                Expression<Func<ItemType, bool>> expression;
                Func<ItemType, bool> predicate;
                Func<ItemType, bool> combined = null;
                BuildKeyFilter(anchor, names.ToArray(), parameter, out expression, out predicate, out success);
                if (!success) return null;

                if (filterExpression != null)
                {
                    if (expression != null)
                    {
                        expression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(expression.Body, filterExpression.Body), parameter);
                        combined = d => predicate(d) && filterPredicate(d);
                    }
                    else
                    {
                        expression = filterExpression;
                        predicate = filterPredicate;
                    }
                }

                if (expression != null)
                {
                    if (items is IQueryable<ItemType>) items = items.AsQueryable().Where(expression);
                    else items = items.Where(combined != null ? combined : predicate);
                }

                return items;
            }
        }

        /// <summary>
        /// Same fetch steps as AssocSelectProvider, with its own table name; BuildLinkTree pairs it
        /// with the FolderLinkRef node.
        /// </summary>
        public class BasePathSelectProvider<ItemType> : QueryBase<ItemType> where ItemType : FileRecord17
        {
            public override string TableName
            {
                get { return "_730416038"; }
            }

            public override string BaseTableName
            {
                get { return "_350630483"; }
            }

            protected FileNode[] selectedNames = null;

            public BasePathSelectProvider(FileNode[] nodes)
            {
                selectedNames = nodes;
            }

            public override IQueryCopy Clone()
            {
                return new BasePathSelectProvider<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
            }

            public override IEnumerable<ItemType> Fetch(FileRecord17 anchor, out bool success)
            {
                success = true;
                IEnumerable<ItemType> items;

                if (Source is IQueryable<ItemType>) items = Source.AsQueryable().Select(d => d);
                else items = Source.Select(d => d);

                AppendResult next;
                QueryContext.ItemAppender.Append(ref items, QueryContext.Ascending, out next, out success);
                if (!success) return null;

                if (next != null && next.Child != null)
                {
                    next.Child.ApplySort(ref items, out success);
                    if (!success) return null;
                }

                if (selectedNames != null && selectedNames.Length > 0)
                {
                    foreach (FileNode node in selectedNames)
                    {
                        node.ItemAppender.Append(ref items, QueryContext.Ascending, out next, out success);
                        if (!success) return null;
                    }
                }

                ParameterExpression parameter;
                if (filterExpression != null) parameter = filterExpression.Parameters[0];
                else
                {
                    if (defaultParameter == null) defaultParameter = Expression.Parameter(typeof(ItemType), "d");
                    parameter = defaultParameter;
                }

                List<string> names = new List<string>();
                if (selectedNames != null) foreach (FileNode node in selectedNames) names.Add(node.Name);

                Expression<Func<ItemType, bool>> expression;
                Func<ItemType, bool> predicate;
                Func<ItemType, bool> combined = null;
                BuildKeyFilter(anchor, names.ToArray(), parameter, out expression, out predicate, out success);
                if (!success) return null;

                if (filterExpression != null)
                {
                    if (expression != null)
                    {
                        expression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(expression.Body, filterExpression.Body), parameter);
                        combined = d => predicate(d) && filterPredicate(d);
                    }
                    else
                    {
                        expression = filterExpression;
                        predicate = filterPredicate;
                    }
                }

                if (expression != null)
                {
                    if (items is IQueryable<ItemType>) items = items.AsQueryable().Where(expression);
                    else items = items.Where(combined != null ? combined : predicate);
                }

                return items;
            }
        }

        /// <summary>
        /// Sort node for __661386167. Append adds it as the first key, or as a further key when the
        /// sequence is already ordered. Next is always null, so it ends a reference chain.
        /// </summary>
        public class AssocIdSortNode<ItemType> : AppendResult
        {
            public AssocIdSortNode()
            {
            }

            public AssocIdSortNode(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }

            public AssocIdSortNode(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            public override AppendResult CreateNew()
            {
                return new AssocIdSortNode<ItemType>();
            }

            public override string Name
            {
                get { return "AssocID"; }
            }

            public override string Property
            {
                get { return "__661386167"; }
            }

            public override AppendResult Next
            {
                get { return null; }
                set { }
            }

            /// <summary>
            /// Adds this key, then the returned node's child sort; next is this node, so the child
            /// belongs to it.
            /// </summary>
            public override void ApplySort<TItem>(ref IEnumerable<TItem> items, out bool success)
            {
                AppendResult next;
                Append(ref items, out next, out success);
                if (next.Child != null && success) next.Child.ApplySort(ref items, out success);
            }

            public override void Append<TItem>(ref IEnumerable<TItem> items, out AppendResult next, out bool success)
            {
                Append(ref items, default(bool?), out next, out success);
            }

            public override void Append<TItem>(ref IEnumerable<TItem> items, bool? ascending, out AppendResult next, out bool success)
            {
                success = true;
                next = this;
                // Without an explicit direction, DefaultAscending decides.
                bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;

                ParameterExpression parameter;
                if (SortContext.CachedParameter == null) parameter = Expression.Parameter(typeof(ItemType), "d");
                else parameter = SortContext.CachedParameter;

                // After a reference node has set CachedMemberSource, the key is read from the
                // referenced object, for example d._586863989.__661386167; otherwise it is read
                // from d itself.
                Expression target = SortContext.CachedMemberSource == null ? parameter : SortContext.CachedMemberSource;
                // The lambda's parameter must be of type TItem and the member must be a string;
                // otherwise the as cast gives null and Compile throws.
                Expression<Func<TItem, string>> keySelector =
                    Expression.Lambda(Expression.PropertyOrField(target, "__661386167"), parameter) as Expression<Func<TItem, string>>;
                Func<TItem, string> keyFunc = keySelector.Compile();

                // An IQueryable counts as ordered only when its expression's type is
                // IOrderedQueryable, which is what OrderBy produces. AsQueryable wrappers
                // implement IOrderedQueryable without being sorted, and ThenBy on those would
                // extend an unordered query.
                if (items is IOrderedQueryable<TItem> && (items as IQueryable<TItem>).Expression.Type == typeof(IOrderedQueryable<TItem>))
                    items = isAscending ? ((IOrderedQueryable<TItem>)items).ThenBy(keySelector) : ((IOrderedQueryable<TItem>)items).ThenByDescending(keySelector);
                else if (items is IQueryable<TItem>)
                    items = isAscending ? ((IQueryable<TItem>)items).OrderBy(keySelector) : ((IQueryable<TItem>)items).OrderByDescending(keySelector);
                else if (items is IOrderedEnumerable<TItem>)
                    items = isAscending ? ((IOrderedEnumerable<TItem>)items).ThenBy(keyFunc) : ((IOrderedEnumerable<TItem>)items).ThenByDescending(keyFunc);
                else
                    items = isAscending ? items.OrderBy(keyFunc) : items.OrderByDescending(keyFunc);
            }

            public override void Append<TItem>(ParameterExpression parameter, Expression source, ref IEnumerable<TItem> items, bool? ascending, out AppendResult next, out bool success)
            {
                success = true;
                // Called by reference nodes: the key is read from source, a member chain on the
                // root row, and the lambda uses the root row's parameter, so a node of a linked
                // record type can sort the root sequence.
                next = this;
                bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                SortContext.CachedParameter = parameter;

                Expression<Func<TItem, string>> keySelector =
                    Expression.Lambda(Expression.PropertyOrField(source, "__661386167"), parameter) as Expression<Func<TItem, string>>;
                Func<TItem, string> keyFunc = keySelector.Compile();

                if (items is IOrderedQueryable<TItem> && (items as IQueryable<TItem>).Expression.Type == typeof(IOrderedQueryable<TItem>))
                    items = isAscending ? ((IOrderedQueryable<TItem>)items).ThenBy(keySelector) : ((IOrderedQueryable<TItem>)items).ThenByDescending(keySelector);
                else if (items is IQueryable<TItem>)
                    items = isAscending ? ((IQueryable<TItem>)items).OrderBy(keySelector) : ((IQueryable<TItem>)items).OrderByDescending(keySelector);
                else if (items is IOrderedEnumerable<TItem>)
                    items = isAscending ? ((IOrderedEnumerable<TItem>)items).ThenBy(keyFunc) : ((IOrderedEnumerable<TItem>)items).ThenByDescending(keyFunc);
                else
                    items = isAscending ? items.OrderBy(keyFunc) : items.OrderByDescending(keyFunc);
            }

            /// <summary>
            /// Choices offered under this node: BasePath always, the two reference nodes in
            /// initialized mode and, unless DisableDefaultSort is set, the first GroupMarker among
            /// ColumnSource's columns.
            /// </summary>
            protected override void BuildItems()
            {
                List<AppendResult> items = new List<AppendResult>(new AppendResult[] { new BasePathSortNode<ItemType>(true, false, false, false) });

                if (FileSystemSyncView.IsInitialized)
                {
                    items.AddRange(new AppendResult[]
                    {
                        new AccessAccountRefSortNode<ItemType>(false, false, false),
                        new FolderLinkRefSortNode<ItemType>(false, false, false)
                    });
                }

                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in items)
                        item.DisableDefaultSort = false;

                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            if (column is GroupMarker)
                            {
                                items.Add(column);
                                break;
                            }
                        }
                    }
                }

                Items = items.ToArray();
            }
        }

        /// <summary>
        /// Sort node for _462153490, built like AssocIdSortNode: first key or further key depending
        /// on the existing order, and the end of a reference chain.
        /// </summary>
        public class BasePathSortNode<ItemType> : AppendResult
        {
            public BasePathSortNode()
            {
            }

            public BasePathSortNode(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }

            public BasePathSortNode(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            public override AppendResult CreateNew()
            {
                return new BasePathSortNode<ItemType>();
            }

            public override string Name
            {
                get { return "BasePath"; }
            }

            public override string Property
            {
                get { return "_462153490"; }
            }

            public override AppendResult Next
            {
                get { return null; }
                set { }
            }

            public override void ApplySort<TItem>(ref IEnumerable<TItem> items, out bool success)
            {
                AppendResult next;
                Append(ref items, out next, out success);
                if (next.Child != null && success) next.Child.ApplySort(ref items, out success);
            }

            public override void Append<TItem>(ref IEnumerable<TItem> items, out AppendResult next, out bool success)
            {
                Append(ref items, default(bool?), out next, out success);
            }

            public override void Append<TItem>(ref IEnumerable<TItem> items, bool? ascending, out AppendResult next, out bool success)
            {
                success = true;
                next = this;
                bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;

                ParameterExpression parameter;
                if (SortContext.CachedParameter == null) parameter = Expression.Parameter(typeof(ItemType), "d");
                else parameter = SortContext.CachedParameter;

                // As in AssocIdSortNode, a cached member source makes the key read from the
                // referenced object instead of the row.
                Expression target = SortContext.CachedMemberSource == null ? parameter : SortContext.CachedMemberSource;
                Expression<Func<TItem, string>> keySelector =
                    Expression.Lambda(Expression.PropertyOrField(target, "_462153490"), parameter) as Expression<Func<TItem, string>>;
                Func<TItem, string> keyFunc = keySelector.Compile();

                if (items is IOrderedQueryable<TItem> && (items as IQueryable<TItem>).Expression.Type == typeof(IOrderedQueryable<TItem>))
                    items = isAscending ? ((IOrderedQueryable<TItem>)items).ThenBy(keySelector) : ((IOrderedQueryable<TItem>)items).ThenByDescending(keySelector);
                else if (items is IQueryable<TItem>)
                    items = isAscending ? ((IQueryable<TItem>)items).OrderBy(keySelector) : ((IQueryable<TItem>)items).OrderByDescending(keySelector);
                else if (items is IOrderedEnumerable<TItem>)
                    items = isAscending ? ((IOrderedEnumerable<TItem>)items).ThenBy(keyFunc) : ((IOrderedEnumerable<TItem>)items).ThenByDescending(keyFunc);
                else
                    items = isAscending ? items.OrderBy(keyFunc) : items.OrderByDescending(keyFunc);
            }

            public override void Append<TItem>(ParameterExpression parameter, Expression source, ref IEnumerable<TItem> items, bool? ascending, out AppendResult next, out bool success)
            {
                success = true;
                next = this;
                bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                SortContext.CachedParameter = parameter;

                Expression<Func<TItem, string>> keySelector =
                    Expression.Lambda(Expression.PropertyOrField(source, "_462153490"), parameter) as Expression<Func<TItem, string>>;
                Func<TItem, string> keyFunc = keySelector.Compile();

                // Same ordered-query test as in AssocIdSortNode, so the key becomes ThenBy only
                // after a real OrderBy.
                if (items is IOrderedQueryable<TItem> && (items as IQueryable<TItem>).Expression.Type == typeof(IOrderedQueryable<TItem>))
                    items = isAscending ? ((IOrderedQueryable<TItem>)items).ThenBy(keySelector) : ((IOrderedQueryable<TItem>)items).ThenByDescending(keySelector);
                else if (items is IQueryable<TItem>)
                    items = isAscending ? ((IQueryable<TItem>)items).OrderBy(keySelector) : ((IQueryable<TItem>)items).OrderByDescending(keySelector);
                else if (items is IOrderedEnumerable<TItem>)
                    items = isAscending ? ((IOrderedEnumerable<TItem>)items).ThenBy(keyFunc) : ((IOrderedEnumerable<TItem>)items).ThenByDescending(keyFunc);
                else
                    items = isAscending ? items.OrderBy(keyFunc) : items.OrderByDescending(keyFunc);
            }

            protected override void BuildItems()
            {
                // Offers AssocID in place of BasePath, plus the same reference nodes and first
                // GroupMarker.
                List<AppendResult> items = new List<AppendResult>(new AppendResult[] { new AssocIdSortNode<ItemType>(false, false, false, false) });

                if (FileSystemSyncView.IsInitialized)
                {
                    items.AddRange(new AppendResult[]
                    {
                        new AccessAccountRefSortNode<ItemType>(false, false, false),
                        new FolderLinkRefSortNode<ItemType>(false, false, false)
                    });
                }

                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in items)
                        item.DisableDefaultSort = false;

                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            if (column is GroupMarker)
                            {
                                items.Add(column);
                                break;
                            }
                        }
                    }
                }

                Items = items.ToArray();
            }
        }

        /// <summary>
        /// Group-only node for the _586863989 reference. It adds no key itself: it builds the
        /// member access to the referenced object and hands it to Next, so the next node sorts by a
        /// member of the referenced record.
        /// </summary>
        public class AccessAccountRefSortNode<ItemType> : AppendResult
        {
            private AppendResult nextNode = null;
            protected FileSystemListView linkedView = null;

            public AccessAccountRefSortNode()
            {
                IsGroupOnly = true;
                DisableDefaultSort = false;
            }

            public AccessAccountRefSortNode(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsGroupOnly = true;
                IsNegated = isNegated;
                DisableDefaultSort = false;
            }

            public override AppendResult CreateNew()
            {
                return new AccessAccountRefSortNode<ItemType>();
            }

            public override AppendResult Clone()
            {
                // The copy shares this node's linked view, so its child choices stay the same.
                AppendResult copy = base.Clone();
                (copy as AccessAccountRefSortNode<ItemType>).linkedView = linkedView;
                return copy;
            }

            public override string Name
            {
                get { return "AccessAccountRef"; }
            }

            public override string Property
            {
                get { return "_586863989"; }
            }

            public override AppendResult Next
            {
                get { return nextNode; }
                set { nextNode = value; }
            }

            public override void ApplySort<TItem>(ref IEnumerable<TItem> items, out bool success)
            {
                AppendResult next;
                Append(ref items, out next, out success);
                if (next != null && next.Child != null && success) next.Child.ApplySort(ref items, out success);
            }

            public override void Append<TItem>(ref IEnumerable<TItem> items, out AppendResult next, out bool success)
            {
                Append(ref items, default(bool?), out next, out success);
            }

            public override void Append<TItem>(ref IEnumerable<TItem> items, bool? ascending, out AppendResult next, out bool success)
            {
                success = true;
                next = null;
                // With no Next, nothing is sorted, next stays null, and success stays true.
                if (Next != null)
                {
                    ParameterExpression parameter;
                    if (SortContext.CachedParameter == null) parameter = Expression.Parameter(typeof(ItemType), "d");
                    else parameter = SortContext.CachedParameter;

                    Expression member;
                    // A cached member source chains the hop onto earlier ones, for example
                    // d.__925321253._586863989 after a FolderLinkRef hop.
                    if (SortContext.CachedMemberSource == null)
                        member = Expression.PropertyOrField(parameter, "_586863989");
                    else
                        member = Expression.PropertyOrField(SortContext.CachedMemberSource, "_586863989");

                    // Next receives the root parameter and the member chain both through its
                    // SortContext and as arguments.
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = member;
                    Next.Append(parameter, member, ref items, ascending, out next, out success);
                }
            }

            public override void Append<TItem>(ParameterExpression parameter, Expression source, ref IEnumerable<TItem> items, bool? ascending, out AppendResult next, out bool success)
            {
                success = true;
                next = null;
                if (Next != null)
                {
                    // Records the incoming chain in its own context before extending it by
                    // _586863989 for Next.
                    SortContext.CachedParameter = parameter;
                    SortContext.CachedMemberSource = source;
                    source = Expression.PropertyOrField(source, "_586863989");
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = source;
                    Next.Append(parameter, source, ref items, ascending, out next, out success);
                }
            }

            protected override void BuildItems()
            {
                // Choices come from a new FileSystemListView whose link tree includes the
                // current-table node; every choice has DisableDefaultSort cleared.
                linkedView = new FileSystemListView();
                linkedView.BuildLinkTree(true);
                List<AppendResult> items = new List<AppendResult>();
                foreach (FileNode node in linkedView.SortedItems)
                {
                    items.Add(node.ItemAppender);
                    node.ItemAppender.DisableDefaultSort = false;
                }
                Items = items.ToArray();
            }
        }

        /// <summary>
        /// Group-only node for the __925321253 reference, working like AccessAccountRefSortNode,
        /// with its choices taken from a FolderLinkView.
        /// </summary>
        public class FolderLinkRefSortNode<ItemType> : AppendResult
        {
            private AppendResult nextNode = null;
            protected FolderLinkView linkedView = null;

            public FolderLinkRefSortNode()
            {
                IsGroupOnly = true;
                DisableDefaultSort = false;
            }

            public FolderLinkRefSortNode(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsGroupOnly = true;
                IsNegated = isNegated;
                DisableDefaultSort = false;
            }

            public override AppendResult CreateNew()
            {
                return new FolderLinkRefSortNode<ItemType>();
            }

            public override AppendResult Clone()
            {
                AppendResult copy = base.Clone();
                (copy as FolderLinkRefSortNode<ItemType>).linkedView = linkedView;
                return copy;
            }

            public override string Name
            {
                get { return "FolderLinkRef"; }
            }

            public override string Property
            {
                get { return "__925321253"; }
            }

            public override AppendResult Next
            {
                get { return nextNode; }
                set { nextNode = value; }
            }

            public override void ApplySort<TItem>(ref IEnumerable<TItem> items, out bool success)
            {
                AppendResult next;
                Append(ref items, out next, out success);
                if (next != null && next.Child != null && success) next.Child.ApplySort(ref items, out success);
            }

            public override void Append<TItem>(ref IEnumerable<TItem> items, out AppendResult next, out bool success)
            {
                Append(ref items, default(bool?), out next, out success);
            }

            public override void Append<TItem>(ref IEnumerable<TItem> items, bool? ascending, out AppendResult next, out bool success)
            {
                success = true;
                next = null;
                // With no Next, nothing is sorted and next stays null.
                if (Next != null)
                {
                    ParameterExpression parameter;
                    if (SortContext.CachedParameter == null) parameter = Expression.Parameter(typeof(ItemType), "d");
                    else parameter = SortContext.CachedParameter;

                    Expression member;
                    // A cached member source chains the hop onto earlier ones, for example
                    // d._586863989.__925321253.
                    if (SortContext.CachedMemberSource == null)
                        member = Expression.PropertyOrField(parameter, "__925321253");
                    else
                        member = Expression.PropertyOrField(SortContext.CachedMemberSource, "__925321253");

                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = member;
                    Next.Append(parameter, member, ref items, ascending, out next, out success);
                }
            }

            public override void Append<TItem>(ParameterExpression parameter, Expression source, ref IEnumerable<TItem> items, bool? ascending, out AppendResult next, out bool success)
            {
                success = true;
                next = null;
                if (Next != null)
                {
                    SortContext.CachedParameter = parameter;
                    SortContext.CachedMemberSource = source;
                    // Extends the incoming chain by __925321253 before handing it to Next.
                    source = Expression.PropertyOrField(source, "__925321253");
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = source;
                    Next.Append(parameter, source, ref items, ascending, out next, out success);
                }
            }

            protected override void BuildItems()
            {
                linkedView = new FolderLinkView();
                linkedView.BuildLinkTree(true);
                List<AppendResult> items = new List<AppendResult>();
                foreach (FileNode node in linkedView.SortedItems)
                {
                    items.Add(node.ItemAppender);
                    node.ItemAppender.DisableDefaultSort = false;
                }
                Items = items.ToArray();
            }
        }

        /// <summary>
        /// GroupMarker that turns back to the row itself. It clears the next node's
        /// CachedMemberSource, so the next key is read straight from the parameter, and it adds no
        /// key of its own.
        /// </summary>
        public class CurrentTableSortNode<ItemType> : GroupMarker
        {
            public override string TableName
            {
                get { return "_350630483"; }
            }

            private AppendResult nextNode = null;

            public CurrentTableSortNode()
            {
                IsGroupOnly = true;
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
                get { return nextNode; }
                set { nextNode = value; }
            }

            public override AppendResult CreateNew()
            {
                return new CurrentTableSortNode<ItemType>();
            }

            public override void ApplySort<TItem>(ref IEnumerable<TItem> items, out bool success)
            {
                AppendResult next;
                Append(ref items, out next, out success);
                if (next != null && next.Child != null && success) next.Child.ApplySort(ref items, out success);
            }

            public override void Append<TItem>(ref IEnumerable<TItem> items, out AppendResult next, out bool success)
            {
                Append(ref items, default(bool?), out next, out success);
            }

            public override void Append<TItem>(ref IEnumerable<TItem> items, bool? ascending, out AppendResult next, out bool success)
            {
                success = true;
                next = null;
                if (Next != null)
                {
                    // The cached parameter passes on unchanged while the member chain is dropped,
                    // so Next sorts by a member of the root row.
                    Next.SortContext.CachedParameter = SortContext.CachedParameter;
                    Next.SortContext.CachedMemberSource = null;
                    Next.Append(ref items, ascending, out next, out success);
                }
            }

            public override void Append<TItem>(ParameterExpression parameter, Expression source, ref IEnumerable<TItem> items, bool? ascending, out AppendResult next, out bool success)
            {
                success = true;
                next = null;
                if (Next != null)
                {
                    // The incoming source chain is ignored; only the parameter reaches Next.
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = null;
                    Next.Append(ref items, ascending, out next, out success);
                }
            }

            /// <summary>
            /// Offers no choices of its own.
            /// </summary>
            protected override void BuildItems()
            {
            }
        }
    }
}
#pragma warning restore 1591
