/*
 * Builds pages of file entries for a paged list control and works out query member paths for the
 * records behind them. TryFillPages and TryProbePages run the FileQuery in batches. Each batch is
 * built from the previous page's last entry, kept in that page's Shell, and is appended to pages
 * as a TreeNode3. Probing keeps only the deferred Records, and AddPage turns them into FileRecord3
 * items later. Pinned entries are wrapped once and reused through the static entriesByKey cache,
 * which GetPageItem also fills and SetAutoSave empties. Change callbacks move onto the dispatcher
 * thread and pass wrapped entries to FileSystemSyncView.TaskSink, while the nested query classes
 * order, filter and build path strings for the records that BuildQuery returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Resources;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Windows.Automation;
#pragma warning disable 0219
#pragma warning disable 1591
#region Generated Page Class
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	using AuditRecord = GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11;
    public partial class FileListControl2 : DependencyObject, IPagedDocument {
        public static readonly DependencyProperty FilePathProperty = DependencyProperty.Register("FilePath", typeof(string), typeof(FileListControl2), new UIPropertyMetadata(null));
        
        public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(FileListControl2), new UIPropertyMetadata(null));
        
        public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register("Description", typeof(string), typeof(FileListControl2), new UIPropertyMetadata(null));

        /// <summary>
        /// The change callback converts the new value with Convert.ToInt32 and writes it to the
        /// PageCount property. The fill and probe methods keep loading only while pages.Count
        /// differs from PageCount.
        /// </summary>
        public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(Int32), typeof(FileListControl2), new UIPropertyMetadata(0, delegate(DependencyObject o, DependencyPropertyChangedEventArgs e) {
                ((FileListControl2)o).PageCount = System.Convert.ToInt32(e.NewValue);
            }));
        
        /// <summary>
        /// Defaults to true. The fill and probe paths read it to mark each new page's CurrentIndex
        /// toggle as Ascending or Descending.
        /// </summary>
        public static readonly DependencyProperty IsAscendingProperty = DependencyProperty.Register("IsAscending", typeof(bool), typeof(FileListControl2), new UIPropertyMetadata(true));

        /// <summary>
        /// These fields are static, so each command object is shared by every FileListControl2
        /// instance.
        /// </summary>
        public static readonly RoutedCommand RefreshCommand = new RoutedCommand("RefreshCommand", typeof(FileListControl2));
        public static readonly RoutedCommand NextPageCommand = new RoutedCommand("NextPageCommand", typeof(FileListControl2));
        public static readonly RoutedCommand PreviousPageCommand = new RoutedCommand("PreviousPageCommand", typeof(FileListControl2));
        public static readonly RoutedCommand SaveCommand = new RoutedCommand("SaveCommand", typeof(FileListControl2));
        public static readonly RoutedCommand ClearCommand = new RoutedCommand("ClearCommand", typeof(FileListControl2));

        /// <summary>
        /// Loads up to maxPages pages at once and wraps every record as a FileRecord3 right away.
        /// Returns true when BuildQuery fails (succeeded is then false), or when a full batch was
        /// added and pages.Count is still below currentPage. Returns false when there is no query,
        /// when pages.Count already equals PageCount, or when a batch comes back empty or short.
        /// </summary>
        private bool TryFillPages(out bool succeeded) {
            succeeded = true;
            if (this.FileQuery != null) {
                if (pages.Count != PageCount) {
                    // Continues from the last page already loaded; null lets the query start from
                    // the beginning.
                    GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry lastEntry = null;
                    if (pages != null && pages.Count > 0) {
                        lastEntry = pages[pages.Count - 1].Shell;
                    }
                    Int32 pageIndex;
                    for (pageIndex = 0; pageIndex < maxPages; ++pageIndex) {
                        System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry> entries = new List<GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry>();
                        // The query is rebuilt for each page from lastEntry, which each pass moves
                        // to the last record taken.
                        System.Collections.Generic.IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23> records = this.FileQuery.BuildQuery(lastEntry, out succeeded);
                        if (!succeeded) {
                            return true;
                        }
                        // CurrentPageIndex caps how many records one page takes; with 25, a page
                        // holds at most 25 entries.
                        records = records.Take(CurrentPageIndex);
                        foreach (GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23 record in records) {
                            entries.Add(record);
                        }
                        // No records are left, so loading stops without adding an empty page.
                        if (entries.Count == 0) {
                            return false;
                        }
                        TreeNode3 page = new TreeNode3();
                        page.IsLoaded = true;
                        // This is set before pages.Add, so PageCount holds the page's zero-based
                        // position and the first page gets 0.
                        page.PageCount = pages.Count;
                        lastEntry = entries[entries.Count - 1];
                        page.ToggleIndex = CurrentIndex;
                        page.SecondaryStates[CurrentIndex] = IsAscending ? TreeNode3.ToggleState.Ascending : TreeNode3.ToggleState.Descending;
                        page.SelectionChanged = Navigator;
                        page.Settings = this;
                        // The next and previous anchors come from the raw entries, including
                        // entries later dropped as excluded.
                        page.NextItem = new FileRecord3(lastEntry);
                        page.PreviousItem = new FileRecord3(entries[0]);
                        page.Items = new ObservableCollection<FileRecord3>();
                        foreach (GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry in entries) {
                            FileRecord3 item;
                            // Pinned entries are cached by the string form of __390303800. When a
                            // later page or call meets the same id, the same FileRecord3 is reused
                            // and only its Entry is refreshed. Unpinned entries get a new wrapper
                            // each time.
                            if (((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)entry).IsPinned) {
                                if (entriesByKey.TryGetValue(entry.__390303800.ToString(), out item)) {
                                    item.Entry = entry;
                                }
                                else {
                                    item = new FileRecord3(entry);
                                    entriesByKey.Add(entry.__390303800.ToString(), item);
                                }
                            }
                            else {
                                item = new FileRecord3(entry);
                            }
                            item.page = page;
                            item.Filter = this.FileQuery;
                            if (!item.IsExcluded) {
                                page.Items.Add(item);
                            }
                        }
                        // Only the page at position 0 takes in filteredItems, appending the
                        // non-excluded items it does not already hold.
                        if (page.PageCount == 0 && filteredItems != null) {
                            page.SortedItems = filteredItems;
                            foreach (var item in filteredItems) {
                                if (!item.IsExcluded && !page.Items.Contains(item)) {
                                    page.Items.Add(item);
                                }
                            }
                        }
                        pages.Add(page);
                        // Shell keeps the page's last entry, and the next call reads it back as
                        // lastEntry to continue the query.
                        page.Shell = lastEntry;
                        // A short page marks the end. With minEntriesPerPage 25 and 10 entries
                        // fetched, loading stops once that page is added.
                        if (entries.Count < minEntriesPerPage) {
                            return false;
                        }
                    }
                    // Reached when the loop runs out without an early return, that is, when no
                    // empty or short page turned up.
                    return pageIndex == maxPages && pages.Count < currentPage;
                }
            }
            return false;
        }

        /// <summary>
        /// Batches and returns the same way as TryFillPages, but each page keeps only the deferred
        /// Records sequence. Items stay empty until AddPage fills them, and pages are created and
        /// registered on the dispatcher thread.
        /// </summary>
        private bool TryProbePages(out bool succeeded) {
            succeeded = true;
            if (this.FileQuery != null) {
                if (pages.Count != PageCount) {
                    GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry lastEntry = null;
                    if (pages != null && pages.Count > 0) {
                        lastEntry = pages[pages.Count - 1].Shell;
                    }
                    Int32 pageIndex;
                    for (pageIndex = 0; pageIndex < maxPages; ++pageIndex) {
                        Int32 count = 0;
                        TreeNode3 page = this.CreatePage();
                        System.Collections.Generic.IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23> records = this.FileQuery.BuildQuery(lastEntry, out succeeded);
                        if (!succeeded) {
                            return true;
                        }
                        // records is deferred, so FirstOrDefault, the counting loop below and a
                        // later AddPage each enumerate it and run the query again.
                        records = records.Take(CurrentPageIndex);
                        // An empty result ends probing; the TreeNode3 made by CreatePage is
                        // dropped without being registered.
                        if (records.FirstOrDefault() == null) {
                            return false;
                        }
                        page.Records = records;
                        // Walks the whole batch only to count it and to find its last record for
                        // the next lastEntry.
                        foreach (GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23 record in records) {
                            lastEntry =  record;
                            ++count;
                        }
                        // InitializePage adds the page to pages; Shell is set afterwards, on the
                        // calling thread.
                        this.InitializePage(page);
                        page.Shell = lastEntry;
                        if (count < minEntriesPerPage) {
                            return false;
                        }
                    }
                    return pageIndex == maxPages && pages.Count < currentPage;
                }
            }
            return false;
        }

        /// <summary>
        /// Dispatcher.Invoke runs this same method synchronously on the dispatcher thread and
        /// returns its result, so the TreeNode3 is always built there.
        /// </summary>
        private TreeNode3 CreatePage() {
            if (!Dispatcher.CheckAccess()) {
                return ((TreeNode3)(Dispatcher.Invoke(new PageProvider(CreatePage))));
            }
            return new TreeNode3();
        }

        /// <summary>
        /// Moves to the dispatcher thread the same way as CreatePage. There it sets the page's
        /// position (pages.Count before the add), the sort toggle state, the navigator and an empty
        /// Items collection, then appends the page to pages, so probed pages join pages on that
        /// thread.
        /// </summary>
        private void InitializePage(TreeNode3 page) {
            if (!Dispatcher.CheckAccess()) {
                this.Dispatcher.Invoke(new PageAction(InitializePage), new Object[] {page});
            }
            else {
                page.PageCount = pages.Count;
                page.ToggleIndex = CurrentIndex;
                page.SecondaryStates[CurrentIndex] = IsAscending ? TreeNode3.ToggleState.Ascending : TreeNode3.ToggleState.Descending;
                page.SelectionChanged = Navigator;
                page.Settings = this;
                page.Items = new System.Collections.ObjectModel.ObservableCollection<FileRecord3>();
                pages.Add(page);
            }
        }

        /// <summary>
        /// Turns a probed page's Records into FileRecord3 items on first use. IsLoaded is set
        /// before the Records check, so a page without records is marked loaded and skipped on
        /// later calls.
        /// </summary>
        public void AddPage(IPageSource page) {
            if (page.IsLoaded) {
                return;
            }
            TreeNode3 node = page as TreeNode3;
            node.IsLoaded = true;
            System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry> entries = new List<GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry>();
            if (node.Records == null)
                return;
            // Enumerating Records runs again the deferred query that TryProbePages stored.
            foreach (GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23 record in node.Records) {
                entries.Add(record);
            }
            foreach (GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry in entries) {
                FileRecord3 item;
                // Uses the same pinned-entry cache rule as the fill path.
                if (((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)entry).IsPinned) {
                    if (entriesByKey.TryGetValue(entry.__390303800.ToString(), out item)) {
                        item.Entry = entry;
                    }
                    else {
                        item = new FileRecord3(entry);
                        entriesByKey.Add(entry.__390303800.ToString(), item);
                    }
                }
                else {
                    item = new FileRecord3(entry);
                }
                item.page = node;
                item.Filter = FileQuery;
                if (!item.IsExcluded) {
                    node.Items.Add(item);
                }
            }
            // Unlike TryFillPages, the anchors here come from the included items, so excluded
            // records never become PreviousItem or NextItem. With no items, both keep their
            // earlier values.
            if (node.Items.Count > 0) {
                node.PreviousItem = node.Items[0];
                node.NextItem = node.Items[node.Items.Count - 1];
            }
            // The first page also merges filteredItems, after the anchors are set, so merged items
            // never change them.
            if (node.PageCount == 0 && filteredItems != null) {
                node.SortedItems = filteredItems;
                foreach (var item in filteredItems) {
                    if (!item.IsExcluded && !node.Items.Contains(item)) {
                        node.Items.Add(item);
                    }
                }
            }
        }
        
        /// <summary>
        /// Rebinds item to the record that FileQuery finds for key. If none is found, Entry stays
        /// as it was but Filter is still set. Without a FileQuery nothing changes.
        /// </summary>
        public void AssignEntry(FileRecord3 item, string key) {
            FileListControl2.QueryBase<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23> filter = this.FileQuery;
            if (filter != null) {
                GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry = filter.FindRecord(key);
                if (entry != null) {
                    item.Entry = entry;
                }
                item.Filter = filter;
            }
        }

        /// <summary>
        /// Returns null when there is no FileQuery or key matches no record. Otherwise the cache is
        /// keyed by the found entry's __390303800 string, not by key. Any found entry is cached
        /// here, pinned or not, and repeated lookups return the same FileRecord3.
        /// </summary>
        public FileRecord3 GetPageItem(string key) {
            FileListControl2.QueryBase<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23> filter = this.FileQuery;
            if (filter == null) {
                return null;
            }
            GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry = filter.FindRecord(key);
            if (entry != null) {
                FileRecord3 item;
                if (entriesByKey.TryGetValue(entry.__390303800.ToString(), out item)) {
                    item.Entry = entry;
                }
                else {
                    item = new FileRecord3(entry);
                    entriesByKey.Add(entry.__390303800.ToString(), item);
                }
                item.Filter = filter;
                return item;
            }
            else {
                return null;
            }
        }

        /// <summary>
        /// The argument is not read; the call only empties the shared cache. Later loads and
        /// lookups then create new FileRecord3 objects, while pages already built keep their old
        /// ones.
        /// </summary>
        public void SetAutoSave(bool autoSave) {
            entriesByKey.Clear();
        }

        /// <summary>
        /// Handles only the change named by the compared constant; any other change name returns at
        /// once. Off the dispatcher thread, it calls itself again there synchronously with the same
        /// arguments.
        /// </summary>
        private void RaiseEntriesChanged(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender, List<GarreLix.FileSystem.Data.FileSystemVShellDB.ColumnDescriptor> entries, string changeName) {
            if (changeName != "_1038799153") {
                return;
            }
            if (!Dispatcher.CheckAccess()) {
                this.Dispatcher.Invoke(new ListLoadedHandler<GarreLix.FileSystem.Data.FileSystemVShellDB.ColumnDescriptor>(RaiseEntriesChanged), new Object[] {sender, entries, changeName});
            }
            else {
                // Each descriptor becomes an EntryWrapper flagged as changed.
                // EntryWrapper.HasPendingChanges is set only when at least one entry exists, and
                // TaskSink is called only for a non-empty batch.
                List<EntryWrapper> changed = new List<EntryWrapper>();
                foreach (GarreLix.FileSystem.Data.FileSystemVShellDB.ColumnDescriptor entry in entries) {
                    EntryWrapper wrapper = new EntryWrapper(entry);
                    wrapper.IsChanged = true;
                    EntryWrapper.HasPendingChanges = true;
                    changed.Add(wrapper);
                }
                if (changed.Count > 0) {
                    FileSystemSyncView.TaskSink.NotifyEntriesChanged(changed.ToArray());
                }
            }
        }

        private void OnEntriesRefChanged(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender, ref List<GarreLix.FileSystem.Data.FileSystemVShellDB.ColumnDescriptor> entries, string changeName) {
        }

        /// <summary>
        /// Filters by change name and moves to the dispatcher thread like RaiseEntriesChanged, then
        /// splits entries by IsPinned. Unpinned records go first to TaskSink.AddEntries as new
        /// child wrappers, then pinned ones go to NotifyEntriesChanged flagged as changed.
        /// </summary>
        private void OnItemsChanged(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender, List<AuditRecord> entries, string changeName) {
            if (changeName != "_1038799153") {
                return;
            }
            if (!Dispatcher.CheckAccess()) {
                this.Dispatcher.Invoke(new ListLoadedHandler<AuditRecord>(OnItemsChanged), new Object[] {sender, entries, changeName});
            }
            else {
                List<EntryWrapper> changed = new List<EntryWrapper>();
                foreach (AuditRecord record in entries.Where(d => !((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)d).IsPinned)) {
                    EntryWrapper wrapper = EntryWrapper.CreateChild(true);
                    wrapper.Entry = record;
                    changed.Add(wrapper);
                }
                if (changed.Count > 0) {
                    FileSystemSyncView.TaskSink.AddEntries(changed.ToArray());
                    // Cleared so the same list can carry the pinned batch without sending these
                    // entries again.
                    changed.Clear();
                }
                // A second pass over entries; each record is cast to RecordBase again for the
                // IsPinned test.
                foreach (AuditRecord record in entries.Where(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)d).IsPinned)) {
                    EntryWrapper wrapper = new EntryWrapper((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11)record);
                    wrapper.IsChanged = true;
                    EntryWrapper.HasPendingChanges = true;
                    changed.Add(wrapper);
                }
                if (changed.Count > 0) {
                    FileSystemSyncView.TaskSink.NotifyEntriesChanged(changed.ToArray());
                }
            }
        }

        private static FilterExpression activeRoot = null;
        /// <summary>
        /// Static, so every FileListControl2 shares this cache. Keys are the string form of an
        /// entry's __390303800, and entries stay until SetAutoSave clears them.
        /// </summary>
        private static Dictionary<string, FileRecord3> entriesByKey = new System.Collections.Generic.Dictionary<string, FileRecord3>();

        /// <summary>
        /// A query clone over a FileNode array that builds no filter expression, since
        /// CreateFilterExpression returns null, and resolves member paths by following each node's
        /// LinkedNode.
        /// </summary>
        public class ArrayProvider : IQueryClone {
            public override string Key {
                get {
                    return "__1867345831";
                }
            }

            public override string DisplayName {
                get {
                    return "__1867345831";
                }
            }

            public override FilterExpression CreateFilterExpression() {
                return null;
            }
            
            private FileNode[] fields = null;
            
            public ArrayProvider(FileNode[] source) {
                fields = source;
            }
            
            /// <summary>
            /// The copy shares the same FileNode array reference and carries over Parameter.
            /// </summary>
            public override IQueryClone Clone() {
                return new FileListControl2.ArrayProvider(fields) {Parameter = this.Parameter};
            }
            
            /// <summary>
            /// Name lookups resolve to an empty path with hasValue true and count one more level in
            /// depth.
            /// </summary>
            public override string GetMemberPath(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, string Name, ref Int32 depth, ref bool isMember, out bool hasValue, out bool succeeded) {
                succeeded = true;
                hasValue = true;
                ++depth;
                return "";
            }
            
            /// <summary>
            /// Adds one level to depth and hands the lookup to the query of node.LinkedNode, so
            /// depth grows by one for each hop along a chain of links.
            /// </summary>
            public override string GetMemberPath(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, FileNode node, ref Int32 depth, ref bool isMember, out bool hasValue, out bool succeeded) {
                ++depth;
                return node.LinkedNode.Query.GetMemberPath(item, node.LinkedNode, ref depth, ref isMember, out hasValue, out succeeded);
            }
            
            public override string GetMemberPath(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, FileNode node, bool Prefix, ref Int32 depth, ref bool isMember, out bool hasValue, out bool succeeded) {
                ++depth;
                return node.LinkedNode.Query.GetMemberPath(item, node.LinkedNode, Prefix, ref depth, ref isMember, out hasValue, out succeeded);
            }
        }
        public abstract partial class QueryBase<ItemType> : FileQueryView.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            public override string Key {
                get {
                    return "__1867345831";
                }
            }

            public override string DisplayName {
                get {
                    return "__1867345831";
                }
            }

            public QueryBase() {
            }

            /// <summary>
            /// Filters built from this query use a FileIdentityTarget.
            /// </summary>
            public override FilterExpression CreateFilterExpression() {
                return new FileIdentityTarget();
            }

            /// <summary>
            /// Maps the names FileID and MetaInfo to paths built as "_2049591891." + Path + a field
            /// name, and sets isMember. Every other name falls through to the base class.
            /// ResolveItem gets false here, unlike in the node overload.
            /// </summary>
            public override string GetMemberPath(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, string Name, ref Int32 depth, ref bool isMember, out bool hasValue, out bool succeeded) {
                hasValue = true;
                succeeded = true;
                ItemType resolved = this.ResolveItem(item, false);

                switch (Name) {
                    case "FileID":
                    {
                        isMember = true;
                        return "_2049591891." + Path + "__390303800";
                    }
                    case "MetaInfo":
                    {
                        isMember = true;
                        // A null __423359324 on the resolved record gives the literal "null" with
                        // hasValue false, so callers get that instead of a member path.
                        if ((resolved as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23).__423359324 == null) {
                            hasValue = false;
                            return "null";
                        }
                        return "_2049591891." + Path + "__423359324";
                    }
                }
                return base.GetMemberPath(item, Name, ref depth, ref isMember, out hasValue, out succeeded);
            }
            
            /// <summary>
            /// Defaults Prefix to true, so the result has the same form as the name-based overload.
            /// </summary>
            public override string GetMemberPath(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, FileNode node, ref Int32 depth, ref bool isMember, out bool hasValue, out bool succeeded) {
                return this.GetMemberPath(item, node, true, ref depth, ref isMember, out hasValue, out succeeded);
            }
            
            /// <summary>
            /// ResolveItem gets true when the node's parent is external. Prefix decides whether the
            /// "_2049591891." head is kept: with Path "X.", FileID gives
            /// "_2049591891.X.__390303800" or just "X.__390303800".
            /// </summary>
            public override string GetMemberPath(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, FileNode node, bool Prefix, ref Int32 depth, ref bool isMember, out bool hasValue, out bool succeeded) {
                hasValue = true;
                succeeded = true;
                ItemType resolved = this.ResolveItem(item, (node.Parent != null && node.Parent.IsExternal));

                switch (node.Name) {
                    case "FileID":
                    {
                        isMember = true;
                        if (Prefix)
                            return "_2049591891." + Path + "__390303800";
                        return Path + "__390303800";
                    }
                    case "MetaInfo":
                    {
                        isMember = true;
                        if ((resolved as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23).__423359324 == null) {
                            hasValue = false;
                            return "null";
                        }
                        if (Prefix)
                            return "_2049591891." + Path + "__423359324";
                        return Path + "__423359324";
                    }
                }
                return base.GetMemberPath(item, node, Prefix, ref depth, ref isMember, out hasValue, out succeeded);
            }
        }
        
        /// <summary>
        /// A query whose results are ordered by __390303800, then narrowed in turn by the linked
        /// node, the named extra sort columns and the built predicate.
        /// </summary>
        public class OrderedFileQuery<ItemType> : FileListControl2.QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            /// <summary>
            /// Column names whose handlers may append ordering; null or empty skips that step.
            /// </summary>
            protected string[] NameFilter = null;
            
            public OrderedFileQuery(string[] names) {
                NameFilter = names;
            }
            
            public override IQueryClone Clone() {
                return new FileListControl2.OrderedFileQuery<ItemType>(NameFilter) {Parameter = this.Parameter};
            }
            
            /// <summary>
            /// Returns null with succeeded false when any stage fails. lastEntry is passed on to
            /// BuildPredicate, which decides how the result continues from it.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry lastEntry, out bool succeeded) {
                succeeded = true;
                System.Collections.Generic.IEnumerable<ItemType> ordered;
                if (Context.Ascending) {
                    // When Source is IQueryable, ordering goes through Queryable so the provider
                    // can translate it; otherwise Enumerable sorts in memory.
                    if (Source is System.Linq.IQueryable<ItemType>) {
                        System.Linq.IQueryable<ItemType> queryable = Source.AsQueryable();
                        ordered = queryable.OrderBy((ItemType f) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(f as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23)).__390303800);
                    }
                    else {
                        ordered = Source.OrderBy((ItemType o) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(o as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23)).__390303800);
                    }
                }
                else {
                    if (Source is System.Linq.IQueryable<ItemType>) {
                        System.Linq.IQueryable<ItemType> queryable = Source.AsQueryable();
                        ordered = queryable.OrderByDescending((ItemType f) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(f as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23)).__390303800);
                    }
                    else {
                        ordered = Source.OrderByDescending((ItemType p) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(p as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23)).__390303800);
                    }
                }
                // The linked node's handler may replace the ordered sequence through the ref
                // argument.
                if (Context.LinkedNode != null) {
                     Context.LinkedNode.Handler.Apply<ItemType>(ref ordered, out succeeded);
                    if (!succeeded) {
                        return null;
                    }
                }
                if (NameFilter != null && NameFilter.Length > 0) {
                    // Columns named in NameFilter are skipped if they are external, sit under an
                    // external parent, or already match a sort column by name. Each remaining
                    // column appends its ordering in the current direction.
                    System.Collections.Generic.IEnumerable<FileNode> selected = Context.Columns.Where((FileNode node) => NameFilter.Contains(node.Name));
                    FileNode[] sortColumns = Context.SortColumns;
                    foreach (FileNode column in selected) {
                        if (column.IsExternal || (column.Parent != null && column.Parent.IsExternal))
                            continue;
                        bool found = false;
                        foreach (FileNode sortColumn in sortColumns) {
                            if (sortColumn.Name == column.Name) {
                                found = true;
                                break;
                            }
                        }
                        if (!found) {
                            AppendResult result;
                            column.Handler.Append(ref ordered, Context.Ascending, out result, out succeeded);
                            if (!succeeded) {
                                return null;
                            }
                        }
                    }
                }

                System.Linq.Expressions.Expression<Func<ItemType, bool>> predicateExpression = null;
                Func<ItemType, bool> predicate = null;

                // Reusing the parameter of Criteria lets its body join the new predicate in one
                // lambda. Otherwise a parameter named d is created once and kept in
                // DefaultParameter.
                ParameterExpression parameter = Criteria != null ? Criteria.Parameters[0]  : (DefaultParameter != null ? DefaultParameter : DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"));

                BuildPredicate(lastEntry, NameFilter, parameter, out predicateExpression, out predicate, out succeeded);
                if (!succeeded) {
                    return null;
                }
                // With Criteria present, both the expression and the delegate are ANDed with it,
                // so the queryable and in-memory paths filter alike. With no built predicate,
                // Criteria and CriteriaFunc are used alone.
                if (Criteria != null) {
                    if (predicateExpression != null) {
                        BinaryExpression combined = System.Linq.Expressions.Expression.AndAlso((predicateExpression.Body), (Criteria.Body));
                        predicateExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(combined, parameter);
                        Func<ItemType, bool> basePredicate = predicate;

                        // Short-circuits, so CriteriaFunc runs only for entries the built
                        // predicate accepts.
                        predicate = delegate(ItemType entry) {
                            return basePredicate(entry) && CriteriaFunc(entry);
                        };
                    }
                    else {
                        predicateExpression = Criteria;
                        predicate = CriteriaFunc;
                    }
                }

                // IQueryable sources get the expression so the provider can translate it. Other
                // sequences use the delegate, and the expression is compiled only when no delegate
                // exists.
                if (predicateExpression != null) {
                    if (ordered is IQueryable<ItemType>) ordered = (ordered as IQueryable<ItemType>).Where(predicateExpression); else
                    ordered = ordered.Where(predicate ?? predicateExpression.Compile());
                }
                return ordered;
            }
        }
    }
}
#endregion
#pragma warning restore 1591
#pragma warning restore 0219
