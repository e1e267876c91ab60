/*
 * Wraps one file-change record as a WPF DependencyObject so that its ID, Name, Description,
 * Category, Version and Publisher can be bound. It holds a FileRecord8 outside sync mode and an
 * ApplicationRecord inside it. Record values are copied into dependency properties on the
 * wrapper's dispatcher. Change callbacks write bound edits back into the record with its
 * IsDeferred flag raised, and record PropertyChanged events flow back into the properties. Seven
 * kinds of handler views hang off the record and are built lazily, either synchronously or through
 * Begin/End pairs whose End runs on a stored main dispatcher.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Windows.Threading;
    using System.ComponentModel;
    using System.Windows;
    
    
    public partial class FileChangeWrapper : DependencyObject, IDocumentEntity, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// The key is protected, so only this class or a subclass can set this read-only property.
        /// No code in this class sets it, so reads return the metadata default unless a holder of
        /// the key sets a value.
        /// </summary>
        protected static readonly DependencyPropertyKey IdentifierProperty = DependencyProperty.RegisterReadOnly("Identifier", typeof(string), typeof(FileChangeWrapper), new UIPropertyMetadata("DataProcApplication"));
        
        /// <summary>
        /// Reads through the key's DependencyProperty, which is the public half of a read-only
        /// registration.
        /// </summary>
        public string Identifier {
            get {
                return ((string)(this.GetValue(IdentifierProperty.DependencyProperty)));
            }
        }
        
        /// <summary>
        /// ToString returns this text, so any list that shows the wrapper without a template shows
        /// it too.
        /// </summary>
        public string DisplayName {
            get {
                return this.GetDisplayPath(true);
            }
        }
        
        /// <summary>
        /// Builds "Name Version (Publisher)" from the CLR getters, trims each part and uses an
        /// empty string for null, so a missing part still leaves its separator. For example, Name "
        /// Tool ", Version "2.1" and a null Publisher give "Tool 2.1 ()". Each getter may marshal
        /// to the dispatcher. For a pinned wrapper each getter reads the record and may reload a
        /// released one first. For an unpinned wrapper it reads the dependency properties.
        /// </summary>
        private string GetDisplayPath(bool RemoveCount) {
            return string.Format("{0} {1} ({2})", ((this.Name != null) ? this.Name.Trim() : ""), ((this.Version != null) 
                            ? this.Version.Trim() : ""), ((this.Publisher != null) 
                            ? this.Publisher.Trim() : ""));
        }
        
        /// <summary>
        /// This flag is shared by every wrapper in the process. Setting any wrapper modified raises
        /// it, setting IsModified to false leaves it alone, and UpdateBindings leaves it as it was.
        /// </summary>
        public static bool AnyModified = false;
        
        /// <summary>
        /// Defaults to false and has no change callback, so setting it only notifies bindings.
        /// </summary>
        public static readonly DependencyProperty IsLoadingProperty = DependencyProperty.Register("IsLoading", typeof(bool), typeof(FileChangeWrapper), new UIPropertyMetadata(false));
        
        public bool IsLoading {
            get {
                return ((bool)(this.GetValue(IsLoadingProperty)));
            }
            set {
                this.SetValue(IsLoadingProperty, value);
            }
        }
        
        /// <summary>
        /// Always false for the wrapper itself. The record's own hidden flag is exposed separately
        /// through IsRecordHidden.
        /// </summary>
        public bool IsHidden {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// Returns the list created with the wrapper. The setter discards whatever is assigned, so
        /// callers always get that same list back. Its entries are weak references and do not keep
        /// their targets alive.
        /// </summary>
        public List<WeakReference> Observers {
            get {
                return this.observers;
            }
            set {
            }
        }
        
        /// <summary>
        /// Goes through Entity, so reading it can reload a released record by its key. It is null
        /// when no record is held and none could be loaded.
        /// </summary>
        public Data.FileSystemVShellDB.RecordBase Record {
            get {
                return ((Data.FileSystemVShellDB.RecordBase)(this.Entity));
            }
        }
        
        /// <summary>
        /// Keeps only a weak reference, so the wrapper does not keep the store alive. The getter
        /// yields null when nothing was assigned, when the store was collected, or when the target
        /// is not an EntityStore. Assigning null stores a weak reference with no target, which
        /// reads back as null.
        /// </summary>
        public ShellDataQuery.EntityStore EntityRepository {
            get {
                return ((this.entityRepositoryRef == null) ? null : (this.entityRepositoryRef.Target as ShellDataQuery.EntityStore));
            }
            set {
                this.entityRepositoryRef = new WeakReference(value);
            }
        }
        
        public override string ToString() {
            return this.DisplayName;
        }
        
        /// <summary>
        /// Null when no page is attached. Otherwise it is the page's ViewState: the same object the
        /// Load methods take their default sizes from, and the one the query methods initialize and
        /// shut down.
        /// </summary>
        public IPagedDocument Document {
            get {
                return ((this.page != null) 
                            ? this.page.ViewState : null);
            }
        }
        
        /// <summary>
        /// While this is null, the parameterless Load and BeginLoad methods fall back to a page
        /// size of 20 and a window of 50, and the query methods skip their Initialize and Shutdown
        /// calls.
        /// </summary>
        public SortableItemList13 page {
            get {
                return this.pageItem;
            }
            set {
                this.pageItem = value;
            }
        }
        
        /// <summary>
        /// Dirty flag for this wrapper. Setting it true also raises the static AnyModified, while
        /// setting it false affects only this wrapper. CreateNew sets it true, and UpdateBindings
        /// resets it to false each time a record is bound or cleared.
        /// </summary>
        public bool IsModified {
            get {
                return this.isModified;
            }
            set {
                this.isModified = value;
                if (value) {
                    AnyModified = true;
                }
            }
        }
        
        /// <summary>
        /// Reads and writes the record's hidden flag through Entity, which may reload a released
        /// record first. With no record, reads return true and writes are dropped.
        /// </summary>
        public bool IsRecordHidden {
            get {
                return ((this.Entity != null) 
                            ? ((Data.FileSystemVShellDB.RecordBase)(this.Entity)).IsHidden : true);
            }
            set {
                if ((this.Entity != null)) {
                    ((Data.FileSystemVShellDB.RecordBase)(this.Entity)).IsHidden = value;
                }
            }
        }
        
        /// <summary>
        /// Gates the getters of ID, Name, Category, Version, Publisher and Description: when true
        /// they read from the record, and when false from the dependency properties. With no record
        /// it reads true, which makes those getters look for the record in the repository by
        /// entityKey. Writes are dropped when no record is held.
        /// </summary>
        public bool IsPinned {
            get {
                return ((this.Entity != null) 
                            ? ((Data.FileSystemVShellDB.RecordBase)(this.Entity)).IsPinned : true);
            }
            set {
                if ((this.Entity != null)) {
                    ((Data.FileSystemVShellDB.RecordBase)(this.Entity)).IsPinned = value;
                }
            }
        }
        
        /// <summary>
        /// Mirror of the record's committed flag for bindings. Only the IsCommitted setter writes
        /// it, so Commit on its own leaves this value unchanged.
        /// </summary>
        public static readonly DependencyProperty IsCommittedProperty = DependencyProperty.Register("IsCommitted", typeof(bool), typeof(FileChangeWrapper), new UIPropertyMetadata(false));
        
        /// <summary>
        /// These six names are the case labels OnPropertyChangedInternal matches against the
        /// PropertyName of the record's events, so each must equal the record's property name
        /// exactly. A name that matches none of them is forwarded without updating any dependency
        /// property.
        /// </summary>
        private const string IDPropName = "ID";
        
        private const string DescriptionPropName = "Description";
        
        private const string NamePropName = "Name";
        
        private const string CategoryPropName = "Category";
        
        private const string VersionPropName = "Version";
        
        private const string PublisherPropName = "Publisher";
        
        /// <summary>
        /// One shared instance is reused by every OnPropertyChanging call, so raising that event
        /// allocates nothing.
        /// </summary>
        private static System.ComponentModel.PropertyChangingEventArgs emptyChangingArgs = new System.ComponentModel.PropertyChangingEventArgs(string.Empty);
        
        /// <summary>
        /// Unlike the other five field properties, this one has no change callback, so setting it
        /// never writes back into the record. UpdateBindings and OnPropertyChangedInternal set it
        /// from the record's ID and keep entityKey in step with it.
        /// </summary>
        public static readonly DependencyProperty IDProperty = DependencyProperty.Register("ID", typeof(string), typeof(FileChangeWrapper), new UIPropertyMetadata(null));
        
        /// <summary>
        /// Each change of the Description value runs this callback, which pushes the new value into
        /// the record through the CLR setter. The record's IsDeferred flag is raised around the
        /// write. Any PropertyChanged the record raises meanwhile is therefore only forwarded by
        /// OnEntityPropertyChanged and is not copied back into the dependency property.
        /// </summary>
        public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register("Description", typeof(string), typeof(FileChangeWrapper), ((PropertyMetadata)(new UIPropertyMetadata(null, delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
                            FileChangeWrapper item = (obj as FileChangeWrapper);

                            // Write-back is skipped when there is no record, or when the wrapper
                            // is pinned and the description is not loaded. For example, a pinned
                            // wrapper whose record reports IsDescriptionLoaded false ignores the
                            // change, while the same wrapper unpinned writes it through.
                            if ((((item.IsDescriptionLoaded == false) 
                                        && item.IsPinned) 
                                        || (item.Entity == null))) {
                                return;
                            }
                            ((Data.FileSystemVShellDB.RecordBase)(item.Entity)).IsDeferred = true;
                            // The CLR setter writes only a differing value and then marks the
                            // wrapper modified. It sets IsDescriptionSet in every case, so even a
                            // value that came from the record counts as set.
                            item.Description = ((string)(e.NewValue));
                            ((Data.FileSystemVShellDB.RecordBase)(item.Entity)).IsDeferred = false;
                        }))));
        
        /// <summary>
        /// Same write-back as Description, but the only guard is that a record is present, since
        /// the name has no separate loaded state. Reading item.Entity may reload a released record
        /// before the null check.
        /// </summary>
        public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(FileChangeWrapper), ((PropertyMetadata)(new UIPropertyMetadata(null, delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
                            FileChangeWrapper item = (obj as FileChangeWrapper);

                            if ((item.Entity == null)) {
                                return;
                            }
                            ((Data.FileSystemVShellDB.RecordBase)(item.Entity)).IsDeferred = true;
                            // The Name setter compares against the record first, so echoing a
                            // value that came from the record does not mark the wrapper modified.
                            item.Name = ((string)(e.NewValue));
                            ((Data.FileSystemVShellDB.RecordBase)(item.Entity)).IsDeferred = false;
                        }))));
        
        /// <summary>
        /// Category write-back, with the same guard and the same IsDeferred bracketing as Name.
        /// </summary>
        public static readonly DependencyProperty CategoryProperty = DependencyProperty.Register("Category", typeof(string), typeof(FileChangeWrapper), ((PropertyMetadata)(new UIPropertyMetadata(null, delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
                            FileChangeWrapper item = (obj as FileChangeWrapper);

                            if ((item.Entity == null)) {
                                return;
                            }
                            ((Data.FileSystemVShellDB.RecordBase)(item.Entity)).IsDeferred = true;
                            item.Category = ((string)(e.NewValue));
                            ((Data.FileSystemVShellDB.RecordBase)(item.Entity)).IsDeferred = false;
                        }))));
        
        /// <summary>
        /// Version write-back. With no record, the new value stays only in the dependency property
        /// and the record is not touched.
        /// </summary>
        public static readonly DependencyProperty VersionProperty = DependencyProperty.Register("Version", typeof(string), typeof(FileChangeWrapper), ((PropertyMetadata)(new UIPropertyMetadata(null, delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
                            FileChangeWrapper item = (obj as FileChangeWrapper);

                            if ((item.Entity == null)) {
                                return;
                            }
                            ((Data.FileSystemVShellDB.RecordBase)(item.Entity)).IsDeferred = true;
                            item.Version = ((string)(e.NewValue));
                            ((Data.FileSystemVShellDB.RecordBase)(item.Entity)).IsDeferred = false;
                        }))));
        
        /// <summary>
        /// Publisher write-back. IsDeferred is lowered right after the setter returns, so the next
        /// change made by the record itself is copied into the bindings as usual.
        /// </summary>
        public static readonly DependencyProperty PublisherProperty = DependencyProperty.Register("Publisher", typeof(string), typeof(FileChangeWrapper), ((PropertyMetadata)(new UIPropertyMetadata(null, delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
                            FileChangeWrapper item = (obj as FileChangeWrapper);

                            if ((item.Entity == null)) {
                                return;
                            }
                            ((Data.FileSystemVShellDB.RecordBase)(item.Entity)).IsDeferred = true;
                            item.Publisher = ((string)(e.NewValue));
                            ((Data.FileSystemVShellDB.RecordBase)(item.Entity)).IsDeferred = false;
                        }))));
        
        /// <summary>
        /// Holds weak references only, so entries do not keep their targets alive. Exposed through
        /// Observers.
        /// </summary>
        private List<WeakReference> observers = new List<WeakReference>();
        
        /// <summary>
        /// Weak link to the store that the Entity getter and the field getters use to reload a
        /// released record.
        /// </summary>
        private WeakReference entityRepositoryRef = null;
        
        /// <summary>
        /// Current page. Null means default sizes and no ViewState calls.
        /// </summary>
        private SortableItemList13 pageItem = null;
        
        /// <summary>
        /// Public slot for caller data. The wrapper itself never reads it.
        /// </summary>
        public object Tag = null;
        
        private bool isModified = false;
        
        /// <summary>
        /// Created once in the parameterless constructor and reused for every subscribe and
        /// unsubscribe, so the Entity setter removes exactly the handler it added.
        /// </summary>
        private PropertyChangedEventHandler _delChanged = null;
        
        /// <summary>
        /// The held record. It is null after construction without a record, after a rejected
        /// assignment, and after an assignment of null. Most members read this field directly,
        /// while the Entity property reloads a record on demand.
        /// </summary>
        private Data.FileSystemVShellDB.FileChangeItem entity = null;
        
        /// <summary>
        /// True only while UpdateBindings clears the dependency properties. Clearing runs the
        /// change callbacks, which read item.Entity. With this flag set, that getter skips
        /// LoadEntity, so clearing does not reload the record that was just released.
        /// </summary>
        private bool isClearing = false;
        
        /// <summary>
        /// Last known record ID, set whenever the ID property is copied from the record. Clearing
        /// does not reset it, which is what lets Entity and the pinned getters reload the same
        /// record later.
        /// </summary>
        private string entityKey = null;
        
        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Set true by every Description assignment, whether or not the value changed, and never
        /// lowered in this class. Once it is true, the pinned Description getter stops copying the
        /// record value into the dependency property.
        /// </summary>
        private bool descriptionSet = false;
        
        /// <summary>
        /// Cached archive item. It is reused until the archive's record is committed and then
        /// looked up again.
        /// </summary>
        private ArchiveItem archiveItem = null;
        
        /// <summary>
        /// Dispatcher passed to the most recent Begin call of any kind. All seven End methods
        /// marshal to it, so a later Begin of another kind changes where earlier pending Ends run
        /// as well.
        /// </summary>
        private System.Windows.Threading.Dispatcher mainDispatcher = null;
        
        /// <summary>
        /// Cached audio view. Null means the property getter or a Load call will build a new one.
        /// </summary>
        private FileSystemShellView audioHandlers = null;
        
        /// <summary>
        /// Handshake flag between EndLoadAudioHandlers and the worker started by
        /// BeginLoadAudioHandlers: the worker clears it and End sets it.
        /// </summary>
        private bool audioLoading = false;
        
        /// <summary>
        /// The six pairs that follow repeat the audio pattern for the data, image, video, web-URL,
        /// executable and library kinds: a cached view, plus a flag shared by that kind's Begin
        /// worker and its End method.
        /// </summary>
        private ReferenceChainHost dataHandlers = null;
        
        private bool dataLoading = false;
        
        private CustomImageHandler imageHandlers = null;
        
        private bool imageLoading = false;
        
        private FileSearchQueries videoHandlers = null;
        
        private bool videoLoading = false;
        
        private FileListVShellView webUrlHandlers = null;
        
        private bool webUrlLoading = false;
        
        private FileSystemDataView executableHandlers = null;
        
        private bool executableLoading = false;
        
        private FileLibraryViewModel libraryHandlers = null;
        
        private bool libraryLoading = false;
        
        /// <summary>
        /// Cached page-host array, built on the first read of Filters. Only a null assignment
        /// clears it.
        /// </summary>
        private PageHost[] filters = null;
        
        /// <summary>
        /// Creates a wrapper with no record and no key. Until a record is assigned, the getters can
        /// only find one through the repository.
        /// </summary>
        public FileChangeWrapper() {
            this._delChanged = new PropertyChangedEventHandler(this.OnEntityPropertyChanged);
        }
        
        /// <summary>
        /// Chains to the parameterless constructor first, so the change handler exists before the
        /// Entity setter subscribes it. A record of the wrong type for the current mode is rejected
        /// and leaves the wrapper empty.
        /// </summary>
        public FileChangeWrapper(Data.FileSystemVShellDB.FileChangeItem entity) : 
                this() {
            this.Entity = entity;
        }
        
        /// <summary>
        /// The setter decides which record types are accepted and rebinds every field property. The
        /// getter reloads a released record on demand.
        /// </summary>
        public Data.FileSystemVShellDB.FileChangeItem Entity {
            get {
                // A record released earlier is reloaded by its last known key. Nothing is loaded while
                // EntityRepository is unassigned or its store collected.
                if (((this.entity == null) 
                            && (this.isClearing == false))) {
                    // With no repository assigned, or a collected one, the null-conditional call
                    // yields null and the wrapper stays empty.
                    Data.FileSystemVShellDB.FileChangeItem newValue = this.EntityRepository?.LoadEntity(this.entityKey);
                    if ((newValue != null)) {
                        // Assigning through the setter, not the field, subscribes to the reloaded
                        // record and copies its values into the dependency properties.
                        this.Entity = newValue;
                    }
                }
                return this.entity;
            }
            set {
                // Reassigning the record already held does nothing, so the wrapper neither
                // resubscribes nor resets IsModified.
                if ((value == this.entity)) {
                    return;
                }
                if ((this.entity != null)) {
                    // Unsubscribes from the old record first, so a replaced record no longer
                    // pushes its changes into this wrapper.
                    this.entity.PropertyChanged -= this._delChanged;
                }
                // Cleared before the type check, so a rejected value leaves the wrapper with no
                // record rather than the old one.
                this.entity = null;
                // Outside sync mode only FileRecord8 values are stored, and in sync mode only
                // ApplicationRecord values. A value of the other type, or null, is not stored and
                // clears the bindings.
                if ((FileSystemSyncView.IsEnabled == false)) {
                    // The is test is false for null, so null falls through to the clearing step at
                    // the end.
                    if ((value is Data.FileSystemVShellDB.FileRecord8)) {
                        this.entity = (value as Data.FileSystemVShellDB.FileRecord8);
                        if ((this.entity != null)) {
                            this.entity.PropertyChanged += this._delChanged;
                        }
                        // Copies the new record's values into the dependency properties and resets
                        // IsModified.
                        this.UpdateBindings(this.entity);
                    }
                }
                else {
                    // In sync mode only an ApplicationRecord passes. A FileRecord8 is rejected
                    // even though it would be accepted with sync mode off.
                    if ((value is Data.FileSystemVShellDB.ApplicationRecord)) {
                        this.entity = (value as Data.FileSystemVShellDB.ApplicationRecord);
                        if ((this.entity != null)) {
                            this.entity.PropertyChanged += this._delChanged;
                        }
                        this.UpdateBindings(this.entity);
                    }
                }
                // Reached when the value was null or of the wrong type for the mode, and resets
                // every field property. When a record was stored, UpdateBindings has already run
                // for it, so this branch is skipped.
                if ((this.entity == null)) {
                    this.UpdateBindings(null);
                }
            }
        }
        
        /// <summary>
        /// Brings the six field properties in line with the held record, or clears them when none
        /// is held. It reads this.entity rather than its argument; the two agree because the Entity
        /// setter passes the field. The work runs on the wrapper's dispatcher, and a call from
        /// another thread blocks until it is done.
        /// </summary>
        protected void UpdateBindings(Data.FileSystemVShellDB.FileChangeItem value) {
            if ((this.entity != null)) {
                SendOrPostCallback delegateDataBinding = delegate (object v) {
                    // ID is copied first and also updates entityKey, so the key used for later
                    // reloads follows the bound record.
                    this.SetValue(IDProperty, this.entity.ID);
                    this.entityKey = this.entity.ID;
                    // Description is copied only once the record reports it loaded, and only if it
                    // differs, so an unloaded description does not overwrite a value already
                    // shown.
                    if (this.IsDescriptionLoaded) {
                        if (((string)(this.GetValue(DescriptionProperty)) != this.entity.Description)) {
                            this.SetValue(DescriptionProperty, this.entity.Description);
                        }
                    }
                    // Each SetValue that changes a value runs that property's change callback. The
                    // callback writes the same value back through the CLR setter, which sees that
                    // they are equal and leaves IsModified alone.
                    this.SetValue(NameProperty, this.entity.Name);
                    this.SetValue(CategoryProperty, this.entity.Category);
                    this.SetValue(VersionProperty, this.entity.Version);
                    this.SetValue(PublisherProperty, this.entity.Publisher);
                };
                // CheckAccess is false on any thread other than the one that owns this wrapper.
                // Invoke then blocks the caller until the delegate has run on that thread at
                // Background priority. The one-element array supplies the single object argument
                // that SendOrPostCallback takes.
                if ((this.Dispatcher.CheckAccess() == false)) {
                    this.Dispatcher.Invoke(delegateDataBinding, DispatcherPriority.Background, new object[1]);
                }
                else {
                    delegateDataBinding(null);
                }
            }
            else {
                SendOrPostCallback delegateDataBinding = delegate (object v) {
                    this.isClearing = true;
                    // ClearValue restores each registration default, which is null for all six
                    // string properties.
                    this.ClearValue(IDProperty);
                    this.ClearValue(DescriptionProperty);
                    this.ClearValue(NameProperty);
                    this.ClearValue(CategoryProperty);
                    this.ClearValue(VersionProperty);
                    this.ClearValue(PublisherProperty);
                    this.isClearing = false;
                };
                if ((this.Dispatcher.CheckAccess() == false)) {
                    // Like the binding branch, clearing always finishes before UpdateBindings
                    // returns and before IsModified is reset.
                    this.Dispatcher.Invoke(delegateDataBinding, DispatcherPriority.Background, new object[1]);
                }
                else {
                    delegateDataBinding(null);
                }
            }
            // Binding a record is treated as a clean state. The SetValue calls above run the
            // change callbacks, which call the field setters, but those setters see equal values
            // and do not mark anything modified. This line then clears any flag left from earlier
            // edits. AnyModified is static and shared by every wrapper, so it is left as is because
            // other wrappers may have raised it.
            this.IsModified = false;
        }
        
        /// <summary>
        /// Raises PropertyChanging with this wrapper as sender and the shared argument object, so
        /// every call reports the same property name.
        /// </summary>
        protected void OnPropertyChanging() {
            if ((this.PropertyChanging != null)) {
                this.PropertyChanging(this, emptyChangingArgs);
            }
        }
        
        /// <summary>
        /// Raises PropertyChanged with this wrapper as sender. OnEntityPropertyChanged and
        /// OnPropertyChangedInternal raise the same event with the record as sender, so handlers of
        /// this event can see either kind of sender.
        /// </summary>
        protected void OnPropertyChanged(string propertyName) {
            if ((this.PropertyChanged != null)) {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        
        /// <summary>
        /// Handler subscribed to the held record. Changes made while the record's IsDeferred flag
        /// is raised come from this wrapper's own write-backs and Description reads, so they are
        /// only forwarded. Any other change is first copied into the matching dependency property.
        /// </summary>
        private void OnEntityPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            Data.FileSystemVShellDB.FileChangeItem AsyncObj = (sender as Data.FileSystemVShellDB.FileChangeItem);
            if (((Data.FileSystemVShellDB.RecordBase)(AsyncObj)).IsDeferred) {
                if ((this.PropertyChanged != null)) {
                    // Forwarded on the thread that raised it, without a switch to the dispatcher,
                    // and with the record as sender.
                    this.PropertyChanged(sender, e);
                }
            }
            else {
                // Changes the wrapper did not make may arrive on any thread. The internal method
                // moves the work to the dispatcher.
                this.OnPropertyChangedInternal(AsyncObj, e);
            }
        }
        
        /// <summary>
        /// Copies one changed record field into its dependency property on the wrapper's
        /// dispatcher, then raises the event again with the record as sender. Each case writes only
        /// when the value differs, so a change that matches what is already shown does not run the
        /// property's change callback.
        /// </summary>
        protected void OnPropertyChangedInternal(Data.FileSystemVShellDB.FileChangeItem changedItem, System.ComponentModel.PropertyChangedEventArgs e) {
            SendOrPostCallback delegateDataBinding = delegate (object v) {
                switch (e.PropertyName) {
                    case FileChangeWrapper.IDPropName:
                        // A changed ID also moves entityKey, so a later reload uses the new key.
                        if (((string)(this.GetValue(FileChangeWrapper.IDProperty)) != this.entity.ID)) {
                            this.SetValue(FileChangeWrapper.IDProperty, this.entity.ID);
                            this.entityKey = this.entity.ID;
                        }
                        break;
                    case FileChangeWrapper.DescriptionPropName:
                        // Unlike UpdateBindings, this copies a changed description even when the
                        // record reports it as not loaded. The change callback then decides
                        // whether to write it back.
                        if (((string)(this.GetValue(FileChangeWrapper.DescriptionProperty)) != this.entity.Description)) {
                            this.SetValue(FileChangeWrapper.DescriptionProperty, this.entity.Description);
                        }
                        break;
                    case FileChangeWrapper.NamePropName:
                        // Writing the property runs the Name callback, which raises IsDeferred and
                        // calls the setter. The setter finds the record value equal, so the round
                        // trip ends without marking the wrapper modified.
                        if (((string)(this.GetValue(FileChangeWrapper.NameProperty)) != this.entity.Name)) {
                            this.SetValue(FileChangeWrapper.NameProperty, this.entity.Name);
                        }
                        break;
                    case FileChangeWrapper.CategoryPropName:
                        if (((string)(this.GetValue(FileChangeWrapper.CategoryProperty)) != this.entity.Category)) {
                            this.SetValue(FileChangeWrapper.CategoryProperty, this.entity.Category);
                        }
                        break;
                    case FileChangeWrapper.VersionPropName:
                        if (((string)(this.GetValue(FileChangeWrapper.VersionProperty)) != this.entity.Version)) {
                            this.SetValue(FileChangeWrapper.VersionProperty, this.entity.Version);
                        }
                        break;
                    case FileChangeWrapper.PublisherPropName:
                        if (((string)(this.GetValue(FileChangeWrapper.PublisherProperty)) != this.entity.Publisher)) {
                            this.SetValue(FileChangeWrapper.PublisherProperty, this.entity.Publisher);
                        }
                        break;
                }
                // Raised after the dependency property has been updated, so a listener that reads
                // the wrapper sees the new value. Names outside the six cases reach listeners
                // without any property update.
                if ((this.PropertyChanged != null)) {
                    this.PropertyChanged(changedItem, e);
                }
            };
            // On the dispatcher thread the copy and the event run inline. From any other thread
            // the caller waits until both are done.
            if ((this.Dispatcher.CheckAccess() == false)) {
                this.Dispatcher.Invoke(delegateDataBinding, DispatcherPriority.Background, new object[1]);
            }
            else {
                delegateDataBinding(null);
            }
        }
        
        /// <summary>
        /// Shorthand for CreateNew(false): a wrapper around a fresh, empty record.
        /// </summary>
        public static FileChangeWrapper CreateNew() {
            return CreateNew(false);
        }
        
        /// <summary>
        /// Creates a wrapper that is marked modified. With ForwardOnlyCursor false it wraps a new
        /// record of the type the current mode accepts, set to neither hidden nor pinned. With true
        /// it has no record, so IsPinned reads true and the getters look for a record in the
        /// repository.
        /// </summary>
        public static FileChangeWrapper CreateNew(bool ForwardOnlyCursor) {
            FileChangeWrapper tempHolder = null;
            if ((ForwardOnlyCursor == false)) {
                if ((FileSystemSyncView.IsEnabled == false)) {
                    tempHolder = new FileChangeWrapper(new Data.FileSystemVShellDB.FileRecord8());
                }
                else {
                    tempHolder = new FileChangeWrapper(new Data.FileSystemVShellDB.ApplicationRecord());
                }
                // The record is new, so the wrapper states explicitly that it is visible and
                // unpinned. Unpinned makes the field getters read the dependency properties rather
                // than the record.
                tempHolder.IsRecordHidden = false;
                tempHolder.IsPinned = false;
            }
            else {
                tempHolder = new FileChangeWrapper();
            }
            if ((tempHolder != null)) {
                // Set after construction because binding the record in the constructor reset
                // IsModified to false. Setting it here also raises AnyModified.
                tempHolder.IsModified = true;
            }
            return tempHolder;
        }
        
        public void BeginUpdate() {
        }
        
        public void EndUpdate() {
        }
        
        /// <summary>
        /// Returns the record's ID when the wrapper is pinned and the ID dependency property when
        /// it is not, evaluated on the wrapper's dispatcher. A pinned wrapper that has released its
        /// record reloads it by entityKey first. If that fails, the property value is returned.
        /// </summary>
        public string ID {
            get {
                DispatcherOperationCallback delegateDataBinding = delegate (object v) {
                    if (this.IsPinned) {
                        if ((this.entity == null)) {
                            // Uses the same repository and key as the Entity getter. A successful
                            // load goes through the Entity setter, so it also subscribes and
                            // rebinds.
                            Data.FileSystemVShellDB.FileChangeItem returnValue1 = this.EntityRepository?.LoadEntity(this.entityKey);
                            if ((returnValue1 != null)) {
                                this.Entity = returnValue1;
                            }
                        }
                        if ((this.entity != null)) {
                            return this.entity.ID;
                        }
                    }
                    return ((string)(this.GetValue(IDProperty)));
                };
                // Off the dispatcher thread the read blocks until Invoke returns the callback's
                // result, which is then cast back to string.
                if ((this.Dispatcher.CheckAccess() == false)) {
                    return ((string)(this.Dispatcher.Invoke(delegateDataBinding, DispatcherPriority.Background, new object[1])));
                }
                else {
                    return ((string)(delegateDataBinding(null)));
                }
            }
            set {
            }
        }
        
        /// <summary>
        /// Reads depend on pinning and on IsDescriptionSet. Pinned, never set, with a record: the
        /// record's description is read with IsDeferred raised, copied into the dependency property
        /// and returned. Pinned and already set: the record value is returned directly. Unpinned,
        /// or with no record: the dependency property is returned.
        /// </summary>
        public string Description {
            get {
                DispatcherOperationCallback delegateDataBinding = delegate (object v) {
                    // If the record raises PropertyChanged while producing the description,
                    // IsDeferred makes OnEntityPropertyChanged only forward it. The SetValue runs
                    // the change callback. When the description counts as loaded, that callback
                    // calls the setter, which sets IsDescriptionSet, so later reads take the next
                    // branch.
                    if ((this.IsPinned 
                                && (this.IsDescriptionSet == false) 
                                && (this.entity != null))) {
                        ((Data.FileSystemVShellDB.RecordBase)(this.entity)).IsDeferred = true;
                        string returnValue1 = this.entity.Description;
                        this.SetValue(DescriptionProperty, returnValue1);
                        ((Data.FileSystemVShellDB.RecordBase)(this.entity)).IsDeferred = false;
                        return returnValue1;
                    }
                    // This branch does not touch the dependency property, so a bound control keeps
                    // its last copied value until the record raises a change.
                    if ((this.IsPinned 
                                && (this.entity != null))) {
                        return this.entity.Description;
                    }
                    return ((string)(this.GetValue(DescriptionProperty)));
                };
                if ((this.Dispatcher.CheckAccess() == false)) {
                    return ((string)(this.Dispatcher.Invoke(delegateDataBinding, DispatcherPriority.Background, new object[1])));
                }
                else {
                    return ((string)(delegateDataBinding(null)));
                }
            }
            set {
                // Writes to the held record only when the value differs, and marks the wrapper
                // modified in that case. IsDescriptionSet is set either way, so even writing back
                // an unchanged value stops the pinned getter from copying the record value again.
                System.Threading.SendOrPostCallback delegateMethod = delegate(object v) {
                    if ((this.entity.Description != value)) {
                        this.entity.Description = value;
                        this.IsModified = true;
                        AnyModified = true;
                    }
                    this.IsDescriptionSet = true;
                };
                if ((this.Dispatcher.CheckAccess() == false)) {
                    // The value is passed as the delegate's argument, but the delegate uses the
                    // captured value, so both paths write the same thing.
                    this.Dispatcher.Invoke(delegateMethod, DispatcherPriority.Background, new object[] {
                                value});
                }
                else {
                    delegateMethod(value);
                }
            }
        }
        
        /// <summary>
        /// Plain flag backed by descriptionSet. In this class only the Description setter raises
        /// it, and nothing lowers it.
        /// </summary>
        public bool IsDescriptionSet {
            get {
                return this.descriptionSet;
            }
            set {
                this.descriptionSet = value;
            }
        }
        
        /// <summary>
        /// Reads the flag from whichever record type the current mode accepts. With no record it is
        /// false.
        /// </summary>
        public bool IsDescriptionLoaded {
            get {
                if (FileSystemSyncView.IsEnabled) {
                    if ((this.entity != null)) {
                        return ((this.entity as Data.FileSystemVShellDB.ApplicationRecord).IsDescriptionLoaded);
                    }
                    return false;
                }
                else {
                    if ((this.entity != null)) {
                        return ((this.entity as Data.FileSystemVShellDB.FileRecord8).IsDescriptionLoaded);
                    }
                    return false;
                }
            }
            // Writes are dropped when no record is held. Otherwise they go to the record type the
            // current mode accepts.
            set {
                if ((this.entity != null)) {
                    if (FileSystemSyncView.IsEnabled) {
                        (this.entity as Data.FileSystemVShellDB.ApplicationRecord).IsDescriptionLoaded = value;
                    }
                    else {
                        (this.entity as Data.FileSystemVShellDB.FileRecord8).IsDescriptionLoaded = value;
                    }
                }
            }
        }
        
        /// <summary>
        /// Same read path as ID: when pinned, the record's value, reloading a released record
        /// first; otherwise the Name dependency property.
        /// </summary>
        public string Name {
            get {
                DispatcherOperationCallback delegateDataBinding = delegate (object v) {
                    if (this.IsPinned) {
                        if ((this.entity == null)) {
                            Data.FileSystemVShellDB.FileChangeItem returnValue1 = this.EntityRepository?.LoadEntity(this.entityKey);
                            if ((returnValue1 != null)) {
                                this.Entity = returnValue1;
                            }
                        }
                        if ((this.entity != null)) {
                            return this.entity.Name;
                        }
                    }
                    return ((string)(this.GetValue(NameProperty)));
                };
                // The cast back to string is safe because the callback returns only strings or
                // null.
                if ((this.Dispatcher.CheckAccess() == false)) {
                    return ((string)(this.Dispatcher.Invoke(delegateDataBinding, DispatcherPriority.Background, new object[1])));
                }
                else {
                    return ((string)(delegateDataBinding(null)));
                }
            }
            // Writes only a differing value into the held record and marks the wrapper modified.
            // The Name change callback calls this, so editing the bound property ends here. From
            // another thread, the caller blocks until the write has run on the dispatcher.
            set {
                System.Threading.SendOrPostCallback delegateMethod = delegate(object v) {
                    if ((this.entity.Name != value)) {
                        this.entity.Name = value;
                        this.IsModified = true;
                        AnyModified = true;
                    }
                };
                if ((this.Dispatcher.CheckAccess() == false)) {
                    this.Dispatcher.Invoke(delegateMethod, DispatcherPriority.Background, new object[] {
                                value});
                }
                else {
                    delegateMethod(value);
                }
            }
        }
        
        /// <summary>
        /// For an unpinned wrapper the Category callback still writes edits into the record, but
        /// reads come from the dependency property rather than the record.
        /// </summary>
        public string Category {
            get {
                DispatcherOperationCallback delegateDataBinding = delegate (object v) {
                    if (this.IsPinned) {
                        if ((this.entity == null)) {
                            Data.FileSystemVShellDB.FileChangeItem returnValue1 = this.EntityRepository?.LoadEntity(this.entityKey);
                            if ((returnValue1 != null)) {
                                this.Entity = returnValue1;
                            }
                        }
                        if ((this.entity != null)) {
                            return this.entity.Category;
                        }
                    }
                    return ((string)(this.GetValue(CategoryProperty)));
                };
                if ((this.Dispatcher.CheckAccess() == false)) {
                    return ((string)(this.Dispatcher.Invoke(delegateDataBinding, DispatcherPriority.Background, new object[1])));
                }
                else {
                    return ((string)(delegateDataBinding(null)));
                }
            }
            // Same compare-then-write rule as Name. Writing back an unchanged category leaves
            // IsModified as it was.
            set {
                System.Threading.SendOrPostCallback delegateMethod = delegate(object v) {
                    if ((this.entity.Category != value)) {
                        this.entity.Category = value;
                        this.IsModified = true;
                        AnyModified = true;
                    }
                };
                if ((this.Dispatcher.CheckAccess() == false)) {
                    this.Dispatcher.Invoke(delegateMethod, DispatcherPriority.Background, new object[] {
                                value});
                }
                else {
                    delegateMethod(value);
                }
            }
        }
        
        /// <summary>
        /// Version read. It feeds DisplayName together with Name and Publisher, so a pinned
        /// wrapper's display text follows the record directly.
        /// </summary>
        public string Version {
            get {
                DispatcherOperationCallback delegateDataBinding = delegate (object v) {
                    if (this.IsPinned) {
                        if ((this.entity == null)) {
                            Data.FileSystemVShellDB.FileChangeItem returnValue1 = this.EntityRepository?.LoadEntity(this.entityKey);
                            if ((returnValue1 != null)) {
                                this.Entity = returnValue1;
                            }
                        }
                        if ((this.entity != null)) {
                            return this.entity.Version;
                        }
                    }
                    return ((string)(this.GetValue(VersionProperty)));
                };
                if ((this.Dispatcher.CheckAccess() == false)) {
                    return ((string)(this.Dispatcher.Invoke(delegateDataBinding, DispatcherPriority.Background, new object[1])));
                }
                else {
                    return ((string)(delegateDataBinding(null)));
                }
            }
            // With no IsDeferred raised, as in a direct assignment from code, any PropertyChanged
            // the record raises for the write goes to OnPropertyChangedInternal. That updates the
            // dependency property, whose callback finds the value already equal, so the loop ends
            // there.
            set {
                System.Threading.SendOrPostCallback delegateMethod = delegate(object v) {
                    if ((this.entity.Version != value)) {
                        this.entity.Version = value;
                        this.IsModified = true;
                        AnyModified = true;
                    }
                };
                if ((this.Dispatcher.CheckAccess() == false)) {
                    this.Dispatcher.Invoke(delegateMethod, DispatcherPriority.Background, new object[] {
                                value});
                }
                else {
                    delegateMethod(value);
                }
            }
        }
        
        /// <summary>
        /// Publisher read, pinned or unpinned by the same rule as the other field getters.
        /// </summary>
        public string Publisher {
            get {
                DispatcherOperationCallback delegateDataBinding = delegate (object v) {
                    if (this.IsPinned) {
                        if ((this.entity == null)) {
                            Data.FileSystemVShellDB.FileChangeItem returnValue1 = this.EntityRepository?.LoadEntity(this.entityKey);
                            if ((returnValue1 != null)) {
                                this.Entity = returnValue1;
                            }
                        }
                        if ((this.entity != null)) {
                            return this.entity.Publisher;
                        }
                    }
                    return ((string)(this.GetValue(PublisherProperty)));
                };
                if ((this.Dispatcher.CheckAccess() == false)) {
                    return ((string)(this.Dispatcher.Invoke(delegateDataBinding, DispatcherPriority.Background, new object[1])));
                }
                else {
                    return ((string)(delegateDataBinding(null)));
                }
            }
            // Writes only on a change. Each changed write marks this wrapper and the shared
            // AnyModified flag as modified.
            set {
                System.Threading.SendOrPostCallback delegateMethod = delegate(object v) {
                    if ((this.entity.Publisher != value)) {
                        this.entity.Publisher = value;
                        this.IsModified = true;
                        AnyModified = true;
                    }
                };
                if ((this.Dispatcher.CheckAccess() == false)) {
                    this.Dispatcher.Invoke(delegateMethod, DispatcherPriority.Background, new object[] {
                                value});
                }
                else {
                    delegateMethod(value);
                }
            }
        }
        
        /// <summary>
        /// The cached archive item is reused while its record is uncommitted. Once that record is
        /// committed, or when nothing is cached, it is fetched again from
        /// FileSystemSyncView.FileTree2, and whatever comes back, null included, becomes the new
        /// cache.
        /// </summary>
        public ArchiveItem Archive {
            get {
                if (((this.archiveItem != null) 
                            && (((Data.FileSystemVShellDB.RecordBase)(this.archiveItem.Entity)).IsCommitted == false))) {
                    return this.archiveItem;
                }
                else {
                    // Uses the ID getter, so the lookup key is the record's ID when pinned and the
                    // ID dependency property otherwise.
                    this.archiveItem = FileSystemSyncView.FileTree2.GetArchiveItem(this.ID);
                    return this.archiveItem;
                }
            }
            // In sync mode the record is also linked to the archive's own record, cast to
            // FileEntry13. Outside sync mode only the cache is set, and a later commit of that
            // archive's record makes the getter fetch again.
            set {
                if (FileSystemSyncView.IsEnabled) {
                    (this.Entity as Data.FileSystemVShellDB.ApplicationRecord).Archive = (value.Entity as Data.FileSystemVShellDB.FileEntry13);
                }
                this.archiveItem = value;
            }
        }
        
        /// <summary>
        /// Starts from a one-element array holding Archive, which may be null. ExtraChildren
        /// returns null in this class, so that single element is the result.
        /// </summary>
        public IDocumentEntity[] Children {
            get {
                IDocumentEntity[] directBinding = new IDocumentEntity[] {
                        this.Archive};
                if (((this.ExtraChildren == null) 
                            || (this.ExtraChildren.Length == 0))) {
                    return directBinding;
                }
                else {
                    // Union drops duplicates, so an extra child equal to the archive would appear
                    // only once.
                    return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Union(directBinding, this.ExtraChildren));
                }
            }
        }
        
        /// <summary>
        /// Marks handler views for reload without reloading them. A null list means all seven
        /// kinds; otherwise only the listed kinds. For each, the cached view is dropped so the next
        /// access rebuilds it. The record is flagged too: outside sync mode its loaded flag goes
        /// false, and in sync mode its reload flag goes true. For example, Save(new[] {
        /// RecordKind.Image }) affects only the image view.
        /// </summary>
        public void Save(RecordKind[] updatelist = null) {
            if (((updatelist == null) 
                        || System.Linq.Enumerable.Contains(updatelist, RecordKind.Audio))) {
                this.audioHandlers = null;
                if ((FileSystemSyncView.IsEnabled == false)) {
                    (this.Entity as Data.FileSystemVShellDB.FileRecord8).AudioHandlersLoaded = false;
                }
                else {
                    (this.Entity as Data.FileSystemVShellDB.ApplicationRecord).NeedsAudioReload = true;
                }
            }
            if (((updatelist == null) 
                        || System.Linq.Enumerable.Contains(updatelist, RecordKind.Data2))) {
                this.dataHandlers = null;
                if ((FileSystemSyncView.IsEnabled == false)) {
                    (this.Entity as Data.FileSystemVShellDB.FileRecord8).DataHandlersLoaded = false;
                }
                else {
                    (this.Entity as Data.FileSystemVShellDB.ApplicationRecord).NeedsCustomReload = true;
                }
            }
            if (((updatelist == null) 
                        || System.Linq.Enumerable.Contains(updatelist, RecordKind.Image))) {
                this.imageHandlers = null;
                if ((FileSystemSyncView.IsEnabled == false)) {
                    (this.Entity as Data.FileSystemVShellDB.FileRecord8).ImageHandlersLoaded = false;
                }
                else {
                    (this.Entity as Data.FileSystemVShellDB.ApplicationRecord).NeedsImageReload = true;
                }
            }
            if (((updatelist == null) 
                        || System.Linq.Enumerable.Contains(updatelist, RecordKind.Video))) {
                this.videoHandlers = null;
                if ((FileSystemSyncView.IsEnabled == false)) {
                    (this.Entity as Data.FileSystemVShellDB.FileRecord8).VideoHandlersLoaded = false;
                }
                else {
                    (this.Entity as Data.FileSystemVShellDB.ApplicationRecord).NeedsVideoReload = true;
                }
            }
            if (((updatelist == null) 
                        || System.Linq.Enumerable.Contains(updatelist, RecordKind.WebUrl))) {
                this.webUrlHandlers = null;
                if ((FileSystemSyncView.IsEnabled == false)) {
                    (this.Entity as Data.FileSystemVShellDB.FileRecord8).WebUrlHandlersLoaded = false;
                }
                else {
                    (this.Entity as Data.FileSystemVShellDB.ApplicationRecord).NeedsWebUrlReload = true;
                }
            }
            if (((updatelist == null) 
                        || System.Linq.Enumerable.Contains(updatelist, RecordKind.Executable))) {
                this.executableHandlers = null;
                if ((FileSystemSyncView.IsEnabled == false)) {
                    (this.Entity as Data.FileSystemVShellDB.FileRecord8).ExecutableHandlersLoaded = false;
                }
                else {
                    (this.Entity as Data.FileSystemVShellDB.ApplicationRecord).NeedsExecutableReload = true;
                }
            }
            if (((updatelist == null) 
                        || System.Linq.Enumerable.Contains(updatelist, RecordKind.Library))) {
                this.libraryHandlers = null;
                if ((FileSystemSyncView.IsEnabled == false)) {
                    (this.Entity as Data.FileSystemVShellDB.FileRecord8).LibraryHandlersLoaded = false;
                }
                else {
                    (this.Entity as Data.FileSystemVShellDB.ApplicationRecord).NeedsLibraryReload = true;
                }
            }
        }
        
        /// <summary>
        /// Drops every cached view and discards the record's handler contents for all seven kinds,
        /// with no per-kind list. Outside sync mode each collection is cleared in place and its
        /// loaded flag lowered, so the same collection object stays on the record. In sync mode the
        /// collection reference is set to null instead.
        /// </summary>
        public void Discard() {
            this.audioHandlers = null;
            if ((FileSystemSyncView.IsEnabled == false)) {
                (this.Entity as Data.FileSystemVShellDB.FileRecord8).AudioHandlersLoaded = false;
                (this.Entity as Data.FileSystemVShellDB.FileRecord8).FileCustomAudioHandlers.Clear();
            }
            else {
                (this.Entity as Data.FileSystemVShellDB.ApplicationRecord).FileCustomAudioHandlers = null;
            }
            this.dataHandlers = null;
            if ((FileSystemSyncView.IsEnabled == false)) {
                (this.Entity as Data.FileSystemVShellDB.FileRecord8).DataHandlersLoaded = false;
                (this.Entity as Data.FileSystemVShellDB.FileRecord8).FileCustomDataHandlers.Clear();
            }
            else {
                (this.Entity as Data.FileSystemVShellDB.ApplicationRecord).FileCustomDataHandlers = null;
            }
            this.imageHandlers = null;
            if ((FileSystemSyncView.IsEnabled == false)) {
                (this.Entity as Data.FileSystemVShellDB.FileRecord8).ImageHandlersLoaded = false;
                (this.Entity as Data.FileSystemVShellDB.FileRecord8).FileCustomImageHandlers.Clear();
            }
            else {
                (this.Entity as Data.FileSystemVShellDB.ApplicationRecord).FileCustomImageHandlers = null;
            }
            this.videoHandlers = null;
            if ((FileSystemSyncView.IsEnabled == false)) {
                (this.Entity as Data.FileSystemVShellDB.FileRecord8).VideoHandlersLoaded = false;
                (this.Entity as Data.FileSystemVShellDB.FileRecord8).FileCustomVideoHandlers.Clear();
            }
            else {
                (this.Entity as Data.FileSystemVShellDB.ApplicationRecord).FileCustomVideoHandlers = null;
            }
            this.webUrlHandlers = null;
            if ((FileSystemSyncView.IsEnabled == false)) {
                (this.Entity as Data.FileSystemVShellDB.FileRecord8).WebUrlHandlersLoaded = false;
                (this.Entity as Data.FileSystemVShellDB.FileRecord8).FileCustomWebUrlHandlers.Clear();
            }
            else {
                (this.Entity as Data.FileSystemVShellDB.ApplicationRecord).FileCustomWebUrlHandlers = null;
            }
            this.executableHandlers = null;
            if ((FileSystemSyncView.IsEnabled == false)) {
                (this.Entity as Data.FileSystemVShellDB.FileRecord8).ExecutableHandlersLoaded = false;
                (this.Entity as Data.FileSystemVShellDB.FileRecord8).FileExecutableHandlers.Clear();
            }
            else {
                (this.Entity as Data.FileSystemVShellDB.ApplicationRecord).FileExecutableHandlers = null;
            }
            this.libraryHandlers = null;
            if ((FileSystemSyncView.IsEnabled == false)) {
                (this.Entity as Data.FileSystemVShellDB.FileRecord8).LibraryHandlersLoaded = false;
                (this.Entity as Data.FileSystemVShellDB.FileRecord8).FileLibraryHandlers.Clear();
            }
            else {
                (this.Entity as Data.FileSystemVShellDB.ApplicationRecord).FileLibraryHandlers = null;
            }
        }
        
        /// <summary>
        /// The first read builds and loads the view, using sizes from the page or the defaults. The
        /// setter accepts only null, which drops the cache; any other value is ignored.
        /// </summary>
        public FileSystemShellView FileCustomAudioHandlers {
            get {
                if ((this.audioHandlers == null)) {
                    this.LoadAudioHandlers();
                }
                return this.audioHandlers;
            }
            set {
                if ((value == null)) {
                    this.audioHandlers = null;
                }
            }
        }
        
        /// <summary>
        /// Passes the page ViewState's PageWindowSize and CurrentPageIndex as the PageSize and
        /// WindowSize arguments. Refresh is false, so an existing view is kept as it is.
        /// </summary>
        public void LoadAudioHandlers() {
            if (((this.page != null) 
                        && (this.page.ViewState != null))) {
                this.LoadAudioHandlers(this.page.ViewState.PageWindowSize, this.page.ViewState.CurrentPageIndex, false);
            }
            else {
                // With no page or no ViewState, the defaults are a PageSize of 20 and a WindowSize
                // of 50.
                this.LoadAudioHandlers(20, 50, false);
            }
        }
        
        /// <summary>
        /// Builds or updates the audio view and points it at the record's audio handlers. Without
        /// Refresh, an existing view is left untouched. Example: with a view cached,
        /// LoadAudioHandlers(20, 50, true) reuses it, sets PageWindowSize and PageStep to 20 if
        /// they differ and CurrentPageIndex to 50, flags the record for reload, reassigns the
        /// source and calls Reload.
        /// </summary>
        public void LoadAudioHandlers(int PageSize, int WindowSize, bool Refresh) {
            if (((Refresh == false) 
                        && (this.audioHandlers != null))) {
                return;
            }
            if ((this.audioHandlers == null)) {
                this.audioHandlers = new FileSystemShellView();
            }
            // PageSize sets both the window size and the step, so paging moves by one whole
            // window. FindByName and FindByPath later step by this same value.
            if ((this.audioHandlers.PageWindowSize != PageSize)) {
                this.audioHandlers.PageWindowSize = PageSize;
                this.audioHandlers.PageStep = PageSize;
            }
            // WindowSize is stored in CurrentPageIndex, not in a size property.
            if ((this.audioHandlers.CurrentPageIndex != WindowSize)) {
                this.audioHandlers.CurrentPageIndex = WindowSize;
            }
            // Outside sync mode the view reads FileRecords from a FileRecord8; in sync mode it
            // reads FileLinks from an ApplicationRecord. Refresh lowers the loaded flag, or raises
            // the reload flag, before the source is assigned.
            if ((FileSystemSyncView.IsEnabled == false)) {
                if ((Refresh == true)) {
                    (this.Entity as Data.FileSystemVShellDB.FileRecord8).AudioHandlersLoaded = false;
                }
                this.audioHandlers.FileRecords = (this.Entity as Data.FileSystemVShellDB.FileRecord8).FileCustomAudioHandlers;
            }
            else {
                if ((Refresh == true)) {
                    (this.Entity as Data.FileSystemVShellDB.ApplicationRecord).NeedsAudioReload = true;
                }
                this.audioHandlers.FileLinks = (this.Entity as Data.FileSystemVShellDB.ApplicationRecord).FileCustomAudioHandlers;
            }
            // Reload runs on the calling thread here. The asynchronous path defers it to
            // EndLoadAudioHandlers on the main dispatcher.
            this.audioHandlers.Reload();
        }
        
        /// <summary>
        /// Asynchronous counterpart of the parameterless LoadAudioHandlers, with the same page or
        /// default sizes and no refresh.
        /// </summary>
        public IAsyncResult BeginLoadAudioHandlers(Dispatcher main_dispatcher, AsyncCallback callback, object asyncState) {
            if (((this.page != null) 
                        && (this.page.ViewState != null))) {
                return this.BeginLoadAudioHandlers(this.page.ViewState.PageWindowSize, this.page.ViewState.CurrentPageIndex, false, main_dispatcher, callback, asyncState);
            }
            else {
                return this.BeginLoadAudioHandlers(20, 50, false, main_dispatcher, callback, asyncState);
            }
        }
        
        /// <summary>
        /// Starts an audio load on a pool thread. If a view is cached and Refresh is false, nothing
        /// starts: the callback, if any, runs at once on the calling thread with a
        /// CompletedAsyncResult carrying asyncState. No End call or Reload happens on that path,
        /// and the method returns null.
        /// </summary>
        public IAsyncResult BeginLoadAudioHandlers(int PageSize, int WindowSize, bool Refresh, Dispatcher main_dispatcher, AsyncCallback callback, object asyncState) {
            if (((Refresh == false) 
                        && (this.audioHandlers != null))) {
                if ((callback != null)) {
                    CompletedAsyncResult completed = new CompletedAsyncResult();
                    completed.AsyncState = asyncState;
                    callback(completed);
                }
                return null;
            }
            // Stored before the worker starts, so EndLoadAudioHandlers can reach the main
            // dispatcher from whichever thread calls it. The immediate-completion path returns
            // before this and leaves the stored dispatcher unchanged.
            this.mainDispatcher = main_dispatcher;
            // Captured by both the worker and the completion delegate. The worker sets it before
            // returning, and the completion delegate runs only after the worker has finished, so
            // it sees the final value.
            bool audioSkipped = false;
            Action del = delegate() {
                this.audioLoading = false;
                lock (this) {
                    // The worker clears the flag and reads it back inside the lock. It reads true
                    // only if an End call for this kind set it in between. In that case this load
                    // is abandoned and the caller is completed through End with a
                    // CompletedAsyncResult. The BeginInvoke completion below then skips its own
                    // End call, so End runs once on either path.
                    if (this.audioLoading) {
                        // The CompletedAsyncResult stands in for the pool's result on this path
                        // and carries the caller's asyncState.
                        CompletedAsyncResult skipped = new CompletedAsyncResult();
                        skipped.AsyncState = asyncState;
                        this.EndLoadAudioHandlers(skipped, callback);
                        audioSkipped = true;
                        return;
                    }
                    // A new view always replaces the cached one here, even when one existed and
                    // Refresh was true. It is constructed on the main dispatcher's thread while
                    // the worker waits. Sizes and source are then applied from the worker thread
                    // with the lock still held.
                    main_dispatcher.Invoke(new Action(delegate() {
                                this.audioHandlers = new FileSystemShellView();
                            }), null);
                    if ((this.audioHandlers.PageWindowSize != PageSize)) {
                        this.audioHandlers.PageWindowSize = PageSize;
                        this.audioHandlers.PageStep = PageSize;
                    }
                    if ((this.audioHandlers.CurrentPageIndex != WindowSize)) {
                        this.audioHandlers.CurrentPageIndex = WindowSize;
                    }
                    // No Reload here: the worker only configures the view, and
                    // EndLoadAudioHandlers reloads it on the main dispatcher.
                    if ((FileSystemSyncView.IsEnabled == false)) {
                        if ((Refresh == true)) {
                            (this.Entity as Data.FileSystemVShellDB.FileRecord8).AudioHandlersLoaded = false;
                        }
                        this.audioHandlers.FileRecords = (this.Entity as Data.FileSystemVShellDB.FileRecord8).FileCustomAudioHandlers;
                    }
                    else {
                        if ((Refresh == true)) {
                            (this.Entity as Data.FileSystemVShellDB.ApplicationRecord).NeedsAudioReload = true;
                        }
                        this.audioHandlers.FileLinks = (this.Entity as Data.FileSystemVShellDB.ApplicationRecord).FileCustomAudioHandlers;
                    }
                }
            };
            // The Action runs on a thread-pool thread through the delegate's asynchronous invoke.
            // When it returns from a load that was not abandoned, End is called with the pool's
            // IAsyncResult, whose AsyncState is asyncState.
            return del.BeginInvoke(new AsyncCallback(delegate(IAsyncResult ar) {
                                // Runs on a pool thread after the worker returns. A skipped load
                                // has already called End inside the worker, so calling it again
                                // here is avoided.
                                if ((audioSkipped == false)) {
                                    this.EndLoadAudioHandlers(ar, callback);
                                }
                            }), asyncState);
        }
        
        /// <summary>
        /// Finishes an audio load on the main dispatcher. From any other thread it invokes itself
        /// there through AsyncInvoker and blocks until done. On the dispatcher thread it reloads
        /// the view and then passes the given result to the callback. The flag it sets first is
        /// what a worker of the same kind checks under the lock.
        /// </summary>
        public void EndLoadAudioHandlers(IAsyncResult ae, AsyncCallback callback) {
            this.audioLoading = true;
            // mainDispatcher is the dispatcher stored by the most recent Begin call of any kind.
            if ((this.mainDispatcher.CheckAccess() == false)) {
                this.mainDispatcher.Invoke(new AsyncInvoker(this.EndLoadAudioHandlers), new object[] {
                            ae,
                            callback});
            }
            else {
                // ae is either the pool's IAsyncResult or a CompletedAsyncResult from an abandoned
                // load. Both carry the caller's asyncState.
                this.audioHandlers.Reload();
                if ((callback != null)) {
                    callback(ae);
                }
            }
        }
        
        /// <summary>
        /// Lazy accessor for the data-kind view, a ReferenceChainHost. A null assignment drops the
        /// cache; any other value is ignored.
        /// </summary>
        public ReferenceChainHost FileCustomDataHandlers {
            get {
                if ((this.dataHandlers == null)) {
                    this.LoadDataHandlers();
                }
                return this.dataHandlers;
            }
            set {
                if ((value == null)) {
                    this.dataHandlers = null;
                }
            }
        }
        
        /// <summary>
        /// Same defaults as the audio kind: the page ViewState's sizes, or 20 and 50.
        /// </summary>
        public void LoadDataHandlers() {
            if (((this.page != null) 
                        && (this.page.ViewState != null))) {
                this.LoadDataHandlers(this.page.ViewState.PageWindowSize, this.page.ViewState.CurrentPageIndex, false);
            }
            else {
                this.LoadDataHandlers(20, 50, false);
            }
        }
        
        /// <summary>
        /// Same build-or-update sequence as the audio load, using a ReferenceChainHost. Refresh
        /// lowers DataHandlersLoaded outside sync mode, or raises NeedsCustomReload inside it,
        /// before the record's FileCustomDataHandlers are assigned.
        /// </summary>
        public void LoadDataHandlers(int PageSize, int WindowSize, bool Refresh) {
            if (((Refresh == false) 
                        && (this.dataHandlers != null))) {
                return;
            }
            if ((this.dataHandlers == null)) {
                this.dataHandlers = new ReferenceChainHost();
            }
            if ((this.dataHandlers.PageWindowSize != PageSize)) {
                this.dataHandlers.PageWindowSize = PageSize;
                this.dataHandlers.PageStep = PageSize;
            }
            if ((this.dataHandlers.CurrentPageIndex != WindowSize)) {
                this.dataHandlers.CurrentPageIndex = WindowSize;
            }
            // Outside sync mode the source goes to FileRecords, in sync mode to FileLinks, just as
            // for the audio view.
            if ((FileSystemSyncView.IsEnabled == false)) {
                if ((Refresh == true)) {
                    (this.Entity as Data.FileSystemVShellDB.FileRecord8).DataHandlersLoaded = false;
                }
                this.dataHandlers.FileRecords = (this.Entity as Data.FileSystemVShellDB.FileRecord8).FileCustomDataHandlers;
            }
            else {
                if ((Refresh == true)) {
                    (this.Entity as Data.FileSystemVShellDB.ApplicationRecord).NeedsCustomReload = true;
                }
                this.dataHandlers.FileLinks = (this.Entity as Data.FileSystemVShellDB.ApplicationRecord).FileCustomDataHandlers;
            }
            // Loads synchronously on the calling thread.
            this.dataHandlers.Reload();
        }
        
        public IAsyncResult BeginLoadDataHandlers(Dispatcher main_dispatcher, AsyncCallback callback, object asyncState) {
            if (((this.page != null) 
                        && (this.page.ViewState != null))) {
                return this.BeginLoadDataHandlers(this.page.ViewState.PageWindowSize, this.page.ViewState.CurrentPageIndex, false, main_dispatcher, callback, asyncState);
            }
            else {
                return this.BeginLoadDataHandlers(20, 50, false, main_dispatcher, callback, asyncState);
            }
        }
        
        /// <summary>
        /// Asynchronous data-kind load. A cached view with Refresh false completes at once through
        /// the callback and returns null. Otherwise a worker builds a new view under lock(this).
        /// </summary>
        public IAsyncResult BeginLoadDataHandlers(int PageSize, int WindowSize, bool Refresh, Dispatcher main_dispatcher, AsyncCallback callback, object asyncState) {
            if (((Refresh == false) 
                        && (this.dataHandlers != null))) {
                if ((callback != null)) {
                    CompletedAsyncResult completed = new CompletedAsyncResult();
                    completed.AsyncState = asyncState;
                    callback(completed);
                }
                return null;
            }
            // Overwrites the dispatcher shared with the other six kinds, so any End still pending
            // for another kind now marshals here as well.
            this.mainDispatcher = main_dispatcher;
            bool dataSkipped = false;
            Action del = delegate() {
                this.dataLoading = false;
                // The monitor is this wrapper, shared by the workers of all seven kinds, so
                // concurrent loads of different kinds on one wrapper are configured one at a time.
                lock (this) {
                    if (this.dataLoading) {
                        CompletedAsyncResult skipped = new CompletedAsyncResult();
                        skipped.AsyncState = asyncState;
                        this.EndLoadDataHandlers(skipped, callback);
                        dataSkipped = true;
                        return;
                    }
                    // Built on the main dispatcher's thread and configured from the worker
                    // afterwards.
                    main_dispatcher.Invoke(new Action(delegate() {
                                this.dataHandlers = new ReferenceChainHost();
                            }), null);
                    if ((this.dataHandlers.PageWindowSize != PageSize)) {
                        this.dataHandlers.PageWindowSize = PageSize;
                        this.dataHandlers.PageStep = PageSize;
                    }
                    if ((this.dataHandlers.CurrentPageIndex != WindowSize)) {
                        this.dataHandlers.CurrentPageIndex = WindowSize;
                    }
                    if ((FileSystemSyncView.IsEnabled == false)) {
                        if ((Refresh == true)) {
                            (this.Entity as Data.FileSystemVShellDB.FileRecord8).DataHandlersLoaded = false;
                        }
                        this.dataHandlers.FileRecords = (this.Entity as Data.FileSystemVShellDB.FileRecord8).FileCustomDataHandlers;
                    }
                    else {
                        if ((Refresh == true)) {
                            (this.Entity as Data.FileSystemVShellDB.ApplicationRecord).NeedsCustomReload = true;
                        }
                        this.dataHandlers.FileLinks = (this.Entity as Data.FileSystemVShellDB.ApplicationRecord).FileCustomDataHandlers;
                    }
                }
            };
            // The pool's result passed to End carries asyncState, so the callback sees the same
            // state on both paths.
            return del.BeginInvoke(new AsyncCallback(delegate(IAsyncResult ar) {
                                if ((dataSkipped == false)) {
                                    this.EndLoadDataHandlers(ar, callback);
                                }
                            }), asyncState);
        }
        
        /// <summary>
        /// Completes a data load on the stored main dispatcher by reloading the view and then
        /// calling back. Setting dataLoading first tells a data worker that has not yet taken the
        /// lock to abandon its load.
        /// </summary>
        public void EndLoadDataHandlers(IAsyncResult ae, AsyncCallback callback) {
            this.dataLoading = true;
            if ((this.mainDispatcher.CheckAccess() == false)) {
                this.mainDispatcher.Invoke(new AsyncInvoker(this.EndLoadDataHandlers), new object[] {
                            ae,
                            callback});
            }
            else {
                this.dataHandlers.Reload();
                if ((callback != null)) {
                    callback(ae);
                }
            }
        }
        
        /// <summary>
        /// Lazy accessor for the image-kind view, a CustomImageHandler. Only null can be assigned.
        /// </summary>
        public CustomImageHandler FileCustomImageHandlers {
            get {
                if ((this.imageHandlers == null)) {
                    this.LoadImageHandlers();
                }
                return this.imageHandlers;
            }
            set {
                if ((value == null)) {
                    this.imageHandlers = null;
                }
            }
        }
        
        public void LoadImageHandlers() {
            if (((this.page != null) 
                        && (this.page.ViewState != null))) {
                this.LoadImageHandlers(this.page.ViewState.PageWindowSize, this.page.ViewState.CurrentPageIndex, false);
            }
            else {
                this.LoadImageHandlers(20, 50, false);
            }
        }
        
        /// <summary>
        /// Image-kind load. PageSize sets PrefetchCount and CacheSize rather than a window and a
        /// step, and the sync-mode source is FileEntries instead of FileLinks. With the defaults:
        /// PrefetchCount 20, CacheSize 20, CurrentPageIndex 50.
        /// </summary>
        public void LoadImageHandlers(int PageSize, int WindowSize, bool Refresh) {
            if (((Refresh == false) 
                        && (this.imageHandlers != null))) {
                return;
            }
            if ((this.imageHandlers == null)) {
                this.imageHandlers = new CustomImageHandler();
            }
            if ((this.imageHandlers.PrefetchCount != PageSize)) {
                this.imageHandlers.PrefetchCount = PageSize;
                this.imageHandlers.CacheSize = PageSize;
            }
            if ((this.imageHandlers.CurrentPageIndex != WindowSize)) {
                this.imageHandlers.CurrentPageIndex = WindowSize;
            }
            // Refresh flags the record before its FileCustomImageHandlers are assigned, matching
            // the order used for the other kinds.
            if ((FileSystemSyncView.IsEnabled == false)) {
                if ((Refresh == true)) {
                    (this.Entity as Data.FileSystemVShellDB.FileRecord8).ImageHandlersLoaded = false;
                }
                this.imageHandlers.FileRecords = (this.Entity as Data.FileSystemVShellDB.FileRecord8).FileCustomImageHandlers;
            }
            else {
                if ((Refresh == true)) {
                    (this.Entity as Data.FileSystemVShellDB.ApplicationRecord).NeedsImageReload = true;
                }
                this.imageHandlers.FileEntries = (this.Entity as Data.FileSystemVShellDB.ApplicationRecord).FileCustomImageHandlers;
            }
            this.imageHandlers.Reload();
        }
        
        public IAsyncResult BeginLoadImageHandlers(Dispatcher main_dispatcher, AsyncCallback callback, object asyncState) {
            if (((this.page != null) 
                        && (this.page.ViewState != null))) {
                return this.BeginLoadImageHandlers(this.page.ViewState.PageWindowSize, this.page.ViewState.CurrentPageIndex, false, main_dispatcher, callback, asyncState);
            }
            else {
                return this.BeginLoadImageHandlers(20, 50, false, main_dispatcher, callback, asyncState);
            }
        }
        
        /// <summary>
        /// Asynchronous image-kind load. An abandoned load finishes through EndLoadImageHandlers
        /// with a CompletedAsyncResult; a completed one finishes through the completion delegate
        /// with the pool's result.
        /// </summary>
        public IAsyncResult BeginLoadImageHandlers(int PageSize, int WindowSize, bool Refresh, Dispatcher main_dispatcher, AsyncCallback callback, object asyncState) {
            if (((Refresh == false) 
                        && (this.imageHandlers != null))) {
                if ((callback != null)) {
                    CompletedAsyncResult completed = new CompletedAsyncResult();
                    completed.AsyncState = asyncState;
                    callback(completed);
                }
                return null;
            }
            this.mainDispatcher = main_dispatcher;
            bool imageSkipped = false;
            Action del = delegate() {
                this.imageLoading = false;
                lock (this) {
                    if (this.imageLoading) {
                        CompletedAsyncResult skipped = new CompletedAsyncResult();
                        skipped.AsyncState = asyncState;
                        this.EndLoadImageHandlers(skipped, callback);
                        imageSkipped = true;
                        return;
                    }
                    // A new CustomImageHandler is created on the main dispatcher's thread.
                    // PrefetchCount and CacheSize are then set only if they differ from the new
                    // object's values.
                    main_dispatcher.Invoke(new Action(delegate() {
                                this.imageHandlers = new CustomImageHandler();
                            }), null);
                    if ((this.imageHandlers.PrefetchCount != PageSize)) {
                        this.imageHandlers.PrefetchCount = PageSize;
                        this.imageHandlers.CacheSize = PageSize;
                    }
                    if ((this.imageHandlers.CurrentPageIndex != WindowSize)) {
                        this.imageHandlers.CurrentPageIndex = WindowSize;
                    }
                    if ((FileSystemSyncView.IsEnabled == false)) {
                        if ((Refresh == true)) {
                            (this.Entity as Data.FileSystemVShellDB.FileRecord8).ImageHandlersLoaded = false;
                        }
                        this.imageHandlers.FileRecords = (this.Entity as Data.FileSystemVShellDB.FileRecord8).FileCustomImageHandlers;
                    }
                    else {
                        if ((Refresh == true)) {
                            (this.Entity as Data.FileSystemVShellDB.ApplicationRecord).NeedsImageReload = true;
                        }
                        this.imageHandlers.FileEntries = (this.Entity as Data.FileSystemVShellDB.ApplicationRecord).FileCustomImageHandlers;
                    }
                }
            };
            // imageSkipped keeps this delegate from calling End a second time after an abandoned
            // load.
            return del.BeginInvoke(new AsyncCallback(delegate(IAsyncResult ar) {
                                if ((imageSkipped == false)) {
                                    this.EndLoadImageHandlers(ar, callback);
                                }
                            }), asyncState);
        }
        
        /// <summary>
        /// Reloads the image view on the main dispatcher before the callback runs, so the callback
        /// sees the loaded view.
        /// </summary>
        public void EndLoadImageHandlers(IAsyncResult ae, AsyncCallback callback) {
            this.imageLoading = true;
            if ((this.mainDispatcher.CheckAccess() == false)) {
                this.mainDispatcher.Invoke(new AsyncInvoker(this.EndLoadImageHandlers), new object[] {
                            ae,
                            callback});
            }
            else {
                this.imageHandlers.Reload();
                if ((callback != null)) {
                    callback(ae);
                }
            }
        }
        
        /// <summary>
        /// Lazy accessor for the video-kind view, a FileSearchQueries. Only null can be assigned.
        /// </summary>
        public FileSearchQueries FileCustomVideoHandlers {
            get {
                if ((this.videoHandlers == null)) {
                    this.LoadVideoHandlers();
                }
                return this.videoHandlers;
            }
            set {
                if ((value == null)) {
                    this.videoHandlers = null;
                }
            }
        }
        
        public void LoadVideoHandlers() {
            if (((this.page != null) 
                        && (this.page.ViewState != null))) {
                this.LoadVideoHandlers(this.page.ViewState.PageWindowSize, this.page.ViewState.CurrentPageIndex, false);
            }
            else {
                this.LoadVideoHandlers(20, 50, false);
            }
        }
        
        /// <summary>
        /// Video-kind load. PageSize goes to PageIndex and PageStep, and WindowSize to
        /// CurrentPageIndex. The source is FileSystemItems outside sync mode and FileEntryItems
        /// inside it. Example: LoadVideoHandlers(30, 2, false) with nothing cached builds a view
        /// with PageIndex 30, PageStep 30 and CurrentPageIndex 2, then reloads it.
        /// </summary>
        public void LoadVideoHandlers(int PageSize, int WindowSize, bool Refresh) {
            if (((Refresh == false) 
                        && (this.videoHandlers != null))) {
                return;
            }
            if ((this.videoHandlers == null)) {
                this.videoHandlers = new FileSearchQueries();
            }
            if ((this.videoHandlers.PageIndex != PageSize)) {
                this.videoHandlers.PageIndex = PageSize;
                this.videoHandlers.PageStep = PageSize;
            }
            if ((this.videoHandlers.CurrentPageIndex != WindowSize)) {
                this.videoHandlers.CurrentPageIndex = WindowSize;
            }
            // Refresh lowers VideoHandlersLoaded, or raises NeedsVideoReload, before the source is
            // assigned.
            if ((FileSystemSyncView.IsEnabled == false)) {
                if ((Refresh == true)) {
                    (this.Entity as Data.FileSystemVShellDB.FileRecord8).VideoHandlersLoaded = false;
                }
                this.videoHandlers.FileSystemItems = (this.Entity as Data.FileSystemVShellDB.FileRecord8).FileCustomVideoHandlers;
            }
            else {
                if ((Refresh == true)) {
                    (this.Entity as Data.FileSystemVShellDB.ApplicationRecord).NeedsVideoReload = true;
                }
                this.videoHandlers.FileEntryItems = (this.Entity as Data.FileSystemVShellDB.ApplicationRecord).FileCustomVideoHandlers;
            }
            this.videoHandlers.Reload();
        }
        
        public IAsyncResult BeginLoadVideoHandlers(Dispatcher main_dispatcher, AsyncCallback callback, object asyncState) {
            if (((this.page != null) 
                        && (this.page.ViewState != null))) {
                return this.BeginLoadVideoHandlers(this.page.ViewState.PageWindowSize, this.page.ViewState.CurrentPageIndex, false, main_dispatcher, callback, asyncState);
            }
            else {
                return this.BeginLoadVideoHandlers(20, 50, false, main_dispatcher, callback, asyncState);
            }
        }
        
        /// <summary>
        /// Asynchronous video-kind load, with the same shortcut: a cached view with Refresh false
        /// completes at once and returns null.
        /// </summary>
        public IAsyncResult BeginLoadVideoHandlers(int PageSize, int WindowSize, bool Refresh, Dispatcher main_dispatcher, AsyncCallback callback, object asyncState) {
            if (((Refresh == false) 
                        && (this.videoHandlers != null))) {
                if ((callback != null)) {
                    CompletedAsyncResult completed = new CompletedAsyncResult();
                    completed.AsyncState = asyncState;
                    callback(completed);
                }
                return null;
            }
            this.mainDispatcher = main_dispatcher;
            bool videoSkipped = false;
            Action del = delegate() {
                this.videoLoading = false;
                lock (this) {
                    if (this.videoLoading) {
                        CompletedAsyncResult skipped = new CompletedAsyncResult();
                        skipped.AsyncState = asyncState;
                        this.EndLoadVideoHandlers(skipped, callback);
                        videoSkipped = true;
                        return;
                    }
                    // A new FileSearchQueries is built on the main dispatcher's thread. PageIndex
                    // is then compared with PageSize, as in the synchronous load.
                    main_dispatcher.Invoke(new Action(delegate() {
                                this.videoHandlers = new FileSearchQueries();
                            }), null);
                    if ((this.videoHandlers.PageIndex != PageSize)) {
                        this.videoHandlers.PageIndex = PageSize;
                        this.videoHandlers.PageStep = PageSize;
                    }
                    if ((this.videoHandlers.CurrentPageIndex != WindowSize)) {
                        this.videoHandlers.CurrentPageIndex = WindowSize;
                    }
                    if ((FileSystemSyncView.IsEnabled == false)) {
                        if ((Refresh == true)) {
                            (this.Entity as Data.FileSystemVShellDB.FileRecord8).VideoHandlersLoaded = false;
                        }
                        this.videoHandlers.FileSystemItems = (this.Entity as Data.FileSystemVShellDB.FileRecord8).FileCustomVideoHandlers;
                    }
                    else {
                        if ((Refresh == true)) {
                            (this.Entity as Data.FileSystemVShellDB.ApplicationRecord).NeedsVideoReload = true;
                        }
                        this.videoHandlers.FileEntryItems = (this.Entity as Data.FileSystemVShellDB.ApplicationRecord).FileCustomVideoHandlers;
                    }
                }
            };
            return del.BeginInvoke(new AsyncCallback(delegate(IAsyncResult ar) {
                                if ((videoSkipped == false)) {
                                    this.EndLoadVideoHandlers(ar, callback);
                                }
                            }), asyncState);
        }
        
        /// <summary>
        /// Runs the video Reload and the callback on the main dispatcher, invoking itself there
        /// when called from a pool thread.
        /// </summary>
        public void EndLoadVideoHandlers(IAsyncResult ae, AsyncCallback callback) {
            this.videoLoading = true;
            if ((this.mainDispatcher.CheckAccess() == false)) {
                this.mainDispatcher.Invoke(new AsyncInvoker(this.EndLoadVideoHandlers), new object[] {
                            ae,
                            callback});
            }
            else {
                this.videoHandlers.Reload();
                if ((callback != null)) {
                    callback(ae);
                }
            }
        }
        
        /// <summary>
        /// Lazy accessor for the web-URL view, a FileListVShellView. Only null can be assigned.
        /// </summary>
        public FileListVShellView FileCustomWebUrlHandlers {
            get {
                if ((this.webUrlHandlers == null)) {
                    this.LoadWebUrlHandlers();
                }
                return this.webUrlHandlers;
            }
            set {
                if ((value == null)) {
                    this.webUrlHandlers = null;
                }
            }
        }
        
        public void LoadWebUrlHandlers() {
            if (((this.page != null) 
                        && (this.page.ViewState != null))) {
                this.LoadWebUrlHandlers(this.page.ViewState.PageWindowSize, this.page.ViewState.CurrentPageIndex, false);
            }
            else {
                this.LoadWebUrlHandlers(20, 50, false);
            }
        }
        
        /// <summary>
        /// Web-URL load. PageSize sets both LeadingPages and TrailingPages, and WindowSize sets the
        /// view's PageSize. The source is ApplicationSource outside sync mode and FileSource inside
        /// it. The view is refreshed with ShowQuery rather than Reload.
        /// </summary>
        public void LoadWebUrlHandlers(int PageSize, int WindowSize, bool Refresh) {
            if (((Refresh == false) 
                        && (this.webUrlHandlers != null))) {
                return;
            }
            if ((this.webUrlHandlers == null)) {
                this.webUrlHandlers = new FileListVShellView();
            }
            // With the defaults this gives LeadingPages 20, TrailingPages 20 and PageSize 50.
            if ((this.webUrlHandlers.LeadingPages != PageSize)) {
                this.webUrlHandlers.LeadingPages = PageSize;
                this.webUrlHandlers.TrailingPages = PageSize;
            }
            if ((this.webUrlHandlers.PageSize != WindowSize)) {
                this.webUrlHandlers.PageSize = WindowSize;
            }
            if ((FileSystemSyncView.IsEnabled == false)) {
                if ((Refresh == true)) {
                    (this.Entity as Data.FileSystemVShellDB.FileRecord8).WebUrlHandlersLoaded = false;
                }
                this.webUrlHandlers.ApplicationSource = (this.Entity as Data.FileSystemVShellDB.FileRecord8).FileCustomWebUrlHandlers;
            }
            else {
                if ((Refresh == true)) {
                    (this.Entity as Data.FileSystemVShellDB.ApplicationRecord).NeedsWebUrlReload = true;
                }
                this.webUrlHandlers.FileSource = (this.Entity as Data.FileSystemVShellDB.ApplicationRecord).FileCustomWebUrlHandlers;
            }
            // ShowQuery plays the role that Reload plays for the other kinds, and runs on the
            // calling thread.
            this.webUrlHandlers.ShowQuery();
        }
        
        public IAsyncResult BeginLoadWebUrlHandlers(Dispatcher main_dispatcher, AsyncCallback callback, object asyncState) {
            if (((this.page != null) 
                        && (this.page.ViewState != null))) {
                return this.BeginLoadWebUrlHandlers(this.page.ViewState.PageWindowSize, this.page.ViewState.CurrentPageIndex, false, main_dispatcher, callback, asyncState);
            }
            else {
                return this.BeginLoadWebUrlHandlers(20, 50, false, main_dispatcher, callback, asyncState);
            }
        }
        
        /// <summary>
        /// Asynchronous web-URL load. The worker only configures the view; ShowQuery runs later in
        /// EndLoadWebUrlHandlers.
        /// </summary>
        public IAsyncResult BeginLoadWebUrlHandlers(int PageSize, int WindowSize, bool Refresh, Dispatcher main_dispatcher, AsyncCallback callback, object asyncState) {
            if (((Refresh == false) 
                        && (this.webUrlHandlers != null))) {
                if ((callback != null)) {
                    CompletedAsyncResult completed = new CompletedAsyncResult();
                    completed.AsyncState = asyncState;
                    callback(completed);
                }
                return null;
            }
            this.mainDispatcher = main_dispatcher;
            bool webUrlSkipped = false;
            Action del = delegate() {
                this.webUrlLoading = false;
                lock (this) {
                    if (this.webUrlLoading) {
                        CompletedAsyncResult skipped = new CompletedAsyncResult();
                        skipped.AsyncState = asyncState;
                        this.EndLoadWebUrlHandlers(skipped, callback);
                        webUrlSkipped = true;
                        return;
                    }
                    // A new FileListVShellView is built on the main dispatcher's thread; its
                    // LeadingPages and TrailingPages are set from PageSize afterwards.
                    main_dispatcher.Invoke(new Action(delegate() {
                                this.webUrlHandlers = new FileListVShellView();
                            }), null);
                    if ((this.webUrlHandlers.LeadingPages != PageSize)) {
                        this.webUrlHandlers.LeadingPages = PageSize;
                        this.webUrlHandlers.TrailingPages = PageSize;
                    }
                    if ((this.webUrlHandlers.PageSize != WindowSize)) {
                        this.webUrlHandlers.PageSize = WindowSize;
                    }
                    if ((FileSystemSyncView.IsEnabled == false)) {
                        if ((Refresh == true)) {
                            (this.Entity as Data.FileSystemVShellDB.FileRecord8).WebUrlHandlersLoaded = false;
                        }
                        this.webUrlHandlers.ApplicationSource = (this.Entity as Data.FileSystemVShellDB.FileRecord8).FileCustomWebUrlHandlers;
                    }
                    else {
                        if ((Refresh == true)) {
                            (this.Entity as Data.FileSystemVShellDB.ApplicationRecord).NeedsWebUrlReload = true;
                        }
                        this.webUrlHandlers.FileSource = (this.Entity as Data.FileSystemVShellDB.ApplicationRecord).FileCustomWebUrlHandlers;
                    }
                }
            };
            return del.BeginInvoke(new AsyncCallback(delegate(IAsyncResult ar) {
                                if ((webUrlSkipped == false)) {
                                    this.EndLoadWebUrlHandlers(ar, callback);
                                }
                            }), asyncState);
        }
        
        /// <summary>
        /// Calls ShowQuery, not Reload, on the main dispatcher before invoking the callback.
        /// </summary>
        public void EndLoadWebUrlHandlers(IAsyncResult ae, AsyncCallback callback) {
            this.webUrlLoading = true;
            if ((this.mainDispatcher.CheckAccess() == false)) {
                this.mainDispatcher.Invoke(new AsyncInvoker(this.EndLoadWebUrlHandlers), new object[] {
                            ae,
                            callback});
            }
            else {
                this.webUrlHandlers.ShowQuery();
                if ((callback != null)) {
                    callback(ae);
                }
            }
        }
        
        /// <summary>
        /// Lazy accessor for the executable view, a FileSystemDataView. Its name,
        /// FileExecutableHandlers, is also the string that Filters and the query methods use for
        /// this kind.
        /// </summary>
        public FileSystemDataView FileExecutableHandlers {
            get {
                if ((this.executableHandlers == null)) {
                    this.LoadExecutableHandlers();
                }
                return this.executableHandlers;
            }
            set {
                if ((value == null)) {
                    this.executableHandlers = null;
                }
            }
        }
        
        public void LoadExecutableHandlers() {
            if (((this.page != null) 
                        && (this.page.ViewState != null))) {
                this.LoadExecutableHandlers(this.page.ViewState.PageWindowSize, this.page.ViewState.CurrentPageIndex, false);
            }
            else {
                this.LoadExecutableHandlers(20, 50, false);
            }
        }
        
        /// <summary>
        /// Executable load. PageSize sets PageIndex and PageStep, and WindowSize sets PageSize. The
        /// source is EntitySource outside sync mode and RecordSource inside it, and the view is
        /// refreshed with RefreshSelection. With the defaults: PageIndex 20, PageStep 20, PageSize
        /// 50.
        /// </summary>
        public void LoadExecutableHandlers(int PageSize, int WindowSize, bool Refresh) {
            if (((Refresh == false) 
                        && (this.executableHandlers != null))) {
                return;
            }
            if ((this.executableHandlers == null)) {
                this.executableHandlers = new FileSystemDataView();
            }
            if ((this.executableHandlers.PageIndex != PageSize)) {
                this.executableHandlers.PageIndex = PageSize;
                this.executableHandlers.PageStep = PageSize;
            }
            if ((this.executableHandlers.PageSize != WindowSize)) {
                this.executableHandlers.PageSize = WindowSize;
            }
            // Refresh lowers ExecutableHandlersLoaded, or raises NeedsExecutableReload, before the
            // record's FileExecutableHandlers are assigned.
            if ((FileSystemSyncView.IsEnabled == false)) {
                if ((Refresh == true)) {
                    (this.Entity as Data.FileSystemVShellDB.FileRecord8).ExecutableHandlersLoaded = false;
                }
                this.executableHandlers.EntitySource = (this.Entity as Data.FileSystemVShellDB.FileRecord8).FileExecutableHandlers;
            }
            else {
                if ((Refresh == true)) {
                    (this.Entity as Data.FileSystemVShellDB.ApplicationRecord).NeedsExecutableReload = true;
                }
                this.executableHandlers.RecordSource = (this.Entity as Data.FileSystemVShellDB.ApplicationRecord).FileExecutableHandlers;
            }
            this.executableHandlers.RefreshSelection();
        }
        
        public IAsyncResult BeginLoadExecutableHandlers(Dispatcher main_dispatcher, AsyncCallback callback, object asyncState) {
            if (((this.page != null) 
                        && (this.page.ViewState != null))) {
                return this.BeginLoadExecutableHandlers(this.page.ViewState.PageWindowSize, this.page.ViewState.CurrentPageIndex, false, main_dispatcher, callback, asyncState);
            }
            else {
                return this.BeginLoadExecutableHandlers(20, 50, false, main_dispatcher, callback, asyncState);
            }
        }
        
        /// <summary>
        /// Asynchronous executable load. executableSkipped keeps the completion delegate from
        /// calling End a second time after an abandoned load.
        /// </summary>
        public IAsyncResult BeginLoadExecutableHandlers(int PageSize, int WindowSize, bool Refresh, Dispatcher main_dispatcher, AsyncCallback callback, object asyncState) {
            if (((Refresh == false) 
                        && (this.executableHandlers != null))) {
                if ((callback != null)) {
                    CompletedAsyncResult completed = new CompletedAsyncResult();
                    completed.AsyncState = asyncState;
                    callback(completed);
                }
                return null;
            }
            this.mainDispatcher = main_dispatcher;
            bool executableSkipped = false;
            Action del = delegate() {
                this.executableLoading = false;
                lock (this) {
                    if (this.executableLoading) {
                        CompletedAsyncResult skipped = new CompletedAsyncResult();
                        skipped.AsyncState = asyncState;
                        this.EndLoadExecutableHandlers(skipped, callback);
                        executableSkipped = true;
                        return;
                    }
                    // A new FileSystemDataView is built on the main dispatcher's thread; its
                    // PageIndex and PageSize are set from the worker afterwards.
                    main_dispatcher.Invoke(new Action(delegate() {
                                this.executableHandlers = new FileSystemDataView();
                            }), null);
                    if ((this.executableHandlers.PageIndex != PageSize)) {
                        this.executableHandlers.PageIndex = PageSize;
                        this.executableHandlers.PageStep = PageSize;
                    }
                    if ((this.executableHandlers.PageSize != WindowSize)) {
                        this.executableHandlers.PageSize = WindowSize;
                    }
                    if ((FileSystemSyncView.IsEnabled == false)) {
                        if ((Refresh == true)) {
                            (this.Entity as Data.FileSystemVShellDB.FileRecord8).ExecutableHandlersLoaded = false;
                        }
                        this.executableHandlers.EntitySource = (this.Entity as Data.FileSystemVShellDB.FileRecord8).FileExecutableHandlers;
                    }
                    else {
                        if ((Refresh == true)) {
                            (this.Entity as Data.FileSystemVShellDB.ApplicationRecord).NeedsExecutableReload = true;
                        }
                        this.executableHandlers.RecordSource = (this.Entity as Data.FileSystemVShellDB.ApplicationRecord).FileExecutableHandlers;
                    }
                }
            };
            return del.BeginInvoke(new AsyncCallback(delegate(IAsyncResult ar) {
                                if ((executableSkipped == false)) {
                                    this.EndLoadExecutableHandlers(ar, callback);
                                }
                            }), asyncState);
        }
        
        /// <summary>
        /// Runs RefreshSelection on the main dispatcher, then calls the callback.
        /// </summary>
        public void EndLoadExecutableHandlers(IAsyncResult ae, AsyncCallback callback) {
            this.executableLoading = true;
            if ((this.mainDispatcher.CheckAccess() == false)) {
                this.mainDispatcher.Invoke(new AsyncInvoker(this.EndLoadExecutableHandlers), new object[] {
                            ae,
                            callback});
            }
            else {
                this.executableHandlers.RefreshSelection();
                if ((callback != null)) {
                    callback(ae);
                }
            }
        }
        
        /// <summary>
        /// Lazy accessor for the library view, a FileLibraryViewModel. Only null can be assigned.
        /// </summary>
        public FileLibraryViewModel FileLibraryHandlers {
            get {
                if ((this.libraryHandlers == null)) {
                    this.LoadLibraryHandlers();
                }
                return this.libraryHandlers;
            }
            set {
                if ((value == null)) {
                    this.libraryHandlers = null;
                }
            }
        }
        
        public void LoadLibraryHandlers() {
            if (((this.page != null) 
                        && (this.page.ViewState != null))) {
                this.LoadLibraryHandlers(this.page.ViewState.PageWindowSize, this.page.ViewState.CurrentPageIndex, false);
            }
            else {
                this.LoadLibraryHandlers(20, 50, false);
            }
        }
        
        /// <summary>
        /// Library load. PageSize sets MinPageItems and MaxPageItems to the same value, and
        /// WindowSize sets CurrentPageIndex. The source is FileRecords outside sync mode and
        /// FileEntries inside it. With the defaults: MinPageItems 20, MaxPageItems 20,
        /// CurrentPageIndex 50.
        /// </summary>
        public void LoadLibraryHandlers(int PageSize, int WindowSize, bool Refresh) {
            if (((Refresh == false) 
                        && (this.libraryHandlers != null))) {
                return;
            }
            if ((this.libraryHandlers == null)) {
                this.libraryHandlers = new FileLibraryViewModel();
            }
            if ((this.libraryHandlers.MinPageItems != PageSize)) {
                this.libraryHandlers.MinPageItems = PageSize;
                this.libraryHandlers.MaxPageItems = PageSize;
            }
            if ((this.libraryHandlers.CurrentPageIndex != WindowSize)) {
                this.libraryHandlers.CurrentPageIndex = WindowSize;
            }
            // Refresh lowers LibraryHandlersLoaded, or raises NeedsLibraryReload, before the
            // record's FileLibraryHandlers are assigned.
            if ((FileSystemSyncView.IsEnabled == false)) {
                if ((Refresh == true)) {
                    (this.Entity as Data.FileSystemVShellDB.FileRecord8).LibraryHandlersLoaded = false;
                }
                this.libraryHandlers.FileRecords = (this.Entity as Data.FileSystemVShellDB.FileRecord8).FileLibraryHandlers;
            }
            else {
                if ((Refresh == true)) {
                    (this.Entity as Data.FileSystemVShellDB.ApplicationRecord).NeedsLibraryReload = true;
                }
                this.libraryHandlers.FileEntries = (this.Entity as Data.FileSystemVShellDB.ApplicationRecord).FileLibraryHandlers;
            }
            this.libraryHandlers.Reload();
        }
        
        public IAsyncResult BeginLoadLibraryHandlers(Dispatcher main_dispatcher, AsyncCallback callback, object asyncState) {
            if (((this.page != null) 
                        && (this.page.ViewState != null))) {
                return this.BeginLoadLibraryHandlers(this.page.ViewState.PageWindowSize, this.page.ViewState.CurrentPageIndex, false, main_dispatcher, callback, asyncState);
            }
            else {
                return this.BeginLoadLibraryHandlers(20, 50, false, main_dispatcher, callback, asyncState);
            }
        }
        
        /// <summary>
        /// Asynchronous library load. It sets libraryLoading, mainDispatcher and librarySkipped in
        /// the same way as the other six kinds.
        /// </summary>
        public IAsyncResult BeginLoadLibraryHandlers(int PageSize, int WindowSize, bool Refresh, Dispatcher main_dispatcher, AsyncCallback callback, object asyncState) {
            if (((Refresh == false) 
                        && (this.libraryHandlers != null))) {
                if ((callback != null)) {
                    CompletedAsyncResult completed = new CompletedAsyncResult();
                    completed.AsyncState = asyncState;
                    callback(completed);
                }
                return null;
            }
            this.mainDispatcher = main_dispatcher;
            bool librarySkipped = false;
            Action del = delegate() {
                this.libraryLoading = false;
                lock (this) {
                    if (this.libraryLoading) {
                        CompletedAsyncResult skipped = new CompletedAsyncResult();
                        skipped.AsyncState = asyncState;
                        this.EndLoadLibraryHandlers(skipped, callback);
                        librarySkipped = true;
                        return;
                    }
                    // A new FileLibraryViewModel is built on the main dispatcher's thread and then
                    // configured from the worker while the lock is held.
                    main_dispatcher.Invoke(new Action(delegate() {
                                this.libraryHandlers = new FileLibraryViewModel();
                            }), null);
                    if ((this.libraryHandlers.MinPageItems != PageSize)) {
                        this.libraryHandlers.MinPageItems = PageSize;
                        this.libraryHandlers.MaxPageItems = PageSize;
                    }
                    if ((this.libraryHandlers.CurrentPageIndex != WindowSize)) {
                        this.libraryHandlers.CurrentPageIndex = WindowSize;
                    }
                    if ((FileSystemSyncView.IsEnabled == false)) {
                        if ((Refresh == true)) {
                            (this.Entity as Data.FileSystemVShellDB.FileRecord8).LibraryHandlersLoaded = false;
                        }
                        this.libraryHandlers.FileRecords = (this.Entity as Data.FileSystemVShellDB.FileRecord8).FileLibraryHandlers;
                    }
                    else {
                        if ((Refresh == true)) {
                            (this.Entity as Data.FileSystemVShellDB.ApplicationRecord).NeedsLibraryReload = true;
                        }
                        this.libraryHandlers.FileEntries = (this.Entity as Data.FileSystemVShellDB.ApplicationRecord).FileLibraryHandlers;
                    }
                }
            };
            return del.BeginInvoke(new AsyncCallback(delegate(IAsyncResult ar) {
                                if ((librarySkipped == false)) {
                                    this.EndLoadLibraryHandlers(ar, callback);
                                }
                            }), asyncState);
        }
        
        /// <summary>
        /// Reloads the library view on the main dispatcher, then calls back.
        /// </summary>
        public void EndLoadLibraryHandlers(IAsyncResult ae, AsyncCallback callback) {
            this.libraryLoading = true;
            if ((this.mainDispatcher.CheckAccess() == false)) {
                this.mainDispatcher.Invoke(new AsyncInvoker(this.EndLoadLibraryHandlers), new object[] {
                            ae,
                            callback});
            }
            else {
                this.libraryHandlers.Reload();
                if ((callback != null)) {
                    callback(ae);
                }
            }
        }
        
        /// <summary>
        /// Returns null in this class, so Children yields only the archive.
        /// </summary>
        protected IDocumentEntity[] ExtraChildren {
            get {
                return null;
            }
        }
        
        /// <summary>
        /// Constant true for every wrapper.
        /// </summary>
        public bool IsReadOnly2 {
            get {
                return true;
            }
        }
        
        /// <summary>
        /// Reading this makes all seven handler views load through their property getters, then
        /// concatenates each view's documents in a fixed order: audio, data, image, video, web URL,
        /// executable, library. A view that is already cached is read as it is, without a reload.
        /// </summary>
        public IDocumentEntity[] Siblings {
            get {
                IPagedDocument[] list = new IPagedDocument[] {
                        this.FileCustomAudioHandlers,
                        this.FileCustomDataHandlers,
                        this.FileCustomImageHandlers,
                        this.FileCustomVideoHandlers,
                        this.FileCustomWebUrlHandlers,
                        this.FileExecutableHandlers,
                        this.FileLibraryHandlers};
                List<IDocumentEntity> results = new List<IDocumentEntity>();
                // Every view is read through IPagedDocument.GetDocuments, including the web-URL
                // and executable views, which the query methods read through GetItems instead.
                foreach (IPagedDocument d in list) {
                    results.AddRange(d.GetDocuments());
                }
                return results.ToArray();
            }
        }
        
        /// <summary>
        /// Builds the seven page hosts once and caches them, one per kind, in the same order as
        /// Siblings. Each host's Name is the property-name string that the query methods switch on,
        /// and both Kind and TargetKind are set to that kind. Only a null assignment clears the
        /// cache; the next read then builds fresh hosts.
        /// </summary>
        public PageHost[] Filters {
            get {
                if ((this.filters == null)) {
                    List<PageHost> list = new List<PageHost>();
                    // Uses the factory on FileSystemSyncView when one is set, and a plain PageHost
                    // otherwise. The check is repeated for each of the seven hosts.
                    PageHost item = ((FileSystemSyncView.ViewFactory == null) ? new PageHost() : FileSystemSyncView.ViewFactory.Create());
                    item.Kind = RecordKind.Audio;
                    item.TargetKind = RecordKind.Audio;
                    item.Name = "FileCustomAudioHandlers";
                    // Every host starts as not loaded.
                    item.IsLoaded = false;
                    list.Add(item);
                    item = ((FileSystemSyncView.ViewFactory == null) ? new PageHost() : FileSystemSyncView.ViewFactory.Create());
                    item.Kind = RecordKind.Data2;
                    item.TargetKind = RecordKind.Data2;
                    item.Name = "FileCustomDataHandlers";
                    item.IsLoaded = false;
                    list.Add(item);
                    item = ((FileSystemSyncView.ViewFactory == null) ? new PageHost() : FileSystemSyncView.ViewFactory.Create());
                    item.Kind = RecordKind.Image;
                    item.TargetKind = RecordKind.Image;
                    item.Name = "FileCustomImageHandlers";
                    item.IsLoaded = false;
                    list.Add(item);
                    item = ((FileSystemSyncView.ViewFactory == null) ? new PageHost() : FileSystemSyncView.ViewFactory.Create());
                    item.Kind = RecordKind.Video;
                    item.TargetKind = RecordKind.Video;
                    item.Name = "FileCustomVideoHandlers";
                    item.IsLoaded = false;
                    list.Add(item);
                    item = ((FileSystemSyncView.ViewFactory == null) ? new PageHost() : FileSystemSyncView.ViewFactory.Create());
                    item.Kind = RecordKind.WebUrl;
                    item.TargetKind = RecordKind.WebUrl;
                    item.Name = "FileCustomWebUrlHandlers";
                    item.IsLoaded = false;
                    list.Add(item);
                    item = ((FileSystemSyncView.ViewFactory == null) ? new PageHost() : FileSystemSyncView.ViewFactory.Create());
                    item.Kind = RecordKind.Executable;
                    item.TargetKind = RecordKind.Executable;
                    item.Name = "FileExecutableHandlers";
                    item.IsLoaded = false;
                    list.Add(item);
                    item = ((FileSystemSyncView.ViewFactory == null) ? new PageHost() : FileSystemSyncView.ViewFactory.Create());
                    item.Kind = RecordKind.Library;
                    item.TargetKind = RecordKind.Library;
                    item.Name = "FileLibraryHandlers";
                    item.IsLoaded = false;
                    list.Add(item);
                    this.filters = list.ToArray();
                }
                return this.filters;
            }
            set {
                if ((value == null)) {
                    this.filters = null;
                }
            }
        }
        
        /// <summary>
        /// Synchronous query that returns documents for the kind named by propertyName. The page's
        /// ViewState is initialized first and shut down after the read. Refresh drops the cached
        /// view so the load builds a new one. The host's PageSize and WindowSize become the load's
        /// sizes, and the host receives the view as its DataSource. An unknown name returns an
        /// empty array without touching the ViewState.
        /// </summary>
        public IDocumentEntity[] Select(PageHost filter, string propertyName, bool Refresh) {
            switch (propertyName) {
                case "FileCustomAudioHandlers":
                    if ((this.page != null)) {
                        this.page.ViewState.Initialize();
                    }
                    if ((Refresh == true)) {
                        this.audioHandlers = null;
                    }
                    // Without Refresh, a cached view is returned by the load untouched, so the
                    // host's sizes apply only when a view is being built.
                    this.LoadAudioHandlers(filter.PageSize, filter.WindowSize, Refresh);
                    if ((filter != null)) {
                        filter.DataSource = this.FileCustomAudioHandlers;
                    }
                    // Reads through the property getter, which returns the view just loaded.
                    IDocumentEntity[] result = this.FileCustomAudioHandlers.GetDocuments();
                    if ((this.page != null)) {
                        this.page.ViewState.Shutdown();
                    }
                    return result;
                case "FileCustomDataHandlers":
                    if ((this.page != null)) {
                        this.page.ViewState.Initialize();
                    }
                    if ((Refresh == true)) {
                        this.dataHandlers = null;
                    }
                    this.LoadDataHandlers(filter.PageSize, filter.WindowSize, Refresh);
                    if ((filter != null)) {
                        filter.DataSource = this.FileCustomDataHandlers;
                    }
                    result = this.FileCustomDataHandlers.GetDocuments();
                    if ((this.page != null)) {
                        this.page.ViewState.Shutdown();
                    }
                    return result;
                case "FileCustomImageHandlers":
                    if ((this.page != null)) {
                        this.page.ViewState.Initialize();
                    }
                    if ((Refresh == true)) {
                        this.imageHandlers = null;
                    }
                    this.LoadImageHandlers(filter.PageSize, filter.WindowSize, Refresh);
                    if ((filter != null)) {
                        filter.DataSource = this.FileCustomImageHandlers;
                    }
                    result = this.FileCustomImageHandlers.GetDocuments();
                    if ((this.page != null)) {
                        this.page.ViewState.Shutdown();
                    }
                    return result;
                case "FileCustomVideoHandlers":
                    if ((this.page != null)) {
                        this.page.ViewState.Initialize();
                    }
                    if ((Refresh == true)) {
                        this.videoHandlers = null;
                    }
                    this.LoadVideoHandlers(filter.PageSize, filter.WindowSize, Refresh);
                    if ((filter != null)) {
                        filter.DataSource = this.FileCustomVideoHandlers;
                    }
                    result = this.FileCustomVideoHandlers.GetDocuments();
                    if ((this.page != null)) {
                        this.page.ViewState.Shutdown();
                    }
                    return result;
                case "FileCustomWebUrlHandlers":
                    if ((this.page != null)) {
                        this.page.ViewState.Initialize();
                    }
                    if ((Refresh == true)) {
                        this.webUrlHandlers = null;
                    }
                    this.LoadWebUrlHandlers(filter.PageSize, filter.WindowSize, Refresh);
                    if ((filter != null)) {
                        filter.DataSource = this.FileCustomWebUrlHandlers;
                    }
                    // The web-URL view is read with GetItems instead of GetDocuments. The
                    // executable view is read the same way.
                    result = this.FileCustomWebUrlHandlers.GetItems();
                    if ((this.page != null)) {
                        this.page.ViewState.Shutdown();
                    }
                    return result;
                case "FileExecutableHandlers":
                    if ((this.page != null)) {
                        this.page.ViewState.Initialize();
                    }
                    if ((Refresh == true)) {
                        this.executableHandlers = null;
                    }
                    this.LoadExecutableHandlers(filter.PageSize, filter.WindowSize, Refresh);
                    if ((filter != null)) {
                        filter.DataSource = this.FileExecutableHandlers;
                    }
                    result = this.FileExecutableHandlers.GetItems();
                    if ((this.page != null)) {
                        this.page.ViewState.Shutdown();
                    }
                    return result;
                case "FileLibraryHandlers":
                    if ((this.page != null)) {
                        this.page.ViewState.Initialize();
                    }
                    if ((Refresh == true)) {
                        this.libraryHandlers = null;
                    }
                    this.LoadLibraryHandlers(filter.PageSize, filter.WindowSize, Refresh);
                    if ((filter != null)) {
                        filter.DataSource = this.FileLibraryHandlers;
                    }
                    result = this.FileLibraryHandlers.GetDocuments();
                    if ((this.page != null)) {
                        this.page.ViewState.Shutdown();
                    }
                    return result;
            }
            // Property names outside the seven cases fall through to an empty array.
            return new IDocumentEntity[0];
        }
        
        /// <summary>
        /// Asynchronous form of Select. It initializes the ViewState, drops the cache on Refresh,
        /// starts the matching Begin load and returns its result, which is null when a cached view
        /// was reused. It neither sets DataSource nor shuts the ViewState down; Collect does both.
        /// An unknown name returns null.
        /// </summary>
        public IAsyncResult BeginSelect(PageHost filter, string propertyName, bool Refresh, Dispatcher main_dispatcher, AsyncCallback callback, object asyncState) {
            switch (propertyName) {
                case "FileCustomAudioHandlers":
                    if ((this.page != null)) {
                        this.page.ViewState.Initialize();
                    }
                    if ((Refresh == true)) {
                        this.audioHandlers = null;
                    }
                    return this.BeginLoadAudioHandlers(filter.PageSize, filter.WindowSize, Refresh, main_dispatcher, callback, asyncState);
                case "FileCustomDataHandlers":
                    if ((this.page != null)) {
                        this.page.ViewState.Initialize();
                    }
                    if ((Refresh == true)) {
                        this.dataHandlers = null;
                    }
                    return this.BeginLoadDataHandlers(filter.PageSize, filter.WindowSize, Refresh, main_dispatcher, callback, asyncState);
                case "FileCustomImageHandlers":
                    if ((this.page != null)) {
                        this.page.ViewState.Initialize();
                    }
                    if ((Refresh == true)) {
                        this.imageHandlers = null;
                    }
                    return this.BeginLoadImageHandlers(filter.PageSize, filter.WindowSize, Refresh, main_dispatcher, callback, asyncState);
                case "FileCustomVideoHandlers":
                    if ((this.page != null)) {
                        this.page.ViewState.Initialize();
                    }
                    if ((Refresh == true)) {
                        this.videoHandlers = null;
                    }
                    return this.BeginLoadVideoHandlers(filter.PageSize, filter.WindowSize, Refresh, main_dispatcher, callback, asyncState);
                case "FileCustomWebUrlHandlers":
                    if ((this.page != null)) {
                        this.page.ViewState.Initialize();
                    }
                    if ((Refresh == true)) {
                        this.webUrlHandlers = null;
                    }
                    return this.BeginLoadWebUrlHandlers(filter.PageSize, filter.WindowSize, Refresh, main_dispatcher, callback, asyncState);
                case "FileExecutableHandlers":
                    if ((this.page != null)) {
                        this.page.ViewState.Initialize();
                    }
                    if ((Refresh == true)) {
                        this.executableHandlers = null;
                    }
                    return this.BeginLoadExecutableHandlers(filter.PageSize, filter.WindowSize, Refresh, main_dispatcher, callback, asyncState);
                case "FileLibraryHandlers":
                    if ((this.page != null)) {
                        this.page.ViewState.Initialize();
                    }
                    if ((Refresh == true)) {
                        this.libraryHandlers = null;
                    }
                    return this.BeginLoadLibraryHandlers(filter.PageSize, filter.WindowSize, Refresh, main_dispatcher, callback, asyncState);
            }
            return null;
        }
        
        /// <summary>
        /// Reading half of BeginSelect. It does not initialize, but it sets the host's DataSource,
        /// reads documents from the cached view and shuts the ViewState down. If no view is cached,
        /// the property getter loads one synchronously with the page or default sizes. An unknown
        /// name returns an empty array.
        /// </summary>
        public IDocumentEntity[] Collect(PageHost filter, string propertyName, bool Refresh) {
            switch (propertyName) {
                case "FileCustomAudioHandlers":
                    if ((filter != null)) {
                        filter.DataSource = this.FileCustomAudioHandlers;
                    }
                    IDocumentEntity[] result = this.FileCustomAudioHandlers.GetDocuments();
                    // This Shutdown pairs with the Initialize that BeginSelect performed.
                    if ((this.page != null)) {
                        this.page.ViewState.Shutdown();
                    }
                    return result;
                case "FileCustomDataHandlers":
                    if ((filter != null)) {
                        filter.DataSource = this.FileCustomDataHandlers;
                    }
                    result = this.FileCustomDataHandlers.GetDocuments();
                    if ((this.page != null)) {
                        this.page.ViewState.Shutdown();
                    }
                    return result;
                case "FileCustomImageHandlers":
                    if ((filter != null)) {
                        filter.DataSource = this.FileCustomImageHandlers;
                    }
                    result = this.FileCustomImageHandlers.GetDocuments();
                    if ((this.page != null)) {
                        this.page.ViewState.Shutdown();
                    }
                    return result;
                case "FileCustomVideoHandlers":
                    if ((filter != null)) {
                        filter.DataSource = this.FileCustomVideoHandlers;
                    }
                    result = this.FileCustomVideoHandlers.GetDocuments();
                    if ((this.page != null)) {
                        this.page.ViewState.Shutdown();
                    }
                    return result;
                case "FileCustomWebUrlHandlers":
                    if ((filter != null)) {
                        filter.DataSource = this.FileCustomWebUrlHandlers;
                    }
                    result = this.FileCustomWebUrlHandlers.GetItems();
                    if ((this.page != null)) {
                        this.page.ViewState.Shutdown();
                    }
                    return result;
                case "FileExecutableHandlers":
                    if ((filter != null)) {
                        filter.DataSource = this.FileExecutableHandlers;
                    }
                    result = this.FileExecutableHandlers.GetItems();
                    if ((this.page != null)) {
                        this.page.ViewState.Shutdown();
                    }
                    return result;
                case "FileLibraryHandlers":
                    if ((filter != null)) {
                        filter.DataSource = this.FileLibraryHandlers;
                    }
                    result = this.FileLibraryHandlers.GetDocuments();
                    if ((this.page != null)) {
                        this.page.ViewState.Shutdown();
                    }
                    return result;
            }
            return new IDocumentEntity[0];
        }
        
        /// <summary>
        /// Like Select, but it returns page sources instead of documents: GetAllPages for most
        /// kinds, and GetPages for the web-URL and executable views. It uses the same Initialize,
        /// optional cache drop, load, DataSource and Shutdown sequence, and an unknown name yields
        /// an empty array.
        /// </summary>
        public IPageSource[] Search(PageHost filter, string propertyName, bool Refresh) {
            switch (propertyName) {
                case "FileCustomAudioHandlers":
                    if ((this.page != null)) {
                        this.page.ViewState.Initialize();
                    }
                    if ((Refresh == true)) {
                        this.audioHandlers = null;
                    }
                    this.LoadAudioHandlers(filter.PageSize, filter.WindowSize, Refresh);
                    if ((filter != null)) {
                        filter.DataSource = this.FileCustomAudioHandlers;
                    }
                    IPageSource[] result = this.FileCustomAudioHandlers.GetAllPages();
                    if ((this.page != null)) {
                        this.page.ViewState.Shutdown();
                    }
                    return result;
                case "FileCustomDataHandlers":
                    if ((this.page != null)) {
                        this.page.ViewState.Initialize();
                    }
                    if ((Refresh == true)) {
                        this.dataHandlers = null;
                    }
                    this.LoadDataHandlers(filter.PageSize, filter.WindowSize, Refresh);
                    if ((filter != null)) {
                        filter.DataSource = this.FileCustomDataHandlers;
                    }
                    result = this.FileCustomDataHandlers.GetAllPages();
                    if ((this.page != null)) {
                        this.page.ViewState.Shutdown();
                    }
                    return result;
                case "FileCustomImageHandlers":
                    if ((this.page != null)) {
                        this.page.ViewState.Initialize();
                    }
                    if ((Refresh == true)) {
                        this.imageHandlers = null;
                    }
                    this.LoadImageHandlers(filter.PageSize, filter.WindowSize, Refresh);
                    if ((filter != null)) {
                        filter.DataSource = this.FileCustomImageHandlers;
                    }
                    result = this.FileCustomImageHandlers.GetAllPages();
                    if ((this.page != null)) {
                        this.page.ViewState.Shutdown();
                    }
                    return result;
                case "FileCustomVideoHandlers":
                    if ((this.page != null)) {
                        this.page.ViewState.Initialize();
                    }
                    if ((Refresh == true)) {
                        this.videoHandlers = null;
                    }
                    this.LoadVideoHandlers(filter.PageSize, filter.WindowSize, Refresh);
                    if ((filter != null)) {
                        filter.DataSource = this.FileCustomVideoHandlers;
                    }
                    result = this.FileCustomVideoHandlers.GetAllPages();
                    if ((this.page != null)) {
                        this.page.ViewState.Shutdown();
                    }
                    return result;
                case "FileCustomWebUrlHandlers":
                    if ((this.page != null)) {
                        this.page.ViewState.Initialize();
                    }
                    if ((Refresh == true)) {
                        this.webUrlHandlers = null;
                    }
                    this.LoadWebUrlHandlers(filter.PageSize, filter.WindowSize, Refresh);
                    if ((filter != null)) {
                        filter.DataSource = this.FileCustomWebUrlHandlers;
                    }
                    // This view type is read with GetPages rather than GetAllPages.
                    result = this.FileCustomWebUrlHandlers.GetPages();
                    if ((this.page != null)) {
                        this.page.ViewState.Shutdown();
                    }
                    return result;
                case "FileExecutableHandlers":
                    if ((this.page != null)) {
                        this.page.ViewState.Initialize();
                    }
                    if ((Refresh == true)) {
                        this.executableHandlers = null;
                    }
                    this.LoadExecutableHandlers(filter.PageSize, filter.WindowSize, Refresh);
                    if ((filter != null)) {
                        filter.DataSource = this.FileExecutableHandlers;
                    }
                    result = this.FileExecutableHandlers.GetPages();
                    if ((this.page != null)) {
                        this.page.ViewState.Shutdown();
                    }
                    return result;
                case "FileLibraryHandlers":
                    if ((this.page != null)) {
                        this.page.ViewState.Initialize();
                    }
                    if ((Refresh == true)) {
                        this.libraryHandlers = null;
                    }
                    this.LoadLibraryHandlers(filter.PageSize, filter.WindowSize, Refresh);
                    if ((filter != null)) {
                        filter.DataSource = this.FileLibraryHandlers;
                    }
                    result = this.FileLibraryHandlers.GetAllPages();
                    if ((this.page != null)) {
                        this.page.ViewState.Shutdown();
                    }
                    return result;
            }
            return new IPageSource[0];
        }
        
        /// <summary>
        /// Asynchronous start of Search, the same step for step as BeginSelect. Lookup is its
        /// reading half.
        /// </summary>
        public IAsyncResult BeginSearch(PageHost filter, string propertyName, bool Refresh, Dispatcher main_dispatcher, AsyncCallback callback, object asyncState) {
            switch (propertyName) {
                case "FileCustomAudioHandlers":
                    if ((this.page != null)) {
                        this.page.ViewState.Initialize();
                    }
                    if ((Refresh == true)) {
                        this.audioHandlers = null;
                    }
                    return this.BeginLoadAudioHandlers(filter.PageSize, filter.WindowSize, Refresh, main_dispatcher, callback, asyncState);
                case "FileCustomDataHandlers":
                    if ((this.page != null)) {
                        this.page.ViewState.Initialize();
                    }
                    if ((Refresh == true)) {
                        this.dataHandlers = null;
                    }
                    return this.BeginLoadDataHandlers(filter.PageSize, filter.WindowSize, Refresh, main_dispatcher, callback, asyncState);
                case "FileCustomImageHandlers":
                    if ((this.page != null)) {
                        this.page.ViewState.Initialize();
                    }
                    if ((Refresh == true)) {
                        this.imageHandlers = null;
                    }
                    return this.BeginLoadImageHandlers(filter.PageSize, filter.WindowSize, Refresh, main_dispatcher, callback, asyncState);
                case "FileCustomVideoHandlers":
                    if ((this.page != null)) {
                        this.page.ViewState.Initialize();
                    }
                    if ((Refresh == true)) {
                        this.videoHandlers = null;
                    }
                    return this.BeginLoadVideoHandlers(filter.PageSize, filter.WindowSize, Refresh, main_dispatcher, callback, asyncState);
                case "FileCustomWebUrlHandlers":
                    if ((this.page != null)) {
                        this.page.ViewState.Initialize();
                    }
                    if ((Refresh == true)) {
                        this.webUrlHandlers = null;
                    }
                    return this.BeginLoadWebUrlHandlers(filter.PageSize, filter.WindowSize, Refresh, main_dispatcher, callback, asyncState);
                case "FileExecutableHandlers":
                    if ((this.page != null)) {
                        this.page.ViewState.Initialize();
                    }
                    if ((Refresh == true)) {
                        this.executableHandlers = null;
                    }
                    return this.BeginLoadExecutableHandlers(filter.PageSize, filter.WindowSize, Refresh, main_dispatcher, callback, asyncState);
                case "FileLibraryHandlers":
                    if ((this.page != null)) {
                        this.page.ViewState.Initialize();
                    }
                    if ((Refresh == true)) {
                        this.libraryHandlers = null;
                    }
                    return this.BeginLoadLibraryHandlers(filter.PageSize, filter.WindowSize, Refresh, main_dispatcher, callback, asyncState);
            }
            return null;
        }
        
        /// <summary>
        /// Reading half of BeginSearch. It sets DataSource, reads pages from the cached view (or
        /// from one loaded on demand if none is cached) and shuts the ViewState down.
        /// </summary>
        public IPageSource[] Lookup(PageHost filter, string propertyName, bool Refresh) {
            switch (propertyName) {
                case "FileCustomAudioHandlers":
                    if ((filter != null)) {
                        filter.DataSource = this.FileCustomAudioHandlers;
                    }
                    IPageSource[] result = this.FileCustomAudioHandlers.GetAllPages();
                    if ((this.page != null)) {
                        this.page.ViewState.Shutdown();
                    }
                    return result;
                case "FileCustomDataHandlers":
                    if ((filter != null)) {
                        filter.DataSource = this.FileCustomDataHandlers;
                    }
                    result = this.FileCustomDataHandlers.GetAllPages();
                    if ((this.page != null)) {
                        this.page.ViewState.Shutdown();
                    }
                    return result;
                case "FileCustomImageHandlers":
                    if ((filter != null)) {
                        filter.DataSource = this.FileCustomImageHandlers;
                    }
                    result = this.FileCustomImageHandlers.GetAllPages();
                    if ((this.page != null)) {
                        this.page.ViewState.Shutdown();
                    }
                    return result;
                case "FileCustomVideoHandlers":
                    if ((filter != null)) {
                        filter.DataSource = this.FileCustomVideoHandlers;
                    }
                    result = this.FileCustomVideoHandlers.GetAllPages();
                    if ((this.page != null)) {
                        this.page.ViewState.Shutdown();
                    }
                    return result;
                case "FileCustomWebUrlHandlers":
                    if ((filter != null)) {
                        filter.DataSource = this.FileCustomWebUrlHandlers;
                    }
                    result = this.FileCustomWebUrlHandlers.GetPages();
                    if ((this.page != null)) {
                        this.page.ViewState.Shutdown();
                    }
                    return result;
                case "FileExecutableHandlers":
                    if ((filter != null)) {
                        filter.DataSource = this.FileExecutableHandlers;
                    }
                    result = this.FileExecutableHandlers.GetPages();
                    if ((this.page != null)) {
                        this.page.ViewState.Shutdown();
                    }
                    return result;
                case "FileLibraryHandlers":
                    if ((filter != null)) {
                        filter.DataSource = this.FileLibraryHandlers;
                    }
                    result = this.FileLibraryHandlers.GetAllPages();
                    if ((this.page != null)) {
                        this.page.ViewState.Shutdown();
                    }
                    return result;
            }
            return new IPageSource[0];
        }
        
        /// <summary>
        /// Like Search, but each kind returns a narrower set of pages: GetAllPages2 for audio,
        /// GetSelectedPages for data, image, video and library, GetPendingPages for web URL and
        /// GetCurrentPages for executable.
        /// </summary>
        public IPageSource[] Resolve(PageHost filter, string propertyName, bool Refresh) {
            switch (propertyName) {
                case "FileCustomAudioHandlers":
                    if ((this.page != null)) {
                        this.page.ViewState.Initialize();
                    }
                    if ((Refresh == true)) {
                        this.audioHandlers = null;
                    }
                    this.LoadAudioHandlers(filter.PageSize, filter.WindowSize, Refresh);
                    if ((filter != null)) {
                        filter.DataSource = this.FileCustomAudioHandlers;
                    }
                    IPageSource[] result = this.FileCustomAudioHandlers.GetAllPages2();
                    if ((this.page != null)) {
                        this.page.ViewState.Shutdown();
                    }
                    return result;
                case "FileCustomDataHandlers":
                    if ((this.page != null)) {
                        this.page.ViewState.Initialize();
                    }
                    if ((Refresh == true)) {
                        this.dataHandlers = null;
                    }
                    this.LoadDataHandlers(filter.PageSize, filter.WindowSize, Refresh);
                    if ((filter != null)) {
                        filter.DataSource = this.FileCustomDataHandlers;
                    }
                    result = this.FileCustomDataHandlers.GetSelectedPages();
                    if ((this.page != null)) {
                        this.page.ViewState.Shutdown();
                    }
                    return result;
                case "FileCustomImageHandlers":
                    if ((this.page != null)) {
                        this.page.ViewState.Initialize();
                    }
                    if ((Refresh == true)) {
                        this.imageHandlers = null;
                    }
                    this.LoadImageHandlers(filter.PageSize, filter.WindowSize, Refresh);
                    if ((filter != null)) {
                        filter.DataSource = this.FileCustomImageHandlers;
                    }
                    result = this.FileCustomImageHandlers.GetSelectedPages();
                    if ((this.page != null)) {
                        this.page.ViewState.Shutdown();
                    }
                    return result;
                case "FileCustomVideoHandlers":
                    if ((this.page != null)) {
                        this.page.ViewState.Initialize();
                    }
                    if ((Refresh == true)) {
                        this.videoHandlers = null;
                    }
                    this.LoadVideoHandlers(filter.PageSize, filter.WindowSize, Refresh);
                    if ((filter != null)) {
                        filter.DataSource = this.FileCustomVideoHandlers;
                    }
                    result = this.FileCustomVideoHandlers.GetSelectedPages();
                    if ((this.page != null)) {
                        this.page.ViewState.Shutdown();
                    }
                    return result;
                case "FileCustomWebUrlHandlers":
                    if ((this.page != null)) {
                        this.page.ViewState.Initialize();
                    }
                    if ((Refresh == true)) {
                        this.webUrlHandlers = null;
                    }
                    this.LoadWebUrlHandlers(filter.PageSize, filter.WindowSize, Refresh);
                    if ((filter != null)) {
                        filter.DataSource = this.FileCustomWebUrlHandlers;
                    }
                    // The web-URL view supplies its pending pages here.
                    result = this.FileCustomWebUrlHandlers.GetPendingPages();
                    if ((this.page != null)) {
                        this.page.ViewState.Shutdown();
                    }
                    return result;
                case "FileExecutableHandlers":
                    if ((this.page != null)) {
                        this.page.ViewState.Initialize();
                    }
                    if ((Refresh == true)) {
                        this.executableHandlers = null;
                    }
                    this.LoadExecutableHandlers(filter.PageSize, filter.WindowSize, Refresh);
                    if ((filter != null)) {
                        filter.DataSource = this.FileExecutableHandlers;
                    }
                    // The executable view supplies its current pages here.
                    result = this.FileExecutableHandlers.GetCurrentPages();
                    if ((this.page != null)) {
                        this.page.ViewState.Shutdown();
                    }
                    return result;
                case "FileLibraryHandlers":
                    if ((this.page != null)) {
                        this.page.ViewState.Initialize();
                    }
                    if ((Refresh == true)) {
                        this.libraryHandlers = null;
                    }
                    this.LoadLibraryHandlers(filter.PageSize, filter.WindowSize, Refresh);
                    if ((filter != null)) {
                        filter.DataSource = this.FileLibraryHandlers;
                    }
                    result = this.FileLibraryHandlers.GetSelectedPages();
                    if ((this.page != null)) {
                        this.page.ViewState.Shutdown();
                    }
                    return result;
            }
            return new IPageSource[0];
        }
        
        /// <summary>
        /// Asynchronous start of Resolve, identical in form to BeginSelect and BeginSearch. Find is
        /// its reading half.
        /// </summary>
        public IAsyncResult BeginResolve(PageHost filter, string propertyName, bool Refresh, Dispatcher main_dispatcher, AsyncCallback callback, object asyncState) {
            switch (propertyName) {
                case "FileCustomAudioHandlers":
                    if ((this.page != null)) {
                        this.page.ViewState.Initialize();
                    }
                    if ((Refresh == true)) {
                        this.audioHandlers = null;
                    }
                    return this.BeginLoadAudioHandlers(filter.PageSize, filter.WindowSize, Refresh, main_dispatcher, callback, asyncState);
                case "FileCustomDataHandlers":
                    if ((this.page != null)) {
                        this.page.ViewState.Initialize();
                    }
                    if ((Refresh == true)) {
                        this.dataHandlers = null;
                    }
                    return this.BeginLoadDataHandlers(filter.PageSize, filter.WindowSize, Refresh, main_dispatcher, callback, asyncState);
                case "FileCustomImageHandlers":
                    if ((this.page != null)) {
                        this.page.ViewState.Initialize();
                    }
                    if ((Refresh == true)) {
                        this.imageHandlers = null;
                    }
                    return this.BeginLoadImageHandlers(filter.PageSize, filter.WindowSize, Refresh, main_dispatcher, callback, asyncState);
                case "FileCustomVideoHandlers":
                    if ((this.page != null)) {
                        this.page.ViewState.Initialize();
                    }
                    if ((Refresh == true)) {
                        this.videoHandlers = null;
                    }
                    return this.BeginLoadVideoHandlers(filter.PageSize, filter.WindowSize, Refresh, main_dispatcher, callback, asyncState);
                case "FileCustomWebUrlHandlers":
                    if ((this.page != null)) {
                        this.page.ViewState.Initialize();
                    }
                    if ((Refresh == true)) {
                        this.webUrlHandlers = null;
                    }
                    return this.BeginLoadWebUrlHandlers(filter.PageSize, filter.WindowSize, Refresh, main_dispatcher, callback, asyncState);
                case "FileExecutableHandlers":
                    if ((this.page != null)) {
                        this.page.ViewState.Initialize();
                    }
                    if ((Refresh == true)) {
                        this.executableHandlers = null;
                    }
                    return this.BeginLoadExecutableHandlers(filter.PageSize, filter.WindowSize, Refresh, main_dispatcher, callback, asyncState);
                case "FileLibraryHandlers":
                    if ((this.page != null)) {
                        this.page.ViewState.Initialize();
                    }
                    if ((Refresh == true)) {
                        this.libraryHandlers = null;
                    }
                    return this.BeginLoadLibraryHandlers(filter.PageSize, filter.WindowSize, Refresh, main_dispatcher, callback, asyncState);
            }
            return null;
        }
        
        /// <summary>
        /// Reading half of BeginResolve. It selects pages per kind as Resolve does and ends with
        /// Shutdown.
        /// </summary>
        public IPageSource[] Find(PageHost filter, string propertyName, bool Refresh) {
            switch (propertyName) {
                case "FileCustomAudioHandlers":
                    if ((filter != null)) {
                        filter.DataSource = this.FileCustomAudioHandlers;
                    }
                    IPageSource[] result = this.FileCustomAudioHandlers.GetAllPages2();
                    if ((this.page != null)) {
                        this.page.ViewState.Shutdown();
                    }
                    return result;
                case "FileCustomDataHandlers":
                    if ((filter != null)) {
                        filter.DataSource = this.FileCustomDataHandlers;
                    }
                    result = this.FileCustomDataHandlers.GetSelectedPages();
                    if ((this.page != null)) {
                        this.page.ViewState.Shutdown();
                    }
                    return result;
                case "FileCustomImageHandlers":
                    if ((filter != null)) {
                        filter.DataSource = this.FileCustomImageHandlers;
                    }
                    result = this.FileCustomImageHandlers.GetSelectedPages();
                    if ((this.page != null)) {
                        this.page.ViewState.Shutdown();
                    }
                    return result;
                case "FileCustomVideoHandlers":
                    if ((filter != null)) {
                        filter.DataSource = this.FileCustomVideoHandlers;
                    }
                    result = this.FileCustomVideoHandlers.GetSelectedPages();
                    if ((this.page != null)) {
                        this.page.ViewState.Shutdown();
                    }
                    return result;
                case "FileCustomWebUrlHandlers":
                    if ((filter != null)) {
                        filter.DataSource = this.FileCustomWebUrlHandlers;
                    }
                    result = this.FileCustomWebUrlHandlers.GetPendingPages();
                    if ((this.page != null)) {
                        this.page.ViewState.Shutdown();
                    }
                    return result;
                case "FileExecutableHandlers":
                    if ((filter != null)) {
                        filter.DataSource = this.FileExecutableHandlers;
                    }
                    result = this.FileExecutableHandlers.GetCurrentPages();
                    if ((this.page != null)) {
                        this.page.ViewState.Shutdown();
                    }
                    return result;
                case "FileLibraryHandlers":
                    if ((filter != null)) {
                        filter.DataSource = this.FileLibraryHandlers;
                    }
                    result = this.FileLibraryHandlers.GetSelectedPages();
                    if ((this.page != null)) {
                        this.page.ViewState.Shutdown();
                    }
                    return result;
            }
            return new IPageSource[0];
        }
        
        /// <summary>
        /// Moves the named view's window forward by one step and returns the pages it then holds.
        /// The step is the value the Load method set from its PageSize argument, 20 by default.
        /// There are three outcomes: the view cannot move, giving an empty array; the move reports
        /// failure through its out flag, giving null; or it succeeds, giving the pages. An unknown
        /// name gives an empty array.
        /// </summary>
        public IPageSource[] FindByName(string propertyName) {
            switch (propertyName) {
                case "FileCustomAudioHandlers":
                    List<IPageSource> result = new List<IPageSource>();
                    bool retval = true;
                    // CanUndo guards the forward move here, and for the data, image, video and
                    // library views too. The web-URL and executable views use CanGoToNextPage.
                    if (this.FileCustomAudioHandlers.CanUndo) {
                        // retval starts true, so when the guard fails the result is an empty array
                        // rather than null.
                        this.FileCustomAudioHandlers.ShiftPagesSynchronized(this.FileCustomAudioHandlers.PageWindowSize, out retval);
                        if (retval) {
                            foreach (SortableListModel item in this.FileCustomAudioHandlers.AllPages) {
                                IPageSource AsyncObj = item;
                                result.Add(AsyncObj);
                            }
                        }
                    }
                    return (retval ? result.ToArray() : null);
                case "FileCustomDataHandlers":
                    result = new List<IPageSource>();
                    retval = true;
                    if (this.FileCustomDataHandlers.CanUndo) {
                        // The data view shifts by PageWindowSize through LoadRange.
                        this.FileCustomDataHandlers.LoadRange(this.FileCustomDataHandlers.PageWindowSize, out retval);
                        if (retval) {
                            foreach (SortableItemsViewModel item in this.FileCustomDataHandlers.AllPages) {
                                IPageSource AsyncObj = item;
                                result.Add(AsyncObj);
                            }
                        }
                    }
                    return (retval ? result.ToArray() : null);
                case "FileCustomImageHandlers":
                    result = new List<IPageSource>();
                    retval = true;
                    if (this.FileCustomImageHandlers.CanUndo) {
                        // The image view steps by PrefetchCount and returns its SelectedGroups.
                        this.FileCustomImageHandlers.LoadRange(this.FileCustomImageHandlers.PrefetchCount, out retval);
                        if (retval) {
                            foreach (FileListModel3 item in this.FileCustomImageHandlers.SelectedGroups) {
                                IPageSource AsyncObj = item;
                                result.Add(AsyncObj);
                            }
                        }
                    }
                    return (retval ? result.ToArray() : null);
                case "FileCustomVideoHandlers":
                    result = new List<IPageSource>();
                    retval = true;
                    if (this.FileCustomVideoHandlers.CanUndo) {
                        // The video view steps by PageIndex, which LoadVideoHandlers set from
                        // PageSize, and returns its SecondaryGroups.
                        this.FileCustomVideoHandlers.LoadRange(this.FileCustomVideoHandlers.PageIndex, out retval);
                        if (retval) {
                            foreach (SortableItemList7 item in this.FileCustomVideoHandlers.SecondaryGroups) {
                                IPageSource AsyncObj = item;
                                result.Add(AsyncObj);
                            }
                        }
                    }
                    return (retval ? result.ToArray() : null);
                case "FileCustomWebUrlHandlers":
                    result = new List<IPageSource>();
                    retval = true;
                    if (this.FileCustomWebUrlHandlers.CanGoToNextPage) {
                        // The web-URL view steps by LeadingPages and returns its SelectedGroups.
                        this.FileCustomWebUrlHandlers.ShiftWindowSynced(this.FileCustomWebUrlHandlers.LeadingPages, out retval);
                        if (retval) {
                            foreach (SortableItemList20 item in this.FileCustomWebUrlHandlers.SelectedGroups) {
                                IPageSource AsyncObj = item;
                                result.Add(AsyncObj);
                            }
                        }
                    }
                    return (retval ? result.ToArray() : null);
                case "FileExecutableHandlers":
                    result = new List<IPageSource>();
                    retval = true;
                    if (this.FileExecutableHandlers.CanGoToNextPage) {
                        // The executable view steps by PageIndex and returns its VisibleNodes.
                        this.FileExecutableHandlers.MoveWindowSynchronized(this.FileExecutableHandlers.PageIndex, out retval);
                        if (retval) {
                            foreach (FileListViewModel2 item in this.FileExecutableHandlers.VisibleNodes) {
                                IPageSource AsyncObj = item;
                                result.Add(AsyncObj);
                            }
                        }
                    }
                    return (retval ? result.ToArray() : null);
                case "FileLibraryHandlers":
                    result = new List<IPageSource>();
                    retval = true;
                    if (this.FileLibraryHandlers.CanUndo) {
                        // The library view steps by MinPageItems and returns AllPages.
                        this.FileLibraryHandlers.ScrollSynchronized(this.FileLibraryHandlers.MinPageItems, out retval);
                        if (retval) {
                            foreach (SortableItemCollection item in this.FileLibraryHandlers.AllPages) {
                                IPageSource AsyncObj = item;
                                result.Add(AsyncObj);
                            }
                        }
                    }
                    return (retval ? result.ToArray() : null);
            }
            return new IPageSource[0];
        }
        
        /// <summary>
        /// Mirror of FindByName that moves backward: the same step is negated, and the guard is
        /// CanRedo, or CanGoToPreviousPage for the web-URL and executable views. Return values
        /// follow the same rule: an empty array, null, or the pages.
        /// </summary>
        public IPageSource[] FindByPath(string propertyName) {
            switch (propertyName) {
                case "FileCustomAudioHandlers":
                    List<IPageSource> result = new List<IPageSource>();
                    bool retval = true;
                    if (this.FileCustomAudioHandlers.CanRedo) {
                        // The step is the negated window size: an audio view loaded with PageSize
                        // 20 shifts by -20.
                        this.FileCustomAudioHandlers.ShiftPagesSynchronized((-1 
                                        * this.FileCustomAudioHandlers.PageWindowSize), out retval);
                        if (retval) {
                            foreach (SortableListModel item in this.FileCustomAudioHandlers.AllPages) {
                                IPageSource AsyncObj = item;
                                result.Add(AsyncObj);
                            }
                        }
                    }
                    return (retval ? result.ToArray() : null);
                case "FileCustomDataHandlers":
                    result = new List<IPageSource>();
                    retval = true;
                    if (this.FileCustomDataHandlers.CanRedo) {
                        this.FileCustomDataHandlers.LoadRange((-1 
                                        * this.FileCustomDataHandlers.PageWindowSize), out retval);
                        if (retval) {
                            foreach (SortableItemsViewModel item in this.FileCustomDataHandlers.AllPages) {
                                IPageSource AsyncObj = item;
                                result.Add(AsyncObj);
                            }
                        }
                    }
                    return (retval ? result.ToArray() : null);
                case "FileCustomImageHandlers":
                    result = new List<IPageSource>();
                    retval = true;
                    if (this.FileCustomImageHandlers.CanRedo) {
                        this.FileCustomImageHandlers.LoadRange((-1 
                                        * this.FileCustomImageHandlers.PrefetchCount), out retval);
                        if (retval) {
                            foreach (FileListModel3 item in this.FileCustomImageHandlers.SelectedGroups) {
                                IPageSource AsyncObj = item;
                                result.Add(AsyncObj);
                            }
                        }
                    }
                    return (retval ? result.ToArray() : null);
                case "FileCustomVideoHandlers":
                    result = new List<IPageSource>();
                    retval = true;
                    if (this.FileCustomVideoHandlers.CanRedo) {
                        this.FileCustomVideoHandlers.LoadRange((-1 
                                        * this.FileCustomVideoHandlers.PageIndex), out retval);
                        if (retval) {
                            foreach (SortableItemList7 item in this.FileCustomVideoHandlers.SecondaryGroups) {
                                IPageSource AsyncObj = item;
                                result.Add(AsyncObj);
                            }
                        }
                    }
                    return (retval ? result.ToArray() : null);
                case "FileCustomWebUrlHandlers":
                    result = new List<IPageSource>();
                    retval = true;
                    // The web-URL view checks CanGoToPreviousPage and shifts by the negated
                    // LeadingPages.
                    if (this.FileCustomWebUrlHandlers.CanGoToPreviousPage) {
                        this.FileCustomWebUrlHandlers.ShiftWindowSynced((-1 
                                        * this.FileCustomWebUrlHandlers.LeadingPages), out retval);
                        if (retval) {
                            foreach (SortableItemList20 item in this.FileCustomWebUrlHandlers.SelectedGroups) {
                                IPageSource AsyncObj = item;
                                result.Add(AsyncObj);
                            }
                        }
                    }
                    return (retval ? result.ToArray() : null);
                case "FileExecutableHandlers":
                    result = new List<IPageSource>();
                    retval = true;
                    // The executable view checks CanGoToPreviousPage and shifts by the negated
                    // PageIndex.
                    if (this.FileExecutableHandlers.CanGoToPreviousPage) {
                        this.FileExecutableHandlers.MoveWindowSynchronized((-1 
                                        * this.FileExecutableHandlers.PageIndex), out retval);
                        if (retval) {
                            foreach (FileListViewModel2 item in this.FileExecutableHandlers.VisibleNodes) {
                                IPageSource AsyncObj = item;
                                result.Add(AsyncObj);
                            }
                        }
                    }
                    return (retval ? result.ToArray() : null);
                case "FileLibraryHandlers":
                    result = new List<IPageSource>();
                    retval = true;
                    if (this.FileLibraryHandlers.CanRedo) {
                        this.FileLibraryHandlers.ScrollSynchronized((-1 
                                        * this.FileLibraryHandlers.MinPageItems), out retval);
                        if (retval) {
                            foreach (SortableItemCollection item in this.FileLibraryHandlers.AllPages) {
                                IPageSource AsyncObj = item;
                                result.Add(AsyncObj);
                            }
                        }
                    }
                    return (retval ? result.ToArray() : null);
            }
            return new IPageSource[0];
        }
        
        /// <summary>
        /// Marks the record committed, reading it through Entity so that a released record is
        /// reloaded first. IsCommittedProperty is left as it is; only the IsCommitted setter
        /// updates both.
        /// </summary>
        public void Commit() {
            ((Data.FileSystemVShellDB.RecordBase)(this.Entity)).IsCommitted = true;
        }
        
        /// <summary>
        /// Reads and writes the flag of the record held in the field, without reloading a released
        /// record.
        /// </summary>
        public bool IsCommitted {
            get {
                return ((Data.FileSystemVShellDB.RecordBase)(this.entity)).IsCommitted;
            }
            set {
                ((Data.FileSystemVShellDB.RecordBase)(this.entity)).IsCommitted = value;
                // Keeps the bindable mirror in step with the record, which Commit does not do.
                this.SetValue(IsCommittedProperty, value);
            }
        }
        
        /// <summary>
        /// Display mode for bindings, defaulting to ContentMode.Normal. It has no callback and does
        /// not touch the record.
        /// </summary>
        public static readonly DependencyProperty ModeProperty = DependencyProperty.Register("Mode", typeof(ContentMode), typeof(FileChangeWrapper), new UIPropertyMetadata(ContentMode.Normal));
        
        public ContentMode Mode {
            get {
                return ((ContentMode)(this.GetValue(ModeProperty)));
            }
            set {
                this.SetValue(ModeProperty, value);
            }
        }
        
        /// <summary>
        /// Constant false for every wrapper.
        /// </summary>
        public bool IsLocked {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// Writes the ID getter's result back into the held record. For a pinned wrapper that is
        /// the record's own ID. For an unpinned wrapper it is the ID dependency property, so the
        /// record takes the key the wrapper last showed.
        /// </summary>
        public void ResetKey() {
            this.entity.ID = this.ID;
        }
    }
}
