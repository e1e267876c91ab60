/*
 * Wraps one file record as a WPF dependency object so the UI can bind to its ids, size, path and
 * confirmation flag. Assigning Entity attaches a change handler to the record and copies its
 * fields into dependency properties. Record changes come back through DispatchEntityChange. Edits
 * to the Weight, Label and IsConfirmed dependency properties flow into the record through their
 * change callbacks, which raise the record's IsDeferred flag so any change event raised meanwhile
 * is only forwarded, not written back. Reads and writes of the mirrored values run on the object's
 * Dispatcher thread. A released record can be fetched again from a weakly held repository by the
 * last ids seen, and FileSystemSyncView.IsInitialized decides which record class is accepted.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System;
    using System.Data.Linq;
    using System.ComponentModel;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows;
    using System.Windows.Controls.Primitives;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Windows.Threading;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    using AuditRecord = GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11;
    
    
    public partial class FileEntry3 : System.Windows.DependencyObject, IDocumentEntity, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
    {
        
        /// <summary>
        /// Read-only property whose key is protected, so only this class and its subclasses can set
        /// it; until then Identifier reads the registered default text.
        /// </summary>
        protected static readonly System.Windows.DependencyPropertyKey IdentifierProperty = System.Windows.DependencyProperty.RegisterReadOnly("Identifier", typeof(string), typeof(FileEntry3), new System.Windows.UIPropertyMetadata("FileLibraryHandler"));
        
        /// <summary>
        /// View mode of the entry, held only in the dependency property and not in the record;
        /// defaults to ContentMode.Normal.
        /// </summary>
        public static readonly System.Windows.DependencyProperty DisplayModeProperty = System.Windows.DependencyProperty.Register("DisplayMode", typeof(ContentMode), typeof(FileEntry3), new System.Windows.UIPropertyMetadata(ContentMode.Normal));
        
        /// <summary>
        /// Shared by every entry: it means some entry has unsaved edits.
        /// </summary>
        public static bool IsGlobalModified = false;
        
        /// <summary>
        /// Holds observers weakly, so being listed here does not keep them alive; a collected
        /// observer leaves its reference with a null Target.
        /// </summary>
        private System.Collections.Generic.List<System.WeakReference> observers = new System.Collections.Generic.List<System.WeakReference>();
        
        /// <summary>
        /// Weak so that the entry does not keep its repository alive; read through Repository.
        /// </summary>
        private System.WeakReference repositoryRef = null;
        
        private ItemListModel2 page = null;
        
        public System.Object Tag = null;
        private bool isModified = false;
        /// <summary>
        /// A single handler instance, created in the constructor, is used for every attach and
        /// detach, so the delegate removed is the one that was added.
        /// </summary>
        private System.ComponentModel.PropertyChangedEventHandler _delChanged = null;
        /// <summary>
        /// Selection state of the entry in the UI; unlike IsConfirmed it is not tied to the
        /// record's IsSelected field.
        /// </summary>
        public static readonly System.Windows.DependencyProperty IsSelectedProperty = System.Windows.DependencyProperty.Register("IsSelected", typeof(bool), typeof(FileEntry3), new System.Windows.UIPropertyMetadata(false));
        
        /// <summary>
        /// Mirror of the record's NeedsRefresh flag for bindings; written only by the NeedsRefresh
        /// setter, while reads of that property come from the record.
        /// </summary>
        public static readonly System.Windows.DependencyProperty NeedsRefreshProperty = System.Windows.DependencyProperty.Register("NeedsRefresh", typeof(bool), typeof(FileEntry3), new System.Windows.UIPropertyMetadata(false));

        /// <summary>
        /// Backing field of Entity. Code inside the class reads it directly to avoid the lazy
        /// repository lookup in the Entity getter.
        /// </summary>
        FileRecord11 entity = null;
        #region Properties
        public string Identifier
        {
            get
            {
                // Reads the value through the key's DependencyProperty, which is what GetValue
                // accepts.
                return (string)this.GetValue(IdentifierProperty.DependencyProperty);
            }
        }

        public string DisplayName
        {
            get
            {
                return this.GetDisplayName(true);
            }
        }
        
        private string GetDisplayName(bool detailed)
        {
            // Trims both ids; a null id leaves its slot empty, since string.Format writes null
            // arguments as empty text. The ids are read through their getters, so this may run on
            // the Dispatcher thread and fetch the record from the repository.
            return string.Format("FileID = {0}, ApplicationID = {1}", this.ApplicationId?.Trim(), this.FileId?.Trim());
        }
        
        public bool IsHidden
        {
            get
            {
                // Constant: the entry never reports itself hidden here, whatever the record's
                // IsHidden flag holds.
                return false;
            }
        }

        public List<WeakReference> Observers
        {
            get { return this.observers; }
            // Assignments are ignored; the list created with the entry stays for its whole life.
            set { }
        }

        public FileRecord11 Record
        {
            get { return this.Entity; }
            // Alias of Entity, so reading may fetch the record from the repository and writing
            // goes through the same type checks and handler wiring.
            set { this.Entity = value; }
        }

        /// <summary>
        /// The explicit interface form returns the same record typed as RecordBase.
        /// </summary>
        RecordBase IDocumentEntity.Record { get { return this.Entity; } }

        public ChainHost.FilterSourceBase Repository
        {
            // Null when no repository was set, when it has been collected, or when the target is
            // not a FilterSourceBase.
            get { return this.repositoryRef == null ? null : this.repositoryRef.Target as ChainHost.FilterSourceBase; }
            // Each assignment wraps the value in a new weak reference; assigning null makes later
            // reads return null.
            set { this.repositoryRef = new WeakReference(value); }
        }
        
        public override string ToString()
        {
            return this.DisplayName;
        }

        public IPagedDocument Document
        {
            get
            {
                // Null while the entry has no page.
                return this.Page != null ? this.Page.Document : null;
            }
        }

        public ItemListModel2 Page
        {
            get
            {
                return page;
            }
            set
            {
                page = value;
            }
        }

        public ContentMode DisplayMode
        {
            get
            {
                return ((ContentMode)(this.GetValue(DisplayModeProperty)));
            }
            set
            {
                this.SetValue(DisplayModeProperty, value);
            }
        }
        
        public bool IsHidden6
        {
            get
            {
                return false;
            }
        }
        
        /// <summary>
        /// FileId and ApplicationId read the record's own Name2 and Label when IsLoaded is true, so
        /// this copy matters when IsLoaded is false and the ids come from the dependency
        /// properties.
        /// </summary>
        public void CopyIdsToEntity()
        {
            this.entity.Name2 = this.FileId;
            this.entity.Label = this.ApplicationId;
        }

        public bool IsModified
        {
            get
            {
                return isModified;
            }
            set
            {
                isModified = value;
                // The shared flag is only ever raised here, never lowered; SetEntity leaves it as
                // it was.
                if (value)
                    IsGlobalModified = true;
            }
        }

        public bool IsVisible
        {
            get
            {
                // Maps to the record's IsHidden flag as it stands; with no record the getter
                // returns true and the setter drops the value.
                return this.Entity != null ? ((RecordBase)this.Entity).IsHidden : true;
            }
            set
            {
                if (this.Entity != null) ((RecordBase)this.Entity).IsHidden = value;
            }
        }

        /// <summary>
        /// The record's deleted flag, by which the column host (ChainHost) chooses its entries.
        /// </summary>
        public bool IsDeleted
        {
            get { return this.Entity != null && ((RecordBase)this.Entity).IsDeleted; }
            set { if (this.Entity != null) ((RecordBase)this.Entity).IsDeleted = value; }
        }

        public bool IsLoaded
        {
            get
            {
                // Backed by the record's IsPinned flag. When true, the id, weight, label and
                // confirmed getters read the record; when false they read the dependency
                // properties.
                return this.Entity != null ? ((RecordBase)this.Entity).IsPinned : true;
            }
            set
            {
                if (this.Entity != null) ((RecordBase)this.Entity).IsPinned = value;
            }
        }

        public bool IsSelected
        {
            get
            {
                return ((bool)(this.GetValue(IsSelectedProperty)));
            }
            set
            {
                this.SetValue(IsSelectedProperty, value);
            }
        }

        public bool NeedsRefresh
        {
            // Reads and writes go to the entity field directly, without the lazy lookup in the
            // Entity getter.
            get { return ((RecordBase)this.entity).NeedsRefresh; }
            set
            {
                ((RecordBase)this.entity).NeedsRefresh = value;
                // Also stored in NeedsRefreshProperty so that bindings are notified.
                this.SetValue(NeedsRefreshProperty, value);
            }
        }
        #endregion

        #region Constructors
        public FileEntry3()
            : base()
        {
            // The handler must exist before the entity constructor assigns a record, because the
            // Entity setter attaches it.
            _delChanged = new PropertyChangedEventHandler(OnEntityPropertyChanged);
        }
        
        public FileEntry3(FileRecord11 entity)
            : this()
        {
            // Goes through the Entity setter, so the record is checked against the current mode
            // and copied into the dependency properties.
            this.Entity = entity;
        }
        #endregion

        public FileRecord11 Entity
        {
            get
            {
                ChainHost.FilterSourceBase repository = this.Repository;
                // Lazy refetch: a released record is looked up again by the last known ids. This
                // is skipped while SetEntity is clearing, because ClearValue runs change callbacks
                // that read Entity.
                if (this.entity == null && !this.clearing && repository != null)
                {
                    FileRecord11 _entity = repository.FindEntry(this.lastFileId, this.lastApplicationId);
                    // A failed lookup leaves the entry without a record; the next read tries
                    // again.
                    if (_entity != null) this.Entity = _entity;
                }

                return this.entity;
            }
            set
            {
                // Assigning the same record does nothing, so the handler is never attached twice.
                // The old record's handler is detached only when the type check takes the new value
                // or null releases the record.
                if (value != this.entity)
                {
                    if (this.entity != null && (value == null || (!FileSystemSyncView.IsInitialized ? value is AuditRecord : value is ColumnDescriptor)))
                        this.entity.PropertyChanged -= _delChanged;
                    // Null releases the record without calling SetEntity, so the dependency
                    // properties and the last ids stay, and a later Entity read can fetch the
                    // record again.
                    if (value == null) this.entity = null;

                    // Mode switch: before FileSystemSyncView is initialized any record is
                    // accepted, afterwards only a ColumnDescriptor.
                    if (!FileSystemSyncView.IsInitialized)
                    {
                        if (value is AuditRecord)
                        {
                            // AuditRecord names FileRecord11 itself, so this check passes for any
                            // non-null record.
                            this.entity = value;

                            if (this.entity != null)
                                this.entity.PropertyChanged += _delChanged;

                            this.SetEntity(this.entity);
                        }
                    }
                    else
                    {
                        // Any other record type is ignored: the current record stays attached and
                        // nothing is copied.
                        if (value is ColumnDescriptor)
                        {
                            this.entity = value as ColumnDescriptor;

                            if (this.entity != null)
                                this.entity.PropertyChanged += _delChanged;

                            this.SetEntity(this.entity);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the record's five mirrored fields into the dependency properties, or clears them
        /// when there is no record, and keeps the ids used later for refetching.
        /// </summary>
        protected void SetEntity(FileRecord11 value)
        {
            if (this.entity != null)
            {
                Action<object> act = v =>
                {
                    this.SetValue(FileIdProperty, this.entity.Name2);
                    // lastFileId and lastApplicationId are the keys the getters pass to FindEntry
                    // once the record is released.
                    lastFileId = this.entity.Name2;
                    this.SetValue(ApplicationIdProperty, this.entity.Label);
                    lastApplicationId = this.entity.Label;
                    this.SetValue(WeightProperty, this.entity.Size);
                    this.SetValue(LabelProperty, this.entity.Path2);
                    this.SetValue(IsConfirmedProperty, this.entity.IsSelected);
                };
                // Dependency properties belong to the Dispatcher thread, so calls from other
                // threads are marshalled; Invoke blocks until the copy is done, so the IsModified
                // reset below runs after it.
                if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(act, DispatcherPriority.Background, new object[] { null });
                else act(null);
            }
            else
            {
                Action<object> act = v =>
                {
                    // The clearing flag stops the Entity getter from refetching the record while
                    // each ClearValue runs the change callbacks.
                    clearing = true;
                    this.ClearValue(FileIdProperty);
                    this.ClearValue(ApplicationIdProperty);
                    this.ClearValue(WeightProperty);
                    this.ClearValue(LabelProperty);
                    this.ClearValue(IsConfirmedProperty);
                    clearing = false;
                };
                if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(act, DispatcherPriority.Background, new object[] { null });
                else act(null);
            }

            // Reset after the copy, not before. Writing the dependency properties runs their
            // callbacks, which call the setters and can raise the modified flags; loading a record
            // must leave the entry unmodified. IsGlobalModified is static and shared by every entry,
            // so it is left as is because other entries may have raised it.
            this.IsModified = false;
        }

        /// <summary>
        /// True only during the ClearValue calls in SetEntity.
        /// </summary>
        private bool clearing = false;

        /// <summary>
        /// Last Name2 taken from a record; kept after the record is released.
        /// </summary>
        private string lastFileId = null;

        private string lastApplicationId = null;
        #region INotifyPropertyChanging
        /// <summary>
        /// One shared instance with an empty name, which by the INotifyPropertyChanging convention
        /// means that all properties may change.
        /// </summary>
        private static System.ComponentModel.PropertyChangingEventArgs emptyChangingArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);
        
        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
        #endregion
        
        #region INotifyPropertyChanged
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        #endregion
        
        /// <summary>
        /// Raises PropertyChanging without naming a property.
        /// </summary>
        protected void OnPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingArgs);
            }
        }
        
        /// <summary>
        /// Creates new event args on each call; does nothing without subscribers.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Handler attached to the current record. The dependency property callbacks raise the
        /// record's IsDeferred flag while they write to it, so changes that started in the UI are
        /// only forwarded; other changes are mirrored into the dependency properties first.
        /// </summary>
        private void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            FileRecord11 changedEntity = sender as FileRecord11;

            if (changedEntity.IsDeferred)
            {
                // Forwarded with the record as sender, not this entry.
                if (this.PropertyChanged != null)
                    this.PropertyChanged(sender, e);
            }
            else
                this.DispatchEntityChange(changedEntity, e);
        }

        /// <summary>
        /// Mirrors one changed record field into its dependency property, updates the refetch keys
        /// when an id changes, then forwards the event. Each case writes only when the values
        /// differ; when it does write, the property's change callback runs the setter, which finds
        /// the record already equal and leaves IsModified unchanged.
        /// </summary>
        protected void DispatchEntityChange(FileRecord11 changedEntity, PropertyChangedEventArgs e)
        {
            Action<object> act = v =>
            {
                switch ((e.PropertyName))
                {
                    case ("Name2"):
                        if ((((string)(this.GetValue(FileEntry3.FileIdProperty))) != this.entity.Name2))
                        {
                            this.SetValue(FileEntry3.FileIdProperty, this.entity.Name2);
                            this.lastFileId = this.entity.Name2;
                        }
                        break;
                    case ("Label"):
                        if ((((string)(this.GetValue(FileEntry3.ApplicationIdProperty))) != this.entity.Label))
                        {
                            this.SetValue(FileEntry3.ApplicationIdProperty, this.entity.Label);
                            this.lastApplicationId = this.entity.Label;
                        }
                        break;
                    case ("Size"):
                        System.Nullable<double> currentWeight = ((System.Nullable<double>)(this.GetValue(FileEntry3.WeightProperty)));
                        System.Nullable<double> newWeight = this.entity.Size;

                        // Nullable values differ when either their defaults or their HasValue
                        // flags differ. Example: current null and new 0 have equal defaults of 0
                        // but different HasValue, so the property is set; current 2.5 and new 2.5
                        // match and nothing is written.
                        if ((((double)(currentWeight.GetValueOrDefault()) != (double)(newWeight.GetValueOrDefault()))
                                    || (currentWeight.HasValue != newWeight.HasValue)))
                            this.SetValue(FileEntry3.WeightProperty, this.entity.Size);
                        break;
                    case ("Path2"):
                        if ((((string)(this.GetValue(FileEntry3.LabelProperty))) != this.entity.Path2))
                            this.SetValue(FileEntry3.LabelProperty, this.entity.Path2);
                        break;
                    case ("IsSelected"):
                        System.Nullable<bool> currentConfirmed = ((System.Nullable<bool>)(this.GetValue(FileEntry3.IsConfirmedProperty)));
                        System.Nullable<bool> newConfirmed = this.entity.IsSelected;

                        if (((currentConfirmed.GetValueOrDefault() != newConfirmed.GetValueOrDefault())
                                    || (currentConfirmed.HasValue != newConfirmed.HasValue)))
                            this.SetValue(FileEntry3.IsConfirmedProperty, this.entity.IsSelected);
                        break;
                }

                // Every property name, including ones not listed above, is forwarded after the
                // mirror step, with the record as sender.
                if (this.PropertyChanged != null)
                    this.PropertyChanged(changedEntity, e);
            };
            // Runs on the Dispatcher thread; from another thread Invoke waits until the update and
            // the forwarded event are finished.
            if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(act, DispatcherPriority.Background, new object[] { null });
            else act(null);
        }
        #region StaticMethods
        /// <summary>
        /// Same as Create(false): a new entry with a fresh record.
        /// </summary>
        public static FileEntry3 Create()
        {
            return Create(false);
        }
        
        /// <summary>
        /// Builds a new entry marked modified. The record class follows
        /// FileSystemSyncView.IsInitialized, and the record starts with IsHidden and IsPinned
        /// false, so the getters read the dependency properties.
        /// </summary>
        public static FileEntry3 Create(bool withoutEntity)
        {
            FileEntry3 result = null;

            if (!withoutEntity)
            {
                if (!FileSystemSyncView.IsInitialized)
                    result = new FileEntry3(new AuditRecord());
                else
                    result = new FileEntry3(new ColumnDescriptor());

                result.IsVisible = false;
                result.IsLoaded = false;
            }
            else
                result = new FileEntry3();

            if (result != null)
            {
                // Set after construction because the constructor's SetEntity resets IsModified to
                // false; this also raises IsGlobalModified.
                result.IsModified = true;
            }

            return result;
        }
        #endregion
        
        #region Set&Remove
        #region Set&Remove InitializeLayout
        /// <summary>
        /// Does nothing; the entry keeps no layout state.
        /// </summary>
        public void InitializeLayout()
        {
        }
        #endregion

        #region Set&Remove ReleaseLayout
        public void ReleaseLayout()
        {
        }
        #endregion
        #endregion
        
        #region DependencyProperties
        #region DependencyProperty FileId
        /// <summary>
        /// FileId Dependency Property
        /// </summary>
        public static readonly System.Windows.DependencyProperty FileIdProperty = System.Windows.DependencyProperty.Register("FileId", typeof(string), typeof(FileEntry3), new System.Windows.UIPropertyMetadata(((string)(null))));

        /// <summary>
        /// Gets the FileId value.
        /// </summary> 
        public string FileId
        {
            get
            {
                // Reads on the Dispatcher thread. With IsLoaded true the value comes from the
                // record, refetched by the last ids if it was released; otherwise, or when no
                // record is found, it comes from the dependency property.
                DispatcherOperationCallback read = v =>
                {
                    if (this.IsLoaded)
                    {
                        ChainHost.FilterSourceBase repository = this.Repository;
                        if (this.entity == null && repository != null)
                        {
                            FileRecord11 _entity = repository.FindEntry(this.lastFileId, this.lastApplicationId);
                            if (_entity != null) this.Entity = _entity;
                        }

                        if (this.entity != null) return this.entity.Name2;
                    }

                    return (string)this.GetValue(FileIdProperty);
                };
                if (!this.Dispatcher.CheckAccess()) return (string)this.Dispatcher.Invoke(read, DispatcherPriority.Background, new object[] { null });
                else return (string)read(null);
            }
            // Writes are dropped; the value changes only through the record or SetEntity.
            set
            {
                // access read only property
                return;
            }
        }
        #endregion
        
        #region DependencyProperty ApplicationId
        /// <summary>
        /// ApplicationId Dependency Property
        /// </summary>
        public static readonly System.Windows.DependencyProperty ApplicationIdProperty = System.Windows.DependencyProperty.Register("ApplicationId", typeof(string), typeof(FileEntry3), new System.Windows.UIPropertyMetadata(((string)(null))));

        /// <summary>
        /// Gets the ApplicationId value.
        /// </summary> 
        public string ApplicationId
        {
            get
            {
                DispatcherOperationCallback read = v =>
                {
                    if (this.IsLoaded)
                    {
                        ChainHost.FilterSourceBase repository = this.Repository;
                        if (this.entity == null && repository != null)
                        {
                            FileRecord11 _entity = repository.FindEntry(this.lastFileId, this.lastApplicationId);
                            if (_entity != null) this.Entity = _entity;
                        }

                        if (this.entity != null) return this.entity.Label;
                    }

                    return (string)this.GetValue(ApplicationIdProperty);
                };
                if (!this.Dispatcher.CheckAccess()) return (string)this.Dispatcher.Invoke(read, DispatcherPriority.Background, new object[] { null });
                else return (string)read(null);
            }
            set
            {
                // access read only property
                return;
            }
        }
        #endregion
        
        #region DependencyProperty Weight
        /// <summary>
        /// Weight Dependency Property
        /// </summary>
        public static readonly System.Windows.DependencyProperty WeightProperty = System.Windows.DependencyProperty.Register("Weight", typeof(System.Nullable<double>), typeof(FileEntry3), new System.Windows.UIPropertyMetadata(null, new PropertyChangedCallback(delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e) 
                    {
                        // Pushes a UI edit into the record through the Weight setter. IsDeferred
                        // is raised around the write so that OnEntityPropertyChanged only forwards
                        // any change event the record raises instead of writing the dependency
                        // property back. Nothing happens while there is no record, as during the
                        // clearing in SetEntity.
                        FileEntry3 _entity = obj as FileEntry3;

                        if (_entity.Entity == null) return;

                        _entity.Entity.IsDeferred = true;
                        _entity.Weight = ((System.Nullable<double>)(e.NewValue));
                        _entity.Entity.IsDeferred = false;
                    })));

        /// <summary>
        /// Gets or sets the Weight value.
        /// </summary> 
        public System.Nullable<double> Weight
        {
            get
            {
                DispatcherOperationCallback read = v =>
                {
                    if (this.IsLoaded)
                    {
                        ChainHost.FilterSourceBase repository = this.Repository;
                        if (this.entity == null && repository != null)
                        {
                            FileRecord11 _entity = repository.FindEntry(this.lastFileId, this.lastApplicationId);
                            if (_entity != null) this.Entity = _entity;
                        }

                        if (this.entity != null) return this.entity.Size;
                    }

                    return (System.Nullable<double>)this.GetValue(WeightProperty);
                };
                if (!this.Dispatcher.CheckAccess()) return (System.Nullable<double>)this.Dispatcher.Invoke(read, DispatcherPriority.Background, new object[] { null });
                else return (System.Nullable<double>)read(null);
            }
            set
            {
                // Writes only on a real change, which marks this entry and the shared flag
                // modified. Example: record Size 3.0 and value null differ in HasValue, so the
                // write happens; null and null, or 3.0 and 3.0, change nothing.
                Action<object> act = v =>
                {
                    if ((this.entity.Size.HasValue != value.HasValue) ||
                        value.HasValue && this.entity.Size.Value != value.Value)
                    {
                        this.entity.Size = value;
                        this.IsModified = true;
                        IsGlobalModified = true;
                    }
                };
                // The value is passed as the Invoke argument, but the action reads it from the
                // closure.
                if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(act, DispatcherPriority.Background, value);
                else act(value);
            }
        }
        #endregion
        
        #region DependencyProperty Label
        /// <summary>
        /// Label Dependency Property
        /// </summary>
        public static readonly System.Windows.DependencyProperty LabelProperty = System.Windows.DependencyProperty.Register("Label", typeof(string), typeof(FileEntry3), new System.Windows.UIPropertyMetadata(null, new PropertyChangedCallback(delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e) 
                    {
                        // Same pattern as the Weight callback, for the record's Path2 field.
                        FileEntry3 _entity = obj as FileEntry3;

                        if (_entity.Entity == null) return;

                        _entity.Entity.IsDeferred = true;
                        _entity.Label = ((string)(e.NewValue));
                        _entity.Entity.IsDeferred = false;
                    })));

        /// <summary>
        /// Gets or sets the Label value.
        /// </summary> 
        public string Label
        {
            get
            {
                DispatcherOperationCallback read = v =>
                {
                    if (this.IsLoaded)
                    {
                        ChainHost.FilterSourceBase repository = this.Repository;
                        if (this.entity == null && repository != null)
                        {
                            FileRecord11 _entity = repository.FindEntry(this.lastFileId, this.lastApplicationId);
                            if (_entity != null) this.Entity = _entity;
                        }

                        if (this.entity != null) return this.entity.Path2;
                    }

                    return (string)this.GetValue(LabelProperty);
                };
                if (!this.Dispatcher.CheckAccess()) return (string)this.Dispatcher.Invoke(read, DispatcherPriority.Background, new object[] { null });
                else return (string)read(null);
            }
            set
            {
                Action<object> act = v =>
                {
                    // Ordinal string comparison; null and empty text count as different.
                    if ((this.entity.Path2 != value))
                    {
                        this.entity.Path2 = value;
                        this.IsModified = true;
                        IsGlobalModified = true;
                    }
                };
                if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(act, DispatcherPriority.Background, new object[] { value });
                else act(value);
            }
        }
        #endregion
        
        #region DependencyProperty IsConfirmed
        /// <summary>
        /// IsConfirmed Dependency Property
        /// </summary>
        public static readonly System.Windows.DependencyProperty IsConfirmedProperty = System.Windows.DependencyProperty.Register("IsConfirmed", typeof(System.Nullable<bool>), typeof(FileEntry3), new System.Windows.UIPropertyMetadata(null, new PropertyChangedCallback(delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e) 
                    {
                        // Same pattern as the Weight callback, for the record's IsSelected field.
                        FileEntry3 _entity = obj as FileEntry3;

                        if (_entity.Entity == null) return;

                        _entity.Entity.IsDeferred = true;
                        _entity.IsConfirmed = ((System.Nullable<bool>)(e.NewValue));
                        _entity.Entity.IsDeferred = false;
                    })));

        /// <summary>
        /// Gets or sets the IsConfirmed value.
        /// </summary> 
        public System.Nullable<bool> IsConfirmed
        {
            get
            {
                DispatcherOperationCallback read = v =>
                {
                    if (this.IsLoaded)
                    {
                        ChainHost.FilterSourceBase repository = this.Repository;
                        if (this.entity == null && repository != null)
                        {
                            FileRecord11 _entity = repository.FindEntry(this.lastFileId, this.lastApplicationId);
                            if (_entity != null) this.Entity = _entity;
                        }

                        if (this.entity != null) return this.entity.IsSelected;
                    }

                    return (System.Nullable<bool>)this.GetValue(IsConfirmedProperty);
                };
                if (!this.Dispatcher.CheckAccess()) return (System.Nullable<bool>)this.Dispatcher.Invoke(read, DispatcherPriority.Background, new object[] { null });
                else return (System.Nullable<bool>)read(null);
            }
            set
            {
                Action<object> act = v =>
                {
                    // Same change test as Weight: a difference in HasValue, or in value when both
                    // are set.
                    if ((this.entity.IsSelected.HasValue != value.HasValue) ||
                        value.HasValue && this.entity.IsSelected.Value != value.Value)
                    {
                        this.entity.IsSelected = value;
                        this.IsModified = true;
                        IsGlobalModified = true;
                    }
                };
                if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(act, DispatcherPriority.Background, value);
                else act(value);
            }
        }
        #endregion
        
                
                #region DependencyProperty CurrentFileNode
        /// <summary>
        /// Cached file node; looked up again once its record asks for a refresh.
        /// </summary>
        private FileChangeWrapper currentFileNode = null;

        public FileChangeWrapper CurrentFileNode
        {
            get { 
                // Reuses the cached node until its record's NeedsRefresh flag is set, then looks
                // the node up again in TaskTree by the current FileId. A null result is cached as
                // it is, so the next read searches again.
                if (this.currentFileNode != null 
                    && !((RecordBase)this.currentFileNode.Entity).NeedsRefresh)
                    return this.currentFileNode;
                else
                {
                    this.currentFileNode = FileSystemSyncView.TaskTree.FindItem(this.FileId);

                    return this.currentFileNode;
                }
            }
            set {

                // Stores the node's record on this entry's record, using the same mode switch as
                // the Entity setter to pick the record types.
                if (!FileSystemSyncView.IsInitialized)
                    (this.Entity as AuditRecord).CurrentFileNode = value.Entity as FileRecord8;
                else
                    (this.Entity as ColumnDescriptor).CurrentFileNode = value.Entity as ApplicationRecord;

                this.currentFileNode = value; 
            }
        }
        #endregion

        #region DependencyProperty CurrentAppNode
        private TreeItem currentAppNode = null;

        public TreeItem CurrentAppNode
        {
            // Same caching rule as CurrentFileNode, looked up in LinkSink by ApplicationId.
            get { 
                if (this.currentAppNode != null 
                    && !((RecordBase)this.currentAppNode.Entity).NeedsRefresh)
                    return this.currentAppNode;
                else
                {
                    this.currentAppNode = FileSystemSyncView.LinkSink.FindItem(this.ApplicationId);

                    return this.currentAppNode;
                }
            }
            set {

                // Only before FileSystemSyncView is initialized is the node's record stored on
                // this entry's record; afterwards the node is only cached.
                if (!FileSystemSyncView.IsInitialized)
                    (this.Entity as AuditRecord).CurrentAppNode = value.Entity as FolderEntry2;

                this.currentAppNode = value; 
            }
        }
        #endregion
        #endregion

        #region AssociatedObjects
        public IDocumentEntity[] Children
        {
            get
            {
                // ExtraChildren returns null, so this yields the file node and the app node; Union
                // would drop duplicates if extra children were present.
                if (this.ExtraChildren == null || this.ExtraChildren.Length == 0)
                    return new IDocumentEntity[] { this.CurrentFileNode, this.CurrentAppNode };
                else
                    return new IDocumentEntity[] { this.CurrentFileNode, this.CurrentAppNode }.Union(ExtraChildren).ToArray();
            }
        }

        /// <summary>
        /// Does nothing; edits stay on the record and IsModified keeps its value.
        /// </summary>
        public void Save(RecordKind[] kinds = null)
        {
        }

        public void Discard()
        { }

        protected IDocumentEntity[] ExtraChildren
        {
            get
            {
                return null;
            }
        }

        public bool IsReadOnly2
        {
            get { return false; }
        }

        public IDocumentEntity[] Siblings
        {
            get
            {
                return new IDocumentEntity[] { };
            }
        }

        #region Filters
        private PageHost[] filters = null;

        public PageHost[] Filters
        {
            get
            {
                if (filters == null)
                    filters = new PageHost[] { };

                return filters;
            }
            set
            {
                // Only null is honoured: it resets the array so that the next read makes a new
                // empty one; other values are ignored.
                if (value == null) filters = null;
            }
        }
        #endregion

        /// <summary>
        /// Returns a new empty array whatever the host, filter or refresh flag; Collect, Search,
        /// Lookup, Resolve, Find, FindByName and FindByPath behave the same.
        /// </summary>
        public IDocumentEntity[] Select(PageHost host, string filter, bool Refresh)
        {
            return new IDocumentEntity[] { };
        }
        
        /// <summary>
        /// Returns null without starting work or calling the callback; BeginSearch and BeginResolve
        /// do the same.
        /// </summary>
        public IAsyncResult BeginSelect(PageHost host, string filter, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
        {
            return null;
        }
        
        public IDocumentEntity[] Collect(PageHost host, string filter, bool Refresh)
        {
            return new IDocumentEntity[] { };
        }
        
        public IPageSource[] Search(PageHost host, string filter, bool Refresh)
        {
            return new IPageSource[] { };
        }
        
        public IAsyncResult BeginSearch(PageHost host, string filter, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
        {
            return null;
        }
        
        public IPageSource[] Lookup(PageHost host, string filter, bool Refresh)
        {
            return new IPageSource[] { };
        }
        
        public IPageSource[] Resolve(PageHost host, string filter, bool Refresh)
        {
            return new IPageSource[] { };
        }
        
        public IAsyncResult BeginResolve(PageHost host, string filter, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
        {
            return null;
        }
        
        public IPageSource[] Find(PageHost host, string filter, bool Refresh)
        {
            return new IPageSource[] { };
        }
        
        
        public IPageSource[] FindByName(string filter)
        {
            return new IPageSource[] { };
        }
        
        public IPageSource[] FindByPath(string filter)
        {
            return new IPageSource[] { };
        }

        /// <summary>
        /// Marks this entry's record for refresh; it reads the record through Entity, so a released
        /// record is fetched first.
        /// </summary>
        public void Commit()
        {
            ((RecordBase)this.Entity).NeedsRefresh = true;
        }
        #endregion
    }
}
