/*
 * Loads file records from one of two sources in fixed-size pages and keeps a sliding window of
 * those pages for display. FileSystemSyncView.IsInitialized picks the source throughout:
 * ApplicationTable when it is false, FileLoader when it is true. ApplyQuery resets the pages,
 * applies the filter and sets PageCount. The fill methods then page forward by passing the last
 * record of the previous page, kept in its Context, to FetchItems; they either build entries at
 * once or keep the record query for LoadPageItems to turn into entries later. ShiftWindow and
 * ShiftWindowSynced move the window of groups forward or back, and pinned entries are shared
 * across pages and reloads through the static entriesByKey map.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Data;
    using System.Linq;
    using System.Linq.Expressions;
	using System.Windows.Input;
	using System.Windows;
	
	using GarreLix.FileSystem;
	using GarreLix.FileSystem.Data;
	using GarreLix.FileSystem.Data.FileSystemVShellDB;

    public partial class FileListVShellView : DependencyObject, IPagedDocument
	{
		/// <summary> 
		/// Инициализация
		/// </summary>
		/// <param name="query"> Условие фильтрации </param>
		public void ApplyQuery(FilterExpression query)
        {
            // Resetting first drops the old pages and window before the new count is taken; in
            // non-initialized mode it also moves the unpinned items of the old pages into
            // pendingAdds so they reappear on the next page set.
            ResetPages();
            
            if(!FileSystemSyncView.IsInitialized)
            {
                ApplicationTable.ApplyKey(query);
                // Despite its name, loadedPageCount receives the item count from CountItems; the
                // arithmetic below turns it into a page count.
                loadedPageCount = ApplicationTable.CountItems();
            }
            else
            {
                FileLoader.ApplyKey(query);
                loadedPageCount = FileLoader.CountItems();
            }
            var count = loadedPageCount;

            // With no filter and no items, one empty placeholder page numbered 0 is added and
            // count is forced to 1, so PageCount ends up 1 rather than 0.
            if(query == null && loadedPageCount == 0)
            {
                var page = new SortableItemList20();
                page.PageCount = 0;
                this.groups.Add(page);
                page.Items = new ObservableCollection<FileEntry6>();
                page.SortedItems = new ObservableCollection<FileEntry6>();

                count = 1;
            }

            // The whole result fits on one page when count is at most PageSize; with PageSize 50,
            // a count of 50 gives true and 51 gives false.
            isSinglePage = PageSize >= count;

            // Ceiling division, so PageSize must be nonzero: a count of 101 with PageSize 50 gives
            // 2 + 1 = 3 pages. The PageCountProperty callback copies this value into the PageCount
            // property that the fill methods compare groups.Count against.
            SetValue(PageCountProperty, count / PageSize + (count % PageSize > 0 ? 1 : 0));
        }

		/// <summary> 
		/// Инициализация
		/// </summary>
		public void Refresh()
		{
            // Re-applies currentQuery to the active source only; unlike ApplyQuery, it neither
            // clears the pages nor recounts the items.
            if(!FileSystemSyncView.IsInitialized)
			    ApplicationTable.ApplyKey(currentQuery);
            else
                FileLoader.ApplyKey(currentQuery);
        }

		/// <summary> 
		/// Инициадизация
		/// </summary>
        public void ResetPages()
        {
            SortableItemList20.Reset();

            // Only in non-initialized mode are unpinned items carried over; ActiveGroup's setter
            // or the first page built by a fill method adds them back.
            if(!FileSystemSyncView.IsInitialized)
            {
                // pendingAdds is recreated or emptied, so it holds only the items gathered by this
                // reset.
                if(this.pendingAdds == null)
                    this.pendingAdds = new ObservableCollection<FileEntry6>();
                else
                    this.pendingAdds.Clear();

                foreach(var page in this.groups)
                {
                    // The Contains check keeps an entry that sits on more than one page from being
                    // queued twice.
                    var prefix = page.Items.Where(d => !d.IsPinned).ToArray();
                    foreach(var item in prefix)
                    {
                        if(!this.pendingAdds.Contains(item))
                            this.pendingAdds.Add(item);
                    }
                    // Any item not queued in pendingAdds, which here means the pinned ones, loses
                    // its _960416491 record; the fill methods attach a fresh record when they find
                    // the same Name2:Label key in entriesByKey again.
                    foreach(var item in page.Items)
                    {
                        if(!this.pendingAdds.Contains(item))
                            item._960416491 = null;
                    }
                }
            }

            // Setting hasPaging back to false lets the fill loops in GetItems, GetPages and the
            // window shifts fetch from the start again.
            this.groups.Clear();
            this.hasPaging = false;
            if(this.selectedGroups != null)
                this.selectedGroups.Clear();
            this.currentPage = null;
        }

        /// <summary>
        /// The index is not range-checked here, so it must be below the number of pages loaded so
        /// far.
        /// </summary>
        public IPageSource GetPage(int index)
        {
            return Groups[index];
        }

        /// <summary>
        /// Последняя загруженная страница
        /// </summary>
        public SortableItemList20 ActiveGroup
        {
            // Holds the page most recently set as active; GetPendingPages and the window methods
            // do not change it.
            get
            {
                return this.currentPage;
            }
            set
            {
                // pendingAdds is merged into the new active page once and then set to null, so a
                // later assignment does not add those items again. A null value clears the active
                // page and leaves pendingAdds as it is.
                this.currentPage = value;
                if(value != null)
                {
                    if(this.pendingAdds != null)
                    {
                        foreach(var d in this.pendingAdds)
                        {
                            if(!value.Items.Contains(d))
                                value.Items.Add(d);
                        }
                        this.pendingAdds = null;
                    }
                    value.SortColumnIndex = Depth;
                }
            }
        }

        /// <summary>
        /// Последняя загруженная страница (на получени)
        /// </summary>
        public IPageSource ActivePage
        {
            get { return this.currentPage; }
        }
        
        /// <summary>
        /// The record in _960416491 is cast with as, so a record of another type reaches FileLoader
        /// as null. AddEntry and RemoveEntry use FileLoader whichever value
        /// FileSystemSyncView.IsInitialized has.
        /// </summary>
        public void AddEntry(FileEntry6 entry)
        {
            FileLoader.AddToEntitySet(entry._960416491 as ApplicationRecord2);
        }

        public void RemoveEntry(FileEntry6 entry)
        {
            FileLoader.RemoveFromEntitySet(entry._960416491 as ApplicationRecord2);
        }
        
        /// <summary> 
        /// Все выбранные объекты
        /// </summary>
        public IDocumentEntity[] GetItems()
        {
            // With neither source set, the result is an empty array; null is returned only when a
            // fetch reports failure.
            if(this.applicationSource == null && this.fileSource == null)
                return new IDocumentEntity[0];
            else
            {
                var list = new List<FileEntry6>();
                
                var complete = true;
                // FillPagesFromLoader returns true while more pages may follow, so hasPaging
                // becomes true once everything is loaded, and later calls skip fetching. A failure
                // sets complete to false, which ends the loop and leaves hasPaging false, so the
                // next call tries again.
                while(!hasPaging && complete == true)
                    hasPaging = !FillPagesFromLoader(out complete);
                
                if(complete == true)
                {
                    // Items are joined in page order, so entries appear in the order their pages
                    // were fetched.
                    foreach(var page in this.groups)
                        list.AddRange(page.Items);
                    return list.ToArray();
                }
                else
                    return null;
            }
        }
        
        /// <summary> 
        /// Все выбранные объекты (на получение)
        /// </summary>
        public IEnumerable<FileEntry6> AllItems
        {
            // Yields lazily, visiting only entries whose __673771354 is true; Reinitialize commits
            // exactly these entries.
            get
            {
                foreach(var page in this.groups)
                    foreach(var item in page.Items)
                        if(item.__673771354)
                            yield return item;
            }
        }
        
        /// <summary> 
        /// Все страницы
        /// </summary>
        public IPageSource[] GetPages()
        {
            // Works like GetItems but loads through FillDeferredPages, so the returned pages may
            // hold only a record query until LoadPageItems fills their Items.
            if(this.applicationSource == null && this.fileSource == null)
                return new IPageSource[0];
            else
            {
                var list = new List<SortableItemList20>();
                
                var complete = true;
                while(!hasPaging && complete == true)
                    hasPaging = !FillDeferredPages(out complete);

                if(complete == true)
                {
                    foreach(var page in this.groups)
                        list.Add(page);
                    return list.ToArray();
                }
                else
                    return null;
            }
        }

		/// <summary>
		/// Текущая страница
		/// </summary>
		public IPageSource[] GetPendingPages()
		{
            // Moves the window forward by LeadingPages and returns the pages now in it, or null
            // when a fetch failed during the move.
            if(this.applicationSource == null && this.fileSource == null)
                return new IPageSource[0];
            else
            {
                var complete = true;
                ShiftWindowSynced(LeadingPages, out complete);

				if(complete == true)
                {
                    var list = new List<SortableItemList20>();
                    foreach(var page in this.SelectedGroups)
                        list.Add(page);
                    return list.ToArray();
                }
                else
                    return null;
            }
		}
		
        /// <summary> 
        /// Отобразить страницы
        /// </summary>
        /// <param name="offset"> Смещение </param>
        public int ShiftWindow(int offset, out Boolean success)
        {
			// Returns how many pages the window actually moved: positive forward, negative back,
			// and 0 when nothing moved or a fetch failed.
			success = true;

            if(offset == 0)
                return 0;

            if(offset > 0)
            {
				// n is the page index just after the window's last page, or 0 when the window is
				// empty.
				var n = GetWindowStart();

				// Pages are fetched until the window can move the full offset, until no more pages
				// exist, or until a fetch fails.
				while(n + offset > this.groups.Count && hasPaging == false && success)
					this.hasPaging = !this.FillPagesFromLoader(out success);
				
				if(success == false)
					return 0;

                // The offset is clamped to the loaded pages: with n 4, offset 3 and 5 groups, only
                // page 4 is added and 1 is returned.
                if(n + offset > this.groups.Count)
                    offset = this.groups.Count - n;

                for(var i = n; i < n + offset; i++)
                    this.selectedGroups.Add(this.groups[i]);

                // Trimming from the front leaves exactly offset pages. With a window of pages 2
                // and 3 and offset 2, pages 4 and 5 are added and then 2 and 3 removed. The offset
                // > 0 guard keeps a clamped move of 0 from emptying the window.
                while(offset > 0 && this.selectedGroups.Count > offset)
                    this.selectedGroups.RemoveAt(0);

                // When nothing at all was loaded, an empty placeholder page is created and shown
                // so the window is never empty; the return value stays 0.
                if(this.groups.Count == 0)
                {
                    var emptyPage = new SortableItemList20();
                    emptyPage.PageCount = 0;
                    this.groups.Add(emptyPage);
                    emptyPage.Items = new ObservableCollection<FileEntry6>();
                    emptyPage.SortedItems = new ObservableCollection<FileEntry6>();
                    this.selectedGroups.Add(emptyPage);
                }

				return offset;
            }
            else
            {
				var o = -offset;
                // The first window page must exist. Because each page's PageCount equals its index
                // in groups, it tells how many earlier pages there are, and o is clamped so the
                // window cannot go below page 0.
                var n = this.selectedGroups[0].PageCount;
                if(o > n)
                    o = n;
				
                // Inserting from n - 1 downward at position 0 keeps the window in ascending order:
                // starting at page 5 with offset -3 inserts 4, then 3, then 2.
                for(var i = n - 1; i >= n - o; i--)
                    this.selectedGroups.Insert(0, this.groups[i]);

                // Pages beyond cacheLimit are dropped from the far end, so moving back keeps the
                // new front pages.
                while(this.selectedGroups.Count > this.cacheLimit)
                    this.selectedGroups.RemoveAt(this.cacheLimit);

                return -o;
            }
        }

		/// <summary> 
		/// Отобразить страницы
		/// </summary>
		/// <param name="offset"> Смещение </param>
		public int ShiftWindowSynced(int offset, out Boolean success)
		{
            // Works like ShiftWindow, but loads pages through FillDeferredPages and does all
            // window and page changes on the dispatcher thread.
            success = true;

            if (offset == 0)
                return 0;
            // Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
            if (!this.Dispatcher.CheckAccess())
            {
                bool done = true;
                // A local stands in for success because an out parameter cannot be captured inside
                // a lambda; its value is copied back after the call returns.
                int moved = (int)this.Dispatcher.Invoke(new Func<int>(() => ShiftWindowSynced(offset, out done)));
                success = done;
                return moved;
            }

            lock (this)
            {
                if (offset > 0)
                {
                    // GetWindowStart and CommitWindow marshal to the dispatcher themselves, so
                    // they also work when called from elsewhere.
                    var n = GetWindowStart();
                    while (n + offset > this.groups.Count && hasPaging == false && success)
                        this.hasPaging = !this.FillDeferredPages(out success);

                    if (success == false)
                        return 0;

                    if (n + offset > this.groups.Count)
                        offset = this.groups.Count - n;

                    CommitWindow(n, offset);

                    return offset;
                }
                else
                {
                    var o = -offset;
                    var n = this.selectedGroups[0].PageCount;
                    if (o > n)
                        o = n;

                    // Same backward move as in ShiftWindow: pages before the window's first page
                    // are inserted at the front and the window is cut back to cacheLimit.
                    for (var i = n - 1; i >= n - o; i--)
                        this.selectedGroups.Insert(0, this.groups[i]);

                    while (this.selectedGroups.Count > this.cacheLimit)
                        this.selectedGroups.RemoveAt(this.cacheLimit);

                    return -o;
                }
            }
		}

		/// <summary>
		/// Returns the index after the last window page, creating selectedGroups on first use; the
		/// delegate cast lets Dispatcher.Invoke run this same method on the UI thread.
		/// </summary>
		private int GetWindowStart()
		{
            if(!this.Dispatcher.CheckAccess())
                return (int)this.Dispatcher.Invoke((CountProvider)GetWindowStart);
            else
            {
                var n = 0;
                if(this.selectedGroups == null)
                    this.selectedGroups = new ObservableCollection<SortableItemList20>();
                else if(this.selectedGroups.Count > 0)
                    n = this.selectedGroups[this.selectedGroups.Count - 1].PageCount + 1;

                return n;
            }
        }

		/// <summary>
		/// Adds pages start to start + offset - 1 to the window and trims it to offset pages, with
		/// the same empty-placeholder rule as ShiftWindow.
		/// </summary>
		private void CommitWindow(int start, int offset)
		{
            if(!this.Dispatcher.CheckAccess())
                this.Dispatcher.Invoke((CommitWindowDelegate)this.CommitWindow, start, offset);
            else
            {
                for(var i = start; i < start + offset; i++)
                    this.selectedGroups.Add(this.groups[i]);

                while(offset > 0 && this.selectedGroups.Count > offset)
                    this.selectedGroups.RemoveAt(0);

                if(this.groups.Count == 0)
                {
                    var emptyPage = new SortableItemList20();
                    emptyPage.PageCount = 0;
                    this.groups.Add(emptyPage);
                    emptyPage.Items = new ObservableCollection<FileEntry6>();
                    emptyPage.SortedItems = new ObservableCollection<FileEntry6>();
                    this.selectedGroups.Add(emptyPage);
                }
            }
        }

        /// <summary>
        /// Fetches up to fetchPageCount pages and builds their entries at once. It returns true
        /// when more pages may remain and false when the data ran out or there is no source; on a
        /// failed fetch it returns true with success set to false, and the page being built is not
        /// added.
        /// </summary>
        private Boolean FillPagesFromLoader(out Boolean success)
		{
            success = true;

            // Since && binds tighter than ||, this asks whether the source for the current mode is
            // missing; in that case there is nothing to load, and false with success true makes
            // callers treat paging as complete.
            if(FileSystemSyncView.IsInitialized  && this.FileLoader == null || !FileSystemSyncView.IsInitialized && this.ApplicationTable == null)
                return false;

            if(this.groups.Count == this.PageCount)
                return false;

            // The previous page's Context holds its last record, which FetchItems uses as the
            // point to continue after; null starts from the beginning.
            FileRecord10 last = null;
            if(this.groups != null && this.groups.Count > 0)
                last = this.groups[this.groups.Count - 1].Context;

            var i = 0;
            while(i < this.fetchPageCount)
            {
                var records = new List<FileRecord10>();

                if(!FileSystemSyncView.IsInitialized)
                {
                    var directories = this.ApplicationTable.FetchItems(last, out success);
                    if(!success)
                        return true;
                    // Where and Take are deferred, so the filter skips records whose _52993035 is
                    // true and caps the page at PageSize only when the records are enumerated
                    // below.
                    directories = directories.Where(d => ((RecordBase)d)._52993035 == false).Take(this.PageSize);
                    foreach(var j in directories)
                        records.Add(j);
                }
                else
                {
                    var applications = this.FileLoader.FetchItems(last, out success);
                    if(!success)
                        return true;
                    applications = applications.Where(d => ((RecordBase)d)._52993035 == false).Take(this.PageSize);
                    // An exception while enumerating shows a warning and keeps the records
                    // gathered up to that point.
                    try
                    {
                        foreach(var j in applications)
                            records.Add(j);
                    }
                    catch
                    {
                        MessageBox.Show(UI.FileSystemVShellDB.Resources.StringResources.ForeignObjNullWarning);
                    }
                }

                // An empty fetch means the end of the data.
                if(records.Count == 0)
                    return false;

                var page = new SortableItemList20();

                page.IsLoaded = true;

                // PageCount is set to the page's index in groups; ShiftWindow relies on this when
                // it indexes groups by PageCount.
                page.PageCount = this.groups.Count;
                last = records[records.Count - 1];
                
                page.SortColumnIndex = this.Depth;
                // Pages sort ascending by the Depth column while IsBusy is true and descending
                // otherwise.
                page.SortDirections[this.Depth] = this.IsBusy ? SortableItemList20.SortDirection.Ascending : SortableItemList20.SortDirection.Descending;
                page.ItemAdded = this.Context;
                page.ParentNode = this;
                // FocusedItem and HoverItem wrap the last and first records in new entries,
                // separate from the entries placed in Items.
                page.FocusedItem = new FileEntry6(last);
                
                page.HoverItem = new FileEntry6(records[0]);
                page.Items = new ObservableCollection<FileEntry6>();
                foreach(var record in records)
                {
                    FileEntry6 entry;
                    // Pinned records reuse the shared entry for key Name2:Label (Name2 a with
                    // Label b gives a:b) and attach the new record to it; unpinned records always
                    // get a new entry.
                    if(record.IsPinned)
                    {
                        if(entriesByKey.TryGetValue(record.Name2.ToString() + ":" + record.Label.ToString(), out entry))
                            entry._960416491 = record;
                        else
                        {
                            entry = new FileEntry6(record);
                            entriesByKey.Add(record.Name2.ToString() + ":" + record.Label.ToString(), entry);
                        }
                    }
                    else
                        entry = new FileEntry6(record);
                    
                    entry.Page = page;
                    
                    if(!FileSystemSyncView.IsInitialized)
                        entry.__175856770 = ApplicationTable;
                    else
                        entry.__175856770 = FileLoader;

                    if(!entry._52993035) 
                        page.Items.Add(entry);
                }

                // The first page (PageCount 0) also receives the items saved by ResetPages,
                // skipping duplicates and any whose _52993035 is true; pendingAdds is kept, not
                // cleared.
                if(page.PageCount == 0 && this.pendingAdds != null)
                {
                    page.SecondarySortedItems = pendingAdds;
                    foreach(var item in this.pendingAdds)
                    {
                        if(!item._52993035 && !page.Items.Contains(item))
                            page.Items.Add(item);
                    }
                }

                this.groups.Add(page);
                
                // Storing the last record lets the next call continue after this page.
                page.Context = last;
                
                i++;

                // A page shorter than pageSize marks the end of the data, so no further page is
                // fetched.
                if(records.Count < this.pageSize)
                    return false;
            }

            // More pages may remain only when the whole batch was filled and fewer than
            // lastPageIndex pages exist.
            if(i == this.fetchPageCount && this.groups.Count < this.lastPageIndex)
                return true;

            return false;
        }

        /// <summary>
        /// Same paging as FillPagesFromLoader, with the same return rules, but each page only keeps
        /// its filtered record query; LoadPageItems builds the entries later.
        /// </summary>
        private Boolean FillDeferredPages(out Boolean success)
		{
            success = true;

            if(FileSystemSyncView.IsInitialized  && this.FileLoader == null || !FileSystemSyncView.IsInitialized && this.ApplicationTable == null)
                return false;
            
            if(this.groups.Count == this.PageCount)
                return false;
            
            FileRecord10 last = null;
            if(this.groups != null && this.groups.Count > 0)
                last = this.groups[this.groups.Count - 1].Context;

            var i = 0;
            while(i < this.fetchPageCount)
            {
                var size = 0;

                // The page is created and added through CreatePage and AddPage, so page objects
                // and groups are touched on the dispatcher thread even when this method runs on
                // another thread.
                var page = CreatePage();

                if(!FileSystemSyncView.IsInitialized)
                {
                    var directories = this.ApplicationTable.FetchItems(last, out success);
                    if(!success)
                        return true;
                    directories = directories.Where(d => ((RecordBase)d)._52993035 == false).Take(this.PageSize);
                    // The lazy query runs here for FirstOrDefault, again for the count below, and
                    // once more in LoadPageItems, since Where and Take are evaluated on each
                    // enumeration.
                    if(directories.FirstOrDefault() == null)
                        return false;
                    page.AuxiliaryEntries = directories;

                    // Counting alongside tracking the last record gives both the page size for the
                    // end check and the Context for the next fetch.
                    foreach(var j in directories)
                    {
                        last = j;
                        size++;
                    }
                }
                else
                {
                    var applications = this.FileLoader.FetchItems(last, out success);
                    if(!success)
                        return true;
                    applications = applications.Where(d => ((RecordBase)d)._52993035 == false).Take(this.PageSize);
                    if(applications.FirstOrDefault() == null)
                        return false;
                    page.AuxiliaryRecords = applications;

                    foreach(var j in applications)
                    {
                        last = j;
                        size++;
                    }
                }

                AddPage(page);
                
                page.Context = last;

                i++;

                if(size < this.pageSize)
                    return false;
            }

            if(i == this.fetchPageCount && this.groups.Count < this.lastPageIndex)
                return true;

            return false;
		}
		
        /// <summary>
        /// Builds the page on the dispatcher thread, forwarding the call there when needed.
        /// </summary>
        private SortableItemList20 CreatePage()
        {
            if(!this.Dispatcher.CheckAccess())
                return (SortableItemList20)this.Dispatcher.Invoke((CreatePageDelegate)this.CreatePage);
            else
            {
                return new SortableItemList20();
            }
        }

        private void AddPage(SortableItemList20 page)
        {
            if(!this.Dispatcher.CheckAccess())
                this.Dispatcher.Invoke((AddPageDelegate)this.AddPage, page);
            else
            {
                // Numbers the page by its index in groups and gives it an empty Items collection,
                // which LoadPageItems fills.
                page.PageCount = this.groups.Count;
                page.SortColumnIndex = this.Depth;
                page.SortDirections[this.Depth] = this.IsBusy ? SortableItemList20.SortDirection.Ascending : SortableItemList20.SortDirection.Descending;
                page.ItemAdded = this.Context;
                page.ParentNode = this;
                page.Items = new ObservableCollection<FileEntry6>();
                this.groups.Add(page);
            }
        }

        public void LoadPageItems(IPageSource page)
        {
            // IsLoaded is set before any records are read, so a page without a record query, such
            // as the empty placeholder, is marked loaded and not tried again.
            if(page.IsLoaded)
                return;

            // The page must be a SortableItemList20; any other IPageSource would make list null.
            var list = page as SortableItemList20;

            list.IsLoaded = true;
            
            var records = new List<FileRecord10>();
            
            if(!FileSystemSyncView.IsInitialized)
            {
                if(list.AuxiliaryEntries == null)
                    return;
                foreach(var j in list.AuxiliaryEntries)
                    records.Add(j);
            }
            else
            {
                if(list.AuxiliaryRecords == null)
                    return;
                // An exception while enumerating shows a warning and keeps the records read so
                // far.
                try
                {
                    foreach(var j in list.AuxiliaryRecords)
                        records.Add(j);
                }
                catch
                {
                    MessageBox.Show(UI.FileSystemVShellDB.Resources.StringResources.ForeignObjNullWarning);
                }
            }

            foreach(var record in records)
            {
                FileEntry6 entry;
                if(record.IsPinned)
                {
                    // Pinned records share one entry per Name2:Label key, as in
                    // FillPagesFromLoader.
                    if(entriesByKey.TryGetValue(record.Name2.ToString() + ":" + record.Label.ToString(), out entry))
                        entry._960416491 = record;
                    else
                    {
                        entry = new FileEntry6(record);
                        entriesByKey.Add(record.Name2.ToString() + ":" + record.Label.ToString(), entry);
                    }
                }
                else
                    entry = new FileEntry6(record);
                
                entry.Page = list;
                
                if(!FileSystemSyncView.IsInitialized)
                    entry.__175856770 = ApplicationTable;
                else
                    entry.__175856770 = FileLoader;

                if(!entry._52993035)
                    list.Items.Add(entry);
            }
            
            // Unlike FillPagesFromLoader, hover and focus point at the page's own first and last
            // entries, and only when the page has any.
            if(list.Items.Count > 0)
            {
                list.HoverItem = list.Items[0];
                list.FocusedItem = list.Items[list.Items.Count - 1];
            }
            
            // The first page receives the items saved by ResetPages, skipping duplicates and any
            // whose _52993035 is true.
            if(list.PageCount == 0 && this.pendingAdds != null)
            {
                list.SecondarySortedItems = this.pendingAdds;
                foreach(var item in this.pendingAdds)
                {
                    if(!item._52993035 && !list.Items.Contains(item))
                        list.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Attaches the record found by name2 and label plus the current mode's provider to item.
        /// The provider is attached even when no record matches, and with no provider item is left
        /// unchanged.
        /// </summary>
        public void BindItem(FileEntry6 item, String name2, String label)
        {
            PageProvider provider = null;
            if(!FileSystemSyncView.IsInitialized)
                provider = ApplicationTable;
            else
                provider = FileLoader;

            if(provider != null)
            {
                var record = provider.FindRecord(name2, label);

                if(record != null)
                    item._960416491 = record;
                item.__175856770 = provider;
            }
        }

        /// <summary>
        /// Returns the shared entry for the matching record, or null when there is no provider or
        /// no match. The entry is stored in entriesByKey whether or not the record is pinned.
        /// </summary>
        public FileEntry6 FindItem(String name2, String label)
        {
            PageProvider provider = null;
            if(!FileSystemSyncView.IsInitialized)
                provider = ApplicationTable;
            else
                provider = FileLoader;

            if(provider == null)
                return null;

            var record = provider.FindRecord(name2, label);
            if(record == null)
                return null;

            FileEntry6 entry;
            if(entriesByKey.TryGetValue(record.Name2.ToString() + ":" + record.Label.ToString(), out entry))
                entry._960416491 = record;
            else
            {
                entry = new FileEntry6(record);
                entriesByKey.Add(record.Name2.ToString() + ":" + record.Label.ToString(), entry);
            }
            entry.__175856770 = provider;
            return entry;
        }

        /// <summary>
        /// Replaces FileSystemSyncView.TagRecordWriter with a new view. Without commit it clears
        /// __935952786; with commit it commits each entry AllItems yields, clears its Filters and
        /// sets _1217211577 to false. In both cases every shared entry is dropped from
        /// entriesByKey.
        /// </summary>
        public void Reinitialize(bool commit)
        {
            FileSystemSyncView.TagRecordWriter = new FileListVShellView();
            if(!commit)
                FileSystemVShellDataContext.__399426139.__935952786 = null;
            else
            {
                foreach(var entry in AllItems)
                {
                    entry.Commit();
                    entry.Filters = null;
                }
                FileSystemVShellDataContext.__399426139._1217211577 = false;
            }
            entriesByKey.Clear();
        }

        public static readonly DependencyProperty PrefixProperty = DependencyProperty.Register("Prefix", typeof(string), typeof(FileListVShellView), new UIPropertyMetadata(null));
        public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(FileListVShellView), new UIPropertyMetadata(null));
        public static readonly DependencyProperty HandlerNameProperty = DependencyProperty.Register("HandlerName", typeof(string), typeof(FileListVShellView), new UIPropertyMetadata(null));
        /// <summary>
        /// The change callback copies the new value into the PageCount property, so SetValue in
        /// ApplyQuery also updates the count the fill methods check.
        /// </summary>
        public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(FileListVShellView), new UIPropertyMetadata(default(int), (o, e) => { (o as FileListVShellView).PageCount = (int)e.NewValue; }));
        /// <summary>
        /// IsBusy starts as true, which selects ascending order for newly built pages.
        /// </summary>
        public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register("IsBusy", typeof(bool), typeof(FileListVShellView), new UIPropertyMetadata(true));

		/// <summary>
		/// Routed commands owned by FileListVShellView, each registered under its field name
		/// through nameof.
		/// </summary>
		public static readonly RoutedCommand FirstPageCommand = new RoutedCommand(nameof(FirstPageCommand), typeof(FileListVShellView));

		public static readonly RoutedCommand PreviousPageCommand = new RoutedCommand(nameof(PreviousPageCommand), typeof(FileListVShellView));

		public static readonly RoutedCommand NextPageCommand = new RoutedCommand(nameof(NextPageCommand), typeof(FileListVShellView));

		public static readonly RoutedCommand LastPageCommand = new RoutedCommand(nameof(LastPageCommand), typeof(FileListVShellView));

		public static readonly RoutedCommand RefreshCommand = new RoutedCommand(nameof(RefreshCommand), typeof(FileListVShellView));

        private static FilterExpression defaultQuery = null;

        /// <summary>
        /// Static, so every instance shares one map; the key is Name2 and Label joined by a colon,
        /// and Reinitialize empties it.
        /// </summary>
        private static Dictionary<String, FileEntry6> entriesByKey = new Dictionary<String, FileEntry6>();

        /// <summary>
        /// Base for the two sources; FindRecord looks up a record by name2 and label, and TermKey
        /// and TermLabel both return the same constant string.
        /// </summary>
        public abstract class PageProvider : IQueryCopy
        {
            public abstract FileRecord10 FindRecord(string name2, string label);

            public override string TermKey
            {
                get { return "__665118483"; }
            }

            public override string TermLabel
            {
                get { return "__665118483"; }
            }

            protected PageProvider()
            {
            }
        }

        /// <summary>
        /// A selection term over FileNode rows: CreateQuery returns null, and Clone copies the
        /// nodes along with ParameterExpr.
        /// </summary>
        public class FolderRowSelection : IQueryCopy
        {
            public override string TermKey
            {
                get { return "__665118483"; }
            }

            public override string TermLabel
            {
                get { return "__665118483"; }
            }

            public override FilterExpression CreateQuery()
            {
                return null;
            }

            private FileNode[] nodes = null;

            public FolderRowSelection(FileNode[] nodes)
            {
                this.nodes = nodes;
            }

            public override IQueryCopy Clone()
            {
                return new FolderRowSelection(nodes) { ParameterExpr = ParameterExpr };
            }

            /// <summary>
            /// Without a node, nothing is rendered: the result is empty, isEmpty and success are
            /// true, and position still advances by one.
            /// </summary>
            public override string RenderFilter(RecordBase item, string Name, ref int position, ref bool isFirst, out bool isEmpty, out bool success)
            {
                success = true;
                isEmpty = true;
                position = position + 1;
                return "";
            }

            /// <summary>
            /// Each node overload advances position by one and then passes the call on to
            /// node._909329986.__1131323166 with node._909329986.
            /// </summary>
            public override string RenderFilter(RecordBase item, FileNode node, ref int position, ref bool isFirst, out bool isEmpty, out bool success)
            {
                position = position + 1;
                return node._909329986.__1131323166.RenderFilter(item, node._909329986, ref position, ref isFirst, out isEmpty, out success);
            }

            public override string RenderFilter(RecordBase item, FileNode node, bool Prefix, ref int position, ref bool isFirst, out bool isEmpty, out bool success)
            {
                position = position + 1;
                return node._909329986.__1131323166.RenderFilter(item, node._909329986, Prefix, ref position, ref isFirst, out isEmpty, out success);
            }
        }

        public abstract partial class TableSource<ItemType> : PageProvider where ItemType : FileRecord10
        {
            /// <summary>
            /// Subclasses return the records that follow previous, or the first records when
            /// previous is null, and set success to false when fetching fails.
            /// </summary>
            public abstract IEnumerable<ItemType> FetchItems(FileRecord10 previous, out bool success);

            public IEnumerable<ItemType> Source = null;

            protected ParameterExpression parameter = null;

            protected global::GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression CurrentKey = null;

            protected global::GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression PreviousKey = null;

            protected Expression<Func<ItemType, bool>> FilterExpression = null;

            protected Func<ItemType, bool> FilterDelegate = null;

            public string CacheKey = "";

            public TableSource()
            {
            }

            /// <summary>
            /// True only when Source is an IQueryable or a List of ItemType.
            /// </summary>
            public bool CanModify
            {
                get { return Source is IQueryable<ItemType> || Source is List<ItemType>; }
            }

            public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression CreateQuery()
            {
                return new ApplicationExpression();
            }

            /// <summary>
            /// Builds the filter for items that follow previous, caching each compiled result in
            /// StringCache. With previous null, both outputs stay null and success stays true,
            /// which is the case for the first page.
            /// </summary>
            protected virtual void BuildPredicate(FileRecord10 previous, string[] Keys, ParameterExpression parameterExpression, out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool success)
            {
                success = true;
                expression = null;
                predicate = null;

                if(previous == null)
                    return;

                string keyText = __1691419486(previous, Keys, out success);
                if(!success)
                    return;

                // The cache key joins Name2, Label and the key text: Name2 a, Label b and key text
                // k give a_b_(k).
                string cacheKey = previous.Name2 + "_" + previous.Label + "_(" + keyText + ")";
                ArrayList cached = null;
                // A cached entry holds expression, predicate and parameter at indexes 0, 1 and 2;
                // it is rebuilt when missing or when it was built for a different
                // ParameterExpression instance.
                if(!StringCache.TryGetValue(cacheKey, out cached) || cached[2] as ParameterExpression != parameterExpression)
                {
                    var query = CreateQuery();
                    var parsed = __1214604026(query, keyText);
                    // Only a parse that returns the same query object is turned into a predicate;
                    // otherwise both outputs stay null while success stays true.
                    if(parsed != null && ReferenceEquals(query, parsed))
                    {
                        // previous is embedded in the expression tree as a constant.
                        var constant = global::System.Linq.Expressions.Expression.Constant(previous);
                        string error;
                        var body = parsed.ToExpression(parameterExpression, constant, false, out error);
                        expression = global::System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(body, parameterExpression);
                        predicate = expression.Compile();
                        if(cached == null)
                        {
                            cached = new ArrayList();
                            cached.Add(expression);
                            cached.Add(predicate);
                            cached.Add(parameterExpression);
                            StringCache.Add(cacheKey, cached);
                        }
                        else
                        {
                            // Overwriting the existing list in place updates the entry without
                            // adding a second one under the same key.
                            cached[0] = expression;
                            cached[1] = predicate;
                            cached[2] = parameterExpression;
                        }
                    }
                }
                else
                {
                    expression = cached[0] as Expression<Func<ItemType, bool>>;
                    predicate = cached[1] as Func<ItemType, bool>;
                }
            }
        }
    }
}
