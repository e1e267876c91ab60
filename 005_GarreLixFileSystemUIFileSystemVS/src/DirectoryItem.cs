/*
 * Wraps one file-system record (a FileEntry12) for the UI and exposes two paged collections
 * derived from it: audio handler links and file handler links. Each collection is built lazily on
 * first access, cached in a field and rebuilt when a refresh is requested. Assigning DataContext
 * subscribes to the record's property changes, which are re-raised on this item's dispatcher
 * thread. Select, Search, Resolve and their Begin/finish counterparts route by the identifiers
 * "FileCustomAudioHandlers" and "FileHandlers", which match the two hosts that Filters appends,
 * and hand any other name to the base class. Save and Discard drop the cached collections and flag
 * the record for reload.
 */
using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    public partial class DirectoryItem : FileEntry4, IDocumentEntity, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged {
        /// <summary>
        /// Shared by every RaisePropertyChanging call, so no args object is allocated per raise;
        /// the empty name reports no particular property.
        /// </summary>
        private static System.ComponentModel.PropertyChangingEventArgs emptyChangingArgs = new System.ComponentModel.PropertyChangingEventArgs(string.Empty);

        private SortableListControl _page = null;
        private System.ComponentModel.PropertyChangedEventHandler _delChanged = null;
        /// <summary>
        /// Set only when a FileEntry12 is assigned through DataContext. While it is null and
        /// loading is not suppressed, the DataContext getter retries a lazy load on each read.
        /// </summary>
        private GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12 currentEntity = null;
        /// <summary>
        /// While true, the DataContext getter returns null without asking ParentContextRef to load
        /// a record.
        /// </summary>
        private bool suppressEntityLoad = false;
        /// <summary>
        /// Key handed to ParentContextRef.LoadEntity when the DataContext getter loads lazily.
        /// </summary>
        private string entityKey = null;

        /// <summary>
        /// GetDisplayName returns base.DisplayName whatever its flag is, so this is the base
        /// display name.
        /// </summary>
        public override string DisplayName {
            get { return this.GetDisplayName(true); }
        }

        private string GetDisplayName(bool raw) {
            return base.DisplayName;
        }

        /// <summary>
        /// Hosting list control. Its Parent supplies the default page size and index for the Load
        /// methods and is initialized and shut down around audio-handler selection.
        /// </summary>
        public SortableListControl page {
            get { return this._page; }
            set { this._page = value; }
        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        public DirectoryItem() : base() {
            // Kept in a field so the same delegate instance is used to subscribe to a record and
            // later unsubscribe from it.
            _delChanged = new System.ComponentModel.PropertyChangedEventHandler(this.OnEntityPropertyChanged);
        }

        /// <summary>
        /// Constructor with set entity value
        /// </summary>
        /// <param name="entity">Entity to set the DataContext property</param>
        public DirectoryItem(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entity) : this() {
            // Assigns through the DataContext setter, so the subscription and OnEntityChanged run
            // exactly as they would for a later assignment.
            this.DataContext = entity;
        }

        /// <summary>
        /// The Entity instance for this item
        /// </summary>
        public override GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry DataContext {
            get {
                // With a null ParentContextRef the null-conditional yields null. A null load
                // result leaves currentEntity null, and the next read tries again. A loaded record
                // goes through the setter so it is subscribed and announced.
                if (this.currentEntity == null && !this.suppressEntityLoad) {
                    GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry enty = this.ParentContextRef?.LoadEntity(this.entityKey);
                    if (enty != null) this.DataContext = enty;
                }
                return this.currentEntity;
            }
            set {
                // Reassigning the current record is a no-op, which keeps its handler from being
                // attached twice.
                if (value == this.currentEntity) return;
                // The old record is unsubscribed only in the two cases where currentEntity is
                // about to be replaced or cleared.
                if (this.currentEntity != null && (value == null || value is GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12)) this.currentEntity.PropertyChanged -= this._delChanged;
                if (value == null) this.currentEntity = null;
                // Only a FileEntry12 is stored and announced. Null releases the record; any other
                // IFileEntry leaves currentEntity and its handler as they were and raises no
                // OnEntityChanged.
                if (value is GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12) {
                    this.currentEntity = value as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12;
                    if (this.currentEntity != null) this.currentEntity.PropertyChanged += this._delChanged;
                    this.OnEntityChanged(this.currentEntity);
                }
            }
        }

        /// <summary>
        /// Runs the base notification, then a callback on the dispatcher thread, and finally clears
        /// IsInitializing. When the record is null the callback ends with suppressEntityLoad false,
        /// so lazy loading stays possible.
        /// </summary>
        protected override void OnEntityChanged(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry value) {
            base.OnEntityChanged(value);
            System.Threading.SendOrPostCallback callback;
            // The callback is chosen by whether a record is now held; with a record it does
            // nothing.
            if (this.currentEntity != null) callback = (object v) => {
            };
            else callback = (object v) => {
                this.suppressEntityLoad = true;
                this.suppressEntityLoad = false;
            };
            // Invoke is synchronous at Background priority. The callback has finished before
            // IsInitializing is cleared below. The shared FileItemView.suppressNotifications is left
            // as is because other items may have raised it.
            if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(callback, System.Windows.Threading.DispatcherPriority.Background, new object[1]);
            else callback(null);
            // Cleared only after the dispatcher step above has completed.
            this.IsInitializing = false;
        }

        public override event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
        public override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected override void RaisePropertyChanging() {
            // Raises the overriding event declared above with the shared empty-name args.
            if (this.PropertyChanging != null) this.PropertyChanging(this, emptyChangingArgs);
        }

        protected override void RaisePropertyChanged(string propertyName) {
            if (this.PropertyChanged != null) this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The sender must be a RecordBase, because it is cast to one unconditionally. Deferred
        /// records have the event re-raised at once on the calling thread with the record as
        /// sender. Other records go through the base forwarding first and then this class's
        /// dispatcher-marshalled forwarding.
        /// </summary>
        private void OnEntityPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry sdr = sender as GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry;
            if (((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)sdr).IsDeferred) {
                if (this.PropertyChanged != null) this.PropertyChanged(sender, e);
                return;
            }
            base.ForwardPropertyChanged(sdr, e);
            this.ForwardPropertyChanged(sdr, e);
        }

        /// <summary>
        /// Raises PropertyChanged with the record, not this item, as sender. The raise is
        /// synchronous on the dispatcher thread at Background priority, or direct when already on
        /// that thread.
        /// </summary>
        protected override void ForwardPropertyChanged(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry Item2, System.ComponentModel.PropertyChangedEventArgs e) {
            System.Threading.SendOrPostCallback raise = (object v) => {
                if (this.PropertyChanged != null) this.PropertyChanged(Item2, e);
            };
            if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(raise, System.Windows.Threading.DispatcherPriority.Background, new object[1]);
            else raise(null);
        }

        /// <summary>
        /// Shorthand for creating an item that carries a fresh record.
        /// </summary>
        public static DirectoryItem Create() { return DirectoryItem.Create(false); }

        /// <summary>
        /// With withoutEntity false, FileSystemSyncView must already be initialized or an exception
        /// is thrown. A new FileEntry12 is then attached, and the item is made invisible and
        /// non-editable. With withoutEntity true the item has no record, and DataContext will try a
        /// lazy load when read.
        /// </summary>
        public static DirectoryItem Create(bool withoutEntity) {
            DirectoryItem item = null;
            if (!withoutEntity) {
                if (!FileSystemSyncView.IsInitialized) throw new System.Exception("");
                item = new DirectoryItem(new GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12());
                item.IsVisible = false;
                item.IsEditable = false;
            } else item = new DirectoryItem();
            if (item != null) {
                // The constructor's DataContext assignment has already cleared IsInitializing via
                // OnEntityChanged. Setting it here keeps a created item initializing until its
                // next record change.
                item.IsInitializing = true;
            }
            return item;
        }

        /// <summary>
        /// BeginLoad and EndLoad override with empty bodies, so neither does any work for this
        /// type.
        /// </summary>
        public override void BeginLoad() {
        }

        public override void EndLoad() {
        }

        /// <summary>
        /// A null kinds array selects every kind. Value19 resets the audio-handler cache and
        /// Value67 the file-handler cache, the same kinds Filters gives the two hosts. For example,
        /// kinds = { Value67 } clears only the file-handler query and sets NeedsFileReload.
        /// DataContext must be a FileEntry12 for the casts.
        /// </summary>
        public override void Save(RecordKind[] kinds = null) {
            base.Save(kinds);
            if (kinds == null ||
                kinds.Contains(RecordKind.Value19)) {
                this.audioHandlersView = null;
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12)this.DataContext).NeedsAudioReload = true;
            }
            if (kinds == null ||
                kinds.Contains(RecordKind.Value67)) {
                this.fileHandlersQuery = null;
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12)this.DataContext).NeedsFileReload = true;
            }
        }

        /// <summary>
        /// Clears both cached collections and the record's own handler lists, so the next access
        /// rebuilds them from the record.
        /// </summary>
        public override void Discard() {
            base.Discard();
            this.audioHandlersView = null;
            ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12)this.DataContext).AudioHandlers = null;
            this.fileHandlersQuery = null;
            ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12)this.DataContext).FileHandlers = null;
        }

        /// <summary>
        /// Cached audio-handler view. Null means it has not been built yet or was dropped by Save,
        /// Discard or a refresh.
        /// </summary>
        private FileSystemShellView audioHandlersView = null;
        /// <summary>
        /// The getter builds the view on first read using the default page settings. The setter
        /// only honours null, which drops the cache; any other value is ignored.
        /// </summary>
        public FileSystemShellView AudioHandlers {
            get {
                if (this.audioHandlersView == null) this.LoadAudioHandlers();
                return this.audioHandlersView;
            }
            set {
                if (value == null) this.audioHandlersView = null;
            }
        }

        public void LoadAudioHandlers() {
            // Uses the hosting page parent's window size and current page index when a parent is
            // reachable, otherwise the fixed pair 20 and 50 as size and index.
            if (this.page != null && this.page.Parent != null) this.LoadAudioHandlers(this.page.Parent.PageWindowSize, this.page.Parent.CurrentPageIndex, false);
            else this.LoadAudioHandlers(20, 50, false);
        }

        public void LoadAudioHandlers(int pageSize, int pageIndex, bool Refresh) {
            // Without Refresh, an existing view is returned to the caller untouched, including its
            // paging.
            if (!Refresh && this.audioHandlersView != null) return;
            if (this.audioHandlersView == null) this.audioHandlersView = new FileSystemShellView();
            // PageStep follows the window size and is only written when the size changes. For
            // example, a pageSize of 20 on a view sized 10 sets both values to 20.
            if (this.audioHandlersView.PageWindowSize != pageSize) {
                this.audioHandlersView.PageWindowSize = pageSize;
                this.audioHandlersView.PageStep = pageSize;
            }
            if (this.audioHandlersView.CurrentPageIndex != pageIndex) this.audioHandlersView.CurrentPageIndex = pageIndex;
            // The reload flag is raised before FileLinks is read from the record and before Reload
            // runs.
            if (Refresh) ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12)this.DataContext).NeedsAudioReload = true;
            this.audioHandlersView.FileLinks = ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12)this.DataContext).FileCustomAudioHandlers;
            // Reload runs last so it sees the final page size, index and links.
            this.audioHandlersView.Reload();
        }

        /// <summary>
        /// Dispatcher remembered by the most recent Begin call of either collection. Both End
        /// methods marshal to it, so a later Begin call replaces the one an earlier pending call
        /// will use.
        /// </summary>
        private System.Windows.Threading.Dispatcher dispatcher = null;
        public System.IAsyncResult BeginLoadAudioHandlers(System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state) {
            if (this.page != null && this.page.Parent != null) return this.BeginLoadAudioHandlers(this.page.Parent.PageWindowSize, this.page.Parent.CurrentPageIndex, false, dispatcher, callback, state);
            else return this.BeginLoadAudioHandlers(20, 50, false, dispatcher, callback, state);
        }

        /// <summary>
        /// When a view is cached and no refresh is asked, the callback runs synchronously with a
        /// CompletedAsyncResult carrying state, and the method returns null instead of an
        /// IAsyncResult. Otherwise a delegate runs asynchronously and its completion calls
        /// EndLoadAudioHandlers with the caller's callback.
        /// </summary>
        public System.IAsyncResult BeginLoadAudioHandlers(int pageSize, int pageIndex, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state) {
            if (!Refresh && this.audioHandlersView != null) {
                if (callback != null) {
                    CompletedAsyncResult car = new CompletedAsyncResult();
                    car.AsyncState = state;
                    callback(car);
                }
                return null;
            }
            this.dispatcher = dispatcher;
            // The view is created through dispatcher.Invoke on the given dispatcher's thread.
            // Paging and links are then set on the worker thread while holding the lock on this
            // item. Reload is left to EndLoadAudioHandlers.
            return new System.Action(() => {
                this.audioHandlersLoaded = false;
                bool lockTaken = false;
                try {
                    System.Threading.Monitor.Enter(this, ref lockTaken);
                    // The flag is set true by EndLoadAudioHandlers; a worker that finds it true
                    // after taking the lock returns without building a view.
                    if (this.audioHandlersLoaded) {
                        return;
                    }
                    dispatcher.Invoke((System.Action)delegate() { this.audioHandlersView = new FileSystemShellView(); });
                    if (this.audioHandlersView.PageWindowSize != pageSize) {
                        this.audioHandlersView.PageWindowSize = pageSize;
                        this.audioHandlersView.PageStep = pageSize;
                    }
                    if (this.audioHandlersView.CurrentPageIndex != pageIndex) this.audioHandlersView.CurrentPageIndex = pageIndex;
                    if (Refresh) ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12)this.DataContext).NeedsAudioReload = true;
                    this.audioHandlersView.FileLinks = ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12)this.DataContext).FileCustomAudioHandlers;
                }
                finally {
                    if (lockTaken) System.Threading.Monitor.Exit(this);
                }
            }).BeginInvoke(delegate (System.IAsyncResult ar) { this.EndLoadAudioHandlers(ar, callback); }, state);
        }

        private bool audioHandlersLoaded = false;
        /// <summary>
        /// Sets the loaded flag and, when called off the remembered dispatcher's thread, re-invokes
        /// itself there synchronously and returns. On the dispatcher thread it reloads the view and
        /// then calls the callback with the delegate's IAsyncResult.
        /// </summary>
        public void EndLoadAudioHandlers(System.IAsyncResult result, System.AsyncCallback callback) {
            this.audioHandlersLoaded = true;
            if (!this.dispatcher.CheckAccess()) {
                this.dispatcher.Invoke(new AsyncInvoker(this.EndLoadAudioHandlers), new object[] { result, callback });
                return;
            }
            this.audioHandlersView.Reload();
            if (callback != null) callback(result);
        }

        /// <summary>
        /// Cached file-handler query, handled the same way as the audio view but fed from the
        /// record's FileHandlers and its NeedsFileReload flag.
        /// </summary>
        private ShellDataQuery fileHandlersQuery = null;
        /// <summary>
        /// The getter builds the query on first read; the setter only clears it, and Refresh paths
        /// assign null through it.
        /// </summary>
        public ShellDataQuery FileHandlers {
            get {
                if (this.fileHandlersQuery == null) this.LoadFileHandlers();
                return this.fileHandlersQuery;
            }
            set {
                if (value == null) this.fileHandlersQuery = null;
            }
        }

        /// <summary>
        /// Same default paging as LoadAudioHandlers: the parent page's settings, or 20 and 50.
        /// </summary>
        public void LoadFileHandlers() {
            if (this.page != null && this.page.Parent != null) this.LoadFileHandlers(this.page.Parent.PageWindowSize, this.page.Parent.CurrentPageIndex, false);
            else this.LoadFileHandlers(20, 50, false);
        }

        /// <summary>
        /// Mirrors LoadAudioHandlers for the query: it reuses a cached query unless Refresh is set,
        /// syncs PageStep with the window size, and raises the reload flag before links are
        /// assigned and Reload runs.
        /// </summary>
        public void LoadFileHandlers(int pageSize, int pageIndex, bool Refresh) {
            if (!Refresh && this.fileHandlersQuery != null) return;
            if (this.fileHandlersQuery == null) this.fileHandlersQuery = new ShellDataQuery();
            if (this.fileHandlersQuery.PageWindowSize != pageSize) {
                this.fileHandlersQuery.PageWindowSize = pageSize;
                this.fileHandlersQuery.PageStep = pageSize;
            }
            if (this.fileHandlersQuery.CurrentPageIndex != pageIndex) this.fileHandlersQuery.CurrentPageIndex = pageIndex;
            if (Refresh) ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12)this.DataContext).NeedsFileReload = true;
            this.fileHandlersQuery.FileLinks = ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12)this.DataContext).FileHandlers;
            this.fileHandlersQuery.Reload();
        }

        public System.IAsyncResult BeginLoadFileHandlers(System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state) {
            if (this.page != null && this.page.Parent != null) return this.BeginLoadFileHandlers(this.page.Parent.PageWindowSize, this.page.Parent.CurrentPageIndex, false, dispatcher, callback, state);
            else return this.BeginLoadFileHandlers(20, 50, false, dispatcher, callback, state);
        }

        /// <summary>
        /// Mirrors BeginLoadAudioHandlers, with the same null return and synchronous callback when
        /// a cached query is reused. It shares the same dispatcher field.
        /// </summary>
        public System.IAsyncResult BeginLoadFileHandlers(int pageSize, int pageIndex, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state) {
            if (!Refresh && this.fileHandlersQuery != null) {
                if (callback != null) {
                    CompletedAsyncResult car = new CompletedAsyncResult();
                    car.AsyncState = state;
                    callback(car);
                }
                return null;
            }
            this.dispatcher = dispatcher;
            return new System.Action(() => {
                this.fileHandlersLoaded = false;
                bool lockTaken = false;
                try {
                    System.Threading.Monitor.Enter(this, ref lockTaken);
                    if (this.fileHandlersLoaded) {
                        return;
                    }
                    dispatcher.Invoke((System.Action)delegate() { this.fileHandlersQuery = new ShellDataQuery(); });
                    if (this.fileHandlersQuery.PageWindowSize != pageSize) {
                        this.fileHandlersQuery.PageWindowSize = pageSize;
                        this.fileHandlersQuery.PageStep = pageSize;
                    }
                    if (this.fileHandlersQuery.CurrentPageIndex != pageIndex) this.fileHandlersQuery.CurrentPageIndex = pageIndex;
                    if (Refresh) ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12)this.DataContext).NeedsFileReload = true;
                    this.fileHandlersQuery.FileLinks = ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12)this.DataContext).FileHandlers;
                }
                finally {
                    if (lockTaken) System.Threading.Monitor.Exit(this);
                }
            }).BeginInvoke(delegate (System.IAsyncResult ar) { this.EndLoadFileHandlers(ar, callback); }, state);
        }

        private bool fileHandlersLoaded = false;
        /// <summary>
        /// Mirrors EndLoadAudioHandlers: it marshals to the remembered dispatcher, reloads the
        /// query and then calls the callback.
        /// </summary>
        public void EndLoadFileHandlers(System.IAsyncResult result, System.AsyncCallback callback) {
            this.fileHandlersLoaded = true;
            if (!this.dispatcher.CheckAccess()) {
                this.dispatcher.Invoke(new AsyncInvoker(this.EndLoadFileHandlers), new object[] { result, callback });
                return;
            }
            this.fileHandlersQuery.Reload();
            if (callback != null) callback(result);
        }

        /// <summary>
        /// Cached host list built once by the Filters getter.
        /// </summary>
        private PageHost[] filters = null;
        protected override IDocumentEntity[] AdditionalItems { get { return base.AdditionalItems; } }
        /// <summary>
        /// This type always reports itself read-only.
        /// </summary>
        public override bool IsReadOnly2 { get { return true; } }
        /// <summary>
        /// Collects the paged document of every filter host together with AudioHandlers; Union
        /// drops repeated references, such as a host already pointing at AudioHandlers. The
        /// documents of each are added, then FileHandlers' documents. Reading AudioHandlers and
        /// FileHandlers here builds them if needed.
        /// </summary>
        public override IDocumentEntity[] Siblings {
            get {
                System.Collections.Generic.List<IPagedDocument> documents = new System.Collections.Generic.List<IPagedDocument>();
                foreach (PageHost page in this.Filters) documents.Add(page.PagedDocument);
                IPagedDocument[] own = new IPagedDocument[] { this.AudioHandlers };
                IPagedDocument[] all = documents.Union(own).ToArray();
                System.Collections.Generic.List<IDocumentEntity> entities = new System.Collections.Generic.List<IDocumentEntity>();
                foreach (IPagedDocument doc in all) { entities.AddRange(doc.GetDocuments()); }
                entities.AddRange(this.FileHandlers.GetDocuments());
                return entities.ToArray();
            }
        }
        /// <summary>
        /// Built once: the base hosts plus one host for audio handlers (kind and item kind Value19)
        /// and one for file handlers (kind Value67, item kind Value10). The Identifier strings must
        /// match the case labels of Select and the related methods. ViewFactory creates the hosts
        /// when set. The setter only clears the cache.
        /// </summary>
        public override PageHost[] Filters {
            get {
                if (filters == null) {
                    System.Collections.Generic.List<PageHost> pages = new System.Collections.Generic.List<PageHost>(base.Filters);
                    PageHost filter = FileSystemSyncView.ViewFactory == null ? new PageHost() : FileSystemSyncView.ViewFactory.Create();
                    filter.Kind = RecordKind.Value19;
                    filter.ItemKind = RecordKind.Value19;
                    filter.Identifier = "FileCustomAudioHandlers";
                    filter.IsDefault = false;
                    pages.Add(filter);
                    filter = FileSystemSyncView.ViewFactory == null ? new PageHost() : FileSystemSyncView.ViewFactory.Create();
                    filter.Kind = RecordKind.Value67;
                    filter.ItemKind = RecordKind.Value10;
                    filter.Identifier = "FileHandlers";
                    filter.IsDefault = false;
                    pages.Add(filter);

                    filters = pages.ToArray();
                }
                return filters;
            }
            set {
                if (value == null) filters = null;
            }
        }
        /// <summary>
        /// host must be non-null, because its page size and index are read before any null check.
        /// The audio branch runs between the parent page's Initialize and Shutdown, which requires
        /// page.Parent when page is set. Refresh drops the cache so Load builds a fresh view. The
        /// file branch clears its query through the property setter and has no Initialize/Shutdown
        /// step.
        /// </summary>
        public override IDocumentEntity[] Select(PageHost host, string name, bool Refresh) {
            switch (name) {
                case "FileCustomAudioHandlers":
                    if (this.page != null) this.page.Parent.Initialize();
                    if (Refresh) this.audioHandlersView = null;
                    this.LoadAudioHandlers(host.PageWindowSize, host.CurrentPageIndex, Refresh);
                    if (host != null) host.PagedDocument = this.AudioHandlers;
                    IDocumentEntity[] documents = this.AudioHandlers.GetDocuments();
                    if (this.page != null) this.page.Parent.Shutdown();
                    return documents;
                case "FileHandlers":
                    if (Refresh) this.FileHandlers = null;
                    this.LoadFileHandlers(host.PageWindowSize, host.CurrentPageIndex, Refresh);
                    if (host != null) host.PagedDocument = this.FileHandlers;
                    return this.FileHandlers.GetDocuments();
            }
            return base.Select(host, name, Refresh);
        }
        /// <summary>
        /// Asynchronous form of Select. For audio handlers the parent page is initialized here, and
        /// Collect is the counterpart that reads the documents and shuts it down.
        /// </summary>
        public override System.IAsyncResult BeginSelect(PageHost host, string name, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state) {
            switch (name) {
                case "FileCustomAudioHandlers":
                    if (this.page != null) this.page.Parent.Initialize();
                    if (Refresh) this.audioHandlersView = null;
                    return this.BeginLoadAudioHandlers(host.PageWindowSize, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
                case "FileHandlers":
                    if (Refresh) this.FileHandlers = null;
                    return this.BeginLoadFileHandlers(host.PageWindowSize, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
            }
            return base.BeginSelect(host, name, Refresh, dispatcher, callback, state);
        }
        /// <summary>
        /// Reads results without reloading, though a dropped cache is rebuilt by the property
        /// getters with default paging. The audio branch ends with the Shutdown that matches
        /// BeginSelect's Initialize.
        /// </summary>
        public override IDocumentEntity[] Collect(PageHost host, string name, bool Refresh) {
            switch (name) {
                case "FileCustomAudioHandlers":
                    if (host != null) host.PagedDocument = this.AudioHandlers;
                    IDocumentEntity[] documents = this.AudioHandlers.GetDocuments();
                    if (this.page != null) this.page.Parent.Shutdown();
                    return documents;
                case "FileHandlers":
                    if (host != null) host.PagedDocument = this.FileHandlers;
                    return this.FileHandlers.GetDocuments();
            }
            return base.Collect(host, name, Refresh);
        }

        /// <summary>
        /// Like Select, but returns the collection's pages from GetAllPages instead of its
        /// documents.
        /// </summary>
        public override IPageSource[] Search(PageHost host, string name, bool Refresh) {
            switch (name) {
                case "FileCustomAudioHandlers":
                    if (this.page != null) this.page.Parent.Initialize();
                    if (Refresh) this.audioHandlersView = null;
                    this.LoadAudioHandlers(host.PageWindowSize, host.CurrentPageIndex, Refresh);
                    if (host != null) host.PagedDocument = this.AudioHandlers;
                    IPageSource[] pages = this.AudioHandlers.GetAllPages();
                    if (this.page != null) this.page.Parent.Shutdown();
                    return pages;
                case "FileHandlers":
                    if (Refresh) this.FileHandlers = null;
                    this.LoadFileHandlers(host.PageWindowSize, host.CurrentPageIndex, Refresh);
                    if (host != null) host.PagedDocument = this.FileHandlers;
                    return this.FileHandlers.GetAllPages();
            }
            return base.Search(host, name, Refresh);
        }
        /// <summary>
        /// Asynchronous form of Search, with Lookup as the counterpart that reads the pages and
        /// shuts down the parent page.
        /// </summary>
        public override System.IAsyncResult BeginSearch(PageHost host, string name, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state) {
            switch (name) {
                case "FileCustomAudioHandlers":
                    if (this.page != null) this.page.Parent.Initialize();
                    if (Refresh) this.audioHandlersView = null;
                    return this.BeginLoadAudioHandlers(host.PageWindowSize, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
                case "FileHandlers":
                    if (Refresh) this.FileHandlers = null;
                    return this.BeginLoadFileHandlers(host.PageWindowSize, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
            }
            return base.BeginSearch(host, name, Refresh, dispatcher, callback, state);
        }
        /// <summary>
        /// Finishing step for BeginSearch: it assigns the host and returns the pages without a
        /// load.
        /// </summary>
        public override IPageSource[] Lookup(PageHost host, string name, bool Refresh) {
            switch (name) {
                case "FileCustomAudioHandlers":
                    if (host != null) host.PagedDocument = this.AudioHandlers;
                    IPageSource[] pages = this.AudioHandlers.GetAllPages();
                    if (this.page != null) this.page.Parent.Shutdown();
                    return pages;
                case "FileHandlers":
                    if (host != null) host.PagedDocument = this.FileHandlers;
                    return this.FileHandlers.GetAllPages();
            }
            return base.Lookup(host, name, Refresh);
        }

        /// <summary>
        /// Like Search, but takes its pages from GetAllPages2.
        /// </summary>
        public override IPageSource[] Resolve(PageHost host, string name, bool Refresh) {
            switch (name) {
                case "FileCustomAudioHandlers":
                    if (this.page != null) this.page.Parent.Initialize();
                    if (Refresh) this.audioHandlersView = null;
                    this.LoadAudioHandlers(host.PageWindowSize, host.CurrentPageIndex, Refresh);
                    if (host != null) host.PagedDocument = this.AudioHandlers;
                    IPageSource[] pages = this.AudioHandlers.GetAllPages2();
                    if (this.page != null) this.page.Parent.Shutdown();
                    return pages;
                case "FileHandlers":
                    if (Refresh) this.FileHandlers = null;
                    this.LoadFileHandlers(host.PageWindowSize, host.CurrentPageIndex, Refresh);
                    if (host != null) host.PagedDocument = this.FileHandlers;
                    return this.FileHandlers.GetAllPages2();
            }
            return base.Resolve(host, name, Refresh);
        }
        /// <summary>
        /// Asynchronous form of Resolve, with Find as the finishing counterpart.
        /// </summary>
        public override System.IAsyncResult BeginResolve(PageHost host, string name, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state) {
            switch (name) {
                case "FileCustomAudioHandlers":
                    if (this.page != null) this.page.Parent.Initialize();
                    if (Refresh) this.audioHandlersView = null;
                    return this.BeginLoadAudioHandlers(host.PageWindowSize, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
                case "FileHandlers":
                    if (Refresh) this.FileHandlers = null;
                    return this.BeginLoadFileHandlers(host.PageWindowSize, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
            }
            return base.BeginResolve(host, name, Refresh, dispatcher, callback, state);
        }
        /// <summary>
        /// Finishing step for BeginResolve: it returns GetAllPages2 without a load and shuts down
        /// the parent page for audio handlers.
        /// </summary>
        public override IPageSource[] Find(PageHost host, string name, bool Refresh) {
            switch (name) {
                case "FileCustomAudioHandlers":
                    if (host != null) host.PagedDocument = this.AudioHandlers;
                    IPageSource[] pages = this.AudioHandlers.GetAllPages2();
                    if (this.page != null) this.page.Parent.Shutdown();
                    return pages;
                case "FileHandlers":
                    if (host != null) host.PagedDocument = this.FileHandlers;
                    return this.FileHandlers.GetAllPages2();
            }
            return base.Find(host, name, Refresh);
        }

        /// <summary>
        /// When CanUndo is true the collection shifts forward by one window synchronously (for
        /// example +20 with a window of 20) and returns every page on success or null on failure.
        /// When CanUndo is false, succeeded stays true and an empty array is returned rather than
        /// null.
        /// </summary>
        public override IPageSource[] FindByName(string name) {
            System.Boolean succeeded = true;
            switch (name) {
                case "FileCustomAudioHandlers":
                    System.Collections.Generic.List<IPageSource> pages = new System.Collections.Generic.List<IPageSource>();
                    if (this.AudioHandlers.CanUndo) {
                        this.AudioHandlers.ShiftPagesSynchronized(this.AudioHandlers.PageWindowSize, out succeeded);
                        if (succeeded) {
                            System.Collections.Generic.IList<SortableListModel> buffer3 = this.AudioHandlers.AllPages;
                            foreach (SortableListModel buffered3 in buffer3) {
                                IPageSource buffered4 = buffered3;
                                pages.Add(buffered4);
                            }
                        }
                    }
                    // Null marks a failed shift; an empty array means no shift was possible.
                    return succeeded ? pages.ToArray() : null;
                case "FileHandlers":
                    pages = new System.Collections.Generic.List<IPageSource>();
                    if (this.FileHandlers.CanUndo) {
                        this.FileHandlers.ShiftPagesSynchronized(this.FileHandlers.PageWindowSize, out succeeded);
                        if (succeeded) {
                            System.Collections.Generic.IList<SortableItemList13> buffer4 = this.FileHandlers.AllPages;
                            foreach (SortableItemList13 buffered5 in buffer4) {
                                IPageSource buffered6 = buffered5;
                                pages.Add(buffered6);
                            }
                        }
                    }
                    return succeeded ? pages.ToArray() : null;
            }
            return base.FindByName(name);
        }

        /// <summary>
        /// Counterpart of FindByName gated on CanRedo. It shifts by minus one window (for example
        /// -20) and returns the same pages, null or empty-array results.
        /// </summary>
        public override IPageSource[] FindByPath(string name) {
            System.Boolean succeeded = true;
            switch (name) {
                case "FileCustomAudioHandlers":
                    System.Collections.Generic.List<IPageSource> pages = new System.Collections.Generic.List<IPageSource>();
                    if (this.AudioHandlers.CanRedo) {
                        this.AudioHandlers.ShiftPagesSynchronized(-this.AudioHandlers.PageWindowSize, out succeeded);
                        if (succeeded) {
                            System.Collections.Generic.IList<SortableListModel> buffer3 = this.AudioHandlers.AllPages;
                            foreach (SortableListModel buffered3 in buffer3) {
                                IPageSource buffered4 = buffered3;
                                pages.Add(buffered4);
                            }
                        }
                    }
                    return succeeded ? pages.ToArray() : null;
                case "FileHandlers":
                    pages = new System.Collections.Generic.List<IPageSource>();
                    if (this.FileHandlers.CanRedo) {
                        this.FileHandlers.ShiftPagesSynchronized(-this.FileHandlers.PageWindowSize, out succeeded);
                        if (succeeded) {
                            System.Collections.Generic.IList<SortableItemList13> buffer4 = this.FileHandlers.AllPages;
                            foreach (SortableItemList13 buffered5 in buffer4) {
                                IPageSource buffered6 = buffered5;
                                pages.Add(buffered6);
                            }
                        }
                    }
                    // As above: null only when the backward shift reports failure.
                    return succeeded ? pages.ToArray() : null;
            }
            return base.FindByPath(name);
        }
    }
}
