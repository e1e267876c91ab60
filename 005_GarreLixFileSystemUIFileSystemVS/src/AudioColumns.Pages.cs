/*
 * Pages records from DataQuery into SortableItemList2 pages kept in groups, and keeps a sliding
 * window of those pages in matchGroups for display. Records are wrapped in ListItem objects;
 * pinned records are cached in itemsByKey under their label text, so a pinned record keeps one
 * wrapper across reloads. Items added while no page is open wait in pendingAdds until the first
 * loaded page or the next OpenPage takes them in. Reload must run first, because it sets
 * PageCount, which the page loaders treat as their stop condition. Methods that touch the
 * collections re-invoke themselves on the Dispatcher thread when called from elsewhere.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using GarreLix.FileSystem.Data.FileSystemVShellDB;
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using System.Windows;
	
	public partial class AudioColumns : DependencyObject, IPagedDocument {
		
		/// <summary>
		/// Undoes a selection pass: every item queued by SelectItem has IsDeleted cleared, and
		/// every item that is not marked is dropped from pendingAdds and from each page's
		/// SecondarySortedItems.
		/// </summary>
		public void ResetSelection(bool keepSelection) {
			// Nothing is reset when the sync view is initialized but the query has no backing
			// source.
			if (FileSystemSyncView.IsInitialized && !DataQuery.HasBackingSource)return;
			if (pendingItems != null) {
				foreach (ListItem pending in pendingItems) {
					pending.IsDeleted = false;
				}
				pendingItems = null;
			}
			ListItem[] unmarked;
			ListItem current;
			if (pendingAdds != null) {
				// The unmarked items are copied to an array first, because removing items from a
				// collection while enumerating it would throw.
				unmarked = pendingAdds.Where((ListItem candidate) => !candidate.IsMarked).ToArray();
				foreach (ListItem item in unmarked) {
					current = item;
					pendingAdds.Remove(current);
				}
			}
			foreach (SortableItemList2 page in groups) {
				if (page.SecondarySortedItems == null || page.SecondarySortedItems.Count == 0) {
				continue;
				}
				unmarked = page.SecondarySortedItems.Where((ListItem candidate) => !candidate.IsMarked).ToArray();
				foreach (ListItem item in unmarked) {
					current = item;
					page.SecondarySortedItems.Remove(current);
				}
			}
			// This flag is static, so clearing it here affects every instance, the same way
			// LoadRecords sets it for every instance.
			ListItem.HasModifications = false;
		}
		/// <summary>
		/// True if pendingAdds has an item or any page has a non-empty SecondarySortedItems; pages
		/// whose list is null or empty are skipped.
		/// </summary>
		public bool HasItems {
			get {
				if (pendingAdds != null && pendingAdds.Count > 0)return true;
					foreach (SortableItemList2 page in groups) {
						if (page.SecondarySortedItems == null || page.SecondarySortedItems.Count == 0) { continue; }
					return true;
				}
				return false;
			}
		}
		public ListItem[] CollectItems() {
			List<ListItem> result = new List<ListItem>();
			foreach (SortableItemList2 page in groups) {
				if (page.SecondarySortedItems == null)continue;
				foreach (ListItem secondary in page.SecondarySortedItems) {
					ListItem current = secondary;
					// The first page can use pendingAdds itself as its SecondarySortedItems, so
					// pending items are skipped here and added once at the end.
					if (pendingAdds == null || !pendingAdds.Contains(current))result.Add(current);
				}
			}
			if (pendingAdds != null) {
				foreach (ListItem pending in pendingAdds) {
					ListItem current = pending;
					result.Add(current);
				}
			}
			return result.ToArray();
		}
		/// <summary>
		/// Unpinned items are added to pendingAdds when no page is open, or to the open page's
		/// Items, and only when the matcher finds no existing match. Pinned items go through
		/// itemsByKey instead: a new label is registered, and a known label only has its Entity
		/// replaced.
		/// </summary>
		public void AddSelectedItems(ListItem [] items) {
			ListItem existing;
			if (OpenPage == null) {
				Func<ListItem, bool> matchesTarget = null;
				ItemTargetMatcherA matcher = new ItemTargetMatcherA();
				foreach (ListItem item in items) {
					matcher.Target = item;
					if (pendingAdds == null)pendingAdds = new ObservableCollection<ListItem>();
					if (matcher.Target.IsPinned == false) {
						ObservableCollection<ListItem> candidates = pendingAdds;
						// The delegate is built once but bound to the matcher instance, so each
						// call compares against whatever Target holds in the current iteration.
						if (matchesTarget == null)matchesTarget = new Func<ListItem, bool>(matcher.MatchesTarget);
						if (candidates.Where(matchesTarget).Count() == 0) {
							matcher.Target.Owner = DataQuery;
							pendingAdds.Add(matcher.Target);
						}
					}
				else {
					// With no open page, a new pinned item is only registered in itemsByKey and is
					// not put into any collection.
					if (!itemsByKey.TryGetValue(matcher.Target.Label.ToString(), out existing))itemsByKey.Add(matcher.Target.Label.ToString(), matcher.Target);
					else existing.Entity = matcher.Target.Entity;
				}
				}
			}
			else {
				Func<ListItem, bool> matchesTarget = null;
				ItemTargetMatcherB matcher = new ItemTargetMatcherB();
				foreach (ListItem item in
					  items) {
					matcher.Target = item;
					if (OpenPage.Items == null)OpenPage.Items = new ObservableCollection<ListItem>();
					if (matcher.Target.IsPinned == false) {
						ObservableCollection<ListItem> candidates = OpenPage.Items;
						if (matchesTarget == null)matchesTarget = new Func<ListItem, bool>(matcher.MatchesTarget);
						if (candidates.Where(matchesTarget).Count() == 0) {
							matcher.Target.Owner = DataQuery;
							OpenPage.Items.Add(matcher.Target);
						}
					}
					else {
						// With a page open, a new pinned item is registered and also shown on that
						// page; a known label only gets the new Entity.
						if (!itemsByKey.TryGetValue(matcher.Target.Label.ToString(), out existing)) {
							itemsByKey.Add(matcher.Target.Label.ToString(), matcher.Target);
							OpenPage.Items.Add(matcher.Target);
						}
						else existing.Entity = matcher.Target.Entity;
					}
				}
			}
		}
		/// <summary>
		/// Puts each item into itemsByKey, replacing any earlier wrapper under the same label, and
		/// sets its owner. It then reports added, modified or deleted records to every attached
		/// PageHost observer.
		/// </summary>
		public void RefreshItems(ListItem [] items) {
			foreach (ListItem item in items) {
				FileRecord22 record = item.Entity;
				// The key comes from the item's Entity label, so the item must have an Entity.
				if (itemsByKey.ContainsKey(record.Label.ToString()))itemsByKey[record.Label.ToString()] = item;
				else itemsByKey.Add(record.Label.ToString(), item);
				item.Owner = this.DataQuery;
				bool isAdded = item.Record.ChangeState == ChangeKind.Added;
				bool isModified = item.Record.ChangeState == ChangeKind.Modified;
				bool isDeleted = item.Record.ChangeState == ChangeKind.Deleted;
				if (
				isAdded || isModified || isDeleted) {
					// Observers are held by weak references, so hosts that were collected are
					// skipped rather than kept alive.
					foreach (WeakReference reference in Observers) {
						if (reference.IsAlive == false || reference.Target == null) { continue; }
						PageHost host = reference.Target as PageHost;
						if (host != null && host.IsAttached) {
							if (isAdded || isModified) {
								// Added and modified items update the host's open page, and only
								// when that page is attached; deleted items are removed through
								// the host itself.
								if (host.OpenPage != null && host.OpenPage.IsAttached)host.OpenPage.UpdateItem(item, isAdded, isModified);
							}
							else host.RemoveItem(item);
						}
					}
				}
			}
		}
		public bool HasPendingChanges {
			get {
				return pendingItems != null && pendingItems.Count > 0;
			}
		}
		/// <summary>
		/// Queues the item in pendingItems; a marked item is also flagged deleted, which
		/// ResetSelection later undoes.
		/// </summary>
		public void SelectItem(ListItem Item) {
			if (Item.IsMarked)Item.IsDeleted = true;
			if (pendingItems == null)pendingItems = new ObservableCollection<ListItem>();
			pendingItems.Add(Item);
		}
		#region ----------- DataGrid Controls targeted performance Code ----------
		/// <summary>
		/// Takes changed records from any thread and handles them on the dispatcher thread.
		/// </summary>
		public void LoadRecords(RecordBase [] records) {
			if (!Dispatcher.CheckAccess()) {
				Dispatcher.Invoke(new Action<RecordBase []>(LoadRecords), new object[] { records
						});
				return;
			}
			List<ListItem> changedItems = new List<ListItem>();
			// Each element must be an AudioRecordAlt, because the foreach casts it to that type.
			foreach (AudioRecordAlt record in
				records) {
				ListItem item;
				// Added records get a new wrapper; other records are only handled if a wrapper is
				// already cached under their label, and are otherwise ignored.
				if (record.ChangeState == ChangeKind.Added)item = WrapEntry(record); else {
					if (!itemsByKey.TryGetValue(record.Label.ToString(), out item))continue;
				}
				item.IsModified = true;
				ListItem.HasModifications = true;
				changedItems.Add(item);
			}
			RefreshItems(changedItems.ToArray());
		}
		#endregion
		public string Title {
			get {
				return DataQuery.predicateKey;
			}
			set {
				this.DataQuery.predicateKey = value;
			}
		}
		/// <summary>
		/// Setting a filter reloads with it; setting null reloads without a filter and also clears
		/// Title.
		/// </summary>
		public FilterExpression Mode {
			get {
				return CurrentFolder;
			}
			set {
				CurrentFolder = value;
				if (value!=null) {
					Reload(CurrentFolder);
				}
				else {
					Reload(null);
					Title = "";
				}
			}
		}
		/// <summary>
		/// Each set converts the filter to predicate text and appends it to Title17. The first
		/// predicate is stored as is; later ones are joined to the existing text through the
		/// AndOperator format, so repeated sets build up a combined condition.
		/// </summary>
		public static FilterExpression ActiveFolder {
			get {
				return activeFolder;
			}
			set {
				activeFolder = value;
				string predicate = null;
				predicate = ItemKeyHelper<AudioRecordAlt>.CombinePredicate(value);
				if (string.IsNullOrEmpty(Title17))Title17 = predicate;
				else {
					AndOperator andOperator = new AndOperator();
					Title17 = string.Format(andOperator.Format, Title17, predicate);
				}
			}
		}
		/// <summary>
		/// Static storage, so every instance reads and writes the same predicate text.
		/// </summary>
		public static string Title17 {
			get {
				return emptyText;
			}
			set {
				emptyText = value;
			}
		}
		public string GetKeyFor(FilterExpression filter) {
			// The stored text is cleared first, so the key holds only this filter.
			Title17 = null;
			ActiveFolder = filter;
			return Title17;
		}
		/// <summary>
		/// Always returns null.
		/// </summary>
		public FileNode FindItem(string path) {
			return null;
		}
		public void Reload() {
			Reload(CurrentFolder);
		}
		/// <summary>
		/// Rebuilds paging for a filter. Pages are cleared, the filter is applied to the query, and
		/// the page count is computed from the item count, using CurrentPageIndex as the page size.
		/// </summary>
		public void Reload(FilterExpression filter) {
			ResetPages();
			DataQuery.ApplyTerm(filter);
			totalCount = DataQuery.CountItems();
			int count = totalCount;
			// With no filter and no items, an empty placeholder page is added and the count is
			// raised to 1, so the page count comes out as 1 instead of 0.
			if (filter == null && totalCount == 0) {
				SortableItemList2 page = new SortableItemList2();
				page.PageCount = 0;
				groups.Add(page);
				page.Items = new ObservableCollection<ListItem>();
				page.PrimarySortedItems = new ObservableCollection<ListItem>();
				count = 1;
			}
			hasMorePages = CurrentPageIndex >= count;
			// Ceiling division: 25 items with a page size of 10 give 2 plus 1 for the remainder,
			// so 3 pages.
			SetValue(PageCountProperty, (count / CurrentPageIndex) + (count % CurrentPageIndex > 0 ? 1 : 0));}
		public void ApplyFolder() {
			DataQuery.ApplyTerm(CurrentFolder);
		}
		public void ResetPages() {
			// The pages are rebuilt, but while the sync view is not initialized, unpinned items
			// that no page load brought in (added ones, which the reload does not read again)
			// are first carried into pendingAdds so they survive. Items not carried over have
			// their Record dropped. This must run before groups.Clear, or the items are lost.
			SortableItemList2.Reset();
			if (FileSystemSyncView.IsInitialized == false) {
				if (pendingAdds == null)pendingAdds = new ObservableCollection<ListItem>();
				else if (groups.Any(p => p.Items.Count > 0)) pendingAdds.Clear();
				ListItem[] unpinned;
				ListItem current;
				foreach (SortableItemList2 page in groups) {
					unpinned = page.Items.Where((ListItem candidate) => candidate.IsPinned == false && candidate.page == null).ToArray();
					foreach (ListItem item in unpinned) {
						current = item;
						if (!pendingAdds.Contains(current))pendingAdds.Add(current);
					}
					foreach (ListItem pageItem in page.Items) {
						current = pageItem;
						if (!pendingAdds.Contains(current))current.Entity = null;
					}
				}
			}
			groups.Clear();
			endOfSource = false;
			if (matchGroups != null)matchGroups.Clear();
			currentGroup = null;
		}
		public IPageSource GetPage(int index) {
			return Groups[
			index];
		}
		/// <summary>
		/// Opening a page moves every pending item into that page's Items, skipping items already
		/// present, and then drops pendingAdds. It also applies the current sort column to the
		/// page.
		/// </summary>
		public SortableItemList2 OpenPage {
			get {
				return currentGroup;
			}
			set {
				currentGroup = value;
				if (value != null) {
					if (pendingAdds != null) {
						foreach (ListItem item in pendingAdds) {
							if (value.Items.Contains(item) == false)value.Items.Add(item);
						}
						pendingAdds = null;
					}
					value.SortColumnIndex = ColumnIndex;
				}
			}
		}
		/// <summary>
		/// Returns the same page as OpenPage.
		/// </summary>
		public IPageSource LastPage {
			get {
				return currentGroup;
			}
		}
		/// <summary>
		/// A record that is not an AudioRecordAlt is passed on as null.
		/// </summary>
		public void AddItemRecord(ListItem item) {
			DataQuery.AddToEntitySet(
			  item.Record as AudioRecordAlt);
		}
		public void RemoveItemRecord(ListItem item) {
			DataQuery.RemoveFromEntitySet(
			  item.Record as AudioRecordAlt);
		}
		/// <summary>
		/// Loads all remaining pages with their items, then returns the items of every page in
		/// order. Returns an empty array when there is no source at all, and null if a page load
		/// reports that the query could not be read.
		/// </summary>
		public IDocumentEntity[] GetDocuments() {
			if (source == null && recordItems == null)return new IDocumentEntity[0];
				List<ListItem> result = new List<ListItem>();
				bool loaded = true;
				while (endOfSource == false && loaded) endOfSource = !LoadNextPage(out loaded);
				if (loaded) {
					foreach (SortableItemList2 page in groups)result.AddRange(page.Items);
					return result.ToArray();
				}
				return null;
		}
		public IEnumerable<ListItem> AllItems {
			get {
				foreach (SortableItemList2 page in groups)
					foreach (ListItem item in page.Items)
						yield return item;
			}
		}
		/// <summary>
		/// Like GetDocuments, but pages are only counted and registered, not filled;
		/// AddPage(IPageSource) fills each one later.
		/// </summary>
		public IPageSource[] GetAllPages() {
			if (source == null && recordItems == null)return new IPageSource[0];
				List<SortableItemList2> result = new List<SortableItemList2>();
				bool loaded = true;
				while (endOfSource == false && loaded) endOfSource = !LoadNextPageLight(out loaded);
				if (loaded) {
					foreach (SortableItemList2 page in groups)result.Add(page);
					return result.ToArray();
				}
				return null;
		}
		/// <summary>
		/// Moves the window forward by PageSize pages and returns the pages now in it, or null if
		/// loading failed.
		/// </summary>
		public IPageSource[] ReadPageWindow() {
			if (source == null && recordItems == null)return new IPageSource[0];
				bool loaded;
				ShiftWindowLocked(PageSize, out loaded);
				if (loaded) {
					List<SortableItemList2> result = new List<SortableItemList2>();
					foreach (SortableItemList2 page in MatchGroups)result.Add(page);
					return result.ToArray();
				}
				return null;
		}
		/// <summary>
		/// Moves the window forward or back by count pages and returns how far it moved. Going
		/// forward, if the window holds pages 0 to 2 and count is 3, start is 3. Pages are loaded
		/// until at least 6 exist, then pages 3, 4 and 5 are appended. Pages are dropped from the
		/// front until only 3 remain.
		/// </summary>
		public int ShiftWindow(int count, out bool loaded) {
			loaded = true;
			if (count == 0)return 0;
			int start;
			int index;
			if (count > 0) {
				start = GetNextIndex();
				while (start + count > groups.Count && endOfSource == false && loaded)endOfSource = !LoadNextPage(out loaded);
				if (!loaded)return 0;
				// If the source ends early, the move is cut to the pages that exist.
				if (start + count > groups.Count)count = groups.Count - start;
				for (index = start; index < start + count; index++)matchGroups.Add(groups[index]);
				while (count > 0 && matchGroups.Count > count)matchGroups.RemoveAt(0);
				if (groups.Count == 0) {
					SortableItemList2 page = new SortableItemList2();
					page.PageCount = 0;
					groups.Add(page);
					page.Items = new ObservableCollection<ListItem>();
					page.PrimarySortedItems = new ObservableCollection<ListItem>();
					matchGroups.Add(page);
				}
				return count;
			}
			else {
				// Going back: if the window holds pages 3 to 5 and count is -2, pages 2 and then 1
				// are inserted at the front. The window is then trimmed from the end to pageSize
				// pages. The move can never go below page 0.
				int backCount = -count;
				// PageCount holds a page's position in groups, set when the page is created.
				start = matchGroups[0].PageCount;
				if (backCount > start)backCount = start;
				for (index = start - 1; index >= start - backCount; index--)matchGroups.Insert(0, groups[index]);
				while (matchGroups.Count > pageSize)matchGroups.RemoveAt(pageSize);
				return -backCount;
			}
		}
		public int ShiftWindowLocked(int count, out bool loaded) {
			loaded = true;
			if (count == 0)return 0;
			// Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
			if (!Dispatcher.CheckAccess()) {
				bool done = true;
				// An out parameter cannot be captured by a lambda, so a local flag carries the
				// load result back from the dispatcher call.
				int moved = (int)Dispatcher.Invoke(new Func<int>(() => ShiftWindowLocked(count, out done)));
				loaded = done;
				return moved;
			}
			int start;
			int index;
			// Same moves as ShiftWindow, but pages are loaded without items and appended through
			// LoadRange, with the window changed inside the lock.
			lock (this) {
				if (count > 0) {
					start = GetNextIndex();
					while (start + count > groups.Count && endOfSource == false && loaded)endOfSource = !LoadNextPageLight(out loaded);
					if (!loaded)return 0;
					if (start + count > groups.Count)count = groups.Count - start;
					LoadRange(start, count);
					return count;
				}
				else {
					int backCount = -count;
					start = matchGroups[0].PageCount;
					if (backCount > start)backCount = start;
					for (index = start - 1; index >= start - backCount; index--)matchGroups.Insert(0, groups[index]);
					while (matchGroups.Count > pageSize)matchGroups.RemoveAt(pageSize);
					return -backCount;
				}
			}
		}
		/// <summary>
		/// Returns the groups index just after the last page in the window, or 0 when the window is
		/// empty, creating the window collection on first use.
		/// </summary>
		private
		int GetNextIndex() {
			if (!Dispatcher.CheckAccess()) {
				return (int) Dispatcher.Invoke(new CountProvider(GetNextIndex));
			}
			int count = 0;
			if (matchGroups == null)matchGroups = new ObservableCollection<SortableItemList2>();
			else if (matchGroups.Count > 0)count = matchGroups[matchGroups.Count - 1].PageCount + 1;
			return
			  count;
		}
		/// <summary>
		/// Appends pages start to start+count-1 to the window, trims it from the front to count
		/// pages, and adds an empty placeholder page when no pages exist at all.
		/// </summary>
		private
		void LoadRange(int start, int count) {
			if (!Dispatcher.CheckAccess()) {
				Dispatcher.Invoke(new IndexRangeAction(LoadRange), new object[] { start, count
						});
				return;
			}
			for (int index = start; index < start + count; index++)
				matchGroups.Add(groups[index]);
			while (count > 0 && matchGroups.Count > count)matchGroups.RemoveAt(0);
			if (groups.Count == 0) {
				SortableItemList2 page = new SortableItemList2();
				page.PageCount = 0;
				groups.Add(page);
				page.Items = new ObservableCollection<ListItem>();
				page.PrimarySortedItems = new ObservableCollection<ListItem>();
				matchGroups.Add(page);
			}
		}
		/// <summary>
		/// Reads up to maxPageLoads pages after the last loaded page, building full items for each.
		/// Returns true when more pages may remain; loaded is false when the query could not be
		/// read.
		/// </summary>
		private
		bool LoadNextPage(out bool loaded) {
			loaded = true;
			// A DataQuery is only required once the sync view is initialized.
			bool ready = FileSystemSyncView.IsInitialized ? DataQuery != null : true;
			if (!ready)return false;
			// Stops when the number of loaded pages reaches the count computed by Reload.
			if (groups.Count == PageCount)return false;
			FileRecord22 lastRecord = null;
			// Each page stores its last record as Source, so the next query resumes after it.
			if (groups != null && groups.Count > 0)lastRecord = groups[groups.Count - 1].Source;
			int attempt;
			for (attempt = 0; attempt < maxPageLoads; attempt++) {
				List<FileRecord22> records = new List<FileRecord22>();
				IEnumerable<AudioRecordAlt> query = DataQuery.EnumerateItems(lastRecord, out loaded);
				// Returns true with loaded false, which makes the calling loops stop without
				// marking the end of the source.
				if (!loaded)return true;
				query = query.Take(CurrentPageIndex);
				foreach (AudioRecordAlt record in
					query)
					records.Add(record);
				if (records.Count == 0)return false;
				SortableItemList2 page = new SortableItemList2();
				page.IsLoaded = true;
				page.PageCount = groups.Count;
				lastRecord = records[records.Count -
				  1];
				page.SortColumnIndex = ColumnIndex;
				// The page's earlier sort direction for the current column is ascending while
				// IsBusy is set, and descending otherwise.
				page.previousSortOrders[ColumnIndex] = IsBusy ? SortableItemList2.SortDirection.Ascending : SortableItemList2.SortDirection.Descending;
				page.ItemAdded = Options;
				page.ActiveFilter = this;
				// These are new wrappers built from the first and last records, separate from the
				// wrappers placed in Items.
				page.LastSelectedItem = WrapEntry(lastRecord);
				page.FocusedItem = WrapEntry(records[0]);
				page.Items = new ObservableCollection<ListItem>();
				foreach (FileRecord22 record in
					records) {
					ListItem item;
					// Pinned records reuse the cached wrapper and only get the new record, so they
					// keep the same wrapper across loads; unpinned records always get a new
					// wrapper.
					if (((RecordBase)record).IsPinned) {
						if (itemsByKey.TryGetValue(record.Label.ToString(), out item)) item.Entity = record;
						else {
							item = WrapEntry(record);
							itemsByKey.Add(record.Label.ToString(), item);
						}
					}
					else item = WrapEntry(record);
					item.page = page;
					item.Owner = DataQuery;
					if (item.IsDeleted == false) {
						page.Items.Add(item);
					}
				}
				// The first page shows the pending items as its secondary list and adds any that
				// are not deleted and not yet in its Items.
				if (page.PageCount == 0 && pendingAdds != null) {
					page.SecondarySortedItems = pendingAdds;
					foreach (ListItem pending in
						pendingAdds) {
						var item = pending;
						if (item.IsDeleted == false && !page.Items.Contains(item)) page.Items.Add(item);
					}
				}
				groups.Add(page);
				page.Source = lastRecord;
				// A full page (at least maxPageCount records) leads to another read. A shorter
				// page ends the source: for example, with maxPageCount 50, a page of 50 continues
				// and a page of 30 returns false.
				if (records.Count >= maxPageCount)continue;
				return false;
			}
			// After maxPageLoads full pages, more may remain only while fewer pages than
			// expectedTotal exist.
			if (attempt == maxPageLoads && groups.Count < expectedTotal)return true;
			return false;
		}
		/// <summary>
		/// Same paging as LoadNextPage, but each page only keeps its query and last record. Its
		/// items are built later by AddPage(IPageSource).
		/// </summary>
		private bool LoadNextPageLight(out bool loaded) {
			loaded = true;
			bool ready = FileSystemSyncView.IsInitialized ? DataQuery != null : true;
			if (!ready)return false;
			if (groups.Count == PageCount)return false;
			FileRecord22 lastRecord = null;
			if (groups != null && groups.Count > 0)lastRecord = groups[groups.Count - 1].Source;
			int attempt;
			for (attempt = 0; attempt < maxPageLoads; attempt++) {
				int recordCount = 0;
				SortableItemList2 page = CreatePage();
				IEnumerable<AudioRecordAlt> query = DataQuery.EnumerateItems(lastRecord, out loaded);
				if (!loaded)return true;
				query = query.Take(CurrentPageIndex);
				// An empty query ends the source without adding a page.
				if (query.FirstOrDefault() == null)return false;
				// The page keeps the query itself rather than a list, so AddPage enumerates it
				// again when it fills the page.
				page.SourceRecords = query;
				foreach (AudioRecordAlt record in
					query) {
					lastRecord = record;
					recordCount++;
				}
				AddPage(page);
				page.Source = lastRecord;
				if (recordCount >= maxPageCount)continue;
				return false;
			}
			if (attempt == maxPageLoads && groups.Count < expectedTotal)return true;
			return false;
		}
		/// <summary>
		/// Creates the page on the dispatcher thread, where the pages are also added.
		/// </summary>
		private
		SortableItemList2 CreatePage() {
			if (!Dispatcher.CheckAccess()) {
				return (SortableItemList2) Dispatcher.Invoke(new ItemGroupProducer(CreatePage));
			}
			return new SortableItemList2();
		}
		/// <summary>
		/// Gives the page its index, sort settings and an empty item list, then appends it to
		/// groups on the dispatcher thread.
		/// </summary>
		private
		void AddPage(SortableItemList2 page) {
			if (!Dispatcher.CheckAccess()) {
				Dispatcher.Invoke(new AddPageHandler(AddPage), new object[] { page
						});
				return;
			}
			page.PageCount = groups.Count;
			page.SortColumnIndex = ColumnIndex;
			page.previousSortOrders[ColumnIndex] = IsBusy ? SortableItemList2.SortDirection.Ascending : SortableItemList2.SortDirection.Descending;
			page.ItemAdded = Options;
			page.ActiveFilter = this;
			page.Items = new ObservableCollection<ListItem>();
			groups.Add(page);
		}
		/// <summary>
		/// Fills a page registered by LoadNextPageLight with wrappers for its stored records, in
		/// the same way LoadNextPage does. A page that is already loaded is left alone.
		/// </summary>
		public void AddPage(IPageSource page) {
			if (page.IsLoaded)return;
			SortableItemList2 itemPage = page as SortableItemList2;
			// The page counts as loaded even if it has no stored records and ends up empty.
			itemPage.IsLoaded = true;
			List<FileRecord22> records = new List<FileRecord22>();
			if (itemPage.SourceRecords == null)return;
			foreach (AudioRecordAlt record in itemPage.SourceRecords)records.Add(record);
			ListItem item;
			foreach (FileRecord22 record in records) {
				if (((RecordBase)record).IsPinned) {
					if (itemsByKey.TryGetValue(record.Label.ToString(), out item))item.Entity = record;
					else {
						item = WrapEntry(record);
						itemsByKey.Add(record.Label.ToString(), item);
					}
				}
				else item = WrapEntry(record);
				item.page = itemPage;
				item.Owner = DataQuery;
				if (item.IsDeleted == false)itemPage.Items.Add(item);
			}
			// Unlike LoadNextPage, the focused and last selected items are the wrappers actually
			// in Items.
			if (itemPage.Items.Count > 0) {
				itemPage.FocusedItem = itemPage.Items[0];
				itemPage.LastSelectedItem = itemPage.Items[itemPage.Items.Count - 1];
			}
			if (itemPage.PageCount == 0 && pendingAdds != null) {
				itemPage.SecondarySortedItems = pendingAdds;
				foreach (ListItem pending in pendingAdds) {
					item = pending;
					if (item.IsDeleted == false && !itemPage.Items.Contains(item))
						itemPage.Items.Add(item);
				}
			}
		}
		/// <summary>
		/// Creates a new wrapper on every call; only the callers that use itemsByKey share
		/// wrappers.
		/// </summary>
		public static ListItem WrapEntry(FileRecord22 record) {
			return new ListItem(record);
		}
		/// <summary>
		/// Attaches the record found under the label, if there is one; the owner is set whenever a
		/// query exists.
		/// </summary>
		public void BindItem(ListItem item, string label) {
			FilterBase query = DataQuery;
			if (query != null) {
				FileRecord22 record = query.ResolveItem(label);
				if (record != null)item.Entity = record;
				item.Owner = query;
			}
		}
		/// <summary>
		/// Looks up a record by label and returns its cached wrapper, updated with the record, or a
		/// newly registered one. Returns null when there is no query or no record. The cache key is
		/// the record's own label.
		/// </summary>
		public ListItem FindItem12(string label) {
			FilterBase query = DataQuery;
			if (query == null)return null;
			FileRecord22 record = query.ResolveItem(label);
			if (record != null) {
				ListItem item;
				if (itemsByKey.TryGetValue(record.Label.ToString(), out item))item.Entity = record;
				else {
					item = WrapEntry(record);
					itemsByKey.Add(record.Label.ToString(), item);
				}
				item.Owner = query;
				return item;
			}
			else return null;
		}
		/// <summary>
		/// Empties the wrapper cache, so records loaded afterwards get new wrappers.
		/// </summary>
		public void SetAutoSave(bool enabled) {
			itemsByKey.Clear();
		}
	}
}
