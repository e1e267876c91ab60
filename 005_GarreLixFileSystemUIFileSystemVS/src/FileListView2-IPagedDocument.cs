/*
 * Presents a filtered record source (Source3) as a document of pages that are loaded lazily and
 * viewed through a sliding window. Reload clears the pages and counts the matches. The load
 * methods then pull batches from Source3.EnumerateMatches, each batch continuing after the last
 * entity of the previous page, and the shift methods move filteredGroups, the visible range,
 * forward or back over groups. Items not yet on a page wait in looseItems until page 0 or the
 * active page takes them. Pinned items are shared by label through criteriaCache, so reloads and
 * change records reuse one StoreItem per label. Most entry points run themselves again on the
 * dispatcher thread when called from another thread.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView2 : DependencyObject, IPagedDocument
	{
	#region Default implementation

		/// <summary>
		/// Returns early when the sync view is initialized but Source3 has no source. Otherwise it
		/// unhides and drops all pending items, removes unsaved items from looseItems and from each
		/// page's ExtraItems, and then clears the static HasChanges flag.
		/// </summary>
		public void Prune(bool clearAll)
		{
			if (FileSystemSyncView.IsInitialized && Source3.HasSource == false)
				return;

			if (pendingItems != null)
			{
				// AddPendingItem hides saved items while they are pending, so they are shown again
				// here before the list is discarded.
				foreach (var i in pendingItems) i.IsHidden = false;
				pendingItems = null;
			}
			// ToArray snapshots the matches, so removing from the collection does not disturb the
			// enumeration.
			if (looseItems != null)
				foreach (var i in looseItems.Where(d => d.IsSaved == false).ToArray())
					looseItems.Remove(i);

			foreach (var page in groups)
			{
				if (page.ExtraItems == null || page.ExtraItems.Count == 0)
					continue;
				// Page 0's ExtraItems can be the looseItems collection itself (see LoadNextPages
				// and AddPage), so it may already have been pruned above.
				foreach (var i in page.ExtraItems.Where(d => d.IsSaved == false).ToArray())
				    page.ExtraItems.Remove(i);
			}
			StoreItem.HasChanges = false;
		}

		/// <summary>
		/// Only looseItems and each page's ExtraItems count here; ordinary page Items are ignored.
		/// </summary>
		public bool HasItems
		{
			get
			{
				if (looseItems != null && looseItems.Count > 0)
					return true;

				foreach (var page in groups)
				{
					if (page.ExtraItems == null || page.ExtraItems.Count == 0)
						continue;
					else
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// The page pass skips any item that is also in looseItems, so an item held by both is
		/// returned once, and after the loose items. Because page 0's ExtraItems can be looseItems
		/// itself, that page adds nothing in the first pass.
		/// </summary>
		public StoreItem[] GetAllItems()
		{
			List<StoreItem> allItems = new List<StoreItem>();
			foreach (var page in groups)
			{
				if (page.ExtraItems == null)
					continue;

				foreach (StoreItem i in page.ExtraItems)
					if (looseItems == null || !looseItems.Contains(i))
						allItems.Add(i);
			}

			if (looseItems != null)
			foreach (StoreItem i in looseItems)
				allItems.Add(i);
			
			return allItems.ToArray();
		}

		/// <summary>
		/// With no active page, unpinned items go to looseItems and pinned ones only to
		/// criteriaCache. With an active page, both kinds go into its Items. An unpinned item is
		/// skipped when an item with an equal Label is already present. A pinned item whose label
		/// is already cached only hands its Entity to the cached object and is not added.
		/// </summary>
		public void AddItems(StoreItem[] items)
		{
			if (ActivePage == null)
			{
				foreach (var item in items)
				{
					// Created lazily inside the loop, so an empty items array leaves looseItems
					// null.
					if (looseItems == null)
						looseItems = new ObservableCollection<StoreItem>();

					if (!item.IsPinned)
					{
						if (looseItems.Where(
						d => d.Label == item.Label).Count() == 0)
						{
							// Source is set only on items that are actually added; an item with a
							// duplicate label is left untouched.
							item.Source = Source3;
							looseItems.Add(item);							
						}
					}
					else
					{
						StoreItem cached;
						if (criteriaCache.TryGetValue(item.Label.ToString(), out cached) == false)
							criteriaCache.Add(item.Label.ToString(), item);
						else
							cached.Entity = item.Entity;
					}
				}
			}
			else
			{
				foreach (var item in items)
				{
					if (ActivePage.Items == null)
						ActivePage.Items = new ObservableCollection<StoreItem>();

					if (!item.IsPinned)
					{
						if (ActivePage.Items.Where(d =>
						d.Label == item.Label).Count() == 0)
						{
							item.Source = Source3;
							ActivePage.Items.Add(item);
						}
					}
					else
					{
						StoreItem cached;
						if (criteriaCache.TryGetValue(item.Label.ToString(), out cached) == false)
						{
							criteriaCache.Add(item.Label.ToString(), item);
							ActivePage.Items.Add(item);
						}
						else
							cached.Entity = item.Entity;
					}
				}
			}
		}

		/// <summary>
		/// Each row replaces or adds the criteriaCache entry for its entity's label, so the cache
		/// points at the newest object. Rows of kind Added, Modified or Deleted then go to each
		/// live, active PageHost: additions and modifications to the host's active page when that
		/// page is active, deletions to RemoveItem.
		/// </summary>
		public void UpdateItems(StoreItem[] items)
		{
			foreach (var row in items)
			{
				var d = row.Entity;
				if (criteriaCache.ContainsKey(d.Label.ToString()))
					criteriaCache[d.Label.ToString()] = row;
				else
					criteriaCache.Add(d.Label.ToString(), row);
				
				row.Source = Source3;
				

				var isAdded = row.Entity.Kind == ChangeKind.Added;
				var isModified = row.Entity.Kind == ChangeKind.Modified;
				var isDeleted = row.Entity.Kind == ChangeKind.Deleted;

				if (!isAdded && !isModified && !isDeleted)
					continue;

				// The weak references let hosts be collected; dead or cleared entries are skipped,
				// not removed.
				foreach (WeakReference i in Observers)
				{
					if (i.IsAlive == false || i.Target == null)
						continue;
						
					PageHost host = i.Target as PageHost;
					if (host != null && host.IsActive)
					{
						if (isAdded || isModified)
						{
							if (host.ActivePage != null && host.ActivePage.IsActive)
							host.ActivePage.ApplyChange(row, isAdded, isModified);
						}
						else
						host.RemoveItem(row);
					}
				}
			}
		}
		
		public bool HasPendingChanges
		{
			get
			{
				return pendingItems != null && pendingItems.Count > 0;
			}
		}

		/// <summary>
		/// Saved items are hidden while they wait and Prune unhides them, while unsaved ones are
		/// queued visible. The list is created on first use, and HasPendingChanges reports whether
		/// it is non-empty.
		/// </summary>
		public void AddPendingItem(StoreItem Item)
		{
            if(Item.IsSaved)
			    Item.IsHidden = true;
			if (pendingItems == null)
				pendingItems = new ObservableCollection<StoreItem>();
			pendingItems.Add(Item);
		}

		public void LoadRecords(RecordBase[] records)
		{
            // When called from another thread, the method runs again on the dispatcher thread, so
            // all cache and page updates happen there.
            if (!base.Dispatcher.CheckAccess())
            {
                base.Dispatcher.Invoke(new Action<RecordBase[]>(LoadRecords), new object[] { records });
                return;
            }
            
			List<StoreItem> changedItems = new List<StoreItem>();
			// Each record is cast to DirectoryRecord2, so any other RecordBase type in the array
			// throws InvalidCastException.
			foreach (DirectoryRecord2 row in records)
			{
                StoreItem d;

				// Added records get a fresh StoreItem; other kinds reuse the item cached under
				// their label.
				if (row.Kind == ChangeKind.Added)
					d = new StoreItem(row);
				else
				{
					// A non-added record that is not in criteriaCache is skipped; the items of the
					// other records are still passed to UpdateItems.
					if (criteriaCache.TryGetValue(row.Label.ToString(), out d) == false)
						continue;
				}
				// Marks both the item and the static HasChanges flag, which Prune later clears.
				d.IsChanged = true;
				StoreItem.HasChanges = true;
				changedItems.Add(d);
			}

			UpdateItems(changedItems.ToArray());
		}

		/// <summary>
		/// Reads and writes the filter text stored on Source3; the Mode setter empties it when the
		/// filter is removed.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public string Title
		{
			set
			{
				Source3.filterText = value;
			}
			get
			{
				return Source3.filterText;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public FilterExpression Mode
		{
			get
			{
				return activeFilter;
			}
			// Any assignment, even the same filter, rebuilds all pages through Reload. A null
			// filter reloads unfiltered and also empties Title.
			set
			{
				activeFilter = value;
				if (value != null)
				{
					Reload(activeFilter);
				}
				else
				{
					Reload(null);
					Title = "";
				}
			}
		}

		/// <summary>
		/// Static and cumulative: each assignment appends the filter's text to Title7, joined by
		/// the AndOperator format once Title7 is non-empty. For example, setting A and then B gives
		/// A's text, then the format applied to A's text and B's text.
		/// </summary>
		public static FilterExpression ActiveDocument
		{
			get
			{
				return activeDocumentValue;
			}
			set
			{
				activeDocumentValue = value;
				string text = null;
				text = TableQuery<DirectoryRecord2>.BuildFilterText(value);

				if (string.IsNullOrEmpty(Title7))
					Title7 = text;
				else
					Title7 = string.Format(new AndOperator().Format, Title7, text);
			}
		}

		public static string Title7
		{
			get => defaultText;
			set => defaultText = value;
		}

		/// <summary>
		/// Assigning ActiveDocument adds the filter's text to the shared static Title7, so repeated
		/// calls return longer and longer text.
		/// </summary>
		public string GetKeyFor(FilterExpression filter)
		{
			ActiveDocument = filter;
			return Title7;
		}

		public FileNode FindItem(string key)
		{
			return default(FileNode);
		}

		public void Reload()
		{
			Reload(activeFilter);
		}

		/// <summary>
		/// Clears pages and window, applies the filter to Source3 and counts the matches. With no
		/// filter and no matches, a single empty page 0 is added and the count becomes 1.
		/// CurrentPageIndex serves as the page size in the ceiling division: 25 matches at 10 per
		/// page give 25/10 = 2, plus 1 for the remainder 5, so 3 pages.
		/// </summary>
		public void Reload(FilterExpression filter)
		{
			ResetPages();
			Source3.ApplyFilterKey(filter);

			dataCount = Source3.CountItems();
			int count = dataCount;
			if (filter == null && dataCount == 0)
			{
				var page = new FileGroup();
				page.PageCount = 0;
				groups.Add(page);
				page.Items = new ObservableCollection<StoreItem>();
				page.PendingItems = new ObservableCollection<StoreItem>();

				count = 1;
			}
			
			hasMorePages = CurrentPageIndex >= count;
			SetValue(PageCountProperty,
			count / CurrentPageIndex +
			(count % CurrentPageIndex > 0 ? 1 : 0));
		}

		public void Refresh()
		{
			Source3.ApplyFilterKey(activeFilter);
		}

		/// <summary>
		/// When the sync view is not initialized, the unpinned items of every page are kept in
		/// looseItems so they survive the rebuild. Then pages, window and focused page are dropped,
		/// and hasPageWindow is reset so loading can start again.
		/// </summary>
		public void ResetPages()
		{
			FileGroup.Reset();
			
		    if (FileSystemSyncView.IsInitialized == false)
            {
                if (looseItems == null)
					looseItems = new ObservableCollection<StoreItem>();
				else
					looseItems.Clear();
			
                foreach (var page in groups)
                {
    				// Every page built in this file gets Items before it is added to groups.
    				foreach (var item in page.Items.Where(d => d.IsPinned == false).ToArray())
    				{
    					if (!looseItems.Contains(item))
                            looseItems.Add(item);
    				}
    				
    				// Items that are not kept lose their Entity. Pinned StoreItems stay in
    				// criteriaCache and get a new Entity by label when pages load again.
    				foreach (var item in page.Items)
    				{
    					if (!looseItems.Contains(item))
                            item.Entity = null;
    				}
                }
            }
			
            groups.Clear();
			hasPageWindow = false;
		
			if (filteredGroups != null)
                filteredGroups.Clear();
			focusedPage = null;
		}

		public IPageSource GetPage(int index)
		{
			return Groups[index];
		}

		public FileGroup ActivePage
		{
			get
			{
				return focusedPage;
			}
			// Setting a page moves each loose item into its Items, skipping ones already there,
			// and nulls looseItems so later AddItems calls target the page. The page's Level is
			// also set to RootCount.
			set
			{
				focusedPage = value;
				if (value != null)
				{
					if (looseItems != null)
					{
						foreach (StoreItem i in looseItems)
							if (!value.Items.Contains(i))
							value.Items.Add(i);
						looseItems = null;
					}
					value.Level = RootCount;
				}
				
			}
		}

		public IPageSource LastPage
		{
			get
			{
				return focusedPage;
			}
		}

		public void DeleteEntry(StoreItem item)
		{
            Source3.AddToEntitySet(item.Entity as DirectoryRecord2);
		}

		public void RemoveEntry(StoreItem item)
		{
			Source3.RemoveFromEntitySet(item.Entity as DirectoryRecord2);
		}

		/// <summary>
		/// Loads pages through LoadNextPages until one call reports nothing left, which sets
		/// hasPageWindow, or the source clears mustContinue. If the source stopped, the result is
		/// null rather than a partial list; otherwise the items of all pages are flattened.
		/// </summary>
		public IDocumentEntity[] GetDocuments()
		{
			if (dataSource == null && itemSources == null)
				return new IDocumentEntity[] { };
			
			List<StoreItem> documents = new List<StoreItem>();
		
			bool mustContinue = true;
			while (hasPageWindow == false && mustContinue)
			{
				hasPageWindow = !LoadNextPages(out mustContinue);										
			}
			
			if (!mustContinue)
				return null;
						
			foreach (FileGroup i in groups)
				documents.AddRange(i.Items);

			return documents.ToArray();
		}
		
		/// <summary>
		/// Same loop as GetDocuments but through LoadMorePages, whose pages get their items later
		/// through AddPage(IPageSource); the page objects themselves are returned.
		/// </summary>
		public IPageSource[] GetAllPages()
		{
			if (dataSource == null && itemSources == null)
				return new IPageSource[] { };
			
			List<FileGroup> pages = new List<FileGroup>();
		
			bool mustContinue = true;
			while (hasPageWindow == false && mustContinue)
			{
				hasPageWindow = !LoadMorePages(out mustContinue);										
			}
			
			if (!mustContinue)
				return null;
			
			foreach (FileGroup i in groups)
				pages.Add(i);

			return pages.ToArray();
		}

		/// <summary>
		/// Moves the window forward by CurrentPageIndex2 pages, loading more when needed, and then
		/// returns the pages in Entries; null when the source stopped.
		/// </summary>
		public IPageSource[] GetVisiblePages()
		{
			if (dataSource == null && itemSources == null)
				return new IPageSource[] { };
 
			bool mustContinue;
			ShiftWindowSynchronized(CurrentPageIndex2, out mustContinue);
			if (!mustContinue)
				return null;
			
			List<FileGroup> pages = new List<FileGroup>();
			foreach (FileGroup i in Entries)
				pages.Add(i);

			return pages.ToArray();
		}
		
		/// <summary>
		/// A positive count appends that many pages after the window's end, loading through
		/// LoadNextPages as needed, and then trims the window from the front to count pages. A
		/// negative count prepends earlier pages and cuts the window back to pagesBeforeCurrent.
		/// Returns the signed number of pages moved, or 0 when the source stopped.
		/// </summary>
		public int ShiftWindow(int count, out bool mustContinue)
		{
			mustContinue = true;
			
			if (count == 0)
				return 0;
				
			if (count > 0)
			{
				int start = ComputeWindowStart();
	
				while (start + count > groups.Count &&
				hasPageWindow == false && mustContinue)
					hasPageWindow = !LoadNextPages(out mustContinue);
				
				if (!mustContinue)
					return 0;
							
				// Clamps to the pages that exist: with start 4, count 3 and only 6 pages, count
				// becomes 2.
				if (start + count > groups.Count)
					count = groups.Count - start;
				
				for (int i = start; i < start + count; ++i)
					filteredGroups.Add(groups[i]);
	
				// Keeps only the newest count entries: a window of 2,3 plus new pages 4,5 with
				// count 2 leaves 4,5.
				while (count > 0 && filteredGroups.Count > count)
					filteredGroups.RemoveAt(0);
				
				// With no pages at all, an empty page 0 is created so the window always has a
				// page.
				if (groups.Count == 0)
				{
					FileGroup page = new FileGroup();
					page.PageCount = 0;
					groups.Add(page);
					page.Items = new ObservableCollection<StoreItem>();
					page.PendingItems = new ObservableCollection<StoreItem>();
					filteredGroups.Add(page);
				}

				return count;
			}
			else
			{
				int shift = -count;
				// PageCount holds a page's index in groups, so firstIndex is the number of pages
				// before the window. With first page 5 and count -3, pages 4, 3 and 2 are each
				// inserted at the front, giving 2,3,4,5.
				int firstIndex = filteredGroups[0].PageCount;
				if (shift > firstIndex)
					shift = firstIndex;
					
				for (int i = firstIndex - 1; i >= firstIndex - shift; --i)
					filteredGroups.Insert(0, groups[i]);
		
				// Removing at index pagesBeforeCurrent repeatedly drops the tail, leaving the
				// first pagesBeforeCurrent pages.
				while (filteredGroups.Count > pagesBeforeCurrent)
					filteredGroups.RemoveAt(pagesBeforeCurrent);
				
				return -shift;
			}
		}
		
		/// <summary>
		/// Same as ShiftWindow, except that it loads through LoadMorePages, appends through
		/// AppendWindow, and holds a lock on this while the window changes.
		/// </summary>
		public int ShiftWindowSynchronized(int count, out bool mustContinue)
		{
			mustContinue = true;
			
			if (count == 0)
				return 0;
			// Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
			if (!base.Dispatcher.CheckAccess())
			{
				bool done = true;
				// An out parameter cannot be captured by a lambda, so the result goes through the
				// local done.
				int moved = (int)base.Dispatcher.Invoke(new Func<int>(() => ShiftWindowSynchronized(count, out done)));
				mustContinue = done;
				return moved;
			}
				
			lock (this)
			{
				if (count > 0)
				{
					int start = ComputeWindowStart();
		
					while (start + count > groups.Count &&
					hasPageWindow == false && mustContinue)
						hasPageWindow = !LoadMorePages(out mustContinue);		
					
					if (!mustContinue)
						return 0;
								
					if (start + count > groups.Count)
						count = groups.Count - start;
	
					AppendWindow(start, count);
					
					return count;
				}
				else
				{
					int shift = -count;
					int firstIndex = filteredGroups[0].PageCount;
					if (shift > firstIndex)
						shift = firstIndex;
						
					for (int i = firstIndex - 1; i >= firstIndex - shift; --i)
						filteredGroups.Insert(0, groups[i]);
			
					while (filteredGroups.Count > pagesBeforeCurrent)
						filteredGroups.RemoveAt(pagesBeforeCurrent);
					
					return -shift;
				}		
			}
		}
		
		/// <summary>
		/// Returns the index of the page after the window's last page, or 0 for an empty window; a
		/// window ending at page 3 gives 4. It also creates filteredGroups on first use, which the
		/// shift methods need before adding to it.
		/// </summary>
		private int ComputeWindowStart()
		{
			if (!base.Dispatcher.CheckAccess())
			{
				return (int)base.Dispatcher.Invoke(new WindowStartHandler(ComputeWindowStart), null);
			}
			
			int start = 0;

			if (filteredGroups == null)
				filteredGroups = new ObservableCollection<FileGroup>();
			else if (filteredGroups.Count > 0)
				start = filteredGroups[filteredGroups.Count - 1].PageCount + 1;
			
			return start;
		}

		/// <summary>
		/// Dispatcher-side form of the positive branch of ShiftWindow: it appends pages start to
		/// start+count-1, trims the front to count, and adds an empty page 0 when there are no
		/// pages.
		/// </summary>
		private void AppendWindow(int start, int count)
		{
			if (!base.Dispatcher.CheckAccess())
			{
				base.Dispatcher.Invoke(new WindowRangeHandler(AppendWindow), new object[] { start, count });
				return;
			}


			for (int i = start; i < start + count; ++i)
				filteredGroups.Add(groups[i]);

			while (count > 0 && filteredGroups.Count > count)
				filteredGroups.RemoveAt(0);
			
			if (groups.Count == 0)
			{
				FileGroup page = new FileGroup();
				page.PageCount = 0;
				groups.Add(page);
				page.Items = new ObservableCollection<StoreItem>();
				page.PendingItems = new ObservableCollection<StoreItem>();
				filteredGroups.Add(page);
			}
		}

		/// <summary>
		/// Builds up to maxPageLoads pages of at most CurrentPageIndex entities each, filling their
		/// items at once. Returns false when nothing more can load: loading is not allowed, all
		/// PageCount pages exist, or a batch is empty or shorter than loadThreshold. Returns true
		/// when the source clears mustContinue, or when the batch limit is hit with groups below
		/// lastPageIndex. Callers store the negation in hasPageWindow.
		/// </summary>
		private bool LoadNextPages(out bool mustContinue)
		{
			var canLoad = !FileSystemSyncView.IsInitialized || Source3 != null;

			mustContinue = true;

			if (!canLoad || groups.Count == PageCount)
				return false;

			DirectoryEntity lastEntity = null;
			if (groups != null && groups.Count > 0)
				lastEntity = groups[groups.Count - 1].LastEntity;

			int loads = 0;
			while (loads < maxPageLoads)
			{
				var entities = new List<DirectoryEntity>();
				
				// Passing the previous page's last entity continues the enumeration after it; null
				// starts from the beginning.
				var matches = Source3.EnumerateMatches(lastEntity, out mustContinue);
				if (!mustContinue)
				{
					return true;
				}
					
				matches = matches.Take(CurrentPageIndex);
					
				foreach (var i in matches)
					entities.Add(i);
				
				if (entities.Count == 0)
					return false;
				
				FileGroup page = new FileGroup();
				page.IsLoaded = true;
				page.PageCount = groups.Count;
				
				lastEntity = entities.Last();
				
				page.Level = RootCount;
				page.SortOrders[RootCount] =
				IsLoading ? FileGroup.SortDirection.Ascending : FileGroup.SortDirection.Descending;
				page.Selection = selection;
				page.Document = this;
				
				page.LastItem = new StoreItem(lastEntity);
				page.FirstItem = new StoreItem(entities[0]);
				page.Items = new ObservableCollection<StoreItem>();
				
				foreach (var entity in entities)
				{
					StoreItem item;
					
					// Pinned entities reuse the StoreItem cached under their label, so each label
					// keeps one object across reloads; unpinned ones always get a new item.
					if (entity.IsPinned)
					{
						if (criteriaCache.TryGetValue(entity.Label.ToString(),
						out item))
							item.Entity = entity;
						else
						{
							item = new StoreItem(entity);
							criteriaCache.Add(entity.Label.ToString(), item);
						}
					}
					else
						item = new StoreItem(entity);
				
				
					item.page = page;
					item.Source = Source3;

					// Hidden items, such as saved items waiting in pendingItems, are left off the
					// page.
					if (item.IsHidden == false)
						page.Items.Add(item);
				}

				// Page 0 takes looseItems as its ExtraItems and shows the visible ones, which is
				// how Prune and GetAllItems reach them.
				if (page.PageCount == 0 && looseItems != null)
				{
					page.ExtraItems = looseItems;
					foreach (var i in looseItems)
					{
						if (i.IsHidden == false && !page.Items.Contains(i))
							page.Items.Add(i);
					}
				}
				
				groups.Add(page);
				
				page.LastEntity = lastEntity;
				
				loads++;
				// A short batch means the source is used up: with loadThreshold 50, a batch of 30
				// stops loading after this page.
				if (entities.Count < loadThreshold)
					return false;
			}
			
			return loads == maxPageLoads &&
			groups.Count < lastPageIndex;
		}
		
		/// <summary>
		/// Like LoadNextPages, but it only stores each page's matches in Records. Creating and
		/// adding pages go through the dispatcher-marshalled CreatePage and AddPage, and
		/// AddPage(IPageSource) builds the items later.
		/// </summary>
		private bool LoadMorePages(out bool mustContinue)
		{
			var canLoad = !FileSystemSyncView.IsInitialized || Source3 != null;

			mustContinue = true;

			if (!canLoad || groups.Count == PageCount)
				return false;

			DirectoryEntity lastEntity = null;
			if (groups != null && groups.Count > 0)
				lastEntity = groups[groups.Count - 1].LastEntity;

			int loads = 0;
			while (loads < maxPageLoads)
			{
				int count = 0;
				
				var page = CreatePage();
				
				var matches = Source3.EnumerateMatches(lastEntity, out mustContinue);
				
				if (!mustContinue)
				{
					return true;
				}
				
				matches = matches.Take(CurrentPageIndex);
				
				if (matches.FirstOrDefault() == null)
					return false;
					
				// Records keeps the deferred Take query rather than a list, so it is enumerated
				// again whenever it is read.
				page.Records = matches;
				foreach (var i in matches)
				{
					lastEntity = i;
					count++;
				}
				
				AddPage(page);
				
				page.LastEntity = lastEntity;
				
				loads++;
				if (count < loadThreshold)
					return false;
			}
			
			return loads == maxPageLoads &&
			groups.Count < lastPageIndex;
		}

		private FileGroup CreatePage()
		{
			if (!base.Dispatcher.CheckAccess())
			{
				return (FileGroup) base.Dispatcher.Invoke(new PageFactory(CreatePage), null);
			}
			return new FileGroup();
		}
		
		/// <summary>
		/// Runs on the dispatcher thread. The page is numbered by its position in groups, and the
		/// sort direction is ascending while IsLoading is set.
		/// </summary>
		private void AddPage(FileGroup page)
		{
			if (!base.Dispatcher.CheckAccess())
			{
				base.Dispatcher.Invoke(new PageHandler(AddPage), new object[] { page });
				return;
			}

			
				page.PageCount = groups.Count;
				
				
				page.Level = RootCount;
				page.SortOrders[RootCount] =
				IsLoading ? FileGroup.SortDirection.Ascending : FileGroup.SortDirection.Descending;

				page.Selection = selection;
				page.Document = this;
				page.Items = new ObservableCollection<StoreItem>();
				
				groups.Add(page);
		}
		
		/// <summary>
		/// Fills a page made by LoadMorePages from its Records, once only: IsLoaded is set first,
		/// so later calls return at once, even if Records was null. Items follow the same
		/// pinned-cache and hidden rules as LoadNextPages. FirstItem and LastItem come from the
		/// resulting list, and page 0 takes in looseItems.
		/// </summary>
		public void AddPage(IPageSource page)
		{
			if (page.IsLoaded)
				return;
				
			var group = page as FileGroup;
			group.IsLoaded = true;

			List<DirectoryEntity> entities = new List<DirectoryEntity>();
			
			if (group.Records == null)
				return;
			
			foreach (DirectoryRecord2 i in group.Records)
				entities.Add((DirectoryEntity) i);
			
			foreach (DirectoryEntity entity in entities)
			{
				StoreItem item;
				
				if (entity.IsPinned)
				{
					if (criteriaCache.TryGetValue(entity.Label.ToString(),
					out item))
						item.Entity = entity;
					else
					{
						item = new StoreItem(entity);
						criteriaCache.Add(entity.Label.ToString(), item);
					}
				}
				else
					item = new StoreItem(entity);
				

				item.page = group;
				item.Source = Source3;

				if (item.IsHidden == false)
					group.Items.Add(item);
			}
			
			if (group.Items.Count > 0)
			{
				group.FirstItem = group.Items[0];
				group.LastItem = group.Items[
				group.Items.Count - 1];
			}

			if (group.PageCount == 0 && looseItems != null)
			{
				group.ExtraItems = looseItems;
				foreach (var i in looseItems)
				{
					if (i.IsHidden == false && !group.Items.Contains(i))
						group.Items.Add(i);
				}
			}
		}

		/// <summary>
		/// Sets the item's Entity to the directory found for the label, if any, and its Source;
		/// nothing happens when Source3 is null, and criteriaCache is not touched.
		/// </summary>
		public void BindItemEntry(StoreItem item, string label)
		{
            var source = Source3;
            if (source != null)
            {
			    var d = source.FindDirectory(label);
			    if (d != null)
                    item.Entity = d;

			    item.Source = source;
            }
		}
		
		/// <summary>
		/// Returns the StoreItem cached for the found directory's label with its Entity refreshed,
		/// or a new item that is then cached; null when Source3 is missing or no directory matches.
		/// </summary>
		public StoreItem FindItem7(string label)
		{
            var source = Source3;
            
            if (source == null)
                return null;
            
			var d = source.FindDirectory(label);
			if (d != null)
			{
				StoreItem item;
				
				if (criteriaCache.TryGetValue(d.Label.ToString(), out item))
					item.Entity = d;
	            else
				{
					item = new StoreItem(d);
					criteriaCache.Add(d.Label.ToString(), item);
				}
				
				item.Source = source;
				return item;
			}
			
            return null;
		}

		public void SetAutoSave(bool autoSave)
		{
			// Emptying the cache means pinned entities get new StoreItem objects on the next load.
			criteriaCache.Clear();
		}
		
		/// <summary>
		/// Reacts to one property name only and runs again on the dispatcher thread when needed.
		/// Each record is wrapped as modified, the static AnyModified flag is set, and a non-empty
		/// batch goes to TaskTree.UpdateItems.
		/// </summary>
		private void OnEntriesChanged(RecordBase sender,
		List<ApplicationRecord> records, string propertyName)
		{
			if (propertyName != "__481689859")
				return;

			if (!base.Dispatcher.CheckAccess())
			{
				base.Dispatcher.Invoke(new ListLoadedHandler<ApplicationRecord>(OnEntriesChanged),
				new object[] { sender, records, propertyName });
				return;
			}
			
			List<FileChangeWrapper> changes = new List<FileChangeWrapper>();
			foreach (var t in records)
			{
				var change = new FileChangeWrapper(t);
				change.IsModified = true;
				FileChangeWrapper.AnyModified = true;
				changes.Add(change);
			}
			
			if (changes.Count > 0)
			FileSystemSyncView.TaskTree.UpdateItems(changes.ToArray());
		}
		
		private void OnEntriesChangedRef(RecordBase sender, ref List<ApplicationRecord> records, string propertyName)
		{
			if (propertyName != "__481689859")
				return;
		}
	#endregion
	}
}
