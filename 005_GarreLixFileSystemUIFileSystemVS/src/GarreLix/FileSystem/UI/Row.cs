/*
 * Wraps one folder entry note record in a WPF DependencyObject, so the UI binds to dependency
 * properties while reads and writes still reach the record. The Source setter takes a record only
 * if its type matches FileSystemSyncView's state. It subscribes to the record's PropertyChanged,
 * and AttachEntity copies the record's fields into the row's properties on the dispatcher thread.
 * Later record changes come back through OnEntityPropertyChanged and DispatchPropertyChanged,
 * which refresh those properties and re-raise the event. The nested EntryView does the same for
 * Title and NoteText. Its setters write to the record and raise the row's IsDirty flag and the
 * shared HasPendingChanges flag. When a row is lazy-loaded and has no record, its getters look the
 * record up again by the last NoteId they saw, through the weakly held DataContext.
 */
namespace GarreLix.FileSystem.UI {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Threading;
    using Data = GarreLix.FileSystem.Data;
    using DataFileSystemVShellDB = GarreLix.FileSystem.Data.FileSystemVShellDB;

    namespace FileSystemVShellDB {

        #region [Wrappers]
        
        /// <summary>
        /// Folder entry note
        /// </summary>
        /// <remarks>
        /// <para>A folder entry note about a file system entry located within the folder.</para>
        /// </remarks>
        public partial class Row : DependencyObject, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged {

            #region Identifier property
            /// <summary>
            /// The property is registered read-only with a default of "FolderEntryNote". Identifier
            /// reads it through the key's DependencyProperty, because the key itself is only the
            /// handle for setting it.
            /// </summary>
            protected static readonly DependencyPropertyKey IdentifierProperty = DependencyProperty.RegisterReadOnly("Identifier", typeof(string), typeof(Row), new UIPropertyMetadata("FolderEntryNote"));
            #endregion

            #region readonly EntityType
            public string Identifier {
                get {
                    return  (string)GetValue(IdentifierProperty.DependencyProperty);
                }
            }
            #endregion //readonly EntityType
            
            #region readonly DependencyObjectDisplayName

            public string DisplayName { get { return BuildDisplayName(true); }}
            
            private string BuildDisplayName(bool detailed) {return string.Format("Note ({0})", Title != null ? Title.Trim() : "");}   

            // Settable: the note page marks a row it has queued for insert, so a second submit skips
            // it (FolderEntryNotePage.SubmitChanges).
            public bool IsHidden { get { return isHidden;} set { isHidden = value;}}
            private bool isHidden = false;
        
            /// <summary>
            /// The setter ignores its value, so the same list instance lasts as long as the row.
            /// Callers add to it rather than replace it.
            /// </summary>
            public List<WeakReference> Observers {get {return observers;} set {}}
            private List<WeakReference> observers = new List<WeakReference>();
    
            ///// Wraps the Entity
            public DataFileSystemVShellDB.RecordBase Record {get {return  Source;}}
            #endregion //readonly DependencyObjectDisplayName

            /// <summary>
            /// The data context is held through a WeakReference, so the row does not keep it alive.
            /// After it is collected, DataContext reads null and every lazy lookup below finds no
            /// record.
            /// </summary>
            public FolderEntryNotePage.DataSourceBase DataContext { get { return dataContextRef == null ? null : dataContextRef.Target as FolderEntryNotePage.DataSourceBase; } set { dataContextRef = new WeakReference(value);}}
            private WeakReference dataContextRef = null;

            public override string ToString() {
                return DisplayName;
            }
            
            /// <summary>
            /// Reads null until a page has been assigned.
            /// </summary>
            public IPagedDocument Document { get { return page != null ? page.State : null; }} 
            
            public ItemListViewModel page { get { return _page; } set { _page = value;}}
            private ItemListViewModel _page = null;
            
            public object Tag = null;

            #region DependencyObject Row Wrapper Properties
            #region Row ValidationStatus dependency property wrapper
            /// <summary>
            /// Defaults to ContentMode.Normal. Nothing else in this class reads or writes it.
            /// </summary>
            public static readonly DependencyProperty ModeProperty = DependencyProperty.Register("Mode", typeof(ContentMode), typeof(Row), new UIPropertyMetadata(ContentMode.Normal));

            public ContentMode Mode {
                get {
                    return (ContentMode)GetValue(ModeProperty);
                }
                set {
                    SetValue(ModeProperty, value);
                }
            }
            #endregion //Row ValidationStatus dependency property wrapper
 
            public bool IsEditing { get { return false; }}

            #region FileSystemVShellDBEntityBase Implementation.

            /// <summary>
            /// Copies the wrapper's property values back into the backing entity.
            /// </summary>
            public void PushToEntity() {
                // Requires an attached backing entity, since backingEntity is not null-checked
                // here. Each value comes through the row's getter. When IsLazyLoaded is true, that
                // getter reads the entity itself and the same value is written back. Otherwise the
                // cached dependency property value is written, which is how the CreatedOn set by
                // Create reaches a new record. Both dates arrive with Kind Utc.
                backingEntity.NoteId = NoteId;
                backingEntity.EntryId = EntryId;
                backingEntity.IdentityId = IdentityId;
                backingEntity.CreatedOn = CreatedOn;
                backingEntity.LastModified = LastModified;
            }
            
            #region Dirty flag
			public bool IsDirty {
				get {return isDirty;}

				set {
					isDirty = value;
                    // Clearing IsDirty leaves HasPendingChanges as it is.
                    if (value) HasPendingChanges = true;
				}
			}
            private bool isDirty = false;
            #endregion

            #region Sync-back flag
			public bool IsAvailable {
				// With no record, the flag reads true and writes are dropped. Reading Source here
				// may first try the key lookup.
				get {return Source != null ? Source.IsAvailable : true;}	
                set { if (Source != null) Source.IsAvailable = value;}
			}

