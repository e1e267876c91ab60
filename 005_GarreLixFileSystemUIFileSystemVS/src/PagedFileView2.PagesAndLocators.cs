using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GarreLix.FileSystem.Data;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;
using System.Linq.Expressions;
using System.Collections.ObjectModel;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	using FolderEntry = GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord2;
	/** <summary>
Paged data source for the file list views.
</summary> **/
	public partial class PagedFileView2 : DependencyObject, IPagedDocument {
		/** <summary>
Resets the loaded pages, applies a new filter and recalculates the number of pages.
</summary>
<param name="filter">Filter to apply.</param> **/
		public void ApplyFilter(FilterExpression filter) {
			ResetState();
			if (!FileSystemSyncView.IsInitialized) {
				AppRecords.SetFilter(filter);
				changeCount = AppRecords.CountMatches();
			} else {
				FileRecords.SetFilter(filter);
				changeCount = FileRecords.CountMatches();
			}
			int count = changeCount;
			// With no filter and no matches, one empty page is added and count is forced to 1, so
			// PageCount becomes 1 and there is still a page to show. A filter that matches nothing
			// leaves PageCount at 0.
			if (filter == null && changeCount == 0) {
				ItemCollectionModel emptyPage = new ItemCollectionModel();
				emptyPage.PageCount = 0;
				loadedPages.Add(emptyPage);
				emptyPage.Items = new ObservableCollection<FileItem9>();
				emptyPage.FilteredItems = new ObservableCollection<FileItem9>();
				count = 1;
			}
			// isFullPage is true when every match fits in a single page of size CurrentPageIndex.
			isFullPage = CurrentPageIndex >= count;
			// CurrentPageIndex is used as the page size here, the same value that bounds each page
			// through Take. The page count is the ceiling of count divided by that size. For
			// example, 25 matches at 10 per page gives 25 / 10 = 2, plus 1 for the remainder of 5,
			// so 3 pages.
			SetValue(PageCountProperty, count / CurrentPageIndex + (count % CurrentPageIndex > 0 ? 1 : 0));
		}

		/** <summary>
Applies the current filter again.
</summary> **/
		public void ReapplyFilter() {
			if (!FileSystemSyncView.IsInitialized)
				AppRecords.SetFilter(CurrentNode);
			else
				FileRecords.SetFilter(CurrentNode);
		}

		/** <summary>
Clears the loaded pages and keeps the unpinned items for the next load.
</summary> **/
		public void ResetState() {
			// Pending items are kept only when FileSystemSyncView is not initialized. Otherwise
			// pendingItems is left untouched.
			ItemCollectionModel.Reset();
			if (!FileSystemSyncView.IsInitialized) {
				if (pendingItems == null)
					pendingItems = new ObservableCollection<FileItem9>();
				else
					pendingItems.Clear();
				// The unpinned items of every page are gathered before any entity is cleared. The
				// second loop then clears only items that were not gathered, which are the pinned
				// ones. Pinned items are found again through itemsByKey and rebound on the next
				// load.
				foreach (ItemCollectionModel page in loadedPages) {
					// ToArray takes a snapshot, so pendingItems can be filled without enumerating
					// the page's live collection.
					FileItem9[] unpinned = page.Items.Where(item => !item.IsPinned).ToArray();
					foreach (FileItem9 item in unpinned) {
						if (!pendingItems.Contains(item))
							pendingItems.Add(item);
					}
					foreach (FileItem9 item in page.Items) {
						if (!pendingItems.Contains(item))
							item.Entity = null;
					}
				}
			}
			// Clearing isExhausted and the cached window lets the next Load call start again from
			// the first record.
			loadedPages.Clear();
			isExhausted = false;
			if (cachePages != null)
				cachePages.Clear();
			currentPage = null;
		}

		/** <summary>
Gets a page by its index.
</summary> **/
		public IPageSource GetPage(int index) {
			return Pages[index];
		}

		/** <summary>
Gets or sets the current page.
</summary> **/
		public ItemCollectionModel CurrentPage {
			get {
				return currentPage;
			}
			set {
				currentPage = value;
				if (value != null) {
					// Pending items are merged into the first page assigned and then dropped, so
					// they are added only once per reset.
					if (pendingItems != null) {
						foreach (FileItem9 item in pendingItems) {
							if (!value.Items.Contains(item))
								value.Items.Add(item);
						}
						pendingItems = null;
					}
					value.SortColumn = Level;
				}
			}
		}

		/** <summary>
Gets the last page that was shown.
</summary> **/
		public IPageSource LastPage {
			get {
				return currentPage;
			}
		}

		public void SelectEntry(FileItem9 item) {
			AppRecords.AddIfLoaded(item.Entity);
		}

		public void DeselectEntry(FileItem9 item) {
			AppRecords.RemoveIfLoaded(item.Entity);
		}

		/** <summary>
Loads all remaining pages and returns their items.
</summary>
<returns>The items, or null if the data could not be read.</returns> **/
		public IDocumentEntity[] GetDocuments() {
			if (localRecords == null && fileRowSource == null)
				return new IDocumentEntity[0];
			List<FileItem9> items = new List<FileItem9>();
			bool ok = true;
			while (!isExhausted && ok)
				isExhausted = !LoadNextBatch(out ok);
			if (!ok)
				return null;
			foreach (ItemCollectionModel page in loadedPages)
				items.AddRange(page.Items);
			return items.ToArray();
		}

		/** <summary>
Creates the placeholders of all remaining pages and returns all pages.
</summary>
<returns>The pages, or null if the data could not be read.</returns> **/
		public IPageSource[] GetAllPages() {
			if (localRecords == null && fileRowSource == null)
				return new IPageSource[0];
			List<ItemCollectionModel> pages = new List<ItemCollectionModel>();
			bool ok = true;
			while (!isExhausted && ok)
				isExhausted = !LoadNextPlaceholders(out ok);
			if (!ok)
				return null;
			foreach (ItemCollectionModel page in loadedPages)
				pages.Add(page);
			return pages.ToArray();
		}

		/** <summary>
Moves the page window to the page index and returns the visible pages.
</summary>
<returns>The visible pages, or null if the data could not be read.</returns> **/
		public IPageSource[] GetVisiblePages() {
			if (localRecords == null && fileRowSource == null)
				return new IPageSource[0];
			bool ok;
			ShiftPagesLocked(PageIndex, out ok);
			if (!ok)
				return null;
			List<ItemCollectionModel> pages = new List<ItemCollectionModel>();
			foreach (ItemCollectionModel page in SecondaryGroups)
				pages.Add(page);
			return pages.ToArray();
		}

		/** <summary>
Moves the cached page window forward or backward, loading pages as needed.
</summary>
<param name="count">Number of pages to move; negative moves backward.</param>
<param name="ok">False if the data could not be read.</param>
<returns>The number of pages actually moved.</returns> **/
		public int ShiftPages(int count, out bool ok) {
			ok = true;
			if (count == 0)
				return 0;
			if (count > 0) {
				// PageCount on a page holds its index. The window continues after the last cached
				// page, or starts at 0 when nothing is cached.
				int start = GetNextPageIndex();
				// Batches are loaded until the requested window fits or the source is exhausted. A
				// read failure stops the loop through ok rather than through isExhausted.
				while (start + count > loadedPages.Count && !isExhausted && ok)
					isExhausted = !LoadNextBatch(out ok);
				if (!ok)
					return 0;
				// The move is clipped to the pages that exist. For example, start 4, count 3 and 5
				// loaded pages gives a move of 1.
				if (start + count > loadedPages.Count)
					count = loadedPages.Count - start;
				for (int i = start; i < start + count; i++)
					cachePages.Add(loadedPages[i]);
				// The window keeps only the last count pages, so a forward move replaces the
				// earlier pages rather than growing the window.
				while (count > 0 && cachePages.Count > count)
					cachePages.RemoveAt(0);
				// When nothing loaded at all, one empty page with index 0 is added so the window
				// always has a page to show.
				if (loadedPages.Count == 0) {
					ItemCollectionModel emptyPage = new ItemCollectionModel();
					emptyPage.PageCount = 0;
					loadedPages.Add(emptyPage);
					emptyPage.Items = new ObservableCollection<FileItem9>();
					emptyPage.FilteredItems = new ObservableCollection<FileItem9>();
					cachePages.Add(emptyPage);
				}
				return count;
			}
			int back = -count;
			// Moving back is bounded by the index of the first cached page. For example, first = 3
			// and count = -5 gives back = 3, and pages 2, 1 and 0 are inserted at the front.
			int first = cachePages[0].PageCount;
			if (back > first)
				back = first;
			for (int i = first - 1; i >= first - back; i--)
				cachePages.Insert(0, loadedPages[i]);
			// After inserting at the front, pages past keepCount are trimmed from the end. The
			// window never exceeds keepCount here.
			while (cachePages.Count > keepCount)
				cachePages.RemoveAt(keepCount);
			return -back;
		}

		/** <summary>
Moves the cached page window under a lock, creating page placeholders as needed.
</summary>
<param name="count">Number of pages to move; negative moves backward.</param>
<param name="ok">False if the data could not be read.</param>
<returns>The number of pages actually moved.</returns> **/
		public int ShiftPagesLocked(int count, out bool ok) {
			ok = true;
			if (count == 0)
				return 0;
			// Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
			if (!Dispatcher.CheckAccess()) {
				bool done = true;
				int moved = (int)Dispatcher.Invoke(new Func<int>(() => ShiftPagesLocked(count, out done)));
				ok = done;
				return moved;
			}
			// The lock serializes moves of the window. Work that touches the bound collections is
			// still marshalled to the dispatcher by the helpers.
			lock (this) {
				if (count > 0) {
					int start = GetNextPageIndex();
					while (start + count > loadedPages.Count && !isExhausted && ok)
						isExhausted = !LoadNextPlaceholders(out ok);
					if (!ok)
						return 0;
					if (start + count > loadedPages.Count)
						count = loadedPages.Count - start;
					CopyPages(start, count);
					return count;
				}
				int back = -count;
				int first = cachePages[0].PageCount;
				if (back > first)
					back = first;
				for (int i = first - 1; i >= first - back; i--)
					cachePages.Insert(0, loadedPages[i]);
				while (cachePages.Count > keepCount)
					cachePages.RemoveAt(keepCount);
				return -back;
			}
		}

		private int GetNextPageIndex() {
			// cachePages is an ObservableCollection, so it is read and created on the dispatcher
			// thread. Calls from other threads block until that thread answers.
			if (!Dispatcher.CheckAccess())
				return (int)Dispatcher.Invoke(new CountProvider(GetNextPageIndex));
			int index = 0;
			if (cachePages == null)
				cachePages = new ObservableCollection<ItemCollectionModel>();
			else if (cachePages.Count > 0)
				index = cachePages[cachePages.Count - 1].PageCount + 1;
			return index;
		}

		private void CopyPages(int start, int count) {
			// Adding to cachePages on the dispatcher thread keeps change notifications on the UI
			// thread.
			if (!Dispatcher.CheckAccess()) {
				Dispatcher.Invoke(new DispatcherLoadDelegate(CopyPages), start, count);
				return;
			}
			for (int i = start; i < start + count; i++)
				cachePages.Add(loadedPages[i]);
			while (count > 0 && cachePages.Count > count)
				cachePages.RemoveAt(0);
			if (loadedPages.Count == 0) {
				ItemCollectionModel emptyPage = new ItemCollectionModel();
				emptyPage.PageCount = 0;
				loadedPages.Add(emptyPage);
				emptyPage.Items = new ObservableCollection<FileItem9>();
				emptyPage.FilteredItems = new ObservableCollection<FileItem9>();
				cachePages.Add(emptyPage);
			}
		}

		/** <summary>
Loads the next batch of pages together with their items.
</summary>
<param name="ok">False if the data could not be read.</param>
<returns>True if more pages may follow.</returns> **/
		private bool LoadNextBatch(out bool ok) {
			ok = true;
			if (FileSystemSyncView.IsInitialized && FileRecords == null || !FileSystemSyncView.IsInitialized && AppRecords == null)
				return false;
			// Once every page counted by the filter is loaded, nothing more is queried.
			if (loadedPages.Count == PageCount)
				return false;
			FileRecord2 last = null;
			if (loadedPages != null && loadedPages.Count > 0)
				last = loadedPages[loadedPages.Count - 1].DataSource;
			int batch = 0;
			while (batch < maxBatches) {
				List<FileRecord2> records = new List<FileRecord2>();
				if (!FileSystemSyncView.IsInitialized) {
					IEnumerable<FolderEntry> folders = AppRecords.QueryRecords(last, out ok);
					// A read failure returns true, so the return value alone does not end the
					// caller's loop. The caller must also check ok.
					if (!ok)
						return true;
					// Hidden records are dropped before Take, so a page holds up to
					// CurrentPageIndex visible records.
					folders = folders.Where(r => !((RecordBase)r).IsHidden).Take(CurrentPageIndex);
					foreach (FolderEntry folder in folders)
						records.Add(folder);
				} else {
					IEnumerable<FileEntry14> files = FileRecords.QueryRecords(last, out ok);
					if (!ok)
						return true;
					files = files.Where(r => !((RecordBase)r).IsHidden).Take(CurrentPageIndex);
					try {
						foreach (FileEntry14 file in files)
							records.Add(file);
					} catch {
						MessageBox.Show(StringResources.ForeignObjNullWarning);
					}
				}
				// An empty result means there are no more pages.
				if (records.Count == 0)
					return false;
				ItemCollectionModel page = new ItemCollectionModel();
				page.IsLoaded = true;
				page.PageCount = loadedPages.Count;
				last = records[records.Count - 1];
				page.SortColumn = Level;
				page.PreviousDirections[Level] = IsRefreshing ? ItemCollectionModel.SortDirection.Ascending : ItemCollectionModel.SortDirection.Descending;
				page.ItemAdded = Context;
				page.Host = this;
				page.FocusedItem = new FileItem9(last);
				page.AnchorItem = new FileItem9(records[0]);
				page.Items = new ObservableCollection<FileItem9>();
				FileItem9 item;
				foreach (FileRecord2 record in records) {
					if (((RecordBase)record).IsPinned) {
						// Pinned records share one wrapper per "Name2:Label" key. itemsByKey is
						// static, so the wrapper is reused across reloads and across all
						// instances.
						string key = record.Name2.ToString() + ":" + record.Label.ToString();
						if (itemsByKey.TryGetValue(key, out item)) {
							item.Entity = record;
						} else {
							item = new FileItem9(record);
							itemsByKey.Add(key, item);
						}
					} else
						item = new FileItem9(record);
					item.Page = page;
					if (!FileSystemSyncView.IsInitialized)
						item.Locator = AppRecords;
					else
						item.Locator = FileRecords;
					if (!item.IsHidden)
						page.Items.Add(item);
				}
				// Only the page with index 0 receives the pending items kept by ResetState.
				if (page.PageCount == 0 && pendingItems != null) {
					page.AlternateItems = pendingItems;
					foreach (FileItem9 pending in pendingItems) {
						if (!pending.IsHidden && !page.Items.Contains(pending))
							page.Items.Add(pending);
					}
				}
				loadedPages.Add(page);
				page.DataSource = last;
				batch++;
				// A page shorter than batchSize is taken as the last one.
				if (records.Count < batchSize)
					return false;
			}
			// The result is true only when the batch limit was reached and fewer than
			// lastPageCount pages are loaded.
			return batch == maxBatches && loadedPages.Count < lastPageCount;
		}

		/** <summary>
Creates the placeholders of the next batch of pages; their items are loaded later.
</summary>
<param name="ok">False if the data could not be read.</param>
<returns>True if more pages may follow.</returns> **/
		private bool LoadNextPlaceholders(out bool ok) {
			ok = true;
			if (FileSystemSyncView.IsInitialized && FileRecords == null || !FileSystemSyncView.IsInitialized && AppRecords == null)
				return false;
			if (loadedPages.Count == PageCount)
				return false;
			FileRecord2 last = null;
			if (loadedPages != null && loadedPages.Count > 0)
				last = loadedPages[loadedPages.Count - 1].DataSource;
			int batch = 0;
			while (batch < maxBatches) {
				int count = 0;
				ItemCollectionModel page = CreatePage();
				if (!FileSystemSyncView.IsInitialized) {
					IEnumerable<FolderEntry> folders = AppRecords.QueryRecords(last, out ok);
					if (!ok)
						return true;
					folders = folders.Where(r => !((RecordBase)r).IsHidden).Take(CurrentPageIndex);
					// FirstOrDefault, the counting loop and a later AddPage each enumerate the
					// same deferred query again.
					if (folders.FirstOrDefault() == null)
						return false;
					// The query is stored unevaluated. AddPage reads it when the page is shown.
					page.DetailRecords = folders;
					foreach (FolderEntry folder in folders) {
						last = folder;
						count++;
					}
				} else {
					IEnumerable<FileEntry14> files = FileRecords.QueryRecords(last, out ok);
					if (!ok)
						return true;
					files = files.Where(r => !((RecordBase)r).IsHidden).Take(CurrentPageIndex);
					if (files.FirstOrDefault() == null)
						return false;
					page.RelatedRecords = files;
					foreach (FileEntry14 file in files) {
						last = file;
						count++;
					}
				}
				// Registration and page creation run on the dispatcher thread because loadedPages
				// and the page's collections are bound to the UI.
				RegisterPage(page);
				page.DataSource = last;
				batch++;
				if (count < batchSize)
					return false;
			}
			return batch == maxBatches && loadedPages.Count < lastPageCount;
		}

		private ItemCollectionModel CreatePage() {
			if (!Dispatcher.CheckAccess())
				return (ItemCollectionModel)Dispatcher.Invoke(new DispatcherCreateDelegate(CreatePage));
			return new ItemCollectionModel();
		}

		private void RegisterPage(ItemCollectionModel page) {
			if (!Dispatcher.CheckAccess()) {
				Dispatcher.Invoke(new DispatcherRegisterDelegate(RegisterPage), page);
				return;
			}
			page.PageCount = loadedPages.Count;
			page.SortColumn = Level;
			page.PreviousDirections[Level] = IsRefreshing ? ItemCollectionModel.SortDirection.Ascending : ItemCollectionModel.SortDirection.Descending;
			page.ItemAdded = Context;
			page.Host = this;
			page.Items = new ObservableCollection<FileItem9>();
			loadedPages.Add(page);
		}

		/** <summary>
Loads the items of a page placeholder.
</summary>
<param name="page">The page to load.</param> **/
		public void AddPage(IPageSource page) {
			if (page.IsLoaded)
				return;
			ItemCollectionModel target = page as ItemCollectionModel;
			// IsLoaded is set before reading. A page with no stored query therefore stays marked
			// loaded and empty, and it is not retried.
			target.IsLoaded = true;
			List<FileRecord2> records = new List<FileRecord2>();
			if (!FileSystemSyncView.IsInitialized) {
				if (target.DetailRecords == null)
					return;
				foreach (FolderEntry folder in target.DetailRecords)
					records.Add(folder);
			} else {
				if (target.RelatedRecords == null)
					return;
				try {
					foreach (FileEntry14 file in target.RelatedRecords)
						records.Add(file);
				} catch {
					MessageBox.Show(StringResources.ForeignObjNullWarning);
				}
			}
			FileItem9 item;
			foreach (FileRecord2 record in records) {
				if (((RecordBase)record).IsPinned) {
					string key = record.Name2.ToString() + ":" + record.Label.ToString();
					if (itemsByKey.TryGetValue(key, out item)) {
						item.Entity = record;
					} else {
						item = new FileItem9(record);
						itemsByKey.Add(key, item);
					}
				} else
					item = new FileItem9(record);
				item.Page = target;
				if (!FileSystemSyncView.IsInitialized)
					item.Locator = AppRecords;
				else
					item.Locator = FileRecords;
				if (!item.IsHidden)
					target.Items.Add(item);
			}
			// Anchor and focus follow the first and last visible items. A page with no visible
			// items leaves them unchanged.
			if (target.Items.Count > 0) {
				target.AnchorItem = target.Items[0];
				target.FocusedItem = target.Items[target.Items.Count - 1];
			}
			// Pending items are merged only into page index 0, matching LoadNextBatch.
			if (target.PageCount == 0 && pendingItems != null) {
				target.AlternateItems = pendingItems;
				foreach (FileItem9 pending in pendingItems) {
					if (!pending.IsHidden && !target.Items.Contains(pending))
						target.Items.Add(pending);
				}
			}
		}

		/** <summary>
Binds an item to the record with the given name and label.
</summary> **/
		public void BindEntry(FileItem9 item, string name, string label) {
			RecordLocator locator = null;
			if (!FileSystemSyncView.IsInitialized)
				locator = AppRecords;
			else
				locator = FileRecords;
			// With no locator, the item keeps its entity and its locator is not changed.
			if (locator != null) {
				FileRecord2 record = locator.FindRecord(name, label);
				if (record != null)
					item.Entity = record;
				// The locator is set even when no record matches, and the item then keeps its
				// previous entity.
				item.Locator = locator;
			}
		}

		/** <summary>
Finds the item of the record with the given name and label.
</summary>
<returns>The item, or null if there is no such record.</returns> **/
		public FileItem9 FindEntry(string name, string label) {
			RecordLocator locator = null;
			if (!FileSystemSyncView.IsInitialized)
				locator = AppRecords;
			else
				locator = FileRecords;
			if (locator == null)
				return null;
			FileRecord2 record = locator.FindRecord(name, label);
			if (record == null)
				return null;
			FileItem9 item;
			// Found records share the same static key map as the pinned items in loaded pages, so
			// both paths return the same wrapper.
			string key = record.Name2.ToString() + ":" + record.Label.ToString();
			if (itemsByKey.TryGetValue(key, out item)) {
				item.Entity = record;
			} else {
				item = new FileItem9(record);
				itemsByKey.Add(key, item);
			}
			item.Locator = locator;
			return item;
		}

		public void SetAutoSave(bool enabled) {
			// The shared wrapper map is cleared whatever value is passed.
			itemsByKey.Clear();
		}

		public static readonly DependencyProperty PrefixProperty = DependencyProperty.Register("Prefix", typeof(string), typeof(PagedFileView2), new UIPropertyMetadata(null));
		public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(PagedFileView2), new UIPropertyMetadata(null));
		public static readonly DependencyProperty Title16Property = DependencyProperty.Register("Title16", typeof(string), typeof(PagedFileView2), new UIPropertyMetadata(null));
		/// <summary>
		/// Changes to the dependency property are copied into PageCount, which the loaders compare
		/// with loadedPages.Count.
		/// </summary>
		public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(PagedFileView2), new UIPropertyMetadata(0, (o, e) => {
			((PagedFileView2)o).PageCount = (int)e.NewValue;
		}));
		public static readonly DependencyProperty IsRefreshingProperty = DependencyProperty.Register("IsRefreshing", typeof(bool), typeof(PagedFileView2), new UIPropertyMetadata(true));

		public static readonly RoutedCommand FirstPageCommand = new RoutedCommand("FirstPageCommand", typeof(PagedFileView2));
		public static readonly RoutedCommand PreviousPageCommand = new RoutedCommand("PreviousPageCommand", typeof(PagedFileView2));
		public static readonly RoutedCommand NextPageCommand = new RoutedCommand("NextPageCommand", typeof(PagedFileView2));
		public static readonly RoutedCommand LastPageCommand = new RoutedCommand("LastPageCommand", typeof(PagedFileView2));
		public static readonly RoutedCommand RefreshCommand = new RoutedCommand("RefreshCommand", typeof(PagedFileView2));

		private static FilterExpression defaultFilter = null;
		private static Dictionary<string, FileItem9> itemsByKey = new Dictionary<string, FileItem9>();

		/**<summary>
Base of the data retrievers that look up records by name and label.
</summary>**/
		public abstract class RecordLocator : IQueryCopy {
			/** <summary>
Finds a record.
</summary>
<param name="name">Name of the record.</param>
<param name="label">Label of the record.</param>
<returns>The matching record.</returns> **/
			public abstract FileRecord2 FindRecord(string name, string label);

			/** <summary>
Gets the query key.
</summary> **/
			public override string Key {
				get {
					return "_1243372748";
				}
			}

			/** <summary>
Gets the query kind.
</summary> **/
			public override string Kind {
				get {
					return "_1243372748";
				}
			}
		}


		/** <summary>
Data retriever of child nodes.
</summary> **/
		public class ChildrenSource : IQueryCopy {
			/** <summary>
Gets the query key.
</summary> **/
			public override string Key {
				get {
					return "_1243372748";
				}
			}

			/** <summary>
Gets the query kind.
</summary> **/
			public override string Kind {
				get {
					return "_1243372748";
				}
			}

			/** <summary>
Child nodes have no filter of their own.
</summary>
<returns>Always null.</returns> **/
			public override FilterExpression CreateFilter() {
				return null;
			}


			/** <summary>
Child nodes.
</summary> **/
			private FileNode[] bindings = null;
			/** <summary>
Constructor.
</summary>
<param name="nodes">Child nodes.</param> **/
			public ChildrenSource(FileNode[] nodes) {
				bindings = nodes;
			}

			/** <summary>
Duplicate an instance with the same information.
</summary>
<returns>A separate instance with the same information.</returns> **/
			public override IQueryCopy Clone() {
				// The parameter is carried into the copy so that cached predicates still match it.
				return new ChildrenSource(bindings) {
					ParameterExpr = ParameterExpr
				};
			}

			/** <summary>
Returns the query expression for a name.
</summary>
<param name="item">The item.</param>
<param name="Name">Name to query.</param>
<param name="rowIndex">The row ordinal number, incremented by one.</param>
<param name="endOfSearch">The end-of-search flag.</param>
<param name="includeEmpty">Always true.</param>
<param name="ok">Always true.</param>
<returns>An empty string.</returns> **/
			public override string Match(RecordBase item, string Name, ref int rowIndex, ref bool endOfSearch, out bool includeEmpty, out bool ok) {
				ok = true;
				includeEmpty = true;
				// The row number advances even though this overload adds no query text.
				rowIndex++;
				return "";
			}

			/** <summary>
Returns the query expression of a node by delegating to its parent.
</summary>
<param name="item">The item.</param>
<param name="node">Node to query.</param>
<param name="rowIndex">The row ordinal number, incremented by one.</param>
<param name="endOfSearch">The end-of-search flag.</param>
<param name="includeEmpty">Whether to include keys of items without data.</param>
<param name="ok">False if the data could not be read.</param>
<returns>The query expression of the parent.</returns> **/
			public override string Match(RecordBase item, FileNode node, ref int rowIndex, ref bool endOfSearch, out bool includeEmpty, out bool ok) {
				// The row number advances for this node before the parent adds its own step.
				rowIndex++;
				return node.Parent.SortContext.Match(item, node.Parent, ref rowIndex, ref endOfSearch, out includeEmpty, out ok);
			}


			/** <summary>
Returns the query expression of a node by delegating to its parent.
</summary>
<param name="item">The item.</param>
<param name="node">Node to query.</param>
<param name="Prefix">Passed on to the parent.</param>
<param name="rowIndex">The row ordinal number, incremented by one.</param>
<param name="endOfSearch">The end-of-search flag.</param>
<param name="includeEmpty">Whether to include keys of items without data.</param>
<param name="ok">False if the data could not be read.</param>
<returns>The query expression of the parent.</returns> **/
			public override string Match(RecordBase item, FileNode node, bool Prefix, ref int rowIndex, ref bool endOfSearch, out bool includeEmpty, out bool ok) {
				rowIndex++;
				return node.Parent.SortContext.Match(item, node.Parent, Prefix, ref rowIndex, ref endOfSearch, out includeEmpty, out ok);
			}
		}



		/** <summary>
Record table page data retriever.
</summary> **/
		public abstract partial class QueryTable<ItemType> : PagedFileView2.RecordLocator where ItemType : FileRecord2 {
			/** <summary>
Gets the data source.
</summary> **/
			public System.Collections.Generic.IEnumerable<ItemType> Source = null;

			/** <summary>
Parameter expression used for combining filter queries.
</summary> **/
			protected System.Linq.Expressions.ParameterExpression Parameter = null;


			/** <summary>
Base filter, used only for internal queries.
</summary> **/
			protected FilterExpression BaseFilter = null;
			/** <summary>
Extra filter, used only for internal queries.
</summary> **/
			protected FilterExpression ExtraFilter = null;

			/** <summary>
Filter query expression
</summary> **/
			protected System.Linq.Expressions.Expression<System.Func<ItemType, bool>> PredicateExpression = null;

			/** <summary>
Predicate compiled from the filter query expression.
</summary> **/
			protected System.Func<ItemType, bool> Predicate = null;

			/** <summary>
Session key.
</summary> **/
			public string SourceKey = "";

			public QueryTable() {
			}


			/** <summary>
Builds the filter predicate for a record and compiles it, reusing a cached one when possible.
</summary>
<param name="record">Record to query from.</param>
<param name="keys">Key list.</param>
<param name="parameter">Parameter of the predicate.</param>
<param name="expression">Output, filter query expression.</param>
<param name="predicate">Output, compiled filter query expression.</param>
<param name="ok">False if the data could not be read.</param>
 **/
			protected virtual void BuildPredicate(FileRecord2 record, string[] keys, System.Linq.Expressions.ParameterExpression parameter, out System.Linq.Expressions.Expression<System.Func<ItemType, bool>> expression, out System.Func<ItemType, bool> predicate, out bool ok) {
				ok = true;

				expression = null; predicate = null;
				if (record != null) {
					string keyString = GetKeyString(record, keys, out ok);
					// If the key string cannot be read, the outputs stay null and ok is false.
					if (!ok) return;

					// The key joins name, label and key string. For example, name "a", label "b"
					// and key string "x" give "a_b_(x)".
					string cacheKey = record.Name2 + "_" + record.Label + "_(" + keyString + ")";

					// A cached predicate is reused only if it was built for the same parameter.
					System.Collections.ArrayList entry = null;
					// A cached entry is rebuilt when the stored parameter is a different instance,
					// because a compiled lambda is bound to its parameter.
					if (!CompiledFilters.TryGetValue(cacheKey, out entry) || (System.Linq.Expressions.ParameterExpression)entry[2] != parameter) {
						FilterExpression filter = this.CreateFilter();

						FilterExpression combined = ParseFilter(filter, keyString);

						// A predicate is built and cached only when ParseFilter returns the same
						// filter instance. Otherwise both outputs stay null.
						if (combined != null && filter == combined) {
							// The record is embedded as a constant, so each cached predicate
							// belongs to one record.
							System.Linq.Expressions.ConstantExpression constant = System.Linq.Expressions.Expression.Constant(record);

							string text;
							System.Linq.Expressions.Expression body = combined.ToExpression(parameter, constant, false, out text);

							// Build a filter query.
							expression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(body, parameter);

							// Compiles it.
							predicate = expression.Compile();

							// Store in buffer for future inquiries.
							if (entry == null) {
								entry = new System.Collections.ArrayList();
								// The entry layout is fixed: 0 holds the expression, 1 the
								// predicate and 2 the parameter. The lookup above reads those
								// slots.
								entry.Add(expression); entry.Add(predicate); entry.Add(parameter);
								CompiledFilters.Add(cacheKey, entry);
							} else {
								entry[0] = expression; entry[1] = predicate; entry[2] = parameter;
							}
						}
					} else {
						expression = entry[0] as System.Linq.Expressions.Expression<System.Func<ItemType, bool>>;
						predicate = entry[1] as System.Func<ItemType, bool>;
					}
				}
			}


			/** <summary>
Queries the records that follow a record.
</summary>
<param name="record">Record to continue from.</param>
<param name="ok">False if the data could not be read.</param>
<returns>An IEnumerable that collects the results of the filter query from the source.</returns> **/
			public abstract System.Collections.Generic.IEnumerable<ItemType> QueryRecords(FileRecord2 record, out bool ok);


			/** <summary>
Returns false if the source is an array.
</summary> **/
			public bool IsQueryable {
				get {
					// This is true for IQueryable and List sources. It is false for arrays and any
					// other IEnumerable.
					return Source is System.Linq.IQueryable<ItemType> || Source is System.Collections.Generic.List<ItemType>;
				}
			}


			/** <summary>
Creates the filter root over image handlers (FilterParserState) that key text is parsed into; left empty, it matches all records.
</summary>
<returns>A new filter.</returns> **/
			public override FilterExpression CreateFilter() {
				return new FilterParserState();
			}
		}
	}
}
