/*
 * Serves a paged, filterable list of file entries as a WPF dependency object. It holds paging
 * settings, page and group collections, a lazily built list of FileNode query/column pairs, and
 * five lazily created FilterCriterion columns. Each column reports edits to OnColumnChanged, which
 * validates numeric and date input and calls RebuildFilter. RebuildFilter joins the usable column
 * expressions, parses them into a FileInfoFilter, stores it in Mode on success and raises Changed.
 * The columns index into nodeList, so BuildNodes must have run, directly or through SortedItems,
 * before any column, Slots, Flush or RebuildFilter is touched.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView7 : DependencyObject, IPagedDocument
    {
        private ObservableCollection<SortableList> pageList;
        private ObservableCollection<SortableList> groupList;
        private Action changedHandler;
        private static string pageTitle;

        /// <summary>
        /// Backs CurrentPageIndex and starts at 10.
        /// </summary>
        private int pageFillThreshold = 10;
        /// <summary>
        /// Backs Offset; when all pages are loaded, CanRedo compares the page count against this
        /// value.
        /// </summary>
        private int cacheSize = 3;
        /// <summary>
        /// Backs WindowSize and starts at 3.
        /// </summary>
        private int maxPages = 3;
        /// <summary>
        /// Weak references let the listed observers be garbage collected while still in this list.
        /// </summary>
        private List<WeakReference> observers = new List<WeakReference>();
        private int rowCount = 0;
        /// <summary>
        /// Mirrors the last value given to the PageCount setter, even when the dependency property
        /// was not changed.
        /// </summary>
        private int maxTotalPages = 0;
        /// <summary>
        /// Null until BuildNodes runs; the five filter columns read fixed positions in this list.
        /// </summary>
        private List<FileNode> nodeList = null;
        private FileNode rootNode = null;
        public ItemCopiedHandler Options = null;
        private FilterCriterion fileNameColumn = null;
        private FilterCriterion fileSizeColumn = null;
        private FilterCriterion fileExtColumn = null;
        private FilterCriterion createTimeColumn = null;
        private FilterCriterion lastWriteColumn = null;
        /// <summary>
        /// Cached by Slots on first read.
        /// </summary>
        private FilterCriterion[] columnArray = null;
        private IEnumerable<DataRecord5> rowSource = null;
        private IEnumerable<Data.FileSystemVShellDB.FileEntry3> entitySource = null;
        private ObservableCollection<ColumnEntry> addedItems = null;
        private ObservableCollection<ColumnEntry> removedItems = null;
        public FilterExpression root = null;
        /// <summary>
        /// When true, DisplayNodes names leaves with the dotted prefix gathered from compound nodes
        /// instead of the binding path.
        /// </summary>
        private bool fitsOnOnePage = false;
        private SortableList currentPage = null;
        /// <summary>
        /// Changes how CanRedo and CanUndo judge the end of the page list.
        /// </summary>
        private bool allPagesLoaded = false;

        /// <summary>
        /// Sets the three caption dependency properties and calls SortableList.Reset before
        /// creating an empty pageList; groupList stays null, so CanRedo and CanUndo return false
        /// until Groups is set.
        /// </summary>
        public FileListView7()
        {
            Caption = "FileSys";
            Name = "FileVectorGraphics " + StringResources.Table;
            Caption2 = "FileVectorGraphic";
            SortableList.Reset();
            pageList = new ObservableCollection<SortableList>();
        }

        /// <summary>
        /// Reads and writes pageFillThreshold, not a separate index field.
        /// </summary>
        public int CurrentPageIndex
        {
            get { return pageFillThreshold; }
            set { pageFillThreshold = value; }
        }

        public int Offset
        {
            get { return cacheSize; }
            set { cacheSize = value; }
        }

        public int WindowSize
        {
            get { return maxPages; }
            set { maxPages = value; }
        }

        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        public string Caption2
        {
            get
            {
                // DependencyObject.GetValue must run on the object's dispatcher thread, so the
                // getter runs the read through Dispatcher.Invoke from other threads and calls it
                // directly otherwise.
                DispatcherOperationCallback callback = new DispatcherOperationCallback(arg => (string)GetValue(__1601966735Property));
                if (!Dispatcher.CheckAccess())
                    return (string)Dispatcher.Invoke(callback, new object[1]);
                else
                    return (string)callback(null);
            }
            set { SetValue(__1601966735Property, value); }
        }

        /// <summary>
        /// The setter discards its value; callers change the returned list in place.
        /// </summary>
        public List<WeakReference> Observers
        {
            get { return observers; }
            set { }
        }

        public int ItemCount
        {
            get { return rowCount; }
        }

        /// <summary>
        /// The getter uses the same dispatcher check as Caption2. The setter compares through that
        /// getter, writes the dependency property only on change, and always stores the value in
        /// maxTotalPages.
        /// </summary>
        public int PageCount
        {
            get
            {
                DispatcherOperationCallback callback = new DispatcherOperationCallback(arg => GetValue(PageCountProperty));
                if (!Dispatcher.CheckAccess())
                    return (int)Dispatcher.Invoke(callback, new object[1]);
                else
                    return (int)callback(null);
            }
            set
            {
                if (PageCount != value)
                    SetValue(PageCountProperty, value);
                maxTotalPages = value;
            }
        }

        /// <summary>
        /// Reads a dependency property; the setter discards its value.
        /// </summary>
        public bool IsActive
        {
            get { return (bool)GetValue(__711777139Property); }
            set { }
        }

        public ObservableCollection<SortableList> PageList
        {
            get { return pageList; }
            set { pageList = value; }
        }

        public ObservableCollection<SortableList> Groups
        {
            get { return groupList; }
            set { groupList = value; }
        }

        public bool CanRedo
        {
            get
            {
                // Since && binds tighter than ||, the final test reads "all pages loaded and fewer
                // pages than cacheSize". Example: allPagesLoaded true, cacheSize 3, two pages
                // gives false; with three pages it falls through to whether the first group has
                // any pages.
                if (pageList == null || pageList.Count == 0 || groupList == null || groupList.Count == 0 || allPagesLoaded && pageList.Count < cacheSize)
                    return false;
                else
                    return groupList[0].PageCount > 0;
            }
        }

        public bool CanUndo
        {
            get
            {
                // Needs a non-empty page list and a non-null group list. Before all pages are
                // loaded it is true. After that, the last group's PageCount must differ from
                // pageList.Count - 1. Example: four pages and a last group with PageCount 3 gives
                // false.
                return pageList != null && pageList.Count != 0 && groupList != null &&
                       (!allPagesLoaded || groupList.Count != 0 && groupList[groupList.Count - 1].PageCount != pageList.Count - 1);
            }
        }

        public IOrderedEnumerable<FileNode> SortedItems
        {
            get
            {
                // Builds nodes lazily without the current-table node. If BuildNodes(true) ran
                // earlier, that node stays in the list.
                if (nodeList == null)
                    BuildNodes(false);
                // The ordering is deferred and stable, so the highest priority comes first: 28 for
                // the QueryBuilder node, or 29 when the current-table node exists.
                return nodeList.OrderByDescending(d => d.Priority);
            }
        }

        public FileNode CurrentItem
        {
            get { return rootNode; }
            set { rootNode = value; }
        }

        /// <summary>
        /// Flattens the root's children into display rows. A group marker starts a fresh row. Plain
        /// children become leaves. Compound chains merge into one dotted name. A second pass
        /// rewrites each dotted name with the member-access format and marks the last row.
        /// </summary>
        public FileNode[] DisplayNodes
        {
            get
            {
                if (rootNode == null)
                    return new FileNode[0];
                List<FileNode> nodes = new List<FileNode>();
                List<FileNode> pending = new List<FileNode>();
                FileNode current = null;
                string prefix = "";
                // pending holds rows created for a compound chain that has not yet reached a plain
                // member; a following group marker removes those rows from the output.
                foreach (FileNode child in rootNode.Children)
                {
                    // Starts an unnamed row for the new group and drops rows left by an unfinished
                    // compound chain.
                    if (child.Parent is GroupMarker)
                    {
                        current = new FileNode();
                        current.DisplayName = "";
                        foreach (FileNode item in pending)
                            nodes.Remove(item);
                        pending.Clear();
                        nodes.Add(current);
                        prefix = "";
                    }
                    else if (!child.IsCompound && (child.Owner == null || !child.Owner.IsCompound))
                    {
                        // A plain child whose owner is absent or plain becomes a row of its own.
                        // Its name is the gathered prefix or the binding path plus its own name,
                        // and any open chain ends.
                        FileNode leaf = new FileNode();
                        leaf.DisplayName = fitsOnOnePage ? prefix + child.DisplayName : child.Binding.Path + child.DisplayName;
                        leaf.Tag = child.Tag;
                        nodes.Add(leaf);
                        current = null;
                        pending.Clear();
                    }
                    else
                    {
                        // Compound chain step: the first piece opens a row, a piece whose parent
                        // is owned by a group marker replaces the name, and any other piece
                        // appends ".name". Example: pieces a, b, c give "a.b.c".
                        if (current == null)
                        {
                            current = new FileNode();
                            current.DisplayName = child.DisplayName;
                            nodes.Add(current);
                            pending.Add(current);
                        }
                        else if (child.Parent.Owner is GroupMarker)
                            current.DisplayName = child.DisplayName;
                        else
                            current.DisplayName = current.DisplayName + "." + child.DisplayName;
                        current.Tag = child.Tag;
                        // A plain piece finishes the chain, so its row is kept. A compound piece
                        // extends the prefix used for leaves when fitsOnOnePage is set.
                        if (!child.IsCompound)
                            pending.Clear();
                        else
                            prefix = prefix + child.DisplayName + ".";
                    }
                }
                for (int i = 0; i < nodes.Count; i++)
                {
                    FileNode node = nodes[i];
                    string[] parts = node.DisplayName.Split(new char[] { '.' });
                    if (parts.Length > 0)
                    {
                        string text = parts[parts.Length - 1];
                        // Wraps from the right: for "a.b.c", text starts as "c", then becomes
                        // Format(fmt, "b", "c"), then Format(fmt, "a", that result), so the first
                        // segment ends up outermost.
                        for (int k = 0; k < parts.Length - 1; k++)
                            text = string.Format(StringResources.MemberAccessFmt, parts[parts.Length - 2 - k], text);
                        node.DisplayName = text;
                    }
                    // Only the final row is flagged, so the view can treat it differently.
                    if (i == nodes.Count - 1)
                        node.IsLast = true;
                }
                return nodes.ToArray();
            }
        }

        /// <summary>
        /// Returns the root node's Level, or 0 when no root is set.
        /// </summary>
        public int RootCount
        {
            get
            {
                if (rootNode == null)
                    return 0;
                else
                    return rootNode.Level;
            }
        }

        /// <summary>
        /// Each read changes the shared query's Source, so callers such as RebuildFilter get a
        /// query bound to the current data.
        /// </summary>
        public QueryBase<Data.FileSystemVShellDB.FileEntry3> Binding
        {
            get
            {
                // Uses the root node's binding, or else the highest-priority node's. That binding
                // must be a QueryBase of FileEntry3, because "as" yields null otherwise and the
                // Source assignment would throw.
                QueryBase<Data.FileSystemVShellDB.FileEntry3> query = rootNode != null
                    ? rootNode.Binding as QueryBase<Data.FileSystemVShellDB.FileEntry3>
                    : SortedItems.First().Binding as QueryBase<Data.FileSystemVShellDB.FileEntry3>;
                // DataItems, when set, replaces the data context's items, which are otherwise
                // narrowed to FileEntry3 instances.
                if (DataItems != null)
                    query.Source = DataItems;
                else
                    query.Source = FileSystemVShellDataContext.Instance.FileSystemItems.Where(d => d is Data.FileSystemVShellDB.FileEntry3).Select(d => d as Data.FileSystemVShellDB.FileEntry3);
                return query;
            }
        }

        /// <summary>
        /// Replaces nodeList each call. Columns created earlier keep the nodes they captured.
        /// Inserting or moving an entry shifts the fixed indexes the columns use: 9, 10, 11, 14 and
        /// 23.
        /// </summary>
        public void BuildNodes(bool includeCurrentTable = false)
        {
            nodeList = new List<FileNode>();
            List<FileNode> baseNodes = new List<FileNode>();
            FileNode node;
            // The IdFilter node goes only into baseNodes and reaches the list only as input to the
            // QueryBuilder and MatchAllClause nodes.
            node = new FileNode(new IdFilter<Data.FileSystemVShellDB.FileEntry3>(new string[0]), new FileIdSorter<Data.FileSystemVShellDB.FileEntry3>(false, false, false), 0);
            baseNodes.Add(node);
            node = new FileNode(new InfoFilter<Data.FileSystemVShellDB.FileEntry3>(new string[] { "FileID" }), new InfoPlaceholderSorter<Data.FileSystemVShellDB.FileEntry3>(true, false, false), 0);
            nodeList.Add(node);
            node = new FileNode(new DefaultFilter<Data.FileSystemVShellDB.FileEntry3>(new string[] { "FileID" }), new FileColumnSet<Data.FileSystemVShellDB.FileEntry3>(true, false, false), 1);
            nodeList.Add(node);
            node = new FileNode(new SecondarySortQuery<Data.FileSystemVShellDB.FileEntry3>(new string[] { "FileID" }), new DateColumn<Data.FileSystemVShellDB.FileEntry3>(true, false, false), 2);
            nodeList.Add(node);
            node = new FileNode(new TertiarySortQuery<Data.FileSystemVShellDB.FileEntry3>(new string[] { "FileID" }), new ShellSizeField<Data.FileSystemVShellDB.FileEntry3>(true, false, false), 3);
            nodeList.Add(node);
            node = new FileNode(new NumericFilterQuery<Data.FileSystemVShellDB.FileEntry3>(new string[] { "FileID" }), new OwnerColumn<Data.FileSystemVShellDB.FileEntry3>(true, true, false), 4);
            nodeList.Add(node);
            node = new FileNode(new TextSortedQuery<Data.FileSystemVShellDB.FileEntry3>(new string[] { "FileID" }), new AttributesColumn<Data.FileSystemVShellDB.FileEntry3>(true, false, false), 5);
            nodeList.Add(node);
            node = new FileNode(new NameQuery2<Data.FileSystemVShellDB.FileEntry3>(new string[] { "FileID" }), new PathColumn<Data.FileSystemVShellDB.FileEntry3>(true, false, false), 7);
            nodeList.Add(node);
            node = new FileNode(new SizeQuery<Data.FileSystemVShellDB.FileEntry3>(new string[] { "FileID" }), new ShellPathField<Data.FileSystemVShellDB.FileEntry3>(true, true, false), 9);
            nodeList.Add(node);
            node = new FileNode(new ScoreQuery<Data.FileSystemVShellDB.FileEntry3>(new string[] { "FileID" }), new ShellTagField<Data.FileSystemVShellDB.FileEntry3>(true, true, false), 11);
            nodeList.Add(node);
            node = new FileNode(new LabelQuery<Data.FileSystemVShellDB.FileEntry3>(new string[] { "FileID" }), new DocumentCommandSet<Data.FileSystemVShellDB.FileEntry3>(false, false, true), 13);
            nodeList.Add(node);
            node = new FileNode(new SizeSortedQuery<Data.FileSystemVShellDB.FileEntry3>(new string[] { "FileID" }), new HiddenSizeColumn<Data.FileSystemVShellDB.FileEntry3>(false, false, true), 14);
            nodeList.Add(node);
            node = new FileNode(new PathSortedQuery<Data.FileSystemVShellDB.FileEntry3>(new string[] { "FileID" }), new HiddenDateColumn<Data.FileSystemVShellDB.FileEntry3>(true, false, true), 15);
            nodeList.Add(node);
            node = new FileNode(new FlagSortedQuery<Data.FileSystemVShellDB.FileEntry3>(new string[] { "FileID" }), new SolutionCommandSet<Data.FileSystemVShellDB.FileEntry3>(true, true, false), 16, true);
            nodeList.Add(node);
            node = new FileNode(new NameQuery<Data.FileSystemVShellDB.FileEntry3>(new string[] { "FileID" }), new CodeCommandSet<Data.FileSystemVShellDB.FileEntry3>(true, false, false), 17);
            nodeList.Add(node);
            node = new FileNode(new DateQuery<Data.FileSystemVShellDB.FileEntry3>(new string[] { "FileID" }), new DesignerCommandSet<Data.FileSystemVShellDB.FileEntry3>(true, true, true), 18);
            nodeList.Add(node);
            node = new FileNode(new FileListByFlagQuery<Data.FileSystemVShellDB.FileEntry3>(new string[] { "FileID" }), new ChecksumColumn<Data.FileSystemVShellDB.FileEntry3>(false, false, false), 19, true);
            nodeList.Add(node);
            node = new FileNode(new FileListFilterOnlyQuery<Data.FileSystemVShellDB.FileEntry3>(new string[] { "FileID" }), new CatalogVariantA<Data.FileSystemVShellDB.FileEntry3>(false, false, false), 20, true);
            nodeList.Add(node);
            node = new FileNode(new PriorityOrderedQuery<Data.FileSystemVShellDB.FileEntry3>(new string[] { "FileID" }), new CatalogVariantB<Data.FileSystemVShellDB.FileEntry3>(false, false, false), 21);
            nodeList.Add(node);
            node = new FileNode(new ActiveFilter<Data.FileSystemVShellDB.FileEntry3>(new string[] { "FileID" }), new CatalogVariantD<Data.FileSystemVShellDB.FileEntry3>(true, true, false), 22, true);
            nodeList.Add(node);
            node = new FileNode(new DeletedFilter<Data.FileSystemVShellDB.FileEntry3>(new string[] { "FileID" }), new CatalogVariantF<Data.FileSystemVShellDB.FileEntry3>(true, true, false), 23, true);
            nodeList.Add(node);
            node = new FileNode(new ExtendedQueryA<Data.FileSystemVShellDB.FileEntry3>(new string[] { "FileID" }), new DetailViewBuilder<Data.FileSystemVShellDB.FileEntry3>(true, true, false), 24);
            nodeList.Add(node);
            node = new FileNode(new ExtendedQueryB<Data.FileSystemVShellDB.FileEntry3>(new string[] { "FileID" }), new PreviewViewBuilder<Data.FileSystemVShellDB.FileEntry3>(true, true, false), 25);
            nodeList.Add(node);
            node = new FileNode(new ExtendedQueryC<Data.FileSystemVShellDB.FileEntry3>(new string[] { "FileID" }), new DefaultColumnSet<Data.FileSystemVShellDB.FileEntry3>(true, true, false), 26);
            nodeList.Add(node);
            node = new FileNode(new LastWriteQuery<Data.FileSystemVShellDB.FileEntry3>(new string[] { "FileID" }), new ArchiveColumn<Data.FileSystemVShellDB.FileEntry3>(true, true, true), 27);
            nodeList.Add(node);
            // Entry 24 combines the base nodes and has priority 28.
            nodeList.Add(new FileNode(new QueryBuilder<Data.FileSystemVShellDB.FileEntry3>(baseNodes.ToArray()), new ExtraColumn<Data.FileSystemVShellDB.FileEntry3>(false, false, false), 28));
            // Optional entry 25 with priority 29; without it the list has 25 entries.
            if (includeCurrentTable)
                nodeList.Add(new FileNode(new MatchAllClause(baseNodes.ToArray()), new CurrentTableColumn<Data.FileSystemVShellDB.FileEntry3>(), 29));
        }

        /// <summary>
        /// 查询筛选
        /// </summary>
        public FilterCriterion FileNameColumn
        {
            get
            {
                if (fileNameColumn == null)
                {
                    // Bound to nodeList[9], the LabelQuery node; throws if BuildNodes has not run.
                    // The column is created once and reused afterwards.
                    fileNameColumn = new FilterCriterion(this, "NameOfFile", QueryParser.GetResourceString("__1325259344", "NameOfFile"), nodeList[9]);
                    fileNameColumn.DataType = "String";
                    fileNameColumn.ValueChanged = OnColumnChanged;
                    fileNameColumn.Rules = QueryParser.textOperators;
                }
                return fileNameColumn;
            }
        }
        public FilterCriterion FileSizeColumn
        {
            get
            {
                if (fileSizeColumn == null)
                {
                    // Bound to nodeList[10], the SizeSortedQuery node, with range operators for
                    // numeric input.
                    fileSizeColumn = new FilterCriterion(this, "FileSize", QueryParser.GetResourceString("__446967716", "FileSize"), nodeList[10]);
                    fileSizeColumn.DataType = "Numeric";
                    fileSizeColumn.ValueChanged = OnColumnChanged;
                    fileSizeColumn.Rules = QueryParser.rangeOperators;
                }
                return fileSizeColumn;
            }
        }
        public FilterCriterion FileExtColumn
        {
            get
            {
                if (fileExtColumn == null)
                {
                    // Bound to nodeList[11], the PathSortedQuery node.
                    fileExtColumn = new FilterCriterion(this, "FileExt", QueryParser.GetResourceString("__1301504490", "FileExt"), nodeList[11]);
                    fileExtColumn.DataType = "String";
                    fileExtColumn.ValueChanged = OnColumnChanged;
                    fileExtColumn.Rules = QueryParser.textOperators;
                }
                return fileExtColumn;
            }
        }
        public FilterCriterion CreateTimeColumn
        {
            get
            {
                if (createTimeColumn == null)
                {
                    // Bound to nodeList[14], the DateQuery node.
                    createTimeColumn = new FilterCriterion(this, "CreateTime", QueryParser.GetResourceString("__1124629653", "CreateTime"), nodeList[14]);
                    createTimeColumn.DataType = "DateTime";
                    createTimeColumn.ValueChanged = OnColumnChanged;
                    createTimeColumn.Rules = QueryParser.rangeOperators;
                }
                return createTimeColumn;
            }
        }
        public FilterCriterion LastWriteColumn
        {
            get
            {
                if (lastWriteColumn == null)
                {
                    // Bound to nodeList[23], the LastWriteQuery node.
                    lastWriteColumn = new FilterCriterion(this, "LastWrite", QueryParser.GetResourceString("_1879829469", "LastWrite"), nodeList[23]);
                    lastWriteColumn.DataType = "DateTime";
                    lastWriteColumn.ValueChanged = OnColumnChanged;
                    lastWriteColumn.Rules = QueryParser.rangeOperators;
                }
                return lastWriteColumn;
            }
        }
        /// <summary>
        /// Always reports true.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// 对应整个表的查询筛选条件
        /// </summary>
        public FilterCriterion[] Slots
        {
            // The first read creates all five columns through their getters and caches the array
            // in this order.
            get => columnArray ?? (columnArray = new FilterCriterion[] { FileNameColumn, FileSizeColumn, FileExtColumn, CreateTimeColumn, LastWriteColumn });
        }
        /// <summary>
        /// Raised once by RebuildFilter and Flush after Mode is updated.
        /// </summary>
        public Action Changed
        {
            get => changedHandler;
            set => changedHandler = value;
        }
        /// <summary>
        ///  重建查询参数语句
        /// </summary>
        private void RebuildFilter()
        {
            string expression = "";
            // The property read on the left creates the column, so the field used on the right of
            // && is never null. Only active, non-empty columns add to the expression.
            if (FileNameColumn.IsActive && !fileNameColumn.IsEmpty) expression = expression + fileNameColumn.FilterExpression + " && ";
            if (FileSizeColumn.IsActive && !fileSizeColumn.IsEmpty) expression = expression + fileSizeColumn.FilterExpression + " && ";
            if (FileExtColumn.IsActive && !fileExtColumn.IsEmpty) expression = expression + fileExtColumn.FilterExpression + " && ";
            if (CreateTimeColumn.IsActive && !createTimeColumn.IsEmpty) expression = expression + createTimeColumn.FilterExpression + " && ";
            if (LastWriteColumn.IsActive && !lastWriteColumn.IsEmpty) expression = expression + lastWriteColumn.FilterExpression + " && ";

            if (!string.IsNullOrWhiteSpace(expression))
            {
                // Example: name expression X and size expression Y give "X && Y && ", trimmed to
                // "X && Y". TrimEnd strips every trailing space or ampersand, including any that
                // end the last expression itself.
                expression = expression.TrimEnd(" &".ToCharArray());
                FileInfoFilter filter = new FileInfoFilter();
                FilterExpression current = filter;
                List<QueryToken> tokens = new List<QueryToken>();
                List<QueryToken> parsed = null;
                QueryToken start = new RootToken();
                int position = 0;
                int length = 0;
                //分析开始符
                QueryParser.SkipWhitespace(0, expression, null, true, ref length);
                // Starts parsing after the leading length reported by SkipWhitespace.
                position += length;
                // Sets strict parsing on the static QueryToken.Mode, which every parse that
                // follows shares.
                QueryToken.Mode = QueryToken.ParseMode.Strict;
                bool failed = false;
                int consumed;
                // Each pass parses from the current expression node. The loop ends at the end of
                // the text, on a parse failure, or when the chain yields no successor.
                while (position < expression.Length && !failed && current != null)
                {
                    if (current.ParseToken(position, expression, start, out length, out parsed, out consumed))
                    {
                        tokens.AddRange(parsed);
                        // ParseToken must return at least one token on success. The next position
                        // is the last token's offset plus the reported length, and parsing
                        // continues from the first token's successor.
                        position = parsed[parsed.Count - 1].Offset + length;
                        current = failed ? null : parsed[0].Successor;
                    }
                    else
                    {
                        // A parse failure discards the filter, so Mode keeps its previous value.
                        failed = true;
                        filter = null;
                    }
                }
                // The filter is accepted only if the successor chain has come back to the filter
                // itself and it reports active.
                if (filter != null && current == filter && filter.IsActive)
                {
                    // Removes the old filter from the query before replacing it, so filters do not
                    // pile up on the binding.
                    if (Mode != null) Binding.RemoveFilter(Mode);
                    Mode = filter;
                }
            }
            else Mode = null;
            // Raised on every rebuild, even when a parse failure left Mode unchanged.
            if (Changed != null) Changed();
        }
        /// <summary>
        /// 还原默认表达式
        /// </summary>
        public void Flush()
        {
            // Sets the static flag shared by all FilterCriterion instances while the twenty
            // properties are reset. Flush then clears Mode and raises Changed itself instead of
            // going through RebuildFilter.
            FilterCriterion.SuppressNotifications = true;
            FileNameColumn.FilterValue = "";
            fileNameColumn.SelectedRule = null;
            fileNameColumn.IsActive = true;
            fileNameColumn.IsEmpty = true;

            FileSizeColumn.FilterValue = "";
            fileSizeColumn.SelectedRule = null;
            fileSizeColumn.IsActive = true;
            fileSizeColumn.IsEmpty = true;

            FileExtColumn.FilterValue = "";
            fileExtColumn.SelectedRule = null;
            fileExtColumn.IsActive = true;
            fileExtColumn.IsEmpty = true;

            CreateTimeColumn.FilterValue = "";
            createTimeColumn.SelectedRule = null;
            createTimeColumn.IsActive = true;
            createTimeColumn.IsEmpty = true;

            LastWriteColumn.FilterValue = "";
            lastWriteColumn.SelectedRule = null;
            lastWriteColumn.IsActive = true;
            lastWriteColumn.IsEmpty = true;
            FilterCriterion.SuppressNotifications = false;
            Mode = null;
            if (Changed != null) Changed();
        }
        private void OnColumnChanged(FilterCriterion column)
        {
            //参数整理
            if (column == fileNameColumn)
            {
                // Text columns need no validation and rebuild at once.
                RebuildFilter();
            }
            else if (column == fileSizeColumn)
            {
                //数值范围条件处理
                if (column.SelectedRule == null || !column.SelectedRule.Options.Contains("range"))
                {
                    long size;
                    // Without a range rule, the value is valid when blank or parsable as a long;
                    // "12k" makes the column inactive.
                    fileSizeColumn.IsActive = string.IsNullOrWhiteSpace(fileSizeColumn.FilterValue) || long.TryParse(fileSizeColumn.FilterValue, out size);
                }
                else if (!string.IsNullOrWhiteSpace(fileSizeColumn.FilterValue))
                {
                    // With a range rule the value must be exactly two comma-separated longs:
                    // "100,2000" is valid, while "100" or "100,abc" is not. The order of the two
                    // bounds is not checked.
                    var parts = fileSizeColumn.FilterValue.Split(new char[] { ',' });
                    long bound;
                    if (parts.Length != 2) fileSizeColumn.IsActive = false;
                    else
                    {
                        // Each loop step assigns the parse result to failed and stops at the first
                        // part that does not parse.
                        bool failed = false;
                        foreach (string part in parts)
                            if (failed = !long.TryParse(part, out bound)) break;
                        fileSizeColumn.IsActive = !failed;
                    }
                }
                else fileSizeColumn.IsActive = true;
                // Invalid input shows the error word; valid input clears it.
                fileSizeColumn.Display = fileSizeColumn.IsActive ? null : StringResources.QueryValueErrorMsgWord;
                // Invalid, non-empty input skips the rebuild, so the previous filter stays in
                // Mode.
                if (column.IsActive || column.IsEmpty)
                {
                    RebuildFilter();
                }
            }
            else if (column == fileExtColumn)
            {
                //FileExt
                RebuildFilter();
            }
            else if (column == createTimeColumn)
            {
                //日期范围条件处理
                if (column.SelectedRule == null || !column.SelectedRule.Options.Contains("range"))
                {
                    DateTime created;
                    // DateTime.TryParse here uses the current culture, so the accepted date
                    // formats depend on the machine's settings.
                    createTimeColumn.IsActive = string.IsNullOrWhiteSpace(createTimeColumn.FilterValue) || DateTime.TryParse(createTimeColumn.FilterValue, out created);
                }
                else if (!string.IsNullOrWhiteSpace(createTimeColumn.FilterValue))
                {
                    // A range needs exactly two parsable dates separated by a comma; a blank value
                    // with a range rule stays active.
                    var parts = createTimeColumn.FilterValue.Split(new char[] { ',' });
                    DateTime bound;
                    if (parts.Length != 2) createTimeColumn.IsActive = false;
                    else
                    {
                        bool failed = false;
                        foreach (string part in parts)
                            if (failed = !DateTime.TryParse(part, out bound)) break;
                        createTimeColumn.IsActive = !failed;
                    }
                }
                else createTimeColumn.IsActive = true;
                createTimeColumn.Display = createTimeColumn.IsActive ? null : StringResources.QueryValueErrorMsgWord;
                // Rebuilds only for valid or empty input, as for the size column.
                if (column.IsActive || column.IsEmpty)
                {
                    RebuildFilter();
                }
            }
            else if (column == lastWriteColumn)
            {
                //日期范围条件处理
                if (column.SelectedRule == null || !column.SelectedRule.Options.Contains("range"))
                {
                    DateTime written;
                    // Same single-date check as the creation time column.
                    lastWriteColumn.IsActive = string.IsNullOrWhiteSpace(lastWriteColumn.FilterValue) || DateTime.TryParse(lastWriteColumn.FilterValue, out written);
                }
                else if (!string.IsNullOrWhiteSpace(lastWriteColumn.FilterValue))
                {
                    // Same two-part date range rule as the creation time column.
                    var parts = lastWriteColumn.FilterValue.Split(new char[] { ',' });
                    DateTime bound;
                    if (parts.Length != 2) lastWriteColumn.IsActive = false;
                    else
                    {
                        bool failed = false;
                        foreach (string part in parts)
                            if (failed = !DateTime.TryParse(part, out bound)) break;
                        lastWriteColumn.IsActive = !failed;
                    }
                }
                else lastWriteColumn.IsActive = true;
                lastWriteColumn.Display = lastWriteColumn.IsActive ? null : StringResources.QueryValueErrorMsgWord;
                // Invalid, non-empty input leaves the current filter in place.
                if (column.IsActive || column.IsEmpty)
                {
                    RebuildFilter();
                }
            }
        }

        public void OnLoaded()
        {
        }

        public void OnUnloaded()
        {
        }

        public IEnumerable<DataRecord5> ItemSource
        {
            get { return rowSource; }
            set { rowSource = value; }
        }

        /// <summary>
        /// When set, Binding uses this sequence as the query source instead of the data context's
        /// items.
        /// </summary>
        public IEnumerable<Data.FileSystemVShellDB.FileEntry3> DataItems
        {
            get { return entitySource; }
            set { entitySource = value; }
        }
    }

}
