/*
 * Keeps a paged list of items for a file view. It loads records from Lookup into ImageItem pages a
 * batch at a time, each batch continuing after the last loaded record. It tracks items that are
 * added, pending or marked for removal, and either pushes those edits to Lookup in SubmitChanges
 * or drops them in DiscardChanges. Reload and ResetPages clear the page list and recount rows;
 * MovePages and MovePagesLocked then slide the visible window pageRows over pages, loading more
 * pages until the source is exhausted. Pinned records share one EncryptedItem through itemsByKey,
 * and several methods marshal to the dispatcher thread before touching the page collections.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Data.Linq;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    
    
    public partial class FileListView17 : DependencyObject, IPagedDocument {
        
        /// <summary>
        /// Adds the three handler fields to static events, so each call adds them again. Pair every
        /// call with one UnsubscribeFromContext, or the handlers will run more than once per event.
        /// </summary>
        public void SubscribeToContext() {
            FileSystemVShellDataContext.ImageLoading += loader;
            FileSystemVShellDataContext.ImagesSorting += onUpdate;
            FileSystemVShellDataContext.EntryDeleting += counter;
        }
        
        /// <summary>
        /// Event removal matches by delegate equality, so loader, onUpdate and counter must still
        /// hold the delegates that SubscribeToContext added.
        /// </summary>
        public void UnsubscribeFromContext() {
            FileSystemVShellDataContext.ImageLoading -= loader;
            FileSystemVShellDataContext.ImagesSorting -= onUpdate;
            FileSystemVShellDataContext.EntryDeleting -= counter;
        }
        
        /// <summary>
        /// GetDocuments, GetAllPages and GetSelectedPages treat the document as empty only when
        /// both this and DataSource are null.
        /// </summary>
        public IEnumerable<Data.FileSystemVShellDB.FileEntry8> Entries {
            get {
                return sortSource;
            }
            set {
                sortSource = value;
            }
        }
        
        /// <summary>
        /// Only the null check on this and Entries is read by the paging methods below; the query
        /// itself comes from Lookup.
        /// </summary>
        public IEnumerable<Data.FileSystemVShellDB.FileEntry9> DataSource {
            get {
                return pageSource;
            }
            set {
                pageSource = value;
            }
        }
        
        /// <summary>
        /// Commits the item's edit. Then, only for an item not yet persisted, it queues the item's
        /// FileEntry9 for insert and sets IsPersisted, so a later pass does not queue the item
        /// again; the item then switches to Compact view.
        /// </summary>
        private void QueueInsert(EncryptedItem item) {
            item.CommitEdit();
            if ((item.IsPersisted == false)) {
                Lookup.InsertOnSubmit(item.DataContext as Data.FileSystemVShellDB.FileEntry9);
                item.IsPersisted = true;
                item.ViewMode = ContentMode.Compact;
            }
        }
        
        /// <summary>
        /// Pushes buffered edits to Lookup in three passes: inserts for every page's AddedItems,
        /// inserts for pendingItems, and deletes for the items queued by MarkForRemoval. It does
        /// nothing when the sync view is not initialized and Lookup is not editable.
        /// </summary>
        public void SubmitChanges(System.Boolean silent) {
            if ((!FileSystemSyncView.IsInitialized && !Lookup.IsEditable)) {
                return;
            }
            EncryptedItem item;
            // Page 0 may hold pendingItems itself as its AddedItems (see TryLoadNextPage), so one
            // item can reach QueueInsert twice. The IsPersisted check turns the second pass into a
            // bare CommitEdit.
            foreach (ImageItem page in pages) {
                if (((page.AddedItems == null) 
                            || (page.AddedItems.Count == 0))) {
                    continue;
                }
                foreach (EncryptedItem added in page.AddedItems) {
                    this.QueueInsert(added);
                }
            }
            if (this.pendingItems != null) {
                foreach (EncryptedItem added in this.pendingItems) {
                    this.QueueInsert(added);
                }
            }
            // Only the reference is dropped; a page whose AddedItems is that same collection still
            // holds it.
            this.pendingItems = null;
            if ((this.pageFilters != null)) {
                // Only persisted items produce a delete. An unsaved item queued for removal is
                // dropped with the list and never reaches Lookup.
                foreach (EncryptedItem removed in pageFilters) {
                    item = removed;
                    if (item.IsPersisted) {
                        Lookup.DeleteOnSubmit3(item.DataContext as Data.FileSystemVShellDB.FileEntry9);
                    }
                }
                pageFilters = null;
            }
            // Notifications that LoadRecords turned off are turned back on here, after the
            // queueing is done.
            FileSystemSyncView.ChangesSaved = true;
            FileItemView.suppressNotifications = false;
        }
        
        /// <summary>
        /// Clears in place rather than replacing the collection, so page 0's AddedItems empties too
        /// when it shares this collection.
        /// </summary>
        public void ClearPending() {
            if ((this.pendingItems != null)) {
                this.pendingItems.Clear();
            }
        }
        
        /// <summary>
        /// Empties pendingItems, then removes each persisted, unpinned item from every page and
        /// marks it pinned. The matches are first copied into an array, because removing from an
        /// ObservableCollection while enumerating it throws.
        /// </summary>
        public void RemoveDeletedItems() {
            if ((this.pendingItems != null)) {
                this.pendingItems.Clear();
            }
            EncryptedItem[] removed;
            foreach (ImageItem page in this.pages) {
                removed = page.Items.Where((candidate => ((candidate.IsPinned == false) 
                                        && candidate.IsPersisted))).ToArray();
                foreach (EncryptedItem item in removed) {
                    item.IsPinned = true;
                    page.Items.Remove(item);
                }
            }
        }
        
        /// <summary>
        /// Undoes buffered edits without calling Lookup. Items queued for removal lose their
        /// IsDirty mark and the queue is dropped. Then unsaved items are removed from pendingItems
        /// and from each page's AddedItems, while persisted ones stay. It uses the same guard as
        /// SubmitChanges.
        /// </summary>
        public void DiscardChanges(System.Boolean silent) {
            if ((!FileSystemSyncView.IsInitialized && !Lookup.IsEditable)) {
                return;
            }
            if ((this.pageFilters != null)) {
                foreach (EncryptedItem removed in pageFilters) {
                    removed.IsDirty = false;
                }
                pageFilters = null;
            }
            EncryptedItem[] unsaved;
            EncryptedItem item;
            if ((this.pendingItems != null)) {
                // The ToArray snapshot lets the loop below remove items from the same collection
                // it selected them from.
                unsaved = this.pendingItems.Where((candidate => (candidate.IsPersisted == false))).ToArray();
                foreach (EncryptedItem pending in unsaved) {
                    item = pending;
                    this.pendingItems.Remove(item);
                }
            }
            foreach (ImageItem page in this.pages) {
                if (((page.AddedItems == null) 
                            || (page.AddedItems.Count == 0))) {
                    continue;
                }
                // When this AddedItems is the pendingItems collection, its unsaved items were
                // already removed above, and this pass finds none.
                unsaved = page.AddedItems.Where((candidate => (candidate.IsPersisted == false))).ToArray();
                foreach (EncryptedItem added in unsaved) {
                    item = added;
                    page.AddedItems.Remove(item);
                }
            }
            FileItemView.suppressNotifications = false;
        }
        
        /// <summary>
        /// True when pendingItems or any page's AddedItems holds an item. Items queued for removal
        /// are not counted; HasRemovedItems reports those.
        /// </summary>
        public bool HasPendingItems {
            get {
                if (((pendingItems != null) 
                            && (this.pendingItems.Count > 0))) {
                    return true;
                }
                foreach (ImageItem page in this.pages) {
                    if (((page.AddedItems == null) 
                                || (page.AddedItems.Count == 0))) {
                        continue;
                    }
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Collects the items of every page's AddedItems, then appends pendingItems. In the first
        /// pass an item that is also pending is skipped, so when page 0 shares pendingItems each of
        /// its items appears only once. An item in the AddedItems of two different pages is added
        /// twice.
        /// </summary>
        public EncryptedItem[] GetAllItems() {
            List<EncryptedItem> result = new List<EncryptedItem>();
            EncryptedItem item;
            foreach (ImageItem page in this.pages) {
                if ((page.AddedItems == null)) {
                    continue;
                }
                foreach (EncryptedItem added in page.AddedItems) {
                    item = added;
                    if (((pendingItems == null) 
                                || (this.pendingItems.Contains(item) == false))) {
                        result.Add(item);
                    }
                }
            }
            if ((this.pendingItems != null)) {
                foreach (EncryptedItem pending in this.pendingItems) {
                    item = pending;
                    result.Add(item);
                }
            }
            return result.ToArray();
        }
        /// <summary>
        /// Routes items to pendingItems when no ParentPage is set, or straight into
        /// ParentPage.Items otherwise. Unpinned items are skipped when an item with the same
        /// Caption is already in the target list; the rest get Source set to Lookup. Pinned items
        /// go through itemsByKey under Caption's string form, and a key already there only copies
        /// the new DataContext onto the existing item.
        /// </summary>
        public void AddItems(EncryptedItem[] items) {
            EncryptedItem existing;
            if ((ParentPage == null)) {
                foreach (EncryptedItem item in items) {
                    if ((pendingItems == null)) {
                        pendingItems = new ObservableCollection<EncryptedItem>();
                    }
                    if ((item.IsPinned == false)) {
                        // An unpinned item is added only when no pending item has the same
                        // Caption, so repeated adds do not duplicate it.
                        if ((1
                                    > this.pendingItems.Where((other => (other.Caption == item.Caption))).Count())) {
                            item.Source = this.Lookup;
                            pendingItems.Add(item);
                        }
                    }
                    else {
                        // In this branch a new pinned item is only registered in itemsByKey.
                        // Unlike the ParentPage branch below, it is not put in any list.
                        if ((itemsByKey.TryGetValue(item.Caption.ToString(), out existing) == false)) {
                            itemsByKey.Add(item.Caption.ToString(), item);
                        }
                        else {
                            existing.DataContext = item.DataContext;
                        }
                    }
                }
            }
            else {
                foreach (EncryptedItem item in items) {
                    if ((ParentPage.Items == null)) {
                        ParentPage.Items = new ObservableCollection<EncryptedItem>();
                    }
                    if ((item.IsPinned == false)) {
                        // A count below 1 means no item with this Caption is on the page yet.
                        if ((1
                                    > ParentPage.Items.Where((other => (other.Caption == item.Caption))).Count())) {
                            item.Source = this.Lookup;
                            ParentPage.Items.Add(item);
                        }
                    }
                    else {
                        // Example: with two pinned items whose Captions have the same string, the
                        // first is registered and added to the page, and the second only hands its
                        // DataContext to the first.
                        if ((itemsByKey.TryGetValue(item.Caption.ToString(), out existing) == false)) {
                            itemsByKey.Add(item.Caption.ToString(), item);
                            ParentPage.Items.Add(item);
                        }
                        else {
                            existing.DataContext = item.DataContext;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Registers each item in itemsByKey under its entry's Key string, replacing any item
        /// stored there, and sets its Source to Lookup. For an Added, Modified or Deleted record,
        /// each live, active PageHost in Observers is told. Adds and edits go to the host's
        /// ParentPage through NotifyChange, but only when that page is active; deletions go to
        /// host.RemoveItem. Collected references and targets that are not PageHost are skipped.
        /// </summary>
        public void ApplyItemChanges(EncryptedItem[] items) {
            IFileEntry entry;
            bool added;
            bool modified;
            bool deleted;
            foreach (EncryptedItem item in items) {
                entry = item.DataContext;
                if (itemsByKey.ContainsKey(entry.Key.ToString())) {
                    itemsByKey[entry.Key.ToString()] = item;
                }
                else {
                    itemsByKey.Add(entry.Key.ToString(), item);
                }
                item.Source = Lookup;
                // These direct casts throw InvalidCastException when DataContext is not a
                // RecordBase.
                added = (((RecordBase)item.DataContext).ChangeType == ChangeKind.Added);
                modified = (((RecordBase)item.DataContext).ChangeType == ChangeKind.Modified);
                deleted = (((RecordBase)item.DataContext).ChangeType == ChangeKind.Deleted);
                if (((added || modified) 
                            || deleted)) {
                    foreach (WeakReference reference in Observers) {
                        if ((reference.IsAlive == false)) {
                            continue;
                        }
                        PageHost host = (reference.Target as PageHost);
                        if (((host != null) 
                                    && host.IsActive)) {
                            if ((added || modified)) {
                                if (((host.ParentPage != null) 
                                            && host.ParentPage.IsActive)) {
                                    host.ParentPage.NotifyChange(item, added, modified);
                                }
                            }
                            else {
                                host.RemoveItem(item);
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Counts only items queued through MarkForRemoval since the last submit or discard.
        /// </summary>
        public bool HasRemovedItems {
            get {
                return ((pageFilters != null) 
                            && (this.pageFilters.Count > 0));
            }
        }
        /// <summary>
        /// Queues an item for deletion on the next SubmitChanges. Persisted items are also marked
        /// IsDirty, which the page loaders check before putting an item on a page. Queuing the same
        /// item twice adds it to the list twice.
        /// </summary>
        public void MarkForRemoval(EncryptedItem Item) {
            if ((Item.IsPersisted == true)) {
                Item.IsDirty = true;
            }
            if ((pageFilters == null)) {
                pageFilters = new ObservableCollection<EncryptedItem>();
            }
            pageFilters.Add(Item);
        }
        /// <summary>
        /// Applies a batch of changed records on the dispatcher thread, re-invoking itself there
        /// synchronously when called from another thread. Added records get a new item from
        /// CreateItem, and other records are matched through itemsByKey by Key string. Each matched
        /// item is flagged HasChanges and passed to ApplyItemChanges. Every element must be a
        /// FileEntry9, because the typed foreach casts it.
        /// </summary>
        public void LoadRecords(RecordBase[] records) {
            if ((Dispatcher.CheckAccess() == false)) {
                Dispatcher.Invoke(new Action<RecordBase[]>(LoadRecords), new object[] {
                            records});
                return;
            }
            List<EncryptedItem> changed = new List<EncryptedItem>();
            Data.FileSystemVShellDB.FileEntry9 entry;
            EncryptedItem item;
            foreach (Data.FileSystemVShellDB.FileEntry9 record in records) {
                entry = record;
                if (entry.ChangeType == ChangeKind.Added) {
                    item = CreateItem(entry);
                }
                else {
                    // A record with an unknown key is skipped. The other changes in the batch
                    // are still applied.
                    if ((itemsByKey.TryGetValue(entry.Key.ToString(), out item) == false)) {
                        continue;
                    }
                }
                item.HasChanges = true;
                // This flag stays set after the method returns. Only SubmitChanges and
                // DiscardChanges clear it.
                FileItemView.suppressNotifications = true;
                changed.Add(item);
            }
            ApplyItemChanges(changed.ToArray());
        }
        /// <summary>
        /// The title is stored as Lookup's FilterPath, so anything reading or setting that path
        /// sees the same value.
        /// </summary>
        public string Title {
            get {
                return Lookup.FilterPath;
            }
            set {
                Lookup.FilterPath = value;
            }
        }
        
        /// <summary>
        /// Each set reloads every page from the new filter straight away, discarding the pages
        /// loaded before.
        /// </summary>
        public FilterExpression Mode {
            get {
                return this.RootFilter;
            }
            set {
                RootFilter = value;
                // Clearing the filter also clears the title. Reload calls ResetPages.
                if ((value == null)) {
                    Reload(default(FilterExpression));
                    Title = "";
                }
                else {
                    Reload(RootFilter);
                }
            }
        }
        
        /// <summary>
        /// Static, so shared by every instance. Each set adds the new filter's description to
        /// TitleText: the first becomes the whole text, and later ones are joined through
        /// AndOperator's Format with the old text first. Example: setting filter A, then filter B,
        /// gives that format applied to A's description and B's description. Nothing in this member
        /// resets TitleText.
        /// </summary>
        public static FilterExpression ActiveSource {
            get {
                return activeSourceBacking;
            }
            set {
                activeSourceBacking = value;
                string description = FileListView10.FileQueryBase<Data.FileSystemVShellDB.FileEntry9>.BuildCombinedFilter(value);
                if (string.IsNullOrEmpty(TitleText)) {
                    TitleText = description;
                }
                else {
                    AndOperator separator = new AndOperator();
                    TitleText = string.Format(separator.Format, TitleText, description);
                }
            }
        }
        /// <summary>
        /// Backed by the static emptyLabel, which holds the text that ActiveSource builds up.
        /// </summary>
        public static string TitleText {
            get => emptyLabel;
            set => emptyLabel = value;
        }
        /// <summary>
        /// Returns the built-up title after adding this filter, so repeated calls on any instance
        /// return ever longer text.
        /// </summary>
        public string GetKeyFor(FilterExpression filter) {
            ActiveSource = filter;
            return TitleText;
        }
        public FileNode FindItem(string path) {
            return null;
        }
        
        /// <summary>
        /// Reloads with the current RootFilter, which the Mode setter keeps.
        /// </summary>
        public void Reload() {
            this.Reload(RootFilter);
        }
        
        /// <summary>
        /// Clears pages, filters Lookup and counts the matching rows. PageCountProperty is then set
        /// to that count divided by CurrentPageIndex, rounded up, with CurrentPageIndex acting as
        /// the page size. Example: 25 rows and CurrentPageIndex 10 give 2 + 1 = 3 pages.
        /// </summary>
        public void Reload(FilterExpression filter) {
            ResetPages();
            Lookup.ApplyFilter(filter);
            this.reloadCount = Lookup.CountItems();
            int count = reloadCount;
            // With no filter and no rows, one empty page 0 is added and count becomes 1, so the
            // view still has a page. reloadCount keeps the raw 0.
            if (filter == null) {
                if (reloadCount == 0) {
                    ImageItem page = new ImageItem();
                    page.PageCount = 0;
                    pages.Add(page);
                    page.Items = new ObservableCollection<EncryptedItem>();
                    page.DeletedItems = new ObservableCollection<EncryptedItem>();
                    count = 1;
                }
            }
            hasMorePages = (CurrentPageIndex >= count);
            SetValue(PageCountProperty, ((count / CurrentPageIndex) 
                            + (((count % CurrentPageIndex) > 0) ? 1 : 0)));
        }
        
        /// <summary>
        /// Unlike Reload, this leaves the loaded pages and the page count as they are.
        /// </summary>
        public void BindSource() {
            Lookup.ApplyFilter(RootFilter);
        }
        
        /// <summary>
        /// Clears all loaded pages, the visible window and the current page, and marks the source
        /// not exhausted, so the next load starts from the first record. When the sync view is not
        /// initialized, the old pages' unpinned items are first carried into pendingItems,
        /// replacing what it held.
        /// </summary>
        public void ResetPages() {
            ImageItem.Reset();
            if ((!FileSystemSyncView.IsInitialized)) {
                if ((pendingItems == null)) {
                    pendingItems = new ObservableCollection<EncryptedItem>();
                }
                else {
                    pendingItems.Clear();
                }
                EncryptedItem[] unpinned;
                EncryptedItem item;
                foreach (ImageItem page in this.pages) {
                    unpinned = page.Items.Where((candidate => (candidate.IsPinned == false))).ToArray();
                    foreach (EncryptedItem found in unpinned) {
                        item = found;
                        if ((this.pendingItems.Contains(item) == false)) {
                            pendingItems.Add(item);
                        }
                    }
                    // Every item not carried over has its DataContext set to null. A pinned item
                    // stays in itemsByKey that way until a later load finds its key and gives it
                    // the new entry.
                    foreach (EncryptedItem other in page.Items) {
                        item = other;
                        if ((this.pendingItems.Contains(item) == false)) {
                            item.DataContext = null;
                        }
                    }
                }
            }
            pages.Clear();
            exhausted = false;
            if ((this.pageRows != null)) {
                pageRows.Clear();
            }
            currentPage = null;
        }
        
        public IPageSource GetPage(int index) {
            return PageList[index];
        }
        /// <summary>
        /// Setting a page moves each pending item into its Items, skipping ones already there, then
        /// drops pendingItems and applies the current ColumnIndex as the page's sort column. Later
        /// AddItems calls go straight to this page. Setting null only clears the current page, and
        /// ResetPages bypasses this setter.
        /// </summary>
        public ImageItem ParentPage {
            get {
                return currentPage;
            }
            set {
                currentPage = value;
                if ((value != null)) {
                    if ((pendingItems != null)) {
                        foreach (EncryptedItem item in pendingItems) {
                            if ((value.Items.Contains(item) == false)) {
                                value.Items.Add(item);
                            }
                        }
                        pendingItems = null;
                    }
                    value.SortColumn = ColumnIndex;
                }
            }
        }
        /// <summary>
        /// The same object as ParentPage, exposed through the IPageSource interface.
        /// </summary>
        public IPageSource LastPage {
            get {
                return this.currentPage;
            }
        }
        /// <summary>
        /// The as-cast hands null to Lookup when DataContext is not a FileEntry9; the same holds
        /// for AddRecord.
        /// </summary>
        public void RemoveRecord(EncryptedItem item) {
            Lookup.RemoveIfLoaded(item.DataContext as Data.FileSystemVShellDB.FileEntry9);
        }
        public void AddRecord(EncryptedItem item) {
            Lookup.AddIfLoaded(item.DataContext as Data.FileSystemVShellDB.FileEntry9);
        }
        /// <summary>
        /// Loads every remaining page with TryLoadNextPage until the source is exhausted or a query
        /// fails, then joins all page Items into one array. It returns an empty array when neither
        /// Entries nor DataSource is set, and null when a query failed. Pages loaded before a
        /// failure stay in pages, and exhausted stays false, so a later call resumes from there.
        /// </summary>
        public IDocumentEntity[] GetDocuments() {
            if (((sortSource == null) 
                        && (this.pageSource == null))) {
                return new IDocumentEntity[0];
            }
            List<EncryptedItem> items = new List<EncryptedItem>();
            System.Boolean succeeded = true;
            while (((exhausted == false) 
                        && succeeded)) {
                exhausted = (TryLoadNextPage(out succeeded) == false);
            }
            if (succeeded) {
                foreach (ImageItem page in this.pages) {
                    items.AddRange(page.Items);
                }
                return items.ToArray();
            }
            return null;
        }
        
        /// <summary>
        /// The iterator runs GetDocuments only when enumeration starts, so each enumeration may
        /// load pages. A failed load yields no items instead of throwing.
        /// </summary>
        public IEnumerable<EncryptedItem> ItemSequence {
            get {
                IDocumentEntity[] documents = GetDocuments();
                if ((documents == null)) {
                    yield break;
                }
                foreach (IDocumentEntity document in documents) {
                    EncryptedItem item = (document as EncryptedItem);
                    if ((item != null)) {
                        yield return item;
                    }
                }
            }
        }
        
        /// <summary>
        /// Works like GetDocuments but loads through TryLoadNextPageRecords. Those pages carry only
        /// a Records query and get Items only when AddPage(IPageSource) is called, so the pages
        /// themselves are returned.
        /// </summary>
        public IPageSource[] GetAllPages() {
            if (((sortSource == null) 
                        && (this.pageSource == null))) {
                return new IPageSource[0];
            }
            List<ImageItem> result = new List<ImageItem>();
            System.Boolean succeeded = true;
            while (((exhausted == false) 
                        && succeeded)) {
                exhausted = (TryLoadNextPageRecords(out succeeded) == false);
            }
            if (succeeded) {
                foreach (ImageItem page in this.pages) {
                    result.Add(page);
                }
                return result.ToArray();
            }
            return null;
        }
        /// <summary>
        /// Moves the visible window forward by VisiblePageCount pages under the lock, then returns
        /// the pages listed in PageRows. It returns null on a failed query and an empty array when
        /// no source is set.
        /// </summary>
        public IPageSource[] GetSelectedPages() {
            if (((sortSource == null) 
                        && (pageSource == null))) {
                return new IPageSource[0];
            }
            bool succeeded;
            MovePagesLocked(this.VisiblePageCount, out succeeded);
            if (succeeded) {
                List<ImageItem> result = new List<ImageItem>();
                foreach (ImageItem page in this.PageRows) {
                    result.Add(page);
                }
                return result.ToArray();
            }
            return null;
        }
        
        /// <summary>
        /// Slides the visible window pageRows over pages. A positive count loads pages until enough
        /// exist or the source runs out, limits count to what is there and appends those pages. A
        /// negative count inserts up to -count earlier pages in front, then trims the end to
        /// maxCachedPages. The result is the number of pages moved: negative when moving back, 0
        /// for a zero count or a failed load.
        /// </summary>
        public Int32 MovePages(Int32 count, out bool succeeded) {
            succeeded = true;
            if ((count == 0)) {
                return 0;
            }
            int start;
            int index;
            if ((count > 0)) {
                // start is the index just after the last visible page, or 0 when none is visible.
                // Example: visible pages 3 and 4 give start 5.
                start = CountPages();
                while (((((start + count) > pages.Count) 
                            && !exhausted) 
                            && succeeded)) {
                    exhausted = (TryLoadNextPage(out succeeded) == false);
                }
                if ((succeeded == false)) {
                    return 0;
                }
                // Example: start 5, count 3 and only 6 pages loaded give count = 6 - 5 = 1.
                if (((start + count) 
                            > pages.Count)) {
                    count = (pages.Count - start);
                }
                index = start;
                for (; (index <= ((start + count) - 1)); index++) {
                    pageRows.Add(pages[index]);
                }
                // When pages were appended, the window is trimmed from the front to exactly count pages.
                // Moving forward therefore replaces the visible rows rather than growing them.
                while (((count > 0) && (pageRows.Count > count))) {
                    pageRows.RemoveAt(0);
                }
                // A source with no rows still gets one empty page 0, in both pages and the visible
                // window.
                if ((pages.Count == 0)) {
                    ImageItem page = new ImageItem();
                    page.PageCount = 0;
                    pages.Add(page);
                    page.Items = new ObservableCollection<EncryptedItem>();
                    page.DeletedItems = new ObservableCollection<EncryptedItem>();
                    pageRows.Add(page);
                }
                return count;
            }
            // A page's PageCount is its index in pages, set when the page was created, so at most
            // that many pages lie before the first visible one. Example: first visible page 4 and
            // count -6 give shift 4. Pages 3, 2, 1 and 0 are each inserted at the front, and the
            // method returns -4.
            int shift = -count;
            start = pageRows[0].PageCount;
            if ((shift > start)) {
                shift = start;
            }
            index = (start - 1);
            for (; ((start - shift) 
                        <= index); index--) {
                pageRows.Insert(0, pages[index]);
            }
            while ((pageRows.Count > maxCachedPages)) {
                pageRows.RemoveAt(maxCachedPages);
            }
            return -(shift);
        }
        /// <summary>
        /// Locking form of MovePages. Forward moves load through TryLoadNextPageRecords and append
        /// through AppendPages, and both directions hold the monitor on this. It uses the same
        /// return rule as MovePages.
        /// </summary>
        public Int32 MovePagesLocked(System.Int32 count, out bool succeeded) {
            succeeded = true;
            if ((count == 0)) {
                return 0;
            }
            // Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
            if (!Dispatcher.CheckAccess()) {
                bool done = true;
                // A lambda cannot capture an out parameter, so the inner call writes to a local
                // that is copied to succeeded after Invoke returns.
                int moved = (int)Dispatcher.Invoke(new Func<int>(() => MovePagesLocked(count, out done)));
                succeeded = done;
                return moved;
            }
            System.Int32 start;
            Int32 shift;
            System.Int32 index;
            bool lockTaken = false;
            try {
                // Other code locking this same instance waits for the whole move, including any
                // page loads it triggers.
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((count > 0)) {
                    start = CountPages();
                    while (((((start + count) > pages.Count) 
                                && !exhausted) 
                                && succeeded)) {
                        // This loader runs under the lock. UI-bound work is marshalled by
                        // CreatePage, AddPage and AppendPages.
                        exhausted = (TryLoadNextPageRecords(out succeeded) == false);
                    }
                    if ((succeeded == false)) {
                        return 0;
                    }
                    if (((start + count) 
                                > pages.Count)) {
                        count = (pages.Count - start);
                    }
                    AppendPages(start, count);
                    return count;
                }
                shift = -(count);
                start = pageRows[0].PageCount;
                if ((shift > start)) {
                    shift = start;
                }
                index = (start - 1);
                for (; ((start - shift) 
                            <= index); index--) {
                    pageRows.Insert(0, pages[index]);
                }
                while ((pageRows.Count > maxCachedPages)) {
                    pageRows.RemoveAt(maxCachedPages);
                }
                return -(shift);
            }
            finally {
                if (lockTaken) System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Returns the index after the last visible page (its PageCount plus one), or 0 when none
        /// is visible. On first use it also creates pageRows, which the move methods then add to.
        /// It always runs on the dispatcher thread.
        /// </summary>
        private int CountPages() {
            if ((Dispatcher.CheckAccess() == false)) {
                return ((int)(Dispatcher.Invoke(new Func<int>(CountPages), new object[] {
                            })));
            }
            Int32 next = 0;
            if ((pageRows == null)) {
                pageRows = new ObservableCollection<ImageItem>();
            }
            else {
                if ((this.pageRows.Count > 0)) {
                    next = (pageRows[(pageRows.Count - 1)].PageCount + 1);
                }
            }
            return next;
        }
        /// <summary>
        /// Dispatcher-side half of a forward move in MovePagesLocked. It appends pages start
        /// through start+count-1, trims the window from the front to count rows, and adds an empty
        /// page 0 when nothing is loaded, like the forward branch of MovePages.
        /// </summary>
        private void AppendPages(int start, int count) {
            if ((Dispatcher.CheckAccess() == false)) {
                Dispatcher.Invoke(new Action<int, int>(AppendPages), new object[] {
                            start,
                            count});
                return;
            }
            for (int index = start; (index <= ((start + count) - 1)); index++) {
                pageRows.Add(pages[index]);
            }
            while (((count > 0) && (pageRows.Count > count))) {
                pageRows.RemoveAt(0);
            }
            if ((pages.Count == 0)) {
                ImageItem page = new ImageItem();
                page.PageCount = 0;
                pages.Add(page);
                page.Items = new ObservableCollection<EncryptedItem>();
                page.DeletedItems = new ObservableCollection<EncryptedItem>();
                pageRows.Add(page);
            }
        }
        
        /// <summary>
        /// Loads up to maxPageScan pages of CurrentPageIndex records each and builds each page's
        /// items at once. It returns true when more pages may follow, and also on a failed query
        /// with succeeded false. It returns false when pages.Count already equals PageCount, a
        /// query returns nothing, a page is shorter than minRowsPerPage, or a full batch ends with
        /// pages.Count not below lastPageIndex.
        /// </summary>
        private bool TryLoadNextPage(out bool succeeded) {
            succeeded = true;
            if (((FileSystemSyncView.IsInitialized == false) 
                        && (Lookup == null))) {
                return false;
            }
            IFileEntry lastEntry;
            int scanned;
            List<IFileEntry> entries;
            IEnumerable<Data.FileSystemVShellDB.FileEntry9> query;
            ImageItem page;
            EncryptedItem item;
            if ((pages.Count == PageCount)) {
                return false;
            }
            lastEntry = null;
            if (((pages != null) 
                        && (pages.Count > 0))) {
                // Paging is keyset-based. The next query starts after the last entry of the last
                // loaded page, kept in LastEntry (also on pages loaded without items), so pages must
                // be appended in order.
                lastEntry = pages[(pages.Count - 1)].LastEntry;
            }
            scanned = 0;
            while ((scanned < maxPageScan)) {
                entries = new List<IFileEntry>();
                // Each step queries again from lastEntry, which by now points at the previous
                // page's final record.
                query = Lookup.Enumerate(lastEntry, out succeeded);
                if ((succeeded == false)) {
                    return true;
                }
                // CurrentPageIndex serves as the page size here, as it does in Reload.
                query = query.Take(CurrentPageIndex);
                foreach (Data.FileSystemVShellDB.FileEntry9 record in query) {
                    entries.Add(record);
                }
                if ((entries.Count == 0)) {
                    return false;
                }
                page = new ImageItem();
                page.IsLoaded = true;
                page.PageCount = pages.Count;
                lastEntry = entries[(entries.Count - 1)];
                page.SortColumn = ColumnIndex;
                page.SortDirections[ColumnIndex] = (IsBusy ? ImageItem.SortDirection.Ascending : ImageItem.SortDirection.Descending);
                page.ActiveOptions = ActiveOptions;
                page.Document = this;
                // FirstItem and LastItem are new items built from the first and last records. They
                // are separate from the objects put into Items.
                page.LastItem = CreateItem(lastEntry);
                page.FirstItem = CreateItem(entries[0]);
                page.Items = new ObservableCollection<EncryptedItem>();
                foreach (IFileEntry entry in entries) {
                    // A pinned record reuses the item stored under its key and refreshes its
                    // DataContext, so one object follows that record across reloads. Other records
                    // always get a new item.
                    if (((RecordBase)entry).IsPinned) {
                        if (itemsByKey.TryGetValue(entry.Key.ToString(), out item)) {
                            item.DataContext = entry;
                        }
                        else {
                            item = CreateItem(entry);
                            itemsByKey.Add(entry.Key.ToString(), item);
                        }
                    }
                    else {
                        item = CreateItem(entry);
                    }
                    item.page = page;
                    item.Source = Lookup;
                    // Items marked IsDirty by MarkForRemoval are kept off the page.
                    if ((item.IsDirty == false)) {
                        page.Items.Add(item);
                    }
                }
                // Page 0 takes pendingItems itself, not a copy, as its AddedItems, and also shows
                // each pending item that is not dirty and not already on it.
                if (((page.PageCount == 0) 
                            && (pendingItems != null))) {
                    page.AddedItems = pendingItems;
                    foreach (EncryptedItem pending in pendingItems) {
                        item = pending;
                        if (((item.IsDirty == false) 
                                    && (page.Items.Contains(item) == false))) {
                            page.Items.Add(item);
                        }
                    }
                }
                pages.Add(page);
                page.LastEntry = lastEntry;
                scanned = (scanned + 1);
                // A short page marks the end of the data. Example: 7 rows when minRowsPerPage is
                // 10 stop the loop and report the source as exhausted.
                if ((entries.Count < minRowsPerPage)) {
                    return false;
                }
            }
            if (((scanned == maxPageScan) 
                        && (pages.Count < lastPageIndex))) {
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Walks the records the same way as TryLoadNextPage but builds no items. Each page keeps
        /// its Take query as Records, and items are made only when AddPage(IPageSource) is called
        /// for that page. Pages are created and added on the dispatcher thread through CreatePage
        /// and AddPage, while this loop runs on the caller's thread.
        /// </summary>
        private bool TryLoadNextPageRecords(out bool succeeded) {
            succeeded = true;
            if (((FileSystemSyncView.IsInitialized == false) 
                        && (Lookup == null))) {
                return false;
            }
            IFileEntry lastEntry;
            Int32 scanned;
            Int32 count;
            ImageItem page;
            IEnumerable<Data.FileSystemVShellDB.FileEntry9> query;
            if ((this.pages.Count == this.PageCount)) {
                return false;
            }
            lastEntry = null;
            if (((pages != null) 
                        && (pages.Count > 0))) {
                lastEntry = pages[(pages.Count - 1)].LastEntry;
            }
            scanned = 0;
            while ((scanned < maxPageScan)) {
                count = 0;
                page = CreatePage();
                query = Lookup.Enumerate(lastEntry, out succeeded);
                if ((succeeded == false)) {
                    return true;
                }
                query = query.Take(CurrentPageIndex);
                // Take is deferred, so FirstOrDefault, the counting loop below and any later
                // enumeration of Records each run it again over the Enumerate result.
                if ((query.FirstOrDefault() == null)) {
                    return false;
                }
                page.Records = query;
                foreach (Data.FileSystemVShellDB.FileEntry9 record in query) {
                    lastEntry = record;
                    count = (count + 1);
                }
                // AddPage numbers the page from pages.Count, so pages must be added in order.
                // LastEntry is set after adding and starts the next step's query.
                AddPage(page);
                page.LastEntry = lastEntry;
                scanned = (scanned + 1);
                if ((count < minRowsPerPage)) {
                    return false;
                }
            }
            if (((scanned == maxPageScan) 
                        && (pages.Count < lastPageIndex))) {
                return true;
            }
            return false;
        }
        /// <summary>
        /// When called off the dispatcher thread, it re-invokes itself there, so the page is built
        /// on the thread that edits the page lists.
        /// </summary>
        private ImageItem CreatePage() {
            if ((Dispatcher.CheckAccess() == false)) {
                return ((ImageItem)(Dispatcher.Invoke(new Func<ImageItem>(CreatePage), new object[] {
                            })));
            }
            return new ImageItem();
        }
        /// <summary>
        /// Registers a page from TryLoadNextPageRecords on the dispatcher thread. It numbers the
        /// page by its position in pages, copies the sort column, the IsBusy-based sort direction
        /// and ActiveOptions, links the page to this document, and gives it an empty Items list for
        /// AddPage(IPageSource) to fill.
        /// </summary>
        private void AddPage(ImageItem page) {
            if ((Dispatcher.CheckAccess() == false)) {
                Dispatcher.Invoke(new Action<ImageItem>(AddPage), new object[] {
                            page});
                return;
            }
            page.PageCount = pages.Count;
            page.SortColumn = ColumnIndex;
            page.SortDirections[ColumnIndex] = (IsBusy ? ImageItem.SortDirection.Ascending : ImageItem.SortDirection.Descending);
            page.ActiveOptions = ActiveOptions;
            page.Document = this;
            page.Items = new ObservableCollection<EncryptedItem>();
            pages.Add(page);
        }
        /// <summary>
        /// Fills a deferred page's Items from its Records the first time it is called. IsLoaded is
        /// set before the Records check, so a page without Records is marked loaded and stays
        /// empty. Items are handled as in TryLoadNextPage, except that FirstItem and LastItem point
        /// at the first and last items actually on the page.
        /// </summary>
        public void AddPage(IPageSource page) {
            if (page.IsLoaded) {
                return;
            }
            ImageItem loaded = (page as ImageItem);
            loaded.IsLoaded = true;
            List<IFileEntry> entries = new List<IFileEntry>();
            if ((loaded.Records == null)) {
                return;
            }
            // Records is enumerated once here and copied to a list, so the query runs again for
            // this page.
            foreach (Data.FileSystemVShellDB.FileEntry9 record in loaded.Records) {
                entries.Add(record);
            }
            EncryptedItem item;
            foreach (IFileEntry entry in entries) {
                if (((RecordBase)entry).IsPinned) {
                    if (itemsByKey.TryGetValue(entry.Key.ToString(), out item)) {
                        item.DataContext = entry;
                    }
                    else {
                        item = CreateItem(entry);
                        itemsByKey.Add(entry.Key.ToString(), item);
                    }
                }
                else {
                    item = CreateItem(entry);
                }
                item.page = loaded;
                item.Source = Lookup;
                if ((item.IsDirty == false)) {
                    loaded.Items.Add(item);
                }
            }
            // A page where every item was dirty keeps whatever FirstItem and LastItem it already
            // had.
            if ((loaded.Items.Count > 0)) {
                loaded.FirstItem = loaded.Items[0];
                loaded.LastItem = loaded.Items[(loaded.Items.Count - 1)];
            }
            // As in TryLoadNextPage, page 0 holds pendingItems itself as its AddedItems.
            if (((loaded.PageCount == 0) 
                        && (pendingItems != null))) {
                loaded.AddedItems = pendingItems;
                foreach (EncryptedItem pending in pendingItems) {
                    item = pending;
                    if (((item.IsDirty == false) 
                                && (loaded.Items.Contains(item) == false))) {
                        loaded.Items.Add(item);
                    }
                }
            }
        }
    }
}
