/*
 * Pages a filtered record list into FolderGroup pages for a paged document view, using DataSource
 * when FileSystemSyncView.IsInitialized is true and PolicyDataSource when it is false.
 * RefreshPages clears the loaded pages, applies the filter, counts entities and sets the page
 * count, while FetchPages builds complete pages and ProbePages adds pages that hold only record
 * sequences for LoadPageItems to fill later. Both continue from the previous page's LastRecord, so
 * groups grows strictly in order until endReached stops further fetching. ShiftWindow and
 * LoadWindow move pageWindow forward or back over groups and fetch more pages when needed. Pinned
 * records share nodes through filterCache, keyed by the record key string, and pendingItems
 * carries non-lazy nodes from cleared pages onto page 0 or the next CurrentGroup.
 * Push-notification handlers marshal incoming changes to the dispatcher thread and forward them to
 * other views.
 */
#region namespaces

using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;
using System.Collections.Concurrent;

#endregion

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class AccessSecurityViewModel : DependencyObject, IPagedDocument
    {
        
        #region Создаем переменные класса

        /// <summary>
        /// Static, so the accumulated text is shared by every instance; the SelectionSummary setter
        /// grows it by joining each newly compiled filter onto it.
        /// </summary>
        public static string SelectionText
        {
            get { return selectionTextValue; }
            set { selectionTextValue = value; }
        }

        /// <summary>
        /// Setting the static SelectionSummary compiles filter and folds it into SelectionText, so
        /// the returned text covers every filter passed since SelectionText was last emptied, not
        /// just this one.
        /// </summary>
        public string SelectAndGetText(FilterExpression filter)
        {
            SelectionSummary = filter;
            return SelectionText;
        }

        public FileNode GetPageByKey(string key)
        {
            return null;
        }

        /// <summary>
        /// Marks the changed nodes dirty and hands them to UpdateItems on the dispatcher thread; a
        /// call from another thread re-invokes itself there synchronously and then returns.
        /// </summary>
        public void ApplyItems(RecordBase[] records)
        {
            if (!(this.Dispatcher.CheckAccess()))
            {
                this.Dispatcher.Invoke(new Action<RecordBase[]>(this.ApplyItems), new object[] { records });
                return;
            }
            List<FolderNode> nodes = new List<FolderNode>();
            FolderNode node = default(FolderNode);
            
            foreach (RecordBase record in records.Cast<RecordBase>())
            {
                // A Login record gets a fresh node built from it; every other kind reuses the node
                // already cached for the record's key.
                if (record.Kind == ChangeKind.Login)
                {
                    node = new FolderNode((DataRecord8)record);

                }
                else
                {
                    // An update for a node not in filterCache is skipped; the other nodes of the
                    // batch are still applied.
                    if (!(filterCache.TryGetValue(((DataRecord8)record).Key.ToString(), out node)))
                        continue;
                }
                node.IsDirty = true;
                // The static flag is raised as soon as one node is collected and is never lowered
                // here.
                FolderNode.AnyChangePending = true;
                nodes.Add(node);
            }
            // Called even when no node was collected, in which case an empty array is passed.
            UpdateItems(nodes.ToArray());
        }

        #endregion //создание переменных класса

        #region Свойства
        /// <summary>
        /// Reads and writes FilterPath on whichever provider is active, so the value depends on
        /// FileSystemSyncView.IsInitialized at the moment of the call.
        /// </summary>
        public string FilterText
        {
            get
            {
                if (FileSystemSyncView.IsInitialized)
                    return DataSource.FilterPath;
                else
                    return PolicyDataSource.FilterPath;
            }
            set
            {
                if (FileSystemSyncView.IsInitialized)
                    DataSource.FilterPath = value;
                else
                    PolicyDataSource.FilterPath = value;
            }
        }        

        /// <summary>
        /// Setting this rebuilds the page list from scratch through RefreshPages; a null value
        /// additionally empties FilterText on the active provider after the rebuild.
        /// </summary>
        public FilterExpression CurrentFilter
        {
            get { return currentSelection; }
            set
            {
                // The field is set before RefreshPages, which reads the source filter.
                currentSelection = value;
                if (value != null)
                {
                    RefreshPages(currentSelection);
                }
                else
                {
                    RefreshPages(null);
                    FilterText = "";
                }
            }
        }

        /// <summary>
        /// The filter is stored as given, and its text is compiled by the provider type matching
        /// IsInitialized: FileItem2 when false, FolderItem2 when true.
        /// </summary>
        public static FilterExpression SelectionSummary
        {
            get
            {
                return lastSelection;
            }
            set
            {
                lastSelection = value;

                string filterText = null;

                if (!FileSystemSyncView.IsInitialized)
                    filterText = DataProvider<Data.FileSystemVShellDB.FileItem2>.CompileFilter(value);
                else
                    filterText = DataProvider<FolderItem2>.CompileFilter(value);

                // The first filter becomes the whole text, and each later one is joined through
                // AndOperator.Format with the old text as first argument and the new as second, so
                // filters A then B give Format(fmt, textA, textB).
                if (string.IsNullOrEmpty(SelectionText))
                    SelectionText = filterText;
                else
                {
                    AndOperator andOperator = new AndOperator();
                    SelectionText = string.Format(andOperator.Format, SelectionText, filterText);
                }
            }
        }

        /// <summary>
        /// Rebuilds using the filter last stored through CurrentFilter.
        /// </summary>
        public void RefreshPages()
        {
            RefreshPages(currentSelection);
        }

        /// <summary>
        /// Drops all loaded pages, applies filter to the active provider and recounts, then derives
        /// the page count without fetching any page; pages are loaded later by the fetch and window
        /// methods.
        /// </summary>
        public void RefreshPages(FilterExpression filter)
        {

            ClearPages();

            
            if (!FileSystemSyncView.IsInitialized)
            {
                PolicyDataSource.ApplyFilterKey(filter);
                totalCount = PolicyDataSource.CountEntities();
            }
            else
            {
                DataSource.ApplyFilterKey(filter);
                totalCount = DataSource.CountEntities();
            }
            
            int itemCount = totalCount;

            // With no filter and no entities, one empty page 0 is added and counted as one item,
            // so PageCount becomes 1 and the view has a page to show; a filter that matches
            // nothing gives 0 pages.
            if (filter == null && totalCount == 0)
            {
                FolderGroup emptyPage = new FolderGroup();
                emptyPage.PageCount = 0;
                groups.Add(emptyPage);
                emptyPage.Items = new ObservableCollection<FolderNode>();
                emptyPage.SelectedItems = new ObservableCollection<FolderNode>();
                itemCount = 1;
            }

            // True when all items, or the single empty page, fit on one page.
            fitsInOnePage = ItemsPerPage >= itemCount;
            // Ceiling division, with ItemsPerPage required to be positive: 25 items at 10 per page
            // give 25 / 10 = 2 plus 1 for the remainder 5, so 3 pages, while 20 items give exactly
            // 2.
            SetValue(PageCountProperty, itemCount / ItemsPerPage + (itemCount % ItemsPerPage > 0 ? 1 : 0));
        }

        /// <summary>
        /// Нужно только ли чтобы элемент пропал из списка без его фактического удаления
        /// </summary>
        public void ReloadSource()
        {
            // Reapplies the current filter without clearing pages or recounting, so PageCount and
            // the loaded groups stay as they were.
            if (!FileSystemSyncView.IsInitialized)
                PolicyDataSource.ApplyFilterKey(currentSelection);
            else
                DataSource.ApplyFilterKey(currentSelection);
        }

        /// <summary>
        /// Empties groups, the window and CurrentGroup and clears endReached, so the next fetch
        /// starts again from the first record.
        /// </summary>
        public void ClearPages()
        {
            FolderGroup.Reset();

            // Only with the policy provider are the non-lazy nodes of the loaded pages kept in
            // pendingItems, to be put back on page 0 or on the next CurrentGroup; the remaining
            // lazy nodes lose their Record.
            if (!FileSystemSyncView.IsInitialized)
            {
                // An existing collection is cleared first, so only nodes from the pages being
                // cleared now are carried over.
                if (pendingItems == null)
                    pendingItems = new ObservableCollection<FolderNode>();
                else
                    pendingItems.Clear();

                foreach (FolderGroup group in groups)
                {
                    foreach (FolderNode unpinnedItem in group.Items.Where(d => !d.IsLazy).ToArray())
                    {
                        FolderNode node = (FolderNode)unpinnedItem;
                        // Contains stops a node that appears on several pages from being added
                        // twice.
                        if (!pendingItems.Contains(node)) 
                            pendingItems.Add(node); 
                    }
                    foreach (FolderNode item in group.Items)
                    {
                        FolderNode node = (FolderNode)item;
                        // At this point only lazy nodes are missing from pendingItems, so only
                        // they have their Record cleared.
                        if (!pendingItems.Contains(node))
                            node.Record = null;                    
                    }
                }
            }

            groups.Clear();
            endReached = false;
            // pageWindow can still be null here, because GetNextPageIndex creates it on first use.
            if (pageWindow != null) pageWindow.Clear();
            CurrentGroup = null;
        }
        #endregion

        #region методы
        #region методы из интерфейса

        /// <summary>
        /// Indexes Groups directly, so i must be below the number of pages already loaded; nothing
        /// is fetched here.
        /// </summary>
        public IPageSource GetPage(int i)
        {
            return Groups[i];
        }
        /// <summary>
        /// Setting a page moves each pending node onto it, skipping nodes it already holds, then
        /// drops pendingItems and gives the page the current GroupLevel.
        /// </summary>
        public FolderGroup CurrentGroup
        {
            get { return currentPage; }
            set
            {
                currentPage = value;
                if (value != null)
                {
                    if (pendingItems != null)
                    {
                        foreach (FolderNode pendingItem in pendingItems)
                        {
                            if (!value.Items.Contains(pendingItem))
                                value.Items.Add(pendingItem);
                        }
                        // Once consumed here, pendingItems is null, so FetchPages and
                        // LoadPageItems no longer add these nodes to page 0.
                        pendingItems = null;
                    }
                    value.Level = GroupLevel;
                }
            }
        }
        /// <summary>
        /// The same page as CurrentGroup, exposed read-only as an IPageSource.
        /// </summary>
        public IPageSource ActivePage
        {
            get { return currentPage; }
        }

        /// <summary>
        /// The node's Record is cast with as to the active provider's item type, so a record of the
        /// other type reaches AddToEntitySet as null.
        /// </summary>
        public void UpdateSourceKey(FolderNode node)
        {

            if (!(FileSystemSyncView.IsInitialized))
                PolicyDataSource.AddToEntitySet(node.Record as Data.FileSystemVShellDB.FileItem2);
            else
                DataSource.AddToEntitySet(node.Record as FolderItem2);
        }

        /// <summary>
        /// Uses the same provider choice and cast as UpdateSourceKey.
        /// </summary>
        public void RemoveSourceKey(FolderNode node)
        {
            if (!FileSystemSyncView.IsInitialized)
                PolicyDataSource.RemoveFromEntitySet(node.Record as Data.FileSystemVShellDB.FileItem2);
            else
                DataSource.RemoveFromEntitySet(node.Record as FolderItem2);
        }

        /// <summary>
        /// Fetches the remaining pages with FetchPages until the end is reached, then returns the
        /// nodes of all pages in order; null means a provider read failed, and pages fetched before
        /// the failure stay in groups.
        /// </summary>
        public IDocumentEntity[] GetLoadedItems()
        {
            if (standardItems == null && foreignItems == null)
                return new IDocumentEntity[0];

            List<FolderNode> items = new List<FolderNode>();
            bool success = true;
            while (!endReached && success) endReached = !FetchPages(out success);
            if (success)
            {
                foreach (FolderGroup group in groups)                
                    items.AddRange(group.Items);

                return items.ToArray();
            }
            else
                return null;
        }
        /// <summary>
        /// Walks only pages already in Groups and re-reads Count at every step, so nodes added
        /// during iteration are also yielded; nothing is fetched.
        /// </summary>
        public IEnumerable<FolderNode> AllItems
        {
            get
            {
                for (int pageIndex = 0; pageIndex < Groups.Count; pageIndex++)
                {
                    int itemIndex = 0;
                    while (itemIndex < Groups[pageIndex].Items.Count)
                    {
                        yield return Groups[pageIndex].Items[itemIndex];
                        itemIndex++;
                    }
                }
            }
        }
        /// <summary>
        /// Same loop as GetLoadedItems but with ProbePages, so pages added here carry no nodes
        /// until LoadPageItems fills them.
        /// </summary>
        public IPageSource[] GetPages()
        {
            if (standardItems == null && foreignItems == null)
                return new IPageSource[0];

            List<FolderGroup> pages = new List<FolderGroup>();
            bool success = true;
            while (!endReached && success) endReached = !ProbePages(out success);
            if (success)
            {
                foreach (FolderGroup group in groups)
                    pages.Add(group);

                return pages.ToArray();
            }
            else
                return null;

        }

        /// <summary>
        /// Moves the window forward by PageWindow pages through LoadWindow, then returns the pages
        /// in SubGroups; each call shifts the window again.
        /// </summary>
        public IPageSource[] GetVisiblePages()
        {
            if (standardItems == null && foreignItems == null)
                return new IPageSource[0];

            bool success;
            LoadWindow(PageWindow, out success);

            if (success)
            {
                List<FolderGroup> pages = new List<FolderGroup>();
                foreach (FolderGroup group in SubGroups)
                    pages.Add(group);
                return pages.ToArray();
            }
            else
                return null;
        }
        #region ShiftWindow(count, out success)
        /// <summary>
        /// A positive count appends the pages after the window's last page, fetching with
        /// FetchPages when needed, and trims the front down to windowCapacity; a negative count
        /// prepends earlier pages and trims the back. The result is the signed number of pages
        /// actually moved.
        /// </summary>
        public int ShiftWindow(int count, out bool success)
        {
            success = true;
            if (count == 0) return 0;
            if (count > 0)
            {
                // With 8 pages in total and a window ending at page 4, startIndex is 5; asking for
                // 5 pages stops fetching at the end and cuts count to 8 - 5 = 3.
                int startIndex = GetNextPageIndex();
                // Check we have enough items in the dictionary already, or add them before continuing
                // If we are at the end (through canceling) then exit the function
                while (startIndex + count > groups.Count && !endReached && success)
                    endReached = !FetchPages(out success);
                if (!success)
                    return 0;

                // Make sure we don't try to add more items than we actually have left
                if (startIndex + count > groups.Count)
                    count = groups.Count - startIndex;

                // Add all the new items
                for (int index = startIndex; index < startIndex + count; index++)
                {
                    pageWindow.Add(groups[index]);
                }

                // Remove items from the beginning so the current window stays within windowCapacity
                while (pageWindow.Count > windowCapacity)
                {
                    pageWindow.RemoveAt(0);
                }

                // When nothing exists, an empty page 0 is added so the window is not left without
                // a page, yet the returned count stays 0.
                if (groups.Count == 0)
                {
                    FolderGroup emptyPage = new FolderGroup();
                    emptyPage.PageCount = 0;
                    groups.Add(emptyPage);
                    emptyPage.Items = new ObservableCollection<FolderNode>();
                    emptyPage.SelectedItems = new ObservableCollection<FolderNode>();
                    pageWindow.Add(emptyPage);
                }

                return count;
            }
            else
            {
                int backCount = -count;
                // pageWindow must hold at least one page here. PageCount is a page's index in
                // groups, so with the window starting at page 3 and count -5, backCount is cut to
                // 3 and pages 2, 1 and 0 are inserted at the front.
                int firstIndex = pageWindow[0].PageCount;
                if (backCount > firstIndex)
                    backCount = firstIndex;

                for (int index = firstIndex - 1; index >= firstIndex - backCount; index--)
                {
                    pageWindow.Insert(0, groups[index]);
                }

                // Trims from the far end so the pages just inserted stay in the window.
                while (pageWindow.Count > windowCapacity)
                {
                    pageWindow.RemoveAt(windowCapacity);
                }

                return -backCount;
            }
        }
        #endregion

        #region LoadWindow(count, out success)

        /// <summary>
        /// Works like ShiftWindow but probes with ProbePages, and moving forward it replaces the
        /// window with the new pages through AddWindowPages instead of keeping up to windowCapacity
        /// pages.
        /// </summary>
        public int LoadWindow(int count, out bool success)
        {
            success = true;
            if (count == 0) 
                return 0;
            // Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
            if (!this.Dispatcher.CheckAccess())
            {
                bool done = true;
                // The inner call runs on the dispatcher thread, and its out value reaches this
                // thread through the captured local done.
                int moved = (int)this.Dispatcher.Invoke(new Func<int>(() => LoadWindow(count, out done)));
                success = done;
                return moved;
            }

            //Для стабильной работы нужно, чтобы записью в буфер было монополизировано
            lock (this)
            {
                if (count > 0)
                {
                    int startIndex = GetNextPageIndex();
                    // Check we have enough items in the dictionary already, or add them before continuing
                    // If we are at the end (through canceling) then exit the function
                    while (startIndex + count > groups.Count && !endReached && success)
                        endReached = !ProbePages(out success);
                    // On a provider failure 0 is returned and the window is untouched, though
                    // pages probed before the failure stay in groups.
                    if (!success) return 0;
                    // Make sure we don't try to add more items than we actually have left
                    if (startIndex + count > groups.Count)
                        count = groups.Count - startIndex;

                    // Add all the new items
                    AddWindowPages(startIndex, count);

                    return count;
                }
                else
                {
                    int backCount = -count;
                    // pageWindow must hold at least one page, and its first page's PageCount is
                    // that page's index in groups.
                    int startIndex = pageWindow[0].PageCount;
                    if (backCount > startIndex) backCount = startIndex;
                    for (int index = startIndex - 1; index >= startIndex - backCount; index--)
                    {
                        pageWindow.Insert(0, groups[index]);
                    }
                    while (pageWindow.Count > windowCapacity)
                    {
                        pageWindow.RemoveAt(windowCapacity);
                    }

                    return -backCount;
                }
            }
        }

        /// <summary>
        /// The next index is one past the PageCount of the last page in the window, so a window
        /// holding pages 2 to 4 gives 5, and a new or empty window gives 0.
        /// </summary>
        private int GetNextPageIndex()
        {
            if (!(this.Dispatcher.CheckAccess()))
            {
                return this.Dispatcher.Invoke(new Func<int>(this.GetNextPageIndex));
            }
            
            int startIndex = 0;
            if (pageWindow == null) pageWindow = new ObservableCollection<FolderGroup>();
            else if (pageWindow.Count > 0) startIndex = pageWindow[pageWindow.Count - 1].PageCount + 1;
            return startIndex;
        }

        /// <summary>
        /// Runs on the dispatcher thread like the other window methods, then appends
        /// groups[startIndex] through groups[startIndex + count - 1].
        /// </summary>
        private void AddWindowPages(int startIndex, int count)
        {
            if (!(this.Dispatcher.CheckAccess()))
            {
                this.Dispatcher.Invoke(new Action<int, int>(this.AddWindowPages), new object[] { startIndex, count });
                return;
            }
            for (int index = startIndex; index < startIndex + count; index++)
            {
                pageWindow.Add(groups[index]);
            }
            // The window keeps only the pages just added.
            while (count > 0 && pageWindow.Count > count)
            {
                pageWindow.RemoveAt(0);
            }
            // Reached with count 0 when nothing matched, so an empty page 0 is added and shown.
            if (groups.Count == 0)
            {
                FolderGroup emptyPage = new FolderGroup();
                emptyPage.PageCount = 0;
                groups.Add(emptyPage);
                emptyPage.Items = new ObservableCollection<FolderNode>();
                emptyPage.SelectedItems = new ObservableCollection<FolderNode>();
                pageWindow.Add(emptyPage);
            }
        }

        #endregion
        #endregion методы из интерфейса
        #region служебные методы
        /// <summary>
        /// Builds up to pagesPerFetch complete pages after the last one in groups. False, which
        /// callers take as the end, comes from a missing provider, all PageCount pages already
        /// present, an empty or short page, or fewer than maxLoadedPages pages in total; a provider
        /// failure returns true with success false.
        /// </summary>
        private bool FetchPages(out bool success)
        {
            success = true;
            if ((FileSystemSyncView.IsInitialized && DataSource == null) ||
                (!FileSystemSyncView.IsInitialized && PolicyDataSource == null)) return false;
            // Equal counts mean every counted page is present, including the empty page 0 that
            // RefreshPages may add.
            if (groups.Count == PageCount) return false;

            DataRecord8 lastRecord = null;
            // Paging is keyed on the last record of the previous page, so pages must be fetched in
            // order; here the record is the last page's LastRecord, which a probed page without
            // items carries too.
            if (groups != null && groups.Count > 0) lastRecord = groups[groups.Count - 1].LastRecord;

            for (int i = 0; i < pagesPerFetch; i++)
            {
                List<DataRecord8> records = new List<DataRecord8>();
                if (!(FileSystemSyncView.IsInitialized))
                {
                    IEnumerable<Data.FileSystemVShellDB.FileItem2> fileItems = PolicyDataSource.GetItems(lastRecord, out success);
                    if(!success) return true;

                    // Deleted records are dropped before Take, so a page holds up to ItemsPerPage
                    // live records.
                    fileItems = fileItems.Where(d => !d.IsDeleted).Take(ItemsPerPage);

                    foreach (Data.FileSystemVShellDB.FileItem2 fileItem in fileItems)
                        records.Add((DataRecord8)fileItem);
                }
                else
                {
                    IEnumerable<FolderItem2> folderItems = DataSource.GetItems(lastRecord, out success);
                    if(!success) return true;

                    folderItems = folderItems.Where(d => !d.IsDeleted).Take(ItemsPerPage);

                    // If enumerating the sequence throws, a warning is shown and the page is built
                    // from the records read before the exception.
                    try
                    {
                        foreach (FolderItem2 folderItem in folderItems)
                            records.Add(folderItem);
                    }
                    catch
                    {
                        MessageBox.Show(StringResources.ForeignObjNullWarning);
                    }
                }       

                // No records means nothing follows, so the end is reported without adding a page.
                if (records.Count == 0) return false;

                FolderGroup page = new FolderGroup();

                page.IsLoaded = true;
                // PageCount holds the page's index in groups, which the window methods use to find
                // neighbouring pages.
                page.PageCount = groups.Count;
                lastRecord = records[records.Count - 1];

                page.Level = GroupLevel;
                page.SortDirections[GroupLevel] = IsAscending ? FolderGroup.SortDirection.Left : FolderGroup.SortDirection.Right;
                page.Source5 = Source5;
                page.Document = this;
                // FirstItem and LastItem are separate nodes built from the records, not the nodes
                // placed in Items.
                page.LastItem = new FolderNode(lastRecord);
                page.FirstItem = new FolderNode(records[0]);
                page.Items = new ObservableCollection<FolderNode>();
                foreach (DataRecord8 record in records)
                {
                    FolderNode node;
                    // Pinned records share one node per key through filterCache, which takes the
                    // latest record as Entity; unpinned records get a new node every time.
                    if (record.IsPinned)
                    {
                        if (filterCache.TryGetValue(record.Key.ToString(), out node))
                            node.Entity = record;
                        else
                        {
                            node = new FolderNode(record);
                            filterCache.Add(record.Key.ToString(), node);
                        }
                    }
                    else
                        node = new FolderNode(record);

                    node.page = page;
                    if (!(FileSystemSyncView.IsInitialized))
                        node.ContextReference = PolicyDataSource;
                    else
                        node.ContextReference = DataSource;
                                        
                    // A node is built, and cached if pinned, even when deleted, but only live
                    // nodes go into Items.
                    if (!node.IsDeleted) page.Items.Add(node);
                }

                // Only page 0 takes the nodes carried over by ClearPages, skipping deleted ones
                // and ones it already holds.
                if (page.PageCount == 0 && pendingItems != null)
                {
                    page.PendingItems = pendingItems;
                    foreach (FolderNode pendingItem in pendingItems)
                    {
                        FolderNode node = pendingItem;
                        if (!node.IsDeleted && !page.Items.Contains(node)) 
                            page.Items.Add(node);
                    }
                }

                groups.Add(page);
                // LastRecord is the cursor the next fetch starts from.
                page.LastRecord = lastRecord;
                // A page shorter than minRowsPerPage is treated as the last one.
                if (records.Count < minRowsPerPage) return false;
            }
            // The end is also reported while fewer than maxLoadedPages pages are loaded, so with
            // maxLoadedPages 10 and 4 pages loaded the call returns false.
            if (groups.Count < maxLoadedPages) return false; return true;

        }

        /// <summary>
        /// Follows the same cursor and return rules as FetchPages, but each page gets only its
        /// filtered record sequence in FileRecords or FolderRecords plus an empty Items list, and
        /// LoadPageItems builds the nodes later.
        /// </summary>
        private bool ProbePages(out bool success)
        {
            success = true;
            if ((FileSystemSyncView.IsInitialized && DataSource == null) ||
                (!FileSystemSyncView.IsInitialized && PolicyDataSource == null)) return false;
            if (groups.Count == PageCount) return false;

            DataRecord8 lastRecord = null;

            if (groups != null && groups.Count > 0) lastRecord = groups[groups.Count - 1].LastRecord;

            for (int i = 0; i < pagesPerFetch; i++)
            {
                int recordCount = 0;
                FolderGroup page = CreatePage();

                if (!FileSystemSyncView.IsInitialized)
                {
                    IEnumerable<Data.FileSystemVShellDB.FileItem2> fileItems = PolicyDataSource.GetItems(lastRecord, out success);
                    if(!success) return true;

                    fileItems = fileItems.Where(d => !d.IsDeleted).Take(ItemsPerPage);

                    // The Where and Take query is deferred, so this check, the loop below and
                    // LoadPageItems each enumerate it afresh.
                    if (fileItems.FirstOrDefault() == null) return false;

                    page.FileRecords = fileItems;
                    // The loop only counts the records and moves the cursor to the last one.
                    foreach (Data.FileSystemVShellDB.FileItem2 fileItem in fileItems)
                    {
                        lastRecord = fileItem;
                        recordCount++;
                    }
                }
                else
                {
                    IEnumerable<FolderItem2> folderItems = DataSource.GetItems(lastRecord, out success);
                    if (!success) return true;

                    folderItems = folderItems.Where(d => !d.IsDeleted).Take(ItemsPerPage);

                    if (folderItems.FirstOrDefault() == null) return false;

                    page.FolderRecords = folderItems;
                    foreach (FolderItem2 folderItem in folderItems)
                    {
                        lastRecord = folderItem;
                        recordCount++;
                    }
                }            
                // AddPage gives the page its index and adds it to groups on the dispatcher thread
                // before LastRecord is set.
                AddPage(page);

                page.LastRecord = lastRecord;
                if (recordCount < minRowsPerPage) return false;
            }
            if (groups.Count < maxLoadedPages) return false; return true;

        }

        /// <summary>
        /// Constructs the page on the dispatcher thread; a caller on another thread waits for the
        /// result.
        /// </summary>
        private FolderGroup CreatePage()
        {
            if (!(this.Dispatcher.CheckAccess()))
            {
                return this.Dispatcher.Invoke(new Func<FolderGroup>(this.CreatePage));
            }

            FolderGroup page = new FolderGroup();
            return page;
        }

        /// <summary>
        /// Sets index, level, sort direction, source and owning document as FetchPages does, and
        /// gives an empty Items list for LoadPageItems to fill.
        /// </summary>
        private void AddPage(FolderGroup page)
        {
            if (!(this.Dispatcher.CheckAccess()))
            {
                this.Dispatcher.Invoke(new Action<FolderGroup>(this.AddPage), new object[] { page });
                return;
            }

            page.PageCount = groups.Count;
            page.Level = GroupLevel;
            page.SortDirections[GroupLevel] = IsAscending ? FolderGroup.SortDirection.Left : FolderGroup.SortDirection.Right;
            page.Source5 = Source5;
            page.Document = this;

            page.Items = new ObservableCollection<FolderNode>();
            groups.Add(page);
        }

        /// <summary>
        /// Turns a probed page's records into nodes only once: IsLoaded is set before the work, so
        /// a page whose sequence is null stays loaded but empty, and pages built by FetchPages are
        /// skipped at once.
        /// </summary>
        public void LoadPageItems(IPageSource page)
        {

            if (page.IsLoaded) return;
            FolderGroup group = page as FolderGroup;
            group.IsLoaded = true;

            List<DataRecord8> records = new List<DataRecord8>();

            if (!(FileSystemSyncView.IsInitialized))
            {
                if (group.FileRecords == null) return;
                foreach (Data.FileSystemVShellDB.FileItem2 fileItem in group.FileRecords)
                    records.Add((DataRecord8)fileItem);
            }
            else
            {
                if (group.FolderRecords == null) return;
                // If enumeration throws, a warning is shown and nodes are built from the records
                // read so far.
                try
                {
                    foreach (FolderItem2 folderItem in group.FolderRecords)
                        records.Add((DataRecord8)folderItem);
                }
                catch
                {
                    MessageBox.Show(StringResources.ForeignObjNullWarning);
                }
            }

            FolderNode node;
            foreach (DataRecord8 record in records)
            {
                if (record.IsPinned)
                {
                    if (filterCache.TryGetValue(record.Key.ToString(), out node))
                        node.Entity = record;
                    else
                    {
                        node = new FolderNode(record);
                        filterCache.Add(record.Key.ToString(), node);
                    }
                }
                else
                    node = new FolderNode(record);

                node.page = group;
                if (!(FileSystemSyncView.IsInitialized))
                    node.ContextReference = PolicyDataSource;
                else
                    node.ContextReference = DataSource;

                if (!node.IsDeleted) group.Items.Add(node);
            }

            // Unlike in FetchPages, FirstItem and LastItem are the very nodes in Items, and they
            // stay unset when a page has no live nodes.
            if (group.Items.Count > 0)
            {
                group.FirstItem = group.Items[0];
                group.LastItem = group.Items[group.Items.Count - 1];
            }

            // Page 0 takes the pending nodes as in FetchPages, skipping deleted ones and ones
            // already present.
            if (group.PageCount == 0 && pendingItems != null)
            {
                group.PendingItems = pendingItems;
                foreach (FolderNode pendingItem in pendingItems)
                {
                    node = (FolderNode)pendingItem;
                    if (!node.IsDeleted && !group.Items.Contains(node))
                        group.Items.Add(node);
                }
            }
        }


        #endregion
        #endregion методы класса
        #region методы вне класса

        /// <summary>
        /// Resolves key on the active provider and, when a record is found, makes it the item's
        /// Entity; the provider becomes the context even when nothing resolves, and filterCache is
        /// not touched.
        /// </summary>
        public void BindItemKey(FolderNode item, string key)
        {
            DataProviderBase provider = null;
            if (!(FileSystemSyncView.IsInitialized))
                provider = PolicyDataSource;
            else
                provider = DataSource;

            if (provider != null)
            {
                DataRecord8 record = provider.ResolveTarget(key);
                if (record != null) item.Entity = record;
                item.ContextReference = provider;
            }
        }
        /// <summary>
        /// Unlike BindItemKey, the record goes through filterCache, so repeated lookups of one key
        /// return the same node refreshed with the latest record; no provider or an unresolved key
        /// gives null.
        /// </summary>
        public FolderNode GetItemByKey(string key)
        {
            DataProviderBase provider = null;
            if (!(FileSystemSyncView.IsInitialized))
                provider = PolicyDataSource;
            else
                provider = DataSource;

            if (provider == null) return null;
            DataRecord8 record = provider.ResolveTarget(key);
            if (record != null)
            {
                FolderNode node;
                if (filterCache.TryGetValue(record.Key.ToString(), out node))
                    node.Entity = record;
                else
                {
                    node = new FolderNode(record);
                    filterCache.Add(record.Key.ToString(), node);
                }
                node.ContextReference = provider;
                return node;
            }
            else
                return null;
        }

        #region Функции изменения свойств класса

        /// <summary>
        /// Puts a new AccessSecurityViewModel into FileSystemSyncView.FolderTree, then either
        /// discards the shared FolderBag or commits each node and clears its Filters, and finally
        /// empties filterCache. Only nodes on pages already loaded are committed, because AllItems
        /// fetches nothing.
        /// </summary>
        public void Reset(bool commitChanges)
        {
            FileSystemSyncView.FolderTree = new AccessSecurityViewModel();
            if (!commitChanges)
            {
                FileSystemVShellDataContext.Instance.FolderBag = null;
            }
            else
            {
                foreach (FolderNode node in AllItems) 
                {
                    node.Commit();
                    node.Filters = null;
                }
                FileSystemVShellDataContext.Instance.IsCached = false;
            }

            filterCache.Clear();
        }
        #endregion

        #region Обновление данных по push-уведомления с сервера

        //Новые записи
        void OnSourceItemsChanged(RecordBase sender, List<EntryRecord> records, string source)
        {
            // Only notifications carrying exactly this source string are handled.
            if (source != "__994720292") return;

            // Invoke runs the delegate synchronously on the dispatcher thread; the delegate reads
            // the captured records rather than its own parameters, which receive the same list.
            this.Dispatcher.Invoke((Action<RecordBase, List<EntryRecord>, string>)
                delegate(RecordBase updateSender, List<EntryRecord> modelUpdates, string updateSource)
                {
                    List<FileEntry8> entries = new List<FileEntry8>();
                    foreach (EntryRecord table in records)
                    {
                        // Each record becomes a new entry marked IsNew, and the static HasNewItems
                        // flag is raised.
                        FileEntry8 vm = new FileEntry8(table);
                        vm.IsNew = true;
                        FileEntry8.HasNewItems = true;
                        entries.Add(vm);
                    };

                    if (entries.Count > 0)
                    {
                        // The entries go to the file tree held by FileSystemSyncView, not to this
                        // view model.
                        FileSystemSyncView.FileTree.UpdateItems(entries.ToArray());
                    };
                }, sender, records, source);

        }
        void OnSourceItemsChanging(RecordBase sender, ref List<EntryRecord> records, string source)
        {
            if (source != "__994720292") return;
        }

        //Обновление записей
        void OnMixedItemsChanged(RecordBase sender, List<DocumentItem> records, string source)
        {
            // Unpinned items become new entries passed to AddItems, and pinned items become
            // entries passed to UpdateItems; the list is cleared between the two passes so no
            // entry is sent twice.
            if (source != "__994720292") return;

            this.Dispatcher.Invoke((Action<RecordBase, List<DocumentItem>, string>)
                delegate(RecordBase updateSender, List<DocumentItem> modelUpdates, string updateSource)
                {
                    List<FileEntry8> entries = new List<FileEntry8>();
                    foreach (DocumentItem table in records.Where(d => !d.IsPinned))
                    {
                        FileEntry8 entry = FileEntry8.CreateNode(true);
                        entry.Record = table;
                        entries.Add(entry);
                    }
                    if (entries.Count > 0)
                    {
                        FileSystemSyncView.FileTree.AddItems(entries.ToArray());
                        entries.Clear();
                    };
                    foreach (DocumentItem table in records.Where(d => d.IsPinned))
                    {
                        // The cast requires each pinned DocumentItem to be a FileRecord9.
                        FileEntry8 vm = new FileEntry8((FileRecord9)table);
                        vm.IsNew = true;
                        FileEntry8.HasNewItems = true;
                        entries.Add(vm);
                    };
                    if (entries.Count > 0) FileSystemSyncView.FileTree.UpdateItems(entries.ToArray());
                }, sender, records, source);

        }

        //Новые записи
        void OnSourcePagesChanged(RecordBase sender, List<AssocRecord> records, string source)
        {
            // Handles a source tag different from the entry handlers and sends dirty PageChange
            // objects to FileSystemSyncView.Current, raising the static IsGlobalDirty flag.
            if (source != "_1661460496") return;

            this.Dispatcher.Invoke((Action<RecordBase, List<AssocRecord>, string>)
                delegate(RecordBase updateSender, List<AssocRecord> modelUpdates, string updateSource)
                {
                    List<PageChange> changes = new List<PageChange>();
                    foreach (AssocRecord table in records)
                    {
                        PageChange vm = new PageChange(table);
                        vm.IsDirty = true;
                        PageChange.IsGlobalDirty = true;
                        changes.Add(vm);
                    };

                    if (changes.Count > 0)
                    {
                        FileSystemSyncView.Current.UpdateItems(changes.ToArray());
                    };
                }, sender, records, source);

        }
        void OnSourcePagesChanging(RecordBase sender, ref List<AssocRecord> records, string source)
        {
            if (source != "_1661460496") return;
        }

        #endregion update
        #endregion
    }
}
