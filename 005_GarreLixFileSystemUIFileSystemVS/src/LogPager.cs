/*
 * Pages records of one table for display, working against one of two record types depending on
 * FileSystemSyncView.IsInitialized: the primary FileRecord5 source when true, the secondary
 * FolderRecord3 source otherwise. LogPager counts the records that match the current filter to set
 * PageCount, then loads pages on demand, and each load asks the active source for the records
 * after the last record of the previous page. The nested RecordSource types build ordered,
 * filtered LINQ queries over either an IQueryable or an in-memory sequence, and keep compiled
 * predicates in static caches per record type. The step types add one OrderBy or ThenBy key each,
 * or reach through a reference member to a nested chain of steps. Rows are wrapped in FileItem11:
 * pinned rows are shared through a static lookup, while new and deleted rows wait in queues until
 * CommitChanges or DiscardChanges.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;
    using System.Linq.Expressions;
    using Expression = System.Linq.Expressions.Expression;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;

    /// <summary>
    /// Keeps all paging state for one record table: loaded pages, the visible window, queued
    /// inserts and deletes, and the sort node tree. Because it derives from DependencyObject, its
    /// dependency properties belong to the dispatcher of the thread that created it; members that
    /// may be called from other threads re-run their work there through Dispatcher.Invoke before
    /// touching that state.
    /// </summary>
    public class LogPager
        :
        DependencyObject
        ,
        IPagedDocument
    {
        public enum LogLevel
        {
            Unknown,
            InfoLog,
            WarnLog,
            ErrorLog
        }

        #region DependencyProperty CategoryProperty

        /// <summary>
        /// Registered with a null default, but the constructor assigns a fixed category, so a fresh
        /// pager never reports null here.
        /// </summary>
        public static readonly
            DependencyProperty CategoryProperty =
                DependencyProperty.Register("Category", typeof(string), typeof(LogPager), new UIPropertyMetadata(null));

        public string Category
        {
            get
            {
                return (string)GetValue(CategoryProperty);
            }

            set
            {
                SetValue(CategoryProperty, value);
            }
        }
        #endregion

        #region DependencyProperty NameProperty

        /// <summary>
        /// Display name; the constructor builds it from a fixed prefix followed by a localized
        /// resource string.
        /// </summary>
        public static readonly
            DependencyProperty NameProperty =
                DependencyProperty.Register("Name", typeof(string), typeof(LogPager), new UIPropertyMetadata(null));

        public string Name
        {
            get
            {
                return (string)GetValue(NameProperty);
            }

            set
            {
                SetValue(NameProperty, value);
            }
        }
        #endregion

        #region DependencyProperty TableNameProperty

        public static readonly
            DependencyProperty TableNameProperty =
                DependencyProperty.Register("TableName", typeof(string), typeof(LogPager), new UIPropertyMetadata(null));

        /// <summary>
        /// Unlike Category and Name, this getter can be called from any thread: GetValue is only
        /// legal on the owning dispatcher, so the read is wrapped in a callback and run there when
        /// needed.
        /// </summary>
        public string TableName
        {
            get
            {
                DispatcherOperationCallback read = delegate(object arg)
                {
                    return (string)GetValue(TableNameProperty);
                };
                if ((this.Dispatcher.CheckAccess() == false))
                {
                    // Invoke is synchronous, so the caller blocks until the dispatcher thread has
                    // read the value; the one-element array passes a single null argument that the
                    // callback ignores.
                    return (string)this.Dispatcher.Invoke(read, new object[1]);
                }
                return (string)read(null);
            }

            set
            {
                SetValue(TableNameProperty, value);
            }
        }
        #endregion

        #region DependencyProperty PageCountProperty

        /// <summary>
        /// The change callback writes the new value back through the CLR setter, so the plain
        /// pageCount field follows the dependency property. Example: RefreshPagesFor calls SetValue
        /// with 4, the callback runs PageCount = 4, the getter already returns 4 so SetValue is
        /// skipped, and pageCount becomes 4, which ends the round trip.
        /// </summary>
        public static readonly
            DependencyProperty PageCountProperty =
                DependencyProperty.Register("PageCount", typeof(int), typeof(LogPager), new UIPropertyMetadata(0,
                    delegate(DependencyObject o, DependencyPropertyChangedEventArgs e)
                    {
                        (o as LogPager).PageCount = (int)e.NewValue;
                    }));

        public int PageCount
        {
            get
            {
                DispatcherOperationCallback read = delegate(object arg)
                {
                    return (int)GetValue(PageCountProperty);
                };
                if ((this.Dispatcher.CheckAccess() == false))
                {
                    return (int)this.Dispatcher.Invoke(read, new object[1]);
                }
                return (int)read(null);
            }

            set
            {
                // Comparing first keeps the callback above from re-entering SetValue in a loop;
                // only a real change reaches SetValue.
                if ((PageCount != value))
                {
                    SetValue(PageCountProperty, value);
                }
                // The field is refreshed on every set, even when the value is unchanged, because
                // the final checks of the loading loops read pageCount directly instead of going
                // through the dispatcher-bound getter.
                pageCount = value;
            }
        }
        #endregion

        #region DependencyProperty IsAscendingProperty

        /// <summary>
        /// Defaults to true, so new pages sort ascending on the root column unless the value is
        /// changed through the dependency property system.
        /// </summary>
        public static readonly
            DependencyProperty IsAscendingProperty =
                DependencyProperty.Register("IsAscending", typeof(bool), typeof(LogPager), new UIPropertyMetadata(true));

        /// <summary>
        /// Read once for each new page by LoadNextPages and InsertPage to choose the Ascending or
        /// Descending entry stored in that page's SortDirections.
        /// </summary>
        public bool IsAscending
        {
            get
            {
                return (bool)GetValue(IsAscendingProperty);
            }

            set
            {
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// Routed commands with LogPager as their owner type; no member of this class executes or
        /// handles them.
        /// </summary>
        public static readonly RoutedCommand ReloadCommand = new RoutedCommand("ReloadCommand", typeof(LogPager));

        public static readonly RoutedCommand NextPageCommand = new RoutedCommand("NextPageCommand", typeof(LogPager));

        public static readonly RoutedCommand PreviousPageCommand = new RoutedCommand("PreviousPageCommand", typeof(LogPager));

        public static readonly RoutedCommand FilterCommand = new RoutedCommand("FilterCommand", typeof(LogPager));

        public static readonly RoutedCommand ClearCommand = new RoutedCommand("ClearCommand", typeof(LogPager));
        #endregion

        #region Fields
        /// <summary>
        /// pageSize is the number of rows per page (exposed under the name CurrentPageIndex),
        /// viewportPageCount the number of pages kept in the visible window, and prefetchPages how
        /// many pages one call of LoadNextPages or PrefetchNextPages may add.
        /// </summary>
        private int pageSize = 10, viewportPageCount = 3, prefetchPages = 3;
        /// <summary>
        /// Weak references to observers. UpdateLookup skips dead ones and notifies only targets
        /// that are attached PageHost instances, so registering here does not keep an observer
        /// alive.
        /// </summary>
        private List<WeakReference> observers =
            new List<WeakReference>();
        /// <summary>
        /// itemCount is the record count from the last RefreshPagesFor; pageCount mirrors the
        /// PageCount dependency property for code that must not touch the dispatcher.
        /// </summary>
        private int itemCount = 0, pageCount = 0;
        /// <summary>
        /// Every loaded or prefetched page in order. Each page's PageCount holds its own position
        /// in this list, and ShiftWindow indexes the list with those positions.
        /// </summary>
        private ObservableCollection<SortableFileList3> pages;
        /// <summary>
        /// The sliding window of pages shown at once, a subset of pages in ascending position
        /// order; it stays null until GetNextPageIndex first creates it.
        /// </summary>
        private ObservableCollection<SortableFileList3> visiblePages;
        /// <summary>
        /// Built by LoadSources; SortedItems loads it on first read while it is null.
        /// </summary>
        private List<FileNode> sortNodes = null;
        /// <summary>
        /// Node whose sort context decides which record source PrimarySource and SecondarySource
        /// return; when it is null, the first entry of SortedItems is used.
        /// </summary>
        private FileNode rootNode = null;
        /// <summary>
        /// Handed to every new page as its QueryContext; no member of this class assigns it.
        /// </summary>
        public LinkHandler QueryContext = null;
        /// <summary>
        /// Created empty on the first read of Slots; this class never fills it.
        /// </summary>
        private FilterCriterion[] slots = null;
        /// <summary>
        /// When set, localRecords and remoteRecords replace the default data-context sequences that
        /// SecondarySource and PrimarySource otherwise install. GetDocuments, GetAllPages and
        /// GetVisiblePages return an empty array while both are null.
        /// </summary>
        private IEnumerable<FolderRecord3> localRecords = null;
        private IEnumerable<FileRecord5> remoteRecords = null;
        /// <summary>
        /// Rows added while no page is current, or rows carried across a reset. Page 0 later shares
        /// this very collection as its FilteredItems.
        /// </summary>
        private ObservableCollection<FileItem11> pendingRows = null;
        /// <summary>
        /// Rows queued by QueueDelete until CommitChanges or DiscardChanges empties the queue by
        /// setting it to null.
        /// </summary>
        private ObservableCollection<FileItem11> deletedRows = null;
        /// <summary>
        /// Public field read by Reload and ApplyFilter; writing it directly changes nothing until
        /// one of those runs.
        /// </summary>
        public FilterExpression CurrentFilter = null;
        /// <summary>
        /// True when all counted records fit on one page. DisplayFields then builds header names
        /// from the running group path instead of each column's SortContext.Path.
        /// </summary>
        private bool singlePage = false;
        private SortableFileList3 currentPage = null;
        /// <summary>
        /// Set once a load call reports no more pages, and cleared by ResetPages. CanRedo, CanUndo
        /// and the shift and fetch loops all stop on it.
        /// </summary>
        private bool allPagesLoaded = false;
        /// <summary>
        /// Static, so the appended filter, like FilterText, is shared by every LogPager instance.
        /// </summary>
        private static FilterExpression appendedFilter = null;
        /// <summary>
        /// Static map from a record key string to its FileItem11, shared by every LogPager. Pinned
        /// records reuse the mapped row, so one object stands for the record across pages and
        /// reloads. SetAutoSave empties it.
        /// </summary>
        private static Dictionary<string, FileItem11> rowLookup = new Dictionary<string, FileItem11>();
        #endregion

        #region Constructors
        /// <summary>
        /// Assigns the three descriptive dependency properties, resets shared SortableFileList3
        /// state and creates the empty page list; visiblePages is left null until the first window
        /// shift.
        /// </summary>
        public LogPager()
        {
            Category = "Access";
            Name = "SecurityStorageLog " + Resources.StringResources.Table;
            TableName = "SecurityStorageLog";
            // Resets static state of SortableFileList3; ResetPages does the same before each
            // rebuild.
            SortableFileList3.Reset();
            pages = new ObservableCollection<SortableFileList3>();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Despite its name, this reads and writes pageSize, the number of rows per page.
        /// RefreshPagesFor divides by it and the loaders pass it to Take, so a value of zero makes
        /// RefreshPagesFor throw DivideByZeroException.
        /// </summary>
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
        /// Number of pages that AllRows and GetVisiblePages ask ShiftWindow for, and the size that
        /// a backward shift trims the window to.
        /// </summary>
        public int ViewportPages
        {
            get
            {
                return viewportPageCount;
            }
            set
            {
                viewportPageCount = value;
            }
        }

        /// <summary>
        /// Upper bound on the pages added per LoadNextPages or PrefetchNextPages call; a short or
        /// empty page ends a call earlier.
        /// </summary>
        public int PrefetchPages
        {
            get
            {
                return prefetchPages;
            }
            set
            {
                prefetchPages = value;
            }
        }

        /// <summary>
        /// Returns the live list, so callers register observers by adding WeakReference entries to
        /// it.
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
        /// Set only by RefreshPagesFor; it is 0 before the first refresh.
        /// </summary>
        public int ItemCount
        {
            get
            {
                return itemCount;
            }
        }

        public ObservableCollection<SortableFileList3> Pages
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

        public ObservableCollection<SortableFileList3> VisiblePages
        {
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
        /// True when the window can move back toward page 0. Example: with pages 0 to 5 loaded and
        /// visible pages 3, 4, 5, visiblePages[0].PageCount is 3 &gt; 0, so true; with visible
        /// pages 0, 1, 2 it is false.
        /// </summary>
        public bool CanRedo
        {
            get
            {
                // When every page is loaded and there are fewer pages than the window holds,
                // everything is already visible, so there is nothing to go back to.
                if ((pages == null)
                            || (pages.Count == 0)
                            || ((allPagesLoaded == true)
                            && (pages.Count < viewportPageCount)))
                {
                    return false;
                }
                if ((visiblePages == null) || (visiblePages.Count == 0))
                {
                    return false;
                }
                return (visiblePages[0].PageCount > 0);
            }
        }

        /// <summary>
        /// True while more pages could follow the window: either loading has not finished, or the
        /// last visible page is not the last loaded page. Example: 7 pages all loaded with visible
        /// pages 4, 5, 6 gives 6 == 7 - 1, so false. AllRows keeps shifting while this holds.
        /// </summary>
        public bool CanUndo
        {
            get
            {
                return (pages != null
                            && pages.Count != 0
                            && visiblePages != null
                            && ((allPagesLoaded == false)
                            || (visiblePages.Count != 0
                            && (visiblePages[(visiblePages.Count - 1)].PageCount != (pages.Count - 1)))));
            }
        }

        /// <summary>
        /// Loads the default sort nodes, without details, on first use and orders them by
        /// SortOrder, highest first. Each read returns a new ordered sequence over the same list.
        /// </summary>
        public IOrderedEnumerable<FileNode> SortedItems
        {
            get
            {
                if ((sortNodes == null))
                {
                    LoadSources(false);
                }

                return sortNodes.OrderByDescending(d => d.SortOrder);
            }
        }

        public FileNode CurrentItem
        {
            get
            {
                return rootNode;
            }

            set
            {
                rootNode = value;
            }
        }

        /// <summary>
        /// Builds column headers from the descendants of rootNode in one pass. A GroupMarker column
        /// starts a fresh unnamed header, a real column gets its own header, and group-only columns
        /// merge into one running header whose name grows with dots. A second pass turns each
        /// dotted name into nested MemberAccessFmt text and flags the final header as IsLast. When
        /// no root node is set, the result is an empty array.
        /// </summary>
        public FileNode[] DisplayFields
        {
            get
            {
                if ((rootNode == null))
                {
                    return new FileNode[0];
                }

                List<FileNode> columnList = new List<FileNode>();
                // Headers opened by group-only columns that no real column has completed yet; a
                // following GroupMarker removes them from the output.
                List<FileNode> previousGroupColumns = new List<FileNode>();
                FileNode lastGroup = null;
                // Dotted prefix of the enclosing group-only columns; names use it only when
                // singlePage is true.
                string path = "";
                foreach (FileNode currentColumn in rootNode.Descendants)
                {
                    if ((currentColumn.ItemAppender is GroupMarker))
                    {
                        lastGroup = new FileNode();
                        lastGroup.DisplayName = "";
                        // Drops headers that group-only columns opened but no real column closed
                        // before this marker.
                        foreach (FileNode removeColumn in previousGroupColumns)
                        {
                            columnList.Remove(removeColumn);
                        }

                        previousGroupColumns.Clear();
                        columnList.Add(lastGroup);
                        path = "";
                    }
                    else if ((currentColumn.IsGroupOnly == false)
                                && ((currentColumn.ColumnSource == null)
                                || (currentColumn.ColumnSource.IsGroupOnly == false)))
                    {
                        // A real column, neither group-only itself nor under a group-only source,
                        // gets a new header carrying its Tag.
                        FileNode tmpGroup = new FileNode();
                        if ((singlePage == false))
                        {
                            // Across several pages the header name uses the column's sort-context
                            // path; on a single page it uses the group path gathered in this loop.
                            tmpGroup.DisplayName = currentColumn.SortContext.Path + currentColumn.DisplayName;
                        }
                        else
                        {
                            tmpGroup.DisplayName = (path + currentColumn.DisplayName);
                        }

                        tmpGroup.Tag = currentColumn.Tag;
                        columnList.Add(tmpGroup);
                        // Clearing lastGroup makes the next group-only column open a new header
                        // instead of extending this one.
                        lastGroup = null;
                        previousGroupColumns.Clear();
                    }
                    else
                    {
                        // A group-only column, or a column under a group-only source, names or
                        // extends the running group header instead of adding its own.
                        if ((lastGroup == null))
                        {
                            lastGroup = new FileNode();
                            lastGroup.DisplayName = currentColumn.DisplayName;
                            columnList.Add(lastGroup);
                            previousGroupColumns.Add(lastGroup);
                        }
                        else if ((currentColumn.ItemAppender.ColumnSource is GroupMarker))
                        {
                            // Directly under a GroupMarker, the header takes this column's name in
                            // place of the empty name the marker gave it.
                            lastGroup.DisplayName = currentColumn.DisplayName;
                        }
                        else
                        {
                            // Otherwise the name is extended: a header named A followed by column
                            // B becomes A.B.
                            lastGroup.DisplayName = (lastGroup.DisplayName + ("." + currentColumn.DisplayName));
                        }

                        // The header's Tag always follows the most recent column merged into it.
                        lastGroup.Tag = currentColumn.Tag;
                        // A column that is not group-only completes the header, so the header is
                        // no longer a removal candidate; a group-only column adds its name to the
                        // path prefix instead.
                        if ((currentColumn.IsGroupOnly == false))
                        {
                            previousGroupColumns.Clear();
                        }
                        else
                        {
                            path = (path + (currentColumn.DisplayName + "."));
                        }
                    }
                }

                // Rewrites dotted names from the inside out. Example: A.B.C splits into A, B, C;
                // newPath starts as C, then becomes the format of B and C, then the format of A
                // and that result, so the last segment ends up innermost.
                for (int i = 0; (i < columnList.Count); i++)
                {
                    FileNode cdp = columnList[i];
                    string[] paths = cdp.DisplayName.Split('.');
                    // Split always returns at least one element, so this branch runs for every
                    // header, including one with an empty name.
                    if ((paths.Length > 0))
                    {
                        string newPath = paths[(paths.Length - 1)];
                        for (int j = 0; (j < (paths.Length - 1)); j++)
                        {
                            newPath = string.Format(Resources.StringResources.MemberAccessFmt, paths[(paths.Length - 2 - j)], newPath);
                        }

                        cdp.DisplayName = newPath;
                    }

                    if ((i == (columnList.Count - 1)))
                    {
                        cdp.IsLast = true;
                    }
                }

                return columnList.ToArray();
            }
        }

        /// <summary>
        /// Position of the root node, used as the sort column index of new pages; 0 when no root
        /// node is set.
        /// </summary>
        public int RootIndex
        {
            get
            {
                if ((rootNode == null))
                {
                    return 0;
                }
                return rootNode.PageCount;
            }
        }

        /// <summary>
        /// Returns the sort context of the root node, or of the first sorted node, as a FileRecord5
        /// source, and installs its data on every read: RemoteRecords when set, otherwise the
        /// shared LogCache of the data context. Because Source is reassigned each time, a change to
        /// RemoteRecords takes effect on the next read. The as cast gives null when that context is
        /// not a FileRecord5 source.
        /// </summary>
        public RecordSource<FileRecord5> PrimarySource
        {
            get
            {
                RecordSource<FileRecord5> context =
                    (rootNode != null)
                    ? rootNode.SortContext as RecordSource<FileRecord5>
                    : SortedItems.First().SortContext as RecordSource<FileRecord5>;
                if ((remoteRecords != null))
                {
                    context.Source = remoteRecords;
                }
                else
                {
                    context.Source = FileSystemVShellDataContext.Instance.LogCache;
                }

                return context;
            }
        }

        /// <summary>
        /// Same lookup as PrimarySource, for FolderRecord3 records. Its data is LocalRecords when
        /// set, otherwise the SecurityStorageLogs sequence of the sync view's data context.
        /// </summary>
        public RecordSource<FolderRecord3> SecondarySource
        {
            get
            {
                RecordSource<FolderRecord3> context =
                    (rootNode != null)
                    ? rootNode.SortContext as RecordSource<FolderRecord3>
                    : SortedItems.First().SortContext as RecordSource<FolderRecord3>;
                if ((localRecords != null))
                {
                    context.Source = localRecords;
                }
                else
                {
                    context.Source = FileSystemSyncView.DataContext.SecurityStorageLogs;
                }

                return context;
            }
        }

        /// <summary>
        /// Reports false on every read; HasChanges and HasPendingChanges carry the actual change
        /// state.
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
                if ((slots == null))
                {
                    slots = new FilterCriterion[0];
                }
                return slots;
            }
        }

        /// <summary>
        /// Callback raised at the end of Flush, after the filter has been cleared and the pages
        /// rebuilt.
        /// </summary>
        public Action Changed
        {
            get;
            set;
        }

        public IEnumerable<FolderRecord3> LocalRecords
        {
            get
            {
                return localRecords;
            }
            set
            {
                localRecords = value;
            }
        }

        public IEnumerable<FileRecord5> RemoteRecords
        {
            get
            {
                return remoteRecords;
            }
            set
            {
                remoteRecords = value;
            }
        }

        /// <summary>
        /// True when rows wait in pendingRows or any page holds filtered rows; HasPendingChanges
        /// reports queued deletions separately.
        /// </summary>
        public bool HasChanges
        {
            get
            {
                if ((pendingRows != null) && (pendingRows.Count > 0))
                {
                    return true;
                }
                foreach (SortableFileList3 page in pages)
                {
                    if ((page.FilteredItems != null) && (page.FilteredItems.Count != 0))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool HasPendingChanges
        {
            get
            {
                return (deletedRows != null) && (deletedRows.Count > 0);
            }
        }

        /// <summary>
        /// Reads and writes the FilterKey of the active source. SetFilter can overwrite FilterKey,
        /// so a title set here may be replaced by the next filter that is built or restored from
        /// the cache.
        /// </summary>
        public string Title
        {
            get
            {
                if (FileSystemSyncView.IsInitialized)
                {
                    return PrimarySource.FilterKey;
                }
                return SecondarySource.FilterKey;
            }
            set
            {
                if (FileSystemSyncView.IsInitialized)
                {
                    PrimarySource.FilterKey = value;
                }
                else
                {
                    SecondarySource.FilterKey = value;
                }
            }
        }

        /// <summary>
        /// Property form of the CurrentFilter field; unlike a direct field write, setting it
        /// rebuilds the pages at once.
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
                // Both branches refresh, which resets the pages first and keeps the page list it
                // builds. Clearing the filter also clears the title.
                if ((value != null))
                {
                    RefreshPagesFor(CurrentFilter);
                }
                else
                {
                    RefreshPagesFor(null);
                    Title = "";
                }
            }
        }

        /// <summary>
        /// Static: stores the filter, folds it into the shared predicate of the active record type
        /// through ComposeFilterText, and appends its text to FilterText. Example: with FilterText
        /// empty, appending filter A sets FilterText to the text of A; appending B then formats the
        /// text of A and the text of B with the AndOperator pattern.
        /// </summary>
        public static FilterExpression AppendFilter
        {
            get
            {
                return appendedFilter;
            }
            set
            {
                appendedFilter = value;
                string filterText = null;
                // Each closed generic RecordSource type keeps its own static predicate and cache,
                // so the text must come from the type that matches the active source.
                if ((FileSystemSyncView.IsInitialized == false))
                {
                    filterText = RecordSource<FolderRecord3>.ComposeFilterText(value);
                }
                else
                {
                    filterText = RecordSource<FileRecord5>.ComposeFilterText(value);
                }

                // The static FilterText property, not the local filterText, decides whether this
                // is the first appended filter.
                if (string.IsNullOrEmpty(FilterText))
                {
                    FilterText = filterText;
                }
                else
                {
                    AndOperator andOperator = new AndOperator();
                    FilterText = string.Format(andOperator.Format, FilterText, filterText);
                }
            }
        }

        public static string FilterText
        {
            get;
            set;
        }

        /// <summary>
        /// Setting a page moves any buffered pendingRows into its Items, skipping rows already
        /// there, then drops the buffer so later AddRows calls go to the page directly; the page's
        /// sort column is then set to RootIndex. Assigning null only clears the field and keeps
        /// pendingRows.
        /// </summary>
        public SortableFileList3 CurrentPage
        {
            get
            {
                return currentPage;
            }
            set
            {
                currentPage = value;
                if ((value != null))
                {
                    if ((pendingRows != null))
                    {
                        foreach (FileItem11 row in pendingRows)
                        {
                            if ((value.Items.Contains(row) == false))
                            {
                                value.Items.Add(row);
                            }
                        }
                        pendingRows = null;
                    }
                    value.SortColumn = RootIndex;
                }
            }
        }

        /// <summary>
        /// Exposes the same page as CurrentPage through the IPageSource interface.
        /// </summary>
        public IPageSource LastPage
        {
            get
            {
                return currentPage;
            }
        }

        /// <summary>
        /// Lazy iterator over every row, one window at a time. VisiblePages is reset on the first
        /// MoveNext, not when the property is read, so each enumeration restarts at page 0 and
        /// replaces the current window. Example with 7 pages and ViewportPages 3: the window
        /// becomes pages 0 to 2, then 3 to 5, then page 6 alone, after which CanUndo is false and
        /// the loop ends. A failed load ends the sequence early without an exception.
        /// </summary>
        public IEnumerable<FileItem11> AllRows
        {
            get
            {
                // With the window null, GetNextPageIndex creates a new empty one and returns 0.
                VisiblePages = null;
                do
                {
                    bool ok = true;
                    ShiftWindow(ViewportPages, out ok);
                    if ((ok == false))
                    {
                        yield break;
                    }
                    foreach (SortableFileList3 page in VisiblePages)
                    {
                        foreach (FileItem11 row in page.Items)
                        {
                            yield return row;
                        }
                    }
                }
                while (CanUndo);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Rebuilds the sort node list for the active record type. The id node goes only into
        /// keyNodes, which the projection, reduced and detail sources receive as their fields,
        /// while the date and level nodes are added as sortable nodes. Primary mode adds two
        /// reference nodes, plus a detail node when includeDetails is true; secondary mode gets
        /// only the date and level nodes.
        /// </summary>
        public void LoadSources(bool includeDetails = false)
        {
            sortNodes = new List<FileNode>();
            // Holds the id node, so that the dependent sources can append it as a further sort key
            // and use its name as a continuation column.
            List<FileNode> keyNodes = new List<FileNode>();
            FileNode node;
            string[] keys;
            if (FileSystemSyncView.IsInitialized)
            {
                node = new FileNode(new IdOrderedSource<FileRecord5>(new string[0]), new LogIdStep<FileRecord5>(false, false, false), 0);
                keyNodes.Add(node);
                // The date and level sources get LogID as their key column: their FetchRecords
                // appends a matching column as an extra sort key unless it is already among the
                // descendants, and BuildPredicate uses the keys when it builds the continuation
                // filter.
                keys = new string[] { "LogID" };
                node = new FileNode(new DateOrderedSource<FileRecord5>(keys), new DateTimeStep<FileRecord5>(false, false, false), 2);
                sortNodes.Add(node);
                keys = new string[] { "LogID" };
                node = new FileNode(new LevelOrderedSource<FileRecord5>(keys), new LevelStep<FileRecord5>(false, false, false), 3);
                sortNodes.Add(node);
                sortNodes.Add(new FileNode(new ProjectionSource<FileRecord5>(keyNodes.ToArray()), new AccessRefStep<FileRecord5>(false, false, false), 5));
                sortNodes.Add(new FileNode(new ReducedSource<FileRecord5>(keyNodes.ToArray()), new StorageRefStep<FileRecord5>(false, false, false), 6));
                if ((includeDetails == true))
                {
                    sortNodes.Add(new FileNode(new DetailClause(keyNodes.ToArray()), new CurrentTableStep<FileRecord5>(), 7));
                }
            }
            else
            {
                node = new FileNode(new IdOrderedSource<FolderRecord3>(new string[0]), new LogIdStep<FolderRecord3>(false, false, false), 0);
                keyNodes.Add(node);
                keys = new string[] { "LogID" };
                node = new FileNode(new DateOrderedSource<FolderRecord3>(keys), new DateTimeStep<FolderRecord3>(false, false, false), 2);
                sortNodes.Add(node);
                keys = new string[] { "LogID" };
                node = new FileNode(new LevelOrderedSource<FolderRecord3>(keys), new LevelStep<FolderRecord3>(false, false, false), 3);
                sortNodes.Add(node);
            }
        }

        /// <summary>
        /// Clears the current filter through Mode, which resets the pages, recounts and clears the
        /// title, then raises Changed when a handler is set.
        /// </summary>
        public void Flush()
        {
            FilterCriterion.SuppressNotifications = true;
            FilterCriterion.SuppressNotifications = false;
            Mode = null;
            if ((Changed != null))
            {
                Changed();
            }
        }

        public void HandleSourceChanged()
        {
        }

        public void HandleSourceReset()
        {
        }

        /// <summary>
        /// Hands one row to the active source for insertion unless the row is already hidden.
        /// Marking it hidden afterwards means that a second commit pass, or a row found both in a
        /// page's filtered list and in pendingRows, is inserted only once.
        /// </summary>
        private void QueueInsert(FileItem11 row)
        {
            // The row's edit is ended even when the row is not inserted.
            row.EndEdit();
            if ((row.IsHidden == false))
            {
                if ((FileSystemSyncView.IsInitialized == false))
                {
                    SecondarySource.InsertOnSubmit(row.Record as FolderRecord3);
                }
                else
                {
                    PrimarySource.InsertOnSubmit(row.Record as FileRecord5);
                }
                row.IsHidden = true;
                row.ChangeState = ContentMode.Compact;
            }
        }

        /// <summary>
        /// Hands filtered and pending rows to the active source and removes queued deletions.
        /// Nothing happens when the active source is neither a queryable nor a List. For a LINQ to
        /// SQL Table, the inserts and deletes are only queued until the data context's
        /// SubmitChanges runs, and this method does not call it.
        /// </summary>
        public void CommitChanges(bool reload)
        {
            if ((FileSystemSyncView.IsInitialized && (PrimarySource.IsQueryable == false))
                || ((FileSystemSyncView.IsInitialized == false) && (SecondarySource.IsQueryable == false)))
            {
                return;
            }

            foreach (SortableFileList3 page in pages)
            {
                if ((page.FilteredItems == null) || (page.FilteredItems.Count == 0))
                {
                    continue;
                }
                foreach (FileItem11 row in page.FilteredItems)
                {
                    QueueInsert(row);
                }
            }
            // Page 0 may share pendingRows as its FilteredItems, so a row can arrive here a second
            // time; the hidden check in QueueInsert turns the second call into a no-op.
            if (pendingRows != null)
            {
                foreach (FileItem11 row in pendingRows)
                {
                    QueueInsert(row);
                }
            }

            pendingRows = null;
            // Only rows already handed to the source, and so marked hidden, are deleted there; a
            // row that was never inserted simply leaves the queue.
            if ((deletedRows != null))
            {
                foreach (FileItem11 row in deletedRows)
                {
                    if (row.IsHidden)
                    {
                        if ((FileSystemSyncView.IsInitialized == false))
                        {
                            SecondarySource.DeleteRecord(row.Record as FolderRecord3);
                        }
                        else
                        {
                            PrimarySource.DeleteRecord(row.Record as FileRecord5);
                        }
                    }
                }
                deletedRows = null;
            }

            // Global flags: the sync view is told that changes were saved, and FileItem11 no
            // longer reports unsaved changes.
            FileSystemSyncView.ChangesSaved = true;
            FileItem11.HasUnsavedChanges = false;
        }

        /// <summary>
        /// Empties the buffer in place, so a page whose FilteredItems is the same collection loses
        /// those rows too.
        /// </summary>
        public void ClearQueued()
        {
            if ((pendingRows != null))
            {
                pendingRows.Clear();
            }
        }

        /// <summary>
        /// Clears the pending buffer and removes from every page the rows that are hidden
        /// (QueueInsert sets this flag once a row is handed to the source) and not pinned; each
        /// removed row is marked pinned first.
        /// </summary>
        public void RemoveCommitted()
        {
            if ((pendingRows != null))
            {
                pendingRows.Clear();
            }
            foreach (SortableFileList3 page in pages)
            {
                // ToArray copies the matches first, because the collection changes while rows are
                // removed.
                FileItem11[] committed = page.Items.Where(d => (d.IsPinned == false) && d.IsHidden).ToArray();
                foreach (FileItem11 row in committed)
                {
                    row.IsPinned = true;
                    page.Items.Remove(row);
                }
            }
        }

        /// <summary>
        /// Undoes uncommitted work without touching the store: queued deletions lose their
        /// IsDeleted mark and the queue is dropped, and rows never handed to the source (not
        /// hidden) are removed from pendingRows and from each page's filtered list. It returns
        /// early under the same source check as CommitChanges. Page Items are left as they are.
        /// </summary>
        public void DiscardChanges(bool reload)
        {
            if ((FileSystemSyncView.IsInitialized && (PrimarySource.IsQueryable == false))
                || ((FileSystemSyncView.IsInitialized == false) && (SecondarySource.IsQueryable == false)))
            {
                return;
            }

            if ((deletedRows != null))
            {
                foreach (FileItem11 row in deletedRows)
                {
                    row.IsDeleted = false;
                }
                deletedRows = null;
            }

            FileItem11[] newRows;
            if ((pendingRows != null))
            {
                // ToArray takes a snapshot of the matches, so removing rows does not change the
                // sequence being iterated.
                newRows = pendingRows.Where(d => (d.IsHidden == false)).ToArray();
                foreach (FileItem11 row in newRows)
                {
                    pendingRows.Remove(row);
                }
            }

            foreach (SortableFileList3 page in pages)
            {
                if ((page.FilteredItems == null) || (page.FilteredItems.Count == 0))
                {
                    continue;
                }
                // When page 0 shares pendingRows, its unsubmitted rows were already removed above,
                // so this pass finds none of them there.
                newRows = page.FilteredItems.Where(d => (d.IsHidden == false)).ToArray();
                foreach (FileItem11 row in newRows)
                {
                    page.FilteredItems.Remove(row);
                }
            }

            FileItem11.HasUnsavedChanges = false;
        }

        /// <summary>
        /// Lists every queued row once: the filtered rows of each page, then pendingRows. The
        /// Contains check is needed because page 0 can share the pendingRows collection as its
        /// FilteredItems, which would otherwise list those rows twice.
        /// </summary>
        public FileItem11[] CollectRows()
        {
            List<FileItem11> rows = new List<FileItem11>();
            foreach (SortableFileList3 page in pages)
            {
                if ((page.FilteredItems == null))
                {
                    continue;
                }
                foreach (FileItem11 row in page.FilteredItems)
                {
                    if ((pendingRows == null) || (pendingRows.Contains(row) == false))
                    {
                        rows.Add(row);
                    }
                }
            }

            if ((pendingRows != null))
            {
                foreach (FileItem11 row in pendingRows)
                {
                    rows.Add(row);
                }
            }

            return rows.ToArray();
        }

        /// <summary>
        /// Adds rows either to the pending buffer, when no page is current, or to the current page.
        /// Unpinned rows are added once per RecordId and bound to the active source. Pinned rows
        /// are tracked in the static rowLookup: a new key is stored (and, with a current page,
        /// added to it), while a known key only has its Record replaced in the existing row.
        /// Example: two unpinned rows with RecordId 5 yield one added row.
        /// </summary>
        public void AddRows(FileItem11[] rows)
        {
            FileItem11 existing;
            if ((CurrentPage == null))
            {
                foreach (FileItem11 row in rows)
                {
                    if ((pendingRows == null))
                    {
                        pendingRows = new ObservableCollection<FileItem11>();
                    }
                    // In the buffer branch a pinned row is recorded in rowLookup but never added
                    // to pendingRows.
                    if ((row.IsPinned == false))
                    {
                        if ((pendingRows.Where(d => d.RecordId == row.RecordId).Count() == 0))
                        {
                            if ((FileSystemSyncView.IsInitialized == false))
                            {
                                row.Source = SecondarySource;
                            }
                            else
                            {
                                row.Source = PrimarySource;
                            }
                            pendingRows.Add(row);
                        }
                    }
                    else
                    {
                        if ((rowLookup.TryGetValue(row.RecordId.ToString(), out existing) == false))
                        {
                            rowLookup.Add(row.RecordId.ToString(), row);
                        }
                        else
                        {
                            // Only the record is copied into the row already mapped; the incoming
                            // row object itself is dropped.
                            existing.Record = row.Record;
                        }
                    }
                }
            }
            else
            {
                foreach (FileItem11 row in rows)
                {
                    // A page without an item collection gets an empty one before the first row is
                    // added.
                    if ((CurrentPage.Items == null))
                    {
                        CurrentPage.Items = new ObservableCollection<FileItem11>();
                    }
                    if ((row.IsPinned == false))
                    {
                        if ((CurrentPage.Items.Where(d => d.RecordId == row.RecordId).Count() == 0))
                        {
                            if ((FileSystemSyncView.IsInitialized == false))
                            {
                                row.Source = SecondarySource;
                            }
                            else
                            {
                                row.Source = PrimarySource;
                            }
                            CurrentPage.Items.Add(row);
                        }
                    }
                    else
                    {
                        if ((rowLookup.TryGetValue(row.RecordId.ToString(), out existing) == false))
                        {
                            rowLookup.Add(row.RecordId.ToString(), row);
                            CurrentPage.Items.Add(row);
                        }
                        else
                        {
                            existing.Record = row.Record;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Upserts each row into rowLookup under the text of its record's _2081337549 value, binds
        /// it to the active source and, for records marked Added, Modified or Deleted, notifies
        /// observers. Each live observer that is an attached PageHost applies an added or modified
        /// row to its current page when that page is attached, and removes a deleted row. Rows with
        /// any other change kind are only stored and bound.
        /// </summary>
        public void UpdateLookup(FileItem11[] rows)
        {
            foreach (FileItem11 row in rows)
            {
                // The record must be a FileFilter; its _2081337549 value is the lookup key.
                FileFilter record = row.Record as FileFilter;
                if (rowLookup.ContainsKey(record._2081337549.ToString()))
                {
                    // An existing key is overwritten, so the newest row object for a record wins.
                    rowLookup[record._2081337549.ToString()] = row;
                }
                else
                {
                    rowLookup.Add(record._2081337549.ToString(), row);
                }

                if ((FileSystemSyncView.IsInitialized == false))
                {
                    row.Source = SecondarySource;
                }
                else
                {
                    row.Source = PrimarySource;
                }

                bool added = row.Record.Change == ChangeKind.Added;
                bool modified = row.Record.Change == ChangeKind.Modified;
                bool deleted = row.Record.Change == ChangeKind.Deleted;
                if (added || modified || deleted)
                {
                    foreach (WeakReference reference in Observers)
                    {
                        // The target can be collected between the IsAlive check and the Target
                        // read, so both are tested before use.
                        if ((reference.IsAlive == false) || (reference.Target == null))
                        {
                            continue;
                        }
                        // Targets of any other type are skipped.
                        PageHost host = reference.Target as PageHost;
                        if ((host != null) && host.IsAttached)
                        {
                            // Added and modified rows both go through ApplyChange, which receives
                            // the two flags to tell them apart.
                            if (added || modified)
                            {
                                if ((host.CurrentPage != null) && host.CurrentPage.IsAttached)
                                {
                                    host.CurrentPage.ApplyChange(row, added, modified);
                                }
                            }
                            else
                            {
                                // A deleted row is removed from the host even when the host's
                                // current page is not attached.
                                host.RemoveRow(row);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Queues a row for deletion. Only a row already handed to the source (hidden) is marked
        /// IsDeleted; every row joins the queue, and CommitChanges later deletes only the hidden
        /// ones from the store.
        /// </summary>
        public void QueueDelete(FileItem11 Item)
        {
            if (Item.IsHidden)
            {
                Item.IsDeleted = true;
            }
            if ((deletedRows == null))
            {
                deletedRows = new ObservableCollection<FileItem11>();
            }
            deletedRows.Add(Item);
        }

        /// <summary>
        /// Applies externally changed records to the rows. Off the dispatcher thread it re-invokes
        /// itself there synchronously. Each item is cast to FileRecord5: an added record gets a new
        /// row, and any other record reuses the row mapped in rowLookup. Matched rows are flagged
        /// as updated, the global unsaved flag is raised, and UpdateLookup stores the rows and
        /// notifies observers.
        /// </summary>
        public void LoadRecords(RecordBase[] records)
        {
            if ((this.Dispatcher.CheckAccess() == false))
            {
                this.Dispatcher.Invoke(new Action<RecordBase[]>(LoadRecords), new object[] { records });
            }
            else
            {
                List<FileItem11> rows = new List<FileItem11>();
                foreach (RecordBase item in records)
                {
                    FileRecord5 record = (FileRecord5)item;
                    FileItem11 row;
                    // An added record always gets a fresh row, even if its key is already mapped;
                    // UpdateLookup then replaces the mapped row with it.
                    if ((record.Change == ChangeKind.Added))
                    {
                        row = new FileItem11(record);
                    }
                    else if ((rowLookup.TryGetValue(record._2081337549.ToString(), out row) == false))
                    {
                        // A record that is neither added nor found is skipped; the other rows of
                        // this batch are still updated.
                        continue;
                    }
                    row.IsUpdated = true;
                    FileItem11.HasUnsavedChanges = true;
                    rows.Add(row);
                }
                UpdateLookup(rows.ToArray());
            }
        }

        /// <summary>
        /// Returns the accumulated FilterText after appending the filter, so every call also
        /// narrows the shared predicate and grows the text. Example: calling with A and then with B
        /// returns the text of A, then the AND of both.
        /// </summary>
        public string GetKeyFor(FilterExpression filter)
        {
            AppendFilter = filter;
            return FilterText;
        }

        public FileNode FindItem(string name)
        {
            return null;
        }

        /// <summary>
        /// Same effect as assigning the current filter to Mode when it is not null, but the title
        /// is left alone.
        /// </summary>
        public void Reload()
        {
            RefreshPagesFor(CurrentFilter);
        }

        /// <summary>
        /// Starts a fresh page set for a filter: the pages are reset, the active source takes the
        /// filter and counts the matching records, and PageCount is set to the count divided by the
        /// page size, rounded up. Example: 25 records with page size 10 give 25 / 10 = 2, plus 1
        /// for the remainder of 5, so 3 pages. The pages themselves are loaded later by the shift
        /// and fetch methods.
        /// </summary>
        public void RefreshPagesFor(FilterExpression filter)
        {
            ResetPages();
            if ((FileSystemSyncView.IsInitialized == false))
            {
                SecondarySource.SetFilter(filter);
                itemCount = SecondarySource.CountRecords();
            }
            else
            {
                PrimarySource.SetFilter(filter);
                itemCount = PrimarySource.CountRecords();
            }

            int count = itemCount;
            // An unfiltered empty table still gets one empty page 0 and counts as one record, so
            // PageCount is 1 and the view shows an empty page. With a filter and no matches,
            // PageCount is 0 and no page is added.
            if ((filter == null) && (itemCount == 0))
            {
                SortableFileList3 page = new SortableFileList3();
                page.PageCount = 0;
                pages.Add(page);
                page.Items = new ObservableCollection<FileItem11>();
                page.SortedItems = new ObservableCollection<FileItem11>();
                count = 1;
            }

            // Uses the adjusted count, so the empty placeholder case also counts as a single page.
            singlePage = CurrentPageIndex >= count;
            // SetValue is called directly; the property callback then copies the value into
            // pageCount.
            SetValue(PageCountProperty, (count / CurrentPageIndex) + ((count % CurrentPageIndex > 0) ? 1 : 0));
        }

        /// <summary>
        /// Re-applies CurrentFilter to the active source without resetting pages or recounting, so
        /// PageCount and the loaded pages keep their old state.
        /// </summary>
        public void ApplyFilter()
        {
            if ((FileSystemSyncView.IsInitialized == false))
            {
                SecondarySource.SetFilter(CurrentFilter);
            }
            else
            {
                PrimarySource.SetFilter(CurrentFilter);
            }
        }

        /// <summary>
        /// Forgets all loaded pages and the window. In secondary mode, before clearing, every
        /// unpinned row of every page is gathered into pendingRows so it survives, and every row
        /// not gathered, meaning every pinned row, loses its Record; pinned rows stay in rowLookup
        /// and get a record back when their page loads again. Rows of the old buffer that page 0
        /// had merged into its Items come back through this scan. Primary mode leaves pendingRows
        /// as it is.
        /// </summary>
        public void ResetPages()
        {
            SortableFileList3.Reset();
            if ((FileSystemSyncView.IsInitialized == false))
            {
                if ((pendingRows == null))
                {
                    pendingRows = new ObservableCollection<FileItem11>();
                }
                else
                {
                    pendingRows.Clear();
                }

                foreach (SortableFileList3 page in pages)
                {
                    FileItem11[] unpinned = page.Items.Where(d => (d.IsPinned == false)).ToArray();
                    foreach (FileItem11 row in unpinned)
                    {
                        if ((pendingRows.Contains(row) == false))
                        {
                            pendingRows.Add(row);
                        }
                    }
                    foreach (FileItem11 row in page.Items)
                    {
                        if ((pendingRows.Contains(row) == false))
                        {
                            row.Record = null;
                        }
                    }
                }
            }

            // After this, allPagesLoaded is false and currentPage is null, so the next shift or
            // fetch starts again from page 0.
            pages.Clear();
            allPagesLoaded = false;
            if ((visiblePages != null))
            {
                visiblePages.Clear();
            }
            currentPage = null;
        }

        /// <summary>
        /// Returns an already loaded page by position; it loads nothing, so an index at or beyond
        /// Pages.Count throws.
        /// </summary>
        public IPageSource GetPage(int index)
        {
            return Pages[index];
        }

        /// <summary>
        /// Adds the row's record to the active source only when that source is an EntitySet that
        /// already has loaded or assigned values; for any other source nothing happens. DetachRow
        /// below does the same with removal.
        /// </summary>
        public void AttachRow(FileItem11 row)
        {
            if ((FileSystemSyncView.IsInitialized == false))
            {
                SecondarySource.AttachItem(row.Record as FolderRecord3);
            }
            else
            {
                PrimarySource.AttachItem(row.Record as FileRecord5);
            }
        }

        public void DetachRow(FileItem11 row)
        {
            if ((FileSystemSyncView.IsInitialized == false))
            {
                SecondarySource.DetachItem(row.Record as FolderRecord3);
            }
            else
            {
                PrimarySource.DetachItem(row.Record as FileRecord5);
            }
        }

        /// <summary>
        /// Loads every remaining page fully, with rows, and returns all their rows in page order.
        /// While neither LocalRecords nor RemoteRecords is set it returns an empty array without
        /// loading; when a fetch fails it returns null. Rows merged into page 0 from pendingRows
        /// are included.
        /// </summary>
        public IDocumentEntity[] GetDocuments()
        {
            if ((localRecords == null) && (remoteRecords == null))
            {
                return new IDocumentEntity[0];
            }

            List<FileItem11> rows = new List<FileItem11>();
            bool ok = true;
            while ((allPagesLoaded == false) && ok)
            {
                // LoadNextPages returns false once nothing more remains, which sets allPagesLoaded
                // and ends the loop; a failed fetch returns true with ok false, which ends it too.
                allPagesLoaded = !LoadNextPages(out ok);
            }
            if (ok)
            {
                foreach (SortableFileList3 page in pages)
                {
                    rows.AddRange(page.Items);
                }
                return rows.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Like GetDocuments, but through PrefetchNextPages, so pages come back with their record
        /// sequences set and Items empty; AddPage fills a page when it is needed. Page objects are
        /// created and inserted on the dispatcher thread even when this runs elsewhere.
        /// </summary>
        public IPageSource[] GetAllPages()
        {
            if ((localRecords == null) && (remoteRecords == null))
            {
                return new IPageSource[0];
            }

            List<SortableFileList3> result = new List<SortableFileList3>();
            bool ok = true;
            while ((allPagesLoaded == false) && ok)
            {
                allPagesLoaded = !PrefetchNextPages(out ok);
            }
            if (ok)
            {
                foreach (SortableFileList3 page in pages)
                {
                    result.Add(page);
                }
                return result.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Moves the window forward by ViewportPages and returns a copy of it. The shift continues
        /// after the last visible page, so successive calls return successive windows. Returns an
        /// empty array while no record override is set, and null when loading fails.
        /// </summary>
        public IPageSource[] GetVisiblePages()
        {
            if ((localRecords == null) && (remoteRecords == null))
            {
                return new IPageSource[0];
            }

            bool ok;
            ShiftWindowLocked(ViewportPages, out ok);
            if (ok)
            {
                List<SortableFileList3> result = new List<SortableFileList3>();
                foreach (SortableFileList3 page in VisiblePages)
                {
                    result.Add(page);
                }
                return result.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Moves the window of visible pages and returns how many pages it moved, negative for a
        /// backward move. Forward, it loads pages until the window can be filled or nothing more
        /// exists, appends them and trims the front; backward, it inserts earlier loaded pages in
        /// front and trims the tail. It changes visiblePages directly, so it belongs on the
        /// dispatcher thread; ShiftWindowLocked is the variant that moves there by itself.
        /// </summary>
        public int ShiftWindow(int offset, out bool ok)
        {
            ok = true;
            if ((offset == 0))
            {
                return 0;
            }

            int start;
            if ((offset > 0))
            {
                // First page after the current window, 0 when the window is empty; this call also
                // creates visiblePages while it is null.
                start = GetNextPageIndex();
                // Loads batches until start + offset pages exist, every page is loaded, or a fetch
                // fails.
                while (((start + offset > pages.Count) && (allPagesLoaded == false)) && ok)
                {
                    allPagesLoaded = !LoadNextPages(out ok);
                }
                if ((ok == false))
                {
                    return 0;
                }
                // Near the end the shift is shortened. Example: visible pages 0 to 2, offset 3,
                // and 5 pages in all: start is 3, 3 + 3 > 5, so offset becomes 2 and pages 3 and 4
                // are added.
                if ((start + offset > pages.Count))
                {
                    offset = pages.Count - start;
                }
                for (int i = start; i < start + offset; i++)
                {
                    visiblePages.Add(pages[i]);
                }
                // The front is trimmed so that only the last offset pages stay; in the example the
                // list 0, 1, 2, 3, 4 shrinks to 3, 4.
                while (((offset > 0) && (visiblePages.Count > offset)))
                {
                    visiblePages.RemoveAt(0);
                }
                // When no page exists at all, offset is 0 here and an empty page 0 is created and
                // shown, so the view is never left with zero pages.
                if ((pages.Count == 0))
                {
                    SortableFileList3 page = new SortableFileList3();
                    page.PageCount = 0;
                    pages.Add(page);
                    page.Items = new ObservableCollection<FileItem11>();
                    page.SortedItems = new ObservableCollection<FileItem11>();
                    visiblePages.Add(page);
                }
                return offset;
            }

            // A backward shift needs at least one visible page, since the position of the first
            // visible page is its starting point.
            int back = -offset;
            start = visiblePages[0].PageCount;
            // The shift is clamped so that it never goes before page 0.
            if ((back > start))
            {
                back = start;
            }
            // Example: visible pages 3, 4, 5 and offset -2 insert page 2 and then page 1 in front,
            // giving pages 1 to 5; the tail is then cut to the viewport size, so with a viewport
            // of 3 the window is 1, 2, 3 and -2 is returned.
            for (int i = start - 1; i >= start - back; i--)
            {
                visiblePages.Insert(0, pages[i]);
            }
            while ((visiblePages.Count > viewportPageCount))
            {
                visiblePages.RemoveAt(viewportPageCount);
            }
            return -back;
        }

        /// <summary>
        /// Same window move as ShiftWindow, but callable from any thread, and it loads through
        /// PrefetchNextPages, so newly added pages carry record sequences and have no rows until
        /// AddPage runs.
        /// </summary>
        public int ShiftWindowLocked(int offset, out bool ok)
        {
            ok = true;
            if ((offset == 0))
            {
                return 0;
            }
            // Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
            if (!this.Dispatcher.CheckAccess())
            {
                bool done = true;
                // A lambda cannot capture the method's own out parameter, so a local carries the
                // flag out of the nested call.
                int moved = (int)this.Dispatcher.Invoke(new Func<int>(() => ShiftWindowLocked(offset, out done)));
                ok = done;
                return moved;
            }

            // Every statement inside runs on the dispatcher thread; the lock on this instance also
            // excludes other code that locks the same pager.
            lock (this)
            {
                int start;
                if ((offset > 0))
                {
                    start = GetNextPageIndex();
                    while (((start + offset > pages.Count) && (allPagesLoaded == false)) && ok)
                    {
                        allPagesLoaded = !PrefetchNextPages(out ok);
                    }
                    if ((ok == false))
                    {
                        return 0;
                    }
                    if ((start + offset > pages.Count))
                    {
                        offset = pages.Count - start;
                    }
                    // The append goes through AppendVisiblePages, which trims the front and adds
                    // the empty placeholder page just as ShiftWindow does.
                    AppendVisiblePages(start, offset);
                    return offset;
                }

                int back = -offset;
                start = visiblePages[0].PageCount;
                if ((back > start))
                {
                    back = start;
                }
                for (int i = start - 1; i >= start - back; i--)
                {
                    visiblePages.Insert(0, pages[i]);
                }
                while ((visiblePages.Count > viewportPageCount))
                {
                    visiblePages.RemoveAt(viewportPageCount);
                }
                return -back;
            }
        }

        /// <summary>
        /// Returns the position after the last visible page, or 0 when no page is visible, and
        /// creates the window collection on first use. Example: a window whose last page has
        /// PageCount 4 gives 5. Off the dispatcher thread it re-runs itself there.
        /// </summary>
        private int GetNextPageIndex()
        {
            if ((this.Dispatcher.CheckAccess() == false))
            {
                return (int)this.Dispatcher.Invoke(new CountHandler(GetNextPageIndex), new object[0]);
            }

            int index = 0;
            if ((visiblePages == null))
            {
                visiblePages = new ObservableCollection<SortableFileList3>();
            }
            else if ((visiblePages.Count > 0))
            {
                index = visiblePages[(visiblePages.Count - 1)].PageCount + 1;
            }
            return index;
        }

        /// <summary>
        /// Dispatcher-side part of a forward shift: appends pages start to start + count - 1, keeps
        /// only the last count pages, and adds an empty page 0 when no page exists at all.
        /// </summary>
        private void AppendVisiblePages(int start, int count)
        {
            if ((this.Dispatcher.CheckAccess() == false))
            {
                this.Dispatcher.Invoke(new AppendPagesHandler(AppendVisiblePages), new object[] { start, count });
            }
            else
            {
                for (int i = start; i < start + count; i++)
                {
                    visiblePages.Add(pages[i]);
                }
                while (((count > 0) && (visiblePages.Count > count)))
                {
                    visiblePages.RemoveAt(0);
                }
                if ((pages.Count == 0))
                {
                    SortableFileList3 page = new SortableFileList3();
                    page.PageCount = 0;
                    pages.Add(page);
                    page.Items = new ObservableCollection<FileItem11>();
                    page.SortedItems = new ObservableCollection<FileItem11>();
                    visiblePages.Add(page);
                }
            }
        }

        /// <summary>
        /// Loads up to prefetchPages pages with rows, each continuing after the last record of the
        /// previous page. Returns true while more pages may follow and false when nothing remains;
        /// after a failed fetch it returns true with ok false, so callers test ok before the
        /// result. Example: page size 10, prefetchPages 3, PageCount 5: the first call adds pages 0
        /// to 2 and returns 3 == 3 and 3 &lt; 5, so true; the second adds pages 3 and 4, and if
        /// page 4 holds fewer than 10 records it returns false.
        /// </summary>
        private bool LoadNextPages(out bool ok)
        {
            ok = true;
            // A null active source ends loading without setting ok to false.
            if ((FileSystemSyncView.IsInitialized && (PrimarySource == null))
                || ((FileSystemSyncView.IsInitialized == false) && (SecondarySource == null)))
            {
                return false;
            }
            // All counted pages are already loaded; this reads PageCount through the
            // dispatcher-aware getter.
            if ((pages.Count == PageCount))
            {
                return false;
            }

            FileFilter last = null;
            if ((pages != null) && (pages.Count > 0))
            {
                // Filter holds the last record of the previous page, prefetched pages included.
                // FetchRecords continues after it, so pages chain without overlapping.
                last = pages[(pages.Count - 1)].Filter;
            }

            int loaded = 0;
            while ((loaded < prefetchPages))
            {
                List<FileFilter> records = new List<FileFilter>();
                if ((FileSystemSyncView.IsInitialized == false))
                {
                    // On the first page the cursor is null, so no continuation predicate applies
                    // and the source starts from its first ordered record.
                    IEnumerable<FolderRecord3> folders = SecondarySource.FetchRecords(last, out ok);
                    if ((ok == false))
                    {
                        return true;
                    }
                    // Deleted records are filtered out before Take, so a page still holds up to a
                    // full page of live records.
                    folders = folders.Where(d => (d.IsDeleted == false)).Take(CurrentPageIndex);
                    foreach (FolderRecord3 folder in folders)
                    {
                        records.Add(folder);
                    }
                }
                else
                {
                    IEnumerable<FileRecord5> files = PrimarySource.FetchRecords(last, out ok);
                    if ((ok == false))
                    {
                        return true;
                    }
                    files = files.Where(d => (d.IsDeleted == false)).Take(CurrentPageIndex);
                    // Enumerating runs the deferred query. If it throws part way, a warning box is
                    // shown, and the records read so far still form the page.
                    try
                    {
                        foreach (FileRecord5 file in files)
                        {
                            records.Add(file);
                        }
                    }
                    catch
                    {
                        MessageBox.Show(Resources.StringResources.ForeignObjNullWarning);
                    }
                }

                // An empty fetch means the previous page was the last, so no empty page is added.
                if ((records.Count == 0))
                {
                    return false;
                }

                SortableFileList3 page = new SortableFileList3();
                page.IsLoaded = true;
                // The page's position equals the current page count, so positions run 0, 1, 2 and
                // onward in list order.
                page.PageCount = pages.Count;
                last = records[(records.Count - 1)];
                page.SortColumn = RootIndex;
                // Sort state for the page's root column; IsAscending picks the direction.
                page.SortDirections[RootIndex] = IsAscending ? SortableFileList3.SortDirection.Ascending : SortableFileList3.SortDirection.Descending;
                page.QueryContext = QueryContext;
                page.State = this;
                // PreviousItem and FocusedItem wrap the last and first record of the page.
                // Filter, set below, keeps the last record as the cursor for the next load.
                page.PreviousItem = new FileItem11(last);
                page.FocusedItem = new FileItem11(records[0]);
                page.Items = new ObservableCollection<FileItem11>();
                foreach (FileFilter record in records)
                {
                    FileItem11 row;
                    // A pinned record reuses the row mapped under its key, with the fresh record
                    // swapped in, or gets a new row that is mapped for later loads.
                    if (record.IsPinned)
                    {
                        if (rowLookup.TryGetValue(record._2081337549.ToString(), out row))
                        {
                            row.Record = record;
                        }
                        else
                        {
                            row = new FileItem11(record);
                            rowLookup.Add(record._2081337549.ToString(), row);
                        }
                    }
                    else
                    {
                        // Unpinned records get a new row on every load, so their row objects do
                        // not survive a reload.
                        row = new FileItem11(record);
                    }
                    // Each row keeps a back reference to the page that owns it.
                    row.page = page;
                    if ((FileSystemSyncView.IsInitialized == false))
                    {
                        row.Source = SecondarySource;
                    }
                    else
                    {
                        row.Source = PrimarySource;
                    }
                    // Rows flagged as deleted are created, and mapped when pinned, but not shown
                    // on the page.
                    if ((row.IsDeleted == false))
                    {
                        page.Items.Add(row);
                    }
                }

                // Page 0 takes the pending buffer itself as FilteredItems, not a copy, and shows
                // its undeleted rows; later changes to pendingRows therefore show up in page 0's
                // filtered list.
                if ((page.PageCount == 0) && (pendingRows != null))
                {
                    page.FilteredItems = pendingRows;
                    foreach (FileItem11 row in pendingRows)
                    {
                        if ((row.IsDeleted == false) && (page.Items.Contains(row) == false))
                        {
                            page.Items.Add(row);
                        }
                    }
                }

                pages.Add(page);
                // The cursor is stored on the page, so the next call resumes after this page even
                // when other code runs in between.
                page.Filter = last;
                loaded++;
                // A page shorter than the page size is the last one; returning false lets the
                // caller mark all pages as loaded.
                if ((records.Count < pageSize))
                {
                    return false;
                }
            }

            // After a full batch, more pages are expected only while fewer than pageCount pages
            // exist.
            return (loaded == prefetchPages) && (pages.Count < pageCount);
        }

        /// <summary>
        /// Counterpart of LoadNextPages that only fetches record sequences: each page stores its
        /// filtered, size-limited query without creating rows, and AddPage builds the rows later.
        /// Page objects are created and inserted through the dispatcher, while the queries run on
        /// the calling thread. The return value and ok follow the same rules as in LoadNextPages.
        /// </summary>
        private bool PrefetchNextPages(out bool ok)
        {
            ok = true;
            if ((FileSystemSyncView.IsInitialized && (PrimarySource == null))
                || ((FileSystemSyncView.IsInitialized == false) && (SecondarySource == null)))
            {
                return false;
            }
            if ((pages.Count == PageCount))
            {
                return false;
            }

            FileFilter last = null;
            if ((pages != null) && (pages.Count > 0))
            {
                last = pages[(pages.Count - 1)].Filter;
            }

            int loaded = 0;
            while ((loaded < prefetchPages))
            {
                int count = 0;
                // The page is created through the dispatcher because this method can run off the
                // UI thread, from GetAllPages.
                SortableFileList3 page = CreatePage();
                if ((FileSystemSyncView.IsInitialized == false))
                {
                    IEnumerable<FolderRecord3> folders = SecondarySource.FetchRecords(last, out ok);
                    if ((ok == false))
                    {
                        return true;
                    }
                    folders = folders.Where(d => (d.IsDeleted == false)).Take(CurrentPageIndex);
                    // The stored sequences are deferred queries: this check, the walk below and a
                    // later AddPage each run the query again.
                    if ((folders.FirstOrDefault() == null))
                    {
                        return false;
                    }
                    page.FolderRecords = folders;
                    // The walk only finds the last record, which becomes the next cursor, and
                    // counts records for the short-page test.
                    foreach (FolderRecord3 folder in folders)
                    {
                        last = folder;
                        count++;
                    }
                }
                else
                {
                    IEnumerable<FileRecord5> files = PrimarySource.FetchRecords(last, out ok);
                    if ((ok == false))
                    {
                        return true;
                    }
                    files = files.Where(d => (d.IsDeleted == false)).Take(CurrentPageIndex);
                    if ((files.FirstOrDefault() == null))
                    {
                        return false;
                    }
                    page.FileRecords = files;
                    foreach (FileRecord5 file in files)
                    {
                        last = file;
                        count++;
                    }
                }

                // Insertion assigns the page its position; the cursor is set afterwards on the
                // same object.
                InsertPage(page);
                page.Filter = last;
                loaded++;
                if ((count < pageSize))
                {
                    return false;
                }
            }

            return (loaded == prefetchPages) && (pages.Count < pageCount);
        }

        /// <summary>
        /// Creates a page on the dispatcher thread, re-invoking itself there when called from
        /// elsewhere.
        /// </summary>
        private SortableFileList3 CreatePage()
        {
            if ((this.Dispatcher.CheckAccess() == false))
            {
                return (SortableFileList3)this.Dispatcher.Invoke(new CreatePageHandler(CreatePage), new object[0]);
            }
            return new SortableFileList3();
        }

        /// <summary>
        /// Gives a prefetched page its position, sort state, context and an empty Items list, then
        /// appends it to pages, always on the dispatcher thread.
        /// </summary>
        private void InsertPage(SortableFileList3 page)
        {
            if ((this.Dispatcher.CheckAccess() == false))
            {
                this.Dispatcher.Invoke(new AddPageHandler(InsertPage), new object[] { page });
            }
            else
            {
                page.PageCount = pages.Count;
                page.SortColumn = RootIndex;
                page.SortDirections[RootIndex] = IsAscending ? SortableFileList3.SortDirection.Ascending : SortableFileList3.SortDirection.Descending;
                page.QueryContext = QueryContext;
                page.State = this;
                page.Items = new ObservableCollection<FileItem11>();
                pages.Add(page);
            }
        }

        /// <summary>
        /// Turns a prefetched page into a page with rows by enumerating its stored record sequence.
        /// A page already loaded is left alone, and IsLoaded is set before any work, so a page
        /// whose stored sequence is null stays marked as loaded with empty Items. Rows are created
        /// as in LoadNextPages. FocusedItem and PreviousItem are set to the first and last shown
        /// rows themselves, and page 0 also merges the pending buffer.
        /// </summary>
        public void AddPage(IPageSource page)
        {
            if (page.IsLoaded)
            {
                return;
            }

            // The IPageSource must be a SortableFileList3; any other implementation gives null
            // here.
            SortableFileList3 list = page as SortableFileList3;
            list.IsLoaded = true;
            List<FileFilter> records = new List<FileFilter>();
            if ((FileSystemSyncView.IsInitialized == false))
            {
                if ((list.FolderRecords == null))
                {
                    return;
                }
                foreach (FolderRecord3 folder in list.FolderRecords)
                {
                    records.Add(folder);
                }
            }
            else
            {
                if ((list.FileRecords == null))
                {
                    return;
                }
                try
                {
                    // The deferred query runs again here; an exception part way shows a warning
                    // and keeps the rows read so far.
                    foreach (FileRecord5 file in list.FileRecords)
                    {
                        records.Add(file);
                    }
                }
                catch
                {
                    MessageBox.Show(Resources.StringResources.ForeignObjNullWarning);
                }
            }

            FileItem11 row;
            foreach (FileFilter record in records)
            {
                if (record.IsPinned)
                {
                    if (rowLookup.TryGetValue(record._2081337549.ToString(), out row))
                    {
                        row.Record = record;
                    }
                    else
                    {
                        row = new FileItem11(record);
                        rowLookup.Add(record._2081337549.ToString(), row);
                    }
                }
                else
                {
                    row = new FileItem11(record);
                }
                row.page = list;
                if ((FileSystemSyncView.IsInitialized == false))
                {
                    row.Source = SecondarySource;
                }
                else
                {
                    row.Source = PrimarySource;
                }
                if ((row.IsDeleted == false))
                {
                    list.Items.Add(row);
                }
            }

            // Without rows, FocusedItem and PreviousItem keep whatever values the page already
            // had.
            if ((list.Items.Count > 0))
            {
                list.FocusedItem = list.Items[0];
                list.PreviousItem = list.Items[(list.Items.Count - 1)];
            }

            if ((list.PageCount == 0) && (pendingRows != null))
            {
                list.FilteredItems = pendingRows;
                foreach (FileItem11 pending in pendingRows)
                {
                    if ((pending.IsDeleted == false) && (list.Items.Contains(pending) == false))
                    {
                        list.Items.Add(pending);
                    }
                }
            }
        }

        /// <summary>
        /// Points an item at the active source and, when that source finds a live record with the
        /// key, at that record. When no record is found the item keeps its old record but still
        /// gets the source.
        /// </summary>
        public void BindRow(FileItem11 item, string recordId)
        {
            RecordSourceBase source = null;
            if ((FileSystemSyncView.IsInitialized == false))
            {
                source = SecondarySource;
            }
            else
            {
                source = PrimarySource;
            }
            if ((source != null))
            {
                FileFilter record = source.FindRecord(recordId);
                if ((record != null))
                {
                    item.Record = record;
                }
                item.Source = source;
            }
        }

        /// <summary>
        /// Finds a record by key in the active source and returns its row: the row mapped in
        /// rowLookup with the record swapped in, or a new row that is then mapped. Unlike page
        /// loading, any found record is mapped here, pinned or not. Returns null when there is no
        /// source or no matching record.
        /// </summary>
        public FileItem11 FindRow(string recordId)
        {
            RecordSourceBase source = null;
            if ((FileSystemSyncView.IsInitialized == false))
            {
                source = SecondarySource;
            }
            else
            {
                source = PrimarySource;
            }
            if ((source == null))
            {
                return null;
            }

            FileFilter record = source.FindRecord(recordId);
            if ((record == null))
            {
                return null;
            }

            FileItem11 row;
            if (rowLookup.TryGetValue(record._2081337549.ToString(), out row))
            {
                row.Record = record;
            }
            else
            {
                row = new FileItem11(record);
                rowLookup.Add(record._2081337549.ToString(), row);
            }
            row.Source = source;
            return row;
        }

        /// <summary>
        /// Installs a fresh LogPager as the active pager, then either drops the cached log data or
        /// commits every row of this pager, and finally empties the static row map.
        /// </summary>
        public void SetAutoSave(bool keepChanges)
        {
            FileSystemSyncView.ActivePager = new LogPager();
            if ((keepChanges == false))
            {
                FileSystemVShellDataContext.Instance.LogCache = null;
            }
            else
            {
                // AllRows restarts at page 0 and loads pages as it goes, so every row of this
                // pager is committed and has its Filters cleared.
                foreach (FileItem11 row in AllRows)
                {
                    row.Commit();
                    row.Filters = null;
                }
                FileSystemVShellDataContext.Instance.IsModified = false;
            }
            // The map is static, so clearing it also affects the new pager installed above.
            rowLookup.Clear();
        }
        #endregion

        #region Nested Types
        /// <summary>
        /// Non-generic base shared by both record sources, so BindRow and FindRow can hold either
        /// one in a single variable and call FindRecord on it.
        /// </summary>
        public abstract class RecordSourceBase
            :
            IQueryCopy
        {
            public abstract FileFilter FindRecord(string recordId);

            public override string SourceName
            {
                get
                {
                    return "__343984436";
                }
            }

            public override string SourceTag
            {
                get
                {
                    return "__343984436";
                }
            }

            protected RecordSourceBase()
            {
            }
        }

        /// <summary>
        /// Detail node that produces no filter: CreateFilter returns null, the name overload
        /// resolves to an empty path, and the node overloads hand resolution to the child node's
        /// own sort context.
        /// </summary>
        public class DetailClause
            :
            IQueryCopy
        {
            public override string SourceName
            {
                get
                {
                    return "__343984436";
                }
            }

            public override string SourceTag
            {
                get
                {
                    return "__343984436";
                }
            }

            public override FilterExpression CreateFilter()
            {
                return null;
            }

            private FileNode[] fields = null;

            #region Constructors
            public DetailClause(FileNode[] fields)
            {
                this.fields = fields;
            }
            #endregion

            /// <summary>
            /// The copy shares the fields array and the parameter expression with the instance it
            /// was cloned from.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new DetailClause(fields)
                {
                    ParameterExpr = ParameterExpr
                };
            }

            public override string ResolveFieldPath(
                RecordBase item,
                string Name,
                ref int depth,
                ref bool isMember,
                out bool needsPrefix,
                out bool ok)
            {
                // Counts one level of depth and reports success with an empty path; isMember is
                // left unchanged.
                ok = true;
                needsPrefix = true;
                ++depth;
                return "";
            }

            public override string ResolveFieldPath(
                RecordBase item,
                FileNode node,
                ref int depth,
                ref bool isMember,
                out bool needsPrefix,
                out bool ok)
            {
                // The depth is raised before delegating, so the child sees this node's level
                // included.
                ++depth;
                return node.Child.SortContext.ResolveFieldPath(item, node.Child,
                    ref depth, ref isMember, out needsPrefix, out ok);
            }

            public override string ResolveFieldPath(
                RecordBase item,
                FileNode node,
                bool Prefix,
                ref int depth,
                ref bool isMember,
                out bool needsPrefix,
                out bool ok)
            {
                ++depth;
                return node.Child.SortContext.ResolveFieldPath(item, node.Child,
                    Prefix, ref depth, ref isMember, out needsPrefix, out ok);
            }
        }

        /// <summary>
        /// Generic base for the record queries. An instance holds the data sequence, the current
        /// filter as an expression and as a compiled delegate, and the text key of that filter. The
        /// static caches and the shared predicate exist once per closed generic type, so
        /// FileRecord5 and FolderRecord3 sources never see each other's, while all instances of one
        /// record type share them.
        /// </summary>
        public abstract class RecordSource<TRecord>
            :
            RecordSourceBase where TRecord : FileFilter
        {
            public abstract IEnumerable<TRecord> FetchRecords(FileFilter last, out bool ok);

            /// <summary>
            /// Assigned by PrimarySource or SecondarySource every time those are read; its runtime
            /// type decides between expression-based and delegate-based querying below.
            /// </summary>
            public IEnumerable<TRecord> Source = null;
            /// <summary>
            /// Parameter used when no filter exists, created once per instance so that the
            /// continuation predicate cache can match it by identity.
            /// </summary>
            protected ParameterExpression parameterNode = null;
            protected FilterExpression appliedFilter = null;
            protected FilterExpression lastFilter = null;
            protected Expression<Func<TRecord, bool>> filterExpression = null;
            protected Func<TRecord, bool> filterFunc = null;
            public string FilterKey = "";
            /// <summary>
            /// Dictionary keys cannot be null, so this single instance stands for the null filter
            /// in filterCache.
            /// </summary>
            private static FilterExpression emptyFilterKey = new LogEntryFilter();
            /// <summary>
            /// Entries are ArrayLists with fixed slots: filterCache holds the expression, the
            /// FilterKey text and the delegate; keyCache holds the predicate, the delegate and the
            /// parameter.
            /// </summary>
            protected static Dictionary<FilterExpression, ArrayList> filterCache = new Dictionary<FilterExpression, ArrayList>();
            protected static Dictionary<string, ArrayList> keyCache = new Dictionary<string, ArrayList>();
            /// <summary>
            /// AND of every filter appended through ComposeFilterText; SetFilter and FindRecord
            /// combine it with the current filter.
            /// </summary>
            protected static Expression<Func<TRecord, bool>> sharedPredicate = null;
            protected static Func<TRecord, bool> sharedFunc = null;

            #region Constructors
            public RecordSource()
            {
            }
            #endregion

            /// <summary>
            /// Gates CommitChanges, DiscardChanges, InsertOnSubmit and DeleteRecord.
            /// </summary>
            public bool IsQueryable
            {
                get
                {
                    return (Source is IQueryable<TRecord>)
                                || (Source is List<TRecord>);
                }
            }

            /// <summary>
            /// Fresh filter object that BuildPredicate parses key text into.
            /// </summary>
            public override FilterExpression CreateFilter()
            {
                return new LogEntryFilter();
            }

            /// <summary>
            /// Builds the continuation predicate that restricts a query to records after the given
            /// record, in expression and compiled form; with no record, as on the first page, both
            /// outputs stay null. The key text from BuildKeyFilter and the record's _2081337549
            /// value form the cache key. A cached entry is reused only when it was built with the
            /// same ParameterExpression, because expression bodies can be joined only when they
            /// refer to the same parameter object.
            /// </summary>
            protected virtual void BuildPredicate(
                FileFilter record,
                string[] Keys,
                ParameterExpression parameter,
                out Expression<Func<TRecord, bool>> predicate,
                out Func<TRecord, bool> compiled,
                out bool ok)
            {
                ok = true;
                predicate = null;
                compiled = null;
                if ((record != null))
                {
                    string keyFilter = BuildKeyFilter(record, Keys, out ok);
                    if ((ok == false))
                    {
                        return;
                    }

                    // Shape of the key: a record value R and key text T give the string R_(T).
                    string cacheKey = record._2081337549 + "_(" + keyFilter + ")";
                    ArrayList values = null;
                    if ((keyCache.TryGetValue(cacheKey, out values) == false)
                        || ((values[2] as ParameterExpression) != parameter))
                    {
                        FilterExpression filter = CreateFilter();
                        FilterExpression parsed = ParseInto(filter, keyFilter);
                        // ParseInto must fill the given filter and return it; any other result
                        // leaves both outputs null while ok stays true.
                        if ((parsed != null) && ReferenceEquals(filter, parsed))
                        {
                            // The record is embedded as a constant, so the predicate compares each
                            // candidate with this particular record.
                            ConstantExpression constant = Expression.Constant(record);
                            string text;
                            Expression body = parsed.ToExpression(parameter, constant, false, out text);
                            predicate = Expression.Lambda<Func<TRecord, bool>>(body, parameter);
                            compiled = predicate.Compile();
                            // A new key gets a fresh entry; an existing one, reached here because
                            // its parameter differed, has all three slots replaced.
                            if ((values == null))
                            {
                                values = new ArrayList();
                                values.Add(predicate);
                                values.Add(compiled);
                                values.Add(parameter);
                                keyCache.Add(cacheKey, values);
                            }
                            else
                            {
                                values[0] = predicate;
                                values[1] = compiled;
                                values[2] = parameter;
                            }
                        }
                    }
                    else
                    {
                        predicate = values[0] as Expression<Func<TRecord, bool>>;
                        compiled = values[1] as Func<TRecord, bool>;
                    }
                }
            }

            /// <summary>
            /// Maps a column name to the member path used in filter text or, for the date column,
            /// to the record's own value. Member paths start with a fixed leading member, then the
            /// context's Path, then the column's member, and isMember is set for every known name.
            /// The date case formats the resolved record's value with an invariant pattern down to
            /// milliseconds plus a Utc suffix, and sets needsPrefix false since the result is a
            /// literal. Unknown names set ok to false and return an empty string.
            /// </summary>
            public override string ResolveFieldPath(
                RecordBase item,
                string Name,
                ref int depth,
                ref bool isMember,
                out bool needsPrefix,
                out bool ok)
            {
                needsPrefix = true;
                ok = true;
                // Resolved through Path before the switch; only the date case reads it.
                TRecord record = ResolveRecord(item, false);
                switch (Name)
                {
                    case "LogID":
                        isMember = true;
                        return "_2049591891." + Path + "_2081337549";
                    case "AccessorID":
                        isMember = true;
                        return "_2049591891." + Path + "__786262904";
                    case "StorageID":
                        isMember = true;
                        return "_2049591891." + Path + "_904802850";
                    case "LogDateTime":
                        needsPrefix = false;
                        isMember = true;
                        return record._773579376.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture)
                            + " Utc";
                    case "LogLevel":
                        isMember = true;
                        return "_2049591891." + Path + "_1967059228";
                    case "LogMsg":
                        isMember = true;
                        return "_2049591891." + Path + "__1971752838";
                }

                ok = false;
                return "";
            }

            /// <summary>
            /// Node overload that includes the leading member by default.
            /// </summary>
            public override string ResolveFieldPath(
                RecordBase item,
                FileNode node,
                ref int depth,
                ref bool isMember,
                out bool needsPrefix,
                out bool ok)
            {
                return ResolveFieldPath(item, node, true,
                    ref depth, ref isMember, out needsPrefix, out ok);
            }

            /// <summary>
            /// Node-based resolution; Prefix decides whether the fixed leading member starts the
            /// path. The two reference columns set the child context's Path to this Path plus the
            /// reference member and a dot, resolve the child without prefix, and add the leading
            /// member afterwards when the child asks for it. Example: a child result X under the
            /// access reference, with Prefix true and needsPrefix returned true, gives
            /// _2049591891.X. A null child node or a failed child resolution returns null with ok
            /// false.
            /// </summary>
            public override string ResolveFieldPath(
                RecordBase item,
                FileNode node,
                bool Prefix,
                ref int depth,
                ref bool isMember,
                out bool needsPrefix,
                out bool ok)
            {
                needsPrefix = true;
                ok = true;
                RecordBase container = item;
                // Under a group-only column source, ResolveRecord reads only the last path segment
                // instead of walking the whole path.
                bool last = (node.ColumnSource != null) ? node.ColumnSource.IsGroupOnly : false;
                TRecord record = ResolveRecord(container, last);
                string inner;
                string filter2;
                switch (node.Name)
                {
                    case "LogID":
                        isMember = true;
                        if (Prefix)
                        {
                            return "_2049591891." + Path + "_2081337549";
                        }
                        return Path + "_2081337549";
                    case "AccessorID":
                        isMember = true;
                        if (Prefix)
                        {
                            return "_2049591891." + Path + "__786262904";
                        }
                        return Path + "__786262904";
                    case "StorageID":
                        isMember = true;
                        if (Prefix)
                        {
                            return "_2049591891." + Path + "_904802850";
                        }
                        return Path + "_904802850";
                    case "LogDateTime":
                        needsPrefix = false;
                        isMember = true;
                        return record._773579376.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture)
                            + " Utc";
                    case "LogLevel":
                        isMember = true;
                        if (Prefix)
                        {
                            return "_2049591891." + Path + "_1967059228";
                        }
                        return Path + "_1967059228";
                    case "LogMsg":
                        isMember = true;
                        if (Prefix)
                        {
                            return "_2049591891." + Path + "__1971752838";
                        }
                        return Path + "__1971752838";
                    case "AccessIdentityRef":
                        if ((node.Child == null))
                        {
                            ok = false;
                            return null;
                        }

                        ++depth;
                        // This assignment changes the child context's Path for all later calls on
                        // it, not just this one.
                        node.Child.SortContext.Path = Path + "_679058750.";
                        if (Prefix)
                        {
                            inner = node.Child.SortContext.ResolveFieldPath(record, node.Child, false,
                                ref depth, ref isMember, out needsPrefix, out ok);
                            filter2 = needsPrefix ? "_2049591891." + inner : inner;
                        }
                        else
                        {
                            filter2 = node.Child.SortContext.ResolveFieldPath(record, node.Child, false,
                                ref depth, ref isMember, out needsPrefix, out ok);
                        }

                        if ((ok == false))
                        {
                            return null;
                        }

                        return filter2;
                    case "SecurityStorageRef":
                        if ((node.Child == null))
                        {
                            ok = false;
                            return null;
                        }

                        ++depth;
                        node.Child.SortContext.Path = Path + "_219928317.";
                        if (Prefix)
                        {
                            inner = node.Child.SortContext.ResolveFieldPath(record, node.Child, false,
                                ref depth, ref isMember, out needsPrefix, out ok);
                            filter2 = needsPrefix ? "_2049591891." + inner : inner;
                        }
                        else
                        {
                            filter2 = node.Child.SortContext.ResolveFieldPath(record, node.Child, false,
                                ref depth, ref isMember, out needsPrefix, out ok);
                        }

                        if ((ok == false))
                        {
                            return null;
                        }

                        return filter2;
                }

                ok = false;
                return "";
            }

            /// <summary>
            /// Finds the record that a path points at, starting from the given item and reading
            /// properties by reflection; an empty or blank Path returns the item itself. Example:
            /// Path A.B. trims to A.B; with last false the result is item.A.B, with last true it is
            /// item.B. The result is cast to TRecord, giving null for any other type.
            /// </summary>
            protected TRecord ResolveRecord(RecordBase item, bool last)
            {
                if ((Path.Trim() == ""))
                {
                    return (item as TRecord);
                }

                string[] paths = Path.TrimEnd('.').Split('.');
                object result = item;
                if ((last == true))
                {
                    var pi = result.GetType().GetProperty(paths[(paths.Length - 1)]);
                    result = pi.GetValue(result, null);
                }
                else
                {
                    for (int i = 0; (i < paths.Length); i++)
                    {
                        var pi = result.GetType().GetProperty(paths[i]);
                        result = pi.GetValue(result, null);
                    }
                }

                return (result as TRecord);
            }

            /// <summary>
            /// Applies the filter, reusing a cached build when one exists.
            /// </summary>
            public void SetFilter(FilterExpression filter)
            {
                SetFilter(filter, false);
            }

            /// <summary>
            /// Stores the filter and sets filterExpression, filterFunc and FilterKey for it, from
            /// the static cache or by building them; force rebuilds and replaces any cached entry.
            /// Without a shared predicate the filter is used alone, and a null filter means no
            /// filtering. With a shared predicate the result is (not IsHidden or shared) and
            /// filter, or only the first part when the filter is null, so hidden records must
            /// satisfy the shared predicate while visible ones pass that part.
            /// </summary>
            public void SetFilter(FilterExpression filter, bool force)
            {
                appliedFilter = filter;
                ArrayList values = null;
                FilterExpression key = (filter != null) ? filter : emptyFilterKey;
                if (force || (filterCache.TryGetValue(key, out values) == false))
                {
                    values = new ArrayList();
                    Expression<Func<TRecord, bool>> expression;
                    if ((filter != null))
                    {
                        // The shared predicate's parameter is reused when one exists, so its body
                        // and the filter body can be joined into one lambda.
                        ParameterExpression d = (sharedPredicate == null)
                            ? Expression.Parameter(typeof(TRecord), "d")
                            : sharedPredicate.Parameters[0];
                        // ToExpression also writes the filter's text key into FilterKey; a null
                        // filter leaves FilterKey at its previous value, and the Mode setter
                        // clears the title after a null filter.
                        Expression body = filter.ToExpression(d, out FilterKey);
                        expression = Expression.Lambda<Func<TRecord, bool>>(body, d);
                    }
                    else
                    {
                        expression = null;
                    }

                    if ((sharedPredicate == null))
                    {
                        filterExpression = expression;
                        filterFunc = (filterExpression == null) ? null : filterExpression.Compile();
                    }
                    else if ((expression != null))
                    {
                        ParameterExpression par = sharedPredicate.Parameters[0];
                        UnaryExpression visible = Expression.Not(Expression.PropertyOrField(par, "IsHidden"));
                        BinaryExpression domainFilter = Expression.OrElse(visible, sharedPredicate.Body);
                        filterExpression = Expression.Lambda<Func<TRecord, bool>>(
                            Expression.AndAlso(domainFilter, expression.Body), par);
                        filterFunc = filterExpression.Compile();
                    }
                    else
                    {
                        ParameterExpression par = sharedPredicate.Parameters[0];
                        UnaryExpression visible = Expression.Not(Expression.PropertyOrField(par, "IsHidden"));
                        BinaryExpression domainFilter = Expression.OrElse(visible, sharedPredicate.Body);
                        filterExpression = Expression.Lambda<Func<TRecord, bool>>(domainFilter, par);
                        filterFunc = filterExpression.Compile();
                    }

                    values.Add(filterExpression);
                    values.Add(FilterKey);
                    values.Add(filterFunc);
                    // Without force this point is reached only on a cache miss, so Add never meets
                    // an existing key.
                    if ((force == false) || (filterCache.ContainsKey(key) == false))
                    {
                        filterCache.Add(key, values);
                    }
                    else
                    {
                        filterCache[key] = values;
                    }
                }
                else
                {
                    // On a cache hit all three values, FilterKey included, come from the entry,
                    // which may have been built by another instance of the same record type.
                    filterExpression = values[0] as Expression<Func<TRecord, bool>>;
                    FilterKey = values[1] as string;
                    filterFunc = values[2] as Func<TRecord, bool>;
                }

                lastFilter = filter;
            }

            /// <summary>
            /// Static. Folds a filter into the shared predicate of this record type and returns its
            /// text; a null filter clears the shared predicate and the filter cache and returns an
            /// empty string. Otherwise the cache is cleared, because its entries were built with
            /// the old shared predicate, and the new filter is ANDed to it on the same parameter.
            /// Example: appending A and then B leaves the shared predicate as A and B, compiled
            /// again after each call.
            /// </summary>
            public static string ComposeFilterText(FilterExpression filter)
            {
                if ((filter == null))
                {
                    if ((filterCache != null))
                    {
                        filterCache.Clear();
                    }
                    sharedPredicate = null;
                    sharedFunc = null;
                    return "";
                }

                if ((filterCache != null))
                {
                    filterCache.Clear();
                }

                string filterText;
                if ((sharedPredicate == null))
                {
                    ParameterExpression d = Expression.Parameter(typeof(TRecord), "d");
                    Expression body = filter.ToExpression(d, true, out filterText);
                    sharedPredicate = Expression.Lambda<Func<TRecord, bool>>(body, d);
                    sharedFunc = sharedPredicate.Compile();
                }
                else
                {
                    ParameterExpression parameter = sharedPredicate.Parameters[0];
                    Expression formingExpression = filter.ToExpression(parameter, true, out filterText);
                    BinaryExpression bd = Expression.AndAlso(sharedPredicate.Body, formingExpression);
                    sharedPredicate = Expression.Lambda<Func<TRecord, bool>>(bd, parameter);
                    sharedFunc = sharedPredicate.Compile();
                }

                return filterText;
            }

            /// <summary>
            /// Removes one cached filter build, so the next SetFilter for that key builds it again.
            /// </summary>
            public void RemoveFilter(FilterExpression key)
            {
                filterCache.Remove(key);
            }

            /// <summary>
            /// Counts records matching the current filter, using the expression for queryable
            /// sources, so the provider evaluates it, and the compiled delegate for in-memory
            /// sequences. Any exception is shown in a message box and counted as zero, which
            /// RefreshPagesFor then treats like an empty result.
            /// </summary>
            public int CountRecords()
            {
                int count;
                try
                {
                    if ((filterExpression == null))
                    {
                        if ((Source is IQueryable<TRecord>))
                        {
                            count = Source.AsQueryable().Select(d => d).Count();
                        }
                        else
                        {
                            count = Source.Select(d => d).Count();
                        }
                    }
                    else
                    {
                        if ((Source is IQueryable<TRecord>))
                        {
                            count = Source.AsQueryable().Select(d => d).Where(filterExpression).Count();
                        }
                        else
                        {
                            count = Source.Select(d => d).Where(filterFunc).Count();
                        }
                    }
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.Message);
                    count = 0;
                }

                return count;
            }

            /// <summary>
            /// For a LINQ to SQL Table the insert is only queued until the data context submits,
            /// while a List is changed at once; any other source, even a queryable one, is left
            /// unchanged.
            /// </summary>
            public void InsertOnSubmit(TRecord record)
            {
                if ((IsQueryable == true))
                {
                    if ((Source is System.Data.Linq.Table<TRecord>))
                    {
                        (Source as System.Data.Linq.Table<TRecord>).InsertOnSubmit(record);
                    }
                    else if ((Source is List<TRecord>))
                    {
                        (Source as List<TRecord>).Add(record);
                    }
                }
            }

            /// <summary>
            /// Same source rules as InsertOnSubmit, using DeleteOnSubmit or List removal.
            /// </summary>
            public void DeleteRecord(TRecord record)
            {
                if ((IsQueryable == true))
                {
                    if ((Source is System.Data.Linq.Table<TRecord>))
                    {
                        (Source as System.Data.Linq.Table<TRecord>).DeleteOnSubmit(record);
                    }
                    else if ((Source is List<TRecord>))
                    {
                        (Source as List<TRecord>).Remove(record);
                    }
                }
            }

            public void AttachItem(TRecord record)
            {
                if ((Source is System.Data.Linq.EntitySet<TRecord>))
                {
                    var dest = (Source as System.Data.Linq.EntitySet<TRecord>);
                    if ((dest.HasLoadedOrAssignedValues == true))
                    {
                        dest.Add(record);
                    }
                }
            }

            public void DetachItem(TRecord record)
            {
                if ((Source is System.Data.Linq.EntitySet<TRecord>))
                {
                    var dest = (Source as System.Data.Linq.EntitySet<TRecord>);
                    if ((dest.HasLoadedOrAssignedValues == true))
                    {
                        dest.Remove(record);
                    }
                }
            }

            /// <summary>
            /// Looks up one live record by key. Without a shared predicate, primary mode asks the
            /// data context's LogIndex dictionary and skips the source, while secondary mode
            /// queries the source. With a shared predicate, a queryable source is queried with it
            /// first, primary mode otherwise checks LogIndex and the compiled shared delegate, and
            /// any other source is filtered in memory. Returns null when nothing matches;
            /// SingleOrDefault throws when two live records share the key.
            /// </summary>
            public override FileFilter FindRecord(string recordId)
            {
                TRecord result = default(TRecord);
                FileRecord5 cached;
                if ((sharedPredicate == null))
                {
                    if ((FileSystemSyncView.IsInitialized == true))
                    {
                        if ((FileSystemVShellDataContext.Instance.LogIndex.TryGetValue(recordId, out cached)
                                    && (cached.IsDeleted == false)))
                        {
                            return cached;
                        }
                    }
                    else
                    {
                        result = Source.Where(d => ((d._2081337549 == recordId)
                                        && (d.IsDeleted == false))).SingleOrDefault();
                    }
                }
                else
                {
                    if ((Source is IQueryable<TRecord>))
                    {
                        result = Source.AsQueryable().Where(d => ((d._2081337549 == recordId)
                                        && !d.IsDeleted)).Where(sharedPredicate).SingleOrDefault();
                    }
                    else if ((FileSystemSyncView.IsInitialized == true))
                    {
                        // The cached record is cast through object so that the conversion to the
                        // type parameter compiles.
                        if ((FileSystemVShellDataContext.Instance.LogIndex.TryGetValue(recordId, out cached)
                                    && (cached.IsDeleted == false)
                                    && (sharedFunc((object)cached as TRecord) == true)))
                        {
                            return cached;
                        }
                    }
                    else
                    {
                        result = Source.Where(d => ((d._2081337549 == recordId)
                                        && (d.IsDeleted == false))).Where(sharedFunc).SingleOrDefault();
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Query source ordered by _2081337549. FetchRecords returns the whole ordered, filtered
        /// sequence after the cursor record, and callers take one page from it.
        /// </summary>
        public class IdOrderedSource<TRecord>
            :
            RecordSource<TRecord> where TRecord : FileFilter
        {
            protected string[] keys = null;

            #region Constructors
            public IdOrderedSource(string[] keys)
            {
                this.keys = keys;
            }
            #endregion

            public override IQueryCopy Clone()
            {
                return new IdOrderedSource<TRecord>(keys)
                {
                    ParameterExpr = ParameterExpr
                };
            }

            /// <summary>
            /// Builds the deferred page query in four steps: the primary order by the key member,
            /// ThenBy orders from the child chain, extra orders for key columns, then the
            /// continuation predicate joined with the current filter. Any failing step returns null
            /// with ok false. Queryable sources keep every step as an expression so that the
            /// provider can run it; other sources use delegates.
            /// </summary>
            public override IEnumerable<TRecord> FetchRecords(FileFilter last, out bool ok)
            {
                IEnumerable<TRecord> table;
                ok = true;
                if (QueryContext.Ascending)
                {
                    if ((Source is IQueryable<TRecord>))
                    {
                        table = Source.AsQueryable().OrderBy(d => d._2081337549);
                    }
                    else
                    {
                        table = Source.OrderBy(d => d._2081337549);
                    }
                }
                else
                {
                    if ((Source is IQueryable<TRecord>))
                    {
                        table = Source.AsQueryable().OrderByDescending(d => d._2081337549);
                    }
                    else
                    {
                        table = Source.OrderByDescending(d => d._2081337549);
                    }
                }

                // Ordering from the query context's child chain is applied after the primary
                // order, so it refines that order instead of replacing it.
                if ((QueryContext.Child != null))
                {
                    QueryContext.Child.ItemAppender.ApplyChain<TRecord>(ref table, out ok);
                    if ((ok == false))
                    {
                        return null;
                    }
                }

                if ((keys != null) && (keys.Length > 0))
                {
                    IEnumerable<FileNode> keyColumns = QueryContext.Columns.Where(d => keys.Contains(d.Name));
                    FileNode[] descendants = QueryContext.Descendants;
                    foreach (FileNode column in keyColumns)
                    {
                        // Group-only columns, and columns under a group-only source, are not
                        // appended as key orders.
                        if (column.IsGroupOnly || ((column.ColumnSource != null) && column.ColumnSource.IsGroupOnly))
                        {
                            continue;
                        }

                        // A key column already among the context's descendants is ordered by the
                        // chain, so it is not appended a second time.
                        bool searchVisited = false;
                        foreach (FileNode cdp in descendants)
                        {
                            if ((cdp.Name == column.Name))
                            {
                                searchVisited = true;
                                break;
                            }
                        }

                        if ((searchVisited == false))
                        {
                            AppendResult appended;
                            column.ItemAppender.Append<TRecord>(ref table, QueryContext.Ascending, out appended, out ok);
                            if ((ok == false))
                            {
                                return null;
                            }
                        }
                    }
                }

                Expression<Func<TRecord, bool>> predicate = null;
                Func<TRecord, bool> compiled = null;
                Func<TRecord, bool> combined = null;
                ParameterExpression par;
                if ((filterExpression != null))
                {
                    par = filterExpression.Parameters[0];
                }
                else
                {
                    // With no filter, a parameter is made once and kept, so BuildPredicate's cache
                    // can match it on later pages.
                    if ((parameterNode == null))
                    {
                        parameterNode = Expression.Parameter(typeof(TRecord), "d");
                    }
                    par = parameterNode;
                }

                BuildPredicate(last, keys, par, out predicate, out compiled, out ok);
                if ((ok == false))
                {
                    return null;
                }

                // With a filter, the continuation predicate and the filter are joined into one
                // expression for queryable sources and into one delegate for in-memory ones; on
                // the first page the filter alone is used.
                if ((filterExpression != null))
                {
                    if ((predicate != null))
                    {
                        BinaryExpression bd = Expression.AndAlso(predicate.Body, filterExpression.Body);
                        predicate = Expression.Lambda<Func<TRecord, bool>>(bd, par);
                        // The joined expression is not compiled; this delegate gives in-memory
                        // sources the same AND.
                        combined = d => (compiled(d) && filterFunc(d));
                    }
                    else
                    {
                        predicate = filterExpression;
                        compiled = filterFunc;
                    }
                }

                if ((predicate != null))
                {
                    if ((table is IQueryable<TRecord>))
                    {
                        table = table.AsQueryable().Where(predicate);
                    }
                    else
                    {
                        // In-memory sources use the joined delegate when there is one, otherwise
                        // the single compiled predicate.
                        table = table.Where((combined != null) ? combined : compiled);
                    }
                }

                return table;
            }
        }

        /// <summary>
        /// Same query shape as IdOrderedSource, with _773579376 as the primary order.
        /// </summary>
        public class DateOrderedSource<TRecord>
            :
            RecordSource<TRecord> where TRecord : FileFilter
        {
            protected string[] keys = null;

            #region Constructors
            public DateOrderedSource(string[] keys)
            {
                this.keys = keys;
            }
            #endregion

            public override IQueryCopy Clone()
            {
                return new DateOrderedSource<TRecord>(keys)
                {
                    ParameterExpr = ParameterExpr
                };
            }

            public override IEnumerable<TRecord> FetchRecords(FileFilter last, out bool ok)
            {
                IEnumerable<TRecord> table;
                ok = true;
                // QueryContext.Ascending sets the primary direction and is passed on to every
                // appended key column.
                if (QueryContext.Ascending)
                {
                    if ((Source is IQueryable<TRecord>))
                    {
                        table = Source.AsQueryable().OrderBy(d => d._773579376);
                    }
                    else
                    {
                        table = Source.OrderBy(d => d._773579376);
                    }
                }
                else
                {
                    if ((Source is IQueryable<TRecord>))
                    {
                        table = Source.AsQueryable().OrderByDescending(d => d._773579376);
                    }
                    else
                    {
                        table = Source.OrderByDescending(d => d._773579376);
                    }
                }

                if ((QueryContext.Child != null))
                {
                    QueryContext.Child.ItemAppender.ApplyChain<TRecord>(ref table, out ok);
                    if ((ok == false))
                    {
                        return null;
                    }
                }

                // Columns whose names appear in keys, LogID as set by LoadSources, are appended as
                // further orders unless they already appear among the descendants.
                if ((keys != null) && (keys.Length > 0))
                {
                    IEnumerable<FileNode> keyColumns = QueryContext.Columns.Where(d => keys.Contains(d.Name));
                    FileNode[] descendants = QueryContext.Descendants;
                    foreach (FileNode column in keyColumns)
                    {
                        if (column.IsGroupOnly || ((column.ColumnSource != null) && column.ColumnSource.IsGroupOnly))
                        {
                            continue;
                        }

                        bool searchVisited = false;
                        foreach (FileNode cdp in descendants)
                        {
                            if ((cdp.Name == column.Name))
                            {
                                searchVisited = true;
                                break;
                            }
                        }

                        if ((searchVisited == false))
                        {
                            AppendResult appended;
                            column.ItemAppender.Append<TRecord>(ref table, QueryContext.Ascending, out appended, out ok);
                            if ((ok == false))
                            {
                                return null;
                            }
                        }
                    }
                }

                Expression<Func<TRecord, bool>> predicate = null;
                Func<TRecord, bool> compiled = null;
                Func<TRecord, bool> combined = null;
                ParameterExpression par;
                if ((filterExpression != null))
                {
                    par = filterExpression.Parameters[0];
                }
                else
                {
                    if ((parameterNode == null))
                    {
                        parameterNode = Expression.Parameter(typeof(TRecord), "d");
                    }
                    par = parameterNode;
                }

                // On the first page last is null, so no continuation predicate is built.
                BuildPredicate(last, keys, par, out predicate, out compiled, out ok);
                if ((ok == false))
                {
                    return null;
                }

                if ((filterExpression != null))
                {
                    if ((predicate != null))
                    {
                        BinaryExpression bd = Expression.AndAlso(predicate.Body, filterExpression.Body);
                        predicate = Expression.Lambda<Func<TRecord, bool>>(bd, par);
                        combined = d => (compiled(d) && filterFunc(d));
                    }
                    else
                    {
                        predicate = filterExpression;
                        compiled = filterFunc;
                    }
                }

                if ((predicate != null))
                {
                    if ((table is IQueryable<TRecord>))
                    {
                        table = table.AsQueryable().Where(predicate);
                    }
                    else
                    {
                        table = table.Where((combined != null) ? combined : compiled);
                    }
                }

                return table;
            }
        }

        /// <summary>
        /// Same query shape as IdOrderedSource, with _1967059228 as the primary order.
        /// </summary>
        public class LevelOrderedSource<TRecord>
            :
            RecordSource<TRecord> where TRecord : FileFilter
        {
            protected string[] keys = null;

            #region Constructors
            public LevelOrderedSource(string[] keys)
            {
                this.keys = keys;
            }
            #endregion

            public override IQueryCopy Clone()
            {
                return new LevelOrderedSource<TRecord>(keys)
                {
                    ParameterExpr = ParameterExpr
                };
            }

            public override IEnumerable<TRecord> FetchRecords(FileFilter last, out bool ok)
            {
                IEnumerable<TRecord> table;
                ok = true;
                if (QueryContext.Ascending)
                {
                    if ((Source is IQueryable<TRecord>))
                    {
                        table = Source.AsQueryable().OrderBy(d => d._1967059228);
                    }
                    else
                    {
                        table = Source.OrderBy(d => d._1967059228);
                    }
                }
                else
                {
                    if ((Source is IQueryable<TRecord>))
                    {
                        table = Source.AsQueryable().OrderByDescending(d => d._1967059228);
                    }
                    else
                    {
                        table = Source.OrderByDescending(d => d._1967059228);
                    }
                }

                // Orders from the child chain follow the primary order as secondary keys.
                if ((QueryContext.Child != null))
                {
                    QueryContext.Child.ItemAppender.ApplyChain<TRecord>(ref table, out ok);
                    if ((ok == false))
                    {
                        return null;
                    }
                }

                if ((keys != null) && (keys.Length > 0))
                {
                    IEnumerable<FileNode> keyColumns = QueryContext.Columns.Where(d => keys.Contains(d.Name));
                    FileNode[] descendants = QueryContext.Descendants;
                    foreach (FileNode column in keyColumns)
                    {
                        if (column.IsGroupOnly || ((column.ColumnSource != null) && column.ColumnSource.IsGroupOnly))
                        {
                            continue;
                        }

                        bool searchVisited = false;
                        foreach (FileNode cdp in descendants)
                        {
                            if ((cdp.Name == column.Name))
                            {
                                searchVisited = true;
                                break;
                            }
                        }

                        if ((searchVisited == false))
                        {
                            AppendResult appended;
                            column.ItemAppender.Append<TRecord>(ref table, QueryContext.Ascending, out appended, out ok);
                            if ((ok == false))
                            {
                                return null;
                            }
                        }
                    }
                }

                Expression<Func<TRecord, bool>> predicate = null;
                Func<TRecord, bool> compiled = null;
                Func<TRecord, bool> combined = null;
                ParameterExpression par;
                if ((filterExpression != null))
                {
                    par = filterExpression.Parameters[0];
                }
                else
                {
                    if ((parameterNode == null))
                    {
                        parameterNode = Expression.Parameter(typeof(TRecord), "d");
                    }
                    par = parameterNode;
                }

                BuildPredicate(last, keys, par, out predicate, out compiled, out ok);
                if ((ok == false))
                {
                    return null;
                }

                if ((filterExpression != null))
                {
                    if ((predicate != null))
                    {
                        BinaryExpression bd = Expression.AndAlso(predicate.Body, filterExpression.Body);
                        predicate = Expression.Lambda<Func<TRecord, bool>>(bd, par);
                        combined = d => (compiled(d) && filterFunc(d));
                    }
                    else
                    {
                        predicate = filterExpression;
                        compiled = filterFunc;
                    }
                }

                // A null predicate, as on a first page without a filter, leaves the ordered
                // sequence unfiltered.
                if ((predicate != null))
                {
                    if ((table is IQueryable<TRecord>))
                    {
                        table = table.AsQueryable().Where(predicate);
                    }
                    else
                    {
                        table = table.Where((combined != null) ? combined : compiled);
                    }
                }

                return table;
            }
        }

        /// <summary>
        /// Source whose query starts unordered: the query context's own appender supplies the first
        /// order, its result's child chain the next ones, and each field node appends a further
        /// key. The field names, not a fixed keys array, feed the continuation predicate.
        /// </summary>
        public class ProjectionSource<TRecord>
            :
            RecordSource<TRecord> where TRecord : FileFilter
        {
            public override string SourceName
            {
                get
                {
                    return "_1002608188";
                }
            }

            public override string SourceTag
            {
                get
                {
                    return "__343984436";
                }
            }

            protected FileNode[] fields = null;

            #region Constructors
            public ProjectionSource(FileNode[] fields)
            {
                this.fields = fields;
            }
            #endregion

            public override IQueryCopy Clone()
            {
                return new ProjectionSource<TRecord>(fields)
                {
                    ParameterExpr = ParameterExpr
                };
            }

            public override IEnumerable<TRecord> FetchRecords(FileFilter last, out bool ok)
            {
                IEnumerable<TRecord> table;
                AppendResult appended;
                ok = true;
                // The identity Select keeps the query unordered, so the first appended key becomes
                // an OrderBy rather than a ThenBy.
                if ((Source is IQueryable<TRecord>))
                {
                    table = Source.AsQueryable().Select(d => d);
                }
                else
                {
                    table = Source.Select(d => d);
                }

                // Reference appenders return null as their result when they have no Next, which
                // skips the child chain below.
                QueryContext.ItemAppender.Append<TRecord>(ref table, QueryContext.Ascending, out appended, out ok);
                if ((ok == false))
                {
                    return null;
                }

                if ((appended != null) && (appended.Child != null))
                {
                    appended.Child.ApplyChain<TRecord>(ref table, out ok);
                    if ((ok == false))
                    {
                        return null;
                    }
                }

                if ((fields != null) && (fields.Length > 0))
                {
                    foreach (FileNode cdp in fields)
                    {
                        cdp.ItemAppender.Append<TRecord>(ref table, QueryContext.Ascending, out appended, out ok);
                        if ((ok == false))
                        {
                            return null;
                        }
                    }
                }

                Expression<Func<TRecord, bool>> predicate = null;
                Func<TRecord, bool> compiled = null;
                Func<TRecord, bool> combined = null;
                ParameterExpression par;
                if ((filterExpression != null))
                {
                    par = filterExpression.Parameters[0];
                }
                else
                {
                    if ((parameterNode == null))
                    {
                        parameterNode = Expression.Parameter(typeof(TRecord), "d");
                    }
                    par = parameterNode;
                }

                // The fields' names become the key columns of the continuation filter.
                List<string> columns = new List<string>();
                if (fields != null)
                foreach (FileNode cdp in fields)
                {
                    columns.Add(cdp.Name);
                }

                BuildPredicate(last, columns.ToArray(), par, out predicate, out compiled, out ok);
                if ((ok == false))
                {
                    return null;
                }

                if ((filterExpression != null))
                {
                    if ((predicate != null))
                    {
                        BinaryExpression bd = Expression.AndAlso(predicate.Body, filterExpression.Body);
                        predicate = Expression.Lambda<Func<TRecord, bool>>(bd, par);
                        combined = d => (compiled(d) && filterFunc(d));
                    }
                    else
                    {
                        predicate = filterExpression;
                        compiled = filterFunc;
                    }
                }

                if ((predicate != null))
                {
                    if ((table is IQueryable<TRecord>))
                    {
                        table = table.AsQueryable().Where(predicate);
                    }
                    else
                    {
                        table = table.Where((combined != null) ? combined : compiled);
                    }
                }

                return table;
            }
        }

        /// <summary>
        /// Same query shape as ProjectionSource; only the SourceName it reports differs.
        /// </summary>
        public class ReducedSource<TRecord>
            :
            RecordSource<TRecord> where TRecord : FileFilter
        {
            public override string SourceName
            {
                get
                {
                    return "__60981764";
                }
            }

            public override string SourceTag
            {
                get
                {
                    return "__343984436";
                }
            }

            protected FileNode[] fields = null;

            #region Constructors
            public ReducedSource(FileNode[] fields)
            {
                this.fields = fields;
            }
            #endregion

            public override IQueryCopy Clone()
            {
                return new ReducedSource<TRecord>(fields)
                {
                    ParameterExpr = ParameterExpr
                };
            }

            public override IEnumerable<TRecord> FetchRecords(FileFilter last, out bool ok)
            {
                IEnumerable<TRecord> table;
                AppendResult appended;
                ok = true;
                if ((Source is IQueryable<TRecord>))
                {
                    table = Source.AsQueryable().Select(d => d);
                }
                else
                {
                    table = Source.Select(d => d);
                }

                // The appended result may be this context's own step or a nested step reached
                // through a reference; only its Child chain is applied next.
                QueryContext.ItemAppender.Append<TRecord>(ref table, QueryContext.Ascending, out appended, out ok);
                if ((ok == false))
                {
                    return null;
                }

                if ((appended != null) && (appended.Child != null))
                {
                    appended.Child.ApplyChain<TRecord>(ref table, out ok);
                    if ((ok == false))
                    {
                        return null;
                    }
                }

                if ((fields != null) && (fields.Length > 0))
                {
                    foreach (FileNode cdp in fields)
                    {
                        cdp.ItemAppender.Append<TRecord>(ref table, QueryContext.Ascending, out appended, out ok);
                        if ((ok == false))
                        {
                            return null;
                        }
                    }
                }

                Expression<Func<TRecord, bool>> predicate = null;
                Func<TRecord, bool> compiled = null;
                Func<TRecord, bool> combined = null;
                ParameterExpression par;
                if ((filterExpression != null))
                {
                    par = filterExpression.Parameters[0];
                }
                else
                {
                    if ((parameterNode == null))
                    {
                        parameterNode = Expression.Parameter(typeof(TRecord), "d");
                    }
                    par = parameterNode;
                }

                List<string> columns = new List<string>();
                if (fields != null)
                foreach (FileNode cdp in fields)
                {
                    columns.Add(cdp.Name);
                }

                // The continuation keys come from the field names, as in ProjectionSource.
                BuildPredicate(last, columns.ToArray(), par, out predicate, out compiled, out ok);
                if ((ok == false))
                {
                    return null;
                }

                if ((filterExpression != null))
                {
                    if ((predicate != null))
                    {
                        BinaryExpression bd = Expression.AndAlso(predicate.Body, filterExpression.Body);
                        predicate = Expression.Lambda<Func<TRecord, bool>>(bd, par);
                        combined = d => (compiled(d) && filterFunc(d));
                    }
                    else
                    {
                        predicate = filterExpression;
                        compiled = filterFunc;
                    }
                }

                if ((predicate != null))
                {
                    if ((table is IQueryable<TRecord>))
                    {
                        table = table.AsQueryable().Where(predicate);
                    }
                    else
                    {
                        table = table.Where((combined != null) ? combined : compiled);
                    }
                }

                return table;
            }
        }

        /// <summary>
        /// Sort step for the _2081337549 member. Append adds it as an OrderBy, or as a ThenBy when
        /// the sequence is already ordered, either on the record itself or on a nested member
        /// reached through a reference step. Next always reads null, so no step follows it.
        /// </summary>
        public class LogIdStep<TRecord>
            :
            AppendResult
        {
            public LogIdStep()
            {
            }

            public LogIdStep(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }

            public LogIdStep(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            public override AppendResult CreateNew()
            {
                return new LogIdStep<TRecord>();
            }

            public override string Name
            {
                get
                {
                    return "LogID";
                }
            }

            public override string Property
            {
                get
                {
                    return "_2081337549";
                }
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

            /// <summary>
            /// Appends this key, then the result's child chain, stopping at the first failure.
            /// </summary>
            public override void ApplyChain<TItem>(ref IEnumerable<TItem> Enum, out bool ok)
            {
                AppendResult result;
                this.Append<TItem>(ref Enum, out result, out ok);
                if ((result.Child != null) && ok)
                {
                    result.Child.ApplyChain<TItem>(ref Enum, out ok);
                }
            }

            public override void Append<TItem>(ref IEnumerable<TItem> Enum, out AppendResult result, out bool ok)
            {
                this.Append<TItem>(ref Enum, null, out result, out ok);
            }

            /// <summary>
            /// Without an explicit order, the step's DefaultAscending decides the direction.
            /// </summary>
            public override void Append<TItem>(ref IEnumerable<TItem> Enum, bool? order, out AppendResult result, out bool ok)
            {
                ok = true;
                result = this;
                bool ascending = order.HasValue ? order.Value : DefaultAscending;
                // A parameter cached by an enclosing reference step is reused, so the key selector
                // fits that outer lambda.
                ParameterExpression parameter = (SortContext.CachedParameter == null)
                    ? Expression.Parameter(typeof(TRecord), "d")
                    : SortContext.CachedParameter;
                Expression<Func<TItem, string>> keySelector;
                // With a cached member source, the key is read from the nested member, for example
                // d.R._2081337549 when a reference step cached d.R, instead of from d._2081337549.
                if ((SortContext.CachedMemberSource == null))
                {
                    keySelector = Expression.Lambda(Expression.PropertyOrField(parameter, "_2081337549"), parameter) as Expression<Func<TItem, string>>;
                }
                else
                {
                    keySelector = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "_2081337549"), parameter) as Expression<Func<TItem, string>>;
                }
                // The non-generic Lambda takes its type from the parameter and member types, so
                // the as cast succeeds only when TItem is that parameter type and the member is a
                // string; the compiled delegate serves in-memory sequences.
                Func<TItem, string> key = keySelector.Compile();
                // Only a query whose last call was an OrderBy or ThenBy has IOrderedQueryable as
                // its expression type. An in-memory AsQueryable result implements the interface
                // even when it is unordered, so the interface test alone would call ThenBy on an
                // unordered query.
                if ((Enum is IOrderedQueryable<TItem> && (Enum as IQueryable<TItem>).Expression.Type == typeof(IOrderedQueryable<TItem>)))
                {
                    IOrderedQueryable<TItem> ordered = Enum as IOrderedQueryable<TItem>;
                    Enum = ascending ? ordered.ThenBy(keySelector) : ordered.ThenByDescending(keySelector);
                }
                else if ((Enum is IQueryable<TItem>))
                {
                    IQueryable<TItem> query = Enum as IQueryable<TItem>;
                    Enum = ascending ? query.OrderBy(keySelector) : query.OrderByDescending(keySelector);
                }
                else if ((Enum is IOrderedEnumerable<TItem>))
                {
                    // For enumerables, an existing OrderBy gets a ThenBy, and anything else gets a
                    // new OrderBy.
                    IOrderedEnumerable<TItem> ordered = Enum as IOrderedEnumerable<TItem>;
                    Enum = ascending ? ordered.ThenBy(key) : ordered.ThenByDescending(key);
                }
                else
                {
                    Enum = ascending ? Enum.OrderBy(key) : Enum.OrderByDescending(key);
                }
            }

            /// <summary>
            /// Overload used by reference steps: the key is read from the given source expression,
            /// and the parameter is cached on the sort context for later calls.
            /// </summary>
            public override void Append<TItem>(ParameterExpression parameter, Expression source, ref IEnumerable<TItem> Enum, bool? order, out AppendResult result, out bool ok)
            {
                ok = true;
                result = this;
                bool ascending = order.HasValue ? order.Value : DefaultAscending;
                SortContext.CachedParameter = parameter;
                Expression<Func<TItem, string>> keySelector = Expression.Lambda(Expression.PropertyOrField(source, "_2081337549"), parameter) as Expression<Func<TItem, string>>;
                Func<TItem, string> key = keySelector.Compile();
                if ((Enum is IOrderedQueryable<TItem> && (Enum as IQueryable<TItem>).Expression.Type == typeof(IOrderedQueryable<TItem>)))
                {
                    IOrderedQueryable<TItem> ordered = Enum as IOrderedQueryable<TItem>;
                    Enum = ascending ? ordered.ThenBy(keySelector) : ordered.ThenByDescending(keySelector);
                }
                else if ((Enum is IQueryable<TItem>))
                {
                    IQueryable<TItem> query = Enum as IQueryable<TItem>;
                    Enum = ascending ? query.OrderBy(keySelector) : query.OrderByDescending(keySelector);
                }
                else if ((Enum is IOrderedEnumerable<TItem>))
                {
                    IOrderedEnumerable<TItem> ordered = Enum as IOrderedEnumerable<TItem>;
                    Enum = ascending ? ordered.ThenBy(key) : ordered.ThenByDescending(key);
                }
                else
                {
                    Enum = ascending ? Enum.OrderBy(key) : Enum.OrderByDescending(key);
                }
            }

            /// <summary>
            /// Lists the sibling steps for this column: the date and level steps, plus both
            /// reference steps in primary mode. When DisableDefaultSort is false, each listed step
            /// gets its default sort enabled too, and the first GroupMarker column of the column
            /// source is added.
            /// </summary>
            protected override void BuildSteps()
            {
                List<AppendResult> steps = new List<AppendResult>(new AppendResult[] {
                    new DateTimeStep<TRecord>(false, false, false, false),
                    new LevelStep<TRecord>(false, false, false, false) });
                if (FileSystemSyncView.IsInitialized)
                {
                    steps.AddRange(new AppendResult[] {
                        new AccessRefStep<TRecord>(false, false, false),
                        new StorageRefStep<TRecord>(false, false, false) });
                }
                if ((DisableDefaultSort == false))
                {
                    foreach (AppendResult step in steps)
                    {
                        step.DisableDefaultSort = false;
                    }
                    if ((ColumnSource != null))
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            if ((column is GroupMarker))
                            {
                                steps.Add(column);
                                break;
                            }
                        }
                    }
                }
                Items = steps.ToArray();
            }
        }

        /// <summary>
        /// Sort step for the _773579376 member with a DateTime key; it is otherwise built like
        /// LogIdStep.
        /// </summary>
        public class DateTimeStep<TRecord>
            :
            AppendResult
        {
            public DateTimeStep()
            {
            }

            public DateTimeStep(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }

            public DateTimeStep(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            public override AppendResult CreateNew()
            {
                return new DateTimeStep<TRecord>();
            }

            public override string Name
            {
                get
                {
                    return "LogDateTime";
                }
            }

            public override string Property
            {
                get
                {
                    return "_773579376";
                }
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

            public override void ApplyChain<TItem>(ref IEnumerable<TItem> Enum, out bool ok)
            {
                AppendResult result;
                this.Append<TItem>(ref Enum, out result, out ok);
                if ((result.Child != null) && ok)
                {
                    result.Child.ApplyChain<TItem>(ref Enum, out ok);
                }
            }

            public override void Append<TItem>(ref IEnumerable<TItem> Enum, out AppendResult result, out bool ok)
            {
                this.Append<TItem>(ref Enum, null, out result, out ok);
            }

            public override void Append<TItem>(ref IEnumerable<TItem> Enum, bool? order, out AppendResult result, out bool ok)
            {
                ok = true;
                result = this;
                bool ascending = order.HasValue ? order.Value : DefaultAscending;
                ParameterExpression parameter = (SortContext.CachedParameter == null)
                    ? Expression.Parameter(typeof(TRecord), "d")
                    : SortContext.CachedParameter;
                // The key type here is DateTime, so the lambda cast expects a DateTime member.
                Expression<Func<TItem, DateTime>> keySelector;
                if ((SortContext.CachedMemberSource == null))
                {
                    keySelector = Expression.Lambda(Expression.PropertyOrField(parameter, "_773579376"), parameter) as Expression<Func<TItem, DateTime>>;
                }
                else
                {
                    keySelector = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "_773579376"), parameter) as Expression<Func<TItem, DateTime>>;
                }
                Func<TItem, DateTime> key = keySelector.Compile();
                if ((Enum is IOrderedQueryable<TItem> && (Enum as IQueryable<TItem>).Expression.Type == typeof(IOrderedQueryable<TItem>)))
                {
                    IOrderedQueryable<TItem> ordered = Enum as IOrderedQueryable<TItem>;
                    Enum = ascending ? ordered.ThenBy(keySelector) : ordered.ThenByDescending(keySelector);
                }
                else if ((Enum is IQueryable<TItem>))
                {
                    IQueryable<TItem> query = Enum as IQueryable<TItem>;
                    Enum = ascending ? query.OrderBy(keySelector) : query.OrderByDescending(keySelector);
                }
                else if ((Enum is IOrderedEnumerable<TItem>))
                {
                    IOrderedEnumerable<TItem> ordered = Enum as IOrderedEnumerable<TItem>;
                    Enum = ascending ? ordered.ThenBy(key) : ordered.ThenByDescending(key);
                }
                else
                {
                    Enum = ascending ? Enum.OrderBy(key) : Enum.OrderByDescending(key);
                }
            }

            /// <summary>
            /// Reached from a reference step with the nested member as its source.
            /// </summary>
            public override void Append<TItem>(ParameterExpression parameter, Expression source, ref IEnumerable<TItem> Enum, bool? order, out AppendResult result, out bool ok)
            {
                ok = true;
                result = this;
                bool ascending = order.HasValue ? order.Value : DefaultAscending;
                SortContext.CachedParameter = parameter;
                Expression<Func<TItem, DateTime>> keySelector = Expression.Lambda(Expression.PropertyOrField(source, "_773579376"), parameter) as Expression<Func<TItem, DateTime>>;
                Func<TItem, DateTime> key = keySelector.Compile();
                if ((Enum is IOrderedQueryable<TItem> && (Enum as IQueryable<TItem>).Expression.Type == typeof(IOrderedQueryable<TItem>)))
                {
                    IOrderedQueryable<TItem> ordered = Enum as IOrderedQueryable<TItem>;
                    Enum = ascending ? ordered.ThenBy(keySelector) : ordered.ThenByDescending(keySelector);
                }
                else if ((Enum is IQueryable<TItem>))
                {
                    IQueryable<TItem> query = Enum as IQueryable<TItem>;
                    Enum = ascending ? query.OrderBy(keySelector) : query.OrderByDescending(keySelector);
                }
                else if ((Enum is IOrderedEnumerable<TItem>))
                {
                    IOrderedEnumerable<TItem> ordered = Enum as IOrderedEnumerable<TItem>;
                    Enum = ascending ? ordered.ThenBy(key) : ordered.ThenByDescending(key);
                }
                else
                {
                    Enum = ascending ? Enum.OrderBy(key) : Enum.OrderByDescending(key);
                }
            }

            /// <summary>
            /// The siblings are the id and level steps, plus both reference steps in primary mode.
            /// </summary>
            protected override void BuildSteps()
            {
                List<AppendResult> steps = new List<AppendResult>(new AppendResult[] {
                    new LogIdStep<TRecord>(false, false, false, false),
                    new LevelStep<TRecord>(false, false, false, false) });
                if (FileSystemSyncView.IsInitialized)
                {
                    steps.AddRange(new AppendResult[] {
                        new AccessRefStep<TRecord>(false, false, false),
                        new StorageRefStep<TRecord>(false, false, false) });
                }
                if ((DisableDefaultSort == false))
                {
                    foreach (AppendResult step in steps)
                    {
                        step.DisableDefaultSort = false;
                    }
                    if ((ColumnSource != null))
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            if ((column is GroupMarker))
                            {
                                steps.Add(column);
                                break;
                            }
                        }
                    }
                }
                Items = steps.ToArray();
            }
        }

        /// <summary>
        /// Sort step for the _1967059228 member with a string key; it is otherwise built like
        /// LogIdStep.
        /// </summary>
        public class LevelStep<TRecord>
            :
            AppendResult
        {
            public LevelStep()
            {
            }

            public LevelStep(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }

            public LevelStep(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            public override AppendResult CreateNew()
            {
                return new LevelStep<TRecord>();
            }

            public override string Name
            {
                get
                {
                    return "LogLevel";
                }
            }

            public override string Property
            {
                get
                {
                    return "_1967059228";
                }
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

            public override void ApplyChain<TItem>(ref IEnumerable<TItem> Enum, out bool ok)
            {
                AppendResult result;
                this.Append<TItem>(ref Enum, out result, out ok);
                if ((result.Child != null) && ok)
                {
                    result.Child.ApplyChain<TItem>(ref Enum, out ok);
                }
            }

            public override void Append<TItem>(ref IEnumerable<TItem> Enum, out AppendResult result, out bool ok)
            {
                this.Append<TItem>(ref Enum, null, out result, out ok);
            }

            /// <summary>
            /// The direction comes from the order argument or DefaultAscending, as in the other
            /// scalar steps.
            /// </summary>
            public override void Append<TItem>(ref IEnumerable<TItem> Enum, bool? order, out AppendResult result, out bool ok)
            {
                ok = true;
                result = this;
                bool ascending = order.HasValue ? order.Value : DefaultAscending;
                ParameterExpression parameter = (SortContext.CachedParameter == null)
                    ? Expression.Parameter(typeof(TRecord), "d")
                    : SortContext.CachedParameter;
                Expression<Func<TItem, string>> keySelector;
                if ((SortContext.CachedMemberSource == null))
                {
                    keySelector = Expression.Lambda(Expression.PropertyOrField(parameter, "_1967059228"), parameter) as Expression<Func<TItem, string>>;
                }
                else
                {
                    keySelector = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "_1967059228"), parameter) as Expression<Func<TItem, string>>;
                }
                Func<TItem, string> key = keySelector.Compile();
                if ((Enum is IOrderedQueryable<TItem> && (Enum as IQueryable<TItem>).Expression.Type == typeof(IOrderedQueryable<TItem>)))
                {
                    IOrderedQueryable<TItem> ordered = Enum as IOrderedQueryable<TItem>;
                    Enum = ascending ? ordered.ThenBy(keySelector) : ordered.ThenByDescending(keySelector);
                }
                else if ((Enum is IQueryable<TItem>))
                {
                    IQueryable<TItem> query = Enum as IQueryable<TItem>;
                    Enum = ascending ? query.OrderBy(keySelector) : query.OrderByDescending(keySelector);
                }
                else if ((Enum is IOrderedEnumerable<TItem>))
                {
                    IOrderedEnumerable<TItem> ordered = Enum as IOrderedEnumerable<TItem>;
                    Enum = ascending ? ordered.ThenBy(key) : ordered.ThenByDescending(key);
                }
                else
                {
                    Enum = ascending ? Enum.OrderBy(key) : Enum.OrderByDescending(key);
                }
            }

            public override void Append<TItem>(ParameterExpression parameter, Expression source, ref IEnumerable<TItem> Enum, bool? order, out AppendResult result, out bool ok)
            {
                ok = true;
                result = this;
                bool ascending = order.HasValue ? order.Value : DefaultAscending;
                SortContext.CachedParameter = parameter;
                Expression<Func<TItem, string>> keySelector = Expression.Lambda(Expression.PropertyOrField(source, "_1967059228"), parameter) as Expression<Func<TItem, string>>;
                Func<TItem, string> key = keySelector.Compile();
                if ((Enum is IOrderedQueryable<TItem> && (Enum as IQueryable<TItem>).Expression.Type == typeof(IOrderedQueryable<TItem>)))
                {
                    IOrderedQueryable<TItem> ordered = Enum as IOrderedQueryable<TItem>;
                    Enum = ascending ? ordered.ThenBy(keySelector) : ordered.ThenByDescending(keySelector);
                }
                else if ((Enum is IQueryable<TItem>))
                {
                    IQueryable<TItem> query = Enum as IQueryable<TItem>;
                    Enum = ascending ? query.OrderBy(keySelector) : query.OrderByDescending(keySelector);
                }
                else if ((Enum is IOrderedEnumerable<TItem>))
                {
                    IOrderedEnumerable<TItem> ordered = Enum as IOrderedEnumerable<TItem>;
                    Enum = ascending ? ordered.ThenBy(key) : ordered.ThenByDescending(key);
                }
                else
                {
                    Enum = ascending ? Enum.OrderBy(key) : Enum.OrderByDescending(key);
                }
            }

            /// <summary>
            /// The siblings are the id and date steps, plus both reference steps in primary mode.
            /// </summary>
            protected override void BuildSteps()
            {
                List<AppendResult> steps = new List<AppendResult>(new AppendResult[] {
                    new LogIdStep<TRecord>(false, false, false, false),
                    new DateTimeStep<TRecord>(false, false, false, false) });
                if (FileSystemSyncView.IsInitialized)
                {
                    steps.AddRange(new AppendResult[] {
                        new AccessRefStep<TRecord>(false, false, false),
                        new StorageRefStep<TRecord>(false, false, false) });
                }
                if ((DisableDefaultSort == false))
                {
                    foreach (AppendResult step in steps)
                    {
                        step.DisableDefaultSort = false;
                    }
                    if ((ColumnSource != null))
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            if ((column is GroupMarker))
                            {
                                steps.Add(column);
                                break;
                            }
                        }
                    }
                }
                Items = steps.ToArray();
            }
        }

        /// <summary>
        /// Group-only step for a reference member: it adds no key of its own but hands Next a
        /// member expression for _679058750, so Next sorts records by a member of the referenced
        /// object. Without Next, Append does nothing and returns a null result.
        /// </summary>
        public class AccessRefStep<TRecord>
            :
            AppendResult
        {
            private AppendResult next = null;
            /// <summary>
            /// Node set whose sorted appenders become this step's children in BuildSteps; Clone
            /// shares it instead of building a new one.
            /// </summary>
            protected ColumnFilterHost host = null;

            /// <summary>
            /// Marked group-only, so DisplayFields merges it into a group header and FetchRecords
            /// does not append it as a key column.
            /// </summary>
            public AccessRefStep()
            {
                IsGroupOnly = true;
                DisableDefaultSort = false;
            }

            public AccessRefStep(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsGroupOnly = true;
                IsNegated = isNegated;
                DisableDefaultSort = false;
            }

            public override AppendResult CreateNew()
            {
                return new AccessRefStep<TRecord>();
            }

            public override AppendResult Clone()
            {
                AppendResult copy = base.Clone();
                (copy as AccessRefStep<TRecord>).host = host;
                return copy;
            }

            public override string Name
            {
                get
                {
                    return "AccessIdentityRef";
                }
            }

            public override string Property
            {
                get
                {
                    return "_679058750";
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

            public override void ApplyChain<TItem>(ref IEnumerable<TItem> Enum, out bool ok)
            {
                AppendResult result;
                this.Append<TItem>(ref Enum, out result, out ok);
                if ((result != null) && (result.Child != null) && ok)
                {
                    result.Child.ApplyChain<TItem>(ref Enum, out ok);
                }
            }

            public override void Append<TItem>(ref IEnumerable<TItem> Enum, out AppendResult result, out bool ok)
            {
                this.Append<TItem>(ref Enum, null, out result, out ok);
            }

            public override void Append<TItem>(ref IEnumerable<TItem> Enum, bool? order, out AppendResult result, out bool ok)
            {
                ok = true;
                // A null result tells ApplyChain and the sources that no child chain follows.
                result = null;
                if ((Next != null))
                {
                    Expression member;
                    ParameterExpression parameter = (SortContext.CachedParameter == null)
                        ? Expression.Parameter(typeof(TRecord), "d")
                        : SortContext.CachedParameter;
                    if ((SortContext.CachedMemberSource == null))
                    {
                        member = Expression.PropertyOrField(parameter, "_679058750");
                    }
                    else
                    {
                        member = Expression.PropertyOrField(SortContext.CachedMemberSource, "_679058750");
                    }
                    // Next receives the parameter and the reference member on its sort context, so
                    // its own key is read through that member.
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = member;
                    Next.Append<TItem>(parameter, member, ref Enum, order, out result, out ok);
                }
            }

            /// <summary>
            /// Nested form: the incoming source is extended by the reference member, so a chain of
            /// references builds a path such as d.X._679058750 before Next picks its key.
            /// </summary>
            public override void Append<TItem>(ParameterExpression parameter, Expression source, ref IEnumerable<TItem> Enum, bool? order, out AppendResult result, out bool ok)
            {
                ok = true;
                result = null;
                if ((Next != null))
                {
                    SortContext.CachedParameter = parameter;
                    SortContext.CachedMemberSource = source;
                    source = Expression.PropertyOrField(source, "_679058750");
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = source;
                    Next.Append<TItem>(parameter, source, ref Enum, order, out result, out ok);
                }
            }

            /// <summary>
            /// Loads a ColumnFilterHost with details and takes the appender of each of its sorted
            /// nodes as a child, with its default sort enabled.
            /// </summary>
            protected override void BuildSteps()
            {
                host = new ColumnFilterHost();
                host.LoadSources(true);
                List<AppendResult> steps = new List<AppendResult>();
                foreach (FileNode node in host.SortedItems)
                {
                    steps.Add(node.ItemAppender);
                    node.ItemAppender.DisableDefaultSort = false;
                }
                Items = steps.ToArray();
            }
        }

        /// <summary>
        /// Same pattern as AccessRefStep for the _219928317 reference member, with children taken
        /// from a FileListControl4 host.
        /// </summary>
        public class StorageRefStep<TRecord>
            :
            AppendResult
        {
            private AppendResult next = null;
            protected FileListControl4 host = null;

            public StorageRefStep()
            {
                IsGroupOnly = true;
                DisableDefaultSort = false;
            }

            public StorageRefStep(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsGroupOnly = true;
                IsNegated = isNegated;
                DisableDefaultSort = false;
            }

            public override AppendResult CreateNew()
            {
                return new StorageRefStep<TRecord>();
            }

            public override AppendResult Clone()
            {
                AppendResult copy = base.Clone();
                (copy as StorageRefStep<TRecord>).host = host;
                return copy;
            }

            public override string Name
            {
                get
                {
                    return "SecurityStorageRef";
                }
            }

            public override string Property
            {
                get
                {
                    return "_219928317";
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

            public override void ApplyChain<TItem>(ref IEnumerable<TItem> Enum, out bool ok)
            {
                AppendResult result;
                this.Append<TItem>(ref Enum, out result, out ok);
                if ((result != null) && (result.Child != null) && ok)
                {
                    result.Child.ApplyChain<TItem>(ref Enum, out ok);
                }
            }

            public override void Append<TItem>(ref IEnumerable<TItem> Enum, out AppendResult result, out bool ok)
            {
                this.Append<TItem>(ref Enum, null, out result, out ok);
            }

            /// <summary>
            /// Builds the reference member on the cached parameter or nested source, stores both on
            /// the sort context of Next, then lets Next append its key through them.
            /// </summary>
            public override void Append<TItem>(ref IEnumerable<TItem> Enum, bool? order, out AppendResult result, out bool ok)
            {
                ok = true;
                result = null;
                if ((Next != null))
                {
                    Expression member;
                    ParameterExpression parameter = (SortContext.CachedParameter == null)
                        ? Expression.Parameter(typeof(TRecord), "d")
                        : SortContext.CachedParameter;
                    if ((SortContext.CachedMemberSource == null))
                    {
                        member = Expression.PropertyOrField(parameter, "_219928317");
                    }
                    else
                    {
                        member = Expression.PropertyOrField(SortContext.CachedMemberSource, "_219928317");
                    }
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = member;
                    Next.Append<TItem>(parameter, member, ref Enum, order, out result, out ok);
                }
            }

            /// <summary>
            /// Extends an incoming nested source by this reference member before passing it on.
            /// </summary>
            public override void Append<TItem>(ParameterExpression parameter, Expression source, ref IEnumerable<TItem> Enum, bool? order, out AppendResult result, out bool ok)
            {
                ok = true;
                result = null;
                if ((Next != null))
                {
                    SortContext.CachedParameter = parameter;
                    SortContext.CachedMemberSource = source;
                    source = Expression.PropertyOrField(source, "_219928317");
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = source;
                    Next.Append<TItem>(parameter, source, ref Enum, order, out result, out ok);
                }
            }

            /// <summary>
            /// The children come from the host's sorted nodes, loaded with details.
            /// </summary>
            protected override void BuildSteps()
            {
                host = new FileListControl4();
                host.LoadSources(true);
                List<AppendResult> steps = new List<AppendResult>();
                foreach (FileNode node in host.SortedItems)
                {
                    steps.Add(node.ItemAppender);
                    node.ItemAppender.DisableDefaultSort = false;
                }
                Items = steps.ToArray();
            }
        }

        /// <summary>
        /// GroupMarker step that forwards to Next with the member source reset, so Next orders by
        /// members of the record itself rather than of a referenced object. It has no children of
        /// its own.
        /// </summary>
        public class CurrentTableStep<TRecord>
            :
            GroupMarker
        {
            public override string SourceName
            {
                get
                {
                    return "__343984436";
                }
            }

            private AppendResult next = null;

            /// <summary>
            /// Group-only and a GroupMarker, so DisplayFields starts a new unnamed header at this
            /// step.
            /// </summary>
            public CurrentTableStep()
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
                    return "__1879299157";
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

            public override AppendResult CreateNew()
            {
                return new CurrentTableStep<TRecord>();
            }

            public override void ApplyChain<TItem>(ref IEnumerable<TItem> Enum, out bool ok)
            {
                AppendResult result;
                this.Append<TItem>(ref Enum, out result, out ok);
                if ((result != null) && (result.Child != null) && ok)
                {
                    result.Child.ApplyChain<TItem>(ref Enum, out ok);
                }
            }

            public override void Append<TItem>(ref IEnumerable<TItem> Enum, out AppendResult result, out bool ok)
            {
                this.Append<TItem>(ref Enum, null, out result, out ok);
            }

            /// <summary>
            /// Only the parameter is passed down; the cleared member source makes Next build its
            /// key on the parameter directly.
            /// </summary>
            public override void Append<TItem>(ref IEnumerable<TItem> Enum, bool? order, out AppendResult result, out bool ok)
            {
                ok = true;
                result = null;
                if ((Next != null))
                {
                    Next.SortContext.CachedParameter = SortContext.CachedParameter;
                    Next.SortContext.CachedMemberSource = null;
                    Next.Append<TItem>(ref Enum, order, out result, out ok);
                }
            }

            /// <summary>
            /// The given source expression is ignored; Next starts again from the parameter.
            /// </summary>
            public override void Append<TItem>(ParameterExpression parameter, Expression source, ref IEnumerable<TItem> Enum, bool? order, out AppendResult result, out bool ok)
            {
                ok = true;
                result = null;
                if ((Next != null))
                {
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = null;
                    Next.Append<TItem>(ref Enum, order, out result, out ok);
                }
            }

            protected override void BuildSteps()
            {
            }
        }

        /// <summary>
        /// Concrete delegate types for Dispatcher.Invoke, which takes a Delegate, so that the
        /// methods above can re-invoke themselves on the dispatcher thread.
        /// </summary>
        private delegate SortableFileList3 CreatePageHandler();

        private delegate int CountHandler();

        private delegate void AppendPagesHandler(int start, int count);

        private delegate void AddPageHandler(SortableFileList3 page);
        #endregion
    }
}
