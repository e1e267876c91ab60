/*
 * Loads file-change records page by page from the active table and tracks new and deleted entries
 * until they are submitted or rejected. The active table is FileTable (FileRecord8) while
 * FileSystemSyncView.IsInitialized is false, and FolderTable (ApplicationRecord) otherwise.
 * LoadNextPages and LoadPageBlocks append pages to pageRecords, each continuing the source
 * enumeration after the State record of the last page; MovePages and ShiftPages then slide the
 * cachedPages window over pageRecords. New entries wait in pendingItems until a page takes them,
 * MarkDeleted queues entries in changedItems, and SubmitChanges or RejectChanges consumes both
 * lists. itemCache, keyed by the Id string, lets a cached record keep the same FileItem13 across
 * loads and updates.
 */
using System;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Windows;
using System.Collections;
using System.Collections.ObjectModel;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;
using System.Windows.Controls;


namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListPanel : DependencyObject, IPagedDocument
	{
		/// <summary>
		/// Queues one new entry for insertion into the active table. The IsPersisted guard means an
		/// entry reached both through page 0's SecondaryView and through pendingItems, which can be
		/// the same collection, is inserted only once. UpdateRecord runs before the check, so it
		/// also runs for entries that are already persisted.
		/// </summary>
		void QueueInsert(FileItem13 page)
		{
			page.UpdateRecord();

			if (page.IsPersisted == false)
			{
				if (FileSystemSyncView.IsInitialized == false)
					FileTable.InsertOnSubmit(page.Data as FileRecord8);
				else
					FolderTable.InsertOnSubmit(page.Data as ApplicationRecord);

				page.IsPersisted = true;
				page.DisplayMode = ContentMode.Compact;
			}
		}

		/// <summary>
		/// When the active table is not writable, nothing is queued and both change flags stay set.
		/// Otherwise inserts are queued first, then removals, and the change flags are cleared.
		/// </summary>
		public void SubmitChanges(bool force)
		{
			
			if ((FileSystemSyncView.IsInitialized && FolderTable.IsSourceWritable == false) || (FileSystemSyncView.IsInitialized == false && FileTable.IsSourceWritable == false))
				return;

			FileItem13 page;

			// LoadNextPages sets a SecondaryView only on page 0, where it is the pendingItems
			// collection that existed when that page was loaded.
			foreach (SortableItemView parentPage in pageRecords)
			{
				if (parentPage.SecondaryView == null || parentPage.SecondaryView.Count == 0)
					continue;

				foreach (var temp in parentPage.SecondaryView)
				{
					QueueInsert(temp);
				}
			}

			// Pending entries not attached to page 0 (no page loaded yet, or after ResetPages) are
			// inserted here; those the page loop saved are persisted already.
			if (pendingItems != null)
			{
				foreach (var temp in pendingItems)
				{
					QueueInsert(temp);
				}
			}

			pendingItems = null;

			// An entry marked for deletion that was never persisted has no table row to remove, so
			// it is simply dropped along with the list.
			if (changedItems != null)
			{
				foreach (var temp in changedItems)
				{
					page = temp;

					if (page.IsPersisted)
					{
						if (FileSystemSyncView.IsInitialized == false)
							FileTable.RemoveOnSubmit(page.Data as FileRecord8);
						else
							FolderTable.RemoveOnSubmit(page.Data as ApplicationRecord);
					}
				}

				changedItems = null;
			}

			FileSystemSyncView.ChangesSaved = true;
			FileItem13.HasChanges = false;
		}

		public void ClearPending()
		{
			if (pendingItems != null)
				pendingItems.Clear();
		}

		/// <summary>
		/// Runs after a submit. It takes persisted, non-cached entries out of the page lists and
		/// marks each one IsCached first. The ToArray copy is needed because removing from Items
		/// while enumerating it would throw.
		/// </summary>
		public void RemoveSubmittedItems()
		{
			if (pendingItems != null)
				pendingItems.Clear();

			foreach (SortableItemView parentPage in pageRecords)
			{
				FileItem13[] arrToDelete = parentPage.Items.Where(d => d.IsCached == false && d.IsPersisted).ToArray();

				foreach (FileItem13 page in arrToDelete)
				{
					page.IsCached = true;
					parentPage.Items.Remove(page);
				}
			}
		}

		/// <summary>
		/// Undoes changes without touching the tables. Deletion marks are cleared, and every entry
		/// that was never persisted is discarded. Like SubmitChanges, it does nothing when the
		/// active table is not writable.
		/// </summary>
		public void RejectChanges(bool force)
		{
			if ((FileSystemSyncView.IsInitialized && FolderTable.IsSourceWritable == false) || (FileSystemSyncView.IsInitialized == false && FileTable.IsSourceWritable == false))
				return;

			if (changedItems != null)
			{
				foreach (var temp in changedItems)
				{
					temp.IsDeleted = false;
				}

				changedItems = null;
			}

			FileItem13[] arrToDelete;
			FileItem13 page;

			if (pendingItems != null)
			{
				// Only unpersisted entries are removed, and persisted ones stay. The array copy
				// keeps Remove from changing the collection under its own enumerator.
				arrToDelete = pendingItems.Where(d => d.IsPersisted == false).ToArray();

				foreach (var temp in arrToDelete)
				{
					page = temp;
					pendingItems.Remove(page);
				}
			}

			foreach (SortableItemView parentPage in pageRecords)
			{
			    if (parentPage.SecondaryView == null ||
			        parentPage.SecondaryView.Count == 0)
					continue;

				// When page 0's SecondaryView is the same collection as pendingItems, its
				// unpersisted entries were already removed above, so this finds none.
				arrToDelete = parentPage.SecondaryView.Where(d => d.IsPersisted == false).ToArray();

				foreach (var temp in arrToDelete)
				{
					page = temp;
					parentPage.SecondaryView.Remove(page);
				}
			}

			FileItem13.HasChanges = false;
		}
		
		/// <summary>
		/// True as soon as pendingItems or any page's SecondaryView holds at least one entry; the
		/// contents are not inspected.
		/// </summary>
		public bool HasItems 
		{ 
			get 
			{
				if (pendingItems != null && pendingItems.Count > 0)
					return true;

				foreach (SortableItemView parentPage in pageRecords)
				{
					if (parentPage.SecondaryView == null ||
						parentPage.SecondaryView.Count == 0)
						continue;

					return true;
				}

				return false; 
			} 
		}

		/// <summary>
		/// Page SecondaryViews are gathered first, skipping entries found in pendingItems, and then
		/// all of pendingItems is added. An entry shared by both is therefore listed once, at the
		/// position it has in pendingItems.
		/// </summary>
		public FileItem13[] GetNewItems()
		{
			List<FileItem13> lstTemp = new List<FileItem13>();
			FileItem13 page;

			foreach (SortableItemView parentPage in pageRecords)
			{
				if (parentPage.SecondaryView == null)
					continue;

				foreach (var temp in parentPage.SecondaryView)
				{
					page = temp;
					
					if (pendingItems == null || pendingItems.Contains(page) == false)
						lstTemp.Add(page);
				}
			}

			if (pendingItems != null)
			{
				foreach (var temp in pendingItems)
				{
					page = temp;
					lstTemp.Add(page);
				}
			}

			return lstTemp.ToArray();
		}

		/// <summary>
		/// Places incoming entries either in pendingItems, when no page block is current, or in the
		/// current page block. Duplicates are detected by comparing Id.ToString(), so an entry
		/// whose Id is already present is ignored.
		/// </summary>
		public void AddItems(FileItem13[] items)
		{
			FileItem13 oldPage;

		    if (CurrentPageBlock == null)
		    {
		        foreach (var temp in items)
		        {
		            FileItem13 newItem = temp;

		            if (pendingItems == null)
		                pendingItems = new ObservableCollection<FileItem13>();


		            // Non-cached entries get the active table as their Source before they are
		            // stored.
		            if (!newItem.IsCached)
		            {
		                if (pendingItems.Where(d => d.Id.ToString() ==
		                                           newItem.Id.ToString()).Count() == 0)
		                {
		                    if (FileSystemSyncView.IsInitialized == false)
		                        newItem.Source = FileTable;
		                    else newItem.Source = FolderTable;
		                    pendingItems.Add(newItem);
		                }
		            }
		            else
		            {
		                // Without a current page block, a cached entry only goes into itemCache.
		                // If its Id is already cached, just the Data of the existing item is
		                // replaced, so references to that item stay valid.
		                if (itemCache.TryGetValue(newItem.Id.ToString(), out oldPage) == false)
		                    itemCache.Add(newItem.Id.ToString(), newItem);
		                else oldPage.Data = newItem.Data;
		            }
		        }
		    }
		    else
		    {
		        foreach (var temp in items)
		        {
		            FileItem13 item = temp;

		            if (CurrentPageBlock.Items == null)
		                CurrentPageBlock.Items = new ObservableCollection<FileItem13>();

		            if (!item.IsCached)
		            {
		                if (CurrentPageBlock.Items.Where(d => d.Id.ToString() ==
		                                                item.Id.ToString()).Count() == 0)
		                {
		                    if (FileSystemSyncView.IsInitialized == false)
		                        item.Source = FileTable;
		                    else item.Source = FolderTable;
		                    CurrentPageBlock.Items.Add(item);
		                }
		            }
		            else
		            {
		                // With a current page block, a newly cached entry is also shown on that
		                // page. A known Id only refreshes the Data of the existing item.
		                if (itemCache.TryGetValue(item.Id.ToString(), out oldPage) == false)
		                {
		                    itemCache.Add(item.Id.ToString(), item);
		                    CurrentPageBlock.Items.Add(item);
		                }
		                else oldPage.Data = item.Data;
		            }
		        }
		    }			
		}

		/// <summary>
		/// Every given item replaces or adds its itemCache entry by Id string and is bound to the
		/// active table. Only Created, Modified and Deleted kinds are pushed to the observers; any
		/// other kind is cached silently.
		/// </summary>
		public void UpdateItems(FileItem13[] items)
		{
			FileChangeItem item;

			foreach (FileItem13 page in items)
			{
				item = page.Data;

				if (itemCache.ContainsKey(item.Id.ToString()))
					itemCache[item.Id.ToString()] = page;
				else itemCache.Add(item.Id.ToString(), page);
				
				if (FileSystemSyncView.IsInitialized == false)
					page.Source = FileTable;
				else page.Source = FolderTable;

				bool isCreated = page.Data.Kind == GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeKind.Created;
				bool isModified = page.Data.Kind == GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeKind.Modified;
				bool isDeleted = page.Data.Kind == GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeKind.Deleted;

				if (isCreated || isModified || isDeleted)
				{					
					foreach (WeakReference wr in Observers)
					{
						// Observers are held through WeakReference, so a host that has been
						// collected is skipped, not kept alive.
						if (wr.IsAlive == false || wr.Target == null)
							continue;

						PageHost fileSystem = wr.Target as PageHost;

						if (fileSystem != null && fileSystem.IsActive)
						{
							// Created and modified entries refresh the host's current page block,
							// and only when that block is active. Deleted entries are removed from
							// the host directly.
							if (isCreated || isModified)
							{
								if (fileSystem.CurrentPageBlock != null && fileSystem.CurrentPageBlock.IsActive)
									fileSystem.CurrentPageBlock.Refresh(page, isCreated, isModified);
							}
							else fileSystem.RemoveItem(page);									
						}
					}
				}
			}
		}
			
		/// <summary>
		/// True only while MarkDeleted has queued entries that have not yet been submitted or
		/// rejected.
		/// </summary>
		public bool HasPendingChanges 
		{ 
			get 
			{
                return changedItems != null && changedItems.Count > 0;
			} 
		}

        /// <summary>
        /// Every item is queued, but only a persisted item is flagged IsDeleted. SubmitChanges
        /// later issues removals for the persisted ones only.
        /// </summary>
        public void MarkDeleted(FileItem13 Item)
		{
			if (Item.IsPersisted)
				Item.IsDeleted = true;

			if (changedItems == null)
				changedItems = new ObservableCollection<FileItem13>();

			changedItems.Add(Item);
		}
		
		/// <summary>
		/// Turns incoming records into FileItem13 changes and hands them to UpdateItems, which
		/// updates the cache and notifies the observers.
		/// </summary>
		public void LoadRecords(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase[] records)
		{
			// Called from another thread, the method re-enters itself synchronously on the
			// dispatcher thread, so itemCache and the observers are only touched there.
			if (Dispatcher.CheckAccess() == false)
			{
				Dispatcher.Invoke(new Action<GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase[]>(LoadRecords), new object[] { records });
				return;
			}

			List<FileItem13> loadedItems = new List<FileItem13>();

			foreach (FileRecord8 temp in records)
			{
				FileRecord8 item = temp;
				FileItem13 page;

				if (item.Kind == GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeKind.Created)
					page = new FileItem13(item);
				else
				{
					// A non-created record whose Id is not cached is skipped. The other records
					// in the batch are still passed to UpdateItems.
					if (itemCache.TryGetValue(item.Id.ToString(), out page) == false)
						continue;
				}
				
				// Each accepted entry is flagged IsChanged, and the static HasChanges flag is
				// raised for all panels.
				page.IsChanged = true;
				FileItem13.HasChanges = true;
				loadedItems.Add(page);
			}

			UpdateItems(loadedItems.ToArray());
		}
				
		/// <summary>
		/// Reads and writes the KeyPath of whichever table is active, so the value changes along
		/// with FileSystemSyncView.IsInitialized.
		/// </summary>
		public string Title 
		{
			get 
			{
				return FileSystemSyncView.IsInitialized == false ? FileTable.KeyPath : FolderTable.KeyPath;
			}
			set
			{
				if (FileSystemSyncView.IsInitialized == false)
					FileTable.KeyPath = value;
				else FolderTable.KeyPath = value;
			}
		}

		public FilterExpression Mode
		{
			get
			{
				return PendingFilter;
			}

			set
			{
				PendingFilter = value;

				if (value != null)
				{
					// Reload resets the pages and applies the filter. Clearing the filter also
					// clears the title.
					Reload(PendingFilter);
				}
				else
				{
					Reload(null);
					Title = "";
				}
			}
		}

		/// <summary>
		/// Static, so the accumulated title is shared by every panel. Each set renders the filter
		/// through AppendFilter for the active record type and appends it to DefaultTitle.
		/// </summary>
		public static FilterExpression DefaultSource
		{
		  get
		  {
				return lastSource;
		  }

		  set
		  {
				lastSource = value;

		 		string str_annsbl = null;

				if (FileSystemSyncView.IsInitialized == false)
				    str_annsbl = CachedQueryBase<FileRecord8>.AppendFilter(value);
				else str_annsbl = CachedQueryBase<ApplicationRecord>.AppendFilter(value);

				if (String.IsNullOrEmpty(DefaultTitle))
					DefaultTitle = str_annsbl;
				else
				{
					// The AndOperator format string joins the old and new text. For example,
					// DefaultTitle "A" plus a new filter text "B" becomes that format with {0} =
					// "A" and {1} = "B".
					AndOperator format = new AndOperator();
					DefaultTitle = String.Format(format.Format, DefaultTitle, str_annsbl);
				}
			}
		}

		public static string DefaultTitle
		{
			get
			{
				return joinedTitle;
			}
			set
			{
				joinedTitle = value;
			}
		}

		/// <summary>
		/// Each call adds the filter to the shared static title, so repeated calls keep combining
		/// filters until DefaultTitle is cleared.
		/// </summary>
		public string GetKeyFor(FilterExpression filter)
		{
			DefaultSource = filter;		
			return DefaultTitle;
		}
			
		public FileNode FindItem(string name)
		{
			return null;
		}

		public void Reload()
		{
			Reload(PendingFilter);			
		}

		/// <summary>
		/// Throws away the loaded pages, applies the filter to the active table and recomputes the
		/// page count from the table's item count. Pages are then loaded lazily by the paging
		/// methods.
		/// </summary>
		public void Reload(FilterExpression filter)
		{
			ResetPages();
			
			if (FileSystemSyncView.IsInitialized == false)
			{				
				FileTable.ApplyFilter(filter);
				totalPages = FileTable.CountItems();
			}
			else
			{				
				FolderTable.ApplyFilter(filter);
				totalPages = FolderTable.CountItems();
			}

			int itemCount = totalPages;

			// An unfiltered, empty table still gets one empty page 0, and itemCount is raised to
			// 1, so the view reports one page and not zero.
			if (filter == null && totalPages == 0)
			{
				SortableItemView page = new SortableItemView();
				page.PageCount = 0;
				pageRecords.Add(page);

				page.Items = new ObservableCollection<FileItem13>();

				page.PrimaryView = new ObservableCollection<FileItem13>();
				
				itemCount = 1;
			}
	
			// CurrentPageIndex is used as the page size here, as in the Take calls of the loaders.
			// With 25 items and a size of 10, the count is 25 / 10 = 2, plus 1 for the remainder
			// of 5, giving 3 pages.
			hasMorePages = CurrentPageIndex >= itemCount;
			SetValue(PageCountProperty, (itemCount / (CurrentPageIndex) + (itemCount % CurrentPageIndex > 0 ? 1 : 0)));
		}

		public void ApplyFilter()
		{
			if (FileSystemSyncView.IsInitialized == false)
				FileTable.ApplyFilter(PendingFilter);
			else FolderTable.ApplyFilter(PendingFilter);
		}

		/// <summary>
		/// Empties every page list so loading starts over. In the FileTable mode, unsaved entries
		/// are carried over into pendingItems so they survive the reset.
		/// </summary>
		public void ResetPages()
		{
			SortableItemView.Reset();

			if (FileSystemSyncView.IsInitialized == false)
			{
                if (pendingItems == null)
                    pendingItems = new ObservableCollection<FileItem13>();
                else pendingItems.Clear();

		        // Non-cached entries on any page are collected into pendingItems, and each is
		        // added once.
		        foreach (SortableItemView parentPage in pageRecords)
		        {
		            FileItem13[] arrToDelete =
		                parentPage.Items.Where(d => d.IsCached == false).ToArray();

		            foreach (FileItem13 page in arrToDelete)
		            {
		                if (pendingItems.Contains(page) == false)
		                    pendingItems.Add(page);
		            }

		            // Entries that are not carried over lose their Data, which releases their
		            // records.
		            foreach (FileItem13 page in parentPage.Items)
		            {
		                if (pendingItems.Contains(page) == false)
		                    page.Data = null;
		            }
		        }
			}
			
			// Setting allowPaging to false lets the loaders run again. Clearing cachedPages
			// restarts the window at page 0.
			pageRecords.Clear();
			allowPaging = false;

			if (cachedPages != null)
				cachedPages.Clear();

	        currentPage = null;
		}
	
		public IPageSource GetPage (int index)
		{	
			return Pages[index];
		}	

		/// <summary>
		/// Setting a page block moves all pendingItems into its Items, skipping entries already
		/// there. pendingItems is then set to null, so later AddItems calls go straight to this
		/// block.
		/// </summary>
		public SortableItemView CurrentPageBlock
		{
			get
			{
				return currentPage;
			}
			set
			{
				currentPage = value;

				if (value != null)
				{					
				    if (pendingItems != null)
				    {
				        foreach (FileItem13 page in pendingItems)
                        {
				            if (value.Items.Contains(page) == false)
				                value.Items.Add(page);
				        }

				        pendingItems = null;
				    }

				    value.SortColumn = RootCount;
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

		public void AddToSource(FileItem13 item)
		{
			FileTable.AddToEntitySet(item.Data as FileRecord8);
		}

		public void RemoveFromSource(FileItem13 item)
		{			
			FileTable.RemoveFromEntitySet(item.Data as FileRecord8);
		}

		/// <summary>
		/// Returns an empty array when no source is set, and null when the source is not ready.
		/// Otherwise it returns the items of every loaded page.
		/// </summary>
		public IDocumentEntity[] GetDocuments()
		{
			if (fileSource == null && folderSource == null)
				return new IDocumentEntity[0];

			List<FileItem13> lstToReturn = new List<FileItem13>();
			bool isReady = true;
			
			// Loads pages until a loader reports the end of the source (allowPaging becomes true)
			// or the source reports that it is not ready.
			while (allowPaging == false && isReady)		
				allowPaging = !LoadNextPages(out isReady);

			if (isReady)
			{
				foreach (SortableItemView parentPage in pageRecords)
				{
					lstToReturn.AddRange(parentPage.Items);
				}

				return lstToReturn.ToArray();
			}

			return null;
		}

		/// <summary>
		/// Yields the non-cached entries of each page that are either not hidden or have type 1,
		/// first from Items and then from SecondaryView. The filter is evaluated page by page as
		/// the caller enumerates.
		/// </summary>
		public IEnumerable<FileItem13> AllItems
		{
			get
			{
		        foreach (SortableItemView parentPage in Pages)
		        {
		            if (parentPage.Items == null)
		                continue;

		            FileItem13[] arrToReturn = parentPage.Items.Where(d => !d.IsCached &&
		                                                                     (!d.IsHidden ||
		                                                                      d.type == 1)).ToArray();
                   
		            foreach (FileItem13 page in arrToReturn)
		            {
		                yield return page;
		            }

		            // Only page 0 gets the pending entries as its SecondaryView.
		            if (parentPage.SecondaryView == null)
		                continue;

		            arrToReturn = parentPage.SecondaryView.Where(d => !d.IsCached &&
		                                                               (!d.IsHidden ||
		                                                                d.type == 1)).ToArray();

		            foreach (FileItem13 page in arrToReturn)
		            {
		                yield return page;
		            }
		        }
			}
		}

		/// <summary>
		/// Like GetDocuments, but uses the lighter LoadPageBlocks and returns the page objects
		/// themselves; returns null while the source is not ready.
		/// </summary>
		public IPageSource[] GetAllPages()
		{
			if (fileSource == null && folderSource == null)
				return new IPageSource[0];

			List<SortableItemView> lstToReturn = new List<SortableItemView>();
			bool result_is_ready = true;

            while (allowPaging == false && result_is_ready)
                allowPaging = !LoadPageBlocks(out result_is_ready);
				
			if (result_is_ready)
			{
				foreach (SortableItemView parentPage in pageRecords)
				{
					lstToReturn.Add(parentPage);
				}

				return lstToReturn.ToArray();
			}

			return null;
		}

		/// <summary>
		/// Advances the window by MinPageSpan pages and returns the pages listed in PageIndexes, or
		/// null when loading could not complete.
		/// </summary>
		public IPageSource[] GetWindowPages()
		{
			if (fileSource == null && folderSource == null)
				return new IPageSource[0];		
			bool result_is_ready;
			
			ShiftPages(MinPageSpan, out result_is_ready);
			
			if (result_is_ready)
			{
				List<SortableItemView> lstToReturn = new List<SortableItemView>();

				foreach (SortableItemView parentPage in PageIndexes)
					lstToReturn.Add(parentPage);

				return lstToReturn.ToArray();
			}			

			return null;
		}

		/// <summary>
		/// Slides the cachedPages window by count pages and returns how many pages it actually
		/// moved: positive for forward moves, negative for backward moves. Unlike ShiftPages, it
		/// loads full pages through LoadNextPages and takes no lock.
		/// </summary>
		public int MovePages(int count, out bool isReady)
		{
			isReady = true;
			if (count == 0)
				return 0;

			int startIndex, index;			

			if (count > 0)
			{
				// Example: with pages 3 to 5 cached and count 2, startIndex is 6. Loading
				// continues until pageRecords holds 8 pages, then pages 6 and 7 are appended and
				// pages 3 to 5 are trimmed from the front.
				startIndex = GetNextPageIndex();
				
				while (startIndex + count > pageRecords.Count && allowPaging == false && isReady)
					allowPaging = !LoadNextPages(out isReady);

				if (isReady == false)
					return 0;
				
				// At the end of the source, count shrinks to the pages that are left, and it can
				// drop to zero.
				if (startIndex + count > pageRecords.Count)
					count = pageRecords.Count - startIndex;
					
				for (index = startIndex; index < startIndex + count; index++)
					cachedPages.Add(pageRecords[index]);
				
				while (count > 0 && cachedPages.Count > count)
					cachedPages.RemoveAt(0);	
				
				// When no page could be loaded at all, one empty page 0 is created and cached, so
				// the window is never left without a page.
				if (pageRecords.Count == 0)
				{
					SortableItemView page = new SortableItemView();
					page.PageCount = 0;
					pageRecords.Add(page);
					page.Items = new ObservableCollection<FileItem13>();

					page.PrimaryView = new ObservableCollection<FileItem13>();

					cachedPages.Add(page);
				}				
				
				return count;
			}
			else
			{
				int backCount = -count;
				// PageCount of a page holds its position in pageRecords. Example: if the first
				// cached page is 5 and count is -3, pages 4, 3 and 2 are inserted at the front.
				// The step back is clamped to the pages that exist before page 5, and the method
				// returns -3.
				startIndex = cachedPages[0].PageCount;

				if (backCount > startIndex)
					backCount = startIndex;
								
				for (index = startIndex - 1; index >= startIndex - backCount; index--)
					cachedPages.Insert(0, pageRecords[index]);

				// Keeps only the first keepBehindCount pages of the window, so the window keeps
				// the pages just added at the front.
				while (cachedPages.Count > keepBehindCount)
					cachedPages.RemoveAt(keepBehindCount);

				return -backCount;
			}			
		}

		/// <summary>
		/// Same window movement as MovePages, but it loads through LoadPageBlocks and runs under a
		/// lock on this panel.
		/// </summary>
		public int ShiftPages(int count, out bool isReady)
		{
			isReady = true;

			if (count == 0)
				return 0;

			// Calls from other threads run on the dispatcher thread, so the lock is only taken there
			// and a holder never waits in Dispatcher.Invoke for a UI thread that waits for the lock.
			if (Dispatcher.CheckAccess() == false)
			{
				bool ready = true;
				// An out parameter cannot be captured by a lambda, so the result travels through
				// the local ready and is copied back afterwards.
				int shifted = (int)Dispatcher.Invoke(new System.Func<int>(() => ShiftPages(count, out ready)));
				isReady = ready;
				return shifted;
			}

			int startIndex, backCount, index;

			FileListPanel _throwaway = null;
			bool _lockTaken = false;
			try
			{
				// _lockTaken is set only when the lock is actually acquired, so the finally block
				// releases it only in that case, even if Enter itself fails.
				Monitor.Enter(_throwaway = this, ref _lockTaken);

				if (count > 0)
				{											
					startIndex = GetNextPageIndex();

					while (startIndex + count > pageRecords.Count && allowPaging == false && isReady)
						allowPaging = !LoadPageBlocks(out isReady);

					if (isReady == false)
						return 0;

					if (startIndex + count > pageRecords.Count)
						count = pageRecords.Count - startIndex;

					AppendCachedPages(startIndex, count);
	
					return count;
				}
				else
				{
					backCount = -count;
					startIndex = cachedPages[0].PageCount;

					if (backCount > startIndex)
						backCount = startIndex;

					for (index = startIndex - 1; index >= startIndex - backCount; index--)
						cachedPages.Insert(0, pageRecords[index]);

					while (cachedPages.Count > keepBehindCount)
						cachedPages.RemoveAt(keepBehindCount);

					return -backCount;
				}
			}
			finally
			{
				if (_lockTaken) Monitor.Exit(_throwaway);
			}
		}

		/// <summary>
		/// Returns the position in pageRecords just after the last cached page, or 0 when the
		/// window is empty. On first use it also creates cachedPages.
		/// </summary>
		private int GetNextPageIndex()
		{
			if (Dispatcher.CheckAccess() == false)
			return Dispatcher.Invoke(new System.Func<int>(GetNextPageIndex));

			int startIndex = 0;

			if (cachedPages == null)
				cachedPages = new ObservableCollection<SortableItemView>();
			else
			{
				if (cachedPages.Count > 0)
					startIndex = cachedPages[cachedPages.Count - 1].PageCount + 1;
			}

			return startIndex;
		}

		/// <summary>
		/// Appends pageRecords[start] through pageRecords[start + count - 1] and then trims the
		/// window from the front to count pages. It does this on the dispatcher thread.
		/// </summary>
		private void AppendCachedPages(int start, int count)
		{
			if (Dispatcher.CheckAccess() == false)
			{
				Dispatcher.Invoke(new Action<int, int>(AppendCachedPages), start, count);
				return;
			}

			for (int index = start; index < start + count; index++)
				cachedPages.Add(pageRecords[index]);

			while (count > 0 && cachedPages.Count > count)
				cachedPages.RemoveAt(0);

			if (pageRecords.Count == 0)
			{
				SortableItemView page = new SortableItemView();
				page.PageCount = 0;
				pageRecords.Add(page);
				page.Items = new ObservableCollection<FileItem13>();

				page.PrimaryView = new ObservableCollection<FileItem13>();

				cachedPages.Add(page);
			}	
		}

		/// <summary>
		/// Loads up to pagePadding pages of FileItem13 entries. It returns true when more may
		/// follow, and callers store its negation in allowPaging. When the source is not ready it
		/// also returns true, so allowPaging stays false and a later call can retry.
		/// </summary>
		private bool LoadNextPages(out bool isReady)
		{
			isReady = true;

			if ((FileSystemSyncView.IsInitialized && FolderTable == null) || (FileSystemSyncView.IsInitialized == false && FileTable == null))
				return false;

			// Loading stops once as many pages exist as PageCount reports.
			if (pageRecords.Count == PageCount)
				return false;

			FileChangeItem lastItem = null;

			// The State of the last loaded page holds its last record. Enumeration resumes after
			// that record, and resumes from the start when no page exists.
			if (pageRecords != null && pageRecords.Count > 0)
				lastItem = pageRecords[pageRecords.Count - 1].State;

			int blockIndex;

			for (blockIndex = 0; blockIndex < pagePadding; blockIndex++)
			{
				List<FileChangeItem> records = new List<FileChangeItem>();

				if (FileSystemSyncView.IsInitialized == false)
				{
					IEnumerable<FileRecord8> files = FileTable.EnumerateSource(lastItem, out isReady);

					if (isReady == false)
						return true;

					// Records flagged IsDeleted are skipped before the page size is applied, so a
					// page can still fill up to CurrentPageIndex live records.
					files = files.Where(d => d.IsDeleted == false).Take(CurrentPageIndex);

					foreach (FileRecord8 file in files)
						records.Add(file);
				}
				else
				{
					IEnumerable<ApplicationRecord> applications = FolderTable.EnumerateSource(lastItem, out isReady);

					if (isReady == false)
						return true;

					applications = applications.Where(d => d.IsDeleted == false).Take(CurrentPageIndex);

					// An exception while reading application records is caught and shown in a
					// message box. The records read before the exception still form the page.
					try
					{
						foreach (ApplicationRecord application in applications)
							records.Add(application);
					}
					catch
					{
						MessageBox.Show(StringResources.ForeignObjNullWarning);
					}
				}

				// An empty read means the source is exhausted, and returning false ends loading.
				if (records.Count == 0)
					return false;

				SortableItemView page = new SortableItemView();
				page.IsLoaded = true;
				page.PageCount = pageRecords.Count;
				lastItem = records[records.Count - 1];
				page.SortColumn = RootCount;
				page.LastSortDirections[RootCount] = Descending == true ? SortableItemView.SortDirection.Descending : SortableItemView.SortDirection.Ascending;
				page.ItemAdded = ActiveOptions;
				page.Filter = this;
				page.AnchorItem = new FileItem13(lastItem);
				page.FocusedItem = new FileItem13(records[0]);
				page.Items = new ObservableCollection<FileItem13>();

				FileItem13 item;

				foreach (FileChangeItem record in records)
				{
					// A cached record reuses the FileItem13 held in itemCache and only swaps its
					// Data, so existing references see the new record.
					if (record.IsCached)
					{
						if (itemCache.TryGetValue(record.Id.ToString(), out item))
							item.Data = record;
						else
						{
							item = new FileItem13(record);
							itemCache.Add(record.Id.ToString(), item);
						}
					}
					else item = new FileItem13(record);

					item.Page = page;

					if (FileSystemSyncView.IsInitialized == false)
						item.Source = FileTable;
					else item.Source = FolderTable;

					if (!item.IsDeleted)
						page.Items.Add(item);
				}

				// Pending entries are attached to page 0 as its SecondaryView and merged into its
				// Items, which lets SubmitChanges and AllItems find them through that page.
				if (page.PageCount == 0 && pendingItems != null)
				{
					page.SecondaryView = pendingItems;

					foreach (FileItem13 pending in pendingItems)
					{
						item = pending;

						if (!item.IsDeleted && !page.Items.Contains(item))
							page.Items.Add(item);
					}
				}

				pageRecords.Add(page);
				page.State = lastItem;

				// A page shorter than maxVisiblePages is taken to be the last one, so loading
				// ends.
				if (records.Count < maxVisiblePages)
					return false;
			}

			// True only after a full batch of pagePadding pages has been loaded while the page
			// total is still below maxPageCount.
			return blockIndex == pagePadding && pageRecords.Count < maxPageCount;
		}
		
		/// <summary>
		/// Same paging contract as LoadNextPages, but each page stores the filtered query for its
		/// records instead of FileItem13 entries. Page creation and insertion go through the
		/// dispatcher helpers.
		/// </summary>
		private bool LoadPageBlocks(out bool isReady)
		{	
			isReady = true;

			if ((FileSystemSyncView.IsInitialized && FolderTable == null) || (FileSystemSyncView.IsInitialized == false && FileTable == null))
				return false;

			if (pageRecords.Count == PageCount)
				return false;

			FileChangeItem lastItem = null;

			if (pageRecords != null && pageRecords.Count > 0)
				lastItem = pageRecords[pageRecords.Count - 1].State;

			int blockIndex;

			for (blockIndex = 0; blockIndex < pagePadding; blockIndex++)
			{
				int count = 0;
				SortableItemView page = CreatePageBlock();				

				if (FileSystemSyncView.IsInitialized == false)
				{
					IEnumerable<FileRecord8> records = FileTable.EnumerateSource(lastItem, out isReady);

					if (isReady == false)
						return true;
					
					records = records.Where(d => d.IsDeleted == false).Take(CurrentPageIndex);

					// The query is enumerated once for this check, again in the loop below to find
					// the last record and count the records, and again by whatever later reads
					// Folders or Files.
					if (records.FirstOrDefault() == null)
						return false;
				
					page.Folders = records;
					
					foreach (var temp in records)
					{
						lastItem = temp;
						count++;
					}	
				}
				else
				{
					IEnumerable<ApplicationRecord> records = FolderTable.EnumerateSource(lastItem, out isReady);

					if (isReady == false)
						return true;
					
					records = records.Where(d => d.IsDeleted == false).Take(CurrentPageIndex);

					if (records.FirstOrDefault() == null)
						return false;
				
					page.Files = records;
					
					foreach (var temp in records)
					{
						lastItem = temp;
						count++;
					}	
				}
				
				AddPageBlock(page);
				page.State = lastItem;
				
				// Fewer than maxVisiblePages records marks the final page and ends loading.
				if (count < maxVisiblePages)
					return false;				
			}		

			return blockIndex == pagePadding && pageRecords.Count < maxPageCount;
		}

		/// <summary>
		/// Ensures the page object is created on the dispatcher thread, even when loading runs on
		/// another thread.
		/// </summary>
		private SortableItemView CreatePageBlock()
		{		
			if (Dispatcher.CheckAccess() == false)
				return Dispatcher.Invoke(new System.Func<SortableItemView>(CreatePageBlock));

			return new SortableItemView();
		}
		
		/// <summary>
		/// Sets the page's position and sort settings and links the page to this panel. It then
		/// appends the page to pageRecords on the dispatcher thread, so PageCount matches the
		/// page's index in the list.
		/// </summary>
		private void AddPageBlock(SortableItemView page)
		{			
			if (Dispatcher.CheckAccess() == false)
			{
				Dispatcher.Invoke(new Action<SortableItemView>(AddPageBlock), page);
				return;
			}

			page.PageCount = pageRecords.Count;

			page.SortColumn = RootCount;
			page.LastSortDirections[RootCount] = Descending == true ? SortableItemView.SortDirection.Descending : SortableItemView.SortDirection.Ascending;

			page.ItemAdded = ActiveOptions;
			page.Filter = this;

			page.Items = new ObservableCollection<FileItem13>();

			pageRecords.Add(page);
		}
	}
}
