/*
 * Keeps a FileItem's dependency properties in step with a loaded data record, in both directions.
 * LoadedEntity attaches a record, subscribes to its PropertyChanged and copies Name2, Label, Size,
 * Path2 and IsSelected into the dependency properties through SyncFromEntity. When the record is
 * detached, those properties are cleared, but the last Name2 and Label are kept as keys so that a
 * later read can find the record again through Owner.FindByKeys. Changes made on the record come
 * back through SubjectChangedPropagate and RaiseChangedOnDispatcher. The Size, Path2 and
 * IsSelected setters write to the record and mark the item dirty. Each step that touches
 * dependency properties runs on the item's Dispatcher, with a blocking Invoke when called from
 * another thread.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Windows;
    using System.Windows.Threading;
    using System.Windows.Controls;
    using System.Data.Linq.Mapping;
    
    public partial class FileItem
    {
        /// <summary>
        /// Handed out as is through Observers; weak references do not keep their targets alive.
        /// </summary>
        private System.Collections.Generic.List<System.WeakReference> listRelations = new System.Collections.Generic.List<System.WeakReference>();
        
        private System.WeakReference dbContext = null;

        internal FileListModel page = null;

        public object Tag = null;

        /// <summary>
        /// Per-item dirty flag, set through IsDirty, which also raises the shared IsGlobalDirty
        /// when given true.
        /// </summary>
        private bool isDirty = false;

        /// <summary>
        /// A single delegate instance, made in the constructor, so the same handler can be both
        /// added to and removed from each record's PropertyChanged.
        /// </summary>
        private PropertyChangedEventHandler _delChanged = null;

        // Reference to linq entity instance.
        private global::GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord linqEntity = null;

        /// <summary>
        /// Guard flag for the LoadedEntity getter's lazy lookup; see the clearing branch of
        /// SyncFromEntity.
        /// </summary>
        private bool readOnly = false;

        /// <summary>
        /// The last Name2 and Label copied from the record; they outlive a detach and are the keys
        /// passed to FindByKeys.
        /// </summary>
        private string cachedName2 = null;

        private string cachedLabel = null;
        
        public FileItem()
        {
            this._delChanged = new PropertyChangedEventHandler(this.SubjectChangedPropagate);
        }

        public FileItem(global::GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord entity) : 
                this()
        {
            // Runs after this(), so _delChanged already exists when the setter subscribes it.
            this.LoadedEntity = entity;
        }


        // The linq instance to translate view to data.
        public global::GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord LoadedEntity {
            get {
                // Lazy lookup by the cached keys when nothing is loaded. Nothing is found while Owner is
                // unset or collected.
                if ((object.ReferenceEquals(this.linqEntity, null) && !this.readOnly))
                {
                    // Assigning the found record through the setter attaches it and copies its
                    // values, so a plain read can change the dependency properties.
                    global::GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord entity = this.Owner?.FindByKeys(this.cachedName2, this.cachedLabel);
                    if (!object.ReferenceEquals(entity, null))
                    {
                        this.LoadedEntity = entity;
                    }
                }
                
                return this.linqEntity;
            }
            
            set {
                // Reassigning the same record, or assigning null while none is loaded, returns at
                // once with no resync.
                if (object.ReferenceEquals(value, this.linqEntity))
                {
                    return;
                }
                
                // Unsubscribe from our current entity (if any)

                if ((this.linqEntity != null))
                {
                    this.linqEntity.PropertyChanged -= this._delChanged;
                    // The field is cleared before SyncFromEntity, which picks its branch from the
                    // field, so this call clears the dependency properties; the cached keys stay
                    // for later lookups.
                    this.linqEntity = null;
                    this.SyncFromEntity(null);
                }
                
                // Subscribe to the new entity's changes to rebroadcast them

                if (!global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                {
                    // The accepted record type depends on FileSystemSyncView.IsInitialized:
                    // DataRecord3 before and ArchiveRecord after. A value of the other type, or
                    // null, leaves the item detached once the old record has been dropped.
                    if ((value is global::GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord3))
                    {
                        this.linqEntity = value as global::GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord3;
                        if ((this.linqEntity != null))
                        {
                            this.linqEntity.PropertyChanged += this._delChanged;
                        }
                        // Copies the new entity's values into the dependency properties and resets
                        // the dirty flag.
                        this.SyncFromEntity(this.linqEntity);
                    }	
                }
                else
                {
                    if ((value is global::GarreLix.FileSystem.Data.FileSystemVShellDB.ArchiveRecord))
                    {
                        this.linqEntity = value as global::GarreLix.FileSystem.Data.FileSystemVShellDB.ArchiveRecord;
                        if ((this.linqEntity != null))
                        {
                            this.linqEntity.PropertyChanged += this._delChanged;
                        }
                        this.SyncFromEntity(this.linqEntity);
                    }
                }
            
            }
        }
        
        /// <summary>
        /// Chooses between copying and clearing by the linqEntity field, not by the argument, so
        /// callers assign the field first, as the LoadedEntity setter does. Setting SizeProperty,
        /// Path2Property and IsSelectedProperty fires their change callbacks, which pass the same
        /// value to the setters; those find the record already equal and write nothing.
        /// </summary>
        protected void SyncFromEntity(global::GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord value) {
            
            if ((this.linqEntity != null)) {
                System.Threading.SendOrPostCallback del = (v) => {
                    this.SetValue(Name2Property, this.linqEntity.Name2);
                    // The keys are cached with each copy so that a later detach still knows them.
                    this.cachedName2 = this.linqEntity.Name2;
                    this.SetValue(LabelProperty, this.linqEntity.Label);
                    this.cachedLabel = this.linqEntity.Label;
                    this.SetValue(SizeProperty, this.linqEntity.Size);
                    this.SetValue(Path2Property, this.linqEntity.Path2);
                    this.SetValue(IsSelectedProperty, this.linqEntity.IsSelected);
                };
                // Dispatcher.Invoke blocks the calling thread until the callback has run on the
                // item's thread at Background priority, so the copy is complete when this method
                // continues.
                if (!this.Dispatcher.CheckAccess()) {
                    this.Dispatcher.Invoke(del, DispatcherPriority.Background, new object[] {
                                null});
                }
                else {
                    del(null);
                }
            }
            else {
                System.Threading.SendOrPostCallback del = (v) => {
                    // Each ClearValue on Size, Path2 or IsSelected fires a change callback that
                    // reads LoadedEntity; with readOnly raised, that read cannot find and attach
                    // the record again by the cached keys in the middle of the clear.
                    this.readOnly = true;
                    this.ClearValue(Name2Property);
                    this.ClearValue(LabelProperty);
                    this.ClearValue(SizeProperty);
                    this.ClearValue(Path2Property);
                    this.ClearValue(IsSelectedProperty);
                    this.readOnly = false;
                };
                if (!this.Dispatcher.CheckAccess()) {
                    this.Dispatcher.Invoke(del, DispatcherPriority.Background, new object[] {
                                null});
                }
                else {
                    del(null);
                }
            }
            // Reset last so any dirty marks raised while copying are dropped. IsGlobalDirty is static
            // and shared by every item, so it is left as is because other items may have raised it.
            this.IsDirty = false;
        }

        public event PropertyChangingEventHandler PropertyChanging;
        
        public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Reuses the shared emptyChangingEventArgs, so listeners get an empty property name on
        /// every call.
        /// </summary>
        protected void RaisePropertyChanging()
        {
            if ((PropertyChanging != null))
            {
                PropertyChanging(this, emptyChangingEventArgs);
            }
        }
        
        /// <summary>
        /// Sends this item as the sender; the forwarding paths below pass the record as the sender
        /// instead.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        /// <summary>
        /// Handler on the attached record's PropertyChanged. When the record has IsDeferred set,
        /// the change started in one of this item's dependency property callbacks, which already
        /// hold the new value, so it is only forwarded. Otherwise the change came from the record
        /// side and the matching dependency property is refreshed first.
        /// </summary>
        private void SubjectChangedPropagate(object sender, PropertyChangedEventArgs e)
        {
            global::GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord sourceEntity = (sender as global::GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord);
            if (sourceEntity.IsDeferred) {
                if (this.PropertyChanged != null) {
                    this.PropertyChanged(sender, e);
                }
            }
            else {
                this.RaiseChangedOnDispatcher(sourceEntity, e);
            }
        }
        
        /// <summary>
        /// For a known property name, copies the record's value into the dependency property only
        /// when they differ, then raises PropertyChanged with the record as sender. For example,
        /// when the record's Size goes from 10 to 12, SizeProperty is set to 12; its callback calls
        /// the Size setter, which finds the record already at 12 and leaves IsDirty alone.
        /// </summary>
        protected void RaiseChangedOnDispatcher(global::GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord entity, PropertyChangedEventArgs e)
        {
            System.Threading.SendOrPostCallback del = (v) => {
                // A null name skips the refresh but is still forwarded, as are names not listed
                // below.
                if ((e.PropertyName != null))
                {
                    switch (e.PropertyName)
                    {
                        case "Name2":
                            if (((string)(this.GetValue(Name2Property)) != this.linqEntity.Name2))
                            {
                                this.SetValue(Name2Property, this.linqEntity.Name2);
                                // Name2 and Label also refresh the cached lookup keys.
                                this.cachedName2 = this.linqEntity.Name2;
                            }
                            break;
                        case "Label":
                            if (((string)(this.GetValue(LabelProperty)) != this.linqEntity.Label))
                            {
                                this.SetValue(LabelProperty, this.linqEntity.Label);
                                this.cachedLabel = this.linqEntity.Label;
                            }
                            break;
                        case "Size":
                            if ((((System.Nullable<double>)(this.GetValue(SizeProperty))) != this.linqEntity.Size))
                            {
                                this.SetValue(SizeProperty, this.linqEntity.Size);
                            }
                            break;
                        case "Path2":
                            if (((string)(this.GetValue(Path2Property)) != this.linqEntity.Path2))
                            {
                                this.SetValue(Path2Property, this.linqEntity.Path2);
                            }
                            break;
                        case "IsSelected":
                            if (((System.Nullable<bool>)(this.GetValue(IsSelectedProperty)) != this.linqEntity.IsSelected))
                            {
                                this.SetValue(IsSelectedProperty, this.linqEntity.IsSelected);
                            }
                            break;
                    }
                }
                if ((this.PropertyChanged != null))
                {
                    this.PropertyChanged(entity, e);
                }
            };
            if (!this.Dispatcher.CheckAccess()) {
                this.Dispatcher.Invoke(del, DispatcherPriority.Background, new object[] {
                            null});
            }
            else {
                del(null);
            }
        }
        
        public static FileItem Create()
        {
            return Create(false);
        }

        /// <summary>
        /// With empty true the item has no record, ReadFromEntity reads as true, and the value
        /// getters fall back to the dependency properties when no record is found. Otherwise the
        /// record type follows FileSystemSyncView.IsInitialized, matching what the LoadedEntity
        /// setter accepts.
        /// </summary>
        public static FileItem Create(bool empty)
        {
            // Create a new instance, backed by a new entity unless empty.
            FileItem instance = null;

            if (!empty)
            {
                if (!FileSystemSyncView.IsInitialized) {
                    instance = new FileItem(new global::GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord3());
                }
                else {
                    instance = new FileItem(new global::GarreLix.FileSystem.Data.FileSystemVShellDB.ArchiveRecord());
                }
                // Both flags are stored on the new record, as IsHidden and IsPinned;
                // ReadFromEntity false makes the value getters return the dependency property
                // values rather than the record's.
                instance.AllowWrite = false;
                instance.ReadFromEntity = false;
            }
            else 
            {
                instance = new FileItem();
            }
            
            // Mark the new instance as dirty
            if ((instance != null)) {
                // A new item counts as unsaved, and IsDirty true also raises the shared
                // IsGlobalDirty.
                instance.IsDirty = true;
            }
            return instance;
        }
        
        public void Shutdown()
        {
        }

        // The value of the entity's Name2 field.
        public string Name2 {
            // When ReadFromEntity holds, the value comes from the record, which is found by the
            // cached keys if none is attached. Otherwise, or when no record is found, it comes
            // from Name2Property. The work runs on the item's Dispatcher, blocking a caller on
            // another thread until the value is returned.
            get {
                System.Windows.Threading.DispatcherOperationCallback del = new System.Windows.Threading.DispatcherOperationCallback((v) => {
                    if (this.ReadFromEntity) {
                        if (object.ReferenceEquals(this.linqEntity, null)) {
                            global::GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord entity = this.Owner?.FindByKeys(this.cachedName2, this.cachedLabel);
                            if (!object.ReferenceEquals(entity, null))
                            {
                                this.LoadedEntity = entity;
                            }
                        }
                        if ((this.linqEntity != null)) {
                            return this.linqEntity.Name2;
                        }
                    }
                    return ((string)(this.GetValue(Name2Property)));
                });
                if (!this.Dispatcher.CheckAccess()) {
                    return ((string)(this.Dispatcher.Invoke(del, DispatcherPriority.Background, new object[] {
                                null})));
                }
                else {
                    return ((string)(del(null)));
                }
            }
            set {
            }
        }
        
        // The value of the entity's Label field.
        public string Label {
            // Same lookup and fallback as Name2, using LabelProperty.
            get {
                System.Windows.Threading.DispatcherOperationCallback del = new System.Windows.Threading.DispatcherOperationCallback((v) => {
                    if (this.ReadFromEntity) {
                        if (object.ReferenceEquals(this.linqEntity, null)) {
                            global::GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord entity = this.Owner?.FindByKeys(this.cachedName2, this.cachedLabel);
                            if (!object.ReferenceEquals(entity, null))
                            {
                                this.LoadedEntity = entity;
                            }
                        }
                        if ((this.linqEntity != null)) {
                            return this.linqEntity.Label;
                        }
                    }
                    return ((string)(this.GetValue(LabelProperty)));
                });
                if (!this.Dispatcher.CheckAccess()) {
                    return ((string)(this.Dispatcher.Invoke(del, DispatcherPriority.Background, new object[] {
                                null})));
                }
                else {
                    return ((string)(del(null)));
                }
            }
            set {
            }
        }
        
        public System.Nullable<double> Size {
            // Same lookup and fallback as Name2, using SizeProperty.
            get {
                System.Windows.Threading.DispatcherOperationCallback del = new System.Windows.Threading.DispatcherOperationCallback((v) => {
                    if (this.ReadFromEntity) {
                        if (object.ReferenceEquals(this.linqEntity, null)) {
                            global::GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord entity = this.Owner?.FindByKeys(this.cachedName2, this.cachedLabel);
                            if (!object.ReferenceEquals(entity, null))
                            {
                                this.LoadedEntity = entity;
                            }
                        }
                        if ((this.linqEntity != null)) {
                            return this.linqEntity.Size;
                        }
                    }
                    return ((System.Nullable<double>)(this.GetValue(SizeProperty)));
                });
                if (!this.Dispatcher.CheckAccess()) {
                    return ((System.Nullable<double>)(this.Dispatcher.Invoke(del, DispatcherPriority.Background, new object[] {
                                null})));
                }
                else {
                    return ((System.Nullable<double>)(del(null)));
                }
            }
            // Needs an attached record, since linqEntity is read directly. A differing value is
            // written to the record and marks this item and IsGlobalDirty; an equal value changes
            // nothing, which keeps the change callback and RaiseChangedOnDispatcher from feeding
            // each other.
            set {
                System.Threading.SendOrPostCallback del = (v) => {
                    if (this.linqEntity.Size != value) {
                        this.linqEntity.Size = value;
                        this.IsDirty = true;
                        global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem.IsGlobalDirty = true;
                    }
                };
                if (!this.Dispatcher.CheckAccess()) {
                    this.Dispatcher.Invoke(del, DispatcherPriority.Background, new object[] {
                                value});
                }
                else {
                    del(value);
                }
            }
        }
        
        public string Path2 {
            // Same lookup and fallback as Name2, using Path2Property.
            get {
                System.Windows.Threading.DispatcherOperationCallback del = new System.Windows.Threading.DispatcherOperationCallback((v) => {
                    if (this.ReadFromEntity) {
                        if (object.ReferenceEquals(this.linqEntity, null)) {
                            global::GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord entity = this.Owner?.FindByKeys(this.cachedName2, this.cachedLabel);
                            if (!object.ReferenceEquals(entity, null))
                            {
                                this.LoadedEntity = entity;
                            }
                        }
                        if ((this.linqEntity != null)) {
                            return this.linqEntity.Path2;
                        }
                    }
                    return ((string)(this.GetValue(Path2Property)));
                });
                if (!this.Dispatcher.CheckAccess()) {
                    return ((string)(this.Dispatcher.Invoke(del, DispatcherPriority.Background, new object[] {
                                null})));
                }
                else {
                    return ((string)(del(null)));
                }
            }
            // Same write, dirty marking and equality check as the Size setter.
            set {
                System.Threading.SendOrPostCallback del = (v) => {
                    if (this.linqEntity.Path2 != value) {
                        this.linqEntity.Path2 = value;
                        this.IsDirty = true;
                        global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem.IsGlobalDirty = true;
                    }
                };
                if (!this.Dispatcher.CheckAccess()) {
                    this.Dispatcher.Invoke(del, DispatcherPriority.Background, new object[] {
                                value});
                }
                else {
                    del(value);
                }
            }
        }
        
        public System.Nullable<bool> IsSelected {
            // Same lookup and fallback as Name2, using IsSelectedProperty.
            get {
                System.Windows.Threading.DispatcherOperationCallback del = new System.Windows.Threading.DispatcherOperationCallback((v) => {
                    if (this.ReadFromEntity) {
                        if (object.ReferenceEquals(this.linqEntity, null)) {
                            global::GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord entity = this.Owner?.FindByKeys(this.cachedName2, this.cachedLabel);
                            if (!object.ReferenceEquals(entity, null))
                            {
                                this.LoadedEntity = entity;
                            }
                        }
                        if ((this.linqEntity != null)) {
                            return this.linqEntity.IsSelected;
                        }
                    }
                    return ((System.Nullable<bool>)(this.GetValue(IsSelectedProperty)));
                });
                if (!this.Dispatcher.CheckAccess()) {
                    return ((System.Nullable<bool>)(this.Dispatcher.Invoke(del, DispatcherPriority.Background, new object[] {
                                null})));
                }
                else {
                    return ((System.Nullable<bool>)(del(null)));
                }
            }
            // Same write, dirty marking and equality check as the Size setter; null counts as a
            // value of its own, so going from false to null is a change.
            set {
                System.Threading.SendOrPostCallback del = (v) => {
                    if (this.linqEntity.IsSelected != value) {
                        this.linqEntity.IsSelected = value;
                        this.IsDirty = true;
                        global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem.IsGlobalDirty = true;
                    }
                };
                if (!this.Dispatcher.CheckAccess()) {
                    this.Dispatcher.Invoke(del, DispatcherPriority.Background, new object[] {
                                value});
                }
                else {
                    del(value);
                }
            }
        }
    }
}