			public bool IsLazyLoaded {
				get {return Source != null ? Source.IsLazyLoaded : true;}	
                set { if (Source != null) Source.IsLazyLoaded = value;}
			}

			/// <summary>
			/// The record's pinned and deleted flags, by which the note page (FolderEntryNotePage)
			/// chooses its rows.
			/// </summary>
			public bool IsPinned {
				// Without a record this reads false and writes are dropped, unlike IsAvailable and
				// IsLazyLoaded, which read true.
				get {return Source != null && Source.IsPinned;}
				set { if (Source != null) Source.IsPinned = value;}
			}

			public bool IsDeleted {
				get {return Source != null && Source.IsDeleted;}
				set { if (Source != null) Source.IsDeleted = value;}
			}
            #endregion
                                
			#region IFileSystemVShellDB Dependency property wrapper

            // Handler for property changes of the backing entity
            private PropertyChangedEventHandler _delChanged = null;
            
            /// <summary>
            /// UI-only state that defaults to false and is never copied to or from the record.
            /// </summary>
            public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register("IsExpanded", typeof(bool), typeof(Row), new UIPropertyMetadata(false));
        
			public bool IsExpanded {
				get { return (bool)GetValue(IsExpandedProperty); }
				set { SetValue(IsExpandedProperty, value); }
			}
        
            /// <summary>
            /// Shared by all rows. Setting IsDirty to true on any row sets it, and an attach or
            /// new entity on a row leaves it as it was.
            /// </summary>
            public static bool HasPendingChanges = false;

            /// <summary>
            /// Declared as the base record type, but the Source setter stores only an ItemDetail2
            /// or an ItemSummary2, chosen by FileSystemSyncView.IsInitialized.
            /// </summary>
            private DataFileSystemVShellDB.ItemOptions backingEntity = null;
            // set while the dependency properties are being cleared
            private bool isClearing = false;
            /// <summary>
            /// Holds the NoteId of the last attached record. It survives a release of the record,
            /// so the Source getter and the lazy getters can find that record again through
            /// DataContext.
            /// </summary>
            private string entityKey = null;

            /// <summary>
            /// The handler delegate is created once, so the same instance is used for both += and
            /// -= on the record's event. The view is created before any Source is set, because
            /// AttachEntity writes View.Source.
            /// </summary>
            public Row() {
                _delChanged = OnEntityPropertyChanged;
                View = new EntryView(this);
            }

            /// <summary>
            /// A record of the wrong type for the sync view's state leaves the row unbound.
            /// </summary>
            public Row(DataFileSystemVShellDB.ItemOptions entity) : this() {
                Source = entity;
            }

            ///// Wraps the Entity
            public DataFileSystemVShellDB.ItemOptions Source {
                get {
                    // While isClearing is set, reads of Source skip the lookup so that clearing
                    // does not fetch the record again.
                    if ((backingEntity == null) && !isClearing) {
                        // For example, after Source = null the record is released but entityKey
                        // keeps its NoteId. The next read of Source asks DataContext for that key
                        // and attaches whatever it returns.
                        DataFileSystemVShellDB.ItemOptions entity = DataContext?.FindByKey(entityKey);
                        // Goes through the setter, so the found record is type-checked, subscribed
                        // and copied just as an explicit assignment would be.
                        if (entity != null) Source = entity;
                    }
                    return backingEntity;
                }
                set {
                    // Only the record type matching the sync view's state is taken: ItemDetail2
                    // before initialization, ItemSummary2 after. Null releases the backing record; a
                    // value of any other type is not stored as the backing record.
                    if(value == backingEntity) return;
    				// The old record is unsubscribed only when the new value will actually replace
    				// it, either as null or as a matching type. Otherwise a rejected value would
    				// leave the row listening to nothing.
    				if (backingEntity != null && (value == null || (FileSystemSyncView.IsInitialized ? value is DataFileSystemVShellDB.ItemSummary2 : value is DataFileSystemVShellDB.ItemDetail2))) backingEntity.PropertyChanged -= _delChanged;                  
    				// A release does not call AttachEntity, so the cached dependency property
    				// values, entityKey and the view's record all stay as they were.
    				if (value == null) backingEntity = null;

                    if(!FileSystemSyncView.IsInitialized) { 
                        if (value is DataFileSystemVShellDB.ItemDetail2) {
                            backingEntity = value as DataFileSystemVShellDB.ItemDetail2;
                            if (backingEntity != null) backingEntity.PropertyChanged += _delChanged;        
                            // Runs after backingEntity is assigned, because AttachEntity branches
                            // on the field and not on its parameter.
                            AttachEntity(backingEntity);
                        }
                    } else { 
                        if (value is DataFileSystemVShellDB.ItemSummary2) {
                            backingEntity = value as DataFileSystemVShellDB.ItemSummary2;
                            if (backingEntity != null) backingEntity.PropertyChanged += _delChanged;        
                            AttachEntity(backingEntity);
                        }
                    } 
                }
            }

