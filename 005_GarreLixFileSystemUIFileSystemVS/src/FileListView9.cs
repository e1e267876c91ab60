/*
 * Backs a paged, filterable list of file records and exposes it through IPagedDocument, whose
 * explicit members forward to the public members below. BuildNodeTree fills allNodes with query
 * nodes. SortedNodes builds that list on demand, the column getters index into it, and DataSource
 * draws its query from the current node or the highest-ranked one. Five filter columns check their
 * own input in OnColumnChanged and then call ApplyFilter, which joins the active expressions,
 * parses them and replaces CurrentFilter before raising FilterChanged. CommitChanges moves pending
 * group items and removed items into inserts and deletes on the same query.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Threading;
using System.Windows;
using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView9 : DependencyObject, IPagedDocument
	{
		private static string defaultTableName;
		public int PageSize { get { return pageSize; } set { pageSize = value; } } private int pageSize = 10;
		public int VisiblePageCount { get { return visiblePageCount; } set { visiblePageCount = value; } } private int visiblePageCount = 3;
		public int PageWindowSize { get { return pageWindowSize; } set { pageWindowSize = value; } } private int pageWindowSize = 3;
		public string Caption { get { return (string)GetValue(CaptionProperty); } set { SetValue(CaptionProperty, value); } }
		public string Name { get { return (string)GetValue(NameProperty); } set { SetValue(NameProperty, value); } }
		/// <summary>
		/// Reads from a thread other than the dispatcher's are marshalled through
		/// Dispatcher.Invoke. The setter is not marshalled, so it must be called on the dispatcher
		/// thread.
		/// </summary>
		public string Location { get { if(!Dispatcher.CheckAccess()) { return (string)Dispatcher.Invoke(new DispatcherOperationCallback(v=>(string)GetValue(__1601966735Property)), new object[1]); } else return (string)GetValue(__1601966735Property); } set { SetValue(__1601966735Property, value); } }
		private List<WeakReference> weakListeners = new List<WeakReference>();
		/// <summary>
		/// The setter ignores its value, so callers can only change the listener list in place,
		/// including through IPagedDocument.Observers.
		/// </summary>
		public List<WeakReference> ListenerReferences { get { return weakListeners; } set { } }
		public int RecordCount { get { return recordCount; } } private int recordCount = 0;
		/// <summary>
		/// Reads are marshalled to the dispatcher thread like Location. The setter writes the
		/// dependency property only when the value differs, but it always updates the pageCount
		/// field.
		/// </summary>
		public int PageCount { get { if(!Dispatcher.CheckAccess()) { return (int)Dispatcher.Invoke(new DispatcherOperationCallback(v=>(int)GetValue(PageCountProperty)), new object[1]); } else return (int)GetValue(PageCountProperty); } set { if(PageCount != value) SetValue(PageCountProperty, value); pageCount = value; } }
		public bool IsActive { get { return (bool)GetValue(__711777139Property); } set { } }
		private int pageCount = 0;
		private ObservableCollection<SortableItemList6> fileGroups;
		public ObservableCollection<SortableItemList6> FileGroups { get { return fileGroups; } set { fileGroups = value; } }
		private ObservableCollection<SortableItemList6> matchedItems;
		public ObservableCollection<SortableItemList6> MatchedItems { get { return matchedItems; } set { matchedItems = value; } }
		/// <summary>
		/// Returns false when there are no groups or no matched items, or when paging is on and
		/// there are fewer groups than visiblePageCount. Otherwise it returns true only if the
		/// first matched item's PageCount is above zero.
		/// </summary>
		public bool CanGoPrevious {get {if(fileGroups == null || fileGroups.Count == 0 || matchedItems == null || matchedItems.Count == 0 || (isPaged && fileGroups.Count < visiblePageCount)) return false; else return matchedItems[0].PageCount > 0; }}
		/// <summary>
		/// With paging off, any non-empty group list is enough, even if matchedItems is empty. With
		/// paging on, it is false once the last matched item sits on the last group; for example,
		/// with 5 groups and a last PageCount of 4 the result is false.
		/// </summary>
		public bool CanGoNext {get {return fileGroups != null && fileGroups.Count != 0 && matchedItems != null && (!isPaged || (matchedItems.Count != 0 && !(matchedItems[matchedItems.Count - 1].PageCount == fileGroups.Count - 1)));}}
		/// <summary>
		/// Builds the node list on first use with the default arguments. The highest Rank comes
		/// first, and DataSource relies on that order when no node is current.
		/// </summary>
		public IOrderedEnumerable<FileNode> SortedNodes { get { if(allNodes == null) BuildNodeTree(); return allNodes.OrderByDescending(d=> d.Rank); } }
		private List<FileNode> allNodes = null;
		private FileNode currentNode = null;
		public FileNode CurrentNode { get { return currentNode; } set { currentNode = value; } }
		public EncryptHandler ActiveFilterState = null;
		/// <summary>
		/// Walks the current node's path in two passes. In the first pass, a node after a
		/// GroupMarker starts a new unnamed group and removes any still-pending group entries from
		/// the result. A plain node outside a composite is added alone, named with either its
		/// source path or the running dotted prefix, depending on usePathPrefix. Composite nodes
		/// and their children extend or rename the open group. The second pass rewrites each dotted
		/// name inside-out with MemberAccessFmt: for "a.b.c", it formats b with c, then a with that
		/// result. It also marks the final entry IsLast.
		/// </summary>
		public FileNode[] FlattenedNodes { get { if(currentNode == null) return new FileNode[]{}; else { List<FileNode> result = new List<FileNode>(); List<FileNode> pending = new List<FileNode>(); FileNode group = null; string prefix = ""; FileNode node; foreach(FileNode pathNode in currentNode.PathNodes) { node = pathNode; if(node.Previous is GroupMarker) { group = new FileNode(); group.DisplayName = ""; foreach(FileNode stale in pending) { result.Remove(stale);} pending.Clear(); result.Add(group); prefix = "";} else if(!node.IsComposite && (node.Parent == null || !node.Parent.IsComposite)) { FileNode single = new FileNode(); if(!usePathPrefix) single.DisplayName = node.DataSource.Path + node.DisplayName; else single.DisplayName = prefix + node.DisplayName; single.Value = node.Value; result.Add(single); group = null; pending.Clear();} else { if(group == null) { group = new FileNode(); group.DisplayName = node.DisplayName; result.Add(group); pending.Add(group);} else if(node.Previous.Parent is GroupMarker) group.DisplayName = node.DisplayName; else group.DisplayName = group.DisplayName + "." + node.DisplayName; group.Value = node.Value; if(!node.IsComposite) pending.Clear(); else prefix = prefix + node.DisplayName + "."; }} for(int index = 0; index < result.Count; index++) { node = result[index]; string[] parts = node.DisplayName.Split(new char[]{'.'}); if(parts.Length > 0) { string member = parts[parts.Length - 1]; for(int level = 0; level < parts.Length - 1; level++) member = string.Format(StringResources.MemberAccessFmt, parts[parts.Length - 2 - level], member); node.DisplayName = member;} if(index == result.Count - 1) node.IsLast = true;} return result.ToArray();}}}
		/// <summary>
		/// Returns 0 when there is no current node; otherwise it reports that node's PageCount.
		/// </summary>
		public int NodeCount { get { if(currentNode == null) return 0; else return currentNode.PageCount; } }
		/// <summary>
		/// Each read reassigns Source on the shared query object. FileRecords is used when it is
		/// set; otherwise every FileEntry7 in the data context singleton is used. The last caller
		/// therefore decides what the query reads.
		/// </summary>
		public FileQueryBase<FileEntry7> DataSource { get { FileQueryBase<FileEntry7> query = currentNode != null ? currentNode.DataSource as FileQueryBase<FileEntry7> : SortedNodes.First().DataSource as FileQueryBase<FileEntry7>; if(FileRecords != null) query.Source = FileRecords; else query.Source = FileSystemVShellDataContext.Instance.FileSystemItems.Where(d=> d is FileEntry7).Select(d=> d as FileEntry7); return query;}}
		public Action FilterChanged { get; set;}
		/// <summary>
		/// Each column that is active and not empty adds its expression followed by " &amp;&amp; ",
		/// and the trailing joiner is trimmed off. For example, name and size give "N &amp;&amp;
		/// S". Parsing starts at the criteria object and follows each matched token's Successor.
		/// The result is accepted only if no token fails, the chain ends back at the criteria, and
		/// the criteria is active. A failed parse leaves CurrentFilter unchanged. Empty text clears
		/// CurrentFilter. FilterChanged is raised in every case.
		/// </summary>
		private void ApplyFilter() { string filterText = ""; if(NameColumn.IsActive && !nameColumn.IsEmpty) filterText = filterText + nameColumn.FilterExpression + " && "; if(SizeColumn.IsActive && !sizeColumn.IsEmpty) filterText = filterText + sizeColumn.FilterExpression + " && "; if(ExtColumn.IsActive && !extColumn.IsEmpty) filterText = filterText + extColumn.FilterExpression + " && "; if(CreateTimeColumn.IsActive && !createTimeColumn.IsEmpty) filterText = filterText + createTimeColumn.FilterExpression + " && "; if(WriteTimeColumn.IsActive && !writeTimeColumn.IsEmpty) filterText = filterText + writeTimeColumn.FilterExpression + " && "; if(!string.IsNullOrWhiteSpace(filterText)) { filterText = filterText.TrimEnd(" &".ToCharArray()); MediaCriteria2 criteria = new MediaCriteria2(); FilterExpression expression = criteria; List<QueryToken> tokens = new List<QueryToken>(); List<QueryToken> parsed = null; QueryToken rootToken = new RootToken(); int position = 0; int length = 0; QueryParser.SkipWhitespace(0, filterText, null, true, ref length); position += length; QueryToken.Mode = QueryToken.ParseMode.Strict; int errorPosition = 0; bool failed = false; while (position < filterText.Length && !failed && expression != null) { bool matched = expression.ParseToken(position, filterText, rootToken, out length, out parsed, out errorPosition); if(matched) {tokens.AddRange(parsed); position = parsed[parsed.Count - 1].Offset + length; expression = failed ? null : parsed[0].Successor; } else { failed = true; criteria = null; }}if(criteria != null && expression == criteria && criteria.IsActive) { if(CurrentFilter != null)DataSource.RemoveFilter(CurrentFilter); CurrentFilter = criteria;}} else CurrentFilter = null; if(FilterChanged != null) FilterChanged();}
		/// <summary>
		/// Notifications are suppressed while the five columns are cleared and re-enabled, so the
		/// column changes are not reported one by one. CurrentFilter is then cleared and
		/// FilterChanged fires once. Touching the column getters here creates them on demand, which
		/// needs allNodes.
		/// </summary>
		public void ResetFilters() { FilterCriterion.SuppressNotifications = true; NameColumn.FilterValue = ""; nameColumn.SelectedRule=null; nameColumn.IsActive=true; nameColumn.IsEmpty=true; SizeColumn.FilterValue = ""; sizeColumn.SelectedRule=null; sizeColumn.IsActive=true; sizeColumn.IsEmpty=true; ExtColumn.FilterValue = ""; extColumn.SelectedRule=null; extColumn.IsActive=true; extColumn.IsEmpty=true; CreateTimeColumn.FilterValue = ""; createTimeColumn.SelectedRule=null; createTimeColumn.IsActive=true; createTimeColumn.IsEmpty=true; WriteTimeColumn.FilterValue = ""; writeTimeColumn.SelectedRule=null; writeTimeColumn.IsActive=true; writeTimeColumn.IsEmpty=true; FilterCriterion.SuppressNotifications = false; CurrentFilter = null; if(FilterChanged != null) FilterChanged(); }
		public IEnumerable<DataRecord4> FileMetadata { get { return fileMetadata; } set { fileMetadata = value; } }
		public IEnumerable<FileEntry7> FileRecords { get { return fileRecords; } set { fileRecords = value; } }
		private IEnumerable<DataRecord4> fileMetadata = null;
		private IEnumerable<FileEntry7> fileRecords = null;
		/// <summary>
		/// The name and extension columns refilter at once. The size and two time columns first set
		/// IsActive from their text. Without a "range" rule, blank text or a single parsable long
		/// or DateTime is valid. With a "range" rule, non-blank text must split on commas into
		/// exactly two parsable bounds: "10,200" passes, while "10" and "10,x" fail. An invalid
		/// column shows the error word and does not refilter, so the previous filter stays in
		/// effect.
		/// </summary>
		private void OnColumnChanged(FilterCriterion column) { if(column == nameColumn) { ApplyFilter();} else if(column == sizeColumn) { if(column.SelectedRule == null || !column.SelectedRule.Options.Contains("range")) { sizeColumn.IsActive = string.IsNullOrWhiteSpace(sizeColumn.FilterValue) || long.TryParse(sizeColumn.FilterValue, out long sizeValue); } else if(!string.IsNullOrWhiteSpace(sizeColumn.FilterValue)) { string[] sizeBounds = sizeColumn.FilterValue.Split(new char[]{','});if(sizeBounds.Length != 2) sizeColumn.IsActive = false; else { var sizeInvalid = false; foreach(string sizeBound in sizeBounds) { sizeInvalid = !long.TryParse(sizeBound, out long boundValue); if(sizeInvalid){break;}}sizeColumn.IsActive = !sizeInvalid; }} else sizeColumn.IsActive = true; sizeColumn.Display = sizeColumn.IsActive ? null : StringResources.QueryValueErrorMsgWord; if(column.IsActive || column.IsEmpty) { ApplyFilter();}} else if(column == extColumn) { ApplyFilter();} else if(column == createTimeColumn) { if(column.SelectedRule == null || !column.SelectedRule.Options.Contains("range")) { createTimeColumn.IsActive = string.IsNullOrWhiteSpace(createTimeColumn.FilterValue) || DateTime.TryParse(createTimeColumn.FilterValue, out DateTime createdValue); } else if(!string.IsNullOrWhiteSpace(createTimeColumn.FilterValue)) { string[] createdBounds = createTimeColumn.FilterValue.Split(new char[]{','});if(createdBounds.Length != 2) createTimeColumn.IsActive = false; else { var createdInvalid = false; foreach(string createdBound in createdBounds) { createdInvalid = !DateTime.TryParse(createdBound, out DateTime createdBoundValue); if(createdInvalid){break;}}createTimeColumn.IsActive = !createdInvalid; }} else createTimeColumn.IsActive = true; createTimeColumn.Display = createTimeColumn.IsActive ? null : StringResources.QueryValueErrorMsgWord; if(column.IsActive || column.IsEmpty) { ApplyFilter();}} else if(column == writeTimeColumn) { if(column.SelectedRule == null || !column.SelectedRule.Options.Contains("range")) { writeTimeColumn.IsActive = string.IsNullOrWhiteSpace(writeTimeColumn.FilterValue) || DateTime.TryParse(writeTimeColumn.FilterValue, out DateTime writtenValue); } else if(!string.IsNullOrWhiteSpace(writeTimeColumn.FilterValue)) { string[] writtenBounds = writeTimeColumn.FilterValue.Split(new char[]{','});if(writtenBounds.Length != 2) writeTimeColumn.IsActive = false; else { var writtenInvalid = false; foreach(string writtenBound in writtenBounds) { writtenInvalid = !DateTime.TryParse(writtenBound, out DateTime writtenBoundValue); if(writtenInvalid){break;}}writeTimeColumn.IsActive = !writtenInvalid; }} else writeTimeColumn.IsActive = true; writeTimeColumn.Display = writeTimeColumn.IsActive ? null : StringResources.QueryValueErrorMsgWord; if(column.IsActive || column.IsEmpty) { ApplyFilter();}} }
		public void OnLoaded() { }
		public void OnUnloaded() { }
		/// <summary>
		/// Returns early only when the sync view is disabled and the source is not editable. Every
		/// item in each group's SecondarySortResult accepts its changes, and any that are not
		/// persisted yet are queued for insert and marked Inserted. Only removed items that were
		/// already persisted are queued for delete. Both pending lists are then dropped, and the
		/// saved and dirty flags are updated.
		/// </summary>
		public void CommitChanges(bool force) { if(!FileSystemSyncView.IsEnabled && !DataSource.IsEditable) return; foreach(SortableItemList6 group in fileGroups) { if(group.SecondarySortResult == null || group.SecondarySortResult.Count == 0) continue; foreach(TempItem pendingItem in group.SecondarySortResult) { TempItem item = pendingItem; item.AcceptChanges(); if(!item.IsPersisted) { this.DataSource.InsertOnSubmit(item.DataContext as FileEntry7); item.IsPersisted = true; item.ViewMode = ContentMode.Inserted; }}} addedItems = null; if(removedItems != null) { foreach(TempItem removedItem in removedItems) { TempItem item = removedItem; if(item.IsPersisted) this.DataSource.DeleteOnSubmit3(item.DataContext as FileEntry7);}removedItems = null;}FileSystemSyncView.ChangesSaved = true; FileItemView.IsDirty2 = false; }
		/// <summary>
		/// removedItems is read and emptied by CommitChanges; addedItems is only cleared or dropped
		/// here.
		/// </summary>
		private ObservableCollection<TempItem> addedItems = null; private ObservableCollection<TempItem> removedItems = null;
		public void ClearAddedItems() { if(addedItems != null) addedItems.Clear(); }
		/// <summary>
		/// Every persisted item that is not yet marked deleted is flagged and taken out of its
		/// group. The selection is copied with ToArray first, because removing from group.Items
		/// while enumerating that same query would fail.
		/// </summary>
		public void RemoveDeletedItems() { if(addedItems != null) addedItems.Clear(); foreach(SortableItemList6 group in this.fileGroups) { var deletedItems = group.Items.Where(d=> !d.IsDeleted && d.IsPersisted).ToArray(); foreach(TempItem item in deletedItems) { item.IsDeleted = true;group.Items.Remove(item);}}}
		public FilterExpression PendingFilter = null;
		private FilterCriterion nameColumn = null;
		/// <summary>
		/// Created on first read and bound to a fixed entry of allNodes, so the node list must
		/// already be built. Its ValueChanged handler routes edits to OnColumnChanged. The size,
		/// extension and time column getters below follow the same pattern, with different data
		/// types and rule sets.
		/// </summary>
		public FilterCriterion NameColumn { get { if(nameColumn == null) { nameColumn = new FilterCriterion(this, "NameOfFile", QueryParser.GetResourceString("__1325259344", "NameOfFile"), allNodes[3]); nameColumn.DataType = "String"; nameColumn.ValueChanged = OnColumnChanged; nameColumn.Rules = QueryParser.textOperators;} return nameColumn; } }
		private FilterCriterion sizeColumn = null;
		public FilterCriterion SizeColumn { get { if(sizeColumn == null) { sizeColumn = new FilterCriterion(this, "FileSize", QueryParser.GetResourceString("__446967716", "FileSize"), allNodes[4]); sizeColumn.DataType = "Numeric"; sizeColumn.ValueChanged = OnColumnChanged; sizeColumn.Rules = QueryParser.rangeOperators;} return sizeColumn; } }
		private FilterCriterion extColumn = null;
		public FilterCriterion ExtColumn { get { if(extColumn == null) { extColumn = new FilterCriterion(this, "FileExt", QueryParser.GetResourceString("__1301504490", "FileExt"), allNodes[5]); extColumn.DataType = "String"; extColumn.ValueChanged = OnColumnChanged; extColumn.Rules = QueryParser.textOperators;} return extColumn; } }
		private FilterCriterion createTimeColumn = null;
		public FilterCriterion CreateTimeColumn { get { if(createTimeColumn == null) { createTimeColumn = new FilterCriterion(this, "CreateTime", QueryParser.GetResourceString("__1124629653", "CreateTime"), allNodes[8]); createTimeColumn.DataType = "DateTime"; createTimeColumn.ValueChanged = OnColumnChanged; createTimeColumn.Rules = QueryParser.rangeOperators;} return createTimeColumn; } }
		private FilterCriterion writeTimeColumn = null;
		/// <summary>
		/// Indexes further into allNodes than the other columns, which the 19 or 20 entries from
		/// BuildNodeTree cover.
		/// </summary>
		public FilterCriterion WriteTimeColumn { get { if(writeTimeColumn == null) { writeTimeColumn = new FilterCriterion(this, "LastWrite", QueryParser.GetResourceString("_1879829469", "LastWrite"), allNodes[17]); writeTimeColumn.DataType = "DateTime"; writeTimeColumn.ValueChanged = OnColumnChanged; writeTimeColumn.Rules = QueryParser.rangeOperators;} return writeTimeColumn; } }
		public bool SupportsFiltering { get { return true; } }
		private FilterCriterion[] columnFilters = null;
		/// <summary>
		/// Cached after the first read. Building it forces all five columns into existence in a
		/// fixed order, so allNodes must exist before the first read.
		/// </summary>
		public FilterCriterion[] Columns { get { if(columnFilters == null)columnFilters = new FilterCriterion[]{NameColumn,SizeColumn,ExtColumn,CreateTimeColumn,WriteTimeColumn}; return columnFilters; } }
		/// <summary>
		/// Replaces allNodes on every call. The first node goes only into rootNodes, and the
		/// KeyedQuery node, plus the ChildSelector node when includeChildren is true, receive those
		/// roots. This yields 19 nodes, or 20 with children. The column getters index into this
		/// list by position, so reordering the Add calls changes which node each column filters on.
		/// </summary>
		public void BuildNodeTree(bool includeChildren = false) { allNodes = new List<FileNode>(); List<FileNode> rootNodes = new List<FileNode>(); FileNode node = new FileNode(new EmptySelector<FileEntry7>(new string[0]), new FileIdSortColumn<FileEntry7>(false, false, false), 0); rootNodes.Add(node); node = new FileNode(new ChainedFilter<FileEntry7>(new string[1]{"FileID"}), new FileIdEqualityFilter<FileEntry7>(true, false, false), 0); allNodes.Add(node); node = new FileNode(new FileIdOrderSelector<FileEntry7>(new string[1]{"FileID"}), new FileIdOrderFilter<FileEntry7>(true, false, false), 1); allNodes.Add(node); node = new FileNode(new FileIdGroupSelector<FileEntry7>(new string[1]{"FileID"}), new FileIdGroupFilter<FileEntry7>(true, true, false), 2); allNodes.Add(node); node = new FileNode(new ClonableFilterQuery<FileEntry7>(new string[1]{"FileID"}), new NameFilter<FileEntry7>(false, false, true), 4); allNodes.Add(node); node = new FileNode(new NumberSortedQuery<FileEntry7>(new string[1]{"FileID"}), new SizeFilter<FileEntry7>(false, false, true), 5); allNodes.Add(node); node = new FileNode(new ExtSelector<FileEntry7>(new string[1]{"FileID"}), new ExtFilter<FileEntry7>(true, false, true), 6); allNodes.Add(node); node = new FileNode(new CreateTimeSelector<FileEntry7>(new string[1]{"FileID"}), new CreateTimeFilter<FileEntry7>(true, true, false), 7, true); allNodes.Add(node); node = new FileNode(new TextOrderedQuery<FileEntry7>(new string[1]{"FileID"}), new ReadOnlyToolbarCatalog<FileEntry7>(true, false, false), 8); allNodes.Add(node); node = new FileNode(new DateOrderedQuery<FileEntry7>(new string[1]{"FileID"}), new AdminToolbarCatalog<FileEntry7>(true, true, true), 9); allNodes.Add(node); node = new FileNode(new BoolSortQuery<FileEntry7>(new string[1]{"FileID"}), new ReportToolbarCatalog<FileEntry7>(false, false, false), 10, true); allNodes.Add(node); node = new FileNode(new GroupSelector<FileEntry7>(new string[1]{"FileID"}), new GroupFilter<FileEntry7>(false, false, false), 11, true); allNodes.Add(node); node = new FileNode(new NumberOrderQuery<FileEntry7>(new string[1]{"FileID"}), new MinimalToolbarCatalog<FileEntry7>(false, false, false), 12); allNodes.Add(node); node = new FileNode(new NullableBoolSortedQuery<FileEntry7>(new string[1]{"FileID"}), new RangeFilter<FileEntry7>(true, true, false), 13, true); allNodes.Add(node); node = new FileNode(new LimitSelector<FileEntry7>(new string[1]{"FileID"}), new ExtendedCommandSet<FileEntry7>(true, true, false), 14, true); allNodes.Add(node); node = new FileNode(new DateQuery<FileEntry7>(new string[1]{"FileID"}), new AuditColumnSet<FileEntry7>(true, true, false), 15); allNodes.Add(node); node = new FileNode(new DistinctSelector<FileEntry7>(new string[1]{"FileID"}), new CompactColumnSet<FileEntry7>(true, true, false), 16); allNodes.Add(node); node = new FileNode(new CreatedOrderedQuery<FileEntry7>(new string[1]{"FileID"}), new ReverseFilter<FileEntry7>(true, true, false), 17); allNodes.Add(node); node = new FileNode(new CountSelector<FileEntry7>(new string[1]{"FileID"}), new CountFilter<FileEntry7>(true, true, true), 18); allNodes.Add(node); allNodes.Add(new FileNode(new KeyedQuery<FileEntry7>(rootNodes.ToArray()), new RootFilter<FileEntry7>(false, false, false), 19)); if(includeChildren) allNodes.Add(new FileNode(new ChildSelector(rootNodes.ToArray()), new ChildFilter<FileEntry7>(), 20)); }
		/// <summary>
		/// When false, FlattenedNodes prefixes stand-alone names with the data source path; when
		/// true, it uses the running dotted prefix.
		/// </summary>
		private bool usePathPrefix = false;
		private SortableItemList6 selectedGroup = null;
		/// <summary>
		/// Consulted only by CanGoPrevious and CanGoNext to decide whether page positions limit
		/// navigation.
		/// </summary>
		private bool isPaged = false;

		/// <summary>
		/// The explicit IPagedDocument members map onto this class's own members, so a change to a
		/// public member also changes the interface behaviour.
		/// </summary>
		FilterExpression IPagedDocument.Mode { get { return CurrentFilter; } set { CurrentFilter = value; } }
		bool IPagedDocument.CanUndo { get { return CanGoNext; } }
		bool IPagedDocument.CanRedo { get { return CanGoPrevious; } }
		List<WeakReference> IPagedDocument.Observers { get { return ListenerReferences; } set { ListenerReferences = value; } }
		FilterCriterion[] IPagedDocument.Slots { get { return Columns; } }
		IOrderedEnumerable<FileNode> IPagedDocument.SortedItems { get { return SortedNodes; } }
		int IPagedDocument.CurrentPageIndex { get { return PageSize; } set { PageSize = value; } }
		Action IPagedDocument.Changed { get { return FilterChanged; } set { FilterChanged = value; } }
		bool IPagedDocument.IsDirty { get { return SupportsFiltering; } }
		int IPagedDocument.ItemCount { get { return RecordCount; } }
		FileNode IPagedDocument.CurrentItem { get { return CurrentNode; } set { CurrentNode = value; } }
		/// <summary>
		/// Flushing the document resets all filters and raises FilterChanged once through
		/// ResetFilters.
		/// </summary>
		void IPagedDocument.Flush() { ResetFilters(); }

		/// <summary>
		/// Sets the display dependency properties and calls SortableItemList6.Reset before creating
		/// the empty group collection. Query nodes are not built here; they are built later by
		/// BuildNodeTree or the first read of SortedNodes.
		/// </summary>
		public FileListView9() {
			Caption = "FileSys";
			Name = $"FileMediaStream {StringResources.Table}";
			Location = "FileMediaStream";
			SortableItemList6.Reset();
			fileGroups = new System.Collections.ObjectModel.ObservableCollection<SortableItemList6>();
		}
	}
}
