/*
 * A WPF dependency object that serves as a filtered, paged document over folder entries. Five
 * lazily built filter criteria report edits to OnCriterionChanged, which validates numeric and
 * date input and calls RebuildFilter; that joins the valid criteria, parses them into a
 * FilterExpression and applies it through Mode and SetFilter. Pending inserts (addedItems and each
 * group's NewItems) and deferred deletes (removedItems) are pushed into QuerySource by
 * SubmitChanges or rolled back by DiscardChanges. Records from LoadRecords are moved onto the
 * dispatcher thread, matched against itemCache and passed through UpdateItems to PageHost
 * observers held by weak references.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Threading;
	using System.Collections.ObjectModel;
	using GarreLix.FileSystem.Data.FileSystemVShellDB;
	using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;
	public partial class DocumentPager: DependencyObject, IPagedDocument {
		#region Table settings
		/// <summary>
		/// selectedGroups stays null here, so CanRedo and CanUndo both report false until groups
		/// are added and a selection is assigned.
		/// </summary>
		public DocumentPager() {
			this.Caption = "FileSys";
			this.Name = "FileMicrosoftOffice " + StringResources.Table;
			this.DisplayName = "FileMicrosoftOffice";
			FileGroup2.Reset();
			this.fileGroups = new ObservableCollection<FileGroup2>();
		}
		#endregion
		#region Native properties
		public string Caption {
			get {
				return (string)GetValue(CaptionProperty);
			}
			set {
				SetValue(CaptionProperty, value);
			}
		}
		/// <summary>
		/// Gets the name of the table.
		/// </summary>
		public string Name {
			get {
				return (string)GetValue(NameProperty);
			}
			set {
				SetValue(NameProperty, value);
			}
		}
		/// <summary>
		/// Gets the display name of the table.
		/// </summary>
		public string DisplayName {
			// DependencyObject values may only be read on the owning thread, so a call from
			// another thread blocks on Dispatcher.Invoke and returns the value read there. The
			// setter does not marshal, so it must run on the UI thread, or SetValue throws.
			get {
				DispatcherOperationCallback d = (object v) => {
					return (string)GetValue(__1601966735Property);
				};
				if (!this.Dispatcher.CheckAccess())
					return (string) this.Dispatcher.Invoke(d, new object[] { null });
				else
					return (string) d(null);
			}
			set {
				SetValue(__1601966735Property, value);
			}
		}
		/// <summary>
		/// the weak containers
		/// </summary>
		public List<WeakReference> Observers {
			// The list instance is fixed for the pager's lifetime. Observers register by adding
			// weak references to it, and UpdateItems skips entries whose targets have been
			// collected.
			get { return observers; }
			set {
			}
		}
		private List<WeakReference> observers = new List<WeakReference>();
		public int ItemCount {
			get {
				return totalItemCount;
			}
		}
		private int totalItemCount = 0;
		/// <summary>
		/// Gets the count of pages based upon a page size.
		/// </summary>
		public int PageCount {
			get {
				DispatcherOperationCallback d = (object v) => {
					return (object) (int)GetValue(PageCountProperty);
				};
				if (!this.Dispatcher.CheckAccess())
					return (int) this.Dispatcher.Invoke(d, new object[] { null });
				else
					return (int) d(null);
			}
			// The dependency property is written only when the value differs, which avoids a
			// redundant change notification. itemLimit is updated on every set. Because the getter
			// runs first, a call from a worker thread marshals the read, but the SetValue still
			// needs the UI thread.
			set {
				if (PageCount != value)
					SetValue(PageCountProperty, value);
				this.itemLimit = value;
			}
		}
		public bool IsLoading
		{
			get
			{
				return (bool)GetValue(__711777139Property);
			}
			set
			{
			}
		}
		/// <summary>
		/// Backing values for CurrentPageIndex (10), PrefetchCount (3) and MaxConcurrentLoads (3).
		/// maxWindowSize also sets the group threshold that CanRedo compares against.
		/// </summary>
		private int itemLimit = 0;
		private int minItemsPerPage = 10;
		private int maxWindowSize = 3;
		private int maxConcurrentLoads = 3;
		public int CurrentPageIndex {
			get { return minItemsPerPage; }
			set { minItemsPerPage = value; }
		}
		public int PrefetchCount {
			get { return maxWindowSize; }
			set { maxWindowSize = value; }
		}
		public int MaxConcurrentLoads {
			get { return maxConcurrentLoads; }
			set { maxConcurrentLoads = value; }
		}
		private ObservableCollection<FileGroup2> fileGroups;
		private ObservableCollection<FileGroup2> selectedGroups;
		public ObservableCollection<FileGroup2> Groups {
			get { return fileGroups; }
			set { fileGroups = value; }
		}
		public ObservableCollection<FileGroup2> SelectedGroups {
			get { return selectedGroups; }
			set { selectedGroups = value; }
		}
		/// <summary>
		/// Requires a non-empty group list and a selection whose first group has Index above 0. It
		/// is false once the source is exhausted with fewer groups than maxWindowSize. Example:
		/// endOfSource true, 2 groups, maxWindowSize 3 gives false whatever is selected.
		/// </summary>
		public bool CanRedo {
			get {
				return !(fileGroups == null || fileGroups.Count == 0 ||
					(endOfSource && fileGroups.Count < this.maxWindowSize)) &&
						selectedGroups != null && selectedGroups.Count != 0 &&
						selectedGroups[0].Index > 0;
			}
		}
		/// <summary>
		/// Requires non-empty groups and a non-null selection. While endOfSource is false that is
		/// enough. Once it is true, the last selected group must not be the final group. Example: 5
		/// groups with the last selected Index 4 gives false, and Index 3 gives true.
		/// </summary>
		public bool CanUndo {
			get {
				return fileGroups != null && fileGroups.Count != 0 &&
					 (selectedGroups != null &&
					 (!endOfSource || (selectedGroups.Count != 0 &&
					!(selectedGroups[selectedGroups.Count - 1].Index
					== fileGroups.Count - 1))));
			}
		}
		#endregion
		#region Temporary variables
		/// <summary>
		/// nodeList is filled lazily by SortedItems. hasMorePages chooses which prefix FlatPaths
		/// puts before item names. endOfSource limits CanRedo and CanUndo.
		/// </summary>
		private List<FileNode> nodeList = null;
		private bool hasMorePages = false;
		private FileGroup2 currentGroup = null;
		private bool endOfSource = false;
		#endregion
		#region LINQ table data source
		/// <summary>
		/// The first read builds nodeList. Each read returns a deferred descending sort by SortKey
		/// that is evaluated again whenever it is enumerated.
		/// </summary>
		public IOrderedEnumerable<FileNode> SortedItems {
			get {
				if (nodeList == null)
					BuildNodeList(false);
				return
					nodeList.OrderByDescending(d => d.SortKey);
			}
		}
		private FileNode rootNode = null;
		public FileNode CurrentItem {
			get { return rootNode; }
			set { rootNode = value; }
		}
		/// <summary>
		/// Flattens the direct children of rootNode into new header and item nodes, then reformats
		/// every dotted name. Returns an empty array when there is no root. The source nodes are
		/// never modified, only the copies.
		/// </summary>
		public FileNode[] FlatPaths {
			get {
				if (rootNode == null)
					return new FileNode[] { };
				var items = new List<FileNode>();
				var ctitems = new List<FileNode>();
				FileNode headeritem = null;
				var oldtext = "";
				foreach (var cg in this.rootNode.Children) {
					var item = cg;
					// Headers still listed in ctitems were never closed by a non-group item, so
					// they are taken out of the output before the empty section header is added.
					if (item.Owner is GroupMarker) {
						headeritem = new FileNode();
						headeritem.DisplayName = "";
						foreach (var hitem in ctitems) 
							items.Remove(hitem);
						ctitems.Clear();
						items.Add(headeritem);
						oldtext = "";
					}
					else if (!item.IsGroup &&
						(item.ParentNode == null || !item.ParentNode.IsGroup)) {
						// A plain item gets its query path as prefix when hasMorePages is false.
						// Otherwise it gets the dotted group names collected in oldtext. Either
						// way, the open header ends here.
						var citem = new FileNode();
						if (!hasMorePages)
							citem.DisplayName =
								item.Query.Path + item.DisplayName;
						else
							citem.DisplayName = oldtext + item.DisplayName;
						citem.Level = item.Level;
						items.Add(citem);
						headeritem = null;
						ctitems.Clear();
					}
					else {
						// Consecutive group entries share one header. A header directly under a
						// GroupMarker replaces the name, and a deeper one appends ".name".
						if (headeritem == null) {
							headeritem = new FileNode();
							headeritem.DisplayName = item.DisplayName;
							items.Add(headeritem);
							ctitems.Add(headeritem);
						}
						else {
							if (item.Owner.ParentNode is GroupMarker)
								headeritem.DisplayName = item.DisplayName;
							else
								headeritem.DisplayName = headeritem.DisplayName + "." + item.DisplayName;
						}
						headeritem.Level = item.Level;
						// A non-group entry closes the header, so the next GroupMarker keeps it. A
						// group entry extends oldtext for the plain items that follow.
						if (!item.IsGroup)
							ctitems.Clear();
						else
							oldtext = oldtext + item.DisplayName +"." ;
					}
				}
				int v;
				// Each dotted name is rebuilt from the right through MemberAccessFmt. Example:
				// "a.b.c" starts as "c", becomes Format(fmt, "b", "c"), then Format(fmt, "a", that
				// result). A name without dots is kept as it is.
				for (v = 0; v < items.Count; v++) {
					var i = items[v];
					var fps = i.DisplayName.Split(new char[] { '.' });
					if (fps.Length > 0) {
						string ds = fps[fps.Length - 1];
						for (int g = 0; g < fps.Length - 1; g++)
							ds = String.Format(StringResources.MemberAccessFmt, fps[fps.Length - 2 - g],
						ds);
						i.DisplayName = ds;
					}
					// Only the final node in the output is flagged IsLast.
					if (v == items.Count - 1)
						i.IsLast = true;
				}
				return items.ToArray();
			}
		}
		/// <summary>
		/// Returns 0 when no root is set. Otherwise it returns the root's Index.
		/// </summary>
		public int PageSlot {
			get {
				if (rootNode == null)
					return 0;
				else
					return rootNode.Index;
			}
		}
		#endregion
		#region LINQ context
		/// <summary>
		/// Uses the root's query, or the query of the first sorted node (which builds nodeList if
		/// needed). The query must be a DataSource&lt;FolderEntry5&gt;; otherwise `as` yields null
		/// and the Source assignment throws. Source is reassigned on every read, so a new DataRows
		/// value takes effect on the next access.
		/// </summary>
		public DataSource<FolderEntry5> QuerySource {
			get {
				var co = rootNode != null ? rootNode.Query as DataSource<FolderEntry5> :
					SortedItems.First().Query as DataSource<FolderEntry5>;
				if (this.DataRows != null)
					co.Source = this.DataRows;
				else
					co.Source = FileSystemSyncView.DataContext.FolderEntries;
				return co;
			}
		}
		#endregion
		#region Field editors
		public MergeCellHandler Context = null;
		public FilterExpression ActiveFilter = null;
		#endregion

		#region LINQ table structure
		/// <summary>
		/// Each call replaces nodeList with a new list whose only entry is a node sorted on FileID.
		/// This discards any previous nodes.
		/// </summary>
		public void BuildNodeList(bool force = false) {
			nodeList = new List<FileNode>();
			var list = new List<FileNode>();
			FileNode o = new FileNode(
				new EmptyKeyFields<FolderEntry5>(new string[] {}),
				new ColumnFlags<FolderEntry5>(false, false, false)
				, 0);
			list.Add(o);
			o = new FileNode(
				new FlagSortedQuery<FolderEntry5>(new string[] {"FileID"}),
				new SortFlags<FolderEntry5>(true, true, false),
				0, true);
			nodeList.Add(o);
		}
		#endregion
		#region Database field settings
		private FilterCriterion nameColumn = null;
		/// <summary>
		/// Each column property creates its criterion on first read and caches it. DataType and
		/// Rules choose text or range operators, and ValueChanged routes edits to
		/// OnCriterionChanged. That handler compares against these backing fields by reference.
		/// </summary>
		public FilterCriterion NameColumn {
			get {
				if (this.nameColumn == null) {
					this.nameColumn = new FilterCriterion(this, "NameOfFile", QueryParser.GetResourceString("__1325259344", "NameOfFile"),
						nodeList[1]);
					this.nameColumn.DataType = "String";
					this.nameColumn.ValueChanged = OnCriterionChanged;
					this.nameColumn.Rules = QueryParser.textOperators;
				}
				return this.nameColumn;
			}
		}
		private FilterCriterion sizeColumn = null;
		public FilterCriterion SizeColumn {
			get {
				if (this.sizeColumn == null) {
					this.sizeColumn = new FilterCriterion(this, "FileSize", QueryParser.GetResourceString("__446967716", "FileSize"),
						nodeList[2]);
					this.sizeColumn.DataType = "Numeric";
					this.sizeColumn.ValueChanged = OnCriterionChanged;
					this.sizeColumn.Rules = QueryParser.rangeOperators;
				}
				return this.sizeColumn;
			}
		}
		private FilterCriterion extColumn = null;
		public FilterCriterion ExtColumn {
			get {
				if (this.extColumn == null) {
					this.extColumn = new FilterCriterion(this, "FileExt", QueryParser.GetResourceString("__1301504490", "FileExt"),
						nodeList[3]);
					this.extColumn.DataType = "String";
					this.extColumn.ValueChanged = OnCriterionChanged;
					this.extColumn.Rules = QueryParser.textOperators;
				}
				return this.extColumn;
			}
		}
		private FilterCriterion createTimeColumn = null;
		public FilterCriterion CreateTimeColumn {
			get {
				if (this.createTimeColumn == null) {
					this.createTimeColumn = new FilterCriterion(this, "CreateTime", QueryParser.GetResourceString("__1124629653", "CreateTime"),
						nodeList[6]);
					this.createTimeColumn.DataType = "DateTime";
					this.createTimeColumn.ValueChanged = OnCriterionChanged;
					this.createTimeColumn.Rules = QueryParser.rangeOperators;
				}
				return this.createTimeColumn;
			}
		}
		private FilterCriterion lastWriteColumn = null;
		public FilterCriterion LastWriteColumn {
			get {
				if (this.lastWriteColumn == null) {
					this.lastWriteColumn = new FilterCriterion(this, "LastWrite", QueryParser.GetResourceString("_1879829469", "LastWrite"),
						nodeList[15]);
					this.lastWriteColumn.DataType = "DateTime";
					this.lastWriteColumn.ValueChanged = OnCriterionChanged;
					this.lastWriteColumn.Rules = QueryParser.rangeOperators;
				}
				return this.lastWriteColumn;
			}
		}
		public bool IsDirty {
			get {
				return true;
			}
		}
		private FilterCriterion[] columns = null;
		/// <summary>
		/// Fixed order: name, size, extension, create time, last write. The first read creates all
		/// five criteria and caches the array.
		/// </summary>
		public FilterCriterion[] Slots {
			get {
				if (this.columns == null)
					this.columns = new FilterCriterion[] { NameColumn,
		SizeColumn, ExtColumn, CreateTimeColumn,
		LastWriteColumn };
				return this.columns;
			}
		}
		#endregion
		#region Structural changes in the query
		public Action Changed {
			get;
			set;
		}
		/// <summary>
		/// Reading the property before the backing field makes sure each criterion exists. Every
		/// active, non-empty expression gets " &amp;&amp; " appended, and the tail is trimmed.
		/// Example: "A &amp;&amp; B &amp;&amp; " becomes "A &amp;&amp; B". TrimEnd removes any
		/// trailing spaces or '&amp;' characters, including ones that belong to the last
		/// expression.
		/// </summary>
		private void RebuildFilter() {
			string clause = "";
			if (this.NameColumn.IsActive &&
				!this.nameColumn.IsEmpty)
				clause += this.nameColumn.FilterExpression +" && ";
			if (this.SizeColumn.IsActive &&
				!this.sizeColumn.IsEmpty)
				clause += this.sizeColumn.FilterExpression +" && ";
			if (this.ExtColumn.IsActive &&
				!this.extColumn.IsEmpty)
				clause += this.extColumn.FilterExpression +" && ";
			if (this.CreateTimeColumn.IsActive &&
				!this.createTimeColumn.IsEmpty)
				clause += this.createTimeColumn.FilterExpression +" && ";
			if (this.LastWriteColumn.IsActive &&
				!this.lastWriteColumn.IsEmpty)
				clause += this.lastWriteColumn.FilterExpression +" && ";
			// A whitespace-only clause means no usable criteria, and Mode is cleared instead. That
			// also blanks Title.
			if (!String.IsNullOrWhiteSpace(clause)) {
				clause = clause.TrimEnd(" &".ToCharArray());
				var res = new ExtendedFileCriteria();
				// the container
				FilterExpression bc = res;
				var lbc = new List<QueryToken>();
				// the 'and' connector fields
				List<QueryToken> lastfields = null;
				QueryToken cf = new RootToken();
				int idx = 0, l = 0;
				QueryParser.SkipWhitespace(0, clause, null, true,
					ref l);
				idx += l;
				// QueryToken.Mode is static, so strict parsing stays in force for every later
				// parse as well.
				QueryToken.Mode = QueryToken.ParseMode.Strict;
				int hf;
				var enough = false;
				// Each ParseToken call consumes one segment starting at idx. The loop appends the
				// returned tokens, moves idx past the last token by its offset plus the parsed
				// length, and continues with the first token's Successor as the next container. A
				// failed parse ends the loop and discards the result.
				while (idx < clause.Length && !enough && bc != null) {
					if (bc.ParseToken(idx, clause, cf,
						out l, out lastfields, out hf)) {
						lbc.AddRange(lastfields);
						idx = lastfields[lastfields.Count - 1].Offset +
							l;
						bc = enough ? null :
							lastfields[0].Successor;
					}
					else {
						enough = true;
						res = null;
					}
				}
				// The new filter replaces Mode only if parsing succeeded, control returned to the
				// root container and the result is active. The old filter's cached query is
				// removed first. In every other case the previous Mode stays, but Changed is still
				// raised.
				if (res !=null && bc == res && res.IsActive) {
					if (Mode != null)
						this.QuerySource.RemoveCached(Mode);
					this.Mode = res;
				}
			}
			else
				this.Mode = null;
			if (this.Changed != null)
				this.Changed ();
		}
		/// <summary>
		/// Each criterion is reset to an empty, active state, with notifications suppressed around
		/// the twenty assignments. Mode is then cleared directly instead of through RebuildFilter,
		/// and Changed is raised once. Reading each property first creates any criterion that has
		/// not been built yet.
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
			this.CreateTimeColumn.FilterValue = "";
			this.createTimeColumn.SelectedRule = null;
			this.createTimeColumn.IsActive = true;
			this.createTimeColumn.IsEmpty = true;
			this.LastWriteColumn.FilterValue = "";
			this.lastWriteColumn.SelectedRule = null;
			this.lastWriteColumn.IsActive = true;
			this.lastWriteColumn.IsEmpty = true;
			FilterCriterion.SuppressNotifications = false;
			this.Mode = null;
			if (this.Changed != null)
				this.Changed();
		}
		/// <summary>
		/// Name and extension edits rebuild the filter at once. Size and both date criteria are
		/// validated first. A rule whose TypeName contains "range" needs exactly two
		/// comma-separated values, and any other rule needs one value. An empty value is always
		/// accepted.
		/// </summary>
		private void OnCriterionChanged(FilterCriterion criterion) {
			long number;
			DateTime date;
			if (criterion == nameColumn) {
				RebuildFilter();
				return;
			}
			if (criterion == sizeColumn) {
						// Example: "100, 200" is valid because long.TryParse allows surrounding
						// whitespace. "100" under a range rule is invalid (one part), and so are
						// "1,2,3" and "100,abc". An invalid value shows the error word in Display.
						if (criterion.SelectedRule != null && criterion.SelectedRule.TypeName.Contains("range")) {
							if (!String.IsNullOrWhiteSpace(sizeColumn.FilterValue)) {
									var strs = sizeColumn.FilterValue.Split(',');
									if (strs.Length != 2)
										sizeColumn.IsActive = false;
									else {
										bool notnum = false;
										foreach (string r in strs) {
											notnum = !long.TryParse(r, out number);
											if (notnum)
												break;
										}
									sizeColumn.IsActive = !notnum;
									}
							}
							else
									sizeColumn.IsActive = true;
						}	
						else {
							sizeColumn.IsActive = String.IsNullOrWhiteSpace(sizeColumn.FilterValue) ||
								long.TryParse(sizeColumn.FilterValue, out number);
						}
					sizeColumn.Display = !sizeColumn.IsActive ? StringResources.QueryValueErrorMsgWord : null;
				// The filter is rebuilt only for valid or empty input, so an invalid value leaves
				// the previous Mode in place.
				if (criterion.IsActive || criterion.IsEmpty) {
					RebuildFilter();
				}
				return;
			}
			if (criterion == extColumn) {
				RebuildFilter();
				return;
			}
			if (criterion == createTimeColumn) {
						// Same two-part rule as for size, but each part must pass
						// DateTime.TryParse, which uses the current culture.
						if (criterion.SelectedRule != null && criterion.SelectedRule.TypeName.Contains("range")) {
							if (!String.IsNullOrWhiteSpace(createTimeColumn.FilterValue)) {
									var strs = createTimeColumn.FilterValue.Split(',');
									if (strs.Length != 2)
										createTimeColumn.IsActive = false;
									else {
										bool notnum = false;
										foreach (string r in strs) {
											notnum = !DateTime.TryParse(r, out date);
											if (notnum)
												break;
										}
									createTimeColumn.IsActive = !notnum;
									}
							}
							else
									createTimeColumn.IsActive = true;
						}	
						else {
							createTimeColumn.IsActive = String.IsNullOrWhiteSpace(createTimeColumn.FilterValue) ||
								DateTime.TryParse(createTimeColumn.FilterValue, out date);
						}
					createTimeColumn.Display = !createTimeColumn.IsActive ? StringResources.QueryValueErrorMsgWord : null;
				if (criterion.IsActive || criterion.IsEmpty) {
					RebuildFilter();
				}
				return;
			}
			if (criterion == lastWriteColumn) {
						// Same validation as for create time, applied to the last-write criterion.
						if (criterion.SelectedRule != null && criterion.SelectedRule.TypeName.Contains("range")) {
							if (!String.IsNullOrWhiteSpace(lastWriteColumn.FilterValue)) {
									var strs = lastWriteColumn.FilterValue.Split(',');
									if (strs.Length != 2)
										lastWriteColumn.IsActive = false;
									else {
										bool notnum = false;
										foreach (string r in strs) {
											notnum = !DateTime.TryParse(r, out date);
											if (notnum)
												break;
										}
									lastWriteColumn.IsActive = !notnum;
									}
							}
							else
									lastWriteColumn.IsActive = true;
						}	
						else {
							lastWriteColumn.IsActive = String.IsNullOrWhiteSpace(lastWriteColumn.FilterValue) ||
								DateTime.TryParse(lastWriteColumn.FilterValue, out date);
						}
					lastWriteColumn.Display = !lastWriteColumn.IsActive ? StringResources.QueryValueErrorMsgWord : null;
				if (criterion.IsActive || criterion.IsEmpty) {
					RebuildFilter();
				}
				return;
			}
		}
		#endregion
		#region Reactive dependency methods
		public void BeginUpdate() {
		}
		public void EndUpdate() {
		}
		#endregion
		#region LINQ data sources
		/// <summary>
		/// When this is non-null, QuerySource uses these rows instead of
		/// FileSystemSyncView.DataContext.FolderEntries.
		/// </summary>
		public IEnumerable<FolderEntry5> DataRows {
			get { return dataRows; }
			set { dataRows = value; }
		}
		private IEnumerable<FolderEntry5> dataRows = null;
		public IEnumerable<FileEntry4> Relations {
			get { return relations; }
			set { relations = value; }
		}
		private IEnumerable<FileEntry4> relations = null;
		#endregion
		#region LINQ data target
		private ObservableCollection<FileItem2> addedItems = null;
		private ObservableCollection<FileItem2> removedItems = null;
		/// <summary>
		/// Edits are committed before the persistence check. An item is queued for insert only
		/// once: IsPersisted turns true, so later submits skip it.
		/// </summary>
		private void QueueInsert(FileItem2 gT)
		{
			gT.CommitEdits();
			if (!gT.IsPersisted) {
				this.QuerySource.
					InsertOnSubmit(gT.Entity);
				gT.IsPersisted = true;
				gT.State = ContentMode.Compact;
			}
		}
		/// <summary>
		/// Queues the pending inserts and deletes for submission to the data source.
		/// </summary>
		public void SubmitChanges(bool force)
		{
			if (FileSystemSyncView.IsInitialized && !(this.QuerySource.IsQueryableSource))
				return;
			foreach (var oi in fileGroups)
			{
				if (oi.NewItems == null || oi.NewItems.Count == 0)
					continue;
				foreach (var lbl in oi.NewItems) {
					QueueInsert(lbl);
				}
			}
			if (addedItems != null)
			{
				foreach (var lbl in addedItems) {
					QueueInsert(lbl);
				}
			}
			addedItems = null;
			if (removedItems != null) {
				foreach (var item in removedItems) {
					if (item.IsPersisted)
						QuerySource.
							DeleteOnSubmit17(item.Entity);
				}
				removedItems = null;
			}
			FileSystemSyncView.ChangesSaved = true;
			FileItem2.UseCache = false;
		}
		/// <summary>
		/// Empties addedItems but keeps the collection instance.
		/// </summary>
		public void ClearOutPreviousForDeferredDelete() {
			if (addedItems != null)
				addedItems.Clear();
		}
		/// <summary>
		/// Also takes persisted, uncached items out of every group and marks them cached. The
		/// ToArray snapshot is needed because removing from an ObservableCollection while
		/// enumerating it throws.
		/// </summary>
		public void ClearOutForImmediateDelete() {
			if (addedItems != null)
				addedItems.Clear();
			FileItem2[] clo;
			foreach (var own in fileGroups) { 
				clo = own.Items.Where((d) => { return !(d.IsCached) && d.IsPersisted; }).ToArray();
				foreach (var gT in clo) {
					gT.IsCached = true;
					own.Items.Remove(gT);
				}
			}
		}
		/// <summary>
		/// Drops the pending inserts and deletes.
		/// </summary>
		public void DiscardChanges(bool force)
		{
			if (FileSystemSyncView.IsInitialized && !(this.QuerySource.IsQueryableSource))
				return;
			if (removedItems != null)
			{
				foreach (var gT in removedItems) {
					gT.MarkedForDelete = false;
				}
				removedItems = null;
			}
			if (addedItems != null)
			{
				var clo = addedItems.Where((d) => { return !d.IsPersisted; }
					).ToArray();
				foreach (var gT in clo) {
					addedItems.Remove(gT);
				}
			}
			foreach (var oi in fileGroups) {
				if (oi.NewItems == null || oi.NewItems.Count == 0)
					continue;
				var clo = oi.NewItems.Where((d) => { return !d.IsPersisted; }
					).ToArray();
				foreach (var gT in clo)
					oi.NewItems.Remove(gT);
			}
			FileItem2.UseCache = false;
		}
		/// <summary>
		/// Indicates whether there are pending new items.
		/// </summary>
		public bool HasPendingChanges {
			// Persisted items still count, because SubmitChanges leaves group NewItems populated.
			get {
				if (addedItems != null && addedItems.Count > 0) 
					return true;
				else
					foreach (var oi in this.fileGroups) {
						if (oi.NewItems == null || oi.NewItems.Count == 0)
							continue;
						else
							return true;
					}
				return false;
			}
		}
		/// <summary>
		/// Returns the pending new items.
		/// </summary>
		/// <returns></returns>
		public FileItem2[] GetCachedItems() {
			var its = new List<FileItem2>();
			FileItem2 gT;
			foreach (var oi in fileGroups) { 
				if (oi.NewItems == null)
					continue;
				foreach (var ngT in oi.NewItems) { 
					gT = ngT;
					if (addedItems == null || !addedItems.Contains(gT))
						its.Add(gT);
					}
			}
			if (addedItems != null) { 
				foreach (var ngT in addedItems) {
					gT = ngT;
					its.Add(gT);
				}
			}
			return its.ToArray();
		}
		/// <summary>
		/// Merges the given items into the pending items and the item cache.
		/// </summary>
		/// <param name="ngTs"></param>
		public void MergeItems(FileItem2[] ngTs) {
			FileItem2 oldngT;
			if (this.ActivePage == null) {
				foreach (var ngT in ngTs) {
					if (addedItems == null)
						addedItems = new ObservableCollection<FileItem2>();
					if (!ngT.IsCached) {
						if (addedItems.Where((d) =>
							{ return ngT.Entity.Equals(
								d.Entity);
						}).Count() == 0) {
							ngT.Owner = QuerySource;
							addedItems.Add(ngT);
						}
					}
					else
					{
						if (!itemCache.TryGetValue(ngT.Id.ToString(), out oldngT))
							itemCache.Add(ngT.Id.ToString(), ngT);
						else
							oldngT.Entity = ngT.Entity;
					}
				}
			}
			else {
				foreach (var ngT in ngTs) {
					if (ActivePage.Items == null)
						ActivePage.Items = new ObservableCollection<FileItem2>();
					if (!ngT.IsCached) {
						if (ActivePage.Items.Where((d) =>
							{ return ngT.Entity.Equals(
								d.Entity);
						}).Count() == 0) {
							ngT.Owner = QuerySource;
							ActivePage.Items.Add(ngT);
						}
						continue;
					}
					if (!itemCache.TryGetValue(ngT.Id.ToString(), out oldngT)) {
						itemCache.Add(ngT.Id.ToString(), ngT);
						ActivePage.Items.Add(ngT);
					}
					else {
						oldngT.Entity = ngT.Entity;
					}
				}
			}
		}
		/// <summary>
		/// Updates the control with database data.
		/// </summary>
		/// <param name="ngTs"></param>
		public void UpdateItems(FileItem2[] ngTs) {
			FolderEntry5 entity;
			foreach (var ngT in ngTs) {
				entity = ngT.Entity;
				if (itemCache.ContainsKey(entity.Id.ToString()))
					itemCache[entity.Id.ToString()] = ngT;
				else
					itemCache.Add(entity.Id.ToString(), ngT);
				ngT.Owner = QuerySource;
				var isAdded = ngT.Entity.ChangeType == ChangeKind.Added;
				var isUpdated = ngT.Entity.ChangeType == ChangeKind.Updated;
				var isDeleted = ngT.Entity.ChangeType == ChangeKind.Deleted;
				#region Notify the open views of the changed record.
				// Live, ready PageHost targets are notified. Added or updated items go to a ready
				// ActivePage through UpdateItem, and deleted ones go to the host's RemoveItem.
				// Dead weak references are skipped but stay in the list.
				if (isAdded || isUpdated || isDeleted) {
					foreach (var v in Observers) {
						if (!v.IsAlive || v.Target == null)
							continue;
						var qw = v.Target as PageHost;
						if (qw != null && qw.IsReady)
							if (isAdded || isUpdated) {
								if (qw.ActivePage != null &&
								qw.ActivePage.IsReady)
									qw.ActivePage.UpdateItem(ngT, isAdded,
									isUpdated);
							}
							else
								qw.RemoveItem(ngT);
						}
				}
				#endregion
			}
		}
		#region Deferred deletion LINQ data target
		/// <summary>
		/// Returns whether there are cached Deferred deletion members.
		/// </summary>
		public bool HasRemovedItems {
			get { return removedItems != null && removedItems.Count > 0; }
		}
		/// <summary>
		/// Adds an Item to the Deferred deletion container.
		/// </summary>
		/// <param name="Item"></param>
		public void MarkForDeferredDelete(FileItem2 Item) {
			if (Item.IsPersisted)
				Item.MarkedForDelete = true;
			if (removedItems == null)
				removedItems = new ObservableCollection<FileItem2>();
			removedItems.Add(Item);
		}
		#endregion
		#region Table record item tracking caching
		/// <summary>
		/// Called from another thread, it re-invokes itself synchronously on the dispatcher. Each
		/// record must be a FolderEntry5, or the cast throws. Example: Added id 5, cached Updated
		/// id 7 and uncached Deleted id 9 give two items; id 9 is skipped.
		/// </summary>
		public void LoadRecords(RecordBase[] records) {
			if (!Dispatcher.CheckAccess())
				Dispatcher.Invoke(new Action<RecordBase[]>(
					LoadRecords), new object[] { records });
			else {
				var items = new List<FileItem2>();
				foreach (var o in records) {
					var odat = (FolderEntry5) o;
					FileItem2 ngT;
					if (odat.ChangeType == ChangeKind.Added)
						ngT = new FileItem2(odat);
					else if (!itemCache.TryGetValue(odat.Id.ToString(), out ngT))
						continue;
					ngT.IsRefreshed = true;
					FileItem2.UseCache = true;
					items.Add(ngT);
				}
				UpdateItems(items.ToArray());
			}
		}
		#endregion
		#endregion
		#region Visualization methods
		/// <summary>
		/// Delegates to the filter text of QuerySource, so reading or writing it can build
		/// nodeList.
		/// </summary>
		public string Title {
			get {
				return QuerySource.FilterText;
			}
			set {
				QuerySource.FilterText = value;
			}
		}
		/// <summary>
		/// A non-null filter is passed to SetFilter. Null clears the filter and blanks Title.
		/// </summary>
		public FilterExpression Mode {
			get { return ActiveFilter; }
			set {
				ActiveFilter = value;
				if (value != null) {
					SetFilter(ActiveFilter);
				}
				else {
					SetFilter(null);
					this.Title = "";
				}
			}
		}
		/// <summary>
		/// Static and shared by all pagers. Each set converts the filter through SetCriteria and
		/// appends the result to CurrentSummary using the AndOperator format. Example: setting A
		/// and then B gives Format(op.Format, "A", "B"). The summary is never reset here.
		/// </summary>
		public static FilterExpression CurrentFilter {
			get { return currentFilter; }
			set {
				currentFilter = value;
				string cd = null;
				cd = DataSource<FolderEntry5>.SetCriteria(value);
				if (String.IsNullOrEmpty(CurrentSummary))
					CurrentSummary = cd;
				else {
					var op = new AndOperator();
					CurrentSummary =
						String.Format(op.Format, CurrentSummary, cd);
				}
			}
		}
		public static string CurrentSummary { get; set; }
		/// <summary>
		/// Goes through the static setter, so every call extends the shared summary. Two calls with
		/// the same filter therefore return different strings.
		/// </summary>
		public string GetKeyFor(FilterExpression filter) {
			CurrentFilter = filter;
			return CurrentSummary;
		}
		public FileNode FindItem(string name) {
			return null;
		}
		/// <summary>
		/// Reapplies the active filter.
		/// </summary>
		public void Reload() {
			SetFilter(ActiveFilter);
		}
		#endregion
	}
}