            /// <summary>
            /// With a record it copies NoteId, EntryId, IdentityId and the two dates into the
            /// dependency properties, and refreshes entityKey. Without one it clears those
            /// properties. Either way it then hands the record to the view and marks the row clean.
            /// </summary>
            protected void AttachEntity(DataFileSystemVShellDB.ItemOptions value) { 
                if (backingEntity != null) {
                    SendOrPostCallback load = v => {
                            SetValue(NoteIdProperty, backingEntity.NoteId);
                            // The key is refreshed from every attached record, so later lookups
                            // follow the latest record.
                            entityKey = backingEntity.NoteId;
                            SetValue(EntryIdProperty, backingEntity.EntryId);
                            SetValue(IdentityIdProperty, backingEntity.IdentityId);
                            // NormalizeKind(..., true) only relabels the Kind and does not convert
                            // the clock value. For example, 10:00 with Kind Local becomes 10:00
                            // with Kind Utc.
                            SetValue(CreatedOnProperty, NormalizeKind( backingEntity.CreatedOn,true));
                            SetValue(LastModifiedProperty, NormalizeKind( backingEntity.LastModified, true));
                        };
                    // Dispatcher.Invoke blocks until the callback has run on the row's thread at
                    // Background priority, so the values are in place when this method returns.
                    if (!this.Dispatcher.CheckAccess())
                        this.Dispatcher.Invoke(load, DispatcherPriority.Background, new object[] { null });
                    else
                        load(null);
                }
                else {
                    SendOrPostCallback clear = v => {
                            // Raised around the ClearValue calls so the Source getter does not
                            // reload the record while the values are being cleared.
                            isClearing = true;
                            ClearValue(NoteIdProperty);
                            ClearValue(EntryIdProperty);
                            ClearValue(IdentityIdProperty);
                            ClearValue(CreatedOnProperty);
                            ClearValue(LastModifiedProperty);
                            isClearing = false;
                        };
                    if (!this.Dispatcher.CheckAccess())
                        this.Dispatcher.Invoke(clear, DispatcherPriority.Background, new object[] { null });
                    else
                        clear(null);
                }
                // The view applies the same type rule and copies Title, and NoteText when it is
                // loaded. Its own AttachEntity also sets the owner's IsDirty to false.
                View.Source = value;
                // HasPendingChanges is static and shared by every row, so it is left as is because other
                // rows may have raised it.
                IsDirty = false;
            }            
            #endregion //IFileSystemVShellDBDDependency  property wrapper

            #endregion FileSystemVShellDBEntityBase Implementation.
            #endregion DependencyObject Row Wrapper Properties
       
            #region INotifyPropertyChanged, INotifyPropertyChanging

            /// <summary>
            /// These fields back the events below. They are read directly by the raise methods and
            /// by the entity change handlers.
            /// </summary>
            private PropertyChangingEventHandler propertyChanging = null;
            private PropertyChangedEventHandler propertyChanged = null;

            /// <summary>
            /// Lock-free add and remove. Each pass reads the current delegate and builds the
            /// combined or reduced delegate. Interlocked.CompareExchange stores it only if the
            /// field still holds the delegate that was read; if another thread changed the field in
            /// between, the loop retries with the newer value.
            /// </summary>
            public event PropertyChangingEventHandler PropertyChanging { add { PropertyChangingEventHandler _delPropertyChanging = propertyChanging; PropertyChangingEventHandler _original; do { _original = _delPropertyChanging; PropertyChangingEventHandler _new = (PropertyChangingEventHandler)Delegate.Combine( _original,  value); _delPropertyChanging = Interlocked.CompareExchange(ref propertyChanging, _new, _original);} while (_delPropertyChanging != _original); } remove { PropertyChangingEventHandler _delPropertyChanging = propertyChanging; PropertyChangingEventHandler _original; do { _original = _delPropertyChanging; PropertyChangingEventHandler _new = (PropertyChangingEventHandler)Delegate.Remove( _original, value); _delPropertyChanging = Interlocked.CompareExchange(ref propertyChanging, _new, _original);} while (_delPropertyChanging != _original); } }
            public event PropertyChangedEventHandler PropertyChanged { add { PropertyChangedEventHandler _delPropertyChanged = propertyChanged; PropertyChangedEventHandler _original; do { _original = _delPropertyChanged; PropertyChangedEventHandler _new = (PropertyChangedEventHandler)Delegate.Combine( _original,  value); _delPropertyChanged = Interlocked.CompareExchange(ref propertyChanged, _new, _original);} while (_delPropertyChanged != _original); } remove { PropertyChangedEventHandler _delPropertyChanged = propertyChanged; PropertyChangedEventHandler _original; do { _original = _delPropertyChanged; PropertyChangedEventHandler _new = (PropertyChangedEventHandler)Delegate.Remove( _original, value); _delPropertyChanged = Interlocked.CompareExchange(ref propertyChanged, _new, _original);} while (_delPropertyChanged != _original); } }

            /// <summary>
            /// One shared instance with an empty property name, which by the
            /// INotifyPropertyChanging convention means any property may be changing.
            /// </summary>
            private static PropertyChangingEventArgs emptyChangingArgs = new PropertyChangingEventArgs(string.Empty);

            protected void RaisePropertyChanging() {
                if (propertyChanging != null)
					propertyChanging(this, emptyChangingArgs);
            }

            protected void RaisePropertyChanged(string propertyName) {
                if (propertyChanged != null)
					propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }

             /// <summary>
             /// The sender must be an ItemOptions record. When the record is flagged deferred, the
             /// change came from a write made by the view. The event is then passed straight on,
             /// with the record as sender and no dependency property update, so the view's own
             /// change does not loop back into its properties.
             /// </summary>
             private void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e) {
                DataFileSystemVShellDB.ItemOptions item = sender as DataFileSystemVShellDB.ItemOptions;
                if (item.IsDeferred) {
                    if (propertyChanged != null)
    					propertyChanged(sender, e);
                    return;
                }
                DispatchPropertyChanged(item, e);
            }

