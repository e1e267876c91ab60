/*
 * Presents app-entry records as a paged, filterable list for the UI, working against either
 * AppEntryRecord or AppEntryLegacyRecord sources depending on FileSystemSyncView.IsInitialized.
 * Reload applies a filter, counts the matching records and sets PageCount. The loaders then fetch
 * pages in batches, each batch continuing after the last record of the previous page, and
 * ShiftPages or ShiftPagesLocked slides a window of visible pages over the loaded list,
 * marshalling to the dispatcher wherever dependency properties or bound collections are touched.
 * Additions wait in pendingItems or a page's SecondaryView and deletions wait in deletedItems
 * until CommitChanges queues them on the source or DiscardPendingChanges drops them. The nested
 * EntrySource classes build ordered, filtered queries with compiled filters cached per record
 * type, and the nested sort classes append OrderBy or ThenBy steps; a static entryIndex shared by
 * every instance keeps one MailNode per pinned record id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Linq;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using VShellData = GarreLix.FileSystem.Data.FileSystemVShellDB;
using Expression = System.Linq.Expressions.Expression;


namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class PagedFileView4 : DependencyObject, IPagedDocument
	{
		/// <summary>
		/// Every page loaded since the last ResetPages, in fetch order. Each page's PageCount is
		/// set to its own position in this list when it is added, and the window and undo/redo
		/// logic rely on that value as an index.
		/// </summary>
		private ObservableCollection<FileListViewModel> pages;
		/// <summary>
		/// The sliding window: a contiguous run of pages taken from pages, in ascending index
		/// order. NextVisibleIndex creates it lazily, and AllEntries sets it to null so that the
		/// next forward shift starts again at page 0.
		/// </summary>
		private ObservableCollection<FileListViewModel> visiblePages;

		/// <summary>
		/// Records per page. Loaders pass it to Take, and Reload divides the total by it, so a
		/// value of zero makes Reload throw DivideByZeroException. The public accessor for it is
		/// CurrentPageIndex.
		/// </summary>
		private int itemsPerPage = 10;
		/// <summary>
		/// Maximum number of pages kept in visiblePages after a backward shift, when the tail is
		/// trimmed to this size. CanRedo also compares the loaded page count with it.
		/// </summary>
		private int windowPages = 3;
		/// <summary>
		/// Upper limit on the number of pages one call to LoadMorePages or LoadMorePagesDeferred
		/// builds before it returns to its caller.
		/// </summary>
		private int pagesPerFetch = 3;
		/// <summary>
		/// Weak references to listeners. ApplyItemChanges notifies the live targets that are
		/// attached PageHost objects; dead entries are skipped but stay in the list.
		/// </summary>
		private List<WeakReference> observers = new List<WeakReference>();
		/// <summary>
		/// Number of records that matched the filter in the last Reload. Reload also derives the
		/// page count from it.
		/// </summary>
		private int itemCount = 0;
		/// <summary>
		/// Plain copy of the last value written through the PageCount setter. The loaders read it
		/// in their final check without a dispatcher round trip.
		/// </summary>
		private int pageCountCache = 0;
		/// <summary>
		/// Navigation nodes, built lazily by BuildNodes the first time SortedItems is read and
		/// replaced completely on each later build.
		/// </summary>
		private List<FileNode> nodes = null;
		/// <summary>
		/// The selected navigation node. Its Query chooses which source object FileSystemSource and
		/// ObjectSource return, and its Level gives RootDepth.
		/// </summary>
		private FileNode currentItem = null;
		/// <summary>
		/// Handed to every new page as its ItemAdded handler by both loaders.
		/// </summary>
		public ItemPrintedHandler entryFactory = null;
		private FilterCriterion[] slots = null;
		/// <summary>
		/// Optional override for the legacy record source. When it is null, ObjectSource falls back
		/// to the sync view's data context. GetDocuments, GetAllPages and GetVisiblePages return
		/// empty when both overrides are null.
		/// </summary>
		private IEnumerable<AppEntryLegacyRecord> legacyEntries = null;
		/// <summary>
		/// Optional override for the AppEntryRecord source. When it is null, FileSystemSource uses
		/// the current data context's AppEntries.
		/// </summary>
		private IEnumerable<AppEntryRecord> appEntries = null;
		/// <summary>
		/// Items added while no CurrentPage was set. They are merged into page 0 by the loaders or
		/// AddPage, moved into a page when CurrentPage is assigned, and queued for insertion by
		/// CommitChanges.
		/// </summary>
		private ObservableCollection<MailNode> pendingItems = null;
		/// <summary>
		/// Items passed to MarkForDeletion. CommitChanges deletes the ones already stored, and
		/// DiscardPendingChanges un-marks them; both then set this field to null.
		/// </summary>
		private ObservableCollection<MailNode> deletedItems = null;
		/// <summary>
		/// Filter that the parameterless Reload and ApplyFilter reuse. It is set through Mode.
		/// </summary>
		public FilterExpression filter = null;
		/// <summary>
		/// True when one page holds every record (page size greater than or equal to the total).
		/// DisplayEntries then uses accumulated group prefixes in names instead of query paths.
		/// </summary>
		private bool singlePage = false;
		private FileListViewModel currentPage = null;
		/// <summary>
		/// Set once a loader reports that no further pages remain. ResetPages clears it. The
		/// loading loops and CanRedo/CanUndo test it.
		/// </summary>
		private bool allLoaded = false;

		/// <summary>
		/// Last filter given to ActiveFilter. It is static, so every instance shares it.
		/// </summary>
		private static FilterExpression activeFilter = null;
		/// <summary>
		/// Static map, shared by all instances, from the ToString of a record's _1302352103 value
		/// to its MailNode. Pinned records reuse their node through it, LoadRecords finds nodes to
		/// mark as changed in it, and SetAutoSave empties it.
		/// </summary>
		private static Dictionary<string, MailNode> entryIndex = new Dictionary<string, MailNode>();

		public static readonly DependencyProperty ViewKeyProperty = DependencyProperty.Register("ViewKey", typeof(string), typeof(PagedFileView4), new UIPropertyMetadata(null));
		public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(PagedFileView4), new UIPropertyMetadata(null));
		public static readonly DependencyProperty Title22Property = DependencyProperty.Register("Title22", typeof(string), typeof(PagedFileView4), new UIPropertyMetadata(null));
		/// <summary>
		/// The change callback writes the new value back through the CLR setter. This keeps
		/// pageCountCache in step even when the value is set directly with SetValue, as Reload
		/// does. The setter then sees an equal value and does not call SetValue again.
		/// </summary>
		public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(PagedFileView4), new UIPropertyMetadata(0, new PropertyChangedCallback((DependencyObject o, DependencyPropertyChangedEventArgs e) =>
		{
			(o as PagedFileView4).PageCount = (int)e.NewValue;
		})));
		/// <summary>
		/// Read when pages are built: true stores Ascending and false stores Descending as the
		/// page's previous sort direction for the RootDepth column.
		/// </summary>
		public static readonly DependencyProperty IsForwardProperty = DependencyProperty.Register("IsForward", typeof(bool), typeof(PagedFileView4), new UIPropertyMetadata(true));

		public static readonly RoutedCommand ListCommandOne = new RoutedCommand("ListCommandOne", typeof(PagedFileView4));
		public static readonly RoutedCommand ListCommandTwo = new RoutedCommand("ListCommandTwo", typeof(PagedFileView4));
		public static readonly RoutedCommand ListCommandThree = new RoutedCommand("ListCommandThree", typeof(PagedFileView4));
		public static readonly RoutedCommand ListCommandFour = new RoutedCommand("ListCommandFour", typeof(PagedFileView4));
		public static readonly RoutedCommand ListCommandFive = new RoutedCommand("ListCommandFive", typeof(PagedFileView4));

		/// <summary>
		/// Sets the dependency properties through their wrappers. As with any DependencyObject, the
		/// instance is bound to the dispatcher of the thread that creates it.
		/// FileListViewModel.Reset is called before the page list exists.
		/// </summary>
		public PagedFileView4()
		{
			ViewKey = "FileSys";
			Name = "ApplEntry " + StringResources.Table;
			Title22 = "ApplEntry";
			FileListViewModel.Reset();
			pages = new ObservableCollection<FileListViewModel>();
		}

		/// <summary>
		/// Gets and sets the per-page record count (itemsPerPage), not a page position. Reload
		/// divides by it and the loaders pass it to Take.
		/// </summary>
		public int CurrentPageIndex
		{
			get { return itemsPerPage; }
			set { itemsPerPage = value; }
		}

		public int CacheWindowPages
		{
			get { return windowPages; }
			set { windowPages = value; }
		}

		public int PagesPerFetch
		{
			get { return pagesPerFetch; }
			set { pagesPerFetch = value; }
		}

		public string ViewKey
		{
			get { return (string)GetValue(ViewKeyProperty); }
			set { SetValue(ViewKeyProperty, value); }
		}

		public string Name
		{
			get { return (string)GetValue(NameProperty); }
			set { SetValue(NameProperty, value); }
		}

		/// <summary>
		/// GetValue may only run on the owning dispatcher's thread. When called from another
		/// thread, the read is sent there with a synchronous Invoke; the one-element array passes a
		/// single null argument to the callback.
		/// </summary>
		public string Title22
		{
			get
			{
				DispatcherOperationCallback read = new DispatcherOperationCallback(v => (string)GetValue(Title22Property));
				if (!Dispatcher.CheckAccess())
					return (string)Dispatcher.Invoke((Delegate)read, new object[1]);
				return (string)read(null);
			}
			set { SetValue(Title22Property, value); }
		}

		/// <summary>
		/// The setter ignores its value, so the same list instance is always returned and callers
		/// add WeakReferences to it directly.
		/// </summary>
		public List<WeakReference> Observers
		{
			get { return observers; }
			set { }
		}

		public int ItemCount
		{
			get { return itemCount; }
		}

		/// <summary>
		/// The getter uses the same dispatcher marshalling as Title22. The setter calls SetValue
		/// only when the value changes but always refreshes pageCountCache. The setter itself does
		/// not marshal, so it must run on the dispatcher thread.
		/// </summary>
		public int PageCount
		{
			get
			{
				DispatcherOperationCallback read = new DispatcherOperationCallback(v => (object)(int)GetValue(PageCountProperty));
				if (!Dispatcher.CheckAccess())
					return (int)Dispatcher.Invoke((Delegate)read, new object[1]);
				return (int)read(null);
			}
			set
			{
				if (PageCount != value) SetValue(PageCountProperty, value);
				pageCountCache = value;
			}
		}

		/// <summary>
		/// Read-only in practice: the setter ignores the value, so the property stays at its
		/// registered default of true unless it is set through SetValue.
		/// </summary>
		public bool IsForward
		{
			get { return (bool)GetValue(IsForwardProperty); }
			set { }
		}

		public ObservableCollection<FileListViewModel> Pages
		{
			get { return pages; }
			set { pages = value; }
		}

		public ObservableCollection<FileListViewModel> VisiblePages
		{
			get { return visiblePages; }
			set { visiblePages = value; }
		}

		/// <summary>
		/// False when nothing is loaded or visible, or when every page is loaded and there are
		/// fewer than windowPages of them. Otherwise it is true when the first visible page has
		/// index above 0. Example: a window holding pages 3, 4 and 5 gives 3 &gt; 0, so true.
		/// </summary>
		public bool CanRedo
		{
			get
			{
				if (pages == null || pages.Count == 0 || visiblePages == null || visiblePages.Count == 0 || allLoaded && pages.Count < windowPages) return false;
				return visiblePages[0].PageCount > 0;
			}
		}

		/// <summary>
		/// True while more pages may still load (allLoaded false), or when the last visible page is
		/// not the last loaded one. Example: six pages, all loaded, window ending at index 5 =
		/// pages.Count - 1, so false. AllEntries keeps looping while this is true.
		/// </summary>
		public bool CanUndo
		{
			get
			{
				return pages != null && pages.Count != 0 && visiblePages != null &&
					(!allLoaded || visiblePages.Count != 0 && visiblePages[visiblePages.Count - 1].PageCount != pages.Count - 1);
			}
		}

		/// <summary>
		/// Calls BuildNodes(false) on first use, so the optional table node is left out, then
		/// orders the nodes by descending SortOrder.
		/// </summary>
		public IOrderedEnumerable<FileNode> SortedItems
		{
			get
			{
				if (nodes == null) BuildNodes(false);
				return nodes.OrderByDescending(d => d.SortOrder);
			}
		}

		public FileNode CurrentItem
		{
			get { return currentItem; }
			set { currentItem = value; }
		}

		/// <summary>
		/// Flattens currentItem.Nodes into display entries. A GroupMarker appender starts a new
		/// empty-named entry and removes the entries built for preceding group-only nodes. A node
		/// that is not group-only yields its own entry. A group-only node extends the current
		/// entry's dotted name. Afterwards each dotted name is rebuilt through MemberAccessFmt and
		/// the last entry is flagged IsLast.
		/// </summary>
		public FileNode[] DisplayEntries
		{
			get
			{
				if (currentItem == null) return new FileNode[0];
				List<FileNode> result = new List<FileNode>();
				// Entries created for group-only nodes since the last real entry. A GroupMarker
				// removes them from result, while a real entry or a non-group-only node only
				// clears this list and so keeps them.
				List<FileNode> group = new List<FileNode>();
				FileNode current = null;
				// Dotted prefix built from group-only nodes. It is used for entry names only when
				// singlePage is true, and a GroupMarker resets it.
				string prefix = "";
				foreach (FileNode node in currentItem.Nodes)
				{
					if (node.ItemAppender is GroupMarker)
					{
						current = new FileNode();
						current.DisplayName = "";
						foreach (FileNode grouped in group) result.Remove(grouped);
						group.Clear();
						result.Add(current);
						prefix = "";
					}
					else if (!node.IsGroupOnly && (node.ColumnSource == null || !node.ColumnSource.IsGroupOnly))
					{
						FileNode entry = new FileNode();
						// With several pages the entry name is the node's query Path plus its
						// name; with a single page it is the prefix from preceding group-only
						// nodes plus its name.
						if (!singlePage)
							entry.DisplayName = node.Query.Path + node.DisplayName;
						else
							entry.DisplayName = prefix + node.DisplayName;
						entry.Description = node.Description;
						result.Add(entry);
						// Ending the current entry here makes the next group-only node start a new
						// entry instead of appending to this one.
						current = null;
						group.Clear();
					}
					else
					{
						if (current == null)
						{
							current = new FileNode();
							current.DisplayName = node.DisplayName;
							result.Add(current);
							group.Add(current);
						}
						else if (node.ItemAppender.ColumnSource is GroupMarker)
							current.DisplayName = node.DisplayName;
						else
							current.DisplayName = current.DisplayName + "." + node.DisplayName;
						current.Description = node.Description;
						// A node that is not group-only itself (only its ColumnSource is) commits
						// the entry by clearing group. A group-only node leaves the entry
						// removable and extends the prefix.
						if (!node.IsGroupOnly)
							group.Clear();
						else
							prefix = prefix + node.DisplayName + ".";
					}
				}
				// Nests the dotted parts from right to left. Example "a.b.c": text = "c", then
				// Format(fmt, "b", "c"), then Format(fmt, "a", that result), so the outer part is
				// always the first format argument.
				for (int i = 0; i < result.Count; i++)
				{
					FileNode node = result[i];
					string[] parts = node.DisplayName.Split(new char[] { '.' });
					if (parts.Length > 0)
					{
						string text = parts[parts.Length - 1];
						for (int j = 0; j < parts.Length - 1; j++)
							text = string.Format(StringResources.MemberAccessFmt, parts[parts.Length - 2 - j], text);
						node.DisplayName = text;
					}
					if (i == result.Count - 1) node.IsLast = true;
				}
				return result.ToArray();
			}
		}

		public int RootDepth
		{
			get
			{
				// Depth of the selected node, or 0 with none. It becomes the SortColumn and the
				// direction key for every page.
				if (currentItem == null) return 0;
				return currentItem.Level;
			}
		}

		/// <summary>
		/// Takes the query of the selected node, or of the first SortedItems node, and points its
		/// Source at AppEntries or at the context's table on every read. The as-cast yields null
		/// when that query is not an EntrySource&lt;AppEntryRecord&gt;, and the following
		/// assignment then throws NullReferenceException.
		/// </summary>
		public EntrySource<AppEntryRecord> FileSystemSource
		{
			get
			{
				EntrySource<AppEntryRecord> source = (currentItem != null ? currentItem.Query : SortedItems.First().Query) as EntrySource<AppEntryRecord>;
				if (AppEntries != null)
					source.Source = AppEntries;
				else
					source.Source = VShellData.FileSystemVShellDataContext.Current.AppEntries;
				return source;
			}
		}

		/// <summary>
		/// Legacy counterpart of FileSystemSource. Each read re-points the shared query object's
		/// Source at LegacyEntries or at the sync view's legacy table.
		/// </summary>
		public EntrySource<AppEntryLegacyRecord> ObjectSource
		{
			get
			{
				EntrySource<AppEntryLegacyRecord> source = (currentItem != null ? currentItem.Query : SortedItems.First().Query) as EntrySource<AppEntryLegacyRecord>;
				if (LegacyEntries != null)
					source.Source = LegacyEntries;
				else
					source.Source = FileSystemSyncView.DataContext.LegacyAppEntries;
				return source;
			}
		}

		/// <summary>
		/// Rebuilds nodes from scratch. In sync mode a key node sorted by AppEntryID is created but
		/// kept only in keyNodes; the ProjectedSource node and the optional CriteriaGroup node
		/// receive it as their key columns. Legacy mode adds only the display-name and entry-name
		/// nodes.
		/// </summary>
		public void BuildNodes(bool includeTable = false)
		{
			nodes = new List<FileNode>();
			List<FileNode> keyNodes = new List<FileNode>();
			if (FileSystemSyncView.IsInitialized)
			{
				keyNodes.Add(new FileNode(new KeySortedSource<AppEntryRecord>(new string[0]), new AppEntryIdSort<AppEntryRecord>(false, false, false), 0));
				nodes.Add(new FileNode(new DisplayNameSource<AppEntryRecord>(new string[] { "AppEntryID" }), new DisplayNameSort<AppEntryRecord>(false, false, false), 1));
				nodes.Add(new FileNode(new EntryNameSource<AppEntryRecord>(new string[] { "AppEntryID" }), new EntryNameSort<AppEntryRecord>(false, false, false), 2));
				nodes.Add(new FileNode(new ProjectedSource<AppEntryRecord>(keyNodes.ToArray()), new ContextRefSort<AppEntryRecord>(false, false, false), 3));
				// Only callers that pass true get the CriteriaGroup node; SortedItems always
				// passes false.
				if (includeTable)
					nodes.Add(new FileNode(new CriteriaGroup(keyNodes.ToArray()), new CurrentTableSort<AppEntryRecord>(), 4));
			}
			else
			{
				keyNodes.Add(new FileNode(new KeySortedSource<AppEntryLegacyRecord>(new string[0]), new AppEntryIdSort<AppEntryLegacyRecord>(false, false, false), 0));
				nodes.Add(new FileNode(new DisplayNameSource<AppEntryLegacyRecord>(new string[] { "AppEntryID" }), new DisplayNameSort<AppEntryLegacyRecord>(false, false, false), 1));
				nodes.Add(new FileNode(new EntryNameSource<AppEntryLegacyRecord>(new string[] { "AppEntryID" }), new EntryNameSort<AppEntryLegacyRecord>(false, false, false), 2));
			}
		}

		public bool IsDirty
		{
			get { return false; }
		}

		/// <summary>
		/// Created as an empty array on first read, so callers never see null.
		/// </summary>
		public FilterCriterion[] Slots
		{
			get
			{
				if (slots == null) slots = new FilterCriterion[0];
				return slots;
			}
		}

		public Action Changed { get; set; }

		/// <summary>
		/// Setting Mode to null runs Reload(null) and clears Title; the Changed callback fires only
		/// after that reload.
		/// </summary>
		public void Flush()
		{
			FilterCriterion.SuppressNotifications = true;
			FilterCriterion.SuppressNotifications = false;
			Mode = null;
			if (Changed != null) Changed();
		}

		public void OnLoadingStarted()
		{
		}

		public void OnLoadingFinished()
		{
		}

		public IEnumerable<AppEntryLegacyRecord> LegacyEntries
		{
			get { return legacyEntries; }
			set { legacyEntries = value; }
		}

		public IEnumerable<AppEntryRecord> AppEntries
		{
			get { return appEntries; }
			set { appEntries = value; }
		}

		/// <summary>
		/// Stores an item only when IsHidden is false, then sets IsHidden to true. A later commit
		/// therefore skips it, even when the same item is reached twice through pendingItems and
		/// page 0's SecondaryView.
		/// </summary>
		private void QueueInsert(MailNode item)
		{
			item.PrepareInsert();
			if (!item.IsHidden)
			{
				if (!FileSystemSyncView.IsInitialized)
					ObjectSource.InsertOnSubmit(item.Record as AppEntryLegacyRecord);
				else
					FileSystemSource.InsertOnSubmit(item.Record as AppEntryRecord);
				item.IsHidden = true;
				item.State = ContentMode.Compact;
			}
		}

		/// <summary>
		/// Does nothing unless the active source is editable (an IQueryable or a List). It queues
		/// inserts from every page's SecondaryView, then from pendingItems, then queues deletions.
		/// Nothing here calls SubmitChanges; a Table only queues the operations. The notify
		/// argument is not read.
		/// </summary>
		public void CommitChanges(bool notify)
		{
			if (FileSystemSyncView.IsInitialized && !FileSystemSource.IsEditable || !FileSystemSyncView.IsInitialized && !ObjectSource.IsEditable) return;
			foreach (FileListViewModel page in pages)
			{
				// Page 0's SecondaryView can be the pendingItems collection itself (the loaders
				// assign it), so those items pass through QueueInsert twice; the IsHidden flag
				// makes the second pass a no-op.
				if (page.SecondaryView == null || page.SecondaryView.Count == 0) continue;
				foreach (MailNode item in page.SecondaryView)
				{
					QueueInsert(item);
				}
			}
			if (pendingItems != null)
			{
				foreach (MailNode item in pendingItems)
				{
					QueueInsert(item);
				}
			}
			pendingItems = null;
			if (deletedItems != null)
			{
				foreach (MailNode item in deletedItems)
				{
					// Only items already stored (IsHidden true) are deleted from the source. Items
					// that were never inserted are simply dropped with the list.
					if (item.IsHidden)
					{
						if (!FileSystemSyncView.IsInitialized)
							ObjectSource.DeleteOnSubmit(item.Record as AppEntryLegacyRecord);
						else
							FileSystemSource.DeleteOnSubmit(item.Record as AppEntryRecord);
					}
				}
				deletedItems = null;
			}
			// Clears the global dirty markers after queuing, whether or not anything was queued.
			FileSystemSyncView.ChangesSaved = true;
			MailNode.HasChanges = false;
		}

		public void ClearPendingAdds()
		{
			if (pendingItems != null) pendingItems.Clear();
		}

		/// <summary>
		/// Removes hidden, unpinned items from every page and marks them pinned first. The matches
		/// are copied with ToArray because removing from the ObservableCollection while enumerating
		/// it throws InvalidOperationException.
		/// </summary>
		public void RemoveHiddenItems()
		{
			if (pendingItems != null) pendingItems.Clear();
			foreach (FileListViewModel page in pages)
			{
				MailNode[] hidden = page.Items.Where(d => !d.IsPinned && d.IsHidden).ToArray();
				foreach (MailNode item in hidden)
				{
					item.IsPinned = true;
					page.Items.Remove(item);
				}
			}
		}

		/// <summary>
		/// Undoes unsaved edits when the source is editable. Deleted items are un-marked, and
		/// pending or secondary items that were never stored (IsHidden false) are removed. Stored
		/// items remain. The notify argument is not read.
		/// </summary>
		public void DiscardPendingChanges(bool notify)
		{
			if (FileSystemSyncView.IsInitialized && !FileSystemSource.IsEditable || !FileSystemSyncView.IsInitialized && !ObjectSource.IsEditable) return;
			if (deletedItems != null)
			{
				foreach (MailNode item in deletedItems)
					item.IsDeleted = false;
				deletedItems = null;
			}
			if (pendingItems != null)
			{
				// The matches are snapshotted with ToArray, so the collection can be changed in
				// the loop that follows.
				MailNode[] added = pendingItems.Where(d => !d.IsHidden).ToArray();
				foreach (MailNode item in added)
					pendingItems.Remove(item);
			}
			foreach (FileListViewModel page in pages)
			{
				if (page.SecondaryView == null || page.SecondaryView.Count == 0) continue;
				MailNode[] added = page.SecondaryView.Where(d => !d.IsHidden).ToArray();
				foreach (MailNode item in added)
					page.SecondaryView.Remove(item);
			}
			MailNode.HasChanges = false;
		}

		/// <summary>
		/// True when pendingItems or any page's SecondaryView holds at least one item.
		/// </summary>
		public bool HasPendingItems
		{
			get
			{
				if (pendingItems != null && pendingItems.Count > 0) return true;
				foreach (FileListViewModel page in pages)
				{
					if (page.SecondaryView != null && page.SecondaryView.Count != 0) return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Collects secondary-view items and then pending items. Items that are also in
		/// pendingItems are skipped in the first pass, because page 0's SecondaryView may be that
		/// same collection, so no item is listed twice.
		/// </summary>
		public MailNode[] GetAllItems()
		{
			List<MailNode> items = new List<MailNode>();
			foreach (FileListViewModel page in pages)
			{
				if (page.SecondaryView == null) continue;
				foreach (MailNode item in page.SecondaryView)
				{
					if (pendingItems == null || !pendingItems.Contains(item)) items.Add(item);
				}
			}
			if (pendingItems != null)
			{
				foreach (MailNode item in pendingItems)
					items.Add(item);
			}
			return items.ToArray();
		}

		/// <summary>
		/// With no CurrentPage, unpinned items go into pendingItems (skipping ids already present)
		/// and pinned items go only into entryIndex, where an existing node just takes the new
		/// record. With a CurrentPage, both kinds go into its Items, but a pinned id already
		/// indexed only updates the existing node's record.
		/// </summary>
		public void AddItems(MailNode[] items)
		{
			MailNode existing;
			if (CurrentPage == null)
			{
				foreach (MailNode item in items)
				{
					if (pendingItems == null) pendingItems = new ObservableCollection<MailNode>();
					if (!item.IsPinned)
					{
						// Duplicate check by Id. It scans the whole collection for each added
						// item.
						if (pendingItems.Where(d => d.Id == item.Id).Count() == 0)
						{
							if (!FileSystemSyncView.IsInitialized)
								item.Source = ObjectSource;
							else
								item.Source = FileSystemSource;
							pendingItems.Add(item);
						}
					}
					else
					{
						if (!entryIndex.TryGetValue(item.Id.ToString(), out existing))
							entryIndex.Add(item.Id.ToString(), item);
						else
							existing.Record = item.Record;
					}
				}
			}
			else
			{
				foreach (MailNode item in items)
				{
					if (CurrentPage.Items == null) CurrentPage.Items = new ObservableCollection<MailNode>();
					if (!item.IsPinned)
					{
						if (CurrentPage.Items.Where(d => d.Id == item.Id).Count() == 0)
						{
							if (!FileSystemSyncView.IsInitialized)
								item.Source = ObjectSource;
							else
								item.Source = FileSystemSource;
							CurrentPage.Items.Add(item);
						}
					}
					else
					{
						if (!entryIndex.TryGetValue(item.Id.ToString(), out existing))
						{
							entryIndex.Add(item.Id.ToString(), item);
							CurrentPage.Items.Add(item);
						}
						else
							existing.Record = item.Record;
					}
				}
			}
		}

		/// <summary>
		/// Indexes each item by its entity's _1302352103, replacing any earlier node for that id,
		/// and binds it to the active source. Added or Updated records go to each live, attached
		/// PageHost's attached current page. Deleted records go to the host's RemoveItem. Other
		/// change kinds notify nobody.
		/// </summary>
		public void ApplyItemChanges(MailNode[] items)
		{
			foreach (MailNode item in items)
			{
				MailRecord record = item.Entity;
				if (entryIndex.ContainsKey(record._1302352103.ToString()))
					entryIndex[record._1302352103.ToString()] = item;
				else
					entryIndex.Add(record._1302352103.ToString(), item);
				if (!FileSystemSyncView.IsInitialized)
					item.Source = ObjectSource;
				else
					item.Source = FileSystemSource;
				// Exactly one of the three flags can be true, because each compares the same
				// Change value.
				bool added = item.Record.Change == ChangeKind.Added;
				bool updated = item.Record.Change == ChangeKind.Updated;
				bool deleted = item.Record.Change == ChangeKind.Deleted;
				if (added || updated || deleted)
				{
					foreach (WeakReference reference in Observers)
					{
						if (!reference.IsAlive || reference.Target == null) continue;
						PageHost host = reference.Target as PageHost;
						if (host != null && host.IsAttached)
						{
							if (added || updated)
							{
								if (host.CurrentPage != null && host.CurrentPage.IsAttached)
									host.CurrentPage.UpdateItem(item, added, updated);
							}
							else
								host.RemoveItem(item);
						}
					}
				}
			}
		}

		public bool HasDeletedItems
		{
			get { return deletedItems != null && deletedItems.Count > 0; }
		}

		/// <summary>
		/// Every item is recorded, but IsDeleted is set only on stored items (IsHidden true);
		/// CommitChanges likewise deletes only those.
		/// </summary>
		public void MarkForDeletion(MailNode Item)
		{
			if (Item.IsHidden) Item.IsDeleted = true;
			if (deletedItems == null) deletedItems = new ObservableCollection<MailNode>();
			deletedItems.Add(Item);
		}

		/// <summary>
		/// Re-enters itself on the dispatcher thread when called from elsewhere. Each record is
		/// cast to AppEntryRecord, so records of another type throw InvalidCastException. Added
		/// records get a new node; other records are used only when entryIndex already holds their
		/// id and are skipped otherwise. The nodes are flagged changed and passed to
		/// ApplyItemChanges.
		/// </summary>
		public void LoadRecords(RecordBase[] records)
		{
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(new Action<RecordBase[]>(LoadRecords), new object[] { records });
				return;
			}
			List<MailNode> changed = new List<MailNode>();
			foreach (RecordBase entry in records)
			{
				AppEntryRecord record = (AppEntryRecord)entry;
				MailNode item;
				if (record.Change == ChangeKind.Added)
					item = new MailNode(record);
				else if (!entryIndex.TryGetValue(record._1302352103.ToString(), out item))
					continue;
				item.IsChanged = true;
				MailNode.HasChanges = true;
				changed.Add(item);
			}
			ApplyItemChanges(changed.ToArray());
		}

		/// <summary>
		/// Reads and writes the Title of the active source object. Going through FileSystemSource
		/// or ObjectSource also re-points that object's Source.
		/// </summary>
		public string Title
		{
			get
			{
				if (FileSystemSyncView.IsInitialized) return FileSystemSource.Title;
				return ObjectSource.Title;
			}
			set
			{
				if (FileSystemSyncView.IsInitialized)
					FileSystemSource.Title = value;
				else
					ObjectSource.Title = value;
			}
		}

		/// <summary>
		/// Every assignment reloads, and null also clears Title. Assigning the same filter again
		/// still runs a full reload.
		/// </summary>
		public FilterExpression Mode
		{
			get { return filter; }
			set
			{
				filter = value;
				if (value != null)
				{
					Reload(filter);
				}
				else
				{
					Reload(null);
					Title = "";
				}
			}
		}

		/// <summary>
		/// Merges the value into the static global filter of the active record type and appends the
		/// returned text to CombinedPath, joined by the AndOperator format. A null value resets the
		/// global filter and yields an empty string, which is still joined onto a non-empty
		/// CombinedPath.
		/// </summary>
		public static FilterExpression ActiveFilter
		{
			get { return activeFilter; }
			set
			{
				activeFilter = value;
				string text = null;
				if (!FileSystemSyncView.IsInitialized)
					text = EntrySource<AppEntryLegacyRecord>.CombineGlobalFilter(value);
				else
					text = EntrySource<AppEntryRecord>.CombineGlobalFilter(value);
				if (string.IsNullOrEmpty(CombinedPath))
					CombinedPath = text;
				else
				{
					AndOperator op = new AndOperator();
					CombinedPath = string.Format(op.Format, CombinedPath, text);
				}
			}
		}

		public static string CombinedPath { get; set; }

		/// <summary>
		/// Assigns ActiveFilter as a side effect, so each call ANDs the expression into the global
		/// filter and extends CombinedPath before returning it.
		/// </summary>
		public string GetKeyFor(FilterExpression expression)
		{
			ActiveFilter = expression;
			return CombinedPath;
		}

		public FileNode FindItem(string name)
		{
			return null;
		}

		public void Reload()
		{
			Reload(filter);
		}

		/// <summary>
		/// Clears the pages, applies the filter to the active source and counts matches. With no
		/// filter and zero matches, an empty placeholder page is added and the total becomes 1.
		/// PageCount is the ceiling of total / page size: 25 records at 10 per page gives 2 + 1 =
		/// 3. SetValue is called directly, so this must run on the dispatcher thread.
		/// </summary>
		public void Reload(FilterExpression expression)
		{
			ResetPages();
			if (!FileSystemSyncView.IsInitialized)
			{
				ObjectSource.ApplyFilter(expression);
				itemCount = ObjectSource.CountItems();
			}
			else
			{
				FileSystemSource.ApplyFilter(expression);
				itemCount = FileSystemSource.CountItems();
			}
			int total = itemCount;
			if (expression == null && itemCount == 0)
			{
				FileListViewModel page = new FileListViewModel();
				page.PageCount = 0;
				pages.Add(page);
				page.Items = new ObservableCollection<MailNode>();
				page.PrimaryView = new ObservableCollection<MailNode>();
				// Counting the placeholder as one record yields PageCount 1. The loaders'
				// pages.Count == PageCount check then stops them from fetching anything further.
				total = 1;
			}
			// Example: page size 10 and 7 records gives 10 >= 7, so singlePage is true.
			singlePage = CurrentPageIndex >= total;
			SetValue(PageCountProperty, total / CurrentPageIndex + (total % CurrentPageIndex > 0 ? 1 : 0));
		}

		public void ApplyFilter()
		{
			if (!FileSystemSyncView.IsInitialized)
				ObjectSource.ApplyFilter(filter);
			else
				FileSystemSource.ApplyFilter(filter);
		}

		/// <summary>
		/// In legacy mode only, unpinned items on the current pages are carried into pendingItems
		/// so they reappear on page 0 after the reload. Nodes not kept there lose their Record.
		/// Then all pages, the window and the current page are cleared and allLoaded is reset.
		/// </summary>
		public void ResetPages()
		{
			FileListViewModel.Reset();
			if (!FileSystemSyncView.IsInitialized)
			{
				if (pendingItems == null)
					pendingItems = new ObservableCollection<MailNode>();
				else if (pages.Any(p => p.Items.Count > 0))
					pendingItems.Clear();
				foreach (FileListViewModel page in pages)
				{
					MailNode[] kept = page.Items.Where(d => !d.IsPinned).ToArray();
					foreach (MailNode item in kept)
					{
						if (!pendingItems.Contains(item)) pendingItems.Add(item);
					}
					foreach (MailNode item in page.Items)
					{
						if (!pendingItems.Contains(item)) item.Record = null;
					}
				}
			}
			pages.Clear();
			allLoaded = false;
			if (visiblePages != null) visiblePages.Clear();
			currentPage = null;
		}

		/// <summary>
		/// Indexes Pages directly; an index outside the loaded pages throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public IPageSource GetPage(int index)
		{
			return Pages[index];
		}

		/// <summary>
		/// Assigning a page moves every pending item into its Items, skipping ones already there,
		/// and then sets pendingItems to null. The page's SortColumn is set to RootDepth. A
		/// non-null value must already have an Items collection.
		/// </summary>
		public FileListViewModel CurrentPage
		{
			get { return currentPage; }
			set
			{
				currentPage = value;
				if (value != null)
				{
					if (pendingItems != null)
					{
						foreach (MailNode item in pendingItems)
						{
							if (!value.Items.Contains(item)) value.Items.Add(item);
						}
						pendingItems = null;
					}
					value.SortColumn = RootDepth;
				}
			}
		}

		public IPageSource LastPage
		{
			get { return currentPage; }
		}

		/// <summary>
		/// Adds the record to the active source only when that source is an EntitySet with loaded
		/// or assigned values; for other source kinds nothing happens.
		/// </summary>
		public void DeleteEntry(MailNode item)
		{
			if (!FileSystemSyncView.IsInitialized)
				ObjectSource.AddToSet(item.Record as AppEntryLegacyRecord);
			else
				FileSystemSource.AddToSet(item.Record as AppEntryRecord);
		}

		/// <summary>
		/// Removes the record from the active source under the same EntitySet condition as
		/// DeleteEntry.
		/// </summary>
		public void UnlinkEntry(MailNode item)
		{
			if (!FileSystemSyncView.IsInitialized)
				ObjectSource.RemoveFromSet(item.Record as AppEntryLegacyRecord);
			else
				FileSystemSource.RemoveFromSet(item.Record as AppEntryRecord);
		}

		/// <summary>
		/// Returns empty when neither override collection is set. Otherwise it loads every
		/// remaining page with LoadMorePages, which returns true while more remain, and returns
		/// null if a fetch fails. On failure LoadMorePages returns true with ok false, so allLoaded
		/// stays false.
		/// </summary>
		public IDocumentEntity[] GetDocuments()
		{
			if (legacyEntries == null && appEntries == null) return new IDocumentEntity[0];
			List<MailNode> items = new List<MailNode>();
			bool ok = true;
			while (!allLoaded && ok) allLoaded = !LoadMorePages(out ok);
			if (!ok) return null;
			foreach (FileListViewModel page in pages) items.AddRange(page.Items);
			return items.ToArray();
		}

		/// <summary>
		/// Lazy iterator: nothing loads until it is enumerated. Setting VisiblePages to null makes
		/// the first shift start at page 0. Each forward shift trims the window to the pages it
		/// just added, so each pass yields fresh pages, and the loop continues while CanUndo
		/// reports more.
		/// </summary>
		public IEnumerable<MailNode> AllEntries
		{
			get
			{
				VisiblePages = null;
				do
				{
					bool ok;
					ShiftPages(CacheWindowPages, out ok);
					if (!ok) yield break;
					foreach (FileListViewModel page in VisiblePages)
					{
						foreach (MailNode item in page.Items)
							yield return item;
					}
				}
				while (CanUndo);
			}
		}

		/// <summary>
		/// Like GetDocuments, but uses the deferred loader. The returned pages hold unexecuted
		/// queries, and AddPage must run on each one to fill its Items.
		/// </summary>
		public IPageSource[] GetAllPages()
		{
			if (legacyEntries == null && appEntries == null) return new IPageSource[0];
			List<FileListViewModel> result = new List<FileListViewModel>();
			bool ok = true;
			while (!allLoaded && ok) allLoaded = !LoadMorePagesDeferred(out ok);
			if (!ok) return null;
			foreach (FileListViewModel page in pages) result.Add(page);
			return result.ToArray();
		}

		/// <summary>
		/// Advances the window forward by CacheWindowPages through the dispatcher-safe shift and
		/// returns a snapshot array of the resulting window, or null when loading failed.
		/// </summary>
		public IPageSource[] GetVisiblePages()
		{
			if (legacyEntries == null && appEntries == null) return new IPageSource[0];
			bool ok;
			ShiftPagesLocked(CacheWindowPages, out ok);
			if (!ok) return null;
			List<FileListViewModel> result = new List<FileListViewModel>();
			foreach (FileListViewModel page in VisiblePages) result.Add(page);
			return result.ToArray();
		}

		/// <summary>
		/// A positive count moves the window forward: it loads until enough pages exist, clamps to
		/// what is available, appends, and trims the front so only the new pages remain. A negative
		/// count moves it back. The return value is the signed number of pages moved.
		/// </summary>
		public int ShiftPages(int count, out bool ok)
		{
			ok = true;
			if (count == 0) return 0;
			if (count > 0)
			{
				int start = NextVisibleIndex();
				while (start + count > pages.Count && !allLoaded && ok) allLoaded = !LoadMorePages(out ok);
				if (!ok) return 0;
				// Example: 7 pages loaded, window ending at index 5, count 3: start is 6 and 6 + 3
				// > 7, so count becomes 1 and only page 6 is added.
				if (start + count > pages.Count) count = pages.Count - start;
				for (int i = start; i < start + count; i++) visiblePages.Add(pages[i]);
				while (count > 0 && visiblePages.Count > count) visiblePages.RemoveAt(0);
				// With no pages at all, an empty page with index 0 is added to both lists so the
				// view always shows one page; count is still returned as 0.
				if (pages.Count == 0)
				{
					FileListViewModel page = new FileListViewModel();
					page.PageCount = 0;
					pages.Add(page);
					page.Items = new ObservableCollection<MailNode>();
					page.PrimaryView = new ObservableCollection<MailNode>();
					visiblePages.Add(page);
				}
				return count;
			}
			int back = -count;
			// The backward path requires a non-empty window; an empty one throws
			// ArgumentOutOfRangeException here. The distance is capped at the first visible index,
			// so the shift cannot go below page 0.
			int first = visiblePages[0].PageCount;
			if (back > first) back = first;
			// Inserts the earlier pages at the front in descending order, which keeps the window
			// ascending. Example: window [6] and count -3 gives 5, 4, 3 inserted, so [3,4,5,6],
			// trimmed to windowPages 3 as [3,4,5], and the call returns -3.
			for (int i = first - 1; i >= first - back; i--) visiblePages.Insert(0, pages[i]);
			while (visiblePages.Count > windowPages) visiblePages.RemoveAt(windowPages);
			return -back;
		}

		/// <summary>
		/// Same window logic as ShiftPages, but it uses the deferred loader and runs its body under
		/// a lock on this instance. The Invoke call is synchronous, so the out value captured in
		/// the lambda is set before it is copied to ok.
		/// </summary>
		public int ShiftPagesLocked(int count, out bool ok)
		{
			ok = true;
			if (count == 0) return 0;
			// Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
			if (!Dispatcher.CheckAccess())
			{
				bool done = true;
				int moved = (int)Dispatcher.Invoke(new Func<int>(() => ShiftPagesLocked(count, out done)));
				ok = done;
				return moved;
			}
			lock (this)
			{
				if (count > 0)
				{
					int start = NextVisibleIndex();
					while (start + count > pages.Count && !allLoaded && ok) allLoaded = !LoadMorePagesDeferred(out ok);
					if (!ok) return 0;
					if (start + count > pages.Count) count = pages.Count - start;
					InsertVisiblePages(start, count);
					return count;
				}
				int back = -count;
				int first = visiblePages[0].PageCount;
				if (back > first) back = first;
				for (int i = first - 1; i >= first - back; i--) visiblePages.Insert(0, pages[i]);
				while (visiblePages.Count > windowPages) visiblePages.RemoveAt(windowPages);
				return -back;
			}
		}

		/// <summary>
		/// Index of the page after the last visible one, or 0 for an empty window; it creates the
		/// window on first use. Example: last visible index 5 gives 6. Off the dispatcher thread
		/// the call is sent to it.
		/// </summary>
		private int NextVisibleIndex()
		{
			if (!Dispatcher.CheckAccess())
				return (int)Dispatcher.Invoke(new CountPagesDelegate(NextVisibleIndex), null);
			int next = 0;
			if (visiblePages == null)
				visiblePages = new ObservableCollection<FileListViewModel>();
			else if (visiblePages.Count > 0)
				next = visiblePages[visiblePages.Count - 1].PageCount + 1;
			return next;
		}

		/// <summary>
		/// The forward part of a shift, run on the dispatcher thread because visiblePages may be
		/// bound to the UI. The trimming and the empty-page placeholder match ShiftPages.
		/// </summary>
		private void InsertVisiblePages(int start, int count)
		{
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(new InsertPagesDelegate(InsertVisiblePages), new object[] { start, count });
				return;
			}
			for (int i = start; i < start + count; i++) visiblePages.Add(pages[i]);
			while (count > 0 && visiblePages.Count > count) visiblePages.RemoveAt(0);
			if (pages.Count == 0)
			{
				FileListViewModel page = new FileListViewModel();
				page.PageCount = 0;
				pages.Add(page);
				page.Items = new ObservableCollection<MailNode>();
				page.PrimaryView = new ObservableCollection<MailNode>();
				visiblePages.Add(page);
			}
		}

		/// <summary>
		/// Builds up to pagesPerFetch fully materialized pages. Each fetch continues after the last
		/// record of the previous page and skips records whose _52993035 is set. Returns true when
		/// more pages may remain. Example: 10 per page, 3 per fetch, PageCount 5: the first call
		/// builds 3 pages and returns true (3 &lt; 5); the second builds 2, the last short, and
		/// returns false.
		/// </summary>
		private bool LoadMorePages(out bool ok)
		{
			ok = true;
			if (FileSystemSyncView.IsInitialized && FileSystemSource == null || !FileSystemSyncView.IsInitialized && ObjectSource == null) return false;
			// Reads PageCount through its getter, which marshals to the dispatcher when needed,
			// and stops once every counted page is loaded.
			if (pages.Count == PageCount) return false;
			MailRecord last = null;
			// The continuation point is the last record saved on the newest page, or null for the
			// first page, which starts the query from the beginning.
			if (pages != null && pages.Count > 0) last = pages[pages.Count - 1].SourceShares;
			int loaded = 0;
			while (loaded < pagesPerFetch)
			{
				List<MailRecord> records = new List<MailRecord>();
				if (!FileSystemSyncView.IsInitialized)
				{
					IEnumerable<AppEntryLegacyRecord> batch = ObjectSource.FetchAfter(last, out ok);
					// A failed fetch returns true with ok false. Callers then stop through ok, and
					// allLoaded stays false.
					if (!ok) return true;
					batch = batch.Where(d => !((RecordBase)d)._52993035).Take(CurrentPageIndex);
					foreach (AppEntryLegacyRecord record in batch) records.Add(record);
				}
				else
				{
					IEnumerable<AppEntryRecord> batch = FileSystemSource.FetchAfter(last, out ok);
					if (!ok) return true;
					batch = batch.Where(d => !((RecordBase)d)._52993035).Take(CurrentPageIndex);
					// An exception while running the query shows a warning box and keeps the
					// records read before it; an empty result then ends loading.
					try
					{
						foreach (AppEntryRecord record in batch) records.Add(record);
					}
					catch
					{
						MessageBox.Show(StringResources.ForeignObjNullWarning);
					}
				}
				if (records.Count == 0) return false;
				FileListViewModel page = new FileListViewModel();
				page.IsLoaded = true;
				// The page's PageCount holds its index in pages, which the window logic uses.
				page.PageCount = pages.Count;
				last = records[records.Count - 1];
				page.SortColumn = RootDepth;
				page.PreviousSortDirections[RootDepth] = IsForward ? FileListViewModel.SortDirection.Ascending : FileListViewModel.SortDirection.Descending;
				page.ItemAdded = entryFactory;
				page.Context = this;
				// Focused and anchor items are new nodes wrapping the last and first records,
				// separate from the nodes placed in Items.
				page.FocusedItem = new MailNode(last);
				page.AnchorItem = new MailNode(records[0]);
				page.Items = new ObservableCollection<MailNode>();
				foreach (MailRecord record in records)
				{
					MailNode item;
					// Pinned records reuse their indexed node, which takes the fresh record, so
					// one node per id survives across pages; unpinned records always get a new
					// node.
					if (record.IsPinned)
					{
						if (entryIndex.TryGetValue(record._1302352103.ToString(), out item))
							item.Record = record;
						else
						{
							item = new MailNode(record);
							entryIndex.Add(record._1302352103.ToString(), item);
						}
					}
					else
						item = new MailNode(record);
					item.Page = page;
					if (!FileSystemSyncView.IsInitialized)
						item.Source = ObjectSource;
					else
						item.Source = FileSystemSource;
					// Nodes marked deleted are wrapped and indexed but kept out of the page.
					if (!item.IsDeleted) page.Items.Add(item);
				}
				// Page 0 shares the pendingItems collection as its SecondaryView and also shows
				// those items, which is why CommitChanges and GetAllItems guard against seeing
				// them twice.
				if (page.PageCount == 0 && pendingItems != null)
				{
					page.SecondaryView = pendingItems;
					foreach (MailNode item in pendingItems)
					{
						if (!item.IsDeleted && !page.Items.Contains(item)) page.Items.Add(item);
					}
				}
				pages.Add(page);
				page.SourceShares = last;
				loaded++;
				// A page shorter than itemsPerPage means the source is exhausted, so loading ends
				// with false.
				if (records.Count < itemsPerPage) return false;
			}
			// True only when the batch limit was reached and fewer pages exist than the cached
			// page count.
			return loaded == pagesPerFetch && pages.Count < pageCountCache;
		}

		/// <summary>
		/// Like LoadMorePages, but each page stores its filtered query in SourceFolders or
		/// SourceRecords instead of node objects. The query is walked once here just to find the
		/// last record and the count; AddPage enumerates it again later. Page creation and
		/// appending go through the dispatcher, so this can run off the UI thread.
		/// </summary>
		private bool LoadMorePagesDeferred(out bool ok)
		{
			ok = true;
			if (FileSystemSyncView.IsInitialized && FileSystemSource == null || !FileSystemSyncView.IsInitialized && ObjectSource == null) return false;
			if (pages.Count == PageCount) return false;
			MailRecord last = null;
			if (pages != null && pages.Count > 0) last = pages[pages.Count - 1].SourceShares;
			int loaded = 0;
			while (loaded < pagesPerFetch)
			{
				int count = 0;
				FileListViewModel page = CreatePage();
				if (!FileSystemSyncView.IsInitialized)
				{
					IEnumerable<AppEntryLegacyRecord> batch = ObjectSource.FetchAfter(last, out ok);
					if (!ok) return true;
					batch = batch.Where(d => !((RecordBase)d)._52993035).Take(CurrentPageIndex);
					// An empty batch ends loading before any page is appended.
					if (batch.FirstOrDefault() == null) return false;
					page.SourceFolders = batch;
					foreach (AppEntryLegacyRecord record in batch)
					{
						last = record;
						count++;
					}
				}
				else
				{
					IEnumerable<AppEntryRecord> batch = FileSystemSource.FetchAfter(last, out ok);
					if (!ok) return true;
					batch = batch.Where(d => !((RecordBase)d)._52993035).Take(CurrentPageIndex);
					if (batch.FirstOrDefault() == null) return false;
					page.SourceRecords = batch;
					foreach (AppEntryRecord record in batch)
					{
						last = record;
						count++;
					}
				}
				AppendPage(page);
				page.SourceShares = last;
				loaded++;
				if (count < itemsPerPage) return false;
			}
			return loaded == pagesPerFetch && pages.Count < pageCountCache;
		}

		/// <summary>
		/// Creates the page on the dispatcher thread, so it belongs to the same thread as the page
		/// list.
		/// </summary>
		private FileListViewModel CreatePage()
		{
			if (!Dispatcher.CheckAccess())
				return (FileListViewModel)Dispatcher.Invoke(new CreatePageDelegate(CreatePage), null);
			return new FileListViewModel();
		}

		/// <summary>
		/// Gives the page its index, sort column, direction, item factory, context and an empty
		/// Items collection, then adds it. It runs on the dispatcher thread because pages may be
		/// bound.
		/// </summary>
		private void AppendPage(FileListViewModel page)
		{
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(new AddPageDelegate(AppendPage), new object[] { page });
				return;
			}
			page.PageCount = pages.Count;
			page.SortColumn = RootDepth;
			page.PreviousSortDirections[RootDepth] = IsForward ? FileListViewModel.SortDirection.Ascending : FileListViewModel.SortDirection.Descending;
			page.ItemAdded = entryFactory;
			page.Context = this;
			page.Items = new ObservableCollection<MailNode>();
			pages.Add(page);
		}

		/// <summary>
		/// Fills a page made by the deferred loader. The page is marked loaded before anything
		/// else, so a page without a stored query stays empty and is not retried. The argument must
		/// be a FileListViewModel; any other type makes the as-cast null and throws.
		/// </summary>
		public void AddPage(IPageSource page)
		{
			if (page.IsLoaded) return;
			FileListViewModel target = page as FileListViewModel;
			target.IsLoaded = true;
			List<MailRecord> records = new List<MailRecord>();
			if (!FileSystemSyncView.IsInitialized)
			{
				if (target.SourceFolders == null) return;
				foreach (AppEntryLegacyRecord record in target.SourceFolders) records.Add(record);
			}
			else
			{
				if (target.SourceRecords == null) return;
				try
				{
					foreach (AppEntryRecord record in target.SourceRecords) records.Add(record);
				}
				catch
				{
					MessageBox.Show(StringResources.ForeignObjNullWarning);
				}
			}
			MailNode item;
			foreach (MailRecord record in records)
			{
				if (record.IsPinned)
				{
					if (entryIndex.TryGetValue(record._1302352103.ToString(), out item))
						item.Record = record;
					else
					{
						item = new MailNode(record);
						entryIndex.Add(record._1302352103.ToString(), item);
					}
				}
				else
					item = new MailNode(record);
				item.Page = target;
				if (!FileSystemSyncView.IsInitialized)
					item.Source = ObjectSource;
				else
					item.Source = FileSystemSource;
				if (!item.IsDeleted) target.Items.Add(item);
			}
			// Unlike LoadMorePages, anchor and focus here are the actual first and last nodes in
			// Items, and they are set only when the page is not empty.
			if (target.Items.Count > 0)
			{
				target.AnchorItem = target.Items[0];
				target.FocusedItem = target.Items[target.Items.Count - 1];
			}
			// Page 0 shares and shows pendingItems in the same way as in LoadMorePages.
			if (target.PageCount == 0 && pendingItems != null)
			{
				target.SecondaryView = pendingItems;
				foreach (MailNode pending in pendingItems)
				{
					if (!pending.IsDeleted && !target.Items.Contains(pending)) target.Items.Add(pending);
				}
			}
		}

		/// <summary>
		/// Binds an existing node to the active source by id. The record is replaced only when the
		/// source finds one, but the source is assigned whenever it exists.
		/// </summary>
		public void BindEntry(MailNode item, string id)
		{
			EntrySourceBase source = null;
			if (!FileSystemSyncView.IsInitialized)
				source = ObjectSource;
			else
				source = FileSystemSource;
			if (source != null)
			{
				MailRecord record = source.FindById(id);
				if (record != null) item.Record = record;
				item.Source = source;
			}
		}

		/// <summary>
		/// Returns null when there is no source or no record with the id. Otherwise it returns the
		/// indexed node (refreshed with the record) or a newly indexed one, so repeated lookups of
		/// one id give the same MailNode.
		/// </summary>
		public MailNode LookupEntry(string id)
		{
			EntrySourceBase source = null;
			if (!FileSystemSyncView.IsInitialized)
				source = ObjectSource;
			else
				source = FileSystemSource;
			if (source == null) return null;
			MailRecord record = source.FindById(id);
			if (record == null) return null;
			MailNode item;
			if (entryIndex.TryGetValue(record._1302352103.ToString(), out item))
				item.Record = record;
			else
			{
				item = new MailNode(record);
				entryIndex.Add(record._1302352103.ToString(), item);
			}
			item.Source = source;
			return item;
		}

		/// <summary>
		/// Installs a fresh view as FileSystemSyncView.MailTree. Without keepItems it sets the
		/// context's AppEntries to null. With keepItems it enumerates AllEntries, which loads every
		/// page, commits each node, clears its Filters and marks the context uncached. Finally it
		/// empties the static entryIndex, which every instance shares.
		/// </summary>
		public void SetAutoSave(bool keepItems)
		{
			FileSystemSyncView.MailTree = new PagedFileView4();
			if (!keepItems)
				VShellData.FileSystemVShellDataContext.Current.AppEntries = null;
			else
			{
				foreach (MailNode item in AllEntries)
				{
					item.Commit();
					item.Filters = null;
				}
				VShellData.FileSystemVShellDataContext.Current.IsCached = false;
			}
			entryIndex.Clear();
		}

		/// <summary>
		/// Non-generic base, so BindEntry and LookupEntry can call FindById on either record type's
		/// source through one variable.
		/// </summary>
		public abstract class EntrySourceBase : IQueryCopy
		{
			public abstract MailRecord FindById(string id);

			public override string EntityName
			{
				get { return "_395610880"; }
			}

			public override string BaseEntityName
			{
				get { return "_395610880"; }
			}

			protected EntrySourceBase()
			{
			}
		}

		/// <summary>
		/// Query node with no filter of its own (CreateFilter returns null). Its node-based
		/// GetExpression overloads add one to depth and delegate to the child node's query, and the
		/// name-based overload reports a root with an empty expression.
		/// </summary>
		public class CriteriaGroup : IQueryCopy
		{
			public override string EntityName
			{
				get { return "_395610880"; }
			}

			public override string BaseEntityName
			{
				get { return "_395610880"; }
			}

			public override FilterExpression CreateFilter()
			{
				return null;
			}

			private FileNode[] selectedNames = null;

			public CriteriaGroup(FileNode[] names)
			{
				selectedNames = names;
			}

			public override IQueryCopy Clone()
			{
				return new CriteriaGroup(selectedNames) { ParameterExpr = ParameterExpr };
			}

			public override string GetExpression(RecordBase item, string Name, ref int depth, ref bool isMember, out bool isRoot, out bool ok)
			{
				ok = true;
				isRoot = true;
				depth = depth + 1;
				return "";
			}

			public override string GetExpression(RecordBase item, FileNode node, ref int depth, ref bool isMember, out bool isRoot, out bool ok)
			{
				depth = depth + 1;
				return node.Child.Query.GetExpression(item, node.Child, ref depth, ref isMember, out isRoot, out ok);
			}

			public override string GetExpression(RecordBase item, FileNode node, bool Prefix, ref int depth, ref bool isMember, out bool isRoot, out bool ok)
			{
				depth = depth + 1;
				return node.Child.Query.GetExpression(item, node.Child, Prefix, ref depth, ref isMember, out isRoot, out ok);
			}
		}

		/// <summary>
		/// Base for queries over one record type. It holds the Source collection, the current
		/// filter as an expression and as a compiled delegate, and a Title. The static caches and
		/// the global filter exist once per closed generic type, so AppEntryRecord and
		/// AppEntryLegacyRecord keep separate ones.
		/// </summary>
		public abstract class EntrySource<ItemType> : EntrySourceBase where ItemType : MailRecord
		{
			public abstract IEnumerable<ItemType> FetchAfter(MailRecord lastRecord, out bool ok);

			public IEnumerable<ItemType> Source = null;
			/// <summary>
			/// One parameter per instance, reused when no filter lambda supplies one.
			/// BuildAfterFilter only reuses a cached entry for the same ParameterExpression object.
			/// </summary>
			protected ParameterExpression cachedParameter = null;
			protected FilterExpression currentFilter = null;
			protected FilterExpression appliedFilter = null;
			protected Expression<Func<ItemType, bool>> filterLambda = null;
			protected Func<ItemType, bool> filterFunc = null;
			public string Title = "";

			/// <summary>
			/// Stands in as the dictionary key for a null filter, because Dictionary does not
			/// accept null keys.
			/// </summary>
			private static FilterExpression emptyFilter = new ApplicationEntryNode();
			/// <summary>
			/// Per filter object: [lambda, Title, compiled delegate]. CombineGlobalFilter empties
			/// it, because each entry has the global filter built into it.
			/// </summary>
			protected static Dictionary<FilterExpression, ArrayList> filterCache = new Dictionary<FilterExpression, ArrayList>();
			/// <summary>
			/// Keyed by the record's _1302352103 plus "_(" + key text + ")". Each entry holds
			/// [lambda, compiled predicate, parameter].
			/// </summary>
			protected static Dictionary<string, ArrayList> afterFilterCache = new Dictionary<string, ArrayList>();
			/// <summary>
			/// AND of every expression passed to CombineGlobalFilter since the last null reset,
			/// stored both as a tree and as a compiled predicate.
			/// </summary>
			protected static Expression<Func<ItemType, bool>> globalFilter = null;
			protected static Func<ItemType, bool> globalPredicate = null;

			public EntrySource()
			{
			}

			/// <summary>
			/// True for any IQueryable or List source. Read-only or non-queryable sequences disable
			/// committing and discarding.
			/// </summary>
			public bool IsEditable
			{
				get { return Source is IQueryable<ItemType> || Source is List<ItemType>; }
			}

			public override FilterExpression CreateFilter()
			{
				return new ApplicationEntryNode();
			}

			/// <summary>
			/// Builds the filter that selects records after lastRecord, by parsing its key values
			/// into a CreateFilter tree and converting it with lastRecord as a constant. With a
			/// null lastRecord (the first page) both outputs stay null. A cached entry is reused
			/// only for the same parameter object; otherwise it is rebuilt and overwritten in
			/// place.
			/// </summary>
			protected virtual void BuildAfterFilter(MailRecord lastRecord, string[] Keys, ParameterExpression parameter, out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool ok)
			{
				ok = true;
				expression = null;
				predicate = null;
				if (lastRecord == null) return;
				string keyText = GetKeyValues(lastRecord, Keys, out ok);
				if (!ok) return;
				// Example: id "X1" with key text "k" gives the key "X1_(k)".
				string cacheKey = lastRecord._1302352103 + "_(" + keyText + ")";
				ArrayList cached = null;
				if (!afterFilterCache.TryGetValue(cacheKey, out cached) || (cached[2] as ParameterExpression) != parameter)
				{
					FilterExpression root = CreateFilter();
					FilterExpression parsed = ParseInto(root, keyText);
					// When parsing fails or returns a different root, the outputs stay null and
					// nothing is cached.
					if (parsed != null && root == parsed)
					{
						ConstantExpression constant = Expression.Constant(lastRecord);
						string text;
						Expression body = parsed.ToExpression(parameter, constant, false, out text);
						expression = Expression.Lambda<Func<ItemType, bool>>(body, new ParameterExpression[] { parameter });
						predicate = expression.Compile();
						if (cached == null)
						{
							cached = new ArrayList();
							cached.Add(expression);
							cached.Add(predicate);
							cached.Add(parameter);
							afterFilterCache.Add(cacheKey, cached);
						}
						else
						{
							cached[0] = expression;
							cached[1] = predicate;
							cached[2] = parameter;
						}
					}
				}
				else
				{
					expression = cached[0] as Expression<Func<ItemType, bool>>;
					predicate = cached[1] as Func<ItemType, bool>;
				}
			}

			/// <summary>
			/// Maps four known column names to member paths, each made of "_2049591891.", the
			/// current Path and the column's member. Example: Path "" and "EntryName" give
			/// "_2049591891.__1930203297". Unknown or null names set ok to false and return "".
			/// </summary>
			public override string GetExpression(RecordBase item, string Name, ref int depth, ref bool isMember, out bool isRoot, out bool ok)
			{
				isRoot = true;
				ok = true;
				ResolveItem(item, false);
				string name = Name;
				if (name != null)
				{
					switch (name)
					{
						case "AppEntryID":
							isMember = true;
							return "_2049591891." + Path + "_1302352103";
						case "ApplCntxtID":
							isMember = true;
							return "_2049591891." + Path + "_1354540479";
						case "EntryDisplayName":
							isMember = true;
							return "_2049591891." + Path + "_854037631";
						case "EntryName":
							isMember = true;
							return "_2049591891." + Path + "__1930203297";
					}
				}
				ok = false;
				return "";
			}

			public override string GetExpression(RecordBase item, FileNode node, ref int depth, ref bool isMember, out bool isRoot, out bool ok)
			{
				return GetExpression(item, node, true, ref depth, ref isMember, out isRoot, out ok);
			}

			/// <summary>
			/// Maps the node's name to a member path, adding the "_2049591891." prefix only when
			/// Prefix is true. For ApplContextRef it sets the child query's Path to this Path plus
			/// "_963606457." and asks the child without a prefix. Example, Path "" and child
			/// EntryName: the child returns "_963606457.__1930203297", and with isRoot true the
			/// result is "_2049591891._963606457.__1930203297".
			/// </summary>
			public override string GetExpression(RecordBase item, FileNode node, bool Prefix, ref int depth, ref bool isMember, out bool isRoot, out bool ok)
			{
				isRoot = true;
				ok = true;
				ItemType resolved = ResolveItem(item, node.ColumnSource != null && node.ColumnSource.IsGroupOnly);
				string name = node.Name;
				if (name == null)
				{
					ok = false;
					return "";
				}
				switch (name)
				{
					case "AppEntryID":
						isMember = true;
						if (Prefix) return "_2049591891." + Path + "_1302352103";
						return Path + "_1302352103";
					case "ApplCntxtID":
						isMember = true;
						if (Prefix) return "_2049591891." + Path + "_1354540479";
						return Path + "_1354540479";
					case "EntryDisplayName":
						isMember = true;
						if (Prefix) return "_2049591891." + Path + "_854037631";
						return Path + "_854037631";
					case "EntryName":
						isMember = true;
						if (Prefix) return "_2049591891." + Path + "__1930203297";
						return Path + "__1930203297";
					case "ApplContextRef":
						if (node.Child == null)
						{
							ok = false;
							return null;
						}
						// Each hop into a referenced object adds one to the caller's depth.
						depth = depth + 1;
						node.Child.Query.Path = Path + "_963606457.";
						string result;
						if (Prefix)
						{
							string inner = node.Child.Query.GetExpression(resolved, node.Child, false, ref depth, ref isMember, out isRoot, out ok);
							if (isRoot)
								result = "_2049591891." + inner;
							else
								result = inner;
						}
						else
							result = node.Child.Query.GetExpression(resolved, node.Child, false, ref depth, ref isMember, out isRoot, out ok);
						if (!ok) return null;
						return result;
					default:
						ok = false;
						return "";
				}
			}

			/// <summary>
			/// Follows the dotted Path from the item through properties found by reflection. With
			/// last true it reads only the final segment, directly on the item. Example: Path
			/// "_963606457." splits to one part. A segment missing on the runtime type makes
			/// GetProperty return null, and the next line throws.
			/// </summary>
			protected ItemType ResolveItem(RecordBase item, bool last)
			{
				if (Path.Trim() == "") return item as ItemType;
				string[] parts = Path.TrimEnd(new char[] { '.' }).Split(new char[] { '.' });
				object current = item;
				PropertyInfo property;
				if (last)
				{
					property = current.GetType().GetProperty(parts[parts.Length - 1]);
					current = property.GetValue(current, null);
				}
				else
				{
					for (int i = 0; i < parts.Length; i++)
					{
						property = current.GetType().GetProperty(parts[i]);
						current = property.GetValue(current, null);
					}
				}
				return current as ItemType;
			}

			public void ApplyFilter(FilterExpression expression)
			{
				ApplyFilter(expression, false);
			}

			/// <summary>
			/// Installs a filter. The compiled result is taken from the cache unless refresh is
			/// set. A new filter reuses the global filter's parameter, because AndAlso can only
			/// merge bodies that share one ParameterExpression. The combination is "(!IsHidden ||
			/// global) &amp;&amp; filter", "(!IsHidden || global)" or the filter alone, so records
			/// with IsHidden false pass the global part regardless.
			/// </summary>
			public void ApplyFilter(FilterExpression expression, bool refresh)
			{
				currentFilter = expression;
				ArrayList cached;
				FilterExpression key = expression != null ? expression : emptyFilter;
				if (refresh || !filterCache.TryGetValue(key, out cached))
				{
					cached = new ArrayList();
					Expression<Func<ItemType, bool>> lambda;
					if (expression != null)
					{
						ParameterExpression parameter = globalFilter == null ? Expression.Parameter(typeof(ItemType), "d") : globalFilter.Parameters[0];
						Expression body = expression.ToExpression(parameter, out Title);
						lambda = Expression.Lambda<Func<ItemType, bool>>(body, new ParameterExpression[] { parameter });
					}
					else
						lambda = null;
					if (globalFilter == null)
					{
						filterLambda = lambda;
						// With no global filter and no expression, both stay null and every query
						// built afterwards runs unfiltered.
						filterFunc = filterLambda == null ? null : filterLambda.Compile();
					}
					else if (lambda != null)
					{
						ParameterExpression parameter = globalFilter.Parameters[0];
						UnaryExpression notHidden = Expression.Not(Expression.PropertyOrField(parameter, "IsHidden"));
						BinaryExpression scope = Expression.OrElse(notHidden, globalFilter.Body);
						filterLambda = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(scope, lambda.Body), new ParameterExpression[] { parameter });
						filterFunc = filterLambda.Compile();
					}
					else
					{
						ParameterExpression parameter = globalFilter.Parameters[0];
						UnaryExpression notHidden = Expression.Not(Expression.PropertyOrField(parameter, "IsHidden"));
						BinaryExpression scope = Expression.OrElse(notHidden, globalFilter.Body);
						filterLambda = Expression.Lambda<Func<ItemType, bool>>(scope, new ParameterExpression[] { parameter });
						filterFunc = filterLambda.Compile();
					}
					cached.Add(filterLambda);
					cached.Add(Title);
					cached.Add(filterFunc);
					// Adds the entry when the key is new, and replaces it only on a refresh of a
					// key that already exists.
					if (!refresh || !filterCache.ContainsKey(key))
						filterCache.Add(key, cached);
					else
						filterCache[key] = cached;
				}
				else
				{
					filterLambda = cached[0] as Expression<Func<ItemType, bool>>;
					Title = cached[1] as string;
					filterFunc = cached[2] as Func<ItemType, bool>;
				}
				appliedFilter = expression;
			}

			/// <summary>
			/// Every call empties filterCache, because cached lambdas contain the old global
			/// filter. A null expression resets the global filter and returns "". Otherwise the new
			/// body is ANDed onto the existing one, reusing its parameter, and the display text
			/// from ToExpression is returned.
			/// </summary>
			public static string CombineGlobalFilter(FilterExpression expression)
			{
				if (expression == null)
				{
					if (filterCache != null) filterCache.Clear();
					globalFilter = null;
					globalPredicate = null;
					return "";
				}
				if (filterCache != null) filterCache.Clear();
				string text;
				if (globalFilter == null)
				{
					ParameterExpression parameter = Expression.Parameter(typeof(ItemType), "d");
					Expression body = expression.ToExpression(parameter, true, out text);
					globalFilter = Expression.Lambda<Func<ItemType, bool>>(body, new ParameterExpression[] { parameter });
					globalPredicate = globalFilter.Compile();
				}
				else
				{
					ParameterExpression parameter = globalFilter.Parameters[0];
					Expression body = expression.ToExpression(parameter, true, out text);
					globalFilter = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(globalFilter.Body, body), new ParameterExpression[] { parameter });
					globalPredicate = globalFilter.Compile();
				}
				return text;
			}

			public void RemoveCachedFilter(FilterExpression key)
			{
				filterCache.Remove(key);
			}

			/// <summary>
			/// Counts through the expression tree when Source is queryable, so the provider can
			/// translate it, and through the compiled delegate otherwise. Any exception shows its
			/// message and the method returns 0; Reload then treats that as an empty result.
			/// </summary>
			public int CountItems()
			{
				try
				{
					int count;
					if (filterLambda == null)
					{
						if (Source is IQueryable<ItemType>)
							count = Source.AsQueryable().Select(d => d).Count();
						else
							count = Source.Select(d => d).Count();
					}
					else
					{
						if (Source is IQueryable<ItemType>)
							count = Source.AsQueryable().Select(d => d).Where(filterLambda).Count();
						else
							count = Source.Select(d => d).Where(filterFunc).Count();
					}
					return count;
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message);
					return 0;
				}
			}

			/// <summary>
			/// Queues on a LINQ to SQL Table or adds to a List. An editable IQueryable that is not
			/// a Table is left unchanged.
			/// </summary>
			public void InsertOnSubmit(ItemType item)
			{
				if (IsEditable)
				{
					if (Source is Table<ItemType>)
						(Source as Table<ItemType>).InsertOnSubmit(item);
					else if (Source is List<ItemType>)
						(Source as List<ItemType>).Add(item);
				}
			}

			/// <summary>
			/// Queues a deletion on a Table or removes from a List, under the same conditions as
			/// InsertOnSubmit.
			/// </summary>
			public void DeleteOnSubmit(ItemType item)
			{
				if (IsEditable)
				{
					if (Source is Table<ItemType>)
						(Source as Table<ItemType>).DeleteOnSubmit(item);
					else if (Source is List<ItemType>)
						(Source as List<ItemType>).Remove(item);
				}
			}

			/// <summary>
			/// Adds only when Source is an EntitySet that has loaded or assigned values; any other
			/// Source is left alone.
			/// </summary>
			public void AddToSet(ItemType item)
			{
				if (Source is EntitySet<ItemType>)
				{
					EntitySet<ItemType> set = Source as EntitySet<ItemType>;
					if (set.HasLoadedOrAssignedValues) set.Add(item);
				}
			}

			public void RemoveFromSet(ItemType item)
			{
				if (Source is EntitySet<ItemType>)
				{
					EntitySet<ItemType> set = Source as EntitySet<ItemType>;
					if (set.HasLoadedOrAssignedValues) set.Remove(item);
				}
			}

			/// <summary>
			/// Finds one record by id, excluding records whose _52993035 is set. Without a global
			/// filter, sync mode reads the context's AppEntryIndex dictionary and legacy mode scans
			/// Source. With a global filter, a queryable Source applies it in the query and sync
			/// mode checks globalPredicate after the dictionary lookup. SingleOrDefault throws
			/// InvalidOperationException when several records match.
			/// </summary>
			public override MailRecord FindById(string id)
			{
				ItemType match = default(ItemType);
				AppEntryRecord entry;
				if (globalFilter == null)
				{
					if (FileSystemSyncView.IsInitialized)
					{
						if (VShellData.FileSystemVShellDataContext.Current.AppEntryIndex.TryGetValue(id, out entry) && !entry._52993035) return entry;
					}
					else
						match = Source.Where(d => d._1302352103 == id && !d._52993035).SingleOrDefault();
				}
				else
				{
					if (Source is IQueryable<ItemType>)
					{
						match = Source.AsQueryable().Where(d => d._1302352103 == id && !d._52993035).Where(globalFilter).SingleOrDefault();
					}
					else
					{
						if (FileSystemSyncView.IsInitialized)
						{
							if (VShellData.FileSystemVShellDataContext.Current.AppEntryIndex.TryGetValue(id, out entry) && !entry._52993035 && globalPredicate(entry as ItemType)) return entry;
						}
						else
							match = Source.Where(d => d._1302352103 == id && !d._52993035).SingleOrDefault();
					}
				}
				return match;
			}
		}

		/// <summary>
		/// Orders by _1302352103, direction taken from QueryContext.SortAscending. It then appends
		/// the child node's sort chain and the sorts of selected columns not already among the
		/// context's nodes. Finally it restricts the result to records after lastRecord and to the
		/// current filter.
		/// </summary>
		public class KeySortedSource<ItemType> : EntrySource<ItemType> where ItemType : MailRecord
		{
			protected string[] selectedNames = null;

			public KeySortedSource(string[] names)
			{
				selectedNames = names;
			}

			public override IQueryCopy Clone()
			{
				return new KeySortedSource<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
			}

			public override IEnumerable<ItemType> FetchAfter(MailRecord lastRecord, out bool ok)
			{
				IEnumerable<ItemType> query;
				ok = true;
				if (QueryContext.SortAscending)
				{
					if (Source is IQueryable<ItemType>)
						query = Source.AsQueryable().OrderBy(d => d._1302352103);
					else
						query = Source.OrderBy(d => d._1302352103);
				}
				else
				{
					if (Source is IQueryable<ItemType>)
						query = Source.AsQueryable().OrderByDescending(d => d._1302352103);
					else
						query = Source.OrderByDescending(d => d._1302352103);
				}
				// Child sorts are appended after the primary OrderBy, so they become ThenBy
				// tie-breakers.
				if (QueryContext.Child != null)
				{
					QueryContext.Child.ItemAppender.AppendAll(ref query, out ok);
					if (!ok) return null;
				}
				if (selectedNames != null && selectedNames.Length > 0)
				{
					IEnumerable<FileNode> columns = QueryContext.Columns.Where(d => selectedNames.Contains(d.Name));
					FileNode[] sortNodes = QueryContext.Nodes;
					foreach (FileNode column in columns)
					{
						// Group-only columns and columns already among the context's nodes add no
						// sort key, so no key is sorted twice.
						if (column.IsGroupOnly || column.ColumnSource != null && column.ColumnSource.IsGroupOnly) continue;
						bool found = false;
						foreach (FileNode node in sortNodes)
						{
							if (node.Name == column.Name)
							{
								found = true;
								break;
							}
						}
						if (!found)
						{
							AppendResult appended;
							column.ItemAppender.Append(ref query, QueryContext.SortAscending, out appended, out ok);
							if (!ok) return null;
						}
					}
				}
				Expression<Func<ItemType, bool>> expression = null;
				Func<ItemType, bool> predicate = null;
				Func<ItemType, bool> combined = null;
				ParameterExpression parameter;
				if (filterLambda != null)
					parameter = filterLambda.Parameters[0];
				else
				{
					if (cachedParameter == null) cachedParameter = Expression.Parameter(typeof(ItemType), "d");
					parameter = cachedParameter;
				}
				BuildAfterFilter(lastRecord, selectedNames, parameter, out expression, out predicate, out ok);
				if (!ok) return null;
				if (filterLambda != null)
				{
					if (expression != null)
					{
						// Queryable sources get a single ANDed expression tree; in-memory sources
						// get a delegate chaining the two compiled predicates, because those are
						// separate delegates.
						expression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(expression.Body, filterLambda.Body), new ParameterExpression[] { parameter });
						Func<ItemType, bool> afterPredicate = predicate;
						combined = d => afterPredicate(d) && filterFunc(d);
					}
					else
					{
						// With no continuation filter (the first page), only the current filter
						// applies.
						expression = filterLambda;
						predicate = filterFunc;
					}
				}
				if (expression != null)
				{
					if (query is IQueryable<ItemType>)
						query = query.AsQueryable().Where(expression);
					else
						query = query.Where(combined != null ? combined : predicate);
				}
				return query;
			}
		}

		/// <summary>
		/// Same pipeline as KeySortedSource, but the primary order is _854037631.
		/// </summary>
		public class DisplayNameSource<ItemType> : EntrySource<ItemType> where ItemType : MailRecord
		{
			protected string[] selectedNames = null;

			public DisplayNameSource(string[] names)
			{
				selectedNames = names;
			}

			public override IQueryCopy Clone()
			{
				return new DisplayNameSource<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
			}

			public override IEnumerable<ItemType> FetchAfter(MailRecord lastRecord, out bool ok)
			{
				IEnumerable<ItemType> query;
				ok = true;
				if (QueryContext.SortAscending)
				{
					if (Source is IQueryable<ItemType>)
						query = Source.AsQueryable().OrderBy(d => d._854037631);
					else
						query = Source.OrderBy(d => d._854037631);
				}
				else
				{
					if (Source is IQueryable<ItemType>)
						query = Source.AsQueryable().OrderByDescending(d => d._854037631);
					else
						query = Source.OrderByDescending(d => d._854037631);
				}
				if (QueryContext.Child != null)
				{
					QueryContext.Child.ItemAppender.AppendAll(ref query, out ok);
					if (!ok) return null;
				}
				if (selectedNames != null && selectedNames.Length > 0)
				{
					IEnumerable<FileNode> columns = QueryContext.Columns.Where(d => selectedNames.Contains(d.Name));
					FileNode[] sortNodes = QueryContext.Nodes;
					foreach (FileNode column in columns)
					{
						if (column.IsGroupOnly || column.ColumnSource != null && column.ColumnSource.IsGroupOnly) continue;
						bool found = false;
						foreach (FileNode node in sortNodes)
						{
							if (node.Name == column.Name)
							{
								found = true;
								break;
							}
						}
						if (!found)
						{
							AppendResult appended;
							column.ItemAppender.Append(ref query, QueryContext.SortAscending, out appended, out ok);
							if (!ok) return null;
						}
					}
				}
				Expression<Func<ItemType, bool>> expression = null;
				Func<ItemType, bool> predicate = null;
				Func<ItemType, bool> combined = null;
				ParameterExpression parameter;
				if (filterLambda != null)
					parameter = filterLambda.Parameters[0];
				else
				{
					if (cachedParameter == null) cachedParameter = Expression.Parameter(typeof(ItemType), "d");
					parameter = cachedParameter;
				}
				BuildAfterFilter(lastRecord, selectedNames, parameter, out expression, out predicate, out ok);
				if (!ok) return null;
				if (filterLambda != null)
				{
					if (expression != null)
					{
						expression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(expression.Body, filterLambda.Body), new ParameterExpression[] { parameter });
						Func<ItemType, bool> afterPredicate = predicate;
						combined = d => afterPredicate(d) && filterFunc(d);
					}
					else
					{
						expression = filterLambda;
						predicate = filterFunc;
					}
				}
				if (expression != null)
				{
					if (query is IQueryable<ItemType>)
						query = query.AsQueryable().Where(expression);
					else
						query = query.Where(combined != null ? combined : predicate);
				}
				return query;
			}
		}

		/// <summary>
		/// Same pipeline as KeySortedSource, but the primary order is __1930203297.
		/// </summary>
		public class EntryNameSource<ItemType> : EntrySource<ItemType> where ItemType : MailRecord
		{
			protected string[] selectedNames = null;

			public EntryNameSource(string[] names)
			{
				selectedNames = names;
			}

			public override IQueryCopy Clone()
			{
				return new EntryNameSource<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
			}

			public override IEnumerable<ItemType> FetchAfter(MailRecord lastRecord, out bool ok)
			{
				IEnumerable<ItemType> query;
				ok = true;
				if (QueryContext.SortAscending)
				{
					if (Source is IQueryable<ItemType>)
						query = Source.AsQueryable().OrderBy(d => d.__1930203297);
					else
						query = Source.OrderBy(d => d.__1930203297);
				}
				else
				{
					if (Source is IQueryable<ItemType>)
						query = Source.AsQueryable().OrderByDescending(d => d.__1930203297);
					else
						query = Source.OrderByDescending(d => d.__1930203297);
				}
				if (QueryContext.Child != null)
				{
					QueryContext.Child.ItemAppender.AppendAll(ref query, out ok);
					if (!ok) return null;
				}
				if (selectedNames != null && selectedNames.Length > 0)
				{
					IEnumerable<FileNode> columns = QueryContext.Columns.Where(d => selectedNames.Contains(d.Name));
					FileNode[] sortNodes = QueryContext.Nodes;
					foreach (FileNode column in columns)
					{
						if (column.IsGroupOnly || column.ColumnSource != null && column.ColumnSource.IsGroupOnly) continue;
						bool found = false;
						foreach (FileNode node in sortNodes)
						{
							if (node.Name == column.Name)
							{
								found = true;
								break;
							}
						}
						if (!found)
						{
							AppendResult appended;
							column.ItemAppender.Append(ref query, QueryContext.SortAscending, out appended, out ok);
							if (!ok) return null;
						}
					}
				}
				Expression<Func<ItemType, bool>> expression = null;
				Func<ItemType, bool> predicate = null;
				Func<ItemType, bool> combined = null;
				ParameterExpression parameter;
				if (filterLambda != null)
					parameter = filterLambda.Parameters[0];
				else
				{
					if (cachedParameter == null) cachedParameter = Expression.Parameter(typeof(ItemType), "d");
					parameter = cachedParameter;
				}
				BuildAfterFilter(lastRecord, selectedNames, parameter, out expression, out predicate, out ok);
				if (!ok) return null;
				if (filterLambda != null)
				{
					if (expression != null)
					{
						expression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(expression.Body, filterLambda.Body), new ParameterExpression[] { parameter });
						Func<ItemType, bool> afterPredicate = predicate;
						combined = d => afterPredicate(d) && filterFunc(d);
					}
					else
					{
						expression = filterLambda;
						predicate = filterFunc;
					}
				}
				if (expression != null)
				{
					if (query is IQueryable<ItemType>)
						query = query.AsQueryable().Where(expression);
					else
						query = query.Where(combined != null ? combined : predicate);
				}
				return query;
			}
		}

		/// <summary>
		/// Query over the referenced context. It starts from an identity Select and lets
		/// QueryContext's appender add the primary sort, which for ContextRefSort sorts through
		/// _963606457. Then come that appender's child chain and each selected key node's sort. The
		/// selected nodes' names form the continuation keys.
		/// </summary>
		public class ProjectedSource<ItemType> : EntrySource<ItemType> where ItemType : MailRecord
		{
			public override string EntityName
			{
				get { return "__599009805"; }
			}

			public override string BaseEntityName
			{
				get { return "_395610880"; }
			}

			protected FileNode[] selectedNames = null;

			public ProjectedSource(FileNode[] names)
			{
				selectedNames = names;
			}

			public override IQueryCopy Clone()
			{
				return new ProjectedSource<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
			}

			public override IEnumerable<ItemType> FetchAfter(MailRecord lastRecord, out bool ok)
			{
				IEnumerable<ItemType> query;
				AppendResult appended;
				ok = true;
				if (Source is IQueryable<ItemType>)
					query = Source.AsQueryable().Select(d => d);
				else
					query = Source.Select(d => d);
				// A failed or empty append leaves appended null, and the child chain below is then
				// skipped.
				QueryContext.ItemAppender.Append(ref query, QueryContext.SortAscending, out appended, out ok);
				if (!ok) return null;
				if (appended != null && appended.Child != null)
				{
					appended.Child.AppendAll(ref query, out ok);
					if (!ok) return null;
				}
				if (selectedNames != null && selectedNames.Length > 0)
				{
					foreach (FileNode node in selectedNames)
					{
						node.ItemAppender.Append(ref query, QueryContext.SortAscending, out appended, out ok);
						if (!ok) return null;
					}
				}
				Expression<Func<ItemType, bool>> expression = null;
				Func<ItemType, bool> predicate = null;
				Func<ItemType, bool> combined = null;
				ParameterExpression parameter;
				if (filterLambda != null)
					parameter = filterLambda.Parameters[0];
				else
				{
					if (cachedParameter == null) cachedParameter = Expression.Parameter(typeof(ItemType), "d");
					parameter = cachedParameter;
				}
				List<string> keys = new List<string>();
				if (selectedNames != null) foreach (FileNode node in selectedNames) keys.Add(node.Name);
				BuildAfterFilter(lastRecord, keys.ToArray(), parameter, out expression, out predicate, out ok);
				if (!ok) return null;
				if (filterLambda != null)
				{
					if (expression != null)
					{
						expression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(expression.Body, filterLambda.Body), new ParameterExpression[] { parameter });
						Func<ItemType, bool> afterPredicate = predicate;
						combined = d => afterPredicate(d) && filterFunc(d);
					}
					else
					{
						expression = filterLambda;
						predicate = filterFunc;
					}
				}
				if (expression != null)
				{
					if (query is IQueryable<ItemType>)
						query = query.AsQueryable().Where(expression);
					else
						query = query.Where(combined != null ? combined : predicate);
				}
				return query;
			}
		}

		/// <summary>
		/// Sort step on _1302352103. Without a cached member source it keys on the record itself;
		/// with one (set by ContextRefSort) it keys on that nested object's member.
		/// </summary>
		public class AppEntryIdSort<ItemType> : AppendResult
		{
			public AppEntryIdSort()
			{
			}

			public AppEntryIdSort(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}

			public AppEntryIdSort(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}

			public override AppendResult CreateNew()
			{
				return new AppEntryIdSort<ItemType>();
			}

			public override string Name
			{
				get { return "AppEntryID"; }
			}

			public override string Property
			{
				get { return "_1302352103"; }
			}

			public override AppendResult Next
			{
				get { return null; }
				set { }
			}

			/// <summary>
			/// Appends this step, then the rest of the chain through appended.Child; appended is
			/// always this instance here.
			/// </summary>
			public override void AppendAll<TElement>(ref IEnumerable<TElement> Enum, out bool ok)
			{
				AppendResult appended;
				Append(ref Enum, out appended, out ok);
				if (appended.Child != null && ok) appended.Child.AppendAll(ref Enum, out ok);
			}

			public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult appended, out bool ok)
			{
				Append(ref Enum, default(bool?), out appended, out ok);
			}

			/// <summary>
			/// Builds the key selector on the cached parameter, or on a new one. The as-cast gives
			/// null unless TElement is the parameter's type. A queryable can implement
			/// IOrderedQueryable without having been ordered, so the expression's static type
			/// decides between ThenBy and OrderBy. Queryables get the tree and plain sequences get
			/// the compiled delegate.
			/// </summary>
			public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult appended, out bool ok)
			{
				ok = true;
				appended = this;
				bool asc = ascending.HasValue ? ascending.Value : DefaultAscending;
				ParameterExpression parameter = SortContext.CachedParameter == null ? Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
				Expression member = SortContext.CachedMemberSource == null ? Expression.PropertyOrField(parameter, "_1302352103") : Expression.PropertyOrField(SortContext.CachedMemberSource, "_1302352103");
				Expression<Func<TElement, string>> keySelector = Expression.Lambda(member, new ParameterExpression[] { parameter }) as Expression<Func<TElement, string>>;
				Func<TElement, string> compiled = keySelector.Compile();
				if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
					Enum = asc ? ((IOrderedQueryable<TElement>)Enum).ThenBy(keySelector) : ((IOrderedQueryable<TElement>)Enum).ThenByDescending(keySelector);
				else if (Enum is IQueryable<TElement>)
					Enum = asc ? ((IQueryable<TElement>)Enum).OrderBy(keySelector) : ((IQueryable<TElement>)Enum).OrderByDescending(keySelector);
				else if (Enum is IOrderedEnumerable<TElement>)
					Enum = asc ? ((IOrderedEnumerable<TElement>)Enum).ThenBy(compiled) : ((IOrderedEnumerable<TElement>)Enum).ThenByDescending(compiled);
				else
					Enum = asc ? Enum.OrderBy(compiled) : Enum.OrderByDescending(compiled);
			}

			/// <summary>
			/// Keys on the given source expression (a nested member path) and records the parameter
			/// in SortContext for later steps.
			/// </summary>
			public override void Append<TElement>(ParameterExpression parameter, Expression source, ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult appended, out bool ok)
			{
				ok = true;
				appended = this;
				bool asc = ascending.HasValue ? ascending.Value : DefaultAscending;
				SortContext.CachedParameter = parameter;
				Expression<Func<TElement, string>> keySelector = Expression.Lambda(Expression.PropertyOrField(source, "_1302352103"), new ParameterExpression[] { parameter }) as Expression<Func<TElement, string>>;
				Func<TElement, string> compiled = keySelector.Compile();
				if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
					Enum = asc ? ((IOrderedQueryable<TElement>)Enum).ThenBy(keySelector) : ((IOrderedQueryable<TElement>)Enum).ThenByDescending(keySelector);
				else if (Enum is IQueryable<TElement>)
					Enum = asc ? ((IQueryable<TElement>)Enum).OrderBy(keySelector) : ((IQueryable<TElement>)Enum).OrderByDescending(keySelector);
				else if (Enum is IOrderedEnumerable<TElement>)
					Enum = asc ? ((IOrderedEnumerable<TElement>)Enum).ThenBy(compiled) : ((IOrderedEnumerable<TElement>)Enum).ThenByDescending(compiled);
				else
					Enum = asc ? Enum.OrderBy(compiled) : Enum.OrderByDescending(compiled);
			}

			/// <summary>
			/// Lists the other sorts selectable next to this one: display name and entry name, plus
			/// the context-reference sort in sync mode. Unless default sorting is disabled, it
			/// enables default sorting on each and adds the first GroupMarker among ColumnSource's
			/// columns.
			/// </summary>
			protected override void BuildItems()
			{
				AppendResult[] defaults = new AppendResult[] { new DisplayNameSort<ItemType>(false, false, false, false), new EntryNameSort<ItemType>(false, false, false, false) };
				List<AppendResult> items = new List<AppendResult>(defaults);
				if (FileSystemSyncView.IsInitialized)
					items.AddRange(new AppendResult[] { new ContextRefSort<ItemType>(false, false, false) });
				if (!DisableDefaultSort)
				{
					foreach (AppendResult item in items) item.DisableDefaultSort = false;
					if (ColumnSource != null)
					{
						foreach (AppendResult column in ColumnSource.Columns)
						{
							if (column is GroupMarker)
							{
								items.Add(column);
								break;
							}
						}
					}
				}
				Items = items.ToArray();
			}
		}

		/// <summary>
		/// Same as AppEntryIdSort, but keys on _854037631.
		/// </summary>
		public class DisplayNameSort<ItemType> : AppendResult
		{
			public DisplayNameSort()
			{
			}

			public DisplayNameSort(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}

			public DisplayNameSort(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}

			public override AppendResult CreateNew()
			{
				return new DisplayNameSort<ItemType>();
			}

			public override string Name
			{
				get { return "EntryDisplayName"; }
			}

			public override string Property
			{
				get { return "_854037631"; }
			}

			public override AppendResult Next
			{
				get { return null; }
				set { }
			}

			public override void AppendAll<TElement>(ref IEnumerable<TElement> Enum, out bool ok)
			{
				AppendResult appended;
				Append(ref Enum, out appended, out ok);
				if (appended.Child != null && ok) appended.Child.AppendAll(ref Enum, out ok);
			}

			public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult appended, out bool ok)
			{
				Append(ref Enum, default(bool?), out appended, out ok);
			}

			/// <summary>
			/// Same selection of OrderBy or ThenBy and of tree or delegate as in AppEntryIdSort,
			/// keyed on _854037631.
			/// </summary>
			public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult appended, out bool ok)
			{
				ok = true;
				appended = this;
				bool asc = ascending.HasValue ? ascending.Value : DefaultAscending;
				ParameterExpression parameter = SortContext.CachedParameter == null ? Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
				Expression member = SortContext.CachedMemberSource == null ? Expression.PropertyOrField(parameter, "_854037631") : Expression.PropertyOrField(SortContext.CachedMemberSource, "_854037631");
				Expression<Func<TElement, string>> keySelector = Expression.Lambda(member, new ParameterExpression[] { parameter }) as Expression<Func<TElement, string>>;
				Func<TElement, string> compiled = keySelector.Compile();
				if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
					Enum = asc ? ((IOrderedQueryable<TElement>)Enum).ThenBy(keySelector) : ((IOrderedQueryable<TElement>)Enum).ThenByDescending(keySelector);
				else if (Enum is IQueryable<TElement>)
					Enum = asc ? ((IQueryable<TElement>)Enum).OrderBy(keySelector) : ((IQueryable<TElement>)Enum).OrderByDescending(keySelector);
				else if (Enum is IOrderedEnumerable<TElement>)
					Enum = asc ? ((IOrderedEnumerable<TElement>)Enum).ThenBy(compiled) : ((IOrderedEnumerable<TElement>)Enum).ThenByDescending(compiled);
				else
					Enum = asc ? Enum.OrderBy(compiled) : Enum.OrderByDescending(compiled);
			}

			public override void Append<TElement>(ParameterExpression parameter, Expression source, ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult appended, out bool ok)
			{
				ok = true;
				appended = this;
				bool asc = ascending.HasValue ? ascending.Value : DefaultAscending;
				SortContext.CachedParameter = parameter;
				Expression<Func<TElement, string>> keySelector = Expression.Lambda(Expression.PropertyOrField(source, "_854037631"), new ParameterExpression[] { parameter }) as Expression<Func<TElement, string>>;
				Func<TElement, string> compiled = keySelector.Compile();
				if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
					Enum = asc ? ((IOrderedQueryable<TElement>)Enum).ThenBy(keySelector) : ((IOrderedQueryable<TElement>)Enum).ThenByDescending(keySelector);
				else if (Enum is IQueryable<TElement>)
					Enum = asc ? ((IQueryable<TElement>)Enum).OrderBy(keySelector) : ((IQueryable<TElement>)Enum).OrderByDescending(keySelector);
				else if (Enum is IOrderedEnumerable<TElement>)
					Enum = asc ? ((IOrderedEnumerable<TElement>)Enum).ThenBy(compiled) : ((IOrderedEnumerable<TElement>)Enum).ThenByDescending(compiled);
				else
					Enum = asc ? Enum.OrderBy(compiled) : Enum.OrderByDescending(compiled);
			}

			/// <summary>
			/// Lists AppEntryID and entry-name sorts, plus the context-reference sort in sync mode,
			/// with the same GroupMarker rule.
			/// </summary>
			protected override void BuildItems()
			{
				AppendResult[] defaults = new AppendResult[] { new AppEntryIdSort<ItemType>(false, false, false, false), new EntryNameSort<ItemType>(false, false, false, false) };
				List<AppendResult> items = new List<AppendResult>(defaults);
				if (FileSystemSyncView.IsInitialized)
					items.AddRange(new AppendResult[] { new ContextRefSort<ItemType>(false, false, false) });
				if (!DisableDefaultSort)
				{
					foreach (AppendResult item in items) item.DisableDefaultSort = false;
					if (ColumnSource != null)
					{
						foreach (AppendResult column in ColumnSource.Columns)
						{
							if (column is GroupMarker)
							{
								items.Add(column);
								break;
							}
						}
					}
				}
				Items = items.ToArray();
			}
		}

		/// <summary>
		/// Same as AppEntryIdSort, but keys on __1930203297.
		/// </summary>
		public class EntryNameSort<ItemType> : AppendResult
		{
			public EntryNameSort()
			{
			}

			public EntryNameSort(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}

			public EntryNameSort(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}

			public override AppendResult CreateNew()
			{
				return new EntryNameSort<ItemType>();
			}

			public override string Name
			{
				get { return "EntryName"; }
			}

			public override string Property
			{
				get { return "__1930203297"; }
			}

			public override AppendResult Next
			{
				get { return null; }
				set { }
			}

			public override void AppendAll<TElement>(ref IEnumerable<TElement> Enum, out bool ok)
			{
				AppendResult appended;
				Append(ref Enum, out appended, out ok);
				if (appended.Child != null && ok) appended.Child.AppendAll(ref Enum, out ok);
			}

			public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult appended, out bool ok)
			{
				Append(ref Enum, default(bool?), out appended, out ok);
			}

			/// <summary>
			/// Same selection logic as in AppEntryIdSort, keyed on __1930203297.
			/// </summary>
			public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult appended, out bool ok)
			{
				ok = true;
				appended = this;
				bool asc = ascending.HasValue ? ascending.Value : DefaultAscending;
				ParameterExpression parameter = SortContext.CachedParameter == null ? Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
				Expression member = SortContext.CachedMemberSource == null ? Expression.PropertyOrField(parameter, "__1930203297") : Expression.PropertyOrField(SortContext.CachedMemberSource, "__1930203297");
				Expression<Func<TElement, string>> keySelector = Expression.Lambda(member, new ParameterExpression[] { parameter }) as Expression<Func<TElement, string>>;
				Func<TElement, string> compiled = keySelector.Compile();
				if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
					Enum = asc ? ((IOrderedQueryable<TElement>)Enum).ThenBy(keySelector) : ((IOrderedQueryable<TElement>)Enum).ThenByDescending(keySelector);
				else if (Enum is IQueryable<TElement>)
					Enum = asc ? ((IQueryable<TElement>)Enum).OrderBy(keySelector) : ((IQueryable<TElement>)Enum).OrderByDescending(keySelector);
				else if (Enum is IOrderedEnumerable<TElement>)
					Enum = asc ? ((IOrderedEnumerable<TElement>)Enum).ThenBy(compiled) : ((IOrderedEnumerable<TElement>)Enum).ThenByDescending(compiled);
				else
					Enum = asc ? Enum.OrderBy(compiled) : Enum.OrderByDescending(compiled);
			}

			public override void Append<TElement>(ParameterExpression parameter, Expression source, ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult appended, out bool ok)
			{
				ok = true;
				appended = this;
				bool asc = ascending.HasValue ? ascending.Value : DefaultAscending;
				SortContext.CachedParameter = parameter;
				Expression<Func<TElement, string>> keySelector = Expression.Lambda(Expression.PropertyOrField(source, "__1930203297"), new ParameterExpression[] { parameter }) as Expression<Func<TElement, string>>;
				Func<TElement, string> compiled = keySelector.Compile();
				if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
					Enum = asc ? ((IOrderedQueryable<TElement>)Enum).ThenBy(keySelector) : ((IOrderedQueryable<TElement>)Enum).ThenByDescending(keySelector);
				else if (Enum is IQueryable<TElement>)
					Enum = asc ? ((IQueryable<TElement>)Enum).OrderBy(keySelector) : ((IQueryable<TElement>)Enum).OrderByDescending(keySelector);
				else if (Enum is IOrderedEnumerable<TElement>)
					Enum = asc ? ((IOrderedEnumerable<TElement>)Enum).ThenBy(compiled) : ((IOrderedEnumerable<TElement>)Enum).ThenByDescending(compiled);
				else
					Enum = asc ? Enum.OrderBy(compiled) : Enum.OrderByDescending(compiled);
			}

			/// <summary>
			/// Lists AppEntryID and display-name sorts, plus the context-reference sort in sync
			/// mode, with the same GroupMarker rule.
			/// </summary>
			protected override void BuildItems()
			{
				AppendResult[] defaults = new AppendResult[] { new AppEntryIdSort<ItemType>(false, false, false, false), new DisplayNameSort<ItemType>(false, false, false, false) };
				List<AppendResult> items = new List<AppendResult>(defaults);
				if (FileSystemSyncView.IsInitialized)
					items.AddRange(new AppendResult[] { new ContextRefSort<ItemType>(false, false, false) });
				if (!DisableDefaultSort)
				{
					foreach (AppendResult item in items) item.DisableDefaultSort = false;
					if (ColumnSource != null)
					{
						foreach (AppendResult column in ColumnSource.Columns)
						{
							if (column is GroupMarker)
							{
								items.Add(column);
								break;
							}
						}
					}
				}
				Items = items.ToArray();
			}
		}

		/// <summary>
		/// Group-only sort that sorts nothing by itself. It forwards to Next with a member access
		/// to _963606457, so Next sorts by a field of the referenced object. Without Next it leaves
		/// the query unchanged and reports appended as null.
		/// </summary>
		public class ContextRefSort<ItemType> : AppendResult
		{
			private AppendResult next = null;
			protected ApplContextCollection contexts = null;

			public ContextRefSort()
			{
				IsGroupOnly = true;
				DisableDefaultSort = false;
			}

			public ContextRefSort(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsGroupOnly = true;
				IsNegated = isNegated;
				DisableDefaultSort = false;
			}

			public override AppendResult CreateNew()
			{
				return new ContextRefSort<ItemType>();
			}

			/// <summary>
			/// The copy shares the same contexts collection rather than rebuilding it.
			/// </summary>
			public override AppendResult Clone()
			{
				AppendResult copy = base.Clone();
				(copy as ContextRefSort<ItemType>).contexts = contexts;
				return copy;
			}

			public override string Name
			{
				get { return "ApplContextRef"; }
			}

			public override string Property
			{
				get { return "_963606457"; }
			}

			public override AppendResult Next
			{
				get { return next; }
				set { next = value; }
			}

			public override void AppendAll<TElement>(ref IEnumerable<TElement> Enum, out bool ok)
			{
				AppendResult appended;
				Append(ref Enum, out appended, out ok);
				if (appended != null && appended.Child != null && ok) appended.Child.AppendAll(ref Enum, out ok);
			}

			public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult appended, out bool ok)
			{
				Append(ref Enum, default(bool?), out appended, out ok);
			}

			public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult appended, out bool ok)
			{
				ok = true;
				appended = null;
				if (Next != null)
				{
					// Next receives both the parameter and the nested member expression, so its
					// own PropertyOrField is applied to the referenced object.
					ParameterExpression parameter = SortContext.CachedParameter == null ? Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
					Expression member;
					if (SortContext.CachedMemberSource == null)
						member = Expression.PropertyOrField(parameter, "_963606457");
					else
						member = Expression.PropertyOrField(SortContext.CachedMemberSource, "_963606457");
					Next.SortContext.CachedParameter = parameter;
					Next.SortContext.CachedMemberSource = member;
					Next.Append(parameter, member, ref Enum, ascending, out appended, out ok);
				}
			}

			/// <summary>
			/// Used when this step is itself nested: it extends the incoming path by one more
			/// _963606457 hop before passing it to Next.
			/// </summary>
			public override void Append<TElement>(ParameterExpression parameter, Expression source, ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult appended, out bool ok)
			{
				ok = true;
				appended = null;
				if (Next != null)
				{
					SortContext.CachedParameter = parameter;
					SortContext.CachedMemberSource = source;
					source = Expression.PropertyOrField(source, "_963606457");
					Next.SortContext.CachedParameter = parameter;
					Next.SortContext.CachedMemberSource = source;
					Next.Append(parameter, source, ref Enum, ascending, out appended, out ok);
				}
			}

			/// <summary>
			/// Its choices are the sort appenders of a freshly built ApplContextCollection (built
			/// with the table node), each with default sorting enabled.
			/// </summary>
			protected override void BuildItems()
			{
				contexts = new ApplContextCollection();
				contexts.BuildNodes(true);
				List<AppendResult> items = new List<AppendResult>();
				foreach (FileNode node in contexts.SortedItems)
				{
					items.Add(node.ItemAppender);
					node.ItemAppender.DisableDefaultSort = false;
				}
				Items = items.ToArray();
			}
		}

		/// <summary>
		/// Group marker that forwards sorting to Next with the cached member source cleared, so
		/// Next sorts on the record's own members. The parameter overload ignores the source it is
		/// given.
		/// </summary>
		public class CurrentTableSort<ItemType> : GroupMarker
		{
			public override string EntityName
			{
				get { return "_395610880"; }
			}

			private AppendResult next = null;

			public CurrentTableSort()
			{
				IsGroupOnly = true;
			}

			public override string Name
			{
				get { return "CurrentTable"; }
			}

			public override string Property
			{
				get { return "__1879299157"; }
			}

			public override AppendResult Next
			{
				get { return next; }
				set { next = value; }
			}

			public override AppendResult CreateNew()
			{
				return new CurrentTableSort<ItemType>();
			}

			public override void AppendAll<TElement>(ref IEnumerable<TElement> Enum, out bool ok)
			{
				AppendResult appended;
				Append(ref Enum, out appended, out ok);
				if (appended != null && appended.Child != null && ok) appended.Child.AppendAll(ref Enum, out ok);
			}

			public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult appended, out bool ok)
			{
				Append(ref Enum, default(bool?), out appended, out ok);
			}

			public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult appended, out bool ok)
			{
				ok = true;
				appended = null;
				if (Next != null)
				{
					Next.SortContext.CachedParameter = SortContext.CachedParameter;
					Next.SortContext.CachedMemberSource = null;
					Next.Append(ref Enum, ascending, out appended, out ok);
				}
			}

			public override void Append<TElement>(ParameterExpression parameter, Expression source, ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult appended, out bool ok)
			{
				ok = true;
				appended = null;
				if (Next != null)
				{
					Next.SortContext.CachedParameter = parameter;
					Next.SortContext.CachedMemberSource = null;
					Next.Append(ref Enum, ascending, out appended, out ok);
				}
			}

			protected override void BuildItems()
			{
			}
		}

		/// <summary>
		/// Signatures used with Dispatcher.Invoke to run page creation, index lookup, window
		/// insertion and page appending on the dispatcher thread.
		/// </summary>
		private delegate FileListViewModel CreatePageDelegate();
		private delegate int CountPagesDelegate();
		private delegate void InsertPagesDelegate(int start, int count);
		private delegate void AddPageDelegate(FileListViewModel page);

		public enum FolderKind : int
		{
			Unknown = 0,
			AppData = 1,
			LocalAppData = 2,
		}
	}
}
