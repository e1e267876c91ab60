/*
 * Pages a filtered table of folder entries into TreeViewModel pages for a tree view. It also keeps
 * a key-indexed cache of TreeItem wrappers, so that pinned entries share one item across reloads.
 * Refresh resets the pages, applies a filter and computes the page count. LoadNextPage builds
 * pages with their items filled in, while LoadNextEntryPage creates pages that hold only their
 * record query, which LoadPageItems turns into items later. ShiftPages and ShiftPagesLocked slide
 * a window of visible pages (pageItems) over the loaded list (groups), loading more pages until
 * the end is reached. Record-change callbacks are moved onto the dispatcher thread and forwarded
 * as items to active page hosts or the sync view's task sink.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using System.Data.Linq;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Input;

using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using AuditRecord = GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11;
    public partial class ShellItemCatalog
    {
        /// <summary>
        /// Merges incoming items into the current view, matching items by the string form of their
        /// key. Unpinned items are skipped when an item with the same key is already held. Pinned
        /// items go through itemsByKey: a known key only has its entity refreshed on the cached
        /// item, and the incoming item is dropped.
        /// </summary>
        public void AddItems(TreeItem[] items)
        {
            TreeItem existing;
            // Before any page is selected, unpinned items wait in itemBuffer; the SelectedPage
            // setter or page 0 of a load takes them up later. New pinned items are only cached
            // here, not buffered.
            if (SelectedPage == null) {
                foreach (TreeItem item in items) {
                    if (itemBuffer == null) itemBuffer = new ObservableCollection<TreeItem>();
                    if (!item.IsPinned) {
                        if (itemBuffer.Where(d => d.Key.ToString() == item.Key.ToString()).Count() == 0) {
                            item.Source = Table;
                            itemBuffer.Add(item);
                        }
                    } else {
                        // The cached item keeps its identity, so views already holding it see the
                        // new entity.
                        if (!itemsByKey.TryGetValue(item.Key.ToString(), out existing))
                            itemsByKey.Add(item.Key.ToString(), item);
                        else
                            existing.Entity = item.Entity;
                    }
                }
            } else {
                // With a page selected, new items go straight into its Items, and a new pinned
                // item is both cached and shown.
                foreach (TreeItem item in items) {
                    if (SelectedPage.Items == null) SelectedPage.Items = new ObservableCollection<TreeItem>();
                    if (!item.IsPinned) {
                        if (SelectedPage.Items.Where(d => d.Key.ToString() == item.Key.ToString()).Count() == 0) {
                            item.Source = Table;
                            SelectedPage.Items.Add(item);
                        }
                    } else {
                        if (!itemsByKey.TryGetValue(item.Key.ToString(), out existing)) {
                            itemsByKey.Add(item.Key.ToString(), item);
                            SelectedPage.Items.Add(item);
                        } else
                            existing.Entity = item.Entity;
                    }
                }
            }
        }

        /// <summary>
        /// Caches every item under its entity key, replacing an older item with the same key. It
        /// then pushes added, modified or deleted entities to subscribed page hosts.
        /// </summary>
        public void UpdateItems(TreeItem[] items)
        {
            foreach (TreeItem item in items) {
                LinkEntity entity = item.Entity;
                if (itemsByKey.ContainsKey(entity.Key.ToString()))
                    itemsByKey[entity.Key.ToString()] = item;
                else
                    itemsByKey.Add(entity.Key.ToString(), item);
                item.Source = Table;

                // An entity in any other change state is cached but not pushed to any host.
                bool added = ((RecordBase)item.Entity).ChangeState == ChangeKind.Added;
                bool modified = ((RecordBase)item.Entity).ChangeState == ChangeKind.Modified;
                bool deleted = ((RecordBase)item.Entity).ChangeState == ChangeKind.Deleted;
                if (added || modified || deleted) {
                    // Subscribers are held weakly, so a host that has been collected is skipped
                    // rather than kept alive.
                    foreach (WeakReference reference in Subscribers) {
                        if (!reference.IsAlive || reference.Target == null) continue;

                        PageHost host = reference.Target as PageHost;
                        if (host != null && host.IsActive) {
                            // Added and modified items reach only the host's active current page;
                            // deleted items are removed through the host itself, whichever page is
                            // current.
                            if (added || modified) {
                                if (host.CurrentPage != null && host.CurrentPage.IsActive)
                                    host.CurrentPage.UpdateItem(item, added, modified);
                            } else
                                host.RemoveItem(item);
                        }
                    }
                }
            }
        }

        public bool HasPendingItems
        {
            // False both before the first AddPending call, while the collection is still null, and
            // after it has been emptied.
            get { return pendingItems != null && pendingItems.Count > 0; }
        }

        public void AddPending(TreeItem Item)
        {
            // Deleted items stay queued but are marked hidden; page loading skips hidden items.
            if (Item.IsDeleted) Item.IsHidden = true;
            if (pendingItems == null) pendingItems = new ObservableCollection<TreeItem>();
            pendingItems.Add(Item);
        }

        /// <summary>
        /// Turns changed records into TreeItems and sends them through UpdateItems. When called off
        /// the UI thread, the whole call is re-run synchronously on the dispatcher.
        /// </summary>
        public void ApplyEntries(RecordBase[] records)
        {
            if (!this.Dispatcher.CheckAccess()) {
                this.Dispatcher.Invoke(new Action<RecordBase[]>(ApplyEntries), new object[] { records });
                return;
            }

            List<TreeItem> list = new List<TreeItem>();
            TreeItem item;
            foreach (RecordBase record in records) {
                // Each record must be a FolderEntry2; the cast throws for any other RecordBase.
                FolderEntry2 entry = (FolderEntry2)record;
                // Added records get a fresh item. Other change states only affect items already in
                // itemsByKey, and records with unknown keys are skipped.
                if (entry.ChangeState == ChangeKind.Added)
                    item = new TreeItem(entry);
                else if (!itemsByKey.TryGetValue(entry.Key.ToString(), out item))
                    continue;
                item.IsModified = true;
                // Sets the type-wide flag as well as the item's own flag.
                TreeItem.AnyModified = true;
                list.Add(item);
            }
            UpdateItems(list.ToArray());
        }

        public string SourceName
        {
            // Proxies the filter text stored on the table; CurrentFilter clears it when the filter
            // is set to null.
            get { return Table.FilterText; }
            set { Table.FilterText = value; }
        }

        public FilterExpression CurrentFilter
        {
            get { return document; }
            // Setting the filter clears the pages and recounts them. A null filter also
            // clears the source's filter text.
            set
            {
                document = value;
                if (value != null) {
                    Refresh(document);
                } else {
                    Refresh(null);
                    SourceName = "";
                }
            }
        }

        /// <summary>
        /// Shared by every catalog. Each assignment asks the query type for the filter's text and
        /// adds it to PageTitle.
        /// </summary>
        public static FilterExpression CurrentDocument
        {
            get { return currentDocument; }
            set
            {
                currentDocument = value;
                string text = SourceQuery<FolderEntry2>.ResetFilter(value);
                // The title accumulates rather than being replaced. With PageTitle "A" and new
                // text "B", the title becomes the AND operator's format string applied to "A" and
                // "B"; only an empty title is overwritten.
                if (string.IsNullOrEmpty(PageTitle))
                    PageTitle = text;
                else {
                    AndOperator op = new AndOperator();
                    PageTitle = string.Format(op.Format, PageTitle, text);
                }
            }
        }

        public static string PageTitle
        {
            get { return defaultTitle; }
            set { defaultTitle = value; }
        }

        /// <summary>
        /// Has a side effect: it changes the static CurrentDocument and PageTitle, which every
        /// instance sees, and then returns the combined title.
        /// </summary>
        public string FormatTitle(FilterExpression filter)
        {
            CurrentDocument = filter;
            return PageTitle;
        }

        public FileNode LookupDetails(string key)
        {
            return null;
        }

        /// <summary>
        /// Rebuilds the pages using the filter stored by CurrentFilter.
        /// </summary>
        public void Refresh()
        {
            Refresh(document);
        }

        public void Refresh(FilterExpression filter)
        {
            // Pages are reset before the filter is applied, so the count below always describes an
            // empty page list.
            ResetPages();
            Table.ApplyFilter(filter);
            changeCount = Table.CountItems();
            int count = changeCount;
            // An unfiltered, empty table still gets one empty placeholder page, and the count is
            // raised to 1 so one page is reported. A filter that matches nothing reports zero
            // pages.
            if (filter == null && changeCount == 0) {
                TreeViewModel page = new TreeViewModel();
                page.PageCount = 0;
                groups.Add(page);
                page.Items = new ObservableCollection<TreeItem>();
                page.VisibleItems = new ObservableCollection<TreeItem>();
                count = 1;
            }
            fitsOnOnePage = PageSize >= count;
            // Ceiling division: 45 items with PageSize 20 give 2 + 1 = 3 pages, and 40 items give
            // exactly 2.
            SetValue(PageCountProperty, count / PageSize + (count % PageSize > 0 ? 1 : 0));
        }

        /// <summary>
        /// Re-applies the stored filter to the table only; the page list and page count are left as
        /// they are.
        /// </summary>
        public void Reload()
        {
            Table.ApplyFilter(document);
        }

        /// <summary>
        /// Empties the page list and the visible window, and clears the selected page and the
        /// end-of-data flag, so the next load starts again from page 0.
        /// </summary>
        public void ResetPages()
        {
            TreeViewModel.Reset();
            // Before the sync view is initialized, unpinned items are carried over into itemBuffer
            // so the next first page can show them again. Every other item on the old pages, which
            // is each pinned one, has its entity detached.
            if (!FileSystemSyncView.IsInitialized) {
                if (itemBuffer == null)
                    itemBuffer = new ObservableCollection<TreeItem>();
                else
                    itemBuffer.Clear();
                foreach (TreeViewModel page in groups) {
                    // Every loaded page must have non-null Items here. Pages built by this class
                    // and the placeholder pages all set Items.
                    TreeItem[] unpinned = page.Items.Where(d => !d.IsPinned).ToArray();
                    foreach (TreeItem item in unpinned) {
                        if (!itemBuffer.Contains(item)) itemBuffer.Add(item);
                    }
                    foreach (TreeItem item in page.Items) {
                        if (!itemBuffer.Contains(item)) item.Entity = null;
                    }
                }
            }
            groups.Clear();
            endReached = false;
            if (pageItems != null) pageItems.Clear();
            currentGroup = null;
        }

        public IPageSource GetPage(int index)
        {
            return Groups[index];
        }

        public TreeViewModel SelectedPage
        {
            get { return currentGroup; }
            // Selecting a page hands it every buffered item it does not already contain and drops
            // the buffer. From then on, AddItems writes into the selected page instead.
            set
            {
                currentGroup = value;
                if (value != null) {
                    if (itemBuffer != null) {
                        foreach (TreeItem item in itemBuffer) {
                            if (!value.Items.Contains(item)) value.Items.Add(item);
                        }
                        itemBuffer = null;
                    }
                    // The selected page's toggle index is reset to RootNodeCount.
                    value.ToggleIndex = RootNodeCount;
                }
            }
        }

        public IPageSource SelectedPageView
        {
            get { return currentGroup; }
        }

        public void RegisterEntry(TreeItem entry)
        {
            // The entity is cast with 'as', so an entity that is not a FolderEntry2 reaches the
            // table as null.
            Table.AddIfLoaded(entry.Entity as FolderEntry2);
        }

        public void UnregisterEntry(TreeItem entry)
        {
            Table.RemoveIfLoaded(entry.Entity as FolderEntry2);
        }

        /// <summary>
        /// Loads every remaining page with LoadNextPage and returns the items of all loaded pages.
        /// Without any record source the result is an empty array; if a read fails it is null. Once
        /// the end has been reached, later calls load nothing and only collect.
        /// </summary>
        public IDocumentEntity[] GetAllItems2()
        {
            if (recordSource == null && secondarySource == null)
                return new IDocumentEntity[0];

            List<TreeItem> items = new List<TreeItem>();

            bool succeeded = true;
            while (!endReached && succeeded) endReached = !LoadNextPage(out succeeded);
            if (succeeded) {
                foreach (TreeViewModel page in groups) items.AddRange(page.Items);

                return items.ToArray();
            }
            else return null;
        }

        /// <summary>
        /// Same as GetAllItems2, but it loads pages with LoadNextEntryPage, so newly loaded pages
        /// hold only their record query until LoadPageItems fills them.
        /// </summary>
        public IPageSource[] GetPages()
        {
            if (recordSource == null && secondarySource == null)
                return new IPageSource[0];

            List<TreeViewModel> pages = new List<TreeViewModel>();

            bool succeeded = true;
            while (!endReached && succeeded) endReached = !LoadNextEntryPage(out succeeded);
            if (succeeded) {
                foreach (TreeViewModel page in groups) pages.Add(page);

                return pages.ToArray();
            }
            else return null;
        }

        /// <summary>
        /// Slides the visible window forward by MinItems pages through the locked path and returns
        /// a copy of the window. The result is null if loading failed.
        /// </summary>
        public IPageSource[] GetVisiblePages()
        {
            if (recordSource == null && secondarySource == null)
                return new IPageSource[0];

            bool succeeded;
            ShiftPagesLocked(MinItems, out succeeded);
            if (succeeded) {
                List<TreeViewModel> pages = new List<TreeViewModel>();
                foreach (TreeViewModel page in PageItems) pages.Add(page);
                return pages.ToArray();
            }
            else return null;
        }

        /// <summary>
        /// Moves the window of visible pages. Positive counts move it forward, loading pages as
        /// needed, and the call returns how many pages are now shown. Negative counts move it back
        /// and return the negative number of pages stepped back. Zero does nothing.
        /// </summary>
        public int ShiftPages(int count, out bool succeeded)
        {
            succeeded = true;
            if (count == 0) return 0;

            int start, index;
            if (count > 0) {
                // NextPageIndex also creates pageItems on first use, so the Add calls below always
                // have a collection.
                start = NextPageIndex();
                // LoadNextPage returns false once the data is exhausted, so endReached stops
                // further loading.
                while (start + count > groups.Count && !endReached && succeeded)
                    endReached = !LoadNextPage(out succeeded);
                if (!succeeded) return 0;

                // When too few pages exist, the move is shortened. Starting at page 3 with count 2
                // but only 4 pages, count becomes 1.
                if (start + count > groups.Count) count = groups.Count - start;
                for (index = start; index < start + count; index++) pageItems.Add(groups[index]);
                while (count > 0 && pageItems.Count > count) pageItems.RemoveAt(0);
                // With no pages at all, an empty placeholder page 0 is added to both lists so the
                // view has something to show.
                if (groups.Count == 0) {
                    TreeViewModel page = new TreeViewModel();
                    page.PageCount = 0;
                    groups.Add(page);
                    page.Items = new ObservableCollection<TreeItem>();
                    page.VisibleItems = new ObservableCollection<TreeItem>();
                    pageItems.Add(page);
                }
                return count;
            }

            int back = -count;
            // Moving back requires a non-empty window. A page's PageCount is its index in groups,
            // so start is the index of the first page shown.
            start = pageItems[0].PageCount;
            // Stops at page 0: from page 1, a request for 3 steps back moves only 1.
            if (back > start) back = start;
            // Earlier pages are inserted at the front in descending order, which keeps the window
            // in ascending page order.
            for (index = start - 1; index >= start - back; index--) pageItems.Insert(0, groups[index]);
            while (pageItems.Count > minItems) pageItems.RemoveAt(minItems);
            return -back;
        }

        public int ShiftPagesLocked(int count, out bool succeeded)
        {
            succeeded = true;
            if (count == 0) return 0;
            // Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
            if (!this.Dispatcher.CheckAccess())
            {
                bool done = true;
                // The out value is captured by the lambda and copied back after the dispatcher has
                // finished the call.
                int moved = (int)this.Dispatcher.Invoke(new Func<int>(() => ShiftPagesLocked(count, out done)));
                succeeded = done;
                return moved;
            }

            // This locked form also serves callers off the UI thread, whose calls run on the
            // dispatcher.
            lock (this) {
                int start;
                if (count > 0) {
                    // Unlike ShiftPages, this path loads pages whose items are not yet filled in,
                    // and it appends them through AppendVisiblePages.
                    start = NextPageIndex();
                    while (start + count > groups.Count && !endReached && succeeded)
                        endReached = !LoadNextEntryPage(out succeeded);
                    if (!succeeded) return 0;
                    if (start + count > groups.Count) count = groups.Count - start;
                    AppendVisiblePages(start, count);
                    return count;
                }

                int back = -count;
                start = pageItems[0].PageCount;
                if (back > start) back = start;
                for (int index = start - 1; index >= start - back; index--) pageItems.Insert(0, groups[index]);
                while (pageItems.Count > minItems) pageItems.RemoveAt(minItems);
                return -back;
            }
        }

        /// <summary>
        /// Returns the groups index that follows the last visible page, or 0 when nothing is shown.
        /// The value is always computed on the dispatcher thread.
        /// </summary>
        private int NextPageIndex()
        {
            if (!this.Dispatcher.CheckAccess())
                return (int)this.Dispatcher.Invoke(new ComputeStartIndexDelegate(NextPageIndex), null);

            int index = 0;
            if (pageItems == null)
                pageItems = new ObservableCollection<TreeViewModel>();
            else if (pageItems.Count > 0)
                index = pageItems[pageItems.Count - 1].PageCount + 1;
            return index;
        }

        /// <summary>
        /// Dispatcher-bound form of the forward append in ShiftPages: it adds the pages, trims
        /// older pages from the front, and adds a placeholder page when no pages exist.
        /// </summary>
        private void AppendVisiblePages(int start, int count)
        {
            if (!this.Dispatcher.CheckAccess()) {
                this.Dispatcher.Invoke(new AppendPagesDelegate(AppendVisiblePages), start, count);
                return;
            }

            for (int index = start; index < start + count; index++) pageItems.Add(groups[index]);
            while (count > 0 && pageItems.Count > count) pageItems.RemoveAt(0);
            if (groups.Count == 0) {
                TreeViewModel page = new TreeViewModel();
                page.PageCount = 0;
                groups.Add(page);
                page.Items = new ObservableCollection<TreeItem>();
                page.VisibleItems = new ObservableCollection<TreeItem>();
                pageItems.Add(page);
            }
        }

        /// <summary>
        /// Loads up to pageLimit pages of PageSize entries each and builds their items at once. It
        /// returns true when more pages may follow and false once the data is exhausted. A failed
        /// read sets succeeded to false but returns true, so callers stop without setting
        /// endReached and a later call can try again.
        /// </summary>
        private bool LoadNextPage(out bool succeeded)
        {
            succeeded = true;
            bool canLoad = FileSystemSyncView.IsInitialized ? Table != null : true;
            if (!canLoad) return false;
            // PageCount is the value Refresh computed, so loading stops once that many pages
            // exist.
            if (groups.Count == PageCount) return false;

            LinkEntity last = null;
            // The last entity of the last loaded page is passed to ReadItems as the cursor for the
            // next page; the first load passes null.
            if (groups != null && groups.Count > 0)
                last = groups[groups.Count - 1].ViewState;

            int loaded = 0;
            while (loaded < pageLimit) {
                List<LinkEntity> entries = new List<LinkEntity>();
                IEnumerable<FolderEntry2> query = Table.ReadItems(last, out succeeded);
                if (!succeeded) return true;

                query = query.Take(PageSize);
                foreach (FolderEntry2 entry in query) entries.Add(entry);
                // An empty read means no further data.
                if (entries.Count == 0) return false;

                TreeViewModel page = new TreeViewModel();
                page.IsLoaded = true;
                page.PageCount = groups.Count;
                last = entries[entries.Count - 1];
                page.ToggleIndex = RootNodeCount;
                page.previousStates[RootNodeCount] = IsReadOnly ? TreeViewModel.ExpandState.Ascending : TreeViewModel.ExpandState.Descending;
                page.ItemAdded = layout;
                page.Owner = this;
                // PreviousItem and AnchorItem wrap the first and last entries read, including any
                // that end up hidden.
                page.AnchorItem = new TreeItem(last);
                page.PreviousItem = new TreeItem(entries[0]);
                page.Items = new ObservableCollection<TreeItem>();

                TreeItem item;
                foreach (LinkEntity entry in entries) {
                    // Pinned entities reuse their cached item, which keeps one TreeItem per key
                    // across pages and reloads; unpinned entities get a new item each time.
                    if (((RecordBase)entry).IsPinned) {
                        if (itemsByKey.TryGetValue(entry.Key.ToString(), out item))
                            item.Entity = entry;
                        else {
                            item = new TreeItem(entry);
                            itemsByKey.Add(entry.Key.ToString(), item);
                        }
                    } else
                        item = new TreeItem(entry);
                    item.page = page;
                    item.Source = Table;
                    if (!item.IsHidden) page.Items.Add(item);
                }

                // Only page 0 takes up items buffered before any page existed, skipping hidden
                // ones and items already present.
                if (page.PageCount == 0 && itemBuffer != null) {
                    page.FilteredItems = itemBuffer;
                    foreach (TreeItem buffered in itemBuffer) {
                        if (!buffered.IsHidden && !page.Items.Contains(buffered)) page.Items.Add(buffered);
                    }
                }
                groups.Add(page);
                page.ViewState = last;
                loaded++;
                // A page shorter than minItemsPerPage is the last one.
                if (entries.Count < minItemsPerPage) return false;
            }
            // Reports more data only if the full batch was loaded and maxPages has not been
            // reached. Reaching maxPages makes callers treat the data as ended.
            return loaded == pageLimit && groups.Count < maxPages;
        }

        /// <summary>
        /// Same batching, cursor and return rules as LoadNextPage. Each page, however, stores only
        /// its Take query in Records, which is enumerated here to find the cursor and enumerated
        /// again by LoadPageItems. The page object is created and added on the dispatcher thread.
        /// </summary>
        private bool LoadNextEntryPage(out bool succeeded)
        {
            succeeded = true;
            bool canLoad = FileSystemSyncView.IsInitialized ? Table != null : true;
            if (!canLoad) return false;
            if (groups.Count == PageCount) return false;

            LinkEntity last = null;
            if (groups != null && groups.Count > 0)
                last = groups[groups.Count - 1].ViewState;

            int loaded = 0;
            while (loaded < pageLimit) {
                int count = 0;
                TreeViewModel page = CreatePage();
                IEnumerable<FolderEntry2> query = Table.ReadItems(last, out succeeded);
                if (!succeeded) return true;

                query = query.Take(PageSize);
                // An empty first result ends loading before any page is added.
                if (query.FirstOrDefault() == null) return false;

                page.Records = query;
                foreach (FolderEntry2 entry in query) {
                    last = entry;
                    count++;
                }
                AddPage(page);
                // The cursor is stored after AddPage so that the next batch reads on from this
                // page's last entry.
                page.ViewState = last;
                loaded++;
                if (count < minItemsPerPage) return false;
            }
            return loaded == pageLimit && groups.Count < maxPages;
        }

        private TreeViewModel CreatePage()
        {
            if (!this.Dispatcher.CheckAccess())
                return (TreeViewModel)this.Dispatcher.Invoke(new CreatePageDelegate(CreatePage), null);
            return new TreeViewModel();
        }

        /// <summary>
        /// Gives the page its index (the current number of pages), sort state, owner and an empty
        /// Items list, then appends it to groups, all on the dispatcher thread.
        /// </summary>
        private void AddPage(TreeViewModel page)
        {
            if (!this.Dispatcher.CheckAccess()) {
                this.Dispatcher.Invoke(new AddPageDelegate(AddPage), page);
                return;
            }

            page.PageCount = groups.Count;
            page.ToggleIndex = RootNodeCount;
            // The sort direction is chosen from IsReadOnly; LoadNextPage applies the same rule.
            page.previousStates[RootNodeCount] = IsReadOnly ? TreeViewModel.ExpandState.Ascending : TreeViewModel.ExpandState.Descending;
            page.ItemAdded = layout;
            page.Owner = this;
            page.Items = new ObservableCollection<TreeItem>();
            groups.Add(page);
        }

        /// <summary>
        /// Fills a page created by LoadNextEntryPage from its stored records; pages already loaded
        /// are left alone.
        /// </summary>
        public void LoadPageItems(IPageSource page)
        {
            if (page.IsLoaded) return;

            TreeViewModel model = page as TreeViewModel;
            // The page is marked loaded before Records is checked, so a page without records stays
            // empty and is not retried.
            model.IsLoaded = true;
            List<LinkEntity> entries = new List<LinkEntity>();
            if (model.Records == null) return;

            foreach (FolderEntry2 record in model.Records) entries.Add(record);

            TreeItem item;
            foreach (LinkEntity entry in entries) {
                if (((RecordBase)entry).IsPinned) {
                    if (itemsByKey.TryGetValue(entry.Key.ToString(), out item))
                        item.Entity = entry;
                    else {
                        item = new TreeItem(entry);
                        itemsByKey.Add(entry.Key.ToString(), item);
                    }
                } else
                    item = new TreeItem(entry);
                item.page = model;
                item.Source = Table;
                if (!item.IsHidden) model.Items.Add(item);
            }

            // Unlike LoadNextPage, the first and last items are taken from the visible items,
            // after hidden ones have been skipped.
            if (model.Items.Count > 0) {
                model.PreviousItem = model.Items[0];
                model.AnchorItem = model.Items[model.Items.Count - 1];
            }

            if (model.PageCount == 0 && itemBuffer != null) {
                model.FilteredItems = itemBuffer;
                foreach (TreeItem buffered in itemBuffer) {
                    if (!buffered.IsHidden && !model.Items.Contains(buffered)) model.Items.Add(buffered);
                }
            }
        }

        /// <summary>
        /// Attaches the table's entity for the key when one is found. The item's source is set
        /// whenever a table exists, even if the key is not found.
        /// </summary>
        public void LinkItem(TreeItem item, string key)
        {
            DataSource source = Table;
            if (source != null) {
                LinkEntity entity = source.FindByKey(key);
                if (entity != null) item.Entity = entity;
                item.Source = source;
            }
        }

        /// <summary>
        /// Returns null when there is no table or the key is unknown. Otherwise it returns the
        /// cached item for the entity's key with a refreshed entity, or creates and caches one.
        /// Unpinned entities are cached here too.
        /// </summary>
        public TreeItem FindItem(string key)
        {
            DataSource source = Table;
            if (source == null) return null;

            LinkEntity entity = source.FindByKey(key);
            if (entity == null) return null;

            TreeItem item;
            if (itemsByKey.TryGetValue(entity.Key.ToString(), out item))
                item.Entity = entity;
            else {
                item = new TreeItem(entity);
                itemsByKey.Add(entity.Key.ToString(), item);
            }
            item.Source = source;
            return item;
        }

        /// <summary>
        /// Empties the key cache, so pinned entries get new TreeItem objects the next time they are
        /// loaded.
        /// </summary>
        public void ClearCache(bool value)
        {
            itemsByKey.Clear();
        }

        private void OnRecordsChanged(RecordBase sender, List<ColumnDescriptor> items, string propertyName)
        {
            // Reacts to only one property name; other change notifications are ignored before any
            // thread switch.
            if (propertyName != "_1038799153") return;
            if (!this.Dispatcher.CheckAccess()) {
                this.Dispatcher.Invoke(new ListLoadedHandler<ColumnDescriptor>(OnRecordsChanged), sender, items, propertyName);
                return;
            }

            List<EntryWrapper> changed = new List<EntryWrapper>();
            foreach (ColumnDescriptor descriptor in items) {
                // Every descriptor is sent as modified; this path sends no additions.
                EntryWrapper wrapper = new EntryWrapper(descriptor);
                wrapper.IsModified = true;
                EntryWrapper.AnyModified = true;
                changed.Add(wrapper);
            }
            if (changed.Count > 0) FileSystemSyncView.TaskSink.UpdateItems(changed.ToArray());
        }

        private void OnRecordsChanging(RecordBase sender, ref List<ColumnDescriptor> items, string propertyName)
        {
        }

        private void OnEntriesChanged(RecordBase sender, List<AuditRecord> items, string propertyName)
        {
            if (propertyName != "_1038799153") return;
            if (!this.Dispatcher.CheckAccess()) {
                this.Dispatcher.Invoke(new ListLoadedHandler<AuditRecord>(OnEntriesChanged), sender, items, propertyName);
                return;
            }

            List<EntryWrapper> changed = new List<EntryWrapper>();
            EntryWrapper wrapper;
            // Unpinned records go to the task sink as new nodes. Pinned records follow as modified
            // updates, so additions are delivered before updates from the same batch.
            foreach (AuditRecord record in items.Where(d => !((RecordBase)d).IsPinned)) {
                wrapper = EntryWrapper.CreateNode(true);
                wrapper.Entity = record;
                changed.Add(wrapper);
            }
            if (changed.Count > 0) {
                FileSystemSyncView.TaskSink.AddItems(changed.ToArray());
                changed.Clear();
            }
            foreach (AuditRecord record in items.Where(d => ((RecordBase)d).IsPinned)) {
                wrapper = new EntryWrapper((FileRecord11)record);
                wrapper.IsModified = true;
                EntryWrapper.AnyModified = true;
                changed.Add(wrapper);
            }
            if (changed.Count > 0) FileSystemSyncView.TaskSink.UpdateItems(changed.ToArray());
        }

        /// <summary>
        /// Explicit IPagedDocument members forward to the public methods. Note that SetAutoSave
        /// clears the key cache and GetKeyFor changes the shared static title.
        /// </summary>
        void IPagedDocument.Reload() { Refresh(); }
        void IPagedDocument.SetAutoSave(bool value) { ClearCache(value); }
        FilterExpression IPagedDocument.Mode { get { return CurrentFilter; } set { CurrentFilter = value; } }
        string IPagedDocument.GetKeyFor(FilterExpression filter) { return FormatTitle(filter); }
        IPageSource IPagedDocument.LastPage { get { return SelectedPageView; } }
        IDocumentEntity[] IPagedDocument.GetDocuments() { return GetAllItems2(); }
        FileNode IPagedDocument.FindItem(string key) { return LookupDetails(key); }
        void IPagedDocument.AddPage(IPageSource page) { LoadPageItems(page); }
        void IPagedDocument.LoadRecords(RecordBase[] records) { ApplyEntries(records); }
        IPageSource[] IPagedDocument.GetAllPages() { return GetPages(); }
        string IPagedDocument.Title { get { return SourceName; } set { SourceName = value; } }
    }
}
