using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    #region Registered Query Method Object

    public partial class FileListControl : System.Windows.DependencyObject, IPagedDocument
    {
        #region Dependency Properties

        public static readonly System.Windows.DependencyProperty SystemNameProperty = System.Windows.DependencyProperty.Register("SystemName", typeof(string), typeof(FileListControl), new System.Windows.UIPropertyMetadata(null));
        public static readonly System.Windows.DependencyProperty NameProperty = System.Windows.DependencyProperty.Register("Name", typeof(string), typeof(FileListControl), new System.Windows.UIPropertyMetadata(null));
        public static readonly System.Windows.DependencyProperty TitleProperty = System.Windows.DependencyProperty.Register("Title", typeof(string), typeof(FileListControl), new System.Windows.UIPropertyMetadata(null));
        public static readonly System.Windows.DependencyProperty PageCountProperty = System.Windows.DependencyProperty.Register("PageCount", typeof(int), typeof(FileListControl), new System.Windows.UIPropertyMetadata((int)0,
            (o, e) =>
            {
                (o as FileListControl).PageCount = (int)e.NewValue;
            }));
        public static readonly System.Windows.DependencyProperty SortAscendingProperty = System.Windows.DependencyProperty.Register("SortAscending", typeof(bool), typeof(FileListControl), new System.Windows.UIPropertyMetadata((bool)true));

        public static readonly System.Windows.Input.RoutedCommand RefreshCommand = new System.Windows.Input.RoutedCommand("RefreshCommand", typeof(FileListControl));
        public static readonly System.Windows.Input.RoutedCommand SelectAllCommand = new System.Windows.Input.RoutedCommand("SelectAllCommand", typeof(FileListControl));
        public static readonly System.Windows.Input.RoutedCommand ExportCommand = new System.Windows.Input.RoutedCommand("ExportCommand", typeof(FileListControl));
        public static readonly System.Windows.Input.RoutedCommand ClearCommand = new System.Windows.Input.RoutedCommand("ClearCommand", typeof(FileListControl));
        public static readonly System.Windows.Input.RoutedCommand ReloadCommand = new System.Windows.Input.RoutedCommand("ReloadCommand", typeof(FileListControl));
        #endregion  //Dependency Properties

        private static FilterExpression defaultTemplate = null;
        private static System.Collections.Generic.Dictionary<string, ListingItem> itemCache = new System.Collections.Generic.Dictionary<string, ListingItem>();

        private bool TryLoadPages(out bool _sucessed)
        {
            _sucessed = true;
            bool validQuery = (Source != null);
            if (!validQuery)
                return false;
            if (pages.Count == PageCount)
                return false;
            IFileEntry lastEntry = null;
            if (pages != null && pages.Count > 0)
                lastEntry = pages[pages.Count - 1].LastEntry;
            int i;
            for (i = 0; i < pageLimit; i++)
            {
                var entries = new System.Collections.Generic.List<IFileEntry>();
                var result = Source.Execute(lastEntry, out _sucessed);
                if (!_sucessed)
                    return true;
                result = result.Take(TakeCount);
                foreach (var record in result)
                    entries.Add(record);

                if (entries.Count == 0)
                    return false;
                var newPage = new ListingPage();
                newPage.IsLoaded = true;
                newPage.PageCount = pages.Count;
                lastEntry = entries[entries.Count - 1];
                newPage.ColumnIndex = RootIndex;
                newPage.SortDirections[RootIndex] = SortAscending ? ListingPage.SortDirection.Ascending : ListingPage.SortDirection.Descending;
                newPage.Context = Context;
                newPage.Owner = this;
                newPage.LastItem = CreateItem(lastEntry);
                newPage.FirstItem = CreateItem(entries[0]);
                newPage.Items = new System.Collections.ObjectModel.ObservableCollection<ListingItem>();
                foreach (IFileEntry entry in entries)
                {
                    ListingItem item = null;
                    if (((RecordBase)entry).IsPinned)
                    {
                        if (itemCache.TryGetValue(entry.Label.ToString(), out item))
                            item.Entry = entry;
                        else
                        {
                            item = CreateItem(entry);
                            itemCache.Add(entry.Label.ToString(), item);
                        }
                    }
                    else item = CreateItem(entry);

                    item.page = newPage;
                    item.Query = Source;
                    if (!item.IsHidden)
                        newPage.Items.Add(item);
                }

                if (newPage.PageCount == 0 && sharedItems != null)
                {
                    newPage.SharedItems = sharedItems;
                    foreach (ListingItem shared in sharedItems)
                    {
                        if (!shared.IsHidden && !newPage.Items.Contains(shared))
                            newPage.Items.Add(shared);
                    }
                }

                pages.Add(newPage);
                newPage.LastEntry = lastEntry;
                if (entries.Count < pageSize)
                    return false;
            }

            return i == pageLimit && pages.Count < maxPages;
        }

        private bool TryAppendPages(out bool _sucessed)
        {
            _sucessed = true;
            bool validQuery = (Source != null);
            if (!validQuery)
                return false;
            if (pages.Count == PageCount)
                return false;
            IFileEntry lastEntry = null;
            if (pages != null && pages.Count > 0)
                lastEntry = pages[pages.Count - 1].LastEntry;
            int i;
            for (i = 0; i < pageLimit; i++)
            {
                int count = 0;
                var page = CreatePage();
                var result = Source.Execute(lastEntry, out _sucessed);
                if (!_sucessed)
                    return true;
                result = result.Take(TakeCount);
                var first = result.FirstOrDefault();
                if (first == null)
                    return false;
                page.PendingResult = result;
                foreach (FileRecord7 item in result)
                {
                    lastEntry = item;
                    count++;
                }
                InitializePage(page);
                page.LastEntry = lastEntry;
                if (count < pageSize)
                    return false;
            }

            return i == pageLimit && pages.Count < maxPages;
        }

        private ListingPage CreatePage()
        {
            if (!this.Dispatcher.CheckAccess())
                return (ListingPage)this.Dispatcher.Invoke(new CreatePageDelegate(CreatePage));
            return new ListingPage();
        }

        private void InitializePage(ListingPage page)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new AddPageDelegate(InitializePage), new object[] { page });
            }
            else
            {
                page.PageCount = pages.Count;
                page.ColumnIndex = RootIndex;
                page.SortDirections[RootIndex] = SortAscending ? ListingPage.SortDirection.Ascending : ListingPage.SortDirection.Descending;
                page.Context = Context;
                page.Owner = this;
                page.Items = new System.Collections.ObjectModel.ObservableCollection<ListingItem>();
                pages.Add(page);
            }
        }

        public void FillPageItems(IPageSource page)
        {
            if (page.IsLoaded)
                return;
            ListingPage listingPage = page as ListingPage;
            listingPage.IsLoaded = true;
            var entries = new System.Collections.Generic.List<IFileEntry>();
            if (listingPage.PendingResult == null)
                return;
            foreach (FileRecord7 record in listingPage.PendingResult)
                entries.Add(record);
            ListingItem item;
            foreach (IFileEntry entry in entries)
            {
                if (((RecordBase)entry).IsPinned)
                {
                    if (itemCache.TryGetValue(entry.Label.ToString(), out item))
                        item.Entry = entry;
                    else
                    {
                        item = CreateItem(entry);
                        itemCache.Add(entry.Label.ToString(), item);
                    }
                }
                else item = CreateItem(entry);
                item.page = listingPage;
                item.Query = Source;
                if (!item.IsHidden)
                    listingPage.Items.Add(item);
            }
            if (listingPage.Items.Count > 0)
            {
                listingPage.FirstItem = listingPage.Items[0];
                listingPage.LastItem = listingPage.Items[listingPage.Items.Count - 1];
            }
            if (listingPage.PageCount == 0 && sharedItems != null)
            {
                listingPage.SharedItems = sharedItems;
                foreach (ListingItem shared in sharedItems)
                {
                    item = shared;
                    if (!item.IsHidden && !listingPage.Items.Contains(item))
                        listingPage.Items.Add(item);
                }
            }
        }

        void IPagedDocument.AddPage(IPageSource page)
        {
            FillPageItems(page);
        }

        public static ListingItem CreateItem(IFileEntry entry)
        {
            if (entry is FileRecord13)
                return new FolderListingItem(entry);
            else
                return new ListingItem(entry);
        }

        public void AttachItem(ListingItem item, string label)
        {
            FileListView10.ColumnFilter filter = Source;
            if (filter != null)
            {
                IFileEntry entry = filter.FindRecord(label);
                if (entry != null)
                    item.Entry = entry;
                item.Query = filter;
            }
        }

        public ListingItem FindItem(string label)
        {
            FileListView10.ColumnFilter filter = Source;
            if (filter == null)
                return null;
            IFileEntry entry = filter.FindRecord(label);
            if (entry == null)
                return null;
            ListingItem item;
            if (itemCache.TryGetValue(entry.Label.ToString(), out item))
                item.Entry = entry;
            else
            {
                item = CreateItem(entry);
                itemCache.Add(entry.Label.ToString(), item);
            }
            item.Query = filter;
            return item;
        }

        public void ClearCache(bool clearAll)
        {
            itemCache.Clear();
        }

        void IPagedDocument.SetAutoSave(bool value)
        {
            ClearCache(value);
        }

        private void OnFolderChanged(RecordBase sender, System.Collections.Generic.List<ApplicationRecord2> records, string setName)
        {
            if (setName != "Folders")
                return;
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new ListLoadedHandler<ApplicationRecord2>(OnFolderChanged), new object[] { sender, records, setName });
            }
            else
            {
                var entries = new System.Collections.Generic.List<FileEntry6>();
                foreach (ApplicationRecord2 record in records)
                {
                    var entry = new FileEntry6((FileRecord10)record);
                    entry.IsChanged = true;
                    FileEntry6.AnyChanged = true;
                    entries.Add(entry);
                }
                if (entries.Count > 0)
                    FileSystemSyncView.TagRecordWriter.UpdateEntries(entries.ToArray());
            }
        }

        private void OnFolderChangedRef(RecordBase sender, ref System.Collections.Generic.List<ApplicationRecord2> records, string setName)
        {
        }

        private void OnItemChanged(RecordBase sender, System.Collections.Generic.List<DirectoryRecord> records, string setName)
        {
            if (setName != "Folders")
                return;
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new ListLoadedHandler<DirectoryRecord>(OnItemChanged), new object[] { sender, records, setName });
            }
            else
            {
                var entries = new System.Collections.Generic.List<FileEntry6>();
                FileEntry6 entry;
                foreach (DirectoryRecord record in records.Where(d => !((RecordBase)d).IsPinned))
                {
                    entry = FileEntry6.CreateNode(true);
                    entry.Entry = record;
                    entries.Add(entry);
                }
                if (entries.Count > 0)
                {
                    FileSystemSyncView.TagRecordWriter.AddEntries(entries.ToArray());
                    entries.Clear();
                }
                foreach (DirectoryRecord record in records.Where(d => ((RecordBase)d).IsPinned))
                {
                    entry = new FileEntry6((FileRecord10)record);
                    entry.IsChanged = true;
                    FileEntry6.AnyChanged = true;
                    entries.Add(entry);
                }
                if (entries.Count > 0)
                    FileSystemSyncView.TagRecordWriter.UpdateEntries(entries.ToArray());
            }
        }

        private void OnFileChanged(RecordBase sender, System.Collections.Generic.List<FileChange> records, string setName)
        {
            if (setName != "Files")
                return;
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new ListLoadedHandler<FileChange>(OnFileChanged), new object[] { sender, records, setName });
            }
            else
            {
                var notices = new System.Collections.Generic.List<FileChangeNotice>();
                foreach (FileChange record in records)
                {
                    var notice = new FileChangeNotice((FileChangeSource)record);
                    notice.IsChanged = true;
                    FileChangeNotice.AnyChanged = true;
                    notices.Add(notice);
                }
                if (notices.Count > 0)
                    FileSystemSyncView.ChangeRecordWriter.UpdateEntries(notices.ToArray());
            }
        }

        private void OnFileChangedRef(RecordBase sender, ref System.Collections.Generic.List<FileChange> records, string setName)
        {
        }

        private void OnFileItemChanged(RecordBase sender, System.Collections.Generic.List<FileItemChange> records, string setName)
        {
            if (setName != "Files")
                return;
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new ListLoadedHandler<FileItemChange>(OnFileItemChanged), new object[] { sender, records, setName });
            }
            else
            {
                ForwardFileItemChanges(records);
            }
        }

        private void OnFileUpdated(RecordBase sender, System.Collections.Generic.List<FileChange> records, string setName)
        {
            if (setName != "Updates")
                return;
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new ListLoadedHandler<FileChange>(OnFileUpdated), new object[] { sender, records, setName });
            }
            else
            {
                var notices = new System.Collections.Generic.List<FileChangeNotice>();
                foreach (FileChange record in records)
                {
                    var notice = new FileChangeNotice((FileChangeSource)record);
                    notice.IsChanged = true;
                    FileChangeNotice.AnyChanged = true;
                    notices.Add(notice);
                }
                if (notices.Count > 0)
                    FileSystemSyncView.ChangeRecordWriter.UpdateEntries(notices.ToArray());
            }
        }

        private void OnFileUpdatedRef(RecordBase sender, ref System.Collections.Generic.List<FileChange> records, string setName)
        {
        }

        private void OnFileItemUpdated(RecordBase sender, System.Collections.Generic.List<FileItemChange> records, string setName)
        {
            if (setName != "Updates")
                return;
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new ListLoadedHandler<FileItemChange>(OnFileItemUpdated), new object[] { sender, records, setName });
            }
            else
            {
                ForwardFileItemChanges(records);
            }
        }

        private static void ForwardFileItemChanges(System.Collections.Generic.List<FileItemChange> records)
        {
            var notices = new System.Collections.Generic.List<FileChangeNotice>();
            FileChangeNotice notice;
            foreach (FileItemChange record in records.Where(d => !((RecordBase)d).IsPinned))
            {
                notice = FileChangeNotice.CreateNode(true);
                notice.Entry = record;
                notices.Add(notice);
            }
            if (notices.Count > 0)
            {
                FileSystemSyncView.ChangeRecordWriter.AddEntries(notices.ToArray());
                notices.Clear();
            }
            foreach (FileItemChange record in records.Where(d => ((RecordBase)d).IsPinned))
            {
                notice = new FileChangeNotice((FileChangeSource)record);
                notice.IsChanged = true;
                FileChangeNotice.AnyChanged = true;
                notices.Add(notice);
            }
            if (notices.Count > 0)
                FileSystemSyncView.ChangeRecordWriter.UpdateEntries(notices.ToArray());
        }
    }
    #endregion  //Registered Query Method Object
    #region Extention Query Method Object
    public partial class FileListControl
    {
        public class NullFieldFormatter : IQueryCopy
        {
            public override string FormatKey
            {
                get
                {
                    return "FileListControl";
                }
            }
            public override string DisplayName
            {
                get
                {
                    return "FileListControl";
                }
            }
            public override FilterExpression CreateTemplate()
            {
                return null;
            }
            private FileNode[] selectedNames = null;
            public NullFieldFormatter(FileNode[] nodes)
            {
                selectedNames = nodes;
            }

            public override IQueryCopy CloneFormatter()
            {
                return new NullFieldFormatter(selectedNames)
                {
                    ParameterExpr = this.ParameterExpr
                };
            }
            public override string Format(RecordBase item, string Name, ref int depth, ref bool _pathREquired, out bool _resultsAgregate, out bool _sucessed)
            {
                _sucessed = true;
                _resultsAgregate = true;
                depth = depth + 1;
                return "";
            }
            public override string Format(RecordBase item, FileNode node, ref int depth, ref bool _pathREquired, out bool _resultsAgregate, out bool _sucessed)
            {
                depth = depth + 1;
                return node.Parent.Source.Format(item, node.Parent, ref depth, ref _pathREquired, out _resultsAgregate, out _sucessed);
            }

            public override string Format(RecordBase item, FileNode node, bool Prefix, ref int depth, ref bool _pathREquired, out bool _resultsAgregate, out bool _sucessed)
            {
                depth = depth + 1;
                return node.Parent.Source.Format(item, node.Parent, Prefix, ref depth, ref _pathREquired, out _resultsAgregate, out _sucessed);
            }
        }
    }
    #endregion  //Extention Query Method Object
    #region Property Query Method Object
    public partial class FileListControl
    {
        public abstract partial class QueryBase<ItemType> : FileColumns.QueryBase<ItemType> where ItemType : IFileEntry
        {
            public override string Key
            {
                get
                {
                    return "FileListControl";
                }
            }
            public override string DisplayName
            {
                get
                {
                    return "FileListControl";
                }
            }
            public QueryBase()
            {
            }
            public override FilterExpression CreateTemplate()
            {
                return new FileWebUrlRefNode();
            }
            public override string Format(RecordBase item, string Name, ref int depth, ref bool _pathREquired, out bool _resultsAgregate, out bool _sucessed)
            {
                _resultsAgregate = true;
                _sucessed = true;
                var item2 = GetRealItem(item, false);
                switch (Name)
                {
                    case "FileID":
                        _pathREquired = true;
                        return "FileSystemVShellDB.FSLayerItems_ValuesExpr." + Path + "Label";

                    case "AddDate":
                        _pathREquired = true;
                        if (!(item2 as FileRecord7).AddDate.HasValue)
                        {
                            _resultsAgregate = false;
                            return "null";
                        }
                        return (item2 as FileRecord7).AddDate.Value.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture) + " Utc";

                    case "ContentUrl":
                        _pathREquired = true;
                        if ((item2 as FileRecord7).ContentUrl == null)
                        {
                            _resultsAgregate = false;
                            return "null";
                        }
                        return "FileSystemVShellDB.FSLayerItems_ValuesExpr." + Path + "ContentUrl";

                    case "BaseUrl":
                        _pathREquired = true;
                        if ((item2 as FileRecord7).BaseUrl == null)
                        {
                            _resultsAgregate = false;
                            return "null";
                        }
                        return "FileSystemVShellDB.FSLayerItems_ValuesExpr." + Path + "BaseUrl";

                    case "IconUrl":
                        _pathREquired = true;
                        if ((item2 as FileRecord7).IconUrl == null)
                        {
                            _resultsAgregate = false;
                            return "null";
                        }
                        return "FileSystemVShellDB.FSLayerItems_ValuesExpr." + Path + "IconUrl";

                    case "LinkTitle":
                        _pathREquired = true;
                        if ((item2 as FileRecord7).LinkTitle == null)
                        {
                            _resultsAgregate = false;
                            return "null";
                        }
                        return "FileSystemVShellDB.FSLayerItems_ValuesExpr." + Path + "LinkTitle";

                }
                return base.Format(item, Name, ref depth, ref _pathREquired, out _resultsAgregate, out _sucessed);
            }
            public override string Format(RecordBase item, FileNode node, ref int depth, ref bool _pathREquired, out bool _resultsAgregate, out bool _sucessed)
            {
                return FormatField(item, node, true, ref depth, ref _pathREquired, out _resultsAgregate, out _sucessed);
            }
        }
    }
    #endregion  //Property Query Method Object
}
