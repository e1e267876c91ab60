/*
 * Pages remote-site records for a WPF view from SiteSource (RemoteSiteRecord rows) or TargetSource
 * (LegacyRemoteSiteRecord rows), as FileSystemSyncView.IsEnabled selects. ReloadWith applies a
 * filter, counts the rows and sets PageCount. The page loaders then fetch pages in order: each
 * query is sorted by a column filter and narrowed by a key filter built from the previous page's
 * LastEntity. The move methods slide the LoadedPages window over the fetched pages. Added and
 * removed links wait in newItems and removedItems until SaveChanges or DiscardChanges. The static
 * itemIndex and the QueryFilter caches are shared by all instances, and the data-context handlers
 * forward other tables' changes to other pagers.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.ComponentModel;
using System.Xml.Linq;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Reflection;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Collections.ObjectModel;
using System.Windows.Shapes;
using System.Windows.Controls;
using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class SitePager : DependencyObject, IPagedDocument
    {
        /// <summary>
        /// Each member carries an explicit number, so a stored integer keeps naming the same member
        /// if the declarations are reordered. Unknown is 0, which is also the value of an
        /// unassigned field of this enum type.
        /// </summary>
        public enum ProtocolKind : int
        {
            Unknown = 0,
            Ftp = 1,
            Pop3 = 2,
            Imap = 3,
            Http = 4,
            SkyDrive = 5,
        }

        /// <summary>
        /// The nine data-context handlers are created once in the constructor and kept in these
        /// fields, so SubscribeDataEvents and UnsubscribeDataEvents add and remove the same
        /// delegate objects.
        /// </summary>
        private FileNodesLoadedHandler fileNodesLoadedHandler;
        private FileNodesLoadingHandler fileNodesLoadingHandler;
        private FolderNodesChangedHandler folderNodesChangedHandler;
        private CacheItemsLoadedHandler cacheItemsLoadedHandler;
        private CacheItemsLoadingHandler cacheItemsLoadingHandler;
        private FileRecords25ChangedHandler fileRecords25ChangedHandler;
        private FileRecords21LoadedHandler fileRecords21LoadedHandler;
        private FileRecords21LoadingHandler fileRecords21LoadingHandler;
        private FolderRecords2ChangedHandler folderRecords2ChangedHandler;

        /// <summary>
        /// Sets the display strings, builds the handler delegates and resets the page state. Data
        /// events are not subscribed here, so a caller must call SubscribeDataEvents to receive
        /// them.
        /// </summary>
        public SitePager()
        {
            Section = "Access";
            Name = "RemoteSite " + StringResources.Table;
            SiteTitle = "RemoteSite";
            fileNodesLoadedHandler = new FileNodesLoadedHandler(OnFileNodesLoaded);
            fileNodesLoadingHandler = new FileNodesLoadingHandler(OnFileNodesLoading);
            folderNodesChangedHandler = new FolderNodesChangedHandler(OnFolderNodesChanged);
            cacheItemsLoadedHandler = new CacheItemsLoadedHandler(OnCacheItemsLoaded);
            cacheItemsLoadingHandler = new CacheItemsLoadingHandler(OnCacheItemsLoading);
            fileRecords25ChangedHandler = new FileRecords25ChangedHandler(OnFileRecords25Changed);
            fileRecords21LoadedHandler = new FileRecords21LoadedHandler(OnFileRecords21Loaded);
            fileRecords21LoadingHandler = new FileRecords21LoadingHandler(OnFileRecords21Loading);
            folderRecords2ChangedHandler = new FolderRecords2ChangedHandler(OnFolderRecords2Changed);

            // Page.Reset is also the first step of ResetPages, so a new pager starts from the same
            // page state as a reload.
            Page.Reset();
            // loadedPages is left null here. GetNextPageIndex creates it on the first forward
            // move, so LoadedPages reads null until then.
            pages = new ObservableCollection<Page>();
        }

        /// <summary>
        /// Registered with a null default. The constructor assigns "Access", so instances normally
        /// start with that section.
        /// </summary>
        public static readonly DependencyProperty SectionProperty =
        DependencyProperty.Register("Section", typeof(string), typeof(SitePager), new UIPropertyMetadata(null));

        public string Section
        {
            get { return (string)GetValue(SectionProperty); }
            set { SetValue(SectionProperty, value); }
        }

        public static readonly DependencyProperty NameProperty =
            DependencyProperty.Register("Name", typeof(string), typeof(SitePager), new UIPropertyMetadata(null));

        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        public static readonly DependencyProperty SiteTitleProperty =
          DependencyProperty.Register("SiteTitle", typeof(string), typeof(SitePager), new UIPropertyMetadata(null));

        public string SiteTitle
        {
            get 
            {
                // When called from another thread, the value is read through the dispatcher,
                // because DependencyObject.GetValue checks that the caller is on the owning thread
                // and throws otherwise. The setter does no marshalling, so writes must happen on
                // that thread.
                if (!this.Dispatcher.CheckAccess())
                    return (string)this.Dispatcher.Invoke(new DispatcherOperationCallback(v => (string)GetValue(SiteTitleProperty)), new object[1]);
                else return (string)GetValue(SiteTitleProperty);
            }
            set { SetValue(SiteTitleProperty, value); }
        }

        /// <summary>
        /// Holds weak references to hosts, so a registered PageHost can still be collected;
        /// NotifyItemsChanged skips references whose target is gone. The setter discards its value,
        /// so the list instance never changes.
        /// </summary>
        public List<WeakReference> Observers { get { return observers; } set { } }
        private List<WeakReference> observers = new List<WeakReference>();

        /// <summary>
        /// CurrentPageIndex reads and writes pageSize, the number of rows per page: ReloadWith
        /// divides the row count by it, and both page loaders Take that many rows per query. It
        /// must stay above zero, or the division in ReloadWith throws.
        /// </summary>
        public int CurrentPageIndex { get { return pageSize; } set { pageSize = value; } }
        private int pageSize = 10;
        /// <summary>
        /// PrefetchPages is the window size that ItemSequence and GetLoadedPages ask the move
        /// methods for, and also the limit that backward moves trim LoadedPages to.
        /// PrefetchDistance caps how many pages one loader call fetches.
        /// </summary>
        public int PrefetchPages { get { return prefetchPages; } set { prefetchPages = value; } }
        private int prefetchPages = 3;
        public int PrefetchDistance { get { return prefetchDistance; } set { prefetchDistance = value; } }
        private int prefetchDistance = 3;

        /// <summary>
        /// Set only by ReloadWith, from the active source's filtered Count. It is 0 when that count
        /// fails.
        /// </summary>
        public int ItemCount { get { return itemCount; } }
        private int itemCount = 0;

        /// <summary>
        /// Reads are marshalled to the dispatcher, as in SiteTitle. The setter writes the
        /// dependency property only when the value differs, and it always mirrors the value into
        /// pageCountValue.
        /// </summary>
        public int PageCount
        {
            get
            {
                if (!this.Dispatcher.CheckAccess())
                    return (int)this.Dispatcher.Invoke(new DispatcherOperationCallback(v => GetValue(PageCountProperty)), new object[1]);
                else return (int)GetValue(PageCountProperty);
            }
            set
            {
                if (PageCount != value) SetValue(PageCountProperty, value);
                pageCountValue = value;
            }
        }
        /// <summary>
        /// The change callback feeds the new value back through the PageCount setter, so a direct
        /// SetValue, as in ReloadWith, also updates pageCountValue. Example: SetValue to 3 runs the
        /// callback; the setter sees that PageCount is already 3, skips SetValue and stores 3,
        /// which ends the loop.
        /// </summary>
        public static readonly DependencyProperty PageCountProperty =
          DependencyProperty.Register("PageCount", typeof(int), typeof(SitePager), new UIPropertyMetadata(0, (o, e) => (o as SitePager).PageCount = (int)e.NewValue));

        /// <summary>
        /// A plain copy of PageCount that the loaders compare against without a dispatcher call.
        /// </summary>
        private int pageCountValue = 0;

        /// <summary>
        /// The setter does nothing, so only the property's default, true, is read. It chooses
        /// Ascending or Descending for each new page's SortDirections entry.
        /// </summary>
        public bool IsAscending { get { return (bool)GetValue(IsAscendingProperty); } set { } }
        public static readonly DependencyProperty IsAscendingProperty =
           DependencyProperty.Register("IsAscending", typeof(bool), typeof(SitePager), new UIPropertyMetadata(true));

        /// <summary>
        /// Static routed commands registered with SitePager as owner type. Nothing in this class
        /// executes them.
        /// </summary>
        public static readonly System.Windows.Input.RoutedCommand NewCommand = new RoutedCommand("NewCommand", typeof(SitePager));
        public static readonly System.Windows.Input.RoutedCommand DeleteCommand = new RoutedCommand("DeleteCommand", typeof(SitePager));
        public static readonly System.Windows.Input.RoutedCommand RefreshCommand = new RoutedCommand("RefreshCommand", typeof(SitePager));
        public static readonly System.Windows.Input.RoutedCommand SaveCommand = new RoutedCommand("SaveCommand", typeof(SitePager));
        public static readonly System.Windows.Input.RoutedCommand CancelCommand = new RoutedCommand("CancelCommand", typeof(SitePager));

        /// <summary>
        /// Holds every fetched page in fetch order. Each page's PageCount is set to its position
        /// here when it is appended, which is why GetPage and the backward moves index pages by
        /// that value.
        /// </summary>
        public ObservableCollection<Page> Pages { get { return pages; } set { pages = value; } }
        private ObservableCollection<Page> pages;

        /// <summary>
        /// The window over Pages that the move methods fill. They keep its pages consecutive:
        /// forward moves append and then trim from the front, and backward moves insert before the
        /// front and then trim from the end.
        /// </summary>
        public ObservableCollection<Page> LoadedPages { get { return loadedPages; } set { loadedPages = value; } }
        private ObservableCollection<Page> loadedPages;

        public bool CanRedo
        {
            // Moving back is allowed once pages exist, unless everything is loaded and fewer than
            // prefetchPages pages exist, and only when the window holds a page and does not start
            // at page 0.
            get { return pages != null && pages.Count != 0 && (!allLoaded || pages.Count >= prefetchPages) && loadedPages != null && loadedPages.Count != 0 && loadedPages[0].PageCount > 0; }
        }
        /// <summary>
        /// True while a forward move can still reach another page: pages exist, and either more may
        /// be fetched or the window's last page is not the last fetched one. Example: with 5
        /// fetched pages and all loaded, a window ending at page 4 gives false and one ending at
        /// page 2 gives true. ItemSequence keeps looping while this holds.
        /// </summary>
        public bool CanUndo
        {
            get
            {
                return pages != null && pages.Count != 0 && loadedPages != null && (!allLoaded || loadedPages.Count != 0 && !(loadedPages[loadedPages.Count - 1].PageCount == pages.Count - 1));
            }
        }

        /// <summary>
        /// Builds the column list on first use and returns it sorted by each column's Order,
        /// highest first. SiteSource and TargetSource take the first of these when no CurrentItem
        /// is set.
        /// </summary>
        public IOrderedEnumerable<FileNode> SortedItems
        {
            get
            {
                if (columns == null) InitializeColumns(false);
                return columns.OrderByDescending(d => d.Order);
            }
        }

        public FileNode CurrentItem
        {
            get { return currentItem; }
            set { currentItem = value; }
        }

        /// <summary>
        /// Flattens the current item's sort columns into display nodes. A GroupMarker starts a new
        /// empty node and drops the nodes of the group being collected, a top-level column adds one
        /// named node, and nested columns merge into one pending node with dot-joined names. A
        /// second pass rewrites each dotted name with MemberAccessFmt and marks the last node
        /// IsLast. With no current item the result is empty.
        /// </summary>
        public FileNode[] FlatColumns
        {
            get
            {
                if (currentItem == null) return new FileNode[0];

                var result = new List<FileNode>();
                var group = new List<FileNode>();
                FileNode pending = null;
                string prefix = "";
                foreach (var column in currentItem.SortColumns)
                {
                    // A group marker removes the nodes added for the unfinished nested group and
                    // opens a fresh, unnamed pending node, which the following nested columns then
                    // name.
                    if (column.Appender is GroupMarker)
                    {
                        pending = new FileNode();
                        pending.DisplayName = "";
                        foreach (var node in group) result.Remove(node);
                        group.Clear();
                        result.Add(pending);
                        prefix = "";
                    }
                    else if (!column.IsNested && (column.Owner == null || !column.Owner.IsNested))
                    {
                        var node = new FileNode();
                        // When the rows span several pages, the name carries the query's Path.
                        // When everything fits one page (singlePage), only the prefix built from
                        // the preceding nested columns is used.
                        if (!singlePage) node.DisplayName = column.Query.Path + column.DisplayName; else node.DisplayName = prefix + column.DisplayName;
                        node.Binding = column.Binding;
                        result.Add(node);
                        pending = null;
                        group.Clear();
                    }
                    else
                    {
                        // The first nested column of a run opens the pending node and records it
                        // in group, so a later marker can remove it again. A column whose appender
                        // owner is a GroupMarker replaces the pending name instead of extending
                        // it.
                        if (pending == null)
                        {
                            pending = new FileNode();
                            pending.DisplayName = column.DisplayName;
                            result.Add(pending);
                            group.Add(pending);
                        }
                        else if ((object)column.Appender.Owner is GroupMarker) pending.DisplayName = column.DisplayName;
                        else pending.DisplayName = pending.DisplayName + "." + column.DisplayName;
                        // Each merged column overwrites the binding, so the pending node binds to
                        // the last column of its run.
                        pending.Binding = column.Binding;
                        // A non-nested column closes the run, so the next nested column opens a
                        // new node. A nested column extends the prefix used for single-page names.
                        if (!column.IsNested) group.Clear(); else prefix = prefix + column.DisplayName + ".";
                    }
                }
                // Rewrites dotted names from the inside out. Example: "a.b.c" splits into a, b and
                // c; text starts as c, becomes MemberAccessFmt applied to b and c, and then
                // MemberAccessFmt applied to a and that result. A name without dots is kept as it
                // is.
                for (int i = 0; i < result.Count; i++)
                {
                    var node = result[i];
                    var parts = node.DisplayName.Split(new char[] { '.' });
                    if (parts.Length > 0)
                    {
                        var text = parts[parts.Length - 1];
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
        /// Returns the current item's Index, or 0 when there is none. New pages store this value as
        /// ColumnIndex and use it as the key of their SortDirections entry.
        /// </summary>
        public int LastPageIndex
        {
            get
            {
                if (currentItem == null) return 0; else return currentItem.Index;
            }
        }

        /// <summary>
        /// Each read rebinds the chosen filter's Source: PendingSiteRecords when set, otherwise the
        /// data context's RemoteSites table. Every caller reads through this getter, so assigning
        /// PendingSiteRecords redirects all later counts, queries and inserts. The filter comes
        /// from CurrentItem, or from the first of SortedItems when no item is set.
        /// </summary>
        public QueryFilter<RemoteSiteRecord> SiteSource
        {
            get
            {
                var d = currentItem != null ? currentItem.Query as QueryFilter<RemoteSiteRecord> : SortedItems.First().Query as QueryFilter<RemoteSiteRecord>;
                if (PendingSiteRecords != null) d.Source = PendingSiteRecords; else d.Source = FileSystemVShellDataContext.Current.RemoteSites;
                return d;
            }
        }

        /// <summary>
        /// Mirrors SiteSource for LegacyRemoteSiteRecord rows: Source becomes PendingSites when
        /// set, otherwise FileSystemSyncView.DataContext.LegacySites.
        /// </summary>
        public QueryFilter<LegacyRemoteSiteRecord> TargetSource
        {
            get
            {
                var d = currentItem != null ? currentItem.Query as QueryFilter<LegacyRemoteSiteRecord> : SortedItems.First().Query as QueryFilter<LegacyRemoteSiteRecord>;
                if (PendingSites != null) d.Source = PendingSites; else d.Source = FileSystemSyncView.DataContext.LegacySites;
                return d;
            }
        }

        /// <summary>
        /// Built lazily by InitializeColumns; SortedItems triggers the build when this is still
        /// null.
        /// </summary>
        private List<FileNode> columns = null;
        private FileNode currentItem = null;
        /// <summary>
        /// This handler is copied onto every page the loaders create.
        /// </summary>
        public ItemDispatchedHandler ItemDispatched = null;
        private FilterCriterion[] slots = null;
        private IEnumerable<LegacyRemoteSiteRecord> pendingSites = null;
        private IEnumerable<RemoteSiteRecord> pendingSiteRecords = null;
        /// <summary>
        /// Links waiting to be shown or inserted. AddItems fills this while no page is selected,
        /// ResetPages refills it with unpinned links in legacy mode, page 0 shares it as its
        /// PendingItems, and SelectedPage moves its links into the selected page and clears it.
        /// </summary>
        private ObservableCollection<AttachmentLink> newItems = null;
        /// <summary>
        /// Links marked by MarkRemoved. SaveChanges deletes them from the source and DiscardChanges
        /// clears their IsModified flag; both then drop the collection.
        /// </summary>
        private ObservableCollection<AttachmentLink> removedItems = null;
        public FilterExpression currentFilterValue = null;
        /// <summary>
        /// Set by ReloadWith when pageSize covers the whole row count. FlatColumns then names its
        /// nodes without the query path.
        /// </summary>
        private bool singlePage = false;
        private Page selectedPage = null;
        /// <summary>
        /// Set once a loader reports no further pages and cleared by ResetPages. CanRedo, CanUndo
        /// and the load loops read it.
        /// </summary>
        private bool allLoaded = false;

        /// <summary>
        /// Rebuilds the four visible columns for whichever record type the sync view uses. Each
        /// column's filter gets "SiteID" as its extra name, which its query appends as a secondary
        /// ordering when that column is not already a sort column. Only the port column's order is
        /// built with its first two flags set to true.
        /// </summary>
        public void InitializeColumns(bool rebuild = false)
        {
            columns = new List<FileNode>();
            var hidden = new List<FileNode>();
            FileNode e;
            if (FileSystemSyncView.IsEnabled)
            {
                // The SiteID column is built with no extra names, so its query appends no
                // secondary ordering.
                e = new FileNode(new SiteIdSortFilter<RemoteSiteRecord>(new string[0]), new SiteIdOrder<RemoteSiteRecord>(false, false, false), 0);
                hidden.Add(e);
                e = new FileNode(new DomainNameSortFilter<RemoteSiteRecord>(new string[] { "SiteID" }), new DomainNameOrder<RemoteSiteRecord>(false, false, false), 0);
                columns.Add(e);
                e = new FileNode(new ProtocolSortFilter<RemoteSiteRecord>(new string[] { "SiteID" }), new ProtocolOrder<RemoteSiteRecord>(false, false, false), 1);
                columns.Add(e);
                e = new FileNode(new SiteNameSortFilter<RemoteSiteRecord>(new string[] { "SiteID" }), new SiteNameOrder<RemoteSiteRecord>(false, false, false), 2);
                columns.Add(e);
                e = new FileNode(new PortSortFilter<RemoteSiteRecord>(new string[] { "SiteID" }), new PortNumberOrder<RemoteSiteRecord>(true, true, false), 3);
                columns.Add(e);
            }
            else
            {
                e = new FileNode(new SiteIdSortFilter<LegacyRemoteSiteRecord>(new string[0]), new SiteIdOrder<LegacyRemoteSiteRecord>(false, false, false), 0);
                hidden.Add(e);
                e = new FileNode(new DomainNameSortFilter<LegacyRemoteSiteRecord>(new string[] { "SiteID" }), new DomainNameOrder<LegacyRemoteSiteRecord>(false, false, false), 0);
                columns.Add(e);
                e = new FileNode(new ProtocolSortFilter<LegacyRemoteSiteRecord>(new string[] { "SiteID" }), new ProtocolOrder<LegacyRemoteSiteRecord>(false, false, false), 1);
                columns.Add(e);
                e = new FileNode(new SiteNameSortFilter<LegacyRemoteSiteRecord>(new string[] { "SiteID" }), new SiteNameOrder<LegacyRemoteSiteRecord>(false, false, false), 2);
                columns.Add(e);
                e = new FileNode(new PortSortFilter<LegacyRemoteSiteRecord>(new string[] { "SiteID" }), new PortNumberOrder<LegacyRemoteSiteRecord>(true, true, false), 3);
                columns.Add(e);
            }
        }

        /// <summary>
        /// Returns false without looking at any state. HasPendingChanges is the member that
        /// inspects newItems and the pages' pending items.
        /// </summary>
        public bool IsDirty
        {
            get { return false; }
        }

        /// <summary>
        /// Created as an empty array on first read, and nothing in this class fills it, so callers
        /// get an empty, non-null array.
        /// </summary>
        public FilterCriterion[] Slots
        {
            get
            {
                if (slots == null) slots = new FilterCriterion[0];
                return slots;
            }
        }

        /// <summary>
        /// Invoked at the end of ApplyFilterText and Flush, after Mode has already reloaded the
        /// pages.
        /// </summary>
        public Action Changed { get; set; }

        private void ApplyFilterText()
        {
            string text = "";
            if (!string.IsNullOrWhiteSpace(text))
            {
                text = text.TrimEnd(" &".ToCharArray());
                var root = new RemoteSiteFilter();
                FilterExpression current = root;
                var tokens = new List<QueryToken>();
                List<QueryToken> parsed = null;
                QueryToken start = new RootToken();
                int position = 0;
                int length = 0;
                QueryParser.SkipWhitespace(0, text, null, true, ref length);
                position += length;
                QueryToken.Mode = QueryToken.ParseMode.Strict;
                int consumed;
                bool failed = false;
                // Parses the text left to right. Each accepted batch of tokens moves position past
                // the end of its last token and continues with the first token's Successor
                // expression. The first rejected token drops the whole filter by clearing root.
                while (position < text.Length && !failed && current != null)
                {
                    if (current.ParseToken(position, text, start, out length, out parsed, out consumed))
                    {
                        tokens.AddRange(parsed);
                        position = parsed[parsed.Count - 1].Offset + length;
                        current = failed ? null : parsed[0].Successor;
                    }
                    else
                    {
                        failed = true;
                        root = null;
                    }
                }
                // Only a parse that ended back at the root, with the root active, becomes the new
                // Mode. The previous Mode's compiled filter is first removed from the active
                // source's cache, since the Mode setter caches the new one.
                if (root != null && current == root && root.IsActive)
                {
                    if (Mode != null)
                    {
                        if (!FileSystemSyncView.IsEnabled) TargetSource.RemoveCached(Mode); else SiteSource.RemoveCached(Mode);
                    }
                    Mode = root;
                }
            }
            else Mode = null;
            // Changed is raised whether or not a new filter was accepted.
            if (Changed != null) Changed();
        }

        public void Flush()
        {
            FilterCriterion.SuppressNotifications = true;
            FilterCriterion.SuppressNotifications = false;
            // Setting Mode to null reloads the pages without a filter and clears the title before
            // Changed is raised.
            Mode = null;
            if (Changed != null) Changed();
        }

        /// <summary>
        /// The data-context events are static, so after subscribing the pager stays reachable from
        /// them until UnsubscribeDataEvents removes the same handlers. A second call to this method
        /// adds each handler a second time.
        /// </summary>
        public void SubscribeDataEvents()
        {
            GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.FileNodesLoaded += fileNodesLoadedHandler;
            GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.FileNodesLoading += fileNodesLoadingHandler;
            GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.FolderNodesChanged += folderNodesChangedHandler;
            GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.CacheItemsLoaded += cacheItemsLoadedHandler;
            GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.CacheItemsLoading += cacheItemsLoadingHandler;
            GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.FileRecords25Changed += fileRecords25ChangedHandler;
            GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.FileRecords21Loaded += fileRecords21LoadedHandler;
            GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.FileRecords21Loading += fileRecords21LoadingHandler;
            GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.FolderRecords2Changed += folderRecords2ChangedHandler;
        }

        public void UnsubscribeDataEvents()
        {
            GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.FileNodesLoaded -= fileNodesLoadedHandler;
            GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.FileNodesLoading -= fileNodesLoadingHandler;
            GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.FolderNodesChanged -= folderNodesChangedHandler;
            GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.CacheItemsLoaded -= cacheItemsLoadedHandler;
            GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.CacheItemsLoading -= cacheItemsLoadingHandler;
            GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.FileRecords25Changed -= fileRecords25ChangedHandler;
            GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.FileRecords21Loaded -= fileRecords21LoadedHandler;
            GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.FileRecords21Loading -= fileRecords21LoadingHandler;
            GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.FolderRecords2Changed -= folderRecords2ChangedHandler;
        }

        /// <summary>
        /// When set, TargetSource reads from this sequence instead of the data context.
        /// GetDocuments, GetAllPages and GetLoadedPages load anything only while this or
        /// PendingSiteRecords is non-null.
        /// </summary>
        public IEnumerable<LegacyRemoteSiteRecord> PendingSites
        {
            get { return pendingSites; }
            set { pendingSites = value; }
        }

        /// <summary>
        /// When set, SiteSource reads from this sequence instead of the RemoteSites table.
        /// </summary>
        public IEnumerable<RemoteSiteRecord> PendingSiteRecords
        {
            get { return pendingSiteRecords; }
            set { pendingSiteRecords = value; }
        }

        /// <summary>
        /// Accepts the link's own changes, then inserts its entity into the active source once.
        /// IsHidden is set after the insert, so a link met again, in the same save or a later one,
        /// only has its changes accepted. Mode Inserted records how the link reached the source.
        /// </summary>
        private void QueueInsert(AttachmentLink item)
        {
            item.AcceptChanges();
            if (!item.IsHidden)
            {
                if (!FileSystemSyncView.IsEnabled) TargetSource.InsertOnSubmit(item.Source as LegacyRemoteSiteRecord);
                else SiteSource.InsertOnSubmit(item.Source as RemoteSiteRecord);
                item.IsHidden = true;
                item.Mode = ContentMode.Inserted;
            }
        }

        /// <summary>
        /// Does nothing when the active source is neither a query nor a List, because IsEditable
        /// accepts only those. Inserts come first, from the pages' pending items and then newItems,
        /// followed by deletes. A link that is both new and removed is therefore inserted and then
        /// deleted in the same save.
        /// </summary>
        public void SaveChanges(bool notify)
        {
            if (FileSystemSyncView.IsEnabled && !SiteSource.IsEditable || !FileSystemSyncView.IsEnabled && !TargetSource.IsEditable) return;

            // Once page 0 has loaded, its PendingItems is the newItems collection itself, so those
            // links reach QueueInsert twice. The IsHidden guard makes the second call do nothing
            // but accept changes.
            foreach (var page in pages)
            {
                if (page.PendingItems == null || page.PendingItems.Count == 0) continue;

                foreach (var item in page.PendingItems)
                {
                    QueueInsert(item);
                }
            }
            if (newItems != null)
            {
                foreach (var item in newItems)
                {
                    QueueInsert(item);
                }
            }
            // newItems is dropped after queueing, so later AddItems calls start a new collection.
            // Page 0 keeps its reference to the old one.
            newItems = null;

            if (removedItems != null)
            {
                foreach (var item in removedItems)
                {
                    // Only links already in the source (IsHidden) are deleted. A removed link that
                    // was never inserted is simply forgotten.
                    if (item.IsHidden)
                    {
                        if (!FileSystemSyncView.IsEnabled) TargetSource.DeleteOnSubmit(item.Source as LegacyRemoteSiteRecord);
                        else SiteSource.DeleteOnSubmit(item.Source as RemoteSiteRecord);
                    }
                }
                removedItems = null;
            }
            // Flags the sync view as saved and resets the links' static IsInitialized flag, which
            // LoadRecords sets.
            FileSystemSyncView.ChangesSaved = true;
            AttachmentLink.IsInitialized = false;
        }

        /// <summary>
        /// Empties newItems in place. When page 0 shares that collection as its PendingItems, this
        /// empties it too.
        /// </summary>
        public void ClearPending()
        {
            if (newItems != null) newItems.Clear();
        }

        /// <summary>
        /// Clears newItems and removes from every page the links that are hidden but not pinned.
        /// Each removed link is pinned first, so a later pass skips it.
        /// </summary>
        public void RemoveDeleted()
        {
            if (newItems != null) newItems.Clear();
            foreach (var page in pages)
            {
                // ToArray takes a snapshot of the matches, because changing an
                // ObservableCollection while enumerating it throws.
                var deleted = page.Items.Where(d => !d.IsPinned && d.IsHidden).ToArray();
                foreach (var item in deleted)
                {
                    item.IsPinned = true;
                    page.Items.Remove(item);
                }
            }
        }

        /// <summary>
        /// Returns early on a read-only source, as SaveChanges does. Removed links get IsModified
        /// set back to false, so the loaders list them again. Links never inserted (not IsHidden)
        /// are dropped from newItems and from each page's pending list; links already in the source
        /// stay.
        /// </summary>
        public void DiscardChanges(bool notify)
        {
            if (FileSystemSyncView.IsEnabled && !SiteSource.IsEditable || !FileSystemSyncView.IsEnabled && !TargetSource.IsEditable) return;

            if (removedItems != null)
            {
                foreach (var item in removedItems)
                    item.IsModified = false;
                removedItems = null;
            }
            if (newItems != null)
            {
                var added = newItems.Where(d => !d.IsHidden).ToArray();
                foreach (var item in added)
                    newItems.Remove(item);
            }
            // When page 0's PendingItems is the newItems collection, the previous step has already
            // removed these links, so this pass finds nothing new there.
            foreach (var page in pages)
            {
                if (page.PendingItems == null || page.PendingItems.Count == 0) continue;

                var added = page.PendingItems.Where(d => !d.IsHidden).ToArray();
                foreach (var item in added)
                    page.PendingItems.Remove(item);
            }
            AttachmentLink.IsInitialized = false;
        }

        /// <summary>
        /// True when newItems or any page's PendingItems holds at least one link. removedItems is
        /// not counted here; HasRemovedItems reports it.
        /// </summary>
        public bool HasPendingChanges
        {
            get
            {
                if (newItems != null && newItems.Count > 0) return true;
                foreach (var page in pages)
                    if (page.PendingItems != null && page.PendingItems.Count != 0) return true;
                return false;
            }
        }

        /// <summary>
        /// Collects pending links from every page, skipping any that are also in newItems, then
        /// appends newItems. Example: page 0 shares newItems holding two links and page 3 has one
        /// other pending link. The page pass adds only the page 3 link and the final pass adds the
        /// two, giving three links, not five.
        /// </summary>
        public AttachmentLink[] GetChangedItems()
        {
            var result = new List<AttachmentLink>();
            foreach (var page in pages)
            {
                if (page.PendingItems == null) continue;
                foreach (var item in page.PendingItems)
                    if (newItems == null || !newItems.Contains(item)) result.Add(item);
            }
            if (newItems != null)
                foreach (var item in newItems)
                    result.Add(item);
            return result.ToArray();
        }

        /// <summary>
        /// Without a selected page, unpinned links are queued in newItems; with one, they go
        /// straight into its Items. A link whose Key is already present is ignored, and only newly
        /// added unpinned links get their Lookup set. Pinned links go to the shared itemIndex: a
        /// new key is indexed (and shown on the selected page if there is one), while an existing
        /// key only gets its Source replaced.
        /// </summary>
        public void AddItems(AttachmentLink[] items)
        {
            AttachmentLink existing;
            if (SelectedPage == null)
            {
                foreach (var item in items)
                {
                    if (newItems == null) newItems = new ObservableCollection<AttachmentLink>();
                    if (!item.IsPinned)
                    {
                        // The duplicate test compares Key values and scans the whole collection
                        // for each incoming link.
                        if (newItems.Where(d => d.Key == item.Key).Count() == 0)
                        {
                            if (!FileSystemSyncView.IsEnabled) item.Lookup = TargetSource; else item.Lookup = SiteSource;
                            newItems.Add(item);
                        }
                    }
                    else
                    {
                        // With no selected page, a pinned link is only indexed and is not added to
                        // any list.
                        if (!itemIndex.TryGetValue(item.Key.ToString(), out existing)) itemIndex.Add(item.Key.ToString(), item); else existing.Source = item.Source;
                    }
                }
            }
            else
            {
                foreach (var item in items)
                {
                    // Creates the selected page's item list if it has none yet.
                    if (SelectedPage.Items == null) SelectedPage.Items = new ObservableCollection<AttachmentLink>();
                    if (!item.IsPinned)
                    {
                        if (SelectedPage.Items.Where(d => d.Key == item.Key).Count() == 0)
                        {
                            if (!FileSystemSyncView.IsEnabled) item.Lookup = TargetSource; else item.Lookup = SiteSource;
                            SelectedPage.Items.Add(item);
                        }
                    }
                    else
                    {
                        if (!itemIndex.TryGetValue(item.Key.ToString(), out existing))
                        {
                            itemIndex.Add(item.Key.ToString(), item);
                            SelectedPage.Items.Add(item);
                        }
                        else existing.Source = item.Source;
                    }
                }
            }
        }

        /// <summary>
        /// Indexes each link under its entity's __146044633 value, replacing any earlier link, and
        /// sets its Lookup. For rows whose LastChange is Inserted, Updated or Deleted, it tells
        /// every live, visible PageHost: inserts and updates go to the host's current page when
        /// that page is visible, and deletes go to the host itself. Links with any other LastChange
        /// are only indexed.
        /// </summary>
        public void NotifyItemsChanged(AttachmentLink[] items)
        {
            foreach (var item in items)
            {
                var entity = item.Source;
                if (itemIndex.ContainsKey(entity.__146044633.ToString())) itemIndex[entity.__146044633.ToString()] = item; else itemIndex.Add(entity.__146044633.ToString(), item);
                if (!FileSystemSyncView.IsEnabled) item.Lookup = TargetSource; else item.Lookup = SiteSource;

                var inserted = item.Source.LastChange == ChangeKind.Inserted;
                var updated = item.Source.LastChange == ChangeKind.Updated;
                var deleted = item.Source.LastChange == ChangeKind.Deleted;
                if (inserted || updated || deleted)
                {
                    foreach (var reference in Observers)
                    {
                        // Dead references are skipped but are not removed from the list.
                        if (!reference.IsAlive || reference.Target == null) continue;

                        var host = reference.Target as PageHost;
                        if (host != null && host.IsVisible)
                        {
                            if (inserted || updated)
                            {
                                if (host.CurrentPage != null && host.CurrentPage.IsVisible) host.CurrentPage.UpdateItem(item, inserted, updated);
                            }
                            else host.RemoveItem(item);
                        }
                    }
                }
            }
        }

        public bool HasRemovedItems
        {
            get { return removedItems != null && removedItems.Count > 0; }
        }

        /// <summary>
        /// Only links already in the source are flagged as modified. The flag keeps the loaders
        /// from listing them, and DiscardChanges clears it again. Every call appends, so a link
        /// marked twice is listed twice.
        /// </summary>
        public void MarkRemoved(AttachmentLink Item)
        {
            if (Item.IsHidden) Item.IsModified = true;
            if (removedItems == null) removedItems = new ObservableCollection<AttachmentLink>();
            removedItems.Add(Item);
        }

        /// <summary>
        /// Runs on the dispatcher thread and re-invokes itself synchronously when called from
        /// another thread. Every record must be a RemoteSiteRecord, or the cast throws. Inserted
        /// rows get a fresh link; other rows are used only if itemIndex already holds a link for
        /// their key, and are skipped otherwise. The chosen links are flagged as changed and passed
        /// to NotifyItemsChanged, which also indexes the new ones.
        /// </summary>
        public void LoadRecords(RecordBase[] records)
        {
            if (!this.Dispatcher.CheckAccess())
                this.Dispatcher.Invoke(new Action<RecordBase[]>(LoadRecords), new object[] { records });
            else
            {
                var items = new List<AttachmentLink>();
                foreach (var record in records)
                {
                    var site = (RemoteSiteRecord)record;
                    AttachmentLink item;
                    if (site.LastChange == ChangeKind.Inserted) item = new AttachmentLink(site);
                    else if (!itemIndex.TryGetValue(site.__146044633.ToString(), out item)) continue;

                    item.IsChanged = true;
                    // Sets the static flag shared by all links. SaveChanges and DiscardChanges
                    // clear it again.
                    AttachmentLink.IsInitialized = true;
                    items.Add(item);
                }
                NotifyItemsChanged(items.ToArray());
            }
        }

        /// <summary>
        /// Forwards to the active source's Title, the same field ApplyFilter fills with the text of
        /// the current filter.
        /// </summary>
        public string Title
        {
            get
            {
                if (FileSystemSyncView.IsEnabled)
                    return SiteSource.Title;
                else return TargetSource.Title;
            }
            set
            {
                if (FileSystemSyncView.IsEnabled)
                    SiteSource.Title = value;
                else TargetSource.Title = value;
            }
        }

        public FilterExpression Mode
        {
            get
            {
                return currentFilterValue;
            }
            // Each assignment clears the pages and reloads the count and page count, so views
            // page from the start under the new filter. A null filter also clears the title.
            set
            {
                currentFilterValue = value;
                if (value != null)
                {
                    ReloadWith(currentFilterValue);
                }
                else
                {
                    ReloadWith(null);
                    Title = "";
                }
            }
        }

        /// <summary>
        /// Shared by all pagers. It holds the last filter passed in, while the effective base
        /// filter is the AND of every filter passed to SetBaseFilter since the last null.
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
                // The filter is ANDed into the static base filter of the active record type, which
                // clears that type's compiled-filter cache, and its text is appended to
                // ActiveFilterText. Example: setting A and then B leaves the base filter as A AND
                // B, and the text as the AndOperator format applied to A's text and B's text.
                activeFilter = value;
                string text = null;
                if (!FileSystemSyncView.IsEnabled)
                    text = QueryFilter<LegacyRemoteSiteRecord>.SetBaseFilter(value);
                else
                    text = QueryFilter<RemoteSiteRecord>.SetBaseFilter(value);
                if (String.IsNullOrEmpty(ActiveFilterText))
                    ActiveFilterText = text;
                else
                {
                    var logic = new AndOperator();
                    ActiveFilterText = String.Format(logic.Format, ActiveFilterText, text);
                }
            }
        }
        /// <summary>
        /// Static and shared by all pagers. Only the ActiveFilter setter composes it.
        /// </summary>
        public static string ActiveFilterText { get; set; }

        /// <summary>
        /// Narrows the shared base filter as a side effect before returning the accumulated text,
        /// so each call affects every QueryFilter of the active record type.
        /// </summary>
        public string GetKeyFor(FilterExpression filter)
        {
            ActiveFilter = filter;
            return ActiveFilterText;
        }

        public FileNode FindItem(string name)
        {
            return null;
        }

        /// <summary>
        /// Returns the same object as SelectedPage, exposed through IPageSource.
        /// </summary>
        public IPageSource LastPage 
        { 
            get 
            { 
                return selectedPage; 
            } 
        }

        /// <summary>
        /// Rebuilds the pages with the filter currently held in Mode.
        /// </summary>
        public void Reload()
        {
            ReloadWith(currentFilterValue);
        }
        /// <summary>
        /// Drops all pages, applies the filter to the active source and recounts the rows. Count
        /// uses the filter that ApplyFilter compiles, so these two calls must stay in this order.
        /// The pages themselves are fetched later by the loaders.
        /// </summary>
        public void ReloadWith(FilterExpression filter)
        {
            ResetPages();

            if (!FileSystemSyncView.IsEnabled)
            {
                TargetSource.ApplyFilter(filter);

                itemCount = TargetSource.Count();
            }
            else
            {
                SiteSource.ApplyFilter(filter);

                itemCount = SiteSource.Count();
            }

            int count = ItemCount;

            // An unfiltered, empty source still gets one empty page at index 0 and a page count of
            // 1, so views have a page to show. A filtered, empty result gives 0 pages.
            if (filter == null && ItemCount == 0)
            {
                var page = new Page();
                page.PageCount = 0;
                pages.Add(page);

                page.Items = new ObservableCollection<AttachmentLink>();
                page.AddedItems = new ObservableCollection<AttachmentLink>();

                count = 1;
            }

            // PageCount is the row count divided by pageSize, rounded up. Example: with pageSize
            // 10, 25 rows give 2 + 1 = 3 pages and singlePage false, while 10 rows give 1 page and
            // singlePage true.
            singlePage = CurrentPageIndex >= count;
            SetValue(PageCountProperty, count / CurrentPageIndex + ((count % CurrentPageIndex > 0) ? 1 : 0));
        }

        /// <summary>
        /// Reapplies the current filter to the active source without touching the pages or counts.
        /// The filter cache makes this cheap when the filter was already compiled.
        /// </summary>
        public void RefreshSource()
        {
            if (!FileSystemSyncView.IsEnabled)
                TargetSource.ApplyFilter(currentFilterValue);
            else
                SiteSource.ApplyFilter(currentFilterValue);
        }

        /// <summary>
        /// In legacy mode, the unpinned links of the old pages are kept in newItems so the next
        /// page 0 shows them again, and every other link has its Source cleared. Pinned links stay
        /// in itemIndex and get a Source again when a loader reads their entity. In sync mode
        /// newItems is left as it is. The window, the selection and the allLoaded flag are then
        /// reset.
        /// </summary>
        public void ResetPages()
        {
            Page.Reset();

            if (!FileSystemSyncView.IsEnabled)
            {
                if (newItems == null)
                    newItems = new ObservableCollection<AttachmentLink>();
                else newItems.Clear();

                foreach (var f in pages)
                {
                    foreach (var o in f.Items.Where(d => !d.IsPinned).ToArray())
                        if (!newItems.Contains(o))
                            newItems.Add(o);

                    foreach (var o in f.Items)
                        if (!newItems.Contains(o))
                            o.Source = null;
                }
            }

            pages.Clear();
            allLoaded = false;
            if (loadedPages != null) loadedPages.Clear();
            selectedPage = null;
        }

        /// <summary>
        /// The index is the page's position in Pages, which equals its PageCount. Only fetched
        /// pages are valid; any other index throws ArgumentOutOfRangeException.
        /// </summary>
        public IPageSource GetPage(int index)
        {
            return Pages[index];
        }

        /// <summary>
        /// Selecting a page moves every queued link from newItems into its Items, skipping ones
        /// already there, and clears newItems, so later AddItems calls target this page. The page
        /// must already have an Items collection whenever newItems is non-null.
        /// </summary>
        public Page SelectedPage
        {
            get 
            { 
                return selectedPage; 
            }
            set
            {
                selectedPage = value;

                if (value != null)
                {
                    if (newItems != null)
                    {
                        foreach (var item in newItems)
                            if (!value.Items.Contains(item))
                                value.Items.Add(item);
                        newItems = null;
                    }

                    // The page's ColumnIndex follows the current item's Index, as it does for
                    // pages the loaders create.
                    value.ColumnIndex = LastPageIndex;
                }
            }
        }

        /// <summary>
        /// Adds the link's entity to the active source only when that source is an EntitySet that
        /// has loaded or assigned values. Other sources are left as they are.
        /// </summary>
        public void RemoveItem(AttachmentLink item)
        {
            if (!FileSystemSyncView.IsEnabled)
                TargetSource.AddToSet(item.Source as LegacyRemoteSiteRecord);
            else SiteSource.AddToSet(item.Source as RemoteSiteRecord);
        }
        /// <summary>
        /// Removes the entity from the active source under the same conditions as RemoveItem: only
        /// an EntitySet with loaded or assigned values is changed.
        /// </summary>
        public void DeleteItem(AttachmentLink item)
        {
            if (!FileSystemSyncView.IsEnabled)
                TargetSource.RemoveFromSet(item.Source as LegacyRemoteSiteRecord);
            else SiteSource.RemoveFromSet(item.Source as RemoteSiteRecord);
        }

        /// <summary>
        /// Fetches every remaining page with LoadNextPages, which returns true while more may
        /// follow, and returns all items in page order. A failed query makes the method return
        /// null. With no pending source set, it returns an empty array without loading anything.
        /// </summary>
        public IDocumentEntity[] GetDocuments()
        {
            if (pendingSites == null && pendingSiteRecords == null) return new IDocumentEntity[] { };

            var result = new List<AttachmentLink>();
            bool succeeded = true;

            // A query failure makes LoadNextPages return true with succeeded false, so allLoaded
            // stays false and the loop ends on the succeeded check.
            while (!allLoaded && succeeded)
                allLoaded = !LoadNextPages(out succeeded);

            if (succeeded)
            {
                foreach (var f in pages)
                    result.AddRange(f.Items);

                return result.ToArray();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Lazy: nothing loads until the sequence is enumerated. Clearing LoadedPages makes the
        /// window restart at page 0; each round then moves forward PrefetchPages and yields the
        /// window's items. Example: with 7 pages and PrefetchPages 3, the windows are pages 0–2,
        /// then 3–5, then page 6 alone, because count is clamped to 1 and the window trimmed to it.
        /// CanUndo is then false, since page 6 is the last fetched page.
        /// </summary>
        public IEnumerable<AttachmentLink> ItemSequence
        {
            get
            {
                LoadedPages = null;
                do
                {
                    bool succeeded = true;
                    MovePages(PrefetchPages, out succeeded);
                    if (!succeeded) yield break;

                    foreach (var page in LoadedPages)
                        foreach (var item in page.Items)
                            yield return item;
                }
                while (CanUndo);
            }
        }

        /// <summary>
        /// Fetches stubs for every remaining page, without their items; callers fill each one with
        /// AddPage. Returns null on a query failure and an empty array when no pending source is
        /// set.
        /// </summary>
        public IPageSource[] GetAllPages()
        {
            if (pendingSites == null && pendingSiteRecords == null) return new IPageSource[] { };

            bool succeeded = true;

            while (!allLoaded && succeeded)
                allLoaded = !LoadNextPageStubs(out succeeded);

            if (succeeded)
            {
                return pages.ToArray();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Each call advances the window by PrefetchPages, fetching stubs as needed, and returns
        /// the new window. Unlike ItemSequence, it does not restart at page 0.
        /// </summary>
        public IPageSource[] GetLoadedPages()
        {
            if (pendingSites == null && pendingSiteRecords == null) return new IPageSource[] { };

            bool succeeded;

            MovePagesLocked(PrefetchPages, out succeeded);

            if (succeeded)
            {
                return LoadedPages.ToArray();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// A forward move starts one past the window's last page. It fetches pages until enough
        /// exist or none remain, appends them and trims from the front so the window holds only the
        /// pages just added; it returns the number added. A backward move inserts earlier, already
        /// fetched pages in front, trims from the end to prefetchPages and returns the negative
        /// count. A backward move needs a non-empty window.
        /// </summary>
        public int MovePages(int count, out bool succeeded)
        {
            succeeded = true;

            if (count == 0) return 0;

            if (count > 0)
            {
                var start = GetNextPageIndex();

                while (start + count > pages.Count && !allLoaded && succeeded)
                    allLoaded = !LoadNextPages(out succeeded);
                if (!succeeded) return 0;

                // Clamps the count to the pages that exist. Example: with start 6, count 3 and 7
                // pages, count becomes 1; page 6 is added and the older pages are trimmed away.
                if (start + count > pages.Count) count = pages.Count - start;

                for (int i = start; i < start + count; i++)
                    loadedPages.Add(pages[i]);

                // When count is 0, because start is already past the last page, nothing is added
                // or trimmed and the old window stays.
                while (count > 0 && loadedPages.Count > count)
                    loadedPages.RemoveAt(0);
                // If nothing could be fetched at all, an empty page 0 is created and put in the
                // window, so the view still has a page.
                if (pages.Count == 0)
                {
                    var page = new Page();
                    page.PageCount = 0;
                    pages.Add(page);
                    page.Items = new System.Collections.ObjectModel.ObservableCollection<AttachmentLink>();
                    page.AddedItems = new System.Collections.ObjectModel.ObservableCollection<AttachmentLink>();
                    loadedPages.Add(page);
                }
                return count;
            }
            else
            {
                var back = -count;

                // The backward distance is clamped to the index of the window's first page.
                // Example: with window 3–5 and count -2, pages 2 and 1 are inserted in front,
                // giving 1–5. With prefetchPages 3 this is trimmed to 1–3, and -2 is returned.
                var f = loadedPages[0].PageCount;
                if (back > f) back = f;

                for (int e = f - 1; e >= f - back; e--)
                    loadedPages.Insert(0, pages[e]);

                while (loadedPages.Count > prefetchPages)
                    loadedPages.RemoveAt(prefetchPages);
                return -back;
            }
        }
        /// <summary>
        /// Applies the same window logic as MovePages, but fetches item-less stubs through
        /// LoadNextPageStubs and appends them through FillLoadedPages.
        /// </summary>
        public int MovePagesLocked(int count, out bool succeeded)
        {
            succeeded = true;

            if (count == 0) return 0;
            // Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
            if (!this.Dispatcher.CheckAccess())
            {
                bool done = true;
                // The out parameter's value is collected in a local, because a lambda cannot use
                // an out parameter of its enclosing method.
                int moved = (int)this.Dispatcher.Invoke(new Func<int>(() => MovePagesLocked(count, out done)));
                succeeded = done;
                return moved;
            }

            lock (this)
            {

                if (count > 0)
                {
                    var start = GetNextPageIndex();

                    while (start + count > pages.Count && !allLoaded && succeeded)
                        allLoaded = !LoadNextPageStubs(out succeeded);
                    if (!succeeded) return 0;

                    if (start + count > pages.Count) count = pages.Count - start;

                    FillLoadedPages(start, count);

                    return count;
                }
                else
                {
                    // A backward move uses only pages that are already fetched, so nothing is
                    // loaded on this path.
                    var back = -count;

                    var f = loadedPages[0].PageCount;
                    if (back > f) back = f;

                    for (int e = f - 1; e >= f - back; e--)
                        loadedPages.Insert(0, pages[e]);

                    while (loadedPages.Count > prefetchPages)
                        loadedPages.RemoveAt(prefetchPages);
                    return -back;
                }
            }
        }

        private delegate int CountGetter();
        /// <summary>
        /// Returns one past the index of the window's last page, or 0 for an empty window. It
        /// creates loadedPages when it is null, which is how ItemSequence's reset to null restarts
        /// the window at page 0.
        /// </summary>
        private int GetNextPageIndex()
        {
            if (!this.Dispatcher.CheckAccess())
                return (int)this.Dispatcher.Invoke(new CountGetter(GetNextPageIndex), null);
            else
            {
                int index = 0;
                if (loadedPages == null) loadedPages = new System.Collections.ObjectModel.ObservableCollection<Page>();
                else if (loadedPages.Count > 0) index = loadedPages[loadedPages.Count - 1].PageCount + 1;
                return index;
            }
        }

        private delegate void PageLoader(int start, int count);
        /// <summary>
        /// Appends pages start through start+count-1 to the window on the dispatcher thread, then
        /// applies the same front trimming and empty-page fallback as MovePages.
        /// </summary>
        private void FillLoadedPages(int start, int count)
        {
            if (!this.Dispatcher.CheckAccess())
                this.Dispatcher.Invoke(new PageLoader(FillLoadedPages), start, count);
            else
            {
                for (int i = start; i < start + count; i++)
                    loadedPages.Add(pages[i]);

                while (count > 0 && loadedPages.Count > count)
                    loadedPages.RemoveAt(0);
                if (pages.Count == 0)
                {
                    var page = new Page();
                    page.PageCount = 0;
                    pages.Add(page);
                    page.Items = new System.Collections.ObjectModel.ObservableCollection<AttachmentLink>();
                    page.AddedItems = new System.Collections.ObjectModel.ObservableCollection<AttachmentLink>();
                    loadedPages.Add(page);
                }
            }
        }

        /// <summary>
        /// Fetches up to prefetchDistance full pages with their items, continuing after the last
        /// fetched page's LastEntity. Returns true when more pages may follow, and false when there
        /// is no source, all PageCount pages exist, a query comes back empty or a page comes back
        /// short. A failed query returns true with succeeded false, so callers check succeeded
        /// before allLoaded.
        /// </summary>
        private bool LoadNextPages(out bool succeeded)
        {
            succeeded = true;
            if (!FileSystemSyncView.IsEnabled && TargetSource == null) return false;
            if (FileSystemSyncView.IsEnabled && SiteSource == null) return false;

            // All expected pages are present (for example 3 of 3), so nothing is queried.
            if (pages.Count == PageCount) return false;

            EntityBase lastEntity = null;

            // A null lastEntity makes the first query start at the beginning of the ordering.
            if (pages != null && pages.Count > 0)
                lastEntity = pages[pages.Count - 1].LastEntity;

            int loaded = 0;
            while (loaded < prefetchDistance)
            {
                var entities = new List<EntityBase>();

                if (!FileSystemSyncView.IsEnabled)
                {
                    var query = TargetSource.Query(lastEntity, out succeeded);
                    if (!succeeded) return true;

                    // Rows whose IsModified flag is set are left out before one page of pageSize
                    // rows is taken.
                    query = query.Where(d => !d.IsModified).Take(CurrentPageIndex);
                    foreach (var c in query)
                        entities.Add(c as EntityBase);
                }
                else
                {
                    var query = SiteSource.Query(lastEntity, out succeeded);
                    if (!succeeded) return true;

                    query = query.Where(d => !d.IsModified).Take(CurrentPageIndex);
                    // In sync mode, an enumeration error shows a warning and keeps the rows read
                    // so far. Those rows still form a page; if there were none, loading ends.
                    try
                    {
                        foreach (var c in query)
                            entities.Add(c);
                    }
                    catch
                    {
                        MessageBox.Show(StringResources.ForeignObjNullWarning);
                    }
                }

                // An empty result means the previous page was the last one.
                if (entities.Count == 0) return false;

                var page = new Page();
                page.IsLoaded = true;

                // The page's PageCount is its index in pages, since it is appended at the end
                // below.
                page.PageCount = pages.Count;

                lastEntity = entities[entities.Count - 1];

                page.ColumnIndex = LastPageIndex;
                page.SortDirections[LastPageIndex] = IsAscending ? Page.SortDirection.Ascending : Page.SortDirection.Descending;

                page.ItemDispatched = ItemDispatched;
                page.Document = this;

                // FirstItem and LastItem are new links around the boundary entities, separate from
                // the links placed in Items.
                page.LastItem = new AttachmentLink(lastEntity);
                page.FirstItem = new AttachmentLink(entities[0]);
                page.Items = new ObservableCollection<AttachmentLink>();

                foreach (var entity in entities)
                {
                    AttachmentLink item;

                    // A pinned entity reuses its indexed link with a refreshed Source, so the same
                    // link object survives reloads and ResetPages. An unpinned entity gets a new
                    // link on every load.
                    if (entity.IsPinned)
                    {
                        if (itemIndex.TryGetValue(entity.__146044633.ToString(), out item))
                            item.Source = entity;
                        else
                        {
                            item = new AttachmentLink(entity);
                            itemIndex.Add(entity.__146044633.ToString(), item);
                        }
                    }
                    else item = new AttachmentLink(entity);

                    item.Page = page;

                    if (!FileSystemSyncView.IsEnabled)
                        item.Lookup = TargetSource;
                    else item.Lookup = SiteSource;

                    // Links flagged IsModified, such as those MarkRemoved flagged, are not listed.
                    if (!item.IsModified) page.Items.Add(item);
                }

                // The first page also shows the queued links and shares the newItems collection as
                // its PendingItems. That is how SaveChanges, DiscardChanges and GetChangedItems
                // see them.
                if (page.PageCount == 0 && newItems != null)
                {
                    page.PendingItems = newItems;
                    foreach (var pending in newItems)
                    {
                        AttachmentLink item = pending;
                        if (!item.IsModified && !page.Items.Contains(item)) page.Items.Add(item);
                    }
                }

                pages.Add(page);
                // Stored on the page so that the next call, even a much later one, continues after
                // this entity.
                page.LastEntity = lastEntity;

                loaded++;

                // A short page means the source is exhausted. Example: with pageSize 10, 25 rows
                // and prefetchDistance 3, pages of 10, 10 and 5 rows are made, and the third
                // returns false.
                if (entities.Count < pageSize) return false;
            }

            // True only when the full prefetchDistance pages were made and fewer pages exist than
            // expected. Example: with 3 expected pages and 3 made, 3 is not below 3, so the result
            // is false.
            return loaded == prefetchDistance && pages.Count < pageCountValue;
        }
        /// <summary>
        /// This variant creates pages without items. It stores the page query and the last entity
        /// so AddPage can fill the page later. Page creation and appending go through the
        /// dispatcher, so the method can also run off the UI thread, from GetAllPages.
        /// </summary>
        private bool LoadNextPageStubs(out bool succeeded)
        {
            succeeded = true;
            if (!FileSystemSyncView.IsEnabled && TargetSource == null) return false;
            if (FileSystemSyncView.IsEnabled && SiteSource == null) return false;

            if (pages.Count == PageCount) return false;

            EntityBase lastEntity = null;

            if (pages != null && pages.Count > 0)
                lastEntity = pages[pages.Count - 1].LastEntity;

            int loaded = 0;
            while (loaded < prefetchDistance)
            {
                var count = 0;

                // The page is created before it is known whether rows exist. An empty query
                // returns without appending it, so the page is discarded.
                var page = CreatePage();

                if (!FileSystemSyncView.IsEnabled)
                {
                    var query = TargetSource.Query(lastEntity, out succeeded);
                    if (!succeeded) return true;

                    query = query.Where(d => !d.IsModified).Take(CurrentPageIndex);

                    // Each enumeration re-runs the deferred query: once for this emptiness test,
                    // once below to count the rows and find the last entity, and again when
                    // AddPage fills the page.
                    if (query.FirstOrDefault() == null)
                        return false;

                    // The stored query already holds the key filter that Query built from the
                    // entity passed in, so it keeps selecting this page's rows after lastEntity
                    // moves on.
                    page.LegacyQuery = query;

                    foreach (var c in query)
                    {
                        lastEntity = c;
                        count++;
                    }
                }
                else
                {
                    var query = SiteSource.Query(lastEntity, out succeeded);
                    if (!succeeded) return true;

                    query = query.Where(d => !d.IsModified).Take(CurrentPageIndex);

                    if (query.FirstOrDefault() == null)
                        return false;

                    page.SiteQuery = query;
                    foreach (var c in query)
                    {
                        lastEntity = c;
                        count++;
                    }
                }

                AppendPage(page);

                page.LastEntity = lastEntity;

                loaded++;

                // A page with fewer than pageSize rows is the last one.
                if (count < pageSize)
                    return false;
            }

            // The same end test as in LoadNextPages.
            return loaded == prefetchDistance && pages.Count < pageCountValue;
        }

        private delegate Page PageFactory();
        /// <summary>
        /// Builds the page on the dispatcher thread when called from another thread, like the other
        /// page operations this loader uses.
        /// </summary>
        private Page CreatePage()
        {
            if (!this.Dispatcher.CheckAccess())
                return (Page)this.Dispatcher.Invoke(new PageFactory(CreatePage), null);
            else
            {
                var page = new Page(); return page;
            }
        }
        private delegate void PageAdder(Page page);
        /// <summary>
        /// Sets the same per-page fields that LoadNextPages sets inline, gives the stub an empty
        /// Items list for AddPage to fill, and appends it with its index as PageCount.
        /// </summary>
        private void AppendPage(Page page)
        {
            if (!this.Dispatcher.CheckAccess())
                this.Dispatcher.Invoke(new PageAdder(AppendPage), page);
            else
            {
                page.PageCount = pages.Count;

                page.ColumnIndex = LastPageIndex;
                page.SortDirections[LastPageIndex] = IsAscending ? Page.SortDirection.Ascending : Page.SortDirection.Descending;
                page.ItemDispatched = ItemDispatched;
                page.Document = this;
                page.Items = new ObservableCollection<AttachmentLink>();

                pages.Add(page);
            }
        }

        /// <summary>
        /// Fills a stub once. IsLoaded is set before querying, so pages made by LoadNextPages
        /// (already loaded) and pages filled earlier are skipped, and a stub without a stored query
        /// stays empty. The argument must be a Page.
        /// </summary>
        public void AddPage(IPageSource page)
        {
            if (page.IsLoaded) return;

            var q = page as Page;
            q.IsLoaded = true;

            List<EntityBase> entities = new List<EntityBase>();

            if (!FileSystemSyncView.IsEnabled)
            {
                if (q.LegacyQuery == null) return;

                foreach (var t in q.LegacyQuery)
                    entities.Add(t);
            }
            else
            {
                if (q.SiteQuery == null) return;

                // In sync mode, a read error shows the warning and keeps the rows read so far.
                try
                {
                    foreach (var t in q.SiteQuery)
                        entities.Add(t);
                } catch { MessageBox.Show(StringResources.ForeignObjNullWarning); }
            }

            foreach (var f in entities)
            {
                AttachmentLink item;

                if (f.IsPinned)
                {
                    if (itemIndex.TryGetValue(f.__146044633.ToString(), out item))
                        item.Source = f;
                    else
                    {
                        item = new AttachmentLink(f);
                        itemIndex.Add(f.__146044633.ToString(), item);
                    }
                }
                else item = new AttachmentLink(f);

                item.Page = q;
                if (!FileSystemSyncView.IsEnabled)
                    item.Lookup = TargetSource;
                else item.Lookup = SiteSource;

                if (!item.IsModified) q.Items.Add(item);
            }

            // Unlike in LoadNextPages, FirstItem and LastItem are the first and last listed links
            // themselves, and they stay unset on an empty page.
            if (q.Items.Count > 0)
            {
                q.FirstItem = q.Items[0];
                q.LastItem = q.Items[q.Items.Count - 1];
            }
            // Page 0 takes the queued newItems the same way LoadNextPages does.
            if (q.PageCount == 0 && newItems != null)
            {
                q.PendingItems = newItems;
                foreach (var pending in newItems)
                {
                    AttachmentLink item = pending;
                    if (!item.IsModified && !q.Items.Contains(item)) q.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Looks up the entity for key in the active source. The link keeps its old Source when
        /// nothing is found, but its Lookup is set whenever a source exists. The cast on SiteSource
        /// gives both branches the common type EntityLookupBase.
        /// </summary>
        public void SetItemEntity(AttachmentLink item, string key)
        {
            var lookup = !FileSystemSyncView.IsEnabled ? TargetSource : (EntityLookupBase)SiteSource;

            if (lookup != null)
            {
                var entity = lookup.FindByKey(key);
                if (entity != null)
                    item.Source = entity;

                item.Lookup = lookup;
            }
        }

        /// <summary>
        /// Returns the shared link for key: it creates and indexes one on first use, and refreshes
        /// its Source otherwise. Returns null when there is no source or the key is not found.
        /// </summary>
        public AttachmentLink FindItemByKey(string key)
        {
            var lookup = !FileSystemSyncView.IsEnabled ? TargetSource : (EntityLookupBase)SiteSource;

            if (lookup == null) return null;

            var entity = lookup.FindByKey(key);
            if (entity != null)
            {
                AttachmentLink item;
                if (itemIndex.TryGetValue(entity.__146044633.ToString(), out item))
                    item.Source = entity;
                else
                {
                    item = new AttachmentLink(entity);
                    itemIndex.Add(entity.__146044633.ToString(), item);
                }

                item.Lookup = lookup;

                return item;
            }
            else return null;
        }

        /// <summary>
        /// Static, so all SitePager instances share it; the keys are the entity's __146044633 value
        /// as a string. ResetPages keeps its entries, and only SetAutoSave clears it.
        /// </summary>
        private static Dictionary<string, AttachmentLink> itemIndex = new Dictionary<string, AttachmentLink>();

        /// <summary>
        /// Swaps a fresh SitePager into the sync view. Without keepData, the data context's
        /// RemoteSites is set to null. With keepData, this instance walks all its items through
        /// ItemSequence, which loads every page, commits each link and clears its Filters, and then
        /// turns off AutoSave. In both cases the shared index is cleared last.
        /// </summary>
        public void SetAutoSave(bool keepData)
        {
            FileSystemSyncView.RemoteSitePager = new SitePager();

            if (!keepData)
                global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.Current.RemoteSites = null;
            else
            {
                foreach (var p in ItemSequence)
                {
                    p.Commit();
                    p.Filters = null;
                }

                global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.Current.AutoSave = false;
            }

            itemIndex.Clear();
        }

        /// <summary>
        /// Data context events are shared by several tables, so each handler ignores names other
        /// than its own. It then re-invokes itself on the dispatcher with the same arguments before
        /// touching views.
        /// The rows of the accounts' table (_1840858387) that this pager names FileNode are access account rows
        /// (FileEntity2, as OnFolderNodesChanged's FolderNode); 006's FileNode is a file record (our choice).
        /// </summary>
        private void OnFileNodesLoaded(RecordBase sender, List<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntity2> items, string tableName)
        {
            if (tableName != "_1840858387") return;

            if (!this.Dispatcher.CheckAccess())
                this.Dispatcher.Invoke(new ListLoadedHandler<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntity2>(OnFileNodesLoaded), sender, items, tableName);
            else
            {
                var changed = new List<ListItem>();

                foreach (var node in items)
                {
                    var item = new ListItem(node);
                    item.IsChanged = true;
                    ListItem.IsInitialized = true;

                    changed.Add(item);
                }

                if (changed.Count > 0)
                    FileSystemSyncView.FileEntityPager.NotifyItemsChanged(changed.ToArray());
            }
        }

        /// <summary>
        /// Only the table-name test runs; the list passed by reference is left unchanged.
        /// </summary>
        private void OnFileNodesLoading(RecordBase sender, ref List<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntity2> items, string tableName)
        {
            if (tableName != "_1840858387") return;
        }

        /// <summary>
        /// Unpinned rows become new child items handed to FileEntityPager.AddItems, and pinned rows
        /// become changed items passed to its NotifyItemsChanged. changed is cleared between the
        /// two passes, so each call gets only its own kind.
        /// </summary>
        private void OnFolderNodesChanged(RecordBase sender, List<Data.FileSystemVShellDB.FolderNode> items, string tableName)
        {
            if (tableName != "_1840858387") return;

            if (!this.Dispatcher.CheckAccess())
                this.Dispatcher.Invoke(new ListLoadedHandler<Data.FileSystemVShellDB.FolderNode>(OnFolderNodesChanged), sender, items, tableName);
            else
            {
                var changed = new List<ListItem>();

                foreach (var node in items.Where(d => !d.IsPinned))
                {
                    var item = ListItem.CreateChild(true);
                    item.Source = node;

                    changed.Add(item);
                }
                if (changed.Count > 0)
                {
                    FileSystemSyncView.FileEntityPager.AddItems(changed.ToArray());
                    changed.Clear();
                }

                foreach (var node in items.Where(d => d.IsPinned))
                {
                    // Each pinned row is cast to FileEntity2 for the item constructor, so every
                    // pinned row must be one or the cast throws.
                    var item = new ListItem((FileEntity2)node);
                    item.IsChanged = true;
                    ListItem.IsInitialized = true;

                    changed.Add(item);
                }
                if (changed.Count > 0)
                    FileSystemSyncView.FileEntityPager.NotifyItemsChanged(changed.ToArray());
            }
        }

        /// <summary>
        /// Follows the same pattern as OnFileNodesLoaded for its own table name: each cache item
        /// becomes a changed FileSystemViewModel sent to DataSourcePager.NotifyItemsChanged.
        /// </summary>
        private void OnCacheItemsLoaded(RecordBase sender, List<CacheItem> items, string tableName)
        {
            if (tableName != "_1268989865") return;

            if (!this.Dispatcher.CheckAccess())
                this.Dispatcher.Invoke(new ListLoadedHandler<CacheItem>(OnCacheItemsLoaded), sender, items, tableName);
            else
            {
                var changed = new List<FileSystemViewModel>();

                foreach (var cacheItem in items)
                {
                    var item = new FileSystemViewModel(cacheItem);
                    item.IsChanged = true;
                    FileSystemViewModel.IsInitialized = true;

                    changed.Add(item);
                }

                if (changed.Count > 0)
                    FileSystemSyncView.DataSourcePager.NotifyItemsChanged(changed.ToArray());
            }
        }

        /// <summary>
        /// Only the table-name test runs; the list is not changed.
        /// </summary>
        private void OnCacheItemsLoading(RecordBase sender, ref List<CacheItem> items, string tableName)
        {
            if (tableName != "_1268989865") return;
        }

        /// <summary>
        /// Unpinned records become new children for DataSourcePager.AddItems and pinned ones become
        /// changed items for its NotifyItemsChanged, in that order. Pinned records must be castable
        /// to DataSource.
        /// </summary>
        private void OnFileRecords25Changed(RecordBase sender, List<FileRecord25> items, string tableName)
        {
            if (tableName != "_1268989865") return;

            if (!this.Dispatcher.CheckAccess())
                this.Dispatcher.Invoke(new ListLoadedHandler<FileRecord25>(OnFileRecords25Changed), sender, items, tableName);
            else
            {
                var changed = new List<FileSystemViewModel>();

                foreach (var record in items.Where(d => !d.IsPinned))
                {
                    var item = FileSystemViewModel.CreateChild(true);
                    item.Source = record;

                    changed.Add(item);
                }

                if (changed.Count > 0)
                {
                    FileSystemSyncView.DataSourcePager.AddItems(changed.ToArray());
                    changed.Clear();
                }

                foreach (var record in items.Where(d => d.IsPinned))
                {
                    var item = new FileSystemViewModel((DataSource)record);
                    item.IsChanged = true;
                    FileSystemViewModel.IsInitialized = true;

                    changed.Add(item);
                }

                if (changed.Count > 0)
                    FileSystemSyncView.DataSourcePager.NotifyItemsChanged(changed.ToArray());
            }
        }

        /// <summary>
        /// Records of its table become changed FileItem16 items, each built from a VolumeInfo cast,
        /// and go to VolumePager.NotifyItemsChanged.
        /// </summary>
        private void OnFileRecords21Loaded(RecordBase sender, List<FileRecord21> items, string tableName)
        {
            if (tableName != "_1789914260") return;

            if (!this.Dispatcher.CheckAccess())
                this.Dispatcher.Invoke(new ListLoadedHandler<FileRecord21>(OnFileRecords21Loaded), sender, items, tableName);
            else
            {
                var changed = new List<FileItem16>();

                foreach (var record in items)
                {
                    var item = new FileItem16((VolumeInfo)record);
                    item.IsChanged = true;
                    FileItem16.IsInitialized = true;

                    changed.Add(item);
                }

                if (changed.Count > 0)
                    FileSystemSyncView.VolumePager.NotifyItemsChanged(changed.ToArray());
            }
        }

        /// <summary>
        /// Only the table-name test runs.
        /// </summary>
        private void OnFileRecords21Loading(RecordBase sender, ref List<FileRecord21> items, string tableName)
        {
            if (tableName != "_1789914260") return;
        }

        /// <summary>
        /// Applies the same two-pass split for VolumePager: unpinned records are first added as new
        /// children, then pinned records are announced as changed.
        /// </summary>
        private void OnFolderRecords2Changed(RecordBase sender, List<FolderRecord2> items, string tableName)
        {
            if (tableName != "_1789914260") return;

            if (!this.Dispatcher.CheckAccess())
                this.Dispatcher.Invoke(new ListLoadedHandler<FolderRecord2>(OnFolderRecords2Changed), sender, items, tableName);
            else
            {
                var changed = new List<FileItem16>();

                foreach (var record in items.Where(d => !d.IsPinned))
                {
                    var item = FileItem16.CreateChild(true);
                    item.Source = record;

                    changed.Add(item);
                }

                if (changed.Count > 0)
                {
                    FileSystemSyncView.VolumePager.AddItems(changed.ToArray());
                    changed.Clear();
                }

                foreach (var record in items.Where(d => d.IsPinned))
                {
                    var item = new FileItem16((VolumeInfo)record);
                    item.IsChanged = true;
                    FileItem16.IsInitialized = true;

                    changed.Add(item);
                }
                if (changed.Count > 0)
                    FileSystemSyncView.VolumePager.NotifyItemsChanged(changed.ToArray());
            }
        }

        /// <summary>
        /// Base of the column query filters. SetItemEntity and FindItemByKey use it to look rows up
        /// by key string without knowing the record type.
        /// </summary>
        public abstract class EntityLookupBase : IQueryCopy
        {
            public override string TypeKey { get { return "_1563915653"; } }
            public override string EntityKey { get { return "_1563915653"; } }
            public abstract EntityBase FindByKey(string key);
        }

        /// <summary>
        /// This is a filter that contributes nothing. Its string path overload returns an empty
        /// path, and its column overloads delegate to the query of the node the column sorts through
        /// (SortField), adding one level to depth.
        /// </summary>
        public class EmptyFilter : IQueryCopy
        {
            public override string TypeKey { get { return "_1563915653"; } }
            public override string EntityKey { get { return "_1563915653"; } }

            /// <summary>
            /// Yields no filter expression, where QueryFilter's version returns a new
            /// RemoteSiteFilter.
            /// </summary>
            public override FilterExpression CreateFilter()
            {
                return null;
            }

            private FileNode[] selectedNames = null;
            public EmptyFilter(FileNode[] names)
            {
                selectedNames = names;
            }

            /// <summary>
            /// A copy keeps the selected names and the parameter expression, and nothing else.
            /// </summary>
            public override IQueryCopy Copy()
            {
                return new EmptyFilter(selectedNames) { ParameterExpr = ParameterExpr };
            }

            public override string BuildMemberPath(RecordBase item, string Name, ref int depth, ref bool isMember, out bool hasValue, out bool succeeded)
            {
                succeeded = true;
                hasValue = true;
                depth = depth + 1;
                return "";
            }

            public override string BuildMemberPath(RecordBase item, FileNode column, ref int depth, ref bool isMember, out bool hasValue, out bool succeeded)
            {
                depth = depth + 1;
                return column.SortField.Query.BuildMemberPath(item, column.SortField, ref depth, ref isMember, out hasValue, out succeeded);
            }

            public override string BuildMemberPath(RecordBase item, FileNode column, bool Prefix, ref int depth, ref bool isMember, out bool hasValue, out bool succeeded)
            {
                depth = depth + 1;
                return column.SortField.Query.BuildMemberPath(item, column.SortField, Prefix, ref depth, ref isMember, out hasValue, out succeeded);
            }
        }

        /// <summary>
        /// Static fields of a generic class exist once per type argument. RemoteSiteRecord filters
        /// and LegacyRemoteSiteRecord filters therefore each have their own base filter and caches,
        /// shared by every filter instance of that type.
        /// </summary>
        public abstract class QueryFilter<ItemType> : EntityLookupBase where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.EntityBase
        {
            #region Repository
            /// <summary>
            /// Used as the cache key when ApplyFilter gets a null filter, because Dictionary throws
            /// on a null key.
            /// </summary>
            private static FilterExpression emptyFilter = new RemoteSiteFilter();
            /// <summary>
            /// Each filterCache entry holds the filter lambda, its title and the compiled delegate,
            /// in that order. Each keyCache entry holds the key lambda, its compiled delegate and
            /// the ParameterExpression it was built with.
            /// </summary>
            protected static Dictionary<FilterExpression, ArrayList> filterCache = new Dictionary<FilterExpression, ArrayList>();
            protected static Dictionary<string, ArrayList> keyCache = new Dictionary<string, ArrayList>();
            #endregion

            public abstract IEnumerable<ItemType> Query(EntityBase lastItem, out bool succeeded);
            /// <summary>
            /// Reassigned by SiteSource or TargetSource on every read of those properties.
            /// </summary>
            public IEnumerable<ItemType> Source = null;

            /// <summary>
            /// The AND of every filter passed to SetBaseFilter since the last null. ApplyFilter
            /// folds it into every filter it compiles.
            /// </summary>
            protected static Expression<Func<ItemType, bool>> baseFilter = null;
            protected ParameterExpression parameter = null;
            protected FilterExpression currentFilter = null;
            protected FilterExpression lastFilter = null;
            protected Expression<Func<ItemType, bool>> filterExpression = null;
            protected Func<ItemType, bool> filterFunc = null;
            protected static Func<ItemType, bool> baseFilterFunc = null;
            /// <summary>
            /// Filled by ApplyFilter from the filter's text, or from the cache. The pager's Title
            /// property reads and writes this field.
            /// </summary>
            public string Title = "";

            public QueryFilter()
            {
            }
            /// <summary>
            /// A source counts as editable when it is a query or a List. InsertOnSubmit and
            /// DeleteOnSubmit then act only on a Table or a List.
            /// </summary>
            public bool IsEditable
            {
                get
                {
                    return (Source is IQueryable<ItemType> || Source is List<ItemType>) ? true : false;
                }
            }

            /// <summary>
            /// Gives BuildKeyFilter a fresh RemoteSiteFilter to parse each key expression into.
            /// </summary>
            public override FilterExpression CreateFilter()
            {
                return new RemoteSiteFilter();
            }
            /// <summary>
            /// Builds the predicate that narrows a page query from the previous page's last entity.
            /// With no last item both outputs stay null, so the first page is not narrowed. The key
            /// text from BuildKeyExpression is parsed into a fresh filter and compiled with
            /// lastItem embedded as a constant. Results are cached by the entity's __146044633
            /// value plus that text. Example: value 7 and text T give the cache key "7_(T)".
            /// </summary>
            protected virtual void BuildKeyFilter(EntityBase lastItem, string[] Keys, ParameterExpression d, out Expression<Func<ItemType, bool>> keyFilter, out Func<ItemType, bool> keyFunc, out bool succeeded)
            {
                succeeded = true;

                keyFilter = null;
                keyFunc = null;
                if (lastItem != null)
                {
                    string e = BuildKeyExpression(lastItem, Keys, out succeeded);
                    if (!succeeded) return;

                    string f = lastItem.__146044633 + "_(" + e + ")";
                    ArrayList o = null;

                    // A cached entry is reused only if it was built for this same
                    // ParameterExpression. Its body must share the parameter with
                    // filterExpression's body when the two are ANDed into one lambda, so an entry
                    // with another parameter is rebuilt and overwritten.
                    if (!keyCache.TryGetValue(f, out o) || (o[2] as ParameterExpression) != d)
                    {
                        var t = CreateFilter();
                        var s = Parse(t, e);
                        // When parsing does not return the root filter itself, nothing is built or
                        // cached and succeeded stays true, so the query runs without a key
                        // predicate.
                        if (s != null && t == s)
                        {
                            var q = Expression.Constant(lastItem);

                            string r;
                            var p = s.ToExpression(d, q, false, out r);
                            keyFilter = Expression.Lambda<Func<ItemType, bool>>(p, d);
                            keyFunc = keyFilter.Compile();

                            if (o == null)
                            {
                                o = new ArrayList();
                                o.Add(keyFilter);
                                o.Add(keyFunc);
                                o.Add(d);
                                keyCache.Add(f, o);
                            }
                            else
                            {
                                o[0] = keyFilter;
                                o[1] = keyFunc;
                                o[2] = d;
                            }
                        }
                    }
                    else
                    {
                        keyFilter = o[0] as Expression<Func<ItemType, bool>>;
                        keyFunc = o[1] as Func<ItemType, bool>;
                    }
                }
            }

            /// <summary>
            /// Maps a column name to a member path: a fixed first segment, then Path, then that
            /// column's member. Example: with an empty Path, "SiteName" gives
            /// "_2049591891._1892205282". PortNumber yields the literal "null" with hasValue false
            /// when the resolved row's _527734837 has no value. An unknown name gives "" and
            /// succeeded false.
            /// </summary>
            public override string BuildMemberPath(RecordBase item, string Name, ref int depth, ref bool isMember, out bool hasValue, out bool succeeded)
            {
                hasValue = true;
                succeeded = true;

                var d = ResolveItem(item, false);

                string e;
                switch (Name)
                {
                    case "SiteID":
                        isMember = true;
                        hasValue = true;

                        e = "_2049591891." + Path + "__146044633";
                        break;
                    case "DomainNameOrIP":
                        isMember = true;
                        hasValue = true;

                        e = "_2049591891." + Path + "_738640145";
                        break;
                    case "ProtocolType":
                        isMember = true;
                        hasValue = true;

                        e = "_2049591891." + Path + "__732929687";
                        break;
                    case "SiteName":
                        isMember = true;
                        hasValue = true;

                        e = "_2049591891." + Path + "_1892205282";
                        break;
                    case "PortNumber":
                        isMember = true;

                        var a = d._527734837;
                        if (!a.HasValue)
                        {
                            hasValue = false;
                            e = "null";
                        }
                        else
                        {
                            hasValue = true;
                            e = "_2049591891." + Path + "_527734837";
                        }
                        break;
                    default:
                        succeeded = false;
                        e = "";
                        break;
                }

                return e;
            }
            public override string BuildMemberPath(RecordBase item, FileNode column, ref int depth, ref bool isMember, out bool hasValue, out bool succeeded)
            {
                return BuildMemberPath(item, column, true, ref depth, ref isMember, out hasValue, out succeeded);
            }
            /// <summary>
            /// Applies the same mapping as the name overload, keyed by column.Name. Prefix false
            /// drops the fixed first segment, and a column whose owner is nested resolves the row
            /// through the last Path segment only.
            /// </summary>
            public override string BuildMemberPath(RecordBase item, FileNode column, bool Prefix, ref int depth, ref bool isMember, out bool hasValue, out bool succeeded)
            {
                hasValue = true;
                succeeded = true;

                var d = ResolveItem(item, column.Owner == null ? false : column.Owner.IsNested);

                string e;
                switch (column.Name)
                {
                    case "SiteID":
                        isMember = true;
                        hasValue = true;

                        if (Prefix)
                            e = "_2049591891." + Path + "__146044633";
                        else
                            e = Path + "__146044633";
                        break;
                    case "DomainNameOrIP":
                        isMember = true;
                        hasValue = true;

                        if (Prefix)
                            e = "_2049591891." + Path + "_738640145";
                        else
                            e = Path + "_738640145";
                        break;
                    case "ProtocolType":
                        isMember = true;
                        hasValue = true;

                        if (Prefix)
                            e = "_2049591891." + Path + "__732929687";
                        else
                            e = Path + "__732929687";
                        break;
                    case "SiteName":
                        isMember = true;
                        hasValue = true;

                        if (Prefix)
                            e = "_2049591891." + Path + "_1892205282";
                        else
                            e = Path + "_1892205282";
                        break;
                    case "PortNumber":
                        isMember = true;

                        var a = d._527734837;
                        if (!a.HasValue)
                        {
                            hasValue = false;
                            e = "null";
                        }
                        else
                        {
                            hasValue = true;
                            if (Prefix)
                                e = "_2049591891." + Path + "_527734837";
                            else
                                e = Path + "_527734837";
                        }
                        break;
                    default:
                        succeeded = false;
                        e = "";
                        break;
                }

                return e;
            }

            /// <summary>
            /// Walks Path by reflection, starting from item. Example: Path "A.B." splits into A and
            /// B; with last false it reads item.A.B, and with last true only item.B. An empty Path
            /// returns item itself. A property name that does not exist leads to a
            /// NullReferenceException, and a result of another type becomes null.
            /// </summary>
            protected ItemType ResolveItem(RecordBase item, bool last)
            {
                if (Path.Trim() == "") return item as ItemType;

                string[] d = Path.TrimEnd(new char[] { '.' }).Split(new char[] { '.' });

                object e = item;

                if (last)
                {
                    var f = e.GetType().GetProperty(d[d.Length - 1]);
                    e = f.GetValue(e, null);
                }
                else
                    for (int o = 0; o < d.Length; o++)
                    {
                        var f = e.GetType().GetProperty(d[o]);
                        e = f.GetValue(e, null);
                    }
                return e as ItemType;
            }

            /// <summary>
            /// A null filter is cached under emptyFilter, so repeated unfiltered calls reuse one
            /// compiled entry.
            /// </summary>
            public void ApplyFilter(FilterExpression filter)
            {
                ApplyFilter(filter, false);
            }

            /// <summary>
            /// Compiles the filter into filterExpression, Title and filterFunc and caches all three
            /// under the filter. With a base filter the result is (IsHidden false, or base) and
            /// filter, so a row with IsHidden false always passes the base part and a hidden row
            /// passes only if the base accepts it. Example: a hidden row that fails the base is
            /// excluded even when it matches the filter. rebuild forces a recompile and replaces
            /// the cache entry.
            /// </summary>
            public void ApplyFilter(FilterExpression filter, bool rebuild)
            {
                currentFilter = filter;

                ArrayList d;
                var e = filter != null ? filter : emptyFilter;
                if (rebuild || !filterCache.TryGetValue(e, out d))
                {
                    d = new ArrayList();

                    Expression<Func<ItemType, bool>> f;
                    if (filter != null)
                    {
                        // The filter is built on the base filter's parameter when there is one, so
                        // both bodies refer to the same ParameterExpression and can be combined
                        // into one lambda.
                        var param = baseFilter == null ? Expression.Parameter(typeof(ItemType), "d") : baseFilter.Parameters[0];
                        f = Expression.Lambda<Func<ItemType, bool>>(filter.ToExpression(param, out Title), param);
                    }
                    else f = null;

                    if (baseFilter == null)
                    {
                        filterExpression = f;
                        filterFunc = filterExpression == null ? null : filterExpression.Compile();
                    }
                    else if (f != null)
                    {
                        var o = baseFilter.Parameters[0];
                        var visible = Expression.OrElse(Expression.Not(Expression.PropertyOrField(o, "IsHidden")), baseFilter.Body);
                        filterExpression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(visible, f.Body), o);
                        filterFunc = filterExpression.Compile();
                    }
                    else
                    {
                        var o = baseFilter.Parameters[0];
                        var visible = Expression.OrElse(Expression.Not(Expression.PropertyOrField(o, "IsHidden")), baseFilter.Body);
                        filterExpression = Expression.Lambda<Func<ItemType, bool>>(visible, o);
                        filterFunc = filterExpression.Compile();
                    }

                    d.Add(filterExpression);
                    d.Add(Title);
                    d.Add(filterFunc);
                    if (!rebuild || !filterCache.ContainsKey(e))
                        filterCache.Add(e, d);
                    else
                        filterCache[e] = d;
                }
                else
                {
                    filterExpression = d[0] as Expression<Func<ItemType, bool>>;
                    Title = d[1] as string;
                    filterFunc = d[2] as Func<ItemType, bool>;
                }

                lastFilter = filter;
            }
            /// <summary>
            /// Null clears the base filter and the cache and returns an empty string. Otherwise the
            /// filter is ANDed onto the existing base, using its parameter, or becomes the base.
            /// The cache is cleared because every cached lambda embeds the old base. Returns the
            /// filter's text. Example: A and then B give the base A AND B.
            /// </summary>
            public static string SetBaseFilter(FilterExpression filter)
            {
                if (filter == null)
                {
                    if (filterCache != null) filterCache.Clear();
                    baseFilter = null;
                    baseFilterFunc = null;

                    return "";
                }

                if (filterCache != null) filterCache.Clear();

                string d;

                if (baseFilter == null)
                {
                    var o = Expression.Parameter(typeof(ItemType), "d");
                    var e = filter.ToExpression(o, true, out d);
                    baseFilter = Expression.Lambda<Func<ItemType, bool>>(e, o);
                    baseFilterFunc = baseFilter.Compile();
                }
                else
                {
                    var o = baseFilter.Parameters[0];
                    var f = filter.ToExpression(o, true, out d);
                    var r = Expression.AndAlso(baseFilter.Body, f);
                    baseFilter = Expression.Lambda<Func<ItemType, bool>>(r, o);
                    baseFilterFunc = baseFilter.Compile();
                }

                return d;
            }

            /// <summary>
            /// Drops a cached filter, so the next ApplyFilter with it recompiles.
            /// </summary>
            public void RemoveCached(FilterExpression key)
            {
                filterCache.Remove(key);
            }

            /// <summary>
            /// Counts with the expression on query sources, so the provider evaluates the filter,
            /// and with the compiled delegate on in-memory sources. With no filter it counts every
            /// row. An exception is shown in a message box and counted as 0, which ReloadWith
            /// treats as an empty source.
            /// </summary>
            public int Count()
            {
                try
                {
                    if (filterExpression == null)
                    {
                        if (Source is IQueryable<ItemType>)
                        {
                            var o = Source.AsQueryable<ItemType>().Count();
                            return o;
                        }
                        else
                            return Source.Count();
                    }
                    else
                    {
                        if (Source is IQueryable<ItemType>)
                        {
                            var o = Source.AsQueryable<ItemType>().Count(filterExpression);
                            return o;
                        }
                        else
                            return Source.Count(filterFunc);
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message);
                    return 0;
                }
            }

            /// <summary>
            /// A LINQ to SQL Table only queues the row until the data context submits its changes,
            /// whereas a List gets the row at once.
            /// </summary>
            public void InsertOnSubmit(ItemType item)
            {
                if (IsEditable)
                {
                    if (Source is Table<ItemType>)
                        (Source as Table<ItemType>).InsertOnSubmit(item);
                    else if (Source is List<ItemType>) (Source as List<ItemType>).Add(item);
                }
            }
            /// <summary>
            /// Dispatches like InsertOnSubmit: a Table queues the delete, and a List removes the
            /// row at once.
            /// </summary>
            public void DeleteOnSubmit(ItemType item)
            {
                if (IsEditable)
                {
                    if (Source is Table<ItemType>)
                        (Source as Table<ItemType>).DeleteOnSubmit(item);
                    else if (Source is List<ItemType>) (Source as List<ItemType>).Remove(item);
                }
            }
            /// <summary>
            /// Only an EntitySet with loaded or assigned values gets the row; an unloaded set is
            /// left as it is.
            /// </summary>
            public void AddToSet(ItemType item)
            {
                if (Source is EntitySet<ItemType>)
                {
                    var h = Source as EntitySet<ItemType>;
                    if (h.HasLoadedOrAssignedValues) h.Add(item);
                }
            }
            public void RemoveFromSet(ItemType item)
            {
                if (Source is EntitySet<ItemType>)
                {
                    var h = Source as EntitySet<ItemType>;
                    if (h.HasLoadedOrAssignedValues) h.Remove(item);
                }
            }

            /// <summary>
            /// Finds a row by its __146044633 value, ignoring modified rows. With no base filter,
            /// sync mode uses the data context's SiteIndex and legacy mode scans Source. With a
            /// base filter, a query source is filtered by key and base together, sync mode checks
            /// SiteIndex and then runs baseFilterFunc on the hit, and other sources are scanned by
            /// key. SingleOrDefault throws when two rows share the key; no match gives null.
            /// </summary>
            public override EntityBase FindByKey(string key)
            {
                ItemType d = default(ItemType);
                RemoteSiteRecord e;
                if (baseFilter == null)
                {
                    if (FileSystemSyncView.IsEnabled)
                    {
                        if (FileSystemVShellDataContext.Current.SiteIndex.TryGetValue(key, out e) && !e.IsModified) return e;
                    }
                    else
                        d = Source.Where(x => x.__146044633 == key && !x.IsModified).SingleOrDefault();
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                        d = Source.AsQueryable<ItemType>().Where(x => x.__146044633 == key && !x.IsModified).Where(baseFilter).SingleOrDefault<ItemType>();
                    else if (FileSystemSyncView.IsEnabled)
                    {
                        if (FileSystemVShellDataContext.Current.SiteIndex.TryGetValue(key, out e) && !((RecordBase)e).IsModified && baseFilterFunc.Invoke(e as ItemType)) return e;
                    }
                    else
                        d = Source.Where(x => x.__146044633 == key && !x.IsModified).SingleOrDefault();
                }

                return d;
            }
        }

        /// <summary>
        /// Query filter whose pages are ordered by __146044633. InitializeColumns builds it with an
        /// empty name list, so no secondary orderings are appended; only QueryContext's sort column
        /// and the key and current filters shape its query.
        /// </summary>
        public class SiteIdSortFilter<ItemType> : QueryFilter<ItemType> where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.EntityBase
        {
            protected string[] selectedNames = null;
            public SiteIdSortFilter(string[] names)
            {
                selectedNames = names;
            }

            public override IQueryCopy Copy()
            {
                return new SiteIdSortFilter<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
            }

            public override IEnumerable<ItemType> Query(EntityBase lastItem, out bool succeeded)
            {
                IEnumerable<ItemType> d;
                succeeded = true;
                // Query sources are sorted through Queryable, so the expression stays translatable
                // by the provider; other sources are sorted in memory. QueryContext.Ascending
                // chooses the direction.
                if (QueryContext.Ascending)
                    if (Source is IQueryable<ItemType>)
                        d = Source.AsQueryable<ItemType>().OrderBy(e => e.__146044633);
                    else
                        d = Source.OrderBy(e => e.__146044633);
                else
                    if (Source is IQueryable<ItemType>)
                        d = Source.AsQueryable<ItemType>().OrderByDescending(e => e.__146044633);
                    else
                        d = Source.OrderByDescending(e => e.__146044633);

                // A sort column set on QueryContext adds its ordering after this one through its
                // appender. A failure ends with null and succeeded false, which the loaders pass
                // on.
                if (QueryContext.SortColumn != null)
                {
                    QueryContext.SortColumn.Appender.ApplySort<ItemType>(ref d, out succeeded);
                    if (!succeeded) return null;
                }
                // Each named column that is not nested, not owned by a nested column and not
                // already a sort column adds its own ordering, as a ThenBy when the sequence is
                // already ordered.
                if (selectedNames != null && selectedNames.Length > 0)
                {
                    var g = QueryContext.Columns.Where(f => selectedNames.Contains(f.Name));
                    var h = QueryContext.SortColumns;
                    foreach (var w in g)
                    {
                        if (w.IsNested || (w.Owner != null && w.Owner.IsNested)) continue;

                        bool v = false;

                        foreach (var f in h)
                            if (f.Name == w.Name)
                            {
                                v = true;
                                break;
                            }

                        if (!v)
                        {
                            AppendResult x;
                            w.Appender.Append<ItemType>(ref d, QueryContext.Ascending, out x, out succeeded);
                            if (!succeeded) return null;
                        }
                    }
                }

                Expression<Func<ItemType, bool>> keyFilter;
                Func<ItemType, bool> keyFunc;
                Func<ItemType, bool> combined = null;
                ParameterExpression param;
                // The key filter is built on the same parameter as filterExpression, so their
                // bodies can be ANDed. Without a filter, a parameter kept on this instance is
                // reused, which lets keyCache entries match on parameter identity across calls.
                if (filterExpression != null) param = filterExpression.Parameters[0]; else { if (parameter == null) parameter = Expression.Parameter(typeof(ItemType), "d"); param = parameter; }

                BuildKeyFilter(lastItem, selectedNames, param, out keyFilter, out keyFunc, out succeeded);

                if (!succeeded) return null;

                // With both predicates, a query gets one lambda ANDing both bodies, and an
                // in-memory sequence gets a delegate calling both compiled functions. With only
                // the current filter, that filter is used alone.
                if (filterExpression != null)
                {
                    if (keyFilter != null)
                    {
                        keyFilter = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(keyFilter.Body, filterExpression.Body), param);
                        combined = (item => keyFunc.Invoke(item) && filterFunc.Invoke(item));
                    }
                    else
                    {
                        keyFilter = filterExpression;
                        keyFunc = filterFunc;
                    }
                }

                if (keyFilter != null)
                {
                    // The predicate is applied after all orderings: as an expression when the
                    // sorted sequence is a query, and as a delegate otherwise.
                    if (d as IQueryable<ItemType> != null)
                        d = d.AsQueryable<ItemType>().Where(keyFilter);
                    else
                        d = d.Where(combined != null ? combined : keyFunc);
                }

                return d;
            }
        }

        /// <summary>
        /// Builds its query through the same pipeline as SiteIdSortFilter, with _738640145 as the
        /// primary ordering. InitializeColumns passes "SiteID", so a column with that name in
        /// QueryContext.Columns is appended as a secondary ordering unless it is already a sort
        /// column.
        /// </summary>
        public class DomainNameSortFilter<ItemType> : QueryFilter<ItemType> where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.EntityBase
        {
            protected string[] selectedNames = null;
            public DomainNameSortFilter(string[] names)
            {
                selectedNames = names;
            }

            public override IQueryCopy Copy()
            {
                return new DomainNameSortFilter<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
            }

            public override IEnumerable<ItemType> Query(EntityBase lastItem, out bool succeeded)
            {
                IEnumerable<ItemType> d;
                succeeded = true;
                if (QueryContext.Ascending)
                    if (Source is IQueryable<ItemType>)
                        d = Source.AsQueryable<ItemType>().OrderBy(e => e._738640145);
                    else
                        d = Source.OrderBy(e => e._738640145);
                else
                    if (Source is IQueryable<ItemType>)
                        d = Source.AsQueryable<ItemType>().OrderByDescending(e => e._738640145);
                    else
                        d = Source.OrderByDescending(e => e._738640145);

                if (QueryContext.SortColumn != null)
                {
                    QueryContext.SortColumn.Appender.ApplySort<ItemType>(ref d, out succeeded);
                    if (!succeeded) return null;
                }
                if (selectedNames != null && selectedNames.Length > 0)
                {
                    // Example: with names {"SiteID"} and SortColumns holding only DomainNameOrIP,
                    // the SiteID ordering is appended after the domain ordering; if SiteID were
                    // already a sort column, it would be skipped.
                    var g = QueryContext.Columns.Where(f => selectedNames.Contains(f.Name));
                    var h = QueryContext.SortColumns;
                    foreach (var w in g)
                    {
                        if (w.IsNested || (w.Owner != null && w.Owner.IsNested)) continue;

                        bool v = false;

                        foreach (var f in h)
                            if (f.Name == w.Name)
                            {
                                v = true;
                                break;
                            }

                        if (!v)
                        {
                            AppendResult x;
                            w.Appender.Append<ItemType>(ref d, QueryContext.Ascending, out x, out succeeded);
                            if (!succeeded) return null;
                        }
                    }
                }

                Expression<Func<ItemType, bool>> keyFilter;
                Func<ItemType, bool> keyFunc;
                Func<ItemType, bool> combined = null;
                ParameterExpression param;
                if (filterExpression != null) param = filterExpression.Parameters[0]; else { if (parameter == null) parameter = Expression.Parameter(typeof(ItemType), "d"); param = parameter; }

                // BuildKeyFilter receives the same names, so the key text is built from them and
                // from the last entity.
                BuildKeyFilter(lastItem, selectedNames, param, out keyFilter, out keyFunc, out succeeded);

                if (!succeeded) return null;

                if (filterExpression != null)
                {
                    if (keyFilter != null)
                    {
                        keyFilter = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(keyFilter.Body, filterExpression.Body), param);
                        combined = (item => keyFunc.Invoke(item) && filterFunc.Invoke(item));
                    }
                    else
                    {
                        keyFilter = filterExpression;
                        keyFunc = filterFunc;
                    }
                }

                if (keyFilter != null)
                {
                    if (d as IQueryable<ItemType> != null)
                        d = d.AsQueryable<ItemType>().Where(keyFilter);
                    else
                        d = d.Where(combined != null ? combined : keyFunc);
                }

                return d;
            }
        }
        /// <summary>
        /// Uses the pipeline shared by the other sort filters, with __732929687 as the primary
        /// ordering. A failing appender or key build returns null with succeeded false, so
        /// LoadNextPages stops while still reporting that more pages may follow.
        /// </summary>
        public class ProtocolSortFilter<ItemType> : QueryFilter<ItemType> where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.EntityBase
        {
            protected string[] selectedNames = null;
            public ProtocolSortFilter(string[] names)
            {
                selectedNames = names;
            }

            public override IQueryCopy Copy()
            {
                return new ProtocolSortFilter<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
            }

            public override IEnumerable<ItemType> Query(EntityBase lastItem, out bool succeeded)
            {
                IEnumerable<ItemType> d;
                succeeded = true;
                if (QueryContext.Ascending)
                    if (Source is IQueryable<ItemType>)
                        d = Source.AsQueryable<ItemType>().OrderBy(e => e.__732929687);
                    else
                        d = Source.OrderBy(e => e.__732929687);
                else
                    if (Source is IQueryable<ItemType>)
                        d = Source.AsQueryable<ItemType>().OrderByDescending(e => e.__732929687);
                    else
                        d = Source.OrderByDescending(e => e.__732929687);

                if (QueryContext.SortColumn != null)
                {
                    QueryContext.SortColumn.Appender.ApplySort<ItemType>(ref d, out succeeded);
                    if (!succeeded) return null;
                }
                if (selectedNames != null && selectedNames.Length > 0)
                {
                    var g = QueryContext.Columns.Where(f => selectedNames.Contains(f.Name));
                    var h = QueryContext.SortColumns;
                    foreach (var w in g)
                    {
                        if (w.IsNested || (w.Owner != null && w.Owner.IsNested)) continue;

                        bool v = false;

                        foreach (var f in h)
                            if (f.Name == w.Name)
                            {
                                v = true;
                                break;
                            }

                        if (!v)
                        {
                            AppendResult x;
                            w.Appender.Append<ItemType>(ref d, QueryContext.Ascending, out x, out succeeded);
                            if (!succeeded) return null;
                        }
                    }
                }

                Expression<Func<ItemType, bool>> keyFilter;
                Func<ItemType, bool> keyFunc;
                Func<ItemType, bool> combined = null;
                ParameterExpression param;
                if (filterExpression != null) param = filterExpression.Parameters[0]; else { if (parameter == null) parameter = Expression.Parameter(typeof(ItemType), "d"); param = parameter; }

                // When lastItem is null, as for the first page, keyFilter comes back null and only
                // the current filter, if there is one, narrows the rows.
                BuildKeyFilter(lastItem, selectedNames, param, out keyFilter, out keyFunc, out succeeded);

                if (!succeeded) return null;

                if (filterExpression != null)
                {
                    if (keyFilter != null)
                    {
                        keyFilter = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(keyFilter.Body, filterExpression.Body), param);
                        combined = (item => keyFunc.Invoke(item) && filterFunc.Invoke(item));
                    }
                    else
                    {
                        keyFilter = filterExpression;
                        keyFunc = filterFunc;
                    }
                }

                if (keyFilter != null)
                {
                    if (d as IQueryable<ItemType> != null)
                        d = d.AsQueryable<ItemType>().Where(keyFilter);
                    else
                        d = d.Where(combined != null ? combined : keyFunc);
                }

                return d;
            }
        }
        /// <summary>
        /// Orders by _1892205282 and otherwise builds its query exactly as the other sort filters
        /// do.
        /// </summary>
        public class SiteNameSortFilter<ItemType> : QueryFilter<ItemType> where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.EntityBase
        {
            protected string[] selectedNames = null;
            public SiteNameSortFilter(string[] names)
            {
                selectedNames = names;
            }

            public override IQueryCopy Copy()
            {
                return new SiteNameSortFilter<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
            }

            public override IEnumerable<ItemType> Query(EntityBase lastItem, out bool succeeded)
            {
                IEnumerable<ItemType> d;
                succeeded = true;
                if (QueryContext.Ascending)
                    if (Source is IQueryable<ItemType>)
                        d = Source.AsQueryable<ItemType>().OrderBy(e => e._1892205282);
                    else
                        d = Source.OrderBy(e => e._1892205282);
                else
                    if (Source is IQueryable<ItemType>)
                        d = Source.AsQueryable<ItemType>().OrderByDescending(e => e._1892205282);
                    else
                        d = Source.OrderByDescending(e => e._1892205282);

                // Example: ascending, with no SortColumn and names {"SiteID"}, rows are ordered by
                // _1892205282, then by the SiteID column's member, and then narrowed by the key
                // and filter predicates.
                if (QueryContext.SortColumn != null)
                {
                    QueryContext.SortColumn.Appender.ApplySort<ItemType>(ref d, out succeeded);
                    if (!succeeded) return null;
                }
                if (selectedNames != null && selectedNames.Length > 0)
                {
                    var g = QueryContext.Columns.Where(f => selectedNames.Contains(f.Name));
                    var h = QueryContext.SortColumns;
                    foreach (var w in g)
                    {
                        if (w.IsNested || (w.Owner != null && w.Owner.IsNested)) continue;

                        bool v = false;

                        foreach (var f in h)
                            if (f.Name == w.Name)
                            {
                                v = true;
                                break;
                            }

                        if (!v)
                        {
                            AppendResult x;
                            w.Appender.Append<ItemType>(ref d, QueryContext.Ascending, out x, out succeeded);
                            if (!succeeded) return null;
                        }
                    }
                }

                Expression<Func<ItemType, bool>> keyFilter;
                Func<ItemType, bool> keyFunc;
                Func<ItemType, bool> combined = null;
                ParameterExpression param;
                if (filterExpression != null) param = filterExpression.Parameters[0]; else { if (parameter == null) parameter = Expression.Parameter(typeof(ItemType), "d"); param = parameter; }

                BuildKeyFilter(lastItem, selectedNames, param, out keyFilter, out keyFunc, out succeeded);

                if (!succeeded) return null;

                if (filterExpression != null)
                {
                    if (keyFilter != null)
                    {
                        keyFilter = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(keyFilter.Body, filterExpression.Body), param);
                        combined = (item => keyFunc.Invoke(item) && filterFunc.Invoke(item));
                    }
                    else
                    {
                        keyFilter = filterExpression;
                        keyFunc = filterFunc;
                    }
                }

                if (keyFilter != null)
                {
                    if (d as IQueryable<ItemType> != null)
                        d = d.AsQueryable<ItemType>().Where(keyFilter);
                    else
                        d = d.Where(combined != null ? combined : keyFunc);
                }

                return d;
            }
        }
        /// <summary>
        /// Orders by _527734837, a nullable member that PortNumberOrder sorts as int?. The rest of
        /// the pipeline matches the other sort filters.
        /// </summary>
        public class PortSortFilter<ItemType> : QueryFilter<ItemType> where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.EntityBase
        {
            protected string[] selectedNames = null;
            public PortSortFilter(string[] names)
            {
                selectedNames = names;
            }

            public override IQueryCopy Copy()
            {
                return new PortSortFilter<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
            }

            public override IEnumerable<ItemType> Query(EntityBase lastItem, out bool succeeded)
            {
                IEnumerable<ItemType> d;
                succeeded = true;
                // In memory, rows without a value sort first in ascending order, since the default
                // comparer ranks null below any number.
                if (QueryContext.Ascending)
                    if (Source is IQueryable<ItemType>)
                        d = Source.AsQueryable<ItemType>().OrderBy(e => e._527734837);
                    else
                        d = Source.OrderBy(e => e._527734837);
                else
                    if (Source is IQueryable<ItemType>)
                        d = Source.AsQueryable<ItemType>().OrderByDescending(e => e._527734837);
                    else
                        d = Source.OrderByDescending(e => e._527734837);

                if (QueryContext.SortColumn != null)
                {
                    QueryContext.SortColumn.Appender.ApplySort<ItemType>(ref d, out succeeded);
                    if (!succeeded) return null;
                }
                if (selectedNames != null && selectedNames.Length > 0)
                {
                    var g = QueryContext.Columns.Where(f => selectedNames.Contains(f.Name));
                    var h = QueryContext.SortColumns;
                    foreach (var w in g)
                    {
                        if (w.IsNested || (w.Owner != null && w.Owner.IsNested)) continue;

                        bool v = false;

                        foreach (var f in h)
                            if (f.Name == w.Name)
                            {
                                v = true;
                                break;
                            }

                        if (!v)
                        {
                            AppendResult x;
                            w.Appender.Append<ItemType>(ref d, QueryContext.Ascending, out x, out succeeded);
                            if (!succeeded) return null;
                        }
                    }
                }

                Expression<Func<ItemType, bool>> keyFilter;
                Func<ItemType, bool> keyFunc;
                Func<ItemType, bool> combined = null;
                ParameterExpression param;
                if (filterExpression != null) param = filterExpression.Parameters[0]; else { if (parameter == null) parameter = Expression.Parameter(typeof(ItemType), "d"); param = parameter; }

                BuildKeyFilter(lastItem, selectedNames, param, out keyFilter, out keyFunc, out succeeded);

                if (!succeeded) return null;

                if (filterExpression != null)
                {
                    if (keyFilter != null)
                    {
                        keyFilter = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(keyFilter.Body, filterExpression.Body), param);
                        combined = (item => keyFunc.Invoke(item) && filterFunc.Invoke(item));
                    }
                    else
                    {
                        keyFilter = filterExpression;
                        keyFunc = filterFunc;
                    }
                }

                if (keyFilter != null)
                {
                    if (d as IQueryable<ItemType> != null)
                        d = d.AsQueryable<ItemType>().Where(keyFilter);
                    else
                        d = d.Where(combined != null ? combined : keyFunc);
                }

                return d;
            }
        }

        /// <summary>
        /// Appends an ordering on __146044633 to a sequence, as OrderBy or ThenBy depending on
        /// whether the sequence is already ordered. Its alternatives are the other four column
        /// orders. Next always reads null, so it never chains to another order by itself.
        /// </summary>
        public class SiteIdOrder<ItemType> : AppendResult
        {
            public SiteIdOrder()
            {
            }
            /// <summary>
            /// The three-flag constructor leaves IsRequired at its default; the four-flag form
            /// below sets it too.
            /// </summary>
            public SiteIdOrder(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }
            public SiteIdOrder(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }
            public override AppendResult CreateNew()
            {
                return new SiteIdOrder<ItemType>();
            }
            public override string Name
            {
                get { return "SiteID"; }
            }
            public override string Property
            {
                get { return "__146044633"; }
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
            /// Appends this ordering, then lets the appended result's SortColumn add its own, so
            /// orderings chain until a result has no SortColumn.
            /// </summary>
            public override void ApplySort<TElement>(ref IEnumerable<TElement> Enum, out bool succeeded)
            {
                AppendResult result;
                Append<TElement>(ref Enum, out result, out succeeded);

                if (result.SortColumn != null && succeeded)
                    result.SortColumn.ApplySort<TElement>(ref Enum, out succeeded);
            }
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool succeeded)
            {
                Append<TElement>(ref Enum, null, out result, out succeeded);
            }
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                succeeded = true;
                result = this;
                // A null direction falls back to DefaultAscending.
                var asc = ascending.HasValue ? ascending.Value : DefaultAscending;
                // Reuses the parameter cached by the explicit-parameter overload when there is
                // one, and reads the member from CachedMemberSource when that is set. The lambda's
                // parameter type is ItemType, so TElement must be ItemType or the cast throws
                // InvalidCastException.
                var f = !(SortContext.CachedParameter != null) ? Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;

                var e = SortContext.CachedMemberSource == null ? (Expression<Func<TElement, string>>)System.Linq.Expressions.Expression.Lambda(Expression.PropertyOrField(f, "__146044633"), f) : (Expression<Func<TElement, string>>)System.Linq.Expressions.Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "__146044633"), f);
                Func<TElement, string> o = e.Compile();

                // An IQueryable may implement IOrderedQueryable before any OrderBy; only after
                // OrderBy or ThenBy does its Expression have the IOrderedQueryable type, so that
                // type decides between ThenBy and a fresh OrderBy. In memory, an
                // IOrderedEnumerable gets ThenBy with the compiled delegate.
                if (Enum as IOrderedQueryable<TElement> != null && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    if (asc)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(e);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(e);
                }
                else
                    if (Enum as IQueryable<TElement> != null)
                {
                    if (asc)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(e);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(e);
                }
                else
                    if (Enum as IOrderedEnumerable<TElement> != null)
                {
                    if (asc)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(o);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(o);
                }
                else
                {
                    if (asc)
                        Enum = Enum.OrderBy(o);
                    else
                        Enum = Enum.OrderByDescending(o);
                }
            }
            /// <summary>
            /// Variant with a caller-supplied parameter and member source. It stores the parameter
            /// in SortContext.CachedParameter, so later calls of the overload above reuse it.
            /// </summary>
            public override void Append<TElement>(ParameterExpression parameter, Expression source, ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                succeeded = true;
                result = this;
                var asc = ascending.HasValue ? ascending.Value : DefaultAscending;
                SortContext.CachedParameter = parameter;

                var e = (Expression<Func<TElement, string>>)System.Linq.Expressions.Expression.Lambda(Expression.PropertyOrField(source, "__146044633"), parameter);

                var f = e.Compile();

                if (Enum as IOrderedQueryable<TElement> != null && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    if (asc)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(e);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(e);
                }
                else
                    if (Enum as IQueryable<TElement> != null)
                {
                    if (asc)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(e);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(e);
                }
                else
                    if (Enum as IOrderedEnumerable<TElement> != null)
                {
                    if (asc)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(f);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(f);
                }
                else
                {
                    if (asc)
                        Enum = Enum.OrderBy(f);
                    else
                        Enum = Enum.OrderByDescending(f);
                }
            }
            /// <summary>
            /// The alternatives are the other four column orders. Unless DisableDefaultSort is set,
            /// the first GroupMarker among Owner's columns is offered as well.
            /// </summary>
            protected override void BuildAlternatives()
            {
                var alternatives = new List<AppendResult>(new AppendResult[] { new DomainNameOrder<ItemType>(false, false, false, false), new ProtocolOrder<ItemType>(false, false, false, false), new SiteNameOrder<ItemType>(false, false, false, false), new PortNumberOrder<ItemType>(true, true, false, false) });

                if (!DisableDefaultSort)
                {
                    foreach (var alternative in alternatives)
                        alternative.DisableDefaultSort = false;

                    if (Owner != null)
                        foreach (var column in Owner.Columns)
                            if (column is GroupMarker)
                            {
                                alternatives.Add(column);
                                break;
                            }
                }
                Items = alternatives.ToArray();
            }
        }
        /// <summary>
        /// Uses the same appending logic as SiteIdOrder for _738640145, ordered as a string. Its
        /// alternatives are the SiteID, protocol, site name and port orders.
        /// </summary>
        public class DomainNameOrder<ItemType> : AppendResult
        {
            public DomainNameOrder()
            {
            }
            public DomainNameOrder(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }
            public DomainNameOrder(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }
            public override AppendResult CreateNew()
            {
                return new DomainNameOrder<ItemType>();
            }
            public override string Name
            {
                get { return "DomainNameOrIP"; }
            }
            public override string Property
            {
                get { return "_738640145"; }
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

            public override void ApplySort<TElement>(ref IEnumerable<TElement> Enum, out bool succeeded)
            {
                AppendResult result;
                Append<TElement>(ref Enum, out result, out succeeded);

                if (result.SortColumn != null && succeeded)
                    result.SortColumn.ApplySort<TElement>(ref Enum, out succeeded);
            }
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool succeeded)
            {
                Append<TElement>(ref Enum, null, out result, out succeeded);
            }
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                succeeded = true;
                result = this;
                var asc = ascending.HasValue ? ascending.Value : DefaultAscending;
                var f = !(SortContext.CachedParameter != null) ? Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;

                var e = SortContext.CachedMemberSource == null ? (Expression<Func<TElement, string>>)System.Linq.Expressions.Expression.Lambda(Expression.PropertyOrField(f, "_738640145"), f) : (Expression<Func<TElement, string>>)System.Linq.Expressions.Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "_738640145"), f);
                Func<TElement, string> o = e.Compile();

                // Example: a Table source already sorted with OrderBy has an expression of type
                // IOrderedQueryable, so this adds ThenBy on _738640145; a bare Table source gets
                // OrderBy instead.
                if (Enum as IOrderedQueryable<TElement> != null && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    if (asc)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(e);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(e);
                }
                else
                    if (Enum as IQueryable<TElement> != null)
                {
                    if (asc)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(e);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(e);
                }
                else
                    if (Enum as IOrderedEnumerable<TElement> != null)
                {
                    if (asc)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(o);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(o);
                }
                else
                {
                    if (asc)
                        Enum = Enum.OrderBy(o);
                    else
                        Enum = Enum.OrderByDescending(o);
                }
            }
            public override void Append<TElement>(ParameterExpression parameter, Expression source, ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                succeeded = true;
                result = this;
                var asc = ascending.HasValue ? ascending.Value : DefaultAscending;
                // Overwrites the shared cached parameter, so every later parameterless append
                // builds on the parameter supplied last.
                SortContext.CachedParameter = parameter;

                var e = (Expression<Func<TElement, string>>)System.Linq.Expressions.Expression.Lambda(Expression.PropertyOrField(source, "_738640145"), parameter);

                var f = e.Compile();

                if (Enum as IOrderedQueryable<TElement> != null && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    if (asc)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(e);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(e);
                }
                else
                    if (Enum as IQueryable<TElement> != null)
                {
                    if (asc)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(e);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(e);
                }
                else
                    if (Enum as IOrderedEnumerable<TElement> != null)
                {
                    if (asc)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(f);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(f);
                }
                else
                {
                    if (asc)
                        Enum = Enum.OrderBy(f);
                    else
                        Enum = Enum.OrderByDescending(f);
                }
            }
            protected override void BuildAlternatives()
            {
                var alternatives = new List<AppendResult>(new AppendResult[] { new SiteIdOrder<ItemType>(false, false, false, false), new ProtocolOrder<ItemType>(false, false, false, false), new SiteNameOrder<ItemType>(false, false, false, false), new PortNumberOrder<ItemType>(true, true, false, false) });

                if (!DisableDefaultSort)
                {
                    foreach (var alternative in alternatives)
                        alternative.DisableDefaultSort = false;

                    if (Owner != null)
                        foreach (var column in Owner.Columns)
                            if (column is GroupMarker)
                            {
                                alternatives.Add(column);
                                break;
                            }
                }
                Items = alternatives.ToArray();
            }
        }
        /// <summary>
        /// Appends an ordering on __732929687 as a string, with the same query and in-memory
        /// branches as the other orders.
        /// </summary>
        public class ProtocolOrder<ItemType> : AppendResult
        {
            public ProtocolOrder()
            {
            }
            public ProtocolOrder(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }
            public ProtocolOrder(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }
            public override AppendResult CreateNew()
            {
                return new ProtocolOrder<ItemType>();
            }
            public override string Name
            {
                get { return "ProtocolType"; }
            }
            public override string Property
            {
                get { return "__732929687"; }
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

            public override void ApplySort<TElement>(ref IEnumerable<TElement> Enum, out bool succeeded)
            {
                AppendResult result;
                Append<TElement>(ref Enum, out result, out succeeded);

                if (result.SortColumn != null && succeeded)
                    result.SortColumn.ApplySort<TElement>(ref Enum, out succeeded);
            }
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool succeeded)
            {
                Append<TElement>(ref Enum, null, out result, out succeeded);
            }
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                succeeded = true;
                result = this;
                var asc = ascending.HasValue ? ascending.Value : DefaultAscending;
                var f = !(SortContext.CachedParameter != null) ? Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;

                // CachedMemberSource, when set, lets the member be read from that expression while
                // the lambda still takes the row parameter.
                var e = SortContext.CachedMemberSource == null ? (Expression<Func<TElement, string>>)System.Linq.Expressions.Expression.Lambda(Expression.PropertyOrField(f, "__732929687"), f) : (Expression<Func<TElement, string>>)System.Linq.Expressions.Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "__732929687"), f);
                Func<TElement, string> o = e.Compile();

                if (Enum as IOrderedQueryable<TElement> != null && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    if (asc)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(e);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(e);
                }
                else
                    if (Enum as IQueryable<TElement> != null)
                {
                    if (asc)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(e);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(e);
                }
                else
                    if (Enum as IOrderedEnumerable<TElement> != null)
                {
                    if (asc)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(o);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(o);
                }
                else
                {
                    if (asc)
                        Enum = Enum.OrderBy(o);
                    else
                        Enum = Enum.OrderByDescending(o);
                }
            }
            public override void Append<TElement>(ParameterExpression parameter, Expression source, ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                succeeded = true;
                result = this;
                var asc = ascending.HasValue ? ascending.Value : DefaultAscending;
                SortContext.CachedParameter = parameter;

                var e = (Expression<Func<TElement, string>>)System.Linq.Expressions.Expression.Lambda(Expression.PropertyOrField(source, "__732929687"), parameter);

                var f = e.Compile();

                if (Enum as IOrderedQueryable<TElement> != null && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    if (asc)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(e);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(e);
                }
                else
                    if (Enum as IQueryable<TElement> != null)
                {
                    if (asc)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(e);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(e);
                }
                else
                    if (Enum as IOrderedEnumerable<TElement> != null)
                {
                    if (asc)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(f);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(f);
                }
                else
                {
                    if (asc)
                        Enum = Enum.OrderBy(f);
                    else
                        Enum = Enum.OrderByDescending(f);
                }
            }
            protected override void BuildAlternatives()
            {
                var alternatives = new List<AppendResult>(new AppendResult[] { new SiteIdOrder<ItemType>(false, false, false, false), new DomainNameOrder<ItemType>(false, false, false, false), new SiteNameOrder<ItemType>(false, false, false, false), new PortNumberOrder<ItemType>(true, true, false, false) });

                if (!DisableDefaultSort)
                {
                    foreach (var alternative in alternatives)
                        alternative.DisableDefaultSort = false;

                    if (Owner != null)
                        foreach (var column in Owner.Columns)
                            if (column is GroupMarker)
                            {
                                alternatives.Add(column);
                                break;
                            }
                }
                Items = alternatives.ToArray();
            }
        }
        /// <summary>
        /// Orders by _1892205282 as a string. Its alternatives leave out itself and list the four
        /// other column orders, with the port order built with its first two flags true, as in
        /// InitializeColumns.
        /// </summary>
        public class SiteNameOrder<ItemType> : AppendResult
        {
            public SiteNameOrder()
            {
            }
            public SiteNameOrder(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }
            public SiteNameOrder(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }
            public override AppendResult CreateNew()
            {
                return new SiteNameOrder<ItemType>();
            }
            public override string Name
            {
                get { return "SiteName"; }
            }
            public override string Property
            {
                get { return "_1892205282"; }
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

            public override void ApplySort<TElement>(ref IEnumerable<TElement> Enum, out bool succeeded)
            {
                AppendResult result;
                Append<TElement>(ref Enum, out result, out succeeded);

                if (result.SortColumn != null && succeeded)
                    result.SortColumn.ApplySort<TElement>(ref Enum, out succeeded);
            }
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool succeeded)
            {
                Append<TElement>(ref Enum, null, out result, out succeeded);
            }
            /// <summary>
            /// Example: with ascending null and DefaultAscending false, an unordered List gets
            /// OrderByDescending with the compiled delegate.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                succeeded = true;
                result = this;
                var asc = ascending.HasValue ? ascending.Value : DefaultAscending;
                var f = !(SortContext.CachedParameter != null) ? Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;

                var e = SortContext.CachedMemberSource == null ? (Expression<Func<TElement, string>>)System.Linq.Expressions.Expression.Lambda(Expression.PropertyOrField(f, "_1892205282"), f) : (Expression<Func<TElement, string>>)System.Linq.Expressions.Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "_1892205282"), f);
                Func<TElement, string> o = e.Compile();

                if (Enum as IOrderedQueryable<TElement> != null && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    if (asc)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(e);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(e);
                }
                else
                    if (Enum as IQueryable<TElement> != null)
                {
                    if (asc)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(e);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(e);
                }
                else
                    if (Enum as IOrderedEnumerable<TElement> != null)
                {
                    if (asc)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(o);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(o);
                }
                else
                {
                    if (asc)
                        Enum = Enum.OrderBy(o);
                    else
                        Enum = Enum.OrderByDescending(o);
                }
            }
            public override void Append<TElement>(ParameterExpression parameter, Expression source, ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                succeeded = true;
                result = this;
                var asc = ascending.HasValue ? ascending.Value : DefaultAscending;
                SortContext.CachedParameter = parameter;

                var e = (Expression<Func<TElement, string>>)System.Linq.Expressions.Expression.Lambda(Expression.PropertyOrField(source, "_1892205282"), parameter);

                var f = e.Compile();

                if (Enum as IOrderedQueryable<TElement> != null && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    if (asc)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(e);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(e);
                }
                else
                    if (Enum as IQueryable<TElement> != null)
                {
                    if (asc)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(e);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(e);
                }
                else
                    if (Enum as IOrderedEnumerable<TElement> != null)
                {
                    if (asc)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(f);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(f);
                }
                else
                {
                    if (asc)
                        Enum = Enum.OrderBy(f);
                    else
                        Enum = Enum.OrderByDescending(f);
                }
            }
            protected override void BuildAlternatives()
            {
                var alternatives = new List<AppendResult>(new AppendResult[] { new SiteIdOrder<ItemType>(false, false, false, false), new DomainNameOrder<ItemType>(false, false, false, false), new ProtocolOrder<ItemType>(false, false, false, false), new PortNumberOrder<ItemType>(true, true, false, false) });

                if (!DisableDefaultSort)
                {
                    foreach (var alternative in alternatives)
                        alternative.DisableDefaultSort = false;

                    if (Owner != null)
                        foreach (var column in Owner.Columns)
                            if (column is GroupMarker)
                            {
                                alternatives.Add(column);
                                break;
                            }
                }
                Items = alternatives.ToArray();
            }
        }
        /// <summary>
        /// Orders by _527734837, typed as int?, so rows without a value take part in the
        /// comparison; otherwise it matches the string-keyed orders.
        /// </summary>
        public class PortNumberOrder<ItemType> : AppendResult
        {
            public PortNumberOrder()
            {
            }
            public PortNumberOrder(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }
            public PortNumberOrder(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }
            public override AppendResult CreateNew()
            {
                return new PortNumberOrder<ItemType>();
            }
            public override string Name
            {
                get { return "PortNumber"; }
            }
            public override string Property
            {
                get { return "_527734837"; }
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

            public override void ApplySort<TElement>(ref IEnumerable<TElement> Enum, out bool succeeded)
            {
                AppendResult result;
                Append<TElement>(ref Enum, out result, out succeeded);

                if (result.SortColumn != null && succeeded)
                    result.SortColumn.ApplySort<TElement>(ref Enum, out succeeded);
            }
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool succeeded)
            {
                Append<TElement>(ref Enum, null, out result, out succeeded);
            }
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                succeeded = true;
                result = this;
                var asc = ascending.HasValue ? ascending.Value : DefaultAscending;
                var f = !(SortContext.CachedParameter != null) ? Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;

                // Unlike the string keys of the other orders, the lambda here is cast to an int?
                // key type, because the member is nullable.
                var e = SortContext.CachedMemberSource == null ? (Expression<Func<TElement, int?>>)System.Linq.Expressions.Expression.Lambda(Expression.PropertyOrField(f, "_527734837"), f) : (Expression<Func<TElement, int?>>)System.Linq.Expressions.Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "_527734837"), f);
                Func<TElement, int?> o = e.Compile();

                if (Enum as IOrderedQueryable<TElement> != null && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    if (asc)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(e);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(e);
                }
                else
                    if (Enum as IQueryable<TElement> != null)
                {
                    if (asc)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(e);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(e);
                }
                else
                    if (Enum as IOrderedEnumerable<TElement> != null)
                {
                    if (asc)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(o);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(o);
                }
                else
                {
                    if (asc)
                        Enum = Enum.OrderBy(o);
                    else
                        Enum = Enum.OrderByDescending(o);
                }
            }
            public override void Append<TElement>(ParameterExpression parameter, Expression source, ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                succeeded = true;
                result = this;
                var asc = ascending.HasValue ? ascending.Value : DefaultAscending;
                SortContext.CachedParameter = parameter;

                var e = (Expression<Func<TElement, int?>>)System.Linq.Expressions.Expression.Lambda(Expression.PropertyOrField(source, "_527734837"), parameter);

                var f = e.Compile();

                if (Enum as IOrderedQueryable<TElement> != null && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    if (asc)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(e);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(e);
                }
                else
                    if (Enum as IQueryable<TElement> != null)
                {
                    if (asc)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(e);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(e);
                }
                else
                    if (Enum as IOrderedEnumerable<TElement> != null)
                {
                    if (asc)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(f);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(f);
                }
                else
                {
                    if (asc)
                        Enum = Enum.OrderBy(f);
                    else
                        Enum = Enum.OrderByDescending(f);
                }
            }
            protected override void BuildAlternatives()
            {
                // The alternatives are the four string-keyed orders, each built with all flags
                // false.
                var alternatives = new List<AppendResult>(new AppendResult[] { new SiteIdOrder<ItemType>(false, false, false, false), new DomainNameOrder<ItemType>(false, false, false, false), new ProtocolOrder<ItemType>(false, false, false, false), new SiteNameOrder<ItemType>(false, false, false, false) });

                if (!DisableDefaultSort)
                {
                    foreach (var alternative in alternatives)
                        alternative.DisableDefaultSort = false;

                    if (Owner != null)
                        foreach (var column in Owner.Columns)
                            if (column is GroupMarker)
                            {
                                alternatives.Add(column);
                                break;
                            }
                }
                Items = alternatives.ToArray();
            }
        }
    }
}