            /// <summary>
            /// On the dispatcher thread, each known field is compared with its cached dependency
            /// property and set only when it differs. Afterwards the event is re-raised with the
            /// record as sender. Names outside the switch, such as Title or NoteText, are re-raised
            /// without any update here.
            /// </summary>
            protected void DispatchPropertyChanged(DataFileSystemVShellDB.ItemOptions item, PropertyChangedEventArgs e) {
                SendOrPostCallback update = v => { 
                        switch(e.PropertyName) {
                            case "NoteId":
                                if ((string)GetValue(NoteIdProperty) != backingEntity.NoteId) {
                                    SetValue(NoteIdProperty, backingEntity.NoteId);
                                    // The lookup key follows NoteId changes, so a later reload
                                    // searches by the new id.
                                    entityKey = backingEntity.NoteId;
                                }
                                break;
                            case "EntryId":
                                if ((string)GetValue(EntryIdProperty) != backingEntity.EntryId) SetValue(EntryIdProperty, backingEntity.EntryId);
                                break;
                            case "IdentityId":
                                if ((string)GetValue(IdentityIdProperty) != backingEntity.IdentityId) SetValue(IdentityIdProperty, backingEntity.IdentityId);
                                break;
                            case "CreatedOn":
                                if ((DateTime)GetValue(CreatedOnProperty) != NormalizeKind( backingEntity.CreatedOn,true)) SetValue(CreatedOnProperty, NormalizeKind( backingEntity.CreatedOn, true));
                                break;
                            case "LastModified":
                                DateTime? oldValue = (DateTime?)GetValue(LastModifiedProperty);
                                DateTime? newValue = NormalizeKind( backingEntity.LastModified, true);
                                // This compares nullable values field by field. If the old value
                                // is null and the new one is 10:00, the first test is true. If
                                // both are set and differ, the second test is true. If both are
                                // null, nothing is written.
                                if (((oldValue == null) != (newValue == null)) || (oldValue != null && oldValue.Value != newValue.Value)) {
                                        SetValue(LastModifiedProperty, NormalizeKind( backingEntity.LastModified, true));
                                }
                                break;
                        } // end switch
        
                        // Then call the DependencyObject changed
                        if (propertyChanged != null)
        					propertyChanged(item, e);
                        };
                if (!this.Dispatcher.CheckAccess())
                    this.Dispatcher.Invoke(update, DispatcherPriority.Background, new object[] { null });
                else
                    update(null);
            }

            #endregion // INotifyPropertyChanged, INotifyPropertyChanging

            #region static factory method
            /// <summary>
            /// Creates a row bound to a new record.
            /// </summary>
            public static Row Create() { return Create(false);}
            /// <summary>
            /// Create a new instance of the Row class.
            /// </summary>
            public static Row Create(bool unbound) {
                
                Row created = null;

                // A bound row gets a new record of the type the Source setter accepts in the
                // current state, so the record is always attached.
                if(!unbound) {
                    if(!FileSystemSyncView.IsInitialized) 
                        created = new Row(new DataFileSystemVShellDB.ItemDetail2());
                    else 
                        created = new Row(new DataFileSystemVShellDB.ItemSummary2());
    
                    // Both flags are written to the new record. Because IsLazyLoaded is false, the
                    // row's getters read the cached dependency properties rather than the empty
                    // record.
                    created.IsAvailable = false;
                    created.IsLazyLoaded = false;
                }
                else
                created = new Row();

                if (created != null)
                {
                    // Marks the new row dirty, which also sets the shared HasPendingChanges flag.
                    created.IsDirty = true;

                    // Only the cached property is set, not the record.
                    // DateTime.Now.ToUniversalTime() gives Kind Utc, and PushToEntity later copies
                    // this value into the record.
                    created.SetValue(CreatedOnProperty, DateTime.Now.ToUniversalTime());
                }
                return created;
            }
            #endregion // static factory method
        
            #region Fields

            public void Refresh() {
            }
            
            public void Reset() {
            }
            #endregion // Fields
            
            #region Public Properties

            private EntryView view = null;
            
            public EntryView View {
                get { return view; }
                set {  view = value; }
            }
            
	        /// <summary>
	        /// Runs on the dispatcher thread. When lazy-loaded, the getter reads the record and
	        /// first fetches it by entityKey if none is attached. Otherwise it returns the cached
	        /// dependency property.
	        /// </summary>
	        public string NoteId {
                get {
                        DispatcherOperationCallback d = v => {
                            // IsLazyLoaded reads true when no record is attached. A row without a
                            // record therefore still tries the lookup and, if that finds nothing,
                            // falls back to the cached value.
                            if (IsLazyLoaded) {
                                if (backingEntity == null) {
                                    DataFileSystemVShellDB.ItemOptions entity = DataContext?.FindByKey(entityKey);
                                    if (entity != null) Source = entity;
                                }
                                if (backingEntity != null) return backingEntity.NoteId;
                            }
                            return (string)GetValue(NoteIdProperty);
                        };
                        if(!Dispatcher.CheckAccess())
                            return (string)Dispatcher.Invoke(d, DispatcherPriority.Background, new object[] { null });
                        else
                            return (string)d(null);
                }
                set {
                }
            }
			
            /// <summary>
            /// Defaults to null for rows that have never had a record.
            /// </summary>
            public static readonly DependencyProperty NoteIdProperty = DependencyProperty.Register("NoteId", typeof(string), typeof(Row), new UIPropertyMetadata(null));

	        /// <summary>
	        /// Uses the same lazy-or-cached rule as NoteId.
	        /// </summary>
	        public string EntryId {
                get {
                        DispatcherOperationCallback d = v => {
                            if (IsLazyLoaded) {
                                if (backingEntity == null) {
                                    DataFileSystemVShellDB.ItemOptions entity = DataContext?.FindByKey(entityKey);
                                    if (entity != null) Source = entity;
                                }
                                if (backingEntity != null) return backingEntity.EntryId;
                            }
                            return (string)GetValue(EntryIdProperty);
                        };
                        if(!Dispatcher.CheckAccess())
                            return (string)Dispatcher.Invoke(d, DispatcherPriority.Background, new object[] { null });
                        else
                            return (string)d(null);
                }
                set {
                }
            }
			
            public static readonly DependencyProperty EntryIdProperty = DependencyProperty.Register("EntryId", typeof(string), typeof(Row), new UIPropertyMetadata(null));

