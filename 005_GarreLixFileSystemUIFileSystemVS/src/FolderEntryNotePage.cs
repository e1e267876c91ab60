/*
 * Shows the notes attached to folder entries as a paged list that WPF can bind to, with a window
 * of visible pages that slides over the loaded pages. Reload applies a filter through the active
 * query provider, counts the matching items and sets PageCount. ShiftWindow or ShiftWindowLocked
 * then pulls batches of pages through LoadNextPages or LoadNextPageStubs and moves visiblePages
 * over them. Most members choose the entity type by FileSystemSyncView.IsInitialized: ItemSummary2
 * through NoteProvider when it is true, ItemDetail2 through FolderProvider otherwise. Each page
 * query is keyset-paged: the last entity of the previous page goes to GetItems, whose
 * BuildKeyFilter turns it into a predicate for the entities that follow it. New rows wait in
 * pendingRows and appear on page 0 until SubmitChanges queues them; the static trackedRows
 * dictionary keeps a single Row per key across pages and reloads.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {

	using System.Data.Linq;
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Reflection;
	using System.Linq;
	using System.Linq.Expressions;
	using System.Windows;
	using System.Windows.Input;
	using System.Windows.Threading;
	using System;
	using System.Globalization;
	using GarreLix.FileSystem.Data.FileSystemVShellDB;
	using System.Collections.Concurrent;
	using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;
	using Expression = System.Linq.Expressions.Expression;

	/// <summary>
	/// Paged view of the notes attached to folder entries.
	/// </summary>
	public class FolderEntryNotePage : System.Windows.DependencyObject, IPagedDocument {

		#region Dependency Properties

		/// <summary>
		/// Each dependency property is registered with this type as its owner, so WPF bindings and
		/// change notification work on it. The three string properties start as null until the
		/// constructor assigns them.
		/// </summary>
		public static readonly DependencyProperty DataSourceNameProperty =
		DependencyProperty.Register("DataSourceName", typeof(string), typeof(FolderEntryNotePage), new UIPropertyMetadata((string)null));

		public static readonly DependencyProperty NameProperty =
		DependencyProperty.Register("Name", typeof(string), typeof(FolderEntryNotePage), new UIPropertyMetadata((string)null));

		public static readonly DependencyProperty NoteTitleProperty =
		DependencyProperty.Register("NoteTitle", typeof(string), typeof(FolderEntryNotePage), new UIPropertyMetadata((string)null));

		/// <summary>
		/// PageCount starts at 0. The change callback writes the new value back through the CLR
		/// setter. The property already holds that value, so the setter's comparison skips SetValue
		/// and only copies the value into pageCountCache, which the page loaders read without going
		/// to the dispatcher. As a result, SetValue on this property, as Reload does it, also keeps
		/// that cache current.
		/// </summary>
		public static readonly DependencyProperty PageCountProperty =
		DependencyProperty.Register("PageCount", typeof(int), typeof(FolderEntryNotePage), new UIPropertyMetadata(0, (DependencyObject o, DependencyPropertyChangedEventArgs e) => {
			(o as FolderEntryNotePage).PageCount = (int)e.NewValue;
		}));

		/// <summary>
		/// Defaults to ascending. LoadNextPages and InitializePage read it to record the sort
		/// direction of the root column on every page they create.
		/// </summary>
		public static readonly DependencyProperty IsAscendingProperty =
		DependencyProperty.Register("IsAscending", typeof(bool), typeof(FolderEntryNotePage), new UIPropertyMetadata(true));

		#endregion Dependency Properties

		#region RoutedCommands

		/// <summary>
		/// A RoutedCommand only names a command; nothing runs until a CommandBinding in the element
		/// tree handles it.
		/// </summary>
		public static readonly RoutedCommand NextPageCommand = new RoutedCommand("NextPageCommand", typeof(FolderEntryNotePage));

		public static readonly RoutedCommand PreviousPageCommand = new RoutedCommand("PreviousPageCommand", typeof(FolderEntryNotePage));

		public static readonly RoutedCommand RefreshCommand = new RoutedCommand("RefreshCommand", typeof(FolderEntryNotePage));

		public static readonly RoutedCommand ClearFilterCommand = new RoutedCommand("ClearFilterCommand", typeof(FolderEntryNotePage));

		public static readonly RoutedCommand ApplyFilterCommand = new RoutedCommand("ApplyFilterCommand", typeof(FolderEntryNotePage));

		#endregion RoutedCommands

		#region Table Properties

		/// <summary>
		/// Reads and writes pageSize, the number of items per page. Reload divides the item count
		/// by it and both loaders Take this many items per page, so it must stay above zero or
		/// Reload throws DivideByZeroException.
		/// </summary>
		public int CurrentPageIndex {
			get { return pageSize; }
			set { pageSize = value; }
		}

		/// <summary>
		/// Width of the window in pages. Rows and GetVisiblePages move the window forward by this
		/// many pages per step, and a backward shift trims the window back to this size.
		/// </summary>
		public int VisiblePageCount {
			get { return visiblePageCount; }
			set { visiblePageCount = value; }
		}

		/// <summary>
		/// Maximum number of pages that one call of LoadNextPages or LoadNextPageStubs adds. With
		/// the defaults, one call fetches up to 3 pages of 10 items.
		/// </summary>
		public int LoadBatchSize {
			get { return loadBatchSize; }
			set { loadBatchSize = value; }
		}

		public string DataSourceName {
			get { return (string)GetValue(DataSourceNameProperty); }
			set { SetValue(DataSourceNameProperty, value); }
		}

		public string Name {
			get { return (string)GetValue(NameProperty); }
			set { SetValue(NameProperty, value); }
		}

		/// <summary>
		/// DependencyObject.GetValue may only be called on the dispatcher thread, so a read from
		/// another thread is marshalled with Dispatcher.Invoke, which blocks until the value comes
		/// back.
		/// </summary>
		public string NoteTitle {
			get {
				DispatcherOperationCallback Callback = delegate(object v) {
					return (string)GetValue(NoteTitleProperty);
				};
				if (!this.Dispatcher.CheckAccess())
					return (string)this.Dispatcher.Invoke(Callback, new object[] { null });
				else
					return (string)Callback(null);
			}
			// The write is not marshalled, so it must come from the dispatcher thread, where
			// SetValue passes its access check.
			set { SetValue(NoteTitleProperty, value); }
		}

		/// <summary>
		/// Weak references to PageHost instances that RegisterRows notifies of added, updated and
		/// deleted rows. The setter discards its value, so callers add to this list in place.
		/// RegisterRows skips dead references but does not remove them.
		/// </summary>
		public List<WeakReference>
		Observers {
			get { return observers; }
			set { }
		}

		/// <summary>
		/// Number of items that matched the active filter at the last Reload. It does not count the
		/// empty placeholder page that Reload adds for an empty unfiltered source.
		/// </summary>
		public int ItemCount { get { return itemCount; } }

		/// <summary>
		/// Read through the dispatcher, like NoteTitle. Both loaders compare pages.Count against it
		/// to stop loading, so on a worker thread each such check costs a blocking dispatcher call.
		/// </summary>
		public int PageCount {
			get {
				DispatcherOperationCallback Callback = delegate(object v) {
					return (int)GetValue(PageCountProperty);
				};
				if (!
					this.Dispatcher.CheckAccess())
					return (int)this.Dispatcher.Invoke(Callback, new object[] { null });
				else
					return (int)Callback(null);
			}
			// SetValue runs only on a real change, but pageCountCache is refreshed on every set,
			// so the two agree afterwards.
			set {
				if (PageCount != value)
					SetValue(PageCountProperty, value);
				pageCountCache = value;
			}
		}

		/// <summary>
		/// The CLR setter discards its value. The direction changes only through SetValue on
		/// IsAscendingProperty, which is how a binding writes it.
		/// </summary>
		public bool IsAscending { get { return (bool)(GetValue(IsAscendingProperty)); } set { } }

		/// <summary>
		/// Every page loaded since the last ResetPages, in load order. Each page's PageCount is set
		/// to pages.Count just before the page is added, so pages[i].PageCount == i. NextPageIndex
		/// and the backward shifts rely on this to turn a page back into its index.
		/// </summary>
		public ObservableCollection<ItemListViewModel>
		Pages { get { return pages; } set { pages = value; } }

		/// <summary>
		/// A contiguous run of pages taken from Pages. It stays null until NextPageIndex first
		/// creates it, and ResetPages empties it without replacing it.
		/// </summary>
		public ObservableCollection<ItemListViewModel>
		VisiblePages { get { return visiblePages; } set { visiblePages = value; } }

		/// <summary>
		/// False with no pages or no visible page, or when the end is reached and fewer pages than
		/// the window holds were loaded. Otherwise true whenever the leftmost visible page is not
		/// page 0.
		/// </summary>
		public bool CanRedo {
			get {
				if (pages == null || pages.Count == 0 || visiblePages == null || visiblePages.Count == 0) return false;
				if (endReached)
					if (pages.Count < visiblePageCount)
						return false;
				return visiblePages[0].PageCount > 0;
			}
		}

		/// <summary>
		/// True while the window can move forward. It is false with no pages or no window. Once
		/// endReached is set, it is also false when the window is empty or ends at the last loaded
		/// page. Before the end is reached it stays true even when the window already shows every
		/// cached page, so a caller such as Rows makes one more shift, and the loading in that
		/// shift is what sets endReached.
		/// </summary>
		public bool CanUndo {
			get {
				if (pages == null || pages.Count == 0) return false;
				if (visiblePages == null || (endReached && (visiblePages.Count == 0 || visiblePages[visiblePages.Count - 1].PageCount == pages.Count - 1)))
					return false;
				return true;
			}
		}

		/// <summary>
		/// Builds the columns on first use, without the current-table marker, then orders them by
		/// Order from highest to lowest. NoteProvider and FolderProvider fall back to the first of
		/// these when no item is current.
		/// </summary>
		public IOrderedEnumerable<FileNode>
		SortedItems {
			get {
				if (columns == null) BuildColumns(false);
				return
					from
				d in columns orderby
				d.Order descending select d;
			}
		}

		public FileNode CurrentItem { get { return currentItem; } set { currentItem = value; } }

		/// <summary>
		/// Flattens the child nodes of currentItem into display entries. Chains of group-only nodes
		/// collapse into one dotted name, and group headers that no leaf field followed are dropped
		/// when the next GroupMarker arrives. Returns an empty array when no item is current.
		/// </summary>
		public FileNode[]
		FlatEntries {
			get {
				if (currentItem == null) return new FileNode[0];
				List<FileNode>
				entries = new List<FileNode>(), fields = new List<FileNode>();
				FileNode currentTable = null, entry = null, fe = null;
				string priorPref = "";
				foreach (FileNode field in currentItem.Nodes) {
					// A GroupMarker starts a new, unnamed group. Headers still listed in fields
					// were never followed by a leaf field, so they are first taken back out of
					// entries.
					if (field.ItemAppender is GroupMarker) {
						currentTable = new FileNode();
						currentTable.DisplayName = "";
						foreach (FileNode rfield in fields) {
							entries.Remove(rfield);
						}
						fields.Clear();
						entries.Add(currentTable);
						priorPref = "";
					} else if (!field.IsGroupOnly && (field.ColumnSource == null || !field.ColumnSource.IsGroupOnly)) {
						// A leaf field becomes its own entry. When there are several pages, its
						// name is prefixed with its query's Path. When everything fits on one
						// page, it is prefixed with the dotted chain of group names seen since the
						// last marker. In both cases the current group ends here.
						fe = new FileNode();
						if (!singlePage)
							fe.DisplayName =
							field.Query.Path + field.DisplayName;
						else
							fe.DisplayName = priorPref + field.DisplayName;
						fe.Description = field.Description;
						entries.Add(fe);
						currentTable = null;
						fields.Clear();
					} else {
						// Group-only nodes, and nodes under a group-only column, extend the
						// current group header. The first one opens a header and records it in
						// fields, so that a following GroupMarker can remove it. Later ones append
						// '.name', unless their appender's ColumnSource is a GroupMarker, in which
						// case they rename the header. For example, headers A then B give 'A.B'.
						if (currentTable == null) {
							currentTable = new FileNode();
							currentTable.DisplayName = field.DisplayName;
							entries.Add(currentTable);
							fields.Add(currentTable);
						} else if (field.ItemAppender.ColumnSource is GroupMarker)
							currentTable.DisplayName = field.DisplayName;
						else
							currentTable.DisplayName = currentTable.DisplayName + "." + field.DisplayName;
						currentTable.Description = field.Description;
						// A node that is not group-only ends the chain, so its header is kept. A
						// group-only node adds its name to priorPref for the leaf names that
						// follow.
						if (!field.IsGroupOnly)
							fields.Clear();
						else priorPref = priorPref + field.DisplayName + ".";
					}
				}
				int i;
				string[] segments = null;
				string segment = null;
				// Rewrites each dotted name from the innermost member outward with
				// StringResources.MemberAccessFmt. For 'A.B.C' the first step formats ('B', 'C')
				// and the second formats ('A', that result). A name without dots comes out
				// unchanged, and the final entry is flagged IsLast.
				for (i = 0; i < entries.Count; i++) {
					entry = entries[i];
					segments = entry.DisplayName.Split('.');
					if (segments.Length > 0) {
						segment = segments[segments.Length - 1];
						for (int j = 0; j < segments.Length - 1; j++) {
							segment = string.Format(StringResources.MemberAccessFmt,
							segments[segments.Length - 2 - j], segment);
						}
						entry.DisplayName = segment;
					}
					if (i == entries.Count - 1) entry.IsLast = true;
				}
				return entries.ToArray();
			}
		}

		/// <summary>
		/// Index of the current item, or 0 when there is none. Every new page gets it as
		/// SortColumnIndex, and its sort direction is stored under it.
		/// </summary>
		public int
		RootIndex {
			get {
				if (currentItem == null)
					return 0;
				else
					return currentItem.Index;
			}
		}

		/// <summary>
		/// Takes the query of the current item, or of the highest-ordered column, as an
		/// ItemSummary2 provider and points its Source at noteSource, or at the data context's
		/// NoteSummaries when noteSource is null. Source is reassigned on every read, but the
		/// provider object itself lives in the column node, so a filter applied through one read is
		/// still in place at the next. Every caller in this class reads it only when
		/// FileSystemSyncView.IsInitialized is true, the mode in which BuildColumns gives the
		/// columns ItemSummary2 providers.
		/// </summary>
		public QueryProvider<ItemSummary2>
		NoteProvider {
			get {
				QueryProvider<ItemSummary2> provider =
				currentItem != null ?
				currentItem.Query as QueryProvider<ItemSummary2> :
				SortedItems.First().Query as QueryProvider<ItemSummary2>;
				if (noteSource != null)
					provider.Source = noteSource;
				else provider.Source = FileSystemVShellDataContext.Instance.NoteSummaries;
				return provider;
			}
		}

		/// <summary>
		/// Makes the same choice as NoteProvider, but for ItemDetail2, falling back to
		/// FileSystemSyncView.DataContext.FolderNotes. Callers here read it only when
		/// FileSystemSyncView.IsInitialized is false.
		/// </summary>
		public QueryProvider<ItemDetail2>
		FolderProvider {
			get {
				QueryProvider<ItemDetail2> provider =
				currentItem != null ?
				currentItem.Query as QueryProvider<ItemDetail2> :
				SortedItems.First().Query as QueryProvider<ItemDetail2>;
				if (folderSource != null)
					provider.Source = folderSource;
				else provider.Source = FileSystemSyncView.DataContext.FolderNotes;
				return provider;
			}
		}

		#endregion Table Properties

		#region Table attributes

		/// <summary>
		/// Defaults are 10 items per page, a window of 3 pages and batches of 3 pages. With 25
		/// matching items, Reload sets PageCount to 3, and one LoadNextPages call fetches pages of
		/// 10, 10 and 5 items.
		/// </summary>
		private int pageSize = 10;
		private int visiblePageCount = 3;
		private int loadBatchSize = 3;
		private List<WeakReference>
		observers = new List<WeakReference>();

		private int itemCount = 0;
		/// <summary>
		/// Copy of PageCount that the loaders can read on any thread. The PageCount setter and the
		/// property's change callback refresh it.
		/// </summary>
		private int pageCountCache = 0;

		/// <summary>
		/// Built lazily by SortedItems. Each BuildColumns call replaces the whole list.
		/// </summary>
		private List<FileNode>
		columns = null;

		private FileNode currentItem = null;
		/// <summary>
		/// Handler copied into ItemAdded of each page that the loaders create.
		/// </summary>
		public ItemLoadedHandler Grouping = null;

		private FilterCriterion[]
		slots = null;

		/// <summary>
		/// Optional sources set through FolderSource and NoteSource. When they are null the
		/// providers read the data context tables instead, but GetDocuments, GetAllPages and
		/// GetVisiblePages return empty arrays if both are null.
		/// </summary>
		private IEnumerable<ItemDetail2>
		folderSource = null;
		private IEnumerable<ItemSummary2>
		noteSource = null;

		/// <summary>
		/// Rows added before any page is current, or carried over by ResetPages. Page 0 shows them
		/// and holds this same collection as SecondaryFilteredItems. The CurrentPage setter moves
		/// them into the page and sets this field to null, and SubmitChanges nulls it after queuing
		/// them.
		/// </summary>
		private ObservableCollection<Row>
		pendingRows = null;
		/// <summary>
		/// Rows passed to MarkRowRemoved. SubmitChanges deletes the ones with IsHidden set,
		/// DiscardChanges undeletes them, and both then drop the list.
		/// </summary>
		private ObservableCollection<Row>
		removedRows = null;
		/// <summary>
		/// Static, so this description and the base filter it feeds are shared by every instance of
		/// this page.
		/// </summary>
		private static FilterExpression filterDescription = null;

		/// <summary>
		/// Static registry holding one Row per key string, shared by all instances. A pinned entity
		/// reached through several pages or lookups therefore keeps a single Row, whose Source is
		/// refreshed each time. SetAutoSave clears it.
		/// </summary>
		private static Dictionary<string, Row>
		trackedRows = new Dictionary<string, Row>();

		public FilterExpression ActiveFilter = null;
		/// <summary>
		/// Reload sets this when pageSize is at least the item count. FlatEntries then builds leaf
		/// names from group prefixes instead of query paths.
		/// </summary>
		private bool singlePage = false;
		private ItemListViewModel currentPage = null;
		/// <summary>
		/// Set once a load call reports that no further page exists. ResetPages clears it.
		/// </summary>
		private bool endReached = false;

		private ObservableCollection<ItemListViewModel> pages;
		private ObservableCollection<ItemListViewModel> visiblePages;

		#endregion Table attributes

		/// <summary>
		/// Construct clean new instance
		/// </summary>
		public FolderEntryNotePage() {
			DataSourceName = "FileSys";
			Name = "FolderEntryNote " + StringResources.Table;
			NoteTitle = "FolderEntryNote";
			ItemListViewModel.Reset();
			// Only pages is created here. visiblePages stays null until the first forward shift,
			// and columns stays null until SortedItems or BuildColumns runs.
			pages =
			new
			ObservableCollection<ItemListViewModel>();
		}

		/// <summary>
		/// Builds the sortable columns of the view.
		/// </summary>
		public void BuildColumns(bool includeCurrentTable = false)
		{
			// Every call replaces columns. In FileSystemSyncView.IsInitialized mode, the key node
			// goes only into fields, which the projection and related-field nodes wrap, and the
			// current-table marker is added only when includeCurrentTable is true, giving 5 or 6
			// columns. Otherwise only the creation time, last modification and title columns are
			// built. The three order providers take 'NoteID' as their extra key; the key provider
			// takes none.
			columns = new List<FileNode>();
			List<FileNode>
			fields = new List<FileNode>();

			FileNode field;

			if (FileSystemSyncView.IsInitialized) {
				field =
				new FileNode(
				new KeyOrderProvider<ItemSummary2>(new string[0]), new NoteIdSortKey<ItemSummary2>(false, false, false), 0);
				fields.Add(field);
				field =
				new FileNode(
				new CreateTimeOrderProvider<ItemSummary2>(new string[] { "NoteID" }), new CreateTimeSortKey<ItemSummary2>(false, false, false), 2);
				columns.Add(field);
				field =
				new FileNode(
				new LastModifiedOrderProvider<ItemSummary2>(new string[] { "NoteID" }), new LastModifiedSortKey<ItemSummary2>(true, true, false), 3);
				columns.Add(field);
				field =
				new FileNode(
				new TitleOrderProvider<ItemSummary2>(new string[] { "NoteID" }), new TitleSortKey<ItemSummary2>(true, false, false), 5);
				columns.Add(field);
				columns.Add(
				new FileNode(
				new ProjectionProvider<ItemSummary2>(fields.ToArray()), new AccessIdentityRefSortKey<ItemSummary2>(true, false, false), 6));
				columns.Add(
				new FileNode(
				new RelatedFieldProvider<ItemSummary2>(fields.ToArray()), new FolderEntryRefSortKey<ItemSummary2>(false, false, false), 7));
				if (includeCurrentTable)
					columns.Add(
					new FileNode(
					new NullQueryProvider(fields.ToArray()), new CurrentTableMarker<ItemSummary2>(), 8));
			} else {
				field =
				new FileNode(
				new KeyOrderProvider<ItemDetail2>(new string[0]), new NoteIdSortKey<ItemDetail2>(false, false, false), 0);
				fields.Add(field);
				field =
				new FileNode(
				new CreateTimeOrderProvider<ItemDetail2>(new string[] { "NoteID" }), new CreateTimeSortKey<ItemDetail2>(false, false, false), 2);
				columns.Add(field);
				field =
				new FileNode(
				new LastModifiedOrderProvider<ItemDetail2>(new string[] { "NoteID" }), new LastModifiedSortKey<ItemDetail2>(true, true, false), 3);
				columns.Add(field);
				field =
				new FileNode(
				new TitleOrderProvider<ItemDetail2>(new string[] { "NoteID" }), new TitleSortKey<ItemDetail2>(true, false, false), 5);
				columns.Add(field);
			}
		}

		/// <summary>
		/// Always false. Pending rows are reported by HasPendingChanges.
		/// </summary>
		public System.Boolean
		IsDirty {
			get {
				return false;
			}
		}

		/// <summary>
		/// Created as an empty array on first read.
		/// </summary>
		public FilterCriterion[]
		Slots {
			get {
				if (slots == null)
					slots = new FilterCriterion[0];
				return slots;
			}
		}

		/// <summary>
		/// Callback raised after Flush resets the filter and reloads. When it is null, nothing is
		/// notified.
		/// </summary>
		private System.Action changed;
		public System.Action Changed {
			get {
				return changed;
			}
			set {
				changed = value;
			}
		}

		private void ApplyFilterText() {
			string filterText = "";
			if (!string.IsNullOrWhiteSpace(filterText)) {
				filterText =
				filterText.TrimEnd(" &".ToCharArray());
				NoteFilter2 root = new NoteFilter2();
				FilterExpression current = root;
				List<QueryToken> patternChain = new List<QueryToken>();
				List<QueryToken> returnChain = null;
				QueryToken arg = new RootToken();
				// parser loop iterates as necessary through remaining terms
				int i = 0, x = 0;
				QueryParser.SkipWhitespace(0, filterText, null, true, ref x);
				i += x;
				QueryToken.Mode =
				QueryToken.ParseMode.Strict;
				int y;
				bool err = false;
				while (i < filterText.Length && !err && current != null) {
					if (current.ParseToken(i, filterText, arg, out x, out returnChain, out y)) {
						patternChain.AddRange(returnChain);
						i = returnChain[returnChain.Count - 1].Offset + x;
						current = (err) ? null : returnChain[0].Successor;
					} else { err = true; root = null; }
				}
				if (root != null && current == root && root.IsActive) {
					if (Mode != null) {
						if (!FileSystemSyncView.IsInitialized)
							FolderProvider.RemoveCached(Mode);
						else
							NoteProvider.RemoveCached(Mode);
					}
					Mode = root;
				}
			} else Mode = null;

			if (Changed != null)
				Changed();
		}

		public void Flush() {
			FilterCriterion.SuppressNotifications = true;
			FilterCriterion.SuppressNotifications = false;
			// Setting Mode to null reloads every page without a filter and clears Title, all
			// before Changed is raised.
			Mode = null;

			if (Changed != null)
				Changed();
		}

		public void OnSourceLoaded() {
		}

		public void OnSourceUnloaded() {
		}

		public IEnumerable<ItemDetail2>
		FolderSource { get { return folderSource; } set { folderSource = value; } }

		public IEnumerable<ItemSummary2>
		NoteSource { get { return noteSource; } set { noteSource = value; } }

		/// <summary>
		/// PushToEntity runs first, so the entity carries the row's values when it is queued.
		/// IsHidden is set after queuing, so a second call for the same row queues nothing.
		/// SubmitChanges relies on this, because page 0's SecondaryFilteredItems can be the
		/// pendingRows collection itself, and those rows are then visited twice.
		/// </summary>
		private void QueueInsert(Row item) {
			item.PushToEntity();
			if (item.IsHidden == false) {
				if (!FileSystemSyncView.IsInitialized)
					FolderProvider.InsertOnSubmit(item.Source as ItemDetail2);
				else
					NoteProvider.InsertOnSubmit(item.Source as ItemSummary2);
				item.IsHidden = true;
				item.Mode = ContentMode.Compact;
			}
		}

		/// <summary>
		/// Queues inserts for new rows and deletes for removed stored rows on the active provider,
		/// then sets FileSystemSyncView.ChangesSaved. On a LINQ to SQL Table the changes stay
		/// queued until that DataContext submits them, while a List source changes at once. Nothing
		/// happens when the active source is neither IQueryable nor a List.
		/// </summary>
		public void SubmitChanges(System.Boolean commit) {
			if (FileSystemSyncView.IsInitialized && NoteProvider.IsWritable == false) return;
			if (!FileSystemSyncView.IsInitialized && FolderProvider.IsWritable == false) return;
			foreach (var page in pages) {
				if (page.SecondaryFilteredItems == null || page.SecondaryFilteredItems.Count == 0)
					continue;
				// rows not yet stored are added to the corresponding table now
				foreach (Row i in page.SecondaryFilteredItems) {
					QueueInsert(i);
				}
			}
			if (pendingRows != null) {
				foreach (Row i in pendingRows) {
					QueueInsert(i);
				}
			}
			pendingRows = null;

			// stored rows marked for removal are deleted from their table
			if (removedRows != null) {
				foreach (Row i in removedRows) {
					Row item = i;
					// Only rows with IsHidden set were handed to the provider, so only those are
					// deleted. Other rows are simply dropped along with the list.
					if (item.IsHidden) {
						if (!FileSystemSyncView.IsInitialized)
							FolderProvider.DeleteOnSubmit(item.Source as ItemDetail2);
						else
							NoteProvider.DeleteOnSubmit(item.Source as ItemSummary2);
					}
				}
				removedRows = null;
			}
			FileSystemSyncView.ChangesSaved = true;
			Row.HasPendingChanges = false;
		}

		public void ClearPendingRows() {
			if (pendingRows != null) pendingRows.Clear();

		}

		/// <summary>
		/// Removes from every page the rows with IsHidden set and IsPinned clear, marking each one
		/// pinned first. ToArray takes a snapshot because the page collection is modified inside
		/// the loop.
		/// </summary>
		public void PruneCommittedRows() {
			if (pendingRows != null) pendingRows.Clear();
			foreach (ItemListViewModel page in pages) {
				foreach (Row item in page.Items.Where(d => !d.IsPinned && d.IsHidden).ToArray()) {
					item.IsPinned = true;
					page.Items.Remove(item);
				}
			}
		}

		/// <summary>
		/// Undoes unsaved edits. Rows marked removed are undeleted, and rows without IsHidden,
		/// which were never handed to the provider, are taken out of pendingRows and out of each
		/// page's SecondaryFilteredItems. Nothing changes when the active source is not writable.
		/// </summary>
		public void DiscardChanges(System.Boolean commit) {
			if (FileSystemSyncView.IsInitialized && NoteProvider.IsWritable == false) return;
			if (!FileSystemSyncView.IsInitialized && FolderProvider.IsWritable == false) return;
			if (removedRows != null) {
				foreach (Row item in removedRows) {
					item.IsDeleted = false;
				}
				removedRows = null;
			}

			if (pendingRows != null) {
				foreach (Row item in
				pendingRows.Where(d => !d.IsHidden).ToArray())
					pendingRows.Remove(item);
			}

			foreach (ItemListViewModel page in pages) {
				if (page.SecondaryFilteredItems == null || page.SecondaryFilteredItems.Count == 0)
					continue;
				foreach (Row item in
				page.SecondaryFilteredItems.Where(d => !d.IsHidden).ToArray())
					page.SecondaryFilteredItems.Remove(item);
			}
			Row.HasPendingChanges = false;
		}

		/// <summary>
		/// True when pendingRows holds a row, or when any page has a non-empty
		/// SecondaryFilteredItems.
		/// </summary>
		public System.Boolean HasPendingChanges {
			get {
				if (pendingRows != null && pendingRows.Count > 0) return true;
				foreach (ItemListViewModel page in pages) {
					if (page.SecondaryFilteredItems == null || page.SecondaryFilteredItems.Count == 0) continue;
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Collects new rows from every page and from pendingRows. Page 0 can share the pendingRows
		/// collection, so rows already in pendingRows are skipped in the page pass and added once
		/// in the second pass.
		/// </summary>
		public Row[] GetAllRows() {
			List<Row>
			allRows = new List<Row>();
			foreach (ItemListViewModel page in pages) {
				if (page.SecondaryFilteredItems == null) continue;
				foreach (Row item in page.SecondaryFilteredItems) {
					if (pendingRows == null || (!pendingRows.Contains(item)))
						allRows.Add(item);
				}
			}
			if (pendingRows != null) {
				foreach (Row item in pendingRows) {
					allRows.Add(item);
				}
			}
			return allRows.ToArray();
		}

		/// <summary>
		/// Before a page is current, unpinned rows go to pendingRows; after that they go to the
		/// current page's Items. In both cases a row whose NoteId is already present is ignored,
		/// and each added row gets the active provider as DataContext. Pinned rows are registered
		/// in trackedRows, and a key that is already tracked only has its Source refreshed. A newly
		/// tracked pinned row is also shown on the current page, but it is not added to
		/// pendingRows.
		/// </summary>
		public void AddRows(Row[] newRows) {
			Row tracked;
			if (CurrentPage == null) {
				foreach (Row item in newRows) {
					if (pendingRows == null) pendingRows = new ObservableCollection<Row>();
					if (!item.IsPinned) {
						if (pendingRows.Where(d => d.NoteId == item.NoteId).Count() == 0) {
							if (!FileSystemSyncView.IsInitialized)
								item.DataContext = FolderProvider;
							else item.DataContext = NoteProvider;
							pendingRows.Add(item);
						}
					} else
						if (!trackedRows.TryGetValue(item.NoteId.ToString(), out tracked))
						trackedRows.Add(item.NoteId.ToString(), item);
					else
						tracked.Source = item.Source;
				}
			} else {
				foreach (Row item in newRows) {
					if (CurrentPage.Items == null)
						CurrentPage.Items = new ObservableCollection<Row>();
					if (!item.IsPinned) {
						if (CurrentPage.Items.Where(d => d.NoteId == item.NoteId).Count() == 0) {
							if (!FileSystemSyncView.IsInitialized)
								item.DataContext = FolderProvider;
							else item.DataContext = NoteProvider;
							CurrentPage.Items.Add(item);
						}
					} else if (!trackedRows.TryGetValue(item.NoteId.ToString(), out tracked)) {
						trackedRows.Add(item.NoteId.ToString(), item);
						CurrentPage.Items.Add(item);
					} else
						tracked.Source = item.Source;
				}
			}
		}

		/// <summary>
		/// Inserts or updates each row in trackedRows under its entity key and binds it to the
		/// active provider. Rows whose entity reports Added, Updated or Deleted are pushed to every
		/// live, active PageHost in Observers. Additions and updates go to that host's current page
		/// when the page is active; deletions go to the host itself.
		/// </summary>
		public void RegisterRows(Row[] newRows) {
			foreach (Row row in newRows) {
				ItemOptions entity = row.Source;
				if (trackedRows.ContainsKey(entity._73495553.ToString()))
					trackedRows[entity._73495553.ToString()] = row;
				else trackedRows.Add(entity._73495553.ToString(), row);
				if (!FileSystemSyncView.IsInitialized)
					row.DataContext = FolderProvider;
				else row.DataContext = NoteProvider;
				bool added = row.Source.Change == ChangeKind.Added;
				bool updated = row.Source.Change == ChangeKind.Updated;
				bool deleted = row.Source.Change == ChangeKind.Deleted;
				if (added || updated || deleted) {
					foreach (WeakReference trw in Observers) {
						if (!trw.IsAlive || trw.Target == null) continue;
						PageHost tr = (trw.Target as PageHost);
						if (tr != null && tr.IsActive) {
							if (added || updated) {
								if (tr.CurrentPage != null && tr.CurrentPage.IsActive)
									tr.CurrentPage.UpdateRow(row, added, updated);
							} else
								tr.RemoveRow(row);
						}
					}
				}
			}
		}

		public System.Boolean HasRemovedRows {
			get { return removedRows != null && removedRows.Count > 0; }
		}

		/// <summary>
		/// Every row is queued for removal, but only rows with IsHidden set are flagged IsDeleted,
		/// so new rows simply disappear at submit. The same row may be added more than once.
		/// </summary>
		public void MarkRowRemoved(Row Item) {
			if (Item.IsHidden) Item.IsDeleted = true;
			if (removedRows == null)
				removedRows = new ObservableCollection<Row>();
			removedRows.Add(Item);
		}

		/// <summary>
		/// Runs on the dispatcher thread. Added records become new rows. Other records must already
		/// be tracked; an untracked one is skipped, and the other rows are still registered.
		/// </summary>
		public void LoadRecords(RecordBase[] records) {
			if (!this.Dispatcher.CheckAccess()) {
				this.Dispatcher.Invoke(new Action<RecordBase[]>(LoadRecords), new object[] { records });
				return;
			}
			List<Row> loaded = new List<Row>();
			Row v;
			foreach (RecordBase record in records) {
				// Each record must be an ItemSummary2 in either mode; otherwise the cast throws
				// InvalidCastException.
				ItemSummary2 summary = (ItemSummary2)(object)record;
				if (summary.Change == ChangeKind.Added)
					v = new Row(summary);
				else
					if (!trackedRows.TryGetValue(summary._73495553.ToString(), out v)) continue;
				// Every row kept here is marked dirty and the shared Row.HasPendingChanges flag is
				// raised before RegisterRows notifies the observers.
				v.IsDirty = true;
				Row.HasPendingChanges = true;
				loaded.Add(v);
			}
			RegisterRows(loaded.ToArray());
		}

		/// <summary>
		/// Forwards to the active provider's Title field, which ApplyFilter fills with the text of
		/// the applied filter. A later ApplyFilter overwrites a value set here.
		/// </summary>
		public System.String Title {
			get {
				if (FileSystemSyncView.IsInitialized)
					return NoteProvider.Title;
				else return FolderProvider.Title;
			}
			set {
				if (FileSystemSyncView.IsInitialized)
					NoteProvider.Title = value;
				else FolderProvider.Title = value;
			}
		}

		/// <summary>
		/// Setting Mode stores the filter in ActiveFilter and reloads synchronously; clearing it
		/// also empties Title. Reading it has no side effect.
		/// </summary>
		public FilterExpression Mode {
			get { return ActiveFilter; }
			set {
				ActiveFilter = value;
				if (value != null) {
					Reload(ActiveFilter);
				} else {
					Reload(null);
					Title = "";
				}
			}
		}

		/// <summary>
		/// Static, with side effects. Each assignment folds the filter into the static base filter
		/// of the provider type for the current mode, which also clears that type's filter cache,
		/// and joins the returned text onto CurrentTitle using AndOperator's format. Assigning null
		/// clears the base filter. Its text is then empty, so CurrentTitle either stays empty or
		/// has an empty term joined to it.
		/// </summary>
		public
		static FilterExpression FilterDescription {
			get { return filterDescription; }
			set {
				filterDescription = value;
				string term = null;
				if (!FileSystemSyncView.IsInitialized)
					term = QueryProvider<ItemDetail2>.CombineBaseFilter(value);
				else
					term = QueryProvider<ItemSummary2>.CombineBaseFilter(value);
				if (string.IsNullOrEmpty(CurrentTitle)) CurrentTitle = term;
				else {
					AndOperator tokens = new AndOperator();
					CurrentTitle = string.Format(tokens.Format,
					CurrentTitle, term);
				}
			}
		}

		public static string CurrentTitle { get; set; }

		/// <summary>
		/// Not a pure lookup. It goes through FilterDescription, so the filter is added to the
		/// shared base filter and CurrentTitle grows before it is returned.
		/// </summary>
		public string GetKeyFor(FilterExpression filter) {
			FilterDescription = filter;
			return CurrentTitle;
		}

		/// <summary>
		/// Always returns null.
		/// </summary>
		public FileNode
		FindItem(System.String name) {
			return null;
		}

		public void Reload() {
			Reload(ActiveFilter);
		}

		/// <summary>
		/// Discards the loaded pages, applies the filter to the active provider and counts the
		/// matches, then sets PageCount rounded up. For example, 25 items at 10 per page give 25 /
		/// 10 = 2, plus 1 for the remainder, so 3. The SetValue call means Reload must run on the
		/// dispatcher thread.
		/// </summary>
		public void Reload(FilterExpression filter) {
			ResetPages();
			if (!FileSystemSyncView.IsInitialized) {
				FolderProvider.ApplyFilter(filter);
				itemCount = FolderProvider.CountItems();
			} else {
				NoteProvider.ApplyFilter(filter);
				itemCount = NoteProvider.CountItems();
			}

			int c = itemCount;
			// With no filter and no items, a single empty page 0 is added and counted as one page.
			// Since pages.Count then equals PageCount, the loaders add nothing more. A filter that
			// matches nothing instead yields PageCount 0 and no page.
			if (filter == null && itemCount == 0) {
				ItemListViewModel emptyPage = new ItemListViewModel();
				emptyPage.PageCount = 0;
				pages.Add(emptyPage);
				emptyPage.Items = new ObservableCollection<Row>();
				emptyPage.FilteredItems = new ObservableCollection<Row>();
				c = 1; //have to at least be able to insert rows when count is 0
			}
			// singlePage is also true when the count is 0 or 1 after the adjustment above.
			singlePage = CurrentPageIndex >= c;
			SetValue(PageCountProperty, (c / CurrentPageIndex) + (c % CurrentPageIndex > 0 ? 1 : 0));
		}

		/// <summary>
		/// Re-applies ActiveFilter to the provider, usually from its cache, without clearing pages
		/// or recounting.
		/// </summary>
		public void ReloadProviders() {
			if (!FileSystemSyncView.IsInitialized)
				FolderProvider.ApplyFilter(ActiveFilter);
			else NoteProvider.ApplyFilter(ActiveFilter);
		}

		/// <summary>
		/// When FileSystemSyncView.IsInitialized is false, unpinned rows from every page are
		/// gathered into pendingRows, which is cleared first if the pages already hold rows. The
		/// rows left out of pendingRows, the pinned ones, get a null Source. In the other mode
		/// pendingRows is left untouched. After that the cache, the window, the current page and
		/// endReached are all cleared, so the next shift loads from page 0.
		/// </summary>
		public void ResetPages() {
			// dump cache and keep rows not yet stored
			ItemListViewModel.Reset();
			if (!FileSystemSyncView.IsInitialized) {
				if (pendingRows == null)
					pendingRows = new ObservableCollection<Row>();
				else if (pages.Any(p => p.Items.Count > 0))
					pendingRows.Clear();
				foreach (ItemListViewModel i in pages) {
					foreach (Row j in
					i.Items.Where(d => !d.IsPinned).ToArray()) {
						if (!pendingRows.Contains(j))
							pendingRows.Add(j);
					}
					// remove associations to the tracked items
					foreach (Row j in i.Items) {
						if (!pendingRows.Contains(j))
							j.Source = null;
					}
				}
			}
			pages.Clear();
			endReached = false;
			if (visiblePages != null) visiblePages.Clear();
			currentPage = null;
		}

		/// <summary>
		/// Throws ArgumentOutOfRangeException for the index of a page that is not loaded yet.
		/// </summary>
		public IPageSource
		GetPage(System.Int32 index) {
			return Pages[index];
		}

		public ItemListViewModel
		CurrentPage {
			get { return currentPage; }
			// Setting a page moves every pending row into its Items, skipping rows already there,
			// then sets pendingRows to null so later AddRows calls add straight to this page. The
			// page's Items must not be null. Setting null keeps the pending rows.
			set {
				this.currentPage = value;
				if (value != null) {
					if (this.pendingRows != null) {
						foreach (Row d in pendingRows) {
							if (!value.Items.Contains(d))
								value.Items.Add(d);
						}
						pendingRows = null;
					}
					value.SortColumnIndex =
					this.RootIndex;
				}
			}
		}

		public
		IPageSource
		LastPage {
			get {
				return currentPage;
			}
		}

		/// <summary>
		/// Acts only when the source is an EntitySet with loaded or assigned values; any other
		/// source is left unchanged.
		/// </summary>
		public void
		AttachToParent(Row row) {
			if (!FileSystemSyncView.IsInitialized)
				FolderProvider.AttachToSet(row.Source as ItemDetail2);
			else
				NoteProvider.AttachToSet(row.Source as ItemSummary2);
		}

		public void
		DetachFromParent(Row row) {
			if (!FileSystemSyncView.IsInitialized)
				FolderProvider.DetachFromSet(row.Source as ItemDetail2);
			else
				NoteProvider.DetachFromSet(row.Source as ItemSummary2);
		}

		/// <summary>
		/// Loads every remaining page in full, batch by batch, then returns all their rows,
		/// including the pending rows on page 0. A failed query ends the loop with success false
		/// and the method returns null; the pages loaded so far stay cached.
		/// </summary>
		public IDocumentEntity[]
		GetDocuments() {
			if (folderSource == null && noteSource == null) return new IDocumentEntity[0];
			List<Row>
			rows = new List<Row>();
			bool success = true;
			// LoadNextPages reports a failure by returning true with success false, so endReached
			// stays unset and the loop exits on success alone.
			while (!endReached && success)
				endReached = !LoadNextPages(out success);
			if (success) {
				foreach (ItemListViewModel page in pages) {
					rows.AddRange(page.Items);
				}
				return rows.ToArray();
			} else return null;
		}

		/// <summary>
		/// Enumerates the rows window by window through the visible pages.
		/// </summary>
		public IEnumerable<Row>
		Rows {
			// Lazy: nothing happens until enumeration starts. Setting VisiblePages to null makes
			// NextPageIndex create an empty window, so the walk starts at page 0. Each step shifts
			// forward by VisiblePageCount and yields that window. With 7 pages and a width of 3,
			// the windows are pages 0-2, then 3-5, then page 6 alone, after which CanUndo is
			// false.
			get {
				VisiblePages = null;
				do {
					bool success = true;
					ShiftWindow(VisiblePageCount, out success);
					if (!success) yield break;
					foreach (ItemListViewModel page in VisiblePages) {
						foreach (Row row in page.Items) {
							yield return row;
						}
					}
				} while (CanUndo);
			}
		}

		/// <summary>
		/// Creates stub pages for the whole source without building rows, then returns every cached
		/// page; AddPage fills a stub later. Returns null when a query fails.
		/// </summary>
		public IPageSource[]
		GetAllPages() {
			if (folderSource == null && noteSource == null) return new IPageSource[0];
			List<ItemListViewModel>
			allPages = new List<ItemListViewModel>();
			bool success = true;
			while (!endReached && success)
				endReached = !LoadNextPageStubs(out success);
			if (success) {
				foreach (ItemListViewModel page in pages) {
					allPages.Add(page);
				}
				return allPages.ToArray();
			} else return null;
		}

		/// <summary>
		/// Each call moves the window forward by VisiblePageCount before copying it, so two calls
		/// return consecutive windows, not the same one. Returns null when a query fails.
		/// </summary>
		public IPageSource[]
		GetVisiblePages() {
			if (folderSource == null && noteSource == null) return new IPageSource[0];
			bool success;
			ShiftWindowLocked(VisiblePageCount, out success);
			if (success) {
				List<ItemListViewModel>
				windowPages = new List<ItemListViewModel>();
				foreach (ItemListViewModel page in VisiblePages) {
					windowPages.Add(page);
				}
				return windowPages.ToArray();
			} else return null;
		}

		/// <summary>
		/// Moves the window by delta pages and returns how many pages it actually moved. A delta of
		/// 0 does nothing, and the backward branch needs a non-empty window. Unlike
		/// ShiftWindowLocked, it changes the window on the calling thread.
		/// </summary>
		public int
		ShiftWindow(System.Int32 delta, out System.Boolean success) {
			success = true;
			if (delta == 0) return 0;
			if (delta > 0) {
				// forward window: load pages as needed and append them
				int
				Last = NextPageIndex();
				// Loads full pages until the window can take delta more pages or the source ends.
				// A failed load returns 0 with success false.
				while (Last + delta > pages.Count && !endReached &&
				success)
					endReached = !LoadNextPages(out success);
				if (!success) return 0;
				// Near the end, delta shrinks to what is left. For example, a window ending at
				// page 4 with 6 pages loaded gets delta 1.
				if (Last + delta > pages.Count)
					delta = pages.Count - Last;
				for (int i = Last; i < Last + delta; i++) {
					visiblePages.Add(pages[i]);
				}
				// Only the last delta pages stay. A window of pages 0-2 moved by 3 over 5 pages
				// becomes pages 3-4. When delta is 0, nothing is removed.
				while (delta > 0 && visiblePages.Count > delta)
					visiblePages.RemoveAt(0);
				// A source that produced no page at all still gets an empty page 0 in the window,
				// while the return value stays 0.
				if (pages.Count == 0) {
					ItemListViewModel emptyPage = new ItemListViewModel();
					emptyPage.PageCount = 0;
					pages.Add(emptyPage);
					emptyPage.Items = new ObservableCollection<Row>();
					emptyPage.FilteredItems = new ObservableCollection<Row>();
					visiblePages.Add(emptyPage);
				}
				return delta;
			} else { // reverse window: insert earlier pages in front
				// Backward: the move is capped at the page number of the window's first page, the
				// pages before it are inserted in front, and the window is cut back to
				// visiblePageCount from the end. From a window starting at page 1, a delta of -3
				// inserts only page 0 and returns -1.
				int i1 = -delta,
				First = visiblePages[0].PageCount;
				if (i1 > First) i1 = First;
				for (int i = First - 1; i >= First - i1; i--) {
					visiblePages.Insert(0, pages[i]);
				}
				while (visiblePages.Count > visiblePageCount)
					visiblePages.RemoveAt(visiblePageCount);
				return -i1;
			}
		}

		public int ShiftWindowLocked(System.Int32 delta, out System.Boolean success) {
			success = true;
			if (delta == 0) return 0;
			// Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
			if (!this.Dispatcher.CheckAccess()) {
				// Out parameters cannot be used inside a lambda, so the nested call writes into
				// the local done, which is copied to success after Invoke returns.
				bool done = true;
				int moved = (int)this.Dispatcher.Invoke(new Func<int>(() => ShiftWindowLocked(delta, out done)));
				success = done;
				return moved;
			}
			lock (this) {
				// Forward shifts here load stub pages, whose rows wait for AddPage, instead of
				// full pages, and append them through AppendWindow.
				if (delta > 0) {
					// forward window: load pages as needed and append them
					int
					Last = NextPageIndex();
					while (Last + delta > pages.Count && !endReached &&
					success)
						endReached = !LoadNextPageStubs(out success);
					if (!success) return 0;
					if (Last + delta > pages.Count)
						delta = pages.Count - Last;
					AppendWindow(Last, delta);
					return delta;
				}
				// reverse window: insert earlier pages in front
				int i1 = -delta,
				First = visiblePages[0].PageCount;
				if (i1 > First) i1 = First;
				for (int i = First - 1; i >= First - i1; i--) {
					visiblePages.Insert(0, pages[i]);
				}
				while (visiblePages.Count > visiblePageCount)
					visiblePages.RemoveAt(visiblePageCount);
				return -i1;
			}
		}

		/// <summary>
		/// Returns the page number after the last window page, or 0 when the window is empty, and
		/// creates visiblePages on first use. Called off the dispatcher, it runs there through
		/// Invoke and blocks. It relies on pages[i].PageCount == i.
		/// </summary>
		private int NextPageIndex() {
			if (!this.Dispatcher.CheckAccess())
				return (int)this.Dispatcher.Invoke(new NextPageIndexDelegate(NextPageIndex), null);
			else {
				int First = 0;
				if (visiblePages == null)
					visiblePages = new ObservableCollection<ItemListViewModel>();
				else if (visiblePages.Count > 0) First = visiblePages[visiblePages.Count - 1].PageCount + 1;
				return First;
			}
		}

		/// <summary>
		/// Appends pages start through start + delta - 1 and keeps only the last delta of them,
		/// like ShiftWindow's forward branch, and adds an empty page 0 when nothing was loaded.
		/// Called off the dispatcher, it runs itself again there.
		/// </summary>
		private void AppendWindow(int start, int delta) {
			if (!this.Dispatcher.CheckAccess()) {
				this.Dispatcher.Invoke(new AppendWindowDelegate(AppendWindow), new object[] { start, delta });
				return;
			}
			for (int i = start; i < start + delta; i++) {
				visiblePages.Add(pages[i]);
			}
			while (delta > 0 && visiblePages.Count > delta)
				visiblePages.RemoveAt(0);
			if (pages.Count == 0) {
				ItemListViewModel emptyPage = new ItemListViewModel();
				emptyPage.PageCount = 0;
				pages.Add(emptyPage);
				emptyPage.Items = new ObservableCollection<Row>();
				emptyPage.FilteredItems = new ObservableCollection<Row>();
				visiblePages.Add(emptyPage);
			}
		}

		/// <summary>
		/// The return value says whether more pages may follow; success says whether the query
		/// worked. Nothing is loaded when the provider is missing or PageCount pages are already
		/// cached.
		/// </summary>
		private bool LoadNextPages(out bool success) {
			success = true;
			// fills the cache with the next pages;
			// returns whether more pages may follow
			if ((FileSystemSyncView.IsInitialized && NoteProvider == null) ||
			(!FileSystemSyncView.IsInitialized && FolderProvider == null))
				return false;

			if (pages.Count == PageCount)
				return false;
			ItemOptions lastField = null;
			// The last row of the last cached page, kept in Options, is the keyset anchor for
			// the next query.
			if (pages != null && pages.Count > 0)
				lastField = pages[pages.Count - 1].Options;
			int i;
			// Loads up to loadBatchSize pages per call. Each query continues from the anchor,
			// drops entities with _52993035 set and keeps the first pageSize of the rest.
			for (i = 0; i < loadBatchSize; i++) {
				List<ItemOptions> current = new List<ItemOptions>();

				if (!FileSystemSyncView.IsInitialized) {
					IEnumerable<ItemDetail2>
					details = FolderProvider.GetItems(lastField, out success);
					// A failed query returns true with success false. Callers stop on success, not
					// on the return value.
					if (!success) return true;
					details =
					from d in details where !((RecordBase)d)._52993035 select d;
					details = details.Take<ItemDetail2>(pageSize);

					foreach (ItemDetail2 detail in details) {
						current.Add(detail);
					}
				} else {
					IEnumerable<ItemSummary2>
					summaries = NoteProvider.GetItems(lastField, out success);
					if (!success) return true;
					summaries =
					from d in summaries where !((RecordBase)d)._52993035 select d;
					summaries = summaries.Take<ItemSummary2>(pageSize);
					// In this mode, an exception while enumerating shows
					// StringResources.ForeignObjNullWarning and keeps the entities read so far, so
					// a page can come out short and end the loading.
					try {
						foreach (ItemSummary2 summary in summaries) {
							current.Add(summary);
						}
					} catch {
						MessageBox.Show(StringResources.ForeignObjNullWarning);
					}
				}
				// An empty query result means the previous page was the last one.
				if (current.Count == 0) return false;
				// produce a newly filled page
				ItemListViewModel
				newPage = new ItemListViewModel();
				newPage.IsLoaded = true;
				newPage.PageCount = pages.Count;
				// The page's last entity becomes the anchor for the next page in this batch and,
				// through Options, for the next call.
				lastField = current[current.Count - 1];
				newPage.SortColumnIndex = this.RootIndex;
				newPage.PreviousSortDirections[RootIndex] =
				IsAscending ? ItemListViewModel.SortDirection.Ascending :
				ItemListViewModel.SortDirection.Descending;
				newPage.ItemAdded = Grouping;
				newPage.State = this;
				// HoverItem and AnchorItem are new Row objects for the last and first entity, not
				// the rows shown on the page.
				newPage.HoverItem = new Row(lastField);
				newPage.AnchorItem = new Row(current[0]);
				newPage.Items = new ObservableCollection<Row>();
				Row field;
				// Pinned entities reuse the Row tracked under their key, with its Source updated,
				// or are tracked the first time they are seen. Unpinned entities always get a new
				// Row. Rows flagged IsDeleted are built but not shown.
				foreach (ItemOptions t in current) {
					if (t.IsPinned) {
						if (trackedRows.TryGetValue(t._73495553.ToString(), out field))
							field.Source = t;
						else
						{ field = new Row(t); trackedRows.Add(t._73495553.ToString(), field); }
					} else field = new Row(t);
					field.page = newPage;
					if (!FileSystemSyncView.IsInitialized)
						field.DataContext = FolderProvider;
					else field.DataContext = NoteProvider;
					if (!field.IsDeleted)
						newPage.Items.Add(field);
				}
				// the first page also shows the rows not yet stored
				if (newPage.PageCount == 0 && pendingRows != null) {
					newPage.SecondaryFilteredItems = pendingRows;
					foreach (Row row in pendingRows) {
						if (!row.IsDeleted && !newPage.Items.Contains(row))
							newPage.Items.Add(row);
					}
				}

				pages.Add(newPage);
				newPage.Options = lastField;
				// A page shorter than pageSize ends the source. With 10 items per page, a page of
				// 4 returns false.
				if (current.Count < pageSize) return false;
			}
			// After a full batch, more pages may follow only while fewer than pageCountCache pages
			// are cached. With PageCount 3, a batch of 3 full pages returns false; with PageCount
			// 5 it returns true.
			return i == loadBatchSize && pages.Count < pageCountCache;
		}

		/// <summary>
		/// Works like LoadNextPages, but each page keeps its unexecuted query in ItemDetails or
		/// ItemSummaries and gets no rows. CreatePage and InitializePage create the page objects
		/// and add them on the dispatcher.
		/// </summary>
		private bool LoadNextPageStubs(out bool success) {
			success = true;
			// fills the cache with pages whose rows are loaded on demand;
			// returns whether more pages may follow
			if ((FileSystemSyncView.IsInitialized && NoteProvider == null) ||
			(!FileSystemSyncView.IsInitialized && FolderProvider == null))
				return false;

			if (pages.Count == PageCount)
				return false;
			ItemOptions lastField = null;
			if (pages != null && pages.Count > 0)
				lastField = pages[pages.Count - 1].Options;
			int i;
			for (i = 0; i < loadBatchSize; i++) {
				int count = 0;
				ItemListViewModel
				newPage = CreatePage();

				if (!FileSystemSyncView.IsInitialized) {
					IEnumerable<ItemDetail2>
					details = FolderProvider.GetItems(lastField, out success);
					if (!success) return true;
					details =
					from d in details where !((RecordBase)d)._52993035 select d;
					details = details.Take<ItemDetail2>(pageSize);
					// FirstOrDefault and the counting loop each run the query. A deferred query
					// runs again every time it is enumerated, so AddPage later reads the source as
					// it is at that time.
					if (details.FirstOrDefault() == null) return false;
					newPage.ItemDetails = details;
					foreach (ItemDetail2 field in details) {
						lastField = field;
						count++;
					}
				} else {
					IEnumerable<ItemSummary2>
					summaries = NoteProvider.GetItems(lastField, out success);
					if (!success) return true;
					summaries =
					from d in summaries
					where !((RecordBase)d)._52993035 select d;
					summaries = summaries.Take<ItemSummary2>(pageSize);
					if (summaries.FirstOrDefault() == null) return false;
					newPage.ItemSummaries = summaries;

					foreach (ItemSummary2 field in summaries) {
						lastField = field;
						count++;
					}
				}
				InitializePage(newPage);

				// The anchor is stored in Options after the page is added, and the next call
				// starts from it.
				newPage.Options = lastField;
				if (count < pageSize) return false;
			}
			return i == loadBatchSize && pages.Count < pageCountCache;
		}

		/// <summary>
		/// Creates the page on the dispatcher thread; a worker-thread caller blocks until the page
		/// exists.
		/// </summary>
		private
		ItemListViewModel CreatePage() {
			if (!this.Dispatcher.CheckAccess()) return (ItemListViewModel)this.Dispatcher.Invoke(new CreatePageDelegate(CreatePage), null);
			return new ItemListViewModel();
		}

		/// <summary>
		/// On the dispatcher thread, numbers the page by pages.Count, copies the sort settings and
		/// grouping handler, gives it an empty Items collection and appends it to pages.
		/// </summary>
		private
		void InitializePage(
		ItemListViewModel page) {
			if (!this.Dispatcher.CheckAccess()) { this.Dispatcher.Invoke(new InitializePageDelegate(InitializePage), new object[] { page }); return; }
			page.PageCount = pages.Count;
			page.SortColumnIndex = RootIndex;
			page.PreviousSortDirections[RootIndex] = IsAscending ? ItemListViewModel.SortDirection.Ascending : ItemListViewModel.SortDirection.Descending;
			page.ItemAdded = Grouping;
			page.State = this;
			page.Items = new ObservableCollection<Row>();
			pages.Add(page);
		}

		/// <summary>
		/// Turns a stub page into a loaded one by running its stored query. IsLoaded is set before
		/// the checks, so a page without a stored query is marked loaded and stays empty, and later
		/// calls for the same page return at once. The argument must be an ItemListViewModel.
		/// </summary>
		public void AddPage(IPageSource page) {
			if (page.IsLoaded) return;
			ItemListViewModel newPage = (page as ItemListViewModel);
			newPage.IsLoaded = true;
			List<ItemOptions>
			current = new List<ItemOptions>();

			if (!FileSystemSyncView.IsInitialized) {
				if (newPage.ItemDetails == null) return;
				foreach (ItemDetail2 t in newPage.ItemDetails)
					current.Add(t);
			} else {
				if (newPage.ItemSummaries == null) return;
				try {
					foreach (ItemSummary2 t in newPage.ItemSummaries)
						current.Add(t);
				} catch {
					MessageBox.Show(StringResources.ForeignObjNullWarning);
				}
			}
			Row field;
			foreach (ItemOptions t in current) {
				if (t.IsPinned) {
					if (trackedRows.TryGetValue(t._73495553.ToString(), out field))
						field.Source = t;
					else
					{ field = new Row(t); trackedRows.Add(t._73495553.ToString(), field); }
				} else field = new Row(t);
				field.page = newPage;
				if (!FileSystemSyncView.IsInitialized)
					field.DataContext = FolderProvider;
				else field.DataContext = NoteProvider;
				if (!field.IsDeleted)
					newPage.Items.Add(field);
			}
			// Unlike in LoadNextPages, the anchor and hover rows here are the first and last rows
			// actually shown. They are left unset for a page that shows no rows.
			if (newPage.Items.Count > 0) {
				newPage.AnchorItem = newPage.Items[0];
				newPage.HoverItem = newPage.Items[newPage.Items.Count - 1];
			}
			// the first page also shows the rows not yet stored
			if (newPage.PageCount == 0 && pendingRows != null) {
				newPage.SecondaryFilteredItems = pendingRows;
				foreach (Row row in pendingRows) {
					if (!row.IsDeleted && !newPage.Items.Contains(row))
						newPage.Items.Add(row);
				}
			}
		}

		/// <summary>
		/// Points the row at the stored entity with this key when one is found. The provider
		/// becomes the row's DataContext either way.
		/// </summary>
		public void
		BindItemRecord(Row item, string key) {
			DataSourceBase table = null;
			if (!FileSystemSyncView.IsInitialized)
				table = FolderProvider;
			else table = NoteProvider;
			if (table != null) {
				ItemOptions field = table.FindByKey(key);
				if (field != null)
					item.Source = field;
				item.DataContext = table;
			}
		}

		/// <summary>
		/// Returns the single tracked Row for the key, creating and tracking one on the first
		/// lookup, with its Source refreshed to the entity just found. Returns null when nothing
		/// matches.
		/// </summary>
		public Row
		FindItemByKey(string key) {
			DataSourceBase table = null;
			if (!FileSystemSyncView.IsInitialized)
				table = FolderProvider;
			else table = NoteProvider;
			if (table == null) return null;
			ItemOptions field = table.FindByKey(key);
			if (field != null) {
				Row item;
				if (trackedRows.TryGetValue(field._73495553.ToString(), out item))
					item.Source = field;
				else {
					item = new Row(field);
					trackedRows.Add(field._73495553.ToString(), item);
				}
				item.DataContext = table;
				return item;
			} else return null;
		}

		/// <summary>
		/// Replaces FileSystemSyncView.ActiveNotePage with a new instance, then either drops the
		/// context's NoteSummaries or commits every row. The commit path enumerates Rows, which
		/// resets this instance's window and loads pages window by window. trackedRows is static,
		/// so clearing it at the end also empties it for the new instance.
		/// </summary>
		public void
		SetAutoSave(bool commit) {
			FileSystemSyncView.ActiveNotePage = new FolderEntryNotePage();
			if (!commit)
				FileSystemVShellDataContext.Instance.NoteSummaries = null;
			else {
				foreach (Row field in this.Rows) {
					field.Commit();
					field.Filters = null;
				}
				FileSystemVShellDataContext.Instance.IsModified = false;
			}
			trackedRows.Clear();
		}

		#region Query providers and sort keys

		/// <summary>
		/// Base of the query providers that can look up an entity by its key.
		/// </summary>
		public abstract class DataSourceBase : IQueryCopy {
			public override string TemplateKey {
				get {
					return "__981512294";
				}
			}

			public override string StyleKey {
				get {
					return "__981512294";
				}
			}

			protected DataSourceBase() {
			}

			public abstract ItemOptions FindByKey(string key);
		}

		/// <summary>
		/// Query object that only forwards field paths to the node it wraps.
		/// </summary>
		public class NullQueryProvider : IQueryCopy {
			public override string TemplateKey {
				get {
					return "__981512294";
				}
			}

			public override string StyleKey {
				get {
					return "__981512294";
				}
			}

			public override FilterExpression CreateFilter()
			{
				return null;
			}

			private FileNode[]
			selectedNames = null;
			public NullQueryProvider(FileNode[] names) {
				selectedNames = names;
			}

			public override IQueryCopy Copy() {
				return new NullQueryProvider(selectedNames) {
					ParameterExpr = this.ParameterExpr
				};
			}

			/// <summary>
			/// A plain name resolves to an empty path that counts as a resolved member.
			/// </summary>
			public override string GetFieldPath(RecordBase
			item, string Name,
			ref int depth, ref bool resolved, out bool isMember, out bool success)
			{
				success = true;
				isMember = true;
				depth++;
				return "";
			}
			public override string GetFieldPath(RecordBase
			item, FileNode
			node, ref int
			depth, ref bool resolved, out bool
			isMember, out bool success) {
				// Adds one level of depth and lets the wrapped node's query resolve the path, so
				// this node contributes no segment of its own. node.Child must not be null.
				depth++;
				return node.Child.Query.GetFieldPath(item, node.Child, ref depth, ref resolved, out isMember, out success);
			}
			public override string GetFieldPath(RecordBase
			item, FileNode
			node, bool Prefix, ref int
			depth, ref bool resolved, out bool
			isMember, out bool success) {
				depth++;
				return node.Child.Query.GetFieldPath(item, node.Child, Prefix, ref depth, ref resolved, out isMember, out success);
			}
		}

		/// <summary>
		/// Base class for queries on an entity source, with filter caching and field path resolution.
		/// </summary>
		/// <typeparam name="ItemType">The entity type of the source.</typeparam>
		public abstract class
		QueryProvider<ItemType> : DataSourceBase
		where ItemType : ItemOptions {
			/// <summary>
			/// NoteProvider or FolderProvider reassigns Source on every read. filterExpression is
			/// applied to IQueryable sources so the query provider can translate it;
			/// filterPredicate, its compiled form, is used for all other sources.
			/// </summary>
			public IEnumerable<ItemType> Source = null;
			protected ParameterExpression defaultParameter = null;
			protected FilterExpression requestedFilter = null;
			protected FilterExpression appliedFilter = null;
			protected Expression<Func<ItemType, bool>> filterExpression = null;
			protected Func<ItemType, bool> filterPredicate = null;
			public string Title = "";

			public QueryProvider() {
			}

			/// <summary>
			/// Whether entities can be inserted into or deleted from the source.
			/// </summary>
			public System.Boolean IsWritable {
				// Table<T> counts as writable because it is IQueryable. InsertOnSubmit and
				// DeleteOnSubmit act only on Table<T> and List<T>, and do nothing for other
				// writable sources.
				get {
					if (Source is IQueryable<ItemType> || Source is List<ItemType>)
						return true;
					return false;
				}
			}

			/// <summary>
			/// Each call returns a new NoteFilter2, into which BuildKeyFilter parses the anchor
			/// text.
			/// </summary>
			public override FilterExpression CreateFilter() {
				return new NoteFilter2();
			}

			/// <summary>
			/// Returns the ordered and filtered entities following the given one.
			/// </summary>
			public abstract IEnumerable<ItemType>
			GetItems(ItemOptions lastItem, out bool success);

			/// <summary>
			/// Turns the anchor entity into a predicate for the entities that come after it. No
			/// anchor means the first page, and both outputs stay null.
			/// </summary>
			protected virtual void
			BuildKeyFilter(ItemOptions lastItem, string[] Keys,
			ParameterExpression parameter,
			out Expression<Func<ItemType, System.Boolean>> keyExpression,
			out Func<ItemType, System.Boolean> keyPredicate, out bool success) {
				success = true;
				keyExpression = null;
				keyPredicate = null;
				if (lastItem != null) {
					string keyText = BuildKeyString(lastItem, Keys, out success); if (!success) return;
					// The cache key joins the anchor's key with its key text: key 'k' and key text
					// 't' give 'k_(t)'. Entries are [expression, predicate, parameter]. An entry
					// is reused only for the same ParameterExpression object, because an
					// expression built over a different parameter cannot be combined with this
					// provider's filter body.
					string cacheKey = lastItem._73495553 + "_(" + keyText + ")";
					ArrayList cached = null;
					if (!keyFilterCache.TryGetValue(cacheKey, out cached) ||
					cached[2] as ParameterExpression != parameter) {
						FilterExpression filter = CreateFilter();
						FilterExpression parsed = Parse(filter, keyText);
						// The parsed filter is used only when Parse returns the same object that
						// CreateFilter made. Otherwise the outputs stay null with success true,
						// and no anchor condition is applied.
						if (parsed != null && filter == parsed) {
							// The anchor is embedded as a constant, so the cached predicate
							// belongs to this one entity, which is why the cache key starts with
							// its key.
							ConstantExpression constant = Expression.Constant(lastItem);
							string text;
							Expression body = parsed.ToExpression(parameter, constant, false, out text);
							keyExpression = Expression.Lambda<Func<ItemType, System.Boolean>>(body, parameter);
							keyPredicate = keyExpression.Compile();
							if (cached == null) {
								cached = new ArrayList();
								cached.Add(keyExpression); cached.Add(keyPredicate); cached.Add(parameter);
								keyFilterCache.Add(cacheKey, cached);
							}
							else {
								cached[0] = keyExpression;
								cached[1] = keyPredicate;
								cached[2] = parameter;
							}
						}
					} else {
						keyExpression = cached[0] as Expression<Func<ItemType, System.Boolean>>;
						keyPredicate = cached[1] as Func<ItemType, System.Boolean>;
					}
				}
			}

			/// <summary>
			/// Maps a logical field name to a member path of the entity resolved from Path,
			/// prefixed by '_2049591891.'; with an empty Path, 'NoteID' gives
			/// '_2049591891._73495553'. Time fields come back as literal text in invariant
			/// yyyy-MM-dd HH:mm:ss.fff format followed by ' Utc', with isMember false. Empty
			/// optional fields come back as 'null'. An unknown name sets success false and returns
			/// ''.
			/// </summary>
			public override string GetFieldPath(RecordBase
			item, string Name, ref int depth, ref bool
			resolved, out bool isMember, out bool success) {
				isMember = true;
				success = true;
				ItemType field = ResolveEntity(item, false);
				switch (Name) {
					case "NoteID":
						resolved = true;
						return string.Format("_2049591891.{0}_73495553", Path);
					case "EntryID":
						resolved = true;
						return string.Format("_2049591891.{0}_1416302395", Path);
					case "AuthorID":
						resolved = true;
						if (field.__68760260 == null) {
							isMember = false; return "null";
						} else return string.Format("_2049591891.{0}__68760260", Path);
					case "CreateTime":
						isMember = false;
						resolved = true;
						return string.Format("{0} Utc", field.__1124629653.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture));
					case "LastModified":
						isMember = false;
						resolved = true;
						if (field.__284759458 == null) {
							isMember = false; return "null";
						}
						return string.Format("{0} Utc", field.__284759458.Value.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture));
					case "Note":
						resolved = true;
						return string.Format("_2049591891.{0}_1307441159", Path);
					case "Title":
						resolved = true;
						if (field.Title == null) {
							isMember = false; return "null";
						}
						return string.Format("_2049591891.{0}Title", Path);
				}
				success = false;
				return "";
			}

			public override string GetFieldPath(RecordBase
			item, FileNode
			node, ref int
			depth, ref bool resolved, out bool
			isMember, out bool success) {
				return GetFieldPath(item, node, true, ref depth, ref resolved, out isMember, out success);
			}

			/// <summary>
			/// The same mapping, keyed by node.Name. With Prefix false the leading segment is left
			/// off, so with an empty Path 'NoteID' gives '_73495553'. The two reference names pass
			/// the path on to the child node's query.
			/// </summary>
			public override string GetFieldPath(RecordBase
			item, FileNode
			node, bool Prefix, ref int
			depth, ref bool resolved, out bool
			isMember, out bool success) {
				isMember = true;
				success = true;
				ItemType field;
				string gfield;
				// ResolveEntity reads only the last Path segment when the node's column is
				// group-only, and walks the whole Path otherwise.
				field = ResolveEntity(item, (node.ColumnSource != null && node.ColumnSource.IsGroupOnly) ? true : false);
				switch (node.Name) {
					case "NoteID":
						resolved = true;
						return (Prefix) ? string.Format("_2049591891.{0}_73495553", Path) : string.Format("{0}_73495553", Path);
					case "EntryID":
						resolved = true;
						return (Prefix) ? string.Format("_2049591891.{0}_1416302395", Path) : string.Format("{0}_1416302395", Path);
					case "AuthorID":
						resolved = true;
						if (field.__68760260 == null) {
							isMember = false; return "null";
						} else return (Prefix) ? string.Format("_2049591891.{0}__68760260", Path) : string.Format("{0}__68760260", Path);
					case "CreateTime":
						isMember = false;
						resolved = true;
						return string.Format("{0} Utc", field.__1124629653.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture));
					case "LastModified":
						isMember = false;
						resolved = true;
						if (field.__284759458 == null) {
							isMember = false; return "null";
						}
						return string.Format("{0} Utc", field.__284759458.Value.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture));
					case "Note":
						resolved = true;
						return (Prefix) ? string.Format("_2049591891.{0}_1307441159", Path) : string.Format("{0}_1307441159", Path);
					case "Title":
						resolved = true;
						if (field.Title == null) {
							isMember = false; return "null";
						}
						return (Prefix) ? string.Format("_2049591891.{0}Title", Path) : string.Format("{0}Title", Path);
					case "AccessIdentityRef":
						if (node.Child == null) {
							success = false; return null;
						}
						// Before recursing, the child's query Path is set to this Path plus the
						// reference member, so the child resolves its fields through the
						// reference. The child runs without a prefix, and the prefix is added here
						// once when the result is a member.
						depth++;
						string priorPref = node.Child.Query.Path;
						node.Child.Query.Path = Path + "_679058750.";
						if (FileSystemSyncView.IsInitialized) {
							// A null reference gives the literal 'null' with resolved false,
							// instead of a path through the reference.
							if (((object)field as ItemSummary2)._679058750 == null) {
								resolved = false; gfield = "null";
							} else if (node.Child == null) {
								resolved = false; gfield = null;
							} else {
								if (Prefix) {
									string
									inner = node.Child.Query.GetFieldPath(field, node.Child, false, ref depth, ref resolved, out isMember, out success); if (isMember) gfield = string.Format("{0}.{1}", "_2049591891", inner); else gfield = inner;
								} else gfield = node.Child.Query.GetFieldPath(field, node.Child, false, ref depth, ref resolved, out isMember, out success);
							}
						} else {
							if (((object)field as ItemDetail2)._679058750 == null) {
								resolved = false; gfield = "null";
							} else if (node.Child == null) {
								resolved = false; gfield = null;
							} else {
								if (Prefix) {
									string
									inner = node.Child.Query.GetFieldPath(field, node.Child, false, ref depth, ref resolved, out isMember, out success); if (isMember) gfield = string.Format("{0}.{1}", "_2049591891", inner); else gfield = inner;
								} else gfield = node.Child.Query.GetFieldPath(field, node.Child, false, ref depth, ref resolved, out isMember, out success);
							}
						}
						if (!success) return null;
						return gfield;
					// Routes through _1300151266 in the same way the access identity case routes
					// through its reference member.
					case "FolderEntryRef":
						if (node.Child == null) {
							success = false; return null;
						}
						depth++;
						priorPref = node.Child.Query.Path;
						node.Child.Query.Path = Path + "_1300151266.";
						if (FileSystemSyncView.IsInitialized) {
							if (Prefix) {
								string
								inner = node.Child.Query.GetFieldPath(field, node.Child, false, ref depth, ref resolved, out isMember, out success); if (isMember) gfield = string.Format("{0}.{1}", "_2049591891", inner); else gfield = inner;
							} else gfield = node.Child.Query.GetFieldPath(field, node.Child, false, ref depth, ref resolved, out isMember, out success);
						} else {
							if (Prefix) {
								string
								inner = node.Child.Query.GetFieldPath(field, node.Child, false, ref depth, ref resolved, out isMember, out success); if (isMember) gfield = string.Format("{0}.{1}", "_2049591891", inner); else gfield = inner;
							} else gfield = node.Child.Query.GetFieldPath(field, node.Child, false, ref depth, ref resolved, out isMember, out success);
						}
						if (!success) return null;
						return gfield;
				}
				success = false;
				return "";
			}

			/// <summary>
			/// Walks the dotted Path by reflection, starting from the item: Path 'A.B.' reads
			/// item.A and then .B. With last set, only the final segment is read, directly off the
			/// item. An empty Path returns the item itself. Every segment must name a public
			/// property, and a result that is not an ItemType comes back null.
			/// </summary>
			protected ItemType
			ResolveEntity(RecordBase
			item, bool last) {
				if (Path.Trim() == "") return item as ItemType;
				string path = Path;
				string[] modes = path.TrimEnd('.').Split('.');
				object value = item;
				PropertyInfo pi;
				if (last) {
					pi = value.GetType().GetProperty(modes[modes.Length - 1]);
					value = pi.GetValue(value, null);
				} else {
					for (int i = 0; i < modes.Length; i++) {
						pi = value.GetType().GetProperty(modes[i]);
						value = pi.GetValue(value, null);
					}
				}
				return value as ItemType;
			}

			/// <summary>
			/// Builds, compiles and caches the filter for the given expression.
			/// </summary>
			public void ApplyFilter(
			FilterExpression filter) {
				ApplyFilter(filter, false);
			}

			/// <summary>
			/// Sets filterExpression, filterPredicate and Title for a filter, taking them from the
			/// static cache unless refresh is true. The cache key is the filter object itself;
			/// nullFilterKey stands for no filter because Dictionary keys cannot be null.
			/// </summary>
			public void ApplyFilter(
			FilterExpression filter, bool refresh) {
				requestedFilter = filter;
				ArrayList cached;
				FilterExpression key = filter != null ? filter : nullFilterKey;
				if (refresh || !filterCache.TryGetValue(
				key, out cached)) {
					cached = new ArrayList();
					Expression<Func<ItemType, bool>>
					otherScope;
					ParameterExpression parameter;
					Expression body;
					if (filter != null) {
						// When a base filter exists, the filter is built over its parameter,
						// because expression bodies that are combined must share the same
						// ParameterExpression.
						parameter = (baseFilter == null) ?
						Expression.Parameter(typeof(ItemType), "d") : baseFilter.Parameters[0];
						body = filter.ToExpression(parameter, out Title);
						otherScope =
						Expression.Lambda<Func<ItemType, System.Boolean>>
						(body, parameter);
					} else otherScope = null;
					if (baseFilter == null) {
						filterExpression = otherScope;
						filterPredicate = (filterExpression == null) ?
						null : filterExpression.Compile();
					} else {
						if (otherScope != null) {
							ParameterExpression baseParameter = baseFilter.Parameters[0];
							// With a base filter in place, entities whose __1267499714 is false
							// pass whatever the base filter says, and that scope test is ANDed
							// with the requested filter. With no requested filter, the scope test
							// alone becomes the filter.
							UnaryExpression notHidden = Expression.Not(
							Expression.PropertyOrField(baseParameter, "__1267499714"));
							BinaryExpression scope = Expression.OrElse(notHidden, baseFilter.Body);
							this.filterExpression = Expression.Lambda<Func<ItemType, System.Boolean>>(
							Expression.AndAlso(scope,
							otherScope.Body), baseParameter);
							filterPredicate = filterExpression.Compile();
						} else {
							ParameterExpression baseParameter = baseFilter.Parameters[0];
							UnaryExpression notHidden = Expression.Not(
							Expression.PropertyOrField(baseParameter, "__1267499714"));
							BinaryExpression scope = Expression.OrElse(notHidden, baseFilter.Body);
							this.filterExpression = Expression.Lambda<Func<ItemType, System.Boolean>>(
							scope, baseParameter);
							filterPredicate = filterExpression.Compile();
						}
					}
					// The cached entry is [expression, Title, predicate]. A refresh replaces an
					// existing entry instead of adding a duplicate key.
					cached.Add(filterExpression); cached.Add(Title); cached.Add(filterPredicate);
					if (!refresh || !filterCache.ContainsKey(key)) filterCache.Add(key, cached);
					else filterCache[key] = cached;
				} else {
					// On a cache hit, Title is restored together with the filter.
					filterExpression = cached[0] as Expression<Func<ItemType, System.Boolean>>;
					Title = cached[1] as string;
					filterPredicate = cached[2] as Func<ItemType, System.Boolean>;
				}
				appliedFilter = filter;
			}

			/// <summary>
			/// Combines the given filter into the base filter shared by all providers of this entity type.
			/// </summary>
			public static string CombineBaseFilter(FilterExpression filter) {
				if (filter == null) {
					if (filterCache != null) filterCache.Clear();
					baseFilter = null;
					baseFilterPredicate = null;
					return "";
				}
				if (filterCache != null) filterCache.Clear();
				string text;
				if (baseFilter == null) {
					ParameterExpression parameter = Expression.Parameter(typeof(ItemType), "d");
					Expression body = filter.ToExpression(
					parameter, true, out text);
					baseFilter = Expression.Lambda<Func<ItemType, System.Boolean>>
					(body, parameter);
					baseFilterPredicate = baseFilter.Compile();
				} else {
					ParameterExpression parameter = baseFilter.Parameters[0];
					Expression body = filter.ToExpression(
					parameter, true, out text);
					var combined = Expression.AndAlso(baseFilter.Body, body);
					baseFilter = Expression.Lambda<Func<ItemType, System.Boolean>>
					(combined, parameter);
					baseFilterPredicate = baseFilter.Compile();
				}
				return text;
			}

			public
			void RemoveCached(FilterExpression key) {
				// Drops one cached filter, so the next ApplyFilter for it rebuilds and recompiles
				// it.
				filterCache.Remove(key);
			}

			/// <summary>
			/// IQueryable sources get the expression, so the count can run in the query provider;
			/// other sources are counted in memory with the compiled predicate. Any exception is
			/// shown in a message box and counted as 0, which Reload turns into either an empty
			/// page or PageCount 0.
			/// </summary>
			public int
			CountItems() {
				try {
					if (filterExpression == null) {
						if (Source is IQueryable<ItemType>)
							return Source.AsQueryable().Select(d => d).Count();
						else
							return Source.Select(d => d).Count();
					} else {
						if (Source is IQueryable<ItemType>)
							return Source.AsQueryable().Select(d => d).Where(
							filterExpression).Count();
						else
							return Source.Select(d => d).Where(
							filterPredicate).Count();
					}
				} catch (Exception e) {
					MessageBox.Show(e.Message);
					return 0;
				}
			}

			public void
			InsertOnSubmit(ItemType entity) {
				if (IsWritable) {
					if (Source is System.Data.Linq.Table<ItemType>)
						(Source as Table<ItemType>).InsertOnSubmit(entity);
					else if (Source is List<ItemType>)
						(Source as List<ItemType>).Add(entity);
				}
			}

			public void
			DeleteOnSubmit(ItemType entity) {
				if (IsWritable) {
					if (Source is Table<ItemType>)
						(Source as Table<ItemType>).DeleteOnSubmit(entity);
					else if (Source is List<ItemType>)
						(Source as List<ItemType>).Remove(entity);
				}
			}

			public void
			AttachToSet(ItemType entity) {
				if (Source is EntitySet<ItemType>) {
					EntitySet<ItemType> set = Source as EntitySet<ItemType>;
					if (set.HasLoadedOrAssignedValues)
						set.Add(entity);
				}
			}

			public void
			DetachFromSet(ItemType entity) {
				if (Source is EntitySet<ItemType>) {
					EntitySet<ItemType> set = Source as EntitySet<ItemType>;
					if (set.HasLoadedOrAssignedValues)
						set.Remove(entity);
				}
			}

			/// <summary>
			/// In FileSystemSyncView.IsInitialized mode, the NoteIndex dictionary is used instead
			/// of scanning Source, except when there is a base filter and the source is IQueryable.
			/// Entities with _52993035 set are never returned, and when a base filter exists the
			/// entity must also pass it. SingleOrDefault throws when two entities share the key.
			/// </summary>
			public override ItemOptions FindByKey(string key) {
				ItemType found = default(ItemType);
				ItemSummary2 summary;
				if (baseFilter == null) {
					if (FileSystemSyncView.IsInitialized) {
						if (FileSystemVShellDataContext.Instance.NoteIndex.TryGetValue(key, out summary) && !summary._52993035) return summary;
					} else
						found = Source.Where(d => d._73495553 == key && !d._52993035).SingleOrDefault();
				} else {
					if (Source is IQueryable<ItemType>)
						found = Source.AsQueryable().Where(d => d._73495553 == key && !d._52993035).Where(baseFilter).SingleOrDefault();
					else if (FileSystemSyncView.IsInitialized) {
						if (FileSystemVShellDataContext.Instance.NoteIndex.TryGetValue(key, out summary) && !((RecordBase)summary)._52993035 && baseFilterPredicate((object)summary as ItemType)) return summary;
					} else
						found = Source.Where(d => d._73495553 == key && !d._52993035).Where(baseFilterPredicate).SingleOrDefault();
				}
				return found;
			}

			#region Filter cache
			private static FilterExpression nullFilterKey =
			new NoteFilter2();

			/// <summary>
			/// These caches and the base filter are static fields of a generic class.
			/// QueryProvider&lt;ItemSummary2&gt; and QueryProvider&lt;ItemDetail2&gt; therefore
			/// each have their own set, shared by all providers of that type.
			/// </summary>
			protected static Dictionary<FilterExpression, ArrayList>
			filterCache =
			new Dictionary<FilterExpression, ArrayList>();

			protected static Dictionary<string, ArrayList>
			keyFilterCache =
			new Dictionary<string, ArrayList>();

			protected static Expression<Func<ItemType, System.Boolean>> baseFilter = null;
			protected static Func<ItemType, System.Boolean> baseFilterPredicate =
			null;
			#endregion Filter cache
		}

		/// <summary>
		/// Query ordered by the note key.
		/// </summary>
		public class KeyOrderProvider<ItemType> :
		QueryProvider<ItemType> where ItemType : ItemOptions {
			protected string[]
			selectedNames = null;
			public KeyOrderProvider(string[] names) {
				this.selectedNames = names;
			}

			public override IQueryCopy Copy() {
				return new KeyOrderProvider<ItemType>(selectedNames) {
					ParameterExpr = this.ParameterExpr
				};
			}

			/// <summary>
			/// Builds the query for the page after lastItem. It orders by _73495553 in the
			/// direction of QueryContext.Ascending, lets the context's child node add its ordering,
			/// and adds a further ordering for each selected column not already among
			/// QueryContext.Nodes. It then keeps only entities that come after the anchor and match
			/// the current filter. Any failing step returns null with success false.
			/// </summary>
			public override IEnumerable<
			ItemType> GetItems(
			ItemOptions lastItem, out bool success) {
				IEnumerable<ItemType> Enum;
				success = true;

				if (QueryContext.Ascending) {
					if (Source is IQueryable<ItemType>)
						Enum = Source.AsQueryable().OrderBy(d => d._73495553);
					else
						Enum =
						Source.OrderBy(d => d._73495553);
				} else {
					if (Source is IQueryable<ItemType>)
						Enum = Source.AsQueryable().OrderByDescending(d => d._73495553);
					else
						Enum =
						Source.OrderByDescending(d => d._73495553);
				}
				// The child's ordering is added after the primary order, so it only breaks ties.
				if (QueryContext.Child != null) {
					QueryContext.Child.ItemAppender.ApplyOrdering<ItemType>(ref Enum, out success);
					if (!success) return null;
				}

				if (selectedNames != null && selectedNames.Length > 0) {
					var keys =
					from d in QueryContext.Columns
					where selectedNames.Contains(d.Name) select d;
					FileNode[] applied = QueryContext.Nodes;
					AppendResult appended;
					foreach (FileNode key in keys) {
						// Group-only columns and columns the context already orders by are
						// skipped, so no key is ordered twice.
						if (key.IsGroupOnly || (key.ColumnSource != null && key.ColumnSource.IsGroupOnly))
							continue;
						bool found = false;
						foreach (FileNode node in applied)
							if (node.Name == key.Name) { found = true; break; }
						if (!found) {
							key.ItemAppender.Append<ItemType>(ref Enum, QueryContext.Ascending,
							out appended, out success);
							if (!success) return null;
						}
					}
				}

				Expression<Func<ItemType, System.Boolean>>
				keyExpression = null;
				Func<ItemType, System.Boolean> keyPredicate = null;
				Func<ItemType, System.Boolean> combined = null;
				ParameterExpression parameter;
				// The key filter is built over the filter's parameter, or over a parameter kept on
				// this provider, so its body can be ANDed with the filter's body.
				if (filterExpression != null)
					parameter = filterExpression.Parameters[0];
				else {
					if (defaultParameter == null)
						defaultParameter = Expression.Parameter(typeof(ItemType), "d");
					parameter = defaultParameter;
				}

				BuildKeyFilter(lastItem, selectedNames, parameter, out keyExpression, out keyPredicate, out success);
				if (!success) return null;
				if (filterExpression != null) {
					// The expression form ANDs both bodies for IQueryable sources; the delegate
					// form calls both compiled predicates for in-memory sources.
					if (keyExpression != null) {
						keyExpression = Expression.Lambda<Func<ItemType, System.Boolean>>(Expression.AndAlso(keyExpression.Body, filterExpression.Body), parameter);
						combined = d => keyPredicate(d) && this.filterPredicate(d);
					} else {
						keyExpression = filterExpression;
						keyPredicate = filterPredicate;
					}
				}
				// With no anchor and no filter, the ordered query is left unrestricted, as for the
				// first page.
				if (keyExpression != null) {
					if (Enum is IQueryable<ItemType>)
						Enum = Enum.AsQueryable().Where(keyExpression);
					else
						Enum = Enum.Where(combined != null ? combined : keyPredicate);
				}
				return Enum;
			}
		}

		/// <summary>
		/// Query ordered by the creation time.
		/// </summary>
		public class CreateTimeOrderProvider<ItemType> : QueryProvider<ItemType> where ItemType : ItemOptions {
			protected string[]
			selectedNames = null;
			public CreateTimeOrderProvider(string[] names) {
				this.selectedNames = names;
			}

			public override IQueryCopy Copy() {
				return new CreateTimeOrderProvider<ItemType>(selectedNames) {
					ParameterExpr = this.ParameterExpr
				};
			}

			/// <summary>
			/// Follows the same steps as KeyOrderProvider.GetItems with __1124629653 as the primary
			/// order. Its selected name 'NoteID', given by BuildColumns, adds the key as a further
			/// ordering and key-filter field when the context does not already order by it, so
			/// entities with equal times still have a fixed order for the anchor.
			/// </summary>
			public override IEnumerable<
			ItemType> GetItems(
			ItemOptions lastItem, out bool success) {
				IEnumerable<ItemType> Enum;
				success = true;

				if (QueryContext.Ascending) {
					if (Source is IQueryable<ItemType>)
						Enum = Source.AsQueryable().OrderBy(d => d.__1124629653);
					else
						Enum =
						Source.OrderBy(d => d.__1124629653);
				} else {
					if (Source is IQueryable<ItemType>)
						Enum = Source.AsQueryable().OrderByDescending(d => d.__1124629653);
					else
						Enum =
						Source.OrderByDescending(d => d.__1124629653);
				}
				if (QueryContext.Child != null) {
					QueryContext.Child.ItemAppender.ApplyOrdering<ItemType>(ref Enum, out success);
					if (!success) return null;
				}

				if (selectedNames != null && selectedNames.Length > 0) {
					var keys =
					from d in QueryContext.Columns
					where selectedNames.Contains(d.Name) select d;
					FileNode[] applied = QueryContext.Nodes;
					AppendResult appended;
					foreach (FileNode key in keys) {
						if (key.IsGroupOnly || (key.ColumnSource != null && key.ColumnSource.IsGroupOnly))
							continue;
						bool found = false;
						foreach (FileNode node in applied)
							if (node.Name == key.Name) { found = true; break; }
						if (!found) {
							key.ItemAppender.Append<ItemType>(ref Enum, QueryContext.Ascending,
							out appended, out success);
							if (!success) return null;
						}
					}
				}

				Expression<Func<ItemType, System.Boolean>>
				keyExpression = null;
				Func<ItemType, System.Boolean> keyPredicate = null;
				Func<ItemType, System.Boolean> combined = null;
				ParameterExpression parameter;
				if (filterExpression != null)
					parameter = filterExpression.Parameters[0];
				else {
					if (defaultParameter == null)
						defaultParameter = Expression.Parameter(typeof(ItemType), "d");
					parameter = defaultParameter;
				}

				BuildKeyFilter(lastItem, selectedNames, parameter, out keyExpression, out keyPredicate, out success);
				if (!success) return null;
				if (filterExpression != null) {
					if (keyExpression != null) {
						keyExpression = Expression.Lambda<Func<ItemType, System.Boolean>>(Expression.AndAlso(keyExpression.Body, filterExpression.Body), parameter);
						combined = d => keyPredicate(d) && this.filterPredicate(d);
					} else {
						keyExpression = filterExpression;
						keyPredicate = filterPredicate;
					}
				}
				if (keyExpression != null) {
					if (Enum is IQueryable<ItemType>)
						Enum = Enum.AsQueryable().Where(keyExpression);
					else
						Enum = Enum.Where(combined != null ? combined : keyPredicate);
				}
				return Enum;
			}
		}

		/// <summary>
		/// Query ordered by the last modification time.
		/// </summary>
		public class
		LastModifiedOrderProvider<ItemType> : QueryProvider<ItemType> where ItemType : ItemOptions {
			protected string[]
			selectedNames = null;
			public LastModifiedOrderProvider(string[] names) {
				this.selectedNames = names;
			}

			public override IQueryCopy Copy() {
				return new LastModifiedOrderProvider<ItemType>(selectedNames) {
					ParameterExpr = this.ParameterExpr
				};
			}

			/// <summary>
			/// The primary order is __284759458, which can be null. In memory, OrderBy puts null
			/// values before all others when ascending.
			/// </summary>
			public override IEnumerable<
			ItemType> GetItems(
			ItemOptions lastItem, out bool success) {
				IEnumerable<ItemType> Enum;
				success = true;

				if (QueryContext.Ascending) {
					if (Source is IQueryable<ItemType>)
						Enum = Source.AsQueryable().OrderBy(d => d.__284759458);
					else
						Enum =
						Source.OrderBy(d => d.__284759458);
				} else {
					if (Source is IQueryable<ItemType>)
						Enum = Source.AsQueryable().OrderByDescending(d => d.__284759458);
					else
						Enum =
						Source.OrderByDescending(d => d.__284759458);
				}
				if (QueryContext.Child != null) {
					QueryContext.Child.ItemAppender.ApplyOrdering<ItemType>(ref Enum, out success);
					if (!success) return null;
				}

				if (selectedNames != null && selectedNames.Length > 0) {
					var keys =
					from d in QueryContext.Columns
					where selectedNames.Contains(d.Name) select d;
					FileNode[] applied = QueryContext.Nodes;
					AppendResult appended;
					foreach (FileNode key in keys) {
						if (key.IsGroupOnly || (key.ColumnSource != null && key.ColumnSource.IsGroupOnly))
							continue;
						bool found = false;
						foreach (FileNode node in applied)
							if (node.Name == key.Name) { found = true; break; }
						if (!found) {
							key.ItemAppender.Append<ItemType>(ref Enum, QueryContext.Ascending,
							out appended, out success);
							if (!success) return null;
						}
					}
				}

				Expression<Func<ItemType, System.Boolean>>
				keyExpression = null;
				Func<ItemType, System.Boolean> keyPredicate = null;
				Func<ItemType, System.Boolean> combined = null;
				ParameterExpression parameter;
				if (filterExpression != null)
					parameter = filterExpression.Parameters[0];
				else {
					if (defaultParameter == null)
						defaultParameter = Expression.Parameter(typeof(ItemType), "d");
					parameter = defaultParameter;
				}

				BuildKeyFilter(lastItem, selectedNames, parameter, out keyExpression, out keyPredicate, out success);
				if (!success) return null;
				if (filterExpression != null) {
					if (keyExpression != null) {
						keyExpression = Expression.Lambda<Func<ItemType, System.Boolean>>(Expression.AndAlso(keyExpression.Body, filterExpression.Body), parameter);
						combined = d => keyPredicate(d) && this.filterPredicate(d);
					} else {
						keyExpression = filterExpression;
						keyPredicate = filterPredicate;
					}
				}
				if (keyExpression != null) {
					if (Enum is IQueryable<ItemType>)
						Enum = Enum.AsQueryable().Where(keyExpression);
					else
						Enum = Enum.Where(combined != null ? combined : keyPredicate);
				}
				return Enum;
			}
		}

		/// <summary>
		/// Query ordered by the note title.
		/// </summary>
		public class
		TitleOrderProvider<ItemType> : QueryProvider<ItemType> where ItemType : ItemOptions {
			protected string[]
			selectedNames = null;
			public TitleOrderProvider(string[] names) {
				this.selectedNames = names;
			}

			public override IQueryCopy Copy() {
				return new TitleOrderProvider<ItemType>(selectedNames) {
					ParameterExpr = this.ParameterExpr
				};
			}

			/// <summary>
			/// The primary order is Title. In memory, strings are compared with the current culture
			/// through Comparer&lt;string&gt;.Default.
			/// </summary>
			public override IEnumerable<
			ItemType> GetItems(
			ItemOptions lastItem, out bool success) {
				IEnumerable<ItemType> Enum;
				success = true;

				if (QueryContext.Ascending) {
					if (Source is IQueryable<ItemType>)
						Enum = Source.AsQueryable().OrderBy(d => d.Title);
					else
						Enum =
						Source.OrderBy(d => d.Title);
				} else {
					if (Source is IQueryable<ItemType>)
						Enum = Source.AsQueryable().OrderByDescending(d => d.Title);
					else
						Enum =
						Source.OrderByDescending(d => d.Title);
				}
				if (QueryContext.Child != null) {
					QueryContext.Child.ItemAppender.ApplyOrdering<ItemType>(ref Enum, out success);
					if (!success) return null;
				}

				if (selectedNames != null && selectedNames.Length > 0) {
					var keys =
					from d in QueryContext.Columns
					where selectedNames.Contains(d.Name) select d;
					FileNode[] applied = QueryContext.Nodes;
					AppendResult appended;
					foreach (FileNode key in keys) {
						if (key.IsGroupOnly || (key.ColumnSource != null && key.ColumnSource.IsGroupOnly))
							continue;
						bool found = false;
						foreach (FileNode node in applied)
							if (node.Name == key.Name) { found = true; break; }
						if (!found) {
							key.ItemAppender.Append<ItemType>(ref Enum, QueryContext.Ascending,
							out appended, out success);
							if (!success) return null;
						}
					}
				}

				Expression<Func<ItemType, System.Boolean>>
				keyExpression = null;
				Func<ItemType, System.Boolean> keyPredicate = null;
				Func<ItemType, System.Boolean> combined = null;
				ParameterExpression parameter;
				if (filterExpression != null)
					parameter = filterExpression.Parameters[0];
				else {
					if (defaultParameter == null)
						defaultParameter = Expression.Parameter(typeof(ItemType), "d");
					parameter = defaultParameter;
				}

				BuildKeyFilter(lastItem, selectedNames, parameter, out keyExpression, out keyPredicate, out success);
				if (!success) return null;
				if (filterExpression != null) {
					if (keyExpression != null) {
						keyExpression = Expression.Lambda<Func<ItemType, System.Boolean>>(Expression.AndAlso(keyExpression.Body, filterExpression.Body), parameter);
						combined = d => keyPredicate(d) && this.filterPredicate(d);
					} else {
						keyExpression = filterExpression;
						keyPredicate = filterPredicate;
					}
				}
				if (keyExpression != null) {
					if (Enum is IQueryable<ItemType>)
						Enum = Enum.AsQueryable().Where(keyExpression);
					else
						Enum = Enum.Where(combined != null ? combined : keyPredicate);
				}
				return Enum;
			}
		}

		/// <summary>
		/// Query that projects the source through the sort keys of its context and the given nodes.
		/// </summary>
		public class
		ProjectionProvider<ItemType> : QueryProvider<ItemType> where ItemType : ItemOptions {
			public override string TemplateKey {
				get {
					return "_1002608188";
				}
			}
			public override string StyleKey {
				get {
					return "__981512294";
				}
			}

			protected FileNode[]
			selectedNames = null;
			public ProjectionProvider(FileNode[] names) {
				this.selectedNames = names;
			}

			public override IQueryCopy Copy() {
				return new ProjectionProvider<ItemType>(selectedNames) {
					ParameterExpr = this.ParameterExpr
				};
			}

			/// <summary>
			/// Starts unordered and lets the context node's own sort key build the ordering, so the
			/// order comes from that key, including a key that reaches through a reference. The
			/// appender's child then adds its ordering, and each node given to the constructor adds
			/// one more; their names become the key-filter fields.
			/// </summary>
			public override IEnumerable<
			ItemType> GetItems(
			ItemOptions lastItem, out bool success) {
				IEnumerable<ItemType> Enum;
				AppendResult appended;
				success = true;
				if (QueryContext.Ascending) {
					if (Source is IQueryable<ItemType>)
						Enum = Source.AsQueryable().Select(d => d);
					else
						Enum =
						Source.Select(d => d);
				} else {
					if (Source is IQueryable<ItemType>)
						Enum = Source.AsQueryable().Select(d => d);
					else
						Enum =
						Source.Select(d => d);
				}
				// Append returns the key that actually ordered the query. For a reference key this
				// is the key at the end of its chain, and its child continues from there.
				QueryContext.ItemAppender.Append<ItemType>(ref Enum, QueryContext.Ascending, out appended, out success);
				if (!success) return null;
				if (appended != null && appended.Child != null) {
					appended.Child.ApplyOrdering<ItemType>(ref Enum, out success);
					if (!success) return null;
				}
				if (selectedNames != null && selectedNames.Length > 0)
					foreach (FileNode key in selectedNames) {
						key.ItemAppender.Append<ItemType>(ref Enum, QueryContext.Ascending,
						out appended, out success);
						if (!success) return null;
					}
				Expression<Func<ItemType, System.Boolean>>
				keyExpression = null;
				Func<ItemType, System.Boolean> keyPredicate = null;
				Func<ItemType, System.Boolean> combined = null;
				ParameterExpression parameter;
				if (filterExpression != null)
					parameter = filterExpression.Parameters[0];
				else {
					if (defaultParameter == null)
						defaultParameter = Expression.Parameter(typeof(ItemType), "d");
					parameter = defaultParameter;
				}

				List<string> modes = new List<string>();
				if (selectedNames != null) foreach (FileNode m in selectedNames) modes.Add(m.Name);
				BuildKeyFilter(lastItem, modes.ToArray(), parameter, out keyExpression, out keyPredicate, out success);
				if (!success) return null;
				if (filterExpression != null) {
					if (keyExpression != null) {
						keyExpression = Expression.Lambda<Func<ItemType, System.Boolean>>(Expression.AndAlso(keyExpression.Body, filterExpression.Body), parameter);
						combined = d => keyPredicate(d) && this.filterPredicate(d);
					} else {
						keyExpression = filterExpression;
						keyPredicate = filterPredicate;
					}
				}
				if (keyExpression != null) {
					if (Enum is IQueryable<ItemType>)
						Enum = Enum.AsQueryable().Where(keyExpression);
					else
						Enum = Enum.Where(combined != null ? combined : keyPredicate);
				}
				return Enum;
			}
		}

		/// <summary>
		/// Query that orders the source through a related entity of its context and the given nodes.
		/// </summary>
		public class
		RelatedFieldProvider<ItemType> : QueryProvider<ItemType> where ItemType : ItemOptions {
			public override string TemplateKey {
				get {
					return "_1508652526";
				}
			}
			public override string StyleKey {
				get {
					return "__981512294";
				}
			}

			protected FileNode[]
			selectedNames = null;
			public RelatedFieldProvider(FileNode[] names) {
				this.selectedNames = names;
			}

			public override IQueryCopy Copy() {
				return new RelatedFieldProvider<ItemType>(selectedNames) {
					ParameterExpr = this.ParameterExpr
				};
			}

			/// <summary>
			/// Builds its query with the same steps as ProjectionProvider.GetItems.
			/// </summary>
			public override IEnumerable<
			ItemType> GetItems(
			ItemOptions lastItem, out bool success) {
				IEnumerable<ItemType> Enum;
				AppendResult appended;
				success = true;
				if (QueryContext.Ascending) {
					if (Source is IQueryable<ItemType>)
						Enum = Source.AsQueryable().Select(d => d);
					else
						Enum =
						Source.Select(d => d);
				} else {
					if (Source is IQueryable<ItemType>)
						Enum = Source.AsQueryable().Select(d => d);
					else
						Enum =
						Source.Select(d => d);
				}
				QueryContext.ItemAppender.Append<ItemType>(ref Enum, QueryContext.Ascending, out appended, out success);
				if (!success) return null;
				if (appended != null && appended.Child != null) {
					appended.Child.ApplyOrdering<ItemType>(ref Enum, out success);
					if (!success) return null;
				}
				if (selectedNames != null && selectedNames.Length > 0)
					foreach (FileNode key in selectedNames) {
						key.ItemAppender.Append<ItemType>(ref Enum, QueryContext.Ascending,
						out appended, out success);
						if (!success) return null;
					}
				Expression<Func<ItemType, System.Boolean>>
				keyExpression = null;
				Func<ItemType, System.Boolean> keyPredicate = null;
				Func<ItemType, System.Boolean> combined = null;
				ParameterExpression parameter;
				if (filterExpression != null)
					parameter = filterExpression.Parameters[0];
				else {
					if (defaultParameter == null)
						defaultParameter = Expression.Parameter(typeof(ItemType), "d");
					parameter = defaultParameter;
				}

				List<string> modes = new List<string>();
				if (selectedNames != null) foreach (FileNode m in selectedNames) modes.Add(m.Name);
				BuildKeyFilter(lastItem, modes.ToArray(), parameter, out keyExpression, out keyPredicate, out success);
				if (!success) return null;
				if (filterExpression != null) {
					if (keyExpression != null) {
						keyExpression = Expression.Lambda<Func<ItemType, System.Boolean>>(Expression.AndAlso(keyExpression.Body, filterExpression.Body), parameter);
						combined = d => keyPredicate(d) && this.filterPredicate(d);
					} else {
						keyExpression = filterExpression;
						keyPredicate = filterPredicate;
					}
				}
				if (keyExpression != null) {
					if (Enum is IQueryable<ItemType>)
						Enum = Enum.AsQueryable().Where(keyExpression);
					else
						Enum = Enum.Where(combined != null ? combined : keyPredicate);
				}
				return Enum;
			}
		}

		/// <summary>
		/// Sort key on the note key.
		/// </summary>
		public class
		NoteIdSortKey<ItemType> : AppendResult {
			public NoteIdSortKey() {
			}

			public NoteIdSortKey
			(bool isFileAttribute, bool
			isSet, bool isNegated) {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}

			public NoteIdSortKey
			(bool isFileAttribute, bool
			isSet, bool isRequired, bool isNegated) {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}

			public override AppendResult
			CreateNew() {
				return new NoteIdSortKey<ItemType>();
			}

			public override System.String Name {
				get {
					return "NoteID";
				}
			}

			public override System.String Property {
				get {
					return "_73495553";
				}
			}

			public override AppendResult Next {
				get {
					return null;
				}
				set {
				}
			}

			/// <summary>
			/// Orders by this key, then applies the child's ordering. The result is this key, so
			/// the chain continues with this.Child.
			/// </summary>
			public override void
			ApplyOrdering<T>(
			ref IEnumerable<T> Enum, out bool success) {
				AppendResult
				next;
				this.Append<T>(ref Enum, out next, out success);
				if (next.Child != null && success)
					next.Child.ApplyOrdering<T>(
					ref Enum, out success);
			}

			public override void
			Append<T>(
			ref IEnumerable<T> Enum, out
			AppendResult result, out bool success)
			{
				Append<T>(ref Enum, null, out
				result, out success);
			}

			/// <summary>
			/// Orders by _73495553, with DefaultAscending deciding when no direction is given. When
			/// a reference key has left a member source in SortContext, the member is read off that
			/// source, so the ordering uses the referenced entity's key.
			/// </summary>
			public override void
			Append<T>(
			ref IEnumerable<T> Enum,
			bool? ascending, out
			AppendResult result, out bool success)
			{
				result = this;
				success = true;
				System.Boolean isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
				Expression<Func<
				T, System.String>> keySelector;
				ParameterExpression parameter;
				// The lambda's parameter is typed ItemType, so the cast to Expression<Func<T,
				// string>> succeeds only when T is ItemType. Otherwise keySelector is null and
				// Compile throws.
				if (SortContext.CachedParameter == null)
					parameter = Expression.Parameter(typeof(ItemType), "d");
				else
					parameter = SortContext.CachedParameter;

				Func<T,
				System.String> compiled;
				if (SortContext.CachedMemberSource == null) {
					MemberExpression member =
					Expression.PropertyOrField(parameter, "_73495553");
					keySelector = Expression.Lambda(member, parameter)
					as Expression<Func<T,
					System.String>>;
				} else {
					MemberExpression member =
					Expression.PropertyOrField(SortContext.CachedMemberSource, "_73495553");
					keySelector = Expression.Lambda(member, parameter) as Expression<Func<T,
					System.String>>;
				}
				compiled = keySelector.Compile();
				// The ordering is added as ThenBy only when the query's last operator was itself
				// an ordering. A queryable such as EnumerableQuery can implement IOrderedQueryable
				// without having been ordered, so the expression's own type decides. Otherwise a
				// new OrderBy starts the ordering, and in-memory sequences use the compiled
				// delegate.
				if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>)) {
					if (isAscending) {
						Enum = (Enum as IOrderedQueryable<T>).ThenBy(keySelector);
					}
					else Enum =
					(Enum as IOrderedQueryable<T>).ThenByDescending(keySelector);
				} else if (Enum is IQueryable<T>) {
					if (isAscending)
						Enum = (Enum as IQueryable<T>).OrderBy(keySelector);
					else
						Enum =
						(Enum as IQueryable<T>).OrderByDescending(keySelector);
				} else if
				(Enum is IOrderedEnumerable<T>) {
					if (isAscending) {
						Enum = (Enum as IOrderedEnumerable<T>).ThenBy(compiled);
					}
					else Enum =
					(Enum as IOrderedEnumerable<T>).ThenByDescending(compiled);
				} else
				{ if (isAscending) Enum = Enum.OrderBy(compiled); else Enum = Enum.OrderByDescending(compiled); }
			}

			/// <summary>
			/// Called by reference keys. source is the expression for the referenced entity, and
			/// the parameter is stored in SortContext for this key's later calls.
			/// </summary>
			public override void
			Append<T>(
			ParameterExpression parameter,
			Expression source,
			ref IEnumerable<T> Enum, bool? ascending, out
			AppendResult result, out bool success)
			{
				result = this;
				success = true;
				System.Boolean isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
				SortContext.CachedParameter = parameter;
				Expression<Func<T,
				System.String>> keySelector = (Expression.Lambda(
				Expression.PropertyOrField(source, "_73495553"), parameter) as Expression<Func<T,
				System.String>>);
				Func<T, System.String> field = keySelector.Compile();
				if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>)) {
					if (isAscending) {
						Enum = (Enum as IOrderedQueryable<T>).ThenBy(keySelector);
					}
					else Enum =
					(Enum as IOrderedQueryable<T>).ThenByDescending(keySelector);
				} else if (Enum is IQueryable<T>) {
					if (isAscending)
						Enum = (Enum as IQueryable<T>).OrderBy(keySelector);
					else
						Enum =
						(Enum as IQueryable<T>).OrderByDescending(keySelector);
				} else if
				(Enum is IOrderedEnumerable<T>) {
					if (isAscending) {
						Enum = (Enum as IOrderedEnumerable<T>).ThenBy(field);
					}
					else Enum =
					(Enum as IOrderedEnumerable<T>).ThenByDescending(field);
				} else
				{ if (isAscending) Enum = Enum.OrderBy(field); else Enum = Enum.OrderByDescending(field); }
			}

			/// <summary>
			/// Offers the other keys of this entity as alternatives: creation time, last
			/// modification and title, plus the two reference keys in
			/// FileSystemSyncView.IsInitialized mode. When default sorting is enabled, each
			/// alternative has it enabled too, and the first GroupMarker among ColumnSource.Columns
			/// is appended.
			/// </summary>
			protected override void BuildItems()
			{
				List<AppendResult>
				selection = new List<AppendResult>(new AppendResult[]{
				   new
				   CreateTimeSortKey<ItemType>(false, false, false, false),
				   new
				   LastModifiedSortKey<ItemType>(true, true, false, false),
				   new
				   TitleSortKey<ItemType>(true, false, false, false)});
				AppendResult key;
				if (FileSystemSyncView.IsInitialized) {
					selection.AddRange(new AppendResult[]{
					   new
					   AccessIdentityRefSortKey<ItemType>(true, false, false),
					   new
					   FolderEntryRefSortKey<ItemType>(false, false, false)});
				}
				if (!DisableDefaultSort) {
					foreach (AppendResult gtKey in selection) {
						key = gtKey;
						key.DisableDefaultSort = false;
					}
					if (ColumnSource != null) {
						foreach (
						AppendResult k in
						ColumnSource.Columns) {
							key = k;
							if (key is GroupMarker) {
								selection.Add(key);
								break;
							}
						}
					}
				}
				Items = selection.ToArray();
			}
		}

		/// <summary>
		/// Sort key on the creation time.
		/// </summary>
		public class
		CreateTimeSortKey<ItemType> :
		AppendResult {
			public CreateTimeSortKey() {
			}

			public CreateTimeSortKey
			(bool isFileAttribute, bool
			isSet, bool isNegated) {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}

			public CreateTimeSortKey
			(bool isFileAttribute, bool
			isSet, bool isRequired, bool isNegated) {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}

			public override AppendResult
			CreateNew() {
				return new CreateTimeSortKey<ItemType>();
			}

			public override
			System.String Name {
				get {
					return "CreateTime";
				}
			}
			public override
			System.String Property {
				get {
					return "__1124629653";
				}
			}
			public override
			AppendResult Next {
				get {
					return null;
				}
				set {
				}
			}

			public override void
			ApplyOrdering<T>(
			ref IEnumerable<T> Enum, out bool success)
			{
				AppendResult
				next;
				this.Append<T>(ref Enum, out next, out success);
				if (next.Child != null && success)
					next.Child.ApplyOrdering<T>(
					ref Enum, out success);
			}

			public override void
			Append<T>(
			ref IEnumerable<T> Enum, out
			AppendResult result, out bool success)
			{
				Append<T>(ref Enum, null, out
				result, out success);
			}

			/// <summary>
			/// The same as NoteIdSortKey.Append, using the DateTime member __1124629653.
			/// </summary>
			public override void
			Append<T>(
			ref IEnumerable<T> Enum,
			bool? ascending, out
			AppendResult result, out bool success)
			{
				result = this;
				success = true;
				System.Boolean isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
				Expression<Func<
				T, DateTime>> keySelector;
				ParameterExpression parameter;
				if (SortContext.CachedParameter == null)
					parameter = Expression.Parameter(typeof(ItemType), "d");
				else
					parameter = SortContext.CachedParameter;

				Func<T,
				System.DateTime> compiled;
				if (SortContext.CachedMemberSource == null) {
					MemberExpression member =
					Expression.PropertyOrField(parameter, "__1124629653");
					keySelector = Expression.Lambda(member, parameter)
					as Expression<Func<T,
					System.DateTime>>;
				} else {
					MemberExpression member =
					Expression.PropertyOrField(SortContext.CachedMemberSource, "__1124629653");
					keySelector = Expression.Lambda(member, parameter) as Expression<Func<T,
					System.DateTime>>;
				}
				compiled = keySelector.Compile();
				if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>)) {
					if (isAscending) {
						Enum = (Enum as IOrderedQueryable<T>).ThenBy(keySelector);
					}
					else Enum =
					(Enum as IOrderedQueryable<T>).ThenByDescending(keySelector);
				} else if (Enum is IQueryable<T>) {
					if (isAscending)
						Enum = (Enum as IQueryable<T>).OrderBy(keySelector);
					else
						Enum =
						(Enum as IQueryable<T>).OrderByDescending(keySelector);
				} else if
				(Enum is IOrderedEnumerable<T>) {
					if (isAscending) {
						Enum = (Enum as IOrderedEnumerable<T>).ThenBy(compiled);
					}
					else Enum =
					(Enum as IOrderedEnumerable<T>).ThenByDescending(compiled);
				} else
				{ if (isAscending) Enum = Enum.OrderBy(compiled); else Enum = Enum.OrderByDescending(compiled); }
			}

			public override void Append<T>(
			ParameterExpression parameter,
			Expression source,
			ref IEnumerable<T> Enum, bool? ascending, out
			AppendResult result, out bool success)
			{
				result = this;
				success = true;
				System.Boolean isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
				SortContext.CachedParameter = parameter;
				Expression<Func<T,
				System.DateTime>> keySelector = (Expression.Lambda(
				Expression.PropertyOrField(source, "__1124629653"), parameter) as Expression<Func<T,
				System.DateTime>>);
				Func<T, System.DateTime> field = keySelector.Compile();
				if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>)) {
					if (isAscending) {
						Enum = (Enum as IOrderedQueryable<T>).ThenBy(keySelector);
					}
					else Enum =
					(Enum as IOrderedQueryable<T>).ThenByDescending(keySelector);
				} else if (Enum is IQueryable<T>) {
					if (isAscending)
						Enum = (Enum as IQueryable<T>).OrderBy(keySelector);
					else
						Enum =
						(Enum as IQueryable<T>).OrderByDescending(keySelector);
				} else if
				(Enum is IOrderedEnumerable<T>) {
					if (isAscending) {
						Enum = (Enum as IOrderedEnumerable<T>).ThenBy(field);
					}
					else Enum =
					(Enum as IOrderedEnumerable<T>).ThenByDescending(field);
				} else
				{ if (isAscending) Enum = Enum.OrderBy(field); else Enum = Enum.OrderByDescending(field); }
			}

			/// <summary>
			/// The alternatives are the key, last modification and title, plus the reference keys
			/// in FileSystemSyncView.IsInitialized mode.
			/// </summary>
			protected override void BuildItems()
			{
				List<AppendResult>
				selection = new List<AppendResult>(new AppendResult[]{
				   new
				   NoteIdSortKey<ItemType>(false, false, false, false),
				   new
				   LastModifiedSortKey<ItemType>(true, true, false, false),
				   new
				   TitleSortKey<ItemType>(true, false, false, false)});
				AppendResult key;
				if (FileSystemSyncView.IsInitialized) {
					selection.AddRange(new AppendResult[]{
					   new
					   AccessIdentityRefSortKey<ItemType>(true, false, false),
					   new
					   FolderEntryRefSortKey<ItemType>(false, false, false)});
				}
				if (!DisableDefaultSort) {
					foreach (AppendResult gtKey in selection) {
						key = gtKey;
						key.DisableDefaultSort = false;
					}
					if (ColumnSource != null) {
						foreach (
						AppendResult k in
						ColumnSource.Columns) {
							key = k;
							if (key is GroupMarker) {
								selection.Add(key);
								break;
							}
						}
					}
				}
				Items = selection.ToArray();
			}
		}

		/// <summary>
		/// Sort key on the last modification time.
		/// </summary>
		public class
		LastModifiedSortKey<ItemType> :
		AppendResult {
			public LastModifiedSortKey() {
			}

			public LastModifiedSortKey
			(bool isFileAttribute, bool
			isSet, bool isNegated) {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}

			public LastModifiedSortKey
			(bool isFileAttribute, bool
			isSet, bool isRequired, bool isNegated) {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}

			public override AppendResult
			CreateNew() {
				return new LastModifiedSortKey<ItemType>();
			}

			public override
			System.String Name {
				get {
					return "LastModified";
				}
			}

			public override
			System.String Property {
				get {
					return "__284759458";
				}
			}

			public override
			AppendResult Next {
				get {
					return null;
				}
				set {
				}
			}

			public override void
			ApplyOrdering<T>(
			ref IEnumerable<T> Enum, out bool success)
			{
				AppendResult
				next;
				this.Append<T>(ref Enum, out next, out success);
				if (next.Child != null && success)
					next.Child.ApplyOrdering<T>(
					ref Enum, out success);
			}

			public override void
			Append<T>(
			ref IEnumerable<T> Enum, out
			AppendResult result, out bool success)
			{
				Append<T>(ref Enum, null, out
				result, out success);
			}

			/// <summary>
			/// Orders by the nullable __284759458. Its key selector is typed
			/// Nullable&lt;DateTime&gt;, so, as for the other keys, the cast needs T to be
			/// ItemType.
			/// </summary>
			public override void
			Append<T>(
			ref IEnumerable<T> Enum,
			bool? ascending, out
			AppendResult result, out bool success)
			{
				result = this;
				success = true;
				System.Boolean isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
				Expression<Func<
				T, System.Nullable<System.DateTime>>> keySelector;
				ParameterExpression parameter;
				if (SortContext.CachedParameter == null)
					parameter = Expression.Parameter(typeof(ItemType), "d");
				else
					parameter = SortContext.CachedParameter;

				Func<T,
				System.Nullable<System.DateTime>> compiled;
				if (SortContext.CachedMemberSource == null) {
					MemberExpression member =
					Expression.PropertyOrField(parameter, "__284759458");
					keySelector = Expression.Lambda(member, parameter)
					as Expression<Func<T,
					System.Nullable<System.DateTime>>>;
				} else {
					MemberExpression member =
					Expression.PropertyOrField(SortContext.CachedMemberSource, "__284759458");
					keySelector = Expression.Lambda(member, parameter) as Expression<Func<T,
					System.Nullable<System.DateTime>>>;
				}
				compiled = keySelector.Compile();
				if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>)) {
					if (isAscending) {
						Enum = (Enum as IOrderedQueryable<T>).ThenBy(keySelector);
					}
					else Enum =
					(Enum as IOrderedQueryable<T>).ThenByDescending(keySelector);
				} else if (Enum is IQueryable<T>) {
					if (isAscending)
						Enum = (Enum as IQueryable<T>).OrderBy(keySelector);
					else
						Enum =
						(Enum as IQueryable<T>).OrderByDescending(keySelector);
				} else if
				(Enum is IOrderedEnumerable<T>) {
					if (isAscending) {
						Enum = (Enum as IOrderedEnumerable<T>).ThenBy(compiled);
					}
					else Enum =
					(Enum as IOrderedEnumerable<T>).ThenByDescending(compiled);
				} else
				{ if (isAscending) Enum = Enum.OrderBy(compiled); else Enum = Enum.OrderByDescending(compiled); }
			}

			public override void Append<T>(
			ParameterExpression parameter,
			Expression source,
			ref IEnumerable<T> Enum, bool? ascending, out
			AppendResult result, out bool success)
			{
				result = this;
				success = true;
				System.Boolean isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
				SortContext.CachedParameter = parameter;
				Expression<Func<T,
				System.Nullable<System.DateTime>>> keySelector = (Expression.Lambda(
				Expression.PropertyOrField(source, "__284759458"), parameter) as Expression<Func<T,
				System.Nullable<System.DateTime>>>);
				Func<T, System.Nullable<System.DateTime>> field = keySelector.Compile();
				if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>)) {
					if (isAscending) {
						Enum = (Enum as IOrderedQueryable<T>).ThenBy(keySelector);
					}
					else Enum =
					(Enum as IOrderedQueryable<T>).ThenByDescending(keySelector);
				} else if (Enum is IQueryable<T>) {
					if (isAscending)
						Enum = (Enum as IQueryable<T>).OrderBy(keySelector);
					else
						Enum =
						(Enum as IQueryable<T>).OrderByDescending(keySelector);
				} else if
				(Enum is IOrderedEnumerable<T>) {
					if (isAscending) {
						Enum = (Enum as IOrderedEnumerable<T>).ThenBy(field);
					}
					else Enum =
					(Enum as IOrderedEnumerable<T>).ThenByDescending(field);
				} else
				{ if (isAscending) Enum = Enum.OrderBy(field); else Enum = Enum.OrderByDescending(field); }
			}

			/// <summary>
			/// The alternatives are the key, creation time and title, plus the reference keys in
			/// FileSystemSyncView.IsInitialized mode.
			/// </summary>
			protected override void BuildItems()
			{
				List<AppendResult>
				selection = new List<AppendResult>(new AppendResult[]{
				   new
				   NoteIdSortKey<ItemType>(false, false, false, false),
				   new
				   CreateTimeSortKey<ItemType>(false, false, false, false),
				   new
				   TitleSortKey<ItemType>(true, false, false, false)});
				AppendResult key;
				if (FileSystemSyncView.IsInitialized) {
					selection.AddRange(new AppendResult[]{
					   new
					   AccessIdentityRefSortKey<ItemType>(true, false, false),
					   new
					   FolderEntryRefSortKey<ItemType>(false, false, false)});
				}
				if (!DisableDefaultSort) {
					foreach (AppendResult gtKey in selection) {
						key = gtKey;
						key.DisableDefaultSort = false;
					}
					if (ColumnSource != null) {
						foreach (
						AppendResult k in
						ColumnSource.Columns) {
							key = k;
							if (key is GroupMarker) {
								selection.Add(key);
								break;
							}
						}
					}
				}
				Items = selection.ToArray();
			}
		}

		/// <summary>
		/// Sort key on the note title.
		/// </summary>
		public class
		TitleSortKey<ItemType> :
		AppendResult {
			public TitleSortKey() {
			}

			public TitleSortKey
			(bool isFileAttribute, bool
			isSet, bool isNegated) {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}

			public TitleSortKey
			(bool isFileAttribute, bool
			isSet, bool isRequired, bool isNegated) {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}

			public override AppendResult
			CreateNew() {
				return new TitleSortKey<ItemType>();
			}

			public override System.String Name {
				get {
					return "Title";
				}
			}
			/// <summary>
			/// Property names the member used for ordering; for this key it is the same as Name.
			/// </summary>
			public override System.String Property {
				get {
					return "Title";
				}
			}
			public override AppendResult Next {
				get {
					return null;
				}
				set {
				}
			}

			public override void
			ApplyOrdering<T>(
			ref IEnumerable<T> Enum, out bool success) {
				AppendResult next;
				this.Append<T>(ref Enum, out next, out success);
				if (next.Child != null && success)
					next.Child.ApplyOrdering<T>(
					ref Enum, out success);
			}

			public override void
			Append<T>(
			ref IEnumerable<T> Enum, out
			AppendResult result, out bool success)
			{
				Append<T>(ref Enum, null, out
				result, out success);
			}

			public override void
			Append<T>(
			ref IEnumerable<T> Enum,
			bool? ascending, out
			AppendResult result, out bool success)
			{
				result = this;
				success = true;
				System.Boolean isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
				Expression<Func<
				T, System.String>> keySelector;
				ParameterExpression parameter;
				if (SortContext.CachedParameter == null)
					parameter = Expression.Parameter(typeof(ItemType), "d");
				else
					parameter = SortContext.CachedParameter;

				Func<T,
				System.String> compiled;
				if (SortContext.CachedMemberSource == null) {
					MemberExpression member =
					Expression.PropertyOrField(parameter, "Title");
					keySelector = Expression.Lambda(member, parameter)
					as Expression<Func<T,
					System.String>>;
				} else {
					MemberExpression member =
					Expression.PropertyOrField(SortContext.CachedMemberSource, "Title");
					keySelector = Expression.Lambda(member, parameter) as Expression<Func<T,
					System.String>>;
				}
				compiled = keySelector.Compile();
				if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>)) {
					if (isAscending) {
						Enum = (Enum as IOrderedQueryable<T>).ThenBy(keySelector);
					}
					else Enum =
					(Enum as IOrderedQueryable<T>).ThenByDescending(keySelector);
				} else if (Enum is IQueryable<T>) {
					if (isAscending)
						Enum = (Enum as IQueryable<T>).OrderBy(keySelector);
					else
						Enum =
						(Enum as IQueryable<T>).OrderByDescending(keySelector);
				} else if
				(Enum is IOrderedEnumerable<T>) {
					if (isAscending) {
						Enum = (Enum as IOrderedEnumerable<T>).ThenBy(compiled);
					}
					else Enum =
					(Enum as IOrderedEnumerable<T>).ThenByDescending(compiled);
				} else
				{ if (isAscending) Enum = Enum.OrderBy(compiled); else Enum = Enum.OrderByDescending(compiled); }
			}

			public override void
			Append<T>(
			ParameterExpression parameter,
			Expression source,
			ref IEnumerable<T> Enum, bool? ascending, out
			AppendResult result, out bool success)
			{
				result = this;
				success = true;
				System.Boolean isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
				SortContext.CachedParameter = parameter;
				Expression<Func<T,
				System.String>> keySelector = (Expression.Lambda(
				Expression.PropertyOrField(source, "Title"), parameter) as Expression<Func<T,
				System.String>>);
				Func<T, System.String> field = keySelector.Compile();
				if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>)) {
					if (isAscending) {
						Enum = (Enum as IOrderedQueryable<T>).ThenBy(keySelector);
					}
					else Enum =
					(Enum as IOrderedQueryable<T>).ThenByDescending(keySelector);
				} else if (Enum is IQueryable<T>) {
					if (isAscending)
						Enum = (Enum as IQueryable<T>).OrderBy(keySelector);
					else
						Enum =
						(Enum as IQueryable<T>).OrderByDescending(keySelector);
				} else if
				(Enum is IOrderedEnumerable<T>) {
					if (isAscending) {
						Enum = (Enum as IOrderedEnumerable<T>).ThenBy(field);
					}
					else Enum =
					(Enum as IOrderedEnumerable<T>).ThenByDescending(field);
				} else
				{ if (isAscending) Enum = Enum.OrderBy(field); else Enum = Enum.OrderByDescending(field); }
			}

			/// <summary>
			/// The alternatives are the key, creation time and last modification, plus the
			/// reference keys in FileSystemSyncView.IsInitialized mode.
			/// </summary>
			protected override void BuildItems()
			{
				List<AppendResult>
				selection = new List<AppendResult>(new AppendResult[]{
				   new
				   NoteIdSortKey<ItemType>(false, false, false, false),
				   new
				   CreateTimeSortKey<ItemType>(false, false, false, false),
				   new
				   LastModifiedSortKey<ItemType>(true, true, false, false)});
				AppendResult key;
				if (FileSystemSyncView.IsInitialized) {
					selection.AddRange(new AppendResult[]{
					   new
					   AccessIdentityRefSortKey<ItemType>(true, false, false),
					   new
					   FolderEntryRefSortKey<ItemType>(false, false, false)});
				}
				if (!DisableDefaultSort) {
					foreach (AppendResult gtKey in selection) {
						key = gtKey;
						key.DisableDefaultSort = false;
					}
					if (ColumnSource != null) {
						foreach (
						AppendResult k in
						ColumnSource.Columns) {
							key = k;
							if (key is GroupMarker) {
								selection.Add(key);
								break;
							}
						}
					}
				}
				Items = selection.ToArray();
			}
		}

		/// <summary>
		/// Sort key that orders through the access identity of the note.
		/// </summary>
		public class
		AccessIdentityRefSortKey<ItemType> :
		AppendResult {
			/// <summary>
			/// Next is the key of the referenced entity that does the ordering. Without it, every
			/// Append leaves the query unchanged and returns a null result.
			/// </summary>
			private AppendResult
			next = null;
			protected ColumnFilterHost columnHost = null;

			/// <summary>
			/// Group-only: it never orders by a value of its own and only routes Next through the
			/// reference.
			/// </summary>
			public
			AccessIdentityRefSortKey() {
				IsGroupOnly = true;
				DisableDefaultSort = false;
			}

			public
			AccessIdentityRefSortKey
			(bool isFileAttribute, bool
			isSet, bool isNegated) {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsGroupOnly = true;
				IsNegated = isNegated;
				DisableDefaultSort = false;
			}

			public
			override
			AppendResult CreateNew() {
				return new AccessIdentityRefSortKey<ItemType>();
			}

			/// <summary>
			/// The copy shares the same column host instead of building a new one.
			/// </summary>
			public override
			AppendResult Copy() {
				AppendResult a = base.Copy();
				(a as AccessIdentityRefSortKey<ItemType>).columnHost = this.columnHost;
				return a;
			}

			public
			override
			System.String Name {
				get {
					return "AccessIdentityRef";
				}
			}
			public
			override
			System.String Property {
				get {
					return "_679058750";
				}
			}
			public
			override
			AppendResult Next {
				get {
					return next;
				}
				set {
					next = value;
				}
			}

			public override void
			ApplyOrdering<T>(
			ref IEnumerable<T> Enum, out bool success) {
				AppendResult result;
				this.Append<T>(ref Enum, out result, out success);
				if (success && result != null && result.Child != null)
					result.Child.ApplyOrdering<T>(
					ref Enum, out success);
			}

			public override void Append<T>(
			ref IEnumerable<T
			> Enum, out AppendResult
			result, out bool success)
			{
				Append<T>(ref Enum, null, out
				result, out success);
			}

			/// <summary>
			/// Builds d._679058750, or that member on a source already held in SortContext, and
			/// hands it to Next as its member source. With a TitleSortKey as Next, the query is
			/// ordered by d._679058750.Title.
			/// </summary>
			public override void
			Append<T>(
			ref IEnumerable<T> Enum,
			bool? ascending, out
			AppendResult result, out bool success)
			{
				success = true;
				result = null;
				if (Next != null) {
					Expression member;
					ParameterExpression parameter;
					if (SortContext.CachedParameter == null)
						parameter = Expression.Parameter(typeof(ItemType), "d");
					else
						parameter = SortContext.CachedParameter;
					if (SortContext.CachedMemberSource == null) {
						member =
						Expression.PropertyOrField(parameter, "_679058750");
					} else {
						member =
						Expression.PropertyOrField(SortContext.CachedMemberSource, "_679058750");
					}
					Next.SortContext.CachedParameter = parameter;
					Next.SortContext.CachedMemberSource = member;
					Next.Append<T>(parameter, member, ref Enum, ascending, out result, out success);
				}
			}

			/// <summary>
			/// Inside a longer chain, the reference step is added onto the given source, so two
			/// reference keys in a row reach two levels deep. This key's SortContext also keeps the
			/// incoming source.
			/// </summary>
			public override void Append<T>(
			ParameterExpression parameter,
			Expression source,
			ref IEnumerable<T> Enum, bool? ascending, out
			AppendResult result, out bool success)
			{
				success = true;
				result = null;
				if (Next != null) {
					SortContext.CachedParameter = parameter;
					SortContext.CachedMemberSource = source;
					source =
					Expression.PropertyOrField(source, "_679058750");
					Next.SortContext.CachedParameter = parameter;
					Next.SortContext.CachedMemberSource = source;
					Next.Append<T>(parameter, source, ref Enum, ascending, out result, out success);
				}
			}

			/// <summary>
			/// Offers the sort keys of a newly built ColumnFilterHost's columns, highest Order
			/// first, with default sorting enabled on each.
			/// </summary>
			protected override void BuildItems()
			{
				columnHost = new ColumnFilterHost();
				columnHost.BuildColumns(true);
				List<AppendResult>
				selection = new List<AppendResult>();
				foreach (FileNode node in columnHost.SortedItems) {
					selection.Add(node.ItemAppender);
					node.ItemAppender.DisableDefaultSort = false;
				}
				Items = selection.ToArray();
			}
		}

		/// <summary>
		/// Sort key that orders through the folder entry of the note.
		/// </summary>
		public class
		FolderEntryRefSortKey<ItemType> : AppendResult {
			/// <summary>
			/// Routes through _1300151266 the same way AccessIdentityRefSortKey routes through its
			/// reference, with an EntryQueryView supplying the alternatives.
			/// </summary>
			private AppendResult next = null;
			protected EntryQueryView entryView = null;

			public
			FolderEntryRefSortKey() {
				IsGroupOnly = true;
				DisableDefaultSort = false;
			}

			public
			FolderEntryRefSortKey
			(bool isFileAttribute, bool
			isSet, bool isNegated) {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsGroupOnly = true;
				IsNegated = isNegated;
				DisableDefaultSort = false;
			}

			public
			override
			AppendResult CreateNew() {
				return new FolderEntryRefSortKey<ItemType>();
			}

			public override AppendResult Copy() {
				AppendResult a = base.Copy();
				(a as FolderEntryRefSortKey<ItemType>).entryView = this.entryView;
				return a;
			}

			public
			override
			System.String Name {
				get {
					return "FolderEntryRef";
				}
			}

			public
			override
			System.String Property {
				get {
					return "_1300151266";
				}
			}

			public
			override
			AppendResult Next {
				get {
					return next;
				}
				set {
					next = value;
				}
			}

			public override void
			ApplyOrdering<T>(
			ref IEnumerable<T> Enum, out bool success)
			{
				AppendResult result;
				this.Append<T>(ref Enum, out result, out success);
				if (success && result != null && result.Child != null)
					result.Child.ApplyOrdering<T>(
					ref Enum, out success);
			}

			public override void Append<T>(
			ref IEnumerable<T
			> Enum, out AppendResult
			result, out bool success)
			{
				Append<T>(ref Enum, null, out
				result, out success);
			}

			/// <summary>
			/// With a CreateTimeSortKey as Next, this orders by d._1300151266.__1124629653.
			/// </summary>
			public override void
			Append<T>(
			ref IEnumerable<T> Enum,
			bool? ascending, out
			AppendResult result, out bool success)
			{
				success = true;
				result = null;
				if (Next != null) {
					Expression member;
					ParameterExpression parameter;
					if (SortContext.CachedParameter == null)
						parameter = Expression.Parameter(typeof(ItemType), "d");
					else
						parameter = SortContext.CachedParameter;
					if (SortContext.CachedMemberSource == null) {
						member =
						Expression.PropertyOrField(parameter, "_1300151266");
					} else {
						member =
						Expression.PropertyOrField(SortContext.CachedMemberSource, "_1300151266");
					}
					Next.SortContext.CachedParameter = parameter;
					Next.SortContext.CachedMemberSource = member;
					Next.Append<T>(parameter, member, ref Enum, ascending, out result, out success);
				}
			}

			public override void Append<T>(
			ParameterExpression parameter,
			Expression source,
			ref IEnumerable<T> Enum, bool? ascending, out
			AppendResult result, out bool success)
			{
				success = true;
				result = null;
				if (Next != null) {
					SortContext.CachedParameter = parameter;
					SortContext.CachedMemberSource = source;
					source =
					Expression.PropertyOrField(source, "_1300151266");
					Next.SortContext.CachedParameter = parameter;
					Next.SortContext.CachedMemberSource = source;
					Next.Append<T>(parameter, source, ref Enum, ascending, out result, out success);
				}
			}

			protected override void BuildItems()
			{
				entryView = new EntryQueryView();
				entryView.BuildColumns(true);
				List<AppendResult>
				selection = new List<AppendResult>();
				foreach (FileNode node in entryView.SortedItems) {
					selection.Add(node.ItemAppender);
					node.ItemAppender.DisableDefaultSort = false;
				}
				Items = selection.ToArray();
			}
		}

		/// <summary>
		/// Marker of the current table inside a sort chain.
		/// </summary>
		public class
		CurrentTableMarker<ItemType> :
		GroupMarker {
			public override string TemplateKey {
				get {
					return "__981512294";
				}
			}
			private AppendResult next = null;
			/// <summary>
			/// A group marker that leads a sort chain back to the root entity.
			/// </summary>
			public
			CurrentTableMarker() {
				IsGroupOnly = true;
			}

			public override System.String Name {
				get {
					return "CurrentTable";
				}
			}
			public
			override
			System.String Property {
				get {
					return "__1879299157";
				}
			}
			public
			override
			AppendResult Next {
				get {
					return next;
				}
				set {
					next = value;
				}
			}

			public
			override
			AppendResult CreateNew() {
				return new CurrentTableMarker<ItemType>();
			}

			public override void
			ApplyOrdering<T>(
			ref IEnumerable<T> Enum, out bool success)
			{
				AppendResult result;
				this.Append<T>(ref Enum, out result, out success);
				if (success && result != null && result.Child != null)
					result.Child.ApplyOrdering<T>(
					ref Enum, out success);
			}

			public override void
			Append<T>(
			ref IEnumerable<T> Enum, out AppendResult
			result, out bool success)
			{
				Append<T>(ref Enum, null, out
				result, out success);
			}

			public override void
			Append<T>(
			ref IEnumerable<T> Enum,
			bool? ascending, out
			AppendResult result, out bool success)
			{
				// Clears Next's member source and calls its plain Append, so Next reads its member
				// directly off the parameter. After a reference step, a Title key behind this
				// marker orders by d.Title, not by the referenced entity's title.
				success = true;
				result = null;
				if (Next != null) {
					Next.SortContext.CachedParameter =
					SortContext.CachedParameter;
					Next.SortContext.CachedMemberSource = null;
					Next.Append<T>(ref Enum, ascending, out result, out success);
				}
			}

			public override void Append<T>(
			ParameterExpression parameter,
			Expression source,
			ref IEnumerable<T> Enum, bool? ascending, out
			AppendResult result, out bool success)
			{
				success = true;
				result = null;
				if (Next != null) {
					Next.SortContext.CachedParameter = parameter;
					Next.SortContext.CachedMemberSource = null;
					Next.Append<T>(ref Enum, ascending, out result, out success);
				}
			}

			/// <summary>
			/// BuildItems leaves Items unchanged.
			/// </summary>
			protected override void BuildItems()
			{
			}
		}

		#endregion Query providers and sort keys

		/// <summary>
		/// Typed delegates for Dispatcher.Invoke, which takes a Delegate, so these methods can run
		/// themselves again on the dispatcher thread.
		/// </summary>
		private delegate ItemListViewModel CreatePageDelegate();
		private delegate int NextPageIndexDelegate();
		private delegate void AppendWindowDelegate(int start, int delta);
		private delegate void InitializePageDelegate(ItemListViewModel page);
	}
}

#pragma warning restore 1591
