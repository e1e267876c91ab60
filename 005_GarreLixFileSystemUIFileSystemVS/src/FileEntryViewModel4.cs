/*
 * Mirrors a file record into WPF dependency properties so views can bind to it, and writes edits
 * made through those properties back into the record. The Entity setter subscribes to the record's
 * PropertyChanged and calls BindEntity, which copies FileId and the nine DetailText values into
 * dependency properties, or clears them when the record is unbound. Edits travel from a dependency
 * property's change callback, through the matching DetailText setter, into the record, and mark
 * IsModified and the static AnyModified that all instances share. Record changes come back through
 * OnEntityPropertyChanged and DispatchPropertyChanged. The FileId and DetailText accessors,
 * BindEntity and DispatchPropertyChanged do their work on the object's Dispatcher thread, using a
 * blocking Invoke when called from another thread, and an unbound instance can reload its record
 * from ParentFolderContext using the last FileId it saw.
 */
#pragma warning disable 108

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Threading;
    using System.Windows.Threading;
    
    
    /// <summary>View model corresponding to <see cref="T:GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord20"/>.</summary>
    public class FileEntryViewModel4 : System.Windows.DependencyObject, IDocumentEntity, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Created once in the constructor and used both to subscribe to and to unsubscribe from
        /// the bound record's PropertyChanged event.
        /// </summary>
        System.ComponentModel.PropertyChangedEventHandler _delChanged = null;

        /// <summary>
        /// The record currently bound, or null while unbound. Entity is typed as FileRecord20, but
        /// only an ItemRecord can be stored here, because the Entity setter accepts nothing else.
        /// </summary>
        GarreLix.FileSystem.Data.FileSystemVShellDB.ItemRecord _boundEntity = null;

        /// <summary>
        /// True only while BindEntity's clearing delegate runs. ClearValue fires the DetailText
        /// change callbacks, and those callbacks read Entity. This flag stops the Entity getter
        /// from loading a record from the folder context and rebinding it partway through the
        /// clear.
        /// </summary>
        bool _isClearing = false;

        /// <summary>
        /// Last FileId copied from a bound record, set by BindEntity or by DispatchPropertyChanged.
        /// Unbinding does not reset it, so a later read of Entity or of a data-backed property can
        /// pass it to LoadFileEntity and bring the same record back. It stays null until a record
        /// has been bound.
        /// </summary>
        string _cachedFileId = null;

        /// <summary>
        /// A single static instance with an empty property name, reused by every
        /// RaisePropertyChanging call on every view model instead of allocating new args each time.
        /// </summary>
        static System.ComponentModel.PropertyChangingEventArgs _emptyChangingArgs = new System.ComponentModel.PropertyChangingEventArgs(string.Empty);

        /// <summary>Constructs the view model instance.
        /// </summary>
        public FileEntryViewModel4()
        {
            // Both constructors pass through here, so the handler exists before any record can be
            // bound.
            _delChanged = new System.ComponentModel.PropertyChangedEventHandler(OnEntityPropertyChanged);
        }
        
        /// <summary>Constructs the view model instance as a shadow to given entity.
        /// </summary>
        /// <param name="entity">The entity to operate the shadow of.</param>
        public FileEntryViewModel4(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord20 entity) : 
                this()
        {
            // Assigning through the Entity setter subscribes to the record and runs BindEntity,
            // which fills the dependency properties and clears IsModified. A record that is not an
            // ItemRecord is dropped by the setter, and the instance stays unbound.
            Entity = entity;
        }
        
        /// <summary>Backing entity.</summary>
        public GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord20 Entity
        {
            // Loads lazily. When no record is bound and no clear is in progress, the getter asks
            // ParentFolderContext to load the record for _cachedFileId. If the context was never
            // set, has been collected, or returns null, the getter returns null and no state
            // changes.
            get
            {
                if (((_boundEntity == null) 
                            && (_isClearing == false)))
                {
                    GarreLix.FileSystem.UI.FileSystemVShellDB.ColumnCatalog2.FolderContext context = ParentFolderContext;
                    // The context is read through a weak reference, so it can be null here even
                    // after it was set.
                    GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord20 e = (context == null) ? null : context.LoadFileEntity(_cachedFileId);
                    if ((e != null))
                    {
                        // Binding here runs BindEntity. A plain read of Entity that loads the
                        // record therefore also resets IsModified.
                        Entity = e;
                    }
                }
                // After the reload attempt this is an ItemRecord or null.
                return _boundEntity;
            }
            set
            {
                // Assigning the record that is already bound, including null over null, returns
                // early. The handler is then not subscribed twice, and BindEntity does not reset
                // IsModified.
                if ((value == _boundEntity))
                {
                    return;
                }
                // The old record loses its handler only when the new value will actually replace
                // it.
                if ((_boundEntity != null) && ((value == null) || (value is GarreLix.FileSystem.Data.FileSystemVShellDB.ItemRecord)))
                {
                    _boundEntity.PropertyChanged -= _delChanged;
                }
                // A null value unbinds the record; otherwise only a value that is an ItemRecord is
                // stored, subscribed and bound, and any other value leaves the record and its
                // handler as they were.
                if (((value == null) || (value is GarreLix.FileSystem.Data.FileSystemVShellDB.ItemRecord)))
                {
                    _boundEntity = (value as GarreLix.FileSystem.Data.FileSystemVShellDB.ItemRecord);
                    if ((_boundEntity != null))
                    {
                        _boundEntity.PropertyChanged += _delChanged;
                    }
                    // Runs after _boundEntity is assigned and subscribed, because BindEntity's
                    // delegates read _boundEntity directly and not their parameter.
                    BindEntity(_boundEntity);
                }
            }
        }
        
        /// <summary>Method invoked whenever a new backing entity instance is present.
        ///            Useful for initializations like subscribing to certain events etc.</summary>
        /// <param name="value">new bound entity</param>
        protected void BindEntity(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord20 value)
        {
            // Both branches build a delegate and run it on the Dispatcher thread. From another
            // thread, Dispatcher.Invoke waits at Background priority until the delegate finishes,
            // so BindEntity returns only after the dependency properties match the new state.
            System.Threading.SendOrPostCallback del;
            if ((_boundEntity != null))
            {
                del = delegate (object v)
                {
                    // Each DetailText SetValue below also fires that property's change callback,
                    // which writes the same text back through the DetailText setter. The record
                    // already holds that text, so the setter's inequality check finds nothing to
                    // change and IsModified is not raised here. FileIdProperty has no callback.
                    this.SetValue(FileIdProperty, _boundEntity.FileId);
                    // Refreshes the reload key so that a later lazy load finds this same record.
                    _cachedFileId = _boundEntity.FileId;
                    this.SetValue(DetailText1Property, _boundEntity.DetailText1);
                    this.SetValue(DetailText2Property, _boundEntity.DetailText2);
                    this.SetValue(DetailText3Property, _boundEntity.DetailText3);
                    this.SetValue(DetailText4Property, _boundEntity.DetailText4);
                    this.SetValue(DetailText5Property, _boundEntity.DetailText5);
                    this.SetValue(DetailText6Property, _boundEntity.DetailText6);
                    this.SetValue(DetailText7Property, _boundEntity.DetailText7);
                    this.SetValue(DetailText8Property, _boundEntity.DetailText8);
                    this.SetValue(DetailText9Property, _boundEntity.DetailText9);
                };
                // CheckAccess is false on any thread other than the one that owns this object.
                // Invoke then marshals the delegate to the owner thread and blocks until it
                // returns.
                if ((this.Dispatcher.CheckAccess() == false))
                {
                    this.Dispatcher.Invoke(del, System.Windows.Threading.DispatcherPriority.Background, new object[] {
                                null});
                }
                else
                {
                    del(null);
                }
            }
            else
            {
                del = delegate (object v)
                {
                    // Set before the first ClearValue and reset after the last one, so the flag
                    // covers every change callback the clears can fire.
                    _isClearing = true;
                    // ClearValue removes the local value, and each property falls back to its
                    // registered default, which is null for all ten.
                    this.ClearValue(FileIdProperty);
                    this.ClearValue(DetailText1Property);
                    this.ClearValue(DetailText2Property);
                    this.ClearValue(DetailText3Property);
                    this.ClearValue(DetailText4Property);
                    this.ClearValue(DetailText5Property);
                    this.ClearValue(DetailText6Property);
                    this.ClearValue(DetailText7Property);
                    this.ClearValue(DetailText8Property);
                    this.ClearValue(DetailText9Property);
                    _isClearing = false;
                };
                if ((this.Dispatcher.CheckAccess() == false))
                {
                    this.Dispatcher.Invoke(del, System.Windows.Threading.DispatcherPriority.Background, new object[] {
                                null});
                }
                else
                {
                    del(null);
                }
            }
            // A freshly bound record starts with no pending edits. AnyModified is static and shared
            // by every instance, so it is left as is because other instances may have raised it.
            IsModified = false;
        }

        /// <summary>See <see cref="T:System.ComponentModel.INotifyPropertyChanging"/></summary>
        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
        
        /// <summary>See <see cref="T:System.ComponentModel.INotifyPropertyChanged"/></summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>Utility method to raise the property changing event. Invoke at the start of property setter.</summary>
        protected void RaisePropertyChanging()
        {
            // Handlers receive _emptyChangingArgs, so the property name they see is always empty.
            // When no handler is subscribed, nothing is raised.
            if ((PropertyChanging != null))
            {
                PropertyChanging(this, _emptyChangingArgs);
            }
        }		
        
        /// <summary>Utility method to raise the property change event. Invoke when done with property setter.
        ///            Getter property name can be set optionally to trigger getter's changed event.</summary>
        ///<param name="propertyName">additional property name to raise changed event for</param>
        protected void RaisePropertyChanged(string propertyName)
        {
            // The sender is this view model. OnEntityPropertyChanged and DispatchPropertyChanged
            // raise the same event with the record as sender.
            if ((PropertyChanged != null))
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        /// <summary>
        /// Handler for the bound record's PropertyChanged. The DetailText change callbacks set the
        /// record's IsDeferred flag around their write-back. While that flag is set, the dependency
        /// property already holds the new value, so the event is only forwarded. Otherwise
        /// DispatchPropertyChanged copies the change into the matching dependency property on the
        /// UI thread.
        /// </summary>
        private void OnEntityPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord20 entity = (sender as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord20);
            if (((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(entity)).IsDeferred)
            {
                if (PropertyChanged != null)
                {
                    // Forwarded directly, on the thread that raised the record's event, with the
                    // record as sender.
                    PropertyChanged(sender, e);
                }
            }
            else
            {
                // A change not flagged as deferred is copied into the matching dependency property
                // before it is forwarded.
                DispatchPropertyChanged(entity, e);
            }
        }
        
        /// <summary>Method invoked as a result of changes in the underlying bound entity. Invoked on UI thread.</summary>
        /// <param name="entity">The bound entity that changed</param>
        /// <param name="e">propertyChanged event</param>
        protected void DispatchPropertyChanged(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord20 entity, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Copies only the single property named by the event, reading it from _boundEntity and
            // not from the event's sender. Each case compares the dependency property with the
            // record and calls SetValue only when they differ. For example, if DetailText4 already
            // reads "x" and the record now holds "x", nothing is set and no callback fires. A name
            // outside these ten cases skips the switch and is only forwarded.
            System.Threading.SendOrPostCallback del = delegate (object v)
            {
                switch (e.PropertyName)
                {
                    case "FileId":
                        // The FileId case also refreshes _cachedFileId, so the reload key stays in
                        // step with the record's key.
                        if (((string)(this.GetValue(FileIdProperty))) != _boundEntity.FileId)
                        {
                            this.SetValue(FileIdProperty, _boundEntity.FileId);
                            _cachedFileId = _boundEntity.FileId;
                        }
                        break;
                    case "DetailText1":
                        if (((string)(this.GetValue(DetailText1Property))) != _boundEntity.DetailText1)
                        {
                            // This SetValue fires the DetailText1 change callback, which writes
                            // the same text back into the record. The setter finds the text equal,
                            // so a change that began in the record does not mark IsModified.
                            this.SetValue(DetailText1Property, _boundEntity.DetailText1);
                        }
                        break;
                    case "DetailText2":
                        if (((string)(this.GetValue(DetailText2Property))) != _boundEntity.DetailText2)
                        {
                            // Same compare-then-set as DetailText1. A value that already matches
                            // triggers neither SetValue nor the write-back callback.
                            this.SetValue(DetailText2Property, _boundEntity.DetailText2);
                        }
                        break;
                    case "DetailText3":
                        if (((string)(this.GetValue(DetailText3Property))) != _boundEntity.DetailText3)
                        {
                            this.SetValue(DetailText3Property, _boundEntity.DetailText3);
                        }
                        break;
                    case "DetailText4":
                        if (((string)(this.GetValue(DetailText4Property))) != _boundEntity.DetailText4)
                        {
                            this.SetValue(DetailText4Property, _boundEntity.DetailText4);
                        }
                        break;
                    case "DetailText5":
                        if (((string)(this.GetValue(DetailText5Property))) != _boundEntity.DetailText5)
                        {
                            // As with the other DetailText cases, a change copied in from the
                            // record leaves IsModified unchanged.
                            this.SetValue(DetailText5Property, _boundEntity.DetailText5);
                        }
                        break;
                    case "DetailText6":
                        if (((string)(this.GetValue(DetailText6Property))) != _boundEntity.DetailText6)
                        {
                            this.SetValue(DetailText6Property, _boundEntity.DetailText6);
                        }
                        break;
                    case "DetailText7":
                        if (((string)(this.GetValue(DetailText7Property))) != _boundEntity.DetailText7)
                        {
                            this.SetValue(DetailText7Property, _boundEntity.DetailText7);
                        }
                        break;
                    case "DetailText8":
                        if (((string)(this.GetValue(DetailText8Property))) != _boundEntity.DetailText8)
                        {
                            this.SetValue(DetailText8Property, _boundEntity.DetailText8);
                        }
                        break;
                    case "DetailText9":
                        if (((string)(this.GetValue(DetailText9Property))) != _boundEntity.DetailText9)
                        {
                            // Last of the nine DetailText cases, handled the same way as
                            // DetailText1.
                            this.SetValue(DetailText9Property, _boundEntity.DetailText9);
                        }
                        break;
                }
			
                // Raised after the dependency property is updated, so handlers that read the view
                // model see the new value. The sender is the record, not this view model.
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(entity, e);
                }
            };
            // From a non-UI thread, the caller blocks until the delegate has finished on the UI
            // thread.
            if ((this.Dispatcher.CheckAccess() == false))
            {
                this.Dispatcher.Invoke(del, System.Windows.Threading.DispatcherPriority.Background, new object[] {
                            null});
            }
            else
            {
                del(null);
            }
        }
        
        /// <summary>Spawns a new view model instance. Assigns a new shadow generated entity.</summary>
        public static FileEntryViewModel4 Create()
        {
            // Same as Create(false): builds a view model around a new, unsaved record.
            return Create(false);
        }

        /// <summary>Spawns a new view model instance. Assigns a new shadow generated entity.</summary>
        /// <param name="constructEntity">Pass true to not auto-assign a new shadow generated entity.</param>
        public static FileEntryViewModel4 Create(bool constructEntity)
        {
            FileEntryViewModel4 viewModel = null;
            // With constructEntity false, a new ItemRecord is created and bound. With true, the
            // instance is left with no record.
            if ((constructEntity == false))
            {
                // A new record is created only while FileSystemSyncView is not initialized. Once
                // it is initialized, this path throws instead.
                if ((FileSystemSyncView.IsInitialized == false))
                {
                    viewModel = new FileEntryViewModel4(new GarreLix.FileSystem.Data.FileSystemVShellDB.ItemRecord());
                }
                else
                {
                    throw new Exception("Invalid connection state");
                }
                // Both values are written through to the new record, marking it unavailable and
                // not data-backed. The property getters then return the dependency property values
                // and do not read or reload the record.
                viewModel.IsAvailable = false;
                viewModel.IsDataBacked = false;
            }
            else
            {
                // No record is bound, so IsAvailable and IsDataBacked report true. Property
                // getters will then try to load a record from ParentFolderContext, using a null
                // key until a FileId has been seen.
                viewModel = new FileEntryViewModel4();
            }
            if ((viewModel != null))
            {
                // Set after construction, because binding in the constructor cleared IsModified.
                // Setting it to true also raises the shared AnyModified.
                viewModel.IsModified = true;
            }
            return viewModel;
        }
        
        public void ResetState()
        {
        }
        
        public void ReleaseState()
        {
        }

        /// <summary>See <see cref="P:GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord20.FileId"/>.
        ///            Issues a read request for the property if backing entity is null (such as could be the case in
        ///            auto-generated view model instances).</summary>
        public string FileId
        {
            get
            {
                // Runs on the UI thread. When data-backed, a missing record is first reloaded from
                // the folder context by _cachedFileId, and then the record's value is returned. If
                // the instance is not data-backed, or no record could be loaded, the dependency
                // property's value is returned. IsDataBacked itself reads Entity, so the reload
                // may already have happened before the inner null check.
                DispatcherOperationCallback del = delegate (object v)
                {
                    if (IsDataBacked)
                    {
                        if ((_boundEntity == null))
                        {
                            GarreLix.FileSystem.UI.FileSystemVShellDB.ColumnCatalog2.FolderContext context = ParentFolderContext;
                            GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord20 entity = (context == null) ? null : context.LoadFileEntity(_cachedFileId);
                            if ((entity != null))
                            {
                                Entity = entity;
                            }
                        }
                        if ((_boundEntity != null))
                        {
                            return _boundEntity.FileId;
                        }
                    }
                    return ((string)(GetValue(FileIdProperty)));
                };
                if ((this.Dispatcher.CheckAccess() == false))
                {
                    // Invoke returns the delegate's result as object, which is why it is cast back
                    // to string.
                    return ((string)(this.Dispatcher.Invoke(del, System.Windows.Threading.DispatcherPriority.Background, new object[] {
                                        null})));
                }
                else
                {
                    return ((string)(del(null)));
                }
            }
            set
            {
            }
        }
        
        /// <summary>See <see cref="P:GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord20.DetailText1"/>.
        ///            Issues a read request for the property if backing entity is null (such as could be the case in
        ///            auto-generated view model instances).</summary>
        public string DetailText1
        {
            get
            {
                // Same lookup order as FileId: the record's value when data-backed and bound,
                // otherwise the dependency property.
                DispatcherOperationCallback del = delegate (object v)
                {
                    if (IsDataBacked)
                    {
                        if ((_boundEntity == null))
                        {
                            GarreLix.FileSystem.UI.FileSystemVShellDB.ColumnCatalog2.FolderContext context = ParentFolderContext;
                            GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord20 entity = (context == null) ? null : context.LoadFileEntity(_cachedFileId);
                            if ((entity != null))
                            {
                                Entity = entity;
                            }
                        }
                        if ((_boundEntity != null))
                        {
                            return _boundEntity.DetailText1;
                        }
                    }
                    return ((string)(GetValue(DetailText1Property)));
                };
                if ((this.Dispatcher.CheckAccess() == false))
                {
                    return ((string)(this.Dispatcher.Invoke(del, System.Windows.Threading.DispatcherPriority.Background, new object[] {
                                        null})));
                }
                else
                {
                    return ((string)(del(null)));
                }
            }
            set
            {
                // Writes into the bound record on the UI thread. The != operator compares string
                // values, so assigning "a" over "a" changes nothing and IsModified stays as it
                // was. A different value updates the record and sets IsModified. The IsModified
                // setter already raises AnyModified, and the next line sets it again directly.
                SendOrPostCallback del = delegate (object v)
                {
                    if (_boundEntity.DetailText1 != value)
                    {
                        _boundEntity.DetailText1 = value;
                        IsModified = true;
                        AnyModified = true;
                    }
                };
                if ((this.Dispatcher.CheckAccess() == false))
                {
                    // The value is passed as the Invoke argument, but the delegate uses the
                    // captured value and ignores its parameter.
                    this.Dispatcher.Invoke(del, System.Windows.Threading.DispatcherPriority.Background, new object[] {
                                value});
                }
                else
                {
                    del(value);
                }
            }
        }
        
        /// <summary>See <see cref="P:GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord20.DetailText2"/>.
        ///            Issues a read request for the property if backing entity is null (such as could be the case in
        ///            auto-generated view model instances).</summary>
        public string DetailText2
        {
            get
            {
                // Lookup identical to DetailText1, including the lazy reload through
                // ParentFolderContext.
                DispatcherOperationCallback del = delegate (object v)
                {
                    if (IsDataBacked)
                    {
                        if ((_boundEntity == null))
                        {
                            GarreLix.FileSystem.UI.FileSystemVShellDB.ColumnCatalog2.FolderContext context = ParentFolderContext;
                            GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord20 entity = (context == null) ? null : context.LoadFileEntity(_cachedFileId);
                            if ((entity != null))
                            {
                                Entity = entity;
                            }
                        }
                        if ((_boundEntity != null))
                        {
                            return _boundEntity.DetailText2;
                        }
                    }
                    return ((string)(GetValue(DetailText2Property)));
                };
                if ((this.Dispatcher.CheckAccess() == false))
                {
                    return ((string)(this.Dispatcher.Invoke(del, System.Windows.Threading.DispatcherPriority.Background, new object[] {
                                        null})));
                }
                else
                {
                    return ((string)(del(null)));
                }
            }
            set
            {
                // Same write-through as DetailText1. The record's resulting change event is routed
                // by OnEntityPropertyChanged.
                SendOrPostCallback del = delegate (object v)
                {
                    if (_boundEntity.DetailText2 != value)
                    {
                        _boundEntity.DetailText2 = value;
                        IsModified = true;
                        AnyModified = true;
                    }
                };
                if ((this.Dispatcher.CheckAccess() == false))
                {
                    this.Dispatcher.Invoke(del, System.Windows.Threading.DispatcherPriority.Background, new object[] {
                                value});
                }
                else
                {
                    del(value);
                }
            }
        }
        
        /// <summary>See <see cref="P:GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord20.DetailText3"/>.
        ///            Issues a read request for the property if backing entity is null (such as could be the case in
        ///            auto-generated view model instances).</summary>
        public string DetailText3
        {
            get
            {
                // Same record-first, dependency-property-fallback lookup as the other DetailText
                // getters.
                DispatcherOperationCallback del = delegate (object v)
                {
                    if (IsDataBacked)
                    {
                        if ((_boundEntity == null))
                        {
                            GarreLix.FileSystem.UI.FileSystemVShellDB.ColumnCatalog2.FolderContext context = ParentFolderContext;
                            GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord20 entity = (context == null) ? null : context.LoadFileEntity(_cachedFileId);
                            if ((entity != null))
                            {
                                Entity = entity;
                            }
                        }
                        if ((_boundEntity != null))
                        {
                            return _boundEntity.DetailText3;
                        }
                    }
                    return ((string)(GetValue(DetailText3Property)));
                };
                if ((this.Dispatcher.CheckAccess() == false))
                {
                    return ((string)(this.Dispatcher.Invoke(del, System.Windows.Threading.DispatcherPriority.Background, new object[] {
                                        null})));
                }
                else
                {
                    return ((string)(del(null)));
                }
            }
            set
            {
                // A value equal to the record's current DetailText3 leaves both the record and
                // IsModified unchanged.
                SendOrPostCallback del = delegate (object v)
                {
                    if (_boundEntity.DetailText3 != value)
                    {
                        _boundEntity.DetailText3 = value;
                        IsModified = true;
                        AnyModified = true;
                    }
                };
                if ((this.Dispatcher.CheckAccess() == false))
                {
                    this.Dispatcher.Invoke(del, System.Windows.Threading.DispatcherPriority.Background, new object[] {
                                value});
                }
                else
                {
                    del(value);
                }
            }
        }
        
        /// <summary>See <see cref="P:GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord20.DetailText4"/>.
        ///            Issues a read request for the property if backing entity is null (such as could be the case in
        ///            auto-generated view model instances).</summary>
        public string DetailText4
        {
            get
            {
                // Reads DetailText4 from the record when data-backed and bound, otherwise from the
                // dependency property.
                DispatcherOperationCallback del = delegate (object v)
                {
                    if (IsDataBacked)
                    {
                        if ((_boundEntity == null))
                        {
                            GarreLix.FileSystem.UI.FileSystemVShellDB.ColumnCatalog2.FolderContext context = ParentFolderContext;
                            GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord20 entity = (context == null) ? null : context.LoadFileEntity(_cachedFileId);
                            if ((entity != null))
                            {
                                Entity = entity;
                            }
                        }
                        if ((_boundEntity != null))
                        {
                            return _boundEntity.DetailText4;
                        }
                    }
                    return ((string)(GetValue(DetailText4Property)));
                };
                if ((this.Dispatcher.CheckAccess() == false))
                {
                    return ((string)(this.Dispatcher.Invoke(del, System.Windows.Threading.DispatcherPriority.Background, new object[] {
                                        null})));
                }
                else
                {
                    return ((string)(del(null)));
                }
            }
            set
            {
                // Same conditional write into the record as DetailText1, marking IsModified and
                // AnyModified only on an actual change.
                SendOrPostCallback del = delegate (object v)
                {
                    if (_boundEntity.DetailText4 != value)
                    {
                        _boundEntity.DetailText4 = value;
                        IsModified = true;
                        AnyModified = true;
                    }
                };
                if ((this.Dispatcher.CheckAccess() == false))
                {
                    this.Dispatcher.Invoke(del, System.Windows.Threading.DispatcherPriority.Background, new object[] {
                                value});
                }
                else
                {
                    del(value);
                }
            }
        }
        
        /// <summary>See <see cref="P:GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord20.DetailText5"/>.
        ///            Issues a read request for the property if backing entity is null (such as could be the case in
        ///            auto-generated view model instances).</summary>
        public string DetailText5
        {
            get
            {
                // Lookup identical to DetailText1.
                DispatcherOperationCallback del = delegate (object v)
                {
                    if (IsDataBacked)
                    {
                        if ((_boundEntity == null))
                        {
                            GarreLix.FileSystem.UI.FileSystemVShellDB.ColumnCatalog2.FolderContext context = ParentFolderContext;
                            GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord20 entity = (context == null) ? null : context.LoadFileEntity(_cachedFileId);
                            if ((entity != null))
                            {
                                Entity = entity;
                            }
                        }
                        if ((_boundEntity != null))
                        {
                            return _boundEntity.DetailText5;
                        }
                    }
                    return ((string)(GetValue(DetailText5Property)));
                };
                if ((this.Dispatcher.CheckAccess() == false))
                {
                    return ((string)(this.Dispatcher.Invoke(del, System.Windows.Threading.DispatcherPriority.Background, new object[] {
                                        null})));
                }
                else
                {
                    return ((string)(del(null)));
                }
            }
            set
            {
                // Conditional write-through for DetailText5, run on the UI thread.
                SendOrPostCallback del = delegate (object v)
                {
                    if (_boundEntity.DetailText5 != value)
                    {
                        _boundEntity.DetailText5 = value;
                        IsModified = true;
                        AnyModified = true;
                    }
                };
                if ((this.Dispatcher.CheckAccess() == false))
                {
                    this.Dispatcher.Invoke(del, System.Windows.Threading.DispatcherPriority.Background, new object[] {
                                value});
                }
                else
                {
                    del(value);
                }
            }
        }
        
        /// <summary>See <see cref="P:GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord20.DetailText6"/>.
        ///            Issues a read request for the property if backing entity is null (such as could be the case in
        ///            auto-generated view model instances).</summary>
        public string DetailText6
        {
            get
            {
                // Lookup identical to DetailText1.
                DispatcherOperationCallback del = delegate (object v)
                {
                    if (IsDataBacked)
                    {
                        if ((_boundEntity == null))
                        {
                            GarreLix.FileSystem.UI.FileSystemVShellDB.ColumnCatalog2.FolderContext context = ParentFolderContext;
                            GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord20 entity = (context == null) ? null : context.LoadFileEntity(_cachedFileId);
                            if ((entity != null))
                            {
                                Entity = entity;
                            }
                        }
                        if ((_boundEntity != null))
                        {
                            return _boundEntity.DetailText6;
                        }
                    }
                    return ((string)(GetValue(DetailText6Property)));
                };
                if ((this.Dispatcher.CheckAccess() == false))
                {
                    return ((string)(this.Dispatcher.Invoke(del, System.Windows.Threading.DispatcherPriority.Background, new object[] {
                                        null})));
                }
                else
                {
                    return ((string)(del(null)));
                }
            }
            set
            {
                // Conditional write-through for DetailText6. From another thread, the caller
                // blocks until the write is done.
                SendOrPostCallback del = delegate (object v)
                {
                    if (_boundEntity.DetailText6 != value)
                    {
                        _boundEntity.DetailText6 = value;
                        IsModified = true;
                        AnyModified = true;
                    }
                };
                if ((this.Dispatcher.CheckAccess() == false))
                {
                    this.Dispatcher.Invoke(del, System.Windows.Threading.DispatcherPriority.Background, new object[] {
                                value});
                }
                else
                {
                    del(value);
                }
            }
        }
        
        /// <summary>See <see cref="P:GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord20.DetailText7"/>.
        ///            Issues a read request for the property if backing entity is null (such as could be the case in
        ///            auto-generated view model instances).</summary>
        public string DetailText7
        {
            get
            {
                // Lookup identical to DetailText1.
                DispatcherOperationCallback del = delegate (object v)
                {
                    if (IsDataBacked)
                    {
                        if ((_boundEntity == null))
                        {
                            GarreLix.FileSystem.UI.FileSystemVShellDB.ColumnCatalog2.FolderContext context = ParentFolderContext;
                            GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord20 entity = (context == null) ? null : context.LoadFileEntity(_cachedFileId);
                            if ((entity != null))
                            {
                                Entity = entity;
                            }
                        }
                        if ((_boundEntity != null))
                        {
                            return _boundEntity.DetailText7;
                        }
                    }
                    return ((string)(GetValue(DetailText7Property)));
                };
                if ((this.Dispatcher.CheckAccess() == false))
                {
                    return ((string)(this.Dispatcher.Invoke(del, System.Windows.Threading.DispatcherPriority.Background, new object[] {
                                        null})));
                }
                else
                {
                    return ((string)(del(null)));
                }
            }
            set
            {
                // Conditional write-through for DetailText7.
                SendOrPostCallback del = delegate (object v)
                {
                    if (_boundEntity.DetailText7 != value)
                    {
                        _boundEntity.DetailText7 = value;
                        IsModified = true;
                        AnyModified = true;
                    }
                };
                if ((this.Dispatcher.CheckAccess() == false))
                {
                    this.Dispatcher.Invoke(del, System.Windows.Threading.DispatcherPriority.Background, new object[] {
                                value});
                }
                else
                {
                    del(value);
                }
            }
        }
        
        /// <summary>See <see cref="P:GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord20.DetailText8"/>.
        ///            Issues a read request for the property if backing entity is null (such as could be the case in
        ///            auto-generated view model instances).</summary>
        public string DetailText8
        {
            get
            {
                // Lookup identical to DetailText1.
                DispatcherOperationCallback del = delegate (object v)
                {
                    if (IsDataBacked)
                    {
                        if ((_boundEntity == null))
                        {
                            GarreLix.FileSystem.UI.FileSystemVShellDB.ColumnCatalog2.FolderContext context = ParentFolderContext;
                            GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord20 entity = (context == null) ? null : context.LoadFileEntity(_cachedFileId);
                            if ((entity != null))
                            {
                                Entity = entity;
                            }
                        }
                        if ((_boundEntity != null))
                        {
                            return _boundEntity.DetailText8;
                        }
                    }
                    return ((string)(GetValue(DetailText8Property)));
                };
                if ((this.Dispatcher.CheckAccess() == false))
                {
                    return ((string)(this.Dispatcher.Invoke(del, System.Windows.Threading.DispatcherPriority.Background, new object[] {
                                        null})));
                }
                else
                {
                    return ((string)(del(null)));
                }
            }
            set
            {
                // Conditional write-through for DetailText8.
                SendOrPostCallback del = delegate (object v)
                {
                    if (_boundEntity.DetailText8 != value)
                    {
                        _boundEntity.DetailText8 = value;
                        IsModified = true;
                        AnyModified = true;
                    }
                };
                if ((this.Dispatcher.CheckAccess() == false))
                {
                    this.Dispatcher.Invoke(del, System.Windows.Threading.DispatcherPriority.Background, new object[] {
                                value});
                }
                else
                {
                    del(value);
                }
            }
        }
        
        /// <summary>See <see cref="P:GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord20.DetailText9"/>.
        ///            Issues a read request for the property if backing entity is null (such as could be the case in
        ///            auto-generated view model instances).</summary>
        public string DetailText9
        {
            get
            {
                // Lookup identical to DetailText1.
                DispatcherOperationCallback del = delegate (object v)
                {
                    if (IsDataBacked)
                    {
                        if ((_boundEntity == null))
                        {
                            GarreLix.FileSystem.UI.FileSystemVShellDB.ColumnCatalog2.FolderContext context = ParentFolderContext;
                            GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord20 entity = (context == null) ? null : context.LoadFileEntity(_cachedFileId);
                            if ((entity != null))
                            {
                                Entity = entity;
                            }
                        }
                        if ((_boundEntity != null))
                        {
                            return _boundEntity.DetailText9;
                        }
                    }
                    return ((string)(GetValue(DetailText9Property)));
                };
                if ((this.Dispatcher.CheckAccess() == false))
                {
                    return ((string)(this.Dispatcher.Invoke(del, System.Windows.Threading.DispatcherPriority.Background, new object[] {
                                        null})));
                }
                else
                {
                    return ((string)(del(null)));
                }
            }
            set
            {
                // Conditional write-through for DetailText9, the last of the nine editable texts.
                SendOrPostCallback del = delegate (object v)
                {
                    if (_boundEntity.DetailText9 != value)
                    {
                        _boundEntity.DetailText9 = value;
                        IsModified = true;
                        AnyModified = true;
                    }
                };
                if ((this.Dispatcher.CheckAccess() == false))
                {
                    this.Dispatcher.Invoke(del, System.Windows.Threading.DispatcherPriority.Background, new object[] {
                                value});
                }
                else
                {
                    del(value);
                }
            }
        }
        
        /// <summary>
        /// A plain dependency property with default ContentMode.Normal. It is not tied to the
        /// record and is used only through ViewMode.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ViewModeProperty = System.Windows.DependencyProperty.Register("ViewMode", typeof(ContentMode), typeof(FileEntryViewModel4), new System.Windows.UIPropertyMetadata(ContentMode.Normal));        

        /// <summary>
        /// A read-only registration. Only code holding this key could set the value, and nothing
        /// here does, so Identifier returns the default given in this metadata.
        /// </summary>
        protected static readonly System.Windows.DependencyPropertyKey IdentifierProperty = System.Windows.DependencyProperty.RegisterReadOnly("Identifier", typeof(string), typeof(FileEntryViewModel4), new System.Windows.UIPropertyMetadata("FileImageExif"));        
        /// <summary> Tracks whether there're any UNSAVED pending changes across all instances.</summary>
        public static bool AnyModified = false;        
        
        /// <summary>
        /// FileId has no change callback, so edits to this dependency property never reach the
        /// record. It is written only from the record, by BindEntity and DispatchPropertyChanged.
        /// </summary>
        public static readonly System.Windows.DependencyProperty FileIdProperty = System.Windows.DependencyProperty.Register("FileId", typeof(string), typeof(FileEntryViewModel4), new System.Windows.UIPropertyMetadata(null));        
        /// <summary>
        /// The change callback is the path from a binding into the record. It marks the record
        /// deferred, writes the new value through the DetailText1 setter, and then clears the flag.
        /// OnEntityPropertyChanged therefore only forwards the record's resulting event and does
        /// not copy it back. With no record, even after a reload attempt, the edit stays only in
        /// this dependency property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty DetailText1Property = System.Windows.DependencyProperty.Register("DetailText1", typeof(string), typeof(FileEntryViewModel4), new System.Windows.UIPropertyMetadata(null, delegate (System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e)
                {
                    FileEntryViewModel4 viewModel = (obj as FileEntryViewModel4);
                    // Reading Entity here can reload a record from ParentFolderContext when none
                    // is bound and no clear is running. During BindEntity's clear, it returns null
                    // and the callback stops.
                    if ((viewModel.Entity == null))
                    {
                        return;
                    }
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(viewModel.Entity)).IsDeferred = true;
                    viewModel.DetailText1 = ((string)(e.NewValue));
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(viewModel.Entity)).IsDeferred = false;
                }));        
        /// <summary>
        /// Same deferred write-through as DetailText1Property, applied to DetailText2.
        /// </summary>
        public static readonly System.Windows.DependencyProperty DetailText2Property = System.Windows.DependencyProperty.Register("DetailText2", typeof(string), typeof(FileEntryViewModel4), new System.Windows.UIPropertyMetadata(null, delegate (System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e)
                {
                    FileEntryViewModel4 viewModel = (obj as FileEntryViewModel4);
                    if ((viewModel.Entity == null))
                    {
                        return;
                    }
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(viewModel.Entity)).IsDeferred = true;
                    viewModel.DetailText2 = ((string)(e.NewValue));
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(viewModel.Entity)).IsDeferred = false;
                }));        
        /// <summary>
        /// Same deferred write-through as DetailText1Property, applied to DetailText3.
        /// </summary>
        public static readonly System.Windows.DependencyProperty DetailText3Property = System.Windows.DependencyProperty.Register("DetailText3", typeof(string), typeof(FileEntryViewModel4), new System.Windows.UIPropertyMetadata(null, delegate (System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e)
                {
                    FileEntryViewModel4 viewModel = (obj as FileEntryViewModel4);
                    if ((viewModel.Entity == null))
                    {
                        return;
                    }
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(viewModel.Entity)).IsDeferred = true;
                    viewModel.DetailText3 = ((string)(e.NewValue));
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(viewModel.Entity)).IsDeferred = false;
                }));        
        /// <summary>
        /// Same deferred write-through as DetailText1Property, applied to DetailText4.
        /// </summary>
        public static readonly System.Windows.DependencyProperty DetailText4Property = System.Windows.DependencyProperty.Register("DetailText4", typeof(string), typeof(FileEntryViewModel4), new System.Windows.UIPropertyMetadata(null, delegate (System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e)
                {
                    FileEntryViewModel4 viewModel = (obj as FileEntryViewModel4);
                    if ((viewModel.Entity == null))
                    {
                        return;
                    }
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(viewModel.Entity)).IsDeferred = true;
                    viewModel.DetailText4 = ((string)(e.NewValue));
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(viewModel.Entity)).IsDeferred = false;
                }));        
        /// <summary>
        /// Same deferred write-through as DetailText1Property, applied to DetailText5.
        /// </summary>
        public static readonly System.Windows.DependencyProperty DetailText5Property = System.Windows.DependencyProperty.Register("DetailText5", typeof(string), typeof(FileEntryViewModel4), new System.Windows.UIPropertyMetadata(null, delegate (System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e)
                {
                    FileEntryViewModel4 viewModel = (obj as FileEntryViewModel4);
                    if ((viewModel.Entity == null))
                    {
                        return;
                    }
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(viewModel.Entity)).IsDeferred = true;
                    viewModel.DetailText5 = ((string)(e.NewValue));
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(viewModel.Entity)).IsDeferred = false;
                }));        
        /// <summary>
        /// Same deferred write-through as DetailText1Property, applied to DetailText6.
        /// </summary>
        public static readonly System.Windows.DependencyProperty DetailText6Property = System.Windows.DependencyProperty.Register("DetailText6", typeof(string), typeof(FileEntryViewModel4), new System.Windows.UIPropertyMetadata(null, delegate (System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e)
                {
                    FileEntryViewModel4 viewModel = (obj as FileEntryViewModel4);
                    if ((viewModel.Entity == null))
                    {
                        return;
                    }
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(viewModel.Entity)).IsDeferred = true;
                    viewModel.DetailText6 = ((string)(e.NewValue));
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(viewModel.Entity)).IsDeferred = false;
                }));        
        /// <summary>
        /// Same deferred write-through as DetailText1Property, applied to DetailText7.
        /// </summary>
        public static readonly System.Windows.DependencyProperty DetailText7Property = System.Windows.DependencyProperty.Register("DetailText7", typeof(string), typeof(FileEntryViewModel4), new System.Windows.UIPropertyMetadata(null, delegate (System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e)
                {
                    FileEntryViewModel4 viewModel = (obj as FileEntryViewModel4);
                    if ((viewModel.Entity == null))
                    {
                        return;
                    }
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(viewModel.Entity)).IsDeferred = true;
                    viewModel.DetailText7 = ((string)(e.NewValue));
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(viewModel.Entity)).IsDeferred = false;
                }));        
        /// <summary>
        /// Same deferred write-through as DetailText1Property, applied to DetailText8.
        /// </summary>
        public static readonly System.Windows.DependencyProperty DetailText8Property = System.Windows.DependencyProperty.Register("DetailText8", typeof(string), typeof(FileEntryViewModel4), new System.Windows.UIPropertyMetadata(null, delegate (System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e)
                {
                    FileEntryViewModel4 viewModel = (obj as FileEntryViewModel4);
                    if ((viewModel.Entity == null))
                    {
                        return;
                    }
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(viewModel.Entity)).IsDeferred = true;
                    viewModel.DetailText8 = ((string)(e.NewValue));
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(viewModel.Entity)).IsDeferred = false;
                }));        
        /// <summary>
        /// Same deferred write-through as DetailText1Property, applied to DetailText9.
        /// </summary>
        public static readonly System.Windows.DependencyProperty DetailText9Property = System.Windows.DependencyProperty.Register("DetailText9", typeof(string), typeof(FileEntryViewModel4), new System.Windows.UIPropertyMetadata(null, delegate (System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e)
                {
                    FileEntryViewModel4 viewModel = (obj as FileEntryViewModel4);
                    if ((viewModel.Entity == null))
                    {
                        return;
                    }
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(viewModel.Entity)).IsDeferred = true;
                    viewModel.DetailText9 = ((string)(e.NewValue));
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(viewModel.Entity)).IsDeferred = false;
                }));

        /// <summary>Name of the entity type the view model shadows.</summary>
        public string Identifier
        {
            get
            {
                // A read-only registration is read through the key's DependencyProperty.
                return ((string)(GetValue(IdentifierProperty.DependencyProperty)));
            }
        }

        /// <summary>Additional user data or payload. Untracked by the viewmodel generator.</summary>
        public System.Collections.Generic.List<System.WeakReference> Observers
        {
            get
            {
                // Returns the single list created with the instance. The setter ignores its value,
                // so callers add to or remove from this list and cannot replace it.
                return _observers;
            }
                set
            {
            }
        }

        /// <summary>
        /// Holds WeakReference entries, so the objects listed can still be collected. Each entry's
        /// Target can turn null.
        /// </summary>
        System.Collections.Generic.List<System.WeakReference> _observers = new System.Collections.Generic.List<System.WeakReference>();		
        
        /// <summary>Backing entity.</summary>
        public GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase Record
        {
            get
            {
                // The same object as Entity, including its lazy reload, exposed as RecordBase.
                return Entity;
            }
        }
        
        /// <summary>
        /// Weak, so this view model does not keep its folder context alive. Once the context is
        /// collected, ParentFolderContext returns null and the lazy reloads stop finding records.
        /// </summary>
        System.WeakReference _parentFolderContextRef = null;

        public GarreLix.FileSystem.UI.FileSystemVShellDB.ColumnCatalog2.FolderContext ParentFolderContext
        {
            get
            {
                return _parentFolderContextRef == null ? null : _parentFolderContextRef.Target as GarreLix.FileSystem.UI.FileSystemVShellDB.ColumnCatalog2.FolderContext;
            }
            set
            {
                // Each assignment replaces the reference. Assigning null stores a WeakReference
                // whose Target is null, and the getter reports that as null.
                _parentFolderContextRef = new System.WeakReference(value);
            }
        }

        public override System.String ToString()
        {
            // The FileID label is used wherever the object is shown as plain text.
            return DisplayName;
        }
        
        public System.String DisplayName
        {
            get
            {
                return this.FormatDisplayName(true);
            }
        }

        private System.String FormatDisplayName(System.Boolean full)
        {
            // FileId is read through its getter, which may reload the record. A null id becomes
            // empty and surrounding whitespace is trimmed, so " 12 " gives "FileID = 12" and null
            // gives "FileID = ".
            return string.Format("FileID = {0}", (this.FileId ?? string.Empty).Trim());
        }

        public bool IsHidden
        {
            get
            {
                // Constant false for every instance.
                return false;
            }
        }

        public GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument Document
        {
            get
            {
                // Null when no page has been assigned, otherwise the assigned page's State.
                return Page == null ? null : Page.State;
            }
        }
        
        public GarreLix.FileSystem.UI.FileSystemVShellDB.SortableItemList8 Page
        {
            get
            {
                return _page;
            }
            set
            {
                _page = value;
            }
        }
        
        GarreLix.FileSystem.UI.FileSystemVShellDB.SortableItemList8 _page = null;
        
        /// <summary>an arbitrary payload property associated with the view-model instance.</summary>
        public System.Object Tag = null;
        
        /// <summary>
        /// Stored only in ViewModeProperty and never copied to the record.
        /// </summary>
        public ContentMode ViewMode
        {
            get
            {
                return ((ContentMode)(GetValue(ViewModeProperty)));
            }
            set
            {
                SetValue(ViewModeProperty, value);
            }
        }
        
        /// <summary>Gets a value indicating whether the backing entity of the view model instance
        ///            is not persisted.</summary>
        public bool IsExpanded
        {
            get
            {
                // Constant false for every instance.
                return false;
            }
        }

        /// <summary>For view model instances spawned as a result of reference properties, adjusts the backing entity 
        ///            to update itself.</summary>
        public void SyncFileIdToEntity()
        {
            // Copies the FileId getter's result into the record. When data-backed and bound, that
            // getter returns the record's own FileId, so the record is set to the value it already
            // has. When not data-backed, as after Create(false), the dependency property's FileId
            // is written into the record.
            _boundEntity.FileId = FileId;
        }		
        
        /// <summary>Property to track pending changes.</summary>
        public bool IsModified
        {
            get
            {
                return _isModified;
            }
			set
			{
				// Clearing IsModified leaves the shared AnyModified untouched.
				_isModified = value;
				if (value) AnyModified = true; // remember there're unsaved changes
			}
        }

        bool _isModified = false;
		
        /// <summary>Property to track changes without causing precedence effects.</summary>
        public bool IsAvailable
        {
            get
            {
                // Forwards to the record. With no record bound, the getter reports true and the
                // setter drops the value. Reading Entity here may reload the record first.
                return Entity != null ? Entity.IsAvailable : true;
            }
            set
            {
                if (Entity != null) Entity.IsAvailable = value;
            }
        }

        /// <summary>Property to track changes without causing precedence effects.</summary>
        public bool IsDataBacked
        {
            get
            {
                // Chooses the path taken by the property getters. True sends them to the record,
                // reloading it if needed. False sends them to the dependency property values.
                return Entity != null ? Entity.IsDataBacked : true;
            }
            set
            {
                if (Entity != null) Entity.IsDataBacked = value;
            }
        }

        /// <summary>Track whether the backing shadow has invalidated its data.</summary>
        public bool IsChecked
        {
            get
            {
                // Kept only in IsCheckedProperty, default false. The record is not involved.
                return ((bool)(GetValue(IsCheckedProperty)));
            }
            set
            {
                SetValue(IsCheckedProperty, value);
            }
        }
        
        public static readonly System.Windows.DependencyProperty IsCheckedProperty = System.Windows.DependencyProperty.Register("IsChecked", typeof(bool), typeof(FileEntryViewModel4), new System.Windows.UIPropertyMetadata(false));		
        
        /// <summary>Track whether this entity has a valid backing shadow.</summary>
        public bool IsRefreshRequired
        {
            get
			{
                // Reads the record's flag, not the dependency property. The setter updates both,
                // so bindings to IsRefreshRequiredProperty follow the record's flag.
                return _boundEntity.IsRefreshRequired;
            }
            set
            {
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)_boundEntity).IsRefreshRequired = value;
                SetValue(IsRefreshRequiredProperty, value);
            }
        }

        public static readonly System.Windows.DependencyProperty IsRefreshRequiredProperty = System.Windows.DependencyProperty.Register("IsRefreshRequired", typeof(bool), typeof(FileEntryViewModel4), new System.Windows.UIPropertyMetadata(false));
        
        public GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemViewModel FolderNode
        {
            get
            {
                // The cached node is reused until the record in its DataContext is flagged
                // IsRefreshRequired. When that flag is set, or no node is cached, a fresh node is
                // loaded by FileId from FileSystemSyncView.ShareSink and cached. Commit flags this
                // view model's own record, not the node's.
                if (((_folderNode != null) && !((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(_folderNode.DataContext)).IsRefreshRequired))
                {
                    return _folderNode;
                }
                else
                {
					_folderNode = FileSystemSyncView.ShareSink.LoadFolder(FileId);
					return _folderNode;
                }
            }
            set
            {
				// Before FileSystemSyncView is initialized, the node's DataContext is also stored
				// on the record as a FileEntry8, or null if it is another type. After that, only
				// the local cache changes.
				if (FileSystemSyncView.IsInitialized==false)((Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ItemRecord)).FolderNode = value.DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8;
                _folderNode = value;
            }
        }
        
        FileItemViewModel _folderNode = null;

        public IDocumentEntity[] Children
        {
            get
            {
				// The folder node comes first, and any ExtraChildren are merged with Union, which
				// drops duplicates by default equality.
				if (ExtraChildren == null || ExtraChildren.Length == 0)
				{
					// A new array on each read. FolderNode is evaluated each time, so it may load
					// a fresh node.
					return new IDocumentEntity[] { FolderNode };
				}
				else
				{
					return new IDocumentEntity[] { FolderNode }.Union(ExtraChildren).ToArray();
				}
            }
        }

        public void Save(RecordKind[] kinds = null)
        {
        }

        public void Discard()
        {
        }

        public void Commit()
        {
            // Flags the bound record as needing a refresh.
            Entity.IsRefreshRequired = true;
        }

        /// <summary> related objects housekeeping. </summary>
        protected IDocumentEntity[] ExtraChildren
        {
            get
            {
                // Null, so Children returns only the folder node.
                return null;
            }
        }

        /// <summary>Gets a value indicating whether the instance has relations.</summary>
        public bool IsReadOnly2
        {
            get
            {
                // Constant false for every instance.
                return false;
            }
        }

        /// <summary>Gets all relations of an view-model instance.</summary>
        public IDocumentEntity[] Siblings
        {
            get
            {
                // A new empty array on each read.
                return new IDocumentEntity[]{};
            }
        }
		
		/// <summary>References SP generator instances</summary>
		PageHost[] _filters = null;

		public PageHost[] Filters
		{
			get
			{
				// Created lazily as an empty array and reused on later reads.
				if (_filters == null)
				{
					_filters = new PageHost[]{};
				}
				return _filters;
			}
			set
			{
				// Only null is taken: it drops the array, and the next read creates a new empty
				// one. Any other value is ignored.
				if (value == null) _filters = null;
			}
		}

		public IDocumentEntity[] Select(PageHost view, System.String argument, System.Boolean Refresh)
		{
			// Returns a new empty array for any arguments.
			return new IDocumentEntity[]{};
		}

		public System.IAsyncResult BeginSelect(PageHost view, System.String argument, System.Boolean Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, System.Object state)
		{
			// Returns null as the IAsyncResult.
			return null;
		}

        public IDocumentEntity[] Collect(PageHost view, System.String argument, System.Boolean Refresh)
        {
            // Returns a new empty array for any arguments.
            return new IDocumentEntity[]{};
        }

        public IPageSource[] Search(PageHost view, System.String argument, System.Boolean Refresh)
        {
            // Returns a new empty array of page sources for any arguments.
            return new IPageSource[]{};
        }

		public System.IAsyncResult BeginSearch(PageHost view, System.String argument, System.Boolean Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, System.Object state)
		{
			// Returns null as the IAsyncResult.
			return null;
		}

        public IPageSource[] Lookup(PageHost view, System.String argument, System.Boolean Refresh)
        {
            // Returns a new empty array for any arguments.
            return new IPageSource[]{};
        }

        public IPageSource[] Resolve(PageHost view, System.String argument, System.Boolean Refresh)
        {
            // Returns a new empty array for any arguments.
            return new IPageSource[]{};
        }

		public System.IAsyncResult BeginResolve(PageHost view, System.String argument, System.Boolean Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, System.Object state)
		{
			// Returns null as the IAsyncResult.
			return null;
		}

        public IPageSource[] Find(PageHost view, System.String argument, System.Boolean Refresh)
        {
            // Returns a new empty array for any arguments.
            return new IPageSource[]{};
        }

        public IPageSource[] FindByName(System.String argument)
        {
            // Returns a new empty array for any name.
            return new IPageSource[]{};
        }

        public IPageSource[] FindByPath(System.String argument)
        {
            // Returns a new empty array for any path.
            return new IPageSource[]{};
        }
    }
}
