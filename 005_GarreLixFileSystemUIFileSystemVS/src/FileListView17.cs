/*
 * Holds the filter, paging and breadcrumb state behind a WPF list of file records, as a partial
 * DependencyObject class. BuildRecords fills allRecords with FileNode entries that each pair a
 * query with a sort column and an order number, and the five filter columns pick their nodes from
 * that list by position and are created lazily on first access. Editing a column value calls
 * OnColumnChanged, which validates numeric and date input; RebuildFilter then joins the active
 * expressions with " && ", parses them into a FilterExpression, stores it in Mode and invokes
 * Changed. Lookup hands the current node's query a data source, and ResultNodes turns the current
 * node's path into display segments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Collections.ObjectModel;
using System.Windows.Threading;
using System.Windows.Controls;

using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    /// <summary>
    /// 代表表FileImage的UI資料模型。
    /// </summary>
    public partial class FileListView17 : DependencyObject, IPagedDocument
    {
        /// <summary>
        /// Backing value for CurrentPageIndex, starting at 10; the property reads and writes this
        /// field without any checks.
        /// </summary>
        private int minRowsPerPage = 10;
        /// <summary>
        /// 取得或設定是否取得數量資訊的閾值。
        /// </summary>
        public int CurrentPageIndex { get { return minRowsPerPage; } set { minRowsPerPage = value; } }

        /// <summary>
        /// Backing value for VisiblePageCount. CanRedo also compares pages.Count against it once
        /// the source is exhausted, so with the default of 3 and only two pages loaded, backward
        /// movement is reported as unavailable.
        /// </summary>
        private int maxCachedPages = 3;
        /// <summary>
        /// 取得或設定預先提取的頁數。
        /// </summary>
        public int VisiblePageCount { get { return maxCachedPages; } set { maxCachedPages = value; } }

        /// <summary>
        /// Backing value for PageWindow, default 3, passed through unchanged by the property.
        /// </summary>
        private int maxPageScan = 3;
        /// <summary>
        /// 取得或設定預先解析的頁數。
        /// </summary>
        public int PageWindow { get { return maxPageScan; } set { maxPageScan = value; } }

        // 所有分頁(含已解析與未解析的)的弱參考
        private List<System.WeakReference> subscribers = new List<System.WeakReference>();

        private static string emptyLabel;

        public FilterExpression RootFilter = null;

        /// <summary>
        /// 代表目前的節點。
        /// </summary>
        private FileNode rootNode = null;

        /// <summary>
        /// Positional list built by BuildRecords. The column getters read fixed indexes from it, so
        /// it must be built before any column property is touched, and its insertion order must
        /// stay stable.
        /// </summary>
        private List<FileNode> allRecords = null;

        private IEnumerable<Data.FileSystemVShellDB.FileEntry8> sortSource = null;

        private IEnumerable<Data.FileSystemVShellDB.FileEntry9> pageSource = null;

        private ObservableCollection<EncryptedItem> pendingItems = null;

        private ObservableCollection<EncryptedItem> pageFilters = null;

        /// <summary>
        /// When false, ResultNodes prefixes collapsed leaf segments with the query path; when true,
        /// it uses the accumulated dotted prefix of expanded ancestors instead.
        /// </summary>
        private bool hasMorePages = false;

        private ImageItem currentPage = null;

        /// <summary>
        /// Once set, CanRedo and CanUndo judge movement from the loaded page count and the row
        /// indexes instead of assuming more data can arrive.
        /// </summary>
        private bool exhausted = false;

        private FileImageLoader loader;

        private FileImageSorter onUpdate;

        private DeleteHandler counter;

        private int reloadCount = 0;
        /// <summary>
        /// 取得數量。
        /// </summary>
        public int ItemCount { get { return reloadCount; } }

        /// <summary>
        /// Mirrors the last value assigned to PageCount and is updated even when the dependency
        /// property itself is left unchanged.
        /// </summary>
        private int lastPageIndex = 0;

        /// <summary>
        /// 代表GUI Styles間的橋梁。
        /// </summary>
        public StatusChangedHandler ActiveOptions = null;

        /// <summary>
        /// Sets the three dependency-property strings, wraps three instance handlers in the loader,
        /// sorter and delete-handler objects, and starts with an empty page collection. allRecords
        /// is not built here, so BuildRecords or SortedItems must run before the column properties
        /// are read.
        /// </summary>
        public FileListView17()
        {
            SourcePath = "FileSys";
            Name = "FileImage " + GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.Table;
            Title21 = "FileImage";

            loader = new FileImageLoader(OnFilesChanged);
            onUpdate = new FileImageSorter(OnFilesChangedByRef);
            counter = new DeleteHandler(OnFolderItemsChanged);

            ImageItem.Reset();
            pages = new ObservableCollection<ImageItem>();   
        }

        /// <summary>
        /// Replaces allRecords with a fresh list on every call, so column criteria created earlier
        /// keep pointing at nodes from the old list. Each entry pairs a query over the "FileID"
        /// name with a sort column and an order number. Positions 8, 9, 10, 13 and 21 are the ones
        /// the column getters use, so adding or removing an entry before them shifts which node
        /// each filter column gets.
        /// </summary>
        public void BuildRecords(bool withPassThrough = false)
        {
            allRecords = new List<FileNode>();
            // Holds the single base node with an empty OrderedFilter. It is not added to
            // allRecords itself; instead it is handed as an array to the two aggregate nodes at
            // the end.
            List<FileNode> d = new List<FileNode>();
            FileNode typeParam = new FileNode(new OrderedFilter<Data.FileSystemVShellDB.FileEntry9>(new string[0]), new FileIdSort<Data.FileSystemVShellDB.FileEntry9>(false, false, false), 0);
            d.Add(typeParam);

            // This is index 0 of allRecords. Each later entry's index is its position in this
            // sequence, not its order number, because the order numbers skip values such as 5, 7,
            // 9 and 11.
            typeParam = new FileNode(new NameListFilter<Data.FileSystemVShellDB.FileEntry9>(new string[] { "FileID" }), new ImageTitleSort<Data.FileSystemVShellDB.FileEntry9>(true, false, false), 0);
            allRecords.Add(typeParam);

            typeParam = new FileNode(new SecondKeyQuery<Data.FileSystemVShellDB.FileEntry9>(new string[] { "FileID" }), new DateSortColumn<Data.FileSystemVShellDB.FileEntry9>(true, false, false), 1);
            allRecords.Add(typeParam);

            typeParam = new FileNode(new ThirdKeyQuery<Data.FileSystemVShellDB.FileEntry9>(new string[] { "FileID" }), new TakenOnSortCriterion<Data.FileSystemVShellDB.FileEntry9>(true, false, false), 2);
            allRecords.Add(typeParam);

            typeParam = new FileNode(new NullableDoubleQuery<Data.FileSystemVShellDB.FileEntry9>(new string[] { "FileID" }), new RatingSortColumn<Data.FileSystemVShellDB.FileEntry9>(true, true, false), 3);
            allRecords.Add(typeParam);

            typeParam = new FileNode(new AuthorQuery<Data.FileSystemVShellDB.FileEntry9>(new string[] { "FileID" }), new AuthorColumn<Data.FileSystemVShellDB.FileEntry9>(true, false, false), 4);
            allRecords.Add(typeParam);

            typeParam = new FileNode(new AuthorSortQuery<Data.FileSystemVShellDB.FileEntry9>(new string[] { "FileID" }), new AuthorSortColumn<Data.FileSystemVShellDB.FileEntry9>(true, false, false), 6);
            allRecords.Add(typeParam);

            typeParam = new FileNode(new DoubleQuery<Data.FileSystemVShellDB.FileEntry9>(new string[] { "FileID" }), new DoubleSortColumn<Data.FileSystemVShellDB.FileEntry9>(true, true, false), 8);
            allRecords.Add(typeParam);

            typeParam = new FileNode(new ImageWidthQuery<Data.FileSystemVShellDB.FileEntry9>(new string[] { "FileID" }), new ImageWidthColumn<Data.FileSystemVShellDB.FileEntry9>(true, true, false), 10);
            allRecords.Add(typeParam);

            // Index 8, order 12: the node NameColumn filters against.
            typeParam = new FileNode(new NameSortQuery2<Data.FileSystemVShellDB.FileEntry9>(new string[] { "FileID" }), new KeywordSortColumn<Data.FileSystemVShellDB.FileEntry9>(false, false, true), 12);
            allRecords.Add(typeParam);

            // Index 9, order 13: the node SizeColumn filters against.
            typeParam = new FileNode(new SizeSortQuery<Data.FileSystemVShellDB.FileEntry9>(new string[] { "FileID" }), new ArtistSortColumn<Data.FileSystemVShellDB.FileEntry9>(false, false, true), 13);
            allRecords.Add(typeParam);

            // Index 10, order 14: the node ExtColumn filters against.
            typeParam = new FileNode(new KeySortQuery<Data.FileSystemVShellDB.FileEntry9>(new string[] { "FileID" }), new AlbumSortColumn<Data.FileSystemVShellDB.FileEntry9>(true, false, true), 14);
            allRecords.Add(typeParam);

            // The extra true argument is passed only for the nodes with orders 15, 18, 19, 21 and
            // 22.
            typeParam = new FileNode(new BoolSortQuery<Data.FileSystemVShellDB.FileEntry9>(new string[] { "FileID" }), new YearSortColumn<Data.FileSystemVShellDB.FileEntry9>(true, true, false), 15, true);
            allRecords.Add(typeParam);

            typeParam = new FileNode(new NameSortQuery<Data.FileSystemVShellDB.FileEntry9>(new string[] { "FileID" }), new CompactMenu<Data.FileSystemVShellDB.FileEntry9>(true, false, false), 16);
            allRecords.Add(typeParam);

            // Index 13, order 17: the node CreateTimeColumn filters against.
            typeParam = new FileNode(new DateSortQuery<Data.FileSystemVShellDB.FileEntry9>(new string[] { "FileID" }), new CreatedSortColumn<Data.FileSystemVShellDB.FileEntry9>(true, true, true), 17);
            allRecords.Add(typeParam);

            typeParam = new FileNode(new FlagSortedQuery<Data.FileSystemVShellDB.FileEntry9>(new string[] { "FileID" }), new DurationSortColumn<Data.FileSystemVShellDB.FileEntry9>(false, false, false), 18, true);
            allRecords.Add(typeParam);


            typeParam = new FileNode(new CloneableQuery<Data.FileSystemVShellDB.FileEntry9>(new string[] { "FileID" }), new BitrateSortColumn<Data.FileSystemVShellDB.FileEntry9>(false, false, false), 19, true);
            allRecords.Add(typeParam);

            typeParam = new FileNode(new PriorityOrderedQuery<Data.FileSystemVShellDB.FileEntry9>(new string[] { "FileID" }), new HeightSortColumn<Data.FileSystemVShellDB.FileEntry9>(false, false, false), 20);
            allRecords.Add(typeParam);

            typeParam = new FileNode(new OrderedNameFilterQuery<Data.FileSystemVShellDB.FileEntry9>(new string[] { "FileID" }), new ChannelSortColumn<Data.FileSystemVShellDB.FileEntry9>(true, true, false), 21, true);
            allRecords.Add(typeParam);

            typeParam = new FileNode(new OrderedNameFilterQueryThird<Data.FileSystemVShellDB.FileEntry9>(new string[] { "FileID" }), new LengthSortColumn<Data.FileSystemVShellDB.FileEntry9>(true, true, false), 22, true);
            allRecords.Add(typeParam);

            typeParam = new FileNode(new ModifiedItemsQuery<Data.FileSystemVShellDB.FileEntry9>(new string[] { "FileID" }), new ColorSortColumn<Data.FileSystemVShellDB.FileEntry9>(true, true, false), 23);
            allRecords.Add(typeParam);

            typeParam = new FileNode(new NameFilteredSizeQuery<Data.FileSystemVShellDB.FileEntry9>(new string[] { "FileID" }), new TagSortColumn<Data.FileSystemVShellDB.FileEntry9>(true, true, false), 24);
            allRecords.Add(typeParam);

            // Order 25 for the node at index 21.
            typeParam = new FileNode(new ModifiedDateQuery<Data.FileSystemVShellDB.FileEntry9>(new string[] { "FileID" }), new GenreSortColumn<Data.FileSystemVShellDB.FileEntry9>(true, true, false), 25);
            allRecords.Add(typeParam);

            typeParam = new FileNode(new CreatedDateQuery<Data.FileSystemVShellDB.FileEntry9>(new string[] { "FileID" }), new ReadOnlyTableLayout<Data.FileSystemVShellDB.FileEntry9>(true, true, true), 26);
            allRecords.Add(typeParam);

            // Order 27 is the highest order when pass-through is off. SortedItems.First()
            // therefore returns this node, and Lookup falls back to its query while no current
            // item is set.
            allRecords.Add(new FileNode(new ItemListQuery<Data.FileSystemVShellDB.FileEntry9>(d.ToArray()), new SettableColumn<Data.FileSystemVShellDB.FileEntry9>(false, false, false), 27));

            // With withPassThrough, the list gets a 25th entry at order 28, which then becomes the
            // node that SortedItems.First() and the Lookup fallback return instead.
            if(withPassThrough) allRecords.Add(new FileNode(new PassThroughFilter(d.ToArray()), new CurrentTableColumn<Data.FileSystemVShellDB.FileEntry9>(), 28));
        }

        private FilterCriterion fileNameColumn = null;
        /// <summary>
        /// 取得代表此表的欄位(NameOfFile)。
        /// </summary>
        public FilterCriterion NameColumn
        {
            get
            {
                // Created once and cached. The label comes from QueryParser.GetResourceString with
                // "NameOfFile" as the second argument, text operators are offered, and
                // ValueChanged routes edits to OnColumnChanged.
                if (fileNameColumn == null)
                {
                    fileNameColumn = new FilterCriterion(this, "NameOfFile", QueryParser.GetResourceString("__1325259344", "NameOfFile"), allRecords[8]);
                    fileNameColumn.DataType = "String";
                    fileNameColumn.ValueChanged = OnColumnChanged;
                    fileNameColumn.Rules = QueryParser.textOperators;
                }

                return fileNameColumn;
            }
        }

        private FilterCriterion fileSizeColumn = null;
        /// <summary>
        /// 取得代表此表的欄位(FileSize)。
        /// </summary>
        public FilterCriterion SizeColumn
        {
            get
            {
                if (fileSizeColumn == null)
                {
                    // Numeric column with range operators. OnColumnChanged checks its value as a
                    // single long or, under a range rule, as a comma-separated pair.
                    fileSizeColumn = new FilterCriterion(this, "FileSize", QueryParser.GetResourceString("__446967716", "FileSize"), allRecords[9]);
                    fileSizeColumn.DataType = "Numeric";
                    fileSizeColumn.ValueChanged = OnColumnChanged;
                    fileSizeColumn.Rules = QueryParser.rangeOperators;
                }

                return fileSizeColumn;
            }
        }

        private FilterCriterion fileExtColumn = null;
        /// <summary>
        /// 取得代表此表的欄位(FileExt)。
        /// </summary>
        public FilterCriterion ExtColumn
        {
            get
            {
                if (fileExtColumn == null)
                {
                    // String column like NameColumn, so its edits rebuild the filter without any
                    // validation.
                    fileExtColumn = new FilterCriterion(this, "FileExt", QueryParser.GetResourceString("__1301504490", "FileExt"), allRecords[10]);
                    fileExtColumn.DataType = "String";
                    fileExtColumn.ValueChanged = OnColumnChanged;
                    fileExtColumn.Rules = QueryParser.textOperators;
                }

                return fileExtColumn;
            }
        }

        private FilterCriterion createTimeColumn = null;
        /// <summary>
        /// 取得代表此表的欄位(CreateTime)。
        /// </summary>
        public FilterCriterion CreateTimeColumn
        {
            get
            {
                if (createTimeColumn == null)
                {
                    // DateTime column; OnColumnChanged validates its text with DateTime.TryParse
                    // before rebuilding.
                    createTimeColumn = new FilterCriterion(this, "CreateTime", QueryParser.GetResourceString("__1124629653", "CreateTime"), allRecords[13]);
                    createTimeColumn.DataType = "DateTime";
                    createTimeColumn.ValueChanged = OnColumnChanged;
                    createTimeColumn.Rules = QueryParser.rangeOperators;
                }

                return createTimeColumn;
            }
        }

        private FilterCriterion lastWriteColumn = null;
        /// <summary>
        /// 取得代表此表的欄位(LastWrite)。
        /// </summary>
        public FilterCriterion LastWriteColumn
        {
            get
            {
                if (lastWriteColumn == null)
                {
                    // Index 21 is the modified-date node, and depends on BuildRecords' insertion
                    // order, the same way as the other column getters.
                    lastWriteColumn = new FilterCriterion(this, "LastWrite", QueryParser.GetResourceString("_1879829469", "LastWrite"), allRecords[21]);
                    lastWriteColumn.DataType = "DateTime";
                    lastWriteColumn.ValueChanged = OnColumnChanged;
                    lastWriteColumn.Rules = QueryParser.rangeOperators;
                }

                return lastWriteColumn;
            }
        }

        /// <summary>
        /// 取得是否需要查詢其他表的內容。
        /// </summary>
        public bool IsDirty
        {
            // Always reports true; no condition makes it return false.
            get { return true; }
        }

        private FilterCriterion[] columnArray = null;
        /// <summary>
        /// 取得查詢控制器的欄位陣列。
        /// </summary>
        public FilterCriterion[] Slots
        {
            get
            {
                // Building the array reads every column property, so the first access to Slots
                // creates all five criteria. The order here is the order consumers see.
                if (columnArray == null) columnArray = new FilterCriterion[] { NameColumn, SizeColumn, ExtColumn, CreateTimeColumn, LastWriteColumn };
                return columnArray;
            }
        }

        private Action changedHandler;
        /// <summary>
        /// 取得或設定當發生變化時進行通知。
        /// </summary>
        public Action Changed { get => changedHandler; set => changedHandler = value; }

        /// <summary>
        /// Rebuilds Mode from scratch from all five columns rather than patching the previous
        /// filter, and raises Changed whether or not a new filter was installed.
        /// </summary>
        private void RebuildFilter()
        {
            string s = "";
            // Each test reads the property first, so the lazy getter has created the field that
            // the rest of the line reads. Only active, non-empty columns contribute, and each is
            // followed by " && ".
            if (NameColumn.IsActive && !fileNameColumn.IsEmpty) { s = s + fileNameColumn.FilterExpression + " && "; }
            if (SizeColumn.IsActive && !fileSizeColumn.IsEmpty) { s = s + fileSizeColumn.FilterExpression + " && "; }
            if (ExtColumn.IsActive && !fileExtColumn.IsEmpty) { s = s + fileExtColumn.FilterExpression + " && "; }
            if (CreateTimeColumn.IsActive && !createTimeColumn.IsEmpty) { s = s + createTimeColumn.FilterExpression + " && "; }
            if (LastWriteColumn.IsActive && !lastWriteColumn.IsEmpty) { s = s + lastWriteColumn.FilterExpression + " && "; }

            // Example: name expression A and size expression B give "A && B && ", which the trim
            // turns into "A && B". With no contributing column, the string stays empty and Mode is
            // cleared. The trim removes every trailing space and ampersand character, not just one
            // separator.
            if (!string.IsNullOrWhiteSpace(s))
            {
                // 如果有指定搜尋條件，則建立代表搜尋條件的FilterExpression
                s = s.TrimEnd(" &".ToCharArray());
                FilterExpression rootExpression = new ImageFilterNode();
                FilterExpression current = rootExpression;

                List<QueryToken> d = new List<QueryToken>();
                int n = 0;
                int i = 0;
                // Skips leading whitespace so parsing starts at the first real character; i
                // receives that offset, and n starts from it.
                QueryParser.SkipWhitespace(0, s, null, true, ref i);
                n += i;
                List<QueryToken> tokens;
                QueryToken e = new RootToken();
                // The mode is set on the QueryToken type rather than on a single token, so it
                // stays in effect after this method returns.
                QueryToken.Mode = QueryToken.ParseMode.Strict;

                int l;
                bool iserr = false;
                // 外圍迴圈只處理一個子搜尋條件，並嘗試下一個搜尋條件
                while (n < s.Length && !iserr && current != null)
                {
                    // Each pass parses one sub-expression from offset n and keeps its tokens. It
                    // then advances n to the last token's offset plus the length i reported by the
                    // parse, and moves current to the first token's successor. A failed parse
                    // discards rootExpression and ends the loop.
                    if (current.ParseToken(n, s, e, out i, out tokens, out l))
                    {
                        d.AddRange(tokens);
                        n = tokens[tokens.Count - 1].Offset + i;
                        current = iserr ? null : tokens[0].Successor;
                    }
                    else { iserr = true; rootExpression = null; }
                }

                // The new filter is accepted only when parsing succeeded, the successor chain led
                // back to the root, and the root reports itself active. Otherwise Mode keeps its
                // previous value, even though Changed still fires.
                if (rootExpression != null && current == rootExpression && rootExpression.IsActive)
                {
                    // The previous filter is removed from Lookup's query before being replaced, so
                    // filters do not pile up on that query.
                    if (Mode != null)
                    {
                        // 如果已經做過搜尋，則必須清除既有的搜尋條件
                        Lookup.RemoveFilter(Mode);
                    }

                    Mode = rootExpression;
                }
            }
            else Mode = null;

            if (Changed != null) Changed();
        }

        /// <summary>
        /// 清空查詢控制器欄位的值。
        /// </summary>
        public void Flush()
        {
            // Resets all five columns to blank, active and empty with no rule, then sets Mode to
            // null so the unfiltered data applies, and invokes Changed once. Each group reads the
            // property first, so a column not yet created is built before its field is used.
            FilterCriterion.SuppressNotifications = true;

            // 先清空值，再清空和值相關的欄位
            NameColumn.FilterValue = "";
            fileNameColumn.SelectedRule = null;
            fileNameColumn.IsActive = true;
            fileNameColumn.IsEmpty = true;

            SizeColumn.FilterValue = "";
            fileSizeColumn.SelectedRule = null;
            fileSizeColumn.IsActive = true;
            fileSizeColumn.IsEmpty = true;

            ExtColumn.FilterValue = "";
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

            // The flag is set on the FilterCriterion type, so it has to be lowered here or it
            // would stay raised after Flush returns.
            FilterCriterion.SuppressNotifications = false;

            // 取得所有資料
            Mode = null;
            if (Changed != null) Changed();
        }

        /// <summary>
        /// Dispatches on which cached criterion raised the change; a column that is not one of the
        /// five does nothing. Name and extension edits rebuild the filter at once. Size and the two
        /// dates are validated first, flagged with an error text when invalid, and rebuilt only
        /// when valid or empty, so an invalid entry leaves the previous filter in place.
        /// </summary>
        private void OnColumnChanged(FilterCriterion column)
        {
            if (column == fileNameColumn)
            {
                RebuildFilter();
            }
            else if (column == fileExtColumn)
            {
                RebuildFilter();
            }
            else if (column == fileSizeColumn)
            {
                // Without a rule whose Options contain "range", the value must be blank or a
                // single long: "2048" is active, while "2k" is not.
                if (column.SelectedRule == null || !column.SelectedRule.Options.Contains("range"))
                {
                    long dummy;
                    fileSizeColumn.IsActive = string.IsNullOrWhiteSpace(fileSizeColumn.FilterValue) || long.TryParse(fileSizeColumn.FilterValue, out dummy);
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(fileSizeColumn.FilterValue))
                    {
                        // A range needs exactly two comma-separated longs. "100,2000" is active,
                        // while "100", "1,2,3" or "a,5" mark the column inactive; a blank value
                        // counts as active. The loop stops at the first part that fails to parse.
                        string[] s = fileSizeColumn.FilterValue.Split(",".ToCharArray());
                        if (s.Length != 2) fileSizeColumn.IsActive = false;
                        else
                        {
                            long dummy;
                            bool flag = false;
                            foreach (string v in s)
                            {
                                if ((flag = !long.TryParse(v, out dummy))) break;
                            }
                            fileSizeColumn.IsActive = !flag;
                        }
                    }
                    else fileSizeColumn.IsActive = true;
                }

                // Display is null while the column is active and holds the resource error text
                // while it is not.
                fileSizeColumn.Display = fileSizeColumn.IsActive ? null : GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.QueryValueErrorMsgWord;

                // Rebuilds when the column is active or reports IsEmpty; an inactive, non-empty
                // column leaves Mode as it was.
                if (column.IsActive || column.IsEmpty)
                {
                    RebuildFilter();
                }
            }
            else if (column == createTimeColumn)
            {
                if (column.SelectedRule == null || !column.SelectedRule.Options.Contains("range"))
                {
                    DateTime d;
                    // Same checks as the size column, but with DateTime.TryParse, which follows
                    // the current culture's date formats.
                    createTimeColumn.IsActive = string.IsNullOrWhiteSpace(createTimeColumn.FilterValue) || DateTime.TryParse(createTimeColumn.FilterValue, out d);
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(createTimeColumn.FilterValue))
                    {
                        // Range form: two comma-separated values that must each parse as a
                        // DateTime.
                        string[] s = createTimeColumn.FilterValue.Split(",".ToCharArray());
                        if (s.Length != 2) createTimeColumn.IsActive = false;
                        else
                        {
                            DateTime d;
                            bool flag = false;
                            foreach (string v in s)
                            {
                                if ((flag = !DateTime.TryParse(v, out d))) break;
                            }
                            createTimeColumn.IsActive = !flag;
                        }
                    }
                    else createTimeColumn.IsActive = true;
                }

                createTimeColumn.Display = createTimeColumn.IsActive ? null : GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.QueryValueErrorMsgWord;
                if (column.IsActive || column.IsEmpty)
                {
                    RebuildFilter();
                }
            }
            else if (column == lastWriteColumn)
            {
                if (column.SelectedRule == null || !column.SelectedRule.Options.Contains("range"))
                {
                    DateTime d;
                    // Identical rules to the creation-time branch, applied to the last-write
                    // column.
                    lastWriteColumn.IsActive = string.IsNullOrWhiteSpace(lastWriteColumn.FilterValue) || DateTime.TryParse(lastWriteColumn.FilterValue, out d);
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(lastWriteColumn.FilterValue))
                    {
                        string[] s = lastWriteColumn.FilterValue.Split(",".ToCharArray());
                        if (s.Length != 2) lastWriteColumn.IsActive = false;
                        else
                        {
                            DateTime d;
                            bool flag = false;
                            foreach (string v in s)
                            {
                                if ((flag = !DateTime.TryParse(v, out d))) break;
                            }
                            lastWriteColumn.IsActive = !flag;
                        }
                    }
                    else lastWriteColumn.IsActive = true;
                }

                lastWriteColumn.Display = lastWriteColumn.IsActive ? null : GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.QueryValueErrorMsgWord;
                if (column.IsActive || column.IsEmpty)
                {
                    RebuildFilter();
                }
            }
        }

        #region 屬性變更

        /// <summary>
        /// 取得或設定「SourcePath」。
        /// </summary>
        public string SourcePath { get { return (string)GetValue(SourcePathProperty); } set { SetValue(SourcePathProperty, value); } }

        /// <summary>
        /// 取得或設定「Name」。
        /// </summary>
        public string Name { get { return (string)GetValue(NameProperty); } set { SetValue(NameProperty, value); } }

        /// <summary>
        /// 取得或設定「Title21」。
        /// </summary>
        public string Title21
        {
            // Off the dispatcher thread, the read is marshalled through Dispatcher.Invoke and
            // blocks until the UI thread returns the value. The setter is not marshalled, and
            // DependencyObject.SetValue throws when called from another thread.
            get { if (!this.CheckAccess()) return (string)this.Dispatcher.Invoke(new DispatcherOperationCallback((object v) => { return (string)GetValue(__1601966735Property); }), new object[1]); else return (string)GetValue(__1601966735Property); }
            set { SetValue(__1601966735Property, value); }
        }

        /// <summary>
        /// 取得所有分頁的弱參考清單。
        /// </summary>
        public List<System.WeakReference> Observers { get { return subscribers; } set { ; } }

        /// <summary>
        /// 取得或設定「PageCount」。
        /// </summary>
        public int PageCount
        {
            // Reads use the same thread marshalling as Title21.
            get { if (!this.CheckAccess()) return (int)this.Dispatcher.Invoke(new DispatcherOperationCallback((object v) => { return (int)GetValue(PageCountProperty); }), new object[1]); else return (int)GetValue(PageCountProperty); }
            // SetValue runs only when the value differs, which avoids a change notification for
            // equal values, but lastPageIndex is updated on every assignment. The comparison reads
            // PageCount and may therefore marshal to the UI thread.
            set { if (PageCount != value) SetValue(PageCountProperty, value); lastPageIndex = value; }
        }

        /// <summary>
        /// 取得是否正在忙碌。
        /// </summary>
        public bool IsBusy { get { return (bool)GetValue(__711777139Property); } set { ; } }

        #endregion

        #region 分頁

        /// <summary>
        /// Created empty in the constructor. Example for CanUndo: with five pages, exhausted set
        /// and the last shown row at Index 4, it returns false, while at Index 3 it returns true.
        /// While not exhausted, it returns true whenever pages and a non-null row collection exist,
        /// even if that collection is empty.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<ImageItem> pages;

        /// <summary>
        /// Stays null until assigned, and while it is null both CanRedo and CanUndo return false.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<ImageItem> pageRows;

        /// <summary>
        /// 取得或設定頁面的集合。
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ImageItem> PageList { get => pages; set => pages = value; }

        /// <summary>
        /// 取得或設定目前頁面列的集合。
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ImageItem> PageRows { get => pageRows; set => pageRows = value; }

        /// <summary>
        /// 取得是否可向前移動頁面。
        /// </summary>
        public bool CanRedo { get { if (pages == null || pages.Count == 0 || pageRows == null || pageRows.Count == 0 || (exhausted && pages.Count < maxCachedPages)) return false; else return pageRows[0].Index > 0; } }

        /// <summary>
        /// 取得是否可向後移動頁面。
        /// </summary>
        public bool CanUndo { get { return pages != null && pages.Count != 0 && pageRows != null && (!exhausted || (pageRows.Count != 0 && pageRows[pageRows.Count - 1].Index != pages.Count - 1)); } }
        #endregion

        #region ui render
        /// <summary>
        /// 取得由大到小經過排序的「allRecords」。
        /// </summary>
        public IOrderedEnumerable<FileNode> SortedItems { get { if (allRecords == null) BuildRecords(false); return allRecords.OrderByDescending(d => d.Order); } }

        /// <summary>
        /// 代表目前項目。
        /// </summary>
        public FileNode CurrentItem { get { return rootNode; } set { rootNode = value; } }

        /// <summary>
        /// 取得一個FileNode陣列集合，含目前項目，自根往末端查找至第一個未展開的節點。
        /// </summary>
        public FileNode[] ResultNodes
        {
            // Walks rootNode.PathNodes once, grouping nodes into display segments. A node after a
            // GroupMarker starts a blank segment, a collapsed node with a collapsed or missing
            // parent becomes its own segment, and expanded chains are joined with dots into one
            // segment. A second pass rewrites each dotted text with MemberAccessFmt and marks the
            // final segment IsLast.
            get
            {
                // With no current item, the result is an empty array rather than null.
                if (rootNode == null) return new FileNode[0];

                List<FileNode> s = new List<FileNode>();
                // Segments created for an expanded chain that has not yet reached a collapsed
                // node; they are dropped when a GroupMarker interrupts the chain.
                List<FileNode> pending = new List<FileNode>();
                FileNode t = null;
                // Dotted prefix of the expanded nodes seen since the last group start, for example
                // "a.b." after expanded nodes a and b. Collapsed leaves use it when hasMorePages
                // is true.
                string cmad = "";
                foreach (FileNode d in rootNode.PathNodes)
                {
                    // Starts a new blank segment and removes any unfinished chain segments; t
                    // stays open so the following nodes write into it.
                    if (d.Previous is GroupMarker)
                    {
                        t = new FileNode();
                        t.Text = "";
                        foreach (FileNode n in pending) s.Remove(n);
                        pending.Clear();

                        s.Add(t);
                        cmad = "";
                    }
                    else if (!d.IsExpanded && (d.Parent == null || !d.Parent.IsExpanded))
                    {
                        t = new FileNode();
                        // Leaf text is the query path plus the node text when hasMorePages is
                        // false, and otherwise the expanded-ancestor prefix plus the node text. t
                        // is reset afterwards so the next node opens a new segment.
                        if (!hasMorePages) t.Text = d.Query.Path + d.Text;
                        else t.Text = cmad + d.Text;
                        t.Value = d.Value;
                        s.Add(t);
                        t = null;
                        pending.Clear();
                    }
                    else
                    {
                        // The first node of a chain opens a segment and records it as pending.
                        // Later nodes append "." and their text, except right after a group-marker
                        // parent, where the text is replaced instead.
                        if (t == null)
                        {
                            t = new FileNode();
                            t.Text = d.Text;
                            s.Add(t);
                            pending.Add(t);
                        }
                        else if (d.Previous.Parent is GroupMarker) t.Text = d.Text;
                        else t.Text = t.Text + "." + d.Text;

                        t.Value = d.Value;
                        // Reaching a collapsed node finishes the chain, so its segment is no
                        // longer pending; an expanded node extends the prefix instead.
                        if (!d.IsExpanded) pending.Clear();
                        else cmad = cmad + d.Text + ".";
                    }
                }

                int v;
                // Example: a segment "a.b.c" starts with r = "c", becomes Format(fmt, "b", "c"),
                // and finally Format(fmt, "a", that result), so the leftmost part wraps the rest.
                // Only the last segment gets IsLast.
                for (v = 0; v < s.Count; v++)
                {
                    t = s[v];
                    string[] x = t.Text.Split(".".ToCharArray());
                    if (x.Length > 0)
                    {
                        string r = x[x.Length - 1]; int i;
                        for (i = 0; i < x.Length - 1; i++) r = string.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt, x[x.Length - 2 - i], r);
                        t.Text = r;
                    }

                    if (v == s.Count - 1) t.IsLast = true;
                }

                return s.ToArray();
            }
        }

        /// <summary>
        /// 取得ResultNodes的數量。
        /// </summary>
        public int ColumnIndex { get { if (rootNode == null) return 0; else return rootNode.Index; } }

        /// <summary>
        /// 取得目前項目所使用的查詢。
        /// </summary>
        public FileListView17.QueryBase<Data.FileSystemVShellDB.FileEntry9> Lookup
        {
            // Uses the current item's query or, when none is set, the query of the highest-order
            // node from SortedItems, which builds allRecords if needed. Source is reassigned on
            // every read: it is DataSource when set, and otherwise a deferred filter of
            // FileSystemVShellDataContext.Current.LoadedItems that keeps only FileEntry9 entries
            // and is evaluated when the query enumerates it.
            get
            {
                FileListView17.QueryBase<Data.FileSystemVShellDB.FileEntry9> query = rootNode != null ? rootNode.Query as FileListView17.QueryBase<Data.FileSystemVShellDB.FileEntry9> : SortedItems.First().Query as FileListView17.QueryBase<Data.FileSystemVShellDB.FileEntry9>;
                if (DataSource != null) query.Source = DataSource;
                else query.Source = FileSystemVShellDataContext.Current.LoadedItems.Where(d => d is Data.FileSystemVShellDB.FileEntry9).Select(d => d as Data.FileSystemVShellDB.FileEntry9);
                return query;
            }
        }
        #endregion
    }
}
