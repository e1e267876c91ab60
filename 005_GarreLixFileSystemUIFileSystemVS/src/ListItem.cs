/*
 * Wraps one audio file record as a WPF dependency object so that each column of the record can be
 * bound in the UI, and keeps the record and those properties in step in both directions. Attaching
 * a record through Entity copies its columns into dependency properties on the object's dispatcher
 * thread. Edits made through the UI fire change callbacks, which call the CLR setters to write the
 * record and raise the dirty flags. Changes raised by the record flow back through
 * OnRecordPropertyChanged and InvokeChange. While IsBound is true, getters read the live record,
 * resolving it lazily through Owner by the cached file id, and most record access is marshalled to
 * the Dispatcher. The rest of the class builds and pages an AudioStreamViewModel window of child
 * streams for the "FileCustomAudioStreams" filter, either at once through EnsureWindow or on a
 * worker thread through BeginLoadPage; most of these paths only act while
 * FileSystemSyncView.IsInitialized is false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

using GarreLix.FileSystem.Data;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class ListItem : DependencyObject, IDocumentEntity, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
    {
        #region Identifier Property
        /// <summary>
        /// Read-only key with a default of "FileAudioStream". Being protected, only this type and
        /// its subclasses hold the key needed to set it. Without a SetValue against the key,
        /// Identifier returns that metadata default.
        /// </summary>
        protected static readonly DependencyPropertyKey IdentifierProperty = DependencyProperty.RegisterReadOnly("Identifier", typeof(string), typeof(ListItem), new UIPropertyMetadata("FileAudioStream"));

        /// <summary>The Identifier / Таблица dependency property's name.</summary>
        public string Identifier
        {
            get { return (string)GetValue(IdentifierProperty.DependencyProperty); }
        }
        #endregion Identifier Property
        
        /// <summary>
        /// Virtual, and ToString returns it, so an override here also changes how the item prints
        /// in lists that show items without a template.
        /// </summary>
        public virtual string DisplayName

        {
            // The flag passed to FormatDisplayName is not read by it. Example: a FileId of "  A1 "
            // yields "FileID = A1".
            get { return FormatDisplayName(true); }
        }

        /// <summary>
        /// Reads FileId through its getter, which may marshal to the dispatcher and resolve the
        /// record. A null FileId shows as empty.
        /// </summary>
        private  string FormatDisplayName(bool full)
        {
            return string.Format("FileID = {0}", FileId?.Trim());
        }

        #region IsHidden Property
        /// <summary>
        /// Constant false: items are never reported as hidden.
        /// </summary>
        public bool IsHidden
        {
           get { return (false); }
        }

        #endregion IsHidden Property
        
        /// <summary>
        /// The setter discards what it is given, so the list created with the field is the only
        /// instance returned, and callers add to it in place. Entries are WeakReferences, so a
        /// listed observer can still be collected.
        /// </summary>
        public List<WeakReference> Observers
        {
            get { return observers; }
            set
            { }
        }

        /// <summary>
        /// Goes through Entity rather than the field, so reading Record can trigger the lazy
        /// resolve through Owner.
        /// </summary>
        public GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase Record
        {
            get { return Entity; }
        }

        /// <summary>
        /// Held weakly, so the item does not keep its filter alive. Reads give null when nothing
        /// was set or the target has been collected; setting null stores a WeakReference to null,
        /// which also reads back as null.
        /// </summary>
        public AudioColumns.FilterBase Owner
        {
            get { return ownerReference == null ? null : ownerReference.Target as AudioColumns.FilterBase; }
            set { ownerReference = new WeakReference(value); }
        }
        
        /// <summary>
        /// WPF item controls call ToString when no template is set, so this text is what a plain
        /// list shows.
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }
        #region ViewMode Property
        /// <summary>
        /// Pure UI state with no change callback, so changing the mode never touches the record.
        /// </summary>
        public static readonly DependencyProperty ViewModeProperty =
               DependencyProperty.Register("ViewMode", typeof(ContentMode), typeof(ListItem),
               new UIPropertyMetadata(ContentMode.Normal));

        /// <summary>
        /// Режим формы
        /// </summary>
        public ContentMode ViewMode
        {
            get { return (ContentMode)GetValue(ViewModeProperty); }
            set { SetValue(ViewModeProperty, value); }
        }
        #endregion ViewMode Property
        #region Document Property
        /// <summary>
        /// Null until page is set; otherwise the page's active filter, which the paging helpers
        /// also read for their start and size.
        /// </summary>
        public IPagedDocument Document
        {
            get
            {
                return page == null ? null : page.ActiveFilter;
            }
        }
        #endregion Document Property

        


        /// <summary>
        /// Created once with the item; the Observers setter cannot replace it.
        /// </summary>
        private List<WeakReference> observers = new List<WeakReference>();
        private WeakReference ownerReference = null;
        /// <summary>
        /// Backing store for page; no notification is raised when it changes.
        /// </summary>
        private SortableItemList2 currentPage = null;

        /// <summary>
        /// EnsureWindow and BeginLoadPage take their paging values from this page's active filter
        /// when it is set, and the Select, Search and Resolve families attach and detach context
        /// handlers on it.
        /// </summary>
        public SortableItemList2 page
        {
            get { return currentPage; }
            set
            {
                currentPage = value;
            }
        }

        /// <summary>
        /// A free slot for callers; nothing in this class reads it.
        /// </summary>
        public object Tag = null;

        /// <summary>
        /// Built once in the constructor so the same delegate instance is used for both += and -=;
        /// a fresh delegate on each -= would still compare equal, but one instance keeps subscribe
        /// and unsubscribe plainly paired.
        /// </summary>
        private PropertyChangedEventHandler _delChanged = null;
        /// <summary>
        /// The attached record. Only AudioRecordAlt instances are kept here, and most getters and
        /// setters below read this field directly rather than Entity.
        /// </summary>
        private GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt record = null;
        /// <summary>
        /// True only while AttachEntity clears the properties. The ClearValue calls fire change
        /// callbacks that read Entity, and this flag stops that read from resolving a record
        /// through Owner in the middle of the clear.
        /// </summary>
        private bool isClearing = false;
        /// <summary>
        /// Last file id copied from a record. It survives a release of the record, because the
        /// clear path does not reset it, so a later lazy resolve through Owner can find the same
        /// record again.
        /// </summary>
        private string fileIdKey = null;

        /// <summary>
        /// Used for blank items. Creating the handler here is what lets the entity constructor
        /// subscribe to the record.
        /// </summary>
        public ListItem()
        {
            _delChanged = new PropertyChangedEventHandler(OnRecordPropertyChanged);
        }

        /// <summary>
        /// Chains to this() first, so _delChanged exists before the Entity setter subscribes with
        /// it.
        /// </summary>
        public ListItem(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord22 entity)
            : this()
        {
            Entity = entity;
        }

        public virtual GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord22 Entity
        {
            get
            {
                // Lazy resolve. When no record is held, Owner, if set and still alive, is asked for
                // it by fileIdKey. During a clear this step is skipped.
                if (record == null && !isClearing)
                {
                    var loaded = Owner?.ResolveItem(fileIdKey);
                    // Assigning through the setter, not the field, makes the resolved record
                    // subscribed and its columns copied into the properties before it is returned.
                    if (loaded != null) Entity = loaded;
                }
                return record;
            }
            set
            {
                // The same record again is a no-op, so it is not subscribed twice and its columns
                // are not copied again.
                if (value == record) return;
                // The old record is unsubscribed only when it is being replaced by null or another
                // AudioRecordAlt; for a value of any other type the old record stays stored and
                // subscribed.
                if (record != null && (value == null || value is GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt)) record.PropertyChanged -= _delChanged;
                // Releasing does not call AttachEntity, so the dependency properties keep the last
                // copied values and fileIdKey is kept for a later resolve.
                if (value == null) record = null;
                // Only AudioRecordAlt values are stored and attached. Null releases the record;
                // values of other types are not attached.
                if (value is GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt)
                {
                    record = value as GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt;
                    if (record != null) record.PropertyChanged += _delChanged;
                    AttachEntity(record);
                }
            }
        }

        /// <summary>
        /// Reassigns record by cast. A value that is not an AudioRecordAlt, or null, leaves record
        /// null and takes the clear branch; that branch is reached only when a subclass or caller
        /// invokes this method directly, because the Entity setter passes only AudioRecordAlt
        /// values.
        /// </summary>
        protected virtual void AttachEntity(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord22 value)
        {
            record = value as GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt;
            if (record != null)
            {
                // SetValue may only run on the thread that owns this object, so the copy is
                // wrapped to be run on the dispatcher.
                SendOrPostCallback load = delegate(object state)
                {
                    // FileIdProperty has no change callback, so this copy does not write back into
                    // the record; fileIdKey is updated right after so lazy resolves use the new
                    // id.
                    SetValue(FileIdProperty, record.FileId);
                    fileIdKey = record.FileId;
                    SetValue(FileNameProperty, record.FileName);
                    SetValue(FilePathProperty, record.FilePath);
                    SetValue(FileTypeProperty, record.FileType);
                    SetValue(TitleProperty, record.Title);
                    SetValue(DurationProperty, record.Duration);
                    SetValue(TrackNumberProperty, record.TrackNumber);
                    SetValue(ArtistProperty, record.Artist);
                    SetValue(SampleRateProperty, record.SampleRate);
                    // Reads record.CacheThumbnails. When it is false the image is not copied here
                    // and the property keeps its previous value, leaving Thumbnail reads to decode
                    // from the record.
                    if (CacheThumbnails)
                    {
                        // Raising copyingThumbnail makes the Thumbnail change callback return
                        // early, so copying the image in does not encode it straight back into the
                        // record.
                        copyingThumbnail = true;
                        // BitmapSource is compared by reference and DecodeImage builds a new
                        // object on each call, so whenever the record holds bytes that decode, the
                        // image is decoded twice and set; only when both sides are null is the set
                        // skipped.
                        if ((BitmapSource)GetValue(ThumbnailProperty) != DecodeImage(record.Thumbnail != null ? record.Thumbnail.ToArray() : null))
                            SetValue(ThumbnailProperty, DecodeImage(record.Thumbnail != null ? record.Thumbnail.ToArray() : null));
                        copyingThumbnail = false;
                    }
                    SetValue(CommentProperty, record.Comment);
                };
                // Invoke is synchronous at Background priority: a caller on another thread waits
                // until the dispatcher has run the copy. The one-element array passes a single
                // null as the callback state.
                if (Dispatcher.CheckAccess() == false)
                {
                    Dispatcher.Invoke(load, DispatcherPriority.Background, new object[1]);
                }
                else
                {
                    load(null);
                }
            }
            else
            {
                SendOrPostCallback clear = delegate(object state)
                {
                    // Set before any ClearValue, because each clear can fire a change callback
                    // that reads Entity.
                    isClearing = true;
                    // ClearValue returns each property to its metadata default of null. The change
                    // callbacks that fire still see no record, because record is already null
                    // here, so they return without writing anything.
                    ClearValue(FileIdProperty);
                    ClearValue(FileNameProperty);
                    ClearValue(FilePathProperty);
                    ClearValue(FileTypeProperty);
                    ClearValue(TitleProperty);
                    ClearValue(DurationProperty);
                    ClearValue(TrackNumberProperty);
                    ClearValue(ArtistProperty);
                    ClearValue(SampleRateProperty);
                    ClearValue(ThumbnailProperty);
                    ClearValue(CommentProperty);
                    isClearing = false;
                };
                if (Dispatcher.CheckAccess() == false)
                {
                    Dispatcher.Invoke(clear, DispatcherPriority.Background, new object[1]);
                }
                else
                {
                    clear(null);
                }
            }
            // These resets must come after the copy above. Every SetValue there but the thumbnail's
            // fires a callback that writes back into the record. Resetting last means a freshly attached
            // record starts out clean.
            // HasPendingChanges is static and shared by every ListItem, so it is left as is
            // because other items may have raised it.
            IsDirty = false;
        }

        /// <summary>
        /// Virtual so subclasses can supply their own event storage.
        /// </summary>
        public virtual event PropertyChangingEventHandler PropertyChanging;

        public virtual event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Uses one shared args object with an empty property name, so no single property is named
        /// in the notification.
        /// </summary>
        protected virtual void RaisePropertyChanging()
        {
            if (PropertyChanging != null) PropertyChanging(this, emptyChangingArgs);
        }

        /// <summary>
        /// A new args object is built per call, naming the property given.
        /// </summary>
        protected virtual void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Routes record notifications. A record flagged IsDeferred is in the middle of a write
        /// made by one of this item's own change callbacks, so the properties already hold the
        /// value and the event is only forwarded with the record as sender; any other change is
        /// copied into the properties first by InvokeChange.
        /// </summary>
        private void OnRecordPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var changed = sender as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord22;
            if (changed.IsDeferred)
            {
                if (PropertyChanged != null) PropertyChanged(sender, e);
            }
            else
            {
                InvokeChange(changed, e);
            }
        }

        /// <summary>
        /// Reads the new value from the record field, not from the entity argument, and copies the
        /// named column into its dependency property. Property names outside the switch are only
        /// forwarded.
        /// </summary>
        protected virtual void InvokeChange(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord22 entity, PropertyChangedEventArgs eventArgs)
        {
            SendOrPostCallback update = delegate(object state)
            {
                // Taken when the delegate runs on the dispatcher, so it is the record attached at
                // that moment.
                var current = (GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord22)record;
                switch (eventArgs.PropertyName)
                {
                    case "FileId":
                        // String equality compares content, so an unchanged value skips the
                        // SetValue and its change callback.
                        if ((string)GetValue(FileIdProperty) != current.FileId)
                        {
                            SetValue(FileIdProperty, current.FileId);
                            // Kept in step with the property so later lazy resolves through Owner
                            // use the new id.
                            fileIdKey = current.FileId;
                        }
                        break;
                    case "FileName":
                        if ((string)GetValue(FileNameProperty) != current.FileName)
                            SetValue(FileNameProperty, current.FileName);
                        break;
                    case "FilePath":
                        if ((string)GetValue(FilePathProperty) != current.FilePath)
                            SetValue(FilePathProperty, current.FilePath);
                        break;
                    case "FileType":
                        if ((string)GetValue(FileTypeProperty) != current.FileType)
                            SetValue(FileTypeProperty, current.FileType);
                        break;
                    case "Title":
                        if ((string)GetValue(TitleProperty) != current.Title)
                            SetValue(TitleProperty, current.Title);
                        break;
                    case "Duration":
                        // Lifted nullable comparison: two nulls are equal, a null and a value
                        // differ. Example: a property of null and a record of 00:03:00 differ, so
                        // the property is set.
                        if ((TimeSpan?)GetValue(DurationProperty) != current.Duration)
                            SetValue(DurationProperty, current.Duration);
                        break;
                    case "TrackNumber":
                        // Same lifted check: a property of 3 against a record of 4 differs, so 4
                        // is written; two nulls are equal and skip the set.
                        if ((int?)GetValue(TrackNumberProperty) != current.TrackNumber)
                            SetValue(TrackNumberProperty, current.TrackNumber);
                        break;
                    case "Artist":
                        if ((string)GetValue(ArtistProperty) != current.Artist)
                            SetValue(ArtistProperty, current.Artist);
                        break;
                    case "SampleRate":
                        if ((int?)GetValue(SampleRateProperty) != current.SampleRate)
                            SetValue(SampleRateProperty, current.SampleRate);
                        break;
                    case "Thumbnail":
                        // As in AttachEntity, copyingThumbnail keeps the change callback from
                        // re-encoding the image back into the record, but here the copy runs
                        // whether or not CacheThumbnails is set.
                        copyingThumbnail = true;
                        if ((BitmapSource)GetValue(ThumbnailProperty) != DecodeImage(current.Thumbnail != null ? current.Thumbnail.ToArray() : null))
                            SetValue(ThumbnailProperty, DecodeImage(current.Thumbnail != null ? current.Thumbnail.ToArray() : null));
                        copyingThumbnail = false;
                        break;
                    case "Comment":
                        if ((string)GetValue(CommentProperty) != current.Comment)
                            SetValue(CommentProperty, current.Comment);
                        break;
                }
                // Raised after the property update, whether or not a case matched, so listeners
                // see the properties already updated. The record, not this item, is passed as
                // sender.
                if (PropertyChanged != null) PropertyChanged(entity, eventArgs);
            };
            // Synchronous, so when the record changes on a worker thread that thread waits until
            // the properties are updated and the event has been raised.
            if (Dispatcher.CheckAccess() == false)
            {
                Dispatcher.Invoke(update, DispatcherPriority.Background, new object[1]);
            }
            else
            {
                update(null);
            }
        }

        /// <summary>
        /// Same as Create(false): an item with a new, empty record.
        /// </summary>
        public static ListItem Create()
        {
            return Create(false);
        }

        /// <summary>
        /// A non-blank item gets a new AudioRecordAlt, which the constructor attaches and copies,
        /// and is then marked not visible and not bound on that record. When
        /// FileSystemSyncView.IsInitialized is true no non-blank item can be made and a plain
        /// Exception is thrown. A blank item has no record. Either way the item starts dirty.
        /// </summary>
        public static ListItem Create(bool blank)
        {
            ListItem item = null;
            if (!blank)
            {
                if (FileSystemSyncView.IsInitialized == false)
                    item = new ListItem(new GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt());
                else
                    throw new Exception("");
                // With IsBound false the column getters return the dependency property values
                // instead of reading the record.
                item.IsVisible = false;
                item.IsBound = false;
            }
            else
            {
                item = new ListItem();
            }
            if (item != null)
            {
                // Setting IsDirty to true also raises the shared HasPendingChanges flag for every
                // item.
                item.IsDirty = true;
            }
            return item;
        }

        /// <summary>
        /// Empty hook for subclasses; nothing here calls it.
        /// </summary>
        public virtual void OnActivated()
        {
        }

        public virtual void OnDeactivated()
        {
        }
        
        #region IsLocked Property

        /// <summary>
        /// Constant false: the item never reports itself locked.
        /// </summary>
        public bool IsLocked
        {
           get { return false; }
        }

        #endregion IsLocked Property

        
        /// <summary>
        /// Reads FileId through its getter. When bound and a record is present that value is the
        /// record's own id, so the assignment changes nothing; only when unbound does it copy the
        /// dependency property value into the record. A record must be attached.
        /// </summary>
        public void SyncFileId()
        {
            record.FileId = FileId;
        }
       
        #region IsDirty Property
        private bool isDirty = false;

        public bool IsDirty
        {
            get { return isDirty; }
            // Clearing the flag leaves HasPendingChanges as it was; only true is passed on to the
            // shared flag.
            set
            {
                isDirty = value;
                if (value) HasPendingChanges = true;
            }
        }

        #endregion IsDirty Property

        #region IsVisible Property

        /// <summary>
        /// Stored on the record. Reading Entity may resolve a record through Owner first; with no
        /// record the item reads as visible and a set is ignored.
        /// </summary>
        public bool IsVisible
        {
            get { return Entity != null ? Entity.IsVisible : true; }
            set { if (Entity != null) Entity.IsVisible = value; }
        }

        #endregion IsVisible Property

        #region IsBound Property

        /// <summary>
        /// Stored on the record, and true when there is none. That default is why an item without a
        /// record still tries the lazy resolve in every column getter.
        /// </summary>
        public bool IsBound
        {
            get { return Entity != null ? Entity.IsBound : true; }
            set { if (Entity != null) Entity.IsBound = value; }
        }

        #endregion IsBound Property


        #region IsExpanded Property
        /// <summary>
        /// UI-only state kept in the dependency property; nothing is written to the record.
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty =
               DependencyProperty.Register("IsExpanded", typeof(bool), typeof(ListItem),
               new UIPropertyMetadata(false));

        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }
        #endregion IsExpanded Property

        #region HasPendingChanges Property
        /// <summary>
        /// Static, so one flag is shared by every ListItem. Any item's edit sets it, and an attach
        /// leaves it as it was.
        /// </summary>
        public static bool HasPendingChanges = false;
        #endregion HasPendingChanges Property




        #region NeedsRefresh Property
        /// <summary>
        /// Mirror for binding only. The getter reads the record, so this property reflects the
        /// value only after the setter has written both.
        /// </summary>
        public static readonly DependencyProperty NeedsRefreshProperty =
               DependencyProperty.Register("NeedsRefresh", typeof(bool), typeof(ListItem),
               new UIPropertyMetadata(false));

        public bool NeedsRefresh
        {
            // Uses the field, not Entity, so there is no lazy resolve and a record must already be
            // attached.
            get { return record.NeedsRefresh; }
            set
            {
                record.NeedsRefresh = value;
                SetValue(NeedsRefreshProperty, value);
            }
        }
        #endregion NeedsRefresh Property

        private static PropertyChangingEventArgs emptyChangingArgs = new PropertyChangingEventArgs(string.Empty);

        #region FileId Property
        /// <summary>
        /// Unlike the other columns this property has no change callback, and the FileId setter is
        /// empty, so a new id reaches the record only through SyncFileId or a direct write to the
        /// record.
        /// </summary>
        public static readonly DependencyProperty FileIdProperty =
               DependencyProperty.Register("FileId", typeof(string), typeof(ListItem),
               new UIPropertyMetadata(null));

        /// <summary>
        /// FileId (PK)
        /// </summary>
        public string FileId
        {
            // While bound, the id comes from the record, resolving it through Owner by fileIdKey
            // when none is attached; if unbound, or the resolve finds nothing, the dependency
            // property value is returned.
            get
            {
                // DispatcherOperationCallback returns object, which lets the value come back
                // through a synchronous Dispatcher.Invoke.
                var v = new DispatcherOperationCallback(delegate(object state)
                {
                    if (IsBound)
                    {
                        if (record == null)
                        {
                            var loaded = Owner?.ResolveItem(fileIdKey);
                            if (loaded != null) Entity = loaded;
                        }
                        if (record != null) return record.FileId;
                    }
                    return (string)GetValue(FileIdProperty);
                });
                // A caller on another thread blocks until the dispatcher runs the read at
                // Background priority, so the read waits behind any higher-priority work already
                // queued.
                if (Dispatcher.CheckAccess() == false)
                    return (string)Dispatcher.Invoke(v, DispatcherPriority.Background, new object[1]);
                return (string)v(null);
            }
            // Empty: assignments to FileId have no effect.
            set
            {             }
        }
        #endregion FileId Property
        #region FileName Property
        /// <summary>
        /// When the UI changes the property, this callback writes the value through the FileName
        /// setter. IsDeferred is raised around the write, so the record's change notification is
        /// only forwarded and not copied back into the property. With no record, reached possibly
        /// through a lazy resolve, the value stays in the property alone.
        /// </summary>
        public static readonly DependencyProperty FileNameProperty =
               DependencyProperty.Register("FileName", typeof(string), typeof(ListItem),
               new UIPropertyMetadata(null, delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
               {
                   var item = obj as ListItem;
                   if (item.Entity == null) return;
                   item.Entity.IsDeferred = true;
                   item.FileName = (string)e.NewValue;
                   item.Entity.IsDeferred = false;
               }));

        /// <summary>
        /// FileName (nvarchar)
        /// </summary>
        public string FileName
        {
            // Same read path as FileId: the record's value when bound, lazily resolved, otherwise
            // the dependency property value.
            get
            {
                var v = new DispatcherOperationCallback(delegate(object state)
                {
                    if (IsBound)
                    {
                        if (record == null)
                        {
                            var loaded = Owner?.ResolveItem(fileIdKey);
                            if (loaded != null) Entity = loaded;
                        }
                        if (record != null) return record.FileName;
                    }
                    return (string)GetValue(FileNameProperty);
                });
                if (Dispatcher.CheckAccess() == false)
                    return (string)Dispatcher.Invoke(v, DispatcherPriority.Background, new object[1]);
                return (string)v(null);
            }
            // The value is written only when it differs from the record's. Example: "a.mp3" over
            // "a.mp3" does nothing; "b.mp3" writes and marks the item dirty. The dependency
            // property is not set here; it is updated when the record raises a non-deferred
            // change. A record must be attached.
            set
            {
                // The state argument is not read; the value comes from the enclosing setter.
                SendOrPostCallback apply = delegate(object state)
                {
                    if (record.FileName != value)
                    {
                        record.FileName = value; IsDirty = true; HasPendingChanges = true;
                    }
                };
                if (Dispatcher.CheckAccess() == false)
                {
                    // new[] { value } gives a string[], which passes as the params object[] so the
                    // value arrives as the single state argument.
                    Dispatcher.Invoke(apply, DispatcherPriority.Background, new[] { value });
                }
                else
                {
                    apply(value);
                }
            }
        }
        #endregion FileName Property
        #region FilePath Property
        /// <summary>
        /// Same write-back path as FileName: a UI change is written to the record through FilePath
        /// with IsDeferred held around the write.
        /// </summary>
        public static readonly DependencyProperty FilePathProperty =
               DependencyProperty.Register("FilePath", typeof(string), typeof(ListItem),
               new UIPropertyMetadata(null, delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
               {
                   var item = obj as ListItem;
                   if (item.Entity == null) return;
                   item.Entity.IsDeferred = true;
                   item.FilePath = (string)e.NewValue;
                   item.Entity.IsDeferred = false;
               }));

        /// <summary>
        /// FilePath (nvarchar)
        /// </summary>
        public string FilePath
        {
            // Prefers the bound record, resolving it through Owner when needed, and falls back to
            // the dependency property value.
            get
            {
                var v = new DispatcherOperationCallback(delegate(object state)
                {
                    if (IsBound)
                    {
                        if (record == null)
                        {
                            var loaded = Owner?.ResolveItem(fileIdKey);
                            if (loaded != null) Entity = loaded;
                        }
                        if (record != null) return record.FilePath;
                    }
                    return (string)GetValue(FilePathProperty);
                });
                if (Dispatcher.CheckAccess() == false)
                    return (string)Dispatcher.Invoke(v, DispatcherPriority.Background, new object[1]);
                return (string)v(null);
            }
            set
            {
                // Skips the write when the path is unchanged; a change marks the item dirty and
                // raises the shared flag.
                SendOrPostCallback apply = delegate(object state)
                {
                    if (record.FilePath != value)
                    {
                        record.FilePath = value; IsDirty = true; HasPendingChanges = true;
                    }
                };
                if (Dispatcher.CheckAccess() == false)
                {
                    Dispatcher.Invoke(apply, DispatcherPriority.Background, new[] { value });
                }
                else
                {
                    apply(value);
                }
            }
        }
        #endregion FilePath Property
        #region FileType Property
        /// <summary>
        /// A UI change to FileType is written to the record through the CLR setter, under
        /// IsDeferred.
        /// </summary>
        public static readonly DependencyProperty FileTypeProperty =
               DependencyProperty.Register("FileType", typeof(string), typeof(ListItem),
               new UIPropertyMetadata(null, delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
               {
                   var item = obj as ListItem;
                   if (item.Entity == null) return;
                   item.Entity.IsDeferred = true;
                   item.FileType = (string)e.NewValue;
                   item.Entity.IsDeferred = false;
               }));

        /// <summary>
        /// FileType (nvarchar)
        /// </summary>
        public string FileType
        {
            // While bound the record supplies the type; otherwise the dependency property does.
            get
            {
                var v = new DispatcherOperationCallback(delegate(object state)
                {
                    if (IsBound)
                    {
                        if (record == null)
                        {
                            var loaded = Owner?.ResolveItem(fileIdKey);
                            if (loaded != null) Entity = loaded;
                        }
                        if (record != null) return record.FileType;
                    }
                    return (string)GetValue(FileTypeProperty);
                });
                if (Dispatcher.CheckAccess() == false)
                    return (string)Dispatcher.Invoke(v, DispatcherPriority.Background, new object[1]);
                return (string)v(null);
            }
            set
            {
                SendOrPostCallback apply = delegate(object state)
                {
                    // Compares string content, so only a real change to the type dirties the item.
                    if (record.FileType != value)
                    {
                        record.FileType = value; IsDirty = true; HasPendingChanges = true;
                    }
                };
                if (Dispatcher.CheckAccess() == false)
                {
                    Dispatcher.Invoke(apply, DispatcherPriority.Background, new[] { value });
                }
                else
                {
                    apply(value);
                }
            }
        }
        #endregion FileType Property
        #region Title Property
        /// <summary>
        /// A UI change to Title is written through the Title setter while IsDeferred is raised on
        /// the record.
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
               DependencyProperty.Register("Title", typeof(string), typeof(ListItem),
               new UIPropertyMetadata(null, delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
               {
                   var item = obj as ListItem;
                   if (item.Entity == null) return;
                   item.Entity.IsDeferred = true;
                   item.Title = (string)e.NewValue;
                   item.Entity.IsDeferred = false;
               }));

        /// <summary>
        /// Title (nvarchar)
        /// </summary>
        public string Title
        {
            // Bound reads go to the record, lazily resolved; unbound reads and failed resolves use
            // the property value.
            get
            {
                var v = new DispatcherOperationCallback(delegate(object state)
                {
                    if (IsBound)
                    {
                        if (record == null)
                        {
                            var loaded = Owner?.ResolveItem(fileIdKey);
                            if (loaded != null) Entity = loaded;
                        }
                        if (record != null) return record.Title;
                    }
                    return (string)GetValue(TitleProperty);
                });
                if (Dispatcher.CheckAccess() == false)
                    return (string)Dispatcher.Invoke(v, DispatcherPriority.Background, new object[1]);
                return (string)v(null);
            }
            set
            {
                SendOrPostCallback apply = delegate(object state)
                {
                    // An unchanged title leaves IsDirty and HasPendingChanges as they were.
                    if (record.Title != value)
                    {
                        record.Title = value; IsDirty = true; HasPendingChanges = true;
                    }
                };
                if (Dispatcher.CheckAccess() == false)
                {
                    Dispatcher.Invoke(apply, DispatcherPriority.Background, new[] { value });
                }
                else
                {
                    apply(value);
                }
            }
        }
        #endregion Title Property
        #region Duration Property
        /// <summary>
        /// A UI change to Duration is unboxed as TimeSpan? and written through the setter under
        /// IsDeferred.
        /// </summary>
        public static readonly DependencyProperty DurationProperty =
               DependencyProperty.Register("Duration", typeof(TimeSpan?), typeof(ListItem),
               new UIPropertyMetadata(null, delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
               {
                   var item = obj as ListItem;
                   if (item.Entity == null) return;
                   item.Entity.IsDeferred = true;
                   item.Duration = (TimeSpan?)e.NewValue;
                   item.Entity.IsDeferred = false;
               }));

        /// <summary>
        /// Duration (time)
        /// </summary>
        public TimeSpan? Duration
        {
            // The cast back to TimeSpan? is needed because the callback's result comes back boxed
            // as object.
            get
            {
                var v = new DispatcherOperationCallback(delegate(object state)
                {
                    if (IsBound)
                    {
                        if (record == null)
                        {
                            var loaded = Owner?.ResolveItem(fileIdKey);
                            if (loaded != null) Entity = loaded;
                        }
                        if (record != null) return record.Duration;
                    }
                    return (TimeSpan?)GetValue(DurationProperty);
                });
                if (Dispatcher.CheckAccess() == false)
                    return (TimeSpan?)Dispatcher.Invoke(v, DispatcherPriority.Background, new object[1]);
                return (TimeSpan?)v(null);
            }
            set
            {
                SendOrPostCallback apply = delegate(object state)
                {
                    // Written when exactly one side has a value, or both have values that differ.
                    // Example: record null and value 00:03:00 writes; both 00:03:00 skips; both
                    // null skips.
                    if (record.Duration.HasValue != value.HasValue || (value.HasValue && record.Duration.Value != value.Value))
                    {
                        record.Duration = value; IsDirty = true; HasPendingChanges = true;
                    }
                };
                if (Dispatcher.CheckAccess() == false)
                {
                    // An explicit object[] is needed here, since an array of a nullable struct is
                    // not an object[] and could not stand in for the params array.
                    Dispatcher.Invoke(apply, DispatcherPriority.Background, new object[] { value });
                }
                else
                {
                    apply(value);
                }
            }
        }
        #endregion Duration Property
        #region TrackNumber Property
        /// <summary>
        /// A UI change to TrackNumber is written to the record through the setter under IsDeferred.
        /// </summary>
        public static readonly DependencyProperty TrackNumberProperty =
               DependencyProperty.Register("TrackNumber", typeof(int?), typeof(ListItem),
               new UIPropertyMetadata(null, delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
               {
                   var item = obj as ListItem;
                   if (item.Entity == null) return;
                   item.Entity.IsDeferred = true;
                   item.TrackNumber = (int?)e.NewValue;
                   item.Entity.IsDeferred = false;
               }));

        /// <summary>
        /// TrackNumber (int)
        /// </summary>
        public int? TrackNumber
        {
            // Bound reads return the record's track number, resolving the record first if needed.
            get
            {
                var v = new DispatcherOperationCallback(delegate(object state)
                {
                    if (IsBound)
                    {
                        if (record == null)
                        {
                            var loaded = Owner?.ResolveItem(fileIdKey);
                            if (loaded != null) Entity = loaded;
                        }
                        if (record != null) return record.TrackNumber;
                    }
                    return (int?)GetValue(TrackNumberProperty);
                });
                if (Dispatcher.CheckAccess() == false)
                    return (int?)Dispatcher.Invoke(v, DispatcherPriority.Background, new object[1]);
                return (int?)v(null);
            }
            set
            {
                SendOrPostCallback apply = delegate(object state)
                {
                    // Example: record 4 and value 4 skips; record 4 and value 5 writes; record
                    // null and value 1 writes.
                    if (record.TrackNumber.HasValue != value.HasValue || (value.HasValue && record.TrackNumber.Value != value.Value))
                    {
                        record.TrackNumber = value; IsDirty = true; HasPendingChanges = true;
                    }
                };
                if (Dispatcher.CheckAccess() == false)
                {
                    Dispatcher.Invoke(apply, DispatcherPriority.Background, new object[] { value });
                }
                else
                {
                    apply(value);
                }
            }
        }
        #endregion TrackNumber Property
        #region Artist Property
        /// <summary>
        /// A UI change to Artist is sent to the record through the CLR setter under IsDeferred.
        /// </summary>
        public static readonly DependencyProperty ArtistProperty =
               DependencyProperty.Register("Artist", typeof(string), typeof(ListItem),
               new UIPropertyMetadata(null, delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
               {
                   var item = obj as ListItem;
                   if (item.Entity == null) return;
                   item.Entity.IsDeferred = true;
                   item.Artist = (string)e.NewValue;
                   item.Entity.IsDeferred = false;
               }));

        /// <summary>
        /// Artist (nvarchar)
        /// </summary>
        public string Artist
        {
            // Returns the record's artist when bound and resolvable, otherwise the property value.
            get
            {
                var v = new DispatcherOperationCallback(delegate(object state)
                {
                    if (IsBound)
                    {
                        if (record == null)
                        {
                            var loaded = Owner?.ResolveItem(fileIdKey);
                            if (loaded != null) Entity = loaded;
                        }
                        if (record != null) return record.Artist;
                    }
                    return (string)GetValue(ArtistProperty);
                });
                if (Dispatcher.CheckAccess() == false)
                    return (string)Dispatcher.Invoke(v, DispatcherPriority.Background, new object[1]);
                return (string)v(null);
            }
            set
            {
                SendOrPostCallback apply = delegate(object state)
                {
                    // Only a different artist is written and marks the item dirty.
                    if (record.Artist != value)
                    {
                        record.Artist = value; IsDirty = true; HasPendingChanges = true;
                    }
                };
                if (Dispatcher.CheckAccess() == false)
                {
                    Dispatcher.Invoke(apply, DispatcherPriority.Background, new[] { value });
                }
                else
                {
                    apply(value);
                }
            }
        }
        #endregion Artist Property
        #region SampleRate Property
        /// <summary>
        /// A UI change to SampleRate is sent through the setter under IsDeferred.
        /// </summary>
        public static readonly DependencyProperty SampleRateProperty =
               DependencyProperty.Register("SampleRate", typeof(int?), typeof(ListItem),
               new UIPropertyMetadata(null, delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
               {
                   var item = obj as ListItem;
                   if (item.Entity == null) return;
                   item.Entity.IsDeferred = true;
                   item.SampleRate = (int?)e.NewValue;
                   item.Entity.IsDeferred = false;
               }));

        /// <summary>
        /// SampleRate (int)
        /// </summary>
        public int? SampleRate
        {
            // Bound reads return the record's rate, resolving through Owner when no record is
            // held.
            get
            {
                var v = new DispatcherOperationCallback(delegate(object state)
                {
                    if (IsBound)
                    {
                        if (record == null)
                        {
                            var loaded = Owner?.ResolveItem(fileIdKey);
                            if (loaded != null) Entity = loaded;
                        }
                        if (record != null) return record.SampleRate;
                    }
                    return (int?)GetValue(SampleRateProperty);
                });
                if (Dispatcher.CheckAccess() == false)
                    return (int?)Dispatcher.Invoke(v, DispatcherPriority.Background, new object[1]);
                return (int?)v(null);
            }
            set
            {
                SendOrPostCallback apply = delegate(object state)
                {
                    // Example: record 44100 and value 48000 writes; 44100 and 44100 skips; null
                    // and null skips.
                    if (record.SampleRate.HasValue != value.HasValue || (value.HasValue && record.SampleRate.Value != value.Value))
                    {
                        record.SampleRate = value; IsDirty = true; HasPendingChanges = true;
                    }
                };
                if (Dispatcher.CheckAccess() == false)
                {
                    Dispatcher.Invoke(apply, DispatcherPriority.Background, new object[] { value });
                }
                else
                {
                    apply(value);
                }
            }
        }
        #endregion SampleRate Property
        #region Thumbnail Property
        public static readonly DependencyProperty ThumbnailProperty =
               DependencyProperty.Register("Thumbnail", typeof(BitmapSource), typeof(ListItem),
               new UIPropertyMetadata(null, delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
               {
                   var item = obj as ListItem;
                   // Parsed as (!CacheThumbnails && IsBound) || copyingThumbnail || Entity == null.
                   // Bound items that do not cache thumbnails, and a thumbnail being copied from
                   // the record, keep the image in the property only: the record is not written.
                   if (!item.CacheThumbnails && item.IsBound || item.copyingThumbnail || item.Entity == null) return;
                   // Past the early return, the image is encoded into the record through the
                   // Thumbnail setter with IsDeferred raised.
                   item.Entity.IsDeferred = true;
                   item.Thumbnail = (BitmapSource)e.NewValue;
                   item.Entity.IsDeferred = false;
               }));

        /// <summary>
        /// Thumbnail (image)
        /// </summary>
        public BitmapSource Thumbnail
        {
            // Three cases. Bound and not yet loading: decode the record's bytes, store the image
            // in the property and return it. Bound and already loading: decode from the record on
            // every read without touching the property. Unbound: return the property value. Unlike
            // the other getters this one does not resolve a missing record through Owner.
            get
            {
                var v = new DispatcherOperationCallback(delegate(object state)
                {
                    if (IsBound && !IsThumbnailLoading)
                    {
                        // The record is flagged IsDeferred around the SetValue below; the change
                        // callback may write the image back, and this keeps that write from being
                        // copied into the property again.
                        record.IsDeferred = true;
                        if (record.Thumbnail != null)
                        {
                            var vres = DecodeImage(record.Thumbnail != null ? record.Thumbnail.ToArray() : null);
                            // IsThumbnailLoading becomes CacheThumbnails. Example: with caching on
                            // it turns true, so later bound reads decode from the record directly;
                            // with caching off it stays false and each read repeats this branch.
                            IsThumbnailLoading = CacheThumbnails;
                            SetValue(ThumbnailProperty, vres);
                            record.IsDeferred = false;
                            return vres;
                        }
                        else
                        {
                            record.IsDeferred = false;
                            // No bytes in the record: the property is left as it is and null is
                            // returned.
                            IsThumbnailLoading = CacheThumbnails; return null;
                        }
                    }
                    else if (IsBound && record != null) return DecodeImage(record.Thumbnail != null ? record.Thumbnail.ToArray() : null);
                    return (BitmapSource)GetValue(ThumbnailProperty);
                });
                if (Dispatcher.CheckAccess() == false)
                    return (BitmapSource)Dispatcher.Invoke(v, DispatcherPriority.Background, new object[1]);
                return (BitmapSource)v(null);
            }
            // Writes every time, without comparing: the image is encoded as PNG, or a null image
            // clears the record's bytes. IsThumbnailLoading is then raised, so later bound reads
            // decode from the record rather than storing into the property again.
            set
            {
                SendOrPostCallback apply = delegate(object state)
                {
                    // The PNG bytes are wrapped in a LINQ to SQL Binary, the type the record's
                    // Thumbnail column holds.
                    record.Thumbnail = value == null ? null : new System.Data.Linq.Binary(EncodeImage(value, "png")); IsDirty = true;
                    HasPendingChanges = true;
                    IsThumbnailLoading = true;
                };
                if (Dispatcher.CheckAccess() == false)
                {
                    Dispatcher.Invoke(apply, DispatcherPriority.Background, new[] { value });
                }
                else
                {
                    apply(value);
                }
            }
        }
        #endregion Thumbnail Property

        #region IsThumbnailLoading Property        
        /// <summary>
        /// Starts false, so the first bound Thumbnail read copies the record's image into the
        /// property.
        /// </summary>
        private bool isThumbnailLoading = false;
        /// <summary>
        /// Raised only while AttachEntity or InvokeChange copy the record's image into the
        /// property, so the change callback does not write it back.
        /// </summary>
        private bool copyingThumbnail = false;

        /// <summary>
        /// Свойство-флаг. При вызове свойства Thumbnail не извлекать из Entity, а
        /// вернуть закэшированное изображение. Используется для хранения временных изображений.
        /// </summary>
        public bool IsThumbnailLoading
        {
            // Plain flag with no side effects; the Thumbnail getter and setter change it as
            // described there.
            get
            {
                return isThumbnailLoading;
            }
            set
            {
                isThumbnailLoading = value;
            }
        }
        #endregion IsThumbnailLoading Property

        #region CacheThumbnails Property
        /// <summary>
        /// Stored on the record and read from the field without a lazy resolve: false when no
        /// record is attached, and a set is ignored then.
        /// </summary>
        public bool CacheThumbnails
        {
            get { return record != null ? record.CacheThumbnails : false; }
            set { if (record != null) { record.CacheThumbnails = value; } }
        }
        #endregion CacheThumbnails Property
        #region Comment Property
        /// <summary>
        /// A UI change to Comment is written to the record through the Comment setter under
        /// IsDeferred.
        /// </summary>
        public static readonly DependencyProperty CommentProperty =
               DependencyProperty.Register("Comment", typeof(string), typeof(ListItem),
               new UIPropertyMetadata(null, delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
               {
                   var item = obj as ListItem;
                   if (item.Entity == null) return;
                   item.Entity.IsDeferred = true;
                   item.Comment = (string)e.NewValue;
                   item.Entity.IsDeferred = false;
               }));

        /// <summary>
        /// Comment (nvarchar)
        /// </summary>
        public string Comment
        {
            // Bound reads give the record's comment, after a lazy resolve if needed; otherwise the
            // property value.
            get
            {
                var v = new DispatcherOperationCallback(delegate(object state)
                {
                    if (IsBound)
                    {
                        if (record == null)
                        {
                            var loaded = Owner?.ResolveItem(fileIdKey);
                            if (loaded != null) Entity = loaded;
                        }
                        if (record != null) return record.Comment;
                    }
                    return (string)GetValue(CommentProperty);
                });
                if (Dispatcher.CheckAccess() == false)
                    return (string)Dispatcher.Invoke(v, DispatcherPriority.Background, new object[1]);
                return (string)v(null);
            }
            set
            {
                SendOrPostCallback apply = delegate(object state)
                {
                    // Only a changed comment is written and dirties the item.
                    if (record.Comment != value)
                    {
                        record.Comment = value; IsDirty = true; HasPendingChanges = true;
                    }
                };
                if (Dispatcher.CheckAccess() == false)
                {
                    Dispatcher.Invoke(apply, DispatcherPriority.Background, new[] { value });
                }
                else
                {
                    apply(value);
                }
            }
        }
        #endregion Comment Property
        #region Image Helpers


        /// <summary>
        /// Turns stored bytes into an image with ImageSourceConverter, using no context or culture.
        /// Any exception from the converter, for example on unreadable bytes, is swallowed and null
        /// returned; a result that is not a BitmapSource also gives null. Each call builds a new
        /// object.
        /// </summary>
        private BitmapSource DecodeImage(byte[] data)
        {
            ImageSourceConverter converter = new ImageSourceConverter();
            try
            {
                return converter.ConvertFrom(null, null, data) as BitmapSource;
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Picks an encoder by name; any name not listed falls back to PNG. Within this class only
        /// "png" is passed.
        /// </summary>
        private byte[] EncodeImage(BitmapSource data, string codec)
        {
            BitmapEncoder encoder;

            switch (codec)
            {
                case "png": encoder = new PngBitmapEncoder(); break;
                case "gif": encoder = new GifBitmapEncoder(); break;
                case "jpeg": encoder = new JpegBitmapEncoder(); break;
                case "tiff": encoder = new TiffBitmapEncoder(); break;
                case "bmp": encoder = new BmpBitmapEncoder(); break;
                default: encoder = new PngBitmapEncoder(); break;
            }

            // One frame is written, so the output is a single still image.
            encoder.Frames.Add(BitmapFrame.Create(data));
            var stream = new System.IO.MemoryStream();
            encoder.Save(stream);
            // ToArray copies the written bytes out of the stream into a new array.
            return stream.ToArray();
        }

        #endregion Image Helpers
        #region Streams Property


        /// <summary>
        /// Cached stream collection, reused until its own entity asks for a refresh.
        /// </summary>
        private StreamCollection streams = null;

        public StreamCollection Streams
        {
            get
            {
                // The cache is used while its entity does not need refreshing; otherwise the
                // collection is fetched again from PolicySink by FileId, and that read may itself
                // marshal to the dispatcher and resolve the record.
                if (streams != null && !streams.Entity.NeedsRefresh) return streams;
                streams = FileSystemSyncView.PolicySink.FindOrCreateItem(FileId);
                return streams;
            }
            set
            {
                // Only while not initialized is the collection's entity also linked into the
                // record's Streams; the cast requires Entity to be an AudioRecordAlt. The value is
                // cached in either case.
                if (FileSystemSyncView.IsInitialized == false)
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt)Entity).Streams = value.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord4;
                streams = value;
            }
        }

        #endregion Streams Property
        #region Children Property


        /// <summary>
        /// Получить список всех внешних ключей ( родительских записей для этого объекта)
        /// </summary>
        public virtual IDocumentEntity[] Children
        {
            // Streams always comes first, which fetches it. ExtraChildren is null by default,
            // giving a one-element array; otherwise Union drops duplicates under default equality
            // and keeps Streams in front.
            get
            {
                if (ExtraChildren == null || ExtraChildren.Length == 0)
                {
                    return new IDocumentEntity[] { Streams };
                }
                return new IDocumentEntity[] { Streams }.Union(ExtraChildren).ToArray();
            }
        }


        #endregion Children Property

        /// <summary>
        /// Acts only when no kinds are given or Value20 is among them. Dropping window makes the
        /// next Window read rebuild it, and clearing StreamsLoaded makes the record load its
        /// streams again.
        /// </summary>
        public virtual void Save(RecordKind[] kinds = null)
        {
            if (kinds == null || kinds.Contains(RecordKind.Value20))
            {
                window = null;
                if (FileSystemSyncView.IsInitialized == false) ((GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt)Entity).StreamsLoaded = false;
            }
        }

        /// <summary>
        /// Like Save, but unconditional, and it also empties the record's Window collection when
        /// not initialized.
        /// </summary>
        public virtual void Discard()
        {
            window = null;
            if (FileSystemSyncView.IsInitialized == false)
            {
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt)Entity).StreamsLoaded = false;
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt)Entity).Window.Clear();
            }
        }

        #region Window Property
        /// <summary>
        /// Built lazily by EnsureWindow or replaced by BeginLoadPage; several paths null it to
        /// force a rebuild.
        /// </summary>
        private AudioStreamViewModel window = null;

        public AudioStreamViewModel Window
        {
            get
            {
                // A missing window is built at once with the page's paging values, or the
                // fallbacks when there is no page.
                if (window == null) EnsureWindow();
                return window;
            }
            // Only null is accepted, as a reset; any other value is ignored.
            set { if (value == null) window = null; }
        }
        #endregion Window Property

        /// <summary>
        /// Passes the active filter's PageWindow as startIndex and its CurrentPageIndex as
        /// pageSize. Without a page the fallback is EnsureWindow(20, 50, false): a new model gets
        /// PageWindow 20, PageLimit 20 and CurrentPageIndex 50.
        /// </summary>
        public void EnsureWindow()
        {
            if (page != null && page.ActiveFilter != null)
                EnsureWindow(page.ActiveFilter.PageWindow, page.ActiveFilter.CurrentPageIndex, false);
            else
                EnsureWindow(20, 50, false);
        }



        public void EnsureWindow(int startIndex, int pageSize, bool Refresh)
        {
            // Without Refresh an existing window is kept as is, even when the paging values
            // differ. With Refresh the same window object is updated in place, so callers that
            // want a new one set window to null first.
            if (Refresh == false && window != null) return;


            if (window == null) window = new AudioStreamViewModel();
            // Only assigned when different; PageWindow and PageLimit both take startIndex.
            if (window.PageWindow != startIndex)
            {
                window.PageWindow = startIndex;
                window.PageLimit = startIndex;
            }
            if (window.CurrentPageIndex != pageSize) window.CurrentPageIndex = pageSize;

            // The data source is bound to the record's Window only while not initialized; on
            // refresh StreamsLoaded is cleared first so the record loads its streams again. Entity
            // must be an AudioRecordAlt.
            if (FileSystemSyncView.IsInitialized == false)
            {
                if (Refresh) ((GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt)Entity).StreamsLoaded = false;
                window.DataSource = ((GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt)Entity).Window;
            }
        }

        /// <summary>
        /// Same paging choice as EnsureWindow(): the active filter's values, or 20 and 50 without a
        /// page.
        /// </summary>
        public System.IAsyncResult BeginLoadPage(

        System.Windows.Threading.Dispatcher dispatcher
        , AsyncCallback callback
        , object asyncState
        )
        {
            if (page != null && page.ActiveFilter != null)
                return BeginLoadPage(page.ActiveFilter.PageWindow, page.ActiveFilter.CurrentPageIndex, false, dispatcher, callback, asyncState);
            else
                return BeginLoadPage(20, 50, false, dispatcher, callback, asyncState);
        }

        /// <summary>
        /// Loads the window off the calling thread. With no Refresh and a window already built, the
        /// callback runs at once on the calling thread with a CompletedAsyncResult carrying
        /// asyncState, and null is returned instead of an IAsyncResult, so callers must allow for a
        /// null return.
        /// </summary>
        public System.IAsyncResult BeginLoadPage(
       int startIndex
       , int pageSize
       , bool Refresh
       , System.Windows.Threading.Dispatcher dispatcher
       , AsyncCallback callback
       , object asyncState
       )
        {
            if (Refresh == false && window != null)
            {
                if (callback != null)
                {
                    CompletedAsyncResult s = new CompletedAsyncResult();
                    s.AsyncState = asyncState;
                    callback(s);
                }
                return null;
            }


            // Stored in a field that CompleteLoad uses to marshal back; a later load overwrites
            // it.
            loadDispatcher = dispatcher;
            // Runs on a thread-pool thread through the delegate's BeginInvoke.
            Action loadWindow = delegate()
            {
                // Reset before taking the lock. Inside the lock it reads true only if a
                // CompleteLoad ran in between, and then this run completes at once through
                // CompleteLoad without building a window.
                loadCompleted = false;
                // Locks on the item itself, so two load bodies for the same item do not build
                // windows at the same time.
                lock (this)
                {
                    if (loadCompleted)
                    {
                        CompletedAsyncResult s = new CompletedAsyncResult();
                        s.AsyncState = asyncState; CompleteLoad(s, callback); return;
                    }
                    // The view model is created on the dispatcher's thread through a synchronous
                    // Invoke, so it belongs to that thread; the paging setup after it runs on the
                    // worker. A new window is always made here, unlike EnsureWindow.
                    dispatcher.Invoke(new Action(delegate { window = new AudioStreamViewModel(); }));
                    if (window.PageWindow != startIndex)
                    {
                        window.PageWindow = startIndex;
                        window.PageLimit = startIndex;
                    }
                    if (window.CurrentPageIndex != pageSize) window.CurrentPageIndex = pageSize;

                    // Same data source hookup as EnsureWindow, done on the worker thread.
                    if (FileSystemSyncView.IsInitialized == false)
                    {
                        if (Refresh) ((GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt)Entity).StreamsLoaded = false;
                        window.DataSource = ((GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt)Entity).Window;
                    }
                }
            };

            // Runs on the worker once loadWindow ends and hands the result to CompleteLoad, which
            // moves to the dispatcher.
            AsyncCallback onLoadCompleted = delegate(System.IAsyncResult ar)
            {
                CompleteLoad(ar, callback);
            };
            // The returned IAsyncResult is the delegate's own, with asyncState attached.
            return loadWindow.BeginInvoke(onLoadCompleted, asyncState);
        }


        /// <summary>
        /// Dispatcher of the latest BeginLoadPage call.
        /// </summary>
        private System.Windows.Threading.Dispatcher loadDispatcher = null;
        /// <summary>
        /// Shared by every pending load of this item; see its use in BeginLoadPage.
        /// </summary>
        bool loadCompleted = false;

        /// <summary>
        /// Запрос указанных страниц сведения о ходе выполнения которых приходят в другом потоке
        /// </summary>
        /// <param name="asyncResult"></param>
        /// <param name="callback"></param>
        public void CompleteLoad(System.IAsyncResult asyncResult, AsyncCallback callback)
        {
            // Set first, on whatever thread calls in, so a load body that has not yet taken the
            // lock finishes early.
            loadCompleted = true;
            // Проверить доступ к элементу из вызыываемого потока

            if (!loadDispatcher.CheckAccess())
            {
                // Calls itself again on the dispatcher through a synchronous Invoke with both
                // arguments; that second entry has access and reaches the Reload branch.
                loadDispatcher.Invoke(new AsyncInvoker(this.CompleteLoad), asyncResult, callback);
            }
            else
            {
                // Reload runs on the dispatcher thread, then the caller's callback gets the
                // original async result.
                window.Reload();
                if (callback != null) callback(asyncResult);
            }
        }

        #region ExtraChildren Property

        /// <summary>
        /// Список всех дочерних для объекта записей.
        /// </summary>
        protected virtual IDocumentEntity[] ExtraChildren
        {
            // Null here; subclasses override it to add entries to Children.
            get
            {
                return null;
            }
        }
        #endregion ExtraChildren Property
        #region IsReadOnly2 Property
        public virtual bool IsReadOnly2
        {
            // Always true for this type; subclasses may override.
            get { return true; }
        }
        #endregion IsReadOnly2 Property
        #region Siblings Property

        /// <summary>
        /// Cached filter hosts, built on the first Filters read.
        /// </summary>
        private PageHost[] filters = null;

        public virtual IDocumentEntity[] Siblings
        {
            // When not initialized, returns the documents of Window, building the window first if
            // needed; otherwise an empty array.
            get
            {
                System.Collections.Generic.List<IDocumentEntity> l = new System.Collections.Generic.List<IDocumentEntity>();

                if (FileSystemSyncView.IsInitialized == false)
                    foreach (var t in new IPagedDocument[] { Window })
                    {
                        l.AddRange(t.GetDocuments());
                    }



                return l.ToArray();
            }
        }
        #endregion Siblings Property

        #region Filters Property
        public virtual PageHost[] Filters
        {
            get
            {
                // Built once and cached until the setter is given null. If the first read happens
                // while initialized, the empty array is what stays cached.
                if (filters == null)
                {
                    List<PageHost> hosts = new List<PageHost>();

                    if (FileSystemSyncView.IsInitialized == false)
                    {
                        // ViewFactory, when set, supplies the host; otherwise a plain PageHost is
                        // made. The host name is the filter name that Select, Search, Resolve and
                        // the Find methods switch on.
                        var host = FileSystemSyncView.ViewFactory == null ? new PageHost() : FileSystemSyncView.ViewFactory.Create();
                        host.Kind = RecordKind.Value20;
                        host.ParentKind = RecordKind.Value20;
                        host.Name = "FileCustomAudioStreams";
                        host.IsDefault = false;
                        hosts.Add(host);
                    }

                    filters = hosts.ToArray();
                }
                return filters;
            }
            // Only null is accepted, clearing the cache so the next read rebuilds the hosts.
            set
            { if (value == null) filters = null; }
        }
        #endregion Filters Property
        #region List

        /// <summary>
        /// Список объектов с синхронизацией списка
        /// </summary>
        /// <param name="host"></param>
        /// <param name="filterName"></param>
        /// <param name="Refresh"></param>
        /// <returns></returns>
        public virtual IDocumentEntity[] Select(PageHost host, string filterName, bool Refresh)
        {
            // Synchronous fetch for the one filter name handled here. Handlers are attached, the
            // window is rebuilt when Refresh is set, host takes the window as its ItemsSource, the
            // documents are read and the handlers detached. An unknown name gives an empty array;
            // the known name while initialized gives null.
            switch (filterName)
            {
                case "FileCustomAudioStreams":
                    if (FileSystemSyncView.IsInitialized == false)
                    {
                        if (page != null) page.ActiveFilter.AttachContextHandlers();
                        if (Refresh)
                        {
                            // Nulling the window makes EnsureWindow build a new model; Refresh is
                            // still passed on so the record reloads its streams.
                            window = null;
                        }
                        EnsureWindow(host.PageWindow, host.CurrentPageIndex, Refresh);
                        if (host != null) host.ItemsSource = Window;
                        var tres = Window.GetDocuments();
                        if (page != null) page.ActiveFilter.DetachContextHandlers();
                        return tres;
                    }
                    return null;
            }
            return new IDocumentEntity[0];
        }



        /// <summary>
        /// First half of the asynchronous fetch: handlers are attached here and the page is loaded
        /// through BeginLoadPage; Collect later sets ItemsSource, reads the documents and detaches
        /// the handlers. Returns null for unknown names, while initialized, and when BeginLoadPage
        /// completes at once.
        /// </summary>
        public virtual System.IAsyncResult BeginSelect(PageHost host, string filterName, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, AsyncCallback callback, object asyncState)
        {
            switch (filterName)
            {
                case "FileCustomAudioStreams":
                    if (FileSystemSyncView.IsInitialized == false)
                    {
                        if (page != null) page.ActiveFilter.AttachContextHandlers();
                        if (Refresh)
                        {
                            window = null;
                        }
                        var tres = BeginLoadPage(host.PageWindow, host.CurrentPageIndex, Refresh,
                        dispatcher, callback, asyncState);
                        return tres;
                    }
                    break;
            }
            return null;
        }
        /// <summary>
        /// Second half for BeginSelect: reads from the loaded window without rebuilding it, then
        /// detaches the handlers attached there. Unknown names give an empty array.
        /// </summary>
        public virtual IDocumentEntity[] Collect(PageHost host, string filterName, bool Refresh)
        {
            switch (filterName)
            {
                case "FileCustomAudioStreams":
                    if (FileSystemSyncView.IsInitialized == false)
                    {
                        if (host != null) host.ItemsSource = Window;
                        var tres = Window.GetDocuments();
                        if (page != null) page.ActiveFilter.DetachContextHandlers();
                        return tres;
                    }
                    return null;
            }

            return new IDocumentEntity[0];
        }
        #endregion List
        #region ListC
        /// <summary>
        /// Same sequence as Select but returns every page of the window through GetAllPages.
        /// </summary>
        public virtual FileSystemVShellDB.IPageSource[] Search(PageHost host, string filterName, bool Refresh)
        {
            switch (filterName)
            {
                case "FileCustomAudioStreams":
                    if (FileSystemSyncView.IsInitialized == false)
                    {
                        if (page != null) page.ActiveFilter.AttachContextHandlers();
                        if (Refresh)
                        {
                            window = null;
                        }
                        EnsureWindow(host.PageWindow, host.CurrentPageIndex, Refresh);
                        if (host != null) host.ItemsSource = Window;
                        var tres = Window.GetAllPages();
                        if (page != null) page.ActiveFilter.DetachContextHandlers();
                        return tres;
                    }
                    return null;
            }

            return new FileSystemVShellDB.IPageSource[0];
        }



        /// <summary>
        /// Asynchronous start for Search; Lookup finishes it. The null returns follow the same
        /// cases as BeginSelect.
        /// </summary>
        public virtual System.IAsyncResult BeginSearch(PageHost host, string filterName, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, AsyncCallback callback, object asyncState)
        {
            switch (filterName)
            {
                case "FileCustomAudioStreams":
                    if (FileSystemSyncView.IsInitialized == false)
                    {

                        if (page != null) page.ActiveFilter.AttachContextHandlers();
                        if (Refresh)
                        {
                            window = null;
                        }
                        var tres = BeginLoadPage(host.PageWindow, host.CurrentPageIndex, Refresh,
                        dispatcher, callback, asyncState);
                        return tres;
                    }
                    break;
            }
            return null;
        }
        /// <summary>
        /// Second half for BeginSearch: all pages of the already loaded window, then the handlers
        /// are detached.
        /// </summary>
        public virtual FileSystemVShellDB.IPageSource[] Lookup(PageHost host, string filterName, bool Refresh)
        {
            switch (filterName)
            {
                case "FileCustomAudioStreams":
                    if (FileSystemSyncView.IsInitialized == false)
                    {
                        if (host != null) host.ItemsSource = Window;
                        var tres = Window.GetAllPages();
                        if (page != null) page.ActiveFilter.DetachContextHandlers();
                        return tres;
                    }
                    return null;
            }

            return new FileSystemVShellDB.IPageSource[0];
        }
        #endregion ListC
        #region Resolve
        /// <summary>
        /// Same sequence as Select but returns only the pages in the current page window through
        /// GetPageWindow.
        /// </summary>
        public virtual FileSystemVShellDB.IPageSource[] Resolve(PageHost host, string filterName, bool Refresh)
        {
            switch (filterName)
            {
                case "FileCustomAudioStreams":
                    if (FileSystemSyncView.IsInitialized == false)
                    {
                        if (page != null) page.ActiveFilter.AttachContextHandlers();
                        if (Refresh)
                        {
                            window = null;
                        }
                        EnsureWindow(host.PageWindow, host.CurrentPageIndex, Refresh);
                        if (host != null) host.ItemsSource = Window;
                        var tres = Window.GetPageWindow();
                        if (page != null) page.ActiveFilter.DetachContextHandlers();
                        return tres;
                    }
                    return null;
            }

            return new FileSystemVShellDB.IPageSource[0];
        }

        /// <summary>
        /// Asynchronous start for Resolve; Find completes it and detaches the handlers.
        /// </summary>
        public virtual System.IAsyncResult BeginResolve(PageHost host, string filterName, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, AsyncCallback callback, object asyncState)
        {
            switch (filterName)
            {
                case "FileCustomAudioStreams":
                    if (FileSystemSyncView.IsInitialized == false)
                    {
                        if (page != null) page.ActiveFilter.AttachContextHandlers();
                        if (Refresh)
                        {
                            window = null;
                        }
                        var tres = BeginLoadPage(host.PageWindow, host.CurrentPageIndex, Refresh,
                        dispatcher, callback, asyncState);
                        return tres;
                    }
                    break;
            }
            return null;
        }
        /// <summary>
        /// Second half for BeginResolve: the current page window of the loaded window, then
        /// handlers detached.
        /// </summary>
        public virtual FileSystemVShellDB.IPageSource[] Find(PageHost host, string filterName, bool Refresh)
        {
            switch (filterName)
            {
                case "FileCustomAudioStreams":
                    if (FileSystemSyncView.IsInitialized == false)
                    {
                        if (host != null) host.ItemsSource = Window;
                        var tres = Window.GetPageWindow();
                        if (page != null) page.ActiveFilter.DetachContextHandlers();
                        return tres;
                    }
                    return null;
            }

            return new FileSystemVShellDB.IPageSource[0];
        }

        #endregion Resolve

        /// <summary>
        /// When CanUndo is set, moves the window's pages by +PageWindow and collects its Sections
        /// if the move reports success. A failed move returns null; when CanUndo is false, f stays
        /// true and an empty array is returned.
        /// </summary>
        public virtual FileSystemVShellDB.IPageSource[] FindByName(string filterName)
        {
            bool f = true;
            switch (filterName)
            {
                case "FileCustomAudioStreams":
                    if (FileSystemSyncView.IsInitialized == false)
                    {
                        List<FileSystemVShellDB.IPageSource> found = new List<FileSystemVShellDB.IPageSource>();
                        if (Window.CanUndo)
                        {

                            Window.MovePagesLocked(Window.PageWindow, out f);
                            if (f)
                            {
                                foreach (FileSystemVShellDB.IPageSource o in Window.Sections) found.Add(o);
                            }
                        }
                        return f ? found.ToArray() : null;
                    }
                    return null;
            }
            return new FileSystemVShellDB.IPageSource[0];
        }


        /// <summary>
        /// Mirror of FindByName gated on CanRedo and moving by the negated PageWindow. Example:
        /// with PageWindow 20 the move is -20; a failed move gives null, and no CanRedo gives an
        /// empty array.
        /// </summary>
        public virtual FileSystemVShellDB.IPageSource[] FindByPath(string filterName)
        {
            bool f = true;
            switch (filterName)
            {
                case "FileCustomAudioStreams":
                    if (FileSystemSyncView.IsInitialized == false)
                    {
                        List<FileSystemVShellDB.IPageSource> found = new List<FileSystemVShellDB.IPageSource>();
                        if (Window.CanRedo)
                        {

                            Window.MovePagesLocked(-Window.PageWindow, out f);
                            if (f)
                            {
                                foreach (FileSystemVShellDB.IPageSource o in Window.Sections) found.Add(o);
                            }
                        }
                        return f ? found.ToArray() : null;
                    }
                    return null;
            }
            return new FileSystemVShellDB.IPageSource[0];
        }
        /// <summary>
        /// Flags the record for refresh, which the NeedsRefresh getter then reports. Reading Entity
        /// may resolve the record through Owner first.
        /// </summary>
        public virtual void Commit()
        {
            Entity.NeedsRefresh = true;
        }
    }
}
