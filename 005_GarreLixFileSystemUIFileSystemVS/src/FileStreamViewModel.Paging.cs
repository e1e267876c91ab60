/*
 * Implements a paged, dispatcher-bound view model over certificate records fetched through a query
 * resolver. RefreshFolder applies a filter, counts matches and computes the page count; pages are
 * then fetched on demand, either fully built (TryLoadNextPage) or as deferred shells that
 * LoadPageItems fills later (TryLoadPage). Each query resumes from the SourceContext cursor of the
 * last loaded page. MovePages and MovePagesSynchronized slide a window of selected pages over the
 * loaded list, loading more as needed. A static label-keyed dictionary lets pinned records keep
 * one ChangeItem across pages and instances. Items carried over by ResetPages are merged into page
 * 0 or the next active page.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {  
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Input;
    using GarreLix.FileSystem.Data;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    using GarreLix.FileSystem.UI;
    
    
    public partial class FileStreamViewModel : DependencyObject, IPagedDocument {
        
        /// <summary>
        /// Registers the dependency properties and routed commands once per type; each command is
        /// owned by FileStreamViewModel, so command bindings must be set up by the host to act on
        /// it.
        /// </summary>
        static FileStreamViewModel() {
            CategoryProperty = DependencyProperty.Register("Category", typeof(string), typeof(FileStreamViewModel), new UIPropertyMetadata(default(string)));
            NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(FileStreamViewModel), new UIPropertyMetadata(default(string)));
            TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(FileStreamViewModel), new UIPropertyMetadata(default(string)));
            // When the PageCount dependency value changes, the callback copies the new value into
            // the instance's PageCount member.
            PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(FileStreamViewModel), new UIPropertyMetadata(0, new PropertyChangedCallback((DependencyObject o, DependencyPropertyChangedEventArgs e) => {
                            (o as FileStreamViewModel).PageCount = ((int)(e.NewValue));
                        })));
            // IsLoading starts true, and the page loaders use it to choose Ascending (true) or
            // Descending (false) as the saved sort state of each new page.
            IsLoadingProperty = DependencyProperty.Register("IsLoading", typeof(bool), typeof(FileStreamViewModel), new UIPropertyMetadata(true));
            FirstPageCommand = new System.Windows.Input.RoutedCommand("FirstPageCommand", typeof(FileStreamViewModel));
            PreviousPageCommand = new System.Windows.Input.RoutedCommand("PreviousPageCommand", typeof(FileStreamViewModel));
            NextPageCommand = new System.Windows.Input.RoutedCommand("NextPageCommand", typeof(FileStreamViewModel));
            LastPageCommand = new System.Windows.Input.RoutedCommand("LastPageCommand", typeof(FileStreamViewModel));
            RefreshCommand = new System.Windows.Input.RoutedCommand("RefreshCommand", typeof(FileStreamViewModel));
        }
        
        public static readonly System.Windows.DependencyProperty CategoryProperty;
        
        public static readonly System.Windows.DependencyProperty NameProperty;
        
        public static readonly System.Windows.DependencyProperty TitleProperty;
        
        public static readonly System.Windows.DependencyProperty PageCountProperty;
        
        public static readonly System.Windows.DependencyProperty IsLoadingProperty;
        
        public static readonly System.Windows.Input.RoutedCommand FirstPageCommand;
        
        public static readonly System.Windows.Input.RoutedCommand PreviousPageCommand;
        
        public static readonly System.Windows.Input.RoutedCommand NextPageCommand;
        
        public static readonly System.Windows.Input.RoutedCommand LastPageCommand;
        
        public static readonly System.Windows.Input.RoutedCommand RefreshCommand;
        
        /// <summary>
        /// Shared by every instance: setting SelectedFolder on any view model replaces it for all
        /// of them.
        /// </summary>
        private static FilterExpression sharedFolder = null;
        
        /// <summary>
        /// Static cache of ChangeItems keyed by a record's Label.ToString(), shared across
        /// instances so a pinned record maps to the same ChangeItem wherever it is loaded; only
        /// ClearCache empties it.
        /// </summary>
        private static Dictionary<string, ChangeItem> entriesByKey = new Dictionary<string, ChangeItem>();
        
        /// <summary>
        /// Turns incoming change records into ChangeItems flagged as changed, then hands the batch
        /// to RegisterItems in one call.
        /// </summary>
        public void AddRecords(RecordBase[] records) {
            // Invoke blocks the caller until the dispatcher thread has run the whole method, so
            // the rest always runs on the UI thread.
            if ((Dispatcher.CheckAccess() == false)) {
                Dispatcher.Invoke(new Action<RecordBase[]>(AddRecords), new object[] {
                            records});
                return;
            }
            System.Collections.Generic.List<ChangeItem> selecteditems = new System.Collections.Generic.List<ChangeItem>();
            foreach (RecordBase st in records) {
                CertificateEntry folder;
                ChangeItem item;
                // An added record must be a CertificateEntry instance, otherwise the cast throws;
                // it always gets a fresh ChangeItem that is not put in the cache.
                if ((st.Kind == ChangeKind.Added)) {
                    folder = ((CertificateEntry)(st));
                    item = CreateItem(folder);
                }
                else {
                    // Any other kind only affects items already in the label cache; records whose
                    // label was never cached are skipped and never reach RegisterItems.
                    CertificateRecord file = ((CertificateRecord)(st));
                    if ((entriesByKey.TryGetValue(file.Label.ToString(), out item) == false)) {
                        continue;
                    }
                }
                item.IsChanged = true;
                // HasChanges is static, so one changed item marks changes for every ChangeItem
                // user.
                ChangeItem.HasChanges = true;
                selecteditems.Add(item);
            }
            RegisterItems(selecteditems.ToArray());
        }
        
        public string SearchText {
            get {
                return this.Resolver.FilterText;
            }
            set {
                this.Resolver.FilterText = value;
            }
        }
        
        /// <summary>
        /// Setting a filter empties the loaded pages and rebuilds the page count. Clearing it with
        /// null also clears the search text.
        /// </summary>
        public FilterExpression Filter {
            get {
                return CurrentNode;
            }
            set {
                CurrentNode = value;
                if ((value != null)) {
                    RefreshFolder(CurrentNode);
                }
                else {
                    RefreshFolder(null);
                    SearchText = "";
                }
            }
        }
        
        /// <summary>
        /// Setting a folder appends its cached filter text to the static SummaryText instead of
        /// replacing it.
        /// </summary>
        public static FilterExpression SelectedFolder {
            get {
                return sharedFolder;
            }
            set {
                FileStreamViewModel.sharedFolder = value;
                string ext = null;
                ext = FileStreamViewModel.FileQueryBase<CertificateEntry>.BuildCachedFilter(value);
                // Example: with SummaryText "a" and a new filter text "b", the result is the
                // AndOperator format string applied to "a" and "b"; from empty, it is just "b".
                // Nothing here ever clears it.
                if (string.IsNullOrEmpty(FileStreamViewModel.SummaryText)) {
                    FileStreamViewModel.SummaryText = ext;
                }
                else {
                    AndOperator invoker = new AndOperator();
                    FileStreamViewModel.SummaryText = string.Format(invoker.Format, FileStreamViewModel.SummaryText, ext);
                }
            }
        }
        
        public static string SummaryText {
            get => summaryText; set => summaryText = value;
        }
        
        /// <summary>
        /// Returns the accumulated summary after adding this folder, so repeated calls return ever
        /// longer text.
        /// </summary>
        public string ChangeFolder(FilterExpression folder) {
            SelectedFolder = folder;
            return SummaryText;
        }
        
        /// <summary>
        /// Always returns default(FileNode), whatever the name.
        /// </summary>
        public FileNode GetFilterNode(string name) {
            return default(FileNode);
        }
        
        public void Refresh() {
            RefreshFolder(CurrentNode);
        }
        
        /// <summary>
        /// Discards all loaded pages, applies the filter, then derives PageCount from the
        /// resolver's item count.
        /// </summary>
        public void RefreshFolder(FilterExpression folder) {
            ResetPages();
            Resolver.SetFilter(folder);
            activeCount = Resolver.CountItems();
            int itemTotal = activeCount;
            // An unfiltered, empty source still gets one empty placeholder page with index 0, and
            // itemTotal 1 makes the page count 1 instead of 0.
            if (((folder == null) 
                        && (activeCount == 0))) {
                FileSystemItem om = new FileSystemItem();
                om.PageCount = 0;
                groups.Add(om);
                om.Items = new System.Collections.ObjectModel.ObservableCollection<ChangeItem>();
                om.PrimaryView = new System.Collections.ObjectModel.ObservableCollection<ChangeItem>();
                itemTotal = 1;
            }
            // True when the whole result fits in one page, e.g. 10 per page and 7 items.
            hasMorePages = (ItemsPerPage >= itemTotal);
            // Ceiling division, e.g. 25 items at 10 per page gives 2 + 1 = 3 pages; ItemsPerPage
            // must be nonzero or this throws DivideByZeroException.
            SetValue(PageCountProperty, ((itemTotal / ItemsPerPage) 
                            + (((itemTotal % ItemsPerPage) 
                            > 0) 
                            ? 1 
                            : 0)));
        }
        
        /// <summary>
        /// Re-applies the current filter to the resolver without clearing pages or recomputing the
        /// page count.
        /// </summary>
        public void ReloadFolder() {
            Resolver.SetFilter(CurrentNode);
        }
        
        /// <summary>
        /// Clears the loaded and selected pages and resets the loading cursor so the next load
        /// starts from the first record.
        /// </summary>
        public void ResetPages() {
            FileSystemItem.Reset();
            // Outside an initialized sync view, items whose IsPinned is false are kept in
            // pendingAdds (without duplicates) so they can be shown again on the next page 0 or
            // active page.
            if ((FileSystemSyncView.IsInitialized == false)) {
                if ((pendingAdds == null)) {
                    pendingAdds = new System.Collections.ObjectModel.ObservableCollection<ChangeItem>();
                }
                else {
                    pendingAdds.Clear();
                }
                foreach (FileSystemItem cl in groups) {
                    System.Array.ForEach(cl.Items.Where(d => (d.IsPinned == false)).ToArray(), unpinned => {
                        if ((pendingAdds.Contains(unpinned) == false)) {
                            pendingAdds.Add(unpinned);
                        }
                    });
                    // Every item not kept in pendingAdds, which means the pinned ones, loses its
                    // Entry reference.
                    System.Array.ForEach(cl.Items.ToArray(), item => {
                        if ((pendingAdds.Contains(item) == false)) {
                            item.Entry = null;
                        }
                    });
                }
            }
            // endReached is reset so that GetLoadedItems and GetPages load again; currentPage is
            // dropped because its page is gone.
            groups.Clear();
            endReached = false;
            if ((selectedGroups != null)) {
                selectedGroups.Clear();
            }
            currentPage = null;
        }
        
        /// <summary>
        /// Indexes the Groups collection directly, so an index outside it throws.
        /// </summary>
        public IPageSource GetPage(int index) {
            return Groups[index];
        }
        
        /// <summary>
        /// Setting a page makes it current and tags it with the current PageSlot as its sort
        /// column.
        /// </summary>
        public FileSystemItem ActivePage {
            get {
                return currentPage;
            }
            set {
                currentPage = value;
                if ((value != null)) {
                    // Pending carried-over items are merged into the first page set here, once:
                    // pendingAdds is then nulled, so later pages and the page-0 merge in the
                    // loaders no longer see them.
                    if ((pendingAdds != null)) {
                        foreach (ChangeItem d in pendingAdds) {
                            if ((value.Items.Contains(d) == false)) {
                                value.Items.Add(d);
                            }
                        }
                        pendingAdds = null;
                    }
                    value.SortColumn = PageSlot;
                }
            }
        }
        
        public IPageSource SelectedPage {
            get {
                return currentPage;
            }
        }
        
        /// <summary>
        /// Passes the item's Entry to the resolver; an Entry that is not a CertificateEntry is
        /// passed as null.
        /// </summary>
        public void RemoveItem(ChangeItem item) {
            this.Resolver.RemoveFromEntitySet((item.Entry as CertificateEntry));
        }
        
        public void AddItem(ChangeItem item) {
            this.Resolver.AddToEntitySet((item.Entry as CertificateEntry));
        }
        
        /// <summary>
        /// Loads every remaining page, then returns all items of all pages; null means a query
        /// failed, an empty array means neither source is set.
        /// </summary>
        public IDocumentEntity[] GetLoadedItems() {
            if (((sourceItems == null) 
                        && (sourceExtras == null))) {
                return new IDocumentEntity[0];
            }
            System.Collections.Generic.List<ChangeItem> loadedItems = new System.Collections.Generic.List<ChangeItem>();
            bool success = true;
            // TryLoadNextPage returns false when no more pages follow; on a query failure it
            // returns true with success false, which ends the loop without setting endReached.
            while (((endReached == false) 
                        && (success == true))) {
                endReached = (TryLoadNextPage(out success) == false);
            }
            if ((success == true)) {
                foreach (FileSystemItem cl in groups) {
                    loadedItems.AddRange(cl.Items);
                }
                return loadedItems.ToArray();
            }
            return null;
        }
        
        /// <summary>
        /// Enumerates lazily, so it reflects the pages at the time of enumeration, not at the time
        /// the property is read.
        /// </summary>
        public IEnumerable<ChangeItem> PageItems {
            get {
                foreach (FileSystemItem page in groups)
                    foreach (ChangeItem item in page.Items)
                        yield return item;
            }
        }
        
        /// <summary>
        /// Same loop as GetLoadedItems but with TryLoadPage, so the returned pages may be shells
        /// whose items LoadPageItems has not filled yet.
        /// </summary>
        public IPageSource[] GetPages() {
            if (((sourceItems == null) 
                        && (sourceExtras == null))) {
                return new IPageSource[0];
            }
            System.Collections.Generic.List<IPageSource> pages = new System.Collections.Generic.List<IPageSource>();
            bool success = true;
            while (((endReached == false) 
                        && (success == true))) {
                endReached = (TryLoadPage(out success) == false);
            }
            if ((success == true)) {
                foreach (FileSystemItem cl in groups) {
                    pages.Add(cl);
                }
                return pages.ToArray();
            }
            return null;
        }
        
        /// <summary>
        /// Moves the window by PageOffset first and then returns LoadedPages; with a PageOffset of
        /// 0 nothing moves and the current pages are returned.
        /// </summary>
        public IPageSource[] GetLoadedPages() {
            if (((sourceItems == null) 
                        && (sourceExtras == null))) {
                return new IPageSource[0];
            }
            bool success;
            MovePagesSynchronized(this.PageOffset, out success);
            if ((success == true)) {
                System.Collections.Generic.List<IPageSource> pages = new System.Collections.Generic.List<IPageSource>();
                foreach (FileSystemItem cl in LoadedPages) {
                    pages.Add(cl);
                }
                return pages.ToArray();
            }
            return null;
        }
        
        /// <summary>
        /// Slides the window of selected pages forward (positive count) or back (negative) and
        /// returns how many pages it actually moved, negative when moving back.
        /// </summary>
        public int MovePages(int count, out bool success) {
            success = true;
            if ((count == 0)) {
                return 0;
            }
            int start;
            int i;
            if ((count > 0)) {
                // start is the index one past the last selected page, e.g. 2 when pages 0 and 1
                // are selected.
                start = GetNextIndex();
                while (((((start + count) > groups.Count) 
                            && (endReached == false)) 
                            && (success == true))) {
                    endReached = (TryLoadNextPage(out success) == false);
                }
                if ((success == false)) {
                    return 0;
                }
                // Near the end the move is cut to the pages that exist, e.g. start 3 with 4 loaded
                // pages and count 2 becomes count 1.
                if (((start + count) > groups.Count)) {
                    count = (groups.Count - start);
                }
                for (i = start; (i < (start + count)); i = (i + 1)) {
                    selectedGroups.Add(groups[i]);
                }
                // Trims from the front so that only the newly added pages stay selected; with
                // pages 0 and 1 selected and count 2, the window becomes pages 2 and 3.
                while (((count > 0) && (selectedGroups.Count > count))) {
                    selectedGroups.RemoveAt(0);
                }
                // If loading produced no pages at all, an empty page 0 is added and selected so
                // callers always have a page to show.
                if ((groups.Count == 0)) {
                    FileSystemItem om = new FileSystemItem();
                    om.PageCount = 0;
                    groups.Add(om);
                    om.Items = new System.Collections.ObjectModel.ObservableCollection<ChangeItem>();
                    om.PrimaryView = new System.Collections.ObjectModel.ObservableCollection<ChangeItem>();
                    selectedGroups.Add(om);
                }
                return count;
            }
            // Backward moves need at least one selected page; start is that first page's index,
            // and back is capped so the window never goes below page 0.
            int back = (0 - count);
            start = selectedGroups[0].PageCount;
            if ((back > start)) {
                back = start;
            }
            // Inserting each earlier page at position 0 while walking down keeps ascending order,
            // e.g. first page 4 and count -3 gives pages 1, 2, 3, 4, ...
            for (i = (start - 1); (i >= (start - back)); i = (i - 1)) {
                selectedGroups.Insert(0, groups[i]);
            }
            // Trims from the end to keepCount pages, so in that example with keepCount 2 the
            // window becomes pages 1 and 2, and -3 is returned.
            while ((selectedGroups.Count > keepCount)) {
                selectedGroups.RemoveAt(keepCount);
            }
            return (0 - back);
        }
        
        /// <summary>
        /// Same window logic as MovePages, but pages come from TryLoadPage as deferred shells and
        /// the forward selection update goes through LoadPageRange.
        /// </summary>
        public int MovePagesSynchronized(int count, out bool success) {
            success = true;
            if ((count == 0)) {
                return 0;
            }
            // Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
            if (!Dispatcher.CheckAccess()) {
                bool done = true;
                int moved = (int)Dispatcher.Invoke(new Func<int>(() => MovePagesSynchronized(count, out done)));
                success = done;
                return moved;
            }
            int start;
            int i;
            // Locks on this instance so two movements on the dispatcher thread cannot interleave
            // their reads and updates of groups and selectedGroups.
            lock (this) {
                if ((count > 0)) {
                    start = GetNextIndex();
                    while (((((start + count) > groups.Count) 
                                && (endReached == false)) 
                                && (success == true))) {
                        endReached = (TryLoadPage(out success) == false);
                    }
                    if ((success == false)) {
                        return 0;
                    }
                    if (((start + count) > groups.Count)) {
                        count = (groups.Count - start);
                    }
                    // count is already clamped to the loaded pages here, so the range passed on
                    // never goes past the end of groups.
                    LoadPageRange(start, count);
                    return count;
                }
                int back = (0 - count);
                start = selectedGroups[0].PageCount;
                if ((back > start)) {
                    back = start;
                }
                for (i = (start - 1); (i >= (start - back)); i = (i - 1)) {
                    selectedGroups.Insert(0, groups[i]);
                }
                while ((selectedGroups.Count > keepCount)) {
                    selectedGroups.RemoveAt(keepCount);
                }
                return (0 - back);
            }
        }
        
        /// <summary>
        /// Runs on the dispatcher thread; it also creates selectedGroups on first use, in which
        /// case the window starts at index 0.
        /// </summary>
        private int GetNextIndex() {
            if ((Dispatcher.CheckAccess() == false)) {
                return ((int)(Dispatcher.Invoke(new System.Func<int>(GetNextIndex), null)));
            }
            int start = 0;
            if ((selectedGroups == null)) {
                selectedGroups = new System.Collections.ObjectModel.ObservableCollection<FileSystemItem>();
            }
            else {
                if ((selectedGroups.Count > 0)) {
                    start = (selectedGroups[(selectedGroups.Count - 1)].PageCount + 1);
                }
            }
            return start;
        }
        
        /// <summary>
        /// Selects groups[start] through groups[start + count - 1], keeps only those pages, and
        /// adds an empty page 0 when nothing was loaded.
        /// </summary>
        private void LoadPageRange(int start, int count) {
            if ((Dispatcher.CheckAccess() == false)) {
                Dispatcher.Invoke(new Action<int, int>(LoadPageRange), new object[] {
                            start,
                            count});
                return;
            }
            for (int i = start; (i < (start + count)); i = (i + 1)) {
                selectedGroups.Add(groups[i]);
            }
            while (((count > 0) && (selectedGroups.Count > count))) {
                selectedGroups.RemoveAt(0);
            }
            if ((groups.Count == 0)) {
                FileSystemItem om = new FileSystemItem();
                om.PageCount = 0;
                groups.Add(om);
                om.Items = new System.Collections.ObjectModel.ObservableCollection<ChangeItem>();
                om.PrimaryView = new System.Collections.ObjectModel.ObservableCollection<ChangeItem>();
                selectedGroups.Add(om);
            }
        }
        
        /// <summary>
        /// Loads and fully builds up to pagePadding pages after the current cursor; returns true
        /// when more pages may follow and false at the end; on a query failure it returns true with
        /// success set to false.
        /// </summary>
        private bool TryLoadNextPage(out bool success) {
            success = true;
            bool canLoad;
            // Once the sync view is initialized a resolver is required; nothing loads once the
            // loaded page count equals PageCount.
            if (FileSystemSyncView.IsInitialized) {
                canLoad = (Resolver != null);
            }
            else {
                canLoad = true;
            }
            if (((canLoad == true) 
                        && (groups.Count != PageCount))) {
                GarreLix.FileSystem.Data.FileSystemVShellDB.CertificateRecord last = null;
                // With at least one page loaded, the query resumes after the last page's cursor
                // record; with none it starts from the beginning.
                if ((((groups != null) 
                            && (groups.Count <= 0)) 
                            == false)) {
                    last = groups[(groups.Count - 1)].SourceContext;
                }
                int pass;
                for (pass = 0; (pass < pagePadding); pass = (pass + 1)) {
                    var files = new System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.CertificateRecord>();
                    System.Collections.Generic.IEnumerable<CertificateEntry> found = Resolver.QueryItems(last, out success);
                    if ((success == false)) {
                        return true;
                    }
                    // Caps each page at ItemsPerPage records; an empty result means the end of the
                    // data.
                    found = found.Take(ItemsPerPage);
                    foreach (CertificateEntry t in found) {
                        files.Add(t);
                    }
                    if ((files.Count == 0)) {
                        return false;
                    }
                    FileSystemItem om = new FileSystemItem();
                    om.IsLoaded = true;
                    om.PageCount = groups.Count;
                    last = files[(files.Count - 1)];
                    om.SortColumn = PageSlot;
                    // The page's index is its position in groups, which MovePages and GetNextIndex
                    // later use as a page number.
                    om.SavedSortStates[PageSlot] = ((IsLoading) 
                                    ? (FileSystemItem.SortDirection.Ascending) 
                                    : (FileSystemItem.SortDirection.Descending));
                    om.ItemAdded = Query;
                    om.Owner = this;
                    // FirstItem and LastItem are new ChangeItems wrapping the boundary records,
                    // separate from the ChangeItems put into Items.
                    om.LastItem = CreateItem(last);
                    om.FirstItem = CreateItem(files[0]);
                    om.Items = new System.Collections.ObjectModel.ObservableCollection<ChangeItem>();
                    foreach (CertificateRecord fc in files) {
                        ChangeItem fo;
                        // Pinned records reuse their cached ChangeItem, updating its Entry to the
                        // fresh record, or create and cache one; unpinned records always get a new
                        // item.
                        if ((fc.IsPinned) 
                                    == true) {
                            if ((FileStreamViewModel.entriesByKey.TryGetValue(fc.Label.ToString(), out fo) 
                                        == true)) {
                                fo.Entry = fc;
                            }
                            else {
                                fo = CreateItem(fc);
                                FileStreamViewModel.entriesByKey.Add(fc.Label.ToString(), fo);
                            }
                        }
                        else {
                            fo = CreateItem(fc);
                        }
                        fo.page = om;
                        fo.Resolver = Resolver;
                        // Deleted items are still tied to the page and resolver, but are left out
                        // of the visible Items.
                        if ((fo.IsDeleted == false)) {
                            om.Items.Add(fo);
                        }
                    }
                    // Only the first page (index 0) also shows the carried-over items, skipping
                    // deleted ones and ones already present.
                    if ((((om.PageCount == 0) 
                                && (pendingAdds != null)) 
                                == true)) {
                        om.SecondaryView = pendingAdds;
                        foreach (ChangeItem pending in pendingAdds) {
                            if (((pending.IsDeleted == false) 
                                        && (om.Items.Contains(pending) == false))) {
                                om.Items.Add(pending);
                            }
                        }
                    }
                    groups.Add(om);
                    // The last record becomes this page's cursor, so the next call queries from
                    // after it.
                    om.SourceContext = last;
                    // A page with fewer records than batchSize is taken as the last one, which
                    // ends loading.
                    if ((files.Count < batchSize)) {
                        return false;
                    }
                }
                // Every early exit returns, so pass always equals pagePadding here; more pages are
                // reported only while fewer than lastPageCount pages are loaded.
                return ((pass == pagePadding) 
                            && (groups.Count < lastPageCount));
            }
            return false;
        }
        
        /// <summary>
        /// Like TryLoadNextPage, but it only records each page's query result and cursor;
        /// ChangeItems are created later by LoadPageItems.
        /// </summary>
        private bool TryLoadPage(out bool success) {
            success = true;
            bool canLoad;
            if (FileSystemSyncView.IsInitialized) {
                canLoad = (Resolver != null);
            }
            else {
                canLoad = true;
            }
            if (((canLoad == true) 
                        && (groups.Count != PageCount))) {
                CertificateRecord last = null;
                if ((((groups != null) 
                            && (groups.Count <= 0)) 
                            == false)) {
                    last = groups[(groups.Count - 1)].SourceContext;
                }
                int pass;
                for (pass = 0; (pass < pagePadding); pass = (pass + 1)) {
                    int loaded = 0;
                    // The page is created before the query; if the query fails or returns nothing
                    // it is dropped and never added to groups.
                    FileSystemItem om = CreatePage();
                    System.Collections.Generic.IEnumerable<CertificateEntry> found = Resolver.QueryItems(last, out success);
                    if ((success == false)) {
                        return true;
                    }
                    found = found.Take(ItemsPerPage);
                    if ((found.FirstOrDefault() == null)) {
                        return false;
                    }
                    // Take returns a deferred sequence, so SourceEntries is enumerated again here
                    // and later by LoadPageItems rather than stored as a list.
                    om.SourceEntries = found;
                    foreach (CertificateEntry fc in found) {
                        last = fc;
                        loaded = (loaded + 1);
                    }
                    // The page's index and its place in groups are assigned on the dispatcher
                    // thread, after the count of records is known.
                    InitializePage(om);
                    om.SourceContext = last;
                    if ((loaded < batchSize)) {
                        return false;
                    }
                }
                return ((pass == pagePadding) 
                            && (groups.Count < lastPageCount));
            }
            return false;
        }
        
        /// <summary>
        /// Creates the page on the dispatcher thread, blocking a caller on another thread until it
        /// is done.
        /// </summary>
        private FileSystemItem CreatePage() {
            if ((Dispatcher.CheckAccess() == false)) {
                return ((FileSystemItem)(Dispatcher.Invoke(new System.Func<FileSystemItem>(CreatePage), null)));
            }
            return new FileSystemItem();
        }
        
        /// <summary>
        /// Sets the page's index to the current groups count, then appends it, so the index matches
        /// its position in groups.
        /// </summary>
        private void InitializePage(FileSystemItem page) {
            if ((Dispatcher.CheckAccess() == false)) {
                Dispatcher.Invoke(new System.Action<FileSystemItem>(InitializePage), new object[] {
                            page});
                return;
            }
            page.PageCount = groups.Count;
            page.SortColumn = PageSlot;
            page.SavedSortStates[PageSlot] = ((IsLoading) 
                            ? (FileSystemItem.SortDirection.Ascending) 
                            : (FileSystemItem.SortDirection.Descending));
            page.ItemAdded = Query;
            page.Owner = this;
            page.Items = new System.Collections.ObjectModel.ObservableCollection<ChangeItem>();
            groups.Add(page);
        }
        
        /// <summary>
        /// Builds the ChangeItems of a page created by TryLoadPage; a page already marked loaded is
        /// left untouched.
        /// </summary>
        public void LoadPageItems(IPageSource page) {
            if ((page.IsLoaded == true)) {
                return;
            }
            var page2 = ((FileSystemItem)(page));
            // The page is flagged before the null check, so a page without source entries is never
            // tried again.
            page2.IsLoaded = true;
            var files = new System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.CertificateRecord>();
            if ((page2.SourceEntries == null)) {
                return;
            }
            foreach (CertificateEntry t in page2.SourceEntries) {
                files.Add(t);
            }
            foreach (CertificateRecord fc in files) {
                ChangeItem fo;
                if ((fc.IsPinned) == true) {
                    if ((FileStreamViewModel.entriesByKey.TryGetValue(fc.Label.ToString(), out fo) 
                                == true)) {
                        fo.Entry = fc;
                    }
                    else {
                        fo = CreateItem(fc);
                        FileStreamViewModel.entriesByKey.Add(fc.Label.ToString(), fo);
                    }
                }
                else {
                    fo = CreateItem(fc);
                }
                fo.page = page2;
                fo.Resolver = Resolver;
                if ((fo.IsDeleted == false)) {
                    page2.Items.Add(fo);
                }
            }
            // Unlike TryLoadNextPage, the boundary items here are the same objects as the first
            // and last visible items, and they are set before page 0's pending items are appended.
            if ((page2.Items.Count > 0)) {
                page2.FirstItem = page2.Items[0];
                page2.LastItem = page2.Items[(page2.Items.Count - 1)];
            }
            if (((page2.PageCount == 0) 
                        && (pendingAdds != null))) {
                page2.SecondaryView = pendingAdds;
                foreach (ChangeItem pending in pendingAdds) {
                    if (((pending.IsDeleted == false) 
                                && (page2.Items.Contains(pending) == false))) {
                        page2.Items.Add(pending);
                    }
                }
            }
        }
        
        /// <summary>
        /// Each call wraps the record in a new ChangeItem; callers that want reuse go through the
        /// label cache.
        /// </summary>
        public static ChangeItem CreateItem(GarreLix.FileSystem.Data.FileSystemVShellDB.CertificateRecord record) {
            return new ChangeItem(record);
        }
        
        /// <summary>
        /// Without a resolver the item is left untouched; with one, its Entry changes only when the
        /// label resolves, but the resolver is always assigned.
        /// </summary>
        public void BindItemByKey(ChangeItem item, string label) {
            FileStreamViewModel.EntryResolver resolver = this.Resolver;
            if ((resolver != null)) {
                var entry = resolver.FindEntry(label);
                if ((entry != null)) {
                    item.Entry = entry;
                }
                item.Resolver = resolver;
            }
        }
        
        /// <summary>
        /// Returns null when there is no resolver or the label does not resolve; otherwise returns
        /// the cached ChangeItem for that record, updating or creating it.
        /// </summary>
        public ChangeItem FindItemByKey(string label) {
            FileStreamViewModel.EntryResolver resolver = this.Resolver;
            if ((resolver == null)) {
                return null;
            }
            var entry = resolver.FindEntry(label);
            if ((entry != null)) {
                // The cache key comes from the resolved entry's Label, not from the label
                // argument.
                if ((FileStreamViewModel.entriesByKey.TryGetValue(entry.Label.ToString(), out var fo) 
                            == true)) {
                    fo.Entry = entry;
                }
                else {
                    fo = CreateItem(entry);
                    FileStreamViewModel.entriesByKey.Add(entry.Label.ToString(), fo);
                }
                fo.Resolver = resolver;
                return fo;
            }
            return null;
        }
        
        /// <summary>
        /// autoSave is ignored; the shared cache is emptied for every instance.
        /// </summary>
        public void ClearCache(bool autoSave) {
            FileStreamViewModel.entriesByKey.Clear();
        }
        
        /// <summary>
        /// The interface members below forward to the public members of this class.
        /// </summary>
        void IPagedDocument.Reload() {
            Refresh();
        }
        
        void IPagedDocument.SetAutoSave(bool autoSave) {
            ClearCache(autoSave);
        }
        
        FilterExpression IPagedDocument.Mode {
            get {
                return Filter;
            }
            set {
                Filter = value;
            }
        }
        
        /// <summary>
        /// Forwards to ChangeFolder, so each call also appends to the static SummaryText.
        /// </summary>
        string IPagedDocument.GetKeyFor(FilterExpression folder) {
            return ChangeFolder(folder);
        }
        
        IPageSource IPagedDocument.LastPage {
            get {
                return SelectedPage;
            }
        }
        
        IDocumentEntity[] IPagedDocument.GetDocuments() {
            return GetLoadedItems();
        }
        
        FileNode IPagedDocument.FindItem(string name) {
            return GetFilterNode(name);
        }
        
        void IPagedDocument.AddPage(IPageSource page) {
            LoadPageItems(page);
        }
        
        void IPagedDocument.LoadRecords(RecordBase[] records) {
            AddRecords(records);
        }
        
        IPageSource[] IPagedDocument.GetAllPages() {
            return GetPages();
        }
        
        /// <summary>
        /// Reads and writes ItemsPerPage, which the next refresh and loads use as the page size.
        /// </summary>
        int IPagedDocument.CurrentPageIndex {
            get {
                return ItemsPerPage;
            }
            set {
                ItemsPerPage = value;
            }
        }
        
        /// <summary>
        /// Maps to SearchText, which is stored on the resolver's FilterText.
        /// </summary>
        string IPagedDocument.Title {
            get {
                return SearchText;
            }
            set {
                SearchText = value;
            }
        }
        
        /// <summary>
        /// Base for resolvers that can map a label to a record, on top of the IQueryCopy contract.
        /// </summary>
        public abstract class EntryResolver : IQueryCopy {
            
            /// <summary>
            /// Key and NameKey both return the same constant string.
            /// </summary>
            public override string Key {
                get {
                    return "_489315837";
                }
            }
            
            public override string NameKey {
                get {
                    return "_489315837";
                }
            }

            /// <summary>
            /// Implementations return the record for a label or null; BindItemByKey and
            /// FindItemByKey rely on null meaning not found.
            /// </summary>
            public abstract GarreLix.FileSystem.Data.FileSystemVShellDB.CertificateRecord FindEntry(string label);
        }
        
        /// <summary>
        /// Query rule that adds no filter text of its own and forwards node-based clause building
        /// to the node's referenced query.
        /// </summary>
        public class NullTextRule : IQueryCopy {
            
            private FileNode[] requestedNames = null;
            
            public NullTextRule(FileNode[] nodes) {
                requestedNames = nodes;
            }
            
            public override string Key {
                get {
                    return "_489315837";
                }
            }
            
            public override string NameKey {
                get {
                    return "_489315837";
                }
            }

            public override FilterExpression CreateFilter() {
                return null;
            }
            
            /// <summary>
            /// The copy shares the same node array and takes over ParameterExpr.
            /// </summary>
            public override IQueryCopy Clone() {
                return new FileStreamViewModel.NullTextRule(this.requestedNames) {
                    ParameterExpr = this.ParameterExpr};
            }
            
            /// <summary>
            /// Contributes nothing: it reports an empty, successful clause and only advances index
            /// by one.
            /// </summary>
            public override string BuildFilterClause(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, string Name, ref int index, ref bool hasClause, out bool isEmpty, out bool success) {
                success = true;
                isEmpty = true;
                index = (index + 1);
                return "";
            }
            
            /// <summary>
            /// Advances index by one here, and the delegated call on the referenced node may
            /// advance it further.
            /// </summary>
            public override string BuildFilterClause(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, FileNode node, ref int index, ref bool hasClause, out bool isEmpty, out bool success) {
                index = (index + 1);
                return node.Reference.Query.BuildFilterClause(item, node.Reference, ref index, ref hasClause, out isEmpty, out success);
            }
            
            public override string BuildFilterClause(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, FileNode node, bool Prefix, ref int index, ref bool hasClause, out bool isEmpty, out bool success) {
                index = (index + 1);
                return node.Reference.Query.BuildFilterClause(item, node.Reference, Prefix, ref index, ref hasClause, out isEmpty, out success);
            }
        }
        
        public abstract partial class FileQueryBase<ItemType> : FileStreamViewModel.EntryResolver where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.CertificateEntry {
            
            /// <summary>
            /// When Source is an IQueryable or a List, CanModify reports true.
            /// </summary>
            public System.Collections.Generic.IEnumerable<ItemType> Source = null;
            
            protected System.Linq.Expressions.ParameterExpression parameter = null;
            
            protected FilterExpression FilterKey = null;
            
            protected FilterExpression LastFilterKey = null;
            
            protected System.Linq.Expressions.Expression<System.Func<ItemType, bool>> FilterExpression = null;
            
            protected System.Func<ItemType, bool> FilterPredicate = null;
            
            /// <summary>
            /// These static fields, like all statics in a generic class, are separate for each
            /// ItemType.
            /// </summary>
            private static System.Func<ItemType, ItemType> lastPredicate;

            private static System.Func<ItemType, ItemType> lastCompiled;

            /// <summary>
            /// Implementations return the records after lastItem (from the start when it is null)
            /// and set success to false on failure.
            /// </summary>
            public abstract System.Collections.Generic.IEnumerable<ItemType> QueryItems(GarreLix.FileSystem.Data.FileSystemVShellDB.CertificateRecord lastItem, out bool success);
            
            public string FilterText = "";
            
            public FileQueryBase() {
            }
            
            public bool CanModify {
                get {
                    return ((Source is System.Linq.IQueryable<ItemType>) 
                                || (Source is System.Collections.Generic.List<ItemType>));
                }
            }
            
            /// <summary>
            /// Each call returns a new VideoFilter; BuildPredicate relies on getting a fresh
            /// instance to compare with MatchFilter's result.
            /// </summary>
            public override FilterExpression CreateFilter() {
                return new VideoFilter();
            }
            
            /// <summary>
            /// Builds or reuses a compiled filter that keys off lastItem; with a null lastItem it
            /// reports success with no expression and no predicate.
            /// </summary>
            protected virtual void BuildPredicate(GarreLix.FileSystem.Data.FileSystemVShellDB.CertificateRecord lastItem, string[] Keys, System.Linq.Expressions.ParameterExpression d, out System.Linq.Expressions.Expression<System.Func<ItemType, bool>> expression, out System.Func<ItemType, bool> predicate, out bool success) {
                success = true;
                expression = null;
                predicate = null;
                if ((lastItem != null)) {
                    string str2 = BuildKeyString(lastItem, Keys, out success);
                    if ((success == false)) {
                        return;
                    }
                    // Example: a label "A" and key string "x" give the cache key "A_(x)".
                    string cachekey = (lastItem.Label + ("_(" 
                                + (str2 + ")")));
                    System.Collections.ArrayList cachedvalues;
                    // The cache entry is rebuilt when missing or when it was compiled for a
                    // different ParameterExpression instance (reference comparison).
                    if (((FileStreamViewModel.FileQueryBase<ItemType>.NameCache.TryGetValue(cachekey, out cachedvalues) 
                                == false) 
                                || ((((System.Linq.Expressions.ParameterExpression)(cachedvalues[2])) != d) 
                                == true))) {
                        FilterExpression r = CreateFilter();
                        FilterExpression fr = MatchFilter(r, str2);
                        // Only when MatchFilter returns the same filter instance it was given is a
                        // predicate built; otherwise both outputs stay null while success stays
                        // true.
                        if (((fr != null) 
                                    && (r == fr))) {
                            // The lastItem instance is baked into the expression as a constant, so
                            // a later call with a different record of the same label and key
                            // string reuses this first record.
                            System.Linq.Expressions.ConstantExpression fc = System.Linq.Expressions.Expression.Constant(lastItem);
                            string value;
                            System.Linq.Expressions.Expression ase = fr.ToExpression(d, fc, false, out value);
                            expression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(ase, new System.Linq.Expressions.ParameterExpression[] {
                                        d});
                            predicate = expression.Compile();
                            // Cache slots are fixed: 0 holds the expression, 1 the compiled
                            // predicate, 2 the parameter it was built with.
                            if ((cachedvalues == null)) {
                                cachedvalues = new System.Collections.ArrayList();
                                cachedvalues.Add(expression);
                                cachedvalues.Add(predicate);
                                cachedvalues.Add(d);
                                FileStreamViewModel.FileQueryBase<ItemType>.NameCache.Add(cachekey, cachedvalues);
                            }
                            else {
                                cachedvalues[0] = expression;
                                cachedvalues[1] = predicate;
                                cachedvalues[2] = d;
                            }
                        }
                    }
                    else {
                        // On a cache hit the stored expression and predicate are returned without
                        // compiling again.
                        expression = (cachedvalues[0] as System.Linq.Expressions.Expression<System.Func<ItemType, bool>>);
                        predicate = (cachedvalues[1] as System.Func<ItemType, bool>);
                    }
                }
            }
        }
    }
}
