/*
 * Wraps a file entity in a WPF dependency object so views can bind to its fields, and pages two
 * lazily built lists, items and libraries, that belong to it. Each entity field is held twice, on
 * the attached entity and in a dependency property: SetEntity copies entity to properties, entity
 * PropertyChanged events come back through UpdateFromEntity, and the changed callbacks of every
 * field but FileId write edits into the entity while IsDeferred is set, so the two paths do not
 * echo each other. Field access runs on the object's dispatcher thread, using a blocking
 * Dispatcher.Invoke when called from another thread. When no entity is held, reads look one up
 * again through the weakly held owner by the last cached FileId. The query methods choose a list
 * by filter name, and the Begin variants load on a worker thread and leave the final OnUnload and
 * result gathering to Collect, Lookup or Find.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    
    
    public partial class FileChangeRecord : global::System.Windows.DependencyObject, GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Read-only dependency property whose metadata default is "FileApplication". The key is
        /// protected and nothing in this class sets a value through it, so Identifier reads that
        /// default unless a derived type sets one.
        /// </summary>
        protected static readonly System.Windows.DependencyPropertyKey IdentifierProperty = System.Windows.DependencyProperty.RegisterReadOnly(
                "Identifier", 
                typeof(string), 
                typeof(FileChangeRecord), 
                new System.Windows.UIPropertyMetadata("FileApplication"));
        
        /// <summary>
        /// A read-only registration hands out only the key, so the read goes through the key's
        /// DependencyProperty half.
        /// </summary>
        public string Identifier {
            get {
                return ((string)(this.GetValue(IdentifierProperty.DependencyProperty)));
            }
        }
        
        /// <summary>
        /// Virtual, so derived records can show other text. ToString returns it too, so controls
        /// that show an item as plain text show this.
        /// </summary>
        public virtual string DisplayName {
            get {
                return this.FormatDisplayName(true);
            }
        }
        
        /// <summary>
        /// A null FileId becomes empty and surrounding spaces are trimmed, so "  report.txt " gives
        /// "FileID = report.txt" and a null FileId gives "FileID = ". Reading FileId may marshal to
        /// the dispatcher and may attach an entity, as that getter does.
        /// </summary>
        private string FormatDisplayName(bool detailed) {
            return string.Format(
                    "FileID = {0}", 
                    (this.FileId ?? string.Empty).Trim());
        }
        
        /// <summary>
        /// Fixed at false for every record of this class.
        /// </summary>
        public bool IsHidden {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// Weak references, so observers listed here are not kept alive by the record. Nothing in
        /// this class prunes entries whose Target has been collected.
        /// </summary>
        private global::System.Collections.Generic.List<System.WeakReference> observers = new global::System.Collections.Generic.List<System.WeakReference>();
        
        /// <summary>
        /// The setter ignores its value, so this always returns the list made at construction.
        /// Callers change it by adding to or removing from that list.
        /// </summary>
        public global::System.Collections.Generic.List<System.WeakReference> Observers {
            get {
                return this.observers;
            }
            set {
            }
        }
        
        /// <summary>
        /// Exposes the entity as its base type. The read goes through the Entity getter, so it may
        /// first reattach an entity found by the cached FileId.
        /// </summary>
        public GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase Record {
            get {
                return this.Entity;
            }
        }
        
        /// <summary>
        /// Null until OwnerReference is first set. It is weak so the record does not keep its
        /// owning data source alive.
        /// </summary>
        private global::System.WeakReference ownerWeakReference = null;
        
        /// <summary>
        /// Returns null before any owner is set and after the owner has been collected, which is
        /// why the entity lookups call FindByName through ?. on it. Setting null stores a weak
        /// reference whose Target is null, and that reads back as null.
        /// </summary>
        public AppInfoGrid.DataSource OwnerReference {
            get {
                return ((this.ownerWeakReference == null) 
                            ? null
                            : ((AppInfoGrid.DataSource)(this.ownerWeakReference.Target)));
            }
            set {
                this.ownerWeakReference = new System.WeakReference(value);
            }
        }
        
        /// <summary>
        /// Gives the same "FileID = ..." text as DisplayName to anything that formats the record as
        /// a string.
        /// </summary>
        public override string ToString() {
            return this.DisplayName;
        }
        
        /// <summary>
        /// The current session of the page this record is on, or null when no page is set. The
        /// query methods call OnLoad and OnUnload on that same session.
        /// </summary>
        public GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument Document {
            get {
                return ((this.page == null) 
                            ? null
                            : this.page.CurrentSession);
            }
        }

		/// <summary>
		/// Null until set through page. While it is null, the load methods use the default sizes 20
		/// and 50.
		/// </summary>
		private SortableItemList3 currentPage = null;

        /// <summary>
        /// Plain read and write of currentPage with no change notification. The load and query
        /// methods reach the session through it.
        /// </summary>
        public SortableItemList3 page {
            get {
                return this.currentPage;
            }
            set {
                this.currentPage = value;
            }
        }
        
        /// <summary>
        /// Backed by ModeProperty, whose default is ContentMode.Normal. It has no entity
        /// counterpart and is not cleared by SetEntity.
        /// </summary>
        public GarreLix.FileSystem.UI.FileSystemVShellDB.ContentMode Mode {
            get {
                return ((GarreLix.FileSystem.UI.FileSystemVShellDB.ContentMode)(this.GetValue(ModeProperty)));
            }
            set {
                this.SetValue(ModeProperty, value);
            }
        }
        
        /// <summary>
        /// Fixed at false for every record of this class.
        /// </summary>
        public bool IsPinned {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// Copies the FileId getter's result into the entity. When ReadFromEntity is on and an
        /// entity is attached, that getter returns the entity's own FileId, so the write leaves it
        /// unchanged. When it is off, the FileIdProperty value is written. An entity must be
        /// attached, since currentEntity is dereferenced directly.
        /// </summary>
        public void PushNameToEntity() {
            this.currentEntity.FileId = this.FileId;
        }
        
        /// <summary>
        /// Free slot for callers. Nothing in this class reads or writes it.
        /// </summary>
        public object Tag = null;
        
        /// <summary>
        /// Per-record flag. SetEntity resets it after each load or clear, and the field setters
        /// raise it when they change the entity.
        /// </summary>
        private bool isDirty = false;
        
        /// <summary>
        /// Shared by all records. Setting IsDirty to true sets it, while setting IsDirty to false
        /// leaves it alone, and so does SetEntity.
        /// </summary>
        public static bool AnyDirty = false;
        
        /// <summary>
        /// Example: record A sets IsDirty to true, then record B sets its own IsDirty to false. A
        /// reads true, B reads false, and AnyDirty stays true.
        /// </summary>
        public bool IsDirty {
            get {
                return this.isDirty;
            }
            set {
                this.isDirty = value;
                if (value) AnyDirty = true;
            }
        }
        
        /// <summary>
        /// Forwards to the entity. With no entity it reads true and ignores writes. Reading
        /// this.Entity may first reattach an entity through the owner lookup.
        /// </summary>
        public bool ShowFiles {
            get {
                return ((this.Entity == null)
                            ? true
                            : this.Entity.ShowFiles);
            }
            set {
                if ((this.Entity != null)) this.Entity.ShowFiles = value;
            }
        }
        
        /// <summary>
        /// Chooses where the field getters read: with it on, they return the entity's value; with
        /// it off, they return the dependency property value. It reads true when there is no
        /// entity, and Create(false) turns it off on the new entity.
        /// </summary>
        public bool ReadFromEntity {
            get {
                return ((this.Entity == null)
                            ? true
                            : this.Entity.ReadFromEntity);
            }
            set {
                if ((this.Entity != null)) this.Entity.ReadFromEntity = value;
            }
        }
        
        /// <summary>
        /// The handler attached to the held entity's PropertyChanged. It is built once in the
        /// constructor and used by the Entity setter for both += and -=.
        /// </summary>
        private global::System.ComponentModel.PropertyChangedEventHandler _delChanged = null;
        
        /// <summary>
        /// The attached entity, always an ApplicationRecordAlt or null. The field setters,
        /// NeedsRefresh and PushNameToEntity read this field directly and skip the lookup the
        /// Entity getter performs.
        /// </summary>
        private GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecordAlt currentEntity = null;
        
        /// <summary>
        /// Plain dependency property with a false default. It has no entity counterpart and nothing
        /// in this class sets it.
        /// </summary>
        public static readonly global::System.Windows.DependencyProperty IsBusyProperty = global::System.Windows.DependencyProperty.Register("IsBusy", typeof(bool), typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileChangeRecord), new global::System.Windows.UIPropertyMetadata(false));
        
        /// <summary>
        /// Reads and writes only the dependency property, so setting it raises the usual binding
        /// change and nothing else.
        /// </summary>
        public bool IsBusy {
            get {
                return ((bool)(this.GetValue(IsBusyProperty)));
            }
            set {
                this.SetValue(IsBusyProperty, value);
            }
        }
        
        /// <summary>
        /// Registered without a changed callback, so setting it only updates bindings. The
        /// NeedsRefresh setter keeps it in step with the entity.
        /// </summary>
        public static readonly global::System.Windows.DependencyProperty NeedsRefreshProperty = global::System.Windows.DependencyProperty.Register("NeedsRefresh", typeof(bool), typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileChangeRecord), new global::System.Windows.UIPropertyMetadata(false));
        
        /// <summary>
        /// The getter reads the entity, not NeedsRefreshProperty. The setter writes the entity
        /// first and then the dependency property, so bindings see the change. Both need an
        /// attached entity. Commit writes the entity flag directly, which does not update
        /// NeedsRefreshProperty.
        /// </summary>
        public bool NeedsRefresh {
            get {
                return this.currentEntity.NeedsRefresh;
            }
            set {
                this.currentEntity.NeedsRefresh = value;
                this.SetValue(NeedsRefreshProperty, value);
            }
        }
        
        /// <summary>
        /// True only while SetEntity clears the dependency properties. Each ClearValue fires that
        /// property's changed callback, which reads Entity, and this flag stops the Entity getter
        /// from looking up the old entity by cachedFileId in the middle of the clear.
        /// </summary>
        private bool isClearing = false;
        
        /// <summary>
        /// The last FileId copied from an entity by SetEntity or UpdateFromEntity. Clearing the
        /// entity does not reset it, so a later read can find and reattach a record with the same
        /// FileId through OwnerReference.FindByName.
        /// </summary>
        private string cachedFileId = null;
        
        /// <summary>
        /// Every constructor passes through here, so _delChanged is always ready before an entity
        /// is attached.
        /// </summary>
        public FileChangeRecord() {
            this._delChanged = new global::System.ComponentModel.PropertyChangedEventHandler(this.OnEntityPropertyChanged);
        }
        
        /// <summary>
        /// Goes through the Entity setter, so only an ApplicationRecordAlt is attached and loaded.
        /// For null the setter sees the same reference as the empty field and returns, so all
        /// properties keep their defaults.
        /// </summary>
        public FileChangeRecord(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord15 entity) : this() {
            this.Entity = entity;
        }
        
        /// <summary>
        /// The getter reattaches lazily. When no entity is held and no clear is running, it asks
        /// the owner for a record by cachedFileId, and on a hit it goes through the setter so the
        /// handler is hooked and the properties are loaded. A found record that is not an
        /// ApplicationRecordAlt is ignored by the setter, so the getter still returns null.
        /// </summary>
        public virtual GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord15 Entity {
            get {
                if (((this.currentEntity == null) && !(this.isClearing))) {
                    GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord15 found = this.OwnerReference?.FindByName(this.cachedFileId);
                    if ((found != null)) this.Entity = found;
                }
                return this.currentEntity;
            }
            set {
                // Setting the held instance again does nothing, so the properties are not reloaded
                // and the handler is not hooked twice.
                if (object.ReferenceEquals(value, this.currentEntity)) return;
                // Unhooks the old entity only when it is about to be replaced or cleared. For a
                // value of any other type, the old entity stays attached and hooked.
                if ((this.currentEntity != null) && (value == null || value is GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecordAlt)) this.currentEntity.PropertyChanged -= this._delChanged;
                // Only ApplicationRecordAlt values are attached. Null detaches the record through
                // SetEntity, and any other value never reaches it.
                if ((value is GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecordAlt)) {
                    this.currentEntity = (value as GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecordAlt);
                    // Hooked before loading, so changes the entity raises from here on reach
                    // OnEntityPropertyChanged.
                    if ((this.currentEntity != null)) this.currentEntity.PropertyChanged += this._delChanged;
                    // Loads the entity's fields into the dependency properties and resets the
                    // record's dirty flag.
                    this.SetEntity(this.currentEntity);
                }
                else if ((value == null)) this.SetEntity(null);
            }
        }
        
        /// <summary>
        /// Copies every entity field onto its dependency property, or clears them all when value is
        /// null, and then resets the dirty flag. Each SetValue fires the field's changed callback,
        /// which writes the same value back through the matching setter. That setter compares
        /// first, so loading never marks the record dirty.
        /// </summary>
        protected virtual void SetEntity(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord15 value) {
            // Assigns the field again, so a direct call from a derived type also attaches. A
            // direct call does not hook PropertyChanged, though; only the Entity setter does. An
            // argument of any other type becomes null here and takes the clearing branch.
            this.currentEntity = (value as GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecordAlt);
            if ((this.currentEntity != null)) {
                // All copies run in one delegate so they happen on the dispatcher thread, which
                // owns this dependency object.
                System.Threading.SendOrPostCallback methodCaller = delegate (object v) {
                    // FileIdProperty has no changed callback, so this write updates only the
                    // property and never reaches the entity.
                    this.SetValue(FileIdProperty, this.currentEntity.FileId);
                    // Kept so the record can find its entity again by FileId after it is cleared.
                    cachedFileId = this.currentEntity.FileId;
                    this.SetValue(FilePathProperty, this.currentEntity.FilePath);
                    this.SetValue(FolderNameProperty, this.currentEntity.FolderName);
                    this.SetValue(OwnerProperty, this.currentEntity.Owner);
                    this.SetValue(ExtensionProperty, this.currentEntity.Extension);
                    this.SetValue(CreatedProperty, this.currentEntity.Created);
                    this.SetValue(CommentProperty, this.currentEntity.Comment);
                    this.SetValue(HashProperty, this.currentEntity.Hash);
                    this.SetValue(LocationProperty, this.currentEntity.Location);
                };
                // Dispatcher.Invoke blocks until the delegate has run on the dispatcher thread, so
                // IsDirty is reset below only after every field is loaded. Background priority
                // lets pending input and render work run first.
                if (!(this.Dispatcher.CheckAccess())) {
                    this.Dispatcher.Invoke(
                            methodCaller, 
                            global::System.Windows.Threading.DispatcherPriority.Background, 
                            new object[] {
                                    null});
                }
                else {
                    methodCaller(null);
                }
            }
            else {
                // Clearing returns each property to its null default. Each clear that removes a
                // value fires that property's changed callback, which finds Entity null and
                // returns.
                System.Threading.SendOrPostCallback methodCaller0 = delegate (object v) {
                    // Set inside the delegate, so the flag is raised on the same thread that runs
                    // the callbacks.
                    this.isClearing = true;
                    this.ClearValue(FileIdProperty);
                    this.ClearValue(FilePathProperty);
                    this.ClearValue(FolderNameProperty);
                    this.ClearValue(OwnerProperty);
                    this.ClearValue(ExtensionProperty);
                    this.ClearValue(CreatedProperty);
                    this.ClearValue(CommentProperty);
                    this.ClearValue(HashProperty);
                    this.ClearValue(LocationProperty);
                    // Lowered once every property is cleared, so the Entity getter can look up by
                    // cachedFileId again.
                    this.isClearing = false;
                };
                if (!(this.Dispatcher.CheckAccess())) {
                    this.Dispatcher.Invoke(
                            methodCaller0, 
                            global::System.Windows.Threading.DispatcherPriority.Background, 
                            new object[] {
                                    null});
                }
                else {
                    methodCaller0(null);
                }
            }
            // Runs after either branch on the calling thread, so a freshly loaded or cleared
            // record starts clean.
            this.IsDirty = false;
            // AnyDirty is static and shared by every record, so it is left as is because other
            // records may have raised it.
        }
        
        /// <summary>
        /// Backing delegate for PropertyChanging. It is changed only by the compare-and-swap loops
        /// below.
        /// </summary>
        private global::System.ComponentModel.PropertyChangingEventHandler propertyChanging = null;
        
        /// <summary>
        /// Backing delegate for PropertyChanged, read by RaisePropertyChanged and by the code that
        /// passes entity events on.
        /// </summary>
        private global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = null;
        
        /// <summary>
        /// Handlers are added and removed without a lock. Each pass combines with the value it
        /// read, and CompareExchange stores the result only if the field still holds that value. If
        /// another thread got in between, handler differs from handler2 and the loop retries with
        /// the fresh value.
        /// </summary>
        public virtual event System.ComponentModel.PropertyChangingEventHandler PropertyChanging {
            add {
                global::System.ComponentModel.PropertyChangingEventHandler handler2;
                global::System.ComponentModel.PropertyChangingEventHandler handler = this.propertyChanging;
                do {
                    handler2 = handler;
                    global::System.ComponentModel.PropertyChangingEventHandler handler3 = ((global::System.ComponentModel.PropertyChangingEventHandler)(global::System.Delegate.Combine(handler2, value)));
                    // Example: thread A reads H1 and builds H1+a while thread B stores H1+b. A's
                    // CompareExchange returns H1+b, which is not H1, so A loops and builds H1+b+a.
                    handler = global::System.Threading.Interlocked.CompareExchange(ref this.propertyChanging, handler3, handler2);
                }
                while ((handler != handler2));
            }
            // Delegate.Remove drops the last matching entry. Removing a handler that is not there
            // leaves the list unchanged, and the loop ends after one pass.
            remove {
                global::System.ComponentModel.PropertyChangingEventHandler handler2;
                global::System.ComponentModel.PropertyChangingEventHandler handler = this.propertyChanging;
                do {
                    handler2 = handler;
                    global::System.ComponentModel.PropertyChangingEventHandler handler3 = ((global::System.ComponentModel.PropertyChangingEventHandler)(global::System.Delegate.Remove(handler2, value)));
                    handler = global::System.Threading.Interlocked.CompareExchange(ref this.propertyChanging, handler3, handler2);
                }
                while ((handler != handler2));
            }
        }
        
        /// <summary>
        /// Same lock-free scheme as PropertyChanging. RaisePropertyChanged sends this record as the
        /// sender, while OnEntityPropertyChanged and UpdateFromEntity pass entity events on with
        /// the entity as the sender.
        /// </summary>
        public virtual event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                global::System.ComponentModel.PropertyChangedEventHandler handler2;
                global::System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChanged;
                do {
                    handler2 = handler;
                    global::System.ComponentModel.PropertyChangedEventHandler handler3 = ((global::System.ComponentModel.PropertyChangedEventHandler)(global::System.Delegate.Combine(handler2, value)));
                    handler = global::System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, handler3, handler2);
                }
                while ((handler != handler2));
            }
            remove {
                global::System.ComponentModel.PropertyChangedEventHandler handler2;
                global::System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChanged;
                do {
                    handler2 = handler;
                    global::System.ComponentModel.PropertyChangedEventHandler handler3 = ((global::System.ComponentModel.PropertyChangedEventHandler)(global::System.Delegate.Remove(handler2, value)));
                    handler = global::System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, handler3, handler2);
                }
                while ((handler != handler2));
            }
        }
        
        /// <summary>
        /// Sends the shared args with an empty name, so listeners learn that a change is coming but
        /// not for which property. Nothing in this class calls it.
        /// </summary>
        protected virtual void RaisePropertyChanging() {
            if ((this.propertyChanging != null)) this.propertyChanging(this, emptyChangingArgs);
        }
        
        /// <summary>
        /// One instance serves all records, because the args carry only the empty name and no
        /// per-call state.
        /// </summary>
        private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingArgs = new global::System.ComponentModel.PropertyChangingEventArgs(string.Empty);
        
        /// <summary>
        /// Builds new args on each call, with this record as the sender.
        /// </summary>
        protected virtual void RaisePropertyChanged(string propertyName) {
            if ((this.propertyChanged != null)) this.propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        
        /// <summary>
        /// Expects the sender to be a FileRecord15. While IsDeferred is set, the change came from
        /// one of this record's changed callbacks writing into the entity, so the event is only
        /// passed on and the property, which already holds the value, is not written again.
        /// </summary>
        private void OnEntityPropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e) {
            GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord15 source = (sender as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord15);
            if (source.IsDeferred) {
                if ((this.propertyChanged != null)) this.propertyChanged(sender, e);
                return;
            }
            // A change from anywhere else is mirrored into the matching dependency property.
            this.UpdateFromEntity(source, e);
        }
        
        /// <summary>
        /// Runs on the dispatcher thread. Example: the entity's Owner goes from "a" to "b" while
        /// the property still holds "a", so SetValue stores "b". OwnerProperty's callback then sets
        /// IsDeferred and calls the Owner setter, which finds the entity already at "b" and leaves
        /// IsDirty alone.
        /// </summary>
        protected virtual void UpdateFromEntity(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord15 source, global::System.ComponentModel.PropertyChangedEventArgs e) {
            System.Threading.SendOrPostCallback methodCaller = delegate (object v) {
                // A name not listed here, including a null name, falls to default and is only
                // passed on.
                switch (e.PropertyName) {
                    // FileId also updates cachedFileId, so a later reattach looks for the new
                    // FileId.
                    case "FileId":
                        if (((string)(this.GetValue(FileIdProperty)) != this.currentEntity.FileId)) {
                            this.SetValue(FileIdProperty, this.currentEntity.FileId);
                            cachedFileId = this.currentEntity.FileId;
                        }
                        break;
                    case "FilePath":
                        if (((string)(this.GetValue(FilePathProperty)) != this.currentEntity.FilePath)) {
                            this.SetValue(FilePathProperty, this.currentEntity.FilePath);
                        }
                        break;
                    case "FolderName":
                        if (((string)(this.GetValue(FolderNameProperty)) != this.currentEntity.FolderName)) {
                            this.SetValue(FolderNameProperty, this.currentEntity.FolderName);
                        }
                        break;
                    case "Owner":
                        if (((string)(this.GetValue(OwnerProperty)) != this.currentEntity.Owner)) {
                            this.SetValue(OwnerProperty, this.currentEntity.Owner);
                        }
                        break;
                    case "Extension":
                        if (((string)(this.GetValue(ExtensionProperty)) != this.currentEntity.Extension)) {
                            this.SetValue(ExtensionProperty, this.currentEntity.Extension);
                        }
                        break;
                    case "Created":
                        if (((string)(this.GetValue(CreatedProperty)) != this.currentEntity.Created)) {
                            this.SetValue(CreatedProperty, this.currentEntity.Created);
                        }
                        break;
                    case "Comment":
                        if (((string)(this.GetValue(CommentProperty)) != this.currentEntity.Comment)) {
                            this.SetValue(CommentProperty, this.currentEntity.Comment);
                        }
                        break;
                    case "Hash":
                        if (((string)(this.GetValue(HashProperty)) != this.currentEntity.Hash)) {
                            this.SetValue(HashProperty, this.currentEntity.Hash);
                        }
                        break;
                    case "Location":
                        if (((string)(this.GetValue(LocationProperty)) != this.currentEntity.Location)) {
                            this.SetValue(LocationProperty, this.currentEntity.Location);
                        }
                        break;
                    default:
                        break;
                }
                // Passed on after the switch for every name, with the entity as the sender.
                if ((this.propertyChanged != null)) this.propertyChanged(source, e);
            };
            // Invoke is synchronous, so the entity's change handler returns only after the
            // property is updated and the event has been passed on.
            if (!(this.Dispatcher.CheckAccess())) {
                this.Dispatcher.Invoke(
                        methodCaller, 
                        global::System.Windows.Threading.DispatcherPriority.Background, 
                        new object[] {
                                null});
            }
            else {
                methodCaller(null);
            }
        }
        
        /// <summary>
        /// Registered without a changed callback, unlike the other entity fields, so values set
        /// here stay in the property and are not written to the entity.
        /// </summary>
        public static readonly global::System.Windows.DependencyProperty FileIdProperty = global::System.Windows.DependencyProperty.Register("FileId", typeof(string), typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileChangeRecord), new global::System.Windows.UIPropertyMetadata(null));
        
        /// <summary>
        /// Same as Create(false): a new record holding a fresh entity.
        /// </summary>
        public static FileChangeRecord Create() {
            return GarreLix.FileSystem.UI.FileSystemVShellDB.FileChangeRecord.Create(false);
        }
        
        /// <summary>
        /// With withoutEntity false, the record gets a new empty ApplicationRecordAlt, but only
        /// while FileSystemSyncView.IsInitialized is false; otherwise it throws an Exception with
        /// an empty message. With withoutEntity true, the record has no entity and reads true for
        /// ShowFiles and ReadFromEntity.
        /// </summary>
        public static FileChangeRecord Create(bool withoutEntity) {
            GarreLix.FileSystem.UI.FileSystemVShellDB.FileChangeRecord record = null;
            if (!(withoutEntity)) {
                if (!(FileSystemSyncView.IsInitialized)) record = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileChangeRecord(new GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecordAlt());
                else throw new System.Exception("");
                // These setters write the entity's flags, so the field getters of the new record
                // read the dependency properties rather than the entity.
                record.ShowFiles = false;
                record.ReadFromEntity = false;
            }
            else record = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileChangeRecord();
            if ((record != null)) {
                // Every new record starts dirty, which also raises the shared AnyDirty.
                record.IsDirty = true;
            }
            return record;
        }
        
        /// <summary>
        /// Empty hooks in this class. Derived records override OnActivated and OnDeactivated.
        /// </summary>
        public virtual void OnActivated() {
        }
        
        public virtual void OnDeactivated() {
        }
        
        /// <summary>
        /// With ReadFromEntity on, a missing entity is first looked up by cachedFileId and the
        /// entity's value is returned. With it off, or when no entity is found, the dependency
        /// property value is returned. The whole read runs on the dispatcher thread.
        /// </summary>
        public string FileId {
            get {
                System.Windows.Threading.DispatcherOperationCallback methodCaller = v => {
                    // Reading ReadFromEntity goes through Entity, whose getter may already have
                    // reattached an entity before the check below.
                    if (this.ReadFromEntity) {
                        if ((this.currentEntity == null)) {
                            GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord15 found = this.OwnerReference?.FindByName(this.cachedFileId);
                            if ((found != null)) this.Entity = found;
                        }
                        if ((this.currentEntity != null)) return this.currentEntity.FileId;
                    }
                    // Null until something is loaded, since FileIdProperty defaults to null.
                    return ((string)(this.GetValue(FileIdProperty)));
                };
                // The read returns a value, so it uses a DispatcherOperationCallback. Invoke hands
                // back that object, which is cast to string.
                if (!(this.Dispatcher.CheckAccess())) {
                    return ((string)(this.Dispatcher.Invoke(
                            methodCaller, 
                            global::System.Windows.Threading.DispatcherPriority.Background, 
                            new object[] {
                                    null})));
                }
                else {
                    return ((string)(methodCaller(null)));
                }
            }
            // Ignores the value. FileId changes reach this record only from the entity, through
            // SetEntity or UpdateFromEntity.
            set {
            }
        }
        
        /// <summary>
        /// Fires on every change of the value, whether it comes from a binding, SetEntity,
        /// UpdateFromEntity or a clear. The entity is marked deferred while the new value is
        /// written through FilePath, so the entity's PropertyChanged is only passed on by
        /// OnEntityPropertyChanged and does not loop back into SetValue. With no entity, the edit
        /// stays in the property alone.
        /// </summary>
        public static readonly global::System.Windows.DependencyProperty FilePathProperty = global::System.Windows.DependencyProperty.Register("FilePath", typeof(string), typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileChangeRecord), new global::System.Windows.UIPropertyMetadata(null, new global::System.Windows.PropertyChangedCallback((System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e) => {
            GarreLix.FileSystem.UI.FileSystemVShellDB.FileChangeRecord record = (obj as GarreLix.FileSystem.UI.FileSystemVShellDB.FileChangeRecord);
            // record.Entity is the getter, so this may reattach an entity by cachedFileId before
            // the check. During a clear, isClearing prevents that.
            if ((record.Entity == null)) return;
            ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(record.Entity)).IsDeferred = true;
            // Example: a binding changes the path from "old" to "new" while the entity still holds
            // "old". The setter writes "new" to the entity and raises IsDirty and AnyDirty.
            record.FilePath = ((string)(e.NewValue));
            // Cleared after the setter returns, so entity events raised later are mirrored into
            // the properties again.
            record.Entity.IsDeferred = false;
        })));
        
        /// <summary>
        /// Same read rule as FileId: the entity's value when ReadFromEntity is on and an entity is
        /// attached or found, and the property value otherwise.
        /// </summary>
        public string FilePath {
            get {
                System.Windows.Threading.DispatcherOperationCallback methodCaller = v => {
                    if (this.ReadFromEntity) {
                        if ((this.currentEntity == null)) {
                            GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord15 found = this.OwnerReference?.FindByName(this.cachedFileId);
                            if ((found != null)) this.Entity = found;
                        }
                        if ((this.currentEntity != null)) return this.currentEntity.FilePath;
                    }
                    return ((string)(this.GetValue(FilePathProperty)));
                };
                if (!(this.Dispatcher.CheckAccess())) {
                    return ((string)(this.Dispatcher.Invoke(
                            methodCaller, 
                            global::System.Windows.Threading.DispatcherPriority.Background, 
                            new object[] {
                                    null})));
                }
                else {
                    return ((string)(methodCaller(null)));
                }
            }
            // Needs an attached entity, since currentEntity is used without a null check. Only a
            // real change writes the entity and marks this record and AnyDirty dirty.
            set {
                System.Threading.SendOrPostCallback methodCaller = delegate (object v) {
                    if ((this.currentEntity.FilePath != value)) {
                        this.currentEntity.FilePath = value;
                        this.IsDirty = true;
                        FileChangeRecord.AnyDirty = true;
                    }
                };
                // Off the UI thread, the value also goes into Invoke's argument array. The
                // delegate uses the captured value, so both paths write the same string.
                if (!(this.Dispatcher.CheckAccess())) {
                    this.Dispatcher.Invoke(
                            methodCaller, 
                            global::System.Windows.Threading.DispatcherPriority.Background, 
                            new object[] {
                                    value});
                }
                else {
                    methodCaller(value);
                }
            }
        }
        
        /// <summary>
        /// Same write-back scheme as FilePathProperty: the entity is deferred while the FolderName
        /// setter copies the new value in, so the entity's echo is passed on and not mirrored back.
        /// </summary>
        public static readonly global::System.Windows.DependencyProperty FolderNameProperty = global::System.Windows.DependencyProperty.Register("FolderName", typeof(string), typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileChangeRecord), new global::System.Windows.UIPropertyMetadata(null, new global::System.Windows.PropertyChangedCallback((System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e) => {
            GarreLix.FileSystem.UI.FileSystemVShellDB.FileChangeRecord record = (obj as GarreLix.FileSystem.UI.FileSystemVShellDB.FileChangeRecord);
            if ((record.Entity == null)) return;
            ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(record.Entity)).IsDeferred = true;
            record.FolderName = ((string)(e.NewValue));
            record.Entity.IsDeferred = false;
        })));
        
        /// <summary>
        /// Same read rule as FileId, applied to the entity's FolderName.
        /// </summary>
        public string FolderName {
            get {
                System.Windows.Threading.DispatcherOperationCallback methodCaller = v => {
                    if (this.ReadFromEntity) {
                        if ((this.currentEntity == null)) {
                            GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord15 found = this.OwnerReference?.FindByName(this.cachedFileId);
                            if ((found != null)) this.Entity = found;
                        }
                        if ((this.currentEntity != null)) return this.currentEntity.FolderName;
                    }
                    return ((string)(this.GetValue(FolderNameProperty)));
                };
                if (!(this.Dispatcher.CheckAccess())) {
                    return ((string)(this.Dispatcher.Invoke(
                            methodCaller, 
                            global::System.Windows.Threading.DispatcherPriority.Background, 
                            new object[] {
                                    null})));
                }
                else {
                    return ((string)(methodCaller(null)));
                }
            }
            // Example: with the entity at "Docs", setting "Docs" does nothing. Setting "Work"
            // writes the entity, and any PropertyChanged it raises then reaches UpdateFromEntity
            // with IsDeferred off. That copies "Work" into FolderNameProperty, whose callback
            // calls this setter again and finds the values equal.
            set {
                System.Threading.SendOrPostCallback methodCaller = delegate (object v) {
                    if ((this.currentEntity.FolderName != value)) {
                        this.currentEntity.FolderName = value;
                        this.IsDirty = true;
                        FileChangeRecord.AnyDirty = true;
                    }
                };
                if (!(this.Dispatcher.CheckAccess())) {
                    this.Dispatcher.Invoke(
                            methodCaller, 
                            global::System.Windows.Threading.DispatcherPriority.Background, 
                            new object[] {
                                    value});
                }
                else {
                    methodCaller(value);
                }
            }
        }
        
        /// <summary>
        /// Same write-back scheme as FilePathProperty, for Owner. This is the property
        /// UpdateFromEntity's example traces.
        /// </summary>
        public static readonly global::System.Windows.DependencyProperty OwnerProperty = global::System.Windows.DependencyProperty.Register("Owner", typeof(string), typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileChangeRecord), new global::System.Windows.UIPropertyMetadata(null, new global::System.Windows.PropertyChangedCallback((System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e) => {
            GarreLix.FileSystem.UI.FileSystemVShellDB.FileChangeRecord record = (obj as GarreLix.FileSystem.UI.FileSystemVShellDB.FileChangeRecord);
            if ((record.Entity == null)) return;
            ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(record.Entity)).IsDeferred = true;
            record.Owner = ((string)(e.NewValue));
            record.Entity.IsDeferred = false;
        })));
        
        /// <summary>
        /// Same read rule as FileId, applied to the entity's Owner.
        /// </summary>
        public string Owner {
            get {
                System.Windows.Threading.DispatcherOperationCallback methodCaller = v => {
                    if (this.ReadFromEntity) {
                        if ((this.currentEntity == null)) {
                            GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord15 found = this.OwnerReference?.FindByName(this.cachedFileId);
                            if ((found != null)) this.Entity = found;
                        }
                        if ((this.currentEntity != null)) return this.currentEntity.Owner;
                    }
                    return ((string)(this.GetValue(OwnerProperty)));
                };
                if (!(this.Dispatcher.CheckAccess())) {
                    return ((string)(this.Dispatcher.Invoke(
                            methodCaller, 
                            global::System.Windows.Threading.DispatcherPriority.Background, 
                            new object[] {
                                    null})));
                }
                else {
                    return ((string)(methodCaller(null)));
                }
            }
            // Needs an attached entity. Writing the value already held changes nothing and leaves
            // IsDirty untouched.
            set {
                System.Threading.SendOrPostCallback methodCaller = delegate (object v) {
                    if ((this.currentEntity.Owner != value)) {
                        this.currentEntity.Owner = value;
                        this.IsDirty = true;
                        FileChangeRecord.AnyDirty = true;
                    }
                };
                if (!(this.Dispatcher.CheckAccess())) {
                    this.Dispatcher.Invoke(
                            methodCaller, 
                            global::System.Windows.Threading.DispatcherPriority.Background, 
                            new object[] {
                                    value});
                }
                else {
                    methodCaller(value);
                }
            }
        }
        
        /// <summary>
        /// Same write-back scheme as FilePathProperty, for Extension.
        /// </summary>
        public static readonly global::System.Windows.DependencyProperty ExtensionProperty = global::System.Windows.DependencyProperty.Register("Extension", typeof(string), typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileChangeRecord), new global::System.Windows.UIPropertyMetadata(null, new global::System.Windows.PropertyChangedCallback((System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e) => {
            GarreLix.FileSystem.UI.FileSystemVShellDB.FileChangeRecord record = (obj as GarreLix.FileSystem.UI.FileSystemVShellDB.FileChangeRecord);
            if ((record.Entity == null)) return;
            ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(record.Entity)).IsDeferred = true;
            record.Extension = ((string)(e.NewValue));
            record.Entity.IsDeferred = false;
        })));
        
        /// <summary>
        /// Same read rule as FileId, applied to the entity's Extension.
        /// </summary>
        public string Extension {
            get {
                System.Windows.Threading.DispatcherOperationCallback methodCaller = v => {
                    if (this.ReadFromEntity) {
                        if ((this.currentEntity == null)) {
                            GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord15 found = this.OwnerReference?.FindByName(this.cachedFileId);
                            if ((found != null)) this.Entity = found;
                        }
                        if ((this.currentEntity != null)) return this.currentEntity.Extension;
                    }
                    return ((string)(this.GetValue(ExtensionProperty)));
                };
                if (!(this.Dispatcher.CheckAccess())) {
                    return ((string)(this.Dispatcher.Invoke(
                            methodCaller, 
                            global::System.Windows.Threading.DispatcherPriority.Background, 
                            new object[] {
                                    null})));
                }
                else {
                    return ((string)(methodCaller(null)));
                }
            }
            // Needs an attached entity. Only a value that differs from the entity's is written and
            // marks the record dirty.
            set {
                System.Threading.SendOrPostCallback methodCaller = delegate (object v) {
                    if ((this.currentEntity.Extension != value)) {
                        this.currentEntity.Extension = value;
                        this.IsDirty = true;
                        FileChangeRecord.AnyDirty = true;
                    }
                };
                if (!(this.Dispatcher.CheckAccess())) {
                    this.Dispatcher.Invoke(
                            methodCaller, 
                            global::System.Windows.Threading.DispatcherPriority.Background, 
                            new object[] {
                                    value});
                }
                else {
                    methodCaller(value);
                }
            }
        }
        
        /// <summary>
        /// Registered as a string like the other fields. UpdateFromEntity and the setter compare it
        /// as a string, so the entity holds Created as text too.
        /// </summary>
        public static readonly global::System.Windows.DependencyProperty CreatedProperty = global::System.Windows.DependencyProperty.Register("Created", typeof(string), typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileChangeRecord), new global::System.Windows.UIPropertyMetadata(null, new global::System.Windows.PropertyChangedCallback((System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e) => {
            GarreLix.FileSystem.UI.FileSystemVShellDB.FileChangeRecord record = (obj as GarreLix.FileSystem.UI.FileSystemVShellDB.FileChangeRecord);
            if ((record.Entity == null)) return;
            ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(record.Entity)).IsDeferred = true;
            record.Created = ((string)(e.NewValue));
            record.Entity.IsDeferred = false;
        })));
        
        /// <summary>
        /// Same read rule as FileId. With ReadFromEntity off, it returns the last text loaded or
        /// edited in the property.
        /// </summary>
        public string Created {
            get {
                System.Windows.Threading.DispatcherOperationCallback methodCaller = v => {
                    if (this.ReadFromEntity) {
                        if ((this.currentEntity == null)) {
                            GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord15 found = this.OwnerReference?.FindByName(this.cachedFileId);
                            if ((found != null)) this.Entity = found;
                        }
                        if ((this.currentEntity != null)) return this.currentEntity.Created;
                    }
                    return ((string)(this.GetValue(CreatedProperty)));
                };
                if (!(this.Dispatcher.CheckAccess())) {
                    return ((string)(this.Dispatcher.Invoke(
                            methodCaller, 
                            global::System.Windows.Threading.DispatcherPriority.Background, 
                            new object[] {
                                    null})));
                }
                else {
                    return ((string)(methodCaller(null)));
                }
            }
            // Needs an attached entity. String comparison decides dirtiness, so a differently
            // formatted text for the same moment still counts as a change.
            set {
                System.Threading.SendOrPostCallback methodCaller = delegate (object v) {
                    if ((this.currentEntity.Created != value)) {
                        this.currentEntity.Created = value;
                        this.IsDirty = true;
                        FileChangeRecord.AnyDirty = true;
                    }
                };
                if (!(this.Dispatcher.CheckAccess())) {
                    this.Dispatcher.Invoke(
                            methodCaller, 
                            global::System.Windows.Threading.DispatcherPriority.Background, 
                            new object[] {
                                    value});
                }
                else {
                    methodCaller(value);
                }
            }
        }
        
        /// <summary>
        /// Same write-back scheme as FilePathProperty, for Comment.
        /// </summary>
        public static readonly global::System.Windows.DependencyProperty CommentProperty = global::System.Windows.DependencyProperty.Register("Comment", typeof(string), typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileChangeRecord), new global::System.Windows.UIPropertyMetadata(null, new global::System.Windows.PropertyChangedCallback((System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e) => {
            GarreLix.FileSystem.UI.FileSystemVShellDB.FileChangeRecord record = (obj as GarreLix.FileSystem.UI.FileSystemVShellDB.FileChangeRecord);
            if ((record.Entity == null)) return;
            ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(record.Entity)).IsDeferred = true;
            record.Comment = ((string)(e.NewValue));
            record.Entity.IsDeferred = false;
        })));
        
        /// <summary>
        /// Same read rule as FileId, applied to the entity's Comment.
        /// </summary>
        public string Comment {
            get {
                System.Windows.Threading.DispatcherOperationCallback methodCaller = v => {
                    if (this.ReadFromEntity) {
                        if ((this.currentEntity == null)) {
                            GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord15 found = this.OwnerReference?.FindByName(this.cachedFileId);
                            if ((found != null)) this.Entity = found;
                        }
                        if ((this.currentEntity != null)) return this.currentEntity.Comment;
                    }
                    return ((string)(this.GetValue(CommentProperty)));
                };
                if (!(this.Dispatcher.CheckAccess())) {
                    return ((string)(this.Dispatcher.Invoke(
                            methodCaller, 
                            global::System.Windows.Threading.DispatcherPriority.Background, 
                            new object[] {
                                    null})));
                }
                else {
                    return ((string)(methodCaller(null)));
                }
            }
            // Needs an attached entity. Setting null when the entity already holds null changes
            // nothing.
            set {
                System.Threading.SendOrPostCallback methodCaller = delegate (object v) {
                    if ((this.currentEntity.Comment != value)) {
                        this.currentEntity.Comment = value;
                        this.IsDirty = true;
                        FileChangeRecord.AnyDirty = true;
                    }
                };
                if (!(this.Dispatcher.CheckAccess())) {
                    this.Dispatcher.Invoke(
                            methodCaller, 
                            global::System.Windows.Threading.DispatcherPriority.Background, 
                            new object[] {
                                    value});
                }
                else {
                    methodCaller(value);
                }
            }
        }
        
        /// <summary>
        /// Builds a new two-element array on each read, so a caller that changes its copy does not
        /// affect other callers. Nothing in this class reads it.
        /// </summary>
        public static string[] RuntimeKinds {
            get {
                return new string[] {
                        "Native",
                        ".Net"};
            }
        }
        
        /// <summary>
        /// Same write-back scheme as FilePathProperty, for Hash.
        /// </summary>
        public static readonly global::System.Windows.DependencyProperty HashProperty = global::System.Windows.DependencyProperty.Register("Hash", typeof(string), typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileChangeRecord), new global::System.Windows.UIPropertyMetadata(null, new global::System.Windows.PropertyChangedCallback((System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e) => {
            GarreLix.FileSystem.UI.FileSystemVShellDB.FileChangeRecord record = (obj as GarreLix.FileSystem.UI.FileSystemVShellDB.FileChangeRecord);
            if ((record.Entity == null)) return;
            ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(record.Entity)).IsDeferred = true;
            record.Hash = ((string)(e.NewValue));
            record.Entity.IsDeferred = false;
        })));
        
        /// <summary>
        /// Same read rule as FileId, applied to the entity's Hash.
        /// </summary>
        public string Hash {
            get {
                System.Windows.Threading.DispatcherOperationCallback methodCaller = v => {
                    if (this.ReadFromEntity) {
                        if ((this.currentEntity == null)) {
                            GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord15 found = this.OwnerReference?.FindByName(this.cachedFileId);
                            if ((found != null)) this.Entity = found;
                        }
                        if ((this.currentEntity != null)) return this.currentEntity.Hash;
                    }
                    return ((string)(this.GetValue(HashProperty)));
                };
                if (!(this.Dispatcher.CheckAccess())) {
                    return ((string)(this.Dispatcher.Invoke(
                            methodCaller, 
                            global::System.Windows.Threading.DispatcherPriority.Background, 
                            new object[] {
                                    null})));
                }
                else {
                    return ((string)(methodCaller(null)));
                }
            }
            // Needs an attached entity. Only a changed value is written to the entity and sets the
            // dirty flags.
            set {
                System.Threading.SendOrPostCallback methodCaller = delegate (object v) {
                    if ((this.currentEntity.Hash != value)) {
                        this.currentEntity.Hash = value;
                        this.IsDirty = true;
                        FileChangeRecord.AnyDirty = true;
                    }
                };
                if (!(this.Dispatcher.CheckAccess())) {
                    this.Dispatcher.Invoke(
                            methodCaller, 
                            global::System.Windows.Threading.DispatcherPriority.Background, 
                            new object[] {
                                    value});
                }
                else {
                    methodCaller(value);
                }
            }
        }
        
        /// <summary>
        /// Same write-back scheme as FilePathProperty, for Location, the last of the mirrored
        /// fields.
        /// </summary>
        public static readonly global::System.Windows.DependencyProperty LocationProperty = global::System.Windows.DependencyProperty.Register("Location", typeof(string), typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileChangeRecord), new global::System.Windows.UIPropertyMetadata(null, new global::System.Windows.PropertyChangedCallback((System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e) => {
            GarreLix.FileSystem.UI.FileSystemVShellDB.FileChangeRecord record = (obj as GarreLix.FileSystem.UI.FileSystemVShellDB.FileChangeRecord);
            if ((record.Entity == null)) return;
            ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(record.Entity)).IsDeferred = true;
            record.Location = ((string)(e.NewValue));
            record.Entity.IsDeferred = false;
        })));
        
        /// <summary>
        /// Same read rule as FileId, applied to the entity's Location.
        /// </summary>
        public string Location {
            get {
                System.Windows.Threading.DispatcherOperationCallback methodCaller = v => {
                    if (this.ReadFromEntity) {
                        if ((this.currentEntity == null)) {
                            GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord15 found = this.OwnerReference?.FindByName(this.cachedFileId);
                            if ((found != null)) this.Entity = found;
                        }
                        if ((this.currentEntity != null)) return this.currentEntity.Location;
                    }
                    return ((string)(this.GetValue(LocationProperty)));
                };
                if (!(this.Dispatcher.CheckAccess())) {
                    return ((string)(this.Dispatcher.Invoke(
                            methodCaller, 
                            global::System.Windows.Threading.DispatcherPriority.Background, 
                            new object[] {
                                    null})));
                }
                else {
                    return ((string)(methodCaller(null)));
                }
            }
            // Needs an attached entity, like the other field setters, and marks the record dirty
            // only when the value differs.
            set {
                System.Threading.SendOrPostCallback methodCaller = delegate (object v) {
                    if ((this.currentEntity.Location != value)) {
                        this.currentEntity.Location = value;
                        this.IsDirty = true;
                        FileChangeRecord.AnyDirty = true;
                    }
                };
                if (!(this.Dispatcher.CheckAccess())) {
                    this.Dispatcher.Invoke(
                            methodCaller, 
                            global::System.Windows.Threading.DispatcherPriority.Background, 
                            new object[] {
                                    value});
                }
                else {
                    methodCaller(value);
                }
            }
        }

		/// <summary>
		/// Cached folder view. Folder decides when to look it up again.
		/// </summary>
		private FileItemView folder = null;
        
        /// <summary>
        /// Returns the cached view unless there is none or its DataContext, cast to RecordBase
        /// without a check, has NeedsRefresh set. In that case it looks the view up again by this
        /// record's FileId. If that lookup yields null, the next read tries again.
        /// </summary>
        public FileItemView Folder {
            get {
                if (!(((this.folder == null) 
                            || ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(this.folder.DataContext)).NeedsRefresh))) {
                    return this.folder;
                }
                this.folder = FileSystemSyncView.Folders.FindItemByKey(this.FileId);
                return this.folder;
            }
            // While FileSystemSyncView is not initialized, the setter also stores the view's
            // DataContext on the entity's Folder when it is an AccessKeyEntry, and null otherwise.
            // That path needs a non-null value and an ApplicationRecordAlt entity. The view is
            // cached either way.
            set {
                if (!(FileSystemSyncView.IsInitialized)) ((GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecordAlt)(this.Entity)).Folder = (value.DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry);
                this.folder = value;
            }
        }
        
        /// <summary>
        /// Folder comes first. With extra children, Union drops duplicates, so a Folder repeated
        /// among them, or a child listed twice, appears once. ExtraChildren is null in this class,
        /// so the result is a one-element array whose element is null when no folder view was
        /// found.
        /// </summary>
        public virtual GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[] Children {
            get {
                if (((this.ExtraChildren == null) 
                            || (this.ExtraChildren.Length == 0))) {
                    return new GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[] {
                            this.Folder};
                }
                return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Union<GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity>(new GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[] {
                            this.Folder}, this.ExtraChildren));
            }
        }
        
        /// <summary>
        /// Drops the cached lists by kind and, while FileSystemSyncView is not initialized, marks
        /// them unloaded on the entity, so the next access rebuilds them. Null kinds means every
        /// kind, and an empty array touches nothing. Example: kinds = { RecordKind.Value32 } resets
        /// only the libraries.
        /// </summary>
        public virtual void Save(RecordKind[] kinds = null) {
            if (((kinds == null) 
                        || System.Linq.Enumerable.Contains(kinds, RecordKind.Value28))) {
                this.items = null;
                if (!(FileSystemSyncView.IsInitialized)) ((GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecordAlt)(this.Entity)).ItemsLoaded = false;
            }
            if (((kinds == null) 
                        || System.Linq.Enumerable.Contains(kinds, RecordKind.Value32))) {
                this.libraries = null;
                if (!(FileSystemSyncView.IsInitialized)) ((GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecordAlt)(this.Entity)).LibrariesLoaded = false;
            }
        }
        
        /// <summary>
        /// Unlike Save, always resets both lists. While not initialized, it also empties the
        /// entity's Items and Libraries collections, not only their loaded flags.
        /// </summary>
        public virtual void Discard() {
            this.items = null;
            if (!(FileSystemSyncView.IsInitialized)) {
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecordAlt)(this.Entity)).ItemsLoaded = false;
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecordAlt)(this.Entity)).Items.Clear();
            }
            this.libraries = null;
            if (!(FileSystemSyncView.IsInitialized)) {
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecordAlt)(this.Entity)).LibrariesLoaded = false;
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecordAlt)(this.Entity)).Libraries.Clear();
            }
        }
        
        /// <summary>
        /// Lazily built paged list of this record's items. Null means not loaded, and Items builds
        /// it again on the next read.
        /// </summary>
        private GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView2 items = null;
        
        /// <summary>
        /// Set by EndLoadItems and reset at the start of each background load. It is checked under
        /// lock(this) to catch a completion that landed before the lock was taken.
        /// </summary>
        private bool itemsLoadCompleted = false;
        
        /// <summary>
        /// The getter loads on first use, with the session's sizes or the defaults. The setter can
        /// only clear: a non-null value is ignored.
        /// </summary>
        public GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView2 Items {
            get {
                if ((this.items == null)) this.LoadItems();
                return this.items;
            }
            set {
                if ((value == null)) this.items = null;
            }
        }
        
        /// <summary>
        /// Uses the session's MinGroupCount and PageSize when the page has a session, and 20 and 50
        /// otherwise. It never forces a refresh.
        /// </summary>
        public void LoadItems() {
            if (((this.page != null) 
                        && (this.page.CurrentSession != null))) this.LoadItems(this.page.CurrentSession.MinGroupCount, this.page.CurrentSession.PageSize, false);
            else this.LoadItems(20, 50, false);
        }
        
        /// <summary>
        /// Without Refresh, an existing list is kept as it is. With Refresh, the same list object
        /// is reconfigured, unless the caller set items to null first, as Select does.
        /// </summary>
        public void LoadItems(int pageSize, int pageBlock, bool Refresh) {
            if ((!(Refresh) 
                        && (this.items != null))) return;
            if ((this.items == null)) {
                this.items = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView2();
            }
            // Example with the defaults: pageSize 20 sets CurrentPageIndex2 and PagesAfterCurrent
            // to 20, and pageBlock 50 sets CurrentPageIndex to 50. Each one is written only when
            // it differs.
            if ((this.items.CurrentPageIndex2 != pageSize)) {
                this.items.CurrentPageIndex2 = pageSize;
                this.items.PagesAfterCurrent = pageSize;
            }
            if ((this.items.CurrentPageIndex != pageBlock)) {
                this.items.CurrentPageIndex = pageBlock;
            }
            // The data source is bound only while FileSystemSyncView is not initialized. With
            // Refresh, the entity's ItemsLoaded flag is cleared before rebinding.
            if (!(FileSystemSyncView.IsInitialized)) {
                if (Refresh) ((GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecordAlt)(this.Entity)).ItemsLoaded = false;
                this.items.DataSource = ((GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecordAlt)(this.Entity)).Items;
            }
        }
        
        /// <summary>
        /// Chooses sizes the same way as LoadItems() and passes the dispatcher, callback and state
        /// through unchanged.
        /// </summary>
        public System.IAsyncResult BeginLoadItems(System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state) {
            if (((this.page != null) 
                        && (this.page.CurrentSession != null))) return this.BeginLoadItems(this.page.CurrentSession.MinGroupCount, this.page.CurrentSession.PageSize, false, dispatcher, callback, state);
            else return this.BeginLoadItems(20, 50, false, dispatcher, callback, state);
        }
        
        /// <summary>
        /// Returns null instead of an IAsyncResult when the list is loaded and no refresh is asked
        /// for. The callback then runs at once on the calling thread with a CompletedAsyncResult
        /// carrying state. Otherwise the work runs through Delegate.BeginInvoke on a thread-pool
        /// thread, and EndLoadItems finishes on the given dispatcher.
        /// </summary>
        public System.IAsyncResult BeginLoadItems(int pageSize, int pageBlock, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state) {
            if ((!(Refresh) 
                        && (this.items != null))) {
                if ((callback != null)) {
                    GarreLix.FileSystem.UI.FileSystemVShellDB.CompletedAsyncResult completed = new GarreLix.FileSystem.UI.FileSystemVShellDB.CompletedAsyncResult();
                    completed.AsyncState = state;
                    callback(completed);
                }
                return null;
            }
            // Shared with the libraries load, so the most recent Begin call decides which
            // dispatcher both End methods use.
            this.callbackDispatcher = dispatcher;
            // Captured by both delegates. It is set when the worker reports completion itself, so
            // the BeginInvoke callback does not call EndLoadItems a second time.
            bool itemsSkipped = false;
            System.Action aDelegate = delegate () {
                // Reset before taking the lock. If an earlier load's EndLoadItems sets it while
                // this thread waits for the lock, the check below sees true and this load ends at
                // once without rebuilding.
                this.itemsLoadCompleted = false;
                lock (this) {
                    if (this.itemsLoadCompleted) {
                        GarreLix.FileSystem.UI.FileSystemVShellDB.CompletedAsyncResult completed = new GarreLix.FileSystem.UI.FileSystemVShellDB.CompletedAsyncResult();
                        completed.AsyncState = state;
                        itemsSkipped = true;
                        this.EndLoadItems(completed, callback);
                        return;
                    }
                    // The new list is created on the dispatcher thread, then configured here on
                    // the worker while the lock is held.
                    dispatcher.Invoke(new System.Action(() => this.items = new FileListView2()), null);
                    if ((this.items.CurrentPageIndex2 != pageSize)) {
                        this.items.CurrentPageIndex2 = pageSize;
                        this.items.PagesAfterCurrent = pageSize;
                    }
                    if ((this.items.CurrentPageIndex != pageBlock)) {
                        this.items.CurrentPageIndex = pageBlock;
                    }
                    if (!(FileSystemSyncView.IsInitialized)) {
                        if (Refresh) ((GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecordAlt)(this.Entity)).ItemsLoaded = false;
                        this.items.DataSource = ((GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecordAlt)(this.Entity)).Items;
                    }
                }
            };
            // The completion callback runs on the worker after the delegate returns, unless the
            // worker already ended the load itself.
            return aDelegate.BeginInvoke(new System.AsyncCallback(delegate (System.IAsyncResult ar) {
                if (!itemsSkipped) this.EndLoadItems(ar, callback);
            }), state);
        }
        
        /// <summary>
        /// Sets the completion flag, then re-enters itself on callbackDispatcher if needed. On that
        /// thread it reloads the list before calling the callback, so the callback sees reloaded
        /// data. Invoke is synchronous, so the worker waits until this finishes.
        /// </summary>
        public void EndLoadItems(System.IAsyncResult result, System.AsyncCallback callback) {
            this.itemsLoadCompleted = true;
            if (!(this.callbackDispatcher.CheckAccess())) {
                this.callbackDispatcher.Invoke(
                        new GarreLix.FileSystem.UI.FileSystemVShellDB.AsyncInvoker(this.EndLoadItems), 
                        new object[] {
                                result, 
                                callback});
                return;
            }
            // Runs on the dispatcher thread, after the worker applied the paging settings and data
            // source.
            this.items.Reload();
            if ((callback != null)) callback(result);
        }
        
        /// <summary>
        /// Lazily built catalog of this record's libraries. Null means not loaded.
        /// </summary>
        private GarreLix.FileSystem.UI.FileSystemVShellDB.ShellItemCatalog libraries = null;
        
        /// <summary>
        /// The libraries counterpart of itemsLoadCompleted, set by EndLoadLibraries and checked
        /// under lock(this).
        /// </summary>
        private bool librariesLoadCompleted = false;
        
        /// <summary>
        /// Loads on first read. The setter only clears, as with Items.
        /// </summary>
        public GarreLix.FileSystem.UI.FileSystemVShellDB.ShellItemCatalog Libraries {
            get {
                if ((this.libraries == null)) this.LoadLibraries();
                return this.libraries;
            }
            set {
                if ((value == null)) this.libraries = null;
            }
        }
        
        /// <summary>
        /// Same default choice as LoadItems(): the session's sizes, or 20 and 50.
        /// </summary>
        public void LoadLibraries() {
            if (((this.page != null) 
                        && (this.page.CurrentSession != null))) this.LoadLibraries(this.page.CurrentSession.MinGroupCount, this.page.CurrentSession.PageSize, false);
            else this.LoadLibraries(20, 50, false);
        }
        
        /// <summary>
        /// Without Refresh, a loaded catalog is kept. With Refresh, the same catalog is
        /// reconfigured unless it was set to null first.
        /// </summary>
        public void LoadLibraries(int pageSize, int pageBlock, bool Refresh) {
            if ((!(Refresh) 
                        && (this.libraries != null))) return;
            if ((this.libraries == null)) {
                this.libraries = new GarreLix.FileSystem.UI.FileSystemVShellDB.ShellItemCatalog();
            }
            // Example with the defaults: MinItems and VisibleCount become 20 and PageSize becomes
            // 50, each written only when it differs.
            if ((this.libraries.MinItems != pageSize)) {
                this.libraries.MinItems = pageSize;
                this.libraries.VisibleCount = pageSize;
            }
            if ((this.libraries.PageSize != pageBlock)) {
                this.libraries.PageSize = pageBlock;
            }
            // Bound to the entity's Libraries only while FileSystemSyncView is not initialized.
            // Refresh first clears LibrariesLoaded.
            if (!(FileSystemSyncView.IsInitialized)) {
                if (Refresh) ((GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecordAlt)(this.Entity)).LibrariesLoaded = false;
                this.libraries.SourceRows = ((GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecordAlt)(this.Entity)).Libraries;
            }
        }
        
        /// <summary>
        /// Chooses sizes like LoadLibraries() and passes the rest through.
        /// </summary>
        public System.IAsyncResult BeginLoadLibraries(System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state) {
            if (((this.page != null) 
                        && (this.page.CurrentSession != null))) return this.BeginLoadLibraries(this.page.CurrentSession.MinGroupCount, this.page.CurrentSession.PageSize, false, dispatcher, callback, state);
            else return this.BeginLoadLibraries(20, 50, false, dispatcher, callback, state);
        }
        
        /// <summary>
        /// Same flow as BeginLoadItems: null with an immediate callback when already loaded,
        /// otherwise a worker load that finishes through EndLoadLibraries on the dispatcher.
        /// </summary>
        public System.IAsyncResult BeginLoadLibraries(int pageSize, int pageBlock, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state) {
            if ((!(Refresh) 
                        && (this.libraries != null))) {
                if ((callback != null)) {
                    GarreLix.FileSystem.UI.FileSystemVShellDB.CompletedAsyncResult completed = new GarreLix.FileSystem.UI.FileSystemVShellDB.CompletedAsyncResult();
                    completed.AsyncState = state;
                    callback(completed);
                }
                return null;
            }
            // Overwrites the dispatcher that a pending items load may also use.
            this.callbackDispatcher = dispatcher;
            // Set when the worker ends the load itself, so the completion callback skips
            // EndLoadLibraries.
            bool librariesSkipped = false;
            System.Action aDelegate = delegate () {
                // Reset before the lock, so a completion from an earlier load seen under the lock
                // ends this one at once.
                this.librariesLoadCompleted = false;
                lock (this) {
                    if (this.librariesLoadCompleted) {
                        GarreLix.FileSystem.UI.FileSystemVShellDB.CompletedAsyncResult completed = new GarreLix.FileSystem.UI.FileSystemVShellDB.CompletedAsyncResult();
                        completed.AsyncState = state;
                        librariesSkipped = true;
                        this.EndLoadLibraries(completed, callback);
                        return;
                    }
                    // The catalog is created on the dispatcher thread and configured on the worker
                    // under the lock.
                    dispatcher.Invoke(new System.Action(() => this.libraries = new ShellItemCatalog()), null);
                    if ((this.libraries.MinItems != pageSize)) {
                        this.libraries.MinItems = pageSize;
                        this.libraries.VisibleCount = pageSize;
                    }
                    if ((this.libraries.PageSize != pageBlock)) {
                        this.libraries.PageSize = pageBlock;
                    }
                    if (!(FileSystemSyncView.IsInitialized)) {
                        if (Refresh) ((GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecordAlt)(this.Entity)).LibrariesLoaded = false;
                        this.libraries.SourceRows = ((GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecordAlt)(this.Entity)).Libraries;
                    }
                }
            };
            return aDelegate.BeginInvoke(new System.AsyncCallback(delegate (System.IAsyncResult ar) {
                if (!librariesSkipped) this.EndLoadLibraries(ar, callback);
            }), state);
        }
        
        /// <summary>
        /// Marks completion, moves to callbackDispatcher if needed, refreshes the catalog there,
        /// and only then calls the callback.
        /// </summary>
        public void EndLoadLibraries(System.IAsyncResult result, System.AsyncCallback callback) {
            this.librariesLoadCompleted = true;
            if (!(this.callbackDispatcher.CheckAccess())) {
                this.callbackDispatcher.Invoke(
                        new GarreLix.FileSystem.UI.FileSystemVShellDB.AsyncInvoker(this.EndLoadLibraries), 
                        new object[] {
                                result, 
                                callback});
                return;
            }
            // Refresh runs on the dispatcher thread after the worker bound SourceRows.
            this.libraries.Refresh();
            if ((callback != null)) callback(result);
        }

		/// <summary>
		/// Null until the first Begin call. EndLoadItems and EndLoadLibraries dereference it, so
		/// they need a Begin call to have run first.
		/// </summary>
		private System.Windows.Threading.Dispatcher callbackDispatcher = null;
        
        /// <summary>
        /// Null here. Derived records return more children, which Children adds after Folder.
        /// </summary>
        protected virtual GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[] ExtraChildren {
            get {
                return null;
            }
        }
        
        /// <summary>
        /// True for every record of this class unless a derived type overrides it.
        /// </summary>
        public virtual bool IsReadOnly2 {
            get {
                return true;
            }
        }
        
        /// <summary>
        /// Gathers the documents of the items list, then of the libraries list, reading both
        /// through their lazy getters, so the first call loads them. While FileSystemSyncView is
        /// initialized, the result is empty.
        /// </summary>
        public virtual GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[] Siblings {
            get {
                GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument[] agridesc = new GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument[0];
                global::System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity> objs = new global::System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity>();
                GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument[] agridesc0 = agridesc;
                for (int i = 0; (i < agridesc0.Length); i = (i + 1)) {
                    GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument agridesc1 = agridesc0[i];
                    objs.AddRange(agridesc1.GetDocuments());
                }
                // Both lists are built only in this branch, so nothing loads here once
                // initialized.
                if (!(FileSystemSyncView.IsInitialized)) {
                    GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument[] array0 = new GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument[] {
                            this.Items,
                            this.Libraries};
                    GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument[] array1 = array0;
                    for (int i = 0; (i < array1.Length); i = (i + 1)) {
                        GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument agridesc2 = array1[i];
                        objs.AddRange(agridesc2.GetDocuments());
                    }
                }
                // Items' documents come before libraries' documents in the result.
                return objs.ToArray();
            }
        }
        
        /// <summary>
        /// Built once by Filters and kept until Filters is set to null.
        /// </summary>
        private GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost[] filters = null;
        
        /// <summary>
        /// While FileSystemSyncView is not initialized, builds two collapsed PageHosts:
        /// "FileExecutables" with RecordKind.Value28 for items, and "FileLibrarys" with
        /// RecordKind.Value32 for libraries. Hosts come from ViewFactory when one is set. The array
        /// is cached, so if it was built while initialized it stays empty until reset.
        /// </summary>
        public virtual GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost[] Filters {
            get {
                if ((this.filters == null)) {
                    global::System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost> objs = new global::System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost>();
                    GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost gridtree;
                    if (!(FileSystemSyncView.IsInitialized)) {
                        gridtree = ((FileSystemSyncView.ViewFactory == null) 
                                    ? new GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost()
                                    : FileSystemSyncView.ViewFactory.Create());
                        // These Identifier strings are the same names the query methods compare
                        // against, so they must stay in step.
                        gridtree.Kind = RecordKind.Value28;
                        gridtree.SourceKind = RecordKind.Value28;
                        gridtree.Identifier = "FileExecutables";
                        gridtree.IsExpanded = false;
                        objs.Add(gridtree);
                    }
                    if (!(FileSystemSyncView.IsInitialized)) {
                        gridtree = ((FileSystemSyncView.ViewFactory == null) 
                                    ? new GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost()
                                    : FileSystemSyncView.ViewFactory.Create());
                        gridtree.Kind = RecordKind.Value32;
                        gridtree.SourceKind = RecordKind.Value32;
                        gridtree.Identifier = "FileLibrarys";
                        gridtree.IsExpanded = false;
                        objs.Add(gridtree);
                    }
                    this.filters = objs.ToArray();
                }
                return this.filters;
            }
            // Only null is accepted, to force a rebuild on the next read. Other values are
            // ignored.
            set {
                if ((value == null)) this.filters = null;
            }
        }
        
        /// <summary>
        /// "FileExecutables" picks items and "FileLibrarys" picks libraries. Each path calls OnLoad
        /// on the session, loads with the view's PageSize and BlockSize, binds the view, reads the
        /// documents and calls OnUnload. Returns null while initialized, and an empty array for a
        /// null or unknown name.
        /// </summary>
        public virtual GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[] Select(GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost view, string filterName, bool Refresh) {
            if ((filterName != null)) {
                if ((filterName == "FileExecutables")) {
                    if (!(FileSystemSyncView.IsInitialized)) {
                        // page.CurrentSession must be non-null whenever page is set, since it is
                        // used without a check.
                        if ((this.page != null)) this.page.CurrentSession.OnLoad();
                        // Dropping the list first makes LoadItems build a new FileListView2
                        // instead of reconfiguring the old one.
                        if (Refresh) this.items = null;
                        // view must be non-null on this path, since its PageSize and BlockSize are
                        // read here.
                        this.LoadItems(view.PageSize, view.BlockSize, Refresh);
                        if ((view != null)) view.ItemsSource = this.Items;
                        // Read after binding, so the view and the returned array come from the
                        // same list.
                        GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[] returnValue1 = this.Items.GetDocuments();
                        if ((this.page != null)) this.page.CurrentSession.OnUnload();
                        return returnValue1;
                    }
                    return null;
                }
                if ((filterName == "FileLibrarys")) {
                    if (!(FileSystemSyncView.IsInitialized)) {
                        if ((this.page != null)) this.page.CurrentSession.OnLoad();
                        if (Refresh) this.libraries = null;
                        this.LoadLibraries(view.PageSize, view.BlockSize, Refresh);
                        if ((view != null)) view.ItemsSource = this.Libraries;
                        // Libraries use GetAllItems2 where items use GetDocuments.
                        GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[] returnValue2 = this.Libraries.GetAllItems2();
                        if ((this.page != null)) this.page.CurrentSession.OnUnload();
                        return returnValue2;
                    }
                    return null;
                }
            }
            return new GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[0];
        }
        
        /// <summary>
        /// Starts the same load as Select on a worker but calls only OnLoad. Collect then reads the
        /// results and makes the matching OnUnload call, so it belongs after the callback. Returns
        /// null for a null or unknown name, while initialized, and when the list is already loaded.
        /// </summary>
        public virtual System.IAsyncResult BeginSelect(GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost view, string filterName, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state) {
            if ((filterName != null)) {
                if ((filterName == "FileExecutables")) {
                    if (!(FileSystemSyncView.IsInitialized)) {
                        if ((this.page != null)) this.page.CurrentSession.OnLoad();
                        if (Refresh) this.items = null;
                        return this.BeginLoadItems(view.PageSize, view.BlockSize, Refresh, dispatcher, callback, state);
                    }
                    return null;
                }
                if ((filterName == "FileLibrarys")) {
                    if (!(FileSystemSyncView.IsInitialized)) {
                        if ((this.page != null)) this.page.CurrentSession.OnLoad();
                        if (Refresh) this.libraries = null;
                        return this.BeginLoadLibraries(view.PageSize, view.BlockSize, Refresh, dispatcher, callback, state);
                    }
                    return null;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Repeats the tail of Select: it binds the view, reads the same results and calls
        /// OnUnload, so together with BeginSelect it does what Select does in one call. If nothing
        /// was loaded, the lazy getters load with session or default sizes.
        /// </summary>
        public virtual GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[] Collect(GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost view, string filterName, bool Refresh) {
            if ((filterName != null)) {
                if ((filterName == "FileExecutables")) {
                    if (!(FileSystemSyncView.IsInitialized)) {
                        if ((view != null)) view.ItemsSource = this.Items;
                        GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[] returnValue1 = this.Items.GetDocuments();
                        if ((this.page != null)) this.page.CurrentSession.OnUnload();
                        return returnValue1;
                    }
                    return null;
                }
                if ((filterName == "FileLibrarys")) {
                    if (!(FileSystemSyncView.IsInitialized)) {
                        if ((view != null)) view.ItemsSource = this.Libraries;
                        GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[] returnValue2 = this.Libraries.GetAllItems2();
                        if ((this.page != null)) this.page.CurrentSession.OnUnload();
                        return returnValue2;
                    }
                    return null;
                }
            }
            return new GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[0];
        }
        
        /// <summary>
        /// Same flow as Select, but returns page sources: GetAllPages for items and GetPages for
        /// libraries.
        /// </summary>
        public virtual GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] Search(GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost view, string filterName, bool Refresh) {
            if ((filterName != null)) {
                if ((filterName == "FileExecutables")) {
                    if (!(FileSystemSyncView.IsInitialized)) {
                        if ((this.page != null)) this.page.CurrentSession.OnLoad();
                        if (Refresh) this.items = null;
                        this.LoadItems(view.PageSize, view.BlockSize, Refresh);
                        if ((view != null)) view.ItemsSource = this.Items;
                        GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] returnValue1 = this.Items.GetAllPages();
                        if ((this.page != null)) this.page.CurrentSession.OnUnload();
                        return returnValue1;
                    }
                    return null;
                }
                if ((filterName == "FileLibrarys")) {
                    if (!(FileSystemSyncView.IsInitialized)) {
                        if ((this.page != null)) this.page.CurrentSession.OnLoad();
                        if (Refresh) this.libraries = null;
                        this.LoadLibraries(view.PageSize, view.BlockSize, Refresh);
                        if ((view != null)) view.ItemsSource = this.Libraries;
                        GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] returnValue2 = this.Libraries.GetPages();
                        if ((this.page != null)) this.page.CurrentSession.OnUnload();
                        return returnValue2;
                    }
                    return null;
                }
            }
            return new GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[0];
        }
        
        /// <summary>
        /// Same start as BeginSelect. The difference lies in the gathering call that follows,
        /// Lookup, which returns pages.
        /// </summary>
        public virtual System.IAsyncResult BeginSearch(GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost view, string filterName, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state) {
            if ((filterName != null)) {
                if ((filterName == "FileExecutables")) {
                    if (!(FileSystemSyncView.IsInitialized)) {
                        if ((this.page != null)) this.page.CurrentSession.OnLoad();
                        if (Refresh) this.items = null;
                        return this.BeginLoadItems(view.PageSize, view.BlockSize, Refresh, dispatcher, callback, state);
                    }
                    return null;
                }
                if ((filterName == "FileLibrarys")) {
                    if (!(FileSystemSyncView.IsInitialized)) {
                        if ((this.page != null)) this.page.CurrentSession.OnLoad();
                        if (Refresh) this.libraries = null;
                        return this.BeginLoadLibraries(view.PageSize, view.BlockSize, Refresh, dispatcher, callback, state);
                    }
                    return null;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Repeats the tail of Search, with OnUnload, for use after BeginSearch completes.
        /// </summary>
        public virtual GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] Lookup(GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost view, string filterName, bool Refresh) {
            if ((filterName != null)) {
                if ((filterName == "FileExecutables")) {
                    if (!(FileSystemSyncView.IsInitialized)) {
                        if ((view != null)) view.ItemsSource = this.Items;
                        GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] returnValue1 = this.Items.GetAllPages();
                        if ((this.page != null)) this.page.CurrentSession.OnUnload();
                        return returnValue1;
                    }
                    return null;
                }
                if ((filterName == "FileLibrarys")) {
                    if (!(FileSystemSyncView.IsInitialized)) {
                        if ((view != null)) view.ItemsSource = this.Libraries;
                        GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] returnValue2 = this.Libraries.GetPages();
                        if ((this.page != null)) this.page.CurrentSession.OnUnload();
                        return returnValue2;
                    }
                    return null;
                }
            }
            return new GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[0];
        }
        
        /// <summary>
        /// Same flow as Select, returning GetVisiblePages from either list.
        /// </summary>
        public virtual GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] Resolve(GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost view, string filterName, bool Refresh) {
            if ((filterName != null)) {
                if ((filterName == "FileExecutables")) {
                    if (!(FileSystemSyncView.IsInitialized)) {
                        if ((this.page != null)) this.page.CurrentSession.OnLoad();
                        if (Refresh) this.items = null;
                        this.LoadItems(view.PageSize, view.BlockSize, Refresh);
                        if ((view != null)) view.ItemsSource = this.Items;
                        GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] returnValue1 = this.Items.GetVisiblePages();
                        if ((this.page != null)) this.page.CurrentSession.OnUnload();
                        return returnValue1;
                    }
                    return null;
                }
                if ((filterName == "FileLibrarys")) {
                    if (!(FileSystemSyncView.IsInitialized)) {
                        if ((this.page != null)) this.page.CurrentSession.OnLoad();
                        if (Refresh) this.libraries = null;
                        this.LoadLibraries(view.PageSize, view.BlockSize, Refresh);
                        if ((view != null)) view.ItemsSource = this.Libraries;
                        GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] returnValue2 = this.Libraries.GetVisiblePages();
                        if ((this.page != null)) this.page.CurrentSession.OnUnload();
                        return returnValue2;
                    }
                    return null;
                }
            }
            return new GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[0];
        }
        
        /// <summary>
        /// Same start as BeginSelect. Find gathers the visible pages and makes the closing OnUnload
        /// call.
        /// </summary>
        public virtual System.IAsyncResult BeginResolve(GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost view, string filterName, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state) {
            if ((filterName != null)) {
                if ((filterName == "FileExecutables")) {
                    if (!(FileSystemSyncView.IsInitialized)) {
                        if ((this.page != null)) this.page.CurrentSession.OnLoad();
                        if (Refresh) this.items = null;
                        return this.BeginLoadItems(view.PageSize, view.BlockSize, Refresh, dispatcher, callback, state);
                    }
                    return null;
                }
                if ((filterName == "FileLibrarys")) {
                    if (!(FileSystemSyncView.IsInitialized)) {
                        if ((this.page != null)) this.page.CurrentSession.OnLoad();
                        if (Refresh) this.libraries = null;
                        return this.BeginLoadLibraries(view.PageSize, view.BlockSize, Refresh, dispatcher, callback, state);
                    }
                    return null;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Repeats the tail of Resolve, with OnUnload, for use after BeginResolve completes.
        /// </summary>
        public virtual GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] Find(GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost view, string filterName, bool Refresh) {
            if ((filterName != null)) {
                if ((filterName == "FileExecutables")) {
                    if (!(FileSystemSyncView.IsInitialized)) {
                        if ((view != null)) view.ItemsSource = this.Items;
                        GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] returnValue1 = this.Items.GetVisiblePages();
                        if ((this.page != null)) this.page.CurrentSession.OnUnload();
                        return returnValue1;
                    }
                    return null;
                }
                if ((filterName == "FileLibrarys")) {
                    if (!(FileSystemSyncView.IsInitialized)) {
                        if ((view != null)) view.ItemsSource = this.Libraries;
                        GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] returnValue2 = this.Libraries.GetVisiblePages();
                        if ((this.page != null)) this.page.CurrentSession.OnUnload();
                        return returnValue2;
                    }
                    return null;
                }
            }
            return new GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[0];
        }
        
        /// <summary>
        /// Takes a filter name, not a record name. For items, when CanUndo is set, it shifts the
        /// window by CurrentPageIndex2 and returns the Entries the list then holds; for libraries,
        /// when HasNextPage is set, it shifts by MinItems and returns PageItems. A failed shift
        /// gives null, and no shift gives an empty array. Example: CurrentPageIndex2 of 20 passes a
        /// step of 20.
        /// </summary>
        public virtual GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] FindByName(string filterName) {
            bool succeeded = true;
            if ((filterName != null)) {
                if ((filterName == "FileExecutables")) {
                    // Returns null while initialized. A null or unknown name falls through to the
                    // empty array at the end.
                    if (FileSystemSyncView.IsInitialized) {
                        return null;
                    }
                    global::System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource> objs = new global::System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource>();
                    if (this.Items.CanUndo) {
                        this.Items.ShiftWindowSynchronized(this.Items.CurrentPageIndex2, out succeeded);
                        if (succeeded) {
                            // Entries is copied to an array once, after the shift, and the loop
                            // runs over that copy.
                            GarreLix.FileSystem.UI.FileSystemVShellDB.FileGroup[] entries = global::System.Linq.Enumerable.ToArray(this.Items.Entries);
                            for (int i = 0; (i < entries.Length); i = (i + 1)) {
                                GarreLix.FileSystem.UI.FileSystemVShellDB.FileGroup gridobj = entries[i];
                                GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource kgridobj = gridobj;
                                objs.Add(kgridobj);
                            }
                        }
                    }
                    return (succeeded ? objs.ToArray() : null);
                }
                if ((filterName == "FileLibrarys")) {
                    if (FileSystemSyncView.IsInitialized) {
                        return null;
                    }
                    global::System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource> objs0 = new global::System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource>();
                    if (this.Libraries.HasNextPage) {
                        this.Libraries.ShiftPagesLocked(this.Libraries.MinItems, out succeeded);
                        if (succeeded) {
                            // PageItems is copied once, after the libraries shift, and each item
                            // is added as an IPageSource.
                            GarreLix.FileSystem.UI.FileSystemVShellDB.TreeViewModel[] pageItems = global::System.Linq.Enumerable.ToArray(this.Libraries.PageItems);
                            for (int i = 0; (i < pageItems.Length); i = (i + 1)) {
                                GarreLix.FileSystem.UI.FileSystemVShellDB.TreeViewModel gridobj = pageItems[i];
                                GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource kgridobj = gridobj;
                                objs0.Add(kgridobj);
                            }
                        }
                    }
                    return (succeeded ? objs0.ToArray() : null);
                }
            }
            return new GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[0];
        }
        
        /// <summary>
        /// Mirrors FindByName: it checks CanRedo or HasPreviousPage and passes the negated step.
        /// With CurrentPageIndex2 at 20, the items shift is -20; with MinItems at 20, the libraries
        /// shift is -20.
        /// </summary>
        public virtual GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] FindByPath(string filterName) {
            bool succeeded = true;
            if ((filterName != null)) {
                if ((filterName == "FileExecutables")) {
                    if (FileSystemSyncView.IsInitialized) {
                        return null;
                    }
                    global::System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource> objs = new global::System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource>();
                    if (this.Items.CanRedo) {
                        // The same ShiftWindowSynchronized call as FindByName, with the sign
                        // flipped. A failed shift makes the method return null.
                        this.Items.ShiftWindowSynchronized(-this.Items.CurrentPageIndex2, out succeeded);
                        if (succeeded) {
                            GarreLix.FileSystem.UI.FileSystemVShellDB.FileGroup[] entries = global::System.Linq.Enumerable.ToArray(this.Items.Entries);
                            for (int i = 0; (i < entries.Length); i = (i + 1)) {
                                GarreLix.FileSystem.UI.FileSystemVShellDB.FileGroup gridobj = entries[i];
                                GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource kgridobj = gridobj;
                                objs.Add(kgridobj);
                            }
                        }
                    }
                    return (succeeded ? objs.ToArray() : null);
                }
                if ((filterName == "FileLibrarys")) {
                    if (FileSystemSyncView.IsInitialized) {
                        return null;
                    }
                    global::System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource> objs0 = new global::System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource>();
                    if (this.Libraries.HasPreviousPage) {
                        // A negative MinItems step, matched with the HasPreviousPage check above.
                        this.Libraries.ShiftPagesLocked(-this.Libraries.MinItems, out succeeded);
                        if (succeeded) {
                            GarreLix.FileSystem.UI.FileSystemVShellDB.TreeViewModel[] pageItems = global::System.Linq.Enumerable.ToArray(this.Libraries.PageItems);
                            for (int i = 0; (i < pageItems.Length); i = (i + 1)) {
                                GarreLix.FileSystem.UI.FileSystemVShellDB.TreeViewModel gridobj = pageItems[i];
                                GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource kgridobj = gridobj;
                                objs0.Add(kgridobj);
                            }
                        }
                    }
                    return (succeeded ? objs0.ToArray() : null);
                }
            }
            return new GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[0];
        }
        
        /// <summary>
        /// Sets the flag on the entity directly, so NeedsRefreshProperty is not updated. Entity may
        /// reattach a record by cachedFileId before the write.
        /// </summary>
        public virtual void Commit() {
            this.Entity.NeedsRefresh = true;
        }
        
        /// <summary>
        /// As a static field, it is initialized before any instance exists, so Mode can use it even
        /// though it is declared last.
        /// </summary>
        public static readonly global::System.Windows.DependencyProperty ModeProperty = global::System.Windows.DependencyProperty.Register("Mode", typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.ContentMode), typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileChangeRecord), new global::System.Windows.UIPropertyMetadata(GarreLix.FileSystem.UI.FileSystemVShellDB.ContentMode.Normal));
    }
}
