/*
 * Wraps a FolderEntry2 data entry as a WPF DependencyObject for a tree view, copies the entry's
 * Label and Title into dependency properties, and passes the entry's change events on to its own
 * listeners. The entry is held in folderEntry; when that is null, reads of Entity look it up again
 * through a weakly held EntityProvider, keyed by the last Label seen. Any read or write that
 * touches a dependency property runs on the item's Dispatcher, and calls from other threads wait
 * on a synchronous Background-priority Invoke. Two named child sets, "FileLibraryHandlers" (a
 * ChainHost) and "FileHandlers" (a ShellDataQuery), are loaded lazily, either inline or on a
 * worker delegate that reports back through a caller-supplied dispatcher.
 */
#pragma warning disable 436 
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    
    
    public partial class TreeItem : System.Windows.DependencyObject, IDocumentEntity, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged {
        /// <summary>
        /// Registered read-only with the default "FileLibrary". The key is protected, so only this
        /// type or a derived type can change the value through SetValue on the key.
        /// </summary>
        protected static readonly System.Windows.DependencyPropertyKey IdentifierProperty = System.Windows.DependencyProperty.RegisterReadOnly("Identifier", typeof(string), typeof(TreeItem), new System.Windows.UIPropertyMetadata("FileLibrary"));
        
        public string Identifier {
            get {
                // A read-only property is read through its public DependencyProperty identifier,
                // which is taken from the key.
                return ((string)(this.GetValue(IdentifierProperty.DependencyProperty)));
            }
        }
        
        /// <summary>
        /// Starts at ContentMode.Normal. Unlike the other ViewModel state, nothing in this class
        /// reads it.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ViewModeProperty = System.Windows.DependencyProperty.Register("ViewMode", typeof(ContentMode), typeof(TreeItem), new System.Windows.UIPropertyMetadata(ContentMode.Normal));
        
        /// <summary>
        /// Holds weak references, so a listed observer does not stay alive just because this item
        /// does.
        /// </summary>
        private System.Collections.Generic.List<System.WeakReference> observers = new System.Collections.Generic.List<System.WeakReference>();
        
        public string DisplayName {
            get {
                return this.FormatDisplayName(true);
            }
        }
        
        /// <summary>
        /// The flag argument does not change the text. The result is "FileID = " followed by the
        /// trimmed identifier, so " abc " gives "FileID = abc". A null identifier gives just
        /// "FileID = ". Reading FileIdentifier can marshal to the dispatcher and can trigger a
        /// provider lookup.
        /// </summary>
        private string FormatDisplayName(bool full) {
            return System.String.Format(null, "FileID = {0}", this.FileIdentifier?.Trim());
        }
        
        private bool isHidden = false;

        public bool IsHidden {
            get {
                return isHidden;
            }
            set {
                isHidden = value;
            }
        }
        
        /// <summary>
        /// The setter discards whatever is assigned, so the list instance stays the same for the
        /// item's whole life. Callers add and remove entries through the getter.
        /// </summary>
        public System.Collections.Generic.List<System.WeakReference> Observers {
            get {
                return observers;
            }
            set {
            }
        }
        
        /// <summary>
        /// Null when there is no entry or when the entry is not a RecordBase. Reading Entity here
        /// can attach an entry found through the provider.
        /// </summary>
        public GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase Record {
            get {
                return (this.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase);
            }
        }
        
        /// <summary>
        /// Stored as a weak reference so that this item does not keep the data source alive. Once
        /// the source is collected, EntityProvider returns null and lookups stop.
        /// </summary>
        private System.WeakReference entityProviderReference = null;
        
        public ShellItemCatalog.DataSource EntityProvider {
            get {
                return (((entityProviderReference == null) 
                            ? null
                            : (entityProviderReference.Target as ShellItemCatalog.DataSource)));
            }
            set {
                // Assigning null stores a weak reference to null, and the getter then returns
                // null.
                entityProviderReference = new System.WeakReference(value);
            }
        }
        
        public override string ToString() {
            return this.DisplayName;
        }
        
        /// <summary>
        /// Null until Page is set. Otherwise it is the owner of the page that contains this item.
        /// </summary>
        public IPagedDocument Document {
            get {
                return (((Page != null) 
                            ? Page.Owner
                            : null));
            }
        }
        
        internal TreeViewModel page = null;
        
        public TreeViewModel Page {
            get {
                return page;
            }
            set {
                page = value;
            }
        }
        
        public object Tag = null;
        
        public ContentMode ViewMode {
            get {
                return ((ContentMode)(this.GetValue(ViewModeProperty)));
            }
            set {
                this.SetValue(ViewModeProperty, value);
            }
        }
        
        public bool IsSelectable {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// Copies the FileIdentifier value into the entry's Label. folderEntry must already be set,
        /// or this throws a NullReferenceException. When the item is attached, FileIdentifier reads
        /// that same Label, so the Label is written back unchanged.
        /// </summary>
        public void PushFileIdToEntity() {
            this.folderEntry.Label = this.FileIdentifier;
        }
        
        private bool isDirty = false;
        
        public bool IsDirty {
            get {
                return isDirty;
            }
            set {
                isDirty = value;
                // Only a true value is passed on to the shared flag. Setting false lowers just
                // this item's flag.
                if (value) IsGlobalDirty = true;
            }
        }
        
        /// <summary>
        /// Shared by every TreeItem, so any dirty item raises it; an attach through SetEntity
        /// leaves it as it was.
        /// </summary>
        public static bool IsGlobalDirty = false;
        
        /// <summary>
        /// With no entry this reports true. With an entry it returns the entry's IsHidden, and the
        /// setter writes the same field, so Create's IsEnabled = false leaves IsHidden false.
        /// </summary>
        public bool IsEnabled {
            get {
                return ((Entity == null) 
                            ? true
                            : Entity.IsHidden);
            }
            set {
                if ((Entity != null)) Entity.IsHidden = value;
            }
        }
        
        /// <summary>
        /// Reports true when there is no entry, and otherwise the entry's IsPinned. FileIdentifier
        /// and Title depend on this: when it is true they read the entry, and when it is false they
        /// fall back to the dependency properties.
        /// </summary>
        public bool IsAttached {
            get {
                return ((Entity == null) 
                            ? true
                            : Entity.IsPinned);
            }
            set {
                if ((Entity != null)) Entity.IsPinned = value;
            }
        }
        
        /// <summary>
        /// Stored as a dependency property, so the setter must run on the item's Dispatcher thread,
        /// where WPF checks access.
        /// </summary>
        public bool IsSelected {
            get {
                return ((bool)(this.GetValue(IsSelectedProperty)));
            }
            set {
                this.SetValue(IsSelectedProperty, value);
            }
        }
        
        /// <summary>
        /// Reads folderEntry directly, without the provider lookup that Entity does, so it throws
        /// when no entry is attached. The setter updates both the entry and NeedsReloadProperty.
        /// Commit writes only the entry, so after Commit the property keeps its old value.
        /// </summary>
        public bool NeedsReload {
            get {
                return folderEntry.NeedsReload;
            }
            set {
                folderEntry.NeedsReload = value;
                this.SetValue(NeedsReloadProperty, value);
            }
        }
        
        /// <summary>
        /// Set by both BeginLoadFiles and BeginLoadHandlers and read by both completion handlers.
        /// When loads overlap, the dispatcher passed to the most recent Begin call is the one used.
        /// </summary>
        private System.Windows.Threading.Dispatcher completionDispatcher = null;
        
        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// One shared instance with an empty property name, which by the INotifyPropertyChanging
        /// convention means the whole object is changing.
        /// </summary>
        private static System.ComponentModel.PropertyChangingEventArgs emptyChangingArgs = new System.ComponentModel.PropertyChangingEventArgs(string.Empty);
        
        /// <summary>
        /// Created once in the constructor. The same instance is added to and removed from the
        /// entry's PropertyChanged, so unsubscribing matches the earlier subscription.
        /// </summary>
        private System.ComponentModel.PropertyChangedEventHandler _delChanged = null;
        
        /// <summary>
        /// The only entry this item holds. Entity accepts a FolderEntry2 or null, so any other
        /// LinkEntity is never stored here.
        /// </summary>
        private GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry2 folderEntry = null;
        
        /// <summary>
        /// True only while SetEntity clears the two dependency properties. Clearing TitleProperty
        /// runs its change callback, which reads IsAttached and Entity. Without this flag, the
        /// Entity getter would look the entry up again and attach it partway through the clear.
        /// </summary>
        private bool isClearing = false;
        
        /// <summary>
        /// The last Label copied from the entry. It is the key passed to FindByKey, and it is kept
        /// when Entity is set to null, so a later read can find the same entry again.
        /// </summary>
        private string cachedFileIdentifier = null;
        
        public TreeItem() {
            this._delChanged = new System.ComponentModel.PropertyChangedEventHandler(this.HandleEntityPropertyChanged);
        }
        
        /// <summary>
        /// Only a FolderEntry2 argument attaches. Attaching runs SetEntity, which ends with IsDirty
        /// false.
        /// </summary>
        public TreeItem(GarreLix.FileSystem.Data.FileSystemVShellDB.LinkEntity entity) : 
                this() {
            this.Entity = entity;
        }
        
        public GarreLix.FileSystem.Data.FileSystemVShellDB.LinkEntity Entity {
            get {
                // A lookup happens only when no entry is held and no clear is in progress. With no
                // provider, or no match for the cached key, the getter returns null.
                if (((this.folderEntry == null) 
                            && (this.isClearing == false))) {
                    GarreLix.FileSystem.Data.FileSystemVShellDB.LinkEntity entity = this.EntityProvider?.FindByKey(this.cachedFileIdentifier);
                    if ((entity != null)) {
                        // Assigning through the setter subscribes to the entry and copies its
                        // values into the dependency properties. If the provider returns something
                        // other than a FolderEntry2, the setter ignores it and the getter still
                        // returns null.
                        this.Entity = entity;
                    }
                }
                return this.folderEntry;
            }
            set {
                // Assigning the entry already held does nothing, so it is not subscribed twice and
                // SetEntity does not run again.
                if ((value == this.folderEntry)) {
                    return;
                }
                // The old subscription is removed only when the entry is actually replaced, by
                // null or by another FolderEntry2. A value of any other LinkEntity type leaves the
                // current entry and its subscription unchanged.
                if ((this.folderEntry != null) && (value == null || value is GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry2)) {
                    this.folderEntry.PropertyChanged -= this._delChanged;
                }
                // Setting null drops the entry without calling SetEntity. FileIdentifier and Title
                // keep their last values, and cachedFileIdentifier still holds the old Label.
                if (value == null) this.folderEntry = null;
                if ((value is GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry2)) {
                    this.folderEntry = (value as GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry2);
                    if ((this.folderEntry != null)) {
                        this.folderEntry.PropertyChanged += this._delChanged;
                    }
                    this.SetEntity(this.folderEntry);
                }
            }
        }
        
        /// <summary>
        /// Mirrors the entry's Label and, when SyncTitle is on, its Title into the dependency
        /// properties. These may only be written on the item's own thread, so off-thread callers
        /// block on a synchronous Background-priority Invoke. Attaching ends with the item cleared;
        /// the static global dirty flag is left as it was.
        /// </summary>
        protected void SetEntity(GarreLix.FileSystem.Data.FileSystemVShellDB.LinkEntity value) {
            System.Threading.SendOrPostCallback method;
            if ((this.folderEntry != null)) {
                method = delegate(object v)                    {
                        this.SetValue(FileIdentifierProperty, this.folderEntry.Label);
                        cachedFileIdentifier = this.folderEntry.Label;
                        if (SyncTitle) {
                            if (((string)(this.GetValue(TitleProperty)) != this.folderEntry.Title)) {
                                this.SetValue(TitleProperty, this.folderEntry.Title);
                            }
                        }
                    };
                // Invoke is synchronous, so both properties are updated before SetEntity returns,
                // whichever thread called it. FileIdentifierProperty has no change callback, so
                // writing it has no further effect.
                if ((this.Dispatcher.CheckAccess() == false)) this.Dispatcher.Invoke(method, System.Windows.Threading.DispatcherPriority.Background, new object[] { null});
                else method(null);
            }
            else {
                method = delegate(object v)                    {
                        isClearing = true;
                        this.ClearValue(FileIdentifierProperty);
                        // Clearing Title runs TitleProperty's change callback. isClearing stays
                        // true until after this line so that the callback cannot trigger a new
                        // lookup.
                        this.ClearValue(TitleProperty);
                        isClearing = false;
                    };
                if ((this.Dispatcher.CheckAccess() == false)) this.Dispatcher.Invoke(method, System.Windows.Threading.DispatcherPriority.Background, new object[] { null});
                else method(null);
            }
            // The IsDirty setter never lowers the global flag. That flag is static and shared by every
            // item, so it is left as is because other items may have raised it.
            this.IsDirty = false;
        }
        
        /// <summary>
        /// Always raised with the shared empty-name args, so listeners are told that the object as
        /// a whole is about to change.
        /// </summary>
        protected void OnPropertyChanging() {
            if ((this.PropertyChanging != null)) {
                this.PropertyChanging(this, emptyChangingArgs);
            }
        }
        
        protected void OnPropertyChanged(string propertyName) {
            if ((this.PropertyChanged != null)) {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        
        /// <summary>
        /// The sender is expected to be a LinkEntity. Any other sender gives null, and the
        /// IsDeferred read then throws.
        /// </summary>
        private void HandleEntityPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            GarreLix.FileSystem.Data.FileSystemVShellDB.LinkEntity changedEntity = (sender as GarreLix.FileSystem.Data.FileSystemVShellDB.LinkEntity);
            // The Title callback and the Title getter set IsDeferred while this item writes to the
            // entry. A change raised during that write is passed straight on, without going to the
            // dispatcher and without being copied back into the dependency property it came from.
            if (changedEntity.IsDeferred) {
                if ((this.PropertyChanged != null)) {
                    this.PropertyChanged(sender, e);
                }
            }
            else {
                this.NotifyEntityPropertyChanged(changedEntity, e);
            }
        }
        
        /// <summary>
        /// Copies a change into the matching dependency property: "Label" goes to FileIdentifier
        /// and also updates the cached key, "Title" goes to Title, and any other name, including
        /// null or empty, is only passed on. The Title copy here happens regardless of SyncTitle,
        /// unlike in SetEntity.
        /// </summary>
        protected void NotifyEntityPropertyChanged(GarreLix.FileSystem.Data.FileSystemVShellDB.LinkEntity entity, System.ComponentModel.PropertyChangedEventArgs e) {
            System.Threading.SendOrPostCallback method = delegate(object v) {
                        // The value is compared before SetValue so that the cache and the
                        // dependency property are rewritten only when the Label really changed.
                        if ((e.PropertyName == "Label")) {
                            if (((string)(this.GetValue(FileIdentifierProperty)) != this.folderEntry.Label)) {
                                this.SetValue(FileIdentifierProperty, this.folderEntry.Label);
                                cachedFileIdentifier = this.folderEntry.Label;
                            }
                        }
                        else {
                            if ((e.PropertyName == "Title")) {
                                if (((string)(this.GetValue(TitleProperty)) != this.folderEntry.Title)) {
                                    this.SetValue(TitleProperty, this.folderEntry.Title);
                                }
                            }
                        }
                        // The event is raised with the entry as the sender, not this item, so
                        // listeners can tell which object changed.
                        if ((this.PropertyChanged != null)) {
                            this.PropertyChanged(entity, e);
                        }
                    };
            if ((this.Dispatcher.CheckAccess() == false)) this.Dispatcher.Invoke(method, System.Windows.Threading.DispatcherPriority.Background, new object[] { null});
            else method(null);
        }
        
        public static TreeItem Create() {
            return Create(false);
        }
        
        /// <summary>
        /// With withoutEntity false, a new FolderEntry2 is attached, but only while
        /// FileSystemSyncView.IsInitialized is false; otherwise this throws an Exception with an
        /// empty message. With withoutEntity true, the item has no entry and reads of Entity depend
        /// on the provider lookup.
        /// </summary>
        public static TreeItem Create(bool withoutEntity) {
            TreeItem entity = null;
            if ((withoutEntity == false)) {
                if ((FileSystemSyncView.IsInitialized == false)) entity = new TreeItem(new GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry2());
                else throw new System.Exception("");
                // These write through to the new entry, setting its IsHidden and IsPinned to
                // false. That makes IsAttached false, so FileIdentifier and Title then read the
                // dependency properties.
                entity.IsEnabled = false;
                entity.IsAttached = false;
            }
            else entity = new TreeItem();
            if ((entity != null)) {
                // This must follow construction. Attaching in the constructor runs SetEntity,
                // which sets IsDirty back to false. Setting it here marks the new item dirty and
                // also raises the shared global flag.
                entity.IsDirty = true;
            }
            return entity;
        }
        
        public void OnAttached() {
        }
        
        public void OnDetached() {
        }
        
        /// <summary>
        /// Runs on the item's dispatcher. If the item is attached, it tries to attach an entry and
        /// then returns the entry's Label. Otherwise, or when no entry is found, it returns the
        /// FileIdentifier dependency property.
        /// </summary>
        public string FileIdentifier {
            get {
                System.Windows.Threading.DispatcherOperationCallback method = delegate(object v) {
                        // IsAttached is true when there is no entry, so an item with no entry
                        // always takes this branch and tries the provider lookup first.
                        if (IsAttached) {
                            if ((this.folderEntry == null)) {
                                GarreLix.FileSystem.Data.FileSystemVShellDB.LinkEntity entity = this.EntityProvider?.FindByKey(this.cachedFileIdentifier);
                                if ((entity != null)) {
                                    this.Entity = entity;
                                }
                            }
                            if ((this.folderEntry != null)) {
                                return this.folderEntry.Label;
                            }
                        }
                        // Reached when the entry is not pinned, or when no entry could be found.
                        // SetEntity and NotifyEntityPropertyChanged keep this value equal to the
                        // last Label they copied.
                        return ((string)(this.GetValue(FileIdentifierProperty)));
                    };
                // DispatcherOperationCallback returns an object, and Invoke passes that result
                // back, so the cast gives the same string on either path.
                if ((this.Dispatcher.CheckAccess() == false)) return ((string)(this.Dispatcher.Invoke(method, System.Windows.Threading.DispatcherPriority.Background, new object[] { null})));
                else return ((string)(method(null)));
            }
            // Assignments are discarded. The value comes only from the entry's Label or from the
            // dependency property.
            set {
            }
        }
        
        /// <summary>
        /// Registered without a change callback, so writing it only updates bindings and never
        /// writes back to the entry.
        /// </summary>
        public static readonly System.Windows.DependencyProperty FileIdentifierProperty = System.Windows.DependencyProperty.Register("FileIdentifier", typeof(string), typeof(TreeItem), new System.Windows.UIPropertyMetadata(null));
        
        /// <summary>
        /// When TitleProperty changes, the callback pushes the new value into the entry through the
        /// Title setter. It skips this when SyncTitle is off and the item is attached. With no
        /// entry it does nothing.
        /// </summary>
        public static readonly System.Windows.DependencyProperty TitleProperty = System.Windows.DependencyProperty.Register("Title", typeof(string), typeof(TreeItem), new System.Windows.UIPropertyMetadata(null, delegate(System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e) {
                    TreeItem entity = (obj as TreeItem);
                    // For example, with SyncTitle false on a pinned entry, edits to the Title
                    // property stay in the UI and the entry's Title is left unchanged.
                    if (((entity.SyncTitle == false) 
                                && (entity.IsAttached == true))) {
                        return;
                    }
                    if ((entity.Entity != null)) {
                        // IsDeferred is set around the write so that the entry's change event from
                        // this write is passed straight on, instead of being copied back into
                        // TitleProperty while that property is still changing.
                        entity.Entity.IsDeferred = true;
                        entity.Title = ((string)(e.NewValue));
                        entity.Entity.IsDeferred = false;
                    }
                }));
        
        /// <summary>
        /// When false, the next Title read copies the entry's Title into TitleProperty. The Title
        /// setter sets it true. A Title read that copies sets it to the current SyncTitle value.
        /// </summary>
        private bool isSyncing = false;
        
        public string Title {
            get {
                // Trace: attached and not syncing, the getter copies the entry Title into the
                // property and sets IsSyncing to SyncTitle. If SyncTitle is true, later reads take
                // the second branch and return the entry Title directly. If it is false, every
                // read copies again.
                System.Windows.Threading.DispatcherOperationCallback method = delegate(object v) {
                        if (((IsAttached == true) 
                                    && (IsSyncing == false))) {
                            // IsDeferred stays on during SetValue. With SyncTitle on, the
                            // property's change callback writes the same value back to the entry,
                            // and that write's notification is passed straight on.
                            this.folderEntry.IsDeferred = true;
                            if ((this.folderEntry.Title != null)) {
                                string buffer = this.folderEntry.Title;
                                // This is set before SetValue because the change callback can call
                                // the Title setter, which sets IsSyncing true.
                                IsSyncing = SyncTitle;
                                this.SetValue(TitleProperty, buffer);
                                this.folderEntry.IsDeferred = false;
                                return buffer;
                            }
                            else {
                                this.folderEntry.IsDeferred = false;
                                IsSyncing = SyncTitle;
                                return null;
                            }
                        }
                        else {
                            if (((IsAttached == true) 
                                        && (this.folderEntry != null))) {
                                return this.folderEntry.Title;
                            }
                            else {
                                return ((string)(this.GetValue(TitleProperty)));
                            }
                        }
                    };
                if ((this.Dispatcher.CheckAccess() == false)) return ((string)(this.Dispatcher.Invoke(method, System.Windows.Threading.DispatcherPriority.Background, new object[] { null})));
                else return ((string)(method(null)));
            }
            // Requires an attached entry. A different value is written to the entry and marks this
            // item and the shared flag dirty. TitleProperty is not written here; it follows only
            // through the entry's own change event or a later getter read.
            set {
                System.Threading.SendOrPostCallback method = delegate(object v) {
                        if ((this.folderEntry.Title != value)) {
                            this.folderEntry.Title = value;
                            this.IsDirty = true;
                            IsGlobalDirty = true;
                        }
                        // Set even when the value did not change, so the next getter read returns
                        // the entry's Title without copying it into the property again.
                        IsSyncing = true;
                    };
                if ((this.Dispatcher.CheckAccess() == false)) this.Dispatcher.Invoke(method, System.Windows.Threading.DispatcherPriority.Background, new object[] { value});
                else method(value);
            }
        }
        
        public bool IsSyncing {
            get {
                return isSyncing;
            }
            set {
                isSyncing = value;
            }
        }
        
        /// <summary>
        /// Kept on the entry, not on this item. With no entry it reads false, and assignments are
        /// dropped.
        /// </summary>
        public bool SyncTitle {
            get {
                return ((this.folderEntry != null) 
                            ? this.folderEntry.SyncTitle
                            : false);
            }
            set {
                if ((this.folderEntry != null)) {
                    this.folderEntry.SyncTitle = value;
                }
            }
        }
        
        private FileChangeRecord fileLibrary = null;
        
        /// <summary>
        /// The cached record is reused until its own entity reports NeedsReload. A null result from
        /// FindRecord is not cached in a way that prevents retries, so each read repeats the search
        /// until a record is found.
        /// </summary>
        public FileChangeRecord FileLibrary {
            get {
                if (((this.fileLibrary != null) 
                            && (this.fileLibrary.Entity.NeedsReload == false))) {
                    return this.fileLibrary;
                }
                else {
                    // The search is keyed by FileIdentifier, so it uses the attached entry's Label
                    // or the dependency property, following the rules of that getter.
                    this.fileLibrary = FileSystemSyncView.FileApplier.FindRecord(FileIdentifier);
                    return this.fileLibrary;
                }
            }
            set {
                // While the sync view is uninitialized, the value's entity is also stored on the
                // entry. In that case value and Entity must both be non-null, or this throws.
                if ((FileSystemSyncView.IsInitialized == false)) (this.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry2).FileLibrary = (value.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecordAlt);
                fileLibrary = value;
            }
        }
        
        private ChainHost fileCollection = null;
        
        /// <summary>
        /// Gives FileLibrary alone, or its union with ExtraHandlers, which removes duplicates.
        /// ExtraHandlers returns null, so the single-element array is returned. That element is
        /// null when no record was found.
        /// </summary>
        public IDocumentEntity[] Children {
            get {
                IDocumentEntity[] buffer;
                if (((ExtraHandlers == null) 
                            || (ExtraHandlers.Length == 0))) {
                    buffer = new IDocumentEntity[] {
                            FileLibrary};
                    return buffer;
                }
                buffer = new IDocumentEntity[] {
                        FileLibrary};
                // Union keeps the first occurrence of each item, so FileLibrary stays first.
                return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Union(buffer, ExtraHandlers));
            }
        }
        
        /// <summary>
        /// Writes nothing itself; it only invalidates cached sets. A null kinds array clears both
        /// sets. Value33 clears the file set and Value73 clears the handler set, matching the
        /// EntityKind values in Filters. For example, passing only Value73 keeps fileCollection and
        /// drops handlerCollection.
        /// </summary>
        public void Save(RecordKind[] kinds = null) {
            if (((kinds == null) 
                        || (System.Linq.Enumerable.Contains(kinds, RecordKind.Value33) == true))) {
                fileCollection = null;
                if ((FileSystemSyncView.IsInitialized == false)) (this.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry2).FilesLoaded = false;
            }
            if (((kinds == null) 
                        || (System.Linq.Enumerable.Contains(kinds, RecordKind.Value73) == true))) {
                handlerCollection = null;
                if ((FileSystemSyncView.IsInitialized == false)) (this.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry2).NeedsFileReload = true;
            }
        }
        
        /// <summary>
        /// Unlike Save, this always clears both sets. While the sync view is uninitialized, it also
        /// empties the entry's own file collection, so the next load starts from an empty list.
        /// </summary>
        public void Discard() {
            fileCollection = null;
            if ((FileSystemSyncView.IsInitialized == false)) {
                (this.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry2).FilesLoaded = false;
                (this.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry2).FileCollection.Clear();
            }
            handlerCollection = null;
            if ((FileSystemSyncView.IsInitialized == false)) {
                (this.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry2).NeedsFileReload = true;
            }
        }
        
        /// <summary>
        /// Loads with default paging on first read. The setter accepts only null, which resets the
        /// set; a non-null value is ignored.
        /// </summary>
        public ChainHost FileCollection {
            get {
                if ((fileCollection == null)) LoadFiles();
                return fileCollection;
            }
            set {
                if ((value == null)) fileCollection = null;
            }
        }
        
        /// <summary>
        /// Uses the owner's MinItems as the page index and its PageSize. With no page or owner, it
        /// passes page index 20 and page size 50.
        /// </summary>
        public void LoadFiles() {
            if (((Page != null) 
                        && (this.Page.Owner != null))) this.LoadFiles(this.Page.Owner.MinItems, this.Page.Owner.PageSize, false);
            else LoadFiles(20, 50, false);
        }
        
        /// <summary>
        /// Without Refresh, an existing set is kept as it is. Trace for LoadFiles(3, 25, false)
        /// with no set: a new ChainHost gets CurrentPageIndex 3, PageSpan 3 if the index differed,
        /// and PageSize 25.
        /// </summary>
        public void LoadFiles(int pageIndex, int pageSize, bool Refresh) {
            if (((Refresh == false) 
                        && (fileCollection != null))) {
                return;
            }
            if ((fileCollection == null)) fileCollection = new ChainHost();
            // PageSpan is set to the same page index and only when the index changes, so the two
            // values always move together.
            if ((fileCollection.CurrentPageIndex != pageIndex)) {
                fileCollection.CurrentPageIndex = pageIndex;
                fileCollection.PageSpan = pageIndex;
            }
            if ((fileCollection.PageSize != pageSize)) fileCollection.PageSize = pageSize;
            // Entry data is wired in only while the sync view is uninitialized. Otherwise the
            // ChainHost is left with no FileItems assigned here. Refresh marks the entry's files
            // as not loaded before they are read.
            if ((FileSystemSyncView.IsInitialized == false)) {
                if ((Refresh == true)) (this.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry2).FilesLoaded = false;
                fileCollection.FileItems = (this.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry2).FileCollection;
            }
        }
        
        public System.IAsyncResult BeginLoadFiles(System.Windows.Threading.Dispatcher callbackDispatcher, System.AsyncCallback callback, object asyncState) {
            if (((Page != null) 
                        && (this.Page.Owner != null))) return this.BeginLoadFiles(this.Page.Owner.MinItems, this.Page.Owner.PageSize, false, callbackDispatcher, callback, asyncState);
            else return BeginLoadFiles(20, 50, false, callbackDispatcher, callback, asyncState);
        }
        
        /// <summary>
        /// Takes the same paging arguments as LoadFiles, but the work runs on a worker delegate,
        /// and completion is marshalled to callbackDispatcher.
        /// </summary>
        public System.IAsyncResult BeginLoadFiles(int pageIndex, int pageSize, bool Refresh, System.Windows.Threading.Dispatcher callbackDispatcher, System.AsyncCallback callback, object asyncState) {
            if (((Refresh == false) 
                        && (fileCollection != null))) {
                // When the set is already loaded and Refresh is false, the callback runs right
                // away on the calling thread, and null is returned instead of an IAsyncResult.
                // Callers must handle that null.
                if ((callback != null)) {
                    CompletedAsyncResult ar = new CompletedAsyncResult();
                    ar.AsyncState = asyncState;
                    callback(ar);
                }
                return null;
            }
            // Must be stored before the worker starts, because OnFilesLoaded uses it to get back
            // to the caller's thread.
            completionDispatcher = callbackDispatcher;
            System.Action action = delegate()                {
                    filesLoaded = false;
                    bool lockTaken = false;
                    try {
                        // The lock on this item covers both file and handler loads. The lockTaken
                        // pattern means Exit runs only if Enter succeeded.
                        System.Threading.Monitor.Enter(this, ref lockTaken);
                        if (filesLoaded) {
                            CompletedAsyncResult ar = new CompletedAsyncResult();
                            ar.AsyncState = asyncState;
                            this.OnFilesLoaded(ar, callback);
                        }
                        else {
                            // The ChainHost is created on callbackDispatcher's thread, and the
                            // worker waits until it exists. The paging setup below then runs on
                            // the worker thread.
                            callbackDispatcher.Invoke(((System.Action)(delegate() {
                                            fileCollection = new ChainHost();
                                        })));
                            // Same setup as the synchronous LoadFiles, applied to the new
                            // ChainHost.
                            if ((fileCollection.CurrentPageIndex != pageIndex)) {
                                fileCollection.CurrentPageIndex = pageIndex;
                                fileCollection.PageSpan = pageIndex;
                            }
                            if ((fileCollection.PageSize != pageSize)) fileCollection.PageSize = pageSize;
                            if ((FileSystemSyncView.IsInitialized == false)) {
                                if ((Refresh == true)) (this.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry2).FilesLoaded = false;
                                fileCollection.FileItems = (this.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry2).FileCollection;
                            }
                        }
                    }
                    finally {
                        if (lockTaken) System.Threading.Monitor.Exit(this);
                    }
                };
            // Runs on the worker thread after the action finishes. OnFilesLoaded then moves the
            // rest of the work to completionDispatcher.
            System.AsyncCallback completed = delegate(System.IAsyncResult result) {
                        this.OnFilesLoaded(result, callback);
                    };
            // BeginInvoke queues the action on a thread-pool thread and returns an IAsyncResult
            // that carries asyncState.
            return action.BeginInvoke(completed, asyncState);
        }
        
        /// <summary>
        /// A Begin call must have set completionDispatcher first. When called off that thread, this
        /// re-invokes itself there synchronously, and that second pass updates the view and runs
        /// the callback.
        /// </summary>
        public void OnFilesLoaded(System.IAsyncResult result, System.AsyncCallback callback) {
            filesLoaded = true;
            // This runs only on the completion dispatcher's thread, so UpdateNodeView and the
            // caller's callback never run on the worker.
            if ((completionDispatcher.CheckAccess() == false)) {
                completionDispatcher.Invoke(new AsyncInvoker(this.OnFilesLoaded), new object[] {
                            result,
                            callback});
            }
            else {
                fileCollection.UpdateNodeView();
                if ((callback != null)) {
                    callback(result);
                }
            }
        }
        
        /// <summary>
        /// The ShellDataQuery behind the "FileHandlers" set. Null means the set is not loaded, and
        /// HandlerCollection then loads it on demand.
        /// </summary>
        private ShellDataQuery handlerCollection = null;
        
        private bool filesLoaded = false;
        
        /// <summary>
        /// Loads with default paging on first read. Only null can be assigned, which forces a
        /// reload on the next access.
        /// </summary>
        public ShellDataQuery HandlerCollection {
            get {
                if ((handlerCollection == null)) LoadHandlers();
                return handlerCollection;
            }
            set {
                if ((value == null)) handlerCollection = null;
            }
        }
        
        public void LoadHandlers() {
            if (((Page != null) 
                        && (this.Page.Owner != null))) this.LoadHandlers(this.Page.Owner.MinItems, this.Page.Owner.PageSize, false);
            else LoadHandlers(20, 50, false);
        }
        
        /// <summary>
        /// Follows the same rules as LoadFiles(int, int, bool). The differences are that Refresh
        /// sets the entry's NeedsFileReload, the rows come from the entry's HandlerCollection, and
        /// the query is refreshed.
        /// </summary>
        public void LoadHandlers(int pageIndex, int pageSize, bool Refresh) {
            if (((Refresh == false) 
                        && (handlerCollection != null))) {
                return;
            }
            if ((handlerCollection == null)) handlerCollection = new ShellDataQuery();
            if ((handlerCollection.CurrentPageIndex != pageIndex)) {
                handlerCollection.CurrentPageIndex = pageIndex;
                handlerCollection.PageSpan = pageIndex;
            }
            if ((handlerCollection.PageSize != pageSize)) handlerCollection.PageSize = pageSize;
            if ((FileSystemSyncView.IsInitialized == false)) {
                if ((Refresh == true)) (this.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry2).NeedsFileReload = true;
                handlerCollection.SourceRows = (this.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry2).HandlerCollection;
            }
            // Runs after every load that gets past the early return, so the page reflects the new
            // index, size and rows.
            handlerCollection.Refresh();
        }
        
        public System.IAsyncResult BeginLoadHandlers(System.Windows.Threading.Dispatcher callbackDispatcher, System.AsyncCallback callback, object asyncState) {
            if (((Page != null) 
                        && (this.Page.Owner != null))) return this.BeginLoadHandlers(this.Page.Owner.MinItems, this.Page.Owner.PageSize, false, callbackDispatcher, callback, asyncState);
            else return BeginLoadHandlers(20, 50, false, callbackDispatcher, callback, asyncState);
        }
        
        /// <summary>
        /// Mirrors BeginLoadFiles for the handler set. It shares the same lock and
        /// completionDispatcher with file loads.
        /// </summary>
        public System.IAsyncResult BeginLoadHandlers(int pageIndex, int pageSize, bool Refresh, System.Windows.Threading.Dispatcher callbackDispatcher, System.AsyncCallback callback, object asyncState) {
            if (((Refresh == false) 
                        && (handlerCollection != null))) {
                if ((callback != null)) {
                    CompletedAsyncResult ar = new CompletedAsyncResult();
                    ar.AsyncState = asyncState;
                    callback(ar);
                }
                return null;
            }
            completionDispatcher = callbackDispatcher;
            // handlersLoaded is reset before the lock is taken. The completion handler sets it
            // back to true.
            System.Action action = delegate()                {
                    handlersLoaded = false;
                    bool lockTaken = false;
                    try {
                        System.Threading.Monitor.Enter(this, ref lockTaken);
                        if (handlersLoaded) {
                            CompletedAsyncResult ar = new CompletedAsyncResult();
                            ar.AsyncState = asyncState;
                            this.OnHandlersLoaded(ar, callback);
                        }
                        else {
                            // The query is created on callbackDispatcher's thread before its
                            // paging is set up on the worker.
                            callbackDispatcher.Invoke(((System.Action)(delegate() {
                                            handlerCollection = new ShellDataQuery();
                                        })));
                            if ((handlerCollection.CurrentPageIndex != pageIndex)) {
                                handlerCollection.CurrentPageIndex = pageIndex;
                                handlerCollection.PageSpan = pageIndex;
                            }
                            if ((handlerCollection.PageSize != pageSize)) handlerCollection.PageSize = pageSize;
                            if ((FileSystemSyncView.IsInitialized == false)) {
                                if ((Refresh == true)) (this.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry2).NeedsFileReload = true;
                                handlerCollection.SourceRows = (this.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry2).HandlerCollection;
                            }
                        }
                    }
                    finally {
                        if (lockTaken) System.Threading.Monitor.Exit(this);
                    }
                };
            System.AsyncCallback completed = delegate(System.IAsyncResult result) {
                        this.OnHandlersLoaded(result, callback);
                    };
            return action.BeginInvoke(completed, asyncState);
        }
        
        /// <summary>
        /// The handler-set counterpart of OnFilesLoaded. On the dispatcher thread it refreshes the
        /// query before running the callback.
        /// </summary>
        public void OnHandlersLoaded(System.IAsyncResult result, System.AsyncCallback callback) {
            handlersLoaded = true;
            if ((completionDispatcher.CheckAccess() == false)) {
                completionDispatcher.Invoke(new AsyncInvoker(this.OnHandlersLoaded), new object[] {
                            result,
                            callback});
            }
            else {
                // Runs on the completion dispatcher's thread, after the worker has set up the
                // source rows.
                handlerCollection.Refresh();
                if ((callback != null)) {
                    callback(result);
                }
            }
        }
        
        private bool handlersLoaded = false;
        
        protected IDocumentEntity[] ExtraHandlers {
            get {
                return null;
            }
        }
        
        public bool IsReadOnly2 {
            get {
                return true;
            }
        }
        
        /// <summary>
        /// Reading both properties loads any set that is not loaded yet, using default paging.
        /// Documents from the file set come first, followed by the handler items.
        /// </summary>
        public IDocumentEntity[] Siblings {
            get {
                System.Collections.Generic.List<IDocumentEntity> list = new System.Collections.Generic.List<IDocumentEntity>();
                foreach (IPagedDocument tabPage in new IPagedDocument[] {
                        FileCollection}) {
                    list.AddRange(tabPage.GetDocuments());
                }
                list.AddRange(HandlerCollection.GetItems());
                return list.ToArray();
            }
        }
        
        private PageHost[] filters = null;
        
        /// <summary>
        /// Built once and cached. A ViewFactory assigned later has no effect until null is assigned
        /// here, which forces a rebuild.
        /// </summary>
        public PageHost[] Filters {
            get {
                if ((filters == null)) {
                    System.Collections.Generic.List<PageHost> list = new System.Collections.Generic.List<PageHost>();
                    // Each host comes from the ViewFactory when one is set, and otherwise from a
                    // plain new PageHost.
                    PageHost ctg = ((FileSystemSyncView.ViewFactory == null) 
                                ? new PageHost()
                                : FileSystemSyncView.ViewFactory.Create());
                    ctg.EntityKind = RecordKind.Value33;
                    ctg.GroupKind = RecordKind.Value33;
                    // These titles are the set names that Select, Search, Resolve and the other
                    // lookups switch on.
                    ctg.Title = "FileLibraryHandlers";
                    ctg.IsExpanded = false;
                    list.Add(ctg);
                    ctg = ((FileSystemSyncView.ViewFactory == null) 
                                ? new PageHost()
                                : FileSystemSyncView.ViewFactory.Create());
                    ctg.EntityKind = RecordKind.Value73;
                    ctg.GroupKind = RecordKind.Value10;
                    ctg.Title = "FileHandlers";
                    ctg.IsExpanded = false;
                    list.Add(ctg);
                    filters = list.ToArray();
                }
                return filters;
            }
            set {
                if ((value == null)) filters = null;
            }
        }
        
        /// <summary>
        /// Loads the named set inline and returns its items. Unknown names give an empty array.
        /// host is read for PageIndex and PageSize, so it must be non-null. When Page is set, its
        /// Owner must be too, because the owner's events are subscribed around the load.
        /// </summary>
        public IDocumentEntity[] Select(PageHost host, string setName, bool Refresh) {
            switch (setName) {
                case "FileLibraryHandlers":
                    if ((Page != null)) Page.Owner.SubscribeEvents();
                    if ((Refresh == true)) fileCollection = null;
                    // Refresh has just set fileCollection to null, so this builds a new set.
                    // Without Refresh, an existing set is reused as it is.
                    this.LoadFiles(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null)) host.Source = FileCollection;
                    // The items are taken before the owner's events are unsubscribed, so the owner
                    // stays subscribed for the whole load-and-take step.
                    IDocumentEntity[] entitySupport = FileCollection.TakeItems();
                    if ((Page != null)) Page.Owner.UnsubscribeEvents();
                    return entitySupport;
                case "FileHandlers":
                    if ((Refresh == true)) HandlerCollection = null;
                    this.LoadHandlers(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null)) host.Source = HandlerCollection;
                    return (HandlerCollection.GetItems());
            }
            return new IDocumentEntity[0];
        }
        
        /// <summary>
        /// Starts the load and returns at once. For the file set, SubscribeEvents happens here, and
        /// the matching UnsubscribeEvents happens in Collect, so Collect must follow completion.
        /// Unknown names return null.
        /// </summary>
        public System.IAsyncResult BeginSelect(PageHost host, string setName, bool Refresh, System.Windows.Threading.Dispatcher callbackDispatcher, System.AsyncCallback callback, object asyncState) {
            switch (setName) {
                case "FileLibraryHandlers":
                    if ((Page != null)) Page.Owner.SubscribeEvents();
                    if ((Refresh == true)) fileCollection = null;
                    return this.BeginLoadFiles(host.PageIndex, host.PageSize, Refresh, callbackDispatcher, callback, asyncState);
                case "FileHandlers":
                    if ((Refresh == true)) HandlerCollection = null;
                    return this.BeginLoadHandlers(host.PageIndex, host.PageSize, Refresh, callbackDispatcher, callback, asyncState);
            }
            return null;
        }
        
        /// <summary>
        /// The completion step for BeginSelect. It does not load anything itself, but reading
        /// FileCollection or HandlerCollection loads a set with default paging if it is still null.
        /// </summary>
        public IDocumentEntity[] Collect(PageHost host, string setName, bool Refresh) {
            switch (setName) {
                case "FileLibraryHandlers":
                    if ((host != null)) host.Source = FileCollection;
                    IDocumentEntity[] entitySupport = FileCollection.TakeItems();
                    if ((Page != null)) Page.Owner.UnsubscribeEvents();
                    return entitySupport;
                case "FileHandlers":
                    if ((host != null)) host.Source = HandlerCollection;
                    return (HandlerCollection.GetItems());
            }
            return new IDocumentEntity[0];
        }
        
        /// <summary>
        /// Same flow as Select, but it returns the set's pages rather than its items.
        /// </summary>
        public IPageSource[] Search(PageHost host, string setName, bool Refresh) {
            switch (setName) {
                case "FileLibraryHandlers":
                    if ((Page != null)) Page.Owner.SubscribeEvents();
                    if ((Refresh == true)) fileCollection = null;
                    this.LoadFiles(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null)) host.Source = FileCollection;
                    IPageSource[] entitySupport = FileCollection.GetPages();
                    if ((Page != null)) Page.Owner.UnsubscribeEvents();
                    return entitySupport;
                case "FileHandlers":
                    if ((Refresh == true)) HandlerCollection = null;
                    this.LoadHandlers(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null)) host.Source = HandlerCollection;
                    return (HandlerCollection.GetPages());
            }
            return new IPageSource[0];
        }
        
        /// <summary>
        /// Starts the load for Search. Lookup is the completion step that unsubscribes the owner's
        /// events for the file set.
        /// </summary>
        public System.IAsyncResult BeginSearch(PageHost host, string setName, bool Refresh, System.Windows.Threading.Dispatcher callbackDispatcher, System.AsyncCallback callback, object asyncState) {
            switch (setName) {
                case "FileLibraryHandlers":
                    if ((Page != null)) Page.Owner.SubscribeEvents();
                    if ((Refresh == true)) fileCollection = null;
                    return this.BeginLoadFiles(host.PageIndex, host.PageSize, Refresh, callbackDispatcher, callback, asyncState);
                case "FileHandlers":
                    if ((Refresh == true)) HandlerCollection = null;
                    return this.BeginLoadHandlers(host.PageIndex, host.PageSize, Refresh, callbackDispatcher, callback, asyncState);
            }
            return null;
        }
        
        /// <summary>
        /// The completion step for BeginSearch. It returns pages without reloading.
        /// </summary>
        public IPageSource[] Lookup(PageHost host, string setName, bool Refresh) {
            switch (setName) {
                case "FileLibraryHandlers":
                    if ((host != null)) host.Source = FileCollection;
                    IPageSource[] entitySupport = FileCollection.GetPages();
                    if ((Page != null)) Page.Owner.UnsubscribeEvents();
                    return entitySupport;
                case "FileHandlers":
                    if ((host != null)) host.Source = HandlerCollection;
                    return (HandlerCollection.GetPages());
            }
            return new IPageSource[0];
        }
        
        /// <summary>
        /// Same flow as Search, but it returns the filtered pages for files and the visible pages
        /// for handlers.
        /// </summary>
        public IPageSource[] Resolve(PageHost host, string setName, bool Refresh) {
            switch (setName) {
                case "FileLibraryHandlers":
                    if ((Page != null)) Page.Owner.SubscribeEvents();
                    if ((Refresh == true)) fileCollection = null;
                    this.LoadFiles(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null)) host.Source = FileCollection;
                    IPageSource[] entitySupport = FileCollection.GetFilteredPages();
                    if ((Page != null)) Page.Owner.UnsubscribeEvents();
                    return entitySupport;
                case "FileHandlers":
                    if ((Refresh == true)) HandlerCollection = null;
                    this.LoadHandlers(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null)) host.Source = HandlerCollection;
                    return (HandlerCollection.GetVisiblePages());
            }
            return new IPageSource[0];
        }
        
        /// <summary>
        /// Starts the load for Resolve. Find is the matching completion step.
        /// </summary>
        public System.IAsyncResult BeginResolve(PageHost host, string setName, bool Refresh, System.Windows.Threading.Dispatcher callbackDispatcher, System.AsyncCallback callback, object asyncState) {
            switch (setName) {
                case "FileLibraryHandlers":
                    if ((Page != null)) Page.Owner.SubscribeEvents();
                    if ((Refresh == true)) fileCollection = null;
                    return this.BeginLoadFiles(host.PageIndex, host.PageSize, Refresh, callbackDispatcher, callback, asyncState);
                case "FileHandlers":
                    if ((Refresh == true)) HandlerCollection = null;
                    return this.BeginLoadHandlers(host.PageIndex, host.PageSize, Refresh, callbackDispatcher, callback, asyncState);
            }
            return null;
        }
        
        /// <summary>
        /// The completion step for BeginResolve. It returns the filtered or visible pages without
        /// reloading.
        /// </summary>
        public IPageSource[] Find(PageHost host, string setName, bool Refresh) {
            switch (setName) {
                case "FileLibraryHandlers":
                    if ((host != null)) host.Source = FileCollection;
                    IPageSource[] entitySupport = FileCollection.GetFilteredPages();
                    if ((Page != null)) Page.Owner.UnsubscribeEvents();
                    return entitySupport;
                case "FileHandlers":
                    if ((host != null)) host.Source = HandlerCollection;
                    return (HandlerCollection.GetVisiblePages());
            }
            return new IPageSource[0];
        }
        
        /// <summary>
        /// Moves a set forward only if it reports a next page, passing CurrentPageIndex as the
        /// argument, and collects the resulting pages. It returns null if the move reports failure,
        /// an empty array if there is no next page or the name is unknown, and otherwise the pages.
        /// </summary>
        public IPageSource[] FindByName(string setName) {
            bool success = true;
            System.Collections.Generic.List<IPageSource> entityList;
            IPageSource tag;
            switch (setName) {
                case "FileLibraryHandlers":
                    entityList = new System.Collections.Generic.List<IPageSource>();
                    if (FileCollection.CanGoNext) {
                        // Each item in FilteredPages must be an ItemListModel2, or the typed
                        // foreach throws InvalidCastException.
                        FileCollection.MovePagesLocked(FileCollection.CurrentPageIndex, out success);
                        if (success) {
                            foreach (ItemListModel2 entity in FileCollection.FilteredPages) {
                                tag = entity;
                                entityList.Add(tag);
                            }
                        }
                    }
                    // success starts as true, so skipping the move because there is no next page
                    // gives an empty array rather than null.
                    if (!success) return null;
                    else return entityList.ToArray();
                case "FileHandlers":
                    entityList = new System.Collections.Generic.List<IPageSource>();
                    if (HandlerCollection.HasNextPage) {
                        HandlerCollection.ShiftPagesLocked(HandlerCollection.CurrentPageIndex, out success);
                        if (success) {
                            foreach (SortableItemList13 entity in HandlerCollection.PageItems) {
                                tag = entity;
                                entityList.Add(tag);
                            }
                        }
                    }
                    if (!success) return null;
                    else return entityList.ToArray();
            }
            return new IPageSource[0];
        }
        
        /// <summary>
        /// The backward counterpart of FindByName. It passes the negated current index, so page
        /// index 4 moves by -4.
        /// </summary>
        public IPageSource[] FindByPath(string setName) {
            bool success = true;
            System.Collections.Generic.List<IPageSource> entityList;
            IPageSource tag;
            switch (setName) {
                case "FileLibraryHandlers":
                    entityList = new System.Collections.Generic.List<IPageSource>();
                    if (FileCollection.CanGoPrevious) {
                        // Runs only when the set reports a previous page. Otherwise the empty list
                        // is returned.
                        FileCollection.MovePagesLocked((-FileCollection.CurrentPageIndex), out success);
                        if (success) {
                            foreach (ItemListModel2 entity in FileCollection.FilteredPages) {
                                tag = entity;
                                entityList.Add(tag);
                            }
                        }
                    }
                    if (!success) return null;
                    else return entityList.ToArray();
                case "FileHandlers":
                    entityList = new System.Collections.Generic.List<IPageSource>();
                    if (HandlerCollection.HasPreviousPage) {
                        HandlerCollection.ShiftPagesLocked((-HandlerCollection.CurrentPageIndex), out success);
                        if (success) {
                            foreach (SortableItemList13 entity in HandlerCollection.PageItems) {
                                tag = entity;
                                entityList.Add(tag);
                            }
                        }
                    }
                    if (!success) return null;
                    else return entityList.ToArray();
            }
            return new IPageSource[0];
        }
        
        /// <summary>
        /// Reading Entity can attach an entry through the provider. With no entry this throws. The
        /// flag is written on the entry directly, so NeedsReloadProperty keeps its previous value.
        /// </summary>
        public void Commit() {
            this.Entity.NeedsReload = true;
        }
        
        /// <summary>
        /// Written only by the NeedsReload setter. Its default is false.
        /// </summary>
        public static readonly System.Windows.DependencyProperty NeedsReloadProperty = System.Windows.DependencyProperty.Register("NeedsReload", typeof(bool), typeof(TreeItem), new System.Windows.UIPropertyMetadata(false));
        
        /// <summary>
        /// Backs IsSelected. Its default is false.
        /// </summary>
        public static readonly System.Windows.DependencyProperty IsSelectedProperty = System.Windows.DependencyProperty.Register("IsSelected", typeof(bool), typeof(TreeItem), new System.Windows.UIPropertyMetadata(false));
    }
}
#pragma warning restore 436
