/*
 * Keeps a WPF view model of grouped file entries, eleven filter columns, paging flags and pending
 * edits, and turns column edits into one parsed filter. An edited column calls OnColumnChanged,
 * which checks numeric and date input and then calls UpdateFilterText. UpdateFilterText joins the
 * active, non-empty column expressions with " && ", parses the result into an ExecutableCriteria,
 * stores it in Mode when parsing succeeds, and raises Changed; Flush clears every column and also
 * raises Changed. SubmitChanges queues inserts and deletes on the query returned by Source3.
 * Handlers created in the constructor are attached to and detached from the data context's static
 * events in pairs.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;
	using System.Windows;
	using GarreLix.FileSystem.Data.FileSystemVShellDB;
	using System.Collections.ObjectModel;
	
	public partial class FileListView2 : System.Windows.DependencyObject, IPagedDocument
	{
		/// <summary>
		/// Reads and writes loadThreshold, which starts at 10; no other shown member reads that
		/// field.
		/// </summary>
		public int CurrentPageIndex { 
			get {
				return loadThreshold;
			}
			set {
				loadThreshold = value;
			}
		}

		/// <summary>
		/// Reads and writes pagesBeforeCurrent, which starts at 3; CanRedo compares it with
		/// groups.Count when a page window is active.
		/// </summary>
		public int CurrentPageIndex2 { 
			get {
				return pagesBeforeCurrent;
			}
			set {
				pagesBeforeCurrent = value;
			}
		}

		/// <summary>
		/// Reads and writes maxPageLoads, which starts at 3.
		/// </summary>
		public int PagesAfterCurrent { 
			get {
				return maxPageLoads;
			}
			set {
				maxPageLoads = value;
			}
		}

		[System.ComponentModel.BrowsableAttribute(false)]
		public string ShortName  { get { return (string)GetValue(ShortNameProperty); }set { SetValue(ShortNameProperty, value); } }
		[System.ComponentModel.BrowsableAttribute(false)]
		public string Name  { get { return (string)GetValue(NameProperty); }set { SetValue(NameProperty, value); } }
		[System.ComponentModel.BrowsableAttribute(false)]
		public string ExecutableName  {
			// GetValue on a DependencyObject must run on its Dispatcher's thread, so a call from
			// any other thread is marshalled through Dispatcher.Invoke and blocks until the value
			// comes back.
			get {
				System.Windows.Threading.DispatcherOperationCallback 
				__m = new System.Windows.Threading.DispatcherOperationCallback((v) => {
					return (string)this.GetValue(__1601966735Property);
				});
				if (!this.Dispatcher.CheckAccess())
				return (string)this.Dispatcher.Invoke(__m, new object[1]);
				else
					return (string)__m(null);
			}
			set { this.SetValue(__1601966735Property, value); } }
		
		/// <summary>
		/// Returns the list of weak references itself, so callers change this instance's list in
		/// place.
		/// </summary>
		public System.Collections.Generic.List<WeakReference> Observers {
			get {
				return weakListeners;
			}
			set {
			}
		}

		public int ItemCount { 
			get {
				return dataCount;
			}
		}

		[System.ComponentModel.BrowsableAttribute(false)]
		public int PageCount  {
			// Uses the same Dispatcher check as ExecutableName, so a background thread can read
			// the page count.
			get {
				System.Windows.Threading.DispatcherOperationCallback 
				__m = new System.Windows.Threading.DispatcherOperationCallback((v) => {
					return (int)GetValue(PageCountProperty);
				});
				if (!this.Dispatcher.CheckAccess())
				return (int)this.Dispatcher.Invoke(__m, new object[1]);
				else
					return (int)__m(null);
			}
			// SetValue runs only when the count really changes, which avoids needless
			// property-change callbacks; lastPageIndex is updated on every assignment, even when
			// the value is equal.
			set { if (this.PageCount != value) SetValue(PageCountProperty, value);lastPageIndex = value; } }
		
		[System.ComponentModel.BrowsableAttribute(false)]
		public bool IsLoading  { get { return (bool)GetValue(__711777139Property); }set { } }

		public ObservableCollection<FileGroup> Groups {
			get {
				return groups;
			}
			set {
				groups = value;
			}
		}

		public ObservableCollection<FileGroup> Entries {
			get {
				return filteredGroups;
			}
			set {
				filteredGroups = value;
			}
		}

		/// <summary>
		/// True when groups exist before the first visible one. Example: the first entry of
		/// filteredGroups has Index 2, so groups 0 and 1 come before it and the result is true. It
		/// is false when either collection is null or empty, or when a page window is active and
		/// groups holds fewer than pagesBeforeCurrent entries.
		/// </summary>
		public bool CanRedo { 
			get {
				if (groups == null || groups.Count == 0 || filteredGroups == null || filteredGroups.Count == 0 || (hasPageWindow && groups.Count < pagesBeforeCurrent)) return false;
				else return filteredGroups[0].Index > 0;
			}
		}

		/// <summary>
		/// True when groups exist after the last visible one. Example: groups has 5 entries and the
		/// last filtered group has Index 4, so the result is false. Without a page window it is
		/// true whenever groups is non-empty and filteredGroups is non-null.
		/// </summary>
		public bool CanUndo { 
			get {
				return groups != null && groups.Count != 0 && filteredGroups != null && (!hasPageWindow || (filteredGroups.Count != 0 && !(filteredGroups[filteredGroups.Count - 1].Index == groups.Count - 1)));
			}
		}

		/// <summary>
		/// Builds nodes on first use. The ordering (highest SortKey first) is deferred, so it is
		/// applied each time the result is enumerated.
		/// </summary>
		public System.Linq.IOrderedEnumerable<FileNode> SortedItems { 
			get {
				if (nodes == null) this.BuildNodes();
				return from d in nodes orderby d.SortKey descending select d;
					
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

		/// <summary>
		/// Walks rootNode.PathNodes and makes new display nodes, so the originals stay unchanged. A
		/// node owned by a GroupMarker starts a new, empty group entry. A plain node with no group
		/// parent becomes a leaf entry. Group nodes, and the children of group nodes, are merged
		/// into one dotted group entry.
		/// </summary>
		public FileNode[] FlattenedNodes { 
			get {
				if (rootNode == null) return new FileNode[0];
				else {
					var 
					result = new List<FileNode>();
					// Holds group entries not yet followed by a non-group node; the next
					// GroupMarker removes them from result again.
					var pending = new List<FileNode>();
					FileSystemVShellDB.FileNode 
					group = null;
					var prefix = "";
					foreach (var node in rootNode.PathNodes)
					{
						var d = node;
						// A new marker drops the pending group entries and clears the dotted
						// prefix built up for the group before it.
						if (d.Owner is GroupMarker)
						{
							group = new FileNode();
							group.Text = "";
							foreach (var q in pending)
								result.Remove(q);
							pending.Clear();
							result.Add(group);
							prefix = "";
						}
						else if (!d.IsGroup && (d.Parent == null || !d.Parent.IsGroup))
						{
							var 
							c = new FileNode();
							// Without more pages the leaf shows its query path before its text;
							// otherwise it shows the dotted prefix of the enclosing groups.
							if (!hasMorePages)
								c.Text = d.Query.Path + d.Text;
							else
								c.Text = prefix + d.Text;
							c.Level = d.Level;
							result.Add(c);
							// A leaf closes the current group, so the next group node starts a
							// fresh entry.
							group = null;
							pending.Clear();
						}
						else
						{
							if (group == null)
							{
								group = new FileSystemVShellDB.FileNode();
								group.Text = d.Text;
								result.Add(group);
								pending.Add(group);
							}
							else if (d.Owner.Parent is GroupMarker)
								group.Text = d.Text;
							else
								group.Text = group.Text + "." + d.Text;
							group.Level = d.Level;
							// A non-group child means the group has content, so its entry is no
							// longer pending and stays in result.
							if (!d.IsGroup)
								pending.Clear();
							else
								prefix=prefix+d.Text + ".";
						}
					}
					// Rebuilds each dotted text from right to left with MemberAccessFmt. Example:
					// "a.b.c" starts as "c", becomes Format(fmt, "b", "c"), and then Format(fmt,
					// "a", that result). Only the final entry is marked IsLast.
					for (int i=0;i<result.Count;i++) 
					{
						var d = result[i];
						string[] parts = d.Text.Split('.');
						if (parts.Length > 0)
						{
							string s = parts[parts.Length -1];
							for (int j =0;j<parts.Length - 1; j++)
								s = string.Format(FileSystemVShellDB.Resources.StringResources.MemberAccessFmt,parts[parts.Length - 2 - j], s);
							d.Text = s;
						}
						if (i == result.Count - 1)
							d.IsLast = true;
					}
					return result.ToArray();
				}
			}
		}

		/// <summary>
		/// Returns the root node's Index, or 0 when there is no root node.
		/// </summary>
		public int RootCount { 
			get {
				if (rootNode == null) return 0;
				else return rootNode.Index;
			}
		}

		/// <summary>
		/// Takes the root node's query, or, when there is no root node, the query of the first
		/// sorted node (the one with the highest SortKey). Its Source is set again on every read,
		/// so a DataSource assigned later takes effect on the next access.
		/// </summary>
		public TableQuery<DirectoryRecord2> Source3 {
			get {
				FileListView2.TableQuery<DirectoryRecord2> query = this.rootNode != null ? rootNode.Query as TableQuery<DirectoryRecord2> : this.SortedItems.First().Query as TableQuery<DirectoryRecord2>;
				// An assigned DataSource takes priority; otherwise the query falls back to the
				// context's DirectoryRecord2 records.
				if (this.DataSource != null)
					query.Source = this.DataSource;
				else
					query.Source = FileSystemSyncView.DataContext.Source<DirectoryRecord2>();
				return query;
			}
		}

		/// <summary>
		/// Backing fields for CurrentPageIndex, CurrentPageIndex2 and PagesAfterCurrent.
		/// </summary>
		private int loadThreshold = 10;
		private int pagesBeforeCurrent =3;
		private int maxPageLoads = 3;
		private List<System.WeakReference> weakListeners = new List<System.WeakReference>();
		private int dataCount = 0;
		private int lastPageIndex = 0;
		private List<FileNode> nodes = null;
		private FileSystemVShellDB.FileNode rootNode  = null;
		public PreviewHandler selection  = null;
		private FilterCriterion appTitleColumn = null;
		private FileSystemVShellDB.FilterCriterion appVersionColumn = null;
		private FileSystemVShellDB.FilterCriterion appProducerColumn = null;
		private FileSystemVShellDB.FilterCriterion appRuntimeTypeColumn = null;
		private FileSystemVShellDB.FilterCriterion appRuntimeVersionColumn = null;
		private FileSystemVShellDB.FilterCriterion appTargetFrameworkColumn = null;
		private FileSystemVShellDB.FilterCriterion nameOfFileColumn = null;
		private FileSystemVShellDB.FilterCriterion fileSizeColumn = null;
		private FileSystemVShellDB.FilterCriterion fileExtColumn = null;
		private FileSystemVShellDB.FilterCriterion createTimeColumn = null;
		private FileSystemVShellDB.FilterCriterion lastWriteColumn = null;
		private FileSystemVShellDB.FilterCriterion[] columnArray = null;
		private IEnumerable<DirectoryRecord2> dataSource = null;
		private IEnumerable<FileEntry13> itemSources = null;
		private ObservableCollection<StoreItem> looseItems = null;
		private ObservableCollection<StoreItem> pendingItems = null;
		public FilterExpression activeFilter  = null;
		/// <summary>
		/// When set, FlattenedNodes builds leaf text from the group prefix instead of the query
		/// path.
		/// </summary>
		private Boolean hasMorePages = false;
		private FileGroup focusedPage = null;
		/// <summary>
		/// Enables the window checks in CanRedo and CanUndo.
		/// </summary>
		private Boolean hasPageWindow = false;
		
		/// <summary>
		/// Creates the six data-event handlers once and keeps them in fields, so
		/// UnsubscribeDataEvents can remove exactly the delegates that SubscribeDataEvents added.
		/// </summary>
		public FileListView2()
		{
			this.ShortName = "FileSys";
			this.Name = "FileExecutable " + GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.Table;
			this.ExecutableName = "FileExecutable";
			this.createdHandler = new DataChangedHandler(this.OnEntriesChanged);
			this.renamedHandler = new DataRefreshHandler(this.OnEntriesChangedRef);
			this.deletedHandler = new DataSavedHandler(this.OnFileRecordsChanged);
			this.changedHandler = new AlertChangedHandler(this.OnPageRecordsChanged);
			this.movedHandler = new DataInsertedHandler(this.ValidatePageRecords);
			this.errorHandler = new DataUpdatedHandler(this.OnFolderRecordsChanged);
			groups = new ObservableCollection<FileGroup>();
			FileGroup.Reset();
		}
		
		/// <summary>
		/// Replaces nodes with a new list holding a single root node, built from an empty path
		/// filter, three false flags and 0.
		/// </summary>
		public void BuildNodes(bool force  = false)
		{
			nodes = new List<FileNode>();
			FileSystemVShellDB.FileNode root = new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode(new PathFilterSpec<DirectoryRecord2>(new string[0]), new FlagFilterSpec<DirectoryRecord2>(false, false, false), 0);
			nodes.Add(root);
		}
		
		/// <summary>
		/// Each column property creates its FilterCriterion on first access and caches it. It sets
		/// the data type and the operator set, and sends ValueChanged to OnColumnChanged. It reads
		/// an entry of nodes, so nodes must already be filled.
		/// </summary>
		public FileSystemVShellDB.FilterCriterion AppTitleColumn { 
			get {
				if (appTitleColumn == null)
				{
					appTitleColumn  = new FilterCriterion(this, "AppTitleStr", QueryParser.GetResourceString("__616637907", "AppTitleStr"), nodes[0]);
					appTitleColumn.DataType  = "String";
					appTitleColumn.ValueChanged = OnColumnChanged;
					appTitleColumn.Rules = QueryParser.textOperators;
				}
				return appTitleColumn;
			}
		}

		public FilterCriterion AppVersionColumn { 
			get {
				if (appVersionColumn == null)
				{
					appVersionColumn  = new FilterCriterion(this, "AppVersion", QueryParser.GetResourceString("__1507389540", "AppVersion"), nodes[1]);
					appVersionColumn.DataType  = "String";
					appVersionColumn.ValueChanged = OnColumnChanged;
					appVersionColumn.Rules = QueryParser.textOperators;
				}
				return appVersionColumn;
			}
		}

		public FilterCriterion AppProducerColumn { 
			get {
				if (appProducerColumn == null)
				{
					appProducerColumn  = new FilterCriterion(this, "AppProducer", QueryParser.GetResourceString("__1995697734", "AppProducer"), nodes[4]);
					appProducerColumn.DataType  = "String";
					appProducerColumn.ValueChanged = OnColumnChanged;
					appProducerColumn.Rules = QueryParser.textOperators;
				}
				return appProducerColumn;
			}
		}

		public FilterCriterion AppRuntimeTypeColumn { 
			get {
				if (appRuntimeTypeColumn == null)
				{
					appRuntimeTypeColumn  = new FilterCriterion(this, "AppRuntimeType", QueryParser.GetResourceString("_709795905", "AppRuntimeType"), nodes[5]);
					appRuntimeTypeColumn.DataType  = "String";
					appRuntimeTypeColumn.ValueChanged = OnColumnChanged;
					appRuntimeTypeColumn.Rules = QueryParser.textOperators;
				}
				return appRuntimeTypeColumn;
			}
		}

		public FilterCriterion AppRuntimeVersionColumn { 
			get {
				if (appRuntimeVersionColumn == null)
				{
					appRuntimeVersionColumn  = new FilterCriterion(this, "AppRuntimeVersion", QueryParser.GetResourceString("__28005136", "AppRuntimeVersion"), nodes[6]);
					appRuntimeVersionColumn.DataType  = "String";
					appRuntimeVersionColumn.ValueChanged = OnColumnChanged;
					appRuntimeVersionColumn.Rules = QueryParser.textOperators;
				}
				return appRuntimeVersionColumn;
			}
		}

		public FilterCriterion AppTargetFrameworkColumn { 
			get {
				if (appTargetFrameworkColumn == null)
				{
					appTargetFrameworkColumn  = new FilterCriterion(this, "AppTargetFramework", QueryParser.GetResourceString("__577856699", "AppTargetFramework"), nodes[7]);
					appTargetFrameworkColumn.DataType  = "String";
					appTargetFrameworkColumn.ValueChanged = OnColumnChanged;
					appTargetFrameworkColumn.Rules = QueryParser.textOperators;
				}
				return appTargetFrameworkColumn;
			}
		}

		public FilterCriterion NameOfFileColumn { 
			get {
				if (nameOfFileColumn == null)
				{
					nameOfFileColumn  = new FilterCriterion(this, "NameOfFile", QueryParser.GetResourceString("__1325259344", "NameOfFile"), nodes[8]);
					nameOfFileColumn.DataType  = "String";
					nameOfFileColumn.ValueChanged = OnColumnChanged;
					nameOfFileColumn.Rules = QueryParser.textOperators;
				}
				return nameOfFileColumn;
			}
		}

		/// <summary>
		/// Unlike the text columns, this one is typed Numeric and uses the range operators, so
		/// OnColumnChanged checks its input as long values.
		/// </summary>
		public FilterCriterion FileSizeColumn { 
			get {
				if (fileSizeColumn == null)
				{
					fileSizeColumn  = new FilterCriterion(this, "FileSize", QueryParser.GetResourceString("__446967716", "FileSize"), nodes[9]);
					fileSizeColumn.DataType  = "Numeric";
					fileSizeColumn.ValueChanged = OnColumnChanged;
					fileSizeColumn.Rules = QueryParser.rangeOperators;
				}
				return fileSizeColumn;
			}
		}

		public FilterCriterion FileExtColumn { 
			get {
				if (fileExtColumn == null)
				{
					fileExtColumn  = new FilterCriterion(this, "FileExt", QueryParser.GetResourceString("__1301504490", "FileExt"), nodes[10]);
					fileExtColumn.DataType  = "String";
					fileExtColumn.ValueChanged = OnColumnChanged;
					fileExtColumn.Rules = QueryParser.textOperators;
				}
				return fileExtColumn;
			}
		}

		/// <summary>
		/// Typed DateTime with range operators; OnColumnChanged checks its input with
		/// DateTime.TryParse.
		/// </summary>
		public FilterCriterion CreateTimeColumn { 
			get {
				if (createTimeColumn == null)
				{
					createTimeColumn  = new FilterCriterion(this, "CreateTime", QueryParser.GetResourceString("__1124629653", "CreateTime"), nodes[13]);
					createTimeColumn.DataType  = "DateTime";
					createTimeColumn.ValueChanged = OnColumnChanged;
					createTimeColumn.Rules = QueryParser.rangeOperators;
				}
				return createTimeColumn;
			}
		}

		public FilterCriterion LastWriteColumn { 
			get {
				if (lastWriteColumn == null)
				{
					lastWriteColumn  = new FilterCriterion(this, "LastWrite", QueryParser.GetResourceString("_1879829469", "LastWrite"), nodes[22]);
					lastWriteColumn.DataType  = "DateTime";
					lastWriteColumn.ValueChanged = OnColumnChanged;
					lastWriteColumn.Rules = QueryParser.rangeOperators;
				}
				return lastWriteColumn;
			}
		}

		public bool IsDirty { 
			get {
				return true;
			} 
		}

		/// <summary>
		/// Reading this creates all eleven columns. The array is built once and keeps a fixed
		/// order: application fields first, then file name, size, extension and the two timestamps.
		/// </summary>
		public FilterCriterion[] Slots { 
			get {
				if (columnArray == null)
					columnArray = new FilterCriterion[] {AppTitleColumn, AppVersionColumn, AppProducerColumn, AppRuntimeTypeColumn, AppRuntimeVersionColumn, AppTargetFrameworkColumn, NameOfFileColumn, FileSizeColumn, FileExtColumn, CreateTimeColumn, LastWriteColumn};
				return columnArray;
			}
		}

		/// <summary>
		/// Called after every filter rebuild or reset, so the view can query its data again.
		/// </summary>
		private Action changedCallback;
		public Action Changed	{
			get => changedCallback;
			set => changedCallback = value;
		}


		/// <summary>
		/// Concatenates the expressions of the active, non-empty columns. Example: expressions A
		/// and B give "A &amp;&amp; B &amp;&amp; ", and TrimEnd cuts that to "A &amp;&amp; B". A
		/// column's own trailing spaces or ampersands would be cut as well.
		/// </summary>
		private void UpdateFilterText()
		{
			string query = "";
			// The property is read first so the column exists before its backing field is used.
			if (AppTitleColumn.IsActive && !appTitleColumn.IsEmpty)
				query += appTitleColumn.FilterExpression + " && ";
			if (AppVersionColumn.IsActive && !appVersionColumn.IsEmpty)
				query += appVersionColumn.FilterExpression + " && ";
			if (AppProducerColumn.IsActive && !appProducerColumn.IsEmpty)
				query += appProducerColumn.FilterExpression + " && ";
			if (AppRuntimeTypeColumn.IsActive && !appRuntimeTypeColumn.IsEmpty)
				query += appRuntimeTypeColumn.FilterExpression + " && ";
			if (AppRuntimeVersionColumn.IsActive && !appRuntimeVersionColumn.IsEmpty)
				query += appRuntimeVersionColumn.FilterExpression + " && ";
			if (AppTargetFrameworkColumn.IsActive && !appTargetFrameworkColumn.IsEmpty)
				query += appTargetFrameworkColumn.FilterExpression + " && ";
			if (NameOfFileColumn.IsActive && !nameOfFileColumn.IsEmpty)
				query += nameOfFileColumn.FilterExpression + " && ";
			if (FileSizeColumn.IsActive && !fileSizeColumn.IsEmpty)
				query += fileSizeColumn.FilterExpression + " && ";
			if (FileExtColumn.IsActive && !fileExtColumn.IsEmpty)
				query += fileExtColumn.FilterExpression + " && ";
			if (CreateTimeColumn.IsActive && !createTimeColumn.IsEmpty)
				query += createTimeColumn.FilterExpression + " && ";
			if (LastWriteColumn.IsActive && !lastWriteColumn.IsEmpty)
				query += lastWriteColumn.FilterExpression + " && ";
			// An empty result clears Mode in the else branch, so clearing every column removes the
			// filter.
			if (!string.IsNullOrWhiteSpace(query))
			{
				query = query.TrimEnd(" &".ToCharArray());
				FileSystemVShellDB.ExecutableCriteria fe =
				new FileSystemVShellDB.ExecutableCriteria();
				FileSystemVShellDB.FilterExpression 
				current = fe;
				List<FileSystemVShellDB.QueryToken> value_list = new List<FileSystemVShellDB.QueryToken>();
				List<FileSystemVShellDB.QueryToken> value_list_tmp = null;
				// Parsing starts at a RootToken with the ExecutableCriteria as the first
				// expression. QueryToken.Mode is static, so switching it to Strict affects every
				// parse after this one.
				FileSystemVShellDB.QueryToken states = new FileSystemVShellDB.RootToken();
				int index = 0;
				int tmp = 0;
				FileSystemVShellDB.QueryParser.SkipWhitespace(0, query, null, true, ref tmp);
				index = tmp;
				FileSystemVShellDB.QueryToken.Mode = QueryToken.ParseMode.Strict;
				int value_count;
				bool ret_error = false;
				// Each successful ParseToken returns tokens, and the code reads both the first and
				// the last of them. The index moves to the last token's offset plus the returned
				// length, and parsing continues at the first token's Successor. Any failure ends
				// the loop and drops fe.
				while (index < query.Length && !ret_error && current != null)
				{
					if (current.ParseToken(index, query, states, out tmp, out value_list_tmp, out value_count))
					{
						value_list.AddRange(value_list_tmp);
						index = value_list_tmp[value_list_tmp.Count  - 1].Offset + tmp;
						current = ret_error ? null : value_list_tmp[0].Successor;
					}
					else
					{
						ret_error = true;
						fe = null;
					}
				}
				// The new criteria is kept only if parsing ended back at the root expression and
				// that expression is active; otherwise the previous Mode stays in place.
				if (fe != null && 
				current == fe)
				{
					if (current.IsActive)
					{
						//去除掉之前的查询，因为新的查询只针对新的范围
						if (Mode != null)
							Source3.RemoveCachedFilter(Mode);
						Mode = fe;
					}
				}
			}
			else
				Mode = null;
			//view data need to query
			if (Changed != null)
				Changed();
		}
		
		/// <summary>
		/// Resets all eleven columns to an empty value with no rule, active and empty, between
		/// turning SuppressNotifications on and off. It then clears Mode and raises Changed once.
		/// </summary>
		public void Flush()
		{
			FileSystemVShellDB.FilterCriterion.SuppressNotifications = true;
			AppTitleColumn.FilterValue = "";
			appTitleColumn.SelectedRule = null;
			appTitleColumn.IsActive = true;
			appTitleColumn.IsEmpty = true;
			AppVersionColumn.FilterValue = "";
			appVersionColumn.SelectedRule = null;
			appVersionColumn.IsActive = true;
			appVersionColumn.IsEmpty = true;
			AppProducerColumn.FilterValue = "";
			appProducerColumn.SelectedRule = null;
			appProducerColumn.IsActive = true;
			appProducerColumn.IsEmpty = true;
			AppRuntimeTypeColumn.FilterValue = "";
			appRuntimeTypeColumn.SelectedRule = null;
			appRuntimeTypeColumn.IsActive = true;
			appRuntimeTypeColumn.IsEmpty = true;
			AppRuntimeVersionColumn.FilterValue = "";
			appRuntimeVersionColumn.SelectedRule = null;
			appRuntimeVersionColumn.IsActive = true;
			appRuntimeVersionColumn.IsEmpty = true;
			AppTargetFrameworkColumn.FilterValue = "";
			appTargetFrameworkColumn.SelectedRule = null;
			appTargetFrameworkColumn.IsActive = true;
			appTargetFrameworkColumn.IsEmpty = true;
			NameOfFileColumn.FilterValue = "";
			nameOfFileColumn.SelectedRule = null;
			nameOfFileColumn.IsActive = true;
			nameOfFileColumn.IsEmpty = true;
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
			FileSystemVShellDB.FilterCriterion.SuppressNotifications = false;
			Mode = null;
			//view data need to query
			if (Changed != null)
				Changed();
		}
		
		/// <summary>
		/// Text columns rebuild the filter directly. The numeric and date columns first check their
		/// input and show QueryValueErrorMsgWord when it is invalid.
		/// </summary>
		private void OnColumnChanged(FileSystemVShellDB.FilterCriterion q)
		{
			if (q == this.appTitleColumn)
			{
				UpdateFilterText();
			}
			else if (q == this.appVersionColumn)
			{
				UpdateFilterText();
			}
			else if (q == this.appProducerColumn)
			{
				UpdateFilterText();
			}
			else if (q == this.appRuntimeTypeColumn)
			{
				UpdateFilterText();
			}
			else if (q == this.appRuntimeVersionColumn)
			{
				UpdateFilterText();
			}
			else if (q == this.appTargetFrameworkColumn)
			{
				UpdateFilterText();
			}
			else if (q == this.nameOfFileColumn)
			{
				UpdateFilterText();
			}
			else if (q == this.fileSizeColumn)
			{
				// Without a range rule, a value is valid when it is blank or parses as a long.
				// With a range rule it must be exactly two comma-separated longs: "100,200"
				// passes, while "100" or "100,x" marks the column inactive.
				if (q.SelectedRule == null || !q.SelectedRule.Options.Contains("range"))
				{
					long value;
					this.fileSizeColumn.IsActive = string.IsNullOrWhiteSpace(fileSizeColumn.FilterValue) || long.TryParse(fileSizeColumn.FilterValue, out value);
				}
				else if (!string.IsNullOrWhiteSpace(fileSizeColumn.FilterValue))
				{
					var bounds = fileSizeColumn.FilterValue.Split(',');
					if (bounds.Length != 2)
						fileSizeColumn.IsActive = false;
					else
					{
						bool is_error = false;
						foreach (var str in bounds)
						{
							long bound;
							is_error = !long.TryParse(str, out bound);
							if (is_error)
								break;
						}
						fileSizeColumn.IsActive = !is_error;
					}
				}
				else
					fileSizeColumn.IsActive = true;
				fileSizeColumn.Display = fileSizeColumn.IsActive ? null : GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.QueryValueErrorMsgWord;
				// An invalid, non-empty value does not rebuild the filter, so the last valid
				// filter stays in effect until the input is corrected or cleared.
				if (q.IsActive || q.IsEmpty)
				{
					UpdateFilterText();
				}
			}
			else if (q == this.fileExtColumn)
			{
				UpdateFilterText();
			}
			else if (q == this.createTimeColumn)
			{
				// Checked the same way as the file size, but with DateTime.TryParse; with a range
				// rule the value needs exactly two comma-separated dates.
				if (q.SelectedRule == null || !q.SelectedRule.Options.Contains("range"))
				{
					DateTime value;
					this.createTimeColumn.IsActive = string.IsNullOrWhiteSpace(createTimeColumn.FilterValue) || DateTime.TryParse(createTimeColumn.FilterValue, out value);
				}
				else if (!string.IsNullOrWhiteSpace(createTimeColumn.FilterValue))
				{
					var bounds = createTimeColumn.FilterValue.Split(',');
					if (bounds.Length != 2)
						createTimeColumn.IsActive = false;
					else
					{
						bool is_error = false;
						foreach (var str in bounds)
						{
							DateTime value;
							is_error = !DateTime.TryParse(str, out value);
							if (is_error)
								break;
						}
						createTimeColumn.IsActive = !is_error;
					}
				}
				else
					createTimeColumn.IsActive = true;
				createTimeColumn.Display = createTimeColumn.IsActive ? null : GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.QueryValueErrorMsgWord;
				if (q.IsActive || q.IsEmpty)
				{
					UpdateFilterText();
				}
			}
			else if (q == this.lastWriteColumn)
			{
				// Same date check as CreateTime: either one date, or two comma-separated dates
				// when the selected rule has the "range" option.
				if (q.SelectedRule == null || !q.SelectedRule.Options.Contains("range"))
				{
					DateTime value;
					this.lastWriteColumn.IsActive = string.IsNullOrWhiteSpace(lastWriteColumn.FilterValue) || DateTime.TryParse(lastWriteColumn.FilterValue, out value);
				}
				else if (!string.IsNullOrWhiteSpace(lastWriteColumn.FilterValue))
				{
					var bounds = lastWriteColumn.FilterValue.Split(',');
					if (bounds.Length != 2)
						lastWriteColumn.IsActive = false;
					else
					{
						bool is_error = false;
						foreach (var str in bounds)
						{
							DateTime value;
							is_error = !DateTime.TryParse(str, out value);
							if (is_error)
								break;
						}
						lastWriteColumn.IsActive = !is_error;
					}
				}
				else
					lastWriteColumn.IsActive = true;
				lastWriteColumn.Display = lastWriteColumn.IsActive ? null : GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.QueryValueErrorMsgWord;
				if (q.IsActive || q.IsEmpty)
				{
					UpdateFilterText();
				}
			}
		}
		
		/// <summary>
		/// The events are static, so the data context holds this instance through its handlers
		/// until UnsubscribeDataEvents removes them.
		/// </summary>
		public void SubscribeDataEvents()
		{
			Data.FileSystemVShellDB.FileSystemVShellDataContext.FileExecutableChangingEvent += this.createdHandler;
			Data.FileSystemVShellDB.FileSystemVShellDataContext.FileExecutableRenamedEvent += this.renamedHandler;
			Data.FileSystemVShellDB.FileSystemVShellDataContext.FileExecutableDeletedEvent += this.deletedHandler;
			Data.FileSystemVShellDB.FileSystemVShellDataContext.FileExecutableChangedEvent += this.changedHandler;
			Data.FileSystemVShellDB.FileSystemVShellDataContext.FileExecutableMovedEvent += this.movedHandler;
			Data.FileSystemVShellDB.FileSystemVShellDataContext.FileSlicesChangingEvent += this.errorHandler;
		}
		
		/// <summary>
		/// Must be called with the same handler fields that SubscribeDataEvents added, so that the
		/// static events let go of this instance.
		/// </summary>
		public void UnsubscribeDataEvents()
		{
			Data.FileSystemVShellDB.FileSystemVShellDataContext.FileExecutableChangingEvent -= this.createdHandler;
			Data.FileSystemVShellDB.FileSystemVShellDataContext.FileExecutableRenamedEvent -= this.renamedHandler;
			Data.FileSystemVShellDB.FileSystemVShellDataContext.FileExecutableDeletedEvent -= this.deletedHandler;
			Data.FileSystemVShellDB.FileSystemVShellDataContext.FileExecutableChangedEvent -= this.changedHandler;
			Data.FileSystemVShellDB.FileSystemVShellDataContext.FileExecutableMovedEvent -= this.movedHandler;
			Data.FileSystemVShellDB.FileSystemVShellDataContext.FileSlicesChangingEvent -= this.errorHandler;
		}

		/// <summary>
		/// When non-null, Source3 uses it as the query source instead of the data context's
		/// DirectoryRecord2 records.
		/// </summary>
		public IEnumerable<DirectoryRecord2> DataSource {
			get { 
				return dataSource; 
			}
			set { 
				dataSource = value; 
			} 
		}

		public IEnumerable<FileEntry13> ItemSources {
			get { 
				return itemSources; 
			}
			set { 
				itemSources = value; 
			} 
		}
    /// <summary>
    /// Ends the edit first, so the current values are what gets inserted. The IsPersisted flag
    /// makes sure an item is queued for insert at most once, even across repeated submits.
    /// </summary>
    void QueueInsert(StoreItem e)
    {
      e.EndEdit ();
      if (!e.IsPersisted)
      {
        Source3.InsertOnSubmit(e.Data as DirectoryRecord2);
        e.IsPersisted = true;
        e.State = ContentMode.Compact;
      }
    }
    /// <summary>
    /// Returns without doing anything when the sync view is initialized but the query has no
    /// source. Otherwise it queues inserts for each group's AddedItems and then for the loose
    /// items. It queues deletes only for pending items that were persisted, because unpersisted
    /// ones were never inserted. Finally it marks the changes as saved.
    /// </summary>
    public void SubmitChanges(bool notify)
    {
      if (FileSystemSyncView.IsInitialized && !this.Source3.HasSource) return;
      StoreItem e;
      foreach (var d in this.groups)
      {
        if (d.AddedItems == null || d.AddedItems.Count == 0)
          continue;
        foreach (var w in d.AddedItems)
          QueueInsert(w);
      }
      if (looseItems != null)
        foreach (var w in looseItems)
          QueueInsert(w);
      // Loose items are dropped after queuing, so a later submit does not see them again.
      looseItems = null;
      if (pendingItems != null)
      {
        foreach (var d in pendingItems)
        {
          e = d;
          if (e.IsPersisted)
            Source3.DeleteOnSubmit6(e.Data as DirectoryRecord2);
        }
        pendingItems = null;
      }
      FileSystemSyncView.ChangesSaved = true;
      StoreItem.HasPendingChanges = false;
    }
		
		/// <summary>
		/// Discards loose added items without inserting them; items in the groups' AddedItems are
		/// not touched.
		/// </summary>
		public void ClearPendingAdds()
		{
			if (looseItems != null)
				looseItems.Clear();
		}
		
		/// <summary>
		/// Marks every persisted, not-yet-deleted item as deleted and removes it from its group.
		/// The query is copied with ToArray first, because removing items while still enumerating
		/// the deferred query would change the collection during enumeration.
		/// </summary>
		public void RemoveDeletedItems()
		{
			if (looseItems != null)
				looseItems.Clear();
			foreach (var group in this.groups)
			{
				var items = from d in @group.Items where !d.IsDeleted && d.IsPersisted select d;
				foreach (var q in items.ToArray())
				{
					q.IsDeleted = true;
					group.Items.Remove(q);
				}
			}
		}
		
		/// <summary>
		/// Handler instances created in the constructor and shared by SubscribeDataEvents and
		/// UnsubscribeDataEvents.
		/// </summary>
		private DataChangedHandler createdHandler;
		private DataRefreshHandler renamedHandler;
		private DataSavedHandler deletedHandler;
		private AlertChangedHandler changedHandler;
		private DataInsertedHandler movedHandler;
		private DataUpdatedHandler errorHandler;
		/// <summary>
		/// groups holds all loaded groups; filteredGroups, exposed as Entries, is the visible
		/// subset used by CanRedo and CanUndo.
		/// </summary>
		private ObservableCollection<FileGroup> groups;
		private ObservableCollection<FileGroup> filteredGroups;

		private static string defaultText;
		private static System.Func<FileSystemVShellDB.FileNode, long> nodeSortKey;
		private static System.Func<FileSystemVShellDB.StoreItem, bool> isPathMatch;
		private static System.Func<FileSystemVShellDB.StoreItem, bool> isFlagMatch;
		private static System.Func<FileSystemVShellDB.StoreItem, bool> isItemVisible;
		private static System.Func<FileSystemVShellDB.StoreItem, bool> isItemSelected;
		private static System.Func<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8, bool> isNodeFiltered;
		private static System.Func<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8, bool> isNodeSelected;
		private static System.Func<GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntry, bool> isFilterItemFiltered;
		private static System.Func<GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntry, bool> isFilterItemSelected;
		private static System.Windows.PropertyChangedCallback propertyChangedCallback;
	}
}
#pragma warning restore 1591
