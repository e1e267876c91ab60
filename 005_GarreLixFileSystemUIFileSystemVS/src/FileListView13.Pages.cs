/*
 * Pages file records from DataSource into MicrosoftOfficeItem pages of AudioItem wrappers for a
 * WPF view, and scrolls a window of those pages in currentPages. Reload clears the pages, applies
 * a filter and sets PageCount. GetDocuments, GetAllPages and the scroll methods then load pages
 * lazily through TryLoadPages or TryLoadMorePages until allowSorting turns true or listing fails.
 * Unpinned items are staged in addedEntries while no page is active, and pinned records share one
 * AudioItem per caption through the static itemCache. Methods that may run off the UI thread
 * re-invoke themselves synchronously on the Dispatcher.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Dynamic;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	#region FileListView13
	public partial class FileListView13 : DependencyObject, IPagedDocument
	{
		public static readonly DependencyProperty PrefixProperty =
			DependencyProperty.Register("Prefix", typeof(string), typeof(FileListView13), new UIPropertyMetadata(null));

		public static readonly DependencyProperty NameProperty =
			DependencyProperty.Register("Name", typeof(string), typeof(FileListView13), new UIPropertyMetadata(null));

		public static readonly DependencyProperty Title19Property =
			DependencyProperty.Register("Title19", typeof(string), typeof(FileListView13), new UIPropertyMetadata(null));

		/// <summary>
		/// The change callback copies the new value into the instance's PageCount member, which
		/// TryLoadPages compares with allPages.Count to stop loading.
		/// </summary>
		public static readonly DependencyProperty PageCountProperty =
			DependencyProperty.Register("PageCount", typeof(int), typeof(FileListView13), new UIPropertyMetadata(0,(o,e) =>{
					(o as FileListView13).PageCount = (int) e.NewValue;
				}));

		/// <summary>
		/// Defaults to true; page building maps true to PageSide.Ascending and false to Descending.
		/// </summary>
		public static readonly DependencyProperty IsReadOnlyProperty =
			DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(FileListView13), new UIPropertyMetadata(true));

		/// <summary>
		/// Routed commands owned by FileListView13; their handlers are not bound in this part of
		/// the class.
		/// </summary>
		public static readonly RoutedCommand RefreshCommand = new RoutedCommand("RefreshCommand", typeof(FileListView13));
		public static readonly RoutedCommand SelectAllCommand = new RoutedCommand("SelectAllCommand", typeof(FileListView13));
		public static readonly RoutedCommand ExportCommand = new RoutedCommand("ExportCommand", typeof(FileListView13));
		public static readonly RoutedCommand ClearCommand = new RoutedCommand("ClearCommand", typeof(FileListView13));
		public static readonly RoutedCommand ReloadCommand = new RoutedCommand("ReloadCommand", typeof(FileListView13));

		/// <summary>
		/// Backing field of the static RootFolder, shared by every instance.
		/// </summary>
		private static FilterExpression rootFilter = null;
		/// <summary>
		/// Static cache keyed by Caption text, shared across instances and pages, so a pinned
		/// record keeps one AudioItem object across reloads and only its DataContext is swapped.
		/// Two records with the same caption share one entry.
		/// </summary>
		private static Dictionary<string, AudioItem> itemCache = new Dictionary<string, AudioItem>();

		/// <summary>
		/// A page's AddedItems can be the same collection as addedEntries, because page 0 takes
		/// that reference when it is built.
		/// </summary>
		public bool HasItems {
			get {
				if (addedEntries != null && addedEntries.Count > 0) return true;
				foreach (MicrosoftOfficeItem page in allPages)
				{
					if (page.AddedItems != null && page.AddedItems.Count > 0)
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Page AddedItems that are also in addedEntries are skipped in the first pass and appended
		/// once in the second, so an item held by both is returned once, at the end.
		/// </summary>
		public AudioItem[] GetAllItems() {
			List<AudioItem> findItems = new List<AudioItem>();
			AudioItem item;
			foreach (MicrosoftOfficeItem p in allPages)
			{
				if (p.AddedItems == null) continue;
				foreach (AudioItem x in p.AddedItems)
				{
					item = x;
					if (addedEntries == null || !addedEntries.Contains(item))
						findItems.Add(item);
				}
			}
			if (addedEntries != null)
			{
				// Changed
				foreach (AudioItem x in addedEntries)
				{
					item = x;
					findItems.Add(item);
				}
			}
			return findItems.ToArray();
		}
		/// <summary>
		/// With no active page, unpinned items are staged in addedEntries, and ActivePage later
		/// moves them onto a page. Otherwise they go straight into ActivePage.Items. Pinned items
		/// only refresh the cache, and on the active-page path a newly cached pinned item is also
		/// listed.
		/// </summary>
		public void AddItems(AudioItem[] pItems) {
			AudioItem existing;
			if (ActivePage == null)
			{
				AddFilter filter = new AddFilter();
				Func<AudioItem, bool> matches = filter.MatchesId;
				foreach (AudioItem x in pItems)
				{
					// Target is set before the Where call because the matches delegate is bound to
					// this filter instance and compares against its current Target.
					filter.Target = x;
					// Created inside the loop, so an empty pItems leaves addedEntries null.
					if (addedEntries == null) addedEntries = new ObservableCollection<AudioItem>();
					if (!filter.Target.IsPinned)
					{
						// Duplicates by the MatchesId rule are dropped, and only new items get
						// their Table set.
						if (addedEntries.Where(matches).Count() == 0)
						{
							filter.Target.Table = DataSource;
							addedEntries.Add(filter.Target);
						}
					}
					else
					{
						if (!itemCache.TryGetValue(filter.Target.Caption.ToString(), out existing))
							itemCache.Add(filter.Target.Caption.ToString(), filter.Target);
						else
							existing.DataContext = filter.Target.DataContext;
					}
				}
				return;
			}
			AddFilterAlt filterAlt = new AddFilterAlt();
			Func<AudioItem, bool> matchesAlt = filterAlt.MatchesIdAlt;
			foreach (AudioItem x in pItems)
			{
				filterAlt.Target = x;
				if (ActivePage.Items == null) ActivePage.Items = new ObservableCollection<AudioItem>();
				if (!filterAlt.Target.IsPinned)
				{
					if (ActivePage.Items.Where(matchesAlt).Count() == 0)
					{
						filterAlt.Target.Table = DataSource;
						ActivePage.Items.Add(filterAlt.Target);
					}
				}
				else
				{
					if (!itemCache.TryGetValue(filterAlt.Target.Caption.ToString(), out existing))
					{
						itemCache.Add(filterAlt.Target.Caption.ToString(), filterAlt.Target);
						ActivePage.Items.Add(filterAlt.Target);
					}
					else
						existing.DataContext = filterAlt.Target.DataContext;
				}
			}
		}
		/// <summary>
		/// Every item first replaces or adds its cache entry under its DataContext caption, pinned
		/// or not. Only Added, Changed and Deleted states are pushed to the live PageHost
		/// observers; any other state just updates the cache.
		/// </summary>
		public void NotifyItemsChanged(AudioItem[] pItems) {
			IFileEntry _item;
			foreach (var item in pItems)
			{
				_item = item.DataContext;
				if (itemCache.ContainsKey(_item.Caption.ToString())) itemCache[_item.Caption.ToString()] = item; else itemCache.Add(_item.Caption.ToString(), item);
				item.Table = DataSource;
				bool isAdded = ((RecordBase)item.DataContext).State == ChangeKind.Added,
					isChanged = ((RecordBase)item.DataContext).State == ChangeKind.Changed, isDeleted = ((RecordBase)item.DataContext).State == ChangeKind.Deleted;
				if (isAdded || isChanged || isDeleted)
					foreach (WeakReference page in Observers)
					{
						// Observers holds weak references, so hosts that were collected are
						// skipped rather than kept alive.
						if (!page.IsAlive || page.Target == null)
							continue;
						PageHost ed = page.Target as PageHost;
						if (ed != null && ed.IsLoaded)
						{
							// Added and changed items are committed only to a loaded active page;
							// deleted items are removed from the host whether or not it has an
							// active page.
							if (isAdded || isChanged)
							{
								if (ed.ActivePage != null && ed.ActivePage.IsLoaded)
									ed.ActivePage.CommitItem(item, isAdded, isChanged);
							}
							else//IsDeleted
								ed.RemoveItem(item);
						}
					}//End foreach
			}//End foreach
		}
		public bool HasPendingItems {
			get { return pendingItems != null && pendingItems.Count > 0; }
		}
		/// <summary>
		/// A deleted item is marked dirty before queueing; IsDirty is also the flag page building
		/// checks to leave an item off a page.
		/// </summary>
		public void AddPendingItem(AudioItem Item) {
			if (Item.IsDeleted) Item.IsDirty = true;
			if (pendingItems == null)
				pendingItems = new ObservableCollection<AudioItem>();
			pendingItems.Add(Item);
		}
		/// <summary>
		/// Runs on the dispatcher thread; from other threads it re-invokes itself synchronously and
		/// returns after that call finishes.
		/// </summary>
		public void LoadRecords(RecordBase[] records) {
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(new Action<RecordBase[]>(LoadRecords), new object[] { records });
				return;
			}
			List<AudioItem> items = new List<AudioItem>();
			Data.FileSystemVShellDB.FileEntry4 file;
			AudioItem item;
			foreach (var f in records)
			{
				// Every record must be a FileEntry4; any other type throws InvalidCastException
				// here.
				file = (Data.FileSystemVShellDB.FileEntry4)f;
				// Added records get a fresh AudioItem. Other records must already be in the cache
				// by caption; a miss skips only that record, and the others are still notified.
				if (file.State == ChangeKind.Added)
					item = new AudioItem(file);
				else if (!itemCache.TryGetValue(file.Caption.ToString(), out item))
					continue;
				else
					item.DataContext = file;
				item.IsEntityChanged = true;
				// This static flag on FileItemView is set for each loaded record and is not reset
				// in this method.
				FileItemView.suppressNotifications = true;
				items.Add(item);
			}
			NotifyItemsChanged(items.ToArray());
		}
		/// <summary>
		/// Proxies DataSource.FilterPath, so DataSource must be set before the title is read or
		/// written.
		/// </summary>
		public string Title {
			get { return DataSource.FilterPath; }
			set { DataSource.FilterPath = value; }
		}
		/// <summary>
		/// Setting Mode reloads, whose ClearPages keeps the unpinned items in addedEntries.
		/// </summary>
		public FilterExpression Mode {
			get { return CurrentFolder; }
			set {
				// CurrentFolder is assigned before Reload because the parameterless Reload and
				// Refresh read it.
				CurrentFolder = value;
				if (value != null)
				{
					Reload(CurrentFolder);
				}
				else
				{
					Reload(null);
					Title = "";
				}
			}
		}
		/// <summary>
		/// Each assignment appends to the static BreadcrumbPath instead of replacing it. For
		/// example, setting A and then B gives "A" and then op.Format applied to ("A", "B"), with
		/// the old path as the first argument.
		/// </summary>
		public static FilterExpression RootFolder {
			get { return rootFilter; }
			set {
				rootFilter = value;
				string summary = null;
				summary = FileListView10.FileQueryBase<Data.FileSystemVShellDB.FileEntry4>.BuildCombinedFilter(value);
				if (string.IsNullOrEmpty(BreadcrumbPath))
					BreadcrumbPath = summary;
				else
				{
					AndOperator op = new AndOperator();
					BreadcrumbPath = string.Format(op.Format, BreadcrumbPath, summary);
				}
			}
		}
		public static string BreadcrumbPath {
			get { return defaultTitle; }
			set { defaultTitle = value; }
		}
		/// <summary>
		/// Setting RootFolder here changes static state, so the returned key also contains every
		/// filter combined earlier by any instance.
		/// </summary>
		public string GetKeyFor(FilterExpression filter) {
			RootFolder = filter;
			return BreadcrumbPath;
		}
		public FileNode FindItem(string pfc) {
			return null;
		}

		public void Reload() { Reload(CurrentFolder); }
		/// <summary>
		/// ClearPages runs first so unpinned items are staged in addedEntries before the new filter
		/// replaces the pages.
		/// </summary>
		public void Reload(FilterExpression filter) {
			ClearPages();
			DataSource.ApplyFilter(filter);
			totalItemCount = DataSource.CountItems();
			int count = totalItemCount;
			// With no filter and no records, an empty placeholder page 0 is added and count
			// becomes 1. allPages.Count then equals PageCount, so TryLoadPages loads nothing more.
			if (filter == null && totalItemCount == 0)
			{
				MicrosoftOfficeItem page = new MicrosoftOfficeItem();
				page.PageCount = 0;
				allPages.Add(page);
				page.Items = new ObservableCollection<AudioItem>();
				page.ChangedItems = new ObservableCollection<AudioItem>();
				count = 1;
			}
			// CurrentPageIndex serves as the page size here, as in the Take calls of the loaders,
			// and it must be nonzero or the next line throws.
			allFitOnOnePage = CurrentPageIndex >= count;
			// Rounds up: with 25 records and a page size of 10 this gives 2 + 1 = 3 pages.
			SetValue(PageCountProperty, count / CurrentPageIndex + (count % CurrentPageIndex > 0 ? 1 : 0));
		}
		/// <summary>
		/// Reapplies the current filter without clearing pages or recounting, unlike Reload.
		/// </summary>
		public void Refresh() {
			DataSource.ApplyFilter(CurrentFolder);
		}
		/// <summary>
		/// Unless the sync view is initialized, unpinned items from all pages are kept in
		/// addedEntries to survive the clear; items staged there while no page holds any item stay.
		/// Other items that are not kept lose their DataContext, while pinned entries stay in the
		/// static cache.
		/// </summary>
		public void ClearPages() {
			MicrosoftOfficeItem.Reset();
			if (!FileSystemSyncView.IsInitialized)
			{
				// The old staged items are cleared only when some page holds items, because those
				// pages' unpinned items are collected again just below.
				if (addedEntries == null) addedEntries = new ObservableCollection<AudioItem>();
				else if (allPages.Any(p => p.Items.Count > 0)) addedEntries.Clear();
				AudioItem[] unpinned;
				AudioItem item;
				foreach (MicrosoftOfficeItem p in allPages)
				{
					// Every page in allPages is expected to have a non-null Items collection, here
					// and in the Any check above.
					unpinned = p.Items.Where(o => !o.IsPinned).ToArray();
					foreach (AudioItem x in unpinned)
					{
						item = x;
						if (!addedEntries.Contains(item))
							addedEntries.Add(item);
					}
					foreach (AudioItem x in p.Items)
					{
						item = x;
						if (!addedEntries.Contains(item))
							item.DataContext = null;
					}
				}
			}
			allPages.Clear();
			// Resetting allowSorting lets the Get and Scroll methods load pages again after the
			// clear.
			allowSorting = false;
			if (currentPages != null) currentPages.Clear();
			// The field is cleared directly, bypassing the ActivePage setter, so staged
			// addedEntries are not moved anywhere.
			currentGroup = null;
		}
		public IPageSource GetPage(int pageNumber) {
			return Groups[pageNumber];
		}
		public MicrosoftOfficeItem ActivePage {
			get { return currentGroup; }
			// Setting a page moves every staged item onto it without duplicates and nulls
			// addedEntries, so later AddItems calls go to the page. Setting null only clears the
			// current page.
			set {
				currentGroup = value;
				if (value != null)
				{
					if (addedEntries != null)
					{
						foreach (AudioItem item in addedEntries)
						{
							if (!value.Items.Contains(item))
								value.Items.Add(item);
						}
						addedEntries = null;
					}
					value.Level = RootCount;
				}
			}
		}
		public IPageSource LastPage {
			get { return currentGroup; }
		}
		/// <summary>
		/// The as cast hands DataSource null when DataContext is not a FileEntry4.
		/// </summary>
		public void AddItem(AudioItem item) {
			DataSource.AddIfLoaded(item.DataContext as Data.FileSystemVShellDB.FileEntry4);
		}
		public void RemoveItem(AudioItem item) {
			DataSource.RemoveIfLoaded(item.DataContext as Data.FileSystemVShellDB.FileEntry4);
		}
		/// <summary>
		/// TryLoadPages returns true while more pages may follow, so allowSorting becomes true once
		/// a load reports the end. A listing failure sets isListed false, which ends the loop and
		/// returns null. After allowSorting is set, later calls reuse the pages until ClearPages.
		/// </summary>
		public IDocumentEntity[] GetDocuments() {
			if (sourceEntries == null && sourceRecords == null) return new IDocumentEntity[0];
			List<AudioItem> items = new List<AudioItem>();
			bool isListed = true;
			while (!allowSorting && isListed) allowSorting = !TryLoadPages(out isListed);
			if (isListed)
			{
				foreach (var p in allPages) items.AddRange(p.Items);
				return items.ToArray();
			}
			else
				return null;
		}
		/// <summary>
		/// Lazy: pages are read only as the sequence is enumerated, and no loading is triggered.
		/// </summary>
		public IEnumerable<AudioItem> ItemEnumerable {
			get {
				foreach (MicrosoftOfficeItem page in allPages)
					foreach (AudioItem item in page.Items)
						yield return item;
			}
		}
		/// <summary>
		/// Same loop as GetDocuments, but TryLoadMorePages builds page shells whose items are
		/// filled later by the public AddPage.
		/// </summary>
		public IPageSource[] GetAllPages() {
			if (sourceEntries == null && sourceRecords == null) return new IPageSource[0];
			List<MicrosoftOfficeItem> pages = new List<MicrosoftOfficeItem>();
			bool isListed = true;
			while (!allowSorting && isListed) allowSorting = !TryLoadMorePages(out isListed);
			if (isListed)
			{
				foreach (var p in allPages) pages.Add(p);
				return pages.ToArray();
			}
			else
				return null;
		}
		public IPageSource[] GetVisiblePages() {
			if (sourceEntries == null && sourceRecords == null) return new IPageSource[0];
			bool isListed;
			// Scrolls forward or back by PageIndex pages, and a PageIndex of zero returns at once
			// with isListed true. The pages returned are whatever Selection holds afterwards.
			ScrollPagesLocked(PageIndex, out isListed);
			if (isListed)
			{
				List<MicrosoftOfficeItem> pages = new List<MicrosoftOfficeItem>();
				foreach (var p in Selection) pages.Add(p);
				return pages.ToArray();
			}
			return null;
		}
		/// <summary>
		/// A page's PageCount is its index in allPages. Forward scrolling replaces the window: with
		/// current pages [0,1,2], scrolling 2 appends 3 and 4 and trims the front to [3,4].
		/// Backward scrolling needs a non-empty currentPages.
		/// </summary>
		public int ScrollPages(int pNumberItems, out bool isListed) {
			isListed = true;
			if (pNumberItems == 0) return 0;
			int start, finish;
			if (pNumberItems > 0)
			{
				start = GetNextPageIndex();
				while (start + pNumberItems > allPages.Count && !allowSorting && isListed) allowSorting = !TryLoadPages(out isListed);
				if (false == isListed) return 0;
				// Clamps the count when fewer pages exist than requested.
				if (start + pNumberItems > allPages.Count) pNumberItems = allPages.Count - start;
				for (finish = start; (finish < start + pNumberItems); finish++) currentPages.Add(allPages[finish]);
				while (pNumberItems > 0 && currentPages.Count > pNumberItems) currentPages.RemoveAt(0);
				// When nothing could be loaded, an empty page 0 is created so the window is never
				// empty.
				if (allPages.Count == 0)
				{
					MicrosoftOfficeItem page = new MicrosoftOfficeItem();
					page.PageCount = 0;
					allPages.Add(page);
					page.Items = new ObservableCollection<AudioItem>();
					page.ChangedItems = new ObservableCollection<AudioItem>();
					currentPages.Add(page);
				}
				return pNumberItems;
			}
			else
			{
				pNumberItems = -pNumberItems;
				start = currentPages[0].PageCount;
				// Clamping to start keeps the scroll from going before page 0.
				if (pNumberItems > start) pNumberItems = start;
				// Inserting in descending order at the front keeps ascending order. For example,
				// from [3,4], scrolling -2 inserts page 2 and then page 1, giving [1,2,3,4], and
				// the tail is then trimmed to maxCachedPages.
				for (finish = start - 1; !(finish < start - pNumberItems); finish--) currentPages.Insert(0, allPages[finish]);
				while (currentPages.Count > maxCachedPages) currentPages.RemoveAt(maxCachedPages);
				return -pNumberItems;
			}
		}
		public int ScrollPagesLocked(int pNumberItems, out bool isListed) {
			isListed = true;
			if (pNumberItems == 0) return 0;
			// Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
			if (!this.Dispatcher.CheckAccess())
			{
				bool done = true;
				// Invoke is synchronous, so done has been written by the time it is copied to
				// isListed.
				int moved = (int)this.Dispatcher.Invoke(new Func<int>(() => ScrollPagesLocked(pNumberItems, out done)));
				isListed = done;
				return moved;
			}
			int start, finish;
			// Locks on the instance, so concurrent scrolls of the same view run one at a time.
			lock (this)
			{
				if (pNumberItems > 0)
				{
					start = GetNextPageIndex();
					while (start + pNumberItems > allPages.Count && !allowSorting && isListed) allowSorting = !TryLoadMorePages(out isListed);
					if (false == isListed) return 0;
					if (start + pNumberItems > allPages.Count) pNumberItems = allPages.Count - start;
					AppendPages(start, pNumberItems);
					return pNumberItems;
				}
				else
				{
					pNumberItems = -pNumberItems;
					start = currentPages[0].PageCount;
					if (pNumberItems > start) pNumberItems = start;
					for (finish = start - 1; !(finish < start - pNumberItems); finish--) currentPages.Insert(0, allPages[finish]);
					while (currentPages.Count > maxCachedPages) currentPages.RemoveAt(maxCachedPages);
					return -pNumberItems;
				}
			}
		}
		/// <summary>
		/// Returns the index after the last page in the window, or 0 when the window is empty or
		/// new; it also creates currentPages on first use.
		/// </summary>
		private int GetNextPageIndex() {
			if (this.Dispatcher.CheckAccess())
			{
				int start = 0;
				if (currentPages == null)
					currentPages = new ObservableCollection<MicrosoftOfficeItem>();
				else if (currentPages.Count > 0)
					start = currentPages[currentPages.Count - 1].PageCount + 1;
				return start;
			}
			return (int)this.Dispatcher.Invoke(new CheckPageCountDelegate(this.GetNextPageIndex));
		}
		/// <summary>
		/// Dispatcher-thread counterpart of the forward append, trim and placeholder steps in
		/// ScrollPages.
		/// </summary>
		private void AppendPages(int first, int pNumberItems) {
			if (this.Dispatcher.CheckAccess())
			{
				for (int finish = first; finish < first + pNumberItems; finish++) currentPages.Add(allPages[finish]);
				while (pNumberItems > 0 && currentPages.Count > pNumberItems) currentPages.RemoveAt(0);
				if (allPages.Count == 0)
				{
					MicrosoftOfficeItem page = new MicrosoftOfficeItem();
					page.PageCount = 0;
					allPages.Add(page);
					page.Items = new ObservableCollection<AudioItem>();
					page.ChangedItems = new ObservableCollection<AudioItem>();
					currentPages.Add(page);
				}
				return;
			}
			this.Dispatcher.Invoke(new AppendPagesDelegate(AppendPages), new object[] { first, pNumberItems });
		}
		/// <summary>
		/// Returns true when another call may load more pages, or when listing failed (isListed
		/// false). Returns false when there is no source, every counted page is loaded, or a page
		/// comes back empty or short. Each call builds up to pageGap pages of at most
		/// CurrentPageIndex records.
		/// </summary>
		private bool TryLoadPages(out bool isListed) {
			isListed = true;
			bool canLoad;
			if (!FileSystemSyncView.IsInitialized)
				canLoad = DataSource != null;
			else
				canLoad = true;
			if (false == canLoad) return false;
			if (allPages.Count == PageCount) return false;
			IFileEntry candidate = null;
			if (allPages != null && allPages.Count > 0)
				candidate = allPages[allPages.Count - 1].LastEntry;
			int j;
			for (j = 0; j < pageGap; j++)
			{
				List<IFileEntry> Find = new List<IFileEntry>();
				// The last record of the previous page, or null before the first page, is handed
				// to Enumerate. The last record of each new page is stored as LastEntry for the
				// next call.
				IEnumerable<Data.FileSystemVShellDB.FileEntry4> values = DataSource.Enumerate(candidate, out isListed);
				if (false == isListed) return true;
				values = values.Take(CurrentPageIndex);
				foreach (var r in values) Find.Add(r);
				if (Find.Count == 0) return false;
				MicrosoftOfficeItem _Page = new MicrosoftOfficeItem();
				_Page.IsLoaded = true;
				_Page.PageCount = allPages.Count;
				candidate = Find[Find.Count - 1];
				_Page.Level = RootCount;
				_Page.Sides[RootCount] = IsReadOnly ? MicrosoftOfficeItem.PageSide.Ascending : MicrosoftOfficeItem.PageSide.Descending;
				_Page.Source = Source;
				_Page.Document = this;
				// FirstItem and LastItem are new wrappers, separate from the AudioItems listed in
				// Items.
				_Page.LastItem = new AudioItem(candidate);
				_Page.FirstItem = new AudioItem(Find[0]);
				_Page.Items = new ObservableCollection<AudioItem>();
				AudioItem item;
				foreach (var f in Find)
				{
					// Only pinned records reuse or fill the caption cache; unpinned ones always
					// get a new wrapper.
					if (((RecordBase)f).IsPinned)
					{
						if (itemCache.TryGetValue(f.Caption.ToString(), out item))
							item.DataContext = f;
						else
						{
							item = new AudioItem(f);
							itemCache.Add(f.Caption.ToString(), item);
						}
					}
					else
						item = new AudioItem(f);
					item.page = _Page;
					item.Table = DataSource;
					// Dirty items are wrapped, and cached if pinned, but left off the page.
					if (false == item.IsDirty) _Page.Items.Add(item);
				}
				// Page 0 takes the staged items and keeps the addedEntries reference as its
				// AddedItems.
				if (_Page.PageCount == 0 && addedEntries != null)
				{
					_Page.AddedItems = addedEntries;
					foreach (AudioItem r in addedEntries)
						if (false == r.IsDirty && false == _Page.Items.Contains(r))
							_Page.Items.Add(r);
				}
				allPages.Add(_Page);
				_Page.LastEntry = candidate;
				// A page shorter than minPageItems ends loading. With pageGap 2, a page size of 10
				// and minPageItems 10, two full pages return true while under maxTotalPages, and a
				// second page of 4 returns false.
				if (Find.Count < minPageItems) return false;
			}
			return j == pageGap && allPages.Count < maxTotalPages;
		}
		/// <summary>
		/// Same paging rules and return values as TryLoadPages, but the pages are created and added
		/// on the dispatcher thread. Each keeps only its record sequence, and items are built later
		/// by the public AddPage.
		/// </summary>
		private bool TryLoadMorePages(out bool isListed) {
			isListed = true;
			bool canLoad;
			if (!FileSystemSyncView.IsInitialized)
				canLoad = DataSource != null;
			else
				canLoad = true;
			if (false == canLoad) return false;
			if (allPages.Count == PageCount) return false;
			IFileEntry candidate = null;
			if (allPages != null && allPages.Count > 0)
				candidate = allPages[allPages.Count - 1].LastEntry;
			int j;
			for (j = 0; j < pageGap; j++)
			{
				int count = 0;
				MicrosoftOfficeItem _Page = CreatePage();
				IEnumerable<Data.FileSystemVShellDB.FileEntry4> values = DataSource.Enumerate(candidate, out isListed);
				if (false == isListed) return true;
				values = values.Take(CurrentPageIndex);
				// Records keeps the deferred Take sequence, which is enumerated here, in the loop
				// below, and again when the public AddPage fills the page.
				if (values.FirstOrDefault() == null) return false;
				_Page.Records = values;
				foreach (var r in values)
				{
					candidate = r;
					count++;
				}
				AddPage(_Page);
				_Page.LastEntry = candidate;
				if (count < minPageItems) return false;
			}
			return j == pageGap && allPages.Count < maxTotalPages;
		}
		private MicrosoftOfficeItem CreatePage() {
			if (this.Dispatcher.CheckAccess())
				return new MicrosoftOfficeItem();
			return (MicrosoftOfficeItem)this.Dispatcher.Invoke(new CreatePageDelegate(CreatePage));
		}
		/// <summary>
		/// The static type MicrosoftOfficeItem selects this overload over AddPage(IPageSource). The
		/// index is taken from allPages.Count before the add, so PageCount equals the page's
		/// position.
		/// </summary>
		private void AddPage(MicrosoftOfficeItem page) {
			if (this.Dispatcher.CheckAccess())
			{
				page.PageCount = allPages.Count;
				page.Level = RootCount;
				page.Sides[RootCount] = IsReadOnly ? MicrosoftOfficeItem.PageSide.Ascending : MicrosoftOfficeItem.PageSide.Descending;
				page.Source = Source;
				page.Document = this;
				page.Items = new ObservableCollection<AudioItem>();
				allPages.Add(page);
				return;
			}
			this.Dispatcher.Invoke(new AddPageDelegate(AddPage), new object[] { page });
		}
		/// <summary>
		/// Fills a shell page once; IsLoaded is set before the Records check, so a page without
		/// records stays loaded and empty. A page that is not a MicrosoftOfficeItem throws
		/// NullReferenceException on the next line.
		/// </summary>
		public void AddPage(IPageSource page) {
			if (page.IsLoaded) return;
			MicrosoftOfficeItem _Page = page as MicrosoftOfficeItem;
			_Page.IsLoaded = true;
			List<IFileEntry> Find = new List<IFileEntry>();
			if (_Page.Records == null) return;
			foreach (Data.FileSystemVShellDB.FileEntry4 f in _Page.Records)
				Find.Add(f);
			AudioItem item;
			foreach (IFileEntry r in Find)
			{
				if (((RecordBase)r).IsPinned)
				{
					if (itemCache.TryGetValue(r.Caption.ToString(), out item))
						item.DataContext = r;
					else
					{
						item = new AudioItem(r);
						itemCache.Add(r.Caption.ToString(), item);
					}
				}
				else
					item = new AudioItem(r);

				item.page = _Page;
				item.Table = DataSource;
				if (!item.IsDirty)
					_Page.Items.Add(item);
			}
			// Unlike TryLoadPages, FirstItem and LastItem here are the actual first and last
			// listed items.
			if (_Page.Items.Count > 0)
			{
				_Page.FirstItem = _Page.Items[0];
				_Page.LastItem = _Page.Items[_Page.Items.Count - 1];
			}
			if (_Page.PageCount == 0 && addedEntries != null)
			{
				_Page.AddedItems = addedEntries;
				foreach (AudioItem r in addedEntries)
				{
					item = r;
					if (false == item.IsDirty && false == _Page.Items.Contains(item))
						_Page.Items.Add(item);
				}
			}
		}
		/// <summary>
		/// Table is set whenever DataSource exists, even when no record matches pfc and DataContext
		/// is left as it was.
		/// </summary>
		public void SetItemEntry(AudioItem item, string pfc) {
			FileListView10.ColumnFilter db = DataSource;
			if (db != null)
			{
				IFileEntry f = db.FindRecord(pfc);
				if (f != null) item.DataContext = f;
				item.Table = db;
			}
		}
		/// <summary>
		/// Caches by caption whether or not the record is pinned, unlike the page builders, and
		/// returns null when there is no source or no match.
		/// </summary>
		public AudioItem FindOrCreateItem(string pfc) {
			FileListView10.ColumnFilter db = DataSource;
			if (db == null)
				return null;
			IFileEntry f = db.FindRecord(pfc);
			if (f != null)
			{
				AudioItem item;
				if (itemCache.TryGetValue(f.Caption.ToString(), out item))
					item.DataContext = f;
				else
				{
					item = new AudioItem(f);
					itemCache.Add(f.Caption.ToString(), item);
				}
				item.Table = db;
				return item;
			}
			else
				return null;
		}
		/// <summary>
		/// Clears the static cache for every instance, whatever pSimpleLoad is.
		/// </summary>
		public void SetAutoSave(bool pSimpleLoad) {
			itemCache.Clear();
		}

		public partial class ChainedQueryAdapter : IQueryCopy
		{
			public override string TableName { get { return "__1255615041"; } }
			public override string Key { get { return "__1255615041"; } }
			public override FilterExpression CreateItemCollection() { return null; }
			private FileNode[] _nodes = null;
			public ChainedQueryAdapter(FileNode[] nodes) { _nodes = nodes; }
			/// <summary>
			/// The clone shares the same nodes array and copies ParameterExpr.
			/// </summary>
			public override IQueryCopy Clone() { return new ChainedQueryAdapter(_nodes) { ParameterExpr = ParameterExpr }; }
			/// <summary>
			/// For any item and Name it increments pCount, sets both out flags true and returns an
			/// empty string.
			/// </summary>
			public override string ResolveField(RecordBase item, string Name, ref int pCount, ref bool _bIsLoadComplite, out bool isSave, out bool boolsIsList) {
				boolsIsList = true;
				isSave = true;
				pCount++;
				return "";
			}
		}
	}
	#endregion
}
