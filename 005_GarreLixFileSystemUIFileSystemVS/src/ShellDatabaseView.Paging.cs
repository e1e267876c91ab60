/*
 * Pages the records of a file-system database view for WPF, loading them from Cursor in fixed-size
 * pages and exposing a sliding window of visible pages. Refresh applies a filter, counts the
 * matches, clears the pages and sets PageCount. The page loaders then fetch one batch after the
 * last record of the newest page, and ShiftPages or ShiftPagesLocked move the visible window
 * forward or back over allPages. Pinned records keep one Item2 each in the static entriesByKey
 * cache, shared by every view and keyed by FileId text. Items that arrive before a page is
 * selected wait in pendingItems and are merged into page 0 or into the page that becomes
 * ParentPage.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Documents;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{   
    public partial class ShellDatabaseView : DependencyObject, IPagedDocument
    {
        static readonly public DependencyProperty TitleProperty =
                               DependencyProperty.Register("Title",
                                                           typeof(string),
                                                           typeof(ShellDatabaseView),
                                                           new UIPropertyMetadata(null));

        static readonly public DependencyProperty NameProperty =
                               DependencyProperty.Register("Name",
                                                           typeof(string),
                                                            typeof(ShellDatabaseView),
                                new UIPropertyMetadata(null));

        static readonly public DependencyProperty CaptionProperty =
                               DependencyProperty.Register("Caption",
                                                           typeof(string),
                                                            typeof(ShellDatabaseView),
                                new UIPropertyMetadata(null));

        /// <summary>
        /// The change callback copies each new value into the PageCount CLR property, so the
        /// property and the dependency value agree after SetValue in Refresh.
        /// </summary>
        static readonly public  DependencyProperty PageCountProperty =
                                DependencyProperty.Register("PageCount",
                                                            typeof(int),
                                                             typeof(ShellDatabaseView),
                                 new UIPropertyMetadata(0, (DependencyObject o, DependencyPropertyChangedEventArgs e) => (o as ShellDatabaseView).PageCount = (int)e.NewValue));

        /// <summary>
        /// Defaults to true, and page setup reads it to choose the saved sort order: true gives
        /// Ascending, false gives Descending.
        /// </summary>
        static readonly public DependencyProperty IsBusyProperty =
                               DependencyProperty.Register("IsBusy",
                                                           typeof(bool),
                                                            typeof(ShellDatabaseView),
                                new UIPropertyMetadata(true));

        /// <summary>
        /// Routes incoming items either to pendingItems, when no page is selected yet, or straight
        /// into ParentPage.Items; pinned items are also merged into the shared entriesByKey cache.
        /// </summary>
        public void AddItems(Item2[] items)
        {
            if (ParentPage == null)
            {
                foreach (Item2 Item in items)
                {
                    if (pendingItems == null)
                        pendingItems = new ObservableCollection<Item2>();
                    if (!Item.IsPinned)
                    {
                        // Non-pinned items are de-duplicated by Record.Id, so an item whose record
                        // id is already queued is dropped rather than queued twice.
                        if (pendingItems.Where(d => d.Record.Id == Item.Record.Id).Count() == 0)
                        {
                            Item.Source = Cursor;
                            pendingItems.Add(Item);
                        }
                    }
                    else
                    {
                        // A pinned item already cached is not replaced; only its Record is
                        // refreshed, so any page holding that cached Item2 sees the new record.
                        Item2 math;
                        if (!entriesByKey.TryGetValue(Item.FileId.ToString(), out math))
                            entriesByKey.Add(Item.FileId.ToString(), Item);
                        else
                            math.Record = Item.Record;
                    }
                }
            }
            else
            {
                foreach (Item2 Item in items)
                {
                    if (ParentPage.Items == null)
                        ParentPage.Items = new ObservableCollection<Item2>();
                    if (!Item.IsPinned)
                    {
                        if (ParentPage.Items.Where(d => d.Record.Id == Item.Record.Id).Count() == 0)
                        {
                            Item.Source = Cursor;
                            ParentPage.Items.Add(Item);
                        }
                    }
                    else
                    {
                        // With a page selected, a newly cached pinned item is also added to the
                        // page, but an already cached one only has its Record swapped.
                        Item2 math;
                        if (!entriesByKey.TryGetValue(Item.FileId.ToString(), out math))
                        {
                            entriesByKey.Add(Item.FileId.ToString(), Item);
                            ParentPage.Items.Add(Item);
                        }
                        else
                            math.Record = Item.Record;
                    }
                }
            }
        }

        /// <summary>
        /// Upserts each item into entriesByKey by its record's FileId, then pushes Added, Modified
        /// and Deleted changes to every live, active PageHost in Listeners.
        /// </summary>
        public void UpdateItems(Item2[] items)
        {
            foreach (Item2 Item in items)
            {
                // The cache key comes from Record.FileId, so an item whose Record is null throws
                // here.
                GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord30 it = Item.Record;
                if (entriesByKey.ContainsKey(it.FileId.ToString()))
                    entriesByKey[it.FileId.ToString()] = Item;
                else
                    entriesByKey.Add(it.FileId.ToString(), Item);

                Item.Source = Cursor;

                if (Item.Record.Kind == ChangeKind.Added || Item.Record.Kind == ChangeKind.Modified ||
                    Item.Record.Kind == ChangeKind.Deleted)
                {
                    // Listeners holds weak references; collected or empty targets are skipped
                    // rather than removed.
                    foreach (var VARIABLE in Listeners)
                    {
                        if (!VARIABLE.IsAlive || VARIABLE.Target == null)
                            continue;

                        var Target = VARIABLE.Target as PageHost;
                        if (Target != null)
                            if (Target.IsActive)
                            {
                                // Added and Modified reach the host's ParentPage only when that
                                // page is itself active, with two flags telling which kind it was;
                                // any other kind here is Deleted and removes the item from the
                                // host.
                                if (Item.Record.Kind == ChangeKind.Added ||
                                    Item.Record.Kind == ChangeKind.Modified)
                                {
                                    if (Target.ParentPage != null)
                                        if (Target.ParentPage.IsActive)
                                            Target.ParentPage.UpdateItem(Item, Item.Record.Kind ==
                                                                                           ChangeKind.Added,
                                                                                           Item.Record.Kind ==
                                                                                           ChangeKind.Modified);
                                }
                                else
                                    Target.RemoveItem(Item);
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Reports only on addedItems, which AddPending fills; it does not look at pendingItems.
        /// </summary>
        public bool HasPendingItems
        {
            get
            {
                return addedItems != null && addedItems.Count > 0;
            }
        }

        /// <summary>
        /// Deleted items are still queued but marked hidden, so the page loaders and FillPage skip
        /// them when adding to a page.
        /// </summary>
        public void AddPending(Item2 Item)
        {
            if (Item.IsDeleted)
                Item.IsHidden = true;

            if (addedItems == null)
                addedItems = new ObservableCollection<Item2>();
            addedItems.Add(Item);
        }

        /// <summary>
        /// Turns database records into changed Item2 objects and hands them to UpdateItems, running
        /// on the dispatcher thread.
        /// </summary>
        public void ActivateEntries(RecordBase[] records)
        {
            // Off the dispatcher thread the call re-enters itself synchronously through Invoke and
            // returns.
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(ActivateEntries, new object[] { records });
                return;
            }

            List<Item2> activated = new List<Item2>();
            foreach (var VARIABLE in records)
            {
                Item2 math;
                // Each record is cast with as, so a record that is not a FileRecord3 becomes null
                // and throws on the Kind check.
                var record = VARIABLE as Data.FileSystemVShellDB.FileRecord3;
                if (record.Kind == ChangeKind.Added)
                    math = new Item2(record);
                else
                {
                    // If an edited or removed record has no cached Item2, only that record is
                    // skipped; the items of the rest of the batch still reach UpdateItems.
                    if (!entriesByKey.TryGetValue(record.FileId.ToString(), out math))
                        continue;
                }
                // Besides the per-item flag, the static Item2.HasChanges is raised for every
                // accepted record.
                math.IsChanged = true;
                Item2.HasChanges = true;
                activated.Add(math);
            }

            UpdateItems(activated.ToArray());
        }

        /// <summary>
        /// Reads and writes Cursor's filter text directly, so a null Cursor throws here.
        /// </summary>
        public string SearchText
        {
            get
            {
                return Cursor.filterText;
            }
            set
            {
                Cursor.filterText = value;
            }
        }

        public FilterExpression CurrentFolder
        {
            get
            {
                return PendingFilter;
            }
            // Setting the folder clears the pages and refreshes the count and page count, keeping
            // the pages the refresh builds. Clearing the folder also empties the search text.
            set
            {
                PendingFilter = value;
                if (value != null)
                {
                    Refresh(PendingFilter);
                }
                else
                {
                    Refresh(null);
                    SearchText = "";
                }
            }
        }

        /// <summary>
        /// These fields are static, so the active folder, the window title and the Item2 cache are
        /// shared across every ShellDatabaseView.
        /// </summary>
        private static FilterExpression activeFolder = null;
        private static string titleText = null;
        private static Dictionary<string, Item2> entriesByKey = new Dictionary<string, Item2>();
        /// <summary>
        /// Setting a folder appends its breadcrumb text to WindowTitle instead of replacing it: an
        /// empty title takes the breadcrumb alone, otherwise the old title and breadcrumb are
        /// joined through the AndOperator format string.
        /// </summary>
        public static FilterExpression ActiveFolder
        {
            get
            {
                return activeFolder;
            }
            set
            {
                activeFolder = value;
                string Breadcrumb = null;
                Breadcrumb = EntryCursor<Data.FileSystemVShellDB.FileRecord3>.AppendStaticFilter(value);
                if (string.IsNullOrEmpty(WindowTitle))
                    WindowTitle = Breadcrumb;
                else
                {
                    AndOperator r = new AndOperator();
                    WindowTitle = string.Format(r.Format, WindowTitle, Breadcrumb);
                }
            }
        }

        public static string WindowTitle { get { return titleText; } set { titleText = value; } }
        /// <summary>
        /// Because ActiveFolder appends, calling this repeatedly grows the shared title with one
        /// breadcrumb per call.
        /// </summary>
        public string BuildTitle(FilterExpression filter)
        {
            ActiveFolder = filter;
            return WindowTitle;
        }

        /// <summary>
        /// Always returns null.
        /// </summary>
        public FileNode FindNode(string name)
        {
            return null;
        }
        public void Refresh()
        {
            Refresh(PendingFilter);
        }

        /// <summary>
        /// Rebuilds paging from scratch: clears loaded pages, applies the filter to Cursor and
        /// recounts, then sets PageCount from the count.
        /// </summary>
        public void Refresh(FilterExpression filter)
        {
            ClearPages();

            Cursor.ApplyFilter(filter);
            totalEntries = Cursor.CountItems();

            int count = totalEntries;

            // With no filter and no items, one empty placeholder page at index 0 is added and the
            // count treated as 1, so PageCount is 1 instead of 0. A non-null filter with no
            // matches still yields PageCount 0.
            if (filter == null && totalEntries == 0)
            {
                SortableItemList4 page = new SortableItemList4();
                page.PageCount = 0;
                allPages.Add(page);

                page.Items = new ObservableCollection<Item2>();
                page.PrimaryView = new ObservableCollection<Item2>();

                count = 1;
            }

            // True when every entry fits on a single page.
            allPagesFit = ItemsPerPage >= count;

            // Ceiling division: 45 entries at 20 per page gives 45 / 20 = 2 plus 1 for the
            // remainder of 5, so PageCount is 3.
            SetValue(PageCountProperty, count / ItemsPerPage + (count % ItemsPerPage > 0 ? 1 : 0));
        }

        /// <summary>
        /// Applies the pending folder filter to Cursor without clearing pages or recounting, unlike
        /// Refresh.
        /// </summary>
        public void ApplyCurrentFolder()
        {
            Cursor.ApplyFilter(PendingFilter);
        }

        /// <summary>
        /// Discards every loaded page and resets the loading state; before the sync view is
        /// initialized, the non-pinned items of those pages are kept in pendingItems for the next
        /// page 0 or ParentPage.
        /// </summary>
        public void ClearPages()
        {
            SortableItemList4.Reset();

            if (!FileSystemSyncView.IsInitialized)
            {
                if (pendingItems == null)
                    pendingItems = new ObservableCollection<Item2>();
                else
                    pendingItems.Clear();

                foreach (var VARIABLE in allPages)
                {
                    // Non-pinned items are collected first, without duplicates, so the second pass
                    // can tell which items are kept.
                    Item2[] math = VARIABLE.Items.Where(d => !d.IsPinned).ToArray();
                    foreach (var Item in math)
                    {
                        Item2 Item2 = Item;
                        if (!pendingItems.Contains(Item2))
                            pendingItems.Add(Item2);
                    }

                    // Every item not kept, meaning the pinned ones, has its Record cleared; the
                    // cached Item2 stays in entriesByKey and gets a record again when a loader or
                    // FindItem meets its FileId.
                    foreach (var VARIABLE2 in VARIABLE.Items)
                    {
                        Item2 Item2 = VARIABLE2;
                        if (!pendingItems.Contains(Item2))
                            Item2.Record = null;
                    }
                }
            }

            // allLoaded goes back to false so the loaders start fetching again from the first
            // page.
            allPages.Clear();
            allLoaded = false;
            if (extraGroups != null)
                extraGroups.Clear();
            selectedPage = null;
        }

        public IPageSource GetPage(int index)
        {
            return Groups[index];
        }

        /// <summary>
        /// Selecting a page moves every queued pendingItems entry into its Items, skipping ones
        /// already there, and then drops the queue; the page must already have an Items collection.
        /// </summary>
        public SortableItemList4 ParentPage
        {
            get
            {
                return selectedPage;
            }

            set
            {
                selectedPage = value;
                if (value != null)
                {
                    if (pendingItems != null)
                    {
                        foreach (Item2 VARIABLE in pendingItems)
                        {
                            if (!value.Items.Contains(VARIABLE))
                                value.Items.Add(VARIABLE);
                        }
                        pendingItems = null;
                    }

                    // The page's sort column is reset to RootChildCount on each selection.
                    value.SortIndex = RootChildCount;
                }
            }
        }
        public IPageSource SelectedPage
        {
            get
            {
                return selectedPage;
            }
        }

        /// <summary>
        /// Passes the item's record to Cursor as a FileRecord3; a record of another type arrives as
        /// null.
        /// </summary>
        public void AddEntry(Item2 entry)
        {
            Cursor.AddToEntitySet(entry.Record as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord3);
        }
        public void RemoveEntry(Item2 entry)
        {
            Cursor.RemoveFromEntitySet(entry.Record as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord3);
        }

        /// <summary>
        /// Loads every remaining page with TryLoadNextPage and returns all items in page order, or
        /// null if a fetch failed.
        /// </summary>
        public IDocumentEntity[] GetAllItems()
        {
            if (entrySource == null && folderSource == null)
                return new IDocumentEntity[0];

            List<Item2> items = new List<Item2>();
            bool success = true;
            // TryLoadNextPage returns true while more may remain, hence the negation. A failed
            // fetch returns true with success false, so allLoaded stays false and the loop ends on
            // success.
            while (!allLoaded && success)
                allLoaded = !TryLoadNextPage(out success);
            if (success)
            {
                foreach (var VARIABLE in allPages)
                    items.AddRange(VARIABLE.Items);
                return items.ToArray();
            }
            else
                return null;
        }

        /// <summary>
        /// Same loop as GetAllItems but with the dispatcher-aware loader, returning the pages
        /// themselves; their items are filled later by FillPage.
        /// </summary>
        public IPageSource[] GetPages()
        {
            if (entrySource == null && folderSource == null)
                return new IPageSource[0];

            List<SortableItemList4> pages = new List<SortableItemList4>();
            bool success = true;
            while (!allLoaded && success) allLoaded = !TryLoadNextPageSync(out success);
            if (success)
            {
                foreach (var VARIABLE in allPages)
                    pages.Add(VARIABLE);
                return pages.ToArray();
            }
            else
                return null;
        }

        /// <summary>
        /// Moves the visible window forward by MinGroups pages and returns a snapshot of
        /// ExtraGroups, or null if loading failed; each call advances the window again.
        /// </summary>
        public IPageSource[] GetLoadedPages()
        {
            if (entrySource == null && folderSource == null)
                return new IPageSource[0];

            bool success = true;
            ShiftPagesLocked(MinGroups, out success);
            if (success)
            {
                List<SortableItemList4> loaded = new List<SortableItemList4>();

                foreach (var VARIABLE in ExtraGroups)
                    loaded.Add(VARIABLE);

                return loaded.ToArray();
            }
            else
                return null;
        }
        /// <summary>
        /// Slides the window of visible pages in extraGroups by count pages and returns how far it
        /// moved. Positive counts move forward and load pages as needed; negative counts move back
        /// over pages already loaded.
        /// </summary>
        public int ShiftPages(int count, out bool success)
        {
            success = true;
            if (count == 0)
                return 0;
            if (count > 0)    //Next Pagination
            {
                // Index of the first page after the window, or 0 when nothing is visible; a page's
                // PageCount holds its index in allPages.
                int start = NextPageIndex();

                // Loads more pages only until the target range exists, everything is loaded, or a
                // fetch fails.
                while (start + count > allPages.Count && !allLoaded && success)
                {
                    allLoaded = !TryLoadNextPage(out success);
                }
                if (!success)
                    return 0;

                // Clamps the step to the pages that exist: start 4, count 3 with 6 pages gives
                // count 2.
                if (start + count > allPages.Count)
                    count = allPages.Count - start;

                for (int i = start; i < start + count; i++)
                    extraGroups.Add(allPages[i]);

                // Trims from the front so the window holds exactly count pages: window [0,1],
                // count 2, adds pages 2 and 3, then removes 0 and 1, leaving [2,3].
                while (count > 0 && extraGroups.Count > count)
                    extraGroups.RemoveAt(0);

                // With no pages at all, an empty placeholder page 0 is added and shown, although
                // the method still returns 0.
                if (allPages.Count == 0)
                {
                    SortableItemList4 page = new SortableItemList4();
                    page.PageCount = 0;
                    allPages.Add(page);

                    page.Items = new ObservableCollection<Item2>();
                    page.PrimaryView = new ObservableCollection<Item2>();

                    extraGroups.Add(page);
                }
                return count;
            }
            else    // Previous Pagination   <= 0
            {
                // Going back needs at least one visible page, since the first one gives the start
                // index.
                int back = -count;
                // The step is clamped so the window never moves before page 0: first page 1 with
                // count -3 moves back by 1 only.
                int start = extraGroups[0].PageCount;
                if (back > start)
                    back = start;
                // Pages are inserted at the front from nearest to farthest, so the window stays in
                // ascending order. Window [4,5], count -3: pages 3, 2 and 1 go in front, giving
                // [1,2,3,4,5].
                for (int i = start - 1; i >= start - back; i--)
                    extraGroups.Insert(0, allPages[i]);

                // The window is then cut from its end down to minGroups pages: [1,2,3,4,5] with
                // minGroups 2 becomes [1,2].
                while (extraGroups.Count > minGroups)
                    extraGroups.RemoveAt(minGroups);

                return -back;
            }
        }

        /// <summary>
        /// Same window logic as ShiftPages, run under a lock on this view, loading with
        /// TryLoadNextPageSync and appending through AppendVisible.
        /// </summary>
        public int ShiftPagesLocked(int count, out bool success)
        {
            success = true;
            // Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
            if (!this.Dispatcher.CheckAccess())
            {
                bool done = true;
                // The nested call's out value is captured in done and copied to success once
                // Invoke returns.
                int moved = (int)this.Dispatcher.Invoke(new Func<int>(() => ShiftPagesLocked(count, out done)));
                success = done;
                return moved;
            }
            lock (this)
            {
                if (count == 0)
                    return 0;
                if (count > 0)    //Next Pagination
                {
                    int start = NextPageIndex();

                    while (start + count > allPages.Count && !allLoaded && success)
                    {
                        allLoaded = !TryLoadNextPageSync(out success);
                    }

                    if (!success)
                        return 0;

                    if (start + count > allPages.Count)
                        count = allPages.Count - start;

                    AppendVisible(start, count);
                    return count;
                }
                else    // Previous Pagination   <= 0
                {
                    int back = -count;
                    int start = extraGroups[0].PageCount;
                    if (back > start)
                        back = start;
                    for (int i = start - 1; i >= start - back; i--)
                        extraGroups.Insert(0, allPages[i]);

                    while (extraGroups.Count > minGroups)
                        extraGroups.RemoveAt(minGroups);

                    return -back;
                }
            }
        }

        /// <summary>
        /// Runs on the dispatcher thread, creating extraGroups on first use, so callers may index
        /// into it afterwards.
        /// </summary>
        private int NextPageIndex()
        {
            if (!this.Dispatcher.CheckAccess())
            {
                return (int)this.Dispatcher.Invoke((CountProvider)(NextPageIndex));
            }

            int isNewSegment = 0;
            if (extraGroups==null) extraGroups =new
                    ObservableCollection<SortableItemList4>();
            else if (extraGroups.Count > 0)
                isNewSegment = extraGroups[extraGroups.Count - 1].PageCount + 1;

            return isNewSegment;
        }

        /// <summary>
        /// Appends allPages[start] through allPages[start + count - 1] to the window and trims its
        /// front to count pages, adding a placeholder page 0 when none exist; it runs on the
        /// dispatcher thread.
        /// </summary>
        private void AppendVisible(int start, int count)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(AppendVisible, start, count);
                return;
            }

            for (int i = start; i < start + count; i++)
                extraGroups.Add(allPages[i]);

            while (count > 0 && extraGroups.Count > count)
                extraGroups.RemoveAt(0);

            if (allPages.Count == 0)
            {
                SortableItemList4 page = new SortableItemList4();
                page.PageCount = 0;
                allPages.Add(page);

                page.Items = new ObservableCollection<Item2>();
                page.PrimaryView = new ObservableCollection<Item2>();

                extraGroups.Add(page);
            }
        }

        /// <summary>
        /// Fetches up to maxPages batches and builds a page of Item2 objects for each. Returns true
        /// when more pages may remain and false at the end; on a failed fetch it returns true with
        /// success false.
        /// </summary>
        private bool TryLoadNextPage(out bool success)
        {
            success = true;
            // Returning false here makes callers mark everything as loaded.
            if (FileSystemSyncView.IsInitialized && Cursor == null)
            {
                // return waiting...
                return false;
            }

            // Once as many pages exist as PageCount allows, loading stops.
            if (allPages.Count == PageCount)
                // return end enumerating...
                return false;

            // Each page's Database holds its last record, which is passed to FetchItems for the
            // next batch.
            FileRecord30 lastRecord = null;
            if (allPages != null && allPages.Count > 0)
                lastRecord = allPages[allPages.Count - 1].Database;

            for (int i = 0; i < maxPages; i++)
            {
                List<FileRecord30> records = new List<FileRecord30>();

                var fetched = Cursor.FetchItems(lastRecord, out success);

                // A failed fetch returns true so callers do not mark the data as fully loaded;
                // they stop on success instead.
                if (!success)
                    return true;

                // A batch larger than ItemsPerPage is cut; an empty batch means the data is
                // exhausted.
                fetched = fetched.Take(ItemsPerPage);

                foreach (var record in fetched)
                {
                    records.Add(record);
                }

                if (records.Count == 0)
                    return false;

                SortableItemList4 page = new SortableItemList4();
                page.IsLoaded = true;

                // The page's index is allPages.Count taken before the page is added, so it matches
                // its position in allPages.
                page.PageCount = allPages.Count;
                lastRecord = records[records.Count - 1];
                page.SortIndex = RootChildCount;
                page.SavedSortOrders[RootChildCount] = IsBusy ? SortableItemList4.SortOrder.Ascending : SortableItemList4.SortOrder.Descending;
                page.ItemAdded = Rows;
                page.Picker = this;

                // Pivots are built from the first and last fetched records, including records
                // whose items end up hidden.
                page.SecondPivot = new Item2(lastRecord);
                page.FirstPivot = new Item2(records[0]);

                page.Items = new ObservableCollection<Item2>();

                foreach (var VARIABLE in records)
                {
                    Item2 entry;

                    // Non-pinned records always get a fresh Item2; pinned ones reuse the cached
                    // Item2 for their FileId, so the same object appears wherever that record is
                    // shown.
                    if (!((RecordBase)VARIABLE).IsPinned) entry = new Item2(VARIABLE);
                    else
                    if (entriesByKey.TryGetValue(VARIABLE.FileId.ToString(), out entry))
                    {
                        entry.Record = VARIABLE;
                    }
                    else
                    {
                        entry = new Item2(VARIABLE);
                        entriesByKey.Add(VARIABLE.FileId.ToString(), entry);
                    }

                    entry.page = page;
                    entry.Source = Cursor;

                    // Hidden items are attached to the page but not listed in its Items.
                    if (!entry.IsHidden)
                        page.Items.Add(entry);
                }

                // Page 0 also shows the queued pendingItems, listed as its SecondaryView and
                // merged into Items without duplicates.
                if (page.PageCount == 0 && pendingItems != null)
                {
                    page.SecondaryView = pendingItems;
                    foreach (var VARIABLE in pendingItems)
                    {
                        if (!VARIABLE.IsHidden && !page.Items.Contains(VARIABLE))
                            page.Items.Add(VARIABLE);
                    }
                }

                allPages.Add(page);
                page.Database = lastRecord;

                // A batch shorter than pageFillMin is taken as the last one.
                if (records.Count < pageFillMin)
                    return false;
            }

            // After maxPages full batches, more remain while fewer pages exist than lastPageCount.
            return allPages.Count < lastPageCount;
        }

        /// <summary>
        /// Like TryLoadNextPage, but each page keeps only its record sequence in Records; FillPage
        /// later turns it into items, and page creation and setup run on the dispatcher thread.
        /// </summary>
        private bool TryLoadNextPageSync(out bool success)
        {
            success = true;
            if (FileSystemSyncView.IsInitialized && Cursor == null)
            {
                // return waiting...
                return false;
            }

            if (allPages.Count == PageCount)
                // return end enumerating...
                return false;

            FileRecord30 lastRecord = null;
            if (allPages != null && allPages.Count > 0)
                lastRecord = allPages[allPages.Count - 1].Database;

            for (int i = 0; i < maxPages; i++)
            {
                int fetchedCount = 0;

                // The page is created before fetching; if the fetch fails or returns nothing it is
                // dropped and never reaches allPages.
                var page = CreatePage();

                var fetched = Cursor.FetchItems(lastRecord, out success);

                if (!success)
                    return true;

                fetched = fetched.Take(ItemsPerPage);
                if (fetched.FirstOrDefault() == null)
                    return false;
                // Records keeps the sequence itself, so FillPage enumerates it again later.
                page.Records = fetched;
                foreach (var VARIABLE in fetched)
                {
                    lastRecord = VARIABLE;
                    fetchedCount++;
                }
                   
                // InitPage gives the page its index and adds it to allPages, so Database is set
                // after the page is registered.
                InitPage(page);
                page.Database = lastRecord;

                // A short batch ends loading, as in TryLoadNextPage.
                if (fetchedCount < pageFillMin)
                    return false;
            }

            return allPages.Count < lastPageCount;
        }
        /// <summary>
        /// Constructs the page on the dispatcher thread, marshalling synchronously when called from
        /// elsewhere.
        /// </summary>
        private SortableItemList4 CreatePage()
        {
            if (!this.Dispatcher.CheckAccess())
            {
                return this.Dispatcher.Invoke(CreatePage);
            }

            return new SortableItemList4();
        }

        /// <summary>
        /// Sets a new page's index, sort settings, item callback, picker and empty Items on the
        /// dispatcher thread, then appends it to allPages.
        /// </summary>
        private void InitPage(SortableItemList4 page)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(
                    InitPage, page);
                return;
            }

                // The index is read before the Add below, so it equals the page's position in
                // allPages.
                page.PageCount = allPages.Count;
                page.SortIndex = RootChildCount;
                page.SavedSortOrders[RootChildCount] =
                    IsBusy ? SortableItemList4.SortOrder.Ascending
                        : SortableItemList4.SortOrder.Descending;

                page.ItemAdded = Rows;
                page.Picker = this;

                page.Items = new ObservableCollection<Item2>();

                allPages.Add(page);
        }

        /// <summary>
        /// Builds Item2 objects for a page loaded by TryLoadNextPageSync, once per page; the page
        /// must be a SortableItemList4.
        /// </summary>
        public void FillPage(IPageSource page)
        {
            if (page.IsLoaded)
                return;
            SortableItemList4 math = page as SortableItemList4;
            // The page is marked loaded before the Records check, so a page without Records stays
            // empty and is never filled later.
            math.IsLoaded = true;

            List<FileRecord30> records = new List<FileRecord30>();
            if (math.Records == null)
                return;

            foreach (var VARIABLE in math.Records)
            {
                records.Add(VARIABLE);
            }

            foreach (var VARIABLE in records)
            {
                Item2 entry;
                if (((RecordBase)VARIABLE).IsPinned)
                {
                    if (entriesByKey.TryGetValue(VARIABLE.FileId.ToString(), out entry))
                    {
                        entry.Record = VARIABLE;
                    }
                    else
                    {
                        entry = new Item2(VARIABLE);
                        entriesByKey.Add(VARIABLE.FileId.ToString(), entry);
                    }
                }
                else
                    entry = new Item2(VARIABLE);

                entry.page = math;
                entry.Source = Cursor;
                if (!entry.IsHidden)
                    math.Items.Add(entry);
            }

            // Unlike TryLoadNextPage, pivots here come from the first and last visible items, so
            // hidden records do not count.
            if (math.Items.Count > 0)
            {
                math.FirstPivot = math.Items[0];
                math.SecondPivot = math.Items[math.Items.Count - 1];
            }

            // As in TryLoadNextPage, page 0 also lists the pendingItems queue and merges its
            // visible entries.
            if (math.PageCount == 0 && pendingItems != null)
            {
                math.SecondaryView = pendingItems;
                foreach (var VARIABLE in pendingItems)
                {
                    Item2 entry = VARIABLE;
                    if (!entry.IsHidden && !math.Items.Contains(entry)) math.Items.Add(entry);
                }
            }
        }

        /// <summary>
        /// Re-reads the record for fileId through Cursor; the item's Record is kept when nothing
        /// resolves, but its Source is set to the resolver either way.
        /// </summary>
        public void BindEntry(Item2 item, string fileId)
        {
            EntryResolver resolver = Cursor;
            if (resolver != null)
            {
                FileRecord30 record = resolver.ResolveEntry(fileId);
                if (record != null)
                    item.Record = record;
                item.Source = resolver;
            }
        }

        /// <summary>
        /// Resolves fileId through Cursor and returns the cached Item2 for that record, creating
        /// and caching one if absent; returns null without a resolver or a match.
        /// </summary>
        public Item2 FindItem(string fileId)
        {
            EntryResolver resolver = Cursor;
            if (resolver == null)
                return null;

            FileRecord30 record = resolver.ResolveEntry(fileId);
            if (record == null)
                return null;

            Item2 entry;
            // The cache is keyed by the resolved record's FileId, not by the fileId argument.
            if (entriesByKey.TryGetValue(record.FileId.ToString(), out entry))
                entry.Record = record;
            else
            {
                entry = new Item2(record);
                entriesByKey.Add(record.FileId.ToString(), entry);
            }
            entry.Source = resolver;
            return entry;
        }

        /// <summary>
        /// Empties the shared static cache for every view; the argument is ignored.
        /// </summary>
        public void ClearCache(bool value)
        {
            entriesByKey.Clear();
        }

        /// <summary>
        /// Routed commands owned by ShellDatabaseView, for command bindings elsewhere to handle.
        /// </summary>
        static readonly public RoutedCommand CreateCommand = new RoutedCommand("CreateCommand", typeof(ShellDatabaseView));

        static readonly public RoutedCommand UpdateCommand = new RoutedCommand("UpdateCommand", typeof(ShellDatabaseView));

        static readonly public RoutedCommand DeleteCommand = new RoutedCommand("DeleteCommand", typeof(ShellDatabaseView));

        static readonly public RoutedCommand CustomCommand1 = new RoutedCommand("CustomCommand1", typeof(ShellDatabaseView));

        static readonly public RoutedCommand CustomCommand2 = new RoutedCommand("CustomCommand2", typeof(ShellDatabaseView));

        /// <summary>
        /// Query copy that also maps a file id string to its record; BindEntry and FindItem treat a
        /// null result as no match.
        /// </summary>
        public abstract class EntryResolver : IQueryCopy
        {
            public override string Key { get { return "__663701091"; } }
            public override string Scope { get { return "__663701091"; } }

            public abstract FileRecord30 ResolveEntry(string fileId);
        }

        public partial class CountingFilter : IQueryCopy
        {
            /// <summary>
            /// Query copy with the same Key and Scope values as EntryResolver, whose Match methods
            /// count matches through index.
            /// </summary>
            public override string Key { get { return "__663701091"; } }
            public override string Scope { get { return "__663701091"; } }

            public override FilterExpression GetFolder()
            {
                return null;
            }

            /// <summary>
            /// Only read by Clone.
            /// </summary>
            private FileNode[] nodes = null;

            public CountingFilter(FileNode[] nodes)
                : base()
            {
                this.nodes = nodes;
            }

            /// <summary>
            /// Copies the node array reference and Parameter into the new filter.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new CountingFilter(nodes) { Parameter = Parameter };
            }

            /// <summary>
            /// Every item matches by name: found and success are set, index grows by one and the
            /// result is an empty string.
            /// </summary>
            public override string Match(RecordBase item, string Name, ref int index, ref bool handled, out bool found, out bool success)
            {
                found = true; success = true;
                index++;
                return "";
            }

            /// <summary>
            /// Adds one to index and delegates to the inner node's query; if that query is also a
            /// CountingFilter, each level of nesting adds one more.
            /// </summary>
            public override string Match(RecordBase item, FileNode node, ref int index, ref bool handled, out bool found, out bool success)
            {
                index++;
                return node.Inner.Query.Match(item, node.Inner, ref index, ref handled, out found, out success);
            }
        }
    }
};
