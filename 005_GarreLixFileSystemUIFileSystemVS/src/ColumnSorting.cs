/*
 * Pages a filtered list of file records for a WPF view. Reload binds a filter to one of two
 * providers, chosen by FileSystemSyncView.IsInitialized, and derives the page count; pages are
 * then built on demand into the groups list, each page holding FileItem objects. FetchNextBatch
 * builds fully loaded pages, while ProbeNextBatch only stores each page's deferred query, so that
 * AddPage(IPageSource) can fill the page later. ShiftWindow and ShiftWindowLocked slide a window
 * of visible pages over groups and fetch more pages when the window runs past the end. Pages are
 * chained by a cursor: each page's Layout holds its last record, which the next fetch passes to
 * the provider's Apply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Linq.Expressions;
using System.Windows.Input;
using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB 
{
	/// <summary>
	/// 分页的文件夹/文件浏览
	/// Paged Folder/Files view.
	/// </summary>
	public partial class ColumnSorting : DependencyObject, IPagedDocument 
	{		
		/// <summary>
		/// 需要命令提示的命令对象
		/// Commands that need ask before execute.
		/// </summary>
		public static readonly RoutedCommand ConfirmCommand = new RoutedCommand("ConfirmCommand", typeof(ColumnSorting));
		/// <summary>
		/// 跳转到指定序号的命令对象
		/// Command that jump to specified item.
		/// </summary>
		public static readonly RoutedCommand GoToItemCommand = new RoutedCommand("GoToItemCommand", typeof(ColumnSorting));
		public static readonly RoutedCommand AuxiliaryCommand = new RoutedCommand("AuxiliaryCommand", typeof(ColumnSorting));
		public static readonly RoutedCommand __1525976745 = new RoutedCommand("__1525976745", typeof(ColumnSorting));
		public static readonly RoutedCommand SecondaryCommand = new RoutedCommand("SecondaryCommand", typeof(ColumnSorting));

		#region 私有字段/Private Fields
		private static FilterExpression lastFilter = null;

		/// <summary>
		/// Static, so every instance shares it. The key is Name2, a colon, then Label, so a pinned
		/// record that comes back in a later fetch updates the same FileItem instead of creating a
		/// new one. SetAutoSave clears it.
		/// </summary>
		private static Dictionary<string, FileItem> itemCache = new Dictionary<string, FileItem>();
		#endregion

		#region 依赖属性/Dependency Property

		public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title14", typeof(string), typeof(ColumnSorting), new UIPropertyMetadata(default(string)));

		public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(ColumnSorting), new UIPropertyMetadata(default(string)));

		public static readonly DependencyProperty CustomHandlerProperty = DependencyProperty.Register("CustomHandler", typeof(string), typeof(ColumnSorting), new UIPropertyMetadata(default(string)));

		/// <summary>
		/// The change callback copies each new value into the PageCount member, which both batch
		/// loaders compare with groups.Count to stop once every page exists.
		/// </summary>
		public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(ColumnSorting), new UIPropertyMetadata(0, (o, e) =>
		{
			(o as ColumnSorting).PageCount = (int)e.NewValue;
		}));

		/// <summary>
		/// Defaults to true. When a page is built, true stores an ascending direction for the
		/// current sort column and false stores a descending one.
		/// </summary>
		public static readonly DependencyProperty IsLoadingProperty = DependencyProperty.Register("IsLoading", typeof(bool), typeof(ColumnSorting), new UIPropertyMetadata(true));

		#endregion

		public void Reload(FilterExpression filter)
		{
			// Runs before the rebind, so the unpinned items of the old pages are gathered into
			// orphanItems and the old pages are dropped before the count changes.
			ResetPages();
			if (!FileSystemSyncView.IsInitialized)
			{
				EntityProvider.Bind(filter);
				pageIndex = EntityProvider.GetCount();
			}
			else
			{
				FileSource.Bind(filter);
				pageIndex = FileSource.GetCount();
			}

			int j = pageIndex;

			// With no filter and no records, a single empty placeholder page is added and the
			// count is treated as one.
			if (filter == null && pageIndex == 0)
			{
				FileListModel n = new FileListModel();

				n.PageCount = 0;

				groups.Add(n);

				n.Items = new ObservableCollection<FileItem>();
				n.ActiveView = new ObservableCollection<FileItem>();

				j = 1;
			}
			
			// True when every record fits on one page. CurrentPageIndex acts as the page size
			// here, the same value the loaders pass to Take.
			isPageFull = CurrentPageIndex >= j;

			// Ceiling division of the record count by the page size. For example, 25 records with
			// a size of 10 give 25 / 10 = 2, plus 1 for the remainder of 5, so 3 pages. The
			// placeholder case always gives 1.
			SetValue(PageCountProperty, j / CurrentPageIndex + (j % CurrentPageIndex > 0 ? 1 : 0));
		}
		/// <summary>
		/// Rebinds the current selection to the active provider without clearing pages, unlike
		/// Reload.
		/// </summary>
		public void ApplyQuery()
		{
			if (!FileSystemSyncView.IsInitialized)
				EntityProvider.Bind(CurrentSelection);
			else 
				FileSource.Bind(CurrentSelection);
		}

		/// <summary>
		/// Reset page view.
		/// </summary>
		public void ResetPages()
		{
			FileListModel.Reset();
			// Old items are kept only in entity-provider mode. Unpinned items are collected into
			// orphanItems without duplicates, and the orphans are later merged into page 0 or into
			// the next CurrentGroup.
			if (!FileSystemSyncView.IsInitialized)
			{
				if (orphanItems == null)
					orphanItems = new ObservableCollection<FileItem>();
				else orphanItems.Clear();

				foreach (FileListModel k in groups)
				{
					FileItem[] l = k.Items.Where(p => !p.IsPinned).ToArray();
					foreach (FileItem m in l)
					{
						FileItem n = m;

						if (!orphanItems.Contains(n))
							orphanItems.Add(n);
					}
					// Items already collected as orphans keep their Record. The rest, the pinned
					// ones, have their Record set to null.
					foreach (FileItem m in k.Items)
					{
						FileItem n = m;

						if (!orphanItems.Contains(n))
							n.Record = null;
					}
				}

			}
			
			groups.Clear();

			// Cleared so the batch loaders fetch again; with groups empty, the first fetch starts
			// with a null cursor.
			isEndReached = false;

			if (visibleGroups != null)
				visibleGroups.Clear();

			currentPage = null;
		}

		public IPageSource GetPage(int index)
		{
			return Groups[index];
		}

		public FileListModel CurrentGroup
		{
			get
			{
				return currentPage;
			}
			set
			{
				// Setting a non-null group moves any pending orphan items into it once and then
				// nulls orphanItems so they are not added again. The group also takes the current
				// sort column.
				currentPage = value;
				if (value != null)
				{
					if (orphanItems != null)
					{
						foreach (FileItem f in orphanItems)
							if (!value.Items.Contains(f))
								value.Items.Add(f);

						orphanItems = null;
					}
					value.SortColumnIndex = CurrentLevel;
				}
			}
		}

		public IPageSource LastPage
		{
			get
			{
				return currentPage;
			}
		}

		public void Attach(FileItem item)
		{
			// The record is passed as DataRecord3; a record of any other type reaches the provider
			// as null.
			EntityProvider.AttachEntity(item.Record as DataRecord3);
		}

		public void Detach(FileItem item)
		{
			EntityProvider.RemoveFromEntitySet(item.Record as DataRecord3);
		}

		public IDocumentEntity[] GetDocuments()
		{
			// Returns an empty array when neither source is set. Otherwise it loads every
			// remaining page and returns all items in page order, or null when a provider stops
			// the load through canContinue.
			if (entitySource == null && fileSet == null)
				return new IDocumentEntity[0];
			else
			{
				List<FileItem> items = new List<FileItem>();
				bool canContinue = true;
				while (!isEndReached && canContinue) isEndReached = !FetchNextBatch(out canContinue);
				if (canContinue)
				{
					foreach (FileListModel o in groups)
						items.AddRange(o.Items);

					return items.ToArray();
				}
				else return null;
			}
		}

		public IEnumerable<FileItem> Items
		{
			get
			{
				// Lazy: walks the pages as they stand and loads nothing more.
				foreach (FileListModel page in groups)
					foreach (FileItem item in page.Items)
						yield return item;
			}
		}

		public IPageSource[] GetAllPages()
		{
			// Same pattern as GetDocuments but uses ProbeNextBatch, so the returned pages carry
			// deferred queries and stay unloaded until AddPage(IPageSource) fills them.
			if (entitySource == null && fileSet == null)
				return new IPageSource[0];
			else
			{
				List<FileListModel> pages = new List<FileListModel>();
				bool canContinue = true;
				while (!isEndReached && canContinue) isEndReached = !ProbeNextBatch(out canContinue);
				if (canContinue)
				{
					foreach (FileListModel o in groups)
						pages.Add(o);
					return pages.ToArray();
				}
				else return null;
			}
		}

		public IPageSource[] GetActivePages()
		{
			if (entitySource == null && fileSet == null)
				return new IPageSource[0];
			else
			{
				bool canContinue;
				// Moves the window by PageIndex pages before ActivePages is copied. A result of
				// null means the provider stopped the fetch.
				ShiftWindowLocked(PageIndex, out canContinue);
				if (canContinue)
				{
					List<FileListModel> pages = new List<FileListModel>();
					foreach (FileListModel o in ActivePages)
						pages.Add(o);
					return pages.ToArray();
				}
				else return null;
			}
		}

		/// <summary>
		/// 缓存管理方法。模拟垂直滚动条时调用。
		/// </summary>
		public int ShiftWindow(int count, out bool canContinue)
		{
			canContinue = true;
			// A positive count moves forward and loads pages through FetchNextBatch; a negative
			// count moves back over pages already in groups and never fetches.
			if (count == 0)
				return 0;
			else if (count > 0)
			{
				// start is the group index just after the last visible page, found through
				// PageCount, which holds each page's position in groups.
				int start = GetWindowStart();

				// Example: the window holds pages 3 and 4 and count is 2, so start is 5 and
				// fetching goes on until groups holds at least 7 pages or the end is reached.
				while (start + count > groups.Count && !isEndReached && canContinue)
					isEndReached = !FetchNextBatch(out canContinue);

				if (!canContinue)
					return 0;
				else
				{
					// Near the end fewer pages may exist, so count is cut to what remains after
					// start.
					if (start + count > groups.Count)
						count = groups.Count - start;

					for (int i = start; i < start + count; i++)
						visibleGroups.Add(groups[i]);

					// When pages were appended, the window keeps only the last count pages, so its
					// size equals the step just taken.
					while (count > 0 && visibleGroups.Count > count)
						visibleGroups.RemoveAt(0);

					// With no pages at all, an empty placeholder page 0 is added so the window
					// holds at least that page.
					if (groups.Count == 0)
					{
						FileListModel p = new FileListModel();

						p.PageCount = 0;

						groups.Add(p);

						p.Items = new ObservableCollection<FileItem>();
						p.ActiveView = new ObservableCollection<FileItem>();

						visibleGroups.Add(p);
					}

					return count;
				}
			}
			else
			{
				// back is clamped to the first visible page's position, since only that many pages
				// lie before it. The window must not be empty here.
				int back = -count;

				int start = visibleGroups[0].PageCount;

				if (back > start)
					back = start;

				// Example: a first visible page of 2 and a count of -5 give back = 2. Page 1 and
				// then page 0 are inserted at the front, so the order stays 0, 1, 2, and -2 is
				// returned.
				for (int i = start - 1; i >= start - back; i--)
					visibleGroups.Insert(0, groups[i]);

				// The tail is cut so the window holds at most pageThreshold pages.
				while (visibleGroups.Count > pageThreshold)
					visibleGroups.RemoveAt(pageThreshold);

				return -back;
			}
		}
		/// <summary>
		/// 滚轮方法。
		/// </summary>
		public int ShiftWindowLocked(int count, out bool canContinue)
		{
			// Unlike ShiftWindow, forward moves use ProbeNextBatch, so the added pages hold
			// deferred queries, and the window is filled through FillWindow.
			canContinue = true;
			if (count == 0)
				return 0;
			// Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
			if (!Dispatcher.CheckAccess())
			{
				bool done = true;
				int moved = (int)Dispatcher.Invoke(new Func<int>(() => ShiftWindowLocked(count, out done)));
				canContinue = done;
				return moved;
			}

			// The lock serializes shifts on this instance. Because the call is on the dispatcher
			// thread here, the CheckAccess tests in GetWindowStart, CreatePage, AddPage and
			// FillWindow run their work directly.
			lock (this)
			{
				if (count > 0) 
				{
					int start = GetWindowStart();

					while (start + count > groups.Count && !isEndReached && canContinue)
						isEndReached = !ProbeNextBatch(out canContinue);

					if (!canContinue)
						return 0;

					if (start + count > groups.Count)
						count = groups.Count - start;

					FillWindow(start, count);

					return count;
				}
				else
				{
					int back = -count;

					int start = visibleGroups[0].PageCount;

					if (back > start)
						back = start;

					for (int i = start - 1; i >= start - back; i--)
						visibleGroups.Insert(0, groups[i]);

					while (visibleGroups.Count > pageThreshold)
						visibleGroups.RemoveAt(pageThreshold);

					return -back;
				}
			}
		}

		private int GetWindowStart()
		{
			// Returns the group index after the last visible page, or 0 for an empty window, and
			// creates the window collection on first use, always on the dispatcher thread.
			if (!Dispatcher.CheckAccess())
				return (int)Dispatcher.Invoke(new CountSelector(GetWindowStart));
			else
			{
				int start = 0;

				if (visibleGroups == null)
					visibleGroups = new ObservableCollection<FileListModel>();
				else if (visibleGroups.Count > 0)
					start = visibleGroups[visibleGroups.Count - 1].PageCount + 1;

				return start;
			}
		}

		private void FillWindow(int start, int count)
		{
			// Appends pages start through start + count - 1 and keeps only the last count pages.
			// With no pages at all, it adds an empty placeholder page 0.
			if (!Dispatcher.CheckAccess())
				Dispatcher.Invoke(new FillWindowDelegate(FillWindow), start, count);
			else
			{
				for (int i = start; i < start + count; i++)
					visibleGroups.Add(groups[i]);

				while (count > 0 && visibleGroups.Count > count)
					visibleGroups.RemoveAt(0);

				if (groups.Count == 0)
				{
					FileListModel p = new FileListModel();

					p.PageCount = 0;

					groups.Add(p);

					p.Items = new ObservableCollection<FileItem>();
					p.ActiveView = new ObservableCollection<FileItem>();

					visibleGroups.Add(p);
				}
			}
		}

		private bool FetchNextBatch(out bool canContinue)
		{
			// Builds up to pageWindow fully loaded pages after the last existing one. It returns
			// false when there is no active provider, when groups already holds PageCount pages,
			// or when a page comes back empty or short. It returns true with canContinue false
			// when the provider stops, so callers end their loop without marking the end.
			canContinue = true;
			if (FileSystemSyncView.IsInitialized && FileSource == null || !FileSystemSyncView.IsInitialized && EntityProvider == null)
				return false;
			else if (groups.Count == PageCount)
				return false;
			else
			{
				// The cursor starts as the last page's Layout, meaning its last record, and is
				// null for the first page.
				DataRecord p = null;

				if (groups != null && groups.Count > 0)
				{
					p = groups[groups.Count - 1].Layout;
				}

				int f = 0;
				for (; f < pageWindow; f++)
				{
					List<DataRecord> records = new List<DataRecord>();

					if (!FileSystemSyncView.IsInitialized)
					{
						IEnumerable<DataRecord3> summarySource = EntityProvider.Apply(p, out canContinue);
						if (!canContinue)
							return true;

						// Each page takes up to CurrentPageIndex records that are not hidden, from
						// the sequence the provider returns for the cursor.
						summarySource =
							summarySource
								.Where(d => !((RecordBase)d).IsHidden)
								.Take(CurrentPageIndex);
						foreach (DataRecord3 item in summarySource)
							records.Add(item);
					}
					else
					{
						IEnumerable<ArchiveRecord> recordSource = FileSource.Apply(p, out canContinue);
						if (!canContinue)
							return true;

						recordSource =
							recordSource
								.Where(d => !((RecordBase)d).IsHidden)
								.Take(CurrentPageIndex);

						// If enumeration throws, a warning is shown, and the records read before
						// the failure still form the page.
						try 
						{
							foreach (ArchiveRecord item in recordSource)
								records.Add(item);
						}
						catch
						{
							MessageBox.Show(StringResources.ForeignObjNullWarning);
						}
					}

					if (records.Count == 0)
					{
						return false;
					}
					else
					{
						FileListModel page = new FileListModel();
						page.IsLoaded = true;
						// The page's position in groups, which the window code uses as an index.
						page.PageCount = groups.Count;

						p = records[records.Count - 1];

						page.SortColumnIndex = CurrentLevel;
						page.PreviousSortDirections[CurrentLevel] = IsLoading ? FileListModel.SortDirection.Ascending : FileListModel.SortDirection.Descending;

						page.ItemAdded = Context;
						page.Filter = this;

						// ContextItem wraps the page's last record and AnchorItem its first.
						page.ContextItem = new FileItem(p);

						//实际第1项
						page.AnchorItem = new FileItem(records[0]);

						page.Items = new ObservableCollection<FileItem>();
						FileItem i = null;
						foreach (DataRecord record in records)
						{
							// Pinned records reuse the cached FileItem for their name and label
							// and update its Record, so the same item object survives reloads.
							// Other records get a new item each time.
							if (record.IsPinned)
							{
								if (itemCache.TryGetValue(record.Name2.ToString() + ":" + record.Label.ToString(), out i))
								{
									i.Record = record;
								}
								else
								{
									i = new FileItem(record);
									itemCache.Add(record.Name2.ToString() + ":" + record.Label.ToString(), i);
								}
							}
							else i = new FileItem(record);

							i.page = page;
							if (!FileSystemSyncView.IsInitialized) i.Provider = EntityProvider;
							else i.Provider = FileSource;
							// Items whose IsHidden is true are linked to the page but not listed
							// in it.
							if (!i.IsHidden) page.Items.Add(i);
						}

						// Page 0 also shows the orphan items saved by ResetPages, both as its
						// AlternateView and merged into Items without duplicates.
						if(page.PageCount == 0 && orphanItems != null)
						{
							page.AlternateView = orphanItems;

							foreach(FileItem u in orphanItems)
							{
								i = u;
								if(!i.IsHidden && !page.Items.Contains(i))
									page.Items.Add(i);
							}
						}

						groups.Add(page);

						// Layout becomes the cursor for the next page.
						page.Layout = p;
					}

					// A page with fewer than fetchThreshold records ends the loading.
					if (records.Count < fetchThreshold)
						return false;
				}

				// True only when all pageWindow pages were built and fewer than lastPageCount
				// pages exist, which tells the caller that more may follow.
				return f == pageWindow && groups.Count < lastPageCount;
			}
		}

		private bool ProbeNextBatch(out bool canContinue)
		{
			// Adds up to pageWindow pages without building their items; each page keeps its
			// filtered query in SummarySource or RecordSource for AddPage(IPageSource). Return
			// values and canContinue follow FetchNextBatch, except that an empty page is detected
			// from its first element.
			canContinue = true;
			if (FileSystemSyncView.IsInitialized && FileSource == null || !FileSystemSyncView.IsInitialized && EntityProvider == null)
				return false;
			else if (groups.Count == PageCount)
				return false;
			else
			{
				DataRecord p = null;

				if (groups != null && groups.Count > 0)
					p = groups[groups.Count - 1].Layout;

				int f = 0;
				for (; f < pageWindow; f++)
				{
					int u = 0;

					// Pages are created and added on the dispatcher thread because this can run
					// on a worker thread.
					FileListModel page = CreatePage();

					if (!FileSystemSyncView.IsInitialized)
					{
						IEnumerable<DataRecord3> summarySource = EntityProvider.Apply(p, out canContinue);
						if (!canContinue)
							return true;

						summarySource =
							summarySource
								.Where(d => !((RecordBase)d).IsHidden)
								.Take(CurrentPageIndex);

						// The Where/Take chain is deferred, so this check, the counting loop below
						// and a later AddPage(IPageSource) each enumerate the provider's sequence
						// anew.
						if (summarySource.FirstOrDefault() == null)
							return false;

						page.SummarySource = summarySource;

						// Enumerated only to count records into u and to move the cursor p to the
						// last record.
						foreach (DataRecord3 item in summarySource)
						{
							p = item;
							u += 1;
						}
					}

					else
					{
						IEnumerable<ArchiveRecord> recordSource = FileSource.Apply(p, out canContinue);
						if (!canContinue)
							return true;

						recordSource =
							recordSource
								.Where(d => !((RecordBase)d).IsHidden)
								.Take(CurrentPageIndex);

						if (recordSource.FirstOrDefault() == null)
							return false;

						page.RecordSource = recordSource;

						foreach (ArchiveRecord item in recordSource)
						{
							p = item;
							u += 1;
						}
					}

					AddPage(page);

					page.Layout = p;

					// u counts the records seen, so a short page ends the loading, as in
					// FetchNextBatch.
					if (u < fetchThreshold)
						return false;
				}

				return f == pageWindow && groups.Count < lastPageCount;
			}
		}

		private FileListModel CreatePage()
		{
			if (!Dispatcher.CheckAccess())
				return (FileListModel)Dispatcher.Invoke(new CreatePageDelegate(CreatePage));
			else
			{
				return new FileListModel();
			}
		}

		private void AddPage(FileListModel page)
		{
			if (!Dispatcher.CheckAccess())
				Dispatcher.Invoke(new AddPageDelegate(AddPage), page);
			else
			{
				// Gives the page its position in groups, the current sort column and direction,
				// the context, this as its filter and an empty Items list, then appends it.
				// AddPage(IPageSource) fills Items later.
				page.PageCount = groups.Count;

				page.SortColumnIndex = CurrentLevel;
				page.PreviousSortDirections[CurrentLevel] = IsLoading ? FileListModel.SortDirection.Ascending : FileListModel.SortDirection.Descending;

				page.ItemAdded = Context;
				page.Filter = this;

				page.Items = new ObservableCollection<FileItem>();

				groups.Add(page);
			}
		}

		/// <summary>
		/// 添加页面
		/// </summary>
		/// <param name="page"></param>
		public void AddPage(IPageSource page)
		{
			// Loads a page made by ProbeNextBatch by enumerating its stored query. IsLoaded is set
			// before anything else, so a page whose query is null stays empty and later calls
			// return at once.
			if (page.IsLoaded) return;

			FileListModel model = page as FileListModel;

			model.IsLoaded = true;

			List<DataRecord> records = new List<DataRecord>();

			if (!FileSystemSyncView.IsInitialized)
			{
				if (model.SummarySource == null)
					return;

				foreach (DataRecord3 item in model.SummarySource)
					records.Add(item);
			}
			else
			{
				if (model.RecordSource == null)
					return;

				try
				{
					foreach (ArchiveRecord item in model.RecordSource)
						records.Add(item);
				}
				catch
				{
					MessageBox.Show(StringResources.ForeignObjNullWarning);
				}
			}
			FileItem i = null;
			foreach (DataRecord item in records)
			{
				if (item.IsPinned)
				{
					if (itemCache.TryGetValue(item.Name2.ToString() + ":" + item.Label.ToString(), out i))
					{
						i.Record = item;
					}
					else
					{
						i = new FileItem(item);
						itemCache.Add(item.Name2.ToString() + ":" + item.Label.ToString(), i);
					}
				}
				else i = new FileItem(item);
	
				i.page = model;
				if (!FileSystemSyncView.IsInitialized) i.Provider = EntityProvider;
				else i.Provider = FileSource;
				if (!i.IsHidden) model.Items.Add(i);
			}

			// Unlike FetchNextBatch, the anchor and context come from the first and last listed
			// items, so hidden items are never used for them.
			if(model.Items.Count > 0)
			{
				model.AnchorItem = model.Items[0];

				model.ContextItem = model.Items[model.Items.Count - 1];
			}

			// Page 0 takes in the orphan items, as in FetchNextBatch.
			if (model.PageCount == 0 && orphanItems != null)
			{
				model.AlternateView = orphanItems;

				foreach (FileItem u in orphanItems)
				{
					i = u;
					if (!i.IsHidden && !model.Items.Contains(i))
						model.Items.Add(i);
				}
			}
		}
		/// <summary>
		/// 更新单个单元
		/// </summary>
		/// <param name="item"></param>
		public void AttachRecord(FileItem item, string name, string label)
		{
			// Refreshes an item from the active provider. Record is replaced only when a record
			// matches the name and label, while Provider is set whenever a provider exists.
			ProviderBase provider = null;
			if (!FileSystemSyncView.IsInitialized) provider = EntityProvider;
			else provider = FileSource;

			if (provider != null)
			{
				DataRecord n = provider.FindByKeys(name, label);

				if (n != null)
					item.Record = n;

				item.Provider = provider;
			}
		}

		public FileItem FindItem(string name, string label)
		{
			// Looks up a record by name and label and returns its cached FileItem, creating and
			// caching one if needed, whether or not the record is pinned. Returns null when there
			// is no provider or no match.
			ProviderBase t = null;
			if (!FileSystemSyncView.IsInitialized) t = EntityProvider;
			else t = FileSource;

			if (t == null)
				return null;

			DataRecord n = t.FindByKeys(name, label);
			if (n != null)
			{
				FileItem item;
				if (itemCache.TryGetValue(n.Name2.ToString() + ":" + n.Label.ToString(), out item))
				{
					item.Record = n;
				}
				else
				{
					item = new FileItem(n);
					itemCache.Add(n.Name2.ToString() + ":" + n.Label.ToString(), item);
				}

				item.Provider = t;

				return item;
			}
			else return null;
		}

		public void SetAutoSave(bool enabled)
		{
			// Empties the static item cache shared by all instances, so later loads create new
			// FileItem objects for pinned records.
			itemCache.Clear();
		}

		/// <summary>
		/// Both providers are used through this type: FindByKeys resolves a record from a name and
		/// label, and Title and Code return a fixed string.
		/// </summary>
		public abstract class ProviderBase : IQueryCopy
		{
			public abstract DataRecord FindByKeys(string name, string label);

			public override string Title
			{
				get
				{
					return "_444095422";
				}
			}

			public override string Code
			{
				get
				{
					return "_444095422";
				}
			}

			protected ProviderBase()
			{
			}
		}

		/// <summary>
		/// 查询数据库项，当多个条件均忽略时返回默认值
		/// </summary>
		public class NoFilter : IQueryCopy
		{
			public override string Title
			{
				get
				{
					return "_444095422";
				}
			}

			public override string Code
			{
				get
				{
					return "_444095422";
				}
			}

			/// <summary>
			/// Returns null, so this node adds no filter condition.
			/// </summary>
			public override FilterExpression CreateFilter()
			{
				return null;
			}

			private FileNode [] selectedNames = null;

			public NoFilter(FileNode[] nodes)
			{
				selectedNames = nodes;
			}
			
			public override IQueryCopy Copy()
			{
				// The copy keeps the same node array reference and the current ParameterExpr.
				return new NoFilter(selectedNames)
				{
					ParameterExpr = ParameterExpr
				};
			}

			public override string GetSqlValue(RecordBase item, string Name, ref int index, ref bool hasValue, out bool isNull, out bool canContinue)
			{
				// Yields an empty value marked as null and advances index by one.
				canContinue = true;
				isNull = true;

				index++;

				return "";
			}
			public override string GetSqlValue(RecordBase item, FileNode node, ref int index, ref bool hasValue, out bool isNull, out bool canContinue)
			{
				// Advances index for this level and then asks the parent node's SortContext for
				// the value, so each call climbs the tree by one level. node.Parent must not be
				// null.
				index++;

				return node.Parent.SortContext.GetSqlValue(item, node.Parent, ref index, ref hasValue, out isNull, out canContinue);
			}
			public override string GetSqlValue(RecordBase item, FileNode node, bool Prefix, ref int index, ref bool hasValue, out bool isNull, out bool canContinue)
			{
				index++;

				return node.Parent.SortContext.GetSqlValue(item, node.Parent, Prefix, ref index, ref hasValue, out isNull, out canContinue);
			}
		}

		public abstract partial class PageFilter<ItemType> : ProviderBase where ItemType : DataRecord
		{
			/// <summary>
			/// 数据源
			/// Data source.
			/// </summary>
			public IEnumerable<ItemType> Source = null;

			protected ParameterExpression parameter = null;

			protected FilterExpression currentKey = null;

			protected FilterExpression lastKey = null; 

			/// <summary>
			/// 表达式
			/// expression.
			/// </summary>
			protected System.Linq.Expressions.Expression<Func<ItemType, bool>> filterExpression = null;

			/// <summary>
			/// 运行时的函数
			/// Run-time function.
			/// </summary>
			protected Func<ItemType, bool> compiledFilter = null; 
			
			public string whereClause = "";

			public PageFilter()
			{
			}

			public bool CanModify
			{
				get
				{
					// True for a queryable source or a List; any other sequence, including null,
					// gives false.
					return Source is IQueryable<ItemType> || Source is List<ItemType>;
				}
			}
			
			/// <summary>
			/// Returns function that query items from database.
			/// </summary>
			/// <returns></returns>
			public abstract IEnumerable<ItemType> Apply(DataRecord record, out bool canContinue);

			public override FilterExpression CreateFilter()
			{
				// BuildPredicate compares the resolved filter with this new instance by reference.
				return new VShellDbAltRootFilter();
			}

			/// <summary>
			/// 创建表达式
			/// </summary>
			/// <param name="Keys"></param>
			protected virtual void BuildPredicate(DataRecord record, string[] Keys, ParameterExpression d,
				out System.Linq.Expressions.Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool canContinue)
			{
				// With a null record, all three outputs stay null and canContinue stays true.
				canContinue = true;
				expression = null;
				predicate = null;
				if (record != null)
				{
					string a = GetKeyString(record, Keys, out canContinue);
					if (!canContinue)
						return;
					// The key joins the record's name, label and key string: for example, name N,
					// label L and key K give N_L_(K).
					string cacheKey = record.Name2 + "_" + record.Label + "_(" + a + ")";
					System.Collections.ArrayList b = null;

					// An entry holds the expression, the compiled predicate and the parameter at
					// positions 0 to 2. It is rebuilt when it is missing or was made for another
					// ParameterExpression instance, compared by reference.
					if (!stringFilterCache.TryGetValue(cacheKey, out b) || b[2] as ParameterExpression != d)
					{
						FilterExpression defaultFilter = CreateFilter();

						FilterExpression filter = ResolveFilter(defaultFilter, a);

						// A predicate is built only when ResolveFilter returns the default filter
						// instance itself; otherwise the outputs stay null and nothing is cached.
						if (filter != null && defaultFilter == filter)
						{
							// The record is embedded as a constant, so the compiled predicate
							// belongs to this record and is reused only through its cache key.
							ConstantExpression constant = System.Linq.Expressions.Expression.Constant(record);

							string text;

							System.Linq.Expressions.Expression body = filter.ToExpression(d, constant, false, out text);

							expression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(body, d);

							predicate = expression.Compile();
							if (b == null)
							{
								b = new System.Collections.ArrayList();
								b.Add(expression);
								b.Add(predicate);
								b.Add(d);
								stringFilterCache.Add(cacheKey, b);
							}
							else
							{
								b[0] = expression;
								b[1] = predicate;
								b[2] = d;
							}
						}
					}
					else
					{
						// Cache hit: the stored expression and compiled delegate are returned
						// without compiling again.
						expression = b[0] as System.Linq.Expressions.Expression<Func<ItemType, bool>>;
						predicate = b[1] as Func<ItemType, bool>;
					}
				}
			}
		}
	}
}
