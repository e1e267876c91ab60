/*
 * Loads filtered file records page by page into ItemGroup pages, tracks local additions and
 * removals until they are committed or rolled back, and keeps a sliding window of visible pages.
 * Reload clears the pages, applies the filter to DataSource and works out the page count;
 * LoadNextPage then pulls records after the last loaded entry into new pages appended to pageList,
 * and ShiftWindow moves windowPages across pageList. Three collections are shared state:
 * pendingItems holds additions made while no page is current, itemCache holds queued removals, and
 * itemCache2 maps caption text to items so pinned records keep their item across reloads. Methods
 * that touch the window or UI collections from another thread re-run themselves synchronously on
 * the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView16 : DependencyObject, IPagedDocument
	{
		#region filter handling
		/// <summary>
		/// Validates the value of the changed filter criterion and rebuilds the filter expression.
		/// </summary>
		/// <param name="criterion">The changed criterion.</param>
		private void ApplyFilter(FilterCriterion criterion)
		{
			// Text criteria are taken as typed and rebuild the expression directly, while date and
			// size criteria first go through ValidateCriterion with a parser for their type; a
			// criterion that matches no branch changes nothing.
			if (criterion == textFilter || criterion == codeFilter || criterion == msgSubjectColumn)
			{
				BuildFilterExpression();
			}
			else if (criterion == dateFilter || criterion == createTimeColumn || criterion == endDateFilter)
			{
				DateTime _Date;
				// The parsed date is discarded; only whether parsing succeeds matters.
				ValidateCriterion(criterion, s => DateTime.TryParse(s, out _Date));
			}
			else if (criterion == fileSizeColumn)
			{
				long _Size;
				ValidateCriterion(criterion, s => long.TryParse(s, out _Size));
			}
			else if (criterion == fileNameColumn || criterion == fileExtColumn)
			{
				BuildFilterExpression();
			}
		}

		/// <summary>
		/// Sets IsActive from whether the value parses and shows an error text for an invalid
		/// value. It rebuilds the expression only when the value is valid or the criterion is
		/// empty.
		/// </summary>
		private void ValidateCriterion(FilterCriterion criterion, Func<string, bool> tryParse)
		{
			// With no rule, or a rule whose Options lack "range", a single value is expected, and
			// a blank value counts as valid.
			if (criterion.SelectedRule == null || !criterion.SelectedRule.Options.Contains("range"))
			{
				criterion.IsActive = string.IsNullOrWhiteSpace(criterion.FilterValue) || tryParse(criterion.FilterValue);
			}
			else if (!string.IsNullOrWhiteSpace(criterion.FilterValue))
			{
				// A range needs exactly two comma-separated parts that each parse. For a size,
				// "10,200" is active, but "10" (one part) and "10,20,30" (three parts) are not.
				string[] _Parts = criterion.FilterValue.Split(',');
				criterion.IsActive = _Parts.Length == 2 && _Parts.All(tryParse);
			}
			else
			{
				criterion.IsActive = true;
			}

			// A null Display clears the error text of a valid criterion.
			criterion.Display = criterion.IsActive ? null : Resources.StringResources.QueryValueErrorMsgWord;

			if (criterion.IsActive || criterion.IsEmpty)
				BuildFilterExpression();
		}
		#endregion

		public void Initialize()
		{
		}

		public void Shutdown()
		{
		}

		public IEnumerable<Data.FileSystemVShellDB.FileEntry6> Records
		{
			get { return extraSource; }
			set { extraSource = value; }
		}

		public IEnumerable<FileRecord29> CustomSource
		{
			get { return dataFiles; }
			set { dataFiles = value; }
		}

		#region changes
		void QueueInsert(FilterItem _Item)
		{
			// The IsCommitted check stops a second InsertOnSubmit when the same item is in a
			// page's AddedItems and also in pendingItems, as happens for page 0, which shares
			// pendingItems by reference.
			_Item.ValidateChanges();
			if (!_Item.IsCommitted)
			{
				DataSource.InsertOnSubmit(_Item.DataContext as FileRecord29);
				_Item.IsCommitted = true;
				_Item.ViewMode = ContentMode.Compact;
			}
		}

		/// <summary>
		/// Submits the locally added and removed items to the data source.
		/// </summary>
		public void CommitChanges(bool setChecked)
		{
			// Nothing is submitted unless the sync view is initialized or the data source is
			// editable.
			if (!FileSystemSyncView.IsInitialized && !DataSource.IsEditable) return;

			foreach (ItemGroup _Page in pageList)
			{
				if (_Page.AddedItems == null || _Page.AddedItems.Count == 0) continue;

				foreach (FilterItem _Item in _Page.AddedItems) QueueInsert(_Item);
			}
			if (pendingItems != null)
				foreach (FilterItem _Item in pendingItems) QueueInsert(_Item);

			// Once queued, pending items are dropped so a later commit does not walk them again.
			pendingItems = null;

			if (itemCache != null)
			{
				foreach (FilterItem _Item in itemCache)
				{
					// Only items already in the data source are deleted; an item added and removed
					// before any commit never reached it.
					if (_Item.IsCommitted)
						DataSource.DeleteOnSubmit3(_Item.DataContext as FileRecord29);
				}
				itemCache = null;
			}

			FileSystemSyncView.ChangesSaved = true;
			FileItemView.suppressNotifications = false;
		}

		/// <summary>
		/// The collection is emptied, not replaced, so a page whose AddedItems points to it sees it
		/// empty too.
		/// </summary>
		public void ClearPending()
		{
			if (pendingItems != null) pendingItems.Clear();
		}

		public void RemoveDeleted()
		{
			if (pendingItems != null) pendingItems.Clear();

			foreach (ItemGroup _Page in pageList)
			{
				// The snapshot is needed because an ObservableCollection cannot be changed while
				// it is being enumerated; each removed item is marked pinned as it leaves.
				FilterItem[] _Removed = _Page.Items.Where(d => !d.IsPinned && d.IsCommitted).ToArray();
				foreach (FilterItem _Item in _Removed)
				{
					_Item.IsPinned = true;
					_Page.Items.Remove(_Item);
				}
			}
		}

		/// <summary>
		/// Resets the changes which have only been made locally.
		/// </summary>
		public void RollbackChanges(bool setChecked)
		{
			if (!FileSystemSyncView.IsInitialized && !DataSource.IsEditable) return;

			// Undoing a removal clears the IsDirty flag that QueueRemoval set, so LoadNextPage
			// shows the item again.
			if (itemCache != null)
			{
				foreach (FilterItem _Item in itemCache)
					_Item.IsDirty = false;
				itemCache = null;
			}

			if (pendingItems != null)
			{
				// Only uncommitted additions are discarded; committed ones stay.
				FilterItem[] _NewItems = pendingItems.Where(d => !d.IsCommitted).ToArray();
				foreach (FilterItem _Item in _NewItems)
					pendingItems.Remove(_Item);
			}

			foreach (ItemGroup _Page in pageList)
			{
				if (_Page.AddedItems == null || _Page.AddedItems.Count == 0) continue;

				FilterItem[] _NewItems = _Page.AddedItems.Where(d => !d.IsCommitted).ToArray();
				foreach (FilterItem _Item in _NewItems)
					_Page.AddedItems.Remove(_Item);
			}

			FileItemView.suppressNotifications = false;
		}

		/// <summary>
		/// Counts only additions; queued removals are reported by HasPendingRemovals.
		/// </summary>
		public bool HasChanges
		{
			get
			{
				if (pendingItems != null && pendingItems.Count > 0) return true;

				foreach (ItemGroup _Page in pageList)
				{
					if (_Page.AddedItems != null && _Page.AddedItems.Count > 0) return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Items found in both a page's AddedItems and pendingItems are listed once, at the end.
		/// Example: page 0 shares pendingItems holding A and B, so the page loop skips both and the
		/// final loop adds them, giving [A, B].
		/// </summary>
		public FilterItem[] GetAllItems()
		{
			List<FilterItem> _List = new List<FilterItem>();
			foreach (ItemGroup _Page in pageList)
			{
				if (_Page.AddedItems == null) continue;

				foreach (FilterItem _Item in _Page.AddedItems)
				{
					if (pendingItems == null || !pendingItems.Contains(_Item))
						_List.Add(_Item);
				}
			}
			if (pendingItems != null)
			{
				foreach (FilterItem _Item in pendingItems)
					_List.Add(_Item);
			}
			return _List.ToArray();
		}

		/// <summary>
		/// With no current page, unpinned items go into pendingItems, which the CurrentPage setter
		/// or page 0 later takes up; otherwise they go straight into CurrentPage.Items. Unpinned
		/// items are added only when the predicate finds no match already present. Pinned items are
		/// deduplicated by caption text through itemCache2, and a repeat only rebinds the cached
		/// item's DataContext.
		/// </summary>
		public void AddItems(FilterItem[] items)
		{
			FilterItem _Cached;
			if (CurrentPage == null)
			{
				// One closure is reused, and its expected item is reset on each pass, so the
				// predicate always compares against the current item.
				IdMatchClosure _Closure = new IdMatchClosure();
				Func<FilterItem, bool> _Predicate = _Closure.MatchesId;
				foreach (FilterItem _Item in items)
				{
					_Closure.ExpectedItem = _Item;
					if (pendingItems == null) pendingItems = new ObservableCollection<FilterItem>();

					if (!_Item.IsPinned)
					{
						if (pendingItems.Where(_Predicate).Count() == 0)
						{
							_Item.Source = DataSource;
							pendingItems.Add(_Item);
						}
					}
					else if (!itemCache2.TryGetValue(_Item.Caption.ToString(), out _Cached))
						itemCache2.Add(_Item.Caption.ToString(), _Item);
					else
						_Cached.DataContext = _Item.DataContext;
				}
			}
			else
			{
				ExistingItemFilter _Closure = new ExistingItemFilter();
				Func<FilterItem, bool> _Predicate = _Closure.MatchesReference;
				foreach (FilterItem _Item in items)
				{
					_Closure.ReferenceItem = _Item;
					if (CurrentPage.Items == null) CurrentPage.Items = new ObservableCollection<FilterItem>();

					if (!_Item.IsPinned)
					{
						if (CurrentPage.Items.Where(_Predicate).Count() == 0)
						{
							_Item.Source = DataSource;
							CurrentPage.Items.Add(_Item);
						}
					}
					else if (!itemCache2.TryGetValue(_Item.Caption.ToString(), out _Cached))
					{
						// Unlike the branch without a page, a newly cached pinned item is also
						// shown on the current page.
						itemCache2.Add(_Item.Caption.ToString(), _Item);
						CurrentPage.Items.Add(_Item);
					}
					else
						_Cached.DataContext = _Item.DataContext;
				}
			}
		}

		/// <summary>
		/// Notifies the observing views of added, modified or deleted items.
		/// </summary>
		public void UpdateItems(FilterItem[] items)
		{
			// Registers each item in itemCache2 under its caption text, replacing any earlier
			// entry. For records marked Added, Modified or Deleted it then tells every live,
			// visible PageHost: additions and changes refresh the host's visible current page, and
			// deletions remove the item from the host.
			foreach (FilterItem _Item in items)
			{
				IFileEntry _Entry = _Item.DataContext;
				string _Key = _Entry.Caption.ToString();
				if (itemCache2.ContainsKey(_Key))
					itemCache2[_Key] = _Item;
				else
					itemCache2.Add(_Key, _Item);

				_Item.Source = DataSource;

				// The change kind is read through RecordBase, so a DataContext of any other type
				// throws InvalidCastException here.
				RecordBase _Record = (RecordBase)_Item.DataContext;
				bool _Added = _Record.Kind == ChangeKind.Added;
				bool _Modified = _Record.Kind == ChangeKind.Modified;
				bool _Deleted = _Record.Kind == ChangeKind.Deleted;

				if (_Added || _Modified || _Deleted)
				{
					foreach (WeakReference _Ref in Observers)
					{
						// Observers are held weakly; hosts that have been collected are skipped.
						if (!_Ref.IsAlive || _Ref.Target == null) continue;

						PageHost _Host = _Ref.Target as PageHost;
						if (_Host != null && _Host.IsVisible)
						{
							if (_Added || _Modified)
							{
								if (_Host.CurrentPage != null && _Host.CurrentPage.IsVisible)
									_Host.CurrentPage.RefreshItem(_Item, _Added, _Modified);
							}
							else
								_Host.RemoveItem(_Item);
						}
					}
				}
			}
		}

		public bool HasPendingRemovals
		{
			get
			{
				return itemCache != null && itemCache.Count > 0;
			}
		}

		/// <summary>
		/// Committed items are marked dirty so LoadNextPage hides them until a commit or rollback;
		/// uncommitted ones are only queued, and CommitChanges skips them when deleting.
		/// </summary>
		public void QueueRemoval(FilterItem Item)
		{
			if (Item.IsCommitted) Item.IsDirty = true;
			if (itemCache == null) itemCache = new ObservableCollection<FilterItem>();
			itemCache.Add(Item);
		}

		public void LoadRecords(RecordBase[] records)
		{
			// May be called from any thread; the call is repeated synchronously on the dispatcher
			// thread because it changes UI-bound collections.
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(new Action<RecordBase[]>(LoadRecords), new object[] { records });
			}
			else
			{
				List<FilterItem> _Items = new List<FilterItem>();
				foreach (RecordBase _Record in records)
				{
					FileRecord29 _File = (FileRecord29)(object)_Record;
					FilterItem _Item;
					// Added records get a new item; any other record is looked up by caption, and
					// one that was never cached is skipped.
					if (_Record.Kind == ChangeKind.Added)
						_Item = CreateItem(_File);
					else if (!itemCache2.TryGetValue(((IFileEntry)_File).Caption.ToString(), out _Item))
						continue;

					_Item.IsUpdated = true;
					// The flag is set once any item is collected; CommitChanges and
					// RollbackChanges clear it again.
					FileItemView.suppressNotifications = true;
					_Items.Add(_Item);
				}
				UpdateItems(_Items.ToArray());
			}
		}
		#endregion

		#region query
		public string Title
		{
			get { return DataSource.FilterPath; }
			set { DataSource.FilterPath = value; }
		}

		public FilterExpression Mode
		{
			get { return DefaultFilter; }
			set
			{
				DefaultFilter = value;
				// Both branches reload, which clears the page list before the new page count is
				// set.
				if (value != null)
				{
					Reload(DefaultFilter);
				}
				else
				{
					Reload(null);
					Title = "";
				}
			}
		}

		/// <summary>
		/// Setting the query stores it and appends its filter text to the static DefaultLabel,
		/// which all instances share. The first value gives the text alone; later values join the
		/// old and new text with the AndOperator format string.
		/// </summary>
		public static FilterExpression DefaultQuery
		{
			get { return DefaultQuerySource; }
			set
			{
				DefaultQuerySource = value;
				string _Filter = FileListView10.FileQueryBase<FileRecord29>.BuildCombinedFilter(value);
				if (string.IsNullOrEmpty(DefaultLabel))
					DefaultLabel = _Filter;
				else
				{
					AndOperator _And = new AndOperator();
					DefaultLabel = string.Format(_And.Format, DefaultLabel, _Filter);
				}
			}
		}

		public static string DefaultLabel
		{
			get { return cachedTag; }
			set { cachedTag = value; }
		}

		public string GetKeyFor(FilterExpression expression)
		{
			// Setting DefaultQuery here extends the shared label, so each call changes the key
			// that later calls return.
			DefaultQuery = expression;
			return DefaultLabel;
		}

		public FileNode FindItem(string key)
		{
			return null;
		}

		public void Reload()
		{
			Reload(DefaultFilter);
		}

		/// <summary>
		/// CurrentPageIndex acts as the page size: 45 items at 20 per page give 45/20 = 2, plus 1
		/// for the remainder of 5, so 3 pages.
		/// </summary>
		public void Reload(FilterExpression filter)
		{
			ResetPages();
			DataSource.ApplyFilter(filter);
			recordCount = DataSource.CountItems();
			int _Count = recordCount;
			// With no filter and no records, one empty page is added and the count is taken as 1,
			// so the page count is 1 and not 0.
			if (filter == null && recordCount == 0)
			{
				ItemGroup _Page = new ItemGroup();
				_Page.PageCount = 0;
				pageList.Add(_Page);
				_Page.Items = new ObservableCollection<FilterItem>();
				_Page.RemovedItems = new ObservableCollection<FilterItem>();
				_Count = 1;
			}
			canGoForward = CurrentPageIndex >= _Count;
			SetValue(PageCountProperty, _Count / CurrentPageIndex + (_Count % CurrentPageIndex > 0 ? 1 : 0));
		}

		public void RefreshTable()
		{
			// Applies the filter again without resetting pages or working out the page count
			// again.
			DataSource.ApplyFilter(DefaultFilter);
		}
		#endregion

		#region pages
		/// <summary>
		/// Before pages are cleared, and only when the sync view is not initialized, unpinned items
		/// from every page are gathered into pendingItems so they survive the reset. Items not
		/// carried over lose their DataContext. The loading state and the window are then reset.
		/// </summary>
		public void ResetPages()
		{
			ItemGroup.Reset();
			if (!FileSystemSyncView.IsInitialized)
			{
				if (pendingItems == null)
					pendingItems = new ObservableCollection<FilterItem>();
				else
					pendingItems.Clear();

				foreach (ItemGroup _Page in pageList)
				{
					FilterItem[] _Unpinned = _Page.Items.Where(d => !d.IsPinned).ToArray();
					foreach (FilterItem _Item in _Unpinned)
					{
						if (!pendingItems.Contains(_Item)) pendingItems.Add(_Item);
					}
					foreach (FilterItem _Item in _Page.Items)
					{
						if (!pendingItems.Contains(_Item)) _Item.DataContext = null;
					}
				}
			}
			pageList.Clear();
			// Clearing the flag lets the Get methods start loading pages again.
			isFullyLoaded = false;
			if (windowPages != null) windowPages.Clear();
			activePage = null;
		}

		public IPageSource GetPage(int index)
		{
			return Pages[index];
		}

		/// <summary>
		/// Assigning a page moves every pending item into it (skipping those already there) and
		/// sets pendingItems to null, so later AddItems calls go straight to the page.
		/// </summary>
		public ItemGroup CurrentPage
		{
			get { return activePage; }
			set
			{
				activePage = value;
				if (value != null)
				{
					if (pendingItems != null)
					{
						foreach (FilterItem _Item in pendingItems)
						{
							if (!value.Items.Contains(_Item)) value.Items.Add(_Item);
						}
						pendingItems = null;
					}
					value.SortColumn = ColumnCount;
				}
			}
		}

		public IPageSource LastPage
		{
			get { return activePage; }
		}

		public void DeleteItem(FilterItem item)
		{
			DataSource.DeleteOnSubmit3(item.DataContext as FileRecord29);
		}

		public void InsertItem(FilterItem item)
		{
			DataSource.AddIfLoaded(item.DataContext as FileRecord29);
		}

		/// <summary>
		/// Loads pages until none remain or an enumeration does not finish. An unfinished load
		/// returns null rather than a partial list, and with neither source set an empty array is
		/// returned.
		/// </summary>
		public IDocumentEntity[] GetDocuments()
		{
			if (extraSource == null && dataFiles == null) return new IDocumentEntity[0];

			List<FilterItem> _List = new List<FilterItem>();
			bool _Completed = true;
			while (!isFullyLoaded && _Completed)
				isFullyLoaded = !LoadNextPage(out _Completed);

			if (_Completed)
			{
				foreach (ItemGroup _Page in pageList)
					_List.AddRange(_Page.Items);
				return _List.ToArray();
			}
			return null;
		}

		/// <summary>
		/// Lazy: it reflects the pages loaded at the time of enumeration.
		/// </summary>
		public IEnumerable<FilterItem> ItemEnumerable
		{
			get
			{
				foreach (ItemGroup _Page in pageList)
					foreach (FilterItem _Item in _Page.Items)
						yield return _Item;
			}
		}

		/// <summary>
		/// Follows the same loading pattern as GetDocuments, but gathers pages through
		/// LoadMorePages.
		/// </summary>
		public IPageSource[] GetAllPages()
		{
			if (extraSource == null && dataFiles == null) return new IPageSource[0];

			List<ItemGroup> _List = new List<ItemGroup>();
			bool _Completed = true;
			while (!isFullyLoaded && _Completed)
				isFullyLoaded = !LoadMorePages(out _Completed);

			if (_Completed)
			{
				foreach (ItemGroup _Page in pageList)
					_List.Add(_Page);
				return _List.ToArray();
			}
			return null;
		}

		/// <summary>
		/// Moves the window forward by PagingThreshold pages and returns the pages in PageIndexes,
		/// or null if loading did not finish.
		/// </summary>
		public IPageSource[] GetWindowPages()
		{
			if (extraSource == null && dataFiles == null) return new IPageSource[0];

			bool _Completed;
			ShiftWindowLocked(PagingThreshold, out _Completed);
			if (_Completed)
			{
				List<ItemGroup> _List = new List<ItemGroup>();
				foreach (ItemGroup _Page in PageIndexes)
					_List.Add(_Page);
				return _List.ToArray();
			}
			return null;
		}

		/// <summary>
		/// Moves the window of visible pages forward or backward by the given number of pages.
		/// </summary>
		public int ShiftWindow(int count, out bool completed)
		{
			completed = true;
			if (count == 0) return 0;

			// Forward: starts after the last window page, loads until enough pages exist, cuts
			// count to what is there, appends, then trims from the front to count pages. Example:
			// window 0–2, count 2, only 4 pages: count becomes 1 and the window goes from
			// [0,1,2,3] to [3].
			if (count > 0)
			{
				int _Start = GetNextIndex();
				while (_Start + count > pageList.Count && !isFullyLoaded && completed)
					isFullyLoaded = !LoadNextPage(out completed);

				if (!completed) return 0;

				if (_Start + count > pageList.Count) count = pageList.Count - _Start;

				for (int i = _Start; i < _Start + count; i++)
					windowPages.Add(pageList[i]);
				while (count > 0 && windowPages.Count > count)
					windowPages.RemoveAt(0);

				// When the source yields nothing, an empty page 0 is made and shown so the window
				// still holds a page.
				if (pageList.Count == 0)
				{
					ItemGroup _Page = new ItemGroup();
					_Page.PageCount = 0;
					pageList.Add(_Page);
					_Page.Items = new ObservableCollection<FilterItem>();
					_Page.RemovedItems = new ObservableCollection<FilterItem>();
					windowPages.Add(_Page);
				}
				return count;
			}
			else
			{
				// Backward: prepends up to -count earlier pages, limited to those before the first
				// window page, then trims the window to pagingThreshold. Example: first page 2,
				// count -5: back is cut to 2, pages 1 and 0 are inserted, and -2 is returned.
				int _Back = -count;
				int _First = windowPages[0].PageCount;
				if (_Back > _First) _Back = _First;

				for (int i = _First - 1; i >= _First - _Back; i--)
					windowPages.Insert(0, pageList[i]);
				while (windowPages.Count > pagingThreshold)
					windowPages.RemoveAt(pagingThreshold);
				return -_Back;
			}
		}

		public int ShiftWindowLocked(int count, out bool completed)
		{
			completed = true;
			if (count == 0) return 0;
			// Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
			if (!Dispatcher.CheckAccess())
			{
				bool done = true;
				// The nested call runs synchronously on the dispatcher, and its completion flag is
				// copied back through the captured local.
				int moved = (int)Dispatcher.Invoke(new Func<int>(() => ShiftWindowLocked(count, out done)));
				completed = done;
				return moved;
			}

			// The lock serializes window shifts on the dispatcher thread.
			lock (this)
			{
				if (count > 0)
				{
					int _Start = GetNextIndex();
					while (_Start + count > pageList.Count && !isFullyLoaded && completed)
						isFullyLoaded = !LoadMorePages(out completed);

					if (!completed) return 0;

					if (_Start + count > pageList.Count) count = pageList.Count - _Start;

					AppendPages(_Start, count);
					return count;
				}

				int _Back = -count;
				int _First = windowPages[0].PageCount;
				if (_Back > _First) _Back = _First;

				for (int i = _First - 1; i >= _First - _Back; i--)
					windowPages.Insert(0, pageList[i]);
				while (windowPages.Count > pagingThreshold)
					windowPages.RemoveAt(pagingThreshold);
				return -_Back;
			}
		}

		/// <summary>
		/// Returns the page after the last window page. PageCount holds the page's position in
		/// pageList, because LoadNextPage sets it before adding. The window is created lazily, and
		/// an empty window gives 0.
		/// </summary>
		private int GetNextIndex()
		{
			if (!Dispatcher.CheckAccess())
				return (int)Dispatcher.Invoke(new GetFirstIndexDelegate(GetNextIndex));

			int _Index = 0;
			if (windowPages == null)
				windowPages = new ObservableCollection<ItemGroup>();
			else if (windowPages.Count > 0)
				_Index = windowPages[windowPages.Count - 1].PageCount + 1;
			return _Index;
		}

		/// <summary>
		/// Does the forward append of ShiftWindowLocked, run on the dispatcher thread.
		/// </summary>
		private void AppendPages(int start, int count)
		{
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(new InsertPagesDelegate(AppendPages), new object[] { start, count });
			}
			else
			{
				for (int i = start; i < start + count; i++)
					windowPages.Add(pageList[i]);
				while (count > 0 && windowPages.Count > count)
					windowPages.RemoveAt(0);

				if (pageList.Count == 0)
				{
					ItemGroup _Page = new ItemGroup();
					_Page.PageCount = 0;
					pageList.Add(_Page);
					_Page.Items = new ObservableCollection<FilterItem>();
					_Page.RemovedItems = new ObservableCollection<FilterItem>();
					windowPages.Add(_Page);
				}
			}
		}

		/// <summary>
		/// Loads the next pages from the data source.
		/// </summary>
		/// <returns>true if more pages can be loaded.</returns>
		private bool LoadNextPage(out bool completed)
		{
			// If an enumeration does not finish, it returns true with completed false, and callers
			// stop on that flag.
			completed = true;

			bool _CanLoad = DataSource != null;
			if (!_CanLoad) return false;
			// Loading stops once pageList holds PageCount pages.
			if (pageList.Count == PageCount) return false;

			IFileEntry _Last = null;
			// Enumeration resumes after the last item of the last loaded page.
			if (pageList != null && pageList.Count > 0)
				_Last = pageList[pageList.Count - 1].LastItem.DataContext;

			int _Loaded = 0;
			while (_Loaded < maxPages)
			{
				List<IFileEntry> _Entries = new List<IFileEntry>();
				IEnumerable<FileRecord29> _Records = DataSource.Enumerate(_Last, out completed);
				if (!completed) return true;

				// Each page takes at most CurrentPageIndex records.
				foreach (FileRecord29 _Record in _Records.Take(CurrentPageIndex))
					_Entries.Add(_Record);

				// An empty batch means the source is used up.
				if (_Entries.Count == 0) return false;

				ItemGroup _Page = new ItemGroup();
				_Page.IsLoaded = true;
				_Page.PageCount = pageList.Count;
				_Last = _Entries[_Entries.Count - 1];
				_Page.SortColumn = ColumnCount;
				_Page.SortDirections[ColumnCount] = IsAscending ? ItemGroup.SortDirection.Ascending : ItemGroup.SortDirection.Descending;
				_Page.SortOrder = SortOrder;
				_Page.Document = this;
				_Page.LastItem = CreateItem(_Last);
				_Page.FirstItem = CreateItem(_Entries[0]);
				_Page.Items = new ObservableCollection<FilterItem>();

				foreach (IFileEntry _Entry in _Entries)
				{
					FilterItem _Item;
					// A pinned record reuses the item cached under its caption and rebinds it, so
					// the item survives reloads; an unpinned record always gets a new item.
					if (((RecordBase)_Entry).IsPinned)
					{
						if (itemCache2.TryGetValue(_Entry.Caption.ToString(), out _Item))
							_Item.DataContext = _Entry;
						else
						{
							_Item = CreateItem(_Entry);
							itemCache2.Add(_Entry.Caption.ToString(), _Item);
						}
					}
					else
						_Item = CreateItem(_Entry);

					_Item.page = _Page;
					_Item.Source = DataSource;
					// Dirty items, which are queued for removal, are left off the page.
					if (!_Item.IsDirty)
						_Page.Items.Add(_Item);
				}

				// Page 0 takes pendingItems as its AddedItems by reference, so the two stay in
				// step.
				if (_Page.PageCount == 0 && pendingItems != null)
				{
					_Page.AddedItems = pendingItems;
					foreach (FilterItem _Item in pendingItems)
					{
						if (!_Item.IsDirty && !_Page.Items.Contains(_Item))
							_Page.Items.Add(_Item);
					}
				}

				pageList.Add(_Page);
				_Page.LastRecord = _Last;
				_Loaded++;

				// A page shorter than minItemsPerPage ends the loading.
				if (_Entries.Count < minItemsPerPage) return false;
			}

			// After maxPages full pages, more are reported only while pageList is below
			// extraPageThreshold.
			return _Loaded == maxPages && pageList.Count < extraPageThreshold;
		}
		#endregion
	}
}
