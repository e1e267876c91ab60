/*
 * Presents one data record (an AppEntry) to WPF as a dependency object. It mirrors the record's
 * Name2, Label, Size, Path2 and IsSelected into the ApplicationId, FileId, NumericValue, Caption
 * and OptionalFlag dependency properties. Assigning Entity subscribes to the record's
 * PropertyChanged and runs SyncFromEntity, which copies every field on the dispatcher thread;
 * later record changes arrive through OnEntityPropertyChanged and update one property each.
 * Changes to the NumericValue, Caption and OptionalFlag dependency properties flow back into the
 * record under its IsDeferred flag and mark the item dirty. The field getters run on the
 * dispatcher and, when no record is held, look one up from Owner by the cached ids.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System;
    using System.Linq;

    #region Master Class
    /// <summary>
    /// Master Class
    /// </summary>
    public partial class FileItem2 : System.Windows.DependencyObject, GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
    {

        #region Private Fields
        /// <summary>
        /// Registered read-only, so only code holding this key can set the value; Identifier reads
        /// through the key's DependencyProperty and returns the metadata default until then.
        /// </summary>
        protected static readonly System.Windows.DependencyPropertyKey IdentifierProperty = System.Windows.DependencyProperty.RegisterReadOnly("Identifier", typeof(string), typeof(FileItem2), new System.Windows.UIPropertyMetadata("FileCustomVideoHandler"));
        
        public string Identifier
        {
            get { return (string)GetValue(IdentifierProperty.DependencyProperty); }
        }

        public string DisplayName
        {
            get { return FormatDisplayName(true); }
        }

        /// <summary>
        /// Builds the text from ApplicationId and FileId, trimming each; a null id prints as empty
        /// through ?. and string.Format. For example, ApplicationId " app " and FileId null give
        /// "ApplicationID = app, FileID = ". Both reads may marshal to the dispatcher and may
        /// attach a record through Owner.
        /// </summary>
        private string FormatDisplayName(bool full)
        {
            string returnValue;
            returnValue = string.Format("ApplicationID = {0}, FileID = {1}", ApplicationId?.Trim(), FileId?.Trim());
            return returnValue;
        }
        
        /// <summary>
        /// Constant false; it does not consult the record, unlike IsSelectable, which reads the
        /// record's IsHidden.
        /// </summary>
        public bool IsHidden
        {
            get { return false; }
        }
        
        /// <summary>
        /// Private Fields 
        /// </summary>
        private System.Collections.Generic.List<System.WeakReference> observers = new System.Collections.Generic.List<System.WeakReference>();
        
        /// <summary>
        /// Hands out the live list, so callers add and remove WeakReference entries on it directly;
        /// the weak entries do not keep the observed objects alive.
        /// </summary>
        public System.Collections.Generic.List<System.WeakReference> Observers
        {
            get { return observers; }
            set { }
        }
        
        /// <summary>
        /// Private Fields 
        /// </summary>
        private System.WeakReference ownerReference = null;
        
        /// <summary>
        /// Goes through the Entity getter, so reading it can attach a record found through Owner.
        /// </summary>
        public GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase Record
        {
            get { return Entity; }
        }

        /// <summary>
        /// Held through a WeakReference so this item does not keep the lookup alive. The getter
        /// yields null when nothing was set, when the target was collected, or when it is not an
        /// EntryLookup. The lazy record lookups in Entity and the field getters search here.
        /// </summary>
        public GarreLix.FileSystem.UI.FileSystemVShellDB.FileSearchQueries.EntryLookup Owner
        {
            get { return ownerReference == null ? null : ownerReference.Target as GarreLix.FileSystem.UI.FileSystemVShellDB.FileSearchQueries.EntryLookup; }
            set { ownerReference = new System.WeakReference(value); }
        }

        /// <summary>
        /// Returns DisplayName, so it shares that property's dispatcher marshalling and its
        /// possible record lookup.
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }
        
        /// <summary>
        /// Private Fields 
        /// </summary>
        private GarreLix.FileSystem.UI.FileSystemVShellDB.SortableItemList7 currentPage = null;
        
        /// <summary>
        /// Null when no page is assigned; otherwise it is the page's ColumnSort.
        /// </summary>
        public GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument Document
        {
            get { return page?.ColumnSort; }
        }

        public GarreLix.FileSystem.UI.FileSystemVShellDB.SortableItemList7 page
        {
            get { return currentPage; }
            set { currentPage = value; }
        }

        public object Tag = null;

        /// <summary>
        /// Defaults to ContentMode.Normal; it is a plain UI-side value that never touches the
        /// record.
        /// </summary>
        public static readonly System.Windows.DependencyProperty DisplayModeProperty = System.Windows.DependencyProperty.Register("DisplayMode", typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.ContentMode), typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem2), new System.Windows.UIPropertyMetadata(GarreLix.FileSystem.UI.FileSystemVShellDB.ContentMode.Normal));

        public GarreLix.FileSystem.UI.FileSystemVShellDB.ContentMode DisplayMode
        {
            get { return (GarreLix.FileSystem.UI.FileSystemVShellDB.ContentMode)GetValue(DisplayModeProperty); }
            set { SetValue(DisplayModeProperty, value); }
        }

        public bool IsHidden4
        {
            get { return false; }
        }

        /// <summary>
        /// Private Fields 
        /// </summary>
        private bool isDirty = false;
        
        /// <summary>
        /// Writes the current ApplicationId and FileId back into the record's Name2 and Label.
        /// currentEntity must already be set, since it is read before the getters run. With IsBound
        /// true the getters return the record's own values, so the record only changes when IsBound
        /// is false and the dependency properties differ from it.
        /// </summary>
        public void SyncIdentifiers()
        {
            currentEntity.Name2 = ApplicationId;
            currentEntity.Label = FileId;
        }
        
        /// <summary>
        /// Setting true also raises the static AnyDirty; setting false clears only this item's
        /// flag.
        /// </summary>
        public bool IsDirty
        {
            get { return isDirty; }
            set { isDirty = value; if(value) AnyDirty = true; }
        }

        /// <summary>
        /// Stored in the record's IsHidden flag; it reads true and ignores writes while no record
        /// is attached. Reading Entity here can attach a record through Owner.
        /// </summary>
        public bool IsSelectable
        {
            get { return Entity != null ? Entity.IsHidden : true; }
            set { if(Entity != null) Entity.IsHidden = value; }
        }

        /// <summary>
        /// Stored in the record's IsPinned flag and reads true without a record. It decides where
        /// the field getters read: true prefers the record's values, false returns the dependency
        /// property values.
        /// </summary>
        public bool IsBound
        {
            get { return Entity != null ? Entity.IsPinned : true; }
            set { if(Entity != null) Entity.IsPinned = value; }
        }
        
        /// <summary>
        /// Plain dependency property with default false; it is kept only on this object, not in the
        /// record.
        /// </summary>
        public static readonly System.Windows.DependencyProperty IsExpandedProperty = System.Windows.DependencyProperty.Register("IsExpanded", typeof(bool), typeof(FileItem2), new System.Windows.UIPropertyMetadata(false));
        
        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }
        
        /// <summary>
        /// Shared by every FileItem2; SyncFromEntity leaves it as it was.
        /// </summary>
        public static bool AnyDirty = false;
        
        public static readonly System.Windows.DependencyProperty NeedsReloadProperty = System.Windows.DependencyProperty.Register("NeedsReload", typeof(bool), typeof(FileItem2), new System.Windows.UIPropertyMetadata(false));
        
        /// <summary>
        /// Without a record it reads the dependency property; with one it reads the record's flag,
        /// so the dependency property copy only shows before a record is attached. The setter
        /// writes the record first, so currentEntity must be non-null.
        /// </summary>
        public bool NeedsReload
        {
            get { return currentEntity == null ? (bool)GetValue(NeedsReloadProperty) : ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)currentEntity).NeedsReload; }
            set { ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)currentEntity).NeedsReload = value; SetValue(NeedsReloadProperty, value); }
        }
        #endregion
        /// <summary>
        /// Raw record reference; reading it, unlike Entity, never triggers the Owner lookup.
        /// </summary>
        private GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntry currentEntity = null;

        /// <summary>
        /// Private Fields
        /// </summary>
        private bool isClearing = false;

        #region Constructor
        public FileItem2()
        {
            // The handler is created once and kept in _delChanged, so the same delegate subscribes
            // to and unsubscribes from each record.
            _delChanged = new System.ComponentModel.PropertyChangedEventHandler(OnEntityPropertyChanged);
        }
        
        /// <summary>
        /// Goes through the Entity setter, so a record whose type does not match
        /// FileSystemSyncView.IsInitialized leaves the item without a record.
        /// </summary>
        public FileItem2(GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntry entity)
            : this()
        {
            Entity = entity;
        }
        #endregion
        #region Properly
        /// <summary>
        /// the property for current Entity
        /// </summary>
        public GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntry Entity
        {
            get
            {
                // Lazily reattaches a record: when none is held, Owner is asked for one by the
                // cached ids. isClearing blocks this while SyncFromEntity clears the dependency
                // properties, because ClearValue fires the change callbacks, which read Entity and
                // would otherwise find a record mid-clear.
                if (currentEntity == null && !isClearing)
                {
                    var other = Owner?.FindEntry(applicationIdCache, fileIdCache);
                    // Assigning through the setter subscribes to the record and runs
                    // SyncFromEntity, which also refreshes the id caches.
                    if (other != null) Entity = other;
                }
                
                return currentEntity;
            }
            set
            {
                // Reassigning the same record is a no-op, which keeps the handler from being added
                // twice.
                if (value == currentEntity) return;
                // Assigning null reaches neither type branch below, so SyncFromEntity does not
                // run. The dependency properties and id caches keep their last values, and the
                // next Entity read can find a record again from those caches.
                if (currentEntity != null && (value == null || (GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized ? value is GarreLix.FileSystem.Data.FileSystemVShellDB.ForeignRecord : value is GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord28))) currentEntity.PropertyChanged -= _delChanged;
                if (value == null) currentEntity = null;
                
                // The accepted record type follows FileSystemSyncView.IsInitialized: FileRecord28
                // before, ForeignRecord after. Null releases currentEntity; a value of the other
                // type fails the type test and leaves currentEntity and its handler as they were.
                if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                {
                    if (value is GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord28)
                    {
                        currentEntity = value as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord28;
                        if (currentEntity != null) currentEntity.PropertyChanged += _delChanged;
                        SyncFromEntity(currentEntity);
                    }
                }
                else
                {
                    if (value is GarreLix.FileSystem.Data.FileSystemVShellDB.ForeignRecord)
                    {
                        currentEntity = value as GarreLix.FileSystem.Data.FileSystemVShellDB.ForeignRecord;
                        if (currentEntity != null) currentEntity.PropertyChanged += _delChanged;
                        SyncFromEntity(currentEntity);
                    }
                }
                
            }
        }

        /// <summary>
        /// SetUIObjectValue to CurrentEntity
        /// </summary>
        protected void SyncFromEntity(GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntry value)
        {
            // Works from currentEntity, so it must run after currentEntity is assigned. A record
            // copies all five mirrored values in; no record clears them.
            System.Threading.SendOrPostCallback callback;
            if (currentEntity != null)
            {
                callback = new System.Threading.SendOrPostCallback(v =>
                                    {
                                        // The caches keep the ids after the record is dropped, so
                                        // the Owner lookups in Entity and the getters can find the
                                        // record again.
                                        SetValue(ApplicationIdProperty, currentEntity.Name2);
                                        applicationIdCache = currentEntity.Name2;
                                        SetValue(FileIdProperty, currentEntity.Label);
                                        fileIdCache = currentEntity.Label;
                                        // SetValue fires NumericValueProperty's change callback,
                                        // which writes the same value back into the record under
                                        // IsDeferred. The setter's comparison then finds no
                                        // difference (Size 12.5 against 12.5), so the record is
                                        // not written there.
                                        SetValue(NumericValueProperty, currentEntity.Size);
                                        SetValue(CaptionProperty, currentEntity.Path2);
                                        SetValue(OptionalFlagProperty, currentEntity.IsSelected);
                                    });
            }
            else
            {
                callback = new System.Threading.SendOrPostCallback(v =>
                                    {
                                        // Cleared properties fall back to their metadata defaults,
                                        // which are null for the strings and the nullable values.
                                        isClearing = true;
                                        ClearValue(ApplicationIdProperty);
                                        ClearValue(FileIdProperty);
                                        ClearValue(NumericValueProperty);
                                        ClearValue(CaptionProperty);
                                        ClearValue(OptionalFlagProperty);
                                        isClearing = false;
                                    });
            }
            // Invoke is synchronous at Background priority: a worker thread blocks until the UI
            // thread has run the copy, so IsDirty is reset only after it. The one-element array
            // passes a single null argument.
            if (!Dispatcher.CheckAccess())
                Dispatcher.Invoke(callback, System.Windows.Threading.DispatcherPriority.Background, new object[1]);
            else callback(null);
            // Copying from the record is not an edit, so IsDirty is reset afterwards. AnyDirty is
            // static and shared by every FileItem2, so it is left as is because other items may have
            // raised it.
            IsDirty = false;
        }
        /// <summary>
        /// Private Fields
        /// </summary>
        private System.ComponentModel.PropertyChangedEventHandler _delChanged = null;
        #endregion
        #region PropertyChangingEventHandler
        /// <summary>
        /// PropertyChanging event. 
        /// </summary>
        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
        
        /// <summary>
        /// One shared instance with an empty property name, which by convention means all
        /// properties; RaisePropertyChanging sends this same object on every call.
        /// </summary>
        private static System.ComponentModel.PropertyChangingEventArgs emptyChangingArgs = new System.ComponentModel.PropertyChangingEventArgs(string.Empty);
        
        protected void RaisePropertyChanging()
        {
            if (this.PropertyChanging != null)
                this.PropertyChanging(this, emptyChangingArgs);
        }
        #endregion
        #region PropertyChangedEventHandler
        /// <summary>
        /// PropertyChanged event.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Each call gets a new args object carrying the name, and the sender is this item. The
        /// forwarded record events below use the record as sender instead.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        
        private void OnEntityPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // sender must be an AppEntry; any other sender makes source null and the IsDeferred
            // read throw.
            var source = sender as GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntry;
            // IsDeferred is set while this item's own change callbacks write to the record. The
            // dependency property then already holds the value, so the event is only forwarded,
            // synchronously and with the record as sender.
            if (source.IsDeferred)
            {
                if (PropertyChanged != null) PropertyChanged(sender, e);
            }
            else NotifyChangedOnDispatcher(source, e);
        }
        
        /// <summary>
        /// Marshals to the dispatcher, updates the one dependency property named by the event, then
        /// forwards the event. Each case compares before SetValue, so an unchanged value fires no
        /// change callback and causes no write back into the record. Names not listed are only
        /// forwarded.
        /// </summary>
        protected void NotifyChangedOnDispatcher(GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntry sourceEntity, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var callback = new System.Threading.SendOrPostCallback((v) =>
                                    {
                                        var name = e.PropertyName;
                                        switch (name)
                                        {
                                            case "Name2":
                                                {
                                                    if ((string)GetValue(ApplicationIdProperty) != currentEntity.Name2)
                                                    {
                                                        SetValue(ApplicationIdProperty, currentEntity.Name2);
                                                        // Keeps the lookup cache in step with the record's
                                                        // id, as SyncFromEntity does.
                                                        applicationIdCache = currentEntity.Name2;
                                                    }
                                                    break;
                                                }
                                            case "Label":
                                                {
                                                    if ((string)GetValue(FileIdProperty) != currentEntity.Label)
                                                    {
                                                        SetValue(FileIdProperty, currentEntity.Label);
                                                        fileIdCache = currentEntity.Label;
                                                    }
                                                    break;
                                                }
                                            case "Size":
                                                {
                                                    // Nullable comparison: two nulls are equal, while
                                                    // null against 3.0 differs and triggers the update.
                                                    if (((System.Nullable<double>)GetValue(NumericValueProperty)) != currentEntity.Size)
                                                    {
                                                        SetValue(NumericValueProperty, currentEntity.Size);
                                                    }
                                                    break;
                                                }
                                            case "Path2":
                                                {
                                                    if ((string)GetValue(CaptionProperty) != currentEntity.Path2)
                                                    {
                                                        SetValue(CaptionProperty, currentEntity.Path2);
                                                    }
                                                    break;
                                                }
                                            case "IsSelected":
                                                {
                                                    if (((System.Nullable<bool>)GetValue(OptionalFlagProperty)) != currentEntity.IsSelected)
                                                    {
                                                        SetValue(OptionalFlagProperty, currentEntity.IsSelected);
                                                    }
                                                    break;
                                                }
                                        }
                                        // Forwarded with the record as sender, after the
                                        // dependency property has been brought up to date.
                                        if (PropertyChanged != null) PropertyChanged(sourceEntity, e);
                                    });
            if (!Dispatcher.CheckAccess())
                Dispatcher.Invoke(callback, System.Windows.Threading.DispatcherPriority.Background, new object[1]);
            else callback(null);
        }
        #endregion

        #region 提供领域服务和QueryObject<T>所需的支持方法
        /// <summary>
        /// New方法，构造一个新实体的实例
        /// </summary>
        /// <returns>新的实体对象</returns>
        public static GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem2 Create()
        {
            // Same as Create(false): the item gets a fresh record.
            return Create(false);
        }

        /// <summary>
        /// New方法，构造一个新实体的实例
        /// </summary>
        /// <returns>新的实体对象</returns>
        public static GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem2 Create(bool empty)
        {
            // With empty false, builds a record of the type FileSystemSyncView.IsInitialized
            // accepts (FileRecord28 before, ForeignRecord after), so the Entity setter takes it.
            // With empty true the item has no record, and IsSelectable and IsBound then read true.
            // Either way the item starts dirty, which also sets AnyDirty.
            GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem2 returnValue = null;
            
            if (!empty)
            {
                if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                    returnValue = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem2(new GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord28());
                else
                    returnValue = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem2(new GarreLix.FileSystem.Data.FileSystemVShellDB.ForeignRecord());
                // Writes false into the new record's IsHidden and IsPinned. With IsBound false,
                // the field getters return the dependency property values, which SyncFromEntity
                // filled from the record during construction.
                returnValue.IsSelectable = false;
                returnValue.IsBound = false;
            }
            else returnValue = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem2();
            if (returnValue != null)
            {
                returnValue.IsDirty = true;
            }
            return returnValue;
        }
        
        public void OnLoaded()
        {}

        public void OnUnloaded()
        {}
        #endregion

        #region UIBindInterface Members

        public static readonly System.Windows.DependencyProperty ApplicationIdProperty = System.Windows.DependencyProperty.Register("ApplicationId", typeof(string), typeof(FileItem2), new System.Windows.UIPropertyMetadata((object)null));
        
        /// <summary>
        /// Private Fields
        /// </summary>
        private string applicationIdCache = null;

        /// <summary>
        /// DB Field 文件所属应用程序的程序名 define
        /// </summary>
        public string ApplicationId
        {
            // Runs on the dispatcher through a synchronous Invoke and casts the callback's object
            // result to string. With IsBound true and a record, the record's Name2 is returned;
            // with IsBound false, or when no record is found, the dependency property value is.
            // For example, an item from Create(false) has IsBound false, so this returns the value
            // SyncFromEntity copied in.
            get
            {
                var callback = new System.Windows.Threading.DispatcherOperationCallback((v) =>
                {
                    if(IsBound)
                    {
                        if(currentEntity == null)
                        {
                            var other = Owner?.FindEntry(applicationIdCache, fileIdCache);
                            if (other != null) Entity = other;
                        }
                        
                        if (currentEntity != null)
                            return currentEntity.Name2;
                    }
                    return GetValue(ApplicationIdProperty) as string;   
                });
                if (!Dispatcher.CheckAccess())
                    return (string)Dispatcher.Invoke(callback, System.Windows.Threading.DispatcherPriority.Background, new object[1]);
                return (string)callback(null);
            }
            set
            {
            }
        }
        
        public static readonly System.Windows.DependencyProperty FileIdProperty = System.Windows.DependencyProperty.Register("FileId", typeof(string), typeof(FileItem2), new System.Windows.UIPropertyMetadata((object)null));

        /// <summary>
        /// Private Fields
        /// </summary>
        private string fileIdCache = null;
        
        public string FileId
        {
            get
            {
                // Same dispatcher and lookup pattern as ApplicationId, returning the record's
                // Label when bound.
                var callback = new System.Windows.Threading.DispatcherOperationCallback((v) =>
                {
                    if(IsBound)
                    {
                        if(currentEntity == null)
                        {
                            var other = Owner?.FindEntry(applicationIdCache, fileIdCache);
                            if (other != null) Entity = other;
                        }
                        
                        if (currentEntity != null)
                            return currentEntity.Label;
                    }
                    return GetValue(FileIdProperty) as string;   
                });
                if (!Dispatcher.CheckAccess())
                    return (string)Dispatcher.Invoke(callback, System.Windows.Threading.DispatcherPriority.Background, new object[1]);
                return (string)callback(null);
            }
            set
            {
            }
        }
        
        /// <summary>
        /// DB Field Bind Property define
        /// </summary>
        public static readonly System.Windows.DependencyProperty NumericValueProperty = System.Windows.DependencyProperty.Register("NumericValue", typeof(System.Nullable<double>), typeof(FileItem2), new System.Windows.UIPropertyMetadata(default(System.Nullable<double>), (obj, e) => 
        {
            // Runs whenever the effective value changes, whether through SetValue, a binding or
            // ClearValue. Without a record the value stays only in the dependency property.
            // IsDeferred is raised around the write so a PropertyChanged from the record goes
            // straight through OnEntityPropertyChanged instead of back into
            // NotifyChangedOnDispatcher; it is lowered afterwards.
            var gui = obj as GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem2;
            if(gui.Entity == null)return;
            gui.Entity.IsDeferred = true;
            gui.NumericValue = (System.Nullable<double>)e.NewValue;
            gui.Entity.IsDeferred = false;
        }));

        /// <summary>
        /// DB Field Bind Property define
        /// </summary>
        public System.Nullable<double> NumericValue
        {
            get
            {
                // Same dispatcher and lookup pattern as ApplicationId, returning the record's Size
                // when bound.
                var callback = new System.Windows.Threading.DispatcherOperationCallback((v) =>
                {
                    if(IsBound)
                    {
                        if(currentEntity == null)
                        {
                            var other = Owner?.FindEntry(applicationIdCache, fileIdCache);
                            if (other != null) Entity = other;
                        }
                        
                        if (currentEntity != null)
                            return currentEntity.Size;
                    }
                    return ((System.Nullable<double>)GetValue(NumericValueProperty));   
                });
                if (!Dispatcher.CheckAccess())
                    return (System.Nullable<double>)Dispatcher.Invoke(callback, System.Windows.Threading.DispatcherPriority.Background, new object[1]);
                return (System.Nullable<double>)callback(null);
            }
            set
            {
                var callback = new System.Threading.SendOrPostCallback((v) =>
                {
                    // currentEntity must be non-null. A write happens when exactly one side is
                    // null or both hold different numbers. For example, Size null and value 4.0
                    // writes, while 4.0 and 4.0 does not, and neither does null and null. Only a
                    // real write marks this item and AnyDirty dirty.
                    if ((currentEntity.Size.HasValue != value.HasValue)||(value.HasValue&&(currentEntity.Size.Value != value.Value)))
                    {
                        currentEntity.Size = value;
                        IsDirty = true;
                        AnyDirty = true;
                    }
                });
                // Invoke blocks the calling thread until the UI thread has applied the write.
                if (!Dispatcher.CheckAccess())
                    Dispatcher.Invoke(callback, System.Windows.Threading.DispatcherPriority.Background, new Object[]{value});
                else callback(value);
            }
        }

        /// <summary>
        /// DB Field Bind Property define
        /// </summary>
        public static readonly System.Windows.DependencyProperty CaptionProperty = System.Windows.DependencyProperty.Register("Caption", typeof(string), typeof(FileItem2), new System.Windows.UIPropertyMetadata(null, (obj, e) => 
        {
            // Same pattern as NumericValueProperty: pushes the new string into the record under
            // IsDeferred, and does nothing while no record is attached.
            var gui = obj as GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem2;
            if(gui.Entity == null)return;
            gui.Entity.IsDeferred = true;
            gui.Caption = (string)e.NewValue;
            gui.Entity.IsDeferred = false;
        }));

        /// <summary>
        /// DB Field Bind Property define
        /// </summary>
        public string Caption
        {
            get
            {
                // Same dispatcher and lookup pattern as ApplicationId, returning the record's
                // Path2 when bound.
                var callback = new System.Windows.Threading.DispatcherOperationCallback((v) =>
                {
                    if(IsBound)
                    {
                        if(currentEntity == null)
                        {
                            var other = Owner?.FindEntry(applicationIdCache, fileIdCache);
                            if (other != null) Entity = other;
                        }
                        
                        if (currentEntity != null)
                            return currentEntity.Path2;
                    }
                    return GetValue(CaptionProperty) as string;   
                });
                if (!Dispatcher.CheckAccess())
                    return (string)Dispatcher.Invoke(callback, System.Windows.Threading.DispatcherPriority.Background, new object[1]);
                return (string)callback(null);
            }
            set
            {
                var callback = new System.Threading.SendOrPostCallback((v) =>
                {
                    // String != compares contents, so assigning an equal string neither writes nor
                    // marks the item dirty; null and empty count as different.
                    if (currentEntity.Path2 != value)
                    {
                        currentEntity.Path2 = value;
                        IsDirty = true;
                        AnyDirty = true;
                    }
                });
                if (!Dispatcher.CheckAccess())
                    Dispatcher.Invoke(callback, System.Windows.Threading.DispatcherPriority.Background, new Object[]{value});
                else callback(value);
            }
        }
        /// <summary>
        /// DB Field Bind Property define
        /// </summary>
        public static readonly System.Windows.DependencyProperty OptionalFlagProperty = System.Windows.DependencyProperty.Register("OptionalFlag", typeof(System.Nullable<bool>), typeof(FileItem2), new System.Windows.UIPropertyMetadata(default(System.Nullable<bool>), (obj, e) => 
        {
            // Same pattern as NumericValueProperty, feeding the record's IsSelected.
            var gui = obj as GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem2;
            if(gui.Entity == null)return;
            gui.Entity.IsDeferred = true;
            gui.OptionalFlag = (System.Nullable<bool>)e.NewValue;
            gui.Entity.IsDeferred = false;
        }));
        
        /// <summary>
        /// DB Field Bind Property define
        /// </summary>
        public System.Nullable<bool> OptionalFlag
        {
            get
            {
                // Same dispatcher and lookup pattern as ApplicationId, returning the record's
                // IsSelected when bound.
                var callback = new System.Windows.Threading.DispatcherOperationCallback((v) =>
                {
                    if(IsBound)
                    {
                        if(currentEntity == null)
                        {
                            var other = Owner?.FindEntry(applicationIdCache, fileIdCache);
                            if (other != null) Entity = other;
                        }
                        
                        if (currentEntity != null)
                            return currentEntity.IsSelected;
                    }
                    return ((System.Nullable<bool>)GetValue(OptionalFlagProperty));   
                });
                if (!Dispatcher.CheckAccess())
                    return (System.Nullable<bool>)Dispatcher.Invoke(callback, System.Windows.Threading.DispatcherPriority.Background, new object[1]);
                return (System.Nullable<bool>)callback(null);
            }
            set
            {
                var callback = new System.Threading.SendOrPostCallback((v) =>
                {
                    // Same nullable test as NumericValue: null against false writes, while false
                    // against false does not.
                    if ((currentEntity.IsSelected.HasValue != value.HasValue)||(value.HasValue&&(currentEntity.IsSelected.Value != value.Value)))
                    {
                        currentEntity.IsSelected = value;
                        IsDirty = true;
                        AnyDirty = true;
                    }
                });
                if (!Dispatcher.CheckAccess())
                    Dispatcher.Invoke(callback, System.Windows.Threading.DispatcherPriority.Background, new Object[]{value});
                else callback(value);
            }
        }
        /// <summary>
        /// Private Fields
        /// </summary>
        private FileChangeWrapper fileNodeValue = null;
        
        public FileChangeWrapper FileNodeValue
        {
            get 
            {
                // The cached wrapper is reused until its own record reports NeedsReload; then it
                // is fetched again from FileSystemSyncView.TaskTree by ApplicationId. A cached
                // wrapper must have a non-null Entity. When the lookup yields null, null is cached
                // and the next read looks up again.
                if(fileNodeValue != null && !fileNodeValue.Entity.NeedsReload) return fileNodeValue;
                fileNodeValue = GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.TaskTree.GetItem(ApplicationId);
                
                return fileNodeValue;
            }
            set 
            {
                
                // Writes the wrapper's record into this item's record, whose type follows
                // FileSystemSyncView.IsInitialized: FileRecord28 takes a FileRecord8, and
                // ForeignRecord takes an ApplicationRecord. value and Entity must be non-null and
                // of the matching type; a wrapped record of another type is stored as null by the
                // as cast.
                if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                    (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord28).FileNodeValue = value.Entity as Data.FileSystemVShellDB.FileRecord8;
                else (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ForeignRecord).FileNodeValue = value.Entity as Data.FileSystemVShellDB.ApplicationRecord;
                
                fileNodeValue = value;
            }
        }

        /// <summary>
        /// Private Fields
        /// </summary>
        private FileEntry10 textNodeValue = null;
        
        public FileEntry10 TextNodeValue
        {
            get 
            {
                // Same caching rule as FileNodeValue, fetched from FileSystemSyncView.LinkItemRoot
                // by FileId.
                if(textNodeValue != null && !textNodeValue.Entity.NeedsReload) return textNodeValue;
                textNodeValue = GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.LinkItemRoot.GetItem(FileId);
                
                return textNodeValue;
            }
            set 
            {
                
                // The record is written only when FileSystemSyncView.IsInitialized, that is, for a
                // ForeignRecord; before that only the cached wrapper changes.
                if (GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ForeignRecord).TextNodeValue = value.Entity;
                
                textNodeValue = value;
            }
        }
        #endregion
        #region UIBindInterface Stuff

        /// <summary>
        /// Child元素列表 define
        /// </summary>
        public GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[] Children
        {
            get
            {
                // ExtraChildren returns null in this class, so this branch runs. Either branch
                // puts FileNodeValue and TextNodeValue, possibly null, in the first two slots, and
                // reading them may run the lookups above.
                if (ExtraChildren == null || ExtraChildren.Length == 0)
                {
                    var _duChild = new GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[2];
                    _duChild[0] = FileNodeValue;
                    _duChild[1] = TextNodeValue;
                    return _duChild;
                } 
                else
                {
                    var _duChild = new GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[2];
                    _duChild[0] = FileNodeValue;
                    _duChild[1] = TextNodeValue;
                    // Union drops duplicates, so an extra child already in the first two slots, or
                    // two equal slots such as both null, appears once.
                    return _duChild.Union(ExtraChildren).ToArray();
                }
                
            }
        }

        public void Save(RecordKind[] kinds = null)
        {
            
        }
                
        public void Discard()
        {
            
        }


        /// <summary>
        /// Protect Property for child append
        /// </summary>
        protected GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[] ExtraChildren
        {
            get { return null; }
        }

        public bool IsReadOnly2
        {
            get { return false; }
        }

        public GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[] Siblings
        {
            get
            {
                return new GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[]{};
            }
        }
        /// <summary>
        /// Private Fields
        /// </summary>
        private GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost[] filters = null;

        public GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost[] Filters
        {
            get
            {
                // Created lazily as an empty array, so readers never see null.
                if (filters == null){filters=new GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost[0];}
                return filters;
            }
            set
            {
                if (value == null) filters = null;
            }
        }

        public GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[] Select(GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost host, string filter, bool Refresh)
        {
            return new GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[]{};
        }

        public IAsyncResult BeginSelect(GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost host,string filter,bool Refresh,System.Windows.Threading.Dispatcher dispatcher, AsyncCallback callback, object state)
        {
            return null;
        }
        
        public GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[] Collect(GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost host,string filter,bool Refresh)
        {
            return new GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[]{};
        }
        
        public GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] Search(GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost host,string filter,bool Refresh)
        {
            return new GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] { };
        }
        
        public IAsyncResult BeginSearch(GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost host,string filter,bool Refresh,System.Windows.Threading.Dispatcher dispatcher, AsyncCallback callback, object state)
        {
            return null;
        }
        
        public GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] Lookup(GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost host,string filter,bool Refresh)
        {
            return new GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] { };
        }
        
        public GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] Resolve(GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost host,string filter,bool Refresh)
        {
            return new GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] { };
        }
        
        public IAsyncResult BeginResolve(GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost host,string filter,bool Refresh,System.Windows.Threading.Dispatcher dispatcher, AsyncCallback callback, object state)
        {
            return null;
        }
        
        public GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] Find(GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost host,string filter,bool Refresh)
        {
            return new GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] { };
        }
        
        public GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] FindByName(string filter)
        {
            return new GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] { };
        }
        
        public GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] FindByPath(string filter)
        {
            return new GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] { };
        }
        #endregion

        #region SupportFor Expression
        public void Commit()
        {
            // Reaches the record through Entity, which may first attach one from Owner; if no
            // record is found this throws. Afterwards this item's NeedsReload reads true, while
            // FileNodeValue and TextNodeValue keep checking their own wrappers' records.
            Entity.NeedsReload = true;
        }
        #endregion
    }
    #endregion
}