	        /// <summary>
	        /// Uses the same lazy-or-cached rule as NoteId. AccessIdentity looks up by this value.
	        /// </summary>
	        public string IdentityId {
                get {
                        DispatcherOperationCallback d = v => {
                            if (IsLazyLoaded) {
                                if (backingEntity == null) {
                                    DataFileSystemVShellDB.ItemOptions entity = DataContext?.FindByKey(entityKey);
                                    if (entity != null) Source = entity;
                                }
                                if (backingEntity != null) return backingEntity.IdentityId;
                            }
                            return (string)GetValue(IdentityIdProperty);
                        };
                        if(!Dispatcher.CheckAccess())
                            return (string)Dispatcher.Invoke(d, DispatcherPriority.Background, new object[] { null });
                        else
                            return (string)d(null);
                }
                set {
                }
            }
			
            public static readonly DependencyProperty IdentityIdProperty = DependencyProperty.Register("IdentityId", typeof(string), typeof(Row), new UIPropertyMetadata(null));

	        public DateTime CreatedOn {
                get {
                        DispatcherOperationCallback d = v => {
                            if (IsLazyLoaded) {
                                if (backingEntity == null) {
                                    DataFileSystemVShellDB.ItemOptions entity = DataContext?.FindByKey(entityKey);
                                    if (entity != null) Source = entity;
                                }
                                // Record dates are returned with Kind Utc, which matches what
                                // AttachEntity caches.
                                if (backingEntity != null) return NormalizeKind(backingEntity.CreatedOn, true);
                            }
                            return (DateTime)GetValue(CreatedOnProperty);
                        };
                        if(!Dispatcher.CheckAccess())
                            return (DateTime)Dispatcher.Invoke(d, DispatcherPriority.Background, new object[] { null });
                        else
                            return (DateTime)d(null);
                }
                set {
                }
            }
			
            /// <summary>
            /// An unset row reads default(DateTime), which is DateTime.MinValue. Create overwrites
            /// it with the current time.
            /// </summary>
            public static readonly DependencyProperty CreatedOnProperty = DependencyProperty.Register("CreatedOn", typeof(DateTime), typeof(Row), new UIPropertyMetadata(default(DateTime)));

	        /// <summary>
	        /// A nullable date. Null passes through NormalizeKind unchanged.
	        /// </summary>
	        public DateTime? LastModified {
                get {
                        DispatcherOperationCallback d = v => {
                            if (IsLazyLoaded) {
                                if (backingEntity == null) {
                                    DataFileSystemVShellDB.ItemOptions entity = DataContext?.FindByKey(entityKey);
                                    if (entity != null) Source = entity;
                                }
                                if (backingEntity != null) return NormalizeKind(backingEntity.LastModified, true);
                            }
                            return (DateTime?)GetValue(LastModifiedProperty);
                        };
                        if(!Dispatcher.CheckAccess())
                            return (DateTime?)Dispatcher.Invoke(d, DispatcherPriority.Background, new object[] { null });
                        else
                            return (DateTime?)d(null);
                }
                set {
                }
            }
			
            public static readonly DependencyProperty LastModifiedProperty = DependencyProperty.Register("LastModified", typeof(DateTime?), typeof(Row), new UIPropertyMetadata(default(DateTime?)));

            /// <summary>
            /// Writes the view's dependency property. The property's change callback then writes
            /// the record.
            /// </summary>
            public string NoteText {
                get { return View.NoteText; }
                set { View.SetValue(EntryView.NoteTextProperty, value); }
            }

            /// <summary>
            /// Writes the view's dependency property. Its change callback sets the record's
            /// deferred flag and calls EntryView.Title's setter, which writes the record and raises
            /// the dirty flags when the value differs.
            /// </summary>
            public string Title {
                get { return View.Title; }
                set { View.SetValue(EntryView.TitleProperty, value); }
            }
            #endregion Public Properties

            /// <summary>
            /// frm true stamps Kind Utc and frm false stamps Kind Unspecified. The ticks never
            /// change. For example, 08:30 Local with frm false gives 08:30 Unspecified.
            /// </summary>
            private DateTime NormalizeKind(DateTime dt, bool frm) {
                return frm ? 
                    (dt.Kind != DateTimeKind.Utc ? DateTime.SpecifyKind(dt,DateTimeKind.Utc) : dt) : 
                    (dt.Kind != DateTimeKind.Unspecified ? DateTime.SpecifyKind(dt,DateTimeKind.Unspecified) : dt) ;
            }

