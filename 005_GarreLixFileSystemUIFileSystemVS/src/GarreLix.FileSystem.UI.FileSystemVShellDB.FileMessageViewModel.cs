/*
 * Pages file records from a provider into a list of VirtualPage groups for WPF, keeps a sliding
 * window of visible pages, and pushes record changes to page hosts that observe it. Reload clears
 * the pages, applies a filter to Provider and counts the matches to set PageCount. LoadPageChunk
 * and LoadNextPages then fetch page-sized batches, each continuing after the last record of the
 * previous page, and MovePages or MovePagesLocked move them into pageRanges. Items added before
 * any page exists wait in addedItems and are merged into the current page or the first page. A
 * static label-keyed item cache and the static filter summary are shared by every instance.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using System;
    using System.Collections.Generic;
    using System.Data.Linq;
    using System.Linq;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Input;
    using System.Collections.ObjectModel;
    using System.Threading;
    using System.Linq.Expressions;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    using GarreLix.FileSystem.UI.FileSystemVShellDB;
    using System.Text.RegularExpressions;
    using System.Xml.Serialization;
    
    
    public partial class FileMessageViewModel : System.Windows.DependencyObject, IPagedDocument {
        
        /// <summary>
        /// The DependencyProperty for "ModuleCode" path.  This property allows the control to participate in advanced WPF behaviors like animations, styles, data binding, etc...
        /// <seealso cref="ModuleCode"/>
        /// </summary>
        public static readonly System.Windows.DependencyProperty _77376029Property = System.Windows.DependencyProperty.Register("_77376029", typeof(string), typeof(FileMessageViewModel), new System.Windows.UIPropertyMetadata(null));
        
        /// <summary>
        /// The DependencyProperty for "Name" path.  This property allows the control to participate in advanced WPF behaviors like animations, styles, data binding, etc...
        /// <seealso cref="Name"/>
        /// </summary>
        public static readonly System.Windows.DependencyProperty NameProperty = System.Windows.DependencyProperty.Register("Name", typeof(string), typeof(FileMessageViewModel), new System.Windows.UIPropertyMetadata(null));
        
        /// <summary>
        /// The DependencyProperty for "Description" path.  This property allows the control to participate in advanced WPF behaviors like animations, styles, data binding, etc...
        /// <seealso cref="Description"/>
        /// </summary>
        public static readonly System.Windows.DependencyProperty DescriptionProperty = System.Windows.DependencyProperty.Register("__1601966735", typeof(string), typeof(FileMessageViewModel), new System.Windows.UIPropertyMetadata(null));
        
        /// <summary>
        /// The DependencyProperty for "PageCount" path.  This property allows the control to participate in advanced WPF behaviors like animations, styles, data binding, etc...
        /// <seealso cref="PageCount"/>
        /// </summary>
        public static readonly System.Windows.DependencyProperty PageCountProperty = System.Windows.DependencyProperty.Register("PageCount", typeof(int), typeof(FileMessageViewModel), new System.Windows.UIPropertyMetadata(0, delegate(System.Windows.DependencyObject o, System.Windows.DependencyPropertyChangedEventArgs e) {
                    ((FileMessageViewModel)(o)).PageCount = ((int)(e.NewValue));
                }));
        
        /// <summary>
        /// The DependencyProperty for "IsReady" path.  This property allows the control to participate in advanced WPF behaviors like animations, styles, data binding, etc...
        /// <seealso cref="IsReady"/>
        /// </summary>
        public static readonly System.Windows.DependencyProperty IsReadyProperty = System.Windows.DependencyProperty.Register("__711777139", typeof(bool), typeof(FileMessageViewModel), new System.Windows.UIPropertyMetadata(true));
        
        /// <summary>
        /// Routed commands owned by this type; each is created once when the type is initialized
        /// and is shared by every instance.
        /// </summary>
        public static readonly System.Windows.Input.RoutedCommand PageCommand1 = new System.Windows.Input.RoutedCommand("__1525976745", typeof(FileMessageViewModel));
        
        public static readonly System.Windows.Input.RoutedCommand PageCommand2 = new System.Windows.Input.RoutedCommand("__322813668", typeof(FileMessageViewModel));
        
        public static readonly System.Windows.Input.RoutedCommand PageCommand3 = new System.Windows.Input.RoutedCommand("_1273374442", typeof(FileMessageViewModel));
        
        public static readonly System.Windows.Input.RoutedCommand PageCommand4 = new System.Windows.Input.RoutedCommand("__1627662700", typeof(FileMessageViewModel));
        
        public static readonly System.Windows.Input.RoutedCommand PageCommand5 = new System.Windows.Input.RoutedCommand("_163136395", typeof(FileMessageViewModel));
        
        /// <summary>
        /// Static, so the last filter assigned through ActiveVolume is shared by every instance
        /// rather than kept per view model.
        /// </summary>
        private static GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression activeVolume = null;
        
        /// <summary>
        /// Shared cache of items keyed by the text of the record's Label. When a pinned record is
        /// found again on a later load or reload, it reuses the same FileItem4 and only has its
        /// Record replaced. UpdateItems and FindItemByKey also store unpinned items here, and
        /// SetAutoSave empties the cache for every instance at once.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4> itemsByKey = new System.Collections.Generic.Dictionary<string, GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4>();
        
        /// <summary>
        /// Merges items into the current page. While no page is current, they go into the
        /// addedItems buffer, which the CurrentGroup setter and the first loaded page later absorb.
        /// An unpinned item is added only if no item already there satisfies MatchesPageKey, and it
        /// gets Provider as its data source. Pinned items go through the shared itemsByKey cache,
        /// where an item with an already known label only hands its Record to the cached item.
        /// </summary>
        public void AddItems(params GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4[] items) {
            GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4 existing;
            if ((this.CurrentGroup == null)) {
                // One state object serves the whole batch. Its Item is reassigned on each pass, so
                // the predicate built once from state.MatchesPageKey always tests against the item
                // of the current pass.
                System.Func<GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4, bool> df = null;
                ItemFilterState state = new ItemFilterState();
                foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4 item in items) {
                    state.Item = item;
                    // The buffer is created lazily, even when the batch holds only pinned items.
                    if ((this.addedItems == null)) {
                        this.addedItems = new System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4>();
                    }
                    if ((state.Item.IsPinned == false)) {
                        if ((df == null)) {
                            df = new System.Func<GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4, bool>(state.MatchesPageKey);
                        }
                        // Count scans the whole buffer for each item, so adding n items to a
                        // buffer of m items costs about n times m predicate calls. A match means
                        // the incoming item is dropped, not merged.
                        if ((System.Linq.Enumerable.Count(System.Linq.Enumerable.Where(this.addedItems, df)) == 0)) {
                            state.Item.DataSource = this.Provider;
                            this.addedItems.Add(state.Item);
                        }
                    }
                    else {
                        // In this branch a pinned item is only cached and never put into the
                        // buffer, so it does not reach a page through addedItems.
                        if ((FileMessageViewModel.itemsByKey.TryGetValue(state.Item.Label.ToString(), out existing) == false)) {
                            FileMessageViewModel.itemsByKey.Add(state.Item.Label.ToString(), state.Item);
                        }
                        else {
                            // The cached item stays the object in use and only its Record is
                            // swapped, so every existing reference to it sees the new record.
                            existing.Record = state.Item.Record;
                        }
                    }
                }
            }
            else {
                // Same steps as the branch above, but against the current page's Items, which are
                // created here if missing.
                System.Func<GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4, bool> dro = null;
                ItemFilterStateAlt state = new ItemFilterStateAlt();
                foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4 item in items) {
                    state.Item = item;
                    if ((this.CurrentGroup.Items == null)) {
                        this.CurrentGroup.Items = new System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4>();
                    }
                    if ((state.Item.IsPinned == false)) {
                        if ((dro == null)) {
                            dro = new System.Func<GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4, bool>(state.MatchesPageKey);
                        }
                        if ((System.Linq.Enumerable.Count(System.Linq.Enumerable.Where(this.CurrentGroup.Items, dro)) == 0)) {
                            state.Item.DataSource = this.Provider;
                            this.CurrentGroup.Items.Add(state.Item);
                        }
                    }
                    else {
                        // Unlike the buffer branch, a pinned item with a new label is both cached
                        // and shown in the current page. A known label only refreshes the cached
                        // item's Record, and that item is not added again.
                        if ((FileMessageViewModel.itemsByKey.TryGetValue(state.Item.Label.ToString(), out existing) == false)) {
                            FileMessageViewModel.itemsByKey.Add(state.Item.Label.ToString(), state.Item);
                            this.CurrentGroup.Items.Add(state.Item);
                        }
                        else {
                            existing.Record = state.Item.Record;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Stores each item in itemsByKey under its record's label, overwriting any earlier item,
        /// and points it at Provider. For insert, update and delete changes it also notifies every
        /// live, active PageHost among Observers. Inserts and updates go to the host's current
        /// page, and only when that page is active; deletes go to the host itself. Items whose
        /// change is none of these three are only cached.
        /// </summary>
        public void UpdateItems(params GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4[] items) {
            foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4 item in items) {
                GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord14 record = item.Record;
                // Together with the Add below, this has the effect of an indexer assignment: the
                // newest item wins for a label.
                if (FileMessageViewModel.itemsByKey.ContainsKey(record.Label.ToString())) {
                    FileMessageViewModel.itemsByKey[record.Label.ToString()] = item;
                }
                else {
                    FileMessageViewModel.itemsByKey.Add(record.Label.ToString(), item);
                }
                item.WeakEntity = this.Provider;
                bool inserted = (item.Record.Change == GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeKind.Insert);
                bool updated = (item.Record.Change == GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeKind.Update);
                bool deleted = (item.Record.Change == GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeKind.Delete);
                if ((inserted || (updated || deleted))) {
                    foreach (System.WeakReference reference in this.Observers) {
                        // A weak reference can lose its target at any moment, so both checks are
                        // made. Target is read again below, and a null there makes host null
                        // rather than throwing.
                        if (((reference.IsAlive == false) 
                                    || (reference.Target == null))) {
                            continue;
                        }
                        PageHost host = (reference.Target as PageHost);
                        // Targets that are not PageHost instances, and hosts that are not active,
                        // are passed over silently.
                        if (((host != null) 
                                    && (host.IsActive == true))) {
                            if ((inserted || updated)) {
                                if (((host.CurrentPage != null) 
                                            && (host.CurrentPage.IsActive == true))) {
                                    host.CurrentPage.UpdateItem(item, inserted, updated);
                                }
                            }
                            else {
                                // Deletes reach the host even when its current page is inactive or
                                // missing.
                                host.RemoveItem(item);
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// False both when nothing was ever queued and when the queue exists but is empty.
        /// </summary>
        public bool HasPendingItems {
            get {
                return ((pendingItems != null) 
                            && (pendingItems.Count > 0));
            }
        }
        
        /// <summary>
        /// Queues an item, creating the queue on first use. A deleted item is marked hidden first,
        /// and the page-building code below leaves hidden items out of page Items.
        /// </summary>
        public void AddPendingItem(GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4 Item) {
            if (Item.IsDeleted) {
                Item.IsHidden = true;
            }
            if ((pendingItems == null)) {
                pendingItems = new System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4>();
            }
            pendingItems.Add(Item);
        }
        
        /// <summary>
        /// Runs on the dispatcher thread, calling itself there when invoked from elsewhere.
        /// Inserted records get new items, while other changes look up the cached item by label. A
        /// record with an unknown label is skipped; the other records in the batch are still passed
        /// on.
        /// </summary>
        public void LoadRecords(params GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase[] records) {
            // Dispatcher.Invoke is synchronous, so a caller on another thread waits until the
            // whole batch has been handled.
            if ((this.Dispatcher.CheckAccess() == false)) {
                this.Dispatcher.Invoke(new System.Action<GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase[]>(this.LoadRecords), new object[] {
                            records});
            }
            else {
                System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4> vs = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4>();
                foreach (GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase record in records) {
                    // The cast requires every record to be a FileEntry6; any other RecordBase
                    // throws InvalidCastException and ends the batch.
                    GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry6 entry = ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry6)(record));
                    GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4 item;
                    if ((entry.Change == GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeKind.Insert)) {
                        // An inserted record always gets a fresh wrapper, even if its label is
                        // already cached. UpdateItems below then puts that wrapper into itemsByKey
                        // in place of the old one.
                        item = FileMessageViewModel.WrapRecord(entry);
                    }
                    else {
                        if ((FileMessageViewModel.itemsByKey.TryGetValue(entry.Label.ToString(), out item) == false)) {
                            continue;
                        }
                    }
                    // Both flags are set before notification. SaveRequested is static on
                    // FileItem4, so it is a single flag for the whole program, not one per item.
                    item.IsDirty = true;
                    GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4.SaveRequested = true;
                    vs.Add(item);
                }
                // The batch goes to UpdateItems in one call, in record order, with skipped records
                // already left out.
                this.UpdateItems(vs.ToArray());
            }
        }

        /// <summary>
        /// Title has no storage of its own: it is the provider's FilterKey, so Provider must be set
        /// before Title is read or written.
        /// </summary>
        public string Title {
            get {
                return this.Provider.FilterKey;
            }
            set {
                this.Provider.FilterKey = value;
            }
        }

        /// <summary>
        /// Reads and writes CurrentSource, the filter that Reload() and ResetProvider reapply.
        /// </summary>
        public GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression Mode {
            get {
                return this.CurrentSource;
            }
            // Setting a filter reloads, which clears the pages first; clearing it also resets the
            // Title, which is the provider's filter key, to empty.
            set {
                this.CurrentSource = value;
                if ((value != null)) {
                    this.Reload(this.CurrentSource);
                }
                else {
                    this.Reload(null);
                    this.Title = "";
                }
            }
        }

        /// <summary>
        /// Static. The setter stores the filter and appends the text that ChainFilter builds for it
        /// to SummaryText. The first value is stored as is; later values are joined through
        /// AndOperator.Format, with the old text as argument 0 and the new text as argument 1. For
        /// example, after filters giving A and then B, SummaryText is string.Format(Format, A, B).
        /// Nothing here resets the text, and assigning null still appends ChainFilter(null).
        /// </summary>
        public static GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression ActiveVolume {
            get {
                return activeVolume;
            }
            set {
                activeVolume = value;
                string summary = null;
                summary = FileMessageViewModel.CachedQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry6>.ChainFilter(value);
                // Null and empty both count as no summary yet.
                if (string.IsNullOrEmpty(SummaryText)) {
                    SummaryText = summary;
                }
                else {
                    AndOperator op = new AndOperator();
                    SummaryText = string.Format(op.Format, SummaryText, summary);
                }
            }
        }
        
        /// <summary>
        /// Static, so the accumulated summary is shared by every instance.
        /// </summary>
        public static string SummaryText {
            get {
                return summaryText;
            }
            set {
                summaryText = value;
            }
        }
        
        /// <summary>
        /// Returns the summary after appending this filter's text, so the result depends on earlier
        /// calls. With an empty summary, a filter giving X returns X; calling again with the same
        /// filter returns the AndOperator format of X and X.
        /// </summary>
        public string GetKeyFor(GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression filter) {
            ActiveVolume = filter;
            return SummaryText;
        }
        
        public GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode FindItem(string name) {
            return null;
        }

        /// <summary>
        /// Reapplies the current filter from scratch: clears the pages and recounts.
        /// </summary>
        public void Reload() {
            this.Reload(this.CurrentSource);
        }
        
        /// <summary>
        /// Starts over for a filter. Pages are cleared before the provider sees the new filter,
        /// then the match count sets PageCount as count divided by CurrentPageIndex, rounded up.
        /// CurrentPageIndex serves as the page size here and in the fetches below. For example, 25
        /// matches with a size of 10 give 2 + 1 = 3 pages. A size of zero makes the division throw
        /// DivideByZeroException.
        /// </summary>
        public void Reload(GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression filter) {
            this.ClearPages();
            this.Provider.SetFilter(filter);
            resultCount = this.Provider.CountItems();
            int count = resultCount;
            // With no filter and no matches, a single empty page with index 0 is added and count
            // is taken as 1, so PageCount becomes 1. With a filter, zero matches leave PageCount
            // at 0.
            if (((filter == null) 
                        && (resultCount == 0))) {
                GarreLix.FileSystem.UI.FileSystemVShellDB.VirtualPage page = new GarreLix.FileSystem.UI.FileSystemVShellDB.VirtualPage();
                page.PageCount = 0;
                this.groups.Add(page);
                page.Items = new System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4>();
                page.RemovedItems = new System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4>();
                count = 1;
            }
            // True when count is at most CurrentPageIndex.
            hasMorePages = (CurrentPageIndex >= count);
            // PageCountProperty's change callback copies the new value into the PageCount member,
            // which LoadPageChunk and LoadNextPages compare against groups.Count.
            this.SetValue(PageCountProperty, ((count / CurrentPageIndex) 
                            + (((count % CurrentPageIndex) 
                            > 0) ? 1 : 0)));
        }
        
        /// <summary>
        /// Hands CurrentSource back to the provider without clearing pages or recounting, unlike
        /// Reload.
        /// </summary>
        public void ResetProvider() {
            this.Provider.SetFilter(this.CurrentSource);
        }
        
        /// <summary>
        /// Drops every loaded page and the visible window, and resets the VirtualPage type's static
        /// state. While FileSystemSyncView is not initialized, items with UseCache false are first
        /// copied from each page into addedItems, without duplicates, so they carry over into the
        /// next first page; every other page item has its Record set to null. Afterwards endReached
        /// is false and groups is empty, so the next fetch starts again from the first record.
        /// </summary>
        public void ClearPages() {
            GarreLix.FileSystem.UI.FileSystemVShellDB.VirtualPage.Reset();
            if ((FileSystemSyncView.IsInitialized == false)) {
                // The buffer is emptied rather than kept, so items added through AddItems before
                // the reload survive only if a page still holds them.
                if ((this.addedItems == null)) {
                    this.addedItems = new System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4>();
                }
                else {
                    this.addedItems.Clear();
                }
                foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.VirtualPage page in this.groups) {
                    // ToArray takes a snapshot of the matching items before the buffer is changed.
                    GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4[] unpinned = System.Linq.Enumerable.ToArray<GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4>(System.Linq.Enumerable.Where<GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4>(page.Items, delegate(GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4 item) {
                                        return (item.UseCache == false);
                                    }));
                    foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4 entry in unpinned) {
                        GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4 current = entry;
                        if ((this.addedItems.Contains(current) == false)) {
                            this.addedItems.Add(current);
                        }
                    }
                    // Runs after the buffer is filled, because membership in addedItems decides
                    // which items keep their Record.
                    foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4 item in page.Items) {
                        GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4 current = item;
                        if ((this.addedItems.Contains(current) == false)) {
                            current.Record = null;
                        }
                    }
                }
            }
            // Runs whether or not the sync view is initialized.
            groups.Clear();
            this.endReached = false;
            if ((this.pageRanges != null)) {
                this.pageRanges.Clear();
            }
            this.currentPage = null;
        }
        
        /// <summary>
        /// There is no range check here, so index must be within Groups.
        /// </summary>
        public GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource GetPage(int index) {
            return Groups[index];
        }
        
        public GarreLix.FileSystem.UI.FileSystemVShellDB.VirtualPage CurrentGroup {
            get {
                return this.currentPage;
            }
            // Making a page current moves every buffered item into it, skipping items it already
            // holds, then drops the buffer, so later AddItems calls write to the page directly.
            // The page's SortIndex is set to ItemCount3. Setting null clears the current page but
            // keeps any buffer.
            set {
                this.currentPage = value;
                if ((value != null)) {
                    if ((this.addedItems != null)) {
                        foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4 item in this.addedItems) {
                            if ((value.Items.Contains(item) == false)) {
                                value.Items.Add(item);
                            }
                        }
                        this.addedItems = null;
                    }
                    value.SortIndex = this.ItemCount3;
                }
            }
        }

        /// <summary>
        /// Same field as CurrentGroup, exposed as IPageSource; ClearPages sets it to null.
        /// </summary>
        public GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource LastPage {
            get {
                return this.currentPage;
            }
        }
        
        /// <summary>
        /// Passes the item's record to the provider's AddToSet. The as cast yields null when the
        /// record is not a FileEntry6, and that null is passed on.
        /// </summary>
        public void RemoveEntry(GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4 item) {
            this.Provider.AddToSet((item.Record as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry6));
        }
        
        /// <summary>
        /// Passes the item's record to the provider's RemoveFromSet, with the same null result from
        /// the cast for records that are not FileEntry6.
        /// </summary>
        public void ExportEntry(GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4 item) {
            this.Provider.RemoveFromSet((item.Record as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry6));
        }
        
        /// <summary>
        /// Loads every remaining page with LoadPageChunk and returns all page items in page order,
        /// or an empty array when neither entry source is set. If the provider reports a failure,
        /// the loop stops and null is returned. endReached then stays false, so a later call
        /// resumes after the last loaded page.
        /// </summary>
        public GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[] GetDocuments() {
            if (((this.entrySource == null) 
                        && (this.extraEntrySource == null))) {
                return new GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[0];
            }
            System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4> vs = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4>();
            bool ok = true;
            // LoadPageChunk returns false at the end of the data, so negating it sets endReached.
            while (((this.endReached == false) 
                        && ok)) {
                this.endReached = !(this.LoadPageChunk(out ok));
            }
            if (ok) {
                foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.VirtualPage page in this.groups) {
                    vs.AddRange(page.Items);
                }
                return vs.ToArray();
            }
            return null;
        }
        
        /// <summary>
        /// Deferred: pages and items are read when the sequence is enumerated, so it reflects pages
        /// loaded or cleared after the property was read.
        /// </summary>
        public System.Collections.Generic.IEnumerable<GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4> ItemStream {
            get {
                foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.VirtualPage page in this.groups)
                    foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4 item in page.Items)
                        yield return item;
            }
        }
        
        /// <summary>
        /// Like GetDocuments, but fetches with LoadNextPages, so pages added here carry their
        /// Entries without built items; AddPage(IPageSource) builds those items later. Returns
        /// every page, an empty array when neither source is set, or null on a provider failure.
        /// </summary>
        public GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] GetAllPages() {
            if (((this.entrySource == null) 
                        && (this.extraEntrySource == null))) {
                return new GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[0];
            }
            System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.VirtualPage> vs = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.VirtualPage>();
            bool ok = true;
            while (((this.endReached == false) 
                        && ok)) {
                this.endReached = !(this.LoadNextPages(out ok));
            }
            if (ok) {
                foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.VirtualPage page in this.groups) {
                    vs.Add(page);
                }
                return vs.ToArray();
            }
            return null;
        }
        
        /// <summary>
        /// Advances the window by CurrentPageIndex4 pages through MovePagesLocked and returns a
        /// snapshot of PageRanges, or null if a fetch failed.
        /// </summary>
        public GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] GetVisiblePages() {
            if (((this.entrySource == null) 
                        && (this.extraEntrySource == null))) {
                return new GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[0];
            }
            bool ok = true;
            this.MovePagesLocked(this.CurrentPageIndex4, out ok);
            if (ok) {
                System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.VirtualPage> vs = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.VirtualPage>();
                foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.VirtualPage page in this.PageRanges) {
                    vs.Add(page);
                }
                return vs.ToArray();
            }
            return null;
        }
        
        /// <summary>
        /// Slides the window of visible pages over groups and returns how many pages it moved,
        /// negative when moving back. Forward, it starts after the last visible page and loads
        /// chunks until enough pages exist or the data ends. It then clamps count to what exists,
        /// appends those pages and trims the front so at most count pages remain. For example, with
        /// ten pages loaded, a window of pages 3 and 4 and count 2, pages 5 and 6 are appended, 3
        /// and 4 are removed, and 2 is returned.
        /// </summary>
        public int MovePages(int count, out bool ok) {
            ok = true;
            // Zero moves nothing and reports success, even before any window exists.
            if ((count == 0)) {
                return 0;
            }
            if ((count > 0)) {
                int start = this.GetNextIndex();
                while (((((start + count) > this.groups.Count) 
                            && (this.endReached == false)) 
                            && ok)) {
                    this.endReached = !(this.LoadPageChunk(out ok));
                }
                // On a failed fetch the window is left unchanged and 0 is returned with ok false.
                if ((ok == false)) {
                    return 0;
                }
                // When the window already ends at the last loaded page, count becomes zero.
                // Nothing is appended and the trim loop below is skipped, so the window stays as
                // it was.
                if (((start + count) > this.groups.Count)) {
                    count = (this.groups.Count - start);
                }
                for (int i = start; (i < (start + count)); i = (i + 1)) {
                    this.pageRanges.Add(this.groups[i]);
                }
                while (((count > 0) && (this.pageRanges.Count > count))) {
                    this.pageRanges.RemoveAt(0);
                }
                // With no pages at all, an empty page with index 0 is created and shown so the
                // window is not left empty; the returned count is still 0.
                if ((this.groups.Count == 0)) {
                    GarreLix.FileSystem.UI.FileSystemVShellDB.VirtualPage page = new GarreLix.FileSystem.UI.FileSystemVShellDB.VirtualPage();
                    page.PageCount = 0;
                    this.groups.Add(page);
                    page.Items = new System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4>();
                    page.RemovedItems = new System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4>();
                    this.pageRanges.Add(page);
                }
                return count;
            }
            // Backward, the move is capped at the first visible page's index, read from its
            // PageCount, so the window never goes before page 0. Pages are inserted at the front
            // one by one, then the window is cut from the end down to keepCount. For example, a
            // window starting at page 5 with count -3 inserts pages 4, 3 and 2 and returns -3;
            // from page 1 the same call inserts only page 0 and returns -1. The window must hold
            // at least one page here.
            int back = -count;
            int first = this.pageRanges[0].PageCount;
            if ((back > first)) {
                back = first;
            }
            for (int i = (first - 1); (i >= (first - back)); i = (i - 1)) {
                this.pageRanges.Insert(0, this.groups[i]);
            }
            while ((this.pageRanges.Count > this.keepCount)) {
                this.pageRanges.RemoveAt(this.keepCount);
            }
            return -back;
        }
        
        /// <summary>
        /// Same window logic as MovePages, but the call runs on the dispatcher thread under a
        /// Monitor lock on this instance. Forward moves fetch with LoadNextPages, so new pages
        /// carry unbuilt Entries, and they append through ShiftPages.
        /// </summary>
        public int MovePagesLocked(int count, out bool ok) {
            ok = true;
            if ((count == 0)) {
                return 0;
            }
            // Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
            if (!this.Dispatcher.CheckAccess()) {
                bool done = true;
                // C# lets no lambda use an out parameter, so the result goes through the captured
                // local done and is copied to ok after Invoke returns.
                int moved = (int)this.Dispatcher.Invoke(new Func<int>(() => MovePagesLocked(count, out done)));
                ok = done;
                return moved;
            }
            // lockTaken tells the finally block whether Enter actually took the lock, so Exit is
            // called only when it did; early returns inside still release it.
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((count > 0)) {
                    int start = this.GetNextIndex();
                    while (((((start + count) > this.groups.Count) 
                                && (this.endReached == false)) 
                                && ok)) {
                        this.endReached = !(this.LoadNextPages(out ok));
                    }
                    if ((ok == false)) {
                        return 0;
                    }
                    if (((start + count) > this.groups.Count)) {
                        count = (this.groups.Count - start);
                    }
                    this.ShiftPages(start, count);
                    return count;
                }
                int back = -count;
                int first = this.pageRanges[0].PageCount;
                if ((back > first)) {
                    back = first;
                }
                for (int i = (first - 1); (i >= (first - back)); i = (i - 1)) {
                    this.pageRanges.Insert(0, this.groups[i]);
                }
                while ((this.pageRanges.Count > this.keepCount)) {
                    this.pageRanges.RemoveAt(this.keepCount);
                }
                return -back;
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Returns the index of the page after the last visible one, taken from that page's
        /// PageCount, or 0 when the window is empty. Creates the window collection on first use,
        /// which MovePages relies on before adding to it.
        /// </summary>
        private int GetNextIndex() {
            if ((this.Dispatcher.CheckAccess() == false)) {
                return ((int)(this.Dispatcher.Invoke(new GetNextIndexDelegate(this.GetNextIndex))));
            }
            int start = 0;
            if ((this.pageRanges == null)) {
                this.pageRanges = new System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.VirtualPage>();
            }
            else {
                if ((this.pageRanges.Count > 0)) {
                    start = (this.pageRanges[(this.pageRanges.Count - 1)].PageCount + 1);
                }
            }
            return start;
        }
        
        /// <summary>
        /// The forward half of the window move, run on the dispatcher thread. It appends pages
        /// start to start + count - 1, trims the front to count pages and, with no pages loaded,
        /// adds and shows an empty page 0. Invoke waits, so the caller sees the window already
        /// changed.
        /// </summary>
        private void ShiftPages(int start, int count) {
            if ((this.Dispatcher.CheckAccess() == false)) {
                this.Dispatcher.Invoke(new ShiftPagesDelegate(this.ShiftPages), new object[] {
                            start,
                            count});
                return;
            }
            for (int i = start; (i < (start + count)); i = (i + 1)) {
                this.pageRanges.Add(this.groups[i]);
            }
            while (((count > 0) && (this.pageRanges.Count > count))) {
                this.pageRanges.RemoveAt(0);
            }
            if ((this.groups.Count == 0)) {
                GarreLix.FileSystem.UI.FileSystemVShellDB.VirtualPage page = new GarreLix.FileSystem.UI.FileSystemVShellDB.VirtualPage();
                page.PageCount = 0;
                this.groups.Add(page);
                page.Items = new System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4>();
                page.RemovedItems = new System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4>();
                this.pageRanges.Add(page);
            }
        }
        
        /// <summary>
        /// Fetches and builds up to maxIterations full pages, each continuing after the last record
        /// of the previous page. Returns false at the end of the data: when every counted page is
        /// loaded, a fetch is empty, or a page holds fewer than minPageFill records. After
        /// maxIterations full pages it returns true only while fewer than maxPageCount pages exist.
        /// On a provider failure it returns true with ok false, so callers stop without marking the
        /// end.
        /// </summary>
        private bool LoadPageChunk(out bool ok) {
            ok = true;
            // Fetching happens only while the sync view is not initialized or a provider is set;
            // otherwise nothing loads and false is returned.
            if (((FileSystemSyncView.IsInitialized == false) 
                        || (this.Provider != null))) {
                // PageCount is the total from Reload, so equal counts mean no page is left to
                // fetch.
                if ((this.groups.Count == this.PageCount)) {
                    return false;
                }
                // last is the paging cursor: null fetches from the first record, otherwise
                // GetItems continues after it.
                GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord14 last = null;
                if (((this.groups != null) 
                            && (this.groups.Count > 0))) {
                    last = this.groups[(this.groups.Count - 1)].LastRecord;
                }
                int iteration = 0;
                for (iteration = 0; (iteration < this.maxIterations); iteration = (iteration + 1)) {
                    System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord14> records = new System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord14>();
                    System.Collections.Generic.IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry6> entries = this.Provider.GetItems(last, out ok);
                    if ((ok == false)) {
                        return true;
                    }
                    // CurrentPageIndex caps the batch at one page's worth of records.
                    entries = System.Linq.Enumerable.Take(entries, this.CurrentPageIndex);
                    foreach (GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry6 entry in entries) {
                        records.Add(entry);
                    }
                    // An empty batch marks the end before any page is created, so no empty page is
                    // added.
                    if ((records.Count == 0)) {
                        return false;
                    }
                    GarreLix.FileSystem.UI.FileSystemVShellDB.VirtualPage page = new GarreLix.FileSystem.UI.FileSystemVShellDB.VirtualPage();
                    page.IsLoaded = true;
                    // The page's index in groups is stored in PageCount, which GetNextIndex and
                    // the backward window moves read as a position.
                    page.PageCount = this.groups.Count;
                    last = records[(records.Count - 1)];
                    page.SortIndex = this.ItemCount3;
                    // IsReady chooses the direction: ascending when true, which is its default,
                    // and descending otherwise.
                    page.SortFlags[this.ItemCount3] = (this.IsReady ? GarreLix.FileSystem.UI.FileSystemVShellDB.VirtualPage.PageFlag.Ascending : GarreLix.FileSystem.UI.FileSystemVShellDB.VirtualPage.PageFlag.Descending);
                    page.Loader = this.Loader;
                    page.Document = this;
                    // FirstItem and LastItem are new wrappers from WrapRecord, not the objects
                    // placed in Items below.
                    page.LastItem = FileMessageViewModel.WrapRecord(last);
                    page.FirstItem = FileMessageViewModel.WrapRecord(records[0]);
                    page.Items = new System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4>();
                    foreach (GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord14 record in records) {
                        GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4 item;
                        // Pinned records reuse the cached item and refresh its Record, so the same
                        // object appears after every reload; unpinned records get a new item each
                        // time.
                        if ((record.IsPinned == true)) {
                            if ((FileMessageViewModel.itemsByKey.TryGetValue(record.Label.ToString(), out item) == true)) {
                                item.Record = record;
                            }
                            else {
                                item = FileMessageViewModel.WrapRecord(record);
                                FileMessageViewModel.itemsByKey.Add(record.Label.ToString(), item);
                            }
                        }
                        else {
                            item = FileMessageViewModel.WrapRecord(record);
                        }
                        item.page = page;
                        item.WeakEntity = this.Provider;
                        // Hidden items keep their page link and provider but are not listed in the
                        // page.
                        if ((item.IsHidden == false)) {
                            page.Items.Add(item);
                        }
                    }
                    // Only page 0 takes in the buffered addedItems. The buffer becomes the page's
                    // AddedItems, and its visible members not already present are appended after
                    // the fetched items.
                    if (((page.PageCount == 0) 
                                && (this.addedItems != null))) {
                        page.AddedItems = this.addedItems;
                        foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4 item in this.addedItems) {
                            GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4 current = item;
                            if (((current.IsHidden == false) 
                                        && (page.Items.Contains(current) == false))) {
                                page.Items.Add(current);
                            }
                        }
                    }
                    this.groups.Add(page);
                    page.LastRecord = last;
                    // A page shorter than minPageFill is still added, and is then reported as the
                    // end of the data.
                    if ((records.Count < this.minPageFill)) {
                        return false;
                    }
                }
                // Every other exit from the loop returns early, so this holds only after a full
                // run. With maxPageCount pages or more, false is returned and callers treat the
                // data as ended.
                if (((iteration == this.maxIterations) 
                            && (this.groups.Count < this.maxPageCount))) {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Pages like LoadPageChunk, but each page is created empty and keeps the fetched sequence
        /// in Entries. Its items are built only when AddPage(IPageSource) loads it. Return values
        /// and failure handling match LoadPageChunk.
        /// </summary>
        private bool LoadNextPages(out bool ok) {
            ok = true;
            if (((FileSystemSyncView.IsInitialized == false) 
                        || (this.Provider != null))) {
                if ((this.groups.Count == this.PageCount)) {
                    return false;
                }
                GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord14 last = null;
                if (((this.groups != null) 
                            && (this.groups.Count > 0))) {
                    last = this.groups[(this.groups.Count - 1)].LastRecord;
                }
                int iteration = 0;
                for (iteration = 0; (iteration < this.maxIterations); iteration = (iteration + 1)) {
                    int count = 0;
                    // Created on the dispatcher thread before fetching, so an empty or failed
                    // fetch simply discards it.
                    GarreLix.FileSystem.UI.FileSystemVShellDB.VirtualPage page = this.CreatePage();
                    System.Collections.Generic.IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry6> entries = this.Provider.GetItems(last, out ok);
                    if ((ok == false)) {
                        return true;
                    }
                    // Take is deferred, so Entries holds the sequence itself. FirstOrDefault, the
                    // counting loop and the later AddPage each enumerate GetItems' result again.
                    entries = System.Linq.Enumerable.Take(entries, this.CurrentPageIndex);
                    if ((System.Linq.Enumerable.FirstOrDefault(entries) == null)) {
                        return false;
                    }
                    page.Entries = entries;
                    // Walks the batch to move the cursor to its last entry and to count it for the
                    // minPageFill check.
                    foreach (GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry6 entry in entries) {
                        last = entry;
                        count = (count + 1);
                    }
                    this.AddPage(page);
                    page.LastRecord = last;
                    if ((count < this.minPageFill)) {
                        return false;
                    }
                }
                if (((iteration == this.maxIterations) 
                            && (this.groups.Count < this.maxPageCount))) {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Builds the page on the dispatcher thread, calling itself there when invoked from
        /// elsewhere.
        /// </summary>
        private GarreLix.FileSystem.UI.FileSystemVShellDB.VirtualPage CreatePage() {
            if ((this.Dispatcher.CheckAccess() == false)) {
                return ((GarreLix.FileSystem.UI.FileSystemVShellDB.VirtualPage)(this.Dispatcher.Invoke(new CreatePageDelegate(this.CreatePage))));
            }
            return new GarreLix.FileSystem.UI.FileSystemVShellDB.VirtualPage();
        }
        
        /// <summary>
        /// Appends a page on the dispatcher thread. It gives the page its index in groups, its sort
        /// settings and an empty Items collection for AddPage(IPageSource) to fill.
        /// </summary>
        private void AddPage(GarreLix.FileSystem.UI.FileSystemVShellDB.VirtualPage page) {
            if ((this.Dispatcher.CheckAccess() == false)) {
                this.Dispatcher.Invoke(new AddPageDelegate(this.AddPage), new object[] {
                            page});
                return;
            }
            page.PageCount = this.groups.Count;
            page.SortIndex = this.ItemCount3;
            page.SortFlags[this.ItemCount3] = (this.IsReady ? GarreLix.FileSystem.UI.FileSystemVShellDB.VirtualPage.PageFlag.Ascending : GarreLix.FileSystem.UI.FileSystemVShellDB.VirtualPage.PageFlag.Descending);
            page.Loader = this.Loader;
            page.Document = this;
            page.Items = new System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4>();
            this.groups.Add(page);
        }
        
        /// <summary>
        /// Builds, once, the items of a page created by LoadNextPages; a page already loaded
        /// returns at once. IsLoaded is set before the Entries check, so a page without Entries is
        /// marked loaded and stays empty. Expects a VirtualPage. Pinned records go through
        /// itemsByKey as in LoadPageChunk, hidden items are left out, and page 0 absorbs the
        /// addedItems buffer.
        /// </summary>
        public void AddPage(GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource page) {
            if ((page.IsLoaded == true)) {
                return;
            }
            GarreLix.FileSystem.UI.FileSystemVShellDB.VirtualPage target = (page as GarreLix.FileSystem.UI.FileSystemVShellDB.VirtualPage);
            target.IsLoaded = true;
            System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord14> records = new System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord14>();
            if ((target.Entries == null)) {
                return;
            }
            // Entries is enumerated once into a list before any items are built.
            foreach (GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry6 entry in target.Entries) {
                records.Add(entry);
            }
            foreach (GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord14 record in records) {
                GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4 item;
                if (record.IsPinned) {
                    if ((FileMessageViewModel.itemsByKey.TryGetValue(record.Label.ToString(), out item) == true)) {
                        item.Record = record;
                    }
                    else {
                        item = FileMessageViewModel.WrapRecord(record);
                        FileMessageViewModel.itemsByKey.Add(record.Label.ToString(), item);
                    }
                }
                else {
                    item = FileMessageViewModel.WrapRecord(record);
                }
                item.page = target;
                item.WeakEntity = this.Provider;
                if ((item.IsHidden == false)) {
                    target.Items.Add(item);
                }
            }
            // Here FirstItem and LastItem are the first and last listed items themselves. They
            // stay unset when every item is hidden or nothing was fetched.
            if ((target.Items.Count > 0)) {
                target.FirstItem = target.Items[0];
                target.LastItem = target.Items[(target.Items.Count - 1)];
            }
            if (((target.PageCount == 0) 
                        && (this.addedItems != null))) {
                target.AddedItems = this.addedItems;
                foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4 item in this.addedItems) {
                    GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4 current = item;
                    if (((current.IsHidden == false) 
                                && (target.Items.Contains(current) == false))) {
                        target.Items.Add(current);
                    }
                }
            }
        }
        
        /// <summary>
        /// Returns a new FileItem4 on every call; caching is up to the callers.
        /// </summary>
        public static GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4 WrapRecord(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord14 record) {
            return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4(record);
        }
        
        /// <summary>
        /// Refreshes an item from the provider by key. The Record is replaced only when FindRecord
        /// finds one, while the provider link is set whenever a provider exists. Does not touch
        /// itemsByKey.
        /// </summary>
        public void AttachRecord(GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4 item, string key) {
            GarreLix.FileSystem.UI.FileSystemVShellDB.FileMessageViewModel.DataProvider provider = this.Provider;
            if ((provider != null)) {
                GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord14 record = provider.FindRecord(key);
                if ((record != null)) {
                    item.Record = record;
                }
                item.WeakEntity = provider;
            }
        }
        
        /// <summary>
        /// Finds the record by key, then returns the cached item for its label with the Record
        /// refreshed, or a new item that is cached here. Returns null when there is no provider or
        /// no record. Unlike the page loaders, this caches items whether they are pinned or not.
        /// </summary>
        public GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4 FindItemByKey(string key) {
            GarreLix.FileSystem.UI.FileSystemVShellDB.FileMessageViewModel.DataProvider provider = this.Provider;
            if ((provider == null)) {
                return null;
            }
            GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord14 record = provider.FindRecord(key);
            if ((record != null)) {
                GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem4 item;
                if ((FileMessageViewModel.itemsByKey.TryGetValue(record.Label.ToString(), out item) == true)) {
                    item.Record = record;
                }
                else {
                    item = FileMessageViewModel.WrapRecord(record);
                    FileMessageViewModel.itemsByKey.Add(record.Label.ToString(), item);
                }
                item.WeakEntity = provider;
                return item;
            }
            return null;
        }
        
        /// <summary>
        /// Whatever the argument, empties the shared itemsByKey cache, which affects every
        /// instance; later loads create new items for pinned records.
        /// </summary>
        public void SetAutoSave(bool enabled) {
            FileMessageViewModel.itemsByKey.Clear();
        }
        
        /// <summary>
        /// Base for the Provider used throughout the view model. Subclasses supply FindRecord,
        /// which AttachRecord and FindItemByKey use to resolve keys. DisplayName and Key both
        /// return the same constant text.
        /// </summary>
        public abstract class DataProvider : IQueryCopy {
            
            public override string DisplayName {
                get {
                    return "__59553579";
                }
            }
            
            public override string Key {
                get {
                    return "__59553579";
                }
            }
            
            public abstract GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord14 FindRecord(string key);
            
            protected DataProvider() {
            }
        }
        
        public partial class CountingFilterAdapter : IQueryCopy {
            
            /// <summary>
            /// Nodes given to the constructor; Clone passes the same array on, so clones share it.
            /// </summary>
            private GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] filters = null;
            
            public override string DisplayName {
                get {
                    return "__59553579";
                }
            }
            
            public override string Key {
                get {
                    return "__59553579";
                }
            }
            
            /// <summary>
            /// Returns no filter.
            /// </summary>
            public override GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression GetSource() {
                return null;
            }
            
            public CountingFilterAdapter(GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] nodes) {
                this.filters = nodes;
            }
            
            /// <summary>
            /// Copies the node array reference and Parameter into a new adapter.
            /// </summary>
            public override IQueryCopy Clone() {
                return new FileMessageViewModel.CountingFilterAdapter(this.filters) {
                            Parameter = this.Parameter};
            }
            
            /// <summary>
            /// Accepts every record: counts one call, sets isMatch and ok to true, leaves handled
            /// unchanged and returns the empty string.
            /// </summary>
            public override string Match(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, string Name, ref int count, ref bool handled, out bool isMatch, out bool ok) {
                ok = true;
                isMatch = true;
                count = (count + 1);
                return "";
            }
            
            /// <summary>
            /// Counts one call, then delegates to the query of the node's target, which receives
            /// the same count and may add to it.
            /// </summary>
            public override string Match(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode node, ref int count, ref bool handled, out bool isMatch, out bool ok) {
                count = (count + 1);
                return node.Target.Query.Match(item, node.Target, ref count, ref handled, out isMatch, out ok);
            }
        }
    }
}
