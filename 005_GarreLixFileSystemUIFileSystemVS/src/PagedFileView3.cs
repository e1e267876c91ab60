/*
 * Presents a filtered set of file change records as a paged document for a WPF view, loading pages
 * in batches and keeping a sliding window of visible pages. FileSystemSyncView.IsInitialized picks
 * the record type: FileChange records come through FileSource when it is true, and FileItemChange
 * records through ReferenceSource otherwise. Reload applies a filter, counts the matches and sets
 * PageCount. The shift and GetAll methods then pull pages with queries anchored on the last record
 * of the previous page. New, changed and removed notices wait in pendingItems, the pages'
 * SecondaryOrderedItems and removedItems until SubmitChanges queues them on the source or
 * DiscardChanges drops them. Nested source and order classes build the filtered, multi-key LINQ
 * queries those loaders run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Linq;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    /// <summary>
    /// Derives from DependencyObject so the name, identifier and page count can be bound in WPF.
    /// Those values are read through its Dispatcher when accessed from another thread.
    /// </summary>
    public class PagedFileView3 : DependencyObject, IPagedDocument
    {
        /// <summary>
        /// Sets fixed display identifiers and creates the page list. visiblePages stays null here
        /// and is created by NextPageIndex on first use.
        /// </summary>
        public PagedFileView3()
        {
            SystemName = "FileSys";
            Name = "WebUrlGraph " + StringResources.Table;
            Identifier = "WebUrlGraph";
            // ResetPages makes the same call, so a new instance and a reloaded one start from the
            // same SortableItemList11 state.
            SortableItemList11.Reset();
            pages = new ObservableCollection<SortableItemList11>();
        }

        #region Dependency properties and commands

        public static readonly DependencyProperty SystemNameProperty =
            DependencyProperty.Register("SystemName", typeof(string), typeof(PagedFileView3), new UIPropertyMetadata(null));
        public static readonly DependencyProperty NameProperty =
            DependencyProperty.Register("Name", typeof(string), typeof(PagedFileView3), new UIPropertyMetadata(null));
        public static readonly DependencyProperty IdentifierProperty =
            DependencyProperty.Register("Identifier", typeof(string), typeof(PagedFileView3), new UIPropertyMetadata(null));
        /// <summary>
        /// Default page count is 0. The change callback writes the new value back through the
        /// PageCount setter. That setter copies it into maxPageCount, so the SetValue call in
        /// Reload also updates the loaders' upper bound.
        /// </summary>
        public static readonly DependencyProperty PageCountProperty =
            DependencyProperty.Register("PageCount", typeof(int), typeof(PagedFileView3), new UIPropertyMetadata(0, (o, e) => (o as PagedFileView3).PageCount = (int)e.NewValue));
        /// <summary>
        /// Default is ascending. PageDirection maps this value to the sort direction saved on each
        /// loaded page.
        /// </summary>
        public static readonly DependencyProperty SortAscendingProperty =
            DependencyProperty.Register("SortAscending", typeof(bool), typeof(PagedFileView3), new UIPropertyMetadata(true));

        /// <summary>
        /// Routed commands owned by this type. No command bindings for them are created in this
        /// class.
        /// </summary>
        public static readonly RoutedCommand NextPageCommand = new RoutedCommand("NextPageCommand", typeof(PagedFileView3));
        public static readonly RoutedCommand PreviousPageCommand = new RoutedCommand("PreviousPageCommand", typeof(PagedFileView3));
        public static readonly RoutedCommand RefreshCommand = new RoutedCommand("RefreshCommand", typeof(PagedFileView3));
        public static readonly RoutedCommand SaveCommand = new RoutedCommand("SaveCommand", typeof(PagedFileView3));
        public static readonly RoutedCommand DeleteCommand = new RoutedCommand("DeleteCommand", typeof(PagedFileView3));

        #endregion

        #region Fields

        /// <summary>
        /// Number of records per page. It is exposed as CurrentPageIndex and used both as the Take
        /// size in the loaders and as the divisor in Reload's page count.
        /// </summary>
        private int pageSize = 10;
        /// <summary>
        /// Number of pages shown at once. It is exposed as WindowOffset, which PagedItems and
        /// GetPagesWindow pass as the shift count, and ShiftBack trims the window to this size.
        /// </summary>
        private int windowSize = 3;
        /// <summary>
        /// How many pages a single LoadMorePages or LoadMorePagesDeferred call tries to fetch
        /// before it returns.
        /// </summary>
        private int pagesPerLoad = 3;
        /// <summary>
        /// Every page loaded so far, in order. Each page's PageCount holds its own position in this
        /// list, and the window logic reads that as the page index.
        /// </summary>
        private ObservableCollection<SortableItemList11> pages;
        /// <summary>
        /// A run of consecutive entries from pages forming the visible window. It is created lazily
        /// by NextPageIndex.
        /// </summary>
        private ObservableCollection<SortableItemList11> visiblePages;
        /// <summary>
        /// Weak references to hosts that UpdateItems notifies. Targets that are dead or are not a
        /// PageHost are skipped.
        /// </summary>
        private List<WeakReference> observers = new List<WeakReference>();
        /// <summary>
        /// Number of records matched by the last Reload, after the source filter was applied.
        /// </summary>
        private int itemCount = 0;
        /// <summary>
        /// Copy of PageCount kept by the PageCount setter. The loaders report that more pages may
        /// follow only while pages.Count is below this value.
        /// </summary>
        private int maxPageCount = 0;
        /// <summary>
        /// Node definitions built by BuildNodes. They are created on the first SortedItems read,
        /// not in the constructor.
        /// </summary>
        private List<FileNode> allNodes = null;
        /// <summary>
        /// Selected node. Its SortContext supplies FileSource and ReferenceSource, and its Index is
        /// reported as CurrentPageNumber.
        /// </summary>
        private FileNode currentItem = null;
        public ItemUntaggedHandler viewContext = null;
        private FilterCriterion[] slots = null;
        /// <summary>
        /// With fileItems below, an optional replacement for the source sequence; when null, the
        /// sources fall back to the data context tables. GetDocuments, GetAllPages and
        /// GetPagesWindow return empty arrays when both are null.
        /// </summary>
        private IEnumerable<FileItemChange> referenceItems = null;
        private IEnumerable<FileChange> fileItems = null;
        /// <summary>
        /// Notices not yet on a page: added by AddItems with no ParentPage or carried over by
        /// ResetPages. MergePending moves them onto page 0, and SubmitChanges inserts them.
        /// </summary>
        private ObservableCollection<FileChangeNotice> pendingItems = null;
        /// <summary>
        /// Notices passed to MarkRemoved. SubmitChanges deletes the hidden ones, and DiscardChanges
        /// clears their IsDeleted flag.
        /// </summary>
        private ObservableCollection<FileChangeNotice> removedItems = null;
        /// <summary>
        /// Filter last set through Mode. Reload() and ApplySourceFilter reuse it.
        /// </summary>
        public FilterExpression currentQuery = null;
        /// <summary>
        /// Set by Reload when every record fits on one page. FlatNodes then names leaves from the
        /// accumulated group prefix instead of the source path.
        /// </summary>
        private bool fitsOnOnePage = false;
        /// <summary>
        /// Page that AddItems writes to directly instead of pendingItems. ResetPages clears it.
        /// </summary>
        private SortableItemList11 parentPage = null;
        /// <summary>
        /// Set once a loader reports that no more pages exist. ResetPages clears it.
        /// </summary>
        private bool allPagesLoaded = false;

        /// <summary>
        /// Filter shared by every instance. Setting ActiveTable also rebuilds the shared source
        /// filter and extends TableLabel.
        /// </summary>
        private static FilterExpression activeTable = null;
        /// <summary>
        /// Notices keyed by ItemKey, so a pinned record maps to one notice object across pages and
        /// instances. SetAutoSave empties it.
        /// </summary>
        private static Dictionary<string, FileChangeNotice> sharedItems = new Dictionary<string, FileChangeNotice>();

        #endregion

        #region Properties

        /// <summary>
        /// Reads and writes pageSize, the number of records per page, not a page position. Reload
        /// divides by it, so a value of zero makes Reload throw DivideByZeroException.
        /// </summary>
        public int CurrentPageIndex
        {
            get { return pageSize; }
            set { pageSize = value; }
        }

        /// <summary>
        /// Reads and writes windowSize, the number of pages the window holds.
        /// </summary>
        public int WindowOffset
        {
            get { return windowSize; }
            set { windowSize = value; }
        }

        public int PagesToLoad
        {
            get { return pagesPerLoad; }
            set { pagesPerLoad = value; }
        }

        public string SystemName
        {
            get { return (string)GetValue(SystemNameProperty); }
            set { SetValue(SystemNameProperty, value); }
        }

        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        /// <summary>
        /// When called off the dispatcher thread, the read goes through Dispatcher.Invoke, because
        /// a DependencyObject value can only be read on its owning thread. The object[1] passes one
        /// null argument to the callback.
        /// </summary>
        public string Identifier
        {
            get
            {
                DispatcherOperationCallback read = v => GetValue(IdentifierProperty);
                if (!Dispatcher.CheckAccess())
                    return (string)Dispatcher.Invoke(read, new object[1]);
                else
                    return (string)read(null);
            }
            set { SetValue(IdentifierProperty, value); }
        }

        /// <summary>
        /// Returns the live list, so a host registers by adding a WeakReference to itself.
        /// </summary>
        public List<WeakReference> Observers
        {
            get { return observers; }
            set { }
        }

        public int ItemCount
        {
            get { return itemCount; }
        }

        /// <summary>
        /// Reads through the dispatcher like Identifier, so the loaders can call it from a worker
        /// thread.
        /// </summary>
        public int PageCount
        {
            get
            {
                DispatcherOperationCallback read = v => (int)GetValue(PageCountProperty);
                if (!Dispatcher.CheckAccess())
                    return (int)Dispatcher.Invoke(read, new object[1]);
                else
                    return (int)read(null);
            }
            // Skips SetValue when the value is unchanged but sets maxPageCount on every call. This
            // keeps the loaders' bound in step whether the value comes from here or from the
            // property callback.
            set
            {
                if (PageCount != value)
                    SetValue(PageCountProperty, value);
                maxPageCount = value;
            }
        }

        public bool SortAscending
        {
            get { return (bool)GetValue(SortAscendingProperty); }
            set { }
        }

        public ObservableCollection<SortableItemList11> Pages
        {
            get { return pages; }
            set { pages = value; }
        }

        public ObservableCollection<SortableItemList11> VisiblePages
        {
            get { return visiblePages; }
            set { visiblePages = value; }
        }

        /// <summary>
        /// True when the window does not start at page 0, so earlier pages can be shown. It is
        /// false with no pages, with no window, or when every page is loaded and there are fewer
        /// pages than windowSize. Example: a window starting at page 3 has
        /// visiblePages[0].PageCount 3, so the result is true.
        /// </summary>
        public bool CanRedo
        {
            get
            {
                if (pages == null || pages.Count == 0 || allPagesLoaded && pages.Count < windowSize)
                    return false;
                if (visiblePages == null || visiblePages.Count == 0)
                    return false;
                return visiblePages[0].PageCount > 0;
            }
        }

        /// <summary>
        /// True when later pages may exist: either loading is not finished, or the last visible
        /// page is not the last loaded page. Example: 5 pages, all loaded, with the window ending
        /// at page 4 gives 4 == 5 - 1, so false. PagedItems keeps looping while this holds.
        /// </summary>
        public bool CanUndo
        {
            get
            {
                return pages != null && pages.Count != 0 && visiblePages != null &&
                    (!allPagesLoaded || visiblePages.Count != 0 && visiblePages[visiblePages.Count - 1].PageCount != pages.Count - 1);
            }
        }

        /// <summary>
        /// Builds the nodes without the current-table node on first use. It returns a deferred
        /// ordering of allNodes by descending Priority, and FileSource and ReferenceSource take its
        /// first element when no node is selected.
        /// </summary>
        public IOrderedEnumerable<FileNode> SortedItems
        {
            get
            {
                if (allNodes == null)
                    BuildNodes(false);
                return allNodes.OrderByDescending(d => d.Priority);
            }
        }

        public FileNode CurrentItem
        {
            get { return currentItem; }
            set { currentItem = value; }
        }

        /// <summary>
        /// Flattens the current node's children into a display list in two passes. Returns an empty
        /// array when there is no current item.
        /// </summary>
        public FileNode[] FlatNodes
        {
            get
            {
                if (currentItem == null)
                    return new FileNode[0];
                List<FileNode> flat = new List<FileNode>();
                List<FileNode> openGroups = new List<FileNode>();
                FileNode group = null;
                string prefix = "";
                // First pass. A GroupMarker child starts a fresh blank group, and a normal child
                // becomes a leaf. A group-only child either opens a group or extends the open
                // group's dotted name.
                foreach (FileNode child in currentItem.ChildNodes)
                {
                    // A marker discards groups that were opened by group-only children but never
                    // followed by a leaf, then starts a blank entry and an empty prefix.
                    if (child.ItemAppender is GroupMarker)
                    {
                        group = new FileNode();
                        group.DisplayName = "";
                        foreach (FileNode open in openGroups)
                            flat.Remove(open);
                        openGroups.Clear();
                        flat.Add(group);
                        prefix = "";
                    }
                    else if (!child.IsGroupOnly && (child.SortSource == null || !child.SortSource.IsGroupOnly))
                    {
                        FileNode leaf = new FileNode();
                        // When the records span several pages, the name comes from the child's
                        // source path. Otherwise it comes from the prefix built by the preceding
                        // group-only children.
                        if (!fitsOnOnePage)
                            leaf.DisplayName = child.SortContext.Path + child.DisplayName;
                        else
                            leaf.DisplayName = prefix + child.DisplayName;
                        leaf.Tag = child.Tag;
                        flat.Add(leaf);
                        group = null;
                        openGroups.Clear();
                    }
                    else
                    {
                        // Opens a new group entry if none is open. Otherwise it renames the open
                        // group when the child's appender has a GroupMarker sort source, or
                        // appends '.name'. Example: an open group 'A' followed by child 'B'
                        // becomes 'A.B'.
                        if (group == null)
                        {
                            group = new FileNode();
                            group.DisplayName = child.DisplayName;
                            flat.Add(group);
                            openGroups.Add(group);
                        }
                        else if (child.ItemAppender.SortSource is GroupMarker)
                            group.DisplayName = child.DisplayName;
                        else
                            group.DisplayName = group.DisplayName + "." + child.DisplayName;
                        // The group takes the tag of the most recent child that touched it.
                        group.Tag = child.Tag;
                        // A child that is not group-only itself (only its sort source is) keeps
                        // the open groups, so a later marker will not remove them. Group-only
                        // children extend the prefix instead, for example '' to 'A.' to 'A.B.'.
                        if (!child.IsGroupOnly)
                            openGroups.Clear();
                        else
                            prefix = prefix + child.DisplayName + ".";
                    }
                }
                // Second pass: folds each dotted name from the right through MemberAccessFmt and
                // marks the final entry IsLast.
                for (int i = 0; i < flat.Count; i++)
                {
                    FileNode node = flat[i];
                    // Example: 'A.B.C' starts as 'C', then becomes MemberAccessFmt('B', 'C'), then
                    // MemberAccessFmt('A', that). A name without dots stays unchanged, because
                    // Split returns the whole string as one part.
                    string[] parts = node.DisplayName.Split('.');
                    if (parts.Length > 0)
                    {
                        string text = parts[parts.Length - 1];
                        for (int j = 0; j < parts.Length - 1; j++)
                            text = string.Format(StringResources.MemberAccessFmt, parts[parts.Length - 2 - j], text);
                        node.DisplayName = text;
                    }
                    if (i == flat.Count - 1)
                        node.IsLast = true;
                }
                return flat.ToArray();
            }
        }

        /// <summary>
        /// Index of the current node, or 0 when none is selected. Loaded pages use it as their
        /// SortColumn and as the key for their saved sort direction.
        /// </summary>
        public int CurrentPageNumber
        {
            get
            {
                if (currentItem == null)
                    return 0;
                return currentItem.Index;
            }
        }

        /// <summary>
        /// Takes the FileChange source from the current node, or from the first node in SortedItems
        /// when none is selected. On every read it rebinds Source to fileItems or to the data
        /// context's FileChanges, so a new FileItems value takes effect on the next access.
        /// </summary>
        public EntitySource<FileChange> FileSource
        {
            get
            {
                EntitySource<FileChange> source = currentItem != null
                    ? currentItem.SortContext as EntitySource<FileChange>
                    : SortedItems.First().SortContext as EntitySource<FileChange>;
                if (fileItems != null)
                    source.Source = fileItems;
                else
                    source.Source = FileSystemVShellDataContext.Instance.FileChanges;
                return source;
            }
        }

        /// <summary>
        /// FileItemChange counterpart of FileSource. It rebinds Source on every read to
        /// referenceItems or to the sync view's FileItemChanges.
        /// </summary>
        public EntitySource<FileItemChange> ReferenceSource
        {
            get
            {
                EntitySource<FileItemChange> source = currentItem != null
                    ? currentItem.SortContext as EntitySource<FileItemChange>
                    : SortedItems.First().SortContext as EntitySource<FileItemChange>;
                if (referenceItems != null)
                    source.Source = referenceItems;
                else
                    source.Source = FileSystemSyncView.DataContext.FileItemChanges;
                return source;
            }
        }

        /// <summary>
        /// Reports false whatever notices are waiting. HasPendingChanges is the member that
        /// inspects them.
        /// </summary>
        public bool IsDirty
        {
            get { return false; }
        }

        /// <summary>
        /// Created as an empty array on first read and cached after that.
        /// </summary>
        public FilterCriterion[] Slots
        {
            get
            {
                if (slots == null)
                    slots = new FilterCriterion[0];
                return slots;
            }
        }

        /// <summary>
        /// Callback that Flush runs after the mode has been cleared.
        /// </summary>
        public Action Changed { get; set; }

        public IEnumerable<FileItemChange> ReferenceItems
        {
            get { return referenceItems; }
            set { referenceItems = value; }
        }

        public IEnumerable<FileChange> FileItems
        {
            get { return fileItems; }
            set { fileItems = value; }
        }

        /// <summary>
        /// True if pendingItems or any page's SecondaryOrderedItems holds a notice. These are the
        /// collections SubmitChanges inserts from.
        /// </summary>
        public bool HasPendingChanges
        {
            get
            {
                if (pendingItems != null && pendingItems.Count > 0)
                    return true;
                foreach (SortableItemList11 page in pages)
                {
                    if (page.SecondaryOrderedItems != null && page.SecondaryOrderedItems.Count > 0)
                        return true;
                }
                return false;
            }
        }

        public bool HasRemovedItems
        {
            get { return removedItems != null && removedItems.Count > 0; }
        }

        /// <summary>
        /// Reads and writes the title of the active source. ApplyFilter also fills that title from
        /// the filter's output.
        /// </summary>
        public string Title
        {
            get { return FileSystemSyncView.IsInitialized ? FileSource.Title : ReferenceSource.Title; }
            set
            {
                if (FileSystemSyncView.IsInitialized)
                    FileSource.Title = value;
                else
                    ReferenceSource.Title = value;
            }
        }

        /// <summary>
        /// Setting the mode reloads with the new filter, and Reload resets paging. Clearing the mode
        /// also blanks the title.
        /// </summary>
        public FilterExpression Mode
        {
            get { return currentQuery; }
            set
            {
                currentQuery = value;
                // Mode passes the same filter to Reload that it just stored in currentQuery.
                if (value != null)
                {
                    Reload(currentQuery);
                }
                else
                {
                    Reload(null);
                    // The title is blanked after Reload because ApplyFilter with a null filter
                    // never writes Title, so the previous or cached title would otherwise stay.
                    Title = "";
                }
            }
        }

        /// <summary>
        /// Stores the filter and folds it into the active record type's shared filter through
        /// BuildQueryLabel. That call also clears the filter cache. The returned label is joined
        /// with the AndOperator format onto TableLabel, so each assignment adds a condition.
        /// Example: labels 'x' then 'y' give Format applied to ('x', 'y').
        /// </summary>
        public static FilterExpression ActiveTable
        {
            get { return activeTable; }
            set
            {
                activeTable = value;
                string label = null;
                // The record type is chosen the same way as everywhere else in this class, so the
                // shared filter lands on the static fields of the source that queries will use.
                if (!FileSystemSyncView.IsInitialized)
                    label = EntitySource<FileItemChange>.BuildQueryLabel(value);
                else
                    label = EntitySource<FileChange>.BuildQueryLabel(value);
                if (string.IsNullOrEmpty(TableLabel))
                    TableLabel = label;
                else
                {
                    AndOperator op = new AndOperator();
                    TableLabel = string.Format(op.Format, TableLabel, label);
                }
            }
        }

        public static string TableLabel { get; set; }

        /// <summary>
        /// Setting a page moves the pending notices it lacks onto it, drops pendingItems, and
        /// stamps the page with the current node index. Setting null only clears the field.
        /// </summary>
        public SortableItemList11 ParentPage
        {
            get { return parentPage; }
            set
            {
                parentPage = value;
                if (value != null)
                {
                    if (pendingItems != null)
                    {
                        foreach (FileChangeNotice item in pendingItems)
                        {
                            if (!value.Items.Contains(item))
                                value.Items.Add(item);
                        }
                        pendingItems = null;
                    }
                    value.SortColumn = CurrentPageNumber;
                }
            }
        }

        public IPageSource LastPage
        {
            get { return parentPage; }
        }

        /// <summary>
        /// Iterator that clears the window and then advances it WindowOffset pages at a time,
        /// yielding every item of each visible page. It stops when CanUndo reports no later pages,
        /// or silently when a load fails. Enumerating it moves the shared window as a side effect.
        /// </summary>
        public IEnumerable<FileChangeNotice> PagedItems
        {
            get
            {
                // Resetting to null makes NextPageIndex create a new window, so the walk starts at
                // page 0.
                VisiblePages = null;
                do
                {
                    bool ok;
                    ShiftWindow(WindowOffset, out ok);
                    if (!ok)
                        yield break;
                    foreach (SortableItemList11 page in VisiblePages)
                        foreach (FileChangeNotice item in page.Items)
                            yield return item;
                }
                while (CanUndo);
            }
        }

        private SortableItemList11.SortDirection PageDirection
        {
            get { return SortAscending ? SortableItemList11.SortDirection.Ascending : SortableItemList11.SortDirection.Descending; }
        }

        #endregion

        #region Nodes

        /// <summary>
        /// Rebuilds allNodes. Node 0 orders by Label with ReferenceID as its key column, node 1
        /// orders by ReferenceId with FileID, and node 2 orders by Dummy with both keys. Only the
        /// FileID and ReferenceID nodes go into keyNodes.
        /// </summary>
        public void BuildNodes(bool includeCurrentTable = false)
        {
            allNodes = new List<FileNode>();
            List<FileNode> keyNodes = new List<FileNode>();
            FileNode node;
            if (FileSystemSyncView.IsInitialized)
            {
                node = new FileNode(new FileIdSource<FileChange>(new string[] { "ReferenceID" }), new FileIdOrder<FileChange>(false, false, false), 0);
                allNodes.Add(node);
                keyNodes.Add(node);
                node = new FileNode(new ReferenceIdSource<FileChange>(new string[] { "FileID" }), new ReferenceIdOrder<FileChange>(false, false, false), 1);
                allNodes.Add(node);
                keyNodes.Add(node);
                node = new FileNode(new DummySource<FileChange>(new string[] { "FileID", "ReferenceID" }), new DummyOrder<FileChange>(true, false, false), 2);
                allNodes.Add(node);
                // In FileChange mode, nodes 3 and 4 are built over the two key nodes. Their
                // sources query through QueryByNodes, appending each key node's sort in turn.
                allNodes.Add(new FileNode(new NodeSource<FileChange>(keyNodes.ToArray()), new WebUrlFileIdStep<FileChange>(false, false, false), 3));
                allNodes.Add(new FileNode(new NodeListSource<FileChange>(keyNodes.ToArray()), new WebUrlReferenceIdStep<FileChange>(false, false, false), 4));
                // Adds a sixth node only when asked; SortedItems builds without it.
                if (includeCurrentTable)
                    allNodes.Add(new FileNode(new ChildNodeSource(keyNodes.ToArray()), new CurrentTableStep<FileChange>(), 5));
            }
            else
            {
                node = new FileNode(new FileIdSource<FileItemChange>(new string[] { "ReferenceID" }), new FileIdOrder<FileItemChange>(false, false, false), 0);
                allNodes.Add(node);
                keyNodes.Add(node);
                node = new FileNode(new ReferenceIdSource<FileItemChange>(new string[] { "FileID" }), new ReferenceIdOrder<FileItemChange>(false, false, false), 1);
                allNodes.Add(node);
                keyNodes.Add(node);
                node = new FileNode(new DummySource<FileItemChange>(new string[] { "FileID", "ReferenceID" }), new DummyOrder<FileItemChange>(true, false, false), 2);
                allNodes.Add(node);
            }
        }

        #endregion

        #region Changes

        /// <summary>
        /// Clears the mode, which reloads with no filter and blanks the title, and then runs
        /// Changed if it is set.
        /// </summary>
        public void Flush()
        {
            FilterCriterion.SuppressNotifications = true;
            FilterCriterion.SuppressNotifications = false;
            Mode = null;
            if (Changed != null)
                Changed();
        }

        public void OnSourceChanged()
        {
        }

        public void OnDataLoaded()
        {
        }

        /// <summary>
        /// True when the active source's Source is neither an IQueryable nor a List. SubmitChanges
        /// and DiscardChanges then return without doing anything.
        /// </summary>
        private bool SourceIsReadOnly()
        {
            return FileSystemSyncView.IsInitialized && !FileSource.IsQueryable || !FileSystemSyncView.IsInitialized && !ReferenceSource.IsQueryable;
        }

        /// <summary>
        /// Prepares the notice and, if it is not hidden yet, inserts its record into the active
        /// source. It then marks the notice hidden and compact, so IsHidden records that the insert
        /// was queued and a second submit skips it.
        /// </summary>
        private void QueueInsert(FileChangeNotice item)
        {
            item.Prepare();
            if (!item.IsHidden)
            {
                if (!FileSystemSyncView.IsInitialized)
                    ReferenceSource.InsertOnSubmit(item.Record as FileItemChange);
                else
                    FileSource.InsertOnSubmit(item.Record as FileChange);
                item.IsHidden = true;
                item.Status = ContentMode.Compact;
            }
        }

        /// <summary>
        /// Inserts the page secondary items and pending notices, deletes the removed notices whose
        /// inserts were queued, and then flags the view as saved. Updates are cleared for all views
        /// through the static HasUpdates.
        /// </summary>
        public void SubmitChanges(bool silent)
        {
            // A source that cannot take inserts or deletes leaves every list untouched, including
            // pendingItems and removedItems.
            if (SourceIsReadOnly())
                return;
            foreach (SortableItemList11 page in pages)
            {
                if (page.SecondaryOrderedItems == null || page.SecondaryOrderedItems.Count == 0)
                    continue;
                foreach (FileChangeNotice item in page.SecondaryOrderedItems)
                {
                    QueueInsert(item);
                }
            }
            if (pendingItems != null)
            {
                foreach (FileChangeNotice item in pendingItems)
                {
                    QueueInsert(item);
                }
            }
            // Pending items, whether merged into page 0's SecondaryOrderedItems (MergePending) or
            // not yet on a page, were submitted above, so the list can be dropped.
            pendingItems = null;
            // Only notices flagged IsHidden are passed to DeleteOnSubmit21; the others are dropped
            // when the list is cleared.
            if (removedItems != null)
            {
                foreach (FileChangeNotice item in removedItems)
                {
                    if (item.IsHidden)
                    {
                        if (!FileSystemSyncView.IsInitialized)
                            ReferenceSource.DeleteOnSubmit21(item.Record as FileItemChange);
                        else
                            FileSource.DeleteOnSubmit21(item.Record as FileChange);
                    }
                }
                removedItems = null;
            }
            FileSystemSyncView.ChangesSaved = true;
            FileChangeNotice.HasUpdates = false;
        }

        public void ClearPending()
        {
            if (pendingItems != null)
                pendingItems.Clear();
        }

        /// <summary>
        /// Clears pending notices, then removes from each page the hidden notices that are not
        /// pinned yet, pinning each one as it goes. ToArray snapshots the matches so the page
        /// collection can be changed inside the loop.
        /// </summary>
        public void RemoveDeleted()
        {
            if (pendingItems != null)
                pendingItems.Clear();
            foreach (SortableItemList11 page in pages)
            {
                FileChangeNotice[] removed = page.Items.Where(d => !d.IsPinned && d.IsHidden).ToArray();
                foreach (FileChangeNotice item in removed)
                {
                    item.IsPinned = true;
                    page.Items.Remove(item);
                }
            }
        }

        /// <summary>
        /// Undoes unsaved edits. Removed notices get IsDeleted cleared. Notices not yet hidden,
        /// meaning never inserted by QueueInsert, are removed from pendingItems and from every
        /// page's SecondaryOrderedItems, while queued ones stay.
        /// </summary>
        public void DiscardChanges(bool silent)
        {
            if (SourceIsReadOnly())
                return;
            if (removedItems != null)
            {
                foreach (FileChangeNotice item in removedItems)
                    item.IsDeleted = false;
                removedItems = null;
            }
            if (pendingItems != null)
            {
                foreach (FileChangeNotice item in pendingItems.Where(d => !d.IsHidden).ToArray())
                    pendingItems.Remove(item);
            }
            foreach (SortableItemList11 page in pages)
            {
                if (page.SecondaryOrderedItems == null || page.SecondaryOrderedItems.Count == 0)
                    continue;
                foreach (FileChangeNotice item in page.SecondaryOrderedItems.Where(d => !d.IsHidden).ToArray())
                    page.SecondaryOrderedItems.Remove(item);
            }
            FileChangeNotice.HasUpdates = false;
        }

        /// <summary>
        /// Collects the secondary items of every page plus the pending notices. Page entries that
        /// are also pending are skipped, so a list shared with page 0 by MergePending is not
        /// counted twice.
        /// </summary>
        public FileChangeNotice[] GetAllItems()
        {
            List<FileChangeNotice> all = new List<FileChangeNotice>();
            foreach (SortableItemList11 page in pages)
            {
                if (page.SecondaryOrderedItems == null)
                    continue;
                foreach (FileChangeNotice item in page.SecondaryOrderedItems)
                {
                    if (pendingItems == null || !pendingItems.Contains(item))
                        all.Add(item);
                }
            }
            if (pendingItems != null)
            {
                foreach (FileChangeNotice item in pendingItems)
                    all.Add(item);
            }
            return all.ToArray();
        }

        /// <summary>
        /// Example: label 'a' and reference id '7' give 'a:7'. A null label or reference id throws
        /// NullReferenceException through ToString.
        /// </summary>
        private static string ItemKey(string label, string referenceId)
        {
            return label.ToString() + ":" + referenceId.ToString();
        }

        /// <summary>
        /// Adds notices to ParentPage, or to pendingItems when there is no parent page. Unpinned
        /// notices are added once per label and reference id, with the active source as owner.
        /// Pinned notices go through sharedItems: a new key registers the notice, and a known key
        /// gives the existing notice the new record.
        /// </summary>
        public void AddItems(FileChangeNotice[] items)
        {
            FileChangeNotice existing;
            if (ParentPage == null)
            {
                foreach (FileChangeNotice item in items)
                {
                    if (pendingItems == null)
                        pendingItems = new ObservableCollection<FileChangeNotice>();
                    if (!item.IsPinned)
                    {
                        if (pendingItems.Count(d => d.Label == item.Label && d.ReferenceId == item.ReferenceId) == 0)
                        {
                            if (!FileSystemSyncView.IsInitialized)
                                item.Owner = ReferenceSource;
                            else
                                item.Owner = FileSource;
                            pendingItems.Add(item);
                        }
                    }
                    else
                    {
                        // Without a parent page, a pinned notice is only registered in sharedItems
                        // and is not added to any list.
                        string key = ItemKey(item.Label, item.ReferenceId);
                        if (!sharedItems.TryGetValue(key, out existing))
                            sharedItems.Add(key, item);
                        else
                            existing.Record = item.Record;
                    }
                }
            }
            else
            {
                foreach (FileChangeNotice item in items)
                {
                    // A missing Items collection is created before the duplicate check.
                    if (ParentPage.Items == null)
                        ParentPage.Items = new ObservableCollection<FileChangeNotice>();
                    if (!item.IsPinned)
                    {
                        if (ParentPage.Items.Count(d => d.Label == item.Label && d.ReferenceId == item.ReferenceId) == 0)
                        {
                            if (!FileSystemSyncView.IsInitialized)
                                item.Owner = ReferenceSource;
                            else
                                item.Owner = FileSource;
                            ParentPage.Items.Add(item);
                        }
                    }
                    else
                    {
                        // With a parent page, a pinned notice is added to the page only when its
                        // key is new. An existing shared notice keeps its place and only takes the
                        // new record.
                        string key = ItemKey(item.Label, item.ReferenceId);
                        if (!sharedItems.TryGetValue(key, out existing))
                        {
                            sharedItems.Add(key, item);
                            ParentPage.Items.Add(item);
                        }
                        else
                            existing.Record = item.Record;
                    }
                }
            }
        }

        /// <summary>
        /// Stores each notice in sharedItems under its entity's key, replacing any earlier notice,
        /// and sets its owner. For Added, Modified or Removed records it then notifies each visible
        /// PageHost.
        /// </summary>
        public void UpdateItems(FileChangeNotice[] items)
        {
            foreach (FileChangeNotice item in items)
            {
                FileChangeSource record = item.Entity;
                string key = ItemKey(record.Label, record.ReferenceId);
                if (sharedItems.ContainsKey(key))
                    sharedItems[key] = item;
                else
                    sharedItems.Add(key, item);
                if (!FileSystemSyncView.IsInitialized)
                    item.Owner = ReferenceSource;
                else
                    item.Owner = FileSource;
                bool added = item.Record.Kind == ChangeKind.Added;
                bool modified = item.Record.Kind == ChangeKind.Modified;
                bool removed = item.Record.Kind == ChangeKind.Removed;
                if (added || modified || removed)
                {
                    // Hosts are held weakly so a closed host can be collected; its reference is
                    // then skipped. Adds and changes go to the host's visible current page, and
                    // removals go to the host itself.
                    foreach (WeakReference reference in Observers)
                    {
                        if (!reference.IsAlive || reference.Target == null)
                            continue;
                        PageHost host = reference.Target as PageHost;
                        if (host != null && host.IsVisible)
                        {
                            if (added || modified)
                            {
                                if (host.CurrentPage != null && host.CurrentPage.IsVisible)
                                    host.CurrentPage.NotifyChanged(item, added, modified);
                            }
                            else
                                host.NotifyRemoved(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only hidden notices, whose inserts were queued, are flagged IsDeleted, but every notice
        /// is recorded in removedItems. Adding the same notice twice records it twice.
        /// </summary>
        public void MarkRemoved(FileChangeNotice Item)
        {
            if (Item.IsHidden)
                Item.IsDeleted = true;
            if (removedItems == null)
                removedItems = new ObservableCollection<FileChangeNotice>();
            removedItems.Add(Item);
        }

        /// <summary>
        /// Marshals itself onto the UI thread because the items feed bound collections. Added
        /// records get a new notice. Any other record must already be in sharedItems; if one is
        /// not, it is skipped and the other records of this batch are still passed to UpdateItems.
        /// </summary>
        public void LoadRecords(RecordBase[] records)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new Action<RecordBase[]>(LoadRecords), new object[] { records });
                return;
            }
            List<FileChangeNotice> changed = new List<FileChangeNotice>();
            foreach (RecordBase record in records)
            {
                // Each record is cast to FileChange, so a record of any other type throws
                // InvalidCastException and ends the batch.
                FileChange change = (FileChange)record;
                FileChangeNotice item;
                // Added records always get a new notice, which UpdateItems then registers in
                // sharedItems.
                if (change.Kind == ChangeKind.Added)
                    item = new FileChangeNotice(change);
                else if (!sharedItems.TryGetValue(ItemKey(change.Label, change.ReferenceId), out item))
                    continue;
                // HasUpdates is static, so one batch marks updates for every view until a submit
                // or discard clears it.
                item.IsUpdated = true;
                FileChangeNotice.HasUpdates = true;
                changed.Add(item);
            }
            UpdateItems(changed.ToArray());
        }

        #endregion

        #region Query

        /// <summary>
        /// Assigns the filter to the static ActiveTable, which extends the shared filter, and
        /// returns the accumulated TableLabel. Calling it twice with different filters combines
        /// both conditions.
        /// </summary>
        public string GetKeyFor(FilterExpression filter)
        {
            ActiveTable = filter;
            return TableLabel;
        }

        public FileNode FindItem(string text)
        {
            return null;
        }

        public void Reload()
        {
            Reload(currentQuery);
        }

        /// <summary>
        /// Resets paging, applies the filter to the active source, counts the matches and derives
        /// the page count by ceiling division. Example: 23 items with pageSize 10 give 23 / 10 + 1
        /// = 3 pages, and 20 items give 2.
        /// </summary>
        public void Reload(FilterExpression filter)
        {
            ResetPages();
            if (!FileSystemSyncView.IsInitialized)
            {
                ReferenceSource.ApplyFilter(filter);
                itemCount = ReferenceSource.CountItems();
            }
            else
            {
                FileSource.ApplyFilter(filter);
                itemCount = FileSource.CountItems();
            }
            int total = itemCount;
            // With no filter and no items an empty page is added and counted, so the view shows
            // one page instead of none. A filter that matches nothing still gives 0 pages.
            if (filter == null && itemCount == 0)
            {
                AddEmptyPage();
                total = 1;
            }
            // Example: pageSize 10 and total 7 set the flag, and 10 also does.
            fitsOnOnePage = CurrentPageIndex >= total;
            // Goes through SetValue, whose property callback updates maxPageCount.
            SetValue(PageCountProperty, total / CurrentPageIndex + (total % CurrentPageIndex > 0 ? 1 : 0));
        }

        public void ApplySourceFilter()
        {
            if (!FileSystemSyncView.IsInitialized)
                ReferenceSource.ApplyFilter(currentQuery);
            else
                FileSource.ApplyFilter(currentQuery);
        }

        /// <summary>
        /// Clears the pages and the window and forgets ParentPage. In FileItemChange mode it first
        /// carries every unpinned notice from the pages into pendingItems, so unsaved additions
        /// come back on page 0 through MergePending. Page notices that are not carried over lose
        /// their Record.
        /// </summary>
        public void ResetPages()
        {
            SortableItemList11.Reset();
            if (!FileSystemSyncView.IsInitialized)
            {
                // Pending notices are cleared only when some page holds items; the loop below then
                // rebuilds the list from those pages.
                if (pendingItems == null)
                    pendingItems = new ObservableCollection<FileChangeNotice>();
                else if (pages.Any(p => p.Items.Count > 0))
                    pendingItems.Clear();
                foreach (SortableItemList11 page in pages)
                {
                    foreach (FileChangeNotice item in page.Items.Where(d => !d.IsPinned).ToArray())
                    {
                        if (!pendingItems.Contains(item))
                            pendingItems.Add(item);
                    }
                    foreach (FileChangeNotice item in page.Items)
                    {
                        if (!pendingItems.Contains(item))
                            item.Record = null;
                    }
                }
            }
            pages.Clear();
            allPagesLoaded = false;
            if (visiblePages != null)
                visiblePages.Clear();
            parentPage = null;
        }

        /// <summary>
        /// An index outside the loaded pages throws ArgumentOutOfRangeException. Pages past the
        /// current load are not fetched here.
        /// </summary>
        public IPageSource GetPage(int index)
        {
            return Pages[index];
        }

        /// <summary>
        /// Goes to FileSource in either mode. It adds the record only when that Source is an
        /// EntitySet holding loaded or assigned values.
        /// </summary>
        public void LinkItem(FileChangeNotice item)
        {
            FileSource.AttachToSet(item.Record as FileChange);
        }

        public void UnlinkItem(FileChangeNotice item)
        {
            FileSource.DetachFromSet(item.Record as FileChange);
        }

        /// <summary>
        /// Looks up the record by label and reference id in the active source. The notice keeps its
        /// old record when none is found, but it gets the source as owner either way.
        /// </summary>
        public void AttachItem(FileChangeNotice item, string label, string referenceId)
        {
            QuerySourceBase source = null;
            if (!FileSystemSyncView.IsInitialized)
                source = ReferenceSource;
            else
                source = FileSource;
            if (source != null)
            {
                FileChangeSource record = source.FindRecord(label, referenceId);
                if (record != null)
                    item.Record = record;
                item.Owner = source;
            }
        }

        /// <summary>
        /// Returns null when the source or the record is missing. Otherwise it returns the shared
        /// notice for that key, refreshed with the found record, or creates and registers one.
        /// </summary>
        public FileChangeNotice FindItem(string label, string referenceId)
        {
            QuerySourceBase source = null;
            if (!FileSystemSyncView.IsInitialized)
                source = ReferenceSource;
            else
                source = FileSource;
            if (source == null)
                return null;
            FileChangeSource record = source.FindRecord(label, referenceId);
            if (record == null)
                return null;
            FileChangeNotice item;
            string key = ItemKey(record.Label, record.ReferenceId);
            if (sharedItems.TryGetValue(key, out item))
                item.Record = record;
            else
            {
                item = new FileChangeNotice(record);
                sharedItems.Add(key, item);
            }
            item.Owner = source;
            return item;
        }

        /// <summary>
        /// Registers a new instance as FileSystemSyncView's current view. Without commit it clears
        /// the data context's FileChanges. With commit it enumerates PagedItems, which walks the
        /// window page by page, to commit each notice and clear its filters, then clears the
        /// context's pending flag. Either way the shared notice cache is emptied.
        /// </summary>
        public void SetAutoSave(bool commit)
        {
            FileSystemSyncView.CurrentView = new PagedFileView3();
            if (!commit)
                FileSystemVShellDataContext.Instance.FileChanges = null;
            else
            {
                foreach (FileChangeNotice item in PagedItems)
                {
                    item.Commit();
                    item.Filters = null;
                }
                FileSystemVShellDataContext.Instance.HasPendingChanges = false;
            }
            sharedItems.Clear();
        }

        #endregion

        #region Paging

        /// <summary>
        /// Loads pages until the loader reports none left, then returns every item of every page.
        /// It returns null when a source query fails.
        /// </summary>
        public IDocumentEntity[] GetDocuments()
        {
            if (referenceItems == null && fileItems == null)
                return new IDocumentEntity[0];
            List<FileChangeNotice> all = new List<FileChangeNotice>();
            bool ok = true;
            // A loader returns false when no more pages exist. Negating that sets allPagesLoaded
            // and ends the loop; a failure ends it through ok instead.
            while (!allPagesLoaded && ok)
                allPagesLoaded = !LoadMorePages(out ok);
            if (!ok)
                return null;
            foreach (SortableItemList11 page in pages)
                all.AddRange(page.Items);
            return all.ToArray();
        }

        /// <summary>
        /// Same loop as GetDocuments but with the deferred loader. The returned pages hold their
        /// queries and are filled only when AddPage is called on them.
        /// </summary>
        public IPageSource[] GetAllPages()
        {
            if (referenceItems == null && fileItems == null)
                return new IPageSource[0];
            List<SortableItemList11> all = new List<SortableItemList11>();
            bool ok = true;
            while (!allPagesLoaded && ok)
                allPagesLoaded = !LoadMorePagesDeferred(out ok);
            if (!ok)
                return null;
            foreach (SortableItemList11 page in pages)
                all.Add(page);
            return all.ToArray();
        }

        /// <summary>
        /// Advances the window by WindowOffset pages through the locked, dispatcher-bound variant
        /// and returns a snapshot of it. Returns null when loading failed.
        /// </summary>
        public IPageSource[] GetPagesWindow()
        {
            if (referenceItems == null && fileItems == null)
                return new IPageSource[0];
            bool ok;
            ShiftWindowLocked(WindowOffset, out ok);
            if (!ok)
                return null;
            return VisiblePages.ToArray();
        }

        /// <summary>
        /// Moves the window. A positive count appends the pages after the last visible one, loading
        /// batches until enough exist or none remain, and clips the count to what is available. A
        /// negative count goes to ShiftBack. The return value is the number of pages moved.
        /// </summary>
        public int ShiftWindow(int count, out bool ok)
        {
            ok = true;
            if (count == 0)
                return 0;
            if (count > 0)
            {
                int start = NextPageIndex();
                while (start + count > pages.Count && !allPagesLoaded && ok)
                    allPagesLoaded = !LoadMorePages(out ok);
                if (!ok)
                    return 0;
                // Example: window [0,1,2], count 3, five pages in total. start is 3, the count is
                // clipped to 2, pages 3 and 4 are added, and the trim below leaves [3,4].
                if (start + count > pages.Count)
                    count = pages.Count - start;
                for (int i = start; i < start + count; i++)
                    visiblePages.Add(pages[i]);
                // When new pages were appended after the old ones, dropping from the front leaves
                // exactly the count newest entries as the window.
                while (count > 0 && visiblePages.Count > count)
                    visiblePages.RemoveAt(0);
                // With nothing loaded at all, an empty page 0 is created and shown so the window
                // is not left empty.
                if (pages.Count == 0)
                    visiblePages.Add(AddEmptyPage());
                return count;
            }
            return ShiftBack(-count);
        }

        /// <summary>
        /// Forward variant used by GetPagesWindow. It loads with the deferred loader, appends
        /// through AppendToWindow, and holds a lock on this instance while it updates the pages.
        /// </summary>
        public int ShiftWindowLocked(int count, out bool ok)
        {
            ok = true;
            if (count == 0)
                return 0;
            // Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
            if (!Dispatcher.CheckAccess())
            {
                bool done = true;
                // The nested call runs on the dispatcher, where CheckAccess passes. Its out value
                // is copied back through the captured local.
                int moved = (int)Dispatcher.Invoke(new Func<int>(() => ShiftWindowLocked(count, out done)));
                ok = done;
                return moved;
            }
            lock (this)
            {
                if (count > 0)
                {
                    int start = NextPageIndex();
                    while (start + count > pages.Count && !allPagesLoaded && ok)
                        allPagesLoaded = !LoadMorePagesDeferred(out ok);
                    if (!ok)
                        return 0;
                    if (start + count > pages.Count)
                        count = pages.Count - start;
                    AppendToWindow(start, count);
                    return count;
                }
                return ShiftBack(-count);
            }
        }

        /// <summary>
        /// Prepends up to back pages before the first visible one, trims the window from the end to
        /// windowSize, and returns the negative number of pages moved. It needs a non-empty window
        /// because it reads visiblePages[0].
        /// </summary>
        private int ShiftBack(int back)
        {
            int first = visiblePages[0].PageCount;
            // Example: window [4,5,6] with back 6 clips back to 4. Pages 3, 2, 1 and 0 are
            // inserted one after another at the front, giving [0,1,2,3,4,5,6]; with windowSize 3
            // the trim leaves [0,1,2] and the method returns -4.
            if (back > first)
                back = first;
            for (int i = first - 1; i >= first - back; i--)
                visiblePages.Insert(0, pages[i]);
            while (visiblePages.Count > windowSize)
                visiblePages.RemoveAt(windowSize);
            return -back;
        }

        /// <summary>
        /// Creates a page numbered 0 with empty Items and PrimaryOrderedItems and appends it to
        /// pages. Its callers use it only when pages is empty, so the number matches its position.
        /// </summary>
        private SortableItemList11 AddEmptyPage()
        {
            SortableItemList11 page = new SortableItemList11();
            page.PageCount = 0;
            pages.Add(page);
            page.Items = new ObservableCollection<FileChangeNotice>();
            page.PrimaryOrderedItems = new ObservableCollection<FileChangeNotice>();
            return page;
        }

        /// <summary>
        /// Returns the index of the page after the last visible one, or 0 for a new or empty
        /// window. It creates the window collection on first use and, like the other window
        /// helpers, runs on the dispatcher thread.
        /// </summary>
        private int NextPageIndex()
        {
            if (!Dispatcher.CheckAccess())
                return (int)Dispatcher.Invoke(new GetPageIndexDelegate(NextPageIndex), null);
            int index = 0;
            if (visiblePages == null)
                visiblePages = new ObservableCollection<SortableItemList11>();
            else if (visiblePages.Count > 0)
                index = visiblePages[visiblePages.Count - 1].PageCount + 1;
            return index;
        }

        /// <summary>
        /// Same append and trim as the forward branch of ShiftWindow, marshalled onto the
        /// dispatcher thread because it changes visiblePages and may change pages.
        /// </summary>
        private void AppendToWindow(int start, int count)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new InsertPageDelegate(AppendToWindow), new object[] { start, count });
                return;
            }
            for (int i = start; i < start + count; i++)
                visiblePages.Add(pages[i]);
            while (count > 0 && visiblePages.Count > count)
                visiblePages.RemoveAt(0);
            if (pages.Count == 0)
                visiblePages.Add(AddEmptyPage());
        }

        /// <summary>
        /// True when the active source property yields null.
        /// </summary>
        private bool SourceMissing()
        {
            return FileSystemSyncView.IsInitialized && FileSource == null || !FileSystemSyncView.IsInitialized && ReferenceSource == null;
        }

        /// <summary>
        /// Wraps a record in a notice and adds it to the page unless the notice is flagged deleted.
        /// Pinned records reuse the shared notice for their key, refreshed with this record, so
        /// they appear as one object everywhere. Unpinned records get a new notice each time.
        /// </summary>
        private void AddRecord(SortableItemList11 page, FileChangeSource record)
        {
            FileChangeNotice item;
            if (record.IsPinned)
            {
                string key = ItemKey(record.Label, record.ReferenceId);
                if (sharedItems.TryGetValue(key, out item))
                    item.Record = record;
                else
                {
                    item = new FileChangeNotice(record);
                    sharedItems.Add(key, item);
                }
            }
            else
                item = new FileChangeNotice(record);
            item.Page = page;
            if (!FileSystemSyncView.IsInitialized)
                item.Owner = ReferenceSource;
            else
                item.Owner = FileSource;
            // A reused shared notice may already carry IsDeleted from MarkRemoved; it is then left
            // off the page.
            if (!item.IsDeleted)
                page.Items.Add(item);
        }

        /// <summary>
        /// Only page 0 takes pending notices. The pending collection itself becomes the page's
        /// SecondaryOrderedItems, so both references see later changes to it, and the non-deleted
        /// notices missing from Items are added to it.
        /// </summary>
        private void MergePending(SortableItemList11 page)
        {
            if (page.PageCount == 0 && pendingItems != null)
            {
                page.SecondaryOrderedItems = pendingItems;
                foreach (FileChangeNotice item in pendingItems)
                {
                    if (!item.IsDeleted && !page.Items.Contains(item))
                        page.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Eagerly loads up to pagesPerLoad pages after the last loaded one. Returns true when more
        /// pages may follow, and false when the source is missing, every counted page exists, a
        /// page comes back short or empty, or maxPageCount is reached.
        /// </summary>
        private bool LoadMorePages(out bool ok)
        {
            ok = true;
            // A failed query sets ok false and returns true. Callers stop on ok, so allPagesLoaded
            // stays false and the load can be retried.
            if (SourceMissing())
                return false;
            if (pages.Count == PageCount)
                return false;
            FileChangeSource anchor = null;
            // The anchor is the last record of the previous page, kept in its ViewOptions; the
            // first page queries with a null anchor, which applies no key filter.
            if (pages != null && pages.Count > 0)
                anchor = pages[pages.Count - 1].ViewOptions;
            int loaded = 0;
            while (loaded < pagesPerLoad)
            {
                List<FileChangeSource> records = new List<FileChangeSource>();
                if (!FileSystemSyncView.IsInitialized)
                {
                    IEnumerable<FileItemChange> found = ReferenceSource.QueryItems(anchor, out ok);
                    if (!ok)
                        return true;
                    // Where runs before Take, so deleted records do not use up any of the page's
                    // pageSize slots.
                    foreach (FileItemChange record in found.Where(d => !d.IsDeleted).Take(pageSize))
                        records.Add(record);
                }
                else
                {
                    IEnumerable<FileChange> found = FileSource.QueryItems(anchor, out ok);
                    if (!ok)
                        return true;
                    // Enumerating the FileChange query can throw. Any exception shows
                    // ForeignObjNullWarning, and the page is built from the records read before
                    // the failure.
                    try
                    {
                        foreach (FileChange record in found.Where(d => !d.IsDeleted).Take(pageSize))
                            records.Add(record);
                    }
                    catch
                    {
                        MessageBox.Show(StringResources.ForeignObjNullWarning);
                    }
                }
                if (records.Count == 0)
                    return false;
                SortableItemList11 page = new SortableItemList11();
                page.IsLoaded = true;
                // The page's PageCount is its position in pages, which the window logic reads as
                // the page index.
                page.PageCount = pages.Count;
                // The last record becomes the anchor for the next page in this batch and is stored
                // on this page for the next call.
                anchor = records[records.Count - 1];
                page.SortColumn = CurrentPageNumber;
                page.SavedSortDirections[CurrentPageNumber] = PageDirection;
                page.ItemAdded = viewContext;
                page.State = this;
                // FocusedItem and HoveredItem get new notices for the last and first record,
                // separate from the shared ones that AddRecord may reuse.
                page.FocusedItem = new FileChangeNotice(anchor);
                page.HoveredItem = new FileChangeNotice(records[0]);
                page.Items = new ObservableCollection<FileChangeNotice>();
                foreach (FileChangeSource record in records)
                    AddRecord(page, record);
                // Pending notices are merged before the page is added, so page 0 shows them as
                // soon as it becomes visible.
                MergePending(page);
                pages.Add(page);
                page.ViewOptions = anchor;
                loaded++;
                // A page shorter than pageSize means the source has no more records.
                if (records.Count < pageSize)
                    return false;
            }
            // Example: pagesPerLoad 3 and maxPageCount 10 with pages growing from 0 to 3 returns
            // true. When pages reaches 10 it returns false, and the caller sets allPagesLoaded.
            return loaded == pagesPerLoad && pages.Count < maxPageCount;
        }

        /// <summary>
        /// Deferred counterpart of LoadMorePages. Each page keeps its query in GroupCriteria
        /// (FileItemChange) or FilterCriteria (FileChange) instead of notices, and AddPage fills it
        /// later. The return value and the ok flag follow the same rules as LoadMorePages.
        /// </summary>
        private bool LoadMorePagesDeferred(out bool ok)
        {
            ok = true;
            if (SourceMissing())
                return false;
            if (pages.Count == PageCount)
                return false;
            FileChangeSource anchor = null;
            if (pages != null && pages.Count > 0)
                anchor = pages[pages.Count - 1].ViewOptions;
            int loaded = 0;
            while (loaded < pagesPerLoad)
            {
                int count = 0;
                // Page creation and appending are marshalled to the dispatcher thread, while the
                // source queries run on the calling thread.
                SortableItemList11 page = CreatePage();
                if (!FileSystemSyncView.IsInitialized)
                {
                    IEnumerable<FileItemChange> found = ReferenceSource.QueryItems(anchor, out ok);
                    if (!ok)
                        return true;
                    found = found.Where(d => !d.IsDeleted).Take(pageSize);
                    // FirstOrDefault checks for an empty page; the foreach below walks the query
                    // again to find the anchor and count the records.
                    if (found.FirstOrDefault() == null)
                        return false;
                    page.GroupCriteria = found;
                    foreach (FileItemChange record in found)
                    {
                        anchor = record;
                        count++;
                    }
                }
                else
                {
                    IEnumerable<FileChange> found = FileSource.QueryItems(anchor, out ok);
                    if (!ok)
                        return true;
                    found = found.Where(d => !d.IsDeleted).Take(pageSize);
                    if (found.FirstOrDefault() == null)
                        return false;
                    page.FilterCriteria = found;
                    foreach (FileChange record in found)
                    {
                        anchor = record;
                        count++;
                    }
                }
                // The anchor is set after AppendPage because it comes from the query just walked,
                // not from the page's items.
                AppendPage(page);
                page.ViewOptions = anchor;
                loaded++;
                if (count < pageSize)
                    return false;
            }
            return loaded == pagesPerLoad && pages.Count < maxPageCount;
        }

        private SortableItemList11 CreatePage()
        {
            if (!Dispatcher.CheckAccess())
                return (SortableItemList11)Dispatcher.Invoke(new CreatePageDelegate(CreatePage), null);
            return new SortableItemList11();
        }

        /// <summary>
        /// Sets the page's index, sort column, saved direction, item-added handler and owner, gives
        /// it an empty Items collection, and appends it. It does not set IsLoaded, which AddPage
        /// checks before filling the page.
        /// </summary>
        private void AppendPage(SortableItemList11 page)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new AddPageDelegate(AppendPage), new object[] { page });
                return;
            }
            page.PageCount = pages.Count;
            page.SortColumn = CurrentPageNumber;
            page.SavedSortDirections[CurrentPageNumber] = PageDirection;
            page.ItemAdded = viewContext;
            page.State = this;
            page.Items = new ObservableCollection<FileChangeNotice>();
            pages.Add(page);
        }

        /// <summary>
        /// Fills a deferred page once: it turns the stored query into notices through AddRecord and
        /// sets HoveredItem and FocusedItem to the first and last notice. It then merges pending
        /// notices if this is page 0. A page that is already loaded returns at once.
        /// </summary>
        public void AddPage(IPageSource page)
        {
            if (page.IsLoaded)
                return;
            SortableItemList11 target = page as SortableItemList11;
            // IsLoaded is set before the query runs, so a page without a stored query, or whose
            // enumeration failed, is not filled again.
            target.IsLoaded = true;
            List<FileChangeSource> records = new List<FileChangeSource>();
            if (!FileSystemSyncView.IsInitialized)
            {
                if (target.GroupCriteria == null)
                    return;
                foreach (FileItemChange record in target.GroupCriteria)
                    records.Add(record);
            }
            else
            {
                if (target.FilterCriteria == null)
                    return;
                // As in LoadMorePages, an exception during enumeration shows the warning and keeps
                // the records read so far.
                try
                {
                    foreach (FileChange record in target.FilterCriteria)
                        records.Add(record);
                }
                catch
                {
                    MessageBox.Show(StringResources.ForeignObjNullWarning);
                }
            }
            foreach (FileChangeSource record in records)
                AddRecord(target, record);
            if (target.Items.Count > 0)
            {
                target.HoveredItem = target.Items[0];
                target.FocusedItem = target.Items[target.Items.Count - 1];
            }
            MergePending(target);
        }

        #endregion

        #region Sorting helpers

        /// <summary>
        /// Adds one string sort key, picking the operator from what the sequence already is: ThenBy
        /// for an ordered query, OrderBy for any other IQueryable (keeping the expression), ThenBy
        /// with the compiled key for an ordered in-memory sequence, and OrderBy otherwise. Repeated
        /// calls build a multi-key sort.
        /// </summary>
        private static void SortBy<T>(ref IEnumerable<T> items, Expression<Func<T, string>> keySelector, bool ascending)
        {
            Func<T, string> key = keySelector.Compile();
            // The Expression.Type test is needed because LINQ query objects such as the result of
            // AsQueryable implement IOrderedQueryable even without an ordering. Only an expression
            // typed as an ordered query can take ThenBy.
            if (items is IOrderedQueryable<T> && (items as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
            {
                IOrderedQueryable<T> ordered = items as IOrderedQueryable<T>;
                items = ascending ? ordered.ThenBy(keySelector) : ordered.ThenByDescending(keySelector);
            }
            else if (items is IQueryable<T>)
            {
                IQueryable<T> query = items as IQueryable<T>;
                items = ascending ? query.OrderBy(keySelector) : query.OrderByDescending(keySelector);
            }
            else if (items is IOrderedEnumerable<T>)
            {
                IOrderedEnumerable<T> ordered = items as IOrderedEnumerable<T>;
                items = ascending ? ordered.ThenBy(key) : ordered.ThenByDescending(key);
            }
            else
                items = ascending ? items.OrderBy(key) : items.OrderByDescending(key);
        }

        /// <summary>
        /// Builds a key selector for a property of the record. It reuses the parameter and member
        /// path cached on the owner's sort context, so after a web-URL step the key reads through
        /// the linked object (d.Member.Property) instead of d.Property.
        /// </summary>
        private static void OrderByProperty<T>(AppendResult owner, Type itemType, string property, bool ascending, ref IEnumerable<T> items)
        {
            ParameterExpression parameter = owner.SortContext.CachedParameter ?? Expression.Parameter(itemType, "d");
            Expression source = owner.SortContext.CachedMemberSource ?? parameter;
            Expression<Func<T, string>> keySelector = Expression.Lambda(Expression.PropertyOrField(source, property), parameter) as Expression<Func<T, string>>;
            SortBy(ref items, keySelector, ascending);
        }

        /// <summary>
        /// Same as OrderByProperty but with the parameter and member source passed in by a web-URL
        /// step.
        /// </summary>
        private static void OrderByMember<T>(ParameterExpression parameter, Expression source, string property, bool ascending, ref IEnumerable<T> items)
        {
            Expression<Func<T, string>> keySelector = Expression.Lambda(Expression.PropertyOrField(source, property), parameter) as Expression<Func<T, string>>;
            SortBy(ref items, keySelector, ascending);
        }

        #endregion

        #region Query sources

        /// <summary>
        /// Base for the entity sources that adds record lookup by label and reference id.
        /// AttachItem and FindItem call that lookup through this type.
        /// </summary>
        public abstract class QuerySourceBase : IQueryCopy
        {
            public abstract FileChangeSource FindRecord(string label, string referenceId);

            public override string TypeName
            {
                get { return "_1465993203"; }
            }

            public override string UITypeName
            {
                get { return "_1465993203"; }
            }

            protected QuerySourceBase()
            {
            }
        }

        /// <summary>
        /// Sort context of the current-table node. It creates no filter. For column paths it adds
        /// one depth level and hands the call to the linked node's own context.
        /// </summary>
        public class ChildNodeSource : IQueryCopy
        {
            private FileNode[] selectedNames = null;

            public ChildNodeSource(FileNode[] nodes)
            {
                selectedNames = nodes;
            }

            public override string TypeName
            {
                get { return "_1465993203"; }
            }

            public override string UITypeName
            {
                get { return "_1465993203"; }
            }

            public override FilterExpression CreateFilter()
            {
                return null;
            }

            public override IQueryCopy Clone()
            {
                return new ChildNodeSource(selectedNames) { ParameterExpr = ParameterExpr };
            }

            /// <summary>
            /// Contributes an empty path segment that counts as a value and only increases the
            /// depth.
            /// </summary>
            public override string GetPath(RecordBase item, string Name, ref int depth, ref bool isKey, out bool hasValue, out bool ok)
            {
                ok = true;
                hasValue = true;
                depth = depth + 1;
                return "";
            }

            public override string GetPath(RecordBase item, FileNode node, ref int depth, ref bool isKey, out bool hasValue, out bool ok)
            {
                depth = depth + 1;
                return node.Linked.SortContext.GetPath(item, node.Linked, ref depth, ref isKey, out hasValue, out ok);
            }

            public override string GetPath(RecordBase item, FileNode node, bool Prefix, ref int depth, ref bool isKey, out bool hasValue, out bool ok)
            {
                depth = depth + 1;
                return node.Linked.SortContext.GetPath(item, node.Linked, Prefix, ref depth, ref isKey, out hasValue, out ok);
            }
        }

        /// <summary>
        /// Builds filtered, ordered queries over Source, which may be a LINQ to SQL Table or
        /// EntitySet, a List or another sequence. Instance fields hold the filter last applied. The
        /// static caches and shared filter exist once per closed ItemType, so FileChange and
        /// FileItemChange sources keep separate ones.
        /// </summary>
        public abstract class EntitySource<ItemType> : QuerySourceBase where ItemType : FileChangeSource
        {
            public abstract IEnumerable<ItemType> QueryItems(FileChangeSource anchor, out bool ok);

            /// <summary>
            /// Reassigned by FileSource and ReferenceSource on every read of those properties.
            /// </summary>
            public IEnumerable<ItemType> Source = null;
            /// <summary>
            /// Parameter used for key filters when no filter has been applied. It is kept so cached
            /// key expressions can be reused.
            /// </summary>
            protected ParameterExpression keyParameter = null;
            protected FilterExpression requestedFilter = null;
            protected FilterExpression appliedFilter = null;
            protected Expression<Func<ItemType, bool>> filterExpression = null;
            protected Func<ItemType, bool> filterPredicate = null;
            public string Title = "";

            /// <summary>
            /// Dictionary keys cannot be null, so this instance stands for 'no filter' in
            /// filterCache.
            /// </summary>
            private static FilterExpression emptyFilter = new FileWebUrlFilter();
            /// <summary>
            /// Each entry is an ArrayList of [expression, title, predicate] for one filter.
            /// </summary>
            protected static Dictionary<FilterExpression, ArrayList> filterCache = new Dictionary<FilterExpression, ArrayList>();
            /// <summary>
            /// Each entry is an ArrayList of [key expression, key predicate, parameter], keyed by
            /// the anchor's label and reference id plus the key text.
            /// </summary>
            protected static Dictionary<string, ArrayList> expressionCache = new Dictionary<string, ArrayList>();
            /// <summary>
            /// Combined ActiveTable filter built by BuildQueryLabel; null when no table filter is
            /// set.
            /// </summary>
            protected static Expression<Func<ItemType, bool>> sharedFilter = null;
            protected static Func<ItemType, bool> sharedPredicate = null;

            public EntitySource()
            {
            }

            /// <summary>
            /// Only these two kinds accept inserts and deletes; SourceIsReadOnly is built on this
            /// test.
            /// </summary>
            public bool IsQueryable
            {
                get { return Source is IQueryable<ItemType> || Source is List<ItemType>; }
            }

            public override FilterExpression CreateFilter()
            {
                return new FileWebUrlFilter();
            }

            /// <summary>
            /// Turns the anchor record into a predicate that restricts the query relative to it.
            /// With no anchor, as for the first page, both outputs stay null and ok stays true.
            /// Results are cached, but an entry is reused only when it was built over the same
            /// parameter object, because AndAlso cannot join bodies bound to different parameters.
            /// </summary>
            protected virtual void BuildKeyFilter(FileChangeSource anchor, string[] Keys, ParameterExpression parameter, out Expression<Func<ItemType, bool>> keyFilter, out Func<ItemType, bool> keyPredicate, out bool ok)
            {
                ok = true;
                keyFilter = null;
                keyPredicate = null;
                if (anchor == null)
                    return;
                string keyText = BuildKeyText(anchor, Keys, out ok);
                if (!ok)
                    return;
                string cacheKey = anchor.Label + "_" + anchor.ReferenceId + "_(" + keyText + ")";
                ArrayList cached = null;
                if (!expressionCache.TryGetValue(cacheKey, out cached) || cached[2] as ParameterExpression != parameter)
                {
                    FilterExpression filter = CreateFilter();
                    FilterExpression parsed = ParseInto(filter, keyText);
                    // Only a parse that returns the very filter passed in is accepted; otherwise
                    // the outputs stay null and no key filter is applied.
                    if (parsed != null && ReferenceEquals(parsed, filter))
                    {
                        string label;
                        Expression body = parsed.ToExpression(parameter, Expression.Constant(anchor), false, out label);
                        keyFilter = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                        keyPredicate = keyFilter.Compile();
                        if (cached == null)
                        {
                            cached = new ArrayList();
                            cached.Add(keyFilter);
                            cached.Add(keyPredicate);
                            cached.Add(parameter);
                            expressionCache.Add(cacheKey, cached);
                        }
                        else
                        {
                            cached[0] = keyFilter;
                            cached[1] = keyPredicate;
                            cached[2] = parameter;
                        }
                    }
                }
                else
                {
                    keyFilter = cached[0] as Expression<Func<ItemType, bool>>;
                    keyPredicate = cached[1] as Func<ItemType, bool>;
                }
            }

            /// <summary>
            /// Maps a key column name to a member path with the fixed root prefix, with Path
            /// holding any linked-member prefix set by GetLinkedPath. A null Dummy yields 'null'
            /// with hasValue false, and an unknown name sets ok false.
            /// </summary>
            public override string GetPath(RecordBase item, string Name, ref int depth, ref bool isKey, out bool hasValue, out bool ok)
            {
                hasValue = true;
                ok = true;
                ItemType target = ResolveItem(item, false);
                switch (Name)
                {
                    case "FileID":
                        isKey = true;
                        return "_2049591891." + Path + "Label";
                    case "ReferenceID":
                        isKey = true;
                        return "_2049591891." + Path + "ReferenceId";
                    case "Dumy":
                        isKey = true;
                        if (target.Dummy == null)
                        {
                            hasValue = false;
                            return "null";
                        }
                        return "_2049591891." + Path + "Dummy";
                    default:
                        ok = false;
                        return "";
                }
            }

            public override string GetPath(RecordBase item, FileNode column, ref int depth, ref bool isKey, out bool hasValue, out bool ok)
            {
                return GetPath(item, column, true, ref depth, ref isKey, out hasValue, out ok);
            }

            /// <summary>
            /// Prefix chooses whether the root prefix is included, and the web-URL columns recurse
            /// into their linked node. When the column's sort source is group-only, ResolveItem
            /// reads only the last segment of Path.
            /// </summary>
            public override string GetPath(RecordBase item, FileNode column, bool Prefix, ref int depth, ref bool isKey, out bool hasValue, out bool ok)
            {
                hasValue = true;
                ok = true;
                bool last = column.SortSource != null ? column.SortSource.IsGroupOnly : false;
                ItemType target = ResolveItem(item, last);
                switch (column.Name)
                {
                    case "FileID":
                        isKey = true;
                        return Prefix ? "_2049591891." + Path + "Label" : Path + "Label";
                    case "ReferenceID":
                        isKey = true;
                        return Prefix ? "_2049591891." + Path + "ReferenceId" : Path + "ReferenceId";
                    case "Dumy":
                        isKey = true;
                        if (target.Dummy == null)
                        {
                            hasValue = false;
                            return "null";
                        }
                        return Prefix ? "_2049591891." + Path + "Dummy" : Path + "Dummy";
                    case "FileWebUrl_FileID":
                        return GetLinkedPath(target, column, "WebUrlFileIdPath", Prefix, ref depth, ref isKey, out hasValue, out ok);
                    case "FileWebUrl_ReferenceID":
                        return GetLinkedPath(target, column, "WebUrlReferenceIdPath", Prefix, ref depth, ref isKey, out hasValue, out ok);
                    default:
                        ok = false;
                        return "";
                }
            }

            /// <summary>
            /// Sets the linked node's Path to this Path plus the member and a dot, asks it for an
            /// unprefixed path, then adds the root prefix if requested and a value exists. Example:
            /// Path '' and member 'WebUrlFileIdPath' give 'WebUrlFileIdPath.Label' for a FileID
            /// column. Returns null when there is no linked node or the nested lookup fails.
            /// </summary>
            private string GetLinkedPath(ItemType target, FileNode column, string member, bool Prefix, ref int depth, ref bool isKey, out bool hasValue, out bool ok)
            {
                hasValue = true;
                if (column.Linked == null)
                {
                    ok = false;
                    return null;
                }
                depth = depth + 1;
                column.Linked.SortContext.Path = Path + member + ".";
                string path = column.Linked.SortContext.GetPath(target, column.Linked, false, ref depth, ref isKey, out hasValue, out ok);
                if (Prefix && hasValue)
                    path = "_2049591891." + path;
                if (!ok)
                    return null;
                return path;
            }

            /// <summary>
            /// Follows Path by reflection from the record to the object the column reads. Example:
            /// Path 'A.B.' reads item.A and then .B; with last true only 'B' is read, directly from
            /// the item. A blank Path returns the item, and a final object that is not an ItemType
            /// gives null.
            /// </summary>
            protected ItemType ResolveItem(RecordBase item, bool last)
            {
                if (Path.Trim() == "")
                    return item as ItemType;
                string[] names = Path.TrimEnd('.').Split('.');
                object value = item;
                if (last)
                {
                    PropertyInfo property = value.GetType().GetProperty(names[names.Length - 1]);
                    value = property.GetValue(value, null);
                }
                else
                {
                    for (int i = 0; i < names.Length; i++)
                    {
                        PropertyInfo property = value.GetType().GetProperty(names[i]);
                        value = property.GetValue(value, null);
                    }
                }
                return value as ItemType;
            }

            public void ApplyFilter(FilterExpression filter)
            {
                ApplyFilter(filter, false);
            }

            /// <summary>
            /// Sets filterExpression, filterPredicate and Title for the given filter, with one
            /// cache entry per filter object. With force, the entry is rebuilt and replaces the
            /// cached one.
            /// </summary>
            public void ApplyFilter(FilterExpression filter, bool force)
            {
                requestedFilter = filter;
                ArrayList cached;
                FilterExpression key = filter != null ? filter : emptyFilter;
                if (force || !filterCache.TryGetValue(key, out cached))
                {
                    cached = new ArrayList();
                    Expression<Func<ItemType, bool>> lambda;
                    if (filter != null)
                    {
                        // The shared filter's parameter is reused so its body and this filter's
                        // body can be joined.
                        ParameterExpression parameter = sharedFilter == null ? Expression.Parameter(typeof(ItemType), "d") : sharedFilter.Parameters[0];
                        Expression body = filter.ToExpression(parameter, out Title);
                        lambda = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                    }
                    else
                        lambda = null;
                    if (sharedFilter == null)
                    {
                        filterExpression = lambda;
                        filterPredicate = filterExpression == null ? null : filterExpression.Compile();
                    }
                    else
                    {
                        ParameterExpression parameter = sharedFilter.Parameters[0];
                        // Builds (!d.IsHidden || shared) && filter. Records with IsHidden false
                        // pass whatever the table filter says; the others must also match it.
                        Expression visible = Expression.OrElse(Expression.Not(Expression.PropertyOrField(parameter, "IsHidden")), sharedFilter.Body);
                        Expression body = lambda != null ? Expression.AndAlso(visible, lambda.Body) : visible;
                        filterExpression = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                        filterPredicate = filterExpression.Compile();
                    }
                    cached.Add(filterExpression);
                    cached.Add(Title);
                    cached.Add(filterPredicate);
                    // Without force the key is known to be absent here. With force it may be
                    // present and is then overwritten.
                    if (!force || !filterCache.ContainsKey(key))
                        filterCache.Add(key, cached);
                    else
                        filterCache[key] = cached;
                }
                else
                {
                    filterExpression = cached[0] as Expression<Func<ItemType, bool>>;
                    Title = cached[1] as string;
                    filterPredicate = cached[2] as Func<ItemType, bool>;
                }
                appliedFilter = filter;
            }

            /// <summary>
            /// ANDs a filter onto this ItemType's shared filter, recompiles the predicate and
            /// returns the filter's label. It clears filterCache on every call because cached
            /// entries were built against the previous shared filter. A null filter removes the
            /// shared filter and returns an empty string.
            /// </summary>
            public static string BuildQueryLabel(FilterExpression filter)
            {
                if (filter == null)
                {
                    if (filterCache != null)
                        filterCache.Clear();
                    sharedFilter = null;
                    sharedPredicate = null;
                    return "";
                }
                if (filterCache != null)
                    filterCache.Clear();
                string label;
                if (sharedFilter == null)
                {
                    ParameterExpression parameter = Expression.Parameter(typeof(ItemType), "d");
                    Expression body = filter.ToExpression(parameter, true, out label);
                    sharedFilter = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                }
                else
                {
                    ParameterExpression parameter = sharedFilter.Parameters[0];
                    Expression body = filter.ToExpression(parameter, true, out label);
                    sharedFilter = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(sharedFilter.Body, body), parameter);
                }
                sharedPredicate = sharedFilter.Compile();
                return label;
            }

            public void RemoveCachedFilter(FilterExpression key)
            {
                filterCache.Remove(key);
            }

            /// <summary>
            /// Counts in the database for IQueryable sources using the expression, otherwise in
            /// memory with the compiled predicate. Any exception is shown in a message box and
            /// counted as 0. Reload then reports zero pages, or, without a filter, one empty page.
            /// </summary>
            public int CountItems()
            {
                try
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> query = Source.AsQueryable().Select(d => d);
                        return filterExpression == null ? query.Count() : query.Where(filterExpression).Count();
                    }
                    IEnumerable<ItemType> items = Source.Select(d => d);
                    return filterExpression == null ? items.Count() : items.Where(filterPredicate).Count();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return 0;
                }
            }

            /// <summary>
            /// A Table queues the insert until its DataContext submits, while a List gets the item
            /// at once. Other sources ignore the call.
            /// </summary>
            public void InsertOnSubmit(ItemType item)
            {
                if (IsQueryable)
                {
                    if (Source is Table<ItemType>)
                        (Source as Table<ItemType>).InsertOnSubmit(item);
                    else if (Source is List<ItemType>)
                        (Source as List<ItemType>).Add(item);
                }
            }

            /// <summary>
            /// Mirrors InsertOnSubmit: a Table queues the delete, a List removes the item at once,
            /// and other sources ignore the call.
            /// </summary>
            public void DeleteOnSubmit21(ItemType item)
            {
                if (IsQueryable)
                {
                    if (Source is Table<ItemType>)
                        (Source as Table<ItemType>).DeleteOnSubmit(item);
                    else if (Source is List<ItemType>)
                        (Source as List<ItemType>).Remove(item);
                }
            }

            /// <summary>
            /// Only an EntitySet that already has loaded or assigned values is changed; any other
            /// source is left as it is.
            /// </summary>
            public void AttachToSet(ItemType item)
            {
                EntitySet<ItemType> set = Source as EntitySet<ItemType>;
                if (set != null && set.HasLoadedOrAssignedValues)
                    set.Add(item);
            }

            public void DetachFromSet(ItemType item)
            {
                EntitySet<ItemType> set = Source as EntitySet<ItemType>;
                if (set != null && set.HasLoadedOrAssignedValues)
                    set.Remove(item);
            }

            /// <summary>
            /// Finds the one non-deleted record with the given label and reference id. When a
            /// shared filter is set it must also match: as an expression for IQueryable sources, as
            /// a compiled predicate otherwise. SingleOrDefault returns null for no match and throws
            /// for more than one.
            /// </summary>
            public override FileChangeSource FindRecord(string label, string referenceId)
            {
                ItemType found;
                if (sharedFilter == null)
                    found = Source.Where(d => d.Label == label && d.ReferenceId == referenceId && !d.IsDeleted).SingleOrDefault();
                else if (Source is IQueryable<ItemType>)
                    found = Source.AsQueryable().Where(d => d.Label == label && d.ReferenceId == referenceId && !d.IsDeleted).Where(sharedFilter).SingleOrDefault();
                else
                    found = Source.Where(d => d.Label == label && d.ReferenceId == referenceId && !d.IsDeleted).Where(sharedPredicate).SingleOrDefault();
                return found;
            }

            /// <summary>
            /// Orders the whole source by one key in the query context's direction. IQueryable
            /// sources keep the expression so the sort runs in the database.
            /// </summary>
            protected IEnumerable<ItemType> OrderSource(Expression<Func<ItemType, string>> keySelector)
            {
                if (Source is IQueryable<ItemType>)
                    return QueryContext.Ascending ? Source.AsQueryable().OrderBy(keySelector) : Source.AsQueryable().OrderByDescending(keySelector);
                Func<ItemType, string> key = keySelector.Compile();
                return QueryContext.Ascending ? Source.OrderBy(key) : Source.OrderByDescending(key);
            }

            /// <summary>
            /// Applies the linked node's sort, then appends sorts for the criteria columns named in
            /// keys that are not group-only and not already among the child nodes, and finally
            /// narrows by the anchor. Example: FileIdSource orders by Label, and keys
            /// ['ReferenceID'] add ReferenceId as a secondary order when the criteria hold such a
            /// column.
            /// </summary>
            protected IEnumerable<ItemType> QueryByKeys(FileChangeSource anchor, string[] keys, IEnumerable<ItemType> items, out bool ok)
            {
                ok = true;
                if (QueryContext.Linked != null)
                {
                    QueryContext.Linked.ItemAppender.ApplySort<ItemType>(ref items, out ok);
                    if (!ok)
                        return null;
                }
                if (keys != null && keys.Length > 0)
                {
                    FileNode[] childNodes = QueryContext.ChildNodes;
                    foreach (FileNode column in QueryContext.Criteria.Where(d => keys.Contains(d.Name)))
                    {
                        if (column.IsGroupOnly || column.SortSource != null && column.SortSource.IsGroupOnly)
                            continue;
                        bool shown = false;
                        foreach (FileNode child in childNodes)
                        {
                            if (child.Name == column.Name)
                            {
                                shown = true;
                                break;
                            }
                        }
                        if (!shown)
                        {
                            AppendResult appended;
                            column.ItemAppender.Append<ItemType>(ref items, QueryContext.Ascending, out appended, out ok);
                            if (!ok)
                                return null;
                        }
                    }
                }
                return FilterByAnchor(anchor, keys, items, out ok);
            }

            /// <summary>
            /// Starts from an unordered projection of Source and appends the context's own sort,
            /// then the linked sort of the step it returned, then each node's sort in order. It
            /// finally narrows by the anchor, using the node names as key columns.
            /// </summary>
            protected IEnumerable<ItemType> QueryByNodes(FileChangeSource anchor, FileNode[] nodes, out bool ok)
            {
                ok = true;
                IEnumerable<ItemType> items;
                if (Source is IQueryable<ItemType>)
                    items = Source.AsQueryable().Select(d => d);
                else
                    items = Source.Select(d => d);
                AppendResult appended;
                QueryContext.ItemAppender.Append<ItemType>(ref items, QueryContext.Ascending, out appended, out ok);
                if (!ok)
                    return null;
                if (appended != null && appended.Linked != null)
                {
                    appended.Linked.ApplySort<ItemType>(ref items, out ok);
                    if (!ok)
                        return null;
                }
                if (nodes != null && nodes.Length > 0)
                {
                    foreach (FileNode node in nodes)
                    {
                        node.ItemAppender.Append<ItemType>(ref items, QueryContext.Ascending, out appended, out ok);
                        if (!ok)
                            return null;
                    }
                }
                List<string> names = new List<string>();
                if (nodes != null)
                foreach (FileNode node in nodes)
                    names.Add(node.Name);
                return FilterByAnchor(anchor, names.ToArray(), items, out ok);
            }

            /// <summary>
            /// Combines the anchor key filter with the applied filter. The key filter is built over
            /// the applied filter's parameter, or over the cached keyParameter, so the two bodies
            /// can be joined with AndAlso. IQueryable input gets the expression and in-memory input
            /// gets compiled predicates; with no anchor and no filter the items pass through
            /// unchanged.
            /// </summary>
            protected IEnumerable<ItemType> FilterByAnchor(FileChangeSource anchor, string[] keys, IEnumerable<ItemType> items, out bool ok)
            {
                Expression<Func<ItemType, bool>> keyFilter;
                Func<ItemType, bool> keyPredicate;
                Func<ItemType, bool> combined = null;
                ParameterExpression parameter;
                if (filterExpression != null)
                    parameter = filterExpression.Parameters[0];
                else
                {
                    if (keyParameter == null)
                        keyParameter = Expression.Parameter(typeof(ItemType), "d");
                    parameter = keyParameter;
                }
                BuildKeyFilter(anchor, keys, parameter, out keyFilter, out keyPredicate, out ok);
                if (!ok)
                    return null;
                if (filterExpression != null)
                {
                    if (keyFilter != null)
                    {
                        keyFilter = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(keyFilter.Body, filterExpression.Body), parameter);
                        // The in-memory path calls the two separately compiled predicates one
                        // after the other instead of compiling the joined expression.
                        combined = d => keyPredicate(d) && filterPredicate(d);
                    }
                    else
                    {
                        // With no anchor, only the applied filter narrows the sequence.
                        keyFilter = filterExpression;
                        keyPredicate = filterPredicate;
                    }
                }
                if (keyFilter != null)
                {
                    if (items is IQueryable<ItemType>)
                        items = items.AsQueryable().Where(keyFilter);
                    else
                        items = items.Where(combined != null ? combined : keyPredicate);
                }
                return items;
            }
        }

        /// <summary>
        /// Source whose base order is Label, with selectedNames as its key columns for QueryByKeys.
        /// </summary>
        public class FileIdSource<ItemType> : EntitySource<ItemType> where ItemType : FileChangeSource
        {
            protected string[] selectedNames = null;

            public FileIdSource(string[] keys)
            {
                selectedNames = keys;
            }

            public override IQueryCopy Clone()
            {
                return new FileIdSource<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
            }

            public override IEnumerable<ItemType> QueryItems(FileChangeSource anchor, out bool ok)
            {
                return QueryByKeys(anchor, selectedNames, OrderSource(d => d.Label), out ok);
            }
        }

        /// <summary>
        /// Source whose base order is ReferenceId; otherwise it works like FileIdSource.
        /// </summary>
        public class ReferenceIdSource<ItemType> : EntitySource<ItemType> where ItemType : FileChangeSource
        {
            protected string[] selectedNames = null;

            public ReferenceIdSource(string[] keys)
            {
                selectedNames = keys;
            }

            public override IQueryCopy Clone()
            {
                return new ReferenceIdSource<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
            }

            public override IEnumerable<ItemType> QueryItems(FileChangeSource anchor, out bool ok)
            {
                return QueryByKeys(anchor, selectedNames, OrderSource(d => d.ReferenceId), out ok);
            }
        }

        /// <summary>
        /// Source whose base order is Dummy; BuildNodes gives it both key columns.
        /// </summary>
        public class DummySource<ItemType> : EntitySource<ItemType> where ItemType : FileChangeSource
        {
            protected string[] selectedNames = null;

            public DummySource(string[] keys)
            {
                selectedNames = keys;
            }

            public override IQueryCopy Clone()
            {
                return new DummySource<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
            }

            public override IEnumerable<ItemType> QueryItems(FileChangeSource anchor, out bool ok)
            {
                return QueryByKeys(anchor, selectedNames, OrderSource(d => d.Dummy), out ok);
            }
        }

        /// <summary>
        /// Source for a web-URL node. It queries through QueryByNodes with the key nodes it was
        /// built with.
        /// </summary>
        public class NodeSource<ItemType> : EntitySource<ItemType> where ItemType : FileChangeSource
        {
            protected FileNode[] selectedNames = null;

            public NodeSource(FileNode[] nodes)
            {
                selectedNames = nodes;
            }

            public override string TypeName
            {
                get { return "__686863125"; }
            }

            public override string UITypeName
            {
                get { return "_1465993203"; }
            }

            public override IQueryCopy Clone()
            {
                return new NodeSource<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
            }

            public override IEnumerable<ItemType> QueryItems(FileChangeSource anchor, out bool ok)
            {
                return QueryByNodes(anchor, selectedNames, out ok);
            }
        }

        /// <summary>
        /// Runs the same QueryByNodes query as NodeSource; BuildNodes uses it for the second
        /// web-URL node.
        /// </summary>
        public class NodeListSource<ItemType> : EntitySource<ItemType> where ItemType : FileChangeSource
        {
            protected FileNode[] selectedNames = null;

            public NodeListSource(FileNode[] nodes)
            {
                selectedNames = nodes;
            }

            public override string TypeName
            {
                get { return "__686863125"; }
            }

            public override string UITypeName
            {
                get { return "_1465993203"; }
            }

            public override IQueryCopy Clone()
            {
                return new NodeListSource<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
            }

            public override IEnumerable<ItemType> QueryItems(FileChangeSource anchor, out bool ok)
            {
                return QueryByNodes(anchor, selectedNames, out ok);
            }
        }

        #endregion

        #region Sort appenders

        /// <summary>
        /// Sort step for the Label member, under the column name FileID. Next is fixed at null, so
        /// ApplySort applies this key and then only the sort of the step linked to it.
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

            public override AppendResult CreateNew()
            {
                return new FileIdOrder<ItemType>();
            }

            public override string Name
            {
                get { return "FileID"; }
            }

            public override string Property
            {
                get { return "Label"; }
            }

            public override AppendResult Next
            {
                get { return null; }
                set { }
            }

            public override void ApplySort<T>(ref IEnumerable<T> Enum, out bool ok)
            {
                AppendResult next;
                Append(ref Enum, out next, out ok);
                // Append returns this instance as its result, so next.Linked is this step's own
                // linked step.
                if (next.Linked != null && ok)
                    next.Linked.ApplySort(ref Enum, out ok);
            }

            public override void Append<T>(ref IEnumerable<T> Enum, out AppendResult result, out bool ok)
            {
                Append(ref Enum, null, out result, out ok);
            }

            /// <summary>
            /// A null ascending falls back to DefaultAscending.
            /// </summary>
            public override void Append<T>(ref IEnumerable<T> Enum, bool? ascending, out AppendResult result, out bool ok)
            {
                ok = true;
                result = this;
                OrderByProperty(this, typeof(ItemType), "Label", ascending ?? DefaultAscending, ref Enum);
            }

            /// <summary>
            /// Used when reached through a web-URL step. It records the parameter and sorts by
            /// Label read from the given member expression, for example d.WebUrlFileIdPath.Label.
            /// </summary>
            public override void Append<T>(ParameterExpression parameter, Expression source, ref IEnumerable<T> Enum, bool? ascending, out AppendResult result, out bool ok)
            {
                ok = true;
                result = this;
                SortContext.CachedParameter = parameter;
                OrderByMember(parameter, source, "Label", ascending ?? DefaultAscending, ref Enum);
            }

            /// <summary>
            /// Lists the steps that may follow this one: the ReferenceID and Dumy orders, the two
            /// web-URL steps in FileChange mode, and, unless default sorting is off, the first
            /// GroupMarker among the sort source's criteria.
            /// </summary>
            protected override void BuildItems()
            {
                List<AppendResult> list = new List<AppendResult>(new AppendResult[]
                {
                    new ReferenceIdOrder<ItemType>(false, false, false, false),
                    new DummyOrder<ItemType>(true, false, false, false)
                });
                if (FileSystemSyncView.IsInitialized)
                {
                    list.AddRange(new AppendResult[]
                    {
                        new WebUrlFileIdStep<ItemType>(false, false, false),
                        new WebUrlReferenceIdStep<ItemType>(false, false, false)
                    });
                }
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in list)
                        item.DisableDefaultSort = false;
                    if (SortSource != null)
                    {
                        foreach (AppendResult criterion in SortSource.Criteria)
                        {
                            if (criterion is GroupMarker)
                            {
                                list.Add(criterion);
                                break;
                            }
                        }
                    }
                }
                Items = list.ToArray();
            }
        }

        /// <summary>
        /// Sort step for the ReferenceId member, under the column name ReferenceID; it follows the
        /// same pattern as FileIdOrder.
        /// </summary>
        public class ReferenceIdOrder<ItemType> : AppendResult
        {
            public ReferenceIdOrder()
            {
            }

            public ReferenceIdOrder(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }

            public ReferenceIdOrder(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            public override AppendResult CreateNew()
            {
                return new ReferenceIdOrder<ItemType>();
            }

            public override string Name
            {
                get { return "ReferenceID"; }
            }

            public override string Property
            {
                get { return "ReferenceId"; }
            }

            public override AppendResult Next
            {
                get { return null; }
                set { }
            }

            public override void ApplySort<T>(ref IEnumerable<T> Enum, out bool ok)
            {
                AppendResult next;
                Append(ref Enum, out next, out ok);
                if (next.Linked != null && ok)
                    next.Linked.ApplySort(ref Enum, out ok);
            }

            public override void Append<T>(ref IEnumerable<T> Enum, out AppendResult result, out bool ok)
            {
                Append(ref Enum, null, out result, out ok);
            }

            public override void Append<T>(ref IEnumerable<T> Enum, bool? ascending, out AppendResult result, out bool ok)
            {
                ok = true;
                result = this;
                OrderByProperty(this, typeof(ItemType), "ReferenceId", ascending ?? DefaultAscending, ref Enum);
            }

            public override void Append<T>(ParameterExpression parameter, Expression source, ref IEnumerable<T> Enum, bool? ascending, out AppendResult result, out bool ok)
            {
                ok = true;
                result = this;
                SortContext.CachedParameter = parameter;
                OrderByMember(parameter, source, "ReferenceId", ascending ?? DefaultAscending, ref Enum);
            }

            /// <summary>
            /// Offers the FileID and Dumy orders as next steps, plus the web-URL steps and group
            /// marker under the same conditions as FileIdOrder.
            /// </summary>
            protected override void BuildItems()
            {
                List<AppendResult> list = new List<AppendResult>(new AppendResult[]
                {
                    new FileIdOrder<ItemType>(false, false, false, false),
                    new DummyOrder<ItemType>(true, false, false, false)
                });
                if (FileSystemSyncView.IsInitialized)
                {
                    list.AddRange(new AppendResult[]
                    {
                        new WebUrlFileIdStep<ItemType>(false, false, false),
                        new WebUrlReferenceIdStep<ItemType>(false, false, false)
                    });
                }
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in list)
                        item.DisableDefaultSort = false;
                    if (SortSource != null)
                    {
                        foreach (AppendResult criterion in SortSource.Criteria)
                        {
                            if (criterion is GroupMarker)
                            {
                                list.Add(criterion);
                                break;
                            }
                        }
                    }
                }
                Items = list.ToArray();
            }
        }

        /// <summary>
        /// Sort step for the Dummy member, under the column name Dumy; it follows the same pattern
        /// as FileIdOrder.
        /// </summary>
        public class DummyOrder<ItemType> : AppendResult
        {
            public DummyOrder()
            {
            }

            public DummyOrder(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }

            public DummyOrder(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            public override AppendResult CreateNew()
            {
                return new DummyOrder<ItemType>();
            }

            public override string Name
            {
                get { return "Dumy"; }
            }

            public override string Property
            {
                get { return "Dummy"; }
            }

            public override AppendResult Next
            {
                get { return null; }
                set { }
            }

            public override void ApplySort<T>(ref IEnumerable<T> Enum, out bool ok)
            {
                AppendResult next;
                Append(ref Enum, out next, out ok);
                if (next.Linked != null && ok)
                    next.Linked.ApplySort(ref Enum, out ok);
            }

            public override void Append<T>(ref IEnumerable<T> Enum, out AppendResult result, out bool ok)
            {
                Append(ref Enum, null, out result, out ok);
            }

            public override void Append<T>(ref IEnumerable<T> Enum, bool? ascending, out AppendResult result, out bool ok)
            {
                ok = true;
                result = this;
                OrderByProperty(this, typeof(ItemType), "Dummy", ascending ?? DefaultAscending, ref Enum);
            }

            public override void Append<T>(ParameterExpression parameter, Expression source, ref IEnumerable<T> Enum, bool? ascending, out AppendResult result, out bool ok)
            {
                ok = true;
                result = this;
                SortContext.CachedParameter = parameter;
                OrderByMember(parameter, source, "Dummy", ascending ?? DefaultAscending, ref Enum);
            }

            /// <summary>
            /// Offers the FileID and ReferenceID orders as next steps, plus the web-URL steps and
            /// group marker under the same conditions as FileIdOrder.
            /// </summary>
            protected override void BuildItems()
            {
                List<AppendResult> list = new List<AppendResult>(new AppendResult[]
                {
                    new FileIdOrder<ItemType>(false, false, false, false),
                    new ReferenceIdOrder<ItemType>(false, false, false, false)
                });
                if (FileSystemSyncView.IsInitialized)
                {
                    list.AddRange(new AppendResult[]
                    {
                        new WebUrlFileIdStep<ItemType>(false, false, false),
                        new WebUrlReferenceIdStep<ItemType>(false, false, false)
                    });
                }
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in list)
                        item.DisableDefaultSort = false;
                    if (SortSource != null)
                    {
                        foreach (AppendResult criterion in SortSource.Criteria)
                        {
                            if (criterion is GroupMarker)
                            {
                                list.Add(criterion);
                                break;
                            }
                        }
                    }
                }
                Items = list.ToArray();
            }
        }

        /// <summary>
        /// Group-only step that sorts by a member of the object reached through WebUrlFileIdPath.
        /// It adds no key itself: Append extends the member path and hands it to Next. With no Next
        /// it returns a null result and leaves the sequence as it is.
        /// </summary>
        public class WebUrlFileIdStep<ItemType> : AppendResult
        {
            private AppendResult next = null;
            protected FileListControl nodeList = null;

            public WebUrlFileIdStep()
            {
                IsGroupOnly = true;
                DisableDefaultSort = false;
            }

            public WebUrlFileIdStep(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsGroupOnly = true;
                IsNegated = isNegated;
                DisableDefaultSort = false;
            }

            public override AppendResult CreateNew()
            {
                return new WebUrlFileIdStep<ItemType>();
            }

            /// <summary>
            /// The clone shares the same node list as the original.
            /// </summary>
            public override AppendResult Clone()
            {
                AppendResult copy = base.Clone();
                (copy as WebUrlFileIdStep<ItemType>).nodeList = nodeList;
                return copy;
            }

            public override string Name
            {
                get { return "FileWebUrl_FileID"; }
            }

            public override string Property
            {
                get { return "WebUrlFileIdPath"; }
            }

            public override AppendResult Next
            {
                get { return next; }
                set { next = value; }
            }

            public override void ApplySort<T>(ref IEnumerable<T> Enum, out bool ok)
            {
                AppendResult result;
                Append(ref Enum, out result, out ok);
                if (result != null && result.Linked != null && ok)
                    result.Linked.ApplySort(ref Enum, out ok);
            }

            public override void Append<T>(ref IEnumerable<T> Enum, out AppendResult result, out bool ok)
            {
                Append(ref Enum, null, out result, out ok);
            }

            /// <summary>
            /// Example: at the root, parameter d gives the member d.WebUrlFileIdPath, and a
            /// FileIdOrder as Next then sorts by d.WebUrlFileIdPath.Label. The parameter and member
            /// are also cached on Next's context so OrderByProperty can rebuild the same path
            /// later.
            /// </summary>
            public override void Append<T>(ref IEnumerable<T> Enum, bool? ascending, out AppendResult result, out bool ok)
            {
                ok = true;
                result = null;
                if (Next != null)
                {
                    ParameterExpression parameter = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
                    Expression member = Expression.PropertyOrField(SortContext.CachedMemberSource ?? parameter, "WebUrlFileIdPath");
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = member;
                    Next.Append(parameter, member, ref Enum, ascending, out result, out ok);
                }
            }

            /// <summary>
            /// Nested use: source already points at a linked object, so the path grows by one more
            /// WebUrlFileIdPath level before Next appends its key.
            /// </summary>
            public override void Append<T>(ParameterExpression parameter, Expression source, ref IEnumerable<T> Enum, bool? ascending, out AppendResult result, out bool ok)
            {
                ok = true;
                result = null;
                if (Next != null)
                {
                    SortContext.CachedParameter = parameter;
                    SortContext.CachedMemberSource = source;
                    source = Expression.PropertyOrField(source, "WebUrlFileIdPath");
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = source;
                    Next.Append(parameter, source, ref Enum, ascending, out result, out ok);
                }
            }

            /// <summary>
            /// Offers every node of a new FileListControl, built with its current-table node, as a
            /// possible next step, in SortedItems order and with default sorting enabled.
            /// </summary>
            protected override void BuildItems()
            {
                nodeList = new FileListControl();
                nodeList.BuildNodes(true);
                List<AppendResult> list = new List<AppendResult>();
                foreach (FileNode node in nodeList.SortedItems)
                {
                    list.Add(node.ItemAppender);
                    node.ItemAppender.DisableDefaultSort = false;
                }
                Items = list.ToArray();
            }
        }

        /// <summary>
        /// Same group-only step as WebUrlFileIdStep, but the path goes through
        /// WebUrlReferenceIdPath.
        /// </summary>
        public class WebUrlReferenceIdStep<ItemType> : AppendResult
        {
            private AppendResult next = null;
            protected FileListControl nodeList = null;

            public WebUrlReferenceIdStep()
            {
                IsGroupOnly = true;
                DisableDefaultSort = false;
            }

            public WebUrlReferenceIdStep(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsGroupOnly = true;
                IsNegated = isNegated;
                DisableDefaultSort = false;
            }

            public override AppendResult CreateNew()
            {
                return new WebUrlReferenceIdStep<ItemType>();
            }

            public override AppendResult Clone()
            {
                AppendResult copy = base.Clone();
                (copy as WebUrlReferenceIdStep<ItemType>).nodeList = nodeList;
                return copy;
            }

            public override string Name
            {
                get { return "FileWebUrl_ReferenceID"; }
            }

            public override string Property
            {
                get { return "WebUrlReferenceIdPath"; }
            }

            public override AppendResult Next
            {
                get { return next; }
                set { next = value; }
            }

            public override void ApplySort<T>(ref IEnumerable<T> Enum, out bool ok)
            {
                AppendResult result;
                Append(ref Enum, out result, out ok);
                if (result != null && result.Linked != null && ok)
                    result.Linked.ApplySort(ref Enum, out ok);
            }

            public override void Append<T>(ref IEnumerable<T> Enum, out AppendResult result, out bool ok)
            {
                Append(ref Enum, null, out result, out ok);
            }

            /// <summary>
            /// Example: parameter d gives d.WebUrlReferenceIdPath, and Next appends its own member,
            /// for instance d.WebUrlReferenceIdPath.ReferenceId.
            /// </summary>
            public override void Append<T>(ref IEnumerable<T> Enum, bool? ascending, out AppendResult result, out bool ok)
            {
                ok = true;
                result = null;
                if (Next != null)
                {
                    ParameterExpression parameter = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
                    Expression member = Expression.PropertyOrField(SortContext.CachedMemberSource ?? parameter, "WebUrlReferenceIdPath");
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = member;
                    Next.Append(parameter, member, ref Enum, ascending, out result, out ok);
                }
            }

            public override void Append<T>(ParameterExpression parameter, Expression source, ref IEnumerable<T> Enum, bool? ascending, out AppendResult result, out bool ok)
            {
                ok = true;
                result = null;
                if (Next != null)
                {
                    SortContext.CachedParameter = parameter;
                    SortContext.CachedMemberSource = source;
                    source = Expression.PropertyOrField(source, "WebUrlReferenceIdPath");
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = source;
                    Next.Append(parameter, source, ref Enum, ascending, out result, out ok);
                }
            }

            /// <summary>
            /// Builds the same set of next steps as WebUrlFileIdStep.BuildItems.
            /// </summary>
            protected override void BuildItems()
            {
                nodeList = new FileListControl();
                nodeList.BuildNodes(true);
                List<AppendResult> list = new List<AppendResult>();
                foreach (FileNode node in nodeList.SortedItems)
                {
                    list.Add(node.ItemAppender);
                    node.ItemAppender.DisableDefaultSort = false;
                }
                Items = list.ToArray();
            }
        }

        /// <summary>
        /// Group-only marker step that resets the member path. It passes the parameter to Next with
        /// no member source, so Next sorts on the record's own members again.
        /// </summary>
        public class CurrentTableStep<ItemType> : GroupMarker
        {
            private AppendResult next = null;

            public CurrentTableStep()
            {
                IsGroupOnly = true;
            }

            public override string TypeName
            {
                get { return "_1465993203"; }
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
                get { return next; }
                set { next = value; }
            }

            public override AppendResult CreateNew()
            {
                return new CurrentTableStep<ItemType>();
            }

            public override void ApplySort<T>(ref IEnumerable<T> Enum, out bool ok)
            {
                AppendResult result;
                Append(ref Enum, out result, out ok);
                if (result != null && result.Linked != null && ok)
                    result.Linked.ApplySort(ref Enum, out ok);
            }

            public override void Append<T>(ref IEnumerable<T> Enum, out AppendResult result, out bool ok)
            {
                Append(ref Enum, null, out result, out ok);
            }

            public override void Append<T>(ref IEnumerable<T> Enum, bool? ascending, out AppendResult result, out bool ok)
            {
                ok = true;
                result = null;
                if (Next != null)
                {
                    Next.SortContext.CachedParameter = SortContext.CachedParameter;
                    // Clearing CachedMemberSource makes OrderByProperty fall back to the bare
                    // parameter, dropping any web-URL path set by an earlier step.
                    Next.SortContext.CachedMemberSource = null;
                    Next.Append(ref Enum, ascending, out result, out ok);
                }
            }

            public override void Append<T>(ParameterExpression parameter, Expression source, ref IEnumerable<T> Enum, bool? ascending, out AppendResult result, out bool ok)
            {
                ok = true;
                result = null;
                if (Next != null)
                {
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = null;
                    Next.Append(ref Enum, ascending, out result, out ok);
                }
            }

            /// <summary>
            /// Offers no next steps; Items is left unchanged.
            /// </summary>
            protected override void BuildItems()
            {
            }
        }

        #endregion

        /// <summary>
        /// Delegate types used to marshal the paging helpers onto the dispatcher thread through
        /// Dispatcher.Invoke.
        /// </summary>
        private delegate SortableItemList11 CreatePageDelegate();
        private delegate int GetPageIndexDelegate();
        private delegate void InsertPageDelegate(int start, int count);
        private delegate void AddPageDelegate(SortableItemList11 page);
    }
}
