/*
 * Exposes fourteen flag properties for one FileItemView item, each backed by a local dependency
 * property on this binder. While the owner's IsPinned is true, a getter reads the matching member
 * of the IFileEntry held in source instead. If source is empty at that point, the getter first
 * looks the record up in Owner.Repository by Owner.EntryId and assigns it to Owner.DataContext.
 * Every getter, setter and bulk update runs its work on this object's Dispatcher thread, calling
 * Dispatcher.Invoke synchronously when the caller is on another thread. ApplySource copies or
 * clears all flags at once and then resets Owner.IsModified. OnSourcePropertyChanged refreshes
 * only the flag named by a change notification.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	using System.Windows;
	using GarreLix.FileSystem.Data.FileSystemVShellDB;
	
	
	public partial class FileItemView : DependencyObject, IDocumentEntity, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged {
		
		public partial class ItemBinder : DependencyObject {
            /// <summary>
            /// Each flag property below uses the same pattern. The getter prefers the source entry
            /// only while the owner is pinned and falls back to the local dependency value
            /// otherwise. The setter writes only the local value and never touches source.
            /// </summary>
            public bool FlagEnabled
            {
                get
                {
                    // The work is wrapped in a callback so the same code can run inline or be
                    // handed to Dispatcher.Invoke. The argument v is ignored, and null is always
                    // passed for it.
                    var d = new System.Windows.Threading.DispatcherOperationCallback((object v) =>
                    {
                        // When the owner is not pinned, source is ignored even if it is set, so
                        // the result always comes from the local value.
                        if (Owner.IsPinned)
                        {
                            // This is a lazy lookup that happens only on reads while the owner is
                            // pinned and nothing is attached yet.
                            if (source == null)
                            {
                                // The null-conditional call makes a missing Repository give q ==
                                // null, which leaves source untouched and falls through to the
                                // local value.
                                var q = Owner.Repository?.FindRecord(Owner.EntryId);
                                if (q != null)
                                {
                                    // Reading this property can therefore change the owner's
                                    // DataContext. A getter here is not free of side effects.
                                    Owner.DataContext = q;
                                }
                            }
                            // source is tested again after the lookup, so whatever the DataContext
                            // assignment did to it is seen within this same read. If it is still
                            // null, the local value is used.
                            if (source != null)
                            {
                                return source.FlagEnabled;
                            }
                        }
                        // Returns the locally set value, or the dependency property's default when
                        // nothing was set or after ClearValue in ApplySource.
                        return GetValue(FlagEnabledProperty);
                    });
                    // CheckAccess is true only on the thread that owns this DependencyObject.
                    // GetValue and SetValue require that thread.
                    if (!Dispatcher.CheckAccess())
                    {
                        // Invoke blocks the calling thread until the callback has run at
                        // Background priority, which is below input and render work. The boxed
                        // result is then unboxed to bool.
                        return (bool)Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, d, null);
                    }
                    // Already on the owning thread, so the callback runs directly with no queuing.
                    return (bool)d(null);
                }
                set
                {
                    // Only the local value is written. While the owner is pinned and source is
                    // present, the getter keeps answering from source, so a value set here is seen
                    // only when that branch is not taken.
                    var d = new System.Threading.SendOrPostCallback(delegate(object v) { SetValue(FlagEnabledProperty, v); });
                    // A caller on another thread waits until the write has completed on the
                    // dispatcher thread before the setter returns.
                    if (!Dispatcher.CheckAccess())
                    {
                        Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, d, value);
                    }
                    else
                    {
                        d(value);
                    }
                }
            }
            
            /// <summary>
            /// Same pattern as FlagEnabled, answering from source.IsReadOnly while pinned.
            /// </summary>
            public bool IsReadOnly
            {
                get
                {
                    var d = new System.Windows.Threading.DispatcherOperationCallback((object v) =>
                    {
                        if (Owner.IsPinned)
                        {
                            if (source == null)
                            {
                                var q = Owner.Repository?.FindRecord(Owner.EntryId);
                                if (q != null)
                                {
                                    Owner.DataContext = q;
                                }
                            }
                            if (source != null)
                            {
                                return source.IsReadOnly;
                            }
                        }
                        return GetValue(IsReadOnlyProperty);
                    });
                    if (!Dispatcher.CheckAccess())
                    {
                        return (bool)Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, d, null);
                    }
                    return (bool)d(null);
                }
                set
                {
                    var d = new System.Threading.SendOrPostCallback(delegate(object v) { SetValue(IsReadOnlyProperty, v); });
                    if (!Dispatcher.CheckAccess())
                    {
                        Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, d, value);
                    }
                    else
                    {
                        d(value);
                    }
                }
            }
            
            /// <summary>
            /// Nullable flag. It otherwise follows the FlagEnabled pattern with source.IsSelected
            /// as the pinned value.
            /// </summary>
            public bool? IsSelected
            {
                get
                {
                    var d = new System.Windows.Threading.DispatcherOperationCallback((object v) =>
                    {
                        if (Owner.IsPinned)
                        {
                            if (source == null)
                            {
                                var q = Owner.Repository?.FindRecord(Owner.EntryId);
                                if (q != null)
                                {
                                    Owner.DataContext = q;
                                }
                            }
                            if (source != null)
                            {
                                return source.IsSelected;
                            }
                        }
                        return GetValue(IsSelectedProperty);
                    });
                    if (!Dispatcher.CheckAccess())
                    {
                        // The cast to bool? accepts a boxed null as null and a boxed bool as its
                        // value. For example, a boxed true from the callback becomes true.
                        return (bool?)Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, d, null);
                    }
                    return (bool?)d(null);
                }
                set
                {
                    var d = new System.Threading.SendOrPostCallback(delegate(object v) { SetValue(IsSelectedProperty, v); });
                    if (!Dispatcher.CheckAccess())
                    {
                        Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, d, value);
                    }
                    else
                    {
                        d(value);
                    }
                }
            }
            
            /// <summary>
            /// Same pinned-or-local pattern, reading source.IsExpanded.
            /// </summary>
            public bool? IsExpanded
            {
                get
                {
                    var d = new System.Windows.Threading.DispatcherOperationCallback((object v) =>
                    {
                        if (Owner.IsPinned)
                        {
                            if (source == null)
                            {
                                var q = Owner.Repository?.FindRecord(Owner.EntryId);
                                if (q != null)
                                {
                                    Owner.DataContext = q;
                                }
                            }
                            if (source != null)
                            {
                                return source.IsExpanded;
                            }
                        }
                        return GetValue(IsExpandedProperty);
                    });
                    if (!Dispatcher.CheckAccess())
                    {
                        return (bool?)Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, d, null);
                    }
                    return (bool?)d(null);
                }
                set
                {
                    var d = new System.Threading.SendOrPostCallback(delegate(object v) { SetValue(IsExpandedProperty, v); });
                    if (!Dispatcher.CheckAccess())
                    {
                        Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, d, value);
                    }
                    else
                    {
                        d(value);
                    }
                }
            }
            
            /// <summary>
            /// Unlike its neighbours, this property has no local value, no source lookup and no
            /// dispatcher hop. It forwards straight to the owner's IsArchived.
            /// </summary>
            public bool? IsPinned
            {
                get
                {
                    // This reads Owner.IsArchived, a different member from the Owner.IsPinned that
                    // gates the other getters.
                    return Owner.IsArchived;
                }
                set
                {
                    // DependencyObject.SetValue checks thread access, so this setter must be
                    // called on the owner's dispatcher thread. Otherwise WPF throws
                    // InvalidOperationException.
                    Owner.SetValue(FileItemView.IsArchivedProperty, value);
                }
            }
            
            /// <summary>
            /// Pinned reads come from source.ArchiveProperty, not from a member named IsHidden.
            /// ApplySource and OnSourcePropertyChanged use the same pairing.
            /// </summary>
            public bool? IsHidden
            {
                get
                {
                    var d = new System.Windows.Threading.DispatcherOperationCallback((object v) =>
                    {
                        if (Owner.IsPinned)
                        {
                            if (source == null)
                            {
                                var q = Owner.Repository?.FindRecord(Owner.EntryId);
                                if (q != null)
                                {
                                    Owner.DataContext = q;
                                }
                            }
                            if (source != null)
                            {
                                // The IsHidden flag reports the entry's ArchiveProperty value
                                // while the owner is pinned.
                                return source.ArchiveProperty;
                            }
                        }
                        return GetValue(IsHiddenProperty);
                    });
                    if (!Dispatcher.CheckAccess())
                    {
                        return (bool?)Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, d, null);
                    }
                    return (bool?)d(null);
                }
                set
                {
                    var d = new System.Threading.SendOrPostCallback(delegate(object v) { SetValue(IsHiddenProperty, v); });
                    if (!Dispatcher.CheckAccess())
                    {
                        Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, d, value);
                    }
                    else
                    {
                        d(value);
                    }
                }
            }
            
            /// <summary>
            /// Pinned reads come from source.DeviceProperty. The local value lives in
            /// IsLockedProperty.
            /// </summary>
            public bool? IsLocked
            {
                get
                {
                    var d = new System.Windows.Threading.DispatcherOperationCallback((object v) =>
                    {
                        if (Owner.IsPinned)
                        {
                            if (source == null)
                            {
                                var q = Owner.Repository?.FindRecord(Owner.EntryId);
                                if (q != null)
                                {
                                    Owner.DataContext = q;
                                }
                            }
                            if (source != null)
                            {
                                // This pairing of DeviceProperty with IsLocked matches ApplySource
                                // and the "DeviceProperty" case in OnSourcePropertyChanged.
                                return source.DeviceProperty;
                            }
                        }
                        return GetValue(IsLockedProperty);
                    });
                    if (!Dispatcher.CheckAccess())
                    {
                        return (bool?)Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, d, null);
                    }
                    return (bool?)d(null);
                }
                set
                {
                    var d = new System.Threading.SendOrPostCallback(delegate(object v) { SetValue(IsLockedProperty, v); });
                    if (!Dispatcher.CheckAccess())
                    {
                        Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, d, value);
                    }
                    else
                    {
                        d(value);
                    }
                }
            }
            
            /// <summary>
            /// Same pattern, reading source.IsFavorite while pinned.
            /// </summary>
            public bool? IsFavorite
            {
                get
                {
                    var d = new System.Windows.Threading.DispatcherOperationCallback((object v) =>
                    {
                        if (Owner.IsPinned)
                        {
                            if (source == null)
                            {
                                var q = Owner.Repository?.FindRecord(Owner.EntryId);
                                if (q != null)
                                {
                                    Owner.DataContext = q;
                                }
                            }
                            if (source != null)
                            {
                                return source.IsFavorite;
                            }
                        }
                        return GetValue(IsFavoriteProperty);
                    });
                    if (!Dispatcher.CheckAccess())
                    {
                        return (bool?)Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, d, null);
                    }
                    return (bool?)d(null);
                }
                set
                {
                    var d = new System.Threading.SendOrPostCallback(delegate(object v) { SetValue(IsFavoriteProperty, v); });
                    if (!Dispatcher.CheckAccess())
                    {
                        Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, d, value);
                    }
                    else
                    {
                        d(value);
                    }
                }
            }
            
            /// <summary>
            /// Same pattern, reading source.IsArchived while pinned. This is the binder's own flag,
            /// separate from the IsPinned forwarder above.
            /// </summary>
            public bool? IsArchived
            {
                get
                {
                    var d = new System.Windows.Threading.DispatcherOperationCallback((object v) =>
                    {
                        if (Owner.IsPinned)
                        {
                            if (source == null)
                            {
                                var q = Owner.Repository?.FindRecord(Owner.EntryId);
                                if (q != null)
                                {
                                    Owner.DataContext = q;
                                }
                            }
                            if (source != null)
                            {
                                return source.IsArchived;
                            }
                        }
                        return GetValue(IsArchivedProperty);
                    });
                    if (!Dispatcher.CheckAccess())
                    {
                        return (bool?)Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, d, null);
                    }
                    return (bool?)d(null);
                }
                set
                {
                    var d = new System.Threading.SendOrPostCallback(delegate(object v) { SetValue(IsArchivedProperty, v); });
                    if (!Dispatcher.CheckAccess())
                    {
                        Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, d, value);
                    }
                    else
                    {
                        d(value);
                    }
                }
            }
            
            /// <summary>
            /// Same pattern, reading source.IsDeleted while pinned.
            /// </summary>
            public bool? IsDeleted
            {
                get
                {
                    var d = new System.Windows.Threading.DispatcherOperationCallback((object v) =>
                    {
                        if (Owner.IsPinned)
                        {
                            if (source == null)
                            {
                                var q = Owner.Repository?.FindRecord(Owner.EntryId);
                                if (q != null)
                                {
                                    Owner.DataContext = q;
                                }
                            }
                            if (source != null)
                            {
                                return source.IsDeleted;
                            }
                        }
                        return GetValue(IsDeletedProperty);
                    });
                    if (!Dispatcher.CheckAccess())
                    {
                        return (bool?)Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, d, null);
                    }
                    return (bool?)d(null);
                }
                set
                {
                    var d = new System.Threading.SendOrPostCallback(delegate(object v) { SetValue(IsDeletedProperty, v); });
                    if (!Dispatcher.CheckAccess())
                    {
                        Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, d, value);
                    }
                    else
                    {
                        d(value);
                    }
                }
            }
            
            /// <summary>
            /// Same pattern, reading source.IsShared while pinned.
            /// </summary>
            public bool? IsShared
            {
                get
                {
                    var d = new System.Windows.Threading.DispatcherOperationCallback((object v) =>
                    {
                        if (Owner.IsPinned)
                        {
                            if (source == null)
                            {
                                var q = Owner.Repository?.FindRecord(Owner.EntryId);
                                if (q != null)
                                {
                                    Owner.DataContext = q;
                                }
                            }
                            if (source != null)
                            {
                                return source.IsShared;
                            }
                        }
                        return GetValue(IsSharedProperty);
                    });
                    if (!Dispatcher.CheckAccess())
                    {
                        return (bool?)Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, d, null);
                    }
                    return (bool?)d(null);
                }
                set
                {
                    var d = new System.Threading.SendOrPostCallback(delegate(object v) { SetValue(IsSharedProperty, v); });
                    if (!Dispatcher.CheckAccess())
                    {
                        Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, d, value);
                    }
                    else
                    {
                        d(value);
                    }
                }
            }
            
            /// <summary>
            /// Pinned reads come from source.CompressedProperty. This member is distinct from
            /// source.IsCompressed, which backs the IsCompressed flag below.
            /// </summary>
            public bool? IsEncrypted
            {
                get
                {
                    var d = new System.Windows.Threading.DispatcherOperationCallback((object v) =>
                    {
                        if (Owner.IsPinned)
                        {
                            if (source == null)
                            {
                                var q = Owner.Repository?.FindRecord(Owner.EntryId);
                                if (q != null)
                                {
                                    Owner.DataContext = q;
                                }
                            }
                            if (source != null)
                            {
                                // CompressedProperty feeds IsEncrypted here, in ApplySource, and
                                // in the "CompressedProperty" notification case.
                                return source.CompressedProperty;
                            }
                        }
                        return GetValue(IsEncryptedProperty);
                    });
                    if (!Dispatcher.CheckAccess())
                    {
                        return (bool?)Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, d, null);
                    }
                    return (bool?)d(null);
                }
                set
                {
                    var d = new System.Threading.SendOrPostCallback(delegate(object v) { SetValue(IsEncryptedProperty, v); });
                    if (!Dispatcher.CheckAccess())
                    {
                        Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, d, value);
                    }
                    else
                    {
                        d(value);
                    }
                }
            }
            
            /// <summary>
            /// Same pattern, reading source.IsCompressed while pinned.
            /// </summary>
            public bool? IsCompressed
            {
                get
                {
                    var d = new System.Windows.Threading.DispatcherOperationCallback((object v) =>
                    {
                        if (Owner.IsPinned)
                        {
                            if (source == null)
                            {
                                var q = Owner.Repository?.FindRecord(Owner.EntryId);
                                if (q != null)
                                {
                                    Owner.DataContext = q;
                                }
                            }
                            if (source != null)
                            {
                                return source.IsCompressed;
                            }
                        }
                        return GetValue(IsCompressedProperty);
                    });
                    if (!Dispatcher.CheckAccess())
                    {
                        return (bool?)Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, d, null);
                    }
                    return (bool?)d(null);
                }
                set
                {
                    var d = new System.Threading.SendOrPostCallback(delegate(object v) { SetValue(IsCompressedProperty, v); });
                    if (!Dispatcher.CheckAccess())
                    {
                        Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, d, value);
                    }
                    else
                    {
                        d(value);
                    }
                }
            }
            
            /// <summary>
            /// Same pattern, reading source.IsVerified while pinned.
            /// </summary>
            public bool? IsVerified
            {
                get
                {
                    var d = new System.Windows.Threading.DispatcherOperationCallback((object v) =>
                    {
                        if (Owner.IsPinned)
                        {
                            if (source == null)
                            {
                                var q = Owner.Repository?.FindRecord(Owner.EntryId);
                                if (q != null)
                                {
                                    Owner.DataContext = q;
                                }
                            }
                            if (source != null)
                            {
                                return source.IsVerified;
                            }
                        }
                        return GetValue(IsVerifiedProperty);
                    });
                    if (!Dispatcher.CheckAccess())
                    {
                        return (bool?)Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, d, null);
                    }
                    return (bool?)d(null);
                }
                set
                {
                    var d = new System.Threading.SendOrPostCallback(delegate(object v) { SetValue(IsVerifiedProperty, v); });
                    if (!Dispatcher.CheckAccess())
                    {
                        Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, d, value);
                    }
                    else
                    {
                        d(value);
                    }
                }
            }
            
            /// <summary>
            /// The last of the fourteen dispatched flags. Any new flag needs a getter and setter
            /// like these plus matching lines in ApplySource and OnSourcePropertyChanged.
            /// </summary>
            public bool? IsMarked
            {
                get
                {
                    var d = new System.Windows.Threading.DispatcherOperationCallback((object v) =>
                    {
                        if (Owner.IsPinned)
                        {
                            if (source == null)
                            {
                                var q = Owner.Repository?.FindRecord(Owner.EntryId);
                                if (q != null)
                                {
                                    Owner.DataContext = q;
                                }
                            }
                            if (source != null)
                            {
                                return source.IsMarked;
                            }
                        }
                        return GetValue(IsMarkedProperty);
                    });
                    if (!Dispatcher.CheckAccess())
                    {
                        return (bool?)Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, d, null);
                    }
                    return (bool?)d(null);
                }
                set
                {
                    var d = new System.Threading.SendOrPostCallback(delegate(object v) { SetValue(IsMarkedProperty, v); });
                    if (!Dispatcher.CheckAccess())
                    {
                        Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, d, value);
                    }
                    else
                    {
                        d(value);
                    }
                }
            }
            
            /// <summary>
            /// Answers from the source record's own IsPinned flag through a cast to RecordBase. It
            /// does not consult Owner.IsPinned and performs no dispatcher hop.
            /// </summary>
            public bool HasSource
            {
                get
                {
                    // The cast and member access require source to be a non-null RecordBase
                    // instance when this is read.
                    return ((RecordBase)source).IsPinned;
                }
            }
            
            /// <summary>
            /// Brings all fourteen local values in line with the attached entry in one dispatcher
            /// pass, or resets them when given null. Callers should have source referring to the
            /// entry before calling with a non-null value.
            /// </summary>
            protected void ApplySource(IFileEntry value)
            {
                // The callback is chosen once by branch and then dispatched by the shared code
                // below, so both paths get the same thread handling.
                System.Threading.SendOrPostCallback d;
                // Only the nullness of value selects the branch. The copies inside read the source
                // field, not value.
                if (value != null)
                {
                    // Writing every local value means the getters give the entry's values even
                    // after the owner stops being pinned.
                    d = new System.Threading.SendOrPostCallback(delegate(object v) {
                        SetValue(FlagEnabledProperty, source.FlagEnabled);
                        SetValue(IsReadOnlyProperty, source.IsReadOnly);
                        SetValue(IsSelectedProperty, source.IsSelected);
                        SetValue(IsExpandedProperty, source.IsExpanded);
                        // IsHidden takes the entry's ArchiveProperty, matching the IsHidden
                        // getter.
                        SetValue(IsHiddenProperty, source.ArchiveProperty);
                        // IsLocked takes the entry's DeviceProperty, matching the IsLocked getter.
                        SetValue(IsLockedProperty, source.DeviceProperty);
                        SetValue(IsFavoriteProperty, source.IsFavorite);
                        SetValue(IsArchivedProperty, source.IsArchived);
                        SetValue(IsDeletedProperty, source.IsDeleted);
                        SetValue(IsSharedProperty, source.IsShared);
                        // IsEncrypted takes the entry's CompressedProperty, while IsCompressed on
                        // the next line takes IsCompressed.
                        SetValue(IsEncryptedProperty, source.CompressedProperty);
                        SetValue(IsCompressedProperty, source.IsCompressed);
                        SetValue(IsVerifiedProperty, source.IsVerified);
                        SetValue(IsMarkedProperty, source.IsMarked);
                    });
                }
                else
                {
                    // With no entry, every local value is cleared rather than set to false. This
                    // returns each property to its registered default.
                    d = new System.Threading.SendOrPostCallback(delegate(object v)
                    {
                        // ClearValue removes only the local value. A property never set locally is
                        // left unchanged.
                        ClearValue(FlagEnabledProperty);
                        ClearValue(IsReadOnlyProperty);
                        ClearValue(IsSelectedProperty);
                        ClearValue(IsExpandedProperty);
                        ClearValue(IsHiddenProperty);
                        ClearValue(IsLockedProperty);
                        ClearValue(IsFavoriteProperty);
                        ClearValue(IsArchivedProperty);
                        ClearValue(IsDeletedProperty);
                        ClearValue(IsSharedProperty);
                        ClearValue(IsEncryptedProperty);
                        ClearValue(IsCompressedProperty);
                        ClearValue(IsVerifiedProperty);
                        ClearValue(IsMarkedProperty);
                    });
                }
                // As in the setters, a caller off the owning thread blocks until all fourteen
                // writes or clears have run.
                if (!Dispatcher.CheckAccess())
                {
                    Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, d, null);
                }
                else
                {
                    // On the owning thread, the whole batch runs inline before the IsModified
                    // reset below.
                    d(null);
                }
                // This reset runs only after the synchronous Invoke has returned. Every
                // SetValue or ClearValue above has therefore already happened, and any change
                // notification raised by those writes is not left marking the owner as modified.
                // suppressNotifications is a static field shared by every FileItemView, so it is
                // left as is because other items may have raised it.
                Owner.IsModified = false;
            }
            
            /// <summary>
            /// Handles a change notification from the attached entry by refreshing only the local
            /// value whose entry member was named.
            /// </summary>
            private void OnSourcePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                // The sender is cast to RecordBase through IFileEntry, so it must be a non-null
                // RecordBase for the IsInitializing check to work.
                var entry = sender as IFileEntry;
                // Notifications raised while the record is initializing are dropped. Local values
                // then catch up only through a later notification or ApplySource.
                if (((RecordBase)entry).IsInitializing)
                {
                    return;
                }
                // The values are read from the source field, not from sender, so the refresh
                // reflects whatever entry is attached when the callback runs.
                var d = new System.Threading.SendOrPostCallback(delegate(object v)
                {
                    // Each property name matches at most one branch because the names are
                    // distinct. An unknown name, or a null or empty one, changes nothing.
                    if (e.PropertyName == "FlagEnabled")
                    {
                        SetValue(FlagEnabledProperty, source.FlagEnabled);
                    }
                    if (e.PropertyName == "IsReadOnly")
                    {
                        SetValue(IsReadOnlyProperty, source.IsReadOnly);
                    }
                    if (e.PropertyName == "IsSelected")
                    {
                        SetValue(IsSelectedProperty, source.IsSelected);
                    }
                    if (e.PropertyName == "IsExpanded")
                    {
                        SetValue(IsExpandedProperty, source.IsExpanded);
                    }
                    // The "ArchiveProperty" notification updates IsHidden, consistent with its
                    // getter and ApplySource.
                    if (e.PropertyName == "ArchiveProperty")
                    {
                        SetValue(IsHiddenProperty, source.ArchiveProperty);
                    }
                    // The "DeviceProperty" notification updates IsLocked.
                    if (e.PropertyName == "DeviceProperty")
                    {
                        SetValue(IsLockedProperty, source.DeviceProperty);
                    }
                    if (e.PropertyName == "IsFavorite")
                    {
                        SetValue(IsFavoriteProperty, source.IsFavorite);
                    }
                    if (e.PropertyName == "IsArchived")
                    {
                        SetValue(IsArchivedProperty, source.IsArchived);
                    }
                    if (e.PropertyName == "IsDeleted")
                    {
                        SetValue(IsDeletedProperty, source.IsDeleted);
                    }
                    if (e.PropertyName == "IsShared")
                    {
                        SetValue(IsSharedProperty, source.IsShared);
                    }
                    // The "CompressedProperty" notification updates IsEncrypted. An "IsCompressed"
                    // notification is handled separately below.
                    if (e.PropertyName == "CompressedProperty")
                    {
                        SetValue(IsEncryptedProperty, source.CompressedProperty);
                    }
                    if (e.PropertyName == "IsCompressed")
                    {
                        SetValue(IsCompressedProperty, source.IsCompressed);
                    }
                    if (e.PropertyName == "IsVerified")
                    {
                        SetValue(IsVerifiedProperty, source.IsVerified);
                    }
                    if (e.PropertyName == "IsMarked")
                    {
                        SetValue(IsMarkedProperty, source.IsMarked);
                    }
                });
                // When raised on a worker thread, the notifying thread waits until the local value
                // has been written on the dispatcher thread.
                if (!Dispatcher.CheckAccess())
                {
                    Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, d, null);
                }
                else
                {
                    // Raised on the owning thread, the update is applied immediately within the
                    // notification call.
                    d(null);
                }
            }
        }
	}
}
