/*
 * Wraps one backup store record (an ItemSummary) as a WPF dependency object, so views can bind to
 * its Key, Caption, Summary, IsPinned and Note, and pages the record's entries through a
 * BackupPageView. The record is fetched lazily by key from a parent store query that is held
 * weakly. Whether the record must be an ItemDetail or an ItemTag depends on
 * FileSystemSyncView.IsInitialized. SyncFromEntity and DispatchPropertyChanged copy record values
 * into dependency properties on the dispatcher thread, and the IsPinned and Note property
 * callbacks write edits back to the record. The Select, Search and Resolve families answer only
 * for the FileBackups name: they open the page, load the pager with the view's window settings,
 * attach the pager to the view and close the page.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using System;
    using System.ComponentModel;
    using System.Threading;
    using System.Windows;
    using System.Windows.Threading;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;


#line hidden
    public partial class FileItem8 : DependencyObject, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged {
        
        /// <summary>
        /// The only page name that each name-taking query method answers to; any other name gives
        /// an empty array or null. It is also the Identifier of the single PageHost that Filters
        /// builds.
        /// </summary>
        private const string FileBackupsName = "FileBackups";
        
        public string Identifier {
            get {
                // A read-only dependency property is read through its key's DependencyProperty;
                // its registration gives it a default of "FileBackupStore".
                return ((string)(this.GetValue(IdentifierProperty.DependencyProperty)));
            }
        }
        
        public string DisplayName {
            get {
                return this.DisplayNameStr(true);
            }
        }
        
        private string DisplayNameStr(bool MacroParsing) {
            // The display text is the trimmed Note, or an empty string when Note is null; for
            // example, a Note of "  logs " gives "logs". Note is read through ReadValue, so this
            // also works from a non-UI thread.
            return string.Format("{0}", ((this.Note != null) ? this.Note.Trim() : ""));
        }
        
        // Settable: the backup store view marks an item it has queued for insert, so a second
        // save skips it (FileBackupStoreView.CommitInserts).
        public bool IsHidden {
            get {
                return isHidden;
            }
            set {
                isHidden = value;
            }
        }
        private bool isHidden = false;
        
        public System.Collections.Generic.List<System.WeakReference> Observers {
            get {
                return this._Observers;
            }
            set {
            }
        }
        
        public RecordBase Record {
            get {
                // Going through Entity means that reading Record can trigger the lazy fetch by
                // key.
                return Entity;
            }
        }
        
        public FileBackupStoreView.StoreQueryBase ParentContextValue {
            get {
                // The query is held through a WeakReference so the item does not keep it alive.
                // Once the target is collected, or if it is not a StoreQueryBase, this returns
                // null and lazy fetches find nothing. Setting null stores a WeakReference to null,
                // which also reads back as null.
                return _ParentContextRef == null ? null : _ParentContextRef.Target as FileBackupStoreView.StoreQueryBase;
            }
            set {
                _ParentContextRef = new System.WeakReference(value);
            }
        }
        
        public override string ToString() {
            return DisplayName;
        }
        
        public IPagedDocument Document {
            get {
                // Null when no page is set; otherwise it is the page's Options object.
                return Page != null ? Page.Options : null;
            }
        }
        
        public SortableItemList Page {
            get {
                return _Page;
            }
            set {
                _Page = value;
            }
        }
        
        public ContentMode ViewMode {
            get {
                return (ContentMode)GetValue(ViewModeProperty);
            }
            set {
                SetValue(ViewModeProperty, value);
            }
        }
        
        public bool IsCommitted {
            get {
                return false;
            }
        }
        
        public void CopyValuesToEntity() {
            // Key, Caption and Summary are read through ReadValue, so they come from the record
            // itself when IsLoaded is true. _EntityColumns must already be set, because it is
            // dereferenced without a check.
            _EntityColumns.Key = Key;
            _EntityColumns.Caption = Caption;
            _EntityColumns.Summary = Summary;
        }
        
        public bool IsModified {
            get {
                return _IsModified;
            }
            set {
                // Setting true also raises the shared AnyModified flag. Setting false leaves
                // AnyModified as it was.
                _IsModified = value;
                if (value) AnyModified = true;
            }
        }
        
        public bool IsActive {
            get {
                // Backed by the record's IsHidden flag. With no record it reads true, and writes
                // are dropped.
                return Entity != null ? ((RecordBase)Entity).IsHidden : true;
            }
            set {
                if (Entity != null) ((RecordBase)Entity).IsHidden = value;
            }
        }
        
        public bool IsLoaded {
            get {
                // Backed by the record's IsPinned flag. With no record it reads true, and writes
                // are dropped. ReadValue checks this flag to decide whether to read from the
                // record.
                return Entity != null ? ((RecordBase)Entity).IsPinned : true;
            }
            set {
                if (Entity != null) ((RecordBase)Entity).IsPinned = value;
            }
        }
        
        public bool IsSelected {
            get {
                return (bool)GetValue(IsSelectedProperty);
            }
            set {
                SetValue(IsSelectedProperty, value);
            }
        }
        
        public bool NeedsRefresh {
            get {
                // This reads _EntityColumns directly instead of going through Entity, so no lazy
                // fetch happens here. The setter writes the record flag and mirrors it into
                // NeedsRefreshProperty so bindings see it.
                return ((RecordBase)_EntityColumns).NeedsRefresh;
            }
            set {
                ((RecordBase)_EntityColumns).NeedsRefresh = value;
                SetValue(NeedsRefreshProperty, value);
            }
        }
        
        /// <summary>
        /// Weak references, so listed observers are not kept alive by this item.
        /// </summary>
        protected List<System.WeakReference> _Observers = new List<System.WeakReference>();
        
        private System.WeakReference _ParentContextRef = null;
        
        private SortableItemList _Page = null;
        
        public object Tag = null;
        
        private bool _IsModified = false;
        
        /// <summary>
        /// A single handler instance is created in the constructor, so the Entity setter can remove
        /// from the old record the same delegate it added.
        /// </summary>
        private PropertyChangedEventHandler _delChanged = null;
        
        /// <summary>
        /// The current record. It is null until it is set or fetched by _Key.
        /// </summary>
        private ItemSummary _EntityColumns = null;
        
        /// <summary>
        /// This is true only while SyncFromEntity clears the dependency properties, so that
        /// Entity's getter does not start a fetch during that window.
        /// </summary>
        private bool _IgnoreLoad = false;
        
        /// <summary>
        /// The key used by lazy fetches. It is refreshed whenever the record's Key is copied into
        /// KeyProperty.
        /// </summary>
        private string _Key = null;
        
        /// <summary>
        /// Cached linked items. They are looked up again once their own record reports
        /// NeedsRefresh.
        /// </summary>
        private LinkChangeRecord _BackupFiles = null;
        
        private FileSystemDataSource _BackupFolders = null;
        
        /// <summary>
        /// The dispatcher passed to the last BeginLoad; EndLoad marshals onto it.
        /// </summary>
        private Dispatcher _LoadDispatcher = null;
        
        /// <summary>
        /// Null means the pager must be built or rebuilt on next use.
        /// </summary>
        private BackupPageView _Pager = null;
        
        private bool _LoadEnded = false;
        
        /// <summary>
        /// Built once by Filters and kept until it is reset to null.
        /// </summary>
        private PageHost[] _Filters = null;
        
        public FileItem8() {
            // Created once, so the same delegate can later be detached from a record.
            _delChanged = new PropertyChangedEventHandler(OnEntityPropertyChanged);
        }
        
        public FileItem8(ItemSummary entity) : this() {
            // The record goes through the Entity setter, so a record of the wrong type for the
            // current FileSystemSyncView state is not stored and the item starts without a record.
            Entity = entity;
        }
        
        public ItemSummary Entity {
            get {
                // Lazy fetch by _Key. Nothing is fetched once ParentContextValue has been
                // collected or was never set.
                if (_EntityColumns == null && !_IgnoreLoad) {
                    FileBackupStoreView.StoreQueryBase context = ParentContextValue;
                    // The fetched record goes through the setter, which may reject it if its type
                    // does not match. In that case _EntityColumns stays null and the next read
                    // fetches again.
                    ItemSummary _Entity = context != null ? context.GetByPrimaryKey(_Key) : null;
                    if (_Entity != null) {
                        this.Entity = _Entity;
                    }
                }
                return _EntityColumns;
            }
            set {
                // Assigning the same instance returns early, so the handler is never attached
                // twice to one record.
                if (value == _EntityColumns) return;
                // The old handler is detached only when the new value will replace the record
                // (null or the accepted type). A value of the wrong type leaves the old record and
                // its subscription in place.
                if (_EntityColumns != null && (value == null || (!FileSystemSyncView.IsInitialized ? value is ItemDetail : value is ItemTag))) {
                    _EntityColumns.PropertyChanged -= _delChanged;
                }
                if (value == null) _EntityColumns = null;
                // Only an ItemDetail is accepted while FileSystemSyncView is not initialized, and
                // only an ItemTag once it is. Null releases the record; a value of the other type
                // is not stored.
                if (!FileSystemSyncView.IsInitialized) {
                    if (value is ItemDetail) {
                        _EntityColumns = value as ItemDetail;
                        if (_EntityColumns != null) _EntityColumns.PropertyChanged += _delChanged;
                        // Copies the new record's values into the dependency properties and clears
                        // IsModified, because an assignment is a load and not an edit.
                        this.SyncFromEntity(_EntityColumns);
                    }
                }
                else {
                    if (value is ItemTag) {
                        _EntityColumns = value as ItemTag;
                        if (_EntityColumns != null) _EntityColumns.PropertyChanged += _delChanged;
                        this.SyncFromEntity(_EntityColumns);
                    }
                }
            }
        }
        
        private void InvokeOnDispatcher(SendOrPostCallback callback, object arg) {
            // Runs the callback at once when already on the item's dispatcher thread. Otherwise it
            // blocks on a synchronous Invoke at Background priority until the callback has run.
            if (!this.Dispatcher.CheckAccess()) {
                this.Dispatcher.Invoke(callback, DispatcherPriority.Background, new object[] { arg });
            }
            else callback.Invoke(arg);
        }
        
        private object InvokeOnDispatcher(DispatcherOperationCallback callback) {
            // The same pattern, but it returns the callback's result. ReadValue uses it so that
            // the property getters can be called from any thread.
            if (!this.Dispatcher.CheckAccess()) {
                return this.Dispatcher.Invoke(callback, DispatcherPriority.Background, new object[] { null });
            }
            else return callback.Invoke(null);
        }
        
        /// <summary>
        /// The five properties are copied on the dispatcher thread. _Key is refreshed at the same
        /// time so a later lazy fetch uses the current key. The modified flag is reset afterwards
        /// because this is a load, not an edit.
        /// </summary>
        protected void SyncFromEntity(ItemSummary value) {
            if (_EntityColumns != null) {
                // The values are read from _EntityColumns, which the Entity setter assigns before
                // calling this method.
                InvokeOnDispatcher(delegate(object v) {
                    SetValue(KeyProperty, _EntityColumns.Key);
                    _Key = _EntityColumns.Key;
                    SetValue(CaptionProperty, _EntityColumns.Caption);
                    SetValue(SummaryProperty, _EntityColumns.Summary);
                    // Setting IsPinned and Note fires their property callbacks, which write the
                    // same value back. The setters' equality checks leave the record and
                    // IsModified untouched in that case.
                    SetValue(IsPinnedProperty, _EntityColumns.IsPinned);
                    SetValue(NoteProperty, _EntityColumns.Note);
                }, null);
            }
            else {
                InvokeOnDispatcher(delegate(object v) {
                    // Clearing IsPinned and Note fires callbacks that read item.Entity. The flag
                    // stops that read from fetching a record while the item is being emptied.
                    _IgnoreLoad = true;
                    ClearValue(KeyProperty);
                    ClearValue(CaptionProperty);
                    ClearValue(SummaryProperty);
                    ClearValue(IsPinnedProperty);
                    ClearValue(NoteProperty);
                    _IgnoreLoad = false;
                }, null);
            }
            // AnyModified is static and shared by every instance, so it is left as is because other
            // instances may have raised it.
            IsModified = false;
        }
        
        public event PropertyChangingEventHandler PropertyChanging;
        
        public event PropertyChangedEventHandler PropertyChanged;
        
        protected void OnPropertyChanging() {
            if ((this.PropertyChanging != null)) {
                // The event is raised with an empty property name, which marks a change to any
                // property, and it reuses one shared args instance.
                this.PropertyChanging(this, emptyPropertyChangingEventArgs);
            }
        }
        
        protected void OnPropertyChanged(string info) {
            if ((this.PropertyChanged != null)) {
                this.PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        
        private void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e) {
            // In this class IsDeferred is raised only by the IsPinned and Note property callbacks,
            // which already run on the dispatcher with the dependency property current. Such
            // changes are relayed as they are, while other changes go through
            // DispatchPropertyChanged to update the mirrored property first. In both paths the
            // record, not this item, is the sender.
            ItemSummary _Entity = sender as ItemSummary;
            if (((RecordBase)_Entity).IsDeferred) {
                if (PropertyChanged != null)
                    PropertyChanged(sender, e);
            }
            else
                DispatchPropertyChanged(_Entity, e);
        }
        
        protected void DispatchPropertyChanged(ItemSummary entityArg, PropertyChangedEventArgs e) {
            // For a known property name, the record's value is copied into its dependency property
            // only when it differs. This avoids firing the IsPinned and Note callbacks for
            // nothing. For example, a Caption change from "a" to "b" sets CaptionProperty to "b"
            // and then raises PropertyChanged.
            SendOrPostCallback relayCallback =
                delegate(object v) {
                    switch (e.PropertyName) {
                        case "Key":
                            if (((string)GetValue(KeyProperty)) != _EntityColumns.Key) {
                                SetValue(KeyProperty, _EntityColumns.Key);
                                // Keeps the lazy-fetch key in step with the record's key.
                                _Key = _EntityColumns.Key;
                            }
                            break;
                        case "Caption":
                            if (((string)GetValue(CaptionProperty)) != _EntityColumns.Caption) {
                                SetValue(CaptionProperty, _EntityColumns.Caption);
                            }
                            break;
                        case "Summary":
                            if (((string)GetValue(SummaryProperty)) != _EntityColumns.Summary) {
                                SetValue(SummaryProperty, _EntityColumns.Summary);
                            }
                            break;
                        case "IsPinned":
                            if (((bool)GetValue(IsPinnedProperty)) != _EntityColumns.IsPinned) {
                                SetValue(IsPinnedProperty, _EntityColumns.IsPinned);
                            }
                            break;
                        case "Note":
                            if (((string)GetValue(NoteProperty)) != _EntityColumns.Note) {
                                SetValue(NoteProperty, _EntityColumns.Note);
                            }
                            break;
                        default:
                            break;
                    }
                    // PropertyChanged is raised for every name, including names that have no
                    // mirrored property.
                    if (this.PropertyChanged != null)
                        this.PropertyChanged(entityArg, e);
                };
            InvokeOnDispatcher(relayCallback, null);
        }
        
        public static FileItem8 Create() {
            return Create(false);
        }
        
        public static FileItem8 Create(bool DataContextOnly) {
            FileItem8 item = null;
            // With DataContextOnly false, the item gets a fresh record of the type that the
            // current FileSystemSyncView state accepts, and that record's IsHidden and IsPinned
            // flags are cleared through IsActive and IsLoaded. With DataContextOnly true, no
            // record is attached.
            if (!DataContextOnly) {
                if (!FileSystemSyncView.IsInitialized)
                    item = new FileItem8(new ItemDetail());
                else
                    item = new FileItem8(new ItemTag());
                item.IsActive = false;
                item.IsLoaded = false;
            }
            else item = new FileItem8();
            if (item != null) {
                // Every created item starts modified, which also raises AnyModified.
                item.IsModified = true;
            }
            return item;
        }
        
        public void Reset() {
        }
        
        public void Close() {
        }
        
        private object ReadValue(DependencyProperty property, Func<ItemSummary, object> fromEntity) {
            // Runs on the dispatcher. IsLoaded reads Entity, so it may fetch the record by key; it
            // is the record's IsPinned flag, or true when there is no record. When it is true and
            // a record is present, the value comes from the record through fromEntity. Otherwise
            // the last value mirrored into the dependency property is returned.
            DispatcherOperationCallback readCallback =
                delegate(object v) {
                    if (IsLoaded) {
                        if (_EntityColumns == null) {
                            FileBackupStoreView.StoreQueryBase context = ParentContextValue;
                            ItemSummary _Entity = context != null ? context.GetByPrimaryKey(_Key) : null;
                            if (_Entity != null) this.Entity = _Entity;
                        }
                        if (_EntityColumns != null) return fromEntity(_EntityColumns);
                    }
                    return GetValue(property);
                };
            return InvokeOnDispatcher(readCallback);
        }
        
        public string Key {
            get {
                return (string)ReadValue(KeyProperty, entity => entity.Key);
            }
            set {
            }
        }
        
        /// <summary>
        /// The store key and the record's deleted flag under the names the store view
        /// (FileBackupStoreView) finds and marks its items by.
        /// </summary>
        public string _1422317499 {
            get {
                return Key;
            }
        }
        
        public bool _52993035 {
            get {
                // Reads false when no record is attached, and writes are then dropped.
                return Entity != null && ((RecordBase)Entity).IsDeleted;
            }
            set {
                if (Entity != null) ((RecordBase)Entity).IsDeleted = value;
            }
        }
        
        public string Caption {
            get {
                return (string)ReadValue(CaptionProperty, entity => entity.Caption);
            }
            set {
            }
        }
        
        public string Summary {
            get {
                return (string)ReadValue(SummaryProperty, entity => entity.Summary);
            }
            set {
            }
        }
        
        public bool IsPinned {
            get {
                return (bool)ReadValue(IsPinnedProperty, entity => entity.IsPinned);
            }
            set {
                // Runs on the dispatcher and writes to the record only when the value differs,
                // marking this item and AnyModified as modified. A record must already be set in
                // _EntityColumns.
                SendOrPostCallback IsPinnedCallback =
                    delegate(object v) {
                        if (_EntityColumns.IsPinned != value) {
                            _EntityColumns.IsPinned = value;
                            IsModified = true;
                            AnyModified = true;
                        }
                    };
                InvokeOnDispatcher(IsPinnedCallback, value);
            }
        }
        
        public string Note {
            get {
                return (string)ReadValue(NoteProperty, entity => entity.Note);
            }
            set {
                // The same pattern as IsPinned. An equal value leaves both the record and
                // IsModified as they were.
                SendOrPostCallback NoteCallback =
                    delegate(object v) {
                        if (_EntityColumns.Note != value) {
                            _EntityColumns.Note = value;
                            IsModified = true;
                            AnyModified = true;
                        }
                    };
                InvokeOnDispatcher(NoteCallback, value);
            }
        }
        
        public LinkChangeRecord BackupFiles {
            get {
                // The cached item is kept until its record's NeedsRefresh is set. After that, it
                // is looked up again through FileSystemSyncView.LinkApplier by this item's
                // Caption.
                if (_BackupFiles != null && !((RecordBase)_BackupFiles.Entity).NeedsRefresh) return _BackupFiles;
                _BackupFiles = FileSystemSyncView.LinkApplier.FindStoreItem(Caption);
                return _BackupFiles;
            }
            set {
                // The linked record is stored on this item's record, using the ItemDetail or
                // ItemTag field and the DomainRecordAlt or DomainRecord type that match the
                // current FileSystemSyncView state. After that, value is cached.
                if (!FileSystemSyncView.IsInitialized)
                    (Entity as ItemDetail).BackupFiles = value.Entity as DomainRecordAlt;
                else
                    (Entity as ItemTag).BackupFiles = value.Entity as DomainRecord;
                _BackupFiles = value;
            }
        }
        
        public FileSystemDataSource BackupFolders {
            get {
                // The same caching rule as BackupFiles, but the lookup goes through
                // DataSourceApplier by this item's Summary.
                if (_BackupFolders != null && !((RecordBase)_BackupFolders.Data).NeedsRefresh) return _BackupFolders;
                _BackupFolders = FileSystemSyncView.DataSourceApplier.FindStoreItem(Summary);
                return _BackupFolders;
            }
            set {
                // Stores the folder record on this item's record, using the ItemDetail or ItemTag
                // type that matches the current state, and then caches value.
                if (!FileSystemSyncView.IsInitialized)
                    (Entity as ItemDetail).BackupFolders = value.Data as ActiveRecord;
                else
                    (Entity as ItemTag).BackupFolders = value.Data as ItemContainer;
                _BackupFolders = value;
            }
        }
        
        public IDocumentEntity[] Children {
            get {
                // BackupFiles comes first and BackupFolders second, and reading either one may
                // trigger a lookup. ExtraNodes is appended with Union, which drops duplicates,
                // only when it has items.
                IDocumentEntity[] buffer = new IDocumentEntity[] { BackupFiles, BackupFolders };
                if (ExtraNodes == null || ExtraNodes.Length == 0) {
                    return buffer;
                }
                return buffer.Union(ExtraNodes).ToArray();
            }
        }
        
        public void Save(RecordKind[] kinds = null) {
            // Acts only when no kinds are given, or when they include RecordKind.Value14, the kind
            // the FileBackups host is built with. It drops the pager and marks the record's
            // entries for reload, so the next Pager read rebuilds from fresh entries.
            if (kinds == null || kinds.Contains(RecordKind.Value14)) {
                _Pager = null;
                if (!FileSystemSyncView.IsInitialized)
                    (Entity as ItemDetail).EntriesLoaded = false;
                else
                    (Entity as ItemTag).EntriesInvalid = true;
            }
        }
        
        public void Discard() {
            // Unlike Save, this also empties the entries. It clears the ItemDetail list in place,
            // or sets the ItemTag list to null.
            _Pager = null;
            if (!FileSystemSyncView.IsInitialized) {
                (Entity as ItemDetail).EntriesLoaded = false;
                (Entity as ItemDetail).Entries.Clear();
            }
            else (Entity as ItemTag).Entries = null;
        }
        
        public BackupPageView Pager {
            get {
                // The pager is built on first read through LoadPager. The setter accepts only
                // null, which forces a rebuild on the next read.
                if (_Pager == null) LoadPager();
                return _Pager;
            }
            set {
                if (value == null) _Pager = null;
            }
        }
        
        public void LoadPager() {
            // Page size and index come from the page's options when a page with options is set.
            // Otherwise 20 is used as pageSize and 50 as maxCount.
            if (Page != null && Page.Options != null)
                LoadPager(Page.Options.PageWindowSize, Page.Options.CurrentPageIndex, false);
            else
                LoadPager(20, 50, false);
        }
        
        public void LoadPager(int pageSize, int maxCount, bool Refresh) {
            // Without Refresh, an existing pager is kept as it is. With Refresh, the same pager
            // object is configured again and reloaded.
            if (!Refresh && _Pager != null) return;
            if (_Pager == null) _Pager = new BackupPageView();
            ApplyPagerSettings(pageSize, maxCount, Refresh);
            _Pager.Reload();
        }
        
        private void ApplyPagerSettings(int pageSize, int maxCount, bool Refresh) {
            // The page size sets both the visible page count and the fetch size, and each setting
            // is assigned only when it differs. For example, pageSize 20 on a pager with
            // VisiblePageCount 10 sets both VisiblePageCount and PagesPerFetch to 20.
            if (_Pager.VisiblePageCount != pageSize) {
                _Pager.VisiblePageCount = pageSize;
                _Pager.PagesPerFetch = pageSize;
            }
            // maxCount becomes the pager's CurrentPageIndex.
            if (_Pager.CurrentPageIndex != maxCount) _Pager.CurrentPageIndex = maxCount;
            if (!FileSystemSyncView.IsInitialized) {
                // With Refresh, the record's entries are flagged for reload before the pager is
                // bound to them.
                if (Refresh) (Entity as ItemDetail).EntriesLoaded = false;
                _Pager.FileRecords = (Entity as ItemDetail).Entries;
            }
            else {
                if (Refresh) (Entity as ItemTag).EntriesInvalid = true;
                _Pager.BackupRecords = (Entity as ItemTag).Entries;
            }
        }
        
        public IAsyncResult BeginLoad(Dispatcher dispatcher, AsyncCallback callback, object asyncState) {
            // Uses the same defaults as LoadPager: the page's window settings, or 20 and 50.
            if (Page != null && Page.Options != null)
                return BeginLoad(Page.Options.PageWindowSize, Page.Options.CurrentPageIndex, false, dispatcher, callback, asyncState);
            else
                return BeginLoad(20, 50, false, dispatcher, callback, asyncState);
        }
        
        public IAsyncResult BeginLoad(int pageSize, int maxCount, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object asyncState) {
            // Without Refresh and with a pager already built, the load completes synchronously.
            // The callback gets a CompletedAsyncResult that carries asyncState, and null is
            // returned, so callers cannot rely on the return value.
            if (!Refresh && _Pager != null) {
                if (callback != null) {
                    CompletedAsyncResult completed = new CompletedAsyncResult();
                    completed.AsyncState = asyncState;
                    callback.Invoke(completed);
                }
                return null;
            }
            // Stored so that EndLoad can marshal onto the caller's dispatcher.
            _LoadDispatcher = dispatcher;
            bool endedEarly = false;
            // Runs on a thread-pool thread through the delegate's BeginInvoke. The pager is
            // created on the dispatcher, and then ApplyPagerSettings binds it to the record's
            // entries from the worker thread.
            Action loadWork =
                delegate {
                    _LoadEnded = false;
                    lock (this) {
                        if (_LoadEnded) {
                            CompletedAsyncResult completed = new CompletedAsyncResult();
                            completed.AsyncState = asyncState;
                            endedEarly = true;
                            EndLoad(completed, callback);
                            return;
                        }
                        // A new pager replaces any existing one, so each asynchronous load starts
                        // from a fresh BackupPageView.
                        dispatcher.Invoke(new Action(delegate { _Pager = new BackupPageView(); }));
                        ApplyPagerSettings(pageSize, maxCount, Refresh);
                    }
                };
            AsyncCallback loadDone =
                delegate(IAsyncResult ar) {
                    try {
                        // EndInvoke rethrows anything that loadWork threw.
                        loadWork.EndInvoke(ar);
                    }
                    catch (Exception error) {
                        // The failure is raised on the dispatcher thread and no reload follows.
                        dispatcher.BeginInvoke(new Action(delegate { throw new InvalidOperationException(error.Message, error); }));
                        return;
                    }
                    // Skipped when loadWork has already called EndLoad, so the callback runs only
                    // once.
                    if (!endedEarly) EndLoad(ar, callback);
                };
            // The result is the delegate's IAsyncResult, with asyncState as its AsyncState.
            return loadWork.BeginInvoke(loadDone, asyncState);
        }
        
        public void EndLoad(IAsyncResult result, AsyncCallback callback) {
            // Marks the load as ended. If called off the load dispatcher, the method re-enters
            // itself there. On the dispatcher it reloads the pager and then invokes the callback.
            // BeginLoad must have set _LoadDispatcher and built a pager first.
            _LoadEnded = true;
            if (!_LoadDispatcher.CheckAccess()) {
                _LoadDispatcher.Invoke(new AsyncInvoker(EndLoad), new object[] { result, callback });
            }
            else {
                _Pager.Reload();
                if (callback != null) callback.Invoke(result);
            }
        }
        
        protected IDocumentEntity[] ExtraNodes {
            get {
                return null;
            }
        }
        
        public bool IsReadOnly2 {
            get {
                return true;
            }
        }
        
        public IDocumentEntity[] Siblings {
            get {
                // Reading Pager builds the pager if needed, and the result is that pager's
                // documents.
                IPagedDocument[] documents = new IPagedDocument[] { Pager };
                List<IDocumentEntity> buffer = new List<IDocumentEntity>();
                foreach (IPagedDocument document in documents) {
                    buffer.AddRange(document.GetDocuments());
                }
                return buffer.ToArray();
            }
        }
        
        public PageHost[] Filters {
            get {
                // Built once and cached: a single collapsed PageHost, taken from
                // FileSystemSyncView.ViewFactory when one is set and created directly otherwise.
                // It is named FileBackups, with Value14 as both source and target kind. The setter
                // accepts only null, which forces a rebuild on the next read.
                if (_Filters == null) {
                    List<PageHost> buffer = new List<PageHost>();
                    PageHost host = FileSystemSyncView.ViewFactory == null ? new PageHost() : FileSystemSyncView.ViewFactory.Create();
                    host.SourceKind = RecordKind.Value14;
                    host.TargetKind = RecordKind.Value14;
                    host.Identifier = FileBackupsName;
                    host.IsExpanded = false;
                    buffer.Add(host);
                    _Filters = buffer.ToArray();
                }
                return _Filters;
            }
            set {
                if (value == null) _Filters = null;
            }
        }
        
        private void OpenPage(bool Refresh) {
            // Subscribes the page's option events for the length of a query, and ClosePage undoes
            // this. With Refresh the pager is dropped, so the LoadPager or BeginLoad that follows
            // creates a new one. Page.Options must be set whenever Page is set.
            if (Page != null) Page.Options.SubscribeEvents();
            if (Refresh) _Pager = null;
        }
        
        private BackupPageView AttachPager(PageHost view) {
            // Binds the view to the pager, building the pager if none exists, and returns that
            // same pager. A null view is simply not bound.
            if (view != null) view.PageSource = Pager;
            return Pager;
        }
        
        private void ClosePage() {
            if (Page != null) Page.Options.UnsubscribeEvents();
        }
        
        public IDocumentEntity[] Select(PageHost view, string name, bool Refresh) {
            // The synchronous form: open the page, load with the view's PageWindowSize and
            // CurrentPageIndex, attach, read the documents and close the page.
            if (name != FileBackupsName) return new IDocumentEntity[0];
            OpenPage(Refresh);
            LoadPager(view.PageWindowSize, view.CurrentPageIndex, Refresh);
            IDocumentEntity[] result = AttachPager(view).GetDocuments();
            ClosePage();
            return result;
        }
        
        public IAsyncResult BeginSelect(PageHost view, string name, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object asyncState) {
            // Opens the page and leaves it open. Collect, called after the load completes, reads
            // the documents and closes the page.
            if (name != FileBackupsName) return null;
            OpenPage(Refresh);
            return BeginLoad(view.PageWindowSize, view.CurrentPageIndex, Refresh, dispatcher, callback, asyncState);
        }
        
        public IDocumentEntity[] Collect(PageHost view, string name, bool Refresh) {
            // The completion half of BeginSelect. It does not open or load anything, and it closes
            // the page that BeginSelect opened.
            if (name != FileBackupsName) return new IDocumentEntity[0];
            IDocumentEntity[] result = AttachPager(view).GetDocuments();
            ClosePage();
            return result;
        }
        
        public IPageSource[] Search(PageHost view, string name, bool Refresh) {
            // The same sequence as Select, but it returns all of the pager's pages instead of its
            // documents.
            if (name != FileBackupsName) return new IPageSource[0];
            OpenPage(Refresh);
            LoadPager(view.PageWindowSize, view.CurrentPageIndex, Refresh);
            IPageSource[] result = AttachPager(view).GetAllPages();
            ClosePage();
            return result;
        }
        
        public IAsyncResult BeginSearch(PageHost view, string name, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object asyncState) {
            // Leaves the page open for Lookup to read all pages and close it.
            if (name != FileBackupsName) return null;
            OpenPage(Refresh);
            return BeginLoad(view.PageWindowSize, view.CurrentPageIndex, Refresh, dispatcher, callback, asyncState);
        }
        
        public IPageSource[] Lookup(PageHost view, string name, bool Refresh) {
            // The completion half of BeginSearch.
            if (name != FileBackupsName) return new IPageSource[0];
            IPageSource[] result = AttachPager(view).GetAllPages();
            ClosePage();
            return result;
        }
        
        public IPageSource[] Resolve(PageHost view, string name, bool Refresh) {
            // The same sequence as Select, but it returns only the pages that are currently
            // visible.
            if (name != FileBackupsName) return new IPageSource[0];
            OpenPage(Refresh);
            LoadPager(view.PageWindowSize, view.CurrentPageIndex, Refresh);
            IPageSource[] result = AttachPager(view).GetVisiblePages();
            ClosePage();
            return result;
        }
        
        public IAsyncResult BeginResolve(PageHost view, string name, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object asyncState) {
            // Leaves the page open for Find to read the visible pages and close it.
            if (name != FileBackupsName) return null;
            OpenPage(Refresh);
            return BeginLoad(view.PageWindowSize, view.CurrentPageIndex, Refresh, dispatcher, callback, asyncState);
        }
        
        public IPageSource[] Find(PageHost view, string name, bool Refresh) {
            // The completion half of BeginResolve.
            if (name != FileBackupsName) return new IPageSource[0];
            IPageSource[] result = AttachPager(view).GetVisiblePages();
            ClosePage();
            return result;
        }
        
        public IPageSource[] FindByName(string name) {
            // Only when the pager reports CanUndo does it scroll by +VisiblePageCount and return
            // the new visible pages; with VisiblePageCount 20, for example, it scrolls by 20. It
            // returns null when the scroll reports failure, and an empty array when CanUndo is
            // false.
            if (name != FileBackupsName) return new IPageSource[0];
            bool succeeded = true;
            List<IPageSource> buffer = new List<IPageSource>();
            if (Pager.CanUndo) {
                Pager.ScrollPagesLocked(Pager.VisiblePageCount, out succeeded);
                if (succeeded) {
                    foreach (IPageSource pageSource in Pager.VisiblePages) buffer.Add(pageSource);
                }
            }
            return succeeded ? buffer.ToArray() : null;
        }
        
        public IPageSource[] FindByPath(string name) {
            // Mirrors FindByName, but it scrolls by -VisiblePageCount and is gated on CanRedo.
            if (name != FileBackupsName) return new IPageSource[0];
            bool succeeded = true;
            List<IPageSource> buffer = new List<IPageSource>();
            if (Pager.CanRedo) {
                Pager.ScrollPagesLocked(-Pager.VisiblePageCount, out succeeded);
                if (succeeded) {
                    foreach (IPageSource pageSource in Pager.VisiblePages) buffer.Add(pageSource);
                }
            }
            return succeeded ? buffer.ToArray() : null;
        }
        
        /// <summary>
        /// Only flags the record for refresh. Reading Entity may first fetch the record by key.
        /// </summary>
        public void Commit() {
            ((RecordBase)Entity).NeedsRefresh = true;
        }
        
        /// <summary>
        /// Shared by every instance. It is set by any edit and left as it was by SyncFromEntity.
        /// </summary>
        public static bool AnyModified = false;
        
        /// <summary>
        /// A single shared instance with an empty name, reused by every OnPropertyChanging call.
        /// </summary>
        private static PropertyChangingEventArgs emptyPropertyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);
        
        #region Dependency Properties
        
        /// <summary>
        /// Read-only, so only code that holds this key can set it. It is exposed through
        /// Identifier.
        /// </summary>
        protected static readonly DependencyPropertyKey IdentifierProperty = DependencyProperty.RegisterReadOnly("Identifier", typeof(string), typeof(FileItem8), new UIPropertyMetadata("FileBackupStore"));
        
        public static readonly DependencyProperty ViewModeProperty = DependencyProperty.Register("ViewMode", typeof(ContentMode), typeof(FileItem8), new UIPropertyMetadata(ContentMode.Normal));
        
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(FileItem8), new UIPropertyMetadata(false));
        
        public static readonly DependencyProperty NeedsRefreshProperty = DependencyProperty.Register("NeedsRefresh", typeof(bool), typeof(FileItem8), new UIPropertyMetadata(false));
        
        /// <summary>
        /// Key, Caption and Summary have no change callbacks, so writing these properties does not
        /// reach the record.
        /// </summary>
        public static readonly DependencyProperty KeyProperty = DependencyProperty.Register("Key", typeof(string), typeof(FileItem8), new UIPropertyMetadata(null));
        
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(FileItem8), new UIPropertyMetadata(null));
        
        public static readonly DependencyProperty SummaryProperty = DependencyProperty.Register("Summary", typeof(string), typeof(FileItem8), new UIPropertyMetadata(null));
        
        /// <summary>
        /// Writes a changed value back to the record through the IsPinned setter. IsDeferred is
        /// raised around the write, so OnEntityPropertyChanged relays the record's event directly
        /// instead of sending it through DispatchPropertyChanged. Nothing is written while no
        /// record can be found.
        /// </summary>
        public static readonly DependencyProperty IsPinnedProperty = DependencyProperty.Register("IsPinned", typeof(bool), typeof(FileItem8), new UIPropertyMetadata(false, new PropertyChangedCallback(
            delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
                FileItem8 item = obj as FileItem8;
                if (item.Entity == null) return;
                ((RecordBase)item.Entity).IsDeferred = true;
                item.IsPinned = (bool)e.NewValue;
                ((RecordBase)item.Entity).IsDeferred = false;
            })));
        
        /// <summary>
        /// The same write-back pattern as IsPinned, applied to Note through its setter.
        /// </summary>
        public static readonly DependencyProperty NoteProperty = DependencyProperty.Register("Note", typeof(string), typeof(FileItem8), new UIPropertyMetadata(null, new PropertyChangedCallback(
            delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
                FileItem8 item = obj as FileItem8;
                if (item.Entity == null) return;
                ((RecordBase)item.Entity).IsDeferred = true;
                item.Note = (string)e.NewValue;
                ((RecordBase)item.Entity).IsDeferred = false;
            })));
        #endregion
    }
}
