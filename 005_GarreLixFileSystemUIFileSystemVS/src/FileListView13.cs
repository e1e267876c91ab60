/*
 * Presents a table of file records as a paged, filterable view on a WPF dependency object.
 * BuildNodes fills a list of query nodes, and the five filter columns are created lazily from
 * fixed positions in that list, so the list must exist before any column getter runs. When a
 * column changes, its input is checked, then the active columns are joined into one expression and
 * parsed token by token; a parse that succeeds replaces the installed filter. Buffered added and
 * pending items are written to or removed from the data source on commit, or dropped on discard.
 * Loaded groups and the shown selection drive the navigation flags and the flattened node labels.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using System.Data.Linq;
    using System.Xml.Linq;
    using System.Data.Linq.Mapping;
    using System.Data;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Threading;
    using System.Linq;
    using System.Windows.Data;
    using System.Windows.Controls;
    using System.Data.Linq.SqlClient;
    using System;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    
    
    public partial class FileListView13 : DependencyObject, IPagedDocument {
        
        /// <summary>
        /// Every loaded group, exposed as Groups; commit, discard and RemoveDeleted walk these
        /// groups.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<MicrosoftOfficeItem> allPages;
        
        /// <summary>
        /// The groups currently shown, exposed as Selection; it stays null until set from outside,
        /// which keeps CanRedo and CanUndo false.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<MicrosoftOfficeItem> currentPages;

        /// <summary>
        /// Backs Changed, which UpdateFilter and Flush call after each filter change.
        /// </summary>
        private System.Action invalidated;

        private static string defaultTitle;

        #region Query Properties
        
        /// <summary>
        /// Backs CurrentPageIndex; starts at 10.
        /// </summary>
        private int minPageItems = 10;
        
        /// <summary>
        /// Backs PageIndex; CanRedo also compares the loaded group count against it when
        /// allowSorting is set.
        /// </summary>
        private int maxCachedPages = 3;
        
        private int pageGap = 3;
        
        /// <summary>
        /// Returned by Observers; the Observers setter discards any assigned list, so this instance
        /// is kept for the object's lifetime.
        /// </summary>
        private System.Collections.Generic.List<WeakReference> subscribers = new System.Collections.Generic.List<WeakReference>();
        
        /// <summary>
        /// Returned as ItemCount.
        /// </summary>
        private int totalItemCount = 0;
        #endregion
        #region Query Result Properties
        
        /// <summary>
        /// Written by the PageCount setter on every assignment, even when the dependency property
        /// keeps its value.
        /// </summary>
        private int maxTotalPages = 0;
        
        /// <summary>
        /// Null until BuildNodes runs; SortedItems builds it on first use, and the column getters
        /// index it directly.
        /// </summary>
        private List<FileNode> nodeList = null;
        
        /// <summary>
        /// Exposed as CurrentItem; when null, Nodes is empty, RootCount is 0 and DataSource falls
        /// back to the highest-ordered node.
        /// </summary>
        private FileNode rootNode = null;
        #endregion
        #region QueryManager Properties
        
        public ItemMappedHandler Source = null;
        
        /// <summary>
        /// Each column field is null until its property getter creates it; UpdateFilter and Flush
        /// call the getter before they use the field.
        /// </summary>
        private FilterCriterion nameColumn = null;
        
        private FilterCriterion sizeColumn = null;
        
        private FilterCriterion extColumn = null;
        
        private FilterCriterion createdColumn = null;
        
        private FilterCriterion modifiedColumn = null;
        
        /// <summary>
        /// Built once by Slots from the five column getters.
        /// </summary>
        private FilterCriterion[] columns = null;
        #endregion
        #region Predefined SetSelectClause Properties
        
        private IEnumerable<FolderEntry5> sourceEntries = null;
        
        /// <summary>
        /// When set, DataSource uses these records in place of the whole FileSystemItems table.
        /// </summary>
        private IEnumerable<Data.FileSystemVShellDB.FileEntry4> sourceRecords = null;
        #endregion
        #region Predefined Table.BindingList Properties
        
        /// <summary>
        /// New items held until CommitChanges inserts them or DiscardChanges drops the unpersisted
        /// ones.
        /// </summary>
        private ObservableCollection<AudioItem> addedEntries = null;
        
        /// <summary>
        /// Items to delete on commit; on discard they only have IsDirty cleared.
        /// </summary>
        private ObservableCollection<AudioItem> pendingItems = null;
        #endregion

        #region User Code
        
        public FilterExpression CurrentFolder = null;
        
        /// <summary>
        /// Picks how Nodes labels top-level entries: with the data source path when false, with the
        /// nested prefix when true.
        /// </summary>
        private bool allFitOnOnePage = false;
        private MicrosoftOfficeItem currentGroup = null;
        
        /// <summary>
        /// When set, CanRedo and CanUndo also check the loaded and shown page bounds.
        /// </summary>
        private bool allowSorting = false;
        #endregion

        #region Constructor
        /// <summary>
        /// Assigns the Prefix, Name and Title19 dependency properties and calls
        /// MicrosoftOfficeItem.Reset before the group collection is created. currentPages stays
        /// null, so both navigation flags are false until Selection is set.
        /// </summary>
        public FileListView13() {
            this.Prefix = "FileSys";
            this.Name = "FileMicrosoftOffice " + Resources.StringResources.Table;
            this.Title19 = "FileMicrosoftOffice";
            MicrosoftOfficeItem.Reset();
            this.allPages = new System.Collections.ObjectModel.ObservableCollection<MicrosoftOfficeItem>();
        }
        #endregion

        #region Query Properties

        public int CurrentPageIndex { get => minPageItems; set { minPageItems = value; } }
        

        public int PageIndex { get => maxCachedPages; set { maxCachedPages = value; } }
        

        public int PageGap { get => pageGap; set { pageGap = value; } }
        

        public string Prefix {
            get => (string)GetValue(PrefixProperty);
            set => SetValue(PrefixProperty, value);
        }
        

        public string Name {
            get => (string)GetValue(NameProperty);
            set => SetValue(NameProperty, value);
        }
        

        /// <summary>
        /// The getter marshals onto the dispatcher thread when called from another thread. The
        /// setter does not marshal, and a DependencyObject's SetValue must run on its owning
        /// thread.
        /// </summary>
        public string Title19 {
            get {
                
                // The callback ignores its argument; the one-element array only satisfies the
                // Invoke signature.
                DispatcherOperationCallback dgt = v=> (string)GetValue(__1601966735Property);
                return Dispatcher.CheckAccess() ? (string)dgt(null) : (string)Dispatcher.Invoke(dgt, new object[1]);
            }
            set => SetValue(__1601966735Property, value);
        }
        

        public List<WeakReference> Observers { get => subscribers; set { } }
        #endregion
        #region QueryManager Accessor Properties
        #endregion
        #region SqlClass Schema Properties
        #endregion
        #region Query Result Accessor Properties
        
        /// <summary>
        /// Reports the root node's Index, or 0 when there is no root.
        /// </summary>
        public int RootCount => (rootNode == null) ? 0 : rootNode.Index;
        
        public int ItemCount => totalItemCount;
        
        /// <summary>
        /// The getter uses the same dispatcher pattern as Title19. The setter writes the dependency
        /// property only when the value differs, so assigning an unchanged count raises no property
        /// change.
        /// </summary>
        public int PageCount {
            get {
                
                DispatcherOperationCallback dgt = v=> (int)GetValue(PageCountProperty);
                return Dispatcher.CheckAccess() ? (int)dgt(null) : (int)Dispatcher.Invoke(dgt, new object[1]);
            }
            set {
                if (this.PageCount != value) {
                    SetValue(PageCountProperty, value);
                }
                maxTotalPages = value;
            }
        }

        
        /// <summary>
        /// The setter ignores its value, so the flag comes only from the dependency property.
        /// </summary>
        public bool IsReadOnly {
            get => (bool)GetValue(__711777139Property);
            set { }
        }

        /// <summary>
        /// Computed on every access: it takes the root's query, or the first node from SortedItems
        /// when there is no root. Its Source is then reassigned each time, to SourceRecords when
        /// set, otherwise to every FileSystemItems entry that is a FileEntry4. Callers that read
        /// DataSource in a loop therefore rebuild this source on every read.
        /// </summary>
        public FileQueryBase<Data.FileSystemVShellDB.FileEntry4> DataSource {
            get {
                FileQueryBase<Data.FileSystemVShellDB.FileEntry4> query = rootNode != null
                    ? rootNode.DataSource as FileQueryBase<Data.FileSystemVShellDB.FileEntry4>
                    : SortedItems.First().DataSource as FileQueryBase<Data.FileSystemVShellDB.FileEntry4>;
                // The table branch is a deferred Where/Select over the in-memory enumeration, so
                // it is filtered again each time the query enumerates it.
                if (SourceRecords != null)
                    query.Source = SourceRecords;
                else
                    query.Source = FileSystemVShellDataContext.Instance.FileSystemItems.AsEnumerable()
                        .Where(d => d is Data.FileSystemVShellDB.FileEntry4)
                        .Select(d => d as Data.FileSystemVShellDB.FileEntry4);
                return query;
            }
        }

        /// <summary>
        /// Replaces nodeList with a new list each call, so columns created earlier keep references
        /// to nodes from the previous list. The single base node is kept outside nodeList and is
        /// passed into the all-columns node and the optional current-table node. The column getters
        /// read positions 1, 2, 3, 6 and 15, so inserting or reordering Add calls changes which
        /// node each filter column uses.
        /// </summary>
        public void BuildNodes(bool includeCurrentTable = false) {
            nodeList = new List<FileNode>();
            List<FileNode> baseNodes = new List<FileNode>();
            baseNodes.Add(new FileNode(new NameOrderedQuery<Data.FileSystemVShellDB.FileEntry4>(new string[0]), new FileIdSort<Data.FileSystemVShellDB.FileEntry4>(false, false, false), 0));
            nodeList.Add(new FileNode(new NameQuery<Data.FileSystemVShellDB.FileEntry4>(new[] { "FileID" }), new NameBehavior<Data.FileSystemVShellDB.FileEntry4>(true, true, false), 0, true));
            nodeList.Add(new FileNode(new DefaultOrderedQuery<Data.FileSystemVShellDB.FileEntry4>(new[] { "FileID" }), new ExtendedSortSet<Data.FileSystemVShellDB.FileEntry4>(false, false, true), 2));
            nodeList.Add(new FileNode(new ExtQuery<Data.FileSystemVShellDB.FileEntry4>(new[] { "FileID" }), new ExtBehavior<Data.FileSystemVShellDB.FileEntry4>(false, false, true), 3));
            nodeList.Add(new FileNode(new CreatedQuery<Data.FileSystemVShellDB.FileEntry4>(new[] { "FileID" }), new CreatedBehavior<Data.FileSystemVShellDB.FileEntry4>(true, false, true), 4));
            nodeList.Add(new FileNode(new FlagSortedQuery<Data.FileSystemVShellDB.FileEntry4>(new[] { "FileID" }), new ModifiedBehavior<Data.FileSystemVShellDB.FileEntry4>(true, true, false), 5, true));
            nodeList.Add(new FileNode(new IdQuery<Data.FileSystemVShellDB.FileEntry4>(new[] { "FileID" }), new IdBehavior<Data.FileSystemVShellDB.FileEntry4>(true, false, false), 6));
            nodeList.Add(new FileNode(new DateSortedQuery<Data.FileSystemVShellDB.FileEntry4>(new[] { "FileID" }), new OwnerBehavior<Data.FileSystemVShellDB.FileEntry4>(true, true, true), 7));
            nodeList.Add(new FileNode(new BoolSortedQuery<Data.FileSystemVShellDB.FileEntry4>(new[] { "FileID" }), new PathBehavior<Data.FileSystemVShellDB.FileEntry4>(false, false, false), 8, true));
            nodeList.Add(new FileNode(new NameFilterQuery<Data.FileSystemVShellDB.FileEntry4>(new[] { "FileID" }), new ShellHistoryItems<Data.FileSystemVShellDB.FileEntry4>(false, false, false), 9, true));
            nodeList.Add(new FileNode(new IndexSortFilter<Data.FileSystemVShellDB.FileEntry4>(new[] { "FileID" }), new ShellTrashItems<Data.FileSystemVShellDB.FileEntry4>(false, false, false), 10));
            nodeList.Add(new FileNode(new NameFilterSortQuery<Data.FileSystemVShellDB.FileEntry4>(new[] { "FileID" }), new ArchiveMenuRules<Data.FileSystemVShellDB.FileEntry4>(true, true, false), 11, true));
            nodeList.Add(new FileNode(new StarSortQuery<Data.FileSystemVShellDB.FileEntry4>(new[] { "FileID" }), new PreviewMenuRules<Data.FileSystemVShellDB.FileEntry4>(true, true, false), 12, true));
            nodeList.Add(new FileNode(new DateFileQuery<Data.FileSystemVShellDB.FileEntry4>(new[] { "FileID" }), new OrderBehavior<Data.FileSystemVShellDB.FileEntry4>(true, true, false), 13));
            nodeList.Add(new FileNode(new LimitQuery<Data.FileSystemVShellDB.FileEntry4>(new[] { "FileID" }), new ExtendedShellColumns<Data.FileSystemVShellDB.FileEntry4>(true, true, false), 14));
            nodeList.Add(new FileNode(new DateModifiedSortedSource<Data.FileSystemVShellDB.FileEntry4>(new[] { "FileID" }), new OffsetBehavior<Data.FileSystemVShellDB.FileEntry4>(true, true, false), 15));
            nodeList.Add(new FileNode(new DateCreatedSortedSource<Data.FileSystemVShellDB.FileEntry4>(new[] { "FileID" }), new FilteredShellColumns<Data.FileSystemVShellDB.FileEntry4>(true, true, true), 16));
            nodeList.Add(new FileNode(new AllColumnsQuery<Data.FileSystemVShellDB.FileEntry4>(baseNodes.ToArray()), new AllColumnsBehavior<Data.FileSystemVShellDB.FileEntry4>(false, false, false), 17));
            // Only when requested; SortedItems builds the list without this node.
            if (includeCurrentTable)
                nodeList.Add(new FileNode(new ChainedQueryAdapter(baseNodes.ToArray()), new CurrentTableColumn<Data.FileSystemVShellDB.FileEntry4>(), 18));
        }
        #endregion
        #region Schema Binding Properties
        
        /// <summary>
        /// Created on first access against nodeList[1], with text operators, and routes its changes
        /// to OnColumnChanged. The resource lookup receives the column name as its second argument.
        /// </summary>
        public FilterCriterion NameColumn {
            get {
                if ((this.nameColumn == null)) {
                    this.nameColumn = new FilterCriterion(this, "NameOfFile", QueryParser.GetResourceString("__1325259344", "NameOfFile"), nodeList[1]);
                    this.nameColumn.DataType = "String";
                    this.nameColumn.ValueChanged = this.OnColumnChanged;
                    this.nameColumn.Rules = QueryParser.textOperators;
                }
                return nameColumn;
            }
        }
        
        /// <summary>
        /// Numeric column at nodeList[2]. Range operators allow a comma-separated pair, which
        /// OnColumnChanged checks as two Int64 values.
        /// </summary>
        public FilterCriterion SizeColumn {
            get {
                if ((this.sizeColumn == null)) {
                    this.sizeColumn = new FilterCriterion(this, "FileSize", QueryParser.GetResourceString("__446967716", "FileSize"), nodeList[2]);
                    this.sizeColumn.DataType = "Numeric";
                    this.sizeColumn.ValueChanged = this.OnColumnChanged;
                    this.sizeColumn.Rules = QueryParser.rangeOperators;
                }
                return sizeColumn;
            }
        }
        
        /// <summary>
        /// Text column built from nodeList[3], like NameColumn.
        /// </summary>
        public FilterCriterion ExtColumn {
            get {
                if ((this.extColumn == null)) {
                    this.extColumn = new FilterCriterion(this, "FileExt", QueryParser.GetResourceString("__1301504490", "FileExt"), nodeList[3]);
                    this.extColumn.DataType = "String";
                    this.extColumn.ValueChanged = this.OnColumnChanged;
                    this.extColumn.Rules = QueryParser.textOperators;
                }
                return extColumn;
            }
        }
        
        /// <summary>
        /// DateTime column built from nodeList[6], validated with DateTime.TryParse.
        /// </summary>
        public FilterCriterion CreatedColumn {
            get {
                if ((this.createdColumn == null)) {
                    this.createdColumn = new FilterCriterion(this, "CreateTime", QueryParser.GetResourceString("__1124629653", "CreateTime"), nodeList[6]);
                    this.createdColumn.DataType = "DateTime";
                    this.createdColumn.ValueChanged = this.OnColumnChanged;
                    this.createdColumn.Rules = QueryParser.rangeOperators;
                }
                return createdColumn;
            }
        }
        
        /// <summary>
        /// DateTime column built from nodeList[15], validated the same way as CreatedColumn.
        /// </summary>
        public FilterCriterion ModifiedColumn {
            get {
                if ((this.modifiedColumn == null)) {
                    this.modifiedColumn = new FilterCriterion(this, "LastWrite", QueryParser.GetResourceString("_1879829469", "LastWrite"), nodeList[15]);
                    this.modifiedColumn.DataType = "DateTime";
                    this.modifiedColumn.ValueChanged = this.OnColumnChanged;
                    this.modifiedColumn.Rules = QueryParser.rangeOperators;
                }
                return modifiedColumn;
            }
        }
        
        /// <summary>
        /// Always reports true, whatever has changed.
        /// </summary>
        public bool IsDirty => true;
        
        /// <summary>
        /// The first read creates all five columns through their getters, in the order Name, Size,
        /// Ext, Created, Modified; later reads return the cached array.
        /// </summary>
        public FilterCriterion[] Slots {
            get {
                if ((this.columns == null))
                    this.columns = new FilterCriterion[5] {
                            this.NameColumn,
                            this.SizeColumn,
                            this.ExtColumn,
                            this.CreatedColumn,
                            this.ModifiedColumn
                    };
                return columns;
            }
        }
        #endregion
        #region Binding Properties
        #endregion
        #region Condition

        
        public System.Action Changed { get => invalidated; set => invalidated = value; }

        /// <summary>
        /// Joins the expressions of the columns that are active and non-empty, then parses the
        /// joined text, starting from a new criteria object. Changed is raised at the end in every
        /// path, including a failed parse.
        /// </summary>
        private void UpdateFilter() {
            string filterText = "";
            // The property is read first so the column exists before the field is used.
            if (this.NameColumn.IsActive && !this.nameColumn.IsEmpty) {
                filterText += nameColumn.FilterExpression + " && ";
            }
            if (this.SizeColumn.IsActive && !this.sizeColumn.IsEmpty) {
                filterText += sizeColumn.FilterExpression + " && ";
            }
            if (this.ExtColumn.IsActive && !this.extColumn.IsEmpty) {
                filterText += extColumn.FilterExpression + " && ";
            }
            if (this.CreatedColumn.IsActive && !this.createdColumn.IsEmpty) {
                filterText += createdColumn.FilterExpression + " && ";
            }
            if (this.ModifiedColumn.IsActive && !this.modifiedColumn.IsEmpty) {
                filterText += modifiedColumn.FilterExpression + " && ";
            }
            if (!string.IsNullOrWhiteSpace(filterText)) {
                // Removes every trailing space and ampersand. For example, "a && b && " becomes "a
                // && b".
                filterText = filterText.TrimEnd(" &".ToCharArray());
                ExtendedFileCriteria criteria = new ExtendedFileCriteria();
                FilterExpression current = criteria;
                List<QueryToken> tokens = new List<QueryToken>();
                List<QueryToken> parsed = null;
                QueryToken root = new RootToken();
                int position = 0, consumed = 0;
                // Skips leading whitespace; consumed holds how many characters were skipped, and
                // parsing starts after them.
                QueryParser.SkipWhitespace(0, filterText, null, true, ref consumed);
                position += consumed;

                // Sets the static parse mode to Strict, which stays in effect for any later
                // parsing.
                QueryToken.Mode = QueryToken.ParseMode.Strict;
                int errorPosition;
                bool failed = false;
                // Each successful step appends the parsed tokens, moves to the last token's offset
                // plus the consumed length, and follows the first token's Successor. The loop
                // stops at the end of the text, on the first failure, or when no successor is
                // left.
                while (position < filterText.Length && !failed && current != null) {
                    if (current.ParseToken(position, filterText, root, out consumed, out parsed, out errorPosition)) {
                        tokens.AddRange(parsed);
                        position = parsed[parsed.Count - 1].Offset + consumed;
                        current = failed ? null : parsed[0].Successor;
                    }
                    else {
                        failed = true;
                        criteria = null;
                    }
                }
                // A new filter replaces the old one only when no step failed, the successor chain
                // led back to the criteria object, and the criteria is active. The old filter is
                // removed from the data source before the swap. In any other case Mode keeps its
                // previous filter.
                if (criteria != null && current == criteria && criteria.IsActive) {
                    if (Mode != null) {
                        DataSource.RemoveFilter(Mode);
                    }
                    Mode = criteria;
                }
            }
            else {
                // No column contributed text, so the current filter is dropped.
                Mode = null;
            }

            if (Changed != null)
                Changed();
        }
        
        /// <summary>
        /// Resets all five columns to an empty value, no rule, active and empty. The static
        /// suppression flag is raised during the resets and lowered before Mode is cleared and
        /// Changed fires once.
        /// </summary>
        public void Flush() {
            FilterCriterion.SuppressNotifications = true;
            this.NameColumn.FilterValue = "";
            this.nameColumn.SelectedRule = null;
            this.nameColumn.IsActive = true;
            this.nameColumn.IsEmpty = true;
            this.SizeColumn.FilterValue = "";
            this.sizeColumn.SelectedRule = null;
            this.sizeColumn.IsActive = true;
            this.sizeColumn.IsEmpty = true;
            this.ExtColumn.FilterValue = "";
            this.extColumn.SelectedRule = null;
            this.extColumn.IsActive = true;
            this.extColumn.IsEmpty = true;
            this.CreatedColumn.FilterValue = "";
            this.createdColumn.SelectedRule = null;
            this.createdColumn.IsActive = true;
            this.createdColumn.IsEmpty = true;
            this.ModifiedColumn.FilterValue = "";
            this.modifiedColumn.SelectedRule = null;
            this.modifiedColumn.IsActive = true;
            this.modifiedColumn.IsEmpty = true;

            FilterCriterion.SuppressNotifications = false;
            this.Mode = null;
            if (Changed != null)
                Changed();
        }
        
        /// <summary>
        /// Identifies the sender by reference. Name and extension changes re-filter at once. Size
        /// and the two date columns first validate their input, set IsActive and Display from the
        /// result, and re-filter only when the input is valid or empty.
        /// </summary>
        private void OnColumnChanged(FilterCriterion column) {
            if (((column == this.nameColumn) && true)) {
                this.UpdateFilter();
            }
            if (((column == this.sizeColumn) && true)) {
                
                long size;
                // Without a range rule, a single value is enough: an empty or whitespace value
                // counts as valid, otherwise it must parse as Int64. For example, "abc" makes the
                // column inactive.
                if ((column.SelectedRule == null) || !column.SelectedRule.Options.Contains("range")) {
                    this.sizeColumn.IsActive = string.IsNullOrWhiteSpace(this.sizeColumn.FilterValue) || Int64.TryParse(this.sizeColumn.FilterValue, out size);
                }
                else {
                    if (!string.IsNullOrWhiteSpace(this.sizeColumn.FilterValue)) {
                        // A range needs exactly two comma-separated parts. "100,200" is valid,
                        // while "100" or "1,2,3" makes the column inactive.
                        string[] parts = this.sizeColumn.FilterValue.Split(',');
                        if ((parts.Length != 2)) {
                            this.sizeColumn.IsActive = false;
                        }
                        else {
                            bool invalid = false;
                            foreach (string part in parts) {
                                // Int64.TryParse accepts surrounding whitespace by default, so
                                // "100, 200" passes. The loop stops at the first part that fails.
                                invalid = !Int64.TryParse(part, out size);
                                if (invalid) {
                                    break;
                                }
                            }
                            this.sizeColumn.IsActive = !invalid;
                        }
                    }
                    else {
                        // An empty range value is treated as valid, so clearing the field
                        // re-filters.
                        this.sizeColumn.IsActive = true;
                    }
                }

                // An invalid value shows the error word; a valid one clears Display.
                sizeColumn.Display = sizeColumn.IsActive ? (null) : Resources.StringResources.QueryValueErrorMsgWord;
                // For invalid, non-empty input UpdateFilter is skipped, so the previously
                // installed filter stays in force.
                if (column.IsActive || column.IsEmpty) {
                    this.UpdateFilter();
                }
            }
            if (((column == this.extColumn) && true)) {
                this.UpdateFilter();
            }
            if (((column == this.createdColumn) && true)) {
                
                System.DateTime date;
                if ((column.SelectedRule == null) || !column.SelectedRule.Options.Contains("range")) {
                    // DateTime.TryParse uses the current culture, so what counts as valid depends
                    // on the user's regional settings.
                    this.createdColumn.IsActive = string.IsNullOrWhiteSpace(this.createdColumn.FilterValue) || System.DateTime.TryParse(this.createdColumn.FilterValue, out date);
                }
                else {
                    if (!string.IsNullOrWhiteSpace(this.createdColumn.FilterValue)) {
                        // Same two-part rule as the size range, with each part parsed as a
                        // DateTime. A date format that itself contains a comma gives more than two
                        // parts.
                        string[] parts = this.createdColumn.FilterValue.Split(',');
                        if ((parts.Length != 2)) {
                            this.createdColumn.IsActive = false;
                        }
                        else {
                            bool invalid = false;
                            foreach (string part in parts) {
                                invalid = !System.DateTime.TryParse(part, out date);
                                if (invalid) {
                                    break;
                                }
                            }
                            this.createdColumn.IsActive = !invalid;
                        }
                    }
                    else {
                        this.createdColumn.IsActive = true;
                    }
                }

                createdColumn.Display = createdColumn.IsActive ? (null) : Resources.StringResources.QueryValueErrorMsgWord;
                if (column.IsActive || column.IsEmpty) {
                    this.UpdateFilter();
                }
            }
            if (((column == this.modifiedColumn) && true)) {
                
                System.DateTime date;
                if ((column.SelectedRule == null) || !column.SelectedRule.Options.Contains("range")) {
                    // Same validation as the created column, applied to the modified column.
                    this.modifiedColumn.IsActive = string.IsNullOrWhiteSpace(this.modifiedColumn.FilterValue) || System.DateTime.TryParse(this.modifiedColumn.FilterValue, out date);
                }
                else {
                    if (!string.IsNullOrWhiteSpace(this.modifiedColumn.FilterValue)) {
                        string[] parts = this.modifiedColumn.FilterValue.Split(',');
                        if ((parts.Length != 2)) {
                            this.modifiedColumn.IsActive = false;
                        }
                        else {
                            bool invalid = false;
                            foreach (string part in parts) {
                                invalid = !System.DateTime.TryParse(part, out date);
                                if (invalid) {
                                    break;
                                }
                            }
                            this.modifiedColumn.IsActive = !invalid;
                        }
                    }
                    else {
                        this.modifiedColumn.IsActive = true;
                    }
                }

                modifiedColumn.Display = modifiedColumn.IsActive ? (null) : Resources.StringResources.QueryValueErrorMsgWord;
                if (column.IsActive || column.IsEmpty) {
                    this.UpdateFilter();
                }
            }
        }
        
        public void Initialize() { }
        
        public void Shutdown() { }
        #endregion
        #region Query
        
        public IEnumerable<FolderEntry5> SourceItems { get => sourceEntries; set => sourceEntries = value; }
        
        public IEnumerable<Data.FileSystemVShellDB.FileEntry4> SourceRecords { get => sourceRecords; set => sourceRecords = value; }
        #endregion
        #region Buffered Access
        
        /// <summary>
        /// ApplyChanges runs on every call, but the insert happens only once per item: marking it
        /// persisted stops a later commit from inserting it again.
        /// </summary>
        private void QueueInsert(AudioItem item) {
            item.ApplyChanges();
            if (!item.IsPersisted) {
                DataSource.InsertOnSubmit(item.DataContext as Data.FileSystemVShellDB.FileEntry4);
                item.IsPersisted = true;
                item.ViewMode = ContentMode.Compact;
            }
        }
        
        /// <summary>
        /// Returns early only when the sync view is not initialized and the data source is not
        /// editable. The order is fixed: group entries, then added entries, then deletions. Only
        /// pending items that were already persisted are deleted; the others are simply dropped
        /// with the list.
        /// </summary>
        public void CommitChanges(bool notify) {
            if (!FileSystemSyncView.IsInitialized && !DataSource.IsEditable) return;

            foreach (MicrosoftOfficeItem group in allPages) {
                if (group.Entries == null || group.Entries.Count == 0) continue;
                foreach (AudioItem entry in group.Entries) {
                    QueueInsert(entry);
                }
            }
            if (addedEntries != null) {
                foreach (AudioItem entry in addedEntries) {
                    QueueInsert(entry);
                }
            }
            // Added entries are now queued and persisted, so the separate list is dropped.
            addedEntries = null;

            if (pendingItems != null) {
                foreach (AudioItem pending in pendingItems) {
                    var item = pending;
                    if (item.IsPersisted) DataSource.DeleteOnSubmit(item.DataContext as Data.FileSystemVShellDB.FileEntry4);
                }
                pendingItems = null;
            }

            // Both static flags are set after the loops, so they change even if nothing was
            // queued.
            FileSystemSyncView.ChangesSaved = true;
            FileItemView.suppressNotifications = false;
        }
        
        /// <summary>
        /// Empties the added list but keeps the collection instance, unlike CommitChanges, which
        /// sets it to null.
        /// </summary>
        public void ClearPending() {
            if (this.addedEntries != null) this.addedEntries.Clear();
        }

        /// <summary>
        /// Works on each group's Items rather than Entries. Every persisted item not yet marked
        /// deleted is flagged and taken out of its group. The ToArray snapshot is needed because
        /// removing from the collection while enumerating it would throw.
        /// </summary>
        public void RemoveDeleted() {
            if (addedEntries != null)
                addedEntries.Clear();

            foreach (MicrosoftOfficeItem group in allPages) {
                AudioItem[] removed = group.Items.Where(d => !d.IsDeleted && d.IsPersisted).ToArray();
                foreach (var item in removed) {
                    item.IsDeleted = true;
                    group.Items.Remove(item);
                }
            }
        }

        /// <summary>
        /// Uses the same guard as CommitChanges. Pending items get IsDirty cleared. Only
        /// unpersisted items are taken out of the added list and the group entries; persisted ones
        /// stay.
        /// </summary>
        public void DiscardChanges(bool notify) {
            if (!FileSystemSyncView.IsInitialized && !DataSource.IsEditable) return;

            if (pendingItems != null) {
                foreach (AudioItem item in pendingItems) {
                    item.IsDirty = false;
                }
                pendingItems = null;
            }

            if (addedEntries != null) {
                // A snapshot again, because the loop removes from the same collection.
                var unsaved = addedEntries.Where(d => !d.IsPersisted).ToArray();
                foreach (var item in unsaved) {
                    var entry = item;
                    addedEntries.Remove(entry);
                }
            }

            foreach (MicrosoftOfficeItem group in allPages) {
                if (group.Entries == null || group.Entries.Count == 0) continue;
                AudioItem[] unsaved = group.Entries.Where(d => !d.IsPersisted).ToArray();
                foreach (var item in unsaved) {
                    var entry = item;
                    group.Entries.Remove(entry);
                }
            }

            FileItemView.suppressNotifications = false;
        }
        #endregion
        #region Query Results

        
        public ObservableCollection<MicrosoftOfficeItem> Groups { get => allPages; set => allPages = value; }
        
        public ObservableCollection<MicrosoftOfficeItem> Selection { get => currentPages; set => currentPages = value; }

        
        /// <summary>
        /// False when there are no pages or no shown page, or when the first shown page already
        /// has index 0 or lower. When allowSorting is set, it is also false while fewer pages than
        /// PageIndex are loaded.
        /// </summary>
        public bool CanRedo => !(this.allPages == null || this.allPages.Count == 0 || (allowSorting && this.allPages.Count < maxCachedPages) || this.currentPages == null || this.currentPages.Count == 0 || this.currentPages[0].Index <= 0);

        
        /// <summary>
        /// True when groups are loaded and Selection is set. With allowSorting, the selection must
        /// also be non-empty, and its last group must not be the final loaded group. For example,
        /// with 5 groups and a last shown Index of 4, the result is false.
        /// </summary>
        public bool CanUndo => !(this.allPages == null || this.allPages.Count == 0 || this.currentPages == null || (allowSorting && (this.currentPages.Count == 0 || (this.currentPages[this.currentPages.Count - 1].Index == this.allPages.Count - 1))));
        
        /// <summary>
        /// Builds the default node list on first use, so the current-table node is absent. Nodes
        /// are sorted by descending Order, so First() gives the highest-ordered node.
        /// </summary>
        public IOrderedEnumerable<FileNode> SortedItems {
            get {
                if (this.nodeList == null) this.BuildNodes();
                return this.nodeList.OrderByDescending(d => d.Order);
            }
        }
        
        public FileNode CurrentItem { get => rootNode; set => rootNode = value; }
        
        /// <summary>
        /// Flattens the root's children into labelled entries. A GroupMarker starts a blank group.
        /// A top-level, non-nested node becomes an entry and closes the open group. Runs of nested
        /// nodes merge into one group whose label grows with dotted segments, and whose key is the
        /// key of the last node merged.
        /// </summary>
        public FileNode[] Nodes {
            get {
                if (rootNode == null) return new FileNode[0];
                var result = new List<FileNode>();
                var pending = new List<FileNode>();
                FileNode group = null;
                string prefix = "";
                foreach (var child in rootNode.Children) {

                    var node = child;
                    if (node.Container is GroupMarker) {
                        group = new FileNode();
                        group.Label = "";
                        // pending holds groups opened by nested nodes that no non-nested node has
                        // closed yet; a new marker removes them from the result.
                        foreach (FileNode stale in pending) result.Remove(stale);
                        pending.Clear();
                        result.Add(group);
                        prefix = "";
                    }
                    else {
                        if (!node.IsNested && (node.Parent == null || !node.Parent.IsNested)) {
                            var entry = new FileNode();
                            if (!allFitOnOnePage) {
                                entry.Label = node.DataSource.Path + node.Label;
                            }
                            else {
                                entry.Label = prefix + node.Label;
                            }
                            entry.Key = node.Key;
                            result.Add(entry);
                            group = null;
                            pending.Clear();
                        }
                        else {
                            if (group == null) {
                                group = new FileNode();
                                group.Label = node.Label;
                                result.Add(group);
                                pending.Add(group);
                            }
                            else {
                                // A node whose container sits directly under a marker replaces the
                                // group label instead of adding a segment to it.
                                if (node.Container.Parent is GroupMarker) {
                                    group.Label = node.Label;
                                }
                                else {
                                    group.Label = group.Label + "." + node.Label;
                                }
                            }
                            group.Key = node.Key;

                            // A non-nested node ends the chain, so the group is no longer
                            // removable. A nested node adds its label to the prefix used in
                            // one-page mode.
                            if (!node.IsNested) pending.Clear();
                            else prefix = prefix + node.Label + ".";
                        }
                    }
                }
                // Rewrites each dotted label with MemberAccessFmt, working from right to left. For
                // "a.b.c", text starts as "c", becomes Format(fmt, "b", "c"), then Format(fmt,
                // "a", that result). A label with no dots stays unchanged, and only the final
                // entry gets IsLast.
                for (int i = 0; i < result.Count; i++) {
                    var d = result[i];
                    var parts = d.Label.Split('.');
                    if (parts.Length > 0) {
                        var text = parts[parts.Length - 1];
                        for (var j = 0; j < parts.Length - 1; j++) text = string.Format(Resources.StringResources.MemberAccessFmt, parts[parts.Length - 2 - j], text);
                        d.Label = text;
                    }
                    if (i == result.Count - 1) d.IsLast = true;
                }
                return result.ToArray();
            }
        }
        #endregion
    }
}
