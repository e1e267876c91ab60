using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class AppInfoGrid : DependencyObject, IPagedDocument
	{
		public FileChangeRecord[] GetChangedRecords()
		{
			List<FileChangeRecord> result = new List<FileChangeRecord>();
			foreach (SortableItemList3 page in groups)
			{
				if (page.AlternateItems == null) continue;
				foreach (FileChangeRecord record in page.AlternateItems)
					if (pendingChanges == null || !pendingChanges.Contains(record)) result.Add(record);
			}
			if (pendingChanges != null)
				foreach (FileChangeRecord record in pendingChanges)
					result.Add(record);
			return result.ToArray();
		}

		public void AddRecords(FileChangeRecord[] records)
		{
			FileChangeRecord existing;
			// Without a current page, new records wait in pendingChanges and are deduplicated by
			// key. Pinned records only update or enter the shared cache.
			if (CurrentPage == null)
			{
				Func<FileChangeRecord, bool> sameKey = null;
				FirstKeyFilter filter = new FirstKeyFilter();
				foreach (FileChangeRecord record in records)
				{
					filter.Key = record;
					if (pendingChanges == null) pendingChanges = new ObservableCollection<FileChangeRecord>();
					if (!filter.Key.IsPinned)
					{
						if (sameKey == null) sameKey = new Func<FileChangeRecord, bool>(filter.IsSameKey);
						if (pendingChanges.Where(sameKey).Count() == 0)
						{
							filter.Key.OwnerReference = RecordTable;
							pendingChanges.Add(filter.Key);
						}
					}
					else
					{
						if (!recordCache.TryGetValue(filter.Key.Label.ToString(), out existing))
							recordCache.Add(filter.Key.Label.ToString(), filter.Key);
						else existing.Entity = filter.Key.Entity;
					}
				}
			}
			else
			{
				Func<FileChangeRecord, bool> sameKey = null;
				PendingAddContext context = new PendingAddContext();
				foreach (FileChangeRecord record in records)
				{
					context.Key = record;
					if (CurrentPage.Items == null) CurrentPage.Items = new ObservableCollection<FileChangeRecord>();
					// With a current page, new records go straight onto it. A pinned record is
					// added to the page only the first time its label enters the cache.
					if (!context.Key.IsPinned)
					{
						if (sameKey == null) sameKey = new Func<FileChangeRecord, bool>(context.IsSameKeyAlt);
						if (CurrentPage.Items.Where(sameKey).Count() == 0)
						{
							context.Key.OwnerReference = RecordTable;
							CurrentPage.Items.Add(context.Key);
						}
					}
					else
					{
						if (!recordCache.TryGetValue(context.Key.Label.ToString(), out existing))
						{
							recordCache.Add(context.Key.Label.ToString(), context.Key);
							CurrentPage.Items.Add(context.Key);
						}
						else existing.Entity = context.Key.Entity;
					}
				}
			}
		}

		public void NotifyChanges(FileChangeRecord[] records)
		{
			foreach (FileChangeRecord record in records)
			{
				FileRecord15 data = record.Entity;
				// The cache entry for the label is replaced by the incoming node.
				if (recordCache.ContainsKey(data.Label.ToString()))
					recordCache[data.Label.ToString()] = record;
				else recordCache.Add(data.Label.ToString(), record);
				record.OwnerReference = RecordTable;
				bool added = record.Record.State == ChangeKind.Added;
				bool modified = record.Record.State == ChangeKind.Modified;
				bool deleted = record.Record.State == ChangeKind.Deleted;
				if (added || modified || deleted)
				{
					// Listeners are held weakly; collected hosts are skipped. Deletions go to
					// every active host. Adds and changes go only to a host whose current page is
					// active.
					foreach (WeakReference reference in Listeners)
					{
						if (!reference.IsAlive || reference.Target == null) continue;
						PageHost host = reference.Target as PageHost;
						if (host != null && host.IsActive)
						{
							if (added || modified)
							{
								if (host.CurrentPage != null && host.CurrentPage.IsActive)
									host.CurrentPage.ApplyChange(record, added, modified);
							}
							else host.RemoveRecord(record);
						}
					}
				}
			}
		}

		public bool HasPendingChanges
		{
			get { return deletedChanges != null && deletedChanges.Count > 0; }
		}

		public void AddPendingItem(FileChangeRecord Item)
		{
			// An added record that is removed is also flagged deleted, so page loading skips it
			// through the IsDeleted checks.
			if (Item.IsAdded) Item.IsDeleted = true;
			if (deletedChanges == null)
				deletedChanges = new ObservableCollection<FileChangeRecord>();
			deletedChanges.Add(Item);
		}

		public void LoadRecords(RecordBase[] records)
		{
			// Work that touches the page collections and dependency properties is marshalled to
			// the object's dispatcher thread.
			if (!this.Dispatcher.CheckAccess())
			{
				this.Dispatcher.Invoke(new Action<RecordBase[]>(LoadRecords), new object[] { records });
				return;
			}

			List<FileChangeRecord> nodes = new List<FileChangeRecord>();
			FileChangeRecord node;
			foreach (RecordBase item in records)
			{
				ApplicationRecordAlt record = (ApplicationRecordAlt)item;
				if (record.State == ChangeKind.Added)
					node = CreateNode(record);
				else
				{
					// An unknown, non-added record is skipped. Nodes collected before and after it
					// are still notified.
					if (!recordCache.TryGetValue(record.Label.ToString(), out node)) continue;
				}
				node.IsRefreshed = true;
				FileChangeRecord.RefreshPending = true;
				nodes.Add(node);
			}
			NotifyChanges(nodes.ToArray());
		}

#if false // Repeated member: AppInfoGrid.cs holds Title over TitleProperty, which the constructor sets.
		public string Title
		{
			get { return RecordTable.FilterText; }
			set { RecordTable.FilterText = value; }
		}
#endif

		public FilterExpression CurrentQuery
		{
			get { return ActiveQuery; }
			set
			{
				ActiveQuery = value;
				// The reload clears the pages first.
				if (value != null)
				{
					Reload(ActiveQuery);
				}
				else
				{
					Reload(null);
					Title = "";
				}
			}
		}

		public static FilterExpression ActiveFilter
		{
			get { return activeFilter; }
			set
			{
				activeFilter = value;
				// The summary is static and builds up. Each assignment joins the new filter text
				// to the earlier text using the AndOperator format.
				string text = EntryCursor<ApplicationRecordAlt>.AppendFilter(value);
				if (string.IsNullOrEmpty(FilterSummary)) FilterSummary = text;
				else
				{
					AndOperator andOperator = new AndOperator();
					FilterSummary = string.Format(andOperator.Format, FilterSummary, text);
				}
			}
		}

		public static string FilterSummary
		{
			get { return sessionKey; }
			set { sessionKey = value; }
		}

		/// <summary>
		/// This clears the shared FilterSummary and sets the static ActiveFilter, so the key holds only this filter.
		/// </summary>
		public string GetKeyFor(FilterExpression filter)
		{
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
			Reload(ActiveQuery);
		}

		public void Reload(FilterExpression filter)
		{
			ClearPages();
			RecordTable.SetFilter(filter);
			selectedCount = RecordTable.Count();
			int count = selectedCount;
			// With no filter and no records, one empty page 0 is built so views always have a page
			// to show. A filtered empty result gets zero pages instead.
			if (filter == null && selectedCount == 0)
			{
				SortableItemList3 page = new SortableItemList3();
				page.PageCount = 0;
				groups.Add(page);
				page.Items = new ObservableCollection<FileChangeRecord>();
				page.FilteredItems = new ObservableCollection<FileChangeRecord>();
				count = 1;
			}
			useParentPath = PageSize >= count;
			// Page count is the ceiling of count / PageSize. For example, 45 records with a
			// PageSize of 20 gives 2 + 1 = 3 pages. Forcing count to 1 above makes an empty,
			// unfiltered table still report one page.
			SetValue(PageCountProperty, count / PageSize + (count % PageSize > 0 ? 1 : 0));
		}

		public void SetFilter()
		{
			RecordTable.SetFilter(ActiveQuery);
		}

		public void ClearPages()
		{
			SortableItemList3.Reset();
			if (!FileSystemSyncView.IsInitialized)
			{
				if (pendingChanges == null) pendingChanges = new ObservableCollection<FileChangeRecord>();
				else pendingChanges.Clear();
				// Unpinned items from the discarded pages are kept as pending. Every item not
				// pending, which means the pinned ones, has its Record cleared. The pending list
				// must be filled first, or the second loop would clear those records too.
				foreach (SortableItemList3 page in groups)
				{
					FileChangeRecord[] unpinned = page.Items.Where(item => !item.IsPinned).ToArray();
					foreach (FileChangeRecord item in unpinned)
						if (!pendingChanges.Contains(item)) pendingChanges.Add(item);
					foreach (FileChangeRecord item in page.Items)
						if (!pendingChanges.Contains(item)) item.Entity = null;
				}
			}
			groups.Clear();
			requiresFullGroups = false;
			if (filterGroups != null) filterGroups.Clear();
			selectedGroup = null;
		}

		public IPageSource GetPage(int index)
		{
			return Groups[index];
		}

		public SortableItemList3 CurrentPage
		{
			get { return selectedGroup; }
			set
			{
				selectedGroup = value;
				// Pending records are moved onto the newly selected page and the pending list is
				// dropped, so they are placed only once.
				if (value != null)
				{
					if (pendingChanges != null)
					{
						foreach (FileChangeRecord item in pendingChanges)
							if (!value.Items.Contains(item)) value.Items.Add(item);
						pendingChanges = null;
					}
					value.SortColumn = RootNodeCount;
				}
			}
		}

		public IPageSource LastPage
		{
			get { return selectedGroup; }
		}

		public void AddToSelection(FileChangeRecord item)
		{
			RecordTable.AddToSet(item.Record as ApplicationRecordAlt);
		}

		public void RemoveFromSelection(FileChangeRecord item)
		{
			RecordTable.RemoveFromSet(item.Record as ApplicationRecordAlt);
		}

		public IDocumentEntity[] GetDocuments()
		{
			if (recordSource == null && tagSource == null) return new IDocumentEntity[0];

			List<FileChangeRecord> result = new List<FileChangeRecord>();
			bool success = true;
			while (!requiresFullGroups && success) requiresFullGroups = !LoadMorePages(out success);
			if (!success) return null;
			foreach (SortableItemList3 page in groups)
				result.AddRange(page.Items);
			return result.ToArray();
		}

		public IEnumerable<FileChangeRecord> AllItems
		{
			get
			{
				foreach (SortableItemList3 page in groups)
					foreach (FileChangeRecord item in page.Items)
						yield return item;
			}
		}

		public IPageSource[] GetAllPages()
		{
			if (recordSource == null && tagSource == null) return new IPageSource[0];

			List<SortableItemList3> result = new List<SortableItemList3>();
			bool success = true;
			while (!requiresFullGroups && success) requiresFullGroups = !LoadMorePagesDeferred(out success);
			if (!success) return null;
			foreach (SortableItemList3 page in groups)
				result.Add(page);
			return result.ToArray();
		}

		public IPageSource[] GetLoadedPages()
		{
			if (recordSource == null && tagSource == null) return new IPageSource[0];

			bool success;
			ScrollLoadedPages(MinGroupCount, out success);
			if (!success) return null;
			List<SortableItemList3> result = new List<SortableItemList3>();
			foreach (SortableItemList3 page in FilterGroups)
				result.Add(page);
			return result.ToArray();
		}

		public int ScrollPages(int offset, out bool success)
		{
			success = true;
			if (offset == 0) return 0;

			if (offset > 0)
			{
				// Scrolling forwards starts at the page after the last one in the window. Pages
				// are loaded until enough exist or the loader reports no more. The offset is then
				// cut to what exists, and only the last offset pages stay in the window.
				int start = NextWindowIndex();
				while (start + offset > groups.Count && !requiresFullGroups && success)
					requiresFullGroups = !LoadMorePages(out success);
				if (!success) return 0;

				if (start + offset > groups.Count)
					offset = groups.Count - start;
				for (int i = start; i < start + offset; i++)
					filterGroups.Add(groups[i]);
				while (offset > 0 && filterGroups.Count > offset)
					filterGroups.RemoveAt(0);
				if (groups.Count == 0)
				{
					SortableItemList3 page = new SortableItemList3();
					page.PageCount = 0;
					groups.Add(page);
					page.Items = new ObservableCollection<FileChangeRecord>();
					page.FilteredItems = new ObservableCollection<FileChangeRecord>();
					filterGroups.Add(page);
				}
				return offset;
			}
			else
			{
				// Scrolling backwards: first is the groups index of the first page in the window.
				// The count is capped at it so the window never goes below page 0. For example,
				// with first = 3 and offset = -5, count becomes 3 and pages 2, 1 and 0 are
				// inserted in front. The window is then cut back to minGroupCount pages from the
				// front.
				int count = -offset;
				int first = filterGroups[0].PageCount;
				if (count > first) count = first;
				for (int i = first - 1; i >= first - count; i--)
					filterGroups.Insert(0, groups[i]);
				while (filterGroups.Count > minGroupCount)
					filterGroups.RemoveAt(minGroupCount);
				return -count;
			}
		}

		public int ScrollLoadedPages(int offset, out bool success)
		{
			success = true;
			if (offset == 0) return 0;

			// Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
			if (!this.Dispatcher.CheckAccess())
			{
				bool done = false;
				int moved = (int)this.Dispatcher.Invoke(new Func<int>(() => ScrollLoadedPages(offset, out done)));
				success = done;
				return moved;
			}

			lock (this)
			{
				if (offset > 0)
				{
					int start = NextWindowIndex();
					while (start + offset > groups.Count && !requiresFullGroups && success)
						requiresFullGroups = !LoadMorePagesDeferred(out success);
					if (!success) return 0;

					if (start + offset > groups.Count)
						offset = groups.Count - start;
					FillWindow(start, offset);
					return offset;
				}

				// Mirrors the backward branch of ScrollPages, under the same lock as the forward
				// branch.
				int count = -offset;
				int first = filterGroups[0].PageCount;
				if (count > first) count = first;
				for (int i = first - 1; i >= first - count; i--)
					filterGroups.Insert(0, groups[i]);
				while (filterGroups.Count > minGroupCount)
					filterGroups.RemoveAt(minGroupCount);
				return -count;
			}
		}

		private int NextWindowIndex()
		{
			if (!this.Dispatcher.CheckAccess())
				return (int)this.Dispatcher.Invoke(new CountGetter(NextWindowIndex));

			int next = 0;
			// The window collection is created on first use. The next index follows the PageCount
			// of its last page.
			if (filterGroups == null)
				filterGroups = new ObservableCollection<SortableItemList3>();
			else if (filterGroups.Count > 0)
				next = filterGroups[filterGroups.Count - 1].PageCount + 1;
			return next;
		}

		private void FillWindow(int start, int count)
		{
			if (!this.Dispatcher.CheckAccess())
			{
				this.Dispatcher.Invoke(new PageRangeAction(FillWindow), new object[] { start, count });
				return;
			}

			for (int i = start; i < start + count; i++)
				filterGroups.Add(groups[i]);
			while (count > 0 && filterGroups.Count > count)
				filterGroups.RemoveAt(0);
			// As in Reload, one empty page 0 is kept when nothing was loaded.
			if (groups.Count == 0)
			{
				SortableItemList3 page = new SortableItemList3();
				page.PageCount = 0;
				groups.Add(page);
				page.Items = new ObservableCollection<FileChangeRecord>();
				page.FilteredItems = new ObservableCollection<FileChangeRecord>();
				filterGroups.Add(page);
			}
		}

		private bool LoadMorePages(out bool success)
		{
			success = true;
			bool canLoad = FileSystemSyncView.IsInitialized ? RecordTable != null : true;
			if (!canLoad) return false;
			if (groups.Count == PageCount) return false;

			FileRecord15 last = null;
			if (groups != null && groups.Count > 0)
				last = groups[groups.Count - 1].Context;

			int loaded = 0;
			// Returns false when nothing is left to load: an empty fetch, a page shorter than
			// pageSize, or groups already matching PageCount. A failed fetch returns true, so the
			// caller's loop stops on success instead of marking the set as complete. It returns
			// true only after a full batch of visiblePageCount pages while fewer than
			// pendingPageCount pages exist.
			while (loaded < visiblePageCount)
			{
				List<FileRecord15> records = new List<FileRecord15>();
				IEnumerable<ApplicationRecordAlt> fetched = RecordTable.Fetch(last, out success);
				if (!success) return true;
				fetched = fetched.Take(PageSize);
				foreach (ApplicationRecordAlt record in fetched)
					records.Add(record);
				if (records.Count == 0) return false;

				SortableItemList3 page = new SortableItemList3();
				page.IsLoaded = true;
				page.PageCount = groups.Count;
				last = records[records.Count - 1];
				page.SortColumn = RootNodeCount;
				page.lastSortDirections[RootNodeCount] = SortAscending ? SortableItemList3.SortOrder.Ascending : SortableItemList3.SortOrder.Descending;
				page.ItemAddedHandler = shellSession;
				page.CurrentSession = this;
				page.SecondaryItem = CreateNode(last);
				page.PrimaryItem = CreateNode(records[0]);
				page.Items = new ObservableCollection<FileChangeRecord>();
				foreach (FileRecord15 record in records)
				{
					FileChangeRecord node;
					// Pinned records keep one shared node per label in recordCache. A reload swaps
					// the Record inside that node, so views holding the node see the new data.
					if (record.IsPinned)
					{
						if (recordCache.TryGetValue(record.Label.ToString(), out node))
							node.Entity = record;
						else
						{
							node = CreateNode(record);
							recordCache.Add(record.Label.ToString(), node);
						}
					}
					else node = CreateNode(record);
					node.page = page;
					node.OwnerReference = RecordTable;
					if (!node.IsDeleted) page.Items.Add(node);
				}

				// Records waiting in pendingChanges are shown on page 0 and kept as its
				// AlternateItems. GetChangedRecords relies on this to report them.
				if (page.PageCount == 0 && pendingChanges != null)
				{
					page.AlternateItems = pendingChanges;
					foreach (FileChangeRecord node in pendingChanges)
						if (!node.IsDeleted && !page.Items.Contains(node)) page.Items.Add(node);
				}
				groups.Add(page);
				page.Context = last;
				loaded++;
				if (records.Count < pageSize) return false;
			}
			return loaded == visiblePageCount && groups.Count < pendingPageCount;
		}

		private bool LoadMorePagesDeferred(out bool success)
		{
			success = true;
			bool canLoad = FileSystemSyncView.IsInitialized ? RecordTable != null : true;
			if (!canLoad) return false;
			if (groups.Count == PageCount) return false;

			FileRecord15 last = null;
			if (groups != null && groups.Count > 0)
				last = groups[groups.Count - 1].Context;

			int loaded = 0;
			while (loaded < visiblePageCount)
			{
				int count = 0;
				SortableItemList3 page = CreatePage();
				IEnumerable<ApplicationRecordAlt> fetched = RecordTable.Fetch(last, out success);
				if (!success) return true;
				fetched = fetched.Take(PageSize);
				// The fetched sequence is read twice, here and in the loop below. Page items are
				// only built later, in AddPage(IPageSource).
				if (fetched.FirstOrDefault() == null) return false;

				page.Records = fetched;
				foreach (ApplicationRecordAlt record in fetched)
				{
					last = record;
					count++;
				}
				AddPage(page);
				page.Context = last;
				loaded++;
				if (count < pageSize) return false;
			}
			return loaded == visiblePageCount && groups.Count < pendingPageCount;
		}

		private SortableItemList3 CreatePage()
		{
			if (!this.Dispatcher.CheckAccess())
				return (SortableItemList3)this.Dispatcher.Invoke(new GroupProvider(CreatePage));
			return new SortableItemList3();
		}

		private void AddPage(SortableItemList3 page)
		{
			if (!this.Dispatcher.CheckAccess())
			{
				this.Dispatcher.Invoke(new NodeVisitor(AddPage), new object[] { page });
				return;
			}

			page.PageCount = groups.Count;
			page.SortColumn = RootNodeCount;
			page.lastSortDirections[RootNodeCount] = SortAscending ? SortableItemList3.SortOrder.Ascending : SortableItemList3.SortOrder.Descending;
			page.ItemAddedHandler = shellSession;
			page.CurrentSession = this;
			page.Items = new ObservableCollection<FileChangeRecord>();
			groups.Add(page);
		}

		public void AddPage(IPageSource page)
		{
			if (page.IsLoaded) return;
			SortableItemList3 list = page as SortableItemList3;
			// IsLoaded is set before the null check, so a page without Records is not processed
			// again.
			list.IsLoaded = true;
			List<FileRecord15> records = new List<FileRecord15>();
			if (list.Records == null) return;
			foreach (ApplicationRecordAlt record in list.Records)
				records.Add(record);

			FileChangeRecord node;
			foreach (FileRecord15 record in records)
			{
				if (record.IsPinned)
				{
					if (recordCache.TryGetValue(record.Label.ToString(), out node))
						node.Entity = record;
					else
					{
						node = CreateNode(record);
						recordCache.Add(record.Label.ToString(), node);
					}
				}
				else node = CreateNode(record);
				node.page = list;
				node.OwnerReference = RecordTable;
				if (!node.IsDeleted) list.Items.Add(node);
			}

			if (list.Items.Count > 0)
			{
				list.PrimaryItem = list.Items[0];
				list.SecondaryItem = list.Items[list.Items.Count - 1];
			}

			// Pending records are placed on page 0 only, as in LoadMorePages.
			if (list.PageCount == 0 && pendingChanges != null)
			{
				list.AlternateItems = pendingChanges;
				foreach (FileChangeRecord pending in pendingChanges)
					if (!pending.IsDeleted && !list.Items.Contains(pending)) list.Items.Add(pending);
			}
		}

		public static FileChangeRecord CreateNode(FileRecord15 record)
		{
			return new FileChangeRecord(record);
		}

		public void BindItem(FileChangeRecord item, string label)
		{
			DataSource source = RecordTable;
			if (source != null)
			{
				FileRecord15 record = source.FindByName(label);
				if (record != null) item.Entity = record;
				item.OwnerReference = source;
			}
		}

		public FileChangeRecord FindRecord(string label)
		{
			DataSource source = RecordTable;
			if (source == null) return null;

			FileRecord15 record = source.FindByName(label);
			if (record == null) return null;

			FileChangeRecord node;
			if (recordCache.TryGetValue(record.Label.ToString(), out node))
				node.Entity = record;
			else
			{
				node = CreateNode(record);
				recordCache.Add(record.Label.ToString(), node);
			}
			node.OwnerReference = source;
			return node;
		}

		public void SetAutoSave(bool enabled)
		{
			// The shared cache is cleared whatever value is passed.
			recordCache.Clear();
		}

		public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("SystemName", typeof(string), typeof(AppInfoGrid), new UIPropertyMetadata((object)null));
		public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(AppInfoGrid), new UIPropertyMetadata((object)null));
		public static readonly DependencyProperty IdentifierProperty = DependencyProperty.Register("Identifier", typeof(string), typeof(AppInfoGrid), new UIPropertyMetadata((object)null));
		/// <summary>
		/// Changes to the dependency property are copied into the PageCount member that the loaders
		/// compare against.
		/// </summary>
		public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(AppInfoGrid), new UIPropertyMetadata(0, new PropertyChangedCallback((o, e) =>
		{
			(o as AppInfoGrid).PageCount = (int)e.NewValue;
		})));
		public static readonly DependencyProperty SortAscendingProperty = DependencyProperty.Register("SortAscending", typeof(bool), typeof(AppInfoGrid), new UIPropertyMetadata(true));

		public static readonly RoutedCommand FirstPageCommand = new RoutedCommand("FirstPageCommand", typeof(AppInfoGrid));
		public static readonly RoutedCommand PreviousPageCommand = new RoutedCommand("PreviousPageCommand", typeof(AppInfoGrid));
		public static readonly RoutedCommand NextPageCommand = new RoutedCommand("NextPageCommand", typeof(AppInfoGrid));
		public static readonly RoutedCommand LastPageCommand = new RoutedCommand("LastPageCommand", typeof(AppInfoGrid));
		public static readonly RoutedCommand ReloadCommand = new RoutedCommand("ReloadCommand", typeof(AppInfoGrid));

		private static FilterExpression activeFilter = null;
		/// <summary>
		/// The record cache is static and keyed by label, so all grids share it.
		/// </summary>
		private static Dictionary<string, FileChangeRecord> recordCache = new Dictionary<string, FileChangeRecord>();

		public abstract class DataSource : QueryNode
		{
			public abstract FileRecord15 FindByName(string label);

			public override string Identity
			{
				get { return "_534796400"; }
			}

			public override string TableName
			{
				get { return "_534796400"; }
			}

			protected DataSource()
			{
			}
		}

		public partial class EmptyDataSource : QueryNode
		{
			public override string Identity
			{
				get { return "_534796400"; }
			}

			public override string TableName
			{
				get { return "_534796400"; }
			}

			public override FilterExpression CreateFilterSpec()
			{
				return null;
			}

			private FileNode[] selectedNames = null;

			public EmptyDataSource(FileNode[] nodes)
			{
				selectedNames = nodes;
			}

			public override QueryNode Clone()
			{
				return new EmptyDataSource(selectedNames) { ParameterExpr = ParameterExpr };
			}

			public override string Resolve(RecordBase item, string Name, ref int index, ref bool handled, out bool matched, out bool success)
			{
				success = true;
				matched = true;
				index = index + 1;
				return "";
			}
		}
	}
}