            /// <summary>
            /// Null is returned as is; only a present value is relabelled.
            /// </summary>
            private DateTime? NormalizeKind(DateTime? dt, bool frm) {
                return !dt.HasValue ? dt : new DateTime?(NormalizeKind(dt.Value, frm));
            }

                
        #region Navigation properties
        /// <summary>
        /// Returns the cached view model unless its current entity reports IsModified. In that
        /// case, or when nothing is cached, it looks the identity up by IdentityId in
        /// FileSystemSyncView.AccessIdentities and caches the result. A null IdentityId gives null
        /// without a lookup.
        /// </summary>
        public EntityViewModel AccessIdentity {
             get {
                return (accessIdentity != null && !accessIdentity.CurrentEntity.IsModified) ? accessIdentity : 
                 (IdentityId == null ? 
                         null : 
                         (accessIdentity = FileSystemSyncView.AccessIdentities.FindItemByKey(IdentityId)));
            }
            set {
                 // Requires a non-null value and a record of the type for the current state.
                 // ItemDetail2 receives an AccessIdentityRecordSecondary and ItemSummary2 receives
                 // an AccessIdentityRecordPrimary. The "as" casts yield null for any other entity
                 // type.
                 if(!FileSystemSyncView.IsInitialized) ((Source as DataFileSystemVShellDB.ItemDetail2)).AccessIdentity = value.CurrentEntity as DataFileSystemVShellDB.AccessIdentityRecordSecondary; else ((Source as DataFileSystemVShellDB.ItemSummary2)).AccessIdentity = value.CurrentEntity as DataFileSystemVShellDB.AccessIdentityRecordPrimary;
                accessIdentity = value;
            }
        }
        private EntityViewModel accessIdentity = null;
        /// <summary>
        /// Same caching rule as AccessIdentity, but keyed by EntryId and checked through the cached
        /// view model's Source record. There is no null-key check before the lookup.
        /// </summary>
        public FileSystemViewModel FolderEntry {
             get {
                return (folderEntry != null && !((DataFileSystemVShellDB.RecordBase)folderEntry.Source).IsModified) ? folderEntry : 
                  (folderEntry = FileSystemSyncView.FolderEntries.FindItemByKey(EntryId));
            }
            set {
                 // Uses the same state rule as AccessIdentity: FileRecord25 before initialization
                 // and CacheItem after. The view model's Source must be of that type, or the
                 // record receives null.
                 if(!FileSystemSyncView.IsInitialized) ((Source as DataFileSystemVShellDB.ItemDetail2)).FolderEntry = value.Source as DataFileSystemVShellDB.FileRecord25; else ((Source as DataFileSystemVShellDB.ItemSummary2)).FolderEntry = value.Source as DataFileSystemVShellDB.CacheItem;
                folderEntry = value;
            }
        }
        private FileSystemViewModel folderEntry = null;
        #endregion
 #region Children Nodes
            /// <summary>
            /// Each read builds a new array holding the two navigation entries, either of which may
            /// be null. ExtraNodes is non-virtual and reads null here, so the first branch is the
            /// one taken. In the other branch, Union would also drop duplicate entries.
            /// </summary>
            public IDocumentEntity[] Children {
                get {
                    IDocumentEntity[]  result;

                    if (ExtraNodes == null || ExtraNodes.Length == 0) {
                        result = new IDocumentEntity[]
                        {
AccessIdentity,
FolderEntry
                        };
                       return result;
                    }
                    else {
                        result = new IDocumentEntity[]
                        {
AccessIdentity,
FolderEntry
                        };
                       return result.Union(ExtraNodes).ToArray();
                    }
                }
            }

            public void Save(RecordKind[] kinds = null) {
            }

            // Node Utility methods
            public void Discard() { 
                }

            protected IDocumentEntity[] ExtraNodes { get { return null;}}

            public bool IsReadOnly2 { get { return false;}}

            /// <summary>
            /// Returns a new empty array on every read.
            /// </summary>
            public IDocumentEntity[] Siblings { get { return new IDocumentEntity[0]; }}

            private PageHost[] filters = null;

            /// <summary>
            /// Created empty on first read. Setting null resets the array to a
            /// fresh empty one on the next read.
            /// </summary>
            public PageHost[] Filters {
                get {
                    if (filters == null) {
                        filters = new PageHost[0];
                    }
                    return filters;
                }
                set {
                    filters = value;
                }
            }

            public IDocumentEntity[] Select(PageHost host, string key, bool Refresh) {
                return new IDocumentEntity[0];
            }

            public IAsyncResult BeginSelect(PageHost host, string key, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state) {
                return null;
            }

            public IDocumentEntity[] Collect(PageHost host, string key, bool Refresh) {
                return new IDocumentEntity[0];
            }

            public IPageSource[] Search(PageHost host, string key, bool Refresh) {
                return new IPageSource[0];
            }

            public IAsyncResult BeginSearch(PageHost host, string key, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state) {
                return null;
            }

            public IPageSource[] Lookup(PageHost host, string key, bool Refresh) {
                return new IPageSource[0];
            }

            public IPageSource[] Resolve(PageHost host, string key, bool Refresh) {
                return new IPageSource[0];
            }

            public IAsyncResult BeginResolve(PageHost host, string key, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state) {
                return null;
            }

            public IPageSource[] Find(PageHost host, string key, bool Refresh) {
                return new IPageSource[0];
            }

            public IPageSource[] FindByName(string key) {
                return new IPageSource[0];
            }

            public IPageSource[] FindByPath(string key) {
                return new IPageSource[0];
            }

            /// <summary>
            /// Reading Source may first trigger the key lookup, and a record must then be present.
            /// </summary>
            public void Commit() {
                Source.IsModified = true;
            }
            #endregion
        #region Extended DependencyObject  
        
        #region DependencyObjectBase 
            /// <summary>
            /// Mirrors only values written through IsModified's setter. The getter reads the
            /// record's flag, not this property.
            /// </summary>
            public static readonly DependencyProperty IsModifiedProperty = DependencyProperty.Register("IsModified", typeof(bool), typeof(Row), new UIPropertyMetadata(default(bool)));

			public bool IsModified {
				// Requires an attached record, since backingEntity is cast and used without a
				// check.
				get { return ((DataFileSystemVShellDB.RecordBase)backingEntity).IsModified; }
				set { ((DataFileSystemVShellDB.RecordBase)backingEntity).IsModified = value;
				    SetValue(IsModifiedProperty, value);}
			}
            #endregion //DependencyObjectBase 
        #endregion //Extended DependencyObject

        /// <summary>
        /// Holds the row's Title and NoteText as dependency properties for the same record the row
        /// wraps. It is attached by the owner's AttachEntity and reports edits back through
        /// Owner.IsDirty.
        /// </summary>
        public class EntryView : DependencyObject {

