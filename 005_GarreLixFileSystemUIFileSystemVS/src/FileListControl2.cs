/*
 * Backs a paged file list as a WPF dependency object: it holds page collections and paging
 * numbers, builds a fixed set of column nodes, and exposes text, numeric and date filter criteria
 * bound to those columns by list position. Columns are built lazily by BuildColumns, so the column
 * list must exist before any criterion is first read. Each criterion reports value changes to
 * ValidateFilter, and RebuildFilter joins the active criteria into one expression, parses it into
 * a filter tree, swaps that tree into Mode on FileQuery and then raises Changed. The Description
 * and PageCount getters marshal to the dispatcher thread, so they can be read off the UI thread.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	using GarreLix.FileSystem.Data.FileSystemVShellDB;

	public partial class FileListControl2 : System.Windows.DependencyObject, IPagedDocument {

		/// <summary>
		/// Page collection exposed through Items; created empty in the constructor and read by
		/// CanRedo and CanUndo.
		/// </summary>
		private System.Collections.ObjectModel.ObservableCollection<TreeNode3> pages;

		/// <summary>
		/// Stays null until assigned through GroupedItems, and CanRedo and CanUndo both return
		/// false while it is null.
		/// </summary>
		private System.Collections.ObjectModel.ObservableCollection<TreeNode3> groupedItems;

		private FileLoader fileLoader;

		/// <summary>
		/// deleteHandler and reloadHandler are created in the constructor around
		/// OnEntriesRefChanged and OnItemsChanged and kept here.
		/// </summary>
		private ExportChangedHandler deleteHandler;

		private ImportChangedHandler reloadHandler;

		private System.Action refreshedHandler;

		private static string displayNameText;

		/// <summary>
		/// Reads and writes minEntriesPerPage (default 10), not a page position; the names differ,
		/// so go by the field.
		/// </summary>
		public int CurrentPageIndex {
			get {
				return minEntriesPerPage;
			}
			set {
				minEntriesPerPage = value;
			}
		}

		/// <summary>
		/// Backed by maxWindowSize (default 3), which CanRedo compares against the page count once
		/// the end is reached.
		/// </summary>
		public int PageOffset {
			get {
				return maxWindowSize;
			}
			set {
				maxWindowSize = value;
			}
		}

		/// <summary>
		/// Backed by maxPages, default 3.
		/// </summary>
		public int PageSpan {
			get {
				return maxPages;
			}
			set {
				maxPages = value;
			}
		}

		public string FilePath {
			get {
				return (string)GetValue(FilePathProperty);
			}
			set {
				SetValue(FilePathProperty, value);
			}
		}

		public string Name {
			get {
				return (string)GetValue(NameProperty);
			}
			set {
				SetValue(NameProperty, value);
			}
		}

		public string Description {
			get {
				// The getter is wrapped in a callback so that the same read can run directly or
				// through Dispatcher.Invoke.
				System.Windows.Threading.DispatcherOperationCallback getter = new System.Windows.Threading.DispatcherOperationCallback(state => (string)GetValue(__1601966735Property));
				// A dependency property can only be read on its owning thread, so calls from other
				// threads are marshalled and block until the read completes.
				if (!Dispatcher.CheckAccess()) {
					return (string)Dispatcher.Invoke(getter, new object[1]);
				}
				return (string)getter(null);
			}
			set {
				SetValue(__1601966735Property, value);
			}
		}

		public System.Collections.Generic.List<System.WeakReference> Observers {
			get {
				return subscriberRefs;
			}
			set {
			}
		}

		public int ItemCount {
			get {
				return renderedCount;
			}
		}

		/// <summary>
		/// Reads the page count on the dispatcher thread when called from elsewhere, in the same
		/// way as Description.
		/// </summary>
		public int PageCount {
			get {
				System.Windows.Threading.DispatcherOperationCallback getter = new System.Windows.Threading.DispatcherOperationCallback(state => (int)GetValue(PageCountProperty));
				if (!Dispatcher.CheckAccess()) {
					return (int)Dispatcher.Invoke(getter, new object[1]);
				}
				return (int)getter(null);
			}
			set {
				// The dependency property is written only when the value changes, which avoids
				// change notifications for an unchanged value.
				if (this.PageCount != value) {
					SetValue(PageCountProperty, value);
				}
				// currentPage is updated on every assignment, even when the dependency property
				// was left as it was.
				currentPage = value;
			}
		}

		public bool IsAscending {
			get {
				return (bool)GetValue(__711777139Property);
			}
			set {
			}
		}

		public System.Collections.ObjectModel.ObservableCollection<TreeNode3> Items {
			get {
				return pages;
			}
			set {
				pages = value;
			}
		}

		public System.Collections.ObjectModel.ObservableCollection<TreeNode3> GroupedItems {
			get {
				return groupedItems;
			}
			set {
				groupedItems = value;
			}
		}

		public bool CanRedo {
			get {
				// Returns false with no pages or no grouped page, or when the end is reached and
				// fewer pages than the window size are loaded. Otherwise it reads groupedItems[0].
				if (pages == null || pages.Count == 0 || groupedItems == null || groupedItems.Count == 0 || (endReached && pages.Count < maxWindowSize)) {
					return false;
				}
				// With all guards passed, the result depends only on the first grouped page: a
				// positive PageCount there gives true.
				return groupedItems[0].PageCount > 0;
			}
		}

		public bool CanUndo {
			get {
				// Needs a non-empty pages list and a non-null groupedItems. Before the end is
				// reached that is enough; after it, the last grouped page must exist and its
				// PageCount must differ from pages.Count - 1. Example: 4 pages with a last
				// PageCount of 3 gives false, and a PageCount of 2 gives true.
				return pages != null && pages.Count != 0 && groupedItems != null && (!endReached || (groupedItems.Count != 0 && groupedItems[groupedItems.Count - 1].PageCount != pages.Count - 1));
			}
		}

		public System.Linq.IOrderedEnumerable<FileNode> SortedItems {
			get {
				if (columns == null) {
					// Builds the column list on first use without the current-table node, so later
					// calls reuse the same nodes.
					BuildColumns(false);
				}
				// Sorted by Order from highest to lowest, so FileQuery's fallback of First picks
				// the node with the highest Order.
				return System.Linq.Enumerable.OrderByDescending(columns, node => node.Order);
			}
		}

		public FileNode CurrentItem {
			get {
				return rootNode;
			}
			set {
				rootNode = value;
			}
		}

		public FileNode[] VisibleNodes {
			get {
				// An unset root gives an empty array rather than null.
				if (rootNode == null) {
					return new FileNode[] { };
				}
				System.Collections.Generic.List<FileNode> result = new System.Collections.Generic.List<FileNode>();

				// pending holds group nodes already added to result that a later GroupMarker child
				// removes again; a top-level child or a non-nested tab clears it and so keeps
				// them.
				System.Collections.Generic.List<FileNode> pending = new System.Collections.Generic.List<FileNode>();
				FileNode group = null;
				string currentNestedName = "";

				// Walks rootNode.ChildNodes once, in order, merging runs of nested tabs into one
				// dotted caption per group.
				foreach (var child in rootNode.ChildNodes) {
					var tab = child;
					// A GroupMarker starts a fresh group with an empty caption, drops
					// still-pending groups from result, and resets the nested prefix.
					if (tab.Definition is GroupMarker) {
						group = new FileNode();
						group.Caption = "";
						foreach (var stale in pending) {
							result.Remove(stale);
						}
						pending.Clear();
						result.Add(group);
						currentNestedName = "";
						continue;
					}
					// A child that is neither nested nor under a nested parent becomes its own
					// item and ends any open group.
					if ((!tab.IsNested) && (tab.Parent == null || (!tab.Parent.IsNested))) {
						FileNode item = new FileNode();
						// Off the last page the caption is prefixed with the query path; on it,
						// with the dotted names of the nested tabs seen since the last marker.
						if (!isLastPage)
							item.Caption = tab.Query.Path + tab.Caption;

						else
							item.Caption = currentNestedName + tab.Caption;
						item.Key = tab.Key;
						result.Add(item);
						group = null;
						pending.Clear();
						continue;
					}
					// The first nested tab after a top-level item opens a new group, adds it to
					// result and marks it pending.
					if (group == null) {
						group = new FileNode();
						group.Caption = tab.Caption;
						result.Add(group);
						pending.Add(group);
					} else if (tab.Definition.Parent is GroupMarker) {
						group.Caption = tab.Caption;
					} else {
						// Otherwise the caption grows by a dotted segment. After a marker the
						// caption starts empty, so a tab "x" gives ".x", which splits into "" and
						// "x".
						group.Caption = group.Caption + "." + tab.Caption;
					}
					// The group takes the key of the last tab merged into it.
					group.Key = tab.Key;

					// A non-nested tab closes the pending state so the group survives; a nested
					// tab extends the prefix used on the last page.
					if (!tab.IsNested) {
						pending.Clear();
					} else {
						currentNestedName = currentNestedName + tab.Caption + ".";
					}
				}
				// Second pass: rewrites each dotted caption into the MemberAccessFmt form and
				// flags the final entry.
				for (var index = 0; index < result.Count; index++) {
					var item = result[index];
					// Example: "a.b.c" splits into three parts, so the caption starts as "c", is
					// then formatted with "b" and "c", and that result is formatted with "a".
					var parts = item.Caption.Split(".".ToCharArray());
					if (parts.Length > 0) {
						var caption = parts[parts.Length - 1];
						for (var level = 0; level < parts.Length - 1; level++) {
							caption = string.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt, parts[parts.Length - 2 - level], caption);
						}
						item.Caption = caption;
					}
					// Only the last element of result gets IsLast; with an empty result no item is
					// flagged.
					if (index == result.Count - 1) {
						item.IsLast = true;
					}
				}
				return result.ToArray();
			}
		}

		/// <summary>
		/// Falls back to 0 when no root node is set.
		/// </summary>
		public int CurrentIndex {
			get {
				if (rootNode == null) return 0;
				return rootNode.PageCount;
			}
		}

		public FileListControl2.QueryBase<FileRecord23> FileQuery {
			get {
				// Uses the root node's query when a root is set, otherwise the query of the
				// highest-Order column; either is cast with as.
				FileListControl2.QueryBase<FileRecord23> query = rootNode != null ? rootNode.Query as FileListControl2.QueryBase<FileRecord23> : System.Linq.Enumerable.First(SortedItems).Query as FileListControl2.QueryBase<FileRecord23>;
				// Each read reassigns Source on the shared query object, so reading FileQuery also
				// resets its data source.
				if (RecordRows != null) {
					query.Source = RecordRows;
				} else {
					// Without RecordRows, the source becomes every FileRecord23 in the data
					// context's AllItems, with other item types filtered out.
					query.Source = System.Linq.Enumerable.Select<Data.FileSystemVShellDB.FileSystemItem, FileRecord23>(System.Linq.Enumerable.Where<Data.FileSystemVShellDB.FileSystemItem>(FileSystemVShellDataContext.Instance.AllItems, item => item is FileRecord23), item => item as FileRecord23);
				}
				return query;
			}
		}

		/// <summary>
		/// minEntriesPerPage, maxWindowSize and maxPages are the backing fields of
		/// CurrentPageIndex, PageOffset and PageSpan.
		/// </summary>
		private int minEntriesPerPage = 10;

		private int maxWindowSize = 3;

		private int maxPages = 3;

		/// <summary>
		/// Weak references to subscribers, handed out as-is through Observers.
		/// </summary>
		private System.Collections.Generic.List<System.WeakReference> subscriberRefs = new System.Collections.Generic.List<System.WeakReference>();

		private int renderedCount = 0;

		private int currentPage = 0;

		/// <summary>
		/// Null until BuildColumns runs; the filter criteria read it by index, so it must be built
		/// before them.
		/// </summary>
		private System.Collections.Generic.List<FileNode> columns = null;

		private FileNode rootNode = null;

		public SplitHandler Navigator = null;

		private FilterCriterion appTitleField = null;

		private FilterCriterion appVersionField = null;

		private FilterCriterion appProducerField = null;

		private FilterCriterion appRuntimeTypeField = null;

		private FilterCriterion appRuntimeVersionField = null;

		private FilterCriterion appTargetFrameworkField = null;

		private FilterCriterion commentFilter = null;

		private FilterCriterion fileSizeField = null;

		private FilterCriterion fileExtField = null;

		private FilterCriterion createTimeField = null;

		private FilterCriterion dateRangeFilter = null;

		/// <summary>
		/// Cache for Slots, filled on first read.
		/// </summary>
		private FilterCriterion[] allFields = null;

		private System.Collections.Generic.IEnumerable<FolderEntry2> folderSource = null;

		private System.Collections.Generic.IEnumerable<FileRecord23> fileSource = null;

		private System.Collections.ObjectModel.ObservableCollection<FileRecord3> filteredItems = null;

		private System.Collections.ObjectModel.ObservableCollection<FileRecord3> removalQueue = null;

		public FilterExpression PendingFilter = null;

		/// <summary>
		/// Switches VisibleNodes captions from the query-path prefix to the nested-name prefix.
		/// </summary>
		private bool isLastPage = false;

		private TreeNode3 currentPage2 = null;

		/// <summary>
		/// Marks the end of the data for CanRedo and CanUndo.
		/// </summary>
		private bool endReached = false;

		/// <summary>
		/// Sets the dependency-property defaults and the handlers, then creates an empty pages
		/// list; groupedItems and columns stay null.
		/// </summary>
		public FileListControl2() {
			FilePath = "FileSys";
			Name = "FileLibrary " + GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.Table;
			Description = "FileLibrary";
			fileLoader = new FileLoader(RaiseEntriesChanged);
			deleteHandler = new ExportChangedHandler(OnEntriesRefChanged);
			reloadHandler = new ImportChangedHandler(OnItemsChanged);
			TreeNode3.Reset();
			pages = new System.Collections.ObjectModel.ObservableCollection<TreeNode3>();
		}

		/// <summary>
		/// Rebuilds the column list from scratch on each call, so nodes held from an earlier call
		/// are no longer in it.
		/// </summary>
		public void BuildColumns(bool includeCurrentTable = false) {
			columns = new System.Collections.Generic.List<FileNode>();
			System.Collections.Generic.List<FileNode> tabStructure = new System.Collections.Generic.List<FileNode>();

			// The order-0 node goes into tabStructure, not columns, so positions in columns are
			// not the Order numbers: columns[0] has Order 1, and Order 9 is skipped.
			FileNode node = new FileNode(new OrderedFileQuery<FileRecord23>(new string[0]), new BannerEntry<FileRecord23>(false, false, false), 0);
			tabStructure.Add(node);
			// Each criterion binds to a column by position, so inserting or removing a node here
			// shifts which column each criterion uses.
			node = new FileNode(new AppTitleQuery<FileRecord23>(new string[] { "FileID" }), new ColumnSpec02<FileRecord23>(true, false, true), 1);
			columns.Add(node);
			node = new FileNode(new AppVersionQuery<FileRecord23>(new string[] { "FileID" }), new ColumnSpec03<FileRecord23>(true, false, true), 2);
			columns.Add(node);
			node = new FileNode(new AppCopyrightQuery<FileRecord23>(new string[] { "FileID" }), new ColumnSpec04<FileRecord23>(true, false, false), 3);
			columns.Add(node);
			node = new FileNode(new AppDescriptionQuery<FileRecord23>(new string[] { "FileID" }), new ColumnSpec05<FileRecord23>(true, false, false), 4);
			columns.Add(node);
			node = new FileNode(new AppProducerQuery<FileRecord23>(new string[] { "FileID" }), new ColumnSpec06<FileRecord23>(true, false, true), 5);
			columns.Add(node);
			node = new FileNode(new AppRuntimeTypeQuery<FileRecord23>(new string[] { "FileID" }), new ColumnSpec07<FileRecord23>(true, false, true), 6);
			columns.Add(node);
			node = new FileNode(new PrimaryKeyQuery<FileRecord23>(new string[] { "FileID" }), new ColumnSpec08<FileRecord23>(true, false, true), 7);
			columns.Add(node);
			node = new FileNode(new SecondaryKeyQuery<FileRecord23>(new string[] { "FileID" }), new ColumnSpec09<FileRecord23>(true, false, true), 8);
			columns.Add(node);
			node = new FileNode(new TertiaryKeyQuery<FileRecord23>(new string[] { "FileID" }), new ButtonEntry<FileRecord23>(false, false, true), 10);
			columns.Add(node);
			node = new FileNode(new LongSortedQuery<FileRecord23>(new string[] { "FileID" }), new AuthorColumn<FileRecord23>(false, false, true), 11);
			columns.Add(node);
			node = new FileNode(new StringSortedQuery<FileRecord23>(new string[] { "FileID" }), new ColumnSpec12<FileRecord23>(true, false, true), 12);
			columns.Add(node);
			node = new FileNode(new BoolSortedQuery<FileRecord23>(new string[] { "FileID" }), new CheckEntry<FileRecord23>(true, true, false), 13, true);
			columns.Add(node);
			node = new FileNode(new NameSortedQuery<FileRecord23>(new string[] { "FileID" }), new ColumnSpec14<FileRecord23>(true, false, false), 14);
			columns.Add(node);
			node = new FileNode(new DateSortedQuery<FileRecord23>(new string[] { "FileID" }), new ColumnSpec15<FileRecord23>(true, true, true), 15);
			columns.Add(node);
			node = new FileNode(new BoolFlagSorter<FileRecord23>(new string[] { "FileID" }), new CompactColumnSet<FileRecord23>(false, false, false), 16, true);
			columns.Add(node);
			node = new FileNode(new ReadOnlySorter<FileRecord23>(new string[] { "FileID" }), new DetailColumnSet<FileRecord23>(false, false, false), 17, true);
			columns.Add(node);
			node = new FileNode(new IntKeySorter<FileRecord23>(new string[] { "FileID" }), new ExtendedColumnSet<FileRecord23>(false, false, false), 18);
			columns.Add(node);
			node = new FileNode(new CountQuery<FileRecord23>(new string[] { "FileID" }), new CountColumn<FileRecord23>(true, true, false), 19, true);
			columns.Add(node);
			node = new FileNode(new ActionQuery<FileRecord23>(new string[] { "FileID" }), new ActionEntry<FileRecord23>(true, true, false), 20, true);
			columns.Add(node);
			node = new FileNode(new DateModifiedQuery<FileRecord23>(new string[] { "FileID" }), new ArchiveColumnSet<FileRecord23>(true, true, false), 21);
			columns.Add(node);
			node = new FileNode(new FileSizeQuery<FileRecord23>(new string[] { "FileID" }), new ColumnSpec17<FileRecord23>(true, true, false), 22);
			columns.Add(node);
			node = new FileNode(new DateRangeQuery<FileRecord23>(new string[] { "FileID" }), new ColumnSpec18<FileRecord23>(true, true, false), 23);
			columns.Add(node);
			node = new FileNode(new SecondaryDateQuery<FileRecord23>(new string[] { "FileID" }), new ColumnSpec19<FileRecord23>(true, true, true), 24);
			columns.Add(node);
			// Both this node and the optional current-table node get their own ToArray copy of
			// tabStructure, which holds only the order-0 node.
			columns.Add(new FileNode(new FieldSelectionQuery<FileRecord23>(tabStructure.ToArray()), new ColumnSpec20<FileRecord23>(false, false, false), 25));

			// Only with includeCurrentTable does the list end in a 24th entry; SortedItems never
			// requests it.
			if (includeCurrentTable) columns.Add(new FileNode(new ArrayProvider(tabStructure.ToArray()), new CurrentTableNode<FileRecord23>(), 26));
		}

		/// <summary>
		/// Each criterion is created once on first read, labelled through
		/// QueryParser.GetResourceString, and wired so that value changes call ValidateFilter.
		/// </summary>
		public FilterCriterion AppTitle {
			get {
				if (appTitleField == null) {
					// Reads columns[0], the AppTitleQuery node; this throws if the columns have
					// not been built yet.
					appTitleField = new FilterCriterion(this, "AppTitleStr", QueryParser.GetResourceString("__616637907", "AppTitleStr"), columns[0]);
					appTitleField.DataType = "String";
					appTitleField.ValueChanged = new System.Action<FilterCriterion>(ValidateFilter);
					appTitleField.Rules = QueryParser.textOperators;
				}
				return appTitleField;
			}
		}

		public FilterCriterion AppVersion {
			get {
				if (appVersionField == null) {
					appVersionField = new FilterCriterion(this, "AppVersion", QueryParser.GetResourceString("__1507389540", "AppVersion"), columns[1]);
					appVersionField.DataType = "String";
					appVersionField.ValueChanged = new System.Action<FilterCriterion>(ValidateFilter);
					appVersionField.Rules = QueryParser.textOperators;
				}
				return appVersionField;
			}
		}

		public FilterCriterion AppProducer {
			get {
				if (appProducerField == null) {
					appProducerField = new FilterCriterion(this, "AppProducer", QueryParser.GetResourceString("__1995697734", "AppProducer"), columns[4]);
					appProducerField.DataType = "String";
					appProducerField.ValueChanged = new System.Action<FilterCriterion>(ValidateFilter);
					appProducerField.Rules = QueryParser.textOperators;
				}
				return appProducerField;
			}
		}

		public FilterCriterion AppRuntimeType {
			get {
				if (appRuntimeTypeField == null) {
					appRuntimeTypeField = new FilterCriterion(this, "AppRuntimeType", QueryParser.GetResourceString("_709795905", "AppRuntimeType"), columns[5]);
					appRuntimeTypeField.DataType = "String";
					appRuntimeTypeField.ValueChanged = new System.Action<FilterCriterion>(ValidateFilter);
					appRuntimeTypeField.Rules = QueryParser.textOperators;
				}
				return appRuntimeTypeField;
			}
		}

		public FilterCriterion AppRuntimeVersion {
			get {
				if (appRuntimeVersionField == null) {
					// Bound to columns[6], which is the PrimaryKeyQuery node in BuildColumns'
					// order.
					appRuntimeVersionField = new FilterCriterion(this, "AppRuntimeVersion", QueryParser.GetResourceString("__28005136", "AppRuntimeVersion"), columns[6]);
					appRuntimeVersionField.DataType = "String";
					appRuntimeVersionField.ValueChanged = new System.Action<FilterCriterion>(ValidateFilter);
					appRuntimeVersionField.Rules = QueryParser.textOperators;
				}
				return appRuntimeVersionField;
			}
		}

		public FilterCriterion AppTargetFramework {
			get {
				if (appTargetFrameworkField == null) {
					appTargetFrameworkField = new FilterCriterion(this, "AppTargetFramework", QueryParser.GetResourceString("__577856699", "AppTargetFramework"), columns[7]);
					appTargetFrameworkField.DataType = "String";
					appTargetFrameworkField.ValueChanged = new System.Action<FilterCriterion>(ValidateFilter);
					appTargetFrameworkField.Rules = QueryParser.textOperators;
				}
				return appTargetFrameworkField;
			}
		}

		public FilterCriterion CommentFilter {
			get {
				if (commentFilter == null) {
					commentFilter = new FilterCriterion(this, "NameOfFile", QueryParser.GetResourceString("__1325259344", "NameOfFile"), columns[8]);
					commentFilter.DataType = "String";
					commentFilter.ValueChanged = new System.Action<FilterCriterion>(ValidateFilter);
					commentFilter.Rules = QueryParser.textOperators;
				}
				return commentFilter;
			}
		}

		public FilterCriterion FileSize {
			get {
				if (fileSizeField == null) {
					// Numeric and DateTime criteria use rangeOperators, while string ones use
					// textOperators. This one reads columns[9], the LongSortedQuery node.
					fileSizeField = new FilterCriterion(this, "FileSize", QueryParser.GetResourceString("__446967716", "FileSize"), columns[9]);
					fileSizeField.DataType = "Numeric";
					fileSizeField.ValueChanged = new System.Action<FilterCriterion>(ValidateFilter);
					fileSizeField.Rules = QueryParser.rangeOperators;
				}
				return fileSizeField;
			}
		}

		public FilterCriterion FileExt {
			get {
				if (fileExtField == null) {
					fileExtField = new FilterCriterion(this, "FileExt", QueryParser.GetResourceString("__1301504490", "FileExt"), columns[10]);
					fileExtField.DataType = "String";
					fileExtField.ValueChanged = new System.Action<FilterCriterion>(ValidateFilter);
					fileExtField.Rules = QueryParser.textOperators;
				}
				return fileExtField;
			}
		}

		public FilterCriterion CreateTime {
			get {
				if (createTimeField == null) {
					createTimeField = new FilterCriterion(this, "CreateTime", QueryParser.GetResourceString("__1124629653", "CreateTime"), columns[13]);
					createTimeField.DataType = "DateTime";
					createTimeField.ValueChanged = new System.Action<FilterCriterion>(ValidateFilter);
					createTimeField.Rules = QueryParser.rangeOperators;
				}
				return createTimeField;
			}
		}

		public FilterCriterion DateRangeFilter {
			get {
				if (dateRangeFilter == null) {
					// columns[22] is the SecondaryDateQuery node.
					dateRangeFilter = new FilterCriterion(this, "LastWrite", QueryParser.GetResourceString("_1879829469", "LastWrite"), columns[22]);
					dateRangeFilter.DataType = "DateTime";
					dateRangeFilter.ValueChanged = new System.Action<FilterCriterion>(ValidateFilter);
					dateRangeFilter.Rules = QueryParser.rangeOperators;
				}
				return dateRangeFilter;
			}
		}

		/// <summary>
		/// Returns true unconditionally.
		/// </summary>
		public bool IsDirty {
			get {
				return true;
			}
		}

		/// <summary>
		/// Fixed order of the eleven criteria. Building it reads every criterion getter, so the
		/// columns must exist first.
		/// </summary>
		public FilterCriterion[] Slots {
			get {
				if (allFields == null) {
					allFields = new FilterCriterion[] { AppTitle, AppVersion, AppProducer, AppRuntimeType, AppRuntimeVersion, AppTargetFramework, CommentFilter, FileSize, FileExt, CreateTime, DateRangeFilter };
				}
				return allFields;
			}
		}

		/// <summary>
		/// Callback raised at the end of RebuildFilter.
		/// </summary>
		public System.Action Changed {
			get {
				return refreshedHandler;
			}
			set {
				refreshedHandler = value;
			}
		}

		/// <summary>
		/// Joins the active criteria with "&amp;&amp;", parses the result strictly, and installs
		/// the parsed tree as Mode only if parsing consumes the whole expression and ends back at
		/// the root.
		/// </summary>
		private void RebuildFilter() {
			string expression = "";
			// Each check reads the property first, which creates the criterion, so the backing
			// field read next is no longer null.
			if (AppTitle.IsActive && !appTitleField.IsEmpty) expression = expression + appTitleField.FilterExpression + " && ";
			if (AppVersion.IsActive && !appVersionField.IsEmpty) expression = expression + appVersionField.FilterExpression + " && ";
			if (AppProducer.IsActive && !appProducerField.IsEmpty) expression = expression + appProducerField.FilterExpression + " && ";
			if (AppRuntimeType.IsActive && !appRuntimeTypeField.IsEmpty) expression = expression + appRuntimeTypeField.FilterExpression + " && ";
			if (AppRuntimeVersion.IsActive && !appRuntimeVersionField.IsEmpty) expression = expression + appRuntimeVersionField.FilterExpression + " && ";
			if (AppTargetFramework.IsActive && !appTargetFrameworkField.IsEmpty) expression = expression + appTargetFrameworkField.FilterExpression + " && ";
			if (CommentFilter.IsActive && !commentFilter.IsEmpty) expression = expression + commentFilter.FilterExpression + " && ";
			if (FileSize.IsActive && !fileSizeField.IsEmpty) expression = expression + fileSizeField.FilterExpression + " && ";
			if (FileExt.IsActive && !fileExtField.IsEmpty) expression = expression + fileExtField.FilterExpression + " && ";
			if (CreateTime.IsActive && !createTimeField.IsEmpty) expression = expression + createTimeField.FilterExpression + " && ";
			if (DateRangeFilter.IsActive && !dateRangeFilter.IsEmpty) expression = expression + dateRangeFilter.FilterExpression + " && ";
			// With no active, non-empty criterion the expression stays empty and Mode is cleared
			// instead.
			if (!string.IsNullOrWhiteSpace(expression)) {
				// Drops the trailing " && ": "A && B && " becomes "A && B". Any trailing spaces or
				// ampersands that belong to the last expression are trimmed as well.
				expression = expression.TrimEnd(" &".ToCharArray());
				MetaFilterNode root = new MetaFilterNode();
				FilterExpression current = root;
				System.Collections.Generic.List<QueryToken> tokens = new System.Collections.Generic.List<QueryToken>();
				System.Collections.Generic.List<QueryToken> parsed = null;
				QueryToken previous = new RootToken();
				int position = 0;
				int length = 0;
				// Leading whitespace is measured first so that parsing starts at the first real
				// character.
				QueryParser.SkipWhitespace(0, expression, null, true, ref length);
				position += length;
				// Sets the static parse mode, which is shared by all tokens and is left in Strict
				// afterwards.
				QueryToken.Mode = QueryToken.ParseMode.Strict;
				int consumed;
				bool failed = false;
				// Each step asks the current node to parse at position. On success it advances
				// past the last token and moves to the first token's successor; a failed step
				// stops the loop.
				while (position < expression.Length && !failed && current != null) {
					if (current.ParseToken(position, expression, previous, out length, out parsed, out consumed)) {
						tokens.AddRange(parsed);
						// The next position is the last token's offset plus the matched length,
						// not the old position plus length.
						position = parsed[parsed.Count - 1].Offset + length;
						current = parsed[0].Successor;
					} else {
						// root is set to null so that a failed parse never replaces the current
						// Mode.
						failed = true;
						root = null;
					}
				}
				// Requires the parser chain to have returned to root; an expression that stops
				// part-way keeps the previous Mode.
				if (root != null && current == root && root.IsActive) {
					if (Mode != null) {
						// The old tree is removed from FileQuery before the new one takes its
						// place; reading FileQuery here also resets its Source.
						FileQuery.RemoveFilter(Mode);
					}
					Mode = root;
				}
			} else {
				Mode = null;
			}
			// Changed fires on every path, including failed parses and cleared filters.
			if (Changed != null) {
				Changed();
			}
		}
	}
}
