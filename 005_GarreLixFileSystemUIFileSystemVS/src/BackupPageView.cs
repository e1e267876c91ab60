/*
 * Serves backup records as a paged, filterable document for a WPF view, working on ItemEntry
 * records when FileSystemSyncView.IsInitialized is true and on EntryChangeArgs records otherwise.
 * LoadBackupColumns builds column nodes, and each node pairs a DataSource with an AppendResult
 * sort appender. The DataSource orders the records, adds secondary sort keys and keeps a key
 * filter built from the previous page's last record, so each page read starts after the one before
 * it. Filter criteria text is parsed into a BackupConditionGroup and assigned to Mode, which
 * reloads: pages are dropped, matching records are counted and PageCount is set. Pages are then
 * fetched in batches of pagesPerFetch and shown through a sliding window of visible pages. New and
 * deleted items wait in collections until CommitChanges, and a static nodeCache shares one
 * NodeUpdate per record key across loads.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    using System;
    using System.Collections;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Data.Linq;
    using System.Globalization;
    using System.Linq;
    using System.Linq.Expressions;
    using Expression = System.Linq.Expressions.Expression;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using System.Windows.Threading;
    
    
    /// <summary>
    /// Implements IPagedDocument as a DependencyObject, so its dependency properties may only be
    /// touched on the dispatcher thread; a few getters and page helpers marshal their own calls.
    /// Nearly every data operation tests FileSystemSyncView.IsInitialized and uses
    /// BackupRecordSource when it is true and FileRecordSource when it is false. Items are cast
    /// with as to the record type of the current setting, so they are written back through the
    /// source they were read from only while that flag keeps the value it had when the pages were
    /// loaded.
    /// </summary>
    public class BackupPageView : DependencyObject, IPagedDocument {
        
        /// <summary>
        /// Every loaded page, in load order. The loaders set each page's PageCount to pages.Count
        /// just before appending it, so a page's PageCount equals its index in this list; the
        /// scroll methods and CanUndo/CanRedo depend on that equality.
        /// </summary>
        private ObservableCollection<FileIdItem> pages;
        
        /// <summary>
        /// The window of pages currently shown, holding consecutive entries of pages.
        /// GetNextPageIndex creates it when it is null, and the scroll methods trim it after each
        /// move. Setting VisiblePages to null makes the next forward scroll start again from page
        /// 0.
        /// </summary>
        private ObservableCollection<FileIdItem> visiblePages;
        
        public static readonly DependencyProperty SystemNameProperty = DependencyProperty.Register("SystemName", typeof(string), typeof(BackupPageView), new UIPropertyMetadata(null));
        
        /// <summary>
        /// Gets and sets pageSize, the number of records per page. Reload divides the record count
        /// by this value, and the page loaders Take this many records for each page, so it must be
        /// greater than zero before Reload runs.
        /// </summary>
        public int CurrentPageIndex {
            get {
                return pageSize;
            }
            set {
                pageSize = value;
            }
        }
        
        /// <summary>
        /// Target length of the visible window. GetVisiblePages and AllItems move forward by this
        /// many pages, and a backward scroll trims the window back to visiblePageCount entries.
        /// </summary>
        public int VisiblePageCount {
            get {
                return visiblePageCount;
            }
            set {
                visiblePageCount = value;
            }
        }
        
        /// <summary>
        /// Number of pages LoadNextPages or FetchNextPages builds in one call before returning.
        /// With the defaults, one call reads up to 3 pages of 10 records, so up to 30 records.
        /// </summary>
        public int PagesPerFetch {
            get {
                return pagesPerFetch;
            }
            set {
                pagesPerFetch = value;
            }
        }
        
        public string SystemName {
            get {
                return ((string)(GetValue(SystemNameProperty)));
            }
            set {
                SetValue(SystemNameProperty, value);
            }
        }
        
        public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(BackupPageView), new UIPropertyMetadata(null));
        
        public string Name {
            get {
                return ((string)(GetValue(NameProperty)));
            }
            set {
                SetValue(NameProperty, value);
            }
        }
        
        public static readonly DependencyProperty EntityNameProperty = DependencyProperty.Register("EntityName", typeof(string), typeof(BackupPageView), new UIPropertyMetadata(null));
        
        /// <summary>
        /// Reads the dependency property through Dispatcher.Invoke when called from another thread,
        /// because GetValue on a DependencyObject throws off its owning thread. The setter does not
        /// marshal, so it must be called on the dispatcher thread.
        /// </summary>
        public string EntityName {
            get {
                DispatcherOperationCallback run = delegate (object v) {
                    return ((string)(GetValue(EntityNameProperty)));
                };
                if (!this.Dispatcher.CheckAccess()) {
                    return ((string)(this.Dispatcher.Invoke(run, new object[] {
                                null})));
                }
                else {
                    return ((string)(run(null)));
                }
            }
            set {
                SetValue(EntityNameProperty, value);
            }
        }
        
        /// <summary>
        /// Weak references let observers be collected without unregistering. NotifyItemsUpdated
        /// walks this list and skips targets that are gone or are not PageHost instances.
        /// </summary>
        public List<WeakReference> Observers {
            get {
                return observers;
            }
            set {
            }
        }
        
        /// <summary>
        /// Number of records matching the current filter, as counted by the last Reload; it stays 0
        /// until Reload runs.
        /// </summary>
        public int ItemCount {
            get {
                return itemCount;
            }
        }
        
        /// <summary>
        /// The change callback writes each new value back through the PageCount setter, so the
        /// pageCount field follows even when Reload calls SetValue directly. The setter's equality
        /// test stops this from looping: the property already holds the value, so only the field is
        /// written.
        /// </summary>
        public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(BackupPageView), new UIPropertyMetadata(0, new PropertyChangedCallback(delegate (DependencyObject o, DependencyPropertyChangedEventArgs e) {
                    
                        ((BackupPageView)(o)).PageCount = ((int)(e.NewValue));
                    })));
        
        /// <summary>
        /// The getter marshals to the dispatcher in the same way as EntityName, so worker threads
        /// can read it. The setter calls SetValue only when the value differs, but it writes the
        /// pageCount field in every case.
        /// </summary>
        public int PageCount {
            get {
                DispatcherOperationCallback run = delegate (object v) {
                    return ((int)(GetValue(PageCountProperty)));
                };
                if (!this.Dispatcher.CheckAccess()) {
                    return ((int)(this.Dispatcher.Invoke(run, new object[] {
                                    null})));
                }
                else {
                    return ((int)(run(null)));
                }
            }
            set {
                if ((PageCount != value)) {
                    SetValue(PageCountProperty, value);
                }
                pageCount = value;
            }
        }
        
        public static readonly DependencyProperty IsAscendingProperty = DependencyProperty.Register("IsAscending", typeof(bool), typeof(BackupPageView), new UIPropertyMetadata(true));
        
        /// <summary>
        /// Defaults to true. Page creation reads it to set the sort direction stored for the
        /// RootIndex slot of each new page.
        /// </summary>
        public bool IsAscending {
            get {
                return ((bool)(GetValue(IsAscendingProperty)));
            }
            set {
            }
        }
        
        /// <summary>
        /// Records per page, exposed through CurrentPageIndex and compared with the size of each
        /// page read to detect the last page.
        /// </summary>
        private int pageSize = 10;
        
        private int visiblePageCount = 3;
        
        private int pagesPerFetch = 3;
        
        /// <summary>
        /// Observer list returned by Observers; entries are added by code outside this class and
        /// are never removed here.
        /// </summary>
        private List<WeakReference> observers = new List<WeakReference>();
        
        private int itemCount = 0;
        
        /// <summary>
        /// Plain copy of PageCount that can be read without the dispatcher. The page loaders
        /// compare pages.Count with it to decide whether another batch may follow.
        /// </summary>
        private int pageCount = 0;
        
        /// <summary>
        /// Built by LoadBackupColumns, which SortedItems calls the first time it is read. Entry 0
        /// is the BackupDate node and entry 1 the VersionInfo node, and the two filter criteria
        /// bind to these entries, so the columns must exist before either filter property is first
        /// read.
        /// </summary>
        private List<FileNode> columns = null;
        
        /// <summary>
        /// Selected column node. When it is null, the record sources come from the highest-priority
        /// column and RootIndex is 0.
        /// </summary>
        private FileNode currentItem = null;
        
        /// <summary>
        /// Copied to every page created by LoadNextPages or AddPage(FileIdItem).
        /// </summary>
        public PasteHandler PasteHandler = null;
        
        /// <summary>
        /// Created on first read of BackupDateFilter; the field is read directly only after the
        /// property has made it.
        /// </summary>
        private FilterCriterion backupDateFilter = null;
        
        private FilterCriterion versionInfoFilter = null;
        
        private FilterCriterion[] slots = null;
        
        /// <summary>
        /// When set, these replace the default data context collections as the Source of the record
        /// sources. While both are null, GetDocuments, GetAllPages and GetVisiblePages return empty
        /// arrays without loading anything.
        /// </summary>
        private IEnumerable<EntryChangeArgs> fileRecords = null;
        
        private IEnumerable<Data.FileSystemVShellDB.ItemEntry> backupRecords = null;
        
        /// <summary>
        /// New items not yet committed. Before a parent page exists they gather here; the first
        /// loaded page 0 then adopts this same collection as its AddedItems, and assigning
        /// ParentPage moves them into that page's Items and drops this reference.
        /// </summary>
        private ObservableCollection<NodeUpdate> pendingItems = null;
        
        /// <summary>
        /// Items passed to MarkForDeletion. CommitChanges queues their removal, and DiscardChanges
        /// clears their IsDeleted flag; both set this field back to null afterwards.
        /// </summary>
        private ObservableCollection<NodeUpdate> deletedItems = null;
        
        public static readonly RoutedCommand RefreshCommand = new RoutedCommand("RefreshCommand", typeof(BackupPageView));
        
        public static readonly RoutedCommand NextPageCommand = new RoutedCommand("NextPageCommand", typeof(BackupPageView));
        
        public static readonly RoutedCommand PreviousPageCommand = new RoutedCommand("PreviousPageCommand", typeof(BackupPageView));
        
        public static readonly RoutedCommand ClearFilterCommand = new RoutedCommand("ClearFilterCommand", typeof(BackupPageView));
        
        public static readonly RoutedCommand ApplyFilterCommand = new RoutedCommand("ApplyFilterCommand", typeof(BackupPageView));
        
        /// <summary>
        /// Backing field of Mode. Writing Mode, rather than this field, is what triggers a reload.
        /// </summary>
        public FilterExpression CurrentFilter = null;
        
        /// <summary>
        /// Set by Reload when every record fits on one page. FlatColumnPaths then builds display
        /// names from the accumulated group prefix instead of the source's Path.
        /// </summary>
        private bool singlePage = false;
        
        private FileIdItem parentPage = null;
        
        /// <summary>
        /// Static, so it is shared by every BackupPageView instance. It maps a record key string to
        /// the NodeUpdate wrapping that record, so pinned records keep one node across reloads and
        /// page loads. Within this class it is emptied by SetAutoSave.
        /// </summary>
        private static Dictionary<string, NodeUpdate> nodeCache = new Dictionary<string, NodeUpdate>();
        
        /// <summary>
        /// Sets the names and starts with an empty page list, calling the static FileIdItem.Reset
        /// as ResetPages does. The columns, the record sources and the page count are not ready
        /// until SortedItems or LoadBackupColumns and then Reload have run.
        /// </summary>
        public BackupPageView() {
            this.SystemName = "FileSys";
            this.Name = ("FileBackup " + GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.Table);
            this.EntityName = "FileBackup";
            FileIdItem.Reset();
            this.pages = new ObservableCollection<FileIdItem>();
        }
        
        /// <summary>
        /// Rebuilds columns for whichever record type is active. A BackupID node with priority 0 is
        /// created but kept only in keyColumns: the date and version sources name "BackupID" as
        /// their key, and the projected sources receive the node itself as their key column for
        /// paging. When FileSystemSyncView is initialized, three link-column nodes with priorities
        /// 5 to 7 follow, plus a CurrentTable node with priority 8 when withCurrentTable is true;
        /// otherwise only the date and version nodes are built.
        /// </summary>
        public void LoadBackupColumns(bool withCurrentTable = false) {
            this.columns = new List<FileNode>();
            List<FileNode> keyColumns = new List<FileNode>();
            FileNode item;
            if (FileSystemSyncView.IsInitialized) {
                // An empty key-name array means the BackupID source appends no extra key columns
                // and pages only on its own order.
                item = new FileNode(new NameOrderedSource<Data.FileSystemVShellDB.ItemEntry>(new string[0]), new BackupIdColumn<Data.FileSystemVShellDB.ItemEntry>(false, false, false), 0);
                keyColumns.Add(item);
                // The date node comes first, so columns[0] is the node that BackupDateFilter binds
                // to; its source names BackupID as a tie-breaking key.
                item = new FileNode(new DateOrderedSource<Data.FileSystemVShellDB.ItemEntry>(new string[] {
                                    "BackupID"}), new BackupDateColumn<Data.FileSystemVShellDB.ItemEntry>(false, false, true), 3);
                this.columns.Add(item);
                // The version node is columns[1], bound by VersionInfoFilter.
                item = new FileNode(new VersionOrderedSource<Data.FileSystemVShellDB.ItemEntry>(new string[] {
                                    "BackupID"}), new VersionInfoColumn<Data.FileSystemVShellDB.ItemEntry>(false, false, true), 4);
                this.columns.Add(item);
                // Each projected source gets the BackupID node as its key column, so pages of a
                // link column are still keyed by BackupID after ordering through the link.
                this.columns.Add(new FileNode(new ProjectedSourceA<Data.FileSystemVShellDB.ItemEntry>(keyColumns.ToArray()), new FileBackupStoreRefColumn<Data.FileSystemVShellDB.ItemEntry>(false, false, false), 5));
                this.columns.Add(new FileNode(new ProjectedSourceB<Data.FileSystemVShellDB.ItemEntry>(keyColumns.ToArray()), new FileNodeFileIdColumn<Data.FileSystemVShellDB.ItemEntry>(false, false, false), 6));
                this.columns.Add(new FileNode(new ProjectedSourceC<Data.FileSystemVShellDB.ItemEntry>(keyColumns.ToArray()), new FileNodeSavedFileIdColumn<Data.FileSystemVShellDB.ItemEntry>(true, false, false), 7));
                // The CurrentTable node uses NullDataSource, which produces no member text of its
                // own and forwards node lookups to the linked node.
                if (withCurrentTable) {
                    this.columns.Add(new FileNode(new NullDataSource(keyColumns.ToArray()), new CurrentTableColumn<Data.FileSystemVShellDB.ItemEntry>(), 8));
                }
            }
            else {
                // In the EntryChangeArgs mode the same three base nodes are built with the same
                // priorities, but no link columns are added.
                item = new FileNode(new NameOrderedSource<EntryChangeArgs>(new string[0]), new BackupIdColumn<EntryChangeArgs>(false, false, false), 0);
                keyColumns.Add(item);
                item = new FileNode(new DateOrderedSource<EntryChangeArgs>(new string[] {
                                    "BackupID"}), new BackupDateColumn<EntryChangeArgs>(false, false, true), 3);
                this.columns.Add(item);
                item = new FileNode(new VersionOrderedSource<EntryChangeArgs>(new string[] {
                                    "BackupID"}), new VersionInfoColumn<EntryChangeArgs>(false, false, true), 4);
                this.columns.Add(item);
            }
        }
        
        /// <summary>
        /// Created on first read and bound to columns[0], the BackupDate node, with range operators
        /// and the DateTime data type. Its ValueChanged callback is OnFilterValueChanged, which
        /// checks the entered text before the filter is rebuilt.
        /// </summary>
        public FilterCriterion BackupDateFilter {
            get {
                if ((this.backupDateFilter == null)) {
                    this.backupDateFilter = new FilterCriterion(this, "BackupDate", QueryParser.GetResourceString("__197663716", "BackupDate"), this.columns[0]);
                    this.backupDateFilter.DataType = "DateTime";
                    this.backupDateFilter.ValueChanged = new Action<FilterCriterion>(this.OnFilterValueChanged);
                    this.backupDateFilter.Rules = QueryParser.rangeOperators;
                }
                return this.backupDateFilter;
            }
        }
        
        /// <summary>
        /// Created on first read and bound to columns[1], the VersionInfo node, with text
        /// operators. Its changes go to OnFilterValueChanged, which rebuilds the filter without
        /// checking the text.
        /// </summary>
        public FilterCriterion VersionInfoFilter {
            get {
                if ((this.versionInfoFilter == null)) {
                    this.versionInfoFilter = new FilterCriterion(this, "VersionInfo", QueryParser.GetResourceString("_932990359", "VersionInfo"), this.columns[1]);
                    this.versionInfoFilter.DataType = "String";
                    this.versionInfoFilter.ValueChanged = new Action<FilterCriterion>(this.OnFilterValueChanged);
                    this.versionInfoFilter.Rules = QueryParser.textOperators;
                }
                return this.versionInfoFilter;
            }
        }
        
        /// <summary>
        /// Reports true in every state, independent of HasPendingChanges and HasPendingDeletes.
        /// </summary>
        public bool IsDirty {
            get {
                return true;
            }
        }
        
        /// <summary>
        /// The two criteria in a fixed order, date first. The array is built on first read, which
        /// also creates both criteria.
        /// </summary>
        public FilterCriterion[] Slots {
            get {
                if ((this.slots == null)) {
                    this.slots = new FilterCriterion[] {
                            this.BackupDateFilter,
                            this.VersionInfoFilter};
                }
                return this.slots;
            }
        }
        
        /// <summary>
        /// Called at the end of UpdateFilter and Flush, once the new filter has been applied and
        /// the pages reloaded.
        /// </summary>
        private Action changed;
        
        public Action Changed {
            get => this.changed;
            set => this.changed = value;
        }
        
        /// <summary>
        /// Joins the FilterExpression text of each active, non-empty criterion with " &amp;&amp; "
        /// and parses the result with a fresh BackupConditionGroup. Only when every token parses,
        /// parsing ends back at the group and the group is active does the group become Mode, which
        /// reloads. A parse failure leaves Mode unchanged, and text made only of blanks clears
        /// Mode. Changed is called in every case when it is set.
        /// </summary>
        private void UpdateFilter() {
            string text = "";
            // The first test reads the property so the criterion is created on demand; the second
            // can then use the field safely.
            if ((this.BackupDateFilter.IsActive && (this.backupDateFilter.IsEmpty == false))) {
                text = (text 
                            + (this.backupDateFilter.FilterExpression + " && "));
            }
            if ((this.VersionInfoFilter.IsActive && (this.versionInfoFilter.IsEmpty == false))) {
                text = (text 
                            + (this.versionInfoFilter.FilterExpression + " && "));
            }
            if (!string.IsNullOrWhiteSpace(text)) {
                // Removes the trailing joiner, e.g. "A && B && " becomes "A && B", by trimming any
                // trailing spaces and ampersands.
                text = text.TrimEnd(" &".ToCharArray());
                BackupConditionGroup group = new BackupConditionGroup();
                FilterExpression current = group;
                List<QueryToken> tokens = new List<QueryToken>();
                List<QueryToken> parsed = null;
                QueryToken root = new RootToken();
                int pos = 0;
                int skip = 0;
                // Moves pos past the leading span that SkipWhitespace reports through skip, so
                // parsing starts at the first token.
                QueryParser.SkipWhitespace(0, text, null, true, ref skip);
                pos = (pos + skip);
                // QueryToken.Mode is static, so switching to Strict here also affects every later
                // parse until something sets it again.
                QueryToken.Mode = QueryToken.ParseMode.Strict;
                int next;
                bool failed = false;
                // Each pass lets the current expression parse one token run at pos. On success its
                // tokens are kept and parsing continues with the Successor of the first token; a
                // failure discards the group and ends the loop.
                while (((pos < text.Length) 
                            && (failed == false)) 
                            && (current != null)) {
                    if (current.ParseToken(pos, text, root, out skip, out parsed, out next)) {
                        tokens.AddRange(parsed);
                        // The next parse starts at the last token's Offset plus the returned skip,
                        // e.g. Offset 12 and skip 2 give position 14.
                        pos = (parsed[(parsed.Count - 1)].Offset + skip);
                        current = (failed ? null : parsed[0].Successor);
                    }
                    else {
                        failed = true;
                        group = null;
                    }
                }
                // The result is accepted only when no token failed, parsing returned to the group
                // itself and the group reports IsActive.
                if ((((group != null) 
                            && (current == group)) 
                            && group.IsActive)) {
                    // The previous filter's entry is removed from the static filter cache of the
                    // active record type before the new group replaces it, so the cache does not
                    // keep the old group as a key.
                    if ((this.Mode != null)) {
                        if ((FileSystemSyncView.IsInitialized == false)) {
                            this.FileRecordSource.RemoveCachedFilter(this.Mode);
                        }
                        else {
                            this.BackupRecordSource.RemoveCachedFilter(this.Mode);
                        }
                    }
                    this.Mode = group;
                }
            }
            else {
                // No active, non-empty criterion remains: the filter is removed, which reloads the
                // pages unfiltered and clears Title.
                this.Mode = null;
            }
            if ((this.Changed != null)) {
                this.Changed();
            }
        }
        
        /// <summary>
        /// Resets both criteria to an empty, active state with no rule. The eight writes happen
        /// between setting and clearing the static FilterCriterion.SuppressNotifications flag. Mode
        /// is then cleared once, which reloads everything without a filter, and Changed is called.
        /// </summary>
        public void Flush() {
            FilterCriterion.SuppressNotifications = true;
            this.BackupDateFilter.FilterValue = "";
            this.backupDateFilter.SelectedRule = null;
            this.backupDateFilter.IsActive = true;
            this.backupDateFilter.IsEmpty = true;
            this.VersionInfoFilter.FilterValue = "";
            this.versionInfoFilter.SelectedRule = null;
            this.versionInfoFilter.IsActive = true;
            this.versionInfoFilter.IsEmpty = true;
            FilterCriterion.SuppressNotifications = false;
            this.Mode = null;
            if ((this.Changed != null)) {
                this.Changed();
            }
        }
        
        /// <summary>
        /// Checks a criterion after its value changes. For the date criterion with no rule or a
        /// non-range rule, the value must be blank or parse as one DateTime. With a range rule it
        /// must be blank or exactly two comma-separated parts that both parse. The version
        /// criterion is not checked and rebuilds the filter on every change.
        /// </summary>
        private void OnFilterValueChanged(FilterCriterion criterion) {
            if ((criterion == this.backupDateFilter)) {
                DateTime value;
                if (((criterion.SelectedRule == null) 
                            || !criterion.SelectedRule.OperatorName.Contains("range"))) {
                    this.backupDateFilter.IsActive = (string.IsNullOrWhiteSpace(this.backupDateFilter.FilterValue) || DateTime.TryParse(this.backupDateFilter.FilterValue, out value));
                }
                else if (!string.IsNullOrWhiteSpace(this.backupDateFilter.FilterValue)) {
                    string[] list = this.backupDateFilter.FilterValue.Split(',');
                    // Any number of parts other than two marks the criterion inactive, e.g. a
                    // value with three commas splits into 4 parts and is rejected.
                    if ((list.Length != 2)) {
                        this.backupDateFilter.IsActive = false;
                    }
                    else {
                        bool failed = false;
                        // Stops at the first part that does not parse, so failed reports that
                        // part.
                        foreach (string s in list) {
                            failed = (DateTime.TryParse(s, out value) == false);
                            if (failed) {
                                break;
                            }
                        }
                        this.backupDateFilter.IsActive = (failed == false);
                    }
                }
                else {
                    // A blank range value counts as valid, like an empty criterion.
                    this.backupDateFilter.IsActive = true;
                }
                // Invalid input shows the resource error text in Display, and valid input clears
                // it.
                this.backupDateFilter.Display = (this.backupDateFilter.IsActive ? null : GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.QueryValueErrorMsgWord);
                // The filter is rebuilt only when the value is valid or the criterion is empty, so
                // an invalid date leaves the previously applied filter in force.
                if (((criterion.IsActive == true) 
                            || (criterion.IsEmpty == true))) {
                    this.UpdateFilter();
                }
            }
            else {
                // Any other criterion is ignored; only the version criterion rebuilds here.
                if ((criterion == this.versionInfoFilter)) {
                    this.UpdateFilter();
                }
            }
        }
        
        public void Reload5() {
        }
        
        public void Detach() {
        }
        
        /// <summary>
        /// Overrides the Source given to FileRecordSource; null falls back to
        /// FileSystemSyncView.DataContext.Changes.
        /// </summary>
        public IEnumerable<EntryChangeArgs> FileRecords {
            get {
                return this.fileRecords;
            }
            set {
                this.fileRecords = value;
            }
        }
        
        /// <summary>
        /// Overrides the Source given to BackupRecordSource; null falls back to the data context's
        /// Entries.
        /// </summary>
        public IEnumerable<Data.FileSystemVShellDB.ItemEntry> BackupRecords {
            get {
                return this.backupRecords;
            }
            set {
                this.backupRecords = value;
            }
        }
        
        /// <summary>
        /// Prepares the item and queues its record once through the active source's InsertOnSubmit.
        /// IsHidden is set after queuing, so an item whose IsHidden is already set is skipped; this
        /// is what stops the same item being queued twice when it sits in two collections. The
        /// record is cast with as to the record type of the current setting.
        /// </summary>
        private void QueueInsert(NodeUpdate item) {
            item.PrepareInsert();
            if ((item.IsHidden == false)) {
                if ((FileSystemSyncView.IsInitialized == false)) {
                    this.FileRecordSource.InsertOnSubmit((item.Record as EntryChangeArgs));
                }
                else {
                    this.BackupRecordSource.InsertOnSubmit((item.Record as Data.FileSystemVShellDB.ItemEntry));
                }
                item.IsHidden = true;
                item.State = ContentMode.Compact;
            }
        }
        
        /// <summary>
        /// Returns at once unless the active source is writable, meaning a queryable or a List. It
        /// then queues inserts for every page's AddedItems and for pendingItems, queues removals
        /// for deleted items, drops both collections and clears the global modified flags.
        /// </summary>
        public void CommitChanges(bool submit) {
            if (((FileSystemSyncView.IsInitialized && !this.BackupRecordSource.IsWritable) 
                        || ((FileSystemSyncView.IsInitialized == false) 
                        && !this.FileRecordSource.IsWritable))) {
                return;
            }
            // Page 0's AddedItems can be the pendingItems collection itself; its items are queued
            // here first and then skipped in the pendingItems pass, because QueueInsert has set
            // IsHidden on them by then.
            foreach (FileIdItem page in this.pages) {
                if (((page.AddedItems == null) 
                            || (page.AddedItems.Count == 0))) {
                    continue;
                }
                foreach (NodeUpdate item in page.AddedItems) {
                    this.QueueInsert(item);
                }
            }
            if (this.pendingItems != null) {
                foreach (NodeUpdate item in this.pendingItems) {
                    this.QueueInsert(item);
                }
            }
            // Dropping the collections means a second commit queues nothing new from them.
            this.pendingItems = null;
            if ((this.deletedItems != null)) {
                foreach (NodeUpdate item in this.deletedItems) {
                    // Only items whose IsHidden is set, which QueueInsert sets after queuing an
                    // insert, are passed to RemoveOnSubmit; the others are simply dropped with the
                    // list.
                    if (item.IsHidden) {
                        if ((FileSystemSyncView.IsInitialized == false)) {
                            this.FileRecordSource.RemoveOnSubmit((item.Record as EntryChangeArgs));
                        }
                        else {
                            this.BackupRecordSource.RemoveOnSubmit((item.Record as Data.FileSystemVShellDB.ItemEntry));
                        }
                    }
                }
                this.deletedItems = null;
            }
            // Both flags are static, so they change the state seen by every view, not just this
            // one.
            FileSystemSyncView.ChangesSaved = true;
            NodeUpdate.IsModified = false;
        }
        
        /// <summary>
        /// Empties the collection in place; if page 0 has adopted it as AddedItems, that page's
        /// list is emptied as well, since both refer to the same object.
        /// </summary>
        public void ClearPendingItems() {
            if ((this.pendingItems != null)) {
                this.pendingItems.Clear();
            }
        }
        
        /// <summary>
        /// Empties pendingItems, then removes from every page each unpinned item whose IsHidden is
        /// set, marking it pinned first. ToArray copies the matches so the page list can be changed
        /// inside the loop.
        /// </summary>
        public void PurgeDeletedItems() {
            if ((this.pendingItems != null)) {
                this.pendingItems.Clear();
            }
            foreach (FileIdItem page in this.pages) {
                foreach (NodeUpdate d in page.Items.Where(item => ((item.IsPinned == false) 
                                        && item.IsHidden)).ToArray()) {
                    d.IsPinned = true;
                    page.Items.Remove(d);
                }
            }
        }
        
        /// <summary>
        /// Undoes uncommitted work when the active source is writable: deleted items get IsDeleted
        /// cleared and the deletion list is dropped, and items whose IsHidden is false are removed
        /// from pendingItems and from every page's AddedItems. Items that QueueInsert has already
        /// queued keep their place.
        /// </summary>
        public void DiscardChanges(bool submit) {
            if (((FileSystemSyncView.IsInitialized && !this.BackupRecordSource.IsWritable) 
                        || ((FileSystemSyncView.IsInitialized == false) 
                        && !this.FileRecordSource.IsWritable))) {
                return;
            }
            if ((this.deletedItems != null)) {
                foreach (NodeUpdate item in this.deletedItems) {
                    item.IsDeleted = false;
                }
                this.deletedItems = null;
            }
            if ((this.pendingItems != null)) {
                // ToArray takes a snapshot first, since items are removed from the same collection
                // inside the loop.
                foreach (NodeUpdate item in this.pendingItems.Where(d => (d.IsHidden == false)).ToArray()) {
                    this.pendingItems.Remove(item);
                }
            }
            foreach (FileIdItem page in this.pages) {
                if (((page.AddedItems == null) 
                            || (page.AddedItems.Count == 0))) {
                    continue;
                }
                foreach (NodeUpdate item in page.AddedItems.Where(d => (d.IsHidden == false)).ToArray()) {
                    page.AddedItems.Remove(item);
                }
            }
            NodeUpdate.IsModified = false;
        }
        
        /// <summary>
        /// True when pendingItems has entries or any page has a non-empty AddedItems; deletions are
        /// reported separately by HasPendingDeletes.
        /// </summary>
        public bool HasPendingChanges {
            get {
                if (((this.pendingItems != null) 
                            && (this.pendingItems.Count > 0))) {
                    return true;
                }
                foreach (FileIdItem page in this.pages) {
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
        /// Collects every page's AddedItems and then pendingItems without repeats. An added item
        /// that is also pending is skipped in the first pass and taken in the second, so when page
        /// 0's AddedItems is pendingItems itself each item appears exactly once.
        /// </summary>
        public NodeUpdate[] GetAllItems() {
            List<NodeUpdate> list = new List<NodeUpdate>();
            foreach (FileIdItem page in this.pages) {
                if ((page.AddedItems == null)) {
                    continue;
                }
                foreach (NodeUpdate item in page.AddedItems) {
                    if (((this.pendingItems == null) 
                                || (this.pendingItems.Contains(item) == false))) {
                        list.Add(item);
                    }
                }
            }
            if ((this.pendingItems != null)) {
                foreach (NodeUpdate item in this.pendingItems) {
                    list.Add(item);
                }
            }
            return list.ToArray();
        }
        
        /// <summary>
        /// Adds new items to pendingItems when there is no ParentPage, and otherwise to
        /// ParentPage.Items. An unpinned item is added only when no item with the same Id is
        /// already there, and it gets the active source as Provider. A pinned item is stored in
        /// nodeCache under its Id text; if that key exists, only the cached node's Record is
        /// replaced. Under a ParentPage a newly cached pinned item is also placed on that page.
        /// </summary>
        public void AddItems(NodeUpdate[] items) {
            NodeUpdate current;
            if ((this.ParentPage == null)) {
                // The predicate is built once but reads current, which is declared outside the
                // loop, so each call compares with the item of the current pass.
                Func<NodeUpdate, bool> sameId = null;
                for (int index = 0; index < items.Length; index++) {
                    current = items[index];
                    if ((this.pendingItems == null)) {
                        this.pendingItems = new ObservableCollection<NodeUpdate>();
                    }
                    if ((current.IsPinned == false)) {
                        ObservableCollection<NodeUpdate> source = this.pendingItems;
                        if ((sameId == null)) {
                            sameId = delegate (NodeUpdate d) {
                                return (d.Id == current.Id);
                            };
                        }
                        // A count of 0 means no item with that Id is present yet; e.g. two
                        // unpinned items with the same Id in one call leave only the first added.
                        if ((source.Where(sameId).Count() == 0)) {
                            if ((FileSystemSyncView.IsInitialized == false)) {
                                current.Provider = this.FileRecordSource;
                            }
                            else {
                                current.Provider = this.BackupRecordSource;
                            }
                            this.pendingItems.Add(current);
                        }
                    }
                    else {
                        NodeUpdate cached;
                        if ((nodeCache.TryGetValue(current.Id.ToString(), out cached) == false)) {
                            nodeCache.Add(current.Id.ToString(), current);
                        }
                        else {
                            cached.Record = current.Record;
                        }
                    }
                }
            }
            else {
                // Same steps as the branch above, applied to the parent page's Items, which is
                // created when it is missing.
                Func<NodeUpdate, bool> sameId = null;
                for (int index = 0; index < items.Length; index++) {
                    current = items[index];
                    if ((this.ParentPage.Items == null)) {
                        this.ParentPage.Items = new ObservableCollection<NodeUpdate>();
                    }
                    if ((current.IsPinned == false)) {
                        ObservableCollection<NodeUpdate> source = this.ParentPage.Items;
                        if ((sameId == null)) {
                            sameId = delegate (NodeUpdate d) {
                                return (d.Id == current.Id);
                            };
                        }
                        if ((source.Where(sameId).Count() == 0)) {
                            if ((FileSystemSyncView.IsInitialized == false)) {
                                current.Provider = this.FileRecordSource;
                            }
                            else {
                                current.Provider = this.BackupRecordSource;
                            }
                            this.ParentPage.Items.Add(current);
                        }
                    }
                    else {
                        NodeUpdate cached;
                        if ((nodeCache.TryGetValue(current.Id.ToString(), out cached) == false)) {
                            nodeCache.Add(current.Id.ToString(), current);
                            this.ParentPage.Items.Add(current);
                        }
                        else {
                            cached.Record = current.Record;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Stores each item in nodeCache under the text of its record's _266192267, replacing any
        /// earlier node, and sets its Provider. For records whose ChangeState is Added, Deleted or
        /// Updated, every live, displayed PageHost is told about the change: adds and deletes go to
        /// the host's displayed current page through ensureItemAtPage, and updates go to
        /// refreshItemAtPage on the host. Other change states only update the cache.
        /// </summary>
        public void NotifyItemsUpdated(NodeUpdate[] items) {
            ItemInfo record;
            foreach (NodeUpdate item in items) {
                record = item.Record;
                if (nodeCache.ContainsKey(record._266192267.ToString())) {
                    nodeCache[record._266192267.ToString()] = item;
                }
                else {
                    nodeCache.Add(record._266192267.ToString(), item);
                }
                if ((FileSystemSyncView.IsInitialized == false)) {
                    item.Provider = this.FileRecordSource;
                }
                else {
                    item.Provider = this.BackupRecordSource;
                }
                bool added = item.Record.ChangeState == ChangeKind.Added;
                bool deleted = item.Record.ChangeState == ChangeKind.Deleted;
                bool updated = item.Record.ChangeState == ChangeKind.Updated;
                if (((added || deleted) || updated)) {
                    foreach (WeakReference reference in this.Observers) {
                        // References whose target is gone are skipped but stay in the list.
                        if (((reference.IsAlive == false) 
                                    || (reference.Target == null))) {
                            continue;
                        }
                        PageHost host = (reference.Target as PageHost);
                        if (((host != null) 
                                    && host.IsDisplayed)) {
                            if ((added || deleted)) {
                                if (((host.CurrentPage != null) 
                                            && host.CurrentPage.IsDisplayed)) {
                                    host.CurrentPage.ensureItemAtPage(item, added, deleted);
                                }
                            }
                            else {
                                host.refreshItemAtPage(item);
                            }
                        }
                    }
                }
            }
        }
        
        public bool HasPendingDeletes {
            get {
                return ((this.deletedItems != null) 
                            && (this.deletedItems.Count > 0));
            }
        }
        
        public void MarkForDeletion(NodeUpdate Item) {
            if (Item.IsHidden) {
                Item.IsDeleted = true;
            }
            if ((this.deletedItems == null)) {
                this.deletedItems = new ObservableCollection<NodeUpdate>();
            }
            this.deletedItems.Add(Item);
        }
        
        /// <summary>
        /// Runs on the dispatcher thread, re-invoking itself there when called from another thread.
        /// Every record must be an ItemEntry, since each is cast to that type. Added records get a
        /// fresh node and other records reuse their cached node. Each resulting node is flagged
        /// IsUpdated, the global IsModified flag is set, and the batch is handed to
        /// NotifyItemsUpdated.
        /// </summary>
        public void LoadRecords(RecordBase[] records) {
            if ((this.Dispatcher.CheckAccess() == false)) {
                this.Dispatcher.Invoke(new Action<RecordBase[]>(this.LoadRecords), new object[] {
                        records});
            }
            else {
                List<NodeUpdate> list = new List<NodeUpdate>();
                NodeUpdate item;
                foreach (RecordBase record in records) {
                    Data.FileSystemVShellDB.ItemEntry entry = (Data.FileSystemVShellDB.ItemEntry)record;
                    if ((entry.ChangeState == ChangeKind.Added)) {
                        item = new NodeUpdate(entry);
                    }
                    else {
                        if ((nodeCache.TryGetValue(entry._266192267.ToString(), out item) == false)) {
                            // A non-added record with no cached node is skipped; the other items of
                            // the batch are still notified.
                            continue;
                        }
                    }
                    item.IsUpdated = true;
                    NodeUpdate.IsModified = true;
                    list.Add(item);
                }
                this.NotifyItemsUpdated(list.ToArray());
            }
        }
        
        /// <summary>
        /// Reads and writes the FilterText of the active source. Assigning null to Mode sets it to
        /// an empty string.
        /// </summary>
        public string Title {
            get {
                if (FileSystemSyncView.IsInitialized) {
                    return this.BackupRecordSource.FilterText;
                }
                else {
                    return this.FileRecordSource.FilterText;
                }
            }
            set {
                if (FileSystemSyncView.IsInitialized) {
                    this.BackupRecordSource.FilterText = value;
                }
                else {
                    this.FileRecordSource.FilterText = value;
                }
            }
        }
        
        /// <summary>
        /// Every assignment reloads, even when the same filter is assigned again. A non-null filter
        /// reloads with that filter; null reloads unfiltered and clears Title.
        /// </summary>
        public FilterExpression Mode {
            get {
                return this.CurrentFilter;
            }
            set {
                this.CurrentFilter = value;
                if ((value != null)) {
                    this.Reload(this.CurrentFilter);
                }
                else {
                    this.Reload(null);
                    this.Title = "";
                }
            }
        }
        
        private static FilterExpression sharedFilter = null;
        
        /// <summary>
        /// Setting this static property folds the expression into the shared filter of the active
        /// record type through CombineFilterText and appends the returned text to the static
        /// FilterText. Both are static, so every view and every source of that record type sees the
        /// result. A null value clears the shared lambda, and its empty text is still combined with
        /// any existing FilterText.
        /// </summary>
        public static FilterExpression FilterExpression {
            get {
                return sharedFilter;
            }
            set {
                sharedFilter = value;
                string text = null;
                if ((FileSystemSyncView.IsInitialized == false)) {
                    text = DataSource<EntryChangeArgs>.CombineFilterText(value);
                }
                else {
                    text = DataSource<Data.FileSystemVShellDB.ItemEntry>.CombineFilterText(value);
                }
                if (string.IsNullOrEmpty(FilterText)) {
                    FilterText = text;
                }
                else {
                    // The existing text is argument 0 and the new text argument 1 of the
                    // AndOperator format string.
                    FilterText = string.Format(new AndOperator().Format, FilterText, text);
                }
            }
        }
        
        private static string filterText;
        
        public static string FilterText {
            get => filterText;
            set => filterText = value;
        }
        
        /// <summary>
        /// Sets the static FilterExpression, which accumulates, and returns the whole combined
        /// FilterText rather than the text of this filter alone; e.g. calls with filter A and then
        /// filter B return the text for A combined with B.
        /// </summary>
        public string GetKeyFor(FilterExpression filter) {
            FilterExpression = filter;
            return FilterText;
        }
        
        public FileNode FindItem(string name) {
            return null;
        }
        
        /// <summary>
        /// Reloads with the current filter without touching Title.
        /// </summary>
        public void Reload() {
            this.Reload(this.CurrentFilter);
        }
        
        /// <summary>
        /// Drops all pages, recompiles the active source's filter, counts the matching records and
        /// sets PageCount by ceiling division. For example 23 records with a page size of 10 give
        /// 23 / 10 = 2, plus 1 for the remainder of 3, so 3 pages. With no filter and no records an
        /// empty page 0 is added and the count is taken as 1, giving one page; with a filter and no
        /// records PageCount becomes 0.
        /// </summary>
        public void Reload(FilterExpression filter) {
            this.ResetPages();
            if ((FileSystemSyncView.IsInitialized == false)) {
                this.FileRecordSource.RefreshSource(filter);
                this.itemCount = this.FileRecordSource.CountRecords();
            }
            else {
                this.BackupRecordSource.RefreshSource(filter);
                this.itemCount = this.BackupRecordSource.CountRecords();
            }
            int count = this.itemCount;
            if (((filter == null) 
                        && (this.itemCount == 0))) {
                FileIdItem page = new FileIdItem();
                page.PageCount = 0;
                pages.Add(page);
                page.Items = new ObservableCollection<NodeUpdate>();
                page.ChangedItems = new ObservableCollection<NodeUpdate>();
                count = 1;
            }
            // True when one page holds everything, e.g. page size 10 and 7 records.
            singlePage = (this.CurrentPageIndex >= count);
            SetValue(PageCountProperty, ((count / this.CurrentPageIndex) 
                            + (((count % this.CurrentPageIndex) > 0) ? 1 : 0)));
        }
        
        /// <summary>
        /// Recompiles the active source's filter for CurrentFilter without clearing pages or
        /// recounting records.
        /// </summary>
        public void RefreshSource() {
            if ((FileSystemSyncView.IsInitialized == false)) {
                this.FileRecordSource.RefreshSource(this.CurrentFilter);
            }
            else {
                this.BackupRecordSource.RefreshSource(this.CurrentFilter);
            }
        }
        
        /// <summary>
        /// Forgets the loaded pages, the visible window and the parent page. In the EntryChangeArgs
        /// mode, unpinned items from the loaded pages are first copied into pendingItems, so the
        /// next load of page 0 shows them again through its AddedItems. pendingItems is emptied
        /// before that only when some page holds items. Items left out of pendingItems, which are
        /// the pinned ones, have their Record set to null.
        /// </summary>
        public void ResetPages() {
            FileIdItem.Reset();
            if ((FileSystemSyncView.IsInitialized == false)) {
                if ((this.pendingItems == null)) {
                    this.pendingItems = new ObservableCollection<NodeUpdate>();
                }
                else if (this.pages.Any(p => p.Items.Count > 0)) {
                    this.pendingItems.Clear();
                }
                foreach (FileIdItem page in this.pages) {
                    // ToArray takes the unpinned items first; Contains keeps an item that is
                    // already pending from being added twice.
                    foreach (NodeUpdate item in page.Items.Where(d => (d.IsPinned == false)).ToArray()) {
                        if ((this.pendingItems.Contains(item) == false)) {
                            this.pendingItems.Add(item);
                        }
                    }
                    foreach (NodeUpdate item in page.Items) {
                        if ((this.pendingItems.Contains(item) == false)) {
                            item.Record = null;
                        }
                    }
                }
            }
            this.pages.Clear();
            // Clearing the flag lets the next scroll or GetDocuments call load pages from the
            // start again.
            this.allPagesLoaded = false;
            if ((this.visiblePages != null)) {
                this.visiblePages.Clear();
            }
            this.parentPage = null;
        }
        
        /// <summary>
        /// Indexes loaded pages only; an index at or past pages.Count throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public IPageSource GetPage(int index) {
            return this.Pages[index];
        }
        
        /// <summary>
        /// Assigning a page moves pendingItems into its Items, skipping items already there, and
        /// then sets pendingItems to null, so later AddItems calls go straight to that page. The
        /// page also takes this view's RootIndex. Assigning null only clears the reference.
        /// </summary>
        public FileIdItem ParentPage {
            get {
                return this.parentPage;
            }
            set {
                this.parentPage = value;
                if ((value != null)) {
                    if ((this.pendingItems != null)) {
                        foreach (NodeUpdate item in this.pendingItems) {
                            if ((value.Items.Contains(item) == false)) {
                                value.Items.Add(item);
                            }
                        }
                        this.pendingItems = null;
                    }
                    value.RootIndex = this.RootIndex;
                }
            }
        }
        
        /// <summary>
        /// Returns the same page as ParentPage.
        /// </summary>
        public IPageSource LastPage {
            get {
                return this.parentPage;
            }
        }
        
        /// <summary>
        /// Adds to the source only when its Source is a LINQ to SQL EntitySet that has loaded or
        /// assigned values; any other Source is left unchanged.
        /// </summary>
        public void AddRecordToSet(NodeUpdate item) {
            if ((FileSystemSyncView.IsInitialized == false)) {
                this.FileRecordSource.AddToEntitySet((item.Record as EntryChangeArgs));
            }
            else {
                this.BackupRecordSource.AddToEntitySet((item.Record as Data.FileSystemVShellDB.ItemEntry));
            }
        }
        
        /// <summary>
        /// Removes from the source only under the same EntitySet condition as AddRecordToSet.
        /// </summary>
        public void RemoveRecordFromSet(NodeUpdate item) {
            if ((FileSystemSyncView.IsInitialized == false)) {
                this.FileRecordSource.RemoveFromEntitySet((item.Record as EntryChangeArgs));
            }
            else {
                this.BackupRecordSource.RemoveFromEntitySet((item.Record as Data.FileSystemVShellDB.ItemEntry));
            }
        }
        
        /// <summary>
        /// Loads every remaining page with LoadNextPages, stopping at the first failure, then
        /// returns the items of all pages in page order. Returns an empty array when neither record
        /// override is set, and null when a load failed.
        /// </summary>
        public IDocumentEntity[] GetDocuments() {
            if (((this.fileRecords == null) 
                        && (this.backupRecords == null))) {
                return new IDocumentEntity[0];
            }
            List<NodeUpdate> list = new List<NodeUpdate>();
            bool ok = true;
            while (((this.allPagesLoaded == false) 
                        && ok)) {
                // LoadNextPages returns true while more pages may follow, so its negation marks
                // the point where every page is loaded.
                this.allPagesLoaded = !this.LoadNextPages(out ok);
            }
            if (ok) {
                foreach (FileIdItem page in this.pages) {
                    list.AddRange(page.Items);
                }
                return list.ToArray();
            }
            else {
                return null;
            }
        }
        
        /// <summary>
        /// Iterator: nothing runs until enumeration starts, and each enumeration restarts at page 0
        /// because the window is reset first. It moves the window forward by VisiblePageCount pages
        /// and yields the items of the window, repeating while CanUndo reports pages past it. For
        /// example, 7 pages with a window of 3 are yielded as pages 0 to 2, 3 to 5, then 6. A
        /// failed load ends the sequence early.
        /// </summary>
        public IEnumerable<NodeUpdate> AllItems {
            get {
                this.VisiblePages = null;
                do {
                    bool ok = true;
                    this.ScrollVisiblePages(this.VisiblePageCount, out ok);
                    if ((ok == false)) {
                        yield break;
                    }
                    foreach (FileIdItem page in this.VisiblePages) {
                        foreach (NodeUpdate item in page.Items) {
                            yield return item;
                        }
                    }
                } while (this.CanUndo);
            }
        }
        
        /// <summary>
        /// Like GetDocuments, but it loads with FetchNextPages, whose pages keep unread queries and
        /// empty Items, and it returns the pages themselves. Returns null when a load failed.
        /// </summary>
        public IPageSource[] GetAllPages() {
            if (((this.fileRecords == null) 
                        && (this.backupRecords == null))) {
                return new IPageSource[0];
            }
            List<FileIdItem> list = new List<FileIdItem>();
            bool ok = true;
            while (((this.allPagesLoaded == false) 
                        && ok)) {
                this.allPagesLoaded = !this.FetchNextPages(out ok);
            }
            if (ok) {
                foreach (FileIdItem page in this.pages) {
                    list.Add(page);
                }
                return list.ToArray();
            }
            else {
                return null;
            }
        }
        
        /// <summary>
        /// Moves the window forward by VisiblePageCount pages through ScrollPagesLocked and returns
        /// a copy of it, or null when a load failed. Each call moves the window further, so
        /// repeated calls page through the data.
        /// </summary>
        public IPageSource[] GetVisiblePages() {
            if (((this.fileRecords == null) 
                        && (this.backupRecords == null))) {
                return new IPageSource[0];
            }
            bool ok;
            this.ScrollPagesLocked(this.VisiblePageCount, out ok);
            if (ok) {
                List<FileIdItem> list = new List<FileIdItem>();
                foreach (FileIdItem page in this.VisiblePages) {
                    list.Add(page);
                }
                return list.ToArray();
            }
            else {
                return null;
            }
        }
        
        /// <summary>
        /// Moves the window by count pages. A positive count appends the next pages, loading
        /// batches through LoadNextPages as needed, and trims the front; a negative count prepends
        /// earlier loaded pages and trims the end to visiblePageCount. Returns the number of pages
        /// actually moved, negative when moving back, and 0 for a count of 0 or a failed load.
        /// </summary>
        public int ScrollVisiblePages(int count, out bool ok) {
            ok = true;
            if ((count == 0)) {
                return 0;
            }
            int start;
            int index;
            if ((count > 0)) {
                start = this.GetNextPageIndex();
                // Loads whole batches until enough pages exist past start or nothing is left; e.g.
                // with start 3, count 3 and 4 loaded pages, loading goes on until pages.Count
                // reaches 6 or allPagesLoaded is set.
                while ((((start + count) > this.pages.Count) 
                            && (this.allPagesLoaded == false)) 
                            && ok) {
                    this.allPagesLoaded = !this.LoadNextPages(out ok);
                }
                if ((ok == false)) {
                    return 0;
                }
                // Clamps the move near the end: with start 6, count 3 and 7 pages, count becomes
                // 1.
                if (((start + count) > this.pages.Count)) {
                    count = (this.pages.Count - start);
                }
                for (index = start; (index < (start + count)); index++) {
                    this.visiblePages.Add(this.pages[index]);
                }
                // When new pages were appended at the end, old ones are dropped from the front, so
                // exactly count pages remain.
                while (((count > 0) && (this.visiblePages.Count > count))) {
                    this.visiblePages.RemoveAt(0);
                }
                // With no records at all, one empty page 0 is created and shown, so the window
                // holds a page even when the source returned nothing; the returned count is still
                // 0.
                if ((this.pages.Count == 0)) {
                    FileIdItem page = new FileIdItem();
                    page.PageCount = 0;
                    this.pages.Add(page);
                    page.Items = new ObservableCollection<NodeUpdate>();
                    page.ChangedItems = new ObservableCollection<NodeUpdate>();
                    this.visiblePages.Add(page);
                }
                return count;
            }
            else {
                // Moving back is limited by the index of the first visible page: a window starting
                // at page 2 and a count of -3 moves back only 2 pages, inserting page 1 and then
                // page 0 at the front.
                int back = -count;
                // Needs a non-empty window, so a forward scroll must have run before any backward
                // one.
                start = this.visiblePages[0].PageCount;
                if ((back > start)) {
                    back = start;
                }
                for (index = (start - 1); (index >= (start - back)); index--) {
                    this.visiblePages.Insert(0, this.pages[index]);
                }
                // Keeps the first visiblePageCount pages and drops the rest from the end.
                while ((this.visiblePages.Count > this.visiblePageCount)) {
                    this.visiblePages.RemoveAt(this.visiblePageCount);
                }
                return -back;
            }
        }
        
        /// <summary>
        /// Same window movement as ScrollVisiblePages, but it runs under a lock on this view and
        /// uses the deferred FetchNextPages. It may be called off the UI thread; the call then runs
        /// on the dispatcher.
        /// </summary>
        public int ScrollPagesLocked(int count, out bool ok) {
            ok = true;
            if ((count == 0)) {
                return 0;
            }
            // Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
            if (!this.Dispatcher.CheckAccess()) {
                // An out parameter cannot be used inside a lambda, so a local receives the inner
                // result and is copied to ok after Invoke returns.
                bool done = true;
                int moved = (int)this.Dispatcher.Invoke(new Func<int>(() => ScrollPagesLocked(count, out done)));
                ok = done;
                return moved;
            }
            // Locking this instance keeps window changes from overlapping with any other code that
            // locks the same object.
            lock (this) {
                int start;
                if ((count > 0)) {
                    start = this.GetNextPageIndex();
                    while ((((start + count) > this.pages.Count) 
                                && (this.allPagesLoaded == false)) 
                                && ok) {
                        // FetchNextPages adds pages whose records are queried but not yet read
                        // into Items; AddPage(IPageSource) fills them later.
                        this.allPagesLoaded = !this.FetchNextPages(out ok);
                    }
                    if ((ok == false)) {
                        return 0;
                    }
                    if (((start + count) > this.pages.Count)) {
                        count = (this.pages.Count - start);
                    }
                    // AppendVisiblePages performs the same add, trim and empty-page steps as the
                    // forward branch of ScrollVisiblePages, on the dispatcher thread.
                    this.AppendVisiblePages(start, count);
                    return count;
                }
                // The backward move is the same as in ScrollVisiblePages and needs a non-empty
                // window.
                int back = -count;
                start = this.visiblePages[0].PageCount;
                if ((back > start)) {
                    back = start;
                }
                for (int index = (start - 1); (index >= (start - back)); index--) {
                    this.visiblePages.Insert(0, this.pages[index]);
                }
                while ((this.visiblePages.Count > this.visiblePageCount)) {
                    this.visiblePages.RemoveAt(this.visiblePageCount);
                }
                return -back;
            }
        }
        
        /// <summary>
        /// Returns the index after the last visible page, or 0 when the window is empty or missing,
        /// creating it in that case; e.g. a window of pages 3 to 5 gives 6. When called from
        /// another thread it re-runs on the dispatcher and returns that result.
        /// </summary>
        private int GetNextPageIndex() {
            if ((this.Dispatcher.CheckAccess() == false)) {
                return ((int)(this.Dispatcher.Invoke(new NextPageIndexCallback(this.GetNextPageIndex))));
            }
            int next = 0;
            if ((this.visiblePages == null)) {
                this.visiblePages = new ObservableCollection<FileIdItem>();
            }
            else {
                if ((this.visiblePages.Count > 0)) {
                    next = (this.visiblePages[(this.visiblePages.Count - 1)].PageCount + 1);
                }
            }
            return next;
        }
        
        /// <summary>
        /// Adds the pages from start up to start + count - 1 to the window, then keeps only the
        /// last count of them; e.g. a window of pages 0 to 2 plus pages 3 to 5 becomes pages 3 to
        /// 5.
        /// </summary>
        private void AppendVisiblePages(int start, int count) {
            if ((this.Dispatcher.CheckAccess() == false)) {
                this.Dispatcher.Invoke(new AppendPagesCallback(this.AppendVisiblePages), new object[] {
                        start,
                        count});
            }
            else {
                for (int index = start; (index < (start + count)); index++) {
                    this.visiblePages.Add(this.pages[index]);
                }
                // With a count of 0 this trim is skipped, so the window is left as it was.
                while (((count > 0) && (this.visiblePages.Count > count))) {
                    this.visiblePages.RemoveAt(0);
                }
                if ((this.pages.Count == 0)) {
                    FileIdItem page = new FileIdItem();
                    page.PageCount = 0;
                    this.pages.Add(page);
                    page.Items = new ObservableCollection<NodeUpdate>();
                    page.ChangedItems = new ObservableCollection<NodeUpdate>();
                    this.visiblePages.Add(page);
                }
            }
        }
        
        /// <summary>
        /// Reads up to pagesPerFetch full pages after the last loaded page. GetRecords receives the
        /// previous page's LastRecord, from which the source builds its key filter, and Take cuts
        /// one page from the records whose _52993035 is false. Returns true when another call may
        /// find more pages. Returns false when the source is missing, all pages are loaded, or an
        /// empty or short page was read. A GetRecords failure returns true with ok false.
        /// </summary>
        private bool LoadNextPages(out bool ok) {
            ok = true;
            if (((FileSystemSyncView.IsInitialized && (this.BackupRecordSource == null)) 
                        || ((FileSystemSyncView.IsInitialized == false) 
                        && (this.FileRecordSource == null)))) {
                return false;
            }
            // PageCount is the total computed by Reload, so equality means nothing is left to
            // load.
            if ((this.pages.Count == this.PageCount)) {
                return false;
            }
            ItemInfo last = null;
            if (((this.pages != null) 
                        && (this.pages.Count > 0))) {
                // The first call has no pages yet, so last stays null and reading starts at the
                // first record.
                last = this.pages[(this.pages.Count - 1)].LastRecord;
            }
            int fetched = 0;
            while ((fetched < this.pagesPerFetch)) {
                List<ItemInfo> records = new List<ItemInfo>();
                if ((FileSystemSyncView.IsInitialized == false)) {
                    IEnumerable<EntryChangeArgs> changes = this.FileRecordSource.GetRecords(last, out ok);
                    if ((ok == false)) {
                        return true;
                    }
                    // Records whose _52993035 is set are dropped before paging, so a page holds up
                    // to CurrentPageIndex of the remaining records.
                    changes = changes.Where(d => (d._52993035 == false)).Take(this.CurrentPageIndex);
                    foreach (EntryChangeArgs change in changes) {
                        records.Add(change);
                    }
                }
                else {
                    IEnumerable<Data.FileSystemVShellDB.ItemEntry> entries = this.BackupRecordSource.GetRecords(last, out ok);
                    if ((ok == false)) {
                        return true;
                    }
                    entries = entries.Where(d => (d._52993035 == false)).Take(this.CurrentPageIndex);
                    // Reading the query runs it. Any exception shows the ForeignObjNullWarning
                    // text and keeps the records read so far, so the page can come out short and
                    // end loading below.
                    try {
                        foreach (Data.FileSystemVShellDB.ItemEntry entry in entries) {
                            records.Add(entry);
                        }
                    }
                    catch {
                        MessageBox.Show(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.ForeignObjNullWarning);
                    }
                }
                // An empty read ends loading without adding a page.
                if ((records.Count == 0)) {
                    return false;
                }
                FileIdItem page = new FileIdItem();
                page.IsLoaded = true;
                // The new page's index is pages.Count before it is added, e.g. 0 for the first
                // page.
                page.PageCount = this.pages.Count;
                last = records[(records.Count - 1)];
                page.RootIndex = this.RootIndex;
                // Only the RootIndex slot of SortDirections is set, from IsAscending.
                page.SortDirections[this.RootIndex] = (this.IsAscending ? FileIdItem.SortDirection.Ascending : FileIdItem.SortDirection.Descending);
                page.PasteHandler = this.PasteHandler;
                page.Owner = this;
                // FirstItem and LastItem are fresh nodes wrapping the first and last records,
                // separate from the nodes placed in Items.
                page.LastItem = new NodeUpdate(last);
                page.FirstItem = new NodeUpdate(records[0]);
                page.Items = new ObservableCollection<NodeUpdate>();
                NodeUpdate item;
                // Pinned records reuse their cached node, whose Record is refreshed, or get a new
                // node that is cached; unpinned records always get a new node.
                foreach (ItemInfo record in records) {
                    if (record.IsPinned) {
                        if (nodeCache.TryGetValue(record._266192267.ToString(), out item)) {
                            item.Record = record;
                        }
                        else {
                            item = new NodeUpdate(record);
                            nodeCache.Add(record._266192267.ToString(), item);
                        }
                    }
                    else {
                        item = new NodeUpdate(record);
                    }
                    item.page = page;
                    if ((FileSystemSyncView.IsInitialized == false)) {
                        item.Provider = this.FileRecordSource;
                    }
                    else {
                        item.Provider = this.BackupRecordSource;
                    }
                    // Nodes flagged IsDeleted, such as a cached node that was marked for deletion,
                    // are left off the page.
                    if ((item.IsDeleted == false)) {
                        page.Items.Add(item);
                    }
                }
                // Page 0 adopts the pendingItems collection object as its AddedItems and shows
                // each pending item that is not deleted once, after the loaded records.
                if (((page.PageCount == 0) 
                            && (this.pendingItems != null))) {
                    page.AddedItems = this.pendingItems;
                    foreach (NodeUpdate pending in this.pendingItems) {
                        if (((pending.IsDeleted == false) 
                                    && (page.Items.Contains(pending) == false))) {
                            page.Items.Add(pending);
                        }
                    }
                }
                this.pages.Add(page);
                // LastRecord is the key the next call passes to GetRecords.
                page.LastRecord = last;
                fetched++;
                // A page shorter than pageSize marks the end of the data: 23 records with a page
                // size of 10 load as pages of 10, 10 and 3, and the page of 3 stops loading.
                if ((records.Count < this.pageSize)) {
                    return false;
                }
            }
            // After a full batch, more pages remain only while fewer than pageCount are loaded: 3
            // loaded pages with a pageCount of 5 return true, and 3 of 3 return false.
            return ((fetched == this.pagesPerFetch) 
                        && (this.pages.Count < this.pageCount));
        }
        
        /// <summary>
        /// Walks the pages in the same way as LoadNextPages, but each page keeps its unread query
        /// in Entries or EntryChanges instead of filling Items. Page creation and insertion go
        /// through the dispatcher. Unlike LoadNextPages, this method neither catches read errors
        /// nor adds pendingItems; AddPage(IPageSource) handles page 0 when the page is filled.
        /// </summary>
        private bool FetchNextPages(out bool ok) {
            ok = true;
            if (((FileSystemSyncView.IsInitialized && (this.BackupRecordSource == null)) 
                        || ((FileSystemSyncView.IsInitialized == false) 
                        && (this.FileRecordSource == null)))) {
                return false;
            }
            if ((this.pages.Count == this.PageCount)) {
                return false;
            }
            ItemInfo last = null;
            if (((this.pages != null) 
                        && (this.pages.Count > 0))) {
                last = this.pages[(this.pages.Count - 1)].LastRecord;
            }
            int fetched = 0;
            while ((fetched < this.pagesPerFetch)) {
                int count = 0;
                FileIdItem page = this.CreatePage();
                if ((FileSystemSyncView.IsInitialized == false)) {
                    IEnumerable<EntryChangeArgs> changes = this.FileRecordSource.GetRecords(last, out ok);
                    if ((ok == false)) {
                        return true;
                    }
                    changes = changes.Where(d => (d._52993035 == false)).Take(this.CurrentPageIndex);
                    // The query is deferred, so FirstOrDefault, the counting loop below and the
                    // later AddPage(IPageSource) each run it again. An empty first result ends the
                    // walk without adding a page.
                    if ((changes.FirstOrDefault() == null)) {
                        return false;
                    }
                    page.EntryChanges = changes;
                    // Counts the page's records and remembers the last one as the key for the next
                    // page.
                    foreach (EntryChangeArgs change in changes) {
                        last = change;
                        count++;
                    }
                }
                else {
                    IEnumerable<Data.FileSystemVShellDB.ItemEntry> entries = this.BackupRecordSource.GetRecords(last, out ok);
                    if ((ok == false)) {
                        return true;
                    }
                    entries = entries.Where(d => (d._52993035 == false)).Take(this.CurrentPageIndex);
                    if ((entries.FirstOrDefault() == null)) {
                        return false;
                    }
                    page.Entries = entries;
                    foreach (Data.FileSystemVShellDB.ItemEntry entry in entries) {
                        last = entry;
                        count++;
                    }
                }
                this.AddPage(page);
                page.LastRecord = last;
                fetched++;
                // A short page ends the walk, as in LoadNextPages.
                if ((count < this.pageSize)) {
                    return false;
                }
            }
            return ((fetched == this.pagesPerFetch) 
                        && (this.pages.Count < this.pageCount));
        }
        
        /// <summary>
        /// Creates the page on the dispatcher thread, re-invoking itself there when called from
        /// another thread.
        /// </summary>
        private FileIdItem CreatePage() {
            if ((this.Dispatcher.CheckAccess() == false)) {
                return ((FileIdItem)(this.Dispatcher.Invoke(new CreatePageCallback(this.CreatePage))));
            }
            return new FileIdItem();
        }
        
        /// <summary>
        /// Stamps the page with its index, RootIndex, sort direction, paste handler and owner,
        /// gives it an empty Items collection and appends it, always on the dispatcher thread so
        /// that pages changes there.
        /// </summary>
        private void AddPage(FileIdItem page) {
            if ((this.Dispatcher.CheckAccess() == false)) {
                this.Dispatcher.Invoke(new AddPageCallback(this.AddPage), new object[] {
                        page});
            }
            else {
                page.PageCount = this.pages.Count;
                page.RootIndex = this.RootIndex;
                page.SortDirections[this.RootIndex] = (this.IsAscending ? FileIdItem.SortDirection.Ascending : FileIdItem.SortDirection.Descending);
                page.PasteHandler = this.PasteHandler;
                page.Owner = this;
                page.Items = new ObservableCollection<NodeUpdate>();
                this.pages.Add(page);
            }
        }
        
        /// <summary>
        /// Fills a page built by FetchNextPages. Returns if the page is already loaded, marks it
        /// loaded, reads its stored query, wraps the records as LoadNextPages does, sets FirstItem
        /// and LastItem from the resulting Items, and lets page 0 adopt pendingItems. The page must
        /// be a FileIdItem.
        /// </summary>
        public void AddPage(IPageSource page) {
            if (page.IsLoaded) {
                return;
            }
            FileIdItem target = (page as FileIdItem);
            // IsLoaded is set before reading, so a page whose read failed or found no query is not
            // read again by a later call.
            target.IsLoaded = true;
            List<ItemInfo> records = new List<ItemInfo>();
            if ((FileSystemSyncView.IsInitialized == false)) {
                if ((target.EntryChanges == null)) {
                    return;
                }
                foreach (EntryChangeArgs change in target.EntryChanges) {
                    records.Add(change);
                }
            }
            else {
                if ((target.Entries == null)) {
                    return;
                }
                // A read error shows the warning and keeps the records read so far, as in
                // LoadNextPages.
                try {
                    foreach (Data.FileSystemVShellDB.ItemEntry entry in target.Entries) {
                        records.Add(entry);
                    }
                }
                catch {
                    MessageBox.Show(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.ForeignObjNullWarning);
                }
            }
            NodeUpdate item;
            foreach (ItemInfo record in records) {
                if (record.IsPinned) {
                    if (nodeCache.TryGetValue(record._266192267.ToString(), out item)) {
                        item.Record = record;
                    }
                    else {
                        item = new NodeUpdate(record);
                        nodeCache.Add(record._266192267.ToString(), item);
                    }
                }
                else {
                    item = new NodeUpdate(record);
                }
                item.page = target;
                if ((FileSystemSyncView.IsInitialized == false)) {
                    item.Provider = this.FileRecordSource;
                }
                else {
                    item.Provider = this.BackupRecordSource;
                }
                if ((item.IsDeleted == false)) {
                    target.Items.Add(item);
                }
            }
            // Here FirstItem and LastItem are the nodes inside Items, and they stay unset when
            // every record was deleted or none was read; pending items added below do not change
            // them.
            if ((target.Items.Count > 0)) {
                target.FirstItem = target.Items[0];
                target.LastItem = target.Items[(target.Items.Count - 1)];
            }
            if (((target.PageCount == 0) 
                        && (this.pendingItems != null))) {
                target.AddedItems = this.pendingItems;
                foreach (NodeUpdate pending in this.pendingItems) {
                    if (((pending.IsDeleted == false) 
                                && (target.Items.Contains(pending) == false))) {
                        target.Items.Add(pending);
                    }
                }
            }
        }
        
        /// <summary>
        /// Looks the id up in the active source. The item's Record is replaced only when a record
        /// is found, but Provider is set whenever a source exists.
        /// </summary>
        public void ResolveItemRecord(NodeUpdate item, string id) {
            DataSourceBase source = null;
            if ((FileSystemSyncView.IsInitialized == false)) {
                source = this.FileRecordSource;
            }
            else {
                source = this.BackupRecordSource;
            }
            if ((source != null)) {
                ItemInfo record = source.FindRecord(id);
                if ((record != null)) {
                    item.Record = record;
                }
                item.Provider = source;
            }
        }
        
        /// <summary>
        /// Finds the record by id in the active source and returns its cached node with a refreshed
        /// Record, or a new node cached under the record's _266192267 text. Returns null when there
        /// is no source or no matching record.
        /// </summary>
        public NodeUpdate FindItem11(string id) {
            DataSourceBase source = null;
            if ((FileSystemSyncView.IsInitialized == false)) {
                source = this.FileRecordSource;
            }
            else {
                source = this.BackupRecordSource;
            }
            if ((source == null)) {
                return null;
            }
            ItemInfo record = source.FindRecord(id);
            if ((record == null)) {
                return null;
            }
            NodeUpdate item;
            if (nodeCache.TryGetValue(record._266192267.ToString(), out item)) {
                item.Record = record;
            }
            else {
                item = new NodeUpdate(record);
                nodeCache.Add(record._266192267.ToString(), item);
            }
            item.Provider = source;
            return item;
        }
        
        /// <summary>
        /// Replaces FileSystemSyncView.FolderChanges with a new view. When keepChanges is false,
        /// the data context's Entries are set to null. Otherwise every item reached through
        /// AllItems is committed and has its Filters cleared, and AutoSave is switched off. The
        /// static nodeCache is emptied in both cases.
        /// </summary>
        public void SetAutoSave(bool keepChanges) {
            FileSystemSyncView.FolderChanges = new BackupPageView();
            if ((keepChanges == false)) {
                FileSystemVShellDataContext.Instance.Entries = null;
            }
            else {
                // Enumerating AllItems loads every remaining page of this view, one window at a
                // time, before the items are committed.
                foreach (NodeUpdate item in this.AllItems) {
                    item.Commit();
                    item.Filters = null;
                }
                FileSystemVShellDataContext.Instance.AutoSave = false;
            }
            nodeCache.Clear();
        }
        
        public ObservableCollection<FileIdItem> Pages {
            get {
                return this.pages;
            }
            set {
                this.pages = value;
            }
        }
        
        /// <summary>
        /// Assigning null makes the next forward scroll create an empty window and start again at
        /// page 0.
        /// </summary>
        public ObservableCollection<FileIdItem> VisiblePages {
            get {
                return this.visiblePages;
            }
            set {
                this.visiblePages = value;
            }
        }
        
        /// <summary>
        /// True when the window can move back, meaning the first visible page is not page 0. False
        /// when no pages are loaded, when loading finished with fewer pages than the window length,
        /// or when the window is empty; e.g. a window starting at page 3 gives true.
        /// </summary>
        public bool CanRedo {
            get {
                if ((((this.pages == null) 
                            || (this.pages.Count == 0)) 
                            || (this.allPagesLoaded 
                            && (this.pages.Count < this.visiblePageCount)))) {
                    return false;
                }
                if (((this.visiblePages == null) 
                            || (this.visiblePages.Count == 0))) {
                    return false;
                }
                return (this.visiblePages[0].PageCount > 0);
            }
        }
        
        /// <summary>
        /// True when the window can move forward: pages and a window exist, and either loading is
        /// unfinished or the last visible page is not the last loaded one. With 7 pages fully
        /// loaded, a window of pages 4 to 6 gives false and a window of pages 3 to 5 gives true.
        /// </summary>
        public bool CanUndo {
            get {
                return (((this.pages != null) 
                            && (this.pages.Count != 0)) 
                            && ((this.visiblePages != null) 
                            && ((this.allPagesLoaded == false) 
                            || ((this.visiblePages.Count != 0) 
                            && (this.visiblePages[(this.visiblePages.Count - 1)].PageCount != (this.pages.Count - 1))))));
            }
        }
        
        /// <summary>
        /// Builds the columns on first read, without the CurrentTable column, and returns them
        /// highest Priority first, e.g. 7 for the SavedFileID link node when FileSystemSyncView is
        /// initialized and 4 for VersionInfo otherwise. OrderByDescending is deferred, so each
        /// enumeration sorts the list as it is at that time.
        /// </summary>
        public IOrderedEnumerable<FileNode> SortedItems {
            get {
                if ((this.columns == null)) {
                    this.LoadBackupColumns();
                }
                return this.columns.OrderByDescending(d => d.Priority);
            }
        }
        
        public FileNode CurrentItem {
            get {
                return this.currentItem;
            }
            set {
                this.currentItem = value;
            }
        }
        
        /// <summary>
        /// Turns the selected node's Chain into display entries. Each ordinary column becomes one
        /// entry; consecutive group-only nodes collapse into one group entry whose name joins
        /// theirs with dots; and a GroupMarker node starts a new, blank group entry and removes the
        /// group entries still pending before it. Dotted names are then rewritten with
        /// MemberAccessFmt, and the final entry gets IsLast. Returns an empty array when nothing is
        /// selected.
        /// </summary>
        public FileNode[] FlatColumnPaths {
            get {
                if ((this.currentItem == null)) {
                    return new FileNode[0];
                }
                List<FileNode> paths = new List<FileNode>();
                List<FileNode> groupPaths = new List<FileNode>();
                FileNode group = null;
                string prefix = "";
                foreach (FileNode node in this.currentItem.Chain) {
                    // A GroupMarker starts a new blank group: pending group entries are removed
                    // from the result and the prefix is reset.
                    if ((node.ItemAppender is GroupMarker)) {
                        group = new FileNode();
                        group.DisplayName = "";
                        foreach (FileNode path in groupPaths) {
                            paths.Remove(path);
                        }
                        groupPaths.Clear();
                        paths.Add(group);
                        prefix = "";
                    }
                    else {
                        // An ordinary column, meaning neither it nor its column source is
                        // group-only, becomes its own entry and closes any open group.
                        if (((node.IsGroupOnly == false) 
                                    && ((node.ColumnSource == null) 
                                    || (node.ColumnSource.IsGroupOnly == false)))) {
                            FileNode path = new FileNode();
                            // When the records span several pages, the source's Path prefixes the
                            // name; on a single page the prefix built from the preceding
                            // group-only names is used instead.
                            if ((singlePage == false)) {
                                path.DisplayName = (node.SortContext.Path + node.DisplayName);
                            }
                            else {
                                path.DisplayName = (prefix + node.DisplayName);
                            }
                            path.Order = node.Order;
                            paths.Add(path);
                            group = null;
                            groupPaths.Clear();
                        }
                        else {
                            // The first group-only node of a run opens a group entry that is also
                            // tracked as pending.
                            if ((group == null)) {
                                group = new FileNode();
                                group.DisplayName = node.DisplayName;
                                paths.Add(group);
                                groupPaths.Add(group);
                            }
                            else {
                                // A node whose appender's column source is a GroupMarker renames
                                // the group instead of extending it; any other node appends
                                // ".name".
                                if ((node.ItemAppender.ColumnSource is GroupMarker)) {
                                    group.DisplayName = node.DisplayName;
                                }
                                else {
                                    group.DisplayName = (group.DisplayName
                                                + ("." + node.DisplayName));
                                }
                            }
                            group.Order = node.Order;
                            // A node that is not group-only itself closes the pending list, while
                            // a group-only one extends the prefix; e.g. group-only A and then B
                            // give the prefix "A.B.".
                            if ((node.IsGroupOnly == false)) {
                                groupPaths.Clear();
                            }
                            else {
                                prefix = (prefix 
                                            + (node.DisplayName + "."));
                            }
                        }
                    }
                }
                for (int index = 0; (index < paths.Count); index++) {
                    FileNode path = paths[index];
                    // Rewrites from the right: "A.B.C" becomes Format(fmt, "A", Format(fmt, "B",
                    // "C")), and a name without dots is left as it is.
                    string[] parts = path.DisplayName.Split(new char[] {
                                '.'});
                    if ((parts.Length > 0)) {
                        string text = parts[(parts.Length - 1)];
                        for (int level = 0; (level < (parts.Length - 1)); level++) {
                            text = string.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt, parts[((parts.Length - 2) - level)], text);
                        }
                        path.DisplayName = text;
                    }
                    if ((index == (paths.Count - 1))) {
                        path.IsLast = true;
                    }
                }
                return paths.ToArray();
            }
        }
        
        /// <summary>
        /// The selected node's PageCount, or 0 when nothing is selected; pages use it as the index
        /// of their sort-direction slot.
        /// </summary>
        public int RootIndex {
            get {
                if ((this.currentItem == null)) {
                    return 0;
                }
                return this.currentItem.PageCount;
            }
        }
        
        /// <summary>
        /// Takes the DataSource from the selected node's SortContext, or from the highest-priority
        /// column when nothing is selected, which builds the columns when needed. It points Source
        /// at BackupRecords or, when that is null, at the data context's Entries, and does so on
        /// every read, because the source object belongs to the node. The chosen SortContext must
        /// be a DataSource of ItemEntry.
        /// </summary>
        public DataSource<Data.FileSystemVShellDB.ItemEntry> BackupRecordSource {
            get {
                DataSource<Data.FileSystemVShellDB.ItemEntry> source = (((this.currentItem != null) 
                            ? (this.currentItem.SortContext as DataSource<Data.FileSystemVShellDB.ItemEntry>) : (this.SortedItems.First().SortContext as DataSource<Data.FileSystemVShellDB.ItemEntry>)));
                if ((this.BackupRecords != null)) {
                    source.Source = this.BackupRecords;
                }
                else {
                    source.Source = FileSystemVShellDataContext.Instance.Entries;
                }
                return source;
            }
        }
        
        /// <summary>
        /// Same as BackupRecordSource for EntryChangeArgs: Source becomes FileRecords or, when that
        /// is null, FileSystemSyncView.DataContext.Changes. The chosen SortContext must be a
        /// DataSource of EntryChangeArgs.
        /// </summary>
        public DataSource<EntryChangeArgs> FileRecordSource {
            get {
                DataSource<EntryChangeArgs> source = (((this.currentItem != null) 
                            ? (this.currentItem.SortContext as DataSource<EntryChangeArgs>) : (this.SortedItems.First().SortContext as DataSource<EntryChangeArgs>)));
                if ((this.FileRecords != null)) {
                    source.Source = this.FileRecords;
                }
                else {
                    source.Source = FileSystemSyncView.DataContext.Changes;
                }
                return source;
            }
        }
        
        /// <summary>
        /// Set when a page loader reports that nothing more follows, and cleared by ResetPages.
        /// While it is set, forward scrolls stop loading and CanUndo depends only on the window
        /// position.
        /// </summary>
        private bool allPagesLoaded = false;
        
        /// <summary>
        /// Non-generic base, so callers such as ResolveItemRecord and FindItem11 can hold a source
        /// of either record type and call FindRecord on it.
        /// </summary>
        public abstract class DataSourceBase : IQueryCopy {
            
            public abstract ItemInfo FindRecord(string id);
            
            /// <summary>
            /// Parses the last record's key text into root (ParseCriteria); null when it doesn't parse.
            /// </summary>
            public FilterExpression ParseKey(FilterExpression root, string keyText) {
                return this.ParseCriteria(root, keyText);
            }
            
            /// <summary>
            /// Returns a fixed key string, equal to BaseTypeKey here; the projected sources return
            /// a different TypeKey.
            /// </summary>
            public override string TypeKey {
                get {
                    return "__1522205008";
                }
            }
            
            public override string BaseTypeKey {
                get {
                    return "__1522205008";
                }
            }
            
            protected DataSourceBase() {
            }
        }
        
        /// <summary>
        /// Source used by the CurrentTable column. CreateRoot returns null, name lookups return
        /// empty text, and node lookups are forwarded to the linked node's source.
        /// </summary>
        public class NullDataSource : IQueryCopy {
            
            public override string TypeKey {
                get {
                    return "__1522205008";
                }
            }
            
            public override string BaseTypeKey {
                get {
                    return "__1522205008";
                }
            }
            
            public override FilterExpression CreateRoot() {
                return null;
            }
            
            private FileNode[] selectedNames = null;
            
            public NullDataSource(FileNode[] keyColumns) {
                this.selectedNames = keyColumns;
            }
            
            /// <summary>
            /// The copy shares the same key-column array and takes over ParameterExpr.
            /// </summary>
            public override IQueryCopy Copy() {
                return new NullDataSource(this.selectedNames) {
                    ParameterExpr = this.ParameterExpr
                };
            }
            
            /// <summary>
            /// A name lookup gives empty text with isPath and ok set to true, and raises depth by
            /// one.
            /// </summary>
            public override string GetMemberText(RecordBase item, string Name, ref int depth, ref bool isField, out bool isPath, out bool ok) {
                ok = true;
                isPath = true;
                depth = depth + 1;
                return "";
            }
            
            /// <summary>
            /// Forwards to node.Linked's SortContext with depth raised by one, so node.Linked must
            /// be set.
            /// </summary>
            public override string GetMemberText(RecordBase item, FileNode node, ref int depth, ref bool isField, out bool isPath, out bool ok) {
                depth = depth + 1;
                return node.Linked.SortContext.GetMemberText(item, node.Linked, ref depth, ref isField, out isPath, out ok);
            }
            
            public override string GetMemberText(RecordBase item, FileNode node, bool Prefix, ref int depth, ref bool isField, out bool isPath, out bool ok) {
                depth = depth + 1;
                return node.Linked.SortContext.GetMemberText(item, node.Linked, Prefix, ref depth, ref isField, out isPath, out ok);
            }
        }
        
        /// <summary>
        /// Filters and pages an IEnumerable or IQueryable Source. RefreshSource compiles the view
        /// filter into filterLambda and compiledFilter, caches them per filter and joins them with
        /// the shared filter from CombineFilterText. Each subclass's GetRecords orders Source,
        /// appends secondary sorts, and adds a key filter from BuildKeyFilter so a page starts
        /// after the previous page's last record. Static fields are separate for each closed
        /// generic type, so ItemEntry and EntryChangeArgs sources keep separate caches and shared
        /// filters.
        /// </summary>
        public abstract class DataSource<ItemType> : DataSourceBase where ItemType : RecordBase, ItemInfo {
            
            /// <summary>
            /// Returns the ordered, filtered records after last, or all of them when last is null;
            /// returns null with ok false when an ordering or key step fails.
            /// </summary>
            public abstract IEnumerable<ItemType> GetRecords(ItemInfo last, out bool ok);
            
            /// <summary>
            /// Replaced by BackupRecordSource and FileRecordSource on every read of those
            /// properties.
            /// </summary>
            public IEnumerable<ItemType> Source = null;
            
            /// <summary>
            /// Parameter used when there is no filterLambda. Keeping one object across calls lets
            /// key filters found in keyFilterCache match, since that cache checks the parameter
            /// object.
            /// </summary>
            protected ParameterExpression parameterExpr = null;
            
            protected FilterExpression appliedFilter = null;
            
            protected FilterExpression lastFilter = null;
            
            /// <summary>
            /// Expression form of the view filter, used on IQueryable sources so the query provider
            /// can translate it; compiledFilter is the delegate form used on in-memory sources.
            /// </summary>
            protected Expression<Func<ItemType, bool>> filterLambda = null;
            
            protected Func<ItemType, bool> compiledFilter = null;
            
            /// <summary>
            /// Text produced by ToExpression for the current filter, read and written through
            /// Title.
            /// </summary>
            public string FilterText = "";
            
            public DataSource() {
            }
            
            /// <summary>
            /// Only IQueryable sources, such as a LINQ to SQL Table, and List&lt;T&gt; count as
            /// writable; any other enumerable, e.g. an array, makes CommitChanges and
            /// DiscardChanges return at once.
            /// </summary>
            public bool IsWritable {
                get {
                    return ((this.Source is IQueryable<ItemType>) 
                                || (this.Source is List<ItemType>));
                }
            }
            
            /// <summary>
            /// Each key-filter parse starts from a new BackupConditionGroup.
            /// </summary>
            public override FilterExpression CreateRoot() {
                return new BackupConditionGroup();
            }
            
            /// <summary>
            /// Builds a predicate for the records after last in key order. The key text from
            /// GetKeyText(last, Keys) is parsed into a new root; when the whole text becomes that
            /// root, it is turned into an expression that holds last as a constant, then compiled
            /// and cached in keyFilterCache. A cached entry is used only when it was built with the
            /// same parameter object. With no last record, both outputs stay null and no key filter
            /// applies.
            /// </summary>
            protected virtual void BuildKeyFilter(ItemInfo last, string[] Keys, ParameterExpression parameter, out Expression<Func<ItemType, bool>> keyLambda, out Func<ItemType, bool> keyFilter, out bool ok) {
                ok = true;
                keyLambda = null;
                keyFilter = null;
                if ((last != null)) {
                    string keyText = this.GetKeyText(last, Keys, out ok);
                    if ((ok == false)) {
                        return;
                    }
                    // The cache key is last's _266192267 followed by "_(", the key text and ")";
                    // e.g. "7" and key text "K" give "7_(K)".
                    string cacheKey = (last._266192267 + ("_(" + (keyText + ")")));
                    ArrayList cached = null;
                    if ((!keyFilterCache.TryGetValue(cacheKey, out cached) 
                                    || ((cached[2] as ParameterExpression) != parameter))) {
                        FilterExpression root = this.CreateRoot();
                        FilterExpression parsed = this.ParseKey(root, keyText);
                        // If parsing fails or returns another node, nothing is cached and both
                        // outputs stay null while ok remains true, so the page is read without a
                        // key filter.
                        if (((parsed != null) 
                                    && (root == parsed))) {
                            ConstantExpression lastRecord = Expression.Constant(last);
                            string text;
                            Expression condition = parsed.ToExpression(parameter, lastRecord, false, out text);
                            keyLambda = Expression.Lambda<Func<ItemType, bool>>(condition, new ParameterExpression[] {
                                    parameter});
                            keyFilter = keyLambda.Compile();
                            if ((cached == null)) {
                                cached = new ArrayList();
                                cached.Add(keyLambda);
                                cached.Add(keyFilter);
                                cached.Add(parameter);
                                keyFilterCache.Add(cacheKey, cached);
                            }
                            else {
                                cached[0] = keyLambda;
                                cached[1] = keyFilter;
                                cached[2] = parameter;
                            }
                        }
                    }
                    else {
                        keyLambda = (cached[0] as Expression<Func<ItemType, bool>>);
                        keyFilter = (cached[1] as Func<ItemType, bool>);
                    }
                }
            }
            
            /// <summary>
            /// Maps a column name to text for the entity found by ResolveEntity. Path columns give
            /// "_2049591891." followed by this source's Path and the member name. BackupDate gives
            /// the record's own DateTime value in invariant culture, as year-month-day and hours,
            /// minutes, seconds and milliseconds, followed by " Utc", with isPath false.
            /// SavedFileID gives "null" when the record's _310014389 is null. Unknown names set ok
            /// to false and return empty text.
            /// </summary>
            public override string GetMemberText(RecordBase item, string Name, ref int depth, ref bool isField, out bool isPath, out bool ok) {
                isPath = true;
                ok = true;
                ItemType entity = this.ResolveEntity(item, false);
                string text;
                switch (Name) {
                    case "BackupID":
                        isField = true;
                        text = ("_2049591891." + (this.Path + "_266192267"));
                        break;
                    case "FileID":
                        isField = true;
                        text = ("_2049591891." + (this.Path + "Label"));
                        break;
                    case "StoreID":
                        isField = true;
                        text = ("_2049591891." + (this.Path + "_1422317499"));
                        break;
                    case "SavedFileID":
                        isField = true;
                        if ((entity._310014389 == null)) {
                            isPath = false;
                            text = "null";
                        }
                        else {
                            text = ("_2049591891." + (this.Path + "_310014389"));
                        }
                        break;
                    case "BackupDate":
                        isPath = false;
                        isField = true;
                        DateTime date = entity.__197663716;
                        text = (date.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + " Utc");
                        break;
                    case "VersionInfo":
                        isField = true;
                        text = ("_2049591891." + (this.Path + "_932990359"));
                        break;
                    default:
                        ok = false;
                        text = "";
                        break;
                }
                return text;
            }
            
            public override string GetMemberText(RecordBase item, FileNode node, ref int depth, ref bool isField, out bool isPath, out bool ok) {
                return this.GetMemberText(item, node, true, ref depth, ref isField, out isPath, out ok);
            }
            
            /// <summary>
            /// Same mapping keyed by node.Name, where Prefix false leaves out the "_2049591891."
            /// lead. The three link cases descend into node.Linked: they set the linked source's
            /// Path to this Path, the link member and a dot, and ask that source for its member
            /// text with Prefix false. When Prefix is false and the linked result is not a path,
            /// the lead is added back. depth rises by one for each link.
            /// </summary>
            public override string GetMemberText(RecordBase item, FileNode node, bool Prefix, ref int depth, ref bool isField, out bool isPath, out bool ok) {
                isPath = true;
                ok = true;
                // For a group-only column source, ResolveEntity reads only the last Path segment.
                ItemType entity = this.ResolveEntity(item, ((node.ColumnSource != null) 
                                && node.ColumnSource.IsGroupOnly));
                string text;
                string linkedText;
                string innerText;
                switch (node.Name) {
                    case "BackupID":
                        isField = true;
                        if ((Prefix == false)) {
                            text = (this.Path + "_266192267");
                        }
                        else {
                            text = ("_2049591891." + (this.Path + "_266192267"));
                        }
                        break;
                    case "FileID":
                        isField = true;
                        if ((Prefix == false)) {
                            text = (this.Path + "Label");
                        }
                        else {
                            text = ("_2049591891." + (this.Path + "Label"));
                        }
                        break;
                    case "StoreID":
                        isField = true;
                        if ((Prefix == false)) {
                            text = (this.Path + "_1422317499");
                        }
                        else {
                            text = ("_2049591891." + (this.Path + "_1422317499"));
                        }
                        break;
                    case "SavedFileID":
                        isField = true;
                        if ((entity._310014389 == null)) {
                            isPath = false;
                            text = "null";
                        }
                        else {
                            if ((Prefix == false)) {
                                text = (this.Path + "_310014389");
                            }
                            else {
                                text = ("_2049591891." + (this.Path + "_310014389"));
                            }
                        }
                        break;
                    case "BackupDate":
                        isPath = false;
                        isField = true;
                        DateTime date = entity.__197663716;
                        text = (date.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + " Utc");
                        break;
                    case "VersionInfo":
                        isField = true;
                        if ((Prefix == false)) {
                            text = (this.Path + "_932990359");
                        }
                        else {
                            text = ("_2049591891." + (this.Path + "_932990359"));
                        }
                        break;
                    case "FileBackupStoreRef":
                        // A link column without a linked node cannot be resolved, so ok is set to
                        // false and the text is null.
                        if ((node.Linked == null)) {
                            ok = false;
                            text = null;
                            break;
                        }
                        depth = depth + 1;
                        linkedText = node.Linked.SortContext.Path;
                        // With an empty Path the linked source's Path becomes "_939314360.", so
                        // its member texts name fields reached through that link member.
                        node.Linked.SortContext.Path = (this.Path + "_939314360.");
                        if ((FileSystemSyncView.IsInitialized == false)) {
                            if ((Prefix == false)) {
                                innerText = node.Linked.SortContext.GetMemberText(entity, node.Linked, false, ref depth, ref isField, out isPath, out ok);
                                if ((isPath == false)) {
                                    linkedText = ("_2049591891." + innerText);
                                }
                                else {
                                    linkedText = innerText;
                                }
                            }
                            else {
                                linkedText = node.Linked.SortContext.GetMemberText(entity, node.Linked, false, ref depth, ref isField, out isPath, out ok);
                            }
                        }
                        else {
                            if ((Prefix == false)) {
                                innerText = node.Linked.SortContext.GetMemberText(entity, node.Linked, false, ref depth, ref isField, out isPath, out ok);
                                if ((isPath == false)) {
                                    linkedText = ("_2049591891." + innerText);
                                }
                                else {
                                    linkedText = innerText;
                                }
                            }
                            else {
                                linkedText = node.Linked.SortContext.GetMemberText(entity, node.Linked, false, ref depth, ref isField, out isPath, out ok);
                            }
                        }
                        // A failure inside the linked source returns null text and keeps ok false.
                        if ((ok == false)) {
                            text = null;
                            break;
                        }
                        text = linkedText;
                        break;
                    case "FileNode_FileID":
                        if ((node.Linked == null)) {
                            ok = false;
                            text = null;
                            break;
                        }
                        depth = depth + 1;
                        linkedText = node.Linked.SortContext.Path;
                        node.Linked.SortContext.Path = (this.Path + "_1672665524.");
                        if ((FileSystemSyncView.IsInitialized == false)) {
                            if ((Prefix == false)) {
                                innerText = node.Linked.SortContext.GetMemberText(entity, node.Linked, false, ref depth, ref isField, out isPath, out ok);
                                if ((isPath == false)) {
                                    linkedText = ("_2049591891." + innerText);
                                }
                                else {
                                    linkedText = innerText;
                                }
                            }
                            else {
                                linkedText = node.Linked.SortContext.GetMemberText(entity, node.Linked, false, ref depth, ref isField, out isPath, out ok);
                            }
                        }
                        else {
                            if ((Prefix == false)) {
                                innerText = node.Linked.SortContext.GetMemberText(entity, node.Linked, false, ref depth, ref isField, out isPath, out ok);
                                if ((isPath == false)) {
                                    linkedText = ("_2049591891." + innerText);
                                }
                                else {
                                    linkedText = innerText;
                                }
                            }
                            else {
                                linkedText = node.Linked.SortContext.GetMemberText(entity, node.Linked, false, ref depth, ref isField, out isPath, out ok);
                            }
                        }
                        if ((ok == false)) {
                            text = null;
                            break;
                        }
                        text = linkedText;
                        break;
                    case "FileNode_SavedFileID":
                        if ((node.Linked == null)) {
                            ok = false;
                            text = null;
                            break;
                        }
                        depth = depth + 1;
                        linkedText = node.Linked.SortContext.Path;
                        node.Linked.SortContext.Path = (this.Path + "__926991476.");
                        if ((FileSystemSyncView.IsInitialized == false)) {
                            // When the record's __926991476 is null the text is "null" and isField
                            // false, and the linked source is not asked.
                            if ((((object)entity as EntryChangeArgs).__926991476 == null)) {
                                isField = false;
                                linkedText = "null";
                            }
                            else {
                                if ((node.Linked == null)) {
                                    isField = false;
                                    linkedText = null;
                                }
                                else {
                                    if ((Prefix == false)) {
                                        innerText = node.Linked.SortContext.GetMemberText(entity, node.Linked, false, ref depth, ref isField, out isPath, out ok);
                                        if ((isPath == false)) {
                                            linkedText = ("_2049591891." + innerText);
                                        }
                                        else {
                                            linkedText = innerText;
                                        }
                                    }
                                    else {
                                        linkedText = node.Linked.SortContext.GetMemberText(entity, node.Linked, false, ref depth, ref isField, out isPath, out ok);
                                    }
                                }
                            }
                        }
                        else {
                            if ((((object)entity as Data.FileSystemVShellDB.ItemEntry).__926991476 == null)) {
                                isField = false;
                                linkedText = "null";
                            }
                            else {
                                if ((node.Linked == null)) {
                                    isField = false;
                                    linkedText = null;
                                }
                                else {
                                    if ((Prefix == false)) {
                                        innerText = node.Linked.SortContext.GetMemberText(entity, node.Linked, false, ref depth, ref isField, out isPath, out ok);
                                        if ((isPath == false)) {
                                            linkedText = ("_2049591891." + innerText);
                                        }
                                        else {
                                            linkedText = innerText;
                                        }
                                    }
                                    else {
                                        linkedText = node.Linked.SortContext.GetMemberText(entity, node.Linked, false, ref depth, ref isField, out isPath, out ok);
                                    }
                                }
                            }
                        }
                        if ((ok == false)) {
                            text = null;
                            break;
                        }
                        text = linkedText;
                        break;
                    default:
                        ok = false;
                        text = "";
                        break;
                }
                return text;
            }
            
            /// <summary>
            /// With a blank Path, returns the item itself as ItemType. Otherwise a Path such as
            /// "A.B." is split into A and B, and each property is read in turn by reflection; with
            /// last true only B is read, directly from the item. Each segment must name a public
            /// property of the object reached so far, and a result of another type gives null.
            /// </summary>
            protected ItemType ResolveEntity(RecordBase item, bool last) {
                if ((this.Path.Trim() == "")) {
                    return (item as ItemType);
                }
                else {
                    string[] pt = this.Path.TrimEnd(new char[] {
                                '.'}).Split(new char[] {
                                '.'});
                    object obj = item;
                    if (last) {
                        PropertyInfo pinfo = obj.GetType().GetProperty(pt[(pt.Length - 1)]);
                        obj = pinfo.GetValue(obj, null);
                    }
                    else {
                        for (int i = 0; (i < pt.Length); i++) {
                            PropertyInfo pinfo = obj.GetType().GetProperty(pt[i]);
                            obj = pinfo.GetValue(obj, null);
                        }
                    }
                    return (obj as ItemType);
                }
            }
            
            /// <summary>
            /// Non-forced refresh, which reuses the cached compilation for the filter when there is
            /// one.
            /// </summary>
            public void RefreshSource(FilterExpression filter) {
                this.RefreshSource(filter, false);
            }
            
            /// <summary>
            /// Sets filterLambda, compiledFilter and FilterText for filter, reusing the static
            /// filterCache entry unless force is set. A null filter is cached under emptyFilterKey.
            /// With a shared filter, the result is (not IsHidden, or the shared condition) combined
            /// with the view filter, or only that first part when there is no view filter. Without
            /// a shared filter, the view filter alone applies, and null means no filtering.
            /// </summary>
            public void RefreshSource(FilterExpression filter, bool force) {
                this.appliedFilter = filter;
                ArrayList cached;
                FilterExpression key = ((filter != null) 
                            ? (filter) : (DataSource<ItemType>.emptyFilterKey));
                if ((force 
                                || !DataSource<ItemType>.filterCache.TryGetValue(key, out cached))) {
                    cached = new ArrayList();
                    Expression<Func<ItemType, bool>> lambda;
                    if ((filter != null)) {
                        // Uses the shared lambda's parameter so the shared body and the new body
                        // can be combined into one lambda.
                        ParameterExpression parameter = ((DataSource<ItemType>.sharedFilterLambda == null) 
                                    ? (Expression.Parameter(typeof(ItemType), "d")) : (DataSource<ItemType>.sharedFilterLambda.Parameters[0]));
                        lambda = Expression.Lambda<Func<ItemType, bool>>(filter.ToExpression(parameter, out this.FilterText), new ParameterExpression[] {
                                    parameter});
                    }
                    else {
                        lambda = null;
                    }
                    if ((DataSource<ItemType>.sharedFilterLambda == null)) {
                        this.filterLambda = lambda;
                        this.compiledFilter = ((this.filterLambda == null) 
                                    ? null : this.filterLambda.Compile());
                    }
                    else {
                        if ((lambda != null)) {
                            ParameterExpression parameter = DataSource<ItemType>.sharedFilterLambda.Parameters[0];
                            // A record whose IsHidden is false passes the shared part
                            // unconditionally; a hidden record must also satisfy the shared
                            // condition.
                            UnaryExpression notHidden = Expression.Not(Expression.PropertyOrField(parameter, "IsHidden"));
                            BinaryExpression shared = Expression.OrElse(notHidden, DataSource<ItemType>.sharedFilterLambda.Body);
                            this.filterLambda = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(shared, lambda.Body), new ParameterExpression[] {
                                    parameter});
                            this.compiledFilter = this.filterLambda.Compile();
                        }
                        else {
                            ParameterExpression parameter = DataSource<ItemType>.sharedFilterLambda.Parameters[0];
                            UnaryExpression notHidden = Expression.Not(Expression.PropertyOrField(parameter, "IsHidden"));
                            BinaryExpression shared = Expression.OrElse(notHidden, DataSource<ItemType>.sharedFilterLambda.Body);
                            this.filterLambda = Expression.Lambda<Func<ItemType, bool>>(shared, new ParameterExpression[] {
                                    parameter});
                            this.compiledFilter = this.filterLambda.Compile();
                        }
                    }
                    // Entries hold the lambda, the text and the delegate at indexes 0, 1 and 2;
                    // the branch below reads them in that order.
                    cached.Add(this.filterLambda);
                    cached.Add(this.FilterText);
                    cached.Add(this.compiledFilter);
                    // Without force this point is reached only when the key was missing, so Add
                    // cannot meet a duplicate; with force an existing entry is overwritten.
                    if (((force == false) 
                                    || (DataSource<ItemType>.filterCache.ContainsKey(key) == false))) {
                        DataSource<ItemType>.filterCache.Add(key, cached);
                    }
                    else {
                        DataSource<ItemType>.filterCache[key] = cached;
                    }
                }
                else {
                    this.filterLambda = (cached[0] as Expression<Func<ItemType, bool>>);
                    this.FilterText = (cached[1] as string);
                    this.compiledFilter = (cached[2] as Func<ItemType, bool>);
                }
                this.lastFilter = filter;
            }
            
            /// <summary>
            /// Maintains the static shared filter for this record type. Each call empties
            /// filterCache, because the cached lambdas were built with the old shared body. Null
            /// clears the shared lambda and delegate and returns empty text. Otherwise the new
            /// condition is ANDed onto the existing shared lambda, reusing its parameter, the
            /// result is recompiled, and only the new condition's text is returned.
            /// </summary>
            public static string CombineFilterText(FilterExpression filter) {
                if ((filter == null)) {
                    if ((DataSource<ItemType>.filterCache != null)) {
                        DataSource<ItemType>.filterCache.Clear();
                    }
                    DataSource<ItemType>.sharedFilterLambda = null;
                    DataSource<ItemType>.sharedCompiledFilter = null;
                    return "";
                }
                else {
                    if ((DataSource<ItemType>.filterCache != null)) {
                        DataSource<ItemType>.filterCache.Clear();
                    }
                    string text;
                    if ((DataSource<ItemType>.sharedFilterLambda == null)) {
                        ParameterExpression parameter = Expression.Parameter(typeof(ItemType), "d");
                        DataSource<ItemType>.sharedFilterLambda = Expression.Lambda<Func<ItemType, bool>>(filter.ToExpression(parameter, true, out text), new ParameterExpression[] {
                                    parameter});
                        DataSource<ItemType>.sharedCompiledFilter = DataSource<ItemType>.sharedFilterLambda.Compile();
                    }
                    else {
                        ParameterExpression parameter = DataSource<ItemType>.sharedFilterLambda.Parameters[0];
                        DataSource<ItemType>.sharedFilterLambda = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(DataSource<ItemType>.sharedFilterLambda.Body, filter.ToExpression(parameter, true, out text)), new ParameterExpression[] {
                                    parameter});
                        DataSource<ItemType>.sharedCompiledFilter = DataSource<ItemType>.sharedFilterLambda.Compile();
                    }
                    return text;
                }
            }
            
            /// <summary>
            /// Removes one cached compilation so the next refresh for that filter compiles again.
            /// </summary>
            public void RemoveCachedFilter(FilterExpression key) {
                DataSource<ItemType>.filterCache.Remove(key);
            }
            
            /// <summary>
            /// Counts Source after the view filter. On an IQueryable the expression is passed so
            /// the provider does the count; otherwise compiledFilter runs in memory. Any exception,
            /// including the ArgumentNullException thrown for a null Source, shows its message and
            /// gives 0.
            /// </summary>
            public int CountRecords() {
                try {
                    int count;
                    if ((this.filterLambda == null)) {
                        if ((this.Source is IQueryable<ItemType>)) {
                            count = this.Source.AsQueryable().Select(d => d).Count();
                        }
                        else {
                            count = this.Source.Select(d => d).Count();
                        }
                    }
                    else {
                        if ((this.Source is IQueryable<ItemType>)) {
                            count = this.Source.AsQueryable().Select(d => d).Where(this.filterLambda).Count();
                        }
                        else {
                            count = this.Source.Select(d => d).Where(this.compiledFilter).Count();
                        }
                    }
                    return count;
                }
                catch (Exception ex) {
                    MessageBox.Show(ex.Message);
                    return 0;
                }
            }
            
            /// <summary>
            /// A LINQ to SQL Table queues the insert until changes are submitted, while a List
            /// receives the item at once.
            /// </summary>
            public void InsertOnSubmit(ItemType item) {
                if (this.IsWritable) {
                    if ((this.Source is Table<ItemType>)) {
                        (this.Source as Table<ItemType>).InsertOnSubmit(item);
                    }
                    else {
                        if ((this.Source is List<ItemType>)) {
                            (this.Source as List<ItemType>).Add(item);
                        }
                    }
                }
            }
            
            /// <summary>
            /// A Table queues the deletion with DeleteOnSubmit, while a List removes the item at
            /// once.
            /// </summary>
            public void RemoveOnSubmit(ItemType item) {
                if (this.IsWritable) {
                    if ((this.Source is Table<ItemType>)) {
                        (this.Source as Table<ItemType>).DeleteOnSubmit(item);
                    }
                    else {
                        if ((this.Source is List<ItemType>)) {
                            (this.Source as List<ItemType>).Remove(item);
                        }
                    }
                }
            }
            
            /// <summary>
            /// An EntitySet that has neither loaded nor been assigned values is left unchanged.
            /// </summary>
            public void AddToEntitySet(ItemType item) {
                if ((this.Source is EntitySet<ItemType>)) {
                    EntitySet<ItemType> set = (this.Source as EntitySet<ItemType>);
                    if (set.HasLoadedOrAssignedValues) {
                        set.Add(item);
                    }
                }
            }
            
            public void RemoveFromEntitySet(ItemType item) {
                if ((this.Source is EntitySet<ItemType>)) {
                    EntitySet<ItemType> set = (this.Source as EntitySet<ItemType>);
                    if (set.HasLoadedOrAssignedValues) {
                        set.Remove(item);
                    }
                }
            }
            
            /// <summary>
            /// Finds the one record whose _266192267 equals id and whose _52993035 is false. When
            /// FileSystemSyncView is initialized and the source is not queryable, it looks the id
            /// up in the data context's EntryIndex instead of scanning Source. With a shared filter
            /// the match must also pass that filter. SingleOrDefault returns null for no match and
            /// throws when two records match.
            /// </summary>
            public override ItemInfo FindRecord(string id) {
                ItemType record = default(ItemType);
                Data.FileSystemVShellDB.ItemEntry entry;
                // Without a shared filter only the id and _52993035 tests apply.
                if ((DataSource<ItemType>.sharedFilterLambda == null)) {
                    if (FileSystemSyncView.IsInitialized) {
                        if ((FileSystemVShellDataContext.Instance.EntryIndex.TryGetValue(id, out entry) 
                                        && (entry._52993035 == false))) {
                            return entry;
                        }
                    }
                    else {
                        record = this.Source.Where(d => ((d._266192267 == id) 
                                            && (d._52993035 == false))).SingleOrDefault();
                    }
                }
                else {
                    // Queryable sources get the shared filter as an expression for the provider to
                    // translate, even when FileSystemSyncView is initialized.
                    if ((this.Source is IQueryable<ItemType>)) {
                        record = this.Source.AsQueryable().Where(d => ((d._266192267 == id) 
                                            && (d._52993035 == false))).Where(DataSource<ItemType>.sharedFilterLambda).SingleOrDefault();
                    }
                    else {
                        // In-memory sources use the index lookup, and the compiled shared filter
                        // is run on the entry found.
                        if (FileSystemSyncView.IsInitialized) {
                            if (((FileSystemVShellDataContext.Instance.EntryIndex.TryGetValue(id, out entry) 
                                            && (entry._52993035 == false)) 
                                            && DataSource<ItemType>.sharedCompiledFilter((object)entry as ItemType))) {
                                return entry;
                            }
                        }
                        else {
                            record = this.Source.Where(d => ((d._266192267 == id) 
                                                && (d._52993035 == false))).SingleOrDefault();
                        }
                    }
                }
                return record;
            }
            
            /// <summary>
            /// Key used for the null filter in filterCache, because a Dictionary does not accept
            /// null keys.
            /// </summary>
            private static FilterExpression emptyFilterKey = new BackupConditionGroup();
            
            /// <summary>
            /// Compilations per filter object: each entry holds the lambda, the text and the
            /// delegate.
            /// </summary>
            protected static Dictionary<FilterExpression, ArrayList> filterCache = new Dictionary<FilterExpression, ArrayList>();
            
            /// <summary>
            /// Key-filter compilations per last-record key string: each entry holds the lambda, the
            /// delegate and the parameter they were built on.
            /// </summary>
            protected static Dictionary<string, ArrayList> keyFilterCache = new Dictionary<string, ArrayList>();
            
            /// <summary>
            /// The AND of every filter given to CombineFilterText since it was last called with
            /// null.
            /// </summary>
            protected static Expression<Func<ItemType, bool>> sharedFilterLambda = null;
            
            protected static Func<ItemType, bool> sharedCompiledFilter = null;
        }
        
        /// <summary>
        /// Source that orders by _266192267, the member the BackupID column reads, and appends the
        /// key columns named in its constructor.
        /// </summary>
        public class NameOrderedSource<ItemType> : DataSource<ItemType> where ItemType : RecordBase, ItemInfo {
            
            protected string[] selectedNames = null;
            
            public NameOrderedSource(string[] keyNames) {
                this.selectedNames = keyNames;
            }
            
            public override IQueryCopy Copy() {
                return new NameOrderedSource<ItemType>(this.selectedNames) {
                    ParameterExpr = this.ParameterExpr
                };
            }
            
            /// <summary>
            /// Orders by _266192267 in the QueryContext direction and applies the linked node's
            /// sort. It then appends sorts for the named key columns that are not group-only and
            /// not already in the chain, and finally adds the key filter for the previous page
            /// together with the view filter. Returns null with ok false when any step fails.
            /// </summary>
            public override IEnumerable<ItemType> GetRecords(ItemInfo last, out bool ok) {
                ok = true;
                IEnumerable<ItemType> records;
                if (this.QueryContext.Ascending) {
                    if ((this.Source is IQueryable<ItemType>)) {
                        records = this.Source.AsQueryable().OrderBy(d => d._266192267);
                    }
                    else {
                        records = this.Source.OrderBy(d => d._266192267);
                    }
                }
                else {
                    if ((this.Source is IQueryable<ItemType>)) {
                        records = this.Source.AsQueryable().OrderByDescending(d => d._266192267);
                    }
                    else {
                        records = this.Source.OrderByDescending(d => d._266192267);
                    }
                }
                // The linked appender sees an ordered sequence, so its keys are added with ThenBy
                // after the primary order.
                if ((this.QueryContext.Linked != null)) {
                    this.QueryContext.Linked.ItemAppender.ApplySort<ItemType>(ref records, out ok);
                    if ((ok == false)) {
                        return null;
                    }
                }
                if (((this.selectedNames != null) 
                            && (this.selectedNames.Length > 0))) {
                    // Picks the QueryContext columns whose names are listed; e.g. {"BackupID"} for
                    // the date and version sources adds BackupID as a tie-breaker.
                    IEnumerable<FileNode> matches = this.QueryContext.Columns.Where(d => this.selectedNames.Contains(d.Name));
                    FileNode[] chain = this.QueryContext.Chain;
                    AppendResult appended;
                    foreach (FileNode node in matches) {
                        if ((node.IsGroupOnly 
                                    || ((node.ColumnSource != null) 
                                    && node.ColumnSource.IsGroupOnly))) {
                            continue;
                        }
                        bool found = false;
                        // A column already in the chain is skipped, since the chain orders by it
                        // already.
                        foreach (FileNode existing in chain) {
                            if ((existing.Name == node.Name)) {
                                found = true;
                                break;
                            }
                        }
                        if ((found == false)) {
                            node.ItemAppender.Append<ItemType>(ref records, this.QueryContext.Ascending, out appended, out ok);
                            if ((ok == false)) {
                                return null;
                            }
                        }
                    }
                }
                Expression<Func<ItemType, bool>> keyLambda = null;
                Func<ItemType, bool> keyFilter = null;
                Func<ItemType, bool> combined = null;
                // The key filter must use filterLambda's parameter so the two bodies can be joined
                // with AndAlso into one lambda.
                ParameterExpression parameter;
                if ((this.filterLambda != null)) {
                    parameter = this.filterLambda.Parameters[0];
                }
                else {
                    if ((this.parameterExpr == null)) {
                        this.parameterExpr = Expression.Parameter(typeof(ItemType), "d");
                    }
                    parameter = this.parameterExpr;
                }
                this.BuildKeyFilter(last, this.selectedNames, parameter, out keyLambda, out keyFilter, out ok);
                if ((ok == false)) {
                    return null;
                }
                if ((this.filterLambda != null)) {
                    if ((keyLambda != null)) {
                        keyLambda = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(keyLambda.Body, this.filterLambda.Body), new ParameterExpression[] {
                                parameter});
                        // For in-memory records both delegates run, so the key filter is tested
                        // before the view filter; the joined expression serves only IQueryable
                        // records.
                        combined = d => (keyFilter(d) && this.compiledFilter(d));
                    }
                    else {
                        keyLambda = this.filterLambda;
                        keyFilter = this.compiledFilter;
                    }
                }
                if ((keyLambda != null)) {
                    // records stays queryable when Source was, so the expression goes to the
                    // provider; otherwise the delegate filters in memory.
                    if ((records is IQueryable<ItemType>)) {
                        records = records.AsQueryable().Where(keyLambda);
                    }
                    else {
                        records = records.Where(((combined != null) 
                                        ? combined : keyFilter));
                    }
                }
                return records;
            }
        }
        
        /// <summary>
        /// Same steps as NameOrderedSource, with the DateTime member __197663716 as the primary
        /// order.
        /// </summary>
        public class DateOrderedSource<ItemType> : DataSource<ItemType> where ItemType : RecordBase, ItemInfo {
            
            protected string[] selectedNames = null;
            
            public DateOrderedSource(string[] keyNames) {
                this.selectedNames = keyNames;
            }
            
            public override IQueryCopy Copy() {
                return new DateOrderedSource<ItemType>(this.selectedNames) {
                    ParameterExpr = this.ParameterExpr
                };
            }
            
            /// <summary>
            /// Orders by __197663716, then adds the linked sort, the BackupID key column, the key
            /// filter and the view filter exactly as NameOrderedSource.GetRecords does.
            /// </summary>
            public override IEnumerable<ItemType> GetRecords(ItemInfo last, out bool ok) {
                ok = true;
                IEnumerable<ItemType> records;
                if (this.QueryContext.Ascending) {
                    if ((this.Source is IQueryable<ItemType>)) {
                        records = this.Source.AsQueryable().OrderBy(d => d.__197663716);
                    }
                    else {
                        records = this.Source.OrderBy(d => d.__197663716);
                    }
                }
                else {
                    if ((this.Source is IQueryable<ItemType>)) {
                        records = this.Source.AsQueryable().OrderByDescending(d => d.__197663716);
                    }
                    else {
                        records = this.Source.OrderByDescending(d => d.__197663716);
                    }
                }
                if ((this.QueryContext.Linked != null)) {
                    this.QueryContext.Linked.ItemAppender.ApplySort<ItemType>(ref records, out ok);
                    if ((ok == false)) {
                        return null;
                    }
                }
                // The date node's source is built with {"BackupID"}, so same-date records are
                // ordered by BackupID and the key filter can tell them apart.
                if (((this.selectedNames != null) 
                            && (this.selectedNames.Length > 0))) {
                    IEnumerable<FileNode> matches = this.QueryContext.Columns.Where(d => this.selectedNames.Contains(d.Name));
                    FileNode[] chain = this.QueryContext.Chain;
                    AppendResult appended;
                    foreach (FileNode node in matches) {
                        if ((node.IsGroupOnly 
                                    || ((node.ColumnSource != null) 
                                    && node.ColumnSource.IsGroupOnly))) {
                            continue;
                        }
                        bool found = false;
                        foreach (FileNode existing in chain) {
                            if ((existing.Name == node.Name)) {
                                found = true;
                                break;
                            }
                        }
                        if ((found == false)) {
                            node.ItemAppender.Append<ItemType>(ref records, this.QueryContext.Ascending, out appended, out ok);
                            if ((ok == false)) {
                                return null;
                            }
                        }
                    }
                }
                Expression<Func<ItemType, bool>> keyLambda = null;
                Func<ItemType, bool> keyFilter = null;
                Func<ItemType, bool> combined = null;
                ParameterExpression parameter;
                if ((this.filterLambda != null)) {
                    parameter = this.filterLambda.Parameters[0];
                }
                else {
                    if ((this.parameterExpr == null)) {
                        this.parameterExpr = Expression.Parameter(typeof(ItemType), "d");
                    }
                    parameter = this.parameterExpr;
                }
                // Keys passes the key names, e.g. BackupID, to BuildKeyFilter so the next page
                // starts after the last record in this combined order.
                this.BuildKeyFilter(last, this.selectedNames, parameter, out keyLambda, out keyFilter, out ok);
                if ((ok == false)) {
                    return null;
                }
                if ((this.filterLambda != null)) {
                    if ((keyLambda != null)) {
                        keyLambda = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(keyLambda.Body, this.filterLambda.Body), new ParameterExpression[] {
                                parameter});
                        combined = d => (keyFilter(d) && this.compiledFilter(d));
                    }
                    else {
                        keyLambda = this.filterLambda;
                        keyFilter = this.compiledFilter;
                    }
                }
                if ((keyLambda != null)) {
                    if ((records is IQueryable<ItemType>)) {
                        records = records.AsQueryable().Where(keyLambda);
                    }
                    else {
                        records = records.Where(((combined != null) 
                                        ? combined : keyFilter));
                    }
                }
                return records;
            }
        }
        
        /// <summary>
        /// Same steps as NameOrderedSource, with _932990359, the member the VersionInfo column
        /// reads, as the primary order.
        /// </summary>
        public class VersionOrderedSource<ItemType> : DataSource<ItemType> where ItemType : RecordBase, ItemInfo {
            
            protected string[] selectedNames = null;
            
            public VersionOrderedSource(string[] keyNames) {
                this.selectedNames = keyNames;
            }
            
            public override IQueryCopy Copy() {
                return new VersionOrderedSource<ItemType>(this.selectedNames) {
                    ParameterExpr = this.ParameterExpr
                };
            }
            
            /// <summary>
            /// Orders by _932990359 and then follows the same linked-sort, key-column and filter
            /// steps as the other ordered sources.
            /// </summary>
            public override IEnumerable<ItemType> GetRecords(ItemInfo last, out bool ok) {
                ok = true;
                IEnumerable<ItemType> records;
                if (this.QueryContext.Ascending) {
                    if ((this.Source is IQueryable<ItemType>)) {
                        records = this.Source.AsQueryable().OrderBy(d => d._932990359);
                    }
                    else {
                        records = this.Source.OrderBy(d => d._932990359);
                    }
                }
                else {
                    if ((this.Source is IQueryable<ItemType>)) {
                        records = this.Source.AsQueryable().OrderByDescending(d => d._932990359);
                    }
                    else {
                        records = this.Source.OrderByDescending(d => d._932990359);
                    }
                }
                if ((this.QueryContext.Linked != null)) {
                    this.QueryContext.Linked.ItemAppender.ApplySort<ItemType>(ref records, out ok);
                    if ((ok == false)) {
                        return null;
                    }
                }
                // The version node's source is also built with {"BackupID"}, which becomes the
                // tie-breaker for equal versions.
                if (((this.selectedNames != null) 
                            && (this.selectedNames.Length > 0))) {
                    IEnumerable<FileNode> matches = this.QueryContext.Columns.Where(d => this.selectedNames.Contains(d.Name));
                    FileNode[] chain = this.QueryContext.Chain;
                    AppendResult appended;
                    foreach (FileNode node in matches) {
                        if ((node.IsGroupOnly 
                                    || ((node.ColumnSource != null) 
                                    && node.ColumnSource.IsGroupOnly))) {
                            continue;
                        }
                        bool found = false;
                        foreach (FileNode existing in chain) {
                            if ((existing.Name == node.Name)) {
                                found = true;
                                break;
                            }
                        }
                        if ((found == false)) {
                            node.ItemAppender.Append<ItemType>(ref records, this.QueryContext.Ascending, out appended, out ok);
                            if ((ok == false)) {
                                return null;
                            }
                        }
                    }
                }
                Expression<Func<ItemType, bool>> keyLambda = null;
                Func<ItemType, bool> keyFilter = null;
                Func<ItemType, bool> combined = null;
                ParameterExpression parameter;
                if ((this.filterLambda != null)) {
                    parameter = this.filterLambda.Parameters[0];
                }
                else {
                    if ((this.parameterExpr == null)) {
                        this.parameterExpr = Expression.Parameter(typeof(ItemType), "d");
                    }
                    parameter = this.parameterExpr;
                }
                // A null last, for the first page, leaves keyLambda null, so only the view filter
                // is applied.
                this.BuildKeyFilter(last, this.selectedNames, parameter, out keyLambda, out keyFilter, out ok);
                if ((ok == false)) {
                    return null;
                }
                if ((this.filterLambda != null)) {
                    if ((keyLambda != null)) {
                        keyLambda = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(keyLambda.Body, this.filterLambda.Body), new ParameterExpression[] {
                                parameter});
                        combined = d => (keyFilter(d) && this.compiledFilter(d));
                    }
                    else {
                        keyLambda = this.filterLambda;
                        keyFilter = this.compiledFilter;
                    }
                }
                if ((keyLambda != null)) {
                    if ((records is IQueryable<ItemType>)) {
                        records = records.AsQueryable().Where(keyLambda);
                    }
                    else {
                        records = records.Where(((combined != null) 
                                        ? combined : keyFilter));
                    }
                }
                return records;
            }
        }
        
        /// <summary>
        /// Source for a link column: both direction branches keep Source unordered, and ordering
        /// comes from the QueryContext appender walking through its link member, followed by the
        /// key columns.
        /// </summary>
        public class ProjectedSourceA<ItemType> : DataSource<ItemType> where ItemType : RecordBase, ItemInfo {
            
            /// <summary>
            /// TypeKey differs from the shared key, while BaseTypeKey keeps it.
            /// </summary>
            public override string TypeKey {
                get {
                    return "__249887607";
                }
            }
            
            public override string BaseTypeKey {
                get {
                    return "__1522205008";
                }
            }
            
            protected FileNode[] selectedNames = null;
            
            public ProjectedSourceA(FileNode[] keyColumns) {
                this.selectedNames = keyColumns;
            }
            
            public override IQueryCopy Copy() {
                return new ProjectedSourceA<ItemType>(this.selectedNames) {
                    ParameterExpr = this.ParameterExpr
                };
            }
            
            /// <summary>
            /// Lets the QueryContext appender order through its link member, applies the linked
            /// sort of the appender it returns, appends every key column, and adds the key filter
            /// built from the key columns' names together with the view filter.
            /// </summary>
            public override IEnumerable<ItemType> GetRecords(ItemInfo last, out bool ok) {
                ok = true;
                IEnumerable<ItemType> records;
                if (this.QueryContext.Ascending) {
                    if ((this.Source is IQueryable<ItemType>)) {
                        records = this.Source.AsQueryable().Select(d => d);
                    }
                    else {
                        records = this.Source.Select(d => d);
                    }
                }
                else {
                    if ((this.Source is IQueryable<ItemType>)) {
                        records = this.Source.AsQueryable().Select(d => d);
                    }
                    else {
                        records = this.Source.Select(d => d);
                    }
                }
                AppendResult appended;
                // For a link column, Append hands the link member to its Next column, so records
                // are ordered by the value of the linked record.
                this.QueryContext.ItemAppender.Append<ItemType>(ref records, this.QueryContext.Ascending, out appended, out ok);
                if ((ok == false)) {
                    return null;
                }
                // appended is null when the link column has no Next, in which case nothing is
                // ordered and no linked sort follows.
                if ((appended != null) && (appended.Linked != null)) {
                    appended.Linked.ApplySort<ItemType>(ref records, out ok);
                    if ((ok == false)) {
                        return null;
                    }
                }
                if (((this.selectedNames != null) 
                            && (this.selectedNames.Length > 0))) {
                    // Unlike the ordered sources, every key column is appended here without
                    // checking the chain.
                    foreach (FileNode node in this.selectedNames) {
                        node.ItemAppender.Append<ItemType>(ref records, this.QueryContext.Ascending, out appended, out ok);
                        if ((ok == false)) {
                            return null;
                        }
                    }
                }
                Expression<Func<ItemType, bool>> keyLambda = null;
                Func<ItemType, bool> keyFilter = null;
                Func<ItemType, bool> combined = null;
                ParameterExpression parameter;
                if ((this.filterLambda != null)) {
                    parameter = this.filterLambda.Parameters[0];
                }
                else {
                    if ((this.parameterExpr == null)) {
                        this.parameterExpr = Expression.Parameter(typeof(ItemType), "d");
                    }
                    parameter = this.parameterExpr;
                }
                // The key filter is keyed by the names of the key column nodes.
                List<string> keys = new List<string>();
                if ((this.selectedNames != null)) {
                    foreach (FileNode key in this.selectedNames) {
                        keys.Add(key.Name);
                    }
                }
                this.BuildKeyFilter(last, keys.ToArray(), parameter, out keyLambda, out keyFilter, out ok);
                if ((ok == false)) {
                    return null;
                }
                if ((this.filterLambda != null)) {
                    if ((keyLambda != null)) {
                        keyLambda = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(keyLambda.Body, this.filterLambda.Body), new ParameterExpression[] {
                                parameter});
                        combined = d => (keyFilter(d) && this.compiledFilter(d));
                    }
                    else {
                        keyLambda = this.filterLambda;
                        keyFilter = this.compiledFilter;
                    }
                }
                if ((keyLambda != null)) {
                    if ((records is IQueryable<ItemType>)) {
                        records = records.AsQueryable().Where(keyLambda);
                    }
                    else {
                        records = records.Where(((combined != null) 
                                        ? combined : keyFilter));
                    }
                }
                return records;
            }
        }
        
        /// <summary>
        /// Same steps as ProjectedSourceA, used for the FileNode_FileID link column; it returns its
        /// own TypeKey.
        /// </summary>
        public class ProjectedSourceB<ItemType> : DataSource<ItemType> where ItemType : RecordBase, ItemInfo {
            
            public override string TypeKey {
                get {
                    return "__67917807";
                }
            }
            
            public override string BaseTypeKey {
                get {
                    return "__1522205008";
                }
            }
            
            protected FileNode[] selectedNames = null;
            
            public ProjectedSourceB(FileNode[] keyColumns) {
                this.selectedNames = keyColumns;
            }
            
            public override IQueryCopy Copy() {
                return new ProjectedSourceB<ItemType>(this.selectedNames) {
                    ParameterExpr = this.ParameterExpr
                };
            }
            
            /// <summary>
            /// Same body as ProjectedSourceA.GetRecords; only the column whose appender is in
            /// QueryContext differs.
            /// </summary>
            public override IEnumerable<ItemType> GetRecords(ItemInfo last, out bool ok) {
                ok = true;
                IEnumerable<ItemType> records;
                if (this.QueryContext.Ascending) {
                    if ((this.Source is IQueryable<ItemType>)) {
                        records = this.Source.AsQueryable().Select(d => d);
                    }
                    else {
                        records = this.Source.Select(d => d);
                    }
                }
                else {
                    if ((this.Source is IQueryable<ItemType>)) {
                        records = this.Source.AsQueryable().Select(d => d);
                    }
                    else {
                        records = this.Source.Select(d => d);
                    }
                }
                AppendResult appended;
                this.QueryContext.ItemAppender.Append<ItemType>(ref records, this.QueryContext.Ascending, out appended, out ok);
                if ((ok == false)) {
                    return null;
                }
                if ((appended != null) && (appended.Linked != null)) {
                    appended.Linked.ApplySort<ItemType>(ref records, out ok);
                    if ((ok == false)) {
                        return null;
                    }
                }
                if (((this.selectedNames != null) 
                            && (this.selectedNames.Length > 0))) {
                    foreach (FileNode node in this.selectedNames) {
                        node.ItemAppender.Append<ItemType>(ref records, this.QueryContext.Ascending, out appended, out ok);
                        if ((ok == false)) {
                            return null;
                        }
                    }
                }
                Expression<Func<ItemType, bool>> keyLambda = null;
                Func<ItemType, bool> keyFilter = null;
                Func<ItemType, bool> combined = null;
                ParameterExpression parameter;
                if ((this.filterLambda != null)) {
                    parameter = this.filterLambda.Parameters[0];
                }
                else {
                    if ((this.parameterExpr == null)) {
                        this.parameterExpr = Expression.Parameter(typeof(ItemType), "d");
                    }
                    parameter = this.parameterExpr;
                }
                List<string> keys = new List<string>();
                if ((this.selectedNames != null)) {
                    foreach (FileNode key in this.selectedNames) {
                        keys.Add(key.Name);
                    }
                }
                this.BuildKeyFilter(last, keys.ToArray(), parameter, out keyLambda, out keyFilter, out ok);
                if ((ok == false)) {
                    return null;
                }
                if ((this.filterLambda != null)) {
                    if ((keyLambda != null)) {
                        keyLambda = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(keyLambda.Body, this.filterLambda.Body), new ParameterExpression[] {
                                parameter});
                        combined = d => (keyFilter(d) && this.compiledFilter(d));
                    }
                    else {
                        keyLambda = this.filterLambda;
                        keyFilter = this.compiledFilter;
                    }
                }
                if ((keyLambda != null)) {
                    if ((records is IQueryable<ItemType>)) {
                        records = records.AsQueryable().Where(keyLambda);
                    }
                    else {
                        records = records.Where(((combined != null) 
                                        ? combined : keyFilter));
                    }
                }
                return records;
            }
        }
        
        /// <summary>
        /// Same steps as ProjectedSourceA, used for the FileNode_SavedFileID link column; its
        /// TypeKey matches ProjectedSourceB's.
        /// </summary>
        public class ProjectedSourceC<ItemType> : DataSource<ItemType> where ItemType : RecordBase, ItemInfo {
            
            public override string TypeKey {
                get {
                    return "__67917807";
                }
            }
            
            public override string BaseTypeKey {
                get {
                    return "__1522205008";
                }
            }
            
            protected FileNode[] selectedNames = null;
            
            public ProjectedSourceC(FileNode[] keyColumns) {
                this.selectedNames = keyColumns;
            }
            
            public override IQueryCopy Copy() {
                return new ProjectedSourceC<ItemType>(this.selectedNames) {
                    ParameterExpr = this.ParameterExpr
                };
            }
            
            /// <summary>
            /// Same body as ProjectedSourceA.GetRecords, reached through the SavedFileID link.
            /// </summary>
            public override IEnumerable<ItemType> GetRecords(ItemInfo last, out bool ok) {
                ok = true;
                IEnumerable<ItemType> records;
                if (this.QueryContext.Ascending) {
                    if ((this.Source is IQueryable<ItemType>)) {
                        records = this.Source.AsQueryable().Select(d => d);
                    }
                    else {
                        records = this.Source.Select(d => d);
                    }
                }
                else {
                    if ((this.Source is IQueryable<ItemType>)) {
                        records = this.Source.AsQueryable().Select(d => d);
                    }
                    else {
                        records = this.Source.Select(d => d);
                    }
                }
                AppendResult appended;
                this.QueryContext.ItemAppender.Append<ItemType>(ref records, this.QueryContext.Ascending, out appended, out ok);
                if ((ok == false)) {
                    return null;
                }
                if ((appended != null) && (appended.Linked != null)) {
                    appended.Linked.ApplySort<ItemType>(ref records, out ok);
                    if ((ok == false)) {
                        return null;
                    }
                }
                if (((this.selectedNames != null) 
                            && (this.selectedNames.Length > 0))) {
                    foreach (FileNode node in this.selectedNames) {
                        node.ItemAppender.Append<ItemType>(ref records, this.QueryContext.Ascending, out appended, out ok);
                        if ((ok == false)) {
                            return null;
                        }
                    }
                }
                Expression<Func<ItemType, bool>> keyLambda = null;
                Func<ItemType, bool> keyFilter = null;
                Func<ItemType, bool> combined = null;
                ParameterExpression parameter;
                if ((this.filterLambda != null)) {
                    parameter = this.filterLambda.Parameters[0];
                }
                else {
                    if ((this.parameterExpr == null)) {
                        this.parameterExpr = Expression.Parameter(typeof(ItemType), "d");
                    }
                    parameter = this.parameterExpr;
                }
                List<string> keys = new List<string>();
                if ((this.selectedNames != null)) {
                    foreach (FileNode key in this.selectedNames) {
                        keys.Add(key.Name);
                    }
                }
                this.BuildKeyFilter(last, keys.ToArray(), parameter, out keyLambda, out keyFilter, out ok);
                if ((ok == false)) {
                    return null;
                }
                if ((this.filterLambda != null)) {
                    if ((keyLambda != null)) {
                        keyLambda = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(keyLambda.Body, this.filterLambda.Body), new ParameterExpression[] {
                                parameter});
                        combined = d => (keyFilter(d) && this.compiledFilter(d));
                    }
                    else {
                        keyLambda = this.filterLambda;
                        keyFilter = this.compiledFilter;
                    }
                }
                if ((keyLambda != null)) {
                    if ((records is IQueryable<ItemType>)) {
                        records = records.AsQueryable().Where(keyLambda);
                    }
                    else {
                        records = records.Where(((combined != null) 
                                        ? combined : keyFilter));
                    }
                }
                return records;
            }
        }
        
        /// <summary>
        /// Sort appender for the BackupID column. It adds an ordering on _266192267, using ThenBy
        /// when the sequence is already ordered and OrderBy otherwise, in expression form for
        /// IQueryable sequences and as a compiled delegate in memory.
        /// </summary>
        public class BackupIdColumn<ItemType> : AppendResult {
            
            public BackupIdColumn() {
            }
            
            /// <summary>
            /// Sets the flags given; IsRequired keeps the value of the base class.
            /// </summary>
            public BackupIdColumn(bool isFileAttribute, bool isSet, bool isNegated) {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsNegated = isNegated;
            }
            
            public BackupIdColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsRequired = isRequired;
                this.IsNegated = isNegated;
            }
            
            public override AppendResult CreateNew() {
                return new BackupIdColumn<ItemType>();
            }
            
            public override string Name {
                get {
                    return "BackupID";
                }
            }
            
            public override string Property {
                get {
                    return "_266192267";
                }
            }
            
            /// <summary>
            /// This column has no link, so Next is null and assignments have no effect.
            /// </summary>
            public override AppendResult Next {
                get {
                    return null;
                }
                set {
                }
            }
            
            /// <summary>
            /// Appends this column's order in the default direction, then lets result.Linked, when
            /// set, append its own order after it; a failure stops the chain.
            /// </summary>
            public override void ApplySort<TElement>(ref IEnumerable<TElement> Enum, out bool ok) {
                AppendResult result;
                this.Append<TElement>(ref Enum, out result, out ok);
                if (((result.Linked != null) 
                            && (ok == true))) {
                    result.Linked.ApplySort<TElement>(ref Enum, out ok);
                }
            }
            
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool ok) {
                this.Append<TElement>(ref Enum, null, out result, out ok);
            }
            
            /// <summary>
            /// A null direction uses DefaultAscending. The member is read from
            /// SortContext.CachedMemberSource when a link column has set one, giving e.g.
            /// d._939314360._266192267, and from the parameter itself, d._266192267, otherwise.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? direction, out AppendResult result, out bool ok) {
                ok = true;
                result = this;
                bool ascending = (direction.HasValue ? direction.Value : this.DefaultAscending);
                // TElement must be ItemType, because the lambda is typed on an ItemType parameter
                // and the as cast to the TElement form gives null for any other type.
                ParameterExpression parameter = ((this.SortContext.CachedParameter == null) 
                            ? (Expression.Parameter(typeof(ItemType), "d")) : (this.SortContext.CachedParameter));
                Expression<Func<TElement, string>> xs;
                if ((this.SortContext.CachedMemberSource == null)) {
                    xs = (Expression.Lambda(Expression.PropertyOrField(parameter, "_266192267"), new ParameterExpression[] {
                                    parameter}) as Expression<Func<TElement, string>>);
                }
                else {
                    xs = (Expression.Lambda(Expression.PropertyOrField(this.SortContext.CachedMemberSource, "_266192267"), new ParameterExpression[] {
                                    parameter}) as Expression<Func<TElement, string>>);
                }
                Func<TElement, string> xf = xs.Compile();
                // Query objects can implement IOrderedQueryable whatever their operators, so the
                // expression's static type is checked as well: it is IOrderedQueryable only right
                // after an OrderBy or ThenBy call, and after a Where a new OrderBy starts.
                if ((Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))) {
                    if (ascending) {
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(xs);
                    }
                    else {
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(xs);
                    }
                }
                else {
                    if ((Enum is IQueryable<TElement>)) {
                        if (ascending) {
                            Enum = (Enum as IQueryable<TElement>).OrderBy(xs);
                        }
                        else {
                            Enum = (Enum as IQueryable<TElement>).OrderByDescending(xs);
                        }
                    }
                    else {
                        // In memory, an IOrderedEnumerable comes from OrderBy or ThenBy, so ThenBy
                        // keeps the earlier keys as the primary order.
                        if ((Enum is IOrderedEnumerable<TElement>)) {
                            if (ascending) {
                                Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(xf);
                            }
                            else {
                                Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(xf);
                            }
                        }
                        else {
                            if (ascending) {
                                Enum = Enum.OrderBy(xf);
                            }
                            else {
                                Enum = Enum.OrderByDescending(xf);
                            }
                        }
                    }
                }
            }
            
            /// <summary>
            /// Called by a link column with its link member: caches the parameter on SortContext
            /// and orders by member._266192267, e.g. d._939314360._266192267.
            /// </summary>
            public override void Append<TElement>(ParameterExpression parameter, Expression member, ref IEnumerable<TElement> Enum, bool? direction, out AppendResult result, out bool ok) {
                ok = true;
                result = this;
                bool ascending = (direction.HasValue ? direction.Value : this.DefaultAscending);
                this.SortContext.CachedParameter = parameter;
                Expression<Func<TElement, string>> xs = (Expression.Lambda(Expression.PropertyOrField(member, "_266192267"), new ParameterExpression[] {
                                parameter}) as Expression<Func<TElement, string>>);
                Func<TElement, string> xf = xs.Compile();
                if ((Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))) {
                    if (ascending) {
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(xs);
                    }
                    else {
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(xs);
                    }
                }
                else {
                    if ((Enum is IQueryable<TElement>)) {
                        if (ascending) {
                            Enum = (Enum as IQueryable<TElement>).OrderBy(xs);
                        }
                        else {
                            Enum = (Enum as IQueryable<TElement>).OrderByDescending(xs);
                        }
                    }
                    else {
                        if ((Enum is IOrderedEnumerable<TElement>)) {
                            if (ascending) {
                                Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(xf);
                            }
                            else {
                                Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(xf);
                            }
                        }
                        else {
                            if (ascending) {
                                Enum = Enum.OrderBy(xf);
                            }
                            else {
                                Enum = Enum.OrderByDescending(xf);
                            }
                        }
                    }
                }
            }
            
            /// <summary>
            /// Lists the columns that can follow BackupID as further sort keys: date and version,
            /// plus the three link columns when FileSystemSyncView is initialized. Unless default
            /// sorting is disabled on this column, every listed column has it enabled and the first
            /// GroupMarker among the column source's columns is added.
            /// </summary>
            protected override void BuildItems() {
                List<AppendResult> items = new List<AppendResult>(new AppendResult[] {
                            new BackupDateColumn<ItemType>(false, false, false, true),
                            new VersionInfoColumn<ItemType>(false, false, false, true)});
                if (FileSystemSyncView.IsInitialized) {
                    items.AddRange(new AppendResult[] {
                                        new FileBackupStoreRefColumn<ItemType>(false, false, false),
                                        new FileNodeFileIdColumn<ItemType>(false, false, false),
                                        new FileNodeSavedFileIdColumn<ItemType>(true, false, false)});
                }
                if (this.DisableDefaultSort == false) {
                    foreach (AppendResult item in items) {
                        item.DisableDefaultSort = false;
                    }
                    if ((this.ColumnSource != null)) {
                        foreach (AppendResult item in this.ColumnSource.Columns) {
                            if ((item is GroupMarker)) {
                                items.Add(item);
                                break;
                            }
                        }
                    }
                }
                this.Items = items.ToArray();
            }
        }
        
        /// <summary>
        /// Same appender pattern as BackupIdColumn, keyed on the DateTime member __197663716.
        /// </summary>
        public class BackupDateColumn<ItemType> : AppendResult {
            
            public BackupDateColumn() {
            }
            
            public BackupDateColumn(bool isFileAttribute, bool isSet, bool isNegated) {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsNegated = isNegated;
            }
            
            public BackupDateColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsRequired = isRequired;
                this.IsNegated = isNegated;
            }
            
            public override AppendResult CreateNew() {
                return new BackupDateColumn<ItemType>();
            }
            
            public override string Name {
                get {
                    return "BackupDate";
                }
            }
            
            public override string Property {
                get {
                    return "__197663716";
                }
            }
            
            public override AppendResult Next {
                get {
                    return null;
                }
                set {
                }
            }
            
            /// <summary>
            /// Orders by date in the default direction, then hands over to result.Linked when one
            /// is set.
            /// </summary>
            public override void ApplySort<TElement>(ref IEnumerable<TElement> Enum, out bool ok) {
                AppendResult result;
                this.Append<TElement>(ref Enum, out result, out ok);
                if (((result.Linked != null) 
                            && (ok == true))) {
                    result.Linked.ApplySort<TElement>(ref Enum, out ok);
                }
            }
            
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool ok) {
                this.Append<TElement>(ref Enum, null, out result, out ok);
            }
            
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? direction, out AppendResult result, out bool ok) {
                ok = true;
                result = this;
                bool ascending = (direction.HasValue ? direction.Value : this.DefaultAscending);
                ParameterExpression parameter = ((this.SortContext.CachedParameter == null) 
                            ? (Expression.Parameter(typeof(ItemType), "d")) : (this.SortContext.CachedParameter));
                // The key is a DateTime, so the lambda and delegate types differ from those of the
                // string-keyed columns.
                Expression<Func<TElement, DateTime>> xs;
                if ((this.SortContext.CachedMemberSource == null)) {
                    xs = (Expression.Lambda(Expression.PropertyOrField(parameter, "__197663716"), new ParameterExpression[] {
                                    parameter}) as Expression<Func<TElement, DateTime>>);
                }
                else {
                    xs = (Expression.Lambda(Expression.PropertyOrField(this.SortContext.CachedMemberSource, "__197663716"), new ParameterExpression[] {
                                    parameter}) as Expression<Func<TElement, DateTime>>);
                }
                Func<TElement, DateTime> xf = xs.Compile();
                if ((Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))) {
                    if (ascending) {
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(xs);
                    }
                    else {
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(xs);
                    }
                }
                else {
                    if ((Enum is IQueryable<TElement>)) {
                        if (ascending) {
                            Enum = (Enum as IQueryable<TElement>).OrderBy(xs);
                        }
                        else {
                            Enum = (Enum as IQueryable<TElement>).OrderByDescending(xs);
                        }
                    }
                    else {
                        if ((Enum is IOrderedEnumerable<TElement>)) {
                            if (ascending) {
                                Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(xf);
                            }
                            else {
                                Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(xf);
                            }
                        }
                        else {
                            if (ascending) {
                                Enum = Enum.OrderBy(xf);
                            }
                            else {
                                Enum = Enum.OrderByDescending(xf);
                            }
                        }
                    }
                }
            }
            
            /// <summary>
            /// Link form: orders by member.__197663716 and caches the parameter for later calls
            /// through CachedMemberSource.
            /// </summary>
            public override void Append<TElement>(ParameterExpression parameter, Expression member, ref IEnumerable<TElement> Enum, bool? direction, out AppendResult result, out bool ok) {
                ok = true;
                result = this;
                bool ascending = (direction.HasValue ? direction.Value : this.DefaultAscending);
                this.SortContext.CachedParameter = parameter;
                Expression<Func<TElement, DateTime>> xs = (Expression.Lambda(Expression.PropertyOrField(member, "__197663716"), new ParameterExpression[] {
                                parameter}) as Expression<Func<TElement, DateTime>>);
                Func<TElement, DateTime> xf = xs.Compile();
                if ((Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))) {
                    if (ascending) {
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(xs);
                    }
                    else {
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(xs);
                    }
                }
                else {
                    if ((Enum is IQueryable<TElement>)) {
                        if (ascending) {
                            Enum = (Enum as IQueryable<TElement>).OrderBy(xs);
                        }
                        else {
                            Enum = (Enum as IQueryable<TElement>).OrderByDescending(xs);
                        }
                    }
                    else {
                        if ((Enum is IOrderedEnumerable<TElement>)) {
                            if (ascending) {
                                Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(xf);
                            }
                            else {
                                Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(xf);
                            }
                        }
                        else {
                            if (ascending) {
                                Enum = Enum.OrderBy(xf);
                            }
                            else {
                                Enum = Enum.OrderByDescending(xf);
                            }
                        }
                    }
                }
            }
            
            /// <summary>
            /// Offers BackupID and version as follow-on keys, plus the link columns when
            /// FileSystemSyncView is initialized, with the same GroupMarker rule as BackupIdColumn.
            /// </summary>
            protected override void BuildItems() {
                List<AppendResult> items = new List<AppendResult>(new AppendResult[] {
                            new BackupIdColumn<ItemType>(false, false, false, false),
                            new VersionInfoColumn<ItemType>(false, false, false, true)});
                if (FileSystemSyncView.IsInitialized) {
                    items.AddRange(new AppendResult[] {
                                        new FileBackupStoreRefColumn<ItemType>(false, false, false),
                                        new FileNodeFileIdColumn<ItemType>(false, false, false),
                                        new FileNodeSavedFileIdColumn<ItemType>(true, false, false)});
                }
                if (this.DisableDefaultSort == false) {
                    foreach (AppendResult item in items) {
                        item.DisableDefaultSort = false;
                    }
                    if ((this.ColumnSource != null)) {
                        foreach (AppendResult item in this.ColumnSource.Columns) {
                            if ((item is GroupMarker)) {
                                items.Add(item);
                                break;
                            }
                        }
                    }
                }
                this.Items = items.ToArray();
            }
        }
        
        /// <summary>
        /// Same appender pattern as BackupIdColumn, keyed on the string member _932990359.
        /// </summary>
        public class VersionInfoColumn<ItemType> : AppendResult {
            
            public VersionInfoColumn() {
            }
            
            public VersionInfoColumn(bool isFileAttribute, bool isSet, bool isNegated) {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsNegated = isNegated;
            }
            
            public VersionInfoColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsRequired = isRequired;
                this.IsNegated = isNegated;
            }
            
            public override AppendResult CreateNew() {
                return new VersionInfoColumn<ItemType>();
            }
            
            public override string Name {
                get {
                    return "VersionInfo";
                }
            }
            
            public override string Property {
                get {
                    return "_932990359";
                }
            }
            
            public override AppendResult Next {
                get {
                    return null;
                }
                set {
                }
            }
            
            public override void ApplySort<TElement>(ref IEnumerable<TElement> Enum, out bool ok) {
                AppendResult result;
                this.Append<TElement>(ref Enum, out result, out ok);
                if (((result.Linked != null) 
                            && (ok == true))) {
                    result.Linked.ApplySort<TElement>(ref Enum, out ok);
                }
            }
            
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool ok) {
                this.Append<TElement>(ref Enum, null, out result, out ok);
            }
            
            /// <summary>
            /// Builds the _932990359 key from CachedMemberSource when set, else from the parameter,
            /// and adds it as ThenBy or OrderBy as in BackupIdColumn.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? direction, out AppendResult result, out bool ok) {
                ok = true;
                result = this;
                bool ascending = (direction.HasValue ? direction.Value : this.DefaultAscending);
                ParameterExpression parameter = ((this.SortContext.CachedParameter == null) 
                            ? (Expression.Parameter(typeof(ItemType), "d")) : (this.SortContext.CachedParameter));
                Expression<Func<TElement, string>> xs;
                if ((this.SortContext.CachedMemberSource == null)) {
                    xs = (Expression.Lambda(Expression.PropertyOrField(parameter, "_932990359"), new ParameterExpression[] {
                                    parameter}) as Expression<Func<TElement, string>>);
                }
                else {
                    xs = (Expression.Lambda(Expression.PropertyOrField(this.SortContext.CachedMemberSource, "_932990359"), new ParameterExpression[] {
                                    parameter}) as Expression<Func<TElement, string>>);
                }
                Func<TElement, string> xf = xs.Compile();
                if ((Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))) {
                    if (ascending) {
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(xs);
                    }
                    else {
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(xs);
                    }
                }
                else {
                    if ((Enum is IQueryable<TElement>)) {
                        if (ascending) {
                            Enum = (Enum as IQueryable<TElement>).OrderBy(xs);
                        }
                        else {
                            Enum = (Enum as IQueryable<TElement>).OrderByDescending(xs);
                        }
                    }
                    else {
                        if ((Enum is IOrderedEnumerable<TElement>)) {
                            if (ascending) {
                                Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(xf);
                            }
                            else {
                                Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(xf);
                            }
                        }
                        else {
                            if (ascending) {
                                Enum = Enum.OrderBy(xf);
                            }
                            else {
                                Enum = Enum.OrderByDescending(xf);
                            }
                        }
                    }
                }
            }
            
            /// <summary>
            /// Link form: orders by member._932990359 under the parameter passed by the link
            /// column.
            /// </summary>
            public override void Append<TElement>(ParameterExpression parameter, Expression member, ref IEnumerable<TElement> Enum, bool? direction, out AppendResult result, out bool ok) {
                ok = true;
                result = this;
                bool ascending = (direction.HasValue ? direction.Value : this.DefaultAscending);
                this.SortContext.CachedParameter = parameter;
                Expression<Func<TElement, string>> xs = (Expression.Lambda(Expression.PropertyOrField(member, "_932990359"), new ParameterExpression[] {
                                parameter}) as Expression<Func<TElement, string>>);
                Func<TElement, string> xf = xs.Compile();
                if ((Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))) {
                    if (ascending) {
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(xs);
                    }
                    else {
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(xs);
                    }
                }
                else {
                    if ((Enum is IQueryable<TElement>)) {
                        if (ascending) {
                            Enum = (Enum as IQueryable<TElement>).OrderBy(xs);
                        }
                        else {
                            Enum = (Enum as IQueryable<TElement>).OrderByDescending(xs);
                        }
                    }
                    else {
                        if ((Enum is IOrderedEnumerable<TElement>)) {
                            if (ascending) {
                                Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(xf);
                            }
                            else {
                                Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(xf);
                            }
                        }
                        else {
                            if (ascending) {
                                Enum = Enum.OrderBy(xf);
                            }
                            else {
                                Enum = Enum.OrderByDescending(xf);
                            }
                        }
                    }
                }
            }
            
            /// <summary>
            /// Offers BackupID and date as follow-on keys, plus the link columns when
            /// FileSystemSyncView is initialized.
            /// </summary>
            protected override void BuildItems() {
                List<AppendResult> items = new List<AppendResult>(new AppendResult[] {
                            new BackupIdColumn<ItemType>(false, false, false, false),
                            new BackupDateColumn<ItemType>(false, false, false, true)});
                if (FileSystemSyncView.IsInitialized) {
                    items.AddRange(new AppendResult[] {
                                        new FileBackupStoreRefColumn<ItemType>(false, false, false),
                                        new FileNodeFileIdColumn<ItemType>(false, false, false),
                                        new FileNodeSavedFileIdColumn<ItemType>(true, false, false)});
                }
                if (this.DisableDefaultSort == false) {
                    foreach (AppendResult item in items) {
                        item.DisableDefaultSort = false;
                    }
                    if ((this.ColumnSource != null)) {
                        foreach (AppendResult item in this.ColumnSource.Columns) {
                            if ((item is GroupMarker)) {
                                items.Add(item);
                                break;
                            }
                        }
                    }
                }
                this.Items = items.ToArray();
            }
        }
        
        /// <summary>
        /// Group-only link column. It has no ordering of its own; it forwards ordering to Next
        /// through the member _939314360 and offers the columns of a FileBackupStoreView as the
        /// columns it can lead to.
        /// </summary>
        public class FileBackupStoreRefColumn<ItemType> : AppendResult {
            
            private AppendResult next = null;
            
            /// <summary>
            /// Built in BuildItems.
            /// </summary>
            protected FileBackupStoreView view = null;
            
            public FileBackupStoreRefColumn() {
                this.IsGroupOnly = true;
                this.DisableDefaultSort = false;
            }
            
            public FileBackupStoreRefColumn(bool isFileAttribute, bool isSet, bool isNegated) {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsGroupOnly = true;
                this.IsNegated = isNegated;
                this.DisableDefaultSort = false;
            }
            
            public override AppendResult CreateNew() {
                return new FileBackupStoreRefColumn<ItemType>();
            }
            
            /// <summary>
            /// The copy shares this column's view object.
            /// </summary>
            public override AppendResult Copy() {
                AppendResult copy = base.Copy();
                (copy as FileBackupStoreRefColumn<ItemType>).view = this.view;
                return copy;
            }
            
            public override string Name {
                get {
                    return "FileBackupStoreRef";
                }
            }
            
            public override string Property {
                get {
                    return "_939314360";
                }
            }
            
            public override AppendResult Next {
                get {
                    return this.next;
                }
                set {
                    this.next = value;
                }
            }
            
            /// <summary>
            /// result stays null when there is no Next, hence the extra null test before following
            /// Linked.
            /// </summary>
            public override void ApplySort<TElement>(ref IEnumerable<TElement> Enum, out bool ok) {
                AppendResult result;
                this.Append<TElement>(ref Enum, out result, out ok);
                if (((result != null) 
                            && ((result.Linked != null) 
                            && (ok == true)))) {
                    result.Linked.ApplySort<TElement>(ref Enum, out ok);
                }
            }
            
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool ok) {
                this.Append<TElement>(ref Enum, null, out result, out ok);
            }
            
            /// <summary>
            /// Builds p._939314360, or CachedMemberSource._939314360 when this link is itself
            /// reached through another link. It stores the parameter and member on Next's
            /// SortContext, then lets Next order by its own member under that path. Without a Next
            /// nothing is ordered and result is null.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? direction, out AppendResult result, out bool ok) {
                ok = true;
                result = null;
                if ((this.Next != null)) {
                    Expression exp;
                    ParameterExpression p;
                    if ((this.SortContext.CachedParameter == null)) {
                        p = Expression.Parameter(typeof(ItemType), "d");
                    }
                    else {
                        p = this.SortContext.CachedParameter;
                    }
                    if ((this.SortContext.CachedMemberSource == null)) {
                        exp = Expression.PropertyOrField(p, "_939314360");
                    }
                    else {
                        exp = Expression.PropertyOrField(this.SortContext.CachedMemberSource, "_939314360");
                    }
                    this.Next.SortContext.CachedParameter = p;
                    this.Next.SortContext.CachedMemberSource = exp;
                    this.Next.Append<TElement>(p, exp, ref Enum, direction, out result, out ok);
                }
            }
            
            /// <summary>
            /// Nested link: the member is extended by _939314360 before it is passed on, e.g. d.X
            /// becomes d.X._939314360, and this column's own SortContext keeps the member it
            /// received.
            /// </summary>
            public override void Append<TElement>(ParameterExpression parameter, Expression member, ref IEnumerable<TElement> Enum, bool? direction, out AppendResult result, out bool ok) {
                ok = true;
                result = null;
                if ((this.Next != null)) {
                    this.SortContext.CachedParameter = parameter;
                    this.SortContext.CachedMemberSource = member;
                    member = Expression.PropertyOrField(member, "_939314360");
                    this.Next.SortContext.CachedParameter = parameter;
                    this.Next.SortContext.CachedMemberSource = member;
                    this.Next.Append<TElement>(parameter, member, ref Enum, direction, out result, out ok);
                }
            }
            
            /// <summary>
            /// Creates and loads a FileBackupStoreView and offers all its columns in SortedItems
            /// order, with default sorting enabled on each.
            /// </summary>
            protected override void BuildItems() {
                this.view = new FileBackupStoreView();
                this.view.LoadEntries(true);
                List<AppendResult> items = new List<AppendResult>();
                foreach (FileNode node in this.view.SortedItems) {
                    items.Add(node.ItemAppender);
                    node.ItemAppender.DisableDefaultSort = false;
                }
                this.Items = items.ToArray();
            }
        }
        
        /// <summary>
        /// Group-only link column through the member _1672665524. Its choices come from a
        /// FileListView10 loaded with LoadBackupColumns(true).
        /// </summary>
        public class FileNodeFileIdColumn<ItemType> : AppendResult {
            
            private AppendResult next = null;
            
            protected FileListView10 view = null;
            
            public FileNodeFileIdColumn() {
                this.IsGroupOnly = true;
                this.DisableDefaultSort = false;
            }
            
            public FileNodeFileIdColumn(bool isFileAttribute, bool isSet, bool isNegated) {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsGroupOnly = true;
                this.IsNegated = isNegated;
                this.DisableDefaultSort = false;
            }
            
            public override AppendResult CreateNew() {
                return new FileNodeFileIdColumn<ItemType>();
            }
            
            public override AppendResult Copy() {
                AppendResult copy = base.Copy();
                (copy as FileNodeFileIdColumn<ItemType>).view = this.view;
                return copy;
            }
            
            public override string Name {
                get {
                    return "FileNode_FileID";
                }
            }
            
            public override string Property {
                get {
                    return "_1672665524";
                }
            }
            
            public override AppendResult Next {
                get {
                    return this.next;
                }
                set {
                    this.next = value;
                }
            }
            
            public override void ApplySort<TElement>(ref IEnumerable<TElement> Enum, out bool ok) {
                AppendResult result;
                this.Append<TElement>(ref Enum, out result, out ok);
                if (((result != null) 
                            && ((result.Linked != null) 
                            && (ok == true)))) {
                    result.Linked.ApplySort<TElement>(ref Enum, out ok);
                }
            }
            
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool ok) {
                this.Append<TElement>(ref Enum, null, out result, out ok);
            }
            
            /// <summary>
            /// Same forwarding as FileBackupStoreRefColumn.Append, with the link member
            /// _1672665524.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? direction, out AppendResult result, out bool ok) {
                ok = true;
                result = null;
                if ((this.Next != null)) {
                    Expression exp;
                    ParameterExpression p;
                    if ((this.SortContext.CachedParameter == null)) {
                        p = Expression.Parameter(typeof(ItemType), "d");
                    }
                    else {
                        p = this.SortContext.CachedParameter;
                    }
                    if ((this.SortContext.CachedMemberSource == null)) {
                        exp = Expression.PropertyOrField(p, "_1672665524");
                    }
                    else {
                        exp = Expression.PropertyOrField(this.SortContext.CachedMemberSource, "_1672665524");
                    }
                    this.Next.SortContext.CachedParameter = p;
                    this.Next.SortContext.CachedMemberSource = exp;
                    this.Next.Append<TElement>(p, exp, ref Enum, direction, out result, out ok);
                }
            }
            
            /// <summary>
            /// Nested form: extends the member by _1672665524 and passes it to Next.
            /// </summary>
            public override void Append<TElement>(ParameterExpression parameter, Expression member, ref IEnumerable<TElement> Enum, bool? direction, out AppendResult result, out bool ok) {
                ok = true;
                result = null;
                if ((this.Next != null)) {
                    this.SortContext.CachedParameter = parameter;
                    this.SortContext.CachedMemberSource = member;
                    member = Expression.PropertyOrField(member, "_1672665524");
                    this.Next.SortContext.CachedParameter = parameter;
                    this.Next.SortContext.CachedMemberSource = member;
                    this.Next.Append<TElement>(parameter, member, ref Enum, direction, out result, out ok);
                }
            }
            
            /// <summary>
            /// Offers every column of the loaded FileListView10, including its CurrentTable column,
            /// in SortedItems order.
            /// </summary>
            protected override void BuildItems() {
                this.view = new FileListView10();
                this.view.LoadBackupColumns(true);
                List<AppendResult> items = new List<AppendResult>();
                foreach (FileNode node in this.view.SortedItems) {
                    items.Add(node.ItemAppender);
                    node.ItemAppender.DisableDefaultSort = false;
                }
                this.Items = items.ToArray();
            }
        }
        
        /// <summary>
        /// Group-only link column through the member __926991476, the member that GetMemberText
        /// tests for null before following it.
        /// </summary>
        public class FileNodeSavedFileIdColumn<ItemType> : AppendResult {
            
            private AppendResult next = null;
            
            protected FileListView10 view = null;
            
            public FileNodeSavedFileIdColumn() {
                this.IsGroupOnly = true;
                this.DisableDefaultSort = false;
            }
            
            public FileNodeSavedFileIdColumn(bool isFileAttribute, bool isSet, bool isNegated) {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsGroupOnly = true;
                this.IsNegated = isNegated;
                this.DisableDefaultSort = false;
            }
            
            public override AppendResult CreateNew() {
                return new FileNodeSavedFileIdColumn<ItemType>();
            }
            
            public override AppendResult Copy() {
                AppendResult copy = base.Copy();
                (copy as FileNodeSavedFileIdColumn<ItemType>).view = this.view;
                return copy;
            }
            
            public override string Name {
                get {
                    return "FileNode_SavedFileID";
                }
            }
            
            public override string Property {
                get {
                    return "__926991476";
                }
            }
            
            public override AppendResult Next {
                get {
                    return this.next;
                }
                set {
                    this.next = value;
                }
            }
            
            public override void ApplySort<TElement>(ref IEnumerable<TElement> Enum, out bool ok) {
                AppendResult result;
                this.Append<TElement>(ref Enum, out result, out ok);
                if (((result != null) 
                            && ((result.Linked != null) 
                            && (ok == true)))) {
                    result.Linked.ApplySort<TElement>(ref Enum, out ok);
                }
            }
            
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool ok) {
                this.Append<TElement>(ref Enum, null, out result, out ok);
            }
            
            /// <summary>
            /// Same forwarding as the other link columns, through __926991476.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? direction, out AppendResult result, out bool ok) {
                ok = true;
                result = null;
                if ((this.Next != null)) {
                    Expression exp;
                    ParameterExpression p;
                    if ((this.SortContext.CachedParameter == null)) {
                        p = Expression.Parameter(typeof(ItemType), "d");
                    }
                    else {
                        p = this.SortContext.CachedParameter;
                    }
                    if ((this.SortContext.CachedMemberSource == null)) {
                        exp = Expression.PropertyOrField(p, "__926991476");
                    }
                    else {
                        exp = Expression.PropertyOrField(this.SortContext.CachedMemberSource, "__926991476");
                    }
                    this.Next.SortContext.CachedParameter = p;
                    this.Next.SortContext.CachedMemberSource = exp;
                    this.Next.Append<TElement>(p, exp, ref Enum, direction, out result, out ok);
                }
            }
            
            /// <summary>
            /// Nested form: extends the member by __926991476 and passes it to Next.
            /// </summary>
            public override void Append<TElement>(ParameterExpression parameter, Expression member, ref IEnumerable<TElement> Enum, bool? direction, out AppendResult result, out bool ok) {
                ok = true;
                result = null;
                if ((this.Next != null)) {
                    this.SortContext.CachedParameter = parameter;
                    this.SortContext.CachedMemberSource = member;
                    member = Expression.PropertyOrField(member, "__926991476");
                    this.Next.SortContext.CachedParameter = parameter;
                    this.Next.SortContext.CachedMemberSource = member;
                    this.Next.Append<TElement>(parameter, member, ref Enum, direction, out result, out ok);
                }
            }
            
            /// <summary>
            /// Offers the columns of its own FileListView10, loaded with LoadBackupColumns(true).
            /// </summary>
            protected override void BuildItems() {
                this.view = new FileListView10();
                this.view.LoadBackupColumns(true);
                List<AppendResult> items = new List<AppendResult>();
                foreach (FileNode node in this.view.SortedItems) {
                    items.Add(node.ItemAppender);
                    node.ItemAppender.DisableDefaultSort = false;
                }
                this.Items = items.ToArray();
            }
        }
        
        /// <summary>
        /// GroupMarker column that forwards ordering to Next with the cached member cleared, so
        /// Next sorts on the record itself rather than on a linked member; BuildItems adds nothing.
        /// </summary>
        public class CurrentTableColumn<ItemType> : GroupMarker {
            
            public override string TypeKey {
                get {
                    return "__1522205008";
                }
            }
            
            private AppendResult next = null;
            
            public CurrentTableColumn() {
                this.IsGroupOnly = true;
            }
            
            public override string Name {
                get {
                    return "CurrentTable";
                }
            }
            
            public override string Property {
                get {
                    return "__1879299157";
                }
            }
            
            public override AppendResult Next {
                get {
                    return this.next;
                }
                set {
                    this.next = value;
                }
            }
            
            public override AppendResult CreateNew() {
                return new CurrentTableColumn<ItemType>();
            }
            
            public override void ApplySort<TElement>(ref IEnumerable<TElement> Enum, out bool ok) {
                AppendResult result;
                this.Append<TElement>(ref Enum, out result, out ok);
                if (((result != null) 
                            && ((result.Linked != null) 
                            && (ok == true)))) {
                    result.Linked.ApplySort<TElement>(ref Enum, out ok);
                }
            }
            
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool ok) {
                this.Append<TElement>(ref Enum, null, out result, out ok);
            }
            
            /// <summary>
            /// Passes on this column's cached parameter but no member, so Next builds its key
            /// directly on the parameter.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? direction, out AppendResult result, out bool ok) {
                ok = true;
                result = null;
                if ((this.Next != null)) {
                    this.Next.SortContext.CachedParameter = this.SortContext.CachedParameter;
                    this.Next.SortContext.CachedMemberSource = null;
                    this.Next.Append<TElement>(ref Enum, direction, out result, out ok);
                }
            }
            
            /// <summary>
            /// Link form: the member received is dropped as well, so the path through the link
            /// stops at this column.
            /// </summary>
            public override void Append<TElement>(ParameterExpression parameter, Expression member, ref IEnumerable<TElement> Enum, bool? direction, out AppendResult result, out bool ok) {
                ok = true;
                result = null;
                if ((this.Next != null)) {
                    this.Next.SortContext.CachedParameter = parameter;
                    this.Next.SortContext.CachedMemberSource = null;
                    this.Next.Append<TElement>(ref Enum, direction, out result, out ok);
                }
            }
            
            protected override void BuildItems() {
            }
        }
        
        /// <summary>
        /// Concrete delegate types for marshaling CreatePage, GetNextPageIndex, AppendVisiblePages
        /// and AddPage onto the dispatcher, since Dispatcher.Invoke takes a Delegate rather than a
        /// method group.
        /// </summary>
        private delegate FileIdItem CreatePageCallback();
        
        private delegate int NextPageIndexCallback();
        
        private delegate void AppendPagesCallback(int start, int count);
        
        private delegate void AddPageCallback(FileIdItem page);
    }
}
