/*
 * Presents application or file records as a paged, filterable document for a WPF view, and nearly
 * every data operation picks one of two record types: FileRecord16 when
 * FileSystemSyncView.IsInitialized is true, ApplicationEntry otherwise. BuildItems creates the key
 * and sort nodes, and SortedItems orders them by Priority. ActiveProvider and ArchivedProvider
 * take the provider of the selected node, or of the highest-priority node, and rebind it to a
 * record source. Edits are staged in pendingAdds, in pendingRemovals and in each loaded page's
 * SecondaryItems; CommitPendingAdds turns them into insert and delete submissions, and
 * DiscardPendingChanges drops the unsaved ones. Record changes pass through itemLookup, keyed
 * "AppId:FileId", to weakly referenced PageHost listeners.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	using System;
	using System.Linq;
	using System.Windows;
	using System.Windows.Shapes;
	using System.ComponentModel;
	using System.Collections.Generic;
	using System.Collections;
	using System.Windows.Threading;
	using System.Collections.ObjectModel;
	using GarreLix.FileSystem.Data.FileSystemVShellDB;
	
	
	public partial class FileSystemDataView : System.Windows.DependencyObject, IPagedDocument {
		
		/// <summary>
		/// Backing value of PageSize; nothing in this part reads it to slice data.
		/// </summary>
		private int batchSize = 10;
		
		/// <summary>
		/// Backing value of PageIndex. CanGoToPreviousPage compares it with the number of loaded
		/// pages, so it acts as the window size there.
		/// </summary>
		private int pageWindow = 3;
		
		/// <summary>
		/// Backing value of PageStep; only the property reads or writes it here.
		/// </summary>
		private int pageStep = 3;
		
		/// <summary>
		/// Held as weak references, so listeners can be collected without unsubscribing.
		/// NotifyItemsChanged skips dead entries and any target that is not a PageHost.
		/// </summary>
		private System.Collections.Generic.List<System.WeakReference> listeners = new System.Collections.Generic.List<System.WeakReference>();
		
		/// <summary>
		/// Exposed read-only through CurrentPage2; nothing in this part assigns it, so it stays 0
		/// unless another part changes it.
		/// </summary>
		private int currentPage = 0;
		
		/// <summary>
		/// Every page loaded so far. Commit, discard, HasPendingChanges and GetAllItems all walk
		/// this collection to find staged SecondaryItems.
		/// </summary>
		private System.Collections.ObjectModel.ObservableCollection<FileListViewModel2> loadedPages;
		
		/// <summary>
		/// The visible subset of loadedPages. The navigation checks read each page's PageCount as
		/// that page's index within loadedPages.
		/// </summary>
		private System.Collections.ObjectModel.ObservableCollection<FileListViewModel2> windowPages;
		
		/// <summary>
		/// Mirrors every value written through the PageCount setter, including values equal to the
		/// current one.
		/// </summary>
		private int maxPages = 0;
		
		/// <summary>
		/// Stays null until BuildItems runs; SortedItems builds it on first use.
		/// </summary>
		private System.Collections.Generic.List<FileNode> allItems = null;
		
		/// <summary>
		/// Drives DisplayItems and SelectedIndex, and decides which node's provider the two
		/// provider getters return.
		/// </summary>
		private FileNode selectedItem = null;
		
		private FilterCriterion[] actions = null;
		
		private System.Collections.Generic.IEnumerable<global::GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntry> activeSource = null;
		
		private System.Collections.Generic.IEnumerable<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16> archivedSource = null;
		
		/// <summary>
		/// Chooses the naming of flat entries in DisplayItems: false prefixes the provider Path,
		/// true prefixes the accumulated composite prefix.
		/// </summary>
		private bool isFull = false;
		
		private FileListViewModel2 currentPage2 = null;
		
		/// <summary>
		/// Set once the source has no more pages. Both navigation checks depend on it.
		/// </summary>
		private bool exhausted = false;
		
		/// <summary>
		/// windowPages is left null here, so CanGoToNextPage stays false until VisibleNodes is
		/// assigned.
		/// </summary>
		public FileSystemDataView() {
			this.Title = "FileSys";
			// Name joins a fixed handler prefix with the localized Table resource string.
			this.Name = ("FileExecutableHandler " + global::GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.Table);
			this.HandlerName = "FileExecutableHandler";
			FileListViewModel2.Reset();
			this.loadedPages = new ObservableCollection<FileListViewModel2>();
		}
		
		public int PageSize {
			get {
				return this.batchSize;
			}
			set {
				this.batchSize = value;
			}
		}
		
		public int PageIndex {
			get {
				return this.pageWindow;
			}
			set {
				this.pageWindow = value;
			}
		}
		
		public int PageStep {
			get {
				return this.pageStep;
			}
			set {
				this.pageStep = value;
			}
		}
		public string Title {
			get {
				return ((string)(this.GetValue(TitleProperty)));
			}
			set {
				this.SetValue(TitleProperty, value);
			}
		}
		
		public string Name {
			get {
				return ((string)(this.GetValue(NameProperty)));
			}
			set {
				this.SetValue(NameProperty, value);
			}
		}

		/// <summary>
		/// The getter can be called from any thread. Off the owning thread it reads the dependency
		/// property through a synchronous Dispatcher.Invoke, because GetValue must run on the
		/// dispatcher that owns the object.
		/// </summary>
		public string HandlerName {
			get {
				if (!this.Dispatcher.CheckAccess()) {
					return ((string)(this.Dispatcher.Invoke(new DispatcherOperationCallback((object state) => {
								return ((string)(this.GetValue(__1601966735Property)));
							}), new object[] {
									null})));
				}
				return ((string)(this.GetValue(__1601966735Property)));
			}
			set {
				this.SetValue(__1601966735Property, value);
			}
		}
		
		public System.Collections.Generic.List<System.WeakReference> Listeners {
			get {
				return this.listeners;
			}
			set {
			}
		}
		
		public int CurrentPage2 {
			get {
				return this.currentPage;
			}
		}
		
		/// <summary>
		/// The getter is thread-aware in the same way as HandlerName. The setter writes the
		/// dependency property only when the value differs, so it raises no change for equal
		/// values, but it always copies the value into maxPages.
		/// </summary>
		public int PageCount {
			get {
				if (!this.Dispatcher.CheckAccess()) {
					return ((int)(this.Dispatcher.Invoke(new DispatcherOperationCallback((object state) => {
								return ((object)((int)(this.GetValue(PageCountProperty))));
							}), new object[] {
									null})));
				}
				return ((int)(this.GetValue(PageCountProperty)));
			}
			set {
				if ((this.PageCount != value)) {
					this.SetValue(PageCountProperty, value);
				}
				this.maxPages = value;
			}
		}
		
		public bool IsBusy {
			get {
				return ((bool)(this.GetValue(__711777139Property)));
			}
			set {
			}
		}
		
		public System.Collections.ObjectModel.ObservableCollection<FileListViewModel2> Nodes {
			get {
				return this.loadedPages;
			}
			set {
				this.loadedPages = value;
			}
		}
		
		public System.Collections.ObjectModel.ObservableCollection<FileListViewModel2> VisibleNodes {
			get {
				return this.windowPages;
			}
			set {
				this.windowPages = value;
			}
		}
		
		/// <summary>
		/// After the source is exhausted with fewer loaded pages than the window size, everything
		/// fits in one window, so there is nothing to go back to; with no visible page neither.
		/// Otherwise previous is allowed only when the first visible page is not page 0.
		/// </summary>
		public bool CanGoToPreviousPage {
			get {
				if (((this.loadedPages == null) 
							|| (this.loadedPages.Count == 0) 
							|| (this.windowPages == null) 
							|| (this.windowPages.Count == 0) 
							|| (this.exhausted && (this.loadedPages.Count < this.pageWindow)))) {
					return false;
				}
				return (this.windowPages[0].PageCount > 0);
			}
		}
		
		/// <summary>
		/// Stays true while the source is not exhausted. After that it is true only while the last
		/// visible page is not the last loaded page. For example, with 5 loaded pages and a window
		/// showing pages 2 to 4, the last visible index 4 equals 5 - 1, so the result is false.
		/// </summary>
		public bool CanGoToNextPage {
			get {
				return ((this.loadedPages != null) 
							&& (this.loadedPages.Count != 0) 
							&& (this.windowPages != null) 
							&& ((this.exhausted == false) 
								|| ((this.windowPages.Count != 0) 
									&& (this.windowPages[(this.windowPages.Count - 1)].PageCount != (this.loadedPages.Count - 1)))));
			}
		}
		
		/// <summary>
		/// Rebuilds allItems from scratch on every call. In FileRecord16 mode it adds seven nodes,
		/// plus an eighth when includeAllRecords is true. In ApplicationEntry mode it adds five
		/// nodes and ignores includeAllRecords.
		/// </summary>
		public void BuildItems(bool includeAllRecords = false) {
			this.allItems = new System.Collections.Generic.List<FileNode>();
			// Collects only the two single-column key nodes (FileID and ApplicationID); they are
			// handed to the export and array nodes below.
			System.Collections.Generic.List<FileNode> keyNodes = new System.Collections.Generic.List<FileNode>();
			FileNode node;
			if (FileSystemSyncView.IsInitialized) {
				node = new FileNode(new FileSystemDataView.FileIdKeyBinding<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16>(new string[] {
									"FileID"}), new FileSystemDataView.ReadOnlyKeyPolicy<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16>(false, false, false), 0);
				this.allItems.Add(node);
				keyNodes.Add(node);
				node = new FileNode(new FileSystemDataView.ApplicationIdKeyBinding<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16>(new string[] {
									"ApplicationID"}), new FileSystemDataView.ReadOnlyApplicationPolicy<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16>(false, false, false), 1);
				this.allItems.Add(node);
				keyNodes.Add(node);
				node = new FileNode(new FileSystemDataView.CompositeKeyBinding<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16>(new string[] {
									"ApplicationID",
									"FileID"}), new FileSystemDataView.EditableCompositePolicy<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16>(true, true, false), 2);
				this.allItems.Add(node);
				node = new FileNode(new FileSystemDataView.CompositeKeyRefresh<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16>(new string[] {
									"ApplicationID",
									"FileID"}), new FileSystemDataView.ReadOnlyCompositePolicy<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16>(true, false, false), 3);
				this.allItems.Add(node);
				node = new FileNode(new FileSystemDataView.CompositeKeyLinked<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16>(new string[] {
									"ApplicationID",
									"FileID"}), new FileSystemDataView.EditableLinkedPolicy<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16>(true, true, false), 4, true);
				this.allItems.Add(node);
				// The export nodes get array copies of keyNodes made by ToArray, so each node
				// holds its own array of the two key nodes.
				this.allItems.Add(new FileNode(new FileSystemDataView.ExportSelectionBinding<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16>(keyNodes.ToArray()), new FileSystemDataView.ExportKeyPolicy<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16>(false, false, false), 5));
				this.allItems.Add(new FileNode(new FileSystemDataView.ExportRecordBinding<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16>(keyNodes.ToArray()), new FileSystemDataView.ExportKeyDeletePolicy<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16>(false, false, false), 6));
				if (includeAllRecords) {
					this.allItems.Add(new FileNode(new FileSystemDataView.ArrayProvider(keyNodes.ToArray()), new FileSystemDataView.SelectionOnlyPolicy<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16>(), 7));
				}
			}
			else {
				node = new FileNode(new FileSystemDataView.FileIdKeyBinding<GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntry>(new string[] {
									"FileID"}), new FileSystemDataView.ReadOnlyKeyPolicy<GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntry>(false, false, false), 0);
				this.allItems.Add(node);
				keyNodes.Add(node);
				node = new FileNode(new FileSystemDataView.ApplicationIdKeyBinding<GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntry>(new string[] {
									"ApplicationID"}), new FileSystemDataView.ReadOnlyApplicationPolicy<GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntry>(false, false, false), 1);
				this.allItems.Add(node);
				keyNodes.Add(node);
				node = new FileNode(new FileSystemDataView.CompositeKeyBinding<GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntry>(new string[] {
									"ApplicationID",
									"FileID"}), new FileSystemDataView.EditableCompositePolicy<GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntry>(true, true, false), 2);
				this.allItems.Add(node);
				node = new FileNode(new FileSystemDataView.CompositeKeyRefresh<GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntry>(new string[] {
									"ApplicationID",
									"FileID"}), new FileSystemDataView.ReadOnlyCompositePolicy<GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntry>(true, false, false), 3);
				this.allItems.Add(node);
				node = new FileNode(new FileSystemDataView.CompositeKeyLinked<GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntry>(new string[] {
									"ApplicationID",
									"FileID"}), new FileSystemDataView.EditableLinkedPolicy<GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntry>(true, true, false), 4, true);
				this.allItems.Add(node);
			}
		}
		
		/// <summary>
		/// Calls BuildItems(false) lazily when nothing has been built yet. The ordering is
		/// re-evaluated on each enumeration: highest Priority first, with ties keeping list order
		/// because OrderByDescending is stable.
		/// </summary>
		public IOrderedEnumerable<FileNode> SortedItems {
			get {
				if ((this.allItems == null)) {
					this.BuildItems(false);
				}
				return System.Linq.Enumerable.OrderByDescending<FileNode, long>(this.allItems, d => d.Priority);
			}
		}
		
		public FileNode SelectedItem {
			get {
				return this.selectedItem;
			}
			set {
				this.selectedItem = value;
			}
		}
		/// <summary>
		/// Flattens the selected node's Children into display entries. Marker nodes start a new
		/// empty group, and non-composite top-level nodes become flat entries. Runs of composite
		/// nodes are merged into one dotted group name that is finished by the first non-composite
		/// node. Returns an empty array when nothing is selected.
		/// </summary>
		public FileNode[] DisplayItems {
			get {
				if ((this.selectedItem == null)) {
					return new FileNode[0];
				}
				System.Collections.Generic.List<FileNode> result = new System.Collections.Generic.List<FileNode>();
				// Groups started by a composite node and not yet finished by a non-composite node.
				// A following marker removes them from the result, so unfinished chains are not
				// shown.
				System.Collections.Generic.List<FileNode> pendingGroups = new System.Collections.Generic.List<FileNode>();
				FileNode group = null;
				// The dotted path of the composite nodes seen since the last marker, for example
				// "a.b.". Flat entries use it only when isFull is true.
				string prefix = "";
				foreach (FileNode k in this.selectedItem.Children) {
					FileNode node = k;
					if ((node.Owner is GroupMarker)) {
						group = new FileNode();
						group.DisplayName = "";
						foreach (FileNode pending in pendingGroups) {
							result.Remove(pending);
						}
						pendingGroups.Clear();
						result.Add(group);
						prefix = "";
						continue;
					}
					// A node counts as flat when neither it nor its parent is composite; such a
					// node also ends any open group.
					if (((node.IsComposite == false) 
								&& ((node.Parent == null) 
									|| (node.Parent.IsComposite == false)))) {
						FileNode flat = new FileNode();
						if ((this.isFull == false)) {
							flat.DisplayName = (node.Provider.Path + node.DisplayName);
						}
						else {
							flat.DisplayName = (prefix + node.DisplayName);
						}
						flat.Value = node.Value;
						result.Add(flat);
						group = null;
						pendingGroups.Clear();
						continue;
					}
					if ((group == null)) {
						group = new FileNode();
						group.DisplayName = node.DisplayName;
						result.Add(group);
						pendingGroups.Add(group);
					}
					else if ((node.Owner.Parent is GroupMarker)) {
						group.DisplayName = node.DisplayName;
					}
					else {
						group.DisplayName = (group.DisplayName + ("." + node.DisplayName));
					}
					group.Value = node.Value;
					// A non-composite node completes the chain, so its group is no longer pending.
					// A composite node extends the prefix instead.
					if ((node.IsComposite == false)) {
						pendingGroups.Clear();
					}
					else {
						prefix = (prefix + (node.DisplayName + "."));
					}
				}
				// Rewrites each dotted name from the innermost part outward with MemberAccessFmt.
				// For "a.b.c", the text starts as "c", becomes Format(fmt, "b", "c"), then
				// Format(fmt, "a", that result). A marker group's empty name splits to one empty
				// part and stays empty.
				for (int i = 0; (i < result.Count); i = (i + 1)) {
					FileNode item = result[i];
					string[] parts = item.DisplayName.Split('.');
					if ((parts.Length > 0)) {
						string text = parts[(parts.Length - 1)];
						for (int j = 0; (j < (parts.Length - 1)); j = (j + 1)) {
							text = string.Format(global::GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt, parts[((parts.Length - 2) 
											- j)], text);
						}
						item.DisplayName = text;
					}
					// Only the final entry gets IsLast, so the view can tell which row ends the
					// list.
					if ((i == (result.Count - 1))) {
						item.IsLast = true;
					}
				}
				return result.ToArray();
			}
		}
		
		/// <summary>
		/// Reports the selected node's PageCount, and 0 when no node is selected.
		/// </summary>
		public int SelectedIndex {
			get {
				if ((this.selectedItem == null)) {
					return 0;
				}
				return this.selectedItem.PageCount;
			}
		}
		
		/// <summary>
		/// Uses the selected node's provider, or the first node of SortedItems when nothing is
		/// selected, which can trigger BuildItems. The provider must be a DataSourceBinding of
		/// FileRecord16, since the as cast gives null otherwise. Every read rebinds Source,
		/// preferring RecordSource and otherwise using the shared data context's FileRecords.
		/// </summary>
		public FileSystemDataView.DataSourceBinding<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16> ArchivedProvider {
			get {
				FileSystemDataView.DataSourceBinding<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16> binding = ((selectedItem != null) ? (selectedItem.Provider as FileSystemDataView.DataSourceBinding<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16>) : (System.Linq.Enumerable.First(this.SortedItems).Provider as FileSystemDataView.DataSourceBinding<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16>));
				if ((this.RecordSource != null)) {
					binding.Source = this.RecordSource;
				}
				else {
					binding.Source = global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.Instance.FileRecords;
				}
				return binding;
			}
		}
		
		/// <summary>
		/// Same selection rule as ArchivedProvider for ApplicationEntry bindings. Every read
		/// rebinds Source to EntitySource when it is set, and otherwise to
		/// FileSystemSyncView.DataContext.ApplicationEntries.
		/// </summary>
		public FileSystemDataView.DataSourceBinding<GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntry> ActiveProvider {
			get {
				FileSystemDataView.DataSourceBinding<GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntry> binding = ((selectedItem != null) ? (selectedItem.Provider as FileSystemDataView.DataSourceBinding<GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntry>) : (System.Linq.Enumerable.First(this.SortedItems).Provider as FileSystemDataView.DataSourceBinding<GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntry>));
				if ((this.EntitySource != null)) {
					binding.Source = this.EntitySource;
				}
				else {
					binding.Source = FileSystemSyncView.DataContext.ApplicationEntries;
				}
				return binding;
			}
		}
		
		public ItemUnpinnedHandler Sorting = null;
		
		public bool IsReadOnly {
			get {
				return false;
			}
		}
		
		/// <summary>
		/// Created once as an empty array and cached, so every later read returns the same
		/// instance.
		/// </summary>
		public FilterCriterion[] Actions {
			get {
				if ((this.actions == null)) {
					this.actions = new FilterCriterion[0];
				}
				return this.actions;
			}
		}
		
		/// <summary>
		/// Callback run after a filter change by ApplySearchFilter and ResetSelection; when it is
		/// null, nothing is notified.
		/// </summary>
		private System.Action refreshAction;
		
		public System.Action ChangeNotifier {
			get {
				return this.refreshAction;
			}
			set {
				this.refreshAction = value;
			}
		}

		/// <summary>
		/// Parses the query token by token into an ApplicationCriteria3 and installs it as
		/// CurrentSelection only when parsing succeeded. The change notifier runs at the end in
		/// either branch.
		/// </summary>
		private void ApplySearchFilter() {
			string query = "";
			if (!string.IsNullOrWhiteSpace(query)) {
				// Trailing spaces and '&' characters are trimmed, so a query ending in " & " is
				// parsed as if the trailing connector were absent.
				query = query.TrimEnd(" &".ToCharArray());
				ApplicationCriteria3 criteria = new ApplicationCriteria3();
				FilterExpression current = criteria;
				System.Collections.Generic.List<QueryToken> tokens = new System.Collections.Generic.List<QueryToken>();
				System.Collections.Generic.List<QueryToken> parsed = null;
				QueryToken root = new RootToken();
				int position = 0;
				int consumed = 0;
				// The leading whitespace is skipped first; consumed receives its length and moves
				// position past it.
				QueryParser.SkipWhitespace(0, query, null, true, ref consumed);
				position = (position + consumed);
				QueryToken.Mode = QueryToken.ParseMode.Strict;
				bool failed = false;
				while ((((position < query.Length) 
							&& (failed == false)) 
							&& (current != null))) {
					int tokenEnd;
					if (current.ParseToken(position, query, root, out consumed, out parsed, out tokenEnd)) {
						tokens.AddRange(parsed);
						// Parsing resumes after the last token produced, at its Offset plus the
						// characters consumed, and continues with the Successor expression of the
						// first token.
						position = (parsed[(parsed.Count - 1)].Offset + consumed);
						current = ((failed == true) ? null : parsed[0].Successor);
						continue;
					}
					// Any token that fails to parse aborts the loop and discards the criteria, so
					// a partly parsed query is never applied.
					failed = true;
					criteria = null;
				}
				// The criteria are applied only when the walk ended back at the root criteria and
				// that criteria is active. The previous selection is first removed from the
				// provider of the current mode.
				if (((criteria != null) 
							&& ((current == criteria) 
								&& (criteria.IsActive == true)))) {
					if ((this.CurrentSelection != null)) {
						if ((FileSystemSyncView.IsInitialized == false)) {
							this.ActiveProvider.RemoveCriteria(this.CurrentSelection);
						}
						else {
							this.ArchivedProvider.RemoveCriteria(this.CurrentSelection);
						}
					}
					this.CurrentSelection = criteria;
				}
			}
			else {
				this.CurrentSelection = null;
			}
			if ((this.ChangeNotifier != null)) {
				this.ChangeNotifier();
			}
		}
		
		/// <summary>
		/// Clearing CurrentSelection goes through its setter, which refreshes the selection, resets
		/// the pages and empties FilterText before the notifier runs.
		/// </summary>
		public void ResetSelection() {
			global::GarreLix.FileSystem.UI.FileSystemVShellDB.FilterCriterion.SuppressNotifications = true;
			global::GarreLix.FileSystem.UI.FileSystemVShellDB.FilterCriterion.SuppressNotifications = false;
			this.CurrentSelection = null;
			if ((this.ChangeNotifier != null)) {
				this.ChangeNotifier();
			}
		}
		
		public void OnAttached() {
		}
		
		public void OnDetached() {
		}
		
		public System.Collections.Generic.IEnumerable<global::GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntry> EntitySource {
			get {
				return this.activeSource;
			}
			set {
				this.activeSource = value;
			}
		}
		
		public System.Collections.Generic.IEnumerable<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16> RecordSource {
			get {
				return this.archivedSource;
			}
			set {
				this.archivedSource = value;
			}
		}
		
		/// <summary>
		/// Prepare runs on every call, but only items that are not yet persisted are submitted for
		/// insert. Marking the item persisted afterwards means a repeat call submits nothing more.
		/// </summary>
		private void QueueInsert(global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17 item) {
			item.Prepare();
			if ((item.IsPersisted == false)) {
				if ((global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized == false)) {
					this.ActiveProvider.InsertOnSubmit((item.Record as global::GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntry));
				}
				else {
					this.ArchivedProvider.InsertOnSubmit((item.Record as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16));
				}
				item.IsPersisted = true;
				item.DisplayMode = global::GarreLix.FileSystem.UI.FileSystemVShellDB.ContentMode.Compact;
			}
		}
		
		/// <summary>
		/// Does nothing when the current mode's provider cannot be modified. Otherwise it queues
		/// inserts for every page's SecondaryItems, then for pendingRemovals, and queues deletes
		/// for the persisted entries of pendingAdds. The refresh argument is not read.
		/// </summary>
		public void CommitPendingAdds(bool refresh) {
			if ((((global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized == true) 
						&& (this.ArchivedProvider.CanModify == false)) 
						|| ((global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized == false) 
						&& (this.ActiveProvider.CanModify == false)))) {
				return;
			}
			foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListViewModel2 page in this.loadedPages) {
				if (((page.SecondaryItems == null) || (page.SecondaryItems.Count == 0))) {
					continue;
				}
				foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17 entry in page.SecondaryItems) {
					this.QueueInsert(entry);
				}
			}
			// Items staged in pendingRemovals are inserted like page additions, and the collection
			// is then dropped, so the next AddItems call creates a fresh one.
			if (this.pendingRemovals != null) {
				foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17 entry in this.pendingRemovals) {
					this.QueueInsert(entry);
				}
			}
			this.pendingRemovals = null;
			if ((this.pendingAdds != null)) {
				foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17 entry in this.pendingAdds) {
					global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17 item = entry;
					// Only persisted entries become deletes. Unpersisted entries in pendingAdds
					// are simply dropped with the collection.
					if ((item.IsPersisted == true)) {
						if ((global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized == false)) {
							this.ActiveProvider.DeleteOnSubmit19((item.Record as global::GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntry));
						}
						else {
							this.ArchivedProvider.DeleteOnSubmit19((item.Record as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16));
						}
					}
				}
				this.pendingAdds = null;
			}
			// The global saved and changed flags are updated after the queueing; this method does
			// not submit the changes itself.
			global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.ChangesSaved = true;
			global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17.HasChanges = false;
		}
		
		/// <summary>
		/// Empties the collection but keeps the instance, unlike CommitPendingAdds, which sets the
		/// field to null.
		/// </summary>
		public void ClearPendingRemovals() {
			if ((this.pendingRemovals != null)) {
				this.pendingRemovals.Clear();
			}
		}
		
		/// <summary>
		/// Empties pendingRemovals, then takes every persisted item not yet marked removed out of
		/// each loaded page's Items and sets IsRemoved on it.
		/// </summary>
		public void RemoveMarkedItems() {
			if ((this.pendingRemovals != null)) {
				this.pendingRemovals.Clear();
			}
			foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListViewModel2 page in this.loadedPages) {
				// The matches are copied to an array first, because removing from page.Items while
				// a Where over it is being enumerated would throw InvalidOperationException.
				global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17[] marked = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(page.Items, d => ((d.IsRemoved == false) 
										&& (d.IsPersisted == true))));
				foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17 item in marked) {
					item.IsRemoved = true;
					page.Items.Remove(item);
				}
			}
		}
		
		/// <summary>
		/// Uses the same modifiability guard as CommitPendingAdds. It undoes QueueAdd flags and
		/// removes only unpersisted items from the staging collections, so items that are already
		/// saved stay in place.
		/// </summary>
		public void DiscardPendingChanges(bool refresh) {
			if ((((global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized == true) 
						&& (this.ArchivedProvider.CanModify == false)) 
						|| ((global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized == false) 
						&& (this.ActiveProvider.CanModify == false)))) {
				return;
			}
			if ((this.pendingAdds != null)) {
				foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17 item in this.pendingAdds) {
					// Clears the flag that QueueAdd sets on persisted items.
					item.IsPendingDelete = false;
				}
				this.pendingAdds = null;
			}
			if ((this.pendingRemovals != null)) {
				// Copied to an array before removal for the same enumeration reason as in
				// RemoveMarkedItems.
				global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17[] unsaved = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(this.pendingRemovals, d => (d.IsPersisted == false)));
				foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17 entry in unsaved) {
					global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17 item = entry;
					this.pendingRemovals.Remove(item);
				}
			}
			foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListViewModel2 page in this.loadedPages) {
				if (((page.SecondaryItems == null) || (page.SecondaryItems.Count == 0))) {
					continue;
				}
				global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17[] unsavedItems = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(page.SecondaryItems, d => (d.IsPersisted == false)));
				foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17 entry in unsavedItems) {
					global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17 item = entry;
					page.SecondaryItems.Remove(item);
				}
			}
			global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17.HasChanges = false;
		}
		
		/// <summary>
		/// True when pendingRemovals has entries or any loaded page holds SecondaryItems.
		/// pendingAdds is not counted here; HasPendingAdds reports it.
		/// </summary>
		public bool HasPendingChanges {
			get {
				if (((this.pendingRemovals != null) 
							&& (this.pendingRemovals.Count > 0))) {
					return true;
				}
				foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListViewModel2 page in this.loadedPages) {
					if (((page.SecondaryItems == null) || (page.SecondaryItems.Count == 0))) {
						continue;
					}
					return true;
				}
				return false;
			}
		}
		
		/// <summary>
		/// Gathers every page's SecondaryItems and then every pendingRemovals entry. Items in both
		/// lists are skipped in the first pass, so each appears only once, after the page items.
		/// </summary>
		public global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17[] GetAllItems() {
			System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17> result = new System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17>();
			foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListViewModel2 page in this.loadedPages) {
				if ((page.SecondaryItems == null)) {
					continue;
				}
				foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17 x in page.SecondaryItems) {
					global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17 item = x;
					if (((this.pendingRemovals == null) 
								|| (this.pendingRemovals.Contains(item) == false))) {
						result.Add(item);
					}
				}
			}
			if ((this.pendingRemovals != null)) {
				foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17 s in this.pendingRemovals) {
					global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17 item = s;
					result.Add(item);
				}
			}
			return result.ToArray();
		}
		
		/// <summary>
		/// With no ActivePage, items are staged in pendingRemovals, which is created on the first
		/// item, so an empty array leaves it null. Otherwise they go into ActivePage.Items. Items
		/// not marked removed are added once per Id and bound to the current mode's provider.
		/// </summary>
		public void AddItems(global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17[] items) {
			if ((this.ActivePage == null)) {
				{
					global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17[] batch = items;
					for (int i = 0; (i < batch.Length); i = (i + 1)) {
						global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17 entry = batch[i];
						if ((this.pendingRemovals == null)) {
							this.pendingRemovals = new System.Collections.ObjectModel.ObservableCollection<global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17>();
						}
						if ((entry.IsRemoved == false)) {
							// The Id check scans the whole collection for each incoming item, so a
							// batch costs time proportional to batch size times collection size.
							if ((this.pendingRemovals.Where(d => (d.Id == entry.Id)).Count() == 0)) {
								if ((global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized == false)) {
									entry.Source = this.ActiveProvider;
								}
								else {
									entry.Source = this.ArchivedProvider;
								}
								this.pendingRemovals.Add(entry);
							}
						}
						else {
							global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17 existing;
							// Items marked removed are tracked in itemLookup under "AppId:FileId",
							// for example "7:42". A first sighting registers the item; a later one
							// only copies its Record onto the registered item.
							if ((this.itemLookup.TryGetValue((entry.AppId.ToString() + (":" + entry.FileId.ToString())), out existing) == false)) {
								this.itemLookup.Add((entry.AppId.ToString() + (":" + entry.FileId.ToString())), entry);
							}
							else {
								existing.Record = entry.Record;
							}
						}
					}
				}
			}
			else {
				{
					global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17[] batch = items;
					for (int i = 0; (i < batch.Length); i = (i + 1)) {
						global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17 entry = batch[i];
						if ((this.ActivePage.Items == null)) {
							this.ActivePage.Items = new System.Collections.ObjectModel.ObservableCollection<global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17>();
						}
						if ((entry.IsRemoved == false)) {
							if ((this.ActivePage.Items.Where(d => (d.Id == entry.Id)).Count() == 0)) {
								if ((global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized == false)) {
									entry.Source = this.ActiveProvider;
								}
								else {
									entry.Source = this.ArchivedProvider;
								}
								this.ActivePage.Items.Add(entry);
							}
						}
						else {
							global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17 existing;
							if ((this.itemLookup.TryGetValue((entry.AppId.ToString() + (":" + entry.FileId.ToString())), out existing) == false)) {
								this.itemLookup.Add((entry.AppId.ToString() + (":" + entry.FileId.ToString())), entry);
								// With an active page, a removed item seen for the first time is
								// also added to the page, which does not happen in the staging
								// branch above.
								this.ActivePage.Items.Add(entry);
							}
							else {
								existing.Record = entry.Record;
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Lazily created staging collection; null and empty both mean nothing is staged.
		/// </summary>
		private System.Collections.ObjectModel.ObservableCollection<global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17> pendingRemovals = null;
		
		/// <summary>
		/// Registers or replaces each item in itemLookup under its record's "AppId:FileId" key, so
		/// the latest item wins. It then binds the item to the current provider and forwards Added,
		/// Updated and Deleted records to live, attached PageHost listeners.
		/// </summary>
		public void NotifyItemsChanged(global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17[] items) {
			{
				global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17[] batch = items;
				for (int i = 0; (i < batch.Length); i = (i + 1)) {
					global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17 item = batch[i];
					global::GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord2 record = item.Record;
					if ((this.itemLookup.ContainsKey((record.AppId.ToString() + (":" + record.FileId.ToString()))) == false)) {
						this.itemLookup.Add((record.AppId.ToString() + (":" + record.FileId.ToString())), item);
					}
					else {
						this.itemLookup[(record.AppId.ToString() + (":" + record.FileId.ToString()))] = item;
					}
					if ((global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized == false)) {
						item.Source = this.ActiveProvider;
					}
					else {
						item.Source = this.ArchivedProvider;
					}
					// Kind is read through a cast to RecordBase, so each item's Record must derive
					// from RecordBase, or the cast throws InvalidCastException.
					bool added = (((global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(item.Record)).Kind == global::GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeKind.Added);
					bool updated = (((global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(item.Record)).Kind == global::GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeKind.Updated);
					bool deleted = (((global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(item.Record)).Kind == global::GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeKind.Deleted);
					if ((((added == true) 
								|| (updated == true)) 
								|| (deleted == true))) {
						foreach (System.WeakReference reference in this.Listeners) {
							if (((reference.IsAlive == false) 
										|| (reference.Target == null))) {
								continue;
							}
							global::GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost host = (reference.Target as global::GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost);
							if (((host != null) 
										&& (host.IsAttached == true))) {
								// Added and Updated records go to the host's current page, and
								// only while that page is attached. Deleted records go to the host
								// itself through RemoveItem.
								if (((added == true) 
											|| (updated == true))) {
									if (((host.CurrentPage != null) 
												&& (host.CurrentPage.IsAttached == true))) {
										host.CurrentPage.UpdateItem(item, added, updated);
									}
								}
								else {
									host.RemoveItem(item);
								}
							}
						}
					}
				}
			}
		}
		
		public bool HasPendingAdds {
			get {
				return ((this.pendingAdds != null) 
						&& (this.pendingAdds.Count > 0));
			}
		}
		
		/// <summary>
		/// Filled by QueueAdd; CommitPendingAdds submits deletes for its persisted entries.
		/// </summary>
		private System.Collections.ObjectModel.ObservableCollection<global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17> pendingAdds = null;
		
		/// <summary>
		/// Persisted items are flagged IsPendingDelete; unpersisted items are queued without a
		/// flag. Duplicates are not filtered, so the same item queued twice appears twice.
		/// </summary>
		public void QueueAdd(global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17 Item) {
			if ((Item.IsPersisted == true)) {
				Item.IsPendingDelete = true;
			}
			if ((this.pendingAdds == null)) {
				this.pendingAdds = new System.Collections.ObjectModel.ObservableCollection<global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17>();
			}
			this.pendingAdds.Add(Item);
		}
		
		/// <summary>
		/// Off the dispatcher thread, it re-invokes itself synchronously on the owning thread and
		/// does no work on the calling thread.
		/// </summary>
		public void RemoveItems(global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase[] records) {
			if (this.Dispatcher.CheckAccess() == false) {
				this.Dispatcher.Invoke(new System.Action<global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase[]>(this.RemoveItems), new object[] {
							records});
			}
			else {
				System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17> changed = new System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17>();
				{
					global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase[] batch = records;
					for (int i = 0; (i < batch.Length); i = (i + 1)) {
						// Each record is cast directly to FileRecord16, so every element of the
						// batch must be that type.
						global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16 record = ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16)((object)(batch[i])));
						global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17 item;
						// Added records get a new FileItem17, which NotifyItemsChanged then
						// registers in itemLookup. Other kinds must already be registered under
						// their "AppId:FileId" key.
						if ((record.Kind == global::GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeKind.Added)) {
							item = new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17(record);
						}
						else if ((this.itemLookup.TryGetValue((((global::GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord2)(record)).AppId.ToString() + (":" + ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord2)(record)).FileId.ToString())), out item) == false)) {
							// A record with an unknown key is skipped; the other items of the
							// batch are still passed to NotifyItemsChanged.
							continue;
						}
						item.IsChanged = true;
						// Sets the global change flag for each resolved item; CommitPendingAdds
						// and DiscardPendingChanges clear it.
						global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17.HasChanges = true;
						changed.Add(item);
					}
				}
				this.NotifyItemsChanged(changed.ToArray());
			}
		}
		
		/// <summary>
		/// Reads and writes OrderKey on the current mode's provider. Each access goes through a
		/// provider getter, which also rebinds that provider's Source.
		/// </summary>
		public string FilterText {
			get {
				if ((global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized == false)) {
					return this.ActiveProvider.OrderKey;
				}
				return this.ArchivedProvider.OrderKey;
			}
			set {
				if ((global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized == false)) {
					this.ActiveProvider.OrderKey = value;
				}
				else {
					this.ArchivedProvider.OrderKey = value;
				}
			}
		}
		
		public global::GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression CurrentSelection {
			get {
				return this.CurrentQuery;
			}
			// RefreshSelection must run before ResetPages so the pages are rebuilt against the new
			// filter. Clearing with null also empties FilterText, which writes through to the
			// OrderKey of the provider for the active mode.
			set {
				this.CurrentQuery = value;
				if ((value != null)) {
					this.RefreshSelection(this.CurrentQuery);
					this.ResetPages();
				}
				else {
					this.RefreshSelection(null);
					this.ResetPages();
					this.FilterText = "";
				}
			}
		}
		
		/// <summary>
		/// Backing value for CurrentSelection; assigning the field directly skips the refresh and
		/// page reset.
		/// </summary>
		public global::GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression CurrentQuery = null;
		
		/// <summary>
		/// Static, so every instance shares the key. The setter turns the expression into criteria
		/// text through the static ApplyCriteria of the current mode's binding type, then appends
		/// it to SelectionLabel.
		/// </summary>
		public static global::GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression CurrentSelectionKey {
			get {
				return global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemDataView.activeSelection;
			}
			set {
				global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemDataView.activeSelection = value;
				string criteriaText = null;
				if ((global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized == false)) {
					criteriaText = global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemDataView.DataSourceBinding<global::GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntry>.ApplyCriteria(value);
				}
				else {
					criteriaText = global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemDataView.DataSourceBinding<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16>.ApplyCriteria(value);
				}
				// The label accumulates across sets and is never cleared here. With the label "A",
				// setting an expression that yields "B" stores Format(andFormat, "A", "B").
				if (string.IsNullOrEmpty(global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemDataView.SelectionLabel)) {
					global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemDataView.SelectionLabel = criteriaText;
				}
				else {
					global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemDataView.SelectionLabel = string.Format(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AndOperator().Format, global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemDataView.SelectionLabel, criteriaText);
				}
			}
		}

		private static string selectionLabel;
		
		/// <summary>
		/// Static storage shared by all instances; CurrentSelectionKey extends it on every set.
		/// </summary>
		public static string SelectionLabel {
			get {
				return global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemDataView.selectionLabel;
			}
			set {
				global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemDataView.selectionLabel = value;
			}
		}
		
		/// <summary>
		/// Sets the static key, which extends SelectionLabel, and returns the accumulated label,
		/// not only the new expression's text.
		/// </summary>
		public string SelectAndGetLabel(global::GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression expression) {
			global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemDataView.CurrentSelectionKey = expression;
			return global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemDataView.SelectionLabel;
		}
		
		public global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode FindItemByPath(string path) {
			return null;
		}
		
		/// <summary>
		/// Re-applies the current query without resetting pages, unlike the CurrentSelection
		/// setter, which also calls ResetPages.
		/// </summary>
		public void RefreshSelection() {
			this.RefreshSelection(this.CurrentQuery);
		}
	}
}
