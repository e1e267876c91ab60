using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView9 : DependencyObject, IPagedDocument
	{
#if false // repeat: FileListView9.cs holds the fuller CommitChanges (inserts and deletes through DataSource)
		public void CommitChanges(bool force)
		{
			// Nothing is committed while sync is off and the source is read-only.
			if (!FileSystemSyncView.IsInitialized && !DataSource.IsEditable)
				return;

			if (removedItems != null)
			{
				foreach (var d in removedItems)
				{
					d.IsDirty = false;
				}
				removedItems = null;
			}

			TempItem[] untracked;
			TempItem item;

			if (addedItems != null)
			{
				// Untracked entries are copied out first because removing from a collection while
				// enumerating it would throw.
				untracked = addedItems.Where(d => !d.IsTracked).ToArray();
				foreach (var entry in untracked)
				{
					item = entry;
					addedItems.Remove(item);
				}
			}

			foreach (var p in fileGroups)
			{
				if (p.SecondarySortResult == null || p.SecondarySortResult.Count == 0)
					continue;
				untracked = p.SecondarySortResult.Where(d => !d.IsTracked).ToArray();
				foreach (var entry in untracked)
				{
					item = entry;
					p.SecondarySortResult.Remove(item);
				}
			}

			// Re-enables notifications that LoadRecords turned off.
			FileItemView.suppressNotifications = false;
		}
#endif

		public bool HasNewItems
		{
			get
			{
				if (addedItems != null && addedItems.Count > 0)
					return true;

				foreach (var d in fileGroups)
				{
					if (d.SecondarySortResult == null || d.SecondarySortResult.Count == 0)
						continue;
					return true;
				}

				return false;
			}
		}

		public TempItem[] GetAllLoadedChanges()
		{
			var result = new List<TempItem>();
			
			foreach (var d in fileGroups)
			{
				if (d.SecondarySortResult == null)
					continue;
				foreach (var s in d.SecondarySortResult)
				{
					var o = s;
					// Added items are skipped here and appended once below, so page 0, which
					// shares addedItems, gives no duplicates.
					if(addedItems == null || !addedItems.Contains(o))
						result.Add(o);
				}
			}

			if(addedItems != null)
			foreach (var o in addedItems)
			{
				result.Add(o);
			}

			return result.ToArray();
		}

		public void AddItems(TempItem[] items)
		{
			TempItem existing;
			if (CurrentPage == null)
			{
				foreach (var item in items)
				{
					if (addedItems == null)
						addedItems = new ObservableCollection<TempItem>();
					if (!item.IsPinned)
					{
						// Unpinned items are deduplicated by caption; a duplicate caption is
						// dropped, not merged.
						if (addedItems.Where(i => Equals(i.Caption, item.Caption)).Count() == 0)
						{
							item.Source = DataSource;
							addedItems.Add(item);
						}
					}
					else
					{
						// A pinned item already cached keeps its object and only takes the new
						// record.
						if (!queryCache.TryGetValue(item.Caption.ToString(), out existing))
							queryCache.Add(item.Caption.ToString(), item);
						else
							existing.DataContext = item.DataContext;
					}
				}
			}
			else
			{
				foreach (var item in items)
				{
					if (CurrentPage.Items == null)
						CurrentPage.Items = new ObservableCollection<TempItem>();
					if (!item.IsPinned)
					{
						if (CurrentPage.Items.Where(i => Equals(i.Caption, item.Caption)).Count() == 0)
						{
							item.Source = DataSource;
							CurrentPage.Items.Add(item);
						}
					}
					else
					{
						if (!queryCache.TryGetValue(item.Caption.ToString(), out existing))
						{
							queryCache.Add(item.Caption.ToString(), item);
							CurrentPage.Items.Add(item);
						}
						else
							existing.DataContext = item.DataContext;
					}
				}
			}
		}

		public void UpdateItems(TempItem[] items)
		{
			foreach (var item in items)
			{
				IFileEntry entry = item.DataContext;
				if (queryCache.ContainsKey(entry.Caption.ToString()))
					queryCache[entry.Caption.ToString()] = item;
				else
					queryCache.Add(entry.Caption.ToString(), item);

				item.Source = DataSource;

				// The record must derive from RecordBase or the cast throws. Selected records only
				// select in views; added or modified ones go to each view's ready current page.
				var added = ((RecordBase)item.DataContext).ChangeState == ChangeKind.Added;
				var modified = ((RecordBase)item.DataContext).ChangeState == ChangeKind.Modified;
				var selected = ((RecordBase)item.DataContext).ChangeState == ChangeKind.Selected;
				if (added || modified || selected)
				{
					foreach (var reference in ListenerReferences)
					{
						// Dead or collected listeners are skipped.
						if (!reference.IsAlive || reference.Target == null)
							continue;

						var view = reference.Target as PageHost;
						if (view != null && view.IsReady)
						{
							if (added || modified)
							{
								if (view.CurrentPage != null && view.CurrentPage.IsReady)
									view.CurrentPage.AddItem(item, added, modified);
							}
							else
								view.SelectItem(item);
						}
					}
				}
			}
		}

		public bool HasPendingChanges
		{
			get { return removedItems != null && removedItems.Count > 0; }
		}

		public void Remove(TempItem Item)
		{
			if (Item.IsTracked)
				Item.IsDirty = true;
			if (removedItems == null)
				removedItems = new ObservableCollection<TempItem>();
			removedItems.Add(Item);
		}

		public void LoadRecords(RecordBase[] records)
		{
			// Calls from other threads are rerun synchronously on the dispatcher.
			if (!this.Dispatcher.CheckAccess())
			{
				this.Dispatcher.Invoke(new Action<RecordBase[]>(LoadRecords), new object[] { records });
				return;
			}

			var changed = new List<TempItem>();
			TempItem item;
			foreach (var change in records)
			{
				var entry = (FileEntry7)change;
				if (((RecordBase)entry).ChangeState == ChangeKind.Added)
					item = CreateItem(entry);
				else
				{
					// An unknown non-added record is skipped; the rest of the batch is still pushed
					// to views.
					if(!queryCache.TryGetValue(entry.Caption.ToString(), out item))
						continue;
				}
				item.HasChanges = true;
				FileItemView.suppressNotifications = true;
				changed.Add(item);
			}

			UpdateItems(changed.ToArray());
		}

		public string Title
		{
			get { return DataSource.FilterPath; }
			set { DataSource.FilterPath = value; }
		}

		public FilterExpression CurrentFilter
		{
			get { return PendingFilter; }
			set
			{
				PendingFilter = value;
				if (value != null)
				{
					Reload(PendingFilter);
				}
				else
				{
					Reload(null);
					Title = "";
				}
			}
		}

#if false // repeat of FileListView9.cs's IPagedDocument.Mode
		FilterExpression IPagedDocument.Mode
		{
			get { return CurrentFilter; }
			set { CurrentFilter = value; }
		}
#endif

		public static FilterExpression ActiveFilter
		{
			get { return sharedContext; }
			set
			{
				sharedContext = value;
				string filter = null;
				filter = FileListView10.FileQueryBase<FileEntry7>.BuildCombinedFilter(value);

				// Each active filter is appended to the summary with the AND format; an empty
				// summary takes the filter as is, so summaries keep growing.
				if (string.IsNullOrEmpty(FilterSummary))
					FilterSummary = filter;
				else
				{
					var and = new AndOperator();
					FilterSummary = string.Format(and.Format, FilterSummary, filter);
				}
			}
		}

		public static string FilterSummary
		{
			get { return defaultTableName; }
			set { defaultTableName = value; }
		}

		public string GetKeyFor(FilterExpression filter)
		{
			// Setting the active filter changes shared static state as a side effect of computing
			// the key; the summary is cleared first, so the key holds only this filter.
			FilterSummary = null;
			ActiveFilter = filter;
			return FilterSummary;
		}

		public FileNode FindItem(string name)
		{
			return null;
		}

		public void Reload()
		{
			Reload(PendingFilter);
		}

		public void Reload(FilterExpression filter)
		{
			ClearUnselectedItems();
			DataSource.ApplyFilter(filter);
			__168197621 = DataSource.CountItems();
			int count = __168197621;
			// With no filter and no items, one empty page 0 is added and count forced to 1 so
			// views still get a single page to show.
			if (filter == null && __168197621 == 0)
			{
				var page = new SortableItemList6();
				page.PageCount = 0;
				fileGroups.Add(page);
				page.Items = new ObservableCollection<TempItem>();
				page.PrimarySortResult = new ObservableCollection<TempItem>();
				count = 1;
			}
			// The path-prefix flag is set only when every item fits on one page, e.g. PageSize 50
			// and count 40.
			usePathPrefix = PageSize >= count;
			// Page count rounds up: 101 items at PageSize 50 give 2 + 1 = 3 pages. A zero PageSize
			// would throw here.
			SetValue(PageCountProperty, count / PageSize + (count % PageSize > 0 ? 1 : 0));
		}

#if false // repeat: FileListView9.cs's ApplyFilter builds the filter from the columns and is the one its column handler calls
		public void ApplyFilter()
		{
			DataSource.ApplyFilter(PendingFilter);
		}
#endif

		#region Paging

		public void ClearUnselectedItems()
		{
			SortableItemList6.Reset();
			// Without sync, unpinned items that no page load brought in (added ones, which the
			// reload does not read again) are kept in addedItems so they survive the reload;
			// other items are detached from their records.
			if (!FileSystemSyncView.IsInitialized)
			{
				if (addedItems == null)
					addedItems = new ObservableCollection<TempItem>();
				else
					addedItems.Clear();

				TempItem[] unpinned;
				TempItem item;

				foreach (var e in fileGroups)
				{
					unpinned = e.Items.Where(d => !d.IsPinned && d.page == null).ToArray();
					foreach (var ar in unpinned)
					{
						item = ar;
						if(!addedItems.Contains(item))
							addedItems.Add(item);
					}

					foreach (var x in e.Items)
					{
						item = x;
						if(!addedItems.Contains(item))
							item.DataContext = null;
					}
				}
			}

			fileGroups.Clear();
			isPaged = false;

			if (matchedItems != null)
				matchedItems.Clear();
			
			selectedGroup = null;
		}

		public IPageSource GetPage(int index)
		{
			return FileGroups[index];
		}

		public SortableItemList6 CurrentPage
		{
			get { return selectedGroup; }
			set
			{
				selectedGroup = value;
				if (value != null)
				{
					// Pending added items move into the chosen page once, then the pending list is
					// dropped.
					if (addedItems != null)
					{
						foreach (var d in addedItems)
							if (!value.Items.Contains(d))
								value.Items.Add(d);
						addedItems = null;
					}
					value.sortColumnIndex = NodeCount;
				}
			}
		}
		public IPageSource LastPage
		{
			get { return selectedGroup; }
		}

		public void AddToSource(TempItem item)
		{
			DataSource.AddIfLoaded(item.DataContext as FileEntry7);
		}
		public void RemoveFromSource(TempItem item)
		{
			DataSource.RemoveIfLoaded(item.DataContext as FileEntry7);
		}

		public IDocumentEntity[] GetDocuments()
		{
			if (fileMetadata == null && fileRecords == null)
				return new IDocumentEntity[0];
			var items = new List<TempItem>();
			bool loaded = true;
			// All pages are loaded first; null is returned if the source stops reporting loaded.
			while (!isPaged && loaded)
				isPaged = !LoadNextPages(out loaded);
			if(loaded)
			{
				foreach (var p in fileGroups)
					items.AddRange(p.Items);
				return items.ToArray();
			}

			return null;
		}
        
        public IEnumerable<TempItem> AllItems
        {
            get
            {
                foreach (var p in fileGroups)
                {
                    foreach (var item in p.Items)
                    {
                        yield return item;
                    }
                }
            }
        }

		public IPageSource[] GetAllPages()
		{
			if (fileMetadata == null && fileRecords == null)
				return new IPageSource[0];
			var items = new List<SortableItemList6>();
			bool loaded = true;
			while (!isPaged && loaded)
				isPaged = !PrepareNextPages(out loaded);
			if (loaded)
			{
				foreach (var p in fileGroups)
					items.Add(p);
				return items.ToArray();
			}

			return null;
		}

		public IPageSource[] GetMatchedPages()
		{
			if (fileMetadata == null && fileRecords == null)
				return new IPageSource[0];
			bool loaded;
			LoadRange(VisiblePageCount, out loaded);
			if (loaded)
			{
				var items = new List<SortableItemList6>();
				foreach (var p in MatchedItems)
					items.Add(p);
				return items.ToArray();
			}

			return null;
		}

		public int ScrollPages(int count, out bool loaded)
		{
			loaded = true;
			if (count == 0)
				return 0;

			if (count > 0)
			{
				int first = GetNextPageIndex();

				while (first + count > fileGroups.Count && !isPaged && loaded)
					isPaged = !LoadNextPages(out loaded);

				if (!loaded)
					return 0;

				if (first + count > fileGroups.Count)
					count = fileGroups.Count - first;

				for (int p = first; p < first + count; p++)
					matchedItems.Add(fileGroups[p]);

				// Only the last count pages stay visible, so the window slides forward.
				while (count > 0 && matchedItems.Count > count)
					matchedItems.RemoveAt(0);

                // An empty result still yields one blank page so views always have a page 0.
                if (fileGroups.Count == 0)
                {
                    var page = new SortableItemList6();
                    page.PageCount = 0;
                    fileGroups.Add(page);
                    page.Items = new ObservableCollection<TempItem>();
                    page.PrimarySortResult = new ObservableCollection<TempItem>();
                    
                    matchedItems.Add(page);
                }

				return count;
			}
			else
			{
				#region Load Previous

				// Scrolling back is capped at the index of the first visible page, since earlier
				// pages cannot be fewer than zero. Pages are inserted at the front in descending
				// order so they end up in ascending order.
				int back = -count;
				int lTo = matchedItems[0].PageCount;
				if (back > lTo) back = lTo;

				for (int j = lTo - 1;
						  j >= lTo - back;
							  j--)
					matchedItems.Insert(0, fileGroups[j]);

				// The visible window is trimmed from the end back to its maximum size.
				while (matchedItems.Count > _1444983642)
					matchedItems.RemoveAt(_1444983642);

				return -back;

				#endregion
			}
		}

		public int LoadRange(int count, out bool loaded)
		{
			loaded = true;
			if (count == 0)
			{
				return 0;
			}
			// Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
			if (!Dispatcher.CheckAccess())
			{
				bool done = true;
				int moved = (int)Dispatcher.Invoke(new Func<int>(() => LoadRange(count, out done)));
				loaded = done;
				return moved;
			}

			// Paging state is changed under a lock.
			lock (this)
			{
				if (count > 0)
				{
					int first = GetNextPageIndex();

					while (first + count > fileGroups.Count && !isPaged && loaded)
						isPaged = !PrepareNextPages(out loaded);

					if (!loaded)
						return 0;

					if (first + count > fileGroups.Count)
						count = fileGroups.Count - first;

					ShowPages(first, count);
					return count;
				}

				#region Load Previous

				int back = -count;
				int lTo = matchedItems[0].PageCount;
				if (back > lTo) back = lTo;

				for (int j = lTo - 1;
						  j >= lTo - back;
							  j--)
					matchedItems.Insert(0, fileGroups[j]);

				while (matchedItems.Count > _1444983642)
					matchedItems.RemoveAt(_1444983642);

				return -back;

				#endregion
			}
		}

		int GetNextPageIndex()
		{
			if (!Dispatcher.CheckAccess())
			{
				return Dispatcher.Invoke(new Func<int>(GetNextPageIndex));
			}
			else
			{
					int index = 0;

                    if (matchedItems == null)
                    {
                        matchedItems = new ObservableCollection<SortableItemList6>();
                    }
                    else
                    {
					    // The next page follows the last visible one; with nothing visible it
					    // starts at 0.
					    if (matchedItems.Count > 0)
						    index = matchedItems[matchedItems.Count - 1].PageCount + 1;
                    }

					return index;
			}
		}

		void ShowPages(int start, int count)
		{
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(new Action<int, int>(ShowPages), new object[] { start, count });
			}
			else
			{
				for (int p = start; p < start + count; p++)
					matchedItems.Add(fileGroups[p]);

				while (count > 0 && matchedItems.Count > count)
					matchedItems.RemoveAt(0);

				if (fileGroups.Count == 0)
				{
					var page = new SortableItemList6();
					page.PageCount = 0;
					fileGroups.Add(page);
					page.Items = new ObservableCollection<TempItem>();
					page.PrimarySortResult = new ObservableCollection<TempItem>();

					matchedItems.Add(page);
				}
			}
		}

		bool LoadNextPages(out bool loaded)
		{
			loaded = true;
			if ((DataSource != null)
				&& fileGroups.Count != PageCount)
			{ 
				IFileEntry last = null;
				// Enumeration resumes after the last item of the last page, so pages must be
				// appended in source order.
				if(fileGroups != null && fileGroups.Count > 0)
					last = fileGroups[fileGroups.Count - 1].DataSource;

				int batch;
				for (batch = 0;
						  batch < __76946864;
							  batch++)
				{ 
				var records = new List<IFileEntry>();

				var query = DataSource.Enumerate(last, out loaded);
				// When the source reports it is not loaded, true is returned with loaded false;
				// callers check loaded and give up instead of marking paging complete.
				if(!loaded)
					return true;
				query = query.Take(PageSize);
				foreach (var change in query)
					records.Add(change);

				if (records.Count == 0)
					return false;

				var page = new SortableItemList6();
				page.IsLoaded = true;
				page.PageCount = fileGroups.Count;

				last = records[records.Count - 1];
				page.sortColumnIndex = NodeCount;
				page.sortDirectionsSaved[NodeCount] = IsActive ? SortableItemList6.SortDirection.Ascending : SortableItemList6.SortDirection.Descending;
				page.ItemAddedHandler = ActiveFilterState;
				page.Parent = this;

				page.LastItem = CreateItem(last);
				page.FirstItem = CreateItem(records[0]);
				page.Items = new ObservableCollection<TempItem>();
				foreach (var record in records)
				{
					TempItem item;

					// Pinned records reuse the cached item keyed by caption, so the same item
					// object survives reloads; only its record is replaced.
					if (((RecordBase)record).IsPinned)
					{
						if (queryCache.TryGetValue(record.Caption.ToString(), out item))
							item.DataContext = record;
						else
						{
							item = CreateItem(record);
							queryCache.Add(record.Caption.ToString(), item);
						}
					}
					else
						item = CreateItem(record);
				item.page = page;
				item.Source = DataSource;
				// Items marked dirty by Remove are left out of the rebuilt page.
				if (!item.IsDirty)
					page.Items.Add(item);
				}

				// Only page 0 takes the added items, and it shares the addedItems collection
				// itself as its secondary result, so later edits to either show in both.
				if (page.PageCount == 0 && addedItems != null)
                {
					page.SecondarySortResult = addedItems;
					foreach (var p in addedItems)
                    {
						var added = p;
                        if (!added.IsDirty && !page.Items.Contains(added))
                            page.Items.Add(added);
                    }
                }

                fileGroups.Add(page);

				page.DataSource = last;

				// A short batch means the source is exhausted, so paging stops here.
				if (records.Count < __867230143)
					return false;
				}

				// True means the batch limit was hit while more pages may exist, so callers loop
				// again; false ends paging, which callers store as isPaged.
				return batch == __76946864
					 && fileGroups.Count < __1359961684;
			}

			return false;
		}

		bool PrepareNextPages(out bool loaded)
		{
			loaded = true;
			if ((DataSource != null)
				&& fileGroups.Count != PageCount)
			{
				IFileEntry last = null;
				if (fileGroups != null && fileGroups.Count > 0)
					last = fileGroups[fileGroups.Count - 1].DataSource;

				int batch;
				for (batch = 0;
						  batch < __76946864;
							  batch++)
				{
					var count = 0;

					var page = CreatePage();

					var query = DataSource.Enumerate(last, out loaded);
					if(!loaded)
						return true;
					query = query.Take(PageSize);

					// FirstOrDefault and the later foreach each enumerate the query again, and
					// DataRows keeps it unevaluated for AddPage, so the source must give the same
					// rows each time.
					bool isEmpty = query.FirstOrDefault() == null;
					if (isEmpty)
						return false;

					page.DataRows = query;

					foreach (var item in query)
					{
						last = item;
						count++;
					}
					
					// The page is registered on the dispatcher thread because fileGroups may be
					// bound to views.
					RegisterPage(page);

					page.DataSource = last;

					// Counting happens before the page is filled; AddPage fills it later from
					// DataRows.
					if (count < __867230143)
						return false;
				}

				return batch == __76946864
					 && fileGroups.Count < __1359961684;
			}

			return false;
		}

		SortableItemList6 CreatePage()
		{
			if (!Dispatcher.CheckAccess())
			{
				return Dispatcher.Invoke(new Func<SortableItemList6>(CreatePage));
			}
			else
			{
				return new SortableItemList6();
			}
		}

		void RegisterPage(SortableItemList6 page)
		{
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(new Action<SortableItemList6>(RegisterPage), new object[] { page });
			}
			else
			{
				page.PageCount = fileGroups.Count;
				page.sortColumnIndex = NodeCount;
				page.sortDirectionsSaved[NodeCount] = IsActive ? SortableItemList6.SortDirection.Ascending : SortableItemList6.SortDirection.Descending;
				page.ItemAddedHandler = ActiveFilterState;
				page.Parent = this;
				page.Items = new ObservableCollection<TempItem>();
				fileGroups.Add(page);
            }
		}

		public void AddPage(IPageSource page)
		{
			// Pages are filled once; IsLoaded is set before the rows are read, so a page without
			// DataRows stays empty but still counts as loaded.
			if (page.IsLoaded)
				return;

			var p = page as SortableItemList6;
			p.IsLoaded = true;

			var records = new List<IFileEntry>();
			if(p.DataRows == null)
				return;
			foreach (FileEntry7 row in p.DataRows)
				records.Add(row);

			foreach (var record in records)
			{
				TempItem item;
				if (((RecordBase)record).IsPinned)
				{
					if (queryCache.TryGetValue(record.Caption.ToString(), out item))
						item.DataContext = record;
					else
					{
						item = CreateItem(record);
						queryCache.Add(record.Caption.ToString(), item);
					}
				}
				else
					item = CreateItem(record);

				item.page = p;
				item.Source = DataSource;
				if(!item.IsDirty)
					p.Items.Add(item);
			}

			// First and last item come from the filtered list, so dirty records are never first or
			// last.
			if (p.Items.Count > 0)
            {
                p.FirstItem = p.Items[0];
                p.LastItem = p.Items[p.Items.Count - 1];
            }
			
			if (p.PageCount == 0 && addedItems != null)
            {
				p.SecondarySortResult = addedItems;
                foreach (var added in addedItems)
                {
					var item = added;
                    if (!item.IsDirty && !p.Items.Contains(item))
                        p.Items.Add(item);
                }
            }
		}

		public static TempItem CreateItem(IFileEntry entry)
		{
			// The order of checks matters when record types derive from one another, since the
			// first match wins.
			if (entry is FileEntry12)
				return new DirectoryItem(entry);
			else if (entry is AudioRecord)
				return new FileEntry4(entry);
			else if (entry is FileItem)
				return new FileEntry10(entry);
			else if (entry is global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10)
				return new ListEntry(entry);
			else
				return new TempItem(entry);
		}

		public void AttachEntry(TempItem item, string caption)
		{
			FileQueryBase<FileEntry7> source = DataSource;
			if (source != null)
			{
				var entry = source.FindRecord(caption);
				if(entry != null)
					item.DataContext = entry;
				item.Source = source;
			}
		}

		public TempItem GetItem(string caption)
		{
			FileQueryBase<FileEntry7> source = DataSource;
			if (source == null)
				return null;
			IFileEntry entry = source.FindRecord(caption);
			if (entry != null)
			{
				TempItem item;
				if(queryCache.TryGetValue(entry.Caption.ToString(), out item))
					item.DataContext = entry;
				else
				{
					item = CreateItem(entry);
					queryCache.Add(entry.Caption.ToString(), item);
				}
				item.Source = source;
				return item;
			}

			return null;
		}
		
		public void SetAutoSave(bool enabled)
		{
			// The enabled flag is ignored; every call empties the pinned item cache.
			queryCache.Clear();
		}

		#endregion
	}
}
