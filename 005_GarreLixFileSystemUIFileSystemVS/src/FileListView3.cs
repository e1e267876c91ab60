/*
 * Presents file-entry records as a paged, filterable document that WPF can bind to. Title, name
 * and description, page count and loading state live in dependency properties, while page size,
 * window, paging flags and cached nodes are plain fields. BuildRows fills a fixed list of FileNode
 * rows, each pairing a query over FileEntry13 with a column or layout object and a number. The
 * filter criteria are built lazily against fixed positions in that list, so BuildRows must run
 * before the first criterion is read. UpdateFilter joins the active criteria into one expression,
 * parses it, installs the result as CurrentSettings and then raises Cleared.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using System.Xml.Linq;
using System.Data.Linq;
using System.Collections;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView3 : DependencyObject, IPagedDocument
    {
        /// <summary>
        /// Backs Pages; HasPreviousPage and HasNextPage compare its Count against the page markers.
        /// </summary>
        private ObservableCollection<DocumentPage2> pages;
        /// <summary>
        /// Backs LoadedPages and stays null after construction, so both paging flags report false
        /// until a marker collection is assigned.
        /// </summary>
        private ObservableCollection<DocumentPage2> pageMarkers;
        /// <summary>
        /// Each handler delegate is created once in the constructor and kept here, so the object
        /// holds one delegate instance per handler for its whole lifetime.
        /// </summary>
        private DataChangedHandler dataChangedHandler;
        private DataRefreshHandler dataRefreshHandler;
        private DataSavedHandler dataSavedHandler;
        private AlertChangedHandler dataDeletedHandler;
        private DataInsertedHandler dataInsertedHandler;
        private DataUpdatedHandler dataUpdatedHandler;
        private static string labelText;

        /// <summary>
        /// Maps to minItemsPerPage (default 10) with no range check, so zero or negative values are
        /// stored as given.
        /// </summary>
        public int PageSize
        {
            get
            {
                return minItemsPerPage;
            }
            set
            {
                minItemsPerPage = value;
            }
        }
        /// <summary>
        /// Reads and writes visibleCount (default 3), which HasPreviousPage also uses as a
        /// page-count threshold once the source is exhausted.
        /// </summary>
        public int PageIndex
        {
            get
            {
                return visibleCount;
            }
            set
            {
                visibleCount = value;
            }
        }
        /// <summary>
        /// Maps to pageLimit, default 3, without validation.
        /// </summary>
        public int PageWindow
        {
            get
            {
                return pageLimit;
            }
            set
            {
                pageLimit = value;
            }
        }
        public string Caption
        {
            get
            {
                return (string)GetValue(CaptionProperty);
            }
            set
            {
                SetValue(CaptionProperty, value);
            }
        }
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
        /// <summary>
        /// Reads through the dispatcher when called from another thread; the one-element array
        /// passes a single null argument that the lambda ignores. The setter does not marshal, so
        /// DependencyObject.SetValue requires the owning thread.
        /// </summary>
        public string Description
        {
            get
            {
                DispatcherOperationCallback getter = new DispatcherOperationCallback(v => (string)GetValue(DescriptionProperty));
                if (!Dispatcher.CheckAccess())
                    return (string)Dispatcher.Invoke(getter, new object[1]);
                else
                    return (string)getter(null);
            }
            set
            {
                SetValue(DescriptionProperty, value);
            }
        }
        /// <summary>
        /// Returns the live subscriber list itself, so callers that add to it change this object's
        /// list; the weak references may point at targets that are already collected.
        /// </summary>
        public List<WeakReference> ObservedViews
        {
            get
            {
                return subscribers;
            }
            set
            {
            }
        }
        public int LoadedCount
        {
            get
            {
                return loadedCount;
            }
        }
        /// <summary>
        /// Uses the same dispatcher marshalling as Description, unboxing the stored value to int
        /// after the call returns.
        /// </summary>
        public int PageCount
        {
            get
            {
                DispatcherOperationCallback getter = new DispatcherOperationCallback(v => GetValue(PageCountProperty));
                if (!Dispatcher.CheckAccess())
                    return (int)Dispatcher.Invoke(getter, new object[1]);
                else
                    return (int)getter(null);
            }
            set
            {
                // Writing only on a change keeps the dependency property from raising
                // notifications for an equal value; extraPageLimit is updated on every set.
                if (PageCount != value) SetValue(PageCountProperty, value);
                extraPageLimit = value;
            }
        }
        public bool IsLoading
        {
            get
            {
                return (bool)GetValue(IsLoadingProperty);
            }
            set
            {
            }
        }
        public ObservableCollection<DocumentPage2> Pages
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
        public ObservableCollection<DocumentPage2> LoadedPages
        {
            get
            {
                return pageMarkers;
            }
            set
            {
                pageMarkers = value;
            }
        }
        public bool HasPreviousPage
        {
            get
            {
                // The operator precedence makes the last test one term: with sourceExhausted true,
                // 2 pages and visibleCount 3, the result is false whatever the markers hold.
                // Otherwise the first marker's __181858359 must be above 0.
                if (pages == null || pages.Count == 0 || pageMarkers == null || pageMarkers.Count == 0 || sourceExhausted && pages.Count < visibleCount)
                    return false;
                else
                    return pageMarkers[0].__181858359 > 0;
            }
        }
        public bool HasNextPage
        {
            get
            {
                // While the source is not exhausted, any non-empty page list counts as having a
                // next page. After it is exhausted, the last marker must not point at the final
                // page: with 5 pages and a last marker value of 4, the result is false.
                return pages != null && pages.Count != 0 && pageMarkers != null &&
                    (!sourceExhausted || pageMarkers.Count != 0 && pageMarkers[pageMarkers.Count - 1].__181858359 != pages.Count - 1);
            }
        }
        public IOrderedEnumerable<FileNode> OrderedRows
        {
            get
            {
                // Builds the rows on first use without the current-table node; the sort is
                // deferred, so each enumeration re-sorts by _647177344, highest first.
                if (rowNodes == null) BuildRows(false);
                return rowNodes.OrderByDescending(d => d._647177344);
            }
        }
        public FileNode RootNode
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
        /// Flattens the root's children into new display nodes and leaves the originals untouched.
        /// A GroupMarker child opens an empty group, and a plain child becomes its own entry. Other
        /// children are merged into the open group as a dotted name.
        /// </summary>
        public FileNode[] FlattenedNodes
        {
            get
            {
                if (rootNode == null)
                    return new FileNode[0];
                else
                {
                    List<FileNode> result = new List<FileNode>();
                    List<FileNode> pending = new List<FileNode>();
                    FileNode group = null;
                    string prefix = "";
                    // The pending list holds group nodes created since the last entry; a following
                    // GroupMarker removes them from the result again, and an entry or a
                    // non-_213761316 child keeps them by clearing the list.
                    foreach (FileNode child in rootNode.__1125584296)
                    {
                        if (child._377027632 is GroupMarker)
                        {
                            group = new FileNode();
                            group._1537474387 = "";
                            foreach (FileNode item in pending) result.Remove(item);
                            pending.Clear();
                            result.Add(group);
                            prefix = "";
                        }
                        else if (!child._213761316 && (child._426120368 == null || !child._426120368._213761316))
                        {
                            FileNode entry = new FileNode();
                            // The atLastPage flag chooses the name base: normally the child's
                            // __1131323166.Path is prepended, otherwise the dotted prefix gathered
                            // from earlier _213761316 children.
                            if (!atLastPage)
                                entry._1537474387 = child.__1131323166.Path + child._1537474387;
                            else
                                entry._1537474387 = prefix + child._1537474387;
                            entry.__437998305 = child.__437998305;
                            result.Add(entry);
                            group = null;
                            pending.Clear();
                        }
                        else
                        {
                            // A first child opens a group under its own name. A child whose
                            // _377027632._426120368 is a GroupMarker replaces the group name. Any
                            // later child appends ".name", so "a" then "b" gives "a.b".
                            if (group == null)
                            {
                                group = new FileNode();
                                group._1537474387 = child._1537474387;
                                result.Add(group);
                                pending.Add(group);
                            }
                            else if (child._377027632._426120368 is GroupMarker)
                                group._1537474387 = child._1537474387;
                            else
                                group._1537474387 = group._1537474387 + "." + child._1537474387;
                            group.__437998305 = child.__437998305;
                            if (!child._213761316)
                                pending.Clear();
                            else
                                prefix = prefix + child._1537474387 + ".";
                        }
                    }
                    // Rewrites each dotted name from the right with MemberAccessFmt. For "a.b.c",
                    // text starts as "c", then becomes Format(fmt,"b","c") and then
                    // Format(fmt,"a", that result). An empty name splits into one empty part and
                    // stays empty.
                    for (int i = 0; i < result.Count; i++)
                    {
                        FileNode node = result[i];
                        string[] parts = node._1537474387.Split('.');
                        if (parts.Length > 0)
                        {
                            string text = parts[parts.Length - 1];
                            for (int j = 0; j < parts.Length - 1; j++)
                                text = string.Format(StringResources.MemberAccessFmt, parts[parts.Length - 2 - j], text);
                            node._1537474387 = text;
                        }
                        // Only the final node in the result gets _1303951256 set, which marks the
                        // end of the flattened list.
                        if (i == result.Count - 1) node._1303951256 = true;
                    }
                    return result.ToArray();
                }
            }
        }
        public int PageOffset
        {
            get
            {
                // With no root the offset is 0; otherwise it is the root's __181858359.
                if (rootNode == null)
                    return 0;
                else
                    return rootNode.__181858359;
            }
        }
        public QueryBase<FileEntry13> ItemSourceRoot
        {
            get
            {
                // Without a root, the query comes from the first row of OrderedRows, which is the
                // one with the highest _647177344, so reading it may run BuildRows.
                QueryBase<FileEntry13> query = rootNode != null
                    ? rootNode.__1131323166 as QueryBase<FileEntry13>
                    : OrderedRows.First().__1131323166 as QueryBase<FileEntry13>;
                // The Source of the returned query is reassigned on every read, so each call
                // resets that shared query object rather than building a new one.
                if (ItemsSource != null)
                    query.Source = ItemsSource;
                else
                    query.Source = FileSystemVShellDataContext.__399426139._477664875
                        .Where(d => d is FileEntry13)
                        .Select(d => d as FileEntry13);
                return query;
            }
        }

        /// <summary>
        /// These defaults give a first layout of 10 items per page, 3 visible pages and a window of
        /// 3.
        /// </summary>
        private int minItemsPerPage = 10;
        private int visibleCount = 3;
        private int pageLimit = 3;
        private List<WeakReference> subscribers = new List<WeakReference>();
        private int loadedCount = 0;
        /// <summary>
        /// Receives every value written to PageCount, even when the dependency property itself is
        /// left unchanged.
        /// </summary>
        private int extraPageLimit = 0;
        /// <summary>
        /// Stays null until BuildRows runs, and BuildRows replaces the whole list on each call.
        /// Criteria created earlier keep the node objects they were given at creation.
        /// </summary>
        private List<FileNode> rowNodes = null;
        private FileNode rootNode = null;
        public SignHandler Selection = null;
        /// <summary>
        /// Each criterion field is created on first access of its column property and then reused,
        /// so it binds to the rowNodes entry present at that moment.
        /// </summary>
        private FilterCriterion codeFilter = null;
        private FilterCriterion nameFilter = null;
        private FilterCriterion ownerFilter = null;
        private FilterCriterion pathFilter = null;
        private FilterCriterion typeFilter = null;
        private FilterCriterion statusFilter = null;
        private FilterCriterion tagFilter = null;
        private FilterCriterion sizeFilter = null;
        private FilterCriterion flagFilter = null;
        private FilterCriterion dateFilter = null;
        private FilterCriterion modifiedDateFilter = null;
        /// <summary>
        /// Caches the array that Columns builds on first access.
        /// </summary>
        private FilterCriterion[] columns = null;
        private IEnumerable<DirectoryRecord2> sources = null;
        private IEnumerable<FileEntry13> recordSources = null;
        private ObservableCollection<ArchiveItem> changedItems = null;
        private ObservableCollection<ArchiveItem> pendingItems = null;
        public FilterExpression currentSettings = null;
        /// <summary>
        /// Set while the last page is shown, so FlattenedNodes names entries by the gathered prefix
        /// instead of by query path.
        /// </summary>
        private bool atLastPage = false;
        private DocumentPage2 currentPage = null;
        /// <summary>
        /// Once set, HasPreviousPage and HasNextPage switch to their end-of-source rules.
        /// </summary>
        private bool sourceExhausted = false;

        /// <summary>
        /// Sets the default texts on the owning thread, creates all six handler delegates and calls
        /// the static DocumentPage2.Reset before creating an empty page collection. rowNodes and
        /// pageMarkers are left null here.
        /// </summary>
        public FileListView3()
        {
            Caption = "FileSys";
            Name = "FileExecutable " + StringResources.Table;
            Description = "FileExecutable";
            dataChangedHandler = new DataChangedHandler(OnFilesAdded);
            dataRefreshHandler = new DataRefreshHandler(OnFilesAddingRef);
            dataSavedHandler = new DataSavedHandler(OnFilesRemoved);
            dataDeletedHandler = new AlertChangedHandler(OnFoldersAdded);
            dataInsertedHandler = new DataInsertedHandler(OnFoldersAddingRef);
            dataUpdatedHandler = new DataUpdatedHandler(__288064511);
            DocumentPage2.Reset();
            pages = new ObservableCollection<DocumentPage2>();
        }

        /// <summary>
        /// Builds 23 fixed rows numbered 2 to 9 and 11 to 25, then a row numbered 26 whose
        /// FilteredQuery wraps the key nodes. Indexes map to numbers as index+2 up to index 7 and
        /// index+3 after that, so rowNodes[13] holds number 16 and rowNodes[22] holds number 25.
        /// </summary>
        public void BuildRows(bool includeCurrentTable = false)
        {
            rowNodes = new System.Collections.Generic.List<FileNode>();
            // Holds only the number-0 key row, which never enters rowNodes itself; it is reached
            // through the number-26 row and through the optional number-27 row.
            var keyNodes = new List<FileNode>();

            // The key row has no key names, while every fixed row that follows is keyed on
            // "FileID".
            var node = new FileNode(
                new ListQueryBuilder<FileEntry13>(new string[0]),
                new FileIdColumn<FileEntry13>(false, false, false),
                0);
            keyNodes.Add(node);
            node = new FileNode(
                new SecondarySortQuery<FileEntry13>(
                    new string[] { "FileID" }),
                new FileSetColumn<FileEntry13>(true, false, true),
                2);
            rowNodes.Add(node);
            node = new FileNode(
                new TertiarySortQuery<FileEntry13>(
                    new string[] { "FileID" }),
                new FolderSetColumn<FileEntry13>(true, false, true),
                3);
            rowNodes.Add(node);
            node = new FileNode(
                new FilterOnlyQuery<FileEntry13>(
                    new string[] { "FileID" }),
                new ArchiveSetColumn<FileEntry13>(true, false, false),
                4);
            rowNodes.Add(node);
            node = new FileNode(
                new TitleOrderedQuery<FileEntry13>(
                    new string[] { "FileID" }),
                new ShareSetColumn<FileEntry13>(true, false, false),
                5);
            rowNodes.Add(node);
            node = new FileNode(
                new PathOrderedQuery<FileEntry13>(
                    new string[] { "FileID" }),
                new FolderMenuItem<FileEntry13>(true, false, true),
                6);
            rowNodes.Add(node);
            node = new FileNode(
                new NameSortQuery<FileEntry13>(
                    new string[] { "FileID" }),
                new DriveMenuItem<FileEntry13>(true, false, true),
                7);
            rowNodes.Add(node);
            node = new FileNode(
                new SizeSortQuery<FileEntry13>(
                    new string[] { "FileID" }),
                new NetworkMenuItem<FileEntry13>(true, false, true),
                8);
            rowNodes.Add(node);
            node = new FileNode(
                new DateSortQuery<FileEntry13>(
                    new string[] { "FileID" }),
                new RecycleMenuItem<FileEntry13>(true, false, true),
                9);
            rowNodes.Add(node);
            node = new FileNode(
                new CopyableQuery<FileEntry13>(
                    new string[] { "FileID" }),
                new ToolbarItem<FileEntry13>(false, false, true),
                11);
            rowNodes.Add(node);
            node = new FileNode(
                new SizeFilteredQuery<FileEntry13>(
                    new string[] { "FileID" }),
                new SearchMenuItem<FileEntry13>(false, false, true),
                12);
            rowNodes.Add(node);
            node = new FileNode(
                new LabelFilteredQuery<FileEntry13>(
                    new string[] { "FileID" }),
                new ViewMenuItem<FileEntry13>(true, false, true),
                13);
            rowNodes.Add(node);
            // The trailing true passed here is also given to the rows numbered 17, 18, 20 and 21.
            node = new FileNode(
                new FirstFlagSortQuery<FileEntry13>(
                    new string[] { "FileID" }),
                new SortMenuItem<FileEntry13>(true, true, false),
                14, true);
            rowNodes.Add(node);
            node = new FileNode(
                new TextSortQuery<FileEntry13>(
                    new string[] { "FileID" }),
                new ExtendedLayoutBuilder<FileEntry13>(true, false, false),
                15);
            rowNodes.Add(node);
            node = new FileNode(
                new DateOrderedQuery<FileEntry13>(
                    new string[] { "FileID" }),
                new CompactLayoutBuilder<FileEntry13>(true, true, true),
                16);
            rowNodes.Add(node);
            node = new FileNode(
                new BoolOrderedQuery<FileEntry13>(
                    new string[] { "FileID" }),
                new MixedLayoutBuilder<FileEntry13>(false, false, false),
                17, true);
            rowNodes.Add(node);
            node = new FileNode(
                new CopyableQuery2<FileEntry13>(
                    new string[] { "FileID" }),
                new SplitLayoutBuilder<FileEntry13>(false, false, false),
                18, true);
            rowNodes.Add(node);
            node = new FileNode(
                new IndexOrderedQuery<FileEntry13>(
                    new string[] { "FileID" }),
                new MinimalLayoutBuilder<FileEntry13>(false, false, false),
                19);
            rowNodes.Add(node);
            node = new FileNode(
                new NameFilterQuery<FileEntry13>(
                    new string[] { "FileID" }),
                new CustomLayoutBuilder<FileEntry13>(true, true, false),
                20, true);
            rowNodes.Add(node);
            node = new FileNode(
                new MarkedNamesQuery<FileEntry13>(
                    new string[] { "FileID" }),
                new ReducedShellPanel<FileEntry13>(true, true, false),
                21, true);
            rowNodes.Add(node);
            node = new FileNode(
                new __1979695339<FileEntry13>(
                    new string[] { "FileID" }),
                new WideColumnLayout<FileEntry13>(true, true, false),
                22);
            rowNodes.Add(node);
            node = new FileNode(
                new _1956431619<FileEntry13>(
                    new string[] { "FileID" }),
                new ReducedColumnLayout<FileEntry13>(true, true, false),
                23);
            rowNodes.Add(node);
            node = new FileNode(
                new __630146182<FileEntry13>(
                    new string[] { "FileID" }),
                new AltColumnLayout<FileEntry13>(true, true, false),
                24);
            rowNodes.Add(node);
            node = new FileNode(
                new __1069848242<FileEntry13>(
                    new string[] { "FileID" }),
                new MinimalColumnLayout<FileEntry13>(true, true, true),
                25);
            rowNodes.Add(node);
            rowNodes.Add(new FileNode(new FilteredQuery<FileEntry13>(keyNodes.ToArray()),
                new SettableColumn<FileEntry13>(false, false, false), 26));
            // With includeCurrentTable the list gets a 25th entry, an ArrayProvider over the same
            // key nodes numbered 27; OrderedRows builds without it.
            if (includeCurrentTable) rowNodes.Add(new FileNode(new ArrayProvider(keyNodes.ToArray()),
                new CurrentTableNode<FileEntry13>(), 27));
        }
        /// <summary>
        /// Binds to rowNodes[0], the row numbered 2, and needs BuildRows to have run beforehand.
        /// The criterion is a text filter whose value changes go to ValidateCriterion.
        /// </summary>
        public FilterCriterion AppTitleColumn
        {
            get
            {
                if (codeFilter == null)
                {
                    codeFilter = new FilterCriterion(this, "AppTitleStr",
                        QueryParser.GetResourceString("__616637907", "AppTitleStr"),
                        rowNodes[0]);
                    codeFilter.DataType = "String";
                    codeFilter.ValueChanged = ValidateCriterion;
                    codeFilter.Rules = QueryParser.textOperators;
                }
                return codeFilter;
            }
        }
        /// <summary>
        /// Binds to rowNodes[1], the row numbered 3, as a text criterion.
        /// </summary>
        public FilterCriterion AppVersionColumn
        {
            get
            {
                if (nameFilter == null)
                {
                    nameFilter = new FilterCriterion(this, "AppVersion",
                        QueryParser.GetResourceString("__1507389540", "AppVersion"),
                        rowNodes[1]);
                    nameFilter.DataType = "String";
                    nameFilter.ValueChanged = ValidateCriterion;
                    nameFilter.Rules = QueryParser.textOperators;
                }
                return nameFilter;
            }
        }
       
        /// <summary>
        /// Binds to rowNodes[4], the row numbered 6, so the rows at indexes 2 and 3 get no
        /// criterion.
        /// </summary>
        public FilterCriterion AppProducerColumn
        {
            get
            {
                if (ownerFilter == null)
                {
                    ownerFilter = new FilterCriterion(this, "AppProducer",
                        QueryParser.GetResourceString("__1995697734", "AppProducer"),
                        rowNodes[4]);
                    ownerFilter.DataType = "String";
                    ownerFilter.ValueChanged = ValidateCriterion;
                    ownerFilter.Rules = QueryParser.textOperators;
                }
                return ownerFilter;
            }
        }
        /// <summary>
        /// Binds to rowNodes[5], the row numbered 7.
        /// </summary>
        public FilterCriterion AppRuntimeTypeColumn
        {
            get
            {
                if (pathFilter == null)
                {
                    pathFilter = new FilterCriterion(this, "AppRuntimeType",
                        QueryParser.GetResourceString("_709795905", "AppRuntimeType"),
                        rowNodes[5]);
                    pathFilter.DataType = "String";
                    pathFilter.ValueChanged = ValidateCriterion;
                    pathFilter.Rules = QueryParser.textOperators;
                }
                return pathFilter;
            }
        }
        /// <summary>
        /// Binds to rowNodes[6], the row numbered 8.
        /// </summary>
        public FilterCriterion AppRuntimeVersionColumn
        {
            get
            {
                if (typeFilter == null)
                {
                    typeFilter = new FilterCriterion(this, "AppRuntimeVersion",
                        QueryParser.GetResourceString("__28005136", "AppRuntimeVersion"),
                        rowNodes[6]);
                    typeFilter.DataType = "String";
                    typeFilter.ValueChanged = ValidateCriterion;
                    typeFilter.Rules = QueryParser.textOperators;
                }
                return typeFilter;
            }
        }
        /// <summary>
        /// Binds to rowNodes[7], the row numbered 9, the last row before the numbering skips 10.
        /// </summary>
        public FilterCriterion AppTargetFrameworkColumn
        {
            get
            {
                if (statusFilter == null)
                {
                    statusFilter = new FilterCriterion(this, "AppTargetFramework",
                        QueryParser.GetResourceString("__577856699", "AppTargetFramework"),
                        rowNodes[7]);
                    statusFilter.DataType = "String";
                    statusFilter.ValueChanged = ValidateCriterion;
                    statusFilter.Rules = QueryParser.textOperators;
                }
                return statusFilter;
            }
        }
        /// <summary>
        /// Binds to rowNodes[8], the row numbered 11.
        /// </summary>
        public FilterCriterion NameOfFileColumn
        {
            get
            {
                if (tagFilter == null)
                {
                    tagFilter = new FilterCriterion(this, "NameOfFile",
                        QueryParser.GetResourceString("__1325259344", "NameOfFile"),
                        rowNodes[8]);
                    tagFilter.DataType = "String";
                    tagFilter.ValueChanged = ValidateCriterion;
                    tagFilter.Rules = QueryParser.textOperators;
                }
                return tagFilter;
            }
        }
        /// <summary>
        /// Binds to rowNodes[9], the row numbered 12, as a numeric criterion using the range
        /// operators instead of the text operators.
        /// </summary>
        public FilterCriterion FileSizeColumn
        {
            get
            {
                if (sizeFilter == null)
                {
                    sizeFilter = new FilterCriterion(this, "FileSize",
                        QueryParser.GetResourceString("__446967716", "FileSize"),
                        rowNodes[9]);
                    sizeFilter.DataType = "Numeric";
                    sizeFilter.ValueChanged = ValidateCriterion;
                    sizeFilter.Rules = QueryParser.rangeOperators;
                }
                return sizeFilter;
            }
        }
        /// <summary>
        /// Binds to rowNodes[10], the row numbered 13, as a text criterion.
        /// </summary>
        public FilterCriterion FileExtColumn
        {
            get
            {
                if (flagFilter == null)
                {
                    flagFilter = new FilterCriterion(this, "FileExt",
                        QueryParser.GetResourceString("__1301504490", "FileExt"),
                        rowNodes[10]);
                    flagFilter.DataType = "String";
                    flagFilter.ValueChanged = ValidateCriterion;
                    flagFilter.Rules = QueryParser.textOperators;
                }
                return flagFilter;
            }
        }
        /// <summary>
        /// Binds to rowNodes[13], the row numbered 16, as a DateTime criterion with range
        /// operators.
        /// </summary>
        public FilterCriterion CreateTimeColumn
        {
            get
            {
                if (dateFilter == null)
                {
                    dateFilter = new FilterCriterion(this, "CreateTime",
                        QueryParser.GetResourceString("__1124629653", "CreateTime"),
                        rowNodes[13]);
                    dateFilter.DataType = "DateTime";
                    dateFilter.ValueChanged = ValidateCriterion;
                    dateFilter.Rules = QueryParser.rangeOperators;
                }
                return dateFilter;
            }
        }
        /// <summary>
        /// Binds to rowNodes[22], the row numbered 25, so rowNodes must hold at least 23 entries;
        /// it is a DateTime criterion with range operators.
        /// </summary>
        public FilterCriterion LastWriteColumn
        {
            get
            {
                if (modifiedDateFilter == null)
                {
                    modifiedDateFilter = new FilterCriterion(this, "LastWrite",
                        QueryParser.GetResourceString("_1879829469", "LastWrite"),
                        rowNodes[22]);
                    modifiedDateFilter.DataType = "DateTime";
                    modifiedDateFilter.ValueChanged = ValidateCriterion;
                    modifiedDateFilter.Rules = QueryParser.rangeOperators;
                }
                return modifiedDateFilter;
            }
        }
        /// <summary>
        /// Always reports true; nothing here changes it.
        /// </summary>
        public bool IsFixed
        {
            get
            {
                return true;
            }
        }
        public FilterCriterion[] Columns
        {
            get
            {
                // The first read creates all 11 criteria in this fixed order, which also fixes the
                // order UpdateFilter tests them in.
                if (columns == null)
                    columns = new FilterCriterion[] { AppTitleColumn,AppVersionColumn,AppProducerColumn,AppRuntimeTypeColumn,AppRuntimeVersionColumn,AppTargetFrameworkColumn,NameOfFileColumn,FileSizeColumn,FileExtColumn,CreateTimeColumn,LastWriteColumn}
                ;
                return columns;
            }
        }
        /// <summary>
        /// Invoked at the end of every UpdateFilter call, whether settings were replaced, cleared
        /// or left as they were.
        /// </summary>
        public Action Cleared { get; set; }
        /// <summary>
        /// Each active, non-empty criterion adds its expression followed by " &amp;&amp; ". With
        /// only the title and size criteria active, "T &amp;&amp; S &amp;&amp; " is built and then
        /// trimmed to "T &amp;&amp; S".
        /// </summary>
        private void UpdateFilter()
        {
            string filterText = "";
            if (AppTitleColumn.IsActive && !codeFilter.IsEmpty)
                filterText += codeFilter.FilterExpression + " && ";
            if (AppVersionColumn.IsActive && !nameFilter.IsEmpty)
                filterText += nameFilter.FilterExpression + " && ";
            if (AppProducerColumn.IsActive && !ownerFilter.IsEmpty)
                filterText += ownerFilter.FilterExpression + " && ";
            if (AppRuntimeTypeColumn.IsActive && !pathFilter.IsEmpty)
                filterText += pathFilter.FilterExpression + " && ";
            if (AppRuntimeVersionColumn.IsActive && !typeFilter.IsEmpty)
                filterText += typeFilter.FilterExpression + " && ";
            if (AppTargetFrameworkColumn.IsActive && !statusFilter.IsEmpty)
                filterText += statusFilter.FilterExpression + " && ";
            if (NameOfFileColumn.IsActive && !tagFilter.IsEmpty)
                filterText += tagFilter.FilterExpression + " && ";
            if (FileSizeColumn.IsActive && !sizeFilter.IsEmpty)
                filterText += sizeFilter.FilterExpression + " && ";
            if (FileExtColumn.IsActive && !flagFilter.IsEmpty)
                filterText += flagFilter.FilterExpression + " && ";
            if (CreateTimeColumn.IsActive && !dateFilter.IsEmpty)
                filterText += dateFilter.FilterExpression + " && ";
            if (LastWriteColumn.IsActive && !modifiedDateFilter.IsEmpty)
                filterText += modifiedDateFilter.FilterExpression + " && ";
            if (!string.IsNullOrWhiteSpace(filterText))
            {
                // TrimEnd strips every trailing space and '&' character, which removes the final
                // separator.
                filterText = filterText.TrimEnd(" &".ToCharArray());
                // Parsing starts at a fresh ExecutableCriteria. Each ParseToken call returns
                // tokens whose first Successor becomes the next expression to parse with.
                var criteria = new ExecutableCriteria();
                FilterExpression current = criteria;
                List<QueryToken> tokens = new List<QueryToken>();
                List<QueryToken> parsed = null;
                QueryToken rootToken = new RootToken();
                int position = 0;
                int consumed = 0;
                         
                // Leading whitespace is consumed first, so position starts at the first real
                // character.
                QueryParser.SkipWhitespace(0, filterText, null, true, ref consumed);
                position += consumed;
                // Sets the static parse mode, so the strict mode stays in effect for any later
                // parse that does not set it.
                QueryToken.Mode = QueryToken.ParseMode.Strict;
                int extra; bool failed = false;
                while (position < filterText.Length && !failed && current != null)
                {
                    if (current.ParseToken(position, filterText, rootToken, out consumed, out parsed, out extra))
                    {
                        
                        tokens.AddRange(parsed);
                        // Moves past the last parsed token by its own Offset plus the consumed
                        // length, not by adding to the old position.
                        position = parsed[parsed.Count - 1].Offset + consumed;
                        current = failed ? null : parsed[0].Successor;
                    }
                    else
                    {
                        failed = true;
                        // A failed token drops the whole criteria, so the current settings stay
                        // unchanged.
                        criteria = null;
                    }
                }
                // The new settings are accepted only when parsing ended back at the criteria
                // object and the criteria are active. The old settings are first handed to
                // ItemSourceRoot.__476859310 before they are replaced.
                if (criteria != null && current == criteria && criteria.IsActive)
                {
                    if (CurrentSettings != null) ItemSourceRoot.__476859310(CurrentSettings);
                    CurrentSettings = criteria;
                }
            }
            else
                CurrentSettings = null;

            if (Cleared != null)
                Cleared();
        }
    }
}
