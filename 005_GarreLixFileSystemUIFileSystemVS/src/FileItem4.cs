/*
 * Binds one database file record (a FileEntry6) to WPF dependency properties and serves the
 * record's item list as a paged ShellDatabaseView. Setting Entity hooks the record's
 * PropertyChanged and copies its fields into the dependency properties. Record changes come back
 * through OnEntityPropertyChanged and ForwardPropertyChanged. Dependency-property changes go to
 * the record through change callbacks that mark it IsDeferred, so the echo is not pushed back.
 * Field accessors run on the object's Dispatcher and may attach a record found through the weakly
 * held DataProvider. The "FileEMails" query methods load items directly or through
 * BeginLoadItems/EndLoadItems, and most record paths run only while FileSystemSyncView.IsEnabled
 * is false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Runtime.CompilerServices;

using System.ComponentModel;
using System.Data.Linq.SqlClient;
using System.Windows;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileItem4 : DependencyObject, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// Held as weak references, so an entry here does not keep its observer alive. The
        /// Observers setter ignores its value, so callers always get this same list instance.
        /// </summary>
        private List<WeakReference> observers = new List<WeakReference>();

        /// <summary>
        /// Holds the DataProvider weakly. Once it is collected, WeakEntity returns null and every
        /// record lookup by fileId is skipped.
        /// </summary>
        private WeakReference weakEntityReference = null;
        /// <summary>
        /// Backing field for page. Document and the query methods reach the paged document through
        /// it and skip that work when it is null.
        /// </summary>
        private VirtualPage currentPage = null;

        /// <summary>
        /// Free slot for callers; nothing in this class reads it.
        /// </summary>
        public object Tag = null;
        /// <summary>
        /// Per-item dirty flag. The field setters and Create set it, and OnEntityChanged clears it
        /// whenever a record is attached or detached.
        /// </summary>
        private bool isDirty = false;

        /// <summary>
        /// Built once in the constructor, so the same delegate instance is added to and removed
        /// from each record's PropertyChanged. This lets the unhook in the Entity setter match the
        /// hook.
        /// </summary>
        private PropertyChangedEventHandler _delChanged = null;
        /// <summary>
        /// The attached record. The accessors and dispatcher callbacks read this field directly
        /// rather than through Entity, so those reads do not trigger a lookup. The field setters
        /// use it without a null check, so they need a record attached.
        /// </summary>
        private GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry6 currentEntity = null;
        /// <summary>
        /// True only while OnEntityChanged clears the dependency properties. ClearValue fires the
        /// change callbacks, which read Entity, and this flag stops the Entity getter from looking
        /// the record up again mid-detach, which would reattach it.
        /// </summary>
        private bool isClearing = false;

        /// <summary>
        /// Read-only key. Nothing in this class sets it, so Identifier returns the registered
        /// default.
        /// </summary>
        protected static readonly DependencyPropertyKey IdentifierProperty = DependencyProperty.RegisterReadOnly("Identifier", typeof(string), typeof(FileItem4), new UIPropertyMetadata("FileMessage"));
        public string Identifier { get { return (string)GetValue(IdentifierProperty.DependencyProperty); } }
        /// <summary>
        /// Virtual, so a subclass can change the text that ToString shows.
        /// </summary>
        public virtual string DisplayName { get { return FormatDisplayName(true); } }

        /// <summary>
        /// FileId is trimmed, and a null one shows as empty. ToString goes through this as
        /// well.
        /// </summary>
        private string FormatDisplayName(bool full)
        {
            // Reading FileId here can attach a record as a side effect (see the FileId getter) and
            // may block on the Dispatcher when called from another thread. Example: FileId " A7 "
            // gives "FileID = A7".
            return string.Format("FileID = {0}", this.FileId?.Trim());
        }

        /// <summary>
        /// Last FileId copied from a record, used as the FindRecord key when no record is attached.
        /// It survives a detach, because OnEntityChanged clears only the dependency properties.
        /// </summary>
        private string fileId = null;
        /// <summary>
        /// Defaults to ContentMode.Normal and has no change callback; it is read and written only
        /// through ViewMode.
        /// </summary>
        public static readonly DependencyProperty ViewModeProperty = DependencyProperty.Register("ViewMode", typeof(ContentMode), typeof(FileItem4), new UIPropertyMetadata(ContentMode.Normal));
        /// <summary>
        /// Static and shared by every FileItem4. IsDirty = true and each field setter set it, and
        /// nothing in this class resets it.
        /// </summary>
        public static bool SaveRequested = false;

        // Settable: the message view hides a deleted item before it queues it (AddPendingItem).
        public bool IsHidden { get { return isHidden; } set { isHidden = value; } }
        private bool isHidden = false;

        /// <summary>
        /// Returns the same list instance every time; assignments are ignored.
        /// </summary>
        public List<WeakReference> Observers { get { return observers; } set { } }

        /// <summary>
        /// Alias for Entity. Reading it can trigger the same record lookup, and writing it goes
        /// through the same hook logic.
        /// </summary>
        public GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord14 Record { get { return Entity; } set { Entity = value; } }

        /// <summary>
        /// The interface view exposes the same record as its RecordBase base type, read-only.
        /// </summary>
        GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase IDocumentEntity.Record { get { return Entity; } }

        public FileMessageViewModel.DataProvider WeakEntity
        {
            // Returns null when nothing was set, when the target was collected, or when the target
            // is not a DataProvider.
            get { return weakEntityReference == null ? null : weakEntityReference.Target as FileMessageViewModel.DataProvider; }
            // Always wraps a new WeakReference, even for null, which then reads back as null.
            set { weakEntityReference = new WeakReference(value); }
        }

        public override string ToString()
        {
            return DisplayName;
        }

        /// <summary>
        /// Null when no page is attached; otherwise the page's document.
        /// </summary>
        public IPagedDocument Document { get { return page != null ? page.Document : null; } }

        /// <summary>
        /// Plain field access. Nothing re-runs when the page changes, so a loaded view keeps the
        /// settings it was loaded with.
        /// </summary>
        public VirtualPage page { get { return currentPage; } set { currentPage = value; } }


        /// <summary>
        /// Plain dependency-property wrapper with no change callback, so setting it never touches
        /// the record.
        /// </summary>
        public ContentMode ViewMode { get { return (ContentMode)GetValue(ViewModeProperty); } set { SetValue(ViewModeProperty, value); } }

        /// <summary>
        /// Always false.
        /// </summary>
        public bool IsExpanded { get { return false; } }

        public static readonly DependencyProperty IsLoadingProperty = DependencyProperty.Register("IsLoading", typeof(bool), typeof(FileItem4), new UIPropertyMetadata(false));

        /// <summary>
        /// FileId, Reference and Origin have empty setters and no change callbacks, so this is the
        /// only path in this class that writes those three into the record. It needs an attached
        /// record. The values come from the getters, which read the attached record when UseCache
        /// is true and the dependency properties otherwise.
        /// </summary>
        public void CopyToEntity()
        {
            currentEntity.FileId = this.FileId;
            currentEntity.Reference = this.Reference;
            currentEntity.Origin = this.Origin;
        }

        /// <summary>
        /// Setting true also raises the static SaveRequested; setting false leaves it untouched.
        /// </summary>
        public bool IsDirty { get { return isDirty; } set { isDirty = value; if (value) SaveRequested = true; } }
        /// <summary>
        /// IsActive reads and writes the record's IsHidden flag, and UseCache does the same with
        /// IsPinned. With no entity, both read true and writes are dropped, so the field getters
        /// then try the record lookup.
        /// </summary>
        /// <summary>
        /// The record's deleted flag, by which the message view (FileMessageViewModel) chooses its items.
        /// </summary>
        public bool IsDeleted { get { return Entity != null && Entity.IsDeleted; } set { if (Entity != null) Entity.IsDeleted = value; } }
        public bool IsActive { get { return Entity != null ? Entity.IsHidden : true; } set { if (Entity != null) Entity.IsHidden = value; } }
        public bool UseCache { get { return Entity != null ? Entity.IsPinned : true; } set { if (Entity != null) Entity.IsPinned = value; } }


        /// <summary>
        /// Plain dependency-property wrapper; nothing in this class sets it.
        /// </summary>
        public bool IsLoading { get { return (bool)GetValue(IsLoadingProperty); } set { SetValue(IsLoadingProperty, value); } }
        /// <summary>
        /// Reads the record field directly, so it needs a record attached. The setter writes the
        /// record and mirrors the value into IsCommittedProperty for bindings, whereas Commit sets
        /// only the record.
        /// </summary>
        public bool IsCommitted { get { return currentEntity.IsCommitted; } set { currentEntity.IsCommitted = value; SetValue(IsCommittedProperty, value); } }

        public static readonly DependencyProperty IsCommittedProperty = DependencyProperty.Register("IsCommitted", typeof(bool), typeof(FileItem4), new UIPropertyMetadata(false));

        /// <summary>
        /// One shared instance, reused for every PropertyChanging raise, so no args object is
        /// allocated per call.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingArgs = new PropertyChangingEventArgs(string.Empty);

        /// <summary>
        /// Creates only the handler and attaches no record. Field getters then rely on the
        /// FindRecord lookup or on the dependency properties.
        /// </summary>
        public FileItem4() { _delChanged = new PropertyChangedEventHandler(OnEntityPropertyChanged); }
        /// <summary>
        /// Assigning Entity hooks the record and copies its fields in at once. A record that is not
        /// a FileEntry6 is ignored, and the item starts unattached.
        /// </summary>
        public FileItem4(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord14 entity) : this() { this.Entity = entity; }

        /// <summary>
        /// Virtual. Record and the interface Record both route through here.
        /// </summary>
        public virtual GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord14 Entity
        {
            get
            {
                // Lazy attach: with no record, it asks the DataProvider for one by the cached
                // fileId, except while isClearing holds. Attaching through the setter, not the
                // field, hooks and copies the record.
                if (currentEntity == null && !isClearing)
                {
                    // With no provider (never set or already collected) no lookup happens, and a
                    // null result leaves the item unattached.
                    GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord14 crs1 = this.WeakEntity?.FindRecord(fileId);
                    if (crs1 != null) Entity = crs1;
                }
                return currentEntity;
            }
            set
            {
                // Reassigning the current record is a no-op, so a record is never hooked twice.
                if (value == currentEntity) return;

                // The old handler is removed only when the new value will actually replace the
                // record. A value that is not a FileEntry6 leaves the current hook in place.
                if (currentEntity != null && (value == null || value is GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry6)) currentEntity.PropertyChanged -= _delChanged;

                // Only a FileEntry6 is stored and hooked, and OnEntityChanged then copies its
                // fields. A null detaches the record, and OnEntityChanged then clears the fields.
                // Any other value leaves the record and its handler as they were.
                if (value == null || value is GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry6)
                {
                    currentEntity = value as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry6;

                    if (currentEntity != null) currentEntity.PropertyChanged += _delChanged;
                    OnEntityChanged(currentEntity);
                }
            }
        }
        /// <summary>
        /// Pushes the attached record's fields into the dependency properties, or clears them all
        /// for null, on the Dispatcher's thread. Invoke blocks, so the properties are set before
        /// IsDirty is reset below.
        /// </summary>
        protected virtual void OnEntityChanged(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord14 value)
        {
            // Re-derives the field from the argument. A subclass that calls this directly
            // therefore changes which record the accessors read, without the hook the Entity
            // setter adds.
            currentEntity = value as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry6;
            if (currentEntity != null)
            {
                // Each SetValue fires that property's change callback, which writes back through
                // the matching setter. The value already equals the record's, so the setter's
                // comparison leaves the record and IsDirty unchanged.
                System.Threading.SendOrPostCallback d = delegate(object v)
                {
                    SetValue(FileIdProperty, currentEntity.FileId);
                    fileId = currentEntity.FileId;

                    SetValue(NameProperty, currentEntity.Name);

                    SetValue(DescriptionProperty, currentEntity.Description);

                    SetValue(TitleProperty, currentEntity.Title);

                    SetValue(SubtitleProperty, currentEntity.Subtitle);
                    // Dates get the Utc kind on the way in; see ConvertDateKind.
                    SetValue(DateProperty, ConvertDateKind(currentEntity.Date, true));

                    SetValue(CodeProperty, currentEntity.Code);
                    SetValue(ReferenceProperty, currentEntity.Reference);
                    SetValue(OriginProperty, currentEntity.Origin);
                    SetValue(LabelProperty, currentEntity.Label);
                    SetValue(ExpiryDateProperty, ConvertDateKind(currentEntity.ExpiryDate, true));
                }
                ;
                // A DependencyObject is tied to the thread that created it. Off that thread, the
                // work is marshaled with a blocking Invoke at Background priority.
                if (!Dispatcher.CheckAccess())
                    Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
                else
                    d(null);
            }
            else
            {
                // Clearing returns each property to its registered default, which is null for all
                // of these.
                System.Threading.SendOrPostCallback d = delegate(object v)
                {
                    // Set before the ClearValue calls, because each clear fires a change callback
                    // that reads Entity.
                    isClearing = true;
                    ClearValue(FileIdProperty);
                    ClearValue(NameProperty);
                    ClearValue(DescriptionProperty);
                    ClearValue(TitleProperty);
                    ClearValue(SubtitleProperty);
                    ClearValue(DateProperty);
                    ClearValue(CodeProperty);
                    ClearValue(ReferenceProperty);
                    ClearValue(OriginProperty);
                    ClearValue(LabelProperty);
                    ClearValue(ExpiryDateProperty);
                    isClearing = false;
                }
                ;
                if (!Dispatcher.CheckAccess())
                    Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
                else
                    d(null);
            }
            // Attaching a record resets the dirty state, so a freshly attached entity starts
            // clean. SaveRequested is static and shared by every FileItem4, so it is left as is
            // because other items may have raised it.
            IsDirty = false;
        }

        public virtual event PropertyChangingEventHandler PropertyChanging;
        protected virtual void RaisePropertyChanging()
        {
            if (PropertyChanging != null)
                PropertyChanging(this, emptyChangingArgs);
        }

        public virtual event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Creates fresh args on each call and raises the event with this item as sender. The
        /// forwarded record events use the record as sender instead.
        /// </summary>
        protected virtual void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Handler hooked on the attached record. When the record is IsDeferred, the change came
        /// from a dependency-property callback, so the property already holds the value and only
        /// the event is re-raised. Otherwise ForwardPropertyChanged syncs the property first.
        /// </summary>
        private void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord14 defEnt = sender as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord14;
            if (defEnt.IsDeferred)
            {
                if (PropertyChanged != null) PropertyChanged(sender, e);
            }
            else
                ForwardPropertyChanged(defEnt, e);
        }

        /// <summary>
        /// Copies the one named field from the attached record into its dependency property, then
        /// raises PropertyChanged with the record as sender. Runs on the Dispatcher's thread and
        /// blocks the caller when marshaled.
        /// </summary>
        protected virtual void ForwardPropertyChanged(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord14 entity, PropertyChangedEventArgs e)
        {
            System.Threading.SendOrPostCallback d = delegate(object v)
            {
                // Names not listed here update no property but are still forwarded below.
                switch (e.PropertyName)
                {
                    case "FileId":
                        // Only differing values are written, so an unchanged field fires no change
                        // callback. For FileId, the fileId lookup key is kept in step as well.
                        if ((string)this.GetValue(FileIdProperty) != currentEntity.FileId)
                        {
                            SetValue(FileIdProperty, currentEntity.FileId);
                            fileId = currentEntity.FileId;
                        }
                        break;

                    case "Name":
                        if ((string)this.GetValue(NameProperty) != currentEntity.Name)
                        {
                            SetValue(NameProperty, currentEntity.Name);
                        }
                        break;

                    case "Description":
                        if ((string)this.GetValue(DescriptionProperty) != currentEntity.Description)
                        {
                            SetValue(DescriptionProperty, currentEntity.Description);
                        }
                        break;

                    case "Title":
                        if ((string)this.GetValue(TitleProperty) != currentEntity.Title)
                        {
                            SetValue(TitleProperty, currentEntity.Title);
                        }
                        break;

                    case "Subtitle":
                        if ((string)this.GetValue(SubtitleProperty) != currentEntity.Subtitle)
                        {
                            SetValue(SubtitleProperty, currentEntity.Subtitle);
                        }
                        break;

                    case "Date":
                        // The record's date is given the Utc kind before comparing. DateTime
                        // equality ignores kind, so only a different tick count leads to a write.
                        if ((DateTime?)this.GetValue(DateProperty) != ConvertDateKind(currentEntity.Date, true))
                        {
                            SetValue(DateProperty, ConvertDateKind(currentEntity.Date, true));
                        }
                        break;

                    case "Code":
                        if ((string)this.GetValue(CodeProperty) != currentEntity.Code)
                        {
                            SetValue(CodeProperty, currentEntity.Code);
                        }
                        break;

                    case "Reference":
                        if ((string)this.GetValue(ReferenceProperty) != currentEntity.Reference)
                        {
                            SetValue(ReferenceProperty, currentEntity.Reference);
                        }
                        break;

                    case "Origin":
                        if ((string)this.GetValue(OriginProperty) != currentEntity.Origin)
                        {
                            SetValue(OriginProperty, currentEntity.Origin);
                        }
                        break;

                    case "Label":
                        if ((string)this.GetValue(LabelProperty) != currentEntity.Label)
                        {
                            SetValue(LabelProperty, currentEntity.Label);
                        }
                        break;

                    case "ExpiryDate":
                        if ((DateTime?)this.GetValue(ExpiryDateProperty) != ConvertDateKind(currentEntity.ExpiryDate, true))
                        {
                            SetValue(ExpiryDateProperty, ConvertDateKind(currentEntity.ExpiryDate, true));
                        }
                        break;

                    default:
                        break;
                }
                // Forwarded with the record, not this item, as the sender.
                if (PropertyChanged != null) PropertyChanged(entity, e);
            }
            ;
            if (!Dispatcher.CheckAccess())
                Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
            else
                d(null);
        }
        /// <summary>
        /// Same as Create(false): a new item with a fresh record.
        /// </summary>
        public static FileItem4 Create()
        {
            return Create(false);
        }
        /// <summary>
        /// With empty false, builds a new FileEntry6 and attaches it; throws when
        /// FileSystemSyncView.IsEnabled. With empty true, the item gets no record. Either way it
        /// starts dirty, which also raises SaveRequested.
        /// </summary>
        public static FileItem4 Create(bool empty)
        {
            FileItem4 item = null;
            if (!empty)
            {
                if (!FileSystemSyncView.IsEnabled)
                    item = new FileItem4(new GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry6());
                else
                    throw new Exception("");
                // Written after attaching, so IsHidden and IsPinned on the new record are set to
                // false. With no record, both setters would drop the value.
                item.IsActive = false;
                item.UseCache = false;
            }
            else
            {
                item = new FileItem4();
            }

            if (item != null)
            {
                // Overrides the IsDirty = false that attaching the record left behind, so a new
                // item counts as unsaved.
                item.IsDirty = true;
            }
            return item;
        }

        /// <summary>
        /// Empty hooks for subclasses. The query methods call the page document's OnActivated and
        /// OnDeactivated, not these.
        /// </summary>
        public virtual void OnActivated() { }
        public virtual void OnDeactivated() { }

        /// <summary>
        /// No change callback, so edits to this property are not written to the record.
        /// </summary>
        public static readonly DependencyProperty FileIdProperty = DependencyProperty.Register("FileId", typeof(string), typeof(FileItem4), new UIPropertyMetadata((object)null));
        /// <summary>
        /// Runs when the property changes, for example from a binding. It marks the record
        /// IsDeferred, then writes through the Name setter, which updates the record and sets
        /// IsDirty and SaveRequested. It then clears the flag, so the record's own change event is
        /// only re-raised and not pushed back here. The callbacks below follow the same pattern.
        /// </summary>
        public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(FileItem4), new UIPropertyMetadata(null, (obj, e) =>
        {
            FileItem4 item = obj as FileItem4;
            // With no record there is nothing to write; this includes a detach, while isClearing
            // holds.
            if (item.Entity == null) return;
            ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = true;
            item.Name = (string)e.NewValue;
            item.Entity.IsDeferred = false;
        }));
        public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register("Description", typeof(string), typeof(FileItem4), new UIPropertyMetadata(null, (obj, e) =>
        {
            FileItem4 item = obj as FileItem4;
            if (item.Entity == null) return;
            ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = true;
            item.Description = (string)e.NewValue;
            item.Entity.IsDeferred = false;
        }));
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(FileItem4), new UIPropertyMetadata(null, (obj, e) =>
        {
            FileItem4 item = obj as FileItem4;
            if (item.Entity == null) return;
            ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = true;
            item.Title = (string)e.NewValue;
            item.Entity.IsDeferred = false;
        }));
        public static readonly DependencyProperty SubtitleProperty = DependencyProperty.Register("Subtitle", typeof(string), typeof(FileItem4), new UIPropertyMetadata(null, (obj, e) =>
        {
            FileItem4 item = obj as FileItem4;
            if (item.Entity == null) return;
            ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = true;
            item.Subtitle = (string)e.NewValue;
            item.Entity.IsDeferred = false;
        }));
        public static readonly DependencyProperty DateProperty = DependencyProperty.Register("Date", typeof(DateTime?), typeof(FileItem4), new UIPropertyMetadata(null, (obj, e) =>
        {
            FileItem4 item = obj as FileItem4;
            if (item.Entity == null) return;
            ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = true;
            item.Date = (DateTime?)e.NewValue;
            item.Entity.IsDeferred = false;
        }));
        public static readonly DependencyProperty CodeProperty = DependencyProperty.Register("Code", typeof(string), typeof(FileItem4), new UIPropertyMetadata(null, (obj, e) =>
        {
            FileItem4 item = obj as FileItem4;
            if (item.Entity == null) return;
            ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = true;
            item.Code = (string)e.NewValue;
            item.Entity.IsDeferred = false;
        }));
        /// <summary>
        /// Reference and Origin have no change callback and their wrappers have empty setters, so
        /// these properties only mirror the record. CopyToEntity is the way back.
        /// </summary>
        public static readonly DependencyProperty ReferenceProperty = DependencyProperty.Register("Reference", typeof(string), typeof(FileItem4), new UIPropertyMetadata((object)null));
        public static readonly DependencyProperty OriginProperty = DependencyProperty.Register("Origin", typeof(string), typeof(FileItem4), new UIPropertyMetadata((object)null));
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(FileItem4), new UIPropertyMetadata(null, (obj, e) =>
        {
            FileItem4 item = obj as FileItem4;
            if (item.Entity == null) return;
            ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = true;
            item.Label = (string)e.NewValue;
            item.Entity.IsDeferred = false;
        }));
        public static readonly DependencyProperty ExpiryDateProperty = DependencyProperty.Register("ExpiryDate", typeof(DateTime?), typeof(FileItem4), new UIPropertyMetadata(null, (obj, e) =>
        {
            FileItem4 item = obj as FileItem4;
            if (item.Entity == null) return;
            ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = true;
            item.ExpiryDate = (DateTime?)e.NewValue;
            item.Entity.IsDeferred = false;
        }));

        /// <summary>
        /// When UseCache is true (also the case with no record attached), tries to attach a record
        /// by fileId and returns the record's value if one is attached. Otherwise returns the
        /// dependency property. Runs on the Dispatcher's thread, blocking when called from another.
        /// The empty setter drops assignments. The getters below share this pattern.
        /// </summary>
        public string FileId { get { System.Windows.Threading.DispatcherOperationCallback d = delegate(object v) { if (UseCache) { if (currentEntity == null) { GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord14 crs1 = this.WeakEntity?.FindRecord(fileId); if (crs1 != null) Entity = crs1; } if (this.currentEntity != null) return currentEntity.FileId; } return (string)this.GetValue(FileIdProperty); }; if (!Dispatcher.CheckAccess()) return (string)this.Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[] { null }); else return (string)d(null); } set { } }
        /// <summary>
        /// The setter writes the record only when the value differs, then marks the item dirty. It
        /// needs an attached record and runs on the Dispatcher's thread. If the record then raises
        /// PropertyChanged for the field, ForwardPropertyChanged updates the dependency property.
        /// </summary>
        public string Name { get { System.Windows.Threading.DispatcherOperationCallback d = delegate(object v) { if (UseCache) { if (currentEntity == null) { GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord14 crs1 = this.WeakEntity?.FindRecord(fileId); if (crs1 != null) Entity = crs1; } if (this.currentEntity != null) return currentEntity.Name; } return (string)this.GetValue(NameProperty); }; if (!Dispatcher.CheckAccess()) return (string)this.Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[] { null }); else return (string)d(null); } set { System.Threading.SendOrPostCallback d = delegate(object v) { if (currentEntity.Name != value) { currentEntity.Name = value; this.IsDirty = true; SaveRequested = true; } }; if (!Dispatcher.CheckAccess()) this.Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[] { value }); else d(value); } }
        public string Description { get { System.Windows.Threading.DispatcherOperationCallback d = delegate(object v) { if (UseCache) { if (currentEntity == null) { GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord14 crs1 = this.WeakEntity?.FindRecord(fileId); if (crs1 != null) Entity = crs1; } if (this.currentEntity != null) return currentEntity.Description; } return (string)this.GetValue(DescriptionProperty); }; if (!Dispatcher.CheckAccess()) return (string)this.Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[] { null }); else return (string)d(null); } set { System.Threading.SendOrPostCallback d = delegate(object v) { if (currentEntity.Description != value) { currentEntity.Description = value; this.IsDirty = true; SaveRequested = true; } }; if (!Dispatcher.CheckAccess()) this.Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[] { value }); else d(value); } }
        public string Title { get { System.Windows.Threading.DispatcherOperationCallback d = delegate(object v) { if (UseCache) { if (currentEntity == null) { GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord14 crs1 = this.WeakEntity?.FindRecord(fileId); if (crs1 != null) Entity = crs1; } if (this.currentEntity != null) return currentEntity.Title; } return (string)this.GetValue(TitleProperty); }; if (!Dispatcher.CheckAccess()) return (string)this.Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[] { null }); else return (string)d(null); } set { System.Threading.SendOrPostCallback d = delegate(object v) { if (currentEntity.Title != value) { currentEntity.Title = value; this.IsDirty = true; SaveRequested = true; } }; if (!Dispatcher.CheckAccess()) this.Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[] { value }); else d(value); } }
        public string Subtitle { get { System.Windows.Threading.DispatcherOperationCallback d = delegate(object v) { if (UseCache) { if (currentEntity == null) { GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord14 crs1 = this.WeakEntity?.FindRecord(fileId); if (crs1 != null) Entity = crs1; } if (this.currentEntity != null) return currentEntity.Subtitle; } return (string)this.GetValue(SubtitleProperty); }; if (!Dispatcher.CheckAccess()) return (string)this.Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[] { null }); else return (string)d(null); } set { System.Threading.SendOrPostCallback d = delegate(object v) { if (currentEntity.Subtitle != value) { currentEntity.Subtitle = value; this.IsDirty = true; SaveRequested = true; } }; if (!Dispatcher.CheckAccess()) this.Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[] { value }); else d(value); } }
        /// <summary>
        /// Read as Utc-kinded and stored as Unspecified-kinded. The setter compares before
        /// converting, and DateTime equality ignores kind, so a value that differs only in kind is
        /// not written.
        /// </summary>
        public DateTime? Date { get { System.Windows.Threading.DispatcherOperationCallback d = delegate(object v) { if (UseCache) { if (currentEntity == null) { GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord14 crs1 = this.WeakEntity?.FindRecord(fileId); if (crs1 != null) Entity = crs1; } if (this.currentEntity != null) return ConvertDateKind(currentEntity.Date, true); } return (DateTime?)this.GetValue(DateProperty); }; if (!Dispatcher.CheckAccess()) return (DateTime?)this.Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[] { null }); else return (DateTime?)d(null); } set { System.Threading.SendOrPostCallback d = delegate(object v) { if (currentEntity.Date != value) { currentEntity.Date = ConvertDateKind(value, false); this.IsDirty = true; SaveRequested = true; } }; if (!Dispatcher.CheckAccess()) this.Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[] { value }); else d(value); } }
        public string Code { get { System.Windows.Threading.DispatcherOperationCallback d = delegate(object v) { if (UseCache) { if (currentEntity == null) { GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord14 crs1 = this.WeakEntity?.FindRecord(fileId); if (crs1 != null) Entity = crs1; } if (this.currentEntity != null) return currentEntity.Code; } return (string)this.GetValue(CodeProperty); }; if (!Dispatcher.CheckAccess()) return (string)this.Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[] { null }); else return (string)d(null); } set { System.Threading.SendOrPostCallback d = delegate(object v) { if (currentEntity.Code != value) { currentEntity.Code = value; this.IsDirty = true; SaveRequested = true; } }; if (!Dispatcher.CheckAccess()) this.Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[] { value }); else d(value); } }
        public string Reference { get { System.Windows.Threading.DispatcherOperationCallback d = delegate(object v) { if (UseCache) { if (currentEntity == null) { GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord14 crs1 = this.WeakEntity?.FindRecord(fileId); if (crs1 != null) Entity = crs1; } if (this.currentEntity != null) return currentEntity.Reference; } return (string)this.GetValue(ReferenceProperty); }; if (!Dispatcher.CheckAccess()) return (string)this.Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[] { null }); else return (string)d(null); } set { } } 
        public string Origin { get { System.Windows.Threading.DispatcherOperationCallback d = delegate(object v) { if (UseCache) { if (currentEntity == null) { GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord14 crs1 = this.WeakEntity?.FindRecord(fileId); if (crs1 != null) Entity = crs1; } if (this.currentEntity != null) return currentEntity.Origin; } return (string)this.GetValue(OriginProperty); }; if (!Dispatcher.CheckAccess()) return (string)this.Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[] { null }); else return (string)d(null); } set { } } 
        public string Label { get { System.Windows.Threading.DispatcherOperationCallback d = delegate(object v) { if (UseCache) { if (currentEntity == null) { GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord14 crs1 = this.WeakEntity?.FindRecord(fileId); if (crs1 != null) Entity = crs1; } if (this.currentEntity != null) return currentEntity.Label; } return (string)this.GetValue(LabelProperty); }; if (!Dispatcher.CheckAccess()) return (string)this.Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[] { null }); else return (string)d(null); } set { System.Threading.SendOrPostCallback d = delegate(object v) { if (currentEntity.Label != value) { currentEntity.Label = value; this.IsDirty = true; SaveRequested = true; } }; if (!Dispatcher.CheckAccess()) this.Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[] { value }); else d(value); } }
        public DateTime? ExpiryDate { get { System.Windows.Threading.DispatcherOperationCallback d = delegate(object v) { if (UseCache) { if (currentEntity == null) { GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord14 crs1 = this.WeakEntity?.FindRecord(fileId); if (crs1 != null) Entity = crs1; } if (this.currentEntity != null) return ConvertDateKind(currentEntity.ExpiryDate, true); } return (DateTime?)this.GetValue(ExpiryDateProperty); }; if (!Dispatcher.CheckAccess()) return (DateTime?)this.Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[] { null }); else return (DateTime?)d(null); } set { System.Threading.SendOrPostCallback d = delegate(object v) { if (currentEntity.ExpiryDate != value) { currentEntity.ExpiryDate = ConvertDateKind(value, false); this.IsDirty = true; SaveRequested = true; } }; if (!Dispatcher.CheckAccess()) this.Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[] { value }); else d(value); } }

        /// <summary>
        /// Only relabels the kind with SpecifyKind; the clock value is never shifted. frm true
        /// gives Utc (read side), and false gives Unspecified (write side). Example: 10:00 Local
        /// reads as 10:00 Utc, and 10:00 Utc is stored as 10:00 Unspecified.
        /// </summary>
        private DateTime ConvertDateKind(DateTime dt, bool frm)
        {
            if (frm)
            {
                if (dt.Kind != DateTimeKind.Utc)
                    return DateTime.SpecifyKind(dt, DateTimeKind.Utc);
                else return dt;
            }
            else
            {
                if (dt.Kind != DateTimeKind.Unspecified)
                    return DateTime.SpecifyKind(dt, DateTimeKind.Unspecified);
                else return dt;
            }
        }
        /// <summary>
        /// Null passes through unchanged in both directions.
        /// </summary>
        private DateTime? ConvertDateKind(DateTime? dt, bool frm)
        {
            if (!dt.HasValue) return dt;
            else
                return ConvertDateKind(dt.Value, frm);
        }

        /// <summary>
        /// Last view found for this item. EntryCacheItem reuses it until its record is committed.
        /// </summary>
        private FileItemView cacheItem = null;

        /// <summary>
        /// The getter reuses the cached view while its DataContext record is not committed;
        /// otherwise it looks the view up again by FileId. The setter, with the sync view disabled,
        /// stores the view's DataContext as the record's AccessKey before caching the view. That
        /// value is null when the DataContext is not an AccessKeyEntry.
        /// </summary>
        public FileItemView EntryCacheItem
        {
            get
            {
                if (cacheItem != null && !((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)cacheItem.DataContext).IsCommitted)
                    return cacheItem;
                else
                {
                    // Can return null when no view has this key. That null is cached, and the next
                    // read looks it up again.
                    cacheItem = FileSystemSyncView.FileMessages.FindItemByKey(FileId);
                    return cacheItem;
                }
            }
            set { if (!FileSystemSyncView.IsEnabled) ((Data.FileSystemVShellDB.FileEntry6)Entity).AccessKey = value.DataContext as AccessKeyEntry; cacheItem = value; }
        }

        /// <summary>
        /// Dispatcher passed to the last BeginLoadItems. EndLoadItems refreshes the view and runs
        /// the callback on its thread.
        /// </summary>
        private System.Windows.Threading.Dispatcher loadDispatcher = null;
        /// <summary>
        /// Backing field for the Items view; null means not loaded. Save, Discard, the Items setter
        /// and the Refresh queries reset it to force a reload.
        /// </summary>
        private ShellDatabaseView items = null;
        /// <summary>
        /// EndLoadItems sets it, and each background load resets it before taking the lock.
        /// </summary>
        private bool loadCompleted = false;

        /// <summary>
        /// EntryCacheItem always comes first. Union drops duplicates and keeps first-seen order.
        /// With no extras the result is a one-element array, and that element is null when no view
        /// was found.
        /// </summary>
        public virtual IDocumentEntity[] Children
        {
            get
            {
                if (ExtraChildren == null || ExtraChildren.Length <= 0)
                    return new IDocumentEntity[] { EntryCacheItem };
                else
                    return (new IDocumentEntity[] { EntryCacheItem }).Union<IDocumentEntity>(ExtraChildren).ToArray();
            }
        }

        /// <summary>
        /// Acts only for null or for a list containing RecordKind.All. It drops the view and, with
        /// the sync view disabled, marks the record not loaded, so the next load reads its items
        /// again. Other kinds are ignored.
        /// </summary>
        public virtual void Save(RecordKind[] kinds = null)
        {
            if (kinds == null || kinds.Contains(RecordKind.All))
            {
                items = null; if (!FileSystemSyncView.IsEnabled)
                {
                    ((Data.FileSystemVShellDB.FileEntry6)Entity).IsLoaded
                        = false;
                }
            }
        }

        /// <summary>
        /// Like Save with RecordKind.All, but it takes no kinds and also empties the record's Items
        /// collection.
        /// </summary>
        public virtual void Discard()
        {
            items = null;
            if (!FileSystemSyncView.IsEnabled)
            {
                ((Data.FileSystemVShellDB.FileEntry6)Entity).IsLoaded = false;
                ((Data.FileSystemVShellDB.FileEntry6)Entity).Items.Clear();
            }
        }

        /// <summary>
        /// The getter loads on first use, with the page's settings or the fallback ones. The setter
        /// honors only null, which drops the view; any other value is ignored.
        /// </summary>
        public ShellDatabaseView Items
        {
            get
            {
                if (items == null) LoadItems();
                return items;
            }
            set
            {
                if (value == null) items = null;
            }
        }

        /// <summary>
        /// With a paged document, passes its MinGroups and CurrentPageIndex as the page number and
        /// size arguments; otherwise passes 20 and 50. Never refreshes.
        /// </summary>
        public void LoadItems()
        {
            if (page != null && page.Document != null)
                LoadItems(page.Document.MinGroups, page.Document.CurrentPageIndex, false);
            else
                LoadItems(20, 50, false);
        }
        /// <summary>
        /// Synchronous load. Without Refresh, an existing view is kept untouched. The view is
        /// created only when missing, so with Refresh an existing view is reused and reconfigured.
        /// Example: on a new item, LoadItems(20, 50, false) creates a view with MinGroups 20,
        /// MaxPages 20 and ItemsPerPage 50.
        /// </summary>
        public void LoadItems(int pageNumber, int pageSize, bool Refresh)
        {
            if (Refresh == false && items != null) return;
            if (items == null) items = new ShellDatabaseView();
            // MaxPages is reset to match whenever MinGroups changes.
            if (items.MinGroups != pageNumber)
            {
                items.MinGroups = pageNumber;
                items.MaxPages = pageNumber;
            }
            if (items.ItemsPerPage != pageSize)
                items.ItemsPerPage = pageSize;
            // With the sync view enabled, the view gets no source records. Otherwise it needs a
            // FileEntry6 record attached, and Refresh clears the record's loaded flag before its
            // items are handed over.
            if (!FileSystemSyncView.IsEnabled)
            {
                if (Refresh)
                    ((Data.FileSystemVShellDB.FileEntry6)Entity).IsLoaded = false;
                items.SourceRecords = ((Data.FileSystemVShellDB.FileEntry6)Entity).Items;
            }
        }

        /// <summary>
        /// Same fallback settings as LoadItems(), but the load runs in the background.
        /// </summary>
        public IAsyncResult BeginLoadItems(System.Windows.Threading.Dispatcher dispatcher, AsyncCallback callback, object asyncState)
        {
            if (page != null && page.Document != null)
                return BeginLoadItems(page.Document.MinGroups, page.Document.CurrentPageIndex, false, dispatcher, callback, asyncState);
            else
                return BeginLoadItems(20, 50, false, dispatcher, callback, asyncState);
        }
        /// <summary>
        /// Without Refresh and with a view already loaded, calls the callback at once on the
        /// caller's thread with a completed result and returns null. Otherwise it runs the load
        /// through a delegate BeginInvoke and finishes in EndLoadItems on the given dispatcher.
        /// </summary>
        public IAsyncResult BeginLoadItems(int pageNumber, int pageSize, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, AsyncCallback callback, object asyncState)
        {
            if (Refresh == false && items != null)
            {
                if (callback != null) callback(new CompletedAsyncResult() { AsyncState = asyncState });
                return null;
            }

            // One field per item, so a later BeginLoadItems replaces it, even while an earlier
            // load is still running.
            loadDispatcher = dispatcher;
            // Tells the completion callback below not to call EndLoadItems when the worker has
            // already done so.
            bool itemsSkipped = false;
            Action crs1 = delegate()
            {
                loadCompleted = false;

                bool lockTaken = false;
                try
                {
                    // Locks on this item. lockTaken ensures the finally releases only a lock that
                    // was actually taken.
                    System.Threading.Monitor.Enter(this, ref lockTaken);

                    // True only if an EndLoadItems ran after the reset above. The caller's
                    // callback is then completed here, inside the lock, and the load work is
                    // skipped.
                    if (loadCompleted)
                    {
                        itemsSkipped = true;
                        EndLoadItems(new CompletedAsyncResult() { AsyncState = asyncState }, callback);
                        return;
                    }
                    // Always a fresh view, built on the dispatcher's thread through a blocking
                    // Invoke, whereas LoadItems reuses an existing view.
                    dispatcher.Invoke(new Action(() => { items = new ShellDatabaseView(); }));

                    if (items.MinGroups != pageNumber)
                    {
                        items.MinGroups = pageNumber;
                        items.MaxPages = pageNumber;
                    }
                    if (items.ItemsPerPage != pageSize)
                        items.ItemsPerPage = pageSize;
                    if (!FileSystemSyncView.IsEnabled)
                    {
                        if (Refresh)
                        ((Data.FileSystemVShellDB.FileEntry6)Entity).IsLoaded
                            = false;
                        items.SourceRecords = ((Data.FileSystemVShellDB.FileEntry6)Entity).Items;
                    }
                }
                finally
                {
                    if (lockTaken) System.Threading.Monitor.Exit(this);
                }
            };
            // Runs when the worker delegate finishes and hands its async result to EndLoadItems,
            // unless the worker skipped.
            AsyncCallback crs2 = new AsyncCallback((System.IAsyncResult ar) => { if (!itemsSkipped) EndLoadItems(ar, callback); });
            // Returns the delegate's own async result. On the skip path, the callback receives a
            // separate completed result instead.
            return crs1.BeginInvoke(crs2, asyncState);
        }

        /// <summary>
        /// Marks the load done, then re-invokes itself on the load dispatcher with a blocking
        /// Invoke. There it refreshes the view and calls the caller's callback with the result. It
        /// needs a prior BeginLoadItems to have set the dispatcher.
        /// </summary>
        public void EndLoadItems(IAsyncResult result, AsyncCallback callback)
        {
            loadCompleted = true;

            if (!loadDispatcher.CheckAccess())
            {
                loadDispatcher.Invoke(new AsyncInvoker(EndLoadItems), new object[] { result, callback });
            }
            else
            {
                items.Refresh();

                if (callback != null) callback(result);
            }
        }

        /// <summary>
        /// Null here. Subclasses can return entries, which Children appends after EntryCacheItem.
        /// </summary>
        protected virtual IDocumentEntity[] ExtraChildren { get { return null; } }
        /// <summary>
        /// Always true in this class; virtual for subclasses.
        /// </summary>
        public virtual bool IsReadOnly2 { get { return true; } }

        /// <summary>
        /// With the sync view disabled, collects the documents of Items, loading it if needed. With
        /// it enabled, the result is empty.
        /// </summary>
        public virtual IDocumentEntity[] Siblings
        {
            get
            {
                IPagedDocument[] documents = new IPagedDocument[0];
                List<IDocumentEntity> result = new List<IDocumentEntity>();
                foreach (IPagedDocument crs in documents)
                    result.AddRange(crs.GetDocuments());

                if (!FileSystemSyncView.IsEnabled)
                {
                    IPagedDocument[] ownDocuments = new IPagedDocument[] { Items };
                    foreach (IPagedDocument crs in ownDocuments)
                        result.AddRange(crs.GetDocuments());
                }

                return result.ToArray();
            }
        }

        /// <summary>
        /// Cached filter hosts; null means they are rebuilt on the next read.
        /// </summary>
        private PageHost[] filters = null;
        /// <summary>
        /// Built once and cached. With the sync view disabled, holds one host of kind All whose
        /// identifier "FileEMails" is the key the query methods answer. With it enabled, holds an
        /// empty array, which stays cached until the setter is given null, the only value it
        /// accepts.
        /// </summary>
        public virtual PageHost[] Filters
        {
            get
            {
                if (filters == null)
                {
                    List<PageHost> list = new List<PageHost>();

                    if (!FileSystemSyncView.IsEnabled)
                    {
                        // A ViewFactory, when set, supplies the host; otherwise a plain PageHost
                        // is used.
                        PageHost host = FileSystemSyncView.ViewFactory == null ? new PageHost() : FileSystemSyncView.ViewFactory.Create();
                        host.Kind = RecordKind.All;
                        host.DefaultKind = RecordKind.All;
                        host.Identifier = "FileEMails";
                        host.IsDefault = false;
                        list.Add(host);
                    }

                    filters = list.ToArray();
                }

                return filters;
            }
            set
            {
                if (value == null)
                    filters = null;
            }
        }

        /// <summary>
        /// For "FileEMails" with the sync view disabled, it brackets the work with the page
        /// document's OnActivated and OnDeactivated. It drops the view on Refresh, loads with the
        /// host's MinGroups and CurrentPageIndex, binds the host to Items and returns all its
        /// items. Returns null when the sync view is enabled, and an empty array for other keys.
        /// </summary>
        public virtual IDocumentEntity[] Select(PageHost host, string key, bool Refresh)
        {
            switch (key)
            {
                case "FileEMails":
                    if (!FileSystemSyncView.IsEnabled)
                    {
                        if (page != null) page.Document.OnActivated();
                        if (Refresh)
                            items = null;
                        LoadItems(host.MinGroups, host.CurrentPageIndex, Refresh);
                        if (host != null) host.View = Items;
                        IDocumentEntity[] Result = Items.GetAllItems();
                        if (page != null) page.Document.OnDeactivated();
                        return Result;
                    }
                    return null;
            }
            return new IDocumentEntity[0];
        }

        /// <summary>
        /// Asynchronous first half of Select: activates the page document and starts
        /// BeginLoadItems, without calling OnDeactivated. Together with Collect it covers Select's
        /// steps. Returns null for other keys, with the sync view enabled, or when BeginLoadItems
        /// completes at once.
        /// </summary>
        public virtual IAsyncResult BeginSelect(PageHost host, string key, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, AsyncCallback callback, object asyncState)
        {
            switch (key)
            {
                case "FileEMails":
                    if (!FileSystemSyncView.IsEnabled)
                    {
                        if (page != null) page.Document.OnActivated();
                        if (Refresh)
                            items = null;
                        return BeginLoadItems(host.MinGroups, host.CurrentPageIndex, Refresh, dispatcher, callback, asyncState);
                    }
                    break;
            }
            return null;
        }

        /// <summary>
        /// Second half matching BeginSelect: binds the host, returns all items from the view and
        /// calls OnDeactivated. It loads, through the Items getter, only if no view exists. Its
        /// null and empty-array returns match Select's.
        /// </summary>
        public virtual IDocumentEntity[] Collect(PageHost host, string key, bool Refresh)
        {
            switch (key)
            {
                case "FileEMails":
                    if (!FileSystemSyncView.IsEnabled)
                    {
                        if (host != null) host.View = Items;
                        IDocumentEntity[] Result = Items.GetAllItems();
                        if (page != null) page.Document.OnDeactivated();
                        return Result;
                    }
                    return null;
            }
            return new IDocumentEntity[0];
        }

        /// <summary>
        /// Like Select, but returns the view's pages (GetPages) instead of its items.
        /// </summary>
        public virtual IPageSource[] Search(PageHost host, string key, bool Refresh)
        {
            switch (key)
            {
                case "FileEMails":
                    if (!FileSystemSyncView.IsEnabled)
                    {
                        if (page != null) page.Document.OnActivated();
                        if (Refresh)
                            items = null;
                        LoadItems(host.MinGroups, host.CurrentPageIndex, Refresh);
                        if (host != null) host.View = Items;
                        IPageSource[] Result = Items.GetPages();
                        if (page != null) page.Document.OnDeactivated();
                        return Result;
                    }
                    return null;
            }
            return new IPageSource[0];
        }

        /// <summary>
        /// Same steps as BeginSelect; Lookup holds the matching second half.
        /// </summary>
        public virtual IAsyncResult BeginSearch(PageHost host, string key, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, AsyncCallback callback, object asyncState)
        {
            switch (key)
            {
                case "FileEMails":
                    if (!FileSystemSyncView.IsEnabled)
                    {
                        if (page != null) page.Document.OnActivated();
                        if (Refresh)
                            items = null;
                        return BeginLoadItems(host.MinGroups, host.CurrentPageIndex, Refresh, dispatcher, callback, asyncState);
                    }
                    break;
            }
            return null;
        }

        /// <summary>
        /// Second half matching BeginSearch: binds the host, returns GetPages and calls
        /// OnDeactivated.
        /// </summary>
        public virtual IPageSource[] Lookup(PageHost host, string key, bool Refresh)
        {
            switch (key)
            {
                case "FileEMails":
                    if (!FileSystemSyncView.IsEnabled)
                    {
                        if (host != null) host.View = Items;
                        IPageSource[] Result = Items.GetPages();
                        if (page != null) page.Document.OnDeactivated();
                        return Result;
                    }
                    return null;
            }
            return new IPageSource[0];
        }

        /// <summary>
        /// Like Search, but returns only the pages already loaded (GetLoadedPages).
        /// </summary>
        public virtual IPageSource[] Resolve(PageHost host, string key, bool Refresh)
        {
            switch (key)
            {
                case "FileEMails":
                    if (!FileSystemSyncView.IsEnabled)
                    {
                        if (page != null) page.Document.OnActivated();
                        if (Refresh)
                            items = null;
                        LoadItems(host.MinGroups, host.CurrentPageIndex, Refresh);
                        if (host != null) host.View = Items;
                        IPageSource[] Result = Items.GetLoadedPages();
                        if (page != null) page.Document.OnDeactivated();
                        return Result;
                    }
                    return null;
            }
            return new IPageSource[0];
        }

        /// <summary>
        /// Same steps as BeginSelect; Find holds the matching second half.
        /// </summary>
        public virtual IAsyncResult BeginResolve(PageHost host, string key, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, AsyncCallback callback, object asyncState)
        {
            switch (key)
            {
                case "FileEMails":
                    if (!FileSystemSyncView.IsEnabled)
                    {
                        if (page != null) page.Document.OnActivated();
                        if (Refresh)
                            items = null;
                        return BeginLoadItems(host.MinGroups, host.CurrentPageIndex, Refresh, dispatcher, callback, asyncState);
                    }
                    break;
            }
            return null;
        }

        /// <summary>
        /// Second half matching BeginResolve: binds the host, returns GetLoadedPages and calls
        /// OnDeactivated.
        /// </summary>
        public virtual IPageSource[] Find(PageHost host, string key, bool Refresh)
        {
            switch (key)
            {
                case "FileEMails":
                    if (!FileSystemSyncView.IsEnabled)
                    {
                        if (host != null) host.View = Items;
                        IPageSource[] Result = Items.GetLoadedPages();
                        if (page != null) page.Document.OnDeactivated();
                        return Result;
                    }
                    return null;
            }
            return new IPageSource[0];
        }

        /// <summary>
        /// For "FileEMails", when Items can go next, shifts its pages forward by MinGroups and
        /// returns the resulting ExtraGroups; for example, MinGroups 20 shifts by +20. Returns null
        /// when the shift reports failure or the sync view is enabled, and an empty array for other
        /// keys.
        /// </summary>
        public virtual IPageSource[] FindByName(string key)
        {
            bool shifted = true; List<IPageSource> list;
            switch (key)
            {
                case "FileEMails":
                    if (FileSystemSyncView.IsEnabled) return null;
                    list = new List<IPageSource>();
                    // ShiftPagesLocked reports through shifted whether the move happened, and
                    // ExtraGroups are copied only then.
                    if (Items.CanGoNext)
                    {
                        Items.ShiftPagesLocked(Items.MinGroups, out shifted);
                        if (shifted) { foreach (IPageSource crs in Items.ExtraGroups) list.Add(crs); }
                    }
                    // shifted starts true, so when the shift is not attempted the result is an
                    // empty array rather than null.
                    return shifted ? list.ToArray() : null;
                default:
                    return new IPageSource[0];
            }
        }
        /// <summary>
        /// Mirror of FindByName that moves backward. It requires CanGoPrevious and shifts by minus
        /// MinGroups, for example -20 when MinGroups is 20.
        /// </summary>
        public virtual IPageSource[] FindByPath(string key)
        {
            bool shifted = true; List<IPageSource> list;
            switch (key)
            {
                case "FileEMails":
                    if (FileSystemSyncView.IsEnabled) return null;
                    list = new List<IPageSource>();
                    if (Items.CanGoPrevious)
                    {
                        Items.ShiftPagesLocked(-Items.MinGroups, out shifted);
                        if (shifted) { foreach (IPageSource crs in Items.ExtraGroups) list.Add(crs); }
                    }
                    return shifted ? list.ToArray() : null;
                default:
                    return new IPageSource[0];
            }
        }

        /// <summary>
        /// Marks the record committed through a cast, so a FileEntry6 record must be attached.
        /// Unlike the IsCommitted setter, it does not update IsCommittedProperty.
        /// </summary>
        public virtual void Commit()
        {
            ((Data.FileSystemVShellDB.FileEntry6)Entity).IsCommitted
                = true;
        }
    }
}
