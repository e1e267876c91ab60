/*
 * Pages a record provider's audio entities into SortableItemList10 pages kept in groups, and shows
 * a moving window of those pages in sections. Records are wrapped in FileItemDto objects. Pinned
 * records share one wrapper per id through entriesByName. Items added before any page is active
 * wait in insertedItems until ActivePage is set or page 0 is built. RefreshWith resets the pages,
 * sets the provider key and computes PageCount, and then GetDocuments, GetAllPages and the
 * MovePages methods load pages on demand, either with their items or lazily, with AddPage filling
 * lazy pages later. LoadRecords and UpdateItems pass change notifications to live PageHost
 * observers, and many methods re-invoke themselves on the Dispatcher thread before they touch the
 * collections.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	///<summary>
	///Data and Data Operations.
	///</summary>
	public partial class AudioStreamViewModel : DependencyObject, IPagedDocument
	{
		#region (*) Regions

		///<summary>
		///GetPage - Visible page by index.
		///</summary>
		///<param name="index"></param>
		public IPageSource GetPage(int index) { return this.Groups[index]; }

		/// <summary>
		/// True only after QueueItem has queued at least one item; a list that was never created
		/// counts as empty.
		/// </summary>
		public bool HasPendingItems { get { return deletedItems == null ? false : deletedItems.Count > 0; } }

		public void QueueItem(FileItemDto Item)
		{
			// A moved item is marked excluded before it is queued, and LoadNextPages and AddPage
			// leave excluded items out when they fill a page.
			if (Item.IsMoved) Item.IsExcluded = true;
			// The queue is created on the first call and is never cleared here.
			if (deletedItems == null) deletedItems = new System.Collections.ObjectModel.ObservableCollection<FileItemDto>();
			deletedItems.Add(Item);
		}

		public string Title
		{
			// Has no state of its own: it reads and writes the provider's pathPrefix directly.
			get { return RecordProvider.pathPrefix; }
			set { RecordProvider.pathPrefix = value; }
		}

		public FilterExpression Mode
		{
			get { return PendingNode; }
			set
			{
				// Each assignment rebuilds all pages through RefreshWith; assigning null also
				// reloads without a filter and then empties Title.
				PendingNode = value;
				if (value != null)
				{
					RefreshWith(PendingNode);
				}
				else
				{
					RefreshWith(null);
					Title = "";
				}
			}
		}
		///<summary>
		///Settings Set
		///</summary>
		public static FilterExpression ActiveSource
		{
			// Static and shared by every instance, and so is the text built from it.
			get { return activeSourceValue; }
			set
			{
				activeSourceValue = value;
				string key = null;
				// Each assignment appends the new predicate text to StatusText rather than
				// replacing it. The first assignment, with StatusText empty, stores key; the next
				// one stores AndOperator.Format applied to the previous text and the new key. The
				// text keeps growing until StatusText itself is assigned.
				key = Provider<AudioEntity>.CombinePredicate(value);
				if (string.IsNullOrEmpty(StatusText)) StatusText = key;
				else
				{
					AndOperator andOperator = new AndOperator();
					StatusText = string.Format(andOperator.Format, StatusText, key);
				}
			}
		}

		///<summary>
		///StatusText - Settings Get.
		///</summary>
		public static string StatusText
		{
			// Backed by the static defaultTitle, so all instances read and write the same value.
			get { return defaultTitle; }
			set { defaultTitle = value; }
		}
		///<summary>
		///Settings Get Message.
		///</summary>
		///<param name="filter">Set for modify to view</param>
		public string GetKeyFor(FilterExpression filter)
		{
			// Also changes shared state: the filter is appended to the static StatusText, and the
			// returned value is the accumulated text, not just this filter's key.
			ActiveSource = filter;
			return StatusText;
		}
		///<summary>
		///Settings Get Message Object.
		///</summary>
		public FileNode FindItem(string key)
		{
			// Returns null for every key.
			return null;
		}

		#endregion (*)

		#region (*) Methods

		///<summary>
		///GetAllItems - Items of all loaded pages and the default objects.
		///</summary>
		public FileItemDto[] GetAllItems()
		{
			// Gathers each page's SortedItems and then the pending insertedItems; pages whose
			// SortedItems is null add nothing.
			List<FileItemDto> result = new List<FileItemDto>();
			foreach (SortableItemList10 page in groups)
			{
				if (page.SortedItems == null) continue;
				foreach (FileItemDto item in page.SortedItems)
				{
					// An item that is also pending in insertedItems is skipped here so that it
					// appears only once, at the end of the result.
					if (insertedItems == null || !insertedItems.Contains(item)) result.Add(item);
				}
			}
			if (insertedItems != null)
			{
				foreach (FileItemDto item in insertedItems) result.Add(item);
			}
			return result.ToArray();
		}

		///<summary>
		///AddItems - Add Items for use.
		///</summary>
		public void AddItems(FileItemDto[] items)
		{
			// Without an active page, unpinned items are held in insertedItems, and the ActivePage
			// setter later merges them into a page; with an active page they go straight into its
			// Items.
			if (ActivePage == null)
			{
				foreach (FileItemDto Item in items)
				{
					if (insertedItems == null) insertedItems = new System.Collections.ObjectModel.ObservableCollection<FileItemDto>();
					if (!Item.IsPinned)
					{
						// Duplicates are found by comparing Id strings in a linear scan. A
						// matching item is ignored entirely and its Owner is not set.
						if (insertedItems.Where(d => d.Id.ToString() == Item.Id.ToString()).Count() == 0)
						{
							Item.Owner = this.RecordProvider;
							insertedItems.Add(Item);
						}

					}
					else
					{
						FileItemDto existing = null;
						// A pinned item that is new is only registered in the map here, not added
						// to any list; for a known id, only its Entity is copied onto the existing
						// wrapper and the new object is dropped.
						if (!entriesByName.TryGetValue(Item.Id.ToString(), out existing)) entriesByName.Add(Item.Id.ToString(), Item);
						else existing.Entity = Item.Entity;
					}
				}
			}
			else
			{
				foreach (FileItemDto Item in items)
				{
					// The active page's Items is created on first use.
					if (ActivePage.Items == null) ActivePage.Items = new System.Collections.ObjectModel.ObservableCollection<FileItemDto>();
					if (!Item.IsPinned)
					{
						if (ActivePage.Items.Where(d => d.Id.ToString() == Item.Id.ToString()).Count() == 0)
						{
							Item.Owner = this.RecordProvider;
							ActivePage.Items.Add(Item);
						}

					}
					else
					{
						FileItemDto existing = null;
						if (!entriesByName.TryGetValue(Item.Id.ToString(), out existing))
						{
							entriesByName.Add(Item.Id.ToString(), Item);
							// With an active page, a new pinned wrapper is both registered and
							// shown. A known one only has its Entity refreshed and is not added
							// again.
							ActivePage.Items.Add(Item);
						}
						else existing.Entity = Item.Entity;
					}
				}
			}
		}

		///<summary>
		///UpdateItems - Add Objects for use.
		///</summary>
		public void UpdateItems(FileItemDto[] items)
		{
			// Registers each item by its entity id, replacing any earlier wrapper, unlike
			// AddItems, which keeps the existing one. Items whose change kind is not Deleted,
			// Created or Changed are only registered and reach no observer.
			bool isDeleted, isCreated, isChanged;
			foreach (FileItemDto Item in items)
			{
				// The map key comes from Entity, while the change kind below is read from Record.
				FileRecord12 record = Item.Entity;
				if (entriesByName.ContainsKey(record.Id.ToString())) entriesByName[record.Id.ToString()] = Item;
				else entriesByName.Add(record.Id.ToString(), Item);
				Item.Owner = RecordProvider;
				isDeleted = Item.Record.ChangeType == ChangeKind.Deleted;
				isCreated = Item.Record.ChangeType == ChangeKind.Created;
				isChanged = Item.Record.ChangeType == ChangeKind.Changed;
				if (isDeleted || isCreated || isChanged)
				{
					// Observers holds weak references; dead ones are skipped, not removed.
					foreach (System.WeakReference reference in Observers)
					{
						if (!reference.IsAlive || reference.Target == null) continue;

						// Only active PageHost targets are notified. Creations and deletions go to
						// the host's active page, and only if that page is active; plain changes
						// go to RefreshItem.
						PageHost host = reference.Target as PageHost;
						if (host != null)
						{
							//-------------------------------------------------------------------------------------------

							if (host.IsActive)
							{
								if (isDeleted || isCreated)
								{
									if (host.ActivePage != null)
									{
										if (host.ActivePage.IsActive) host.ActivePage.ApplyChange(Item, isDeleted, isCreated);
									}
								}
								else host.RefreshItem(Item);
							}
						}
					}
				}
			}
		}

		///<summary>
		///LoadRecords - Add/Change notify data.
		///</summary>
		public void LoadRecords(RecordBase[] records)
		{
			// When called off the Dispatcher thread, the method re-invokes itself there
			// synchronously, so entriesByName and the observers are touched only on that thread.
			if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(new Action<RecordBase[]>(LoadRecords), new object[] { records });
			else
			{
				List<FileItemDto> items = new List<FileItemDto>();
				foreach (RecordBase record in records)
				{
					AudioEntity entity = record as AudioEntity;

					FileItemDto item = default(FileItemDto);
					// A deleted record gets a new wrapper because it may no longer have a
					// registered one. Other records must map to a known wrapper, found by entity
					// id.
					if (record.ChangeType == ChangeKind.Deleted) item = new FileItemDto(entity);
					else
					{
						// If a changed record has no known item, only that record is skipped.
						if (!entriesByName.TryGetValue(entity.Id.ToString(), out item)) continue;
					}
					item.IsChanged = true;
					// Sets a static flag shared by all FileItemDto users, not just this instance.
					FileItemDto.HasChanges = true;
					items.Add(item);
				}
				this.UpdateItems(items.ToArray());
			}
		}

		///<summary>
		///Reload - Reset datasource.
		///</summary>
		public void Reload() { RefreshWith(PendingNode); }

		public void RefreshWith(FilterExpression filter)
		{
			// Clearing the pages first means the provider key and the count below always describe
			// a fresh, empty set of pages.
			this.ResetPages();
			this.RecordProvider.SetKey(filter);
			this.loadedCount = this.RecordProvider.CountItems();
			int count = this.loadedCount;

			// With no filter and no records, one empty placeholder page is added and counted, so
			// the view still has one page.
			if (filter == null && loadedCount == 0)
			{
				SortableItemList10 page = new SortableItemList10();
				page.PageCount = 0;
				this.groups.Add(page);
				page.Items = new System.Collections.ObjectModel.ObservableCollection<FileItemDto>();
				page.FilteredItems = new System.Collections.ObjectModel.ObservableCollection<FileItemDto>();
				count = 1;
			}
			this.hasMorePages = this.CurrentPageIndex >= count;
			// CurrentPageIndex acts as the page size here, as in the loaders' Take calls, and
			// PageCount is the rounded-up quotient. For example, 45 records with a size of 20 give
			// 45/20 = 2, plus 1 for the remainder of 5, so 3 pages.
			SetValue(AudioStreamViewModel.PageCountProperty, count / this.CurrentPageIndex + (count % this.CurrentPageIndex > 0 ? 1 : 0));
		}
		///<summary>
		///ReloadSource - Apply the current filter to the data source.
		///</summary>
		public void ReloadSource()
		{
			// Only sets the provider key. Unlike Reload, it does not rebuild the pages or
			// recompute PageCount.
			this.RecordProvider.SetKey(PendingNode);
		}

		///<summary>
		///ResetPages - Clear for all collection.
		///</summary>
		public void ResetPages()
		{
			// While FileSystemSyncView is not initialized, the unpinned items of every page are
			// carried over into insertedItems before the pages are dropped, so the next active
			// page or page 0 shows them again.
			SortableItemList10.Reset();
			if (FileSystemSyncView.IsInitialized == false)
			{
				if (this.insertedItems == null) this.insertedItems = new System.Collections.ObjectModel.ObservableCollection<FileItemDto>();
				else this.insertedItems.Clear();
				foreach (SortableItemList10 page in this.groups)
				{
					// Relies on every page in groups having a non-null Items collection.
					FileItemDto[] defaults = page.Items.Where(d => d.IsPinned == false).ToArray();
					//show default
					foreach (FileItemDto item in defaults)
					{
						if (!insertedItems.Contains(item)) insertedItems.Add(item);
					}
					//leave default
					foreach (FileItemDto item in page.Items)
					{
						// Items that were not carried over (the pinned ones) lose their Entity.
						// They stay in entriesByName, and the loaders give them a fresh entity
						// when their id appears again.
						if (!insertedItems.Contains(item)) item.Entity = null;
					}
				}
			}
			this.groups.Clear();
			// Clearing the flag lets the loaders run again for the new key.
			this.exhausted = false;
			if (this.sections != null) this.sections.Clear();
			// Sets the field rather than the property, so the merge in the ActivePage setter does
			// not run.
			activePage = null;
		}
		///<summary>
		///ActivePage - Render page.
		///</summary>
		public SortableItemList10 ActivePage
		{
			// On a non-null value, the pending insertedItems are merged once into the page,
			// skipping items it already holds. The list is then set to null, so later AddItems
			// calls go straight to this page. Setting null leaves the pending items in place.
			get { return activePage; }
			set
			{
				activePage = value;
				if (value != null)
				{
					if (insertedItems != null)
					{
						foreach (FileItemDto item in insertedItems)
						{
							if (!value.Items.Contains(item)) value.Items.Add(item);
						}
						insertedItems = null;
					}
					value.SortIndex = PageSlot;
				}
			}
		}
		///<summary>
		///LastPage - Default page - 'root' folder.
		///</summary>
		public IPageSource LastPage
		{
			// Returns the active page, not the last page in groups.
			get { return activePage; }
		}

		///<summary>
		///SaveItem - Add object for use.
		///</summary>
		public void SaveItem(FileItemDto item)
		{
			// The record goes to the provider's entity set after an as-cast to AudioEntity.
			RecordProvider.AddToEntitySet(item.Record as AudioEntity);
		}

		///<summary>
		///DeleteItem - Delete object for use.
		///</summary>
		public void DeleteItem(FileItemDto item)
		{
			RecordProvider.RemoveFromEntitySet(item.Record as AudioEntity);
		}

		///<summary>
		///GetDocuments - Load all pages and return their items.
		///</summary>
		public IDocumentEntity[] GetDocuments()
		{
			// Returns an empty array when neither source is set. If a load fails, it returns null
			// rather than a partial list.
			if (this.sourceEntries == null && this.selectedItems == null) return new IDocumentEntity[0];
			List<FileItemDto> items = new List<FileItemDto>();
			bool isValid = true;
			while (!this.exhausted && isValid) this.exhausted = !this.LoadNextPages(out isValid);
			if (isValid)
			{
				foreach (SortableItemList10 page in this.groups)
					items.AddRange(page.Items);
				return items.ToArray();
			}
			else return null;
		}

		///<summary>
		///GetAllPages - Load and return all pages.
		///</summary>
		public IPageSource[] GetAllPages()
		{
			if (this.sourceEntries != null || this.selectedItems != null)
			{
				List<SortableItemList10> pages = new List<SortableItemList10>();
				bool isValid = true;
				while (!this.exhausted && isValid) this.exhausted = !this.LoadNextPagesLazy(out isValid);
				if (isValid)
				{
					foreach (SortableItemList10 page in this.groups)
						pages.Add(page);
					return pages.ToArray();
				}
				else return null;
			}
			else return new IPageSource[0];
		}

		///<summary>
		///GetPageWindow - Read objects.
		///</summary>
		public IPageSource[] GetPageWindow()
		{
			if (this.sourceEntries != null || this.selectedItems != null)
			{
				bool isValid;
				// Moves the window forward by PageWindow pages with lazy loading and then returns
				// whatever sections now holds.
				this.MovePagesLocked(this.PageWindow, out isValid);
				if (isValid)
				{
					{
						List<SortableItemList10> pages = new List<SortableItemList10>();
						foreach (SortableItemList10 page in this.Sections) pages.Add(page);
						return pages.ToArray();
					}
				}
				else return null;
			}
			else return new IPageSource[0];
		}

		///<summary>
		///MovePages - Read objects.
		///</summary>
		public int MovePages(int count, out bool isValid)
		{
			isValid = true;
			// A positive count moves the window forward, a negative one moves it back, and zero
			// does nothing.
			if (count == 0) return 0;
			if (count > 0)
			{
				int startIndex = GetNextStartIndex();
				while ((startIndex + count) > groups.Count && !this.exhausted && isValid) this.exhausted = !this.LoadNextPages(out isValid);
				if (!isValid) return 0;
				if ((startIndex + count) > groups.Count) count = groups.Count - startIndex;
				for (int i = startIndex; i < startIndex + count; i++) sections.Add(groups[i]);
				while (count > 0 && sections.Count > count) sections.RemoveAt(0);
				// When nothing could be loaded, an empty page 0 is added so the window always has
				// one page.
				if (groups.Count == 0)
				{
					SortableItemList10 page = new SortableItemList10();
					page.PageCount = 0;
					this.groups.Add(page);
					page.Items = new System.Collections.ObjectModel.ObservableCollection<FileItemDto>();
					page.FilteredItems = new System.Collections.ObjectModel.ObservableCollection<FileItemDto>();
					sections.Add(page);
				}
				return count;
			}
			else
			{
				int shift = -count;
				// A page's PageCount holds its index in groups. The backward shift is clamped so
				// it never goes before page 0. For example, a window starting at page 1 moved by
				// -3 inserts only page 0 and returns -1.
				int firstIndex = sections[0].PageCount;
				if (shift > firstIndex) shift = firstIndex;
				int index = firstIndex - 1;
				for (; index >= (firstIndex - shift); index--) sections.Insert(0, groups[index]);
				while (sections.Count > (cacheLimit)) sections.RemoveAt(cacheLimit);
				return -shift;
			}
		}

		///<summary>
		///MovePagesLocked - Move the page window, loading pages lazily.
		///</summary>
		public int MovePagesLocked(int count, out bool isValid)
		{
			isValid = true;
			if (count == 0) return 0;
			// Off the dispatcher thread the whole call runs on it, so the lock is only taken there
			// and a caller holding it never waits on the dispatcher.
			if (!this.Dispatcher.CheckAccess())
			{
				bool done = true;
				// Invoke is synchronous, so done, which the lambda writes, is set by the time it
				// is copied to isValid.
				int moved = (int)this.Dispatcher.Invoke(new Func<int>(() => MovePagesLocked(count, out done)));
				isValid = done;
				return moved;
			}
			lock (this)
			{
				if (count > 0)
				{
					int startIndex = GetNextStartIndex();
					while ((startIndex + count) > groups.Count && !this.exhausted && isValid) this.exhausted = !this.LoadNextPagesLazy(out isValid);
					if (!isValid) return 0;
					if ((startIndex + count) > groups.Count) count = groups.Count - startIndex;

					AppendPages(startIndex, count);
					return count;
				}
				else
				{
					int shift = -count;
					int firstIndex = sections[0].PageCount;
					if (shift > firstIndex) shift = firstIndex;
					int index = firstIndex - 1;
					for (; index >= (firstIndex - shift); index--) sections.Insert(0, groups[index]);
					while (sections.Count > (cacheLimit)) sections.RemoveAt(cacheLimit);
					return -shift;
				}
			}
		}

		private int GetNextStartIndex()
		{
			// Creates sections on the first call and returns 0. Otherwise it returns one past the
			// index of the last page in the window, or 0 when the window is empty.
			if (!this.Dispatcher.CheckAccess()) return (int)this.Dispatcher.Invoke(new CountProvider(GetNextStartIndex));
			else
			{
				int startIndex = 0;
				if (sections == null) sections = new ObservableCollection<SortableItemList10>();
				else if (sections.Count > 0)
				{
					startIndex = sections[sections.Count - 1].PageCount + 1;//pageId + 1
				}
				return startIndex;
			}
		}

		private void AppendPages(int startIndex, int count)
		{
			// Re-invokes itself on the Dispatcher thread, then appends the requested groups, trims
			// the window to count pages and adds the placeholder page when groups is empty, as
			// MovePages does.
			if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(new AppendPagesDelegate(AppendPages), new object[] { startIndex, count });
			else
			{
				for (int i = startIndex; i < startIndex + count; i++) sections.Add(groups[i]);
				while (count > 0 && sections.Count > count) sections.RemoveAt(0);
				if (groups.Count == 0)
				{
					SortableItemList10 page = new SortableItemList10();
					page.PageCount = 0;
					this.groups.Add(page);
					page.Items = new System.Collections.ObjectModel.ObservableCollection<FileItemDto>();
					page.FilteredItems = new System.Collections.ObjectModel.ObservableCollection<FileItemDto>();
					sections.Add(page);
				}
			}
		}

		///<summary>
		///LoadNextPages - Build pages with their items.
		///</summary>
		private bool LoadNextPages(out bool isValid)
		{
			isValid = true;
			// When FileSystemSyncView is initialized a provider is required, and without one
			// nothing loads. The return value is true while more pages may follow.
			if ((FileSystemSyncView.IsInitialized ? this.RecordProvider != null : true))
			{
				// Stops at once when all PageCount pages from RefreshWith already exist.
				if (this.groups.Count == this.PageCount) return false;

				FileRecord12 lastRecord = null;
				// The DataInfo of the last page, which is its last record, is passed to LoadSource
				// as the point to resume from.
				if (this.groups != null) if (this.groups.Count > 0) lastRecord = this.groups[this.groups.Count - 1].DataInfo;

				int pageIndex = 0;
				for (; pageIndex < this.pageLimit; pageIndex++)
				{

					#region page

					List<FileRecord12> records = new List<FileRecord12>();

					//-------------------------------------
					IEnumerable<AudioEntity> entries = RecordProvider.LoadSource(lastRecord, out isValid);
					// A provider failure returns true, but isValid is false, so the callers stop
					// and return null or 0.
					if (!isValid) return true;
					// Each page holds at most CurrentPageIndex records, the page size RefreshWith
					// used.
					entries = entries.Take(this.CurrentPageIndex);
					foreach (AudioEntity entry in entries) records.Add(entry);
					//-------------------------------------
					if (records.Count == 0) return false;

					SortableItemList10 page = new SortableItemList10();

					page.IsLoaded = true;

					// The page's index in groups, which GetNextStartIndex and the backward moves
					// rely on.
					page.PageCount = this.groups.Count;
					lastRecord = records[records.Count - 1];
					page.SortIndex = this.PageSlot;
					// The sort direction for PageSlot is Descending while IsBusy is false and
					// Ascending while it is true.
					page.previousSortDirections[PageSlot] = !this.IsBusy ? SortableItemList10.SortDirection.Descending : SortableItemList10.SortDirection.Ascending;
					page.ItemAdded = this.Owner;
					page.Container = this;
					// PreviousItem wraps the page's last record and CurrentItem its first, each as
					// a new wrapper.
					page.PreviousItem = new FileItemDto(lastRecord);
					page.CurrentItem = new FileItemDto(records[0]);
					page.Items = new System.Collections.ObjectModel.ObservableCollection<FileItemDto>();
					foreach (FileRecord12 record in records)
					{
						FileItemDto item;
						// A pinned record reuses its registered wrapper with a fresh Entity, so
						// one object follows it across pages and reloads; an unpinned record gets
						// a new wrapper every time.
						if (record.IsPinned)
						{
							if (entriesByName.TryGetValue(record.Id.ToString(), out item)) item.Entity = record;
							else
							{
								item = new FileItemDto(record);
								entriesByName.Add(record.Id.ToString(), item);
							}
						}
						else item = new FileItemDto(record);
						item.page = page;
						item.Owner = RecordProvider;
						// Excluded items, such as moved ones queued by QueueItem, are wrapped but
						// not shown.
						if (!item.IsExcluded)
						{
							page.Items.Add(item);
						}
					}

					///<summary>
					///SortedItems - No Available object.
					///</summary>
					if (page.PageCount == 0) if (this.insertedItems != null)
						{
							page.SortedItems = this.insertedItems;
							foreach (FileItemDto item in insertedItems)
							{
								if (item.IsExcluded == false && !page.Items.Contains(item))
								{
									page.Items.Add(item);
								}
							}
						}
					//-----------------------------------------------------------
					this.groups.Add(page);
					// Set after the page is added, so the next call resumes after this page's last
					// record.
					page.DataInfo = lastRecord;
					//-----------------------------------------------------------

					if (records.Count < this.batchSize) return false;
					#endregion
				}
				// After pageLimit full pages, more may follow only while groups is below maxPages.
				return pageIndex == pageLimit && this.groups.Count < this.maxPages;
			}
			return false;
		}

		///<summary>
		///LoadNextPagesLazy - Build pages, items are loaded later.
		///</summary>
		private bool LoadNextPagesLazy(out bool isValid)
		{
			isValid = true;
			if ((FileSystemSyncView.IsInitialized ? this.RecordProvider != null : true))
			{
				if (this.groups.Count == this.PageCount) return false;

				FileRecord12 lastRecord = null;
				if (this.groups != null) if (this.groups.Count > 0) lastRecord = this.groups[this.groups.Count - 1].DataInfo;

				int pageIndex = 0;
				for (; pageIndex < this.pageLimit; pageIndex++)
				{
					int loaded = 0;
					#region page
					//-------------------------------------
					IEnumerable<AudioEntity> entries = RecordProvider.LoadSource(lastRecord, out isValid);
					if (!isValid) return true;
					// entries is a deferred Take over LoadSource's result. It is enumerated here
					// by FirstOrDefault and by the loop, and again by AddPage when the page is
					// filled.
					entries = entries.Take(this.CurrentPageIndex);
					if (entries.FirstOrDefault() == null) return false;
					//-------------------------------------
					SortableItemList10 page = this.CreatePage();
					// No wrappers are made here; the page keeps the query as its DataSource until
					// AddPage runs.
					page.DataSource = entries;
					foreach (AudioEntity entry in entries)
					{
						lastRecord = entry;
						loaded++;
					}
					// PageCount, sorting and the empty Items collection are set on the Dispatcher
					// thread as the page joins groups; DataInfo follows, so the next call can
					// resume.
					this.AddPageOnUi(page);
					page.DataInfo = lastRecord;
					if (loaded < this.batchSize) return false;
					#endregion
				}
				return pageIndex == pageLimit && this.groups.Count < this.maxPages;
			}
			return false;
		}

		///<summary>
		///CreatePage - Get page instance object.
		///</summary>
		private SortableItemList10 CreatePage()
		{
			// Builds the page on the Dispatcher thread, like every other change to groups and
			// sections here.
			if (!this.Dispatcher.CheckAccess()) return (SortableItemList10)this.Dispatcher.Invoke(new CreatePageDelegate(CreatePage));
			else
			{
				SortableItemList10 page = new SortableItemList10();
				return page;
			}
		}


		///<summary>
		///AddPageOnUi - Render page.
		///</summary>
		private void AddPageOnUi(SortableItemList10 page)
		{
			if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(new AddPageDelegate(AddPageOnUi), new object[] { page });
			else
			{
				{
					page.PageCount = this.groups.Count;
					page.SortIndex = this.PageSlot;
					page.previousSortDirections[PageSlot] = !this.IsBusy ? SortableItemList10.SortDirection.Descending : SortableItemList10.SortDirection.Ascending;
					page.ItemAdded = this.Owner;
					page.Container = this;
					page.Items = new System.Collections.ObjectModel.ObservableCollection<FileItemDto>();
					this.groups.Add(page);
				}
			}
		}


		///<summary>
		///AddPage - Load items from page.
		///</summary>
		public void AddPage(IPageSource source)
		{
			// Fills a lazily built page only once. IsLoaded is set before the DataSource check, so
			// a page without a source is marked loaded and stays empty.
			if (source.IsLoaded) return;
			// source must be a SortableItemList10 for the lines below.
			SortableItemList10 page = source as SortableItemList10;
			page.IsLoaded = true;
			List<FileRecord12> records = new List<FileRecord12>();
			if (page.DataSource == null) return;
			foreach (AudioEntity entry in page.DataSource) records.Add(entry);

			// Wraps records as LoadNextPages does, sharing pinned wrappers through entriesByName
			// and leaving out excluded items.
			foreach (FileRecord12 record in records)
			{
				FileItemDto item;
				if (record.IsPinned)
				{
					if (entriesByName.TryGetValue(record.Id.ToString(), out item)) item.Entity = record;
					else
					{
						item = new FileItemDto(record);
						entriesByName.Add(record.Id.ToString(), item);
					}
				}
				else item = new FileItemDto(record);
				item.page = page;
				item.Owner = RecordProvider;
				if (!item.IsExcluded)
					page.Items.Add(item);
			}
			// Unlike the eager loader, CurrentItem and PreviousItem are the first and last shown
			// items, after exclusions.
			if (page.Items.Count > 0)
			{
				page.CurrentItem = page.Items[0];
				page.PreviousItem = page.Items[page.Items.Count - 1];
			}

			// Page 0 merges the pending insertedItems, as in LoadNextPages.
			if (page.PageCount == 0) if (this.insertedItems != null)
				{
					page.SortedItems = this.insertedItems;
					foreach (FileItemDto item in insertedItems)
					{
						if (item.IsExcluded == false && !page.Items.Contains(item))
						{
							page.Items.Add(item);
						}
					}
				}
		}
		///<summary>
		///AttachRecord - Load value for item.
		///</summary>
		public void AttachRecord(FileItemDto item, string id)
		{
			// Entity is replaced only when the id is found, but Owner is set whenever a provider
			// exists. entriesByName is not touched.
			EntryProvider provider = RecordProvider;
			if (provider != null)
			{
				FileRecord12 record = provider.FindById(id);
				if (record != null) item.Entity = record;
				item.Owner = provider;
			}
		}

		/// <summary>
		/// Returns the shared wrapper for the record's id, registering a new one if needed, or null
		/// when there is no provider or no matching record.
		/// </summary>
		public FileItemDto FindOrCreateItem(string id)
		{
			EntryProvider provider = RecordProvider;
			if (provider == null) return null;
			FileRecord12 record = provider.FindById(id);
			if (record != null)
			{
				FileItemDto item;
				if (entriesByName.TryGetValue(record.Id.ToString(), out item)) item.Entity = record;
				else
				{
					item = new FileItemDto(record);
					entriesByName.Add(record.Id.ToString(), item);
				}
				item.Owner = provider;
				return item;
			}
			return null;
		}

		/// <summary>
		/// Whatever the argument, this clears the map of shared pinned wrappers, so later loads
		/// create new ones.
		/// </summary>
		public void SetAutoSave(bool enabled) { entriesByName.Clear(); }

		private void OnRecordsChanged(RecordBase sender, List<ArchiveRecord> records, string propertyName)
		{
			// Only this one property name is handled; every other notification returns before any
			// thread marshalling.
			if (propertyName != "__1106786302") return;
			// Re-invokes itself synchronously on the Dispatcher thread with the same arguments.
			if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(new ListLoadedHandler<ArchiveRecord>(OnRecordsChanged), new object[] { sender, records, propertyName });
			else
			{
				List<ChangeItem2> items = new List<ChangeItem2>();
				foreach (ArchiveRecord record in records)
				{
					ChangeItem2 item = new ChangeItem2(record);
					item.IsChanged = true;
					ChangeItem2.HasChanges = true;
					items.Add(item);
				}
				// Change items go to FileSystemSyncView.FileEntryChanges rather than to this
				// instance, and an empty batch is not forwarded.
				if (items.Count > 0) FileSystemSyncView.FileEntryChanges.UpdateItems(items.ToArray());
			}
		}

		/// <summary>
		/// Makes no change to the records.
		/// </summary>
		private void OnRecordsChanging(RecordBase sender, ref List<ArchiveRecord> records, string propertyName)
		{
		}
		#endregion (*)
	}
}
