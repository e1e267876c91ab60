/*
 * Wraps a FileEntry5 record as a view model that relays its property changes and exposes two paged
 * child collections built from it: custom handlers in a ReferenceChainHost and file handlers in a
 * ShellDataQuery. Both are created lazily, either synchronously by the Load methods or by Begin
 * methods that configure them on a worker thread and then reload them on a dispatcher before
 * calling back. Select, Search, Resolve and their Begin forms route the two view names that
 * Filters adds to these loaders and pass other names to the base class. For custom handlers, a
 * Begin form opens page.Options.BeginUpdate and its finishing partner, Collect, Lookup or Find,
 * calls EndUpdate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.ComponentModel;
using System.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class ItemRecord : ActionArg, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// Source of paging options for the parameterless load methods; when it or its Options is
        /// null they fall back to a page size of 20 and a page index of 50.
        /// </summary>
        private StepSequencer _page = null;
        public StepSequencer page { get { return _page; } set { _page = value; } }

        /// <summary>
        /// Built once in the constructor and reused, so the Entity setter adds and removes the same
        /// handler instance on each record.
        /// </summary>
        private PropertyChangedEventHandler _delChanged = null;
        private FileEntry5 _entity = null;
        /// <summary>
        /// While true, the Entity getter skips its lazy load; only the null branch of
        /// OnEntityChanged sets it.
        /// </summary>
        private bool _entityResetting = false;
        /// <summary>
        /// Key handed to ParentContextRef.LoadEntity whenever the Entity getter finds no record
        /// held.
        /// </summary>
        private String _entityKey = null;
        /// <summary>
        /// Saved by the Begin load methods and read by CustomHandlersLoaded and FileHandlersLoaded,
        /// so one of those Begin calls must come first; both paths share this field, so the latest
        /// Begin call's dispatcher serves both.
        /// </summary>
        private Dispatcher _dispatcher = null;
        public ItemRecord() {
            _delChanged = new System.ComponentModel.PropertyChangedEventHandler(OnEntityPropertyChanged);
        }

        /// <summary>
        /// Chains to the parameterless constructor so the change handler exists before the Entity
        /// setter subscribes it.
        /// </summary>
        public ItemRecord(IFileEntry entity) : this() {
            Entity = entity;
        }

        #region Properties
        public override IFileEntry Entity {
            // Lazy load: with no record and no reset in progress, asks the parent context for the
            // record by key and assigns it through the setter, so subscription and OnEntityChanged
            // happen as for any assignment. With no context or a null result the getter returns
            // null and tries again on the next read.
            get {
                if (_entity == null && !_entityResetting) {
                    IFileEntry loaded = ParentContextRef?.LoadEntity(_entityKey);
                    if (loaded != null) Entity = loaded;
                }
                return _entity;
            }
            // Unsubscribes from the old record when a FileEntry5 replaces it or null releases it, so
            // that record no longer raises changes through this view model. Only a FileEntry5 is
            // stored and subscribed, and OnEntityChanged runs only in that case; any other value
            // leaves the record and its handler as they were.
            set {
                // Returning early on the same reference keeps the handler from being added twice,
                // which would relay every change twice, and avoids a second OnEntityChanged.
                if (value == _entity) return;
                if (_entity != null && (value == null || value is FileEntry5)) _entity.PropertyChanged -= _delChanged;
                if (value == null) _entity = null;
                if (value is FileEntry5) {
                    _entity = value as FileEntry5;
                    if (_entity != null) _entity.PropertyChanged += _delChanged;
                    OnEntityChanged(_entity);
                }
            }
        }

        /// <summary>
        /// Yields base.DisplayName through GetDisplayName.
        /// </summary>
        public override String DisplayName {
            get { return GetDisplayName(true); }
        }
        private String GetDisplayName(bool local) {
            return base.DisplayName;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Runs the base handling first, then one callback on the dispatcher thread:
        /// Dispatcher.Invoke at Background priority when called off that thread, which blocks until
        /// it runs, or directly otherwise. IsInitializing is cleared only after that callback has
        /// finished.
        /// </summary>
        protected override void OnEntityChanged(IFileEntry value) {
            SendOrPostCallback d;
            base.OnEntityChanged(value);
            if (_entity != null) { d = new SendOrPostCallback(delegate(object v) {
            });
            if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(d, DispatcherPriority.Background, new object[1]); else d(null);
            } else { d = new SendOrPostCallback(delegate(object v) { _entityResetting = true; _entityResetting = false; });
            if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(d, DispatcherPriority.Background, new object[1]); else d(null); }
            // Ends the initializing state that Create sets. suppressNotifications is static and shared
            // by every FileItemView, so it is left as is because other items may have raised it.
            IsInitializing = false;
        }

        /// <summary>
        /// Raises PropertyChanging with one shared argument whose property name is String.Empty, so
        /// listeners are not told which property is about to change.
        /// </summary>
        protected override void OnPropertyChanging() {
            if (_propertyChanging != null) _propertyChanging(this, EmptyChangingArgs);
        }

        /// <summary>
        /// Static and allocated once, shared by every instance for each PropertyChanging raise.
        /// </summary>
        private static PropertyChangingEventArgs EmptyChangingArgs = new PropertyChangingEventArgs(String.Empty);

        private System.ComponentModel.PropertyChangingEventHandler _propertyChanging = null;
        private System.ComponentModel.PropertyChangedEventHandler _propertyChanged = null;

        /// <summary>
        /// Lock-free add: reads the current handler list, combines the new handler into a copy and
        /// swaps it in only if the field still holds what was read; otherwise retries with the
        /// newer list, so concurrent adds and removes lose no handler.
        /// </summary>
        public override event System.ComponentModel.PropertyChangingEventHandler PropertyChanging {
            add {
                System.ComponentModel.PropertyChangingEventHandler handler2;
                System.ComponentModel.PropertyChangingEventHandler handler = _propertyChanging;
                do {
                    handler2 = handler;
                    System.ComponentModel.PropertyChangingEventHandler handler3 = (System.ComponentModel.PropertyChangingEventHandler) System.Delegate.Combine(handler2, value);
                    // CompareExchange returns the value the field held before the call; if it
                    // differs from handler2, another thread changed the list, and the loop runs
                    // again with that value.
                    handler = System.Threading.Interlocked.CompareExchange(ref _propertyChanging, handler3, handler2);
                } while (handler != handler2);
            }
            // Same retry loop as add, but removes the handler; removing one that is not subscribed
            // leaves the list unchanged.
            remove {
                System.ComponentModel.PropertyChangingEventHandler handler2;
                System.ComponentModel.PropertyChangingEventHandler handler = _propertyChanging;
                do {
                    handler2 = handler;
                    System.ComponentModel.PropertyChangingEventHandler handler3 = (System.ComponentModel.PropertyChangingEventHandler) System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _propertyChanging, handler3, handler2);
                } while (handler != handler2);
            }
        }

        /// <summary>
        /// Same lock-free add and remove pattern as PropertyChanging, applied to the
        /// PropertyChanged handler list.
        /// </summary>
        public override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler handler2;
                System.ComponentModel.PropertyChangedEventHandler handler = _propertyChanged;
                do {
                    handler2 = handler;
                    System.ComponentModel.PropertyChangedEventHandler handler3 = (System.ComponentModel.PropertyChangedEventHandler) System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _propertyChanged, handler3, handler2);
                } while (handler != handler2);
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler handler2;
                System.ComponentModel.PropertyChangedEventHandler handler = _propertyChanged;
                do {
                    handler2 = handler;
                    System.ComponentModel.PropertyChangedEventHandler handler3 = (System.ComponentModel.PropertyChangedEventHandler) System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _propertyChanged, handler3, handler2);
                } while (handler != handler2);
            }
        }

        /// <summary>
        /// Raises on the calling thread with this as sender, unlike RaisePropertyChanged, which
        /// marshals to the dispatcher and uses the record as sender.
        /// </summary>
        protected override void OnPropertyChanged(String propertyName) {
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Requires the sender to be a RecordBase, since the cast throws otherwise. Deferred
        /// records are relayed at once on the raising thread; others go through base handling and
        /// then the dispatcher-marshalled RaisePropertyChanged.
        /// </summary>
        private void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e) {
            IFileEntry entry = sender as IFileEntry;
            if (((RecordBase)entry).IsDeferred) {
                // Forwards the original sender and arguments unchanged, without going through the
                // dispatcher.
                if (_propertyChanged != null) _propertyChanged(sender, e);
            } else {
                base.RaisePropertyChanged(entry, e);
                RaisePropertyChanged(entry, e);
            }
        }

        /// <summary>
        /// Raises PropertyChanged with the record, not this view model, as sender. Off the
        /// dispatcher thread, Invoke blocks the raising thread until the UI thread has run the
        /// raise at Background priority; new object[1] passes a single null as the callback
        /// argument.
        /// </summary>
        protected override void RaisePropertyChanged(IFileEntry entity, System.ComponentModel.PropertyChangedEventArgs e) {
            SendOrPostCallback d;
            d = new SendOrPostCallback(delegate(object v) {
                if (_propertyChanged != null) _propertyChanged(entity, e);
            }
            );
            if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(d, DispatcherPriority.Background, new object[1]); else d(null);
        }

        /// <summary>
        /// Same as Create(false): a record-backed item.
        /// </summary>
        public static ItemRecord Create() {
            return Create(false);
        }
        /// <summary>
        /// When withoutEntity is false, Create throws unless FileSystemSyncView is initialized,
        /// then builds a hidden, non-editable item around a new FileEntry5. When true, it builds an
        /// empty item and skips that check.
        /// </summary>
        public static ItemRecord Create(bool withoutEntity) {
            ItemRecord record = null;
            if (!withoutEntity) {
                if (!FileSystemSyncView.IsInitialized) { throw new Exception(""); }
                record = new ItemRecord(new FileEntry5());
                record.IsVisible = false;
                record.IsEditable = false;
            } else record = new ItemRecord();
            if (record != null) {
                // Set after construction, so it stays true even though the constructor's Entity
                // assignment already ran OnEntityChanged, which clears it; the next entity change
                // clears it again.
                record.IsInitializing = true;
            }
            return record;
        }
        public override void Activate() {

        }
        public override void Deactivate() {

        }
        /// <summary>
        /// A null kinds means every kind. For Value21 the custom handler host is dropped and the
        /// record is flagged to reload that list; Value68 does the same for file handlers. For
        /// example, kinds {Value68} resets only the file handlers. Entity must be a FileEntry5, or
        /// the cast yields null and the flag assignment throws.
        /// </summary>
        public override void Save(RecordKind[] kinds = null) {
            base.Save(kinds);
            if (kinds == null || kinds.Contains(RecordKind.Value21)) {
                _customHandlers = null;
                (Entity as FileEntry5).NeedsCustomReload = true; }
            if (kinds == null || kinds.Contains(RecordKind.Value68)) {
                _fileHandlers = null;
                (Entity as FileEntry5).NeedsFileReload = true; }
        }

        /// <summary>
        /// Drops both cached hosts and clears both handler lists on the record, so the next access
        /// builds new hosts from whatever lists the record then holds.
        /// </summary>
        public override void Discard() {
            base.Discard();
            _customHandlers = null;
            (Entity as FileEntry5).CustomHandlers = null;
            _fileHandlers = null;
            (Entity as FileEntry5).FileHandlers = null;
        }

        private ReferenceChainHost _customHandlers = null;
        /// <summary>
        /// Set by CustomHandlersLoaded and reset at the start of each background custom load;
        /// checked under the lock to detect a completion that has already run.
        /// </summary>
        private bool _customHandlersLoaded = false;
        private ShellDataQuery _fileHandlers = null;
        private bool _fileHandlersLoaded = false;
        /// <summary>
        /// Filter views built once by the Filters getter and cached until set to null.
        /// </summary>
        private PageHost[] _filters = null;
        public ReferenceChainHost CustomHandlers {
            get {
                // Reading the property loads synchronously with the page defaults when no host
                // exists.
                if (_customHandlers == null) LoadCustomHandlers();
                return _customHandlers;
            }
            set {
                // Only null is accepted, to force a new load on the next read; any other value is
                // ignored.
                if (value == null) _customHandlers = null;
            }
        }
        public void LoadCustomHandlers() {
            if (page != null && page.Options != null) LoadCustomHandlers(page.Options.PageSize, page.Options.CurrentPageIndex, false); else LoadCustomHandlers(20, 50, false);
        }
        /// <summary>
        /// Without Refresh an existing host is returned untouched, even if pageSize or pageIndex
        /// differ. PageStep is kept equal to PageWindowSize. The reload flag must be set before the handler rows
        /// are read, so the record hands over a freshly loaded list.
        /// </summary>
        public void LoadCustomHandlers(int pageSize, int pageIndex, bool Refresh) {
            if (!Refresh && _customHandlers != null) return;
            if (_customHandlers == null) _customHandlers = new ReferenceChainHost();
            // Writes only on a change: with PageWindowSize 20 and pageSize 50, both window size
            // and step become 50; with 50 already set, neither is written.
            if (!(_customHandlers.PageWindowSize == pageSize)) {
                _customHandlers.PageWindowSize = pageSize;
                _customHandlers.PageStep = pageSize;
            }
            if (!(_customHandlers.CurrentPageIndex == pageIndex)) _customHandlers.CurrentPageIndex = pageIndex;
            if (Refresh) (Entity as FileEntry5).NeedsCustomReload = true;
            _customHandlers.FileRecords = (Entity as FileEntry5).CustomHandlers;
            // Reload runs after FileRecords is assigned, so the host pages over the list just
            // handed in.
            _customHandlers.Reload();
        }
        public IAsyncResult BeginLoadCustomHandlers(Dispatcher dispatcher, AsyncCallback callback, object state) {
            // Same defaults as LoadCustomHandlers: the page's options, or 20 and 50 when none
            // exist.
            if (page != null && page.Options != null) return BeginLoadCustomHandlers(page.Options.PageSize, page.Options.CurrentPageIndex, false, dispatcher, callback, state); else return BeginLoadCustomHandlers(20, 50, false, dispatcher, callback, state);
        }
        public IAsyncResult BeginLoadCustomHandlers(int pageSize, int pageIndex, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state) {
            // With a host in place and no refresh, the callback runs synchronously on the caller's
            // thread with an already completed result, and null is returned instead of an
            // IAsyncResult; callers must accept both.
            if (!Refresh && _customHandlers != null) {
                if (callback != null) callback(new CompletedAsyncResult { AsyncState = state });
                return null;
            }
            _dispatcher = dispatcher;
            bool customHandlersLoadedSkipped = false;
            // Worker body, run on a thread-pool thread by BeginInvoke. If _customHandlersLoaded
            // became true between the reset and taking the lock, it completes at once and marks
            // the skip so d1 does not complete a second time.
            Action d = delegate() {
                _customHandlersLoaded = false;
                lock(this) {
                    if (_customHandlersLoaded) {
                        customHandlersLoadedSkipped = true;
                        this.CustomHandlersLoaded(new CompletedAsyncResult { AsyncState = state }, callback);
                        return ;
                    }
                    // The new host is created on the dispatcher thread through a blocking Invoke
                    // and replaces any existing one; it is then configured here on the worker
                    // thread.
                    dispatcher.Invoke((Action) (() => _customHandlers = new ReferenceChainHost()), null);
                    if (!(_customHandlers.PageWindowSize == pageSize)) {
                        _customHandlers.PageWindowSize = pageSize;
                        _customHandlers.PageStep = pageSize;
                    }
                    if (!(_customHandlers.CurrentPageIndex == pageIndex)) _customHandlers.CurrentPageIndex = pageIndex;
                    if (Refresh) (Entity as FileEntry5).NeedsCustomReload = true;
                    _customHandlers.FileRecords = (Entity as FileEntry5).CustomHandlers;
                }
            };
            // Completion callback, run on the worker thread after the body returns; it finishes
            // through CustomHandlersLoaded unless the body already did.
            AsyncCallback d1 = delegate(System.IAsyncResult ar) {
                if (!customHandlersLoadedSkipped) CustomHandlersLoaded(ar, callback);
            };
            return d.BeginInvoke(d1, state);
        }
        /// <summary>
        /// Sets the loaded flag, then re-invokes itself on the saved dispatcher when called from
        /// another thread, blocking until that finishes. On the dispatcher thread it reloads the
        /// host and then calls the caller's callback with the result.
        /// </summary>
        public void CustomHandlersLoaded(System.IAsyncResult result, AsyncCallback callback) {
            _customHandlersLoaded = true;
            if (!_dispatcher.CheckAccess()) {
                _dispatcher.Invoke(new AsyncInvoker(CustomHandlersLoaded), new Object[] { result, callback });
            } else {
                {
                    _customHandlers.Reload();
                    if (callback != null) callback(result);
                }
            }
        }
        public ShellDataQuery FileHandlers {
            get {
                // Reading the property loads synchronously with the page defaults when no host
                // exists.
                if (_fileHandlers == null) LoadFileHandlers();
                return _fileHandlers;
            }
            set {
                // Only null is accepted, to force a new load on the next read; any other value is
                // ignored.
                if (value == null) _fileHandlers = null;
            }
        }
        public void LoadFileHandlers() {
            if (page != null && page.Options != null) LoadFileHandlers(page.Options.PageSize, page.Options.CurrentPageIndex, false); else LoadFileHandlers(20, 50, false);
        }
        /// <summary>
        /// Mirrors LoadCustomHandlers for the file handler query: an existing query is kept without
        /// Refresh, BlockSize tracks PageSize, and Refresh flags the record so Source receives a
        /// freshly loaded list before Reload.
        /// </summary>
        public void LoadFileHandlers(int pageSize, int pageIndex, bool Refresh) {
            if (!Refresh && _fileHandlers != null) return;
            if (_fileHandlers == null) _fileHandlers = new ShellDataQuery();
            if (!(_fileHandlers.PageSize == pageSize)) {
                _fileHandlers.PageSize = pageSize;
                _fileHandlers.BlockSize = pageSize;
            }
            if (!(_fileHandlers.CurrentPageIndex == pageIndex)) _fileHandlers.CurrentPageIndex = pageIndex;
            if (Refresh) (Entity as FileEntry5).NeedsFileReload = true;
            _fileHandlers.Source = (Entity as FileEntry5).FileHandlers;
            _fileHandlers.Reload();
        }
        public IAsyncResult BeginLoadFileHandlers(Dispatcher dispatcher, AsyncCallback callback, object state) {
            if (page != null && page.Options != null) return BeginLoadFileHandlers(page.Options.PageSize, page.Options.CurrentPageIndex, false, dispatcher, callback, state); else return BeginLoadFileHandlers(20, 50, false, dispatcher, callback, state);
        }
        public IAsyncResult BeginLoadFileHandlers(int pageSize, int pageIndex, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state) {
            // Same early completion as the custom path: a synchronous callback on the caller's
            // thread and a null return.
            if (!Refresh && _fileHandlers != null) {
                if (callback != null) callback(new CompletedAsyncResult { AsyncState = state });
                return null;
            }
            _dispatcher = dispatcher;
            bool fileHandlersLoadedSkipped = false;
            // Same worker body as the custom path, guarded by _fileHandlersLoaded and the
            // fileHandlersLoadedSkipped flag.
            Action d = delegate() {
                _fileHandlersLoaded = false;
                lock(this) {
                    if (_fileHandlersLoaded) {
                        fileHandlersLoadedSkipped = true;
                        this.FileHandlersLoaded(new CompletedAsyncResult { AsyncState = state }, callback);
                        return ;
                    }
                    // A new query is created on the dispatcher thread through a blocking Invoke,
                    // replacing any existing one, then configured on the worker thread.
                    dispatcher.Invoke((Action) (() => _fileHandlers = new ShellDataQuery()), null);
                    if (!(_fileHandlers.PageSize == pageSize)) {
                        _fileHandlers.PageSize = pageSize;
                        _fileHandlers.BlockSize = pageSize;
                    }
                    if (!(_fileHandlers.CurrentPageIndex == pageIndex)) _fileHandlers.CurrentPageIndex = pageIndex;
                    if (Refresh) (Entity as FileEntry5).NeedsFileReload = true;
                    _fileHandlers.Source = (Entity as FileEntry5).FileHandlers;
                }
            };
            AsyncCallback d1 = delegate(System.IAsyncResult ar) {
                if (!fileHandlersLoadedSkipped) FileHandlersLoaded(ar, callback);
            };
            return d.BeginInvoke(d1, state);
        }
        /// <summary>
        /// Sets the loaded flag, marshals itself to the saved dispatcher when needed, then reloads
        /// the query and calls the caller's callback on the dispatcher thread.
        /// </summary>
        public void FileHandlersLoaded(System.IAsyncResult result, AsyncCallback callback) {
            _fileHandlersLoaded = true;
            if (!_dispatcher.CheckAccess()) {
                _dispatcher.Invoke(new AsyncInvoker(FileHandlersLoaded), new Object[] { result, callback });
            } else {
                {
                    _fileHandlers.Reload();
                    if (callback != null) callback(result);
                }
            }
        }
        protected override IDocumentEntity[] BaseChildren {
            get {
                return base.BaseChildren;
            }
        }

        public override bool IsReadOnly2 {
            // Every ItemRecord reports itself as read-only here.
            get { return true; }
        }

        /// <summary>
        /// Access to CustomHandlers and FileHandlers here loads them synchronously if needed. Union
        /// drops the custom handler host when a filter view already holds it. The file handler
        /// documents are appended afterwards unless a filter view already holds that host.
        /// </summary>
        public override IDocumentEntity[] Siblings {
            get { PageHost[] filters = Filters;
                List<IPagedDocument> docs = new List<IPagedDocument>();
                foreach (var view in filters) if (view.PagedDocument != null) docs.Add(view.PagedDocument);
                IPagedDocument[] own = new IPagedDocument[] { CustomHandlers };
                // Union keeps the first occurrence of each document, so filter-view documents come
                // first and the custom handler host is added once at the end only if no view
                // already holds it.
                IPagedDocument[] all = docs.Union(own).ToArray();
                List<IDocumentEntity> result = new List<IDocumentEntity>();
                foreach (var doc in all) result.AddRange(doc.GetDocuments());
                // Adds the file handler documents last, only when no filter view already holds
                // that query.
                if (!all.Contains(FileHandlers)) result.AddRange(FileHandlers.GetDocuments());
                return result.ToArray();
             }
        }

        public override PageHost[] Filters {
            get { 
                // On first read, copies base.Filters and appends two unloaded views whose
                // Identifier values match the names that Select and the other routers switch on.
                if (_filters == null) {
                    List<PageHost> views = new List<PageHost>(base.Filters);
                    // Uses the shared factory when one is set, so views get whatever type it
                    // creates; otherwise a plain PageHost.
                    PageHost view = FileSystemSyncView.ChildViewFactory == null ? new PageHost() : FileSystemSyncView.ChildViewFactory.Create();
                    view.SourceKind = RecordKind.Value21;
                    view.ItemKind = RecordKind.Value21;
                    view.Identifier = "FileCustomDataHandlers";
                    view.IsLoaded = false;
                    views.Add(view);
                    view = FileSystemSyncView.ChildViewFactory == null ? new PageHost() : FileSystemSyncView.ChildViewFactory.Create();
                    view.SourceKind = RecordKind.Value68;
                    view.ItemKind = RecordKind.Value10;
                    view.Identifier = "FileHandlers";
                    view.IsLoaded = false;
                    views.Add(view);
                    _filters = views.ToArray();
                }
                return _filters;
            }
            set {
                // Only null is accepted; it makes the next read rebuild the view list from
                // base.Filters.
                if (value == null) _filters = null;
            }
        }

        /// <summary>
        /// Reads page size and index from view, loads synchronously and attaches the host to the
        /// view. The custom case brackets its work with BeginUpdate and EndUpdate on the page
        /// options; the file case does not.
        /// </summary>
        public override IDocumentEntity[] Select(PageHost view, String name, bool Refresh) {
            switch (name) { case "FileCustomDataHandlers":
                    if (page != null) page.Options.BeginUpdate();
                    // Dropping the host makes LoadCustomHandlers build a new one; Refresh is also
                    // passed on so the record reloads its handler list first.
                    if (Refresh) _customHandlers = null;
                    LoadCustomHandlers(view.PageSize, view.CurrentPageIndex, Refresh);
                    if (view != null) view.PagedDocument = CustomHandlers;
                    var documents = CustomHandlers.GetDocuments();
                    if (page != null) page.Options.EndUpdate();
                    return documents;
                case "FileHandlers":
                    if (Refresh) FileHandlers = null;
                    LoadFileHandlers(view.PageSize, view.CurrentPageIndex, Refresh);
                    if (view != null) view.PagedDocument = FileHandlers;
                    return FileHandlers.GetDocuments();
                }
            return base.Select(view, name, Refresh);
        }

        /// <summary>
        /// Starts a background load for the two known names. In the custom case, BeginUpdate opened
        /// here stays open until Collect calls EndUpdate.
        /// </summary>
        public override IAsyncResult BeginSelect(PageHost view, String name, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state) {
            switch (name) { case "FileCustomDataHandlers":
                    if (page != null) page.Options.BeginUpdate();
                    if (Refresh) _customHandlers = null;
                    return BeginLoadCustomHandlers(view.PageSize, view.CurrentPageIndex, Refresh, dispatcher, callback, state);
                case "FileHandlers":
                    if (Refresh) FileHandlers = null;
                    return BeginLoadFileHandlers(view.PageSize, view.CurrentPageIndex, Refresh, dispatcher, callback, state);
                }
            return base.BeginSelect(view, name, Refresh, dispatcher, callback, state);
        }

        /// <summary>
        /// Finishing partner of BeginSelect: attaches the already loaded host to the view and
        /// returns its documents. A missing host is loaded synchronously by the property getter.
        /// </summary>
        public override IDocumentEntity[] Collect(PageHost view, String name, bool Refresh) {
            switch (name) { case "FileCustomDataHandlers":
                    if (view != null) view.PagedDocument = CustomHandlers;
                    var documents = CustomHandlers.GetDocuments();
                    if (page != null) page.Options.EndUpdate();
                    return documents;
                case "FileHandlers":
                    if (view != null) view.PagedDocument = FileHandlers;
                    return FileHandlers.GetDocuments();
                }
            return base.Collect(view, name, Refresh);
        }

        /// <summary>
        /// Same loading steps as Select, but returns every page of the host or query rather than
        /// its documents.
        /// </summary>
        public override IPageSource[] Search(PageHost view, String name, bool Refresh) {
            switch (name) { case "FileCustomDataHandlers":
                    if (page != null) page.Options.BeginUpdate();
                    if (Refresh) _customHandlers = null;
                    LoadCustomHandlers(view.PageSize, view.CurrentPageIndex, Refresh);
                    if (view != null) view.PagedDocument = CustomHandlers;
                    var pages = CustomHandlers.GetAllPages();
                    if (page != null) page.Options.EndUpdate();
                    return pages;
                case "FileHandlers":
                    if (Refresh) FileHandlers = null;
                    LoadFileHandlers(view.PageSize, view.CurrentPageIndex, Refresh);
                    if (view != null) view.PagedDocument = FileHandlers;
                    return FileHandlers.GetAllPages();
                }
            return base.Search(view, name, Refresh);
        }

        /// <summary>
        /// Background form of Search; the custom case leaves BeginUpdate open for Lookup to close.
        /// </summary>
        public override IAsyncResult BeginSearch(PageHost view, String name, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state) {
            switch (name) { case "FileCustomDataHandlers":
                    if (page != null) page.Options.BeginUpdate();
                    if (Refresh) _customHandlers = null;
                    return BeginLoadCustomHandlers(view.PageSize, view.CurrentPageIndex, Refresh, dispatcher, callback, state);
                case "FileHandlers":
                    if (Refresh) FileHandlers = null;
                    return BeginLoadFileHandlers(view.PageSize, view.CurrentPageIndex, Refresh, dispatcher, callback, state);
                }
            return base.BeginSearch(view, name, Refresh, dispatcher, callback, state);
        }

        /// <summary>
        /// Finishing partner of BeginSearch: attaches the loaded host to the view and returns all
        /// its pages, closing the custom case's update bracket.
        /// </summary>
        public override IPageSource[] Lookup(PageHost view, String name, bool Refresh) {
            switch (name) { case "FileCustomDataHandlers":
                    if (view != null) view.PagedDocument = CustomHandlers;
                    var pages = CustomHandlers.GetAllPages();
                    if (page != null) page.Options.EndUpdate();
                    return pages;
                case "FileHandlers":
                    if (view != null) view.PagedDocument = FileHandlers;
                    return FileHandlers.GetAllPages();
                }
            return base.Lookup(view, name, Refresh);
        }

        /// <summary>
        /// Same loading steps as Select, but returns the selected pages of the custom host or the
        /// resolved pages of the file query.
        /// </summary>
        public override IPageSource[] Resolve(PageHost view, String name, bool Refresh) {
            switch (name) { case "FileCustomDataHandlers":
                    if (page != null) page.Options.BeginUpdate();
                    if (Refresh) _customHandlers = null;
                    LoadCustomHandlers(view.PageSize, view.CurrentPageIndex, Refresh);
                    if (view != null) view.PagedDocument = CustomHandlers;
                    var resolved = CustomHandlers.GetSelectedPages();
                    if (page != null) page.Options.EndUpdate();
                    return resolved;
                case "FileHandlers":
                    if (Refresh) FileHandlers = null;
                    LoadFileHandlers(view.PageSize, view.CurrentPageIndex, Refresh);
                    if (view != null) view.PagedDocument = FileHandlers;
                    return FileHandlers.GetResolvedPages();
                }
            return base.Resolve(view, name, Refresh);
        }

        /// <summary>
        /// Background form of Resolve; the custom case leaves BeginUpdate open for Find to close.
        /// </summary>
        public override IAsyncResult BeginResolve(PageHost view, String name, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state) {
            switch (name) { case "FileCustomDataHandlers":
                    if (page != null) page.Options.BeginUpdate();
                    if (Refresh) _customHandlers = null;
                    return BeginLoadCustomHandlers(view.PageSize, view.CurrentPageIndex, Refresh, dispatcher, callback, state);
                case "FileHandlers":
                    if (Refresh) FileHandlers = null;
                    return BeginLoadFileHandlers(view.PageSize, view.CurrentPageIndex, Refresh, dispatcher, callback, state);
                }
            return base.BeginResolve(view, name, Refresh, dispatcher, callback, state);
        }

        /// <summary>
        /// Finishing partner of BeginResolve: attaches the loaded host to the view and returns its
        /// selected or resolved pages, closing the custom case's update bracket.
        /// </summary>
        public override IPageSource[] Find(PageHost view, String name, bool Refresh) {
            switch (name) { case "FileCustomDataHandlers":
                    if (view != null) view.PagedDocument = CustomHandlers;
                    var resolved = CustomHandlers.GetSelectedPages();
                    if (page != null) page.Options.EndUpdate();
                    return resolved;
                case "FileHandlers":
                    if (view != null) view.PagedDocument = FileHandlers;
                    return FileHandlers.GetResolvedPages();
                }
            return base.Find(view, name, Refresh);
        }

        /// <summary>
        /// Pages forward by one window or page when the host allows it: with PageWindowSize 20 the
        /// custom host gets LoadRange(20). When paging is not allowed, ok stays true and an empty
        /// array is returned; when the load reports failure, null is returned. Each item must be of
        /// the cast type, or the loop throws.
        /// </summary>
        public override IPageSource[] FindByName(String name) {
            Boolean ok = true; switch (name) { case "FileCustomDataHandlers":
                    List<IPageSource> items = new List<IPageSource>();
                    if (CustomHandlers.CanUndo) { CustomHandlers.LoadRange(CustomHandlers.PageWindowSize, out ok); if (ok) { foreach (SortableItemsViewModel item in CustomHandlers.AllPages) { IPageSource source = item; items.Add(source); } }; }
                    return (ok ? items.ToArray() : null);
                case "FileHandlers":
                    List<IPageSource> fileItems = new List<IPageSource>();
                    if (FileHandlers.CanUndo) { FileHandlers.ShiftPage(FileHandlers.PageSize, out ok); if (ok) { foreach (SortableItemList13 fileItem in FileHandlers.CurrentItems) { IPageSource fileSource = fileItem; fileItems.Add(fileSource); } }; }
                    return (ok ? fileItems.ToArray() : null);
                }
            return base.FindByName(name);
        }

        /// <summary>
        /// Mirrors FindByName in the other direction: guarded by CanRedo, it moves back by one
        /// window or page, so a PageWindowSize of 20 gives LoadRange(-20), and it returns an empty
        /// array, the items, or null on failure.
        /// </summary>
        public override IPageSource[] FindByPath(String name) {
            Boolean ok = true; switch (name) { case "FileCustomDataHandlers":
                    List<IPageSource> items = new List<IPageSource>();
                    if (CustomHandlers.CanRedo) { CustomHandlers.LoadRange(-CustomHandlers.PageWindowSize, out ok); if (ok) { foreach (SortableItemsViewModel item in CustomHandlers.AllPages) { IPageSource source = item; items.Add(source); } }; }
                    return (ok ? items.ToArray() : null);
                case "FileHandlers":
                    List<IPageSource> fileItems = new List<IPageSource>();
                    if (FileHandlers.CanRedo) { FileHandlers.ShiftPage(-FileHandlers.PageSize, out ok); if (ok) { foreach (SortableItemList13 fileItem in FileHandlers.CurrentItems) { IPageSource fileSource = fileItem; fileItems.Add(fileSource); } }; }
                    return (ok ? fileItems.ToArray() : null);
                }
            return base.FindByPath(name);
        }
        #endregion
    }
}
