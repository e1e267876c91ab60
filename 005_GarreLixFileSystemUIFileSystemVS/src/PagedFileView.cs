/*
 * Pages file records from a query source into SelectableItem pages for a WPF view. All loaded
 * pages are kept in Pages, and a sliding window of them in VisiblePages. Five filter criteria feed
 * OnCriterionChanged and RebuildFilter, which parse their text into a FilterExpression; setting
 * Mode then calls Reload, which applies the filter to QuerySource, counts the matching rows and
 * sets PageCount. ShiftPages and ShiftPagesLocked move the window by calling LoadPages or
 * LoadPageStubs, which fetch each next page with GetRecords, continuing after the last record of
 * the previous page. Unsaved inserts and deletes wait in pendingItems, page AlternateItems and
 * deletedItems until SubmitChanges or DiscardChanges, while the static itemCache and the global
 * and per-filter expression caches are shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.ComponentModel;
using System.Collections;
using System.Reflection;
using System.Linq.Expressions;
using System.Collections.ObjectModel;
using System.Data.Linq;
using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using Expression = System.Linq.Expressions.Expression;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using FolderItem = GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecordSource;
    public partial class PagedFileView : DependencyObject, IPagedDocument
    {
        /// <summary>
        /// Records per page. It is the Take count in both page loaders and the divisor in Reload's
        /// page count, so it must be positive: with 0, Reload divides by zero.
        /// </summary>
        private int pageSize = 10;
        /// <summary>
        /// 行数(PageSize)
        /// </summary>
        public int PageSize
        {
            get { return pageSize; }
            set { pageSize = value; }
        }
        /// <summary>
        /// Number of pages the visible window holds. AllItems and GetPageRange step forward by this
        /// many pages, and a backward shift trims the window back to this length. With the defaults
        /// of 10 and 3, the window covers up to 30 rows.
        /// </summary>
        private int cursorOffset = 3;
        /// <summary>
        /// (开始)页数，实际读取数量 = CursorOffset * PageSize
        /// </summary>
        public int CursorOffset
        {
            get { return cursorOffset; }
            set { cursorOffset = value; }
        }
        /// <summary>
        /// How many pages one LoadPages or LoadPageStubs call tries to fetch before it returns to
        /// its caller's loop. With the defaults, one call reads up to 3 × 10 = 30 records.
        /// </summary>
        private int prefetchPages = 3;
        /// <summary>
        /// 加载页数，一次读取数量 = PrefetchPages * PageSize
        /// </summary>
        public int PrefetchPages
        {
            get { return prefetchPages; }
            set { prefetchPages = value; }
        }
        /// <summary>
        /// PagedFileView属性
        /// </summary>
        public static readonly DependencyProperty CategoryProperty = DependencyProperty.Register("Category", typeof(string), typeof(PagedFileView), new UIPropertyMetadata(null));
        /// <summary>
        /// Dependency-backed category string. The constructor sets it, and nothing else in this
        /// class reads it.
        /// </summary>
        public string Category
        {
            get { return (string)GetValue(CategoryProperty); }
            set { SetValue(CategoryProperty, value); }
        }
        /// <summary>
        /// PagedFileView属性
        /// </summary>
        public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(PagedFileView), new UIPropertyMetadata(null));
        /// <summary>
        /// 表名
        /// </summary>
        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }
        /// <summary>
        /// PagedFileView属性
        /// </summary>
        public static readonly DependencyProperty Title15Property = DependencyProperty.Register("Title15", typeof(string), typeof(PagedFileView), new UIPropertyMetadata(null));
        /// <summary>
        /// 表显示名
        /// </summary>
        public string Title15
        {
            // GetValue may only be called on the dispatcher's thread, so other threads marshal the
            // read through Dispatcher.Invoke. The one-element array supplies the callback's single
            // argument, which is null and ignored.
            get
            {
                if (!Dispatcher.CheckAccess()) return (string)(Dispatcher.Invoke(new DispatcherOperationCallback(delegate { return (string)GetValue(Title15Property); }), new object[1]));
                return (string)GetValue(Title15Property);
            }
            set { SetValue(Title15Property, value); }
        }
        /// <summary>
        /// Weak references to observers; UpdateItems walks them and acts on targets that are
        /// PageHost instances. Subscribers add to the list returned by the getter, because
        /// assigning the property does not replace it. Collected targets are skipped, not removed.
        /// </summary>
        private List<WeakReference> observers = new List<WeakReference>();
        /// <summary>
        /// 注意：订阅时必须把对象放入WeakReference，否则不能回收资源
        /// </summary>
        public List<WeakReference> Observers
        {
            get
            {
                return observers;
            }
            set
            {
            }
        }
        /// <summary>
        /// Row count of the current query, set only by Reload from CountRecords; a filtered query
        /// that matches nothing leaves 0.
        /// </summary>
        private int itemCount = 0;
        /// <summary>
        /// 缓存的总行数
        /// </summary>
        public int ItemCount { get { return itemCount; } }
        /// <summary>
        /// Copy of PageCount that LoadPages and LoadPageStubs read to decide whether more pages
        /// remain, without going through the dispatcher.
        /// </summary>
        private int pageCountCache = 0;
        /// <summary>
        /// 总页数
        /// </summary>
        public int PageCount
        {
            // Same dispatcher marshalling as Title15, because page loaders may read PageCount from
            // a worker thread.
            get
            {
                if (!Dispatcher.CheckAccess()) return (int)(Dispatcher.Invoke(new DispatcherOperationCallback(delegate { return (int)GetValue(PageCountProperty); }), new object[1]));
                return (int)GetValue(PageCountProperty);
            }
            // Writes the dependency property only when the value differs, but always refreshes
            // pageCountCache. The registered change callback calls this setter again with the new
            // value; that second call finds the values equal and only updates the cache. This is
            // how SetValue(PageCountProperty, ...) in Reload keeps pageCountCache in step.
            set
            {
                if (PageCount != value) SetValue(PageCountProperty, value);
                pageCountCache = value;
            }
        }
        /// <summary>
        /// PagedFileView属性
        /// </summary>
        public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(PagedFileView), new UIPropertyMetadata(0, new PropertyChangedCallback(
                                                                                       delegate(DependencyObject o, DependencyPropertyChangedEventArgs e)
                                                                                       {
                                                                                           (o as PagedFileView).PageCount = (int)e.NewValue;
                                                                                       }
            )));
        /// <summary>
        /// Read from IsAscendingProperty, which defaults to true. Assigning the CLR property has no
        /// effect, so the value changes only through SetValue on the dependency property. LoadPages
        /// and RegisterPage use it to pick each new page's saved toggle state.
        /// </summary>
        public bool IsAscending
        {
            get
            {
                return (bool)GetValue(IsAscendingProperty);
            }
            set { }
        }
        /// <summary>
        /// PagedFileView属性
        /// </summary>
        public static readonly DependencyProperty IsAscendingProperty = DependencyProperty.Register("IsAscending", typeof(bool), typeof(PagedFileView), new UIPropertyMetadata(true));
        /// <summary>
        /// Routed commands whose owner type is this class, for views that bind search, clear,
        /// refresh, save and delete actions.
        /// </summary>
        public static readonly RoutedCommand SearchCommand = new RoutedCommand("SearchCommand", typeof(PagedFileView));
        public static readonly RoutedCommand ClearCommand = new RoutedCommand("ClearCommand", typeof(PagedFileView));
        public static readonly RoutedCommand RefreshCommand = new RoutedCommand("RefreshCommand", typeof(PagedFileView));
        public static readonly RoutedCommand SaveCommand = new RoutedCommand("SaveCommand", typeof(PagedFileView));
        public static readonly RoutedCommand DeleteCommand = new RoutedCommand("DeleteCommand", typeof(PagedFileView));
        /// <summary>
        /// 内容集合，实际读取数量 = PageSize * CursorOffset
        /// 注意：集合被清空重建，所以作为Binding的Source用
        /// </summary>
        public ObservableCollection<SelectableItem> Pages
        {
            // Every loaded page, in load order. Each page's PageCount is set to pages.Count just
            // before it is added, so it equals its index here; GetNextPageIndex and the backward
            // shifts rely on that.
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
        /// 当前读取的内容集合，实际读取数量 = PageSize * CursorOffset
        /// 注意：不是全部数据的缓存，翻页时会更新当前读取内容集合
        /// </summary>
        public ObservableCollection<SelectableItem> VisiblePages
        {
            // Contiguous run of pages taken from Pages. It can be null until GetNextPageIndex
            // creates it, and AllItems sets it to null to restart from page 0.
            get
            {
                return visiblePages;
            }
            set
            {
                visiblePages = value;
            }
        }
        /// <summary>
        /// True when the window does not start at page 0, that is, when a backward shift has
        /// earlier pages to bring in. For example, a window of pages [3,4,5] gives true and [0,1,2]
        /// gives false. It is false with nothing loaded, or once everything is loaded and there are
        /// fewer pages than cursorOffset.
        /// </summary>
        public bool CanRedo
        {
            get
            {
                if (pages == null || pages.Count == 0 || visiblePages == null || visiblePages.Count == 0 || (allLoaded && pages.Count < cursorOffset)) return false;
                return visiblePages[0].PageCount > 0;
            }
        }
        /// <summary>
        /// Reports whether a forward shift could show more. While pages are still unloaded it stays
        /// true. Once allLoaded is set, it is false if the window is empty or already ends at the
        /// last page. The empty-window test comes first, which keeps the last-element index in
        /// range. AllItems keeps shifting while this holds.
        /// </summary>
        public bool CanUndo
        {
            get
            {
                if (pages == null || pages.Count == 0 || visiblePages == null || (allLoaded && visiblePages.Count == 0) || (allLoaded && visiblePages[visiblePages.Count - 1].PageCount == pages.Count - 1)) return false;
                return true;
            }
        }
        private ObservableCollection<SelectableItem> pages;
        private ObservableCollection<SelectableItem> visiblePages = null;
        /// <summary>
        /// The three handler delegates are created once in the constructor, so
        /// UnsubscribeContextEvents removes the same instances that SubscribeContextEvents added;
        /// -= only matches equal delegates.
        /// </summary>
        private ShareChangedHandler sharesHandler;
        private UserChangedHandler usersHandler;
        private RoleChangedHandler rolesHandler;
        /// <summary>
        /// Root nodes. InitializeRoot builds them, and SortedItems builds them on first read when
        /// they are still null.
        /// </summary>
        private List<FileNode> nodes = null;
        /// <summary>
        /// Orders the root nodes by Order, highest first. QuerySource takes the first of these when
        /// no CurrentItem is set.
        /// </summary>
        public System.Linq.IOrderedEnumerable<FileNode> SortedItems
        {
            get
            {
                if (nodes == null) InitializeRoot();
                return nodes.OrderByDescending(d => d.Order);
            }
        }
        /// <summary>
        /// Selected node. ColumnPaths, CurrentIndex and QuerySource all read from it.
        /// </summary>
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
        /// Turns the current node's children into display paths. A GroupMarker child starts a new
        /// empty group and removes any earlier groups still pending in groupPaths. A regular column
        /// becomes one path, named from SortContext.Path plus its name, or from the dotted group
        /// prefix when the view fits one page. Group-only children open a group or extend its
        /// dotted name. A group stays pending, and is dropped at the next marker, only while it
        /// holds group-only children.
        /// </summary>
        public FileNode[] ColumnPaths
        {
            get
            {
                // With no selected node there are no columns, so an empty array is returned.
                if (currentItem == null) return new FileNode[] { };
                List<FileNode> paths = new List<FileNode>();
                List<FileNode> groupPaths = new List<FileNode>();
                FileNode group = null;
                string prefix = "";
                foreach (FileNode child in currentItem.Children)
                {
                    FileNode node = child;
                    if (node.ItemAppender is GroupMarker)
                    {
                        group = new FileNode();
                        group.DisplayName = "";
                        foreach (FileNode groupPath in groupPaths)
                            paths.Remove(groupPath);
                        groupPaths.Clear();
                        paths.Add(group);
                        prefix = "";
                    }
                    else if (!node.IsGroupOnly && (node.ColumnSource == null || !node.ColumnSource.IsGroupOnly))
                    {
                        FileNode path = new FileNode();
                        // With several pages, the prefix comes from the query's Path; on a single
                        // page, from the accumulated group prefix.
                        if (!singlePage) path.DisplayName = node.SortContext.Path + node.DisplayName;
                        else path.DisplayName = prefix + node.DisplayName;
                        path.SortOrder = node.SortOrder;
                        paths.Add(path);
                        group = null;
                        groupPaths.Clear();
                    }
                    else
                    {
                        if (group == null)
                        {
                            group = new FileNode();
                            group.DisplayName = node.DisplayName;
                            paths.Add(group);
                            groupPaths.Add(group);
                        }
                        else
                        {
                            // A child whose appender's column source is a marker renames the
                            // group; any other child appends ".name". For example, a group "a"
                            // followed by "b" becomes "a.b".
                            if (node.ItemAppender.ColumnSource is GroupMarker) group.DisplayName = node.DisplayName; else group.DisplayName += "." + node.DisplayName;
                        }
                        group.SortOrder = node.SortOrder;
                        // A child whose column source is group-only keeps the group in paths by
                        // clearing groupPaths. A group-only child instead extends prefix, for
                        // example "a." then "a.b.", so later columns on a single page get that
                        // prefix.
                        if (!node.IsGroupOnly) groupPaths.Clear(); else prefix += node.DisplayName + ".";
                    }
                }
                // Rebuilds each dotted name from the inside out with MemberAccessFmt. For "a.b.c",
                // member starts as "c", level 0 formats it with "b", and level 1 wraps that result
                // with "a". A name without dots is kept as is, and only the final path is marked
                // IsLast.
                for (int index = 0; index < paths.Count; index++)
                {
                    FileNode path = paths[index];
                    string[] parts = path.DisplayName.Split('.');
                    if (parts.Length > 0)
                    {
                        string member = parts[parts.Length - 1];
                        for (int level = 0; level < parts.Length - 1; level++)
                        {
                            member = String.Format(StringResources.MemberAccessFmt, parts[parts.Length - 2 - level], member);
                        }
                        path.DisplayName = member;
                    }
                    if (index == paths.Count - 1) path.IsLast = true;
                }
                return paths.ToArray();
            }
        }
        /// <summary>
        /// The selected node's PageCount, or 0 when none is selected. LoadPages and RegisterPage
        /// use it as the page's SelectedIndex and as the key into SavedToggleStates.
        /// </summary>
        public int CurrentIndex
        {
            get
            {
                if (currentItem == null) return 0;
                return currentItem.PageCount;
            }
        }
        /// <summary>
        /// Takes the query object from the selected node's SortContext, or from the first sorted
        /// root when none is selected. It reassigns the query's Source on every read: Source7 when
        /// set, otherwise the data context's Files. A change to Source7 therefore takes effect at
        /// the next access.
        /// </summary>
        public TableQuery<FileIdOnlyRecord> QuerySource
        {
            get
            {
                TableQuery<FileIdOnlyRecord> query = currentItem != null ? currentItem.SortContext as TableQuery<FileIdOnlyRecord> : SortedItems.First().SortContext as TableQuery<FileIdOnlyRecord>;
                if (Source7 != null) query.Source = Source7;
                else query.Source = FileSystemSyncView.DataContext.Files;
                return query;
            }
        }
        /// <summary>
        /// ItemAdded is copied onto each page as it is created; the placeholder is not read
        /// elsewhere in this class.
        /// </summary>
        public QueueHandler ItemAddedPlaceholder;
        public QueueHandler ItemAdded = null;
        /// <summary>
        /// The five criteria are created lazily by their property getters. The lowercase fields are
        /// only safe to use after the matching getter has run once.
        /// </summary>
        private FilterCriterion nameFilter = null;
        private FilterCriterion sizeFilter = null;
        private FilterCriterion extensionFilter = null;
        private FilterCriterion createTimeFilter = null;
        private FilterCriterion lastWriteFilter = null;
        private IEnumerable<FileIdOnlyRecord> source = null;
        /// <summary>
        /// Items not yet on a page: added while no ActivePage was set, or carried over by
        /// ResetPages. Setting ActivePage moves them onto that page. Page 0 also receives this same
        /// collection as its AlternateItems in LoadPages and AddPage.
        /// </summary>
        private ObservableCollection<FileItem5> pendingItems = null;
        /// <summary>
        /// Items passed to MarkForDelete. SubmitChanges turns them into deletes and DiscardChanges
        /// clears their flag; both then drop the list.
        /// </summary>
        private ObservableCollection<FileItem5> deletedItems = null;
        public FilterExpression CurrentFilter = null;
        /// <summary>
        /// Set by Reload when all rows fit on one page; ColumnPaths uses it to choose how names are
        /// prefixed.
        /// </summary>
        private bool singlePage = false;
        /// <summary>
        /// Set once a loader reports nothing more to fetch, and cleared by ResetPages. While it is
        /// true, the loading loops stop calling the loaders.
        /// </summary>
        private bool allLoaded = false;
        /// <summary>
        /// Static, so one global filter is shared by every instance.
        /// </summary>
        private static FilterExpression globalFilter = null;
        /// <summary>
        /// Static cache of items keyed by FileId text and shared across instances. Pinned records
        /// reuse the cached FileItem5 and only have their Data replaced, so the same object
        /// survives reloads. SetAutoSave empties it.
        /// </summary>
        private static Dictionary<string, FileItem5> itemCache = new Dictionary<string, FileItem5>();

        /// <summary>
        /// Sets the dependency defaults and creates the event handler delegates. It does not
        /// subscribe to data context events; callers do that with SubscribeContextEvents.
        /// SelectableItem.Reset runs before the pages collection is created.
        /// </summary>
        public PagedFileView()
        {
            Category = "FileSys";
            Name = "FileCustomAppData " + StringResources.Table;
            Title15 = "FileCustomAppData";
            sharesHandler = new ShareChangedHandler(OnSharesChanged);
            usersHandler = new UserChangedHandler(OnUsersChanged);
            rolesHandler = new RoleChangedHandler(OnRolesChanged);
            SelectableItem.Reset();
            pages = new ObservableCollection<SelectableItem>();
        }
        /// <summary>
        /// Replaces nodes with a single root node that pairs an OrderedQuery with no selected names
        /// and a FileIdOrder. The optional flag is not read.
        /// </summary>
        public void InitializeRoot(bool refresh = false)
        {
            nodes = new List<FileNode>();
            FileNode root = new FileNode(new OrderedQuery<FileIdOnlyRecord>(new string[0]), new FileIdOrder<FileIdOnlyRecord>(false, false, false), 0);
            nodes.Add(root);
        }
        /// <summary>
        /// Created on first access with text operators, and linked to nodes[0]; its ValueChanged
        /// routes every edit to OnCriterionChanged. The label comes from
        /// QueryParser.GetResourceString with the plain field name as fallback.
        /// </summary>
        public FilterCriterion NameFilter
        {
            get
            {
                if (nameFilter == null)
                {
                    nameFilter = new FilterCriterion(this, "NameOfFile", QueryParser.GetResourceString("__1325259344", "NameOfFile"), nodes[0]);
                    nameFilter.DataType = "String";
                    nameFilter.ValueChanged = (FilterCriterion criterion) => { OnCriterionChanged(criterion); };
                    nameFilter.Rules = QueryParser.textOperators;
                }
                return nameFilter;
            }
        }
        /// <summary>
        /// Numeric criterion using range operators, linked to nodes[1]. nodes must already hold
        /// that index when this getter first runs.
        /// </summary>
        public FilterCriterion SizeFilter
        {
            get
            {
                if (sizeFilter == null)
                {
                    sizeFilter = new FilterCriterion(this, "FileSize", QueryParser.GetResourceString("__446967716", "FileSize"), nodes[1]);
                    sizeFilter.DataType = "Numeric";
                    sizeFilter.ValueChanged = (FilterCriterion criterion) => { OnCriterionChanged(criterion); };
                    sizeFilter.Rules = QueryParser.rangeOperators;
                }
                return sizeFilter;
            }
        }
        /// <summary>
        /// Text criterion for the extension field, linked to nodes[2]. It is handled like the name
        /// criterion, without value validation.
        /// </summary>
        public FilterCriterion ExtensionFilter
        {
            get
            {
                if (extensionFilter == null)
                {
                    extensionFilter = new FilterCriterion(this, "FileExt", QueryParser.GetResourceString("__1301504490", "FileExt"), nodes[2]);
                    extensionFilter.DataType = "String";
                    extensionFilter.ValueChanged = (FilterCriterion criterion) => { OnCriterionChanged(criterion); };
                    extensionFilter.Rules = QueryParser.textOperators;
                }
                return extensionFilter;
            }
        }
        /// <summary>
        /// Date criterion using range operators, linked to nodes[5]. Its values are checked with
        /// DateTime.TryParse in OnCriterionChanged.
        /// </summary>
        public FilterCriterion CreateTimeFilter
        {
            get
            {
                if (createTimeFilter == null)
                {
                    createTimeFilter = new FilterCriterion(this, "CreateTime", QueryParser.GetResourceString("__1124629653", "CreateTime"), nodes[5]);
                    createTimeFilter.DataType = "DateTime";
                    createTimeFilter.ValueChanged = (FilterCriterion criterion) => { OnCriterionChanged(criterion); };
                    createTimeFilter.Rules = QueryParser.rangeOperators;
                }
                return createTimeFilter;
            }
        }
        /// <summary>
        /// Date criterion for the last-write field, linked to nodes[14]. It is validated the same
        /// way as the create-time criterion.
        /// </summary>
        public FilterCriterion LastWriteFilter
        {
            get
            {
                if (lastWriteFilter == null)
                {
                    lastWriteFilter = new FilterCriterion(this, "LastWrite", QueryParser.GetResourceString("_1879829469", "LastWrite"), nodes[14]);
                    lastWriteFilter.DataType = "DateTime";
                    lastWriteFilter.ValueChanged = (FilterCriterion criterion) => { OnCriterionChanged(criterion); };
                    lastWriteFilter.Rules = QueryParser.rangeOperators;
                }
                return lastWriteFilter;
            }
        }
        /// <summary>
        /// Always reports true; HasChanges and HasPendingDeletes give the actual state.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Built once in a fixed order: name, size, extension, create time, last write. Reading it
        /// forces all five lazy getters to run.
        /// </summary>
        private FilterCriterion[] slots = null;
        public FilterCriterion[] Slots
        {
            get
            {
                if (slots == null) slots = new FilterCriterion[] {
NameFilter, SizeFilter, ExtensionFilter, CreateTimeFilter, LastWriteFilter
                                            };
                return slots;
            }
        }
        /// <summary>
        /// Callback raised at the end of RebuildFilter and Flush, after Mode has been set, so the
        /// reload has already happened when it runs.
        /// </summary>
        public Action Changed
        {
            get;
            set;
        }
        /// <summary>
        /// Joins each active, non-empty criterion's expression with " &amp;&amp; ", then parses the
        /// text into a FileIdQueryNode tree. A successful parse replaces Mode, which reloads. If
        /// all criteria are empty, Mode becomes null and the unfiltered query reloads. A failed
        /// parse leaves Mode and the loaded pages as they were. Changed is raised in every case.
        /// </summary>
        void RebuildFilter()
        {
            string filterText = "";
            if (NameFilter.IsActive && !nameFilter.IsEmpty) filterText += nameFilter.FilterExpression + " && ";
            if (SizeFilter.IsActive && !sizeFilter.IsEmpty) filterText += sizeFilter.FilterExpression + " && ";
            if (ExtensionFilter.IsActive && !extensionFilter.IsEmpty) filterText += extensionFilter.FilterExpression + " && ";
            if (CreateTimeFilter.IsActive && !createTimeFilter.IsEmpty) filterText += createTimeFilter.FilterExpression + " && ";
            if (LastWriteFilter.IsActive && !lastWriteFilter.IsEmpty) filterText += lastWriteFilter.FilterExpression + " && ";
            if (!string.IsNullOrWhiteSpace(filterText))
            {
                // TrimEnd removes every trailing space and '&', so "A && B && " becomes "A && B".
                filterText = filterText.TrimEnd(" &".ToCharArray());

                FileIdQueryNode rootNode = new FileIdQueryNode();
                FilterExpression current = rootNode;
                List<QueryToken> tokens = new List<QueryToken>();
                List<QueryToken> parsed = null;
                QueryToken root = new RootToken();
                int position = 0;
                int length = 0;
                // Skips leading whitespace so that parsing starts at the first token; length
                // receives the number of characters skipped.
                QueryParser.SkipWhitespace(0, filterText, null, true, ref length);
                position += length;
                // Sets the static parse mode, which stays in effect for any later parsing
                // elsewhere.
                QueryToken.Mode = QueryToken.ParseMode.Strict;
                bool failed = false;
                int tokenIndex;
                // Each successful ParseToken adds its tokens, moves position to just past the last
                // token (its offset plus the matched length), and continues from the first token's
                // Successor. The loop ends at the end of the text, on a failed parse, or when no
                // successor remains.
                while (position < filterText.Length && !failed && current != null)
                {
                    if (current.ParseToken(position, filterText, root, out length, out parsed, out tokenIndex))
                    {
                        tokens.AddRange(parsed);
                        position = parsed[parsed.Count - 1].Offset + length;
                        current = failed ? null : parsed[0].Successor;
                    }
                    else
                    {
                        failed = true;
                        rootNode = null;
                    }
                }

                // The filter is accepted only when parsing ended back at the root node and that
                // root is active. The previous filter's compiled cache entry is removed before the
                // new one is assigned, so the cache does not keep replaced filters.
                if (rootNode != null && current == rootNode && rootNode.IsActive)
                {
                    if (Mode != null) QuerySource.RemoveCachedFilter(Mode);
                    Mode = rootNode;
                }
            }
            else Mode = null;
            if (Changed != null) Changed();
        }
        /// <summary>
        /// Clears all five criteria with notifications suppressed. Without that, each of the twenty
        /// writes would run OnCriterionChanged and RebuildFilter. Each uppercase getter is called
        /// first so that its field exists before the field writes that follow. Setting Mode to null
        /// then performs a single unfiltered reload.
        /// </summary>
        public void Flush()
        {
            FilterCriterion.SuppressNotifications = true;
            NameFilter.FilterValue = "";
            nameFilter.SelectedRule = null;
            nameFilter.IsActive = true;
            nameFilter.IsEmpty = true;
            SizeFilter.FilterValue = "";
            sizeFilter.SelectedRule = null;
            sizeFilter.IsActive = true;
            sizeFilter.IsEmpty = true;
            ExtensionFilter.FilterValue = "";
            extensionFilter.SelectedRule = null;
            extensionFilter.IsActive = true;
            extensionFilter.IsEmpty = true;
            CreateTimeFilter.FilterValue = "";
            createTimeFilter.SelectedRule = null;
            createTimeFilter.IsActive = true;
            createTimeFilter.IsEmpty = true;
            LastWriteFilter.FilterValue = "";
            lastWriteFilter.SelectedRule = null;
            lastWriteFilter.IsActive = true;
            lastWriteFilter.IsEmpty = true;
            FilterCriterion.SuppressNotifications = false;
            Mode = null;
            if (Changed != null) Changed();
        }
        /// <summary>
        /// 查询条件变更处理
        /// </summary>
        /// <param name="criterion"></param>
        private void OnCriterionChanged(FilterCriterion criterion)
        {
            long number;
            DateTime date;
            if (criterion == nameFilter)
            {
                RebuildFilter();
            }
            else if (criterion == sizeFilter)
            {
                // Any rule whose key does not contain "range" is treated as a single-value
                // comparison, as is having no rule selected.
                if (criterion.SelectedRule == null || !criterion.SelectedRule.Key.Contains("range"))
                {
                    sizeFilter.IsActive = string.IsNullOrWhiteSpace(sizeFilter.FilterValue) || Int64.TryParse(sizeFilter.FilterValue, out number);
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(sizeFilter.FilterValue))
                    {
                        string[] bounds = sizeFilter.FilterValue.Split(',');
                        if (bounds.Length != 2) sizeFilter.IsActive = false;
                        else
                        {
                            bool invalid = false;
                            foreach (string bound in bounds)
                            {
                                invalid = !Int64.TryParse(bound, out number);
                                if (invalid) break;
                            }
                            sizeFilter.IsActive = !invalid;
                        }
                    }
                    else sizeFilter.IsActive = true;
                }
                sizeFilter.Display = sizeFilter.IsActive ? null : StringResources.QueryValueErrorMsgWord;
                // The rebuild runs only when the value is valid or the criterion is empty, so
                // clearing a bad value still removes the old filter.
                if (criterion.IsActive || criterion.IsEmpty)
                {
                    RebuildFilter();
                }
            }
            else if (criterion == extensionFilter)
            {
                RebuildFilter();
            }
            else if (criterion == createTimeFilter)
            {
                if (criterion.SelectedRule == null || !criterion.SelectedRule.Key.Contains("range"))
                {
                    // DateTime.TryParse uses the current culture, so the accepted date text
                    // depends on the user's settings.
                    createTimeFilter.IsActive = string.IsNullOrWhiteSpace(createTimeFilter.FilterValue) || DateTime.TryParse(createTimeFilter.FilterValue, out date);
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(createTimeFilter.FilterValue))
                    {
                        string[] bounds = createTimeFilter.FilterValue.Split(',');
                        if (bounds.Length != 2) createTimeFilter.IsActive = false;
                        else
                        {
                            bool invalid = false;
                            foreach (string bound in bounds)
                            {
                                invalid = !DateTime.TryParse(bound, out date);
                                if (invalid) break;
                            }
                            createTimeFilter.IsActive = !invalid;
                        }
                    }
                    else createTimeFilter.IsActive = true;
                }
                createTimeFilter.Display = createTimeFilter.IsActive ? null : StringResources.QueryValueErrorMsgWord;
                if (criterion.IsActive || criterion.IsEmpty)
                {
                    RebuildFilter();
                }
            }
            else if (criterion == lastWriteFilter)
            {
                if (criterion.SelectedRule == null || !criterion.SelectedRule.Key.Contains("range"))
                {
                    lastWriteFilter.IsActive = string.IsNullOrWhiteSpace(lastWriteFilter.FilterValue) || DateTime.TryParse(lastWriteFilter.FilterValue, out date);
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(lastWriteFilter.FilterValue))
                    {
                        string[] bounds = lastWriteFilter.FilterValue.Split(',');
                        if (bounds.Length != 2) lastWriteFilter.IsActive = false;
                        else
                        {
                            bool invalid = false;
                            foreach (string bound in bounds)
                            {
                                invalid = !DateTime.TryParse(bound, out date);
                                if (invalid) break;
                            }
                            lastWriteFilter.IsActive = !invalid;
                        }
                    }
                    else lastWriteFilter.IsActive = true;
                }
                lastWriteFilter.Display = lastWriteFilter.IsActive ? null : StringResources.QueryValueErrorMsgWord;
                if (criterion.IsActive || criterion.IsEmpty)
                {
                    RebuildFilter();
                }
            }
        }
        /// <summary>
        /// The events are static, so the subscribed delegates keep this instance reachable until
        /// UnsubscribeContextEvents runs.
        /// </summary>
        public void SubscribeContextEvents()
        {
            FileSystemVShellDataContext.SharesChanged += sharesHandler;
            FileSystemVShellDataContext.UsersChanged += usersHandler;
            FileSystemVShellDataContext.RolesChanged += rolesHandler;
        }
        public void UnsubscribeContextEvents()
        {
            FileSystemVShellDataContext.SharesChanged -= sharesHandler;
            FileSystemVShellDataContext.UsersChanged -= usersHandler;
            FileSystemVShellDataContext.RolesChanged -= rolesHandler;
        }
        /// <summary>
        /// Primary record source. QuerySource copies it into the query when it is non-null, and
        /// GetDocuments, GetAllPages and GetPageRange return empty arrays when both it and
        /// SecondarySource are null.
        /// </summary>
        public IEnumerable<FileIdOnlyRecord> Source7
        {
            get
            {
                return source;
            }
            set
            {
                source = value;
            }
        }
        private IEnumerable<FileEntry5> secondarySource = null;
        /// <summary>
        /// Only checked for null in this class, as the second condition of the empty-source tests.
        /// </summary>
        public IEnumerable<FileEntry5> SecondarySource
        {
            get
            {
                return secondarySource;
            }
            set
            {
                secondarySource = value;
            }
        }
        /// <summary>
        /// Commits pending edits, then queues an item for insert only when its IsHidden flag is
        /// false. Afterwards IsHidden is set to true and the item switches to compact state, so a
        /// second submit skips it. Elsewhere here, IsHidden true marks an item the source already
        /// has: only such items are deleted on submit or kept on discard.
        /// </summary>
        private void QueueInsert(FileItem5 item)
        {
            item.CommitEdit();
            if (item.IsHidden == false)
            {
                QuerySource.InsertOnSubmit(item.Data as FileIdOnlyRecord);
                item.IsHidden = true;
                item.ChangeState = ContentMode.Compact;
            }
        }
        /// <summary>
        /// Does nothing when the view is initialized and the source is neither a queryable nor a
        /// List. Inserts come first, from each page's alternates and then from pendingItems;
        /// deletes follow. Page 0's AlternateItems can be the pendingItems collection itself, so an
        /// item may be visited twice; QueueInsert's IsHidden check keeps it from being inserted
        /// twice.
        /// </summary>
        public void SubmitChanges(bool markModified)
        {
            if (FileSystemSyncView.IsInitialized && QuerySource.IsEditable == false) return;
            FileItem5 item;
            foreach (SelectableItem page in pages)
            {
                if (page.AlternateItems == null || page.AlternateItems.Count == 0) continue;
                foreach (FileItem5 alternate in page.AlternateItems)
                {
                    QueueInsert(alternate);
                }
            }
            if (pendingItems != null)
            {
                foreach (FileItem5 alternate in pendingItems)
                {
                    QueueInsert(alternate);
                }
            }
            pendingItems = null;
            if (deletedItems != null)
            {
                foreach (FileItem5 deleted in deletedItems)
                {
                    item = deleted;
                    // Only items already known to the source are deleted; others in the list are
                    // simply dropped with it.
                    if (item.IsHidden) QuerySource.DeleteOnSubmit(item.Data as FileIdOnlyRecord);
                }
                deletedItems = null;
            }
            FileSystemSyncView.ChangesSaved = true;
            FileItem5.IsModified = false;
        }
        public void ClearPending()
        {
            if (pendingItems != null)
                pendingItems.Clear();
        }
        /// <summary>
        /// Drops pending items, then removes from every page each item that is hidden and not
        /// pinned, flagging it pinned first. The matches are copied with ToArray, because removing
        /// from an ObservableCollection while enumerating it throws.
        /// </summary>
        public void RemoveMarkedItems()
        {
            if (pendingItems != null) pendingItems.Clear();
            foreach (SelectableItem page in pages)
            {
                FileItem5[] marked =
                    page.Items.Where(d => d.IsPinned == false && d.IsHidden).ToArray();
                foreach (FileItem5 item in marked)
                {
                    item.IsPinned = true;
                    page.Items.Remove(item);
                }
            }
        }
        /// <summary>
        /// Has the same editability guard as SubmitChanges. It clears the deleted flag on every
        /// marked item and drops unsaved items, those with IsHidden false, from pendingItems and
        /// from each page's alternates. Items already queued for insert stay, and so does each
        /// page's main item list.
        /// </summary>
        public void DiscardChanges(bool markModified)
        {
            if (FileSystemSyncView.IsInitialized && QuerySource.IsEditable == false) return;
            if (deletedItems != null)
            {
                foreach (FileItem5 item in deletedItems)
                {
                    item.IsDeleted = false;
                }
                deletedItems = null;
            }
            FileItem5[] unsaved;
            if (pendingItems != null)
            {
                unsaved = pendingItems.Where(d => d.IsHidden == false).ToArray();
                foreach (FileItem5 item in unsaved)
                {
                    pendingItems.Remove(item);
                }
            }
            foreach (SelectableItem page in pages)
            {
                if (page.AlternateItems == null || page.AlternateItems.Count == 0) continue;
                unsaved = page.AlternateItems.Where(d => d.IsHidden == false).ToArray();
                foreach (FileItem5 item in unsaved)
                {
                    page.AlternateItems.Remove(item);
                }
            }
            FileItem5.IsModified = false;
        }
        /// <summary>
        /// True if pendingItems or any page's AlternateItems is non-empty; pending deletes are
        /// reported separately by HasPendingDeletes.
        /// </summary>
        public bool HasChanges
        {
            get
            {
                if (pendingItems != null && pendingItems.Count > 0) return true;
                foreach (SelectableItem page in pages)
                {
                    if (page.AlternateItems == null || page.AlternateItems.Count == 0) continue;
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Collects every page's alternates, skipping any that are also pending, then appends
        /// pendingItems. An item in both therefore appears once, among the pending items at the
        /// end, even when page 0's alternates are the pending collection itself.
        /// </summary>
        public FileItem5[] GetAllItems()
        {
            List<FileItem5> items = new List<FileItem5>();
            FileItem5 item;
            foreach (SelectableItem page in pages)
            {
                if (page.AlternateItems == null) continue;
                foreach (FileItem5 alternate in page.AlternateItems)
                {
                    item = alternate;
                    if (pendingItems == null || !pendingItems.Contains(item)) items.Add(item);
                }
            }
            if (pendingItems != null)
            {
                foreach (FileItem5 pending in pendingItems)
                {
                    item = pending;
                    items.Add(item);
                }
            }
            return items.ToArray();
        }
        /// <summary>
        /// Without an ActivePage, unpinned items join pendingItems unless one with the same FileId
        /// is there, and pinned items only go to the shared cache. With an ActivePage, unpinned
        /// items are added to it the same way. A pinned item is added both to the cache and to the
        /// page the first time its FileId is seen; after that only the cached item's Data is
        /// replaced, so an item with an already cached FileId does not reach the page.
        /// </summary>
        public void AddItems(FileItem5[] newItems)
        {
            FileItem5 cached;
            if (ActivePage == null)
            {
                foreach (FileItem5 newItem in newItems)
                {
                    if (pendingItems == null) pendingItems = new ObservableCollection<FileItem5>();
                    if (!newItem.IsPinned)
                    {
                        if (pendingItems.Where(d => d.FileId == newItem.FileId).Count() == 0)
                        {
                            newItem.Provider = QuerySource;
                            pendingItems.Add(newItem);
                        }
                    }
                    else
                    {
                        if (!itemCache.TryGetValue(newItem.FileId.ToString(), out cached)) itemCache.Add(newItem.FileId.ToString(), newItem);
                        else cached.Data = newItem.Data;
                    }
                }
            }
            else
            {
                foreach (FileItem5 newItem in newItems)
                {
                    if (ActivePage.Items == null) ActivePage.Items = new ObservableCollection<FileItem5>();
                    if (!newItem.IsPinned)
                    {
                        if (ActivePage.Items.Where(d => d.FileId == newItem.FileId).Count() == 0)
                        {
                            newItem.Provider = QuerySource;
                            ActivePage.Items.Add(newItem);
                        }
                    }
                    else
                    {
                        if (!itemCache.TryGetValue(newItem.FileId.ToString(), out cached))
                        {
                            itemCache.Add(newItem.FileId.ToString(), newItem);
                            ActivePage.Items.Add(newItem);
                        }
                        else cached.Data = newItem.Data;
                    }
                }
            }
        }
        /// <summary>
        /// Stores each item in the shared cache, replacing any entry with the same FileId, and
        /// points it at the current query. Records in Added, Modified or Deleted state are then
        /// sent to every live PageHost that is attached: additions and changes go to its attached
        /// ActivePage, deletions to RemoveItem. Other states only update the cache.
        /// </summary>
        public void UpdateItems(FileItem5[] changedItems)
        {
            foreach (FileItem5 item in changedItems)
            {
                FileMetadata record = item.Data;
                if (itemCache.ContainsKey(record.FileId.ToString())) itemCache[record.FileId.ToString()] = item;
                else itemCache.Add(record.FileId.ToString(), item);
                item.Provider = QuerySource;
                bool added = item.Data.RecordState == ChangeKind.Added;
                bool modified = item.Data.RecordState == ChangeKind.Modified;
                bool deleted = item.Data.RecordState == ChangeKind.Deleted;
                if (added || modified || deleted)
                    foreach (WeakReference reference in Observers)
                    {
                        if (!reference.IsAlive || reference.Target == null) continue;
                        PageHost host = reference.Target as PageHost;
                        if (host != null && host.IsAttached)
                        {
                            if (added || modified)
                            {
                                if (host.ActivePage != null && host.ActivePage.IsAttached) host.ActivePage.UpdateItem(item, added, modified);
                            }
                            else host.RemoveItem(item);
                        }
                    }
            }
        }
        public bool HasPendingDeletes
        {
            get
            {
                return deletedItems != null && deletedItems.Count > 0;
            }
        }
        /// <summary>
        /// Every item is listed, but only one with IsHidden true is flagged deleted; at submit only
        /// those are deleted from the source.
        /// </summary>
        public void MarkForDelete(FileItem5 Item)
        {
            if (Item.IsHidden) Item.IsDeleted = true;
            if (deletedItems == null) deletedItems = new ObservableCollection<FileItem5>();
            deletedItems.Add(Item);
        }
        /// <summary>
        /// Marshals to the dispatcher thread and returns there, since the items it builds are
        /// handed to page hosts. An Added record gets a new item; any other record must already be
        /// in the shared cache. Every item is flagged changed, the static modified flag is raised,
        /// and UpdateItems distributes the batch.
        /// </summary>
        public void LoadRecords(RecordBase[] records)
        {
            if (!Dispatcher.CheckAccess()) { Dispatcher.Invoke(new Action<RecordBase[]>(LoadRecords), new object[] { records }); return; }
            List<FileItem5> changed = new List<FileItem5>();
            foreach (RecordBase entry in records)
            {
                FileIdOnlyRecord record = (FileIdOnlyRecord)entry;
                FileItem5 item;
                if (record.RecordState == ChangeKind.Added)
                    item = new FileItem5(record);
                else
                {
                    // Records with no cached item are skipped; the other changes in the batch are
                    // still passed on.
                    if (!itemCache.TryGetValue(record.FileId.ToString(), out item)) continue;
                }
                item.IsChanged = true;
                FileItem5.IsModified = true;
                changed.Add(item);
            }
            UpdateItems(changed.ToArray());
        }
        /// <summary>
        /// Forwards to the query's Title, which ApplyQuery fills with the filter's display text.
        /// </summary>
        public string Title
        {
            get { return QuerySource.Title; }
            set { QuerySource.Title = value; }
        }
        /// <summary>
        /// Assigning reloads every time, even with the same filter. Null reloads without a filter
        /// and clears Title.
        /// </summary>
        public FilterExpression Mode
        {
            get
            {
                return CurrentFilter;
            }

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
        /// Stores the filter and ANDs it into the static expression of
        /// TableQuery&lt;FileIdOnlyRecord&gt;. Static fields are per closed generic type, so only
        /// that query type sees it. The returned text becomes GlobalFilterText, or is joined onto
        /// existing text with the and-operator format. Null clears that static expression and the
        /// filter cache.
        /// </summary>
        public static FilterExpression GlobalFilter
        {
            get
            {
                return globalFilter;
            }
            set
            {
                globalFilter = value;
                string text = null;
                text = TableQuery<FileIdOnlyRecord>.CombineGlobalFilter(value);
                if (string.IsNullOrEmpty(GlobalFilterText)) GlobalFilterText = text;
                else
                {
                    AndOperator andOperator = new AndOperator();
                    GlobalFilterText = string.Format(andOperator.Format, GlobalFilterText, text);
                }
            }
        }
        public static string GlobalFilterText
        {
            get;
            set;
        }
        /// <summary>
        /// Assigning GlobalFilter here has side effects: each call ANDs the filter into the global
        /// expression again and extends GlobalFilterText, which is then returned.
        /// </summary>
        public string GetKeyFor(FilterExpression filter)
        {
            GlobalFilter = filter;
            return GlobalFilterText;
        }
        /// <summary>
        /// Always returns null; FindItem10 does the lookup by file id.
        /// </summary>
        public FileNode FindItem(string name)
        {
            return null;
        }

        /// <summary>
        /// 从模型获得完整的查询条件，并更新相关的模型查询条件
        /// </summary>
        public void Reload()
        {
            Reload(CurrentFilter);
        }
        /// <summary>
        /// 读取LINQ模型获得完整的查询条件，并更新相关的模型查询条件
        /// </summary>
        /// <param name="filter">表达式</param>
        public void Reload(FilterExpression filter)
        {
            // Reset comes before ApplyQuery so that ResetPages can move unsaved items into
            // pendingItems while the old pages still exist.
            ResetPages();
            QuerySource.ApplyQuery(filter);
            itemCount = QuerySource.CountRecords();
            int count = itemCount;
            // An unfiltered query with no rows gets one empty page 0, and its count is treated as
            // 1, so PageCount is 1 rather than 0. LoadPages then finds pages.Count equal to
            // PageCount and fetches nothing. A filtered query with no rows gets 0 pages.
            if (filter == null && itemCount == 0)
            {
                SelectableItem emptyPage = new SelectableItem();
                emptyPage.PageCount = 0;
                pages.Add(emptyPage);
                emptyPage.Items = new ObservableCollection<FileItem5>();
                emptyPage.VisibleItems = new ObservableCollection<FileItem5>();
                count = 1;
            }
            singlePage = PageSize >= count;
            // Rounds the page count up, for example 25 rows at 10 per page give 2 + 1 = 3 pages
            // and 20 rows give 2. Setting the property also refreshes pageCountCache through its
            // change callback.
            SetValue(PageCountProperty, (count / PageSize) + (((count % PageSize) > 0) ? 1 : 0));
        }
        /// <summary>
        /// Reapplies the current filter to the query without clearing pages or recounting rows.
        /// </summary>
        public void ApplyQuery()
        {
            QuerySource.ApplyQuery(CurrentFilter);
        }
        /// <summary>
        /// Before the view is initialized, unpinned page items are carried into pendingItems so
        /// that unsaved rows survive a reload. The existing pending list is emptied first only when
        /// some page still has items. Items not carried over lose their Data. Then pages and the
        /// window are cleared, allLoaded is reset and ActivePage is dropped.
        /// </summary>
        public void ResetPages()
        {
            SelectableItem.Reset();
            if (FileSystemSyncView.IsInitialized == false)
            {
                if (pendingItems == null) pendingItems = new ObservableCollection<FileItem5>();
                else if (pages.Any(p => p.Items.Count > 0)) pendingItems.Clear();
                foreach (SelectableItem page in pages)
                {
                    FileItem5[] unpinned = page.Items.Where(d => d.IsPinned == false).ToArray();
                    foreach (FileItem5 item in unpinned)
                        if (pendingItems.Contains(item) == false) pendingItems.Add(item);
                    foreach (FileItem5 item in page.Items)
                        if (pendingItems.Contains(item) == false) item.Data = null;
                }
            }
            pages.Clear();
            allLoaded = false;
            if (visiblePages != null) visiblePages.Clear();
            activePage = null;
        }
        /// <summary>
        /// Indexes Pages directly, so PageIndex must be below Pages.Count.
        /// </summary>
        public IPageSource GetPage(int PageIndex)
        {
            return Pages[PageIndex];
        }
        private SelectableItem activePage = null;
        /// <summary>
        /// 数据行集合
        /// </summary>
        public SelectableItem ActivePage
        {
            get
            {
                return activePage;
            }
            // Moves every pending item not already on the page onto it, then sets pendingItems to
            // null so that later AddItems calls go straight to this page. The page's SelectedIndex
            // follows the current node. Setting null only clears the field.
            set
            {
                activePage = value;
                if (value != null)
                {
                    if (pendingItems != null)
                    {
                        foreach (FileItem5 item in pendingItems)
                        {
                            if (!value.Items.Contains(item)) value.Items.Add(item);
                        }
                        pendingItems = null;
                    }
                    value.SelectedIndex = CurrentIndex;
                }
            }
        }
        /// <summary>
        /// Returns the same page as ActivePage.
        /// </summary>
        public IPageSource LastPage
        {
            get
            {
                return activePage;
            }
        }
        /// <summary>
        /// Both forward to the query, which only changes the source when it is an EntitySet that
        /// already has loaded or assigned values.
        /// </summary>
        public void AttachToSource(FileItem5 item)
        {
            QuerySource.AttachEntity(item.Data as FileIdOnlyRecord);
        }
        public void RemoveFromSet(FileItem5 item)
        {
            QuerySource.DetachEntity(item.Data as FileIdOnlyRecord);
        }

        /// <summary>
        /// 获得查询条件下的数据集，未提交(new或changed)数据在前
        /// </summary>
        /// <returns></returns>
        public IDocumentEntity[] GetDocuments()
        {
            // With no source at all there is nothing to load, so an empty array is returned
            // instead of running the loaders.
            if (source == null && secondarySource == null) return new IDocumentEntity[] { };
            List<FileItem5> items = new List<FileItem5>();
            // Loads full pages until a loader reports the end or fails. On failure the result is
            // null, and the pages loaded so far are kept.
            bool ok = true;
            while (!allLoaded && ok) allLoaded = !LoadPages(out ok);
            if (ok)
            {
                foreach (SelectableItem page in pages) items.AddRange(page.Items);
                return items.ToArray();
            }
            else return null;
        }
        public IEnumerable<FileItem5> AllItems
        {
            get
            {
                // Setting the window to null makes the first shift start at page 0. The iterator
                // is lazy, so pages load only as the caller enumerates. For example, with
                // cursorOffset 3 and 7 pages, the window steps through [0,1,2], [3,4,5] and [6]
                // before CanUndo turns false. Views bound to VisiblePages see it move as this
                // runs.
                VisiblePages = null;
                do
                {
                    bool ok = true;
                    ShiftPages(CursorOffset, out ok);
                    if (!ok) yield break;
                    foreach (SelectableItem page in VisiblePages)
                    {
                        foreach (FileItem5 item in page.Items)
                        {
                            yield return item;
                        }
                    }
                }
                while (CanUndo);
            }
        }
        /// <summary>
        /// 获得查询条件下的全部页，未提交(new或changed)数据在前
        /// </summary>
        /// <returns></returns>
        public IPageSource[] GetAllPages()
        {
            // Uses LoadPageStubs, so the returned pages hold deferred records and empty item lists
            // until AddPage fills each one.
            if (source == null && secondarySource == null) return new IPageSource[] { };
            List<SelectableItem> result = new List<SelectableItem>();
            bool ok = true;
            while (!allLoaded && ok) allLoaded = !LoadPageStubs(out ok);
            if (ok)
            {
                foreach (SelectableItem page in pages) result.Add(page);
                return result.ToArray();
            }
            else return null;
        }
        /// <summary>
        /// 获得当前读取范围的页
        /// </summary>
        /// <returns></returns>
        public IPageSource[] GetPageRange()
        {
            // Each call moves the window forward by CursorOffset pages, so repeated calls return
            // successive ranges. The result is null when loading fails.
            if (source == null && secondarySource == null) return new IPageSource[] { };
            bool ok;
            ShiftPagesLocked(CursorOffset, out ok);
            if (ok)
            {
                List<SelectableItem> result = new List<SelectableItem>();
                foreach (SelectableItem page in VisiblePages) result.Add(page);
                return result.ToArray();
            }
            else return null;
        }
        /// <summary>
        /// A positive count starts just after the window's last page and loads until enough pages
        /// exist or all are loaded. It clamps count to what is available, appends those pages and
        /// trims older ones so only count remain. For example, with window [0,1,2], count 3 and
        /// only 5 pages, the window becomes [3,4] and 2 is returned. If no pages exist at all, an
        /// empty page 0 is added as a placeholder.
        /// </summary>
        public int ShiftPages(int count, out bool ok)
        {
            ok = true;
            if (count == 0) return 0;
            else if (count > 0)
            {
                int start = GetNextPageIndex();
                while (start + count > pages.Count && !allLoaded && ok) allLoaded = !LoadPages(out ok);
                if (!ok) return 0;
                if (start + count > pages.Count) count = pages.Count - start;
                for (int index = start; index < start + count; index++) visiblePages.Add(pages[index]);
                while (count > 0 && visiblePages.Count > count) visiblePages.RemoveAt(0);
                if (pages.Count == 0)
                {
                    SelectableItem emptyPage = new SelectableItem();
                    emptyPage.PageCount = 0;
                    pages.Add(emptyPage);
                    emptyPage.Items = new ObservableCollection<FileItem5>();
                    emptyPage.VisibleItems = new ObservableCollection<FileItem5>();
                    visiblePages.Add(emptyPage);
                }
                return count;
            }
            else
            {
                // A negative count moves back by at most the window's first page index. Earlier
                // pages are inserted one at a time at the front, highest first, which keeps them
                // in order, and then the window is cut to cursorOffset. For example, window [3,4]
                // with -3 becomes [0,1,2,3,4], then [0,1,2], and -3 is returned. This branch needs
                // a non-empty window.
                int back = -count;
                int start = visiblePages[0].PageCount;
                if (back > start) back = start;
                for (int index = start - 1; index >= start - back; index--) visiblePages.Insert(0, pages[index]);
                while (visiblePages.Count > cursorOffset) visiblePages.RemoveAt(cursorOffset);
                return -back;
            }
        }
        /// <summary>
        /// Same window movement as ShiftPages, but it loads stub pages through LoadPageStubs and
        /// runs under a lock on this instance.
        /// </summary>
        public int ShiftPagesLocked(int count, out bool ok)
        {
            ok = true;
            if (count == 0) return 0;
            // Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
            if (!Dispatcher.CheckAccess())
            {
                bool done = true;
                // The out parameter cannot be captured by the lambda, so it is passed through the
                // local done and copied back after Invoke returns.
                int moved = (int)Dispatcher.Invoke(new Func<int>(() => ShiftPagesLocked(count, out done)));
                ok = done;
                return moved;
            }
            lock (this)
            {
                if (count > 0)
                {
                    int start = GetNextPageIndex();
                    while (start + count > pages.Count && !allLoaded && ok) allLoaded = !LoadPageStubs(out ok);
                    if (!ok) return 0;
                    if (start + count > pages.Count) count = pages.Count - start;
                    AppendVisiblePages(start, count);
                    return count;
                }
                int back = -count;
                int first = visiblePages[0].PageCount;
                if (back > first) back = first;
                for (int index = first - 1; index >= first - back; index--) visiblePages.Insert(0, pages[index]);
                while (visiblePages.Count > cursorOffset) visiblePages.RemoveAt(cursorOffset);
                return -back;
            }
        }

        /// <summary>
        /// Returns the index after the window's last page, or 0 for an empty window, and creates
        /// the window collection on first use. It relies on PageCount matching each page's position
        /// in Pages.
        /// </summary>
        private int GetNextPageIndex()
        {
            if (!Dispatcher.CheckAccess())
                return (int)Dispatcher.Invoke(new GetPageCountDelegate(GetNextPageIndex), null);
            int index = 0;
            if (visiblePages == null) visiblePages = new ObservableCollection<SelectableItem>();
            else if (visiblePages.Count > 0) index = visiblePages[visiblePages.Count - 1].PageCount + 1;
            return index;
        }
        /// <summary>
        /// Runs on the dispatcher thread; appends and trims exactly like the positive branch of
        /// ShiftPages, including the empty page 0 placeholder.
        /// </summary>
        private void AppendVisiblePages(int start, int count)
        {
            if (!Dispatcher.CheckAccess())
            { Dispatcher.Invoke(new ShiftPagesDelegate(AppendVisiblePages), new object[] { start, count }); return; }
            for (int index = start; index < start + count; index++) visiblePages.Add(pages[index]);
            while (count > 0 && visiblePages.Count > count) visiblePages.RemoveAt(0);
            if (pages.Count == 0)
            {
                SelectableItem emptyPage = new SelectableItem();
                emptyPage.PageCount = 0;
                pages.Add(emptyPage);
                emptyPage.Items = new ObservableCollection<FileItem5>();
                emptyPage.VisibleItems = new ObservableCollection<FileItem5>();
                visiblePages.Add(emptyPage);
            }
        }

        private delegate int GetPageCountDelegate();
        private delegate void ShiftPagesDelegate(int start, int count);
        /// <summary>
        /// Returns true when more pages may remain, and false when loading is finished or not
        /// possible; callers set allLoaded to the negation. On a query failure it returns true with
        /// ok false, so callers must check ok before trusting the result. Each round asks
        /// GetRecords for the records after the last record of the previous page and keeps the
        /// first PageSize of them.
        /// </summary>
        private bool LoadPages(out bool ok)
        {
            ok = true;
            bool canLoad = FileSystemSyncView.IsInitialized ? QuerySource != null : true;
            // Loading stops when the view is initialized without a query, or when the number of
            // pages already equals PageCount, for example the single empty page that Reload adds.
            if (!canLoad || pages.Count == PageCount) return false;
            FileMetadata last = null;
            if (pages != null && pages.Count > 0)
            {
                last = pages[pages.Count - 1].Metadata;
            }
            int loaded = 0;
            while (loaded < prefetchPages)
            {
                List<FileMetadata> records = new List<FileMetadata>();
                IEnumerable<FileIdOnlyRecord> query = QuerySource.GetRecords(last, out ok);
                if (!ok) return true;
                query = query.Take(PageSize);
                foreach (FileIdOnlyRecord record in query) records.Add(record);
                // An empty result means the previous page was the last one.
                if (records.Count == 0) return false;

                SelectableItem page = new SelectableItem();
                page.IsLoaded = true;
                page.PageCount = pages.Count;
                last = records[records.Count - 1];
                page.SelectedIndex = CurrentIndex;
                // The new page remembers the current sort direction for the current column index.
                page.SavedToggleStates[CurrentIndex] = IsAscending ? SelectableItem.ToggleState.Ascending : SelectableItem.ToggleState.Descending;
                page.ItemAdded = ItemAdded;
                page.State = this;
                page.LastItem = new FileItem5(last);
                page.FirstItem = new FileItem5(records[0]);
                page.Items = new ObservableCollection<FileItem5>();
                foreach (FileMetadata record in records)
                {
                    FileItem5 item;
                    // Pinned records go through the shared cache, so an existing item object keeps
                    // its identity and only its Data changes; unpinned records always get a new
                    // item.
                    if (((RecordBase)record).IsPinned)
                    {
                        if (itemCache.TryGetValue(record.FileId.ToString(), out item))
                            item.Data = record;
                        else
                        {
                            item = new FileItem5(record);
                            itemCache.Add(record.FileId.ToString(), item);
                        }
                    }
                    else item = new FileItem5(record);
                    item.page = page;
                    item.Provider = QuerySource;
                    // Items flagged deleted are left off the page even though their records were
                    // read.
                    if (item.IsDeleted == false)
                    {
                        page.Items.Add(item);
                    }
                }
                // Page 0 takes pendingItems as its AlternateItems and also shows each non-deleted
                // pending item in its main list, so unsaved rows appear at the start.
                if (page.PageCount == 0 && pendingItems != null)
                {
                    page.AlternateItems = pendingItems;
                    foreach (FileItem5 pending in pendingItems)
                        if (pending.IsDeleted == false && page.Items.Contains(pending) == false) page.Items.Add(pending);
                }
                pages.Add(page);
                // The page's Metadata holds its last record; the next call's first round starts
                // after it.
                page.Metadata = last;
                loaded++;
                // A short page means the source is exhausted; for example, 5 records at a page
                // size of 10 ends loading.
                if (records.Count < pageSize) return false;
            }
            // After a full batch of rounds, more remains only while fewer pages exist than the
            // cached page count. For example, with 45 rows, 10 per page and prefetch 3, the first
            // call loads pages 0–2 and returns true, and the second loads pages 3 and 4 and
            // returns false.
            if (loaded == prefetchPages && pages.Count < pageCountCache) return true;
            else return false;
        }
        /// <summary>
        /// Same batching, return values and stopping rules as LoadPages, but no items are built.
        /// Each page keeps the deferred record sequence in Records, which is enumerated here only
        /// to find its last record and count, and again later by AddPage. Page creation and
        /// registration are marshalled to the dispatcher thread.
        /// </summary>
        private bool LoadPageStubs(out bool ok)
        {
            ok = true;
            bool canLoad = FileSystemSyncView.IsInitialized ? QuerySource != null : true;
            if (!canLoad || pages.Count == PageCount) return false;
            FileMetadata last = null;
            if (pages != null && pages.Count > 0)
            {
                last = pages[pages.Count - 1].Metadata;
            }
            int loaded = 0;
            while (loaded < prefetchPages)
            {
                int count = 0;
                SelectableItem page = CreatePage();
                IEnumerable<FileIdOnlyRecord> records = QuerySource.GetRecords(last, out ok);
                if (!ok) return true;
                records = records.Take(PageSize);
                // FirstOrDefault evaluates the sequence once just to see whether anything is left
                // after the last record.
                if (records.FirstOrDefault() == null) return false;
                page.Records = records;
                foreach (FileIdOnlyRecord record in records)
                {
                    last = record;
                    count++;
                }
                RegisterPage(page);
                page.Metadata = last;
                loaded++;
                if (count < pageSize) return false;
            }
            if (loaded == prefetchPages && pages.Count < pageCountCache) return true;
            else return false;
        }
        /// <summary>
        /// Always constructs the page on the dispatcher thread, marshalling when called from
        /// another thread.
        /// </summary>
        private SelectableItem CreatePage()
        {
            if (!Dispatcher.CheckAccess())
                return (SelectableItem)Dispatcher.Invoke(new CreatePageDelegate(CreatePage), null);
            return new SelectableItem();
        }
        private void RegisterPage(SelectableItem page)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new LoadPageDelegate(RegisterPage), new object[] { page }); return;
            }
            // PageCount is taken from pages.Count before the page is added, so it equals the
            // page's index.
            page.PageCount = pages.Count;
            page.SelectedIndex = CurrentIndex;
            page.SavedToggleStates[CurrentIndex] = IsAscending ? SelectableItem.ToggleState.Ascending : SelectableItem.ToggleState.Descending;
            page.ItemAdded = ItemAdded;
            page.State = this;
            page.Items = new ObservableCollection<FileItem5>();
            pages.Add(page);
        }
        private delegate SelectableItem CreatePageDelegate();
        private delegate void LoadPageDelegate(SelectableItem page);
        /// <summary>
        /// Fills a stub page from its deferred Records. Pinned records are resolved through the
        /// shared cache, deleted items are skipped, and page 0 merges pendingItems as in LoadPages.
        /// The page is marked loaded before the Records null check, so a stub without records ends
        /// up loaded and empty. Unlike LoadPages, FirstItem and LastItem are the actual list items.
        /// </summary>
        public void AddPage(IPageSource page)
        {
            if (page.IsLoaded) return;
            SelectableItem selectable = page as SelectableItem;
            selectable.IsLoaded = true;
            List<FileMetadata> records = new List<FileMetadata>();
            if (selectable.Records == null) return;
            foreach (FileIdOnlyRecord record in selectable.Records) records.Add(record);
            FileItem5 item;
            foreach (FileMetadata record in records)
            {
                if (((RecordBase)record).IsPinned)
                {
                    if (itemCache.TryGetValue(record.FileId.ToString(), out item)) item.Data = record;
                    else
                    {
                        item = new FileItem5(record);
                        itemCache.Add(record.FileId.ToString(), item);
                    }
                }
                else item = new FileItem5(record);
                item.page = selectable;
                item.Provider = QuerySource;
                if (item.IsDeleted == false)
                {
                    selectable.Items.Add(item);
                }
            }
            if (selectable.Items.Count > 0)
            {
                selectable.FirstItem = selectable.Items[0];
                selectable.LastItem = selectable.Items[selectable.Items.Count - 1];
            }
            if (selectable.PageCount == 0 && pendingItems != null)
            {
                selectable.AlternateItems = pendingItems;
                foreach (FileItem5 pending in pendingItems)
                {
                    item = pending;
                    if (item.IsDeleted == false && selectable.Items.Contains(item) == false) selectable.Items.Add(item);
                }
            }
        }
        /// <summary>
        /// The lookup only replaces Data when a record is found; the item is pointed at the query
        /// either way, provided the query exists.
        /// </summary>
        public void AttachItem(FileItem5 item, string fileId)
        {
            DataQueryBase provider = QuerySource;
            if (provider != null)
            {
                FileMetadata record = provider.FindEntry(fileId);
                if (record != null) item.Data = record;
                item.Provider = provider;
            }
        }
        /// <summary>
        /// Returns the cached item for the FileId with fresh Data, or caches a new one. It returns
        /// null when there is no query or no matching record.
        /// </summary>
        public FileItem5 FindItem10(string fileId)
        {
            DataQueryBase provider = QuerySource;
            if (provider == null) return null;
            FileMetadata record = provider.FindEntry(fileId);
            if (record != null)
            {
                FileItem5 item;
                if (itemCache.TryGetValue(record.FileId.ToString(), out item))
                    item.Data = record;
                else
                    itemCache.Add(record.FileId.ToString(), item = new FileItem5(record));
                item.Provider = provider;
                return item;
            }
            return null;
        }
        /// <summary>
        /// Empties the shared static cache for every instance, so later loads create new item
        /// objects for pinned records.
        /// </summary>
        public void SetAutoSave(bool enabled)
        {
            itemCache.Clear();
        }
        /// <summary>
        /// Events with any other context string are ignored before the thread check, so only
        /// matching events are marshalled. Each record is wrapped in a new item flagged changed,
        /// the static modified flag is raised, and the batch goes to FileRecordWriter.UpdateItems.
        /// </summary>
        private void OnSharesChanged(RecordBase sender, List<FileRecord24> records, string context)
        {
            if (context != "__1857816256") return;
            if (!Dispatcher.CheckAccess()) { Dispatcher.Invoke(new ListLoadedHandler<FileRecord24>(OnSharesChanged), new object[] { sender, records, context }); return; }
            List<ListItem2> changed = new List<ListItem2>();
            foreach (FileRecord24 record in records)
            {
                ListItem2 item;
                item
                    = new ListItem2(record);
                item.IsChanged = true;
                ListItem2.IsModified = true;
                changed.Add(item);
            }
            if (changed.Count > 0) FileSystemSyncView.FileRecordWriter.UpdateItems(changed.ToArray());
        }
        /// <summary>
        /// Returns after the context check in every case; records is passed by reference to match
        /// the handler's delegate type.
        /// </summary>
        private void OnUsersChanged(RecordBase sender, ref List<FileRecord24> records, string context)
        {
            if (context != "__1857816256") return;
        }
        /// <summary>
        /// Two passes over the records. Unpinned ones become new child items added through
        /// AddItems; pinned ones are wrapped and sent through UpdateItems. changed is cleared
        /// between the passes so that the second batch holds only pinned records, and additions are
        /// sent before updates.
        /// </summary>
        private void OnRolesChanged(RecordBase sender, List<FolderItem> records, string context)
        {
            if (context != "__1857816256") return;
            if (!Dispatcher.CheckAccess()) { Dispatcher.Invoke(new ListLoadedHandler<FolderItem>(OnRolesChanged), new object[] { sender, records, context }); return; }
            List<ListItem2> changed = new List<ListItem2>();
            foreach (FolderItem record in records.Where(d => d.IsPinned == false))
            {
                ListItem2 item = ListItem2.CreateChild(true);
                item.Data = record;
                changed.Add(item);
            }
            if (changed.Count > 0)
            {
                FileSystemSyncView.FileRecordWriter.AddItems(changed.ToArray());
                changed.Clear();
            }
            foreach (FolderItem record in records.Where(d => d.IsPinned))
            {
                ListItem2 item = new ListItem2((FileRecordSource)record);
                item.IsChanged = true;
                ListItem2.IsModified = true;
                changed.Add(item);
            }
            if (changed.Count > 0) FileSystemSyncView.FileRecordWriter.UpdateItems(changed.ToArray());
        }

        /// <summary>
        /// Builds the sort column appenders for a column list. The id order comes first only when
        /// requested; the other columns are added only after the view is initialized. The excluded
        /// type is skipped so a column does not list itself, and ArchiveSort always closes the
        /// list. The type names resolve to the nested wrapper classes below, which is what makes
        /// the self-exclusion match.
        /// </summary>
        private static List<AppendResult> CreateSortColumns<ItemType>(bool withIdOrder, Type excluded)
        {
            List<AppendResult> columns = new List<AppendResult>();
            if (withIdOrder) columns.Add(new FileIdOrder<ItemType>(false, false, false, false));
            if (FileSystemSyncView.IsInitialized)
            {
                if (excluded != typeof(DateSort<ItemType>)) columns.Add(new DateSort<ItemType>(false, false, false, true));
                if (excluded != typeof(HiddenFilter<ItemType>)) columns.Add(new HiddenFilter<ItemType>(false, false, false, true));
                if (excluded != typeof(FolderFilter<ItemType>)) columns.Add(new FolderFilter<ItemType>(true, false, false, true));
                if (excluded != typeof(ExtensionSort<ItemType>)) columns.Add(new ExtensionSort<ItemType>(true, true, true, false));
                if (excluded != typeof(ArchiveFilter2<ItemType>)) columns.Add(new ArchiveFilter2<ItemType>(true, false, false, false));
                if (excluded != typeof(CreateTimeSort<ItemType>)) columns.Add(new CreateTimeSort<ItemType>(true, true, false, true));
                if (excluded != typeof(FileExistsFilter<ItemType>)) columns.Add(new FileExistsFilter<ItemType>(false, false, true, false));
                if (excluded != typeof(CreatedSort<ItemType>)) columns.Add(new CreatedSort<ItemType>(false, false, true, false));
                if (excluded != typeof(AccessedSort<ItemType>)) columns.Add(new AccessedSort<ItemType>(false, false, false, false));
                if (excluded != typeof(AttributeSort<ItemType>)) columns.Add(new AttributeSort<ItemType>(true, true, true, false));
                if (excluded != typeof(EncryptedSort<ItemType>)) columns.Add(new EncryptedSort<ItemType>(true, true, true, false));
                if (excluded != typeof(DateSortRule<ItemType>)) columns.Add(new DateSortRule<ItemType>(true, true, false, false));
                if (excluded != typeof(CompressedFilter<ItemType>)) columns.Add(new CompressedFilter<ItemType>(true, true, false, false));
                if (excluded != typeof(ChecksumSort<ItemType>)) columns.Add(new ChecksumSort<ItemType>(true, true, false, false));
                if (excluded != typeof(LastWriteRule<ItemType>)) columns.Add(new LastWriteRule<ItemType>(true, true, false, true));
                columns.Add(new ArchiveSort<ItemType>(false, false, false));
            }
            return columns;
        }
        /// <summary>
        /// When default sorting is allowed, it is enabled on every column and the first GroupMarker
        /// found among the source columns is appended; the break keeps later markers out. When
        /// default sorting is disabled, the list is returned unchanged.
        /// </summary>
        private static AppendResult[] CompleteSortColumns(List<AppendResult> columns, bool disableDefaultSort, IEnumerable<AppendResult> sourceColumns)
        {
            if (!disableDefaultSort)
            {
                foreach (AppendResult column in columns)
                    column.DisableDefaultSort = false;
                if (sourceColumns != null)
                {
                    foreach (AppendResult column in sourceColumns)
                    {
                        if (column is GroupMarker)
                        {
                            columns.Add(column);
                            break;
                        }
                    }
                }
            }
            return columns.ToArray();
        }

        /// <summary>
        /// Abstract query base that adds lookup by file id; Label and Caption both return the same
        /// fixed resource key.
        /// </summary>
        public abstract class DataQueryBase : IQueryCopy
        {
            public abstract FileMetadata FindEntry(string fileId);
            public override string Label
            {
                get { return "_778217977"; }
            }
            public override string Caption
            {
                get { return "_778217977"; }
            }
            protected DataQueryBase()
            {
            }
        }
        /// <summary>
        /// Query copy with no filter of its own. The by-name GetMemberPath returns an empty path.
        /// The node overloads defer to the linked node's sort context, adding one to depth at each
        /// hop, so depth counts how many links were followed.
        /// </summary>
        public class EmptyQuery : IQueryCopy
        {
            public override string Label
            {
                get { return "_778217977"; }
            }
            public override string Caption
            {
                get { return "_778217977"; }
            }
            public override FilterExpression CreateFilter()
            {
                return null;
            }
            private FileNode[] selectedNames = null;
            public EmptyQuery(FileNode[] names)
            {
                selectedNames = names;
            }
            public override IQueryCopy CloneWithSet()
            {
                // The clone keeps the same selected names and ParameterExpr.
                return new EmptyQuery(selectedNames) { ParameterExpr = ParameterExpr };
            }
            public override string GetMemberPath(RecordBase item, string Name, ref int depth, ref bool isKey, out bool isValue, out bool ok)
            {
                ok = true;
                isValue = true;
                depth = depth + 1;
                return "";
            }
            public override string GetMemberPath(RecordBase item, FileNode node, ref int depth, ref bool isKey, out bool isValue, out bool ok)
            {
                depth = depth + 1;
                return node.Linked.SortContext.GetMemberPath(item, node.Linked, ref depth, ref isKey, out isValue, out ok);
            }
            public override string GetMemberPath(RecordBase item, FileNode node, bool Prefix, ref int depth, ref bool isKey, out bool isValue, out bool ok)
            {
                depth = depth + 1;
                return node.Linked.SortContext.GetMemberPath(item, node.Linked, Prefix, ref depth, ref isKey, out isValue, out ok);
            }
        }
        /// <summary>
        /// Query over Source that holds the current filter both as an expression tree, for
        /// IQueryable sources, and as a compiled delegate, for in-memory sources. Its caches and
        /// global filter are static, so they are shared by all instances of the same ItemType.
        /// </summary>
        public abstract class TableQuery<ItemType> : DataQueryBase where ItemType : FileMetadata
        {
            public abstract IEnumerable<ItemType> GetRecords(FileMetadata lastRecord, out bool ok);
            public IEnumerable<ItemType> Source = null;
            protected ParameterExpression defaultParameter = null;
            protected FilterExpression requestedFilter = null;
            protected FilterExpression appliedFilter = null;
            protected Expression<Func<ItemType, bool>> filterExpression = null;
            protected Func<ItemType, bool> filterFunc = null;
            public string Title = "";
            /// <summary>
            /// Stands in as the filterCache key for the unfiltered case, because a Dictionary key
            /// cannot be null.
            /// </summary>
            private static FilterExpression defaultFilter = new FileIdQueryNode();
            /// <summary>
            /// filterCache maps each applied FilterExpression to [expression, title, compiled
            /// delegate]; keyFilterCache maps "FileId_(key text)" to [expression, compiled
            /// delegate, parameter].
            /// </summary>
            protected static Dictionary<FilterExpression, ArrayList> filterCache = new Dictionary<FilterExpression, ArrayList>();
            protected static Dictionary<string, ArrayList> keyFilterCache = new Dictionary<string, ArrayList>();
            protected static Expression<Func<ItemType, bool>> globalFilterExpression = null;
            protected static Func<ItemType, bool> globalFilterFunc = null;
            public TableQuery()
            {
            }
            /// <summary>
            /// True only for an IQueryable source, which includes LINQ to SQL tables, or a List;
            /// only then do InsertOnSubmit and DeleteOnSubmit touch the source.
            /// </summary>
            public bool IsEditable
            {
                get
                {
                    return Source is IQueryable<ItemType> || Source is List<ItemType>;
                }
            }
            public override FilterExpression CreateFilter()
            {
                return new FileIdOnlyQueryNode();
            }
            /// <summary>
            /// With no last record, which means the first page, both outputs stay null and no key
            /// filter applies. Otherwise the record's key values are formatted as text and parsed
            /// into a filter whose constant is the last record. The cache entry is reused only if
            /// it was built with the same ParameterExpression, because GetRecords ANDs its body
            /// with the main filter's body and both must share one parameter object. A failed parse
            /// leaves the outputs null with ok still true.
            /// </summary>
            protected virtual void BuildKeyFilter(FileMetadata lastRecord, string[] Keys, ParameterExpression parameter, out Expression<Func<ItemType, bool>> keyExpression, out Func<ItemType, bool> keyFunc, out bool ok)
            {
                ok = true;
                keyExpression = null;
                keyFunc = null;
                if (lastRecord != null)
                {
                    string keyText = GetKeyValues(lastRecord, Keys, out ok);
                    if (!ok) return;
                    // For example, FileId "42" with key text "x" gives the cache key "42_(x)".
                    string cacheKey = lastRecord.FileId + "_(" + keyText + ")";
                    ArrayList cached = null;
                    if (!keyFilterCache.TryGetValue(cacheKey, out cached) || (cached[2] as ParameterExpression) != parameter)
                    {
                        FilterExpression root = CreateFilter();
                        FilterExpression parsed = ParseKeyFilter(root, keyText);
                        if (parsed != null && root == parsed)
                        {
                            ConstantExpression constant = Expression.Constant(lastRecord);
                            string text;
                            Expression body = parsed.ToExpression(parameter, constant, false, out text);
                            keyExpression = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                            keyFunc = keyExpression.Compile();
                            if (cached == null)
                            {
                                cached = new ArrayList();
                                cached.Add(keyExpression);
                                cached.Add(keyFunc);
                                cached.Add(parameter);
                                keyFilterCache.Add(cacheKey, cached);
                            }
                            else
                            {
                                cached[0] = keyExpression;
                                cached[1] = keyFunc;
                                cached[2] = parameter;
                            }
                        }
                    }
                    else
                    {
                        keyExpression = cached[0] as Expression<Func<ItemType, bool>>;
                        keyFunc = cached[1] as Func<ItemType, bool>;
                    }
                }
            }
            /// <summary>
            /// Only "FileID" is mapped, to "lastRecord." + Path + "FileId", and it is marked as the
            /// key; any other name sets ok to false and returns an empty string.
            /// </summary>
            public override string GetMemberPath(RecordBase item, string Name, ref int depth, ref bool isKey, out bool isValue, out bool ok)
            {
                isValue = true;
                ok = true;
                ItemType entity = ResolveEntity(item, false);
                switch (Name)
                {
                    case "FileID":
                        isKey = true;
                        return "lastRecord." + Path + "FileId";
                }
                ok = false;
                return "";
            }
            public override string GetMemberPath(RecordBase item, FileNode column, ref int depth, ref bool isKey, out bool isValue, out bool ok)
            {
                return GetMemberPath(item, column, true, ref depth, ref isKey, out isValue, out ok);
            }
            /// <summary>
            /// Without the prefix the path is relative, Path + "FileId". Group-only column sources
            /// make ResolveEntity read only the last path segment.
            /// </summary>
            public override string GetMemberPath(RecordBase item, FileNode column, bool Prefix, ref int depth, ref bool isKey, out bool isValue, out bool ok)
            {
                isValue = true;
                ok = true;
                ItemType entity = ResolveEntity(item, column.ColumnSource != null && column.ColumnSource.IsGroupOnly);
                switch (column.Name)
                {
                    case "FileID":
                        isKey = true;
                        if (Prefix) return "lastRecord." + Path + "FileId";
                        return Path + "FileId";
                }
                ok = false;
                return "";
            }
            /// <summary>
            /// An empty Path means the item is the entity itself. Otherwise the dotted Path,
            /// without its trailing dot, is followed by reflection. For example, "Owner.File."
            /// reads item.Owner.File, while last=true reads only item.File. A value of another type
            /// yields null.
            /// </summary>
            protected ItemType ResolveEntity(RecordBase item, bool last)
            {
                if (Path.Trim() == "") return item as ItemType;
                string[] members = Path.TrimEnd('.').Split('.');
                object value = item;
                PropertyInfo property;
                if (last)
                {
                    property = value.GetType().GetProperty(members[members.Length - 1]);
                    value = property.GetValue(value, null);
                }
                else
                {
                    for (int index = 0; index < members.Length; index++)
                    {
                        property = value.GetType().GetProperty(members[index]);
                        value = property.GetValue(value, null);
                    }
                }
                return value as ItemType;
            }
            public void ApplyQuery(FilterExpression filter)
            {
                ApplyQuery(filter, false);
            }
            /// <summary>
            /// Unless refresh is set, a cached entry for the filter, or for defaultFilter when it
            /// is null, is reused. A new filter uses the global expression's parameter when one
            /// exists, so their bodies can be combined. With a global filter the result is
            /// (!IsHidden || global) &amp;&amp; filter, or just (!IsHidden || global) without one,
            /// so the global condition only restricts hidden records.
            /// </summary>
            public void ApplyQuery(FilterExpression filter, bool refresh)
            {
                requestedFilter = filter;
                ArrayList cached;
                FilterExpression key = filter != null ? filter : defaultFilter;
                if (refresh || !filterCache.TryGetValue(key, out cached))
                {
                    cached = new ArrayList();
                    Expression<Func<ItemType, bool>> lambda;
                    ParameterExpression parameter;
                    Expression body;
                    if (filter != null)
                    {
                        parameter = globalFilterExpression == null ? Expression.Parameter(typeof(ItemType), "d") : globalFilterExpression.Parameters[0];
                        // ToExpression writes the filter's display text straight into Title, which
                        // is cached with the expression.
                        body = filter.ToExpression(parameter, out Title);
                        lambda = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                    }
                    else lambda = null;
                    if (globalFilterExpression == null)
                    {
                        filterExpression = lambda;
                        filterFunc = filterExpression == null ? null : filterExpression.Compile();
                    }
                    else if (lambda != null)
                    {
                        parameter = globalFilterExpression.Parameters[0];
                        UnaryExpression notHidden = Expression.Not(Expression.PropertyOrField(parameter, "IsHidden"));
                        BinaryExpression global = Expression.OrElse(notHidden, globalFilterExpression.Body);
                        filterExpression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(global, lambda.Body), parameter);
                        filterFunc = filterExpression.Compile();
                    }
                    else
                    {
                        parameter = globalFilterExpression.Parameters[0];
                        UnaryExpression notHidden = Expression.Not(Expression.PropertyOrField(parameter, "IsHidden"));
                        BinaryExpression global = Expression.OrElse(notHidden, globalFilterExpression.Body);
                        filterExpression = Expression.Lambda<Func<ItemType, bool>>(global, parameter);
                        filterFunc = filterExpression.Compile();
                    }
                    cached.Add(filterExpression);
                    cached.Add(Title);
                    cached.Add(filterFunc);
                    // Without refresh this point is only reached on a cache miss, so Add cannot
                    // collide; with refresh an existing entry is replaced.
                    if (!refresh || !filterCache.ContainsKey(key)) filterCache.Add(key, cached); else filterCache[key] = cached;
                }
                else
                {
                    filterExpression = cached[0] as Expression<Func<ItemType, bool>>;
                    Title = cached[1] as string;
                    filterFunc = cached[2] as Func<ItemType, bool>;
                }
                appliedFilter = filter;
            }
            /// <summary>
            /// Cached filter lambdas embed the old global condition, so the filter cache is emptied
            /// on every change. Null also clears the global expression and delegate. Otherwise the
            /// new body is ANDed onto the existing global expression using its parameter,
            /// recompiled, and the filter's text is returned.
            /// </summary>
            public static string CombineGlobalFilter(FilterExpression filter)
            {
                if (filter == null)
                {
                    if (filterCache != null) filterCache.Clear();
                    globalFilterExpression = null;
                    globalFilterFunc = null;
                    return "";
                }
                if (filterCache != null) filterCache.Clear();
                string text;
                ParameterExpression parameter;
                Expression body;
                if (globalFilterExpression == null)
                {
                    parameter = Expression.Parameter(typeof(ItemType), "d");
                    body = filter.ToExpression(parameter, true, out text);
                    globalFilterExpression = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                    globalFilterFunc = globalFilterExpression.Compile();
                }
                else
                {
                    parameter = globalFilterExpression.Parameters[0];
                    body = filter.ToExpression(parameter, true, out text);
                    globalFilterExpression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(globalFilterExpression.Body, body), parameter);
                    globalFilterFunc = globalFilterExpression.Compile();
                }
                return text;
            }
            public void RemoveCachedFilter(FilterExpression key)
            {
                filterCache.Remove(key);
            }
            /// <summary>
            /// IQueryable sources count with the expression tree, so the provider can translate it;
            /// other sources use the compiled delegate. Any exception is shown in a message box and
            /// counted as 0 rows.
            /// </summary>
            public int CountRecords()
            {
                int count;
                try
                {
                    if (filterExpression == null)
                    {
                        if (Source is IQueryable<ItemType>) count = Source.AsQueryable().Select(d => d).Count();
                        else count = Source.Select(d => d).Count();
                    }
                    else
                    {
                        if (Source is IQueryable<ItemType>) count = Source.AsQueryable().Select(d => d).Where(filterExpression).Count();
                        else count = Source.Select(d => d).Where(filterFunc).Count();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    count = 0;
                }
                return count;
            }
            /// <summary>
            /// For a LINQ to SQL Table the insert is queued until the data context submits; a List
            /// changes immediately. Other editable queryables are left unchanged.
            /// </summary>
            public void InsertOnSubmit(ItemType item)
            {
                if (IsEditable)
                {
                    if (Source is Table<ItemType>) (Source as Table<ItemType>).InsertOnSubmit(item);
                    else if (Source is List<ItemType>) (Source as List<ItemType>).Add(item);
                }
            }
            public void DeleteOnSubmit(ItemType item)
            {
                if (IsEditable)
                {
                    if (Source is Table<ItemType>) (Source as Table<ItemType>).DeleteOnSubmit(item);
                    else if (Source is List<ItemType>) (Source as List<ItemType>).Remove(item);
                }
            }
            /// <summary>
            /// Only an EntitySet that already has loaded or assigned values is changed; any other
            /// source is left alone.
            /// </summary>
            public void AttachEntity(ItemType item)
            {
                if (Source is EntitySet<ItemType>)
                {
                    EntitySet<ItemType> set = Source as EntitySet<ItemType>;
                    if (set.HasLoadedOrAssignedValues) set.Add(item);
                }
            }
            public void DetachEntity(ItemType item)
            {
                if (Source is EntitySet<ItemType>)
                {
                    EntitySet<ItemType> set = Source as EntitySet<ItemType>;
                    if (set.HasLoadedOrAssignedValues) set.Remove(item);
                }
            }
            /// <summary>
            /// Looks up one non-deleted record by FileId; SingleOrDefault returns null for no match
            /// and throws for more than one. Without a global filter, or with a non-queryable
            /// source, it searches only before the view is initialized and returns null afterwards.
            /// A queryable source with a global filter also applies that filter.
            /// </summary>
            public override FileMetadata FindEntry(string fileId)
            {
                ItemType entity;
                if (globalFilterExpression == null)
                {
                    if (FileSystemSyncView.IsInitialized) return null;
                    entity = Source.Where(d => d.FileId == fileId && !d.IsDeleted).SingleOrDefault();
                }
                else if (Source is IQueryable<ItemType>)
                {
                    entity = Source.AsQueryable().Where(d => d.FileId == fileId && !d.IsDeleted).Where(globalFilterExpression).SingleOrDefault();
                }
                else
                {
                    if (FileSystemSyncView.IsInitialized) return null;
                    entity = Source.Where(d => d.FileId == fileId && !d.IsDeleted).SingleOrDefault();
                }
                return entity;
            }
        }
        /// <summary>
        /// Query that pages by FileId. The records are ordered by FileId in QueryContext's
        /// direction, then by the linked sort chain, then by any selected columns not already among
        /// the context's children. Finally they are restricted to rows after the last record,
        /// combined with the active filter.
        /// </summary>
        public class OrderedQuery<ItemType> : TableQuery<ItemType> where ItemType : FileMetadata
        {
            protected string[] selectedNames = null;
            public OrderedQuery(string[] names)
            {
                selectedNames = names;
            }
            public override IQueryCopy CloneWithSet()
            {
                return new OrderedQuery<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
            }
            public override IEnumerable<ItemType> GetRecords(FileMetadata lastRecord, out bool ok)
            {
                IEnumerable<ItemType> records;
                ok = true;
                if (QueryContext.Ascending)
                {
                    if (Source is IQueryable<ItemType>) records = Source.AsQueryable().OrderBy(d => d.FileId);
                    else records = Source.OrderBy(d => d.FileId);
                }
                else
                {
                    if (Source is IQueryable<ItemType>) records = Source.AsQueryable().OrderByDescending(d => d.FileId);
                    else records = Source.OrderByDescending(d => d.FileId);
                }
                if (QueryContext.Linked != null)
                {
                    QueryContext.Linked.ItemAppender.ApplyChain<ItemType>(ref records, out ok);
                    if (!ok) return null;
                }
                if (selectedNames != null && selectedNames.Length > 0)
                {
                    // Selected columns are only appended as extra sort keys when they are not
                    // already a child of the context; group-only columns are skipped, and a failed
                    // append ends the call with null.
                    IEnumerable<FileNode> selected = QueryContext.Columns.Where(d => selectedNames.Contains(d.Name));
                    FileNode[] children = QueryContext.Children;
                    foreach (FileNode node in selected)
                    {
                        if (node.IsGroupOnly || node.ColumnSource != null && node.ColumnSource.IsGroupOnly) continue;
                        bool found = false;
                        foreach (FileNode child in children)
                        {
                            if (child.Name == node.Name)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            AppendResult next;
                            node.ItemAppender.Append<ItemType>(ref records, new bool?(QueryContext.Ascending), out next, out ok);
                            if (!ok) return null;
                        }
                    }
                }
                Expression<Func<ItemType, bool>> keyExpression = null;
                Func<ItemType, bool> keyFunc = null;
                Func<ItemType, bool> combined = null;
                ParameterExpression parameter;
                // Uses the filter's parameter when there is one, otherwise a parameter kept for
                // the instance, so that BuildKeyFilter's cache sees the same ParameterExpression
                // on every page.
                if (filterExpression != null) parameter = filterExpression.Parameters[0];
                else
                {
                    if (defaultParameter == null) defaultParameter = Expression.Parameter(typeof(ItemType), "d");
                    parameter = defaultParameter;
                }
                BuildKeyFilter(lastRecord, selectedNames, parameter, out keyExpression, out keyFunc, out ok);
                if (!ok) return null;
                // With both a key filter and a main filter, their bodies are ANDed for queryables
                // and their delegates chained for in-memory sources. With only a main filter, the
                // main filter is used alone.
                if (filterExpression != null)
                {
                    if (keyExpression != null)
                    {
                        keyExpression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(keyExpression.Body, filterExpression.Body), parameter);
                        combined = d => keyFunc(d) && filterFunc(d);
                    }
                    else
                    {
                        keyExpression = filterExpression;
                        keyFunc = filterFunc;
                    }
                }
                if (keyExpression != null)
                {
                    if (records is IQueryable<ItemType>) records = records.AsQueryable().Where(keyExpression);
                    else records = records.Where(combined != null ? combined : keyFunc);
                }
                return records;
            }
        }
        /// <summary>
        /// Sort appender on FileId. It has no Next, so ApplyChain continues only through the
        /// returned appender's Linked chain.
        /// </summary>
        public class FileIdOrder<ItemType> : AppendResult
        {
            public FileIdOrder()
            {
            }
            public FileIdOrder(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }
            public FileIdOrder(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }
            public override AppendResult CreateInstance()
            {
                return new FileIdOrder<ItemType>();
            }
            public override string Name
            {
                get { return "FileID"; }
            }
            public override string Property
            {
                get { return "FileId"; }
            }
            public override AppendResult Next
            {
                get { return null; }
                set { }
            }
            public override void ApplyChain<TElement>(ref IEnumerable<TElement> Enum, out bool ok)
            {
                AppendResult next;
                Append<TElement>(ref Enum, out next, out ok);
                if (next.Linked != null && ok) next.Linked.ApplyChain<TElement>(ref Enum, out ok);
            }
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult next, out bool ok)
            {
                Append<TElement>(ref Enum, default(bool?), out next, out ok);
            }
            /// <summary>
            /// The direction override wins over DefaultAscending. The key selector reads FileId
            /// from the cached member source when the sort context has one, otherwise from the
            /// parameter, which is itself cached or newly created.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascendingOverride, out AppendResult next, out bool ok)
            {
                ok = true;
                next = this;
                bool ascending = ascendingOverride.HasValue ? ascendingOverride.Value : DefaultAscending;
                Expression<Func<TElement, string>> keySelector;
                ParameterExpression parameter;
                if (SortContext.CachedParameter == null) parameter = Expression.Parameter(typeof(ItemType), "d"); else parameter = SortContext.CachedParameter;
                if (SortContext.CachedMemberSource == null)
                    keySelector = Expression.Lambda(Expression.PropertyOrField(parameter, "FileId"), parameter) as Expression<Func<TElement, string>>;
                else
                    keySelector = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "FileId"), parameter) as Expression<Func<TElement, string>>;
                Func<TElement, string> compiledKey = keySelector.Compile();
                Enum = OrderRecords(Enum, keySelector, compiledKey, ascending);
            }
            /// <summary>
            /// Stores the parameter in the sort context so that later appends without one reuse it,
            /// then orders by memberSource.FileId.
            /// </summary>
            public override void Append<TElement>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<TElement> Enum, bool? ascendingOverride, out AppendResult next, out bool ok)
            {
                ok = true;
                next = this;
                bool ascending = ascendingOverride.HasValue ? ascendingOverride.Value : DefaultAscending;
                SortContext.CachedParameter = parameter;
                Expression<Func<TElement, string>> keySelector = Expression.Lambda(Expression.PropertyOrField(memberSource, "FileId"), parameter) as Expression<Func<TElement, string>>;
                Func<TElement, string> compiledKey = keySelector.Compile();
                Enum = OrderRecords(Enum, keySelector, compiledKey, ascending);
            }
            /// <summary>
            /// Uses ThenBy only when the source is already ordered. For a queryable this means its
            /// expression's type is IOrderedQueryable, not just the interface, which some plain
            /// sources also implement; for an enumerable it means it is an IOrderedEnumerable.
            /// Otherwise it starts a new OrderBy. Queryables use the expression and enumerables use
            /// the compiled key.
            /// </summary>
            private static IEnumerable<TElement> OrderRecords<TElement>(IEnumerable<TElement> Enum, Expression<Func<TElement, string>> keySelector, Func<TElement, string> compiledKey, bool ascending)
            {
                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    if (ascending) return (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector);
                    return (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
                }
                if (Enum is IQueryable<TElement>)
                {
                    if (ascending) return (Enum as IQueryable<TElement>).OrderBy(keySelector);
                    return (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
                }
                if (Enum is IOrderedEnumerable<TElement>)
                {
                    if (ascending) return (Enum as IOrderedEnumerable<TElement>).ThenBy(compiledKey);
                    return (Enum as IOrderedEnumerable<TElement>).ThenByDescending(compiledKey);
                }
                if (ascending) return Enum.OrderBy(compiledKey);
                return Enum.OrderByDescending(compiledKey);
            }
            /// <summary>
            /// Passes false for the id order, so FileIdOrder is not listed among its own columns.
            /// </summary>
            protected override void BuildColumns()
            {
                Items = CompleteSortColumns(CreateSortColumns<ItemType>(false, null), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns);
            }
        }
        /// <summary>
        /// Wraps the base column type only to return its own type from CreateInstance and to build
        /// its column list. Nothing is excluded; it lists the id order plus every sort column.
        /// </summary>
        public class ContentUriColumn<ItemType> : FileColumns.ContentUriColumn<ItemType>
        {
            public ContentUriColumn() { }
            public ContentUriColumn(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
            public ContentUriColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
            public override AppendResult CreateInstance() { return new ContentUriColumn<ItemType>(); }
            protected override void BuildColumns()
            {
                Items = CompleteSortColumns(CreateSortColumns<ItemType>(true, null), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns);
            }
        }
        /// <summary>
        /// Excludes its own type, so its column list has the id order and every other sort column
        /// but no DateSort.
        /// </summary>
        public class DateSort<ItemType> : FileListView10.DateSort<ItemType>
        {
            public DateSort() { }
            public DateSort(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
            public DateSort(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
            public override AppendResult CreateInstance() { return new DateSort<ItemType>(); }
            protected override void BuildColumns()
            {
                Items = CompleteSortColumns(CreateSortColumns<ItemType>(true, typeof(DateSort<ItemType>)), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns);
            }
        }
        /// <summary>
        /// Excludes its own type, so HiddenFilter is missing from its own column list.
        /// </summary>
        public class HiddenFilter<ItemType> : FileListView10.HiddenFilter<ItemType>
        {
            public HiddenFilter() { }
            public HiddenFilter(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
            public HiddenFilter(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
            public override AppendResult CreateInstance() { return new HiddenFilter<ItemType>(); }
            protected override void BuildColumns()
            {
                Items = CompleteSortColumns(CreateSortColumns<ItemType>(true, typeof(HiddenFilter<ItemType>)), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns);
            }
        }
        /// <summary>
        /// Excludes its own type, so FolderFilter is missing from its own column list.
        /// </summary>
        public class FolderFilter<ItemType> : FileListView10.FolderFilter<ItemType>
        {
            public FolderFilter() { }
            public FolderFilter(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
            public FolderFilter(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
            public override AppendResult CreateInstance() { return new FolderFilter<ItemType>(); }
            protected override void BuildColumns()
            {
                Items = CompleteSortColumns(CreateSortColumns<ItemType>(true, typeof(FolderFilter<ItemType>)), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns);
            }
        }
        /// <summary>
        /// Excludes its own type, so ExtensionSort is missing from its own column list.
        /// </summary>
        public class ExtensionSort<ItemType> : FileListView10.ExtensionSort<ItemType>
        {
            public ExtensionSort() { }
            public ExtensionSort(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
            public ExtensionSort(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
            public override AppendResult CreateInstance() { return new ExtensionSort<ItemType>(); }
            protected override void BuildColumns()
            {
                Items = CompleteSortColumns(CreateSortColumns<ItemType>(true, typeof(ExtensionSort<ItemType>)), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns);
            }
        }
        /// <summary>
        /// Excludes nothing; its own type is not among the columns CreateSortColumns creates, so it
        /// never lists itself.
        /// </summary>
        public class SortChain<ItemType> : FileListView10.SortChain<ItemType>
        {
            public SortChain() { }
            public SortChain(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
            public SortChain(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
            public override AppendResult CreateInstance() { return new SortChain<ItemType>(); }
            protected override void BuildColumns()
            {
                Items = CompleteSortColumns(CreateSortColumns<ItemType>(true, null), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns);
            }
        }
        /// <summary>
        /// Excludes its own type from the column list; the similarly named ArchiveFilter below is a
        /// separate class that is not in that list.
        /// </summary>
        public class ArchiveFilter2<ItemType> : FileListView10.ArchiveFilter2<ItemType>
        {
            public ArchiveFilter2() { }
            public ArchiveFilter2(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
            public ArchiveFilter2(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
            public override AppendResult CreateInstance() { return new ArchiveFilter2<ItemType>(); }
            protected override void BuildColumns()
            {
                Items = CompleteSortColumns(CreateSortColumns<ItemType>(true, typeof(ArchiveFilter2<ItemType>)), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns);
            }
        }
        /// <summary>
        /// Excludes its own type, so CreateTimeSort is missing from its own column list.
        /// </summary>
        public class CreateTimeSort<ItemType> : FileListView10.CreateTimeSort<ItemType>
        {
            public CreateTimeSort() { }
            public CreateTimeSort(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
            public CreateTimeSort(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
            public override AppendResult CreateInstance() { return new CreateTimeSort<ItemType>(); }
            protected override void BuildColumns()
            {
                Items = CompleteSortColumns(CreateSortColumns<ItemType>(true, typeof(CreateTimeSort<ItemType>)), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns);
            }
        }
        /// <summary>
        /// Excludes nothing; the column list it builds never contains this type.
        /// </summary>
        public class IsDirectorySort<ItemType> : FileListView10.IsDirectorySort<ItemType>
        {
            public IsDirectorySort() { }
            public IsDirectorySort(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
            public IsDirectorySort(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
            public override AppendResult CreateInstance() { return new IsDirectorySort<ItemType>(); }
            protected override void BuildColumns()
            {
                Items = CompleteSortColumns(CreateSortColumns<ItemType>(true, null), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns);
            }
        }
        /// <summary>
        /// Excludes its own type, so FileExistsFilter is missing from its own column list.
        /// </summary>
        public class FileExistsFilter<ItemType> : FileListView10.FileExistsFilter<ItemType>
        {
            public FileExistsFilter() { }
            public FileExistsFilter(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
            public FileExistsFilter(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
            public override AppendResult CreateInstance() { return new FileExistsFilter<ItemType>(); }
            protected override void BuildColumns()
            {
                Items = CompleteSortColumns(CreateSortColumns<ItemType>(true, typeof(FileExistsFilter<ItemType>)), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns);
            }
        }
        /// <summary>
        /// Excludes its own type, so CreatedSort is missing from its own column list.
        /// </summary>
        public class CreatedSort<ItemType> : FileListView10.CreatedSort<ItemType>
        {
            public CreatedSort() { }
            public CreatedSort(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
            public CreatedSort(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
            public override AppendResult CreateInstance() { return new CreatedSort<ItemType>(); }
            protected override void BuildColumns()
            {
                Items = CompleteSortColumns(CreateSortColumns<ItemType>(true, typeof(CreatedSort<ItemType>)), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns);
            }
        }
        /// <summary>
        /// Excludes its own type, so AccessedSort is missing from its own column list.
        /// </summary>
        public class AccessedSort<ItemType> : FileListView10.AccessedSort<ItemType>
        {
            public AccessedSort() { }
            public AccessedSort(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
            public AccessedSort(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
            public override AppendResult CreateInstance() { return new AccessedSort<ItemType>(); }
            protected override void BuildColumns()
            {
                Items = CompleteSortColumns(CreateSortColumns<ItemType>(true, typeof(AccessedSort<ItemType>)), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns);
            }
        }
        /// <summary>
        /// Excludes nothing, since this type is not among the generated columns.
        /// </summary>
        public class ArchiveFilter<ItemType> : FileListView10.ArchiveFilter<ItemType>
        {
            public ArchiveFilter() { }
            public ArchiveFilter(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
            public ArchiveFilter(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
            public override AppendResult CreateInstance() { return new ArchiveFilter<ItemType>(); }
            protected override void BuildColumns()
            {
                Items = CompleteSortColumns(CreateSortColumns<ItemType>(true, null), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns);
            }
        }
        /// <summary>
        /// Excludes its own type, so AttributeSort is missing from its own column list.
        /// </summary>
        public class AttributeSort<ItemType> : FileListView10.AttributeSort<ItemType>
        {
            public AttributeSort() { }
            public AttributeSort(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
            public AttributeSort(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
            public override AppendResult CreateInstance() { return new AttributeSort<ItemType>(); }
            protected override void BuildColumns()
            {
                Items = CompleteSortColumns(CreateSortColumns<ItemType>(true, typeof(AttributeSort<ItemType>)), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns);
            }
        }
        /// <summary>
        /// Excludes nothing; it lists the id order and every sort column.
        /// </summary>
        public class DefaultColumnSet<ItemType> : FileListView10.DefaultColumnSet<ItemType>
        {
            public DefaultColumnSet() { }
            public DefaultColumnSet(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
            public DefaultColumnSet(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
            public override AppendResult CreateInstance() { return new DefaultColumnSet<ItemType>(); }
            protected override void BuildColumns()
            {
                Items = CompleteSortColumns(CreateSortColumns<ItemType>(true, null), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns);
            }
        }
        /// <summary>
        /// Excludes its own type, so EncryptedSort is missing from its own column list.
        /// </summary>
        public class EncryptedSort<ItemType> : FileListView10.EncryptedSort<ItemType>
        {
            public EncryptedSort() { }
            public EncryptedSort(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
            public EncryptedSort(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
            public override AppendResult CreateInstance() { return new EncryptedSort<ItemType>(); }
            protected override void BuildColumns()
            {
                Items = CompleteSortColumns(CreateSortColumns<ItemType>(true, typeof(EncryptedSort<ItemType>)), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns);
            }
        }
        /// <summary>
        /// Excludes nothing; it is a different type from HiddenFilter, which does appear in the
        /// list.
        /// </summary>
        public class HiddenSort<ItemType> : FileListView10.HiddenSort<ItemType>
        {
            public HiddenSort() { }
            public HiddenSort(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
            public HiddenSort(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
            public override AppendResult CreateInstance() { return new HiddenSort<ItemType>(); }
            protected override void BuildColumns()
            {
                Items = CompleteSortColumns(CreateSortColumns<ItemType>(true, null), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns);
            }
        }
        /// <summary>
        /// Excludes nothing, since this type is not among the generated columns.
        /// </summary>
        public class NormalSort<ItemType> : FileListView10.NormalSort<ItemType>
        {
            public NormalSort() { }
            public NormalSort(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
            public NormalSort(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
            public override AppendResult CreateInstance() { return new NormalSort<ItemType>(); }
            protected override void BuildColumns()
            {
                Items = CompleteSortColumns(CreateSortColumns<ItemType>(true, null), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns);
            }
        }
        /// <summary>
        /// Excludes nothing, since this type is not among the generated columns.
        /// </summary>
        public class NotContentIndexedFilter<ItemType> : FileListView10.NotContentIndexedFilter<ItemType>
        {
            public NotContentIndexedFilter() { }
            public NotContentIndexedFilter(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
            public NotContentIndexedFilter(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
            public override AppendResult CreateInstance() { return new NotContentIndexedFilter<ItemType>(); }
            protected override void BuildColumns()
            {
                Items = CompleteSortColumns(CreateSortColumns<ItemType>(true, null), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns);
            }
        }
        /// <summary>
        /// Excludes nothing, since this type is not among the generated columns.
        /// </summary>
        public class OfflineFilter<ItemType> : FileListView10.OfflineFilter<ItemType>
        {
            public OfflineFilter() { }
            public OfflineFilter(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
            public OfflineFilter(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
            public override AppendResult CreateInstance() { return new OfflineFilter<ItemType>(); }
            protected override void BuildColumns()
            {
                Items = CompleteSortColumns(CreateSortColumns<ItemType>(true, null), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns);
            }
        }
        /// <summary>
        /// Excludes nothing, since this type is not among the generated columns.
        /// </summary>
        public class ReparsePointFilter<ItemType> : FileListView10.ReparsePointFilter<ItemType>
        {
            public ReparsePointFilter() { }
            public ReparsePointFilter(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
            public ReparsePointFilter(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
            public override AppendResult CreateInstance() { return new ReparsePointFilter<ItemType>(); }
            protected override void BuildColumns()
            {
                Items = CompleteSortColumns(CreateSortColumns<ItemType>(true, null), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns);
            }
        }
        /// <summary>
        /// Excludes nothing; it lists the id order and every sort column.
        /// </summary>
        public class ColumnSortChain<ItemType> : FileListView10.ColumnSortChain<ItemType>
        {
            public ColumnSortChain() { }
            public ColumnSortChain(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
            public ColumnSortChain(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
            public override AppendResult CreateInstance() { return new ColumnSortChain<ItemType>(); }
            protected override void BuildColumns()
            {
                Items = CompleteSortColumns(CreateSortColumns<ItemType>(true, null), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns);
            }
        }
        /// <summary>
        /// Excludes nothing, since this type is not among the generated columns.
        /// </summary>
        public class SystemFlagColumn<ItemType> : FileListView10.SystemFlagColumn<ItemType>
        {
            public SystemFlagColumn() { }
            public SystemFlagColumn(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
            public SystemFlagColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
            public override AppendResult CreateInstance() { return new SystemFlagColumn<ItemType>(); }
            protected override void BuildColumns()
            {
                Items = CompleteSortColumns(CreateSortColumns<ItemType>(true, null), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns);
            }
        }
        /// <summary>
        /// Excludes nothing, since this type is not among the generated columns.
        /// </summary>
        public class TemporaryFlagColumn<ItemType> : FileListView10.TemporaryFlagColumn<ItemType>
        {
            public TemporaryFlagColumn() { }
            public TemporaryFlagColumn(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
            public TemporaryFlagColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
            public override AppendResult CreateInstance() { return new TemporaryFlagColumn<ItemType>(); }
            protected override void BuildColumns()
            {
                Items = CompleteSortColumns(CreateSortColumns<ItemType>(true, null), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns);
            }
        }
        /// <summary>
        /// Excludes its own type, so DateSortRule is missing from its own column list.
        /// </summary>
        public class DateSortRule<ItemType> : FileListView10.DateSortRule<ItemType>
        {
            public DateSortRule() { }
            public DateSortRule(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
            public DateSortRule(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
            public override AppendResult CreateInstance() { return new DateSortRule<ItemType>(); }
            protected override void BuildColumns()
            {
                Items = CompleteSortColumns(CreateSortColumns<ItemType>(true, typeof(DateSortRule<ItemType>)), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns);
            }
        }
        /// <summary>
        /// Excludes its own type, so CompressedFilter is missing from its own column list.
        /// </summary>
        public class CompressedFilter<ItemType> : FileListView10.CompressedFilter<ItemType>
        {
            public CompressedFilter() { }
            public CompressedFilter(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
            public CompressedFilter(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
            public override AppendResult CreateInstance() { return new CompressedFilter<ItemType>(); }
            protected override void BuildColumns()
            {
                Items = CompleteSortColumns(CreateSortColumns<ItemType>(true, typeof(CompressedFilter<ItemType>)), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns);
            }
        }
        /// <summary>
        /// Excludes its own type, so ChecksumSort is missing from its own column list.
        /// </summary>
        public class ChecksumSort<ItemType> : FileListView10.ChecksumSort<ItemType>
        {
            public ChecksumSort() { }
            public ChecksumSort(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
            public ChecksumSort(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
            public override AppendResult CreateInstance() { return new ChecksumSort<ItemType>(); }
            protected override void BuildColumns()
            {
                Items = CompleteSortColumns(CreateSortColumns<ItemType>(true, typeof(ChecksumSort<ItemType>)), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns);
            }
        }
        /// <summary>
        /// Excludes its own type, so LastWriteRule is missing from its own column list.
        /// </summary>
        public class LastWriteRule<ItemType> : FileListView10.LastWriteRule<ItemType>
        {
            public LastWriteRule() { }
            public LastWriteRule(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
            public LastWriteRule(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
            public override AppendResult CreateInstance() { return new LastWriteRule<ItemType>(); }
            protected override void BuildColumns()
            {
                Items = CompleteSortColumns(CreateSortColumns<ItemType>(true, typeof(LastWriteRule<ItemType>)), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns);
            }
        }
        /// <summary>
        /// Always added last by CreateSortColumns. It keeps the base column building and only
        /// extends cloning.
        /// </summary>
        public class ArchiveSort<ItemType> : FileListView10.ArchiveSort<ItemType>
        {
            public ArchiveSort() { }
            public ArchiveSort(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
            public override AppendResult CreateInstance() { return new ArchiveSort<ItemType>(); }
            public override AppendResult CloneWithSet()
            {
                AppendResult copy = base.CloneWithSet();
                (copy as ArchiveSort<ItemType>).@set = @set;
                return copy;
            }
        }
        /// <summary>
        /// Group-only marker that sorts nothing itself and forwards each append to its Next
        /// appender, returning no appender when Next is null. Its column list stays empty.
        /// </summary>
        public class CurrentTableOrder<ItemType> : GroupMarker
        {
            public override string Label
            {
                get { return "_778217977"; }
            }
            private AppendResult next = null;
            public CurrentTableOrder()
            {
                IsGroupOnly = true;
            }
            public override string Name
            {
                get { return "CurrentTable"; }
            }
            public override string Property
            {
                get { return "CurrentTable"; }
            }
            public override AppendResult Next
            {
                get { return next; }
                set { next = value; }
            }
            public override AppendResult CreateInstance()
            {
                return new CurrentTableOrder<ItemType>();
            }
            /// <summary>
            /// Continues through the Linked chain of the appender that Next returned, only when
            /// there is one and the append succeeded.
            /// </summary>
            public override void ApplyChain<TElement>(ref IEnumerable<TElement> Enum, out bool ok)
            {
                AppendResult last;
                Append<TElement>(ref Enum, out last, out ok);
                if (last != null && last.Linked != null && ok) last.Linked.ApplyChain<TElement>(ref Enum, out ok);
            }
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult last, out bool ok)
            {
                Append<TElement>(ref Enum, default(bool?), out last, out ok);
            }
            /// <summary>
            /// Next gets this marker's cached parameter and a cleared member source, so it sorts on
            /// the parameter directly.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascendingOverride, out AppendResult last, out bool ok)
            {
                ok = true;
                last = null;
                if (Next != null)
                {
                    Next.SortContext.CachedParameter = SortContext.CachedParameter;
                    Next.SortContext.CachedMemberSource = null;
                    Next.Append<TElement>(ref Enum, ascendingOverride, out last, out ok);
                }
            }
            /// <summary>
            /// Same forwarding, but Next gets the supplied parameter; memberSource is not passed
            /// on.
            /// </summary>
            public override void Append<TElement>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<TElement> Enum, bool? ascendingOverride, out AppendResult last, out bool ok)
            {
                ok = true;
                last = null;
                if (Next != null)
                {
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = null;
                    Next.Append<TElement>(ref Enum, ascendingOverride, out last, out ok);
                }
            }
            protected override void BuildColumns()
            {
            }
        }
    }
}
