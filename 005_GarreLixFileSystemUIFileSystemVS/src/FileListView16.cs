/*
 * Presents file records as a paged, filterable view on a WPF DependencyObject. BuildColumns fills
 * a positional list of column nodes, and nine filter criteria are created lazily, each bound to
 * one entry of that list by index. BuildFilterExpression joins the text of the active, non-empty
 * criteria with " && ", parses it into a MessageExpression stored in Mode, and raises Changed.
 * Flush resets every criterion and clears Mode. The paging fields pageList, windowPages and
 * isFullyLoaded feed CanRedo and CanUndo. Columns must be built before any criterion property is
 * read; reading SortedItems builds them.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System;
	using System.Collections.ObjectModel;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;
	using GarreLix.FileSystem.Data.FileSystemVShellDB;
	using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;
	
	public partial class FileListView16 : DependencyObject, GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument
	{        
		#region Entity views
		/// <summary>
		/// Backed by a dependency property; the constructor sets it to "FileSys".
		/// </summary>
		public string TablePrefix
		{
			get { return (string)GetValue(TablePrefixProperty); }
			set { SetValue(TablePrefixProperty, value); }
		}
		
		/// <summary>
		/// The constructor sets this to "FileMessage " followed by the localized Table string.
		/// </summary>
		public string Name
		{
			get { return (string)GetValue(NameProperty); }
			set { SetValue(NameProperty, value); }
		}
		
		/// <summary>
		/// The getter reads on the dispatcher's thread, because DependencyObject.GetValue fails on
		/// other threads. The setter calls SetValue directly, so it must run on the owning thread.
		/// </summary>
		public string MessageText
		{
			get
            {
                // The lambda ignores its argument and only fits the DispatcherOperationCallback
                // signature, so the same read can run inline or through Dispatcher.Invoke.
                DispatcherOperationCallback method = (object v)
                    =>
                {
                    return (string)this.GetValue(__1601966735Property);
                };
                // CheckAccess is true only on the thread that owns the object. Elsewhere, Invoke
                // blocks the caller until the read has run at Send, the highest dispatcher
                // priority.
                if (!this.Dispatcher.CheckAccess())
			        return (string)this.Dispatcher.Invoke(DispatcherPriority.Send, method, null);
                return (string)method(null);
            }
			set { SetValue(__1601966735Property, value); }
		}
		
		/// <summary>
		/// Reads and writes minItemsPerPage, which starts at 10; no range check is made.
		/// </summary>
		public int CurrentPageIndex
		{
			get { return minItemsPerPage; }
			set { minItemsPerPage = value; }
		}
		
		/// <summary>
		/// Starts at 3. When loading has finished, CanRedo compares pageList.Count against this
		/// value.
		/// </summary>
		public int PagingThreshold
		{
			get { return pagingThreshold; }
			set { pagingThreshold = value; }
		}
		
		/// <summary>
		/// Backed by maxPages, which starts at 3.
		/// </summary>
		public int PagingStep
		{
			get { return maxPages; }
			set { maxPages = value; }
		}
		
		/// <summary>
		/// Returns the list instance itself, so callers add and remove WeakReference entries on it
		/// directly. Assignments are ignored and the same list is kept.
		/// </summary>
		public List<WeakReference> Observers
		{
			get { return weakListeners; }
			set { }
		}
		
		/// <summary>
		/// Read-only; returns recordCount, which starts at 0.
		/// </summary>
		public int ItemCount
		{
			get { return recordCount; }
		}
				
		public int PageCount
		{
			// Uses the same dispatcher marshaling as MessageText, so a setter call from another
			// thread also goes through Invoke when it compares values.
			get
            {
                DispatcherOperationCallback method = (object v)
                    =>
                {
                    return (int)this.GetValue(PageCountProperty);
                };
                if (!this.Dispatcher.CheckAccess())
			        return (int)this.Dispatcher.Invoke(DispatcherPriority.Send, method, null);
                return (int)method(null);
            }
			set
			{
				// SetValue runs only when the value differs. extraPageThreshold is updated on
				// every assignment, equal or not.
				if (PageCount != value)
					SetValue(PageCountProperty, value);
				extraPageThreshold = value;
			}
		}

		/// <summary>
		/// Reads a dependency property; assignments through this property are ignored.
		/// </summary>
		public bool IsAscending
		{
			get { return (bool)GetValue(__711777139Property); }
			set
			{
			}
		}
		
		/// <summary>
		/// The constructor creates an empty collection. Assigning null is allowed, and CanRedo and
		/// CanUndo treat null as having no pages.
		/// </summary>
		public ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.ItemGroup> Pages
		{
			get { return pageList; }
			set { pageList = value; }
		}
		
		/// <summary>
		/// windowPages starts null and stays null until assigned. While it is null, CanRedo and
		/// CanUndo both return false.
		/// </summary>
		public ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.ItemGroup> PageIndexes
		{
			get { return windowPages; }
			set { windowPages = value; }
		}
		
		/// <summary>
		/// False with no pages, and false when fully loaded with fewer pages than pagingThreshold.
		/// Otherwise true when the first visible page index is above 0, and false while windowPages
		/// is null or empty.
		/// </summary>
		public bool CanRedo
		{
			get
			{
				// && binds tighter than ||, so the last clause is (isFullyLoaded && pageList.Count
				// < pagingThreshold). For example, fully loaded with 2 pages and a threshold of 3
				// gives false.
				if (pageList == null || pageList.Count == 0 || windowPages == null || windowPages.Count == 0 || isFullyLoaded && pageList.Count < pagingThreshold)
					return false;
				// A first visible page with Index 2 gives true; with Index 0 it gives false.
				return windowPages[0].Index > 0;
			}
		}
		
		public bool CanUndo
		{
			get
			{
				// While loading is unfinished, any non-empty pageList with a non-null windowPages
				// gives true, even if windowPages is empty. Once fully loaded, the result is true
				// only when the last visible page is not the last page. With 5 pages, a last
				// visible Index of 3 gives true and 4 gives false.
				return pageList != null && pageList.Count != 0
					&& windowPages != null
					&& (!isFullyLoaded
						|| (windowPages.Count != 0
							&& windowPages[windowPages.Count - 1].Index != pageList.Count - 1));
			}
		}
		
		private int minItemsPerPage = 10;
		private int pagingThreshold = 3;
		private int maxPages = 3;
		private List<WeakReference> weakListeners = new List<WeakReference>();
		private int recordCount = 0;
		private int extraPageThreshold = 0;
		/// <summary>
		/// Filled by BuildColumns. The criteria read fixed positions 0, 1, 2, 3, 8, 9, 10, 13 and
		/// 22, so the order of the Add calls there must not change.
		/// </summary>
		private List<FileNode> columnDefinitions = null;
		/// <summary>
		/// Exposed as CurrentItem. It drives FlatColumns, ColumnCount and the choice of DataSource.
		/// </summary>
		private FileNode rootColumn = null;
		public MarkHandler SortOrder = null;
		private ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.ItemGroup> pageList = null;
		private ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.ItemGroup> windowPages = null;
		
		/// <summary>
		/// Builds the columns on first use, without the child column. OrderByDescending is stable,
		/// so equal priorities keep list order. The query is deferred and sorts the list as it
		/// stands when enumerated.
		/// </summary>
		public IOrderedEnumerable<FileNode> SortedItems
		{
			get
			{
				if (columnDefinitions == null)
					BuildColumns(false);
				return columnDefinitions.OrderByDescending(d => d.Priority);
			}
		}
		
		public FilterCriterion MsgFromAliasColumn
		{
			get
			{
				// Created once and then reused. Creation reads columnDefinitions[0], so the
				// columns must already exist. Its ValueChanged is wired to ApplyFilter and its
				// operators are the text set.
				if (textFilter == null)
				{
					textFilter = new FilterCriterion(this, "MsgFromAlias",
						QueryParser.GetResourceString("__187430618", "MsgFromAlias"), columnDefinitions[0]);
					textFilter.DataType = "String";
					textFilter.ValueChanged = ApplyFilter;
					textFilter.Rules = QueryParser.textOperators;
				}
				return textFilter;
			}
		}
		private FilterCriterion textFilter = null;
		
		public FilterCriterion MsgFromColumn
		{
			get
			{
				// Same lazy pattern, bound to columnDefinitions[1].
				if (codeFilter == null)
				{
					codeFilter = new FilterCriterion(this, "MsgFrom",
						QueryParser.GetResourceString("__1212549068", "MsgFrom"), columnDefinitions[1]);
					codeFilter.DataType = "String";
					codeFilter.ValueChanged = ApplyFilter;
					codeFilter.Rules = QueryParser.textOperators;
				}
				return codeFilter;
			}
		}
		private FilterCriterion codeFilter = null;
		
		public FilterCriterion MsgSubjectColumn
		{
			get
			{
				// Same lazy pattern, bound to columnDefinitions[2].
				if (msgSubjectColumn == null)
				{
					msgSubjectColumn = new FilterCriterion(this, "MsgSubject",
						QueryParser.GetResourceString("__301142522", "MsgSubject"), columnDefinitions[2]);
					msgSubjectColumn.DataType = "String";
					msgSubjectColumn.ValueChanged = ApplyFilter;
					msgSubjectColumn.Rules = QueryParser.textOperators;
				}
				return msgSubjectColumn;
			}
		}
		private FilterCriterion msgSubjectColumn = null;
		
		public FilterCriterion ReceivedDateColumn
		{
			get
			{
				// Bound to columnDefinitions[3]. It is typed DateTime and uses rangeOperators
				// instead of the text operators.
				if (dateFilter == null)
				{
					dateFilter = new FilterCriterion(this, "ReceivedDateTime",
						QueryParser.GetResourceString("__130370852", "ReceivedDateTime"), columnDefinitions[3]);
					dateFilter.DataType = "DateTime";
					dateFilter.ValueChanged = ApplyFilter;
					dateFilter.Rules = QueryParser.rangeOperators;
				}
				return dateFilter;
			}
		}
		private FilterCriterion dateFilter = null;
		
		public FilterCriterion FileNameColumn
		{
			get
			{
				// List position 8 holds the node built with index 9, because BuildColumns skips 8
				// and list positions lag the index argument from there on.
				if (fileNameColumn == null)
				{
					fileNameColumn = new FilterCriterion(this, "NameOfFile",
						QueryParser.GetResourceString("__1325259344", "NameOfFile"), columnDefinitions[8]);
					fileNameColumn.DataType = "String";
					fileNameColumn.ValueChanged = ApplyFilter;
					fileNameColumn.Rules = QueryParser.textOperators;
				}
				return fileNameColumn;
			}
		}
		private FilterCriterion fileNameColumn = null;
		
		public FilterCriterion FileSizeColumn
		{
			get
			{
				// Bound to position 9 (index argument 10). It is typed Numeric and uses range
				// operators, so size comparisons are offered instead of text matching.
				if (fileSizeColumn == null)
				{
					fileSizeColumn = new FilterCriterion(this, "FileSize",
						QueryParser.GetResourceString("__446967716", "FileSize"), columnDefinitions[9]);
					fileSizeColumn.DataType = "Numeric";
					fileSizeColumn.ValueChanged = ApplyFilter;
					fileSizeColumn.Rules = QueryParser.rangeOperators;
				}
				return fileSizeColumn;
			}
		}
		private FilterCriterion fileSizeColumn = null;
		
		public FilterCriterion FileExtColumn
		{
			get
			{
				if (fileExtColumn == null)
				{
					// Bound to position 10, which holds the node built with index argument 11.
					fileExtColumn = new FilterCriterion(this, "FileExt",
						QueryParser.GetResourceString("__1301504490", "FileExt"), columnDefinitions[10]);
					fileExtColumn.DataType = "String";
					fileExtColumn.ValueChanged = ApplyFilter;
					fileExtColumn.Rules = QueryParser.textOperators;
				}
				return fileExtColumn;
			}
		}
		private FilterCriterion fileExtColumn = null;
		
		public FilterCriterion CreateTimeColumn
		{
			get
			{
				if (createTimeColumn == null)
				{
					// Position 13 holds the DateQuery node built with index 14. It is
					// DateTime-typed with range operators.
					createTimeColumn = new FilterCriterion(this, "CreateTime",
						QueryParser.GetResourceString("__1124629653", "CreateTime"), columnDefinitions[13]);
					createTimeColumn.DataType = "DateTime";
					createTimeColumn.ValueChanged = ApplyFilter;
					createTimeColumn.Rules = QueryParser.rangeOperators;
				}
				return createTimeColumn;
			}
		}
		private FilterCriterion createTimeColumn = null;
		
		public FilterCriterion LastWriteColumn
		{
			get
			{
				// Position 22 holds the AccessedDateQuery node built with index 23.
				// CreatedDateQuery sits at position 21, one before it.
				if (endDateFilter == null)
				{
					endDateFilter = new FilterCriterion(this, "LastWrite",
						QueryParser.GetResourceString("_1879829469", "LastWrite"), columnDefinitions[22]);
					endDateFilter.DataType = "DateTime";
					endDateFilter.ValueChanged = ApplyFilter;
					endDateFilter.Rules = QueryParser.rangeOperators;
				}
				return endDateFilter;
			}
		}
		private FilterCriterion endDateFilter = null;
		#endregion
        #region Entity throw values
        
        public FileNode CurrentItem
        {
            get { return rootColumn; }
            set { rootColumn = value; }
        }
        
        /// <summary>
        /// Returns an empty array when no root is set. Otherwise it flattens rootColumn.Descendants
        /// into display entries, then rewrites their dotted labels with MemberAccessFmt.
        /// </summary>
        public FileNode[] FlatColumns
        {
            get
            {
                if (rootColumn == null)
					return new FileNode[0];
    
                List<FileNode> flat = new List<FileNode>();
                // pending holds group entries that were started by nested nodes but not yet closed
                // by a non-nested leaf.
                List<FileNode> pending = new List<FileNode>();
				FileNode group = null;
                string prefix = "";
                foreach (FileNode d in rootColumn.Descendants)
                {
                    // A GroupMarker drops any unfinished groups from the result, adds a fresh
                    // unlabeled group and resets the dotted prefix.
                    if (d.Query is GroupMarker)
                    {
                        group = new FileNode();
                        group.Label = "";
                        foreach (var d2 in pending)
                            flat.Remove(d2);
                        pending.Clear();
                        flat.Add(group);
                        prefix = "";
                    }
                    else if (!d.IsNested && (d.Parent == null || !d.Parent.IsNested))
                    {
                        var item = new FileNode();
                        // canGoForward starts false. While it is false, labels are prefixed with
                        // the node's DataSource.Path; otherwise they use the accumulated dotted
                        // prefix.
                        if (!canGoForward)
                            item.Label = d.DataSource.Path + d.Label;
                        else
                            item.Label = prefix + d.Label;
                        item.Tag = d.Tag;
                        flat.Add(item);
                        // Clearing group makes the next nested node start a new entry instead of
                        // extending this one.
                        group = null;
                        pending.Clear();
                    }
                    else
                    {
                        // The first nested node of a run opens a group entry labeled with its own
                        // name. Later nodes either replace that label, when their owner's parent
                        // is a GroupMarker, or append ".Label" to it.
                        if (group == null)
                        {
                            group = new FileNode();
                            group.Label = d.Label;
                            flat.Add(group);
                            pending.Add(group);
                        }
                        else if (d.Owner.Parent is GroupMarker)
                            group.Label = d.Label;
                        else
                            group.Label = group.Label + "." + d.Label;
                        group.Tag = d.Tag;
                        // A non-nested node ends the chain, so the group is kept. A nested node
                        // extends the prefix, which is cleared only at the next GroupMarker.
                        if (!d.IsNested)
                            pending.Clear();
                        else
                            prefix = prefix + d.Label + ".";
                    }
                }
                for (int j = 0; j < flat.Count; j++)
                {
                    FileNode d = flat[j];
                    var i = new char[] { '.' };
                    // For "A.B.C", the parts are [A, B, C] and text starts as C. Then text becomes
                    // Format(fmt, B, C), then Format(fmt, A, that). A label without dots passes
                    // through unchanged.
                    string[] parts = d.Label.Split(i);
                    if (parts.Length > 0)
                    {
                        var text = parts[parts.Length - 1];
                        for (int k = 0; k < parts.Length - 1; k++)
                            text = string.Format(Resources.StringResources.MemberAccessFmt, parts[parts.Length - 2 - k], text);
                        d.Label = text;
                    }
                    // Only the final entry is flagged IsLast.
                    if (j == flat.Count - 1)
                        d.IsLast = true;
                }
                return flat.ToArray();
            }
        }
        
        public int ColumnCount
        {
			get
			{
				if (rootColumn == null)
					return 0;
                // Returns the root node's Index rather than counting columns; with no root it
                // returns 0.
                return rootColumn.Index;
			}
        }
        
        public FileQueryBase<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29> DataSource
		{
			get
			{
                // Uses the root's source when a root is set. Otherwise it uses the source of the
                // highest-priority column, which builds the columns if needed. The as cast yields
                // null unless the source is a FileQueryBase of FileRecord29, so the next line
                // needs that type.
                var t = (rootColumn != null ? rootColumn.DataSource : SortedItems.First().DataSource) as FileQueryBase<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>;
                // Each read reassigns Source on the shared query object: CustomSource when set,
                // otherwise the data context's Items narrowed to FileRecord29.
                if (CustomSource != null)
                    t.Source = CustomSource;
                else
                    t.Source = GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.Instance.Items.Where(d => d is GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29).Select(d => d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29);
				return t;
			}
        }

        private IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry6> extraSource = null;
        private IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29> dataFiles = null;
        private ObservableCollection<FilterItem> pendingItems = null;
        private ObservableCollection<FilterItem> itemCache = null;
        public FilterExpression DefaultFilter = null;
        /// <summary>
        /// Starts false; it selects the label form used in FlatColumns.
        /// </summary>
        private bool canGoForward = false;
        private Action onChanged = null;
                       
        private FilterCriterion[] slotsCache = null;

        public bool IsDirty
        {
            // Returns true unconditionally, whatever the filter or page state.
            get { return true; }
        }
		
		public FilterCriterion[] Slots
        {
			get
			{
                // The first read creates all nine criteria, so the columns must already be built.
                // The array keeps the criteria in the same order BuildFilterExpression tests them.
                if (slotsCache == null)
				    slotsCache = new FilterCriterion[] {
						    MsgFromAliasColumn, MsgFromColumn, MsgSubjectColumn
                            , ReceivedDateColumn, FileNameColumn, FileSizeColumn
                            , FileExtColumn, CreateTimeColumn, LastWriteColumn
                    };
				return slotsCache;
			}
        }
        #endregion
        #region Entity parameters

        private ItemGroup activePage = null;
        /// <summary>
        /// Read by CanRedo and CanUndo to tell whether every page has been loaded.
        /// </summary>
        private bool isFullyLoaded = false;

        /// <summary>
        /// Invoked at the end of BuildFilterExpression and Flush; when null, nothing is notified.
        /// </summary>
        public Action Changed
        {
            get { return onChanged; }
            set { onChanged = value; }
        }

        #endregion

        #region changes monitoring

        private void BuildFilterExpression()
        {
            var expr = "";
            // Each test reads the property first, which creates the criterion if needed, so the
            // backing field used next is non-null.
            if (MsgFromAliasColumn.IsActive && !textFilter.IsEmpty)
                expr = expr + textFilter.FilterExpression + " && ";
            if (MsgFromColumn.IsActive && !codeFilter.IsEmpty)
                expr = expr + codeFilter.FilterExpression + " && ";
            if (MsgSubjectColumn.IsActive && !msgSubjectColumn.IsEmpty)
                expr = expr + msgSubjectColumn.FilterExpression + " && ";
            if (ReceivedDateColumn.IsActive && !dateFilter.IsEmpty)
                expr = expr + dateFilter.FilterExpression + " && ";
            if (FileNameColumn.IsActive && !fileNameColumn.IsEmpty)
                expr = expr + fileNameColumn.FilterExpression + " && ";
            if (FileSizeColumn.IsActive && !fileSizeColumn.IsEmpty)
                expr = expr + fileSizeColumn.FilterExpression + " && ";
            if (FileExtColumn.IsActive && !fileExtColumn.IsEmpty)
                expr = expr + fileExtColumn.FilterExpression + " && ";
            if (CreateTimeColumn.IsActive && !createTimeColumn.IsEmpty)
                expr = expr + createTimeColumn.FilterExpression + " && ";
            if (LastWriteColumn.IsActive && !endDateFilter.IsEmpty)
                expr = expr + endDateFilter.FilterExpression + " && ";
            // Two contributing criteria "X" and "Y" give "X && Y && ". TrimEnd strips trailing
            // spaces and ampersands to leave "X && Y". It also strips any trailing spaces or '&'
            // from the last criterion's own text.
            if (!string.IsNullOrWhiteSpace(expr))
            {
                expr = expr.TrimEnd(" &".ToCharArray());
                // t keeps the expression being built, and f is the parser currently consuming
                // text. f starts as the same object.
                var t = new MessageExpression();
                var f = t as FilterExpression;
                var tokens = new List<QueryToken>();
                List<QueryToken> parsed;
                var i = new RootToken();
                int j = 0;
                int length = 0;
                // SkipWhitespace reports in length how many leading characters to skip, so parsing
                // starts after them.
                QueryParser.SkipWhitespace(0, expr, null, true, ref length);
                j += length;
                // Mode is static on QueryToken, so strict parsing stays in effect for every later
                // parse, not only this one.
                QueryToken.Mode = QueryToken.ParseMode.Strict;
                int consumed;
                bool failed = false;
                while (j < expr.Length && !failed && f != null)
                {
                    // On success, the tokens are appended, j moves to the last token's Offset plus
                    // length, and parsing continues with the first token's Successor. The loop
                    // ends at end of text, on failure, or when a Successor is null.
                    if (f.ParseToken(j, expr, i, out length, out parsed, out consumed))
                    {
                        tokens.AddRange(parsed);
                        j = parsed[parsed.Count - 1].Offset + length;
                        f = !failed ? parsed[0].Successor : null;
                    }
                    else
                    {
                        // Any failure discards the whole expression, so Mode keeps its previous
                        // value.
                        failed = true;
                        t = null;
                    }
                }
                // The result is accepted only when the chain ended back on the root expression and
                // that expression is active. The old Mode filter is removed from DataSource before
                // the new one replaces it.
                if (t != null && f == t && t.IsActive)
                {
                    if (Mode != null)
                        DataSource.RemoveFilter(Mode);
                    Mode = t;
                }
                
            }
            else
                Mode = null;
            
            // Changed is raised on every path, including a parse that was rejected.
            if (Changed != null)
                Changed();
        }
        #endregion

        #region Entity creation
		
		/// <summary>
		/// ItemGroup.Reset is a static call, so it applies beyond this instance. Columns are not
		/// built here: call BuildColumns or read SortedItems before touching any criterion.
		/// </summary>
		public FileListView16()
		{
			TablePrefix = "FileSys";
			Name = "FileMessage " + Resources.StringResources.Table;
			MessageText = "FileMessage";
			ItemGroup.Reset();
			pageList = new ObservableCollection<ItemGroup>();
		}		
		#endregion

        #region query methods
		
		/// <summary>
		/// Each call replaces the list with new nodes. Criteria created earlier stay bound to the
		/// nodes of the earlier list. Each node gets a source, an options object with three flags,
		/// and an index; some also pass a trailing true.
		/// </summary>
		public void BuildColumns(bool includeChildren = false)
		{
			columnDefinitions = new List<FileNode>();
            var childNodes = new List<FileNode>();
            var keyNames = new List<string>();
			// This index-0 node goes only into childNodes, not columnDefinitions. It later feeds
			// the column-list source and the optional child source.
			var d = new FileNode(new EmptyFieldSource<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(new string[0]), new CoreShellItem<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(false, false, false), 0);
            // Every following source gets its own copy of ["FileID"] from ToArray; the first node
            // took an empty array instead.
            keyNames.Add("FileID");
			childNodes.Add(d);
			d = new FileNode(new DateQuery2<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(keyNames.ToArray()), new FileIdAscOptions<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(true, false, true), 0);
			columnDefinitions.Add(d);
			d = new FileNode(new FileIdSource1<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(keyNames.ToArray()), new FileIdOptions1<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(true, false, true), 1);
			columnDefinitions.Add(d);
			d = new FileNode(new FileIdSource2<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(keyNames.ToArray()), new CloseFileItem<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(true, false, true), 2);
			columnDefinitions.Add(d);
			d = new FileNode(new FileIdSource3<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(keyNames.ToArray()), new FileIdOptions3<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(true, true, true), 3);
			columnDefinitions.Add(d);
			d = new FileNode(new FileIdSource4<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(keyNames.ToArray()), new CopyItem<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(true, false, false), 4);
			columnDefinitions.Add(d);
			d = new FileNode(new FileIdSource5<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(keyNames.ToArray()), new ColumnSetBuilder<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(true, false, false), 5);
			columnDefinitions.Add(d);
			d = new FileNode(new FileIdSource6<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(keyNames.ToArray()), new FileIdOptions6<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(true, false, false), 6);
			columnDefinitions.Add(d);
			d = new FileNode(new FileIdSource7<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(keyNames.ToArray()), new BooleanColumn<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(true, false, false), 7);
			columnDefinitions.Add(d);
			// Index 8 is skipped, so from this node on, the list position is one less than the
			// index argument: position 8 holds index 9.
			d = new FileNode(new FileIdSource9<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(keyNames.ToArray()), new ExportItem<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(false, false, true), 9);
			columnDefinitions.Add(d);
			d = new FileNode(new FileIdSource10<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(keyNames.ToArray()), new FileIdOptions10<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(false, false, true), 10);
			columnDefinitions.Add(d);
			d = new FileNode(new FileIdSource11<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(keyNames.ToArray()), new ComputedColumn<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(true, false, true), 11);
			columnDefinitions.Add(d);
			d = new FileNode(new FileIdSource12<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(keyNames.ToArray()), new DecryptItem<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(true, true, false), 12, true);
			columnDefinitions.Add(d);
			d = new FileNode(new FileIdSource13<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(keyNames.ToArray()), new CompactShellItemGroup<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(true, false, false), 13);
			columnDefinitions.Add(d);
			d = new FileNode(new DateQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(keyNames.ToArray()), new FileIdOptions14<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(true, true, true), 14);
			columnDefinitions.Add(d);
			d = new FileNode(new FileIdSource15<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(keyNames.ToArray()), new EmptyShellItemGroup<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(false, false, false), 15, true);
			columnDefinitions.Add(d);
			d = new FileNode(new FileIdSource16<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(keyNames.ToArray()), new FileIdOptions16<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(false, false, false), 16, true);
			columnDefinitions.Add(d);
			d = new FileNode(new FileIdSource17<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(keyNames.ToArray()), new ArchiveShellItem<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(false, false, false), 17);
			columnDefinitions.Add(d);
			d = new FileNode(new FileIdSource18<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(keyNames.ToArray()), new FileIdOptions18<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(true, true, false), 18, true);
			columnDefinitions.Add(d);
			d = new FileNode(new FileIdSource19<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(keyNames.ToArray()), new AboutItem<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(true, true, false), 19, true);
			columnDefinitions.Add(d);
			d = new FileNode(new ModifiedDateQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(keyNames.ToArray()), new FileIdOptions20<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(true, true, false), 20);
			columnDefinitions.Add(d);
			d = new FileNode(new FileIdSource21<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(keyNames.ToArray()), new ExtendedTableLayout<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(true, true, false), 21);
			columnDefinitions.Add(d);
			d = new FileNode(new CreatedDateQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(keyNames.ToArray()), new CompactTableLayout<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(true, true, false), 22);
			columnDefinitions.Add(d);
			d = new FileNode(new AccessedDateQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(keyNames.ToArray()), new DesktopShellItem<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(true, true, true), 23);
			columnDefinitions.Add(d);
			// Always appended last, at position 23, and wraps the child node list.
			columnDefinitions.Add(new FileNode(new ColumnListSource<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(childNodes.ToArray()), new CloneableFieldSpec<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(false, false, false), 24));
			// Only an explicit true adds the node at position 24. SortedItems builds with false.
			if (includeChildren)
				columnDefinitions.Add(new FileNode(new ChildColumnSource(childNodes.ToArray()), new ChildColumnOptions<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29>(), 25));
		}		
		#endregion
		
		#region other methods
		#region change tracking

		public void Flush()
		{
            // SuppressNotifications is static, so while it is set it applies to every
            // FilterCriterion instance, not only this view's.
            FilterCriterion.SuppressNotifications = true;
            // Each criterion is read through its property so it exists, then reset to an empty
            // value, no rule, active and empty. BuildFilterExpression skips empty criteria, so
            // none will contribute afterwards.
            MsgFromAliasColumn.FilterValue = "";
            textFilter.SelectedRule = null;
            textFilter.IsActive = true;
            textFilter.IsEmpty = true;
            MsgFromColumn.FilterValue = "";
            codeFilter.SelectedRule = null;
            codeFilter.IsActive = true;
            codeFilter.IsEmpty = true;
            MsgSubjectColumn.FilterValue = "";
            msgSubjectColumn.SelectedRule = null;
            msgSubjectColumn.IsActive = true;
            msgSubjectColumn.IsEmpty = true;
            ReceivedDateColumn.FilterValue = "";
            dateFilter.SelectedRule = null;
            dateFilter.IsActive = true;
            dateFilter.IsEmpty = true;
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
            endDateFilter.SelectedRule = null;
            endDateFilter.IsActive = true;
            endDateFilter.IsEmpty = true;
            FilterCriterion.SuppressNotifications = false;
            // With every criterion empty, BuildFilterExpression would also produce empty text and
            // a null Mode, so Mode is cleared directly.
            Mode = null;
            
            // Changed is raised once, after all resets and after the flag is lowered.
            if (Changed != null)
                Changed();
		}	
		
		#endregion                 
        #endregion                       
	}
}
