/*
 * Pages file records from a LINQ source into observable page objects for a WPF view and keeps a
 * sliding window of visible pages over them. FileSystemSyncView.IsInitialized chooses the record
 * type, FileInfoItem when set and FileNode2 otherwise, and nearly every method branches on it.
 * RefreshLayout applies the current filter, counts the matches and derives PageCount. The loaders
 * then fetch pages in turn, each one continuing after the previous page's LastRecord through a key
 * filter, and wrap records in FileEntryViewModel objects. Pinned wrappers are shared through a
 * static cache keyed by `_297584970`, and inserts and deletions wait in pinnedItems, page
 * AddedItems and deletedItems until CommitChanges or RollbackChanges. The nested DataSource and
 * step classes build the ordered, filtered query that each fetch enumerates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Collections.ObjectModel;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	#region Live Queried data collections
	#region FileNodeDataStream
	public partial class FileNodeDataStream : DependencyObject, IPagedDocument {
		/// <summary>
		/// Routed commands owned by this type for page navigation and refresh. Each is created with
		/// the string shown as its name, and a view refers to it through these static fields.
		/// </summary>
		public static readonly RoutedCommand NextPageCommand = new RoutedCommand("__1525976745", typeof(FileNodeDataStream));
		public static readonly RoutedCommand PreviousPageCommand = new RoutedCommand("__322813668", typeof(FileNodeDataStream));
		public static readonly RoutedCommand FirstPageCommand = new RoutedCommand("_1273374442", typeof(FileNodeDataStream));
		public static readonly RoutedCommand LastPageCommand = new RoutedCommand("__1627662700", typeof(FileNodeDataStream));
		public static readonly RoutedCommand RefreshCommand = new RoutedCommand("_163136395", typeof(FileNodeDataStream));

		#region initial scalar values
		/// <summary>
		/// Records per page. Through CurrentPageIndex it is the Take count in both loaders and the
		/// divisor in RefreshLayout, and here it is the threshold under which a short page ends
		/// loading.
		/// </summary>
		private int minPageItems = 10;
		/// <summary>
		/// Size of the visible window, exposed as PreloadPages. AllItems and GetVisiblePages shift
		/// forward by it, a backward shift trims the window back to it, and CanRedo compares the
		/// page count with it.
		/// </summary>
		private int visibleLimit = 3;
		/// <summary>
		/// Upper bound on the pages one LoadNextPages or CountNextPages call appends, exposed as
		/// MaxFetchPages.
		/// </summary>
		private int pagesToLoad = 3;
		/// <summary>
		/// Number of matching records from the last RefreshLayout, before an empty unfiltered
		/// result is bumped to one placeholder.
		/// </summary>
		private int itemCount = 0;
		/// <summary>
		/// Copy of PageCount kept by the PageCount setter. Both loaders report that more pages
		/// remain only while pages.Count is below it.
		/// </summary>
		private int maxPages = 0;
		/// <summary>
		/// Reads and writes minPageItems, so the value is the page size, not a position. Example:
		/// with 10 and 25 matches, RefreshLayout sets PageCount to 3, and each fetch takes at most
		/// 10 records.
		/// </summary>
		public int CurrentPageIndex { get { return minPageItems; } set { minPageItems = value; } }
		/// <summary>
		/// Reads and writes visibleLimit, the window size used by forward and backward shifts.
		/// </summary>
		public int PreloadPages { get { return visibleLimit; } set { visibleLimit = value; } }
		/// <summary>
		/// Reads and writes pagesToLoad, the number of fetch rounds per loader call.
		/// </summary>
		public int MaxFetchPages { get { return pagesToLoad; } set { pagesToLoad = value; } }
		#endregion

		#region Constructors
		/// <summary>
		/// Sets display defaults and an empty page list. visiblePages stays null until
		/// GetNextPageIndex first creates it, so backward shifts and CanRedo need a forward shift
		/// first.
		/// </summary>
		public FileNodeDataStream() {
			DataStoreKey = "FileSys";
			Name = "FileNodeDataStream " + Resources.StringResources.Table;
			Title12 = "FileNodeDataStream";
			// The same static reset runs again in ResetPages before every relayout, so both a
			// fresh stream and a reloaded one start from it.
			DataStreamItem.Reset();
			pages = new ObservableCollection<DataStreamItem>();
		}
		#endregion

		#region Dependency Properties
		public static readonly DependencyProperty DataStoreKeyProperty = DependencyProperty.Register("DataStoreKey", typeof(string), typeof(FileNodeDataStream), new UIPropertyMetadata(null));
		public string DataStoreKey {
			get { return (string)GetValue(DataStoreKeyProperty); }
			set { SetValue(DataStoreKeyProperty, value); }
		}
		public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(FileNodeDataStream), new UIPropertyMetadata(null));
		public string Name {
			get { return (string)GetValue(NameProperty); }
			set { SetValue(NameProperty, value); }
		}
		public static readonly DependencyProperty Title12Property = DependencyProperty.Register("Title12", typeof(string), typeof(FileNodeDataStream), new UIPropertyMetadata(null));
		public string Title12 {
			// DependencyObject values may only be read on the thread that owns the object. From
			// any other thread the read is sent through Dispatcher.Invoke and the caller blocks
			// until it returns.
			get {
				#region Possible Implicit Invoke 
				if (!Dispatcher.CheckAccess())
					return (string)Dispatcher.Invoke(new System.Windows.Threading.DispatcherOperationCallback((v) => { return (string)GetValue(Title12Property); }), new object[1]);
				else
					return (string)new System.Windows.Threading.DispatcherOperationCallback((v) => { return (string)GetValue(Title12Property); })(null);
				#endregion 
			}
			// The setter is not marshaled, so it must be called on the dispatcher thread.
			set {
				SetValue(Title12Property, value);
			}
		}
		/// <summary>
		/// Host registrations held weakly, so a registered PageHost can still be collected.
		/// NotifyPages skips dead entries but does not remove them.
		/// </summary>
		private List<WeakReference> observers = new List<WeakReference>();
		/// <summary>
		/// The setter ignores its value. Callers register hosts by adding to the list returned from
		/// the getter.
		/// </summary>
		public List<WeakReference> Observers { get { return observers; } set { } }
		public int ItemCount { get { return itemCount; } }

		/// <summary>
		/// The change callback writes the new value back through the CLR setter. That setter finds
		/// the value already equal, skips SetValue and only copies it into maxPages. This is how
		/// RefreshLayout's direct SetValue also updates maxPages.
		/// </summary>
		public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(FileNodeDataStream), new UIPropertyMetadata(0, (o, e) => { (o as FileNodeDataStream).PageCount = (int)e.NewValue; }));
		public int PageCount {
			get {
				#region Possible Implicit Invoke 
				// Off the owning thread the read goes through Dispatcher.Invoke, because the
				// loaders read PageCount from whatever thread calls them.
				if (!Dispatcher.CheckAccess())
					return (int)Dispatcher.Invoke(new System.Windows.Threading.DispatcherOperationCallback((v) => { return (int)GetValue(PageCountProperty); }), new object[1]);
				else
					return (int)new System.Windows.Threading.DispatcherOperationCallback((v) => { return (int)GetValue(PageCountProperty); })(null);
				#endregion 
			}
			// Example: setting 4 when the current value is 3 stores 4, which fires the callback;
			// the nested set then finds 4 equal and ends, and maxPages is 4.
			set { if (PageCount != value) SetValue(PageCountProperty, value); maxPages = value; }
		}

		/// <summary>
		/// Defaults to true. Both page builders read it to set the page's sort direction at
		/// RootPageIndex, ascending when true and descending when false.
		/// </summary>
		public static readonly DependencyProperty IsAutoLoadProperty = DependencyProperty.Register("IsAutoLoad", typeof(bool), typeof(FileNodeDataStream), new UIPropertyMetadata(true));
		public bool IsAutoLoad {
			get {
				return (bool)GetValue(IsAutoLoadProperty);
			}
			// The CLR setter stores nothing, so the value changes only through SetValue on
			// IsAutoLoadProperty.
			set {
			}
		}
		#endregion


		#region collections
		/// <summary>
		/// Every loaded page in fetch order. Each page's PageCount is set to its position here when
		/// it is added, so that field serves as its index.
		/// </summary>
		private ObservableCollection<DataStreamItem> pages;
		public ObservableCollection<DataStreamItem> Pages { get { return pages; } set { pages = value; } }

		/// <summary>
		/// Contiguous run of pages currently shown. Its pages keep ascending indexes, and the
		/// forward and backward shifts rely on that when they read the first and last index.
		/// </summary>
		private ObservableCollection<DataStreamItem> visiblePages;
		public ObservableCollection<DataStreamItem> VisiblePages { get { return visiblePages; } set { visiblePages = value; } }

		/// <summary>
		/// New wrappers waiting for a page, and in FileNode2 mode the wrappers carried over by
		/// ResetPages. Setting CurrentPage moves them into that page and nulls this field, and
		/// loading page 0 attaches the collection as its AddedItems.
		/// </summary>
		private ObservableCollection<FileEntryViewModel> pinnedItems = null;
		/// <summary>
		/// Wrappers passed to MarkDeleted, in call order. CommitChanges and RollbackChanges drain
		/// it and set it back to null.
		/// </summary>
		private ObservableCollection<FileEntryViewModel> deletedItems = null;
		/// <summary>
		/// Set by RefreshLayout when the page size is at least the record count. FlattenedFields
		/// then builds display names from the accumulated group prefix instead of each query's
		/// Path.
		/// </summary>
		private bool singlePage = false;
		/// <summary>
		/// Set once a loader reports that no further page exists, and cleared by ResetPages. The
		/// window methods stop loading while it is set.
		/// </summary>
		private bool isExhausted = false;
		/// <summary>
		/// Static, so every FileNodeDataStream instance shares it. It maps the text of a record's
		/// `_297584970` value to its one wrapper, so reloading a pinned record updates the existing
		/// wrapper instead of creating another. SetAutoSave empties it.
		/// </summary>
		private static Dictionary<string, FileEntryViewModel> filterCache = new Dictionary<string, FileEntryViewModel>();

		/// <summary>
		/// True when the first visible page is not page 0, so the window can move back. It is false
		/// when there are no pages or no visible ones, or when loading has ended with fewer pages
		/// than the window size.
		/// </summary>
		public bool CanRedo {
			get {
				if (pages == null || pages.Count == 0 || visiblePages == null || visiblePages.Count == 0 || isExhausted && pages.Count < visibleLimit) return false;
				return visiblePages[0].PageCount > 0;
			}
		}

		public bool CanUndo {
			// True while a forward shift can still show new pages. Example: with loading finished
			// and 5 pages, a window ending at page 4 gives false and one ending at page 3 gives
			// true. Before exhaustion it is true as soon as pages and a window exist, and AllItems
			// loops on it.
			get { return pages != null && pages.Count != 0 && visiblePages != null && (!isExhausted || visiblePages.Count != 0 && visiblePages[visiblePages.Count - 1].PageCount != pages.Count - 1); }
		}
		#endregion


		#region Order By columns and current focus
		/// <summary>
		/// Field nodes for the current record type, built on first use by SortedItems and rebuilt
		/// on every BuildFieldTree call.
		/// </summary>
		private List<FileNode> fieldNodes = null;

		/// <summary>
		/// Builds the field list on first access only; later changes to
		/// FileSystemSyncView.IsInitialized are not reflected until BuildFieldTree is called again.
		/// StreamDataSource and NodeDataSource fall back to the first element of this ordering when
		/// no CurrentItem is set.
		/// </summary>
		public IOrderedEnumerable<FileNode> SortedItems {
			get {
				if (fieldNodes == null)
					BuildFieldTree();
				return fieldNodes.OrderByDescending(d => d.SortOrder);
			}
		}

		private FileNode currentNode = null;

		/// <summary>
		/// The selected field node. The two data-source properties, FlattenedFields and
		/// RootPageIndex all read it, so changing it changes which query the next fetch uses.
		/// </summary>
		public FileNode CurrentItem { get { return currentNode; } set { currentNode = value; } }

		/// <summary>
		/// Passed unchanged to each page that either loader builds.
		/// </summary>
		public ItemStartedHandler RootFilter = null;

		/// <summary>
		/// Turns the current node's path into one display entry per concrete column. Group-only
		/// nodes are folded into a running dotted key, and a GroupMarker starts a new empty key.
		/// Each dotted name is then rewritten with MemberAccessFmt, and the final entry is flagged
		/// IsLast.
		/// </summary>
		public FileNode[] FlattenedFields {
			get {
				// No selection gives an empty array, not null, so callers can bind or iterate
				// without a check.
				if (currentNode == null) return new FileNode[0];

				List<FileNode> flattened = new List<FileNode>();
				List<FileNode> prevPath = new List<FileNode>();
				FileNode keyItem = null;
				string prefix = "";

				foreach (FileNode item in currentNode.PathNodes) {
					FileNode d = item;
					// A GroupMarker drops the key entries added since the last concrete column,
					// starts a fresh empty key entry and resets the prefix.
					if (d.ItemAppender is GroupMarker) {
						keyItem = new FileNode();
						keyItem.DisplayName = "";
						foreach (FileNode p in prevPath) flattened.Remove(p);
						prevPath.Clear();
						flattened.Add(keyItem);
						prefix = "";
						continue;
					}
					// A concrete column gets its own copy of name and tag and ends the current key
					// chain. It is prefixed by the query Path normally, or by the accumulated
					// group prefix in single-page mode.
					if (!d.IsGroupOnly && (d.ColumnSource == null || !d.ColumnSource.IsGroupOnly)) {
						FileNode d1 = new FileNode();
						if (!singlePage)
							d1.DisplayName = d.Query.Path + d.DisplayName;
						else
							d1.DisplayName = prefix + d.DisplayName;
						d1.Tag = d.Tag;
						flattened.Add(d1);
						keyItem = null;
						prevPath.Clear();
						continue;
					}

					// The first group-only node after a reset opens a new key entry and records it
					// in prevPath, so a following GroupMarker can remove it again.
					if (keyItem == null) {
						keyItem = new FileNode();
						keyItem.DisplayName = d.DisplayName;
						flattened.Add(keyItem);
						prevPath.Add(keyItem);
					} else {
						// Under a GroupMarker column source the key's name is replaced rather than
						// extended. Otherwise it grows by one dotted segment, for example "a" then
						// "a.b".
						if (d.ItemAppender.ColumnSource is GroupMarker) {
							keyItem.DisplayName = d.DisplayName;
						} else {
							keyItem.DisplayName = keyItem.DisplayName + "." + d.DisplayName;
						}
					}
					keyItem.Tag = d.Tag;
					// A group-only node extends the prefix for later concrete columns in
					// single-page mode. Any other node here closes the chain so its key entry
					// survives the next marker.
					if (!d.IsGroupOnly)
						prevPath.Clear();
					else
						prefix = prefix + d.DisplayName + ".";
				}

				for (int i = 0; i < flattened.Count; i++) {
					FileNode d4 = flattened[i];
					// Example: "a.b.c" splits into [a, b, c]. m starts as "c", then becomes
					// Format(fmt, "b", "c"), then Format(fmt, "a", that result), nesting from the
					// innermost segment outward. A name without dots skips the loop and stays
					// unchanged.
					string[] splt = d4.DisplayName.Split('.');
					if (splt.Length > 0) {
						string m = splt[splt.Length - 1];
						for (int j = 0; j < splt.Length - 1; j++) {
							m = string.Format(Resources.StringResources.MemberAccessFmt, splt[splt.Length - 2 - j], m);
						}
						d4.DisplayName = m;
					}
					// Only the final entry is flagged, so a view can tell where the path ends.
					if (i == flattened.Count - 1) d4.IsLast = true;
				}

				return flattened.ToArray();
			}
		}

		/// <summary>
		/// Index of the selected node, or 0 without one. New pages use it as their SortLevel and as
		/// the slot in SortDirections that receives the direction.
		/// </summary>
		public int RootPageIndex { get { if (currentNode == null) return 0; return currentNode.Index; } }

		/// <summary>
		/// Each read rebinds the query's Source, to StreamSource when set and otherwise to the
		/// context's full FileStreams set, so changing StreamSource takes effect on the next
		/// access. The chosen query must be a DataSource&lt;FileInfoItem&gt;: the as-cast yields
		/// null otherwise and the Source assignment then throws.
		/// </summary>
		public DataSource<FileInfoItem> StreamDataSource {
			get {
				DataSource<FileInfoItem> source = currentNode != null ? currentNode.Query as DataSource<FileInfoItem> : SortedItems.First().Query as DataSource<FileInfoItem>;
				// Add possible WHERE from previous data collection
				if (StreamSource != null) source.Source = StreamSource;
				else source.Source = FileSystemVShellDataContext.Current.FileStreams;
				return source;
			}
		}

		/// <summary>
		/// FileNode2 counterpart of StreamDataSource. It rebinds Source to NodeSource or to the
		/// sync view's FileNodes on every read, and the chosen query must be a
		/// DataSource&lt;FileNode2&gt;.
		/// </summary>
		public DataSource<FileNode2> NodeDataSource {
			get {
				DataSource<FileNode2> source = currentNode != null ? currentNode.Query as DataSource<FileNode2> : SortedItems.First().Query as DataSource<FileNode2>;
				// Add possible WHERE from previous data collection
				if (NodeSource != null) source.Source = NodeSource;
				else source.Source = FileSystemSyncView.DataContext.FileNodes;
				return source;
			}
		}

		/// <summary>
		/// Replaces the field list for the active record type. The StreamID node goes only into
		/// keyNodes, which the projection and current-table nodes receive as their key columns. The
		/// other sources get "StreamID" as their key names, and BuildKeyFilter uses those names to
		/// continue after the previous page.
		/// </summary>
		public void BuildFieldTree(bool includeCurrentTable = false) {
			fieldNodes = new List<FileNode>();
			List<FileNode> keyNodes = new List<FileNode>();
			if (FileSystemSyncView.IsInitialized) {
				// StreamIdSource gets an empty key-name list, so its own fetches receive no
				// continuation filter from BuildKeyFilter.
				keyNodes.Add(new FileNode(new StreamIdSource<FileInfoItem>(new string[0]), new StreamIdStep<FileInfoItem>(false, false, false), 0));
				fieldNodes.Add(new FileNode(new FileSizeSource<FileInfoItem>(new string[] { "StreamID" }), new FileSizeStep<FileInfoItem>(false, false, false), 1));
				fieldNodes.Add(new FileNode(new FileTypeSource<FileInfoItem>(new string[] { "StreamID" }), new FileTypeStep<FileInfoItem>(false, false, false), 2));
				fieldNodes.Add(new FileNode(new FileTypeIdSource<FileInfoItem>(new string[] { "StreamID" }), new FileTypeIdStep<FileInfoItem>(false, false, false), 3));
				fieldNodes.Add(new FileNode(new FileNameSource<FileInfoItem>(new string[] { "StreamID" }), new FileNameStep<FileInfoItem>(true, false, false), 4));
				fieldNodes.Add(new FileNode(new ProjectionSource<FileInfoItem>(keyNodes.ToArray()), new FileNodeRefStep<FileInfoItem>(false, false, false), 5));
				// The extra current-table node is added only on request and only in FileInfoItem
				// mode.
				if (includeCurrentTable)
					fieldNodes.Add(new FileNode(new EmptyQuery(keyNodes.ToArray()), new CurrentTableStep<FileInfoItem>(), 6));
			} else {
				// The FileNode2 list has four fields and no projection or current-table node, so
				// BuildFieldTree(true) adds nothing more here.
				keyNodes.Add(new FileNode(new StreamIdSource<FileNode2>(new string[0]), new StreamIdStep<FileNode2>(false, false, false), 0));
				fieldNodes.Add(new FileNode(new FileSizeSource<FileNode2>(new string[] { "StreamID" }), new FileSizeStep<FileNode2>(false, false, false), 1));
				fieldNodes.Add(new FileNode(new FileTypeSource<FileNode2>(new string[] { "StreamID" }), new FileTypeStep<FileNode2>(false, false, false), 2));
				fieldNodes.Add(new FileNode(new FileTypeIdSource<FileNode2>(new string[] { "StreamID" }), new FileTypeIdStep<FileNode2>(false, false, false), 3));
				fieldNodes.Add(new FileNode(new FileNameSource<FileNode2>(new string[] { "StreamID" }), new FileNameStep<FileNode2>(true, false, false), 4));
			}
		}

		#region Primary Key dictionary live query results
		/// <summary>
		/// Static and shared by every instance, like the compiled default expressions it feeds.
		/// </summary>
		private static FilterExpression sharedFilterNode = null;
		public static FilterExpression DefaultFilter {
			get { return sharedFilterNode; } 
			// Each assignment ANDs the new filter into the static default expression of the active
			// record type and appends its text to DefaultFilterText. A filter set twice is
			// therefore applied twice.
			set {
				sharedFilterNode = value;
				string filterText = null;
				if (!FileSystemSyncView.IsInitialized)
					filterText = DataSource<FileNode2>.SetDefaultFilter(value);
				else
					filterText = DataSource<FileInfoItem>.SetDefaultFilter(value);
				// The first text is stored as is, and later ones are joined with AndOperator's
				// format. Example: "A" and then "B" give Format(fmt, "A", "B").
				if (String.IsNullOrEmpty(DefaultFilterText)) DefaultFilterText = filterText;
				else DefaultFilterText = String.Format(new AndOperator().Format, DefaultFilterText, filterText);
			}
		}
		/// <summary>
		/// Static, so the accumulated text is shared by all instances.
		/// </summary>
		public static string DefaultFilterText { get; set; }
		/// <summary>
		/// Not a pure lookup: every call assigns DefaultFilter first, adding the filter to the
		/// shared default again, and then returns the accumulated text.
		/// </summary>
		public string GetKeyFor(FilterExpression filter) {
			DefaultFilter = filter;
			return DefaultFilterText;
		}
		#endregion
		#endregion

		public FileNode FindItem(string name) {
			return null;
		}

		public bool IsDirty {
			get {
				return false;
			}
		}

		FilterCriterion[] slots = null;
		/// <summary>
		/// Created empty on first read, and the same array is returned afterwards.
		/// </summary>
		public FilterCriterion[] Slots {
			get {
				if (slots == null)
					slots = new FilterCriterion[0];
				return slots;
			}
		}

		/// <summary>
		/// Callback invoked after ApplySearchText and Flush change the filter, so a view can
		/// refresh.
		/// </summary>
		public Action Changed { get; set; }

		private void ApplySearchText() {
			string searchStr = "";
			if (!String.IsNullOrWhiteSpace(searchStr)) {
				searchStr = searchStr.TrimEnd(" &".ToCharArray());
				FileStreamFilter searchExp = new FileStreamFilter();
				FilterExpression and = searchExp;

				List<QueryToken> tokens = new List<QueryToken>();
				List<QueryToken> gathered = null;
				QueryToken prevToken = new RootToken();
				int i = 0;

				int length = 0;
				QueryParser.SkipWhitespace(0, searchStr, null, true, ref length);
				i += length;

				QueryToken.Mode = QueryToken.ParseMode.End;
				int par;
				bool failed = false;
				// Parses one token per pass, moving i to the end of the last gathered token and
				// following the first token's Successor. A parse failure drops searchExp, so no
				// filter is installed.
				while (i < searchStr.Length && !failed && and != null) {
					if (and.ParseToken(i, searchStr, prevToken, out length, out gathered, out par)) {
						tokens.AddRange(gathered);
						i = gathered[gathered.Count - 1].Offset + length;
						and = failed ? null : gathered[0].Successor;
					} else {
						failed = true;
						searchExp = null;
					}
				}
				// A new filter is installed only when parsing ended back at the root expression
				// and that expression is active. The old filter's compiled entry is first removed
				// from the static cache so it does not linger.
				if (searchExp != null && and == searchExp && searchExp.IsActive) {
					if (Mode != null) {
						if (!FileSystemSyncView.IsInitialized)
							NodeDataSource.RemoveCachedFilter(Mode);
						else
							StreamDataSource.RemoveCachedFilter(Mode);
					}
					Mode = searchExp;
				}
			} else
				Mode = null;
			// Runs whether or not a new filter was installed.
			if (Changed != null) Changed();
		}

		#region Public methods
		public void Flush() {
			FilterCriterion.SuppressNotifications = true;
			FilterCriterion.SuppressNotifications = false;
			// Clearing Mode rebuilds the pages without a filter and empties Title before Changed
			// fires.
			Mode = null;
			if (Changed != null) Changed();
		}
		public void Refresh() {
		}
		public void Flush2() {
		}
		#endregion

		#region Permanent additional filter expression
		/// <summary>
		/// Optional narrower sources. When set, the data-source properties query them instead of
		/// the full tables, and GetDocuments, GetAllPages and GetVisiblePages return empty arrays
		/// when both are null.
		/// </summary>
		private IEnumerable<FileNode2> nodeSource = null;
		private IEnumerable<FileInfoItem> streamSource = null;
		public IEnumerable<FileNode2> NodeSource { get { return nodeSource; } set { nodeSource = value; } }
		public IEnumerable<FileInfoItem> StreamSource { get { return streamSource; } set { streamSource = value; } }
		#endregion

		#region DataContext Submission methods
		/// <summary>
		/// Copies view-model state into its entity, queues the insert and then sets IsHidden, which
		/// marks the wrapper as queued. Example: calling CommitChanges twice queues each new item
		/// only once, because the second pass finds IsHidden set.
		/// </summary>
		private void QueueInsert(FileEntryViewModel d) {
			d.PushToEntity();
			if (!d.IsHidden) {
				if (!FileSystemSyncView.IsInitialized)
					NodeDataSource.InsertOnSubmit(d.Entity as FileNode2);
				else
					StreamDataSource.InsertOnSubmit(d.Entity as FileInfoItem);

				d.IsHidden = true;
				d.DisplayMode = ContentMode.Compact;
			}
		}

		/// <summary>
		/// Does nothing unless the active source is a writable IQueryable or List. Inserts are
		/// queued for every page's AddedItems and then for pinnedItems, and deletions come last.
		/// </summary>
		public void CommitChanges(bool force) {

			if ((FileSystemSyncView.IsInitialized && !StreamDataSource.IsWritable) ||
				(!FileSystemSyncView.IsInitialized && !NodeDataSource.IsWritable)) return;

			foreach (DataStreamItem page in pages) {
				if (page.AddedItems == null || page.AddedItems.Count == 0) continue;
				foreach (FileEntryViewModel item in page.AddedItems) {
					QueueInsert(item);
				}
			}
			if (pinnedItems != null) {
				foreach (FileEntryViewModel item in pinnedItems) {
					QueueInsert(item);
				}
			}
			// Only the field is cleared. Page 0 may hold this same collection as its AddedItems,
			// and that reference stays in place.
			pinnedItems = null;
			if (deletedItems != null) {
				foreach (FileEntryViewModel deleted in deletedItems) {
					FileEntryViewModel d = deleted;
					// Only wrappers already queued, with IsHidden set, get a delete call. Others
					// are dropped with the list.
					if (d.IsHidden) {
						if (!FileSystemSyncView.IsInitialized)
							NodeDataSource.DeleteOnSubmit(d.Entity as FileNode2);
						else
							StreamDataSource.DeleteOnSubmit(d.Entity as FileInfoItem);
					}
				}
				deletedItems = null;
			}

			// Resets the global pending flags. The queued operations are carried out only when the
			// underlying data context submits.
			FileSystemSyncView.ChangesSaved = true;
			FileEntryViewModel.HasPendingChanges = false;
		}

		public void ClearAdded() {
			if (pinnedItems != null)
				pinnedItems.Clear();
		}

		/// <summary>
		/// Removes from each page the wrappers that are queued (IsHidden) but not pinned, marking
		/// them IsLoaded first. Every page must have an Items collection; both loaders create one.
		/// </summary>
		public void RemoveDeleted() {
			if (pinnedItems != null)
				pinnedItems.Clear();
			foreach (DataStreamItem page in pages) {
				// The matches are copied to an array first, because removing from an
				// ObservableCollection while enumerating it throws.
				FileEntryViewModel[] gathered = page.Items.Where(d => !d.IsPinned && d.IsHidden).ToArray();
				foreach (FileEntryViewModel d in gathered) {
					d.IsLoaded = true;
					page.Items.Remove(d);
				}
			}
		}

		/// <summary>
		/// Returns early on a read-only source, like CommitChanges. Otherwise it clears IsDeleted
		/// on pending deletions, then removes from pinnedItems and from each page's AddedItems only
		/// the wrappers not yet queued. Wrappers with IsHidden set stay where they are.
		/// </summary>
		public void RollbackChanges(bool force) {

			if ((FileSystemSyncView.IsInitialized && !StreamDataSource.IsWritable) ||
				(!FileSystemSyncView.IsInitialized && !NodeDataSource.IsWritable)) return;

			if (deletedItems != null) {
				foreach (FileEntryViewModel deleted in deletedItems) {
					FileEntryViewModel d = deleted;
					d.IsDeleted = false;
				}
				deletedItems = null;
			}
			
			if (pinnedItems != null) {
				// Filtered into an array before removal, so the collection is not modified while
				// the query enumerates it.
				FileEntryViewModel[] gathered = pinnedItems.Where(d => !d.IsHidden).ToArray();
				foreach (FileEntryViewModel d in gathered) {
					FileEntryViewModel item = d;
					pinnedItems.Remove(item);
				}
			}
			foreach (DataStreamItem page in pages) {
				if (page.AddedItems == null || page.AddedItems.Count == 0) continue;
				FileEntryViewModel[] gathered = page.AddedItems.Where(d => !d.IsHidden).ToArray();
				foreach (FileEntryViewModel d in gathered) {
					FileEntryViewModel item = d;
					page.AddedItems.Remove(item);
				}
			}

			FileEntryViewModel.HasPendingChanges = false;
		}

		/// <summary>
		/// True when any new item waits in pinnedItems or in a page's AddedItems. Pending deletions
		/// are reported separately by HasDeletions.
		/// </summary>
		public bool HasPending {
			get {
				if (pinnedItems != null && pinnedItems.Count > 0) return true;
				foreach (DataStreamItem page in pages) {
					if (page.AddedItems == null || page.AddedItems.Count == 0) continue;
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Lists added items from pages and then from pinnedItems, skipping page items that are
		/// also pinned so each appears once. Example: when page 0's AddedItems is the pinnedItems
		/// collection itself, the first loop skips all of them and the second adds them.
		/// </summary>
		public FileEntryViewModel[] GetAllItems() {
			List<FileEntryViewModel> gathered = new List<FileEntryViewModel>();
			foreach (DataStreamItem page in pages) {
				if (page.AddedItems == null) continue;
				foreach (var item in page.AddedItems) {
					FileEntryViewModel d = item;
					if (pinnedItems == null || !pinnedItems.Contains(d))
						gathered.Add(d);
				}
			}
			if (pinnedItems != null) {
				foreach (var item in pinnedItems) {
					FileEntryViewModel d = item;
					gathered.Add(d);
				}
			}

			return gathered.ToArray();
		}

		/// <summary>
		/// Without a current page, new items go to pinnedItems and already-loaded items only
		/// refresh the shared cache. With one, new items join that page's Items, and a loaded item
		/// joins only when no wrapper for its key was cached; otherwise the cached wrapper takes
		/// the new entity. Duplicates are matched on `_297584970`.
		/// </summary>
		public void AddItems(FileEntryViewModel[] items) {
			if (CurrentPage == null) {
				foreach (FileEntryViewModel item in items) {
					FileEntryViewModel d = item;
					// Created on first need inside the loop, so an empty array leaves pinnedItems
					// unchanged.
					if (pinnedItems == null) pinnedItems = new ObservableCollection<FileEntryViewModel>();
					if (!d.IsLoaded) {
						// A linear scan by key, so the same record offered twice is added once.
						if (pinnedItems.Where(other => other._297584970 == d._297584970).Count() == 0) {
							if (!FileSystemSyncView.IsInitialized)
								d.Context = NodeDataSource;
							else
								d.Context = StreamDataSource;
							pinnedItems.Add(d);
						}
					} else {
						FileEntryViewModel existing;
						// The first loaded wrapper for a key becomes the shared one. Later ones
						// only hand over their entity.
						if (!filterCache.TryGetValue(d._297584970.ToString(), out existing))
							filterCache.Add(d._297584970.ToString(), d);
						else
							existing.Entity = d.Entity;
					}
				}
			} else {
				foreach (FileEntryViewModel item in items) {
					FileEntryViewModel d = item;
					if (CurrentPage.Items == null)
						CurrentPage.Items = new ObservableCollection<FileEntryViewModel>();
					if (!d.IsLoaded) {
						if (CurrentPage.Items.Where(other => other._297584970 == d._297584970).Count() == 0) {
							if (!FileSystemSyncView.IsInitialized)
								d.Context = NodeDataSource;
							else
								d.Context = StreamDataSource;
							CurrentPage.Items.Add(d);
						}
					} else {
						FileEntryViewModel existing;
						// Unlike the no-page branch, a newly cached loaded item is also shown on
						// the current page.
						if (!filterCache.TryGetValue(d._297584970.ToString(), out existing)) {
							filterCache.Add(d._297584970.ToString(), d);
							CurrentPage.Items.Add(d);
						} else
							existing.Entity = d.Entity;
					}
				}
			}
		}

		/// <summary>
		/// Makes each wrapper the cached one for its key, replacing any earlier wrapper, and binds
		/// it to the active source. Then it forwards Added and Updated records to each live host's
		/// live current page and Deleted records to the host itself. Records in any other change
		/// state are only cached.
		/// </summary>
		public void NotifyPages(FileEntryViewModel[] items) {
			foreach (FileEntryViewModel item in items) {
				FileEntryViewModel d = item;
				Data.FileSystemVShellDB.FileEntry entry = d.Entity;
				if (filterCache.ContainsKey(entry._297584970.ToString()))
					filterCache[entry._297584970.ToString()] = d;
				else
					filterCache.Add(entry._297584970.ToString(), d);

				if (!FileSystemSyncView.IsInitialized)
					d.Context = NodeDataSource;
				else
					d.Context = StreamDataSource;
				// The entity must derive from RecordBase; the cast throws for any other type.
				bool added = ((RecordBase)d.Entity).ChangeState == ChangeKind.Added;
				bool updated = ((RecordBase)d.Entity).ChangeState == ChangeKind.Updated;
				bool deleted = ((RecordBase)d.Entity).ChangeState == ChangeKind.Deleted;
				if (added || updated || deleted) {
					foreach (WeakReference reference in Observers) {
						// Collected hosts are skipped but stay in the list.
						if (!reference.IsAlive || reference.Target == null) continue;
						PageHost host = reference.Target as PageHost;
						// Only PageHost targets are notified, and only those reporting IsLive.
						if (host != null && host.IsLive) {
							if (added || updated) {
								if (host.CurrentPage != null && host.CurrentPage.IsLive)
									host.CurrentPage.UpdateItem(d, added, updated);
							} else
								host.RemoveItem(d);
						}
					}
				}
			}
		}
		#endregion

		#region Manual Data Item Submitting

		public bool HasDeletions {
			get {
				return deletedItems != null && deletedItems.Count > 0;
			}
		}

		/// <summary>
		/// Adds the wrapper every time without a duplicate check. IsDeleted is set only when the
		/// item is already queued (IsHidden); other items are just listed.
		/// </summary>
		public void MarkDeleted(FileEntryViewModel Item) {
			if (Item.IsHidden)
				Item.IsDeleted = true;
			if (deletedItems == null)
				deletedItems = new ObservableCollection<FileEntryViewModel>();
			deletedItems.Add(Item);
		}

		/// <summary>
		/// Always runs on the dispatcher thread, re-invoking itself there when needed. Added
		/// records get a new view model. Any other record must already have one in filterCache; if
		/// one is missing, that record is skipped and the rest of the batch is still reported.
		/// </summary>
		public void LoadRecords(RecordBase[] records) {
			if (!Dispatcher.CheckAccess()) {
				Dispatcher.Invoke(new Action<RecordBase[]>(LoadRecords), new object[] { records });
			} else {
				List<FileEntryViewModel> gathered = new List<FileEntryViewModel>();
				foreach (RecordBase item in records) {
					// Every record is cast through object to FileInfoItem in both modes, so a
					// record of another type throws InvalidCastException and stops the batch.
					FileInfoItem file = (FileInfoItem)(object)item;
					FileEntryViewModel d;
					if (file.ChangeState == ChangeKind.Added) d = new FileEntryViewModel(file);
					else if (!filterCache.TryGetValue(((Data.FileSystemVShellDB.FileEntry)file)._297584970.ToString(), out d)) continue;
					// Marks both the wrapper and the global flag dirty before the batch is handed
					// to NotifyPages.
					d.IsDirty = true;
					FileEntryViewModel.HasPendingChanges = true;
					gathered.Add(d);
				}
				NotifyPages(gathered.ToArray());
			}
		}
		#endregion
		
		#region Query Key property
		/// <summary>
		/// Forwards to the active data source's Title, which ApplyFilter fills with the text
		/// produced from the filter.
		/// </summary>
		public string Title {
			get {
				if (FileSystemSyncView.IsInitialized)
					return StreamDataSource.Title;
				else
					return NodeDataSource.Title;
			}
			set {
				if (FileSystemSyncView.IsInitialized)
					StreamDataSource.Title = value;
				else
					NodeDataSource.Title = value;
			}
		}

		/// <summary>
		/// The filter currently applied. Reload and ApplyFilter reuse it, and Mode assigns it.
		/// </summary>
		public FilterExpression FilterState = null;

		public FilterExpression Mode {
			get { return FilterState; }
			// Every assignment rebuilds the pages, even with the same filter. Null also clears
			// Title after the rebuild.
			set {
				FilterState = value;
				if (value != null) {
					RefreshLayout(FilterState);
				} else {
					RefreshLayout(null);
					Title = "";
				}
			}
		}
		#endregion
		
		#region Query helper methods
		public void Reload() {
			// Rebuilds with the current filter. All loaded pages are discarded and the record
			// count is taken again.
			RefreshLayout(FilterState);
		}
		/// <summary>
		/// The order matters. ResetPages runs first so existing wrappers are gathered before pages
		/// are cleared, then the filter is applied and counted, and PageCount is derived last.
		/// Example: 25 matches with a page size of 10 give 2 + 1 = 3 pages.
		/// </summary>
		public void RefreshLayout(FilterExpression filter) {

			ResetPages();
			if (!FileSystemSyncView.IsInitialized) {
				NodeDataSource.ApplyFilter(filter);
				itemCount = NodeDataSource.CountItems();
			} else {
				StreamDataSource.ApplyFilter(filter);
				itemCount = StreamDataSource.CountItems();
			}

			int n = itemCount;

			// Only an unfiltered empty result gets a placeholder page 0 with empty collections,
			// counted as one record so PageCount becomes 1. A filtered empty result gives
			// PageCount 0 and no page.
			if (filter == null && itemCount == 0) {
				DataStreamItem page = new DataStreamItem();
				page.PageCount = 0;
				pages.Add(page);
				page.Items = new ObservableCollection<FileEntryViewModel>();
				page.Selected = new ObservableCollection<FileEntryViewModel>();
				n = 1;
			}

			// Example: 7 records with a page size of 10 set single-page mode, which changes how
			// FlattenedFields builds names.
			singlePage = CurrentPageIndex >= n;
			// Ceiling division by the page size, which must be positive; 0 throws
			// DivideByZeroException. SetValue is called directly, so this must run on the
			// dispatcher thread.
			SetValue(PageCountProperty, n / CurrentPageIndex + (n % CurrentPageIndex > 0 ? 1 : 0));
		}

		/// <summary>
		/// Re-applies the current filter to the active source without resetting pages or
		/// recounting.
		/// </summary>
		public void ApplyFilter() {
			if (!FileSystemSyncView.IsInitialized)
				NodeDataSource.ApplyFilter(FilterState);
			else
				StreamDataSource.ApplyFilter(FilterState);
		}

		/// <summary>
		/// In FileNode2 mode the wrappers not flagged IsPinned are carried into pinnedItems without
		/// duplicates, and the remaining wrappers, which are the IsPinned ones, lose their Entity.
		/// FileInfoItem mode leaves pinnedItems untouched. In both modes pages, the window and the
		/// current page are then cleared and loading may start again.
		/// </summary>
		public void ResetPages() {

			DataStreamItem.Reset();
			if (!FileSystemSyncView.IsInitialized) {
				if (pinnedItems == null)
					pinnedItems = new ObservableCollection<FileEntryViewModel>();
				else
					pinnedItems.Clear();
				foreach (DataStreamItem page in pages) {
					// Every page must have an Items collection here, or the Where call throws.
					FileEntryViewModel[] gathered = page.Items.Where(d => !d.IsPinned).ToArray();
					foreach (FileEntryViewModel d in gathered) {
						FileEntryViewModel d1 = d;
						if (!pinnedItems.Contains(d1))
							pinnedItems.Add(d1);
					}
					foreach (FileEntryViewModel d in page.Items) {
						FileEntryViewModel d1 = d;
						if (!pinnedItems.Contains(d1))
							d1.Entity = null;
					}
				}
			}
			pages.Clear();
			isExhausted = false;
			if (visiblePages != null) visiblePages.Clear();
			currentPage = null;
		}

		/// <summary>
		/// Indexes Pages directly, so an index outside the loaded pages throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public IPageSource GetPage(int index) {
			return Pages[index];
		}

		private DataStreamItem currentPage = null;

		/// <summary>
		/// Setting a page moves every pinned wrapper into its Items, skipping ones already there,
		/// and then nulls pinnedItems. The page's SortLevel follows RootPageIndex. A page passed
		/// here must have an Items collection.
		/// </summary>
		public DataStreamItem CurrentPage {
			get { return currentPage; }
			set {
				currentPage = value;
				if (value != null) {
					if (pinnedItems != null) {
						foreach (FileEntryViewModel d in pinnedItems)
							if (!value.Items.Contains(d)) value.Items.Add(d);
						pinnedItems = null;
					}
					value.SortLevel = RootPageIndex;
				}
			}
		}

		/// <summary>
		/// The same page as CurrentPage, returned through the page-source interface.
		/// </summary>
		public IPageSource LastPage { get { return currentPage; } }
		#endregion
		
		#region Item Reference Operations
		/// <summary>
		/// Affects only an EntitySet source that already has loaded or assigned values. For tables
		/// and lists this and UndeleteItem change nothing.
		/// </summary>
		public void DeleteItem(FileEntryViewModel item) {
			if (!FileSystemSyncView.IsInitialized)
				NodeDataSource.RemoveFromSet(item.Entity as FileNode2);
			else
				StreamDataSource.RemoveFromSet(item.Entity as FileInfoItem);
		}
		public void UndeleteItem(FileEntryViewModel item) {
			if (!FileSystemSyncView.IsInitialized)
				NodeDataSource.AddToSet(item.Entity as FileNode2);
			else
				StreamDataSource.AddToSet(item.Entity as FileInfoItem);
		}
		#endregion
		
		#region Get Selected methods
		/// <summary>
		/// Loads every remaining page with LoadNextPages and returns all their wrappers in page
		/// order. It returns null if a fetch fails, and an empty array when neither narrow source
		/// is set.
		/// </summary>
		public IDocumentEntity[] GetDocuments() {
			if (nodeSource == null && streamSource == null) return new IDocumentEntity[0];
			List<FileEntryViewModel> selectedItems = new List<FileEntryViewModel>();
			bool success = true;
			while (!isExhausted && success) isExhausted = !LoadNextPages(out success);
			if (success) {
				foreach (DataStreamItem page in pages) {
					selectedItems.AddRange(page.Items);
				}
				return selectedItems.ToArray();
			}
			return null;
		}
		#endregion
		
		#region Get Selected methods in agregate mode
		/// <summary>
		/// A lazy iterator: nothing loads until enumeration. It nulls the window so
		/// GetNextPageIndex restarts at page 0. Example with PreloadPages 3 and 7 pages: the rounds
		/// show pages 0-2, then 3-5, then only 6, after which CanUndo is false and iteration ends.
		/// </summary>
		public IEnumerable<FileEntryViewModel> AllItems {
			get {
				VisiblePages = null;
				do {
					bool success = true;
					ShiftWindow(PreloadPages, out success);
					// A failed fetch ends the sequence early, after the items already yielded.
					if (!success) yield break;
					foreach (DataStreamItem page in VisiblePages) {
						foreach (FileEntryViewModel item in page.Items) {
							yield return item;
						}
					}
				} while (CanUndo);
			}
		}
		
		/// <summary>
		/// Like GetDocuments, but it uses CountNextPages, so the pages returned hold queries and
		/// stay empty until AddPage loads each one.
		/// </summary>
		public IPageSource[] GetAllPages() {
			if (nodeSource == null && streamSource == null) return new IPageSource[0];
			List<DataStreamItem> gathered = new List<DataStreamItem>();
			bool success = true;
			while (!isExhausted && success) isExhausted = !CountNextPages(out success);
			if (success) {
				foreach (DataStreamItem page in pages) {
					gathered.Add(page);
				}
				return gathered.ToArray();
			}
			return null;
		}

		/// <summary>
		/// Each call advances the window by PreloadPages through the locked path and returns a copy
		/// of it. Two calls in a row return different pages, and a failed fetch returns null.
		/// </summary>
		public IPageSource[] GetVisiblePages() {

			if (nodeSource == null && streamSource == null) return new IPageSource[0];
			bool success;
			ShiftWindowLocked(PreloadPages, out success);
			if (success) {
				List<DataStreamItem> gathered = new List<DataStreamItem>();
				foreach (DataStreamItem page in VisiblePages)
					gathered.Add(page);
				return gathered.ToArray();
			} else
				return null;
		}

		/// <summary>
		/// A positive count moves forward and a negative one moves back, and the return value is
		/// the number of pages moved, negative for a backward move. Forward appends the next pages,
		/// loading them with LoadNextPages as needed, and trims the front so exactly count pages
		/// remain. Backward prepends pages before the first visible one and trims to visibleLimit.
		/// </summary>
		public int ShiftWindow(int count, out bool success) {

			success = true;
			// Zero is a no-op with success set to true.
			if (count == 0) return 0;
			if (count > 0) {
				int start = GetNextPageIndex();
				while (start + count > pages.Count && !isExhausted && success) isExhausted = !LoadNextPages(out success);
				// On failure the window is left unchanged and 0 is returned.
				if (!success) return 0;
				// Clamped to the pages that exist. Example: start 6 with 7 pages turns 3 into 1,
				// and with start equal to pages.Count the count becomes 0 and the window stays as
				// it was.
				if (start + count > pages.Count) count = pages.Count - start;
				for (int n = start; n < start + count; n++)
					visiblePages.Add(pages[n]);
				while (count > 0 && visiblePages.Count > count) visiblePages.RemoveAt(0);
				// With no pages at all a placeholder page 0 with empty collections is created and
				// shown, so forward moves never leave an empty window.
				if (pages.Count == 0) {
					DataStreamItem page = new DataStreamItem();
					page.PageCount = 0;
					pages.Add(page);
					page.Items = new ObservableCollection<FileEntryViewModel>();
					page.Selected = new ObservableCollection<FileEntryViewModel>();
					visiblePages.Add(page);
				}
				return count;
			} else {
				int back = -count;
				// The window must not be empty here. Example: window [4,5,6], count -3 and
				// visibleLimit 3 insert 3, 2 and 1, trim back to [1,2,3] and return -3. With a
				// first page of 1 the move is clamped to one page.
				int start = visiblePages[0].PageCount;
				if (back > start) back = start;
				for (int n = start - 1; n >= start - back; n--) visiblePages.Insert(0, pages[n]);
				while (visiblePages.Count > visibleLimit) visiblePages.RemoveAt(visibleLimit);
				return -back;
			}
		}
		/// <summary>
		/// Same movement as ShiftWindow, but forward loading uses CountNextPages, so the new pages
		/// hold queries rather than items, and the window is changed on the dispatcher thread.
		/// </summary>
		public int ShiftWindowLocked(int count, out bool success) {

			success = true;
			if (count == 0) return 0;
			// Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
			if (!Dispatcher.CheckAccess()) {
				bool done = true;
				// The out value is captured from the nested call on the dispatcher and copied
				// back, since out parameters cannot cross the Invoke delegate directly.
				int moved = (int)Dispatcher.Invoke(new Func<int>(() => ShiftWindowLocked(count, out done)));
				success = done;
				return moved;
			}
			lock (this) {
				if (count > 0) {
					int start = GetNextPageIndex();
					while (start + count > pages.Count && !isExhausted && success) isExhausted = !CountNextPages(out success);
					if (!success) return 0;
					if (start + count > pages.Count) count = pages.Count - start;
					ShowPages(start, count);
					return count;
				} else {
					int back = -count;
					int start = visiblePages[0].PageCount;
					if (back > start) back = start;
					for (int n = start - 1; n >= start - back; n--) visiblePages.Insert(0, pages[n]);
					while (visiblePages.Count > visibleLimit) visiblePages.RemoveAt(visibleLimit);
					return -back;
				}
			}
		}
		#endregion


		#region Page access internal sync methods
		/// <summary>
		/// Returns the index after the last visible page, or 0 for an empty window. It also creates
		/// the window if it is null, which is how AllItems restarts from page 0.
		/// </summary>
		private int GetNextPageIndex() {
			if (!Dispatcher.CheckAccess()) {
				return (int)Dispatcher.Invoke(new CountFunc(GetNextPageIndex), null);
			}
			else {
				int start = 0;
				if (visiblePages == null) visiblePages = new ObservableCollection<DataStreamItem>();
				else if (visiblePages.Count > 0) start = visiblePages[visiblePages.Count - 1].PageCount + 1;
				return start;
			}
		}
		/// <summary>
		/// Appends pages[start..start+count) to the window and trims its front to count pages,
		/// adding a placeholder page when none exist. Off-thread calls are marshaled to the
		/// dispatcher.
		/// </summary>
		private void ShowPages(int start, int count) {
			if (!Dispatcher.CheckAccess()) {
				Dispatcher.Invoke(new InsertWindowAction(ShowPages), new object[] { start, count });
			}
			else {
				for (int n = start; n < start + count; n++) visiblePages.Add(pages[n]);
				while (count > 0 && visiblePages.Count > count) visiblePages.RemoveAt(0);
				if (pages.Count == 0) {
					DataStreamItem page = new DataStreamItem();
					page.PageCount = 0;
					pages.Add(page);
					page.Items = new ObservableCollection<FileEntryViewModel>();
					page.Selected = new ObservableCollection<FileEntryViewModel>();
					visiblePages.Add(page);
				}
			}
		}
		#endregion

		
		#region Page loading methods
		/// <summary>
		/// Returns true while more pages may follow and false once loading is finished. Each call
		/// continues after the last page's LastRecord for at most pagesToLoad rounds. Example: 25
		/// records, page size 10 and 3 rounds give pages of 10, 10 and 5, and the short last page
		/// returns false.
		/// </summary>
		private bool LoadNextPages(out bool success) {

			success = true;
			if ((FileSystemSyncView.IsInitialized && this.StreamDataSource == null) ||
				(!FileSystemSyncView.IsInitialized && this.NodeDataSource == null))
				return false;

			// PageCount is read through its marshaling getter, so this check works off the
			// dispatcher thread. Once every counted page is loaded, no fetch runs.
			if (pages.Count == PageCount)
				return false;

			Data.FileSystemVShellDB.FileEntry lastRecord = null;
			if (pages != null && pages.Count > 0)
				lastRecord = pages[pages.Count - 1].LastRecord;

			// lastRecord moves forward each round, so each fetch starts after the page built in
			// the round before.
			for (int page = 0; page < pagesToLoad; page++) {

				List<Data.FileSystemVShellDB.FileEntry> gathered = new List<Data.FileSystemVShellDB.FileEntry>();

				if (!FileSystemSyncView.IsInitialized) {

					var r = NodeDataSource.Fetch(lastRecord, out success);
					// A fetch failure returns true with success false, and every caller checks
					// success before trusting the return value.
					if (!success) return true;
					// Deleted records are dropped before Take, so they do not use up page slots.
					r = r.Where(d => !((RecordBase)d).IsDeleted).Take(CurrentPageIndex);
					foreach (FileNode2 item in r) gathered.Add(item);

				} else {

					var r = StreamDataSource.Fetch(lastRecord, out success);
					if (!success) return true;
					r = r.Where(d => !((RecordBase)d).IsDeleted).Take(CurrentPageIndex);
					// An exception while enumerating shows a message and keeps whatever records
					// were gathered before it, which can make the page short and end loading.
					try
					{
						foreach (FileInfoItem item in r) gathered.Add(item);
					}
					catch
					{
						System.Windows.MessageBox.Show(Resources.StringResources.ForeignObjNullWarning);
					}

				}

				// An empty fetch ends loading without adding an empty page.
				if (gathered.Count == 0) return false;

				DataStreamItem newPage = new DataStreamItem();
				newPage.IsLoaded = true;
				// The page's PageCount is its position in pages, which the window code treats as
				// its index.
				newPage.PageCount = pages.Count;
				lastRecord = gathered[gathered.Count - 1];
				newPage.SortLevel = RootPageIndex;
				newPage.SortDirections[RootPageIndex] = IsAutoLoad ? DataStreamItem.SortDirection.Ascending : DataStreamItem.SortDirection.Descending;
				newPage.RootFilter = RootFilter;
				newPage.Document = this;
				// FirstItem and LastItem are new wrappers, separate from the ones in Items.
				newPage.LastItem = new FileEntryViewModel(lastRecord);
				newPage.FirstItem = new FileEntryViewModel(gathered[0]);
				newPage.Items = new ObservableCollection<FileEntryViewModel>();
				foreach (Data.FileSystemVShellDB.FileEntry item in gathered) {

					Data.FileSystemVShellDB.FileEntry d = item;
					FileEntryViewModel entry;
					// Pinned records reuse the shared wrapper from filterCache and only swap its
					// entity, so one wrapper survives reloads. Other records get a new wrapper
					// each time.
					if (((RecordBase)d).IsPinned) {
						if (filterCache.TryGetValue(d._297584970.ToString(), out entry))
							entry.Entity = d;
						else {
							entry = new FileEntryViewModel(d);
							filterCache.Add(d._297584970.ToString(), entry);
						}
					} else
						entry = new FileEntryViewModel(d);

					entry.Page = newPage;

					if (!FileSystemSyncView.IsInitialized)
						entry.Context = NodeDataSource;
					else
						entry.Context = StreamDataSource;
					// A wrapper already flagged IsDeleted, for example a cached one passed to
					// MarkDeleted, is not shown.
					if (!entry.IsDeleted) newPage.Items.Add(entry);
				}
				// Page 0 adopts pinnedItems as its AddedItems and also shows them, skipping
				// deleted or already present ones.
				if (newPage.PageCount == 0 && pinnedItems != null) {
					newPage.AddedItems = pinnedItems;
					foreach (FileEntryViewModel item in pinnedItems) {
						FileEntryViewModel d = item;
						if (!d.IsDeleted && !newPage.Items.Contains(d)) newPage.Items.Add(d);
					}
				}
				pages.Add(newPage);
				// The next fetch round and the next call read this value to continue after this
				// page.
				newPage.LastRecord = lastRecord;
				// A page shorter than the page size means the source has no more records.
				if (gathered.Count < minPageItems) return false;
			}

			// A full final round still stops once the counted page total is reached.
			return pages.Count < maxPages;

		}
		/// <summary>
		/// Follows the same stopping rules as LoadNextPages but keeps each page's query instead of
		/// wrapping records. It still enumerates the query once to count it and find its last
		/// record, and AddPage enumerates it again later.
		/// </summary>
		private bool CountNextPages(out bool success) {

			success = true;
			if ((FileSystemSyncView.IsInitialized && this.StreamDataSource == null) ||
				(!FileSystemSyncView.IsInitialized && this.NodeDataSource == null))
				return false;

			if (pages.Count == PageCount)
				return false;

			Data.FileSystemVShellDB.FileEntry lastRecord = null;
			if (pages != null && pages.Count > 0)
				lastRecord = pages[pages.Count - 1].LastRecord;

			for (int page = 0; page < pagesToLoad; page++) {

				int count = 0;

				// The page is made on the dispatcher before the fetch. If the fetch comes back
				// empty the page is discarded, never added.
				var newPage = CreatePage();

				if (!FileSystemSyncView.IsInitialized) {

					var r = NodeDataSource.Fetch(lastRecord, out success);
					if (!success) return true;
					r = r.Where(d => !((RecordBase)d).IsDeleted).Take(CurrentPageIndex);
					// FirstOrDefault executes the query once just to detect an empty result.
					if (r.FirstOrDefault() == null) return false;
					// The stored query is enumerated again by AddPage, so records changed in the
					// meantime can differ from those counted here.
					newPage.NodeQuery = r;

					foreach (var item in r) {
						lastRecord = item;
						count++;
					}

				} else {

					var r = StreamDataSource.Fetch(lastRecord, out success);
					if (!success) return true;
					r = r.Where(d => !((RecordBase)d).IsDeleted).Take(CurrentPageIndex);
					if (r.FirstOrDefault() == null) return false;
					newPage.StreamQuery = r;

					foreach (var item in r) {
						lastRecord = item;
						count++;
					}

				}

				// Index, sort settings and an empty Items collection are assigned on the
				// dispatcher before the page joins pages. LastRecord is set afterwards.
				AppendPage(newPage);
				newPage.LastRecord = lastRecord;
				// A short count ends loading, as in LoadNextPages.
				if (count < minPageItems) return false;

			}
			return pages.Count < maxPages;
		}
		#endregion

		#region Page access internal async methods
		/// <summary>
		/// Creates the page on the dispatcher thread, marshaling when called from another.
		/// </summary>
		private DataStreamItem CreatePage() {
			if (!Dispatcher.CheckAccess()) {
				return (DataStreamItem)Dispatcher.Invoke(new PageFactory(CreatePage), null);
			}
			else {
				return new DataStreamItem();
			}
		}
		/// <summary>
		/// The page's PageCount becomes its position in pages before it is added. Off-thread calls
		/// are marshaled to the dispatcher.
		/// </summary>
		private void AppendPage(DataStreamItem page) {
			if (!Dispatcher.CheckAccess()) {
				Dispatcher.Invoke(new AddPageAction(AppendPage), new object[] { page });
			}
			else {
				page.PageCount = pages.Count;
				page.SortLevel = RootPageIndex;
				page.SortDirections[RootPageIndex] = IsAutoLoad ? DataStreamItem.SortDirection.Ascending : DataStreamItem.SortDirection.Descending;
				page.RootFilter = RootFilter;
				page.Document = this;
				page.Items = new ObservableCollection<FileEntryViewModel>();
				pages.Add(page);
			}
		}
		#endregion

		#region Page loading public methods
		/// <summary>
		/// Fills a page produced by CountNextPages from its stored query. IsLoaded is set before
		/// the query runs, so a later call does nothing even if this one found no query. The page
		/// must be a DataStreamItem with Items already created.
		/// </summary>
		public void AddPage(IPageSource page) {
			if (page.IsLoaded) return;
			DataStreamItem target = page as DataStreamItem;
			target.IsLoaded = true;

			List<Data.FileSystemVShellDB.FileEntry> gathered = new List<Data.FileSystemVShellDB.FileEntry>();
			if (!FileSystemSyncView.IsInitialized) {
				if (target.NodeQuery == null) return;
				foreach (FileNode2 item in target.NodeQuery) gathered.Add(item);
			} else {
				if (target.StreamQuery == null) return;
				// As in LoadNextPages, an enumeration error shows a message and keeps the records
				// read so far.
				try
				{
					foreach (FileInfoItem item in target.StreamQuery) gathered.Add(item);
				}
				catch
				{
					System.Windows.MessageBox.Show(Resources.StringResources.ForeignObjNullWarning);
				}
			}

			foreach (Data.FileSystemVShellDB.FileEntry item in gathered) {
				Data.FileSystemVShellDB.FileEntry d = item;
				FileEntryViewModel entry;
				// Pinned records reuse or create the shared cached wrapper, and all others get a
				// new one.
				if (((RecordBase)d).IsPinned) {
					if (filterCache.TryGetValue(d._297584970.ToString(), out entry))
						entry.Entity = d;
					else {
						entry = new FileEntryViewModel(d);
						filterCache.Add(d._297584970.ToString(), entry);
					}
				} else
					entry = new FileEntryViewModel(d);

				entry.Page = target;

				if (!FileSystemSyncView.IsInitialized)
					entry.Context = NodeDataSource;
				else
					entry.Context = StreamDataSource;
				if (!entry.IsDeleted) target.Items.Add(entry);
			}
			// FirstItem and LastItem are the displayed wrappers themselves here, unlike in
			// LoadNextPages. An empty page leaves them unset.
			if (target.Items.Count > 0) {
				target.FirstItem = target.Items[0];
				target.LastItem = target.Items[target.Items.Count - 1];
			}
			// Page 0 adopts pinnedItems as its AddedItems, as in LoadNextPages.
			if (target.PageCount == 0 && pinnedItems != null) {
				target.AddedItems = pinnedItems;
				foreach (FileEntryViewModel item in pinnedItems) {
					FileEntryViewModel d = item;
					if (!d.IsDeleted && !target.Items.Contains(d)) target.Items.Add(d);
				}
			}
		}
		#endregion

		#region Reference Setting
		/// <summary>
		/// Uses the active source's key lookup. The entity is replaced only when a record is found,
		/// but the item is bound to the source in either case.
		/// </summary>
		public void AssignItemFromKey(FileEntryViewModel item, string key) {
			DataSourceBase source = null;
			if (!FileSystemSyncView.IsInitialized)
				source = NodeDataSource;
			else
				source = StreamDataSource;
			if (source != null) {
				Data.FileSystemVShellDB.FileEntry found = source.FindByKey(key);
				if (found != null) item.Entity = found;
				item.Context = source;
			}
		}

		/// <summary>
		/// Returns the cached wrapper for the key with its entity refreshed, or caches and returns
		/// a new one. It returns null when there is no source or no match.
		/// </summary>
		public FileEntryViewModel FindItemByKey(string key) {
			DataSourceBase source = null;
			if (!FileSystemSyncView.IsInitialized)
				source = NodeDataSource;
			else
				source = StreamDataSource;
			if (source == null) return null;
			Data.FileSystemVShellDB.FileEntry found = source.FindByKey(key);
			if (found != null) {
				FileEntryViewModel entry;
				if (filterCache.TryGetValue(found._297584970.ToString(), out entry))
					entry.Entity = found;
				else {
					entry = new FileEntryViewModel(found);
					filterCache.Add(found._297584970.ToString(), entry);
				}
				entry.Context = source;
				return entry;
			}
			return null;
		}
		#endregion

		#region Save mode
        /// <summary>
        /// Installs a fresh FileNodeDataStream as the sync view's stream, while this instance
        /// finishes the work. Without auto-save the context's FileStreams set is dropped. With it,
        /// AllItems loads every page through this instance's window so each wrapper can commit and
        /// lose its filters, and the context is then marked clean. Both paths empty the shared
        /// wrapper cache.
        /// </summary>
        public void SetAutoSave(bool autoSave)
        {
			FileSystemSyncView.DataStream = new FileNodeDataStream();
			if (!autoSave)
				FileSystemVShellDataContext.Current.FileStreams = null;
			else {
				foreach (FileEntryViewModel item in AllItems) {
					item.Commit();
					item.Filters = null;
				}
				FileSystemVShellDataContext.Current.IsDirty = false;
			}
			filterCache.Clear();
        }
		#endregion

		#region Dispatcher delegates
		/// <summary>
		/// Delegate types for Dispatcher.Invoke, which takes a Delegate plus an argument array.
		/// </summary>
		private delegate DataStreamItem PageFactory();
		private delegate int CountFunc();
		private delegate void InsertWindowAction(int start, int count);
		private delegate void AddPageAction(DataStreamItem page);
		#endregion

		#region Stream types
		/// <summary>
		/// Each member has an explicit int value, so stored or compared values stay fixed if
		/// members are reordered.
		/// </summary>
		public enum NtfsStreamType : int {
			Unknown = 0,
			Data = 1,
			ExternalData = 2,
			SecurityData = 3,
			AlternateData = 4,
			Link = 5,
			PropertyData = 6,
			ObjectID = 7,
			ReparseData = 8,
			SparseDock = 9,
		}
		#endregion


		#region Linq extension methods to repository data
		#region DataSourceBase
		/// <summary>
		/// Non-generic base that lets key lookups run on either data-source type without knowing
		/// its record type, as AssignItemFromKey and FindItemByKey do.
		/// </summary>
		public abstract class DataSourceBase : IQueryCopy {
			public abstract Data.FileSystemVShellDB.FileEntry FindByKey(string key);
			public override string TypeKey {
				get { return "__734527667"; }
			}
			public override string ItemTypeKey {
				get { return "__734527667"; }
			}
		}
		#endregion
		#region EmptyQuery
		/// <summary>
		/// A query step with no filter of its own. Its path-building overloads add one to depth and
		/// hand off to the child node's query, or with only a name they contribute an empty path.
		/// </summary>
		public class EmptyQuery : IQueryCopy {
			public override string TypeKey {
				get { return "__734527667"; }
			}
			public override string ItemTypeKey {
				get { return "__734527667"; }
			}
			#region Constructors
			public override FilterExpression CreateFilter() {
				return null;
			}
			FileNode[] selectedNames = null;
			public EmptyQuery(FileNode[] names) {
				selectedNames = names;
			}
			public override IQueryCopy Clone() {
				// The clone shares the same key-node array and copies ParameterExpr.
				return new EmptyQuery(selectedNames) { ParameterExpr = ParameterExpr };
			}
			#endregion
			#region Path building
			public override string BuildPath(RecordBase item, string Name, ref int depth, ref bool usesParameter, out bool hasValue, out bool success) {
				success = true;
				hasValue = true;
				depth++;
				return "";
			}
			public override string BuildPath(RecordBase item, FileNode node, ref int depth, ref bool usesParameter, out bool hasValue, out bool success) {
				depth++;
				return node.Child.Query.BuildPath(item, node.Child, ref depth, ref usesParameter, out hasValue, out success);
			}
			public override string BuildPath(RecordBase item, FileNode node, bool Prefix, ref int depth, ref bool usesParameter, out bool hasValue, out bool success) {
				depth++;
				return node.Child.Query.BuildPath(item, node.Child, Prefix, ref depth, ref usesParameter, out hasValue, out success);
			}
			#endregion
		}
		#endregion
		#region DataSource
		/// <summary>
		/// Holds the source and the compiled current filter for one record type. The static caches
		/// belong to each closed generic type, so FileInfoItem and FileNode2 sources never share
		/// entries.
		/// </summary>
		public abstract class DataSource<ItemType> : DataSourceBase where ItemType : Data.FileSystemVShellDB.FileStreamBase {
			#region Constructors
			public DataSource() {
			}
			/// <summary>
			/// Rebound by the outer class's data-source properties on every read.
			/// </summary>
			public IEnumerable<ItemType> Source = null;

			/// <summary>
			/// Reused when there is no filter expression, so repeated fetches pass the same
			/// parameter object and hit the key-filter cache.
			/// </summary>
			protected System.Linq.Expressions.ParameterExpression cachedParameter = null;
			/// <summary>
			/// lastFilter and appliedFilter both end up holding the filter from the most recent
			/// ApplyFilter call.
			/// </summary>
			protected FilterExpression lastFilter = null;
			protected FilterExpression appliedFilter = null;
			/// <summary>
			/// The current filter as an expression tree for IQueryable sources, with filterFunc as
			/// its compiled form for in-memory sources.
			/// </summary>
			protected System.Linq.Expressions.Expression<Func<ItemType, bool>> filterExpression = null;
			protected Func<ItemType, bool> filterFunc = null;
			public string Title = "";


			/// <summary>
			/// Only IQueryable or List sources accept inserts and deletes. CommitChanges and
			/// RollbackChanges skip all work otherwise.
			/// </summary>
			public bool IsWritable { get { return Source is IQueryable<ItemType> || Source is List<ItemType>; } }

			#endregion
			#region Fetch
			/// <summary>
			/// Returns the ordered, filtered records that follow lastItem, or all records from the
			/// start when lastItem is null. Setting success to false signals failure, with null as
			/// the result.
			/// </summary>
			public abstract IEnumerable<ItemType> Fetch(Data.FileSystemVShellDB.FileEntry lastItem, out bool success);
			#endregion

			#region Key filters
			public override FilterExpression CreateFilter() {
				return new FileStreamFilter();
			}
			/// <summary>
			/// Dictionary keys cannot be null, so this shared instance stands in for the unfiltered
			/// case in filterCache.
			/// </summary>
			private static FilterExpression emptyFilter = new FileStreamFilter();
			/// <summary>
			/// Keyed by filter object. Each entry holds [expression, title, compiled delegate], and
			/// SetDefaultFilter empties it because those entries embed the old default.
			/// </summary>
			protected static Dictionary<FilterExpression, System.Collections.ArrayList> filterCache = new Dictionary<FilterExpression, System.Collections.ArrayList>();
			/// <summary>
			/// Maps record key plus key string to [expression, compiled delegate, parameter].
			/// </summary>
			protected static Dictionary<string, System.Collections.ArrayList> keyFilterCache = new Dictionary<string, System.Collections.ArrayList>();

			/// <summary>
			/// Builds the continuation predicate from lastItem's key values. The first page, with a
			/// null lastItem, gets none. A cached entry is reused only when it was built for the
			/// same ParameterExpression object, because combining bodies built on different
			/// parameter objects would leave one parameter unbound.
			/// </summary>
			protected virtual void BuildKeyFilter(Data.FileSystemVShellDB.FileEntry lastItem, string[] Keys, System.Linq.Expressions.ParameterExpression d, out System.Linq.Expressions.Expression<Func<ItemType, bool>> keyExpression, out Func<ItemType, bool> keyFunc, out bool success) {
				success = true;
				keyExpression = null;
				keyFunc = null;
				if (lastItem != null) {
					string keyString = GetKeyString(lastItem, Keys, out success);
					if (!success) return;
					// Example shape: key "K" with key string "S" caches under "K_(S)", so
					// different key columns of the same record get separate entries.
					string cacheKey = lastItem._297584970 + "_(" + keyString + ")";
					System.Collections.ArrayList cached = null;
					if (!keyFilterCache.TryGetValue(cacheKey, out cached) || cached[2] as System.Linq.Expressions.ParameterExpression != d) {
						FilterExpression root = CreateFilter();
						FilterExpression parsed = ParseInto(root, keyString);
						if (parsed != null && root == parsed) {
							// lastItem enters the tree as a constant, so the parsed condition
							// compares each candidate record with that record's values.
							System.Linq.Expressions.ConstantExpression lastConstant = System.Linq.Expressions.Expression.Constant(lastItem);
							string text;
							System.Linq.Expressions.Expression body = parsed.ToExpression(d, lastConstant, false, out text);
							keyExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(body, new System.Linq.Expressions.ParameterExpression[] { d });
							keyFunc = keyExpression.Compile();
							if (cached == null) {
								cached = new System.Collections.ArrayList();
								cached.Add(keyExpression);
								cached.Add(keyFunc);
								cached.Add(d);
								keyFilterCache.Add(cacheKey, cached);
							} else {
								cached[0] = keyExpression;
								cached[1] = keyFunc;
								cached[2] = d;
							}
						}
					} else {
						keyExpression = cached[0] as System.Linq.Expressions.Expression<Func<ItemType, bool>>;
						keyFunc = cached[1] as Func<ItemType, bool>;
					}
				}
			}
			/// <summary>
			/// Static default filter shared by every instance of this record type, built by
			/// SetDefaultFilter and folded into every ApplyFilter result.
			/// </summary>
			protected static System.Linq.Expressions.Expression<Func<ItemType, bool>> defaultFilterExpression = null;
			protected static Func<ItemType, bool> defaultFilterFunc = null;
			#endregion
			#region Path building
			/// <summary>
			/// Maps a column name to a member path under the parameter prefix and this query's
			/// Path. An unknown name sets success to false. For the name column a null value on the
			/// resolved record yields the literal "null" with hasValue false.
			/// </summary>
			public override string BuildPath(RecordBase item, string Name, ref int depth, ref bool usesParameter, out bool hasValue, out bool success) {
				hasValue = true;
				success = true;
				ItemType target = ResolveItem(item, false);
				string result;

				switch(Name)
				{
					case "StreamID":
						usesParameter = true;
						result = "_2049591891." + Path + "_297584970";
						break;
					case "FileID":
						usesParameter = true;
						result = "_2049591891." + Path + "__390303800";
						break;
					case "FileStreamSize":
						usesParameter = true;
						result = "_2049591891." + Path + "__1818024172";
						break;
					case "FileStreamType":
						usesParameter = true;
						result = "_2049591891." + Path + "__799481467";
						break;
					case "FileStreamTypeID":
						usesParameter = true;
						result = "_2049591891." + Path + "_85229932";
						break;
					case "FileStreamName":
						usesParameter = true;
						if (target._764908781 == null) {
							hasValue = false;
							result = "null";
						} else
							result = "_2049591891." + Path + "_764908781";
						break;
					default:
						success = false;
						result = "";
						break;
				}

				return result;
			}
			public override string BuildPath(RecordBase item, FileNode node, ref int depth, ref bool usesParameter, out bool hasValue, out bool success)
            {
				return BuildPath(item, node, true, ref depth, ref usesParameter, out hasValue, out success);
			}
			/// <summary>
			/// With Prefix false the leading parameter segment is left off, which nested reference
			/// calls use. A FileNodeRef column requires a child node. It points the child query's
			/// Path one reference deeper, recurses without prefix, and adds the prefix only when
			/// the child produced a value.
			/// </summary>
			public override string BuildPath(RecordBase item, FileNode node, bool Prefix, ref int depth, ref bool usesParameter, out bool hasValue, out bool success) {

				hasValue = true;
				success = true;

				RecordBase record = item;
				// For a group-only column source only the last segment of Path is resolved.
				ItemType target = ResolveItem(record, node.ColumnSource != null ? node.ColumnSource.IsGroupOnly : false);
				string path, previousPath, childPath, result;

				switch (node.Name) {
					case "StreamID":
						usesParameter = true;
						if (Prefix) {
							result = "_2049591891." + Path + "_297584970";
						} else {
							result = Path + "_297584970";
						}
						break;
					case "FileID":
						usesParameter = true;
						if (Prefix) {
							result = "_2049591891." + Path + "__390303800";
						} else {
							result = Path + "__390303800";
						}
						break;
					case "FileStreamSize":
						usesParameter = true;
						if (Prefix) {
							result = "_2049591891." + Path + "__1818024172";
						} else {
							result = Path + "__1818024172";
						}
						break;
					case "FileStreamType":
						usesParameter = true;
						if (Prefix) {
							result = "_2049591891." + Path + "__799481467";
						} else {
							result = Path + "__799481467";
						}
						break;
					case "FileStreamTypeID":
						usesParameter = true;
						if (Prefix) {
							result = "_2049591891." + Path + "_85229932";
						} else {
							result = Path + "_85229932";
						}
						break;
					case "FileStreamName":
						usesParameter = true;
						if (target._764908781 == null) {
							hasValue = false;
							result = "null";
						} else if (Prefix) {
							result = "_2049591891." + Path + "_764908781";
						} else {
							result = Path + "_764908781";
						}
						break;
					case "FileNodeRef":
						if (node.Child == null) {
							success = false;
							return null;
						}
						depth++;
						previousPath = node.Child.Query.Path;
						// Example: with Path "" the child's Path becomes "__1952456510.", so its
						// members are read through the reference.
						node.Child.Query.Path = Path + "__1952456510.";

						if (FileSystemSyncView.IsInitialized) {
							if (Prefix) {
								childPath = node.Child.Query.BuildPath(target, node.Child, false, ref depth, ref usesParameter, out hasValue, out success);
								if (hasValue) {
                                    path = "_2049591891." + childPath;
								} else
									path = childPath;
							} else {
								path = node.Child.Query.BuildPath(target, node.Child, false, ref depth, ref usesParameter, out hasValue, out success);
							}
						} else {
							if (Prefix) {
								childPath = node.Child.Query.BuildPath(target, node.Child, false, ref depth, ref usesParameter, out hasValue, out success);
								if (hasValue) {
                                    path = "_2049591891." + childPath;
								}
								else
									path = childPath;
							} else {
								path = node.Child.Query.BuildPath(target, node.Child, false, ref depth, ref usesParameter, out hasValue, out success);
							}
						}

						if (!success) {
							return null;
						} else
							return path;
					default:
						success = false;
						result = "";
						break;
				}

				return result;
			}

			/// <summary>
			/// Walks the dotted Path by reflection from the record, and an empty Path returns the
			/// record itself. Example: "A.B." trims to [A, B] and reads item.A.B. With last set it
			/// reads only B from the item. A missing property makes GetProperty return null and the
			/// next step throws.
			/// </summary>
			protected ItemType ResolveItem(RecordBase item, bool last) {
				if (Path.Trim() == "") return (object)item as ItemType;
				string[] s = Path.TrimEnd(".".ToCharArray()).Split(".".ToCharArray());
				var e = item as object;
				if (last) {
					var p = e.GetType().GetProperty(s[s.Length - 1]);
					e = p.GetValue(e, null);
				} else
					for (var i = 0; i < s.Length; i++) {
						var p = e.GetType().GetProperty(s[i]);
						e = p.GetValue(e, null);
					}
				return e as ItemType;
			}
			#endregion
			#region Filter application
			public void ApplyFilter(FilterExpression filter) {
				ApplyFilter(filter, false);
			}
			/// <summary>
			/// On a cache miss, or when force is set, the filter lambda is built and combined with
			/// the static default as (not `__1267499714` or default) and filter. The result is
			/// compiled, and expression, Title and delegate are stored. On a hit all three are
			/// restored, including Title.
			/// </summary>
			public void ApplyFilter(FilterExpression filter, bool force)
			{
				lastFilter = filter;
				System.Collections.ArrayList cached;
				var cacheKey = filter != null ? filter : emptyFilter;
				if (force || !filterCache.TryGetValue(cacheKey, out cached)) {
					cached = new System.Collections.ArrayList();
					System.Linq.Expressions.Expression<Func<ItemType, bool>> lambda1;
					if (filter != null) {
						// Uses the default expression's parameter when there is one, so both
						// bodies share one ParameterExpression and can be joined with AndAlso.
						var parameter = defaultFilterExpression == null
							? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")
							: defaultFilterExpression.Parameters[0];
						// The filter writes its display text straight into the Title field.
						var body = filter.ToExpression(parameter, out Title);
						lambda1 = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(body, parameter);
					} else
						lambda1 = null;

					if (defaultFilterExpression == null) {
						filterExpression = lambda1;
						filterFunc = filterExpression == null ? null : filterExpression.Compile();
					} else
					if (lambda1 != null) {
						var p = defaultFilterExpression.Parameters[0];
						var notHidden = System.Linq.Expressions.Expression.Not(System.Linq.Expressions.Expression.PropertyOrField(p, "__1267499714"));
						var orDefault = System.Linq.Expressions.Expression.OrElse(notHidden, defaultFilterExpression.Body);
						filterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(
							System.Linq.Expressions.Expression.AndAlso(orDefault, lambda1.Body), p);
						filterFunc = filterExpression.Compile();
					}
					else
					{
						var p = defaultFilterExpression.Parameters[0];
						var notHidden = System.Linq.Expressions.Expression.Not(System.Linq.Expressions.Expression.PropertyOrField(p, "__1267499714"));
						var orDefault = System.Linq.Expressions.Expression.OrElse(notHidden, defaultFilterExpression.Body);
						filterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(
							orDefault, p);
						filterFunc = filterExpression.Compile();
					}

					cached.Add(filterExpression);
					cached.Add(Title);
					cached.Add(filterFunc);
					// Adds when the entry is missing and overwrites it when a forced rebuild finds
					// one, so force never adds a duplicate key.
					if (!force || !filterCache.ContainsKey(cacheKey))
						filterCache.Add(cacheKey, cached);
					else
						filterCache[cacheKey] = cached;
				} else {
					filterExpression = cached[0] as System.Linq.Expressions.Expression<Func<ItemType, bool>>;
					Title = cached[1] as string;
					filterFunc = cached[2] as Func<ItemType, bool>;
				}
				appliedFilter = filter;
			}
			#endregion
			#region Default filter
			/// <summary>
			/// Clears the compiled-filter cache first, since cached lambdas embed the old default.
			/// The first filter creates the parameter, and later ones are ANDed onto the existing
			/// body with the same parameter. Null removes the default and returns an empty string.
			/// </summary>
			public static string SetDefaultFilter(FilterExpression filter) {
				if (filter == null) {
					if (filterCache != null) filterCache.Clear();
					defaultFilterExpression = null;
					defaultFilterFunc = null;
					return "";
				}
				if (filterCache != null) filterCache.Clear();
				string text;
				if (defaultFilterExpression == null) {
					var parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					var body = filter.ToExpression(parameter, true, out text);
					defaultFilterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(body, parameter);
					defaultFilterFunc = defaultFilterExpression.Compile();
				} else {
					var parameter = defaultFilterExpression.Parameters[0];
					var body = filter.ToExpression(parameter, true, out text);
				 	var andE = System.Linq.Expressions.Expression.AndAlso(defaultFilterExpression.Body, body);
					defaultFilterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(andE, parameter);
					defaultFilterFunc = defaultFilterExpression.Compile();
				}
				return text;
			}
			#endregion
			#region Counting and submission

			/// <summary>
			/// Removes one compiled entry so the next ApplyFilter with that filter rebuilds it.
			/// </summary>
			public void RemoveCachedFilter(FilterExpression key)
			{
				filterCache.Remove(key);
			}

			/// <summary>
			/// Counts through an identity Select and the current filter, as a translated expression
			/// on IQueryable sources and as a compiled delegate otherwise. Any exception is shown
			/// in a message box and reported as 0, and RefreshLayout then derives the page count
			/// from 0.
			/// </summary>
			public int CountItems()
			{
                int count;
				try
				{
					if (filterExpression == null)
						if (Source is IQueryable<ItemType>)
						{
							var query = ((IQueryable<ItemType>)Source).AsQueryable();
							var parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
							var selectExp = System.Linq.Expressions.Expression.Lambda<Func<ItemType, ItemType>>(parameter, parameter);
							count = query.Select(selectExp).Count();
						}
						else count = Source.Select(d => d).Count();
					else
					{
						if (Source is IQueryable<ItemType>)
						{
							var query = ((IQueryable<ItemType>)Source).AsQueryable();
							var parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
							var selectExp = System.Linq.Expressions.Expression.Lambda<Func<ItemType, ItemType>>(parameter, parameter);
							count = query.Select(selectExp).Where(filterExpression).Count();
						}
						else count = Source.Select(d => d).Where(filterFunc).Count();
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message);
					count = 0;
				}
				return count;
			}

			/// <summary>
			/// Only a LINQ to SQL Table or a List is changed. Any other IQueryable passes
			/// IsWritable but is left untouched here.
			/// </summary>
			public void InsertOnSubmit(ItemType item)
			{
				if (IsWritable)
					if (Source is System.Data.Linq.Table<ItemType>)
						((System.Data.Linq.Table<ItemType>)Source).InsertOnSubmit(item);
					else if (Source is List<ItemType>) ((List<ItemType>)Source).Add(item);
			}

			/// <summary>
			/// Mirrors InsertOnSubmit. A Table queues the delete and a List removes the item at
			/// once.
			/// </summary>
			public void DeleteOnSubmit(ItemType item)
			{
				if (IsWritable)
					if (Source is System.Data.Linq.Table<ItemType>)
						((System.Data.Linq.Table<ItemType>)Source).DeleteOnSubmit(item);
					else if (Source is List<ItemType>) ((List<ItemType>)Source).Remove(item);
			}

			/// <summary>
			/// Only an EntitySet that has loaded or assigned values is changed. Any other source,
			/// or an empty unloaded set, stays as it is.
			/// </summary>
			public void AddToSet(ItemType item)
			{
				if (Source is System.Data.Linq.EntitySet<ItemType>)
				{
					var es = Source as System.Data.Linq.EntitySet<ItemType>;
					if (es.HasLoadedOrAssignedValues) es.Add(item);
				}
			}

			public void RemoveFromSet(ItemType item)
			{
				if (Source is System.Data.Linq.EntitySet<ItemType>)
				{
					var es = Source as System.Data.Linq.EntitySet<ItemType>;
					if (es.HasLoadedOrAssignedValues) es.Remove(item);
				}
			}

			/// <summary>
			/// Without a default filter, FileInfoItem mode answers from the context's StreamCache,
			/// ignoring Source, while FileNode2 mode scans Source. With a default filter, an
			/// IQueryable source applies both conditions in the query. An in-memory source checks
			/// the cache against the compiled default, and an in-memory FileNode2 source is scanned
			/// without it.
			/// </summary>
			public override Data.FileSystemVShellDB.FileEntry FindByKey(string key)
			{
				ItemType found = null;
				if (defaultFilterExpression == null)
				{
					// A cache miss or a deleted cached record leaves found null, and Source is not
					// searched as a fallback.
					if (FileSystemSyncView.IsInitialized)
					{
						FileInfoItem cached;
						if (FileSystemVShellDataContext.Current.StreamCache.TryGetValue(key, out cached) && !cached.IsDeleted) {
							return cached;
						}
					}
					else
						found = Source.Where(d => d._297584970 == key && !d.IsDeleted).SingleOrDefault();
				}
				else
				{
					if (Source is IQueryable<ItemType>)
					{
						var query = ((IQueryable<ItemType>)Source).AsQueryable();
						found = query.Where(d => d._297584970 == key && !d.IsDeleted)
							.Where(defaultFilterExpression)
							.SingleOrDefault();
					}
					else
					{
						if (FileSystemSyncView.IsInitialized)
						{
							FileInfoItem cached;
							if (FileSystemVShellDataContext.Current.StreamCache.TryGetValue(key, out cached)
								&& !cached.IsDeleted && defaultFilterFunc((object)cached as ItemType))
							{
								return cached;
							}
						}
						else
							found = Source.Where(d => d._297584970 == key && !d.IsDeleted).SingleOrDefault();
					}
				}

				return found;
			}
			#endregion
		}
		#endregion
		#region StreamIdSource
		/// <summary>
		/// Orders by `_297584970`, then applies the child's ordering chain and orderings for
		/// selected columns not already in the path. It adds the continuation filter and the
		/// current filter last. The other source classes repeat this pipeline with a different
		/// primary member.
		/// </summary>
		public class StreamIdSource<ItemType> : DataSource<ItemType> where ItemType : Data.FileSystemVShellDB.FileStreamBase {
			#region Constructors
			protected string[] selectedNames = null;
			public StreamIdSource(string[] names) {
				selectedNames = names;
			}
			public override IQueryCopy Clone() {
				return new StreamIdSource<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
			}
			#endregion
			#region Execute
			public override IEnumerable<ItemType> Fetch(Data.FileSystemVShellDB.FileEntry lastItem, out bool success) {
				IEnumerable<ItemType> result;
				success = true;
				// Ascending or descending comes from QueryContext. An IQueryable gets an
				// expression key so its provider can translate it, and an in-memory source gets a
				// delegate.
				if (QueryContext.Ascending) {
					if (Source is IQueryable<ItemType>) {
						var query = ((IQueryable<ItemType>)Source).AsQueryable();
						var parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						var member = System.Linq.Expressions.Expression.Property(parameter, "_297584970");
						result = query.OrderBy(System.Linq.Expressions.Expression.Lambda<Func<ItemType, string>>(member, parameter));
					} else result = Source.OrderBy(d => d._297584970);
				} else {
					if (Source is IQueryable<ItemType>) {
						var query = ((IQueryable<ItemType>)Source).AsQueryable();
						var parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						var member = System.Linq.Expressions.Expression.Property(parameter, "_297584970");
						result = query.OrderByDescending(System.Linq.Expressions.Expression.Lambda<Func<ItemType, string>>(member, parameter));
					} else result = Source.OrderByDescending(d => d._297584970);
				}

				// A failing child chain aborts the fetch with null.
				if (QueryContext.Child != null) {
					QueryContext.Child.ItemAppender.ApplyChain<ItemType>(ref result, out success);
					if (!success) return null;
				}

				// Adds a secondary ordering for each selected column, skipping group-only columns
				// and those whose name already appears in PathNodes.
				if (selectedNames != null && selectedNames.Length > 0) {
					var columns = QueryContext.Columns.Where(d => selectedNames.Contains(d.Name));
					var pathNodes = QueryContext.PathNodes;
					foreach (FileNode node in columns) {
						if (node.IsGroupOnly || (node.ColumnSource != null && node.ColumnSource.IsGroupOnly)) continue;
						bool inPath = false;
						foreach (var pathNode in pathNodes) {
							if (pathNode.Name == node.Name) {
								inPath = true;
								break;
							}
						}
						if (!inPath) {
							AppendResult last;
							node.ItemAppender.Append<ItemType>(ref result, QueryContext.Ascending, out last, out success);
							if (!success) return null;
						}
					}
				}

				System.Linq.Expressions.Expression<Func<ItemType, bool>> keyExpression = null;
				Func<ItemType, bool> keyFunc = null;
				Func<ItemType, bool> combined = null;

				// Uses the filter's own parameter when one exists, so the key body and filter body
				// can be joined. Otherwise it uses the cached parameter, which keeps key-filter
				// cache hits.
				var param = filterExpression != null ? filterExpression.Parameters[0] : cachedParameter == null ? (cachedParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")) : cachedParameter;
				BuildKeyFilter(lastItem, selectedNames, param, out keyExpression, out keyFunc, out success);
				if (!success) return null;

				// With both filters present the expression is the AND of the two bodies, and the
				// delegate path calls both compiled functions. With only the filter, the filter
				// stands in for the key filter.
				if (filterExpression != null) {
					if (keyExpression != null) {
						var andExp = System.Linq.Expressions.Expression.AndAlso(keyExpression.Body, filterExpression.Body);
						keyExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(andExp, param);
						combined = new Func<ItemType, bool>(d => keyFunc(d) && filterFunc(d));
					} else {
						keyExpression = filterExpression;
						keyFunc = filterFunc;
					}
				}

				// IQueryable results get the expression so the provider can translate it, and
				// in-memory results get the delegate.
				if (keyExpression != null) {
					if (result is IQueryable<ItemType>)
						result = ((IQueryable<ItemType>)result).AsQueryable().Where(keyExpression);
					else
						result = result.Where(combined != null ? combined : keyFunc);
				}
				return result;
			}
			#endregion
		}
		#endregion
		#region FileSizeSource
		/// <summary>
		/// Same pipeline as StreamIdSource, with the primary order on the long member
		/// `__1818024172`.
		/// </summary>
		public class FileSizeSource<ItemType> : DataSource<ItemType> where ItemType : Data.FileSystemVShellDB.FileStreamBase {
			#region Constructors
			protected string[] selectedNames = null;
			public FileSizeSource(string[] names) {
				selectedNames = names;
			}
			public override IQueryCopy Clone() {
				return new FileSizeSource<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
			}
			#endregion
			#region Execute
			public override IEnumerable<ItemType> Fetch(Data.FileSystemVShellDB.FileEntry lastItem, out bool success) {
                IEnumerable<ItemType> result;
				success = true;
				if (QueryContext.Ascending) {
					if (Source is IQueryable<ItemType>) {
						var query = ((IQueryable<ItemType>)Source).AsQueryable();
						var parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						var member = System.Linq.Expressions.Expression.Property(parameter, "__1818024172");
                        result = query.OrderBy(System.Linq.Expressions.Expression.Lambda<Func<ItemType, long>>(member, parameter));
					} else result = Source.OrderBy(d => d.__1818024172);
				} else {
					if (Source is IQueryable<ItemType>) {
						var query = ((IQueryable<ItemType>)Source).AsQueryable();
						var parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						var member = System.Linq.Expressions.Expression.Property(parameter, "__1818024172");
                        result = query.OrderByDescending(System.Linq.Expressions.Expression.Lambda<Func<ItemType, long>>(member, parameter));
					} else result = Source.OrderByDescending(d => d.__1818024172);
				}

				if (QueryContext.Child != null) {
					QueryContext.Child.ItemAppender.ApplyChain<ItemType>(ref result, out success);
					if (!success) return null;
				}

				if (selectedNames != null && selectedNames.Length > 0) {
					var columns = QueryContext.Columns.Where(d => selectedNames.Contains(d.Name));
					var pathNodes = QueryContext.PathNodes;
					foreach (FileNode node in columns) {
						if (node.IsGroupOnly || (node.ColumnSource != null && node.ColumnSource.IsGroupOnly)) continue;
						bool inPath = false;
						foreach (var pathNode in pathNodes) {
							if (pathNode.Name == node.Name) {
								inPath = true;
								break;
							}
						}
						if (!inPath) {
							AppendResult last;
							node.ItemAppender.Append<ItemType>(ref result, QueryContext.Ascending, out last, out success);
							if (!success) return null;
						}
					}
				}

                System.Linq.Expressions.Expression<Func<ItemType, bool>> keyExpression = null;
                Func<ItemType, bool> keyFunc = null;
                Func<ItemType, bool> combined = null;

				var param = filterExpression != null ? filterExpression.Parameters[0] : cachedParameter == null ? (cachedParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")) : cachedParameter;
				BuildKeyFilter(lastItem, selectedNames, param, out keyExpression, out keyFunc, out success);
                if (!success) return null;

				if (filterExpression != null) {
					if (keyExpression != null)
					{
						var andExp = System.Linq.Expressions.Expression.AndAlso(keyExpression.Body, filterExpression.Body);
						keyExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(andExp, param);
						combined = new Func<ItemType, bool>(d => keyFunc(d) && filterFunc(d));
					}
					else
					{
						keyExpression = filterExpression;
						keyFunc = filterFunc;
					}
				}

				if (keyExpression != null) {
					if (result is IQueryable<ItemType>)
						result = ((IQueryable<ItemType>)result).AsQueryable().Where(keyExpression);
					else
						result = result.Where(combined != null ? combined : keyFunc);
				}
				return result;
			}
			#endregion
		}
		#endregion
		#region FileTypeSource
		/// <summary>
		/// Same pipeline as StreamIdSource, with the primary order on the string member
		/// `__799481467`.
		/// </summary>
		public class FileTypeSource<ItemType> : DataSource<ItemType> where ItemType : Data.FileSystemVShellDB.FileStreamBase {
			#region Constructors
			protected string[] selectedNames = null;
			public FileTypeSource(string[] names) {
				selectedNames = names;
			}
			public override IQueryCopy Clone() {
				return new FileTypeSource<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
			}
			#endregion
			#region Execute
			public override IEnumerable<ItemType> Fetch(Data.FileSystemVShellDB.FileEntry lastItem, out bool success) {
				IEnumerable<ItemType> result;
				success = true;
				if (QueryContext.Ascending) {
					if (Source is IQueryable<ItemType>) {
						var query = ((IQueryable<ItemType>)Source).AsQueryable();
						var parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						var member = System.Linq.Expressions.Expression.Property(parameter, "__799481467");
						result = query.OrderBy(System.Linq.Expressions.Expression.Lambda<Func<ItemType, string>>(member, parameter));
					} else result = Source.OrderBy(d => d.__799481467);
				} else {
					if (Source is IQueryable<ItemType>) {
						var query = ((IQueryable<ItemType>)Source).AsQueryable();
						var parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						var member = System.Linq.Expressions.Expression.Property(parameter, "__799481467");
						result = query.OrderByDescending(System.Linq.Expressions.Expression.Lambda<Func<ItemType, string>>(member, parameter));
					} else result = Source.OrderByDescending(d => d.__799481467);
				}

				if (QueryContext.Child != null) {
					QueryContext.Child.ItemAppender.ApplyChain<ItemType>(ref result, out success);
					if (!success) return null;
				}

				if (selectedNames != null && selectedNames.Length > 0) {
					var columns = QueryContext.Columns.Where(d => selectedNames.Contains(d.Name));
					var pathNodes = QueryContext.PathNodes;
					foreach (FileNode node in columns) {
						if (node.IsGroupOnly || (node.ColumnSource != null && node.ColumnSource.IsGroupOnly)) continue;
						bool inPath = false;
						foreach (var pathNode in pathNodes) {
							if (pathNode.Name == node.Name) {
								inPath = true;
								break;
							}
						}
						if (!inPath) {
							AppendResult last;
							node.ItemAppender.Append<ItemType>(ref result, QueryContext.Ascending, out last, out success);
							if (!success) return null;
						}
					}
				}

				System.Linq.Expressions.Expression<Func<ItemType, bool>> keyExpression = null;
				Func<ItemType, bool> keyFunc = null;
				Func<ItemType, bool> combined = null;

				var param = filterExpression != null ? filterExpression.Parameters[0] : cachedParameter == null ? (cachedParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")) : cachedParameter;
				BuildKeyFilter(lastItem, selectedNames, param, out keyExpression, out keyFunc, out success);
				if (!success) return null;

				if (filterExpression != null) {
					if (keyExpression != null) {
						var andExp = System.Linq.Expressions.Expression.AndAlso(keyExpression.Body, filterExpression.Body);
						keyExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(andExp, param);
						combined = new Func<ItemType, bool>(d => keyFunc(d) && filterFunc(d));
					} else {
						keyExpression = filterExpression;
						keyFunc = filterFunc;
					}
				}

				if (keyExpression != null) {
					if (result is IQueryable<ItemType>)
						result = ((IQueryable<ItemType>)result).AsQueryable().Where(keyExpression);
					else
						result = result.Where(combined != null ? combined : keyFunc);
				}
				return result;
			}
			#endregion
		}
		#endregion
		#region FileTypeIdSource
		/// <summary>
		/// Same pipeline as StreamIdSource, with the primary order on the int member `_85229932`.
		/// </summary>
		public class FileTypeIdSource<ItemType> : DataSource<ItemType> where ItemType : Data.FileSystemVShellDB.FileStreamBase {
			#region Constructors
			protected string[] selectedNames = null;
			public FileTypeIdSource(string[] names) {
				selectedNames = names;
			}
			public override IQueryCopy Clone() {
				return new FileTypeIdSource<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
			}
			#endregion
			#region Execute
			public override IEnumerable<ItemType> Fetch(Data.FileSystemVShellDB.FileEntry lastItem, out bool success) {
				IEnumerable<ItemType> result;
				success = true;
				if (QueryContext.Ascending) {
					if (Source is IQueryable<ItemType>) {
						var query = ((IQueryable<ItemType>)Source).AsQueryable();
						var parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						var member = System.Linq.Expressions.Expression.Property(parameter, "_85229932");
						result = query.OrderBy(System.Linq.Expressions.Expression.Lambda<Func<ItemType, int>>(member, parameter));
					} else result = Source.OrderBy(d => d._85229932);
				} else {
					if (Source is IQueryable<ItemType>) {
						var query = ((IQueryable<ItemType>)Source).AsQueryable();
						var parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						var member = System.Linq.Expressions.Expression.Property(parameter, "_85229932");
						result = query.OrderByDescending(System.Linq.Expressions.Expression.Lambda<Func<ItemType, int>>(member, parameter));
					} else result = Source.OrderByDescending(d => d._85229932);
				}

				if (QueryContext.Child != null) {
					QueryContext.Child.ItemAppender.ApplyChain<ItemType>(ref result, out success);
					if (!success) return null;
				}

				if (selectedNames != null && selectedNames.Length > 0) {
					var columns = QueryContext.Columns.Where(d => selectedNames.Contains(d.Name));
					var pathNodes = QueryContext.PathNodes;
					foreach (FileNode node in columns) {
						if (node.IsGroupOnly || (node.ColumnSource != null && node.ColumnSource.IsGroupOnly)) continue;
						bool inPath = false;
						foreach (var pathNode in pathNodes) {
							if (pathNode.Name == node.Name) {
								inPath = true;
								break;
							}
						}
						if (!inPath) {
							AppendResult last;
							node.ItemAppender.Append<ItemType>(ref result, QueryContext.Ascending, out last, out success);
							if (!success) return null;
						}
					}
				}

				System.Linq.Expressions.Expression<Func<ItemType, bool>> keyExpression = null;
				Func<ItemType, bool> keyFunc = null;
				Func<ItemType, bool> combined = null;

				var param = filterExpression != null ? filterExpression.Parameters[0] : cachedParameter == null ? (cachedParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")) : cachedParameter;
				BuildKeyFilter(lastItem, selectedNames, param, out keyExpression, out keyFunc, out success);
				if (!success) return null;

				if (filterExpression != null) {
					if (keyExpression != null) {
						var andExp = System.Linq.Expressions.Expression.AndAlso(keyExpression.Body, filterExpression.Body);
						keyExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(andExp, param);
						combined = new Func<ItemType, bool>(d => keyFunc(d) && filterFunc(d));
					} else {
						keyExpression = filterExpression;
						keyFunc = filterFunc;
					}
				}

				if (keyExpression != null) {
					if (result is IQueryable<ItemType>)
						result = ((IQueryable<ItemType>)result).AsQueryable().Where(keyExpression);
					else
						result = result.Where(combined != null ? combined : keyFunc);
				}
				return result;
			}
			#endregion
		}
		#endregion
		#region FileNameSource
		/// <summary>
		/// Same pipeline as StreamIdSource, with the primary order on the string member
		/// `_764908781`.
		/// </summary>
		public class FileNameSource<ItemType> : DataSource<ItemType> where ItemType : Data.FileSystemVShellDB.FileStreamBase {
			#region Constructors
			protected string[] selectedNames = null;
			public FileNameSource(string[] names) {
				selectedNames = names;
			}
			public override IQueryCopy Clone() {
				return new FileNameSource<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
			}
			#endregion
			#region Execute
			public override IEnumerable<ItemType> Fetch(Data.FileSystemVShellDB.FileEntry lastItem, out bool success) {
				IEnumerable<ItemType> result;
				success = true;
				if (QueryContext.Ascending) {
					if (Source is IQueryable<ItemType>) {
						var query = ((IQueryable<ItemType>)Source).AsQueryable();
						var parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						var member = System.Linq.Expressions.Expression.Property(parameter, "_764908781");
						result = query.OrderBy(System.Linq.Expressions.Expression.Lambda<Func<ItemType, string>>(member, parameter));
					} else result = Source.OrderBy(d => d._764908781);
				} else {
					if (Source is IQueryable<ItemType>) {
						var query = ((IQueryable<ItemType>)Source).AsQueryable();
						var parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						var member = System.Linq.Expressions.Expression.Property(parameter, "_764908781");
						result = query.OrderByDescending(System.Linq.Expressions.Expression.Lambda<Func<ItemType, string>>(member, parameter));
					} else result = Source.OrderByDescending(d => d._764908781);
				}

				if (QueryContext.Child != null) {
					QueryContext.Child.ItemAppender.ApplyChain<ItemType>(ref result, out success);
					if (!success) return null;
				}

				if (selectedNames != null && selectedNames.Length > 0) {
					var columns = QueryContext.Columns.Where(d => selectedNames.Contains(d.Name));
					var pathNodes = QueryContext.PathNodes;
					foreach (FileNode node in columns) {
						if (node.IsGroupOnly || (node.ColumnSource != null && node.ColumnSource.IsGroupOnly)) continue;
						bool inPath = false;
						foreach (var pathNode in pathNodes) {
							if (pathNode.Name == node.Name) {
								inPath = true;
								break;
							}
						}
						if (!inPath) {
							AppendResult last;
							node.ItemAppender.Append<ItemType>(ref result, QueryContext.Ascending, out last, out success);
							if (!success) return null;
						}
					}
				}

				System.Linq.Expressions.Expression<Func<ItemType, bool>> keyExpression = null;
				Func<ItemType, bool> keyFunc = null;
				Func<ItemType, bool> combined = null;

				var param = filterExpression != null ? filterExpression.Parameters[0] : cachedParameter == null ? (cachedParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")) : cachedParameter;
				BuildKeyFilter(lastItem, selectedNames, param, out keyExpression, out keyFunc, out success);
				if (!success) return null;

				if (filterExpression != null) {
					if (keyExpression != null) {
						var andExp = System.Linq.Expressions.Expression.AndAlso(keyExpression.Body, filterExpression.Body);
						keyExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(andExp, param);
						combined = new Func<ItemType, bool>(d => keyFunc(d) && filterFunc(d));
					} else {
						keyExpression = filterExpression;
						keyFunc = filterFunc;
					}
				}

				if (keyExpression != null) {
					if (result is IQueryable<ItemType>)
						result = ((IQueryable<ItemType>)result).AsQueryable().Where(keyExpression);
					else
						result = result.Where(combined != null ? combined : keyFunc);
				}
				return result;
			}
			#endregion
		}
		#endregion
		#region ProjectionSource
		/// <summary>
		/// Adds no ordering of its own: both directions take an identity Select. The query
		/// context's appender supplies the ordering, its last step's child chain follows, and then
		/// each key node's order is appended. Key names for the continuation filter come from those
		/// nodes' names.
		/// </summary>
		public class ProjectionSource<ItemType> : DataSource<ItemType> where ItemType : Data.FileSystemVShellDB.FileStreamBase {
			#region Constructors
			public override string TypeKey {
				get { return "__67917807"; }
			}
			public override string ItemTypeKey {
				get { return "__734527667"; }
			}
			protected FileNode[] selectedNames = null;
			public ProjectionSource(FileNode[] names) {
				selectedNames = names;
			}
			public override IQueryCopy Clone() {
				return new ProjectionSource<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
			}
			#endregion
			#region Execute
			public override IEnumerable<ItemType> Fetch(Data.FileSystemVShellDB.FileEntry lastItem, out bool success) {
                IEnumerable<ItemType> result;
                success = true;
                if (QueryContext.Ascending)
					if (Source is IQueryable<ItemType>) {
						var query = ((IQueryable<ItemType>)Source).AsQueryable();
						var parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						var body = parameter;
						result = query.Select(System.Linq.Expressions.Expression.Lambda<Func<ItemType, ItemType>>(body, parameter));
					} else result = Source.Select(d => d);
				else
					if (Source is IQueryable<ItemType>) {
						var query = ((IQueryable<ItemType>)Source).AsQueryable();
						var parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						var body = parameter;
						result = query.Select(System.Linq.Expressions.Expression.Lambda<Func<ItemType, ItemType>>(body, parameter));
					} else result = Source.Select(d => d);

				AppendResult last;
				QueryContext.ItemAppender.Append<ItemType>(ref result, QueryContext.Ascending, out last, out success);
				if (!success) return null;
				// Continues with the child chain of whichever step the appender reported as last.
				if (last != null && last.Child != null) {
					last.Child.ApplyChain<ItemType>(ref result, out success);
					if (!success) return null;
				}

				// Unlike the single-column sources, every key node is appended, with no check
				// against the path.
				if (selectedNames != null && selectedNames.Length > 0)
					foreach (FileNode item in selectedNames) {
						FileNode node = item;
						node.ItemAppender.Append<ItemType>(ref result, QueryContext.Ascending, out last, out success);
						if (!success) return null;
					}

				System.Linq.Expressions.Expression<Func<ItemType, bool>> keyExpression = null;
				Func<ItemType, bool> keyFunc = null;
				Func<ItemType, bool> combined = null;
				
				var param = filterExpression != null ? filterExpression.Parameters[0] : cachedParameter == null ? (cachedParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")) : cachedParameter;
				List<string> names = new List<string>();
				if (selectedNames != null)
					foreach (FileNode item in selectedNames) {
						FileNode node = item;
						names.Add(node.Name);
					}
				BuildKeyFilter(lastItem, names.ToArray(), param, out keyExpression, out keyFunc, out success);
				if (!success) return null;

				if (filterExpression != null) {
					if (keyExpression != null) {
						var andExp = System.Linq.Expressions.Expression.AndAlso(keyExpression.Body, filterExpression.Body);
						keyExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(andExp, param);
						combined = new Func<ItemType, bool>(d => keyFunc(d) && filterFunc(d));
					} else {
						keyExpression = filterExpression;
						keyFunc = filterFunc;
					}
				}

				if (keyExpression != null) {
					if (result is IQueryable<ItemType>)
						result = ((IQueryable<ItemType>)result).AsQueryable().Where(keyExpression);
					else
						result = result.Where(combined != null ? combined : keyFunc);
				}

				return result;
			}
			#endregion
		}
		#endregion
		#region StreamIdStep
		/// <summary>
		/// One ordering step on `_297584970`. ApplyChain appends it and then its child's chain, and
		/// the other step classes differ only in member and key type.
		/// </summary>
		public class StreamIdStep<ItemType> : AppendResult {
			#region constructors
			public StreamIdStep() { }
			public StreamIdStep(bool isFileAttribute, bool isSet, bool isNegated) {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			public StreamIdStep(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			#endregion
			#region execute
			public override AppendResult CreateNew() {
				return new StreamIdStep<ItemType>();
			}
			public override string Name {
				get { return "StreamID"; }
			}
			public override string Property {
				get { return "_297584970"; }
			}
			public override AppendResult Next { get { return null; } set { } }
			public override void ApplyChain<TSource>(ref IEnumerable<TSource> Enum, out bool success) {
				AppendResult lastOrder;
				Append<TSource>(ref Enum, out lastOrder, out success);
				if (lastOrder.Child != null && success)
					lastOrder.Child.ApplyChain<TSource>(ref Enum, out success);
			}
			public override void Append<TSource>(ref IEnumerable<TSource> Enum, out AppendResult last, out bool success) {
				Append<TSource>(ref Enum, null, out last, out success);
			}
			public override void Append<TSource>(ref IEnumerable<TSource> Enum, bool? ascending, out AppendResult last, out bool success) {
				success = true;
				last = this;
				// A null direction falls back to DefaultAscending.
				bool asc = ascending == null ? DefaultAscending : ascending.Value;
				// A parameter or member source cached by an earlier reference step is reused, so
				// this key reads through that reference instead of the record itself.
				var parameter = SortContext.CachedParameter == null
					? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")
					: SortContext.CachedParameter;
				var keySelector = System.Linq.Expressions.Expression.Lambda(
					SortContext.CachedMemberSource == null
					? System.Linq.Expressions.Expression.PropertyOrField(parameter, "_297584970")
					: System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "_297584970"), parameter) as System.Linq.Expressions.Expression<Func<TSource, string>>;
				var keyFunc = keySelector.Compile();
				// ThenBy is used only when the query expression is already ordered. Otherwise
				// OrderBy starts the ordering, which replaces any earlier ordering that was not
				// recorded in the expression type.
				if (Enum is IOrderedQueryable<TSource> && (Enum as IQueryable<TSource>).Expression.Type == typeof(IOrderedQueryable<TSource>))
					Enum = asc
						? ((IOrderedQueryable<TSource>)Enum).ThenBy(keySelector)
						: ((IOrderedQueryable<TSource>)Enum).ThenByDescending(keySelector);
				else if (Enum is IQueryable<TSource>)
					Enum = asc
						? ((IQueryable<TSource>)Enum).OrderBy(keySelector)
						: ((IQueryable<TSource>)Enum).OrderByDescending(keySelector);
				else if (Enum is IOrderedEnumerable<TSource>)
					Enum = asc
						? ((IOrderedEnumerable<TSource>)Enum).ThenBy(keyFunc)
						: ((IOrderedEnumerable<TSource>)Enum).ThenByDescending(keyFunc);
				else
					Enum = asc ? Enum.OrderBy(keyFunc) : Enum.OrderByDescending(keyFunc);
			}
			/// <summary>
			/// Nested form called by reference steps. It records the parameter and reads the member
			/// from the given member source.
			/// </summary>
			public override void Append<TSource>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression memberSource, ref IEnumerable<TSource> Enum, bool? ascending, out AppendResult last, out bool success) {
				success = true;
				last = this;
				bool asc = ascending == null ? DefaultAscending : ascending.Value;
				SortContext.CachedParameter = parameter;
				var keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "_297584970"), parameter) as System.Linq.Expressions.Expression<Func<TSource, string>>;
				var keyFunc = keySelector.Compile();
				if (Enum is IOrderedQueryable<TSource> && (Enum as IQueryable<TSource>).Expression.Type == typeof(IOrderedQueryable<TSource>))
					Enum = asc
						? ((IOrderedQueryable<TSource>)Enum).ThenBy(keySelector)
						: ((IOrderedQueryable<TSource>)Enum).ThenByDescending(keySelector);
				else if (Enum is IQueryable<TSource>)
					Enum = asc
						? ((IQueryable<TSource>)Enum).OrderBy(keySelector)
						: ((IQueryable<TSource>)Enum).OrderByDescending(keySelector);
				else if (Enum is IOrderedEnumerable<TSource>)
					Enum = asc
						? ((IOrderedEnumerable<TSource>)Enum).ThenBy(keyFunc)
						: ((IOrderedEnumerable<TSource>)Enum).ThenByDescending(keyFunc);
				else
					Enum = asc ? Enum.OrderBy(keyFunc) : Enum.OrderByDescending(keyFunc);
			}

			/// <summary>
			/// Lists the other columns as candidate follow-up steps, adding the reference step only
			/// in FileInfoItem mode. When default sorting is allowed it re-enables it on each
			/// candidate and appends the first GroupMarker from ColumnSource.
			/// </summary>
			protected override void InitItems() {
				List<AppendResult> items = new List<AppendResult> { 
					new FileSizeStep<ItemType>(false, false, false, false), 
					new FileTypeStep<ItemType>(false, false, false, false),
					new FileTypeIdStep<ItemType>(false, false, false, false),  
					new FileNameStep<ItemType>(true, false, false, false),
				};
				if (FileSystemSyncView.IsInitialized)
					items.AddRange(new AppendResult[] { new FileNodeRefStep<ItemType>(false, false, false) });

				if (!DisableDefaultSort) {
					foreach (AppendResult item in items) {
						AppendResult step = item;
				        step.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
						foreach (AppendResult order in ColumnSource.Columns) {
							AppendResult step = order;
							if (step is GroupMarker) { items.Add(step); break; }
						}
				}
				Items = items.ToArray();
			}
			#endregion
		}
		#endregion
		#region FileSizeStep
		/// <summary>
		/// Ordering step on the long member `__1818024172`, built the same way as StreamIdStep.
		/// </summary>
		public class FileSizeStep<ItemType> : AppendResult {
			#region constructors
			public FileSizeStep() { }
			public FileSizeStep(bool isFileAttribute, bool isSet, bool isNegated) {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			public FileSizeStep(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			#endregion
			#region execute
			public override AppendResult CreateNew() {
				return new FileSizeStep<ItemType>();
			}
			public override string Name {
				get { return "FileStreamSize"; }
			}
			public override string Property {
				get { return "__1818024172"; }
			}
			public override AppendResult Next { get { return null; } set { } }
			public override void ApplyChain<TSource>(ref IEnumerable<TSource> Enum, out bool success) {
				AppendResult lastOrder;
				Append<TSource>(ref Enum, out lastOrder, out success);
				if (lastOrder.Child != null && success) 
					lastOrder.Child.ApplyChain<TSource>(ref Enum, out success);
			}
			public override void Append<TSource>(ref IEnumerable<TSource> Enum, out AppendResult last, out bool success) {
				Append<TSource>(ref Enum, null, out last, out success);
			}
			public override void Append<TSource>(ref IEnumerable<TSource> Enum, bool? ascending, out AppendResult last, out bool success) {
				success = true;
				last = this;
				bool asc = ascending == null ? DefaultAscending : ascending.Value;
				var parameter = SortContext.CachedParameter == null 
					? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")
					: SortContext.CachedParameter;
				var keySelector = System.Linq.Expressions.Expression.Lambda(
					SortContext.CachedMemberSource == null
					? System.Linq.Expressions.Expression.PropertyOrField(parameter, "__1818024172")
					: System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "__1818024172"), parameter) as System.Linq.Expressions.Expression<Func<TSource, long>>;
				var keyFunc = keySelector.Compile();
				if (Enum is IOrderedQueryable<TSource> && (Enum as IQueryable<TSource>).Expression.Type == typeof(IOrderedQueryable<TSource>))
					Enum = asc
						? ((IOrderedQueryable<TSource>)Enum).ThenBy(keySelector)
						: ((IOrderedQueryable<TSource>)Enum).ThenByDescending(keySelector);
				else if (Enum is IQueryable<TSource>)
					Enum = asc
						? ((IQueryable<TSource>)Enum).OrderBy(keySelector)
						: ((IQueryable<TSource>)Enum).OrderByDescending(keySelector);
				else if (Enum is IOrderedEnumerable<TSource>)
					Enum = asc
						? ((IOrderedEnumerable<TSource>)Enum).ThenBy(keyFunc)
						: ((IOrderedEnumerable<TSource>)Enum).ThenByDescending(keyFunc);
				else
					Enum = asc ? Enum.OrderBy(keyFunc) : Enum.OrderByDescending(keyFunc);
			}
			public override void Append<TSource>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression memberSource, ref IEnumerable<TSource> Enum, bool? ascending, out AppendResult last, out bool success) {
				success = true;
				last = this;
				bool asc = ascending == null ? DefaultAscending : ascending.Value;
				SortContext.CachedParameter = parameter;
				var keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "__1818024172"), parameter) as System.Linq.Expressions.Expression<Func<TSource, long>>;
				var keyFunc = keySelector.Compile();
				if (Enum is IOrderedQueryable<TSource> && (Enum as IQueryable<TSource>).Expression.Type == typeof(IOrderedQueryable<TSource>))
					Enum = asc
						? ((IOrderedQueryable<TSource>)Enum).ThenBy(keySelector)
						: ((IOrderedQueryable<TSource>)Enum).ThenByDescending(keySelector);
				else if (Enum is IQueryable<TSource>)
					Enum = asc
						? ((IQueryable<TSource>)Enum).OrderBy(keySelector)
						: ((IQueryable<TSource>)Enum).OrderByDescending(keySelector);
				else if (Enum is IOrderedEnumerable<TSource>)
					Enum = asc
						? ((IOrderedEnumerable<TSource>)Enum).ThenBy(keyFunc)
						: ((IOrderedEnumerable<TSource>)Enum).ThenByDescending(keyFunc);
				else
					Enum = asc ? Enum.OrderBy(keyFunc) : Enum.OrderByDescending(keyFunc);
			}

			/// <summary>
			/// Candidates are the other four column steps, plus the reference step in FileInfoItem
			/// mode.
			/// </summary>
			protected override void InitItems() {
				List<AppendResult> items = new List<AppendResult> { 
					new StreamIdStep<ItemType>(false, false, false, false), 
					new FileTypeStep<ItemType>(false, false, false, false),
					new FileTypeIdStep<ItemType>(false, false, false, false),  
					new FileNameStep<ItemType>(true, false, false, false),
				};
				if (FileSystemSyncView.IsInitialized)
					items.AddRange(new AppendResult[] { new FileNodeRefStep<ItemType>(false, false, false) });

				if (!DisableDefaultSort) {
					foreach (AppendResult item in items) {
						AppendResult step = item;
						step.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
						foreach (AppendResult order in ColumnSource.Columns) {
							AppendResult step = order;
							if (step is GroupMarker) { items.Add(step); break; }
						}
				}
				Items = items.ToArray();
			}
			#endregion
		}
		#endregion
		#region FileTypeStep
		/// <summary>
		/// Ordering step on the string member `__799481467`, built the same way as StreamIdStep.
		/// </summary>
		public class FileTypeStep<ItemType> : AppendResult {
			#region constructors
			public FileTypeStep() { }
			public FileTypeStep(bool isFileAttribute, bool isSet, bool isNegated) {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			public FileTypeStep(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			#endregion
			#region execute
			public override AppendResult CreateNew() {
				return new FileTypeStep<ItemType>();
			}
			public override string Name {
				get { return "FileStreamType"; }
			}
			public override string Property {
				get { return "__799481467"; }
			}
			public override AppendResult Next { get { return null; } set { } }
			public override void ApplyChain<TSource>(ref IEnumerable<TSource> Enum, out bool success) {
				AppendResult lastOrder;
				Append<TSource>(ref Enum, out lastOrder, out success);
				if (lastOrder.Child != null && success) 
					lastOrder.Child.ApplyChain<TSource>(ref Enum, out success);
			}
			public override void Append<TSource>(ref IEnumerable<TSource> Enum, out AppendResult last, out bool success) {
				Append<TSource>(ref Enum, null, out last, out success);
			}
			public override void Append<TSource>(ref IEnumerable<TSource> Enum, bool? ascending, out AppendResult last, out bool success) {
				success = true;
				last = this;
				bool asc = ascending == null ? DefaultAscending : ascending.Value;
				var parameter = SortContext.CachedParameter == null 
					? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")
					: SortContext.CachedParameter;
				var keySelector = System.Linq.Expressions.Expression.Lambda(
					SortContext.CachedMemberSource == null
					? System.Linq.Expressions.Expression.PropertyOrField(parameter, "__799481467")
					: System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "__799481467"), parameter) as System.Linq.Expressions.Expression<Func<TSource, string>>;
				var keyFunc = keySelector.Compile();
				if (Enum is IOrderedQueryable<TSource> && (Enum as IQueryable<TSource>).Expression.Type == typeof(IOrderedQueryable<TSource>))
					Enum = asc
						? ((IOrderedQueryable<TSource>)Enum).ThenBy(keySelector)
						: ((IOrderedQueryable<TSource>)Enum).ThenByDescending(keySelector);
				else if (Enum is IQueryable<TSource>)
					Enum = asc
						? ((IQueryable<TSource>)Enum).OrderBy(keySelector)
						: ((IQueryable<TSource>)Enum).OrderByDescending(keySelector);
				else if (Enum is IOrderedEnumerable<TSource>)
					Enum = asc
						? ((IOrderedEnumerable<TSource>)Enum).ThenBy(keyFunc)
						: ((IOrderedEnumerable<TSource>)Enum).ThenByDescending(keyFunc);
				else
					Enum = asc ? Enum.OrderBy(keyFunc) : Enum.OrderByDescending(keyFunc);
			}
			public override void Append<TSource>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression memberSource, ref IEnumerable<TSource> Enum, bool? ascending, out AppendResult last, out bool success) {
				success = true;
				last = this;
				bool asc = ascending == null ? DefaultAscending : ascending.Value;
				SortContext.CachedParameter = parameter;
				var keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "__799481467"), parameter) as System.Linq.Expressions.Expression<Func<TSource, string>>;
				var keyFunc = keySelector.Compile();
				if (Enum is IOrderedQueryable<TSource> && (Enum as IQueryable<TSource>).Expression.Type == typeof(IOrderedQueryable<TSource>))
					Enum = asc
						? ((IOrderedQueryable<TSource>)Enum).ThenBy(keySelector)
						: ((IOrderedQueryable<TSource>)Enum).ThenByDescending(keySelector);
				else if (Enum is IQueryable<TSource>)
					Enum = asc
						? ((IQueryable<TSource>)Enum).OrderBy(keySelector)
						: ((IQueryable<TSource>)Enum).OrderByDescending(keySelector);
				else if (Enum is IOrderedEnumerable<TSource>)
					Enum = asc
						? ((IOrderedEnumerable<TSource>)Enum).ThenBy(keyFunc)
						: ((IOrderedEnumerable<TSource>)Enum).ThenByDescending(keyFunc);
				else
					Enum = asc ? Enum.OrderBy(keyFunc) : Enum.OrderByDescending(keyFunc);
			}

			/// <summary>
			/// Candidates exclude this step's own column.
			/// </summary>
			protected override void InitItems() {
				List<AppendResult> items = new List<AppendResult> { 
					new StreamIdStep<ItemType>(false, false, false, false), 
					new FileSizeStep<ItemType>(false, false, false, false),
					new FileTypeIdStep<ItemType>(false, false, false, false),  
					new FileNameStep<ItemType>(true, false, false, false),
				};
				if (FileSystemSyncView.IsInitialized)
					items.AddRange(new AppendResult[] { new FileNodeRefStep<ItemType>(false, false, false) });

				if (!DisableDefaultSort) {
					foreach (AppendResult item in items) {
						AppendResult step = item;
						step.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
						foreach (AppendResult order in ColumnSource.Columns) {
							AppendResult step = order;
							if (step is GroupMarker) { items.Add(step); break; }
						}
				}
				Items = items.ToArray();
			}
			#endregion
		}
		#endregion
		#region FileTypeIdStep
		/// <summary>
		/// Ordering step on the int member `_85229932`, built the same way as StreamIdStep.
		/// </summary>
		public class FileTypeIdStep<ItemType> : AppendResult {
			#region constructors
			public FileTypeIdStep() { }
			public FileTypeIdStep(bool isFileAttribute, bool isSet, bool isNegated) {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			public FileTypeIdStep(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			#endregion
			#region execute
			public override AppendResult CreateNew() {
				return new FileTypeIdStep<ItemType>();
			}
			public override string Name {
				get { return "FileStreamTypeID"; }
			}
			public override string Property {
				get { return "_85229932"; }
			}
			public override AppendResult Next { get { return null; } set { } }
			public override void ApplyChain<TSource>(ref IEnumerable<TSource> Enum, out bool success) {
				AppendResult lastOrder;
				Append<TSource>(ref Enum, out lastOrder, out success);
				if (lastOrder.Child != null && success) 
					lastOrder.Child.ApplyChain<TSource>(ref Enum, out success);
			}
			public override void Append<TSource>(ref IEnumerable<TSource> Enum, out AppendResult last, out bool success) {
				Append<TSource>(ref Enum, null, out last, out success);
			}
			public override void Append<TSource>(ref IEnumerable<TSource> Enum, bool? ascending, out AppendResult last, out bool success) {
				success = true;
				last = this;
				bool asc = ascending == null ? DefaultAscending : ascending.Value;
				var parameter = SortContext.CachedParameter == null 
					? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")
					: SortContext.CachedParameter;
				var keySelector = System.Linq.Expressions.Expression.Lambda(
					SortContext.CachedMemberSource == null
					? System.Linq.Expressions.Expression.PropertyOrField(parameter, "_85229932")
					: System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "_85229932"), parameter) as System.Linq.Expressions.Expression<Func<TSource, int>>;
				var keyFunc = keySelector.Compile();
				if (Enum is IOrderedQueryable<TSource> && (Enum as IQueryable<TSource>).Expression.Type == typeof(IOrderedQueryable<TSource>))
					Enum = asc
						? ((IOrderedQueryable<TSource>)Enum).ThenBy(keySelector)
						: ((IOrderedQueryable<TSource>)Enum).ThenByDescending(keySelector);
				else if (Enum is IQueryable<TSource>)
					Enum = asc
						? ((IQueryable<TSource>)Enum).OrderBy(keySelector)
						: ((IQueryable<TSource>)Enum).OrderByDescending(keySelector);
				else if (Enum is IOrderedEnumerable<TSource>)
					Enum = asc
						? ((IOrderedEnumerable<TSource>)Enum).ThenBy(keyFunc)
						: ((IOrderedEnumerable<TSource>)Enum).ThenByDescending(keyFunc);
				else
					Enum = asc ? Enum.OrderBy(keyFunc) : Enum.OrderByDescending(keyFunc);
			}
			public override void Append<TSource>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression memberSource, ref IEnumerable<TSource> Enum, bool? ascending, out AppendResult last, out bool success) {
				success = true;
				last = this;
				bool asc = ascending == null ? DefaultAscending : ascending.Value;
				SortContext.CachedParameter = parameter;
				var keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "_85229932"), parameter) as System.Linq.Expressions.Expression<Func<TSource, int>>;
				var keyFunc = keySelector.Compile();
				if (Enum is IOrderedQueryable<TSource> && (Enum as IQueryable<TSource>).Expression.Type == typeof(IOrderedQueryable<TSource>))
					Enum = asc
						? ((IOrderedQueryable<TSource>)Enum).ThenBy(keySelector)
						: ((IOrderedQueryable<TSource>)Enum).ThenByDescending(keySelector);
				else if (Enum is IQueryable<TSource>)
					Enum = asc
						? ((IQueryable<TSource>)Enum).OrderBy(keySelector)
						: ((IQueryable<TSource>)Enum).OrderByDescending(keySelector);
				else if (Enum is IOrderedEnumerable<TSource>)
					Enum = asc
						? ((IOrderedEnumerable<TSource>)Enum).ThenBy(keyFunc)
						: ((IOrderedEnumerable<TSource>)Enum).ThenByDescending(keyFunc);
				else
					Enum = asc ? Enum.OrderBy(keyFunc) : Enum.OrderByDescending(keyFunc);
			}

			/// <summary>
			/// Candidates exclude this step's own column.
			/// </summary>
			protected override void InitItems() {
				List<AppendResult> items = new List<AppendResult> { 
					new StreamIdStep<ItemType>(false, false, false, false), 
					new FileSizeStep<ItemType>(false, false, false, false),
					new FileTypeStep<ItemType>(false, false, false, false),  
					new FileNameStep<ItemType>(true, false, false, false),
				};
				if (FileSystemSyncView.IsInitialized)
					items.AddRange(new AppendResult[] { new FileNodeRefStep<ItemType>(false, false, false) });

				if (!DisableDefaultSort) {
					foreach (AppendResult item in items) {
						AppendResult step = item;
						step.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
						foreach (AppendResult order in ColumnSource.Columns) {
							AppendResult step = order;
							if (step is GroupMarker) { items.Add(step); break; }
						}
				}
				Items = items.ToArray();
			}
			#endregion
		}
		#endregion
		#region FileNameStep
		/// <summary>
		/// Ordering step on the string member `_764908781`, built the same way as StreamIdStep.
		/// </summary>
		public class FileNameStep<ItemType> : AppendResult {
			#region constructors
			public FileNameStep() { }
			public FileNameStep(bool isFileAttribute, bool isSet, bool isNegated) {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			public FileNameStep(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			#endregion
			#region execute
			public override AppendResult CreateNew() {
				return new FileNameStep<ItemType>();
			}
			public override string Name {
				get { return "FileStreamName"; }
			}
			public override string Property {
				get { return "_764908781"; }
			}
			public override AppendResult Next { get { return null; } set { } }
			public override void ApplyChain<TSource>(ref IEnumerable<TSource> Enum, out bool success) {
				AppendResult lastOrder;
				Append<TSource>(ref Enum, out lastOrder, out success);
				if (lastOrder.Child != null && success) 
					lastOrder.Child.ApplyChain<TSource>(ref Enum, out success);
			}
			public override void Append<TSource>(ref IEnumerable<TSource> Enum, out AppendResult last, out bool success) {
				Append<TSource>(ref Enum, null, out last, out success);
			}
			public override void Append<TSource>(ref IEnumerable<TSource> Enum, bool? ascending, out AppendResult last, out bool success) {
				success = true;
				last = this;
				bool asc = ascending == null ? DefaultAscending : ascending.Value;
				var parameter = SortContext.CachedParameter == null 
					? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")
					: SortContext.CachedParameter;
				var keySelector = System.Linq.Expressions.Expression.Lambda(
					SortContext.CachedMemberSource == null
					? System.Linq.Expressions.Expression.PropertyOrField(parameter, "_764908781")
					: System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "_764908781"), parameter) as System.Linq.Expressions.Expression<Func<TSource, string>>;
				var keyFunc = keySelector.Compile();
				if (Enum is IOrderedQueryable<TSource> && (Enum as IQueryable<TSource>).Expression.Type == typeof(IOrderedQueryable<TSource>))
					Enum = asc
						? ((IOrderedQueryable<TSource>)Enum).ThenBy(keySelector)
						: ((IOrderedQueryable<TSource>)Enum).ThenByDescending(keySelector);
				else if (Enum is IQueryable<TSource>)
					Enum = asc
						? ((IQueryable<TSource>)Enum).OrderBy(keySelector)
						: ((IQueryable<TSource>)Enum).OrderByDescending(keySelector);
				else if (Enum is IOrderedEnumerable<TSource>)
					Enum = asc
						? ((IOrderedEnumerable<TSource>)Enum).ThenBy(keyFunc)
						: ((IOrderedEnumerable<TSource>)Enum).ThenByDescending(keyFunc);
				else
					Enum = asc ? Enum.OrderBy(keyFunc) : Enum.OrderByDescending(keyFunc);
			}
			public override void Append<TSource>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression memberSource, ref IEnumerable<TSource> Enum, bool? ascending, out AppendResult last, out bool success) {
				success = true;
				last = this;
				bool asc = ascending == null ? DefaultAscending : ascending.Value;
				SortContext.CachedParameter = parameter;
				var keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "_764908781"), parameter) as System.Linq.Expressions.Expression<Func<TSource, string>>;
				var keyFunc = keySelector.Compile();
				if (Enum is IOrderedQueryable<TSource> && (Enum as IQueryable<TSource>).Expression.Type == typeof(IOrderedQueryable<TSource>))
					Enum = asc
						? ((IOrderedQueryable<TSource>)Enum).ThenBy(keySelector)
						: ((IOrderedQueryable<TSource>)Enum).ThenByDescending(keySelector);
				else if (Enum is IQueryable<TSource>)
					Enum = asc
						? ((IQueryable<TSource>)Enum).OrderBy(keySelector)
						: ((IQueryable<TSource>)Enum).OrderByDescending(keySelector);
				else if (Enum is IOrderedEnumerable<TSource>)
					Enum = asc
						? ((IOrderedEnumerable<TSource>)Enum).ThenBy(keyFunc)
						: ((IOrderedEnumerable<TSource>)Enum).ThenByDescending(keyFunc);
				else
					Enum = asc ? Enum.OrderBy(keyFunc) : Enum.OrderByDescending(keyFunc);
			}

			/// <summary>
			/// Candidates exclude this step's own column.
			/// </summary>
			protected override void InitItems() {
				List<AppendResult> items = new List<AppendResult> { 
					new StreamIdStep<ItemType>(false, false, false, false), 
					new FileSizeStep<ItemType>(false, false, false, false),
					new FileTypeStep<ItemType>(false, false, false, false),  
					new FileTypeIdStep<ItemType>(false, false, false, false),
				};
				if (FileSystemSyncView.IsInitialized)
					items.AddRange(new AppendResult[] { new FileNodeRefStep<ItemType>(false, false, false) });

				if (!DisableDefaultSort) {
					foreach (AppendResult item in items) {
						AppendResult step = item;
						step.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
						foreach (AppendResult order in ColumnSource.Columns) {
							AppendResult step = order;
							if (step is GroupMarker) { items.Add(step); break; }
						}
				}
				Items = items.ToArray();
			}
			#endregion
		}
		#endregion
		#region FileNodeRefStep
		/// <summary>
		/// Group-only step that sorts nothing itself. It extends the member path by the reference
		/// property `__1952456510` and lets Next order by a member of the referenced record. With
		/// no Next, last stays null, which is why ApplyChain checks it.
		/// </summary>
		public class FileNodeRefStep<ItemType> : AppendResult {
			#region constructors
			public FileNodeRefStep() { IsGroupOnly = true; DisableDefaultSort = false; }
			public FileNodeRefStep(bool isFileAttribute, bool isSet, bool isNegated) {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsGroupOnly = true;
				IsNegated = isNegated;
				DisableDefaultSort = false;
			}
			#endregion
			#region execute
			public override AppendResult CreateNew() {
				return new FileNodeRefStep<ItemType>();
			}
			/// <summary>
			/// The clone shares the same fieldSet instance.
			/// </summary>
			public override AppendResult Clone() {
				var res = base.Clone();
				(res as FileNodeRefStep<ItemType>).fieldSet = fieldSet;
				return res;
			}
			public override string Name {
				get { return "FileNodeRef"; }
			}
			public override string Property {
				get { return "__1952456510"; }
			}
			private AppendResult next = null;
			public override AppendResult Next { get { return next; } set { next = value; } }
			protected FileListView10 fieldSet = null;
			public override void ApplyChain<TSource>(ref IEnumerable<TSource> Enum, out bool success) {
				AppendResult lastOrder;
				Append<TSource>(ref Enum, out lastOrder, out success);
				if (lastOrder != null && lastOrder.Child != null && success) 
					lastOrder.Child.ApplyChain<TSource>(ref Enum, out success);
			}
			public override void Append<TSource>(ref IEnumerable<TSource> Enum, out AppendResult last, out bool success) {
				Append<TSource>(ref Enum, null, out last, out success);
			}
			/// <summary>
			/// Starts from the cached member source or the parameter, adds the reference hop,
			/// primes Next's sort context and calls Next's nested Append.
			/// </summary>
			public override void Append<TSource>(ref IEnumerable<TSource> Enum, bool? ascending, out AppendResult last, out bool success) {
				success = true;
				last = null;
				if (Next != null) {
				    System.Linq.Expressions.MemberExpression memberSource;
					System.Linq.Expressions.ParameterExpression parameter =
						SortContext.CachedParameter == null 
						? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")
						: SortContext.CachedParameter;
					if (SortContext.CachedMemberSource == null) {
						memberSource = System.Linq.Expressions.Expression.PropertyOrField(parameter, "__1952456510");
					} else {
						memberSource = System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "__1952456510");
					}
					Next.SortContext.CachedParameter = parameter;
					Next.SortContext.CachedMemberSource = memberSource;
					Next.Append<TSource>(parameter, memberSource, ref Enum, ascending, out last, out success);
				}
			}
			/// <summary>
			/// Each nested call adds one more reference hop. Example: two chained reference steps
			/// make Next read `__1952456510.__1952456510` under the parameter.
			/// </summary>
			public override void Append<TSource>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression memberSource, ref IEnumerable<TSource> Enum, bool? ascending, out AppendResult last, out bool success) {
				success = true;
				last = null;
				if (Next != null) {
					SortContext.CachedParameter = parameter;
					SortContext.CachedMemberSource = memberSource;
					memberSource = System.Linq.Expressions.Expression.PropertyOrField(memberSource, "__1952456510");
					Next.SortContext.CachedParameter = parameter;
					Next.SortContext.CachedMemberSource = memberSource;
					Next.Append<TSource>(parameter, memberSource, ref Enum, ascending, out last, out success);
				}
			}

			/// <summary>
			/// Candidates come from a FileListView10 whose field tree is built with the
			/// current-table node included, in its SortedItems order, with default sort re-enabled
			/// on each.
			/// </summary>
			protected override void InitItems() {
				fieldSet = new FileListView10();
				fieldSet.BuildFieldTree(true);
				List<AppendResult> ordList = new List<AppendResult>();
				foreach (FileNode item in fieldSet.SortedItems) {
					FileNode d = item;
					ordList.Add(d.ItemAppender);
					d.ItemAppender.DisableDefaultSort = false;
				}
				Items = ordList.ToArray();
			}

			#endregion
		}
		#endregion
		#region CurrentTableStep
		/// <summary>
		/// Group marker that clears the member source before handing off to Next, so Next orders by
		/// the top-level record's own member again. Both Append overloads forward to Next's plain
		/// Append.
		/// </summary>
		public class CurrentTableStep<ItemType> : GroupMarker {
			public override string TypeKey {
				get { return "__734527667"; }
			}
			#region constructors
			public CurrentTableStep() { IsGroupOnly = true; }
			#endregion
			#region overrides
			private AppendResult next = null;
			public override AppendResult Next { get { return next; } set { next = value; } }
			public override AppendResult CreateNew() {
				return new CurrentTableStep<ItemType>();
			}
			public override void ApplyChain<TSource>(ref IEnumerable<TSource> Enum, out bool success) {
				AppendResult lastOrder;
				Append<TSource>(ref Enum, out lastOrder, out success);
				if (lastOrder != null && lastOrder.Child != null && success) 
					lastOrder.Child.ApplyChain<TSource>(ref Enum, out success);
			}
			public override void Append<TSource>(ref IEnumerable<TSource> Enum, out AppendResult last, out bool success) {
				Append<TSource>(ref Enum, null, out last, out success);
			}
			public override void Append<TSource>(ref IEnumerable<TSource> Enum, bool? ascending, out AppendResult last, out bool success) {
				success = true;
				last = null;
				if (Next != null) {
					Next.SortContext.CachedParameter = SortContext.CachedParameter;
					Next.SortContext.CachedMemberSource = null;
					Next.Append<TSource>(ref Enum, ascending, out last, out success);
				}
			}
			public override void Append<TSource>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression memberSource, ref IEnumerable<TSource> Enum, bool? ascending, out AppendResult last, out bool success) {
				success = true;
				last = null;
				if (Next != null) {
					Next.SortContext.CachedParameter = parameter;
					Next.SortContext.CachedMemberSource = null;
					Next.Append<TSource>(ref Enum, ascending, out last, out success);
				}
			}

			public override string Name {
				get { return "CurrentTable"; }
			}
			public override string Property {
				get { return "__1879299157"; }
			}
			/// <summary>
			/// Offers no candidate follow-up steps.
			/// </summary>
			protected override void InitItems() {

			}

			#endregion
		}
		#endregion
		#endregion
	}
	#endregion
	#endregion
}
