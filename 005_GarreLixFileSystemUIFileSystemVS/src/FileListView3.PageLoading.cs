/*
 * Pages a file list out of a query source, turns raw records into list items for a WPF view, and
 * mirrors file and folder table changes into sync trees. Both loaders ask ItemSourceRoot for
 * records after a cursor, which is the previous page's last record, and cap each batch at
 * PageSize. TryLoadNextPages builds and fills each page at once. TryLoadPages only attaches pages
 * holding pending records, which FillPage later turns into items. Pinned records share one
 * ArchiveItem per id through a static cache that FindItem also uses and ClearCache empties, while
 * change handlers filter by table name, move to the dispatcher thread, then push wrappers to
 * TaskTree or ArchiveTree.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView3 : DependencyObject, IFileListView
    {
        /// <summary>
        /// Static, so every FileListView3 instance shares it. It is keyed by the string form of a
        /// record's __390303800 value and keeps one ArchiveItem per record, so a later load
        /// re-points that item's Record instead of creating a second item.
        /// </summary>
        private static Dictionary<string, ArchiveItem> itemCache = new Dictionary<string, ArchiveItem>();

        #region DependencyProperty
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(FileListView3), new UIPropertyMetadata { DefaultValue = null });
        public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(FileListView3), new UIPropertyMetadata { DefaultValue = null });
        public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register("Description", typeof(string), typeof(FileListView3), new UIPropertyMetadata { DefaultValue = null });
        /// <summary>
        /// The callback copies each new value onto the instance's PageCount, which the loaders
        /// compare with pages.Count to stop once every page is loaded.
        /// </summary>
        public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(FileListView3), new UIPropertyMetadata { DefaultValue = 0, PropertyChangedCallback = delegate(DependencyObject o, DependencyPropertyChangedEventArgs e) { (o as FileListView3).PageCount = (int)e.NewValue; } });
        /// <summary>
        /// Defaults to true. The page builders read it to set the sort flag at PageOffset: true
        /// gives Ascending, false gives Descending.
        /// </summary>
        public static readonly DependencyProperty IsLoadingProperty = DependencyProperty.Register("IsLoading", typeof(bool), typeof(FileListView3), new UIPropertyMetadata { DefaultValue = true });
        #endregion

        #region Commands
        public static readonly RoutedCommand ReloadCommand = new RoutedCommand("ReloadCommand", typeof(FileListView3));
        public static readonly RoutedCommand NextPageCommand = new RoutedCommand("NextPageCommand", typeof(FileListView3));
        public static readonly RoutedCommand PreviousPageCommand = new RoutedCommand("PreviousPageCommand", typeof(FileListView3));
        public static readonly RoutedCommand SelectAllCommand = new RoutedCommand("SelectAllCommand", typeof(FileListView3));
        public static readonly RoutedCommand ExportCommand = new RoutedCommand("ExportCommand", typeof(FileListView3));
        #endregion
        #region Bindings
        private static FilterExpression labelSource = null;

        /// <summary>
        /// A query state over a fixed node array. It creates no descriptor and resolves bindings by
        /// delegating to each node's linked query.
        /// </summary>
        public class ArrayProvider : FileQueryState
        {
            public override string Keyword
            {
                get
                {
                    return "__758433638";
                }
            }

            public override string Symbol
            {
                get
                {
                    return "__758433638";
                }
            }
            public override FilterExpression CreateDescriptor()
            {
                return null;
            }

            private FileNode[] nodes = null;
            /// <summary>
            /// Keeps the array reference as given. Clone passes the same reference, so clones share
            /// one array.
            /// </summary>
            public ArrayProvider(FileNode[] nodes)
            {
                this.nodes = nodes;
            }
            #region clone
            /// <summary>
            /// The copy keeps ParameterExpr and the shared node array.
            /// </summary>
            public override FileQueryState Clone()
            {
                return new FileListView3.ArrayProvider(nodes)
                {
                    ParameterExpr = ParameterExpr

                };
            }
            #endregion
            /// <summary>
            /// Binds nothing: it reports a present, valid value with an empty path and only adds
            /// one to depth.
            /// </summary>
            public override string GetBindingPath(RecordBase item, string Name, ref int depth, ref bool isResolved, out bool hasValue, out bool isValid)
            {
                isValid = true;
                hasValue = true;
                depth++;

                return "";
            }
            /// <summary>
            /// Adds one to depth and forwards to the query of node.LinkedNode. A chain of linked
            /// ArrayProvider nodes therefore adds one per hop until a query resolves the path, and
            /// LinkedNode must not be null.
            /// </summary>
            public override string GetBindingPath(RecordBase item, FileNode node, ref int depth, ref bool isResolved, out bool hasValue, out bool isValid)
            {
                depth++;

                return node.LinkedNode.Query.GetBindingPath(item, node.LinkedNode, ref depth, ref isResolved, out hasValue, out isValid);
            }
            /// <summary>
            /// Same forwarding as the overload above, passing Prefix through unchanged.
            /// </summary>
            public override string GetBindingPath(RecordBase item, FileNode node, bool Prefix, ref int depth, ref bool isResolved, out bool hasValue, out bool isValid)
            {
                depth++;

                return node.LinkedNode.Query.GetBindingPath(item, node.LinkedNode, Prefix, ref depth, ref isResolved, out hasValue, out isValid);
            }
        }
        
        public abstract partial class QueryBase<ItemType> : FileQueryView.FileQueryBase<ItemType>
            where ItemType : IFileEntry
        {
            #region Simple Bindings
            public override string Keyword
            {
                get
                {
                    return "__758433638";
                }
            }
            public override string Symbol
            {
                get
                {
                    return "__758433638";
                }
            }

            public QueryBase()
            {
            }

            /// <summary>
            /// Returns a new ExecutableCriteria on every call, so callers never share a descriptor.
            /// </summary>
            public override FilterExpression CreateDescriptor()
            {
                return new ExecutableCriteria();
            }
            /// <summary>
            /// Maps three field names to paths of the form "_2049591891." + Path + suffix and sets
            /// isResolved. ExeParameters and MetaInfo return the literal "null" with hasValue false
            /// when the entity's field is null. Any other name goes to the base class, which sets
            /// hasValue and isValid again.
            /// </summary>
            public override string GetBindingPath(RecordBase item, string Name, ref int depth, ref bool isResolved, out bool hasValue, out bool isValid)
            {
                hasValue = true;
                isValid = true;
                // The entity is resolved without deferred loading here, unlike the descriptor
                // overload below.
                var entity = ResolveEntity(item, false);
                switch (Name)
                {
                    case "FileID":
                        isResolved = true;
                        return "_2049591891." + Path + "__390303800";
                    case "ExeParameters":
                        isResolved = true;
                        if (((entity as FileEntry13)._1420770185) == null) { hasValue = false; return "null"; }
                        return "_2049591891." + Path + "_1420770185";
                    case "MetaInfo":
                        isResolved = true;
                        if (((entity as FileEntry13).__423359324) == null) { hasValue = false; return "null"; }
                        return "_2049591891." + Path + "__423359324";
                }
                return base.GetBindingPath(item, Name, ref depth, ref isResolved, out hasValue, out isValid);
            }
            /// <summary>
            /// Forwards with Prefix true, so its results match the name-based overload.
            /// </summary>
            public override string GetBindingPath(RecordBase item, FileNode descriptor, ref int depth, ref bool isResolved, out bool hasValue, out bool isValid)
            {
                return GetBindingPath(item, descriptor, true, ref depth, ref isResolved, out hasValue, out isValid);
            }
            public override string GetBindingPath(RecordBase item, FileNode descriptor, bool Prefix, ref int depth, ref bool isResolved, out bool hasValue, out bool isValid)
            {
                hasValue = true;
                isValid = true;
                // Deferred resolution is requested only when the descriptor has a parent and that
                // parent is marked LoadDeferred.
                var entity = ResolveEntity(item, (descriptor.Parent != null) && (descriptor.Parent.LoadDeferred));
                switch (descriptor.Name)
                {
                    case "FileID":
                        isResolved = true;
                        // Prefix decides whether the leading "_2049591891." is added. With a Path
                        // of "x.", FileID gives "_2049591891.x.__390303800" when Prefix is set and
                        // "x.__390303800" when it is not.
                        if (Prefix)
                            return "_2049591891." + Path + "__390303800";
                        else
                            return Path + "__390303800";
                    case "ExeParameters":
                        isResolved = true;
                        if (((entity as FileEntry13)._1420770185) == null) { hasValue = false; return "null"; }
                        if (Prefix)
                            return "_2049591891." + Path + "_1420770185";
                        else
                            return Path + "_1420770185";
                    case "MetaInfo":
                        isResolved = true;
                        if (((entity as FileEntry13).__423359324) == null) { hasValue = false; return "null"; }
                        if (Prefix)
                            return "_2049591891." + Path + "__423359324";
                        else
                            return Path + "__423359324";
                }
                return base.GetBindingPath(item, descriptor, Prefix, ref depth, ref isResolved, out hasValue, out isValid);
            }
            #endregion
        }

        public partial class ListQueryBuilder<ItemType> : QueryBase<ItemType>
            where ItemType : IFileEntry
        {
            private static Func<ItemType, string> fieldNameSelector;
            private static Func<ItemType, string> fieldValueSelector;
            protected string[] FileNames = null;
            /// <summary>
            /// Stores the name array as given. Clone passes the same array and copies Parameter.
            /// </summary>
            public ListQueryBuilder(string[] names)
            {
                FileNames = names;
            }
            #region clone
            public override IQueryCopy Clone()
            {
                return new FileListView3.ListQueryBuilder<ItemType>(FileNames)
                {
                    Parameter = Parameter
                };
            }
            #endregion
        }
        #endregion
        #region Commands

        /// <summary>
        /// Returns whether the caller should keep loading. It returns true when the source reports
        /// an invalid result, or when all pageLimit batches were full and pages.Count is still
        /// below extraPageLimit. Example: with pageLimit 3 and extraPageLimit 10, starting at 2
        /// pages, three full batches give 5 pages and pgCount 3, so it returns true. It returns
        /// false with no source, when every page is loaded, on an empty batch, or on a batch
        /// shorter than minItemsPerPage.
        /// </summary>
        bool TryLoadNextPages(out bool isValid)
        {
            isValid = true;
            // Loading continues only when a root source exists; otherwise no page is created.
            if (ItemSourceRoot == null)
                return false;
            if (pages.Count == PageCount) // all pages loaded
                return false;

            IFileEntry curLast = null;

            // The cursor is the last page's LastRecord, as in TryLoadPages, which a page it
            // attached without items carries too.
            if ((pages != null) && (pages.Count > 0))
                curLast = pages[pages.Count - 1].LastRecord;

            int pgCount;
            // Each pass fetches and builds one complete page.
            for (pgCount = 0; pgCount < pageLimit; pgCount++)
            {
                var pgNewList = new List<IFileEntry>();
                // A null cursor starts from the beginning. Otherwise Execute continues after
                // curLast.
                var itemsLazy = ItemSourceRoot.Execute(curLast, out isValid);
                // Returns at once with isValid false, keeping any pages already added in this
                // call.
                if (!isValid)
                    return true;
                itemsLazy = itemsLazy.Take(PageSize);

                // Enumerates the capped sequence once into a list, so later steps never re-run the
                // query.
                foreach (var item in itemsLazy)
                    pgNewList.Add(item);
                // An empty batch means the source is exhausted, so no page is created for it.
                if (pgNewList.Count == 0)
                    return false;
                DocumentPage2 pg = new DocumentPage2();
                pg.IsLoaded = true;
                // Receives its index before being added, so the first page gets 0.
                pg.PageCount = pages.Count;
                // Advances the cursor so the next Execute continues after this batch.
                curLast = pgNewList[pgNewList.Count - 1];
                pg.SortColumn = PageOffset;
                pg.SortFlags[PageOffset] = IsLoading ? DocumentPage2.PageFlag.Ascending : DocumentPage2.PageFlag.Descending;
                pg.Selection = Selection;
                pg.Owner = this;
                ArchiveItem item_;
                pg.LastItem = new ArchiveItem(curLast);

                pg.FirstItem = new ArchiveItem(pgNewList[0]);
                pg.Items = new ObservableCollection<ArchiveItem>();
                foreach (IFileEntry item in pgNewList)
                {
                    // Pinned records go through itemCache: a cached item gets the fresh record,
                    // otherwise a new item is cached. Unpinned records always get a new item. The
                    // TryGetValue check keeps Add from hitting a duplicate key.
                    if (((RecordBase)item).IsPinned)
                    {
                        if (itemCache.TryGetValue(item.__390303800.ToString(), out item_))
                        {
                            item_.Record = item;
                        }
                        else
                        {
                            item_ = new ArchiveItem(item);
                            itemCache.Add(item.__390303800.ToString(), item_);
                        }
                    }
                    else
                        item_ = new ArchiveItem(item);
                    item_.page = pg;
                    item_.Source = ItemSourceRoot;
                    // Join items still get their page and source, but they are left out of the
                    // visible Items.
                    if (!item_.IsJoinItem)
                        pg.Items.Add(item_);
                }
                // Changed items are merged only into the page with index 0, skipping join items
                // and items already present.
                if ((pg.PageCount == 0) && (changedItems != null))
                {
                    pg.ChangedItems = changedItems;
                    foreach (ArchiveItem child in changedItems)
                    {
                        item_ = child;
                        if (!item_.IsJoinItem)
                            if (!pg.Items.Contains(item_))
                                pg.Items.Add(item_);
                    }
                }
                pages.Add(pg);
                // Stored as the cursor the next call resumes from.
                pg.LastRecord = curLast;
                // A short batch is taken as the end of the source.
                if (pgNewList.Count < minItemsPerPage)
                    return false;
            }
            return ((pages.Count < extraPageLimit)) && ((pgCount == pageLimit));
        }



        /// <summary>
        /// Same cursor, stop rules and return value as TryLoadNextPages, but pages are attached
        /// empty and keep their capped sequence as PendingRecords, and FillPage builds their items
        /// later. Here the sequence is enumerated only to count records and find the new cursor.
        /// </summary>
        bool TryLoadPages(out bool isValid)
        {
            isValid = true;
            if (ItemSourceRoot == null)
                return false;
            if (pages.Count == PageCount) // all pages loaded
                return false;

            IFileEntry curLast = null;

            if ((pages != null) && (pages.Count > 0))
                curLast = pages[pages.Count - 1].LastRecord;

            int pgCount;
            for (pgCount = 0; pgCount < pageLimit; pgCount++)
            {
                int newCount = 0;
                // Created before Execute runs. If the batch is invalid or empty, the page is
                // dropped without being attached.
                var pg = CreatePage();
                var itemsLazy = ItemSourceRoot.Execute(curLast, out isValid);
                if (!isValid)
                    return true;
                itemsLazy = itemsLazy.Take(PageSize);
                // Enumerates the start of the sequence. A null first element is treated as an
                // empty batch.
                if (Enumerable.FirstOrDefault(itemsLazy) == null)
                    return false;
                // Stores the lazy sequence itself, so FillPage enumerates the query again when it
                // runs.
                pg.PendingRecords = itemsLazy;
                foreach (var item in itemsLazy)
                {
                    curLast = item;
                    newCount++;
                }
                // Gives the page its index and appends it on the dispatcher thread.
                AttachPage(pg);
                pg.LastRecord = curLast;
                if (newCount < minItemsPerPage)
                    return false;
            }
            return ((pages.Count < extraPageLimit)) && ((pgCount == pageLimit));
        }

        /// <summary>
        /// Called off the dispatcher thread, it re-invokes itself through Dispatcher.Invoke, which
        /// blocks until it finishes. Every page is therefore created on the thread that owns this
        /// object.
        /// </summary>
        DocumentPage2 CreatePage()
        {
            if (!this.Dispatcher.CheckAccess())
            {
                return (DocumentPage2)this.Dispatcher.Invoke(new CreatePageDelegate(CreatePage), null);
            }
            return new DocumentPage2();
        }

        /// <summary>
        /// Uses the same marshaling as CreatePage. It then sets the page's index to the current
        /// pages.Count, its sort flag, selection and owner, and an empty Items collection before
        /// appending it.
        /// </summary>
        void AttachPage(DocumentPage2 page)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new AttachPageDelegate(AttachPage), page);
                return;
            }
            page.PageCount = pages.Count;
            page.SortColumn = PageOffset;
            page.SortFlags[PageOffset] = IsLoading ? DocumentPage2.PageFlag.Ascending : DocumentPage2.PageFlag.Descending;
           
            page.Selection = Selection;
            page.Owner = this;
            page.Items = new ObservableCollection<ArchiveItem>();

            pages.Add(page);

        }


        /// <summary>
        /// Runs once per page. IsLoaded is set before the PendingRecords check, so a page without
        /// pending records is marked loaded and stays empty. The page must be a DocumentPage2 and
        /// every pending record a FileEntry13. Items follow the same cache and join rules as
        /// TryLoadNextPages.
        /// </summary>
        public void FillPage(IPageSource page)
        {
            if (page.IsLoaded) return;
            var pg = page as DocumentPage2;
            pg.IsLoaded = true;
            
            List<IFileEntry> itemsLazy = new List<IFileEntry>();
            if (pg.PendingRecords == null)
                return;
            // Copies the records into a list first, so the pending query runs once here.
            foreach (FileEntry13 item in pg.PendingRecords)
                itemsLazy.Add(item);
            foreach (var item_ in itemsLazy)
            {
                ArchiveItem item;
                if (((RecordBase)item_).IsPinned)
                {
                    if (itemCache.TryGetValue(item_.__390303800.ToString(), out item))
                    {
                        item.Record = item_;
                    }
                    else
                    {
                        item = new ArchiveItem(item_);
                        itemCache.Add(item_.__390303800.ToString(), item);
                    }
                }
                else
                    item = new ArchiveItem(item_);
                item.page = pg;
                item.Source = ItemSourceRoot;
                if (!item.IsJoinItem)
                    pg.Items.Add(item);
            }
            // FirstItem and LastItem come from the visible items, so join items never become page
            // bounds. An empty page keeps its previous bounds.
            if (pg.Items.Count > 0)
            {
                pg.FirstItem = pg.Items[0];
                pg.LastItem = pg.Items[pg.Items.Count - 1];

            }
            // As in TryLoadNextPages, changed items are merged only into page 0 and duplicates are
            // skipped.
            if ((pg.PageCount == 0) && (changedItems != null))
            {
                pg.ChangedItems = changedItems;
                foreach (object child in changedItems)
                {
                    var item = (ArchiveItem)child;
                    if (!item.IsJoinItem)
                        if (!pg.Items.Contains(item))
                            pg.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Does nothing without a source. Otherwise it replaces Record only when the id is found
        /// but always sets Source, and it leaves itemCache untouched.
        /// </summary>
        public void BindItem(ArchiveItem item, string fileId) // load a single item in the list. replaceds the old one.
        {
            var provider = ItemSourceRoot;
            if (provider != null)
            {
                var itm = provider.FindRecord(fileId);
                if (itm != null)
                    item.Record = itm;
                item.Source = provider;
            }
        }


        /// <summary>
        /// Returns null when there is no source or no matching record. Unlike the loaders, it
        /// caches any found record, pinned or not, and returns the shared item.
        /// </summary>
        public ArchiveItem FindItem(string fileId)
        {
            var provider = ItemSourceRoot;
            if (provider == null)
                return null;
            var itm = provider.FindRecord(fileId);
            if (itm != null)
            {
                ArchiveItem item;
                if (itemCache.TryGetValue(itm.__390303800.ToString(), out item))
                {
                    item.Record = itm;
                }
                else
                {
                    item = new ArchiveItem(itm);
                    itemCache.Add(itm.__390303800.ToString(), item);
                }
                item.Source = provider;
                return item;
            }
            return null;
        }
        /// <summary>
        /// Empties the cache for every instance. Items already built keep their records, and later
        /// loads create fresh ones.
        /// </summary>
        public void ClearCache(bool force)
        {
            itemCache.Clear();
        }


        /// <summary>
        /// Ignores every table except one. Off the dispatcher thread, it re-invokes itself with the
        /// same arguments and waits. Each record is then wrapped as modified and the whole batch
        /// goes to TaskTree in one UpdateItems call, with no call when the list is empty.
        /// </summary>
        private void OnFilesAdded(
            RecordBase sender, List<ApplicationRecord> items, string tableName)
        {
            if (tableName != "__481689859")
                return;
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new ListLoadedHandler<ApplicationRecord>(OnFilesAdded), sender, items, tableName);
                return;
            }
            List<FileChangeWrapper> list = new List<FileChangeWrapper>();
            foreach (var curList in items)
            {
                var item = new FileChangeWrapper(curList);
                item.IsModified = true;
                // The static flag is set only when at least one record arrives.
                FileChangeWrapper.AnyModified = true;

                list.Add(item);
            }
            if (list.Count > 0)
                FileSystemSyncView.TaskTree.UpdateItems(list.ToArray());
        }

        /// <summary>
        /// Only checks the table name and returns, leaving the list unchanged.
        /// </summary>
        private void OnFilesAddingRef(
            RecordBase sender, ref List<ApplicationRecord> items, string tableName)
        {
            if (tableName != "__481689859")
                return;
        }



        /// <summary>
        /// Splits the records by IsPinned. Unpinned ones get fresh wrappers from CreateNew(true)
        /// and go to AddItems. Pinned ones are wrapped as modified and go to UpdateItems. AddItems
        /// runs first, and the list is cleared so the second call sees only pinned records.
        /// </summary>
        private void OnFilesRemoved(
            RecordBase sender, List<FileRecord8> items, string tableName)
        {
            if (tableName != "__481689859")
                return;
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new ListLoadedHandler<FileRecord8>(OnFilesRemoved), sender, items, tableName);
                return;
            }
            List<FileChangeWrapper> list = new List<FileChangeWrapper>();
            foreach (var _cur in (from curList in items where !((RecordBase)curList).IsPinned select curList))
            {
                var _curLst = _cur;
                var item = FileChangeWrapper.CreateNew(true);
                item.Entity = _curLst;
                list.Add(item);
            }
            if (list.Count > 0)
            {
                FileSystemSyncView.TaskTree.AddItems(list.ToArray());
                list.Clear();
            }

            foreach (var _curList in from curList in items where ((RecordBase)curList).IsPinned select curList)
            {
                var _curLst = _curList;
                // Pinned records must be FileChangeItem instances, or this cast throws.
                var item = new FileChangeWrapper((FileChangeItem)_curLst);
                item.IsModified = true;
                FileChangeWrapper.AnyModified = true;

                list.Add(item);
            }
            if (list.Count > 0)
                FileSystemSyncView.TaskTree.UpdateItems(list.ToArray());
        }
        #endregion

        /// <summary>
        /// Same flow as OnFilesAdded, but for another table: records become FileItem17 entries
        /// marked as changed, sent to ArchiveTree.
        /// </summary>
        private void OnFoldersAdded(
            RecordBase sender, List<FileRecord16> items, string tableName)
        {
            if (tableName != "_312344100")
                return;
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new ListLoadedHandler<FileRecord16>(OnFoldersAdded), sender, items, tableName);
                return;
            }
            List<FileItem17> list = new List<FileItem17>();
            foreach (var curList in items)
            {
                var item = new FileItem17(curList);
                item.InChangedList = true;
                FileItem17.HasChanges = true;

                list.Add(item);
            }
            if (list.Count > 0)
                FileSystemSyncView.ArchiveTree.UpdateItems(list.ToArray());
        }

        /// <summary>
        /// Only checks the table name and returns.
        /// </summary>
        private void OnFoldersAddingRef(
            RecordBase sender, ref List<FileRecord16> items, string tableName)
        {
            if (tableName != "_312344100")
                return;
        }



        /// <summary>
        /// Same split as OnFilesRemoved. Unpinned records get CreateChild(true) items added to
        /// ArchiveTree, and pinned ones are updated there afterwards.
        /// </summary>
        private void OnFoldersRemoved(
            RecordBase sender, List<ApplicationEntry> items, string tableName)
        {
            if (tableName != "_312344100")
                return;
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new ListLoadedHandler<ApplicationEntry>(OnFoldersRemoved), sender, items, tableName);
                return;
            }
            List<FileItem17> list = new List<FileItem17>();
            foreach (var _cur in (from curList in items where !((RecordBase)curList).IsPinned select curList))
            {
                var _curLst = _cur;
                var item = FileItem17.CreateChild(true);
                item.Record = _curLst;
                list.Add(item);
            }
            if (list.Count > 0)
            {
                FileSystemSyncView.ArchiveTree.AddItems(list.ToArray());
                list.Clear();
            }

            foreach (var _curList in from curList in items where ((RecordBase)curList).IsPinned select curList)
            {
                var _curLst = _curList;
                // Pinned records must be DataRecord2 instances, or this cast throws.
                var item = new FileItem17((DataRecord2)_curLst);
                item.InChangedList = true;
                FileItem17.HasChanges = true;

                list.Add(item);
            }
            if (list.Count > 0)
                FileSystemSyncView.ArchiveTree.UpdateItems(list.ToArray());
        }
    }
}