                                    #region Title dependency property
                                    /// <summary>
                                    /// Fires for every change of the property, including the copy
                                    /// made by AttachEntity. The deferred flag is raised while the
                                    /// CLR setter writes the record, so the record's change events
                                    /// are ignored by this view and passed straight through by the
                                    /// row. Writing back a value that is already equal leaves the
                                    /// dirty flags untouched.
                                    /// </summary>
                                    public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(Row.EntryView), new UIPropertyMetadata(null, new PropertyChangedCallback( (obj, e) =>
                                        {
                                            Row.EntryView o = obj as Row.EntryView;
                                            if(o.Source == null) return;
                                            ((DataFileSystemVShellDB.RecordBase)o.Source).IsDeferred = true;
                                            o.Title = (string)e.NewValue;
                                            o.Source.IsDeferred = false;
                                            })));
                                    #endregion
                                    #region NoteText dependency property
                                    /// <summary>
                                    /// Skips the write when the note text has not been loaded and
                                    /// the record is lazy-loaded. A cached value is then never
                                    /// pushed into a record whose real note has not been read.
                                    /// </summary>
                                    public static readonly DependencyProperty NoteTextProperty = DependencyProperty.Register("NoteText", typeof(string), typeof(Row.EntryView), new UIPropertyMetadata(null, new PropertyChangedCallback( (obj, e) =>
                                        {
                                            Row.EntryView o = obj as Row.EntryView;
                                            if(o.Source == null || !o.IsNoteLoaded && o.IsLazyLoaded) return;
                                            o.Source.IsDeferred = true;
                                            o.NoteText = (string)e.NewValue;
                                            o.Source.IsDeferred = false;
                                            })));
                                    #endregion
            
                        private Row owner = null;

            #region CTOR

            /// <summary>
            /// Owner stays null here and must be set before a record is attached, because
            /// AttachEntity and the getters use it.
            /// </summary>
            public EntryView() {
                {
                    _delChanged = OnEntityPropertyChanged;
                }

            }
            /// <summary>
            /// Keeps the same handler instance for subscribing and unsubscribing, as the row does.
            /// </summary>
            public EntryView(Row owner) {
                {
                    _delChanged = OnEntityPropertyChanged;
                }
                Owner = owner;
            }
            #endregion CTOR

            #region backing entity property
            public Row Owner {
                get { return owner; }
                set { owner = value; }
            }

            private PropertyChangedEventHandler _delChanged = null;
            ///// Wraps the Entity
	        private DataFileSystemVShellDB.ItemOptions backingEntity = null;
            /// <summary>
            /// Follows the row's type rule for the current state. Null unsubscribes and releases
            /// the record without calling AttachEntity, so Title and NoteText keep their cached
            /// values.
            /// </summary>
            public DataFileSystemVShellDB.ItemOptions Source {
                get { return backingEntity; }
                set  { 
                    if(value == backingEntity) return;
    				if (backingEntity != null && (value == null || (FileSystemSyncView.IsInitialized ? value is DataFileSystemVShellDB.ItemSummary2 : value is DataFileSystemVShellDB.ItemDetail2))) backingEntity.PropertyChanged -= _delChanged;
    				if (value == null) backingEntity = null;
                     if(!FileSystemSyncView.IsInitialized) { 
                           if (value is DataFileSystemVShellDB.ItemDetail2) {
                            backingEntity = value as DataFileSystemVShellDB.ItemDetail2;
            				if (backingEntity != null) backingEntity.PropertyChanged += _delChanged;        
                            AttachEntity(value);
                           }
                    } else { 
                            if (value is DataFileSystemVShellDB.ItemSummary2) {
                                backingEntity = value as DataFileSystemVShellDB.ItemSummary2;
            				if (backingEntity != null) backingEntity.PropertyChanged += _delChanged;        
                            AttachEntity(value);
                            }
                        } 
                }
            }
            /// <summary>
            /// Title is always copied. NoteText is copied only when the record reports its note as
            /// loaded and the text differs. Each SetValue fires the property's change callback,
            /// which writes the same value back and so leaves the row clean.
            /// </summary>
            protected void AttachEntity( DataFileSystemVShellDB.ItemOptions value) { 

                                    if (value != null) {
                                        SendOrPostCallback load = v => {
                                                SetValue(TitleProperty,backingEntity.Title);
                                        if(IsNoteLoaded) 
                                            if((string)GetValue(NoteTextProperty) != backingEntity.NoteText) SetValue(NoteTextProperty, backingEntity.NoteText);
                                            };
                                        if (!this.Dispatcher.CheckAccess())
                                            this.Dispatcher.Invoke(load, DispatcherPriority.Background, new object[] { null });
                                        else
                                            load(null);
                                    }
                                    else {
                                        SendOrPostCallback clear = v => {
                                                ClearValue(TitleProperty);
                                                ClearValue(NoteTextProperty);
                                            };
                                        if (!this.Dispatcher.CheckAccess())
                                            this.Dispatcher.Invoke(clear, DispatcherPriority.Background, new object[] { null });
                                        else
                                            clear(null);
                }
                // Attaching a record or clearing it leaves the owner clean. The shared pending-changes
                // flag is left as is because other rows may have raised it.
                Owner.IsDirty = false;
            }

            /// <summary>
            /// The sender must be an ItemOptions record. Changes the view made itself arrive
            /// flagged deferred and are ignored. Any other Title or NoteText change is copied to
            /// the view's property on the dispatcher thread.
            /// </summary>
            private void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e) {
                DataFileSystemVShellDB.ItemOptions item = sender as DataFileSystemVShellDB.ItemOptions; // entity
                if (item.IsDeferred) return;
                                                SendOrPostCallback update = v => {
                                                switch(e.PropertyName) {
                                                    case "Title":
                                            if((string)GetValue(TitleProperty) != backingEntity.Title) SetValue(TitleProperty, backingEntity.Title);
                                            break;
                                        case "NoteText":
                                            if((string)GetValue(NoteTextProperty) != backingEntity.NoteText) SetValue(NoteTextProperty, backingEntity.NoteText);
                                                                    break;
                                                        }};
                if (!this.Dispatcher.CheckAccess())
                    this.Dispatcher.Invoke(update, DispatcherPriority.Background, new object[] { null });
                else
                    update(null);
            }

            #endregion

