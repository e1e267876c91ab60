/*
 * Wraps a FileEntry15 record as a WPF dependency object so that nine string settings can be bound
 * in the UI and kept in step with the record in both directions. Assigning DataContext subscribes
 * to the record's change events and copies its values into the dependency properties. A missing
 * record is loaded lazily through EntityLoader when DataContext or an editable setting is first
 * read. Edits arriving through the dependency properties reach the record through the CLR setters,
 * with the record's IsDeferred flag raised so that the resulting change notice is only re-raised,
 * not written back. Changes raised by the record are copied into the dependency properties, and
 * the setting accessors and this copying run on the Dispatcher thread through a blocking Invoke.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Linq.Expressions;
    using System.ComponentModel;
    using System.Threading;
    using System.Windows;
    using System.Windows.Threading;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;


	/// <summary>
	/// Overrides both notification events, so listeners subscribe to this item's own
	/// PropertyChanging and PropertyChanged rather than the base's. Record changes are re-raised
	/// through PropertyChanged with the record, not this item, as sender.
	/// </summary>
	public class ExecutableItem : EncryptedItem, IDocumentEntity, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
	{
        public override string DisplayName { get { return GetDisplayName(true); } }
        private string GetDisplayName(bool @value) { return base.DisplayName; }

        public FileExif page { get { return pageValue; } set { pageValue = value; } }
        private FileExif pageValue = null;
        
        /// <summary>
        /// One handler instance is kept so that the -= in the DataContext setter removes exactly
        /// the delegate that the += added; a freshly built delegate would also compare equal, but
        /// keeping one avoids allocating per swap.
        /// </summary>
        private PropertyChangedEventHandler _delChanged = null;
        private FileEntry15 fileEntry = null;
        /// <summary>
        /// True while a record is being detached. The DataContext getter checks it so that reads
        /// made during clearing return null instead of loading the record again.
        /// </summary>
        private bool isClearing = false;
        /// <summary>
        /// Key handed to EntityLoader.Load whenever DataContext or an editable setting is read with
        /// no record attached.
        /// </summary>
        private string entityKey = null;

        /// <summary>
        /// A single shared instance, because RaisePropertyChanging always reports the same empty
        /// property name and carries no per-call data.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingArgs = new PropertyChangingEventArgs(string.Empty);

        #region Constructors
        /// <summary>
        /// Builds the record-change handler. Every other constructor must chain here first, because
        /// the DataContext setter subscribes _delChanged and would otherwise add a null handler.
        /// </summary>
        public ExecutableItem()
        {
            _delChanged = new PropertyChangedEventHandler(BaseEntity_PropertyChanged);
        }

        /// <summary>
        /// The ": this()" chain runs before the body, so _delChanged already exists when the
        /// DataContext assignment subscribes it and calls OnEntityChanged. Passing something other
        /// than a FileEntry15 leaves the item detached.
        /// </summary>
        public ExecutableItem(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entity)
            : this()
        {
            DataContext = entity;
        }
        
        #endregion Constructors

        #region Public Properties
        public override GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry DataContext 
        {
            // Lazy load: with no record and no clear in progress, asks EntityLoader for the record
            // under entityKey and attaches it through the setter, so subscription and the copy
            // into the dependency properties happen on first read. If there is no loader or
            // nothing is found, null is returned and the next read tries again.
            get 
            {
                if ((fileEntry == null) && (!isClearing))
                {
                    GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry loaded = EntityLoader?.Load(entityKey);
                    if (loaded != null)
                    { DataContext = loaded; }
                }
                
                return fileEntry;
            }
            set
            {
                // Reassigning the same record, or null when already detached, is a no-op, so no
                // duplicate subscription and no second copy into the dependency properties.
                if (value == fileEntry) return;
                // Unsubscribe from the old record before switching, so a detached record can no
                // longer push its changes into this item.
                if (fileEntry != null) fileEntry.PropertyChanged -= _delChanged;
                // Only a FileEntry15 is attached. Any other IFileEntry, like null, takes the
                // clearing branch and leaves fileEntry null.
                if (value is FileEntry15)
                {
                    fileEntry = (value as FileEntry15);
                    if (fileEntry != null) fileEntry.PropertyChanged += _delChanged;
                    OnEntityChanged(fileEntry);
                }           
                else
                {
                    fileEntry = null;
                    // The flag brackets OnEntityChanged(null). The dependency-property callbacks
                    // fired while clearing read DataContext, and without it the getter would
                    // reload a record in the middle of the detach.
                    isClearing = true;
                    OnEntityChanged(null);
                    isClearing = false;
                }
            }
        }
        
        /// <summary>
        /// Copies the record's nine settings into the dependency properties, or clears them when no
        /// record is attached, always on the UI thread. It then resets the initializing flag; the
        /// shared IsDirty2 is left as it was.
        /// </summary>
        protected override void OnEntityChanged(IFileEntry entity)
        {
            base.OnEntityChanged(entity);
            if (fileEntry != null)
            {
                SendOrPostCallback apply = delegate(object v) 
                {
                    SetValue(SettingOneProperty, fileEntry.SettingOne);
                    SetValue(SettingTwoProperty, fileEntry.SettingTwo);
                    SetValue(SettingThreeProperty, fileEntry.SettingThree);
                    SetValue(SettingFourProperty, fileEntry.SettingFour);
                    SetValue(SettingFiveProperty, fileEntry.SettingFive);
                    SetValue(SettingSixProperty, fileEntry.SettingSix);
                    SetValue(SettingSevenProperty, fileEntry.SettingSeven);
                    SetValue(SettingEightProperty, fileEntry.SettingEight);
                    SetValue(SettingNineProperty, fileEntry.SettingNine);
                };
                // From a background thread, Invoke blocks until the copy has run on the UI thread.
                // The one-element array passes a single null argument for the unused delegate
                // parameter. On the UI thread the delegate runs directly.
                if (!Dispatcher.CheckAccess())
                    Dispatcher.Invoke(apply, DispatcherPriority.Background, new object[1]);
                else
                    apply(null);
            }
            else
            {
                SendOrPostCallback clear = delegate(object v)
                {
                    // ClearValue fires each dependency property's callback. With isClearing set,
                    // their DataContext read returns null without loading, so each callback
                    // returns before it reaches a record.
                    isClearing = true;
                    ClearValue(SettingOneProperty);
                    ClearValue(SettingTwoProperty);
                    ClearValue(SettingThreeProperty);
                    ClearValue(SettingFourProperty);
                    ClearValue(SettingFiveProperty);
                    ClearValue(SettingSixProperty);
                    ClearValue(SettingSevenProperty);
                    ClearValue(SettingEightProperty);
                    ClearValue(SettingNineProperty);
                    isClearing = false;
                };
                if (!Dispatcher.CheckAccess())
                    Dispatcher.Invoke(clear, DispatcherPriority.Background, new object[1]);
                else
                    clear(null);
            }
            // This runs after the values are applied, because Invoke waits for the UI thread. The
            // SetValue calls above reach the setters, but a value equal to the record's changes
            // nothing there. This line then marks a freshly attached or cleared item as having no
            // unsaved edits. The shared IsDirty2 is left as is because other items may have
            // raised it.
            IsInitializing = false;
        }
        #endregion Public Properties
        
        #region Event Handling
        public override event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
        public override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Always reports an empty property name rather than naming the property about to change.
        /// </summary>
        protected override void RaisePropertyChanging()
        {
            if (PropertyChanging != null)
                PropertyChanging(this, emptyChangingArgs);
        }

        /// <summary>
        /// A new event-args object is allocated per call, because it carries the property name.
        /// </summary>
        protected override void RaisePropertyChanged(string propertyname)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyname));
        }

        /// <summary>
        /// Handler subscribed to the attached record through _delChanged. The sender is read as a
        /// RecordBase, so it must be the attached FileEntry15 record.
        /// </summary>
        private void BaseEntity_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IFileEntry entry = sender as IFileEntry;
            // IsDeferred is set only by the dependency-property callbacks around their own writes.
            // The change came from this item's UI side, so it is only re-raised and not copied
            // back into the dependency properties, which would loop.
            if (((RecordBase)entry).IsDeferred)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(sender, e);
                }
                return;
            }
            // Base handling runs first, then this override, which syncs the nine settings and
            // re-raises PropertyChanged.
            base.ForwardPropertyChanged(entry, e);
            this.ForwardPropertyChanged(entry, e);
        }

        /// <summary>
        /// On the UI thread, copies the named setting from the attached record into its dependency
        /// property if they differ, then re-raises the event with the record as sender. Example:
        /// the record's SettingThree goes from "a" to "b". The property still holds "a", so
        /// SetValue stores "b". Its callback calls the SettingThree setter, which finds the record
        /// already "b" and writes nothing, so no dirty flag is raised.
        /// </summary>
        protected override void ForwardPropertyChanged(IFileEntry item, PropertyChangedEventArgs e)
        {
            SendOrPostCallback relay = delegate(object v)
            {
                switch(e.PropertyName)
                {
                    case "SettingOne":
                    {
                        // String != compares contents and treats two nulls as equal, so SetValue
                        // is skipped when nothing differs and no callback round trip starts.
                        if ((string)GetValue(ExecutableItem.SettingOneProperty) != fileEntry.SettingOne)
                        {
                            SetValue(ExecutableItem.SettingOneProperty, fileEntry.SettingOne);
                        }
                    }
                    break;
                    case "SettingTwo":
                    {
                        if ((string)GetValue(ExecutableItem.SettingTwoProperty) != fileEntry.SettingTwo)
                        {
                            SetValue(ExecutableItem.SettingTwoProperty, fileEntry.SettingTwo);
                        }
                    }
                    break;
                    case "SettingThree":
                    {
                        if ((string)GetValue(ExecutableItem.SettingThreeProperty) != fileEntry.SettingThree)
                        {
                            SetValue(ExecutableItem.SettingThreeProperty, fileEntry.SettingThree);
                        }
                    }
                    break;
                    case "SettingFour":
                    {
                        if ((string)GetValue(ExecutableItem.SettingFourProperty) != fileEntry.SettingFour)
                        {
                            SetValue(ExecutableItem.SettingFourProperty, fileEntry.SettingFour);
                        }
                    }
                    break;
                    case "SettingFive":
                    {
                        if ((string)GetValue(ExecutableItem.SettingFiveProperty) != fileEntry.SettingFive)
                        {
                            SetValue(ExecutableItem.SettingFiveProperty, fileEntry.SettingFive);
                        }
                    }
                    break;
                    case "SettingSix":
                    {
                        if ((string)GetValue(ExecutableItem.SettingSixProperty) != fileEntry.SettingSix)
                        {
                            SetValue(ExecutableItem.SettingSixProperty, fileEntry.SettingSix);
                        }
                    }
                    break;
                    case "SettingSeven":
                    {
                        if ((string)GetValue(ExecutableItem.SettingSevenProperty) != fileEntry.SettingSeven)
                        {
                            SetValue(ExecutableItem.SettingSevenProperty, fileEntry.SettingSeven);
                        }
                    }
                    break;
                    case "SettingEight":
                    {
                        if ((string)GetValue(ExecutableItem.SettingEightProperty) != fileEntry.SettingEight)
                        {
                            SetValue(ExecutableItem.SettingEightProperty, fileEntry.SettingEight);
                        }
                    }
                    break;
                    case "SettingNine":
                    {
                        if ((string)GetValue(ExecutableItem.SettingNineProperty) != fileEntry.SettingNine)
                        {
                            SetValue(ExecutableItem.SettingNineProperty, fileEntry.SettingNine);
                        }
                    }
                    break;
                }
                // Raised for every property name, including names that match none of the nine
                // cases.
                if(PropertyChanged != null)
                    PropertyChanged(item, e);
            };
            // Same marshalling as OnEntityChanged: blocking Invoke from other threads, direct call
            // on the UI thread.
            if (!Dispatcher.CheckAccess())
                Dispatcher.Invoke(relay, DispatcherPriority.Background, new object[1]);
            else
                relay(null);
        }
        #endregion
        
        #region Create

        /// <summary>
        /// Shorthand for the non-scratch-pad path, which needs FileSystemSyncView to be enabled.
        /// </summary>
        public static ExecutableItem Create()
        { return Create(false); }
        /// <summary>
        /// Non-scratch-pad items get a new FileEntry15 and start hidden and not editable.
        /// Scratch-pad items start with no record, so their first DataContext read tries
        /// EntityLoader.
        /// </summary>
        public static ExecutableItem Create(bool isScratchPad)
        {
            ExecutableItem item = null;

            if (!isScratchPad)
            {
                // Without FileSystemSyncView enabled, no non-scratch-pad item is created and an
                // exception is thrown instead.
                if (!FileSystemSyncView.IsEnabled)
                    throw new Exception("");

                // The constructor attaches the new record, which runs OnEntityChanged and leaves
                // IsInitializing false.
                item = new ExecutableItem(new GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15());
                item.IsVisible = false;
                item.IsEditable = false;
            }
            else
                item = new ExecutableItem();

            if (item != null)
            {
                // Set after construction, so it overrides the false that OnEntityChanged left when
                // the constructor attached the record. Both kinds of item therefore start with
                // IsInitializing true.
                item.IsInitializing = true;
            }

            return item;
        }
        #endregion Create
        /// <summary>
        /// Both load hooks do nothing for this type, so calling them around a load has no effect
        /// here.
        /// </summary>
        public override void BeginLoad()
        { }
        public override void EndLoad()
        { }

        #region Properties

        /// <summary>
        /// CLR accessor for the first setting. It reads and writes the record on the UI thread,
        /// while the dependency property of the same name is the binding target. The other eight
        /// settings repeat this shape exactly.
        /// </summary>
        public string SettingOne
        {
            get
            {
                // Produces the result as an object so the same delegate serves both Invoke, whose
                // return is an object, and the direct call; both are cast back to string.
                DispatcherOperationCallback read = delegate(object v)
                {
                    // Only editable items read the record directly. Non-editable items, like those
                    // from Create(false), return the dependency-property copy that OnEntityChanged
                    // filled.
                    if (IsEditable)
                    { 
                        if (fileEntry == null)
                        {
                            // Same lazy load as the DataContext getter but without the isClearing
                            // check. A successful load attaches the record and copies all nine
                            // settings before the value is returned.
                            GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry loaded = EntityLoader?.Load(entityKey);
                            if (loaded != null)
                            { DataContext = loaded; }
                        }
                        if (fileEntry != null)
                            return fileEntry.SettingOne;
                    }
                    // Reached when the item is not editable or no record could be loaded, so it
                    // returns the bound value, null by default.
                    return (string)GetValue(SettingOneProperty);
                };
                // Invoke blocks until the read has run on the UI thread and hands back the
                // delegate's return value.
                if (!Dispatcher.CheckAccess())
                    return (string)Dispatcher.Invoke(read, DispatcherPriority.Background, new object[1]);
                return (string)read(null);
            }
            set
            {
                // The value is taken from the closure rather than the delegate argument, so both
                // the Invoke path and the direct call write the same value.
                SendOrPostCallback write = delegate(object v)
                {
                    // Requires an attached record: fileEntry is read directly here. A value equal
                    // to the stored one changes nothing and raises no dirty flag, which is what
                    // stops the callback round trip in ForwardPropertyChanged.
                    if (fileEntry.SettingOne != value)
                    {
                        fileEntry.SettingOne = value;
                        // A real change marks this item through IsInitializing and also sets the
                        // static FileItemView.IsDirty2, which is shared by all items and not
                        // cleared here.
                        IsInitializing = true;
                        FileItemView.IsDirty2 = true;
                    }
                };
                // Blocks until the write has run on the UI thread, so callers on other threads see
                // the record updated when the setter returns.
                if (!Dispatcher.CheckAccess())
                    Dispatcher.Invoke(write, DispatcherPriority.Background, new object[] { value });
                else
                    write(value);
            }
        }

        /// <summary>
        /// Same read and write rules as SettingOne, applied to SettingTwo and its dependency
        /// property.
        /// </summary>
        public string SettingTwo
        {
            get
            {
                DispatcherOperationCallback read = delegate(object v)
                {
                    if (IsEditable)
                    { 
                        if (fileEntry == null)
                        {
                            GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry loaded = EntityLoader?.Load(entityKey);
                            if (loaded != null)
                            { DataContext = loaded; }
                        }
                        if (fileEntry != null)
                            return fileEntry.SettingTwo;
                    }
                    return (string)GetValue(SettingTwoProperty);
                };
                if (!Dispatcher.CheckAccess())
                    return (string)Dispatcher.Invoke(read, DispatcherPriority.Background, new object[1]);
                return (string)read(null);
            }
            set
            {
                SendOrPostCallback write = delegate(object v)
                {
                    if (fileEntry.SettingTwo != value)
                    {
                        fileEntry.SettingTwo = value;
                        IsInitializing = true;
                        FileItemView.IsDirty2 = true;
                    }
                };
                if (!Dispatcher.CheckAccess())
                    Dispatcher.Invoke(write, DispatcherPriority.Background, new object[] { value });
                else
                    write(value);
            }
        }

        /// <summary>
        /// Same read and write rules as SettingOne, applied to SettingThree and its dependency
        /// property.
        /// </summary>
        public string SettingThree
        {
            get
            {
                DispatcherOperationCallback read = delegate(object v)
                {
                    if (IsEditable)
                    { 
                        if (fileEntry == null)
                        {
                            GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry loaded = EntityLoader?.Load(entityKey);
                            if (loaded != null)
                            { DataContext = loaded; }
                        }
                        if (fileEntry != null)
                            return fileEntry.SettingThree;
                    }
                    return (string)GetValue(SettingThreeProperty);
                };
                if (!Dispatcher.CheckAccess())
                    return (string)Dispatcher.Invoke(read, DispatcherPriority.Background, new object[1]);
                return (string)read(null);
            }
            set
            {
                SendOrPostCallback write = delegate(object v)
                {
                    if (fileEntry.SettingThree != value)
                    {
                        fileEntry.SettingThree = value;
                        IsInitializing = true;
                        FileItemView.IsDirty2 = true;
                    }
                };
                if (!Dispatcher.CheckAccess())
                    Dispatcher.Invoke(write, DispatcherPriority.Background, new object[] { value });
                else
                    write(value);
            }
        }

        /// <summary>
        /// Same read and write rules as SettingOne, applied to SettingFour and its dependency
        /// property.
        /// </summary>
        public string SettingFour
        {
            get
            {
                DispatcherOperationCallback read = delegate(object v)
                {
                    if (IsEditable)
                    { 
                        if (fileEntry == null)
                        {
                            GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry loaded = EntityLoader?.Load(entityKey);
                            if (loaded != null)
                            { DataContext = loaded; }
                        }
                        if (fileEntry != null)
                            return fileEntry.SettingFour;
                    }
                    return (string)GetValue(SettingFourProperty);
                };
                if (!Dispatcher.CheckAccess())
                    return (string)Dispatcher.Invoke(read, DispatcherPriority.Background, new object[1]);
                return (string)read(null);
            }
            set
            {
                SendOrPostCallback write = delegate(object v)
                {
                    if (fileEntry.SettingFour != value)
                    {
                        fileEntry.SettingFour = value;
                        IsInitializing = true;
                        FileItemView.IsDirty2 = true;
                    }
                };
                if (!Dispatcher.CheckAccess())
                    Dispatcher.Invoke(write, DispatcherPriority.Background, new object[] { value });
                else
                    write(value);
            }
        }

        /// <summary>
        /// Same read and write rules as SettingOne, applied to SettingFive and its dependency
        /// property.
        /// </summary>
        public string SettingFive
        {
            get
            {
                DispatcherOperationCallback read = delegate(object v)
                {
                    if (IsEditable)
                    { 
                        if (fileEntry == null)
                        {
                            GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry loaded = EntityLoader?.Load(entityKey);
                            if (loaded != null)
                            { DataContext = loaded; }
                        }
                        if (fileEntry != null)
                            return fileEntry.SettingFive;
                    }
                    return (string)GetValue(SettingFiveProperty);
                };
                if (!Dispatcher.CheckAccess())
                    return (string)Dispatcher.Invoke(read, DispatcherPriority.Background, new object[1]);
                return (string)read(null);
            }
            set
            {
                SendOrPostCallback write = delegate(object v)
                {
                    if (fileEntry.SettingFive != value)
                    {
                        fileEntry.SettingFive = value;
                        IsInitializing = true;
                        FileItemView.IsDirty2 = true;
                    }
                };
                if (!Dispatcher.CheckAccess())
                    Dispatcher.Invoke(write, DispatcherPriority.Background, new object[] { value });
                else
                    write(value);
            }
        }

        /// <summary>
        /// Same read and write rules as SettingOne, applied to SettingSix and its dependency
        /// property.
        /// </summary>
        public string SettingSix
        {
            get
            {
                DispatcherOperationCallback read = delegate(object v)
                {
                    if (IsEditable)
                    { 
                        if (fileEntry == null)
                        {
                            GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry loaded = EntityLoader?.Load(entityKey);
                            if (loaded != null)
                            { DataContext = loaded; }
                        }
                        if (fileEntry != null)
                            return fileEntry.SettingSix;
                    }
                    return (string)GetValue(SettingSixProperty);
                };
                if (!Dispatcher.CheckAccess())
                    return (string)Dispatcher.Invoke(read, DispatcherPriority.Background, new object[1]);
                return (string)read(null);
            }
            set
            {
                SendOrPostCallback write = delegate(object v)
                {
                    if (fileEntry.SettingSix != value)
                    {
                        fileEntry.SettingSix = value;
                        IsInitializing = true;
                        FileItemView.IsDirty2 = true;
                    }
                };
                if (!Dispatcher.CheckAccess())
                    Dispatcher.Invoke(write, DispatcherPriority.Background, new object[] { value });
                else
                    write(value);
            }
        }

        /// <summary>
        /// Same read and write rules as SettingOne, applied to SettingSeven and its dependency
        /// property.
        /// </summary>
        public string SettingSeven
        {
            get
            {
                DispatcherOperationCallback read = delegate(object v)
                {
                    if (IsEditable)
                    { 
                        if (fileEntry == null)
                        {
                            GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry loaded = EntityLoader?.Load(entityKey);
                            if (loaded != null)
                            { DataContext = loaded; }
                        }
                        if (fileEntry != null)
                            return fileEntry.SettingSeven;
                    }
                    return (string)GetValue(SettingSevenProperty);
                };
                if (!Dispatcher.CheckAccess())
                    return (string)Dispatcher.Invoke(read, DispatcherPriority.Background, new object[1]);
                return (string)read(null);
            }
            set
            {
                SendOrPostCallback write = delegate(object v)
                {
                    if (fileEntry.SettingSeven != value)
                    {
                        fileEntry.SettingSeven = value;
                        IsInitializing = true;
                        FileItemView.IsDirty2 = true;
                    }
                };
                if (!Dispatcher.CheckAccess())
                    Dispatcher.Invoke(write, DispatcherPriority.Background, new object[] { value });
                else
                    write(value);
            }
        }

        /// <summary>
        /// Same read and write rules as SettingOne, applied to SettingEight and its dependency
        /// property.
        /// </summary>
        public string SettingEight
        {
            get
            {
                DispatcherOperationCallback read = delegate(object v)
                {
                    if (IsEditable)
                    { 
                        if (fileEntry == null)
                        {
                            GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry loaded = EntityLoader?.Load(entityKey);
                            if (loaded != null)
                            { DataContext = loaded; }
                        }
                        if (fileEntry != null)
                            return fileEntry.SettingEight;
                    }
                    return (string)GetValue(SettingEightProperty);
                };
                if (!Dispatcher.CheckAccess())
                    return (string)Dispatcher.Invoke(read, DispatcherPriority.Background, new object[1]);
                return (string)read(null);
            }
            set
            {
                SendOrPostCallback write = delegate(object v)
                {
                    if (fileEntry.SettingEight != value)
                    {
                        fileEntry.SettingEight = value;
                        IsInitializing = true;
                        FileItemView.IsDirty2 = true;
                    }
                };
                if (!Dispatcher.CheckAccess())
                    Dispatcher.Invoke(write, DispatcherPriority.Background, new object[] { value });
                else
                    write(value);
            }
        }

        /// <summary>
        /// Same read and write rules as SettingOne, applied to SettingNine and its dependency
        /// property. Like the others, its setter needs an attached record.
        /// </summary>
        public string SettingNine
        {
            get
            {
                DispatcherOperationCallback read = delegate(object v)
                {
                    if (IsEditable)
                    { 
                        if (fileEntry == null)
                        {
                            GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry loaded = EntityLoader?.Load(entityKey);
                            if (loaded != null)
                            { DataContext = loaded; }
                        }
                        if (fileEntry != null)
                            return fileEntry.SettingNine;
                    }
                    return (string)GetValue(SettingNineProperty);
                };
                if (!Dispatcher.CheckAccess())
                    return (string)Dispatcher.Invoke(read, DispatcherPriority.Background, new object[1]);
                return (string)read(null);
            }
            set
            {
                SendOrPostCallback write = delegate(object v)
                {
                    if (fileEntry.SettingNine != value)
                    {
                        fileEntry.SettingNine = value;
                        IsInitializing = true;
                        FileItemView.IsDirty2 = true;
                    }
                };
                if (!Dispatcher.CheckAccess())
                    Dispatcher.Invoke(write, DispatcherPriority.Background, new object[] { value });
                else
                    write(value);
            }
        }
        #endregion Properties
        #region Dependency Properties

        /// <summary>
        /// Binding target for SettingOne, defaulting to null. Its change callback pushes UI edits
        /// into the record through the CLR setter. Example: the property changes from "a" to "x"
        /// and a record is attached. IsDeferred goes true, and the setter stores "x", sets
        /// IsInitializing and IsDirty2. If the record raises PropertyChanged for that write,
        /// BaseEntity_PropertyChanged only re-raises it. IsDeferred then goes false.
        /// </summary>
        public static readonly DependencyProperty SettingOneProperty = DependencyProperty.Register("SettingOne",
            typeof(string), typeof(ExecutableItem),
            new UIPropertyMetadata(null,
                new PropertyChangedCallback(delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
            {
                ExecutableItem o = obj as ExecutableItem;
                // Reading DataContext here may lazily load a record. It returns null while
                // clearing or when no record exists, and in that case the new value stays only in
                // the dependency property.
                if (o.DataContext == null) return;
                
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(o.DataContext)).IsDeferred = true;
                // IsDeferred brackets this assignment so that record notifications caused by it
                // are not copied back into this property. The assignment goes through the CLR
                // setter, so the record is written on the UI thread only when the value differs.
                o.SettingOne = e.NewValue as string;
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(o.DataContext)).IsDeferred = false;
            })));

        /// <summary>
        /// Binding target for SettingTwo, with the same callback rules as SettingOneProperty.
        /// </summary>
        public static readonly DependencyProperty SettingTwoProperty = DependencyProperty.Register("SettingTwo",
            typeof(string), typeof(ExecutableItem),
            new UIPropertyMetadata(null,
                new PropertyChangedCallback(delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
            {
                ExecutableItem o = obj as ExecutableItem;
                if (o.DataContext == null) return;
                
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(o.DataContext)).IsDeferred = true;
                o.SettingTwo = e.NewValue as string;
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(o.DataContext)).IsDeferred = false;
            })));

        /// <summary>
        /// Binding target for SettingThree, with the same callback rules as SettingOneProperty.
        /// </summary>
        public static readonly DependencyProperty SettingThreeProperty = DependencyProperty.Register("SettingThree",
            typeof(string), typeof(ExecutableItem),
            new UIPropertyMetadata(null,
                new PropertyChangedCallback(delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
            {
                ExecutableItem o = obj as ExecutableItem;
                if (o.DataContext == null) return;
                
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(o.DataContext)).IsDeferred = true;
                o.SettingThree = e.NewValue as string;
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(o.DataContext)).IsDeferred = false;
            })));

        /// <summary>
        /// Binding target for SettingFour, with the same callback rules as SettingOneProperty.
        /// </summary>
        public static readonly DependencyProperty SettingFourProperty = DependencyProperty.Register("SettingFour",
            typeof(string), typeof(ExecutableItem),
            new UIPropertyMetadata(null,
                new PropertyChangedCallback(delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
            {
                ExecutableItem o = obj as ExecutableItem;
                if (o.DataContext == null) return;
                
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(o.DataContext)).IsDeferred = true;
                o.SettingFour = e.NewValue as string;
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(o.DataContext)).IsDeferred = false;
            })));

        /// <summary>
        /// Binding target for SettingFive, with the same callback rules as SettingOneProperty.
        /// </summary>
        public static readonly DependencyProperty SettingFiveProperty = DependencyProperty.Register("SettingFive",
            typeof(string), typeof(ExecutableItem),
            new UIPropertyMetadata(null,
                new PropertyChangedCallback(delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
            {
                ExecutableItem o = obj as ExecutableItem;
                if (o.DataContext == null) return;
                
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(o.DataContext)).IsDeferred = true;
                o.SettingFive = e.NewValue as string;
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(o.DataContext)).IsDeferred = false;
            })));

        /// <summary>
        /// Binding target for SettingSix, with the same callback rules as SettingOneProperty.
        /// </summary>
        public static readonly DependencyProperty SettingSixProperty = DependencyProperty.Register("SettingSix",
            typeof(string), typeof(ExecutableItem),
            new UIPropertyMetadata(null,
                new PropertyChangedCallback(delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
            {
                ExecutableItem o = obj as ExecutableItem;
                if (o.DataContext == null) return;
                
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(o.DataContext)).IsDeferred = true;
                o.SettingSix = e.NewValue as string;
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(o.DataContext)).IsDeferred = false;
            })));

        /// <summary>
        /// Binding target for SettingSeven, with the same callback rules as SettingOneProperty.
        /// </summary>
        public static readonly DependencyProperty SettingSevenProperty = DependencyProperty.Register("SettingSeven",
            typeof(string), typeof(ExecutableItem),
            new UIPropertyMetadata(null,
                new PropertyChangedCallback(delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
            {
                ExecutableItem o = obj as ExecutableItem;
                if (o.DataContext == null) return;
                
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(o.DataContext)).IsDeferred = true;
                o.SettingSeven = e.NewValue as string;
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(o.DataContext)).IsDeferred = false;
            })));

        /// <summary>
        /// Binding target for SettingEight, with the same callback rules as SettingOneProperty.
        /// </summary>
        public static readonly DependencyProperty SettingEightProperty = DependencyProperty.Register("SettingEight",
            typeof(string), typeof(ExecutableItem),
            new UIPropertyMetadata(null,
                new PropertyChangedCallback(delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
            {
                ExecutableItem o = obj as ExecutableItem;
                if (o.DataContext == null) return;
                
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(o.DataContext)).IsDeferred = true;
                o.SettingEight = e.NewValue as string;
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(o.DataContext)).IsDeferred = false;
            })));

        /// <summary>
        /// Binding target for SettingNine, with the same callback rules as SettingOneProperty.
        /// OnEntityChanged and ForwardPropertyChanged also fire this callback whenever they store a
        /// different value.
        /// </summary>
        public static readonly DependencyProperty SettingNineProperty = DependencyProperty.Register("SettingNine",
            typeof(string), typeof(ExecutableItem),
            new UIPropertyMetadata(null,
                new PropertyChangedCallback(delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
            {
                ExecutableItem o = obj as ExecutableItem;
                if (o.DataContext == null) return;
                
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(o.DataContext)).IsDeferred = true;
                o.SettingNine = e.NewValue as string;
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(o.DataContext)).IsDeferred = false;
            })));
        #endregion Dependency Properties
    }
}