            #region CLR Properties
                                /// <summary>
                                /// When the owner is lazy-loaded, the getter reads the record,
                                /// first asking the owner's DataContext for it by the owner's key
                                /// if none is attached. Otherwise it returns the cached property.
                                /// </summary>
                                public string Title { get {
                                            DispatcherOperationCallback d = v => {
                if(Owner.IsLazyLoaded) {
                                    if (backingEntity == null) {
                    DataFileSystemVShellDB.ItemOptions entity = Owner.DataContext?.FindByKey(Owner.entityKey);
                                        // Setting the owner's Source reaches this view through the
                                        // owner's AttachEntity, which assigns View.Source, so
                                        // backingEntity is filled before the next check.
                                        if (entity != null) Owner.Source = entity;
                    }
                                        if(backingEntity != null) return backingEntity.Title;}
                                            // Specifies what to return when the object is not entity bound
						    return (string)GetValue(TitleProperty);};
                                        if(!Dispatcher.CheckAccess())
                                            return (string)Dispatcher.Invoke(d, DispatcherPriority.Background, new object[] { null });
                                        else
                                            return (string)d(null); }

                // Requires an attached record. The record is written, and both the owner's IsDirty
                // and the shared HasPendingChanges are raised, only when the text actually
                // differs.
                set { 
                                            SendOrPostCallback d = v =>
                                    {
                                                if(backingEntity.Title != value) {
                                            backingEntity.Title = value;
                                                    Owner.IsDirty = true;
                                                    Row.HasPendingChanges = true;
                                                }
                                            };
                                            if(!Dispatcher.CheckAccess())
                                                Dispatcher.Invoke(d, DispatcherPriority.Background, new object[] { value });
                                            else
                                                d(value); }}

            /// <summary>
            /// Both dates belong to the owner. The setters write the owner's dependency properties,
            /// not the record.
            /// </summary>
            public DateTime CreatedOn {
                            get { return Owner.CreatedOn; } set { Owner.SetValue(Row.CreatedOnProperty, value); }
			}

            public DateTime? LastModified {
                            get { return Owner.LastModified; } set { Owner.SetValue(Row.LastModifiedProperty, value); }}
										
                    public string NoteText { get {
                                    DispatcherOperationCallback d = v => {
                    // Until the text has been set, each lazy read fetches the text from the record
                    // under the deferred flag and caches it in the property. The cached write does
                    // not bounce back through the change handler. Without a record (the owner's
                    // Source could not load one) the cached value is returned, as Title does.
                    if(Owner.IsLazyLoaded && !IsNoteSet && backingEntity != null) {
                        ((DataFileSystemVShellDB.RecordBase)backingEntity).IsDeferred = true;
                        // The deferred flag is raised around this read and the cache write, so the
                        // change callback and the record handlers treat them as self-made and do
                        // not write back.
                        string t = backingEntity.NoteText;
                        SetValue(NoteTextProperty, t);
                        ((DataFileSystemVShellDB.RecordBase)backingEntity).IsDeferred = false;
                        return t;}
                    else if(Owner.IsLazyLoaded && backingEntity != null) return backingEntity.NoteText;
                        // Specifies what to return when the object is not entity bound
						    return (string)GetValue(NoteTextProperty);};
                        if(!Dispatcher.CheckAccess())
                        return (string)Dispatcher.Invoke(d, DispatcherPriority.Background, new object[] { null });
                    else
                        return (string)d(null); }

                    // IsNoteSet becomes true even when the value is unchanged. After that, lazy
                    // reads go to the record directly instead of re-caching.
                    set { 
                        SendOrPostCallback d = v =>
                        {
                        if(backingEntity.NoteText != value) {
                            backingEntity.NoteText = value;
                                                            Owner.IsDirty = true;
                            Row.HasPendingChanges = true;
                                                    }
                            IsNoteSet = true;
                        };
                        if(!Dispatcher.CheckAccess())
                            Dispatcher.Invoke(d, DispatcherPriority.Background, new object[] { value });
                        else
                            d(value); }}

                    public bool IsNoteSet { get { return isNoteSet;} set {isNoteSet = value;}}
                    private bool isNoteSet = false;

            /// <summary>
            /// Reads the flag through the record type for the current state, and reads false when
            /// no record is attached.
            /// </summary>
            public bool IsNoteLoaded { 
                get { return 
                    !FileSystemSyncView.IsInitialized ? 
                        (backingEntity != null ? (backingEntity as DataFileSystemVShellDB.ItemDetail2).IsNoteLoaded : false) : 
                        (backingEntity != null ? (backingEntity as DataFileSystemVShellDB.ItemSummary2).IsNoteLoaded : false);} 
                // Writes are dropped when no record is attached.
                set {if(backingEntity != null) 
                    if(!FileSystemSyncView.IsInitialized) (backingEntity as DataFileSystemVShellDB.ItemDetail2).IsNoteLoaded = 
                        value; else (backingEntity as DataFileSystemVShellDB.ItemSummary2).IsNoteLoaded = value; }}

            #endregion //Properties

            #region Shared properties
            /// <summary>
            /// The same relabelling as the row's NormalizeKind. Ticks are kept and only the Kind
            /// changes.
            /// </summary>
            private DateTime NormalizeKind(DateTime dt, bool frm) {
                return frm ? 
                    (dt.Kind != DateTimeKind.Utc ? DateTime.SpecifyKind(dt,DateTimeKind.Utc) : dt) : 
                    (dt.Kind != DateTimeKind.Unspecified ? DateTime.SpecifyKind(dt,DateTimeKind.Unspecified) : dt) ;
            }

            private DateTime? NormalizeKind(DateTime? dt, bool frm) {
                return !dt.HasValue ? dt : new DateTime?(NormalizeKind(dt.Value, frm));
            }

			/// <summary>
			/// Reads the record directly, so it requires one. The NoteText change callback checks
			/// Source for null before reading it.
			/// </summary>
			public bool IsLazyLoaded {
				get { return backingEntity.IsLazyLoaded; }
			}
            #endregion Shared properties
        }
        }
    }
    #endregion //Row wrapper
}
